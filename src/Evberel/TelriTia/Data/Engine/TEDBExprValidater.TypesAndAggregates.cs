/*
 * Works out the result type of expressions for a validator, and checks and rewrites expression
 * tokens. Data types and subtypes are integer codes declared at the top of the class. Three lookup
 * methods return the result data type, subtype and collation of a binary operator from its operand
 * types, and return 0 (dtNONE or stNONE) for any pairing their tables do not list.
 * ValidateMultipleExpressions uses the first typed argument as a reference, types dynamic
 * parameters from it, then widens the result through CheckTypePromotion. The aggregate validators
 * type their result from their first argument, and AVG, STDDEV and RUNSUM add hidden SUM, COUNT or
 * SUMSQUARE arguments through AddAggregateArguments.
 */
using System;
namespace Evberel.TelriTia.Data.Engine
{
	using Borland.Delphi;
	public partial class TEDBExprValidater
	{
		/// <summary>
		/// The order of these codes matters because later range tests rely on it: 5..9 (SMALLINT to
		/// DECIMAL) means any numeric type, 5..7 means the exact integer types, 13..14 means either
		/// interval kind, and TransformBooleanExpr tests 4..7. Renumbering or inserting a code
		/// would silently change those ranges.
		/// </summary>
		private const int dtNONE = 0;
		private const int dtSTRING = 1;
		private const int dtBYTES = 2;
		private const int dtLOB = 3;
		private const int dtBOOLEAN = 4;
		private const int dtSMALLINT = 5;
		private const int dtINTEGER = 6;
		private const int dtBIGINT = 7;
		private const int dtFLOAT = 8;
		private const int dtDECIMAL = 9;
		private const int dtDATE = 10;
		private const int dtTIME = 11;
		private const int dtTIMESTAMP = 12;
		private const int dtYEARMONTHINTERVAL = 13;
		private const int dtDAYTIMEINTERVAL = 14;

		/// <summary>
		/// Two kinds of subtype share this space. FIXEDLENGTH, PADDEDLENGTH and TEXT are whole
		/// codes for strings, bytes and LOBs. MSECOND to DAY are single bits (8, 16, 32, 64, 128)
		/// that are ORed to record which fields an interval has, so stHOUR | stMINUTE is 96.
		/// </summary>
		private const int stNONE = 0;
		private const int stFIXEDLENGTH = 130;
		private const int stPADDEDLENGTH = 140;
		private const int stTEXT = 150;
		private const int stMSECOND = 8;
		private const int stSECOND = 16;
		private const int stMINUTE = 32;
		private const int stHOUR = 64;
		private const int stDAY = 128;

