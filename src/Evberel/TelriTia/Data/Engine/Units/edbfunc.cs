/*
 * Defines numeric codes for session, database, schema, cursor, row, script, file-store and server
 * operations, and maps any code to a readable English label. The constants are grouped in blocks
 * of about ten per subject, with byte values up to 252 and ushort values from 260 on. The single
 * method GetFunctionNameForCode switches over them and returns a fixed string. Codes with no case
 * reach a default branch, which labels anything at or above EDB_FUNCTION_USER as a numbered user
 * function and everything else as None. The class keeps no state of its own.
 */
namespace Evberel.TelriTia.Data.Engine.Units {
/// <summary>
/// Holds only constants and one static method, so nothing here needs an instance. C# const values
/// are copied into the code that uses them at compile time, so changing a number here means
/// rebuilding every caller.
/// </summary>
public sealed class edbfunc {
/// <summary>
/// The only negative code and the only sbyte. It has no case in GetFunctionNameForCode, so -1
/// reaches the default branch, fails the Code&gt;=10000 test and returns None.
/// </summary>
public const sbyte EDB_FUNCTION_REQUEST=-1;
/// <summary>
/// Zero is both a named case and the fallback label. The switch returns None for 0 explicitly, and
/// also for every other unmatched code below EDB_FUNCTION_USER.
/// </summary>
public const byte EDB_FUNCTION_NONE=0;
/// <summary>
/// Session-level codes run 1 through 8 with no gaps, and 9 is not assigned to any constant.
/// </summary>
public const byte EDB_FUNCTION_OPEN=1;
public const byte EDB_FUNCTION_CONNECT=2;
public const byte EDB_FUNCTION_LOGIN=3;
public const byte EDB_FUNCTION_LOGOUT=4;
public const byte EDB_FUNCTION_RECONNECT=5;
public const byte EDB_FUNCTION_DISCONNECT=6;
public const byte EDB_FUNCTION_CLOSE=7;
public const byte EDB_FUNCTION_ROWLOCKPARAMS=8;
/// <summary>
/// A lone code at 10, set apart from the session block; its label says it sets the information
/// collate.
/// </summary>
public const byte EDB_FUNCTION_INFOCOLLATE=10;
/// <summary>
/// From here the codes are grouped by subject in steps of ten: modules at 20, databases at 30,
/// transactions at 40, backup and publishing at 50, users at 60, roles at 70, privileges at 80 and
/// jobs at 90. Blocks often open with create, alter, drop and rename.
/// </summary>
public const byte EDB_FUNCTION_CREATEMODULE=20;
public const byte EDB_FUNCTION_ALTERMODULE=21;
public const byte EDB_FUNCTION_DROPMODULE=22;
public const byte EDB_FUNCTION_RENAMEMODULE=23;
/// <summary>
/// The database block mixes lifecycle codes 30 to 35 with 36, 38 and 39, leaving 37 unassigned.
/// </summary>
public const byte EDB_FUNCTION_CREATEDB=30;
public const byte EDB_FUNCTION_ALTERDB=31;
public const byte EDB_FUNCTION_DROPDB=32;
public const byte EDB_FUNCTION_OPENDB=33;
public const byte EDB_FUNCTION_CLOSEDB=34;
public const byte EDB_FUNCTION_RENAMEDB=35;
public const byte EDB_FUNCTION_COMPAREDB=36;
public const byte EDB_FUNCTION_OPENSTORE=38;
public const byte EDB_FUNCTION_CLOSESTORE=39;
public const byte EDB_FUNCTION_STARTTRANS=40;
public const byte EDB_FUNCTION_COMMIT=41;
public const byte EDB_FUNCTION_ROLLBACK=42;
/// <summary>
/// Code 50 is labelled Set Migrator. Creating, altering, dropping and renaming migrators use the
/// separate codes 114 to 117 further down.
/// </summary>
public const byte EDB_FUNCTION_MIGRATOR=50;
public const byte EDB_FUNCTION_BACKUPDB=51;
/// <summary>
/// Codes 52 and 58 are labelled as setting the backups store and the updates store, unlike the
/// neighbouring codes that act on a database.
/// </summary>
public const byte EDB_FUNCTION_BACKUPSSTORE=52;
public const byte EDB_FUNCTION_RESTOREDB=53;
public const byte EDB_FUNCTION_MIGRATEDB=54;
public const byte EDB_FUNCTION_PUBLISHDB=55;
public const byte EDB_FUNCTION_UNPUBLISHDB=56;
public const byte EDB_FUNCTION_SAVEDBUPDATES=57;
public const byte EDB_FUNCTION_UPDATESSTORE=58;
public const byte EDB_FUNCTION_LOADDBUPDATES=59;
public const byte EDB_FUNCTION_CREATEUSER=60;
public const byte EDB_FUNCTION_ALTERUSER=61;
public const byte EDB_FUNCTION_DROPUSER=62;
public const byte EDB_FUNCTION_RENAMEUSER=63;
public const byte EDB_FUNCTION_CREATEROLE=70;
public const byte EDB_FUNCTION_ALTERROLE=71;
public const byte EDB_FUNCTION_DROPROLE=72;
public const byte EDB_FUNCTION_RENAMEROLE=73;
/// <summary>
/// Grant and revoke come in pairs: 80 and 81 for privileges, 82 and 83 for roles. Both pairs are
/// separate from the role definition codes 70 to 73.
/// </summary>
public const byte EDB_FUNCTION_GRANTPRIVILEGE=80;
public const byte EDB_FUNCTION_REVOKEPRIVILEGE=81;
public const byte EDB_FUNCTION_GRANTROLE=82;
public const byte EDB_FUNCTION_REVOKEROLE=83;
/// <summary>
/// Job codes fill 90 to 98 with no gap. Besides create, alter, drop and rename, they cover prepare,
/// execute, enable, disable and reset.
/// </summary>
public const byte EDB_FUNCTION_CREATEJOB=90;
public const byte EDB_FUNCTION_ALTERJOB=91;
public const byte EDB_FUNCTION_DROPJOB=92;
public const byte EDB_FUNCTION_PREPAREJOB=93;
public const byte EDB_FUNCTION_EXECUTEJOB=94;
public const byte EDB_FUNCTION_RENAMEJOB=95;
public const byte EDB_FUNCTION_ENABLEJOB=96;
public const byte EDB_FUNCTION_DISABLEJOB=97;
public const byte EDB_FUNCTION_RESETJOB=98;
/// <summary>
/// Text-filter codes 100 to 103 follow the create, alter, drop, rename pattern.
/// </summary>
public const byte EDB_FUNCTION_CREATETEXTFILTER=100;
public const byte EDB_FUNCTION_ALTERTEXTFILTER=101;
public const byte EDB_FUNCTION_DROPTEXTFILTER=102;
public const byte EDB_FUNCTION_RENAMETEXTFILTER=103;
public const byte EDB_FUNCTION_CREATEWORDGEN=110;
public const byte EDB_FUNCTION_ALTERWORDGEN=111;
public const byte EDB_FUNCTION_DROPWORDGEN=112;
public const byte EDB_FUNCTION_RENAMEWORDGEN=113;
/// <summary>
/// Migrator codes 114 to 117 follow the word-generator block at 110 to 113 directly rather than
/// starting a new ten. This leaves 118 free and 119 taken by VERIFYTABLE.
/// </summary>
public const byte EDB_FUNCTION_CREATEMIGRATOR=114;
public const byte EDB_FUNCTION_ALTERMIGRATOR=115;
public const byte EDB_FUNCTION_DROPMIGRATOR=116;
public const byte EDB_FUNCTION_RENAMEMIGRATOR=117;
/// <summary>
/// Table codes run from 120 to 129. Since a byte holds at most 255, the table, view, index,
/// trigger, function, procedure, cursor and row blocks all still fit in byte constants.
/// </summary>
public const byte EDB_FUNCTION_CREATETABLE=120;
public const byte EDB_FUNCTION_ALTERTABLE=121;
public const byte EDB_FUNCTION_DROPTABLE=122;
public const byte EDB_FUNCTION_OPENTABLE=123;
public const byte EDB_FUNCTION_REPAIRTABLE=124;
/// <summary>
/// VERIFYTABLE sits with the table codes in the list, but its value is 119, in the gap after the
/// migrator block; 120 to 129 are all already assigned.
/// </summary>
public const byte EDB_FUNCTION_VERIFYTABLE=119;
public const byte EDB_FUNCTION_OPTIMIZETABLE=125;
public const byte EDB_FUNCTION_IMPORTTABLE=126;
public const byte EDB_FUNCTION_EXPORTTABLE=127;
public const byte EDB_FUNCTION_RENAMETABLE=128;
public const byte EDB_FUNCTION_EMPTYTABLE=129;
public const byte EDB_FUNCTION_CREATEVIEW=130;
public const byte EDB_FUNCTION_ALTERVIEW=131;
public const byte EDB_FUNCTION_DROPVIEW=132;
public const byte EDB_FUNCTION_OPENVIEW=133;
public const byte EDB_FUNCTION_RENAMEVIEW=134;
public const byte EDB_FUNCTION_CREATEINDEX=140;
public const byte EDB_FUNCTION_ALTERINDEX=141;
public const byte EDB_FUNCTION_DROPINDEX=142;
public const byte EDB_FUNCTION_RENAMEINDEX=143;
public const byte EDB_FUNCTION_CREATETRIGGER=150;
public const byte EDB_FUNCTION_ALTERTRIGGER=151;
public const byte EDB_FUNCTION_DROPTRIGGER=152;
public const byte EDB_FUNCTION_EXECUTETRIGGER=153;
public const byte EDB_FUNCTION_RENAMETRIGGER=154;
public const byte EDB_FUNCTION_ENABLETRIGGER=155;
public const byte EDB_FUNCTION_DISABLETRIGGER=156;
/// <summary>
/// Function and procedure definition codes, 160 to 163 and 170 to 173, each follow the create,
/// alter, drop, rename pattern.
/// </summary>
public const byte EDB_FUNCTION_CREATEFUNC=160;
public const byte EDB_FUNCTION_ALTERFUNC=161;
public const byte EDB_FUNCTION_DROPFUNC=162;
public const byte EDB_FUNCTION_RENAMEFUNC=163;
public const byte EDB_FUNCTION_CREATEPROC=170;
public const byte EDB_FUNCTION_ALTERPROC=171;
public const byte EDB_FUNCTION_DROPPROC=172;
public const byte EDB_FUNCTION_RENAMEPROC=173;
/// <summary>
/// Cursor maintenance codes take 180 to 184, and BLOB read and write follow at 190 and 191.
/// </summary>
public const byte EDB_FUNCTION_REFRESHCURSOR=180;
public const byte EDB_FUNCTION_FLUSHCURSOR=181;
public const byte EDB_FUNCTION_COPYCURSOR=182;
public const byte EDB_FUNCTION_EMPTYCURSOR=183;
public const byte EDB_FUNCTION_FREECURSOR=184;
public const byte EDB_FUNCTION_READBLOB=190;
public const byte EDB_FUNCTION_WRITEBLOB=191;
/// <summary>
/// A single code, 200, for setting the active index, placed between the BLOB and navigation blocks.
/// </summary>
public const byte EDB_FUNCTION_SETACTIVEINDEX=200;
/// <summary>
/// Navigation codes 210 to 219 position the current row. Going by their labels, they cover first,
/// last, next, prior, sequence number, row number, row values, bookmark, locate and find by key.
/// </summary>
public const byte EDB_FUNCTION_FIRSTROW=210;
public const byte EDB_FUNCTION_LASTROW=211;
public const byte EDB_FUNCTION_NEXTROW=212;
public const byte EDB_FUNCTION_PRIORROW=213;
public const byte EDB_FUNCTION_SETTOSEQNUMBER=214;
public const byte EDB_FUNCTION_SETTOROWNUMBER=215;
public const byte EDB_FUNCTION_SETTOROWVALUES=216;
public const byte EDB_FUNCTION_SETTOBOOKMARK=217;
public const byte EDB_FUNCTION_LOCATEROW=218;
public const byte EDB_FUNCTION_FINDROW=219;
/// <summary>
/// Ranges and filters share the 220 block, and the sequence-range pair takes 226 and 227 after the
/// four filter codes.
/// </summary>
public const byte EDB_FUNCTION_SETRANGE=220;
public const byte EDB_FUNCTION_CANCELRANGE=221;
public const byte EDB_FUNCTION_CREATEFILTER=222;
public const byte EDB_FUNCTION_DROPFILTER=223;
public const byte EDB_FUNCTION_ACTIVATEFILTER=224;
public const byte EDB_FUNCTION_DEACTIVATEFILTER=225;
public const byte EDB_FUNCTION_SETSEQRANGE=226;
public const byte EDB_FUNCTION_CANCELSEQRANGE=227;
/// <summary>
/// Row locking and editing codes run 230 to 238 without a gap.
/// </summary>
public const byte EDB_FUNCTION_LOCKROW=230;
public const byte EDB_FUNCTION_UNLOCKROW=231;
public const byte EDB_FUNCTION_UNLOCKALLROWS=232;
public const byte EDB_FUNCTION_INITROW=233;
public const byte EDB_FUNCTION_GETCURRENTROW=234;
public const byte EDB_FUNCTION_INSERTROW=235;
public const byte EDB_FUNCTION_UPDATEROW=236;
public const byte EDB_FUNCTION_DELETEROW=237;
public const byte EDB_FUNCTION_CANCELROW=238;
/// <summary>
/// Stream and cached-update codes: 240 and 241 load from and save to a stream, and 242 to 244
/// start, apply and cancel cached updates.
/// </summary>
public const byte EDB_FUNCTION_LOADSTREAM=240;
public const byte EDB_FUNCTION_SAVESTREAM=241;
public const byte EDB_FUNCTION_STARTUPDATES=242;
public const byte EDB_FUNCTION_APPLYUPDATES=243;
public const byte EDB_FUNCTION_CANCELUPDATES=244;
public const byte EDB_FUNCTION_IMPORT=245;
public const byte EDB_FUNCTION_EXPORT=246;
/// <summary>
/// Codes 250 to 252 are the last ones declared as byte. The next value, 260, is above 255 and could
/// not be a byte constant, so the type changes to ushort from here on.
/// </summary>
public const byte EDB_FUNCTION_PREPARESTMT=250;
public const byte EDB_FUNCTION_EXECUTESTMT=251;
public const byte EDB_FUNCTION_FREESTMT=252;
/// <summary>
/// A ushort holds up to 65535, so every remaining code fits, up to 10000. The switch still compares
/// all of them as int.
/// </summary>
public const ushort EDB_FUNCTION_PREPAREPROCEDURE=260;
public const ushort EDB_FUNCTION_EXECUTEPROCEDURE=261;
public const ushort EDB_FUNCTION_FREEPROCEDURE=262;
/// <summary>
/// Server query and control codes occupy 300 to 307.
/// </summary>
public const ushort EDB_FUNCTION_SERVERNAME=300;
public const ushort EDB_FUNCTION_SERVERDESC=301;
public const ushort EDB_FUNCTION_SERVERVERSION=302;
public const ushort EDB_FUNCTION_SERVERDATETIME=303;
public const ushort EDB_FUNCTION_SERVERUTCDATETIME=304;
public const ushort EDB_FUNCTION_SERVERSTART=305;
public const ushort EDB_FUNCTION_SERVERSTOP=306;
public const ushort EDB_FUNCTION_SERVERDEADSESSION=307;
/// <summary>
/// Script codes 360 to 374 cover preparing, running, freeing and debugging a script. The debugging
/// codes handle breakpoints, pausing, stepping, resuming, stopping and reading variable names and
/// data.
/// </summary>
public const ushort EDB_FUNCTION_PREPARESCRIPT=360;
public const ushort EDB_FUNCTION_EXECUTESCRIPT=361;
public const ushort EDB_FUNCTION_FREESCRIPT=362;
public const ushort EDB_FUNCTION_DEBUGSCRIPT=363;
public const ushort EDB_FUNCTION_GETSCRIPTCURSOR=364;
public const ushort EDB_FUNCTION_SETSCRIPTBREAKPOINT=365;
/// <summary>
/// SCRIPTBREAKPOINTSET (366) is a separate code from SETSCRIPTBREAKPOINT (365). Its label is Script
/// Breakpoint rather than Set Script Breakpoint.
/// </summary>
public const ushort EDB_FUNCTION_SCRIPTBREAKPOINTSET=366;
public const ushort EDB_FUNCTION_REMOVESCRIPTBREAKPOINT=367;
public const ushort EDB_FUNCTION_PAUSESCRIPT=368;
public const ushort EDB_FUNCTION_STEPOVERSCRIPT=369;
public const ushort EDB_FUNCTION_STEPINTOSCRIPT=370;
public const ushort EDB_FUNCTION_RESUMESCRIPT=371;
public const ushort EDB_FUNCTION_STOPSCRIPT=372;
public const ushort EDB_FUNCTION_SCRIPTVARIABLENAMES=373;
public const ushort EDB_FUNCTION_SCRIPTVARIABLEDATA=374;
/// <summary>
/// File-store codes run 400 to 414. Reading has begin, transfer, cancel and end codes at 402 to
/// 405, and writing mirrors them at 406 to 409.
/// </summary>
public const ushort EDB_FUNCTION_FILESSTORE=400;
public const ushort EDB_FUNCTION_LISTFILES=401;
public const ushort EDB_FUNCTION_BEGINREADFILE=402;
public const ushort EDB_FUNCTION_READFILE=403;
public const ushort EDB_FUNCTION_CANCELREADFILE=404;
public const ushort EDB_FUNCTION_ENDREADFILE=405;
public const ushort EDB_FUNCTION_BEGINWRITEFILE=406;
public const ushort EDB_FUNCTION_WRITEFILE=407;
public const ushort EDB_FUNCTION_CANCELWRITEFILE=408;
public const ushort EDB_FUNCTION_ENDWRITEFILE=409;
public const ushort EDB_FUNCTION_COPYFILE=410;
public const ushort EDB_FUNCTION_RENAMEFILE=411;
public const ushort EDB_FUNCTION_DELETEFILE=412;
public const ushort EDB_FUNCTION_SAVEFILESTREAM=413;
public const ushort EDB_FUNCTION_SAVESTREAMFILE=414;
/// <summary>
/// Store definition codes 420 to 423 follow the same create, alter, drop, rename pattern as the
/// other definition blocks.
/// </summary>
public const ushort EDB_FUNCTION_CREATESTORE=420;
public const ushort EDB_FUNCTION_ALTERSTORE=421;
public const ushort EDB_FUNCTION_DROPSTORE=422;
public const ushort EDB_FUNCTION_RENAMESTORE=423;
/// <summary>
/// 500 and 800 are isolated codes, one for a logged event and one for a ping.
/// </summary>
public const ushort EDB_FUNCTION_LOGEVENT=500;
public const ushort EDB_FUNCTION_PING=800;
/// <summary>
/// The two callback codes sit just below EDB_FUNCTION_USER, so they are the highest fixed codes and
/// stay outside the user range.
/// </summary>
public const ushort EDB_FUNCTION_LOGINCALLBACK=9998;
public const ushort EDB_FUNCTION_GENERALCALLBACK=9999;
/// <summary>
/// Start of the open user range. Any int from 10000 upward has no case of its own and gets a
/// numbered label in the default branch.
/// </summary>
public const ushort EDB_FUNCTION_USER=10000;
/// <summary>
/// Returns a fixed English label for a function code. The int parameter lets one method accept the
/// sbyte, byte and ushort constants, which all widen to int implicitly. Each known code maps to one
/// string. Example: 235 gives Insert Row, 10005 gives a User Function label carrying that number,
/// and 9 or -1 gives None.
/// </summary>
public static string GetFunctionNameForCode(int Code){
 // Every case and both default branches assign this, so the value is definitely assigned by the
 // time of the return.
 string result;
 // Case labels must be distinct constants, so two constants sharing a number would stop the build
 // once both have cases. A switch matches by value, so the order of the cases never changes the
 // result.
 switch (Code) {
// This explicit 0 case returns the same text as the fallback for unmatched codes below the user
// range.
case EDB_FUNCTION_NONE:
result="None";
break;
case EDB_FUNCTION_OPEN:
result="Open Session";
break;
case EDB_FUNCTION_CONNECT:
result="Connect Session";
break;
case EDB_FUNCTION_LOGIN:
result="Login to Session";
break;
case EDB_FUNCTION_LOGOUT:
result="Logout from Session";
break;
case EDB_FUNCTION_RECONNECT:
result="Reconnect Session";
break;
case EDB_FUNCTION_DISCONNECT:
result="Disconnect Session";
break;
case EDB_FUNCTION_CLOSE:
result="Close Session";
break;
case EDB_FUNCTION_ROWLOCKPARAMS:
result="Set Session Row Locking Parameters";
break;
case EDB_FUNCTION_INFOCOLLATE:
result="Set Information Collate";
break;
case EDB_FUNCTION_CREATEMODULE:
result="Create Module";
break;
case EDB_FUNCTION_ALTERMODULE:
result="Alter Module";
break;
case EDB_FUNCTION_DROPMODULE:
result="Drop Module";
break;
case EDB_FUNCTION_RENAMEMODULE:
result="Rename Module";
break;
case EDB_FUNCTION_CREATEDB:
result="Create Database";
break;
case EDB_FUNCTION_ALTERDB:
result="Alter Database";
break;
case EDB_FUNCTION_DROPDB:
result="Drop Database";
break;
case EDB_FUNCTION_OPENDB:
result="Open Database";
break;
case EDB_FUNCTION_CLOSEDB:
result="Close Database";
break;
case EDB_FUNCTION_RENAMEDB:
result="Rename Database";
break;
case EDB_FUNCTION_OPENSTORE:
result="Open Store";
break;
case EDB_FUNCTION_CLOSESTORE:
result="Close Store";
break;
case EDB_FUNCTION_STARTTRANS:
result="Start Transaction";
break;
case EDB_FUNCTION_COMMIT:
result="Commit Transaction";
break;
case EDB_FUNCTION_ROLLBACK:
result="Rollback Transaction";
break;
// The cases here are out of numeric order, with 51 before 50. Matching is by value, so the listing
// order only affects reading.
case EDB_FUNCTION_BACKUPDB:
result="Backup Database";
break;
case EDB_FUNCTION_BACKUPSSTORE:
result="Set Backups Store";
break;
case EDB_FUNCTION_RESTOREDB:
result="Restore Database";
break;
case EDB_FUNCTION_MIGRATOR:
result="Set Migrator";
break;
case EDB_FUNCTION_MIGRATEDB:
result="Migrate Database";
break;
case EDB_FUNCTION_PUBLISHDB:
result="Publish Database";
break;
case EDB_FUNCTION_UNPUBLISHDB:
result="Unpublish Database";
break;
case EDB_FUNCTION_SAVEDBUPDATES:
result="Save Database Updates";
break;
case EDB_FUNCTION_UPDATESSTORE:
result="Set Updates Store";
break;
case EDB_FUNCTION_LOADDBUPDATES:
result="Load Database Updates";
break;
case EDB_FUNCTION_CREATEUSER:
result="Create User";
break;
case EDB_FUNCTION_ALTERUSER:
result="Alter User";
break;
case EDB_FUNCTION_DROPUSER:
result="Drop User";
break;
case EDB_FUNCTION_RENAMEUSER:
result="Rename User";
break;
case EDB_FUNCTION_CREATEROLE:
result="Create Role";
break;
case EDB_FUNCTION_ALTERROLE:
result="Alter Role";
break;
case EDB_FUNCTION_DROPROLE:
result="Drop Role";
break;
case EDB_FUNCTION_RENAMEROLE:
result="Rename Role";
break;
case EDB_FUNCTION_GRANTPRIVILEGE:
result="Grant Privilege(s)";
break;
case EDB_FUNCTION_REVOKEPRIVILEGE:
result="Revoke Privilege(s)";
break;
case EDB_FUNCTION_GRANTROLE:
result="Grant Role(s)";
break;
case EDB_FUNCTION_REVOKEROLE:
result="Revoke Role(s)";
break;
case EDB_FUNCTION_CREATEJOB:
result="Create Job";
break;
case EDB_FUNCTION_ALTERJOB:
result="Alter Job";
break;
case EDB_FUNCTION_DROPJOB:
result="Drop Job";
break;
case EDB_FUNCTION_PREPAREJOB:
result="Prepare Job";
break;
case EDB_FUNCTION_EXECUTEJOB:
result="Execute Job";
break;
case EDB_FUNCTION_RENAMEJOB:
result="Rename Job";
break;
case EDB_FUNCTION_ENABLEJOB:
result="Enable Job";
break;
case EDB_FUNCTION_DISABLEJOB:
result="Disable Job";
break;
case EDB_FUNCTION_RESETJOB:
result="Reset Job";
break;
case EDB_FUNCTION_CREATETEXTFILTER:
result="Create Text Filter";
break;
case EDB_FUNCTION_ALTERTEXTFILTER:
result="Alter Text Filter";
break;
case EDB_FUNCTION_DROPTEXTFILTER:
result="Drop Text Filter";
break;
case EDB_FUNCTION_RENAMETEXTFILTER:
result="Rename Text Filter";
break;
case EDB_FUNCTION_CREATEWORDGEN:
result="Create Word Generator";
break;
case EDB_FUNCTION_ALTERWORDGEN:
result="Alter Word Generator";
break;
case EDB_FUNCTION_DROPWORDGEN:
result="Drop Word Generator";
break;
case EDB_FUNCTION_RENAMEWORDGEN:
result="Rename Word Generator";
break;
case EDB_FUNCTION_CREATEMIGRATOR:
result="Create Migrator";
break;
case EDB_FUNCTION_ALTERMIGRATOR:
result="Alter Migrator";
break;
case EDB_FUNCTION_DROPMIGRATOR:
result="Drop Migrator";
break;
case EDB_FUNCTION_RENAMEMIGRATOR:
result="Rename Migrator";
break;
case EDB_FUNCTION_CREATETABLE:
result="Create Table";
break;
case EDB_FUNCTION_ALTERTABLE:
result="Alter Table";
break;
case EDB_FUNCTION_DROPTABLE:
result="Drop Table";
break;
case EDB_FUNCTION_OPENTABLE:
result="Open Table";
break;
case EDB_FUNCTION_REPAIRTABLE:
result="Repair Table";
break;
// Case for 119, placed among the table cases to follow its declaration rather than its number.
case EDB_FUNCTION_VERIFYTABLE:
result="Verify Table";
break;
case EDB_FUNCTION_OPTIMIZETABLE:
result="Optimize Table";
break;
case EDB_FUNCTION_IMPORTTABLE:
result="Import Table from File";
break;
case EDB_FUNCTION_EXPORTTABLE:
result="Export Table to File";
break;
case EDB_FUNCTION_RENAMETABLE:
result="Rename Table";
break;
case EDB_FUNCTION_CREATEVIEW:
result="Create View";
break;
case EDB_FUNCTION_ALTERVIEW:
result="Alter View";
break;
case EDB_FUNCTION_DROPVIEW:
result="Drop View";
break;
case EDB_FUNCTION_OPENVIEW:
result="Open View";
break;
case EDB_FUNCTION_RENAMEVIEW:
result="Rename View";
break;
case EDB_FUNCTION_CREATEINDEX:
result="Create Index";
break;
case EDB_FUNCTION_ALTERINDEX:
result="Alter Index";
break;
case EDB_FUNCTION_DROPINDEX:
result="Drop Index";
break;
case EDB_FUNCTION_RENAMEINDEX:
result="Rename Index";
break;
case EDB_FUNCTION_CREATETRIGGER:
result="Create Trigger";
break;
case EDB_FUNCTION_ALTERTRIGGER:
result="Alter Trigger";
break;
case EDB_FUNCTION_DROPTRIGGER:
result="Drop Trigger";
break;
case EDB_FUNCTION_EXECUTETRIGGER:
result="Execute Trigger";
break;
case EDB_FUNCTION_RENAMETRIGGER:
result="Rename Trigger";
break;
case EDB_FUNCTION_ENABLETRIGGER:
result="Enable Trigger";
break;
case EDB_FUNCTION_DISABLETRIGGER:
result="Disable Trigger";
break;
case EDB_FUNCTION_CREATEFUNC:
result="Create Function";
break;
case EDB_FUNCTION_ALTERFUNC:
result="Alter Function";
break;
case EDB_FUNCTION_DROPFUNC:
result="Drop Function";
break;
case EDB_FUNCTION_RENAMEFUNC:
result="Rename Function";
break;
case EDB_FUNCTION_CREATEPROC:
result="Create Procedure";
break;
case EDB_FUNCTION_ALTERPROC:
result="Alter Procedure";
break;
case EDB_FUNCTION_DROPPROC:
result="Drop Procedure";
break;
case EDB_FUNCTION_RENAMEPROC:
result="Rename Procedure";
break;
case EDB_FUNCTION_REFRESHCURSOR:
result="Refresh Cursor";
break;
case EDB_FUNCTION_FLUSHCURSOR:
result="Flush Cursor";
break;
case EDB_FUNCTION_COPYCURSOR:
result="Copy Cursor";
break;
case EDB_FUNCTION_EMPTYCURSOR:
result="Empty Cursor";
break;
case EDB_FUNCTION_FREECURSOR:
result="Free Cursor";
break;
case EDB_FUNCTION_READBLOB:
result="Read BLOB";
break;
case EDB_FUNCTION_WRITEBLOB:
result="Write BLOB";
break;
case EDB_FUNCTION_SETACTIVEINDEX:
result="Set Active Index";
break;
case EDB_FUNCTION_FIRSTROW:
result="First Row";
break;
case EDB_FUNCTION_LASTROW:
result="Last Row";
break;
case EDB_FUNCTION_NEXTROW:
result="Next Row";
break;
case EDB_FUNCTION_PRIORROW:
result="Prior Row";
break;
// The # in these labels is literal text, not a format placeholder, and the strings are returned
// unchanged.
case EDB_FUNCTION_SETTOSEQNUMBER:
result="Set to Sequence #";
break;
case EDB_FUNCTION_SETTOROWNUMBER:
result="Set to Row #";
break;
case EDB_FUNCTION_SETTOROWVALUES:
result="Set to Row Values";
break;
case EDB_FUNCTION_SETTOBOOKMARK:
result="Set to Row Bookmark";
break;
case EDB_FUNCTION_LOCATEROW:
result="Locate Row";
break;
case EDB_FUNCTION_FINDROW:
result="Find Row by Key";
break;
case EDB_FUNCTION_SETRANGE:
result="Set Range";
break;
case EDB_FUNCTION_CANCELRANGE:
result="Cancel Range";
break;
case EDB_FUNCTION_CREATEFILTER:
result="Create Filter";
break;
case EDB_FUNCTION_DROPFILTER:
result="Drop Filter";
break;
case EDB_FUNCTION_ACTIVATEFILTER:
result="Activate Filter";
break;
case EDB_FUNCTION_DEACTIVATEFILTER:
result="Deactivate Filter";
break;
case EDB_FUNCTION_SETSEQRANGE:
result="Set Sequence Range";
break;
case EDB_FUNCTION_CANCELSEQRANGE:
result="Cancel Sequence Range";
break;
case EDB_FUNCTION_LOCKROW:
result="Lock Row";
break;
case EDB_FUNCTION_UNLOCKROW:
result="Unlock Row";
break;
case EDB_FUNCTION_UNLOCKALLROWS:
result="Unlock All Rows";
break;
case EDB_FUNCTION_INITROW:
result="Initialize Row";
break;
case EDB_FUNCTION_GETCURRENTROW:
result="Get Current Row";
break;
case EDB_FUNCTION_INSERTROW:
result="Insert Row";
break;
case EDB_FUNCTION_UPDATEROW:
result="Update Row";
break;
case EDB_FUNCTION_DELETEROW:
result="Delete Row";
break;
case EDB_FUNCTION_CANCELROW:
result="Cancel Row";
break;
case EDB_FUNCTION_LOADSTREAM:
result="Load From Stream";
break;
case EDB_FUNCTION_SAVESTREAM:
result="Save To Stream";
break;
case EDB_FUNCTION_STARTUPDATES:
result="Start Cached Updates";
break;
case EDB_FUNCTION_APPLYUPDATES:
result="Apply Cached Updates";
break;
case EDB_FUNCTION_CANCELUPDATES:
result="Cancel Cached Updates";
break;
case EDB_FUNCTION_IMPORT:
result="Import From File";
break;
case EDB_FUNCTION_EXPORT:
result="Export To File";
break;
case EDB_FUNCTION_PREPARESTMT:
result="Prepare Statement";
break;
case EDB_FUNCTION_EXECUTESTMT:
result="Execute Statement";
break;
case EDB_FUNCTION_FREESTMT:
result="Free Statement";
break;
case EDB_FUNCTION_PREPAREPROCEDURE:
result="Prepare Procedure";
break;
case EDB_FUNCTION_EXECUTEPROCEDURE:
result="Execute Procedure";
break;
case EDB_FUNCTION_FREEPROCEDURE:
result="Free Procedure";
break;
case EDB_FUNCTION_SERVERNAME:
result="Get Server Name";
break;
case EDB_FUNCTION_SERVERDESC:
result="Get Server Description";
break;
case EDB_FUNCTION_SERVERDATETIME:
result="Get Server Date/Time";
break;
case EDB_FUNCTION_SERVERUTCDATETIME:
result="Get Server UTC Date/Time";
break;
case EDB_FUNCTION_SERVERSTART:
result="Start Server";
break;
case EDB_FUNCTION_SERVERSTOP:
result="Stop Server";
break;
case EDB_FUNCTION_SERVERDEADSESSION:
result="Check for Dead Server Sessions";
break;
case EDB_FUNCTION_PREPARESCRIPT:
result="Prepare Script";
break;
case EDB_FUNCTION_EXECUTESCRIPT:
result="Execute Script";
break;
case EDB_FUNCTION_FREESCRIPT:
result="Free Script";
break;
case EDB_FUNCTION_DEBUGSCRIPT:
result="Debug Script";
break;
case EDB_FUNCTION_GETSCRIPTCURSOR:
result="Get Script Cursor";
break;
case EDB_FUNCTION_SETSCRIPTBREAKPOINT:
result="Set Script Breakpoint";
break;
case EDB_FUNCTION_SCRIPTBREAKPOINTSET:
result="Script Breakpoint";
break;
case EDB_FUNCTION_REMOVESCRIPTBREAKPOINT:
result="Remove Script Breakpoint";
break;
case EDB_FUNCTION_PAUSESCRIPT:
result="Pause Script";
break;
case EDB_FUNCTION_STEPOVERSCRIPT:
result="Step Over Script";
break;
case EDB_FUNCTION_STEPINTOSCRIPT:
result="Step Into Script";
break;
case EDB_FUNCTION_RESUMESCRIPT:
result="Resume Script";
break;
case EDB_FUNCTION_STOPSCRIPT:
result="Stop Script";
break;
case EDB_FUNCTION_SCRIPTVARIABLENAMES:
result="Get Script Variable Names";
break;
case EDB_FUNCTION_SCRIPTVARIABLEDATA:
result="Get Script Variable Data";
break;
case EDB_FUNCTION_FILESSTORE:
result="Set Files Store";
break;
case EDB_FUNCTION_LISTFILES:
result="List Store Files";
break;
case EDB_FUNCTION_BEGINREADFILE:
result="Begin Reading File from Store";
break;
case EDB_FUNCTION_READFILE:
result="Read File from Store";
break;
case EDB_FUNCTION_CANCELREADFILE:
result="Cancel Reading File from Store";
break;
case EDB_FUNCTION_ENDREADFILE:
result="End Reading File from Store";
break;
case EDB_FUNCTION_BEGINWRITEFILE:
result="Begin Writing File to Store";
break;
case EDB_FUNCTION_WRITEFILE:
result="Write File to Store";
break;
case EDB_FUNCTION_CANCELWRITEFILE:
result="Cancel Writing File to Store";
break;
case EDB_FUNCTION_ENDWRITEFILE:
result="End Writing File to Store";
break;
case EDB_FUNCTION_COPYFILE:
result="Copy File in Store";
break;
case EDB_FUNCTION_RENAMEFILE:
result="Rename File in Store";
break;
case EDB_FUNCTION_DELETEFILE:
result="Delete File in Store";
break;
case EDB_FUNCTION_SAVEFILESTREAM:
result="Save File in Store to Stream";
break;
case EDB_FUNCTION_SAVESTREAMFILE:
result="Save Stream to File in Store";
break;
case EDB_FUNCTION_CREATESTORE:
result="Create Store";
break;
case EDB_FUNCTION_ALTERSTORE:
result="Alter Store";
break;
case EDB_FUNCTION_DROPSTORE:
result="Drop Store";
break;
case EDB_FUNCTION_RENAMESTORE:
result="Rename Store";
break;
// Labelled with a past-tense phrase, Logged Event, rather than an action to perform.
case EDB_FUNCTION_LOGEVENT:
result="Logged Event";
break;
case EDB_FUNCTION_PING:
result="Ping Server";
break;
// Both callback labels end in Response, which marks them as replies rather than requests.
case EDB_FUNCTION_LOGINCALLBACK:
result="Login Callback Response";
break;
case EDB_FUNCTION_GENERALCALLBACK:
result="General Callback Response";
break;
// Reached for every code without a case label, including negative values, gaps such as 9 or 37,
// and everything from 10000 up.
default:
// The test runs on the int parameter, so values above 65535 also count as user functions; 10000
// itself is the lowest user code.
if (Code>=EDB_FUNCTION_USER) {
// Puts the text that edbstring.IntToString returns for the code in square brackets after User
// Function. For 10042 the result is User Function [, then that text, then ].
result="User Function ["+edbstring.IntToString(Code)+"]";
} else {
// Any unmatched code below 10000, such as -1, 9 or 9997, gets the same None label as code 0. The
// text alone therefore cannot tell an unknown code apart from EDB_FUNCTION_NONE.
result="None";
}
break;
}
// Single exit: every branch above sets result and breaks to here.
return result;
}
}
}
