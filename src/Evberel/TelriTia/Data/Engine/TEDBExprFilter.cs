/*
 * Filters a local cursor's rows by a parsed filter expression and records the matching rows in a
 * sparse bitmap. Update hands the root token to Evaluate, which walks the token tree recursively.
 * At each node it either asks an index navigator for the matching rows or falls back to a rowset
 * scan when the token is marked otRowScan, and it joins child results with AND or OR bitmap
 * operations. CheckRow and UpdateRow evaluate the same tokens against one row at a time. Every
 * method that runs the shared evaluator opens a context derived from FContext first and restores
 * it in a finally block, and Prepare loads the tokens into the evaluator.
 */
using Evberel.TelriTia.Data;
using System.CodeDom.Compiler;

#pragma warning disable 109
#pragma warning disable 675
#pragma warning disable 824
#pragma warning disable 1591

namespace Evberel.TelriTia.Data.Engine
{
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	using System;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Common;
	using System.Drawing;
	using System.IO.IsolatedStorage;
	using System.Runtime.CompilerServices;
	using System.Security;
	using System.Security.Cryptography;
	using System.Security.Permissions;
	using Type_ = System.Type;
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBExprFilter : TEDBLocalFilter
	{
		#region Instance fields
		/// <summary>
		/// Holds the parsed token tree; its Tokens property is the root passed to Evaluate,
		/// CheckRow and UpdateRow.
		/// </summary>
		internal TEDBFilterExpr FExpr;
		/// <summary>
		/// Taken from the session manager in the constructor rather than created here, so it is not
		/// freed in Dispose.
		/// </summary>
		internal TEDBLocalExprEvaluator FEvaluator;
		/// <summary>
		/// Created by the constructor and freed in Dispose; it carries the database manager and
		/// current table that each evaluation context is derived from.
		/// </summary>
		internal TEDBEvaluatorContext FContext;
		#endregion

		#region Methods
		/// <summary>
		/// Narrows Bitmap in place to the rows matching Token, recursing into AND and OR children.
		/// UpperOperator is the operator of the enclosing token and is forwarded to the navigators.
		/// A false return from any build step is passed up, and an AND or OR node then skips its
		/// right child.
		/// </summary>
		internal bool Evaluate(TEDBSparseBitmap Bitmap, TEDBExprToken Token, TEDBTokenOperator UpperOperator, bool WantProgress)
		{
			bool result;
			result = true;
			// An empty bitmap has nothing to narrow, so the method returns true without touching
			// the evaluator.
			if (Bitmap.BitCount != 0)
			{
				TEDBLocalExprEvaluator activeEvaluator;
				activeEvaluator = FEvaluator;
				TEDBEvaluatorContext activeContext;
				// The evaluator is shared, so its context is swapped for one derived from this
				// filter's and restored in finally, even when evaluation throws.
				activeContext = activeEvaluator.NewContext(Context);
				try
				{
					// No row is bound here, because only constant operands are evaluated directly;
					// row-dependent parts go to the navigators.
					activeEvaluator.Context.CurrentRowValues = null;
					// A token without column references has the same value for every row. False
					// empties the bitmap. True under an enclosing AND leaves the bitmap as given,
					// since the sibling does the restricting. Otherwise the bitmap is rebuilt as
					// all non-deleted rows.
					if (!Evberel.TelriTia.Data.Engine.Units.edbexpr.ContainsColumns(Token))
					{
						activeEvaluator.Evaluate(Token);
						if (!Token.Value.AsBoolean)
						{
							Bitmap.ClearBits();
						}
						else if (UpperOperator != TEDBTokenOperator.toAND)
						{
							TEDBFilterIndexNavigator activeNavigator;
							// Uses the primary key index or index 0, and falls back to the rowset
							// when the cursor has no indexes.
							activeNavigator = GetDefaultIndexNavigator();
							if (activeNavigator != null)
							{
								result = activeNavigator.BuildNonDeletedBitmap(Bitmap, WantProgress);
							}
							else
							{
								result = RowsetNavigator.BuildNonDeletedBitmap(Bitmap, TEDBTokenOperator.toNONE, WantProgress);
							}
						}
					}
					else
					{
						activeEvaluator.GetValue(Token);
						switch (Token.TokenType)
						{
							case TEDBTokenType.ttBINARY:
								switch (Token.TokenOperator)
								{
									case TEDBTokenOperator.toAND:
										if (Token.OptimizeType != (int)TEDBOptimizeType.otRowScan)
										{
											TEDBSparseBitmap tmpBitmap;
											tmpBitmap = new TEDBSparseBitmap(true, true, 0);
											try
											{
												// A row-scanned left side inside an outer AND starts
												// from a copy of the incoming candidates and is
												// intersected back with them afterward. Otherwise
												// tmpBitmap is only sized to match Bitmap.
												if (Token.LeftToken.OptimizeType == (int)TEDBOptimizeType.otRowScan && UpperOperator == TEDBTokenOperator.toAND)
												{
													tmpBitmap.Assign(Bitmap);
													result = Evaluate(tmpBitmap, Token.LeftToken, Token.TokenOperator, WantProgress);
													tmpBitmap.AndBits(Bitmap);
												}
												else
												{
													tmpBitmap.BitCount = Bitmap.BitCount;
													result = Evaluate(tmpBitmap, Token.LeftToken, UpperOperator, WantProgress);
												}
												// Bitmap takes the left result so the right side,
												// evaluated under toAND, works from those rows. The
												// final AndBits keeps only rows both sides accept:
												// with left {1,3} and right setting {3,4}, Bitmap
												// ends as {3}.
												Bitmap.Assign(tmpBitmap);
												if (result)
												{
													result = Evaluate(Bitmap, Token.RightToken, Token.TokenOperator, WantProgress);
													Bitmap.AndBits(tmpBitmap);
												}
											}
											finally
											{
												// FreeAndNil takes an object by ref, so the bitmap
												// goes through an object-typed temporary and is read
												// back afterward.
												object tmpBitmap_ = tmpBitmap;
												Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tmpBitmap_);
												tmpBitmap = tmpBitmap_ as TEDBSparseBitmap;
											}
										}
										else
										{
											// With the whole AND subtree marked for row scanning,
											// the rowset visits rows and FEvaluator evaluates the
											// full token for each one.
											result = RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator, WantProgress);
										}
										break;
									case TEDBTokenOperator.toOR:
										// For OR, the left child fills tmpBitmap2 while the right
										// child narrows the incoming Bitmap. OrBits then merges
										// them: left {1,3} and right {2} give {1,2,3}.
										if (Token.OptimizeType != (int)TEDBOptimizeType.otRowScan)
										{
											TEDBSparseBitmap tmpBitmap2;
											tmpBitmap2 = new TEDBSparseBitmap(true, true, 0);
											try
											{
												if (Token.LeftToken.OptimizeType == (int)TEDBOptimizeType.otRowScan && UpperOperator == TEDBTokenOperator.toAND)
												{
													tmpBitmap2.Assign(Bitmap);
													result = Evaluate(tmpBitmap2, Token.LeftToken, Token.TokenOperator, WantProgress);
												}
												else
												{
													tmpBitmap2.BitCount = Bitmap.BitCount;
													result = Evaluate(tmpBitmap2, Token.LeftToken, Token.TokenOperator, WantProgress);
												}
												if (result)
												{
													result = Evaluate(Bitmap, Token.RightToken, Token.TokenOperator, WantProgress);
													Bitmap.OrBits(tmpBitmap2);
												}
											}
											finally
											{
												object tmpBitmap2_ = tmpBitmap2;
												Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tmpBitmap2_);
												tmpBitmap2 = tmpBitmap2_ as TEDBSparseBitmap;
											}
										}
										else
										{
											result = RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator, WantProgress);
										}
										break;
									case TEDBTokenOperator.toEQ:
									case TEDBTokenOperator.toGE:
									case TEDBTokenOperator.toGT:
									case TEDBTokenOperator.toLE:
									case TEDBTokenOperator.toLT:
									case TEDBTokenOperator.toNE:
										if (Token.OptimizeType != (int)TEDBOptimizeType.otRowScan)
										{
											// The constant right operand is evaluated before the
											// navigator reads it. The index for the left column is
											// looked up once and cached in OptimizeNumber, where
											// -1 means it has not been looked up yet.
											activeEvaluator.Evaluate(Token.RightToken);
											if (Token.OptimizeNumber == -1)
											{
												Token.OptimizeNumber = GetIndexNumberForToken(Token.LeftToken);
											}
											TEDBFilterIndexNavigator activeNavigator2;
											activeNavigator2 = GetIndexNavigator(Token.OptimizeNumber);
											result = activeNavigator2.BuildOptimizedBitmap(Bitmap, Token, WantProgress);
										}
										else
										{
											result = RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator, WantProgress);
										}
										break;
								}
								break;
							case TEDBTokenType.ttEXTBINARY:
								switch (Token.TokenOperator)
								{
									case TEDBTokenOperator.toISNOTNULL:
									case TEDBTokenOperator.toISNULL:
										if (Token.OptimizeType != (int)TEDBOptimizeType.otRowScan)
										{
											// ArgumentTokens[0] is the column whose index is used,
											// and ArgumentTokens[1] is evaluated before the
											// navigator builds the bitmap.
											activeEvaluator.Evaluate(Token.ArgumentTokens[1]);
											if (Token.OptimizeNumber == -1)
											{
												Token.OptimizeNumber = GetIndexNumberForToken(Token.ArgumentTokens[0]);
											}
											TEDBFilterIndexNavigator activeNavigator3;
											activeNavigator3 = GetIndexNavigator(Token.OptimizeNumber);
											result = activeNavigator3.BuildOptimizedBitmap(Bitmap, Token, WantProgress);
										}
										else
										{
											result = RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator, WantProgress);
										}
										break;
									case TEDBTokenOperator.toLIKE:
									case TEDBTokenOperator.toNOTLIKE:
										if (Token.OptimizeType != (int)TEDBOptimizeType.otRowScan)
										{
											activeEvaluator.Evaluate(Token.ArgumentTokens[1]);
											// A third argument is evaluated only when present.
											// TokenID 1 selects the navigator's optimized build;
											// any other TokenID uses its unoptimized build over
											// the same index.
											if (Token.NumArguments == 3)
											{
												activeEvaluator.Evaluate(Token.ArgumentTokens[2]);
											}
											if (Token.OptimizeNumber == -1)
											{
												Token.OptimizeNumber = GetIndexNumberForToken(Token.ArgumentTokens[0]);
											}
											TEDBFilterIndexNavigator activeNavigator4;
											activeNavigator4 = GetIndexNavigator(Token.OptimizeNumber);
											if (Token.TokenID == 1)
											{
												result = activeNavigator4.BuildOptimizedBitmap(Bitmap, Token, WantProgress);
											}
											else
											{
												result = activeNavigator4.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, WantProgress);
											}
										}
										else
										{
											result = RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator, WantProgress);
										}
										break;
									case TEDBTokenOperator.toBETWEEN:
									case TEDBTokenOperator.toNOTBETWEEN:
										if (Token.OptimizeType != (int)TEDBOptimizeType.otRowScan)
										{
											activeEvaluator.Evaluate(Token.ArgumentTokens[1]);
											activeEvaluator.Evaluate(Token.ArgumentTokens[2]);
											if (Token.OptimizeNumber == -1)
											{
												Token.OptimizeNumber = GetIndexNumberForToken(Token.ArgumentTokens[0]);
											}
											TEDBFilterIndexNavigator activeNavigator5;
											activeNavigator5 = GetIndexNavigator(Token.OptimizeNumber);
											result = activeNavigator5.BuildOptimizedBitmap(Bitmap, Token, WantProgress);
										}
										else
										{
											result = RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator, WantProgress);
										}
										break;
									case TEDBTokenOperator.toIN:
									case TEDBTokenOperator.toNOTIN:
										if (Token.OptimizeType != (int)TEDBOptimizeType.otRowScan)
										{
											int i_;
											int stop_;
											// Evaluates every list value after the column
											// argument: with NumArguments 4, arguments 1, 2 and 3
											// are evaluated.
											for (i_ = 1, stop_ = Token.NumArguments - 1; i_ <= stop_; i_++)
											{
												activeEvaluator.Evaluate(Token.ArgumentTokens[i_]);
											}
											if (Token.OptimizeNumber == -1)
											{
												Token.OptimizeNumber = GetIndexNumberForToken(Token.ArgumentTokens[0]);
											}
											TEDBFilterIndexNavigator activeNavigator6;
											activeNavigator6 = GetIndexNavigator(Token.OptimizeNumber);
											// IN uses the optimized build, while NOT IN uses the
											// navigator's unoptimized build with UpperOperator.
											if (Token.TokenOperator == TEDBTokenOperator.toIN)
											{
												result = activeNavigator6.BuildOptimizedBitmap(Bitmap, Token, WantProgress);
											}
											else
											{
												result = activeNavigator6.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, WantProgress);
											}
										}
										else
										{
											result = RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator, WantProgress);
										}
										break;
									case TEDBTokenOperator.toCONTAINS:
									case TEDBTokenOperator.toCONTAINSANY:
									case TEDBTokenOperator.toNOTCONTAINS:
									case TEDBTokenOperator.toNOTCONTAINSANY:
										if (Token.OptimizeType != (int)TEDBOptimizeType.otRowScan)
										{
											if (Token.OptimizeNumber == -1)
											{
												// CONTAINS variants look up a text index rather than
												// an ordinary one.
												Token.OptimizeNumber = GetTextIndexNumberForToken(Token.ArgumentTokens[0]);
											}
											TEDBFilterIndexNavigator activeNavigator7;
											activeNavigator7 = GetIndexNavigator(Token.OptimizeNumber);
											activeEvaluator.Evaluate(Token.ArgumentTokens[1]);
											TEDBIndex activeIndex;
											activeIndex = activeNavigator7.IndexManager.ActiveIndex;
											TEDBWordList words;
											// The search string from argument 1 is split into
											// words by the index's own BuildWordList, and the list
											// is freed in the finally block below.
											words = activeIndex.BuildWordList(Token.ArgumentTokens[1].Value.AsString, true);
											try
											{
												if (Token.TokenID == 1)
												{
													result = activeNavigator7.BuildOptimizedContainsBitmap(Bitmap, Token, words, WantProgress);
												}
												else
												{
													result = activeNavigator7.BuildUnoptimizedContainsBitmap(Bitmap, Token, words, WantProgress);
												}
												if (result)
												{
													switch (Token.TokenOperator)
													{
														case TEDBTokenOperator.toNOTCONTAINS:
														case TEDBTokenOperator.toNOTCONTAINSANY:
															// NOT variants invert the bitmap built for the
															// words, then call BuildNonDeletedBitmap with toAND
															// on the inverted result.
															Bitmap.NotBits();
															result = RowsetNavigator.BuildNonDeletedBitmap(Bitmap, TEDBTokenOperator.toAND, WantProgress);
															break;
													}
												}
											}
											finally
											{
												object words_ = words;
												Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref words_);
												words = words_ as TEDBWordList;
											}
										}
										break;
								}
								break;
							case TEDBTokenType.ttFUNCREF:
								// MIN or MAX alone (the query's function result) keeps the row at
								// the first or last key of its column's index.
								if (Token.TokenOperator == TEDBTokenOperator.toMIN || Token.TokenOperator == TEDBTokenOperator.toMAX)
								{
									result = GetIndexNavigator(GetIndexNumberForToken(Token.ArgumentTokens[0])).BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, WantProgress);
								}
								else
								{
									result = RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator, WantProgress);
								}
								break;
						}
					}
				}
				finally
				{
					// Restores the shared evaluator's previous context, whichever branch ran or
					// threw.
					activeEvaluator.RestoreContext(activeContext);
				}
			}
			return result;
		}

		/// <summary>
		/// Exposes FContext, from which every evaluation context in this class is derived.
		/// </summary>
		protected internal TEDBEvaluatorContext Context
		{
			get
			{
				TEDBEvaluatorContext result = default(TEDBEvaluatorContext);
				result = FContext;
				return result;
			}
		}

		/// <summary>
		/// Loads the expression's token tree into the shared evaluator under a fresh context with
		/// no row bound.
		/// </summary>
		protected internal override void Prepare(int IndexNumberToUse)
		{
			TEDBLocalExprEvaluator activeEvaluator;
			activeEvaluator = FEvaluator;
			TEDBEvaluatorContext activeContext;
			activeContext = activeEvaluator.NewContext(Context);
			try
			{
				activeEvaluator.Context.CurrentRowValues = null;
				activeEvaluator.Initialize(FExpr.Tokens);
			}
			finally
			{
				activeEvaluator.RestoreContext(activeContext);
			}
		}

		/// <summary>
		/// Resets the evaluator's state for the tokens only when the expression owns them.
		/// </summary>
		protected internal override void UnPrepare()
		{
			if (FExpr.OwnsTokens)
			{
				FEvaluator.Reset(FExpr.Tokens);
			}
		}

		protected internal override void Optimize()
		{
			FExpr.Optimize();
		}

		/// <summary>
		/// The constructor calls this after FContext is set, since the catalog comes from
		/// FContext's database manager.
		/// </summary>
		protected internal virtual TEDBFilterExpr CreateExpression()
		{
			TEDBFilterExpr result = default(TEDBFilterExpr);
			result = new TEDBFilterExpr(this);
			result.Catalog = FContext.DatabaseManager.Catalog;
			return result;
		}

		/// <summary>
		/// Delegates to the cursor's index list; Evaluate caches the returned number in the token's
		/// OptimizeNumber.
		/// </summary>
		protected internal int GetIndexNumberForToken(TEDBExprToken Token)
		{
			int result = 0;
			result = Cursor.Indexes.GetIndexNumberForToken(Token);
			return result;
		}

		/// <summary>
		/// Same lookup as GetIndexNumberForToken but among text indexes, used for CONTAINS
		/// variants.
		/// </summary>
		protected internal int GetTextIndexNumberForToken(TEDBExprToken Token)
		{
			int result = 0;
			result = Cursor.Indexes.GetTextIndexNumberForToken(Token);
			return result;
		}

		/// <summary>
		/// Returns null for -1. Otherwise it fetches the navigator for that number and sets its
		/// IndexManager to that index before the navigator builds anything.
		/// </summary>
		protected internal TEDBFilterIndexNavigator GetIndexNavigator(int IndexNumber)
		{
			TEDBFilterIndexNavigator result = default(TEDBFilterIndexNavigator);
			result = null;
			if (IndexNumber != -1)
			{
				result = this[IndexNumber];
				result.IndexManager.IndexNumber = IndexNumber;
			}
			return result;
		}

		/// <summary>
		/// With no primary key but three indexes, index 0 is chosen; with no indexes at all, num
		/// stays -1 and the result is null.
		/// </summary>
		protected internal TEDBFilterIndexNavigator GetDefaultIndexNavigator()
		{
			int num;
			TEDBFilterIndexNavigator result = default(TEDBFilterIndexNavigator);
			result = null;
			num = Cursor.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
			if ((num == -1 && Cursor.Indexes.Count > 0))
			{
				num = 0;
			}
			if (num != -1)
			{
				result = this[num];
				result.IndexManager.IndexNumber = num;
			}
			return result;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Builds a new context that copies the caller's database manager and current table instead
		/// of keeping the caller's context. FContext must be set before CreateExpression, which
		/// reads its catalog, and before the user and evaluator are read from its session manager.
		/// </summary>
		public TEDBExprFilter(TEDBLocalCursor OwnerCursor, TEDBEvaluatorContext ContextToUse) : base(OwnerCursor)
		{
			FExecutionType = 2;
			FContext = new TEDBEvaluatorContext();
			FContext.SetDatabaseManager(ContextToUse.CurrentDatabaseManager);
			FContext.CurrentTable = ContextToUse.CurrentTable;
			FExpr = CreateExpression();
			FExpr.EffectiveUser = FContext.DatabaseManager.SessionManager.CurrentUser;
			FEvaluator = FContext.DatabaseManager.SessionManager.Evaluator;
		}
		#endregion

		#region Destructors
		/// <summary>
		/// Disposed_ makes repeated calls harmless. UnPrepare runs before FExpr is freed because it
		/// reads FExpr.Tokens.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				UnPrepare();
				object tmp;
				tmp = FContext;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tmp);
				FContext = tmp as TEDBEvaluatorContext;
				object tmp_;
				tmp_ = FExpr;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tmp_);
				FExpr = tmp_ as TEDBFilterExpr;
				base.Dispose();
				Disposed_ = true;
			}
		}
		#endregion

		#region Properties
		[System.ComponentModel.Browsable(false)]
		public TEDBFilterExpr Expr
		{
			get
			{
				TEDBFilterExpr result = default(TEDBFilterExpr);
				result = FExpr;
				return result;
			}
		}



		[System.ComponentModel.Browsable(false)]
		public TEDBLocalExprEvaluator Evaluator
		{
			get
			{
				TEDBLocalExprEvaluator result = default(TEDBLocalExprEvaluator);
				result = FEvaluator;
				return result;
			}
		}
		#endregion

		#region Overridden methods
		/// <summary>
		/// Applies the whole expression to the filter's own bitmap; IndexNumberToUse is not read
		/// here.
		/// </summary>
		public override bool Update(TEDBTokenOperator UpperOperator, int IndexNumberToUse, bool WantProgress)
		{
			bool result;
			result = Evaluate(FBitmap, FExpr.Tokens, UpperOperator, WantProgress);
			return result;
		}

		/// <summary>
		/// A row must pass the base filter check first, and only then is the expression evaluated
		/// against that row's values.
		/// </summary>
		public override bool CheckRow(TEDBRowValues RowValues)
		{
			TEDBLocalExprEvaluator activeEvaluator;
			bool result;
			result = base.CheckRow(RowValues);
			if (result)
			{
				activeEvaluator = FEvaluator;
				TEDBEvaluatorContext activeContext;
				activeContext = activeEvaluator.NewContext(Context);
				try
				{
					activeEvaluator.Context.CurrentRowValues = RowValues;
					activeEvaluator.Evaluate(FExpr.Tokens);
					result = FExpr.Tokens.Value.AsBoolean;
				}
				finally
				{
					activeEvaluator.RestoreContext(activeContext);
				}
			}
			return result;
		}

		/// <summary>
		/// After the base update, a row that no longer satisfies the expression has its bit
		/// cleared. This method only clears bits; it never sets one.
		/// </summary>
		public override void UpdateRow(int RowNumber, TEDBRowValues RowValues)
		{
			TEDBLocalExprEvaluator activeEvaluator;
			base.UpdateRow(RowNumber, RowValues);
			activeEvaluator = FEvaluator;
			TEDBEvaluatorContext activeContext;
			activeContext = activeEvaluator.NewContext(Context);
			try
			{
				activeEvaluator.Context.CurrentRowValues = RowValues;
				activeEvaluator.Evaluate(FExpr.Tokens);
				if (!FExpr.Tokens.Value.AsBoolean)
				{
					Bitmap.ClearBit(RowNumber, true);
				}
			}
			finally
			{
				activeEvaluator.RestoreContext(activeContext);
			}
		}
		#endregion
		/// <summary>
		/// The constructor records TEDBExprFilter's type handle and sets TEDBLocalFilter.pd.alp as
		/// the parent, and the static constructor creates the single instance held in amc.
		/// </summary>
		[CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public new class pq : TEDBLocalFilter.pd
		{

			public static TEDBExprFilter.pq amc;
			public pq() : base()
			{
				FInstanceTypeHandle = (typeof(TEDBExprFilter)).TypeHandle;
				FClassParent = TEDBLocalFilter.pd.alp;
			}
			static pq()
			{
				amc = new TEDBExprFilter.pq();
			}
			/// <summary>
			/// Creates a TEDBExprFilter from the given cursor and context and returns it typed as
			/// object.
			/// </summary>
			public override object xg(TEDBLocalCursor OwnerCursor, TEDBEvaluatorContext ContextToUse)
			{
				object result = default(object);
				TEDBExprFilter tmpResult;
				tmpResult = new TEDBExprFilter(OwnerCursor,ContextToUse);
				result = tmpResult;
				return result;
			}
		}
	}
}
