/*
 * Runs database-level operations on a remote server by sending each one as a request message
 * through the session's shared comms manager and reading the reply from the same stream. Each
 * operation follows one pattern: lock the session, check the connection, start a message with a
 * request code, write this database's server ID and the arguments, finish and send, let
 * HandleException act on a server error, read reply fields, and unlock in a finally block.
 * OpenTable and the Prepare methods wrap the server-side IDs they receive in remote cursor,
 * statement, procedure or script objects.
 */
using System;
using Borland.Delphi;
using edbcommon;
using edbcommsmgr;
using edbconfig;
using edbcursor;
using edbdbmgr;
using edbprocmgr;
using edbscriptmgr;
using edbstmtmgr;

namespace edbremote
{

[Borland.Delphi.TUnitName("edbremote")]
public class TEDBRemoteDatabaseManager : TEDBDatabaseManager
{
  internal TEDBRemoteSessionManager FSessionManager;
  /// <summary>
  /// The ID given at construction; it is written first in every request this class sends.
  /// </summary>
  internal int FServerID;

  protected internal int ServerID
  {
    get
    {
      var result = default(int);
      result = FServerID;
      return result;
    }
  }

  public TEDBRemoteDatabaseManager(TEDBRemoteSessionManager SessionManagerToUse, int ID)
  {
    FSessionManager = SessionManagerToUse;
    FServerID = ID;
  }

