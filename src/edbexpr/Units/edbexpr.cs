/*
 * Turns parsed SQL expression trees of TEDBExprToken nodes back into SQL text, inspects them, and
 * rewrites them in place, all through static members of one class. Nodes link downward through
 * LeftToken, RightToken and an indexed ArgumentTokens list, and upward through UpperToken; the
 * recursive walkers follow those child routes, and the copy and relink helpers set UpperToken on
 * the nodes they attach. The byte constants name fixed argument slots, so a query token keeps its
 * select list, FROM list, WHERE list and other clauses at known indexes, and each FROM table keeps
 * its derived query, attached conditions and join list at slots 0 to 2. BuildLiteral is the
 * central text builder: the query, statement, clause and data type builders call it, and it calls
 * back into BuildQueryLiteral for subqueries. The join helpers read and rewrite the FROM list and
 * each table's join list, and they rely on each table's Position matching its index, which
 * SetTablePositions restores after every reorder.
 */
namespace edbexpr.Units {

/// <summary>
/// Holds only constants, one name table and static methods, with no other static state. Callers
/// pass the token trees in. The Reverse, Flip, Switch, RemoveNots and join methods change those
/// trees in place rather than returning copies.
/// </summary>
public sealed class edbexpr
{
        /// <summary>
        /// Equals the entry count of FUNCTION_NAMES, which holds 20, 20, 20 and 11 names on its
        /// four source rows, 71 in all; adding or removing a name means updating both.
        /// </summary>
        public const byte NUM_FUNCTIONS = 71;

        /// <summary>
        /// Built-in function names in upper case, one string per name. The field is readonly but
        /// the array is not, so an assignment to an element by any caller changes the table for
        /// every user.
        /// </summary>
        public static readonly string[] FUNCTION_NAMES = new[] { "ABS", "ACOS", "ALLTRIM", "ASIN", "ATAN", "ATAN2", "AVG", "BOF", "CASE", "CAST", "CEIL", "CEILING", "COALESCE", "CONCAT", "COS", "COT", "COUNT", "CURDATE", "CURGUID", "CURTIME", 
                                                 "CURTIMESTAMP", "CURUSER", "DEGREES", "EOF", "ERRORCODE", "ERRORMSG", "EXISTS", "EXP", "EXTRACT", "FLOOR", "IF", "IFNULL", "INTERVAL", "SENSITIVE", "LCASE", "LEFT", "LENGTH", "LOG", "LOG10", "LOWER", 
                                                 "LTRIM", "MAX", "MIN", "NULLIF", "OCCURS", "PI", "POS", "POSITION", "POWER", "RADIANS", "RAND", "REPEAT", "REPLACE", "RIGHT", "ROUND", "ROWCOUNT", "ROWSAFFECTED", "RTRIM", "RUNSUM", "SIGN", 
                                                 "SIN", "SQRT", "STDDEV", "SUBSTRING", "SUM", "TAN", "TRIM", "TRUNC", "TRUNCATE", "UCASE", "UPPER"};

        public const byte ARGUMENT_TOKEN_EXPAND_COUNT = 4;

        /// <summary>
        /// TOKEN_TERM through TOKEN_BINARY are control characters with codes 0, 1 and 3 to 8, and
        /// no constant is defined for 2. A comparison against any of them therefore never matches a
        /// printable SQL character.
        /// </summary>
        public const char TOKEN_TERM = '\x0';

        public const char TOKEN_SYMBOL = '\x1';

        public const char TOKEN_SINGLESTRING = '\x3';

        public const char TOKEN_DOUBLESTRING = '\x4';

        public const char TOKEN_CHAR = '\x5';

        public const char TOKEN_INTEGER = '\x6';

        public const char TOKEN_FLOAT = '\x7';

        public const char TOKEN_BINARY = '\x8';

        /// <summary>
        /// Tab, line feed and carriage return are the real whitespace characters 9, 10 and 13.
        /// BuildQueryLiteral and BuildStatementLiteral write their line break as a literal carriage
        /// return plus line feed, not through these constants.
        /// </summary>
        public const char TOKEN_TAB = '\x9';

        public const char TOKEN_LF = '\xA';

        public const char TOKEN_CR = '\xD';

        /// <summary>
        /// From here on, the constants are the printable characters themselves. Several names share
        /// one character, so a test against one name also matches the others: '*' serves
        /// TOKEN_ALLCOLUMNS, TOKEN_MULTIPLY and TOKEN_ASTERISK, '.' serves TOKEN_QUALIFIER and
        /// TOKEN_PERIOD, and '/' serves TOKEN_DIVIDE and TOKEN_SLASH.
        /// </summary>
        public const char TOKEN_SPACE = ' ';

        public const char TOKEN_DOUBLEQUOTE = '"';

        public const char TOKEN_SINGLEQUOTE = '\'';

        public const char TOKEN_PARAMETER = '?';

        public const char TOKEN_UNDERLINE = '_';

        public const char TOKEN_PERCENT = '%';

        public const char TOKEN_HEX_UPPER = 'X';

        public const char TOKEN_HEX_LOWER = 'x';

        public const char TOKEN_POUND = '#';

        public const char TOKEN_LEFTPAREN = '(';

        public const char TOKEN_RIGHTPAREN = ')';

        public const char TOKEN_LEFTBRACKET = '[';

        public const char TOKEN_RIGHTBRACKET = ']';

        public const char TOKEN_LEFTBRACE = '{';

        public const char TOKEN_RIGHTBRACE = '}';

        public const char TOKEN_ALLCOLUMNS = '*';

        public const char TOKEN_SEPARATOR = ',';

        public const char TOKEN_QUALIFIER = '.';

        public const char TOKEN_PERIOD = '.';

        public const char TOKEN_COLON = ':';

        public const char TOKEN_SEMICOLON = ';';

        public const char TOKEN_CONCATENATE = '|';

        public const char TOKEN_EQUAL = '=';

        public const char TOKEN_GREATERTHAN = '>';

        public const char TOKEN_LESSTHAN = '<';

        public const char TOKEN_PLUS = '+';

        public const char TOKEN_MINUS = '-';

        public const char TOKEN_MULTIPLY = '*';

        public const char TOKEN_DIVIDE = '/';

        public const char TOKEN_ASTERISK = '*';

        public const char TOKEN_BACKSLASH = '\\';

        public const char TOKEN_SLASH = '/';

        /// <summary>
        /// TOKEN_WILD_MULTIPLE and TOKEN_WILD_SINGLE carry the same characters as TOKEN_PERCENT and
        /// TOKEN_UNDERLINE, so each pair is interchangeable in any comparison.
        /// </summary>
        public const char TOKEN_WILD_MULTIPLE = '%';

        public const char TOKEN_WILD_SINGLE = '_';

        /// <summary>
        /// One indentation step of three spaces. GetIndentationLiteral repeats it level+1 times, so
        /// level 0 already yields three spaces.
        /// </summary>
        public const string TOKEN_INDENT = "   ";

        public const string RETURN_PARAM_NAME = "Result";

        /// <summary>
        /// Slots in a data type token's ArgumentTokens. DATASCALE and DATACOLLATE share slot 1.
        /// BuildDataTypeLiteral reads slot 1 as a collation only for the data type and subtype pair
        /// it tests.
        /// </summary>
        public const byte DATALENGTH_TOKEN_POS = 0;

        public const byte DATASCALE_TOKEN_POS = 1;

        public const byte DATACOLLATE_TOKEN_POS = 1;

        /// <summary>
        /// Slots 0 to 10 of a query token's ArgumentTokens. The builders read slot 1 for how the
        /// query merges with the one before it, slot 2 for the select list, 4 for the FROM table
        /// list and 5 for the WHERE list. They read 6 for GROUP BY, 7 for HAVING, 8 for a merged
        /// query and 9 for ORDER BY, and each slot from 10 to NumArguments-1 as one extension
        /// clause.
        /// </summary>
        public const byte PARAMS_TOKEN_POS = 0;

        public const byte MERGETYPE_TOKEN_POS = 1;

        /// <summary>
        /// SELECT_TOKEN_POS and SET_TOKEN_POS are both 2. BuildInsertLiteral and BuildUpdateLiteral
        /// read their column assignment list from the same slot that holds a query's select list.
        /// </summary>
        public const byte SELECT_TOKEN_POS = 2;

        public const byte SET_TOKEN_POS = 2;

        public const byte SETQUERY_TOKEN_POS = 3;

        public const byte FROM_TOKEN_POS = 4;

        public const byte WHERE_TOKEN_POS = 5;

        public const byte GROUPBY_TOKEN_POS = 6;

        public const byte HAVING_TOKEN_POS = 7;

        public const byte MERGE_TOKEN_POS = 8;

        public const byte ORDERBY_TOKEN_POS = 9;

        /// <summary>
        /// ContainsNoJoinOptimizeClause and ContainsJoinOptimizeCostsClause start their scan at
        /// this slot. BuildQueryExtensionsLiteral starts at the literal 10, which is the same slot.
        /// </summary>
        public const byte EXT_TOKEN_POS = 10;

        /// <summary>
        /// Slots of each table token in a FROM list. Slot 0 is the derived query, read only when
        /// the table's operator is toDERIVED. Slot 1 is a list of conditions attached to that
        /// table. Slot 2 is its join list of ttJOIN tokens, each with the joined table in
        /// TargetToken and the ON conditions as its arguments.
        /// </summary>
        public const byte TABLE_QUERY_TOKEN_POS = 0;

        public const byte TABLE_WHERE_TOKEN_POS = 1;

        public const byte TABLE_JOIN_TOKEN_POS = 2;

        public const byte COLUMNREFCOLLATE_TOKEN_POS = 0;

        /// <summary>
        /// Kind codes for DDL objects. The values are not contiguous (7, 9 and 10 have no name), so
        /// 0 to 17 cannot be treated as a dense range of valid kinds.
        /// </summary>
        public const byte DDL_NONE = 0;

        public const byte DDL_DATABASE = 1;

        public const byte DDL_FUNCTION = 2;

        public const byte DDL_INDEX = 3;

        public const byte DDL_JOB = 4;

        public const byte DDL_MIGRATOR = 5;

        public const byte DDL_PROCEDURE = 6;

        public const byte DDL_ROLE = 8;

        public const byte DDL_TABLE = 11;

        public const byte DDL_TEXTFILTER = 12;

        public const byte DDL_TEXTINDEX = 13;

        public const byte DDL_TRIGGER = 14;

        public const byte DDL_USER = 15;

        public const byte DDL_VIEW = 16;

        public const byte DDL_WORDGEN = 17;

        /// <summary>
        /// From here, each group of slot constants indexes the ArgumentTokens of a different
        /// statement token kind. The same small number recurs across groups without conflict,
        /// because a slot only has meaning together with the token kind it is read from.
        /// </summary>
        public const byte PREPARESTMT_TOKEN_POS = 0;

        public const byte PREPARESQL_TOKEN_POS = 1;

        public const byte EXECSTMT_TOKEN_POS = 0;

        public const byte EXECPARAMS_TOKEN_POS = 1;

        public const byte EXECSQL_TOKEN_POS = 0;

        public const byte FETCHORIENT_TOKEN_POS = 0;

        public const byte FETCHCURSOR_TOKEN_POS = 1;

        public const byte FETCHSETS_TOKEN_POS = 2;

        /// <summary>
        /// Fetch orientation codes, numbered 0 to 5 without gaps.
        /// </summary>
        public const byte FETCH_NEXT = 0;

        public const byte FETCH_PRIOR = 1;

        public const byte FETCH_FIRST = 2;

        public const byte FETCH_LAST = 3;

        public const byte FETCH_ABSOLUTE = 4;

        public const byte FETCH_RELATIVE = 5;

        /// <summary>
        /// The INSERT, UPDATE and DELETE dynamic statement tokens each keep their inner statement
        /// query in slot 0. The statement builders read the target table from that query's FROM
        /// slot and the assignments from its select slot.
        /// </summary>
        public const byte INSERTQUERY_TOKEN_POS = 0;

        public const byte UPDATEQUERY_TOKEN_POS = 0;

        public const byte DELETEQUERY_TOKEN_POS = 0;

        public const byte CURSORNAME_TOKEN_POS = 0;

        public const byte CURSORPARAMS_TOKEN_POS = 1;

        public const byte UPDATECURSORNAME_TOKEN_POS = 0;

        public const byte UPDATECURSORSET_TOKEN_POS = 1;

        public const byte DBNAME_TOKEN_POS = 0;

        public const byte DBPATH_TOKEN_POS = 1;

        /// <summary>
        /// DBKEEPCONTENTS_TOKEN_POS repeats slot 1 of DBPATH_TOKEN_POS. JOBNAME and JOBROUTINE,
        /// TRIGGERNAME and TRIGGERROUTINE, FUNCNAME and FUNCROUTINE, and PROCNAME and PROCROUTINE
        /// likewise share slot 0, so a given token can hold only one of each pair there.
        /// </summary>
        public const byte DBKEEPCONTENTS_TOKEN_POS = 1;

        public const byte DBENCRYPT_TOKEN_POS = 2;

        public const byte DBDESC_TOKEN_POS = 3;

        public const byte USERNAME_TOKEN_POS = 0;

        public const byte USERPASS_TOKEN_POS = 1;

        public const byte USERDESC_TOKEN_POS = 2;

        public const byte ROLENAME_TOKEN_POS = 0;

        public const byte ROLEDESC_TOKEN_POS = 1;

        public const byte JOBNAME_TOKEN_POS = 0;

        public const byte JOBROUTINE_TOKEN_POS = 0;

        public const byte JOBUSER_TOKEN_POS = 1;

        public const byte JOBSTARTDATE_TOKEN_POS = 2;

        public const byte JOBENDDATE_TOKEN_POS = 3;

        public const byte JOBRUNTYPE_TOKEN_POS = 4;

        public const byte JOBINTERVAL_TOKEN_POS = 5;

        public const byte JOBDAYS_TOKEN_POS = 6;

        public const byte JOBDAYNUM_TOKEN_POS = 7;

        public const byte JOBDAYMONTH_TOKEN_POS = 8;

        public const byte JOBMONTHS_TOKEN_POS = 9;

        public const byte JOBSTARTTIME_TOKEN_POS = 10;

        public const byte JOBENDTIME_TOKEN_POS = 11;

        public const byte JOBCAT_TOKEN_POS = 12;

        public const byte JOBDESC_TOKEN_POS = 13;

        /// <summary>
        /// Run type codes numbered 0 to 5 without gaps.
        /// </summary>
        public const byte RUNTYPE_ONCE = 0;

        public const byte RUNTYPE_DAILY = 1;

        public const byte RUNTYPE_WEEKLY = 2;

        public const byte RUNTYPE_MONTHLY = 3;

        public const byte RUNTYPE_BYDAY = 4;

        public const byte RUNTYPE_BYWEEK = 5;

        public const byte TEXTFILTERNAME_TOKEN_POS = 0;

        public const byte TEXTFILTERTYPE_TOKEN_POS = 1;

        public const byte TEXTFILTERMODULE_TOKEN_POS = 2;

        public const byte TEXTFILTERDESC_TOKEN_POS = 3;

        public const byte WORDGENNAME_TOKEN_POS = 0;

        public const byte WORDGENMODULE_TOKEN_POS = 1;

        public const byte WORDGENDESC_TOKEN_POS = 2;

        public const byte MIGRATORNAME_TOKEN_POS = 0;

        public const byte MIGRATORMODULE_TOKEN_POS = 1;

        public const byte MIGRATORDESC_TOKEN_POS = 2;

        public const byte TABLENAME_TOKEN_POS = 0;

        public const byte TABLEAS_TOKEN_POS = 1;

        public const byte TABLEOPERATIONS_TOKEN_POS = 2;

        public const byte TABLEDESC_TOKEN_POS = 3;

        public const byte TABLEVERSION_TOKEN_POS = 4;

        public const byte TABLEENCRYPTED_TOKEN_POS = 5;

        public const byte TABLEINDEXPAGE_TOKEN_POS = 6;

        public const byte TABLEBLOBBLOCK_TOKEN_POS = 7;

        public const byte TABLEROWBUFFER_TOKEN_POS = 8;

