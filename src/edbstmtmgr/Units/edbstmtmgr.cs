/*
 * Classifies SQL text by its leading keywords and rewrites SQL for execution. SQLStatementType
 * reads up to three words and maps them to one of the STMT_ codes. ParseSQL fills a ParseState
 * from its arguments and hands it, with the caller's 1-based position, to ParseText. ParseText
 * copies gaps and comments through ReadComments and steps with NextChar. It copies quoted strings
 * whole and turns :name markers into ? while reporting each name. It can also stop at a semicolon
 * and drop escape braces. All helpers share one ParseState and one position by reference, so the
 * position left by one helper is where the next one starts.
 */
using edbstring.Units;
using edbexpr.Units;

namespace edbstmtmgr.Units
{
    using System.Runtime.InteropServices;
    using Borland.Delphi;
    using Borland.Delphi.Units;
    using edbtype.Units;
    using edbcommon.Units;
    using edbcursor.Units;
    using edbparam.Units;
    using edbconsts.Units;

    public sealed class edbstmtmgr
    {
        /// <summary>
        /// These are the codes SQLStatementType produces, but that method returns literal numbers
        /// rather than these names. Any renumbering here must also be made there. 0 means no
        /// pattern matched.
        /// </summary>
        public const byte STMT_UNKNOWN = 0x0;
        public const byte STMT_SELECT = 0x1;
        public const byte STMT_INSERT = 0x2;
        public const byte STMT_UPDATE = 0x3;
        public const byte STMT_DELETE = 0x4;
        public const byte STMT_CREATEDATABASE = 0x5;
        public const byte STMT_CREATEUSER = 0x6;
        public const byte STMT_CREATEROLE = 0x7;
        public const byte STMT_CREATEJOB = 0x8;
        public const byte STMT_CREATETEXTFILTER = 0x9;
        public const byte STMT_CREATEWORDGENERATOR = 0xa;
        public const byte STMT_CREATEMIGRATOR = 0xb;
        public const byte STMT_CREATETABLE = 0xc;
        public const byte STMT_CREATEVIEW = 0xd;
        public const byte STMT_CREATEINDEX = 0xe;
        public const byte STMT_CREATETRIGGER = 0xf;
        public const byte STMT_CREATETEXTINDEX = 0x10;
        public const byte STMT_CREATEFUNCTION = 0x11;
        public const byte STMT_CREATEPROCEDURE = 0x12;
        public const byte STMT_DROPDATABASE = 0x13;
        public const byte STMT_DROPUSER = 0x14;
        public const byte STMT_DROPROLE = 0x15;
        public const byte STMT_DROPJOB = 0x16;
        public const byte STMT_DROPTEXTFILTER = 0x17;
        public const byte STMT_DROPWORDGENERATOR = 0x18;
        public const byte STMT_DROPMIGRATOR = 0x19;
        public const byte STMT_DROPTABLE = 0x1a;
        public const byte STMT_DROPVIEW = 0x1b;
        public const byte STMT_DROPINDEX = 0x1c;
        public const byte STMT_DROPTRIGGER = 0x1d;
        public const byte STMT_DROPFUNCTION = 0x1e;
        public const byte STMT_DROPPROCEDURE = 0x1f;
        public const byte STMT_ALTERDATABASE = 0x20;
        public const byte STMT_ALTERUSER = 0x21;
        public const byte STMT_ALTERROLE = 0x22;
        public const byte STMT_ALTERJOB = 0x23;
        public const byte STMT_ALTERTEXTFILTER = 0x24;
        public const byte STMT_ALTERWORDGENERATOR = 0x25;
        public const byte STMT_ALTERMIGRATOR = 0x26;
        public const byte STMT_ALTERTABLE = 0x27;
        /// <summary>
        /// 40 and 50 are written in decimal. They equal 0x28 and 0x32, so the sequence runs
        /// unbroken from 0 to 0x3a.
        /// </summary>
        public const byte STMT_ALTERVIEW = 40;
        public const byte STMT_ALTERINDEX = 0x29;
        public const byte STMT_ALTERTRIGGER = 0x2a;
        public const byte STMT_ALTERFUNCTION = 0x2b;
        public const byte STMT_ALTERPROCEDURE = 0x2c;
        public const byte STMT_GRANT = 0x2d;
        public const byte STMT_REVOKE = 0x2e;
        public const byte STMT_REPAIRTABLE = 0x2f;
        public const byte STMT_OPTIMIZETABLE = 0x30;
        public const byte STMT_EXPORTTABLE = 0x31;
        public const byte STMT_IMPORTTABLE = 50;
        public const byte STMT_SETBACKUPSPATH = 0x33;
        public const byte STMT_BACKUPDATABASE = 0x34;
        public const byte STMT_RESTOREDATABASE = 0x35;
        public const byte STMT_MIGRATEDATABASE = 0x36;
        public const byte STMT_DISCONNECTSERVERSESSION = 0x37;
        public const byte STMT_REMOVESERVERSESSION = 0x38;
        public const byte STMT_SCRIPT = 0x39;
        public const byte STMT_PROCEDURE = 0x3a;


