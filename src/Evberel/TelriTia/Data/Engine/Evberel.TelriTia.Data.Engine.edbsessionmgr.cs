/*
 * Defines the abstract base for an engine session. It holds per-session settings (row locking,
 * progress interval, ODBC version and flags), six handle-object lists for the managers and cursors
 * a session owns, and one handler slot each for login, progress, status, log and debug callbacks.
 * Subclasses supply locking, login, timing and the opening of databases and stores. This base
 * keeps the open/close state, routes progress and messages through a TEDBProgress object, and
 * copies store files to or from streams in 65536-byte chunks. Each copy opens the store, reports
 * status, loops with progress checks that can stop it, then ends progress and closes the store in
 * finally blocks.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// Raised while a routine runs under the debugger: the source line reached, the exception
    /// raised there (or null), and whether execution pauses on exceptions.
    /// </summary>
    public delegate void TEDBDebugNotificationEvent(int LineNumber, object Exception, bool PauseOnException);

    /// <summary>
    /// Raised when a debugged routine ends; Stopped tells whether it was stopped before its end.
    /// </summary>
    public delegate void TEDBDebugCompletionEvent(bool Stopped);

    /// <summary>
    /// Concrete sessions derive from this class and implement its abstract members. The constructor
    /// fills in the defaults, and Dispose frees the owned lists and the progress object once,
    /// guarded by Disposed_.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbsessionmgr")]
    public abstract class TEDBSessionManager : TEDBHandleObject, IDisposable
    {
        /// <summary>
        /// kf is a class-reference type for TEDBSessionManager. Its constructor points the instance
        /// type handle at TEDBSessionManager and the parent reference at TEDBHandleObject.jd.afr.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class kf : TEDBHandleObject.jd
        {
            /// <summary>
            /// agt is the shared kf instance that the static constructor below creates.
            /// </summary>
            public static TEDBSessionManager.kf agt;
            public kf()
            {
                FInstanceTypeHandle = typeof(TEDBSessionManager).TypeHandle;
                FClassParent = TEDBHandleObject.jd.afr;
            }

            /// <summary>
            /// Creates agt first, then forces TEDBSessionManager's type initializer to run; that
            /// initializer in turn runs the edbsessionmgr unit's initializer.
            /// </summary>
            static kf()
            {
                agt = new TEDBSessionManager.kf();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSessionManager).TypeHandle);
            }

            /// <summary>
            /// The parameterless overload returns null unconditionally.
            /// </summary>
            public virtual object xg()
            {
                object result = null;
                return result;
            }

            /// <summary>
            /// Class-reference constructor of an engine session manager; null here for the abstract
            /// manager.
            /// </summary>
            public virtual object xg(TEDBEngineManager EngineManagerToUse, bool AcquireLock)
            {
                object result = null;
                return result;
            }
        }

        /// <summary>
        /// Assigned once in the constructor from a new GUID string, so each session instance gets
        /// its own value; it is read-only through UniqueID.
        /// </summary>
        internal string FUniqueID;

        /// <summary>
        /// Open sets this to true and Close sets it to false; it is exposed read-only as Opened.
        /// </summary>
        internal bool FOpened;

        /// <summary>
        /// This and the next five lists are built in the constructor, with first arguments 4096,
        /// 4096, 16384, 8192, 4096 and 8192 and false as the second. Dispose frees them in the
        /// reverse of that order.
        /// </summary>
        internal TEDBHandleObjects FDatabaseManagers;

        internal TEDBHandleObjects FStoreManagers;

        internal TEDBHandleObjects FCursors;

        internal TEDBHandleObjects FStatementManagers;

        internal TEDBHandleObjects FProcedureManagers;

        internal TEDBHandleObjects FScriptManagers;

        /// <summary>
        /// Open is the only code here that sets FName, FDescription and FProcessName; Close leaves
        /// all three as they were.
        /// </summary>
        internal string FName;

        internal string FDescription;

        internal string FProcessName;

        internal bool FExcludeFromLicenseCount;

        internal bool FKeepTablesOpen;

        /// <summary>
        /// The four row-locking fields change only through their Set methods, which call
        /// RowLockingChanged on a real change. The constructor defaults are pessimistic locking, 15
        /// retries and a wait of 100; FDetectRowChanges starts false.
        /// </summary>
        internal Evberel.TelriTia.Data.Engine.TEDBRowLockProtocol FRowLockProtocol;

        internal int FRowLockRetries;

        internal int FRowLockWait;

        internal bool FDetectRowChanges;

        internal bool FFlushWrites;

        /// <summary>
        /// The constructor sets this to 3. SetODBCVersion stores any value with no check and no
        /// notification.
        /// </summary>
        internal int FODBCVersion;

        /// <summary>
        /// Created in the constructor as a TEDBSessionProgress bound to this session. Every
        /// progress, status and log method below dereferences it, so those calls depend on it being
        /// set.
        /// </summary>
        internal TEDBProgress FProgress;

        /// <summary>
        /// The three Want flags are only stored and returned; no code in this class reads them.
        /// </summary>
        internal bool FWantProgress;

        internal bool FWantStatusMessages;

        internal bool FWantLogMessages;

        /// <summary>
        /// Each live handler field holds a single delegate. The event add accessors replace the
        /// field instead of combining delegates.
        /// </summary>
        internal TEDBHandledLoginEvent FOnLogin;

        internal TEDBProgressEvent FOnProgress;

        internal TEDBStatusMessageEvent FOnStatusMessage;

        internal TEDBLogMessageEvent FOnLogMessage;

        internal TEDBDebugNotificationEvent FOnDebugNotification;

        internal TEDBDebugCompletionEvent FOnDebugCompletion;

        /// <summary>
        /// The FSave fields hold the handlers that SaveEventHandlers parks, until
        /// RestoreEventHandlers puts them back.
        /// </summary>
        internal TEDBHandledLoginEvent FSaveOnLogin;

        internal TEDBProgressEvent FSaveOnProgress;

        internal TEDBStatusMessageEvent FSaveOnStatusMessage;

        internal TEDBLogMessageEvent FSaveOnLogMessage;

        internal TEDBDebugNotificationEvent FSaveOnDebugNotification;

        internal TEDBDebugCompletionEvent FSaveOnDebugCompletion;
        /// <summary>
        /// Set at the end of Dispose so that a second Dispose call does nothing.
        /// </summary>
        protected internal bool Disposed_;

        /// <summary>
        /// Backs the CharacterSet property and is called again on every read.
        /// </summary>
        protected internal abstract int GetCharacterSet();

        /// <summary>
        /// Backs the CurrentUserName property.
        /// </summary>
        protected internal abstract string GetCurrentUserName();

        protected internal abstract uint GetProgressTickCount();

        protected internal abstract uint CalcElapsedTime(uint BeginTicks, uint EndTicks);

        public abstract string GetCollationName(int ID);

        /// <summary>
        /// Both locking methods default WaitCount to 4294967295 (uint.MaxValue) and WaitTime to 0.
        /// </summary>
        public abstract void Lock(uint WaitCount = 4294967295u, uint WaitTime = 0u);

        public abstract bool TryLock(uint WaitCount = 4294967295u, uint WaitTime = 0u);

        public abstract void Unlock();
        public abstract void Login([In] string UserName, [In] string Password);
        public abstract void Logout();

        /// <summary>
        /// OpenDatabase defaults to a shared lock. OpenStore defaults to a shared lock with
        /// LocalOnly false, and the two stream-copy routines pass exactly those values.
        /// </summary>
        public abstract TEDBDatabaseManager OpenDatabase([In] string DatabaseName, TEDBLockType DatabaseLockType = TEDBLockType.ltShared);

        public abstract TEDBStoreManager OpenStore([In] string StoreName, TEDBLockType StoreLockType = TEDBLockType.ltShared, bool LocalOnly = false);

        /// <summary>
        /// Compares before assigning so that RowLockingChanged fires only on a real change. For
        /// example, setting RowLockProtocol to rpPessimistic on a fresh session calls nothing. The
        /// next three setters follow the same rule.
        /// </summary>
        internal void SetRowLockProtocol(Evberel.TelriTia.Data.Engine.TEDBRowLockProtocol Value)
        {
            if (Value != FRowLockProtocol)
            {
                FRowLockProtocol = Value;
                RowLockingChanged();
            }
        }

        internal void SetRowLockRetries(int Value)
        {
            if (Value != FRowLockRetries)
            {
                FRowLockRetries = Value;
                RowLockingChanged();
            }
        }

        internal void SetRowLockWait(int Value)
        {
            if (Value != FRowLockWait)
            {
                FRowLockWait = Value;
                RowLockingChanged();
            }
        }

        internal void SetDetectRowChanges(bool Value)
        {
            if (Value != FDetectRowChanges)
            {
                FDetectRowChanges = Value;
                RowLockingChanged();
            }
        }

        /// <summary>
        /// Reads the total time straight from FProgress; the session keeps no copy of its own.
        /// </summary>
        internal uint GetTotalProgressTime()
        {
            uint result = FProgress.TotalTime;
            return result;
        }

        internal uint GetProgressInterval()
        {
            uint result = FProgress.Interval;
            return result;
        }

        /// <summary>
        /// Writes the interval straight into FProgress with no range check.
        /// </summary>
        internal void SetProgressInterval(uint Value)
        {
            FProgress.Interval = Value;
        }

        internal void SetODBCVersion(int Value)
        {
            FODBCVersion = Value;
        }

        /// <summary>
        /// These six accessors give subclasses the owned lists, which are created in the
        /// constructor and freed in Dispose.
        /// </summary>
        protected internal TEDBHandleObjects DatabaseManagers
        {
            get { TEDBHandleObjects result = FDatabaseManagers; return result; }
        }

        protected internal TEDBHandleObjects StoreManagers
        {
            get { TEDBHandleObjects result = FStoreManagers; return result; }
        }

        protected internal TEDBHandleObjects Cursors
        {
            get { TEDBHandleObjects result = FCursors; return result; }
        }

        protected internal TEDBHandleObjects StatementManagers
        {
            get { TEDBHandleObjects result = FStatementManagers; return result; }
        }

        protected internal TEDBHandleObjects ProcedureManagers
        {
            get { TEDBHandleObjects result = FProcedureManagers; return result; }
        }

        protected internal TEDBHandleObjects ScriptManagers
        {
            get { TEDBHandleObjects result = FScriptManagers; return result; }
        }

        /// <summary>
        /// Moves each of the six live handlers into its save slot and nulls the live field, so
        /// events raised until the restore reach no handler. In that state DoLogin returns false
        /// and DoProgress returns true. Calls must alternate with RestoreEventHandlers: a second
        /// save before a restore copies the now-null live fields over the saved handlers.
        /// </summary>
        protected internal void SaveEventHandlers()
        {
            FSaveOnLogin = FOnLogin;
            FOnLogin = null;
            FSaveOnProgress = FOnProgress;
            FOnProgress = null;
            FSaveOnStatusMessage = FOnStatusMessage;
            FOnStatusMessage = null;
            FSaveOnLogMessage = FOnLogMessage;
            FOnLogMessage = null;
            FSaveOnDebugNotification = FOnDebugNotification;
            FOnDebugNotification = null;
            FSaveOnDebugCompletion = FOnDebugCompletion;
            FOnDebugCompletion = null;
        }

        /// <summary>
        /// Puts the saved handlers back through the synchronized setters, so any handler assigned
        /// while they were saved is overwritten. The save slots keep their values.
        /// </summary>
        protected internal void RestoreEventHandlers()
        {
            set_OnLogin(FSaveOnLogin);
            set_OnProgress(FSaveOnProgress);
            set_OnStatusMessage(FSaveOnStatusMessage);
            set_OnLogMessage(FSaveOnLogMessage);
            set_OnDebugNotification(FSaveOnDebugNotification);
            set_OnDebugCompletion(FSaveOnDebugCompletion);
        }

        /// <summary>
        /// The handler receives the result, the credentials and Continue by reference, so it can
        /// mark the login handled and rewrite any of them. With no handler the method returns false
        /// and leaves the arguments untouched.
        /// </summary>
        protected internal virtual bool DoLogin(ref string UserName, ref string Password, ref bool Continue)
        {
            bool result = false;
            if (FOnLogin != null)
                FOnLogin(ref result, ref UserName, ref Password, ref Continue);
            return result;
        }

        /// <summary>
        /// Returns true unless a handler sets its reference argument to false. The copy loops read
        /// a false result from the progress check as a request to stop.
        /// </summary>
        protected internal virtual bool DoProgress(int PercentDone)
        {
            bool result = true;
            if (FOnProgress != null)
                FOnProgress(PercentDone, ref result);
            return result;
        }

        /// <summary>
        /// Does nothing when no status handler is set.
        /// </summary>
        protected internal virtual void DoStatusMessage([In] string Msg)
        {
            if (FOnStatusMessage != null)
                FOnStatusMessage(Msg);
        }

        /// <summary>
        /// Does nothing when no log handler is set.
        /// </summary>
        protected internal virtual void DoLogMessage([In] string Msg)
        {
            if (FOnLogMessage != null)
                FOnLogMessage(Msg);
        }

        /// <summary>
        /// Stage 0 announces the copy, 1 reports that it did not complete and 2 reports success;
        /// any other stage sends nothing. For example, stage 2 with store Main and file a.dat fills
        /// the %s slots to give "The file a.dat in the store Main was copied successfully".
        /// Messages go out with UserStatus false.
        /// </summary>
        protected internal void StreamFileStatus(int Stage, [In] string StoreName, [In] string FileName)
        {
            switch (Stage)
            {
                case 0:
                    StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s the file %s in the %s %s...", new string[] { "Copying", FileName, "store", StoreName }), false);
                    break;
                case 1:
                    StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s of the file %s in the %s %s did not complete", new string[] { "copy", FileName, "store", StoreName }), false);
                    break;
                case 2:
                    StatusMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The file %s in the %s %s was %s successfully", new string[] { FileName, "store", StoreName, "copied" }), false);
                    break;
            }
        }

        /// <summary>
        /// Throws unconditionally: an EEDBException with code 1306 and the text "Error with the
        /// store &lt;name&gt; (&lt;message&gt;)". The four methods below pass their own text as
        /// ErrorMsg, so every stream error in this class carries the same code.
        /// </summary>
        protected internal virtual void StoreStreamError([In] string StoreName, [In] string ErrorMsg)
        {
            int ErrorCode = 1306;
            throw new EEDBException(ErrorCode, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Error with the %s %s (%s)", new string[] { "store", StoreName, ErrorMsg }));
        }

        protected internal virtual void StoreStreamReadError([In] string StoreName, [In] string FileName)
        {
            StoreStreamError(StoreName, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Error reading from the file %s", new string[] { FileName }));
        }

        protected internal virtual void StoreStreamWriteError([In] string StoreName, [In] string FileName)
        {
            StoreStreamError(StoreName, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Error writing to the file %s", new string[] { FileName }));
        }

        protected internal virtual void StoreReadStreamError([In] string StoreName, [In] string FileName)
        {
            StoreStreamError(StoreName, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Error reading the file %s from the input stream", new string[] { FileName }));
        }

        protected internal virtual void StoreWriteStreamError([In] string StoreName, [In] string FileName)
        {
            StoreStreamError(StoreName, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Error writing the file %s to the output stream", new string[] { FileName }));
        }

        /// <summary>
        /// An empty hook that the row-locking setters call after a real change; subclasses override
        /// it to react.
        /// </summary>
        protected internal virtual void RowLockingChanged()
        {
        }

        /// <summary>
        /// Creates the progress object and the six lists, then sets the row-locking and ODBC
        /// defaults. All other flags and names keep their zero or null defaults until they are set.
        /// </summary>
        public TEDBSessionManager()
        {
            FUniqueID = Evberel.TelriTia.Data.Engine.Units.edbstring.GUIDAsString();
            FProgress = new TEDBSessionProgress(this);
            FDatabaseManagers = new TEDBHandleObjects(4096, false);
            FStoreManagers = new TEDBHandleObjects(4096, false);
            FCursors = new TEDBHandleObjects(16384, false);
            FStatementManagers = new TEDBHandleObjects(8192, false);
            FProcedureManagers = new TEDBHandleObjects(4096, false);
            FScriptManagers = new TEDBHandleObjects(8192, false);
            FRowLockProtocol = Evberel.TelriTia.Data.Engine.TEDBRowLockProtocol.rpPessimistic;
            FRowLockRetries = 15;
            FRowLockWait = 100;
            FODBCVersion = 3;
        }

        /// <summary>
        /// Frees the lists and then the progress object, the reverse of their creation order. Each
        /// field goes through an object-typed local because FreeAndNil takes an object by
        /// reference, and the result is cast back into the field. The body runs only while
        /// Disposed_ is false.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                object LocalScriptManagers = FScriptManagers;
                edbcommon.FreeAndNil(ref LocalScriptManagers);
                FScriptManagers = LocalScriptManagers as TEDBHandleObjects;
                object LocalProcedureManagers = FProcedureManagers;
                edbcommon.FreeAndNil(ref LocalProcedureManagers);
                FProcedureManagers = LocalProcedureManagers as TEDBHandleObjects;
                object LocalStatementManagers = FStatementManagers;
                edbcommon.FreeAndNil(ref LocalStatementManagers);
                FStatementManagers = LocalStatementManagers as TEDBHandleObjects;
                object LocalCursors = FCursors;
                edbcommon.FreeAndNil(ref LocalCursors);
                FCursors = LocalCursors as TEDBHandleObjects;
                object LocalStoreManagers = FStoreManagers;
                edbcommon.FreeAndNil(ref LocalStoreManagers);
                FStoreManagers = LocalStoreManagers as TEDBHandleObjects;
                object LocalDatabaseManagers = FDatabaseManagers;
                edbcommon.FreeAndNil(ref LocalDatabaseManagers);
                FDatabaseManagers = LocalDatabaseManagers as TEDBHandleObjects;
                object LocalProgress = FProgress;
                edbcommon.FreeAndNil(ref LocalProgress);
                FProgress = LocalProgress as TEDBProgress;
                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public string UniqueID
        {
            get { string result = FUniqueID; return result; }
        }

        [Browsable(false)]
        public string Name
        {
            get { string result = FName; return result; }
        }

        [Browsable(false)]
        public string Description
        {
            get { string result = FDescription; return result; }
        }

        [Browsable(false)]
        public string ProcessName
        {
            get { string result = FProcessName; return result; }
        }

        /// <summary>
        /// Calls the abstract GetCharacterSet on every read; no value is cached.
        /// </summary>
        [Browsable(false)]
        public int CharacterSet
        {
            get { int result = GetCharacterSet(); return result; }
        }

        [Browsable(false)]
        public bool ExcludeFromLicenseCount
        {
            get { bool result = FExcludeFromLicenseCount; return result; }
            set { FExcludeFromLicenseCount = value; }
        }

        [Browsable(false)]
        public bool KeepTablesOpen
        {
            get { bool result = FKeepTablesOpen; return result; }
            set { FKeepTablesOpen = value; }
        }

        /// <summary>
        /// The setters of the four row-locking properties route through the Set methods so that
        /// RowLockingChanged runs on a change.
        /// </summary>
        [Browsable(false)]
        public Evberel.TelriTia.Data.Engine.TEDBRowLockProtocol RowLockProtocol
        {
            get { Evberel.TelriTia.Data.Engine.TEDBRowLockProtocol result = FRowLockProtocol; return result; }
            set { SetRowLockProtocol(value); }
        }

        [Browsable(false)]
        public int RowLockRetries
        {
            get { int result = FRowLockRetries; return result; }
            set { SetRowLockRetries(value); }
        }

        [Browsable(false)]
        public int RowLockWait
        {
            get { int result = FRowLockWait; return result; }
            set { SetRowLockWait(value); }
        }

        [Browsable(false)]
        public bool DetectRowChanges
        {
            get { bool result = FDetectRowChanges; return result; }
            set { SetDetectRowChanges(value); }
        }

        [Browsable(false)]
        public bool FlushWrites
        {
            get { bool result = FFlushWrites; return result; }
            set { FFlushWrites = value; }
        }

        [Browsable(false)]
        public bool WantProgress
        {
            get { bool result = FWantProgress; return result; }
            set { FWantProgress = value; }
        }

        [Browsable(false)]
        public bool WantStatusMessages
        {
            get { bool result = FWantStatusMessages; return result; }
            set { FWantStatusMessages = value; }
        }

        [Browsable(false)]
        public bool WantLogMessages
        {
            get { bool result = FWantLogMessages; return result; }
            set { FWantLogMessages = value; }
        }

        /// <summary>
        /// The get_ and set_ handler methods are synchronized, so for these instance methods they
        /// lock on the session object itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBProgressEvent get_OnProgress()
        {
            TEDBProgressEvent result = FOnProgress;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnProgress(TEDBProgressEvent Value)
        {
            FOnProgress = Value;
        }

        /// <summary>
        /// add replaces the current handler, so adding two handlers keeps only the second one.
        /// remove clears the slot only when given the exact handler currently stored. The other
        /// handler events below behave the same way.
        /// </summary>
        [Browsable(false)]
        public event TEDBProgressEvent OnProgress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnProgress(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (FOnProgress == value) set_OnProgress(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBStatusMessageEvent get_OnStatusMessage()
        {
            TEDBStatusMessageEvent result = FOnStatusMessage;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnStatusMessage(TEDBStatusMessageEvent Value)
        {
            FOnStatusMessage = Value;
        }

        [Browsable(false)]
        public event TEDBStatusMessageEvent OnStatusMessage
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnStatusMessage(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (FOnStatusMessage == value) set_OnStatusMessage(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBLogMessageEvent get_OnLogMessage()
        {
            TEDBLogMessageEvent result = FOnLogMessage;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnLogMessage(TEDBLogMessageEvent Value)
        {
            FOnLogMessage = Value;
        }

        [Browsable(false)]
        public event TEDBLogMessageEvent OnLogMessage
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnLogMessage(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (FOnLogMessage == value) set_OnLogMessage(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBDebugNotificationEvent get_OnDebugNotification()
        {
            TEDBDebugNotificationEvent result = FOnDebugNotification;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnDebugNotification(TEDBDebugNotificationEvent Value)
        {
            FOnDebugNotification = Value;
        }

        [Browsable(false)]
        public event TEDBDebugNotificationEvent OnDebugNotification
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnDebugNotification(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (FOnDebugNotification == value) set_OnDebugNotification(null); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBDebugCompletionEvent get_OnDebugCompletion()
        {
            TEDBDebugCompletionEvent result = FOnDebugCompletion;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnDebugCompletion(TEDBDebugCompletionEvent Value)
        {
            FOnDebugCompletion = Value;
        }

        [Browsable(false)]
        public event TEDBDebugCompletionEvent OnDebugCompletion
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnDebugCompletion(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (FOnDebugCompletion == value) set_OnDebugCompletion(null); }
        }

        /// <summary>
        /// Reads and writes the interval held in FProgress.
        /// </summary>
        [Browsable(false)]
        public uint ProgressInterval
        {
            get { uint result = GetProgressInterval(); return result; }
            set { SetProgressInterval(value); }
        }

        [Browsable(false)]
        public uint TotalProgressTime
        {
            get { uint result = GetTotalProgressTime(); return result; }
        }

        /// <summary>
        /// Open sets this and Close clears it; nothing else changes it.
        /// </summary>
        [Browsable(false)]
        public bool Opened
        {
            get { bool result = FOpened; return result; }
        }

        [Browsable(false)]
        public string CurrentUserName
        {
            get { string result = GetCurrentUserName(); return result; }
        }

        [Browsable(false)]
        public int ODBCVersion
        {
            get { int result = FODBCVersion; return result; }
            set { SetODBCVersion(value); }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBHandledLoginEvent get_OnLogin()
        {
            TEDBHandledLoginEvent result = FOnLogin;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnLogin(TEDBHandledLoginEvent Value)
        {
            FOnLogin = Value;
        }

        /// <summary>
        /// Assigning a login handler replaces any earlier one; DoLogin calls whichever handler is
        /// current.
        /// </summary>
        [Browsable(false)]
        public event TEDBHandledLoginEvent OnLogin
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnLogin(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (FOnLogin == value) set_OnLogin(null); }
        }

        /// <summary>
        /// Only records the open flag and the names; it performs no check on a session that is
        /// already open. The description defaults to an empty string.
        /// </summary>
        public virtual void Open([In] string SessionProcessName, [In] string SessionName, [In] string SessionDescription = "")
        {
            FOpened = true;
            FProcessName = SessionProcessName;
            FName = SessionName;
            FDescription = SessionDescription;
        }

        /// <summary>
        /// Clears only the open flag; the names set by Open remain readable.
        /// </summary>
        public virtual void Close()
        {
            FOpened = false;
        }

        /// <summary>
        /// Calls Close(false) on the manager. The reference is passed by ref but left unchanged
        /// here, and a null manager throws NullReferenceException.
        /// </summary>
        public virtual void CloseDatabase(ref TEDBDatabaseManager DatabaseManagerToClose)
        {
            DatabaseManagerToClose.Close(false);
        }

        /// <summary>
        /// Called from the finally blocks of both stream-copy routines, so the store is closed
        /// whether the copy succeeds or fails.
        /// </summary>
        public virtual void CloseStore(ref TEDBStoreManager StoreManagerToClose)
        {
            StoreManagerToClose.Close(false);
        }

        /// <summary>
        /// The copy routines call this before their loop and call EndProgress in a finally block,
        /// so every Start is paired with a Finish.
        /// </summary>
        public virtual void StartProgress()
        {
            FProgress.Start();
        }

        /// <summary>
        /// Stores the percentage in FProgress, then returns the result of CheckInterval. The copy
        /// loops stop when this returns false.
        /// </summary>
        public virtual bool CheckProgressInterval(int PercentDone)
        {
            FProgress.ProgressInfo.PercentDone = PercentDone;
            bool result = FProgress.CheckInterval();
            return result;
        }

        public virtual bool CheckProgressInterval()
        {
            bool result = FProgress.CheckInterval();
            return result;
        }

        /// <summary>
        /// Stores the percentage like CheckProgressInterval but calls UpdateProgress instead of
        /// CheckInterval.
        /// </summary>
        public virtual bool SetProgress(int PercentDone)
        {
            FProgress.ProgressInfo.PercentDone = PercentDone;
            bool result = FProgress.UpdateProgress();
            return result;
        }

        public virtual void CancelProgress()
        {
        }

        public virtual void EndProgress()
        {
            FProgress.Finish();
        }

        /// <summary>
        /// Status and log text go through FProgress rather than straight to DoStatusMessage or
        /// DoLogMessage.
        /// </summary>
        public virtual void StatusMessage([In] string Msg, bool UserStatus = false)
        {
            FProgress.Status(Msg, UserStatus);
        }

        public virtual void LogMessage([In] string Msg)
        {
            FProgress.Log(Msg);
        }

        /// <summary>
        /// Detaches all six handlers, calls the saved debug handler and restores them in finally. A
        /// handler that triggers other events during the call therefore reaches no live handler,
        /// and the handlers come back even if it throws. Handlers assigned inside the callback are
        /// overwritten by the restore.
        /// </summary>
        public virtual void DebugNotification(int LineNumber, object Exception, bool PauseOnException)
        {
            SaveEventHandlers();
            try
            {
                if (FSaveOnDebugNotification != null)
                    FSaveOnDebugNotification(LineNumber, Exception, PauseOnException);
            }
            finally
            {
                RestoreEventHandlers();
            }
        }

        /// <summary>
        /// Unlike DebugNotification, this calls the live handler directly without detaching the
        /// others.
        /// </summary>
        public virtual void DebugCompletion(bool Stopped)
        {
            if (FOnDebugCompletion != null)
                FOnDebugCompletion(Stopped);
        }

        /// <summary>
        /// Copies a store file into DestStream in 65536-byte chunks. The loop ends at the file size
        /// or when the progress check returns false. A stopped copy ends the read normally, reports
        /// stage 1 and returns without throwing. Failures cancel the read, report stage 1 and
        /// rethrow.
        /// </summary>
        public virtual void SaveStoreFileToStream([In] string StoreName, [In] string FileName, Evberel.TelriTia.Data.Engine.TEDBStream DestStream)
        {
            int BytesRead;
            long TotalRead;
            bool Continue;
            long FileSize;
            // Opened before the outer try, so if OpenStore throws there is nothing to close.
            TEDBStoreManager storeManager = OpenStore(StoreName, TEDBLockType.ltShared, false);
            try
            {
                StreamFileStatus(0, StoreName, FileName);
                try
                {
                    Continue = true;
                    StartProgress();
                    try
                    {
                        int BytesWritten;
                        // A scratch buffer sized to one chunk; it is freed in its own finally
                        // block.
                        Evberel.TelriTia.Data.Engine.TEDBMemoryStream Buffer = new Evberel.TelriTia.Data.Engine.TEDBMemoryStream(-1);
                        try
                        {
                            Buffer.Size = 65536L;
                            // BeginReadFile returns the file size, which bounds the loop. For a
                            // size of 0 the loop is skipped and the copy reports success.
                            FileSize = storeManager.BeginReadFile(FileName);
                            TotalRead = 0L;
                            try
                            {
                                // For example, a 150000-byte file is read as chunks of 65536,
                                // 65536 and 18928 bytes.
                                while (Continue && TotalRead < FileSize)
                                {
                                    Buffer.Position = 0;
                                    // A zero-byte read before the size is reached throws through
                                    // StoreReadStreamError, so the loop cannot spin forever.
                                    BytesRead = storeManager.ReadFile(Buffer, 65536);
                                    if (BytesRead == 0)
                                        StoreReadStreamError(StoreName, FileName);
                                    TotalRead = TotalRead + BytesRead;
                                    // The division is done in double so that partial progress is
                                    // not cut to 0 by integer division. For example, 65536 of
                                    // 150000 gives 43.69…, which passes through System.apv before
                                    // the int cast.
                                    Continue = CheckProgressInterval((int)Borland.Delphi.Units.System.apv((double)TotalRead / (double)FileSize * 100d));
                                    // Rewinds the buffer so the copy starts at byte 0. Only
                                    // BytesRead bytes are copied, so a short last chunk writes no
                                    // stale bytes left from the previous chunk.
                                    Buffer.Position = 0;
                                    BytesWritten = (int)DestStream.CopyFrom(Buffer, BytesRead);
                                    if (BytesWritten != BytesRead)
                                        StoreWriteStreamError(StoreName, FileName);
                                }
                                // Reached when the loop ends by size or by a stop, and in both
                                // cases it ends the read instead of cancelling it.
                                storeManager.EndReadFile();
                            }
                            catch (Exception E)
                            {
                                // Unwraps non-Exception throwables and stores the result in
                                // System.aps. It then cancels the read and rethrows with the
                                // original stack.
                                object Exception = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                                Borland.Delphi.Units.System.aps = Exception;
                                storeManager.CancelReadFile();
                                throw;
                            }
                        }
                        finally
                        {
                            object LocalObject = Buffer;
                            edbcommon.FreeAndNil(ref LocalObject);
                            Buffer = LocalObject as Evberel.TelriTia.Data.Engine.TEDBMemoryStream;
                        }
                    }
                    finally
                    {
                        // Runs even when the copy throws, so progress is always finished.
                        EndProgress();
                    }
                    // A stop requested through the progress check ends here with the "did not
                    // complete" message; no exception tells the caller.
                    if (Continue)
                        StreamFileStatus(2, StoreName, FileName);
                    else
                        StreamFileStatus(1, StoreName, FileName);
                }
                catch (Exception E)
                {
                    // Any failure after the opening status message, including a failure in
                    // BeginReadFile, reports stage 1 before rethrowing. The store is still closed
                    // by the outer finally.
                    object Exception = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = Exception;
                    StreamFileStatus(1, StoreName, FileName);
                    throw;
                }
            }
            finally
            {
                CloseStore(ref storeManager);
            }
        }

        /// <summary>
        /// The reverse copy: it reads SourceStream from its current position to its end into a
        /// store file. A stop requested through the progress check cancels the write. Errors cancel
        /// the write, report stage 1 and rethrow.
        /// </summary>
        public virtual void SaveStreamToStoreFile([In] string StoreName, [In] string FileName, Evberel.TelriTia.Data.Engine.TEDBStream SourceStream)
        {
            int BytesRead;
            long TotalRead;
            bool Continue;
            long StreamSize;
            TEDBStoreManager storeManager = OpenStore(StoreName, TEDBLockType.ltShared, false);
            try
            {
                StreamFileStatus(0, StoreName, FileName);
                try
                {
                    Continue = true;
                    StartProgress();
                    try
                    {
                        int BytesWritten;
                        Evberel.TelriTia.Data.Engine.TEDBMemoryStream Buffer = new Evberel.TelriTia.Data.Engine.TEDBMemoryStream(-1);
                        try
                        {
                            Buffer.Size = 65536L;
                            // Counts only the bytes from the current position onward. For example,
                            // Size 100000 at Position 20000 gives 80000 bytes, copied as 65536 and
                            // then 14464.
                            StreamSize = SourceStream.Size - SourceStream.Position;
                            TotalRead = 0L;
                            // Called outside the inner try, so a failure here goes straight to the
                            // outer catch without a CancelWriteFile call.
                            storeManager.BeginWriteFile(FileName);
                            try
                            {
                                while (Continue && TotalRead < StreamSize)
                                {
                                    Buffer.Position = 0;
                                    // The count returned by CopyFrom becomes BytesRead, and a zero
                                    // count throws the read error.
                                    BytesRead = (int)Buffer.CopyFrom(SourceStream, 65536L);
                                    if (BytesRead == 0)
                                        StoreReadStreamError(StoreName, FileName);
                                    TotalRead = TotalRead + BytesRead;
                                    // Calculated in double for the same reason as in the read
                                    // loop; 65536 of 80000 gives 81.92….
                                    Continue = CheckProgressInterval((int)Borland.Delphi.Units.System.apv((double)TotalRead / (double)StreamSize * 100d));
                                    Buffer.Position = 0;
                                    BytesWritten = storeManager.WriteFile(Buffer, BytesRead);
                                    if (BytesWritten != BytesRead)
                                        StoreWriteStreamError(StoreName, FileName);
                                }
                                // Unlike the read path, a stop requested through the progress
                                // check cancels the write instead of ending it.
                                if (Continue)
                                    storeManager.EndWriteFile();
                                else
                                    storeManager.CancelWriteFile();
                            }
                            catch (Exception E)
                            {
                                // CancelWriteFile also runs if EndWriteFile itself throws, because
                                // that call sits inside this try.
                                object Exception = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                                Borland.Delphi.Units.System.aps = Exception;
                                storeManager.CancelWriteFile();
                                throw;
                            }
                        }
                        finally
                        {
                            object LocalObject = Buffer;
                            edbcommon.FreeAndNil(ref LocalObject);
                            Buffer = LocalObject as Evberel.TelriTia.Data.Engine.TEDBMemoryStream;
                        }
                    }
                    finally
                    {
                        EndProgress();
                    }
                    if (Continue)
                        StreamFileStatus(2, StoreName, FileName);
                    else
                        StreamFileStatus(1, StoreName, FileName);
                }
                catch (Exception E)
                {
                    // Reports stage 1 for any failure from StartProgress onward, then rethrows;
                    // the outer finally still closes the store.
                    object Exception = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = Exception;
                    StreamFileStatus(1, StoreName, FileName);
                    throw;
                }
            }
            finally
            {
                CloseStore(ref storeManager);
            }
        }

        /// <summary>
        /// Makes sure the edbsessionmgr unit's type initializer has run before this class is first
        /// used.
        /// </summary>
        static TEDBSessionManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbsessionmgr).TypeHandle);
        }
    }
}