        public const byte TABLEINDEXBUFFER_TOKEN_POS = 9;

        public const byte TABLEBLOBBUFFER_TOKEN_POS = 10;

        public const byte TABLE_NORMAL = 0;

        public const byte TABLE_TEMPORARY = 1;

        public const byte ASQUERY_TOKEN_POS = 0;

        public const byte ASDATA_TOKEN_POS = 1;

        public const byte LIKEIDENTITY_TOKEN_POS = 0;

        public const byte LIKEDEFAULTS_TOKEN_POS = 1;

        public const byte LIKEGENERATED_TOKEN_POS = 2;

        public const byte COLUMNTYPE_TOKEN_POS = 0;

        public const byte COLUMNCOMPRESSION_TOKEN_POS = 1;

        public const byte COLUMNDEFAULT_TOKEN_POS = 2;

        public const byte COLUMNREQUIRED_TOKEN_POS = 3;

        public const byte COLUMNCONSTRAINTS_TOKEN_POS = 4;

        public const byte COLUMNDESC_TOKEN_POS = 5;

        public const byte COLUMNPOS_TOKEN_POS = 6;

        public const byte COLUMNRESTART_TOKEN_POS = 7;

        public const byte CONSTRAINTCOLUMNS_TOKEN_POS = 0;

        public const byte CONSTRAINTEXPR_TOKEN_POS = 0;

        public const byte CONSTRAINTTABLE_TOKEN_POS = 1;

        public const byte CONSTRAINTTABLECOLUMNS_TOKEN_POS = 2;

        public const byte CONSTRAINTUPDATE_TOKEN_POS = 3;

        public const byte CONSTRAINTDELETE_TOKEN_POS = 4;

        public const byte CONSTRAINTDESC_TOKEN_POS = 5;

        public const byte VIEWNAME_TOKEN_POS = 0;

        public const byte VIEWDEF_TOKEN_POS = 1;

        public const byte VIEWCHECK_TOKEN_POS = 2;

        public const byte VIEWDESC_TOKEN_POS = 3;

        public const byte INDEXNAME_TOKEN_POS = 0;

        public const byte INDEXTABLE_TOKEN_POS = 1;

        public const byte INDEXCOLUMNS_TOKEN_POS = 2;

        public const byte INDEXDESC_TOKEN_POS = 3;

        public const byte INDEXWORDLEN_TOKEN_POS = 4;

        public const byte INDEXTYPECOLUMN_TOKEN_POS = 5;

        public const byte INDEXWORDGEN_TOKEN_POS = 6;

        public const byte TRIGGERNAME_TOKEN_POS = 0;

        public const byte TRIGGERROUTINE_TOKEN_POS = 0;

        public const byte TRIGGERCOLUMNS_TOKEN_POS = 1;

        public const byte TRIGGERTABLE_TOKEN_POS = 2;

        public const byte TRIGGERCONDITION_TOKEN_POS = 3;

        public const byte TRIGGERDESC_TOKEN_POS = 4;

        public const byte FUNCNAME_TOKEN_POS = 0;

        public const byte FUNCROUTINE_TOKEN_POS = 0;

        public const byte FUNCDESC_TOKEN_POS = 1;

        public const byte PROCNAME_TOKEN_POS = 0;

        public const byte PROCROUTINE_TOKEN_POS = 0;

        public const byte PROCDESC_TOKEN_POS = 1;

        public const byte ROUTINEPARAMS_TOKEN_POS = 0;

        public const byte ROUTINEROWS_TOKEN_POS = 1;

        public const byte ROUTINERETURNS_TOKEN_POS = 2;

        public const byte ROUTINERETURNSTMT_TOKEN_POS = 3;

        public const byte ROUTINEMODULE_TOKEN_POS = 4;

        public const byte ROUTINEBLOCK_TOKEN_POS = 5;

        public const byte RETURNEXPR_TOKEN_POS = 0;

        public const byte OLDROW_TOKEN_POS = 0;

        public const byte NEWROW_TOKEN_POS = 1;

        /// <summary>
        /// ROW_OLD and ROW_NEW have the same values, 0 and 1, as OLDROW_TOKEN_POS and
        /// NEWROW_TOKEN_POS.
        /// </summary>
        public const byte ROW_OLD = 0;

        public const byte ROW_NEW = 1;

        public const byte PARAMTYPE_TOKEN_POS = 0;

        public const byte PARAMDESC_TOKEN_POS = 1;

        public const byte RETURNTYPE_TOKEN_POS = 0;

        public const byte BLOCKDECLARE_TOKEN_POS = 0;

        public const byte BLOCKCONTROL_TOKEN_POS = 1;

        public const byte BLOCKRETURN_TOKEN_POS = 2;

        public const byte BLOCKEXCEPT_TOKEN_POS = 3;

        public const byte RAISECODE_TOKEN_POS = 0;

        public const byte RAISEMSG_TOKEN_POS = 1;

        public const byte DECLAREVARS_TOKEN_POS = 0;

        public const byte DECLARETYPE_TOKEN_POS = 1;

        public const byte DECLAREDEFAULT_TOKEN_POS = 2;

        public const byte CURSORRETURN_TOKEN_POS = 0;

        public const byte CURSORSTMT_TOKEN_POS = 1;

        public const byte CURSOR_ASENSITIVE = 0;

        public const byte CURSOR_SENSITIVE = 1;

        public const byte CURSOR_INSENSITIVE = 2;

        public const byte STARTTRANSTABLES_TOKEN_POS = 0;

        public const byte COMMITNOFLUSH_TOKEN_POS = 0;

        public const byte IFOPTION_TOKEN_POS = 0;

        public const byte IFRESULT_TOKEN_POS = 1;

        public const byte CASEOPTION_TOKEN_POS = 0;

        public const byte CASERESULT_TOKEN_POS = 1;

        public const byte LOOPBLOCK_TOKEN_POS = 0;

        public const byte REPEATBLOCK_TOKEN_POS = 0;

        public const byte REPEATUNTIL_TOKEN_POS = 1;

        public const byte WHILEDO_TOKEN_POS = 0;

        public const byte WHILEBLOCK_TOKEN_POS = 1;

        public const byte MAINTTABLE_TOKEN_POS = 0;

        public const byte MAINTINDEX_TOKEN_POS = 1;

        public const byte IMPORTTABLE_TOKEN_POS = 0;

        public const byte IMPORTFILE_TOKEN_POS = 1;

        public const byte IMPORTCOLUMNS_TOKEN_POS = 2;

        public const byte IMPORTDELIM_TOKEN_POS = 3;

        public const byte IMPORTQUOTE_TOKEN_POS = 4;

        public const byte IMPORTDATE_TOKEN_POS = 5;

        public const byte IMPORTTIME_TOKEN_POS = 6;

        public const byte IMPORTDECIMAL_TOKEN_POS = 7;

        public const byte IMPORTBOOLEAN_TOKEN_POS = 8;

        public const byte IMPORTHEADERS_TOKEN_POS = 9;

        public const byte IMPORTMAXROWS_TOKEN_POS = 10;

        public const byte SESSIONID_TOKEN_POS = 0;

        public const byte GRANTPRIVILEGES_TOKEN_POS = 0;

        public const byte GRANTOBJECT_TOKEN_POS = 1;

        public const byte GRANTAUTHS_TOKEN_POS = 2;

        public const byte GRANTROLES_TOKEN_POS = 0;

        public const byte GRANTUSERS_TOKEN_POS = 1;

        public const byte BACKUPDB_TOKEN_POS = 0;

        public const byte BACKUPNAME_TOKEN_POS = 1;

        public const byte BACKUPPATH_TOKEN_POS = 2;

        public const byte BACKUPTABLES_TOKEN_POS = 3;

        public const byte BACKUPDESC_TOKEN_POS = 4;

        public const byte BACKUPCOMPRESS_TOKEN_POS = 5;

        public const byte BACKUPCATALOG_TOKEN_POS = 6;

        public const byte BACKUPSPATH_TOKEN_POS = 0;

        public const byte RESTOREDB_TOKEN_POS = 0;

        public const byte RESTORENAME_TOKEN_POS = 1;

        public const byte RESTOREPATH_TOKEN_POS = 2;

        public const byte RESTORETABLES_TOKEN_POS = 3;

        public const byte RESTORECATALOG_TOKEN_POS = 4;

        public const byte MIGRATEMIGRATOR_TOKEN_POS = 0;

        public const byte MIGRATEPARAMS_TOKEN_POS = 1;

        public const byte MIGRATEDATA_TOKEN_POS = 2;

              /// <summary>
              /// Combines the optimization levels of the two operands of an AND. The tests compare
              /// enum values with &lt; and &gt;=, so the result depends on the declared order of
              /// TEDBOptimizeType. A row index scan comes back when one side ranks below
              /// otIndexScan and the other lies from otRowIndexScan up to but not including
              /// otEstimateIndexScan. An index scan comes back only when both sides are
              /// otIndexScan, and any other pair gives a row scan.
              /// </summary>
              public static TEDBOptimizeType EvaluateAndOptimizeTypes ( TEDBOptimizeType LeftLevel, TEDBOptimizeType RightLevel ) {
            TEDBOptimizeType result = default(TEDBOptimizeType);
            result = TEDBOptimizeType.otRowScan;
            if ( ( ( LeftLevel < TEDBOptimizeType.otIndexScan ) && ( RightLevel >= TEDBOptimizeType.otRowIndexScan ) && ( RightLevel < TEDBOptimizeType.otEstimateIndexScan ) ) || ( ( LeftLevel >= TEDBOptimizeType.otRowIndexScan ) && ( LeftLevel < TEDBOptimizeType.otEstimateIndexScan ) && ( RightLevel < TEDBOptimizeType.otIndexScan ) ) ) {
              result = TEDBOptimizeType.otRowIndexScan;
            }
            else if ( LeftLevel == TEDBOptimizeType.otIndexScan && RightLevel == TEDBOptimizeType.otIndexScan ) {
              result = TEDBOptimizeType.otIndexScan;
            }
            return result;
          }

        /// <summary>
        /// Combines the levels of the two operands of an OR, checked in order. Both otIndexScan
        /// gives an index scan and both otRowIndexScan gives a row index scan; otherwise, one side
        /// at otIndexScan with its force flag set lowers the result to a row index scan. For
        /// example, otIndexScan forced on the left with otRowScan on the right gives
        /// otRowIndexScan, and the same pair unforced gives otRowScan. The force flags are not read
        /// when both sides are index scans.
        /// </summary>
        public static TEDBOptimizeType EvaluateOrOptimizeTypes ( TEDBOptimizeType LeftLevel,  bool LeftForceIndexScan, TEDBOptimizeType RightLevel,  bool RightForceIndexScan ) {
            TEDBOptimizeType result = default(TEDBOptimizeType);
            result = TEDBOptimizeType.otRowScan;
            if ( (LeftLevel == TEDBOptimizeType.otIndexScan) && (RightLevel == TEDBOptimizeType.otIndexScan) ) {
              result = TEDBOptimizeType.otIndexScan;
            }
            else if ( (LeftLevel == TEDBOptimizeType.otRowIndexScan) && (RightLevel == TEDBOptimizeType.otRowIndexScan) ) {
              result = TEDBOptimizeType.otRowIndexScan;
            }
            else if ( ( LeftLevel == TEDBOptimizeType.otIndexScan ) && ( LeftForceIndexScan ) ) {
              result = TEDBOptimizeType.otRowIndexScan;
            }
            else if ( ( RightLevel == TEDBOptimizeType.otIndexScan ) && ( RightForceIndexScan ) ) {
              result = TEDBOptimizeType.otRowIndexScan;
            }
            return result;
          }

        /// <summary>
        /// Returns a deep copy of the whole tree, or null for a null root. The copy then goes
        /// through ResetTableRefsForTokens. For each table-ref node in the copy, that walk repoints
        /// SourceToken and TargetToken links in the enclosing query that equal the node's
        /// AssignedToken, so they point at the node itself.
        /// </summary>
        public static TEDBExprToken CopyTokens ( TEDBExprToken Token ) {
            TEDBExprToken result = null;
            if ( Token != null ) {
              result = CopyNextToken(Token);
              ResetTableRefsForTokens(result);
            }
            return result;
          }

        /// <summary>
        /// Copies one node with Assign, then copies its left, right and argument subtrees
        /// recursively in that order. Each child copy's UpperToken is set to the new node, so
        /// upward links inside the copy point at copied parents. Argument slots are copied index by
        /// index up to NumArguments, and an empty slot stays null. Token must not be null:
        /// CopyTokens checks the root, and the child checks cover the rest.
        /// </summary>
        public static TEDBExprToken CopyNextToken ( TEDBExprToken Token ) {
            TEDBExprToken result = default(TEDBExprToken);
            int Index = 0;
            result = new TEDBExprToken();
            result.Assign(Token);
            if ( Token.LeftToken != null ) {
              result.LeftToken = CopyNextToken(Token.LeftToken);
              result.LeftToken.UpperToken = result;
            }
            if ( Token.RightToken != null ) {
              result.RightToken = CopyNextToken(Token.RightToken);
              result.RightToken.UpperToken = result;
            }
            if ( Token.NumArguments > 0 ) {
              for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                if ( Token.ArgumentTokens[Index] != null ) {
                  result.ArgumentTokens[Index] = CopyNextToken(Token.ArgumentTokens[Index]);
                  result.ArgumentTokens[Index].UpperToken = result;
                }
                else {
                  result.ArgumentTokens[Index] = null;
                }
              }
            }
            return result;
          }

        /// <summary>
        /// Starts the table-ref walk with no old or new token, which puts
        /// ResetTableRefsForNextToken in its search mode; a null root is ignored.
        /// </summary>
        public static void ResetTableRefsForTokens ( TEDBExprToken Token ) {
            if ( Token != null ) {
              ResetTableRefsForNextToken(Token, null, null);
            }
          }

