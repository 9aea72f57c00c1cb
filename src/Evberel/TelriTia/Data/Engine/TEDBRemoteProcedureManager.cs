/*
 * Drives a procedure held on the remote server under an integer handle. Construction registers the
 * object in the database manager's ProcedureManagers list. Execute sends the handle, option flags
 * and parameter values, then reads back output parameters, elapsed time and an optional cursor.
 * Dispose unregisters the object and asks the server to release the handle. Each round trip takes
 * the session manager's lock and a request from its comms manager, and both are handed back in
 * finally blocks even when the exchange throws.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;

	using Borland.Delphi;
	using Borland.Delphi.Units;
	using Evberel.TelriTia.Data.Engine.Units;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	///  Remote Engine Procedure Manager Class
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
	public class TEDBRemoteProcedureManager : TEDBProcedureManager
	{
		internal TEDBRemoteDatabaseManager FDatabaseManager;
		internal int FServerHandle;
		internal uint FElapsedTime;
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
			// Called from the constructor, so FDatabaseManager must already be assigned when this
			// runs.
			_Result = new TEDBParamValues(FDatabaseManager.SessionManager.Settings.CharacterSet);
			return _Result;
		}

		// GetElapsedTime
		protected internal override uint GetElapsedTime()
		{
			uint _Result = default;
			// Execute updates this only for servers at version 1.06 or later. Otherwise it stays
			// 0, or keeps the value from an earlier run.
			_Result = FElapsedTime;
			return _Result;
		}

		// Create Object
		public TEDBRemoteProcedureManager(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse) : base()
		{
			// Assigned first because CreateParamValues, on the next line, reads the session
			// through it.
			FDatabaseManager = DatabaseManagerToUse;
			FParamValues = CreateParamValues();
			// Dispose removes the object from this list again.
			FDatabaseManager.ProcedureManagers.AddObject(this, false);
			FServerHandle = ServerHandleToUse;
		}
		
		// Destroy Object
		public override void Dispose()
		{
			TEDBRemoteSessionManager SessionManager = default;
			TEDBCommsRequest Request = default;
			// Disposed_ makes a second Dispose call do nothing.
			if (!Disposed_) 
			{
				// The object is unregistered before the network call, so it is no longer listed
				// even if the release request fails.
				FDatabaseManager.ProcedureManagers.RemoveObject(this, false);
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
							// This request carries only the handle. HandleException may throw on a
							// server error, and the catch below absorbs that.
							Request.StartWriting(262);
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
					// Any failure in the release round trip is unwrapped, stored briefly and not
					// rethrown, so base.Dispose and the disposed flag are still reached.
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
					Request.StartWriting(261);
					TEDBCommsMemoryStream _StmtWith1 = Request.Stream;
					_StmtWith1.WriteInteger(FServerHandle);
					// The three flags are sent only to servers at 1.02 or later. For example, a
					// 1.01 server receives the handle followed directly by the parameter values.
					if (SessionManager.ServerEngineVersion >= 1.02M) 
					{
						_StmtWith1.WriteBoolean(WantProgress);
						_StmtWith1.WriteBoolean(WantStatusMessages);
						_StmtWith1.WriteBoolean(WantLogMessages);
					}
					
					ParamValues.Save(Request.Stream);
					
					Request.FinishWriting();
					if (WantProgress) 
					{
						// Progress is opened before the send and closed in the finally below, so
						// it ends even if SendReceive throws.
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
					// Runs after EndProgress, so a reported server error still closes progress
					// first.
					SessionManager.HandleException(Request);
					
					// The reply is read strictly by position: output parameters, then elapsed time
					// (servers 1.06 and later), then the cursor handle and the cursor details.
					ParamValues.LoadOutputParams(Request.Stream);
					if (SessionManager.ServerEngineVersion >= 1.06M) 
					{
						TEDBCommsMemoryStream _StmtWith3 = Request.Stream;
						FElapsedTime = (uint) _StmtWith3.ReadInteger();
					}
					TEDBCommsMemoryStream _StmtWith2 = Request.Stream;
					int CursorHandle = _StmtWith2.ReadInteger();
					// A zero handle means the procedure returned no result set, and Execute then
					// returns null.
					if (CursorHandle != 0) 
					{
						
						string CursorAlias = null;
						bool WantNavigate = default;
						bool WantChanges = default;
						TEDBCommsMemoryStream _StmtWith4 = Request.Stream;
						_StmtWith4.ReadString(ref CursorAlias, false, 0);
						WantNavigate = _StmtWith4.ReadBoolean();
						WantChanges = _StmtWith4.ReadBoolean();
						_Result = new TEDBRemoteCursor(FDatabaseManager, CursorHandle, CursorAlias, WantNavigate, WantChanges);
						// Both catalog versions are set before the Load calls that read from the
						// stream.
						_Result.Columns.CatalogVersion = SessionManager.ServerEngineVersion;
						_Result.Indexes.CatalogVersion = SessionManager.ServerEngineVersion;
						_Result.Columns.Load(Request.Stream);
						_Result.Columns.Parser = SessionManager.Parser;
						_Result.Columns.Validater = SessionManager.Validater;
						_Result.Columns.Builder = SessionManager.Builder;
						
						// Compiled only after parser, validater and builder are attached.
						_Result.Columns.Compile();
						
						_Result.CursorColumns.Load(Request.Stream);
						_Result.Indexes.Load(Request.Stream);
						
						TEDBRemoteCursor _StmtWith5 = (TEDBRemoteCursor) _Result;
						// Reads the rest of the reply into the new cursor's state.
						_StmtWith5.LoadCursorState(Request);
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

		static TEDBRemoteProcedureManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbremote).TypeHandle);
		}
		
		[CLSCompliant(false)]
		[ComVisible(false)]
		new public class TEDBRemoteProcedureManagerClass : TEDBProcedureManager.jv
		{
		
			public static TEDBRemoteProcedureManagerClass RemoteProcedureManagerClassInstance = new TEDBRemoteProcedureManager.TEDBRemoteProcedureManagerClass();
			
			public TEDBRemoteProcedureManagerClass()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteProcedureManager).TypeHandle;
				FClassParent = TEDBProcedureManager.jv.agj;
			}

			static TEDBRemoteProcedureManagerClass()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteProcedureManager).TypeHandle);
			}

			/// <summary> Create Object </summary>		
			public override object xg(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse)
			{
				// The new manager registers itself with DatabaseManagerToUse in its constructor.
				object _Result = null;
				_Result = new TEDBRemoteProcedureManager(DatabaseManagerToUse, ServerHandleToUse);
				return _Result;
			}

		}
	}
}
