/*
 * Runs the database engine as a network server. It listens on a socket and hands each accepted
 * client to a new TEDBServerThread. The resulting TEDBServerSessionManager objects are kept in the
 * inherited session-manager list. InternalOpen opens the socket and starts a timer that purges
 * disconnected sessions. When RunJobs is set, it also opens a job session and a one-minute timer
 * that starts scheduled jobs on their own threads. InternalClose undoes these steps in reverse
 * order. The engine manager's connect, reconnect, disconnect, remove and purge methods each run
 * under the engine lock and also take the session's own Lock. Sessions report open, close,
 * connect, login, logout and disconnect through a single OnSessionManagerEvent handler.
 */
namespace edbserver {
using Borland.Delphi;
using edbenginemgr;
using edbstring;
using edbsocket;
using edbcommon;
using edbcommsmgr;
using edbsessionmgr;
using edblocal;
using System.Runtime.InteropServices;
using edbenv;
using System;
using System.ComponentModel;
using edberror;
using edblogmgr;
using edbconfig;
using edbreplicate;
using edbdatetime;
using System.Runtime.CompilerServices;

    [TUnitName("edbserver")]
    public class TEDBServerEngineManager : TEDBEngineManager {
        /// <summary>
        /// Defaults to "EDBSrvr" in the constructor; this class only stores it and exposes it
        /// through Name.
        /// </summary>
        internal string FName;

        internal string FDescription;

        /// <summary>
        /// Listening address, copied into the socket by StartServer. A change made while the socket
        /// is open has no effect until the server is stopped and started again.
        /// </summary>
        internal string FAddress;

        /// <summary>
        /// Listening port, default 12010. Like FAddress, it is only read when the socket is being
        /// opened.
        /// </summary>
        internal int FPort;

        internal int FThreadCacheSize;

        /// <summary>
        /// Defaults to 180; this class only stores it and exposes it through Timeout.
        /// </summary>
        internal int FTimeout;

        /// <summary>
        /// Seconds between dead-session purge runs. InternalOpen multiplies it by 1000 for the
        /// timer, so the default 30 gives a 30000 ms interval. It is read only at open.
        /// </summary>
        internal int FDeadSessionInterval;

        /// <summary>
        /// Age limit for a disconnected session, compared with GetSecondsBetween from its
        /// LastConnected stamp. A value of zero or less turns off age-based purging, because the
        /// check requires it to be greater than 0.
        /// </summary>
        internal int FDeadSessionExpiration;

        /// <summary>
        /// Number of disconnected server sessions that may remain. When the purge scan, working in
        /// list order, finds one more than this, that session is closed and freed. Default 64.
        /// </summary>
        internal int FMaxDeadSessions;

        /// <summary>
        /// Patterns that CheckAddress matches a remote address against; an address must match one
        /// of them to be accepted.
        /// </summary>
        internal TEDBStringsList FAuthorizedAddresses;

        /// <summary>
        /// Patterns that override FAuthorizedAddresses: an address that matches one of these is
        /// refused even if it is authorized.
        /// </summary>
        internal TEDBStringsList FBlockedAddresses;

        internal TEDBServerSocket FServerSocket;

        /// <summary>
        /// Timestamp taken when the socket opens; UpTime measures from it.
        /// </summary>
        internal long FStartTime;

        internal bool FEncryptedOnly;

        internal TEDBThreadTimer FDeadSessionTimer;

        internal TEDBServerSessionManagerEvent FOnSessionManagerEvent;

        /// <summary>
        /// Read only in InternalOpen, so changing it while the engine is open changes nothing until
        /// the next open.
        /// </summary>
        internal bool FRunJobs;

        /// <summary>
        /// Restricts which jobs CheckForJobsToRun starts, by comparing it with each job's
        /// RunCategory.
        /// </summary>
        internal string FJobRunCategory;

        internal TEDBThreadTimer FJobTimer;

        /// <summary>
        /// Created only in InternalOpen when FRunJobs is set, and stays null otherwise.
        /// InternalClose tests it for null before waiting on jobs and freeing it.
        /// </summary>
        internal TEDBServerJobSessionManager FJobSessionManager;

        internal void StartServer() {
            // The guard makes a second call while the socket is open leave the running listener
            // and FStartTime untouched.
            if ((!FServerSocket.Opened)) {
                TEDBServerSocket Server = FServerSocket;
                Server.Address = FAddress;
                Server.Port = FPort;
                Server.ThreadCacheSize = FThreadCacheSize;
                // Each accepted client connection calls ServerSocketGetThread to obtain the thread
                // that serves it.
                Server.set_OnGetThread(new TEDBGetThreadEvent(ServerSocketGetThread));
                // Opening comes after every setting is assigned, so the listener starts with these
                // values.
                Server.Opened = true;
                FStartTime = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
            }
        }

        internal void StopServer() {
            // Closing an already closed socket is skipped. FStartTime is not reset; UpTime returns
            // -1 instead because it checks Opened.
            if ((FServerSocket.Opened)) {
                FServerSocket.Opened = false;
            }
        }