        /// <summary>
        /// Works in two modes. With OldToken and NewToken both set, it replaces SourceToken and
        /// TargetToken links equal to OldToken with NewToken. With either one null, it looks for
        /// table-ref nodes and, for each one inside a query, starts a replace walk over that whole
        /// query, from the node's AssignedToken to the node. In both modes it then visits the left,
        /// right and argument children with the same pair. A replace walk therefore reaches every
        /// node under the query and never starts another walk.
        /// </summary>
        public static void ResetTableRefsForNextToken ( TEDBExprToken Token, TEDBExprToken OldToken, TEDBExprToken NewToken ) {
            TEDBExprToken QueryToken = default(TEDBExprToken);
            int Index = 0;
            if ( OldToken != null && NewToken != null ) {
              if ( object.Equals(Token.SourceToken, OldToken) ) {
                Token.SourceToken = NewToken;
              }
              if ( object.Equals(Token.TargetToken, OldToken) ) {
                Token.TargetToken = NewToken;
              }
            }
            else if ( Token.TokenType == TEDBTokenType.ttTABLEREF ) {
              // The query is the nearest ttQUERY ancestor; a table-ref with no such ancestor
              // changes nothing.
              QueryToken = GetParentQueryToken(Token);
              if ( QueryToken != null ) {
                ResetTableRefsForNextToken(QueryToken, Token.AssignedToken, Token);
              }
            }
            if ( Token.LeftToken != null ) {
              ResetTableRefsForNextToken(Token.LeftToken, OldToken, NewToken);
            }
            if ( Token.RightToken != null ) {
              ResetTableRefsForNextToken(Token.RightToken, OldToken, NewToken);
            }
            if ( Token.NumArguments > 0 ) {
              for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                if ( Token.ArgumentTokens[Index] != null ) {
                  ResetTableRefsForNextToken(Token.ArgumentTokens[Index], OldToken, NewToken);
                }
              }
            }
          }

        /// <summary>
        /// Two null trees are equal, and one null with one non-null are not. Two non-null trees go
        /// to CompareNextToken.
        /// </summary>
        public static bool CompareTokens ( TEDBExprToken FirstToken, TEDBExprToken SecondToken ) {
            bool result = false;
            if ( FirstToken != null && SecondToken != null ) {
              result = CompareNextToken(FirstToken, SecondToken);
            }
            else if ( FirstToken == null && SecondToken == null ) {
              result = true;
            }
            return result;
          }

        /// <summary>
        /// Compares the left subtrees, then the right subtrees, then the argument lists, and stops
        /// at the first mismatch. A child present on one side and null on the other is a mismatch,
        /// and so is a different NumArguments. The node itself is checked with Compare(SecondToken,
        /// true) only after its children match; with arguments present, that call is made once per
        /// matching argument pair and the last result is kept. For a + 1 against a + 2, the left
        /// sides match, the right constants fail their own Compare, and the sum nodes are never
        /// compared.
        /// </summary>
        public static bool CompareNextToken ( TEDBExprToken FirstToken, TEDBExprToken SecondToken ) {
            bool result = false;
            int Index = 0;
            if ( FirstToken.LeftToken != null && SecondToken.LeftToken != null ) {
              result = CompareNextToken(FirstToken.LeftToken, SecondToken.LeftToken);
            }
            else if ( FirstToken.LeftToken == null && SecondToken.LeftToken == null ) {
              result = true;
            }
            if ( result ) {
              result = false;
              if ( FirstToken.RightToken != null && SecondToken.RightToken != null ) {
                result = CompareNextToken(FirstToken.RightToken, SecondToken.RightToken);
              }
              else if ( FirstToken.RightToken == null && SecondToken.RightToken == null ) {
                result = true;
              }
              if ( result ) {
                result = false;
                if ( FirstToken.NumArguments == SecondToken.NumArguments ) {
                  if ( FirstToken.NumArguments > 0 ) {
                    for ( Index = 0; Index <= FirstToken.NumArguments - 1; Index++ ) {
                      result = false;
                      if ( FirstToken.ArgumentTokens[Index] != null && SecondToken.ArgumentTokens[Index] != null ) {
                        result = CompareNextToken(FirstToken.ArgumentTokens[Index], SecondToken.ArgumentTokens[Index]);
                      }
                      else if ( FirstToken.ArgumentTokens[Index] == null && SecondToken.ArgumentTokens[Index] == null ) {
                        result = true;
                      }
                      if ( result ) {
                        result = FirstToken.Compare(SecondToken, true);
                      }
                      else {
                        break;
                      }
                    }
                  }
                  else {
                    result = FirstToken.Compare(SecondToken, true);
                  }
                }
              }
            }
            return result;
          }

        /// <summary>
        /// Frees the whole tree from Tokens down. Because the parameter is ref, the caller's
        /// variable receives whatever FreeNextToken leaves in it. A null tree is ignored.
        /// </summary>
        public static void FreeTokens ( ref TEDBExprToken Tokens ) {
            if ( Tokens != null ) {
              FreeNextToken(ref Tokens);
            }
          }

        /// <summary>
        /// Frees the children before the parent, while the parent's links to them can still be
        /// read. The left and right children go through the FLeftToken and FRightToken fields by
        /// ref, so the parent's own fields are updated. An argument is freed through a local copy,
        /// so its slot is set to null by hand afterwards.
        /// </summary>
        public static void FreeNextToken ( ref TEDBExprToken Token ) {
            int Index = 0;
            TEDBExprToken ArgToken = default(TEDBExprToken);
            if ( Token.FLeftToken != null ) {
              FreeNextToken(ref Token.FLeftToken);
            }
            if ( Token.FRightToken != null ) {
              FreeNextToken(ref Token.FRightToken);
            }
            if ( Token.NumArguments > 0 ) {
              for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                ArgToken = Token.ArgumentTokens[Index];
                if ( ArgToken != null ) {
                  FreeNextToken(ref ArgToken);
                  Token.ArgumentTokens[Index] = null;
                }
              }
            }
            {
                                                // FreeAndNil takes an object by ref, so the node
                                                // passes through an object local and the result is
                                                // cast back into Token for the caller.
                                                object LObj = Token;
                                                edbcommon.Units.edbcommon.FreeAndNil(ref LObj);
                                                Token = LObj as TEDBExprToken;
                                            }
          }

        /// <summary>
        /// Returns a plan note only for expressions that reference at least one column. Expressions
        /// without columns, and optimize types other than otRowScan and otIndexScan, give an empty
        /// string. With costs, the %s markers are filled from OptimizeCount and OptimizeCost, so a
        /// row scan with count 120 and cost 4800 reads [Row scan: 120 rows, 4800 bytes estimated
        /// cost].
        /// </summary>
        public static string GetPlanForToken ( TEDBExprToken Token,  bool IncludePlanCosts = false ) {
            string result = "";
            if ( ContainsColumns(Token) ) {
              if ( IncludePlanCosts ) {
                switch (Token.OptimizeType) {
                  case TEDBOptimizeType.otRowScan:
                    result = edbstring.Units.edbstring.FormatString("[Row scan: %s rows, %s bytes estimated cost]", new string[] { edbstring.Units.edbstring.IntToString(Token.OptimizeCount), edbstring.Units.edbstring.IntToString(Token.OptimizeCost) });
                    break;
                  case TEDBOptimizeType.otIndexScan:
                    result = edbstring.Units.edbstring.FormatString("[Index scan: %s keys, %s bytes estimated cost]", new string[] { edbstring.Units.edbstring.IntToString(Token.OptimizeCount), edbstring.Units.edbstring.IntToString(Token.OptimizeCost) });
                    break;
                }
              }
              else {
                switch (Token.OptimizeType) {
                  case TEDBOptimizeType.otRowScan:
                    result = "[Row scan]";
                    break;
                  case TEDBOptimizeType.otIndexScan:
                    result = "[Index scan]";
                    break;
                }
              }
            }
            return result;
          }

        /// <summary>
        /// Appends TOKEN_INDENT once for each value from IndentationLevel down to 0, that is,
        /// level+1 times. Level 0 gives three spaces and level 2 gives nine. Level -1 or lower
        /// gives an empty string, which is how BuildLiteral asks for no indent.
        /// </summary>
        public static string GetIndentationLiteral ( int IndentationLevel ) {
            string result = "";
            int Index = 0;
            for ( Index = IndentationLevel; Index >= 0; Index-- ) {
              result = result + TOKEN_INDENT;
            }
            return result;
          }

        /// <summary>
        /// Each entry of the select list holds its expression in slot 0 and an optional alias in
        /// CorrelationName, which is written after AS in double quotes. Entries marked Hidden add
        /// nothing. Each written entry starts with LineSeparator, after a comma for entries past
        /// index 0. With a one-space separator, columns a and b with b aliased x come out as a
        /// leading space, then a, a comma, a space, and b AS "x".
        /// </summary>
        public static string BuildQueryColumnsLiteral ( TEDBExprToken Token, string LineSeparator ) {
            string result = "";
            int Index = 0;
            for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
              if ( !(Token.ArgumentTokens[Index].Hidden) ) {
                if ( Index > 0 ) {
                  result = result + TOKEN_SEPARATOR + LineSeparator;
                }
                else {
                  result = result + LineSeparator;
                }
                result = result + BuildLiteral(Token.ArgumentTokens[Index].ArgumentTokens[0], LineSeparator);
                if ( !string.IsNullOrEmpty(Token.ArgumentTokens[Index].CorrelationName) ) {
                  result = result + TOKEN_SPACE + "AS" + TOKEN_SPACE + TOKEN_DOUBLEQUOTE + Token.ArgumentTokens[Index].CorrelationName + TOKEN_DOUBLEQUOTE;
                }
              }
            }
            return result;
          }

        /// <summary>
        /// Writes the FROM clause for the FROM list Token, whose UpperToken must be the query. A
        /// table goes into the comma list unless it is the target of an inner, left outer or right
        /// outer join; a cross join target is still listed. Each table that owns joins other than
        /// cross joins then has those joins written after it. Tracing FROM a INNER JOIN b ON a.x =
        /// b.x with a one-space separator: a is not a join target and adds a space and a, its join
        /// adds INNER JOIN b ON a.x = b.x, and b is skipped as an inner join target.
        /// </summary>
        public static string BuildQueryFromLiteral ( TEDBExprToken Token, string LineSeparator,  bool IncludePlan = false,  bool IncludePlanCosts = false ) {
            TEDBExprToken JoinToken = default(TEDBExprToken);
            int JoinIndex = 0;
            int ClauseIndex = 0;
            int Index = 0;
            TEDBExprToken FromToken = null;
            TEDBExprToken JoinsToken = null;
            string result = default(string);
            int I = 0;
            bool WriteTable = false;
            bool JoinsOK = false;
            JoinsOK = false;
            result = LineSeparator + "FROM";
            for ( I = 0; I <= Token.NumArguments - 1; I++ ) {
              // && binds before ||, so the test reads: not the target of an inner, left or right
              // join, or else the target of a cross join. GetParentTableToken is non-null when
              // some FROM table joins to this one with that operator.
              if ( GetParentTableToken(Token.UpperToken, TEDBTokenOperator.toINNERJOIN, Token.ArgumentTokens[I]) == null && GetParentTableToken(Token.UpperToken, TEDBTokenOperator.toLEFTOUTERJOIN, Token.ArgumentTokens[I]) == null && GetParentTableToken(Token.UpperToken, TEDBTokenOperator.toRIGHTOUTERJOIN, Token.ArgumentTokens[I]) == null || GetParentTableToken(Token.UpperToken, TEDBTokenOperator.toCROSSJOIN, Token.ArgumentTokens[I]) != null ) {
                WriteTable = true;
                if ( I > 0 ) {
                  // JoinsOK still holds the previous table's result here. After a table that wrote
                  // join clauses, the next table starts on a new line; otherwise it follows a
                  // comma and a space.
                  if ( ! JoinsOK ) {
                    result = result + TOKEN_SEPARATOR + TOKEN_SPACE;
                  }
                  else {
                    result = result + TOKEN_SEPARATOR + LineSeparator;
                  }
                }
                else {
                  result = result + TOKEN_SPACE;
                }
                result = result + Token.ArgumentTokens[I].GetTokenLiteral(false);
              }
              else {
                WriteTable = false;
              }
              // This first pass only decides whether the table owns any join that is not a cross
              // join. Cross joins are never written as join clauses, since their targets are
              // already listed as plain tables.
              FromToken = Token.ArgumentTokens[I];
              JoinsOK = false;
              JoinsToken = FromToken.ArgumentTokens[TABLE_JOIN_TOKEN_POS];
              for ( JoinIndex = 0; JoinIndex <= JoinsToken.NumArguments - 1; JoinIndex++ ) {
                JoinToken = JoinsToken.ArgumentTokens[JoinIndex];
                if ( JoinToken.TokenType == TEDBTokenType.ttJOIN && JoinToken.TokenOperator != TEDBTokenOperator.toCROSSJOIN ) {
                  JoinsOK = true;
                }
              }
              if ( JoinsOK ) {
                // A table skipped as a join target starts its own joins on a new line, while a
                // written table continues on the same line.
                if ( ! WriteTable ) {
                  result = result + LineSeparator;
                }
                else {
                  result = result + TOKEN_SPACE;
                }
                FromToken = Token.ArgumentTokens[I];
                JoinsToken = FromToken.ArgumentTokens[TABLE_JOIN_TOKEN_POS];
                Index = 0;
                for ( JoinIndex = 0; JoinIndex <= JoinsToken.NumArguments - 1; JoinIndex++ ) {
                  JoinToken = JoinsToken.ArgumentTokens[JoinIndex];
                  if ( JoinToken.TokenType == TEDBTokenType.ttJOIN && JoinToken.TokenOperator != TEDBTokenOperator.toCROSSJOIN ) {
                    // Index counts only the joins written for this table, so the comma and line
                    // break go between join clauses and not before the first one.
                    if ( Index > 0 ) {
                      result = result + TOKEN_SEPARATOR + LineSeparator;
                    }
                    switch (JoinToken.TokenOperator) {
                      case TEDBTokenOperator.toINNERJOIN:
                        result = result + "INNER" + TOKEN_SPACE + "JOIN";
                        break;
                      case TEDBTokenOperator.toLEFTOUTERJOIN:
                        result = result + "LEFT" + TOKEN_SPACE + "OUTER" + TOKEN_SPACE + "JOIN";
                        break;
                      case TEDBTokenOperator.toRIGHTOUTERJOIN:
                        result = result + "RIGHT" + TOKEN_SPACE + "OUTER" + TOKEN_SPACE + "JOIN";
                        break;
                    }
                    // The ON part lists the join's arguments as conditions joined with AND, each
                    // built by BuildLiteral with the plan flags passed on.
                    result = result + TOKEN_SPACE + JoinToken.TargetToken.GetTokenLiteral(false) + TOKEN_SPACE + "ON";
                    for ( ClauseIndex = 0; ClauseIndex <= JoinToken.NumArguments - 1; ClauseIndex++ ) {
                      if ( ClauseIndex > 0 ) {
                        result = result + TOKEN_SPACE + "AND" + TOKEN_SPACE;
                      }
                      else {
                        result = result + TOKEN_SPACE;
                      }
                      result = result + BuildLiteral(JoinToken.ArgumentTokens[ClauseIndex], LineSeparator, IncludePlan, IncludePlanCosts);
                    }
                    Index++;
                  }
                }
              }
            }
            return result;
          }

        /// <summary>
        /// Gathers two kinds of conditions into one WHERE clause. It writes first the conditions
        /// attached to each FROM table, in list order, then the query-level WHERE list. WHERE is
        /// written once, before the first condition of either kind, and every later condition gets
        /// an AND prefix; LastWhereClause records whether anything was written yet. A table
        /// condition c1 and a WHERE list holding c2 give WHERE c1 AND c2 after the separator; with
        /// neither kind present the result is empty.
        /// </summary>
        public static string BuildQueryWhereLiteral ( TEDBExprToken FromToken, TEDBExprToken WhereToken, string LineSeparator,  bool IncludePlan = false,  bool IncludePlanCosts = false ) {
            string result = "";
            int WhereIndex = 0;
            TEDBExprToken WhereClause = default(TEDBExprToken);
            bool LastWhereClause = false;
            int Index = 0;
            TEDBExprToken FromTableToken = default(TEDBExprToken);
            LastWhereClause = false;
            for ( Index = 0; Index <= FromToken.NumArguments - 1; Index++ ) {
              TEDBExprToken TableToken = FromToken.ArgumentTokens[Index];
              FromTableToken = TableToken.ArgumentTokens[TABLE_WHERE_TOKEN_POS];
              if ( ! LastWhereClause && FromTableToken.NumArguments > 0 ) {
                result = result + LineSeparator + "WHERE" + TOKEN_SPACE;
              }
              for ( WhereIndex = 0; WhereIndex <= FromTableToken.NumArguments - 1; WhereIndex++ ) {
                if ( LastWhereClause || WhereIndex > 0 ) {
                  result = result + TOKEN_SPACE + "AND" + TOKEN_SPACE;
                }
                result = result + BuildLiteral(FromTableToken.ArgumentTokens[WhereIndex], LineSeparator, IncludePlan, IncludePlanCosts);
                LastWhereClause = true;
              }
            }
            // A null WhereToken is allowed here, while the FROM list must exist and every table in
            // it must have its condition slot.
            if ( WhereToken != null && WhereToken.NumArguments > 0 ) {
              if ( ! LastWhereClause ) {
                result = result + LineSeparator + "WHERE" + TOKEN_SPACE;
              }
              for ( WhereIndex = 0; WhereIndex <= WhereToken.NumArguments - 1; WhereIndex++ ) {
                WhereClause = WhereToken.ArgumentTokens[WhereIndex];
                if ( LastWhereClause || WhereIndex > 0 ) {
                  result = result + TOKEN_SPACE + "AND" + TOKEN_SPACE;
                }
                result = result + BuildLiteral(WhereClause, LineSeparator, IncludePlan, IncludePlanCosts);
                LastWhereClause = true;
              }
            }
            return result;
          }

        /// <summary>
        /// Returns null, not an empty string, for a null or empty list; C# string + treats null as
        /// empty, so BuildQueryLiteral's concatenation is unaffected. Each item keeps its
        /// expression in slot 0. Each argument of the item, slot 0 included, adds COLLATE with the
        /// name from its own slot 0, ASC, or DESC when its operator is one of those three.
        /// </summary>
        public static string BuildQueryGroupLiteral ( TEDBExprToken Token, string LineSeparator ) {
            string result = default(string);
            TEDBExprToken GroupToken = default(TEDBExprToken);
            int GroupTokenIndex = 0;
            int Index = 0;
            if ( Token != null && Token.NumArguments > 0 ) {
              result = LineSeparator + "GROUP" + TOKEN_SPACE + "BY" + TOKEN_SPACE;
              for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                if ( Index > 0 ) {
                  result = result + TOKEN_SEPARATOR + TOKEN_SPACE;
                }
                result = result + BuildLiteral(Token.ArgumentTokens[Index].ArgumentTokens[0], LineSeparator);
                GroupToken = Token.ArgumentTokens[Index];
                for ( GroupTokenIndex = 0; GroupTokenIndex <= GroupToken.NumArguments - 1; GroupTokenIndex++ ) {
                  switch (GroupToken.ArgumentTokens[GroupTokenIndex].TokenOperator) {
                    case TEDBTokenOperator.toCOLLATE:
                      result = result + TOKEN_SPACE + "COLLATE" + TOKEN_SPACE + GroupToken.ArgumentTokens[GroupTokenIndex].ArgumentTokens[0].GetTokenLiteral(false);
                      break;
                    case TEDBTokenOperator.toASC:
                      result = result + TOKEN_SPACE + "ASC";
                      break;
                    case TEDBTokenOperator.toDESC:
                      result = result + TOKEN_SPACE + "DESC";
                      break;
                  }
                }
              }
            }
            return result;
          }

        /// <summary>
        /// HAVING holds one expression rather than a list, so it is built whole. A null token gives
        /// null, which concatenates as nothing.
        /// </summary>
        public static string BuildQueryHavingLiteral ( TEDBExprToken Token, string LineSeparator ) {
            string result = default(string);
            if ( Token != null ) {
              result = LineSeparator + "HAVING" + TOKEN_SPACE + BuildLiteral(Token, LineSeparator);
            }
            return result;
          }

        /// <summary>
        /// Same shape as the GROUP BY builder: items are separated by a comma and a space, and each
        /// expression from slot 0 is followed by any COLLATE, ASC or DESC modifiers found among the
        /// item's arguments.
        /// </summary>
        public static string BuildQueryOrderLiteral ( TEDBExprToken Token, string LineSeparator ) {
            string result = default(string);
            TEDBExprToken OrderToken = default(TEDBExprToken);
            int OrderTokenIndex = 0;
            int Index = 0;
            if ( Token != null && Token.NumArguments > 0 ) {
              result = LineSeparator + "ORDER" + TOKEN_SPACE + "BY" + TOKEN_SPACE;
              for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                if ( Index > 0 ) {
                  result = result + TOKEN_SEPARATOR + TOKEN_SPACE;
                }
                result = result + BuildLiteral(Token.ArgumentTokens[Index].ArgumentTokens[0], LineSeparator);
                OrderToken = Token.ArgumentTokens[Index];
                for ( OrderTokenIndex = 0; OrderTokenIndex <= OrderToken.NumArguments - 1; OrderTokenIndex++ ) {
                  switch (OrderToken.ArgumentTokens[OrderTokenIndex].TokenOperator) {
                    case TEDBTokenOperator.toCOLLATE:
                      result = result + TOKEN_SPACE + "COLLATE" + TOKEN_SPACE + OrderToken.ArgumentTokens[OrderTokenIndex].ArgumentTokens[0].GetTokenLiteral(false);
                      break;
                    case TEDBTokenOperator.toASC:
                      result = result + TOKEN_SPACE + "ASC";
                      break;
                    case TEDBTokenOperator.toDESC:
                      result = result + TOKEN_SPACE + "DESC";
                      break;
                  }
                }
              }
            }
            return result;
          }

        /// <summary>
        /// Writes one line for each extension slot from 10 to the end of the query's arguments;
        /// operators other than the three handled here add nothing. RANGE writes its first argument
        /// and adds TO with the second only when slot 1 is not null. Arguments 1 and 10 give RANGE
        /// 1 TO 10, and a lone 1 gives RANGE 1.
        /// </summary>
        public static string BuildQueryExtensionsLiteral ( TEDBExprToken Token, string LineSeparator ) {
            string result = "";
            TEDBExprToken ExtensionToken = default(TEDBExprToken);
            int Index = 0;
            for ( Index = 10; Index <= Token.NumArguments - 1; Index++ ) {
              ExtensionToken = Token.ArgumentTokens[Index];
              switch (ExtensionToken.TokenOperator) {
                case TEDBTokenOperator.toNOJOINOPTIMIZE:
                  result = result + LineSeparator + "NOJOINOPTIMIZE";
                  break;
                case TEDBTokenOperator.toJOINOPTIMIZECOSTS:
                  result = result + LineSeparator + "JOINOPTIMIZECOSTS";
                  break;
                case TEDBTokenOperator.toRANGE:
                  result = result + LineSeparator + "RANGE" + TOKEN_SPACE + ExtensionToken.ArgumentTokens[0].GetTokenLiteral(false);
                  if ( ExtensionToken.ArgumentTokens[1] != null ) {
                    result = result + TOKEN_SPACE + "TO" + TOKEN_SPACE + ExtensionToken.ArgumentTokens[1].GetTokenLiteral(false);
                  }
                  break;
              }
            }
            return result;
          }

        /// <summary>
        /// Rebuilds a SELECT in this order: merge keyword, optional opening parenthesis, SELECT ALL
        /// or DISTINCT, columns, FROM, WHERE, GROUP BY, HAVING, the merged query, ORDER BY,
        /// extensions and closing parenthesis. The merged query is written before ORDER BY, so in
        /// the text ORDER BY follows the whole combined set. NoLineBreaks defaults to true, so
        /// multi-line output needs an explicit false on a query that is neither correlated nor
        /// uncorrelated.
        /// </summary>
        public static string BuildQueryLiteral ( TEDBExprToken Token, int IndentationLevel,  bool IncludePlan = false,  bool IncludePlanCosts = false,  bool NoLineBreaks = true ) {
            string result = "";
            // The separator starts as a carriage return, a line feed and level+1 indentation
            // steps.
            string LineSeparator = "\r\n" + GetIndentationLiteral(IndentationLevel);
            TEDBExprToken FromToken = null;
            // This query's own merge type comes first. A query stored in another query's merge
            // slot is printed after that query and needs its UNION, EXCEPT or INTERSECT keyword in
            // front. Any other merge operator gives no prefix.
            switch (Token.ArgumentTokens[MERGETYPE_TOKEN_POS].TokenOperator) {
              case TEDBTokenOperator.toUNION:
                result = "UNION" + LineSeparator;
                break;
              case TEDBTokenOperator.toUNIONALL:
                result = "UNION" + TOKEN_SPACE + "ALL" + LineSeparator;
                break;
              case TEDBTokenOperator.toEXCEPT:
                result = "EXCEPT" + LineSeparator;
                break;
              case TEDBTokenOperator.toEXCEPTALL:
                result = "EXCEPT" + TOKEN_SPACE + "ALL" + LineSeparator;
                break;
              case TEDBTokenOperator.toINTERSECT:
                result = "INTERSECT" + LineSeparator;
                break;
              case TEDBTokenOperator.toINTERSECTALL:
                result = "INTERSECT" + TOKEN_SPACE + "ALL" + LineSeparator;
                break;
              default:
                result = "";
                break;
            }
            if ( Token.Parentheses ) {
              result = result + TOKEN_LEFTPAREN;
            }
            // The separator narrows to a single space only after the merge prefix has been
            // written, so the prefix always ends in a line break and indentation, even in a
            // one-line query. Subqueries marked correlated or uncorrelated are always written on
            // one line.
            switch (Token.TokenOperator) {
              case TEDBTokenOperator.toCORRELATED:
              case TEDBTokenOperator.toUNCORRELATED:
                LineSeparator = TOKEN_SPACE.ToString();
                break;
              default:
                if ( NoLineBreaks ) {
                  LineSeparator = TOKEN_SPACE.ToString();
                }
                break;
            }
            FromToken = Token.ArgumentTokens[SELECT_TOKEN_POS];
            // DISTINCT is read from the select list token's operator; any other operator is
            // written as SELECT ALL.
            if ( FromToken.TokenOperator == TEDBTokenOperator.toDISTINCT ) {
              result = result + "SELECT" + TOKEN_SPACE + "DISTINCT";
            }
            else {
              result = result + "SELECT" + TOKEN_SPACE + "ALL";
            }
            result = result + BuildQueryColumnsLiteral(Token.ArgumentTokens[SELECT_TOKEN_POS], LineSeparator);
            result = result + BuildQueryFromLiteral(Token.ArgumentTokens[FROM_TOKEN_POS], LineSeparator, IncludePlan, IncludePlanCosts);
            result = result + BuildQueryWhereLiteral(Token.ArgumentTokens[FROM_TOKEN_POS], Token.ArgumentTokens[WHERE_TOKEN_POS], LineSeparator, IncludePlan, IncludePlanCosts);
            result = result + BuildQueryGroupLiteral(Token.ArgumentTokens[GROUPBY_TOKEN_POS], LineSeparator);
            result = result + BuildQueryHavingLiteral(Token.ArgumentTokens[HAVING_TOKEN_POS], LineSeparator);
            if ( Token.ArgumentTokens[MERGE_TOKEN_POS] != null ) {
              // The merged query is built with the same indentation and flags. The recursion
              // follows the merge slot down the chain of merged queries.
              result = result + LineSeparator + BuildQueryLiteral(Token.ArgumentTokens[MERGE_TOKEN_POS], IndentationLevel, IncludePlan, IncludePlanCosts, NoLineBreaks);
            }
            result = result + BuildQueryOrderLiteral(Token.ArgumentTokens[ORDERBY_TOKEN_POS], LineSeparator);
            result = result + BuildQueryExtensionsLiteral(Token, LineSeparator);
            if ( Token.Parentheses ) {
              result = result + TOKEN_RIGHTPAREN;
            }
            return result;
          }

        /// <summary>
        /// The statement's query in slot 0 supplies the target table, taken from the first entry of
        /// its FROM list. It also supplies the assignment list in its select slot, where each entry
        /// has the column in LeftToken and the value in RightToken. Without a query in
        /// SETQUERY_TOKEN_POS, the values come from those RightTokens; with one, that query is
        /// written instead, with line breaks allowed. Columns a and b set to 1 and 2 on table t,
        /// with a one-space separator, give a leading space and then INSERT INTO t (a, b) VALUES
        /// (1, 2).
        /// </summary>
        public static string BuildInsertLiteral ( TEDBExprToken Token, int IndentationLevel, string LineSeparator,  bool IncludePlan = false,  bool IncludePlanCosts = false ) {
            int Index = 0;
            TEDBExprToken StatementToken = default(TEDBExprToken);
            TEDBExprToken FieldsToken = default(TEDBExprToken);
            TEDBExprToken FieldToken = default(TEDBExprToken);
            string result = default(string);
            StatementToken = Token.ArgumentTokens[INSERTQUERY_TOKEN_POS];
            result = LineSeparator + "INSERT" + TOKEN_SPACE + "INTO" + TOKEN_SPACE + StatementToken.ArgumentTokens[FROM_TOKEN_POS].ArgumentTokens[0].GetTokenLiteral(false);
            FieldsToken = StatementToken.ArgumentTokens[SELECT_TOKEN_POS];
            result = result + LineSeparator + TOKEN_LEFTPAREN;
            for ( Index = 0; Index <= FieldsToken.NumArguments - 1; Index++ ) {
              if ( Index > 0 ) {
                result = result + TOKEN_SEPARATOR + TOKEN_SPACE;
              }
              FieldToken = FieldsToken.ArgumentTokens[Index];
              result = result + FieldToken.LeftToken.GetTokenLiteral(false);
            }
            result = result + TOKEN_RIGHTPAREN;
            if ( StatementToken.ArgumentTokens[SETQUERY_TOKEN_POS] == null ) {
              FieldsToken = StatementToken.ArgumentTokens[SELECT_TOKEN_POS];
              result = result + LineSeparator + "VALUES" + TOKEN_SPACE + TOKEN_LEFTPAREN;
              for ( Index = 0; Index <= FieldsToken.NumArguments - 1; Index++ ) {
                if ( Index > 0 ) {
                  result = result + TOKEN_SEPARATOR + TOKEN_SPACE;
                }
                FieldToken = FieldsToken.ArgumentTokens[Index];
                result = result + BuildLiteral(FieldToken.RightToken, LineSeparator);
              }
              result = result + TOKEN_RIGHTPAREN;
            }
            else {
              result = result + LineSeparator + BuildQueryLiteral(StatementToken.ArgumentTokens[SETQUERY_TOKEN_POS], IndentationLevel, IncludePlan, IncludePlanCosts, false);
            }
            return result;
          }

        /// <summary>
        /// Writes the table from the first FROM entry, then each assignment as column = expression,
        /// separated by a comma and LineSeparator. The WHERE builder, which also gathers the
        /// conditions attached to the table, runs only when the statement's WHERE slot is not null.
        /// </summary>
        public static string BuildUpdateLiteral ( TEDBExprToken Token, int IndentationLevel, string LineSeparator,  bool IncludePlan = false,  bool IncludePlanCosts = false ) {
            int Index = 0;
            TEDBExprToken StatementToken = default(TEDBExprToken);
            TEDBExprToken FieldsToken = default(TEDBExprToken);
            TEDBExprToken FieldToken = default(TEDBExprToken);
            string result = default(string);
            StatementToken = Token.ArgumentTokens[UPDATEQUERY_TOKEN_POS];
            result = LineSeparator + "UPDATE" + TOKEN_SPACE + StatementToken.ArgumentTokens[FROM_TOKEN_POS].ArgumentTokens[0].GetTokenLiteral(false) + LineSeparator + "SET" + TOKEN_SPACE;
            FieldsToken = StatementToken.ArgumentTokens[SELECT_TOKEN_POS];
            for ( Index = 0; Index <= FieldsToken.NumArguments - 1; Index++ ) {
              if ( Index > 0 ) {
                result = result + TOKEN_SEPARATOR + LineSeparator;
              }
              FieldToken = FieldsToken.ArgumentTokens[Index];
              result = result + FieldToken.LeftToken.GetTokenLiteral(false) + TOKEN_SPACE + TOKEN_EQUAL + TOKEN_SPACE + BuildLiteral(FieldToken.RightToken, LineSeparator);
            }
            if ( StatementToken.ArgumentTokens[WHERE_TOKEN_POS] != null ) {
              result = result + BuildQueryWhereLiteral(StatementToken.ArgumentTokens[FROM_TOKEN_POS], StatementToken.ArgumentTokens[WHERE_TOKEN_POS], LineSeparator);
            }
            return result;
          }

        /// <summary>
        /// Writes DELETE FROM with the first table of the statement query's FROM list. When the
        /// WHERE slot is set, it adds the same combined WHERE text used by SELECT and UPDATE.
        /// </summary>
        public static string BuildDeleteLiteral ( TEDBExprToken Token, int IndentationLevel, string LineSeparator,  bool IncludePlan = false,  bool IncludePlanCosts = false ) {
            TEDBExprToken StatementToken = Token.ArgumentTokens[DELETEQUERY_TOKEN_POS];
            string result = LineSeparator + "DELETE" + TOKEN_SPACE + "FROM" + TOKEN_SPACE + StatementToken.ArgumentTokens[FROM_TOKEN_POS].ArgumentTokens[0].GetTokenLiteral(false);
            if ( StatementToken.ArgumentTokens[WHERE_TOKEN_POS] != null ) {
              result = result + BuildQueryWhereLiteral(StatementToken.ArgumentTokens[FROM_TOKEN_POS], StatementToken.ArgumentTokens[WHERE_TOKEN_POS], LineSeparator);
            }
            return result;
          }

        /// <summary>
        /// Dispatches a dynamic statement token by operator to the INSERT, UPDATE or DELETE
        /// builder. A null token, a token of another type, or another operator gives an empty
        /// string. The separator here always starts with a line break, so each such statement
        /// begins on a new line indented by level+1 steps.
        /// </summary>
        public static string BuildStatementLiteral ( TEDBExprToken Token, int IndentationLevel,  bool IncludePlan = false,  bool IncludePlanCosts = false ) {
            string result = default(string);
            string LineSeparator = "\r\n" + GetIndentationLiteral(IndentationLevel);
            if ( Token != null ) {
              if ( Token.TokenType == TEDBTokenType.ttDYNSTATEMENT ) {
                switch (Token.TokenOperator) {
                  case TEDBTokenOperator.toINSERT:
                    result = BuildInsertLiteral(Token, IndentationLevel, LineSeparator, IncludePlan, IncludePlanCosts);
                    break;
                  case TEDBTokenOperator.toUPDATE:
                    result = BuildUpdateLiteral(Token, IndentationLevel, LineSeparator, IncludePlan, IncludePlanCosts);
                    break;
                  case TEDBTokenOperator.toDELETE:
                    result = BuildDeleteLiteral(Token, IndentationLevel, LineSeparator, IncludePlan, IncludePlanCosts);
                    break;
                  default:
                    result = "";
                    break;
                }
              }
              else {
                result = "";
              }
            }
            else {
              result = "";
            }
            return result;
          }

        /// <summary>
        /// Starts from the SQL type text for the token's type, subtype, length and scale, then adds
        /// COLLATE with slot 1 when that slot is set. &amp;&amp; binds before ||, so the collation
        /// test covers DataType 1 with any subtype, and DataType 3 only with SubType 150.
        /// </summary>
        public static string BuildDataTypeLiteral ( TEDBExprToken Token ) {
            string result = edbtypefunc.Units.edbtypefunc.DataTypeToSQLString(Token.DataType, Token.SubType, Token.Length, Token.Scale);
            if ( Token.DataType == 1 || Token.DataType == 3 && Token.SubType == 150 ) {
              if ( Token.ArgumentTokens[DATACOLLATE_TOKEN_POS] != null ) {
                result = result + TOKEN_SPACE + "COLLATE" + TOKEN_SPACE + Token.ArgumentTokens[DATACOLLATE_TOKEN_POS].GetTokenLiteral(false);
              }
            }
            return result;
          }

        /// <summary>
        /// BuildLiteral calls this after a toSUBINTERVAL expression to append the type text built
        /// from the token's DataType and SubType.
        /// </summary>
        internal static string BuildIntervalTypeLiteral ( TEDBExprToken Token ) {
            string result = edbtypefunc.Units.edbtypefunc.IntervalTypeToSQLString(Token.DataType, Token.SubType);
            return result;
          }

        /// <summary>
        /// Rebuilds SQL text for any expression node by recursing through its children; a null
        /// token gives an empty string. Parentheses recorded on the node wrap everything except
        /// queries, whose builder adds its own. IncludePlan appends GetPlanForToken notes after
        /// comparisons and extended predicates, and IncludePlanCosts adds counts and costs to those
        /// notes. IncludeParameters reaches GetTokenLiteral only in the default branch.
        /// </summary>
        public static string BuildLiteral ( TEDBExprToken Token,  string LineSeparator = "",  bool IncludePlan = false,  bool IncludePlanCosts = false,  bool IncludeParameters = false ) {
            string result = "";
            int Index = 0;
            if ( Token != null ) {
              if ( Token.Parentheses && Token.TokenType != TEDBTokenType.ttQUERY ) {
                result = TOKEN_LEFTPAREN.ToString();
              }
              switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                  switch (Token.TokenOperator) {
                    case TEDBTokenOperator.toAND:
                    case TEDBTokenOperator.toOR:
                      // With the plan flag set, both sides get it, so each nested comparison
                      // carries its own note; AND and OR get no note of their own.
                      if ( IncludePlan ) {
                        result = result + BuildLiteral(Token.LeftToken, LineSeparator, true, IncludePlanCosts, IncludeParameters) + TOKEN_SPACE + Token.GetTokenLiteral(false) + TOKEN_SPACE + BuildLiteral(Token.RightToken, LineSeparator, true, IncludePlanCosts, IncludeParameters);
                      }
                      else {
                        // With IncludePlan false, both operands are built without plan notes but
                        // keep IncludeParameters.
                        result = result + BuildLiteral(Token.LeftToken, LineSeparator,  false,  false,  IncludeParameters) + TOKEN_SPACE + Token.GetTokenLiteral(false) + TOKEN_SPACE + BuildLiteral(Token.RightToken, LineSeparator,  false,  false,  IncludeParameters);
                      }
                      break;
                    default:
                      switch (Token.TokenOperator) {
                        case TEDBTokenOperator.toEQ:
                        case TEDBTokenOperator.toNE:
                        case TEDBTokenOperator.toGT:
                        case TEDBTokenOperator.toGE:
                        case TEDBTokenOperator.toLT:
                        case TEDBTokenOperator.toLE:
                          result = result + BuildLiteral(Token.LeftToken, LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters) + TOKEN_SPACE + Token.GetTokenLiteral(false) + TOKEN_SPACE + BuildLiteral(Token.RightToken, LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                          // A non-zero PartialLength adds a note of how many characters take part
                          // in the match, for example [Partial length match on 3 char(s)] for 3.
                          // This note is written even without IncludePlan.
                          if ( Token.PartialLength != 0 ) {
                            result = result + TOKEN_SPACE + edbstring.Units.edbstring.FormatString("[Partial length match on %s char(s)]", new string[] { edbstring.Units.edbstring.IntToString(Token.PartialLength) });
                          }
                          if ( IncludePlan ) {
                            result = result + TOKEN_SPACE + GetPlanForToken(Token, IncludePlanCosts);
                          }
                          break;
                        default:
                          result = result + BuildLiteral(Token.LeftToken, LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters) + TOKEN_SPACE + Token.GetTokenLiteral(false) + TOKEN_SPACE + BuildLiteral(Token.RightToken, LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                          // A toSUBINTERVAL expression is followed by its type text from
                          // BuildIntervalTypeLiteral.
                          if ( Token.TokenOperator == TEDBTokenOperator.toSUBINTERVAL ) {
                            result = result + TOKEN_SPACE + BuildIntervalTypeLiteral(Token);
                          }
                          break;
                      }
                      break;
                  }
                  break;
                case TEDBTokenType.ttEXTBINARY:
                  // Extended predicates write argument 0, then the operator literal, then the
                  // remaining arguments in each operator's own layout; argument 0 is built without
                  // the plan or parameter flags. Operators not listed below write only those first
                  // two parts, plus the plan note when asked.
                  result = result + BuildLiteral(Token.ArgumentTokens[0], LineSeparator) + TOKEN_SPACE + Token.GetTokenLiteral(false);
                  switch (Token.TokenOperator) {
                    case TEDBTokenOperator.toLIKE:
                    case TEDBTokenOperator.toNOTLIKE:
                      // LIKE and NOT LIKE write every further argument after a space.
                      for ( Index = 1; Index <= Token.NumArguments - 1; Index++ ) {
                        result = result + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[Index], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                      }
                      break;
                    case TEDBTokenOperator.toBETWEEN:
                    case TEDBTokenOperator.toNOTBETWEEN:
                      // BETWEEN writes argument 1 and joins each later argument with AND.
                      // Arguments x, 1 and 5 give x, the operator literal, then 1 AND 5.
                      result = result + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[1], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                      for ( Index = 2; Index <= Token.NumArguments - 1; Index++ ) {
                        result = result + TOKEN_SPACE + "AND" + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[Index], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                      }
                      break;
                    case TEDBTokenOperator.toIN:
                    case TEDBTokenOperator.toNOTIN:
                      // IN and NOT IN put arguments 1 onward in parentheses, separated by a comma
                      // and a space. Arguments x, 1, 2 and 3 give x, the operator literal, then
                      // (1, 2, 3).
                      result = result + TOKEN_SPACE + TOKEN_LEFTPAREN + BuildLiteral(Token.ArgumentTokens[1], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                      for ( Index = 2; Index <= Token.NumArguments - 1; Index++ ) {
                        result = result + TOKEN_SEPARATOR + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[Index], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                      }
                      result = result + TOKEN_RIGHTPAREN;
                      break;
                    case TEDBTokenOperator.toCONTAINS:
                    case TEDBTokenOperator.toNOTCONTAINS:
                      result = result + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[1], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                      break;
                  }
                  if ( IncludePlan ) {
                    result = result + TOKEN_SPACE + GetPlanForToken(Token, IncludePlanCosts);
                  }
                  break;
                case TEDBTokenType.ttFUNCREF:
                  // A function call starts with the function's literal. EXISTS and the CASE form
                  // (toICASE) get a space after it, and every function except that CASE form gets
                  // parentheses.
                  result = result + Token.GetTokenLiteral(false);
                  switch (Token.TokenOperator) {
                    case TEDBTokenOperator.toEXISTS:
                    case TEDBTokenOperator.toICASE:
                      result = result + TOKEN_SPACE;
                      break;
                  }
                  if ( Token.TokenOperator != TEDBTokenOperator.toICASE ) {
                    result = result + TOKEN_LEFTPAREN;
                  }
                  switch (Token.TokenOperator) {
                    case TEDBTokenOperator.toAVG:
                    case TEDBTokenOperator.toCOUNT:
                    case TEDBTokenOperator.toMAX:
                    case TEDBTokenOperator.toMIN:
                    case TEDBTokenOperator.toRUNSUM:
                    case TEDBTokenOperator.toSTDDEV:
                    case TEDBTokenOperator.toSUM:
                    case TEDBTokenOperator.toSUMSQUARE:
                      // Aggregates print only argument 0, whatever else the token holds.
                      result = result + BuildLiteral(Token.ArgumentTokens[0], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                      break;
                    case TEDBTokenOperator.toCAST:
                      // CAST writes its expression, a comma and the target type taken from the
                      // data type token in argument 1.
                      result = result + BuildLiteral(Token.ArgumentTokens[0], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters) + TOKEN_SEPARATOR + TOKEN_SPACE + BuildDataTypeLiteral(Token.ArgumentTokens[1]);
                      break;
                    case TEDBTokenOperator.toTRIMLEADING:
                    case TEDBTokenOperator.toTRIMTRAILING:
                    case TEDBTokenOperator.toTRIMBOTH:
                      // TRIM variants write their mode word, then argument 0 and argument 1
                      // separated by a comma, built without the plan flags.
                      switch (Token.TokenOperator) {
                        case TEDBTokenOperator.toTRIMLEADING:
                          result = result + "LEADING";
                          break;
                        case TEDBTokenOperator.toTRIMTRAILING:
                          result = result + "TRAILING";
                          break;
                        case TEDBTokenOperator.toTRIMBOTH:
                          result = result + "BOTH";
                          break;
                      }
                      result = result + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[0], LineSeparator) + TOKEN_SEPARATOR + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[1], LineSeparator);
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
                      // EXTRACT variants write the part name, then a comma and argument 1;
                      // argument 0 is not written.
                      switch (Token.TokenOperator) {
                        case TEDBTokenOperator.toEXTRACTYEAR:
                          result = result + "YEAR";
                          break;
                        case TEDBTokenOperator.toEXTRACTMONTH:
                          result = result + "MONTH";
                          break;
                        case TEDBTokenOperator.toEXTRACTWEEK:
                          result = result + "WEEK";
                          break;
                        case TEDBTokenOperator.toEXTRACTDAY:
                          result = result + "DAY";
                          break;
                        case TEDBTokenOperator.toEXTRACTDAYOFWEEK:
                          result = result + "DAYOFWEEK";
                          break;
                        case TEDBTokenOperator.toEXTRACTDAYOFYEAR:
                          result = result + "DAYOFYEAR";
                          break;
                        case TEDBTokenOperator.toEXTRACTHOUR:
                          result = result + "HOUR";
                          break;
                        case TEDBTokenOperator.toEXTRACTMINUTE:
                          result = result + "MINUTE";
                          break;
                        case TEDBTokenOperator.toEXTRACTSECOND:
                          result = result + "SECOND";
                          break;
                        case TEDBTokenOperator.toEXTRACTMSECOND:
                          result = result + "MSECOND";
                          break;
                      }
                      result = result + TOKEN_SEPARATOR + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[1], LineSeparator);
                      break;
                    case TEDBTokenOperator.toICASE:
                      // The CASE form keeps its conditions as the arguments of slot 0 and the
                      // results at the same indexes in slot 1; a condition whose operator is
                      // toDEFAULT becomes ELSE. Each branch ends with LineSeparator, and END is
                      // preceded by one more. With a one-space separator, one WHEN and one ELSE
                      // branch give the literal, WHEN c THEN r, ELSE e, then two spaces and END.
                      result = result + LineSeparator;
                      for ( Index = 0; Index <= Token.ArgumentTokens[0].NumArguments - 1; Index++ ) {
                        if ( Token.ArgumentTokens[0].ArgumentTokens[Index].TokenOperator != TEDBTokenOperator.toDEFAULT ) {
                          result = result + "WHEN" + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[0].ArgumentTokens[Index], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters) + TOKEN_SPACE + "THEN" + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[1].ArgumentTokens[Index], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters) + LineSeparator;
                        }
                        else {
                          result = result + "ELSE" + TOKEN_SPACE + BuildLiteral(Token.ArgumentTokens[1].ArgumentTokens[Index], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters) + LineSeparator;
                        }
                      }
                      result = result + LineSeparator + "END";
                      break;
                    default:
                      // Other functions list all their arguments, separated by a comma and a
                      // space.
                      for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                        if ( Index > 0 ) {
                          result = result + TOKEN_SEPARATOR + TOKEN_SPACE;
                        }
                        result = result + BuildLiteral(Token.ArgumentTokens[Index], LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                      }
                      break;
                  }
                  if ( Token.TokenOperator != TEDBTokenOperator.toICASE ) {
                    result = result + TOKEN_RIGHTPAREN;
                  }
                  break;
                case TEDBTokenType.ttQUERY:
                  // Subqueries are built with indentation level -1, which GetIndentationLiteral
                  // turns into no indent, and with line breaks off by default.
                  result = result + BuildQueryLiteral(Token,  -1, IncludePlan, IncludePlanCosts);
                  break;
                case TEDBTokenType.ttUNARY:
                  // Unary nodes write the operator literal, a space and the operand in LeftToken.
                  result = result + Token.GetTokenLiteral(false) + TOKEN_SPACE + BuildLiteral(Token.LeftToken, LineSeparator, IncludePlan, IncludePlanCosts, IncludeParameters);
                  break;
                default:
                  // Node types without a case above write their own literal. This is the only call
                  // that passes IncludeParameters on to GetTokenLiteral.
                  result = result + Token.GetTokenLiteral(IncludeParameters);
                  break;
              }
              if ( Token.Parentheses && Token.TokenType != TEDBTokenType.ttQUERY ) {
                result = result + TOKEN_RIGHTPAREN;
              }
            }
            return result;
          }

        /// <summary>
        /// Mirrors a comparison so it keeps its meaning once its operands are swapped. Since a &gt;
        /// b equals b &lt; a, GT and LT trade places, as do GE and LE, while EQ and NE stay. Other
        /// operators are left alone. The operands are not swapped here; ReverseBinaryTokenOperator
        /// does both steps.
        /// </summary>
        public static void ReverseBinaryOperator ( TEDBExprToken Token ) {
            switch (Token.TokenOperator) {
              case TEDBTokenOperator.toEQ:
                Token.TokenOperator = TEDBTokenOperator.toEQ;
                break;
              case TEDBTokenOperator.toNE:
                Token.TokenOperator = TEDBTokenOperator.toNE;
                break;
              case TEDBTokenOperator.toGT:
                Token.TokenOperator = TEDBTokenOperator.toLT;
                break;
              case TEDBTokenOperator.toGE:
                Token.TokenOperator = TEDBTokenOperator.toLE;
                break;
              case TEDBTokenOperator.toLT:
                Token.TokenOperator = TEDBTokenOperator.toGT;
                break;
              case TEDBTokenOperator.toLE:
                Token.TokenOperator = TEDBTokenOperator.toGE;
                break;
            }
          }

        /// <summary>
        /// Swaps the two operands of one node. Both stay under the same parent, so their UpperToken
        /// links need no change.
        /// </summary>
        public static void ReverseBinaryTokens ( TEDBExprToken Token ) {
            TEDBExprToken TmpToken = default(TEDBExprToken);
            TmpToken = Token.RightToken;
            Token.RightToken = Token.LeftToken;
            Token.LeftToken = TmpToken;
          }

        /// <summary>
        /// Turns a &lt; 5 into 5 &gt; a: the operator is mirrored and then the operands are
        /// swapped, giving an equal expression with the sides exchanged.
        /// </summary>
        public static void ReverseBinaryTokenOperator ( TEDBExprToken Token ) {
            ReverseBinaryOperator(Token);
            ReverseBinaryTokens(Token);
          }

        /// <summary>
        /// Replaces an operator with its logical negation: = becomes &lt;&gt;, &gt; becomes &lt;=,
        /// &lt; becomes &gt;=, and AND and OR trade places. The operands are not touched, and other
        /// operators stay as they are.
        /// </summary>
        public static void FlipBinaryOperator ( TEDBExprToken Token ) {
            switch (Token.TokenOperator) {
              case TEDBTokenOperator.toOR:
                Token.TokenOperator = TEDBTokenOperator.toAND;
                break;
              case TEDBTokenOperator.toAND:
                Token.TokenOperator = TEDBTokenOperator.toOR;
                break;
              case TEDBTokenOperator.toEQ:
                Token.TokenOperator = TEDBTokenOperator.toNE;
                break;
              case TEDBTokenOperator.toNE:
                Token.TokenOperator = TEDBTokenOperator.toEQ;
                break;
              case TEDBTokenOperator.toGT:
                Token.TokenOperator = TEDBTokenOperator.toLE;
                break;
              case TEDBTokenOperator.toGE:
                Token.TokenOperator = TEDBTokenOperator.toLT;
                break;
              case TEDBTokenOperator.toLT:
                Token.TokenOperator = TEDBTokenOperator.toGE;
                break;
              case TEDBTokenOperator.toLE:
                Token.TokenOperator = TEDBTokenOperator.toGT;
                break;
            }
          }

        /// <summary>
        /// The same negation for extended predicates: each operator trades places with its NOT
        /// form. Other operators stay as they are.
        /// </summary>
        public static void FlipExtBinaryOperator ( TEDBExprToken Token ) {
            switch (Token.TokenOperator) {
              case TEDBTokenOperator.toISNULL:
                Token.TokenOperator = TEDBTokenOperator.toISNOTNULL;
                break;
              case TEDBTokenOperator.toISNOTNULL:
                Token.TokenOperator = TEDBTokenOperator.toISNULL;
                break;
              case TEDBTokenOperator.toLIKE:
                Token.TokenOperator = TEDBTokenOperator.toNOTLIKE;
                break;
              case TEDBTokenOperator.toNOTLIKE:
                Token.TokenOperator = TEDBTokenOperator.toLIKE;
                break;
              case TEDBTokenOperator.toBETWEEN:
                Token.TokenOperator = TEDBTokenOperator.toNOTBETWEEN;
                break;
              case TEDBTokenOperator.toNOTBETWEEN:
                Token.TokenOperator = TEDBTokenOperator.toBETWEEN;
                break;
              case TEDBTokenOperator.toIN:
                Token.TokenOperator = TEDBTokenOperator.toNOTIN;
                break;
              case TEDBTokenOperator.toNOTIN:
                Token.TokenOperator = TEDBTokenOperator.toIN;
                break;
              case TEDBTokenOperator.toCONTAINS:
                Token.TokenOperator = TEDBTokenOperator.toNOTCONTAINS;
                break;
              case TEDBTokenOperator.toNOTCONTAINS:
                Token.TokenOperator = TEDBTokenOperator.toCONTAINS;
                break;
            }
          }

        /// <summary>
        /// Exchanges two subtrees between their parents, so each parent's slot that held one now
        /// holds the other, with UpperToken updated to match. Both tokens need a non-null
        /// UpperToken, and a token that is not its parent's LeftToken is taken to be its
        /// RightToken. Both parents are read before either link changes.
        /// </summary>
        public static void SwitchTokens ( TEDBExprToken LeftToken, TEDBExprToken RightToken ) {
            TEDBExprToken LeftUpperToken = default(TEDBExprToken);
            TEDBExprToken RightUpperToken = default(TEDBExprToken);
            LeftUpperToken = LeftToken.UpperToken;
            RightUpperToken = RightToken.UpperToken;
            if ( object.Equals(LeftUpperToken.LeftToken, LeftToken) ) {
              LeftUpperToken.LeftToken = RightToken;
              LeftUpperToken.LeftToken.UpperToken = LeftUpperToken;
            }
            else {
              LeftUpperToken.RightToken = RightToken;
              LeftUpperToken.RightToken.UpperToken = LeftUpperToken;
            }
            if ( object.Equals(RightUpperToken.LeftToken, RightToken) ) {
              RightUpperToken.LeftToken = LeftToken;
              RightUpperToken.LeftToken.UpperToken = RightUpperToken;
            }
            else {
              RightUpperToken.RightToken = LeftToken;
              RightUpperToken.RightToken.UpperToken = RightUpperToken;
            }
          }

        /// <summary>
        /// Pushes NOT operators down to the comparisons and removes the NOT nodes. FlipOperator
        /// says whether an odd number of NOTs lie above; a NOT toggles it and is replaced by its
        /// processed operand. Under AND and OR, both sides get the same flag, and with the flag set
        /// each node takes its negated operator. For NOT (a = 1 AND b &gt; 2), the flag becomes
        /// true, a = 1 turns into a &lt;&gt; 1, b &gt; 2 into b &lt;= 2, and AND into OR. Callers
        /// must store the returned token, since the root may be replaced.
        /// </summary>
        public static TEDBExprToken RemoveNots ( TEDBExprToken Token,  bool FlipOperator ) {
            TEDBExprToken result = Token;
            object LObj = null;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                switch (Token.TokenOperator) {
                  case TEDBTokenOperator.toAND:
                  case TEDBTokenOperator.toOR:
                    Token.LeftToken = RemoveNots(Token.LeftToken, FlipOperator);
                    Token.RightToken = RemoveNots(Token.RightToken, FlipOperator);
                    break;
                }
                // The flip runs after both sides have been processed, so AND and OR flip as well
                // as comparisons. The operands of a comparison are not searched for further NOTs.
                if ( FlipOperator ) {
                  FlipBinaryOperator(Token);
                }
                result = Token;
                break;
              case TEDBTokenType.ttEXTBINARY:
                if ( FlipOperator ) {
                  FlipExtBinaryOperator(Token);
                }
                result = Token;
                break;
              case TEDBTokenType.ttUNARY:
                if ( Token.TokenOperator == TEDBTokenOperator.toNOT ) {
                  // A NOT toggles the flag for everything below it, so NOT NOT x leaves x
                  // unchanged. The replacement takes over the NOT node's parent link before the
                  // NOT node is freed.
                  result = RemoveNots(Token.LeftToken, ! FlipOperator);
                  result.UpperToken = Token.UpperToken;
                  LObj = Token;
                  edbcommon.Units.edbcommon.FreeAndNil(ref LObj);
                  Token = LObj as TEDBExprToken;
                }
                else {
                  result = RemoveNots(Token.LeftToken, false);
                }
                break;
            }
            return result;
          }

        /// <summary>
        /// True only when a user-defined function (toUDF) appears; built-in functions are searched
        /// through their arguments. Subqueries are not entered, and node types not listed give
        /// false.
        /// </summary>
        public static bool ContainsFunctions ( TEDBExprToken Token ) {
            bool result = false;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = ContainsFunctions(Token.LeftToken) || ContainsFunctions(Token.RightToken);
                break;
              case TEDBTokenType.ttEXTBINARY:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = result || ContainsFunctions(Token.ArgumentTokens[Index]);
                }
                break;
              case TEDBTokenType.ttFUNCREF:
                if ( Token.TokenOperator == TEDBTokenOperator.toUDF ) {
                  result = true;
                }
                else {
                  for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                    result = result || ContainsFunctions(Token.ArgumentTokens[Index]);
                  }
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = ContainsFunctions(Token.LeftToken);
                break;
            }
            return result;
          }

        /// <summary>
        /// True when any ttCOLUMNREF node lies under the token through its left, right or argument
        /// links. Subqueries and node types not listed give false. GetPlanForToken uses this to
        /// print plan notes only for expressions over columns.
        /// </summary>
        public static bool ContainsColumns ( TEDBExprToken Token ) {
            bool result = false;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = ContainsColumns(Token.LeftToken) || ContainsColumns(Token.RightToken);
                break;
              case TEDBTokenType.ttCOLUMNREF:
                result = true;
                break;
              case TEDBTokenType.ttEXTBINARY:
              case TEDBTokenType.ttFUNCREF:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = result || ContainsColumns(Token.ArgumentTokens[Index]);
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = ContainsColumns(Token.LeftToken);
                break;
            }
            return result;
          }

        /// <summary>
        /// Same walk as ContainsColumns, looking for references to select-list columns
        /// (ttSELECTCOLUMNREF).
        /// </summary>
        public static bool ContainsSelectColumns ( TEDBExprToken Token ) {
            bool result = false;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = ContainsSelectColumns(Token.LeftToken) || ContainsSelectColumns(Token.RightToken);
                break;
              case TEDBTokenType.ttEXTBINARY:
              case TEDBTokenType.ttFUNCREF:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = result || ContainsSelectColumns(Token.ArgumentTokens[Index]);
                }
                break;
              case TEDBTokenType.ttSELECTCOLUMNREF:
                result = true;
                break;
              case TEDBTokenType.ttUNARY:
                result = ContainsSelectColumns(Token.LeftToken);
                break;
            }
            return result;
          }

        /// <summary>
        /// Same walk, true when any ttCONST node appears.
        /// </summary>
        public static bool ContainsConstants ( TEDBExprToken Token ) {
            bool result = false;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = ContainsConstants(Token.LeftToken) || ContainsConstants(Token.RightToken);
                break;
              case TEDBTokenType.ttEXTBINARY:
              case TEDBTokenType.ttFUNCREF:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = result || ContainsConstants(Token.ArgumentTokens[Index]);
                }
                break;
              case TEDBTokenType.ttCONST:
                result = true;
                break;
              case TEDBTokenType.ttUNARY:
                result = ContainsConstants(Token.LeftToken);
                break;
            }
            return result;
          }

        /// <summary>
        /// True for any of the eight aggregate operators; their own arguments are not searched,
        /// since the answer is already known. Other functions are searched argument by argument.
        /// </summary>
        public static bool ContainsAggregates ( TEDBExprToken Token ) {
            bool result = false;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = ContainsAggregates(Token.LeftToken) || ContainsAggregates(Token.RightToken);
                break;
              case TEDBTokenType.ttEXTBINARY:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = result || ContainsAggregates(Token.ArgumentTokens[Index]);
                }
                break;
              case TEDBTokenType.ttFUNCREF:
                switch (Token.TokenOperator) {
                  case TEDBTokenOperator.toAVG:
                  case TEDBTokenOperator.toCOUNT:
                  case TEDBTokenOperator.toMAX:
                  case TEDBTokenOperator.toMIN:
                  case TEDBTokenOperator.toRUNSUM:
                  case TEDBTokenOperator.toSTDDEV:
                  case TEDBTokenOperator.toSUM:
                  case TEDBTokenOperator.toSUMSQUARE:
                    result = true;
                    break;
                  default:
                    for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                      result = result || ContainsAggregates(Token.ArgumentTokens[Index]);
                    }
                    break;
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = ContainsAggregates(Token.LeftToken);
                break;
            }
            return result;
          }

        /// <summary>
        /// Only a RUNSUM node returns true directly; child nodes below a binary, extended-binary,
        /// function or unary node are searched the same way.
        /// </summary>
        public static bool ContainsRunSum ( TEDBExprToken Token ) {
            bool result = false;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = ContainsRunSum(Token.LeftToken) || ContainsRunSum(Token.RightToken);
                break;
              case TEDBTokenType.ttEXTBINARY:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = result || ContainsRunSum(Token.ArgumentTokens[Index]);
                }
                break;
              case TEDBTokenType.ttFUNCREF:
                if ( Token.TokenOperator == TEDBTokenOperator.toRUNSUM ) {
                  result = true;
                }
                else {
                  for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                    result = result || ContainsRunSum(Token.ArgumentTokens[Index]);
                  }
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = ContainsRunSum(Token.LeftToken);
                break;
            }
            return result;
          }

        /// <summary>
        /// True when a subquery node is found; the query itself is not entered.
        /// </summary>
        public static bool ContainsQueries ( TEDBExprToken Token ) {
            bool result = false;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = ContainsQueries(Token.LeftToken) || ContainsQueries(Token.RightToken);
                break;
              case TEDBTokenType.ttEXTBINARY:
              case TEDBTokenType.ttFUNCREF:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = result || ContainsQueries(Token.ArgumentTokens[Index]);
                }
                break;
              case TEDBTokenType.ttQUERY:
                result = true;
                break;
              case TEDBTokenType.ttUNARY:
                result = ContainsQueries(Token.LeftToken);
                break;
            }
            return result;
          }

        /// <summary>
        /// A query node answers for itself from its operator, and nothing inside it is searched.
        /// </summary>
        public static bool ContainsCorrelatedQueries ( TEDBExprToken Token ) {
            bool result = false;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = ContainsCorrelatedQueries(Token.LeftToken) || ContainsCorrelatedQueries(Token.RightToken);
                break;
              case TEDBTokenType.ttEXTBINARY:
              case TEDBTokenType.ttFUNCREF:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = result || ContainsCorrelatedQueries(Token.ArgumentTokens[Index]);
                }
                break;
              case TEDBTokenType.ttQUERY:
                result = Token.TokenOperator == TEDBTokenOperator.toCORRELATED;
                break;
              case TEDBTokenType.ttUNARY:
                result = ContainsCorrelatedQueries(Token.LeftToken);
                break;
            }
            return result;
          }

        /// <summary>
        /// Unlike the other Contains methods, this one enters queries. For each FROM table, it
        /// searches a derived table's query and the conditions attached to the table, then the
        /// query's WHERE and HAVING expressions. A parameter reference counts when its
        /// SourceToken's operator is toINPUT or toINPUTOUTPUT, so SourceToken must be set on every
        /// ttDYNPARAMREF node reached.
        /// </summary>
        public static bool ContainsInputParams ( TEDBExprToken Token ) {
            bool result = false;
            int Index = 0;
            TEDBExprToken fromToken = default(TEDBExprToken);
            int CIndex = 0;
            TEDBExprToken arrayToken = default(TEDBExprToken);
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = ContainsInputParams(Token.LeftToken) || ContainsInputParams(Token.RightToken);
                break;
              case TEDBTokenType.ttEXTBINARY:
              case TEDBTokenType.ttFUNCREF:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  // The || short-circuits, so once a match is found the remaining arguments are
                  // not visited.
                  result = result || ContainsInputParams(Token.ArgumentTokens[Index]);
                }
                break;
              case TEDBTokenType.ttQUERY:
                fromToken = Token.ArgumentTokens[FROM_TOKEN_POS];
                for ( Index = 0; Index <= fromToken.NumArguments - 1; Index++ ) {
                  arrayToken = fromToken.ArgumentTokens[Index];
                  // Only tables whose operator is toDERIVED have a query in slot 0 to search.
                  if ( arrayToken.TokenOperator == TEDBTokenOperator.toDERIVED ) {
                    result = result || ContainsInputParams(arrayToken.ArgumentTokens[TABLE_QUERY_TOKEN_POS]);
                  }
                  for ( CIndex = 0; CIndex <= arrayToken.ArgumentTokens[TABLE_WHERE_TOKEN_POS].NumArguments - 1; CIndex++ ) {
                    result = result || ContainsInputParams(arrayToken.ArgumentTokens[TABLE_WHERE_TOKEN_POS].ArgumentTokens[CIndex]);
                  }
                  for ( CIndex = 0; CIndex <= arrayToken.ArgumentTokens[TABLE_JOIN_TOKEN_POS].NumArguments - 1; CIndex++ ) {
                    result = result || ContainsInputParams(arrayToken.ArgumentTokens[TABLE_JOIN_TOKEN_POS].ArgumentTokens[CIndex]);
                  }
                }
                if ( Token.ArgumentTokens[WHERE_TOKEN_POS] != null ) {
                  result = result || ContainsInputParams(Token.ArgumentTokens[WHERE_TOKEN_POS]);
                }
                if ( Token.ArgumentTokens[HAVING_TOKEN_POS] != null ) {
                  result = result || ContainsInputParams(Token.ArgumentTokens[HAVING_TOKEN_POS]);
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = ContainsInputParams(Token.LeftToken);
                break;
              case TEDBTokenType.ttDYNPARAMREF:
                switch (Token.SourceToken.TokenOperator) {
                  case TEDBTokenOperator.toINPUT:
                  case TEDBTokenOperator.toINPUTOUTPUT:
                    result = true;
                    break;
                  default:
                    break;
                }
                break;
            }
            return result;
          }

        /// <summary>
        /// True when the FROM list holds two or more tables, whether joined or not.
        /// </summary>
        public static bool ContainsMultipleTables ( TEDBExprToken QueryToken ) {
            bool result = false;
            result = QueryToken.ArgumentTokens[FROM_TOKEN_POS].NumArguments > 1;
            return result;
          }

        /// <summary>
        /// True when the query has a WHERE slot or any FROM table has attached conditions. The
        /// table scan runs only when the WHERE slot is null.
        /// </summary>
        public static bool ContainsWhereClause ( TEDBExprToken QueryToken ) {
            int Index = 0;
            TEDBExprToken arrayToken = default(TEDBExprToken);
            TEDBExprToken TableToken = default(TEDBExprToken);
            bool result = false;
            if ( QueryToken.ArgumentTokens[WHERE_TOKEN_POS] != null ) {
              result = true;
            }
            else {
              arrayToken = QueryToken.ArgumentTokens[FROM_TOKEN_POS];
              for ( Index = 0; Index <= arrayToken.NumArguments - 1; Index++ ) {
                TableToken = arrayToken.ArgumentTokens[Index];
                if ( TableToken.ArgumentTokens[TABLE_WHERE_TOKEN_POS].NumArguments > 0 ) {
                  result = true;
                  break;
                }
              }
            }
            return result;
          }

        /// <summary>
        /// Scans the extension slots from EXT_TOKEN_POS to the last argument. A query with no
        /// extensions returns false without reading any slot.
        /// </summary>
        public static bool ContainsNoJoinOptimizeClause ( TEDBExprToken QueryToken ) {
            int Index = 0;
            bool result = false;
            for ( Index = EXT_TOKEN_POS; Index <= QueryToken.NumArguments - 1; Index++ ) {
              if ( QueryToken.ArgumentTokens[Index].TokenOperator == TEDBTokenOperator.toNOJOINOPTIMIZE ) {
                result = true;
                break;
              }
            }
            return result;
          }

        /// <summary>
        /// Same scan as ContainsNoJoinOptimizeClause, looking for the JOINOPTIMIZECOSTS extension.
        /// </summary>
        public static bool ContainsJoinOptimizeCostsClause ( TEDBExprToken QueryToken ) {
            int Index = 0;
            bool result = false;
            for ( Index = EXT_TOKEN_POS; Index <= QueryToken.NumArguments - 1; Index++ ) {
              if ( QueryToken.ArgumentTokens[Index].TokenOperator == TEDBTokenOperator.toJOINOPTIMIZECOSTS ) {
                result = true;
                break;
              }
            }
            return result;
          }

        /// <summary>
        /// Returns the first aggregate found, searching the left side before the right and
        /// arguments in index order, or null if there is none. Nothing under an aggregate is
        /// searched. For SUM(a) + MAX(b), it returns the SUM node.
        /// </summary>
        public static TEDBExprToken GetAggregateToken ( TEDBExprToken Token ) {
            TEDBExprToken result = null;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = GetAggregateToken(Token.LeftToken);
                if ( result == null ) {
                  result = GetAggregateToken(Token.RightToken);
                }
                break;
              case TEDBTokenType.ttEXTBINARY:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = GetAggregateToken(Token.ArgumentTokens[Index]);
                  if ( result != null ) {
                    break;
                  }
                }
                break;
              case TEDBTokenType.ttFUNCREF:
                switch (Token.TokenOperator) {
                  case TEDBTokenOperator.toAVG:
                  case TEDBTokenOperator.toCOUNT:
                  case TEDBTokenOperator.toMAX:
                  case TEDBTokenOperator.toMIN:
                  case TEDBTokenOperator.toRUNSUM:
                  case TEDBTokenOperator.toSTDDEV:
                  case TEDBTokenOperator.toSUM:
                  case TEDBTokenOperator.toSUMSQUARE:
                    result = Token;
                    break;
                  default:
                    for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                      result = GetAggregateToken(Token.ArgumentTokens[Index]);
                      if ( result != null ) {
                        break;
                      }
                    }
                    break;
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = GetAggregateToken(Token.LeftToken);
                break;
            }
            return result;
          }

        public static TEDBExprToken GetLeftMostToken ( TEDBExprToken Token ) {
            TEDBExprToken result = default(TEDBExprToken);
            TEDBExprToken LeftToken = default(TEDBExprToken);
            TEDBExprToken RightToken = default(TEDBExprToken);
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                LeftToken = GetLeftMostToken(Token.LeftToken);
                RightToken = GetLeftMostToken(Token.RightToken);
                if ( LeftToken.Line < RightToken.Line || LeftToken.Line == RightToken.Line && LeftToken.Col < RightToken.Col ) {
                  result = LeftToken;
                }
                else {
                  result = RightToken;
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = GetLeftMostToken(Token.LeftToken);
                break;
              default:
                result = Token;
                break;
            }
            return result;
          }

        /// <summary>
        /// Maps an aggregate name to its operator through SameString and returns toNONE for any
        /// other name. SUMSQUARE is accepted here even though FUNCTION_NAMES does not list it.
        /// </summary>
        public static TEDBTokenOperator GetOperatorForAggregate ( string FunctionName ) {
            TEDBTokenOperator result = default(TEDBTokenOperator);
            result = TEDBTokenOperator.toNONE;
            if ( edbstring.Units.edbstring.SameString("SUM", FunctionName) ) {
              result = TEDBTokenOperator.toSUM;
            }
            else if ( edbstring.Units.edbstring.SameString("SUMSQUARE", FunctionName) ) {
              result = TEDBTokenOperator.toSUMSQUARE;
            }
            else if ( edbstring.Units.edbstring.SameString("RUNSUM", FunctionName) ) {
              result = TEDBTokenOperator.toRUNSUM;
            }
            else if ( edbstring.Units.edbstring.SameString("AVG", FunctionName) ) {
              result = TEDBTokenOperator.toAVG;
            }
            else if ( edbstring.Units.edbstring.SameString("STDDEV", FunctionName) ) {
              result = TEDBTokenOperator.toSTDDEV;
            }
            else if ( edbstring.Units.edbstring.SameString("MIN", FunctionName) ) {
              result = TEDBTokenOperator.toMIN;
            }
            else if ( edbstring.Units.edbstring.SameString("MAX", FunctionName) ) {
              result = TEDBTokenOperator.toMAX;
            }
            else if ( edbstring.Units.edbstring.SameString("COUNT", FunctionName) ) {
              result = TEDBTokenOperator.toCOUNT;
            }
            return result;
          }

        /// <summary>
        /// Climbs from the parent, not from the token itself, so a query token gets its enclosing
        /// query; null when there is none.
        /// </summary>
        public static TEDBExprToken GetParentQueryToken ( TEDBExprToken Token ) {
            TEDBExprToken result = default(TEDBExprToken);
            result = Token.UpperToken;
            while ( result != null && result.TokenType != TEDBTokenType.ttQUERY ) {
              result = result.UpperToken;
            }
            return result;
          }

        public static bool CompareTable ( TEDBExprToken Token, string TableName ) {
            bool result = false;
            // A FROM table matches on its correlation name or its table name, so for t AS x, both
            // t and x match.
            if ( edbstring.Units.edbstring.SameString(Token.CorrelationName, TableName) || edbstring.Units.edbstring.SameString(Token.Name, TableName) ) {
              result = true;
            }
            return result;
          }

        public static TEDBExprToken GetTableTokenByName ( TEDBExprToken QueryToken, string TableName ) {
            int Index = 0;
            TEDBExprToken FromToken = default(TEDBExprToken);
            TEDBExprToken result = null;
            // Returns the first FROM table that matches TableName, in list order, or null.
            FromToken = QueryToken.ArgumentTokens[FROM_TOKEN_POS];
            for ( Index = 0; Index <= FromToken.NumArguments - 1; Index++ ) {
              if ( CompareTable(FromToken.ArgumentTokens[Index], TableName) ) {
                result = FromToken.ArgumentTokens[Index];
                break;
              }
            }
            return result;
          }

        public static TEDBExprToken GetTableTokenByIndex ( TEDBExprToken QueryToken, int Index ) {
            TEDBExprToken FromToken = default(TEDBExprToken);
            TEDBExprToken result = default(TEDBExprToken);
            // Index must lie from 0 to NumArguments-1 of the FROM list; no check is made here.
            FromToken = QueryToken.ArgumentTokens[FROM_TOKEN_POS];
            result = FromToken.ArgumentTokens[Index];
            return result;
          }

        /// <summary>
        /// Finds a column reference that starts later in the source than ExistingToken, by Line and
        /// then Col, searching left before right and arguments in index order. With ExistingToken
        /// null, it returns the first one found. Callers iterate by passing back the previous
        /// result until null comes back. For a + b with a at col 1 and b at col 5, null gives a, a
        /// gives b, and b gives null.
        /// </summary>
        public static TEDBExprToken GetColumnToken ( TEDBExprToken Token,  TEDBExprToken ExistingToken = null ) {
            TEDBExprToken result = null;
            int Index = 0;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                result = GetColumnToken(Token.LeftToken, ExistingToken);
                if ( result == null ) {
                  result = GetColumnToken(Token.RightToken, ExistingToken);
                }
                break;
              case TEDBTokenType.ttCOLUMNREF:
                // Accepted when there is no previous result, or when this reference starts after
                // it: on a later line, or on the same line at a later column.
                if ( ExistingToken == null || ExistingToken != null && ( Token.Line > ExistingToken.Line || Token.Line == ExistingToken.Line && Token.Col > ExistingToken.Col ) ) {
                  result = Token;
                }
                break;
              case TEDBTokenType.ttEXTBINARY:
              case TEDBTokenType.ttFUNCREF:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  result = GetColumnToken(Token.ArgumentTokens[Index], ExistingToken);
                  if ( result != null ) {
                    break;
                  }
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = GetColumnToken(Token.LeftToken, ExistingToken);
                break;
            }
            return result;
          }

        public static bool CompareColumnRefTokens ( TEDBExprToken FirstColumnRefToken, TEDBExprToken SecondColumnRefToken ) {
            bool result = false;
            // Two column references are the same column when object.Equals holds for their source
            // tables and their names match through SameString.
            if ( object.Equals(FirstColumnRefToken.SourceToken, SecondColumnRefToken.SourceToken) && edbstring.Units.edbstring.SameString(FirstColumnRefToken.Name, SecondColumnRefToken.Name) ) {
              result = true;
            }
            return result;
          }

        // Optimal placement of the table is only when all conditions can be evaluated
        // maintaining the optimized table row pointers.
        public static bool CheckColumnTablePositions ( TEDBExprToken TargetTableToken, TEDBExprToken Token ) {
            TEDBExprToken SourceToken = default(TEDBExprToken);
            int Index = 0;
            // Starts as true, so node types not handled below never block a placement. Positions
            // are read as stored, so SetTablePositions must have run after the last reorder.
            bool result = true;
            TEDBExprToken ExistingToken = default(TEDBExprToken);
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                switch (Token.TokenOperator) {
                  case TEDBTokenOperator.toAND:
                  case TEDBTokenOperator.toOR:
                    result = CheckColumnTablePositions(TargetTableToken, Token.LeftToken);
                    if ( result ) {
                      result = CheckColumnTablePositions(TargetTableToken, Token.RightToken);
                    }
                    break;
                  default:
                    switch (Token.TokenOperator) {
                      case TEDBTokenOperator.toEQ:
                      case TEDBTokenOperator.toNE:
                      case TEDBTokenOperator.toGT:
                      case TEDBTokenOperator.toGE:
                      case TEDBTokenOperator.toLT:
                      case TEDBTokenOperator.toLE:
                        // Only comparisons with columns on both sides, such as join conditions,
                        // are checked. Every column on each side is visited through
                        // GetColumnToken, and one whose table has a greater Position than the
                        // target's makes the result false. With the target at Position 1, a.x =
                        // c.y with c at Position 2 gives false.
                        if ( ContainsColumns(Token.LeftToken) && ContainsColumns(Token.RightToken) ) {
                          ExistingToken = null;
                          SourceToken = null;
                          while ( true ) {
                            ExistingToken = GetColumnToken(Token.LeftToken, ExistingToken);
                            if ( ExistingToken != null ) {
                              if ( ExistingToken.SourceToken != null ) {
                                if ( ExistingToken.SourceToken.Position > TargetTableToken.Position ) {
                                  result = false;
                                  break;
                                }
                              }
                              else {
                                break;
                              }
                            }
                            else {
                              break;
                            }
                          }
                          while ( true ) {
                            SourceToken = GetColumnToken(Token.RightToken, SourceToken);
                            if ( SourceToken != null ) {
                              if ( SourceToken.SourceToken != null ) {
                                if ( SourceToken.SourceToken.Position > TargetTableToken.Position ) {
                                  result = false;
                                  break;
                                }
                              }
                              else {
                                break;
                              }
                            }
                            else {
                              break;
                            }
                          }
                        }
                        break;
                    }
                    break;
                }
                break;
              case TEDBTokenType.ttEXTBINARY:
              case TEDBTokenType.ttFUNCREF:
                if ( Token.NumArguments > 0 ) {
                  // For functions and extended predicates, every column in every argument is
                  // checked the same way, with no need for columns on two sides.
                  if ( ContainsColumns(Token.ArgumentTokens[0]) ) {
                    ExistingToken = null;
                    while ( true ) {
                      ExistingToken = GetColumnToken(Token.ArgumentTokens[0], ExistingToken);
                      if ( ExistingToken != null ) {
                        if ( ExistingToken.SourceToken != null ) {
                          if ( ExistingToken.SourceToken.Position > TargetTableToken.Position ) {
                            result = false;
                            break;
                          }
                        }
                        else {
                          break;
                        }
                      }
                      else {
                        break;
                      }
                    }
                  }
                  for ( Index = 1; Index <= Token.NumArguments - 1; Index++ ) {
                    if ( ContainsColumns(Token.ArgumentTokens[Index]) ) {
                      SourceToken = null;
                      while ( true ) {
                        SourceToken = GetColumnToken(Token.ArgumentTokens[Index], SourceToken);
                        if ( SourceToken != null ) {
                          if ( SourceToken.SourceToken != null ) {
                            if ( SourceToken.SourceToken.Position > TargetTableToken.Position ) {
                              result = false;
                              break;
                            }
                          }
                          else {
                            break;
                          }
                        }
                        else {
                          break;
                        }
                      }
                    }
                  }
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = CheckColumnTablePositions(TargetTableToken, Token.LeftToken);
                break;
            }
            return result;
          }

        public static TEDBExprToken GetParentTableToken ( TEDBExprToken QueryToken, TEDBTokenOperator JoinOperator, TEDBExprToken TargetTableToken ) {
            TEDBExprToken JoinToken = default(TEDBExprToken);
            int Index = 0;
            int TableIndex = 0;
            TEDBExprToken JoinsToken = default(TEDBExprToken);
            TEDBExprToken TableToken = default(TEDBExprToken);
            TEDBExprToken result = null;
            // Returns the FROM table whose join list has a join with operator JoinOperator
            // targeting TargetTableToken, taking the first in FROM order, or null. Join targets
            // are matched with object.Equals.
            TEDBExprToken arrayToken = QueryToken.ArgumentTokens[FROM_TOKEN_POS];
            for ( TableIndex = 0; TableIndex <= arrayToken.NumArguments - 1; TableIndex++ ) {
              TableToken = arrayToken.ArgumentTokens[TableIndex];
              JoinsToken = TableToken.ArgumentTokens[TABLE_JOIN_TOKEN_POS];
              for ( Index = 0; Index <= JoinsToken.NumArguments - 1; Index++ ) {
                JoinToken = JoinsToken.ArgumentTokens[Index];
                if ( object.Equals(JoinToken.TargetToken, TargetTableToken) && JoinToken.TokenOperator == JoinOperator ) {
                  result = TableToken;
                  return result;
                }
              }
            }
            return result;
          }

        // Logically, between two tables the driver table is the table that has an
        // inner join to the target table. If neither of the tables have an inner
        // join between them then the left outer join or right outer join will
        // evaluate which of the tables is the driver table.
        public static TEDBExprToken GetDriverTableToken ( TEDBExprToken QueryToken, TEDBExprToken TargetTableToken ) {
            TEDBExprToken DriverTableToken = default(TEDBExprToken);
            TEDBExprToken TransitionTableToken = default(TEDBExprToken);
            TEDBExprToken result = default(TEDBExprToken);
            // Climbs from the target through parent tables, trying inner, then left outer, then
            // right outer joins at each step, and returns the last table reached. For a INNER JOIN
            // b and b LEFT OUTER JOIN c, target c climbs to b and then to a, and a is returned. A
            // null target gives null, and a table that no join targets is its own driver.
            DriverTableToken = null;
            TransitionTableToken = TargetTableToken;
            if ( TransitionTableToken != null ) {
              do {
                DriverTableToken = TransitionTableToken;
                TransitionTableToken = GetParentTableToken(QueryToken, TEDBTokenOperator.toINNERJOIN, DriverTableToken);
                if ( TransitionTableToken == null ) {
                  TransitionTableToken = GetParentTableToken(QueryToken, TEDBTokenOperator.toLEFTOUTERJOIN, DriverTableToken);
                }
                if ( TransitionTableToken == null ) {
                  TransitionTableToken = GetParentTableToken(QueryToken, TEDBTokenOperator.toRIGHTOUTERJOIN, DriverTableToken);
                }
              } while ( ! ( TransitionTableToken == null ) );
            }
            result = DriverTableToken;
            return result;
          }

        /// <summary>
        /// Sets each FROM table's Position to its index. The join helpers compare and index tables
        /// by Position, so this must run after any change to the order of the FROM list.
        /// </summary>
        public static void SetTablePositions ( TEDBExprToken QueryToken ) {
            int Index = 0;
            TEDBExprToken arrayToken = QueryToken.ArgumentTokens[FROM_TOKEN_POS];
            for ( Index = 0; Index <= arrayToken.NumArguments - 1; Index++ ) {
              arrayToken.ArgumentTokens[Index].Position = Index;
            }
          }

        /// <summary>
        /// True when a column from TableToken appears in a comparison's operands, or in any
        /// argument of a function or extended predicate, anywhere under AND, OR or unary nodes.
        /// Column references are visited one by one with GetColumnToken and matched to TableToken
        /// through SourceToken.
        /// </summary>
        public static bool ExpressionDependsUponTable ( TEDBExprToken Token, TEDBExprToken TableToken ) {
            TEDBExprToken ExistingToken = default(TEDBExprToken);
            int Index = 0;
            bool result = false;
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                switch (Token.TokenOperator) {
                  case TEDBTokenOperator.toAND:
                  case TEDBTokenOperator.toOR:
                    result = ExpressionDependsUponTable(Token.LeftToken, TableToken) || ExpressionDependsUponTable(Token.RightToken, TableToken);
                    break;
                  default:
                    switch (Token.TokenOperator) {
                      case TEDBTokenOperator.toEQ:
                      case TEDBTokenOperator.toNE:
                      case TEDBTokenOperator.toGT:
                      case TEDBTokenOperator.toGE:
                      case TEDBTokenOperator.toLT:
                      case TEDBTokenOperator.toLE:
                        if ( ContainsColumns(Token.LeftToken) ) {
                          ExistingToken = GetColumnToken(Token.LeftToken);
                          if ( ExistingToken != null ) {
                            do {
                              if ( object.Equals(ExistingToken.SourceToken, TableToken) ) {
                                result = true;
                                break;
                              }
                              ExistingToken = GetColumnToken(Token.LeftToken, ExistingToken);
                            } while ( ! ( ExistingToken == null ) );
                          }
                        }
                        if ( ! ( result ) ) {
                          if ( ContainsColumns(Token.RightToken) ) {
                            ExistingToken = GetColumnToken(Token.RightToken);
                            if ( ExistingToken != null ) {
                              do {
                                if ( object.Equals(ExistingToken.SourceToken, TableToken) ) {
                                  result = true;
                                  break;
                                }
                                ExistingToken = GetColumnToken(Token.RightToken, ExistingToken);
                              } while ( ! ( ExistingToken == null ) );
                            }
                          }
                        }
                        break;
                    }
                    break;
                }
                break;
              case TEDBTokenType.ttEXTBINARY:
              case TEDBTokenType.ttFUNCREF:
                for ( Index = 0; Index <= Token.NumArguments - 1; Index++ ) {
                  if ( ContainsColumns(Token.ArgumentTokens[Index]) ) {
                    ExistingToken = GetColumnToken(Token.ArgumentTokens[Index]);
                    if ( ExistingToken != null ) {
                      do {
                        if ( object.Equals(ExistingToken.SourceToken, TableToken) ) {
                          result = true;
                          break;
                        }
                        ExistingToken = GetColumnToken(Token.ArgumentTokens[Index], ExistingToken);
                      } while ( ! ( ExistingToken == null ) );
                    }
                  }
                }
                break;
              case TEDBTokenType.ttUNARY:
                result = ExpressionDependsUponTable(Token.LeftToken, TableToken);
                break;
            }
            return result;
          }

        // Strictly evaluating a JOIN token for table dependencies
        // This function is currently used by GetJoinPosition.
        public static bool JoinDependsUponTable ( TEDBExprToken JoinToken, TEDBExprToken ParentTableToken ) {
            int Index = 0;
            bool result = false;
            // Checks each ON condition of the join in order and stops at the first one that uses
            // the table.
            for ( Index = 0; Index <= JoinToken.NumArguments - 1; Index++ ) {
              if ( ExpressionDependsUponTable(JoinToken.ArgumentTokens[Index], ParentTableToken) ) {
                result = true;
                break;
              }
            }
            return result;
          }

        // Determine which join clause in the TABLE_JOIN_TOKEN_POS criteria has
        // the same table dependencies as the join expression.
        public static int GetJoinPosition ( TEDBExprToken TableToken, TEDBExprToken JoinToken ) {
            int Index = 0;
            TEDBExprToken JoinsToken = default(TEDBExprToken);
            int result = 0;
            result = 0;
            JoinsToken = TableToken.ArgumentTokens[TABLE_JOIN_TOKEN_POS];
            // The loop does not stop at a match, so the last matching index wins. With joins to b
            // and c in that order, a join that uses c, or both b and c, gives 1, and one that uses
            // neither gives 0. FlipJoins inserts the moved join at this index.
            for ( Index = 0; Index <= JoinsToken.NumArguments - 1; Index++ ) {
              if ( JoinDependsUponTable(JoinToken, JoinsToken.ArgumentTokens[Index].TargetToken) ) {
                result = Index;
              }
            }
            return result;
          }

        // Simply flips or inverts the comparison criteria for the join expression
        // tokens to maintain consistency.
        public static void FlipJoinTokens ( TEDBExprToken Token ) {
            // Comparisons swap their sides and mirror their operator. Other binary nodes and unary
            // nodes are walked down, and functions and extended predicates are left as they are.
            // For example, a.x < b.y becomes b.y > a.x.
            switch (Token.TokenType) {
              case TEDBTokenType.ttBINARY:
                switch (Token.TokenOperator) {
                  case TEDBTokenOperator.toEQ:
                  case TEDBTokenOperator.toNE:
                  case TEDBTokenOperator.toGT:
                  case TEDBTokenOperator.toGE:
                  case TEDBTokenOperator.toLT:
                  case TEDBTokenOperator.toLE:
                    ReverseBinaryTokenOperator(Token);
                    break;
                  default:
                    FlipJoinTokens(Token.LeftToken);
                    FlipJoinTokens(Token.RightToken);
                    break;
                }
                break;
              case TEDBTokenType.ttUNARY:
                FlipJoinTokens(Token.LeftToken);
                break;
            }
          }

        // Evaluates a query for a target table and determines if the table is specified
        // as the TargetToken in a JOIN expression.
        public static bool TargetOfJoin ( TEDBExprToken QueryToken, TEDBExprToken JoinToken, TEDBExprToken TargetTableToken ) {
            int Index = 0;
            int TableIndex = 0;
            TEDBExprToken FromToken = default(TEDBExprToken);
            TEDBExprToken JoinsToken = default(TEDBExprToken);
            bool result = false;
            // True when some join other than JoinToken targets TargetTableToken, matched with
            // object.Equals; the search stops at the first such join.
            FromToken = QueryToken.ArgumentTokens[FROM_TOKEN_POS];
            for ( TableIndex = 0; TableIndex <= FromToken.NumArguments - 1; TableIndex++ ) {
              JoinsToken = FromToken.ArgumentTokens[TableIndex].ArgumentTokens[TABLE_JOIN_TOKEN_POS];
              for ( Index = 0; Index <= JoinsToken.NumArguments - 1; Index++ ) {
                if ( ! ( object.Equals(JoinsToken.ArgumentTokens[Index], JoinToken) ) && object.Equals(JoinsToken.ArgumentTokens[Index].TargetToken, TargetTableToken) ) {
                  result = true;
                  return result;
                }
              }
            }
            return result;
          }

        public static bool TargetOfInnerJoin ( TEDBExprToken QueryToken, TEDBExprToken TargetTableToken ) {
            bool result = default(bool);
            // True when some FROM table has an inner join targeting this table.
            result = GetParentTableToken(QueryToken, TEDBTokenOperator.toINNERJOIN, TargetTableToken) != null;
            return result;
          }

        public static bool TargetOfOuterJoin ( TEDBExprToken QueryToken, TEDBTokenOperator JoinOperator, TEDBExprToken TargetTableToken ) {
            TEDBExprToken ChildTableToken = default(TEDBExprToken);
            TEDBExprToken ParentTableToken = default(TEDBExprToken);
            bool result = false;
            // Climbs through inner-join parents and returns true once any table on the chain is
            // the target of a JoinOperator join. For a LEFT OUTER JOIN b and b INNER JOIN c with
            // JoinOperator set to left outer, target c is not a left target but its inner parent b
            // is, so the result is true. Without such a join on the chain, the climb ends at a
            // table with no inner parent and the result is false.
            ChildTableToken = TargetTableToken;
            if ( ChildTableToken != null ) {
              do {
                ParentTableToken = ChildTableToken;
                ChildTableToken = GetParentTableToken(QueryToken, JoinOperator, ParentTableToken);
                if ( ChildTableToken != null ) {
                  result = true;
                  break;
                }
                ChildTableToken = GetParentTableToken(QueryToken, TEDBTokenOperator.toINNERJOIN, ParentTableToken);
              } while ( ! ( ChildTableToken == null ) );
            }
            return result;
          }

        public static void FlipJoins ( TEDBExprToken QueryToken, TEDBTokenOperator JoinOperator, TEDBExprToken ChildTableToken ) {
            int Index = 0;
            TEDBExprToken arrayToken = default(TEDBExprToken);
            TEDBExprToken JoinToken = null;
            // Reverses the chain of joins from the root table down to ChildTableToken, so the
            // child becomes the parent of its former parent. The parent is looked up by
            // JoinOperator first, then by cross join. The recursive call runs first, so tables
            // higher up are flipped before this pair. The parent's join list must contain a join
            // that targets the child.
            TEDBExprToken ParentTableToken = GetParentTableToken(QueryToken, JoinOperator, ChildTableToken);
            if ( ParentTableToken == null && ParentTableToken == null ) {
              ParentTableToken = GetParentTableToken(QueryToken, TEDBTokenOperator.toCROSSJOIN, ChildTableToken);
            }
            if ( ParentTableToken != null ) {
              FlipJoins(QueryToken, JoinOperator, ParentTableToken);
              bool MoveTable = false;
              arrayToken = ParentTableToken.ArgumentTokens[TABLE_JOIN_TOKEN_POS];
              // MoveTable is decided from the parent's join count before its join to the child is
              // removed. When the parent keeps other joins, the child is moved next to the parent
              // instead of swapped with it, and afterwards the child's other join targets are
              // moved next to the parent too.
              if ( arrayToken.NumArguments > 1 ) {
                MoveTable = true;
              }
              else {
                MoveTable = false;
              }
              for ( Index = 0; Index <= arrayToken.NumArguments - 1; Index++ ) {
                if ( object.Equals(arrayToken.ArgumentTokens[Index].TargetToken, ChildTableToken) ) {
                  JoinToken = arrayToken.ArgumentTokens[Index];
                  arrayToken.DeleteArgument(Index);
                  break;
                }
              }
              // The join now points back at the former parent, so it describes the same pair of
              // tables from the child's side, and its conditions are flipped to match.
              JoinToken.TargetToken = ParentTableToken;
              for ( Index = 0; Index <= JoinToken.NumArguments - 1; Index++ ) {
                FlipJoinTokens(JoinToken.ArgumentTokens[Index]);
              }
              arrayToken = ChildTableToken.ArgumentTokens[TABLE_JOIN_TOKEN_POS];
              // GetJoinPosition gives the index of the last join in the child's list whose target
              // this join's conditions use, or 0 if there is none.
              arrayToken.InsertArgument(GetJoinPosition(ChildTableToken, JoinToken), JoinToken);
              FlipTables(QueryToken, ParentTableToken, ChildTableToken, MoveTable);
              if ( MoveTable ) {
                arrayToken = ChildTableToken.ArgumentTokens[TABLE_JOIN_TOKEN_POS];
                for ( Index = 0; Index <= arrayToken.NumArguments - 1; Index++ ) {
                  JoinToken = arrayToken.ArgumentTokens[Index];
                  if ( ! ( object.Equals(JoinToken.TargetToken, ParentTableToken) ) ) {
                    FlipTables(QueryToken, ParentTableToken, JoinToken.TargetToken, true);
                  }
                }
              }
            }
          }

        public static void FlipTables ( TEDBExprToken QueryToken, TEDBExprToken ParentTableToken, TEDBExprToken ChildTableToken,  bool AlignNextTo ) {
            // With AlignNextTo, the child is removed at its Position and inserted at the parent's
            // Position; otherwise the two swap slots, so for [a, b, c] with parent a and child c
            // the swap gives [c, b, a]. Both ways use the stored Positions, which must be current,
            // and SetTablePositions renumbers the list afterwards.
            TEDBExprToken arrayToken = QueryToken.ArgumentTokens[FROM_TOKEN_POS];
            if ( AlignNextTo ) {
              arrayToken.DeleteArgument(ChildTableToken.Position);
              arrayToken.InsertArgument(ParentTableToken.Position, ChildTableToken);
            }
            else {
              arrayToken.ArgumentTokens[ParentTableToken.Position] = ChildTableToken;
              arrayToken.ArgumentTokens[ChildTableToken.Position] = ParentTableToken;
            }
            SetTablePositions(QueryToken);
          }

        public static TEDBExprToken GetParentRoutineToken ( TEDBExprToken Token ) {
            // Climbs from the parent to the nearest function, procedure or script token, or
            // returns null if there is none.
            TEDBExprToken result = Token.UpperToken;
            while ( result != null && ( result.TokenType != TEDBTokenType.ttFUNCTION && result.TokenType != TEDBTokenType.ttPROCEDURE && result.TokenType != TEDBTokenType.ttSCRIPT ) ) {
              result = result.UpperToken;
            }
            return result;
          }

        public static TEDBExprToken GetParentBlockToken ( TEDBExprToken Token ) {
            // Climbs from the parent to the nearest ttBLOCK token, or returns null if there is
            // none.
            TEDBExprToken result = Token.UpperToken;
            while ( result != null && result.TokenType != TEDBTokenType.ttBLOCK ) {
              result = result.UpperToken;
            }
            return result;
          }
}
}