		//Binary (operators)
		internal int GetBinaryResultDataType(TEDBTokenOperator Operator, int LeftDataType, int LeftSubType, int RightDataType, int RightSubType)
		{
			// Result stays dtNONE (0) unless a case below matches, so any operator and type pair
			// that is not listed gives dtNONE.
			int Result = 0;
			switch (Operator)
			{
				case TEDBTokenOperator.toAND:
				case TEDBTokenOperator.toOR:
				case TEDBTokenOperator.toNE:
				case TEDBTokenOperator.toLT:
				case TEDBTokenOperator.toLE:
				case TEDBTokenOperator.toGT:
				case TEDBTokenOperator.toGE:
				case TEDBTokenOperator.toEQ:
				{
					// Comparisons and AND/OR always give BOOLEAN. The operand types are not
					// examined here.
					Result = dtBOOLEAN;
					break;
				}
				case TEDBTokenOperator.toADD:
				{
					// STRING + STRING and BYTES + BYTES keep their type, and any pairing with a
					// LOB gives LOB. STRING + BYTES matches nothing and gives dtNONE.
					switch (LeftDataType)
					{
						case dtSTRING:
						{
							switch (RightDataType)
							{
								case dtSTRING:
								{
									Result = dtSTRING;
									break;
								}
								case dtLOB:
								{
									Result = dtLOB;
									break;
								}
							}
							break;
						}
						case dtBYTES:
						{
							switch (RightDataType)
							{
								case dtBYTES:
								{
									Result = dtBYTES;
									break;
								}
								case dtLOB:
								{
									Result = dtLOB;
									break;
								}
							}
							break;
						}
						case dtLOB:
						{
							switch (RightDataType)
							{
								case dtSTRING:
								case dtBYTES:
								case dtLOB:
								{
									Result = dtLOB;
									break;
								}
							}
							break;
						}
						// Integer results widen. SMALLINT + SMALLINT gives INTEGER, not SMALLINT,
						// and a mixed pair takes the wider type. An integer plus an interval gives
						// that interval.
						case dtSMALLINT:
						case dtINTEGER:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								{
									Result = dtINTEGER;
									break;
								}
								case dtBIGINT:
								{
									Result = dtBIGINT;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
								case dtYEARMONTHINTERVAL:
								{
									Result = dtYEARMONTHINTERVAL;
									break;
								}
								case dtDAYTIMEINTERVAL:
								{
									Result = dtDAYTIMEINTERVAL;
									break;
								}
							}
							break;
						}
						case dtBIGINT:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								{
									Result = dtBIGINT;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
								case dtYEARMONTHINTERVAL:
								{
									Result = dtYEARMONTHINTERVAL;
									break;
								}
								case dtDAYTIMEINTERVAL:
								{
									Result = dtDAYTIMEINTERVAL;
									break;
								}
							}
							break;
						}
						case dtFLOAT:
						{
							// FLOAT with any numeric right operand (5..9) gives FLOAT. FLOAT plus
							// an interval gives dtNONE.
							if (RightDataType >= dtSMALLINT && RightDataType <= dtDECIMAL)
							{
								Result = dtFLOAT;
							}
							break;
						}
						case dtDECIMAL:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
							}
							break;
						}
						// DATE + year-month interval stays DATE. With a day-time interval, a
						// subtype of exactly stDAY (128) keeps DATE, and a subtype with any time
						// field gives TIMESTAMP. For example, stDAY | stHOUR = 192 gives
						// TIMESTAMP.
						case dtDATE:
						{
							switch (RightDataType)
							{
								case dtYEARMONTHINTERVAL:
								{
									Result = dtDATE;
									break;
								}
								case dtDAYTIMEINTERVAL:
								{
									switch (RightSubType)
									{
										case stDAY:
										{
											Result = dtDATE;
											break;
										}
										// The listed subtypes are the runs of adjacent fields. A
										// gapped set such as stDAY | stMINUTE (160) is not listed
										// and gives dtNONE.
										case stMSECOND:
										case stSECOND:
										case stSECOND | stMSECOND:
										case stMINUTE:
										case stMINUTE | stSECOND:
										case stMINUTE | stSECOND | stMSECOND:
										case stHOUR:
										case stHOUR | stMINUTE:
										case stHOUR | stMINUTE | stSECOND:
										case stHOUR | stMINUTE | stSECOND | stMSECOND:
										case stDAY | stHOUR:
										case stDAY | stHOUR | stMINUTE:
										case stDAY | stHOUR | stMINUTE | stSECOND:
										case stDAY | stHOUR | stMINUTE | stSECOND | stMSECOND:
										{
											Result = dtTIMESTAMP;
											break;
										}
									}
									break;
								}
							}
							break;
						}
						case dtTIME:
						{
							// TIME accepts only a day-time interval without the stDAY bit. Any
							// subtype that includes days, and any other right type, gives dtNONE.
							if (RightDataType == dtDAYTIMEINTERVAL)
							{
								switch (RightSubType)
								{
									case stMSECOND:
									case stSECOND:
									case stSECOND | stMSECOND:
									case stMINUTE:
									case stMINUTE | stSECOND:
									case stMINUTE | stSECOND | stMSECOND:
									case stHOUR:
									case stHOUR | stMINUTE:
									case stHOUR | stMINUTE | stSECOND:
									case stHOUR | stMINUTE | stSECOND | stMSECOND:
									{
										Result = dtTIME;
										break;
									}
								}
							}
							break;
						}
						case dtTIMESTAMP:
						{
							// TIMESTAMP plus either interval kind gives TIMESTAMP, whatever the
							// interval's subtype.
							if (RightDataType == dtYEARMONTHINTERVAL || RightDataType == dtDAYTIMEINTERVAL)
							{
								Result = dtTIMESTAMP;
							}
							break;
						}
						case dtYEARMONTHINTERVAL:
						{
							// With the interval on the left, adding an exact integer or the same
							// interval kind keeps the interval. Adding DATE gives DATE, and adding
							// TIME or TIMESTAMP gives TIMESTAMP. Operand order matters: TIME on
							// the left with a year-month interval gives dtNONE. Mixing the two
							// interval kinds also gives dtNONE.
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								case dtYEARMONTHINTERVAL:
								{
									Result = dtYEARMONTHINTERVAL;
									break;
								}
								case dtDATE:
								{
									Result = dtDATE;
									break;
								}
								case dtTIME:
								case dtTIMESTAMP:
								{
									Result = dtTIMESTAMP;
									break;
								}
							}
							break;
						}
						case dtDAYTIMEINTERVAL:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								case dtDAYTIMEINTERVAL:
								{
									Result = dtDAYTIMEINTERVAL;
									break;
								}
								case dtDATE:
								{
									// This mirrors DATE + day-time interval, but the test is on
									// LeftSubType because the interval is now the left operand.
									switch (LeftSubType)
									{
										case stDAY:
										{
											Result = dtDATE;
											break;
										}
										case stMSECOND:
										case stSECOND:
										case stSECOND | stMSECOND:
										case stMINUTE:
										case stMINUTE | stSECOND:
										case stMINUTE | stSECOND | stMSECOND:
										case stHOUR:
										case stHOUR | stMINUTE:
										case stHOUR | stMINUTE | stSECOND:
										case stHOUR | stMINUTE | stSECOND | stMSECOND:
										case stDAY | stHOUR:
										case stDAY | stHOUR | stMINUTE:
										case stDAY | stHOUR | stMINUTE | stSECOND:
										case stDAY | stHOUR | stMINUTE | stSECOND | stMSECOND:
										{
											Result = dtTIMESTAMP;
											break;
										}
									}
									break;
								}
								case dtTIME:
								{
									switch (LeftSubType)
									{
										case stMSECOND:
										case stSECOND:
										case stSECOND | stMSECOND:
										case stMINUTE:
										case stMINUTE | stSECOND:
										case stMINUTE | stSECOND | stMSECOND:
										case stHOUR:
										case stHOUR | stMINUTE:
										case stHOUR | stMINUTE | stSECOND:
										case stHOUR | stMINUTE | stSECOND | stMSECOND:
										{
											Result = dtTIME;
											break;
										}
									}
									break;
								}
								case dtTIMESTAMP:
								{
									Result = dtTIMESTAMP;
									break;
								}
							}
							break;
						}
					}
					break;
				}
				case TEDBTokenOperator.toSUB:
				{
					// Subtraction has no string, bytes or LOB cases, so those operands give
					// dtNONE. An integer minus an interval also gives dtNONE, although integer +
					// interval is accepted.
					switch (LeftDataType)
					{
						case dtSMALLINT:
						case dtINTEGER:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								{
									Result = dtINTEGER;
									break;
								}
								case dtBIGINT:
								{
									Result = dtBIGINT;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
							}
							break;
						}
						case dtBIGINT:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								{
									Result = dtBIGINT;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
							}
							break;
						}
						case dtFLOAT:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtDECIMAL)
							{
								Result = dtFLOAT;
							}
							break;
						}
						case dtDECIMAL:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
							}
							break;
						}
						case dtDATE:
						{
							// DATE - DATE gives a day-time interval, whose subtype
							// GetBinaryResultSubType sets to stDAY. DATE minus an interval follows
							// the same rules as addition.
							switch (RightDataType)
							{
								case dtDATE:
								{
									Result = dtDAYTIMEINTERVAL;
									break;
								}
								case dtYEARMONTHINTERVAL:
								{
									Result = dtDATE;
									break;
								}
								case dtDAYTIMEINTERVAL:
								{
									switch (RightSubType)
									{
										case stDAY:
										{
											Result = dtDATE;
											break;
										}
										case stMSECOND:
										case stSECOND:
										case stSECOND | stMSECOND:
										case stMINUTE:
										case stMINUTE | stSECOND:
										case stMINUTE | stSECOND | stMSECOND:
										case stHOUR:
										case stHOUR | stMINUTE:
										case stHOUR | stMINUTE | stSECOND:
										case stHOUR | stMINUTE | stSECOND | stMSECOND:
										case stDAY | stHOUR:
										case stDAY | stHOUR | stMINUTE:
										case stDAY | stHOUR | stMINUTE | stSECOND:
										case stDAY | stHOUR | stMINUTE | stSECOND | stMSECOND:
										{
											Result = dtTIMESTAMP;
											break;
										}
									}
									break;
								}
							}
							break;
						}
						case dtTIME:
						{
							// TIME - TIME gives a day-time interval. TIME minus a day-time
							// interval keeps TIME only when the interval has no day field.
							switch (RightDataType)
							{
								case dtTIME:
								{
									Result = dtDAYTIMEINTERVAL;
									break;
								}
								case dtDAYTIMEINTERVAL:
								{
									switch (RightSubType)
									{
										case stMSECOND:
										case stSECOND:
										case stSECOND | stMSECOND:
										case stMINUTE:
										case stMINUTE | stSECOND:
										case stMINUTE | stSECOND | stMSECOND:
										case stHOUR:
										case stHOUR | stMINUTE:
										case stHOUR | stMINUTE | stSECOND:
										case stHOUR | stMINUTE | stSECOND | stMSECOND:
										{
											Result = dtTIME;
											break;
										}
									}
									break;
								}
							}
							break;
						}
						case dtTIMESTAMP:
						{
							// TIMESTAMP minus DATE or TIMESTAMP gives a day-time interval.
							// TIMESTAMP minus either interval kind stays TIMESTAMP.
							switch (RightDataType)
							{
								case dtDATE:
								case dtTIMESTAMP:
								{
									Result = dtDAYTIMEINTERVAL;
									break;
								}
								case dtYEARMONTHINTERVAL:
								case dtDAYTIMEINTERVAL:
								{
									Result = dtTIMESTAMP;
									break;
								}
							}
							break;
						}
						case dtYEARMONTHINTERVAL:
						{
							// An interval accepts subtracting an exact integer (5..7) or the same
							// interval kind. FLOAT and DECIMAL give dtNONE here.
							if ((RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT) || RightDataType == dtYEARMONTHINTERVAL)
							{
								Result = dtYEARMONTHINTERVAL;
							}
							break;
						}
						case dtDAYTIMEINTERVAL:
						{
							if ((RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT) || RightDataType == dtDAYTIMEINTERVAL)
							{
								Result = dtDAYTIMEINTERVAL;
							}
							break;
						}
					}
					break;
				}
				case TEDBTokenOperator.toMUL:
				{
					// Numeric pairs give the same results as addition. An exact integer times an
					// interval, in either order, gives the interval. An interval times FLOAT,
					// DECIMAL or another interval gives dtNONE.
					switch (LeftDataType)
					{
						case dtSMALLINT:
						case dtINTEGER:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								{
									Result = dtINTEGER;
									break;
								}
								case dtBIGINT:
								{
									Result = dtBIGINT;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
								case dtYEARMONTHINTERVAL:
								{
									Result = dtYEARMONTHINTERVAL;
									break;
								}
								case dtDAYTIMEINTERVAL:
								{
									Result = dtDAYTIMEINTERVAL;
									break;
								}
							}
							break;
						}
						case dtBIGINT:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								{
									Result = dtBIGINT;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
								case dtYEARMONTHINTERVAL:
								{
									Result = dtYEARMONTHINTERVAL;
									break;
								}
								case dtDAYTIMEINTERVAL:
								{
									Result = dtDAYTIMEINTERVAL;
									break;
								}
							}
							break;
						}
						case dtFLOAT:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtDECIMAL)
							{
								Result = dtFLOAT;
							}
							break;
						}
						case dtDECIMAL:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
							}
							break;
						}
						case dtYEARMONTHINTERVAL:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
							{
								Result = dtYEARMONTHINTERVAL;
							}
							break;
						}
						case dtDAYTIMEINTERVAL:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
							{
								Result = dtDAYTIMEINTERVAL;
							}
							break;
						}
					}
					break;
				}
				case TEDBTokenOperator.toDIV:
				{
					// Integer division gives FLOAT, not an integer: INTEGER / INTEGER is typed
					// FLOAT. An exact integer divided by DECIMAL gives DECIMAL. An interval may be
					// divided only by an exact integer, and an integer divided by an interval
					// gives dtNONE.
					switch (LeftDataType)
					{
						case dtSMALLINT:
						case dtINTEGER:
						case dtBIGINT:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
							}
							break;
						}
						case dtFLOAT:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtDECIMAL)
							{
								Result = dtFLOAT;
							}
							break;
						}
						case dtDECIMAL:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								case dtBIGINT:
								case dtDECIMAL:
								{
									Result = dtDECIMAL;
									break;
								}
								case dtFLOAT:
								{
									Result = dtFLOAT;
									break;
								}
							}
							break;
						}
						case dtYEARMONTHINTERVAL:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
							{
								Result = dtYEARMONTHINTERVAL;
							}
							break;
						}
						case dtDAYTIMEINTERVAL:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
							{
								Result = dtDAYTIMEINTERVAL;
							}
							break;
						}
					}
					break;
				}
				case TEDBTokenOperator.toMOD:
				{
					// MOD accepts only exact integers and intervals, so a FLOAT or DECIMAL operand
					// gives dtNONE. SMALLINT MOD SMALLINT is typed INTEGER, and any BIGINT operand
					// makes the result BIGINT.
					switch (LeftDataType)
					{
						case dtSMALLINT:
						case dtINTEGER:
						{
							switch (RightDataType)
							{
								case dtSMALLINT:
								case dtINTEGER:
								{
									Result = dtINTEGER;
									break;
								}
								case dtBIGINT:
								{
									Result = dtBIGINT;
									break;
								}
							}
							break;
						}
						case dtBIGINT:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
							{
								Result = dtBIGINT;
							}
							break;
						}
						case dtYEARMONTHINTERVAL:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
							{
								Result = dtYEARMONTHINTERVAL;
							}
							break;
						}
						case dtDAYTIMEINTERVAL:
						{
							if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
							{
								Result = dtDAYTIMEINTERVAL;
							}
							break;
						}
					}
					break;
				}
				// toNONE, and any operator without a case here such as the unary ones, keeps
				// dtNONE.
				case TEDBTokenOperator.toNONE:
				{
					break;
				}
			}

			return Result;

		}

		internal int GetUnaryResultSubType(TEDBTokenOperator Operator, int LeftDataType, int LeftSubType)
		{
			// NOT always gives subtype 0, and NEGATE passes the operand's subtype through, so a
			// negated interval keeps its field bits. Any other operator gives 0.
			int Result = 0;
			if (Operator == TEDBTokenOperator.toNOT)
			{
				Result = 0;
			}
			else
			{
				if (Operator == TEDBTokenOperator.toNEGATE)
				{
					Result = LeftSubType;
				}
			}
			return Result;

		}

		internal int GetBinaryResultSubType(TEDBTokenOperator Operator, int LeftDataType, int LeftSubType, int RightDataType, int RightSubType)
		{
			// Result defaults to 0 (stNONE), which is the answer for comparisons, logical
			// operators and any pairing not handled below.
			int Result = 0;
			switch (Operator)
			{
				case TEDBTokenOperator.toADD:
				{
					switch (LeftDataType)
					{
						case dtSTRING:
						{
							// STRING + LOB has result type LOB, so it takes the LOB's subtype.
							if (RightDataType == dtLOB)
							{
								Result = RightSubType;
							}
							else
							{
								// String and byte subtypes are the codes 130/140/150, not bit
								// masks. Equal codes keep the code, and mixed codes give a plain
								// string (subtype NONE).
								Result = (LeftSubType == RightSubType) ? LeftSubType : stNONE;
							}
							break;
						}
						case dtBYTES:
						{
							if (RightDataType == dtLOB)
							{
								Result = RightSubType;
							}
							else
							{
								Result = (LeftSubType == RightSubType) ? LeftSubType : stNONE;
							}
							break;
						}
						case dtLOB:
						{
							// A LOB on the left always keeps its own subtype, whatever the right
							// operand is.
							Result = LeftSubType;
							break;
						}
						case dtSMALLINT:
						case dtINTEGER:
						case dtBIGINT:
						{
							// When an integer is added to an interval the result is the interval,
							// so it takes the interval's field bits. Otherwise the integer's own
							// subtype is kept. FLOAT, DECIMAL, DATE, TIME and TIMESTAMP on the
							// left have no case and give 0.
							if (RightDataType >= dtYEARMONTHINTERVAL && RightDataType <= dtDAYTIMEINTERVAL)
							{
								Result = RightSubType;
							}
							else
							{
								Result = LeftSubType;
							}
							break;
						}
						case dtYEARMONTHINTERVAL:
						case dtDAYTIMEINTERVAL:
						{
							if (RightDataType >= dtYEARMONTHINTERVAL && RightDataType <= dtDAYTIMEINTERVAL)
							{
								// Two intervals combine their field bits. For example, stDAY (128)
								// with stHOUR | stMINUTE (96) gives 224.
								Result = LeftSubType | RightSubType;
							}
							else
							{
								Result = LeftSubType;
							}
							break;
						}
					}
					break;
				}
				case TEDBTokenOperator.toSUB:
				{
					switch (LeftDataType)
					{
						case dtDATE:
						{
							// The subtraction results that are day-time intervals get fixed field
							// sets. DATE - DATE gives stDAY (128), TIME - TIME gives hour to
							// msecond (120), and TIMESTAMP minus DATE or TIMESTAMP gives all five
							// fields (248).
							if (RightDataType == dtDATE)
							{
								Result = stDAY;
							}
							break;
						}
						case dtTIME:
						{
							if (RightDataType == dtTIME)
							{
								Result = stHOUR | stMINUTE | stSECOND | stMSECOND;
							}
							break;
						}
						case dtTIMESTAMP:
						{
							if (RightDataType == dtDATE || RightDataType == dtTIMESTAMP)
							{
								Result = stDAY | stHOUR | stMINUTE | stSECOND | stMSECOND;
							}
							break;
						}
						default:
						{
							// Left types outside the interval range fall into the empty branch and
							// keep 0. For an interval on the left, the field bits combine as in
							// addition.
							if (LeftDataType < dtYEARMONTHINTERVAL || LeftDataType > dtDAYTIMEINTERVAL)
							{
							}
							else
							{
								if (RightDataType >= dtYEARMONTHINTERVAL && RightDataType <= dtDAYTIMEINTERVAL)
								{
									Result = LeftSubType | RightSubType;
								}
								else
								{
									Result = LeftSubType;
								}
							}
							break;
						}
					}
					break;
				}
				case TEDBTokenOperator.toMUL:
				{
					// An exact integer times an interval takes the interval's bits. An interval on
					// the left keeps its bits, ORed with the right operand's bits when that is
					// also an interval. FLOAT or DECIMAL on the left gives 0.
					if (LeftDataType >= dtSMALLINT && LeftDataType <= dtBIGINT)
					{
						if (RightDataType >= dtYEARMONTHINTERVAL && RightDataType <= dtDAYTIMEINTERVAL)
						{
							Result = RightSubType;
						}
						else
						{
							Result = LeftSubType;
						}
					}
					else
					{
						if (LeftDataType >= dtYEARMONTHINTERVAL && LeftDataType <= dtDAYTIMEINTERVAL)
						{
							if (RightDataType >= dtYEARMONTHINTERVAL && RightDataType <= dtDAYTIMEINTERVAL)
							{
								Result = LeftSubType | RightSubType;
							}
							else
							{
								Result = LeftSubType;
							}
						}
					}
					break;
				}
				case TEDBTokenOperator.toDIV:
				case TEDBTokenOperator.toMOD:
				{
					// Only an interval on the left gives a non-zero subtype for DIV and MOD. The
					// rule is the same as for multiplication.
					if (LeftDataType >= dtYEARMONTHINTERVAL && LeftDataType <= dtDAYTIMEINTERVAL)
					{
						if (RightDataType >= dtYEARMONTHINTERVAL && RightDataType <= dtDAYTIMEINTERVAL)
						{
							Result = LeftSubType | RightSubType;
						}
						else
						{
							Result = LeftSubType;
						}
					}
					break;
				}
			}
			return Result;

		}

		internal int GetBinaryResultCollation(TEDBTokenOperator Operator, int LeftDataType, int LeftSubType, int LeftCollation, int RightDataType, int RightSubType, int RightCollation)
		{
			// Only addition carries a collation, and it is always taken from the left operand. A
			// STRING on the left gives its collation even when the right operand is a LOB. A LOB
			// gives its collation only when its subtype is stTEXT. Every other case gives 0.
			int Result = 0;
			if (Operator == TEDBTokenOperator.toADD)
			{
				switch (LeftDataType)
				{
					case dtSTRING:
					{
						Result = LeftCollation;
						break;
					}
					case dtLOB:
					{
						if (LeftSubType == stTEXT)
						{
							Result = LeftCollation;
						}
						break;
					}
				}
			}
			return Result;

		}
		//Multiple
		internal void ValidateMultipleExpressions(int ArgumentOffset, TEDBExprToken Token)
		{
			// Treats the arguments from ArgumentOffset to the end as alternatives that share one
			// result type. The first argument that is neither a NULL constant nor a dynamic
			// parameter becomes the reference type.
			int i;
			TEDBExprToken NonNullToken = null;
			// The earliest qualifying argument wins. For arguments NULL, ?, an INTEGER column and
			// a FLOAT column, the reference is the INTEGER column.
			for (i = ArgumentOffset; i <= Token.NumArguments - 1; i++)
			{
				if (!Token.ArgumentTokens[i].NullConstant && Token.ArgumentTokens[i].TokenType != TEDBTokenType.ttDYNPARAMREF)
				{
					NonNullToken = Token.ArgumentTokens[i];
					break;
				}
			}

			if (NonNullToken == null)
			{
				// When no argument carries a type, each dynamic parameter is reported as
				// uninferable, and then the general NULL error is raised on the first argument in
				// range.
				for (i = ArgumentOffset; i <= Token.NumArguments - 1; i++)
					if (Token.ArgumentTokens[i].TokenType == TEDBTokenType.ttDYNPARAMREF)
					{
						InvalidToken(Token.ArgumentTokens[i], "dynamic parameter type cannot be inferred");
					}
				InvalidToken(Token.ArgumentTokens[ArgumentOffset], "at least one of the result expressions must be non-NULL");
			}

			// Dynamic parameters take the reference's type before CheckArgumentTypes runs, so they
			// are checked with a type like every other argument.
			for (i = ArgumentOffset; i <= Token.NumArguments - 1; i++)
				if (Token.ArgumentTokens[i].TokenType == TEDBTokenType.ttDYNPARAMREF)
				{
					Token.ArgumentTokens[i].SourceToken.AssignType(NonNullToken);
					AssignSourceType(Token.ArgumentTokens[i]);
				}

			for (i = ArgumentOffset; i <= Token.NumArguments - 1; i++)
				CheckArgumentTypes(Token.ArgumentTokens[i], NonNullToken);

			// The token starts with the reference's type, and each argument may then widen it. For
			// INTEGER, BIGINT and DECIMAL arguments, the token goes INTEGER, then BIGINT, then
			// DECIMAL. Comparing the reference with itself changes nothing.
			Token.AssignType(NonNullToken);

			for (i = ArgumentOffset; i <= Token.NumArguments - 1; i++)
				CheckTypePromotion(Token, Token.ArgumentTokens[i]);

		}


		/// <summary>
		/// Widens Token so that it can hold CompareToken's values, and never narrows it. FLOAT,
		/// date, time and interval tokens have no case and stay as they are.
		/// </summary>
		internal void CheckTypePromotion(TEDBExprToken Token, TEDBExprToken CompareToken)
		{
			switch (Token.DataType)
			{
				case dtSTRING:
				{
					switch (CompareToken.DataType)
					{
						case dtSTRING:
						{
							// A fixed-length or padded string compared with a plain string
							// (subtype stNONE) becomes plain. DataType is set to the same code, so
							// only the subtype actually changes. The length check follows, so
							// CHAR(10) against VARCHAR(30) becomes plain with length 30.
							if (Token.SubType == stFIXEDLENGTH || Token.SubType == stPADDEDLENGTH)
							{
								if (CompareToken.SubType == stNONE)
								{
									Token.DataType = CompareToken.DataType;
									Token.SubType = CompareToken.SubType;
								}
							}
							if (CompareToken.Length > Token.Length)
							{
								Token.Length = CompareToken.Length;
							}
							break;
						}
						case dtLOB:
						{
							// A string is replaced by the whole LOB type only when that LOB is
							// text. Bytes, below, take any LOB's type.
							if (CompareToken.SubType == stTEXT)
							{
								Token.AssignType(CompareToken);
							}
							break;
						}
					}
					break;
				}
				case dtBYTES:
				{
					switch (CompareToken.DataType)
					{
						case dtBYTES:
						{
							if (Token.SubType == stFIXEDLENGTH || Token.SubType == stPADDEDLENGTH)
							{
								if (CompareToken.SubType == stNONE)
								{
									Token.DataType = CompareToken.DataType;
									Token.SubType = CompareToken.SubType;
								}
							}
							if (CompareToken.Length > Token.Length)
							{
								Token.Length = CompareToken.Length;
							}
							break;
						}
						case dtLOB:
						{
							Token.AssignType(CompareToken);
							break;
						}
					}
					break;
				}
				case dtSMALLINT:
				{
					// The numeric ladder runs SMALLINT, INTEGER, BIGINT, then FLOAT or DECIMAL,
					// and a narrower token takes the entire type of a wider one. For example,
					// SMALLINT compared with DECIMAL takes DECIMAL with its scale.
					if (CompareToken.DataType >= dtINTEGER && CompareToken.DataType <= dtDECIMAL)
					{
						Token.AssignType(CompareToken);
					}
					break;
				}
				case dtINTEGER:
				{
					if (CompareToken.DataType >= dtBIGINT && CompareToken.DataType <= dtDECIMAL)
					{
						Token.AssignType(CompareToken);
					}
					break;
				}
				case dtBIGINT:
				{
					if (CompareToken.DataType >= dtFLOAT && CompareToken.DataType <= dtDECIMAL)
					{
						Token.AssignType(CompareToken);
					}
					break;
				}
				case dtDECIMAL:
				{
					// DECIMAL gives way only to FLOAT. Against any other type it keeps DECIMAL and
					// raises its scale to the larger one, so scales 2 and 4 give 4.
					if (CompareToken.DataType == dtFLOAT)
					{
						Token.AssignType(CompareToken);
					}
					else
					{
						if (CompareToken.Scale > Token.Scale)
						{
							Token.Scale = CompareToken.Scale;
						}
					}
					break;
				}
				case dtNONE:
				{
					break;
				}
			}
		}


		//Boolean
		internal void TransformBooleanExpr(TEDBExprToken Token)
		{
			// Rewrites a BOOLEAN or exact integer token (4..7) in place into the comparison "expr
			// = TRUE" when it stands at the top or directly under AND, OR, NOT or a parent with no
			// operator. In "WHERE flag AND x > 1", the flag column becomes "flag = TRUE".
			TEDBExprToken NewToken;
			// Types outside 4..7 take the empty branch and are left untouched.
			if (Token.DataType < dtBOOLEAN || Token.DataType > dtBIGINT)
			{
			}
			else
			{
				bool Transform = true;
				if (Token.UpperToken != null)
				{
					// Tokens inside a row value, or under any other operator such as a comparison
					// or arithmetic, are not rewritten, so the operands of "x = 1" stay as they
					// are.
					if (Token.UpperToken.TokenType == TEDBTokenType.ttROWVALUE)
					{
						Transform = false;
					}
					else
					{
						switch (Token.UpperToken.TokenOperator)
						{
							case TEDBTokenOperator.toNONE:
							case TEDBTokenOperator.toAND:
							case TEDBTokenOperator.toOR:
							case TEDBTokenOperator.toNOT:
							{
								break;
							}
							default:
							{
								Transform = false;
								break;
							}
						}
					}
				}
				if (Transform)
				{
					// The original content moves into a new left child, while Token itself becomes
					// the EQ node, so the parent's reference to Token stays valid. The copy must
					// be taken before the writes that follow, because they overwrite Token's own
					// fields.
					NewToken = new TEDBExprToken();
					NewToken.Assign(Token, true);
					Token.TokenType = TEDBTokenType.ttBINARY;
					Token.TokenOperator = TEDBTokenOperator.toEQ;
					Token.DataType = dtBOOLEAN;
					Token.LeftToken = NewToken;
					Token.NumArguments = 0;
					NewToken = new TEDBExprToken();
					// The right operand is a BOOLEAN constant whose text is "TRUE".
					NewToken.TokenType = TEDBTokenType.ttCONST;
					NewToken.DataType = dtBOOLEAN;
					NewToken.TokenConstant = "TRUE";
					Token.RightToken = NewToken;
				}
			}
		}

		//Type checking
		internal void CheckTokenType(TEDBExprToken Token, params TEDBTokenType[] Expected)
		{
			int i;
			bool Found = false;
			// Checks Token's type by a linear scan of Expected. A null or empty Expected finds
			// nothing, so ExpectedTokenTypes is then always called.
			for (i = 0; i <= (Expected != null ? Expected.Length : 0) - 1; i++)
				if (Token.TokenType == Expected[i])
				{
					Found = true;
					break;
				}

			if (!Found)
			{
				ExpectedTokenTypes(Token, Expected);
			}
		}

		internal void CheckRowValueTokenTypes(TEDBExprToken Token, params TEDBTokenType[] Expected)
		{
			int i;
			// Applies the same allowed-type check to each element of a row value.
			for (i = 0; i <= Token.NumArguments - 1; i++)
				CheckTokenType(Token.ArgumentTokens[i], Expected);
		}

		internal void CheckNullConstantTokenType(TEDBExprToken Token)
		{
			if (Token.NullConstant)
			{
				InvalidToken(Token, "a constant NULL value is not allowed as a SELECT expression");
			}
		}

		internal bool RowValueTokenType(TEDBExprToken Token)
		{
			// A query counts as a row value only when GetNumArguments reports more than one for
			// it. A query with one column is treated as a scalar.
			return (Token.TokenType == TEDBTokenType.ttROWVALUE || (Token.TokenType == TEDBTokenType.ttQUERY && GetNumArguments(Token) > 1));
		}

		internal void CheckNotArrayReference(TEDBExprToken Token)
		{
			if (Token.TokenType == TEDBTokenType.ttARRAYREF)
			{
				InvalidToken(Token, "array references not allowed");
			}
		}

		/* Aggregates */
		internal void ValidateSUM(TEDBExprToken Token)
		{
			// The argument is validated first so that its DataType is known before the type
			// checks. SMALLINT sums are typed INTEGER and INTEGER sums BIGINT. Every other
			// accepted type, BIGINT, FLOAT, DECIMAL or an interval, keeps the argument's full
			// type, including subtype and scale.
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNumericIntervalTypes(Token.ArgumentTokens[0]);
			switch (Token.ArgumentTokens[0].DataType)
			{
				case dtSMALLINT:
				{
					Token.DataType = dtINTEGER;
					break;
				}
				case dtINTEGER:
				{
					Token.DataType = dtBIGINT;
					break;
				}
				default:
				{
					Token.AssignType(Token.ArgumentTokens[0]);
					break;
				}
			}
		}

		internal void ValidateSUMSQUARE(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNumericIntervalTypes(Token.ArgumentTokens[0]);
			// SUMSQUARE is always FLOAT, even when the argument is an interval.
			Token.DataType = dtFLOAT;
		}

		internal void ValidateRUNSUM(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNumericIntervalTypes(Token.ArgumentTokens[0]);
			// The result type follows the same widening as SUM, so RUNSUM and its hidden SUM
			// column agree on type for integer arguments.
			switch (Token.ArgumentTokens[0].DataType)
			{
				case dtSMALLINT:
				{
					Token.DataType = dtINTEGER;
					break;
				}
				case dtINTEGER:
				{
					Token.DataType = dtBIGINT;
					break;
				}
				default:
				{
					Token.AssignType(Token.ArgumentTokens[0]);
					break;
				}
			}
			// Argument 1, the sum of the row's group that EvaluateRUNSUM adds to its total, refers
			// to a hidden SUM select column of the same argument.
			AddAggregateArguments(Token, TEDBTokenOperator.toSUM);
		}

		internal void ValidateMIN(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			// MIN and MAX accept any type that is not a blob, and the result has exactly the
			// argument's type.
			CheckNonBlobTypes(Token.ArgumentTokens[0]);
			Token.AssignType(Token.ArgumentTokens[0]);
		}

		internal void ValidateMAX(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNonBlobTypes(Token.ArgumentTokens[0]);
			Token.AssignType(Token.ArgumentTokens[0]);
		}

		internal void ValidateAVG(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			// AVG, unlike SUM, also accepts date and time types. Its result keeps the argument's
			// type, so the AVG of an INTEGER column is typed INTEGER.
			CheckNumericDateTimeIntervalTypes(Token.ArgumentTokens[0]);
			Token.AssignType(Token.ArgumentTokens[0]);
			// Arguments 1 and 2, the sum and the count that EvaluateAVG divides, refer to hidden
			// SUM and COUNT select columns of the same argument.
			AddAggregateArguments(Token, TEDBTokenOperator.toSUM, TEDBTokenOperator.toCOUNT);
		}

		/// <summary>
		/// Adds to an aggregate, after its argument, one argument for each of Operators: a
		/// reference to a hidden select column of that aggregate of the same argument.
		/// </summary>
		internal void AddAggregateArguments(TEDBExprToken Token, params TEDBTokenOperator[] Operators)
		{
			// Only an aggregate that still has just its one argument is extended. A second
			// validation of the same token finds more arguments and adds nothing, so hidden
			// columns are not duplicated. The order of Operators fixes the argument positions,
			// starting at 1.
			if (Token.NumArguments == 1)
				foreach (TEDBTokenOperator Operator in Operators)
				{
					// Each hidden argument is a function reference that shares the aggregate's
					// TokenID and holds its own copy of argument 0. It is then registered as a
					// select column source on the enclosing query.
					TEDBExprToken ArgumentToken = new TEDBExprToken();
					ArgumentToken.TokenType = TEDBTokenType.ttFUNCREF;
					ArgumentToken.TokenOperator = Operator;
					ArgumentToken.TokenID = Token.TokenID;
					ArgumentToken.AddArgument(Evberel.TelriTia.Data.Engine.Units.edbexpr.CopyTokens(Token.ArgumentTokens[0]));
					Token.AddArgument(ArgumentToken);
					SetSelectColumnSourceToken(Evberel.TelriTia.Data.Engine.Units.edbexpr.GetParentQueryToken(Token), ArgumentToken, false, true, false);
				}
		}

		internal void ValidateSTDDEV(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNumericIntervalTypes(Token.ArgumentTokens[0]);
			// STDDEV is always FLOAT, whatever numeric or interval type it is given.
			Token.DataType = dtFLOAT;
			// Arguments 1 to 3, the sum, the sum of squares and the count that EvaluateSTDDEV
			// reads, refer to hidden SUM, SUMSQUARE and COUNT select columns of the same argument.
			AddAggregateArguments(Token, TEDBTokenOperator.toSUM, TEDBTokenOperator.toSUMSQUARE, TEDBTokenOperator.toCOUNT);
		}

		internal void ValidateCOUNT(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			// COUNT makes no type check on its argument, so any type, including a LOB, is
			// accepted. The result is always INTEGER.
			Token.DataType = dtINTEGER;
		}

		internal void ValidateLIST(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckStringTypes(Token.ArgumentTokens[0]);
			// LIST always gives a text LOB with the first argument's collation. The optional
			// second argument must also be a string, and it is checked only when exactly two
			// arguments are present.
			Token.DataType = dtLOB;
			Token.SubType = stTEXT;
			Token.Collation = Token.ArgumentTokens[0].Collation;
			if (Token.NumArguments == 2)
			{
				ValidateNextToken(Token.ArgumentTokens[1]);
				CheckNotRowValue(Token.ArgumentTokens[1]);
				CheckNotArrayReference(Token.ArgumentTokens[1]);
				CheckStringTypes(Token.ArgumentTokens[1]);
			}
		}

		internal void ValidateUPPER(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			// A dynamic parameter gets STRING with length 0 before CheckStringTypes, so an untyped
			// parameter passes the string check. The result then takes the argument's type.
			if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
			{
				Token.ArgumentTokens[0].SourceToken.DataType = dtSTRING;
				Token.ArgumentTokens[0].SourceToken.Length = 0;
				AssignSourceType(Token.ArgumentTokens[0]);
			}
			CheckStringTypes(Token.ArgumentTokens[0]);
			Token.AssignType(Token.ArgumentTokens[0]);
		}

		internal void ValidateLOWER(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			// Same steps as ValidateUPPER: a dynamic parameter is typed as a string before the
			// check, and the result copies the argument's type.
			if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
			{
				Token.ArgumentTokens[0].SourceToken.DataType = dtSTRING;
				Token.ArgumentTokens[0].SourceToken.Length = 0;
				AssignSourceType(Token.ArgumentTokens[0]);
			}
			CheckStringTypes(Token.ArgumentTokens[0]);
			Token.AssignType(Token.ArgumentTokens[0]);
		}
	}

    
}