        internal void DeadSessionTimerTimer(object Sender) {
            CheckForDeadServerSessionManagers();
        }

        /// <summary>
        /// Answers the socket through the ref parameter with a new TEDBServerThread bound to this
        /// engine manager. The thread is resumed before the method returns, so it is already
        /// running when the socket receives it.
        /// </summary>
        internal void ServerSocketGetThread(object Sender, TEDBServerClientSocketWrapper ClientSocket, ref TEDBServerClientThread SocketThread) {
            SocketThread = new TEDBServerThread(this, ClientSocket);
            SocketThread.Resume();
        }

        /// <summary>
        /// Purges disconnected server sessions under the engine lock. Disconnected sessions are
        /// counted in list order. A session is logged out, closed and freed when the count exceeds
        /// FMaxDeadSessions, or when it has been disconnected longer than FDeadSessionExpiration.
        /// After each purge the scan breaks and starts again from the first entry with the count
        /// reset. The loop ends only after a full pass purges nothing.
        /// </summary>
        internal void CheckForDeadServerSessionManagers() {
            int I;
            int ConnectionCount;
            bool RetryPass;
            LockEngine();
            try {
                RetryPass = false;
                // Example: with MaxDeadSessions 64 and 66 disconnected sessions, none expired, the
                // 65th one found is purged and the scan restarts. Once the freed sessions are out
                // of the list, a pass that finds only 64 ends the loop.
                while ((!RetryPass)) {
                    RetryPass = true;
                    ConnectionCount = 0;
                    {
                        long LastIndex = (NumSessionManagers - 1);
                        for (I = 0; (I <= LastIndex); I++) {
                            if ((SessionManagers[I] is TEDBServerSessionManager)) {
                                TEDBServerSessionManager SessionManager = (SessionManagers[I]) as TEDBServerSessionManager;
                                // Connected sessions are neither counted nor purged, however old
                                // they are.
                                if ((!SessionManager.Connected)) {
                                    ConnectionCount = (ConnectionCount + 1);
                                    if (((ConnectionCount > FMaxDeadSessions) || ((FDeadSessionExpiration > 0) && (edbdatetime.Units.edbdatetime.GetSecondsBetween(SessionManager.LastConnected, edbdatetime.Units.edbdatetime.CurrentTimeStamp(false)) > FDeadSessionExpiration)))) {
                                        try {
                                            try {
                                                // The session's own lock is held across Logout and
                                                // Close so another thread using this session does
                                                // not run between them.
                                                SessionManager.Lock();
                                                try {
                                                    SessionManager.Logout();
                                                    SessionManager.Close();
                                                }
                                                finally {
                                                    SessionManager.Unlock();
                                                }
                                            }
                                            finally {
                                                // Freeing sits in a finally block, so the session is
                                                // freed even when Logout or Close throws.
                                                object FreedObject = SessionManager;
                                                edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                                                SessionManager = FreedObject as TEDBServerSessionManager;
                                            }
                                        }
                                        catch (Exception E) {
                                            object ExceptObject = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
                                            Borland.Delphi.Units.System.ahy = ExceptObject;
                                            Borland.Delphi.Units.System.ahy = null;
                                        }
                                        RetryPass = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally {
                UnlockEngine();
            }
        }

        /// <summary>
        /// Counts only TEDBServerSessionManager entries under the engine lock; other
        /// session-manager types in the list are ignored.
        /// </summary>
        internal int GetSessionCount() {
            int I;
            int Result;
            LockEngine();
            try {
                Result = 0;
                {
                    long LastIndex = (NumSessionManagers - 1);
                    for (I = 0; (I <= LastIndex); I++) {
                        if ((SessionManagers[I] is TEDBServerSessionManager)) {
                            Result = (Result + 1);
                        }
                    }
                }
            }
            finally {
                UnlockEngine();
            }
            return Result;
        }

        /// <summary>
        /// Counts server sessions that currently have a thread, which is what Connected tests.
        /// </summary>
        internal int GetConnectedSessionCount() {
            int I;
            int Result;
            LockEngine();
            try {
                Result = 0;
                {
                    long LastIndex = (NumSessionManagers - 1);
                    for (I = 0; (I <= LastIndex); I++) {
                        if (((SessionManagers[I] is TEDBServerSessionManager) && (SessionManagers[I] as TEDBServerSessionManager).Connected)) {
                            Result = (Result + 1);
                        }
                    }
                }
            }
            finally {
                UnlockEngine();
            }
            return Result;
        }

        internal void JobTimerTimer(object Sender) {
            CheckForJobsToRun();
        }

        /// <summary>
        /// Runs on the job timer. It holds the config read lock while walking the job list. Each
        /// job that passes the category test, is not InProgress and reports RequiresScheduling is
        /// marked InProgress and handed to RunJob.
        /// </summary>
        internal void CheckForJobsToRun() {
            TEDBJob Job;
            int I;
            TEDBServerJobSessionManager SessionManager = FJobSessionManager;
            TEDBConfigManager ConfigManager = SessionManager.ConfigManager;
            ConfigManager.BeginRead();
            try {
            {
                long LastIndex = (SessionManager.Config.Jobs.Count - 1);
                for (I = 0; (I <= LastIndex); I++) {
                    Job = SessionManager.Config.Jobs[I];
                    if (((Borland.Delphi.Units.System.akv(FJobRunCategory, "") == 0) || ((Borland.Delphi.Units.System.akv(FJobRunCategory, "") != 0) && edbstring.Units.edbstring.SameString(Job.RunCategory, FJobRunCategory)))) {
                        if (((!Job.InProgress) && Job.RequiresScheduling())) {
                            // The flag is set before the thread starts, so a later timer tick
                            // skips the job while it is still marked as running.
                            Job.InProgress = true;
                            RunJob(Job.Config.Jobs[I]);
                        }
                    }
                }
            }
            }
            finally {
                ConfigManager.EndRead();
            }
        }

        /// <summary>
        /// Blocks the caller, polling every 200 ms for each job from last to first until its
        /// InProgress flag is clear. There is no time limit, and the method returns at once if the
        /// job session is not opened.
        /// </summary>
        internal void WaitForJobsToRun() {
            TEDBJob Job;
            int I;
            TEDBServerJobSessionManager SessionManager = FJobSessionManager;
            if ((SessionManager.Opened)) {
                {
                    long LastIndex = (SessionManager.Config.Jobs.Count - 1);
                    for (I = (Int32)(LastIndex); (I >= 0); I--) {
                        Job = SessionManager.Config.Jobs[I];
                        while (Job.InProgress) {
                            edbenv.Units.edbenv.Sleep(200);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The job and engine manager are assigned before Resume so the thread sees them when it
        /// starts. FreeOnTerminate means the thread object is neither kept nor freed here.
        /// </summary>
        internal void RunJob([In] TEDBJob JobToRun) {
            TEDBServerJobThread JobThread = new TEDBServerJobThread(true);
            JobThread.EngineManager = this;
            JobThread.Job = JobToRun;
            JobThread.FreeOnTerminate = true;
            JobThread.Resume();
        }

        /// <summary>
        /// Clamps the limit to at least one, so 0 or -5 both become 1 before reaching the base
        /// class.
        /// </summary>
        protected internal override void SetMaxNumSessionManagers(int Value) {
            if ((Value <= 0)) {
                Value = 1;
            }
            base.SetMaxNumSessionManagers(Value);
        }

        /// <summary>
        /// Opens in a fixed order: base engine, then the listening socket, then the dead-session
        /// timer, then the optional job session and job timer.
        /// </summary>
        protected internal override void InternalOpen() {
            base.InternalOpen();
            StartServer();
            {
                TEDBThreadTimer Timer = FDeadSessionTimer;
                Timer.set_OnTimer(new TEDBNotifyEvent(DeadSessionTimerTimer));
                // Converts seconds to milliseconds for the timer; for example, 30 becomes 30000.
                Timer.Interval = (UInt32)((FDeadSessionInterval * 1000));
                Timer.Enabled = true;
            }
            if ((FRunJobs)) {
            FJobSessionManager = new TEDBServerJobSessionManager(this);
            {
                TEDBServerJobSessionManager JobSession = FJobSessionManager;
                ((TEDBLocalSessionManager) JobSession).Open((Environment.ComputerName + ":" + edbstring.Units.edbstring.IntToString(Environment.ProcessID)), "JobManager", "Job Manager Session");
                // The job session logs in as the system user before the job timer starts, so jobs
                // never run on a session that is not logged in.
                JobSession.LoginSystemUser();
            }
            {
                TEDBThreadTimer Timer = FJobTimer;
                Timer.set_OnTimer(new TEDBNotifyEvent(JobTimerTimer));
                // Jobs are checked once a minute, and the first check comes only after the first
                // full minute.
                Timer.Interval = 60000;
                Timer.Enabled = true;
            }
            }
        }

        /// <summary>
        /// Shuts down in the reverse of InternalOpen's order. The job timer stops first so no new
        /// job starts while running jobs are awaited. The job session is then logged out and freed.
        /// Finally the dead-session timer stops, the socket closes and the base engine closes.
        /// </summary>
        protected internal override void InternalClose() {
            // Disabling is done even when RunJobs was off, because the timer object always exists
            // from the constructor.
            FJobTimer.Enabled = false;
            if ((FJobSessionManager != null)) {
                WaitForJobsToRun();
                FJobSessionManager.LogoutJobUser();
                {
                    object FreedObject = FJobSessionManager;
                    edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                    FJobSessionManager = FreedObject as TEDBServerJobSessionManager;
                }
            }
            FDeadSessionTimer.Enabled = false;
            StopServer();
            base.InternalClose();
        }

        /// <summary>
        /// Calls the single handler synchronously on the caller's thread. Callers such as
        /// ConnectServerSession may still hold the engine lock and the session lock while it runs.
        /// </summary>
        protected internal virtual void DoSessionManagerEvent(TEDBServerSessionManagerEventType EventType, TEDBServerSessionManager SessionManager) {
            if ((FOnSessionManagerEvent != null)) {
                FOnSessionManagerEvent(EventType, SessionManager);
            }
        }

        public TEDBServerEngineManager() : 
                base() {
            // The socket and both timers are created here but stay inactive until InternalOpen
            // opens or enables them.
            FServerSocket = new TEDBServerSocket(null);
            FName = "EDBSrvr";
            FDescription = "TelriTia Server";
            FPort = 12010;
            FThreadCacheSize = 10;
            FAuthorizedAddresses = new TEDBStringsList();
            FBlockedAddresses = new TEDBStringsList();
            FTimeout = 180;
            FDeadSessionInterval = 30;
            FDeadSessionExpiration = 300;
            FMaxDeadSessions = 64;
            FDeadSessionTimer = new TEDBThreadTimer();
            FJobTimer = new TEDBThreadTimer();
        }

        /// <summary>
        /// The Disposed_ guard makes a repeated call a no-op. Timers, address lists and socket are
        /// freed before base.Dispose runs.
        /// </summary>
        public override void Dispose() {
            if ((!Disposed_)) {
                {
                    object FreedObject = FJobTimer;
                    edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                    FJobTimer = FreedObject as TEDBThreadTimer;
                }
                {
                    object FreedObject = FDeadSessionTimer;
                    edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                    FDeadSessionTimer = FreedObject as TEDBThreadTimer;
                }
                {
                    object FreedObject = FAuthorizedAddresses;
                    edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                    FAuthorizedAddresses = FreedObject as TEDBStringsList;
                }
                {
                    object FreedObject = FBlockedAddresses;
                    edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                    FBlockedAddresses = FreedObject as TEDBStringsList;
                }
                {
                    object FreedObject = FServerSocket;
                    edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                    FServerSocket = FreedObject as TEDBServerSocket;
                }
                base.Dispose();
                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public string Name {
            get {
                string Result;
                Result = FName;
                return Result;
            }
            set {
                FName = value;
            }
        }

        [Browsable(false)]
        public string Description {
            get {
                string Result;
                Result = FDescription;
                return Result;
            }
            set {
                FDescription = value;
            }
        }

        [Browsable(false)]
        public int Timeout {
            get {
                int Result;
                Result = FTimeout;
                return Result;
            }
            set {
                FTimeout = value;
            }
        }

        [Browsable(false)]
        public int DeadSessionInterval {
            get {
                int Result;
                Result = FDeadSessionInterval;
                return Result;
            }
            set {
                FDeadSessionInterval = value;
            }
        }

        [Browsable(false)]
        public int DeadSessionExpiration {
            get {
                int Result;
                Result = FDeadSessionExpiration;
                return Result;
            }
            set {
                FDeadSessionExpiration = value;
            }
        }

        [Browsable(false)]
        public int MaxDeadSessions {
            get {
                int Result;
                Result = FMaxDeadSessions;
                return Result;
            }
            set {
                FMaxDeadSessions = value;
            }
        }

        /// <summary>
        /// The property has no setter; callers edit the contents of the returned list, which
        /// CheckAddress reads directly.
        /// </summary>
        [Browsable(false)]
        public TEDBStringsList AuthorizedAddresses {
            get {
                TEDBStringsList Result;
                Result = FAuthorizedAddresses;
                return Result;
            }
        }

        [Browsable(false)]
        public TEDBStringsList BlockedAddresses {
            get {
                TEDBStringsList Result;
                Result = FBlockedAddresses;
                return Result;
            }
        }

        [Browsable(false)]
        public TEDBServerSocket ServerSocket {
            get {
                TEDBServerSocket Result;
                Result = FServerSocket;
                return Result;
            }
        }

        [Browsable(false)]
        public string Address {
            get {
                string Result;
                Result = FAddress;
                return Result;
            }
            set {
                FAddress = value;
            }
        }

        [Browsable(false)]
        public int Port {
            get {
                int Result;
                Result = FPort;
                return Result;
            }
            set {
                FPort = value;
            }
        }

        [Browsable(false)]
        public int ThreadCacheSize {
            get {
                int Result;
                Result = FThreadCacheSize;
                return Result;
            }
            set {
                FThreadCacheSize = value;
            }
        }

        [Browsable(false)]
        public bool EncryptedOnly {
            get {
                bool Result;
                Result = FEncryptedOnly;
                return Result;
            }
            set {
                FEncryptedOnly = value;
            }
        }

        [Browsable(false)]
        public int SessionCount {
            get {
                int Result;
                Result = GetSessionCount();
                return Result;
            }
        }

        [Browsable(false)]
        public int ConnectedSessionCount {
            get {
                int Result;
                Result = GetConnectedSessionCount();
                return Result;
            }
        }

        /// <summary>
        /// The Synchronized attribute locks on this instance, so reading and writing the handler
        /// cannot interleave across threads.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBServerSessionManagerEvent get_OnSessionManagerEvent() {
            TEDBServerSessionManagerEvent Result;
            Result = FOnSessionManagerEvent;
            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnSessionManagerEvent(TEDBServerSessionManagerEvent Value) {
            FOnSessionManagerEvent = Value;
        }

        /// <summary>
        /// Only one handler is held. Adding a handler replaces the previous one rather than
        /// combining with it, and removing clears it only when the same delegate is passed.
        /// </summary>
        [Browsable(false)]
        public event TEDBServerSessionManagerEvent OnSessionManagerEvent {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_OnSessionManagerEvent(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if ((FOnSessionManagerEvent == value)) {
                    set_OnSessionManagerEvent(null);
                }
            }
        }

        [Browsable(false)]
        public bool RunJobs {
            get {
                bool Result;
                Result = FRunJobs;
                return Result;
            }
            set {
                FRunJobs = value;
            }
        }

        [Browsable(false)]
        public string JobRunCategory {
            get {
                string Result;
                Result = FJobRunCategory;
                return Result;
            }
            set {
                FJobRunCategory = value;
            }
        }

        /// <summary>
        /// Returns seconds since the socket opened, or -1 while it is closed.
        /// </summary>
        public long UpTime() {
            long Result;
            if ((FServerSocket.Opened)) {
                Result = edbdatetime.Units.edbdatetime.GetSecondsBetween(FStartTime, edbdatetime.Units.edbdatetime.CurrentTimeStamp(false));
            }
            else {
                Result = -1;
            }
            return Result;
        }

        /// <summary>
        /// Accepts an address only if it matches at least one authorized pattern and none of the
        /// blocked patterns. With an empty authorized list every address is refused, and the
        /// blocked list is not consulted.
        /// </summary>
        public bool CheckAddress([In] string RemoteAddress) {
            int I;
            bool Result;
            Result = false;
            {
                long LastIndex = (FAuthorizedAddresses.Count - 1);
                for (I = 0; (I <= LastIndex); I++) {
                    if (edbstring.Units.edbstring.MatchString(RemoteAddress, FAuthorizedAddresses.Strings[I], '\0', false)) {
                        Result = true;
                        break;
                    }
                }
            }
            // Blocked patterns are checked only after an authorized match, so a blocked match
            // turns an accepted address into a refusal.
            if ((Result)) {
                {
                    long LastIndex = (FBlockedAddresses.Count - 1);
                    for (I = 0; (I <= LastIndex); I++) {
                        if (edbstring.Units.edbstring.MatchString(RemoteAddress, FBlockedAddresses.Strings[I], '\0', false)) {
                            Result = false;
                            break;
                        }
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Creates a session for a newly accepted client under the engine lock. It opens the
        /// session with the client's names, binds it to the thread, and then reads the session
        /// settings the client sent.
        /// </summary>
        public void ConnectServerSession(TEDBServerThread SessionThread) {
            LockEngine();
            try {
                TEDBCommsMemoryStream ProtocolStream;
                TEDBServerSessionManager SessionManager = new TEDBServerSessionManager(this);
                try {
                    SessionManager.Lock();
                    try {
                        SessionManager.Open(SessionThread.ClientProcessName, SessionThread.ClientName, SessionThread.ClientDescription);
                        SessionManager.Connect(SessionThread);
                        // The settings are read in a fixed order: boolean, byte, two integers, two
                        // booleans, long word. That order must match what the client wrote, or
                        // every later field is misread.
                        ProtocolStream = SessionThread.CommsManager.Stream;
                        SessionManager.KeepTablesOpen = ProtocolStream.ReadBoolean();
                        SessionManager.RowLockProtocol = (TEDBRowLockProtocol)(ProtocolStream.ReadByte());
                        SessionManager.RowLockRetries = ProtocolStream.ReadInteger();
                        SessionManager.RowLockWait = ProtocolStream.ReadInteger();
                        SessionManager.DetectRowChanges = ProtocolStream.ReadBoolean();
                        SessionManager.FlushWrites = ProtocolStream.ReadBoolean();
                        SessionManager.ProgressInterval = ProtocolStream.ReadLongWord();
                    }
                    finally {
                        SessionManager.Unlock();
                    }
                }
                catch (Exception E) {
                    object ExceptObject = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
                    Borland.Delphi.Units.System.ahy = ExceptObject;
                    {
                        object FreedObject = SessionManager;
                        edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                        SessionManager = FreedObject as TEDBServerSessionManager;
                    }
                    throw;
                }
            }
            finally {
                UnlockEngine();
            }
        }

        /// <summary>
        /// A session may be reclaimed only if its ID, process name, name and client thread ID all
        /// match the new thread. If it is still connected through another thread, that connection
        /// is closed and WaitForDisconnect is set while the method returns false. Otherwise the
        /// session is bound to the new thread and the method returns true. No match gives false
        /// with WaitForDisconnect false.
        /// </summary>
        public bool ReconnectServerSession(TEDBServerThread SessionThread, int SessionIDToReconnect, ref bool WaitForDisconnect) {
            TEDBSessionManager SessionToReconnect;
            TEDBServerSessionManager ServerSessionToReconnect;
            bool Result;
            WaitForDisconnect = false;
            Result = false;
            LockEngine();
            try {
                SessionToReconnect = FindSessionManager(SessionIDToReconnect);
                if (((SessionToReconnect != null) && ((SessionToReconnect is TEDBServerSessionManager) && (edbstring.Units.edbstring.SameString(SessionThread.ClientProcessName, SessionToReconnect.ProcessName) && (edbstring.Units.edbstring.SameString(SessionThread.ClientName, SessionToReconnect.Name) && (SessionThread.ClientThreadID == (SessionToReconnect as TEDBServerSessionManager).ThreadID)))))) {
                    ServerSessionToReconnect = SessionToReconnect as TEDBServerSessionManager;
                    ServerSessionToReconnect.Lock();
                    try {
                        // The same thread reconnecting to its own session is allowed to fall
                        // through to Connect.
                        if ((ServerSessionToReconnect.Connected && (!ReferenceEquals(ServerSessionToReconnect.Thread, SessionThread)))) {
                            ServerSessionToReconnect.Thread.CloseConnection();
                            WaitForDisconnect = true;
                        }
                        else {
                            ServerSessionToReconnect.Connect(SessionThread);
                            Result = true;
                        }
                    }
                    finally {
                        ServerSessionToReconnect.Unlock();
                    }
                }
            }
            finally {
                UnlockEngine();
            }
            return Result;
        }

        /// <summary>
        /// Returns true once a matching server session is found and disconnected. A session that is
        /// no longer logged in is also closed and freed, since it has no login to resume. A
        /// logged-in session stays in the list, disconnected, for a later reconnect or the
        /// dead-session purge. Exceptions are swallowed, so false means only that no server session
        /// had that ID.
        /// </summary>
        public bool DisconnectServerSession(int SessionIDToDisconnect) {
            TEDBServerSessionManager SessionToDisconnect;
            bool Result;
            Result = false;
            LockEngine();
            try {
                bool FoundInList;
                TEDBSessionManager SessionToDisconnect2 = FindSessionManager(SessionIDToDisconnect);
                if (((SessionToDisconnect2 != null) && (SessionToDisconnect2 is TEDBServerSessionManager))) {
                    FoundInList = false;
                    try {
                        SessionToDisconnect = SessionToDisconnect2 as TEDBServerSessionManager;
                        SessionToDisconnect.Lock();
                        try {
                            SessionToDisconnect.Disconnect();
                            if ((!SessionToDisconnect.LoggedIn)) {
                                FoundInList = true;
                                try {
                                    SessionToDisconnect2.Close();
                                }
                                finally {
                                    // Result is set in a finally block, so a Close that throws
                                    // still reports the session as found.
                                    Result = true;
                                }
                            }
                            else {
                                Result = true;
                            }
                        }
                        finally {
                            SessionToDisconnect.Unlock();
                        }
                        // Freeing happens after the session's lock is released, never while it is
                        // held.
                        if ((FoundInList)) {
                            {
                                object FreedObject = SessionToDisconnect2;
                                edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                                SessionToDisconnect2 = FreedObject as TEDBSessionManager;
                            }
                        }
                    }
                    catch (Exception E) {
                        object ExceptObject = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
                        Borland.Delphi.Units.System.ahy = ExceptObject;
                        Borland.Delphi.Units.System.ahy = null;
                    }
                }
            }
            finally {
                UnlockEngine();
            }
            return Result;
        }

        /// <summary>
        /// Logs out, disconnects, closes and always frees the session. Result is set in a finally
        /// block and exceptions are swallowed, so the return is true whenever a server session with
        /// that ID existed, even if a step failed.
        /// </summary>
        public bool RemoveServerSession(int SessionIDToRemove) {
            TEDBServerSessionManager SessionToRemove;
            bool Result;
            Result = false;
            LockEngine();
            try {
                TEDBSessionManager SessionToRemove2 = FindSessionManager(SessionIDToRemove);
                if (((SessionToRemove2 != null) && (SessionToRemove2 is TEDBServerSessionManager))) {
                    try {
                        try {
                            SessionToRemove = SessionToRemove2 as TEDBServerSessionManager;
                            SessionToRemove.Lock();
                            try {
                                try {
                                    SessionToRemove.Logout();
                                    SessionToRemove.Disconnect();
                                    SessionToRemove.Close();
                                }
                                finally {
                                    Result = true;
                                }
                            }
                            finally {
                                SessionToRemove.Unlock();
                            }
                        }
                        finally {
                            object FreedObject = SessionToRemove2;
                            edbcommon.Units.edbcommon.FreeAndNil(ref FreedObject);
                            SessionToRemove2 = FreedObject as TEDBSessionManager;
                        }
                    }
                    catch (Exception E) {
                        object ExceptObject = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
                        Borland.Delphi.Units.System.ahy = ExceptObject;
                        Borland.Delphi.Units.System.ahy = null;
                    }
                }
            }
            finally {
                UnlockEngine();
            }
            return Result;
        }
        
        /// <summary>
        /// Forces the unit's class constructor to run before this type is used.
        /// </summary>
        static TEDBServerEngineManager() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbserver.Units.edbserver).TypeHandle);
        }
        [CLSCompliant(false), ComVisible(false)]
        public class oo : TEDBEngineManager.jf {
            
            public static oo agx = new oo();
            
            public oo() {
                FInstanceTypeHandle = typeof(TEDBServerEngineManager).TypeHandle;
                FClassParent = TEDBEngineManager.jf.abo;
            }
            
            static oo() {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerEngineManager).TypeHandle);
            }
            
                public override object sp() {
                    object r;
                    r = new TEDBServerEngineManager();
                    return r;
                }
        }
    }

    [TUnitName("edbserver")]
    public class TEDBServerSessionManager : TEDBReplicationSessionManager {
        /// <summary>
        /// Timestamp taken in the owner constructor; only exposed through Created here.
        /// </summary>
        internal long FCreated;

        /// <summary>
        /// Updated on both Connect and Disconnect. The dead-session purge therefore measures a
        /// disconnected session's age from the moment it was disconnected.
        /// </summary>
        internal long FLastConnected;

        /// <summary>
        /// Non-null exactly while the session is connected; GetConnected tests only this field.
        /// </summary>
        internal TEDBServerThread FThread;

        internal string FAddress;

        internal int FThreadID;

        internal bool FEncrypted;


        /// <summary>
        /// Only stored and exposed through UserObject in this class.
        /// </summary>
        internal object FUserObject;

        internal bool GetConnected() {
            bool Result;
            Result = (FThread != null);
            return Result;
        }

        /// <summary>
        /// Adds this connection's thread ID, address and encryption flag to the log event after the
        /// base class has filled it.
        /// </summary>
        protected internal override void AssignLogEvent() {
            base.AssignLogEvent();
            {
                TEDBLogEvent CurrentEvent = Event;
                CurrentEvent.ThreadID = FThreadID;
                CurrentEvent.Address = FAddress;
                CurrentEvent.Encrypted = FEncrypted;
            }
        }

        /// <summary>
        /// Raises error 1107. It is used when the engine manager finds no server session with the
        /// requested ID.
        /// </summary>
        protected internal virtual void SessionNotFoundError(int SessionID) {
            throw new EEDBException(1107, edbstring.Units.edbstring.FormatString("The session ID %s is no longer present on the server", new string[] {edbstring.Units.edbstring.IntToString(SessionID)}));
        }

        /// <summary>
        /// Raises error 1108, which stops a session from disconnecting or removing itself.
        /// </summary>
        protected internal virtual void SessionCurrentError(int SessionID) {
            throw new EEDBException(1108, edbstring.Units.edbstring.FormatString("The current session ID %s cannot be disconnected or removed", new string[] {edbstring.Units.edbstring.IntToString(SessionID)}));
        }

        /// <summary>
        /// A session may not disconnect itself. A false result from the engine manager means the ID
        /// was missing or was not a server session, and becomes error 1107.
        /// </summary>
        protected internal override void DisconnectServerSession(int SessionID) {
            if ((SessionID != ID)) {
                TEDBServerEngineManager ServerEngineManager = EngineManager as TEDBServerEngineManager;
                if ((!ServerEngineManager.DisconnectServerSession(SessionID))) {
                    SessionNotFoundError(SessionID);
                }
            }
            else {
                SessionCurrentError(SessionID);
            }
        }

        /// <summary>
        /// Same guards as DisconnectServerSession, but the engine manager also logs out, closes and
        /// frees the target.
        /// </summary>
        protected internal override void RemoveServerSession(int SessionID) {
            if ((SessionID != ID)) {
                TEDBServerEngineManager ServerEngineManager = EngineManager as TEDBServerEngineManager;
                if ((!ServerEngineManager.RemoveServerSession(SessionID))) {
                    SessionNotFoundError(SessionID);
                }
            }
            else {
                SessionCurrentError(SessionID);
            }
        }

        /// <summary>
        /// Leaves every field at its default, including zero timestamps, unlike the owner
        /// constructor.
        /// </summary>
        public TEDBServerSessionManager() {
        }
        
        /// <summary>
        /// Both timestamps start at construction, so a session that never connects still has a
        /// LastConnected value for the purge to compare.
        /// </summary>
        public TEDBServerSessionManager(TEDBEngineManager Owner) : 
                base(Owner) {
            FCreated = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
            FLastConnected = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
            FThread = null;
            FAddress = "";
            FThreadID = 0;
            FUserObject = null;
        }

        public override void Dispose() {
            if ((!Disposed_)) {
                base.Dispose();
                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public bool Connected {
            get {
                bool Result;
                Result = GetConnected();
                return Result;
            }
        }

        [Browsable(false)]
        public TEDBServerThread Thread {
            get {
                TEDBServerThread Result;
                Result = FThread;
                return Result;
            }
        }

        [Browsable(false)]
        public long Created {
            get {
                long Result;
                Result = FCreated;
                return Result;
            }
        }


        [Browsable(false)]
        public long LastConnected {
            get {
                long Result;
                Result = FLastConnected;
                return Result;
            }
        }

        [Browsable(false)]
        public bool Encrypted {
            get {
                bool Result;
                Result = FEncrypted;
                return Result;
            }
        }

        [Browsable(false)]
        public string Address {
            get {
                string Result;
                Result = FAddress;
                return Result;
            }
        }

        [Browsable(false)]
        public int ThreadID {
            get {
                int Result;
                Result = FThreadID;
                return Result;
            }
        }


        [Browsable(false)]
        public object UserObject {
            get {
                object Result;
                Result = FUserObject;
                return Result;
            }
            set {
                FUserObject = value;
            }
        }
        
        /// <summary>
        /// Opening an already opened session does nothing. The meOpen event is raised only after
        /// base.Open succeeds.
        /// </summary>
        public override void Open([In] string SessionProcessName, [In] string SessionName, [In, DefaultParameterValue("")] string SessionDescription) {
            if ((!Opened)) {
                base.Open(SessionProcessName, SessionName, SessionDescription);
                TEDBServerEngineManager ServerEngineManager = EngineManager as TEDBServerEngineManager;
                ServerEngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meOpen, this);
            }
        }

        /// <summary>
        /// The meClose event is raised in a finally block, so handlers hear about the close even
        /// when base.Close throws.
        /// </summary>
        public override void Close() {
            if ((Opened)) {
                try {
                    base.Close();
                }
                finally {
                    TEDBServerEngineManager ServerEngineManager = EngineManager as TEDBServerEngineManager;
                    ServerEngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meClose, this);
                }
            }
        }

        /// <summary>
        /// Links the thread and session both ways, copies the client's address, thread ID and
        /// encryption flag, and stamps LastConnected. It then logs and raises meConnect.
        /// ReconnectServerSession relies on this to rebind an existing session to a new thread.
        /// </summary>
        public virtual void Connect(TEDBServerThread ConnectThread) {
            ConnectThread.SessionManager = this;
            FThread = ConnectThread;
            FAddress = ConnectThread.ClientAddress;
            FThreadID = ConnectThread.ClientThreadID;
            FEncrypted = ConnectThread.ClientEncrypted;
            FLastConnected = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
            LogEvent(0, 2, 0, "");
            TEDBServerEngineManager ServerEngineManager = EngineManager as TEDBServerEngineManager;
            ServerEngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meConnect, this);
        }

        /// <summary>
        /// The meLogin event fires only after base.Login returns; a failed login throws before the
        /// event.
        /// </summary>
        public override void Login([In] string UserName, [In] string Password) {
            base.Login(UserName, Password);
            TEDBServerEngineManager ServerEngineManager = EngineManager as TEDBServerEngineManager;
            ServerEngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meLogin, this);
        }

        /// <summary>
        /// Only a logged-in session raises meLogout, so repeated calls are harmless.
        /// </summary>
        public override void Logout() {
            if ((LoggedIn)) {
                base.Logout();
                TEDBServerEngineManager ServerEngineManager = EngineManager as TEDBServerEngineManager;
                ServerEngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meLogout, this);
            }
        }

        /// <summary>
        /// Does nothing when no thread is attached. Otherwise it closes the socket connection and
        /// stamps LastConnected for the purge's age check. It then unlinks the thread in both
        /// directions and clears the encryption flag. FAddress and FThreadID keep their last
        /// values.
        /// </summary>
        public virtual void Disconnect() {
            if ((Connected)) {
                LogEvent(0, 6, 0, "");
                FThread.CloseConnection();
                FLastConnected = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
                FThread.SessionManager = null;
                FEncrypted = false;
                FThread = null;
                TEDBServerEngineManager ServerEngineManager = EngineManager as TEDBServerEngineManager;
                ServerEngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meDisconnect, this);
            }
        }
        
        /// <summary>
        /// Forces the unit's class constructor to run before this type is used.
        /// </summary>
        static TEDBServerSessionManager() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbserver.Units.edbserver).TypeHandle);
        }
        [CLSCompliant(false), ComVisible(false)]
        public class op : TEDBReplicationSessionManager.lp {
            
            public static op agy = new op();
            
            public op() {
                FInstanceTypeHandle = typeof(TEDBServerSessionManager).TypeHandle;
                FClassParent = TEDBReplicationSessionManager.lp.adz;
            }
            
            static op() {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerSessionManager).TypeHandle);
            }
            
                public override object sp(TEDBEngineManager Owner) {
                    object r;
                    r = new TEDBServerSessionManager(Owner);
                    return r;
                }
            
                public override object sp() {
                    object r;
                    r = new TEDBServerSessionManager();
                    return r;
                }
        }
    }
}
