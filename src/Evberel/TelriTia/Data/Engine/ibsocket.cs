/*
 * Defines an abstract socket base that holds connection settings (host, address, service, port,
 * connect timeout), an open flag and one handler per notification, plus a client socket that
 * drives a TEDBClientSocketWrapper from those settings. The client constructor creates the wrapper
 * and calls InitSocket, which routes the wrapper's callbacks through DoEvent and DoError into the
 * virtual Event and Error methods. Event keeps FOpened in step with connect, listen and disconnect
 * notifications before calling the matching handler. Opening and closing go through the abstract
 * DoOpen, and settings may change only while the socket is not open.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Borland.Delphi;

using Evberel.TelriTia.Data.Engine.Units;


namespace   Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// Abstract socket base. It stores settings and handlers and tracks the open state from wrapper
    /// notifications; subclasses supply DoOpen and own the wrapper.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbsocket")]

    public abstract class TEDBCustomSocket
    {
        /// <summary>
        /// Class-reference type for TEDBCustomSocket. It keeps one shared Instance per type, and
        /// FInstanceTypeHandle names the socket type that the meta object describes.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class CustomSocketMeta : Borland.Delphi.g
        {
            public static Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta Instance;
            public CustomSocketMeta()
            {
                FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBCustomSocket).TypeHandle;
            }
            /// <summary>
            /// The static constructor assigns Instance before it forces the socket type's class
            /// constructor. Code run by that class constructor therefore already sees a non-null
            /// Instance.
            /// </summary>
            static CustomSocketMeta()
            {
                Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta.Instance = new Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCustomSocket).TypeHandle);
            }
            /// <summary>
            /// Returns null because the socket type is abstract. ClientSocketMeta overrides this to
            /// build a real client socket.
            /// </summary>
            public virtual object CreateInstance() { object result; result = null; return result;
            }
            /// <summary>
            /// Class-reference constructor of the server socket, which takes an owner; null for the
            /// abstract socket.
            /// </summary>
            public virtual object xg(object AOwner) { object result; result = null; return result;
            }
        }

        /// <summary>
        /// Only Event changes this flag, on connect, listen and disconnect notifications. DoOpen
        /// never sets it directly. CheckInactive and SetOpened read it.
        /// </summary>
        internal bool FOpened;
        /// <summary>
        /// Stored as int, but TEDBClientSocket.DoOpen narrows it to a 16-bit unsigned value, so
        /// only 0..65535 pass through unchanged.
        /// </summary>
        internal int FPort;
        internal string FAddress;
        internal string FHost;
        internal string FService;
        /// <summary>
        /// The constructor sets this to 15000. The client passes it unchanged to the wrapper's
        /// Open.
        /// </summary>
        internal int FConnectTimeout;
        /// <summary>
        /// Each handler field holds a single delegate. The set_ accessors and the event add
        /// accessors overwrite it rather than combining delegates.
        /// </summary>
        internal TEDBSocketNotifyEvent FOnConnect;
        internal TEDBSocketNotifyEvent FOnConnecting;
        internal TEDBSocketNotifyEvent FOnDisconnect;
        internal TEDBSocketNotifyEvent FOnListen;
        internal TEDBSocketNotifyEvent FOnAccept;
        internal TEDBSocketErrorEvent FOnError;

        /// <summary>
        /// Value true requests open and false requests close; NoDelay is passed only by Open. Open
        /// and Close call this without checking FOpened, so implementations must compare the
        /// request against the real connection state themselves.
        /// </summary>
        protected internal abstract void DoOpen(System.Boolean Value, [System.Runtime.InteropServices.DefaultParameterValue(false)] System.Boolean NoDelay);

        /// <summary>
        /// Adapter that matches the wrapper's socket-event delegate shape. It drops Sender and
        /// forwards to the virtual Event, so subclasses override Event rather than this method.
        /// </summary>
        internal void DoEvent(System.Object Sender, Evberel.TelriTia.Data.Engine.TEDBSocketWrapper SocketWrapper, Evberel.TelriTia.Data.Engine.TEDBSocketEvent SocketWrapperEvent)
        {
            Event(SocketWrapper, SocketWrapperEvent);
        }

        /// <summary>
        /// Adapter for the wrapper's error delegate. ErrorCode is passed by ref through Error, so a
        /// handler's change to it reaches the wrapper that raised the error.
        /// </summary>
        internal void DoError(System.Object Sender, Evberel.TelriTia.Data.Engine.TEDBSocketWrapper SocketWrapper, Evberel.TelriTia.Data.Engine.TEDBSocketError Error, ref System.Int32 ErrorCode)
        {
            this.Error(SocketWrapper, Error, ref ErrorCode);
        }

        /// <summary>
        /// Guard used by every settings setter. It throws EEDBSocketException while FOpened is
        /// true, that is, after a connect or listen notification and before a disconnect.
        /// </summary>
        internal void CheckInactive()
        {
            if (FOpened)
                throw new EEDBSocketException("Cannot perform this operation when the socket is open");
        }

        /// <summary>
        /// Hooks the wrapper's callbacks to this socket. Until this runs, wrapper notifications do
        /// not reach Event or Error, and FOpened never changes; the client constructor calls it
        /// right after creating its wrapper.
        /// </summary>
        protected internal void InitSocket(Evberel.TelriTia.Data.Engine.TEDBSocketWrapper SocketWrapper)
        {
            SocketWrapper.set_OnSocketEvent(new TEDBSocketEventEvent(DoEvent));
            SocketWrapper.set_OnErrorEvent(new TEDBSocketErrorEvent(DoError));
        }

        /// <summary>
        /// Skips DoOpen when the request matches FOpened. Example: with FOpened false, assigning
        /// true calls DoOpen(true, false); assigning true again after seConnect does nothing.
        /// </summary>
        protected internal void SetOpened(System.Boolean Value)
        {
            if (Value != FOpened)
                DoOpen(Value, false);
        }

        /// <summary>
        /// CheckInactive runs only when SameString reports a different value. Assigning the current
        /// address while open therefore succeeds silently, while a changed one throws.
        /// </summary>
        protected internal void SetAddress([System.Runtime.InteropServices.In()] System.String Value)
        {
            if (!edbstring.SameString(Value, FAddress))
            {
                CheckInactive();
                FAddress = Value;
            }
        }

        protected internal void SetHost([System.Runtime.InteropServices.In()] System.String Value)
        {
            if (!edbstring.SameString(Value, FHost))
            {
                CheckInactive();
                FHost = Value;
            }
        }

        /// <summary>
        /// Same rule as the string setters: an unchanged port is accepted even while open, and a
        /// changed one requires the socket to be inactive.
        /// </summary>
        protected internal void SetPort(System.Int32 Value)
        {
            if (FPort != Value)
            {
                CheckInactive();
                FPort = Value;
            }
        }

        protected internal void SetService([System.Runtime.InteropServices.In()] System.String Value)
        {
            if (!edbstring.SameString(Value, FService))
            {
                CheckInactive();
                FService = Value;
            }
        }

        /// <summary>
        /// The timeout is not range-checked here; any int is stored and later handed to the wrapper
        /// as is.
        /// </summary>
        protected internal void SetConnectTimeout(System.Int32 Value)
        {
            if (Value != FConnectTimeout)
            {
                CheckInactive();
                FConnectTimeout = Value;
            }
        }

        /// <summary>
        /// The getter reports FOpened, which turns true only when Event receives seConnect or
        /// seListen, not at the moment of assignment. The setter goes through SetOpened.
        /// </summary>
        protected internal bool Opened
        {
            get
            {
                System.Boolean a;
                a = FOpened;
                return (bool)a;
            }
            set
            {
                bool a = (bool)(value);
                SetOpened(a);
            }
        }

        protected internal String Address
        {
            get
            {
                System.String a;
                a = FAddress;
                return a;
            }
            [param: System.Runtime.InteropServices.In()]
            set
            {
                System.String a = (System.String)(value);
                SetAddress(a);
            }
        }

        protected internal String Host
        {
            get
            {
                System.String a;
                a = FHost;
                return a;
            }
            [param: System.Runtime.InteropServices.In()]
            set
            {
                System.String a = (System.String)(value);
                SetHost(a);
            }
        }

        protected internal int Port
        {
            get
            {
                System.Int32 a;
                a = FPort;
                return (int)a;
            }
            set
            {
                int a = (int)(value);
                SetPort(a);
            }
        }

        protected internal String Service
        {
            get
            {
                System.String a;
                a = FService;
                return a;
            }
            [param: System.Runtime.InteropServices.In()]
            set
            {
                System.String a = (System.String)(value);
                SetService(a);
            }
        }

        protected internal int ConnectTimeout
        {
            get
            {
                System.Int32 a;
                a = FConnectTimeout;
                return (int)a;
            }
            set
            {
                int a = (int)(value);
                SetConnectTimeout(a);
            }
        }

        /// <summary>
        /// Synchronized instance methods lock on the socket object itself, so these accessors
        /// serialize with each other and with the event add accessors on the same instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TEDBSocketNotifyEvent get_OnConnecting()

        {
            TEDBSocketNotifyEvent Result;
            Result = FOnConnecting;
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnConnecting(TEDBSocketNotifyEvent Value)

        {
            FOnConnecting = Value;
        }

        /// <summary>
        /// Adding a handler calls set_OnConnecting, so the newest handler replaces any earlier one
        /// instead of joining a multicast list.
        /// </summary>
        [Browsable(false)]
        protected internal event TEDBSocketNotifyEvent OnConnecting
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnConnecting(value);
            }
            remove
            {
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TEDBSocketNotifyEvent get_OnConnect()

        {
            TEDBSocketNotifyEvent Result;
            Result = FOnConnect;
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnConnect(TEDBSocketNotifyEvent Value)

        {
            FOnConnect = Value;
        }

        [Browsable(false)]
        protected internal event TEDBSocketNotifyEvent OnConnect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnConnect(value);
            }
            remove
            {
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TEDBSocketNotifyEvent get_OnDisconnect()

        {
            TEDBSocketNotifyEvent Result;
            Result = FOnDisconnect;
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnDisconnect(TEDBSocketNotifyEvent Value)

        {
            FOnDisconnect = Value;
        }

        [Browsable(false)]
        protected internal event TEDBSocketNotifyEvent OnDisconnect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnDisconnect(value);
            }
            remove
            {
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TEDBSocketNotifyEvent get_OnListen()

        {
            TEDBSocketNotifyEvent Result;
            Result = FOnListen;
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnListen(TEDBSocketNotifyEvent Value)

        {
            FOnListen = Value;
        }

        [Browsable(false)]
        protected internal event TEDBSocketNotifyEvent OnListen
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnListen(value);
            }
            remove
            {
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TEDBSocketNotifyEvent get_OnAccept()

        {
            TEDBSocketNotifyEvent Result;
            Result = FOnAccept;
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnAccept(TEDBSocketNotifyEvent Value)

        {
            FOnAccept = Value;
        }

        [Browsable(false)]
        protected internal event TEDBSocketNotifyEvent OnAccept
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnAccept(value);
            }
            remove
            {
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal TEDBSocketErrorEvent get_OnError()

        {
            TEDBSocketErrorEvent Result;
            Result = FOnError;
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected internal void set_OnError(TEDBSocketErrorEvent Value)

        {
            FOnError = Value;
        }

        [Browsable(false)]
        protected internal event TEDBSocketErrorEvent OnError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnError(value);
            }
            remove
            {
            }
        }

        /// <summary>
        /// Dispatches one wrapper notification. Connect and listen mark the socket open and
        /// disconnect marks it closed, each before its handler runs, so handlers see the updated
        /// Opened value. Connecting and accept leave the state alone, and any other enum value is
        /// ignored.
        /// </summary>
        protected internal virtual void Event(Evberel.TelriTia.Data.Engine.TEDBSocketWrapper SocketWrapper, Evberel.TelriTia.Data.Engine.TEDBSocketEvent SocketEvent)
        {
            switch ((Evberel.TelriTia.Data.Engine.TEDBSocketEvent)(SocketEvent))
            {                
                case Evberel.TelriTia.Data.Engine.TEDBSocketEvent.seConnecting:
                    {
                            if ((Delegate)FOnConnecting != (Delegate)null)
                                FOnConnecting(this, SocketWrapper);
                    }
                    break;

                case Evberel.TelriTia.Data.Engine.TEDBSocketEvent.seConnect:
                    {
                        // Set before the handler runs, so a handler that calls Close or reads
                        // Opened sees the socket as open.
                        FOpened = true;
                        if ((Delegate)FOnConnect != (Delegate)null)
                            FOnConnect(this, SocketWrapper);
                    }
                    break;

                case Evberel.TelriTia.Data.Engine.TEDBSocketEvent.seListen:
                    {
                        FOpened = true;
                        if ((Delegate)FOnListen != (Delegate)null)
                            FOnListen(this, SocketWrapper);
                    }
                    break;

                case Evberel.TelriTia.Data.Engine.TEDBSocketEvent.seDisconnect:
                    {
                        // Cleared before the handler, so a disconnect handler may change settings
                        // without CheckInactive throwing.
                        FOpened = false;
                        if ((Delegate)FOnDisconnect != (Delegate)null)
                            FOnDisconnect(this, SocketWrapper);
                    }
                    break;

                // Accepting does not change FOpened; a listening socket stays open across accepts.
                case Evberel.TelriTia.Data.Engine.TEDBSocketEvent.seAccept:
                    {
                        if ((Delegate)FOnAccept != (Delegate)null)
                            FOnAccept(this, SocketWrapper);
                    }
                    break;
            }
        }

        /// <summary>
        /// With no handler assigned, ErrorCode keeps the value the wrapper passed in. Otherwise the
        /// handler may rewrite it through the ref parameter.
        /// </summary>
        protected internal virtual void Error(Evberel.TelriTia.Data.Engine.TEDBSocketWrapper SocketWrapper, Evberel.TelriTia.Data.Engine.TEDBSocketError Error, ref System.Int32 ErrorCode)
        {
            if ((Delegate)FOnError != (Delegate)null)
                FOnError(this, SocketWrapper, Error, ref ErrorCode);
        }

        /// <summary>
        /// Only the timeout gets a non-default value; port is 0, the strings are null and FOpened
        /// is false.
        /// </summary>
        public TEDBCustomSocket() : base()
        {
            FConnectTimeout = 15000;
        }


        /// <summary>
        /// Calls DoOpen directly instead of SetOpened, so the FOpened check is skipped and NoDelay
        /// can be supplied; the subclass decides whether anything happens.
        /// </summary>
        public void Open([System.Runtime.InteropServices.DefaultParameterValue(false)] System.Boolean NoDelay)
        {
            this.DoOpen(true, NoDelay);
        }

        /// <summary>
        /// Always requests close with NoDelay false; the client version acts only if the wrapper
        /// reports a connection.
        /// </summary>
        public void Close()
        {
            this.DoOpen(false, false);
        }

        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }

        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public Borland.Delphi.g ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }

        /// <summary>
        /// These class-level queries take the meta Instance as Self and forward to TObjectHelper;
        /// they read type information and do not touch socket state.
        /// </summary>
        [Borland.Delphi.TMethodAttribute((uint)4)]
        static public System.String ClassName(Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }

        [Borland.Delphi.TMethodAttribute((uint)4)]
        static public bool ClassNameIs(Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta Self, [System.Runtime.InteropServices.In()] System.String Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }

        [Borland.Delphi.TMethodAttribute((uint)4)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        static public Borland.Delphi.g ClassParent(Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }

        [Borland.Delphi.TMethodAttribute((uint)4)]
        static public System.Type ClassInfo(Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }

        [Borland.Delphi.TMethodAttribute((uint)4)]
        static public bool InheritsFrom(Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta Self, Borland.Delphi.g AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }

        [Borland.Delphi.TMethodAttribute((uint)4)]
        static public MemberInfo MethodAddress(Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta Self, [System.Runtime.InteropServices.In()] System.String AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }

        [Borland.Delphi.TMethodAttribute((uint)4)]
        static public System.String MethodName(Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta Self, MemberInfo ACode)
        {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }

        /// <summary>
        /// Instance-level counterparts that forward this socket to TObjectHelper.
        /// </summary>
        public System.Object FieldAddress([System.Runtime.InteropServices.In()] System.String AName)
        {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref System.Object Message)
        {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Forces the edbsocket unit's class constructor to run before this socket type is used.
        /// </summary>
        static TEDBCustomSocket()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbsocket).TypeHandle);
        }
    }

    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbsocket")]
    public class TEDBClientSocket: TEDBCustomSocket, System.IDisposable
    {
        /// <summary>
        /// Class-reference type for the client socket. Its Instance hides the base Instance, and it
        /// can create client sockets through CreateInstance.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class ClientSocketMeta : TEDBCustomSocket.CustomSocketMeta
        {
            public static new Evberel.TelriTia.Data.Engine.TEDBClientSocket.ClientSocketMeta Instance;
            public ClientSocketMeta()
            {
                FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBClientSocket).TypeHandle;
                // Links to the base meta object to form the parent chain. Because the base
                // constructor runs first, the base static constructor has already assigned
                // CustomSocketMeta.Instance.
                FClassParent = Evberel.TelriTia.Data.Engine.TEDBCustomSocket.CustomSocketMeta.Instance;
            }
            static ClientSocketMeta()
            {
                Evberel.TelriTia.Data.Engine.TEDBClientSocket.ClientSocketMeta.Instance = new Evberel.TelriTia.Data.Engine.TEDBClientSocket.ClientSocketMeta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBClientSocket).TypeHandle);
            }
            /// <summary>
            /// Builds a client socket with the parameterless constructor, so the new socket has its
            /// wrapper created and hooked.
            /// </summary>
            public override object CreateInstance() { object result; result = new Evberel.TelriTia.Data.Engine.TEDBClientSocket(); return result;
            }
        }

        /// <summary>
        /// Wrapper created in the constructor and owned by this socket. Dispose releases it, after
        /// which DoOpen and SocketWrapper must not be relied on.
        /// </summary>
        internal TEDBClientSocketWrapper FClientSocketWrapper;
        /// <summary>
        /// Makes Dispose idempotent: the wrapper is released once, and later calls do nothing.
        /// </summary>
        protected internal bool Disposed_;

        /// <summary>
        /// Compares the request with the wrapper's Connected flag rather than FOpened. Example:
        /// Open() while connected does nothing; Close() while connected calls Disconnect; Open()
        /// while disconnected calls the wrapper's Open with the stored host, address, service, port
        /// narrowed to ushort, timeout and NoDelay.
        /// </summary>
        protected internal override void DoOpen(bool Value, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool NoDelay)
        {
            if (Value != FClientSocketWrapper.Connected)
            {
                if (FClientSocketWrapper.Connected)
                    FClientSocketWrapper.Disconnect();
                else
                    FClientSocketWrapper.Open(FHost, FAddress, FService, (ushort)FPort, FConnectTimeout, NoDelay);
            }
        }

        public TEDBClientSocket() : base()
        {
            // The wrapper gets a null owner; this socket alone holds the reference.
            FClientSocketWrapper = new TEDBClientSocketWrapper(null);
            // Must follow wrapper creation, because InitSocket dereferences the wrapper to install
            // the callbacks.
            InitSocket(FClientSocketWrapper);
        }

        /// <summary>
        /// Releases the wrapper once through FreeAndNil. The field is routed through an object
        /// local because FreeAndNil takes a ref object, and whatever the helper leaves in the local
        /// is cast back into the field.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                System.Object obj = FClientSocketWrapper;
                edbcommon.FreeAndNil(ref obj);
                FClientSocketWrapper = obj as TEDBClientSocketWrapper;
                Disposed_ = true;
            }
        }

        /// <summary>
        /// Read-only access to the owned wrapper for callers that need lower-level operations.
        /// Callers must not free it, because Dispose does.
        /// </summary>
        [Browsable(false)]
        public TEDBClientSocketWrapper SocketWrapper
        {
            get
            {
                TEDBClientSocketWrapper a;
                a = FClientSocketWrapper;
                return a;
            }
        }


        /// <summary>
        /// Public re-exposure of the protected base property. Reads and writes go through the base,
        /// so SetOpened and its FOpened check still apply.
        /// </summary>
        [Browsable(false)]
        public new bool Opened
        {
            get
            {
                System.Boolean a;
                a = base.Opened;
                return (bool)a;
            }
            set
            {
                bool a = (bool)(value);
                base.Opened = a;
            }
        }

        /// <summary>
        /// Public forwarders for the settings; each write still goes through the base setter and
        /// its CheckInactive rule.
        /// </summary>
        [Browsable(false)]
        public new String Address
        {
            get
            {
                System.String a;
                a = base.Address;
                return a;
            }
            [param: System.Runtime.InteropServices.In()]
            set
            {
                System.String a = (System.String)(value);
                base.Address = a;
            }
        }

        [Browsable(false)]
        public new String Host
        {
            get
            {
                System.String a;
                a = base.Host;
                return a;
            }
            [param: System.Runtime.InteropServices.In()]
            set
            {
                System.String a = (System.String)(value);
                base.Host = a;
            }
        }

        [Browsable(false)]
        public new int Port
        {
            get
            {
                System.Int32 a;
                a = base.Port;
                return (int)a;
            }
            set
            {
                int a = (int)(value);
                base.Port = a;
            }
        }

        [Browsable(false)]
        public new String Service
        {
            get
            {
                System.String a;
                a = base.Service;
                return a;
            }
            [param: System.Runtime.InteropServices.In()]
            set
            {
                System.String a = (System.String)(value);
                base.Service = a;
            }
        }

        [Browsable(false)]
        public new int ConnectTimeout
        {
            get
            {
                System.Int32 a;
                a = base.ConnectTimeout;
                return (int)a;
            }
            set
            {
                int a = (int)(value);
                base.ConnectTimeout = a;
            }
        }

        /// <summary>
        /// Public versions of the handler accessors. They forward to the base and take the same
        /// instance lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public new TEDBSocketNotifyEvent get_OnConnecting()

        {
            TEDBSocketNotifyEvent Result;
            Result = base.get_OnConnecting();
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public new void set_OnConnecting(TEDBSocketNotifyEvent Value)

        {
            base.set_OnConnecting(Value);
        }

        /// <summary>
        /// The += here invokes the base add accessor, which replaces the stored handler.
        /// Subscribing a second handler therefore drops the first one.
        /// </summary>
        [Browsable(false)]
        public new event TEDBSocketNotifyEvent OnConnecting
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                base.OnConnecting += value;
            }

            // Forwards to the base remove accessor.
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                base.OnConnecting -= value;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public new TEDBSocketNotifyEvent get_OnConnect()

        {
            TEDBSocketNotifyEvent Result;
            Result = base.get_OnConnect();
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public new void set_OnConnect(TEDBSocketNotifyEvent Value)

        {
            base.set_OnConnect(Value);
        }

        [Browsable(false)]
        public new event TEDBSocketNotifyEvent OnConnect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                base.OnConnect += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                base.OnConnect -= value;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public new TEDBSocketNotifyEvent get_OnDisconnect()

        {
            TEDBSocketNotifyEvent Result;
            Result = base.get_OnDisconnect();
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public new void set_OnDisconnect(TEDBSocketNotifyEvent Value)

        {
            base.set_OnDisconnect(Value);
        }

        [Browsable(false)]
        public new event TEDBSocketNotifyEvent OnDisconnect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                base.OnDisconnect += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                base.OnDisconnect -= value;
            }
        }


        /// <summary>
        /// Error handling is published publicly along with the connect-related events. OnListen and
        /// OnAccept stay protected internal on this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public new TEDBSocketErrorEvent get_OnError()

        {
            TEDBSocketErrorEvent Result;
            Result = base.get_OnError();
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public new void set_OnError(TEDBSocketErrorEvent Value)

        {
            base.set_OnError(Value);
        }

        [Browsable(false)]
        public new event TEDBSocketErrorEvent OnError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                base.OnError += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                base.OnError -= value;
            }
        }

        /// <summary>
        /// Like the base type, ensures the edbsocket unit's class constructor has run before the
        /// client type is used.
        /// </summary>
        static TEDBClientSocket()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbsocket).TypeHandle);
        }

    }

}
