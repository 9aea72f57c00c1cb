/*
 * Sends statements, procedures and scripts to a remote session for execution, and writes a row's
 * changed large-object data after its base row data. Each manager adds itself to its database
 * manager's collection when constructed with an ID. On Dispose it removes itself and asks the
 * server to release the matching server-side object. Execute holds the session lock throughout: it
 * writes a request, sends it and receives the reply, raises any server error, then reads output
 * parameters, timing figures and an optional cursor description in a fixed order. A nonzero cursor
 * ID yields a loaded TEDBRemoteCursor and zero yields null, while the replication session manager
 * only adds constructors to the local session manager.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using edbcommon;
using edbcursor;
using edbrow;
using edbparam;
using edbconfig;
using edbstmtmgr;
using edbprocmgr;
using edbscriptmgr;
using edbcommsmgr;
using edblocal;
using edbenginemgr;

namespace edbremote
{
	/// <summary>
	/// Cursor row whose two Save overloads append a large-object section after whatever the base
	/// row writes, so a reader must consume the base data first and the large-object section
	/// second.
	/// </summary>
	[Borland.Delphi.TUnitName("edbremote")]
	public class TEDBRemoteCursorRow : TEDBCursorRow
	{
		/// <summary>
		/// Writes the number of modified large-object columns, then each modified column's
		/// position, size and bytes, as the reader expects.
		/// </summary>
		internal void SaveBlobStreams(TEDBMemoryStream Stream)
		{
			int I;
			TEDBCursorRowValues LCursorRowValues;
			TEDBRowValue LRowValue;
			// Counts modified large-object columns in a first pass, because the count is written
			// before the entries it describes.
			int VarCount = 0;
			LCursorRowValues = this.Values;
			int LastIndex = LCursorRowValues.Columns.BlobColumns.Count - 1;
			I = 0;
			if (LastIndex >= I)
			{
				LastIndex++;
				do
				{
					// Row values are indexed by the column's Position in the full row, not by its
					// index in BlobColumns; for example, the first large-object column may sit at
					// position 4.
					LRowValue = (object)LCursorRowValues.Items[LCursorRowValues.Columns.BlobColumns[I].Position] as TEDBRowValue;
					if (LRowValue.Modified)
						VarCount++;
					I++;
				} while (I != LastIndex);
			}
			// The count goes first so the reader knows how many entries follow; both passes use
			// the same Modified test, so the count matches the number of entries written below.
			Stream.WriteInteger(VarCount);
			LCursorRowValues = this.Values;
			LastIndex = LCursorRowValues.Columns.BlobColumns.Count - 1;
			I = 0;
			if (LastIndex >= I)
			{
				LastIndex++;
				do
				{
					LRowValue = (object)LCursorRowValues.Items[LCursorRowValues.Columns.BlobColumns[I].Position] as TEDBRowValue;
					if (LRowValue.Modified)
					{
						// Each entry is the column position, then the byte size, then the stream
						// bytes, and the reader must take them in that order.
						Stream.WriteInteger(LCursorRowValues.Columns.BlobColumns[I].Position);
						Stream.WriteInteger((int)LRowValue.BlobStream.Size);
						LRowValue.BlobStream.SaveToStream(Stream, 0);
					}
					I++;
				} while (I != LastIndex);
			}
		}
		/// <summary>
		/// Base data is written before the large-object section, and the matching reader depends on
		/// that order.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream)
		{
			base.Save(Stream);
			this.SaveBlobStreams(Stream);
		}
		/// <summary>
		/// Same as the single-argument Save: StreamModified goes to the base row only, and the
		/// large-object section always includes only the modified columns.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream, System.Boolean StreamModified)
		{
			base.Save(Stream, StreamModified);
			this.SaveBlobStreams(Stream);
		}
		/// <summary>
		/// Running the unit's class constructor makes sure unit-level initialization has happened
		/// before this type is used.
		/// </summary>
		static TEDBRemoteCursorRow()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbremote.Units.edbremote).TypeHandle);
		}
		public TEDBRemoteCursorRow(TEDBCursor Owner) : base(Owner)
		{
		}
		public TEDBRemoteCursorRow()
		{
		}
		/// <summary>
		/// Class-reference object for TEDBRemoteCursorRow; its static constructor builds
		/// DefaultInstance and then forces the row type's own static initialization.
		/// </summary>
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaClass : edbcursor.TEDBCursorRow.ib
		{
			public static MetaClass DefaultInstance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteCursorRow).TypeHandle;
				FClassParent = TEDBCursorRow.ib.aan;
			}
			static MetaClass()
			{
				DefaultInstance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteCursorRow).TypeHandle);
			}
			/// <summary>
			/// Builds a TEDBRemoteCursorRow through the owner-taking constructor.
			/// </summary>
			public override System.Object sp(TEDBCursor Owner)
			{
				System.Object result = new TEDBRemoteCursorRow(Owner);
				return result;
			}
			public virtual System.Object sp()
			{
				System.Object result = new TEDBRemoteCursorRow();
				return result;
			}
		}
	}

	/// <summary>
	/// Client-side record of a filter that lives on the server; it holds only the owning cursor and
	/// the server-assigned ID that later requests use to name it.
	/// </summary>
	[Borland.Delphi.TUnitName("edbremote")]
	public class TEDBRemoteFilter : TEDBFilter
	{
		internal TEDBRemoteCursor FCursor;
		internal System.Int32 FServerID;
		protected internal System.Int32 ServerID
		{
			get
			{
				return FServerID;
			}
		}
		public TEDBRemoteFilter(TEDBRemoteCursor OwnerCursor, System.Int32 ID)
		{
			FCursor = OwnerCursor;
			FServerID = ID;
		}
		/// <summary>
		/// The Disposed_ flag turns every call after the first into a no-op.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				base.Dispose();
				Disposed_ = true;
			}
		}
		[Browsable(false)]
		public TEDBRemoteCursor Cursor
		{
			get
			{
				return FCursor;
			}
		}
		static TEDBRemoteFilter()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbremote.Units.edbremote).TypeHandle);
		}
		public TEDBRemoteFilter()
		{
		}
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaClass : edbcursor.TEDBFilter.hu
		{
			public static MetaClass DefaultInstance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteFilter).TypeHandle;
				FClassParent = TEDBFilter.hu.aag;
			}
			static MetaClass()
			{
				DefaultInstance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteFilter).TypeHandle);
			}
			/// <summary>
			/// Builds a TEDBRemoteFilter through the constructor that takes a cursor and an ID.
			/// </summary>
			public override System.Object sp(TEDBRemoteCursor OwnerCursor, System.Int32 ID)
			{
				System.Object result = new TEDBRemoteFilter(OwnerCursor, ID);
				return result;
			}
			public override System.Object sp()
			{
				System.Object result = new TEDBRemoteFilter();
				return result;
			}
		}
	}

	/// <summary>
	/// Runs one prepared statement on the server, identified by FServerID, and caches the result
	/// figures returned by the last Execute.
	/// </summary>
	[Borland.Delphi.TUnitName("edbremote")]
	public class TEDBRemoteStatementManager : TEDBStatementManager
	{
		internal TEDBRemoteDatabaseManager FDatabaseManager;
		internal System.Int32 FServerID;
		/// <summary>
		/// The four fields below are filled only by Execute and returned as they are by the
		/// getters; before the first Execute they keep their defaults of false, null, 0 and 0.
		/// </summary>
		internal System.Boolean FLiveResult;
		internal System.String FExecutionPlan;
		internal System.Int32 FAffectedRowCount;
		internal System.UInt32 FElapsedTime;
		protected internal System.Int32 ServerID
		{
			get
			{
				return FServerID;
			}
		}
		protected internal override TEDBParamValues CreateParamValues()
		{
			return new TEDBParamValues();
		}
		protected internal override System.Boolean GetLiveResult()
		{
			return FLiveResult;
		}
		protected internal override System.String GetExecutionPlan()
		{
			return FExecutionPlan;
		}
		protected internal override System.Int32 GetAffectedRowCount()
		{
			return FAffectedRowCount;
		}
		protected internal override System.UInt32 GetElapsedTime()
		{
			return FElapsedTime;
		}
		/// <summary>
		/// Registers the manager in the database manager's Statements list as soon as it is
		/// constructed, so Dispose must be paired with it to remove the entry.
		/// </summary>
		public TEDBRemoteStatementManager(TEDBRemoteDatabaseManager DatabaseManagerToUse, System.Int32 ID)
		{
			FDatabaseManager = DatabaseManagerToUse;
			FDatabaseManager.Statements.AddObject(this);
			FServerID = ID;
		}
		/// <summary>
		/// Removes itself from the local list before contacting the server, so the list entry is
		/// gone even if the release request fails; any exception from the request is swallowed so
		/// base disposal still runs.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				FDatabaseManager.Statements.RemoveObject(this);
				try
				{
					TEDBRemoteSessionManager SessionManager = FDatabaseManager.SessionManager;
					// All requests share the session's comms manager and its stream, so the lock
					// keeps one request and reply cycle from interleaving with another.
					SessionManager.Lock();
					try
					{
						SessionManager.CheckForConnection();
						TEDBCommsManager CommsManager = SessionManager.CommsManager;
						// Requests follow a fixed pattern: StartWriting with a request code, write
						// the fields, FinishWriting, SendReceive, then HandleException so that a
						// server-reported error is raised.
						CommsManager.StartWriting(252);
						TEDBCommsMemoryStream RequestStream = CommsManager.Stream;
						RequestStream.WriteInteger(FServerID);
						CommsManager.FinishWriting();
						SessionManager.SendReceive();
						SessionManager.HandleException();
					}
					finally
					{
						SessionManager.Unlock();
					}
				}
				catch
				{
				}
				base.Dispose();
				Disposed_ = true;
			}
		}
		/// <summary>
		/// Sends the statement's ID, option flags and parameter values, then rebuilds the result
		/// figures and any result cursor from the reply.
		/// </summary>
		public override TEDBCursor Execute()
		{
			TEDBCursor Result;
			TEDBRemoteSessionManager SessionManager = FDatabaseManager.SessionManager;
			SessionManager.Lock();
			try
			{
				SessionManager.CheckForConnection();
				TEDBCommsManager CommsManager = SessionManager.CommsManager;
				CommsManager.StartWriting(251);
				TEDBCommsMemoryStream RequestStream = CommsManager.Stream;
				RequestStream.WriteInteger(FServerID);
				// These flags are written in a fixed order between the ID and the parameter
				// values, and the server reads them positionally, so the order must not change.
				RequestStream.WriteBoolean(WantLiveResult);
				RequestStream.WriteBoolean(WantConstrained);
				RequestStream.WriteBoolean(WantExecutionPlan);
				RequestStream.WriteInteger(0);
				RequestStream.WriteBoolean(WantProgress);
				RequestStream.WriteBoolean(WantStatusMessages);
				RequestStream.WriteBoolean(WantLogMessages);
				ParamValues.Save(CommsManager.Stream);
				CommsManager.FinishWriting();
				// Progress starts only when requested, and the finally block ends it even if
				// SendReceive throws, before HandleException has a chance to raise a server error.
				if (WantProgress)
					SessionManager.StartProgress();
				try
				{
					SessionManager.SendReceive();
				}
				finally
				{
					if (WantProgress)
						SessionManager.EndProgress();
				}
				SessionManager.HandleException();
				// Output parameters come first in the reply only from servers at engine version
				// 1.06 or later; for a 1.05 server, the next value read is the live-result flag.
				if (SessionManager.ServerEngineVersion >= 1.06m)
				{
					TEDBCommsManager OutputCommsManager = SessionManager.CommsManager;
					ParamValues.LoadOutputParams(OutputCommsManager.Stream);
				}
				TEDBCommsMemoryStream ResponseStream = SessionManager.CommsManager.Stream;
				// Reply fields are read in the order the server writes them: live flag, execution
				// plan, affected row count, elapsed time, then cursor ID.
				FLiveResult = ResponseStream.ReadBoolean();
				ResponseStream.ReadString(ref FExecutionPlan, false);
				FAffectedRowCount = ResponseStream.ReadInteger();
				FElapsedTime = (System.UInt32)ResponseStream.ReadInteger();
				System.Int32 CommandCursorID = ResponseStream.ReadInteger();
				// A cursor ID of zero means the statement produced no result set, and Execute
				// returns null.
				if (CommandCursorID != 0)
				{
					System.String TableName = null;
					TEDBCommsMemoryStream CursorStream = SessionManager.CommsManager.Stream;
					CursorStream.ReadString(ref TableName, false);
					System.Boolean Descending = CursorStream.ReadBoolean();
					System.Boolean Locked = CursorStream.ReadBoolean();
					Result = new TEDBRemoteCursor(FDatabaseManager, CommandCursorID, TableName, Descending, Locked);
					TEDBCommsManager CursorCommsManager = SessionManager.CommsManager;
					// The catalog version is set before Columns.Load and Indexes.Load, so it is
					// already in place when those loads run.
					Result.Columns.CatalogVersion = SessionManager.ServerEngineVersion;
					Result.Indexes.CatalogVersion = SessionManager.ServerEngineVersion;
					Result.Columns.Load((TEDBMemoryStream)CursorCommsManager.Stream);
					// Parser and Validater are assigned after the columns are loaded and before
					// Compile, which runs next.
					Result.Columns.Parser = SessionManager.Parser;
					Result.Columns.Validater = SessionManager.Validater;
					((TEDBConfigObjects)Result.Columns).Compile();
					((TEDBConfigObjects)Result.CursorColumns).Load((TEDBMemoryStream)CursorCommsManager.Stream);
					((TEDBConfigObjects)Result.Indexes).Load((TEDBMemoryStream)CursorCommsManager.Stream);
					TEDBRemoteCursor CommandCursor = Result as TEDBRemoteCursor;
					// Runs only after columns, cursor columns and indexes have been loaded from
					// the reply.
					CommandCursor.LoadCursorState();
				}
				else
				{
					Result = null;
				}
			}
			finally
			{
				SessionManager.Unlock();
			}
			return Result;
		}
		static TEDBRemoteStatementManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbremote.Units.edbremote).TypeHandle);
		}
		public TEDBRemoteStatementManager()
		{
		}
		[ComVisible(false), System.CLSCompliant(false)]
		public class MetaClass : edbstmtmgr.TEDBStatementManager.il
		{
			public static MetaClass DefaultInstance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteStatementManager).TypeHandle;
				FClassParent = TEDBStatementManager.il.aaw;
			}
			static MetaClass()
			{
				DefaultInstance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteStatementManager).TypeHandle);
			}
			/// <summary>
			/// Builds a TEDBRemoteStatementManager, which registers itself with the given database
			/// manager.
			/// </summary>
			public override System.Object sp(TEDBRemoteDatabaseManager DatabaseManagerToUse, System.Int32 ID)
			{
				System.Object result = new TEDBRemoteStatementManager(DatabaseManagerToUse, ID);
				return result;
			}
			public override System.Object sp()
			{
				System.Object result = new TEDBRemoteStatementManager();
				return result;
			}
		}
	}

	/// <summary>
	/// Runs one server-side procedure identified by FServerID, and keeps only the elapsed time from
	/// the last Execute.
	/// </summary>
	[Borland.Delphi.TUnitName("edbremote")]
	public class TEDBRemoteProcedureManager : TEDBProcedureManager
	{
		internal TEDBRemoteDatabaseManager FDatabaseManager;
		internal System.Int32 FServerID;
		internal System.UInt32 FElapsedTime;
		protected internal System.Int32 ServerID
		{
			get
			{
				return FServerID;
			}
		}
		protected internal override TEDBParamValues CreateParamValues()
		{
			return new TEDBParamValues();
		}
		protected internal override System.UInt32 GetElapsedTime()
		{
			return FElapsedTime;
		}
		/// <summary>
		/// Adds itself to the database manager's Procedures list, so Dispose must run to remove the
		/// entry.
		/// </summary>
		public TEDBRemoteProcedureManager(TEDBRemoteDatabaseManager DatabaseManagerToUse, System.Int32 ID)
		{
			FDatabaseManager = DatabaseManagerToUse;
			FDatabaseManager.Procedures.AddObject(this);
			FServerID = ID;
		}
		/// <summary>
		/// Same release sequence as the statement manager, with its own request code; failures are
		/// swallowed so disposal still completes.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				FDatabaseManager.Procedures.RemoveObject(this);
				try
				{
					TEDBRemoteSessionManager SessionManager = FDatabaseManager.SessionManager;
					SessionManager.Lock();
					try
					{
						SessionManager.CheckForConnection();
						TEDBCommsManager CommsManager = SessionManager.CommsManager;
						CommsManager.StartWriting(262);
						TEDBCommsMemoryStream RequestStream = CommsManager.Stream;
						RequestStream.WriteInteger(FServerID);
						CommsManager.FinishWriting();
						SessionManager.SendReceive();
						SessionManager.HandleException();
					}
					finally
					{
						SessionManager.Unlock();
					}
				}
				catch
				{
				}
				base.Dispose();
				Disposed_ = true;
			}
		}
		/// <summary>
		/// Unlike the statement version, the reply carries no live flag, plan or affected row
		/// count, and output parameters are read for every server version.
		/// </summary>
		public override TEDBCursor Execute()
		{
			TEDBCursor Result;
			TEDBRemoteSessionManager SessionManager = FDatabaseManager.SessionManager;
			SessionManager.Lock();
			try
			{
				SessionManager.CheckForConnection();
				TEDBCommsManager CommsManager = SessionManager.CommsManager;
				CommsManager.StartWriting(261);
				TEDBCommsMemoryStream RequestStream = CommsManager.Stream;
				RequestStream.WriteInteger(FServerID);
				// Servers older than 1.02 get no option flags, and the parameter values follow the
				// ID directly.
				if (SessionManager.ServerEngineVersion >= 1.02m)
				{
					RequestStream.WriteBoolean(WantProgress);
					RequestStream.WriteBoolean(WantStatusMessages);
					RequestStream.WriteBoolean(WantLogMessages);
				}
				ParamValues.Save(CommsManager.Stream);
				CommsManager.FinishWriting();
				if (WantProgress)
					SessionManager.StartProgress();
				try
				{
					SessionManager.SendReceive();
				}
				finally
				{
					if (WantProgress)
						SessionManager.EndProgress();
				}
				SessionManager.HandleException();
				TEDBCommsManager OutputCommsManager = SessionManager.CommsManager;
				// The output parameters are read without a version check, so every reply is
				// expected to start with them.
				ParamValues.LoadOutputParams(OutputCommsManager.Stream);
				TEDBCommsMemoryStream ResponseStream = SessionManager.CommsManager.Stream;
				// Elapsed time is present only from 1.06 servers; otherwise FElapsedTime keeps its
				// previous value and the cursor ID is read next.
				if (SessionManager.ServerEngineVersion >= 1.06m)
				{
					FElapsedTime = (System.UInt32)ResponseStream.ReadInteger();
				}
				System.Int32 CommandCursorID = ResponseStream.ReadInteger();
				// A cursor ID of zero gives a null result; otherwise the cursor is rebuilt in the
				// same order as in the statement manager.
				if (CommandCursorID != 0)
				{
					System.String TableName = null;
					TEDBCommsMemoryStream CursorStream = SessionManager.CommsManager.Stream;
					CursorStream.ReadString(ref TableName, false);
					System.Boolean Descending = CursorStream.ReadBoolean();
					System.Boolean Locked = CursorStream.ReadBoolean();
					Result = new TEDBRemoteCursor(FDatabaseManager, CommandCursorID, TableName, Descending, Locked);
					TEDBCommsManager CursorCommsManager = SessionManager.CommsManager;
					Result.Columns.CatalogVersion = SessionManager.ServerEngineVersion;
					Result.Indexes.CatalogVersion = SessionManager.ServerEngineVersion;
					Result.Columns.Load((TEDBMemoryStream)CursorCommsManager.Stream);
					Result.Columns.Parser = SessionManager.Parser;
					Result.Columns.Validater = SessionManager.Validater;
					((TEDBConfigObjects)Result.Columns).Compile();
					((TEDBConfigObjects)Result.CursorColumns).Load((TEDBMemoryStream)CursorCommsManager.Stream);
					((TEDBConfigObjects)Result.Indexes).Load((TEDBMemoryStream)CursorCommsManager.Stream);
					TEDBRemoteCursor CommandCursor = Result as TEDBRemoteCursor;
					CommandCursor.LoadCursorState();
				}
				else
				{
					Result = null;
				}
			}
			finally
			{
				SessionManager.Unlock();
			}
			return Result;
		}
		static TEDBRemoteProcedureManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbremote.Units.edbremote).TypeHandle);
		}
		public TEDBRemoteProcedureManager()
		{
		}
		[ComVisible(false), System.CLSCompliant(false)]
		public class MetaClass : edbprocmgr.TEDBProcedureManager.im
		{
			public static MetaClass DefaultInstance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteProcedureManager).TypeHandle;
				FClassParent = TEDBProcedureManager.im.aax;
			}
			static MetaClass()
			{
				DefaultInstance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteProcedureManager).TypeHandle);
			}
			/// <summary>
			/// Builds a TEDBRemoteProcedureManager, which registers itself with the given database
			/// manager.
			/// </summary>
			public override System.Object sp(TEDBRemoteDatabaseManager DatabaseManagerToUse, System.Int32 ID)
			{
				System.Object result = new TEDBRemoteProcedureManager(DatabaseManagerToUse, ID);
				return result;
			}
			public override System.Object sp()
			{
				System.Object result = new TEDBRemoteProcedureManager();
				return result;
			}
		}
	}

	/// <summary>
	/// Runs one server-side script identified by FServerID, and keeps only the elapsed time from
	/// the last Execute.
	/// </summary>
	[Borland.Delphi.TUnitName("edbremote")]
	public class TEDBRemoteScriptManager : TEDBScriptManager
	{
		internal TEDBRemoteDatabaseManager FDatabaseManager;
		internal System.Int32 FServerID;
		internal System.UInt32 FElapsedTime;
		protected internal System.Int32 ServerID
		{
			get
			{
				return FServerID;
			}
		}
		protected internal override TEDBParamValues CreateParamValues()
		{
			return new TEDBParamValues();
		}
		protected internal override System.UInt32 GetElapsedTime()
		{
			return FElapsedTime;
		}
		/// <summary>
		/// Adds itself to the database manager's Scripts list, so Dispose must run to remove the
		/// entry.
		/// </summary>
		public TEDBRemoteScriptManager(TEDBRemoteDatabaseManager DatabaseManagerToUse, System.Int32 ID)
		{
			FDatabaseManager = DatabaseManagerToUse;
			FDatabaseManager.Scripts.AddObject(this);
			FServerID = ID;
		}
		/// <summary>
		/// Same release sequence as the other managers with the script request code; exceptions are
		/// swallowed so base disposal still runs.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				FDatabaseManager.Scripts.RemoveObject(this);
				try
				{
					TEDBRemoteSessionManager SessionManager = FDatabaseManager.SessionManager;
					SessionManager.Lock();
					try
					{
						SessionManager.CheckForConnection();
						TEDBCommsManager CommsManager = SessionManager.CommsManager;
						CommsManager.StartWriting(362);
						TEDBCommsMemoryStream RequestStream = CommsManager.Stream;
						RequestStream.WriteInteger(FServerID);
						CommsManager.FinishWriting();
						SessionManager.SendReceive();
						SessionManager.HandleException();
					}
					finally
					{
						SessionManager.Unlock();
					}
				}
				catch
				{
				}
				base.Dispose();
				Disposed_ = true;
			}
		}
		/// <summary>
		/// Builds the same request as the procedure manager, except that the three option flags are
		/// written for every server version.
		/// </summary>
		public override TEDBCursor Execute()
		{
			TEDBCursor Result;
			TEDBRemoteSessionManager SessionManager = FDatabaseManager.SessionManager;
			SessionManager.Lock();
			try
			{
				SessionManager.CheckForConnection();
				TEDBCommsManager CommsManager = SessionManager.CommsManager;
				CommsManager.StartWriting(361);
				TEDBCommsMemoryStream RequestStream = CommsManager.Stream;
				RequestStream.WriteInteger(FServerID);
				RequestStream.WriteBoolean(WantProgress);
				RequestStream.WriteBoolean(WantStatusMessages);
				RequestStream.WriteBoolean(WantLogMessages);
				ParamValues.Save(CommsManager.Stream);
				CommsManager.FinishWriting();
				if (WantProgress)
					SessionManager.StartProgress();
				try
				{
					SessionManager.SendReceive();
				}
				finally
				{
					if (WantProgress)
						SessionManager.EndProgress();
				}
				SessionManager.HandleException();
				TEDBCommsManager OutputCommsManager = SessionManager.CommsManager;
				// The output parameters are read first and without a version check, and they
				// precede the optional elapsed time and the cursor ID.
				ParamValues.LoadOutputParams(OutputCommsManager.Stream);
				TEDBCommsMemoryStream ResponseStream = SessionManager.CommsManager.Stream;
				// Servers older than 1.06 send no elapsed time, so FElapsedTime is left unchanged
				// and the cursor ID comes next.
				if (SessionManager.ServerEngineVersion >= 1.06m)
				{
					FElapsedTime = (System.UInt32)ResponseStream.ReadInteger();
				}
				System.Int32 CommandCursorID = ResponseStream.ReadInteger();
				// A cursor ID of zero gives a null result; otherwise the cursor and its
				// definitions are loaded from the same reply stream.
				if (CommandCursorID != 0)
				{
					System.String TableName = null;
					TEDBCommsMemoryStream CursorStream = SessionManager.CommsManager.Stream;
					CursorStream.ReadString(ref TableName, false);
					System.Boolean Descending = CursorStream.ReadBoolean();
					System.Boolean Locked = CursorStream.ReadBoolean();
					Result = new TEDBRemoteCursor(FDatabaseManager, CommandCursorID, TableName, Descending, Locked);
					TEDBCommsManager CursorCommsManager = SessionManager.CommsManager;
					Result.Columns.CatalogVersion = SessionManager.ServerEngineVersion;
					Result.Indexes.CatalogVersion = SessionManager.ServerEngineVersion;
					Result.Columns.Load((TEDBMemoryStream)CursorCommsManager.Stream);
					Result.Columns.Parser = SessionManager.Parser;
					Result.Columns.Validater = SessionManager.Validater;
					((TEDBConfigObjects)Result.Columns).Compile();
					((TEDBConfigObjects)Result.CursorColumns).Load((TEDBMemoryStream)CursorCommsManager.Stream);
					((TEDBConfigObjects)Result.Indexes).Load((TEDBMemoryStream)CursorCommsManager.Stream);
					TEDBRemoteCursor CommandCursor = Result as TEDBRemoteCursor;
					CommandCursor.LoadCursorState();
				}
				else
				{
					Result = null;
				}
			}
			finally
			{
				SessionManager.Unlock();
			}
			return Result;
		}
		static TEDBRemoteScriptManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbremote.Units.edbremote).TypeHandle);
		}
		public TEDBRemoteScriptManager()
		{
		}
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaClass : edbscriptmgr.TEDBScriptManager.io
		{
			public static MetaClass DefaultInstance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteScriptManager).TypeHandle;
				FClassParent = TEDBScriptManager.io.aay;
			}
			static MetaClass()
			{
				DefaultInstance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteScriptManager).TypeHandle);
			}
			/// <summary>
			/// Builds a TEDBRemoteScriptManager, which registers itself with the given database
			/// manager.
			/// </summary>
			public override System.Object sp(TEDBRemoteDatabaseManager DatabaseManagerToUse, System.Int32 ID)
			{
				System.Object result = new TEDBRemoteScriptManager(DatabaseManagerToUse, ID);
				return result;
			}
			public override System.Object sp()
			{
				System.Object result = new TEDBRemoteScriptManager();
				return result;
			}
		}
	}
}

namespace edbreplicate
{
	/// <summary>
	/// Local session manager subtype for replication; it adds only constructors and static
	/// initialization, so all session behavior comes from TEDBLocalSessionManager.
	/// </summary>
	[Borland.Delphi.TUnitName("edbreplicate")]
	public class TEDBReplicationSessionManager : TEDBLocalSessionManager
	{
		static TEDBReplicationSessionManager()
		{
			// Runs the replication unit's class constructor so that its initialization precedes
			// any use of this type.
			RuntimeHelpers.RunClassConstructor(typeof(edbreplicate.Units.edbreplicate).TypeHandle);
		}
		public TEDBReplicationSessionManager(TEDBEngineManager EngineManagerToUse) : base(EngineManagerToUse)
		{
		}
		public TEDBReplicationSessionManager()
		{
		}
		[ComVisible(false), System.CLSCompliant(false)]
		public class MetaClass : edblocal.TEDBLocalSessionManager.lq
		{
			public static MetaClass DefaultInstance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBReplicationSessionManager).TypeHandle;
				FClassParent = TEDBLocalSessionManager.lq.aea;
			}
			static MetaClass()
			{
				DefaultInstance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBReplicationSessionManager).TypeHandle);
			}
			/// <summary>
			/// Builds a TEDBReplicationSessionManager bound to the given engine manager.
			/// </summary>
			public override System.Object sp(TEDBEngineManager EngineManagerToUse)
			{
				System.Object result = new TEDBReplicationSessionManager(EngineManagerToUse);
				return result;
			}
			public override System.Object sp()
			{
				System.Object result = new TEDBReplicationSessionManager();
				return result;
			}
		}
	}
}