  /// <summary>
  /// Closes the database with Close(true) before the base cleanup; Disposed_ stops a second call
  /// from doing anything.
  /// </summary>
  public override void Dispose()
  {
    if ((!(Disposed_)))
    {
      Close(true);
      base.Dispose();
      Disposed_ = true;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public TEDBRemoteSessionManager SessionManager
  {
    get
    {
      var result = default(TEDBRemoteSessionManager);
      result = FSessionManager;
      return result;
    }
  }

  /// <summary>
  /// Reply fields are read in a fixed order: cursor ID, server-table flag, column definitions,
  /// index definitions, then the cursor state that the new cursor loads itself.
  /// </summary>
  public override TEDBCursor OpenTable(string SchemaName, string TableName, bool OpenReadOnly = false, bool OpenExclusive = false)
  {
    TEDBCursor result;
    TEDBRemoteSessionManager SessionManager;
    SessionManager = FSessionManager;
    // The lock covers the whole round trip, because the request and the reply share the session's
    // single stream.
    SessionManager.Lock();
    try
    {
      SessionManager.CheckForConnection();
      TEDBCommsMemoryStream Stream;
      TEDBCommsManager CommsManager;
      CommsManager = SessionManager.CommsManager;
      CommsManager.StartWriting(123);
      Stream = CommsManager.Stream;
      Stream.WriteInteger(FServerID);
      Stream.WriteString(SchemaName, 0, false);
      Stream.WriteString(TableName, 0, false);
      Stream.WriteBoolean(OpenReadOnly);
      Stream.WriteBoolean(OpenExclusive);
      CommsManager.FinishWriting();
      SessionManager.SendReceive();
      // HandleException runs before any reply field is read.
      SessionManager.HandleException();
      int ServerIDToUse;
      bool ServerTable;
      TEDBCommsMemoryStream WorkStream;
      WorkStream = SessionManager.CommsManager.Stream;
      ServerIDToUse = WorkStream.ReadInteger();
      // Servers whose engine version is below 1.06 are not read for this flag and it is taken as
      // false, so the column definitions are read straight after the cursor ID.
      if (SessionManager.ServerEngineVersion >= (Borland.Delphi.Currency)1.06)
        ServerTable = WorkStream.ReadBoolean();
      else
        ServerTable = false;
      result = new TEDBRemoteCursor(this, ServerIDToUse, TableName, ServerTable, OpenExclusive);
      WorkStream = SessionManager.CommsManager.Stream;
      // Both catalog versions are set to the server's engine version before the definitions below
      // are loaded from the stream.
      result.Columns.CatalogVersion = SessionManager.ServerEngineVersion;
      result.Indexes.CatalogVersion = SessionManager.ServerEngineVersion;
      result.Columns.Load(WorkStream as TEDBMemoryStream);
      // Columns get the session's parser and validater and are compiled only after loading;
      // indexes are then read from the same stream.
      result.Columns.Parser = SessionManager.Parser;
      result.Columns.Validater = SessionManager.Validater;
      (result.Columns as TEDBConfigObjects).Compile();
      (result.Indexes as TEDBConfigObjects).Load(WorkStream as TEDBMemoryStream);
      result.MapDefaultTableColumns();
      {
        var _with1 = result as TEDBRemoteCursor;
        // Cursor state is loaded last, after the definitions and the default column mapping.
        _with1.LoadCursorState();
      }
    }
    finally
    {
      SessionManager.Unlock();
    }
    return result;
  }

  /// <summary>
  /// Sends the statement text and reads back a server statement ID, then loads the parameter list
  /// from the rest of the reply into the new statement's ParamValues.
  /// </summary>
  public override TEDBStatementManager PrepareStatement(string StatementToPrepare)
  {
    TEDBStatementManager result;
    TEDBRemoteSessionManager SessionManager;
    SessionManager = FSessionManager;
    SessionManager.Lock();
    try
    {
      SessionManager.CheckForConnection();
      TEDBCommsManager CommsManager;
      TEDBCommsMemoryStream Stream;
      CommsManager = SessionManager.CommsManager;
      CommsManager.StartWriting(250);
      Stream = CommsManager.Stream;
      Stream.WriteInteger(FServerID);
      Stream.WriteString(StatementToPrepare, 0, false);
      CommsManager.FinishWriting();
      SessionManager.SendReceive();
      SessionManager.HandleException();
      int ServerIDToUse;
      {
        var _with2 = SessionManager.CommsManager;
        {
          var _with3 = _with2.Stream;
          ServerIDToUse = _with3.ReadInteger();
        }
      }
      result = new TEDBRemoteStatementManager(this, ServerIDToUse);
      result.ParamValues.Load(SessionManager.CommsManager.Stream);
    }
    finally
    {
      SessionManager.Unlock();
    }
    return result;
  }

  /// <summary>
  /// Same exchange as PrepareStatement, with its own request code, producing a remote procedure
  /// manager.
  /// </summary>
  public override TEDBProcedureManager PrepareProcedure(string ProcedureToPrepare)
  {
    TEDBProcedureManager result;
    TEDBRemoteSessionManager SessionManager;
    SessionManager = FSessionManager;
    SessionManager.Lock();
    try
    {
      SessionManager.CheckForConnection();
      TEDBCommsManager CommsManager;
      TEDBCommsMemoryStream Stream;
      CommsManager = SessionManager.CommsManager;
      CommsManager.StartWriting(260);
      Stream = CommsManager.Stream;
      Stream.WriteInteger(FServerID);
      Stream.WriteString(ProcedureToPrepare, 0, false);
      CommsManager.FinishWriting();
      SessionManager.SendReceive();
      SessionManager.HandleException();
      int ServerIDToUse;
      {
        var _with2 = SessionManager.CommsManager;
        {
          var _with3 = _with2.Stream;
          ServerIDToUse = _with3.ReadInteger();
        }
      }
      result = new TEDBRemoteProcedureManager(this, ServerIDToUse);
      result.ParamValues.Load(SessionManager.CommsManager.Stream);
    }
    finally
    {
      SessionManager.Unlock();
    }
    return result;
  }

  /// <summary>
  /// Same exchange as PrepareStatement, with its own request code, producing a remote script
  /// manager.
  /// </summary>
  public override TEDBScriptManager PrepareScript(string ScriptToPrepare)
  {
    TEDBScriptManager result;
    TEDBRemoteSessionManager SessionManager;
    SessionManager = FSessionManager;
    SessionManager.Lock();
    try
    {
      SessionManager.CheckForConnection();
      TEDBCommsManager CommsManager;
      TEDBCommsMemoryStream Stream;
      CommsManager = SessionManager.CommsManager;
      CommsManager.StartWriting(360);
      Stream = CommsManager.Stream;
      Stream.WriteInteger(FServerID);
      Stream.WriteString(ScriptToPrepare, 0, false);
      CommsManager.FinishWriting();
      SessionManager.SendReceive();
      SessionManager.HandleException();
      int ServerIDToUse;
      {
        var _with2 = SessionManager.CommsManager;
        {
          var _with3 = _with2.Stream;
          ServerIDToUse = _with3.ReadInteger();
        }
      }
      result = new TEDBRemoteScriptManager(this, ServerIDToUse);
      result.ParamValues.Load(SessionManager.CommsManager.Stream);
    }
    finally
    {
      SessionManager.Unlock();
    }
    return result;
  }

  /// <summary>
  /// Sends the table names as a count followed by each name. A null array sends a count of 0 and no
  /// names, while an array of "A" and "B" sends 2, "A", "B".
  /// </summary>
  public override void StartTransaction(string[] TableNames)
  {
    int I;
    TEDBRemoteSessionManager SessionManager;
    SessionManager = FSessionManager;
    SessionManager.Lock();
    try
    {
      SessionManager.CheckForConnection();
      TEDBCommsManager CommsManager;
      TEDBCommsMemoryStream Stream;
      int TableNameCount;
      CommsManager = SessionManager.CommsManager;
      CommsManager.StartWriting(40);
      Stream = CommsManager.Stream;
      Stream.WriteInteger(FServerID);
      TableNameCount = (TableNames != null ? TableNames.Length : 0);
      Stream.WriteInteger(TableNameCount);
      for (I = 0; I < TableNameCount; I++)
        Stream.WriteString(TableNames[I], 0, false);
      CommsManager.FinishWriting();
      SessionManager.SendReceive();
      SessionManager.HandleException();
    }
    finally
    {
      SessionManager.Unlock();
    }
  }

  /// <summary>
  /// Writes FlushAfterCommit and then KeepLocks after the server ID; no reply fields are read.
  /// </summary>
  public override void Commit(bool FlushAfterCommit = true, bool KeepLocks = false)
  {
    TEDBRemoteSessionManager SessionManager;
    SessionManager = FSessionManager;
    SessionManager.Lock();
    try
    {
      SessionManager.CheckForConnection();
      TEDBCommsManager CommsManager;
      TEDBCommsMemoryStream Stream;
      CommsManager = SessionManager.CommsManager;
      CommsManager.StartWriting(41);
      Stream = CommsManager.Stream;
      Stream.WriteInteger(FServerID);
      Stream.WriteBoolean(FlushAfterCommit);
      Stream.WriteBoolean(KeepLocks);
      CommsManager.FinishWriting();
      SessionManager.SendReceive();
      SessionManager.HandleException();
    }
    finally
    {
      SessionManager.Unlock();
    }
  }

  /// <summary>
  /// Sends only the server ID; any server error is left to HandleException.
  /// </summary>
  public override void Rollback()
  {
    TEDBRemoteSessionManager SessionManager;
    SessionManager = FSessionManager;
    SessionManager.Lock();
    try
    {
      SessionManager.CheckForConnection();
      TEDBCommsManager CommsManager;
      CommsManager = SessionManager.CommsManager;
      CommsManager.StartWriting(42);
      CommsManager.Stream.WriteInteger(FServerID);
      CommsManager.FinishWriting();
      SessionManager.SendReceive();
      SessionManager.HandleException();
    }
    finally
    {
      SessionManager.Unlock();
    }
  }

  /// <summary>
  /// Runs the unit class's static initialisation before this class is first used.
  /// </summary>
  static TEDBRemoteDatabaseManager()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbremote.Units.edbremote).TypeHandle);
  }

