/*
 * Holds one node of a parsed expression or statement tree and turns that node back into text. Each
 * token carries a kind and an operator, a data type with subtype, length, scale and collation,
 * naming fields, references to other tokens, and a growable array of argument tokens.
 * FNumArguments counts the used slots of that array and FArgumentTokensCapacity is its allocated
 * size. GetTokenLiteral renders the token's own piece of text, using FormatConstant for constants
 * and dynamic parameters, and helpers in edbexpr.Units.edbexpr for nested queries and collation
 * names. The type setters pass their dependent fields by reference to edbtypefunc, and the four
 * ignore flags are kept inside the collation value through edbenv.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Delphi;

namespace edbexpr
{
	/// <summary>
	/// A token frees its FValue in Dispose only when FOwnsValue is true, which is the default. It
	/// never frees the tokens it references through the left, right, upper, source, target,
	/// assigned and argument fields.
	/// </summary>
	[TUnitName("edbexpr")]
	public class TEDBExprToken:System.IDisposable
	{
		/// <summary>
		/// Raw constant text. FormatConstant wraps it in literal syntax, and GetNullConstant
		/// compares it with NULL.
		/// </summary>
		internal string FTokenConstant;
		internal TEDBTokenType FTokenType;
		internal TEDBTokenOperator FTokenOperator;
		internal System.Int32 FTokenID;
		internal System.Int32 FDataType;
		internal System.Int32 FSubType;
		internal System.Int32 FLength;
		internal System.Int32 FScale;
		/// <summary>
		/// Collation value. Flags 20 to 23 inside it, read and written through edbenv, back
		/// IgnoreCase, IgnoreAccent, IgnoreKana and IgnoreWidth.
		/// </summary>
		internal System.Int32 FCollation;
		internal System.Int32 FPartialLength;
		internal TEDBOptimizeType FOptimizeType;
		internal System.Int32 FOptimizeCount;
		internal System.Int64 FOptimizeCost;
		internal System.Int32 FLevel;
		internal System.Boolean FParentheses;
		internal System.Int32 FLine;
		internal System.Int32 FCol;
		internal string FDatabaseName;
		internal string FSourceName;
		internal TEDBExprToken FSourceToken;
		internal TEDBExprToken FTargetToken;
		internal string FName;
		internal string FCorrelationName;
		internal System.Int32 FID;
		/// <summary>
		/// Starts at -1 from the constructor rather than 0.
		/// </summary>
		internal System.Int32 FPosition;
		internal System.Boolean FHidden;
		internal TEDBExprToken FUpperToken;
		internal TEDBExprToken FLeftToken;
		internal TEDBExprToken FRightToken;
		/// <summary>
		/// Number of used slots at the front of FArgumentTokens. This count can be lower than the
		/// array's allocated length.
		/// </summary>
		internal System.Int32 FNumArguments;
		/// <summary>
		/// Allocated length of FArgumentTokens. SetArgumentTokensCapacity only ever raises it.
		/// </summary>
		internal System.Int32 FArgumentTokensCapacity;
		internal TEDBExprToken[] FArgumentTokens;
		/// <summary>
		/// Decides whether Dispose frees FValue. The constructor sets it to true.
		/// </summary>
		internal System.Boolean FOwnsValue;
		internal edbvalue.TEDBValue FValue;
		internal System.Object FFilterObject;
		/// <summary>
		/// The token most recently passed to Assign. It stays null until Assign is called.
		/// </summary>
		internal TEDBExprToken FAssignedToken;
		/// <summary>
		/// Set once by Dispose, so a second Dispose call does nothing.
		/// </summary>
		protected internal System.Boolean Disposed_;
		/// <summary>
		/// Chooses the literal syntax from the type and subtype codes. Type 1, or type 3 with
		/// subtype 150, becomes a single-quoted string whose inner quotes go through ExpandQuotes.
		/// Type 2, or type 3 with subtype 0, becomes X'...'. Types 10, 11 and 12 get a DATE, TIME
		/// or TIMESTAMP prefix, and types 13 and 14 become INTERVAL with a unit suffix chosen by
		/// subtype. Any other type returns the text unchanged.
		/// </summary>
		internal string FormatConstant(string ConstantValue,System.Int32 ConstantType,System.Int32 ConstantSubType)
		{
			string Result=null;
			// && binds tighter than ||, so this reads as (type 1) or (type 3 and subtype 150). A
			// type 3 constant with a subtype other than 150 or 0 reaches the switch, finds no case
			// there, and comes back unchanged.
			if((ConstantType==1) || ConstantType==3 && ConstantSubType==150)
				Result="'"+edbstring.Units.edbstring.ExpandQuotes('\'',ConstantValue)+"'";
			else
				if((ConstantType==2) || ConstantType==3 && ConstantSubType==0)
					Result="X'"+ConstantValue+"'";
				else
					switch (ConstantType)
					{
						case 10:
							Result="DATE '"+ConstantValue+"'";
							break;
						case 11:
							Result="TIME '"+ConstantValue+"'";
							break;
						case 12:
							Result="TIMESTAMP '"+ConstantValue+"'";
							break;
						case 13:
							Result="INTERVAL '"+ConstantValue+"'";
							// A subtype not listed here leaves just INTERVAL '...' with no unit.
							// For example, type 13, subtype 6 and text 1-2 give INTERVAL '1-2'
							// YEAR TO MONTH.
							switch (ConstantSubType)
							{
								case 4:
									Result=Result+" "+"YEAR"+"";
									break;
								case 6:
									Result=Result+" "+"YEAR"+" "+"TO"+" "+"MONTH"+"";
									break;
								case 2:
									Result=Result+" "+"MONTH"+"";
									break;
							}
							break;
						case 14:
							Result="INTERVAL '"+ConstantValue+"'";
							// Each range subtype here equals the sum of the single-unit codes it
							// spans; for example 96 = 64 (HOUR) + 32 (MINUTE), and 248 =
							// 128+64+32+16+8. Subtype 96 with text 5:30 gives INTERVAL '5:30' HOUR
							// TO MINUTE, and an unlisted subtype gets no unit.
							switch (ConstantSubType)
							{
								case 128:
									Result=Result+" "+"DAY"+"";
									break;
								case 64:
									Result=Result+" "+"HOUR"+"";
									break;
								case 96:
									Result=Result+" "+"HOUR"+" "+"TO"+" "+"MINUTE"+"";
									break;
								case 112:
									Result=Result+" "+"HOUR"+" "+"TO"+" "+"SECOND"+"";
									break;
								case 120:
									Result=Result+" "+"HOUR"+" "+"TO"+" "+"MSECOND"+"";
									break;
								case 32:
									Result=Result+" "+"MINUTE"+"";
									break;
								case 48:
									Result=Result+" "+"MINUTE"+" "+"TO"+" "+"SECOND"+"";
									break;
								case 56:
									Result=Result+" "+"MINUTE"+" "+"TO"+" "+"MSECOND"+"";
									break;
								case 16:
									Result=Result+" "+"SECOND"+"";
									break;
								case 24:
									Result=Result+" "+"SECOND"+" "+"TO"+" "+"MSECOND"+"";
									break;
								case 8:
									Result=Result+" "+"MSECOND"+"";
									break;
								case 192:
									Result=Result+" "+"DAY"+" "+"TO"+" "+"HOUR"+"";
									break;
								case 224:
									Result=Result+" "+"DAY"+" "+"TO"+" "+"MINUTE"+"";
									break;
								case 240:
									Result=Result+" "+"DAY"+" "+"TO"+" "+"SECOND"+"";
									break;
								case 248:
									Result=Result+" "+"DAY"+" "+"TO"+" "+"MSECOND"+"";
									break;
							}
							break;
						default:
							Result=ConstantValue;
							break;
					}
			return Result;
		}

		/// <summary>
		/// Acts only when the type really changes, so assigning the current type keeps subtype,
		/// length, scale and collation as they are. AssignDataType receives refs to all of these
		/// and may rewrite them. Its extra ref output lands in a local and is dropped.
		/// </summary>
		internal void SetDataType(System.Int32 Value)
		{
			if(Value!=FDataType)
			{
				System.Int32 Unused=0;
				edbtypefunc.Units.edbtypefunc.AssignDataType(Value,ref FDataType,ref FSubType,ref FLength,ref Unused,ref FScale,ref FCollation);
			}
		}

		/// <summary>
		/// Passes the current FDataType along with the new subtype. AssignSubType can rewrite
		/// length, scale and collation through their refs.
		/// </summary>
		internal void SetSubType(System.Int32 Value)
		{
			if(Value!=FSubType)
			{
				System.Int32 Unused=0;
				edbtypefunc.Units.edbtypefunc.AssignSubType(FDataType,Value,ref FSubType,ref FLength,ref Unused,ref FScale,ref FCollation);
			}
		}

		/// <summary>
		/// AssignLength gets the current type and subtype with the requested value and writes the
		/// outcome into FLength by ref. Its second ref output is discarded.
		/// </summary>
		internal void SetLength(System.Int32 Value)
		{
			if(Value!=FLength)
			{
				System.Int32 Unused=0;
				edbtypefunc.Units.edbtypefunc.AssignLength(FDataType,FSubType,Value,ref FLength,ref Unused,false);
			}
		}

		/// <summary>
		/// Only FScale is passed by ref here, so a scale change can't alter length or collation.
		/// </summary>
		internal void SetScale(System.Int32 Value)
		{
			if(Value!=FScale)
				edbtypefunc.Units.edbtypefunc.AssignScale(FDataType,FSubType,Value,ref FScale);
		}

		/// <summary>
		/// Reads flag 20 of FCollation. Because the flag lives in that value, assigning Collation
		/// later replaces it.
		/// </summary>
		internal System.Boolean GetIgnoreCase()
		{
			System.Boolean Result=edbenv.Units.edbenv.GetLocaleFlag(FCollation,20);
			return Result;
		}

		/// <summary>
		/// Sets or clears flag 20 in place, leaving the rest of FCollation as it was.
		/// </summary>
		internal void SetIgnoreCase(System.Boolean Value)
		{
			if(Value)
				edbenv.Units.edbenv.SetLocaleFlag(ref FCollation,20);
			else
				edbenv.Units.edbenv.ClearLocaleFlag(ref FCollation,20);
		}

		/// <summary>
		/// Same pattern as the case flag, using flag 21 of FCollation.
		/// </summary>
		internal System.Boolean GetIgnoreAccent()
		{
			System.Boolean Result=edbenv.Units.edbenv.GetLocaleFlag(FCollation,21);
			return Result;
		}

		internal void SetIgnoreAccent(System.Boolean Value)
		{
			if(Value)
				edbenv.Units.edbenv.SetLocaleFlag(ref FCollation,21);
			else
				edbenv.Units.edbenv.ClearLocaleFlag(ref FCollation,21);
		}

		/// <summary>
		/// Same pattern, using flag 22 of FCollation.
		/// </summary>
		internal System.Boolean GetIgnoreKana()
		{
			System.Boolean Result=edbenv.Units.edbenv.GetLocaleFlag(FCollation,22);
			return Result;
		}

		internal void SetIgnoreKana(System.Boolean Value)
		{
			if(Value)
				edbenv.Units.edbenv.SetLocaleFlag(ref FCollation,22);
			else
				edbenv.Units.edbenv.ClearLocaleFlag(ref FCollation,22);
		}

		/// <summary>
		/// Same pattern, using flag 23 of FCollation.
		/// </summary>
		internal System.Boolean GetIgnoreWidth()
		{
			System.Boolean Result=edbenv.Units.edbenv.GetLocaleFlag(FCollation,23);
			return Result;
		}

		internal void SetIgnoreWidth(System.Boolean Value)
		{
			if(Value)
				edbenv.Units.edbenv.SetLocaleFlag(ref FCollation,23);
			else
				edbenv.Units.edbenv.ClearLocaleFlag(ref FCollation,23);
		}

		/// <summary>
		/// Raising the count also raises capacity. Lowering it neither shrinks the array nor clears
		/// the slots past the new count.
		/// </summary>
		internal void SetNumArguments(System.Int32 Value)
		{
			if(Value!=FNumArguments)
			{
				FNumArguments=Value;
				SetArgumentTokensCapacity(FNumArguments);
			}
		}

		/// <summary>
		/// True only for a constant token whose data type is 0 and whose text matches NULL
		/// according to SameString. A constant of any other data type spelled NULL doesn't qualify.
		/// </summary>
		internal System.Boolean GetNullConstant()
		{
			System.Boolean Result=false;
			if((FTokenType==TEDBTokenType.ttCONST) && (FDataType==0) && edbstring.Units.edbstring.SameString(FTokenConstant,"NULL"))
				Result=true;
			return Result;
		}

		/// <summary>
		/// The requested size first goes through BlockOffset with 4, and the array is replaced only
		/// when that result exceeds the current capacity, so capacity never decreases. Existing
		/// entries are copied into the new array, up to the smaller of the old length and the new
		/// size.
		/// </summary>
		internal void SetArgumentTokensCapacity(System.Int32 Value)
		{
			Value=edbcommon.Units.edbcommon.BlockOffset(Value,4);
			if(Value>FArgumentTokensCapacity)
			{
				TEDBExprToken Self=this;
				TEDBExprToken[] OldList=Self.FArgumentTokens;
				Self.FArgumentTokens=new TEDBExprToken[Value<0?0:Value];
				TEDBExprToken[] List=Self.FArgumentTokens;
				if((Value>0) && (OldList!=null))
				{
					System.Int32 MinItems=OldList.Length;
					if(MinItems>Value)
						MinItems=Value;
					if(MinItems>0)
						Array.Copy(OldList,List,MinItems);
				}
				FArgumentTokensCapacity=Value;
			}
		}

		/// <summary>
		/// Apart from these two, every field keeps its default: zero, false or null.
		/// </summary>
		public TEDBExprToken()
		{
			FOwnsValue=true;
			FPosition=-1;
		}

		/// <summary>
		/// Frees FValue only when this token owns it, then marks the token disposed. FreeAndNil
		/// works on a local object, and whatever it leaves there is cast back into FValue.
		/// </summary>
		public virtual void Dispose()
		{
			if(!Disposed_)
			{
				if(FOwnsValue)
				{
					object obj;
					obj=FValue;
					edbcommon.Units.edbcommon.FreeAndNil(ref obj);
					FValue=obj as edbvalue.TEDBValue;
				}
				Disposed_=true;
			}
		}

		[Browsable(false)]
		public System.String TokenConstant
		{
			get
			{
				return FTokenConstant;
			}
			set
			{
				FTokenConstant=value;
			}
		}

		[Browsable(false)]
		public TEDBTokenType TokenType
		{
			get
			{
				return FTokenType;
			}
			set
			{
				FTokenType=value;
			}
		}

		[Browsable(false)]
		public TEDBTokenOperator TokenOperator
		{
			get
			{
				return FTokenOperator;
			}
			set
			{
				FTokenOperator=value;
			}
		}

		[Browsable(false)]
		public System.Int32 TokenID
		{
			get
			{
				return FTokenID;
			}
			set
			{
				FTokenID=value;
			}
		}

		/// <summary>
		/// Setting goes through SetDataType, which can rewrite SubType, Length, Scale and
		/// Collation. Set DataType before those properties so a later type change doesn't overwrite
		/// their values.
		/// </summary>
		[Browsable(false)]
		public System.Int32 DataType
		{
			get
			{
				return FDataType;
			}
			set
			{
				SetDataType(value);
			}
		}

		/// <summary>
		/// Goes through SetSubType, which can rewrite Length, Scale and Collation.
		/// </summary>
		[Browsable(false)]
		public System.Int32 SubType
		{
			get
			{
				return FSubType;
			}
			set
			{
				SetSubType(value);
			}
		}

		/// <summary>
		/// Goes through SetLength; the stored length is whatever AssignLength writes back.
		/// </summary>
		[Browsable(false)]
		public System.Int32 Length
		{
			get
			{
				return FLength;
			}
			set
			{
				SetLength(value);
			}
		}

		[Browsable(false)]
		public System.Int32 Scale
		{
			get
			{
				return FScale;
			}
			set
			{
				SetScale(value);
			}
		}

		/// <summary>
		/// Writes the field directly, with no edbtypefunc call. Any ignore flags set earlier
		/// through the Ignore properties are replaced along with it.
		/// </summary>
		[Browsable(false)]
		public System.Int32 Collation
		{
			get
			{
				return FCollation;
			}
			set
			{
				FCollation=value;
			}
		}

		/// <summary>
		/// Stored inside FCollation, so it takes part in Compare and is copied by AssignType along
		/// with the collation.
		/// </summary>
		[Browsable(false)]
		public System.Boolean IgnoreCase
		{
			get
			{
				System.Boolean Result=GetIgnoreCase();
				return Result;
			}
			set
			{
				SetIgnoreCase(value);
			}
		}

		[Browsable(false)]
		public System.Boolean IgnoreAccent
		{
			get
			{
				System.Boolean Result=GetIgnoreAccent();
				return Result;
			}
			set
			{
				SetIgnoreAccent(value);
			}
		}

		[Browsable(false)]
		public System.Boolean IgnoreKana
		{
			get
			{
				System.Boolean Result=GetIgnoreKana();
				return Result;
			}
			set
			{
				SetIgnoreKana(value);
			}
		}

		[Browsable(false)]
		public System.Boolean IgnoreWidth
		{
			get
			{
				System.Boolean Result=GetIgnoreWidth();
				return Result;
			}
			set
			{
				SetIgnoreWidth(value);
			}
		}

		[Browsable(false)]
		public System.Int32 PartialLength
		{
			get
			{
				return FPartialLength;
			}
			set
			{
				FPartialLength=value;
			}
		}

		/// <summary>
		/// Read-only; computed on each read by GetNullConstant.
		/// </summary>
		[Browsable(false)]
		public System.Boolean NullConstant
		{
			get
			{
				System.Boolean Result=GetNullConstant();
				return Result;
			}
		}

		[Browsable(false)]
		public TEDBOptimizeType OptimizeType
		{
			get
			{
				return FOptimizeType;
			}
			set
			{
				FOptimizeType=value;
			}
		}

		[Browsable(false)]
		public System.Int32 OptimizeCount
		{
			get
			{
				return FOptimizeCount;
			}
			set
			{
				FOptimizeCount=value;
			}
		}

		[Browsable(false)]
		public System.Int64 OptimizeCost
		{
			get
			{
				return FOptimizeCost;
			}
			set
			{
				FOptimizeCost=value;
			}
		}

		[Browsable(false)]
		public System.Int32 Level
		{
			get
			{
				return FLevel;
			}
			set
			{
				FLevel=value;
			}
		}

		[Browsable(false)]
		public System.Boolean Parentheses
		{
			get
			{
				return FParentheses;
			}
			set
			{
				FParentheses=value;
			}
		}

		[Browsable(false)]
		public System.Int32 Line
		{
			get
			{
				return FLine;
			}
			set
			{
				FLine=value;
			}
		}

		[Browsable(false)]
		public System.Int32 Col
		{
			get
			{
				return FCol;
			}
			set
			{
				FCol=value;
			}
		}

		[Browsable(false)]
		public System.String DatabaseName
		{
			get
			{
				return FDatabaseName;
			}
			set
			{
				FDatabaseName=value;
			}
		}

		[Browsable(false)]
		public System.String SourceName
		{
			get
			{
				return FSourceName;
			}
			set
			{
				FSourceName=value;
			}
		}

		[Browsable(false)]
		public TEDBExprToken SourceToken
		{
			get
			{
				return FSourceToken;
			}
			set
			{
				FSourceToken=value;
			}
		}

		[Browsable(false)]
		public TEDBExprToken TargetToken
		{
			get
			{
				return FTargetToken;
			}
			set
			{
				FTargetToken=value;
			}
		}

		[Browsable(false)]
		public System.String Name
		{
			get
			{
				return FName;
			}
			set
			{
				FName=value;
			}
		}

		[Browsable(false)]
		public System.String CorrelationName
		{
			get
			{
				return FCorrelationName;
			}
			set
			{
				FCorrelationName=value;
			}
		}

		[Browsable(false)]
		public System.Int32 ID
		{
			get
			{
				return FID;
			}
			set
			{
				FID=value;
			}
		}

		[Browsable(false)]
		public System.Int32 Position
		{
			get
			{
				return FPosition;
			}
			set
			{
				FPosition=value;
			}
		}

		[Browsable(false)]
		public System.Boolean Hidden
		{
			get
			{
				return FHidden;
			}
			set
			{
				FHidden=value;
			}
		}

		[Browsable(false)]
		public TEDBExprToken UpperToken
		{
			get
			{
				return FUpperToken;
			}
			set
			{
				FUpperToken=value;
			}
		}

		[Browsable(false)]
		public TEDBExprToken LeftToken
		{
			get
			{
				return FLeftToken;
			}
			set
			{
				FLeftToken=value;
			}
		}

		[Browsable(false)]
		public TEDBExprToken RightToken
		{
			get
			{
				return FRightToken;
			}
			set
			{
				FRightToken=value;
			}
		}

		[Browsable(false)]
		public System.Int32 NumArguments
		{
			get
			{
				return FNumArguments;
			}
			set
			{
				SetNumArguments(value);
			}
		}

		/// <summary>
		/// The setter swaps the array reference only. FNumArguments and FArgumentTokensCapacity
		/// stay as they were.
		/// </summary>
		[Browsable(false)]
		public TEDBExprToken[] ArgumentTokens
		{
			get
			{
				return FArgumentTokens;
			}
			set
			{
				FArgumentTokens=value;
			}
		}

		/// <summary>
		/// With false, Dispose leaves FValue in place.
		/// </summary>
		[Browsable(false)]
		public System.Boolean OwnsValue
		{
			get
			{
				return FOwnsValue;
			}
			set
			{
				FOwnsValue=value;
			}
		}

		/// <summary>
		/// The setter replaces the reference without freeing the previous value and without
		/// changing OwnsValue.
		/// </summary>
		[Browsable(false)]
		public edbvalue.TEDBValue Value
		{
			get
			{
				return FValue;
			}
			set
			{
				FValue=value;
			}
		}

		[Browsable(false)]
		public System.Object FilterObject
		{
			get
			{
				return FFilterObject;
			}
			set
			{
				FFilterObject=value;
			}
		}

		/// <summary>
		/// Read-only; only Assign sets it, to the token it copied from.
		/// </summary>
		[Browsable(false)]
		public TEDBExprToken AssignedToken
		{
			get
			{
				return FAssignedToken;
			}
		}

		/// <summary>
		/// Builds the text for this token alone. Operators yield their keyword or symbol, names are
		/// double-quoted where the kind calls for it, and constants go through FormatConstant. An
		/// operator with no case under its kind, and any token kind not listed, yields an empty
		/// string. IncludeParameters affects only dynamic parameters.
		/// </summary>
		public string GetTokenLiteral([DefaultParameterValue(false)] System.Boolean IncludeParameters)
		{
			string Result="";
			switch (TokenType)
			{
				case TEDBTokenType.ttUNARY:
					switch (TokenOperator)
					{
						case TEDBTokenOperator.toNEGATE:
							Result="-";
							break;
						case TEDBTokenOperator.toNOT:
							Result="NOT";
							break;
					}
					break;
				case TEDBTokenType.ttBINARY:
					switch (TokenOperator)
					{
						case TEDBTokenOperator.toOR:
							Result="OR";
							break;
						case TEDBTokenOperator.toAND:
							Result="AND";
							break;
						case TEDBTokenOperator.toEQ:
							Result="=";
							break;
						case TEDBTokenOperator.toNE:
							Result="<>";
							break;
						case TEDBTokenOperator.toLT:
							Result="<";
							break;
						case TEDBTokenOperator.toGT:
							Result=">";
							break;
						case TEDBTokenOperator.toLE:
							Result="<=";
							break;
						case TEDBTokenOperator.toGE:
							Result=">=";
							break;
						case TEDBTokenOperator.toADD:
							Result="+";
							break;
						case TEDBTokenOperator.toSUB:
						// Interval subtraction prints the same minus sign as plain subtraction.
						case TEDBTokenOperator.toSUBINTERVAL:
							Result="-";
							break;
						case TEDBTokenOperator.toMUL:
							Result="*";
							break;
						case TEDBTokenOperator.toDIV:
							Result="/";
							break;
						case TEDBTokenOperator.toMOD:
							Result="MOD";
							break;
					}
					break;
				case TEDBTokenType.ttEXTBINARY:
					switch (TokenOperator)
					{
						case TEDBTokenOperator.toISNULL:
							Result="IS NULL";
							break;
						case TEDBTokenOperator.toISNOTNULL:
							Result="IS NOT NULL";
							break;
						case TEDBTokenOperator.toLIKE:
							Result="LIKE";
							break;
						case TEDBTokenOperator.toNOTLIKE:
							Result="NOT LIKE";
							break;
						case TEDBTokenOperator.toBETWEEN:
							Result="BETWEEN";
							break;
						case TEDBTokenOperator.toNOTBETWEEN:
							Result="NOT BETWEEN";
							break;
						case TEDBTokenOperator.toIN:
							Result="IN";
							break;
						case TEDBTokenOperator.toNOTIN:
							Result="NOT IN";
							break;
						case TEDBTokenOperator.toCONTAINS:
							Result="CONTAINS";
							break;
						case TEDBTokenOperator.toNOTCONTAINS:
							Result="DOES NOT CONTAIN";
							break;
					}
					break;
				case TEDBTokenType.ttFUNCREF:
					switch (TokenOperator)
					{
						case TEDBTokenOperator.toCURDATE:
							Result="CURRENT_DATE";
							break;
						case TEDBTokenOperator.toCURTIME:
							Result="CURRENT_TIME";
							break;
						case TEDBTokenOperator.toCURTIMESTAMP:
							Result="CURRENT_TIMESTAMP";
							break;
						case TEDBTokenOperator.toCURGUID:
							Result="CURRENT_GUID";
							break;
						case TEDBTokenOperator.toCURUSER:
							Result="CURRENT_USER";
							break;
						case TEDBTokenOperator.toSUM:
							Result="SUM";
							break;
						case TEDBTokenOperator.toSUMSQUARE:
							Result="SUMSQUARE";
							break;
						case TEDBTokenOperator.toRUNSUM:
							Result="RUNSUM";
							break;
						case TEDBTokenOperator.toMIN:
							Result="MIN";
							break;
						case TEDBTokenOperator.toMAX:
							Result="MAX";
							break;
						case TEDBTokenOperator.toAVG:
							Result="AVG";
							break;
						case TEDBTokenOperator.toSTDDEV:
							Result="STDDEV";
							break;
						case TEDBTokenOperator.toCOUNT:
							Result="COUNT";
							break;
						case TEDBTokenOperator.toUPPER:
							Result="UPPER";
							break;
						case TEDBTokenOperator.toLOWER:
							Result="LOWER";
							break;
						case TEDBTokenOperator.toRIGHT:
							Result="RIGHT";
							break;
						case TEDBTokenOperator.toLEFT:
							Result="LEFT";
							break;
						case TEDBTokenOperator.toREPEATSTR:
							Result="REPEAT";
							break;
						case TEDBTokenOperator.toCONCAT:
							Result="CONCAT";
							break;
						case TEDBTokenOperator.toLENGTH:
							Result="LENGTH";
							break;
						case TEDBTokenOperator.toSUBSTRING:
							Result="SUBSTRING";
							break;
						// All three trim variants print TRIM; which side is trimmed does not
						// appear in this text.
						case TEDBTokenOperator.toTRIMLEADING:
						case TEDBTokenOperator.toTRIMTRAILING:
						case TEDBTokenOperator.toTRIMBOTH:
							Result="TRIM";
							break;
						// Every extract variant prints just EXTRACT, without the field being
						// extracted.
						case TEDBTokenOperator.toEXTRACTYEAR:
						case TEDBTokenOperator.toEXTRACTMONTH:
						case TEDBTokenOperator.toEXTRACTDAY:
						case TEDBTokenOperator.toEXTRACTHOUR:
						case TEDBTokenOperator.toEXTRACTMINUTE:
						case TEDBTokenOperator.toEXTRACTSECOND:
						case TEDBTokenOperator.toEXTRACTMSECOND:
						case TEDBTokenOperator.toEXTRACTWEEK:
						case TEDBTokenOperator.toEXTRACTDAYOFYEAR:
						case TEDBTokenOperator.toEXTRACTDAYOFWEEK:
							Result="EXTRACT";
							break;
						case TEDBTokenOperator.toPOS:
							Result="POS";
							break;
						case TEDBTokenOperator.toOCCURS:
							Result="OCCURS";
							break;
						case TEDBTokenOperator.toREPLACE:
							Result="REPLACE";
							break;
						case TEDBTokenOperator.toCAST:
							Result="CAST";
							break;
						case TEDBTokenOperator.toABS:
							Result="ABS";
							break;
						case TEDBTokenOperator.toROUND:
							Result="ROUND";
							break;
						case TEDBTokenOperator.toACOS:
							Result="ACOS";
							break;
						case TEDBTokenOperator.toASIN:
							Result="ASIN";
							break;
						case TEDBTokenOperator.toATAN:
							Result="ATAN";
							break;
						case TEDBTokenOperator.toCOS:
							Result="COS";
							break;
						case TEDBTokenOperator.toCOT:
							Result="COT";
							break;
						case TEDBTokenOperator.toDEGREES:
							Result="DEGREES";
							break;
						case TEDBTokenOperator.toEXP:
							Result="EXP";
							break;
						case TEDBTokenOperator.toLOG:
							Result="LOG";
							break;
						case TEDBTokenOperator.toLOG10:
							Result="LOG10";
							break;
						case TEDBTokenOperator.toRADIANS:
							Result="RADIANS";
							break;
						case TEDBTokenOperator.toSIN:
							Result="SIN";
							break;
						case TEDBTokenOperator.toSQRT:
							Result="SQRT";
							break;
						case TEDBTokenOperator.toTAN:
							Result="TAN";
							break;
						case TEDBTokenOperator.toATAN2:
							Result="ATAN2";
							break;
						case TEDBTokenOperator.toCEILING:
							Result="CEILING";
							break;
						case TEDBTokenOperator.toFLOOR:
							Result="FLOOR";
							break;
						case TEDBTokenOperator.toPI:
							Result="PI";
							break;
						case TEDBTokenOperator.toPOWER:
							Result="POWER";
							break;
						case TEDBTokenOperator.toRAND:
							Result="RAND";
							break;
						case TEDBTokenOperator.toSIGN:
							Result="SIGN";
							break;
						case TEDBTokenOperator.toTRUNCATE:
							Result="TRUNCATE";
							break;
						case TEDBTokenOperator.toIIF:
							Result="IF";
							break;
						case TEDBTokenOperator.toIFNULL:
							Result="IFNULL";
							break;
						case TEDBTokenOperator.toNULLIF:
							Result="NULLIF";
							break;
						case TEDBTokenOperator.toEXISTS:
							Result="EXISTS";
							break;
						case TEDBTokenOperator.toICASE:
							Result="CASE";
							break;
						case TEDBTokenOperator.toCOALESCE:
							Result="COALESCE";
							break;
						case TEDBTokenOperator.toERRORCODE:
							Result="ERRORCODE";
							break;
						case TEDBTokenOperator.toERRORMSG:
							Result="ERRORMSG";
							break;
						case TEDBTokenOperator.toABORTED:
							Result="ABORTED";
							break;
						case TEDBTokenOperator.toBOF:
							Result="BOF";
							break;
						case TEDBTokenOperator.toEOF:
							Result="EOF";
							break;
						case TEDBTokenOperator.toROWCOUNT:
							Result="ROWCOUNT";
							break;
						case TEDBTokenOperator.toSENSITIVE:
							Result="SENSITIVE";
							break;
						case TEDBTokenOperator.toROWSAFFECTED:
							Result="ROWSAFFECTED";
							break;
						// A user-defined function prints its Name unquoted.
						case TEDBTokenOperator.toUDF:
							Result=Name;
							break;
					}
					break;
				case TEDBTokenType.ttNONE:
				case TEDBTokenType.ttCOLUMNREF:
				case TEDBTokenType.ttLINKEDCOLUMNREF:
				case TEDBTokenType.ttROWCOLUMNREF:
				case TEDBTokenType.ttTABLEREF:
					// A derived source prints its first argument rebuilt as a query, in
					// parentheses. Otherwise the names are quoted and joined with dots: database
					// db, source t and name c give "db"."t"."c", while no database gives "t"."c"
					// and neither gives "c".
					if(TokenOperator==TEDBTokenOperator.toDERIVED)
						Result="("+edbexpr.Units.edbexpr.BuildQueryLiteral(ArgumentTokens[0],-1,false,false,true)+")";
					else
						if(!string.IsNullOrEmpty(DatabaseName))
							if(!string.IsNullOrEmpty(SourceName))
								Result="\""+DatabaseName+"\""+"."+"\""+SourceName+"\""+"."+"\""+Name+"\"";
							else
								Result="\""+DatabaseName+"\""+"."+"\""+Name+"\"";
						else
							if(!string.IsNullOrEmpty(SourceName))
								Result="\""+SourceName+"\""+"."+"\""+Name+"\"";
							else
								Result="\""+Name+"\"";
					// Runs for every kind in this group, including the derived case. Table refs
					// append AS with the quoted correlation name when one is set. Column refs with
					// arguments append COLLATE and the literal of their first argument's first
					// argument.
					if(TokenType==TEDBTokenType.ttTABLEREF)
					{
						if(!string.IsNullOrEmpty(CorrelationName))
							Result=Result+" "+"AS"+" "+"\""+CorrelationName+"\"";
					}
					else
						if((TokenType==TEDBTokenType.ttCOLUMNREF) && (NumArguments>0))
							Result=Result+" "+"COLLATE"+" "+edbexpr.Units.edbexpr.BuildLiteral(ArgumentTokens[0].ArgumentTokens[0],"",false,false,false);
					break;
				// Object names are printed double-quoted with no database or source prefix.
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
					Result="\""+Name+"\"";
					break;
				// Reads the first argument of the third argument. If that token's TokenConstant is
				// non-empty it is printed; otherwise its own first argument is rebuilt with
				// BuildLiteral. This expects at least three arguments, each with that nested first
				// argument.
				case TEDBTokenType.ttQUERY:
					if(!string.IsNullOrEmpty(ArgumentTokens[2].ArgumentTokens[0].TokenConstant))
						Result=ArgumentTokens[2].ArgumentTokens[0].TokenConstant;
					else
						Result=edbexpr.Units.edbexpr.BuildLiteral(ArgumentTokens[2].ArgumentTokens[0].ArgumentTokens[0],"",false,false,false);
					break;
				case TEDBTokenType.ttSELECTCOLUMN:
					Result="\""+CorrelationName+"\"";
					break;
				// Names here are printed unquoted, with an optional COLLATE taken from the first
				// argument's first argument.
				case TEDBTokenType.ttPARAM:
				case TEDBTokenType.ttPARAMREF:
				case TEDBTokenType.ttVARIABLE:
				case TEDBTokenType.ttVARIABLEREF:
					Result=Name;
					if(NumArguments>0)
						Result=Result+" "+"COLLATE"+" "+edbexpr.Units.edbexpr.BuildLiteral(ArgumentTokens[0].ArgumentTokens[0],"",false,false,false);
					break;
				case TEDBTokenType.ttCURSOR:
				case TEDBTokenType.ttCURSORREF:
				case TEDBTokenType.ttPROCREF:
				case TEDBTokenType.ttSTATEMENT:
				case TEDBTokenType.ttSTATEMENTREF:
					Result=Name;
					break;
				// With IncludeParameters set and a value present, this prints the value's text
				// formatted by this token's own type codes; for example, a token of type 12 gives
				// TIMESTAMP '...'. Otherwise it prints a bare ?.
				case TEDBTokenType.ttDYNPARAMREF:
					if(IncludeParameters && (FValue!=null))
						Result=FormatConstant(Value.AsString,FDataType,FSubType);
					else
						Result="?";
					break;
				// Delegates to the first argument of the source token; SourceToken must be set.
				case TEDBTokenType.ttSELECTCOLUMNREF:
					Result=edbexpr.Units.edbexpr.BuildLiteral(SourceToken.ArgumentTokens[0],"",false,false,false);
					break;
				// Formats TokenConstant with this token's own type and subtype.
				case TEDBTokenType.ttCONST:
					Result=FormatConstant(TokenConstant,FDataType,FSubType);
					break;
			}
			return Result;
		}

		/// <summary>
		/// Count first, then capacity, then the store at the new last index. With 3 arguments, the
		/// count becomes 4 and Value lands at index 3.
		/// </summary>
		public void AddArgument(TEDBExprToken Value)
		{
			FNumArguments=FNumArguments+1;
			SetArgumentTokensCapacity(FNumArguments);
			FArgumentTokens[FNumArguments-1]=Value;
		}

		/// <summary>
		/// Going through the NumArguments property grows the array before the shift. With 3
		/// arguments and InsertPos 1, the count becomes 4, entries 1 and 2 move to 2 and 3 (length
		/// 4-1-1 = 2), and slot 1 gets Value. When InsertPos is at or past the old count, nothing
		/// shifts and Value is written at InsertPos.
		/// </summary>
		public void InsertArgument(System.Int32 InsertPos,TEDBExprToken Value)
		{
			if(InsertPos<FNumArguments)
			{
				NumArguments=FNumArguments+1;
				Array.Copy(FArgumentTokens,InsertPos,FArgumentTokens,InsertPos+1,FNumArguments-1-InsertPos);
			}
			else
				NumArguments=FNumArguments+1;
			FArgumentTokens[InsertPos]=Value;
		}

		/// <summary>
		/// Expects DeletePos below the count and at least one argument. With 4 arguments and
		/// DeletePos 1, entries 2 and 3 move to 1 and 2 (length 4-2 = 2), slot 3 is nulled, and the
		/// count drops to 3. Capacity stays unchanged.
		/// </summary>
		public void DeleteArgument(System.Int32 DeletePos)
		{
			if(DeletePos<FNumArguments-1)
				Array.Copy(FArgumentTokens,DeletePos+1,FArgumentTokens,DeletePos,FNumArguments-(DeletePos+1));
			FArgumentTokens[FNumArguments-1]=null;
			FNumArguments=FNumArguments-1;
		}

		/// <summary>
		/// Copies the five type fields directly, bypassing the setters, so edbtypefunc is not
		/// called. The collation carries its ignore flags with it.
		/// </summary>
		public void AssignType(TEDBExprToken ExprTokenToAssign)
		{
			FDataType=ExprTokenToAssign.FDataType;
			FSubType=ExprTokenToAssign.FSubType;
			FLength=ExprTokenToAssign.FLength;
			FScale=ExprTokenToAssign.FScale;
			FCollation=ExprTokenToAssign.FCollation;
		}

		/// <summary>
		/// Copies fields directly instead of through the setters, except NumArguments. Linked
		/// tokens and argument entries are copied as references, so both tokens then point at the
		/// same subtree. FValue, FOwnsValue and the disposed flag are not copied, and
		/// FAssignedToken records the source.
		/// </summary>
		public virtual void Assign(TEDBExprToken ExprTokenToAssign)
		{
			FTokenConstant=ExprTokenToAssign.FTokenConstant;
			FTokenType=ExprTokenToAssign.FTokenType;
			FTokenOperator=ExprTokenToAssign.FTokenOperator;
			FTokenID=ExprTokenToAssign.FTokenID;
			FDataType=ExprTokenToAssign.FDataType;
			FSubType=ExprTokenToAssign.FSubType;
			FLength=ExprTokenToAssign.FLength;
			FScale=ExprTokenToAssign.FScale;
			FCollation=ExprTokenToAssign.FCollation;
			FPartialLength=ExprTokenToAssign.FPartialLength;
			FOptimizeType=ExprTokenToAssign.FOptimizeType;
			FOptimizeCount=ExprTokenToAssign.FOptimizeCount;
			FOptimizeCost=ExprTokenToAssign.FOptimizeCost;
			FLevel=ExprTokenToAssign.FLevel;
			FParentheses=ExprTokenToAssign.FParentheses;
			FLine=ExprTokenToAssign.FLine;
			FCol=ExprTokenToAssign.FCol;
			FDatabaseName=ExprTokenToAssign.FDatabaseName;
			FSourceName=ExprTokenToAssign.FSourceName;
			FName=ExprTokenToAssign.FName;
			FCorrelationName=ExprTokenToAssign.FCorrelationName;
			FID=ExprTokenToAssign.FID;
			FPosition=ExprTokenToAssign.FPosition;
			FHidden=ExprTokenToAssign.FHidden;
			FUpperToken=ExprTokenToAssign.FUpperToken;
			FLeftToken=ExprTokenToAssign.FLeftToken;
			FRightToken=ExprTokenToAssign.FRightToken;
			FSourceToken=ExprTokenToAssign.FSourceToken;
			FTargetToken=ExprTokenToAssign.FTargetToken;
			// Must come before the Array.Copy, since its setter grows this token's array to hold
			// FNumArguments entries.
			NumArguments=ExprTokenToAssign.FNumArguments;
			if(ExprTokenToAssign.FArgumentTokens!=null)
				Array.Copy(ExprTokenToAssign.FArgumentTokens,0,FArgumentTokens,0,FNumArguments);
			FFilterObject=ExprTokenToAssign.FFilterObject;
			FAssignedToken=ExprTokenToAssign;
		}

		/// <summary>
		/// Matches on kind, operator, TokenID, the type fields including collation, partial length,
		/// and the four names via SameString. ID, level, position, line, column, links and
		/// arguments are not compared. For constants the text is compared too unless
		/// IncludeConstant is false; with false, constants that differ only in text count as equal.
		/// </summary>
		public virtual System.Boolean Compare(TEDBExprToken ExprTokenToCompare,[DefaultParameterValue(true)] System.Boolean IncludeConstant)
		{
			System.Boolean Result=false;
			if((FTokenType==ExprTokenToCompare.FTokenType) && (FTokenOperator==ExprTokenToCompare.FTokenOperator) && (FTokenID==ExprTokenToCompare.FTokenID) && (FDataType==ExprTokenToCompare.DataType) && (FSubType==ExprTokenToCompare.SubType) && (FLength==ExprTokenToCompare.Length) && (FScale==ExprTokenToCompare.Scale) && (FCollation==ExprTokenToCompare.Collation) && (FPartialLength==ExprTokenToCompare.FPartialLength) && edbstring.Units.edbstring.SameString(FDatabaseName,ExprTokenToCompare.FDatabaseName) && edbstring.Units.edbstring.SameString(FSourceName,ExprTokenToCompare.FSourceName) && edbstring.Units.edbstring.SameString(FCorrelationName,ExprTokenToCompare.FCorrelationName) && edbstring.Units.edbstring.SameString(FName,ExprTokenToCompare.FName))
			{
				if((FTokenType==TEDBTokenType.ttCONST) && IncludeConstant)
					Result=edbstring.Units.edbstring.SameString(FTokenConstant,ExprTokenToCompare.FTokenConstant);
				else
					Result=true;
			}
			return Result;
		}

		/// <summary>
		/// Forwards to TObjectHelper.Free with this instance.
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

		/// <summary>
		/// These static helpers take the dk object in place of an instance and forward it to the
		/// matching TObjectHelper method.
		/// </summary>
		[TMethod(0x0004)]
		public static System.String ClassName(TEDBExprToken.dk Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(0x0004)]
		public static System.Boolean ClassNameIs(TEDBExprToken.dk Self,string Name)
		{
			return TObjectHelper.ClassNameIs(Self,Name);
		}

		[TMethod(0x0004)]
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBExprToken.dk Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(0x0004)]
		public static System.Type ClassInfo(TEDBExprToken.dk Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(0x0004)]
		public static System.Boolean InheritsFrom(TEDBExprToken.dk Self,Borland.Delphi.g AClass)
		{
			return TObjectHelper.InheritsFrom(Self,AClass);
		}

		[TMethod(0x0004)]
		public static System.Reflection.MemberInfo MethodAddress(TEDBExprToken.dk Self,System.String AName)
		{
			return TObjectHelper.MethodAddress(Self,AName);
		}

		[TMethod(0x0004)]
		public static System.String MethodName(TEDBExprToken.dk Self,System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self,ACode);
		}

		/// <summary>
		/// FieldAddress and Dispatch forward this instance to TObjectHelper.
		/// </summary>
		public object FieldAddress(System.String AName)
		{
			return TObjectHelper.FieldAddress(this,AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this,ref Message);
		}

		/// <summary>
		/// Runs the static constructor of edbexpr.Units.edbexpr before this class is first used.
		/// </summary>
		static TEDBExprToken()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbexpr.Units.edbexpr).TypeHandle);
		}

		/// <summary>
		/// Its constructor records TEDBExprToken's type handle in FInstanceTypeHandle. The static
		/// constructor builds the one shared instance vx and then runs TEDBExprToken's static
		/// constructor. sp returns a new token built by the default constructor, so that token has
		/// OwnsValue true and Position -1.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class dk:Borland.Delphi.g
		{
			public dk()
			{
				FInstanceTypeHandle=typeof(TEDBExprToken).TypeHandle;
			}

			/// <summary>
			/// vx is assigned before TEDBExprToken's static constructor is forced to run, and that
			/// constructor in turn runs the static constructor of edbexpr.Units.edbexpr.
			/// </summary>
			static dk()
			{
				vx=new dk();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBExprToken).TypeHandle);
			}
			public static TEDBExprToken.dk vx;

			public virtual object sp()
			{
				object Result=null;
				Result=new TEDBExprToken();
				return Result;
			}
		}

	}
}
