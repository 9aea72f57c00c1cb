/*
 * Holds the runtime values behind SQL arrays, local variables, an embedded query and dynamic
 * parameter references, plus the execution manager for INSERT statements. Array values keep a
 * fixed-size slot list whose elements are typed variable values, created the first time a slot is
 * read or assigned. The insert manager evaluates the target table token, then either evaluates
 * each VALUES row into the target columns and inserts the cursor's active row, or runs a source
 * query and copies each fetched row into those columns, flushing the target in batches. Each class
 * has a nested class-reference object whose xg builds a new instance, and each static constructor
 * forces the type initializer of edblocal to run first.
 */
using System;

namespace Evberel.TelriTia.Data.Engine
{
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using Evberel.TelriTia.Data.Engine.Units;

	/// <summary>
	/// <para>
	/// Array value
	/// </para>
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBArrayValuesValue : TEDBContainedValue
	{
		
		/// <summary>
		/// Token describing the array; it supplies the type attributes copied into this value, the
		/// name shown in index errors, and, through its grandparent token, the maximum cardinality.
		/// </summary>
		internal TEDBExprToken FToken;
		
		/// <summary>
		/// Element storage sized to the maximum cardinality at construction; released in Dispose.
		/// </summary>
		internal TEDBArrayValues FArrayValues;

		/// <summary>
		/// Returns the 1-based position of the last non-null slot, not the number of non-null
		/// slots. Example: Count 5 with slots [x, null, y, null, null] gives 3. An empty list or
		/// all-null slots give 0.
		/// </summary>
		internal int GetCardinality()
		{
			int _I;
			int Result_ = 0;
			TEDBArrayValues Values = default;
			
			Values = FArrayValues;
			
            // Every slot is scanned and each later hit overwrites Result_, so the highest set
            // position wins.
            int loop_2_span = Values.Count - 1;
            for (int index_2 = 0; index_2 <= loop_2_span; index_2++)
            {
                _I = index_2;
                if (Values.Items[_I] != null)
                {
                    Result_ = (_I + 1);
                }
            }
			
			return Result_;
		}

		
		/// <summary>
		/// Index is 1-based and maps to slot Index - 1 (Index 3 reads Items[2]). Index below 1 or
		/// above Count goes to IndexError, which in this class always throws.
		/// </summary>
		internal TEDBValue GetValue(int Index)
		{
			TEDBValue Result_ = default;
			
			if (((Index < 1) || (Index > FArrayValues.Count)))
			{
				IndexError(Index);
			}
			else
			{
				// Need to create object on-demand
				Result_ = FArrayValues.Items[(Index - 1)];
				// A slot is null until first touched, so reading an element creates and stores it.
				// That also raises Cardinality: reading index 4 of an untouched array makes
				// Cardinality 4.
				if (Result_ == null)
				{
					Result_ = FArrayValues.CreateValueObject(Index - 1);
					FArrayValues.Items[(Index - 1)] = Result_;
				}
			}
			
			return Result_;
		}

		protected internal override bool UseDefinedLength()
		{
			bool Result_ = default;
			
			Result_ = true;
			
			return Result_;
		}

		
		/// <summary>
		/// Builds an error naming the object kind "array", the token name and the rejected index,
		/// then always throws EEDBException 1011.
		/// </summary>
		protected internal virtual void IndexError(int Index)
		{
			string[] Args = new string[3];
			Args[0] = "array";
			Args[1] = FToken.Name;
			Args[2] = edbstring.FormatString("The value %s is out of the range of permissible index values", new string[] { edbstring.IntToString(Index) });
			throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", Args));
		}

		
		/// <summary>
		/// FToken must be set first, because the maximum cardinality and all type attributes are
		/// read from it.
		/// </summary>
		public TEDBArrayValuesValue(int CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
		{
			FToken = Token;
			
			int MaximumCardinality = default;
			
			// The element count comes from the Value of the third argument of the token two levels
			// above this one.
			MaximumCardinality = FToken.UpperToken.UpperToken.ArgumentTokens[2].Value.AsInteger;
			
			FArrayValues = new TEDBArrayValues(CharacterSetToUse, FToken, MaximumCardinality);
			SetDataType(FToken.DataType);
			SetSubType(FToken.SubType);
			SetLength(FToken.Length);
			SetScale(FToken.Scale);
			SetCollation(FToken.Collation);
		}

		
		/// <summary>
		/// Disposed_ guard makes repeated Dispose calls no-ops; the element list is freed before
		/// the base class is disposed.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				object _2 = FArrayValues;
				edbcommon.FreeAndNil(ref _2);
				FArrayValues = _2 as TEDBArrayValues;
				
				base.Dispose();
				Disposed_ = true;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int Cardinality
		{
			get
			{
				int Result = this.GetCardinality();
				return Result;
			}
		}

		
		/// <summary>
		/// Read-only, 1-based element access; delegates to GetValue, so an element is created on
		/// first read.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.Runtime.CompilerServices.IndexerName("Value")]
		public TEDBValue this[int Index]
		{
			
			get
			{
				TEDBValue Result = this.GetValue(Index);
				return Result;
			}
		}

		
		/// <summary>
		/// Two modes. From another array, this one is resized to the source's Count and only slots
		/// that are non-null in the source are copied; slots null in the source keep whatever this
		/// array already held. From any other value, that value is assigned into every slot,
		/// creating all of them, so Cardinality afterwards equals Count.
		/// </summary>
		public override void Assign(TEDBValue FromValue)
		{
			int _I;
			
			// Array has been assigned
			if (FromValue is TEDBArrayValuesValue)
			{
                // SetCount is overridden to set Capacity too, so the storage is resized to exactly
                // the source's size.
                FArrayValues.SetCount((FromValue as TEDBArrayValuesValue).FArrayValues.Count);
                int loop_0_span = FArrayValues.Count - 1;
                for (int index_0 = 0; index_0 <= loop_0_span; index_0++)
                {
                    _I = index_0;
                    if ((FromValue as TEDBArrayValuesValue).FArrayValues.Items[_I] != null)
                    {
                        // Need to create object on-demand
                        if (FArrayValues.Items[_I] == null)
                        {
                            FArrayValues.Items[_I] = FArrayValues.CreateValueObject(_I);
                        }
                        FArrayValues.Items[_I].Assign((FromValue as TEDBArrayValuesValue).FArrayValues.Items[_I]);
                    }
                }
			}
			else
			{
                // Broadcast case: the single source value is copied into each slot in turn.
                int loop_1_span = FArrayValues.Count - 1;
                for (int index_1 = 0; index_1 <= loop_1_span; index_1++)
                {
                    _I = index_1;

                    // Need to create object on-demand
                    if (FArrayValues.Items[_I] == null)
                    {
                        FArrayValues.Items[_I] = FArrayValues.CreateValueObject(_I);
                    }
                    FArrayValues.Items[_I].Assign(FromValue);
                }
			}
		}

        /// <summary>
        /// Forces the type initializer of edblocal to run before this class is used.
        /// </summary>
        static TEDBArrayValuesValue()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }
		
		[ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaClass
			: TEDBContainedValue.ds
		{
			
			/// <summary>
			/// Shared class-reference object; FClassParent links it to the parent class's
			/// class-reference, and xg constructs a new array value from the given character set
			/// and token.
			/// </summary>
			public static MetaClass Instance = new MetaClass();
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBArrayValuesValue).TypeHandle;
				FClassParent = TEDBContainedValue.ds.aai;
			}

            static MetaClass()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBArrayValuesValue).TypeHandle);
            }
			
			public override object xg(int CharacterSetToUse, TEDBExprToken Token)
			{
				object Result_ = new TEDBArrayValuesValue(CharacterSetToUse, Token);
				return Result_;
			}
		}
	}

	/// <summary>
	/// <para>
	/// Array values
	/// </para>
	/// <para>
	/// Holds values that are to be stored in an array
	/// </para>
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBArrayValues : TEDBValues
	{
		
		/// <summary>
		/// Array token handed to every element created here, so each element carries the array's
		/// type attributes and name.
		/// </summary>
		internal TEDBExprToken FToken;

		
		/// <summary>
		/// Position is ignored: every slot gets a new TEDBVariableValue built from the same array
		/// token.
		/// </summary>
		protected internal override TEDBValue CreateValueObject(int Position)
		{
			TEDBValue Result_ = default;
			
			Result_ = new TEDBVariableValue(CharacterSet, FToken);
			
			return Result_;
		}

		
		protected internal override bool GetOwnsValues()
		{
			bool Result_ = default;
			
			Result_ = true;
			
			return Result_;
		}

		
		/// <summary>
		/// After the base resizes the list, Capacity is set to the same value so storage tracks the
		/// count exactly.
		/// </summary>
		protected internal override void SetCount(int Value)
		{
            base.SetCount(Value);
            Capacity = Value;
		}

		/// <summary>
		/// Sizes the list to MaximumCardinality up front; GetValue and Assign test slots for null
		/// and fill them on demand.
		/// </summary>
		public TEDBArrayValues(int CharacterSetToUse, TEDBExprToken Token, int MaximumCardinality) : base(CharacterSetToUse)
		{
			FToken = Token;
			SetCount(MaximumCardinality);
		}

        static TEDBArrayValues()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }
		
		[ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaClass
			: TEDBValues.dv
		{
			
			public static MetaClass Instance = new MetaClass();
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBArrayValues).TypeHandle;
				FClassParent = TEDBValues.dv.aal;
			}

            static MetaClass()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBArrayValues).TypeHandle);
            }
			
			public override object xg(int CharacterSetToUse, TEDBExprToken Token, int MaximumCardinality)
			{
				object Result_ = new TEDBArrayValues(CharacterSetToUse, Token, MaximumCardinality);
				return Result_;
			}
		}
	}

	/// <summary>
	/// <para>
	/// Variable value
	/// </para>
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBVariableValue : TEDBContainedValue
	{
		
		/// <summary>
		/// Token supplying the type attributes and the name used in error messages.
		/// </summary>
		internal TEDBExprToken FToken;

		
		protected internal override bool UseDefinedLength()
		{
			bool Result_ = default;
			
			Result_ = true;
			
			return Result_;
		}

		/// <summary>
		/// With Assignment true the message includes the offending value text; otherwise a generic
		/// message is used. Both branches throw EEDBException 1011, so the second block runs only
		/// when Assignment is false.
		/// </summary>
		protected internal override void TruncationError(string ErrorValue, bool Assignment = false)
		{
			string[] Args;
			if (Assignment)
			{
				Args = new string[3];
				Args[0] = "variable";
				Args[1] = FToken.Name;
				Args[2] = edbstring.FormatString("The value %s would result in truncation", new string[] { ErrorValue });
				throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", Args));
			}
			Args = new string[3];
			Args[0] = "variable";
			Args[1] = FToken.Name;
			Args[2] = "The value would result in truncation";
			throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", Args));
		}

		/// <summary>
		/// Same two-branch pattern as TruncationError; the message also names this value's type,
		/// formatted from its current DataType and SubType.
		/// </summary>
		protected internal override void RangeError(string ErrorValue, bool Assignment = false)
		{
			string[] Args;
			if (Assignment)
			{
				Args = new string[3];
				Args[0] = "variable";
				Args[1] = FToken.Name;
				Args[2] = edbstring.FormatString("The value %s is out of the range of permissible values for the %s type", new string[] { ErrorValue, edbtypefunc.DataTypeToString(DataType, SubType) });
				throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", Args));
			}
			Args = new string[3];
			Args[0] = "variable";
			Args[1] = FToken.Name;
			Args[2] = edbstring.FormatString("The value is out of the range of permissible values for the %s type", new string[] { edbtypefunc.DataTypeToString(DataType, SubType) });
			throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", Args));
		}

		/// <summary>
		/// Same two-branch pattern; only the Assignment branch includes the value text.
		/// </summary>
		protected internal override void ConversionError(string ErrorValue, bool Assignment = false)
		{
			string[] Args;
			if (Assignment)
			{
				Args = new string[3];
				Args[0] = "variable";
				Args[1] = FToken.Name;
				Args[2] = edbstring.FormatString("A conversion error occurred with the value %s", new string[] { ErrorValue });
				throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", Args));
			}
			Args = new string[3];
			Args[0] = "variable";
			Args[1] = FToken.Name;
			Args[2] = "A conversion error occurred with the value";
			throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", Args));
		}

		
		/// <summary>
		/// Copies DataType, SubType, Length, Scale and Collation from the token.
		/// </summary>
		public TEDBVariableValue(int CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
		{
			FToken = Token;
			SetDataType(FToken.DataType);
			SetSubType(FToken.SubType);
			SetLength(FToken.Length);
			SetScale(FToken.Scale);
			SetCollation(FToken.Collation);
		}

        static TEDBVariableValue()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }
		
		[ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaClass
			: TEDBContainedValue.ds
		{
			
			public static MetaClass Instance = new MetaClass();
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBVariableValue).TypeHandle;
				FClassParent = TEDBContainedValue.ds.aai;
			}

            static MetaClass()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBVariableValue).TypeHandle);
            }
			
			public override object xg(int CharacterSetToUse, TEDBExprToken Token)
			{
				object Result_ = new TEDBVariableValue(CharacterSetToUse, Token);
				return Result_;
			}
		}
	}

	/// <summary>
	/// <para>
	/// QueryManager value
	/// </para>
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBQueryManagerValue : TEDBReferenceValue
	{
		
		/// <summary>
		/// Evaluator passed on to the owned query manager.
		/// </summary>
		internal TEDBLocalExprEvaluator FEvaluator;
		
		/// <summary>
		/// Query tokens that supply the type attributes and from which the query manager is built.
		/// </summary>
		internal TEDBExprToken FTokens;
		
		/// <summary>
		/// Owned query manager, created in the constructor and released in Dispose.
		/// </summary>
		internal TEDBQueryManager FQueryManager;
		
		/// <summary>
		/// Set by the first Prepare so that later calls do not prepare again.
		/// </summary>
		internal bool FPrepared;

		
		protected internal bool Prepared
		{
			get
			{
				bool Result = this.FPrepared;
				return Result;
			}
		}

		
		protected internal TEDBExprToken Tokens
		{
			get
			{
				TEDBExprToken Result = this.FTokens;
				return Result;
			}
		}

		protected internal TEDBQueryManager QueryManager
		{
			get
			{
				TEDBQueryManager Result = this.FQueryManager;
				return Result;
			}
		}

		
		/// <summary>
		/// Always returns null; this reference value points to no other value, and results come
		/// only through Execute.
		/// </summary>
		protected internal override TEDBValue GetValue()
		{
			TEDBValue Result_ = default;
			
			Result_ = null;
			
			return Result_;
		}

		
		//   Public Methods 
		
		public TEDBQueryManagerValue(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken TokensToUse) : base(CharacterSetToUse)
		{
			// The query manager is built last, after the type attributes are taken from the
			// tokens, and it is asked for a live result.
			FEvaluator = EvaluatorToUse;
			FTokens = TokensToUse;
			SetDataType(FTokens.DataType);
			SetSubType(FTokens.SubType);
			SetScale(FTokens.Scale);
			SetCollation(FTokens.Collation);
			FQueryManager = new TEDBQueryManager(FEvaluator, FTokens);
			FQueryManager.WantLiveResult = true;
		}

		/// <summary>
		/// Disposed_ guard makes repeat calls no-ops; the query manager is freed before the base
		/// class.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				object _1 = FQueryManager;
				edbcommon.FreeAndNil(ref _1);
				FQueryManager = _1 as TEDBQueryManager;
				
				base.Dispose();
				Disposed_ = true;
			}
		}

		
		/// <summary>
		/// Prepares the query manager at most once; any later calls do nothing.
		/// </summary>
		public void Prepare()
		{
			if (!FPrepared)
			{
				FQueryManager.Prepare();
				FPrepared = true;
			}
		}

		
		/// <summary>
		/// Runs the query with a null cursor and discards the cursor and ModifyAccess outputs; only
		/// the success flag is returned.
		/// </summary>
		public virtual bool Execute()
		{
			bool Result_ = default;
			
			TEDBLocalCursor Cursor = default;
			Cursor = null;
			bool ModifyAccess = default;
			
			Result_ = FQueryManager.Execute(false, "", false, false, ref Cursor, ref ModifyAccess, false);
			
			return Result_;
		}

        static TEDBQueryManagerValue()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }
		
		[ComVisible(false)]
		[System.CLSCompliant(false)]
		public class qg
			: TEDBReferenceValue.mz
		{
			
			public static qg ams = new qg();
			
			public qg()
			{
				FInstanceTypeHandle = typeof(TEDBQueryManagerValue).TypeHandle;
				FClassParent = TEDBReferenceValue.mz.ajn;
			}

            static qg()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBQueryManagerValue).TypeHandle);
            }
			
			public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken TokensToUse)
			{
				object Result_ = new TEDBQueryManagerValue(EvaluatorToUse, CharacterSetToUse, TokensToUse);
				return Result_;
			}
		}
	}

	/// <summary>
	/// <para>
	/// Insert SQL execution manager
	/// </para>
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBInsertManager : TEDBExecutionManager
	{
		
		/// <summary>
		/// When true, Execute writes a textual plan: header, statement text, target row count and a
		/// summary.
		/// </summary>
		internal bool FWantExecutionPlan;
		
		/// <summary>
		/// Exists only when the insert token has a source query in argument 4; it stays null for a
		/// VALUES insert.
		/// </summary>
		internal TEDBQueryManager FQueryManager;

		/// <summary>
		/// Follows Tokens argument 0, then its argument 6, then that token's argument 0, and casts
		/// the Value with as, giving null when it is not a cursor value. Execute reads it only
		/// after evaluating that same token.
		/// </summary>
		internal TEDBCursorValue GetCursorValue()
		{
			TEDBCursorValue Result_ = default;
			
			object CursorValue = default;
			CursorValue = Tokens.ArgumentTokens[0].ArgumentTokens[6].ArgumentTokens[0].Value;
			
			Result_ = CursorValue as TEDBCursorValue;
			
			return Result_;
		}

		
		protected internal TEDBCursorValue CursorValue
		{
			get
			{
				TEDBCursorValue Result = this.GetCursorValue();
				return Result;
			}
		}

		
		/// <summary>
		/// Initializes the evaluator on the column list (argument 2) and the VALUES rows (argument
		/// 3), evaluates every argument of argument 6, and prepares the source query only when
		/// argument 4 is present.
		/// </summary>
		protected internal override void Prepare()
		{
			TEDBLocalExprEvaluator TargetSetEvaluator = default;
			
			TEDBExprToken TargetToken = default;
			TargetToken = Tokens.ArgumentTokens[0];
			TargetSetEvaluator = Evaluator;
			TargetSetEvaluator.Initialize(TargetToken.ArgumentTokens[2]);
			TargetSetEvaluator.Initialize(TargetToken.ArgumentTokens[3]);
			
			TEDBExprToken UpdateToken = default;

			int _I;
			UpdateToken = TargetToken.ArgumentTokens[6];
			
            // Each argument of the table-reference token is evaluated once here, during
            // preparation.
            int loop_3_span = UpdateToken.NumArguments - 1;
            for (int index_3 = 0; index_3 <= loop_3_span; index_3++)
            {
                _I = index_3;
                TargetSetEvaluator.Evaluate(UpdateToken.ArgumentTokens[_I]);
            }
			if (TargetToken.ArgumentTokens[4] != null)
			{
				FQueryManager.Prepare();
			}
		}

		
		/// <summary>
		/// True when the first argument of the insert token has any arguments; EvaluateParams
		/// evaluates those same arguments.
		/// </summary>
		protected internal override bool HasParams()
		{
			bool Result_ = default;
			
			Result_ = (Tokens.ArgumentTokens[0].ArgumentTokens[0].NumArguments > 0);
			
			return Result_;
		}

		
		/// <summary>
		/// Evaluates every argument of the insert token's first argument, in order.
		/// </summary>
		protected internal override void EvaluateParams()
		{
			int _I;

			TEDBExprToken Token = default;
			Token = Tokens.ArgumentTokens[0];
			
			TEDBExprToken TargetSetToken = default;
			TargetSetToken = Token.ArgumentTokens[0];
			int span = (TargetSetToken.NumArguments - 1);
					
			for (int I = 0; I <= span; I++)
			{
				_I = I;
				
				Evaluator.Evaluate(TargetSetToken.ArgumentTokens[_I]);
			}
		}

		/// <summary>
		/// A query manager is created only for the form with a source query, and it is asked for a
		/// live result.
		/// </summary>
		public TEDBInsertManager(TEDBLocalExprEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) : base(EvaluatorToUse, TokensToUse)
		{
			TEDBExprToken InsertToken = TokensToUse.ArgumentTokens[0];
			if (InsertToken.ArgumentTokens[4] != null)
			{
				FQueryManager = new TEDBQueryManager(EvaluatorToUse, InsertToken.ArgumentTokens[4]);
				FQueryManager.WantLiveResult = true;
			}
		}

		/// <summary>
		/// Frees the query manager before disposing the base class; Disposed_ makes repeated calls
		/// no-ops.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				object _1 = FQueryManager;
				edbcommon.FreeAndNil(ref _1);
				FQueryManager = _1 as TEDBQueryManager;
				
				base.Dispose();
				Disposed_ = true;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool WantExecutionPlan
		{
			get
			{
				bool Result = this.FWantExecutionPlan;
				return Result;
			}
			set
			{
				this.FWantExecutionPlan = value;
			}
		}

		/// <summary>
		/// Progress is started before any work and ended in the finally block, so ElapsedTime is
		/// set even when an exception escapes. The result is true for a finished VALUES insert, and
		/// for a query insert only if the query ran and progress checks never stopped the loop.
		/// </summary>
		public override bool Execute()
		{
			bool Result_;
			TEDBLocalCursor QueryCursor = default;
			bool ModifyAccess = default;

			base.Execute();
			ResetPlan();
			Context.DatabaseManager.SessionManager.StartProgress();
			try
			{
				if (WantExecutionPlan)
				{
					AddToPlan(edbstring.Replicate("=", 80), true);
					AddToPlan(edbstring.FormatString("SQL Insert (Executed by TelriTia %s Build %s)", new string[] { "2.27", "1" }), true);
					AddToPlan("", true);
					AddToPlan("Note: The SQL  shown here is generated by TelriTia and may not be exactly the same as the SQL that was originally entered.  However, none of the differences alter the execution results in any way.", true);
					AddToPlan("", true);
					AddToPlan(edbstring.Replicate("=", 80), true);
					AddToPlan("", true);
					// The session's shared builder renders the statement; ClearExpr afterwards
					// leaves it empty for the next user.
					TEDBExprBuilder Builder = Context.DatabaseManager.SessionManager.Builder;
					Builder.IndentationLevel = -1;
					Builder.IncludeLineBreaks = true;
					Builder.BuildStatement(Tokens);
					AddToPlan(Builder.ExpressionLiteral, true);
					Builder.ClearExpr();
					AddToPlan("", true);
					AddToPlan("Target Table", true);
					AddToPlan(edbstring.Replicate("-", 12), true);
					AddToPlan("", true);
				}

				TEDBExprToken InsertToken = Tokens.ArgumentTokens[0];
				// Evaluating the table token makes CursorValue usable for everything below.
				Evaluator.EvaluateNextToken(InsertToken.ArgumentTokens[6].ArgumentTokens[0]);

				if (WantExecutionPlan)
				{
					TEDBExprToken TableToken = InsertToken.ArgumentTokens[6].ArgumentTokens[0];
					// Reports the target table's row count before any insert.
					AddToPlan(TableToken.Name + ":" + " " + edbstring.IntToString(CursorValue.Cursor.RowCount) + " rows", true);
					AddToPlan("", true);
				}

				// Each column token is evaluated once here; both insert paths then assign into
				// these column tokens' Values before inserting Target.ActiveRow.
				TEDBExprToken ColumnsToken = InsertToken.ArgumentTokens[2];
				int column_span = ColumnsToken.NumArguments - 1;
				for (int I = 0; I <= column_span; I++)
				{
					Evaluator.EvaluateNextToken(ColumnsToken.ArgumentTokens[I]);
				}

				// No source query, so rows come from the VALUES list in argument 3.
				if (InsertToken.ArgumentTokens[4] == null)
				{
					TEDBCursorValue Target = CursorValue;
					TEDBExprToken RowsToken = InsertToken.ArgumentTokens[3];
					int row_span = RowsToken.NumArguments - 1;
					// The update is closed with EndUpdate on success, or AbortUpdate on any
					// exception, which is then rethrown.
					Target.Cursor.BeginUpdate();
					try
					{
						for (int I = 0; I <= row_span; I++)
						{
							// Each row begins with a fresh Initialize of the active row.
							Target.ActiveRow.Initialize();
							TEDBExprToken RowToken = RowsToken.ArgumentTokens[I];

							int value_span = RowToken.NumArguments - 1;
							for (int J = 0; J <= value_span; J++)
							{
								// Value J is evaluated and assigned to column J by position.
								// Example: INSERT (a, b) VALUES (1, 2), (3, 4) assigns 1 to a and
								// 2 to b, inserts, then does the same with 3 and 4.
								Evaluator.EvaluateNextToken(RowToken.ArgumentTokens[J]);
								Tokens.ArgumentTokens[0].ArgumentTokens[2].ArgumentTokens[J].Value.Assign(RowToken.ArgumentTokens[J].Value);
							}

							// Only inserts that return true are counted in FAffectedRowCount.
							if (Target.Cursor.Insert(Target.ActiveRow))
							{
								FAffectedRowCount = FAffectedRowCount + 1;
							}

							// After the insert, dynamic parameter references whose ParamType is 2
							// or 3 receive the value now in the matching column; types 1 and 4 are
							// left alone.
							int param_span = RowToken.NumArguments - 1;
							for (int J = 0; J <= param_span; J++)
							{
								if (RowToken.ArgumentTokens[J].TokenType == TEDBTokenType.ttDYNPARAMREF)
								{
									int ParamType = (RowToken.ArgumentTokens[J].Value as TEDBDynamicParamReferenceValue).ParamType;
									if ((ParamType >= 2) && (ParamType < 4))
									{
										RowToken.ArgumentTokens[J].Value.Assign(Tokens.ArgumentTokens[0].ArgumentTokens[2].ArgumentTokens[J].Value);
									}
								}
							}
						}
						Target.Cursor.EndUpdate();
					}
					catch (Exception)
					{
						Target.Cursor.AbortUpdate();
						throw;
					}
					// The VALUES path reports true whenever it completes without an exception.
					Result_ = true;
				}
				else
				{
					// Runs the source query into QueryCursor; the copy loop runs only if this
					// returns true.
					Result_ = FQueryManager.Execute(true, "Query", true, true, ref QueryCursor, ref ModifyAccess, false);
					if (Result_)
					{
						try
						{
							// One row buffer is reused for every fetched row and freed in the
							// finally block.
							TEDBCursorRow Row = QueryCursor.CreateRow(true);
							try
							{
								int InsertedCount = 0;
								// The target table's batch size sets how often pending inserts are
								// flushed.
								int BatchSize = CursorValue.Cursor.TableManager.BatchSize;
								CursorValue.Cursor.BeginUpdate();
								try
								{
									// Static is set while iterating and cleared in the finally
									// block even if an insert throws.
									QueryCursor.Static = true;
									try
									{
										while (Result_ && !QueryCursor.EoF)
										{
											QueryCursor.GetCurrentRow(Row, false);
											// Rows with Status 1 are skipped, but the cursor still
											// advances and progress is still checked.
											if (Row.Status != 1)
											{
												TEDBCursorValue Target = CursorValue;
												Target.ActiveRow.Initialize();
												TEDBExprToken TargetColumnsToken = InsertToken.ArgumentTokens[2];
												int target_span = TargetColumnsToken.NumArguments - 1;
												for (int I = 0; I <= target_span; I++)
												{
													TargetColumnsToken.ArgumentTokens[I].Value.Assign(Row.Values.Items[QueryCursor.CursorColumns[I].SourceColumn.Position]);
												}
												if (Target.Cursor.Insert(Target.ActiveRow))
												{
													InsertedCount = InsertedCount + 1;
												}
												// Flushes whenever the insert count is a whole
												// multiple of BatchSize (with 100: at 100, 200, ...)
												// and publishes the count so far.
												if ((InsertedCount % BatchSize) == 0)
												{
													Target.Cursor.FlushUpdate();
													AffectedRowCount = InsertedCount;
												}
											}
											QueryCursor.Next();
											TEDBLocalSessionManager SessionManager = FQueryManager.Context.DatabaseManager.SessionManager;
											// Percentage done is InsertedCount / RowCount * 100,
											// passed through apv; 50 of 200 rows gives 25. A false
											// result ends the loop, and Execute then returns
											// false.
											Result_ = SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.apv(((double)InsertedCount / (double)QueryCursor.RowCount) * 100d));
										}
									}
									finally
									{
										QueryCursor.Static = false;
									}
									// Reached after both normal completion and a progress stop, so
									// rows already inserted are committed either way before the
									// final count is set.
									CursorValue.Cursor.EndUpdate();
									AffectedRowCount = InsertedCount;
								}
								catch (Exception)
								{
									CursorValue.Cursor.AbortUpdate();
									throw;
								}
							}
							finally
							{
								object _row = Row;
								edbcommon.FreeAndNil(ref _row);
								Row = _row as TEDBCursorRow;
							}
						}
						finally
						{
							object _cursor = QueryCursor;
							edbcommon.FreeAndNil(ref _cursor);
							QueryCursor = _cursor as TEDBLocalCursor;
						}
					}
				}
			}
			finally
			{
				// Always ends progress and records the total progress time, in milliseconds, as
				// ElapsedTime.
				Context.DatabaseManager.SessionManager.EndProgress();
				ElapsedTime = Context.DatabaseManager.SessionManager.TotalProgressTime;
			}

			// Summary line: ElapsedTime / 1000 gives seconds, so 2500 ms prints 2.5; a false
			// result prints the aborted wording with the rows inserted so far.
			if (Result_)
			{
				if (WantExecutionPlan)
				{
					AddToPlan(edbstring.Replicate("=", 80), true);
					AddToPlan(edbstring.FormatString("%s row(s) inserted in %s secs", new string[] { edbstring.IntToString(AffectedRowCount), edbstring.FloatToString(ElapsedTime / 1000d) }), true);
					AddToPlan(edbstring.Replicate("=", 80), true);
					AddToPlan("", true);
				}
			}
			else if (WantExecutionPlan)
			{
				AddToPlan(edbstring.Replicate("=", 80), true);
				AddToPlan(edbstring.FormatString("The execution was aborted, %s row(s) inserted in %s secs", new string[] { edbstring.IntToString(AffectedRowCount), edbstring.FloatToString(ElapsedTime / 1000d) }), true);
				AddToPlan(edbstring.Replicate("=", 80), true);
				AddToPlan("", true);
			}

			return Result_;
		}

        static TEDBInsertManager()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }
		
		[ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaClass
			: TEDBExecutionManager.of
		{
			
			public static MetaClass Instance = new MetaClass();
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBInsertManager).TypeHandle;
				FClassParent = TEDBExecutionManager.of.akt;
			}

            static MetaClass()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBInsertManager).TypeHandle);
            }
			
			public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
			{
				object Result_ = new TEDBInsertManager(EvaluatorToUse, TokensToUse);
				return Result_;
			}
		}
	}

	/// <summary>
	/// <para>
	/// Dynamic param value reference that can be used to link two expressions together that share the same parameter
	/// </para>
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBDynamicParamReferenceValue : TEDBReferenceValue
	{
		
		/// <summary>
		/// Evaluator given at construction.
		/// </summary>
		internal TEDBLocalExprEvaluator FEvaluator;
		
		/// <summary>
		/// Token whose SourceToken holds the parameter value this reference reads from.
		/// </summary>
		internal TEDBExprToken FToken;

		/// <summary>
		/// Casts the source token's value to TEDBParamValue and reads its ParamType; the insert
		/// manager uses it to decide whether to write a column value back.
		/// </summary>
		internal int GetParamType()
		{
			int Result_ = default;
			
			Result_ = (FToken.SourceToken.Value as TEDBParamValue).ParamType;
			
			return Result_;
		}

		
		/// <summary>
		/// Hands back the source token's current Value, so each read reflects that shared
		/// parameter.
		/// </summary>
		protected internal override TEDBValue GetValue()
		{
			TEDBValue Result_ = default;
			
			Result_ = FToken.SourceToken.Value;
			
			return Result_;
		}

		
		/// <summary>
		/// DataType, SubType and Scale come from the source parameter's value, while Collation
		/// comes from this reference's own token.
		/// </summary>
		public TEDBDynamicParamReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
		{
			FEvaluator = EvaluatorToUse;
			FToken = Token;
			SetDataType(FToken.SourceToken.Value.DataType);
			SetSubType(FToken.SourceToken.Value.SubType);
			SetScale(FToken.SourceToken.Value.Scale);
			SetCollation(FToken.Collation);
		}

		
		[System.ComponentModel.Browsable(false)]
		public int ParamType
		{
			get
			{
				int Result = this.GetParamType();
				return Result;
			}
		}

		
		/// <summary>
		/// Re-copies DataType, SubType and Scale (not Collation) from the source value; call it
		/// when the source parameter's type has changed since construction.
		/// </summary>
		public void UpdateTypeInformation()
		{
			SetDataType(FToken.SourceToken.Value.DataType);
			SetSubType(FToken.SourceToken.Value.SubType);
			SetScale(FToken.SourceToken.Value.Scale);
		}

        static TEDBDynamicParamReferenceValue()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }
		
		[ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaClass
			: TEDBReferenceValue.mz
		{
			
			public static MetaClass Instance = new MetaClass();
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBDynamicParamReferenceValue).TypeHandle;
				FClassParent = TEDBReferenceValue.mz.ajn;
			}

            static MetaClass()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBDynamicParamReferenceValue).TypeHandle);
            }
			
			public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken Token)
			{
				object Result_ = new TEDBDynamicParamReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
				return Result_;
			}
		}
	}
}