  /// <summary>
  /// Leaves the session manager unset and the server ID at 0.
  /// </summary>
  public TEDBRemoteDatabaseManager()
    : base()
  {
  }

  /// <summary>
  /// Holds one shared Instance, created in the static constructor, which then also runs the outer
  /// class's static constructor.
  /// </summary>
  [CLSCompliant(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class MetaTEDBRemoteDatabaseManager : TEDBDatabaseManager.iw
  {
    public static global::edbremote.TEDBRemoteDatabaseManager.MetaTEDBRemoteDatabaseManager Instance;

    public MetaTEDBRemoteDatabaseManager()
      : base()
    {
      FInstanceTypeHandle = typeof(TEDBRemoteDatabaseManager).TypeHandle;
      FClassParent = TEDBDatabaseManager.iw.abf;
    }

    static MetaTEDBRemoteDatabaseManager()
    {
      global::edbremote.TEDBRemoteDatabaseManager.MetaTEDBRemoteDatabaseManager.Instance = new TEDBRemoteDatabaseManager.MetaTEDBRemoteDatabaseManager();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbremote.TEDBRemoteDatabaseManager).TypeHandle);
    }

    /// <summary>
    /// Builds a database manager for the given session and server ID.
    /// </summary>
    public override object sp(TEDBRemoteSessionManager SessionManagerToUse, int ID)
    {
      object result;
      result = new global::edbremote.TEDBRemoteDatabaseManager(SessionManagerToUse, ID);
      return result;
    }

    public override object sp()
    {
      object result;
      result = new global::edbremote.TEDBRemoteDatabaseManager();
      return result;
    }
  }


}
}
