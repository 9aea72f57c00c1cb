/*
 * Connects a filter expression to the cursor that owns it. Parsing, validation, column binding and
 * optimization all reach the session's shared parser and validater, and the table manager, through
 * the owning filter's cursor. BindReference resolves column names to the cursor's underlying table
 * columns. SetOptimization marks each token as a row scan or an index scan and, on request,
 * estimates its row count and cost from an index navigator. Optimize then hands the root token's
 * optimize type to the filter. Every override dereferences FFilter, which only the constructor
 * taking an owning filter assigns.
 */
using System;
using System.ComponentModel;
using Borland.Delphi;

using edbcommon;
using edbexpr;
using edbconfig;
using edbcursor;
using edbstring;

namespace edblocal
{
	[TUnitName("edblocal")]
	public class TEDBFilterExpr : TEDBCatalogExpr
	{
		/// <summary>
		/// Owning filter; it supplies the cursor, the evaluator and the index navigators used
		/// throughout.
		/// </summary>
		internal TEDBExprFilter FFilter;

		// protected:
		protected internal override string GetTypeName()
		{
			string Result = "filter expression";
			return Result;
		}

		protected internal override TEDBExprToken Parse()
		{
			// The parser belongs to the session manager and is shared, so Initialize must bind it
			// to this expression before each parse.
			TEDBExprParser Parser = FFilter.Cursor.TableManager.DatabaseManager.SessionManager.Parser as TEDBExprParser;
			Parser.Initialize(this);
			// poAllowContains lets CONTAINS and NOT CONTAINS through, which SetOptimization then
			// serves with a text index navigator.
			TEDBExprToken Result = Parser.ParseExpr(TEDBParseOptions.poAllowContains);
			return Result;
		}

		protected internal override void Validate()
		{
			// Like the parser, the validater is a shared session instance and is re-initialized
			// for this expression before its settings are applied.
			TEDBExprValidater FValidate = FFilter.Cursor.TableManager.DatabaseManager.SessionManager.Validater as TEDBExprValidater;
			FValidate.Initialize(this);
			// A filter decides whether a row is included, so the whole expression must yield a
			// boolean.
			FValidate.RequiredDataType = TEDBDataType.dtBOOLEAN;
			FValidate.RequiredSubType = TEDBOperatorSubType.stNone;
			FValidate.TransformBooleans = true;
			FValidate.Validate();
		}

		protected internal override void ExpressionChanged()
		{
			// Marks the compiled form stale once the expression text changes.
			Compiled = false;
		}

		protected internal override string DefaultTableName()
		{
			string Result = FFilter.Cursor.TableManager.VirtualTable.Name;
			return Result;
		}

		protected internal override void BindReference(TEDBExprToken Token, TEDBTokenType Expected)
		{
			// Only column references are resolved here; every other reference kind goes to the
			// base binding.
			if (Expected != TEDBTokenType.ttCOLUMNREF)
				base.BindReference(Token, Expected);
			else
			{
				TEDBColumn FColumn;
				{
					TEDBLocalCursor Cursor = FFilter.Cursor;
					// The name is looked up among the cursor's columns, and the underlying source
					// column is taken, so the token describes the stored table column.
					FColumn = (Cursor.CursorColumns.FindByName(Token.Name, true) as TEDBCursorColumn).SourceColumn;
				}
				// Copying ID, position, type, length, scale and collation lets evaluation and
				// index lookups treat the token as that column.
				Token.ID = FColumn.ID;
				Token.Position = FColumn.Position;
				Token.DataType = FColumn.DataType;
				Token.SubType = FColumn.SubType;
				Token.Length = FColumn.Length;
				Token.Scale = FColumn.Scale;
				Token.Collation = FColumn.Collation;
			}
		}

		protected internal override int GetRowSize()
		{
			int Result = FFilter.Cursor.TableManager.RowSize;
			return Result;
		}

		protected internal override int GetRowCount()
		{
			int Result = FFilter.Cursor.TableManager.RowCount;
			return Result;
		}

