/*
 * Defines four engine classes: a replication block buffer, a table manager for query result sets,
 * a value that owns and runs a query manager, and a per-database collection of table managers. It
 * also defines an INSERT executor. TEDBTableManagers.CreateNew picks TEDBQueryResultTableManager
 * for result-set tables, and that manager asks its TEDBQueryManager for change state.
 * TEDBInsertManager walks a token tree: entry 2 of the first argument holds the column
 * assignments, entry 3 an optional SELECT query, and entry 4 the target table cursor. Each class
 * has a nested MetaClass with a static Instance and factory methods that build the outer type, and
 * each static constructor first runs the edblocal unit's class constructor.
 */
using Borland.Delphi;
using edbconfig;
using edbcommon;
using System;
using edbvalue;
using edbexpr;
using edbcursor;
using edbparam;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace edblocal
{
	/// <summary>
	/// Block buffer whose header holds a block type, a size and, for type 1 only, a total size; the
	/// Modified flag tracks unsaved changes.
	/// </summary>
	[TUnitName("edblocal")]
	public class TEDBReplicationBlock : TEDBTableFileBuffer
	{
		/// <summary>
		/// Set only when the owning file manager is a TEDBBlobManager; otherwise the as-cast leaves
		/// it null.
		/// </summary>
		internal TEDBBlobManager FBlobManager;
		internal byte FBlockType;
		internal int FTotalSize;
		internal int FSize;
		/// <summary>
		/// Each setter changes Modified only when the new value differs, so assigning the current
		/// value keeps a clean buffer clean.
		/// </summary>
		internal void SetBlockType(byte Value)
		{
			if (Value != FBlockType)
			{
				FBlockType = Value;
				Modified = true;
				return;
			}
		}
		
		internal void SetTotalSize(int Value)
		{
			if (Value != FTotalSize)
			{
				FTotalSize = Value;
				Modified = true;
				return;
			}
		}
		
		internal void SetSize(int Value)
		{
			if (Value != FSize)
			{
				FSize = Value;
				Modified = true;
				return;
			}
		}
		
		/// <summary>
		/// Type 1 reports a header 4 larger than other types, which is the case where Save and Load
		/// carry the extra TotalSize integer.
		/// </summary>
		protected internal override int GetHeaderSize()
		{
			int Result;
			if (FBlockType == 1)
			{
				Result = 13;
			}
			else
			{
				Result = 9;
			}
			return Result;
		}
		
		public TEDBReplicationBlock(TEDBTableFileManager Owner) : base(Owner)
		{
			FBlobManager = Owner as TEDBBlobManager;
		}
		
		public TEDBReplicationBlock()
		{
		}
		
		// BlobManager
		[Browsable(false)]
		public TEDBBlobManager BlobManager
		{
			get
			{
				TEDBBlobManager result;
				result = FBlobManager;
				return result;
			}
		}
		
		// BlockType
		[Browsable(false)]
		public byte BlockType
		{
			get
			{
				byte result;
				result = FBlockType;
				return result;
			}
			set
			{
				SetBlockType(value);
			}
		}
		
		// TotalSize
		[Browsable(false)]
		public int TotalSize
		{
			get
			{
				int result;
				result = FTotalSize;
				return result;
			}
			set
			{
				SetTotalSize(value);
			}
		}
		
		// Size
		[Browsable(false)]
		public int Size
		{
			get
			{
				int result;
				result = FSize;
				return result;
			}
			set
			{
				SetSize(value);
			}
		}
		
		/// <summary>
		/// Copies the base state and then the three header fields directly, so Modified is not set
		/// by these fields.
		/// </summary>
		public override void Assign(TEDBTableFileBuffer FromBuffer)
		{
			base.Assign(FromBuffer);
			FBlockType = (FromBuffer as TEDBReplicationBlock).FBlockType;
			FTotalSize = (FromBuffer as TEDBReplicationBlock).FTotalSize;
			FSize = (FromBuffer as TEDBReplicationBlock).FSize;
		}
		
		public override bool Compare(TEDBTableFileBuffer BufferToCompare)
		{
			bool Result;
			Result = base.Compare(BufferToCompare);
			// The header fields are compared only when the base comparison already matched and the
			// other buffer is also a replication block.
			if (Result && (BufferToCompare is TEDBReplicationBlock) && ((FBlockType != (BufferToCompare as TEDBReplicationBlock).FBlockType) || (FTotalSize != (BufferToCompare as TEDBReplicationBlock).FTotalSize) || (FSize != (BufferToCompare as TEDBReplicationBlock).FSize)))
			{
				Result = false;
			}
			return Result;
		}
		
		public override void Initialize()
		{
			base.Initialize();
			// A fresh block starts as type 1, so by default it has the larger header that includes
			// TotalSize.
			FBlockType = 1;
			FTotalSize = 0;
			FSize = 0;
		}
		
		/// <summary>
		/// Field order here must match Load exactly: base data, type byte, TotalSize only for type
		/// 1, then Size.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream)
		{
			base.Save(Stream);
			Stream.WriteByte(FBlockType);
			if (FBlockType == 1)
			{
				Stream.WriteInteger(FTotalSize);
			}
			Stream.WriteInteger(FSize);
		}
		
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			// The type byte is read first because it decides whether a TotalSize integer follows;
			// for other types FTotalSize is not touched.
			FBlockType = Stream.ReadByte();
			if (FBlockType == 1)
			{
				FTotalSize = Stream.ReadInteger();
			}
			FSize = Stream.ReadInteger();
		}
		
		/// <summary>
		/// Forces the edblocal unit's initialization to run before this type is used.
		/// </summary>
		static TEDBReplicationBlock()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}
		
		/// <summary>
		/// Holds the single Instance created in its static constructor; both sp overloads return a
		/// new TEDBReplicationBlock, with or without an owner.
		/// </summary>
		[CLSCompliant(false), ComVisible(false)]
		public class MetaClass : TEDBTableFileBuffer.me
		{
			public static MetaClass Instance;
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBReplicationBlock).TypeHandle;
				FClassParent = TEDBTableFileBuffer.me.aeo;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBReplicationBlock).TypeHandle);
			}
			
			public override object sp(TEDBTableFileManager Owner)
			{
				object result;
				result = new TEDBReplicationBlock(Owner);
				return result;
			}
			
			public virtual object sp()
			{
				object result;
				result = new TEDBReplicationBlock();
				return result;
			}
		}
	}
}