        /// <summary>
        /// Returns the STMT_ code for SQLText by comparing its first word with SameString. For
        /// multi-word forms it also compares the second or third word. Any word sequence not listed
        /// gives 0, so the result always lies between 0 and 58. For example, "CREATE TEXT INDEX ix
        /// ..." reads CREATE, then TEXT, then INDEX, and returns 16. "CREATE TEXT" followed by any
        /// other word returns 0.
        /// </summary>
        public static int SQLStatementType([In] string SQLText)
        {
            int result;
            string text1;
            string text;
            result = 0;
            // The text is trimmed first so the keyword is the first token. The same text variable
            // is then passed by reference to every later ExtractNextToken call to obtain the word
            // that follows.
            text = edbstring.Units.edbstring.TrimString(SQLText);
            text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

            // Single-word forms return at once; nothing after the keyword is examined.
            if (edbstring.Units.edbstring.SameString(text1, "SELECT"))
            {
                result = 1;
                return result;
            }

            if (edbstring.Units.edbstring.SameString(text1, "INSERT"))
            {
                result = 2;
                return result;
            }

            if (edbstring.Units.edbstring.SameString(text1, "UPDATE"))
            {
                result = 3;
                return result;
            }

            if (edbstring.Units.edbstring.SameString(text1, "DELETE"))
            {
                result = 4;
                return result;
            }

            // CREATE reads a second word. An unmatched second word ends the method with 0 instead
            // of reaching the DROP or ALTER tests.
            if (edbstring.Units.edbstring.SameString(text1, "CREATE"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "DATABASE"))
                {
                    result = 5;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "USER"))
                {
                    result = 6;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "ROLE"))
                {
                    result = 7;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "JOB"))
                {
                    result = 8;
                    return result;
                }
                // TEXT is the only CREATE form that reads a third word. INDEX gives 16
                // (STMT_CREATETEXTINDEX), FILTER gives 9 (STMT_CREATETEXTFILTER), and anything
                // else gives 0.
                if (edbstring.Units.edbstring.SameString(text1, "TEXT"))
                {

                    text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);
                    if (edbstring.Units.edbstring.SameString(text1, "INDEX"))
                    {
                        result = 16;
                        return result;
                    }
                    if (edbstring.Units.edbstring.SameString(text1, "FILTER"))
                    {
                        result = 9;
                        return result;
                    }

                    return result;
                }
                // CREATE WORD returns 10 without looking at a third word.
                if (edbstring.Units.edbstring.SameString(text1, "WORD"))
                {
                    result = 10;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "MIGRATOR"))
                {
                    result = 11;
                    return result;
                }
                // TEMPORARY is treated as a table, so both CREATE TEMPORARY TABLE t and CREATE
                // TABLE t give 12.
                if (edbstring.Units.edbstring.SameString(text1, "TABLE") || edbstring.Units.edbstring.SameString(text1, "TEMPORARY"))
                {
                    result = 12;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "VIEW"))
                {
                    result = 13;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "INDEX"))
                {
                    result = 14;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "TRIGGER"))
                {
                    result = 15;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "FUNCTION"))
                {
                    result = 17;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "PROCEDURE"))
                {
                    result = 18;
                    return result;
                }

                return result;
            }
            // DROP accepts the same second words as CREATE, with codes 19 to 31. DROP TEXT returns
            // 23 without reading a third word, and DROP TEMPORARY gives 0.
            if (edbstring.Units.edbstring.SameString(text1, "DROP"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "DATABASE"))
                {
                    result = 19;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "USER"))
                {
                    result = 20;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "ROLE"))
                {
                    result = 21;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "JOB"))
                {
                    result = 22;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "TEXT"))
                {
                    result = 23;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "WORD"))
                {
                    result = 24;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "MIGRATOR"))
                {
                    result = 25;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "TABLE"))
                {
                    result = 26;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "VIEW"))
                {
                    result = 27;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "INDEX"))
                {
                    result = 28;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "TRIGGER"))
                {
                    result = 29;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "FUNCTION"))
                {
                    result = 30;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "PROCEDURE"))
                {
                    result = 31;
                    return result;
                }

                return result;
            }
            // ALTER mirrors DROP with codes 32 to 44. ALTER TEXT also returns directly, here with
            // 36.
            if (edbstring.Units.edbstring.SameString(text1, "ALTER"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "DATABASE"))
                {
                    result = 32;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "USER"))
                {
                    result = 33;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "ROLE"))
                {
                    result = 34;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "JOB"))
                {
                    result = 35;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "TEXT"))
                {
                    result = 36;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "WORD"))
                {
                    result = 37;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "MIGRATOR"))
                {
                    result = 38;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "TABLE"))
                {
                    result = 39;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "VIEW"))
                {
                    result = 40;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "INDEX"))
                {
                    result = 41;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "TRIGGER"))
                {
                    result = 42;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "FUNCTION"))
                {
                    result = 43;
                    return result;
                }
                if (edbstring.Units.edbstring.SameString(text1, "PROCEDURE"))
                {
                    result = 44;
                    return result;
                }


                return result;
            }
            // GRANT and REVOKE are recognised from the first word alone.
            if (edbstring.Units.edbstring.SameString(text1, "GRANT"))
            {
                result = 45;
                return result;
            }
            if (edbstring.Units.edbstring.SameString(text1, "REVOKE"))
            {
                result = 46;
                return result;
            }
            // The two-word forms from here on return their code only when the second word matches,
            // and 0 otherwise. For example, REPAIR TABLE gives 47 but REPAIR INDEX gives 0.
            if (edbstring.Units.edbstring.SameString(text1, "REPAIR"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "TABLE"))
                {
                    result = 47;
                    return result;
                }

                return result;
            }
            if (edbstring.Units.edbstring.SameString(text1, "OPTIMIZE"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "TABLE"))
                {
                    result = 48;
                    return result;
                }

                return result;
            }
            if (edbstring.Units.edbstring.SameString(text1, "EXPORT"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "TABLE"))
                {
                    result = 49;
                    return result;
                }

                return result;
            }
            if (edbstring.Units.edbstring.SameString(text1, "IMPORT"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "TABLE"))
                {
                    result = 50;
                    return result;
                }

                return result;
            }
            // SET is matched only together with BACKUPS (51); every other SET statement gives 0.
            if (edbstring.Units.edbstring.SameString(text1, "SET"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "BACKUPS"))
                {
                    result = 51;
                    return result;
                }

                return result;
            }
            if (edbstring.Units.edbstring.SameString(text1, "BACKUP"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "DATABASE"))
                {
                    result = 52;
                    return result;
                }

                return result;
            }
            if (edbstring.Units.edbstring.SameString(text1, "RESTORE"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "DATABASE"))
                {
                    result = 53;
                    return result;
                }

                return result;
            }
            if (edbstring.Units.edbstring.SameString(text1, "MIGRATE"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "DATABASE"))
                {
                    result = 54;
                    return result;
                }

                return result;
            }
            // DISCONNECT and REMOVE each need SERVER and then SESSION. A different word at either
            // step returns 0.
            if (edbstring.Units.edbstring.SameString(text1, "DISCONNECT"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "SERVER"))
                {
                    text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                    if (edbstring.Units.edbstring.SameString(text1, "SESSION"))
                    {
                        result = 55;
                        return result;
                    }
                }
                return result;
            }
            if (edbstring.Units.edbstring.SameString(text1, "REMOVE"))
            {
                text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                if (edbstring.Units.edbstring.SameString(text1, "SERVER"))
                {
                    text1 = edbstring.Units.edbstring.ExtractNextToken(ref text);

                    if (edbstring.Units.edbstring.SameString(text1, "SESSION"))
                    {
                        result = 56;
                        return result;
                    }
                }
                return result;
            }
            // SCRIPT and CALL are one-word forms giving 57 and 58, the highest codes.
            if (edbstring.Units.edbstring.SameString(text1, "SCRIPT"))
            {
                result = 57;
                return result;
            }
            if (edbstring.Units.edbstring.SameString(text1, "CALL"))
            {
                result = 58;
                return result;
            }

            // No listed first word matched, so the result is 0, STMT_UNKNOWN.
            return result;
        }


        /// <summary>
        /// Returns the character at the 1-based CurPos and advances past it. A CR directly followed
        /// by LF is returned and skipped as one two-character unit, so callers never split that
        /// line break. The first character is read before any bounds check, so CurPos must already
        /// be within 1..TempLength. For example, with "\r\nX" and CurPos 1, it returns CR LF and
        /// leaves CurPos at 3.
        /// </summary>
        internal static string NextChar([In][Out]ref int CurPos, [In][Out] ref ParseState state)
        {
            string result;
            if (state.SQLText[CurPos - 1] == '\r')
            {
                result = Borland.Delphi.Units.System.alt(state.SQLText[CurPos - 1]);
                CurPos = CurPos + 1;
                // The LF test is bounds-guarded because a CR may be the last character of the
                // text.
                if (CurPos <= state.TempLength)
                {
                    if (state.SQLText[CurPos - 1] == '\n')
                    {
                        result += Borland.Delphi.Units.System.alt(state.SQLText[CurPos - 1]);
                        CurPos = CurPos + 1;
                    }
                }
            }
            else
            {
                result = Borland.Delphi.Units.System.alt(state.SQLText[CurPos - 1]);
                CurPos = CurPos + 1;
            }
            return result;
        }


        /// <summary>
        /// Collects the run of characters from CurPos that are not in PrintableChars, stopping at
        /// the first printable character or the end of the text. It returns an empty string when
        /// CurPos already points at a printable character or past the end. Stepping through
        /// NextChar keeps CR LF pairs together.
        /// </summary>
        internal static string ReadNonPrintable([In] ref ParseState state, [In][Out]ref int CurPos)
        {
            string result;
            result = "";
            while (CurPos <= state.TempLength && !edbstring.Units.edbstring.PrintableChars.CharInSet(state.SQLText[CurPos - 1]))
            {
                result += NextChar(ref CurPos, ref state);
            }


            return result;
        }



        internal static string ReadComments([In][Out]ref int CurPos, [In][Out] ref ParseState state)
        {
            string result;
            result = "";
            while (true)
            {
                result += ReadNonPrintable(ref state, ref CurPos);
                // Both comment tests check CurPos and CurPos + 1 against TempLength, so a lone -
                // or / at the end of the text is never read past.
                if (CurPos <= state.TempLength && state.SQLText[CurPos - 1] == '-' &&
                    CurPos + 1 <= state.TempLength && state.SQLText[CurPos] == '-')
                {
                    result += Borland.Delphi.Units.System.alt(state.SQLText[CurPos - 1]);
                    result += Borland.Delphi.Units.System.alt(state.SQLText[CurPos]);
                    CurPos = CurPos + 2;
                    // A line comment runs up to, but not including, the first LineFeedChars
                    // character. That character stays at CurPos for whatever reads next.
                    while (CurPos <= state.TempLength && !edbstring.Units.edbstring.LineFeedChars.CharInSet(state.SQLText[CurPos - 1]))
                    {
                        result += Borland.Delphi.Units.System.alt(state.SQLText[CurPos - 1]);
                        CurPos = CurPos + 1;
                    }
                }
                else if (CurPos <= state.TempLength && state.SQLText[CurPos - 1] == '/' &&
                    CurPos + 1 <= state.TempLength && state.SQLText[CurPos] == '*')
                {
                    result += Borland.Delphi.Units.System.alt(state.SQLText[CurPos - 1]);
                    result += Borland.Delphi.Units.System.alt(state.SQLText[CurPos]);
                    CurPos = CurPos + 2;
                    while (CurPos <= state.TempLength &&
                        (state.SQLText[CurPos - 1] != '*' || (CurPos + 1 <= state.TempLength && state.SQLText[CurPos] != '/')))
                    {
                        result += NextChar(ref CurPos, ref state);
                    }
                    if (CurPos <= state.TempLength && state.SQLText[CurPos - 1] == '*' &&
                        CurPos + 1 <= state.TempLength && state.SQLText[CurPos] == '/')
                    {
                        result += Borland.Delphi.Units.System.alt(state.SQLText[CurPos - 1]);
                        result += Borland.Delphi.Units.System.alt(state.SQLText[CurPos]);
                        CurPos = CurPos + 2;
                    }
                }
                else
                {
                    // Reached when the text at CurPos starts neither comment form, and also when
                    // CurPos has passed the end, since both tests fail then.
                    break;
                }
            }


            return result;
        }


        /// <summary>
        /// Walks from CurPos to the end of the text, or to the first statement-ending semicolon
        /// when NextStatement is set, and builds the rewritten SQL. Each pass first copies any gap
        /// and comments, then handles one token chosen by its first character. CurPos is left after
        /// the last character consumed, which lets ParseSQL callers resume from it.
        /// </summary>
        internal static string ParseText([In] ref ParseState state, [In][Out] ref int CurPos)
        {
            char chrx;
            string result = "";
            while (CurPos <= state.TempLength)
            {
                result += ReadComments(ref CurPos, ref state);
                if (CurPos <= state.TempLength)
                {
                    // chrx keeps the character that chose the case, so the quote branch can find
                    // the matching closing quote by comparing against it.
                    chrx = state.SQLText[CurPos - 1];
                    switch (chrx)
                    {
                        // Quoted text is copied verbatim, so semicolons, colons and braces inside
                        // it get no special handling. The first NextChar call copies the opening
                        // quote. A doubled quote does not end the string. For 'it''s', the quote
                        // after t is followed by another quote, so the loop goes on, and it stops
                        // only after the final quote. An unterminated string is copied to the end
                        // of the text.
                        case '"':
                        case '\'':
                        {
                            while (CurPos <= state.TempLength)
                            {
                                result +=  NextChar(ref CurPos, ref state);
                                if (CurPos <= state.TempLength && state.SQLText[CurPos - 1] == chrx )
                                {
                                    result +=  NextChar(ref CurPos, ref state);
                                    if (CurPos <= state.TempLength)
                                    {
                                        if (state.SQLText[CurPos - 1] != chrx )
                                        {
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                        }

                        // With NextStatement set, the semicolon is consumed but not copied and
                        // parsing stops. CurPos is left just past it, so the next ParseSQL call
                        // starts on the following statement. Otherwise the semicolon is copied
                        // like any other character.
                        case ';':
                        {
                            if (state.NextStatement)
                            {
                                NextChar(ref CurPos, ref state);
                                return result;
                            }
                            result +=  NextChar(ref CurPos, ref state);
                            break;
                        }
                        // A colon starts a parameter marker. The colon and name are removed from
                        // the output and replaced by a single ?. For example, "id = :id AND x"
                        // becomes "id = ? AND x", with the name id handed to ParamFoundEvent when
                        // one is set.
                        case ':':
                        {
                            CurPos = CurPos + 1;
                            // TempName is shared state, so it is reset for each marker to avoid
                            // carrying the previous name.
                            state.TempName = "";
                            // When the colon is the last character, chrx becomes '\0'. The name
                            // loop then runs zero times, the name stays empty, and ? is still
                            // written.
                            chrx = CurPos <= state.TempLength ? state.SQLText[CurPos - 1] : '\0';
                            // After a \x0004 character, the name is everything up to the next
                            // \x0004, which is skipped and not kept. Without a closing one, the
                            // name runs to the end of the text. This form accepts characters that
                            // IsAlphaNumeric would reject.
                            if (chrx == '\x0004')
                            {
                                CurPos = CurPos + 1;
                                while (CurPos <= state.TempLength)
                                {
                                    if (state.SQLText[CurPos - 1] == chrx)
                                    {
                                        CurPos = CurPos + 1;
                                        break;
                                    }
                                    state.TempName = state.TempName + Borland.Delphi.Units.System.alt(state.SQLText[CurPos - 1]);
                                    CurPos = CurPos + 1;
                                }
                            }
                            else
                            {
                                // Otherwise the name is the run of IsAlphaNumeric characters. The
                                // first other character ends it and is left at CurPos for the next
                                // pass of the main loop.
                                while (CurPos <= state.TempLength)
                                {
                                    if (edbstring.Units.edbstring.IsAlphaNumeric(state.SQLText[CurPos - 1]))
                                    {
                                        state.TempName = state.TempName + Borland.Delphi.Units.System.alt(state.SQLText[CurPos - 1]);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                    CurPos = CurPos + 1;
                                }
                            }

                            // The event runs only when it is set and the akv test on the name is
                            // nonzero. It receives the name, the fixed value 1, and ParameterData
                            // unchanged.
                            if (state.ParamFoundEvent != null)
                            {
                                if (Borland.Delphi.Units.System.akv(state.TempName, "") != 0)
                                {
                                    state.ParamFoundEvent( state.TempName, 1, state.ParameterData);
                                }
                            }
                            // ? is written whether or not the event ran, so every colon that
                            // reaches this switch becomes one placeholder.
                            result += "?";
                            break;
                        }
                        // With ConvertEscapes, the brace is dropped. The keyword tests then
                        // compare alh(SQLText, CurPos, n) with each word, and a match moves CurPos
                        // by n without copying: interval 8, escape 6, ts, oj or fn 2, d or t 1.
                        // The two-letter tests run first, so {ts ...} skips ts rather than only t.
                        // Text after the keyword goes through the main loop as usual, and the }
                        // case drops the closing brace. For example, {fn UCASE(x)} becomes "
                        // UCASE(x)".
                        case '{':
                        {
                            if (state.ConvertEscapes)
                            {
                                NextChar(ref CurPos, ref state);
                                if (edbstring.Units.edbstring.SameString(Borland.Delphi.Units.System.alh(state.SQLText,CurPos, 8), "interval"))
                                {
                                    CurPos = CurPos + 8;
                                }
                                else if (edbstring.Units.edbstring.SameString(Borland.Delphi.Units.System.alh(state.SQLText,CurPos, 6), "escape")) 
                                {
                                    CurPos = CurPos + 6;
                                }
                                else if (edbstring.Units.edbstring.SameString(Borland.Delphi.Units.System.alh(state.SQLText,CurPos, 4), "call")) 
                                {
                                    while (CurPos <= state.TempLength && state.SQLText[CurPos - 1] != '}')
                                    {
                                        if (state.SQLText[CurPos - 1] == '(')
                                        {
                                            while (CurPos <= state.TempLength)
                                            {
                                                if (  state.SQLText[CurPos - 1] == ')'  )
                                                {
                                                    NextChar(ref CurPos, ref state);
                                                    break;
                                                }
                                                NextChar(ref CurPos, ref state);
                                            }
                                            break;
                                        }
                                        result += NextChar(ref CurPos, ref state);
                                    }
                                }
                                else 
                                {
                                    if (edbstring.Units.edbstring.SameString(Borland.Delphi.Units.System.alh(state.SQLText,CurPos, 2), "ts") || 
                                        edbstring.Units.edbstring.SameString(Borland.Delphi.Units.System.alh(state.SQLText, CurPos, 2), "oj") || 
                                        edbstring.Units.edbstring.SameString(Borland.Delphi.Units.System.alh(state.SQLText, CurPos, 2), "fn"))
                                    {
                                        CurPos = CurPos + 2;
                                    }
                                    else if (edbstring.Units.edbstring.SameString(Borland.Delphi.Units.System.alh(state.SQLText,CurPos, 1), "d") || 
                                        edbstring.Units.edbstring.SameString(Borland.Delphi.Units.System.alh(state.SQLText, CurPos, 1), "t"))
                                    {
                                        CurPos = CurPos + 1;
                                    }
                                }
                            }
                            else
                            {
                                result += NextChar(ref CurPos, ref state);
                            }
                            break;
                        }
                        // Under ConvertEscapes, every } reaching this switch is dropped, including
                        // one with no opening brace.
                        case '}':
                        {
                            if (state.ConvertEscapes)
                            {
                                NextChar(ref CurPos, ref state);
                            }
                            else
                            {
                                result += NextChar(ref CurPos, ref state);
                            }
                            break;
                        }
                        // Any other character is copied unchanged, one NextChar step at a time.
                        default:
                        {
                            result +=  NextChar(ref CurPos, ref state);
                            break;
                        }
                    }
                }
            }

            return result;
        }



        /// <summary>
        /// Rewrites SQLText from the 1-based CurPos, returns the result and updates CurPos to where
        /// parsing stopped. CurPos must be at least 1, since characters are read at CurPos - 1. A
        /// CurPos past the end returns an empty string and leaves CurPos unchanged. To split a
        /// script, call repeatedly with NextStatement true and the same CurPos variable until
        /// CurPos exceeds the length. Each call then returns one statement without its semicolon.
        /// </summary>
        public static string ParseSQL([In] string SQLText, ref int CurPos, TEDBParamFoundEvent ParamFoundEvent, [DefaultParameterValue(null)] object ParameterData, [DefaultParameterValue(false)] bool NextStatement, [DefaultParameterValue(false)] bool ConvertEscapes)
        {
            string result;
            ParseState state = new ParseState();
            state.ConvertEscapes = ConvertEscapes;
            state.NextStatement = NextStatement;
            state.ParameterData = ParameterData;
            state.ParamFoundEvent = ParamFoundEvent;
            state.SQLText = SQLText;
            string s = state.SQLText;
            // A null SQLText gives length 0, so ParseText returns at once without indexing the
            // text.
            state.TempLength = s == null ? 0 : s.Length;
            result = ParseText(ref state, ref CurPos);
            return result;
        }

        // unit initialization
        public static void InitializeUnit()
        {
        }

        /// <summary>
        /// Carries the input and options through every helper. It is a struct, so the helpers take
        /// it by ref to share one copy, including TempName.
        /// </summary>
        internal struct ParseState
        {
            public string SQLText;
            /// <summary>
            /// Cached text length, the upper bound for every 1-based CurPos test.
            /// </summary>
            public int TempLength;
            /// <summary>
            /// Name of the marker currently being read; it is reset and rebuilt for each colon.
            /// </summary>
            public string TempName;
            /// <summary>
            /// When true, ParseText returns at the first semicolon outside quotes and comments.
            /// </summary>
            public bool NextStatement;
            /// <summary>
            /// When true, braces are dropped and the escape keywords after { are skipped.
            /// </summary>
            public bool ConvertEscapes;
            /// <summary>
            /// Passed unchanged as the third argument of ParamFoundEvent.
            /// </summary>
            public object ParameterData;
            /// <summary>
            /// Called once per named marker. It may be null, and markers are still replaced with ?
            /// in that case.
            /// </summary>
            public TEDBParamFoundEvent ParamFoundEvent;
        }

        private static class UnitTypes
        {
            private static TEDBStatementManager TEDBStatementManager;
            private static TEDBParamFoundEvent TEDBParamFoundEvent;

        }


    }
}
