using System;
using System.ComponentModel;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Adds expression text, compile state and cost settings to TEDBExpr. Every tree walk below
	/// starts from FTokens, which is not declared here but is reached unqualified.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbexpr")]
	public class TEDBCompiledExpr : TEDBExpr
	{

		/// <summary>
		/// May hold null when null is assigned through SetExpression. Every writer in this class
		/// also updates FExpressionLength.
		/// </summary>
		internal string FExpression;
		/// <summary>
		/// Cached length of FExpression. RenameNextSymbol adjusts it by each replacement's length
		/// difference instead of measuring the text again.
		/// </summary>
		internal int FExpressionLength;
		/// <summary>
		/// Set by SetCompiled after a successful change, and also set directly by SetTokens and
		/// Assign without parsing.
		/// </summary>
		internal bool FCompiled;
		internal bool FCompiling;
		/// <summary>
		/// When false, counts and costs are left alone, and CompareCosts and the AND/OR merges fall
		/// back on optimize types alone.
		/// </summary>
		internal bool FCostOptimization;
		/// <summary>
		/// Fraction of the row count. CheckIndexThreshhold drops a type 2 optimization when its
		/// count is above GetRowCount() times this value. It stays 0 unless it is set.
		/// </summary>
		internal double FNoIndexThreshhold;
		internal char FLineTerm;
		/// <summary>
		/// A nonzero value replaces the line passed to GetLine; 0 means unset.
		/// </summary>
		internal int FStartLine;
		/// <summary>
		/// A nonzero value replaces the column passed to GetCol; 0 means unset.
		/// </summary>
		internal int FStartColumn;
		public TEDBCompiledExpr() : base()
		{
			FLineTerm = ';';
		}
		internal void SetExpression([In] string Value)
		{
			// Ordinal comparison with null mapped to "", so a change between null and "" counts as
			// no change and keeps the compiled tree.
			if (String.CompareOrdinal(Value ?? "", FExpression ?? "") != 0)
			{
				FExpression = Value;
				FExpressionLength = FExpression?.Length ?? 0;
				// The base ExpressionChanged sets Compiled to false, which clears the token tree
				// built from the old text.
				ExpressionChanged();
			}
		}
		internal void SetCompiled(bool Value)
		{
			// A nested call made from Parse, Validate or a hook lands here and does nothing.
			if (!FCompiling)
			{
				FCompiling = true;
				try
				{
					// Assigning the current value is a no-op, so a second Compile does not parse
					// again.
					if (Value != FCompiled)
					{
						Clear();
						if (Value)
						{
							// The base Parse returns null. In that case Validate is skipped, yet
							// FCompiled still becomes true below.
							FTokens = Parse();
							if (FTokens != null)
							{
								try
								{
									Validate();
									ExpressionCompiled();
								}
								catch (Exception Ex)
								{
									var E = Ex is RuntimeWrappedException ? ((RuntimeWrappedException) Ex).WrappedException : Ex;
									Borland.Delphi.Units.System.NewException = E;
									Clear();
									throw;
								}
							}
						}
						else
						{
							ExpressionDecompiled();
						}
						FCompiled = Value;
					}
				}
				finally
				{
					FCompiling = false;
				}
			}
		}
		/// <summary>
		/// Walks the tree top-down and mutates comparison nodes in place. For a comparison with
		/// columns on exactly one side, it moves the column side to the left, passes the
		/// case-insensitive flag to the column operand and applies a trailing-'*' wildcard rule.
		/// All other nodes are only recursed into.
		/// </summary>
		internal void NormalizeNextToken(TEDBExprToken Token, bool CaseInsensitiveMatch, bool NoPartialMatch)
		{
			int i;
			int j;
			int k;
			int MatchLength;
			string MatchString = default;
			TEDBExprToken ExprToken;
			switch (Token.TokenType)
			{
				case TEDBTokenType.ttBINARY:
				{
					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toEQ:
						case TEDBTokenOperator.toGT:
						case TEDBTokenOperator.toGE:
						case TEDBTokenOperator.toLE:
						case TEDBTokenOperator.toLT:
						case TEDBTokenOperator.toNE:
						{
							// Only comparisons with columns on exactly one side are rewritten
							// here. When both sides or neither side contain columns, each side is
							// normalized on its own in the else branch.
							if ((edbexpr.ContainsColumns(Token.LeftToken) && !(edbexpr.ContainsColumns(Token.RightToken))) || (edbexpr.ContainsColumns(Token.RightToken) && !(edbexpr.ContainsColumns(Token.LeftToken))))
							{
								if ((!(edbexpr.ContainsColumns(Token.LeftToken))) && edbexpr.ContainsColumns(Token.RightToken))
								{
									// Used only when the columns are on the right. The checks that
									// follow treat RightToken as the side without columns.
									edbexpr.ReverseBinaryTokenOperator(Token);
								}
								if (Token.RightToken.TokenType == TEDBTokenType.ttCONST)
								{
									switch (Token.TokenOperator)
									{
										case TEDBTokenOperator.toEQ:
										case TEDBTokenOperator.toNE:
										{
											// Case folding and wildcard handling apply only to
											// constants whose DataType is 1.
											if (Token.RightToken.DataType == 1)
											{
												// A column operand already flagged IgnoreCase stays
												// flagged. The flag is only raised here, never
												// cleared.
												if (!(Token.LeftToken.IgnoreCase))
												{
													Token.LeftToken.IgnoreCase = CaseInsensitiveMatch;
												}
												// A PartialLength that is already nonzero means the
												// token was handled before, so running Normalize
												// again does not strip the pattern a second time.
												// NoPartialMatch turns the rule off altogether.
												if (Token.PartialLength == 0 && (!NoPartialMatch) && edbstring.EndsWithWildCard(Token.RightToken.TokenConstant, '*', '\x0000'))
												{
													MatchString = Token.RightToken.TokenConstant;
													// The ref parameter lets the helper adjust
													// MatchString as well as return a length.
													MatchLength = edbstring.GetEndingWildCardLength(ref MatchString, '*', '\x0000');
													// A pattern that is only a wildcard matches any
													// non-null value, so the comparison becomes IS NOT
													// NULL (IS NULL for a not-equal test) over the same
													// two operands.
													if (MatchLength == 0)
													{
														// Extended binary nodes keep their operands in
														// ArgumentTokens, so both operands move there and
														// LeftToken and RightToken are nulled. The old
														// constant, now argument 1, is overwritten as a NULL
														// constant with DataType 0.
														Token.TokenType = TEDBTokenType.ttEXTBINARY;
														Token.TokenOperator = Token.TokenOperator == TEDBTokenOperator.toNE ? TEDBTokenOperator.toISNULL : TEDBTokenOperator.toISNOTNULL;
														Token.NumArguments = 2;
														Token.SetArgument(0, Token.LeftToken);
														Token.SetArgument(1, Token.RightToken);
														Token.LeftToken = null;
														Token.RightToken = null;
														ExprToken = Token.ArgumentTokens[1];
														ExprToken.TokenType = TEDBTokenType.ttCONST;
														ExprToken.DataType = 0;
														ExprToken.TokenConstant = "NULL";
													}
													else
													{
														Token.PartialLength = MatchLength;
														// Clamped so Substring stays in range. For example,
														// a pattern abc* with MatchLength 3 becomes abc with
														// PartialLength 3, and a MatchLength larger than the
														// string keeps the whole string.
														Token.RightToken.TokenConstant = MatchString.Substring(0, Math.Max(0, Math.Min(MatchLength, MatchString.Length)));
													}
												}
											}
											break;
										}
										default:
										{
											break;
										}
									}
								}
							}
							else
							{
								NormalizeNextToken(Token.LeftToken, CaseInsensitiveMatch, NoPartialMatch);
								NormalizeNextToken(Token.RightToken, CaseInsensitiveMatch, NoPartialMatch);
							}
							break;
						}
						case TEDBTokenOperator.toAND:
						case TEDBTokenOperator.toOR:
						{
							NormalizeNextToken(Token.LeftToken, CaseInsensitiveMatch, NoPartialMatch);
							NormalizeNextToken(Token.RightToken, CaseInsensitiveMatch, NoPartialMatch);
							break;
						}
						default:
						{
							break;
						}
					}
					break;
				}
				case TEDBTokenType.ttEXTBINARY:
				{
					// Only the first argument, the tested operand, gets the case flag. It is then
					// normalized again together with the other arguments below.
					if (!(Token.ArgumentTokens[0].IgnoreCase))
					{
						Token.ArgumentTokens[0].IgnoreCase = CaseInsensitiveMatch;
					}
					// Null argument slots are skipped throughout.
					for (i = 0; i <= Token.NumArguments - 1; i++)
					{
						if (Token.ArgumentTokens[i] != null)
						{
							NormalizeNextToken(Token.ArgumentTokens[i], CaseInsensitiveMatch, NoPartialMatch);
						}
					}
					break;
				}
				case TEDBTokenType.ttFUNCREF:
				{
					for (j = 0; j <= Token.NumArguments - 1; j++)
					{
						if (Token.ArgumentTokens[j] != null)
						{
							NormalizeNextToken(Token.ArgumentTokens[j], CaseInsensitiveMatch, NoPartialMatch);
						}
					}
					break;
				}
				case TEDBTokenType.ttROWVALUE:
				{
					for (k = 0; k <= Token.NumArguments - 1; k++)
					{
						if (Token.ArgumentTokens[k] != null)
						{
							NormalizeNextToken(Token.ArgumentTokens[k], CaseInsensitiveMatch, NoPartialMatch);
						}
					}
					break;
				}
				case TEDBTokenType.ttUNARY:
				{
					// A unary node carries its single operand in LeftToken.
					NormalizeNextToken(Token.LeftToken, CaseInsensitiveMatch, NoPartialMatch);
					break;
				}
				default:
				{
					break;
				}
			}
		}
		/// <summary>
		/// Sets each column reference's type from its SourceToken, compared by object reference
		/// rather than by name. A column bound to a table token other than TargetTableToken becomes
		/// ttLINKEDCOLUMNREF. A linked column that is bound to the target, is unbound, or is given
		/// a null target goes back to ttCOLUMNREF. Running it again with a different target
		/// therefore reclassifies in both directions.
		/// </summary>
		internal void SetupLinkedColumnsForNextToken(TEDBExprToken TargetTableToken, TEDBExprToken Token)
		{
			int i;
			switch (Token.TokenType)
			{
				case TEDBTokenType.ttBINARY:
				{
					SetupLinkedColumnsForNextToken(TargetTableToken, Token.LeftToken);
					SetupLinkedColumnsForNextToken(TargetTableToken, Token.RightToken);
					break;
				}
				case TEDBTokenType.ttEXTBINARY:
				case TEDBTokenType.ttFUNCREF:
				case TEDBTokenType.ttROWVALUE:
				{
					for (i = 0; i <= Token.NumArguments - 1; i++)
					{
						if (Token.ArgumentTokens[i] != null)
						{
							SetupLinkedColumnsForNextToken(TargetTableToken, Token.ArgumentTokens[i]);
						}
					}
					break;
				}
				case TEDBTokenType.ttCOLUMNREF:
				{
					if (Token.SourceToken != null && TargetTableToken != null && !ReferenceEquals(Token.SourceToken, TargetTableToken))
					{
						Token.TokenType = TEDBTokenType.ttLINKEDCOLUMNREF;
					}
					break;
				}
				case TEDBTokenType.ttLINKEDCOLUMNREF:
				{
					if (Token.SourceToken == null || TargetTableToken == null || (Token.SourceToken != null && TargetTableToken != null && ReferenceEquals(Token.SourceToken, TargetTableToken)))
					{
						Token.TokenType = TEDBTokenType.ttCOLUMNREF;
					}
					break;
				}
				case TEDBTokenType.ttUNARY:
				{
					SetupLinkedColumnsForNextToken(TargetTableToken, Token.LeftToken);
					break;
				}
				default:
				{
					break;
				}
			}
		}
		/// <summary>
		/// Applies only with cost optimization on and a type 2 token. For example, with 10000 rows
		/// and a threshold of 0.4 the limit is 4000, so a count of 6000 falls back to type 0. The
		/// old type is kept in LastOptimizeType, and count and cost are reset to the full row count
		/// and row size times row count. An infinite or NaN limit throws OverflowException.
		/// </summary>
		internal void CheckIndexThreshhold(TEDBExprToken Token)
		{
			double tmp;
			if (FCostOptimization && Token.OptimizeType == 2 && Token.OptimizeCount > ((!double.IsInfinity(tmp = (GetRowCount()*FNoIndexThreshhold)) && !double.IsNaN(tmp)) ? tmp : throw new OverflowException()))
			{
				Token.LastOptimizeType = Token.OptimizeType;
				Token.OptimizeType = 0;
				Token.OptimizeName = GetRowTableName();
				Token.OptimizeHintName = "";
				Token.OptimizeNumber = -1;
				Token.OptimizeCount = GetRowCount();
				// The long cast comes before the multiply, so a large row size times row count
				// does not overflow int.
				Token.OptimizeCost = (long) GetRowSize()*Token.OptimizeCount;
			}
		}
		/// <summary>
		/// Fills in optimize fields bottom-up. Every token starts with type 0, the row table name,
		/// number -1 and, under cost optimization, the full row count and cost. These values stay
		/// whenever no branch below replaces them.
		/// </summary>
		internal void SetOptimizeType(TEDBExprToken Token)
		{
			int i;
			bool ListIsConstant;
			Token.OptimizeType = 0;
			Token.OptimizeName = GetRowTableName();
			Token.OptimizeNumber = -1;
			if (FCostOptimization)
			{
				Token.OptimizeCount = GetRowCount();
				Token.OptimizeCost = (long) GetRowSize()*Token.OptimizeCount;
			}
			// A subtree without columns goes straight to SetOptimization. The base version resets
			// its fields to 0 and "", overwriting the defaults just set.
			if (!(edbexpr.ContainsColumns(Token)))
			{
				SetOptimization(Token);
			}
			else
			{
				switch (Token.TokenType)
				{
					case TEDBTokenType.ttBINARY:
					{
						switch (Token.TokenOperator)
						{
							case TEDBTokenOperator.toAND:
							case TEDBTokenOperator.toOR:
							{
								// Both children are stamped first, because the combined type,
								// name, count and cost are computed from theirs.
								SetOptimizeType(Token.LeftToken);
								SetOptimizeType(Token.RightToken);
								SetOptimizeName(Token);
								if (Token.TokenOperator == TEDBTokenOperator.toAND)
								{
									Token.OptimizeType = edbexpr.EvaluateAndOptimizeTypes(Token.LeftToken.OptimizeType, Token.RightToken.OptimizeType);
								}
								else
								{
									// The OR evaluator is also told whether each side uses a
									// CONTAINS-family operator.
									Token.OptimizeType = edbexpr.EvaluateOrOptimizeTypes(Token.LeftToken.OptimizeType, Token.LeftToken.TokenOperator == TEDBTokenOperator.toCONTAINS || Token.LeftToken.TokenOperator == TEDBTokenOperator.toCONTAINSANY || Token.LeftToken.TokenOperator == TEDBTokenOperator.toNOTCONTAINS || Token.LeftToken.TokenOperator == TEDBTokenOperator.toNOTCONTAINSANY, Token.RightToken.OptimizeType, Token.RightToken.TokenOperator == TEDBTokenOperator.toCONTAINS || Token.RightToken.TokenOperator == TEDBTokenOperator.toCONTAINSANY || Token.RightToken.TokenOperator == TEDBTokenOperator.toNOTCONTAINS || Token.RightToken.TokenOperator == TEDBTokenOperator.toNOTCONTAINSANY);
								}
								if (FCostOptimization)
								{
									if (Token.OptimizeType == 2)
									{
										// Counts are added only when the combined type is 2, while
										// costs are always added. For example, child costs 400 and
										// 600 give 1000.
										Token.OptimizeCount = Token.LeftToken.OptimizeCount + Token.RightToken.OptimizeCount;
									}
									Token.OptimizeCost = Token.LeftToken.OptimizeCost + Token.RightToken.OptimizeCost;
								}
								break;
							}
							case TEDBTokenOperator.toEQ:
							case TEDBTokenOperator.toGE:
							case TEDBTokenOperator.toGT:
							case TEDBTokenOperator.toLE:
							case TEDBTokenOperator.toLT:
							case TEDBTokenOperator.toNE:
							{
								// Needs the columns on the left and no columns on the right. A
								// comparison still written as constant-operator-column keeps the
								// defaults, and NormalizeNextToken is what moves columns to the
								// left.
								if (edbexpr.ContainsAllColumnReferences(Token.LeftToken) && !(edbexpr.ContainsColumns(Token.RightToken)))
								{
									SetOptimization(Token);
									CheckIndexThreshhold(Token);
								}
								break;
							}
							default:
							{
								break;
							}
						}
						break;
					}
					case TEDBTokenType.ttEXTBINARY:
					{
						switch (Token.TokenOperator)
						{
							case TEDBTokenOperator.toISNOTNULL:
							case TEDBTokenOperator.toISNULL:
							{
								// IS NULL and IS NOT NULL test only their first argument, so
								// argument 1 is not checked.
								if (edbexpr.ContainsAllColumnReferences(Token.ArgumentTokens[0]))
								{
									SetOptimization(Token);
									CheckIndexThreshhold(Token);
								}
								break;
							}
							case TEDBTokenOperator.toLIKE:
							case TEDBTokenOperator.toNOTLIKE:
							{
								if (edbexpr.ContainsAllColumnReferences(Token.ArgumentTokens[0]) && !(edbexpr.ContainsColumns(Token.ArgumentTokens[1])))
								{
									SetOptimization(Token);
									CheckIndexThreshhold(Token);
								}
								break;
							}
							case TEDBTokenOperator.toBETWEEN:
							case TEDBTokenOperator.toNOTBETWEEN:
							{
								if (edbexpr.ContainsAllColumnReferences(Token.ArgumentTokens[0]) && !(edbexpr.ContainsColumns(Token.ArgumentTokens[1])) && !(edbexpr.ContainsColumns(Token.ArgumentTokens[2])))
								{
									SetOptimization(Token);
									CheckIndexThreshhold(Token);
								}
								break;
							}
							case TEDBTokenOperator.toIN:
							case TEDBTokenOperator.toNOTIN:
							{
								if (edbexpr.ContainsAllColumnReferences(Token.ArgumentTokens[0]))
								{
									ListIsConstant = true;
									// List members start at argument 1. A single column anywhere
									// in the list stops the optimization.
									for (i = 1; i <= Token.NumArguments - 1; i++)
									{
										if (edbexpr.ContainsColumns(Token.ArgumentTokens[i]))
										{
											ListIsConstant = false;
											break;
										}
									}
									if (ListIsConstant)
									{
										SetOptimization(Token);
										CheckIndexThreshhold(Token);
									}
								}
								break;
							}
							case TEDBTokenOperator.toCONTAINS:
							case TEDBTokenOperator.toCONTAINSANY:
							case TEDBTokenOperator.toNOTCONTAINS:
							case TEDBTokenOperator.toNOTCONTAINSANY:
							{
								if (edbexpr.ContainsAllColumnReferences(Token.ArgumentTokens[0]) && !(edbexpr.ContainsColumns(Token.ArgumentTokens[1])))
								{
									// CONTAINS-family tokens skip CheckIndexThreshhold, so they
									// keep their type whatever their count.
									SetOptimization(Token);
								}
								break;
							}
							default:
							{
								break;
							}
						}
						break;
					}
					case TEDBTokenType.ttFUNCREF:
					case TEDBTokenType.ttROWVALUE:
					{
						// Function references and row values that contain columns are passed to
						// SetOptimization without a threshold check.
						SetOptimization(Token);
						break;
					}
					case TEDBTokenType.ttUNARY:
					{
						SetOptimization(Token);
						break;
					}
					default:
					{
						break;
					}
				}
			}
		}
		/// <summary>
		/// Reorders AND chains by cost. The cheapest leaf of each side is found with
		/// GetSmallestCost, and CompareCosts picks one of the two. If the left one wins but lies
		/// deeper than the right one, both leaves go to SwitchTokens and this node is reversed. If
		/// the right one wins, a rewrite is always reported, and the leaves are switched when the
		/// right one is deeper; otherwise this node is reversed.
		/// </summary>
		internal bool Rewrite(TEDBExprToken Token)
		{
			bool RewriteOccurred;
			TEDBExprToken SmallestCostToken;
			RewriteOccurred = false;
			// Each call, including the recursive ones below, restarts Level at 1, so levels are
			// measured within the current subtree.
			Token.Level = 1;
			if (Token.TokenType == TEDBTokenType.ttBINARY && Token.TokenOperator == TEDBTokenOperator.toAND)
			{
				Token.LeftToken.Level = Token.Level + 1;
				Token.RightToken.Level = Token.Level + 1;
				SmallestCostToken = GetSmallestCost(Token.LeftToken);
				TEDBExprToken RightSmallestCostToken = GetSmallestCost(Token.RightToken);
				TEDBExprToken SmallestTokenCompare = CompareCosts(SmallestCostToken, RightSmallestCostToken);
				// With equal costs and equal types, CompareCosts returns the right leaf. Two
				// equally cheap leaves at the same level therefore end in ReverseBinaryTokens and
				// report a rewrite.
				if (ReferenceEquals(SmallestTokenCompare, SmallestCostToken))
				{
					if (SmallestCostToken.Level > RightSmallestCostToken.Level)
					{
						edbexpr.SwitchTokens(SmallestCostToken, RightSmallestCostToken);
						edbexpr.ReverseBinaryTokens(Token);
						RewriteOccurred = true;
					}
				}
				else if (ReferenceEquals(SmallestTokenCompare, RightSmallestCostToken))
				{
					RewriteOccurred = true;
					if (RightSmallestCostToken.Level > SmallestCostToken.Level)
					{
						edbexpr.SwitchTokens(SmallestCostToken, RightSmallestCostToken);
					}
					else
					{
						edbexpr.ReverseBinaryTokens(Token);
					}
				}
				// Children are rewritten after this node has been changed. The result is true if
				// any level rewrote.
				bool LeftRewriteOccurred = Rewrite(Token.LeftToken);
				bool RightRewriteOccurred = Rewrite(Token.RightToken);
				if (!(RewriteOccurred))
				{
					RewriteOccurred = LeftRewriteOccurred || RightRewriteOccurred;
				}
			}
			return RewriteOccurred;
		}
		/// <summary>
		/// Descends only through AND nodes and numbers each level one below its parent. Any other
		/// node, OR included, counts as a leaf and is returned itself. For example, in (A AND B)
		/// AND C the leaves A and B get level 3 when the root has level 1.
		/// </summary>
		internal TEDBExprToken GetSmallestCost(TEDBExprToken Token)
		{
			TEDBExprToken result;
			if (Token.TokenType == TEDBTokenType.ttBINARY && Token.TokenOperator == TEDBTokenOperator.toAND)
			{
				Token.LeftToken.Level = Token.Level + 1;
				Token.RightToken.Level = Token.Level + 1;
				TEDBExprToken LeftSmallestCostToken = GetSmallestCost(Token.LeftToken);
				TEDBExprToken RightSmallestCostToken = GetSmallestCost(Token.RightToken);
				result = CompareCosts(LeftSmallestCostToken, RightSmallestCostToken);
			}
			else
			{
				result = Token;
			}
			return result;
		}
		/// <summary>
		/// Under cost optimization, when the costs differ, the cheaper token wins; costs of 300 and
		/// 800 pick the left. Otherwise the higher optimize type wins, and a tie goes to the right
		/// token.
		/// </summary>
		internal TEDBExprToken CompareCosts(TEDBExprToken LeftToken, TEDBExprToken RightToken)
		{
			TEDBExprToken result;
			if (FCostOptimization && LeftToken.OptimizeCost != RightToken.OptimizeCost)
			{
				if (LeftToken.OptimizeCost > RightToken.OptimizeCost)
				{
					result = RightToken;
				}
				else
				{
					result = LeftToken;
				}
			}
			else if (LeftToken.OptimizeType > RightToken.OptimizeType)
			{
				result = LeftToken;
			}
			else
			{
				result = RightToken;
			}
			return result;
		}
		/// <summary>
		/// Runs post-order under cost optimization and touches only AND and OR nodes. For an AND
		/// with no CONTAINS-family child, it compares the children's costs.
		/// </summary>
		internal void RewriteScans(TEDBExprToken Token)
		{
			if (edbexpr.ContainsColumns(Token))
			{
				if (Token.TokenType == TEDBTokenType.ttBINARY)
				{
					if (Token.TokenOperator == TEDBTokenOperator.toAND || Token.TokenOperator == TEDBTokenOperator.toOR)
					{
						RewriteScans(Token.LeftToken);
						RewriteScans(Token.RightToken);
						if (FCostOptimization)
						{
							if (Token.TokenOperator == TEDBTokenOperator.toAND)
							{
								// If either child uses a CONTAINS-family operator, the costs and
								// type are simply merged again and no child is demoted.
								switch (Token.LeftToken.TokenOperator)
								{
									case TEDBTokenOperator.toCONTAINS:
									case TEDBTokenOperator.toCONTAINSANY:
									case TEDBTokenOperator.toNOTCONTAINS:
									case TEDBTokenOperator.toNOTCONTAINSANY:
									{
										Token.OptimizeCost = Token.LeftToken.OptimizeCost + Token.RightToken.OptimizeCost;
										Token.OptimizeType = edbexpr.EvaluateAndOptimizeTypes(Token.LeftToken.OptimizeType, Token.RightToken.OptimizeType);
										SetOptimizeName(Token);
										break;
									}
									default:
									{
										switch (Token.RightToken.TokenOperator)
										{
											case TEDBTokenOperator.toCONTAINS:
											case TEDBTokenOperator.toCONTAINSANY:
											case TEDBTokenOperator.toNOTCONTAINS:
											case TEDBTokenOperator.toNOTCONTAINSANY:
											{
												Token.OptimizeCost = Token.LeftToken.OptimizeCost + Token.RightToken.OptimizeCost;
												Token.OptimizeType = edbexpr.EvaluateAndOptimizeTypes(Token.LeftToken.OptimizeType, Token.RightToken.OptimizeType);
												SetOptimizeName(Token);
												break;
											}
											default:
											{
												if (Token.LeftToken.OptimizeCost < Token.RightToken.OptimizeCost)
												{
													// For example, the left count is 50 and the row size
													// is 100, giving 5000 against a right cost of 20000.
													// The right child is then set to type 0 with count
													// 50 and cost 5000, and this node takes count 50 and
													// cost left plus 5000. If the test fails, this node
													// keeps the values from SetOptimizeType.
													if ((long) Token.LeftToken.OptimizeCount*GetRowSize() < Token.RightToken.OptimizeCost)
													{
														Token.RightToken.LastOptimizeType = Token.RightToken.OptimizeType;
														Token.RightToken.OptimizeType = 0;
														Token.RightToken.OptimizeName = GetRowTableName();
														Token.RightToken.OptimizeHintName = "";
														Token.RightToken.OptimizeCount = Token.LeftToken.OptimizeCount;
														Token.RightToken.OptimizeCost = (long) Token.RightToken.OptimizeCount*GetRowSize();
														Token.OptimizeCount = Token.LeftToken.OptimizeCount;
														Token.OptimizeCost = Token.LeftToken.OptimizeCost + Token.RightToken.OptimizeCost;
														Token.OptimizeType = edbexpr.EvaluateAndOptimizeTypes(Token.LeftToken.OptimizeType, Token.RightToken.OptimizeType);
														SetOptimizeName(Token);
													}
												}
												else if (Token.LeftToken.OptimizeCost > Token.RightToken.OptimizeCost)
												{
													if ((long) Token.RightToken.OptimizeCount*GetRowSize() < Token.LeftToken.OptimizeCost)
													{
														Token.LeftToken.LastOptimizeType = Token.LeftToken.OptimizeType;
														Token.LeftToken.OptimizeType = 0;
														Token.LeftToken.OptimizeName = GetRowTableName();
														Token.LeftToken.OptimizeHintName = "";
														Token.LeftToken.OptimizeCount = Token.RightToken.OptimizeCount;
														Token.LeftToken.OptimizeCost = (long) Token.RightToken.OptimizeCount*GetRowSize();
														Token.OptimizeCount = Token.RightToken.OptimizeCount;
														Token.OptimizeCost = Token.LeftToken.OptimizeCost + Token.RightToken.OptimizeCost;
														Token.OptimizeType = edbexpr.EvaluateAndOptimizeTypes(Token.LeftToken.OptimizeType, Token.RightToken.OptimizeType);
														// After the left child is demoted, this node is
														// reversed.
														edbexpr.ReverseBinaryTokens(Token);
														SetOptimizeName(Token);
													}
												}
												else
												{
													// Equal child costs: only the merged cost, type and
													// name are recomputed.
													Token.OptimizeCost = Token.LeftToken.OptimizeCost + Token.RightToken.OptimizeCost;
													Token.OptimizeType = edbexpr.EvaluateAndOptimizeTypes(Token.LeftToken.OptimizeType, Token.RightToken.OptimizeType);
													SetOptimizeName(Token);
												}
												break;
											}
										}
										break;
									}
								}
							}
							else
							{
								Token.OptimizeCost = Token.LeftToken.OptimizeCost + Token.RightToken.OptimizeCost;
								Token.OptimizeType = edbexpr.EvaluateOrOptimizeTypes(Token.LeftToken.OptimizeType, Token.LeftToken.TokenOperator == TEDBTokenOperator.toCONTAINS || Token.LeftToken.TokenOperator == TEDBTokenOperator.toCONTAINSANY || Token.LeftToken.TokenOperator == TEDBTokenOperator.toNOTCONTAINS || Token.LeftToken.TokenOperator == TEDBTokenOperator.toNOTCONTAINSANY, Token.RightToken.OptimizeType, Token.RightToken.TokenOperator == TEDBTokenOperator.toCONTAINS || Token.RightToken.TokenOperator == TEDBTokenOperator.toCONTAINSANY || Token.RightToken.TokenOperator == TEDBTokenOperator.toNOTCONTAINS || Token.RightToken.TokenOperator == TEDBTokenOperator.toNOTCONTAINSANY);
								SetOptimizeName(Token);
							}
						}
					}
				}
			}
		}
		internal string GetPlan()
		{
			// Asks Build for plan text with costs shown when cost optimization is on. The base
			// Build returns "".
			return Build(FTokens, true, FCostOptimization, true);
		}
		internal int GetLine(int CurLine)
		{
			int result;
			if (FStartLine != 0)
			{
				result = FStartLine;
			}
			else
			{
				result = CurLine;
			}
			return result;
		}
		internal int GetCol(int CurCol)
		{
			int result;
			if (FStartColumn != 0)
			{
				result = FStartColumn;
			}
			else
			{
				result = CurCol;
			}
			return result;
		}
		/// <summary>
		/// Visits children first and then the token itself, so each reference is unbound after
		/// everything below it. The base UnbindReference does nothing.
		/// </summary>
		internal void UnbindNextToken(TEDBExprToken Token)
		{
			int i;
			if (Token.LeftToken != null)
			{
				UnbindNextToken(Token.LeftToken);
			}
			if (Token.RightToken != null)
			{
				UnbindNextToken(Token.RightToken);
			}
			if (Token.NumArguments > 0)
			{
				for (i = 0; i <= Token.NumArguments - 1; i++)
				{
					if (Token.ArgumentTokens[i] != null)
					{
						UnbindNextToken(Token.ArgumentTokens[i]);
					}
				}
			}
			UnbindReference(Token);
		}
		/// <summary>
		/// Visits children first, then renames a matching token and patches FExpression at once.
		/// ExprPos refers to the unchanged text, so SymbolOffset carries the total length change of
		/// earlier replacements. For example, renaming Col to Column adds 3, and a later match at
		/// ExprPos 40 is replaced at 43.
		/// </summary>
		internal void RenameNextSymbol(TEDBExprToken Token, TEDBTokenType SymbolType, ref int SymbolOffset, [In] string OldName, [In] string NewName)
		{
			int i;
			int MatchDelta;
			string MatchString = default;
			string Replacement = default;
			if (Token.LeftToken != null)
			{
				RenameNextSymbol(Token.LeftToken, SymbolType, ref SymbolOffset, OldName, NewName);
			}
			if (Token.RightToken != null)
			{
				RenameNextSymbol(Token.RightToken, SymbolType, ref SymbolOffset, OldName, NewName);
			}
			if (Token.NumArguments > 0)
			{
				for (i = 0; i <= Token.NumArguments - 1; i++)
				{
					if (Token.ArgumentTokens[i] != null)
					{
						RenameNextSymbol(Token.ArgumentTokens[i], SymbolType, ref SymbolOffset, OldName, NewName);
					}
				}
			}
			if (Token.TokenType == SymbolType && edbstring.SameString(Token.Name, OldName))
			{
				Token.Name = NewName;
				MatchString = OldName;
				Replacement = NewName;
				// The source name and then the database name are put in front, so both the text
				// searched for and its replacement read database.source.name.
				if (String.CompareOrdinal(Token.SourceName ?? "", "") != 0)
				{
					MatchString = Token.SourceName + "." + MatchString;
					Replacement = Token.SourceName + "." + Replacement;
				}
				if (String.CompareOrdinal(Token.DatabaseName ?? "", "") != 0)
				{
					MatchString = Token.DatabaseName + "." + MatchString;
					Replacement = Token.DatabaseName + "." + Replacement;
				}
				FExpression = edbstring.ReplaceWord(FExpression, MatchString, Token.ExprPos + SymbolOffset, Replacement);
				MatchDelta = edbstring.StringLength(Replacement) - edbstring.StringLength(MatchString);
				FExpressionLength += MatchDelta;
				SymbolOffset += MatchDelta;
			}
		}
		protected internal override void ExpressionError([In] string Msg, int Line, int Col)
		{
			// Raises error 700 with the position adjusted by GetLine and GetCol. TypeName fills
			// the first placeholder of the message.
			throw new EEDBException(700, edbstring.FormatString("An error was found in the %s at line %s and column %s (%s)", new string[] { TypeName, edbstring.IntToString(GetLine(Line)), edbstring.IntToString(GetCol(Col)), Msg }), GetLine(Line), GetCol(Col));
		}
		protected internal override void SetTokens(TEDBExprToken TokensToSet)
		{
			base.SetTokens(TokensToSet);
			if (TokensToSet != null)
			{
				if (TokensToSet.UpperToken != null)
				{
					// The text is taken from the root's UpperToken constant, or set to "" when
					// there is none.
					FExpression = TokensToSet.UpperToken.TokenConstant;
				}
				else
				{
					FExpression = "";
				}
				FExpressionLength = FExpression?.Length ?? 0;
				// FCompiled is set directly rather than through SetCompiled, so Parse, Validate
				// and ExpressionCompiled are not run for a tree supplied from outside.
				FCompiled = true;
			}
			else
			{
				FExpression = "";
				FExpressionLength = 0;
				FCompiled = false;
			}
		}
		protected internal virtual TEDBExprToken Parse()
		{
			// The base parser builds no tree. Subclasses override it to return the root token.
			TEDBExprToken result = null;
			return result;
		}
		protected internal virtual void Validate()
		{
		}
		/// <summary>
		/// Only column references get a default. The database name is read from argument 0 of
		/// argument 6 of the enclosing query token; any other case gives "".
		/// </summary>
		protected internal virtual string DefaultDatabaseName(TEDBExprToken Token)
		{
			TEDBExprToken QueryToken;
			string result;
			if (Token.TokenType == TEDBTokenType.ttCOLUMNREF)
			{
				QueryToken = edbexpr.GetParentQueryToken(Token);
				if (QueryToken != null && QueryToken.TokenType == TEDBTokenType.ttQUERY && QueryToken.ArgumentTokens[6] != null)
				{
					result = QueryToken.ArgumentTokens[6].ArgumentTokens[0].DatabaseName;
				}
				else
				{
					result = "";
				}
			}
			else
			{
				result = "";
			}
			return result;
		}
		protected internal virtual string DefaultSchemaName(TEDBExprToken Token)
		{
			// Unlike DefaultDatabaseName, works for any token type and reads SourceName from the
			// same nested argument.
			TEDBExprToken QueryToken = edbexpr.GetParentQueryToken(Token);
			string result;
			if (QueryToken != null && QueryToken.TokenType == TEDBTokenType.ttQUERY && QueryToken.ArgumentTokens[6] != null)
			{
				result = QueryToken.ArgumentTokens[6].ArgumentTokens[0].SourceName;
			}
			else
			{
				result = "";
			}
			return result;
		}
		protected internal virtual string DefaultTableName(TEDBExprToken Token)
		{
			// Reads Name from argument 0 of argument 6 of the enclosing query token, or returns
			// "".
			TEDBExprToken QueryToken = edbexpr.GetParentQueryToken(Token);
			string result;
			if (QueryToken != null && QueryToken.TokenType == TEDBTokenType.ttQUERY && QueryToken.ArgumentTokens[6] != null)
			{
				result = QueryToken.ArgumentTokens[6].ArgumentTokens[0].Name;
			}
			else
			{
				result = "";
			}
			return result;
		}
		/// <summary>
		/// This and the other catalog hooks that follow do nothing in this class.
		/// </summary>
		protected internal virtual void UseDatabase(TEDBExprToken Token)
		{
		}
		protected internal virtual void UnlockDatabase(TEDBExprToken Token)
		{
		}
		protected internal virtual void OpenCatalogForDatabase(TEDBExprToken Token)
		{
		}
		protected internal virtual void CloseCatalogForDatabase(TEDBExprToken Token)
		{
		}
		protected internal virtual void ExpandAllSelectColumns(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken Token, ref int InsertPos)
		{
		}
		protected internal virtual void ExpandAllInsertColumns(TEDBExprToken TableToken, TEDBExprToken SetToken)
		{
		}
		protected internal virtual void BeginReadTokenCatalog(TEDBExprToken Token)
		{
		}
		protected internal virtual void EndReadTokenCatalog(TEDBExprToken Token)
		{
		}
		/// <summary>
		/// The base version knows no function parameters and returns null.
		/// </summary>
		protected internal virtual TEDBExprToken GetFunctionParamToken([In] string FunctionName, int ParamNumber)
		{
			TEDBExprToken result = null;
			return result;
		}
		protected internal virtual TEDBExprToken GetProcedureParamToken([In] string ProcedureName, int ParamNumber)
		{
			TEDBExprToken result = null;
			return result;
		}
		/// <summary>
		/// The base version reports every column as missing.
		/// </summary>
		protected internal virtual bool ColumnExists(TEDBExprToken ParentToken, TEDBExprToken Token)
		{
			bool result = false;
			return result;
		}
		protected internal virtual void BindReference(TEDBExprToken Token, TEDBTokenType Expected)
		{
		}
		protected internal virtual void UnbindReference(TEDBExprToken Token)
		{
		}
		protected internal virtual bool TextIndexExists(TEDBExprToken Token)
		{
			bool result = false;
			return result;
		}
		protected internal virtual void CheckForRowColumn(TEDBExprToken Token)
		{
			// The base version only resets the operator to toNONE.
			Token.TokenOperator = TEDBTokenOperator.toNONE;
		}
		protected internal virtual void TableFound(TEDBExprToken Token)
		{
		}
		protected internal virtual void ColumnFound(TEDBExprToken Token)
		{
		}
		protected internal virtual void FunctionFound(TEDBExprToken Token)
		{
		}
		protected internal virtual void ProcedureFound(TEDBExprToken Token)
		{
		}
		/// <summary>
		/// The base row statistics are all zero, so every cost is 0 and CompareCosts falls back on
		/// optimize types.
		/// </summary>
		protected internal virtual int GetRowSize()
		{
			int result = 0;
			return result;
		}
		protected internal virtual int GetRowCount()
		{
			int result = 0;
			return result;
		}
		protected internal virtual string GetRowTableName()
		{
			string result = "";
			return result;
		}
		/// <summary>
		/// The base version zeroes the optimize fields, so a node keeps no index choice unless a
		/// subclass sets one.
		/// </summary>
		protected internal virtual void SetOptimization(TEDBExprToken Token)
		{
			Token.OptimizeType = 0;
			Token.OptimizeCount = 0;
			Token.OptimizeCost = 0;
			Token.OptimizeName = "";
			Token.OptimizeHintName = "";
		}
		/// <summary>
		/// Both children must be non-null. The name is kept only when both children share type and
		/// name, compared with SameString. Hint names merge: an empty one gives way to the other,
		/// and two different ones are joined with a comma, so IdxA and IdxB give IdxA,IdxB.
		/// Otherwise the name becomes "" and the hint name is left unchanged.
		/// </summary>
		protected internal void SetOptimizeName(TEDBExprToken Token)
		{
			if (Token.LeftToken.OptimizeType == Token.RightToken.OptimizeType && edbstring.SameString(Token.LeftToken.OptimizeName, Token.RightToken.OptimizeName))
			{
				if (Token.LeftToken.LastOptimizeType != 0)
				{
					Token.LastOptimizeType = Token.LeftToken.LastOptimizeType;
				}
				else if (Token.RightToken.LastOptimizeType != 0)
				{
					Token.LastOptimizeType = Token.RightToken.LastOptimizeType;
				}
				Token.OptimizeName = Token.LeftToken.OptimizeName;
				if (!(edbstring.SameString(Token.LeftToken.OptimizeHintName, Token.RightToken.OptimizeHintName)))
				{
					if (String.CompareOrdinal(Token.LeftToken.OptimizeHintName ?? "", "") != 0 && String.CompareOrdinal(Token.RightToken.OptimizeHintName ?? "", "") == 0)
					{
						Token.OptimizeHintName = Token.LeftToken.OptimizeHintName;
					}
					else if (String.CompareOrdinal(Token.LeftToken.OptimizeHintName ?? "", "") == 0 && String.CompareOrdinal(Token.RightToken.OptimizeHintName ?? "", "") != 0)
					{
						Token.OptimizeHintName = Token.RightToken.OptimizeHintName;
					}
					else
					{
						Token.OptimizeHintName = Token.LeftToken.OptimizeHintName + "," + Token.RightToken.OptimizeHintName;
					}
				}
				else
				{
					Token.OptimizeHintName = Token.LeftToken.OptimizeHintName;
				}
			}
			else
			{
				Token.OptimizeName = "";
			}
		}
		protected internal virtual void ExpressionChanged()
		{
			Compiled = false;
		}
		protected internal virtual void ExpressionCompiled()
		{
		}
		protected internal virtual void ExpressionDecompiled()
		{
		}
		protected internal override int GetMemorySize()
		{
			int result = base.GetMemorySize();
			// Adds the size of the text to the base estimate.
			result += edbstring.StringSize(FExpression);
			return result;
		}
		protected internal virtual bool IsRemoteColumn()
		{
			bool result = false;
			return result;
		}
		[Browsable(false)]
		public bool Compiled
		{
			get
			{
				bool result = FCompiled;
				return result;
			}
			set
			{
				// Assigning true parses and validates, and may throw; assigning false clears the
				// tree.
				SetCompiled(value);
			}
		}
		[Browsable(false)]
		public string Expression
		{
			get
			{
				string result = FExpression;
				return result;
			}
			[param: In]
			set
			{
				SetExpression(value);
			}
		}
		[Browsable(false)]
		public int ExpressionLength
		{
			get
			{
				int result = FExpressionLength;
				return result;
			}
		}
		[Browsable(false)]
		public bool CostOptimization
		{
			get
			{
				bool result = FCostOptimization;
				return result;
			}
			set
			{
				// Changing this value does not re-optimize an existing tree.
				FCostOptimization = value;
			}
		}
		[Browsable(false)]
		public double NoIndexThreshhold
		{
			get
			{
				double result = FNoIndexThreshhold;
				return result;
			}
			set
			{
				FNoIndexThreshhold = value;
			}
		}
		[Browsable(false)]
		public string Plan
		{
			get
			{
				// The plan is built again on each read.
				string result = GetPlan();
				return result;
			}
		}
		[Browsable(false)]
		public char LineTerm
		{
			get
			{
				char result = FLineTerm;
				return result;
			}
			set
			{
				// Only stored here; no code in this class reads it.
				FLineTerm = value;
			}
		}
		[Browsable(false)]
		public int StartLine
		{
			get
			{
				int result = FStartLine;
				return result;
			}
			set
			{
				FStartLine = value;
			}
		}
		[Browsable(false)]
		public int StartColumn
		{
			get
			{
				int result = FStartColumn;
				return result;
			}
			set
			{
				FStartColumn = value;
			}
		}
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class fg : TEDBExpr.fh
		{
			public static new fg abw;
			public fg() : base()
			{
				FInstanceTypeHandle = typeof(TEDBCompiledExpr).TypeHandle;
				FClassParent = TEDBExpr.fh.abx;
			}
			/// <summary>
			/// Creates the shared abw instance and forces TEDBCompiledExpr's static constructor to
			/// run.
			/// </summary>
			static fg()
			{
				abw = new fg();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBCompiledExpr).TypeHandle);
			}
			/// <summary>
			/// Returns a new, empty expression that is not compiled.
			/// </summary>
			public override object xg()
			{
				object result = new TEDBCompiledExpr();
				return result;
			}
			/// <summary>
			/// Expressions owned by a catalog object are built through this overload. A plain
			/// compiled expression has no owner, so it is built as by xg().
			/// </summary>
			public virtual object xg(TEDBConfigObject ParentObject)
			{
				return xg();
			}
		}
		public override void Assign(TEDBExpr FromExpr, [DefaultParameterValue(true)] bool CopyReferences)
		{
			// The base part is copied first.
			base.Assign(FromExpr, CopyReferences);
			if (FromExpr is TEDBCompiledExpr)
			{
				if (CopyReferences)
				{
					FCompiled = ((FromExpr as TEDBCompiledExpr)).FCompiled;
				}
				else
				{
					// Without copied references the text is copied but the copy counts as not
					// compiled.
					FCompiled = false;
				}
				FExpression = ((FromExpr as TEDBCompiledExpr)).FExpression;
				FExpressionLength = ((FromExpr as TEDBCompiledExpr)).FExpressionLength;
			}
		}
		public override bool Compare(TEDBExpr ExprToCompare)
		{
			// Compares the texts after trimming trailing spaces and then line breaks.
			// ExprToCompare is expected to be a TEDBCompiledExpr.
			bool result = edbstring.SameString(edbstring.RTrimString(edbstring.RTrimString(FExpression, ' '), "\r\n"), edbstring.RTrimString(edbstring.RTrimString((ExprToCompare as TEDBCompiledExpr).FExpression, ' '), "\r\n"));
			return result;
		}
		public override void Save(TEDBMemoryStream Stream)
		{
			// Only the text is stored; the compiled tree is not written.
			Stream.WriteString(FExpression, 0, false, 0);
		}
		public override void Load(TEDBMemoryStream Stream)
		{
			string ValueString = default;
			Stream.ReadString(ref ValueString, false, 0);
			if (String.CompareOrdinal(ValueString ?? "", FExpression ?? "") != 0)
			{
				FExpression = ValueString;
				FExpressionLength = FExpression?.Length ?? 0;
				Compiled = false;
			}
		}
		public virtual string Build([DefaultParameterValue(null)] TEDBExprToken Token, [DefaultParameterValue(false)] bool Plan, [DefaultParameterValue(false)] bool PlanCosts, [DefaultParameterValue(false)] bool ShowParameterValues)
		{
			// The base version produces no text.
			string result = "";
			return result;
		}
		public void Compile()
		{
			Compiled = true;
		}
		public void Decompile()
		{
			Compiled = false;
		}
		/// <summary>
		/// Does nothing unless compiled. RemoveNots may return a new root, so FTokens is replaced
		/// with its result.
		/// </summary>
		public void Normalize(bool CaseInsensitiveMatch, bool NoPartialMatch)
		{
			if (FCompiled)
			{
				NormalizeNextToken(FTokens, CaseInsensitiveMatch, NoPartialMatch);
				FTokens = edbexpr.RemoveNots(FTokens, false);
			}
		}
		public void SetupLinkedColumns(TEDBExprToken TargetTableToken)
		{
			if (FCompiled)
			{
				SetupLinkedColumnsForNextToken(TargetTableToken, FTokens);
			}
		}
		/// <summary>
		/// Runs only when compiled. Types are stamped, then AND chains are reordered. The types are
		/// stamped again if the shape changed, because the merged values on AND nodes describe the
		/// old shape. Child demotion by RewriteScans runs last.
		/// </summary>
		public virtual void Optimize()
		{
			if (FCompiled)
			{
				SetOptimizeType(FTokens);
				if (Rewrite(FTokens))
				{
					SetOptimizeType(FTokens);
				}
				RewriteScans(FTokens);
			}
		}
		public override void Clear()
		{
			// Only owned tokens are unbound, and this happens before the base Clear.
			if (OwnsTokens && Tokens != null)
			{
				UnbindNextToken(Tokens);
			}
			base.Clear();
		}
		public virtual void Unlock()
		{
		}
		public void RenameSymbols(TEDBTokenType SymbolType, [In] string OldName, [In] string NewName)
		{
			// Setting Compiled first makes sure a tree exists to walk. This parses if needed and
			// can throw.
			Compiled = true;
			// Starts at 0 because no replacement has moved the text yet.
			int SymbolOffset = 0;
			RenameNextSymbol(FTokens, SymbolType, ref SymbolOffset, OldName, NewName);
		}
		static TEDBCompiledExpr()
		{
			// Forces the static constructor of edbexpr to run, since the tree walks above call its
			// helpers.
			RuntimeHelpers.RunClassConstructor(typeof(edbexpr).TypeHandle);
		}
	}
}