		protected internal override void SetOptimization(TEDBExprToken Token, bool CalculateCost)
		{
			// A subtree without column references is constant, so it is evaluated at once.
			if (!edbexpr.Units.edbexpr.ContainsColumns(Token))
			{
				FFilter.Evaluator.Evaluate(Token);
				// A constant AND with a parent that evaluates false, e.g. "1=2 AND 3=3" inside a
				// larger expression, is marked a row scan, with zero count and cost when costs are
				// requested.
				if (Token.UpperToken != null && Token.TokenOperator == TEDBTokenOperator.toAND && !Token.Value.AsBoolean)
				{
					Token.OptimizeType = TEDBOptimizeType.otRowScan;
					if (CalculateCost)
					{
						Token.OptimizeCount = 0;
						Token.OptimizeCost = 0;
					}
				}
			}
			else
			{
				// Count doubles as the loop index over function arguments.
				int Count = 0;
				TEDBFilterIndexNavigator Navigator = null;
				TEDBTokenType TokenType = Token.TokenType;
				if (TokenType == TEDBTokenType.ttFUNCREF)
				{
					// Subquery arguments of a function are evaluated up front; the function itself
					// gets no optimize type here.
					for (Count = 0; Count <= Token.NumArguments - 1; Count++)
					{
						if (Token.ArgumentTokens[Count].TokenType == TEDBTokenType.ttQUERY)
							FFilter.Evaluator.Evaluate(Token.ArgumentTokens[Count]);
					}
				}
				else if (TokenType == TEDBTokenType.ttUNARY)
				{
					if (Token.LeftToken.TokenType == TEDBTokenType.ttQUERY)
						FFilter.Evaluator.Evaluate(Token.LeftToken);
				}
				else if (TokenType == TEDBTokenType.ttBINARY)
				{
					switch (Token.TokenOperator) {
						case TEDBTokenOperator.toLT:
						case TEDBTokenOperator.toLE:
						case TEDBTokenOperator.toEQ:
						case TEDBTokenOperator.toGE:
						case TEDBTokenOperator.toGT:
						case TEDBTokenOperator.toNE:
							// A correlated subquery on the right leaves the comparison
							// unoptimized.
							if (!((Token.RightToken.TokenType == TEDBTokenType.ttQUERY && Token.RightToken.TokenOperator == TEDBTokenOperator.toCORRELATED)))
							{
								// Only a column on the left qualifies; "5 < col" is not matched.
								if (Token.LeftToken.TokenType == TEDBTokenType.ttCOLUMNREF)
								{
									// A null navigator means no usable index for this column and
									// collation, so the token is left unchanged.
									Navigator = FFilter.GetIndexNavigatorForColumn(Token.LeftToken.ID, Token.LeftToken.Collation, false);
									if (Navigator != null)
									{
										Token.OptimizeType = TEDBOptimizeType.otIndexScan;
										if (CalculateCost)
										{
											// The right side is evaluated first so that
											// CountOptimized can use its value; the cost is then
											// derived from that count by the index manager.
											FFilter.Evaluator.Evaluate(Token.RightToken);
											Token.OptimizeCount = Navigator.CountOptimized(Token);
											Token.OptimizeCost = Navigator.IndexManager.GetCostForCount(Token.OptimizeCount);
										}
									}
								}
							}
							break;
					}
				}
				else if (TokenType == TEDBTokenType.ttEXTBINARY)
				{
					switch (Token.TokenOperator) {
						case TEDBTokenOperator.toISNOTNULL:
						case TEDBTokenOperator.toISNULL:
							if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF)
							{
								Navigator = FFilter.GetIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
								if (Navigator != null)
								{
									Token.OptimizeType = TEDBOptimizeType.otIndexScan;
									if (CalculateCost)
									{
										// The second argument is evaluated before the optimized
										// count is taken.
										FFilter.Evaluator.Evaluate(Token.ArgumentTokens[1]);
										Token.OptimizeCount = Navigator.CountOptimized(Token);
										Token.OptimizeCost = Navigator.IndexManager.GetCostForCount(Token.OptimizeCount);
									}
								}
							}
							break;
						case TEDBTokenOperator.toLIKE:
						case TEDBTokenOperator.toNOTLIKE:
							if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF)
							{
								Navigator = FFilter.GetIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
								if (Navigator != null)
								{
									Token.OptimizeType = TEDBOptimizeType.otIndexScan;
									if (CalculateCost)
									{
										// LIKE patterns are counted with CountUnoptimized, and no
										// argument is evaluated first.
										Token.OptimizeCount = Navigator.CountUnoptimized(Token);
										Token.OptimizeCost = Navigator.IndexManager.GetCostForCount(Token.OptimizeCount);
									}
								}
							}
							break;
						case TEDBTokenOperator.toBETWEEN:
						case TEDBTokenOperator.toNOTBETWEEN:
							if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF)
							{
								Navigator = FFilter.GetIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
								if (Navigator != null)
								{
									Token.OptimizeType = TEDBOptimizeType.otIndexScan;
									if (CalculateCost)
									{
										// Both BETWEEN bounds must have values before the range
										// can be counted.
										FFilter.Evaluator.Evaluate(Token.ArgumentTokens[1]);
										FFilter.Evaluator.Evaluate(Token.ArgumentTokens[2]);
										Token.OptimizeCount = Navigator.CountOptimized(Token);
										Token.OptimizeCost = Navigator.IndexManager.GetCostForCount(Token.OptimizeCount);
									}
								}
							}
							break;
						case TEDBTokenOperator.toIN:
						case TEDBTokenOperator.toNOTIN:
							// IN over a subquery gets no index scan; only the subquery is
							// evaluated.
							if (Token.ArgumentTokens[1].TokenType != TEDBTokenType.ttQUERY)
							{
								if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF)
								{
									Navigator = FFilter.GetIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
									if (Navigator != null)
									{
										Token.OptimizeType = TEDBOptimizeType.otIndexScan;
										if (CalculateCost)
										{
											// Every list item from index 1 on is evaluated; "col
											// IN (1,2,3)" has NumArguments 4, so items 1 to 3 are
											// evaluated.
											for (int Counter = 1; Counter <= Token.NumArguments - 1; Counter++)
												FFilter.Evaluator.Evaluate(Token.ArgumentTokens[Counter]);
											// IN is counted optimized, NOT IN unoptimized.
											if (Token.TokenOperator == TEDBTokenOperator.toIN)
												Token.OptimizeCount = Navigator.CountOptimized(Token);
											else
												Token.OptimizeCount = Navigator.CountUnoptimized(Token);
											Token.OptimizeCost = Navigator.IndexManager.GetCostForCount(Token.OptimizeCount);
										}
									}
								}
							}
							else
								FFilter.Evaluator.Evaluate(Token.ArgumentTokens[1]);
							break;
						case TEDBTokenOperator.toCONTAINS:
						case TEDBTokenOperator.toNOTCONTAINS:
							// Unlike the other cases, the first argument is not checked to be a
							// column reference, and a text index navigator is requested.
							Navigator = FFilter.GetTextIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
							if (Navigator != null)
							{
								Token.OptimizeType = TEDBOptimizeType.otIndexScan;
								if (CalculateCost)
								{
									FFilter.Evaluator.Evaluate(Token.ArgumentTokens[1]);
									TEDBIndex Index = Navigator.IndexManager.ActiveIndex;
									// The search string becomes a word list; if any word is a
									// wildcard, counting falls back to CountUnoptimized.
									TEDBWordList WordList = Index.BuildWordList(Token.ArgumentTokens[1].Value.AsString, true);
									try
									{
										if (!WordList.ContainsWildcardWords())
											Token.OptimizeCount = Navigator.CountOptimizedContains(Token);
										else
											Token.OptimizeCount = Navigator.CountUnoptimized(Token);
										Token.OptimizeCost = Navigator.IndexManager.GetCostForCount(Token.OptimizeCount);
										// NOT CONTAINS adds count times row size to the cost; a
										// count of 100 and a row size of 200 add 20000.
										if (Token.TokenOperator == TEDBTokenOperator.toNOTCONTAINS)
											Token.OptimizeCost = Token.OptimizeCost + Token.OptimizeCount * GetRowSize();
									}
									finally
									{
										// FreeAndNil takes an object by reference, hence the
										// local; the word list is freed even if counting throws.
										object WordListObject = WordList;
										edbcommon.Units.edbcommon.FreeAndNil(ref WordListObject);
									}
								}
							}
							break;
					}
				}
			}
		}

		// public:
		public TEDBFilterExpr(TEDBExprFilter OwnerFilter) : base(OwnerFilter.Cursor.TableManager.DatabaseManager.Catalog as TEDBConfigObject)
		{
			// Stores the owner after the base has received the database manager's catalog as its
			// parent object.
			FFilter = OwnerFilter;
		}

		// __published:
		[Browsable(false)]
		public TEDBExprFilter Filter
		{
			get
			{
				TEDBExprFilter Result = FFilter;
				return Result;
			}
		}

		public override void Optimize()
		{
			base.Optimize();
			// After the base optimizes the token tree, the optimize type of the root token
			// (Tokens) is passed to the filter.
			FFilter.SetOptimizeType(Tokens.OptimizeType);
		}

		static TEDBFilterExpr()
		{
			{
				// Runs the unit's class constructor so that unit-level initialization happens
				// before this type is used.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
			}
		}

		public TEDBFilterExpr(TEDBConfigObject ParentObject) : base(ParentObject)
		{
		}

		public TEDBFilterExpr() : base()
		{
		}

	}
}
