/*
 * Runs the server side of a database engine: it opens a listening socket whose client threads are
 * TEDBServerThread objects, keeps the user session managers those threads create by handle,
 * removes disconnected ones on a timer and starts scheduled jobs on a second timer. InternalOpen
 * builds everything in a fixed order: base engine, a log session manager, a job session manager, a
 * startup job pass, the socket, then both timers. InternalClose undoes this so that jobs finish
 * and the socket closes while the log session still exists. All server logging passes through
 * LogServerEvent, which serializes writes to the one shared log session.
 */
namespace Evberel.TelriTia.Data.Engine
{

using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

#pragma warning disable 162 // Unreachable code
#pragma warning disable 219 // Assigned but never used
#pragma warning disable 414 // Assigned but its value is never used

/// <summary>
/// Engine manager that adds a socket listener, per-client session handling, dead-session cleanup
/// and job scheduling to TEDBEngineManager; settings must be assigned before the engine is opened,
/// because InternalOpen and StartServer read them only then.
/// </summary>
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
public class TEDBServerEngineManager : TEDBEngineManager
{
internal string FName;
internal string FDescription;
internal string FAddress;
internal int FPort;
internal int FThreadCacheSize;
internal int FTimeout;
/// <summary>
/// Seconds between dead-session checks; InternalOpen multiplies it by 1000 for the timer, so the
/// default 30 gives a 30000 ms interval.
/// </summary>
internal int FDeadSessionInterval;
/// <summary>
/// Seconds since LastConnected after which a disconnected session is removed; 0 or less turns this
/// age test off, leaving only the FMaxDeadSessions limit.
/// </summary>
internal int FDeadSessionExpiration;
internal int FMaxDeadSessions;
internal TEDBStringsList FAuthorizedAddresses;
internal TEDBStringsList FBlockedAddresses;
internal TEDBServerSocket FServerSocket;
/// <summary>
/// Timestamp taken when the socket opened; UpTime measures from it.
/// </summary>
internal long FStartTime;
internal bool FEncryptedOnly;
internal TEDBThreadTimer FDeadSessionTimer;
internal TEDBServerSessionManagerEvent FOnSessionManagerEvent;
internal TEDBServerSessionManagerLoginEvent FOnSessionManagerLoginEvent;
internal TEDBServerEngineManagerProcedureEvent FOnServerEngineManagerProcedureEvent;
internal TEDBServerEngineManagerTraceEvent FOnServerEngineManagerTraceEvent;
/// <summary>
/// Guards FLogSessionManager, which socket threads, timer threads and job threads may all log
/// through at once.
/// </summary>
internal TEDBCriticalSection FLogSection;
internal TEDBServerSystemSessionManager FLogSessionManager;
internal bool FRunJobs;
/// <summary>
/// When empty, every enabled job may run here; otherwise only jobs whose RunCategory matches it.
/// </summary>
internal string FJobRunCategory;
internal TEDBThreadTimer FJobTimer;
internal TEDBServerSystemSessionManager FJobSessionManager;
internal bool FTracing;
/// <summary>
/// Copies Address, Port and ThreadCacheSize to the socket and opens it; a second call while the
/// socket is open does nothing. Any failure goes to ServerStartError, which logs and throws, so the
/// exception still reaches the caller.
/// </summary>
internal void StartServer()
{
    if (!FServerSocket.Opened)
    {
        try
        {
            TEDBServerSocket tmpServerSocket = FServerSocket;
            tmpServerSocket.Address = Address;
            tmpServerSocket.Port = Port;
            tmpServerSocket.ThreadCacheSize = ThreadCacheSize;
            tmpServerSocket.OnGetThread += new TEDBGetThreadEvent(ServerSocketGetThread);
            tmpServerSocket.Open(false);
            // Recorded only after Open succeeds, so UpTime never measures from a failed start.
            FStartTime = edbdatetime.CurrentTimeStamp(false);
            // Needs FLogSessionManager, which InternalOpen creates before calling this method.
            LogServerEvent(0, 305, 0, "");
        }
        catch (System.Exception E)
        {
            ServerStartError(E.Message);
        }
    }
}
/// <summary>
/// Closes the socket only if it is open and logs the stop; a failure is logged and rethrown through
/// ServerStopError.
/// </summary>
internal void StopServer()
{
    if (FServerSocket.Opened)
    {
        try
        {
            FServerSocket.Close();
            LogServerEvent(0, 306, 0, "");
        }
        catch (System.Exception E)
        {
            ServerStopError(E.Message);
        }
    }
}
internal void DeadSessionTimerTimer(object Sender)
{
    CheckForDeadServerUserSessionManagers();
}
/// <summary>
/// Socket callback that supplies the thread for each client connection, always a TEDBServerThread
/// tied to this manager.
/// </summary>
internal void ServerSocketGetThread(object Sender, ref TEDBServerClientThread SocketThread)
{
    SocketThread = new TEDBServerThread(this);
}
/// <summary>
/// Walks all session managers and frees disconnected user sessions that are past the count limit or
/// the age limit. After freeing one, the walk starts over from the beginning, because the current
/// position was the freed object. Example with the defaults: the 65th disconnected session found is
/// freed, and so is any disconnected session last connected more than 300 seconds ago.
/// </summary>
internal void CheckForDeadServerUserSessionManagers()
{
    bool Done = default(bool);
    TEDBEngineSessionManager tmpSessionManager = default(TEDBEngineSessionManager);
    // Declared outside the outer loop, so the count keeps its value when the walk restarts.
    int DeadSessionCount = 0;
    int TryCount = 0;
    tmpSessionManager = null;
    Done = false;
    while (!Done)
    {
        Done = true;
        try
        {
            // The returned session manager is unlocked in the inner finally below unless it was
            // freed.
            while (NextSessionManager(ref TryCount, ref tmpSessionManager, 0, true, 100, 10))
            {
                try
                {
                    try
                    {
                        if (tmpSessionManager is TEDBServerUserSessionManager)
                        {
                            TEDBServerUserSessionManager tmpUserSessionManager = tmpSessionManager as TEDBServerUserSessionManager;
                            if (!tmpUserSessionManager.Connected)
                            {
                                DeadSessionCount++;
                                // Precedence makes this count > max OR (expiration > 0 AND age >
                                // expiration); a negative or zero FDeadSessionExpiration leaves
                                // only the count test.
                                if (DeadSessionCount > FMaxDeadSessions || FDeadSessionExpiration > 0 && edbdatetime.GetSecondsBetween(tmpUserSessionManager.LastConnected, edbdatetime.CurrentTimeStamp(false)) > FDeadSessionExpiration)
                                {
                                    try
                                    {
                                        try
                                        {
                                            tmpUserSessionManager.Logout();
                                            tmpUserSessionManager.Close();
                                        }
                                        finally { tmpSessionManager = null; tmpUserSessionManager.ReleaseLockOnFree = true; object tmpObject = tmpUserSessionManager; edbcommon.FreeAndNil(ref tmpObject); tmpUserSessionManager = tmpObject as TEDBServerUserSessionManager; }
                                    }
                                    catch (System.Exception E)
                                    {
                                        HandleServerException(E, 7);
                                    }
                                    // Forces a fresh walk, because the iteration was positioned on
                                    // the object just freed.
                                    Done = false;
                                    break;
                                }
                            }
                        }
                    }
                    finally { if (tmpSessionManager != null) { tmpSessionManager.Unlock(); } }
                }
                catch (System.Exception E)
                {
                    HandleServerException(E, 307);
                }
            }
        }
        catch (System.Exception)
        {
            // An exception from the iteration itself restarts the walk with TryCount raised, and
            // the value is passed back into NextSessionManager.
            Done = false;
            TryCount++;
        }
    }
}
/// <summary>
/// Counts user session managers, connected or not; system sessions such as the log and job managers
/// are skipped by the type test. The loop is wrapped in Begin/EndSessionManagerLoop, and the
/// finally ends the loop even if iteration throws.
/// </summary>
internal int GetSessionCount()
{
    int Result = default(int);
    Result = 0;
    BeginSessionManagerLoop();
    try
    {
        int TryCount;
        TEDBEngineSessionManager tmpSessionManager;
        TryCount = 0;
        tmpSessionManager = null;
        while (NextSessionManager(ref TryCount, ref tmpSessionManager, 0, false, 0xFFFFFFFF, 0))
        {
            if (tmpSessionManager is TEDBServerUserSessionManager)
            {
                Result++;
            }
        }
    }
    finally { EndSessionManagerLoop(); }
    return Result;
}
/// <summary>
/// Same walk as GetSessionCount, but counts only user sessions whose Connected is true, so the
/// result is never greater than SessionCount.
/// </summary>
internal int GetConnectedSessionCount()
{
    int Result = default(int);
    Result = 0;
    BeginSessionManagerLoop();
    try
    {
        int TryCount;
        TEDBEngineSessionManager tmpSessionManager;
        TryCount = 0;
        tmpSessionManager = null;
        while (NextSessionManager(ref TryCount, ref tmpSessionManager, 0, false, 0xFFFFFFFF, 0))
        {
            if (tmpSessionManager is TEDBServerUserSessionManager && (tmpSessionManager as TEDBServerUserSessionManager).Connected)
            {
                Result++;
            }
        }
    }
    finally { EndSessionManagerLoop(); }
    return Result;
}
/// <summary>
/// Fires once a minute when RunJobs is set; InternalOpen separately runs a startup pass.
/// </summary>
internal void JobTimerTimer(object Sender)
{
    CheckForJobsToRun(false);
}
/// <summary>
/// Holds the job session lock and a config read lock for the whole pass, so jobs cannot be changed
/// while they are being picked. A job is started only if it is enabled, matches the run category,
/// is not already running, had no prepare error and RequiresScheduling says so. Example: with
/// FJobRunCategory empty, every enabled due job starts; with it set, a job in another category is
/// skipped.
/// </summary>
internal void CheckForJobsToRun([DefaultParameterValue(false)] bool IsStartup)
{
    TEDBJob tmpJob;
    int I;
    TEDBServerSystemSessionManager tmpJobSessionManager = FJobSessionManager;
    ((TEDBEngineSessionManager)tmpJobSessionManager).Lock(0xFFFFFFFF, 0);
    try
    {
        tmpJobSessionManager.ConfigManager.BeginRead();
        try
        {
            for (I = 0; I < tmpJobSessionManager.Config.Jobs.Count; I++)
            {
                tmpJob = tmpJobSessionManager.Config.Jobs[I];
                if (tmpJob.Enabled)
                {
                    if (string.IsNullOrEmpty(FJobRunCategory) || !string.IsNullOrEmpty(FJobRunCategory) && edbstring.SameString(tmpJob.RunCategory, FJobRunCategory))
                    {
                        if (!tmpJob.InProgress && !tmpJob.PrepareError && tmpJob.RequiresScheduling(IsStartup))
                        {
                            // Set before the job thread is created, so the next timer tick cannot
                            // start the same job again while it runs.
                            tmpJob.InProgress = true;
                            RunJob(tmpJob.Config.Jobs[I]);
                        }
                    }
                }
            }
        }
        finally { tmpJobSessionManager.ConfigManager.EndRead(); }
    }
    finally { ((TEDBEngineSessionManager)tmpJobSessionManager).Unlock(); }
}
/// <summary>
/// Blocks until every job's InProgress flag clears, checking every 200 ms and walking from last job
/// to first. It holds the job session lock throughout and does nothing if the job session is not
/// open.
/// </summary>
internal void WaitForJobsToRun()
{
    TEDBJob tmpJob;
    int I;
    TEDBServerSystemSessionManager tmpJobSessionManager = FJobSessionManager;
    ((TEDBEngineSessionManager)tmpJobSessionManager).Lock(0xFFFFFFFF, 0);
    try
    {
        if (tmpJobSessionManager.Opened)
        {
            for (I = tmpJobSessionManager.Config.Jobs.Count - 1; I >= 0; I--)
            {
                tmpJob = tmpJobSessionManager.Config.Jobs[I];
                while (tmpJob.InProgress)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
        }
    }
    finally { ((TEDBEngineSessionManager)tmpJobSessionManager).Unlock(); }
}
/// <summary>
/// Hands the job to a new TEDBServerJobThread; no reference to the thread is kept here.
/// </summary>
internal void RunJob(TEDBJob JobToRun)
{
    new TEDBServerJobThread(this, JobToRun);
}
protected internal TEDBServerSystemSessionManager LogSessionManager
{
get {
    TEDBServerSystemSessionManager Result = default(TEDBServerSystemSessionManager);
    Result = FLogSessionManager;
    
    return Result;
    }
}
protected internal TEDBServerSystemSessionManager JobSessionManager
{
get {
    TEDBServerSystemSessionManager Result = default(TEDBServerSystemSessionManager);
    Result = FJobSessionManager;
    
    return Result;
    }
}
/// <summary>
/// Overridden so that engine file access goes through server-specific file managers that are given
/// this manager.
/// </summary>
protected internal override TEDBOSFileManager CreateOSFileManager()
{
    TEDBOSFileManager Result = default(TEDBOSFileManager);
    Result = new TEDBServerEngineOSFileManager(Environment, this);
    return Result;
}
protected internal override TEDBOSFileManager CreateLargeOSFileManager()
{
    TEDBOSFileManager Result = default(TEDBOSFileManager);
    Result = new TEDBServerEngineLargeOSFileManager(Environment, this);
    return Result;
}
/// <summary>
/// The log session is opened first because StartServer, ServerStartError and every later event log
/// through it. The job session must exist before the startup job pass. If StartServer throws, the
/// timers below are never enabled.
/// </summary>
protected internal override void InternalOpen()
{
    base.InternalOpen();
    FLogSessionManager = new TEDBServerSystemSessionManager(this, false, false);
    {
        TEDBServerSystemSessionManager tmpLogSessionManager = FLogSessionManager;
        // Both internal sessions are marked with ExcludeFromLicenseCount and log in as the system
        // user; they are keyed by computer name and process ID.
        tmpLogSessionManager.ExcludeFromLicenseCount = true;
        ((TEDBLocalSessionManager)tmpLogSessionManager).Open(Environment.ComputerName + ":" + edbstring.IntToString(Environment.ProcessID), "LogManager", "Log Manager Session");
        tmpLogSessionManager.LoginSystemUser();
    }
    FJobSessionManager = new TEDBServerSystemSessionManager(this, false, false);
    {
        TEDBServerSystemSessionManager tmpJobSessionManager = FJobSessionManager;
        tmpJobSessionManager.ExcludeFromLicenseCount = true;
        ((TEDBLocalSessionManager)tmpJobSessionManager).Open(Environment.ComputerName + ":" + edbstring.IntToString(Environment.ProcessID), "JobManager", "Job Manager Session");
        tmpJobSessionManager.LoginSystemUser();
    }
    if (FRunJobs)
    {
        // Runs jobs due at startup once, before the server accepts clients.
        CheckForJobsToRun(true);
    }
    StartServer();
    {
        TEDBThreadTimer tmpDeadSessionTimer = FDeadSessionTimer;
        tmpDeadSessionTimer.OnTimer += new TEDBNotifyEvent(DeadSessionTimerTimer);
        // The interval is in milliseconds, hence the factor of 1000.
        tmpDeadSessionTimer.Interval = (uint)(FDeadSessionInterval * 1000);
        tmpDeadSessionTimer.Enabled = true;
        TEDBThreadTimer tmpJobTimer = FJobTimer;
        tmpJobTimer.OnTimer += new TEDBNotifyEvent(JobTimerTimer);
        tmpJobTimer.Interval = 60000;
        // The job timer is wired up in every case but only runs when RunJobs is true.
        tmpJobTimer.Enabled = FRunJobs;
    }
}
/// <summary>
/// The job timer stops first so no new job starts while running jobs are awaited. The socket stops
/// before the log session is freed because StopServer logs through it.
/// </summary>
protected internal override void InternalClose()
{
    FJobTimer.Enabled = false;
    if (FJobSessionManager != null)
    {
        WaitForJobsToRun();
        FJobSessionManager.LogoutSystemUser();
        object tmpJobObject = FJobSessionManager;
        edbcommon.FreeAndNil(ref tmpJobObject);
        FJobSessionManager = tmpJobObject as TEDBServerSystemSessionManager;
    }
    FDeadSessionTimer.Enabled = false;
    StopServer();
    if (FLogSessionManager != null)
    {
        FLogSessionManager.LogoutSystemUser();
        object tmpLogObject = FLogSessionManager;
        edbcommon.FreeAndNil(ref tmpLogObject);
        FLogSessionManager = tmpLogObject as TEDBServerSystemSessionManager;
    }
    base.InternalClose();
}
/// <summary>
/// The four Do... methods call the single handler stored for their event, if any, and do nothing
/// when none is set.
/// </summary>
protected internal virtual void DoSessionManagerEvent(TEDBServerSessionManagerEventType EventType, TEDBServerSessionManager SessionManager)
{
    if (FOnSessionManagerEvent != null)
    {
        FOnSessionManagerEvent(EventType, SessionManager);
    }
}
protected internal virtual void DoSessionManagerLoginEvent(string UserName, string UserPassword, string ProcessName, int ThreadID, Currency ReleaseNumber, int BuildNumber, ref bool AllowLogin)
{
    if (FOnSessionManagerLoginEvent != null)
    {
        FOnSessionManagerLoginEvent(UserName, UserPassword, ProcessName, ThreadID, ReleaseNumber, BuildNumber, ref AllowLogin);
    }
}
protected internal virtual void DoServerEngineManagerProcedureEvent(TEDBServerEngineManagerProcedure ServerProcedure)
{
    if (FOnServerEngineManagerProcedureEvent != null)
    {
        FOnServerEngineManagerProcedureEvent(ServerProcedure);
    }
}
protected internal void DoServerEngineManagerTrace(Currency ClientVersion, int ClientBuild, string ClientType, string ClientAddress, string ClientProcessName, string ClientName, string ClientDescription, int ClientThreadID, bool ClientEncrypted, TEDBCommsTrace Trace)
{
    if (FOnServerEngineManagerTraceEvent != null)
    {
        FOnServerEngineManagerTraceEvent(ClientVersion, ClientBuild, ClientType, ClientAddress, ClientProcessName, ClientName, ClientDescription, ClientThreadID, ClientEncrypted, Trace);
    }
}
/// <summary>
/// Logs the failure with error code 505, then throws an EEDBException with the same code and
/// message, so the caller of StartServer still sees the failure.
/// </summary>
protected internal void ServerStartError(string ErrorMsg)
{
    LogServerEvent(2, 305, 505, edbstring.FormatString("The %s %s cannot be started (%s)", new[]{"TelriTia", "server", ErrorMsg}));
    throw new EEDBException(505, edbstring.FormatString("The %s %s cannot be started (%s)", new[]{"TelriTia", "server", ErrorMsg}));
}
protected internal void ServerStopError(string ErrorMsg)
{
    LogServerEvent(2, 306, 505, edbstring.FormatString("The %s %s cannot be stopped (%s)", new[]{"TelriTia", "server", ErrorMsg}));
    throw new EEDBException(505, edbstring.FormatString("The %s %s cannot be stopped (%s)", new[]{"TelriTia", "server", ErrorMsg}));
}
/// <summary>
/// Defaults: port 12010, thread cache 10, timeout 180, dead-session check every 30 s, expiry 300 s,
/// limit 64 dead sessions. Address is left null. The session managers and the socket's open state
/// are created later, in InternalOpen.
/// </summary>
public TEDBServerEngineManager()
{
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
    FLogSection = new TEDBCriticalSection();
    FDeadSessionTimer = new TEDBThreadTimer();
    FJobTimer = new TEDBThreadTimer();
}
/// <summary>
/// Frees the timers, log lock, address lists and socket once; Disposed_ makes later calls do
/// nothing. Session managers are freed by InternalClose, not here.
/// </summary>
public override void Dispose()
{
    if (!this.Disposed_)
    {
        object tmpObject;
        tmpObject = FJobTimer;
        edbcommon.FreeAndNil(ref tmpObject);
        FJobTimer = tmpObject as TEDBThreadTimer;
        tmpObject = FDeadSessionTimer;
        edbcommon.FreeAndNil(ref tmpObject);
        FDeadSessionTimer = tmpObject as TEDBThreadTimer;
        tmpObject = FLogSection;
        edbcommon.FreeAndNil(ref tmpObject);
        FLogSection = tmpObject as TEDBCriticalSection;
        tmpObject = FAuthorizedAddresses;
        edbcommon.FreeAndNil(ref tmpObject);
        FAuthorizedAddresses = tmpObject as TEDBStringsList;
        tmpObject = FBlockedAddresses;
        edbcommon.FreeAndNil(ref tmpObject);
        FBlockedAddresses = tmpObject as TEDBStringsList;
        tmpObject = FServerSocket;
        edbcommon.FreeAndNil(ref tmpObject);
        FServerSocket = tmpObject as TEDBServerSocket;
        base.Dispose();
        this.Disposed_ = true;
    }
}
[Browsable(false)]
public string Name
{
get {
    string Result = default(string);
    Result = FName;
    
    return Result;
    }
set {
        FName = value;
    }
}
[Browsable(false)]
public string Description
{
get {
    string Result = default(string);
    Result = FDescription;
    
    return Result;
    }
set {
        FDescription = value;
    }
}
[Browsable(false)]
public int Timeout
{
get {
    int Result = default(int);
    Result = FTimeout;
    
    return Result;
    }
set {
        FTimeout = value;
    }
}
[Browsable(false)]
public int DeadSessionInterval
{
get {
    int Result = default(int);
    Result = FDeadSessionInterval;
    
    return Result;
    }
set {
        FDeadSessionInterval = value;
    }
}
[Browsable(false)]
public int DeadSessionExpiration
{
get {
    int Result = default(int);
    Result = FDeadSessionExpiration;
    
    return Result;
    }
set {
        FDeadSessionExpiration = value;
    }
}
[Browsable(false)]
public int MaxDeadSessions
{
get {
    int Result = default(int);
    Result = FMaxDeadSessions;
    
    return Result;
    }
set {
        FMaxDeadSessions = value;
    }
}
[Browsable(false)]
public TEDBStringsList AuthorizedAddresses
{
get {
    TEDBStringsList Result = default(TEDBStringsList);
    Result = FAuthorizedAddresses;
    
    return Result;
    }
}
[Browsable(false)]
public TEDBStringsList BlockedAddresses
{
get {
    TEDBStringsList Result = default(TEDBStringsList);
    Result = FBlockedAddresses;
    
    return Result;
    }
}
[Browsable(false)]
public TEDBServerSocket ServerSocket
{
get {
    TEDBServerSocket Result = default(TEDBServerSocket);
    Result = FServerSocket;
    
    return Result;
    }
}
[Browsable(false)]
public string Address
{
get {
    string Result = default(string);
    Result = FAddress;
    
    return Result;
    }
set {
        FAddress = value;
    }
}
[Browsable(false)]
public int Port
{
get {
    int Result = default(int);
    Result = FPort;
    
    return Result;
    }
set {
        FPort = value;
    }
}
[Browsable(false)]
public int ThreadCacheSize
{
get {
    int Result = default(int);
    Result = FThreadCacheSize;
    
    return Result;
    }
set {
        FThreadCacheSize = value;
    }
}
[Browsable(false)]
public bool EncryptedOnly
{
get {
    bool Result = default(bool);
    Result = FEncryptedOnly;
    
    return Result;
    }
set {
        FEncryptedOnly = value;
    }
}
/// <summary>
/// Each read walks all session managers through GetSessionCount.
/// </summary>
[Browsable(false)]
public int SessionCount
{
get {
    int Result = default(int);
    Result = GetSessionCount();
    
    return Result;
    }
}
[Browsable(false)]
public int ConnectedSessionCount
{
get {
    int Result = default(int);
    Result = GetConnectedSessionCount();
    
    return Result;
    }
}
[MethodImpl(MethodImplOptions.Synchronized)]
public TEDBServerSessionManagerEvent get_OnSessionManagerEvent()
{
    TEDBServerSessionManagerEvent Result = default(TEDBServerSessionManagerEvent);
    Result = FOnSessionManagerEvent;
    
    return Result;
}
/// <summary>
/// The synchronized setter stores a single handler, so the event behaves as single-cast.
/// </summary>
[MethodImpl(MethodImplOptions.Synchronized)]
public void set_OnSessionManagerEvent(TEDBServerSessionManagerEvent Value)
{
    FOnSessionManagerEvent = Value;
}
[Browsable(false)]
public event TEDBServerSessionManagerEvent OnSessionManagerEvent { 
[MethodImpl(MethodImplOptions.Synchronized)]
	add { set_OnSessionManagerEvent( value ); }
[MethodImpl(MethodImplOptions.Synchronized)]
	remove { if (FOnSessionManagerEvent == value) { set_OnSessionManagerEvent( null ); } }
}
[MethodImpl(MethodImplOptions.Synchronized)]
public TEDBServerSessionManagerLoginEvent get_OnSessionManagerLoginEvent()
{
    TEDBServerSessionManagerLoginEvent Result = default(TEDBServerSessionManagerLoginEvent);
    Result = FOnSessionManagerLoginEvent;
    
    return Result;
}
[MethodImpl(MethodImplOptions.Synchronized)]
public void set_OnSessionManagerLoginEvent(TEDBServerSessionManagerLoginEvent Value)
{
    FOnSessionManagerLoginEvent = Value;
}
[Browsable(false)]
public event TEDBServerSessionManagerLoginEvent OnSessionManagerLoginEvent { 
[MethodImpl(MethodImplOptions.Synchronized)]
	add { set_OnSessionManagerLoginEvent( value ); }
[MethodImpl(MethodImplOptions.Synchronized)]
	remove { if (FOnSessionManagerLoginEvent == value) { set_OnSessionManagerLoginEvent( null ); } }
}
[MethodImpl(MethodImplOptions.Synchronized)]
public TEDBServerEngineManagerProcedureEvent get_OnServerEngineManagerProcedureEvent()
{
    TEDBServerEngineManagerProcedureEvent Result = default(TEDBServerEngineManagerProcedureEvent);
    Result = FOnServerEngineManagerProcedureEvent;
    
    return Result;
}
[MethodImpl(MethodImplOptions.Synchronized)]
public void set_OnServerEngineManagerProcedureEvent(TEDBServerEngineManagerProcedureEvent Value)
{
    FOnServerEngineManagerProcedureEvent = Value;
}
[Browsable(false)]
public event TEDBServerEngineManagerProcedureEvent OnServerEngineManagerProcedureEvent { 
[MethodImpl(MethodImplOptions.Synchronized)]
	add { set_OnServerEngineManagerProcedureEvent( value ); }
[MethodImpl(MethodImplOptions.Synchronized)]
	remove { if (FOnServerEngineManagerProcedureEvent == value) { set_OnServerEngineManagerProcedureEvent( null ); } }
}
[MethodImpl(MethodImplOptions.Synchronized)]
public TEDBServerEngineManagerTraceEvent get_OnServerEngineManagerTraceEvent()
{
    TEDBServerEngineManagerTraceEvent Result = default(TEDBServerEngineManagerTraceEvent);
    Result = FOnServerEngineManagerTraceEvent;
    
    return Result;
}
[MethodImpl(MethodImplOptions.Synchronized)]
public void set_OnServerEngineManagerTraceEvent(TEDBServerEngineManagerTraceEvent Value)
{
    FOnServerEngineManagerTraceEvent = Value;
}
[Browsable(false)]
public event TEDBServerEngineManagerTraceEvent OnServerEngineManagerTraceEvent { 
[MethodImpl(MethodImplOptions.Synchronized)]
	add { set_OnServerEngineManagerTraceEvent( value ); }
[MethodImpl(MethodImplOptions.Synchronized)]
	remove { if (FOnServerEngineManagerTraceEvent == value) { set_OnServerEngineManagerTraceEvent( null ); } }
}
[Browsable(false)]
public bool RunJobs
{
get {
    bool Result = default(bool);
    Result = FRunJobs;
    
    return Result;
    }
set {
        FRunJobs = value;
    }
}
[Browsable(false)]
public string JobRunCategory
{
get {
    string Result = default(string);
    Result = FJobRunCategory;
    
    return Result;
    }
set {
        FJobRunCategory = value;
    }
}
[Browsable(false)]
public bool Tracing
{
get {
    bool Result = default(bool);
    Result = FTracing;
    
    return Result;
    }
set {
        FTracing = value;
    }
}
/// <summary>
/// Returns seconds since the socket opened, or -1 while it is closed; for example, 90 seconds after
/// a successful start it returns 90.
/// </summary>
public long UpTime()
{
    long Result = default(long);
    if (FServerSocket.Opened)
    {
        Result = edbdatetime.GetSecondsBetween(FStartTime, edbdatetime.CurrentTimeStamp(false));
    }
    else
    {
        Result = -1;
    }
    return Result;
}
/// <summary>
/// An address is accepted only if it matches an authorized pattern and no blocked pattern, so an
/// empty authorized list refuses every address. Example: an address that matches both lists returns
/// false, because the blocked list is checked second.
/// </summary>
public bool CheckAddress(string RemoteAddress)
{
    bool Result = default(bool);
    int I;
    Result = false;
    int LastAuthorizedIndex = FAuthorizedAddresses.Count - 1;
    for (I = 0; I <= LastAuthorizedIndex; I++)
    {
        if (edbstring.MatchString(RemoteAddress, FAuthorizedAddresses.Strings[I], '\0', false))
        {
            Result = true;
            break;
        }
    }
    if (Result)
    {
        int LastBlockedIndex = FBlockedAddresses.Count - 1;
        for (I = 0; I <= LastBlockedIndex; I++)
        {
            if (edbstring.MatchString(RemoteAddress, FBlockedAddresses.Strings[I], '\0', false))
            {
                Result = false;
                break;
            }
        }
    }
    return Result;
}
/// <summary>
/// Serializes all logging through FLogSection; valid only between InternalOpen and InternalClose,
/// while FLogSessionManager exists.
/// </summary>
public void LogServerEvent(int EventCategory, int EventFunctionCode, int EventErrorCode, string EventDescription)
{
    FLogSection.Enter();
    try
    {
        FLogSessionManager.LogEvent(EventCategory, EventFunctionCode, EventErrorCode, EventDescription);
    }
    finally { FLogSection.Leave(); }
}
/// <summary>
/// EEDBException keeps its own error code and message; any other exception is logged with error
/// code 9999 and its Message. Both use category 2, the same category the start and stop errors use.
/// </summary>
public void HandleServerException(System.Exception E, int FunctionCode)
{
    if (E is EEDBException)
    {
        LogServerEvent(2, FunctionCode, (E as EEDBException).ErrorCode, (E as EEDBException).ErrorMsg);
    }
    else
    {
        LogServerEvent(2, FunctionCode, 9999, E.Message);
    }
}
/// <summary>
/// Builds a user session from the client's connect request; the fields must be read in exactly the
/// order the client wrote them. Version-gated fields: a 2.02 client sends ODBCVersion but not
/// ExcludeFromLicenseCount, and a 2.00 client sends neither.
/// </summary>
public TEDBServerUserSessionManager ConnectServerSession(TEDBCommsRequest Request, TEDBServerThread SessionThread)
{
    TEDBServerUserSessionManager Result = default(TEDBServerUserSessionManager);
    TEDBCommsMemoryStream RequestStream;
    Result = new TEDBServerUserSessionManager(this, true, true);
    try
    {
        RequestStream = Request.Stream;
        Result.KeepTablesOpen = RequestStream.ReadBoolean();
        Result.RowLockProtocol = ((TEDBRowLockProtocol)(RequestStream.ReadByte()));
        Result.RowLockRetries = RequestStream.ReadInteger();
        Result.RowLockWait = RequestStream.ReadInteger();
        Result.DetectRowChanges = RequestStream.ReadBoolean();
        Result.FlushWrites = RequestStream.ReadBoolean();
        Result.ProgressInterval = RequestStream.ReadLongWord();
        if (SessionThread.ClientVersion >= (Currency)2.01)
        {
            Result.ODBCVersion = RequestStream.ReadInteger();
        }
        if (SessionThread.ClientVersion >= (Currency)2.03)
        {
            Result.ExcludeFromLicenseCount = RequestStream.ReadBoolean();
        }
        Result.Open(SessionThread.ClientProcessName, SessionThread.ClientName, SessionThread.ClientDescription);
        Result.Connect(SessionThread);
    }
    catch (System.Exception)
    {
        ((TEDBEngineSessionManager)Result).Unlock();
        object tmpObject = Result;
        edbcommon.FreeAndNil(ref tmpObject);
        Result = tmpObject as TEDBServerUserSessionManager;
        throw;
    }
    return Result;
}
/// <summary>
/// Returns null when the handle is not found or belongs to a non-user session. Nothing here unlocks
/// the found session, so any lock taken stays with the caller.
/// </summary>
public TEDBServerUserSessionManager AcquireServerSession(int Handle, [DefaultParameterValue(false)] bool AcquireLock)
{
    TEDBServerUserSessionManager Result = default(TEDBServerUserSessionManager);
    TEDBEngineSessionManager tmpEngineSessionManager = null;
    Result = null;
    if (FindSessionManager(Handle, ref tmpEngineSessionManager, AcquireLock, 3000, 10, false, "", "", "", 0))
    {
        if (tmpEngineSessionManager is TEDBServerUserSessionManager)
        {
            Result = tmpEngineSessionManager as TEDBServerUserSessionManager;
        }
    }
    return Result;
}
/// <summary>
/// Handle 0 means no prior session and returns false without a search. The search is given the
/// client thread's identity values along with the handle. On a match the session is attached to the
/// new thread and then unlocked.
/// </summary>
public bool ReconnectServerSession(TEDBServerThread SessionThread, int Handle)
{
    bool Result = default(bool);
    TEDBServerUserSessionManager ASessionManager;
    TEDBEngineSessionManager ReconnectSessionManager = null;
    Result = false;
    if (Handle != 0 && FindSessionManager(Handle, ref ReconnectSessionManager, true, 3000, 10, true, SessionThread.ClientUniqueID, SessionThread.ClientProcessName, SessionThread.ClientName, SessionThread.ClientThreadID))
    {
        try
        {
            ASessionManager = ReconnectSessionManager as TEDBServerUserSessionManager;
            ASessionManager.Connect(SessionThread);
            Result = true;
        }
        finally { ReconnectSessionManager.Unlock(); }
    }
    return Result;
}
/// <summary>
/// Detaches a session from its thread. A session still logged in is kept and unlocked, so it stays
/// disconnected until ReconnectServerSession picks it up or the dead-session timer removes it. A
/// session not logged in is closed and freed at once. Errors are logged with code 6 and swallowed,
/// so true only means the handle was found.
/// </summary>
public bool DisconnectServerSession(int Handle)
{
    bool Result = default(bool);
    TEDBServerUserSessionManager ASessionManager;
    bool CloseBeforeUnlock;
    TEDBEngineSessionManager DisconnectSessionManager = null;
    Result = false;
    if (Handle != 0)
    {
        try
        {
            if (FindSessionManager(Handle, ref DisconnectSessionManager, true, 3000, 10, true, "", "", "", 0))
            {
                Result = true;
                CloseBeforeUnlock = false;
                try
                {
                    ASessionManager = DisconnectSessionManager as TEDBServerUserSessionManager;
                    ASessionManager.Disconnect();
                    if (!ASessionManager.LoggedIn)
                    {
                        CloseBeforeUnlock = true;
                        ASessionManager.Close();
                    }
                }
                finally { if (CloseBeforeUnlock) { DisconnectSessionManager.ReleaseLockOnFree = true; object tmpObject = DisconnectSessionManager; edbcommon.FreeAndNil(ref tmpObject); DisconnectSessionManager = tmpObject as TEDBEngineSessionManager; } else { DisconnectSessionManager.Unlock(); } }
            }
        }
        catch (System.Exception E)
        {
            HandleServerException(E, 6);
        }
    }
    return Result;
}
/// <summary>
/// Logs out, disconnects, closes and always frees the session, even if one of those steps throws.
/// Errors are logged with code 7, the same code the dead-session walk uses, and are not rethrown.
/// </summary>
public bool RemoveServerSession(int Handle)
{
    bool Result = default(bool);
    TEDBServerUserSessionManager ASessionManager;
    TEDBEngineSessionManager DisconnectSessionManager = null;
    Result = false;
    if (Handle != 0)
    {
        try
        {
            if (FindSessionManager(Handle, ref DisconnectSessionManager, true, 3000, 10, true, "", "", "", 0))
            {
                Result = true;
                try
                {
                    ASessionManager = DisconnectSessionManager as TEDBServerUserSessionManager;
                    ASessionManager.Logout();
                    ASessionManager.Disconnect();
                    ASessionManager.Close();
                }
                finally { DisconnectSessionManager.ReleaseLockOnFree = true; object tmpObject = DisconnectSessionManager; edbcommon.FreeAndNil(ref tmpObject); DisconnectSessionManager = tmpObject as TEDBEngineSessionManager; }
            }
        }
        catch (System.Exception E)
        {
            HandleServerException(E, 7);
        }
    }
    return Result;
}
/// <summary>
/// Each job method takes the job session lock, delegates to the job session manager and unlocks in
/// a finally, so these calls are serialized against CheckForJobsToRun.
/// </summary>
public override void EnableJob(string JobName)
{
    TEDBServerSystemSessionManager tmpJobSessionManager = FJobSessionManager;
    tmpJobSessionManager.Lock(0xFFFFFFFF, 0);
    try
    {
        tmpJobSessionManager.EnableJob(JobName);
    }
    finally { tmpJobSessionManager.Unlock(); }
}
public override void EnableJobs()
{
    TEDBServerSystemSessionManager tmpJobSessionManager = FJobSessionManager;
    tmpJobSessionManager.Lock(0xFFFFFFFF, 0);
    try
    {
        tmpJobSessionManager.EnableJobs();
    }
    finally { tmpJobSessionManager.Unlock(); }
}
public override void DisableJob(string JobName)
{
    TEDBServerSystemSessionManager tmpJobSessionManager = FJobSessionManager;
    tmpJobSessionManager.Lock(0xFFFFFFFF, 0);
    try
    {
        tmpJobSessionManager.DisableJob(JobName);
    }
    finally { tmpJobSessionManager.Unlock(); }
}
public override void DisableJobs()
{
    TEDBServerSystemSessionManager tmpJobSessionManager = FJobSessionManager;
    tmpJobSessionManager.Lock(0xFFFFFFFF, 0);
    try
    {
        tmpJobSessionManager.DisableJobs();
    }
    finally { tmpJobSessionManager.Unlock(); }
}
public override bool JobEnabled(string JobName)
{
    TEDBServerSystemSessionManager tmpJobSessionManager = FJobSessionManager;
    tmpJobSessionManager.Lock(0xFFFFFFFF, 0);
    try
    {
        return tmpJobSessionManager.JobEnabled(JobName);
    }
    finally { tmpJobSessionManager.Unlock(); }
}
[CLSCompliant(false), ComVisible(false)]
public new class st : TEDBEngineManager.kl
{
public static new TEDBServerEngineManager.st Instance;
/// <summary>
/// Records this class's type handle and the parent entry for the type.
/// </summary>
public st()
{
	FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBServerEngineManager).TypeHandle;
	FClassParent = Evberel.TelriTia.Data.Engine.TEDBEngineManager.kl.agz;
}
/// <summary>
/// Creates the shared Instance and forces the outer class's static constructor to run first.
/// </summary>
static st()
{
	Instance = new TEDBServerEngineManager.st();
	RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBServerEngineManager).TypeHandle);
}
/// <summary>
/// Returns a new, unopened TEDBServerEngineManager with the constructor defaults.
/// </summary>
public override object xg()
{
	object Result = default(object);
	Result = new TEDBServerEngineManager();
	return Result;
}
}
/// <summary>
/// Makes sure the edbserver unit's static initialization has run before this class is used.
/// </summary>
static TEDBServerEngineManager()
{
	RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
}
}

#pragma warning restore 162
#pragma warning restore 219
#pragma warning restore 414
}
