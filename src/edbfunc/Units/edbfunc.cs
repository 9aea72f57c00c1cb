/*
 * Defines a numeric code for each engine operation, from session handling and database
 * administration through cursor navigation, row editing, statements and server queries, and maps
 * such a code to a readable English name. The codes are plain constants grouped in numeric blocks,
 * and callers pass an int to GetFunctionNameForCode, which picks the matching label in one switch.
 * Codes up to 252 are typed byte and higher ones ushort, and both widen to int as case labels. A
 * code with no matching case yields null rather than an error, so callers that print the name must
 * handle that.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.System;

namespace edbfunc.Units
{
    /// <summary>
    /// Static holder only: the class is sealed and every member shown is a constant or a static
    /// method, so no instance state is created, read or kept.
    /// </summary>
    public sealed class edbfunc
    {
        /// <summary>
        /// Zero is a real code with its own label, None, so a caller cannot pass 0 to mean unknown
        /// and expect null back; only codes absent from the switch return null.
        /// </summary>
        public const byte EDB_FUNCTION_NONE = 0;                    // none
        /// <summary>
        /// Session lifecycle codes take the unbroken run 1 to 7; the next block starts at 30,
        /// leaving 8 to 29 with no code.
        /// </summary>
        public const byte EDB_FUNCTION_OPEN = 1;                    // open session
        public const byte EDB_FUNCTION_CONNECT = 2;                 // connect session
        public const byte EDB_FUNCTION_LOGIN = 3;                   // login to session
        public const byte EDB_FUNCTION_LOGOUT = 4;                  // logout from session
        public const byte EDB_FUNCTION_RECONNECT = 5;               // reconnect to session
        public const byte EDB_FUNCTION_DISCONNECT = 6;              // disconnect from session
        public const byte EDB_FUNCTION_CLOSE = 7;                   // close session
        /// <summary>
        /// Database-level codes occupy 30 to 34; the gaps between blocks carry no code, so values
        /// such as 35 or 43 return null from the lookup.
        /// </summary>
        public const byte EDB_FUNCTION_CREATEDB = 30;                // create database
        public const byte EDB_FUNCTION_ALTERDB = 31;                 // alter database
        public const byte EDB_FUNCTION_DROPDB = 32;                  // drop database
        public const byte EDB_FUNCTION_OPENDB = 33;                  // open database
        public const byte EDB_FUNCTION_CLOSEDB = 34;                 // close database
        /// <summary>
        /// Transactions have a decade to themselves, 40 to 42, followed by a gap until 51.
        /// </summary>
        public const byte EDB_FUNCTION_STARTTRANS = 40;             // start transaction
        public const byte EDB_FUNCTION_COMMIT = 41;                 // commit transaction
        public const byte EDB_FUNCTION_ROLLBACK = 42;               // rollback transaction
        /// <summary>
        /// Backup, restore, migration and publication share the block 51 to 56; 50 itself has no
        /// code and maps to null.
        /// </summary>
        public const byte EDB_FUNCTION_BACKUPDB = 51;               // backup database
        public const byte EDB_FUNCTION_BACKUPSPATH = 52;            // set backups path
        public const byte EDB_FUNCTION_RESTOREDB = 53;              // restore database
        public const byte EDB_FUNCTION_MIGRATEDB = 54;              // migrate database
        public const byte EDB_FUNCTION_PUBLISHDB = 55;              // create publication
        public const byte EDB_FUNCTION_UNPUBLISHDB = 56;            // delete publication
        /// <summary>
        /// Security codes follow a create, alter, drop pattern at offsets 0, 1 and 2 of each
        /// decade: users at 60 to 62, roles at 70 to 72, then grants and revokes at 80 to 83.
        /// </summary>
        public const byte EDB_FUNCTION_CREATEUSER = 60;             // create user
        public const byte EDB_FUNCTION_ALTERUSER = 61;              // alter user
        public const byte EDB_FUNCTION_DROPUSER = 62;               // drop user
        public const byte EDB_FUNCTION_CREATEROLE = 70;             // create role
        public const byte EDB_FUNCTION_ALTERROLE = 71;              // alter role
        public const byte EDB_FUNCTION_DROPROLE = 72;               // drop role
        public const byte EDB_FUNCTION_GRANTPRIVILEGE = 80;         // grant privilege(s)
        public const byte EDB_FUNCTION_REVOKEPRIVILEGE = 81;        // revoke privilege(s)
        public const byte EDB_FUNCTION_GRANTROLE = 82;              // grant role(s)
        public const byte EDB_FUNCTION_REVOKEROLE = 83;             // revoke role(s)
        /// <summary>
        /// Job codes run 90 to 95; the last two mark the start and end of a job run rather than a
        /// change to the job itself, and each still has its own label.
        /// </summary>
        public const byte EDB_FUNCTION_CREATEJOB = 90;              // create job
        public const byte EDB_FUNCTION_ALTERJOB = 91;               // alter job
        public const byte EDB_FUNCTION_DROPJOB = 92;                // drop job
        public const byte EDB_FUNCTION_EXECUTEJOB = 93;             // execute job
        public const byte EDB_FUNCTION_STARTEXECUTEJOB = 94;        // job execution start
        public const byte EDB_FUNCTION_ENDEXECUTEJOB = 95;          // job execution end
        /// <summary>
        /// Text filters hold 100 to 102, while word generators and data migrators split the next
        /// decade, 110 to 112 and 113 to 115, so the tens digit alone does not identify the object
        /// type.
        /// </summary>
        public const byte EDB_FUNCTION_CREATETEXTFILTER = 100;      // create text filter
        public const byte EDB_FUNCTION_ALTERTEXTFILTER = 101;       // alter text filter
        public const byte EDB_FUNCTION_DROPTEXTFILTER = 102;        // drop text filter
        public const byte EDB_FUNCTION_CREATEWORDGEN = 110;         // create word generator
        public const byte EDB_FUNCTION_ALTERWORDGEN = 111;          // alter word generator
        public const byte EDB_FUNCTION_DROPWORDGEN = 112;           // drop word generator
        public const byte EDB_FUNCTION_CREATEMIGRATOR = 113;        // create data migrator
        public const byte EDB_FUNCTION_ALTERMIGRATOR = 114;         // alter data migrator
        public const byte EDB_FUNCTION_DROPMIGRATOR = 115;          // drop data migrator
        /// <summary>
        /// Table codes fill 120 to 127, the largest schema block, adding open, repair, optimize,
        /// import and export after the usual create, alter and drop.
        /// </summary>
        public const byte EDB_FUNCTION_CREATETABLE = 120;           // create table
        public const byte EDB_FUNCTION_ALTERTABLE = 121;            // alter table
        public const byte EDB_FUNCTION_DROPTABLE = 122;             // drop table
        public const byte EDB_FUNCTION_OPENTABLE = 123;             // open table cursor
        public const byte EDB_FUNCTION_REPAIRTABLE = 124;           // repair table
        public const byte EDB_FUNCTION_OPTIMIZETABLE = 125;         // optimize table
        public const byte EDB_FUNCTION_IMPORTTABLE = 126;           // import table from file
        public const byte EDB_FUNCTION_EXPORTTABLE = 127;           // export table to file
        /// <summary>
        /// Views, indexes, triggers, functions and procedures each take a decade from 130 to 170
        /// and start with create, alter, drop at offsets 0, 1 and 2; views add open at 133 and
        /// triggers add execute at 153.
        /// </summary>
        public const byte EDB_FUNCTION_CREATEVIEW = 130;            // create view
        public const byte EDB_FUNCTION_ALTERVIEW = 131;             // alter view
        public const byte EDB_FUNCTION_DROPVIEW = 132;              // drop view
        public const byte EDB_FUNCTION_OPENVIEW = 133;              // open view cursor
        public const byte EDB_FUNCTION_CREATEINDEX = 140;           // create index
        public const byte EDB_FUNCTION_ALTERINDEX = 141;            // alter index
        public const byte EDB_FUNCTION_DROPINDEX = 142;             // drop index
        public const byte EDB_FUNCTION_CREATETRIGGER = 150;         // create trigger
        public const byte EDB_FUNCTION_ALTERTRIGGER = 151;          // alter trigger
        public const byte EDB_FUNCTION_DROPTRIGGER = 152;           // drop trigger
        public const byte EDB_FUNCTION_EXECUTETRIGGER = 153;        // execute trigger
        public const byte EDB_FUNCTION_CREATEFUNC = 160;            // create function
        public const byte EDB_FUNCTION_ALTERFUNC = 161;             // alter function
        public const byte EDB_FUNCTION_DROPFUNC = 162;              // drop function
        public const byte EDB_FUNCTION_CREATEPROC = 170;            // create procedure
        public const byte EDB_FUNCTION_ALTERPROC = 171;             // alter procedure
        public const byte EDB_FUNCTION_DROPPROC = 172;              // drop procedure
        /// <summary>
        /// Cursor maintenance uses 180 to 184 and BLOB access 190 to 191; like every code below 256
        /// in this class they are typed byte.
        /// </summary>
        public const byte EDB_FUNCTION_REFRESHCURSOR = 180;         // refresh cursor
        public const byte EDB_FUNCTION_FLUSHCURSOR = 181;           // flush cursor
        public const byte EDB_FUNCTION_COPYCURSOR = 182;            // copy cursor
        public const byte EDB_FUNCTION_EMPTYCURSOR = 183;           // empty cursor
        public const byte EDB_FUNCTION_FREECURSOR = 184;            // free cursor
        public const byte EDB_FUNCTION_READBLOB = 190;              // read blob
        public const byte EDB_FUNCTION_WRITEBLOB = 191;             // write blob
        /// <summary>
        /// Set active index stands alone at 200; 201 to 209 have no code.
        /// </summary>
        public const byte EDB_FUNCTION_SETACTIVEINDEX = 200;        // set active index
        /// <summary>
        /// Positioning codes fill every value from 210 to 219 with no gap, so this whole decade
        /// resolves to a name.
        /// </summary>
        public const byte EDB_FUNCTION_FIRSTROW = 210;              // first row
        public const byte EDB_FUNCTION_LASTROW = 211;               // last row
        public const byte EDB_FUNCTION_NEXTROW = 212;               // next row
        public const byte EDB_FUNCTION_PRIORROW = 213;              // prior row
        public const byte EDB_FUNCTION_SETTOSEQNUMBER = 214;        // set to sequence number
        public const byte EDB_FUNCTION_SETTOROWNUMBER = 215;        // set to row number
        public const byte EDB_FUNCTION_SETTOROWVALUES = 216;        // set to values
        public const byte EDB_FUNCTION_SETTOBOOKMARK = 217;         // set to bookmark
        public const byte EDB_FUNCTION_LOCATEROW = 218;             // locate row
        public const byte EDB_FUNCTION_FINDROW = 219;               // find row
        /// <summary>
        /// Range and filter control runs 220 to 227; the sequence-range pair at 226 and 227 mirrors
        /// set and cancel range at 220 and 221.
        /// </summary>
        public const byte EDB_FUNCTION_SETRANGE = 220;              // set range
        public const byte EDB_FUNCTION_CANCELRANGE = 221;           // cancel range
        public const byte EDB_FUNCTION_CREATEFILTER = 222;          // create filter
        public const byte EDB_FUNCTION_DROPFILTER = 223;            // drop filter
        public const byte EDB_FUNCTION_ACTIVATEFILTER = 224;        // activate filter
        public const byte EDB_FUNCTION_DEACTIVATEFILTER = 225;      // deactivate filter
        public const byte EDB_FUNCTION_SETSEQRANGE = 226;           // set sequence range
        public const byte EDB_FUNCTION_CANCELSEQRANGE = 227;        // cancel sequence range
        /// <summary>
        /// Row locking and editing codes 230 to 238 form one unbroken run, followed by stream load
        /// and save at 240 and 241.
        /// </summary>
        public const byte EDB_FUNCTION_LOCKROW = 230;               // lock current row
        public const byte EDB_FUNCTION_UNLOCKROW = 231;             // unlock current row
        public const byte EDB_FUNCTION_UNLOCKALLROWS = 232;         // unlock all rows
        public const byte EDB_FUNCTION_INITROW = 233;               // initialize row
        public const byte EDB_FUNCTION_GETCURRENTROW = 234;         // get current row
        public const byte EDB_FUNCTION_INSERTROW = 235;             // insert row
        public const byte EDB_FUNCTION_UPDATEROW = 236;             // update row
        public const byte EDB_FUNCTION_DELETEROW = 237;             // delete row
        public const byte EDB_FUNCTION_CANCELROW = 238;             // cancel updates
        public const byte EDB_FUNCTION_LOADSTREAM = 240;            // load from stream
        public const byte EDB_FUNCTION_SAVESTREAM = 241;            // save to stream
        /// <summary>
        /// Statement codes 250 to 252 are the last ones typed byte; a byte holds at most 255, so
        /// codes from 260 up have to be ushort to compile.
        /// </summary>
        public const byte EDB_FUNCTION_PREPARESTMT = 250;           // prepare statement
        public const byte EDB_FUNCTION_EXECUTESTMT = 251;           // execute statement
        public const byte EDB_FUNCTION_FREESTMT = 252;              // free statement
        /// <summary>
        /// Procedure codes 260 to 262 mirror the statement trio one decade higher, and the script
        /// trio reuses the same offsets at 360 to 362.
        /// </summary>
        public const ushort EDB_FUNCTION_PREPAREPROCEDURE = 260;    // prepare procedure
        public const ushort EDB_FUNCTION_EXECUTEPROCEDURE = 261;    // execute procedure
        public const ushort EDB_FUNCTION_FREEPROCEDURE = 262;       // free procedure
        /// <summary>
        /// Script codes are declared before the server codes although 360 to 362 are numerically
        /// larger than 300 to 304; declaration order has no effect on the lookup because a switch
        /// matches by value, not by position.
        /// </summary>
        public const ushort EDB_FUNCTION_PREPARESCRIPT = 360;       // prepare script
        public const ushort EDB_FUNCTION_EXECUTESCRIPT = 361;       // execute script
        public const ushort EDB_FUNCTION_FREESCRIPT = 362;          // free script
        /// <summary>
        /// Server information codes are contiguous from 300 to 304 and sit between the procedure
        /// and script blocks in numeric order.
        /// </summary>
        public const ushort EDB_FUNCTION_SERVERNAME = 300;          // get server name
        public const ushort EDB_FUNCTION_SERVERDESC = 301;          // get server description
        public const ushort EDB_FUNCTION_SERVERVERSION = 302;       // get server version
        public const ushort EDB_FUNCTION_SERVERDATETIME = 303;      // get server date/time
        public const ushort EDB_FUNCTION_SERVERUTCDATETIME = 304;   // get server UTC date/time
        /// <summary>
        /// Ping sits far apart at 800, and the two callback responses at 9998 and 9999, all well
        /// inside the ushort limit of 65535.
        /// </summary>
        public const ushort EDB_FUNCTION_PING = 800;                // ping the server
        public const ushort EDB_FUNCTION_LOGINCALLBACK = 9998;      // login callback response
        public const ushort EDB_FUNCTION_GENERALCALLBACK = 9999;    // general callback response

        /// <summary>
        /// Returns the English label for Code, or null when no case matches: values between blocks
        /// such as 8 or 35, negative values and anything above 9999 all fall through, since the
        /// switch has no default branch. For example, 235 matches EDB_FUNCTION_INSERTROW and yields
        /// Insert Row, while 239 matches nothing and returns null.
        /// </summary>
        public static string GetFunctionNameForCode(int Code)
        {
            // Starts as null so that an unmatched code reaches the return with no label; no
            // default case changes it.
            string Result = null;

            // The switch is on int, so every byte and ushort constant used as a case label is
            // widened to int; because C# rejects duplicate case labels, this switch compiling
            // means all the listed codes are distinct.
            switch (Code)
            {
                case EDB_FUNCTION_NONE:
                    Result = "None";
                    break;

                // The open session case uses the literal 1, which equals EDB_FUNCTION_OPEN, so it
                // matches the same code; this label is tied to the number rather than to the
                // constant.
                case 1:
                    Result = "Open Session";
                    break;

                case EDB_FUNCTION_CONNECT:
                    Result = "Connect Session";
                    break;

                case EDB_FUNCTION_LOGIN:
                    Result = "Login to Session";
                    break;

                case EDB_FUNCTION_LOGOUT:
                    Result = "Logout from Session";
                    break;

                case EDB_FUNCTION_RECONNECT:
                    Result = "Reconnect Session";
                    break;

                case EDB_FUNCTION_DISCONNECT:
                    Result = "Disconnect Session";
                    break;

                case EDB_FUNCTION_CLOSE:
                    Result = "Close Session";
                    break;

                // After the session cases the values jump to 30; cases follow the same blocks as
                // the constants, so a new code needs both a constant above and a case here before
                // it gets a name.
                case EDB_FUNCTION_CREATEDB:
                    Result = "Create Database";
                    break;

                case EDB_FUNCTION_ALTERDB:
                    Result = "Alter Database";
                    break;

                case EDB_FUNCTION_DROPDB:
                    Result = "Drop Database";
                    break;

                case EDB_FUNCTION_OPENDB:
                    Result = "Open Database";
                    break;

                case EDB_FUNCTION_CLOSEDB:
                    Result = "Close Database";
                    break;

                case EDB_FUNCTION_STARTTRANS:
                    Result = "Start Transaction";
                    break;

                case EDB_FUNCTION_COMMIT:
                    Result = "Commit Transaction";
                    break;

                case EDB_FUNCTION_ROLLBACK:
                    Result = "Rollback Transaction";
                    break;

                case EDB_FUNCTION_BACKUPDB:
                    Result = "Backup Database";
                    break;

                case EDB_FUNCTION_BACKUPSPATH:
                    Result = "Set Backups Path";
                    break;

                case EDB_FUNCTION_RESTOREDB:
                    Result = "Restore Database";
                    break;

                case EDB_FUNCTION_MIGRATEDB:
                    Result = "Migrate Database";
                    break;

                case EDB_FUNCTION_PUBLISHDB:
                    Result = "Publish Database";
                    break;

                case EDB_FUNCTION_UNPUBLISHDB:
                    Result = "Unpublish Database";
                    break;

                case EDB_FUNCTION_CREATEUSER:
                    Result = "Create User";
                    break;

                case EDB_FUNCTION_ALTERUSER:
                    Result = "Alter User";
                    break;

                case EDB_FUNCTION_DROPUSER:
                    Result = "Drop User";
                    break;

                case EDB_FUNCTION_CREATEROLE:
                    Result = "Create Role";
                    break;

                case EDB_FUNCTION_ALTERROLE:
                    Result = "Alter Role";
                    break;

                case EDB_FUNCTION_DROPROLE:
                    Result = "Drop Role";
                    break;

                case EDB_FUNCTION_GRANTPRIVILEGE:
                    Result = "Grant Privilege(s)";
                    break;

                case EDB_FUNCTION_REVOKEPRIVILEGE:
                    Result = "Revoke Privilege(s)";
                    break;

                case EDB_FUNCTION_GRANTROLE:
                    Result = "Grant Role(s)";
                    break;

                case EDB_FUNCTION_REVOKEROLE:
                    Result = "Revoke Role(s)";
                    break;

                case EDB_FUNCTION_CREATEJOB:
                    Result = "Create Job";
                    break;

                case EDB_FUNCTION_ALTERJOB:
                    Result = "Alter Job";
                    break;

                case EDB_FUNCTION_DROPJOB:
                    Result = "Drop Job";
                    break;

                case EDB_FUNCTION_EXECUTEJOB:
                    Result = "Execute Job";
                    break;

                // These two labels describe events within a job run rather than a command issued
                // on a job definition.
                case EDB_FUNCTION_STARTEXECUTEJOB:
                    Result = "Job Execution Start";
                    break;

                case EDB_FUNCTION_ENDEXECUTEJOB:
                    Result = "Job Execution End";
                    break;

                case EDB_FUNCTION_CREATETEXTFILTER:
                    Result = "Create Text Filter";
                    break;

                case EDB_FUNCTION_ALTERTEXTFILTER:
                    Result = "Alter Text Filter";
                    break;

                case EDB_FUNCTION_DROPTEXTFILTER:
                    Result = "Drop Text Filter";
                    break;

                case EDB_FUNCTION_CREATEWORDGEN:
                    Result = "Create Word Generator";
                    break;

                case EDB_FUNCTION_ALTERWORDGEN:
                    Result = "Alter Word Generator";
                    break;

                case EDB_FUNCTION_DROPWORDGEN:
                    Result = "Drop Word Generator";
                    break;

                case EDB_FUNCTION_CREATEMIGRATOR:
                    Result = "Create Migrator";
                    break;

                case EDB_FUNCTION_ALTERMIGRATOR:
                    Result = "Alter Migrator";
                    break;

                case EDB_FUNCTION_DROPMIGRATOR:
                    Result = "Drop Migrator";
                    break;

                // Table labels spell out direction for import and export, Import Table from File
                // and Export Table to File, longer than most labels elsewhere.
                case EDB_FUNCTION_CREATETABLE:
                    Result = "Create Table";
                    break;

                case EDB_FUNCTION_ALTERTABLE:
                    Result = "Alter Table";
                    break;

                case EDB_FUNCTION_DROPTABLE:
                    Result = "Drop Table";
                    break;

                case EDB_FUNCTION_OPENTABLE:
                    Result = "Open Table";
                    break;

                case EDB_FUNCTION_REPAIRTABLE:
                    Result = "Repair Table";
                    break;

                case EDB_FUNCTION_OPTIMIZETABLE:
                    Result = "Optimize Table";
                    break;

                case EDB_FUNCTION_IMPORTTABLE:
                    Result = "Import Table from File";
                    break;

                case EDB_FUNCTION_EXPORTTABLE:
                    Result = "Export Table to File";
                    break;

                case EDB_FUNCTION_CREATEVIEW:
                    Result = "Create View";
                    break;

                case EDB_FUNCTION_ALTERVIEW:
                    Result = "Alter View";
                    break;

                case EDB_FUNCTION_DROPVIEW:
                    Result = "Drop View";
                    break;

                case EDB_FUNCTION_OPENVIEW:
                    Result = "Open View";
                    break;

                case EDB_FUNCTION_CREATEINDEX:
                    Result = "Create Index";
                    break;

                case EDB_FUNCTION_ALTERINDEX:
                    Result = "Alter Index";
                    break;

                case EDB_FUNCTION_DROPINDEX:
                    Result = "Drop Index";
                    break;

                case EDB_FUNCTION_CREATETRIGGER:
                    Result = "Create Trigger";
                    break;

                case EDB_FUNCTION_ALTERTRIGGER:
                    Result = "Alter Trigger";
                    break;

                case EDB_FUNCTION_DROPTRIGGER:
                    Result = "Drop Trigger";
                    break;

                case EDB_FUNCTION_EXECUTETRIGGER:
                    Result = "Execute Trigger";
                    break;

                case EDB_FUNCTION_CREATEFUNC:
                    Result = "Create Function";
                    break;

                case EDB_FUNCTION_ALTERFUNC:
                    Result = "Alter Function";
                    break;

                case EDB_FUNCTION_DROPFUNC:
                    Result = "Drop Function";
                    break;

                case EDB_FUNCTION_CREATEPROC:
                    Result = "Create Procedure";
                    break;

                case EDB_FUNCTION_ALTERPROC:
                    Result = "Alter Procedure";
                    break;

                case EDB_FUNCTION_DROPPROC:
                    Result = "Drop Procedure";
                    break;

                case EDB_FUNCTION_REFRESHCURSOR:
                    Result = "Refresh Cursor";
                    break;

                case EDB_FUNCTION_FLUSHCURSOR:
                    Result = "Flush Cursor";
                    break;

                case EDB_FUNCTION_COPYCURSOR:
                    Result = "Copy Cursor";
                    break;

                case EDB_FUNCTION_EMPTYCURSOR:
                    Result = "Empty Cursor";
                    break;

                case EDB_FUNCTION_FREECURSOR:
                    Result = "Free Cursor";
                    break;

                // BLOB is capitalised in these labels, so a caller comparing label text must match
                // that case exactly.
                case EDB_FUNCTION_READBLOB:
                    Result = "Read BLOB";
                    break;

                case EDB_FUNCTION_WRITEBLOB:
                    Result = "Write BLOB";
                    break;

                case EDB_FUNCTION_SETACTIVEINDEX:
                    Result = "Set Active Index";
                    break;

                case EDB_FUNCTION_FIRSTROW:
                    Result = "First Row";
                    break;

                case EDB_FUNCTION_LASTROW:
                    Result = "Last Row";
                    break;

                case EDB_FUNCTION_NEXTROW:
                    Result = "Next Row";
                    break;

                case EDB_FUNCTION_PRIORROW:
                    Result = "Prior Row";
                    break;

                // The sequence and row number labels abbreviate number as #, and the bookmark case
                // below reads Set to Row Bookmark; callers receive these strings verbatim.
                case EDB_FUNCTION_SETTOSEQNUMBER:
                    Result = "Set to Sequence #";
                    break;

                case EDB_FUNCTION_SETTOROWNUMBER:
                    Result = "Set to Row #";
                    break;

                case EDB_FUNCTION_SETTOROWVALUES:
                    Result = "Set to Row Values";
                    break;

                case EDB_FUNCTION_SETTOBOOKMARK:
                    Result = "Set to Row Bookmark";
                    break;

                case EDB_FUNCTION_LOCATEROW:
                    Result = "Locate Row";
                    break;

                // The find case's label reads Find Row by Key, which sets it apart in output from
                // Locate Row just above.
                case EDB_FUNCTION_FINDROW:
                    Result = "Find Row by Key";
                    break;

                case EDB_FUNCTION_SETRANGE:
                    Result = "Set Range";
                    break;

                case EDB_FUNCTION_CANCELRANGE:
                    Result = "Cancel Range";
                    break;

                case EDB_FUNCTION_CREATEFILTER:
                    Result = "Create Filter";
                    break;

                case EDB_FUNCTION_DROPFILTER:
                    Result = "Drop Filter";
                    break;

                case EDB_FUNCTION_ACTIVATEFILTER:
                    Result = "Activate Filter";
                    break;

                case EDB_FUNCTION_DEACTIVATEFILTER:
                    Result = "Deactivate Filter";
                    break;

                case EDB_FUNCTION_SETSEQRANGE:
                    Result = "Set Sequence Range";
                    break;

                case EDB_FUNCTION_CANCELSEQRANGE:
                    Result = "Cancel Sequence Range";
                    break;

                case EDB_FUNCTION_LOCKROW:
                    Result = "Lock Row";
                    break;

                case EDB_FUNCTION_UNLOCKROW:
                    Result = "Unlock Row";
                    break;

                case EDB_FUNCTION_UNLOCKALLROWS:
                    Result = "Unlock All Rows";
                    break;

                case EDB_FUNCTION_INITROW:
                    Result = "Initialize Row";
                    break;

                case EDB_FUNCTION_GETCURRENTROW:
                    Result = "Get Current Row";
                    break;

                case EDB_FUNCTION_INSERTROW:
                    Result = "Insert Row";
                    break;

                case EDB_FUNCTION_UPDATEROW:
                    Result = "Update Row";
                    break;

                case EDB_FUNCTION_DELETEROW:
                    Result = "Delete Row";
                    break;

                case EDB_FUNCTION_CANCELROW:
                    Result = "Cancel Row";
                    break;

                case EDB_FUNCTION_LOADSTREAM:
                    Result = "Load From Stream";
                    break;

                case EDB_FUNCTION_SAVESTREAM:
                    Result = "Save To Stream";
                    break;

                case EDB_FUNCTION_PREPARESTMT:
                    Result = "Prepare Statement";
                    break;

                case EDB_FUNCTION_EXECUTESTMT:
                    Result = "Execute Statement";
                    break;

                case EDB_FUNCTION_FREESTMT:
                    Result = "Free Statement";
                    break;

                // From here on the case labels are ushort constants; they match exactly like the
                // byte ones because both convert to int before comparison.
                case EDB_FUNCTION_PREPAREPROCEDURE:
                    Result = "Prepare Procedure";
                    break;

                case EDB_FUNCTION_EXECUTEPROCEDURE:
                    Result = "Execute Procedure";
                    break;

                case EDB_FUNCTION_FREEPROCEDURE:
                    Result = "Free Procedure";
                    break;

                // Script cases come before the server cases here, following declaration order
                // rather than numeric order; the result is the same either way.
                case EDB_FUNCTION_PREPARESCRIPT:
                    Result = "Prepare Script";
                    break;

                case EDB_FUNCTION_EXECUTESCRIPT:
                    Result = "Execute Script";
                    break;

                case EDB_FUNCTION_FREESCRIPT:
                    Result = "Free Script";
                    break;

                case EDB_FUNCTION_SERVERNAME:
                    Result = "Get Server Name";
                    break;

                case EDB_FUNCTION_SERVERDESC:
                    Result = "Get Server Description";
                    break;

                case EDB_FUNCTION_SERVERVERSION:
                    Result = "Get Server Version";
                    break;

                case EDB_FUNCTION_SERVERDATETIME:
                    Result = "Get Server Date/Time";
                    break;

                case EDB_FUNCTION_SERVERUTCDATETIME:
                    Result = "Get Server UTC Date/Time";
                    break;

                // Ping and the two callbacks are the only codes above 362, and they return their
                // labels like any other code.
                case EDB_FUNCTION_PING:
                    Result = "Ping Server";
                    break;

                case EDB_FUNCTION_LOGINCALLBACK:
                    Result = "Login Callback Response";
                    break;

                // The last case; any code past it, such as 10000, leaves Result null.
                case EDB_FUNCTION_GENERALCALLBACK:
                    Result = "General Callback Response";
                    break;
            }

            // Callers get either one of the fixed labels above or null, never an empty string or
            // an exception, for any int input.
            return Result;
        }
    };
}
