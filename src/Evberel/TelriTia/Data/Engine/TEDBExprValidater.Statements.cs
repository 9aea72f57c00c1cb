/*
 * Checks the argument tokens of parsed statements, with one method per statement kind; each method
 * takes the statement's token and reads its ArgumentTokens array at fixed positions. Most optional
 * positions follow one pattern: when the slot is non-null, it goes to CheckTokenType with ttCONST
 * as the only listed type and then to a CheckStringTypes, CheckIntegerTypes, CheckNumericTypes,
 * CheckDateTypes or CheckTimeTypes call, while required slots skip the null test. Expression
 * arguments instead go through ValidateNextToken before their type check, nested statement lists
 * go to ValidateBlock, and jump statements hand themselves to SetJumpSourceToken. Problems
 * detected directly in this code are reported through InvalidToken with a message.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBExprValidater 
    {
        #region Protected Methods.
        // Method: ValidateCREATEALTER
        internal void ValidateCREATEALTER(TEDBExprToken Token)
        {
            // Branches on the statement's TokenID, and each case lists which argument positions it
            // examines. An ID that no case matches gets no checks, the same as case 0.
            // LPrimaryToken and LForeignToken are used only by case 9.
            TEDBExprToken LPrimaryToken;
            TEDBExprToken LForeignToken;
            int LTokenID = Token.TokenID;
            switch (LTokenID)
            {
                // Case 1 checks the optional positions 1, 3 and 4 as string constants; positions 0
                // and 2 are not examined here.
                case 1 :
                {
                    if (Token.ArgumentTokens[1] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[1]);
                    }
					
                    if (Token.ArgumentTokens[3] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[3]);
                    }

                    if (Token.ArgumentTokens[4] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[4], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[4]);
                    }
                    break;
                }
                
                case 13 :
                {
                    // Position 1 has no null test, so case 13 reads it unconditionally, while
                    // positions 2 and 3 are checked only when present.
                    CheckTokenType(Token.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckStringTypes(Token.ArgumentTokens[1]);
                    if (Token.ArgumentTokens[2] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[2]);
                    }
                    if (Token.ArgumentTokens[3] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[3]);
                    }
                    break;
                }
                
                case 8 :
                {
                    // Cases 8 and 16 check the same pair of optional string positions, 1 and 2.
                    if (Token.ArgumentTokens[1] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[1]);
                    }

                    if (Token.ArgumentTokens[2] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[2]);
                    }
                    break;
                }
                
                case 4 :
                {
                    // Case 4 validates the routine at position 0 first, then requires positions 2
                    // and 3 to pass the constant and date checks; neither position has a null
                    // test.
                    ValidateRoutine(Token.ArgumentTokens[0]);
                    CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckDateTypes(Token.ArgumentTokens[2]);
                    CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckDateTypes(Token.ArgumentTokens[3]);

                    // Position 4 has no null test and its TokenID picks the integer slot: ID 3
                    // checks optional position 7, IDs 4, 5, 7 and 8 check position 5 without a
                    // null test, and any other ID checks neither slot.
                    switch (Token.ArgumentTokens[4].TokenID)
                    {
                        case 3 :
                        {
                            if (Token.ArgumentTokens[7] != null)
                            {
                                CheckTokenType(Token.ArgumentTokens[7], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                                CheckIntegerTypes(Token.ArgumentTokens[7]);
                            }
                            break;
                        }
                        
                        case 4 :
                        case 5 :
                        case 7 :
                        case 8 :
                        {
                            CheckTokenType(Token.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                            CheckIntegerTypes(Token.ArgumentTokens[5]);
                            break;
                        }
                    }
                    // Positions 10 and 11 are checked as time constants whichever branch of the
                    // inner switch ran.
                    CheckTokenType(Token.ArgumentTokens[10], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckTimeTypes(Token.ArgumentTokens[10]);
                    CheckTokenType(Token.ArgumentTokens[11], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckTimeTypes(Token.ArgumentTokens[11]);
                    if (Token.ArgumentTokens[12] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[12], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[12]);
                    }
                    if (Token.ArgumentTokens[13] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[13], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[13]);
                    }

                    // Position 14 is the only numeric slot in case 4; the optional positions 12,
                    // 13 and 15 are checked as strings.
                    if (Token.ArgumentTokens[14] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[14], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckNumericTypes(Token.ArgumentTokens[14]);
                    }

                    if (Token.ArgumentTokens[15] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[15], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[15]);
                    }
                    break;
                }
                
                case 16 :
                {
                    if (Token.ArgumentTokens[1] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[1]);
                    }
                    if (Token.ArgumentTokens[2] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[2]);
                    }
                    break;
                }
                
                case 10 :
                {
                    // Position 1 is checked only when the operator is toCREATE; for any other
                    // operator it is not looked at, while position 3 is checked whenever it is
                    // present.
                    if (Token.TokenOperator == TEDBTokenOperator.toCREATE)
                    {
                        CheckTokenType(Token.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[1]);
                    }
                    if (Token.ArgumentTokens[3] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[3]);
                    }
                    break;
                }
                
                case 15 :
                {
                    if (Token.ArgumentTokens[2] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[2]);
                    }
                    break;
                }
                
                case 6 :
                {
                    if (Token.ArgumentTokens[2] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[2]);
                    }
                    break;
                }
                
                case 9 :
                {
                    // With toCREATE and a token at position 1, the query inside position 1 is
                    // validated and its column count compared with position 3; every other
                    // combination, including toCREATE with position 1 null, goes to
                    // ValidateTableOperations and then ValidateTableExtensions instead.
                    if (Token.TokenOperator == TEDBTokenOperator.toCREATE && Token.ArgumentTokens[1] != null)
                    {
                        // The query is the first child of position 1, and it is validated before
                        // its child at index 2 is counted by GetSelectColumnCount below.
                        ValidateQuery(Token.ArgumentTokens[1].ArgumentTokens[0]);
                        LPrimaryToken = Token.ArgumentTokens[1];
                        // A position 3 list with zero entries skips the comparison; a non-empty
                        // list must match exactly, so 3 entries against a query count of 2 is
                        // rejected and 3 against 3 passes.
                        if (Token.ArgumentTokens[3].NumArguments != 0 && Token.ArgumentTokens[3].NumArguments != GetSelectColumnCount(LPrimaryToken.ArgumentTokens[0].ArgumentTokens[2]))
                        {
                            LForeignToken = LPrimaryToken.ArgumentTokens[0].ArgumentTokens[2];
                            // The error is attached to the first child of the first entry of the
                            // query's child at index 2, the same token that was counted.
                            InvalidToken(LForeignToken.ArgumentTokens[0].ArgumentTokens[0], "the number of query columns does not match the number of defined columns for the table");
                        }
                    }
					else
                    {
                        ValidateTableOperations(Token);
                        ValidateTableExtensions(Token);
                    }
                    break;
                }
                
                case 14 :
                {
                    // Unlike case 9, case 14 validates position 1 itself as the query rather than
                    // its first child, then checks optional string, numeric and string constants
                    // at positions 3, 4 and 5.
                    ValidateQuery(Token.ArgumentTokens[1]);
                    if (Token.ArgumentTokens[3] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[3]);
                    }

                    if (Token.ArgumentTokens[4] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[4], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckNumericTypes(Token.ArgumentTokens[4]);
                    }

                    if (Token.ArgumentTokens[5] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[5]);
                    }
                    break;
                }
                
                case 3 :
                {
                    // Case 3 examines only position 3, as an optional string constant.
                    if (Token.ArgumentTokens[3] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[3]);
                    }
                    break;
                }
                
                case 11 :
                {
                    // Case 11 checks position 3 as an optional string and position 4 as an
                    // optional integer.
                    if (Token.ArgumentTokens[3] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[3]);
                    }
                    if (Token.ArgumentTokens[4] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[4], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckIntegerTypes(Token.ArgumentTokens[4]);
                    }
                    break;
                }
                
                case 12 :
                {
                    // The optional position 4 holds an expression in its first child; that
                    // expression is validated with ValidateNextToken and must pass
                    // CheckBooleanTypes, and this happens before the routine at position 0 is
                    // validated.
                    if (Token.ArgumentTokens[4] != null)
                    {
                        ValidateNextToken(Token.ArgumentTokens[4].ArgumentTokens[0]);
                        CheckBooleanTypes(Token.ArgumentTokens[4].ArgumentTokens[0]);
                    }
                    ValidateRoutine(Token.ArgumentTokens[0]);
                    if (Token.ArgumentTokens[5] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[5]);
                    }
                    break;
                }
                
                case 2 :
                {
                    // Cases 2 and 7 check the same slots: the routine at position 0, then optional
                    // string, numeric and string constants at positions 1, 2 and 3.
                    ValidateRoutine(Token.ArgumentTokens[0]);
                    if (Token.ArgumentTokens[1] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[1]);
                    }
                    if (Token.ArgumentTokens[2] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckNumericTypes(Token.ArgumentTokens[2]);
                    }
                    if (Token.ArgumentTokens[3] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[3]);
                    }
                    break;
                }

                case 7 :
                {
                    ValidateRoutine(Token.ArgumentTokens[0]);
                    if (Token.ArgumentTokens[1] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[1]);
                    }

                    if (Token.ArgumentTokens[2] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckNumericTypes(Token.ArgumentTokens[2]);
                    }

                    if (Token.ArgumentTokens[3] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[3]);
                    }
                    break;
                }

                case 5 :
                {
                    // Case 5 checks positions 1, 2, 3, 5, 7, 9, 11, 15 and 16, each as an optional
                    // string constant; the positions between them are not examined.
                    if (Token.ArgumentTokens[1] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[1]);
                    }
                    if (Token.ArgumentTokens[2] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[2]);
                    }
                    if (Token.ArgumentTokens[3] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[3]);
                    }

                    if (Token.ArgumentTokens[5] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[5]);
                    }
					
                    if (Token.ArgumentTokens[7] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[7], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[7]);
                    }
					
                    if (Token.ArgumentTokens[9] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[9], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[9]);
                    }
					
                    if (Token.ArgumentTokens[11] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[11], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[11]);
                    }
					
                    if (Token.ArgumentTokens[15] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[15], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[15]);
                    }
					
                    if (Token.ArgumentTokens[16] != null)
                    {
                        CheckTokenType(Token.ArgumentTokens[16], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                        CheckStringTypes(Token.ArgumentTokens[16]);
                    }
                    break;
                }
                
                case 0 :
                {
                    // Case 0 is listed but performs no checks, which gives the same outcome as an
                    // unmatched ID.
                    break;
                }
            }
        }
        // Method: ValidateBACKUPDB
        internal void ValidateBACKUPDB(TEDBExprToken Token)
        {
            // Position 4 is an optional string constant and position 5 an optional integer
            // constant; ValidateSAVEDBUPDATES checks the same pair of positions in the same way.
            if (Token.ArgumentTokens[4] != null)
            {
                CheckTokenType(Token.ArgumentTokens[4], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[4]);
            }
			
            if (Token.ArgumentTokens[5] != null)
            {
                CheckTokenType(Token.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckIntegerTypes(Token.ArgumentTokens[5]);
            }
        }
        // Method: ValidateCOMPAREDB
        internal void ValidateCOMPAREDB(TEDBExprToken Token)
        {
            // Position 2 is optional; when present it goes through the constant and string checks
            // and then the emptiness test below.
            if (Token.ArgumentTokens[2] != null)
            {
                CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[2]);
                // When asp applied to the constant and the empty string returns 0, the token is
                // rejected with its own message, even though it already passed the string type
                // check.
                if (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[2].TokenConstant, "") == 0)
                {
                    InvalidToken(Token.ArgumentTokens[2], "the statement termination character cannot be empty");
                }
            }
        }
        // Method: ValidateMIGRATEDB
        internal void ValidateMIGRATEDB(TEDBExprToken Token)
        {
            // Each entry in position 1's argument list is read through its RightToken, which must
            // pass the ttCONST check; no value type check follows. The loop runs NumArguments
            // times, so a list with 0 entries checks nothing.
            TEDBExprToken LOldPathTokens = Token.ArgumentTokens[1];
            for (int i = 0;i <= LOldPathTokens.NumArguments - 1;i++)
            {
                CheckTokenType(LOldPathTokens.ArgumentTokens[i].RightToken, new TEDBTokenType[] { TEDBTokenType.ttCONST });
            }
        }
        // Method: ValidateIMPORTEXPORTTABLE
        internal void ValidateIMPORTEXPORTTABLE(TEDBExprToken Token)
        {
            TEDBExprToken LColumnTokens;
            TEDBExprToken LOptionsTokens;
            // Positions 5, 6 and 9 get the same asp emptiness test as ValidateCOMPAREDB after
            // their type checks, each with its own message naming the character.
            if (Token.ArgumentTokens[5] != null)
            {
                CheckTokenType(Token.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[5]);
                if (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[5].TokenConstant, "") == 0)
                {
                    InvalidToken(Token.ArgumentTokens[5], "the delimiter character cannot be empty");
                }
            }
            if (Token.ArgumentTokens[6] != null)
            {
                CheckTokenType(Token.ArgumentTokens[6], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[6]);
                if (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[6].TokenConstant, "") == 0)
                {
                    InvalidToken(Token.ArgumentTokens[6], "the quote character cannot be empty");
                }
            }
			
            if (Token.ArgumentTokens[7] != null)
            {
                CheckTokenType(Token.ArgumentTokens[7], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[7]);
            }
			
            // Position 8 is checked as a string constant itself, and then its first two children
            // are each checked as optional string constants.
            if (Token.ArgumentTokens[8] != null)
            {
                CheckTokenType(Token.ArgumentTokens[8], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[8]);
                LColumnTokens = Token.ArgumentTokens[8];
                if (LColumnTokens.ArgumentTokens[0] != null)
                {
                    CheckTokenType(LColumnTokens.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckStringTypes(LColumnTokens.ArgumentTokens[0]);
                }
                if (LColumnTokens.ArgumentTokens[1] != null)
                {
                    CheckTokenType(LColumnTokens.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckStringTypes(LColumnTokens.ArgumentTokens[1]);
                }
            }
			
            if (Token.ArgumentTokens[9] != null)
            {
                CheckTokenType(Token.ArgumentTokens[9], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[9]);
                if (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[9].TokenConstant, "") == 0)
                {
                    InvalidToken(Token.ArgumentTokens[9], "the decimal character cannot be empty");
                }
            }
			
            // Position 10 has no check of its own; only its first two children are checked, each
            // as an optional string constant.
            if (Token.ArgumentTokens[10] != null)
            {
                LOptionsTokens = Token.ArgumentTokens[10];
                if (LOptionsTokens.ArgumentTokens[0] != null)
                {
                    CheckTokenType(LOptionsTokens.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckStringTypes(LOptionsTokens.ArgumentTokens[0]);
                }
                if (LOptionsTokens.ArgumentTokens[1] != null)
                {
                    CheckTokenType(LOptionsTokens.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckStringTypes(LOptionsTokens.ArgumentTokens[1]);
                }
            }
			
            if (Token.ArgumentTokens[12] != null)
            {
                // Position 12 is the only slot in this file whose list of allowed types holds
                // ttUNARY besides ttCONST, and it is checked as an integer afterwards.
                CheckTokenType(Token.ArgumentTokens[12], new TEDBTokenType[] { TEDBTokenType.ttCONST, TEDBTokenType.ttUNARY });
                CheckIntegerTypes(Token.ArgumentTokens[12]);
            }
        }
        // Method: ValidateRESET
        internal void ValidateRESET(TEDBExprToken Token)
        {
			// Only TokenID 17 has checks, requiring position 0 to pass the constant and integer
			// checks; any other ID returns with nothing checked.
			int LTokenID = Token.TokenID;
            switch (LTokenID)
            {
                case 17 :
                {
                    CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckIntegerTypes(Token.ArgumentTokens[0]);
                    break;
                }
            }
        }
        // Method: ValidateSAVEDBUPDATES
        internal void ValidateSAVEDBUPDATES(TEDBExprToken Token)
        {
            // Same layout as ValidateBACKUPDB: optional string constant at position 4, optional
            // integer constant at position 5.
            if (Token.ArgumentTokens[4] != null)
            {
                CheckTokenType(Token.ArgumentTokens[4], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[4]);
            }
            if (Token.ArgumentTokens[5] != null)
            {
                CheckTokenType(Token.ArgumentTokens[5], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckIntegerTypes(Token.ArgumentTokens[5]);
            }
        }
        // Method: ValidateSESSION
        internal void ValidateSESSION(TEDBExprToken Token)
        {
            // Position 0 is required, with no null test, and checked as an integer constant.
            CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttCONST });
            CheckIntegerTypes(Token.ArgumentTokens[0]);
        }
        // Method: ValidateRAISE
        internal void ValidateRAISE(TEDBExprToken Token)
        {
            // Positions 0 and 1 are handled together: when position 0 is null nothing is checked,
            // and when it is present both are validated as expressions before either type check
            // runs, 0 as integer and 1 as string.
            if (Token.ArgumentTokens[0] != null)
            {
                ValidateNextToken(Token.ArgumentTokens[0]);
                ValidateNextToken(Token.ArgumentTokens[1]);
                CheckIntegerTypes(Token.ArgumentTokens[0]);
                CheckStringTypes(Token.ArgumentTokens[1]);
            }
        }
        // Method: ValidateSET
        internal void ValidateSET(TEDBExprToken Token)
        {
            // Each argument of the token is a pair read through its LeftToken and RightToken.
            TEDBExprToken LExprToken;
			int index;
			int debugIndex;
            index = 0;
			// The count becomes an exclusive bound: with NumArguments 3, debugIndex is 2, passes
			// the test, becomes 3, and the do-while runs for index 0, 1 and 2; with 0 arguments it
			// starts at -1, so the loop is skipped, which a bare do-while would not do.
			debugIndex = Token.NumArguments - 1;
            if (debugIndex >= index){  // in 0..
            debugIndex++;
                do
                {
                    LExprToken = Token.ArgumentTokens[index];
                    // Both sides are validated before CheckArgumentTypes sees them, and that call
                    // takes the right side first, while ValidateTarget then takes them in left,
                    // right order.
                    ValidateNextToken(LExprToken.LeftToken);
                    ValidateNextToken(LExprToken.RightToken);
                    CheckArgumentTypes(LExprToken.RightToken, LExprToken.LeftToken);
                    ValidateTarget(LExprToken.LeftToken, LExprToken.RightToken);
                    index++;
                } while (index != debugIndex);
            }
        }
        // Method: ValidateSETLOGMSG
        internal void ValidateSETLOGMSG(TEDBExprToken Token)
        {
            // ValidateSETLOGMSG, ValidateSETSTATUSMSG and ValidateLOGEVENT share this body: the
            // single expression at position 0 is validated and must pass CheckStringBlobTypes.
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckStringBlobTypes(Token.ArgumentTokens[0]);
        }
        // Method: ValidateSETPROGRESS
        internal void ValidateSETPROGRESS(TEDBExprToken Token)
        {
            // Same shape as the message statements, except the expression at position 0 must pass
            // CheckNumericTypes.
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNumericTypes(Token.ArgumentTokens[0]);
        }
        // Method: ValidateSETSTATUSMSG
        internal void ValidateSETSTATUSMSG(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckStringBlobTypes(Token.ArgumentTokens[0]);
        }
        // Method: ValidateIF
        internal void ValidateIF(TEDBExprToken Token)
        {
			TEDBExprToken LConditionList;
			TEDBExprToken LBlockList;
			int index;
			int debugIndex;
			
			// ValidateIF and ValidateCASE have identical bodies: position 0 is a list of
			// conditions and position 1 a list of blocks, each walked with the same count-to-bound
			// loop as ValidateSET, all conditions first and then all blocks.
			LConditionList = Token.ArgumentTokens[0];
            index = 0;
			debugIndex = LConditionList.NumArguments - 1;
			if (debugIndex >= index){
                debugIndex++;
                do
                {
                    // Null entries in the condition list pass unchecked; non-null ones are
                    // validated as expressions and must pass CheckBooleanTypes.
                    if (LConditionList.ArgumentTokens[index] != null)
                    {
                        ValidateNextToken(LConditionList.ArgumentTokens[index]);
                        CheckBooleanTypes(LConditionList.ArgumentTokens[index]);
                    }
					
                    index++;
                } while (index != debugIndex);
            }

			LBlockList = Token.ArgumentTokens[1];
            index = 0;
			debugIndex = LBlockList.NumArguments - 1;
			if (debugIndex >= index){
                debugIndex++;
                do
                {
                    // Block entries have no null test, so every index from 0 to NumArguments - 1
                    // is passed to ValidateBlock.
                    ValidateBlock(LBlockList.ArgumentTokens[index]);
                    index++;
                } while (index != debugIndex);
            }
        }
        // Method: ValidateCASE
        internal void ValidateCASE(TEDBExprToken Token)
        {
            TEDBExprToken LConditionList;
            TEDBExprToken LBlockList;
			int index;
			int debugIndex;
            
			// Same condition-then-block walk as ValidateIF, with null condition entries skipped.
			LConditionList = Token.ArgumentTokens[0];
            index = 0;
			debugIndex = LConditionList.NumArguments - 1;
			if (debugIndex >= index){
                debugIndex++;
                do
                {
                    if (LConditionList.ArgumentTokens[index] != null)
                    {
                        ValidateNextToken(LConditionList.ArgumentTokens[index]);
                        CheckBooleanTypes(LConditionList.ArgumentTokens[index]);
                    }
                    index++;
                } while (index != debugIndex);
            }

			LBlockList = Token.ArgumentTokens[1];
            index = 0;
			debugIndex = LBlockList.NumArguments - 1;
			if (debugIndex >= index){
                debugIndex++;
                do
                {
                    // As in ValidateIF, every block entry goes to ValidateBlock without a null
                    // test.
                    ValidateBlock(LBlockList.ArgumentTokens[index]);
                    index++;
                } while (index != debugIndex);
            }
        }
        // Method: ValidateLOOP
        internal void ValidateLOOP(TEDBExprToken Token)
        {
            // Only the block at position 0 is validated; no condition is involved.
            ValidateBlock(Token.ArgumentTokens[0]);
        }
        // Method: ValidateREPEAT
        internal void ValidateREPEAT(TEDBExprToken Token)
        {
            // The block at position 0 is validated before the condition at position 1, whereas
            // ValidateWHILE checks its condition at position 0 before its block at position 1.
            ValidateBlock(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckBooleanTypes(Token.ArgumentTokens[1]);
        }
        // Method: ValidateWHILE
        internal void ValidateWHILE(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckBooleanTypes(Token.ArgumentTokens[0]);
            ValidateBlock(Token.ArgumentTokens[1]);
        }
        // Method: ValidateITERATE
        internal void ValidateITERATE(TEDBExprToken Token)
        {
            // ValidateITERATE, ValidateLEAVE and ValidateRETRY pass their own statement token, not
            // any argument, to SetJumpSourceToken and check nothing else.
            SetJumpSourceToken(Token);
        }
        // Method: ValidateLEAVE
        internal void ValidateLEAVE(TEDBExprToken Token)
        {
            SetJumpSourceToken(Token);
        }
        // Method: ValidateLOGEVENT
        internal void ValidateLOGEVENT(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckStringBlobTypes(Token.ArgumentTokens[0]);
        }
        // Method: ValidateRETRY
        internal void ValidateRETRY(TEDBExprToken Token)
        {
            SetJumpSourceToken(Token);
        }
        // Method: ValidateRETURN
        internal void ValidateRETURN(TEDBExprToken Token)
        {
            // The value at position 0 is validated as an expression with no type check and no null
            // test here.
            ValidateNextToken(Token.ArgumentTokens[0]);
        }
        // Method: ValidateUSEDB
        internal void ValidateUSEDB(TEDBExprToken Token)
        {
            // UseDatabase receives the token at position 0 when it is present and null otherwise.
            if (Token.ArgumentTokens[0] != null)
            {
                UseDatabase(Token.ArgumentTokens[0]);
            }
			
            else
            {
                UseDatabase(null);
            }
        }
        // Method: ValidateSTARTTRANS
        internal void ValidateSTARTTRANS(TEDBExprToken Token)
        {
            TEDBExprToken LTokenValue;
            int index;
            int debugIndex;
            // Position 0 is an optional list; each entry is validated as an expression and must
            // pass CheckStringTypes, using the same loop bound as ValidateSET, so an empty list
            // checks nothing.
            if (Token.ArgumentTokens[0] != null)
            {
                LTokenValue = Token.ArgumentTokens[0];
                index = 0;
                debugIndex = LTokenValue.NumArguments - 1;
                if (debugIndex >= index)
                {  // in 0..
                    debugIndex++;
                    do
                    {
                        ValidateNextToken(LTokenValue.ArgumentTokens[index]);
                        CheckStringTypes(LTokenValue.ArgumentTokens[index]);
                        index++;
                    } while (index != debugIndex);
                }
            }
        }
        #endregion
    }
}
