/*
 * Defines the value objects that the local expression evaluator builds from expression tokens. It
 * also defines the sorted store behind aggregate functions and a log manager that works out its
 * file path from session settings. Reference and parameter values copy their type metadata from a
 * token when constructed; cursor and statement references then read their value live from that
 * token's source. Row values work element by element over a token's arguments and can take values
 * from, or compare against, the current row of a query value's result cursor. That cursor exists
 * only after the query value's Execute has run. Aggregate references keep one TEDBAggregateValues
 * set per result row number in a sparse bitmap. Every class has a nested class-reference type with
 * a static singleton and an xg method that constructs an instance from the constructor's
 * arguments, and every static constructor first runs the edblocal unit's class constructor.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Boolean = System.Boolean;
using Char = System.Char;
using DateTime = System.DateTime;
using Single = System.Single;
using String = System.String;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// A reference value that stands for another token. Its type metadata comes from the token's
	/// SourceToken at construction, and its value is looked up again on each read.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBCursorReferenceValue: TEDBReferenceValue
	{
		#region Class Variables Declarations ...

		internal TEDBLocalExprEvaluator FEvaluator;
		internal TEDBExprToken FToken;

		#endregion

		#region ClassRefs ... 

		/// <summary>
		/// Class reference for TEDBCursorReferenceValue. Its static constructor puts the one shared
		/// instance in ane, and xg builds a new value from the same three arguments the public
		/// constructor takes.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class qr : TEDBReferenceValue.mz
		{
			public static TEDBCursorReferenceValue.qr ane;
			public qr()
			{
				FInstanceTypeHandle = typeof(TEDBCursorReferenceValue).TypeHandle;
				FClassParent = TEDBReferenceValue.mz.ajn;
				return;
			}

			static qr()
			{
				ane = new TEDBCursorReferenceValue.qr();
				// Runs the outer class's static constructor, so the edblocal unit is initialised
				// before the class reference is used.
				RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorReferenceValue).TypeHandle);
				return;
			}

			public override Object xg(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken Token)
			{
				Object instance;
				instance = new TEDBCursorReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
				return instance;
			}
		}
		#endregion

		#region Constructors and Destructors Declarations ...

		/// <summary>
		/// Returns whatever SourceToken.Value yields at call time rather than a value captured at
		/// construction, so later changes to the source token show through.
		/// </summary>
		protected internal override TEDBValue GetValue()
		{
			TEDBValue result;
			result = FToken.SourceToken.Value;
			return result;
		}

		/// <summary>
		/// FToken and its SourceToken must be non-null here. Data type, subtype, scale and
		/// collation are copied from the source, but length is not set, unlike in the parameter
		/// value constructors below.
		/// </summary>
		public TEDBCursorReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
		{
			FEvaluator = EvaluatorToUse;
			FToken = Token;
			SetDataType(FToken.SourceToken.DataType);
			SetSubType(FToken.SourceToken.SubType);
			SetScale(FToken.SourceToken.Scale);
			SetCollation(FToken.SourceToken.Collation);
		}

		static TEDBCursorReferenceValue()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		#endregion
	}

	/// <summary>
	/// Built exactly like TEDBCursorReferenceValue: type metadata comes from the token's
	/// SourceToken at construction, and GetValue reads SourceToken.Value on each call.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBStatementReferenceValue: TEDBReferenceValue
	{
		#region Class Variables Declarations ...

		internal TEDBLocalExprEvaluator FEvaluator;
		internal TEDBExprToken FToken;

		#endregion

		#region ClassRefs ... 

		/// <summary>
		/// Class reference whose singleton is anf; xg constructs a TEDBStatementReferenceValue from
		/// the evaluator, character set and token.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class qs : TEDBReferenceValue.mz
		{
			public static TEDBStatementReferenceValue.qs anf;
			public qs()
			{
				FInstanceTypeHandle = typeof(TEDBStatementReferenceValue).TypeHandle;
				FClassParent = TEDBReferenceValue.mz.ajn;
				return;
			}

			static qs()
			{
				anf = new TEDBStatementReferenceValue.qs();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBStatementReferenceValue).TypeHandle);
				return;
			}

			public override Object xg(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken Token)
			{
				Object instance;
				instance = new TEDBStatementReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
				return instance;
			}
		}
		#endregion

		#region Constructors and Destructors Declarations ...

		protected internal override TEDBValue GetValue()
		{
			TEDBValue result;
			result = FToken.SourceToken.Value;
			return result;
		}

		/// <summary>
		/// Requires a token with a non-null SourceToken; the length is not copied.
		/// </summary>
		public TEDBStatementReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken Token)
			: base(CharacterSetToUse)
		{
			FEvaluator = EvaluatorToUse;
			FToken = Token;
			SetDataType(FToken.SourceToken.DataType);
			SetSubType(FToken.SourceToken.SubType);
			SetScale(FToken.SourceToken.Scale);
			SetCollation(FToken.SourceToken.Collation);
		}

		static TEDBStatementReferenceValue()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		#endregion
	}

	/// <summary>
	/// A row constructor value whose elements are the values of FToken's argument tokens. Every
	/// operation walks index 0 to NumArguments-1 and pairs elements by position.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBRowValueValue: TEDBContainedValue
	{
		#region Class Variables Declarations ...

		internal TEDBExprToken FToken;

		#endregion

		#region ClassRefs ... 

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class qt : TEDBContainedValue.ds
		{
			public static TEDBRowValueValue.qt ang;
			public qt()
			{
				FInstanceTypeHandle = typeof(TEDBRowValueValue).TypeHandle;
				FClassParent = TEDBContainedValue.ds.aai;
				return;
			}

			static qt()
			{
				ang = new TEDBRowValueValue.qt();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRowValueValue).TypeHandle);
				return;
			}

			public override Object xg(Int32 CharacterSetToUse, TEDBExprToken Token)
			{
				Object instance;
				instance = new TEDBRowValueValue(CharacterSetToUse, Token);
				return instance;
			}
		}
		#endregion

		#region Constructors and Destructors Declarations ...

		/// <summary>
		/// Stops at the first null element. For (1, NULL, 3) the loop returns true at index 1; with
		/// no arguments it returns false.
		/// </summary>
		protected internal override Boolean GetAnyNull()
		{
			Int32 index, count;
			TEDBExprToken token;
			Boolean anyNull = false;

			token = FToken;
			index = 0;
			// Loop form used throughout this document: take the last index, skip if it is below
			// the start, then add one to get an exclusive bound for the do-while. With zero
			// arguments the count is -1 and the body never runs.
			count = token.NumArguments-1;
			if (count >= index)
			{
				count++;
				do 
				{
					if (token.ArgumentTokens[index].Value.Null)
					{
						anyNull = true;
						break;
					}
					index++;
				}
				while (index != count);
			}
			return anyNull;
		}

		public TEDBRowValueValue(Int32 CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
		{
			FToken = Token;
		}

		/// <summary>
		/// Resets only non-constant elements, so literal values written in the row constructor keep
		/// their values across clears.
		/// </summary>
		public override void Clear()
		{
			Int32 index, count;
			TEDBExprToken token;
			token = FToken;
			Int32 start = 0;
			count = token.NumArguments-1;
			index = start;
			if (count >= index)
			{
				count++;
				do 
				{
					if (token.ArgumentTokens[index].TokenType != TEDBTokenType.ttCONST)
					{
						token.ArgumentTokens[index].Value.Clear();
					}
					index++;
				}
				while (index != count);
			}
		}

		/// <summary>
		/// Copies element by element from another row value or from a query value's current result
		/// row; any other source type is ignored silently. A row-value source must have at least as
		/// many arguments as this one, or indexing fails.
		/// </summary>
		public override void Assign(TEDBValue FromValue)
		{
			Int32 index, count;
			TEDBQueryValue queryValue;
			if (FromValue is TEDBRowValueValue)
			{
				TEDBExprToken token;
				token = FToken;
				Int32 start = 0;
				count = token.NumArguments-1;
				index = start;
				if (count >= index)
				{
					count++;
					do 
					{
						token.ArgumentTokens[index].Value.Assign((FromValue as TEDBRowValueValue).FToken.ArgumentTokens[index].Value);
						index++;
					}
					while (index != count);
				}
			} 
			else if (FromValue is TEDBQueryValue)
			{
				TEDBExprToken token;
				token = FToken;
				Int32 start = 0;
				Int32 queryCount = token.NumArguments-1;
				index = start;
				if (queryCount >= index)
				{
					queryCount++;
					do 
					{
						queryValue = FromValue as TEDBQueryValue;
						// Element i takes the current row's item at the position of cursor column
						// i's source column. For example, if cursor column 0 maps to source
						// position 3, element 0 is assigned Values.Items[3]. Execute must have run
						// so the cursor and row exist.
						token.ArgumentTokens[index].Value.Assign(queryValue.ResultCursorRow.Values.Items[queryValue.ResultCursor.CursorColumns[index].SourceColumn.Position]);
						index++;
					}
					while (index != queryCount);
				}
			}
		}

		/// <summary>
		/// Compares lexicographically and stops at the first element that differs: for (1,2)
		/// against (1,5), index 0 gives 0 and index 1 decides. The PartialLength and
		/// CompareCollation arguments are not read; each element compare uses the row token's
		/// PartialLength. The result stays -1 when the other value is neither type or when there
		/// are no elements.
		/// </summary>
		public override Int32 Compare(TEDBValue ValueToCompare, Int32 PartialLength, Boolean CaseInsensitive, Int32 CompareCollation)
		{
			Int32 index;
			Int32 result = -1;

			if (ValueToCompare is TEDBRowValueValue)
			{
				TEDBExprToken token;
				token = FToken;
				Int32 start = 0;
				Int32 count = token.NumArguments-1;
				index = start;
				if (count >= index)
				{
					count++;
					do 
					{
						// Against another row value, the collation is the row token's own
						// Collation.
						result = token.ArgumentTokens[index].Value.Compare((ValueToCompare as TEDBRowValueValue).FToken.ArgumentTokens[index].Value, token.PartialLength, CaseInsensitive, token.Collation);
						if (result != 0)
						{
							break;
						}
						index++;
					}
					while (index != count);
				}
			} 
			else if (ValueToCompare is TEDBQueryValue)
			{
				TEDBExprToken token;
				token = FToken;
				Int32 start = 0;
				Int32 count = token.NumArguments-1;
				index = start;
				if (count >= index)
				{
					count++;
					do 
					{
						TEDBQueryValue queryValue;
						queryValue = ValueToCompare as TEDBQueryValue;
						// Against a query value, the collation is the query value's Collation and
						// the compared item is found through the result cursor's column mapping,
						// as in Assign.
						result = token.ArgumentTokens[index].Value.Compare(queryValue.ResultCursorRow.Values.Items[queryValue.ResultCursor.CursorColumns[index].SourceColumn.Position], token.PartialLength, CaseInsensitive, queryValue.Collation);
						if (result != 0)
						{
							break;
						}
						index++;
					}
					while (index != count);
				}
			}
			return result;
		}

		static TEDBRowValueValue()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		#endregion
	}

	/// <summary>
	/// A subquery value. Execute runs the query through the query manager and loads the current row
	/// into a row buffer. GetValue, Assign and Compare on row values then read that buffer, and an
	/// optional mapped column set built over the visible select columns is kept alongside it.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBQueryValue: TEDBQueryManagerValue
	{
		#region Class Variables Declarations ...

		/// <summary>
		/// Null until the first Execute; FResultCursorRow is the row buffer created from this
		/// cursor and is filled on every Execute.
		/// </summary>
		internal TEDBLocalCursor FResultCursor;
		internal TEDBCursorRow FResultCursorRow;
		internal TEDBMappedCursorColumns FSubQueryColumns;
		internal TEDBContainedCursorColumnValues FSubQueryValues;

		#endregion

		#region ClassRefs ... 

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class qu : TEDBQueryManagerValue.qg
		{
			public static TEDBQueryValue.qu anh;
			public qu()
			{
				FInstanceTypeHandle = typeof(TEDBQueryValue).TypeHandle;
				FClassParent = TEDBQueryManagerValue.qg.ams;
				return;
			}

			static qu()
			{
				anh = new TEDBQueryValue.qu();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBQueryValue).TypeHandle);
				return;
			}

			public override Object xg(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken TokensToUse)
			{
				Object instance;
				instance = new TEDBQueryValue(EvaluatorToUse, CharacterSetToUse, TokensToUse);
				return instance;
			}
		}
		#endregion

		#region Private/Internal Methods ...

		/// <summary>
		/// Frees the row before the cursor it was created from. Each field goes through an Object
		/// local because the ref parameter needs that exact type, and the field takes back whatever
		/// the call leaves in the local.
		/// </summary>
		internal void FreeResultCursor()
		{
			Object item;
			item = FResultCursorRow;
			edbcommon.FreeAndNil(ref item);
			FResultCursorRow = item as TEDBCursorRow;
			item = FResultCursor;
			edbcommon.FreeAndNil(ref item);
			FResultCursor = item as TEDBLocalCursor;
		}

		/// <summary>
		/// Built only once while FSubQueryColumns is null, and needs FResultCursor, so Execute must
		/// run first. Argument token 2 lists the select columns, and index i there matches cursor
		/// column i. With three columns where the middle one is hidden, the mapping holds cursor
		/// columns 0 and 2.
		/// </summary>
		internal void CreateSubQuerySearch()
		{
			Int32 index, count;
			TEDBExprToken columnsToken;

			if (FSubQueryColumns == null)
			{
				FSubQueryColumns = new TEDBMappedCursorColumns(FResultCursor);
				columnsToken = Tokens.ArgumentTokens[2];
				Int32 start = 0;
				count = columnsToken.NumArguments-1;
				index = start;
				if (count >= index)
				{
					count++;
					do 
					{
						if (! columnsToken.ArgumentTokens[index].Hidden)
						{
							FSubQueryColumns.Add(FResultCursor.CursorColumns[index]);
						}
						index++;
					}
					while (index != count);
				}
				// The value set is created over the mapped columns, so it holds one slot per
				// visible column.
				FSubQueryValues = new TEDBContainedCursorColumnValues(FSubQueryColumns);
			}
		}

		/// <summary>
		/// After this, both fields end as whatever FreeAndNil leaves, and a later
		/// CreateSubQuerySearch builds a new mapping because it checks FSubQueryColumns.
		/// </summary>
		internal void FreeSubQuerySearch()
		{
			Object item;
			item = FSubQueryColumns;
			edbcommon.FreeAndNil(ref item);
			FSubQueryColumns = item as TEDBMappedCursorColumns;
			item = FSubQueryValues;
			edbcommon.FreeAndNil(ref item);
			FSubQueryValues = item as TEDBContainedCursorColumnValues;
		}
		#endregion

		#region Constructors and Destructors Declarations ...

		protected internal TEDBLocalCursor ResultCursor
		{
			get
			{
				TEDBLocalCursor result;

				result = FResultCursor;
				return result;
			}
		}

		protected internal TEDBCursorRow ResultCursorRow
		{
			get
			{
				TEDBCursorRow result;

				result = FResultCursorRow;
				return result;
			}
		}

		protected internal TEDBMappedCursorColumns SubQueryColumns
		{
			get
			{
				TEDBMappedCursorColumns result;

				result = FSubQueryColumns;
				return result;
			}
		}

		protected internal TEDBContainedCursorColumnValues SubQueryValues
		{
			get
			{
				TEDBContainedCursorColumnValues result;

				result = FSubQueryValues;
				return result;
			}
		}

		/// <summary>
		/// Before Execute this returns null. Afterwards it returns the current row's item for
		/// cursor column 0, so a scalar subquery yields its first column.
		/// </summary>
		protected internal override TEDBValue GetValue()
		{
			TEDBValue result;

			if (FResultCursor != null)
			{
				TEDBLocalCursor cursor;
				cursor = FResultCursor;
				TEDBCursorRow row;
				row = FResultCursorRow;
				result = row.Values.Items[cursor.CursorColumns[0].SourceColumn.Position];
			} 
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// The mapped columns were built over the result cursor, so they are freed before the
		/// cursor. The Disposed_ flag makes repeated calls do nothing.
		/// </summary>
		public override void Dispose()
		{
			if (! Disposed_)
			{
				FreeSubQuerySearch();
				FreeResultCursor();
				base.Dispose();
				Disposed_ = true;
			}
		}

		/// <summary>
		/// On the first call there is no cursor, so the query manager is called with true flags and
		/// the token name and fills FResultCursor by ref, and a row buffer is then created for it.
		/// Later calls pass false and an empty name and reuse that cursor. The executeFlag out
		/// value is discarded, and the query manager's result is returned.
		/// </summary>
		public override Boolean Execute()
		{
			Boolean result, executeFlag = false;
			if (FResultCursor == null)
			{
				result = FQueryManager.Execute(true, FTokens.Name, true, false, ref FResultCursor, ref executeFlag, false);
				FResultCursorRow = FResultCursor.CreateRow(true);
			} 
			else
			{
				result = FQueryManager.Execute(false, "", false, false, ref FResultCursor, ref executeFlag, false);
			}
			// Both paths reload the current row into the buffer, so the readers above always see
			// the latest execution's row.
			FResultCursor.GetCurrentRow(FResultCursorRow, false);
			return result;
		}

		static TEDBQueryValue()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}

		public TEDBQueryValue(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken TokensToUse)
			: base(EvaluatorToUse, CharacterSetToUse, TokensToUse)
		{
		}
		#endregion
	}

	/// <summary>
	/// A routine parameter taken from a parameter token. The name, direction and full type,
	/// including length, come from the token.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBRoutineParamValue: TEDBParamValue
	{
		#region Class Variables Declarations ...

		internal TEDBExprToken FToken;

		#endregion

		#region ClassRefs ... 

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class qv : TEDBParamValue.gx
		{
			public static TEDBRoutineParamValue.qv ani;
			public qv()
			{
				FInstanceTypeHandle = typeof(TEDBRoutineParamValue).TypeHandle;
				FClassParent = TEDBParamValue.gx.ado;
				return;
			}

			static qv()
			{
				ani = new TEDBRoutineParamValue.qv();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineParamValue).TypeHandle);
				return;
			}

			public override Object xg(Int32 CharacterSetToUse, TEDBExprToken Token)
			{
				Object instance;
				instance = new TEDBRoutineParamValue(CharacterSetToUse, Token);
				return instance;
			}
		}
		#endregion

		#region Constructors and Destructors Declarations ...

		public TEDBRoutineParamValue(Int32 CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
		{
			FToken = Token;
			Name = FToken.Name;
			// Maps the operator to ParamType: input 1, output 2, input/output 3, result 4. Any
			// other operator leaves ParamType as the base constructor set it.
			switch (FToken.TokenOperator)
			{
				case TEDBTokenOperator.toINPUT:
					ParamType = 1;
					break;
				case TEDBTokenOperator.toOUTPUT:
					ParamType = 2;
					break;
				case TEDBTokenOperator.toINPUTOUTPUT:
					ParamType = 3;
					break;
				case TEDBTokenOperator.toRESULT:
					ParamType = 4;
					break;
			}
			SetDataType(FToken.DataType);
			SetSubType(FToken.SubType);
			SetLength(FToken.Length);
			SetScale(FToken.Scale);
			SetCollation(FToken.Collation);
		}

		static TEDBRoutineParamValue()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		#endregion
	}

	/// <summary>
	/// Built the same way as TEDBRoutineParamValue, including the ParamType mapping from the
	/// token's operator and copying the length.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBDynamicParamValue: TEDBParamValue
	{
		#region Class Variables Declarations ...

		internal TEDBExprToken FToken;

		#endregion

		#region ClassRefs ... 

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class qw : TEDBParamValue.gx
		{
			public static TEDBDynamicParamValue.qw anj;
			public qw()
			{
				FInstanceTypeHandle = typeof(TEDBDynamicParamValue).TypeHandle;
				FClassParent = TEDBParamValue.gx.ado;
				return;
			}

			static qw()
			{
				anj = new TEDBDynamicParamValue.qw();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBDynamicParamValue).TypeHandle);
				return;
			}

			public override Object xg(Int32 CharacterSetToUse, TEDBExprToken Token)
			{
				Object instance;
				instance = new TEDBDynamicParamValue(CharacterSetToUse, Token);
				return instance;
			}
		}
		#endregion

		#region Constructors and Destructors Declarations ...

		/// <summary>
		/// The token must be non-null; Name and all type metadata come straight from it.
		/// </summary>
		public TEDBDynamicParamValue(Int32 CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
		{
			FToken = Token;
			Name = FToken.Name;
			switch (FToken.TokenOperator)
			{
				case TEDBTokenOperator.toINPUT:
					ParamType = 1;
					break;
				case TEDBTokenOperator.toOUTPUT:
					ParamType = 2;
					break;
				case TEDBTokenOperator.toINPUTOUTPUT:
					ParamType = 3;
					break;
				case TEDBTokenOperator.toRESULT:
					ParamType = 4;
					break;
			}
			SetDataType(FToken.DataType);
			SetSubType(FToken.SubType);
			SetLength(FToken.Length);
			SetScale(FToken.Scale);
			SetCollation(FToken.Collation);
		}

		static TEDBDynamicParamValue()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		#endregion
	}

	/// <summary>
	/// Reference to an aggregate function's result. Its value is read from the evaluator's current
	/// result row, and it keeps a separate set of added values for each result row so that each
	/// row's aggregate gathers its own values.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBAggregateFunctionReferenceValue: TEDBReferenceValue
	{
		#region Class Variables Declarations ...

		internal TEDBLocalExprEvaluator FEvaluator;
		internal TEDBExprToken FToken;
		/// <summary>
		/// Keyed by result row number. Each set bit carries the TEDBAggregateValues object for that
		/// row.
		/// </summary>
		internal TEDBSparseBitmap FRowValues;

		#endregion

		#region ClassRefs ... 

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class qx : TEDBReferenceValue.mz
		{
			public static TEDBAggregateFunctionReferenceValue.qx ank;
			public qx()
			{
				FInstanceTypeHandle = typeof(TEDBAggregateFunctionReferenceValue).TypeHandle;
				FClassParent = TEDBReferenceValue.mz.ajn;
				return;
			}

			static qx()
			{
				ank = new TEDBAggregateFunctionReferenceValue.qx();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBAggregateFunctionReferenceValue).TypeHandle);
				return;
			}

			public override Object xg(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken Token)
			{
				Object instance;
				instance = new TEDBAggregateFunctionReferenceValue(EvaluatorToUse, CharacterSetToUse, Token);
				return instance;
			}
		}
		#endregion

		#region Private/Internal Methods ...

		/// <summary>
		/// The context's ResultRowValues must be a TEDBRowsetRowValues. A row number of 0 is
		/// replaced by one past the rowset's row count; with RowCount 5 the key becomes 6. A set
		/// already stored under the key is reused; otherwise a new one is created and stored, so
		/// each key has a single set.
		/// </summary>
		internal TEDBAggregateValues GetValues()
		{
			Int32 rowNumber = ((FEvaluator.Context.ResultRowValues as TEDBRowsetRowValues).Row.Number);
			if (rowNumber == 0)
			{
				rowNumber = (FEvaluator.Context.ResultRowValues as TEDBRowsetRowValues).Row.RowsetManager.RowCount+1;
			}
			TEDBAggregateValues values;
			Object storedValues = null;
			if (! FRowValues.BitSet(rowNumber, ref storedValues))
			{
				values = new TEDBAggregateValues(FEvaluator.CharacterSet);
				FRowValues.SetBit(rowNumber, values, true);
			} 
			else
			{
				values = storedValues as TEDBAggregateValues;
			}
			return values;
		}
		#endregion

		#region Constructors and Destructors Declarations ...

		protected internal TEDBExprToken Token
		{
			get
			{
				TEDBExprToken result;

				result = FToken;
				return result;
			}
		}

		protected internal override TEDBValue GetValue()
		{
			TEDBValue result;

			// The running aggregate lives in the current result row. This reads the slot one past
			// the upper token's Position each time, so it reflects what the evaluator has
			// accumulated for that row.
			result = FEvaluator.Context.ResultRowValues.Items[FToken.UpperToken.Position+1];
			return result;
		}

		public TEDBAggregateFunctionReferenceValue(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken Token) : base(CharacterSetToUse)
		{
			FEvaluator = EvaluatorToUse;
			FToken = Token;
			SetDataType(FToken.DataType);
			SetSubType(FToken.SubType);
			SetScale(FToken.Scale);
			SetCollation(FToken.Collation);
			FRowValues = new TEDBSparseBitmap(true, true, 0);
		}

		/// <summary>
		/// Frees the bitmap once; the Disposed_ guard keeps a second call from reaching
		/// base.Dispose again.
		/// </summary>
		public override void Dispose()
		{
			if (! Disposed_)
			{
				Object item;
				item = FRowValues;
				edbcommon.FreeAndNil(ref item);
				FRowValues = item as TEDBSparseBitmap;
				base.Dispose();
				Disposed_ = true;
			}
		}

		/// <summary>
		/// Adds to the set belonging to the current result row. It returns true only when the value
		/// was not already in that set, even when Distinct is false and a duplicate is stored.
		/// </summary>
		public Boolean AddValue(TEDBValue ValueToAdd, [DefaultParameterValue(true)] Boolean Distinct)
		{
			TEDBAggregateValues values = GetValues();
			// A null current aggregate, or a COUNT still at the 0 it takes for a null argument, with
			// values already gathered means the stored set is stale (left by the last run), so it is
			// emptied before the new value goes in.
			if ((GetValue().Null || (FToken.TokenOperator == TEDBTokenOperator.toCOUNT && GetValue().AsInteger == 0)) && values.NumValues > 0)
			{
				values.FreeValues();
			}
			Boolean added = values.AddValue(ValueToAdd, Distinct);
			return added;
		}

		/// <summary>
		/// Joins the current row's values in their sorted order, as produced by
		/// TEDBAggregateValues.GetValuesAsString.
		/// </summary>
		public String GetValuesAsString(String Delimiter)
		{
			TEDBAggregateValues values = GetValues();
			String result = values.GetValuesAsString(Delimiter);
			return result;
		}

		static TEDBAggregateFunctionReferenceValue()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		#endregion
	}

	/// <summary>
	/// A growable array of contained-value copies kept in ascending order by Compare. FindValue
	/// does a binary search and InsertValue puts new values at the position it returns, so the
	/// order holds after every AddValue.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBAggregateValues: IDisposable
	{
		#region Class Variables Declarations ...

		internal Int32 FCharacterSet;
		/// <summary>
		/// Only the first FNumValues entries are live; the array can be longer because capacity
		/// grows in blocks.
		/// </summary>
		internal TEDBContainedValue[] FValues;
		internal Int32 FNumValues;
		internal Int32 FValuesCapacity;
		protected internal Boolean Disposed_;

		#endregion

		#region ClassRefs ... 

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class qy : Borland.Delphi.g
		{
			public static TEDBAggregateValues.qy anl;
			public qy()
			{
				FInstanceTypeHandle = typeof(TEDBAggregateValues).TypeHandle;
				return;
			}

			static qy()
			{
				anl = new TEDBAggregateValues.qy();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBAggregateValues).TypeHandle);
				return;
			}

			public virtual Object xg(Int32 CharacterSetToUse)
			{
				Object instance;
				instance = new TEDBAggregateValues(CharacterSetToUse);
				return instance;
			}
		}
		#endregion

		#region Private/Internal Methods ...

		/// <summary>
		/// The request passes through edbcommon.BlockOffset with 256 before the check. The array
		/// only grows, never shrinks, and existing entries are copied to the same indexes of the
		/// new array.
		/// </summary>
		internal void SetValuesCapacity(Int32 NewCapacity)
		{
			TEDBContainedValue[] oldValues, newValues;
			Int32 newLength;
			NewCapacity = edbcommon.BlockOffset(NewCapacity, 256);
			if (NewCapacity > FValuesCapacity)
			{
				oldValues = FValues;
				newLength = NewCapacity;
				if (NewCapacity < 0)
				{
					newLength = 0;
				}
				newValues = new TEDBContainedValue[newLength];
				if ((NewCapacity > 0) && (oldValues != null))
				{
					Int32 copyCount;
					if ((copyCount = oldValues.Length) > NewCapacity)
					{
						copyCount = NewCapacity;
					}
					if (copyCount > 0)
					{
						System.Array.Copy(oldValues, newValues, copyCount);
					}
				}
				FValues = newValues;
				FValuesCapacity = NewCapacity;
			}
		}

		/// <summary>
		/// Binary search over the live entries. On a match it returns true with ValueIndex at that
		/// entry; otherwise ValueIndex is where the value belongs. With [10,20,30] and a search for
		/// 25: mid 1 compares lower so low becomes 2, mid 2 compares higher so high becomes 1, and
		/// the index 2 is kept, placing 25 before 30. An empty set gives index 0 and false.
		/// </summary>
		protected internal Boolean FindValue(TEDBValue SearchValue, ref Int32 ValueIndex)
		{
			Int32 low, high, compareResult;
			Boolean found = false;

			ValueIndex = 0;
			if (FNumValues != 0)
			{
				compareResult = -1;
				low = 0;
				high = FNumValues-1;
				if (low <= high)
				{
					do 
					{
						ValueIndex = (low + high) / 2;
						compareResult = FValues[ValueIndex].Compare(SearchValue, 0, false, FValues[ValueIndex].Collation);
						if (compareResult != -1)
						{
							if (compareResult == 1) 
							{
								high = ValueIndex-1; continue;
							}
						} 
						else
						{
							low = ValueIndex+1; continue;
						}
						found = true;
						break;
					}
					while (low <= high);
				}
				// If the last probe was below the search value, the insert point is after it.
				// Searching 35 in [10,20,30] ends with the probe at 2 comparing -1, giving index
				// 3.
				if ((compareResult == -1) && (ValueIndex < FNumValues))
				{
					ValueIndex = ValueIndex+1;
				}
			}
			return found;
		}

		/// <summary>
		/// The count grows first so capacity covers the new slot, then the tail shifts right by
		/// one. With 3 values and InsertPos 1, the count becomes 4 and the 2 entries at 1..2 move
		/// to 2..3. An insert at the end needs no shift.
		/// </summary>
		protected internal void InsertValue(Int32 InsertPos, TEDBContainedValue NewValue)
		{
			if (InsertPos < FNumValues)
			{
				FNumValues = FNumValues+1;
				SetValuesCapacity(FNumValues);
				System.Array.Copy(FValues, InsertPos, FValues, InsertPos+1, FNumValues-1-InsertPos);
			} 
			else
			{
				FNumValues = FNumValues+1;
				SetValuesCapacity(FNumValues);
			}
			FValues[InsertPos] = NewValue;
		}
		#endregion

		#region Constructors and Destructors Declarations ...

		public TEDBAggregateValues(Int32 CharacterSetToUse)
		{
			FCharacterSet = CharacterSetToUse;
		}

		public virtual void Dispose()
		{
			if (! Disposed_)
			{
				FreeValues();
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public Int32 NumValues
		{
			get
			{
				Int32 result;
				result = FNumValues;
				return result;
			}
		}

		/// <summary>
		/// With Distinct set, a value already present is skipped; without it, a duplicate goes in
		/// at the found position next to its equal. The new slot is inserted before its type,
		/// length, scale and collation are set from the source and the value is assigned. The
		/// result is true only when no equal value was found.
		/// </summary>
		public Boolean AddValue(TEDBValue ValueToAdd, [DefaultParameterValue(true)] Boolean Distinct)
		{
			TEDBContainedValue newValue;
			Boolean notFound;
			Int32 insertPos = 0;
			notFound = ! FindValue(ValueToAdd, ref insertPos);
			if (notFound || ! Distinct)
			{
				newValue = new TEDBContainedValue(FCharacterSet);
				InsertValue(insertPos, newValue);
				newValue.DataType = ValueToAdd.DataType;
				newValue.SubType = ValueToAdd.SubType;
				newValue.Length = ValueToAdd.Length;
				newValue.Scale = ValueToAdd.Scale;
				newValue.Collation = ValueToAdd.Collation;
				newValue.Assign(ValueToAdd);
			}
			return notFound;
		}

		/// <summary>
		/// The delimiter goes only between values: two values a and b with ", " give "a, b". An
		/// empty set gives an empty string.
		/// </summary>
		public String GetValuesAsString(String Delimiter)
		{
			Int32 index, count;
			String result = "";
			Int32 start = 0;
			count = FNumValues-1;
			index = start;
			if (count >= index)
			{
				count++;
				do 
				{
					if (index > 0)
					{
						result += Delimiter;
					}
					result += FValues[index].AsString;
					index++;
				}
				while (index != count);
			}
			return result;
		}

		/// <summary>
		/// Frees entries from last to first. The finally block sets the count to 0 even if a free
		/// throws. The array and its capacity are kept, so the set can be refilled without
		/// reallocating.
		/// </summary>
		public void FreeValues()
		{
			Int32 index;
			Object item;
			try
			{
				index = FNumValues-1;
				if (index >= 0)
				{
					do 
					{
						item = FValues[index];
						edbcommon.FreeAndNil(ref item);
						FValues[index] = item as TEDBContainedValue;
						index--;
					}
					while (index != -1);
				}
			}
			finally
			{
				FNumValues = 0;
			}
		}

		/// <summary>
		/// This and the members below forward to TObjectHelper with this instance or with the class
		/// reference passed as Self.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4u)]
		public static String ClassName(TEDBAggregateValues.qy Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static Boolean ClassNameIs(TEDBAggregateValues.qy Self, [In] String Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBAggregateValues.qy Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(TEDBAggregateValues.qy Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static Boolean InheritsFrom(TEDBAggregateValues.qy Self, Borland.Delphi.g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static MemberInfo MethodAddress(TEDBAggregateValues.qy Self, [In] String AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static String MethodName(TEDBAggregateValues.qy Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public Object FieldAddress([In] String AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref Object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		static TEDBAggregateValues()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		#endregion
	}

	/// <summary>
	/// Log manager for a local session. It keeps the session manager only to build the log's full
	/// file path from the session's settings and configuration.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBLocalLogManager: TEDBLogManager
	{
		#region Class Variables Declarations ...

		internal TEDBLocalSessionManager FSessionManager;

		#endregion

		#region ClassRefs ... 

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class qz : TEDBLogManager.ki
		{
			public static TEDBLocalLogManager.qz anm;
			public qz()
			{
				FInstanceTypeHandle = typeof(TEDBLocalLogManager).TypeHandle;
				FClassParent = TEDBLogManager.ki.agw;
				return;
			}

			static qz()
			{
				anm = new TEDBLocalLogManager.qz();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalLogManager).TypeHandle);
				return;
			}

			public override Object xg(TEDBLog LogToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
			{
				Object instance;
				instance = new TEDBLocalLogManager(LogToManage, LockManagerToUse, FileManagerToUse, SessionManagerToUse);
				return instance;
			}
		}
		#endregion

		#region Private/Internal Methods ...

		/// <summary>
		/// In-memory configuration with session isolation nests the file under the process name,
		/// the session handle as a string and the session name, each passed through
		/// IncludeTrailingBackslash. In-memory without isolation uses FileName alone, and a disk
		/// configuration puts FileName under the configuration Path. FSessionManager must be set,
		/// as the constructor does.
		/// </summary>
		protected internal override String GetFullFileName()
		{
			String fullFileName;
			if (FSessionManager.Settings.ConfigMemory)
			{
				if (FSessionManager.Settings.ConfigMemorySessionIsolation)
				{
					fullFileName = edbfilemgr.IncludeTrailingBackslash(FSessionManager.ProcessName) + edbfilemgr.IncludeTrailingBackslash(edbstring.IntToString(FSessionManager.Handle)) + edbfilemgr.IncludeTrailingBackslash(FSessionManager.Name) + FileName;
				} 
				else
				{
					fullFileName = FileName;
				}
			} 
			else
			{
				fullFileName = edbfilemgr.IncludeTrailingBackslash(FSessionManager.Config.Path) + FileName;
			}
			return fullFileName;
		}
		#endregion

		#region Constructors and Destructors Declarations ...

		/// <summary>
		/// The log, lock manager and file manager go to the base class; the session manager is kept
		/// for GetFullFileName.
		/// </summary>
		public TEDBLocalLogManager(TEDBLog LogToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse) : base(LogToManage, LockManagerToUse, FileManagerToUse)
		{
			FSessionManager = SessionManagerToUse;
		}

		static TEDBLocalLogManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		#endregion
	}
}
