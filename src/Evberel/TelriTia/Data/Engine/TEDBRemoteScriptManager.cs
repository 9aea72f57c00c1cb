/*
 * Acts as the client side of a script held on a remote database server, which knows the script by
 * an integer server handle. Every operation follows one sequence. It locks the session manager,
 * checks the connection and takes a request from the comms manager. It then writes a request code,
 * the server handle and any arguments, sends and receives, and calls HandleException on the reply.
 * Only after that does it read the reply, with the request returned and the session unlocked in
 * finally blocks. Execute and GetDebugCursor rebuild a remote cursor from the reply whenever the
 * server returns a nonzero cursor handle. The object registers itself in its database manager's
 * ScriptManagers list when built and removes itself on Dispose, which also sends a request with
 * its handle.
 */
using System;
using System.Runtime.InteropServices;
using Evberel;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
	public class TEDBRemoteScriptManager : TEDBScriptManager
	{
		/// <summary>
		/// Class reference for TEDBRemoteScriptManager; the static constructor creates its single
		/// shared Instance and then forces the outer class's static constructor to run.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class MetaClass : TEDBScriptManager.jw
		{
			public static MetaClass Instance;
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteScriptManager).TypeHandle;
				FClassParent = TEDBScriptManager.jw.agk;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteScriptManager).TypeHandle);
			}
			
			/// <summary>
			/// Factory used through the class reference: it builds a new remote script manager
			/// bound to the given database manager and server handle, returned as object.
			/// </summary>
			public override object xg(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse)
			{
				object Result = new TEDBRemoteScriptManager(DatabaseManagerToUse, ServerHandleToUse);
				return Result;
			}
			
		}
		
		/// <summary>
		/// Database manager whose session manager carries every request made here; it must be set
		/// before CreateParamValues runs, since that reads the session settings through it.
		/// </summary>
		internal TEDBRemoteDatabaseManager FDatabaseManager;
		/// <summary>
		/// Server-side handle of this script; it is the first value after the request code in every
		/// request, and Execute and Dispose also pass it as text to SendReceive.
		/// </summary>
		internal int FServerHandle;
		
		protected internal int ServerHandle
		{
			get
			{
				int Result = (int) 0;
				Result = this.FServerHandle;
				return Result;
			}
		}
		
		/// <summary>
		/// Elapsed time taken from server replies. Execute fills it only when the server engine
		/// version is at least 1.06. GetDebugCursor fills it on every reply that gets past
		/// HandleException. Until one of them does, it stays 0.
		/// </summary>
		internal uint FElapsedTime;
		
		/// <summary>
		/// Parameter values are created with the character set from the session settings, so their
		/// encoding follows the session's configuration.
		/// </summary>
		protected internal override TEDBParamValues CreateParamValues()
		{
			TEDBParamValues Result = null;
			Result = new TEDBParamValues(this.FDatabaseManager.SessionManager.Settings.CharacterSet);
			return Result;
		}
		
		protected internal override uint GetElapsedTime()
		{
			uint Result = (uint) 0;
			Result = this.FElapsedTime;
			return Result;
		}
		
		/// <summary>
		/// The order matters: FDatabaseManager is assigned first because CreateParamValues reads
		/// the session settings through it. Registration in ScriptManagers comes next, and the
		/// server handle is stored last.
		/// </summary>
		public TEDBRemoteScriptManager(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse)
		{
			this.FDatabaseManager = DatabaseManagerToUse;
			FParamValues = CreateParamValues();
			FDatabaseManager.ScriptManagers.AddObject(this, false);
			this.FServerHandle = ServerHandleToUse;
		}
		
		/// <summary>
		/// Unregisters from ScriptManagers first, then sends request 362 with the server handle
		/// while holding the session lock. Any exception from that exchange is caught and not
		/// rethrown, so base.Dispose and the Disposed_ flag are still reached. Because of
		/// Disposed_, a second call does nothing.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				FDatabaseManager.ScriptManagers.RemoveObject(this, false);
				try
				{
					{
						TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
						((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
						try
						{
							_0_.CheckForConnection();
							{
								TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
								try
								{
									TEDBCommsMemoryStream _2_ = null;
									_1_.StartWriting(362);
									_2_ = _1_.Stream;
									_2_.WriteInteger(this.FServerHandle);
									_1_.FinishWriting();
									_0_.SendReceive(_1_, edbstring.IntToString(this.FServerHandle));
									_0_.HandleException(_1_);
								}
								finally
								{
									// The request goes back to the comms manager whether or not
									// SendReceive or HandleException threw.
									_0_.CommsManager.PutRequest(_1_);
								}
							}
						}
						finally
						{
							((TEDBEngineSessionManager) _0_).Unlock();
						}
					}
				}
				catch (Exception E)
				{
					// Non-Exception throws arrive wrapped in RuntimeWrappedException; the wrapped
					// object is unwrapped before it is stored and then cleared.
					object WrappedException = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) E).WrappedException : E;
					Borland.Delphi.Units.System.aps = WrappedException;
					Borland.Delphi.Units.System.aps = null;
				}
				base.Dispose();
				this.Disposed_ = true;
			}
		}
		
		/// <summary>
		/// Sends request 361 with the handle, three callback flags and the parameter values, and
		/// waits for the reply. The reply is read in a fixed order: output parameters, then the
		/// elapsed time (newer servers only), then the cursor handle. A nonzero handle is followed
		/// by the cursor's description. With a zero handle the method returns null.
		/// </summary>
		public override TEDBCursor Execute()
		{
			TEDBCursor Result = null;
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(361);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							// These three flags are written in this order, immediately before the
							// parameter values; the reply is read only after HandleException.
							_2_.WriteBoolean(WantProgress);
							_2_.WriteBoolean(WantStatusMessages);
							_2_.WriteBoolean(WantLogMessages);
							ParamValues.Save(_1_.Stream);
							_1_.FinishWriting();
							// Progress is started only when WantProgress is set, and the finally
							// below ends it under the same test, so a failed send still ends it.
							if (WantProgress)
							{
								_0_.StartProgress();
							}
							try
							{
								_0_.SendReceive(_1_, edbstring.IntToString(this.FServerHandle));
							}
							finally
							{
								if (WantProgress)
								{
									_0_.EndProgress();
								}
							}
						
							// HandleException runs before any read, so a server error is raised
							// here and the reply body is never parsed as data.
							_0_.HandleException(_1_);
							// Output parameters come first in the reply, so they must be loaded
							// before the elapsed time and cursor handle are read from the same
							// stream.
							ParamValues.LoadOutputParams(_1_.Stream);
							{
								TEDBCommsMemoryStream _3_ = _1_.Stream;
								{
									int CursorHandle = (int) 0;
									// Example: with a server at version 1.05 no elapsed time is
									// read, so the next integer is taken as the cursor handle and
									// FElapsedTime keeps its previous value.
									if (_0_.ServerEngineVersion >= (Borland.Delphi.Currency) 1.06)
									{
										FElapsedTime = (uint) _3_.ReadInteger();
									}

									CursorHandle = _3_.ReadInteger();
									if (CursorHandle != 0)
									{
										{
											string TableName = (string) "";
											bool ReadOnly = (bool) false;
											bool IsSystemTable = (bool) false;
											TEDBCommsMemoryStream _4_ = _1_.Stream;
											{
												// The cursor description starts with the table name,
												// then the read-only flag, then the system-table
												// flag, read in exactly this order.
												_4_.ReadString(ref TableName, false, 0);
												ReadOnly = _4_.ReadBoolean();
												IsSystemTable = _4_.ReadBoolean();
											}
										
											// The catalog versions of columns and indexes are set
											// from the server engine version before any definition
											// is loaded from the stream.
											Result = new TEDBRemoteCursor(this.FDatabaseManager, CursorHandle, TableName, ReadOnly, IsSystemTable);
											Result.Columns.CatalogVersion = _0_.ServerEngineVersion;
											Result.Indexes.CatalogVersion = _0_.ServerEngineVersion;
											Result.Columns.Load((TEDBMemoryStream) _1_.Stream);
											// The session's parser, validater and builder are
											// attached after the columns are loaded and before
											// Compile. After that the stream still holds cursor
											// columns, indexes and cursor state, in that order.
											Result.Columns.Parser = _0_.Parser;
											Result.Columns.Validater = _0_.Validater;
											Result.Columns.Builder = _0_.Builder;
											Result.Columns.Compile();
											((TEDBConfigObjects) Result.CursorColumns).Load((TEDBMemoryStream) _1_.Stream);
											((TEDBConfigObjects) Result.Indexes).Load((TEDBMemoryStream) _1_.Stream);
											((TEDBRemoteCursor) Result).LoadCursorState(_1_);
										}

									}
									else
									{
										Result = null;
									}

								}
							
							}
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Sends request 365 with the handle and line number and returns the boolean the server
		/// writes back.
		/// </summary>
		public override bool SetBreakpoint(int LineNumber)
		{
			bool Result = (bool) false;
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(365);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_2_.WriteInteger(LineNumber);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
							{
								TEDBCommsMemoryStream _3_ = _1_.Stream;
								Result = _3_.ReadBoolean();
							}
						
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Same exchange as SetBreakpoint, with request code 366; the result is the server's
		/// boolean for that line.
		/// </summary>
		public override bool BreakpointSet(int LineNumber)
		{
			bool Result = (bool) false;
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(366);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_2_.WriteInteger(LineNumber);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
							{
								TEDBCommsMemoryStream _3_ = _1_.Stream;
								Result = _3_.ReadBoolean();
							}
						
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Same exchange as SetBreakpoint, with request code 367; the result is the server's
		/// boolean reply.
		/// </summary>
		public override bool RemoveBreakpoint(int LineNumber)
		{
			bool Result = (bool) false;
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(367);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_2_.WriteInteger(LineNumber);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
							{
								TEDBCommsMemoryStream _3_ = _1_.Stream;
								Result = _3_.ReadBoolean();
							}
						
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Sends request 363 with the same header as Execute plus WantDebug, then the parameter
		/// values, and reads nothing back beyond HandleException. Progress started here is not
		/// ended in this method; GetDebugCursor ends it when WantProgress is set.
		/// </summary>
		public override void Debug()
		{
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(363);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_2_.WriteBoolean(WantProgress);
							_2_.WriteBoolean(WantStatusMessages);
							_2_.WriteBoolean(WantLogMessages);
							_2_.WriteBoolean(WantDebug);
							// Example: for a server at version 2.01 WantDebugExceptions is not
							// written, so the parameter values follow WantDebug directly.
							if (_0_.ServerEngineVersion >= (Borland.Delphi.Currency) 2.02)
							{
								_2_.WriteBoolean(WantDebugExceptions);
							}

							ParamValues.Save(_1_.Stream);
							_1_.FinishWriting();
							if (WantProgress)
							{
								_0_.StartProgress();
							}

							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
		}
		
		/// <summary>
		/// Sends request 364 with the handle and parses the reply like Execute, with one
		/// difference: the elapsed time is read with no version check.
		/// </summary>
		public override TEDBCursor GetDebugCursor()
		{
			TEDBCursor Result = null;
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(364);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							// Ends the progress that Debug started, under the same WantProgress
							// test.
							if (WantProgress)
							{
								_0_.EndProgress();
							}

							_0_.HandleException(_1_);
							ParamValues.LoadOutputParams(_1_.Stream);
							{
								TEDBCommsMemoryStream _3_ = _1_.Stream;
								FElapsedTime = (uint) _3_.ReadInteger();
								{
									int CursorHandle = (int) 0;
									CursorHandle = _3_.ReadInteger();
									if (CursorHandle != 0)
									{
										{
											string TableName = (string) "";
											bool ReadOnly = (bool) false;
											bool IsSystemTable = (bool) false;
											TEDBCommsMemoryStream _4_ = _1_.Stream;
											_4_.ReadString(ref TableName, false, 0);
											ReadOnly = _4_.ReadBoolean();
											IsSystemTable = _4_.ReadBoolean();
											Result = new TEDBRemoteCursor(this.FDatabaseManager, CursorHandle, TableName, ReadOnly, IsSystemTable);
											Result.Columns.CatalogVersion = _0_.ServerEngineVersion;
											Result.Indexes.CatalogVersion = _0_.ServerEngineVersion;
											Result.Columns.Load((TEDBMemoryStream) _1_.Stream);
											Result.Columns.Parser = _0_.Parser;
											Result.Columns.Validater = _0_.Validater;
											Result.Columns.Builder = _0_.Builder;
											Result.Columns.Compile();
											((TEDBConfigObjects) Result.CursorColumns).Load((TEDBMemoryStream) _1_.Stream);
											((TEDBConfigObjects) Result.Indexes).Load((TEDBMemoryStream) _1_.Stream);
											((TEDBRemoteCursor) Result).LoadCursorState(_1_);
										}

									}
									else
									{
										Result = null;
									}

								}
							
							}
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Sends only the server handle with request code 368; nothing is read back, and a server
		/// error is raised through HandleException.
		/// </summary>
		public override void Pause()
		{
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(368);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
		}
		
		/// <summary>
		/// Sends only the server handle with request code 369; the reply carries nothing beyond
		/// what HandleException checks.
		/// </summary>
		public override void StepOver()
		{
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(369);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
		}
		
		/// <summary>
		/// Sends only the server handle with request code 370; no data is read from the reply.
		/// </summary>
		public override void StepInto()
		{
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(370);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
		}
		
		/// <summary>
		/// Sends only the server handle with request code 371; errors reported by the server are
		/// raised by HandleException.
		/// </summary>
		public override void Resume()
		{
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(371);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
		}
		
		/// <summary>
		/// Sends only the server handle with request code 372; no data is read from the reply.
		/// </summary>
		public override void Stop()
		{
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(372);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
		}
		
		/// <summary>
		/// Sends request 373 with the handle; the caller's list then loads the names from the reply
		/// stream.
		/// </summary>
		public override void GetVariableNames(TEDBStringsList VariableNames)
		{
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							TEDBCommsMemoryStream _2_ = null;
							_1_.StartWriting(373);
							_2_ = _1_.Stream;
							_2_.WriteInteger(this.FServerHandle);
							_1_.FinishWriting();
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
							VariableNames.Load(_1_.Stream);
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
		}
		
		/// <summary>
		/// Sends request 374 with the handle and variable name. The reply is read in a fixed order:
		/// name, variable type, line, column, data type, count and value. Result is created up
		/// front so its string fields can be passed by ref.
		/// </summary>
		public override TEDBVariableData GetVariableData([In] string VariableName)
		{
			TEDBVariableData Result = new TEDBVariableData();
			{
				TEDBRemoteSessionManager _0_ = this.FDatabaseManager.SessionManager;
				((TEDBEngineSessionManager) _0_).Lock((uint) _0_.LockWaitCount, 10U);
				try
				{
					_0_.CheckForConnection();
					{
						TEDBCommsRequest _1_ = _0_.CommsManager.GetNewRequest();
						try
						{
							_1_.StartWriting(374);
							{
								TEDBCommsMemoryStream _3_ = _1_.Stream;
								_3_.WriteInteger(this.FServerHandle);
								_3_.WriteString(VariableName, 0, false, 0);
								_1_.FinishWriting();
							}
						
							_0_.SendReceive(_1_, "");
							_0_.HandleException(_1_);
							{
								TEDBCommsMemoryStream _4_ = _1_.Stream;
								_4_.ReadString(ref Result.Name, false, 0);
								Result.VariableType = _4_.ReadInteger();
								Result.Line = _4_.ReadInteger();
								Result.Column = _4_.ReadInteger();
								_4_.ReadString(ref Result.DataType, false, 0);
								Result.Count = _4_.ReadInteger();
								_4_.ReadString(ref Result.Value, false, 0);
							}
						
						}
						finally
						{
							_0_.CommsManager.PutRequest(_1_);
						}
					}
				}
				finally
				{
					((TEDBEngineSessionManager) _0_).Unlock();
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Forces the edbremote unit class's static constructor to run before this class is first
		/// used.
		/// </summary>
		static TEDBRemoteScriptManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbremote).TypeHandle);
		}
	}
}
