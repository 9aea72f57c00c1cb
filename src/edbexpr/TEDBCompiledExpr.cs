/*
 * Holds the text of an expression, builds a token tree from it through overridable hooks, and
 * reshapes that tree for evaluation. Setting Expression runs ExpressionChanged, which drops the
 * compiled state. Setting Compiled to true runs Parse, Validate and ExpressionCompiled, keeping
 * the tree in FTokens or reverting on failure. Once compiled, callers can run Normalize,
 * SetupLinkedColumns and then Optimize, which assigns scan types and costs, reorders AND branches
 * and may downgrade costly AND branches to row scans. Most virtual hooks here are empty or return
 * null, zero or false, for subclasses to supply catalog and cost data.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace edbexpr
{
	/// <summary>
	/// Class implementing a compiled expression
	/// </summary>
	[Borland.Delphi.TUnitName("edbexpr")]
	public class TEDBCompiledExpr : edbexpr.TEDBExpr
	{
		// Private Declarations 
		/// <summary>
		/// The internal expression of the "compiled expression"
		/// </summary>
		internal string FExpression;

		/// <summary>
		/// The internal length  of the expression
		/// </summary>
		internal int FExpressionLength;

		/// <summary>
		/// Whether or not the expression has been compiled. Read and written by the "Compiled" property.
		/// </summary>
		internal bool FCompiled;

		/// <summary>
		/// Set while compiling
		/// </summary>
		internal bool FCompiling;

		/// <summary>
		/// Whether or not cost optimization is used
		/// </summary>
		internal bool FCostOptimization;

		/// <summary>
		/// Delimiter for line terminator
		/// </summary>
		internal char FLineTerm;

		/// <summary>
		/// Line number reported for errors, if set
		/// </summary>
		internal int FStartLine;

		/// <summary>
		/// Column number reported for errors, if set
		/// </summary>
		internal int FStartColumn;

		internal void SetExpression([System.Runtime.InteropServices.In]string Value)
		{
			// Only when akv returns nonzero for the new and old text are the text, its cached
			// length and the compiled state touched, so assigning the same text again keeps an
			// existing token tree.
			if (Borland.Delphi.Units.System.akv(Value, this.FExpression) != 0)
			{
				this.FExpression = Value;
				// A null value gives a length of zero rather than throwing.
				this.FExpressionLength = this.FExpression?.Length ?? 0;
				// The base ExpressionChanged sets Compiled to false, so new text always discards
				// the old tree.
				this.ExpressionChanged();
			}
		}

		internal void SetCompiled(bool Value)
		{
			if (! this.FCompiling)
			{
				this.FCompiling = true;
				try
				{
					// Asking for the state already held does nothing, so Compile on a compiled
					// expression keeps its tree; Recompile forces a rebuild by going false first.
					if (Value != this.FCompiled)
					{
						this.Clear();
						if (Value)
						{
							//{ attempt to parse the expression }
							this.FTokens = this.Parse();
							try
							{
								//{ check expression for ambiguous columns and undefined functions }
								this.Validate();
								// ExpressionCompiled runs only after Validate succeeds, so
								// subclasses see a fully checked tree there.
								this.ExpressionCompiled();
							}
							catch (System.Exception E)
							{
								// The caught exception, unwrapped from RuntimeWrappedException
								// when needed, is stored in ahy before the tree is cleared and the
								// original exception is rethrown.
								Borland.Delphi.Units.System.ahy = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
								//{ revert back to non-compiled state }
								this.Clear();
								throw;
							}
						}
						// Reached only on success. On failure FCompiled keeps its old value, which
						// is false here because Value differed from it.
						this.FCompiled = Value;
					}
				}
				finally
				{
					// Reset in finally so that a failed compile does not leave later calls
					// blocked.
					this.FCompiling = false;
				}
			}
		}

		/// <summary>
		/// Recurses through the tree. It rewrites comparisons in which exactly one side contains
		/// columns, and it sets IgnoreCase on column sides when CaseInsensitiveMatch is true; an
		/// IgnoreCase that is already true is never cleared.
		/// </summary>
		internal void NormalizeNextToken(edbexpr.TEDBExprToken Token, bool CaseInsensitiveMatch, bool NoPartialMatch)
		{
			int PrefixLength;
			string Pattern;
			edbexpr.TEDBExprToken NullToken;
			bool Comparison;
			switch (Token.TokenType)
			{
				case edbexpr.TEDBTokenType.ttBINARY:
					// Only these six operators are treated as comparisons; AND, OR and any other
					// binary operator fall to the recursive branch below.
					Comparison = Token.TokenOperator == edbexpr.TEDBTokenOperator.toEQ || Token.TokenOperator == edbexpr.TEDBTokenOperator.toLT || Token.TokenOperator == edbexpr.TEDBTokenOperator.toGT || Token.TokenOperator == edbexpr.TEDBTokenOperator.toEQLT || Token.TokenOperator == edbexpr.TEDBTokenOperator.toEQGT || Token.TokenOperator == edbexpr.TEDBTokenOperator.toNE;
					//{ normalize IGNORECASE comparisons }
					//{ normalize "FIELD = 'STR1'" and "'STR1' = FIELD" }
					//{ normalize String Constant pattern comparision }
					if (Comparison && (edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken) && (! edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken)) || edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken) && (! edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken))))
					{
						// When the columns are on the right, the operator is reversed so the code
						// below can treat RightToken as the column-free side.
						if (! edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken) && edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken))
						{
							edbexpr.Units.edbexpr.ReverseBinaryTokenOperator(Token);
						}
						if (Token.RightToken.TokenType == edbexpr.TEDBTokenType.ttCONST)
						{
							if (Token.TokenOperator == edbexpr.TEDBTokenOperator.toEQ || Token.TokenOperator == edbexpr.TEDBTokenOperator.toNE)
							{
								// Only constants whose DataType is 1 get case and wildcard
								// handling; other constants keep the comparison as written.
								if (Token.RightToken.DataType == 1)
								{
									//{ normalize LEFT side }
									if (! Token.LeftToken.IgnoreCase)
									{
										Token.LeftToken.IgnoreCase = CaseInsensitiveMatch;
									}
									//{ check for partial index scan }
									if (Token.PartialLength == 0 && (! NoPartialMatch) && edbstring.Units.edbstring.EndsWithWildCard(Token.RightToken.TokenConstant, '*', '\0'))
									{
										Pattern = Token.RightToken.TokenConstant;
										// Pattern is passed by ref, and PrefixLength is the value
										// used below to cut the constant.
										PrefixLength = edbstring.Units.edbstring.GetEndingWildCardLength(ref Pattern, '*', '\0');
										// A prefix length of zero means nothing comes before the
										// wildcard, so the test matches any non-null value. The
										// comparison becomes an IS NOT NULL test (IS NULL for a
										// not-equal test), which can still be optimized into an
										// index scan.
										if (PrefixLength == 0)
										{
											//{ turn to "FIELD IS NOT NULL" or "FIELD IS NULL" so partial matches can be optimized into index scans }
											Token.TokenType = edbexpr.TEDBTokenType.ttEXTBINARY;
											Token.TokenOperator = Token.TokenOperator == edbexpr.TEDBTokenOperator.toNE ? edbexpr.TEDBTokenOperator.toISNULL : edbexpr.TEDBTokenOperator.toISNOTNULL;
											// The right constant token is reused as the second
											// argument and rewritten into a NULL constant, so no
											// new token is created.
											Token.NumArguments = 2;
											Token.ArgumentTokens[0] = Token.LeftToken;
											Token.ArgumentTokens[1] = Token.RightToken;
											// Both sides are cleared because an extended binary
											// token holds its operands in ArgumentTokens.
											Token.LeftToken = null;
											Token.RightToken = null;
											NullToken = Token.ArgumentTokens[1];
											NullToken.TokenType = edbexpr.TEDBTokenType.ttCONST;
											NullToken.DataType = 0;
											NullToken.TokenConstant = "NULL";
										}
										else
										{
											// For example, a PrefixLength of 3 stores 3 in
											// PartialLength, and the constant becomes alh of
											// Pattern from position 1 for 3 characters.
											Token.PartialLength = PrefixLength;
											Token.RightToken.TokenConstant = Borland.Delphi.Units.System.alh(Pattern, 1, PrefixLength);
										}
									}
								}
							}
						}
					}
					else
					{
						//{ evaluate AND or OR clauses }
						this.NormalizeNextToken(Token.LeftToken, CaseInsensitiveMatch, NoPartialMatch);
						// This branch also covers comparisons with columns on both sides or on
						// neither side; their operands are normalized but the comparison itself is
						// left alone.
						this.NormalizeNextToken(Token.RightToken, CaseInsensitiveMatch, NoPartialMatch);
					}
					break;
				case edbexpr.TEDBTokenType.ttEXTBINARY:
					if (! Token.ArgumentTokens[0].IgnoreCase)
					{
						// Only the first argument, the tested operand, takes the case setting;
						// every argument is still visited by the loop below.
						Token.ArgumentTokens[0].IgnoreCase = CaseInsensitiveMatch;
					}
					for (int i = 0; i < Token.NumArguments; i++)
					{
						this.NormalizeNextToken(Token.ArgumentTokens[i], CaseInsensitiveMatch, NoPartialMatch);
					}
					break;
				case edbexpr.TEDBTokenType.ttFUNCREF:
					for (int i = 0; i < Token.NumArguments; i++)
					{
						this.NormalizeNextToken(Token.ArgumentTokens[i], CaseInsensitiveMatch, NoPartialMatch);
					}
					break;
				case edbexpr.TEDBTokenType.ttUNARY:
					this.NormalizeNextToken(Token.LeftToken, CaseInsensitiveMatch, NoPartialMatch);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Marks each column reference by where its source is. A source other than TargetTableToken
		/// gives ttLINKEDCOLUMNREF, and a matching or missing source gives ttCOLUMNREF, so repeated
		/// calls with different targets reclassify columns both ways.
		/// </summary>
		internal void SetupLinkedColumnsForNextToken(edbexpr.TEDBExprToken TargetTableToken, edbexpr.TEDBExprToken Token)
		{
			//{ set Token.TokenType to ttLINKEDCOLUMNREF for columns defined in other tables (linked columns) }
			//{ set Token.TokenType back to ttCOLUMNREF for columns defined in the target table }
			switch (Token.TokenType)
			{
				case edbexpr.TEDBTokenType.ttBINARY:
					this.SetupLinkedColumnsForNextToken(TargetTableToken, Token.LeftToken);
					this.SetupLinkedColumnsForNextToken(TargetTableToken, Token.RightToken);
					break;
				case edbexpr.TEDBTokenType.ttCOLUMNREF:
					// A column with no source, or a call with no target table, stays an ordinary
					// column reference.
					if (Token.SourceToken != null && TargetTableToken != null && (! object.Equals((object) Token.SourceToken, (object) TargetTableToken)))
					{
						Token.TokenType = edbexpr.TEDBTokenType.ttLINKEDCOLUMNREF;
					}
					break;
				case edbexpr.TEDBTokenType.ttEXTBINARY:
				case edbexpr.TEDBTokenType.ttFUNCREF:
					for (int i = 0; i < Token.NumArguments; i++)
					{
						this.SetupLinkedColumnsForNextToken(TargetTableToken, Token.ArgumentTokens[i]);
					}
					break;
				case edbexpr.TEDBTokenType.ttUNARY:
					this.SetupLinkedColumnsForNextToken(TargetTableToken, Token.LeftToken);
					break;
				case edbexpr.TEDBTokenType.ttLINKEDCOLUMNREF:
					// This is the exact opposite of the test above, so a linked column becomes
					// plain again unless it points at a different, non-null table.
					if (Token.SourceToken == null || TargetTableToken == null || (Token.SourceToken != null && TargetTableToken != null && object.Equals((object) Token.SourceToken, (object) TargetTableToken)))
					{
						Token.TokenType = edbexpr.TEDBTokenType.ttCOLUMNREF;
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Assigns each token an optimize type, and with cost optimization a row count and cost,
		/// working bottom-up for AND and OR. Any token whose shape matches no case below keeps the
		/// row-scan default.
		/// </summary>
		internal void SetOptimizeType(edbexpr.TEDBExprToken Token)
		{
			//{ by default, set scan type to a table scan }
			Token.OptimizeType = edbexpr.TEDBOptimizeType.otRowScan;
			if (this.FCostOptimization)
			{
				Token.OptimizeCount = this.GetRowCount();
				// Multiplied as long so that large tables do not overflow int; for example a row
				// size of 200 and 50,000 rows give a cost of 10,000,000. The base GetRowSize and
				// GetRowCount return 0, so the cost is 0 unless a subclass overrides them.
				Token.OptimizeCost = (long) this.GetRowSize() * (long) Token.OptimizeCount;
			}

			if (!edbexpr.Units.edbexpr.ContainsColumns(Token))
			{
				// Column-free subtrees go straight to SetOptimization; the base version resets
				// them to a row scan with zero count and cost.
				this.SetOptimization(Token, this.FCostOptimization);
			}
			else
			{
				switch (Token.TokenType)
				{
					case edbexpr.TEDBTokenType.ttBINARY:
						switch (Token.TokenOperator)
						{
							case edbexpr.TEDBTokenOperator.toAND:
							case edbexpr.TEDBTokenOperator.toOR:
								//{ set scan type to AND or OR... }
								this.SetOptimizeType(Token.LeftToken);
								this.SetOptimizeType(Token.RightToken);
								if (Token.TokenOperator == edbexpr.TEDBTokenOperator.toAND)
								{
									Token.OptimizeType = edbexpr.Units.edbexpr.EvaluateAndOptimizeTypes(Token.LeftToken.OptimizeType, Token.RightToken.OptimizeType);
									if (this.FCostOptimization)
									{
										// AND keeps the smaller count and cost of its branches;
										// for example branch costs of 400 and 9,000 give 400.
										Token.OptimizeCount = edbmath.Units.edbmath.Min((int) (Token.LeftToken.OptimizeCount), (int) (Token.RightToken.OptimizeCount));
										Token.OptimizeCost = edbmath.Units.edbmath.Min((long) (Token.LeftToken.OptimizeCost), (long) (Token.RightToken.OptimizeCost));
									}
								}
								else
								{
									// The OR rule is told whether each branch is a CONTAINS or NOT
									// CONTAINS test.
									Token.OptimizeType = edbexpr.Units.edbexpr.EvaluateOrOptimizeTypes(Token.LeftToken.OptimizeType, (Token.LeftToken.TokenOperator == edbexpr.TEDBTokenOperator.toCONTAINS || Token.LeftToken.TokenOperator == edbexpr.TEDBTokenOperator.toNOTCONTAINS), Token.RightToken.OptimizeType, (Token.RightToken.TokenOperator == edbexpr.TEDBTokenOperator.toCONTAINS || Token.RightToken.TokenOperator == edbexpr.TEDBTokenOperator.toNOTCONTAINS));
									if (this.FCostOptimization)
									{
										// OR keeps the larger count and cost; with the same 400
										// and 9,000 it gives 9,000.
										Token.OptimizeCount = edbmath.Units.edbmath.Max((int) (Token.LeftToken.OptimizeCount), (int) (Token.RightToken.OptimizeCount));
										Token.OptimizeCost = edbmath.Units.edbmath.Max((long) (Token.LeftToken.OptimizeCost), (long) (Token.RightToken.OptimizeCost));
									}
								}
								break;
							case edbexpr.TEDBTokenOperator.toEQ:
							case edbexpr.TEDBTokenOperator.toLT:
							case edbexpr.TEDBTokenOperator.toGT:
							case edbexpr.TEDBTokenOperator.toEQLT:
							case edbexpr.TEDBTokenOperator.toEQGT:
							case edbexpr.TEDBTokenOperator.toNE:
								//{ set scan type for FIELD = ... or a Row Expression (e.g. "= 5") on the right side only }
								if (Token.LeftToken.TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF && (! edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken)))
								{
									this.SetOptimization(Token, this.FCostOptimization);
								}
								break;
							default:
								break;
						}
						break;
					case edbexpr.TEDBTokenType.ttEXTBINARY:
						switch (Token.TokenOperator)
						{
							case edbexpr.TEDBTokenOperator.toISNOTNULL:
							case edbexpr.TEDBTokenOperator.toISNULL:
								//{ set scan type for FIELD IS NOT NULL }
								if (Token.ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF)
								{
									this.SetOptimization(Token, this.FCostOptimization);
								}
								break;
							case edbexpr.TEDBTokenOperator.toLIKE:
							case edbexpr.TEDBTokenOperator.toNOTLIKE:
								//{ set scan type for FIELD LIKE ... or a Row Expression (e.g. "LIKE 'Tom%'") on the right side only }
								if (Token.ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF && (! edbexpr.Units.edbexpr.ContainsColumns(Token.ArgumentTokens[1])))
								{
									this.SetOptimization(Token, this.FCostOptimization);
								}
								break;
							case edbexpr.TEDBTokenOperator.toBETWEEN:
							case edbexpr.TEDBTokenOperator.toNOTBETWEEN:
								//{ set scan type for FIELD BETWEEN ... or a Row Expression (e.g. "BETWEEN 'Abc' AND 'Azz'") on the right side only }
								if (Token.ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF && (! edbexpr.Units.edbexpr.ContainsColumns(Token.ArgumentTokens[1])) && (! edbexpr.Units.edbexpr.ContainsColumns(Token.ArgumentTokens[2])))
								{
									this.SetOptimization(Token, this.FCostOptimization);
								}
								break;
							case edbexpr.TEDBTokenOperator.toIN:
							case edbexpr.TEDBTokenOperator.toNOTIN:
								//{ set scan type for FIELD IN ... or a Row Expression (e.g. "IN (value1, value2, ...)") on the right side only }
								if (Token.ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF)
								{
									bool match = true;
									// Argument 0 is the tested column; every list value from index
									// 1 on must be column-free, and a single column in the list
									// keeps the row-scan default.
									for (int i = 1; i < Token.NumArguments; i++)
									{
										if (edbexpr.Units.edbexpr.ContainsColumns(Token.ArgumentTokens[i]))
										{
											match = false;
											break;
										}
									}
									if (match)
									{
										this.SetOptimization(Token, this.FCostOptimization);
									}
								}
								break;
							case edbexpr.TEDBTokenOperator.toCONTAINS:
							case edbexpr.TEDBTokenOperator.toNOTCONTAINS:
								//{ set scan type for FIELD CONTAINS ... or a Row Expression (e.g. "CONTAINS 'this is a test'") on the right side only }
								if (Token.ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF && (! edbexpr.Units.edbexpr.ContainsColumns(Token.ArgumentTokens[1])))
								{
									this.SetOptimization(Token, this.FCostOptimization);
								}
								break;
							default:
								break;
						}
						break;
					case edbexpr.TEDBTokenType.ttFUNCREF:
						// Function and unary tokens that contain columns are always handed to
						// SetOptimization, whatever their shape.
						this.SetOptimization(Token, this.FCostOptimization);
						break;
					case edbexpr.TEDBTokenType.ttUNARY:
						this.SetOptimization(Token, this.FCostOptimization);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Reorders the operands under each AND node, comparing the cheapest non-AND leaf found on
		/// each side, and returns true when anything was changed so that Optimize recalculates scan
		/// types.
		/// </summary>
		internal bool Rewrite(edbexpr.TEDBExprToken Token)
		{
			bool result = false;
			// Each call restarts at level 1, so Level values are depths below the node being
			// rewritten, not below the root.
			Token.Level = 1;

			if (Token.TokenType == edbexpr.TEDBTokenType.ttBINARY && Token.TokenOperator == edbexpr.TEDBTokenOperator.toAND)
			{
				//{ Set level for subtokens held under Token parse tree }
				Token.LeftToken.Level = Token.Level + 1;
				Token.RightToken.Level = Token.Level + 1;

				//{ Get the tokens with the least cost on the left and right side }
				var LeftToken = this.GetSmallestCost(Token.LeftToken);
				var RightToken = this.GetSmallestCost(Token.RightToken);

				//{ Compare costs and determine if left and right tokens should be moved }
				var CostToken = this.CompareCosts(LeftToken, RightToken);
				// When the left leaf wins, tokens are only moved if it sits deeper than the right
				// leaf; a left leaf at the same or a shallower depth is already in place.
				if (object.Equals((object) CostToken, (object) LeftToken))
				{
					if (LeftToken.Level > RightToken.Level)
					{
						edbexpr.Units.edbexpr.SwitchTokens(LeftToken, RightToken);
						edbexpr.Units.edbexpr.ReverseBinaryTokens(Token);
						result = true;
					}
				}
				else if (object.Equals((object) CostToken, (object) RightToken))
				{
					// When the right leaf wins, the result is true in both branches, since either
					// the two leaves are switched or the node's operands are reversed.
					result = true;
					if (RightToken.Level > LeftToken.Level)
					{
						edbexpr.Units.edbexpr.SwitchTokens(LeftToken, RightToken);
					}
					else
					{
						edbexpr.Units.edbexpr.ReverseBinaryTokens(Token);
					}
				}
				// Children are rewritten after this node, so they see the order that was just
				// chosen.
				var NodeUp = this.Rewrite(Token.LeftToken);
				var NodeDown = this.Rewrite(Token.RightToken);
				if (!result)
				{
					result = NodeUp || NodeDown;
				}
			}
			return result;
		}

		/// <summary>
		/// Descends only through AND nodes, setting child levels as it goes, and returns the leaf
		/// that CompareCosts picks; a token that is not an AND is returned as it is.
		/// </summary>
		internal TEDBExprToken GetSmallestCost(TEDBExprToken Token)
		{
			if (Token.TokenType == TEDBTokenType.ttBINARY && Token.TokenOperator == TEDBTokenOperator.toAND)
			{
				//{ Set level for subtokens held under Token parse tree }
				Token.LeftToken.Level = Token.Level + 1;
				Token.RightToken.Level = Token.Level + 1;
				var LeftToken = this.GetSmallestCost(Token.LeftToken);
				var RightToken = this.GetSmallestCost(Token.RightToken);
				return this.CompareCosts(LeftToken, RightToken);
			}
			else
			{
				return Token;
			}
		}

		/// <summary>
		/// Picks the preferred of two tokens. When costs are used and differ, the lower cost wins;
		/// for example costs of 1,000 and 300 pick the right token. Otherwise the scan types
		/// decide, and the left token wins every tie.
		/// </summary>
		internal TEDBExprToken CompareCosts(edbexpr.TEDBExprToken LeftToken, edbexpr.TEDBExprToken RightToken)
		{
			edbexpr.TEDBExprToken result;

			//{ Use cost optimization algorithm when active }
			if (this.FCostOptimization && LeftToken.OptimizeCost != RightToken.OptimizeCost)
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
			else
			{
				//{ To prevent losing an optimized scan, prefer an index scan on the right over a row scan on the left }
				if (LeftToken.OptimizeType == edbexpr.TEDBOptimizeType.otRowScan && (RightToken.OptimizeType == edbexpr.TEDBOptimizeType.otIndexScan || RightToken.OptimizeType == edbexpr.TEDBOptimizeType.otRowIndexScan))
				{
					//{ Switch RightToken to LeftToken }
					result = RightToken;
				}
				else if (LeftToken.OptimizeType == edbexpr.TEDBOptimizeType.otRowIndexScan && RightToken.OptimizeType == edbexpr.TEDBOptimizeType.otIndexScan)
				{
					//{ Switch RightToken to LeftToken }
					result = RightToken;
				}
				else
				{
					result = LeftToken;
				}
			}
			return result;
		}

		/// <summary>
		/// Works bottom-up through AND and OR. Under an AND with cost optimization, it turns the
		/// dearer branch into a row scan when scanning the rows found by the cheaper branch costs
		/// less than the dearer branch's own cost.
		/// </summary>
		internal void RewriteScans(edbexpr.TEDBExprToken Token)
		{
			if (edbexpr.Units.edbexpr.ContainsColumns(Token))
			{
				if (Token.TokenType == edbexpr.TEDBTokenType.ttBINARY && (Token.TokenOperator == edbexpr.TEDBTokenOperator.toAND || Token.TokenOperator == edbexpr.TEDBTokenOperator.toOR))
				{
					this.RewriteScans(Token.LeftToken);
					this.RewriteScans(Token.RightToken);

					//{ scan optimization for AND conditions uses cost optimization }
					if (this.FCostOptimization && Token.TokenOperator == edbexpr.TEDBTokenOperator.toAND)
					{
						// Branches that are CONTAINS or NOT CONTAINS tests are never downgraded.
						if (Token.LeftToken.TokenOperator != edbexpr.TEDBTokenOperator.toCONTAINS && Token.LeftToken.TokenOperator != edbexpr.TEDBTokenOperator.toNOTCONTAINS && Token.RightToken.TokenOperator != edbexpr.TEDBTokenOperator.toCONTAINS && Token.RightToken.TokenOperator != edbexpr.TEDBTokenOperator.toNOTCONTAINS)
						{
							if (Token.LeftToken.OptimizeCost < Token.RightToken.OptimizeCost)
							{
								// For example, a left branch with cost 500 and count 10, a row
								// size of 20 and a right cost of 4,000: 10 × 20 = 200 is below
								// 4,000, so the right branch becomes a row scan with count 10 and
								// cost 200, and the AND gets count 10 and cost 700.
								if ((long) Token.LeftToken.OptimizeCount * (long) this.GetRowSize() < Token.RightToken.OptimizeCost)
								{
									Token.RightToken.OptimizeType = edbexpr.TEDBOptimizeType.otRowScan;
									Token.RightToken.OptimizeCount = Token.LeftToken.OptimizeCount;
									Token.RightToken.OptimizeCost = (long) Token.RightToken.OptimizeCount * (long) this.GetRowSize();
									Token.OptimizeCount = Token.LeftToken.OptimizeCount;
									Token.OptimizeCost = Token.LeftToken.OptimizeCost + Token.RightToken.OptimizeCost;
									Token.OptimizeType = edbexpr.Units.edbexpr.EvaluateAndOptimizeTypes(Token.LeftToken.OptimizeType, Token.RightToken.OptimizeType);
								}
							}
							else
							{
								// Equal branch costs change nothing.
								if (Token.LeftToken.OptimizeCost > Token.RightToken.OptimizeCost)
								{
									if ((long) Token.RightToken.OptimizeCount * (long) this.GetRowSize() < Token.LeftToken.OptimizeCost)
									{
										Token.LeftToken.OptimizeType = edbexpr.TEDBOptimizeType.otRowScan;
										Token.LeftToken.OptimizeCount = Token.RightToken.OptimizeCount;
										Token.LeftToken.OptimizeCost = (long) Token.RightToken.OptimizeCount * (long) this.GetRowSize();
										Token.OptimizeCount = Token.RightToken.OptimizeCount;
										Token.OptimizeCost = Token.LeftToken.OptimizeCost + Token.RightToken.OptimizeCost;
										Token.OptimizeType = edbexpr.Units.edbexpr.EvaluateAndOptimizeTypes(Token.LeftToken.OptimizeType, Token.RightToken.OptimizeType);
										// In the mirrored case the operands are also reversed,
										// which the left-cheaper case above does not do.
										edbexpr.Units.edbexpr.ReverseBinaryTokens(Token);
									}
								}
							}
						}
					}
				}
			}
		}

		internal string GetPlan()
		{
			// Builds the plan text from the current tree with CR LF between lines and passes the
			// cost flag, so Plan reflects whatever Normalize and Optimize have already done.
			string tempString2 = edbexpr.Units.edbexpr.BuildLiteral(this.FTokens, "\r\n", true, this.FCostOptimization, true);
			return tempString2;
		}

		internal int GetLine(int CurLine)
		{
			int result;
			if (this.FStartLine != 0)
			{
				result = this.FStartLine;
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
			if (this.FStartColumn != 0)
			{
				// Same rule as GetLine: a nonzero StartColumn replaces every reported column.
				result = this.FStartColumn;
			}
			else
			{
				result = CurCol;
			}
			return result;
		}

		// Protected Declarations 
		protected internal override void ExpressionError([System.Runtime.InteropServices.In]string Msg, int Line, int Col)
		{
			// Never returns: it always throws EEDBException with code 700, a message holding
			// TypeName, the line, the column and Msg, and the same line and column.
			int ErrCode;
			string ErrString;
			string[] ErrParams = new string[4];

			ErrCode = 700;
			ErrString = "An error was found in the %s at line %s and column %s (%s)";
			ErrParams = new string[] {this.TypeName, edbstring.Units.edbstring.IntToString(this.GetLine(Line)), edbstring.Units.edbstring.IntToString(this.GetCol(Col)), Msg};
			throw new edberror.EEDBException(ErrCode, edbstring.Units.edbstring.FormatString(ErrString, ErrParams), this.GetLine(Line), this.GetCol(Col));
		}

		protected internal override void SetTokens(edbexpr.TEDBExprToken TokensToSet)
		{
			base.SetTokens(TokensToSet);
			// A non-null tree marks the expression compiled without calling Parse, Validate or
			// ExpressionCompiled.
			if (TokensToSet != null)
			{
				this.FCompiled = true;
			}
			else
			{
				//{ TokenList to set to nil implies the expression is no longer compiled }
				this.FCompiled = false;
				// Clearing the tree also clears the text and its length, unlike
				// SetCompiled(false), which keeps the text.
				this.FExpression = "";
				this.FExpressionLength = 0;
			}
		}

		protected internal virtual edbexpr.TEDBExprToken Parse()
		{
			// The base parser yields no tree, so compiling this class on its own leaves FTokens
			// null while FCompiled becomes true.
			return null;
		}

		protected internal virtual void Validate()
		{
			
		}

		protected internal virtual void Unlock()
		{
			
		}

		protected internal virtual string DefaultSchemaName()
		{
			string tempString1 = null;

			return tempString1;
		}

		protected internal virtual string DefaultTableName()
		{
			string tempString1 = null;

			return tempString1;
		}

		protected internal virtual void UseDatabase([System.Runtime.InteropServices.In]string DatabaseName)
		{
			
		}

		protected internal virtual void UnlockDatabase([System.Runtime.InteropServices.In]string DatabaseName)
		{
			
		}

		protected internal virtual void OpenCatalogForDatabase(edbexpr.TEDBExprToken Token)
		{
			
		}

		protected internal virtual void CloseCatalogForDatabase(edbexpr.TEDBExprToken Token)
		{
			
		}

		protected internal virtual void ExpandAllSelectColumns(edbexpr.TEDBExprToken QueryToken, edbexpr.TEDBExprToken TableToken, edbexpr.TEDBExprToken Token, ref int InsertPos)
		{
			
		}

		protected internal virtual void ExpandAllInsertColumns(edbexpr.TEDBExprToken TableToken, edbexpr.TEDBExprToken SetsToken)
		{
			
		}

		protected internal virtual void BeginReadTokenCatalog(edbexpr.TEDBExprToken Token)
		{
			
		}

		protected internal virtual void EndReadTokenCatalog(edbexpr.TEDBExprToken Token)
		{
			
		}

		protected internal virtual edbexpr.TEDBExprToken GetFunctionParamToken([System.Runtime.InteropServices.In]string FunctionName, int ParamNumber)
		{
			edbexpr.TEDBExprToken tempValue1 = null;

			return tempValue1;
		}

		protected internal virtual edbexpr.TEDBExprToken GetProcedureParamToken([System.Runtime.InteropServices.In]string ProcedureName, int ParamNumber)
		{
			edbexpr.TEDBExprToken tempValue1 = null;

			return tempValue1;
		}

		protected internal virtual bool ColumnExists(edbexpr.TEDBExprToken ParentToken, edbexpr.TEDBExprToken Token)
		{
			bool result = false;

			return result;
		}

		protected internal virtual void BindReference(edbexpr.TEDBExprToken Token, edbexpr.TEDBTokenType Expected)
		{
			
		}

		protected internal virtual bool TextIndexExists(edbexpr.TEDBExprToken Token)
		{
			bool result = false;

			return result;
		}

		protected internal virtual void CheckForRowColumn(edbexpr.TEDBExprToken Token)
		{
			// The base version always clears the token's operator to toNONE.
			Token.TokenOperator = edbexpr.TEDBTokenOperator.toNONE;
		}

		protected internal virtual void ColumnFound(edbexpr.TEDBExprToken Token)
		{
			
		}

		protected internal virtual void FunctionFound(edbexpr.TEDBExprToken Token)
		{
			
		}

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

		protected internal virtual void SetOptimization(edbexpr.TEDBExprToken Token, bool CalculateCost)
		{
			// Base behaviour ignores CalculateCost and always reports a row scan with zero count
			// and cost.
			Token.OptimizeType = edbexpr.TEDBOptimizeType.otRowScan;
			Token.OptimizeCount = 0;
			Token.OptimizeCost = 0L;
		}

		protected internal virtual void ExpressionChanged()
		{
			// Goes through the Compiled property, so the FCompiling guard applies and a change
			// that arrives during a compile is ignored.
			this.Compiled = false;
		}

		protected internal virtual void ExpressionCompiled()
		{
			
		}

		public TEDBCompiledExpr()
		{
			// Semicolon is the default line terminator until LineTerm is set.
			this.FLineTerm = ';';
		}

		// Public Declarations 
		[System.ComponentModel.Browsable(false)]
		public bool Compiled
		{
			get
			{
				bool result = this.FCompiled;

				return result;
			}
			set
			{
				// Setting true parses and validates; setting false clears the tree; either may
				// throw from the hooks.
				this.SetCompiled(value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string Expression
		{
			get
			{
				string result = this.FExpression;

				return result;
			}
			[param: System.Runtime.InteropServices.In]
			set
			{
				this.SetExpression(value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int ExpressionLength
		{
			get
			{
				// Kept in step with the text by SetExpression, SetTokens, Assign and Load; it is
				// never set directly from outside.
				int result = this.FExpressionLength;

				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool CostOptimization
		{
			get
			{
				bool result = this.FCostOptimization;

				return result;
			}
			set
			{
				// Read by SetOptimizeType, CompareCosts, RewriteScans and GetPlan, so change it
				// before calling Optimize.
				this.FCostOptimization = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string Plan
		{
			get
			{
				// Rebuilt on every read instead of cached.
				string result = this.GetPlan();

				return result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public char LineTerm
		{
			get
			{
				char result = this.FLineTerm;

				return result;
			}
			set
			{
				this.FLineTerm = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int StartLine
		{
			get
			{
				int result = this.FStartLine;

				return result;
			}
			set
			{
				this.FStartLine = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int StartColumn
		{
			get
			{
				int result = this.FStartColumn;

				return result;
			}
			set
			{
				this.FStartColumn = value;
			}
		}

		public override void Assign(edbexpr.TEDBExpr FromExpr)
		{
			// Of this class's own fields, only FCompiled, FExpression and FExpressionLength are
			// copied.
			base.Assign(FromExpr);
			if (FromExpr is edbexpr.TEDBCompiledExpr)
			{
				this.FCompiled = (FromExpr as edbexpr.TEDBCompiledExpr).FCompiled;
				this.FExpression = (FromExpr as edbexpr.TEDBCompiledExpr).FExpression;
				this.FExpressionLength = (FromExpr as edbexpr.TEDBCompiledExpr).FExpressionLength;
			}
		}

		public override bool Compare(edbexpr.TEDBExpr ExprToCompare)
		{
			bool result = base.Compare(ExprToCompare);

			// A base match is returned as is; otherwise the texts are compared only when at least
			// one side is uncompiled, so two compiled expressions rely on the base result alone.
			if ((! result) && (ExprToCompare is edbexpr.TEDBCompiledExpr))
			{
				if ((!this.FCompiled) || (!(ExprToCompare as edbexpr.TEDBCompiledExpr).FCompiled))
				{
					result = edbstring.Units.edbstring.SameString(this.FExpression, (ExprToCompare as edbexpr.TEDBCompiledExpr).FExpression);
				}
			}

			return result;
		}

		public override void Save(edbcommon.TEDBMemoryStream Stream)
		{
			// Only the expression text is written.
			Stream.WriteString(this.FExpression, 0, false);
		}

		public override void Load(edbcommon.TEDBMemoryStream Stream)
		{
			// The text is set directly, not through SetExpression, so ExpressionChanged does not
			// run and FCompiled is left as it was.
			Stream.ReadString(ref this.FExpression, false);
			this.FExpressionLength = this.FExpression?.Length ?? 0;
		}

		public void Compile()
		{
			// Has no effect if the expression is already compiled.
			this.Compiled = true;
		}

		public void Decompile()
		{
			this.Compiled = false;
		}

		public void Recompile()
		{
			this.Compiled = false;
			// Going through false first forces a fresh parse even when the expression is already
			// compiled.
			this.Compiled = true;
		}

		public void Normalize(bool CaseInsensitiveMatch, bool NoPartialMatch)
		{
			// Does nothing unless compiled. RemoveNots may return a different root, which replaces
			// FTokens.
			if (this.FCompiled)
			{
				this.NormalizeNextToken(this.FTokens, CaseInsensitiveMatch, NoPartialMatch);
				this.FTokens = edbexpr.Units.edbexpr.RemoveNots(this.FTokens, false);
			}
		}

		public void SetupLinkedColumns(edbexpr.TEDBExprToken TargetTableToken)
		{
			// Does nothing unless compiled.
			if (this.FCompiled)
			{
				this.SetupLinkedColumnsForNextToken(TargetTableToken, this.FTokens);
			}
		}

		public virtual void Optimize()
		{
			// Order matters here. Costs come first, Rewrite uses them to reorder AND branches,
			// types and costs are then recomputed because the tree has moved, and RewriteScans
			// uses the final costs. Without a compiled tree nothing happens.
			if (this.FCompiled)
			{
				this.SetOptimizeType(this.FTokens);
				if (this.Rewrite(this.FTokens))
				{
					this.SetOptimizeType(this.FTokens);
				}

				this.RewriteScans(this.FTokens);
			}
		}
		static TEDBCompiledExpr()
		{
			// Forces the class constructor of the edbexpr unit type to run before this class is
			// used.
			RuntimeHelpers.RunClassConstructor(typeof(edbexpr.Units.edbexpr).TypeHandle);
		}
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class et : edbexpr.TEDBExpr.eu
		{
			public static edbexpr.TEDBCompiledExpr.et xf;

			public et()
			{
				this.FInstanceTypeHandle = typeof(edbexpr.TEDBCompiledExpr).TypeHandle;
				this.FClassParent = edbexpr.TEDBExpr.eu.xg;
			}
			static et()
			{
				// xf holds a single et, created once when the type is first used.
				xf = new edbexpr.TEDBCompiledExpr.et();
				RuntimeHelpers.RunClassConstructor(typeof(edbexpr.TEDBCompiledExpr).TypeHandle);
			}
			public override object sp()
			{
				// Each call returns a new TEDBCompiledExpr made with the default constructor.
				object r = new edbexpr.TEDBCompiledExpr();

				return r;
			}
		}
	}
}
