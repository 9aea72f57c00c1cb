/*
 * Holds the character, argument-slot and code constants of a SQL statement parser, plus static
 * helpers that copy, compare, free, search and rewrite trees of TEDBExprToken nodes. A node can
 * have left and right children, a numbered argument list and an UpperToken parent link; the
 * helpers recurse through all three and climb UpperToken to find ancestors. Queries keep their
 * clauses in fixed argument slots (the literals 1, 2, 6, 7, 9 and 12 used below equal MERGETYPE,
 * SELECT, FROM, WHERE, HAVING and EXT), and each FROM table keeps its conditions in slot 1 and its
 * joins in slot 2. The join helpers move tables by Position, so SetTablePositions must number the
 * FROM list first.
 */
using System;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine.Units {
    /// <summary>
    /// Every member is a constant or a static method, so nothing here keeps state between calls;
    /// all state lives in the token trees passed in.
    /// </summary>
    public sealed class edbexpr {
        public const byte ARGUMENT_TOKEN_EXPAND_COUNT = 8;
        public const byte LITERAL_STACK_EXPAND_COUNT = 16;
        /// <summary>
        /// TOKEN_TERM through TOKEN_BINARY are control characters, distinct from every printable
        /// character constant declared after them.
        /// </summary>
        public const char TOKEN_TERM = '\0';
        public const char TOKEN_SYMBOL = '\u0001';
        public const char TOKEN_SINGLESTRING = '\u0003';
        public const char TOKEN_DOUBLESTRING = '\u0004';
        public const char TOKEN_CHAR = '\u0005';
        public const char TOKEN_INTEGER = '\u0006';
        public const char TOKEN_FLOAT = '\u0007';
        public const char TOKEN_BINARY = '\u0008';
        public const char TOKEN_TAB = '\t';
        public const char TOKEN_LF = '\n';
        public const char TOKEN_CR = '\r';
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
        /// <summary>
        /// '*' is also TOKEN_MULTIPLY and TOKEN_ASTERISK, and '.' is both TOKEN_QUALIFIER and
        /// TOKEN_PERIOD, so a switch over characters can hold only one case label per value and the
        /// meaning has to come from context.
        /// </summary>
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
        /// <summary>
        /// '/' is both TOKEN_DIVIDE and TOKEN_SLASH, another shared value.
        /// </summary>
        public const char TOKEN_DIVIDE = '/';
        public const char TOKEN_ASTERISK = '*';
        public const char TOKEN_BACKSLASH = '\\';
        public const char TOKEN_SLASH = '/';
        public const char TOKEN_EXCLAMATION = '!';
        /// <summary>
        /// The wildcard constants equal TOKEN_PERCENT and TOKEN_UNDERLINE; they are second names
        /// for '%' and '_', not separate characters.
        /// </summary>
        public const char TOKEN_WILD_MULTIPLE = '%';
        public const char TOKEN_WILD_SINGLE = '_';
        public const string TOKEN_INDENT = "   ";

        /// <summary>
        /// DISTINCTORDERED_AGGREGATE is 3, the same as DISTINCT_AGGREGATE | ORDERED_AGGREGATE (1 |
        /// 2), so either bit can be tested on it with &amp;.
        /// </summary>
        public const byte UNMODIFIED_AGGREGATE = 0;
        public const byte DISTINCT_AGGREGATE = 1;
        public const byte ORDERED_AGGREGATE = 2;
        public const byte DISTINCTORDERED_AGGREGATE = 3;

        /// <summary>
        /// Scan kinds combined by EvaluateAndOptimizeTypes and EvaluateOrOptimizeTypes; those
        /// methods test only equality and the INDEX_SCAN value, so the numeric order 0 &lt; 1 &lt;
        /// 2 carries no ranking there.
        /// </summary>
        public const byte OPTIMIZE_ROW_SCAN = 0;
        public const byte OPTIMIZE_INDEXROW_SCAN = 1;
        public const byte OPTIMIZE_INDEX_SCAN = 2;

        public const string RETURN_PARAM_NAME = "Result";
        /// <summary>
        /// The *_TOKEN_POS constants are indexes into a node's ArgumentTokens list; equal values in
        /// different groups (DATASCALE and DATACOLLATE are both 1) are not interchangeable, so a
        /// position is only meaningful together with the node kind it was defined for.
        /// </summary>
        public const byte DATALENGTH_TOKEN_POS = 0;
        public const byte DATASCALE_TOKEN_POS = 1;
        public const byte DATACOLLATE_TOKEN_POS = 1;
        /// <summary>
        /// Slots of a query node, SELECT and SET sharing 2. The helpers below index queries with
        /// literals equal to these: 1 for the merge type read by GetMergeParentQueryToken, 2 for
        /// the select list, 6 for FROM, 7 for WHERE, 9 for HAVING and 12 as the first extension
        /// clause scanned by the join-option lookups.
        /// </summary>
        public const byte PARAMS_TOKEN_POS = 0;
        public const byte MERGETYPE_TOKEN_POS = 1;
        public const byte SELECT_TOKEN_POS = 2;
        public const byte SET_TOKEN_POS = 2;
        public const byte VALUE_TOKEN_POS = 3;
        public const byte QUERY_TOKEN_POS = 4;
        public const byte INTO_TOKEN_POS = 5;
        public const byte FROM_TOKEN_POS = 6;
        public const byte WHERE_TOKEN_POS = 7;
        public const byte GROUPBY_TOKEN_POS = 8;
        public const byte HAVING_TOKEN_POS = 9;
        public const byte MERGE_TOKEN_POS = 10;
        public const byte ORDERBY_TOKEN_POS = 11;
        public const byte EXT_TOKEN_POS = 12;

        /// <summary>
        /// Slots of a table node in the FROM list: ContainsInputParams reads slot 0 of a derived
        /// table as its query, slot 1 holds the table's own conditions, and slot 2 its joins, whose
        /// TargetToken is the joined table.
        /// </summary>
        public const byte TABLE_QUERY_TOKEN_POS = 0;
        public const byte TABLE_WHERE_TOKEN_POS = 1;
        public const byte TABLE_JOIN_TOKEN_POS = 2;
        /// <summary>
        /// Column slots; ContainsInputParams reads slot 0 of each select-list entry as that entry's
        /// expression.
        /// </summary>
        public const byte COLUMNREFINDEX_TOKEN_POS = 0;
        public const byte COLUMNREFCOLLATE_TOKEN_POS = 1;
        public const byte COLUMNREFORDER_TOKEN_POS = 2;
        public const byte COLUMNEXPR_TOKEN_POS = 0;
        public const byte COLUMNCOLLATE_TOKEN_POS = 1;
        public const byte COLUMNORDER_TOKEN_POS = 2;
        /// <summary>
        /// Object kinds as consecutive byte codes from 0 (DDL_NONE) to 17; being plain numbers
        /// rather than an enum, they carry no type checking, so passing a constant from the wrong
        /// group compiles silently.
        /// </summary>
        public const byte DDL_NONE = 0;
        public const byte DDL_DATABASE = 1;
        public const byte DDL_FUNCTION = 2;
        public const byte DDL_INDEX = 3;
        public const byte DDL_JOB = 4;
        public const byte DDL_STORE = 5;
        public const byte DDL_MIGRATOR = 6;
        public const byte DDL_PROCEDURE = 7;
        public const byte DDL_ROLE = 8;
        public const byte DDL_TABLE = 9;
        public const byte DDL_TEXTFILTER = 10;
        public const byte DDL_TEXTINDEX = 11;
        public const byte DDL_TRIGGER = 12;
        public const byte DDL_USER = 13;
        public const byte DDL_VIEW = 14;
        public const byte DDL_WORDGEN = 15;
        public const byte DDL_MODULE = 16;
        public const byte DDL_SESSIONSTATS = 17;
        public const byte PREPARESTMT_TOKEN_POS = 0;
        public const byte PREPARESQL_TOKEN_POS = 1;
        public const byte EXECSTMT_TOKEN_POS = 0;
        public const byte EXECSQL_TOKEN_POS = 0;
        public const byte EXECPARAMS_TOKEN_POS = 1;
        public const byte FETCHORIENT_TOKEN_POS = 0;
        public const byte FETCHCURSOR_TOKEN_POS = 1;
        public const byte FETCHSETS_TOKEN_POS = 2;
        public const byte FETCH_CURRENT = 0;
        public const byte FETCH_NEXT = 1;
        public const byte FETCH_PRIOR = 2;
        public const byte FETCH_FIRST = 3;
        public const byte FETCH_LAST = 4;
        public const byte FETCH_ABSOLUTE = 5;
        public const byte FETCH_RELATIVE = 6;
        public const byte REFRESHCURSOR_TOKEN_POS = 0;
        public const byte INSERTQUERY_TOKEN_POS = 0;
        public const byte UPDATEQUERY_TOKEN_POS = 0;
        public const byte DELETEQUERY_TOKEN_POS = 0;
        public const byte CURSORNAME_TOKEN_POS = 0;
        public const byte CURSORPARAMS_TOKEN_POS = 1;
        public const byte UPDATECURSORNAME_TOKEN_POS = 0;
        public const byte UPDATECURSORSET_TOKEN_POS = 1;
        public const byte DBNAME_TOKEN_POS = 0;
        public const byte DBNEWNAME_TOKEN_POS = 1;
        public const byte DBPATH_TOKEN_POS = 1;
        public const byte DBKEEPCONTENTS_TOKEN_POS = 1;
        public const byte DBENCRYPT_TOKEN_POS = 2;
        public const byte DBDESC_TOKEN_POS = 3;
        public const byte DBATTR_TOKEN_POS = 4;
        public const byte USERNAME_TOKEN_POS = 0;
        public const byte USERNEWNAME_TOKEN_POS = 1;
        public const byte USERPASS_TOKEN_POS = 1;
        public const byte USERDESC_TOKEN_POS = 2;
        public const byte USERATTR_TOKEN_POS = 3;
        public const byte ROLENAME_TOKEN_POS = 0;
        public const byte ROLENEWNAME_TOKEN_POS = 1;
        public const byte ROLEDESC_TOKEN_POS = 1;
        public const byte ROLEATTR_TOKEN_POS = 2;
        public const byte JOBNAME_TOKEN_POS = 0;
        public const byte JOBNEWNAME_TOKEN_POS = 1;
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
        public const byte JOBVERSION_TOKEN_POS = 14;
        public const byte JOBATTR_TOKEN_POS = 15;
        public const byte RUNTYPE_ONCE = 0;
        public const byte RUNTYPE_DAILY = 1;
        public const byte RUNTYPE_WEEKLY = 2;
        public const byte RUNTYPE_MONTHLY = 3;
        public const byte RUNTYPE_BYDAY = 4;
        public const byte RUNTYPE_BYWEEK = 5;
        public const byte RUNTYPE_HOURLY = 6;
        public const byte RUNTYPE_BYHOUR = 7;
        public const byte RUNTYPE_BYMINUTE = 8;
        public const byte RUNTYPE_SERVERSTART = 9;
        public const byte STORENAME_TOKEN_POS = 0;
        public const byte STORENEWNAME_TOKEN_POS = 1;
        public const byte STOREPATH_TOKEN_POS = 1;
        public const byte STOREKEEPCONTENTS_TOKEN_POS = 1;
        public const byte STOREADDR_TOKEN_POS = 2;
        public const byte STOREHOST_TOKEN_POS = 3;
        public const byte STOREPORT_TOKEN_POS = 4;
        public const byte STORESVC_TOKEN_POS = 5;
        public const byte STOREUSER_TOKEN_POS = 6;
        public const byte STOREPASS_TOKEN_POS = 7;
        public const byte STOREREMOTENAME_TOKEN_POS = 8;
        public const byte STORESIGNATURE_TOKEN_POS = 9;
        public const byte STOREENCRYPT_TOKEN_POS = 10;
        public const byte STOREENCRYPTPASS_TOKEN_POS = 11;
        public const byte STORECOMPRESS_TOKEN_POS = 12;
        public const byte STORETIMEOUT_TOKEN_POS = 13;
        public const byte STOREPING_TOKEN_POS = 14;
        public const byte STOREDESC_TOKEN_POS = 15;
        public const byte STOREATTR_TOKEN_POS = 16;
        public const byte FILESSTORE_TOKEN_POS = 0;
        public const byte FILESRCNAME_TOKEN_POS = 0;
        public const byte FILESRCSTORE_TOKEN_POS = 1;
        public const byte FILEDESTNAME_TOKEN_POS = 2;
        public const byte FILEDESTSTORE_TOKEN_POS = 3;
        public const byte PUBLISHDB_TOKEN_POS = 0;
        public const byte PUBLISHTABLES_TOKEN_POS = 1;
        public const byte PUBLISHTYPE_TOKEN_POS = 1;
        public const byte MODULENAME_TOKEN_POS = 0;
        public const byte MODULENEWNAME_TOKEN_POS = 1;
        public const byte MODULEPATH_TOKEN_POS = 1;
        public const byte MODULEDESC_TOKEN_POS = 2;
        public const byte TEXTFILTERNAME_TOKEN_POS = 0;
        public const byte TEXTFILTERNEWNAME_TOKEN_POS = 1;
        public const byte TEXTFILTERTYPE_TOKEN_POS = 1;
        public const byte TEXTFILTERMODULE_TOKEN_POS = 2;
        public const byte TEXTFILTERDESC_TOKEN_POS = 3;
        public const byte WORDGENNAME_TOKEN_POS = 0;
        public const byte WORDGENNEWNAME_TOKEN_POS = 1;
        public const byte WORDGENMODULE_TOKEN_POS = 1;
        public const byte WORDGENDESC_TOKEN_POS = 2;
        public const byte MIGRATORNAME_TOKEN_POS = 0;
        public const byte MIGRATORNEWNAME_TOKEN_POS = 1;
        public const byte MIGRATORMODULE_TOKEN_POS = 1;
        public const byte MIGRATORDESC_TOKEN_POS = 2;
        public const byte TABLENAME_TOKEN_POS = 0;
        public const byte TABLENEWNAME_TOKEN_POS = 1;
        public const byte TABLEAS_TOKEN_POS = 1;
        public const byte TABLEIGNORE_TOKEN_POS = 1;
        public const byte TABLEFROM_TOKEN_POS = 2;
        public const byte TABLEOPERATIONS_TOKEN_POS = 3;
        public const byte TABLEDESC_TOKEN_POS = 4;
        public const byte TABLEVERSION_TOKEN_POS = 5;
        public const byte TABLEREADONLY_TOKEN_POS = 6;
        public const byte TABLEENCRYPTED_TOKEN_POS = 7;
        public const byte TABLEINDEXPAGE_TOKEN_POS = 8;
        public const byte TABLEBLOBBLOCK_TOKEN_POS = 9;
        public const byte TABLEPUBLISHBLOCK_TOKEN_POS = 10;
        public const byte TABLEPUBLISHCOMPRESS_TOKEN_POS = 11;
        public const byte TABLEROWBUFFER_TOKEN_POS = 12;
        public const byte TABLEINDEXBUFFER_TOKEN_POS = 13;
        public const byte TABLEBLOBBUFFER_TOKEN_POS = 14;
        public const byte TABLEPUBLISHBUFFER_TOKEN_POS = 15;
        public const byte TABLEATTR_TOKEN_POS = 16;
        public const byte TABLENOBACKUP_TOKEN_POS = 17;
        public const byte TABLE_NORMAL = 0;
        public const byte TABLE_TEMPORARY = 1;
        public const byte ASQUERY_TOKEN_POS = 0;
        public const byte ASDATA_TOKEN_POS = 1;
        public const byte FROMTABLES_TOKEN_POS = 0;
        public const byte FROMUPDATES_TOKEN_POS = 1;
        public const byte FROMSTORE_TOKEN_POS = 2;
        public const byte LIKEIDENTITY_TOKEN_POS = 0;
        public const byte LIKEDEFAULTS_TOKEN_POS = 1;
        public const byte LIKEGENERATED_TOKEN_POS = 2;
        public const byte LIKECONSTRAINTS_TOKEN_POS = 3;
        public const byte LIKEINDEXES_TOKEN_POS = 4;
        public const byte LIKETRIGGERS_TOKEN_POS = 5;
        public const byte COLUMNTYPE_TOKEN_POS = 0;
        public const byte COLUMNNAME_TOKEN_POS = 0;
        public const byte COLUMNCOMPRESSION_TOKEN_POS = 1;
        public const byte COLUMNDEFAULT_TOKEN_POS = 2;
        public const byte COLUMNREQUIRED_TOKEN_POS = 3;
        public const byte COLUMNCONSTRAINTS_TOKEN_POS = 4;
        public const byte COLUMNDESC_TOKEN_POS = 5;
        public const byte COLUMNPOS_TOKEN_POS = 6;
        public const byte COLUMNRESTART_TOKEN_POS = 7;
        public const byte ERRORCODE_TOKEN_POS = 0;
        public const byte ERRORMSG_TOKEN_POS = 1;
        public const byte CONSTRAINTCOLUMNS_TOKEN_POS = 0;
        public const byte CONSTRAINTEXPR_TOKEN_POS = 0;
        public const byte CONSTRAINTNAME_TOKEN_POS = 0;
        public const byte CONSTRAINTTABLE_TOKEN_POS = 1;
        public const byte CONSTRAINTTABLECOLUMNS_TOKEN_POS = 2;
        public const byte CONSTRAINTUPDATE_TOKEN_POS = 3;
        public const byte CONSTRAINTDELETE_TOKEN_POS = 4;
        public const byte CONSTRAINTERROR_TOKEN_POS = 5;
        public const byte CONSTRAINTDESC_TOKEN_POS = 6;
        public const byte VIEWNAME_TOKEN_POS = 0;
        public const byte VIEWNEWNAME_TOKEN_POS = 1;
        public const byte VIEWDEF_TOKEN_POS = 1;
        public const byte VIEWCHECK_TOKEN_POS = 2;
        public const byte VIEWDESC_TOKEN_POS = 3;
        public const byte VIEWVERSION_TOKEN_POS = 4;
        public const byte VIEWATTR_TOKEN_POS = 5;
        public const byte INDEXNAME_TOKEN_POS = 0;
        public const byte INDEXTABLE_TOKEN_POS = 1;
        public const byte INDEXNEWNAME_TOKEN_POS = 2;
        public const byte INDEXCOLUMNS_TOKEN_POS = 2;
        public const byte INDEXDESC_TOKEN_POS = 3;
        public const byte INDEXWORDLEN_TOKEN_POS = 4;
        public const byte INDEXTYPECOLUMN_TOKEN_POS = 5;
        public const byte INDEXWORDGEN_TOKEN_POS = 6;
        public const byte INDEXNOBACKUP_TOKEN_POS = 7;
        public const byte TRIGGERNAME_TOKEN_POS = 0;
        public const byte TRIGGERROUTINE_TOKEN_POS = 0;
        public const byte TRIGGERCOLUMNS_TOKEN_POS = 1;
        public const byte TRIGGERTABLE_TOKEN_POS = 2;
        public const byte TRIGGERNEWNAME_TOKEN_POS = 3;
        public const byte TRIGGERPOS_TOKEN_POS = 3;
        public const byte TRIGGERCONDITION_TOKEN_POS = 4;
        public const byte TRIGGERDESC_TOKEN_POS = 5;
        public const byte TRIGGER_NONE = 0;
        public const byte TRIGGER_INSERT = 1;
        public const byte TRIGGER_UPDATE = 2;
        public const byte TRIGGER_DELETE = 3;
        public const byte TRIGGER_ALL = 4;
        public const byte TRIGGER_LOAD = 5;
        public const byte FUNCNAME_TOKEN_POS = 0;
        public const byte FUNCROUTINE_TOKEN_POS = 0;
        public const byte FUNCNEWNAME_TOKEN_POS = 1;
        public const byte FUNCDESC_TOKEN_POS = 1;
        public const byte FUNCVERSION_TOKEN_POS = 2;
        public const byte FUNCATTR_TOKEN_POS = 3;
        public const byte PROCNAME_TOKEN_POS = 0;
        public const byte PROCROUTINE_TOKEN_POS = 0;
        public const byte PROCNEWNAME_TOKEN_POS = 1;
        public const byte PROCDESC_TOKEN_POS = 1;
        public const byte PROCVERSION_TOKEN_POS = 2;
        public const byte PROCATTR_TOKEN_POS = 3;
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
        /// ROW_OLD and ROW_NEW equal OLDROW_TOKEN_POS and NEWROW_TOKEN_POS (0 and 1), so a row
        /// selector can be used directly as the argument index.
        /// </summary>
        public const byte ROW_OLD = 0;
        public const byte ROW_NEW = 1;
        public const byte PARAMTYPE_TOKEN_POS = 0;
        public const byte PARAMDESC_TOKEN_POS = 1;
        public const byte RETURNTYPE_TOKEN_POS = 0;
        public const byte BLOCKDECLARE_TOKEN_POS = 0;
        public const byte BLOCKCONTROL_TOKEN_POS = 1;
        public const byte BLOCKRETURN_TOKEN_POS = 2;
        public const byte BLOCKCLOSURE_TOKEN_POS = 3;
        public const byte BLOCK_CLOSURE_FINALLY = 0;
        public const byte BLOCK_CLOSURE_EXCEPT = 1;
        public const byte DECLAREVARS_TOKEN_POS = 0;
        public const byte DECLARETYPE_TOKEN_POS = 1;
        public const byte DECLARECARDINAL_TOKEN_POS = 2;
        public const byte DECLAREDEFAULT_TOKEN_POS = 3;
        public const byte CURSORRETURN_TOKEN_POS = 0;
        public const byte CURSORSTMT_TOKEN_POS = 1;
        public const byte CURSOR_ASENSITIVE = 0;
        public const byte CURSOR_SENSITIVE = 1;
        public const byte CURSOR_INSENSITIVE = 2;
        public const byte STARTTRANSTABLES_TOKEN_POS = 0;
        public const byte STARTTRANSTIMEOUT_TOKEN_POS = 1;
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
        public const byte MAINTNOBACKUP_TOKEN_POS = 2;
        public const byte MAINTSTRUCTURE_TOKEN_POS = 1;
        public const byte MAINTSTATS_TOKEN_POS = 2;
        public const byte CASTVALUE_TOKEN_POS = 0;
        public const byte CASTTYPE_TOKEN_POS = 1;
        public const byte CASTDATE_TOKEN_POS = 2;
        public const byte CASTTIME_TOKEN_POS = 3;
        public const byte CASTDECIMAL_TOKEN_POS = 4;
        public const byte CASTBOOLEAN_TOKEN_POS = 5;
        public const byte IMPORTEXPORT_FORMAT_DELIMITED = 0;
        public const byte IMPORTEXPORT_FORMAT_XML = 1;
        public const byte IMPORTTABLE_TOKEN_POS = 0;
        public const byte IMPORTFILE_TOKEN_POS = 1;
        public const byte IMPORTSTORE_TOKEN_POS = 2;
        public const byte IMPORTCOLUMNS_TOKEN_POS = 3;
        public const byte IMPORTENCODE_TOKEN_POS = 4;
        public const byte IMPORTDELIM_TOKEN_POS = 5;
        public const byte IMPORTQUOTE_TOKEN_POS = 6;
        public const byte IMPORTDATE_TOKEN_POS = 7;
        public const byte IMPORTTIME_TOKEN_POS = 8;
        public const byte IMPORTDECIMAL_TOKEN_POS = 9;
        public const byte IMPORTBOOLEAN_TOKEN_POS = 10;
        public const byte IMPORTHEADERS_TOKEN_POS = 11;
        public const byte IMPORTMAXROWS_TOKEN_POS = 12;
        public const byte SESSIONID_TOKEN_POS = 0;
        public const byte GRANTPRIVILEGES_TOKEN_POS = 0;
        public const byte GRANTOBJECT_TOKEN_POS = 1;
        public const byte GRANTAUTHS_TOKEN_POS = 2;
        public const byte GRANTROLES_TOKEN_POS = 0;
        public const byte GRANTUSERS_TOKEN_POS = 1;
        public const byte BACKUPDB_TOKEN_POS = 0;
        public const byte BACKUPNAME_TOKEN_POS = 1;
        public const byte BACKUPSTORE_TOKEN_POS = 2;
        public const byte BACKUPTABLES_TOKEN_POS = 3;
        public const byte BACKUPDESC_TOKEN_POS = 4;
        public const byte BACKUPCOMPRESS_TOKEN_POS = 5;
        public const byte BACKUPCATALOG_TOKEN_POS = 6;
        public const byte BACKUPCATALOGONLY_TOKEN_POS = 7;
        public const byte BACKUPUPDATES_TOKEN_POS = 8;
        public const byte BACKUPSSTORE_TOKEN_POS = 0;
        public const byte RESTOREDB_TOKEN_POS = 0;
        public const byte RESTORENAME_TOKEN_POS = 1;
        public const byte RESTORESTORE_TOKEN_POS = 2;
        public const byte RESTORETABLES_TOKEN_POS = 3;
        public const byte RESTORECATALOG_TOKEN_POS = 4;
        public const byte RESTORECATALOGONLY_TOKEN_POS = 5;
        public const byte RESTORERESETPUBLISH_TOKEN_POS = 6;
        public const byte COMPAREDB_TOKEN_POS = 0;
        public const byte COMPARETODB_TOKEN_POS = 1;
        public const byte COMPARETERMCHAR_TOKEN_POS = 2;
        public const byte SAVEUPDATESDB_TOKEN_POS = 0;
        public const byte SAVEUPDATESNAME_TOKEN_POS = 1;
        public const byte SAVEUPDATESSTORE_TOKEN_POS = 2;
        public const byte SAVEUPDATESTABLES_TOKEN_POS = 3;
        public const byte SAVEUPDATESDESC_TOKEN_POS = 4;
        public const byte SAVEUPDATESCOMPRESS_TOKEN_POS = 5;
        public const byte SAVEUPDATESEMPTY_TOKEN_POS = 6;
        public const byte UPDATESSTORE_TOKEN_POS = 0;
        public const byte LOADUPDATESDB_TOKEN_POS = 0;
        public const byte LOADUPDATESNAME_TOKEN_POS = 1;
        public const byte LOADUPDATESSTORE_TOKEN_POS = 2;
        public const byte LOADUPDATESTABLES_TOKEN_POS = 3;
        public const byte LOADUPDATESIGNORE_TOKEN_POS = 4;
        public const byte LOADUPDATESNOTRIGGER_TOKEN_POS = 5;
        public const byte MIGRATEMIGRATOR_TOKEN_POS = 0;
        public const byte MIGRATEPARAMS_TOKEN_POS = 1;
        public const byte MIGRATEDATA_TOKEN_POS = 2;
        public const byte INFOCOLLATE_TOKEN_POS = 0;
        public const byte LOGEVENTDESC_TOKEN_POS = 0;

        /// <summary>
        /// Combines the scan kinds of the two sides of an AND: equal kinds are kept, and any mix
        /// yields OPTIMIZE_INDEXROW_SCAN. Example: INDEX_SCAN (2) with ROW_SCAN (0) gives 1, while
        /// INDEX_SCAN with INDEX_SCAN gives 2. The values are not range-checked, so an unknown
        /// value passes through when both sides carry it.
        /// </summary>
        public static int EvaluateAndOptimizeTypes(int LeftType, int RightType) {
            int result;
            if (LeftType == RightType) {
                result = LeftType;
            }
            else {
                result = OPTIMIZE_INDEXROW_SCAN;
            }
            return result;
        }

        /// <summary>
        /// Combines the scan kinds of the two sides of an OR. Equal kinds are kept; otherwise a
        /// side that is INDEX_SCAN with its force flag set gives INDEXROW_SCAN, and every other mix
        /// falls back to ROW_SCAN. Example: forced INDEX_SCAN with ROW_SCAN gives 1, unforced
        /// INDEX_SCAN with INDEXROW_SCAN gives 0. Both force branches return the same value, so
        /// testing left before right does not change the outcome.
        /// </summary>
        public static int EvaluateOrOptimizeTypes(int LeftType, bool LeftForceIndexScan, int RightType, bool RightForceIndexScan) {
            int result;
            if (LeftType == RightType) {
                result = LeftType;
            } else if (LeftType == OPTIMIZE_INDEX_SCAN && LeftForceIndexScan) {
                result = OPTIMIZE_INDEXROW_SCAN;
            } else if (RightType == OPTIMIZE_INDEX_SCAN && RightForceIndexScan) {
                result = OPTIMIZE_INDEXROW_SCAN;
            } else {
                result = OPTIMIZE_ROW_SCAN;
            }
            return result;
        }

        /// <summary>
        /// Deep-copies a whole tree and then relinks the copy; a null root gives null.
        /// CopyNextToken leaves SourceToken and TargetToken as Assign set them, so the second pass
        /// repoints, inside each copied query, every link equal to a select column's or table
        /// reference's AssignedToken to that copied node itself.
        /// </summary>
        public static TEDBExprToken CopyTokens(TEDBExprToken Token) {
            TEDBExprToken result = null;
            if (Token != null) {
                result = CopyNextToken(Token);
                ResetSourceTokenForTokens(result);
            }
            return result;
        }

        /// <summary>
        /// Recursive worker for CopyTokens; Token must not be null. Builds a fresh node through
        /// Assign, then copies the left child, the right child and each argument in index order. A
        /// null argument slot is written back as null at the same index, so argument count and
        /// positions match the source, which the fixed slot layouts of queries and tables depend
        /// on. No link fixing happens here.
        /// </summary>
        public static TEDBExprToken CopyNextToken(TEDBExprToken Token) {
            int i;
            int count;
            TEDBExprToken result = new TEDBExprToken();
            result.Assign(Token, false);
            if (Token.LeftToken != null) {
                result.LeftToken = CopyNextToken(Token.LeftToken);
            }
            if (Token.RightToken != null) {
                result.RightToken = CopyNextToken(Token.RightToken);
            }
            if (Token.NumArguments > 0) {
                // Loop idiom used throughout: count starts as NumArguments - 1, the body runs only
                // if that is at least the start index, and count is then raised by one so the
                // do-while stops after the last index. Example: NumArguments 3 gives count 2, then
                // 3, and i visits 0, 1, 2; NumArguments 0 gives -1 and the body is skipped.
                i = 0;
                count = Token.NumArguments - 1;
                if (count >= i) {
                    count++;
                    do {
                        if (Token.ArgumentTokens[i] != null) {
                            result.SetArgument(i, CopyNextToken(Token.ArgumentTokens[i]));
                        }
                        else {
                            result.SetArgument(i, null);
                        }
                        i++;
                    } while (i != count);
                }
            }
            return result;
        }

        /// <summary>
        /// Entry point for relinking after a copy; null is ignored. Passing both replacement
        /// arguments as null starts the walk in search mode, where each select column or table
        /// reference triggers a replacement pass over its enclosing query.
        /// </summary>
        public static void ResetSourceTokenForTokens(TEDBExprToken Token) {
            if (Token != null) {
                ResetSourceTokenForNextToken(Token, null, null);
            }
        }

        /// <summary>
        /// Runs in one of two modes chosen by the last two arguments. With both non-null it
        /// replaces: any SourceToken or TargetToken on this node equal to OldSourceToken becomes
        /// NewSourceToken. Otherwise it searches: a select column or table reference starts a
        /// replacement pass over its nearest enclosing query, swapping its AssignedToken for
        /// itself. Either way it then recurses into the left child, right child and non-null
        /// arguments with the same pair, so a replacement covers the whole subtree.
        /// </summary>
        public static void ResetSourceTokenForNextToken(TEDBExprToken Token, TEDBExprToken OldSourceToken, TEDBExprToken NewSourceToken) {
            int i;
            int count;
            TEDBExprToken parentQueryToken;
            if (OldSourceToken != null && NewSourceToken != null) {
                // System.Object.Equals is true when both are the same object or the first's Equals
                // accepts the second, and false when only one is null; since OldSourceToken is
                // non-null here, a null link never matches.
                if (System.Object.Equals(Token.SourceToken, OldSourceToken)) {
                    Token.SourceToken = NewSourceToken;
                }
                if (System.Object.Equals(Token.TargetToken, OldSourceToken)) {
                    Token.TargetToken = NewSourceToken;
                }
            }
            else {
                switch (Token.TokenType) {
                    case TEDBTokenType.ttSELECTCOLUMN:
                    case TEDBTokenType.ttTABLEREF:
                        // The replacement pass starts at the parent query rather than at this
                        // node, so links in sibling clauses of that query (WHERE, joins, other
                        // columns) are rewritten too. A node with no enclosing query is left
                        // alone.
                        parentQueryToken = GetParentQueryToken(Token);
                        if (parentQueryToken != null) {
                            ResetSourceTokenForNextToken(parentQueryToken, Token.AssignedToken, Token);
                        }
                        break;
                }
            }
            if (Token.LeftToken != null) {
                ResetSourceTokenForNextToken(Token.LeftToken, OldSourceToken, NewSourceToken);
            }
            if (Token.RightToken != null) {
                ResetSourceTokenForNextToken(Token.RightToken, OldSourceToken, NewSourceToken);
            }
            if (Token.NumArguments > 0) {
                i = 0;
                count = Token.NumArguments - 1;
                if (count >= i) {
                    count++;
                    do {
                        if (Token.ArgumentTokens[i] != null) {
                            ResetSourceTokenForNextToken(Token.ArgumentTokens[i], OldSourceToken, NewSourceToken);
                        }
                        i++;
                    } while (i != count);
                }
            }
        }

        /// <summary>
        /// Null-tolerant entry for structural comparison: two nulls are equal, exactly one null is
        /// unequal, and two trees go to CompareNextToken.
        /// </summary>
        public static bool CompareTokens(TEDBExprToken FirstToken, TEDBExprToken SecondToken) {
            bool result = false;
            if (FirstToken != null && SecondToken != null) {
                result = CompareNextToken(FirstToken, SecondToken);
            } else if (FirstToken == null && SecondToken == null) {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Both arguments must be non-null. The left subtrees must both be absent or compare equal,
        /// then the right subtrees the same way, then the argument counts must match and each
        /// argument pair must be both null or equal; the node's own Compare with true is applied
        /// once its children have matched, or directly when it has no arguments. The walk is
        /// depth-first, left side first, and a mismatch at any stage returns false without visiting
        /// later parts.
        /// </summary>
        public static bool CompareNextToken(TEDBExprToken FirstToken, TEDBExprToken SecondToken) {
            bool result = false;
            if (FirstToken.LeftToken != null && SecondToken.LeftToken != null) {
                result = CompareNextToken(FirstToken.LeftToken, SecondToken.LeftToken);
            } else if (FirstToken.LeftToken == null && SecondToken.LeftToken == null) {
                result = true;
            }
            if (result) {
                result = false;
                if (FirstToken.RightToken != null && SecondToken.RightToken != null) {
                    result = CompareNextToken(FirstToken.RightToken, SecondToken.RightToken);
                } else if (FirstToken.RightToken == null && SecondToken.RightToken == null) {
                    result = true;
                }
                if (result) {
                    result = false;
                    if (FirstToken.NumArguments == SecondToken.NumArguments) {
                        if (FirstToken.NumArguments > 0) {
                            int count = FirstToken.NumArguments - 1;
                            int i = 0;
                            if (count >= i) {
                                count++;
                                do {
                                    // Reset for each argument so every pair has to prove itself; a
                                    // pair that fails breaks out of the loop with false.
                                    result = false;
                                    if (FirstToken.ArgumentTokens[i] != null && SecondToken.ArgumentTokens[i] != null) {
                                        result = CompareNextToken(FirstToken.ArgumentTokens[i], SecondToken.ArgumentTokens[i]);
                                    } else if (FirstToken.ArgumentTokens[i] == null && SecondToken.ArgumentTokens[i] == null) {
                                        result = true;
                                    }
                                    if (result) {
                                        result = FirstToken.Compare(SecondToken, true);
                                    } else {
                                        break;
                                    }
                                    i++;
                                } while (i != count);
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
        /// Frees a tree through a ref so the caller's variable is passed on to FreeNextToken with
        /// the nodes; a null tree is ignored. Nothing here clears UpperToken links or other
        /// references that point at the freed nodes, so the caller must drop those itself.
        /// </summary>
        public static void FreeTokens(ref TEDBExprToken Tokens) {
            if (Tokens != null) {
                FreeNextToken(ref Tokens);
            }
        }

        public static void FreeNextToken(ref TEDBExprToken Token) {
            // Children go first and the node last (post-order), so each node's child fields are
            // read while it is still intact. The backing fields FLeftToken and FRightToken are
            // passed because ref needs a field or variable, not a property.
            if (Token.FLeftToken != null) {
                FreeNextToken(ref Token.FLeftToken);
            }
            if (Token.FRightToken != null) {
                FreeNextToken(ref Token.FRightToken);
            }
            int count;
            TEDBExprToken argumentToken;
            if (Token.NumArguments > 0) {
                count = Token.NumArguments - 1;
                int i = 0;
                if (count >= i) {
                    count++;
                    do {
                        // The slot is copied into a local so it can be passed by ref.
                        argumentToken = Token.ArgumentTokens[i];
                        if (argumentToken != null) {
                            FreeNextToken(ref argumentToken);
                        }
                        i++;
                    } while (i != count);
                }
            }
            // FreeAndNil takes a ref object, so the node goes through an object variable and is
            // cast back; the as cast gives null if FreeAndNil cleared the variable, and that value
            // reaches the caller through ref.
            object obj = Token;
            edbcommon.FreeAndNil(ref obj);
            Token = obj as TEDBExprToken;
        }

        /// <summary>
        /// Builds a new ttBINARY node joining two existing subtrees under Operator; the children
        /// are attached, not copied, so they now hang under the returned node and FreeTokens on it
        /// would free them too. DataType is set to 4, the same value RemoveNots gives the NOT nodes
        /// it creates.
        /// </summary>
        public static TEDBExprToken CreateBinaryToken(TEDBTokenOperator Operator, TEDBExprToken LeftToken, TEDBExprToken RightToken) {
            TEDBExprToken left = new TEDBExprToken();
            left.TokenType = TEDBTokenType.ttBINARY;
            left.TokenOperator = Operator;
            left.DataType = 4;
            left.LeftToken = LeftToken;
            left.RightToken = RightToken;
            return left;
        }

        /// <summary>
        /// Mirrors a comparison for swapped operands, so that a &gt; b can be rewritten b &lt; a:
        /// GT and LT trade places, GE and LE trade places, and EQ and NE stay as they are. Any
        /// other operator, such as AND or LIKE, is left unchanged. It does not move the operands;
        /// ReverseBinaryTokenOperator pairs it with ReverseBinaryTokens.
        /// </summary>
        public static void ReverseBinaryOperator(TEDBExprToken Token) {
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
        /// Swaps the two children through a temporary. Alone it changes the meaning of an ordered
        /// comparison, which is why it is paired with ReverseBinaryOperator; for EQ and NE the swap
        /// by itself keeps the meaning.
        /// </summary>
        public static void ReverseBinaryTokens(TEDBExprToken Token) {
            TEDBExprToken exprToken = Token.RightToken;
            Token.RightToken = Token.LeftToken;
            Token.LeftToken = exprToken;
        }

        /// <summary>
        /// The two steps touch different fields, so their order does not matter. Example: price
        /// &gt;= 10 becomes 10 &lt;= price.
        /// </summary>
        public static void ReverseBinaryTokenOperator(TEDBExprToken Token) {
            ReverseBinaryOperator(Token);
            ReverseBinaryTokens(Token);
        }

        /// <summary>
        /// Replaces an operator with its logical negation: comparisons go to their complements (EQ
        /// to NE, GT to LE, GE to LT and back), and AND and OR swap, which is De Morgan's rule once
        /// RemoveNots has negated both children. NONE, ADD and every unlisted operator stay as they
        /// are. Example: NOT (qty &gt; 5) becomes qty &lt;= 5.
        /// </summary>
        public static void FlipBinaryOperator(TEDBExprToken Token) {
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
                case TEDBTokenOperator.toNONE:
                    break;
                case TEDBTokenOperator.toADD:
                    break;
            }
        }

        /// <summary>
        /// Negation table for extended predicates: each of IS NULL, LIKE, BETWEEN, IN, CONTAINS and
        /// CONTAINS ANY maps to its NOT form and each NOT form maps back, so applying it twice
        /// restores the original. Operators outside these twelve are left alone.
        /// </summary>
        public static void FlipExtBinaryOperator(TEDBExprToken Token) {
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
                case TEDBTokenOperator.toCONTAINSANY:
                    Token.TokenOperator = TEDBTokenOperator.toNOTCONTAINSANY;
                    break;
                case TEDBTokenOperator.toNOTCONTAINSANY:
                    Token.TokenOperator = TEDBTokenOperator.toCONTAINSANY;
                    break;
            }
        }

        /// <summary>
        /// Exchanges where two nodes hang: LeftToken goes into the child slot RightToken occupied
        /// under its parent, and RightToken into LeftToken's old slot. Both nodes must have a
        /// non-null UpperToken. The slot is found by testing whether the node is its parent's left
        /// child; if not, the right slot is written. The UpperToken values of the two nodes are not
        /// assigned here.
        /// </summary>
        public static void SwitchTokens(TEDBExprToken LeftToken, TEDBExprToken RightToken) {
            TEDBExprToken upperToken = LeftToken.UpperToken;
            TEDBExprToken rightToken = RightToken.UpperToken;
            if (System.Object.Equals(upperToken.LeftToken, LeftToken)) {
                upperToken.LeftToken = RightToken;
            } else {
                upperToken.RightToken = RightToken;
            }
            if (System.Object.Equals(rightToken.LeftToken, RightToken)) {
                rightToken.LeftToken = LeftToken;
            } else {
                rightToken.RightToken = LeftToken;
            }
        }

        /// <summary>
        /// Pushes NOT down the tree and removes NOT nodes. FlipOperator records whether an odd
        /// number of NOTs is above, so comparisons and AND/OR are inverted in place (De Morgan);
        /// any other operand is put under a new NOT node.
        /// Callers must use the returned token, since a NOT node is replaced by its operand and
        /// freed.
        /// </summary>
        public static TEDBExprToken RemoveNots(TEDBExprToken Token, bool FlipOperator) {
            TEDBExprToken result;
            result = Token;
            TEDBExprToken exprToken;
            object obj;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    switch (Token.TokenOperator) {
                        case TEDBTokenOperator.toAND:
                        case TEDBTokenOperator.toOR:
                            // Each recursive result is stored back because a NOT child is replaced
                            // by its operand. Only AND and OR pass the flag down, so a
                            // comparison's operands are never rewritten here; only its operator is
                            // flipped below. Example: NOT (a = 1 AND b > 2) reaches this AND with
                            // true, its children become a <> 1 and b <= 2, and the AND then
                            // becomes OR.
                            Token.LeftToken = RemoveNots(Token.LeftToken, FlipOperator);
                            Token.RightToken = RemoveNots(Token.RightToken, FlipOperator);
                            break;
                    }
                    if (FlipOperator) {
                        FlipBinaryOperator(Token);
                    }
                    break;
                case TEDBTokenType.ttEXTBINARY:
                    if (FlipOperator) {
                        FlipExtBinaryOperator(Token);
                    }
                    break;
                case TEDBTokenType.ttUNARY:
                    if (Token.TokenOperator == TEDBTokenOperator.toNOT) {
                        // A NOT toggles the flag for its operand, so NOT NOT x comes back as x
                        // unchanged. The operand takes the NOT node's place and inherits its
                        // parent link, and only the NOT node itself is freed.
                        result = RemoveNots(Token.LeftToken, !FlipOperator);
                        result.UpperToken = Token.UpperToken;
                        exprToken = Token;
                        obj = exprToken;
                        edbcommon.FreeAndNil(ref obj);
                        exprToken = obj as TEDBExprToken;
                    } else {
                        result = RemoveNots(Token.LeftToken, false);
                    }
                    break;
                default:
                    // A column, a constant, EXISTS or a function has no inverted form, so it
                    // keeps its negation under a NOT node of its own.
                    if (FlipOperator) {
                        // The new NOT node's UpperToken is not set here; it takes Token's place
                        // only when the caller stores the return value, as the AND/OR branch above
                        // does.
                        result = new TEDBExprToken();
                        result.TokenType = TEDBTokenType.ttUNARY;
                        result.TokenOperator = TEDBTokenOperator.toNOT;
                        result.DataType = 4;
                        result.LeftToken = Token;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// True when the expression calls a user-defined function (a ttFUNCREF with toUDF) anywhere
        /// through binary, unary, extended-binary, row-value and built-in function arguments. Other
        /// node kinds, including ttQUERY, return false without being searched, so a UDF inside a
        /// subquery is not reported. Token must not be null, and a binary node's two children must
        /// not be null.
        /// </summary>
        public static bool ContainsFunctions(TEDBExprToken Token) {
            int i;
            bool result = false;
            int found;
            int count;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        // found only holds the OR of the two sides; the && short-circuits, so the
                        // right side is not searched when the left already matched.
                        if (!ContainsFunctions(Token.LeftToken) && !ContainsFunctions(Token.RightToken)) {
                            found = 0;
                        } else {
                            found = 1;
                        }
                        result = (found != 0);
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    // Once result is true the && short-circuits and later
                                    // arguments are not searched, while found stays 1 and keeps
                                    // result true; null argument slots are skipped.
                                    if (!result && !ContainsFunctions(Token.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
                case TEDBTokenType.ttFUNCREF:
                    {
                        // A UDF is reported at once; a built-in function only matches through its
                        // arguments.
                        if (Token.TokenOperator == TEDBTokenOperator.toUDF) {
                            result = true;
                        } else {
                            count = Token.NumArguments - 1;
                            i = 0;
                            if (count >= i) {
                                count++;
                                do {
                                    if (Token.ArgumentTokens[i] != null) {
                                        if (!result && !ContainsFunctions(Token.ArgumentTokens[i])) {
                                            found = 0;
                                        } else {
                                            found = 1;
                                        }
                                        result = (found != 0);
                                    }
                                    i++;
                                } while (i != count);
                            }
                        }
                        break;
                    }
                case TEDBTokenType.ttUNARY:
                    result = ContainsFunctions(Token.LeftToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// True when a ttCOLUMNREF is reachable through binary and unary operands and the arguments
        /// of extended-binary, function and row-value nodes. Select-column references
        /// (ttSELECTCOLUMNREF), constants and subqueries do not count, and a subquery is not
        /// entered. ReferencesMultipleTables and ExpressionDependsUponTable call this before
        /// enumerating columns with GetColumnToken.
        /// </summary>
        public static bool ContainsColumns(TEDBExprToken Token) {
            bool result = false;
            int found;
            int count;
            int i;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        if (!ContainsColumns(Token.LeftToken) && !ContainsColumns(Token.RightToken)) {
                            found = 0;
                        } else {
                            found = 1;
                        }
                        result = (found != 0);
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    if (!result && !ContainsColumns(Token.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
                case TEDBTokenType.ttCOLUMNREF:
                    result = true;
                    break;
                case TEDBTokenType.ttUNARY:
                    result = ContainsColumns(Token.LeftToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Tells whether an operand is nothing but column references: a lone ttCOLUMNREF, or a row
        /// value whose every argument is one. A row value with no arguments counts as true; any
        /// other kind, including a column inside a function, is false. Each row-value argument must
        /// be non-null, since its TokenType is read directly. Example: (a, b) gives true, (a, 1)
        /// gives false at the second argument.
        /// </summary>
        public static bool ContainsAllColumnReferences(TEDBExprToken Token) {
            int count;
            bool result;
            switch (Token.TokenType) {
                case TEDBTokenType.ttCOLUMNREF:
                    result = true;
                    break;
                case TEDBTokenType.ttROWVALUE:
                    result = true;
                    count = Token.NumArguments - 1;
                    int i = 0;
                    if (count >= i) {
                        count++;
                        do {
                            if (Token.ArgumentTokens[i].TokenType != TEDBTokenType.ttCOLUMNREF) {
                                result = false;
                                // This break leaves only the do-while; the break after the loop
                                // then leaves the switch case.
                                break;
                            }
                            i++;
                        } while (i != count);
                        break;
                    }
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// True when the expression holds a column reference whose SourceToken is not argument 0 of
        /// its nearest enclosing query's FROM slot. A column in a query without a FROM slot, or
        /// outside any query, does not count. The search covers the same node kinds as
        /// ContainsColumns and does not enter subqueries.
        /// </summary>
        public static bool ContainsCorrelatedColumns(TEDBExprToken Token) {
            bool result = false;
            int found;
            int count;
            int i;
            TEDBExprToken parentQueryToken;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        if (!ContainsCorrelatedColumns(Token.LeftToken) && !ContainsCorrelatedColumns(Token.RightToken)) {
                            found = 0;
                        } else {
                            found = 1;
                        }
                        result = (found != 0);
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    if (!result && !ContainsCorrelatedColumns(Token.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
                case TEDBTokenType.ttCOLUMNREF:
                    {
                        parentQueryToken = GetParentQueryToken(Token);
                        if (parentQueryToken != null && parentQueryToken.ArgumentTokens[6] != null && !System.Object.Equals(Token.SourceToken, parentQueryToken.ArgumentTokens[6].ArgumentTokens[0])) {
                            result = true;
                        }
                        break;
                    }
                case TEDBTokenType.ttUNARY:
                    result = ContainsCorrelatedColumns(Token.LeftToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same search shape as ContainsColumns, but it matches ttSELECTCOLUMNREF nodes instead of
        /// ttCOLUMNREF, so a plain column reference yields false here.
        /// </summary>
        public static bool ContainsSelectColumns(TEDBExprToken Token) {
            bool result = false;
            int found;
            int count;
            int i;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        if (!ContainsSelectColumns(Token.LeftToken) && !ContainsSelectColumns(Token.RightToken)) {
                            found = 0;
                        }
                        else {
                            found = 1;
                        }
                        result = (found != 0);
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    if (!result && !ContainsSelectColumns(Token.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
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
        /// Same search shape as ContainsColumns, matching ttCONST nodes. Constants inside a
        /// subquery are not seen, since ttQUERY is not entered. Example: price * 2 &gt; cost
        /// returns true from the 2 under the multiplication.
        /// </summary>
        public static bool ContainsConstants(TEDBExprToken Token) {
            bool result = false;
            int found;
            int count;
            int i;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        if (!ContainsConstants(Token.LeftToken) && !ContainsConstants(Token.RightToken)) {
                            found = 0;
                        } else {
                            found = 1;
                        }
                        result = (found != 0);
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    if (!result && !ContainsConstants(Token.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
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
        /// True when the expression uses one of the nine aggregate operators listed below (AVG
        /// through SUMSQUARE) outside any subquery. Other function calls are searched through their
        /// arguments, so a non-aggregate function wrapping MAX(x) counts; ttQUERY is not a case, so
        /// an aggregate found only inside a subquery does not make the outer expression aggregate.
        /// </summary>
        public static bool ContainsAggregates(TEDBExprToken Token) {
            int i;
            int found;
            int count;
            bool result = false;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        if (!ContainsAggregates(Token.LeftToken) && !ContainsAggregates(Token.RightToken)) {
                            found = 0;
                        } else {
                            found = 1;
                        }
                        result = (found != 0);
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    if (!result && !ContainsAggregates(Token.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
                case TEDBTokenType.ttFUNCREF:
                    switch (Token.TokenOperator) {
                        case TEDBTokenOperator.toAVG:
                        case TEDBTokenOperator.toCOUNT:
                        case TEDBTokenOperator.toLIST:
                        case TEDBTokenOperator.toMAX:
                        case TEDBTokenOperator.toMIN:
                        case TEDBTokenOperator.toRUNSUM:
                        case TEDBTokenOperator.toSTDDEV:
                        case TEDBTokenOperator.toSUM:
                        case TEDBTokenOperator.toSUMSQUARE:
                            result = true;
                            break;
                        default:
                            {
                                count = Token.NumArguments - 1;
                                i = 0;
                                if (count >= i) {
                                    count++;
                                    do {
                                        if (Token.ArgumentTokens[i] != null) {
                                            if (!result && !ContainsAggregates(Token.ArgumentTokens[i])) {
                                                found = 0;
                                            } else {
                                                found = 1;
                                            }
                                            result = (found != 0);
                                        }
                                        i++;
                                    } while (i != count);
                                }
                                break;
                            }
                    }

                    break;
                case TEDBTokenType.ttUNARY:
                    result = ContainsAggregates(Token.LeftToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// True when any ttQUERY node appears among the operands and arguments; the subquery itself
        /// is not searched further. A subquery held as an argument of an extended predicate is
        /// reached through that argument list.
        /// </summary>
        public static bool ContainsQueries(TEDBExprToken Token) {
            bool result = false;
            int found;
            int count;
            int i;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        if (!ContainsQueries(Token.LeftToken) && !ContainsQueries(Token.RightToken)) {
                            found = 0;
                        } else {
                            found = 1;
                        }
                        result = (found != 0);
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    if (!result && !ContainsQueries(Token.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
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
        /// Like ContainsQueries, but a subquery counts only when its own operator is toCORRELATED;
        /// its content is not examined, so the result depends on that marker being set on the query
        /// node.
        /// </summary>
        public static bool ContainsCorrelatedQueries(TEDBExprToken Token) {
            bool result = false;
            int found;
            int count;
            int i;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        if (!ContainsCorrelatedQueries(Token.LeftToken) && !ContainsCorrelatedQueries(Token.RightToken)) {
                            found = 0;
                        } else {
                            found = 1;
                        }
                        result = (found != 0);
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    if (!result && !ContainsCorrelatedQueries(Token.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
                case TEDBTokenType.ttQUERY:
                    result = (Token.TokenOperator == TEDBTokenOperator.toCORRELATED);
                    break;
                case TEDBTokenType.ttUNARY:
                    result = ContainsCorrelatedQueries(Token.LeftToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// True when an INPUT or OUTPUT dynamic parameter reference is reachable. Unlike the other
        /// Contains helpers it enters subqueries: for a ttQUERY it searches each select-list
        /// expression, each FROM table's derived query, table conditions and joins, the WHERE
        /// conditions and the HAVING expression. Slots 8 and 11 (GROUP BY and ORDER BY by the
        /// constants above) are not searched.
        /// </summary>
        public static bool ContainsInputParams(TEDBExprToken Token) {
            bool result = false;
            int found;
            int count;
            int i;
            int j;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        if (!ContainsInputParams(Token.LeftToken) && !ContainsInputParams(Token.RightToken)) {
                            found = 0;
                        } else {
                            found = 1;
                        }
                        result = (found != 0);
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    if (!result && !ContainsInputParams(Token.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
                case TEDBTokenType.ttQUERY:
                    {
                        // Slot 2 is read without a null check, so every query reaching here must
                        // carry a select list, and each entry must be non-null with its expression
                        // in argument 0.
                        TEDBExprToken selectToken = Token.ArgumentTokens[2];
                        count = selectToken.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (!result && !ContainsInputParams(selectToken.ArgumentTokens[i].ArgumentTokens[0])) {
                                    found = 0;
                                } else {
                                    found = 1;
                                }
                                result = (found != 0);
                                i++;
                            } while (i != count);
                        }
                        if (Token.ArgumentTokens[6] != null) {
                            TEDBExprToken fromToken = Token.ArgumentTokens[6];
                            int tableCount = fromToken.NumArguments - 1;
                            i = 0;
                            if (tableCount >= i) {
                                tableCount++;
                                TEDBExprToken tableToken;
                                TEDBExprToken tableWhereToken;
                                TEDBExprToken tableJoinsToken;
                                do {
                                    tableToken = fromToken.ArgumentTokens[i];
                                    // A derived table's query sits in the table's slot 0 and is
                                    // searched as a nested ttQUERY, so parameters are found at any
                                    // nesting depth.
                                    if (tableToken.TokenOperator == TEDBTokenOperator.toDERIVED) {
                                        if (!result && !ContainsInputParams(tableToken.ArgumentTokens[0])) {
                                            found = 0;
                                        } else {
                                            found = 1;
                                        }
                                        result = (found != 0);
                                    }
                                    // Slots 1 and 2 of every FROM table are read unconditionally;
                                    // an empty condition or join list has NumArguments 0 and is
                                    // skipped by the loop guard.
                                    tableWhereToken = tableToken.ArgumentTokens[1];
                                    int whereCount = tableWhereToken.NumArguments - 1;
                                    j = 0;
                                    if (whereCount >= j) {
                                        whereCount++;
                                        do {
                                            if (!result && !ContainsInputParams(tableWhereToken.ArgumentTokens[j])) {
                                                found = 0;
                                            } else {
                                                found = 1;
                                            }
                                            result = (found != 0);
                                            j++;
                                        } while (j != whereCount);
                                    }
                                    tableJoinsToken = tableToken.ArgumentTokens[2];
                                    int joinCount = tableJoinsToken.NumArguments - 1;
                                    j = 0;
                                    if (joinCount >= j) {
                                        joinCount++;
                                        do {
                                            if (!result && !ContainsInputParams(tableJoinsToken.ArgumentTokens[j])) {
                                                found = 0;
                                            } else {
                                                found = 1;
                                            }
                                            result = (found != 0);
                                            j++;
                                        } while (j != joinCount);
                                    }
                                    i++;
                                } while (i != tableCount);
                            }
                        }

                        if (Token.ArgumentTokens[7] != null) {
                            TEDBExprToken whereToken = Token.ArgumentTokens[7];
                            int conditionCount = whereToken.NumArguments - 1;
                            i = 0;
                            if (conditionCount >= i) {
                                conditionCount++;
                                do {
                                    if (!result && !ContainsInputParams(whereToken.ArgumentTokens[i])) {
                                        found = 0;
                                    } else {
                                        found = 1;
                                    }
                                    result = (found != 0);
                                    i++;
                                } while (i != conditionCount);
                            }
                        }
                        // Slot 9 holds a single expression, unlike WHERE in slot 7 whose
                        // conditions are its arguments.
                        if (Token.ArgumentTokens[9] != null) {
                            if (!result && !ContainsInputParams(Token.ArgumentTokens[9])) {
                                found = 0;
                            }
                            else {
                                found = 1;
                            }
                            result = (found != 0);
                        }
                        break;
                    }
                case TEDBTokenType.ttDYNPARAMREF:
                    // Only the operator of the parameter's SourceToken is read, so a ttDYNPARAMREF
                    // must have one; operators other than INPUT and OUTPUT leave result false.
                    switch (Token.SourceToken.TokenOperator) {
                        case TEDBTokenOperator.toINPUT:
                        case TEDBTokenOperator.toOUTPUT:
                            result = true;
                            break;
                    }
                    break;
                case TEDBTokenType.ttUNARY:
                    result = ContainsInputParams(Token.LeftToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// True when the FROM slot holds more than one table: FROM a, b gives 2 and true, while a
        /// single table or no FROM slot gives false. The int flag only carries the boolean.
        /// </summary>
        public static bool ContainsMultipleTables(TEDBExprToken QueryToken) {
            int multiple;
            if (QueryToken.ArgumentTokens[6] != null && QueryToken.ArgumentTokens[6].NumArguments > 1) {
                multiple = 1;
            }
            else {
                multiple = 0;
            }
            return multiple != 0;
        }

        /// <summary>
        /// True when the query has a WHERE slot, or, lacking one, when any FROM table has at least
        /// one condition of its own in slot 1. Each FROM table must have a non-null slot 1. The
        /// loop stops at the first table with a condition.
        /// </summary>
        public static bool ContainsWhereClause(TEDBExprToken QueryToken) {
            int i;
            int count;
            TEDBExprToken tableToken;
            bool result = false;
            if (QueryToken.ArgumentTokens[7] != null) {
                result = true;
            } else if (QueryToken.ArgumentTokens[6] != null) {
                TEDBExprToken fromToken = QueryToken.ArgumentTokens[6];
                count = fromToken.NumArguments - 1;
                i = 0;
                if (count >= i) {
                    count++;
                    do {
                        tableToken = fromToken.ArgumentTokens[i];
                        if (tableToken.ArgumentTokens[1].NumArguments > 0) {
                            result = true;
                            break;
                        }
                        i++;
                    } while (i != count);
                }
            }
            return result;
        }

        /// <summary>
        /// Scans the extension clauses, from slot 12 (EXT_TOKEN_POS) to the last argument, for a
        /// NOJOINOPTIMIZE marker. With 12 or fewer arguments the start index is past count and the
        /// result is false; with 14 arguments it checks 12 and 13. Every slot in that range must be
        /// non-null.
        /// </summary>
        public static bool ContainsNoJoinOptimizeClause(TEDBExprToken QueryToken) {
            int i;
            int count;
            bool result = false;
            int first = 12;
            count = QueryToken.NumArguments - 1;
            i = first;
            if (count >= i) {
                count++;
                do {
                    if (QueryToken.ArgumentTokens[i].TokenOperator == TEDBTokenOperator.toNOJOINOPTIMIZE) {
                        result = true;
                        break;
                    }
                    i++;
                } while (i != count);
            }
            return result;
        }

        /// <summary>
        /// Same scan as ContainsNoJoinOptimizeClause, looking for the JOINOPTIMIZECOSTS marker.
        /// </summary>
        public static bool ContainsJoinOptimizeCostsClause(TEDBExprToken QueryToken) {
            int i;
            int count;
            bool result = false;
            int first = 12;
            count = QueryToken.NumArguments - 1;
            i = first;
            if (count >= i) {
                count++;
                do {
                    if (QueryToken.ArgumentTokens[i].TokenOperator == TEDBTokenOperator.toJOINOPTIMIZECOSTS) {
                        result = true;
                        break;
                    }
                    i++;
                } while (i != count);
            }
            return result;
        }

        /// <summary>
        /// Same scan, looking for the JOININDEXTHRESHHOLD marker whose value GetJoinIndexThreshhold
        /// reads.
        /// </summary>
        public static bool ContainsJoinIndexThreshholdClause(TEDBExprToken QueryToken) {
            int i;
            int count;
            bool result = false;
            int first = 12;
            count = QueryToken.NumArguments - 1;
            i = first;
            if (count >= i) {
                count++;
                do {
                    if (QueryToken.ArgumentTokens[i].TokenOperator == TEDBTokenOperator.toJOININDEXTHRESHHOLD) {
                        result = true;
                        break;
                    }
                    i++;
                } while (i != count);
            }
            return result;
        }

        /// <summary>
        /// Returns the threshold of the first JOININDEXTHRESHHOLD clause as a fraction: the
        /// constant text in the clause's argument 0 is parsed as an integer and divided by 100, so
        /// "25" gives 0.25 and "150" gives 1.5. Dividing by 100d keeps the fraction, where integer
        /// division would turn 25 / 100 into 0. Without the clause the result is 0, the same as a
        /// stated 0, so ContainsJoinIndexThreshholdClause is needed to tell them apart.
        /// </summary>
        public static double GetJoinIndexThreshhold(TEDBExprToken QueryToken) {
            int i;
            int count;
            double result = 0d;
            int first = 12;
            count = QueryToken.NumArguments - 1;
            i = first;
            if (count >= i) {
                count++;
                do {
                    if (QueryToken.ArgumentTokens[i].TokenOperator == TEDBTokenOperator.toJOININDEXTHRESHHOLD) {
                        result = edbstring.StringToInt(QueryToken.ArgumentTokens[i].ArgumentTokens[0].TokenConstant) / 100d;
                        break;
                    }
                    i++;
                } while (i != count);
            }
            return result;
        }

        /// <summary>
        /// Returns the first aggregate call found, searching the left child before the right and
        /// arguments in order, or null when there is none. An aggregate is returned without looking
        /// inside it, so for SUM(MAX(x)) the SUM node comes back. Subqueries are not entered.
        /// Example: a + SUM(b) returns the SUM node from the right side after the left column
        /// yields null.
        /// </summary>
        public static TEDBExprToken GetAggregateToken(TEDBExprToken Token) {
            TEDBExprToken result = null;
            int i;
            int count;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    {
                        result = GetAggregateToken(Token.LeftToken);
                        if (result == null) {
                            result = GetAggregateToken(Token.RightToken);
                            break;
                        }
                        break;
                    }
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    // A null argument leaves result at its previous null, so the
                                    // break below fires only on a real match.
                                    result = GetAggregateToken(Token.ArgumentTokens[i]);
                                }
                                if (result != null) {
                                    break;
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
                case TEDBTokenType.ttFUNCREF:
                    switch (Token.TokenOperator) {
                        case TEDBTokenOperator.toAVG:
                        case TEDBTokenOperator.toCOUNT:
                        case TEDBTokenOperator.toLIST:
                        case TEDBTokenOperator.toMAX:
                        case TEDBTokenOperator.toMIN:
                        case TEDBTokenOperator.toRUNSUM:
                        case TEDBTokenOperator.toSTDDEV:
                        case TEDBTokenOperator.toSUM:
                        case TEDBTokenOperator.toSUMSQUARE:
                            result = Token;
                            break;
                        default:
                            {
                                count = Token.NumArguments - 1;
                                i = 0;
                                if (count >= i) {
                                    count++;
                                    do {
                                        if (Token.ArgumentTokens[i] != null) {
                                            result = GetAggregateToken(Token.ArgumentTokens[i]);
                                        }
                                        if (result != null) {
                                            break;
                                        }
                                        i++;
                                    } while (i != count);
                                }
                                break;
                            }
                    }

                    break;
                case TEDBTokenType.ttUNARY:
                    result = GetAggregateToken(Token.LeftToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns the leaf that comes first in the source text, using each token's Line and Col
        /// rather than tree order, so a binary whose operands were swapped by ReverseBinaryTokens
        /// still reports its earliest written token. Unary nodes pass through to their operand;
        /// every other kind, including functions and extended predicates, is returned as is. On
        /// equal Line and Col the right side wins. Example: a left leaf at 3:10 and a right leaf at
        /// 3:4 give the right leaf.
        /// </summary>
        public static TEDBExprToken GetLeftMostToken(TEDBExprToken Token) {
            TEDBExprToken result;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    TEDBExprToken left = GetLeftMostToken(Token.LeftToken);
                    TEDBExprToken right = GetLeftMostToken(Token.RightToken);
                    if (left.Line < right.Line || left.Line == right.Line && left.Col < right.Col) {
                        result = left;
                        break;
                    }
                    result = right;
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
        /// Nearest ancestor of kind ttQUERY, starting from the parent, so a query token gets its
        /// enclosing query rather than itself; null when no query encloses the token. Each step
        /// follows UpperToken, so parent links must be set.
        /// </summary>
        public static TEDBExprToken GetParentQueryToken(TEDBExprToken Token) {
            TEDBExprToken exprToken = Token.UpperToken;
            while (exprToken != null && exprToken.TokenType != TEDBTokenType.ttQUERY) {
                exprToken = exprToken.UpperToken;
            }
            return exprToken;
        }

        /// <summary>
        /// Climbs past the queries of a set operation to its first query when that query's
        /// merge-type argument (slot 1) is SELECT. A subquery's first query keeps NONE there, and
        /// the climb then goes on to the query around that subquery.
        /// </summary>
        public static TEDBExprToken GetMergeParentQueryToken(TEDBExprToken Token) {
            TEDBExprToken exprToken = Token.UpperToken;
            // Keeps climbing past non-query nodes and past queries whose merge-type slot holds any
            // operator other than SELECT or NONE; every query passed must have slot 1 set.
            while (exprToken != null && (exprToken.TokenType != TEDBTokenType.ttQUERY || exprToken.TokenType == TEDBTokenType.ttQUERY && exprToken.ArgumentTokens[1].TokenOperator != TEDBTokenOperator.toSELECT && exprToken.ArgumentTokens[1].TokenOperator != TEDBTokenOperator.toNONE)) {
                exprToken = exprToken.UpperToken;
            }
            // A stop at NONE is replaced by the nearest query enclosing that one, which may be
            // null.
            if (exprToken != null && exprToken.ArgumentTokens[1].TokenOperator == TEDBTokenOperator.toNONE) {
                exprToken = GetParentQueryToken(exprToken);
            }
            return exprToken;
        }

        /// <summary>
        /// Climbs from the nearest enclosing query toward the outermost plain query. A query is
        /// accepted only when its own operator is SELECT, its merge-type slot 1 is SELECT and its
        /// parent is not a derived-table node; otherwise the next enclosing query is tried. When
        /// none is left, the last query reached is returned even if it fails the test, and null
        /// comes back only when Token has no enclosing query at all.
        /// </summary>
        public static TEDBExprToken GetOuterQueryToken(TEDBExprToken Token) {
            TEDBExprToken parentQueryToken = GetParentQueryToken(Token);
            while (parentQueryToken != null && (parentQueryToken.TokenOperator != TEDBTokenOperator.toSELECT || (parentQueryToken.ArgumentTokens[1].TokenOperator != TEDBTokenOperator.toSELECT || parentQueryToken.UpperToken != null && parentQueryToken.UpperToken.TokenOperator == TEDBTokenOperator.toDERIVED))) {
                TEDBExprToken outerQuery = GetParentQueryToken(parentQueryToken);
                if (outerQuery != null) {
                    parentQueryToken = outerQuery;
                } else {
                    break;
                }
            }
            return parentQueryToken;
        }

        /// <summary>
        /// True when TableName matches the table's correlation name or its name, each compared with
        /// edbstring.SameString; either match suffices. Example: for a table listed as customers c,
        /// both "c" and "customers" match.
        /// </summary>
        public static bool CompareTable(TEDBExprToken Token, string TableName) {
            bool result = false;
            if (edbstring.SameString(Token.CorrelationName, TableName) || edbstring.SameString(Token.Name, TableName)) {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns the first FROM table whose correlation name or name matches, in FROM order, or
        /// null when there is no FROM slot or no match. When a name is one table's correlation name
        /// and another's real name, the earlier table wins.
        /// </summary>
        public static TEDBExprToken GetTableTokenByName(TEDBExprToken QueryToken, string TableName) {
            int i;
            int count;
            TEDBExprToken token;
            TEDBExprToken result = null;
            if (QueryToken.ArgumentTokens[6] != null) {
                token = QueryToken.ArgumentTokens[6];
                count = token.NumArguments - 1;
                i = 0;
                if (count >= i) {
                    count++;
                    do {
                        if (CompareTable(token.ArgumentTokens[i], TableName)) {
                            result = token.ArgumentTokens[i];
                            break;
                        }
                        i++;
                    } while (i != count);
                }
            }
            return result;
        }

        /// <summary>
        /// Direct lookup in the FROM list; Index must be in 0..NumArguments-1 of the FROM node, and
        /// the result is null only when the query has no FROM slot. A table's Position, as set by
        /// SetTablePositions, is a valid Index.
        /// </summary>
        public static TEDBExprToken GetTableTokenByIndex(TEDBExprToken QueryToken, int Index) {
            TEDBExprToken result = null;
            if (QueryToken.ArgumentTokens[6] != null) {
                TEDBExprToken token = QueryToken.ArgumentTokens[6];
                result = token.ArgumentTokens[Index];
            }
            return result;
        }

        /// <summary>
        /// Enumerates column references by source position. With ExistingToken null it returns the
        /// first ttCOLUMNREF in tree order; otherwise the first one in tree order whose Line and
        /// Col are strictly after ExistingToken's. Callers pass the previous result back until null
        /// to step through the columns. Example: refs at 1:5, 1:12 and 2:3 in tree order give 1:5
        /// for null, 1:12 for 1:5, and null for 2:3. Subqueries are not entered.
        /// </summary>
        public static TEDBExprToken GetColumnToken(TEDBExprToken Token, [Optional()] [DefaultParameterValue(null)] TEDBExprToken ExistingToken) {
            TEDBExprToken result = null;
            int i;
            int count;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    result = GetColumnToken(Token.LeftToken, ExistingToken);
                    if (result == null) {
                        result = GetColumnToken(Token.RightToken, ExistingToken);
                    }
                    break;
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    {
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    result = GetColumnToken(Token.ArgumentTokens[i], ExistingToken);
                                }
                                if (result != null) {
                                    break;
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
                case TEDBTokenType.ttCOLUMNREF:
                    // A column at the same Line and Col as ExistingToken is skipped, which is what
                    // moves the enumeration past the previous result.
                    if (ExistingToken == null || ExistingToken != null && (Token.Line > ExistingToken.Line || Token.Line == ExistingToken.Line && Token.Col > ExistingToken.Col)) {
                        result = Token;
                    }
                    break;
                case TEDBTokenType.ttUNARY:
                    result = GetColumnToken(Token.LeftToken, ExistingToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Two column references are the same column when they share the same source table token
        /// and their names match by edbstring.SameString; a same-named column of another table
        /// token is a different column.
        /// </summary>
        public static bool CompareColumnRefTokens(TEDBExprToken FirstColumnRefToken, TEDBExprToken SecondColumnRefToken) {
            bool result = false;
            if (System.Object.Equals(FirstColumnRefToken.SourceToken, SecondColumnRefToken.SourceToken) && edbstring.SameString(FirstColumnRefToken.Name, SecondColumnRefToken.Name)) {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Decides whether an expression combines columns of two different tables of its own query.
        /// For a binary node it first asks each child, then pairs every left column with every
        /// right column via GetColumnToken and reports true for a pair with different sources when
        /// the operator is not one of the six comparisons and both sources and this node share one
        /// enclosing query. So t1.a = t2.b alone gives false, while t1.a + t2.b, or the AND over
        /// t1.a = 1 and t2.b = 2, gives true.
        /// </summary>
        public static bool ReferencesMultipleTables(TEDBExprToken Token) {
            TEDBExprToken leftColumnToken;
            TEDBExprToken rightColumnToken;
            bool result = false;
            int i;
            int count;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    if (ReferencesMultipleTables(Token.LeftToken) || ReferencesMultipleTables(Token.RightToken)) {
                        result = true;
                    } else if (ContainsColumns(Token.LeftToken) && ContainsColumns(Token.RightToken)) {
                        leftColumnToken = GetColumnToken(Token.LeftToken);
                        if (leftColumnToken != null) {
                            do {
                                rightColumnToken = GetColumnToken(Token.RightToken);
                                if (rightColumnToken != null) {
                                    do {
                                        if (!System.Object.Equals(leftColumnToken.SourceToken, rightColumnToken.SourceToken)) {
                                            switch (Token.TokenOperator) {
                                                case TEDBTokenOperator.toEQ:
                                                case TEDBTokenOperator.toGT:
                                                case TEDBTokenOperator.toGE:
                                                case TEDBTokenOperator.toLT:
                                                case TEDBTokenOperator.toLE:
                                                case TEDBTokenOperator.toNE:
                                                    break;
                                                default:
                                                    {
                                                        // GetParentQueryToken is applied to each column's
                                                        // SourceToken, the table node, so the test compares
                                                        // the queries owning the two tables with the query
                                                        // holding this expression; columns from an outer
                                                        // query fail it.
                                                        if (System.Object.Equals(GetParentQueryToken(leftColumnToken.SourceToken), GetParentQueryToken(rightColumnToken.SourceToken)) && System.Object.Equals(GetParentQueryToken(leftColumnToken.SourceToken), GetParentQueryToken(Token))) {
                                                            result = true;
                                                            return result;
                                                        }
                                                        break;
                                                    }
                                            }
                                        }
                                        // Advances through the right side's columns by position;
                                        // each inner loop ends when GetColumnToken finds no later
                                        // column.
                                        rightColumnToken = GetColumnToken(Token.RightToken, rightColumnToken);
                                    } while (rightColumnToken != null);
                                }
                                leftColumnToken = GetColumnToken(Token.LeftToken, leftColumnToken);
                            } while (leftColumnToken != null);
                        }
                    }
                    return result;
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    // For argument lists, any argument that itself references multiple tables
                    // decides at once. Otherwise the first argument holding columns becomes the
                    // left side, and each of its columns is paired with the columns of every later
                    // argument, using only the different-source and shared-query tests, with no
                    // operator filter. Example: f(t1.a, 5, t2.b) picks argument 0, finds t2.b in
                    // argument 2 and returns true.
                    if (Token.NumArguments > 0) {
                        int columnIndex = -1;
                        count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null) {
                                    if (ReferencesMultipleTables(Token.ArgumentTokens[i])) {
                                        result = true;
                                        return result;
                                    }
                                    if (columnIndex == -1 && ContainsColumns(Token.ArgumentTokens[i])) {
                                        columnIndex = i;
                                    }
                                }
                                i++;
                            } while (i != count);
                        }
                        if (columnIndex != -1) {
                            leftColumnToken = GetColumnToken(Token.ArgumentTokens[columnIndex]);
                            if (leftColumnToken != null) {
                                do {
                                    // Only arguments after columnIndex are scanned, so columns of
                                    // two later arguments are not paired with each other.
                                    int next = columnIndex + 1;
                                    int lastIndex = Token.NumArguments - 1;
                                    int j = next;
                                    if (lastIndex >= j) {
                                        lastIndex++;
                                        do {
                                            if (Token.ArgumentTokens[j] != null && ContainsColumns(Token.ArgumentTokens[j])) {
                                                rightColumnToken = GetColumnToken(Token.ArgumentTokens[j]);
                                                if (rightColumnToken != null) {
                                                    do {
                                                        if (!System.Object.Equals(leftColumnToken.SourceToken, rightColumnToken.SourceToken) && System.Object.Equals(GetParentQueryToken(leftColumnToken.SourceToken), GetParentQueryToken(rightColumnToken.SourceToken)) && System.Object.Equals(GetParentQueryToken(leftColumnToken.SourceToken), GetParentQueryToken(Token))) {
                                                            result = true;
                                                            return result;
                                                        }
                                                        rightColumnToken = GetColumnToken(Token.ArgumentTokens[j], rightColumnToken);
                                                    } while (rightColumnToken != null);
                                                }
                                            }
                                            j++;
                                        } while (j != lastIndex);
                                    }
                                    leftColumnToken = GetColumnToken(Token.ArgumentTokens[columnIndex], leftColumnToken);
                                } while (leftColumnToken != null);
                            }
                        }
                    }
                    break;
                case TEDBTokenType.ttUNARY:
                    result = ReferencesMultipleTables(Token.LeftToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Finds the FROM table that owns a join of kind JoinOperator whose TargetToken is
        /// TargetTableToken, scanning tables and then their join lists in order; the first owner
        /// found is returned, or null. Each FROM table must have a join list in slot 2. This owner
        /// link is the parent relation that GetDriverTableToken, the TargetOf helpers and FlipJoins
        /// walk.
        /// </summary>
        public static TEDBExprToken GetParentTableToken(TEDBExprToken QueryToken, TEDBTokenOperator JoinOperator, TEDBExprToken TargetTableToken) {
            int tableCount;
            int joinCount;
            TEDBExprToken left = null;
            if (QueryToken.ArgumentTokens[6] != null) {
                TEDBExprToken token = QueryToken.ArgumentTokens[6];
                tableCount = token.NumArguments - 1;
                int i = 0;
                if (tableCount >= i) {
                    tableCount++;
                    do {
                        TEDBExprToken argumentToken = token.ArgumentTokens[i];
                        TEDBExprToken joinsToken = argumentToken.ArgumentTokens[2];
                        joinCount = joinsToken.NumArguments - 1;
                        int j = 0;
                        if (joinCount >= j) {
                            joinCount++;
                            do {
                                TEDBExprToken joinToken = joinsToken.ArgumentTokens[j];
                                if (System.Object.Equals(joinToken.TargetToken, TargetTableToken) && joinToken.TokenOperator == JoinOperator) {
                                    left = argumentToken;
                                    return left;
                                }
                                j++;
                            } while (j != joinCount);
                        }
                        i++;
                    } while (i != tableCount);
                }
            }
            return left;
        }

        /// <summary>
        /// Follows parent links upward from TargetTableToken, trying inner, then left outer, then
        /// right outer joins at each step, and returns the first table that is not the target of
        /// any of these; cross joins are not followed. An unjoined table is its own driver, and
        /// null gives null. Example: if A's join list has an inner join targeting B and B's has a
        /// left outer join targeting C, starting at C reaches B, then A, and returns A. The walk
        /// ends only if the links form no cycle.
        /// </summary>
        public static TEDBExprToken GetDriverTableToken(TEDBExprToken QueryToken, TEDBExprToken TargetTableToken) {
            TEDBExprToken left = null;
            TEDBExprToken right = TargetTableToken;
            if (right != null) {
                do {
                    left = right;
                    right = GetParentTableToken(QueryToken, TEDBTokenOperator.toINNERJOIN, left);
                    if (right == null) {
                        right = GetParentTableToken(QueryToken, TEDBTokenOperator.toLEFTOUTERJOIN, left);
                    }
                    if (right == null) {
                        right = GetParentTableToken(QueryToken, TEDBTokenOperator.toRIGHTOUTERJOIN, left);
                    }
                } while (right != null);
            }
            return left;
        }

        /// <summary>
        /// Writes each FROM table's index into its Position, and with SetJoinPositions each join's
        /// index within its table's join list. FlipTables and ValidateTableJoinPosition read the
        /// table numbers and FlipJoins with UseOriginalPositions reads the join numbers; FlipTables
        /// calls this with false after every move, so join positions keep the values of the last
        /// call made with true. A query without FROM is left untouched.
        /// </summary>
        public static void SetTablePositions(TEDBExprToken QueryToken, [Optional()] [DefaultParameterValue(false)] bool SetJoinPositions) {
            if (QueryToken.ArgumentTokens[6] != null) {
                TEDBExprToken joinsToken;
                int j;
                int joinCount;
                TEDBExprToken token = QueryToken.ArgumentTokens[6];
                int tableCount = token.NumArguments - 1;
                int i = 0;
                if (tableCount >= i) {
                    tableCount++;
                    do {
                        token.ArgumentTokens[i].Position = i;
                        if (SetJoinPositions) {
                            joinsToken = token.ArgumentTokens[i].ArgumentTokens[2];
                            j = 0;
                            joinCount = joinsToken.NumArguments - 1;
                            if (joinCount >= j) {
                                joinCount++;
                                do {
                                    joinsToken.ArgumentTokens[j].Position = j;
                                    j++;
                                } while (j != joinCount);
                            }
                        }
                        i++;
                    } while (i != tableCount);
                }
            }
        }

        /// <summary>
        /// True when a column of TableToken appears in the expression. AND and OR check both sides,
        /// the six comparisons enumerate the columns of each operand with GetColumnToken, and
        /// argument lists of extended predicates, functions and row values are enumerated per
        /// argument. A binary node with any other operator, such as a top-level t.a + 1, gives
        /// false, and subqueries are not entered. Columns are matched by comparing SourceToken with
        /// TableToken through System.Object.Equals, not by name.
        /// </summary>
        public static bool ExpressionDependsUponTable(TEDBExprToken Token, TEDBExprToken TableToken) {
            TEDBExprToken columnToken;
            int i;
            bool result = false;
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    switch (Token.TokenOperator) {
                        case TEDBTokenOperator.toAND:
                        case TEDBTokenOperator.toOR:
                            result = ExpressionDependsUponTable(Token.LeftToken, TableToken) || ExpressionDependsUponTable(Token.RightToken, TableToken);
                            break;
                        case TEDBTokenOperator.toEQ:
                        case TEDBTokenOperator.toGT:
                        case TEDBTokenOperator.toGE:
                        case TEDBTokenOperator.toLT:
                        case TEDBTokenOperator.toLE:
                        case TEDBTokenOperator.toNE:
                            if (ContainsColumns(Token.LeftToken)) {
                                columnToken = GetColumnToken(Token.LeftToken);
                                if (columnToken != null) {
                                    do {
                                        if (System.Object.Equals(columnToken.SourceToken, TableToken)) {
                                            result = true;
                                            return result;
                                        }
                                        columnToken = GetColumnToken(Token.LeftToken, columnToken);
                                    } while (columnToken != null);
                                }
                            }
                            if (!result && ContainsColumns(Token.RightToken)) {
                                columnToken = GetColumnToken(Token.RightToken);
                                if (columnToken != null) {
                                    do {
                                        if (System.Object.Equals(columnToken.SourceToken, TableToken)) {
                                            result = true;
                                            return result;
                                        }
                                        columnToken = GetColumnToken(Token.RightToken, columnToken);
                                    } while (columnToken != null);
                                }
                            }
                            break;
                    }
                    break;
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                case TEDBTokenType.ttROWVALUE:
                    {
                        int count = Token.NumArguments - 1;
                        i = 0;
                        if (count >= i) {
                            count++;
                            do {
                                if (Token.ArgumentTokens[i] != null && ContainsColumns(Token.ArgumentTokens[i])) {
                                    columnToken = GetColumnToken(Token.ArgumentTokens[i]);
                                    if (columnToken != null) {
                                        do {
                                            if (System.Object.Equals(columnToken.SourceToken, TableToken)) {
                                                result = true;
                                                return result;
                                            }
                                            columnToken = GetColumnToken(Token.ArgumentTokens[i], columnToken);
                                        } while (columnToken != null);
                                    }
                                }
                                i++;
                            } while (i != count);
                        }
                        break;
                    }
                case TEDBTokenType.ttUNARY:
                    result = ExpressionDependsUponTable(Token.LeftToken, TableToken);
                    break;
            }
            return result;
        }

        /// <summary>
        /// True when any condition in the join's argument list mentions a column of
        /// ParentTableToken; the loop stops at the first such condition. Each argument must be
        /// non-null. Example: a join whose conditions are o.cust = c.id and o.amt &gt; 0 depends on
        /// the table token that c.id's SourceToken points to.
        /// </summary>
        public static bool JoinDependsUponTable(TEDBExprToken JoinToken, TEDBExprToken ParentTableToken) {
            int i;
            int count;
            bool result = false;
            count = JoinToken.NumArguments - 1;
            i = 0;
            if (count >= i) {
                count++;
                do {
                    if (ExpressionDependsUponTable(JoinToken.ArgumentTokens[i], ParentTableToken)) {
                        result = true;
                        break;
                    }
                    i++;
                } while (i != count);
            }
            return result;
        }

        /// <summary>
        /// Chooses the index at which JoinToken should go in TableToken's join list. Scanning from
        /// the last join backward, it stops at the last join whose target table the new join's
        /// conditions use and returns the index after it. While scanning, an inner JoinToken lowers
        /// the position to each outer join it passes, so it lands before trailing outer joins.
        /// Example: list [inner to B, left to C, left to D] and a new inner join using B gives 1.
        /// With no dependency and no outer join, or an empty list, the result is 0.
        /// </summary>
        public static int GetJoinPosition(TEDBExprToken TableToken, TEDBExprToken JoinToken) {
            int i;
            TEDBExprToken token = TableToken.ArgumentTokens[2];
            int position = 0;
            int lastIndex = token.NumArguments - 1;
            if (lastIndex >= 0) {
                i = lastIndex;
                do {
                    if (JoinDependsUponTable(JoinToken, token.ArgumentTokens[i].TargetToken)) {
                        position = i + 1;
                        break;
                    }
                    // Only an inner join is held before outer joins; an outer JoinToken is placed
                    // purely by its dependencies.
                    if (JoinToken.TokenOperator == TEDBTokenOperator.toINNERJOIN) {
                        // This break leaves only the switch; the scan keeps moving down, so
                        // earlier outer joins can lower position further.
                        switch (token.ArgumentTokens[i].TokenOperator) {
                            case TEDBTokenOperator.toLEFTOUTERJOIN:
                            case TEDBTokenOperator.toRIGHTOUTERJOIN:
                                position = i;
                                break;
                        }
                    }
                    i--;
                } while (i != -1);
            }
            return position;
        }

        /// <summary>
        /// Rewrites a join condition after its tables trade roles: each of the six comparisons gets
        /// swapped operands and the mirrored operator, so o.cust = c.id becomes c.id = o.cust and
        /// a.x &lt; b.y becomes b.y &gt; a.x. Other binary operators are descended into both
        /// children, unary nodes into their operand, and any other kind is left as is. A
        /// comparison's own operands are not descended into.
        /// </summary>
        public static void FlipJoinTokens(TEDBExprToken Token) {
            switch (Token.TokenType) {
                case TEDBTokenType.ttBINARY:
                    switch (Token.TokenOperator) {
                        case TEDBTokenOperator.toEQ:
                        case TEDBTokenOperator.toGT:
                        case TEDBTokenOperator.toGE:
                        case TEDBTokenOperator.toLT:
                        case TEDBTokenOperator.toLE:
                        case TEDBTokenOperator.toNE:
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

        /// <summary>
        /// True when some join other than JoinToken, in any FROM table's join list, targets
        /// TargetTableToken; JoinToken is excluded through System.Object.Equals, so the result
        /// tells whether the table is joined by anything besides it.
        /// </summary>
        public static bool TargetOfJoin(TEDBExprToken QueryToken, TEDBExprToken JoinToken, TEDBExprToken TargetTableToken) {
            int tableCount;
            int i;
            bool result = false;
            TEDBExprToken joinsToken;
            if (QueryToken.ArgumentTokens[6] != null) {
                TEDBExprToken token = QueryToken.ArgumentTokens[6];
                tableCount = token.NumArguments - 1;
                i = 0;
                if (tableCount >= i) {
                    tableCount++;
                    do {
                        joinsToken = token.ArgumentTokens[i].ArgumentTokens[2];
                        int joinCount = joinsToken.NumArguments - 1;
                        int j = 0;
                        if (joinCount >= j) {
                            joinCount++;
                            do {
                                if (!System.Object.Equals(joinsToken.ArgumentTokens[j], JoinToken) && System.Object.Equals(joinsToken.ArgumentTokens[j].TargetToken, TargetTableToken)) {
                                    result = true;
                                    return result;
                                }
                                j++;
                            } while (j != joinCount);
                        }
                        i++;
                    } while (i != tableCount);
                }
            }
            return result;
        }

        /// <summary>
        /// True when some FROM table owns an inner join that targets TargetTableToken.
        /// </summary>
        public static bool TargetOfInnerJoin(TEDBExprToken QueryToken, TEDBExprToken TargetTableToken) {
            bool result = GetParentTableToken(QueryToken, TEDBTokenOperator.toINNERJOIN, TargetTableToken) != null;
            return result;
        }

        /// <summary>
        /// True when TargetTableToken, or a table it hangs under through inner joins, is the target
        /// of a join of kind JoinOperator. The climb follows only inner-join parents, so a matching
        /// join above a different kind of join is not seen. Example: with A's left outer join
        /// targeting B and B's inner join targeting C, asking about C with LEFTOUTERJOIN climbs to
        /// B and returns true.
        /// </summary>
        public static bool TargetOfOuterJoin(TEDBExprToken QueryToken, TEDBTokenOperator JoinOperator, TEDBExprToken TargetTableToken) {
            TEDBExprToken exprToken;
            TEDBExprToken right;
            bool result = false;
            right = TargetTableToken;
            if (right != null) {
                do {
                    exprToken = right;
                    right = GetParentTableToken(QueryToken, JoinOperator, exprToken);
                    if (right != null) {
                        result = true;
                        break;
                    }
                    right = GetParentTableToken(QueryToken, TEDBTokenOperator.toINNERJOIN, exprToken);
                } while (right != null);
            }
            return result;
        }

        /// <summary>
        /// True when TargetTableToken is the target of an inner or a left outer join; right outer
        /// and cross joins are not checked.
        /// </summary>
        public static bool TargetOfAnyJoin(TEDBExprToken QueryToken, TEDBExprToken TargetTableToken) {
            bool result = GetParentTableToken(QueryToken, TEDBTokenOperator.toINNERJOIN, TargetTableToken) != null;
            if (!result) {
                result = GetParentTableToken(QueryToken, TEDBTokenOperator.toLEFTOUTERJOIN, TargetTableToken) != null;
            }
            return result;
        }

        /// <summary>
        /// Turns the join chain around so ChildTableToken becomes the parent of the table that
        /// joined it. The owning table is found by JoinOperator, then inner, then cross join;
        /// without one the result is false and nothing changes. The owner's own chain is flipped
        /// first, recursively, so the reversal starts at the top. The join then moves from the
        /// owner's list to the child's list, is retargeted at the owner, has right outer turned
        /// into left outer and its comparisons mirrored, and the FROM order is updated.
        /// </summary>
        public static bool FlipJoins(TEDBExprToken QueryToken, TEDBTokenOperator JoinOperator, TEDBExprToken ChildTableToken, [Optional()] [DefaultParameterValue(false)] bool UseOriginalPositions) {
            bool reHasMultipleJoins;
            int i;
            TEDBExprToken parentTableToken = GetParentTableToken(QueryToken, JoinOperator, ChildTableToken);
            if (parentTableToken == null) {
                parentTableToken = GetParentTableToken(QueryToken, TEDBTokenOperator.toINNERJOIN, ChildTableToken);
            }
            if (parentTableToken == null) {
                parentTableToken = GetParentTableToken(QueryToken, TEDBTokenOperator.toCROSSJOIN, ChildTableToken);
            }
            bool result;
            if (parentTableToken != null) {
                result = true;
                // Its false result only means the owner already heads the chain.
                // UseOriginalPositions applies only to the outermost call, since false is passed
                // here.
                FlipJoins(QueryToken, JoinOperator, parentTableToken, false);
                TEDBExprToken joinToFlip = null;
                TEDBExprToken oldJoin = parentTableToken.ArgumentTokens[2];
                // Measured before the join is removed: an owner with several joins has other
                // tables hanging off it, so below the child is moved next to the owner rather than
                // swapped with it, and the child's further joined tables are moved as well.
                if (oldJoin.NumArguments > 1) {
                    reHasMultipleJoins = true;
                } else {
                    reHasMultipleJoins = false;
                }
                int joinCount = oldJoin.NumArguments - 1;
                i = 0;
                if (joinCount >= i) {
                    joinCount++;
                    do {
                        // The join targeting the child is deleted by index and the loop breaks at
                        // once, so the shifted indexes are never used. GetParentTableToken already
                        // found a join targeting the child in this list, so joinToFlip is set.
                        if (System.Object.Equals(oldJoin.ArgumentTokens[i].TargetToken, ChildTableToken)) {
                            joinToFlip = oldJoin.ArgumentTokens[i];
                            oldJoin.DeleteArgument(i);
                            break;
                        }
                        i++;
                    } while (i != joinCount);
                }
                // Once the child leads, a right outer join reads as a left outer join from the new
                // side; every other join kind keeps its operator.
                if (joinToFlip.TokenOperator == TEDBTokenOperator.toRIGHTOUTERJOIN) {
                    joinToFlip.TokenOperator = TEDBTokenOperator.toLEFTOUTERJOIN;
                }
                joinToFlip.TargetToken = parentTableToken;
                int conditionCount = joinToFlip.NumArguments - 1;
                i = 0;
                if (conditionCount >= i) {
                    conditionCount++;
                    do {
                        FlipJoinTokens(joinToFlip.ArgumentTokens[i]);
                        i++;
                    } while (i != conditionCount);
                }
                TEDBExprToken targetTableJoins = ChildTableToken.ArgumentTokens[2];
                // With UseOriginalPositions the join goes back to the index stored in its
                // Position, which SetTablePositions with true must have recorded earlier;
                // otherwise GetJoinPosition places it after the last join it depends on.
                if (UseOriginalPositions) {
                    targetTableJoins.InsertArgument(joinToFlip.Position, joinToFlip);
                }
                else {
                    targetTableJoins.InsertArgument(GetJoinPosition(ChildTableToken, joinToFlip), joinToFlip);
                }
                // The FROM order follows the new chain: with several joins on the owner the child
                // is moved into the owner's slot, otherwise the two swap.
                FlipTables(QueryToken, parentTableToken, ChildTableToken, reHasMultipleJoins);
                if (reHasMultipleJoins) {
                    TEDBExprToken childJoins = ChildTableToken.ArgumentTokens[2];
                    int childJoinCount = childJoins.NumArguments - 1;
                    i = 0;
                    if (childJoinCount >= i) {
                        childJoinCount++;
                        do {
                            TEDBExprToken childOfChildToken = childJoins.ArgumentTokens[i];
                            // The join just moved back to the owner is skipped; each other table
                            // the child joins is moved to the owner's position in the FROM list.
                            if (!System.Object.Equals(childOfChildToken.TargetToken, parentTableToken)) {
                                FlipTables(QueryToken, parentTableToken, childOfChildToken.TargetToken, true);
                            }
                            i++;
                        } while (i != childJoinCount);
                    }
                }
            } else {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Reorders the FROM list for FlipJoins using the tables' Position values, which must be
        /// current on entry. With AlignNextTo the child is removed from its slot and inserted at
        /// the parent's slot; otherwise the two slots are exchanged. Example: [P, X, C] with
        /// AlignNextTo becomes [C, P, X], and without it [C, X, P]. Table positions are renumbered
        /// at the end, join positions are not.
        /// </summary>
        public static void FlipTables(TEDBExprToken QueryToken, TEDBExprToken ParentTableToken, TEDBExprToken ChildTableToken, bool AlignNextTo) {
            if (QueryToken.ArgumentTokens[6] != null) {
                TEDBExprToken fromToken = QueryToken.ArgumentTokens[6];
                if (AlignNextTo) {
                    fromToken.DeleteArgument(ChildTableToken.Position);
                    fromToken.InsertArgument(ParentTableToken.Position, ChildTableToken);
                } else {
                    fromToken.ArgumentTokens[ParentTableToken.Position] = ChildTableToken;
                    fromToken.ArgumentTokens[ChildTableToken.Position] = ParentTableToken;
                }
            }
            SetTablePositions(QueryToken, false);
        }

        /// <summary>
        /// A join on TableToken is valid only if its conditions use no table placed after
        /// TableToken in FROM, apart from the join's own target. Example: FROM [A, B, C] with a
        /// join on A targeting B whose condition uses C is invalid, since C sits at index 2, after
        /// A at 0. Needs current Position values; without a FROM slot the result is true.
        /// </summary>
        public static bool ValidateTableJoinPosition(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken JoinToken) {
            int i;
            int count;
            bool result = true;
            if (QueryToken.ArgumentTokens[6] != null) {
                TEDBExprToken token = QueryToken.ArgumentTokens[6];
                int next = TableToken.Position + 1;
                count = token.NumArguments - 1;
                i = next;
                if (count >= i) {
                    count++;
                    do {
                        // The join's own target is exempt, so it may sit anywhere after
                        // TableToken.
                        if (!System.Object.Equals(token.ArgumentTokens[i], JoinToken.TargetToken) && JoinDependsUponTable(JoinToken, token.ArgumentTokens[i])) {
                            result = false;
                            break;
                        }
                        i++;
                    } while (i != count);
                }
            }
            return result;
        }

        /// <summary>
        /// Checks every join of every FROM table with ValidateTableJoinPosition and returns false
        /// at the first one that fails; true when all pass or there is no FROM slot.
        /// </summary>
        public static bool ValidateTablePositions(TEDBExprToken QueryToken) {
            int j;
            int joinCount;
            bool result = true;
            if (QueryToken.ArgumentTokens[6] != null) {
                int i;
                TEDBExprToken tableToken;
                TEDBExprToken joinsToken;
                TEDBExprToken fromToken = QueryToken.ArgumentTokens[6];
                int tableCount = fromToken.NumArguments - 1;
                i = 0;
                if (tableCount >= i) {
                    tableCount++;
                    do {
                        tableToken = fromToken.ArgumentTokens[i];
                        joinsToken = tableToken.ArgumentTokens[2];
                        joinCount = joinsToken.NumArguments - 1;
                        j = 0;
                        if (joinCount >= j) {
                            joinCount++;
                            do {
                                if (joinsToken.TokenOperator != TEDBTokenOperator.toCROSSJOIN) {
                                    result = ValidateTableJoinPosition(QueryToken, tableToken, joinsToken.ArgumentTokens[j]);
                                    if (!result) {
                                        return result;
                                    }
                                }
                                j++;
                            } while (j != joinCount);
                        }
                        i++;
                    } while (i != tableCount);
                }
            }
            return result;
        }

        /// <summary>
        /// Nearest enclosing function, procedure or script node through UpperToken, excluding Token
        /// itself; null when none encloses it.
        /// </summary>
        public static TEDBExprToken GetParentRoutineToken(TEDBExprToken Token) {
            TEDBExprToken exprToken = Token.UpperToken;
            while (exprToken != null && exprToken.TokenType != TEDBTokenType.ttFUNCTION && exprToken.TokenType != TEDBTokenType.ttPROCEDURE && exprToken.TokenType != TEDBTokenType.ttSCRIPT) {
                exprToken = exprToken.UpperToken;
            }
            return exprToken;
        }

        /// <summary>
        /// Nearest enclosing ttBLOCK node, excluding Token itself, or null when no block encloses
        /// the token; the climb does not stop at routine nodes, so a block outside the current
        /// routine can be returned.
        /// </summary>
        public static TEDBExprToken GetParentBlockToken(TEDBExprToken Token) {
            TEDBExprToken exprToken = Token.UpperToken;
            while (exprToken != null && exprToken.TokenType != TEDBTokenType.ttBLOCK) {
                exprToken = exprToken.UpperToken;
            }
            return exprToken;
        }
    }
}
