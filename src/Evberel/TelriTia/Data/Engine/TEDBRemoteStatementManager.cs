/*
 * Drives a statement held on the remote server under an integer handle. It registers in the
 * database manager's StatementManagers list on construction, and sends a release request on
 * Dispose. Execute sends the handle, option flags and parameter values. It then stores the reply's
 * live-result flag, execution plan, affected row count, elapsed time and statement result in
 * fields, which the Get overrides return until the next Execute. When the server returns a nonzero
 * cursor handle, Execute builds and fills a remote cursor. The session lock and the borrowed comms
 * request are released in finally blocks on every path.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;

	using Borland.Delphi;
	using Borland.Delphi.Units;
	using Evberel.TelriTia.Data.Engine.Units;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;

	/// <summary>
	///  Remote Engine Statement Manager Class
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
	public class TEDBRemoteStatementManager : TEDBStatementManager
	{
		internal TEDBRemoteDatabaseManager FDatabaseManager;
		internal int FServerHandle;
		internal bool FLiveResult;
		internal string FExecutionPlan;
		internal int FAffectedRowCount;
		internal uint FElapsedTime;
		internal bool FStmtResult;
		protected internal int ServerHandle
		{
			get
			{
				return FServerHandle;
			}
		}
		protected internal override TEDBParamValues CreateParamValues()
		{
			TEDBParamValues _Result = default;
			// Called from the constructor, so FDatabaseManager must be assigned beforehand.
			_Result = new TEDBParamValues(FDatabaseManager.SessionManager.Settings.CharacterSet);
			return _Result;
		}
		
		// GetLiveResult
		protected internal override bool GetLiveResult()
		{
			bool _Result = default;
			// This and the following getters return what the last Execute read. Before any Execute
			// they return false, null or 0.
			_Result = FLiveResult;
			return _Result;
		}

		// GetExecutionPlan
		protected internal override string GetExecutionPlan()
		{
			string _Result = default;
			_Result = FExecutionPlan;
			return _Result;
		}

		// GetAffectedRowCount
		protected internal override int GetAffectedRowCount()
		{
			int _Result = default;
			_Result = FAffectedRowCount;
			return _Result;
		}
		
		// GetElapsedTime
		protected internal override uint GetElapsedTime()
		{
			uint _Result = default;
			_Result = FElapsedTime;
			return _Result;
		}
		
		// GetStmtResult
		protected internal override bool GetStmtResult()
		{
			bool _Result = default;
			_Result = FStmtResult;
			return _Result;
		}

		// Create Object
		public TEDBRemoteStatementManager(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse) : base()
		{
			// Set first because CreateParamValues depends on it.
			FDatabaseManager = DatabaseManagerToUse;
			FParamValues = CreateParamValues();
			FDatabaseManager.StatementManagers.AddObject(this, false);
			FServerHandle = ServerHandleToUse;
		}
		
		// Destroy Object
		public override void Dispose()
		{
			TEDBRemoteSessionManager SessionManager = default;
			TEDBCommsRequest Request = default;
			if (!Disposed_) 
			{
				// The object is unregistered before contacting the server, so a failed release
				// still leaves the list consistent.
				FDatabaseManager.StatementManagers.RemoveObject(this, false);
				try 
				{
					SessionManager = FDatabaseManager.SessionManager;
					((TEDBEngineSessionManager) SessionManager).Lock((uint) SessionManager.LockWaitCount, 10);
					try 
					{
						SessionManager.CheckForConnection();
						Request = SessionManager.CommsManager.GetNewRequest();
						try 
						{
							// HandleException can throw here. The catch below absorbs it so
							// disposal always completes.
							Request.StartWriting(252);
							TEDBCommsMemoryStream _StmtWith1 = Request.Stream;
							_StmtWith1.WriteInteger(FServerHandle);
							Request.FinishWriting();
							SessionManager.SendReceive(Request, edbstring.IntToString(FServerHandle));
							SessionManager.HandleException(Request);
						}
						finally
						{
							SessionManager.CommsManager.PutRequest(Request);
						}
					}
					finally
					{
						((TEDBEngineSessionManager) SessionManager).Unlock();
					}
				}
				catch (Exception _Exception1)
				{
					// Errors are unwrapped and dropped rather than rethrown, so base.Dispose and
					// Disposed_ always run once the guard passes.
					object localObject = _Exception1 is RuntimeWrappedException ? ((RuntimeWrappedException) _Exception1).WrappedException : _Exception1;
					Borland.Delphi.Units.System.CurrentException = localObject;
					Borland.Delphi.Units.System.CurrentException = null;
				}
				base.Dispose();
				Disposed_ = true;
			}
		} // Destroy

		// Execute
		public override TEDBCursor Execute()
		{
			TEDBRemoteSessionManager SessionManager = FDatabaseManager.SessionManager;
			TEDBCommsRequest Request = null;
			TEDBCursor _Result = null;
			((TEDBEngineSessionManager) SessionManager).Lock((uint) SessionManager.LockWaitCount, 10);
			try 
			{
				SessionManager.CheckForConnection();
				Request = SessionManager.CommsManager.GetNewRequest();
				try 
				{
					Request.StartWriting(251);
					TEDBCommsMemoryStream _StmtWith1 = Request.Stream;
					// Every field is written unconditionally, unlike the procedure request, and
					// the server reads them by position in this order.
					_StmtWith1.WriteInteger(FServerHandle);
					_StmtWith1.WriteBoolean(WantLiveResult);
					_StmtWith1.WriteBoolean(WantConstrained);
					_StmtWith1.WriteBoolean(WantExecutionPlan);
					// A zero integer sits between the execution-plan flag and the progress flag.
					// Removing it would shift every later field the server reads.
					_StmtWith1.WriteInteger(0);
					_StmtWith1.WriteBoolean(WantProgress);
					_StmtWith1.WriteBoolean(WantStatusMessages);
					_StmtWith1.WriteBoolean(WantLogMessages);
					
					ParamValues.Save(Request.Stream);
					
					Request.FinishWriting();
					// Progress is bracketed around the send and closed in finally, even when the
					// send throws.
					if (WantProgress) 
					{
						SessionManager.StartProgress();
					}
					try 
					{
						SessionManager.SendReceive(Request, edbstring.IntToString(FServerHandle));
					}
					finally
					{
						if (WantProgress) 
						{
							SessionManager.EndProgress();
						}
					}
					// Throws on a server-reported error before any reply field is read, so the
					// cached fields keep their previous values.
					SessionManager.HandleException(Request);
					// Only servers at 1.06 or later send output parameters. For older servers, the
					// reply starts directly with the live-result flag.
					if (SessionManager.ServerEngineVersion >= 1.06M) 
					{
						ParamValues.LoadOutputParams(Request.Stream);
					}
					TEDBCommsMemoryStream _StmtWith2 = Request.Stream;
					// These reads must match the server's write order exactly. One missing or
					// extra read misaligns every value after it.
					FLiveResult = _StmtWith2.ReadBoolean();
					_StmtWith2.ReadString(ref FExecutionPlan, false, 0);
					FAffectedRowCount = _StmtWith2.ReadInteger();
					FElapsedTime = (uint) _StmtWith2.ReadInteger();
					// Servers older than 2.08 do not send this flag. For example, with 2.07 it is
					// set to false, and the next integer read is the cursor handle.
					if (SessionManager.ServerEngineVersion >= 2.08M) 
					{
						FStmtResult = _StmtWith2.ReadBoolean();
					}
					else
					{
						FStmtResult = false;
					}
					// Zero means the statement produced no cursor, and Execute returns null.
					int CursorHandle = _StmtWith2.ReadInteger();
					if (CursorHandle != 0) 
					{
						
						bool WantNavigate = default;
						bool WantChanges = default;
						string CursorAlias = null;
						TEDBCommsMemoryStream _StmtWith3 = Request.Stream;
						_StmtWith3.ReadString(ref CursorAlias, false, 0);
						WantNavigate = _StmtWith3.ReadBoolean();
						WantChanges = _StmtWith3.ReadBoolean();
						_Result = new TEDBRemoteCursor(FDatabaseManager, CursorHandle, CursorAlias, WantNavigate, WantChanges);
						// Catalog versions are assigned before the Load calls that read from the
						// stream.
						_Result.Columns.CatalogVersion = SessionManager.ServerEngineVersion;
						_Result.Indexes.CatalogVersion = SessionManager.ServerEngineVersion;
						_Result.Columns.Load(Request.Stream);
						_Result.Columns.Parser = SessionManager.Parser;
						_Result.Columns.Validater = SessionManager.Validater;
						_Result.Columns.Builder = SessionManager.Builder;
						
						// Compile runs only after parser, validater and builder are attached.
						_Result.Columns.Compile();
						
						_Result.CursorColumns.Load(Request.Stream);
						_Result.Indexes.Load(Request.Stream);
						
						TEDBRemoteCursor _StmtWith4 = (TEDBRemoteCursor) _Result;
						// Consumes the remaining reply bytes into the cursor's state.
						_StmtWith4.LoadCursorState(Request);
					}
					else
					{
						_Result = null;
					}
				}
				finally
				{
					SessionManager.CommsManager.PutRequest(Request);
				}
			}
			finally
			{
				((TEDBEngineSessionManager) SessionManager).Unlock();
			}
			return _Result;
		} // Execute

		static TEDBRemoteStatementManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbremote).TypeHandle);
		}
		
		[ComVisible(false)]
		[CLSCompliant(false)]
		new public class TEDBRemoteStatementManagerClass : TEDBStatementManager.TEDBStatementManagerClass
		{
		
			public static TEDBRemoteStatementManagerClass RemoteStatementManagerClassInstance = new TEDBRemoteStatementManager.TEDBRemoteStatementManagerClass();
			
			public TEDBRemoteStatementManagerClass()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteStatementManager).TypeHandle;
				FClassParent = TEDBStatementManager.TEDBStatementManagerClass.StatementManagerClassInstance;
			}

			static TEDBRemoteStatementManagerClass()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteStatementManager).TypeHandle);
			}

			/// <summary> Create Object </summary>		
			public override object CreateObject(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse)
			{
				object _Result = null;
				// The constructor registers the new manager with DatabaseManagerToUse.
				_Result = new TEDBRemoteStatementManager(DatabaseManagerToUse, ServerHandleToUse);
				return _Result;
			}

		}
	}
}
