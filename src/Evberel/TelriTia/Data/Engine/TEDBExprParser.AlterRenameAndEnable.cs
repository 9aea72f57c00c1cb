/*
 * Turns ALTER, RENAME, EMPTY TABLE and ENABLE statements into expression-token trees. Each method
 * moves past the current token and picks a branch by the next keyword with SkipSymbol. It then
 * allocates a ttDYNSTATEMENT token whose operator names the statement and whose TokenID names the
 * object kind, and appends arguments in fixed positional slots, with null standing in for an
 * absent clause. Some branches parse their arguments inline, while others hand the token to a
 * per-object helper that fills it. Every branch frees its partly built token in a catch and
 * rethrows. An unrecognised keyword goes to ExpectedExpression with the list of accepted words.
 */
using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBExprParser
    {
        /// <summary>
        /// Parses ALTER &lt;object&gt; and returns a toALTER token, or null if no branch matched.
        /// The TokenID values set here are the same ones RENAME and ENABLE use for the same object
        /// kinds (for example, 12 for triggers in all three), so later stages can switch on TokenID
        /// regardless of the statement.
        /// </summary>
        internal TEDBExprToken ParseALTER(TEDBParseOptions ParseOptions)
        {
            // Starts as null so the unmatched-keyword path returns null and so the ref use in each
            // catch block sees a definitely assigned variable.
            TEDBExprToken t = null;

            // Advances past the current token so that the SkipSymbol tests below look at the word
            // that follows it, which is the object kind.
            NextToken();

            // Branches are tried in order, and each SkipSymbol consumes its keyword only on a
            // match, so a failed test leaves the token in place for the next branch.
            if (SkipSymbol("DATABASE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    // TokenID is set before ParseDatabase runs, so the helper receives a token
                    // that already carries its object kind.
                    t.TokenID = 1; // toDATABASE

                    ParseDatabase(t, ParseOptions);   // Database alter
                }
                catch (Exception E)
                {
                    // Stores the caught exception in the shared aps field before cleanup. When
                    // something other than an Exception was thrown, the runtime wraps it in
                    // RuntimeWrappedException, and this line unwraps it so aps holds the object
                    // that was actually thrown.
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    // Releases the token and any arguments already appended, through the ref
                    // parameter, so a failed parse does not return a half-filled tree.
                    Units.edbexpr.FreeTokens(ref t);


                    // A bare throw rethrows the same exception with its stack trace intact, so the
                    // caller sees the original parse error rather than a new one raised here.
                    throw;
                }
            }
            else if (SkipSymbol("USER"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 13; // toUSER

                    ParseUser(t, ParseOptions);    // User alter
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("ROLE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 8; // toROLE

                    ParseRole(t, ParseOptions);    // Role alter
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("JOB"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 4; // toJOB

                    ParseJob(t, ParseOptions);     // Job alter
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("MODULE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 16; // toMODULE
                    // ALTER MODULE fills three slots: name, PATH value and description. For
                    // example, ALTER MODULE m PATH 'p' yields [m, 'p', null] when no DESCRIPTION
                    // clause follows, because the else branch keeps the third slot present.
                    t.AddArgument(ParseModuleName()); // Module name
                    // PATH is mandatory here; a missing PATH raises inside the try, so the token
                    // created above is freed by the catch.
                    ErrorIfNotSkipSymbol("PATH");
                    t.AddArgument(ParseValue(0)); // Path name
                    // DESCRIPTION is optional. Adding null in the else branch keeps the argument
                    // count fixed at three, so consumers can read the description by position.
                    if (SkipSymbol("DESCRIPTION"))
                        t.AddArgument(ParseValue(0)); // Description
                    else
                        t.AddArgument(null); // Description
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("TEXT"))
            {
                // After TEXT, exactly one of INDEX or FILTER must follow. Neither matching falls
                // to ExpectedExpression with t still null, so there is nothing to free.
                if (SkipSymbol("INDEX"))
                {
                    t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                    try
                    {
                        // TEXT INDEX gets TokenID 11 while the plain INDEX branch below uses 3,
                        // which is how later stages tell a text index alter from an ordinary index
                        // alter.
                        t.TokenID = 11; // toINDEX
                        ParseTextIndex(t, ParseOptions); // Text index name
                    }
                    catch (Exception E)
                    {
                        Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                        Units.edbexpr.FreeTokens(ref t);


                        throw;
                    }
                }
                else if (SkipSymbol("FILTER"))
                {
                    t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                    try
                    {
                        // ALTER TEXT FILTER always produces four slots: name, new name (null),
                        // inline (null) and description. The two nulls keep the description in the
                        // fourth position, the layout this token kind shares with statements that
                        // fill those middle slots.
                        t.TokenID = 10; // toFILTER
                        t.AddArgument(ParseTextFilterName()); // Text filter name
                        t.AddArgument(null); // New name
                        t.AddArgument(null); // Inline
                        // For example, ALTER TEXT FILTER f DESCRIPTION 'd' yields [f, null, null,
                        // 'd']; without the clause the fourth slot is null instead.
                        if (SkipSymbol("DESCRIPTION"))
                            t.AddArgument(ParseValue(0)); // Description
                        else
                            t.AddArgument(null); // Description
                    }
                    catch (Exception E)
                    {
                        Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                        Units.edbexpr.FreeTokens(ref t);


                        throw;
                    }
                }
                else
                    ExpectedExpression("INDEX, FILTER");
            }
            else if (SkipSymbol("WORD"))
            {
                // GENERATOR is required before the token is allocated, so a missing GENERATOR
                // fails without anything to free.
                ErrorIfNotSkipSymbol("GENERATOR");

                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    // Word generators and migrators both use a three-slot layout: name, an unused
                    // new-name slot and description. For example, ALTER WORD GENERATOR g yields
                    // [g, null, null].
                    t.TokenID = 15; // toWORDGENERATOR
                    t.AddArgument(ParseWordGeneratorName()); // Word generator name
                    t.AddArgument(null); // New name
                    if (SkipSymbol("DESCRIPTION"))
                        t.AddArgument(ParseValue(0)); // Description
                    else
                        t.AddArgument(null); // Description
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("MIGRATOR"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    // Same three-slot layout as the word generator branch: name, null new name,
                    // optional description.
                    t.TokenID = 6; // toMIGRATOR
                    t.AddArgument(ParseMigratorName()); // Migrator name
                    t.AddArgument(null); // New name
                    if (SkipSymbol("DESCRIPTION"))
                        t.AddArgument(ParseValue(0)); // Description
                    else
                        t.AddArgument(null); // Description
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("TABLE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 9; // toTABLE
                    // ALTER TABLE stores the table name in the first slot; ParseTableAlter and
                    // then ParseTableExtensions receive the same token and continue from where the
                    // name left off.
                    t.AddArgument(ParseTableName(ParseOptions, "")); // Table name
                    ParseTableAlter(t, ParseOptions);
                    ParseTableExtensions(t);
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("VIEW"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 14; // toVIEW
                    ParseView(t, ParseOptions); // View
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("INDEX"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 3; // toINDEX
                    ParseIndex(t, ParseOptions); // Index
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("TRIGGER"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 12; // toTRIGGER
                    ParseTrigger(t, ParseOptions); // Trigger
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("FUNCTION"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 2; // toFUNCTION
                    ParseFunction(t, ParseOptions); // Function
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("PROCEDURE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);

                try
                {
                    t.TokenID = 7; // toPROCEDURE
                    ParseProcedure(t, ParseOptions); // Procedure
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("STORE"))
            {
                try
                {
                    // Unlike the other branches, the token is allocated inside the try here, so a
                    // failure during allocation also reaches the catch, with t still null.
                    t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
                    t.TokenID = 5; // toSTORE
                    ParseStore(t, ParseOptions); // Store
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else
                ExpectedExpression("DATABASE, USER, ROLE, MODULE, TEXT FILTER, WORD GENERATOR, JOB, TABLE, VIEW, INDEX, TRIGGER, FUNCTION, PROCEDURE, STORE");

            // Returns the filled token, or null when the else branch ran and ExpectedExpression
            // returned.
            return t;
        }

        /// <summary>
        /// Parses RENAME &lt;object&gt; &lt;old&gt; TO &lt;new&gt; and returns a toRENAME token
        /// (toRENAMEFILE for files), or null if no branch matched. Most branches produce two slots,
        /// old name then new name, both parsed with the same name parser, so the new name follows
        /// the same syntax as the old one.
        /// </summary>
        internal TEDBExprToken ParseRENAME(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken t = null;

            // Moves past the current token so that the following SkipSymbol tests see the object
            // kind.
            NextToken();

            if (SkipSymbol("DATABASE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    // TokenID values match those used by ParseALTER for the same object kinds.
                    t.TokenID = 1; // toDATABASE
                    t.AddArgument(ParseDatabaseName()); // Database name
                    ErrorIfNotSkipSymbol("TO");
                    // TO between the two names is mandatory. For example, RENAME DATABASE a TO b
                    // yields [a, b]; leaving out TO raises inside the try, and the partial token
                    // holding only a is freed.
                    t.AddArgument(ParseDatabaseName()); // New database name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("USER"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 13; // toUSER
                    t.AddArgument(ParseUserName()); // User name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseUserName()); // New user name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("ROLE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 8; // toROLE
                    t.AddArgument(ParseRoleName()); // Role name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseRoleName()); // New role name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("JOB"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 4; // toJOB
                    t.AddArgument(ParseJobName()); // Job name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseJobName()); // New job name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("MODULE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 16; // toMODULE
                    t.AddArgument(ParseModuleName()); // Module name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseModuleName()); // New module name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("TEXT"))
            {
                // RENAME only accepts TEXT FILTER, not TEXT INDEX; a missing FILTER fails before
                // any token is allocated.
                ErrorIfNotSkipSymbol("FILTER");

                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 10; // toFILTER
                    t.AddArgument(ParseTextFilterName()); // Text filter name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseTextFilterName()); // New text filter name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("WORD"))
            {
                ErrorIfNotSkipSymbol("GENERATOR");

                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 15; // toWORDGENERATOR
                    t.AddArgument(ParseWordGeneratorName()); // Word generator name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseWordGeneratorName()); // New word generator name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("MIGRATOR"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 6; // toMIGRATOR
                    t.AddArgument(ParseMigratorName()); // Migrator name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseMigratorName()); // New migrator name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("TABLE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 9; // toTABLE
                    t.AddArgument(ParseTableName(ParseOptions, "")); // Table name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseTableName(ParseOptions, "")); // New table name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("VIEW"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 14; // toVIEW
                    t.AddArgument(ParseViewName()); // View name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseViewName()); // New view name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("INDEX"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    // Index names are qualified by their table, so this branch fills three slots:
                    // index, table, new index. For example, RENAME INDEX i ON t TO j yields [i, t,
                    // j].
                    t.TokenID = 3; // toINDEX
                    t.AddArgument(ParseIndexName()); // Index name
                    ErrorIfNotSkipSymbol("ON");
                    t.AddArgument(ParseTableName(ParseOptions, "")); // Table name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseIndexName()); // New index name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("TRIGGER"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    // Triggers use four slots: trigger, a null placeholder, table, new trigger.
                    // For example, RENAME TRIGGER x ON t TO y yields [x, null, t, y]. The first
                    // three slots line up with the layout ParseENABLE builds for triggers.
                    t.TokenID = 12; // toTRIGGER
                    t.AddArgument(ParseTriggerName()); // Trigger name
                    ErrorIfNotSkipSymbol("ON");

                    // Placeholder that keeps the table name in the third slot; it is added after
                    // ON is consumed but does not correspond to any parsed text.
                    t.AddArgument(null);
                    t.AddArgument(ParseTableName(ParseOptions, "")); // Table name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseTriggerName()); // New trigger name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("FUNCTION"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 2; // toFUNCTION
                    t.AddArgument(ParseFunctionName()); // Function name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseFunctionName()); // New function name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("PROCEDURE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 7; // toPROCEDURE
                    t.AddArgument(ParseProcedureName()); // Procedure name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseProcedureName()); // New procedure name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("STORE"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAME);

                try
                {
                    t.TokenID = 5; // toSTORE
                    t.AddArgument(ParseStoreName()); // Store name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseStoreName()); // New store name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("FILE"))
            {
                // RENAME FILE uses its own operator, toRENAMEFILE, and sets no TokenID, since the
                // operator alone identifies the statement.
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRENAMEFILE);

                try
                {
                    // Three slots: old file name, store name, new file name. For example, RENAME
                    // FILE a IN STORE s TO b yields [a, s, b]; IN and STORE must both appear, in
                    // that order.
                    t.AddArgument(ParseFileName()); // Old File name
                    ErrorIfNotSkipSymbol("IN");
                    ErrorIfNotSkipSymbol("STORE");
                    t.AddArgument(ParseStoreName()); // Store name
                    ErrorIfNotSkipSymbol("TO");
                    t.AddArgument(ParseFileName()); // New file name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else
                ExpectedExpression("DATABASE, USER, ROLE, MODULE, TEXT FILTER, WORD GENERATOR, JOB, TABLE, VIEW, INDEX, TRIGGER, FUNCTION, PROCEDURE, STORE, FILE");

            // Returns the filled token, or null when no object keyword matched and
            // ExpectedExpression returned.
            return t;
        }

        /// <summary>
        /// Parses EMPTY TABLE &lt;name&gt; [IGNORE CONSTRAINTS] into a toEMPTYTABLE token with two
        /// slots: the table name and a flag slot.
        /// </summary>
        internal TEDBExprToken ParseEMPTYTABLE(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken t = null;

            // Moves past the current token so that TABLE is the next word checked.
            NextToken();

            // TABLE is required and is checked before any allocation, so this failure has nothing
            // to free.
            ErrorIfNotSkipSymbol("TABLE");

            // The token is created only after TABLE has been matched; from here on, every failure
            // goes through the catch that frees it.
            t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toEMPTYTABLE);

            try
            {
                t.AddArgument(ParseTableName(ParseOptions, "")); // Table name
                // IGNORE must be followed by CONSTRAINTS; IGNORE alone raises inside the try, and
                // the token already holding the table name is freed.
                if (SkipSymbol("IGNORE"))
                {
                    ErrorIfNotSkipSymbol("CONSTRAINTS");

                    // An empty ttCLAUSE/toNONE token serves only as a marker. A non-null second
                    // slot means IGNORE CONSTRAINTS was given, and a null one means it was not.
                    TEDBExprToken etoken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    t.AddArgument(etoken);
                }
                else
                    t.AddArgument(null);
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                Units.edbexpr.FreeTokens(ref t);


                throw;
            }

            // Always returns a token here, because every path that does not build one raises
            // instead.
            return t;
        }

        /// <summary>
        /// Parses ENABLE TRIGGER/TRIGGERS/JOB/JOBS into a toENABLE token. The singular and plural
        /// forms share one TokenID and one slot layout and differ only in whether the name slot
        /// holds a parsed name or null.
        /// </summary>
        internal TEDBExprToken ParseENABLE(TEDBParseOptions ParseOptions)
        {
            NextToken();

            // default for a reference type is null, so the unmatched path returns null just as in
            // the other methods.
            TEDBExprToken t = default(TEDBExprToken);

            if (SkipSymbol("TRIGGER"))
            {
                // For example, ENABLE TRIGGER x ON t yields TokenID 12 with slots [x, null, t],
                // the same first three positions that RENAME TRIGGER builds.
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toENABLE);

                try
                {
                    // 12 is the trigger kind used by ParseALTER and ParseRENAME as well.
                    t.TokenID = 12; // toTRIGGER
                    t.AddArgument(ParseTriggerName()); // Trigger name
                    ErrorIfNotSkipSymbol("ON");

                    // Placeholder that keeps the table name in the third slot, matching the
                    // trigger layout in ParseRENAME.
                    t.AddArgument(null);
                    t.AddArgument(ParseTableName(ParseOptions, "")); // Table name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("TRIGGERS"))
            {
                // TRIGGERS is tested after TRIGGER, and the two are tested as separate symbols, so
                // the plural form reaches this branch only when the word is TRIGGERS.
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toENABLE);

                try
                {
                    t.TokenID = 12; // toTRIGGER
                    // A null name slot takes the place of a trigger name, so ENABLE TRIGGERS ON t
                    // yields [null, null, t] with TokenID 12, differing from the singular form
                    // only in the first slot.
                    t.AddArgument(null);
                    ErrorIfNotSkipSymbol("ON");

                    // Same second-slot placeholder as the singular branch, so the table name stays
                    // third.
                    t.AddArgument(null);
                    t.AddArgument(ParseTableName(ParseOptions, "")); // Table name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("JOB"))
            {
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toENABLE);

                try
                {
                    t.TokenID = 4; // toJOB
                    t.AddArgument(ParseJobName()); // Job name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else if (SkipSymbol("JOBS"))
            {
                // For example, ENABLE JOBS yields TokenID 4 with the single slot [null], while
                // ENABLE JOB j yields [j].
                t = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toENABLE);

                try
                {
                    t.TokenID = 4; // toJOB
                    // The null here keeps the argument count at one, so consumers can always read
                    // slot one and test it for null.
                    t.AddArgument(null); // Job name
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;


                    Units.edbexpr.FreeTokens(ref t);


                    throw;
                }
            }
            else
                ExpectedExpression("TRIGGER, TRIGGERS, JOB, JOBS");

            // Returns the filled token, or null when none of TRIGGER, TRIGGERS, JOB or JOBS
            // matched and ExpectedExpression returned.
            return t;
        }
    }
}