namespace edblocal
{
	/// <summary>
	/// Manages a table that holds a query's result set, taking update counts and change checks from
	/// the query that produced it.
	/// </summary>
	[TUnitName("edblocal")]
	public class TEDBQueryResultTableManager : TEDBTableManager
	{
		internal TEDBQueryManager FQueryManager;
		protected internal TEDBQueryManager QueryManager
		{
			get
			{
				TEDBQueryManager result;
				result = FQueryManager;
				return result;
			}
			set
			{
				FQueryManager = value;
			}
		}
		
		// 
		// Get UpdateCounter
		// 
		protected internal override int GetUpdateCounter()
		{
			int Result;
			// While the query is still building its result, the table's own counter is used;
			// afterwards the query's counter is reported.
			if (!FQueryManager.CreatingResult)
			{
				Result = FQueryManager.GetUpdateCounter();
			}
			else
			{
				Result = base.GetUpdateCounter();
			}
			return Result;
		}
		
		/// <summary>
		/// Returns false without running anything when there is no query manager or it is still
		/// creating its result.
		/// </summary>
		public override bool CheckForChanges(bool ManualRefresh = false)
		{
			bool Result;
			TEDBLocalCursor NewCursor;
			Result = false;
			if ((FQueryManager != null) && !FQueryManager.CreatingResult)
			{
				NewCursor = null;
				// Re-runs the query with no new cursor; Result is passed in the command-executed
				// position, so the return value is that flag, not Execute's own result.
				FQueryManager.Execute(false, "", false, ref NewCursor, ref Result, false);
			}
			return Result;
		}
		
		static TEDBQueryResultTableManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}
		
