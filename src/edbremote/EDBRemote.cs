/*
 * Supports a remote database session with three classes. A settings class refuses changes while
 * its session manager is open. A trace record stores the timing, compression, function code,
 * result code and size of one call, and can copy itself, compare itself and round-trip through a
 * memory stream. A comms manager sends its timeout, progress and error callbacks on to the owning
 * session manager. Each class has a nested MetaClass singleton whose factory methods build the
 * outer class, and every static constructor first runs the edbremote unit's class constructor so
 * unit-level setup happens before the type is used.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;
using edbstrings;
using edbsecurity;
using edbconsts;
using edbstreams;
using edbconstmsgs;
using edbdlg;
using edbrowformat;
using edberrors;
using edbapierrors;
using edbfunc;
using edbs2c;
using edbsortexp;
using edbrowfilter;
using Borland.Delphi.System;
using edbsystem;
namespace edbremote
{
    /// <summary>
    /// Engine manager settings tied to one remote session manager, so that whether settings may
    /// change depends on that manager's open state.
    /// </summary>
    [Borland.Delphi.TUnitName("edbremote")]
    public class TEDBRemoteSessionEngineManagerSettings : edbenginemgr.TEDBEngineManagerSettings
    {
        /// <summary>
        /// Assigned only by the two-argument constructor; the one-argument constructor leaves it
        /// null, and CheckNotOpened reads it, so instances built that way need it set before that
        /// check runs.
        /// </summary>
        internal TEDBRemoteSessionManager FSessionManager;
        /// <summary>
        /// Acts as a guard: when the session manager reports Opened it calls OpenError with the
        /// operation name, otherwise it returns without effect.
        /// </summary>
        protected internal override void CheckNotOpened([In]string OperationName)
        {
            if (FSessionManager.Opened)
            {
                OpenError(OperationName);
            }
        }
        public TEDBRemoteSessionEngineManagerSettings(edbenginemgr.TEDBEngineManager EngineManager, TEDBRemoteSessionManager SessionManager) : base(EngineManager)
        {
            FSessionManager = SessionManager;
        }
        /// <summary>
        /// Runs the unit's class constructor first, so unit-wide initialization is done before any
        /// member of this class is used.
        /// </summary>
        static TEDBRemoteSessionEngineManagerSettings()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edbremote.Units.edbremote).TypeHandle);
        }
        public TEDBRemoteSessionEngineManagerSettings(edbenginemgr.TEDBEngineManager EngineManager) : base(EngineManager)
        {
        }
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaClass : edbenginemgr.TEDBEngineManagerSettings.jg
        {
            /// <summary>
            /// Singleton created by the static constructor below and shared by all callers.
            /// </summary>
            public static TEDBRemoteSessionEngineManagerSettings.MetaClass Instance;
            /// <summary>
            /// Records which concrete type this metaclass stands for and links it to its parent
            /// metaclass.
            /// </summary>
            public MetaClass()
            {
                FInstanceTypeHandle = typeof(TEDBRemoteSessionEngineManagerSettings).TypeHandle;
                FClassParent = edbenginemgr.TEDBEngineManagerSettings.jg.abp;
            }
            /// <summary>
            /// Creates the singleton first, then forces the outer class's static constructor, which
            /// in turn triggers the unit initializer.
            /// </summary>
            static MetaClass()
            {
                Instance = new TEDBRemoteSessionEngineManagerSettings.MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteSessionEngineManagerSettings).TypeHandle);
            }
            /// <summary>
            /// Builds settings bound to the given session manager; the result is typed object, so
            /// callers cast it.
            /// </summary>
            public override object sp(edbenginemgr.TEDBEngineManager EngineManager, TEDBRemoteSessionManager SessionManager)
            {
                object a = new TEDBRemoteSessionEngineManagerSettings(EngineManager, SessionManager);
                return a;
            }
            /// <summary>
            /// Builds settings with no session manager attached, leaving FSessionManager null.
            /// </summary>
            public override object sp(edbenginemgr.TEDBEngineManager EngineManager)
            {
                object a = new TEDBRemoteSessionEngineManagerSettings(EngineManager);
                return a;
            }
        }
    }
    /// <summary>
    /// Record of one remote call: when it ran, how long it took, its compression, function and
    /// result codes, and its size.
    /// </summary>
    [Borland.Delphi.TUnitName("edbremote")]
    public class TEDBRemoteSessionTrace
    {
        internal long FDateTime;
        /// <summary>
        /// Unsigned, but Save writes it as a signed int and Load casts it back. In the default
        /// unchecked context the bits are preserved, so 3000000000 goes out as -1294967296 and is
        /// read back as 3000000000.
        /// </summary>
        internal uint FElapsedTime;
        internal int FCompression;
        internal int FFunctionCode;
        internal int FResultCode;
        internal int FSize;
        /// <summary>
        /// Looks the name up from FFunctionCode on every call; no name is stored in the record.
        /// </summary>
        internal string GetFunctionName()
        {
            string a = edbfunc.Units.edbfunc.GetFunctionNameForCode(FFunctionCode);
            return a;
        }
        /// <summary>
        /// The setters are protected internal, so outside code can only read a trace, through the
        /// properties below.
        /// </summary>
        protected internal void SetDateTime(long Value)
        {
            FDateTime = Value;
        }
        protected internal void SetElapsedTime(uint Value)
        {
            FElapsedTime = Value;
        }
        protected internal void SetCompression(int Value)
        {
            FCompression = Value;
        }
        protected internal void SetFunctionCode(int Value)
        {
            FFunctionCode = Value;
        }
        protected internal void SetResultCode(int Value)
        {
            FResultCode = Value;
        }
        protected internal void SetSize(int Value)
        {
            FSize = Value;
        }
        /// <summary>
        /// Browsable(false) hides this and the other read-only properties from design-time property
        /// grids.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public long DateTime
        {
            get
            {
                long a = FDateTime;
                return a;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public uint ElapsedTime
        {
            get
            {
                uint a = FElapsedTime;
                return a;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public int Compression
        {
            get
            {
                int a = FCompression;
                return a;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public int FunctionCode
        {
            get
            {
                int a = FFunctionCode;
                return a;
            }
        }
        /// <summary>
        /// Derived from FunctionCode on each read, which is why Assign, Compare, Save and Load do
        /// not handle it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string FunctionName
        {
            get
            {
                string a = GetFunctionName();
                return a;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public int ResultCode
        {
            get
            {
                int a = FResultCode;
                return a;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public int Size
        {
            get
            {
                int a = FSize;
                return a;
            }
        }
        /// <summary>
        /// Copies all six stored fields, so afterwards Compare against FromTrace returns true.
        /// </summary>
        public virtual void Assign(TEDBRemoteSessionTrace FromTrace)
        {
            FDateTime = FromTrace.FDateTime;
            FElapsedTime = FromTrace.FElapsedTime;
            FCompression = FromTrace.FCompression;
            FFunctionCode = FromTrace.FFunctionCode;
            FResultCode = FromTrace.FResultCode;
            FSize = FromTrace.FSize;
        }
        /// <summary>
        /// Returns true only when all six stored fields are equal; a single difference, such as in
        /// Size, gives false.
        /// </summary>
        public virtual bool Compare(TEDBRemoteSessionTrace TraceToCompare)
        {
            bool a = true;
            if (FDateTime != TraceToCompare.FDateTime || FElapsedTime != TraceToCompare.FElapsedTime || FCompression != TraceToCompare.FCompression || FFunctionCode != TraceToCompare.FFunctionCode || FResultCode != TraceToCompare.FResultCode || FSize != TraceToCompare.FSize)
            {
                a = false;
            }
            return a;
        }
        /// <summary>
        /// Writes one large int followed by five ints in fixed order; Load reads them back in the
        /// same order, so the two must be changed together.
        /// </summary>
        public virtual void Save(edbcommon.TEDBMemoryStream Stream)
        {
            Stream.WriteLargeInt(FDateTime);
            Stream.WriteInteger((int)FElapsedTime);
            Stream.WriteInteger(FCompression);
            Stream.WriteInteger(FFunctionCode);
            Stream.WriteInteger(FResultCode);
            Stream.WriteInteger(FSize);
        }
        /// <summary>
        /// Overwrites every field from the stream's current position; this works only for data laid
        /// out by Save.
        /// </summary>
        public virtual void Load(edbcommon.TEDBMemoryStream Stream)
        {
            FDateTime = Stream.ReadLargeInt();
            FElapsedTime = (uint)Stream.ReadInteger();
            FCompression = Stream.ReadInteger();
            FFunctionCode = Stream.ReadInteger();
            FResultCode = Stream.ReadInteger();
            FSize = Stream.ReadInteger();
        }
        /// <summary>
        /// The remaining members forward to the Delphi object helper; the static ones take the
        /// metaclass as Self in place of an instance.
        /// </summary>
        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public Borland.Delphi.g ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }
        [Borland.Delphi.TMethodAttribute(4u)]
        public static string ClassName(TEDBRemoteSessionTrace.MetaClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }
        [Borland.Delphi.TMethodAttribute(4u)]
        public static bool ClassNameIs(TEDBRemoteSessionTrace.MetaClass Self, [In]string Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        [Borland.Delphi.TMethodAttribute(4u)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public static Borland.Delphi.g ClassParent(TEDBRemoteSessionTrace.MetaClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }
        [Borland.Delphi.TMethodAttribute(4u)]
        public static Type ClassInfo(TEDBRemoteSessionTrace.MetaClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }
        [Borland.Delphi.TMethodAttribute(4u)]
        public static bool InheritsFrom(TEDBRemoteSessionTrace.MetaClass Self, Borland.Delphi.g AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        [Borland.Delphi.TMethodAttribute(4u)]
        public static MemberInfo MethodAddress(TEDBRemoteSessionTrace.MetaClass Self, [In]string AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        [Borland.Delphi.TMethodAttribute(4u)]
        public static string MethodName(TEDBRemoteSessionTrace.MetaClass Self, MemberInfo ACode)
        {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        public object FieldAddress([In]string AName)
        {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }
        public void Dispatch(ref object Message)
        {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }
        static TEDBRemoteSessionTrace()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edbremote.Units.edbremote).TypeHandle);
        }
        /// <summary>
        /// All fields start at zero until set or loaded.
        /// </summary>
        public TEDBRemoteSessionTrace()
        {
        }
        /// <summary>
        /// Metaclass singleton for the trace record; CreateInstance returns a fresh all-zero trace.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaClass : Borland.Delphi.g
        {
            public static TEDBRemoteSessionTrace.MetaClass Instance;
            public MetaClass()
            {
                FInstanceTypeHandle = typeof(TEDBRemoteSessionTrace).TypeHandle;
            }
            static MetaClass()
            {
                Instance = new TEDBRemoteSessionTrace.MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteSessionTrace).TypeHandle);
            }
            public virtual object CreateInstance()
            {
                object a = new TEDBRemoteSessionTrace();
                return a;
            }
        }
    }
    /// <summary>
    /// Comms manager that forwards connection events to its remote session manager, acting
    /// differently while a connection is still being set up.
    /// </summary>
    [Borland.Delphi.TUnitName("edbremote")]
    public class TEDBRemoteCommsManager : edbcommsmgr.TEDBCommsManager
    {
        /// <summary>
        /// Set only by the four-argument constructor; every forwarding method below reads it, so it
        /// must not be null when they run.
        /// </summary>
        internal TEDBRemoteSessionManager FSessionManager;
        /// <summary>
        /// While the connection is initializing it returns false without asking the session manager
        /// and leaves StayConnected unchanged; after that the session manager decides and may
        /// change StayConnected.
        /// </summary>
        protected internal override bool DoTimeout(ref bool StayConnected)
        {
            bool a = false;
            if (!InitializingConnection)
            {
                a = FSessionManager.DoTimeout(ref StayConnected);
            }
            return a;
        }
        /// <summary>
        /// Passes byte count and percentage through unchanged, as DoReceiveProgress does for
        /// incoming data.
        /// </summary>
        protected internal override void DoSendProgress(int NumBytes, int PercentDone)
        {
            FSessionManager.DoSendProgress(NumBytes, PercentDone);
        }
        protected internal override void DoReceiveProgress(int NumBytes, int PercentDone)
        {
            FSessionManager.DoReceiveProgress(NumBytes, PercentDone);
        }
        /// <summary>
        /// Routes the same message to a different handler depending on the phase: during connection
        /// setup it goes to ConnectError, and afterwards it goes to CommLostError with the flag set
        /// to false.
        /// </summary>
        protected internal override void DoError([In]string ErrorMsg)
        {
            if (InitializingConnection)
            {
                FSessionManager.ConnectError(ErrorMsg);
            }
            else
            {
                FSessionManager.CommLostError(ErrorMsg, false);
            }
        }
        public TEDBRemoteCommsManager(edbenv.TEDBEnvironment EnvironmentToUse, edbenginemgr.TEDBEngineManagerSettings EngineManagerSettingsToUse, edbcompressmgr.TEDBCompressionManager CompressionManagerToUse, TEDBRemoteSessionManager SessionManagerToUse) : base(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse)
        {
            FSessionManager = SessionManagerToUse;
        }
        [System.ComponentModel.Browsable(false)]
        public TEDBRemoteSessionManager SessionManager
        {
            get
            {
                TEDBRemoteSessionManager a = FSessionManager;
                return a;
            }
        }
        static TEDBRemoteCommsManager()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edbremote.Units.edbremote).TypeHandle);
        }
        /// <summary>
        /// Leaves FSessionManager null, so the forwarding overrides above must not run on an
        /// instance built this way until it is set.
        /// </summary>
        public TEDBRemoteCommsManager(edbenv.TEDBEnvironment EnvironmentToUse, edbenginemgr.TEDBEngineManagerSettings EngineManagerSettingsToUse, edbcompressmgr.TEDBCompressionManager CompressionManagerToUse) : base(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse)
        {
        }
        /// <summary>
        /// Metaclass singleton whose two factory overloads match the two constructors.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaClass : edbcommsmgr.TEDBCommsManager.lb
        {
            public static TEDBRemoteCommsManager.MetaClass Instance;
            public MetaClass()
            {
                FInstanceTypeHandle = typeof(TEDBRemoteCommsManager).TypeHandle;
                FClassParent = edbcommsmgr.TEDBCommsManager.lb.adl;
            }
            static MetaClass()
            {
                Instance = new TEDBRemoteCommsManager.MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteCommsManager).TypeHandle);
            }
            /// <summary>
            /// Builds a comms manager wired to the given session manager; the result is typed
            /// object, so callers cast it.
            /// </summary>
            public override object sp(edbenv.TEDBEnvironment EnvironmentToUse, edbenginemgr.TEDBEngineManagerSettings EngineManagerSettingsToUse, edbcompressmgr.TEDBCompressionManager CompressionManagerToUse, TEDBRemoteSessionManager SessionManagerToUse)
            {
                object a = new TEDBRemoteCommsManager(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse, SessionManagerToUse);
                return a;
            }
            /// <summary>
            /// Builds a comms manager with no session manager attached.
            /// </summary>
            public override object sp(edbenv.TEDBEnvironment EnvironmentToUse, edbenginemgr.TEDBEngineManagerSettings EngineManagerSettingsToUse, edbcompressmgr.TEDBCompressionManager CompressionManagerToUse)
            {
                object a = new TEDBRemoteCommsManager(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse);
                return a;
            }
        }
    }
}
