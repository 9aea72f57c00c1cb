/*
 * Validates the arguments of built-in string and numeric SQL functions and sets each call token's
 * result type, and for some string functions its Length. Most validators follow one order:
 * validate every argument subtree with ValidateNextToken, reject row values and array references,
 * give any dynamic parameter (ttDYNPARAMREF) the type its position implies, check argument types,
 * then type the call token. The order matters because inference writes to a parameter's
 * SourceToken and the type checks then read the result. CARDINALITY and CAST depart from this
 * pattern: one demands an array reference, the other checks a target data type and optional
 * string-literal options.
 */
using System.Security.Cryptography;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBExprValidater
    {
        /// <summary>
        /// RIGHT takes a string and an integer count. The result copies the string's type, and it
        /// gets a fixed Length only when the count is a literal.
        /// </summary>
        internal void ValidateRIGHT(TEDBExprToken Token)
        {
            // Both arguments are validated first, so their TokenType, DataType and Length are
            // settled before the checks and inference below read them.
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            // Row values and array references are rejected before type inference, so a dynamic
            // parameter reaching the blocks below stands for a single scalar value.
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // A dynamic parameter in the string position gets dtString with Length 0 on its
            // SourceToken. This happens before AssignSourceType is called on the argument, so that
            // call sees the inferred type.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            // A parameter in the count position is typed dtLargeInt, so the integer check below
            // runs against that type.
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtLargeInt;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            // The type checks come after inference, so a parameter is checked against the type
            // just given to it rather than against an unset one.
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckIntegerTypes(Token.ArgumentTokens[1]);
            // The result type is copied from the string argument, and AdjustCharType then runs on
            // the call token after that copy.
            Token.AssignType(Token.ArgumentTokens[0]);
            Token.AdjustCharType();
            // Only a literal count fixes the length. For RIGHT(Name, 3), StringToLargeInt turns
            // "3" into 3 and Length becomes 3. With a column or parameter as the count, Length
            // stays as AssignType and AdjustCharType left it.
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttCONST)
                Token.Length = (int)edbstring.StringToLargeInt(Token.ArgumentTokens[1].TokenConstant);
        }

        /// <summary>
        /// LEFT has the same checks and typing as RIGHT: a string argument, an integer count, and a
        /// result typed from the string.
        /// </summary>
        internal void ValidateLEFT(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // A parameter for the source string is typed dtString with Length 0, and one for the
            // count is typed dtLargeInt, before AssignSourceType is called.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtLargeInt;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckIntegerTypes(Token.ArgumentTokens[1]);
            Token.AssignType(Token.ArgumentTokens[0]);
            Token.AdjustCharType();
            // LEFT(Code, 5) gives Length 5. A count that is not a literal leaves the length taken
            // from argument 0.
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttCONST)
                Token.Length = (int)edbstring.StringToLargeInt(Token.ArgumentTokens[1].TokenConstant);
        }

        /// <summary>
        /// REPEATSTR takes a string and an integer repeat count. Its result has the string's type,
        /// with Length scaled by a literal count.
        /// </summary>
        internal void ValidateREPEATSTR(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // The inference matches LEFT and RIGHT: dtString with Length 0 for the string
            // position, and dtLargeInt for the count.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtLargeInt;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckIntegerTypes(Token.ArgumentTokens[1]);
            Token.AssignType(Token.ArgumentTokens[0]);
            Token.AdjustCharType();
            // Length is the string's Length times the literal count, computed as a large integer
            // and narrowed to int. A Length 10 argument repeated 3 times gives 30. A parameter
            // string typed above has Length 0, so the product is 0 in that case.
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttCONST)
                Token.Length = (int)(Token.ArgumentTokens[0].Length * edbstring.StringToLargeInt(Token.ArgumentTokens[1].TokenConstant));
        }

        /// <summary>
        /// CONCAT takes two strings. Its type comes from the binary-operator rules, and its Length
        /// is the sum of both argument lengths.
        /// </summary>
        internal void ValidateCONCAT(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // Both positions are string positions, so either argument, if it is a parameter, is
            // typed dtString with Length 0.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[1].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckStringTypes(Token.ArgumentTokens[1]);
            // DataType and SubType come from the same binary-result helpers, called with toADD. So
            // CONCAT(a, b) is typed as adding those two string arguments would be typed by those
            // helpers.
            Token.DataType = GetBinaryResultDataType(TEDBTokenOperator.toADD, Token.ArgumentTokens[0].DataType, Token.ArgumentTokens[0].SubType, Token.ArgumentTokens[1].DataType, Token.ArgumentTokens[1].SubType);
            Token.SubType = GetBinaryResultSubType(TEDBTokenOperator.toADD, Token.ArgumentTokens[0].DataType, Token.ArgumentTokens[0].SubType, Token.ArgumentTokens[1].DataType, Token.ArgumentTokens[1].SubType);
            // Unlike LEFT or REPEATSTR, the length needs no literal: Lengths 20 and 30 give 50. A
            // dynamic parameter adds 0 because it was given Length 0 above.
            Token.Length = Token.ArgumentTokens[0].Length + Token.ArgumentTokens[1].Length;
        }

        /// <summary>
        /// LASTIDENTITY requires two string arguments and types its result dtLargeInt. This method
        /// sets no Length or SubType.
        /// </summary>
        internal void ValidateLASTIDENTITY(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // Either argument, if it is a parameter, is inferred as dtString with Length 0 before
            // the string checks run.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[1].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckStringTypes(Token.ArgumentTokens[1]);
            Token.DataType = TEDBDataType.dtLargeInt;
        }

        /// <summary>
        /// LENGTH takes one argument and always types its result dtLargeInt.
        /// </summary>
        internal void ValidateLENGTH(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            // A parameter is still inferred as dtString with Length 0, even though the check below
            // is the string-or-blob variant.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            // This is the only validator in this file that uses CheckStringBlobTypes instead of
            // CheckStringTypes on its argument.
            CheckStringBlobTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtLargeInt;
        }

        /// <summary>
        /// SUBSTRING takes a string, an integer start and an optional integer length. Its result is
        /// typed from the string, and its Length is fixed by a literal length argument.
        /// </summary>
        internal void ValidateSUBSTRING(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // The third argument is validated and screened for row values and array references
            // only when NumArguments is 3.
            if (Token.NumArguments == 3)
            {
                ValidateNextToken(Token.ArgumentTokens[2]);
                CheckNotRowValue(Token.ArgumentTokens[2]);
                CheckNotArrayReference(Token.ArgumentTokens[2]);
            }
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtLargeInt;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            // This test, and the one at the Length step, detect the optional argument with a null
            // test on slot 2 rather than with NumArguments. They rely on that slot being null
            // whenever the call has two arguments.
            if ((Token.ArgumentTokens[2] != null) && (Token.ArgumentTokens[2].TokenType == TEDBTokenType.ttDYNPARAMREF))
            {
                Token.ArgumentTokens[2].SourceToken.DataType = TEDBDataType.dtLargeInt;
                AssignSourceType(Token.ArgumentTokens[2]);
            }
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckIntegerTypes(Token.ArgumentTokens[1]);
            // The integer check on the third argument is gated by NumArguments, like its
            // validation above.
            if (Token.NumArguments == 3)
                CheckIntegerTypes(Token.ArgumentTokens[2]);

            Token.AssignType(Token.ArgumentTokens[0]);
            Token.AdjustCharType();
            // Length comes from the third argument, not the start position. SUBSTRING(s, 2, 4)
            // gives Length 4. With two arguments or a length that is not a literal, Length stays
            // as copied from argument 0.
            if ((Token.ArgumentTokens[2] != null) && (Token.ArgumentTokens[2].TokenType == TEDBTokenType.ttCONST))
                Token.Length = (int)edbstring.StringToLargeInt(Token.ArgumentTokens[2].TokenConstant);
        }

        /// <summary>
        /// TRIM takes two string arguments and gives a result of string type.
        /// </summary>
        internal void ValidateTRIM(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // Both positions are string positions, so any parameter is typed dtString with Length
            // 0.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[1].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckStringTypes(Token.ArgumentTokens[1]);
            // Unlike LEFT and SUBSTRING, the result type here is copied from argument 1, not
            // argument 0. AdjustCharType then runs on the call token.
            Token.AssignType(Token.ArgumentTokens[1]);
            Token.AdjustCharType();
        }

        /// <summary>
        /// POS takes two string arguments and types its result dtLargeInt. No Length is set.
        /// </summary>
        internal void ValidatePOS(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // Each parameter argument is typed dtString with Length 0, so the string checks below
            // accept or reject it on that basis.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[1].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckStringTypes(Token.ArgumentTokens[1]);
            Token.DataType = TEDBDataType.dtLargeInt;
        }

        /// <summary>
        /// OCCURS follows the same shape as POS: two strings checked, and a dtLargeInt result.
        /// </summary>
        internal void ValidateOCCURS(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // Either argument, if it is a parameter, is inferred as dtString with Length 0.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[1].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckStringTypes(Token.ArgumentTokens[1]);
            Token.DataType = TEDBDataType.dtLargeInt;
        }

        /// <summary>
        /// REPLACE takes three string arguments. All three are validated and screened before any
        /// inference, and the result is typed from the last one.
        /// </summary>
        internal void ValidateREPLACE(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            ValidateNextToken(Token.ArgumentTokens[2]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[2]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[2]);
            // Each of the three positions is a string position, so any parameter among them is
            // typed dtString with Length 0.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[0].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[1].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            if (Token.ArgumentTokens[2].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[2].SourceToken.DataType = TEDBDataType.dtString;
                Token.ArgumentTokens[2].SourceToken.Length = 0;
                AssignSourceType(Token.ArgumentTokens[2]);
            }
            CheckStringTypes(Token.ArgumentTokens[0]);
            CheckStringTypes(Token.ArgumentTokens[1]);
            CheckStringTypes(Token.ArgumentTokens[2]);
            // The result type and length are copied from argument 2, the third argument, before
            // AdjustCharType runs.
            Token.AssignType(Token.ArgumentTokens[2]);
            Token.AdjustCharType();
        }

        /// <summary>
        /// CARDINALITY is the one validator here that requires an array. CheckTokenType allows only
        /// ttARRAYREF, so no row-value or array-reference rejection is done, and the result is
        /// dtLargeInt.
        /// </summary>
        internal void ValidateCARDINALITY(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttARRAYREF });
            Token.DataType = TEDBDataType.dtLargeInt;
        }

        /// <summary>
        /// CAST checks the value being cast against a target type, then checks up to four optional
        /// arguments. Each of those options must be a string literal.
        /// </summary>
        internal void ValidateCAST(TEDBExprToken Token)
        {
            // The value in slot 0 must be a scalar, like the other functions' arguments. It is not
            // given an inferred type even when it is a parameter.
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            // Slot 1 holds a data type token, not a value. ValidateDataType checks it, and the
            // call token copies its type, so the target type becomes the result type.
            ValidateDataType(Token.ArgumentTokens[1]);
            Token.AssignType(Token.ArgumentTokens[1]);
            // The check between source and target types is skipped for a NULL constant and for a
            // dynamic parameter. Only other values are compared with the target by CheckCastTypes.
            if (!Token.ArgumentTokens[0].NullConstant && (Token.ArgumentTokens[0].TokenType != TEDBTokenType.ttDYNPARAMREF))
                CheckCastTypes(Token.ArgumentTokens[0], Token);
            // Slots 2 to 5 are optional and null when absent. Where present, slots 2, 3 and 4 must
            // be ttCONST tokens of string type.
            if (Token.ArgumentTokens[2] != null)
            {
                CheckTokenType(Token.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[2]);
            }
            if (Token.ArgumentTokens[3] != null)
            {
                CheckTokenType(Token.ArgumentTokens[3], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[3]);
                // The slot 3 token has up to two nested tokens in its own ArgumentTokens. Each one
                // that is present must also be a string constant.
                TEDBExprToken Format = Token.ArgumentTokens[3];
                if (Format.ArgumentTokens[0] != null)
                {
                    CheckTokenType(Format.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckStringTypes(Format.ArgumentTokens[0]);
                }
                if (Format.ArgumentTokens[1] != null)
                {
                    CheckTokenType(Format.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckStringTypes(Format.ArgumentTokens[1]);
                }
            }
            // Slot 4 is the decimal-character option. Besides being a string constant, it goes
            // through one more test below.
            if (Token.ArgumentTokens[4] != null)
            {
                CheckTokenType(Token.ArgumentTokens[4], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                CheckStringTypes(Token.ArgumentTokens[4]);
                // asp is called with the constant and an empty string. When it returns 0,
                // InvalidToken is called for this argument with the message below.
                if (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[4].TokenConstant, "") == 0)
                    InvalidToken(Token.ArgumentTokens[4], "the decimal character cannot be empty");
            }
            // For slot 5, only its two nested tokens are checked. Each one that is present must be
            // a string constant.
            if (Token.ArgumentTokens[5] != null)
            {
                TEDBExprToken Format = Token.ArgumentTokens[5];
                if (Format.ArgumentTokens[0] != null)
                {
                    CheckTokenType(Format.ArgumentTokens[0], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckStringTypes(Format.ArgumentTokens[0]);
                }
                if (Format.ArgumentTokens[1] != null)
                {
                    CheckTokenType(Format.ArgumentTokens[1], new TEDBTokenType[] { TEDBTokenType.ttCONST });
                    CheckStringTypes(Format.ArgumentTokens[1]);
                }
            }
        }

        /// <summary>
        /// ABS takes one argument. The result copies the argument's type, so an integer argument
        /// gives an integer result rather than a float.
        /// </summary>
        internal void ValidateABS(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            // A parameter argument is typed dtFloat before AssignSourceType is called.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            // CheckNumericIntervalTypes is used here, not CheckNumericTypes. ABS is the only
            // function in this file checked this way.
            CheckNumericIntervalTypes(Token.ArgumentTokens[0]);
            Token.AssignType(Token.ArgumentTokens[0]);
        }

        /// <summary>
        /// ROUND takes a numeric value and an optional integer precision. The result keeps the
        /// value's type.
        /// </summary>
        internal void ValidateROUND(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            // The second argument is validated and screened only when NumArguments is 2.
            if (Token.NumArguments == 2)
            {
                ValidateNextToken(Token.ArgumentTokens[1]);
                CheckNotRowValue(Token.ArgumentTokens[1]);
                CheckNotArrayReference(Token.ArgumentTokens[1]);
            }
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            // Slot 1 is tested for null before parameter inference, so a one-argument call skips
            // this block. A parameter precision is typed dtLargeInt.
            if ((Token.ArgumentTokens[1] != null) && (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF))
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtLargeInt;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            // The integer check on the precision is gated by NumArguments, matching its
            // validation.
            if (Token.NumArguments == 2)
                CheckIntegerTypes(Token.ArgumentTokens[1]);
            // Only argument 0 decides the result type. The precision argument changes nothing
            // about it.
            Token.AssignType(Token.ArgumentTokens[0]);
        }

        /// <summary>
        /// ACOS takes one numeric argument and always types its result dtFloat, so an integer input
        /// still yields a float.
        /// </summary>
        internal void ValidateACOS(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            // A parameter argument is inferred as dtFloat. The numeric check then runs on that
            // type.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// ASIN is typed like ACOS: one numeric argument, a parameter inferred as dtFloat, and a
        /// dtFloat result.
        /// </summary>
        internal void ValidateASIN(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// ATAN takes one numeric argument and gives a dtFloat result. A parameter is typed dtFloat
        /// first.
        /// </summary>
        internal void ValidateATAN(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// COS checks one numeric argument and types its result dtFloat.
        /// </summary>
        internal void ValidateCOS(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// COT checks one numeric argument, infers dtFloat for a parameter, and types its result
        /// dtFloat.
        /// </summary>
        internal void ValidateCOT(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// DEGREES takes one numeric argument and gives a dtFloat result whatever the input type.
        /// </summary>
        internal void ValidateDEGREES(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// EXP checks one numeric argument and types its result dtFloat.
        /// </summary>
        internal void ValidateEXP(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// LOG takes one numeric argument and gives a dtFloat result. A parameter is inferred as
        /// dtFloat.
        /// </summary>
        internal void ValidateLOG(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// LOG10 is typed the same way as LOG: one numeric argument and a dtFloat result.
        /// </summary>
        internal void ValidateLOG10(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// RADIANS checks one numeric argument and types its result dtFloat.
        /// </summary>
        internal void ValidateRADIANS(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// SIN takes one numeric argument and gives a dtFloat result.
        /// </summary>
        internal void ValidateSIN(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// SQRT checks one numeric argument and always types its result dtFloat.
        /// </summary>
        internal void ValidateSQRT(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// TAN takes one numeric argument and gives a dtFloat result. A parameter is inferred as
        /// dtFloat first.
        /// </summary>
        internal void ValidateTAN(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// ATAN2 takes two numeric arguments and types its result dtFloat.
        /// </summary>
        internal void ValidateATAN2(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            ValidateNextToken(Token.ArgumentTokens[1]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[1]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[1]);
            // Either argument, if it is a parameter, is inferred as dtFloat before the numeric
            // checks run on both.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[1]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            CheckNumericTypes(Token.ArgumentTokens[1]);
            Token.DataType = TEDBDataType.dtFloat;
        }

        /// <summary>
        /// CEILING takes one numeric argument, but unlike the functions above its result is
        /// dtLargeInt rather than dtFloat.
        /// </summary>
        internal void ValidateCEILING(TEDBExprToken Token)
        {
            ValidateNextToken(Token.ArgumentTokens[0]);
            CheckNotRowValue(Token.ArgumentTokens[0]);
            CheckNotArrayReference(Token.ArgumentTokens[0]);
            // A parameter argument is inferred as dtFloat, so CEILING of a parameter takes a float
            // input yet gives an integer-typed result.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF)
            {
                Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFloat;
                AssignSourceType(Token.ArgumentTokens[0]);
            }
            CheckNumericTypes(Token.ArgumentTokens[0]);
            Token.DataType = TEDBDataType.dtLargeInt;
        }
    }
}