		public TEDBQueryResultTableManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, TEDBPrivilegedSchemaObject SchemaObjectToManage) : base(OwnerDatabaseManager, OwnerSchemaObjectManagers, SchemaObjectToManage)
		{
		}
		
		[CLSCompliant(false), ComVisible(false)]
		public class MetaClass : TEDBTableManager.lz
		{
			public static MetaClass Instance;
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBQueryResultTableManager).TypeHandle;
				FClassParent = TEDBTableManager.lz.aej;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBQueryResultTableManager).TypeHandle);
			}
			
			public override object sp(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, TEDBPrivilegedSchemaObject SchemaObjectToManage)
			{
				object result;
				result = new TEDBQueryResultTableManager(OwnerDatabaseManager, OwnerSchemaObjectManagers, SchemaObjectToManage);
				return result;
			}
		}
	}
}

namespace edblocal
{
	//	      ================================
	// This class is intended for internal use only
	//	      ================================
	[TUnitName("edblocal")]
	public class TEDBQueryManagerValue : TEDBReferencedValue
	{
		internal TEDBLocalDatabaseManager FDatabaseManager;
		internal TEDBDatabaseEvaluator FEvaluator;
		internal TEDBExprToken FTokens;
		internal TEDBQueryManager FQueryManager;
		internal bool FPrepared;
		protected internal bool Prepared
		{
			get
			{
				bool result;
				result = FPrepared;
				return result;
			}
		}
		protected internal TEDBQueryManager QueryManager
		{
			get
			{
				TEDBQueryManager result;
				result = FQueryManager;
				return result;
			}
		}
		
		/// <summary>
		/// Builds its own query manager from the given tokens and asks for a live result; this
		/// object owns it and frees it in Dispose.
		/// </summary>
		public TEDBQueryManagerValue(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) : base()
		{
			FDatabaseManager = DatabaseManagerToUse;
			FEvaluator = EvaluatorToUse;
			FTokens = TokensToUse;
			FQueryManager = new TEDBQueryManager(FDatabaseManager, FEvaluator, FTokens);
			FQueryManager.WantLiveResult = true;
		}
		
		public TEDBQueryManagerValue()
		{
		}
		
		// Destroy
		public override void Dispose()
		{
			// The Disposed_ guard makes repeated Dispose calls free the query manager and call
			// base.Dispose only once.
			if (!Disposed_)
			{
				object _FQueryManager = FQueryManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref _FQueryManager);
				FQueryManager = _FQueryManager as TEDBQueryManager;
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public TEDBLocalDatabaseManager DatabaseManager
		{
			get
			{
				TEDBLocalDatabaseManager result;
				result = FDatabaseManager;
				return result;
			}
		}
		
		/// <summary>
		/// Idempotent: once FPrepared is set, later calls do nothing. A prepare also clears
		/// ValueReference.
		/// </summary>
		public void Prepare()
		{
			if (!FPrepared)
			{
				FQueryManager.Prepare();
				ValueReference = null;
				FPrepared = true;
			}
		}
		
		/// <summary>
		/// Runs the query and returns Execute's result; the produced cursor and the
		/// command-executed flag are discarded.
		/// </summary>
		public virtual bool Execute()
		{
			bool Result;
			TEDBLocalCursor NewCursor = null;
			bool FCommandExecuted = default(bool);
			Result = FQueryManager.Execute(false, "", false, ref NewCursor, ref FCommandExecuted, false);
			return Result;
		}
		
		static TEDBQueryManagerValue()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}
		
		[CLSCompliant(false), ComVisible(false)]
		public class MetaClass : TEDBReferencedValue.km
		{
			public static MetaClass Instance;
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBQueryManagerValue).TypeHandle;
				FClassParent = TEDBReferencedValue.km.acv;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBQueryManagerValue).TypeHandle);
			}
			
			public override object sp(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
			{
				object result;
				result = new TEDBQueryManagerValue(DatabaseManagerToUse, EvaluatorToUse, TokensToUse);
				return result;
			}
			
			public override object sp()
			{
				object result;
				result = new TEDBQueryManagerValue();
				return result;
			}
		}
	}
}

