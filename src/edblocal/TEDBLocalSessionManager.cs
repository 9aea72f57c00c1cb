/*
 * Implements a session over an engine manager. It creates and frees the configuration objects
 * (config, lock, log and config managers, parser, validater), logs users in and out, keeps a
 * sorted cache with one database manager per database, and serves the configuration database's
 * system tables. Initialize builds the shared objects; Open then opens the lock, config and log
 * managers and creates the system tables, and Close undoes this before UnInitialize frees
 * everything. Administrative operations use a Begin/End/Cancel pattern around
 * FConfigManager.BeginUpdate and report each stage through status messages. System tables are
 * filled by LoadConfigTable, which switches to the system user while the table's Load*Table method
 * writes rows through FConfigTableManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace edblocal
{
  /// <summary>
  /// Session manager that reads and writes its configuration, lock and log files through
  /// FConfigFileManager, which it gets from the engine manager in Initialize. The engine-manager
  /// constructor registers the instance with the engine manager, which supplies its ID, and Dispose
  /// unregisters it again.
  /// </summary>
  [Borland.Delphi.TUnitName("edblocal")]
  public class TEDBLocalSessionManager : edbsessionmgr.TEDBSessionManager
  {
    #region Subcontexts of TEDBLocalSessionManager

    /// <summary>
    /// Class reference of TEDBLocalSessionManager; sets the FClassParent field.
    /// </summary>
    [ComVisible(false), CLSCompliant(false)]
    public class MetaTEDBLocalSessionManager : global::edbsessionmgr.TEDBSessionManager.ja
    {
      /// <summary>Static variable to hold class singleton object.</summary>
      public static MetaTEDBLocalSessionManager Instance;

      /// <summary>
      /// Initializes the FClassParent and FInstanceTypeHandle fields.
      /// </summary>
      public MetaTEDBLocalSessionManager()
      {
        FInstanceTypeHandle = typeof(TEDBLocalSessionManager).TypeHandle;
        FClassParent = global::edbsessionmgr.TEDBSessionManager.ja.abj;
      }

      /// <summary>
      /// Static constructor: creates the singleton first, then forces the static constructor of
      /// TEDBLocalSessionManager, which in turn runs the unit static constructor of
      /// edblocal.Units.edblocal.
      /// </summary>
      static MetaTEDBLocalSessionManager()
      {
        Instance = new MetaTEDBLocalSessionManager();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalSessionManager).TypeHandle);
      }

      /// <summary>
      /// Creates an instance of TEDBLocalSessionManager.
      /// </summary>
      public override object sp(global::edbenginemgr.TEDBEngineManager EngineManagerToUse)
      {
        // The engine-manager overload uses the registering constructor, so the returned session
        // already has an ID and settings taken from that engine manager.
        object result = new TEDBLocalSessionManager(EngineManagerToUse);
        return result;
      }

      /// <summary>
      /// The parameterless overload uses the empty constructor, which assigns no engine manager, no
      /// ID and no settings.
      /// </summary>
      public override object sp()
      {
        return new TEDBLocalSessionManager();
      }
    }
    #endregion

    #region Methods of TEDBLocalSessionManager

    /// <summary>
    /// Engine manager this session is registered with; it supplies the environment (tick counts,
    /// thread ID, locales), the file managers, the collation names and the session ID.
    /// </summary>
    internal global::edbenginemgr.TEDBEngineManager FEngineManager;
    /// <summary>
    /// Set by Initialize only after every object it creates was built; cleared by UnInitialize.
    /// Makes a second Initialize call do nothing.
    /// </summary>
    internal bool FInitialized;
    /// <summary>
    /// Settings for this session, started from the engine manager's settings in the constructor.
    /// Config name and path, file extensions, log size and categories, backup extension and the
    /// signature digest are read from here. Freed in Dispose, not in UnInitialize.
    /// </summary>
    internal global::edblocal.TEDBLocalSessionEngineManagerSettings FSettings;
    /// <summary>
    /// Created in Initialize and freed in UnInitialize; exposed through the CompressionManager
    /// property.
    /// </summary>
    internal global::edbcompressmgr.TEDBCompressionManager FCompressionManager;
    /// <summary>
    /// Expression parser handed to FConfig in Initialize and freed in UnInitialize.
    /// </summary>
    internal global::edbexpr.TEDBExprParser FParser;
    /// <summary>
    /// Expression validater handed to FConfig in Initialize and freed in UnInitialize.
    /// </summary>
    internal global::edbexpr.TEDBExprValidater FValidater;
    /// <summary>
    /// Configuration object model (data types, collations, modules, users, roles, databases, jobs
    /// and more) built in Initialize. Public operations read or change it inside FConfigManager
    /// read or update brackets.
    /// </summary>
    internal global::edbconfig.TEDBConfig FConfig;
    /// <summary>
    /// Manager of the configuration file; its BeginRead/EndRead and
    /// BeginUpdate/EndUpdate/CancelUpdate calls bracket configuration access throughout the public
    /// methods.
    /// </summary>
    internal global::edblocal.TEDBConfigManager FConfigManager;
    /// <summary>
    /// File manager for the configuration, lock, log, module and backup files; obtained from the
    /// engine manager and never freed in this class.
    /// </summary>
    internal global::edbfilemgr.TEDBFileManager FConfigFileManager;
    /// <summary>
    /// Locks configuration objects: Login takes a shared lock on the user, while DropUser,
    /// EndAlterUser, EndAlterJob and ExecuteJob take exclusive ones.
    /// </summary>
    internal global::edblocal.TEDBConfigLockManager FLockManager;
    /// <summary>
    /// Log object built on FConfig; its manager below reads and writes the log file.
    /// </summary>
    internal global::edbconfig.TEDBLog FLog;
    /// <summary>
    /// Writes events passed by LogEvent and reads them back for the log events table; opened in
    /// Open and closed in Close.
    /// </summary>
    internal global::edblogmgr.TEDBLogManager FLogManager;
    /// <summary>
    /// Number of used entries in FDatabaseManagers. Entries 0 to FNumDatabaseManagers - 1 are kept
    /// sorted by CompareDatabaseManagers, which lets FindDatabaseManager binary-search them.
    /// </summary>
    internal int FNumDatabaseManagers;
    /// <summary>
    /// Allocated length of FDatabaseManagers; it only grows, through SetDatabaseManagersCapacity.
    /// </summary>
    internal int FDatabaseManagersCapacity;
    /// <summary>
    /// Cache of database managers, one per database, filled by GetDatabaseManager and emptied by
    /// RemoveDatabaseManager and FreeDatabaseManagers.
    /// </summary>
    internal global::edblocal.TEDBLocalDatabaseManager[] FDatabaseManagers;
    /// <summary>
    /// Set to the logged-in user's ID on success and reset to 0 after each failed attempt in Login.
    /// </summary>
    internal int FCurrentUserID;
    /// <summary>
    /// Logged-in user, or null when nobody is logged in; LoggedIn and the Check* guards test it. It
    /// is replaced by the system user while the configuration tables are created, dropped or
    /// loaded, and restored afterwards from the stack.
    /// </summary>
    internal global::edbconfig.TEDBUser FCurrentUser;
    /// <summary>
    /// Depth of the FCurrentUsers stack handled by PushCurrentUser and PopCurrentUser.
    /// </summary>
    internal int FNumCurrentUsers;
    /// <summary>
    /// Stack of saved users; its length can exceed FNumCurrentUsers because PopCurrentUser never
    /// shrinks it.
    /// </summary>
    internal global::edbconfig.TEDBUser[] FCurrentUsers;
    /// <summary>
    /// Manager of the configuration database, set by OpenConfigDatabase; it is also held in the
    /// FDatabaseManagers cache.
    /// </summary>
    internal global::edblocal.TEDBLocalDatabaseManager FConfigDatabaseManager;
    /// <summary>
    /// Table manager the Load*Table methods write into; LoadConfigTable sets it just before running
    /// the table's load method.
    /// </summary>
    internal global::edblocal.TEDBTableManager FConfigTableManager;
    /// <summary>
    /// While true, LoadConfigTable returns at once, so creating the system tables does not also
    /// fill them.
    /// </summary>
    internal bool FCreatingConfigDatabase;
    /// <summary>
    /// Set for the duration of DropConfigDatabase.
    /// </summary>
    internal bool FDroppingConfigDatabase;
    /// <summary>
    /// Re-entrancy guard for LoadConfigTable: while one table is being filled, a nested load
    /// request is ignored.
    /// </summary>
    internal bool FPopulatingConfigDatabase;
    /// <summary>
    /// Single reusable log event buffer: LogEvent fills and writes it, and LoadLogEventsTable reads
    /// every stored event into it in turn.
    /// </summary>
    internal global::edblogmgr.TEDBLogEvent FEvent;
    /// <summary>
    /// Scratch backup description that AssignBackup fills for one backup file at a time and
    /// LoadBackupsTable reads right afterwards.
    /// </summary>
    internal global::edblocal.TEDBBackup FBackup;
    /// <summary>
    /// Folder scanned for backup files; starts as the configuration path and changes through
    /// SetBackupsPath.
    /// </summary>
    internal string FBackupsPath;
    /// <summary>
    /// Lock list built by GetLocks through AddLock; only the first FNumLocks entries are used, the
    /// rest is spare capacity.
    /// </summary>
    internal global::edblocal.TEDBLock[] FLocks;
    /// <summary>
    /// Allocated length of FLocks, raised through SetLocksCapacity and never lowered.
    /// </summary>
    internal int FLocksCapacity;
    /// <summary>
    /// Number of used entries in FLocks; FreeLocks resets it to 0.
    /// </summary>
    internal int FNumLocks;

    protected internal global::edbexpr.TEDBExprParser Parser
    {
      get
      {
        global::edbexpr.TEDBExprParser result = FParser;
        return result;
      }
    }

    protected internal global::edbexpr.TEDBExprValidater Validater
    {
      get
      {
        global::edbexpr.TEDBExprValidater result = FValidater;
        return result;
      }
    }

    protected internal global::edblocal.TEDBLocalDatabaseManager ConfigDatabaseManager
    {
      get
      {
        global::edblocal.TEDBLocalDatabaseManager result = FConfigDatabaseManager;
        return result;
      }
    }

    /// <summary>
    /// Returns the user that was current before the most recent PushCurrentUser, not FCurrentUser.
    /// While LoadConfigTable runs as the system user, the Load*Table filters use this to show only
    /// what the calling user may see.
    /// </summary>
    protected internal global::edbconfig.TEDBUser LastCurrentUser
    {
      get
      {
        global::edbconfig.TEDBUser result = GetLastCurrentUser();
        return result;
      }
    }

    protected internal global::edblogmgr.TEDBLogEvent Event
    {
      get
      {
        global::edblogmgr.TEDBLogEvent result = FEvent;
        return result;
      }
    }

    protected internal global::edbcompressmgr.TEDBCompressionManager CompressionManager
    {
      get
      {
        global::edbcompressmgr.TEDBCompressionManager result = FCompressionManager;
        return result;
      }
    }


    /// <summary>
    /// Completes FEvent with fixed version, build and product type values and the session's
    /// identity: user name, process name, engine thread ID, session ID, name and description.
    /// LogEvent calls it after setting category, codes, message and time.
    /// </summary>
    protected internal virtual void AssignLogEvent()
    {
      global::edblogmgr.TEDBLogEvent event_ = FEvent;
      event_.Version = 1.09;
      event_.Build = 4;
      event_.ProductType = "EDBDACCS";
      event_.UserName = CurrentUserName;
      event_.ProcessName = ProcessName;
      event_.ThreadID = FEngineManager.Environment.ThreadID;
      event_.SessionID = ID;
      event_.SessionName = Name;
      event_.SessionDescription = Description;
    }

    /// <summary>
    /// Always throws: wraps ErrorMsg as "Login failed (...)" in an EEDBException with code 501.
    /// Login calls it for an aborted prompt, rejected credentials from the prompt or too many
    /// failed attempts.
    /// </summary>
    protected internal virtual void LoginError(string ErrorMsg)
    {
      string[] tmpRefParam = new string[1];
      string tmpStr256;

      tmpRefParam[0] = ErrorMsg;
      tmpStr256 = edbstring.Units.edbstring.FormatString("Login failed (%s)", tmpRefParam);
      throw new edberror.EEDBException(501, tmpStr256);
    }

    /// <summary>
    /// Always throws an EEDBException with code 500 that names the operation; reached through
    /// CheckLoggedIn.
    /// </summary>
    protected internal virtual void NotLoggedInError(string OperationName)
    {
      string[] tmpRefParam = new string[1];
      string tmpStr256;

      tmpRefParam[0] = OperationName;
      tmpStr256 = edbstring.Units.edbstring.FormatString("A user must be logged in in order to perform this operation (%s)", tmpRefParam);
      throw new edberror.EEDBException(500, tmpStr256);
    }

    /// <summary>
    /// True exactly when FCurrentUser is set, which includes the periods when it has been swapped
    /// for the system user.
    /// </summary>
    protected internal virtual bool GetLoggedIn()
    {
      bool result = FCurrentUser != null;
      return result;
    }

    /// <summary>
    /// Guard at the start of public operations; OperationName is statement-like text such as "DROP
    /// USER Smith", quoted in the error message.
    /// </summary>
    protected internal virtual void CheckLoggedIn(string OperationName)
    {
      if (FCurrentUser == null)
      {
        NotLoggedInError(OperationName);
      }
    }

    /// <summary>
    /// Reports the session's real user: when users have been pushed, FCurrentUsers[0] holds the
    /// user that was current before the first push; otherwise FCurrentUser is used, and no user
    /// yields an empty string. Example: logged in as A, LoadConfigTable pushes A and switches to
    /// the system user, yet this still returns A's name.
    /// </summary>
    protected internal override string GetCurrentUserName()
    {
      string result = "";
      if (FNumCurrentUsers > 0)
      {
        result = FCurrentUsers[0].Name;
      }
      else if (FCurrentUser != null)
      {
        result = FCurrentUser.Name;
      }
      return result;
    }

    /// <summary>
    /// Saves FCurrentUser on the stack. The count is raised first, and the array grows to exactly
    /// the new count when too short, keeping earlier entries. Example: count 0 with a null array
    /// and current user A gives count 1 and array [A]. Callers then set FCurrentUser and call
    /// PopCurrentUser in a finally block.
    /// </summary>
    protected internal void PushCurrentUser()
    {
      FNumCurrentUsers = FNumCurrentUsers + 1;
      global::edbconfig.TEDBUser[] tmpDynArray;

      // A null array counts as length 0, so the first push always allocates.
      if (FNumCurrentUsers > ((FCurrentUsers != null) ? FCurrentUsers.Length : 0))
      {
        tmpDynArray = new global::edbconfig.TEDBUser[(FNumCurrentUsers >= 0) ? FNumCurrentUsers : 0];
        if (FCurrentUsers != null)
        {
          System.Array.Copy(FCurrentUsers, tmpDynArray, Math.Min(FCurrentUsers.Length, tmpDynArray.Length));
        }
        FCurrentUsers = tmpDynArray;
      }
      FCurrentUsers[FNumCurrentUsers - 1] = FCurrentUser;
    }

    /// <summary>
    /// Plain setter; it touches neither the stack, the lock manager nor FCurrentUserID.
    /// </summary>
    protected internal void SetCurrentUser(global::edbconfig.TEDBUser Value)
    {
      FCurrentUser = Value;
    }

    /// <summary>
    /// Compares Value, or FCurrentUser when Value is null, with the configuration's system user;
    /// false when neither is set. The drop, grant and revoke operations use it to let the system
    /// user skip CheckSystemObject.
    /// </summary>
    protected internal bool SystemUser([DefaultParameterValue(null)] global::edbconfig.TEDBUser Value)
    {
      bool result = false;
      if (Value == null)
      {
        Value = FCurrentUser;
      }
      if (Value != null)
      {
        result = object.Equals(Value, FConfig.SystemUser);
      }
      return result;
    }

    /// <summary>
    /// Same defaulting as SystemUser, with the test delegated to FConfig.IsAdministrator; false
    /// when there is no user at all.
    /// </summary>
    protected internal bool AdministratorUser([DefaultParameterValue(null)] global::edbconfig.TEDBUser Value)
    {
      bool result = false;
      if (Value == null)
      {
        Value = FCurrentUser;
      }
      if (Value != null)
      {
        result = FConfig.IsAdministrator(Value);
      }
      return result;
    }

    /// <summary>
    /// Restores FCurrentUser from the top of the stack and lowers the count. On an empty stack it
    /// does nothing, so an unmatched call leaves FCurrentUser as it is. The popped slot keeps its
    /// reference.
    /// </summary>
    protected internal void PopCurrentUser()
    {
      if (FNumCurrentUsers > 0)
      {
        FCurrentUser = FCurrentUsers[FNumCurrentUsers - 1];
        FNumCurrentUsers = FNumCurrentUsers - 1;
      }
    }

    /// <summary>
    /// Progress timing reads ticks from the engine manager's environment, and CalcElapsedTime below
    /// delegates there too, so both use one clock.
    /// </summary>
    protected internal override uint GetProgressTickCount()
    {
      uint result = FEngineManager.Environment.TickCount;
      return result;
    }

    protected internal override uint CalcElapsedTime(uint BeginTicks, uint EndTicks)
    {
      uint result = FEngineManager.Environment.CalcElapsedTime(BeginTicks, EndTicks);
      return result;
    }

    /// <summary>
    /// Always throws an EEDBException with code 502 naming the operation; reached through
    /// CheckAdministrator.
    /// </summary>
    protected internal virtual void AdministratorError(string OperationName)
    {
      string[] tmpRefParam = new string[1];
      string tmpStr256;

      tmpRefParam[0] = OperationName;
      tmpStr256 = edbstring.Units.edbstring.FormatString("Administrator privileges are required to perform this operation (%s)", tmpRefParam);
      throw new edberror.EEDBException(502, tmpStr256);
    }

    /// <summary>
    /// Unlike SystemUser and AdministratorUser, this passes FCurrentUser straight to
    /// IsAdministrator, which is why the public operations call it after CheckLoggedIn.
    /// </summary>
    protected internal void CheckAdministrator(string OperationName)
    {
      if (!FConfig.IsAdministrator(FCurrentUser))
      {
        AdministratorError(OperationName);
      }
    }

    /// <summary>
    /// Always throws an EEDBException with code 403 whose text names the configuration's type name,
    /// its name and the operation.
    /// </summary>
    protected internal virtual void ReadOnlyError(string OperationName)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;

      tmpRefParam[0] = FConfig.TypeName;
      tmpRefParam[1] = FConfig.Name;
      tmpRefParam[2] = OperationName;
      tmpStr256 = edbstring.Units.edbstring.FormatString("The %s %s is read-only and this operation cannot be performed (%s)", tmpRefParam);
      throw new edberror.EEDBException(403, tmpStr256);
    }

    /// <summary>
    /// Blocks changes while FConfig.ReadOnly is set; operations that only read the configuration,
    /// such as OpenDatabase, BackupDatabase and ExecuteJob, do not call it.
    /// </summary>
    protected internal void CheckNotReadOnly(string OperationName)
    {
      if (FConfig.ReadOnly)
      {
        ReadOnlyError(OperationName);
      }
    }

    /// <summary>
    /// Always throws an EEDBException with code 408 naming this session and the operation; reached
    /// through CheckNotOpened.
    /// </summary>
    protected internal void OpenError(string OperationName)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;

      tmpRefParam[0] = "session";
      tmpRefParam[1] = Name;
      tmpRefParam[2] = OperationName;
      tmpStr256 = edbstring.Units.edbstring.FormatString("The %s %s cannot be open when performing this operation (%s)", tmpRefParam);
      throw new edberror.EEDBException(408, tmpStr256);
    }

    /// <summary>
    /// Throws when the session is already open, for operations that need it closed.
    /// </summary>
    protected internal void CheckNotOpened(string OperationName)
    {
      if (Opened)
      {
        OpenError(OperationName);
      }
    }

    /// <summary>
    /// Always throws an EEDBException with code 503 naming the operation.
    /// </summary>
    protected internal virtual void PrivilegeError(string OperationName)
    {
      string[] tmpRefParam = new string[1];
      string tmpStr256;

      tmpRefParam[0] = OperationName;
      tmpStr256 = edbstring.Units.edbstring.FormatString("The current user does not have the proper privileges to perform this operation (%s)", tmpRefParam);
      throw new edberror.EEDBException(503, tmpStr256);
    }

    /// <summary>
    /// Asks the object whether FCurrentUser holds PrivilegeToCheck and throws through
    /// PrivilegeError when it does not.
    /// </summary>
    protected internal void CheckPrivilege(edbconfig.TEDBPrivilegedConfigObject PrivilegedObject, int PrivilegeToCheck, string OperationName)
    {
      if (!PrivilegedObject.CheckPrivilege(FCurrentUser, PrivilegeToCheck))
      {
        PrivilegeError(OperationName);
      }
    }

    /// <summary>
    /// Logs a failure as a category 2 event under the caller's function code. EEDB exceptions keep
    /// their own error code and message; any other exception is logged with code 9999 and its
    /// Message. Callers rethrow afterwards, so this only records the error.
    /// </summary>
    protected internal void HandleException(Exception E, int FunctionCode)
    {
      if (E is edberror.EEDBException)
      {
        edberror.EEDBException EdbE = (E as edberror.EEDBException);

        LogEvent(2, FunctionCode, EdbE.ErrorCode, EdbE.ErrorMsg);
      }
      else
      {
        LogEvent(2, FunctionCode, 9999, E.Message);
      }
    }

    /// <summary>
    /// Reports progress of a compiled expression: Stage 0 announces the start, 1 an incomplete run
    /// and 2 a successful one. ShowTime adds elapsed seconds and ShowRowCount adds the affected row
    /// count, the latter only together with ShowTime. Stage values other than 0 to 2 produce no
    /// message.
    /// </summary>
    protected internal void ExecuteStatus(int Stage, edbexpr.TEDBCompiledExpr ExprObject, [DefaultParameterValue(false)] bool ShowTime, [DefaultParameterValue(0u)] uint ElapsedTime, [DefaultParameterValue(false)] bool ShowRowCount, [DefaultParameterValue(0)] int AffectedRowCount)
    {
      double ElapsedSeconds;
      string[] tmpRefParam = new string[1];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[2];
      string tmpStr2562;
      string[] tmpRefParam3 = new string[1];
      string tmpStr2563;
      string[] tmpRefParam4 = new string[3];
      string tmpStr2564;

      // ElapsedTime is divided by 1000 to give seconds; for example 2500 becomes 2.5 before
      // FloatToString formats it.
      ElapsedSeconds = (double)(ElapsedTime) / (double)(1000);
      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = ExprObject.TypeName;
          tmpStr256 = edbstring.Units.edbstring.FormatString("Executing the %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        // Stage 1 wording depends on the flags: with both, row count and time are reported; with
        // ShowTime only, the time at which execution stopped; with neither, just that it did not
        // complete.
        case 1:
          if (ShowTime)
          {
            if (ShowRowCount)
            {
              tmpRefParam1[0] = ExprObject.TypeName;
              tmpRefParam1[1] = edbstring.Units.edbstring.IntToString(AffectedRowCount);
              tmpRefParam1[2] = edbstring.Units.edbstring.FloatToString(ElapsedSeconds);
              tmpStr2561 = edbstring.Units.edbstring.FormatString("The execution of the %s did not complete, %s rows were affected in %s seconds", tmpRefParam1);
              StatusMessage(tmpStr2561);
            }
            else
            {
              tmpRefParam2[0] = ExprObject.TypeName;
              tmpRefParam2[1] = edbstring.Units.edbstring.FloatToString(ElapsedSeconds);
              tmpStr2562 = edbstring.Units.edbstring.FormatString("The execution of the %s did not complete and was stopped at %s seconds", tmpRefParam2);
              StatusMessage(tmpStr2562);
            }
          }
          else
          {
            tmpRefParam3[0] = ExprObject.TypeName;
            tmpStr2563 = edbstring.Units.edbstring.FormatString("The execution of the %s did not complete", tmpRefParam3);
            StatusMessage(tmpStr2563);
          }
          break;
        // Stage 2 follows the same flag combinations as stage 1 but with success wording.
        case 2:
          if (ShowTime)
          {
            if (ShowRowCount)
            {
              tmpRefParam4[0] = ExprObject.TypeName;
              tmpRefParam4[1] = edbstring.Units.edbstring.IntToString(AffectedRowCount);
              tmpRefParam4[2] = edbstring.Units.edbstring.FloatToString(ElapsedSeconds);
              tmpStr2564 = edbstring.Units.edbstring.FormatString("The %s was executed successfully, %s rows were affected in %s seconds", tmpRefParam4);
              StatusMessage(tmpStr2564);
            }
            else
            {
              string[] tmpRefParam5 = new string[2];

              tmpRefParam5[0] = ExprObject.TypeName;
              tmpRefParam5[1] = edbstring.Units.edbstring.FloatToString(ElapsedSeconds);
              string tmpStr2565 = edbstring.Units.edbstring.FormatString("The %s was executed successfully in %s seconds", tmpRefParam5);
              StatusMessage(tmpStr2565);
            }
          }
          else
          {
            string[] tmpRefParam6 = new string[1];

            tmpRefParam6[0] = ExprObject.TypeName;
            string tmpStr2566 = edbstring.Units.edbstring.FormatString("The %s was executed successfully", tmpRefParam6);
            StatusMessage(tmpStr2566);
          }
          break;
      }
    }

    /// <summary>
    /// Status text for object creation, taking type name and name from NewObject: stage 0 gives
    /// "Creating the &lt;type&gt; &lt;name&gt;...", 1 "The creation of the &lt;type&gt;
    /// &lt;name&gt; did not complete", 2 "The &lt;type&gt; &lt;name&gt; was created successfully".
    /// Other stages print nothing. BeginCreate*, CancelCreate* and EndCreate* emit stages 0, 1 and
    /// 2.
    /// </summary>
    protected internal void CreateStatus(int Stage, global::edbconfig.TEDBConfigObject NewObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Creating";
          tmpRefParam[1] = NewObject.TypeName;
          tmpRefParam[2] = NewObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "creation";
          tmpRefParam1[1] = NewObject.TypeName;
          tmpRefParam1[2] = NewObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = NewObject.TypeName;
          tmpRefParam2[1] = NewObject.Name;
          tmpRefParam2[2] = "created";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Alter counterpart of CreateStatus with the same three stages, using the words Altering,
    /// alteration and altered; BeginAlter*, CancelAlter* and EndAlter* emit stages 0, 1 and 2.
    /// </summary>
    protected internal void AlterStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Altering";
          tmpRefParam[1] = ExistingObject.TypeName;
          tmpRefParam[2] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "alteration";
          tmpRefParam1[1] = ExistingObject.TypeName;
          tmpRefParam1[2] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = ExistingObject.TypeName;
          tmpRefParam2[1] = ExistingObject.Name;
          tmpRefParam2[2] = "altered";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Drop status messages with the same stage scheme; the Drop* methods emit stage 0 before any
    /// check, stage 2 after EndUpdate, and stage 1 from their catch block before rethrowing.
    /// </summary>
    protected internal void DropStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Dropping";
          tmpRefParam[1] = ExistingObject.TypeName;
          tmpRefParam[2] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "drop";
          tmpRefParam1[1] = ExistingObject.TypeName;
          tmpRefParam1[2] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = ExistingObject.TypeName;
          tmpRefParam2[1] = ExistingObject.Name;
          tmpRefParam2[2] = "dropped";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Repair status messages using the stage scheme of CreateStatus: 0 start, 1 incomplete, 2
    /// success, with the words Repairing, repair and repaired.
    /// </summary>
    protected internal void RepairStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Repairing";
          tmpRefParam[1] = ExistingObject.TypeName;
          tmpRefParam[2] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "repair";
          tmpRefParam1[1] = ExistingObject.TypeName;
          tmpRefParam1[2] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = ExistingObject.TypeName;
          tmpRefParam2[1] = ExistingObject.Name;
          tmpRefParam2[2] = "repaired";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Optimize status messages with the same stage scheme, using Optimizing, optimization and
    /// optimized.
    /// </summary>
    protected internal void OptimizeStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Optimizing";
          tmpRefParam[1] = ExistingObject.TypeName;
          tmpRefParam[2] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "optimization";
          tmpRefParam1[1] = ExistingObject.TypeName;
          tmpRefParam1[2] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = ExistingObject.TypeName;
          tmpRefParam2[1] = ExistingObject.Name;
          tmpRefParam2[2] = "optimized";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Import status messages with the same stage scheme, using Importing, import and imported.
    /// </summary>
    protected internal void ImportStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Importing";
          tmpRefParam[1] = ExistingObject.TypeName;
          tmpRefParam[2] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "import";
          tmpRefParam1[1] = ExistingObject.TypeName;
          tmpRefParam1[2] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = ExistingObject.TypeName;
          tmpRefParam2[1] = ExistingObject.Name;
          tmpRefParam2[2] = "imported";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Export status messages with the same stage scheme, using Exporting, export and exported.
    /// </summary>
    protected internal void ExportStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Exporting";
          tmpRefParam[1] = ExistingObject.TypeName;
          tmpRefParam[2] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "export";
          tmpRefParam1[1] = ExistingObject.TypeName;
          tmpRefParam1[2] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = ExistingObject.TypeName;
          tmpRefParam2[1] = ExistingObject.Name;
          tmpRefParam2[2] = "exported";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Backup status messages; BackupDatabase emits stage 2 when the database manager's Backup
    /// returns true and stage 1 when it returns false or throws.
    /// </summary>
    protected internal void BackupStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Backing up";
          tmpRefParam[1] = ExistingObject.TypeName;
          tmpRefParam[2] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "back up";
          tmpRefParam1[1] = ExistingObject.TypeName;
          tmpRefParam1[2] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = ExistingObject.TypeName;
          tmpRefParam2[1] = ExistingObject.Name;
          tmpRefParam2[2] = "backed up";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Restore status messages; RestoreDatabase picks stage 2 or 1 from the Restore result in the
    /// same way.
    /// </summary>
    protected internal void RestoreStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Restoring";
          tmpRefParam[1] = ExistingObject.TypeName;
          tmpRefParam[2] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "restore";
          tmpRefParam1[1] = ExistingObject.TypeName;
          tmpRefParam1[2] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = ExistingObject.TypeName;
          tmpRefParam2[1] = ExistingObject.Name;
          tmpRefParam2[2] = "restored";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Migrate status messages with the same stage scheme, using Migrating, migrate and migrated.
    /// </summary>
    protected internal void MigrateStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;
      string[] tmpRefParam1 = new string[3];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[3];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Migrating";
          tmpRefParam[1] = ExistingObject.TypeName;
          tmpRefParam[2] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "migrate";
          tmpRefParam1[1] = ExistingObject.TypeName;
          tmpRefParam1[2] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = ExistingObject.TypeName;
          tmpRefParam2[1] = ExistingObject.Name;
          tmpRefParam2[2] = "migrated";
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Status messages for granting a named privilege on an object; stage 2 reads "The privilege
    /// &lt;name&gt; was granted successfully on the &lt;type&gt; &lt;name&gt;". GrantPrivilege
    /// passes the name obtained from GetPrivilegeName.
    /// </summary>
    protected internal void GrantPrivilegeStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject, string PrivilegeName)
    {
      string[] tmpRefParam = new string[5];
      string tmpStr256;
      string[] tmpRefParam1 = new string[5];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[5];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Granting";
          tmpRefParam[1] = "privilege";
          tmpRefParam[2] = PrivilegeName;
          tmpRefParam[3] = ExistingObject.TypeName;
          tmpRefParam[4] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s on the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "grant";
          tmpRefParam1[1] = "privilege";
          tmpRefParam1[2] = PrivilegeName;
          tmpRefParam1[3] = ExistingObject.TypeName;
          tmpRefParam1[4] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s on the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = "privilege";
          tmpRefParam2[1] = PrivilegeName;
          tmpRefParam2[2] = "granted";
          tmpRefParam2[3] = ExistingObject.TypeName;
          tmpRefParam2[4] = ExistingObject.Name;
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully on the %s %s", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Revoke counterpart of GrantPrivilegeStatus, using Revoking, revoke and revoked with the same
    /// five-part layout.
    /// </summary>
    protected internal void RevokePrivilegeStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject, string PrivilegeName)
    {
      string[] tmpRefParam = new string[5];
      string tmpStr256;
      string[] tmpRefParam1 = new string[5];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[5];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Revoking";
          tmpRefParam[1] = "privilege";
          tmpRefParam[2] = PrivilegeName;
          tmpRefParam[3] = ExistingObject.TypeName;
          tmpRefParam[4] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s on the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "revoke";
          tmpRefParam1[1] = "privilege";
          tmpRefParam1[2] = PrivilegeName;
          tmpRefParam1[3] = ExistingObject.TypeName;
          tmpRefParam1[4] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s on the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = "privilege";
          tmpRefParam2[1] = PrivilegeName;
          tmpRefParam2[2] = "revoked";
          tmpRefParam2[3] = ExistingObject.TypeName;
          tmpRefParam2[4] = ExistingObject.Name;
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully on the %s %s", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Same layout as GrantPrivilegeStatus, but the granted item is a role shown by its own type
    /// name and name; ExistingObject is the user receiving it.
    /// </summary>
    protected internal void GrantRoleStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject, global::edbconfig.TEDBRole RoleObject)
    {
      string[] tmpRefParam = new string[5];
      string tmpStr256;
      string[] tmpRefParam1 = new string[5];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[5];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Granting";
          tmpRefParam[1] = RoleObject.TypeName;
          tmpRefParam[2] = RoleObject.Name;
          tmpRefParam[3] = ExistingObject.TypeName;
          tmpRefParam[4] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s on the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "grant";
          tmpRefParam1[1] = RoleObject.TypeName;
          tmpRefParam1[2] = RoleObject.Name;
          tmpRefParam1[3] = ExistingObject.TypeName;
          tmpRefParam1[4] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s on the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = RoleObject.TypeName;
          tmpRefParam2[1] = RoleObject.Name;
          tmpRefParam2[2] = "granted";
          tmpRefParam2[3] = ExistingObject.TypeName;
          tmpRefParam2[4] = ExistingObject.Name;
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully on the %s %s", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Revoke counterpart of GrantRoleStatus; ExistingObject is the user losing the role.
    /// </summary>
    protected internal void RevokeRoleStatus(int Stage, global::edbconfig.TEDBConfigObject ExistingObject, global::edbconfig.TEDBRole RoleObject)
    {
      string[] tmpRefParam = new string[5];
      string tmpStr256;
      string[] tmpRefParam1 = new string[5];
      string tmpStr2561;
      string[] tmpRefParam2 = new string[5];
      string tmpStr2562;

      switch (Stage)
      {
        case 0:
          tmpRefParam[0] = "Revoking";
          tmpRefParam[1] = RoleObject.TypeName;
          tmpRefParam[2] = RoleObject.Name;
          tmpRefParam[3] = ExistingObject.TypeName;
          tmpRefParam[4] = ExistingObject.Name;
          tmpStr256 = edbstring.Units.edbstring.FormatString("%s the %s %s on the %s %s...", tmpRefParam);
          StatusMessage(tmpStr256);
          break;
        case 1:
          tmpRefParam1[0] = "revoke";
          tmpRefParam1[1] = RoleObject.TypeName;
          tmpRefParam1[2] = RoleObject.Name;
          tmpRefParam1[3] = ExistingObject.TypeName;
          tmpRefParam1[4] = ExistingObject.Name;
          tmpStr2561 = edbstring.Units.edbstring.FormatString("The %s of the %s %s on the %s %s did not complete", tmpRefParam1);
          StatusMessage(tmpStr2561);
          break;
        case 2:
          tmpRefParam2[0] = RoleObject.TypeName;
          tmpRefParam2[1] = RoleObject.Name;
          tmpRefParam2[2] = "revoked";
          tmpRefParam2[3] = ExistingObject.TypeName;
          tmpRefParam2[4] = ExistingObject.Name;
          tmpStr2562 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully on the %s %s", tmpRefParam2);
          StatusMessage(tmpStr2562);
          break;
      }
    }

    /// <summary>
    /// Single completion message for a changed setting; SetBackupsPath passes "backups path",
    /// giving "The backups path setting was set successfully".
    /// </summary>
    protected internal void SetStatus(string SettingType)
    {
      string[] tmpRefParam = new string[3];
      string tmpStr256;

      tmpRefParam[0] = SettingType;
      tmpRefParam[1] = "setting";
      tmpRefParam[2] = "set";
      tmpStr256 = edbstring.Units.edbstring.FormatString("The %s %s was %s successfully", tmpRefParam);
      StatusMessage(tmpStr256);
    }

    /// <summary>
    /// Empty in this class; being virtual, an override may act on the given server session ID.
    /// </summary>
    protected internal virtual void DisconnectServerSession(int SessionID)
    {
    }

    /// <summary>
    /// Empty in this class; being virtual, an override may act on the given server session ID.
    /// </summary>
    protected internal virtual void RemoveServerSession(int SessionID)
    {
    }

    /// <summary>
    /// Appends one lock description. The count is raised before SetLocksCapacity so the array has
    /// room for the new index. NumberLocked matters only for row locks (type 4), where GetLocks
    /// passes the locked row number; the object type is TypeName run through ProperCaseString.
    /// </summary>
    protected internal void AddLock(global::edblocal.TEDBLocalDatabaseManager DatabaseManager, global::edbconfig.TEDBConfigObject ConfigObject, int TypeOfLock, [DefaultParameterValue(0)] int NumberLocked)
    {
      FNumLocks = FNumLocks + 1;
      SetLocksCapacity(FNumLocks);
      TEDBLock tmpLock = new TEDBLock();
      FLocks[FNumLocks - 1] = tmpLock;

      tmpLock.DatabaseName = DatabaseManager.Database.Name;
      tmpLock.ObjectName = ConfigObject.Name;
      tmpLock.ObjectType = edbstring.Units.edbstring.ProperCaseString(ConfigObject.TypeName);
      tmpLock.LockType = TypeOfLock;
      tmpLock.Number = NumberLocked;
    }

    /// <summary>
    /// Turns the object's LockState flags into entries: shared gives type 1, exclusive type 2,
    /// transaction type 3. Each flag is tested on its own, so one object can yield up to three
    /// entries, or none.
    /// </summary>
    protected internal void AddObjectLocks(global::edblocal.TEDBLocalDatabaseManager DatabaseManager, global::edbconfig.TEDBConfigObject ConfigObject)
    {
      if ((ConfigObject.LockState & edbconfig.TEDBLockStates.lsSharedLocked) != 0)
      {
        AddLock(DatabaseManager, ConfigObject, 1, 0);
      }
      if ((ConfigObject.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) != 0)
      {
        AddLock(DatabaseManager, ConfigObject, 2, 0);
      }
      if ((ConfigObject.LockState & edbconfig.TEDBLockStates.lsTransactionLocked) != 0)
      {
        AddLock(DatabaseManager, ConfigObject, 3, 0);
      }
    }

    /// <summary>
    /// Bridges the job evaluator's progress event to this session: Continue takes SetProgress's
    /// result and goes back to the evaluator that raised the event.
    /// </summary>
    protected internal void DoJobProgress(int PercentDone, ref bool Continue)
    {
      Continue = SetProgress(PercentDone);
    }

    /// <summary>
    /// Forwards job status text to this session's StatusMessage; ExecuteJob wires it into the
    /// evaluator context.
    /// </summary>
    protected internal void DoJobStatusMessage(string StatusMsg)
    {
      StatusMessage(StatusMsg);
    }

    /// <summary>
    /// Forwards job log text to this session's LogMessage; ExecuteJob wires it into the evaluator
    /// context.
    /// </summary>
    protected internal void DoJobLogMessage(string LogMsg)
    {
      LogMessage(LogMsg);
    }

    #endregion

    #region Constructor methods

    /// <summary>
    /// Runs the static constructor of edblocal.Units.edblocal before this class is first used, so
    /// unit-level state is in place.
    /// </summary>
    static TEDBLocalSessionManager()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::edblocal.Units.edblocal).TypeHandle);
    }

    #endregion

    /// <summary>
    /// Constructor that takes an engine manager.
    /// </summary>
    /// <param name="EngineManagerToUse">The engine manager.</param>
    public TEDBLocalSessionManager(edbenginemgr.TEDBEngineManager EngineManagerToUse)
      : base()
    {
      // The engine manager is stored first because AddSessionManager returns the ID that SetID
      // stores and the settings object is created against the same engine manager.
      FEngineManager = EngineManagerToUse;
      SetID(FEngineManager.AddSessionManager(this));
      FSettings = new TEDBLocalSessionEngineManagerSettings(FEngineManager, this);
      // FSettings starts from the engine manager's settings through Assign.
      FSettings.Assign(FEngineManager.Settings);
    }

    /// <summary>
    /// Leaves FEngineManager, the ID and FSettings unset; the class reference's parameterless sp
    /// uses it.
    /// </summary>
    public TEDBLocalSessionManager()
    {
    }

    /// <summary>
    /// Disposed_ turns second and later calls into no-ops. Close runs first, while the session is
    /// still registered, so it logs out, drops the configuration database and frees its objects;
    /// then the engine manager drops this session, the settings are freed and the base class
    /// disposes.
    /// </summary>
    public override void Dispose()
    {
      if (!Disposed_)
      {
        Close();
        FEngineManager.RemoveSessionManager(this);
        object tmpObj;

        // FSettings is freed only here, after Close, because UnInitialize leaves it alone.
        tmpObj = FSettings;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpObj);
        FSettings = tmpObj as TEDBLocalSessionEngineManagerSettings;

        base.Dispose();
        Disposed_ = true;
      }
    }

    [Browsable(false)]
    public global::edbenginemgr.TEDBEngineManager EngineManager
    {
      get
      {
        global::edbenginemgr.TEDBEngineManager result = FEngineManager;
        return result;
      }
    }

    [Browsable(false)]
    public global::edblocal.TEDBLocalSessionEngineManagerSettings Settings
    {
      get
      {
        global::edblocal.TEDBLocalSessionEngineManagerSettings result = FSettings;
        return result;
      }
    }

    [Browsable(false)]
    public global::edblocal.TEDBConfigLockManager LockManager
    {
      get
      {
        global::edblocal.TEDBConfigLockManager result = FLockManager;
        return result;
      }
    }

    [Browsable(false)]
    public global::edblocal.TEDBConfigManager ConfigManager
    {
      get
      {
        global::edblocal.TEDBConfigManager result = FConfigManager;
        return result;
      }
    }

    [Browsable(false)]
    public global::edbfilemgr.TEDBFileManager ConfigFileManager
    {
      get
      {
        global::edbfilemgr.TEDBFileManager result = FConfigFileManager;
        return result;
      }
    }

    [Browsable(false)]
    public bool LoggedIn
    {
      get
      {
        bool result = GetLoggedIn();
        return result;
      }
    }

    [Browsable(false)]
    public global::edbconfig.TEDBConfig Config
    {
      get
      {
        global::edbconfig.TEDBConfig result = FConfig;
        return result;
      }
    }

    [Browsable(false)]
    public global::edbconfig.TEDBUser CurrentUser
    {
      get
      {
        global::edbconfig.TEDBUser result = FCurrentUser;
        return result;
      }
    }

    [Browsable(false)]
    public string BackupsPath
    {
      get
      {
        string result = FBackupsPath;
        return result;
      }
    }

    [Browsable(false)]
    public int NumLocks
    {
      get
      {
        int result = FNumLocks;
        return result;
      }
    }

    /// <summary>
    /// Returns the backing array itself; its length is the capacity, and only the first NumLocks
    /// entries are filled.
    /// </summary>
    [Browsable(false)]
    public global::edblocal.TEDBLock[] Locks
    {
      get
      {
        global::edblocal.TEDBLock[] result = FLocks;
        return result;
      }
    }

    /// <summary>
    /// Builds the session's objects once; a call while FInitialized is true does nothing. Order
    /// matters: FConfig gets name, path, parser, validater and callbacks first; the config file
    /// manager must exist before LoadConfigModules scans for modules; the lock manager is needed by
    /// the config and log managers. Any failure frees what was built and rethrows, leaving
    /// FInitialized false.
    /// </summary>
    internal void Initialize()
    {
      if (!FInitialized)
      {
        try
        {
          FCompressionManager = new global::edbcompressmgr.TEDBCompressionManager();
          FParser = new global::edbexpr.TEDBExprParser();
          FValidater = new global::edbexpr.TEDBExprValidater();
          // Created with a null parent configuration; its ObjectRemoved, BeginReadCatalog and
          // EndReadCatalog events are routed back into this session.
          FConfig = new global::edbconfig.TEDBConfig((global::edbconfig.TEDBConfig)(null));
          global::edbconfig.TEDBConfig tmp0 = this.FConfig;
          tmp0.Name = FSettings.ConfigName;
          tmp0.Path = FSettings.ConfigPath;
          tmp0.Parser = this.FParser;
          tmp0.Validater = this.FValidater;
          tmp0.OnObjectRemoved = new edbconfig.TEDBObjectRemovedEvent(ObjectRemoved);
          tmp0.OnBeginReadCatalog = new edbconfig.TEDBReadCatalogEvent(BeginReadCatalog);
          tmp0.OnEndReadCatalog = new edbconfig.TEDBReadCatalogEvent(EndReadCatalog);
          // The engine manager picks the file manager according to LargeFileSupport from the
          // settings.
          FConfigFileManager = FEngineManager.GetConfigFileManager(FSettings.LargeFileSupport);
          // Data types come from code, collations from the environment's locales and modules from
          // the DLLs in the configuration folder; all are loaded before the lock and config
          // managers exist.
          LoadConfigDataTypes();
          LoadConfigCollations();
          LoadConfigModules();
          FLockManager = new edblocal.TEDBConfigLockManager(FConfig, FConfigFileManager, this);
          edblocal.TEDBConfigLockManager tmp1 = FLockManager;
          // File names are the config name plus a per-purpose extension from the settings, and the
          // copy file appends CopyExtension to the full config file name. For example, ConfigName
          // "Cfg", ConfigExtension ".ext" and CopyExtension ".cpy" give "Cfg.ext" and
          // "Cfg.ext.cpy".
          tmp1.FileName = FSettings.ConfigName + FSettings.LockExtension;
          tmp1.MaxSessionCount = FEngineManager.MaxNumSessionManagers;
          FConfigManager = new edblocal.TEDBConfigManager(FConfig, FLockManager, FConfigFileManager, this);
          edblocal.TEDBConfigManager tmp2 = FConfigManager;
          tmp2.Initialize();
          tmp2.FileName = FSettings.ConfigName + FSettings.ConfigExtension;
          tmp2.CopyFileName = tmp2.FileName + FSettings.CopyExtension;
          // Changes to configuration objects reach ConfigChanged, which clears the system tables'
          // loaded flags, and each saved object passes through SaveConfig, which stamps the engine
          // version.
          tmp2.ConfigObjectChanged = new edbobjmgr.TEDBConfigObjectNotifyEvent(ConfigChanged);
          tmp2.OnSaveConfigObject = new edbobjmgr.TEDBConfigObjectNotifyEvent(SaveConfig);
          FLog = new global::edbconfig.TEDBLog(FConfig);
          FLogManager = new edblocal.TEDBLocalLogManager(FLog, FLockManager, FConfigFileManager, this);
          global::edblogmgr.TEDBLogManager tmp3 = FLogManager;
          tmp3.FileName = FSettings.ConfigName + FSettings.LogExtension;
          tmp3.MaximumFileSize = FSettings.MaximumLogFileSize;
          FEvent = new global::edblogmgr.TEDBLogEvent();
          FBackup = new edblocal.TEDBBackup();
          // Backups are looked for in the configuration folder until SetBackupsPath changes it.
          FBackupsPath = FConfig.Path;
          // Initial room for database managers; IncNumDatabaseManagers adds more as managers are
          // cached.
          SetDatabaseManagersCapacity(8);
          FInitialized = true;
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          // UnInitialize frees whatever was created before the failure; FInitialized is still
          // false here.
          UnInitialize();
          throw;
        }
      }
    }

    /// <summary>
    /// Frees each object Initialize created, dependants before what they were built on: the log
    /// manager before the log, the config manager before the config, and both before the lock
    /// manager. FSettings and FConfigFileManager are left alone. Called from Close and from the
    /// failure paths of Initialize and Open.
    /// </summary>
    internal void UnInitialize()
    {
      object tmp0; object tmp1; object tmp2; object tmp3; object tmp4; object tmp5; object tmp6; object tmp7; object tmp8; object tmp9;

      tmp0 = FBackup;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
      FBackup = tmp0 as TEDBBackup;

      tmp1 = FEvent;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp1);
      FEvent = tmp1 as edblogmgr.TEDBLogEvent;

      tmp2 = FLogManager;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp2);
      FLogManager = tmp2 as edblogmgr.TEDBLogManager;

      tmp3 = FLog;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp3);
      FLog = tmp3 as global::edbconfig.TEDBLog;

      tmp4 = FConfigManager;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp4);
      FConfigManager = tmp4 as edblocal.TEDBConfigManager;

      tmp5 = FConfig;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp5);
      FConfig = tmp5 as global::edbconfig.TEDBConfig;

      tmp6 = FLockManager;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp6);
      FLockManager = tmp6 as edblocal.TEDBConfigLockManager;

      tmp7 = FParser;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp7);
      FParser = tmp7 as global::edbexpr.TEDBExprParser;

      tmp8 = FValidater;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp8);
      FValidater = tmp8 as global::edbexpr.TEDBExprValidater;

      tmp9 = FCompressionManager;
      edbcommon.Units.edbcommon.FreeAndNil(ref tmp9);
      FCompressionManager = tmp9 as global::edbcompressmgr.TEDBCompressionManager;

      FInitialized = false;
    }

    /// <summary>
    /// Called from Close after the configuration database has been closed and dropped.
    /// </summary>
    internal void FreeDatabaseManagers()
    {
      int i;
      object tmp0;

      // Frees every cached database manager from the last to the first and nulls each slot.
      // FNumDatabaseManagers is then reset to zero.
      for (i = ((FNumDatabaseManagers - 1)); i >= 0; i--)
      {
        tmp0 = FDatabaseManagers[i];
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        FDatabaseManagers[i] = tmp0 as TEDBLocalDatabaseManager;
      }
      FNumDatabaseManagers = 0;
    }

    /// <summary>
    /// Returns the cached manager for Database, or creates one and inserts it at the sorted
    /// position FindDatabaseManager reports. A new manager gets a file manager chosen by the engine
    /// manager for this database and LargeFileSupport. If insertion fails, the new manager is freed
    /// and the exception rethrown instead of being left outside the cache.
    /// </summary>
    internal global::edblocal.TEDBLocalDatabaseManager GetDatabaseManager(global::edbconfig.TEDBDatabaseContainer Database)
    {
      global::edblocal.TEDBLocalDatabaseManager result;
      int IndexPos = 0;

      if (FindDatabaseManager(Database, ref IndexPos))
      {
        result = FDatabaseManagers[IndexPos];
      }
      else
      {
        global::edblocal.TEDBLocalDatabaseManager MyDatabaseManager;

        MyDatabaseManager = new global::edblocal.TEDBLocalDatabaseManager(Database, FEngineManager.GetFileManagerForDatabase(Database, FSettings.LargeFileSupport), this);
        try
        {
          // Insert in the middle: the count is raised first so there is room, then entries from
          // IndexPos onward move up one place. Example: 3 entries and IndexPos 1 give count 4,
          // entries 1 and 2 move to 2 and 3, and slot 1 takes the new manager. Array.Copy handles
          // the overlapping source and target ranges.
          if (IndexPos < FNumDatabaseManagers)
          {
            IncNumDatabaseManagers();
            System.Array.Copy(FDatabaseManagers, IndexPos, FDatabaseManagers, IndexPos + 1, (FNumDatabaseManagers - 1) - IndexPos);
          }
          else
          {
            // Appending at the end needs no shift.
            IncNumDatabaseManagers();
          }
          // The new manager fills the slot opened by the shift, or the new last slot.
          FDatabaseManagers[IndexPos] = MyDatabaseManager;
        }
        catch (Exception E)
        {
          object tmp0;

          Borland.Delphi.Units.System.ahy = E;
          tmp0 = MyDatabaseManager;
          edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
          MyDatabaseManager = tmp0 as TEDBLocalDatabaseManager;
          throw;
        }
        result = MyDatabaseManager;
      }
      return result;
    }

    /// <summary>
    /// Binary search over the sorted managers. Returns true with IndexPos at the match, or false
    /// with IndexPos at the insertion point. CompareDatabaseManagers returning -1 means the entry
    /// sorts before Database, 1 after, 0 equal. Example: entries [A, C] searching B: middle 0 gives
    /// -1 so L=1, middle 1 gives 1 so H=0, and the loop ends with IndexPos 1, where B belongs. An
    /// empty list yields IndexPos 0.
    /// </summary>
    internal bool FindDatabaseManager(global::edbconfig.TEDBDatabaseContainer Database, ref int IndexPos)
    {
      bool result = false;
      int L;
      int H;
      int C;

      IndexPos = 0;
      if (FNumDatabaseManagers != 0)
      {
        C = 0;
        L = 0;
        H = (FNumDatabaseManagers - 1);
        while (L <= H)
        {
          IndexPos = ((L + H) / 2);
          // Integer midpoint; for example L=0 and H=3 give 1.
          C = edblocal.Units.edblocal.CompareDatabaseManagers(FDatabaseManagers[IndexPos], Database);
          if (C != -1)
          {
            if (C == 0)
            {
              result = true;
              break;
            }
            else if (C == 1)
            {
              H = IndexPos - 1;
            }
          }
          else
          {
            L = IndexPos + 1;
          }
        }
        // When the last comparison found the entry before Database, the insertion point is one
        // past it. Example: [A, C] searching D ends at IndexPos 1 with -1, so IndexPos becomes 2,
        // the end of the list.
        if ((C == -1) && (IndexPos < FNumDatabaseManagers))
        {
          IndexPos = IndexPos + 1;
        }
      }
      return result;
    }

    /// <summary>
    /// Removes and frees the cached manager for Database if there is one; unknown databases are
    /// ignored. ObjectRemoved calls this when a database leaves the configuration, and
    /// EndAlterDatabase uses it to drop its temporary manager.
    /// </summary>
    internal void RemoveDatabaseManager(global::edbconfig.TEDBDatabaseContainer Database)
    {
      int IndexPos = 0;

      if (FindDatabaseManager(Database, ref IndexPos))
      {
        TEDBLocalDatabaseManager MyDatabaseManager = FDatabaseManagers[IndexPos];
        object tmp0;
        
        // Shift only when the removed entry is not last. Example: 4 entries and IndexPos 1 move
        // entries 2 and 3 down to 1 and 2, after which slot 3 is cleared.
        if (IndexPos < (FNumDatabaseManagers - 1))
        {
          System.Array.Copy(FDatabaseManagers, IndexPos + 1, FDatabaseManagers, IndexPos, FNumDatabaseManagers - (IndexPos + 1));
        }
        // Clearing the old last slot keeps the unused part of the array free of references to
        // managers.
        FDatabaseManagers[FNumDatabaseManagers - 1] = null;
        FNumDatabaseManagers = FNumDatabaseManagers - 1;
        // The manager is freed only after it has left the array.
        tmp0 = MyDatabaseManager;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        MyDatabaseManager = tmp0 as TEDBLocalDatabaseManager;
      }
    }

    /// <summary>
    /// Grows the array to BlockOffset(Value, 8) entries when that exceeds the current capacity,
    /// copying the existing entries across; it never shrinks, so a smaller request changes nothing.
    /// </summary>
    internal void SetDatabaseManagersCapacity(int Value)
    {
      Value = edbcommon.Units.edbcommon.BlockOffset(Value, 8);
      if (Value > FDatabaseManagersCapacity)
      {
        TEDBLocalSessionManager tmpSelf;

        tmpSelf = this;
        global::edblocal.TEDBLocalDatabaseManager[] tmpDynArray = FDatabaseManagers;
        int tmpNu8_ = Value; if (Value < 0) { tmpNu8_ = 0; }
        global::edblocal.TEDBLocalDatabaseManager[] newItems = new global::edblocal.TEDBLocalDatabaseManager[tmpNu8_];
        if ((Value > 0) && (tmpDynArray != null))
        {
          int n = tmpDynArray.Length;

          if (n > Value)
          {
            n = Value;
          }
          if (n > 0)
          {
            System.Array.Copy(tmpDynArray, newItems, n);
          }
        }
        tmpSelf.FDatabaseManagers = newItems;
        FDatabaseManagersCapacity = Value;
      }
    }

    /// <summary>
    /// Raises the count before ensuring capacity, so after the call index FNumDatabaseManagers - 1
    /// is addressable.
    /// </summary>
    internal void IncNumDatabaseManagers()
    {
      FNumDatabaseManagers = FNumDatabaseManagers + 1;
      SetDatabaseManagersCapacity(FNumDatabaseManagers);
    }

    /// <summary>
    /// Registers the built-in data types on the configuration in a fixed list, each pairing a
    /// DataType code with a SubType. Several types share a DataType and differ only by SubType:
    /// Char, VarChar and GUID share 1, Byte and VarByte share 2, BLOB and CLOB share 3, the year
    /// and month intervals share 13 and the day and time intervals share 14.
    /// LoadMigratorParamsTable relies on these same codes.
    /// </summary>
    internal void LoadConfigDataTypes()
    {
      edbconfig.TEDBConfig Config;
      global::edbconfig.TEDBDataType DataType;

      Config = FConfig;
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Char";
      DataType.Description = "Fixed-length character type";
      DataType.DataType = 1;
      DataType.SubType = 130;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "VarChar";
      DataType.Description = "Variable-length character type";
      DataType.DataType = 1;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "GUID";
      DataType.Description = "GUID type (character)";
      DataType.DataType = 1;
      DataType.SubType = 140;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Byte";
      DataType.Description = "Fixed-length binary type";
      DataType.DataType = 2;
      DataType.SubType = 130;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "VarByte";
      DataType.Description = "Variable-length binary type";
      DataType.DataType = 2;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "BLOB";
      DataType.Description = "Large variable-length binary object type";
      DataType.DataType = 3;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "CLOB";
      DataType.Description = "Large variable-length character object type";
      DataType.DataType = 3;
      DataType.SubType = 150;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Boolean";
      DataType.Description = "Boolean type";
      DataType.DataType = 4;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "SmallInt";
      DataType.Description = "Signed 16-bit integer type";
      DataType.DataType = 5;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Integer";
      DataType.Description = "Signed 32-bit integer type";
      DataType.DataType = 6;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "BigInt";
      DataType.Description = "Signed 64-bit integer type";
      DataType.DataType = 7;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Float";
      DataType.Description = "Double-precision floating point type";
      DataType.DataType = 8;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Decimal";
      DataType.Description = "Fixed-point numeric type with a maximum scale of 4";
      DataType.DataType = 9;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Date";
      DataType.Description = "Date type";
      DataType.DataType = 10;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Time";
      DataType.Description = "Time type";
      DataType.DataType = 11;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Timestamp";
      DataType.Description = "Date and time type";
      DataType.DataType = 12;
      DataType.SubType = 0;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Year";
      DataType.Description = "Interval between two dates in years";
      DataType.DataType = 13;
      DataType.SubType = 4;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Year To Month";
      DataType.Description = "Interval between two dates in years and months";
      DataType.DataType = 13;
      DataType.SubType = 6;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Month";
      DataType.Description = "Interval between two dates in months";
      DataType.DataType = 13;
      DataType.SubType = 2;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Day";
      DataType.Description = "Interval between two dates in days";
      DataType.DataType = 14;
      DataType.SubType = 128;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Day To Hour";
      DataType.Description = "Interval between two dates in days and hours";
      DataType.DataType = 14;
      DataType.SubType = 192;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Day To Minute";
      DataType.Description = "Interval between two dates in days, hours, and minutes";
      DataType.DataType = 14;
      DataType.SubType = 224;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Day To Second";
      DataType.Description = "Interval between two dates in days, hours, minutes, and seconds";
      DataType.DataType = 14;
      DataType.SubType = 240;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Day To MSecond";
      DataType.Description = "Interval between two dates in days, hours, minutes, seconds, and milliseconds";
      DataType.DataType = 14;
      DataType.SubType = 248;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Hour";
      DataType.Description = "Interval between two dates and/or times in hours";
      DataType.DataType = 14;
      DataType.SubType = 64;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Hour To Minute";
      DataType.Description = "Interval between two dates and/or times in hours and minutes";
      DataType.DataType = 14;
      DataType.SubType = 96;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Hour To Second";
      DataType.Description = "Interval between two dates and/or times in hours, minutes, and seconds";
      DataType.DataType = 14;
      DataType.SubType = 112;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Hour To MSecond";
      DataType.Description = "Interval between two dates and/or times in hours, minutes, seconds, and milliseconds";
      DataType.DataType = 14;
      DataType.SubType = 120;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Minute";
      DataType.Description = "Interval between two dates and/or times in minutes";
      DataType.DataType = 14;
      DataType.SubType = 32;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Minute To Second";
      DataType.Description = "Interval between two dates and/or times in minutes and seconds";
      DataType.DataType = 14;
      DataType.SubType = 48;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Minute To MSecond";
      DataType.Description = "Interval between two dates and/or times in minutes, seconds, and milliseconds";
      DataType.DataType = 14;
      DataType.SubType = 56;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Second";
      DataType.Description = "Interval between two dates and/or times in seconds";
      DataType.DataType = 14;
      DataType.SubType = 16;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval Second To MSecond";
      DataType.Description = "Interval between two dates and/or times in seconds and milliseconds";
      DataType.DataType = 14;
      DataType.SubType = 24;
      Config.DataTypes.Add(DataType);
      DataType = (Config.DataTypes.GetNewObject() as edbconfig.TEDBDataType);
      DataType.Name = "Interval MSecond";
      DataType.Description = "Interval between two dates and/or times in milliseconds";
      DataType.DataType = 14;
      DataType.SubType = 8;
      Config.DataTypes.Add(DataType);
    }

    /// <summary>
    /// Adds one collation per locale known to the engine environment, taking its ID, its short name
    /// as Name and its full name as Description. With no locales nothing is added.
    /// </summary>
    internal void LoadConfigCollations()
    {
      edbconfig.TEDBCollation tmpCollation;
      int i;
      global::edbenv.TEDBEnvironment tmp0;
      int tmpNu0_;
      int tmpNu1_;

      tmp0 = FEngineManager.Environment;
      for (tmpNu0_ = 0, tmpNu1_ = ((tmp0.NumLocales - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
      {
        tmpCollation = (FConfig.Collations.GetNewObject() as edbconfig.TEDBCollation);
        tmpCollation.ID = tmp0.Locales[i].ID;
        tmpCollation.Name = tmp0.Locales[i].ShortName;
        tmpCollation.Description = tmp0.Locales[i].Name;
        FConfig.Collations.Add(tmpCollation);
      }
    }

    /// <summary>
    /// Scans the configuration folder for .dll files and registers each as a module: Name is the
    /// file name without .dll, Description and Version come from the file's version information,
    /// and ModuleName keeps the file name. Only modules whose ModuleType is non-zero are kept; the
    /// rest are freed. The version reader and the name list are freed in finally blocks even when a
    /// file fails.
    /// </summary>
    internal void LoadConfigModules()
    {
      int i;
      global::edbconfig.TEDBConfig tmpConfig;
      int tmpNu0_;
      int tmpNu1_;
      edbconfig.TEDBModule tmpModule;
      global::edbversion.TEDBVersionInfo tmpVersionInfo;
      Borland.Delphi.AnsiString tmpModuleFileName;
      edbstring.TEDBStringsList tmpModuleList = new edbstring.TEDBStringsList();
      object tmp0; object tmp1; object tmp2;

      try
      {
        FConfigFileManager.GetFileNames(edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FConfig.Path) + "*" + ".dll", true, tmpModuleList);
        for (tmpNu0_ = 0, tmpNu1_ = ((tmpModuleList.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
        {
          tmpModuleFileName = default(Borland.Delphi.AnsiString);
          tmpModuleFileName.Data = Borland.Delphi.Units.System.alw(edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FConfig.Path) + tmpModuleList.Strings[i]);
          tmpVersionInfo = new edbversion.TEDBVersionInfo(tmpModuleFileName);
          try
          {
            tmpConfig = FConfig;
            tmpModule = new edbconfig.TEDBModule(tmpConfig);
            tmpModule.Name = edbfilemgr.Units.edbfilemgr.ExtractFileRoot(tmpModuleList.Strings[i], ".dll");
            tmpModule.Description = Borland.Delphi.Units.System.alx(tmpVersionInfo.FileDescription.Data);
            tmpModule.Version = Borland.Delphi.Units.System.alx(tmpVersionInfo.FileVersion.Data);
            tmpModule.ModuleName = tmpModuleList.Strings[i];
            if (tmpModule.ModuleType != 0)
            {
              tmpConfig.Modules.Add(tmpModule);
            }
            else
            {
              tmp1 = tmpModule;
              edbcommon.Units.edbcommon.FreeAndNil(ref tmp1);
              tmpModule = tmp1 as edbconfig.TEDBModule;
            }
          }
          finally
          {
            tmp0 = tmpVersionInfo;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
            tmpVersionInfo = tmp0 as global::edbversion.TEDBVersionInfo;
          }
        }
      }
      finally
      {
        tmp2 = tmpModuleList;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp2);
        tmpModuleList = tmp2 as edbstring.TEDBStringsList;
      }
    }

    /// <summary>
    /// Adds one read-only system table to the configuration database's default schema inside a
    /// catalog update. LoadTableClass names it and builds its columns; LoadTableMethod is stored
    /// for LoadConfigTable to fill it. AdminOnly skips granting privilege 0 to the public role, and
    /// AlwaysLoad is stored on the table. On failure the table is freed and the catalog update
    /// cancelled.
    /// </summary>
    internal void CreateConfigTable(edbconfig.TEDBConfigObjects.dv LoadTableClass, edbconfig.TEDBLoadTableMethod LoadTableMethod, [DefaultParameterValue(false)] bool AdminOnly, [DefaultParameterValue(false)] bool AlwaysLoad)
    {
      global::edbconfig.TEDBBaseTable Table;
      TEDBLocalDatabaseManager ConfigTableDBManager;

      ConfigTableDBManager = FConfigDatabaseManager;
      // The catalog update opened here ends with EndUpdate on success or CancelUpdate on failure.
      ConfigTableDBManager.CatalogManager.BeginUpdate();
      Table = null;
      try
      {
        Table = (ConfigTableDBManager.Catalog.DefaultSchema.Tables.GetNewObject() as edbconfig.TEDBBaseTable);
        // System object, read-only, with an internal name equal to its visible name.
        Table.SystemObject = true;
        Table.ReadOnly = true;
        Table.Name = LoadTableClass.GetTableName();
        Table.InternalName = Table.Name;
        // Each system table gets a fresh virtual-table lock slot from its catalog.
        Table.LockSlot = Table.Catalog.GetNewVirtualTableLockSlot();
        // System columns, the system constraint and default privileges are set up before
        // BuildTable adds the class-specific columns.
        Table.CreateSystemColumns();
        Table.CreateSystemConstraint();
        Table.GrantDefaultPrivileges();
        if (!AdminOnly)
        {
          Table.GrantPrivilege(FConfig.SystemUser, FConfig.PublicRole, 0);
        }
        LoadTableClass.BuildTable(ConfigTableDBManager.Catalog, Table);
        // LoadConfigTable later calls TableLoadMethod to fill the table; TableLoadClass stays
        // attached to the table.
        Table.TableLoadMethod = LoadTableMethod;
        Table.TableLoadClass = LoadTableClass;
        Table.AlwaysLoadTable = AlwaysLoad;
        ConfigTableDBManager.Catalog.DefaultSchema.Tables.Add(Table);
        ConfigTableDBManager.CatalogManager.EndUpdate();
      }
      catch (Exception E)
      {
        object tmp0;

        Borland.Delphi.Units.System.ahy = E;
        tmp0 = Table;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        Table = tmp0 as edbconfig.TEDBBaseTable;
        ConfigTableDBManager.CatalogManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Creates the system tables while FCreatingConfigDatabase keeps LoadConfigTable from filling
    /// them. The work runs as the system user on a temporarily writable configuration database; the
    /// finally blocks restore read-only mode, pop the user and clear the flag in reverse order.
    /// Open calls this right after OpenConfigDatabase.
    /// </summary>
    internal void CreateConfigDatabase()
    {
      FCreatingConfigDatabase = true;
      try
      {
        PushCurrentUser();
        FCurrentUser = FConfig.SystemUser;
        try
        {
          global::edblocal.TEDBLocalDatabaseManager tmpDatabaseManager;

          tmpDatabaseManager = FConfigDatabaseManager;
          // The configuration database is writable only inside this bracket.
          tmpDatabaseManager.Database.ReadOnly = false;
          try
          {
            CreateConfigTable(global::edbconfig.TEDBDataTypes.dy.wk, new edbconfig.TEDBLoadTableMethod(LoadDataTypesTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBCollations.hd.zp, new edbconfig.TEDBLoadTableMethod(LoadCollationsTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBModules.gf.yr, new edbconfig.TEDBLoadTableMethod(LoadModulesTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBTextFilters.gs.ze, new edbconfig.TEDBLoadTableMethod(LoadTextFiltersTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBWordGenerators.gq.zc, new edbconfig.TEDBLoadTableMethod(LoadWordGeneratorsTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBMigrators.hl.zx, new edbconfig.TEDBLoadTableMethod(LoadMigratorsTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBMigratorParams.jo.abx, new edbconfig.TEDBLoadTableMethod(LoadMigratorParamsTable), false, false);
            // Log events, server sessions, server session locks and jobs are admin-only tables;
            // log events, backups, server sessions and server session locks are marked to always
            // load.
            CreateConfigTable(global::edbconfig.TEDBLogEvents.jq.abz, new edbconfig.TEDBLoadTableMethod(LoadLogEventsTable), true, true);
            CreateConfigTable(global::edbconfig.TEDBBackups.jr.aca, new edbconfig.TEDBLoadTableMethod(LoadBackupsTable), false, true);
            CreateConfigTable(global::edbconfig.TEDBServerSessions.js.acb, new edbconfig.TEDBLoadTableMethod(LoadServerSessionsTable), true, true);
            CreateConfigTable(global::edbconfig.TEDBServerSessionLocks.jt.acc, new edbconfig.TEDBLoadTableMethod(LoadServerSessionLocksTable), true, true);
            CreateConfigTable(global::edbconfig.TEDBUsers.ha.zm, new edbconfig.TEDBLoadTableMethod(LoadUsersTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBRoles.hb.zn, new edbconfig.TEDBLoadTableMethod(LoadRolesTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBUserRoles.ef.wr, new edbconfig.TEDBLoadTableMethod(LoadUserRolesTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBDatabaseContainers.gy.zk, new edbconfig.TEDBLoadTableMethod(LoadDatabasesTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBDatabasePrivileges.jp.aby, new edbconfig.TEDBLoadTableMethod(LoadDatabasePrivilegesTable), false, false);
            CreateConfigTable(global::edbconfig.TEDBJobs.hh.zt, new edbconfig.TEDBLoadTableMethod(LoadJobsTable), true, false);
          }
          finally
          {
            // Restored even when creating a table fails, so the configuration database is
            // read-only again.
            tmpDatabaseManager.Database.ReadOnly = true;
          }
        }
        finally
        {
          PopCurrentUser();
        }
      }
      finally
      {
        FCreatingConfigDatabase = false;
      }
    }

    /// <summary>
    /// Removal counterpart of CreateConfigDatabase: as the system user and with the database
    /// temporarily writable, it calls Drop(false) on its manager. Close calls it after
    /// CloseConfigDatabase.
    /// </summary>
    internal void DropConfigDatabase()
    {
      FDroppingConfigDatabase = true;
      try
      {
        PushCurrentUser();
        FCurrentUser = FConfig.SystemUser;
        try
        {
          global::edblocal.TEDBLocalDatabaseManager tmpDatabaseManager;

          tmpDatabaseManager = FConfigDatabaseManager;
          tmpDatabaseManager.Database.ReadOnly = false;
          try
          {
            tmpDatabaseManager.Drop(false);
          }
          finally
          {
            tmpDatabaseManager.Database.ReadOnly = true;
          }
        }
        finally
        {
          PopCurrentUser();
        }
      }
      finally
      {
        FDroppingConfigDatabase = false;
      }
    }

    /// <summary>
    /// Gets or creates the manager for the configuration database and opens it with a shared lock;
    /// Open sets the database's path just before this call.
    /// </summary>
    internal void OpenConfigDatabase()
    {
      FConfigDatabaseManager = GetDatabaseManager(FConfig.ConfigDatabase);
      FConfigDatabaseManager.Open(edbconfig.TEDBLockType.ltShared);
    }

    /// <summary>
    /// Closes the configuration database manager with true, whereas the other Close calls on
    /// database managers in this class pass false.
    /// </summary>
    internal void CloseConfigDatabase()
    {
      FConfigDatabaseManager.Close(true);
    }

    /// <summary>
    /// Refills one system table. It returns at once while the tables are being created or another
    /// table is being filled. Otherwise it pushes the caller, becomes the system user, points
    /// FConfigTableManager at the target and, in one batch update, empties the table and runs its
    /// TableLoadMethod. The caller's user is restored and the guard cleared in every case.
    /// </summary>
    internal void LoadConfigTable(edblocal.TEDBTableManager TableManagerToUse)
    {
      if ((FCreatingConfigDatabase) || (FPopulatingConfigDatabase))
      {
        return;
      }
      FPopulatingConfigDatabase = true;
      // After this push LastCurrentUser is the calling user, which the Load*Table methods use to
      // filter what they write.
      PushCurrentUser();
      FCurrentUser = FConfig.SystemUser;
      try
      {
        FConfigTableManager = TableManagerToUse;
        edblocal.TEDBTableManager tmpTableManager = FConfigTableManager;
        // BeginBatchUpdate pairs with EndBatchUpdate on success and AbortBatchUpdate on failure.
        tmpTableManager.BeginBatchUpdate();
        try
        {
          // Existing rows are removed first, so every load rebuilds the table from the current
          // configuration.
          tmpTableManager.Empty();
          tmpTableManager.Table.TableLoadMethod();
          tmpTableManager.EndBatchUpdate();
          // Marked loaded only after the batch is committed; ConfigChanged and SetBackupsPath
          // clear this again.
          tmpTableManager.Table.TableLoaded = true;
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          tmpTableManager.AbortBatchUpdate();
          throw;
        }
      }
      finally
      {
        PopCurrentUser();
        FPopulatingConfigDatabase = false;
      }
    }

    /// <summary>
    /// Writes one row per configured data type: column 1 holds the name and column 2 the
    /// description when it is non-empty. One row object is reinitialized for each insert and freed
    /// at the end.
    /// </summary>
    internal void LoadDataTypesTable()
    {
      edbconfig.TEDBDataType DataType;
      int i;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      // The row buffer comes from the target table manager, so its values match that table's
      // columns.
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      global::edbconfig.TEDBConfig tmpConfig;
      int tmpNu0_;
      int tmpNu1_;
      object tmp0;

      try
      {
        tmpConfig = FConfig;
        for (tmpNu0_ = 0, tmpNu1_ = ((tmpConfig.DataTypes.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
        {
          DataType = tmpConfig.DataTypes[i];
          tmpRow.Initialize();
          tmpRow.Values.Items[1].AsString = DataType.Name;
          // An empty description leaves column 2 as Initialize left it rather than storing an
          // empty string.
          if (!string.IsNullOrEmpty(DataType.Description))
          {
            tmpRow.Values.Items[2].AsString = DataType.Description;
          }
          // The three integers passed by reference are scratch outputs of Insert and are not read
          // afterwards.
          tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Same pattern for collations: name in column 1 and optional description in column 2.
    /// </summary>
    internal void LoadCollationsTable()
    {
      edbconfig.TEDBCollation Collation;
      int i;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      global::edbconfig.TEDBConfig tmpConfig;
      int tmpNu0_;
      int tmpNu1_;
      object tmp0;

      try
      {
        tmpConfig = FConfig;
        for (tmpNu0_ = 0, tmpNu1_ = ((tmpConfig.Collations.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
        {
          Collation = tmpConfig.Collations[i];
          tmpRow.Initialize();
          tmpRow.Values.Items[1].AsString = Collation.Name;
          if (!string.IsNullOrEmpty(Collation.Description))
          {
            tmpRow.Values.Items[2].AsString = Collation.Description;
          }
          tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Module rows add the version in column 3, the module file name in column 4 and the module
    /// type name in column 5.
    /// </summary>
    internal void LoadModulesTable()
    {
      edbconfig.TEDBModule Module;
      int i;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      global::edbconfig.TEDBConfig tmpConfig;
      int tmpNu0_;
      int tmpNu1_;
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      object tmp0;

      try
      {
        tmpConfig = FConfig;
        for (tmpNu0_ = 0, tmpNu1_ = ((tmpConfig.Modules.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
        {
          Module = tmpConfig.Modules[i];
          tmpRow.Initialize();
          tmpRow.Values.Items[1].AsString = Module.Name;
          if (!string.IsNullOrEmpty(Module.Description))
          {
            tmpRow.Values.Items[2].AsString = Module.Description;
          }
          tmpRow.Values.Items[3].AsString = tmpConfig.Modules[i].Version;
          tmpRow.Values.Items[4].AsString = Module.ModuleName;
          tmpRow.Values.Items[5].AsString = Module.ModuleTypeName;
          tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Text filter rows add the filter type in column 3 and the module name in column 4.
    /// </summary>
    internal void LoadTextFiltersTable()
    {
      edbconfig.TEDBTextFilter TextFilter;
      int i;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      global::edbconfig.TEDBConfig tmpConfig;
      int tmpNu0_;
      int tmpNu1_;
      object tmp0;

      try
      {
        tmpConfig = FConfig;
        for (tmpNu0_ = 0, tmpNu1_ = ((tmpConfig.TextFilters.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
        {
          TextFilter = tmpConfig.TextFilters[i];
          tmpRow.Initialize();
          tmpRow.Values.Items[1].AsString = TextFilter.Name;
          if (!string.IsNullOrEmpty(TextFilter.Description))
          {
            tmpRow.Values.Items[2].AsString = TextFilter.Description;
          }
          tmpRow.Values.Items[3].AsString = TextFilter.FilterType;
          tmpRow.Values.Items[4].AsString = TextFilter.ModuleName;
          tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Word generator rows carry a module name in column 3 only for generators that are not system
    /// objects.
    /// </summary>
    internal void LoadWordGeneratorsTable()
    {
      global::edbconfig.TEDBWordGenerator WordGenerator;
      int i;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      global::edbconfig.TEDBConfig tmpConfig;
      int tmpNu0_;
      int tmpNu1_;
      object tmp0;

      try
      {
        tmpConfig = FConfig;
        for (tmpNu0_ = 0, tmpNu1_ = ((tmpConfig.WordGenerators.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
        {
          WordGenerator = tmpConfig.WordGenerators[i];
          tmpRow.Initialize();
          tmpRow.Values.Items[1].AsString = WordGenerator.Name;
          if (!string.IsNullOrEmpty(WordGenerator.Description))
          {
            tmpRow.Values.Items[2].AsString = WordGenerator.Description;
          }
          if (!WordGenerator.SystemObject)
          {
            tmpRow.Values.Items[3].AsString = WordGenerator.ModuleName;
          }
          tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Migrator rows carry a module name in column 3 only for migrators that are not system
    /// objects.
    /// </summary>
    internal void LoadMigratorsTable()
    {
      global::edbconfig.TEDBMigrator Migrator;
      int i;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      global::edbconfig.TEDBConfig tmpConfig;
      int tmpNu0_;
      int tmpNu1_;
      object tmp0;

      try
      {
        tmpConfig = FConfig;
        for (tmpNu0_ = 0, tmpNu1_ = ((tmpConfig.Migrators.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
        {
          Migrator = tmpConfig.Migrators[i];
          tmpRow.Initialize();
          tmpRow.Values.Items[1].AsString = Migrator.Name;
          if (!string.IsNullOrEmpty(Migrator.Description))
          {
            tmpRow.Values.Items[2].AsString = Migrator.Description;
          }
          if (!Migrator.SystemObject)
          {
            tmpRow.Values.Items[3].AsString = Migrator.ModuleName;
          }
          tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// One row per parameter of every migrator: migrator name, parameter name, direction text and
    /// data type text, then type-specific columns. GetParams(false) is called on each migrator
    /// first so its ParamValues are filled.
    /// </summary>
    internal void LoadMigratorParamsTable()
    {
      edbparam.TEDBParamValue ParamValue;
      int i;
      int j;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      global::edbconfig.TEDBConfig tmpConfig;
      int tmpNu0_;
      int tmpNu1_;
      int tmpNu2_;
      int tmpNu3_;
      global::edbconfig.TEDBMigrator tmpMigrator;
      object tmp0;

      try
      {
        tmpConfig = FConfig;
        for (tmpNu0_ = 0, tmpNu1_ = ((tmpConfig.Migrators.Count - 1)), j = tmpNu0_; j <= tmpNu1_; j += 1)
        {
          tmpMigrator = tmpConfig.Migrators[j];
          tmpMigrator.GetParams(false);
          for (tmpNu2_ = 0, tmpNu3_ = ((tmpMigrator.ParamValues.Count - 1)), i = tmpNu2_; i <= tmpNu3_; i += 1)
          {
            ParamValue = tmpMigrator.ParamValues.Items[i] as edbparam.TEDBParamValue;
            tmpRow.Initialize();
            tmpRow.Values.Items[1].AsString = tmpConfig.Migrators[j].Name;
            tmpRow.Values.Items[2].AsString = ParamValue.Name;
            // ParamType 0 to 3 map to Unknown, In, Out and InOut; any other value leaves column 3
            // unset.
            switch (ParamValue.ParamType)
            {
              case 0: tmpRow.Values.Items[3].AsString = "Unknown"; break;
              case 1: tmpRow.Values.Items[3].AsString = "In"; break;
              case 2: tmpRow.Values.Items[3].AsString = "Out"; break;
              case 3: tmpRow.Values.Items[3].AsString = "InOut"; break;
            }
            tmpRow.Values.Items[4].AsString = edbtypefunc.Units.edbtypefunc.DataTypeToString(ParamValue.DataType, ParamValue.SubType);
            // Type-specific columns, using the codes registered in LoadConfigDataTypes:
            // Char/VarChar/GUID and Byte/VarByte (1, 2) get the length in column 6, with a
            // collation name in column 5 for the character types only; CLOB (3 with SubType 150)
            // gets a collation; SmallInt, Integer and BigInt (5 to 7) get the scale in column 8;
            // Float (8) gets 16 and Decimal (9) gets 19 in column 7, Decimal also its scale.
            if ((ParamValue.DataType >= 1) && (ParamValue.DataType < 3))
            {
              if (ParamValue.DataType == 1)
              {
                tmpRow.Values.Items[5].AsString = GetCollationName(ParamValue.Collation);
              }
              tmpRow.Values.Items[6].AsInteger = ParamValue.Length;
            }
            else if ((ParamValue.DataType == 3) && (ParamValue.SubType == 150))
            {
              tmpRow.Values.Items[5].AsString = GetCollationName(ParamValue.Collation);
            }
            else if ((ParamValue.DataType >= 5) && (ParamValue.DataType < 8))
            {
              tmpRow.Values.Items[8].AsInteger = ParamValue.Scale;
            }
            else if (ParamValue.DataType == 8)
            {
              tmpRow.Values.Items[7].AsInteger = 16;
            }
            else if (ParamValue.DataType == 9)
            {
              tmpRow.Values.Items[7].AsInteger = 19;
              tmpRow.Values.Items[8].AsInteger = ParamValue.Scale;
            }
            // The parameter's current value is stored as text in column 9.
            tmpRow.Values.Items[9].AsString = ParamValue.AsString;
            tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
          }
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Copies every stored log event into rows, reading between BeginRead and EndRead on the log
    /// manager. First and Next fill the shared FEvent buffer in place, so Event is only another
    /// name for it. Error code and message (columns 3 and 4) are written only for category 2
    /// events, and optional text columns stay unset when empty.
    /// </summary>
    internal void LoadLogEventsTable()
    {
      global::edblogmgr.TEDBLogEvent Event;
      global::edblogmgr.TEDBLogManager LogManager;
      bool Found;

      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      object tmp0;

      try
      {
        LogManager = FLogManager;
        LogManager.BeginRead();
        try
        {
          // With no stored events First returns false and no rows are written.
          if (LogManager.First(FEvent))
          {
            Found = true;
            while (Found)
            {
              Event = FEvent;
              tmpRow.Initialize();
              tmpRow.Values.Items[1].AsString = Event.CategoryName;
              tmpRow.Values.Items[2].AsString = Event.FunctionName;
              if (Event.Category == 2)
              {
                tmpRow.Values.Items[3].AsInteger = Event.ErrorCode;
                tmpRow.Values.Items[4].AsString = Event.ErrorMsg;
              }
              tmpRow.Values.Items[5].AsTimeStamp = Event.DateTime;
              tmpRow.Values.Items[6].AsCurrency = FEvent.Version;
              tmpRow.Values.Items[7].AsInteger = Event.Build;
              tmpRow.Values.Items[8].AsString = Event.ProductType;
              if (!string.IsNullOrEmpty(Event.UserName))
              {
                tmpRow.Values.Items[9].AsString = Event.UserName;
              }
              tmpRow.Values.Items[10].AsString = Event.ProcessName;
              tmpRow.Values.Items[11].AsInteger = Event.ThreadID;
              tmpRow.Values.Items[12].AsInteger = Event.SessionID;
              if (!string.IsNullOrEmpty(Event.SessionName))
              {
                tmpRow.Values.Items[13].AsString = Event.SessionName;
              }
              if (!string.IsNullOrEmpty(Event.SessionDescription))
              {
                tmpRow.Values.Items[14].AsString = Event.SessionDescription;
              }
              if (!string.IsNullOrEmpty(Event.Address))
              {
                tmpRow.Values.Items[15].AsString = Event.Address;
              }
              tmpRow.Values.Items[16].AsBoolean = Event.Encrypted;
              tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
              // Next refills FEvent; the loop ends when it returns false.
              Found = LogManager.Next(FEvent);
            }
          }
        }
        finally
        {
          LogManager.EndRead();
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Reads the header of one backup file into FBackup and returns true, or returns false when the
    /// header is shorter than its length prefix or its signature digest differs from the settings'
    /// digest. The header holds the digest, description, database name and path, creation time,
    /// creator, compression level, catalog flag, an offset to the table list, the table count and
    /// per-table entries. Early returns still free the digest, memory stream and file stream
    /// through the finally blocks.
    /// </summary>
    internal bool AssignBackup(string BackupName)
    {
      int Len = 0;
      string TableName = null;
      int i;
      int j;
      long TableLength;
      global::edbfilemgr.TEDBFileStream FileStream;
      global::edbcommon.TEDBMemoryStream MemoryStream;
      global::edbcommon.TEDBDigest SignatureDigest;
      bool result = false;
      object tmp4;
      object tmp9;
      object tmp10;
      TEDBBackup tmpSelf;
      string[] tmpDynArray;
      int tmpNu1_;
      int tmpNu8_;
      int tmpNu9_;
      int tmpNu10_;

      FileStream = FConfigFileManager.OpenFile(edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FBackupsPath) + edbfilemgr.Units.edbfilemgr.EnsureFileExt(BackupName, "", FSettings.BackupExtension), true, true, false);
      try
      {
        MemoryStream = new global::edbcommon.TEDBMemoryStream();
        try
        {
          MemoryStream.Position = 0;
          // The length prefix at the start of the file gives the header size to copy into memory.
          FileStream.ReadInteger(ref Len);
          MemoryStream.Size = Len;
          // A short read makes the method return false instead of throwing.
          if (MemoryStream.CopyFromStream(FileStream, Len) != Len)
          {
            return result;
          }
          MemoryStream.Position = 0;
          // The digest at the start of the header must equal FSettings.SignatureDigest; any other
          // file is rejected.
          SignatureDigest = new edbcommon.TEDBDigest();
          try
          {
            SignatureDigest.Load(MemoryStream);
            if (!SignatureDigest.Compare(FSettings.SignatureDigest))
            {
              return result;
            }
          }
          finally
          {
            tmp4 = SignatureDigest;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmp4);
            SignatureDigest = tmp4 as edbcommon.TEDBDigest;
          }
          FBackup.FName = BackupName;
          // FSize is the size of the whole file, not of the header.
          FBackup.FSize = FileStream.Size;
          MemoryStream.ReadString(ref FBackup.FDescription, false);
          MemoryStream.ReadString(ref FBackup.FDatabaseName, false);
          MemoryStream.ReadString(ref FBackup.FDatabasePath, false);
          FBackup.FCreatedOn = MemoryStream.ReadLargeInt();
          MemoryStream.ReadString(ref FBackup.FCreatedBy, false);
          FBackup.FCompressionLevel = MemoryStream.ReadInteger();
          FBackup.FIncludesCatalog = MemoryStream.ReadBoolean();
          // The header stores the offset of the table list; seeking there skips whatever lies
          // between the catalog flag and the list.
          i = MemoryStream.ReadInteger();
          MemoryStream.Seek(i, edbcommon.TEDBStreamOrigin.soFromBeginning);
          FBackup.FNumTables = MemoryStream.ReadInteger();
          // FTables is resized to FNumTables, keeping earlier strings up to the new length; a
          // negative count gives an empty array.
          tmpSelf = FBackup;
          tmpDynArray = FBackup.FTables;
          tmpNu1_ = FBackup.FNumTables;
          tmpNu8_ = tmpNu1_; if (tmpNu1_ < 0) { tmpNu8_ = 0; }
          string[] newItems = new string[tmpNu8_];
          if ((tmpNu1_ > 0) && (tmpDynArray != null))
          {
            int n = tmpDynArray.Length;

            if (n > tmpNu1_)
            {
              n = tmpNu1_;
            }
            if (n > 0)
            {
              System.Array.Copy(tmpDynArray, newItems, n);
            }
          }
          tmpSelf.FTables = newItems;
          for (tmpNu9_ = 0, tmpNu10_ = ((FBackup.FNumTables - 1)), j = tmpNu9_; j <= tmpNu10_; j += 1)
          {
            // Per table a name, an integer, a large integer and the table length are read; only
            // name and length are kept, joined by a tab, so table Orders of length 4096 becomes
            // "Orders", a tab, then "4096".
            MemoryStream.ReadString(ref TableName, false);
            MemoryStream.ReadInteger();
            MemoryStream.ReadLargeInt();
            TableLength = MemoryStream.ReadLargeInt();
            FBackup.FTables[j] = TableName + "\t" + edbstring.Units.edbstring.IntToString(TableLength);
          }
          result = true;
        }
        finally
        {
          tmp9 = MemoryStream;
          edbcommon.Units.edbcommon.FreeAndNil(ref tmp9);
          MemoryStream = tmp9 as edbcommon.TEDBMemoryStream;
        }
      }
      finally
      {
        tmp10 = FileStream;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp10);
        FileStream = tmp10 as global::edbfilemgr.TEDBFileStream;
      }
      return result;
    }

    /// <summary>
    /// Lists backup files under FBackupsPath and inserts one row per file that AssignBackup
    /// accepts; files failing its length or signature checks are skipped without error. With an
    /// empty FBackupsPath no rows are written. The tables column joins the tab-separated entries
    /// through StringsArrayToString.
    /// </summary>
    internal void LoadBackupsTable()
    {
      TEDBBackup Backup;
      int i;
      global::edbstring.TEDBStringsList Backups = new global::edbstring.TEDBStringsList();
      object tmp2;
      
      try
      {
        TEDBTableManager tmpTableManager = FConfigTableManager;
        TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
        int tmpL = 0;
        int tmpL1 = 0;
        int tmpL2 = 0;
        int tmpNu0_;
        int tmpNu1_;
        object tmp1;

        try
        {
          if (!string.IsNullOrEmpty(FBackupsPath))
          {
            FConfigFileManager.GetFileNames(edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FBackupsPath) + "*" + FSettings.BackupExtension, false, Backups);
            for (tmpNu0_ = 0, tmpNu1_ = ((Backups.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
            {
              if (AssignBackup(Backups.Strings[i]))
              {
                Backup = FBackup;
                tmpRow.Initialize();
                tmpRow.Values.Items[1].AsString = Backup.Name;
                if (!string.IsNullOrEmpty(Backup.Description))
                {
                  tmpRow.Values.Items[2].AsString = Backup.Description;
                }
                tmpRow.Values.Items[3].AsString = Backup.DatabaseName;
                if (!string.IsNullOrEmpty(Backup.DatabasePath))
                {
                  tmpRow.Values.Items[4].AsString = Backup.DatabasePath;
                }
                tmpRow.Values.Items[5].AsTimeStamp = Backup.CreatedOn;
                tmpRow.Values.Items[6].AsString = Backup.CreatedBy;
                tmpRow.Values.Items[7].AsInteger = Backup.CompressionLevel;
                tmpRow.Values.Items[8].AsLargeInt = Backup.Size;
                tmpRow.Values.Items[9].AsBoolean = Backup.IncludesCatalog;
                tmpRow.Values.Items[10].AsInteger = Backup.NumTables;
                tmpRow.Values.Items[11].AsString = edbstring.Units.edbstring.StringsArrayToString(Backup.Tables, Backup.NumTables);
                tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
              }
            }
          }
        }
        finally
        {
          tmp1 = tmpRow;
          edbcommon.Units.edbcommon.FreeAndNil(ref tmp1);
          tmpRow = tmp1 as TEDBRowsetRow;
        }
      }
      finally
      {
        tmp2 = Backups;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp2);
        Backups = tmp2 as edbstring.TEDBStringsList;
      }
    }

    /// <summary>
    /// Lists server sessions only when the engine manager is a TEDBServerEngineManager; otherwise
    /// the table stays empty. The engine is locked while its session list is walked and unlocked in
    /// a finally block, and session managers of other types in the list are skipped.
    /// </summary>
    internal void LoadServerSessionsTable()
    {
      edbserver.TEDBServerSessionManager ServerSessionManager;
      int i;
      edbserver.TEDBServerEngineManager ServerEngineManager;

      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      int tmpNu0_;
      int tmpNu1_;
      object tmp0;

      try
      {
        if (FEngineManager is edbserver.TEDBServerEngineManager)
        {
          ServerEngineManager = (FEngineManager as edbserver.TEDBServerEngineManager);
          ServerEngineManager.LockEngine();
          try
          {
            for (tmpNu0_ = 0, tmpNu1_ = ((ServerEngineManager.NumSessionManagers - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
            {
              if (ServerEngineManager.SessionManagers[i] is edbserver.TEDBServerSessionManager)
              {
                ServerSessionManager = (ServerEngineManager.SessionManagers[i] as edbserver.TEDBServerSessionManager);
                tmpRow.Initialize();
                tmpRow.Values.Items[1].AsInteger = ServerEngineManager.SessionManagers[i].ID;
                tmpRow.Values.Items[2].AsString = ServerSessionManager.Name;
                if (!string.IsNullOrEmpty(ServerSessionManager.Description))
                {
                  tmpRow.Values.Items[3].AsString = ServerSessionManager.Description;
                }
                tmpRow.Values.Items[4].AsTimeStamp = ServerSessionManager.Created;
                tmpRow.Values.Items[5].AsTimeStamp = ServerSessionManager.LastConnected;
                tmpRow.Values.Items[6].AsBoolean = ServerSessionManager.Connected;
                tmpRow.Values.Items[7].AsBoolean = ServerSessionManager.Encrypted;
                tmpRow.Values.Items[8].AsString = ServerSessionManager.Address;
                // The user name goes through GetCurrentUserName, so a session that is temporarily
                // running as the system user still reports its real user; an empty name leaves
                // column 9 unset.
                if (!string.IsNullOrEmpty(((TEDBLocalSessionManager)(ServerSessionManager)).GetCurrentUserName()))
                {
                  tmpRow.Values.Items[9].AsString = ((TEDBLocalSessionManager)(ServerSessionManager)).GetCurrentUserName();
                }
                tmpRow.Values.Items[10].AsString = ServerSessionManager.ProcessName;
                tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
              }
            }
          }
          finally
          {
            ServerEngineManager.UnlockEngine();
          }
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// For each server session, GetLocks fills that session's lock list and FreeLocks empties it in
    /// a finally block, so the lists do not outlive this call. Lock types 1 to 4 map to Shared,
    /// Exclusive, Transaction and Row; only row locks fill column 7 with the locked number.
    /// </summary>
    internal void LoadServerSessionLocksTable()
    {
      TEDBLock ServerSessionLock;
      edbserver.TEDBServerSessionManager ServerSessionManager;
      int i;
      int j;
      edbserver.TEDBServerEngineManager ServerEngineManager;

      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      int tmpNu0_;
      int tmpNu1_;
      int tmpNu2_;
      int tmpNu3_;
      object tmp0;

      try
      {
        if (FEngineManager is edbserver.TEDBServerEngineManager)
        {
          ServerEngineManager = (FEngineManager as edbserver.TEDBServerEngineManager);
          ServerEngineManager.LockEngine();
          try
          {
            for (tmpNu0_ = 0, tmpNu1_ = ((ServerEngineManager.NumSessionManagers - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
            {
              if (ServerEngineManager.SessionManagers[i] is edbserver.TEDBServerSessionManager)
              {
                ServerSessionManager = (ServerEngineManager.SessionManagers[i] as edbserver.TEDBServerSessionManager);
                ServerSessionManager.GetLocks();
                try
                {
                  for (tmpNu2_ = 0, tmpNu3_ = ((ServerSessionManager.NumLocks - 1)), j = tmpNu2_; j <= tmpNu3_; j += 1)
                  {
                    tmpRow.Initialize();
                    tmpRow.Values.Items[1].AsInteger = ServerEngineManager.SessionManagers[i].ID;
                    tmpRow.Values.Items[2].AsString = ServerSessionManager.Name;
                    ServerSessionLock = ServerSessionManager.Locks[j];
                    tmpRow.Values.Items[3].AsString = ServerSessionLock.DatabaseName;
                    tmpRow.Values.Items[4].AsString = ServerSessionLock.ObjectName;
                    tmpRow.Values.Items[5].AsString = ServerSessionLock.ObjectType;
                    switch (ServerSessionLock.LockType)
                    {
                      case 1:
                        tmpRow.Values.Items[6].AsString = "Shared";
                        break;
                      case 2:
                        tmpRow.Values.Items[6].AsString = "Exclusive";
                        break;
                      case 3:
                        tmpRow.Values.Items[6].AsString = "Transaction";
                        break;
                      case 4:
                        tmpRow.Values.Items[6].AsString = "Row";
                        tmpRow.Values.Items[7].AsInteger = ServerSessionLock.Number;
                        break;
                    }
                    tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
                  }
                }
                finally
                {
                  ServerSessionManager.FreeLocks();
                }
              }
            }
          }
          finally
          {
            ServerEngineManager.UnlockEngine();
          }
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Administrators see every user; others see only themselves, compared with LastCurrentUser
    /// because this runs as the system user. Column 2 receives the user's Password property.
    /// </summary>
    internal void LoadUsersTable()
    {
      global::edbconfig.TEDBConfig Config;
      int i;
      global::edbconfig.TEDBUser User;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      object tmp0;

      try
      {
        Config = FConfig;
        int tmpNu1_ = ((Config.Users.Count - 1));
        for (i = 0; i <= tmpNu1_; i += 1)
        {
          if (((Config.IsAdministrator(LastCurrentUser)) || (object.Equals(LastCurrentUser, Config.Users[i]))))
          {
            User = Config.Users[i];
            tmpRow.Initialize();
            tmpRow.Values.Items[1].AsString = User.Name;
            tmpRow.Values.Items[2].AsString = User.Password;
            if (!string.IsNullOrEmpty(User.Description))
            {
              tmpRow.Values.Items[3].AsString = User.Description;
            }
            tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
          }
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Administrators see every role; other users see only roles granted to them.
    /// </summary>
    internal void LoadRolesTable()
    {
      global::edbconfig.TEDBConfig Config;
      int i;
      global::edbconfig.TEDBRole Role;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      object tmp0;

      try
      {
        Config = FConfig;
        int tmpNu1_ = ((Config.Roles.Count - 1));
        for (i = 0; i <= tmpNu1_; i += 1)
        {
          if ((Config.IsAdministrator(LastCurrentUser) || LastCurrentUser.HasBeenGrantedRole(Config.Roles[i])))
          {
            Role = Config.Roles[i];
            tmpRow.Initialize();
            tmpRow.Values.Items[1].AsString = Role.Name;
            if (!string.IsNullOrEmpty(Role.Description))
            {
              tmpRow.Values.Items[2].AsString = Role.Description;
            }
            tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
          }
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Rows pair role, user and grantor; non-administrators get only their own role grants.
    /// </summary>
    internal void LoadUserRolesTable()
    {
      global::edbconfig.TEDBConfig Config;
      int i;
      global::edbconfig.TEDBUserRole UserRole;
      int j;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      object tmp0;
      int tmpNu0_;
      int tmpNu1_;
      int tmpNu2_;
      int tmpNu3_;

      try
      {
        Config = FConfig;
        for (tmpNu0_ = 0, tmpNu1_ = ((Config.Users.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
        {
          if ((Config.IsAdministrator(LastCurrentUser) || object.Equals(LastCurrentUser, Config.Users[i])))
          {
            for (tmpNu2_ = 0, tmpNu3_ = ((Config.Users[i].UserRoles.Count - 1)), j = tmpNu2_; j <= tmpNu3_; j += 1)
            {
              UserRole = Config.Users[i].UserRoles[j];
              tmpRow.Initialize();
              tmpRow.Values.Items[1].AsString = UserRole.Role.Name;
              tmpRow.Values.Items[2].AsString = Config.Users[i].Name;
              tmpRow.Values.Items[3].AsString = UserRole.GrantedBy.Name;
              tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
            }
          }
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Administrators see every database, others only those whose ObjectVisible returns true for
    /// them. The path column stays unset for system databases.
    /// </summary>
    internal void LoadDatabasesTable()
    {
      global::edbconfig.TEDBDatabaseContainer Database;
      global::edbconfig.TEDBConfig Config;
      int i;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      object tmp0;

      try
      {
        Config = FConfig;
        int tmpNu1_ = ((Config.Databases.Count - 1));
        for (i = 0; i <= tmpNu1_; i += 1)
        {
          if (((Config.IsAdministrator(LastCurrentUser)) || Config.Databases[i].ObjectVisible(LastCurrentUser)))
          {
            Database = Config.Databases[i];
            tmpRow.Initialize();
            tmpRow.Values.Items[1].AsString = Database.Name;
            if (!string.IsNullOrEmpty(Database.Description))
            {
              tmpRow.Values.Items[2].AsString = Database.Description;
            }
            if (!Database.SystemObject)
            {
              tmpRow.Values.Items[3].AsString = Database.Path;
            }
            tmpRow.Values.Items[4].AsBoolean = Database.InMemory;
            tmpRow.Values.Items[5].AsBoolean = Database.EncryptedCatalog;
            tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
          }
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// For each database the user may see, lists its privileges that have a grantee; privileges
    /// with a null GrantedTo are skipped.
    /// </summary>
    internal void LoadDatabasePrivilegesTable()
    {
      int i;
      global::edbconfig.TEDBDatabaseContainer Database;
      global::edbconfig.TEDBConfig Config;
      int j;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      object tmp0;
      int tmpNu0_;
      int tmpNu1_;
      int tmpNu2_;
      int tmpNu3_;

      try
      {
        Config = FConfig;
        for (tmpNu0_ = 0, tmpNu1_ = ((Config.Databases.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
        {
          if (((Config.IsAdministrator(LastCurrentUser)) || Config.Databases[i].ObjectVisible(LastCurrentUser)))
          {
            Database = Config.Databases[i];
            for (tmpNu2_ = 0, tmpNu3_ = ((Database.Privileges.Count - 1)), j = tmpNu2_; j <= tmpNu3_; j += 1)
            {
              if (Database.Privileges[j].GrantedTo != null)
              {
                // A privilege is shown to an administrator, to its direct grantee, or to a holder
                // of the role it was granted to.
                if (((Config.IsAdministrator(LastCurrentUser)) || object.Equals(Database.Privileges[j].GrantedTo, LastCurrentUser) || (((Database.Privileges[j].GrantedTo is edbconfig.TEDBRole) && LastCurrentUser.HasBeenGrantedRole((Database.Privileges[j].GrantedTo as edbconfig.TEDBRole))))))
                {
                  edbconfig.TEDBPrivilege Privilege = Database.Privileges[j];
                  tmpRow.Initialize();
                  tmpRow.Values.Items[1].AsString = Config.Databases[i].Name;
                  tmpRow.Values.Items[2].AsString = Privilege.Name;
                  tmpRow.Values.Items[3].AsString = Privilege.GrantedTo.Name;
                  tmpRow.Values.Items[4].AsString = Privilege.GrantedBy.Name;
                  tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
                }
              }
            }
          }
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Rows carry name, description, run category, run user, dates, schedule, times, definition and
    /// last run. RunType 0 to 5 choose the schedule text and extra columns: weekly and
    /// every-X-weeks add day names, monthly adds month names and either a day number (when
    /// DayOfMonth is 0) or a day-of-month name, and both every-X types add the interval. LastRun is
    /// written only when non-zero.
    /// </summary>
    internal void LoadJobsTable()
    {
      edbconfig.TEDBJob Job;
      int i;
      global::edbconfig.TEDBConfig Config;
      
      TEDBTableManager tmpTableManager = FConfigTableManager;
      TEDBRowsetRow tmpRow = tmpTableManager.CreateNewRow();
      int tmpL = 0;
      int tmpL1 = 0;
      int tmpL2 = 0;
      object tmp0;
      int tmpNu0_;
      int tmpNu1_;

      try
      {
        Config = FConfig;
        // Don't send any information about jobs if the user
        // is not an administrator--for security purposes
        if (Config.IsAdministrator(LastCurrentUser))
        {
          for (tmpNu0_ = 0, tmpNu1_ = ((Config.Jobs.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
          {
            Job = Config.Jobs[i];
            tmpRow.Initialize();
            tmpRow.Values.Items[1].AsString = Job.Name;
            if (!string.IsNullOrEmpty(Job.Description))
            {
              tmpRow.Values.Items[2].AsString = Job.Description;
            }
            tmpRow.Values.Items[3].AsString = Job.RunCategory;
            tmpRow.Values.Items[4].AsString = Job.RunUser.Name;
            tmpRow.Values.Items[5].AsDate = Job.StartDate;
            tmpRow.Values.Items[6].AsDate = Job.EndDate;
            switch (Job.RunType)
            {
              case 0:
                tmpRow.Values.Items[7].AsString = "Once";
                break;
              case 1:
                tmpRow.Values.Items[7].AsString = "Daily";
                break;
              case 2:
                tmpRow.Values.Items[7].AsString = "Weekly";
                tmpRow.Values.Items[9].AsString = Job.DayNames;
                break;
              case 3:
                tmpRow.Values.Items[7].AsString = "Monthly";
                if (Job.DayOfMonth == 0)
                {
                  tmpRow.Values.Items[10].AsInteger = Job.DayNumber;
                }
                else
                {
                  tmpRow.Values.Items[11].AsString = Job.DayOfMonthName;
                }
                tmpRow.Values.Items[12].AsString = Job.MonthNames;
                break;
              case 4:
                tmpRow.Values.Items[7].AsString = "Every X Days";
                tmpRow.Values.Items[8].AsInteger = Job.Interval;
                break;
              case 5:
                tmpRow.Values.Items[7].AsString = "Every X Weeks";
                tmpRow.Values.Items[8].AsInteger = Job.Interval;
                tmpRow.Values.Items[9].AsString = Job.DayNames;
                break;
            }
            tmpRow.Values.Items[13].AsTime = Job.StartTime;
            tmpRow.Values.Items[14].AsTime = Job.EndTime;
            tmpRow.Values.Items[15].AsString = Job.Definition.Expression;
            if (Job.LastRun != 0)
            {
              tmpRow.Values.Items[16].AsTimeStamp = Job.LastRun;
            }
            tmpTableManager.Insert(tmpRow.Values, ref tmpL, ref tmpL1, ref tmpL2, false);
          }
        }
      }
      finally
      {
        tmp0 = tmpRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        tmpRow = tmp0 as TEDBRowsetRow;
      }
    }

    /// <summary>
    /// Configuration callback for removed objects. A removed database drops its cached manager; a
    /// removed table, view or routine is taken out of its database manager's lists, and
    /// GetDatabaseManager may create that database manager here if none was cached.
    /// </summary>
    internal void ObjectRemoved(global::edbconfig.TEDBConfigObject ConfigObject)
    {
      if (ConfigObject is edbconfig.TEDBDatabaseContainer)
      {
        RemoveDatabaseManager((ConfigObject as edbconfig.TEDBDatabaseContainer));
      }
      else if (ConfigObject is edbconfig.TEDBPrivilegedSchemaObject)
      {
        edblocal.TEDBLocalDatabaseManager tmpDatabaseManager;

        tmpDatabaseManager = GetDatabaseManager((ConfigObject as edbconfig.TEDBPrivilegedSchemaObject).Catalog.Database);
        if (ConfigObject is edbconfig.TEDBBaseTable)
        {
          tmpDatabaseManager.TableManagers.Remove(ConfigObject as edbconfig.TEDBBaseTable);
        }
        else if (ConfigObject is edbconfig.TEDBView)
        {
          tmpDatabaseManager.ViewManagers.Remove(ConfigObject as edbconfig.TEDBView);
        }
        else if (ConfigObject is edbconfig.TEDBRoutine)
        {
          tmpDatabaseManager.RoutineManagers.Remove(ConfigObject as edbconfig.TEDBRoutine);
        }
      }
    }

    /// <summary>
    /// First half of a catalog-read callback pair: opens the database shared and starts a catalog
    /// read. EndReadCatalog ends the read and closes again, in reverse order, on the same cached
    /// manager.
    /// </summary>
    internal void BeginReadCatalog(global::edbconfig.TEDBDatabaseContainer Database)
    {
      TEDBLocalDatabaseManager DatabaseManager;

      DatabaseManager = GetDatabaseManager(Database);
      DatabaseManager.Open(edbconfig.TEDBLockType.ltShared);
      DatabaseManager.CatalogManager.BeginRead();
    }

    /// <summary>
    /// Second half of the catalog-read pair: ends the read and then closes the manager opened by
    /// BeginReadCatalog.
    /// </summary>
    internal void EndReadCatalog(global::edbconfig.TEDBDatabaseContainer Database)
    {
      TEDBLocalDatabaseManager DatabaseManager;

      DatabaseManager = GetDatabaseManager(Database);
      DatabaseManager.CatalogManager.EndRead();
      DatabaseManager.Close(false);
    }

    /// <summary>
    /// Configuration-change callback: while someone is logged in, clears TableLoaded on every table
    /// in the configuration database's default schema, undoing the flag LoadConfigTable sets.
    /// Before login, for example during Open, nothing is cleared.
    /// </summary>
    internal void ConfigChanged(global::edbconfig.TEDBConfigObject ConfigObject)
    {
      if (LoggedIn)
      {
        int j;
        
        TEDBLocalDatabaseManager ConfigDatabaseManager = FConfigDatabaseManager;
        int tmpNu0_ = ((ConfigDatabaseManager.Catalog.DefaultSchema.Tables.Count - 1));
        for (j = 0; j <= tmpNu0_; j += 1)
        {
          ConfigDatabaseManager.Catalog.DefaultSchema.Tables[j].TableLoaded = false;
        }
      }
    }

    /// <summary>
    /// Save callback: stamps the configuration with the engine manager's version each time an
    /// object is saved.
    /// </summary>
    internal void SaveConfig(global::edbconfig.TEDBConfigObject ConfigObject)
    {
      FConfig.Version = this.FEngineManager.Version;
    }

    /// <summary>
    /// Revokes everything granted to Authorization in every configured database, opening each one
    /// shared for the call and closing it in a finally block. DropUser and DropRole call it.
    /// </summary>
    internal void RevokeAllDatabasePrivileges(global::edbconfig.TEDBAuthorization Authorization)
    {
      int i;
      TEDBLocalDatabaseManager DatabaseManager;
      edbconfig.TEDBConfig Config;
      int tmpNu0_;
      int tmpNu1_;

      Config = FConfig;
      for (tmpNu0_ = 0, tmpNu1_ = ((Config.Databases.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
      {
        // GetDatabaseManager caches the manager, so databases touched here remain in the cache
        // afterwards.
        DatabaseManager = GetDatabaseManager(Config.Databases[i]);
        DatabaseManager.Open(edbconfig.TEDBLockType.ltShared);
        try
        {
          DatabaseManager.RevokePrivileges(Authorization);
        }
        finally
        {
          DatabaseManager.Close(false);
        }
      }
    }

    /// <summary>
    /// Removes the role from every user; DropRole calls this before revoking the role's database
    /// privileges.
    /// </summary>
    internal void RevokeRoleFromUsers(global::edbconfig.TEDBRole RoleToRevoke)
    {
      int i;
      edbconfig.TEDBConfig Config;
      int tmpNu0_;
      int tmpNu1_;

      Config = FConfig;
      for (tmpNu0_ = 0, tmpNu1_ = ((Config.Users.Count - 1)), i = tmpNu0_; i <= tmpNu1_; i += 1)
      {
        Config.Users[i].RevokeRole(RoleToRevoke);
      }
    }

    /// <summary>
    /// Top of the user stack, or null when nothing has been pushed.
    /// </summary>
    internal global::edbconfig.TEDBUser GetLastCurrentUser()
    {
      global::edbconfig.TEDBUser result = null;
      if (FNumCurrentUsers > 0)
      {
        result = FCurrentUsers[FNumCurrentUsers - 1];
      }
      return result;
    }

    /// <summary>
    /// Same growth rule as SetDatabaseManagersCapacity but via BlockOffset with 256: the array only
    /// grows, copying the existing lock entries.
    /// </summary>
    internal void SetLocksCapacity(int Value)
    {
      Value = edbcommon.Units.edbcommon.BlockOffset(Value, 256);
      if (Value > FLocksCapacity)
      {
        TEDBLocalSessionManager SelfRef;

        SelfRef = this;
        TEDBLock[] tmpDynArray = FLocks;
        int tmpNu0_ = Value; if (Value < 0) { tmpNu0_ = 0; }
        TEDBLock[] newItems = new TEDBLock[tmpNu0_];
        if ((Value > 0) && (tmpDynArray != null))
        {
          int n = tmpDynArray.Length;

          if (n > Value)
          {
            n = Value;
          }
          if (n > 0)
          {
            System.Array.Copy(tmpDynArray, newItems, n);
          }
        }
        SelfRef.FLocks = newItems;
        FLocksCapacity = Value;
      }
    }

    /// <summary>
    /// Frees every lock entry from last to first, nulls each slot and resets the count; the array
    /// and its capacity stay for the next GetLocks.
    /// </summary>
    internal void FreeLocks()
    {
      int i;
      object tmp0;

      for (i = ((FNumLocks - 1)); i >= 0; i--)
      {
        tmp0 = FLocks[i];
        edbcommon.Units.edbcommon.FreeAndNil(ref tmp0);
        FLocks[i] = tmp0 as global::edblocal.TEDBLock;
      }
      FNumLocks = 0;
    }

    /// <summary>
    /// Opens the session once; a session that is already open is left as it is. After Initialize,
    /// the lock, config and log managers open, the configuration database path is set, and the
    /// system tables are created before the base class opens. Any failure closes the three
    /// managers, frees the session objects and rethrows.
    /// </summary>
    public override void Open(string SessionProcessName, string SessionName, [DefaultParameterValue("")] string SessionDescription)
    {
      if (!Opened)
      {
        Initialize();
        try
        {
          // The lock manager opens first because the config and log managers were built on it.
          FLockManager.Open();
          FConfigManager.Open();
          FLogManager.Open();
          global::edbconfig.TEDBConfig tmpConfig = FConfig;
          // The path is SessionProcessName, the configuration ID as text and SessionName, each run
          // through IncludeTrailingBackslash, followed by the configuration database's name, so
          // sessions with different names get different paths.
          tmpConfig.ConfigDatabase.Path = edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(SessionProcessName) + edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(edbstring.Units.edbstring.IntToString(tmpConfig.ID)) + edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(SessionName) + tmpConfig.ConfigDatabase.Name;
          OpenConfigDatabase();
          CreateConfigDatabase();
          // The base class is opened only after the configuration database and its tables exist.
          base.Open(SessionProcessName, SessionName, SessionDescription);
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          // Closes the config, log and lock managers and frees the session objects before
          // rethrowing.
          FConfigManager.Close();
          FLogManager.Close();
          FLockManager.Close();
          UnInitialize();
          throw;
        }
      }
    }

    /// <summary>
    /// Logs out first, even when the session is not open. For an open session it closes and then
    /// drops the configuration database, frees every cached database manager, closes the config,
    /// log and lock managers and lets the base class close.
    /// </summary>
    public override void Close()
    {
      Logout();
      try
      {
        if (Opened)
        {
          // The configuration database is closed before it is dropped, and the other database
          // managers are freed after that.
          CloseConfigDatabase();
          DropConfigDatabase();
          FreeDatabaseManagers();
          FConfigManager.Close();
          FLogManager.Close();
          FLockManager.Close();
          base.Close();
        }
      }
      finally
      {
        // Runs even when Logout or a closing step throws, so the session objects are released in
        // every case.
        UnInitialize();
      }
    }

    /// <summary>
    /// Authenticates against the configuration users. If UserName or Password is empty, DoLogin is
    /// asked for both; DoLogin returning false raises "The user name or password is incorrect", and
    /// Continue set to false raises "Login aborted". Each failed match clears the credentials and
    /// counts an attempt, and the third raises. Success records the user ID, takes a shared lock on
    /// the user object and logs function 3. Any exception is logged under function code 3 and
    /// rethrown.
    /// </summary>
    public override void Login(string UserName, string Password)
    {
      bool HaveLogin;
      int Attempts;
      bool Continue;
      string LoginUserName;
      string LoginPassword;

      try
      {
        // The whole login loop, including any prompts, runs inside one config read.
        FConfigManager.BeginRead();
        try
        {
          Attempts = 0;
          // Both values must be non-empty to be tried directly; otherwise the first pass prompts.
          // Example: a correct name with an empty password leads to DoLogin before any match is
          // tried.
          HaveLogin = !(string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password));
          LoginUserName = UserName;
          LoginPassword = Password;
          Continue = true;
          // If a user is already logged in when Login is called, the loop is skipped and nothing
          // is checked.
          while (FCurrentUser == null)
          {
            if (!HaveLogin)
            {
              // DoLogin may change both values by reference and sets Continue; its result says
              // whether it supplied credentials.
              HaveLogin = DoLogin(ref LoginUserName, ref LoginPassword, ref Continue);
            }
            if (HaveLogin)
            {
              if (Continue)
              {
                FCurrentUser = (FConfig.Users.FindByName(LoginUserName, false) as edbconfig.TEDBUser);
                // Unknown names and wrong passwords are handled alike. Example: supplied
                // credentials fail, DoLogin's first pair fails, and its second pair succeeds on
                // the third attempt; had that third pair failed too, LoginError would have been
                // raised.
                if ((FCurrentUser == null) || !FCurrentUser.Login(LoginPassword))
                {
                  FCurrentUser = null;
                  FCurrentUserID = 0;
                  LoginUserName = "";
                  LoginPassword = "";
                  HaveLogin = false;
                  Attempts = Attempts + 1;
                  if (Attempts >= 3)
                  {
                    LoginError("The maximum number of login attempts has been exceeded");
                  }
                }
                else
                {
                  FCurrentUserID = FCurrentUser.ID;
                  // The shared lock is held until Logout releases it; DropUser and EndAlterUser
                  // take exclusive locks on the same user object.
                  FLockManager.LockObject(FCurrentUser, edbconfig.TEDBLockType.ltShared);
                  // Successful logins are logged as category 0 under function code 3.
                  LogEvent(0, 3, 0, "");
                }
              }
              else
              {
                LoginError("Login aborted");
              }
            }
            else
            {
              LoginError("The user name or password is incorrect");
            }
          }
        }
        finally
        {
          FConfigManager.EndRead();
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        HandleException(E, 3);
        throw;
      }
    }

    /// <summary>
    /// Releases the shared user lock taken by Login, logs function 4 and clears FCurrentUser; when
    /// nobody is logged in it does nothing. Errors are logged under function code 4 and rethrown.
    /// </summary>
    public override void Logout()
    {
      try
      {
        if (FCurrentUser != null)
        {
          FLockManager.UnlockObject(FCurrentUser, edbconfig.TEDBLockType.ltShared);
          LogEvent(0, 4, 0, "");
          FCurrentUser = null;
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        HandleException(E, 4);
        throw;
      }
    }

    /// <summary>
    /// Collation names come from the engine manager, not from FConfig.Collations.
    /// </summary>
    public override string GetCollationName(int ID)
    {
      string result = FEngineManager.GetCollationName(ID);
      return result;
    }

    /// <summary>
    /// Starts a database creation: after the login, administrator and writable checks it opens a
    /// config update that stays open until EndCreateDatabase or CancelCreateDatabase is called. The
    /// returned object is created for the current user, named and given default privileges, but is
    /// not yet in FConfig.Databases.
    /// </summary>
    public edbconfig.TEDBDatabaseContainer BeginCreateDatabase(string NewDatabaseName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBDatabaseContainer result;

      tmpRefParam[0] = NewDatabaseName;
      // Each check quotes the same operation text, for example "CREATE DATABASE Sales".
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("CREATE DATABASE %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("CREATE DATABASE %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE DATABASE %s", tmpRefParam));
      // The update begun here stays open after this method returns.
      FConfigManager.BeginUpdate();
      result = (FConfig.Databases.GetNewObject(FCurrentUser) as edbconfig.TEDBDatabaseContainer);
      result.Name = NewDatabaseName;
      result.GrantDefaultPrivileges();
      CreateStatus(0, result);
      return result;
    }

    /// <summary>
    /// Adds the prepared database, commits the update opened by BeginCreateDatabase and reports
    /// success.
    /// </summary>
    public void EndCreateDatabase(edbconfig.TEDBDatabaseContainer NewDatabase)
    {
      FConfig.Databases.Add(NewDatabase);
      FConfigManager.EndUpdate();
      CreateStatus(2, NewDatabase);
    }

    /// <summary>
    /// Reports the incomplete creation, frees the object while its Position is still -1 and cancels
    /// the update opened by BeginCreateDatabase.
    /// </summary>
    public void CancelCreateDatabase(edbconfig.TEDBDatabaseContainer NewDatabase)
    {
      CreateStatus(1, NewDatabase);
      if (NewDatabase.Position == -1)
      {
        object tmpNewDatabase = NewDatabase;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewDatabase);
        NewDatabase = tmpNewDatabase as edbconfig.TEDBDatabaseContainer;
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Starts altering a database inside a config update; CheckSystemObject is applied to the
    /// database found. The caller edits a separate NewDatabase object and passes both to
    /// EndAlterDatabase or CancelAlterDatabase.
    /// </summary>
    public edbconfig.TEDBDatabaseContainer BeginAlterDatabase(string ExistingDatabaseName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBDatabaseContainer result;

      tmpRefParam[0] = ExistingDatabaseName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("ALTER DATABASE %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("ALTER DATABASE %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER DATABASE %s", tmpRefParam));
      FConfigManager.BeginUpdate();
      result = (FConfig.Databases.FindByName(ExistingDatabaseName, true) as edbconfig.TEDBDatabaseContainer);
      result.CheckSystemObject();
      AlterStatus(0, result);
      return result;
    }

    /// <summary>
    /// Applies NewDatabase's settings to ExistingDatabase and frees NewDatabase. When the database
    /// folder exists, the database is opened exclusively: a change of InMemory or Path rewrites the
    /// catalog through a temporary manager for the new settings, a change of EncryptedCatalog
    /// rewrites it in place, and other changes only copy properties. When the folder is missing,
    /// only the properties are copied. The config update is committed last.
    /// </summary>
    public void EndAlterDatabase(edbconfig.TEDBDatabaseContainer ExistingDatabase, ref edbconfig.TEDBDatabaseContainer NewDatabase)
    {
      TEDBLocalDatabaseManager DatabaseManager;
      object tmpNewDatabase;

      DatabaseManager = GetDatabaseManager(ExistingDatabase);
      if (DatabaseManager.FileManager.PathExists(ExistingDatabase.Path))
      {
        // The existing database stays open exclusively for the whole change and is closed in the
        // finally block.
        DatabaseManager.Open(edbconfig.TEDBLockType.ltExclusive);
        try
        {
          // Storage change: the temporary manager for NewDatabase is opened exclusively, the
          // catalog is written inside its catalog update, and the manager is closed and removed
          // from the cache in a finally block.
          if ((NewDatabase.InMemory != ExistingDatabase.InMemory) || !edbstring.Units.edbstring.SameString(ExistingDatabase.Path, NewDatabase.Path))
          {
            TEDBLocalDatabaseManager NewDatabaseManager;

            NewDatabaseManager = GetDatabaseManager(NewDatabase);
            NewDatabaseManager.Open(edbconfig.TEDBLockType.ltExclusive);
            try
            {
              NewDatabaseManager.CatalogManager.BeginUpdate();
              try
              {
                ExistingDatabase.Assign((edbconfig.TEDBConfigObject)(NewDatabase));
                NewDatabaseManager.Catalog.Modified = true;
                TEDBCatalogManager tmpCatalogManager = NewDatabaseManager.CatalogManager;
                tmpCatalogManager.Initialize();
                tmpCatalogManager.EndUpdate();
              }
              catch (Exception E)
              {
                Borland.Delphi.Units.System.ahy = E;
                NewDatabaseManager.CatalogManager.CancelUpdate();
                throw;
              }
            }
            finally
            {
              NewDatabaseManager.Close(false);
              RemoveDatabaseManager(NewDatabase);
            }
          }
          else if (NewDatabase.EncryptedCatalog != ExistingDatabase.EncryptedCatalog)
          {
            // Encryption change only: the catalog is rewritten in place through the existing
            // manager.
            DatabaseManager.CatalogManager.BeginUpdate();
            try
            {
              ExistingDatabase.Assign((edbconfig.TEDBConfigObject)(NewDatabase));
              DatabaseManager.Catalog.Modified = true;
              TEDBCatalogManager tmpCatalogManager = DatabaseManager.CatalogManager;
              tmpCatalogManager.Initialize();
              tmpCatalogManager.EndUpdate();
            }
            catch (Exception E)
            {
              Borland.Delphi.Units.System.ahy = E;
              DatabaseManager.CatalogManager.CancelUpdate();
              throw;
            }
          }
          else
          {
            // No storage or encryption change, so copying the properties is enough.
            ExistingDatabase.Assign((edbconfig.TEDBConfigObject)(NewDatabase));
          }
          tmpNewDatabase = NewDatabase;
          edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewDatabase);
          NewDatabase = tmpNewDatabase as edbconfig.TEDBDatabaseContainer;
        }
        finally
        {
          DatabaseManager.Close(false);
        }
      }
      else
      {
        // The database folder is missing, so there is no catalog to rewrite and only the
        // properties change.
        ExistingDatabase.Assign((edbconfig.TEDBConfigObject)(NewDatabase));
        tmpNewDatabase = NewDatabase;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewDatabase);
        NewDatabase = tmpNewDatabase as edbconfig.TEDBDatabaseContainer;
      }
      // The update opened by BeginAlterDatabase is committed only after the catalog work above
      // completed without an exception.
      FConfigManager.EndUpdate();
      AlterStatus(2, ExistingDatabase);
    }

    /// <summary>
    /// Frees the edited copy when there is one, reports the incomplete alteration and cancels the
    /// update opened by BeginAlterDatabase.
    /// </summary>
    public void CancelAlterDatabase(edbconfig.TEDBDatabaseContainer ExistingDatabase, ref edbconfig.TEDBDatabaseContainer NewDatabase)
    {
      if (NewDatabase != null)
      {
        object tmpNewDatabase = NewDatabase;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewDatabase);
        NewDatabase = tmpNewDatabase as edbconfig.TEDBDatabaseContainer;
      }
      AlterStatus(1, ExistingDatabase);
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Requires a login; the database is looked up by name, its cached manager is fetched or
    /// created, and it opens with the requested lock, shared by default. The configuration is only
    /// read, so no administrator or writable checks apply. Failures are logged under function code
    /// 33 and rethrown.
    /// </summary>
    public override edbdbmgr.TEDBDatabaseManager OpenDatabase(string DatabaseName, [DefaultParameterValue(edbconfig.TEDBLockType.ltShared)] edbconfig.TEDBLockType DatabaseLockType)
    {
      TEDBConfigManager ConfigManager;
      edbdbmgr.TEDBDatabaseManager result = null;
      edbconfig.TEDBDatabaseContainer Database;

      try
      {
        string[] tmpRefParam = new string[1];

        tmpRefParam[0] = DatabaseName;
        CheckLoggedIn(edbstring.Units.edbstring.FormatString("OPEN DATABASE %s", tmpRefParam));
        ConfigManager = FConfigManager;
        ConfigManager.BeginRead();
        try
        {
          // The current user is passed to the lookup, unlike the name lookups in the
          // administrative operations.
          Database = (FConfig.Databases.FindByName(DatabaseName, FCurrentUser, true) as edbconfig.TEDBDatabaseContainer);
          result = GetDatabaseManager(Database);
          result.Open(DatabaseLockType);
        }
        finally
        {
          ConfigManager.EndRead();
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        HandleException(E, 33);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Nulls the caller's reference after the base class has closed the manager.
    /// </summary>
    public override void CloseDatabase(ref edbdbmgr.TEDBDatabaseManager DatabaseManagerToClose)
    {
      base.CloseDatabase(ref DatabaseManagerToClose);
      DatabaseManagerToClose = null;
    }

    /// <summary>
    /// Administrator-only drop inside a config update. The database is dropped through its manager
    /// with KeepContents passed on, then its manager leaves the cache and the object leaves the
    /// configuration before EndUpdate. The finally block frees the object once its state carries
    /// osRemoved, and any failure cancels the update and rethrows.
    /// </summary>
    public void DropDatabase(string DatabaseName, [DefaultParameterValue(false)] bool KeepContents)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = DatabaseName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("DROP DATABASE %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("DROP DATABASE %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP DATABASE %s", tmpRefParam));
      TEDBConfigManager ConfigManager;
      TEDBLocalDatabaseManager DatabaseManager;
      edbconfig.TEDBDatabaseContainer Database;
      object tmp3;

      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        Database = (FConfig.Databases.FindByName(DatabaseName, true) as edbconfig.TEDBDatabaseContainer);
        try
        {
          DropStatus(0, Database);
          try
          {
            // Only the system user may drop system databases; everyone else meets
            // CheckSystemObject.
            if (!SystemUser(null))
            {
              Database.CheckSystemObject();
            }
            DatabaseManager = GetDatabaseManager(Database);
            // The database is dropped before its manager and its configuration entry are removed.
            DatabaseManager.Drop(KeepContents);
            RemoveDatabaseManager(Database);
            FConfig.Databases.Remove(Database);
            ConfigManager.EndUpdate();
            DropStatus(2, Database);
          }
          catch (Exception E)
          {
            Borland.Delphi.Units.System.ahy = E;
            DropStatus(1, Database);
            throw;
          }
        }
        finally
        {
          // The object is freed only if the removal above took effect; otherwise it stays in the
          // configuration.
          if ((Database.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
          {
            tmp3 = Database;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmp3);
            Database = tmp3 as edbconfig.TEDBDatabaseContainer;
          }
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Needs only a login because the configuration is just read. System databases are refused, and
    /// the manager's Backup result picks the success or incomplete message; by default compression
    /// is 6 and the catalog is included.
    /// </summary>
    public void BackupDatabase(string DatabaseName, string BackupName, string BackupLocation, string[] TablesToBackup, [DefaultParameterValue("")] string BackupDescription, [DefaultParameterValue(6)] int BackupCompression, [DefaultParameterValue(true)] bool BackupCatalog)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBDatabaseContainer Database;
      TEDBConfigManager ConfigManager;
      TEDBLocalDatabaseManager DatabaseManager;

      tmpRefParam[0] = DatabaseName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("BACKUP DATABASE %s", tmpRefParam));
      ConfigManager = FConfigManager;
      ConfigManager.BeginRead();
      try
      {
        Database = (FConfig.Databases.FindByName(DatabaseName, true) as edbconfig.TEDBDatabaseContainer);
        BackupStatus(0, Database);
        try
        {
          Database.CheckSystemObject();
          DatabaseManager = GetDatabaseManager(Database);
          if (DatabaseManager.Backup(BackupName, BackupLocation, TablesToBackup, BackupDescription, BackupCompression, BackupCatalog))
          {
            BackupStatus(2, Database);
          }
          else
          {
            BackupStatus(1, Database);
          }
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          BackupStatus(1, Database);
          throw;
        }
      }
      finally
      {
        ConfigManager.EndRead();
      }
    }

    /// <summary>
    /// Changes the backups folder and clears TableLoaded on the Backups system table, so the next
    /// LoadConfigTable for it rebuilds the rows from the new folder.
    /// </summary>
    public void SetBackupsPath(string Path)
    {
      edbconfig.TEDBBaseTable BackupsTable;

      FBackupsPath = Path;
      BackupsTable = (FConfigDatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("Backups", true) as edbconfig.TEDBBaseTable);
      BackupsTable.TableLoaded = false;
      SetStatus("backups path");
    }

    /// <summary>
    /// Needs only a login; system databases are refused, and the manager's Restore result picks the
    /// success or incomplete message. The catalog is restored by default.
    /// </summary>
    public void RestoreDatabase(string DatabaseName, string BackupName, string BackupLocation, string[] TablesToRestore, [DefaultParameterValue(true)] bool RestoreCatalog)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBDatabaseContainer Database;
      TEDBConfigManager ConfigManager;
      TEDBLocalDatabaseManager DatabaseManager;

      tmpRefParam[0] = DatabaseName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("RESTORE DATABASE %s", tmpRefParam));
      ConfigManager = FConfigManager;
      ConfigManager.BeginRead();
      try
      {
        Database = (FConfig.Databases.FindByName(DatabaseName, true) as edbconfig.TEDBDatabaseContainer);
        RestoreStatus(0, Database);
        try
        {
          Database.CheckSystemObject();
          DatabaseManager = GetDatabaseManager(Database);
          if (DatabaseManager.Restore(BackupName, BackupLocation, TablesToRestore, RestoreCatalog))
          {
            RestoreStatus(2, Database);
          }
          else
          {
            RestoreStatus(1, Database);
          }
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          RestoreStatus(1, Database);
          throw;
        }
      }
      finally
      {
        ConfigManager.EndRead();
      }
    }

    /// <summary>
    /// Creates a user object with a fresh lock slot from the configuration, not yet added; finish
    /// with EndCreateUser or CancelCreateUser.
    /// </summary>
    public edbconfig.TEDBUser BeginCreateUser(string NewUserName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBUser result;

      tmpRefParam[0] = NewUserName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("CREATE USER %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("CREATE USER %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE USER %s", tmpRefParam));
      FConfigManager.BeginUpdate();
      result = (FConfig.Users.GetNewObject() as edbconfig.TEDBUser);
      result.Name = NewUserName;
      result.LockSlot = FConfig.GetNewUserLockSlot();
      CreateStatus(0, result);
      return result;
    }

    /// <summary>
    /// The user is added and granted the public role, with the current user as grantor, before
    /// EndUpdate commits both.
    /// </summary>
    public void EndCreateUser(edbconfig.TEDBUser NewUser)
    {
      FConfig.Users.Add(NewUser);
      NewUser.GrantRole(FCurrentUser, FConfig.PublicRole);
      FConfigManager.EndUpdate();
      CreateStatus(2, NewUser);
    }

    /// <summary>
    /// Reports the incomplete creation, frees the user while its Position is still -1 and cancels
    /// the update.
    /// </summary>
    public void CancelCreateUser(edbconfig.TEDBUser NewUser)
    {
      CreateStatus(1, NewUser);
      if (NewUser.Position == -1)
      {
        object tmpNewUser = NewUser;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewUser);
        NewUser = tmpNewUser as edbconfig.TEDBUser;
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Administrator-only drop inside a config update: system-object check (skipped for the system
    /// user), dependency check, then an exclusive lock on the user while its privileges are revoked
    /// in every database, and finally removal. Login holds a shared lock on each logged-in user, so
    /// the exclusive request competes with any session where that user is logged in.
    /// </summary>
    public void DropUser(string UserName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = UserName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("DROP USER %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("DROP USER %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP USER %s", tmpRefParam));
      TEDBConfigManager ConfigManager;
      edbconfig.TEDBUser User;
      object tmp3;

      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        User = (FConfig.Users.FindByName(UserName, true) as edbconfig.TEDBUser);
        try
        {
          DropStatus(0, User);
          try
          {
            if (!SystemUser(null))
            {
              User.CheckSystemObject();
            }
            // Dependencies are checked before any lock is taken.
            User.CheckDependencies();
            FLockManager.LockObject(User, edbconfig.TEDBLockType.ltExclusive);
            try
            {
              RevokeAllDatabasePrivileges(User);
            }
            finally
            {
              FLockManager.UnlockObject(User, edbconfig.TEDBLockType.ltExclusive);
            }
            // The user is removed only after its privileges were revoked everywhere.
            FConfig.Users.Remove(User);
            ConfigManager.EndUpdate();
            DropStatus(2, User);
          }
          catch (Exception E)
          {
            Borland.Delphi.Units.System.ahy = E;
            DropStatus(1, User);
            throw;
          }
        }
        finally
        {
          if ((User.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
          {
            tmp3 = User;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmp3);
            User = tmp3 as edbconfig.TEDBUser;
          }
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Users may alter themselves without administrator rights; altering anyone else requires them.
    /// Names are compared with SameString, and CheckSystemObject is applied to the user found.
    /// </summary>
    public edbconfig.TEDBUser BeginAlterUser(string ExistingUserName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBUser result;

      tmpRefParam[0] = ExistingUserName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("ALTER USER %s", tmpRefParam));
      if (!edbstring.Units.edbstring.SameString(FCurrentUser.Name, ExistingUserName))
      {
        CheckAdministrator(edbstring.Units.edbstring.FormatString("ALTER USER %s", tmpRefParam));
      }
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER USER %s", tmpRefParam));
      FConfigManager.BeginUpdate();
      result = (FConfig.Users.FindByName(ExistingUserName, true) as edbconfig.TEDBUser);
      result.CheckSystemObject();
      AlterStatus(0, result);
      return result;
    }

    /// <summary>
    /// When another user was altered, an exclusive lock on that user is taken and released at once
    /// before committing, so the commit depends on LockObject succeeding against sessions that hold
    /// Login's shared lock on that user.
    /// </summary>
    public void EndAlterUser(edbconfig.TEDBUser ExistingUser)
    {
      if (!edbstring.Units.edbstring.SameString(FCurrentUser.Name, ExistingUser.Name))
      {
        TEDBConfigLockManager tmpLockManager = FLockManager;
        tmpLockManager.LockObject(ExistingUser, edbconfig.TEDBLockType.ltExclusive);
        tmpLockManager.UnlockObject(ExistingUser, edbconfig.TEDBLockType.ltExclusive);
      }
      FConfigManager.EndUpdate();
      AlterStatus(2, ExistingUser);
    }

    /// <summary>
    /// Reports the incomplete alteration and cancels the update opened by BeginAlterUser.
    /// </summary>
    public void CancelAlterUser(edbconfig.TEDBUser ExistingUser)
    {
      AlterStatus(1, ExistingUser);
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Administrator-only start of role creation; the role is named but not yet added until
    /// EndCreateRole.
    /// </summary>
    public edbconfig.TEDBRole BeginCreateRole(string NewRoleName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBRole result;

      tmpRefParam[0] = NewRoleName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("CREATE ROLE %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("CREATE ROLE %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE ROLE %s", tmpRefParam));
      FConfigManager.BeginUpdate();
      result = (FConfig.Roles.GetNewObject() as edbconfig.TEDBRole);
      result.Name = NewRoleName;
      CreateStatus(0, result);
      return result;
    }

    public void EndCreateRole(edbconfig.TEDBRole NewRole)
    {
      FConfig.Roles.Add(NewRole);
      FConfigManager.EndUpdate();
      CreateStatus(2, NewRole);
    }

    /// <summary>
    /// Frees the role while its Position is still -1 and cancels the update.
    /// </summary>
    public void CancelCreateRole(edbconfig.TEDBRole NewRole)
    {
      CreateStatus(1, NewRole);
      if (NewRole.Position == -1)
      {
        object tmpNewRole = NewRole;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewRole);
        NewRole = tmpNewRole as edbconfig.TEDBRole;
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Administrator-only start of a role alteration; CheckSystemObject is applied to the role
    /// found.
    /// </summary>
    public edbconfig.TEDBRole BeginAlterRole(string ExistingRoleName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBRole result;

      tmpRefParam[0] = ExistingRoleName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("ALTER ROLE %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("ALTER ROLE %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER ROLE %s", tmpRefParam));
      FConfigManager.BeginUpdate();
      result = (FConfig.Roles.FindByName(ExistingRoleName, true) as edbconfig.TEDBRole);
      result.CheckSystemObject();
      AlterStatus(0, result);
      return result;
    }

    public void EndAlterRole(edbconfig.TEDBRole ExistingRole)
    {
      FConfigManager.EndUpdate();
      AlterStatus(2, ExistingRole);
    }

    public void CancelAlterRole(edbconfig.TEDBRole ExistingRole)
    {
      AlterStatus(1, ExistingRole);
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Administrator-only drop: after the system-object check (skipped for the system user) and the
    /// dependency check, the role is revoked from every user and from every database's privileges
    /// before it is removed.
    /// </summary>
    public void DropRole(string RoleName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = RoleName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("DROP ROLE %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("DROP ROLE %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP ROLE %s", tmpRefParam));
      TEDBConfigManager ConfigManager;
      edbconfig.TEDBRole Role;
      object tmp3;

      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        Role = (FConfig.Roles.FindByName(RoleName, true) as edbconfig.TEDBRole);
        try
        {
          DropStatus(0, Role);
          try
          {
            if (!SystemUser(null))
            {
              Role.CheckSystemObject();
            }
            Role.CheckDependencies();
            RevokeRoleFromUsers(Role);
            RevokeAllDatabasePrivileges(Role);
            FConfig.Roles.Remove(Role);
            ConfigManager.EndUpdate();
            DropStatus(2, Role);
          }
          catch (Exception E)
          {
            Borland.Delphi.Units.System.ahy = E;
            DropStatus(1, Role);
            throw;
          }
        }
        finally
        {
          if ((Role.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
          {
            tmp3 = Role;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmp3);
            Role = tmp3 as edbconfig.TEDBRole;
          }
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Grants a role to a user inside a config update, recording the current user as grantor. The
    /// system user may also change system users. The status messages name the user as target and
    /// the role as the granted item.
    /// </summary>
    public void GrantRole(string UserName, string RoleName)
    {
      string[] tmpRefParam = new string[2];
      edbconfig.TEDBUser User;
      edbconfig.TEDBRole Role;
      TEDBConfigManager ConfigManager;

      tmpRefParam[0] = RoleName;
      tmpRefParam[1] = UserName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("GRANT %s TO %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("GRANT %s TO %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("GRANT %s TO %s", tmpRefParam));
      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        User = (FConfig.Users.FindByName(UserName, true) as edbconfig.TEDBUser);
        if (!SystemUser(null))
        {
          User.CheckSystemObject();
        }
        Role = (FConfig.Roles.FindByName(RoleName, true) as edbconfig.TEDBRole);
        GrantRoleStatus(0, User, Role);
        try
        {
          User.GrantRole(FCurrentUser, Role);
          ConfigManager.EndUpdate();
          GrantRoleStatus(2, User, Role);
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          GrantRoleStatus(1, User, Role);
          throw;
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Revokes a role from a user inside a config update, with the same checks and stage messages
    /// as GrantRole.
    /// </summary>
    public void RevokeRole(string UserName, string RoleName)
    {
      string[] tmpRefParam = new string[2];
      edbconfig.TEDBUser User;
      edbconfig.TEDBRole Role;
      TEDBConfigManager ConfigManager;

      tmpRefParam[0] = RoleName;
      tmpRefParam[1] = UserName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("REVOKE %s FROM %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("REVOKE %s FROM %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("REVOKE %s FROM %s", tmpRefParam));
      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        User = (FConfig.Users.FindByName(UserName, true) as edbconfig.TEDBUser);
        if (!SystemUser(null))
        {
          User.CheckSystemObject();
        }
        Role = (FConfig.Roles.FindByName(RoleName, true) as edbconfig.TEDBRole);
        RevokeRoleStatus(0, User, Role);
        try
        {
          User.RevokeRole(Role);
          ConfigManager.EndUpdate();
          RevokeRoleStatus(2, User, Role);
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          RevokeRoleStatus(1, User, Role);
          throw;
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Grants a privilege on a configuration object to a user or role found by name among
    /// FConfig.Authorizations. Only the potDatabase object type is looked up here. Privilege code
    /// 11 goes to GrantAllPrivileges; any other code is granted singly with the current user as
    /// grantor. Failures report stage 1, cancel the update and rethrow.
    /// </summary>
    public void GrantPrivilege(string AuthorizationName, string ObjectName, edbconfig.TEDBPrivilegedConfigObjectType ObjectType, int PrivilegeToGrant)
    {
      string[] tmpRefParam = new string[3];
      edbconfig.TEDBPrivilegedConfigObject PrivilegedObject;
      TEDBConfigManager ConfigManager;
      edbconfig.TEDBAuthorization Authorization;

      tmpRefParam[0] = edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant);
      tmpRefParam[1] = ObjectName;
      tmpRefParam[2] = AuthorizationName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("GRANT %s ON %s TO %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("GRANT %s ON %s TO %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("GRANT %s ON %s TO %s", tmpRefParam));
      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        // The grantee can be any TEDBAuthorization; users and roles are both authorizations, as
        // DropUser and DropRole show by passing them to RevokeAllDatabasePrivileges.
        Authorization = (FConfig.Authorizations.FindByName(AuthorizationName, true) as edbconfig.TEDBAuthorization);
        PrivilegedObject = null;
        if (ObjectType == edbconfig.TEDBPrivilegedConfigObjectType.potDatabase)
        {
          PrivilegedObject = (FConfig.Databases.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedConfigObject);
        }
        GrantPrivilegeStatus(0, PrivilegedObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
        try
        {
          if (!SystemUser(null))
          {
            PrivilegedObject.CheckSystemObject();
          }
          if (PrivilegeToGrant == 11)
          {
            PrivilegedObject.GrantAllPrivileges(FCurrentUser, Authorization);
          }
          else
          {
            PrivilegedObject.GrantPrivilege(FCurrentUser, Authorization, PrivilegeToGrant);
          }
          ConfigManager.EndUpdate();
          GrantPrivilegeStatus(2, PrivilegedObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          GrantPrivilegeStatus(1, PrivilegedObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
          throw;
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Revokes a privilege on a configuration object from a user or role, with the same checks,
    /// lookup and stage messages as GrantPrivilege; the object's RevokePrivilege receives true as
    /// its third argument.
    /// </summary>
    public void RevokePrivilege(string AuthorizationName, string ObjectName, edbconfig.TEDBPrivilegedConfigObjectType ObjectType, int PrivilegeToRevoke)
    {
      string[] tmpRefParam = new string[3];
      edbconfig.TEDBPrivilegedConfigObject PrivilegedObject;
      TEDBConfigManager ConfigManager;
      edbconfig.TEDBAuthorization Authorization;

      tmpRefParam[0] = edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke);
      tmpRefParam[1] = ObjectName;
      tmpRefParam[2] = AuthorizationName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("REVOKE %s ON %s FROM %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("REVOKE %s ON %s FROM %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("REVOKE %s ON %s FROM %s", tmpRefParam));
      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        Authorization = (FConfig.Authorizations.FindByName(AuthorizationName, true) as edbconfig.TEDBAuthorization);
        PrivilegedObject = null;
        if (ObjectType == edbconfig.TEDBPrivilegedConfigObjectType.potDatabase)
        {
          PrivilegedObject = (FConfig.Databases.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedConfigObject);
        }
        RevokePrivilegeStatus(0, PrivilegedObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke));
        try
        {
          if (!SystemUser(null))
          {
            PrivilegedObject.CheckSystemObject();
          }
          PrivilegedObject.RevokePrivilege(Authorization, PrivilegeToRevoke, true);
          ConfigManager.EndUpdate();
          RevokePrivilegeStatus(2, PrivilegedObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke));
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          RevokePrivilegeStatus(1, PrivilegedObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke));
          throw;
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Administrator-only start of job creation; the job is named but not added until EndCreateJob.
    /// </summary>
    public edbconfig.TEDBJob BeginCreateJob(string NewJobName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBJob result;

      tmpRefParam[0] = NewJobName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("CREATE JOB %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("CREATE JOB %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE JOB %s", tmpRefParam));
      FConfigManager.BeginUpdate();
      result = (FConfig.Jobs.GetNewObject() as edbconfig.TEDBJob);
      result.Name = NewJobName;
      CreateStatus(0, result);
      return result;
    }

    public void EndCreateJob(edbconfig.TEDBJob NewJob)
    {
      FConfig.Jobs.Add(NewJob);
      FConfigManager.EndUpdate();
      CreateStatus(2, NewJob);
    }

    /// <summary>
    /// Frees the job while its Position is still -1 and cancels the update.
    /// </summary>
    public void CancelCreateJob(edbconfig.TEDBJob NewJob)
    {
      CreateStatus(1, NewJob);
      if (NewJob.Position == -1)
      {
        object tmpNewJob = NewJob;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewJob);
        NewJob = tmpNewJob as edbconfig.TEDBJob;
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Administrator-only start of a job alteration; unlike users and roles, no system-object check
    /// is made.
    /// </summary>
    public edbconfig.TEDBJob BeginAlterJob(string ExistingJobName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBJob result;

      tmpRefParam[0] = ExistingJobName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("ALTER JOB %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("ALTER JOB %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER JOB %s", tmpRefParam));
      FConfigManager.BeginUpdate();
      result = (FConfig.Jobs.FindByName(ExistingJobName, true) as edbconfig.TEDBJob);
      AlterStatus(0, result);
      return result;
    }

    /// <summary>
    /// Like EndAlterUser, takes and releases an exclusive lock on the job before committing;
    /// ExecuteJob holds the same lock while a job runs.
    /// </summary>
    public void EndAlterJob(edbconfig.TEDBJob ExistingJob)
    {
      TEDBConfigLockManager tmpLockManager = FLockManager;
      tmpLockManager.LockObject(ExistingJob, edbconfig.TEDBLockType.ltExclusive);
      tmpLockManager.UnlockObject(ExistingJob, edbconfig.TEDBLockType.ltExclusive);
      FConfigManager.EndUpdate();
      AlterStatus(2, ExistingJob);
    }

    public void CancelAlterJob(edbconfig.TEDBJob ExistingJob)
    {
      AlterStatus(1, ExistingJob);
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Administrator-only drop of a job: system-object check (skipped for the system user),
    /// dependency check and removal inside a config update; the job is freed once marked osRemoved.
    /// </summary>
    public void DropJob(string JobName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = JobName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("DROP JOB %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("DROP JOB %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP JOB %s", tmpRefParam));
      TEDBConfigManager ConfigManager;
      edbconfig.TEDBJob Job;
      object tmp3;

      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        Job = (FConfig.Jobs.FindByName(JobName, true) as edbconfig.TEDBJob);
        try
        {
          DropStatus(0, Job);
          try
          {
            if (!SystemUser(null))
            {
              Job.CheckSystemObject();
            }
            Job.CheckDependencies();
            FConfig.Jobs.Remove(Job);
            ConfigManager.EndUpdate();
            DropStatus(2, Job);
          }
          catch (Exception E)
          {
            Borland.Delphi.Units.System.ahy = E;
            DropStatus(1, Job);
            throw;
          }
        }
        finally
        {
          if ((Job.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
          {
            tmp3 = Job;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmp3);
            Job = tmp3 as edbconfig.TEDBJob;
          }
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    public void ExecuteJob(string JobName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBJob Job;
      TEDBDatabaseEvaluator Evaluator;

      tmpRefParam[0] = JobName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("EXECUTE JOB %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("EXECUTE JOB %s", tmpRefParam));
      FConfigManager.BeginRead();
      try
      {
        Job = (Config.Jobs.FindByName(JobName, false) as edbconfig.TEDBJob);
        if (Job == null)
        {
          return;
        }
        // The job definition is compiled against the configuration database's catalog.
        Job.Definition.OriginalCatalog = FConfig.ConfigDatabase.Catalog;
        Job.Compile();
        // The exclusive job lock is taken before the config read ends and kept until the final
        // finally block.
        FLockManager.LockObject(Job, edbconfig.TEDBLockType.ltExclusive);
      }
      finally
      {
        FConfigManager.EndRead();
      }
      try
      {
        try
        {
          string[] tmpJobParam = new string[2];

          tmpJobParam[0] = Job.Name;
          tmpJobParam[1] = Job.Description;
          LogEvent(0, 94, 0, edbstring.Units.edbstring.FormatString("Job: %s Description: %s", tmpJobParam));
          // StartContext here pairs with EndContext in the finally block below.
          FConfigDatabaseManager.Evaluator.StartContext();
          try
          {
            Evaluator = FConfigDatabaseManager.Evaluator;
            Evaluator.CurDatabaseManager = Evaluator.DatabaseManager;
            Evaluator.Context.OnProgress = new edbsessionmgr.TEDBProgressEvent(DoJobProgress);
            Evaluator.Context.OnStatusMessage = new edbsessionmgr.TEDBStatusMessageEvent(DoJobStatusMessage);
            Evaluator.Context.OnLogMessage = new edbsessionmgr.TEDBLogMessageEvent(DoJobLogMessage);
            Evaluator.Context.Aborted = false;
            Evaluator.EvaluateRoutine(Job.Definition.Tokens);
            LogEvent(0, 95, 0, edbstring.Units.edbstring.FormatString("Job: %s Description: %s", tmpJobParam));
            // LastRun is saved in a separate config update, which is cancelled if saving fails.
            FConfigManager.BeginUpdate();
            try
            {
              Job.LastRun = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
              FConfigManager.EndUpdate();
            }
            catch (Exception E)
            {
              Borland.Delphi.Units.System.ahy = E;
              FConfigManager.CancelUpdate();
              throw;
            }
          }
          finally
          {
            FConfigDatabaseManager.Evaluator.EndContext();
          }
        }
        catch (Exception E)
        {
          Borland.Delphi.Units.System.ahy = E;
          // Function code 93 covers failures both of the evaluation and of saving LastRun.
          HandleException(E, 93);
          throw;
        }
      }
      finally
      {
        Job.Decompile();
        FLockManager.UnlockObject(Job, edbconfig.TEDBLockType.ltExclusive);
      }
    }

    /// <summary>
    /// Administrator-only start of text filter creation; the filter is named but not added until
    /// EndCreateTextFilter.
    /// </summary>
    public edbconfig.TEDBTextFilter BeginCreateTextFilter(string NewTextFilterName)
    {
      string[] tmpRefParam = new string[1];
      edbconfig.TEDBTextFilter result;

      tmpRefParam[0] = NewTextFilterName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("CREATE TEXT FILTER %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("CREATE TEXT FILTER %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE TEXT FILTER %s", tmpRefParam));
      FConfigManager.BeginUpdate();
      result = (FConfig.TextFilters.GetNewObject() as edbconfig.TEDBTextFilter);
      result.Name = NewTextFilterName;
      CreateStatus(0, result);
      return result;
    }

    public void EndCreateTextFilter(edbconfig.TEDBTextFilter NewTextFilter)
    {
      FConfig.TextFilters.Add(NewTextFilter);
      FConfigManager.EndUpdate();
      CreateStatus(2, NewTextFilter);
    }

    public void CancelCreateTextFilter(edbconfig.TEDBTextFilter NewTextFilter)
    {
      CreateStatus(1, NewTextFilter);
      if (NewTextFilter.Position == -1)
      {
        object tmpNewTextFilter = NewTextFilter;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewTextFilter);
        NewTextFilter = tmpNewTextFilter as edbconfig.TEDBTextFilter;
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Text filters that are system objects cannot be dropped, not even by the system user, since
    /// CheckSystemObject runs unconditionally; dependencies are checked before removal.
    /// </summary>
    public void DropTextFilter(string TextFilterName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = TextFilterName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("DROP TEXT FILTER %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("DROP TEXT FILTER %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP TEXT FILTER %s", tmpRefParam));
      TEDBConfigManager ConfigManager;
      edbconfig.TEDBTextFilter TextFilter;
      object tmp3;

      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        TextFilter = (FConfig.TextFilters.FindByName(TextFilterName, true) as edbconfig.TEDBTextFilter);
        try
        {
          DropStatus(0, TextFilter);
          try
          {
            TextFilter.CheckSystemObject();
            TextFilter.CheckDependencies();
            FConfig.TextFilters.Remove(TextFilter);
            ConfigManager.EndUpdate();
            DropStatus(2, TextFilter);
          }
          catch (Exception E)
          {
            Borland.Delphi.Units.System.ahy = E;
            DropStatus(1, TextFilter);
            throw;
          }
        }
        finally
        {
          if ((TextFilter.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
          {
            tmp3 = TextFilter;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmp3);
            TextFilter = tmp3 as global::edbconfig.TEDBTextFilter;
          }
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Starts a text filter alteration; no system-object check is made.
    /// </summary>
    public global::edbconfig.TEDBTextFilter BeginAlterTextFilter(string ExistingTextFilterName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = ExistingTextFilterName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("ALTER TEXT FILTER %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("ALTER TEXT FILTER %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER TEXT FILTER %s", tmpRefParam));
      edbconfig.TEDBTextFilter result;
      FConfigManager.BeginUpdate();
      result = (FConfig.TextFilters.FindByName(ExistingTextFilterName, true) as edbconfig.TEDBTextFilter);
      AlterStatus(0, result);
      return result;
    }

    public void EndAlterTextFilter(edbconfig.TEDBTextFilter ExistingTextFilter)
    {
      FConfigManager.EndUpdate();
      AlterStatus(2, ExistingTextFilter);
    }

    public void CancelAlterTextFilter(edbconfig.TEDBTextFilter ExistingTextFilter)
    {
      AlterStatus(1, ExistingTextFilter);
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Administrator-only start of word generator creation; the generator is named but not added
    /// until EndCreateWordGenerator.
    /// </summary>
    public global::edbconfig.TEDBWordGenerator BeginCreateWordGenerator(string NewWordGeneratorName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = NewWordGeneratorName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("CREATE WORD GENERATOR %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("CREATE WORD GENERATOR %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE WORD GENERATOR %s", tmpRefParam));
      edbconfig.TEDBWordGenerator result;
      FConfigManager.BeginUpdate();
      result = (FConfig.WordGenerators.GetNewObject() as edbconfig.TEDBWordGenerator);
      result.Name = NewWordGeneratorName;
      CreateStatus(0, result);
      return result;
    }

    public void EndCreateWordGenerator(edbconfig.TEDBWordGenerator NewWordGenerator)
    {
      FConfig.WordGenerators.Add(NewWordGenerator);
      FConfigManager.EndUpdate();
      CreateStatus(2, NewWordGenerator);
    }

    public void CancelCreateWordGenerator(edbconfig.TEDBWordGenerator NewWordGenerator)
    {
      CreateStatus(1, NewWordGenerator);
      if (NewWordGenerator.Position == -1)
      {
        object tmpNewWordGenerator = NewWordGenerator;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewWordGenerator);
        NewWordGenerator = tmpNewWordGenerator as global::edbconfig.TEDBWordGenerator;
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Word generators that are system objects cannot be dropped, not even by the system user;
    /// dependencies are checked before removal.
    /// </summary>
    public void DropWordGenerator(string WordGeneratorName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = WordGeneratorName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("DROP WORD GENERATOR %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("DROP WORD GENERATOR %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP WORD GENERATOR %s", tmpRefParam));
      TEDBConfigManager ConfigManager;
      edbconfig.TEDBWordGenerator WordGenerator;
      object tmp3;

      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        WordGenerator = (FConfig.WordGenerators.FindByName(WordGeneratorName, true) as edbconfig.TEDBWordGenerator);
        try
        {
          DropStatus(0, WordGenerator);
          try
          {
            WordGenerator.CheckSystemObject();
            WordGenerator.CheckDependencies();
            FConfig.WordGenerators.Remove(WordGenerator);
            ConfigManager.EndUpdate();
            DropStatus(2, WordGenerator);
          }
          catch (Exception E)
          {
            Borland.Delphi.Units.System.ahy = E;
            DropStatus(1, WordGenerator);
            throw;
          }
        }
        finally
        {
          if ((WordGenerator.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
          {
            tmp3 = WordGenerator;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmp3);
            WordGenerator = tmp3 as global::edbconfig.TEDBWordGenerator;
          }
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Starts a word generator alteration; no system-object check is made.
    /// </summary>
    public global::edbconfig.TEDBWordGenerator BeginAlterWordGenerator(string ExistingWordGeneratorName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = ExistingWordGeneratorName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("ALTER WORD GENERATOR %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("ALTER WORD GENERATOR %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER WORD GENERATOR %s", tmpRefParam));
      edbconfig.TEDBWordGenerator result;
      FConfigManager.BeginUpdate();
      result = (FConfig.WordGenerators.FindByName(ExistingWordGeneratorName, true) as edbconfig.TEDBWordGenerator);
      AlterStatus(0, result);
      return result;
    }

    public void EndAlterWordGenerator(edbconfig.TEDBWordGenerator ExistingWordGenerator)
    {
      FConfigManager.EndUpdate();
      AlterStatus(2, ExistingWordGenerator);
    }

    public void CancelAlterWordGenerator(edbconfig.TEDBWordGenerator ExistingWordGenerator)
    {
      AlterStatus(1, ExistingWordGenerator);
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Administrator-only start of migrator creation; the migrator is named but not added until
    /// EndCreateMigrator.
    /// </summary>
    public global::edbconfig.TEDBMigrator BeginCreateMigrator(string NewMigratorName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = NewMigratorName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("CREATE MIGRATOR %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("CREATE MIGRATOR %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE MIGRATOR %s", tmpRefParam));
      edbconfig.TEDBMigrator result;
      FConfigManager.BeginUpdate();
      result = (FConfig.Migrators.GetNewObject() as edbconfig.TEDBMigrator);
      result.Name = NewMigratorName;
      CreateStatus(0, result);
      return result;
    }

    public void EndCreateMigrator(edbconfig.TEDBMigrator NewMigrator)
    {
      FConfig.Migrators.Add(NewMigrator);
      FConfigManager.EndUpdate();
      CreateStatus(2, NewMigrator);
    }

    public void CancelCreateMigrator(edbconfig.TEDBMigrator NewMigrator)
    {
      CreateStatus(1, NewMigrator);
      if (NewMigrator.Position == -1)
      {
        object tmpNewMigrator = NewMigrator;
        edbcommon.Units.edbcommon.FreeAndNil(ref tmpNewMigrator);
        NewMigrator = tmpNewMigrator as global::edbconfig.TEDBMigrator;
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Migrators that are system objects cannot be dropped, not even by the system user;
    /// dependencies are checked before removal.
    /// </summary>
    public void DropMigrator(string MigratorName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = MigratorName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("DROP MIGRATOR %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("DROP MIGRATOR %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP MIGRATOR %s", tmpRefParam));
      TEDBConfigManager ConfigManager;
      edbconfig.TEDBMigrator Migrator;
      object tmp3;

      ConfigManager = FConfigManager;
      ConfigManager.BeginUpdate();
      try
      {
        Migrator = (FConfig.Migrators.FindByName(MigratorName, true) as edbconfig.TEDBMigrator);
        try
        {
          DropStatus(0, Migrator);
          try
          {
            Migrator.CheckSystemObject();
            Migrator.CheckDependencies();
            FConfig.Migrators.Remove(Migrator);
            ConfigManager.EndUpdate();
            DropStatus(2, Migrator);
          }
          catch (Exception E)
          {
            Borland.Delphi.Units.System.ahy = E;
            DropStatus(1, Migrator);
            throw;
          }
        }
        finally
        {
          if ((Migrator.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
          {
            tmp3 = Migrator;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmp3);
            Migrator = tmp3 as global::edbconfig.TEDBMigrator;
          }
        }
      }
      catch (Exception E)
      {
        Borland.Delphi.Units.System.ahy = E;
        ConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Starts a migrator alteration; no system-object check is made.
    /// </summary>
    public global::edbconfig.TEDBMigrator BeginAlterMigrator(string ExistingMigratorName)
    {
      string[] tmpRefParam = new string[1];

      tmpRefParam[0] = ExistingMigratorName;
      CheckLoggedIn(edbstring.Units.edbstring.FormatString("ALTER MIGRATOR %s", tmpRefParam));
      CheckAdministrator(edbstring.Units.edbstring.FormatString("ALTER MIGRATOR %s", tmpRefParam));
      CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER MIGRATOR %s", tmpRefParam));
      edbconfig.TEDBMigrator result;
      FConfigManager.BeginUpdate();
      result = (FConfig.Migrators.FindByName(ExistingMigratorName, true) as edbconfig.TEDBMigrator);
      AlterStatus(0, result);
      return result;
    }

    public void EndAlterMigrator(edbconfig.TEDBMigrator ExistingMigrator)
    {
      FConfigManager.EndUpdate();
      AlterStatus(2, ExistingMigrator);
    }

    public void CancelAlterMigrator(edbconfig.TEDBMigrator ExistingMigrator)
    {
      AlterStatus(1, ExistingMigrator);
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Writes one event to the log when its category is enabled in the settings. Error codes 1008
    /// and 1010 are filed under category 1 whatever the caller passed. FEvent receives category,
    /// codes, message and a timestamp, AssignLogEvent adds the session details, and the log manager
    /// stores it. Example: LogEvent(2, 33, 1008, msg) is filed as category 1 and written only if
    /// category 1 is enabled.
    /// </summary>
    public void LogEvent(int EventCategory, int EventFunctionCode, int EventErrorCode, string EventDescription)
    {
      if ((EventErrorCode == 1008) || (EventErrorCode == 1010))
      {
        EventCategory = 1;
      }
      if (edbenginemgr.Units.edbenginemgr.CategorySet(FSettings.LogCategories, EventCategory))
      {
        global::edblogmgr.TEDBLogEvent tmpEvent = FEvent;
        tmpEvent.Category = EventCategory;
        tmpEvent.FunctionCode = EventFunctionCode;
        tmpEvent.ErrorCode = EventErrorCode;
        tmpEvent.ErrorMsg = EventDescription;
        tmpEvent.DateTime = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
        AssignLogEvent();
        FLogManager.LogEvent(FEvent);
      }
    }

    /// <summary>
    /// Appends lock entries for every cached database except the configuration database: the
    /// database's own lock flags, each table outside the information schema with its row locks
    /// (plus transaction row locks when the table is transaction-locked), and each view and
    /// routine. Entries are appended without clearing first, so callers pair this with FreeLocks,
    /// as LoadServerSessionLocksTable does.
    /// </summary>
    public void GetLocks()
    {
      int n;
      TEDBLocalDatabaseManager DatabaseManager;
      int i;
      TEDBTableManager TableManager;
      int j;
      TEDBViewManager ViewManager;
      TEDBRoutineManager RoutineManager;
      edbrow.TEDBRowLocks RowLocks;
      int tmpNu0_;
      int tmpNu1_;
      int tmpNu2_;
      int tmpNu3_;
      int tmpNu4_;
      int tmpNu5_;

      for (tmpNu0_ = 0, tmpNu1_ = ((FNumDatabaseManagers - 1)), j = tmpNu0_; j <= tmpNu1_; j += 1)
      {
        DatabaseManager = FDatabaseManagers[j];
        // The configuration database's own manager is excluded from the list.
        if (!object.Equals(DatabaseManager, FConfigDatabaseManager))
        {
          AddObjectLocks(DatabaseManager, DatabaseManager.Database);
          for (tmpNu2_ = 0, tmpNu3_ = ((DatabaseManager.TableManagers.Count - 1)), i = tmpNu2_; i <= tmpNu3_; i += 1)
          {
            TableManager = (DatabaseManager.TableManagers.Managers[i] as TEDBTableManager);
            // Tables of the information schema are skipped.
            if (!object.Equals(TableManager.Table.Schema, DatabaseManager.Catalog.InformationSchema))
            {
              AddObjectLocks(DatabaseManager, TableManager.Table);
              // Row locks are listed only for opened table managers; each becomes a type 4 entry
              // carrying its row number.
              if (TableManager.Opened)
              {
                RowLocks = TableManager.RowLocks;
                for (tmpNu4_ = 0, tmpNu5_ = ((RowLocks.Count - 1)), n = tmpNu4_; n <= tmpNu5_; n += 1)
                {
                  AddLock(DatabaseManager, TableManager.Table, 4, RowLocks.Locks[n]);
                }
                if ((TableManager.Table.LockState & edbconfig.TEDBLockStates.lsTransactionLocked) != 0)
                {
                  RowLocks = TableManager.TransactionRowLocks;
                  for (tmpNu4_ = 0, tmpNu5_ = ((RowLocks.Count - 1)), n = tmpNu4_; n <= tmpNu5_; n += 1)
                  {
                    AddLock(DatabaseManager, TableManager.Table, 4, RowLocks.Locks[n]);
                  }
                }
              }
            }
          }

          for (tmpNu2_ = 0, tmpNu3_ = ((DatabaseManager.ViewManagers.Count - 1)), i = tmpNu2_; i <= tmpNu3_; i += 1)
          {
            ViewManager = (DatabaseManager.ViewManagers.Managers[i] as TEDBViewManager);
            AddObjectLocks(DatabaseManager, ViewManager.View);
          }

          for (tmpNu2_ = 0, tmpNu3_ = ((DatabaseManager.RoutineManagers.Count - 1)), i = tmpNu2_; i <= tmpNu3_; i += 1)
          {
            RoutineManager = (DatabaseManager.RoutineManagers.Managers[i] as TEDBRoutineManager);
            AddObjectLocks(DatabaseManager, RoutineManager.Routine);
          }
        }
      }
    }
  }
}
