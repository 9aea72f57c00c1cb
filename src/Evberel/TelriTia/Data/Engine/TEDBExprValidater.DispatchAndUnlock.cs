/*
 * Part of an expression validator that checks parsed statement trees and walks them to release
 * what earlier passes took, using UnlockNextToken, EndReadTokenCatalog and UnlockDatabase. The
 * unlock methods form one recursive walk: UnlockStatement hands routines to UnlockRoutine and
 * queries to UnlockQuery, UnlockRoutine hands its body to UnlockBlock, and UnlockBlock and
 * UnlockControl call each other for nested blocks. UnlockQuery also recurses into derived tables
 * and into the query held in its argument 10. The validate methods check option values with
 * CheckTokenType and the Check*Types helpers and report problems through InvalidToken.
 * ValidateControl and ValidateStatement dispatch through the FControlsTable and FStatementsTable
 * handler arrays, indexed by token operator.
 */
using Borland.Delphi;

using Evberel.TelriTia;

namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBExprValidater
	{
	/// <summary>
	/// A subquery counts as scalar only when its argument 1 has no operator and it is not the
	/// operand of EXISTS, IN, NOT IN or a derived table. It must also not sit directly under
	/// CREATE, INSERT or SELECT two levels up. With no parent or grandparent, the
	/// result is false.
	/// </summary>
	internal bool IsScalarQuery(TEDBExprToken Token)
	{
		bool RESULT = default(bool);
		RESULT = false;
		// Only a query whose argument 1 has no operator can qualify; any other value there leaves
		// the result false without looking at the parents.
		if (Token.ArgumentTokens[1].TokenOperator == TEDBTokenOperator.toNONE)
		{
			if (Token.UpperToken != null)
			{
				switch (Token.UpperToken.TokenOperator)
				{
					// Each early return here hands back RESULT while it is still false, so these
					// four parent operators rule the query out.
					case TEDBTokenOperator.toEXISTS:
						return RESULT;
					case TEDBTokenOperator.toIN:
						return RESULT;
					case TEDBTokenOperator.toNOTIN:
						return RESULT;
					case TEDBTokenOperator.toDERIVED:
						return RESULT;
					default:
						break;
				}
				// A parent with no grandparent falls through to the final return with RESULT still
				// false.
				if (Token.UpperToken.UpperToken != null)
				{
					TEDBTokenOperator UpperOperator = Token.UpperToken.UpperToken.TokenOperator;
					switch (UpperOperator)
					{
						case TEDBTokenOperator.toCREATE:
							return RESULT;
						case TEDBTokenOperator.toINSERT:
							return RESULT;
						default:
							break;
					}
					// SELECT is not in the switch above, so it is tested here: a SELECT
					// grandparent also leaves the result false. For example, with a parent of
					// toNONE and a grandparent of toSELECT the result is false, while any
					// grandparent operator not handled above sets it to true.
					if (UpperOperator != TEDBTokenOperator.toSELECT)
					{
						RESULT = true;
					}
				}
			}
		}
		return RESULT;
	}
	
	/// <summary>
	/// Walks one query token and calls UnlockNextToken on the parts it references. Argument 2 is a
	/// list whose items carry their target in argument 0. Argument 6, when present, is a list of
	/// sources. Argument 7 is an optional flat list, and argument 10 is an optional further query
	/// that is walked recursively.
	/// </summary>
	internal void UnlockQuery(TEDBExprToken Token)
	{
		int FirstIndex1 = 0, LastIndex1 = 0, FirstIndex2 = 0, LastIndex2 = 0, I = 0, J = 0;
		TEDBExprToken DataToken = null;
		DataToken = Token.ArgumentTokens[2];
		FirstIndex1 = 0;
		// With an empty list, LastIndex1 is -1, so the guard below skips the do-while; without the
		// guard the loop would index element 0 and then run past the end.
		LastIndex1 = DataToken.NumArguments - 1;
		I = FirstIndex1;
		if (I <= LastIndex1)
		{
			do
			{
				UnlockNextToken(DataToken.ArgumentTokens[I].ArgumentTokens[0]);
				I++;
			} while (I != (LastIndex1 + 1));
		}
		if (Token.ArgumentTokens[6] != null)
		{
			DataToken = Token.ArgumentTokens[6];
			FirstIndex2 = 0;
			LastIndex2 = DataToken.NumArguments - 1;
			I = FirstIndex2;
			if (I <= LastIndex2)
			{
				do
				{
					// Each source item holds two token lists, in arguments 1 and 2, and every
					// element of both is unlocked before the item itself is finished.
					for (J = 0; J < DataToken.ArgumentTokens[I].ArgumentTokens[1].NumArguments; J++)
					{
						UnlockNextToken(DataToken.ArgumentTokens[I].ArgumentTokens[1].ArgumentTokens[J]);
					}
					for (J = 0; J < DataToken.ArgumentTokens[I].ArgumentTokens[2].NumArguments; J++)
					{
						UnlockNextToken(DataToken.ArgumentTokens[I].ArgumentTokens[2].ArgumentTokens[J]);
					}
					// A derived source holds a whole query in argument 0. It is walked recursively
					// before EndReadTokenCatalog is called for the item that contains it.
					if (DataToken.ArgumentTokens[I].TokenOperator == TEDBTokenOperator.toDERIVED)
					{
						UnlockQuery(DataToken.ArgumentTokens[I].ArgumentTokens[0]);
					}
					EndReadTokenCatalog(DataToken.ArgumentTokens[I]);
					I++;
				} while (I != (LastIndex2 + 1));
			}
		}
		if (Token.ArgumentTokens[7] != null)
		{
			DataToken = Token.ArgumentTokens[7];
			for (I = 0; I < DataToken.NumArguments; I++)
			{
				UnlockNextToken(DataToken.ArgumentTokens[I]);
			}
		}
		// Argument 10 is handled as another full query, so a chain of such queries is walked to
		// its end by recursion.
		if (Token.ArgumentTokens[10] != null)
		{
			UnlockQuery(Token.ArgumentTokens[10]);
		}
	}
	
	/// <summary>
	/// Looks at each column option in turn and skips null slots, because an absent option leaves
	/// its slot empty. Only COLLATE is acted on: its argument 0 is bound as a collation reference.
	/// Other option operators pass unchecked.
	/// </summary>
	internal void ValidateColumnOptions(TEDBExprToken Token)
	{
		int FirstIndex = 0, LastIndex = 0, I = 0;
		TEDBExprToken DataToken = null;
		FirstIndex = 0;
		LastIndex = Token.NumArguments - 1;
		I = FirstIndex;
		if (I <= LastIndex)
		{
			do
			{
				if (Token.ArgumentTokens[I] != null)
				{
					DataToken = Token.ArgumentTokens[I];
					TEDBTokenOperator OptionOperator = DataToken.TokenOperator;
					switch (OptionOperator)
					{
						case TEDBTokenOperator.toCOLLATE:
							BindReference(DataToken.ArgumentTokens[0], TEDBTokenType.ttCOLLATIONREF);
							break;
					}
				}
				I++;
			} while (I != (LastIndex + 1));
		}
	}
	
	/// <summary>
	/// For each parameter, the data type in argument 0 is validated and then copied onto the
	/// parameter with AssignType. Only after that is the parameter compared against the whole list
	/// for duplicates. Token.ArgumentTokens[I] passed to CheckForDuplicateParam is the same token
	/// as ParamToken.
	/// </summary>
	internal void ValidateParams(TEDBExprToken Token)
	{
		int FirstIndex = 0, LastIndex = 0, I = 0;
		TEDBExprToken ParamToken = null;
		FirstIndex = 0;
		LastIndex = Token.NumArguments - 1;
		I = FirstIndex;
		if (I <= LastIndex)
		{
			do
			{
				ParamToken = Token.ArgumentTokens[I];
				ValidateDataType(ParamToken.ArgumentTokens[0]);
				ParamToken.AssignType(ParamToken.ArgumentTokens[0]);
				CheckForDuplicateParam(Token, Token.ArgumentTokens[I]);
				I++;
			} while (I != (LastIndex + 1));
		}
	}
	
	/// <summary>
	/// Parameters sit in argument 0 of the routine token, and indexing is zero-based. With three
	/// parameters, numbers 0 to 2 return a token, while 3 or -1 return null instead of reading
	/// outside the list.
	/// </summary>
	internal TEDBExprToken GetRoutineParamToken(TEDBExprToken RoutineToken, int ParamNumber)
	{
		TEDBExprToken RESULT = null;
		TEDBExprToken ArgumentsToken = null;
		RESULT = null;
		ArgumentsToken = RoutineToken.ArgumentTokens[0];
		if ((ParamNumber >= 0) && (ParamNumber < ArgumentsToken.NumArguments))
		{
			RESULT = ArgumentsToken.ArgumentTokens[ParamNumber];
		}
		return RESULT;
	}
	
	/// <summary>
	/// Checks that TargetToken may receive a value and, when a value token is given, that it
	/// matches the target's array shape and cardinality. A null Token limits the work to the target
	/// checks.
	/// </summary>
	internal void ValidateTarget(TEDBExprToken TargetToken, TEDBExprToken Token)
	{
		TEDBExprToken FromToken = null;
		CheckTokenType(TargetToken, new TEDBTokenType[] { TEDBTokenType.ttPARAMREF, TEDBTokenType.ttARRAYREF, TEDBTokenType.ttARRAYELEMENTREF, TEDBTokenType.ttVARIABLEREF, TEDBTokenType.ttROWCOLUMNREF });
		// A parameter target is accepted only if its declaring token is INPUTOUTPUT or OUTPUT. Any
		// other operator on the declaration is reported.
		if (TargetToken.TokenType == TEDBTokenType.ttPARAMREF)
		{
			TEDBTokenOperator ParamOperator = TargetToken.SourceToken.TokenOperator;
			switch (ParamOperator)
			{
				case TEDBTokenOperator.toINPUTOUTPUT:
					break;
				case TEDBTokenOperator.toOUTPUT:
					break;
				default:
					InvalidToken(TargetToken, "a value cannot be assigned to an INPUT parameter");
					break;
			}
		}
		if (TargetToken.TokenType == TEDBTokenType.ttROWCOLUMNREF)
		{
			// For a row column reference, the grandparent of its source decides what may be
			// assigned. A grandparent with operator toNONE allows any assignment.
			FromToken = TargetToken.SourceToken.UpperToken.UpperToken;
			if (FromToken.TokenOperator != TEDBTokenOperator.toNONE)
			{
				// Source TokenID 0 is accepted only under BEFORE or ERROR with grandparent TokenID
				// 5. TokenID 1 is accepted under BEFORE or ERROR with grandparent TokenID 1, 2, 4
				// or 5. For example, grandparent TokenID 3 fails both range tests and is reported.
				// Other source TokenIDs are not checked.
				switch (TargetToken.SourceToken.TokenID)
				{
					case 0:
						if (((FromToken.TokenOperator != TEDBTokenOperator.toBEFORE) && (FromToken.TokenOperator != TEDBTokenOperator.toERROR)) || (FromToken.TokenID != 5))
						{
							InvalidToken(TargetToken, "a value cannot be assigned to this column reference");
						}
						break;
					case 1:
						if (!(((FromToken.TokenOperator == TEDBTokenOperator.toBEFORE) || (FromToken.TokenOperator == TEDBTokenOperator.toERROR)) && ((FromToken.TokenID >= 1) && ((FromToken.TokenID < 3) || ((FromToken.TokenID >= 4) && (FromToken.TokenID < 6))))))
						{
							InvalidToken(TargetToken, "a value cannot be assigned to this column reference");
						}
						break;
				}
			}
		}
		if (Token != null)
		{
			// An array target needs an array value, and a non-array target must not get one. The
			// token reported is the side that is the array in the second case and the target in
			// the first.
			if ((TargetToken.TokenType == TEDBTokenType.ttARRAYREF) && (Token.TokenType != TEDBTokenType.ttARRAYREF))
			{
				InvalidToken(TargetToken, "invalid array assignment");
			}
			else
			{
				if ((TargetToken.TokenType != TEDBTokenType.ttARRAYREF) && (Token.TokenType == TEDBTokenType.ttARRAYREF))
				{
					InvalidToken(Token, "invalid array assignment");
				}
			}
			// The cardinality is read as a string constant from argument 2 of each side's
			// declaration, two levels above its source, and converted with StringToInt. A value
			// declared with 10 elements assigned to a target declared with 5 is reported, while 5
			// into 10 passes.
			if ((TargetToken.TokenType == TEDBTokenType.ttARRAYREF) && Evberel.TelriTia.Data.Engine.Units.edbstring.StringToInt(Token.SourceToken.UpperToken.UpperToken.ArgumentTokens[2].TokenConstant) > Evberel.TelriTia.Data.Engine.Units.edbstring.StringToInt(TargetToken.SourceToken.UpperToken.UpperToken.ArgumentTokens[2].TokenConstant))
			{
				InvalidToken(Token, "maximum array cardinality exceeded");
			}
		}
	}
	
	/// <summary>
	/// The operator's integer value minus 173 indexes FControlsTable. A null slot means no check is
	/// registered, and the token passes without validation.
	/// </summary>
	internal void ValidateControl(TEDBExprToken Token)
	{
		if (FControlsTable[((int) Token.TokenOperator) - 173] != null)
		{
			FControlsTable[((int) Token.TokenOperator) - 173].Invoke(Token);
		}
	}
	
	/// <summary>
	/// Walks every operation in argument 3 of a table statement. Full column and constraint
	/// definitions are checked in the first branch, and ALTERs that change one property are checked
	/// in the else branch.
	/// </summary>
	internal void ValidateTableOperations(TEDBExprToken Token)
	{
		int FirstIndex = 0, LastIndex = 0, I = 0, FirstOption = 0, LastOption = 0, J = 0;
		TEDBExprToken OperationToken = null, OperandToken = null, DefaultOptionToken = null, IdentityOptionToken = null, CheckOptionToken = null, ErrorOptionToken = null;
		OperationToken = Token.ArgumentTokens[3];
		FirstIndex = 0;
		LastIndex = OperationToken.NumArguments - 1;
		I = FirstIndex;
		if (I <= LastIndex)
		{
			do
			{
				OperationToken = Token.ArgumentTokens[3].ArgumentTokens[I];
				// The first branch covers an ADD whose operand is not a whole table, and an ALTER
				// whose operand has operator toNONE, so it is a full redefinition. An ALTER whose
				// operand carries an operator goes to the else branch instead.
				if ((OperationToken.TokenOperator == TEDBTokenOperator.toADD && (OperationToken.ArgumentTokens[0].TokenType != TEDBTokenType.ttTABLE)) || (OperationToken.TokenOperator == TEDBTokenOperator.toALTER && (OperationToken.ArgumentTokens[0].TokenOperator == TEDBTokenOperator.toNONE)))
				{
					OperandToken = OperationToken.ArgumentTokens[0];
					TEDBTokenType OperandType = OperandToken.TokenType;
					switch (OperandType)
					{
						case TEDBTokenType.ttCOLUMN:
							// The data type must be valid before AssignType copies it onto the
							// column; the identity checks below then test that type with
							// CheckIntegerTypes.
							ValidateDataType(OperandToken.ArgumentTokens[0]);
							OperandToken.AssignType(OperandToken.ArgumentTokens[0]);
							if (OperandToken.ArgumentTokens[1] != null)
							{
								// When a default option is present, its argument 0 must be a
								// constant and must pass CheckIntegerTypes.
								DefaultOptionToken = OperandToken.ArgumentTokens[1];
								CheckTokenType(DefaultOptionToken.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttCONST });
								CheckIntegerTypes(DefaultOptionToken.ArgumentTokens[0]);
							}
							if (OperandToken.ArgumentTokens[2] != null)
							{
								switch (OperandToken.ArgumentTokens[2].TokenOperator)
								{
									// DEFAULTIDENTITY and IDENTITY are checked the same way. The
									// column type must be integer, and every non-null identity
									// option must be an integer constant; null options are
									// skipped.
									case TEDBTokenOperator.toDEFAULTIDENTITY:
										CheckIntegerTypes(OperandToken.ArgumentTokens[0]);
										IdentityOptionToken = OperandToken.ArgumentTokens[2];
										FirstOption = 0;
										LastOption = IdentityOptionToken.NumArguments - 1;
										J = FirstOption;
										if (J <= LastOption)
										{
											do
											{
												if (IdentityOptionToken.ArgumentTokens[J] != null)
												{
													CheckTokenType(IdentityOptionToken.ArgumentTokens[J], new TEDBTokenType[] { TEDBTokenType.ttCONST });
													CheckIntegerTypes(IdentityOptionToken.ArgumentTokens[J]);
												}
												J++;
											} while (J != (LastOption + 1));
										}
										break;
									case TEDBTokenOperator.toIDENTITY:
										CheckIntegerTypes(OperandToken.ArgumentTokens[0]);
										IdentityOptionToken = OperandToken.ArgumentTokens[2];
										FirstOption = 0;
										LastOption = IdentityOptionToken.NumArguments - 1;
										J = FirstOption;
										if (J <= LastOption)
										{
											do
											{
												if (IdentityOptionToken.ArgumentTokens[J] != null)
												{
													CheckTokenType(IdentityOptionToken.ArgumentTokens[J], new TEDBTokenType[] { TEDBTokenType.ttCONST });
													CheckIntegerTypes(IdentityOptionToken.ArgumentTokens[J]);
												}
												J++;
											} while (J != (LastOption + 1));
										}
										break;
								}
							}
							if (OperandToken.ArgumentTokens[3] != null)
							{
								// A check option with an error code needs an integer constant code
								// and a string constant message in arguments 0 and 1. The code
								// must be at least 10000, so 9999 is reported and 10000 passes.
								CheckOptionToken = OperandToken.ArgumentTokens[3];
								if (CheckOptionToken.ArgumentTokens[0] != null)
								{
									CheckTokenType(CheckOptionToken.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttCONST });
									CheckIntegerTypes(CheckOptionToken.ArgumentTokens[0]);
									if (Evberel.TelriTia.Data.Engine.Units.edbstring.StringToInt(CheckOptionToken.ArgumentTokens[0].TokenConstant) <= 9999)
									{
										InvalidToken(CheckOptionToken.ArgumentTokens[0], Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("an invalid error code was specified, the error code must be greater than or equal to %s", new string[]{Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(10000)}));
									}
									CheckTokenType(CheckOptionToken.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
									CheckStringTypes(CheckOptionToken.ArgumentTokens[1]);
								}
							}
							// Argument 5 of a column must be a string constant and argument 6 an
							// integer constant. For a constraint below, argument 6 is a string
							// instead, so the same slot is typed differently by operand kind.
							if (OperandToken.ArgumentTokens[5] != null)
							{
								CheckTokenType(OperandToken.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
								CheckStringTypes(OperandToken.ArgumentTokens[5]);
							}
							if (OperandToken.ArgumentTokens[6] != null)
							{
								CheckTokenType(OperandToken.ArgumentTokens[6], new TEDBTokenType[] { TEDBTokenType.ttCONST });
								CheckIntegerTypes(OperandToken.ArgumentTokens[6]);
							}
							break;
						case TEDBTokenType.ttCONSTRAINT:
							if (OperandToken.ArgumentTokens[5] != null)
							{
								// A constraint's error option in argument 5 follows the same rule
								// as the column check option above: an integer code of at least
								// 10000 and then a string message.
								ErrorOptionToken = OperandToken.ArgumentTokens[5];
								CheckTokenType(ErrorOptionToken.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttCONST });
								CheckIntegerTypes(ErrorOptionToken.ArgumentTokens[0]);
								if (Evberel.TelriTia.Data.Engine.Units.edbstring.StringToInt(ErrorOptionToken.ArgumentTokens[0].TokenConstant) <= 9999)
								{
									InvalidToken(ErrorOptionToken.ArgumentTokens[0], Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("an invalid error code was specified, the error code must be greater than or equal to %s", new string[]{Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(10000)}));
								}
								CheckTokenType(ErrorOptionToken.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
								CheckStringTypes(ErrorOptionToken.ArgumentTokens[1]);
							}
							if (OperandToken.ArgumentTokens[6] != null)
							{
								CheckTokenType(OperandToken.ArgumentTokens[6], new TEDBTokenType[] { TEDBTokenType.ttCONST });
								CheckStringTypes(OperandToken.ArgumentTokens[6]);
							}
							break;
					}
				}
				else
				{
					// An ALTER that changes a single property. Only the argument that property
					// uses is checked, and any other operator on the operand passes.
					if (OperationToken.TokenOperator == TEDBTokenOperator.toALTER)
					{
						OperandToken = OperationToken.ArgumentTokens[0];
						TEDBTokenType AlterOperandType = OperandToken.TokenType;
						switch (AlterOperandType)
						{
							case TEDBTokenType.ttCOLUMN:
								{
									TEDBTokenOperator AlterOperator = OperandToken.TokenOperator;
									switch (AlterOperator)
									{
										case TEDBTokenOperator.toMOVECOLUMN:
											// MOVECOLUMN reads argument 6 without a null test,
											// unlike SETDESC and RESTARTIDENTITY, which check that
											// their argument is present first.
											CheckTokenType(OperandToken.ArgumentTokens[6], new TEDBTokenType[] { TEDBTokenType.ttCONST });
											CheckIntegerTypes(OperandToken.ArgumentTokens[6]);
											break;
										case TEDBTokenOperator.toSETDESC:
											if (OperandToken.ArgumentTokens[5] != null)
											{
												CheckTokenType(OperandToken.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
												CheckStringTypes(OperandToken.ArgumentTokens[5]);
											}
											break;
										case TEDBTokenOperator.toRESTARTIDENTITY:
											if (OperandToken.ArgumentTokens[7] != null)
											{
												CheckTokenType(OperandToken.ArgumentTokens[7], new TEDBTokenType[] { TEDBTokenType.ttCONST });
												CheckIntegerTypes(OperandToken.ArgumentTokens[7]);
											}
											break;
									}
								}
								break;
							case TEDBTokenType.ttCONSTRAINT:
								if (OperandToken.TokenOperator == TEDBTokenOperator.toSETDESC)
								{
									if (OperandToken.ArgumentTokens[6] != null)
									{
										CheckTokenType(OperandToken.ArgumentTokens[6], new TEDBTokenType[] { TEDBTokenType.ttCONST });
										CheckStringTypes(OperandToken.ArgumentTokens[6]);
									}
								}
								break;
						}
					}
				}
				I++;
			} while (I != (LastIndex + 1));
		}
	}
	
	/// <summary>
	/// Checks the optional table settings in arguments 4 to 16: argument 4 and argument 16 as
	/// string constants, argument 5 as a numeric constant, and arguments 8 to 15 as integer
	/// constants. Null slots are skipped, and arguments 6 and 7 are not checked here.
	/// </summary>
	internal void ValidateTableExtensions(TEDBExprToken Token)
	{
		if (Token.ArgumentTokens[4] != null)
		{
			CheckTokenType(Token.ArgumentTokens[4], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckStringTypes(Token.ArgumentTokens[4]);
		}
		if (Token.ArgumentTokens[5] != null)
		{
			CheckTokenType(Token.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckNumericTypes(Token.ArgumentTokens[5]);
		}
		if (Token.ArgumentTokens[8] != null)
		{
			CheckTokenType(Token.ArgumentTokens[8], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckIntegerTypes(Token.ArgumentTokens[8]);
		}
		if (Token.ArgumentTokens[9] != null)
		{
			CheckTokenType(Token.ArgumentTokens[9], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckIntegerTypes(Token.ArgumentTokens[9]);
		}
		if (Token.ArgumentTokens[10] != null)
		{
			CheckTokenType(Token.ArgumentTokens[10], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckIntegerTypes(Token.ArgumentTokens[10]);
		}
		if (Token.ArgumentTokens[11] != null)
		{
			CheckTokenType(Token.ArgumentTokens[11], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckIntegerTypes(Token.ArgumentTokens[11]);
		}
		if (Token.ArgumentTokens[12] != null)
		{
			CheckTokenType(Token.ArgumentTokens[12], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckIntegerTypes(Token.ArgumentTokens[12]);
		}
		if (Token.ArgumentTokens[13] != null)
		{
			CheckTokenType(Token.ArgumentTokens[13], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckIntegerTypes(Token.ArgumentTokens[13]);
		}
		if (Token.ArgumentTokens[14] != null)
		{
			CheckTokenType(Token.ArgumentTokens[14], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckIntegerTypes(Token.ArgumentTokens[14]);
		}
		if (Token.ArgumentTokens[15] != null)
		{
			CheckTokenType(Token.ArgumentTokens[15], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckIntegerTypes(Token.ArgumentTokens[15]);
		}
		if (Token.ArgumentTokens[16] != null)
		{
			CheckTokenType(Token.ArgumentTokens[16], new TEDBTokenType[] { TEDBTokenType.ttCONST });
			CheckStringTypes(Token.ArgumentTokens[16]);
		}
	}
	
	/// <summary>
	/// Same dispatch as ValidateControl, using FStatementsTable with an offset of 207. A null slot
	/// leaves the statement unchecked.
	/// </summary>
	internal void ValidateStatement(TEDBExprToken Token)
	{
		if (FStatementsTable[((int) Token.TokenOperator) - 207] != null)
		{
			FStatementsTable[((int) Token.TokenOperator) - 207].Invoke(Token);
		}
	}
	
	/// <summary>
	/// Reaches the blocks or calls inside one control statement. IF and CASE hold a list of blocks
	/// in argument 1. LOOP and REPEAT hold one block in argument 0, and WHILE holds one in argument
	/// 1. Operators not listed are ignored.
	/// </summary>
	internal void UnlockControl(TEDBExprToken Token)
	{
		int FirstIndex1 = 0, LastIndex1 = 0, FirstIndex2 = 0, LastIndex2 = 0, I = 0;
		TEDBExprToken BlocksToken = null;
		switch (Token.TokenOperator)
		{
			case TEDBTokenOperator.toIF:
				BlocksToken = Token.ArgumentTokens[1];
				FirstIndex1 = 0;
				LastIndex1 = BlocksToken.NumArguments - 1;
				I = FirstIndex1;
				if (I <= LastIndex1)
				{
					do
					{
						UnlockBlock(BlocksToken.ArgumentTokens[I]);
						I++;
					} while (I != (LastIndex1 + 1));
				}
				break;
			case TEDBTokenOperator.toCASE:
				BlocksToken = Token.ArgumentTokens[1];
				FirstIndex2 = 0;
				LastIndex2 = BlocksToken.NumArguments - 1;
				I = FirstIndex2;
				if (I <= LastIndex2)
				{
					do
					{
						UnlockBlock(BlocksToken.ArgumentTokens[I]);
						I++;
					} while (I != (LastIndex2 + 1));
				}
				break;
			case TEDBTokenOperator.toLOOP:
				UnlockBlock(Token.ArgumentTokens[0]);
				break;
			case TEDBTokenOperator.toREPEAT:
				UnlockBlock(Token.ArgumentTokens[0]);
				break;
			case TEDBTokenOperator.toWHILE:
				UnlockBlock(Token.ArgumentTokens[1]);
				break;
			case TEDBTokenOperator.toCALL:
				// Each argument of the call is unlocked first, and EndReadTokenCatalog is then
				// called on the argument list itself.
				for (I = 0; I < Token.ArgumentTokens[0].NumArguments; I++)
				{
					UnlockNextToken(Token.ArgumentTokens[0].ArgumentTokens[I]);
				}
				EndReadTokenCatalog(Token.ArgumentTokens[0]);
				break;
			case TEDBTokenOperator.toUSEDB:
				// UnlockDatabase receives argument 0, or null when that argument is absent.
				if (Token.ArgumentTokens[0] != null)
				{
					UnlockDatabase(Token.ArgumentTokens[0]);
				}
				else
				{
					UnlockDatabase(null);
				}
				break;
		}
	}
	
	/// <summary>
	/// Walks the statements in argument 1, sending nested blocks back to UnlockBlock and all other
	/// statements to UnlockControl. It then handles the optional control in argument 2 and the
	/// optional statement list in argument 3 the same way. Recursion with UnlockControl reaches
	/// every nesting level.
	/// </summary>
	internal void UnlockBlock(TEDBExprToken Token)
	{
		int FirstIndex1 = 0, LastIndex1 = 0, FirstIndex2 = 0, LastIndex2 = 0, I = 0;
		TEDBExprToken StatementsToken = null;
		StatementsToken = Token.ArgumentTokens[1];
		FirstIndex1 = 0;
		LastIndex1 = StatementsToken.NumArguments - 1;
		I = FirstIndex1;
		if (I <= LastIndex1)
		{
			do
			{
				if (StatementsToken.ArgumentTokens[I].TokenType == TEDBTokenType.ttBLOCK)
				{
					UnlockBlock(StatementsToken.ArgumentTokens[I]);
				}
				else
				{
					UnlockControl(StatementsToken.ArgumentTokens[I]);
				}
				I++;
			} while (I != (LastIndex1 + 1));
		}
		if (Token.ArgumentTokens[2] != null)
		{
			UnlockControl(Token.ArgumentTokens[2]);
		}
		if (Token.ArgumentTokens[3] != null)
		{
			StatementsToken = Token.ArgumentTokens[3];
			FirstIndex2 = 0;
			LastIndex2 = StatementsToken.NumArguments - 1;
			I = FirstIndex2;
			if (I <= LastIndex2)
			{
				do
				{
					if (StatementsToken.ArgumentTokens[I].TokenType == TEDBTokenType.ttBLOCK)
					{
						UnlockBlock(StatementsToken.ArgumentTokens[I]);
					}
					else
					{
						UnlockControl(StatementsToken.ArgumentTokens[I]);
					}
					I++;
				} while (I != (LastIndex2 + 1));
			}
		}
	}
	
	internal void UnlockRoutine(TEDBExprToken Token)
	{
		// The body block in argument 5 is walked only when argument 4 is null; otherwise the
		// routine is left untouched.
		if (Token.ArgumentTokens[4] == null)
		{
			UnlockBlock(Token.ArgumentTokens[5]);
		}
	}
	
	/// <summary>
	/// Dispatches on the statement operator. INSERT, UPDATE and DELETE first unlock the two lists
	/// of the target in argument 0 of the spec's argument 6 and call EndReadTokenCatalog on that
	/// target. ALTER and CREATE reach routines or queries by TokenID.
	/// </summary>
	internal void UnlockStatement(TEDBExprToken Token)
	{
		int FirstIndex1 = 0, LastIndex1 = 0, FirstIndex2 = 0, LastIndex2 = 0, FirstIndex3 = 0, LastIndex3 = 0, I = 0;
		TEDBExprToken SpecToken = null;
		switch (Token.TokenOperator)
		{
			case TEDBTokenOperator.toINSERT:
				SpecToken = Token.ArgumentTokens[0];
				for (I = 0; I < SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[1].NumArguments; I++)
				{
					UnlockNextToken(SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[I]);
				}
				for (I = 0; I < SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[2].NumArguments; I++)
				{
					UnlockNextToken(SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[2].ArgumentTokens[I]);
				}
				EndReadTokenCatalog(SpecToken.ArgumentTokens[6].ArgumentTokens[0]);
				// An INSERT holds either a value list in argument 3 or a query in argument 4. The
				// null test on argument 4 picks which one is walked.
				if (SpecToken.ArgumentTokens[4] == null)
				{
					FirstIndex1 = 0;
					LastIndex1 = SpecToken.ArgumentTokens[3].NumArguments - 1;
					I = FirstIndex1;
					if (I <= LastIndex1)
					{
						do
						{
							UnlockNextToken(SpecToken.ArgumentTokens[3].ArgumentTokens[I]);
							I++;
						} while (I != (LastIndex1 + 1));
					}
				}
				else
				{
					UnlockQuery(SpecToken.ArgumentTokens[4]);
				}
				break;
			case TEDBTokenOperator.toUPDATE:
				SpecToken = Token.ArgumentTokens[0];
				for (I = 0; I < SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[1].NumArguments; I++)
				{
					UnlockNextToken(SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[I]);
				}
				for (I = 0; I < SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[2].NumArguments; I++)
				{
					UnlockNextToken(SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[2].ArgumentTokens[I]);
				}
				EndReadTokenCatalog(SpecToken.ArgumentTokens[6].ArgumentTokens[0]);
				// UPDATE walks its required list in argument 3 and then the optional list in
				// argument 7.
				FirstIndex2 = 0;
				LastIndex2 = SpecToken.ArgumentTokens[3].NumArguments - 1;
				I = FirstIndex2;
				if (I <= LastIndex2)
				{
					do
					{
						UnlockNextToken(SpecToken.ArgumentTokens[3].ArgumentTokens[I]);
						I++;
					} while (I != (LastIndex2 + 1));
				}
				if (SpecToken.ArgumentTokens[7] != null)
				{
					FirstIndex3 = 0;
					LastIndex3 = SpecToken.ArgumentTokens[7].NumArguments - 1;
					I = FirstIndex3;
					if (I <= LastIndex3)
					{
						do
						{
							UnlockNextToken(SpecToken.ArgumentTokens[7].ArgumentTokens[I]);
							I++;
						} while (I != (LastIndex3 + 1));
					}
				}
				break;
			case TEDBTokenOperator.toDELETE:
				SpecToken = Token.ArgumentTokens[0];
				for (I = 0; I < SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[1].NumArguments; I++)
				{
					UnlockNextToken(SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[I]);
				}
				for (I = 0; I < SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[2].NumArguments; I++)
				{
					UnlockNextToken(SpecToken.ArgumentTokens[6].ArgumentTokens[0].ArgumentTokens[2].ArgumentTokens[I]);
				}
				EndReadTokenCatalog(SpecToken.ArgumentTokens[6].ArgumentTokens[0]);
				// DELETE has no required list of its own; only the optional argument 7 is walked.
				if (SpecToken.ArgumentTokens[7] != null)
				{
					for (I = 0; I < SpecToken.ArgumentTokens[7].NumArguments; I++)
					{
						UnlockNextToken(SpecToken.ArgumentTokens[7].ArgumentTokens[I]);
					}
				}
				break;
			case TEDBTokenOperator.toALTER:
				// TokenIDs 2, 4, 7 and 12 carry a routine in argument 0. TokenID 9 carries an
				// optional wrapper whose argument 0 is the query. TokenID 14 carries the query
				// directly in argument 1, with no null test. Other TokenIDs are not walked.
				switch (Token.TokenID)
				{
					case 4:
						UnlockRoutine(Token.ArgumentTokens[0]);
						break;
					case 12:
						UnlockRoutine(Token.ArgumentTokens[0]);
						break;
					case 2:
						UnlockRoutine(Token.ArgumentTokens[0]);
						break;
					case 7:
						UnlockRoutine(Token.ArgumentTokens[0]);
						break;
					case 9:
						if (Token.ArgumentTokens[1] != null)
						{
							UnlockQuery(Token.ArgumentTokens[1].ArgumentTokens[0]);
						}
						break;
					case 14:
						UnlockQuery(Token.ArgumentTokens[1]);
						break;
				}
				break;
			case TEDBTokenOperator.toCREATE:
				// Handled exactly as the ALTER cases above, TokenID for TokenID.
				switch (Token.TokenID)
				{
					case 4:
						UnlockRoutine(Token.ArgumentTokens[0]);
						break;
					case 12:
						UnlockRoutine(Token.ArgumentTokens[0]);
						break;
					case 2:
						UnlockRoutine(Token.ArgumentTokens[0]);
						break;
					case 7:
						UnlockRoutine(Token.ArgumentTokens[0]);
						break;
					case 9:
						if (Token.ArgumentTokens[1] != null)
						{
							UnlockQuery(Token.ArgumentTokens[1].ArgumentTokens[0]);
						}
						break;
					case 14:
						UnlockQuery(Token.ArgumentTokens[1]);
						break;
				}
				break;
		}
	}
	
	/// <summary>
	/// Compares VariableToken by name with the variables of ARRAY and VARIABLE declarations, in
	/// declaration order. Other kinds of declaration are skipped.
	/// </summary>
	internal void CheckForDuplicateVariable(TEDBExprToken DeclarationsToken, TEDBExprToken VariableToken)
	{
		int FirstDeclaration = 0, LastDeclaration = 0, FirstVariable = 0, LastVariable = 0, I = 0, J = 0;
		TEDBExprToken DeclarationToken = null;
		FirstDeclaration = 0;
		LastDeclaration = DeclarationsToken.NumArguments - 1;
		I = FirstDeclaration;
		if (I <= LastDeclaration)
		{
			do
			{
				DeclarationToken = DeclarationsToken.ArgumentTokens[I].ArgumentTokens[0];
				TEDBTokenType DeclarationType = DeclarationToken.ArgumentTokens[0].TokenType;
				if (DeclarationType == TEDBTokenType.ttARRAY || DeclarationType == TEDBTokenType.ttVARIABLE)
				{
					FirstVariable = 0;
					LastVariable = DeclarationToken.NumArguments - 1;
					J = FirstVariable;
					if (J <= LastVariable)
					{
						do
						{
							// The scan stops for good, leaving the whole method, when it reaches
							// VariableToken itself, so only variables declared earlier are
							// compared. For x, y, x, checking the first x returns at once, while
							// checking the third x matches the first and is reported.
							if (!(object.ReferenceEquals(DeclarationToken.ArgumentTokens[J], VariableToken)))
							{
								// SameString decides whether two names count as equal, and each
								// earlier match calls InvalidToken with the duplicated name.
								if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(VariableToken.Name, DeclarationToken.ArgumentTokens[J].Name))
								{
									InvalidToken(VariableToken, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("duplicate variable declaration %s found", new string[]{VariableToken.Name}));
								}
							}
							else
							{
								return;
							}
							J++;
						} while (J != (LastVariable + 1));
					}
				}
				I++;
			} while (I != (LastDeclaration + 1));
		}
	}
	}
}