namespace edblocal
{
	[TUnitName("edblocal")]
	public class TEDBTableManagers : TEDBSchemaObjectManagers
	{
		/// <summary>
		/// SchemaObject must be a TEDBBaseTable here, since ResultSet is read through that cast to
		/// choose the manager type.
		/// </summary>
		protected internal override TEDBSchemaObjectManager CreateNew(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObject)
		{
			TEDBSchemaObjectManager Result;
			// If this is a result set table, then create a specialized manager instance to handle it
			if ((SchemaObject as TEDBBaseTable).ResultSet)
			{
				Result = new TEDBQueryResultTableManager(OwnerDatabaseManager, this, SchemaObject);
			}
			else
			{
				Result = new TEDBTableManager(OwnerDatabaseManager, this, SchemaObject);
			}
			return Result;
		}
		
		/// <summary>
		/// Both the initial capacity and each growth step are 32 managers.
		/// </summary>
		protected internal override int GetDefaultCapacity()
		{
			int Result;
			Result = 32;
			return Result;
		}
		
		protected internal override int GetCapacityExpandCount()
		{
			int Result;
			Result = 32;
			return Result;
		}
		
		/// <summary>
		/// Delphi-style for loop: with Count 3, StopNum becomes 2 and then 3, so indexes 0 to 2
		/// run; with Count 0 the body is skipped. Commit and Rollback use the same shape.
		/// </summary>
		public void StartTransaction()
		{
			int i;
			int StopNum;
			i = 0;
			StopNum = Count - 1;
			if (StopNum >= i)
			{
				StopNum++;
				do
				{
					(Managers[i] as TEDBTableManager).StartTransaction();
					i++;
				} while (i != StopNum);
			}
		}
		
		/// <summary>
		/// FlushAfterCommit is passed unchanged to every table manager, in index order.
		/// </summary>
		public void Commit(bool FlushAfterCommit = true)
		{
			int i;
			int StopNum;
			i = 0;
			StopNum = Count - 1;
			if (StopNum >= i)
			{
				StopNum++;
				do
				{
					(Managers[i] as TEDBTableManager).Commit(FlushAfterCommit);
					i++;
				} while (i != StopNum);
			}
		}
		
		public void Rollback()
		{
			int i;
			int StopNum;
			i = 0;
			StopNum = Count - 1;
			if (StopNum >= i)
			{
				StopNum++;
				do
				{
					(Managers[i] as TEDBTableManager).Rollback();
					i++;
				} while (i != StopNum);
			}
		}
		
		static TEDBTableManagers()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}
		
		public TEDBTableManagers(TEDBLocalDatabaseManager OwnerDatabaseManager) : base(OwnerDatabaseManager)
		{
		}
		
		[CLSCompliant(false), ComVisible(false)]
		public class MetaClass : TEDBSchemaObjectManagers.mc
		{
			public static MetaClass Instance;
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBTableManagers).TypeHandle;
				FClassParent = TEDBSchemaObjectManagers.mc.aem;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBTableManagers).TypeHandle);
			}
			
			public override object sp(TEDBLocalDatabaseManager OwnerDatabaseManager)
			{
				object result;
				result = new TEDBTableManagers(OwnerDatabaseManager);
				return result;
			}
		}
	}
}

namespace edblocal
{
	[TUnitName("edblocal")]
	public class TEDBInsertManager : TEDBExecutionManager, IDisposable
	{
		internal bool FWantExecutionPlan;
		internal TEDBQueryManager FQueryManager;
		protected internal bool Disposed_;
		/// <summary>
		/// The target cursor is the value of the first token in entry 4 of the first argument. It
		/// is read only after that token has been evaluated.
		/// </summary>
		internal TEDBCursorValue GetCursorValue()
		{
			TEDBCursorValue Result;
			TEDBExprToken Token;
			Token = Tokens.ArgumentTokens[0];
			Result = Token.ArgumentTokens[4].ArgumentTokens[0].Value as TEDBCursorValue;
			return Result;
		}
		
		protected internal TEDBCursorValue CursorValue
		{
			get
			{
				TEDBCursorValue result;
				result = GetCursorValue();
				return result;
			}
		}
		
