/*
 * Turns a parsed SQL token tree into SQL text by appending to one shared StringBuilder.
 * BuildStatement, BuildExpr and BuildQuery are the entry points. They recurse through the tree:
 * BuildExpr handles operators, parentheses and argument lists, BuildToken writes the keyword,
 * operator or quoted name of a single token, and the BuildQuery* helpers write the SELECT clauses
 * in order. The option fields set how the text looks: parameter values or "?", line breaks or
 * spaces, indentation depth, and optional plan and cost notes after predicates. ExpressionLiteral
 * reads the accumulated text and ClearExpr empties it, so one builder can be reused across calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Text;
using System.Reflection;
namespace Evberel.TelriTia.Data.Engine
{
	using edbcommon = Evberel.TelriTia.Data.Engine.Units.edbcommon;
	using edbexpr = Evberel.TelriTia.Data.Engine.Units.edbexpr;
	using edbstring = Evberel.TelriTia.Data.Engine.Units.edbstring;
	using edbtypefunc = Evberel.TelriTia.Data.Engine.Units.edbtypefunc;
	using Borland.Delphi;

	/// <summary>
	/// Builds SQL text for statements, queries and expressions from TEDBExprToken trees. Output
	/// accumulates in FStringBuilder across calls until ClearExpr resets it. Several build methods
	/// temporarily change FIncludeLineBreaks, FIncludePlan or FIndentationLevel while they recurse.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbexpr")]
	public class TEDBExprBuilder : System.IDisposable
	{
		/// <summary>
		/// Output buffer shared by every Build* method. It is created in the constructor and
		/// released in Dispose.
		/// </summary>
		internal StringBuilder FStringBuilder;
		/// <summary>
		/// When true, dynamic parameter references are written as their current value, formatted
		/// like a constant, instead of "?".
		/// </summary>
		internal bool FIncludeParameterValues;
		/// <summary>
		/// When true, comparison, extended-binary and AND/OR predicates are followed by the
		/// optimizer plan text from BuildTokenPlan, and those predicates are laid out with line
		/// breaks.
		/// </summary>
		internal bool FIncludePlan;
		/// <summary>
		/// Chooses between the plan messages with row/key counts and estimated cost and the shorter
		/// messages that only name the scan.
		/// </summary>
		internal bool FIncludePlanCosts;
		/// <summary>
		/// Depth used by Indent. BuildToken and BuildExpr set it to -1 before writing a subquery,
		/// and it is not restored afterwards.
		/// </summary>
		internal int FIndentationLevel;
		/// <summary>
		/// Chooses whether NewLine writes CR LF or a single space. BuildQuery and BuildExpr save
		/// and restore it around sections that force it off or on.
		/// </summary>
		internal bool FIncludeLineBreaks;
		// IDisposable fields
		protected internal bool Disposed_ = false;



		/// <summary>
		/// Appends three spaces for each value from 0 up to FIndentationLevel inclusive. Level 2
		/// gives three passes and nine spaces, level 0 gives three spaces, and level -1 gives none
		/// because the loop body never runs.
		/// </summary>
		internal void Indent()
		{
			int ci = 0;

			var pas = FIndentationLevel; for (ci = 0; ci <= pas; ci++)
			{
				FStringBuilder.Append("   ");
			}
		}

		/// <summary>
		/// Starts a new output line. With line breaks off, only a space separates the parts, but
		/// Indent still runs. At level 0 that writes one space plus three spaces, so a level of -1
		/// is what keeps single-line subqueries compact.
		/// </summary>
		internal void NewLine()
		{
			StringBuilder vStringBuilder = FStringBuilder;

			if (FIncludeLineBreaks)
			{
				vStringBuilder.Append('\r');
				vStringBuilder.Append('\n');
			}
			else
			{
				vStringBuilder.Append(' ');
			}

			Indent();
		}

		/// <summary>
		/// Returns the full buffer contents without clearing them, so repeated reads return the
		/// same text until ClearExpr or another build call changes it.
		/// </summary>
		internal string GetExpressionLiteral()
		{
			string result;

			result = FStringBuilder.ToString();



			return result;
		}

		/// <summary>
		/// Writes a literal value in SQL form, chosen by ConstantType and, for some types,
		/// ConstantSubType. The value text is appended as given except in the first branch, which
		/// quotes it.
		/// </summary>
		internal void FormattedConstant([InAttribute] string ConstantValue, int ConstantType, int ConstantSubType)
		{
			StringBuilder vStringBuilder = FStringBuilder;

			// The && binds tighter than ||, so this branch is taken for type 1 with any subtype,
			// or for type 3 only when the subtype is 150. Its value goes through
			// edbstring.ExpandQuotes with the single quote before it is wrapped in quotes.
			if ((ConstantType == 1) || (ConstantType == 3) && (ConstantSubType == 150))
			{
				vStringBuilder.Append('\'');
				vStringBuilder.Append(edbstring.ExpandQuotes('\'', ConstantValue));
				vStringBuilder.Append('\'');
			}
			else if ((ConstantType == 2) || (ConstantType == 3) && (ConstantSubType == 0))
			{
				vStringBuilder.Append('X');
				vStringBuilder.Append('\'');
				vStringBuilder.Append(ConstantValue);
				vStringBuilder.Append('\'');
			}
			else
			{
				// The remaining types choose a keyword prefix. Any type not listed falls to the
				// default and is appended bare, with no quotes.
				switch (ConstantType)
				{
					case 10:
						vStringBuilder.Append("DATE");
						vStringBuilder.Append(' ');
						vStringBuilder.Append('\'');
						vStringBuilder.Append(ConstantValue);
						vStringBuilder.Append('\'');
						break;
					case 11:
						vStringBuilder.Append("TIME");
						vStringBuilder.Append(' ');
						vStringBuilder.Append('\'');
						vStringBuilder.Append(ConstantValue);
						vStringBuilder.Append('\'');
						break;
					case 12:
						vStringBuilder.Append("TIMESTAMP");
						vStringBuilder.Append(' ');
						vStringBuilder.Append('\'');
						vStringBuilder.Append(ConstantValue);
						vStringBuilder.Append('\'');
						break;
					// Type 13 writes INTERVAL 'value' followed by a unit suffix chosen by subtype.
					// For example, subtype 6 gives INTERVAL 'value' YEAR TO MONTH. A subtype not
					// listed leaves the literal with no unit.
					case 13:
						vStringBuilder.Append("INTERVAL");
						vStringBuilder.Append(' ');
						vStringBuilder.Append('\'');
						vStringBuilder.Append(ConstantValue);
						vStringBuilder.Append('\'');
						switch (ConstantSubType)
						{
							case 4:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("YEAR");
								break;
							case 6:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("YEAR");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MONTH");
								break;
							case 2:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MONTH");
								break;
						}

						break;
					// Type 14 follows the same pattern with day and time units. For example,
					// subtype 48 yields " MINUTE TO SECOND" and subtype 248 yields " DAY TO
					// MSECOND". Unlisted subtypes again add no unit.
					case 14:
						vStringBuilder.Append("INTERVAL");
						vStringBuilder.Append(' ');
						vStringBuilder.Append('\'');
						vStringBuilder.Append(ConstantValue);
						vStringBuilder.Append('\'');
						switch (ConstantSubType)
						{
							case 8:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MSECOND");
								break;
							case 16:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("SECOND");
								break;
							case 24:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("SECOND");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MSECOND");
								break;
							case 32:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MINUTE");
								break;
							case 48:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MINUTE");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("SECOND");
								break;
							case 56:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MINUTE");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MSECOND");
								break;
							case 64:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("HOUR");
								break;
							case 96:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("HOUR");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MINUTE");
								break;
							case 112:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("HOUR");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("SECOND");
								break;
							case 120:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("HOUR");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MSECOND");
								break;
							case 128:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("DAY");
								break;
							case 192:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("DAY");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("HOUR");
								break;
							case 224:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("DAY");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MINUTE");
								break;
							case 240:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("DAY");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("SECOND");
								break;
							case 248:
								vStringBuilder.Append(' ');
								vStringBuilder.Append("DAY");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TO");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("MSECOND");
								break;
						}

						break;
					default:
						vStringBuilder.Append(ConstantValue);
						break;
				}
			}
		}

		/// <summary>
		/// Writes the optimizer notes for one predicate token. These are a partial-length note, a
		/// row-scan or index-scan line, and index hints. Text is written only when
		/// edbexpr.ContainsColumns is true for the token and it has an OptimizeName, so predicates
		/// without that data add nothing.
		/// </summary>
		internal void BuildTokenPlan(TEDBExprToken Token)
		{
			if ((!edbexpr.ContainsColumns(Token) || String.IsNullOrEmpty(Token.OptimizeName)))
			{
				return;
			}

			StringBuilder vStringBuilder = FStringBuilder;

			// A nonzero PartialLength adds its own sentence before the scan description, for
			// example "Partial length match on 3 char(s) ".
			if (Token.PartialLength != 0)
			{
				vStringBuilder.Append(edbstring.FormatString("Partial length match on %s char(s)", edbstring.IntToString(Token.PartialLength)) + " ");
			}

			// OptimizeType 0 selects the row-scan messages and 2 the index-scan message. Any other
			// value writes no scan line. A row scan whose LastOptimizeType is nonzero gets the
			// wording about index scans eliminated due to cost.
			if (FIncludePlanCosts)
			{
				switch (Token.OptimizeType)
				{
					case 0:
						if (Token.LastOptimizeType != 0)
						{
							vStringBuilder.Append(edbstring.FormatString("Row scan with one or more index scans eliminated due to cost (%s): %s rows, %s estimated cost", Token.OptimizeName, edbstring.IntToString(Token.OptimizeCount), edbstring.BytesToString(Token.OptimizeCost)));
						}
						else
						{
							vStringBuilder.Append(edbstring.FormatString("Row scan (%s): %s rows, %s estimated cost", Token.OptimizeName, edbstring.IntToString(Token.OptimizeCount), edbstring.BytesToString(Token.OptimizeCost)));
						}

						break;
					case 2:
						vStringBuilder.Append(edbstring.FormatString("Index scan (%s): %s keys, %s estimated cost", Token.OptimizeName, edbstring.IntToString(Token.OptimizeCount), edbstring.BytesToString(Token.OptimizeCost)));
						break;
				}
			}
			else
			{
				switch (Token.OptimizeType)
				{
					case 0:
						if (Token.LastOptimizeType != 0)
						{
							vStringBuilder.Append(edbstring.FormatString("Row scan with one or more index scans eliminated due to cost (%s)", Token.OptimizeName));
						}
						else
						{
							vStringBuilder.Append(edbstring.FormatString("Row scan (%s)", Token.OptimizeName));
						}

						break;
					case 2:
						vStringBuilder.Append(edbstring.FormatString("Index scan (%s)", Token.OptimizeName));
						break;
				}
			}

			// For AND/OR, per-child hints are written when the two children differ in OptimizeType
			// or in OptimizeName. Otherwise the combined token's own hint is used. Each hint needs
			// the scan to be type 0 and a non-empty OptimizeHintName, and is preceded by two
			// NewLine calls.
			if (((Token.TokenOperator == TEDBTokenOperator.toAND) || (Token.TokenOperator == TEDBTokenOperator.toOR)) && ((Token.LeftToken.OptimizeType != Token.RightToken.OptimizeType) || !edbstring.SameString(Token.LeftToken.OptimizeName, Token.RightToken.OptimizeName)))
			{
				if ((Token.LeftToken.OptimizeType == 0) && !String.IsNullOrEmpty(Token.LeftToken.OptimizeHintName))
				{
					NewLine();
					NewLine();
					vStringBuilder.Append(edbstring.FormatString("Hint: Create index(es) (%s) on column(s) %s for possible better performance", Token.LeftToken.OptimizeName, Token.LeftToken.OptimizeHintName));
				}

				if ((Token.RightToken.OptimizeType == 0) && !String.IsNullOrEmpty(Token.RightToken.OptimizeHintName))
				{
					NewLine();
					NewLine();
					vStringBuilder.Append(edbstring.FormatString("Hint: Create index(es) (%s) on column(s) %s for possible better performance", Token.RightToken.OptimizeName, Token.RightToken.OptimizeHintName));
				}
			}
			else
			{
				if ((Token.OptimizeType == 0) && !String.IsNullOrEmpty(Token.OptimizeHintName))
				{
					NewLine();
					NewLine();
					vStringBuilder.Append(edbstring.FormatString("Hint: Create index(es) (%s) on column(s) %s for possible better performance", Token.OptimizeName, Token.OptimizeHintName));
				}
			}
		}

		/// <summary>
		/// Appends only the text that names a single token: its operator symbol or keyword,
		/// function name, quoted identifier, literal or parameter. BuildExpr supplies the operands,
		/// argument lists and closing parentheses around it, though a few reference types here
		/// recurse into BuildExpr for subscripts and collations.
		/// </summary>
		internal void BuildToken(TEDBExprToken Token)
		{
			StringBuilder vStringBuilder = FStringBuilder;

			// Tokens whose type or operator is not matched by any case below add nothing to the
			// output.
			switch (Token.TokenType)
			{
				case TEDBTokenType.ttUNARY:
					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toNEGATE:
							vStringBuilder.Append('-');
							break;
						case TEDBTokenOperator.toNOT:
							vStringBuilder.Append("NOT");
							break;
					}

					break;
				case TEDBTokenType.ttBINARY:
					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toOR:
							vStringBuilder.Append("OR");
							break;
						case TEDBTokenOperator.toAND:
							vStringBuilder.Append("AND");
							break;
						case TEDBTokenOperator.toEQ:
							vStringBuilder.Append('=');
							break;
						case TEDBTokenOperator.toNE:
							vStringBuilder.Append('<');
							vStringBuilder.Append('>');
							break;
						case TEDBTokenOperator.toLT:
							vStringBuilder.Append('<');
							break;
						case TEDBTokenOperator.toGT:
							vStringBuilder.Append('>');
							break;
						case TEDBTokenOperator.toLE:
							vStringBuilder.Append('<');
							vStringBuilder.Append('=');
							break;
						case TEDBTokenOperator.toGE:
							vStringBuilder.Append('>');
							vStringBuilder.Append('=');
							break;
						case TEDBTokenOperator.toADD:
							vStringBuilder.Append('+');
							break;
						// Interval subtraction uses the same '-' as ordinary subtraction.
						// BuildExpr tells them apart by appending the interval type after the
						// right operand.
						case TEDBTokenOperator.toSUBINTERVAL:
						case TEDBTokenOperator.toSUB:
							vStringBuilder.Append('-');
							break;
						case TEDBTokenOperator.toMUL:
							vStringBuilder.Append('*');
							break;
						case TEDBTokenOperator.toDIV:
							vStringBuilder.Append('/');
							break;
						case TEDBTokenOperator.toMOD:
							vStringBuilder.Append("MOD");
							break;
					}

					break;
				// Extended binary operators write only their keyword here. BuildExpr writes the
				// left operand before it and the right operands after it.
				case TEDBTokenType.ttEXTBINARY:
					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toISNULL:
							vStringBuilder.Append("IS");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("NULL");
							break;
						case TEDBTokenOperator.toISNOTNULL:
							vStringBuilder.Append("IS");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("NOT");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("NULL");
							break;
						case TEDBTokenOperator.toLIKE:
							vStringBuilder.Append("LIKE");
							break;
						case TEDBTokenOperator.toNOTLIKE:
							vStringBuilder.Append("NOT");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("LIKE");
							break;
						case TEDBTokenOperator.toBETWEEN:
							vStringBuilder.Append("BETWEEN");
							break;
						case TEDBTokenOperator.toNOTBETWEEN:
							vStringBuilder.Append("NOT");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("BETWEEN");
							break;
						case TEDBTokenOperator.toIN:
							vStringBuilder.Append("IN");
							break;
						case TEDBTokenOperator.toNOTIN:
							vStringBuilder.Append("NOT");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("IN");
							break;
						case TEDBTokenOperator.toCONTAINS:
							vStringBuilder.Append("CONTAINS");
							break;
						case TEDBTokenOperator.toNOTCONTAINS:
							vStringBuilder.Append("DOES");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("NOT");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("CONTAIN");
							break;
						case TEDBTokenOperator.toCONTAINSANY:
							vStringBuilder.Append("CONTAINS");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("ANY");
							break;
						case TEDBTokenOperator.toNOTCONTAINSANY:
							vStringBuilder.Append("DOES");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("NOT");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("CONTAIN");
							vStringBuilder.Append(' ');
							vStringBuilder.Append("ANY");
							break;
					}

					break;
				case TEDBTokenType.ttFUNCREF:
					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toCURDATABASE:
							vStringBuilder.Append("CURRENT_DATABASE");
							break;
						case TEDBTokenOperator.toCURDATE:
							vStringBuilder.Append("CURRENT_DATE");
							break;
						case TEDBTokenOperator.toCURTIME:
							vStringBuilder.Append("CURRENT_TIME");
							break;
						case TEDBTokenOperator.toCURTIMESTAMP:
							vStringBuilder.Append("CURRENT_TIMESTAMP");
							break;
						case TEDBTokenOperator.toCURGUID:
							vStringBuilder.Append("CURRENT_GUID");
							break;
						case TEDBTokenOperator.toCURUSER:
							vStringBuilder.Append("CURRENT_USER");
							break;
						case TEDBTokenOperator.toCURVERSION:
							vStringBuilder.Append("CURRENT_VERSION");
							break;
						case TEDBTokenOperator.toCURCOMPUTER:
							vStringBuilder.Append("CURRENT_COMPUTER");
							break;
						case TEDBTokenOperator.toSUM:
							vStringBuilder.Append("SUM");
							break;
						case TEDBTokenOperator.toSUMSQUARE:
							vStringBuilder.Append("SUMSQUARE");
							break;
						case TEDBTokenOperator.toRUNSUM:
							vStringBuilder.Append("RUNSUM");
							break;
						case TEDBTokenOperator.toMIN:
							vStringBuilder.Append("MIN");
							break;
						case TEDBTokenOperator.toMAX:
							vStringBuilder.Append("MAX");
							break;
						case TEDBTokenOperator.toAVG:
							vStringBuilder.Append("AVG");
							break;
						case TEDBTokenOperator.toSTDDEV:
							vStringBuilder.Append("STDDEV");
							break;
						case TEDBTokenOperator.toCOUNT:
							vStringBuilder.Append("COUNT");
							break;
						case TEDBTokenOperator.toLIST:
							vStringBuilder.Append("LIST");
							break;
						case TEDBTokenOperator.toUPPER:
							vStringBuilder.Append("UPPER");
							break;
						case TEDBTokenOperator.toLOWER:
							vStringBuilder.Append("LOWER");
							break;
						case TEDBTokenOperator.toRIGHT:
							vStringBuilder.Append("RIGHT");
							break;
						case TEDBTokenOperator.toLEFT:
							vStringBuilder.Append("LEFT");
							break;
						case TEDBTokenOperator.toREPEATSTR:
							vStringBuilder.Append("REPEAT");
							break;
						case TEDBTokenOperator.toCONCAT:
							vStringBuilder.Append("CONCAT");
							break;
						case TEDBTokenOperator.toLASTIDENTITY:
							vStringBuilder.Append("LASTIDENTITY");
							break;
						case TEDBTokenOperator.toLENGTH:
							vStringBuilder.Append("LENGTH");
							break;
						case TEDBTokenOperator.toSUBSTRING:
							vStringBuilder.Append("SUBSTRING");
							break;
						// All three trim variants share the TRIM name. BuildExpr writes LEADING,
						// TRAILING or BOTH inside the parentheses.
						case TEDBTokenOperator.toTRIMLEADING:
						case TEDBTokenOperator.toTRIMTRAILING:
						case TEDBTokenOperator.toTRIMBOTH:
							vStringBuilder.Append("TRIM");
							break;
						// Every EXTRACT variant prints just EXTRACT. The field keyword, such as
						// YEAR, is written by BuildExpr as the first item inside the parentheses.
						case TEDBTokenOperator.toEXTRACTYEAR:
						case TEDBTokenOperator.toEXTRACTMONTH:
						case TEDBTokenOperator.toEXTRACTWEEK:
						case TEDBTokenOperator.toEXTRACTDAY:
						case TEDBTokenOperator.toEXTRACTDAYOFWEEK:
						case TEDBTokenOperator.toEXTRACTDAYOFYEAR:
						case TEDBTokenOperator.toEXTRACTHOUR:
						case TEDBTokenOperator.toEXTRACTMINUTE:
						case TEDBTokenOperator.toEXTRACTSECOND:
						case TEDBTokenOperator.toEXTRACTMSECOND:
							vStringBuilder.Append("EXTRACT");
							break;
						case TEDBTokenOperator.toPOS:
							vStringBuilder.Append("POS");
							break;
						case TEDBTokenOperator.toOCCURS:
							vStringBuilder.Append("OCCURS");
							break;
						case TEDBTokenOperator.toOPERATION:
							vStringBuilder.Append("OPERATION");
							break;
						case TEDBTokenOperator.toREPLACE:
							vStringBuilder.Append("REPLACE");
							break;
						case TEDBTokenOperator.toCAST:
							vStringBuilder.Append("CAST");
							break;
						case TEDBTokenOperator.toABS:
							vStringBuilder.Append("ABS");
							break;
						case TEDBTokenOperator.toROUND:
							vStringBuilder.Append("ROUND");
							break;
						case TEDBTokenOperator.toACOS:
							vStringBuilder.Append("ACOS");
							break;
						case TEDBTokenOperator.toASIN:
							vStringBuilder.Append("ASIN");
							break;
						case TEDBTokenOperator.toATAN:
							vStringBuilder.Append("ATAN");
							break;
						case TEDBTokenOperator.toCOS:
							vStringBuilder.Append("COS");
							break;
						case TEDBTokenOperator.toCOT:
							vStringBuilder.Append("COT");
							break;
						case TEDBTokenOperator.toDEGREES:
							vStringBuilder.Append("DEGREES");
							break;
						case TEDBTokenOperator.toEXP:
							vStringBuilder.Append("EXP");
							break;
						case TEDBTokenOperator.toLOG:
							vStringBuilder.Append("LOG");
							break;
						case TEDBTokenOperator.toLOG10:
							vStringBuilder.Append("LOG10");
							break;
						case TEDBTokenOperator.toRADIANS:
							vStringBuilder.Append("RADIANS");
							break;
						case TEDBTokenOperator.toSIN:
							vStringBuilder.Append("SIN");
							break;
						case TEDBTokenOperator.toSQRT:
							vStringBuilder.Append("SQRT");
							break;
						case TEDBTokenOperator.toTAN:
							vStringBuilder.Append("TAN");
							break;
						case TEDBTokenOperator.toATAN2:
							vStringBuilder.Append("ATAN2");
							break;
						case TEDBTokenOperator.toCEILING:
							vStringBuilder.Append("CEILING");
							break;
						case TEDBTokenOperator.toFLOOR:
							vStringBuilder.Append("FLOOR");
							break;
						case TEDBTokenOperator.toPI:
							vStringBuilder.Append("PI");
							break;
						case TEDBTokenOperator.toPOWER:
							vStringBuilder.Append("POWER");
							break;
						case TEDBTokenOperator.toQUOTEDSTR:
							vStringBuilder.Append("QUOTEDSTR");
							break;
						case TEDBTokenOperator.toRAND:
							vStringBuilder.Append("RAND");
							break;
						case TEDBTokenOperator.toSIGN:
							vStringBuilder.Append("SIGN");
							break;
						case TEDBTokenOperator.toTRUNCATE:
							vStringBuilder.Append("TRUNCATE");
							break;
						case TEDBTokenOperator.toIFNULL:
							vStringBuilder.Append("IFNULL");
							break;
						case TEDBTokenOperator.toIIF:
							vStringBuilder.Append("IF");
							break;
						case TEDBTokenOperator.toINTRANS:
							vStringBuilder.Append("INTRANSACTION");
							break;
						case TEDBTokenOperator.toNULLIF:
							vStringBuilder.Append("NULLIF");
							break;
						case TEDBTokenOperator.toEXISTS:
							vStringBuilder.Append("EXISTS");
							break;
						case TEDBTokenOperator.toICASE:
							vStringBuilder.Append("CASE");
							break;
						case TEDBTokenOperator.toCOALESCE:
							vStringBuilder.Append("COALESCE");
							break;
						case TEDBTokenOperator.toERRORCODE:
							vStringBuilder.Append("ERRORCODE");
							break;
						case TEDBTokenOperator.toERRORMSG:
							vStringBuilder.Append("ERRORMSG");
							break;
						case TEDBTokenOperator.toABORTED:
							vStringBuilder.Append("ABORTED");
							break;
						case TEDBTokenOperator.toLOADINGUPDATES:
							vStringBuilder.Append("LOADINGUPDATES");
							break;
						case TEDBTokenOperator.toBOF:
							vStringBuilder.Append("BOF");
							break;
						case TEDBTokenOperator.toEOF:
							vStringBuilder.Append("EOF");
							break;
						case TEDBTokenOperator.toROWCOUNT:
							vStringBuilder.Append("ROWCOUNT");
							break;
						case TEDBTokenOperator.toSENSITIVE:
							vStringBuilder.Append("SENSITIVE");
							break;
						case TEDBTokenOperator.toROWSAFFECTED:
							vStringBuilder.Append("ROWSAFFECTED");
							break;
						case TEDBTokenOperator.toSTMTRESULT:
							vStringBuilder.Append("STMTRESULT");
							break;
						case TEDBTokenOperator.toCOLCOUNT:
							vStringBuilder.Append("COLUMNCOUNT");
							break;
						case TEDBTokenOperator.toCOLNAME:
							vStringBuilder.Append("COLUMNNAME");
							break;
						// User-defined functions print their stored Name as given, without the
						// double quotes used for identifiers.
						case TEDBTokenOperator.toUDF:
							vStringBuilder.Append(Token.Name);
							break;
					}

					break;
				// Object references are written as double-quoted names, qualified by database and
				// source when those are set. For example, DatabaseName d, SourceName t and Name c
				// give "d"."t"."c". Names are inserted between the quotes as given, with no
				// escaping.
				case TEDBTokenType.ttNONE:
				case TEDBTokenType.ttCOLUMNREF:
				case TEDBTokenType.ttLINKEDCOLUMNREF:
				case TEDBTokenType.ttROWCOLUMNREF:
				case TEDBTokenType.ttTABLEREF:
					// A derived-table reference becomes a parenthesised subquery written on one
					// line. Setting the level to -1 makes Indent add no spaces inside it.
					if (Token.TokenOperator == TEDBTokenOperator.toDERIVED)
					{
						vStringBuilder.Append('(');
						FIndentationLevel = -1;
						BuildQuery(Token.ArgumentTokens[0], true);
						vStringBuilder.Append(')');
					}
					else if (!String.IsNullOrEmpty(Token.DatabaseName))
					{
						if (!String.IsNullOrEmpty(Token.SourceName))
						{
							vStringBuilder.Append('"');
							vStringBuilder.Append(Token.DatabaseName);
							vStringBuilder.Append('"');
							vStringBuilder.Append('.');
							vStringBuilder.Append('"');
							vStringBuilder.Append(Token.SourceName);
							vStringBuilder.Append('"');
							vStringBuilder.Append('.');
							vStringBuilder.Append('"');
							vStringBuilder.Append(Token.Name);
							vStringBuilder.Append('"');
						}
						else
						{
							vStringBuilder.Append('"');
							vStringBuilder.Append(Token.DatabaseName);
							vStringBuilder.Append('"');
							vStringBuilder.Append('.');
							vStringBuilder.Append('"');
							vStringBuilder.Append(Token.Name);
							vStringBuilder.Append('"');
						}
					}
					else if (!String.IsNullOrEmpty(Token.SourceName))
					{
						vStringBuilder.Append('"');
						vStringBuilder.Append(Token.SourceName);
						vStringBuilder.Append('"');
						vStringBuilder.Append('.');
						vStringBuilder.Append('"');
						vStringBuilder.Append(Token.Name);
						vStringBuilder.Append('"');
					}
					else
					{
						vStringBuilder.Append('"');
						vStringBuilder.Append(Token.Name);
						vStringBuilder.Append('"');
					}

					// Only table references get an alias, as AS "alias". Only column references
					// get the optional bracketed subscript from argument 0 and COLLATE from
					// argument 1.
					if (Token.TokenType == TEDBTokenType.ttTABLEREF)
					{
						if (!String.IsNullOrEmpty(Token.CorrelationName))
						{
							vStringBuilder.Append(' ');
							vStringBuilder.Append("AS");
							vStringBuilder.Append(' ');
							vStringBuilder.Append('"');
							vStringBuilder.Append(Token.CorrelationName);
							vStringBuilder.Append('"');
						}
					}
					else if (Token.TokenType == TEDBTokenType.ttCOLUMNREF)
					{
						if (Token.ArgumentTokens[0] != null)
						{
							vStringBuilder.Append(' ');
							vStringBuilder.Append('[');
							BuildExpr(Token.ArgumentTokens[0].ArgumentTokens[0]);
							vStringBuilder.Append(']');
						}

						if (Token.ArgumentTokens[1] != null)
						{
							vStringBuilder.Append(' ');
							vStringBuilder.Append("COLLATE");
							vStringBuilder.Append(' ');
							BuildExpr(Token.ArgumentTokens[1].ArgumentTokens[0]);
						}
					}

					break;
				case TEDBTokenType.ttAUTHORIZATION:
				case TEDBTokenType.ttBACKUP:
				case TEDBTokenType.ttCOLLATION:
				case TEDBTokenType.ttCOLLATIONREF:
				case TEDBTokenType.ttCOLUMN:
				case TEDBTokenType.ttCONSTRAINT:
				case TEDBTokenType.ttDATABASE:
				case TEDBTokenType.ttFUNCTION:
				case TEDBTokenType.ttINDEX:
				case TEDBTokenType.ttJOB:
				case TEDBTokenType.ttMIGRATOR:
				case TEDBTokenType.ttMODULE:
				case TEDBTokenType.ttPROCEDURE:
				case TEDBTokenType.ttROLE:
				case TEDBTokenType.ttTABLE:
				case TEDBTokenType.ttTEXTFILTER:
				case TEDBTokenType.ttUSER:
				case TEDBTokenType.ttWORDGEN:
					vStringBuilder.Append('"');
					vStringBuilder.Append(Token.Name);
					vStringBuilder.Append('"');
					break;
				// A query used as a value writes the TokenConstant of its first select column when
				// that is non-empty, and otherwise that column's expression.
				case TEDBTokenType.ttQUERY:
					if (!String.IsNullOrEmpty(Token.ArgumentTokens[2].ArgumentTokens[0].TokenConstant))
					{
						vStringBuilder.Append(Token.ArgumentTokens[2].ArgumentTokens[0].TokenConstant);
					}
					else
					{
						BuildExpr(Token.ArgumentTokens[2].ArgumentTokens[0].ArgumentTokens[0]);
					}

					break;
				case TEDBTokenType.ttSELECTCOLUMN:
					vStringBuilder.Append('"');
					vStringBuilder.Append(Token.CorrelationName);
					vStringBuilder.Append('"');
					break;
				case TEDBTokenType.ttPARAM:
				case TEDBTokenType.ttVARIABLE:
					vStringBuilder.Append(Token.Name);
					break;
				// An array declaration is written as its name followed by the argument count in
				// brackets, for example "arr [5]".
				case TEDBTokenType.ttARRAY:
					vStringBuilder.Append(Token.Name);
					vStringBuilder.Append(' ');
					vStringBuilder.Append('[');
					vStringBuilder.Append(edbstring.IntToString(Token.NumArguments));
					vStringBuilder.Append(']');
					break;
				case TEDBTokenType.ttARRAYREF:
				case TEDBTokenType.ttPARAMREF:
				case TEDBTokenType.ttVARIABLEREF:
					vStringBuilder.Append(Token.Name);
					if (Token.ArgumentTokens[1] != null)
					{
						vStringBuilder.Append(' ');
						vStringBuilder.Append("COLLATE");
						vStringBuilder.Append(' ');
						BuildExpr(Token.ArgumentTokens[1].ArgumentTokens[0]);
					}

					break;
				case TEDBTokenType.ttARRAYELEMENTREF:
					vStringBuilder.Append(Token.Name);
					vStringBuilder.Append(' ');
					vStringBuilder.Append('[');
					BuildExpr(Token.ArgumentTokens[0].ArgumentTokens[0]);
					vStringBuilder.Append(']');
					if (Token.ArgumentTokens[1] != null)
					{
						vStringBuilder.Append(' ');
						vStringBuilder.Append("COLLATE");
						vStringBuilder.Append(' ');
						BuildExpr(Token.ArgumentTokens[1].ArgumentTokens[0]);
					}

					break;
				case TEDBTokenType.ttCURSOR:
				case TEDBTokenType.ttCURSORREF:
				case TEDBTokenType.ttPROCREF:
				case TEDBTokenType.ttSTATEMENT:
				case TEDBTokenType.ttSTATEMENTREF:
					vStringBuilder.Append(Token.Name);
					break;
				// FValue is checked rather than Value, so a parameter without a value falls back
				// to "?" even when IncludeParameterValues is set.
				case TEDBTokenType.ttDYNPARAMREF:
					if (FIncludeParameterValues && (Token.FValue != null))
					{
						FormattedConstant(Token.Value.AsString, Token.DataType, Token.SubType);
					}
					else
					{
						vStringBuilder.Append('?');
					}

					break;
				// A reference to a select column repeats the expression of the column it points
				// to, not its alias.
				case TEDBTokenType.ttSELECTCOLUMNREF:
					BuildExpr(Token.SourceToken.ArgumentTokens[0]);
					break;
				case TEDBTokenType.ttDATATYPE:
					vStringBuilder.Append(Token.TokenConstant);
					break;
				case TEDBTokenType.ttCONST:
					FormattedConstant(Token.TokenConstant, Token.DataType, Token.SubType);
					break;
			}
		}

		/// <summary>
		/// Writes the SQL type name from edbtypefunc.DataTypeToSQLString. A COLLATE clause from
		/// argument 1 is added only for the same type/subtype test used for quoted constants: type
		/// 1, or type 3 with subtype 150.
		/// </summary>
		internal void BuildDataType(TEDBExprToken Token)
		{
			StringBuilder vStringBuilder = FStringBuilder;

			vStringBuilder.Append(edbtypefunc.DataTypeToSQLString(Token.DataType, Token.SubType, Token.Length, Token.Scale));

			if ((Token.DataType == 1) || (Token.DataType == 3) && (Token.SubType == 150))
			{
				if (Token.ArgumentTokens[1] != null)
				{
					vStringBuilder.Append(' ');
					vStringBuilder.Append("COLLATE");
					vStringBuilder.Append(' ');
					BuildToken(Token.ArgumentTokens[1]);
				}
			}
		}

		/// <summary>
		/// Appended after the right operand of an interval subtraction, so the interval kind
		/// appears in the text.
		/// </summary>
		internal void BuildIntervalType(TEDBExprToken Token)
		{
			StringBuilder vStringBuilder = FStringBuilder;

			vStringBuilder.Append(edbtypefunc.IntervalTypeToSQLString(Token.DataType, Token.SubType));
		}

		/// <summary>
		/// Writes the select list. Each column not flagged Hidden starts with NewLine and is
		/// written as its expression plus an optional AS "alias" taken from the column's
		/// CorrelationName.
		/// </summary>
		internal void BuildQueryColumns(TEDBExprToken Token)
		{
			int ci;

			StringBuilder vStringBuilder = FStringBuilder;

			for (ci = 0; ci <= Token.NumArguments - 1; ci++)
			{
				if (!Token.ArgumentTokens[ci].Hidden)
				{
					if (ci > 0)
					{
						vStringBuilder.Append(',');
					}

					NewLine();
					BuildExpr(Token.ArgumentTokens[ci].ArgumentTokens[0]);
					if (!String.IsNullOrEmpty(Token.ArgumentTokens[ci].CorrelationName))
					{
						vStringBuilder.Append(' ');
						vStringBuilder.Append("AS");
						vStringBuilder.Append(' ');
						vStringBuilder.Append('"');
						vStringBuilder.Append(Token.ArgumentTokens[ci].CorrelationName);
						vStringBuilder.Append('"');
					}
				}
			}
		}

		/// <summary>
		/// A null token means the query has no INTO target. Otherwise it writes INTO followed by
		/// each target token, separated by ", ".
		/// </summary>
		internal void BuildQueryInto(TEDBExprToken Token)
		{
			if (Token == null)
			{
				return;
			}

			int ci;

			StringBuilder vStringBuilder = FStringBuilder;

			NewLine();
			vStringBuilder.Append("INTO");
			for (ci = 0; ci <= Token.NumArguments - 1; ci++)
			{
				if (ci > 0)
				{
					vStringBuilder.Append(',');
					vStringBuilder.Append(' ');
				}
				else
				{
					vStringBuilder.Append(' ');
				}

				BuildToken(Token.ArgumentTokens[ci]);
			}
		}

		/// <summary>
		/// Writes the FROM clause. Each source listed in Token's arguments is printed in a
		/// comma-separated list unless edbexpr.GetParentTableToken reports it as the target of an
		/// inner, left-outer or right-outer join. A source reported under a cross join is always
		/// printed in the list. Each source's own join list then follows as JOIN ... ON clauses.
		/// </summary>
		internal void BuildQueryFrom(TEDBExprToken Token)
		{
			if (Token == null)
			{
				return;
			}

			StringBuilder vStringBuilder = FStringBuilder;
			TEDBExprToken vSourceToken;
			TEDBExprToken vJoinToken;
			int ci, cj, ck;
			bool vRetVal;
			bool vJoinsFound = false;

			vStringBuilder = FStringBuilder;

			NewLine();
			vStringBuilder.Append("FROM");

			int vTableCount = 0;
			for (ci = 0; ci <= Token.NumArguments - 1; ci++)
			{
				// The && conditions bind before the ||. A source is listed when all three
				// outer/inner join lookups return null, or when the cross-join lookup returns a
				// token.
				if ((edbexpr.GetParentTableToken(Token.UpperToken, TEDBTokenOperator.toINNERJOIN, Token.ArgumentTokens[ci]) == null) && (edbexpr.GetParentTableToken(Token.UpperToken, TEDBTokenOperator.toLEFTOUTERJOIN, Token.ArgumentTokens[ci]) == null) && (edbexpr.GetParentTableToken(Token.UpperToken, TEDBTokenOperator.toRIGHTOUTERJOIN, Token.ArgumentTokens[ci]) == null) || (edbexpr.GetParentTableToken(Token.UpperToken, TEDBTokenOperator.toCROSSJOIN, Token.ArgumentTokens[ci]) != null))
				{
					vRetVal = true;
					if (ci > 0)
					{
						vStringBuilder.Append(',');

						// vJoinsFound still holds the result for the previous source here. After a
						// source that had JOIN clauses, the next comma is followed by a new line
						// instead of a space.
						if (!vJoinsFound)
						{
							vStringBuilder.Append(' ');
						}
						else
						{
							NewLine();
						}
					}
					else
					{
						vStringBuilder.Append(' ');
					}

					BuildToken(Token.ArgumentTokens[ci]);
				}
				else
				{
					vRetVal = false;
				}

				// Argument 2 of each source holds its join tokens. Cross joins are skipped because
				// their targets were already printed in the comma list above.
				vSourceToken = Token.ArgumentTokens[ci];
				vJoinsFound = false;
				int tempForEndVar = vSourceToken.ArgumentTokens[2].NumArguments - 1;
				for (cj = 0; cj <= tempForEndVar; cj++)
				{
					TEDBExprToken tempVar = vSourceToken.ArgumentTokens[2].ArgumentTokens[cj];
					if ((tempVar.TokenType == TEDBTokenType.ttJOIN) && (tempVar.TokenOperator != TEDBTokenOperator.toCROSSJOIN))
					{
						vJoinsFound = true;
						break;
					}
				}

				if (vJoinsFound)
				{
					// When the source itself was not printed, its JOIN clauses begin on a new
					// line. Otherwise they follow it after a space.
					if (!vRetVal)
					{
						NewLine();
					}
					else
					{
						vStringBuilder.Append(' ');
					}

					vTableCount = 0;
					int tempForEndVar2 = vSourceToken.ArgumentTokens[2].NumArguments - 1;
					for (cj = 0; cj <= tempForEndVar2; cj++)
					{
						vJoinToken = vSourceToken.ArgumentTokens[2].ArgumentTokens[cj];
						if ((vJoinToken.TokenType == TEDBTokenType.ttJOIN) && (vJoinToken.TokenOperator != TEDBTokenOperator.toCROSSJOIN))
						{
							if (vTableCount > 0)
							{
								NewLine();
							}

							// Operators other than the three join kinds write no keyword, but the
							// target and ON conditions are still written.
							switch (vJoinToken.TokenOperator)
							{
								case TEDBTokenOperator.toINNERJOIN:
									vStringBuilder.Append("INNER");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("JOIN");
									break;
								case TEDBTokenOperator.toLEFTOUTERJOIN:
									vStringBuilder.Append("LEFT");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("OUTER");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("JOIN");
									break;
								case TEDBTokenOperator.toRIGHTOUTERJOIN:
									vStringBuilder.Append("RIGHT");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("OUTER");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("JOIN");
									break;
							}

							vStringBuilder.Append(' ');
							BuildToken(vJoinToken.TargetToken);

							vStringBuilder.Append(' ');
							vStringBuilder.Append("ON");
							// The join's arguments are its ON conditions, joined with AND. A join
							// with no arguments leaves a bare ON.
							for (ck = 0; ck <= vJoinToken.NumArguments - 1; ck++)
							{
								if (ck > 0)
								{
									vStringBuilder.Append(' ');
									vStringBuilder.Append("AND");
									vStringBuilder.Append(' ');
								}
								else
								{
									vStringBuilder.Append(' ');
								}

								BuildExpr(vJoinToken.ArgumentTokens[ck]);
							}

							vTableCount++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges predicates into one WHERE clause: first those stored in argument 1 of each FROM
		/// source, then the arguments of WhereToken. WHERE is written once, before the first
		/// predicate, and vWhereFound puts AND between predicates across both sources. For example,
		/// one join predicate p and a WHERE list [q, r] give WHERE p AND q AND r.
		/// </summary>
		internal void BuildQueryWhere(TEDBExprToken FromToken, TEDBExprToken WhereToken)
		{
			int ci;

			bool vWhereFound = false;
			StringBuilder vStringBuilder;
			if (FromToken != null)
			{
				vStringBuilder = FStringBuilder;

				for (int cj = 0; cj <= FromToken.NumArguments - 1; cj++)
				{
					TEDBExprToken vJoinToken = FromToken.ArgumentTokens[cj];

					TEDBExprToken vPredicateList = vJoinToken.ArgumentTokens[1];
					// WHERE is written as soon as a source has at least one predicate and none has
					// been written yet. Sources with empty lists add nothing.
					if (!vWhereFound && (vPredicateList.NumArguments > 0))
					{
						NewLine();
						vStringBuilder.Append("WHERE");
						vStringBuilder.Append(' ');
					}

					for (ci = 0; ci <= vPredicateList.NumArguments - 1; ci++)
					{
						if (vWhereFound || ci > 0)
						{
							vStringBuilder.Append(' ');
							vStringBuilder.Append("AND");
							vStringBuilder.Append(' ');
						}

						BuildExpr(vPredicateList.ArgumentTokens[ci]);
						vWhereFound = true;
					}
				}
			}

			if (WhereToken != null)
			{
				vStringBuilder = FStringBuilder;

				if (WhereToken.NumArguments > 0)
				{
					if (!vWhereFound)
					{
						NewLine();
						vStringBuilder.Append("WHERE");
						vStringBuilder.Append(' ');
					}

					for (ci = 0; ci <= WhereToken.NumArguments - 1; ci++)
					{
						if (vWhereFound || ci > 0)
						{
							vStringBuilder.Append(' ');
							vStringBuilder.Append("AND");
							vStringBuilder.Append(' ');
						}

						BuildExpr(WhereToken.ArgumentTokens[ci]);
						vWhereFound = true;
					}
				}
			}
		}

		/// <summary>
		/// Writes GROUP BY when the token has elements. Each element holds its expression in
		/// argument 0, an optional collation in argument 1 and an optional ASC/DESC token in
		/// argument 2.
		/// </summary>
		internal void BuildQueryGroup(TEDBExprToken Token)
		{
			TEDBExprToken vGroupElementToken;
			int ci;

			StringBuilder vStringBuilder;
			if (Token != null)
			{
				vStringBuilder = FStringBuilder;

				if (Token.NumArguments > 0)
				{
					NewLine();
					vStringBuilder.Append("GROUP");
					vStringBuilder.Append(' ');
					vStringBuilder.Append("BY");
					vStringBuilder.Append(' ');
					for (ci = 0; ci <= Token.NumArguments - 1; ci++)
					{
						if (ci > 0)
						{
							vStringBuilder.Append(',');
							vStringBuilder.Append(' ');
						}

						BuildExpr(Token.ArgumentTokens[ci].ArgumentTokens[0]);
						vGroupElementToken = Token.ArgumentTokens[ci];
						if (vGroupElementToken.ArgumentTokens[1] != null)
						{
							vStringBuilder.Append(' ');
							vStringBuilder.Append("COLLATE");
							vStringBuilder.Append(' ');
							BuildToken(vGroupElementToken.ArgumentTokens[1].ArgumentTokens[0]);
						}

						if (vGroupElementToken.ArgumentTokens[2] != null)
						{
							switch (vGroupElementToken.ArgumentTokens[2].TokenOperator)
							{
								case TEDBTokenOperator.toASC:
									vStringBuilder.Append(' ');
									vStringBuilder.Append("ASC");
									break;
								case TEDBTokenOperator.toDESC:
									vStringBuilder.Append(' ');
									vStringBuilder.Append("DESC");
									break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Any non-null HAVING token writes the keyword and then the whole condition through
		/// BuildExpr. There is no empty-list check as in the GROUP BY and ORDER BY helpers.
		/// </summary>
		internal void BuildQueryHaving(TEDBExprToken Token)
		{
			StringBuilder vStringBuilder;
			if (Token != null)
			{
				NewLine();
				vStringBuilder = FStringBuilder;

				vStringBuilder.Append("HAVING");
				vStringBuilder.Append(' ');

				BuildExpr(Token);
			}
		}

		/// <summary>
		/// Writes ORDER BY with the same element layout as GROUP BY: expression, optional
		/// collation, optional direction.
		/// </summary>
		internal void BuildQueryOrder(TEDBExprToken Token)
		{
			TEDBExprToken vOrderElementToken;
			int ci;

			StringBuilder vStringBuilder;
			if (Token != null)
			{
				vStringBuilder = FStringBuilder;

				if (Token.NumArguments > 0)
				{
					NewLine();
					vStringBuilder.Append("ORDER");
					vStringBuilder.Append(' ');
					vStringBuilder.Append("BY");
					vStringBuilder.Append(' ');
					for (ci = 0; ci <= Token.NumArguments - 1; ci++)
					{
						if (ci > 0)
						{
							vStringBuilder.Append(',');
							vStringBuilder.Append(' ');
						}

						BuildExpr(Token.ArgumentTokens[ci].ArgumentTokens[0]);
						vOrderElementToken = Token.ArgumentTokens[ci];
						if (vOrderElementToken.ArgumentTokens[1] != null)
						{
							vStringBuilder.Append(' ');
							vStringBuilder.Append("COLLATE");
							vStringBuilder.Append(' ');
							BuildToken(vOrderElementToken.ArgumentTokens[1].ArgumentTokens[0]);
						}

						if (vOrderElementToken.ArgumentTokens[2] != null)
						{
							switch (vOrderElementToken.ArgumentTokens[2].TokenOperator)
							{
								case TEDBTokenOperator.toASC:
									vStringBuilder.Append(' ');
									vStringBuilder.Append("ASC");
									break;
								case TEDBTokenOperator.toDESC:
									vStringBuilder.Append(' ');
									vStringBuilder.Append("DESC");
									break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Query-level extensions live in the query token's arguments from index 12 onward. Each
		/// known operator goes on its own line. RANGE writes an optional TO bound from argument 1,
		/// and unknown operators are skipped.
		/// </summary>
		internal void BuildQueryExtensions(TEDBExprToken Token)
		{
			TEDBExprToken vExtensionToken;
			int ci;

			StringBuilder vStringBuilder = FStringBuilder;

			for (ci = 12; ci <= Token.NumArguments - 1; ci++)
			{
				vExtensionToken = Token.ArgumentTokens[ci];
				switch (vExtensionToken.TokenOperator)
				{
					case TEDBTokenOperator.toRANGE:
						NewLine();

						vStringBuilder.Append("RANGE");
						vStringBuilder.Append(' ');
						BuildToken(vExtensionToken.ArgumentTokens[0]);
						if (vExtensionToken.ArgumentTokens[1] != null)
						{
							vStringBuilder.Append(' ');
							vStringBuilder.Append("TO");
							vStringBuilder.Append(' ');
							BuildToken(vExtensionToken.ArgumentTokens[1]);
						}

						break;
					case TEDBTokenOperator.toJOININDEXTHRESHHOLD:
						NewLine();

						vStringBuilder.Append("JOININDEXTHRESHHOLD");
						vStringBuilder.Append(' ');
						BuildToken(vExtensionToken.ArgumentTokens[0]);

						break;
					case TEDBTokenOperator.toJOINOPTIMIZECOSTS:
						NewLine();

						vStringBuilder.Append("JOINOPTIMIZECOSTS");
						break;
					case TEDBTokenOperator.toNOJOINOPTIMIZE:
						NewLine();

						vStringBuilder.Append("NOJOINOPTIMIZE");
						break;
				}
			}
		}

		/// <summary>
		/// Only the buffer is created. All options start false and the indentation level starts at
		/// 0.
		/// </summary>
		public TEDBExprBuilder()
		{
			FStringBuilder = new StringBuilder();
		}

		/// <summary>
		/// Disposed_ makes a second Dispose call do nothing. The field is passed through an object
		/// variable because FreeAndNil takes its argument by ref as object.
		/// </summary>
		public virtual void Dispose()
		{
			// Note: The Dispose(bool) method is more suited to a the full IDisposable pattern,
			// allowing for finallizers, making it somewhat more complex than necessary here...
			// Instead we manually, and very simply, check a disposable bool and clear and dispose
			// as appropriate.

			if (!Disposed_)
			{
				object tempRefVar = FStringBuilder;
				edbcommon.FreeAndNil(ref tempRefVar);
				FStringBuilder = tempRefVar as StringBuilder;
				Disposed_ = true; // at the end
			}
		}

		[Browsable(false)]
		public bool IncludeParameterValues
		{
			get
			{
				bool result;

				result = FIncludeParameterValues;
				return result;
			}

			set
			{
				FIncludeParameterValues = value;
			}
		}

		[Browsable(false)]
		public bool IncludePlan
		{
			get
			{
				bool result;

				result = FIncludePlan;
				return result;
			}

			set
			{
				FIncludePlan = value;
			}
		}

		[Browsable(false)]
		public bool IncludePlanCosts
		{
			get
			{
				bool result;

				result = FIncludePlanCosts;
				return result;
			}

			set
			{
				FIncludePlanCosts = value;
			}
		}

		[Browsable(false)]
		public bool IncludeLineBreaks
		{
			get
			{
				bool result;

				result = FIncludeLineBreaks;
				return result;
			}

			set
			{
				FIncludeLineBreaks = value;
			}
		}

		[Browsable(false)]
		public int IndentationLevel
		{
			get
			{
				int result;

				result = FIndentationLevel;
				return result;
			}

			set
			{
				FIndentationLevel = value;
			}
		}

		/// <summary>
		/// Read-only view of the text built so far, through GetExpressionLiteral.
		/// </summary>
		[Browsable(false)]
		public string ExpressionLiteral
		{
			get
			{
				string result;
				result = GetExpressionLiteral();
				return result;
			}
		}

		/// <summary>
		/// Writes a SELECT query token. Its arguments are read by position: 1 set operator, 2
		/// select list, 5 INTO, 6 FROM, 7 WHERE, 8 GROUP BY, 9 HAVING, 10 next query in a set
		/// operation, 11 ORDER BY, and 12 onward extensions.
		/// </summary>
		public void BuildQuery(TEDBExprToken Token, [DefaultParameterValueAttribute(true)] bool NoLineBreaks)
		{
			StringBuilder vStringBuilder = FStringBuilder;
			bool vSaveIncludeLineBreaks;
			TEDBExprToken vSelectToken;
			// The set operator is written before this query's own SELECT. For A UNION B, the call
			// for A reaches argument 10 and calls BuildQuery for B, which writes UNION, a new line
			// and then B's SELECT.
			switch (Token.ArgumentTokens[1].TokenOperator)
			{
				case TEDBTokenOperator.toUNION:
					vStringBuilder.Append("UNION");
					NewLine();
					break;
				case TEDBTokenOperator.toUNIONALL:
					vStringBuilder.Append("UNION");
					vStringBuilder.Append(' ');
					vStringBuilder.Append("ALL");
					NewLine();
					break;
				case TEDBTokenOperator.toEXCEPT:
					vStringBuilder.Append("EXCEPT");
					NewLine();
					break;
				case TEDBTokenOperator.toEXCEPTALL:
					vStringBuilder.Append("EXCEPT");
					vStringBuilder.Append(' ');
					vStringBuilder.Append("ALL");
					NewLine();
					break;
				case TEDBTokenOperator.toINTERSECT:
					vStringBuilder.Append("INTERSECT");
					NewLine();
					break;
				case TEDBTokenOperator.toINTERSECTALL:
					vStringBuilder.Append("INTERSECT");
					vStringBuilder.Append(' ');
					vStringBuilder.Append("ALL");
					NewLine();
					break;
			}

			// This opening parenthesis is written before the try, and the matching ')' comes after
			// the ORDER BY and extensions. A parenthesised query therefore encloses everything
			// this call writes.
			if (Token.Parentheses)
			{
				vStringBuilder.Append('(');
			}

			vSaveIncludeLineBreaks = FIncludeLineBreaks;
			try
			{
				// Correlated and uncorrelated subqueries, and callers passing NoLineBreaks, are
				// forced onto one line. The finally block restores the caller's line-break setting
				// even if building throws.
				if ((Token.TokenOperator == TEDBTokenOperator.toCORRELATED) || (Token.TokenOperator == TEDBTokenOperator.toUNCORRELATED) || NoLineBreaks)
				{
					FIncludeLineBreaks = false;
				}

				vSelectToken = Token.ArgumentTokens[2];
				// Any select token that is not DISTINCT writes SELECT ALL.
				if (vSelectToken.TokenOperator == TEDBTokenOperator.toDISTINCT)
				{
					vStringBuilder.Append("SELECT");
					vStringBuilder.Append(' ');
					vStringBuilder.Append("DISTINCT");
				}
				else
				{
					vStringBuilder.Append("SELECT");
					vStringBuilder.Append(' ');
					vStringBuilder.Append("ALL");
				}

				BuildQueryColumns(Token.ArgumentTokens[2]);
				BuildQueryInto(Token.ArgumentTokens[5]);
				BuildQueryFrom(Token.ArgumentTokens[6]);
				BuildQueryWhere(Token.ArgumentTokens[6], Token.ArgumentTokens[7]);
				BuildQueryGroup(Token.ArgumentTokens[8]);
				BuildQueryHaving(Token.ArgumentTokens[9]);
				// The chained query in argument 10 is written before ORDER BY, so ORDER BY comes
				// after the whole set expression.
				if (Token.ArgumentTokens[10] != null)
				{
					NewLine();
					BuildQuery(Token.ArgumentTokens[10], false);
				}

				BuildQueryOrder(Token.ArgumentTokens[11]);
				BuildQueryExtensions(Token);

				if (Token.Parentheses)
				{
					vStringBuilder.Append(')');
				}
			}
			finally
			{
				FIncludeLineBreaks = vSaveIncludeLineBreaks;
			}
		}

		/// <summary>
		/// Writes an INSERT from a statement token whose argument 0 holds the parsed parts. The
		/// target table comes from FROM argument 6, the column list from argument 2, and then
		/// either the VALUES list from argument 3 or, when argument 4 is non-null, the query in
		/// argument 4.
		/// </summary>
		public void BuildInsert(TEDBExprToken Token)
		{
			int ci;
			TEDBExprToken vValuesClauseToken;
			TEDBExprToken vColumnsClauseToken;
			TEDBExprToken vExprToken;

			StringBuilder vStringBuilder = FStringBuilder;

			vExprToken = Token.ArgumentTokens[0];
			NewLine();
			vStringBuilder.Append("INSERT");
			vStringBuilder.Append(' ');
			vStringBuilder.Append("INTO");
			vStringBuilder.Append(' ');
			BuildToken(vExprToken.ArgumentTokens[6].ArgumentTokens[0]);

			vColumnsClauseToken = vExprToken.ArgumentTokens[2];
			NewLine();
			// The column list is written in parentheses even when it is empty, giving "()".
			vStringBuilder.Append('(');
			for (ci = 0; ci <= vColumnsClauseToken.NumArguments - 1; ci++)
			{
				if (ci > 0)
				{
					vStringBuilder.Append(',');
					vStringBuilder.Append(' ');
				}

				BuildToken(vColumnsClauseToken.ArgumentTokens[ci]);
			}

			vStringBuilder.Append(')');
			if (vExprToken.ArgumentTokens[4] == null)
			{
				vValuesClauseToken = vExprToken.ArgumentTokens[3];
				NewLine();
				vStringBuilder.Append("VALUES");
				vStringBuilder.Append(' ');
				for (ci = 0; ci <= vValuesClauseToken.NumArguments - 1; ci++)
				{
					if (ci > 0)
					{
						vStringBuilder.Append(',');
						vStringBuilder.Append(' ');
					}

					BuildExpr(vValuesClauseToken.ArgumentTokens[ci]);
				}
			}
			else
			{
				NewLine();
				BuildQuery(vExprToken.ArgumentTokens[4], false);
			}
		}

		/// <summary>
		/// Writes UPDATE target SET col = expr pairs. Column i in argument 2 is paired with
		/// expression i in argument 3, so both lists must have the same order and the expression
		/// list must be at least as long.
		/// </summary>
		public void BuildUpdate(TEDBExprToken Token)
		{
			int ci;
			TEDBExprToken vExprToken;

			StringBuilder vStringBuilder = FStringBuilder;

			vExprToken = Token.ArgumentTokens[0];
			NewLine();
			vStringBuilder.Append("UPDATE");
			vStringBuilder.Append(' ');
			BuildToken(vExprToken.ArgumentTokens[6].ArgumentTokens[0]);

			NewLine();
			vStringBuilder.Append("SET");
			vStringBuilder.Append(' ');
			int tempForEndVar = vExprToken.ArgumentTokens[2].NumArguments - 1;
			for (ci = 0; ci <= tempForEndVar; ci++)
			{
				if (ci > 0)
				{
					vStringBuilder.Append(',');
					NewLine();
				}

				BuildToken(vExprToken.ArgumentTokens[2].ArgumentTokens[ci]);
				vStringBuilder.Append(' ');
				vStringBuilder.Append('=');
				vStringBuilder.Append(' ');
				BuildExpr(vExprToken.ArgumentTokens[3].ArgumentTokens[ci]);
			}

			// WHERE is written only when argument 7 exists. Predicates stored on the FROM sources
			// are then merged in by BuildQueryWhere, but are not written without it.
			if (vExprToken.ArgumentTokens[7] != null)
			{
				BuildQueryWhere(vExprToken.ArgumentTokens[6], vExprToken.ArgumentTokens[7]);
			}
		}

		/// <summary>
		/// Writes DELETE FROM target. The WHERE clause follows the same rule as in BuildUpdate.
		/// </summary>
		public void BuildDelete(TEDBExprToken Token)
		{
			TEDBExprToken vExprToken;

			StringBuilder vStringBuilder = FStringBuilder;

			vExprToken = Token.ArgumentTokens[0];
			NewLine();
			vStringBuilder.Append("DELETE");
			vStringBuilder.Append(' ');
			vStringBuilder.Append("FROM");
			vStringBuilder.Append(' ');
			BuildToken(vExprToken.ArgumentTokens[6].ArgumentTokens[0]);

			if (vExprToken.ArgumentTokens[7] != null)
			{
				BuildQueryWhere(vExprToken.ArgumentTokens[6], vExprToken.ArgumentTokens[7]);
			}
		}

		/// <summary>
		/// Sends dynamic INSERT/UPDATE/DELETE statement tokens to their builders. Any other token
		/// type is written as an expression. A null token or an unmatched dynamic operator writes
		/// nothing.
		/// </summary>
		public void BuildStatement(TEDBExprToken Token)
		{
			if (Token == null)
			{
				return;
			}

			switch (Token.TokenType)
			{
				case TEDBTokenType.ttDYNSTATEMENT:
					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toINSERT:
							BuildInsert(Token);
							break;
						case TEDBTokenOperator.toUPDATE:
							BuildUpdate(Token);
							break;
						case TEDBTokenOperator.toDELETE:
							BuildDelete(Token);
							break;
					}

					break;
				default:
					BuildExpr(Token);
					break;
			}
		}

		/// <summary>
		/// Writes a full expression tree recursively. The opening parenthesis is written here for
		/// every type except queries, which BuildQuery parenthesises itself. Each case below writes
		/// its own closing parenthesis, so adding a case must keep that pairing.
		/// </summary>
		public void BuildExpr(TEDBExprToken Token)
		{
			if (Token == null)
			{
				return;
			}

			StringBuilder vStringBuilder = FStringBuilder;

			if (Token.Parentheses && (Token.TokenType != TEDBTokenType.ttQUERY))
			{
				vStringBuilder.Append('(');
			}

			switch (Token.TokenType)
			{
				case TEDBTokenType.ttUNARY:
					BuildToken(Token);
					vStringBuilder.Append(' ');
					BuildExpr(Token.LeftToken);
					if (Token.Parentheses)
					{
						vStringBuilder.Append(')');
					}

					break;
				case TEDBTokenType.ttBINARY:
					// With IncludePlan on, binary predicates are laid out with line breaks and the
					// previous setting is restored afterwards. With it off, the saved value is
					// never used, because the finally block only restores while IncludePlan is
					// true.
					bool vSaveIncludeLineBreaks;
					if (FIncludePlan)
					{
						vSaveIncludeLineBreaks = FIncludeLineBreaks;
					}
					else
					{
						vSaveIncludeLineBreaks = false;
					}

					try
					{
						if (FIncludePlan)
						{
							FIncludeLineBreaks = true;
						}

						switch (Token.TokenOperator)
						{
							case TEDBTokenOperator.toAND:
							case TEDBTokenOperator.toOR:
								if (FIncludePlan)
								{
									// An AND/OR that the optimizer named is printed inline, with
									// planning suppressed for its children. Its own plan text then
									// follows after a blank line. For example, "a = 1 AND b = 2"
									// is followed by that AND's plan notes instead of separate
									// notes for each comparison.
									if (!String.IsNullOrEmpty(Token.OptimizeName))
									{
										FIncludePlan = false;
										BuildExpr(Token.LeftToken);
										vStringBuilder.Append(' ');
										BuildToken(Token);
										vStringBuilder.Append(' ');
										BuildExpr(Token.RightToken);
										if (Token.Parentheses)
										{
											vStringBuilder.Append(')');
										}

										FIncludePlan = true;

										NewLine();
										NewLine();
										BuildTokenPlan(Token);
									}
									else
									{
										// An unnamed AND/OR is split so that each operand, with
										// its own plan notes, and the AND/OR keyword sit on
										// separate lines with a blank line between them.
										BuildExpr(Token.LeftToken);
										NewLine();
										NewLine();
										BuildToken(Token);
										NewLine();
										NewLine();
										BuildExpr(Token.RightToken);
										if (Token.Parentheses)
										{
											vStringBuilder.Append(')');
										}
									}
								}
								else
								{
									BuildExpr(Token.LeftToken);
									vStringBuilder.Append(' ');
									BuildToken(Token);
									vStringBuilder.Append(' ');
									BuildExpr(Token.RightToken);
									if (Token.Parentheses)
									{
										vStringBuilder.Append(')');
									}
								}

								break;
							default:

								switch (Token.TokenOperator)
								{
									case TEDBTokenOperator.toEQ:
									case TEDBTokenOperator.toNE:
									case TEDBTokenOperator.toLT:
									case TEDBTokenOperator.toGT:
									case TEDBTokenOperator.toLE:
									case TEDBTokenOperator.toGE:
										BuildExpr(Token.LeftToken);
										vStringBuilder.Append(' ');
										BuildToken(Token);
										vStringBuilder.Append(' ');
										BuildExpr(Token.RightToken);
										if (Token.Parentheses)
										{
											vStringBuilder.Append(')');
										}

										// Comparisons add their plan notes after the closing
										// parenthesis, when IncludePlan is on.
										if (FIncludePlan)
										{
											NewLine();
											NewLine();
											BuildTokenPlan(Token);
										}

										break;
									default:
										BuildExpr(Token.LeftToken);
										vStringBuilder.Append(' ');
										BuildToken(Token);
										vStringBuilder.Append(' ');
										BuildExpr(Token.RightToken);
										// Interval subtraction needs the interval type after the
										// right operand, for example "a - b" followed by the text
										// from IntervalTypeToSQLString.
										if (Token.TokenOperator == TEDBTokenOperator.toSUBINTERVAL)
										{
											vStringBuilder.Append(' ');
											BuildIntervalType(Token);
										}

										if (Token.Parentheses)
										{
											vStringBuilder.Append(')');
										}

										break;
								}

								break;
						}
					}
					finally
					{
						if (FIncludePlan)
						{
							FIncludeLineBreaks = vSaveIncludeLineBreaks;
						}
					}

					break;
				// Extended binary predicates write argument 0, then the keyword from BuildToken,
				// then the remaining arguments in the form each operator needs. IS NULL and IS NOT
				// NULL have no case below, so nothing follows their keyword.
				case TEDBTokenType.ttEXTBINARY:
					if (FIncludePlan)
					{
						vSaveIncludeLineBreaks = FIncludeLineBreaks;
					}
					else
					{
						vSaveIncludeLineBreaks = false;
					}

					try
					{
						if (FIncludePlan)
						{
							FIncludeLineBreaks = true;
						}

						BuildExpr(Token.ArgumentTokens[0]);
						vStringBuilder.Append(' ');
						BuildToken(Token);

						switch (Token.TokenOperator)
						{
							case TEDBTokenOperator.toLIKE:
							case TEDBTokenOperator.toNOTLIKE:
								// LIKE writes every argument after the first separated by spaces.
								// This covers the pattern and any further argument tokens that
								// follow it.
								for (int ci = 1; ci <= Token.NumArguments - 1; ci++)
								{
									vStringBuilder.Append(' ');
									BuildExpr(Token.ArgumentTokens[ci]);
								}

								break;
							// BETWEEN writes argument 1 and then each further argument after AND.
							// For example, three arguments x, 1, 5 give "x BETWEEN 1 AND 5".
							case TEDBTokenOperator.toBETWEEN:
							case TEDBTokenOperator.toNOTBETWEEN:
								vStringBuilder.Append(' ');
								BuildExpr(Token.ArgumentTokens[1]);
								for (int ci = 2; ci <= Token.NumArguments - 1; ci++)
								{
									vStringBuilder.Append(' ');
									vStringBuilder.Append("AND");
									vStringBuilder.Append(' ');
									BuildExpr(Token.ArgumentTokens[ci]);
								}

								break;
							// IN wraps arguments 1 onward in parentheses separated by ", ". For
							// example, x, 1, 2 give "x IN (1, 2)".
							case TEDBTokenOperator.toIN:
							case TEDBTokenOperator.toNOTIN:
								vStringBuilder.Append(' ');
								vStringBuilder.Append('(');
								BuildExpr(Token.ArgumentTokens[1]);
								for (int ci = 2; ci <= Token.NumArguments - 1; ci++)
								{
									vStringBuilder.Append(',');
									vStringBuilder.Append(' ');
									BuildExpr(Token.ArgumentTokens[ci]);
								}

								vStringBuilder.Append(')');
								break;
							case TEDBTokenOperator.toCONTAINS:
							case TEDBTokenOperator.toCONTAINSANY:
							case TEDBTokenOperator.toNOTCONTAINS:
							case TEDBTokenOperator.toNOTCONTAINSANY:
								vStringBuilder.Append(' ');
								BuildExpr(Token.ArgumentTokens[1]);
								break;
						}

						if (Token.Parentheses)
						{
							vStringBuilder.Append(')');
						}

						if (FIncludePlan)
						{
							NewLine();
							NewLine();
							BuildTokenPlan(Token);
						}
					}
					finally
					{
						if (FIncludePlan)
						{
							FIncludeLineBreaks = vSaveIncludeLineBreaks;
						}
					}

					break;
				case TEDBTokenType.ttFUNCREF:
					BuildToken(Token);

					switch (Token.TokenOperator)
					{
						// EXISTS and CASE get a space after the keyword. CASE has no parentheses
						// at all, since its WHEN/ELSE/END form is written below.
						case TEDBTokenOperator.toEXISTS:
						case TEDBTokenOperator.toICASE:
							vStringBuilder.Append(' ');
							break;
					}

					if (Token.TokenOperator != TEDBTokenOperator.toICASE)
					{
						vStringBuilder.Append('(');
					}

					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toSUM:
						case TEDBTokenOperator.toSUMSQUARE:
						case TEDBTokenOperator.toRUNSUM:
						case TEDBTokenOperator.toMIN:
						case TEDBTokenOperator.toMAX:
						case TEDBTokenOperator.toAVG:
						case TEDBTokenOperator.toSTDDEV:
						case TEDBTokenOperator.toCOUNT:
						case TEDBTokenOperator.toLIST:
							// For aggregate functions, TokenID 1 prefixes DISTINCT, 2 prefixes
							// ORDERED and 3 prefixes both, as in COUNT(DISTINCT ORDERED x). Other
							// values add no prefix. Only argument 0 is written.
							switch (Token.TokenID)
							{
								case 1:
									vStringBuilder.Append("DISTINCT");
									vStringBuilder.Append(' ');
									break;
								case 2:
									vStringBuilder.Append("ORDERED");
									vStringBuilder.Append(' ');
									break;
								case 3:
									vStringBuilder.Append("DISTINCT");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("ORDERED");
									vStringBuilder.Append(' ');
									break;
							}

							BuildExpr(Token.ArgumentTokens[0]);
							break;
						// CAST writes the value, then the target type with optional format
						// clauses. The time-format token in argument 3 holds its own AM and PM
						// literals in its sub-arguments 0 and 1. The boolean token in argument 5
						// holds its FALSE and TRUE literals the same way.
						case TEDBTokenOperator.toCAST:
							BuildExpr(Token.ArgumentTokens[0]);
							vStringBuilder.Append(',');
							vStringBuilder.Append(' ');
							BuildDataType(Token.ArgumentTokens[1]);
							if (Token.ArgumentTokens[2] != null)
							{
								vStringBuilder.Append(' ');
								vStringBuilder.Append("DATE");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("FORMAT");
								vStringBuilder.Append(' ');
								BuildExpr(Token.ArgumentTokens[2]);
							}

							if (Token.ArgumentTokens[3] != null)
							{
								vStringBuilder.Append(' ');
								vStringBuilder.Append("TIME");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("FORMAT");
								vStringBuilder.Append(' ');
								BuildExpr(Token.ArgumentTokens[3]);
								TEDBExprToken vAMPMToken = Token.ArgumentTokens[3];
								if (vAMPMToken.ArgumentTokens[0] != null)
								{
									vStringBuilder.Append(' ');
									vStringBuilder.Append("AM");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("LITERAL");
									vStringBuilder.Append(' ');
									BuildExpr(vAMPMToken.ArgumentTokens[0]);
								}

								if (vAMPMToken.ArgumentTokens[1] != null)
								{
									vStringBuilder.Append(' ');
									vStringBuilder.Append("PM");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("LITERAL");
									vStringBuilder.Append(' ');
									BuildExpr(vAMPMToken.ArgumentTokens[1]);
								}
							}

							if (Token.ArgumentTokens[4] != null)
							{
								vStringBuilder.Append(' ');
								vStringBuilder.Append("DECIMAL");
								vStringBuilder.Append(' ');
								vStringBuilder.Append("CHAR");
								vStringBuilder.Append(' ');
								BuildExpr(Token.ArgumentTokens[4]);
							}

							if (Token.ArgumentTokens[5] != null)
							{
								vStringBuilder.Append(' ');
								vStringBuilder.Append("BOOLEAN");
								TEDBExprToken vBooleanToken = Token.ArgumentTokens[5];
								if (vBooleanToken.ArgumentTokens[0] != null)
								{
									vStringBuilder.Append(' ');
									vStringBuilder.Append("FALSE");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("LITERAL");
									vStringBuilder.Append(' ');
									BuildExpr(vBooleanToken.ArgumentTokens[0]);
								}

								if (vBooleanToken.ArgumentTokens[1] != null)
								{
									vStringBuilder.Append(' ');
									vStringBuilder.Append("TRUE");
									vStringBuilder.Append(' ');
									vStringBuilder.Append("LITERAL");
									vStringBuilder.Append(' ');
									BuildExpr(vBooleanToken.ArgumentTokens[1]);
								}
							}

							break;
						// The TRIM variant picks the leading keyword, giving for example
						// TRIM(LEADING x, y), with the two arguments in stored order.
						case TEDBTokenOperator.toTRIMLEADING:
						case TEDBTokenOperator.toTRIMTRAILING:
						case TEDBTokenOperator.toTRIMBOTH:
							switch (Token.TokenOperator)
							{
								case TEDBTokenOperator.toTRIMLEADING:
									vStringBuilder.Append("LEADING");
									break;
								case TEDBTokenOperator.toTRIMTRAILING:
									vStringBuilder.Append("TRAILING");
									break;
								case TEDBTokenOperator.toTRIMBOTH:
									vStringBuilder.Append("BOTH");
									break;
							}

							vStringBuilder.Append(' ');
							BuildExpr(Token.ArgumentTokens[0]);
							vStringBuilder.Append(',');
							vStringBuilder.Append(' ');
							BuildExpr(Token.ArgumentTokens[1]);
							break;
						case TEDBTokenOperator.toEXTRACTYEAR:
						case TEDBTokenOperator.toEXTRACTMONTH:
						case TEDBTokenOperator.toEXTRACTWEEK:
						case TEDBTokenOperator.toEXTRACTDAY:
						case TEDBTokenOperator.toEXTRACTDAYOFWEEK:
						case TEDBTokenOperator.toEXTRACTDAYOFYEAR:
						case TEDBTokenOperator.toEXTRACTHOUR:
						case TEDBTokenOperator.toEXTRACTMINUTE:
						case TEDBTokenOperator.toEXTRACTSECOND:
						case TEDBTokenOperator.toEXTRACTMSECOND:

							// The extract field keyword is written first, giving for example
							// EXTRACT(YEAR, d).
							switch (Token.TokenOperator)
							{
								case TEDBTokenOperator.toEXTRACTYEAR:
									vStringBuilder.Append("YEAR");
									break;
								case TEDBTokenOperator.toEXTRACTMONTH:
									vStringBuilder.Append("MONTH");
									break;
								case TEDBTokenOperator.toEXTRACTWEEK:
									vStringBuilder.Append("WEEK");
									break;
								case TEDBTokenOperator.toEXTRACTDAY:
									vStringBuilder.Append("DAY");
									break;
								case TEDBTokenOperator.toEXTRACTDAYOFWEEK:
									vStringBuilder.Append("DAYOFWEEK");
									break;
								case TEDBTokenOperator.toEXTRACTDAYOFYEAR:
									vStringBuilder.Append("DAYOFYEAR");
									break;
								case TEDBTokenOperator.toEXTRACTHOUR:
									vStringBuilder.Append("HOUR");
									break;
								case TEDBTokenOperator.toEXTRACTMINUTE:
									vStringBuilder.Append("MINUTE");
									break;
								case TEDBTokenOperator.toEXTRACTSECOND:
									vStringBuilder.Append("SECOND");
									break;
								case TEDBTokenOperator.toEXTRACTMSECOND:
									vStringBuilder.Append("MSECOND");
									break;
							}

							vStringBuilder.Append(',');
							vStringBuilder.Append(' ');
							BuildExpr(Token.ArgumentTokens[0]);
							break;
						// CASE reads conditions from argument 0 and results from argument 1 by the
						// same index. A condition token with the DEFAULT operator becomes ELSE.
						// For example, conditions [c1, DEFAULT] and results [r1, r2] give "CASE
						// WHEN c1 THEN r1 ELSE r2 END" split by NewLine calls.
						case TEDBTokenOperator.toICASE:
							NewLine();
							for (int ci = 0; ci <= Token.ArgumentTokens[0].NumArguments - 1; ci++)
							{
								if (Token.ArgumentTokens[0].ArgumentTokens[ci].TokenOperator != TEDBTokenOperator.toDEFAULT)
								{
									vStringBuilder.Append("WHEN");
									vStringBuilder.Append(' ');
									BuildExpr(Token.ArgumentTokens[0].ArgumentTokens[ci]);
									vStringBuilder.Append(' ');
									vStringBuilder.Append("THEN");
									vStringBuilder.Append(' ');
								}
								else
								{
									vStringBuilder.Append("ELSE");
									vStringBuilder.Append(' ');
								}

								BuildExpr(Token.ArgumentTokens[1].ArgumentTokens[ci]);
								NewLine();
							}

							vStringBuilder.Append("END");
							break;
						// All other functions write their arguments as a comma-separated list, so
						// a function with none gives empty parentheses, as in CURRENT_DATE().
						default:
							for (int ci = 0; ci <= Token.NumArguments - 1; ci++)
							{
								if (ci > 0)
								{
									vStringBuilder.Append(',');
									vStringBuilder.Append(' ');
								}

								BuildExpr(Token.ArgumentTokens[ci]);
							}

							break;
					}

					if (Token.TokenOperator != TEDBTokenOperator.toICASE)
					{
						vStringBuilder.Append(')');
					}

					if (Token.Parentheses)
					{
						vStringBuilder.Append(')');
					}

					break;
				// A row value always writes its own parentheses. When the token is also flagged
				// Parentheses, the output has two levels, as in ((a, b)).
				case TEDBTokenType.ttROWVALUE:
					vStringBuilder.Append('(');
					for (int ci = 0; ci <= Token.NumArguments - 1; ci++)
					{
						if (ci > 0)
						{
							vStringBuilder.Append(',');
							vStringBuilder.Append(' ');
						}

						BuildExpr(Token.ArgumentTokens[ci]);
					}

					vStringBuilder.Append(')');
					if (Token.Parentheses)
					{
						vStringBuilder.Append(')');
					}

					break;
				// A subquery in an expression is written on one line with no indentation.
				// FIndentationLevel stays at -1 after this returns.
				case TEDBTokenType.ttQUERY:
					FIndentationLevel = -1;
					BuildQuery(Token, true);
					break;
				// Leaf tokens such as constants, names and parameters are written by BuildToken
				// alone.
				default:
					BuildToken(Token);
					if (Token.Parentheses)
					{
						vStringBuilder.Append(')');
					}

					break;
			}
		}

		/// <summary>
		/// Empties the buffer for reuse. Options and indentation level keep their current values.
		/// </summary>
		public void ClearExpr()
		{
			FStringBuilder.Length = 0;
		}

		/// <summary>
		/// The methods from here on forward to TObjectHelper, passing this instance or the given
		/// Self.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4u)]
		public static string ClassName(TEDBExprBuilder.gi Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(TEDBExprBuilder.gi Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(TEDBExprBuilder.gi Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(TEDBExprBuilder.gi Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(TEDBExprBuilder.gi Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static MemberInfo MethodAddress(TEDBExprBuilder.gi Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(TEDBExprBuilder.gi Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Runs edbexpr's class constructor before this type is first used.
		/// </summary>
		static TEDBExprBuilder()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbexpr).TypeHandle);
		}

		/// <summary>
		/// Nested class whose constructor records TEDBExprBuilder's type handle in
		/// FInstanceTypeHandle. Its static constructor creates the single acy instance and then
		/// runs TEDBExprBuilder's class constructor. xg returns a new TEDBExprBuilder with default
		/// settings.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class gi : Borland.Delphi.g
		{
			public static gi acy;
			public gi()
			{
				FInstanceTypeHandle = typeof(TEDBExprBuilder).TypeHandle;
			}

			static gi()
			{
				acy = new gi();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBExprBuilder).TypeHandle);
			}

			public virtual object xg()
			{
				object result = new TEDBExprBuilder();
				return result;
			}
		}
	}
}
