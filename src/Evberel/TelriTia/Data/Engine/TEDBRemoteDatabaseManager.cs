/*
 * Acts as the client side of a database held on a remote server: each operation becomes one
 * request to the server and is tagged with the server-side database handle given at construction.
 * Every operation follows the same pattern. It locks the shared session manager, checks the
 * connection and takes a request from the session's comms manager. It writes a request code, the
 * handle and the arguments, sends and receives, and raises any error the server sent back. It then
 * reads the reply fields in order and builds a remote cursor, statement, procedure or script
 * manager from the returned handle. The request always goes back to the comms manager and the
 * session is always unlocked, even when a step throws. Some reply and request fields depend on the
 * session's ServerEngineVersion.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
  [TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
  public class TEDBRemoteDatabaseManager : TEDBDatabaseManager
  {
    /// <summary>
    /// Server-side handle of this database; it is sent as the first field of every request so the
    /// server knows which database the call is for.
    /// </summary>
    protected internal Int32 ServerHandle
    {
      get
      {
        int Result = FServerHandle;
        return Result;
      }
    }

    /// <summary>
    /// Shared with other objects; every request made here runs under this session's lock, and this
    /// class never creates or frees the session.
    /// </summary>
    internal TEDBRemoteSessionManager FSessionManager;
    internal Int32 FServerHandle;

    /// <summary>
    /// Only stores both values; no connection is made and no request is sent until an operation is
    /// called.
    /// </summary>
    public TEDBRemoteDatabaseManager(TEDBRemoteSessionManager SessionManagerToUse, Int32 ServerHandleToUse) : base()
    {
      FSessionManager = SessionManagerToUse;
      FServerHandle = ServerHandleToUse;
    }

    /// <summary>
    /// Close runs inside try so that base.Dispose still runs when Close throws; the Disposed_ flag
    /// makes a second call do nothing.
    /// </summary>
    public override void Dispose()
    {
      if (!Disposed_)
      {
        try
        {
          Close(true);
        }
        finally
        {
          base.Dispose();
        }
        Disposed_ = true;
      }
    }

    [Browsable(false)]
    public TEDBRemoteSessionManager SessionManager
    {
      get
      {
        TEDBRemoteSessionManager Result = FSessionManager;
        return Result;
      }
    }

    public override TEDBCursor OpenTable([In]String SchemaName, [In]String TableName, [DefaultParameterValue(false)]Boolean OpenReadOnly, [DefaultParameterValue(false)]Boolean OpenExclusive)
    {
      // Takes the session lock before any traffic, so calls on the same session cannot mix their
      // requests and replies; the outer finally releases it.
      TEDBRemoteSessionManager Session = FSessionManager;
      ((TEDBEngineSessionManager)Session).Lock((UInt32)Session.LockWaitCount, 10);
      TEDBCommsRequest Request;
      TEDBCursor Result;
      try
      {
        Session.CheckForConnection();
        Request = Session.CommsManager.GetNewRequest();
        try
        {
          // After the request code the server expects, in this order, the database handle, schema
          // name, table name, read-only flag and exclusive flag.
          Request.StartWriting(123);
          TEDBCommsMemoryStream WriteStream = Request.Stream;
          WriteStream.WriteInteger(FServerHandle);
          WriteStream.WriteString(SchemaName, 0, false, 0);
          WriteStream.WriteString(TableName, 0, false, 0);
          WriteStream.WriteBoolean(OpenReadOnly);
          WriteStream.WriteBoolean(OpenExclusive);
          Request.FinishWriting();
          // SendReceive fills Request.Stream with the reply; HandleException must run before any
          // reply field is read, so a server error surfaces as an exception and is not parsed as
          // data.
          Session.SendReceive(Request, TableName);
          Session.HandleException(Request);
          Int32 CursorHandle;
          Boolean ServerFlag;
          TEDBCommsMemoryStream ReadStream = Request.Stream;
          CursorHandle = ReadStream.ReadInteger();
          // Servers at engine version 1.06 or later add a Boolean after the cursor handle; older
          // servers leave it out, so false is used.
          if (Session.ServerEngineVersion >= (Currency)1.06)
          {
            ServerFlag = ReadStream.ReadBoolean();
          }
          else
          {
            ServerFlag = false;
          }
          // The version is copied into the column and index lists before they are loaded, so it is
          // already set when their data is read from the stream.
          Result = new TEDBRemoteCursor(this, CursorHandle, TableName, ServerFlag, OpenExclusive);
          Result.Columns.CatalogVersion = Session.ServerEngineVersion;
          Result.Indexes.CatalogVersion = Session.ServerEngineVersion;
          Result.Columns.Load((TEDBMemoryStream)Request.Stream);
          Result.Columns.Parser = Session.Parser;
          Result.Columns.Validater = Session.Validater;
          Result.Columns.Builder = Session.Builder;
          // Compile runs only after Parser, Validater and Builder are assigned from the session,
          // so the column list has them when it compiles.
          Result.Columns.Compile();
          // From 2.03 on, the reply holds cursor columns between the table columns and the
          // indexes; skipping this read on such a server would shift every later field.
          if (Session.ServerEngineVersion >= (Currency)2.03)
          {
            ((TEDBConfigObjects)Result.CursorColumns).Load((TEDBMemoryStream)Request.Stream);
          }
          ((TEDBConfigObjects)Result.Indexes).Load((TEDBMemoryStream)Request.Stream);
          // Before 2.03 no cursor-column data is sent, so MapDefaultTableColumns sets up the
          // cursor columns from the table columns.
          if (Session.ServerEngineVersion < (Currency)2.03)
          {
            Result.MapDefaultTableColumns();
          }
          TEDBRemoteCursor RemoteCursor = (TEDBRemoteCursor)Result;
          // The cursor state is the last part of the reply and is read only after columns and
          // indexes have used up their part of the stream.
          RemoteCursor.LoadCursorState(Request);
        }
        finally
        {
          // Hands the request back to the comms manager whether the exchange worked or threw.
          Session.CommsManager.PutRequest(Request);
        }
      }
      finally
      {
        ((TEDBEngineSessionManager)Session).Unlock();
      }
      return Result;
    }

    /// <summary>
    /// Sends the database handle and the statement text, then builds a TEDBRemoteStatementManager
    /// from the returned statement handle and loads its parameter list from the rest of the reply.
    /// </summary>
    public override TEDBStatementManager PrepareStatement([In]String StatementToPrepare)
    {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager Session = FSessionManager;
      ((TEDBEngineSessionManager)Session).Lock((UInt32)Session.LockWaitCount, 10);
      TEDBCommsMemoryStream WriteStream;
      TEDBStatementManager Result;
      try
      {
        Session.CheckForConnection();
        Request = Session.CommsManager.GetNewRequest();
        try
        {
          Request.StartWriting(250);
          WriteStream = Request.Stream;
          WriteStream.WriteInteger(FServerHandle);
          WriteStream.WriteString(StatementToPrepare, 0, false, 0);
          Request.FinishWriting();
          Session.SendReceive(Request, StatementToPrepare);
          Session.HandleException(Request);
          int StatementHandle;
          TEDBCommsMemoryStream ReadStream = Request.Stream;
          StatementHandle = ReadStream.ReadInteger();
          Result = new TEDBRemoteStatementManager(this, StatementHandle);
          Result.ParamValues.Load(Request.Stream);
        }
        finally
        {
          Session.CommsManager.PutRequest(Request);
        }
      }
      finally
      {
        ((TEDBEngineSessionManager)Session).Unlock();
      }
      return Result;
    }

    /// <summary>
    /// Same exchange as PrepareStatement but with a different request code; the reply gives a
    /// procedure handle and its parameter values.
    /// </summary>
    public override TEDBProcedureManager PrepareProcedure([In]String ProcedureToPrepare)
    {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager Session = FSessionManager;
      ((TEDBEngineSessionManager)Session).Lock((UInt32)Session.LockWaitCount, 10);
      TEDBCommsMemoryStream WriteStream;
      TEDBProcedureManager Result;
      try
      {
        Session.CheckForConnection();
        Request = Session.CommsManager.GetNewRequest();
        try
        {
          Request.StartWriting(260);
          WriteStream = Request.Stream;
          WriteStream.WriteInteger(FServerHandle);
          WriteStream.WriteString(ProcedureToPrepare, 0, false, 0);
          Request.FinishWriting();
          Session.SendReceive(Request, ProcedureToPrepare);
          Session.HandleException(Request);
          int ProcedureHandle;
          TEDBCommsMemoryStream ReadStream = Request.Stream;
          ProcedureHandle = ReadStream.ReadInteger();
          Result = new TEDBRemoteProcedureManager(this, ProcedureHandle);
          Result.ParamValues.Load(Request.Stream);
        }
        finally
        {
          Session.CommsManager.PutRequest(Request);
        }
      }
      finally
      {
        ((TEDBEngineSessionManager)Session).Unlock();
      }
      return Result;
    }

    /// <summary>
    /// Same pattern for scripts: the reply carries a script handle, then the script's parameter
    /// values.
    /// </summary>
    public override TEDBScriptManager PrepareScript([In]String ScriptToPrepare)
    {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager Session = FSessionManager;
      ((TEDBEngineSessionManager)Session).Lock((UInt32)Session.LockWaitCount, 10);
      TEDBCommsMemoryStream WriteStream;
      TEDBScriptManager Result;
      try
      {
        Session.CheckForConnection();
        Request = Session.CommsManager.GetNewRequest();
        try
        {
          Request.StartWriting(360);
          WriteStream = Request.Stream;
          WriteStream.WriteInteger(FServerHandle);
          WriteStream.WriteString(ScriptToPrepare, 0, false, 0);
          Request.FinishWriting();
          Session.SendReceive(Request, ScriptToPrepare);
          Session.HandleException(Request);
          int ScriptHandle;
          TEDBCommsMemoryStream ReadStream = Request.Stream;
          ScriptHandle = ReadStream.ReadInteger();
          Result = new TEDBRemoteScriptManager(this, ScriptHandle);
          Result.ParamValues.Load(Request.Stream);
        }
        finally
        {
          Session.CommsManager.PutRequest(Request);
        }
      }
      finally
      {
        ((TEDBEngineSessionManager)Session).Unlock();
      }
      return Result;
    }

    /// <summary>
    /// The table list goes as a count followed by each name; a null array is sent as a count of
    /// zero and no names. For example {"A", "B"} writes the handle, 2, "A", "B".
    /// </summary>
    public override void StartTransaction([In]String[] TableNames, [DefaultParameterValue(-1)]Int32 LockTimeout)
    {
      TEDBRemoteSessionManager Session = FSessionManager;
      ((TEDBEngineSessionManager)Session).Lock((UInt32)Session.LockWaitCount, 10);
      try
      {
        Session.CheckForConnection();
        TEDBCommsMemoryStream WriteStream;
        TEDBCommsRequest Request = Session.CommsManager.GetNewRequest();
        try
        {
          Request.StartWriting(40);
          WriteStream = Request.Stream;
          WriteStream.WriteInteger(FServerHandle);
          int Count = TableNames != null ? TableNames.Length : 0;
          WriteStream.WriteInteger(Count);
          for (int I = 0; I < Count; I++)
          {
            WriteStream.WriteString(TableNames[I], 0, false, 0);
          }
          // LockTimeout, which defaults to -1, is written only for servers at 2.03 or later; older
          // servers get no timeout field.
          if (Session.ServerEngineVersion >= (Currency)2.03)
          {
            WriteStream.WriteInteger(LockTimeout);
          }
          Request.FinishWriting();
          // The server handle, as a string, is the text given to SendReceive in the transaction
          // calls, while the prepare calls pass their statement or table name.
          Session.SendReceive(Request, Units.edbstring.IntToString(FServerHandle));
          Session.HandleException(Request);
        }
        finally
        {
          Session.CommsManager.PutRequest(Request);
        }
      }
      finally
      {
        ((TEDBEngineSessionManager)Session).Unlock();
      }
    }

    /// <summary>
    /// Sends both flags as given after the handle; the reply is only checked for a server error and
    /// nothing else is read.
    /// </summary>
    public override void Commit([DefaultParameterValue(true)]Boolean FlushAfterCommit, [DefaultParameterValue(false)]Boolean KeepLocks)
    {
      TEDBRemoteSessionManager Session = FSessionManager;
      ((TEDBEngineSessionManager)Session).Lock((UInt32)Session.LockWaitCount, 10);
      try
      {
        Session.CheckForConnection();
        TEDBCommsRequest Request = Session.CommsManager.GetNewRequest();
        try
        {
          Request.StartWriting(41);
          TEDBCommsMemoryStream WriteStream = Request.Stream;
          WriteStream.WriteInteger(FServerHandle);
          WriteStream.WriteBoolean(FlushAfterCommit);
          WriteStream.WriteBoolean(KeepLocks);
          Request.FinishWriting();
          Session.SendReceive(Request, Units.edbstring.IntToString(FServerHandle));
          Session.HandleException(Request);
        }
        finally
        {
          Session.CommsManager.PutRequest(Request);
        }
      }
      finally
      {
        ((TEDBEngineSessionManager)Session).Unlock();
      }
    }

    /// <summary>
    /// The handle is the only field written; the reply is checked only for a server error.
    /// </summary>
    public override void Rollback()
    {
      TEDBRemoteSessionManager Session = FSessionManager;
      ((TEDBEngineSessionManager)Session).Lock((UInt32)Session.LockWaitCount, 10);
      try
      {
        Session.CheckForConnection();
        TEDBCommsRequest Request = Session.CommsManager.GetNewRequest();
        try
        {
          Request.StartWriting(42);
          Request.Stream.WriteInteger(FServerHandle);
          Request.FinishWriting();
          Session.SendReceive(Request, Units.edbstring.IntToString(FServerHandle));
          Session.HandleException(Request);
        }
        finally
        {
          Session.CommsManager.PutRequest(Request);
        }
      }
      finally
      {
        ((TEDBEngineSessionManager)Session).Unlock();
      }
    }

    /// <summary>
    /// The constructor points FInstanceTypeHandle at TEDBRemoteDatabaseManager and sets
    /// FClassParent to TEDBDatabaseManager.jx.agl.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    public class rc : TEDBDatabaseManager.jx
    {
      public static rc anp;

      public rc() : base()
      {
        FInstanceTypeHandle = typeof(TEDBRemoteDatabaseManager).TypeHandle;
        FClassParent = TEDBDatabaseManager.jx.agl;
      }

      /// <summary>
      /// Creates the shared instance anp, then runs TEDBRemoteDatabaseManager's static constructor,
      /// which in turn runs the one for edbremote.
      /// </summary>
      static rc()
      {
        anp = new rc();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteDatabaseManager).TypeHandle);
      }

      /// <summary>
      /// Overrides the factory to pass both arguments on to the TEDBRemoteDatabaseManager
      /// constructor.
      /// </summary>
      public override Object xg(TEDBRemoteSessionManager SessionManagerToUse, Int32 ServerHandleToUse)
      {
        Object obj = new TEDBRemoteDatabaseManager(SessionManagerToUse, ServerHandleToUse);
        return obj;
      }
    }

    /// <summary>
    /// Forces the edbremote unit's class constructor to run before this type is first used.
    /// </summary>
    static TEDBRemoteDatabaseManager()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.edbremote).TypeHandle);
    }
  }
}