		/// <summary>
		/// Initializes the evaluator with the assignment list, evaluates every target token so the
		/// cursor exists, then prepares the SELECT only when one is present.
		/// </summary>
		protected internal override void Prepare()
		{
			int i;
			int StopNum;
			TEDBExprToken ListToken;
			TEDBExprToken ValueListToken;
			ValueListToken = Tokens.ArgumentTokens[0];
			Evaluator.Initialize(ValueListToken.ArgumentTokens[2]);
			ListToken = ValueListToken.ArgumentTokens[4];
			i = 0;
			StopNum = ListToken.NumArguments - 1;
			if (StopNum >= i)
			{
				StopNum++;
				do
				{
					Evaluator.Evaluate(ListToken.ArgumentTokens[i]);
					i++;
				} while (i != StopNum);
			}
			if (ValueListToken.ArgumentTokens[3] != null)
			{
				FQueryManager.Prepare();
			}
		}
		
		/// <summary>
		/// Evaluates the entries of list 0 of the first argument, one at a time in order.
		/// </summary>
		protected internal override void EvaluateParams()
		{
			int i;
			int StopNum;
			TEDBExprToken ListToken;
			TEDBExprToken ValueListToken;
			ValueListToken = Tokens.ArgumentTokens[0];
			ListToken = ValueListToken.ArgumentTokens[0];
			i = 0;
			StopNum = ListToken.NumArguments - 1;
			if (StopNum >= i)
			{
				StopNum++;
				do
				{
					Evaluator.Evaluate(ListToken.ArgumentTokens[i]);
					i++;
				} while (i != StopNum);
			}
		}
		
		/// <summary>
		/// A query manager is created only for INSERT ... SELECT, that is when entry 3 is non-null;
		/// otherwise FQueryManager stays null.
		/// </summary>
		public TEDBInsertManager(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) : base(DatabaseManagerToUse, EvaluatorToUse, TokensToUse)
		{
			TEDBExprToken ValueListToken;
			ValueListToken = TokensToUse.ArgumentTokens[0];
			if (ValueListToken.ArgumentTokens[3] != null)
			{
				FQueryManager = new TEDBQueryManager(DatabaseManagerToUse, EvaluatorToUse, ValueListToken.ArgumentTokens[3]);
				FQueryManager.WantLiveResult = true;
			}
		}
		
		// Destroy
		public virtual new void Dispose()
		{
			// Frees the owned query manager once; no base disposal is called here.
			if (!Disposed_)
			{
				object _FQueryManager = FQueryManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref _FQueryManager);
				FQueryManager = _FQueryManager as TEDBQueryManager;
				Disposed_ = true;
			}
		}
		
		// 
		// WantExecutionPlan
		// 
		[Browsable(false)]
		public bool WantExecutionPlan
		{
			get
			{
				bool result;
				result = FWantExecutionPlan;
				return result;
			}
			set
			{
				FWantExecutionPlan = value;
			}
		}
		
		/// <summary>
		/// Inserts either one row of assigned values or one row per SELECT result row. It wraps the
		/// work in session progress tracking and optionally writes an execution plan, and returns
		/// false when the query fails or progress checking asks to stop.
		/// </summary>
		public override bool Execute()
		{
			int i;
			int StopNum;
			TEDBLocalCursor SelectCursor;
			TEDBQueryManager QueryManager;
			bool CommandExecuted;
			TEDBCursorRow SelectRow;
			TEDBCursorValue TableCursorValue;
			int Counter;
			int BatchSize;
			TEDBLocalSessionManager SessionManager;
			TEDBExprToken ValueListToken;
			TEDBExprToken ListToken;
			TEDBExprToken ExprToken;
			bool Result;
			TEDBCursorValue SelectedCursorValue;
			SelectCursor = null;
			CommandExecuted = false;
			// The base Execute runs before the plan is reset and progress starts.
			base.Execute();
			// Reset the plan
			ResetPlan();
			FDatabaseManager.SessionManager.StartProgress();
			try
			{
				// If we are supposed to be recording an execution plan, then create the header for it
				if (WantExecutionPlan)
				{
					AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					AddToPlan(edbstring.Units.edbstring.FormatString("SQL Insert (Executed by TelriTia %s Build %s)", new string[]{"1.09", "4"}), true);
					AddToPlan("", true);
					AddToPlan("Note: The SQL  shown here is generated by TelriTia and may not be exactly the same as the SQL that was originally entered.  However, none of the differences alter the execution results in any way.", true);
					AddToPlan("", true);
					AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					AddToPlan("", true);
					AddToPlan(edbexpr.Units.edbexpr.BuildStatementLiteral(Tokens, -1, false, false), true);
					AddToPlan("", true);
					AddToPlan("Target Table", true);
					AddToPlan(edbstring.Units.edbstring.Replicate("-", 12), true);
					AddToPlan("", true);
				}
				// Evaluate target token here so we can get its temporary data
				ValueListToken = Tokens.ArgumentTokens[0];
				// The target token must be evaluated before the plan line below reads its row
				// count and before CursorValue is used.
				Evaluator.EvaluateNextToken(ValueListToken.ArgumentTokens[4].ArgumentTokens[0]);
				// If the execution plan is to be outputted, then do that now for the table
				if (WantExecutionPlan)
				{
					ExprToken = ValueListToken.ArgumentTokens[4].ArgumentTokens[0];
					AddToPlan(string.Concat(new string[]{ExprToken.Name, ":", " ", edbstring.Units.edbstring.IntToString((ExprToken.Value as TEDBCursorValue).Cursor.RowCount), " rows"}), true);
					AddToPlan("", true);
				}
				// If we don't have a query token, then we're inserting into a target table default values
				if (ValueListToken.ArgumentTokens[3] == null)
				{
					// Get the target cursor
					TableCursorValue = CursorValue;
					// Set the target cursor for inserting
					TableCursorValue.ActiveRow.Initialize();
					// Copy all of the values along to their respective row columns
					ListToken = ValueListToken.ArgumentTokens[2];
					// Each assignment evaluates its column (left) and its expression (right), then
					// copies the right value into the column of the active row.
					i = 0;
					StopNum = ListToken.NumArguments - 1;
					if (StopNum >= i)
					{
						StopNum++;
						do
						{
							ExprToken = ListToken.ArgumentTokens[i];
							Evaluator.EvaluateNextToken(ExprToken.LeftToken);
							Evaluator.EvaluateNextToken(ExprToken.RightToken);
							ExprToken.LeftToken.Value.Assign(ExprToken.RightToken.Value);
							i++;
						} while (i != StopNum);
					}
					// Insert the row
					TableCursorValue.Cursor.Insert(TableCursorValue.ActiveRow);
					// Reset any dynamic parameters as set values for the next iteration of the execution
					ListToken = ValueListToken.ArgumentTokens[2];
					i = 0;
					StopNum = ListToken.NumArguments - 1;
					if (StopNum >= i)
					{
						StopNum++;
						do
						{
							ExprToken = ListToken.ArgumentTokens[i];
							// For dynamic parameters whose ParamType is 2 or 3, the inserted
							// column value is copied back into the parameter.
							if (ExprToken.RightToken.TokenType == TEDBTokenType.ttDYNPARAMREF)
							{
								switch ((ExprToken.RightToken.Value as TEDBParamValue).ParamType)
								{
									case 2:
									case 3:
										ExprToken.RightToken.Value.Assign(ExprToken.LeftToken.Value);
										break;
								}
							}
							i++;
						} while (i != StopNum);
					}
					// Record the number of rows affected by this execution
					AffectedRowCount = 1;
					// The single-row path always reports one affected row.
					Result = true;
				}
				else
				{
					// Get the query manager
					QueryManager = FQueryManager;
					// Runs the SELECT with a cursor that this method owns; it is freed in the
					// finally below.
					Result = QueryManager.Execute(true, "Query", true, ref SelectCursor, ref CommandExecuted, false);
					if (Result)
					{
						try
						{
							SelectRow = SelectCursor.CreateRow();
							try
							{
								Counter = 0;
								// BatchSize comes from the target table manager; rows are flushed
								// in groups of that size inside one BeginUpdate/EndUpdate bracket.
								BatchSize = CursorValue.Cursor.TableManager.BatchSize;
								CursorValue.Cursor.BeginUpdate();
								try
								{
									// The source cursor is held static while it is read and is
									// released in the finally even if an insert throws.
									SelectCursor.Static = true;
									try
									{
										// Insert one target row for each row of the query result
										while (Result && !SelectCursor.EoF)
										{
											SelectCursor.GetCurrentRow(SelectRow, false);
											SelectedCursorValue = CursorValue;
											SelectedCursorValue.ActiveRow.Initialize();
											ListToken = ValueListToken.ArgumentTokens[2];
											i = 0;
											StopNum = ListToken.NumArguments - 1;
											if (StopNum >= i)
											{
												StopNum++;
												do
												{
													ExprToken = ListToken.ArgumentTokens[i];
													QueryManager.Evaluator.EvaluateNextToken(ExprToken.LeftToken);
													// Assignment i takes source column i: the value is
													// read at the row position of the i-th cursor
													// column's source column.
													ExprToken.LeftToken.Value.Assign(SelectRow.Values.Items[SelectCursor.CursorColumns[i].SourceColumn.Position]);
													i++;
												} while (i != StopNum);
											}
											SelectedCursorValue.Cursor.Insert(SelectedCursorValue.ActiveRow);
											Counter++;
											// Example: BatchSize 100 and 250 rows flush at 100 and
											// 200 and publish those counts; EndUpdate writes the
											// last 50 and the count becomes 250.
											if (Counter % BatchSize == 0)
											{
												SelectedCursorValue.Cursor.FlushUpdate();
												AffectedRowCount = Counter;
											}
											SelectCursor.Next();
											SessionManager = QueryManager.FDatabaseManager.SessionManager;
											// The percentage is Counter over the source row count
											// times 100, for example 50 of 200 gives 25. A false
											// answer ends the loop and makes Result false.
											Result = SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.aib((double)Counter / SelectCursor.RowCount * 100d));
										}
									}
									finally
									{
										SelectCursor.Static = false;
									}
									// Also reached when progress checking stopped the loop, so
									// rows inserted before the stop are kept.
									CursorValue.Cursor.EndUpdate();
									AffectedRowCount = Counter;
								}
								catch
								{
									// On any exception the pending batch is aborted before the
									// exception is rethrown.
									CursorValue.Cursor.AbortUpdate();
									throw;
								}
							}
							finally
							{
								object _SelectRow = SelectRow;
								edbcommon.Units.edbcommon.FreeAndNil(ref _SelectRow);
								SelectRow = _SelectRow as TEDBCursorRow;
							}
						}
						finally
						{
							object _SelectCursor = SelectCursor;
							edbcommon.Units.edbcommon.FreeAndNil(ref _SelectCursor);
							SelectCursor = _SelectCursor as TEDBLocalCursor;
						}
					}
				}
			}
			finally
			{
				// Progress always ends, and ElapsedTime is set from the session's total progress
				// time even on failure.
				FDatabaseManager.SessionManager.EndProgress();
				ElapsedTime = FDatabaseManager.SessionManager.TotalProgressTime;
			}
			if (Result)
			{
				// If we're supposed to be recording an execution plan, then record the results of the execution
				if (WantExecutionPlan)
				{
					AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					// ElapsedTime is in milliseconds; dividing by 1000 gives seconds, so 2500
					// prints as 2.5.
					AddToPlan(edbstring.Units.edbstring.FormatString("%s row(s) inserted in %s secs", new string[]{edbstring.Units.edbstring.IntToString(AffectedRowCount), edbstring.Units.edbstring.FloatToString(ElapsedTime / 1000d)}), true);
					AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					AddToPlan("", true);
				}
			}
			else if (WantExecutionPlan)
			{
				AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
				AddToPlan(edbstring.Units.edbstring.FormatString("The execution was aborted, %s row(s) inserted in %s secs", new string[]{edbstring.Units.edbstring.IntToString(AffectedRowCount), edbstring.Units.edbstring.FloatToString(ElapsedTime / 1000d)}), true);
				AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
				AddToPlan("", true);
			}
			return Result;
		}
		
		static TEDBInsertManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}
		
		[CLSCompliant(false), ComVisible(false)]
		public class MetaClass : TEDBExecutionManager.mn
		{
			public static MetaClass Instance;
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBInsertManager).TypeHandle;
				FClassParent = TEDBExecutionManager.mn.aex;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBInsertManager).TypeHandle);
			}
			
			public override object sp(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
			{
				object result;
				result = new TEDBInsertManager(DatabaseManagerToUse, EvaluatorToUse, TokensToUse);
				return result;
			}
		}
	}
}
