/*
 * Holds the engine's fixed text: message templates with %s slots for errors, status, logs, plans
 * and verification, SQL keyword spellings and keyword lookup arrays, data-type and catalog names,
 * and character-set codes. Nothing here computes; most strings are templates whose %s slots take
 * arguments left to right, and many short words are sized to drop into a slot of another template.
 * C# copies const values into each caller at compile time, so changing a value here means
 * rebuilding every assembly that uses it. EDB_CHARSETS and the keyword arrays are static readonly
 * fields built by field initializers, which run before the static constructor body; that body then
 * forces the Delphi System unit and edbtype type initializers to run and calls an empty method.
 */
using System.Diagnostics;
using Borland.Delphi;
using Borland.Delphi.Units;

namespace Evberel.TelriTia.Data.Engine.Units {

/// <summary>
/// Apart from the static constructor and auu, every member is a const or a static readonly array,
/// and there are no instance members, so nothing here holds per-object state. Constants with equal
/// text under different names, such as EDB_CHARSET_ANSI, EDB_CATTABLESTR_ANSI and EDB_EXPRSTR_ANSI,
/// are separate members; editing one leaves the others unchanged, so each must be edited if they
/// are to stay in step. A const can appear in a switch case label or an attribute argument, which a
/// static readonly field cannot.
/// </summary>
public sealed class edbconsts {
  /// <summary>
  /// Typed sbyte rather than byte because a byte cannot hold -1. Compared with the byte codes
  /// below, both sides widen to int, so -1 never equals 0 or 1 and stays a distinct value meaning
  /// the character set is not known.
  /// </summary>
  public const sbyte EDB_UNKNOWN_CHARSET = -1;
  public const byte EDB_ANSI_CHARSET = 0;
  /// <summary>
  /// The codes 0 and 1 sit one below the index of their names in EDB_CHARSETS.
  /// </summary>
  public const byte EDB_UNICODE_CHARSET = 1;
  /// <summary>
  /// An alias, not a separate number: the compiler folds EDB_UNICODE_CHARSET into it, so it is 1
  /// and follows that constant if its value is edited. Callers compiled against an older value keep
  /// the older number until they are rebuilt.
  /// </summary>
  public const byte EDB_DEFAULT_CHARSET = EDB_UNICODE_CHARSET;
  /// <summary>
  /// These three names are the entries of EDB_CHARSETS; the same 'ANSI' and 'Unicode' spellings
  /// also appear under EDB_CATTABLESTR_ and EDB_EXPRSTR_ names as independent constants.
  /// </summary>
  public const string EDB_CHARSET_UNKNOWN = "Unknown";
  public const string EDB_CHARSET_ANSI = "ANSI";
  public const string EDB_CHARSET_UNICODE = "Unicode";
  /// <summary>
  /// Entries sit in code order from -1 upward, so the name for a code is at index code + 1:
  /// EDB_UNKNOWN_CHARSET (-1) gives index 0 'Unknown', EDB_ANSI_CHARSET (0) gives index 1 'ANSI',
  /// EDB_UNICODE_CHARSET (1) gives index 2 'Unicode'. Using the raw code as the index would land
  /// one entry too low. The readonly modifier fixes only the array reference; any code holding it
  /// can still overwrite an element, and every later reader would see the change.
  /// </summary>
  public static readonly string[] EDB_CHARSETS = new string[] {EDB_CHARSET_UNKNOWN, EDB_CHARSET_ANSI, EDB_CHARSET_UNICODE};

  /// <summary>
  /// Two slots, filled left to right: a version string and then a build string, so arguments V and
  /// B produce 'V Build B'. The plan headers EDB_PLANSTR_ERROR through EDB_PLANSTR_DELETE end in
  /// the same '%s Build %s' pair.
  /// </summary>
  public const string EDB_VERSTR = "%s Build %s";
  /// <summary>
  /// Ends with a space so that text appended directly after the number stays separate from it, as
  /// in "TelriTia Error #100 " followed by the message.
  /// </summary>
  public const string EDB_ERRSTR_HEADER = "TelriTia Error #%s ";
  /// <summary>
  /// One slot inside parentheses. The FILEMANAGER_ texts below carry their own slots, so if one is
  /// formatted first and its result passed here the parentheses nest: with 'data.bin' and '5' in
  /// FILEMANAGER_CREATE, the outer text reads 'File manager error (Cannot create file data.bin (OS
  /// Error: 5))'.
  /// </summary>
  public const string EDB_ERRSTR_FILEMANAGER = "File manager error (%s)";
  /// <summary>
  /// CREATE and OPEN take two slots each, the file name first and the operating-system error
  /// second; ACCESS and NOTFOUND take only the file name.
  /// </summary>
  public const string EDB_ERRSTR_FILEMANAGER_CREATE = "Cannot create file %s (OS Error: %s)";
  public const string EDB_ERRSTR_FILEMANAGER_OPEN = "Cannot open file %s (OS Error: %s)";
  public const string EDB_ERRSTR_FILEMANAGER_ACCESS = "Access denied to the file %s";
  public const string EDB_ERRSTR_FILEMANAGER_NOTFOUND = "File %s not found";
  /// <summary>
  /// Three slots in this order: current file name, new file name, operating-system error. Swapping
  /// the first two arguments would report the rename backwards with no error raised by the
  /// formatting.
  /// </summary>
  public const string EDB_ERRSTR_FILEMANAGER_RENAME = "Cannot rename the file %s to %s (OS Error: %s)";
  /// <summary>
  /// Two slots, file name then operating-system error, the same order as CREATE and OPEN.
  /// </summary>
  public const string EDB_ERRSTR_FILEMANAGER_DELETE = "Cannot delete the file %s (OS Error: %s)";
  /// <summary>
  /// Three slots: an object-type word, the object's name, and a detail in parentheses. The
  /// lower-case words under EDB_CONFTYPESTR_ fit the first slot: 'table', 'Orders' and
  /// EDB_ERRSTR_VALIDATE_CHARSET give 'There is an error in the metadata for the table Orders (The
  /// character set does not match the character set in use by the engine)'.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE = "There is an error in the metadata for the %s %s (%s)";
  /// <summary>
  /// Five slots: child type, child name, parent type, parent name, detail. With 'column', 'Total',
  /// 'table', 'Orders' and a detail D it reads 'There is an error in the metadata for the column
  /// Total in the table Orders (D)'. The _PARENT variants throughout this class insert 'in the %s
  /// %s' after the first object in the same way.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_PARENT = "There is an error in the metadata for the %s %s in the %s %s (%s)";
  /// <summary>
  /// From here to VALIDATE_PASSWORD the texts have no slots, so they are finished strings, for
  /// example as the detail argument of EDB_ERRSTR_VALIDATE, with no formatting step of their own.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_ENGINEVERSION = "The object has been updated by a newer version of the engine";
  public const string EDB_ERRSTR_VALIDATE_VERSION = "The internal structure does not match the structure in the catalog";
  public const string EDB_ERRSTR_VALIDATE_SIGNATURE = "The signature does not match the default or current engine signature";
  public const string EDB_ERRSTR_VALIDATE_ENCRYPT = "The encryption status does not match the encryption status in the configuration or catalog";
  /// <summary>
  /// This text names a second possible cause, a character-set mismatch, in the same sentence;
  /// VALIDATE_CHARSET on the next line states the mismatch alone.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_ENCRYPTPASS = "The encryption password does not match the default or current engine encryption password, which may be caused by the character set not matching the character set in use by the engine";
  public const string EDB_ERRSTR_VALIDATE_CHARSET = "The character set does not match the character set in use by the engine";
  public const string EDB_ERRSTR_VALIDATE_WRITEFLAG = "A write operation did not complete and a repair is required";
  public const string EDB_ERRSTR_VALIDATE_CATALOGREAD = "The catalog was not read properly";
  public const string EDB_ERRSTR_VALIDATE_PASSWORD = "The user password cannot be blank";
  /// <summary>
  /// Each page-size and block-size text takes one slot, the numeric limit. MIN and REQ both report
  /// a lower bound; MULT reports a divisor, so with 512 in the slot a size of 1000 matches the
  /// wording 'must be a multiple of 512'.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_MINPAGESIZE = "The index page size is below the minimum of %s";
  public const string EDB_ERRSTR_VALIDATE_MULTPAGESIZE = "The index page size must be a multiple of %s";
  public const string EDB_ERRSTR_VALIDATE_REQPAGESIZE = "The index page size is below the required of %s";
  /// <summary>
  /// The BLOB block and published-updates block texts mirror the index page texts above but have no
  /// 'required' variant.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_MINBLOCKSIZE = "The BLOB block size is below the minimum of %s";
  public const string EDB_ERRSTR_VALIDATE_MULTBLOCKSIZE = "The BLOB block size must be a multiple of %s";
  public const string EDB_ERRSTR_VALIDATE_MINPUBLISHBLOCKSIZE = "The published updates log block size is below the minimum of %s";
  public const string EDB_ERRSTR_VALIDATE_MULTPUBLISHBLOCKSIZE = "The published updates log block size must be a multiple of %s";
  /// <summary>
  /// One slot for the data-type name; the display names under EDB_TYPESTR_ fit it, as in 'The data
  /// type Float is invalid'.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_INVCOLUMNTYPE = "The data type %s is invalid";
  /// <summary>
  /// Size and scale limits take one slot each, the bound that was crossed. The column is not named
  /// in these texts; the outer VALIDATE templates carry names.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_MINCOLUMNSIZE = "The size is below the minimum of %s";
  public const string EDB_ERRSTR_VALIDATE_MAXCOLUMNSIZE = "The size is above the maximum of %s";
  public const string EDB_ERRSTR_VALIDATE_MINCOLUMNDEC = "The scale is below the minimum of %s";
  public const string EDB_ERRSTR_VALIDATE_MAXCOLUMNDEC = "The scale is above the maximum of %s";
  /// <summary>
  /// One slot, the type name, as in 'The data type Float is invalid for an identity column'. The
  /// next two texts, and INVGENTYPE and INVGENDEFAULT, take no slots.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_INVIDENTTYPE = "The data type %s is invalid for an identity column";
  public const string EDB_ERRSTR_VALIDATE_INVIDENTDEFAULT = "Default expressions cannot be specified for identity columns";
  public const string EDB_ERRSTR_VALIDATE_INVIDENTRESTART = "Only identity columns can have their sequence restarted";
  /// <summary>
  /// One slot for the compression value as it was given.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_INVCOMPRESS = "The compression %s is invalid";
  public const string EDB_ERRSTR_VALIDATE_INVGENTYPE = "Identity columns cannot be also generated columns";
  public const string EDB_ERRSTR_VALIDATE_INVGENDEFAULT = "Default expressions cannot be specified for generated columns";
  /// <summary>
  /// Buffer-size lower bounds, one slot each for the minimum.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_MINROWBUFFERSIZE = "The row buffer size is below the minimum of %s";
  public const string EDB_ERRSTR_VALIDATE_MININDEXBUFFERSIZE = "The index buffer size is below the minimum of %s";
  public const string EDB_ERRSTR_VALIDATE_MINBLOBBUFFERSIZE = "The BLOB buffer size is below the minimum of %s";
  public const string EDB_ERRSTR_VALIDATE_MINPUBLISHBUFFERSIZE = "The published updates log buffer size is below the minimum of %s";
  /// <summary>
  /// No slots. These two state opposite rules for the two index kinds: BLOB columns are refused in
  /// a non-text index, and anything other than CHAR, VARCHAR or CLOB is refused in a text index.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_INDEXBLOBCOLUMN = "BLOB columns cannot be included in a non-text index";
  public const string EDB_ERRSTR_VALIDATE_INDEXNONCHARCOLUMN = "Columns that are not CHAR, VARCHAR, or CLOB columns cannot be included in a text index";
  /// <summary>
  /// Word-size bounds take one slot each, the limit; MIN and MAX differ only in 'below' and
  /// 'above'.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_MINTEXTWORDSIZE = "The word size is below the minimum of %s";
  public const string EDB_ERRSTR_VALIDATE_MAXTEXTWORDSIZE = "The word size is above the maximum of %s";
  public const string EDB_ERRSTR_VALIDATE_TEXTFILTERTYPECOLUMN = "The text filter type column must be a CHAR column";
  /// <summary>
  /// One slot, the column name, placed between 'BLOB column' and 'cannot': 'The BLOB column Notes
  /// cannot be used in a constraint'.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_CONSTRAINTBLOBCOLUMN = "The BLOB column %s cannot be used in a constraint";
  public const string EDB_ERRSTR_VALIDATE_CONSTRAINTTEMPTABLE = "Foreign keys cannot be established between temporary tables and non-temporary tables";
  public const string EDB_ERRSTR_VALIDATE_CONSTRAINTTYPE = "The constraint type is invalid";
  public const string EDB_ERRSTR_VALIDATE_CONSTRAINTTYPEALTER = "You cannot alter the constraint type";
  public const string EDB_ERRSTR_VALIDATE_CONSTRAINTACTION = "The constraint update or delete action is invalid or not supported";
  /// <summary>
  /// Two slots: the target table name, then the column list, which the text wraps in square
  /// brackets. With 'Customers' and 'ID, Region' the result is 'No candidate keys exist in the
  /// Customers table for the foreign key columns [ID, Region]'; the list goes in as one string, so
  /// any separator must already be in the argument.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_TARGETCONSTRAINT = "No candidate keys exist in the %s table for the foreign key columns [%s]";
  public const string EDB_ERRSTR_VALIDATE_TRIGGERACTIONTIME = "The trigger action time is invalid";
  public const string EDB_ERRSTR_VALIDATE_TRIGGERACTIONTYPE = "The trigger action type is invalid";
  /// <summary>
  /// Two slots, the lowest and highest allowed day number in that order; 1 and 31 read 'Day number
  /// for month must be between 1 and 31'.
  /// </summary>
  public const string EDB_ERRSTR_VALIDATE_INVDAYNUMBER = "Day number for month must be between %s and %s";
  public const string EDB_ERRSTR_VALIDATE_VIEWCOLUMNS = "The view columns are no longer valid and the view must be recreated";
  /// <summary>
  /// Same three-slot shape as EDB_ERRSTR_VALIDATE: object-type word (EDB_CONFTYPESTR_MODULE is
  /// 'module'), name, detail. Several MODULE_ detail texts below carry a slot of their own for an
  /// OS error code, a name or a character-set name.
  /// </summary>
  public const string EDB_ERRSTR_MODULE = "An error occurred with the %s %s (%s)";
  public const string EDB_ERRSTR_MODULE_LOADOS = "The module could not be loaded (OS Error: %s)";
  public const string EDB_ERRSTR_MODULE_CALL = "An error occurred with the module call %s (OS Error: %s)";
  /// <summary>
  /// The slot takes a kind of module; with 'Text Filter' it reads 'The module is not a Text Filter
  /// module'.
  /// </summary>
  public const string EDB_ERRSTR_MODULE_TYPE = "The module is not a %s module";
  /// <summary>
  /// The slot takes a character-set name such as those in EDB_CHARSETS: 'The module is not compiled
  /// to use the Unicode character set'.
  /// </summary>
  public const string EDB_ERRSTR_MODULE_CHARSET = "The module is not compiled to use the %s character set";
  public const string EDB_ERRSTR_MODULE_EXECUTE = "Module execution error: %s";
  public const string EDB_ERRSTR_MODULE_EDB = "The module %s is not a valid TelriTia module";
  public const string EDB_ERRSTR_MODULE_NOTFOUND = "The module %s does not exist";
  public const string EDB_ERRSTR_MODULE_UNLOAD = "Error unloading the module: %s";
  /// <summary>
  /// Three slots like EDB_ERRSTR_VALIDATE; UPDATE_READONLY on the next line is a slot-free detail
  /// text.
  /// </summary>
  public const string EDB_ERRSTR_UPDATE = "There was an error updating the %s %s (%s)";
  public const string EDB_ERRSTR_UPDATE_READONLY = "The file is read-only";
  /// <summary>
  /// Two slots, object type then name, after the fixed word 'system': 'role', 'Admins' read 'This
  /// operation cannot be performed on the system role Admins or any privileges granted to it'. The
  /// _PARENT form adds two more slots for the container.
  /// </summary>
  public const string EDB_ERRSTR_SYSTEM = "This operation cannot be performed on the system %s %s or any privileges granted to it";
  public const string EDB_ERRSTR_SYSTEM_PARENT = "This operation cannot be performed on the system %s %s in the %s %s or any privileges granted to it";
  /// <summary>
  /// Five slots: type and name of the object being changed, the past participle of the change, then
  /// type and name of the object still referring to it. The EDB_DEPENDSTR_ participles fit the
  /// third slot: 'table', 'Orders', 'dropped', 'view', 'OpenOrders' give 'The table Orders cannot
  /// be dropped because it is still referenced by the view OpenOrders'.
  /// </summary>
  public const string EDB_ERRSTR_DEPENDENCY = "The %s %s cannot be %s because it is still referenced by the %s %s";
  /// <summary>
  /// Seven slots: the five of EDB_ERRSTR_DEPENDENCY followed by the type and name of the referring
  /// object's container, which come last in the sentence.
  /// </summary>
  public const string EDB_ERRSTR_DEPENDENCY_CONTAINER = "The %s %s cannot be %s because it is still referenced by the %s %s in the %s %s";
  /// <summary>
  /// Seven slots with the changed object's container in positions three and four, so the participle
  /// moves to position five; the count matches DEPENDENCY_CONTAINER but the argument order does
  /// not.
  /// </summary>
  public const string EDB_ERRSTR_DEPENDENCY_PARENT = "The %s %s in the %s %s cannot be %s because it is still referenced by the %s %s";
  /// <summary>
  /// Nine slots: changed type and name, its container type and name, participle, referring type and
  /// name, and that object's container type and name.
  /// </summary>
  public const string EDB_ERRSTR_DEPENDENCY_PARENT_CONTAINER = "The %s %s in the %s %s cannot be %s because it is still referenced by the %s %s in the %s %s";
  /// <summary>
  /// Three slots: object type, name, access kind. The lower-case EDB_LOCKTYPESTR_ words fit the
  /// last slot: 'Cannot lock the table Orders for exclusive access'. The UNLOCK and _PARENT forms
  /// keep the access kind last, after any container slots.
  /// </summary>
  public const string EDB_ERRSTR_LOCK = "Cannot lock the %s %s for %s access";
  public const string EDB_ERRSTR_LOCK_PARENT = "Cannot lock the %s %s in the %s %s for %s access";
  public const string EDB_ERRSTR_UNLOCK = "Cannot unlock the %s %s for %s access";
  public const string EDB_ERRSTR_UNLOCK_PARENT = "Cannot unlock the %s %s in the %s %s for %s access";
  /// <summary>
  /// Two slots, type and name; the _PARENT form adds container type and name at the end: 'The index
  /// ByDate already exists in the table Orders'.
  /// </summary>
  public const string EDB_ERRSTR_EXISTS = "The %s %s already exists";
  public const string EDB_ERRSTR_EXISTS_PARENT = "The %s %s already exists in the %s %s";
  public const string EDB_ERRSTR_NOTFOUND = "The %s %s does not exist";
  public const string EDB_ERRSTR_NOTFOUND_PARENT = "The %s %s does not exist in the %s %s";
  /// <summary>
  /// Three slots: object type, object name, and in parentheses the path that was not found.
  /// </summary>
  public const string EDB_ERRSTR_NOTFOUND_PATH = "The path specified for the %s %s does not exist (%s)";
  /// <summary>
  /// NOTOPEN and READONLY end in a parenthesized slot; a filled EDB_OPSTR_ text fits it, as in 'The
  /// database Sales must be open in order to perform this operation (OPEN TABLE Orders)'.
  /// </summary>
  public const string EDB_ERRSTR_NOTOPEN = "The %s %s must be open in order to perform this operation (%s)";
  public const string EDB_ERRSTR_READONLY = "The %s %s is read-only and this operation cannot be performed (%s)";
  /// <summary>
  /// TRANS takes one free-form detail; INTRANS and NOTINTRANS take object type, name and a
  /// parenthesized detail, with the object placed mid-sentence.
  /// </summary>
  public const string EDB_ERRSTR_TRANS = "Transaction error: %s";
  public const string EDB_ERRSTR_INTRANS = "This operation cannot be performed while the %s %s has an active transaction (%s)";
  public const string EDB_ERRSTR_NOTINTRANS = "This operation cannot be performed without an active transaction on the %s %s (%s)";
  /// <summary>
  /// The first slot is directly followed by 's', turning a singular word into a plural: 'session'
  /// becomes 'sessions', giving 'The maximum number of sessions has been reached (D)'. The argument
  /// has to be singular for the plural to come out right. The _PARENT form keeps this slot and adds
  /// container type and name before the detail.
  /// </summary>
  public const string EDB_ERRSTR_MAXIMUM = "The maximum number of %ss has been reached (%s)";
  public const string EDB_ERRSTR_MAXIMUM_PARENT = "The maximum number of %ss in the %s %s has been reached (%s)";
  /// <summary>
  /// Two slots: the kind of identifier and the identifier text, which the template wraps in single
  /// quotes; 'table' and 'my table' give "Invalid table identifier 'my table'".
  /// </summary>
  public const string EDB_ERRSTR_IDENTIFIER = "Invalid %s identifier '%s'";
  public const string EDB_ERRSTR_IDENTIFIER_PARENT = "Invalid %s identifier '%s' in the %s %s";
  /// <summary>
  /// FULL and OPEN share the type, name and parenthesized-detail shape; OPEN reports an object that
  /// has to be closed for the operation.
  /// </summary>
  public const string EDB_ERRSTR_FULL = "The %s %s is full (%s)";
  public const string EDB_ERRSTR_OPEN = "The %s %s cannot be open when performing this operation (%s)";
  /// <summary>
  /// One detail slot; CONFIG_BLANK is a finished detail text for it.
  /// </summary>
  public const string EDB_ERRSTR_CONFIG = "There is an error in the configuration (%s)";
  public const string EDB_ERRSTR_CONFIG_BLANK = "The configuration path is empty";
  /// <summary>
  /// One detail slot; the four texts after it have no slots and read as details, for example 'Login
  /// failed (Login aborted)'.
  /// </summary>
  public const string EDB_ERRSTR_LOGIN = "Login failed (%s)";
  public const string EDB_ERRSTR_LOGIN_INVALID = "The user name or password is incorrect";
  public const string EDB_ERRSTR_LOGIN_ABORTED = "Login aborted";
  public const string EDB_ERRSTR_LOGIN_NOTALLOWED = "Login not allowed";
  public const string EDB_ERRSTR_LOGIN_MAXATTEMPTS = "The maximum number of login attempts has been exceeded";
  /// <summary>
  /// NOLOGIN, ADMIN and PRIVILEGE each take one parenthesized slot; a filled EDB_OPSTR_ text fits
  /// it, as in 'Administrator privileges are required to perform this operation (DROP USER Guest)'.
  /// </summary>
  public const string EDB_ERRSTR_NOLOGIN = "A user must be logged in in order to perform this operation (%s)";
  public const string EDB_ERRSTR_ADMIN = "Administrator privileges are required to perform this operation (%s)";
  public const string EDB_ERRSTR_PRIVILEGE = "The current user does not have the proper privileges to perform this operation (%s)";
  /// <summary>
  /// One slot, the session limit, placed in parentheses mid-sentence.
  /// </summary>
  public const string EDB_ERRSTR_MAXSESSIONS = "The maximum number of concurrent sessions (%s) has been reached";
  /// <summary>
  /// One slot, an identifier printed after 'ID:'.
  /// </summary>
  public const string EDB_ERRSTR_LOCKSESSION = "Cannot lock the session manager (ID: %s)";
  /// <summary>
  /// Three slots: server kind word (EDB_CONFTYPESTR_SERVER 'server' or _HTTPSERVER 'HTTP server'
  /// read naturally), server name, reason; SERVER_STOP has the same shape.
  /// </summary>
  public const string EDB_ERRSTR_SERVER_START = "The %s %s cannot be started (%s)";
  public const string EDB_ERRSTR_SERVER_STOP = "The %s %s cannot be stopped (%s)";
  /// <summary>
  /// Three slots: object type, name, detail. The CORRUPT_ texts below supply details; READHDR and
  /// WRITEHDR have no slots.
  /// </summary>
  public const string EDB_ERRSTR_CORRUPT = "The %s %s is corrupt (%s)";
  public const string EDB_ERRSTR_CORRUPT_READHDR = "Error reading header from disk";
  public const string EDB_ERRSTR_CORRUPT_WRITEHDR = "Error flushing header to disk";
  /// <summary>
  /// One slot for a buffer kind; with EDB_BUFFERSTR_PAGE it reads 'Invalid index page number
  /// specified for retrieval from cache'. NOTFOUND, EJECT, USECOUNT and EMPTY use the same single
  /// slot.
  /// </summary>
  public const string EDB_ERRSTR_CORRUPT_NUMBER = "Invalid %s number specified for retrieval from cache";
  public const string EDB_ERRSTR_CORRUPT_NOTFOUND = "Cannot find %s during retrieval from cache";
  public const string EDB_ERRSTR_CORRUPT_EJECT = "Cannot find %s during ejection from cache";
  /// <summary>
  /// Five slots. The first is followed by 's' to form a plural, so 'BLOB block' reads 'BLOB
  /// blocks'; the rest are size, offset, requested and actual values, each after its label. With
  /// 'row', 512, 4096, 10 and 7: 'Error reading rows into cache - Size: 512 Offset: 4096 Requested:
  /// 10 Actual: 7'.
  /// </summary>
  public const string EDB_ERRSTR_CORRUPT_READ = "Error reading %ss into cache - Size: %s Offset: %s Requested: %s Actual: %s";
  /// <summary>
  /// Also pluralises the buffer word by appending 's': 'index page' becomes 'index pages'.
  /// </summary>
  public const string EDB_ERRSTR_CORRUPT_WRITE = "Error flushing %ss from cache to disk";
  public const string EDB_ERRSTR_CORRUPT_USECOUNT = "Attempted to flush a %s from the cache while it is in use";
  public const string EDB_ERRSTR_CORRUPT_EMPTY = "The %s is empty";
  /// <summary>
  /// One slot each, the index name.
  /// </summary>
  public const string EDB_ERRSTR_CORRUPT_INDEX_DUPLICATE = "The index %s contains duplicate keys";
  public const string EDB_ERRSTR_CORRUPT_INDEX_NOTFOUND = "The index %s is missing a required key";
  public const string EDB_ERRSTR_CORRUPT_BLOB = "Invalid BLOB block type found";
  public const string EDB_ERRSTR_CORRUPT_PUBLISH = "Invalid published updates log block type found";
  public const string EDB_ERRSTR_COMPILE = "An error was found in the %s at line %s and column %s (%s)";
  /// <summary>
  /// MISSING takes one slot and EXPECTED two, the thing expected and then what was found; the
  /// EDB_EXPECTSTR_ phrases fit the expected slot, as in 'Expected table name but instead found
  /// 42'.
  /// </summary>
  public const string EDB_ERRSTR_COMPILE_MISSING = "Missing %s";
  public const string EDB_ERRSTR_COMPILE_EXPECTED = "Expected %s but instead found %s";
  /// <summary>
  /// Two slots: the offending expression text, then a reason after the comma. The fragments that
  /// follow begin in lower case, which suits that position: 'Invalid expression X found, schema
  /// qualifier not allowed'.
  /// </summary>
  public const string EDB_ERRSTR_COMPILE_INVALID = "Invalid expression %s found, %s";
  /// <summary>
  /// From here through COMPILE_COALESCE the texts are reason fragments without slots, except
  /// DUPVARIABLE, DUPCURSOR, DUPCURSORRETURN, DUPSTATEMENT, GROUPBYCOUNT, ORDERBYCOUNT and
  /// ERRORCODE, which carry one slot each.
  /// </summary>
  public const string EDB_ERRSTR_COMPILE_INVALIDNAME = "invalid correlation name";
  public const string EDB_ERRSTR_COMPILE_DATABASEQUALIFY = "database qualifier not allowed";
  public const string EDB_ERRSTR_COMPILE_SCHEMAQUALIFY = "schema qualifier not allowed";
  public const string EDB_ERRSTR_COMPILE_TABLEQUALIFY = "table qualifier not allowed";
  public const string EDB_ERRSTR_COMPILE_TEMPTABLE = "TEMPORARY keyword not allowed";
  public const string EDB_ERRSTR_COMPILE_QUERY = "query expression not allowed";
  public const string EDB_ERRSTR_COMPILE_FULLJOIN = "FULL OUTER JOINs not supported";
  public const string EDB_ERRSTR_COMPILE_ALLCOLUMNS = "columns wildcard (*) not allowed";
  public const string EDB_ERRSTR_COMPILE_BLOB = "BLOB expressions not allowed";
  public const string EDB_ERRSTR_COMPILE_UDFS = "user-defined function references not allowed";
  public const string EDB_ERRSTR_COMPILE_DYNPARAMREF = "dynamic parameter references not allowed";
  public const string EDB_ERRSTR_COMPILE_DYNPARAM = "the referenced dynamic parameter does not exist";
  public const string EDB_ERRSTR_COMPILE_DYNPARAMTYPE = "dynamic parameter type cannot be inferred";
  public const string EDB_ERRSTR_COMPILE_INTO = "INTO clause not allowed";
  public const string EDB_ERRSTR_COMPILE_INTOCOLUMNS = "the number of SELECT column must match the number of INTO clause parameters";
  public const string EDB_ERRSTR_COMPILE_CONTAINS = "CONTAINS and DOES NOT CONTAIN operators not allowed";
  public const string EDB_ERRSTR_COMPILE_AGGREGATE = "aggregate functions not allowed";
  public const string EDB_ERRSTR_COMPILE_GROUPBYAGGREGATE = "aggregate functions not allowed in the GROUP BY clause";
  public const string EDB_ERRSTR_COMPILE_NESTEDAGGREGATE = "nested aggregate functions not allowed";
  public const string EDB_ERRSTR_COMPILE_NONAGGREGATE = "non-aggregated column references not allowed";
  public const string EDB_ERRSTR_COMPILE_COLUMNCOUNT = "column counts do not match";
  public const string EDB_ERRSTR_COMPILE_COLUMNTYPES = "column types do not match";
  public const string EDB_ERRSTR_COMPILE_ORDERBY = "ORDER BY clause not allowed";
  public const string EDB_ERRSTR_COMPILE_RANGE = "RANGE clause not allowed";
  public const string EDB_ERRSTR_COMPILE_OUTPARAM = "output parameters not allowed";
  /// <summary>
  /// Day and month list fragments: NODAYS asks for at least one day among several, NODAY for a
  /// single required day, and the month pair after them mirrors the day pair.
  /// </summary>
  public const string EDB_ERRSTR_COMPILE_DUPLICATEDAY = "duplicate day specified";
  public const string EDB_ERRSTR_COMPILE_NODAYS = "at least one day must be specified";
  public const string EDB_ERRSTR_COMPILE_NODAY = "a day must be specified";
  public const string EDB_ERRSTR_COMPILE_DUPLICATEMONTH = "duplicate month specified";
  public const string EDB_ERRSTR_COMPILE_NOMONTHS = "at least one month must be specified";
  public const string EDB_ERRSTR_COMPILE_DECLARE = "declarations not allowed";
  public const string EDB_ERRSTR_COMPILE_CURSORRETURN = "result cursor declarations not allowed";
  public const string EDB_ERRSTR_COMPILE_EXCEPTIONBLOCK = "exception blocks not allowed";
  public const string EDB_ERRSTR_COMPILE_EXCEPTION = "exception handling statements and functions not allowed";
  public const string EDB_ERRSTR_COMPILE_DATABASE = "database operations not allowed";
  public const string EDB_ERRSTR_COMPILE_DUPTABLE = "duplicate table or table correlation name found";
  public const string EDB_ERRSTR_COMPILE_ORDERING = "this expression refers to a table or column that is not in scope yet";
  public const string EDB_ERRSTR_COMPILE_TARGET = "this table is the target of multiple join conditions";
  public const string EDB_ERRSTR_COMPILE_NOFROM = "FROM clause required for any column references";
  public const string EDB_ERRSTR_COMPILE_NOGROUPBY = "GROUP BY clause required for any column references";
  public const string EDB_ERRSTR_COMPILE_GROUPBY = "GROUP BY clause not allowed";
  public const string EDB_ERRSTR_COMPILE_LABELITERATE = "ITERATE not allowed in non-looping statement block";
  public const string EDB_ERRSTR_COMPILE_LABEL = "the referenced label does not exist";
  public const string EDB_ERRSTR_COMPILE_BRANCH = "ITERATE or LEAVE not allowed outside of block";
  public const string EDB_ERRSTR_COMPILE_RETURN = "RETURN statement not allowed";
  public const string EDB_ERRSTR_COMPILE_VARIABLE = "the referenced variable does not exist";
  public const string EDB_ERRSTR_COMPILE_PARAM = "the referenced parameter does not exist";
  public const string EDB_ERRSTR_COMPILE_CURSOR = "the referenced cursor does not exist";
  public const string EDB_ERRSTR_COMPILE_STATEMENT = "the referenced statement does not exist";
  public const string EDB_ERRSTR_COMPILE_NULLCONSTANT = "a constant NULL value is not allowed as a SELECT expression";
  public const string EDB_ERRSTR_COMPILE_MULTNULLCONSTANT = "at least one of the result expressions must be non-NULL";
  public const string EDB_ERRSTR_COMPILE_DATATYPE = "an invalid or unknown data type was specified";
  public const string EDB_ERRSTR_COMPILE_LENGTH = "an invalid length was specified";
  public const string EDB_ERRSTR_COMPILE_ASCOUNT = "the number of query columns does not match the number of defined columns for the table";
  public const string EDB_ERRSTR_COMPILE_INSERTCOUNT = "the number of INSERT values does not match the number of columns";
  public const string EDB_ERRSTR_COMPILE_FETCHCOUNT = "the number of FETCH target variables does not match the number of columns";
  public const string EDB_ERRSTR_COMPILE_ROWVALUECOUNT = "invalid number of row value members specified";
  public const string EDB_ERRSTR_COMPILE_ROWVALUE = "row values not allowed";
  public const string EDB_ERRSTR_COMPILE_INPUTPARAM = "a value cannot be assigned to an INPUT parameter";
  public const string EDB_ERRSTR_COMPILE_PARAMCOUNT = "invalid number of parameters specified";
  public const string EDB_ERRSTR_COMPILE_COLUMNASSIGN = "a value cannot be assigned to this column reference";
  /// <summary>
  /// One slot, the duplicated name, between 'declaration' and 'found'; the cursor, result cursor
  /// and statement forms below follow the same shape.
  /// </summary>
  public const string EDB_ERRSTR_COMPILE_DUPVARIABLE = "duplicate variable declaration %s found";
  public const string EDB_ERRSTR_COMPILE_DUPCURSOR = "duplicate cursor declaration %s found";
  public const string EDB_ERRSTR_COMPILE_DUPCURSORRETURN = "duplicate result cursor declaration %s found";
  public const string EDB_ERRSTR_COMPILE_DUPSTATEMENT = "duplicate statement declaration %s found";
  public const string EDB_ERRSTR_COMPILE_CASTRETURN = "the CAST FROM clause can only be used with external functions";
  /// <summary>
  /// Each of these four refuses an empty single-character setting; COMPILE_CHAR below is the
  /// fragment for a value with more than one character.
  /// </summary>
  public const string EDB_ERRSTR_COMPILE_DELIMITER = "the delimiter character cannot be empty";
  public const string EDB_ERRSTR_COMPILE_QUOTE = "the quote character cannot be empty";
  public const string EDB_ERRSTR_COMPILE_DECIMAL = "the decimal character cannot be empty";
  public const string EDB_ERRSTR_COMPILE_TERMCHAR = "the statement termination character cannot be empty";
  public const string EDB_ERRSTR_COMPILE_ATPOS = "invalid AT position specified for the column";
  public const string EDB_ERRSTR_COMPILE_ALTERROWID = "the system row ID column cannot be altered";
  public const string EDB_ERRSTR_COMPILE_DROPROWID = "the system row ID column cannot be dropped";
  public const string EDB_ERRSTR_COMPILE_CONTAINSCOLUMN = "CONTAINS or DOES NOT CONTAIN can only be used with a text-indexed column with a matching collation";
  public const string EDB_ERRSTR_COMPILE_CHAR = "only a single character allowed";
  /// <summary>
  /// GROUPBYCOUNT and ORDERBYCOUNT take the limit in parentheses: with 16, 'the maximum number of
  /// GROUP BY columns (16) exceeded'.
  /// </summary>
  public const string EDB_ERRSTR_COMPILE_GROUPBYCOUNT = "the maximum number of GROUP BY columns (%s) exceeded";
  public const string EDB_ERRSTR_COMPILE_ORDERBYCOUNT = "the maximum number of ORDER BY columns (%s) exceeded";
  public const string EDB_ERRSTR_COMPILE_ROWCOLUMN = "the column reference must be prefaced with a row identifier";
  public const string EDB_ERRSTR_COMPILE_NUMTABLES = "the remote table and local table specifications must contain the same number of tables";
  public const string EDB_ERRSTR_COMPILE_TABLES = "both the remote tables and local tables must be specified if either set of tables is already specified";
  public const string EDB_ERRSTR_COMPILE_SCALARQUERY = "a scalar query can only return a single value";
  public const string EDB_ERRSTR_COMPILE_CATALOGONLY = "the ONLY clause can only be specified when the TABLES clause is not specified";
  public const string EDB_ERRSTR_COMPILE_ARRAYASSIGN = "invalid array assignment";
  public const string EDB_ERRSTR_COMPILE_ARRAYCARDINALITY = "maximum array cardinality exceeded";
  public const string EDB_ERRSTR_COMPILE_ARRAYREFERENCE = "array references not allowed";
  /// <summary>
  /// One slot, the lowest permitted code; 'greater than or equal to' makes the bound inclusive, so
  /// the value in the slot is itself accepted.
  /// </summary>
  public const string EDB_ERRSTR_COMPILE_ERRORCODE = "an invalid error code was specified, the error code must be greater than or equal to %s";
  public const string EDB_ERRSTR_COMPILE_COALESCE = "the COALESCE function must contain more than one argument";
  /// <summary>
  /// One detail slot; DEBUG_NOTACTIVE is a finished detail for it.
  /// </summary>
  public const string EDB_ERRSTR_DEBUG = "Debugger error (%s)";
  public const string EDB_ERRSTR_DEBUG_NOTACTIVE = "Debugger not active";
  /// <summary>
  /// CURSOR takes the cursor name and a detail; SQLCURSOR adds line and column between them, four
  /// slots in all. Of the four detail texts below, only CURSOR_COLUMNS has a slot.
  /// </summary>
  public const string EDB_ERRSTR_CURSOR = "An error occurred with the cursor %s (%s)";
  public const string EDB_ERRSTR_SQLCURSOR = "An error occurred with the cursor %s at line %s and column %s (%s)";
  public const string EDB_ERRSTR_CURSOR_READONLY = "An attempt was made to update a read-only cursor";
  public const string EDB_ERRSTR_CURSOR_NOTOPEN = "An attempt was made to access a closed cursor";
  public const string EDB_ERRSTR_CURSOR_NOROW = "The cursor has no active row";
  /// <summary>
  /// One slot at the end, naming what the cursor's columns were compared against.
  /// </summary>
  public const string EDB_ERRSTR_CURSOR_COLUMNS = "The number of columns in the cursor does not match the source or target values for the %s";
  /// <summary>
  /// Same three-slot shape as EDB_ERRSTR_VALIDATE; 'parameter' and 'variable' from EDB_CONFTYPESTR_
  /// read naturally in the first slot.
  /// </summary>
  public const string EDB_ERRSTR_VALUE = "An error occurred with the %s %s (%s)";
  /// <summary>
  /// TRUNCATION and CONVERSION have no slots; RANGE has one, the type name: with EDB_TYPESTR_INT16
  /// it reads 'The value is out of the range of permissible values for the SmallInt type'.
  /// </summary>
  public const string EDB_ERRSTR_VALUE_TRUNCATION = "The value would result in truncation";
  public const string EDB_ERRSTR_VALUE_RANGE = "The value is out of the range of permissible values for the %s type";
  public const string EDB_ERRSTR_VALUE_CONVERSION = "A conversion error occurred with the value";
  /// <summary>
  /// The _ASSIGN forms add the value itself as the first slot. RANGE_ASSIGN therefore takes two,
  /// value then type: '70000' and 'SmallInt', a value above the signed 16-bit maximum of 32767,
  /// give 'The value 70000 is out of the range of permissible values for the SmallInt type'.
  /// </summary>
  public const string EDB_ERRSTR_VALUE_TRUNCATION_ASSIGN = "The value %s would result in truncation";
  public const string EDB_ERRSTR_VALUE_RANGE_ASSIGN = "The value %s is out of the range of permissible values for the %s type";
  public const string EDB_ERRSTR_VALUE_CONVERSION_ASSIGN = "A conversion error occurred with the value %s";
  public const string EDB_ERRSTR_VALUE_READONLY = "The assignment target is read-only";
  public const string EDB_ERRSTR_VALUE_SCALARQUERY = "A scalar query can only return a single value";
  /// <summary>
  /// One slot, the index value that fell outside the permitted range.
  /// </summary>
  public const string EDB_ERRSTR_VALUE_ARRAY = "The value %s is out of the range of permissible index values";
  public const string EDB_ERRSTR_VALUE_ROW = "The row value cannot be referenced in an %s operation";
  /// <summary>
  /// FILTER and LOCATE each take one parenthesized detail; FILTER_NOTFOUND has no slot, while
  /// LOCATE_COMPUTED and LOCATE_GENERATED take the column name.
  /// </summary>
  public const string EDB_ERRSTR_FILTER = "A filter error occurred (%s)";
  public const string EDB_ERRSTR_FILTER_NOTFOUND = "Filter not found";
  public const string EDB_ERRSTR_LOCATE = "A locate error occurred (%s)";
  public const string EDB_ERRSTR_LOCATE_COMPUTED = "The computed column %s cannot be searched on";
  public const string EDB_ERRSTR_LOCATE_GENERATED = "The generated column %s cannot be searched on";
  /// <summary>
  /// One detail slot each; the two texts differ only in 'compressing' and 'uncompressing'.
  /// </summary>
  public const string EDB_ERRSTR_COMPRESS = "An error occurred while compressing data (%s)";
  public const string EDB_ERRSTR_DECOMPRESS = "An error occurred while uncompressing data (%s)";
  /// <summary>
  /// Row-level lock and unlock texts take two slots, object type then name, and have no detail
  /// slot.
  /// </summary>
  public const string EDB_ERRSTR_LOCKROW = "Cannot lock the row in the %s %s";
  public const string EDB_ERRSTR_UNLOCKROW = "Cannot unlock the row in the %s %s";
  /// <summary>
  /// DELETED, MODIFIED and VISIBILITY describe three ways a cached row can differ from the stored
  /// one: gone, changed, or no longer visible; each takes object type and name.
  /// </summary>
  public const string EDB_ERRSTR_ROWDELETED = "The row has been deleted since last cached for the %s %s";
  public const string EDB_ERRSTR_ROWMODIFIED = "The row has been modified since last cached for the %s %s";
  public const string EDB_ERRSTR_ROWVISIBILITY = "The row is no longer visible in the %s %s";
  public const string EDB_ERRSTR_ROWBLOB = "The row is no longer visible in the %s %s";
  /// <summary>
  /// One detail slot; the five STREAM_ texts below are slot-free details, four for loading and one
  /// for saving.
  /// </summary>
  public const string EDB_ERRSTR_STREAM = "An error occurred in the cursor stream (%s)";
  public const string EDB_ERRSTR_STREAM_LOAD = "The stream data is truncated or invalid";
  public const string EDB_ERRSTR_STREAM_LOADINVSIG = "The stream signature is invalid";
  public const string EDB_ERRSTR_STREAM_LOADINVVER = "The stream version is invalid";
  public const string EDB_ERRSTR_STREAM_LOADINVCOUNT = "The stream column count is invalid";
  public const string EDB_ERRSTR_STREAM_SAVE = "The stream data could not be written";
  /// <summary>
  /// Four slots: column type word, column name, container type word, container name: 'column',
  /// 'Name', 'table', 'Customers' give 'The column Name in the table Customers cannot be NULL'.
  /// </summary>
  public const string EDB_ERRSTR_REQUIREDCOLUMN = "The %s %s in the %s %s cannot be NULL";
  /// <summary>
  /// Five slots: constraint type word, constraint name, object type, object name, detail. 'primary
  /// key constraint' from EDB_CONFTYPESTR_PRIMARYKEY fits the first: 'The primary key constraint PK
  /// for the table Orders has been violated (D)'.
  /// </summary>
  public const string EDB_ERRSTR_CONSTRAINT = "The %s %s for the %s %s has been violated (%s)";
  /// <summary>
  /// NULLPRIMARYKEY and CHECKVIOLATION have no slots; KEYVIOLATION takes the key value as text.
  /// </summary>
  public const string EDB_ERRSTR_CONSTRAINTNULLPRIMARYKEY = "NULL values are not allowed in a primary key";
  public const string EDB_ERRSTR_CONSTRAINTKEYVIOLATION = "Duplicate key %s found";
  public const string EDB_ERRSTR_CONSTRAINTCHECKVIOLATION = "Check expression evaluated to False";
  /// <summary>
  /// Three slots: key name, then object type and name. FOREIGNKEYVIOLATION, FOREIGNKEYLOCK and
  /// FOREIGNKEYUNLOCK below use the same order.
  /// </summary>
  public const string EDB_ERRSTR_CONSTRAINTFOREIGNKEYSEXIST = "Foreign keys exist which refer to the primary or unique key %s in the %s %s";
  public const string EDB_ERRSTR_CONSTRAINTFOREIGNKEYVIOLATION = "The foreign key %s does not match any existing primary or unique key in the %s %s";
  public const string EDB_ERRSTR_CONSTRAINTFOREIGNKEYLOCK = "Cannot lock the matching primary or unique key %s in the %s %s";
  public const string EDB_ERRSTR_CONSTRAINTFOREIGNKEYUNLOCK = "Cannot unlock a primary or unique key %s in the %s %s";
  /// <summary>
  /// No slots; a finished message.
  /// </summary>
  public const string EDB_ERRSTR_CONSTRAINED = "The cursor is constrained and this row violates the current cursor constraint condition(s)";
  /// <summary>
  /// Three slots: line, column, detail.
  /// </summary>
  public const string EDB_ERRSTR_STATEMENT = "An error occurred with the statement at line %s and column %s (%s)";
  /// <summary>
  /// One slot, the name of the statement that was not prepared; ROUTINE_NOTPREPARED takes a
  /// procedure name the same way.
  /// </summary>
  public const string EDB_ERRSTR_STATEMENT_NOTPREPARED = "An attempt was made to execute the unprepared statement %s";
  public const string EDB_ERRSTR_ROUTINE = "An error occurred with the %s routine at line %s and column %s (%s)";
  public const string EDB_ERRSTR_ROUTINE_NOTPREPARED = "An attempt was made to execute the unprepared procedure %s";
  public const string EDB_ERRSTR_VIEW = "An error occurred with the view %s (%s)";
  /// <summary>
  /// One slot, the nesting limit: with 16, 'Views cannot be nested more than 16 levels deep'.
  /// </summary>
  public const string EDB_ERRSTR_VIEW_NESTING = "Views cannot be nested more than %s levels deep";
  public const string EDB_ERRSTR_VIEW_INDEX = "You cannot create an index on an updateable view";
  /// <summary>
  /// Two slots, each wrapped in single quotes: server address, then reason. CLIENTLOST uses the
  /// same order; SERVERLOST keeps only the quoted reason.
  /// </summary>
  public const string EDB_ERRSTR_CLIENTCONN = "A connection to the server at '%s' cannot be established ('%s')";
  public const string EDB_ERRSTR_CLIENTLOST = "The connection to the server at '%s' has been lost ('%s')";
  public const string EDB_ERRSTR_SERVERLOST = "The client connection has been lost ('%s')";
  public const string EDB_ERRSTR_INVREQUEST = "An invalid or unknown request was sent to the server";
  /// <summary>
  /// Two slots: the client's character-set name, then the server's; the names in EDB_CHARSETS fit
  /// both.
  /// </summary>
  public const string EDB_ERRSTR_CHARSET = "The character set of the client does not match %s the character set of the server %s";
  /// <summary>
  /// One slot, the blocked address as text.
  /// </summary>
  public const string EDB_ERRSTR_ADDRBLOCK = "The IP address %s is blocked";
  public const string EDB_ERRSTR_ENCRYPTREQ = "An encrypted connection is required";
  /// <summary>
  /// Two slots, client version then server version, which the wording compares by major number
  /// only.
  /// </summary>
  public const string EDB_ERRSTR_WRONGVER = "The major version number of the client %s does not match the major version of the server %s";
  /// <summary>
  /// One slot each, the session ID; SESSIONCURRENT refuses the session making the request.
  /// </summary>
  public const string EDB_ERRSTR_SESSIONNOTFOUND = "The session ID %s is no longer present on the server";
  public const string EDB_ERRSTR_SESSIONCURRENT = "The current session ID %s cannot be disconnected or removed";
  public const string EDB_ERRSTR_SESSIONLICENSE = "An attempt has been made to circumvent the TelriTia Server licensing count";
  /// <summary>
  /// Slot-free texts for stream transfer failures; RECVHDR, RECVINVSIG and RECVINVSIZE separate a
  /// missing signature from a wrong signature and a wrong size.
  /// </summary>
  public const string EDB_ERRSTR_COMMS_RECONNECT = "The reconnection was cancelled";
  public const string EDB_ERRSTR_COMMS_SEND = "There was an error while sending the stream";
  public const string EDB_ERRSTR_COMMS_RECV = "There was an error while receiving the stream";
  public const string EDB_ERRSTR_COMMS_RECVHDR = "The stream signature was not received";
  public const string EDB_ERRSTR_COMMS_RECVTIMEOUT = "Timed out while receiving stream";
  public const string EDB_ERRSTR_COMMS_RECVINVSIG = "The stream signature received is invalid";
  public const string EDB_ERRSTR_COMMS_RECVINVSIZE = "The stream size received is invalid";
  /// <summary>
  /// Three slots: object type, name, detail. BACKUPWRITEHDR has no slot, BACKUPREAD and BACKUPWRITE
  /// take a file name, and BACKUPUNKNOWN takes a file name and a detail.
  /// </summary>
  public const string EDB_ERRSTR_BACKUP = "Error backing up the %s %s (%s)";
  public const string EDB_ERRSTR_BACKUPWRITEHDR = "Error writing the header to the backup";
  public const string EDB_ERRSTR_BACKUPREAD = "Error reading the file %s";
  public const string EDB_ERRSTR_BACKUPWRITE = "Error writing the file %s to the backup";
  public const string EDB_ERRSTR_BACKUPUNKNOWN = "Unknown error occurred with the file %s (%s)";
  /// <summary>
  /// Same shape as BACKUP. RESTORECATTABLE and RESTORECATALOG have no slots, RESTORETABLEVER takes
  /// a type word and a name, and RESTOREUNKNOWN has the same text as BACKUPUNKNOWN under a separate
  /// name.
  /// </summary>
  public const string EDB_ERRSTR_RESTORE = "Error restoring the %s %s (%s)";
  public const string EDB_ERRSTR_RESTORECATTABLE = "Restoration of individual tables is not permitted when also restoring the database catalog";
  public const string EDB_ERRSTR_RESTORECATALOG = "Cannot restore the catalog, the backup does not contain a catalog";
  public const string EDB_ERRSTR_RESTOREREADHDR = "Error reading the header from the backup";
  public const string EDB_ERRSTR_RESTOREINVHDR = "Invalid backup header signature";
  public const string EDB_ERRSTR_RESTORETABLEVER = "The %s %s version in the backup does not match the version in the database catalog";
  public const string EDB_ERRSTR_RESTOREREAD = "Error reading the file %s from the backup";
  public const string EDB_ERRSTR_RESTOREWRITE = "Error writing the backup to the file %s";
  public const string EDB_ERRSTR_RESTOREUNKNOWN = "Unknown error occurred with the file %s (%s)";
  /// <summary>
  /// PUBLISH, UNPUBLISH, SAVEUPDATES and LOADUPDATES share the type, name, detail shape; the detail
  /// texts under each take either no slot or a type and name pair.
  /// </summary>
  public const string EDB_ERRSTR_PUBLISH = "Error publishing the %s %s (%s)";
  public const string EDB_ERRSTR_PUBLISHTEMPORARY = "Cannot publish the %s %s";
  public const string EDB_ERRSTR_CACHEUPDATES = "Error caching updates for the cursor %s (%s)";
  public const string EDB_ERRSTR_CACHEUPDATESPRIMARYKEY = "Cursor does not have access to a primary key for the underlying table, view, or query";
  public const string EDB_ERRSTR_UNPUBLISH = "Error unpublishing the %s %s (%s)";
  public const string EDB_ERRSTR_UNPUBLISHTEMPORARY = "Cannot publish the %s %s";
  public const string EDB_ERRSTR_SAVEUPDATES = "Error saving updates for the %s %s (%s)";
  public const string EDB_ERRSTR_SAVEUPDATESPUBLISH = "The %s %s is not published";
  public const string EDB_ERRSTR_SAVEUPDATESWRITEHDR = "Error writing the header to the update file";
  public const string EDB_ERRSTR_SAVEUPDATESWRITE = "Error writing the %s %s to the update file";
  public const string EDB_ERRSTR_SAVEUPDATESUNKNOWN = "Unknown error occurred with the %s %s (%s)";
  public const string EDB_ERRSTR_LOADUPDATES = "Error loading the updates for the %s %s (%s)";
  /// <summary>
  /// Three slots: the buffer size first, then the object type and name.
  /// </summary>
  public const string EDB_ERRSTR_LOADUPDATESBUFFER = "Updates buffer size of %s exceeded in the %s %s";
  public const string EDB_ERRSTR_LOADUPDATESCONSTRAINT = "No primary key constraint present in the %s %s";
  public const string EDB_ERRSTR_LOADUPDATESREADHDR = "Error reading the header from the update file";
  public const string EDB_ERRSTR_LOADUPDATESINVHDR = "Invalid update file header signature";
  public const string EDB_ERRSTR_LOADUPDATESREAD = "Error reading the %s %s from the update file";
  /// <summary>
  /// Four slots: inner object type and name, then container type and name.
  /// </summary>
  public const string EDB_ERRSTR_LOADUPDATESINVDATA = "Invalid or mismatched metadata for the %s %s in the %s %s in the update file";
  /// <summary>
  /// Three slots: object type, name, then the primary key values as one string.
  /// </summary>
  public const string EDB_ERRSTR_LOADUPDATESNOROW = "No row found in the %s %s with the primary key values of %s";
  public const string EDB_ERRSTR_LOADUPDATESUNKNOWN = "Unknown error occurred with the %s %s (%s)";
  /// <summary>
  /// Three slots: store type word ('store'), name, detail. STORE_REMOTE has no slot; the four file
  /// texts after it take a file name.
  /// </summary>
  public const string EDB_ERRSTR_STORE = "Error with the %s %s (%s)";
  public const string EDB_ERRSTR_STORE_REMOTE = "A remote store cannot be the target of a local operation";
  public const string EDB_ERRSTR_STORE_READFILE = "Error reading from the file %s";
  public const string EDB_ERRSTR_STORE_WRITEFILE = "Error writing to the file %s";
  public const string EDB_ERRSTR_STORE_READSTREAM = "Error reading the file %s from the input stream";
  public const string EDB_ERRSTR_STORE_WRITESTREAM = "Error writing the file %s to the output stream";
  public const string EDB_ERRSTR_IMPORT = "Error importing the file %s into the %s %s at line %s and column %s (%s)";
  /// <summary>
  /// Slot-free details for the import template; the TAG texts name the structural markers whose
  /// element names appear under EDB_XMLTAG_.
  /// </summary>
  public const string EDB_ERRSTR_IMPORTINCOMPLETE = "The import file is truncated or incomplete";
  public const string EDB_ERRSTR_IMPORTDATEFORMAT = "Improperly-formatted date value";
  public const string EDB_ERRSTR_IMPORTTIMEFORMAT = "Improperly-formatted time value";
  public const string EDB_ERRSTR_IMPORTDATETIMEFORMAT = "Improperly-formatted date/time value";
  public const string EDB_ERRSTR_IMPORTBOOLEANFORMAT = "Improperly-formatted boolean value";
  public const string EDB_ERRSTR_IMPORTFLOATFORMAT = "Improperly-formatted float value";
  public const string EDB_ERRSTR_IMPORTDECIMALFORMAT = "Improperly-formatted decimal value";
  public const string EDB_ERRSTR_IMPORTHEADERSTARTTAG = "Invalid starting header columns tag";
  public const string EDB_ERRSTR_IMPORTHEADERENDTAG = "Invalid ending header columns tag";
  public const string EDB_ERRSTR_IMPORTHEADERCOLUMNSTARTTAG = "Invalid starting header column tag";
  public const string EDB_ERRSTR_IMPORTCOLUMNSTARTTAG = "Invalid starting column tag";
  public const string EDB_ERRSTR_IMPORTCOLUMNENDTAG = "Invalid ending column tag";
  public const string EDB_ERRSTR_IMPORTROWSTARTTAG = "Invalid starting row tag";
  public const string EDB_ERRSTR_IMPORTROWENDTAG = "Invalid ending row tag";
  public const string EDB_ERRSTR_IMPORTTABLEENDTAG = "Invalid ending table tag";
  public const string EDB_ERRSTR_IMPORTTAGCHAR = "Invalid tag character";
  /// <summary>
  /// Four slots: object type, name, target file, detail; EXPORTWRITE is the one detail text beside
  /// it.
  /// </summary>
  public const string EDB_ERRSTR_EXPORT = "Error exporting the %s %s to the file %s (%s)";
  public const string EDB_ERRSTR_EXPORTWRITE = "Error writing to the file";
  /// <summary>
  /// Two slots, the format string and a detail. The date texts below name the letters y, m and d
  /// and the time texts h, m, s, z and a, so a message tells which letter to correct.
  /// </summary>
  public const string EDB_ERRSTR_FORMAT = "Error in the format string %s (%s)";
  /// <summary>
  /// TOOMANY and MISSING texts concern the number of components, the INVALID…COMP texts one
  /// component each; INVALIDDATE and INVALIDTIME are general texts not tied to one component.
  /// </summary>
  public const string EDB_ERRSTR_TOOMANYDATECOMPS = "Too many date components";
  public const string EDB_ERRSTR_MISSINGDATECOMP = "Missing year (y), month (m), or day (d) component";
  public const string EDB_ERRSTR_INVALIDYEARCOMP = "Invalid year (y) component";
  public const string EDB_ERRSTR_INVALIDMONTHCOMP = "Invalid month (m) component";
  public const string EDB_ERRSTR_INVALIDDAYCOMP = "Invalid day (d) component";
  public const string EDB_ERRSTR_INVALIDDATE = "Invalid date or date format specified";
  public const string EDB_ERRSTR_TOOMANYTIMECOMPS = "Too many time components";
  /// <summary>
  /// The missing-component text names only hour and minute, while second, millisecond and 12-hour
  /// components appear only in INVALID texts.
  /// </summary>
  public const string EDB_ERRSTR_MISSINGTIMECOMP = "Missing hour (h) or minute (m) component";
  public const string EDB_ERRSTR_INVALIDHOURCOMP = "Invalid hour (h) component";
  public const string EDB_ERRSTR_INVALIDMINUTECOMP = "Invalid minute (m) component";
  public const string EDB_ERRSTR_INVALIDSECONDCOMP = "Invalid second (s) component";
  public const string EDB_ERRSTR_INVALIDMSECONDCOMP = "Invalid millisecond (z) component";
  public const string EDB_ERRSTR_INVALID12HOURCOMP = "Invalid 12-hour (a) component";
  public const string EDB_ERRSTR_INVALIDTIME = "Invalid time or time format specified";
  /// <summary>
  /// One detail slot for a JSON parse failure.
  /// </summary>
  public const string EDB_ERRSTR_JSONPARSE = "JSON parse error (%s)";
  /// <summary>
  /// Display names for data types in title case. Several differ from the SQL words for the same
  /// type: INT16 shows 'SmallInt' and INT64 'BigInt', while the keyword lists hold 'SMALLINT' and
  /// 'BIGINT', so a case-sensitive comparison between the two sets does not match.
  /// </summary>
  public const string EDB_TYPESTR_UNKNOWN = "Unknown";
  public const string EDB_TYPESTR_CHAR = "Char";
  public const string EDB_TYPESTR_VARCHAR = "VarChar";
  public const string EDB_TYPESTR_GUID = "GUID";
  public const string EDB_TYPESTR_BYTE = "Byte";
  public const string EDB_TYPESTR_VARBYTE = "VarByte";
  public const string EDB_TYPESTR_BLOB = "BLOB";
  public const string EDB_TYPESTR_CLOB = "CLOB";
  public const string EDB_TYPESTR_BOOL = "Boolean";
  public const string EDB_TYPESTR_INT16 = "SmallInt";
  public const string EDB_TYPESTR_INT32 = "Integer";
  public const string EDB_TYPESTR_INT64 = "BigInt";
  public const string EDB_TYPESTR_FLOAT = "Float";
  public const string EDB_TYPESTR_DECIMAL = "Decimal";
  public const string EDB_TYPESTR_DATE = "Date";
  public const string EDB_TYPESTR_TIME = "Time";
  public const string EDB_TYPESTR_TIMESTAMP = "Timestamp";
  /// <summary>
  /// Interval names come in two sets: those prefixed 'Interval' here and bare unit names from
  /// EDB_TYPESTR_YEAR onward, each pair covering the same units, for example 'Interval Day To
  /// Second' and 'Day To Second'.
  /// </summary>
  public const string EDB_TYPESTR_YEARINTERVAL = "Interval Year";
  public const string EDB_TYPESTR_YEARMONTHINTERVAL = "Interval Year To Month";
  public const string EDB_TYPESTR_MONTHINTERVAL = "Interval Month";
  public const string EDB_TYPESTR_DAYINTERVAL = "Interval Day";
  public const string EDB_TYPESTR_DAYHOURINTERVAL = "Interval Day To Hour";
  public const string EDB_TYPESTR_DAYMININTERVAL = "Interval Day To Minute";
  public const string EDB_TYPESTR_DAYSECINTERVAL = "Interval Day To Second";
  public const string EDB_TYPESTR_DAYMSECINTERVAL = "Interval Day To MSecond";
  public const string EDB_TYPESTR_HOURINTERVAL = "Interval Hour";
  public const string EDB_TYPESTR_HOURMININTERVAL = "Interval Hour To Minute";
  public const string EDB_TYPESTR_HOURSECINTERVAL = "Interval Hour To Second";
  public const string EDB_TYPESTR_HOURMSECINTERVAL = "Interval Hour To MSecond";
  public const string EDB_TYPESTR_MININTERVAL = "Interval Minute";
  public const string EDB_TYPESTR_MINSECINTERVAL = "Interval Minute To Second";
  public const string EDB_TYPESTR_MINMSECINTERVAL = "Interval Minute To MSecond";
  public const string EDB_TYPESTR_SECINTERVAL = "Interval Second";
  public const string EDB_TYPESTR_SECMSECINTERVAL = "Interval Second To MSecond";
  public const string EDB_TYPESTR_MSECINTERVAL = "Interval MSecond";
  public const string EDB_TYPESTR_YEAR = "Year";
  public const string EDB_TYPESTR_YEARMONTH = "Year To Month";
  public const string EDB_TYPESTR_MONTH = "Month";
  public const string EDB_TYPESTR_DAY = "Day";
  public const string EDB_TYPESTR_DAYHOUR = "Day To Hour";
  public const string EDB_TYPESTR_DAYMIN = "Day To Minute";
  public const string EDB_TYPESTR_DAYSEC = "Day To Second";
  public const string EDB_TYPESTR_DAYMSEC = "Day To MSecond";
  public const string EDB_TYPESTR_HOUR = "Hour";
  public const string EDB_TYPESTR_HOURMIN = "Hour To Minute";
  public const string EDB_TYPESTR_HOURSEC = "Hour To Second";
  public const string EDB_TYPESTR_HOURMSEC = "Hour To MSecond";
  public const string EDB_TYPESTR_MIN = "Minute";
  public const string EDB_TYPESTR_MINSEC = "Minute To Second";
  public const string EDB_TYPESTR_MINMSEC = "Minute To MSecond";
  public const string EDB_TYPESTR_SEC = "Second";
  public const string EDB_TYPESTR_SECMSEC = "Second To MSecond";
  public const string EDB_TYPESTR_MSEC = "MSecond";
  /// <summary>
  /// Lower-case words for the attributes a type can take: length, precision and scale.
  /// </summary>
  public const string EDB_TYPESTR_LENGTH = "length";
  public const string EDB_TYPESTR_PRECISION = "precision";
  public const string EDB_TYPESTR_SCALE = "scale";
  /// <summary>
  /// Descriptions paired with the display names above by suffix: EDB_TYPEDESCSTR_X describes
  /// EDB_TYPESTR_X. No description is defined for UNKNOWN or for the bare unit names.
  /// </summary>
  public const string EDB_TYPEDESCSTR_CHAR = "Fixed-length character type";
  public const string EDB_TYPEDESCSTR_VARCHAR = "Variable-length character type";
  public const string EDB_TYPEDESCSTR_GUID = "GUID type";
  public const string EDB_TYPEDESCSTR_BYTE = "Fixed-length binary type";
  public const string EDB_TYPEDESCSTR_VARBYTE = "Variable-length binary type";
  public const string EDB_TYPEDESCSTR_BLOB = "Large variable-length binary object type";
  public const string EDB_TYPEDESCSTR_CLOB = "Large variable-length character object type";
  public const string EDB_TYPEDESCSTR_BOOL = "Boolean type";
  public const string EDB_TYPEDESCSTR_INT16 = "Signed 16-bit integer type";
  public const string EDB_TYPEDESCSTR_INT32 = "Signed 32-bit integer type";
  public const string EDB_TYPEDESCSTR_INT64 = "Signed 64-bit integer type";
  public const string EDB_TYPEDESCSTR_FLOAT = "Double-precision floating point type";
  /// <summary>
  /// The description states a maximum scale of 4; EDB_ERRSTR_VALIDATE_MAXCOLUMNDEC is the
  /// validation text that takes such a limit in its slot.
  /// </summary>
  public const string EDB_TYPEDESCSTR_DECIMAL = "Fixed-point numeric type with a maximum scale of 4";
  public const string EDB_TYPEDESCSTR_DATE = "Date type";
  public const string EDB_TYPEDESCSTR_TIME = "Time type";
  public const string EDB_TYPEDESCSTR_TIMESTAMP = "Date and time type";
  /// <summary>
  /// Year, month and day intervals are described as spans between two dates, while hour, minute,
  /// second and millisecond intervals allow dates and/or times.
  /// </summary>
  public const string EDB_TYPEDESCSTR_YEARINTERVAL = "Interval between two dates in years";
  public const string EDB_TYPEDESCSTR_YEARMONTHINTERVAL = "Interval between two dates in years and months";
  public const string EDB_TYPEDESCSTR_MONTHINTERVAL = "Interval between two dates in months";
  public const string EDB_TYPEDESCSTR_DAYINTERVAL = "Interval between two dates in days";
  public const string EDB_TYPEDESCSTR_DAYHOURINTERVAL = "Interval between two dates in days and hours";
  public const string EDB_TYPEDESCSTR_DAYMININTERVAL = "Interval between two dates in days, hours, and minutes";
  public const string EDB_TYPEDESCSTR_DAYSECINTERVAL = "Interval between two dates in days, hours, minutes, and seconds";
  public const string EDB_TYPEDESCSTR_DAYMSECINTERVAL = "Interval between two dates in days, hours, minutes, seconds, and milliseconds";
  public const string EDB_TYPEDESCSTR_HOURINTERVAL = "Interval between two dates and/or times in hours";
  public const string EDB_TYPEDESCSTR_HOURMININTERVAL = "Interval between two dates and/or times in hours and minutes";
  public const string EDB_TYPEDESCSTR_HOURSECINTERVAL = "Interval between two dates and/or times in hours, minutes, and seconds";
  public const string EDB_TYPEDESCSTR_HOURMSECINTERVAL = "Interval between two dates and/or times in hours, minutes, seconds, and milliseconds";
  public const string EDB_TYPEDESCSTR_MININTERVAL = "Interval between two dates and/or times in minutes";
  public const string EDB_TYPEDESCSTR_MINSECINTERVAL = "Interval between two dates and/or times in minutes and seconds";
  public const string EDB_TYPEDESCSTR_MINMSECINTERVAL = "Interval between two dates and/or times in minutes, seconds, and milliseconds";
  public const string EDB_TYPEDESCSTR_SECINTERVAL = "Interval between two dates and/or times in seconds";
  public const string EDB_TYPEDESCSTR_SECMSECINTERVAL = "Interval between two dates and/or times in seconds and milliseconds";
  public const string EDB_TYPEDESCSTR_MSECINTERVAL = "Interval between two dates and/or times in milliseconds";
  /// <summary>
  /// Lower-case lock kinds that fit the access slot of EDB_ERRSTR_LOCK and EDB_ERRSTR_UNLOCK. The
  /// capitalised EDB_CATTABLESTR_SHARED through _WRITE are separate constants with the same words.
  /// </summary>
  public const string EDB_LOCKTYPESTR_NONE = "none";
  public const string EDB_LOCKTYPESTR_SHARED = "shared";
  public const string EDB_LOCKTYPESTR_EXCLUSIVE = "exclusive";
  public const string EDB_LOCKTYPESTR_READ = "read";
  public const string EDB_LOCKTYPESTR_WRITE = "write";
  public const string EDB_LOCKTYPESTR_TRANSACTION = "transaction";
  /// <summary>
  /// Event category names; EDB_EXPRSTR_INFORMATION, _WARNING and _ERROR spell the same words in
  /// upper case, and SInvalidLogCategory names the short forms INFO, WARN and ERROR.
  /// </summary>
  public const string EDB_LOGCATTYPESTR_INFORMATION = "Information";
  public const string EDB_LOGCATTYPESTR_WARNING = "Warning";
  public const string EDB_LOGCATTYPESTR_ERROR = "Error";
  /// <summary>
  /// Yes and No read naturally in the flag slots of the log templates below; ALLTABLES reads as a
  /// value for a Tables slot.
  /// </summary>
  public const string EDB_LOGSTR_YES = "Yes";
  public const string EDB_LOGSTR_NO = "No";
  public const string EDB_LOGSTR_ALLTABLES = "All Tables";
  /// <summary>
  /// Eight slots, each after its label: database, backup name, destination, tables, description,
  /// compression, catalog-included flag, published-updates-excluded flag.
  /// </summary>
  public const string EDB_LOGSTR_BACKUP = "Database: %s Backup Name: %s Destination: %s Tables: %s Description: %s Compression: %s Catalog Included: %s Published Updates Excluded: %s";
  /// <summary>
  /// Six slots: database, backup name, destination, tables, catalog flag, published-tables-reset
  /// flag; there is no description or compression label.
  /// </summary>
  public const string EDB_LOGSTR_RESTORE = "Database: %s Backup Name: %s Destination: %s Tables: %s Catalog Included: %s Published Tables Reset: %s";
  /// <summary>
  /// JOB takes two slots, job and description; PUBLISH and UNPUBLISH have identical text and take
  /// database then tables.
  /// </summary>
  public const string EDB_LOGSTR_JOB = "Job: %s Description: %s";
  public const string EDB_LOGSTR_PUBLISH = "Database: %s Tables: %s";
  public const string EDB_LOGSTR_UNPUBLISH = "Database: %s Tables: %s";
  /// <summary>
  /// Six slots for saved updates, database first and compression last; the load form below keeps
  /// only the first four labels.
  /// </summary>
  public const string EDB_LOGSTR_SAVEDBUPDATES = "Database: %s Updates Name: %s Destination: %s Tables: %s Description: %s Compression: %s";
  public const string EDB_LOGSTR_LOADDBUPDATES = "Database: %s Updates Name: %s Destination: %s Tables: %s";
  /// <summary>
  /// One slot each, the path or file name that was created.
  /// </summary>
  public const string EDB_LOGSTR_TABLEFILECREATE = "The table file %s was not present on disk and was automatically created";
  public const string EDB_LOGSTR_DBPATHCREATE = "The database path %s was not present on disk and was automatically created";
  public const string EDB_LOGSTR_DBCATALOGFILECREATE = "The database catalog file %s was not present on disk and was automatically created";
  /// <summary>
  /// Object-type words for the first slot of the '%s %s' templates; most start in lower case, which
  /// reads correctly mid-sentence, as in 'The view Totals does not exist' from EDB_ERRSTR_NOTFOUND.
  /// A few keep capitals wherever they land ('HTTP server', 'ALL trigger', 'INSERT trigger').
  /// </summary>
  public const string EDB_CONFTYPESTR_TELRITIA = "TelriTia";
  public const string EDB_CONFTYPESTR_ENGINE = "engine";
  public const string EDB_CONFTYPESTR_SERVER = "server";
  public const string EDB_CONFTYPESTR_HTTPSERVER = "HTTP server";
  public const string EDB_CONFTYPESTR_SESSION = "session";
  public const string EDB_CONFTYPESTR_OBJECT = "object";
  public const string EDB_CONFTYPESTR_VALUE = "value";
  public const string EDB_CONFTYPESTR_CONFIGURATION = "configuration";
  public const string EDB_CONFTYPESTR_DATATYPE = "data type";
  public const string EDB_CONFTYPESTR_COLLATION = "collation";
  public const string EDB_CONFTYPESTR_AUTHORIZATION = "authorization";
  public const string EDB_CONFTYPESTR_PRIVILEGE = "privilege";
  public const string EDB_CONFTYPESTR_PRIVILEGEDOBJ = "privileged object";
  public const string EDB_CONFTYPESTR_GRANTEDROLE = "granted role";
  public const string EDB_CONFTYPESTR_USER = "user";
  public const string EDB_CONFTYPESTR_ROLE = "role";
  public const string EDB_CONFTYPESTR_CATALOG = "catalog";
  public const string EDB_CONFTYPESTR_SCHEMA = "schema";
  public const string EDB_CONFTYPESTR_MODULE = "module";
  public const string EDB_CONFTYPESTR_TEXTFILTER = "text filter";
  public const string EDB_CONFTYPESTR_WORDGENERATOR = "word generator";
  public const string EDB_CONFTYPESTR_PARAM = "parameter";
  public const string EDB_CONFTYPESTR_VARIABLE = "variable";
  public const string EDB_CONFTYPESTR_MIGRATOR = "migrator";
  public const string EDB_CONFTYPESTR_JOB = "job";
  public const string EDB_CONFTYPESTR_SCRIPT = "script";
  public const string EDB_CONFTYPESTR_DATABASE = "database";
  public const string EDB_CONFTYPESTR_STORE = "store";
  /// <summary>
  /// CATALOGEXPR and CATALOGSTATEMENT hold the same words as EDB_EXPRTYPESTR_EXPR and _STATEMENT,
  /// and CATALOGROUTINE and ROUTINE both hold 'routine'; the names differ but the text does not.
  /// </summary>
  public const string EDB_CONFTYPESTR_CATALOGEXPR = "expression";
  public const string EDB_CONFTYPESTR_CATALOGROUTINE = "routine";
  public const string EDB_CONFTYPESTR_CATALOGSTATEMENT = "statement";
  public const string EDB_CONFTYPESTR_COLUMN = "column";
  public const string EDB_CONFTYPESTR_COLUMNEXPR = "column expression";
  public const string EDB_CONFTYPESTR_DEFAULTEXPR = "column default expression";
  public const string EDB_CONFTYPESTR_COMPUTEEXPR = "computed column expression";
  public const string EDB_CONFTYPESTR_GENERATEEXPR = "generated column expression";
  public const string EDB_CONFTYPESTR_INDEXCOLUMN = "index column";
  public const string EDB_CONFTYPESTR_BOOKMARKCOLUMN = "bookmark column";
  public const string EDB_CONFTYPESTR_SOURCECONSTRAINT = "source constraint";
  public const string EDB_CONFTYPESTR_INDEX = "index";
  public const string EDB_CONFTYPESTR_CONSTRAINTCOLUMN = "constraint column";
  public const string EDB_CONFTYPESTR_CONSTRAINT = "constraint";
  /// <summary>
  /// The key and check words carry the full phrase, so 'The foreign key constraint FK_Cust ...'
  /// needs no further words around the slot.
  /// </summary>
  public const string EDB_CONFTYPESTR_PRIMARYKEY = "primary key constraint";
  public const string EDB_CONFTYPESTR_FOREIGNKEY = "foreign key constraint";
  public const string EDB_CONFTYPESTR_UNIQUE = "unique constraint";
  public const string EDB_CONFTYPESTR_CHECK = "check constraint";
  public const string EDB_CONFTYPESTR_CHECKEXPR = "check constraint expression";
  public const string EDB_CONFTYPESTR_TRIGGERCOLUMN = "trigger column";
  public const string EDB_CONFTYPESTR_ALLTRIGGER = "ALL trigger";
  public const string EDB_CONFTYPESTR_INSERTTRIGGER = "INSERT trigger";
  public const string EDB_CONFTYPESTR_UPDATETRIGGER = "UPDATE trigger";
  public const string EDB_CONFTYPESTR_DELETETRIGGER = "DELETE trigger";
  public const string EDB_CONFTYPESTR_TRIGGERWHENEXPR = "trigger when expression";
  public const string EDB_CONFTYPESTR_TRIGGER = "trigger";
  /// <summary>
  /// VIRTUALTABLE covers either kind with 'table or view'; TEMPVIEW reads 'derived table'.
  /// </summary>
  public const string EDB_CONFTYPESTR_VIRTUALTABLE = "table or view";
  public const string EDB_CONFTYPESTR_QUERY = "query";
  public const string EDB_CONFTYPESTR_VIEW = "view";
  public const string EDB_CONFTYPESTR_TEMPVIEW = "derived table";
  public const string EDB_CONFTYPESTR_TABLE = "table";
  public const string EDB_CONFTYPESTR_TEMPTABLE = "temporary table";
  public const string EDB_CONFTYPESTR_REFTABLE = "referenced table";
  public const string EDB_CONFTYPESTR_ROUTINEPARAM = "routine parameter";
  public const string EDB_CONFTYPESTR_ROUTINE = "routine";
  public const string EDB_CONFTYPESTR_PROCEDUREPARAM = "procedure parameter";
  public const string EDB_CONFTYPESTR_PROCEDURE = "procedure";
  public const string EDB_CONFTYPESTR_FUNCTIONPARAM = "function parameter";
  public const string EDB_CONFTYPESTR_FUNCTION = "function";
  public const string EDB_CONFTYPESTR_STATEMENT = "statement";
  public const string EDB_CONFTYPESTR_CURSOR = "cursor";
  /// <summary>
  /// Names of catalog tables and of values shown in them. Constants with an ODBC prefix hold names
  /// beginning with 'SQL' (ODBCTYPES is 'SQLTypes'), and EDB_CATTABLESTR_COLUMNS is 'TableColumns',
  /// so a search by displayed name has to use the value, not the constant name.
  /// </summary>
  public const string EDB_CATTABLESTR_CONFIGOBJECTS = "ConfigObjects";
  public const string EDB_CATTABLESTR_CONFIGDIFFERENCE = "ConfigDifference";
  public const string EDB_CATTABLESTR_CATALOG = "Catalog";
  public const string EDB_CATTABLESTR_SCHEMA = "Schema";
  public const string EDB_CATTABLESTR_SCHEMAOBJECTS = "SchemaObjects";
  public const string EDB_CATTABLESTR_SCHEMADIFFERENCE = "SchemaDifference";
  public const string EDB_CATTABLESTR_DATATYPES = "DataTypes";
  public const string EDB_CATTABLESTR_ODBCTYPES = "SQLTypes";
  public const string EDB_CATTABLESTR_COLLATIONS = "Collations";
  public const string EDB_CATTABLESTR_LOGEVENTS = "LogEvents";
  public const string EDB_CATTABLESTR_SERVERSESSIONS = "ServerSessions";
  public const string EDB_CATTABLESTR_SERVERSESSIONLOCKS = "ServerSessionLocks";
  /// <summary>
  /// Lock kinds and 'Row' as catalog values in title case, listed after the ServerSessionLocks
  /// table name.
  /// </summary>
  public const string EDB_CATTABLESTR_SHARED = "Shared";
  public const string EDB_CATTABLESTR_EXCLUSIVE = "Exclusive";
  public const string EDB_CATTABLESTR_TRANSACTION = "Transaction";
  public const string EDB_CATTABLESTR_READ = "Read";
  public const string EDB_CATTABLESTR_WRITE = "Write";
  public const string EDB_CATTABLESTR_ROW = "Row";
  public const string EDB_CATTABLESTR_SERVERSTATISTICS = "ServerSessionStatistics";
  public const string EDB_CATTABLESTR_BACKUPS = "Backups";
  public const string EDB_CATTABLESTR_AUTHORIZATIONS = "Authorizations";
  public const string EDB_CATTABLESTR_USERS = "Users";
  public const string EDB_CATTABLESTR_ROLES = "Roles";
  public const string EDB_CATTABLESTR_USERROLES = "UserRoles";
  public const string EDB_CATTABLESTR_DBPRIVILEGES = "DatabasePrivileges";
  public const string EDB_CATTABLESTR_DATABASES = "Databases";
  public const string EDB_CATTABLESTR_STOREPRIVILEGES = "StorePrivileges";
  public const string EDB_CATTABLESTR_STORES = "Stores";
  /// <summary>
  /// Store locations; EDB_EXPRSTR_LOCAL and _REMOTE spell the same words in upper case.
  /// </summary>
  public const string EDB_CATTABLESTR_LOCAL = "Local";
  public const string EDB_CATTABLESTR_REMOTE = "Remote";
  public const string EDB_CATTABLESTR_FILES = "Files";
  public const string EDB_CATTABLESTR_UPDATES = "Updates";
  /// <summary>
  /// The same text as EDB_CHARSET_ANSI and EDB_CHARSET_UNICODE under separate names.
  /// </summary>
  public const string EDB_CATTABLESTR_ANSI = "ANSI";
  public const string EDB_CATTABLESTR_UNICODE = "Unicode";
  public const string EDB_CATTABLESTR_MODULES = "Modules";
  /// <summary>
  /// Module kinds as shown in the catalog, followed by the names of the tables that list each kind.
  /// </summary>
  public const string EDB_CATTABLESTR_EXTERNALMODULE = "External Routines";
  public const string EDB_CATTABLESTR_TEXTFILTER = "Text Filter";
  public const string EDB_CATTABLESTR_WORDGENERATOR = "Word Generator";
  public const string EDB_CATTABLESTR_MIGRATOR = "Migrator";
  public const string EDB_CATTABLESTR_TEXTFILTERS = "TextFilters";
  public const string EDB_CATTABLESTR_WORDGENERATORS = "WordGenerators";
  public const string EDB_CATTABLESTR_MIGRATORS = "Migrators";
  public const string EDB_CATTABLESTR_MIGRATORPARAMS = "MigratorParams";
  public const string EDB_CATTABLESTR_MIGRATORTABLES = "MigratorTables";
  public const string EDB_CATTABLESTR_MIGRATORVIEWS = "MigratorViews";
  public const string EDB_CATTABLESTR_MIGRATORFUNCTIONS = "MigratorFunctions";
  public const string EDB_CATTABLESTR_MIGRATORPROCEDURES = "MigratorProcedures";
  /// <summary>
  /// Job schedule kinds. The RUNBY values contain a literal 'X' in the displayed text, standing in
  /// the sentence where the interval count would be.
  /// </summary>
  public const string EDB_CATTABLESTR_RUNONCE = "Once";
  public const string EDB_CATTABLESTR_RUNHOURLY = "Hourly";
  public const string EDB_CATTABLESTR_RUNDAILY = "Daily";
  public const string EDB_CATTABLESTR_RUNWEEKLY = "Weekly";
  public const string EDB_CATTABLESTR_RUNMONTHLY = "Monthly";
  public const string EDB_CATTABLESTR_RUNBYMINUTE = "Every X Minutes";
  public const string EDB_CATTABLESTR_RUNBYHOUR = "Every X Hours";
  public const string EDB_CATTABLESTR_RUNBYDAY = "Every X Days";
  public const string EDB_CATTABLESTR_RUNBYWEEK = "Every X Weeks";
  public const string EDB_CATTABLESTR_RUNSERVERSTART = "At Server Start";
  public const string EDB_CATTABLESTR_JOBS = "Jobs";
  public const string EDB_CATTABLESTR_DEPENDENCIES = "Dependencies";
  public const string EDB_CATTABLESTR_TABLEPRIVILEGES = "TablePrivileges";
  public const string EDB_CATTABLESTR_ODBCTABLEPRIVILEGES = "SQLTablePrivileges";
  public const string EDB_CATTABLESTR_TABLES = "Tables";
  public const string EDB_CATTABLESTR_ODBCTABLES = "SQLTables";
  public const string EDB_CATTABLESTR_TEMPTABLES = "TemporaryTables";
  public const string EDB_CATTABLESTR_COLUMNS = "TableColumns";
  public const string EDB_CATTABLESTR_ODBCCOLUMNS = "SQLColumns";
  public const string EDB_CATTABLESTR_ODBCSPECIALCOLUMNS = "SQLSpecialColumns";
  public const string EDB_CATTABLESTR_ODBCCOLUMNPRIVILEGES = "SQLColumnPrivileges";
  /// <summary>
  /// Yes and No as catalog values, separate constants from EDB_LOGSTR_YES and EDB_LOGSTR_NO with
  /// the same text.
  /// </summary>
  public const string EDB_CATTABLESTR_YES = "Yes";
  public const string EDB_CATTABLESTR_NO = "No";
  public const string EDB_CATTABLESTR_CONSTRAINTS = "Constraints";
  public const string EDB_CATTABLESTR_CONSTRAINTCOLUMNS = "ConstraintColumns";
  public const string EDB_CATTABLESTR_ODBCPRIMARYKEYS = "SQLPrimaryKeys";
  public const string EDB_CATTABLESTR_ODBCFOREIGNKEYS = "SQLForeignKeys";
  /// <summary>
  /// Trigger values in this order: Before, After, All, Insert, Error, Update, Delete, Load Update
  /// and Instead Of.
  /// </summary>
  public const string EDB_CATTABLESTR_BEFORE = "Before";
  public const string EDB_CATTABLESTR_AFTER = "After";
  public const string EDB_CATTABLESTR_ALL = "All";
  public const string EDB_CATTABLESTR_INSERT = "Insert";
  public const string EDB_CATTABLESTR_ERROR = "Error";
  public const string EDB_CATTABLESTR_UPDATE = "Update";
  public const string EDB_CATTABLESTR_DELETE = "Delete";
  public const string EDB_CATTABLESTR_LOADUPDATE = "Load Update";
  public const string EDB_CATTABLESTR_INSTEADOF = "Instead Of";
  public const string EDB_CATTABLESTR_TRIGGERS = "Triggers";
  public const string EDB_CATTABLESTR_TRIGGERCOLUMNS = "TriggerColumns";
  public const string EDB_CATTABLESTR_VIEWPRIVILEGES = "ViewPrivileges";
  public const string EDB_CATTABLESTR_VIEWS = "Views";
  public const string EDB_CATTABLESTR_TEMPVIEWS = "TemporaryViews";
  public const string EDB_CATTABLESTR_VIEWCOLUMNS = "ViewColumns";
  public const string EDB_CATTABLESTR_VIEWINDEXES = "ViewIndexes";
  public const string EDB_CATTABLESTR_VIEWINDEXCOLUMNS = "ViewIndexColumns";
  /// <summary>
  /// Identity generation modes, 'Always' and 'By Default'.
  /// </summary>
  public const string EDB_CATTABLESTR_ALWAYS = "Always";
  public const string EDB_CATTABLESTR_BYDEFAULT = "By Default";
  public const string EDB_CATTABLESTR_INDEXES = "Indexes";
  public const string EDB_CATTABLESTR_INDEX = "Index";
  public const string EDB_CATTABLESTR_ODBCSTATISTICS = "SQLStatistics";
  /// <summary>
  /// Constraint and index kinds, with the referential actions No Action, Cascade, Set Null, Set
  /// Default and Restrict between them; 'No Action' sits under the name EDB_CATTABLESTR_NONE.
  /// </summary>
  public const string EDB_CATTABLESTR_PRIMARY = "Primary Key";
  public const string EDB_CATTABLESTR_FOREIGN = "Foreign Key";
  public const string EDB_CATTABLESTR_NONE = "No Action";
  public const string EDB_CATTABLESTR_CASCADE = "Cascade";
  public const string EDB_CATTABLESTR_SETNULL = "Set Null";
  public const string EDB_CATTABLESTR_SETDEFAULT = "Set Default";
  public const string EDB_CATTABLESTR_RESTRICT = "Restrict";
  public const string EDB_CATTABLESTR_UNIQUE = "Unique";
  public const string EDB_CATTABLESTR_CHECK = "Check";
  public const string EDB_CATTABLESTR_TEXT = "Text Index";
  public const string EDB_CATTABLESTR_INDEXCOLUMNS = "IndexColumns";
  /// <summary>
  /// Routine kinds: 'SQL' for SQL-defined routines and 'External' for those in modules.
  /// </summary>
  public const string EDB_CATTABLESTR_SQLROUTINE = "SQL";
  public const string EDB_CATTABLESTR_EXTERNALROUTINE = "External";
  public const string EDB_CATTABLESTR_PROCPRIVILEGES = "ProcedurePrivileges";
  /// <summary>
  /// Parameter directions in catalog form (Unknown, In, Out, InOut); IN, OUT and INOUT under
  /// EDB_EXPRSTR_ are the upper-case keyword spellings.
  /// </summary>
  public const string EDB_CATTABLESTR_UNKNOWNPARAM = "Unknown";
  public const string EDB_CATTABLESTR_INPUTPARAM = "In";
  public const string EDB_CATTABLESTR_OUTPUTPARAM = "Out";
  public const string EDB_CATTABLESTR_INPUTOUTPUTPARAM = "InOut";
  public const string EDB_CATTABLESTR_PROCPARAMS = "ProcedureParams";
  public const string EDB_CATTABLESTR_PROCEDURES = "Procedures";
  public const string EDB_CATTABLESTR_ODBCPROCEDURES = "SQLProcedures";
  public const string EDB_CATTABLESTR_ODBCPROCCOLUMNS = "SQLProcedureColumns";
  public const string EDB_CATTABLESTR_FUNCPRIVILEGES = "FunctionPrivileges";
  public const string EDB_CATTABLESTR_FUNCPARAMS = "FunctionParams";
  public const string EDB_CATTABLESTR_FUNCTIONS = "Functions";
  /// <summary>
  /// Words for the kind of compiled text, suited to the first slot of EDB_ERRSTR_COMPILE.
  /// </summary>
  public const string EDB_EXPRTYPESTR_EXPR = "expression";
  public const string EDB_EXPRTYPESTR_STATEMENT = "statement";
  public const string EDB_EXPRTYPESTR_ROUTINE = "routine";
  public const string EDB_EXPRTYPESTR_FILTEREXPR = "filter expression";
  public const string EDB_EXPRTYPESTR_ARRAY = "array";
  public const string EDB_EXPRTYPESTR_ROW = "row";
  /// <summary>
  /// From here to EDB_EXPRSTR_INFORMATION each constant is the upper-case spelling of one SQL word.
  /// Renaming a constant leaves the spelling unchanged, while editing a value changes it everywhere
  /// the constant is used, including the keyword arrays further down.
  /// </summary>
  public const string EDB_EXPRSTR_BEGIN = "BEGIN";
  public const string EDB_EXPRSTR_END = "END";
  public const string EDB_EXPRSTR_EXTERNAL = "EXTERNAL";
  public const string EDB_EXPRSTR_NAME = "NAME";
  public const string EDB_EXPRSTR_DECLARE = "DECLARE";
  public const string EDB_EXPRSTR_CURSOR = "CURSOR";
  public const string EDB_EXPRSTR_SENSITIVE = "SENSITIVE";
  public const string EDB_EXPRSTR_INSENSITIVE = "INSENSITIVE";
  public const string EDB_EXPRSTR_ASENSITIVE = "ASENSITIVE";
  public const string EDB_EXPRSTR_STATEMENT = "STATEMENT";
  public const string EDB_EXPRSTR_OPEN = "OPEN";
  public const string EDB_EXPRSTR_CLOSE = "CLOSE";
  public const string EDB_EXPRSTR_FETCH = "FETCH";
  public const string EDB_EXPRSTR_NEXT = "NEXT";
  public const string EDB_EXPRSTR_PRIOR = "PRIOR";
  public const string EDB_EXPRSTR_ABSOLUTE = "ABSOLUTE";
  public const string EDB_EXPRSTR_RELATIVE = "RELATIVE";
  public const string EDB_EXPRSTR_REFRESH = "REFRESH";
  public const string EDB_EXPRSTR_CURSOR_SENSITIVITY = "CURSOR_SENSITIVITY";
  public const string EDB_EXPRSTR_RAISE = "RAISE";
  public const string EDB_EXPRSTR_ERROR = "ERROR";
  public const string EDB_EXPRSTR_CODE = "CODE";
  public const string EDB_EXPRSTR_MESSAGE = "MESSAGE";
  public const string EDB_EXPRSTR_EXCEPTION = "EXCEPTION";
  public const string EDB_EXPRSTR_FINALLY = "FINALLY";
  public const string EDB_EXPRSTR_CALL = "CALL";
  public const string EDB_EXPRSTR_LOOP = "LOOP";
  public const string EDB_EXPRSTR_REPEAT = "REPEAT";
  public const string EDB_EXPRSTR_UNTIL = "UNTIL";
  public const string EDB_EXPRSTR_WHILE = "WHILE";
  public const string EDB_EXPRSTR_ITERATE = "ITERATE";
  public const string EDB_EXPRSTR_LEAVE = "LEAVE";
  public const string EDB_EXPRSTR_DO = "DO";
  public const string EDB_EXPRSTR_AS = "AS";
  public const string EDB_EXPRSTR_ALL = "ALL";
  public const string EDB_EXPRSTR_ANY = "ANY";
  public const string EDB_EXPRSTR_SELECT = "SELECT";
  public const string EDB_EXPRSTR_INSERT = "INSERT";
  public const string EDB_EXPRSTR_INTO = "INTO";
  public const string EDB_EXPRSTR_VALUES = "VALUES";
  public const string EDB_EXPRSTR_UPDATE = "UPDATE";
  public const string EDB_EXPRSTR_DELETE = "DELETE";
  public const string EDB_EXPRSTR_CREATE = "CREATE";
  public const string EDB_EXPRSTR_PREPARE = "PREPARE";
  public const string EDB_EXPRSTR_EXECUTE = "EXECUTE";
  public const string EDB_EXPRSTR_IMMEDIATE = "IMMEDIATE";
  public const string EDB_EXPRSTR_UNPREPARE = "UNPREPARE";
  public const string EDB_EXPRSTR_GRANT = "GRANT";
  public const string EDB_EXPRSTR_REVOKE = "REVOKE";
  public const string EDB_EXPRSTR_PRIVILEGES = "PRIVILEGES";
  public const string EDB_EXPRSTR_ALTER = "ALTER";
  public const string EDB_EXPRSTR_EMPTY = "EMPTY";
  public const string EDB_EXPRSTR_OPTIMIZE = "OPTIMIZE";
  public const string EDB_EXPRSTR_USING = "USING";
  public const string EDB_EXPRSTR_EXPORT = "EXPORT";
  public const string EDB_EXPRSTR_IMPORT = "IMPORT";
  public const string EDB_EXPRSTR_DELIMITED = "DELIMITED";
  public const string EDB_EXPRSTR_XML = "XML";
  public const string EDB_EXPRSTR_QUOTE = "QUOTE";
  public const string EDB_EXPRSTR_FORMAT = "FORMAT";
  public const string EDB_EXPRSTR_LITERAL = "LITERAL";
  public const string EDB_EXPRSTR_AM = "AM";
  public const string EDB_EXPRSTR_PM = "PM";
  public const string EDB_EXPRSTR_USE = "USE";
  public const string EDB_EXPRSTR_ROWS = "ROWS";
  public const string EDB_EXPRSTR_REPAIR = "REPAIR";
  public const string EDB_EXPRSTR_STATISTICS = "STATISTICS";
  public const string EDB_EXPRSTR_VERIFY = "VERIFY";
  public const string EDB_EXPRSTR_STRUCTURE = "STRUCTURE";
  public const string EDB_EXPRSTR_DROP = "DROP";
  public const string EDB_EXPRSTR_MAINTAIN = "MAINTAIN";
  public const string EDB_EXPRSTR_START = "START";
  public const string EDB_EXPRSTR_TRANSACTION = "TRANSACTION";
  public const string EDB_EXPRSTR_ROLLBACK = "ROLLBACK";
  public const string EDB_EXPRSTR_COMMIT = "COMMIT";
  public const string EDB_EXPRSTR_WORK = "WORK";
  public const string EDB_EXPRSTR_BACKUP = "BACKUP";
  public const string EDB_EXPRSTR_BACKUPS = "BACKUPS";
  public const string EDB_EXPRSTR_INCLUDE = "INCLUDE";
  public const string EDB_EXPRSTR_EXCLUDE = "EXCLUDE";
  public const string EDB_EXPRSTR_RESTORE = "RESTORE";
  public const string EDB_EXPRSTR_COMPARE = "COMPARE";
  public const string EDB_EXPRSTR_MIGRATE = "MIGRATE";
  public const string EDB_EXPRSTR_SERVER = "SERVER";
  public const string EDB_EXPRSTR_DISCONNECT = "DISCONNECT";
  public const string EDB_EXPRSTR_REMOVE = "REMOVE";
  public const string EDB_EXPRSTR_RESET = "RESET";
  public const string EDB_EXPRSTR_ADD = "ADD";
  public const string EDB_EXPRSTR_REDEFINE = "REDEFINE";
  public const string EDB_EXPRSTR_COLUMN = "COLUMN";
  public const string EDB_EXPRSTR_AT = "AT";
  public const string EDB_EXPRSTR_COLLATE = "COLLATE";
  public const string EDB_EXPRSTR_COMPUTED = "COMPUTED";
  public const string EDB_EXPRSTR_GENERATED = "GENERATED";
  public const string EDB_EXPRSTR_ALWAYS = "ALWAYS";
  public const string EDB_EXPRSTR_INCREMENT = "INCREMENT";
  public const string EDB_EXPRSTR_DATABASE = "DATABASE";
  public const string EDB_EXPRSTR_STORE = "STORE";
  public const string EDB_EXPRSTR_MEMORY = "MEMORY";
  public const string EDB_EXPRSTR_KEEP = "KEEP";
  public const string EDB_EXPRSTR_CONTENTS = "CONTENTS";
  public const string EDB_EXPRSTR_SAVE = "SAVE";
  public const string EDB_EXPRSTR_LOAD = "LOAD";
  public const string EDB_EXPRSTR_UPDATES = "UPDATES";
  public const string EDB_EXPRSTR_IGNORE = "IGNORE";
  public const string EDB_EXPRSTR_MISSING = "MISSING";
  public const string EDB_EXPRSTR_FILES = "FILES";
  public const string EDB_EXPRSTR_USER = "USER";
  public const string EDB_EXPRSTR_PASSWORD = "PASSWORD";
  public const string EDB_EXPRSTR_COPY = "COPY";
  public const string EDB_EXPRSTR_RENAME = "RENAME";
  public const string EDB_EXPRSTR_ENABLE = "ENABLE";
  public const string EDB_EXPRSTR_DISABLE = "DISABLE";
  public const string EDB_EXPRSTR_ROLE = "ROLE";
  public const string EDB_EXPRSTR_TABLE = "TABLE";
  public const string EDB_EXPRSTR_TEMPORARY = "TEMPORARY";
  public const string EDB_EXPRSTR_INCLUDING = "INCLUDING";
  public const string EDB_EXPRSTR_EXCLUDING = "EXCLUDING";
  public const string EDB_EXPRSTR_DEFAULTS = "DEFAULTS";
  public const string EDB_EXPRSTR_TABLES = "TABLES";
  public const string EDB_EXPRSTR_VIEW = "VIEW";
  public const string EDB_EXPRSTR_INDEX = "INDEX";
  public const string EDB_EXPRSTR_INDEXES = "INDEXES";
  public const string EDB_EXPRSTR_TRIGGER = "TRIGGER";
  public const string EDB_EXPRSTR_TRIGGERS = "TRIGGERS";
  public const string EDB_EXPRSTR_BEFORE = "BEFORE";
  public const string EDB_EXPRSTR_AFTER = "AFTER";
  public const string EDB_EXPRSTR_INSTEAD = "INSTEAD";
  public const string EDB_EXPRSTR_PROCEDURE = "PROCEDURE";
  public const string EDB_EXPRSTR_FUNCTION = "FUNCTION";
  public const string EDB_EXPRSTR_PUBLISH = "PUBLISH";
  public const string EDB_EXPRSTR_UNPUBLISH = "UNPUBLISH";
  public const string EDB_EXPRSTR_PUBLISHED = "PUBLISHED";
  public const string EDB_EXPRSTR_LOCAL = "LOCAL";
  public const string EDB_EXPRSTR_REMOTE = "REMOTE";
  public const string EDB_EXPRSTR_HOST = "HOST";
  public const string EDB_EXPRSTR_ADDRESS = "ADDRESS";
  public const string EDB_EXPRSTR_SERVICE = "SERVICE";
  public const string EDB_EXPRSTR_SIGNATURE = "SIGNATURE";
  public const string EDB_EXPRSTR_PORT = "PORT";
  public const string EDB_EXPRSTR_TIMEOUT = "TIMEOUT";
  public const string EDB_EXPRSTR_PING = "PING";
  public const string EDB_EXPRSTR_SCRIPT = "SCRIPT";
  public const string EDB_EXPRSTR_CONSTRAINT = "CONSTRAINT";
  public const string EDB_EXPRSTR_CONSTRAINTS = "CONSTRAINTS";
  public const string EDB_EXPRSTR_PRIMARY = "PRIMARY";
  public const string EDB_EXPRSTR_FOREIGN = "FOREIGN";
  public const string EDB_EXPRSTR_KEY = "KEY";
  public const string EDB_EXPRSTR_REFERENCES = "REFERENCES";
  public const string EDB_EXPRSTR_CASCADE = "CASCADE";
  public const string EDB_EXPRSTR_RESTRICT = "RESTRICT";
  public const string EDB_EXPRSTR_NO = "NO";
  public const string EDB_EXPRSTR_ACTION = "ACTION";
  public const string EDB_EXPRSTR_CHECK = "CHECK";
  public const string EDB_EXPRSTR_OPTION = "OPTION";
  public const string EDB_EXPRSTR_PATH = "PATH";
  public const string EDB_EXPRSTR_CATALOG = "CATALOG";
  public const string EDB_EXPRSTR_ONLY = "ONLY";
  public const string EDB_EXPRSTR_LOCK = "LOCK";
  public const string EDB_EXPRSTR_FILE = "FILE";
  public const string EDB_EXPRSTR_SESSION = "SESSION";
  public const string EDB_EXPRSTR_DEFAULT = "DEFAULT";
  public const string EDB_EXPRSTR_MODULE = "MODULE";
  public const string EDB_EXPRSTR_TEXT = "TEXT";
  public const string EDB_EXPRSTR_FILTER = "FILTER";
  public const string EDB_EXPRSTR_TYPE = "TYPE";
  public const string EDB_EXPRSTR_INDEXED = "INDEXED";
  public const string EDB_EXPRSTR_WORD = "WORD";
  public const string EDB_EXPRSTR_GENERATOR = "GENERATOR";
  public const string EDB_EXPRSTR_MIGRATOR = "MIGRATOR";
  public const string EDB_EXPRSTR_CONTAINS = "CONTAINS";
  public const string EDB_EXPRSTR_DOES = "DOES";
  public const string EDB_EXPRSTR_CONTAIN = "CONTAIN";
  public const string EDB_EXPRSTR_ROW = "ROW";
  public const string EDB_EXPRSTR_BUFFER = "BUFFER";
  public const string EDB_EXPRSTR_SIZE = "SIZE";
  public const string EDB_EXPRSTR_UNIQUE = "UNIQUE";
  public const string EDB_EXPRSTR_COMPRESSION = "COMPRESSION";
  public const string EDB_EXPRSTR_NONE = "NONE";
  public const string EDB_EXPRSTR_PAGE = "PAGE";
  public const string EDB_EXPRSTR_BLOCK = "BLOCK";
  public const string EDB_EXPRSTR_DESCRIPTION = "DESCRIPTION";
  public const string EDB_EXPRSTR_ATTRIBUTES = "ATTRIBUTES";
  public const string EDB_EXPRSTR_VERSION = "VERSION";
  public const string EDB_EXPRSTR_FLUSH = "FLUSH";
  public const string EDB_EXPRSTR_LAST = "LAST";
  public const string EDB_EXPRSTR_RIGHT = "RIGHT";
  public const string EDB_EXPRSTR_LEFT = "LEFT";
  public const string EDB_EXPRSTR_FULL = "FULL";
  public const string EDB_EXPRSTR_JOIN = "JOIN";
  public const string EDB_EXPRSTR_INNER = "INNER";
  public const string EDB_EXPRSTR_OUTER = "OUTER";
  public const string EDB_EXPRSTR_WHERE = "WHERE";
  public const string EDB_EXPRSTR_ORDER = "ORDER";
  public const string EDB_EXPRSTR_GROUP = "GROUP";
  public const string EDB_EXPRSTR_HAVING = "HAVING";
  public const string EDB_EXPRSTR_ON = "ON";
  public const string EDB_EXPRSTR_ASC = "ASC";
  public const string EDB_EXPRSTR_ASCENDING = "ASCENDING";
  public const string EDB_EXPRSTR_DESC = "DESC";
  public const string EDB_EXPRSTR_DESCENDING = "DESCENDING";
  public const string EDB_EXPRSTR_NOJOINOPTIMIZE = "NOJOINOPTIMIZE";
  public const string EDB_EXPRSTR_JOINOPTIMIZECOSTS = "JOINOPTIMIZECOSTS";
  public const string EDB_EXPRSTR_JOININDEXTHRESHHOLD = "JOININDEXTHRESHHOLD";
  public const string EDB_EXPRSTR_READONLY = "READONLY";
  public const string EDB_EXPRSTR_READWRITE = "READWRITE";
  public const string EDB_EXPRSTR_ENCRYPTED = "ENCRYPTED";
  public const string EDB_EXPRSTR_UNENCRYPTED = "UNENCRYPTED";
  public const string EDB_EXPRSTR_ENCRYPTION = "ENCRYPTION";
  public const string EDB_EXPRSTR_WITH = "WITH";
  public const string EDB_EXPRSTR_WITHOUT = "WITHOUT";
  public const string EDB_EXPRSTR_DATA = "DATA";
  public const string EDB_EXPRSTR_BY = "BY";
  public const string EDB_EXPRSTR_UNION = "UNION";
  public const string EDB_EXPRSTR_INTERSECT = "INTERSECT";
  public const string EDB_EXPRSTR_EXCEPT = "EXCEPT";
  public const string EDB_EXPRSTR_RANGE = "RANGE";
  public const string EDB_EXPRSTR_DISTINCT = "DISTINCT";
  public const string EDB_EXPRSTR_ORDERED = "ORDERED";
  public const string EDB_EXPRSTR_EVENT = "EVENT";
  public const string EDB_EXPRSTR_SET = "SET";
  public const string EDB_EXPRSTR_PROGRESS = "PROGRESS";
  public const string EDB_EXPRSTR_STATUS = "STATUS";
  public const string EDB_EXPRSTR_MAXROWCOUNT = "MAXROWCOUNT";
  public const string EDB_EXPRSTR_ENCODING = "ENCODING";
  public const string EDB_EXPRSTR_AUTO = "AUTO";
  public const string EDB_EXPRSTR_ANSI = "ANSI";
  public const string EDB_EXPRSTR_UNICODE = "UNICODE";
  public const string EDB_EXPRSTR_DELIMITER = "DELIMITER";
  public const string EDB_EXPRSTR_HEADERS = "HEADERS";
  /// <summary>
  /// The two-character comparison operators; single-character operators have no constant here.
  /// </summary>
  public const string EDB_EXPRSTR_NOTEQUAL = "<>";
  public const string EDB_EXPRSTR_GREATEREQUAL = ">=";
  public const string EDB_EXPRSTR_LESSEQUAL = "<=";
  /// <summary>
  /// DATE and TIME escape words are char constants while the rest are strings, so they cannot be
  /// compared with == against a string without converting one side.
  /// </summary>
  public const char EDB_EXPRSTR_ESCAPE_DATE = 'd';
  public const char EDB_EXPRSTR_ESCAPE_TIME = 't';
  /// <summary>
  /// The escape words are lower case, unlike the upper-case keywords around them.
  /// </summary>
  public const string EDB_EXPRSTR_ESCAPE_TIMESTAMP = "ts";
  public const string EDB_EXPRSTR_ESCAPE_INTERVAL = "interval";
  public const string EDB_EXPRSTR_ESCAPE_JOIN = "oj";
  public const string EDB_EXPRSTR_ESCAPE_ESCAPE = "escape";
  public const string EDB_EXPRSTR_ESCAPE_FUNCTION = "fn";
  public const string EDB_EXPRSTR_ESCAPE_CALL = "call";
  public const string EDB_EXPRSTR_NOT = "NOT";
  public const string EDB_EXPRSTR_AND = "AND";
  public const string EDB_EXPRSTR_OR = "OR";
  public const string EDB_EXPRSTR_TRUE = "TRUE";
  public const string EDB_EXPRSTR_FALSE = "FALSE";
  public const string EDB_EXPRSTR_IS = "IS";
  public const string EDB_EXPRSTR_NULL = "NULL";
  public const string EDB_EXPRSTR_NAN = "NAN";
  public const string EDB_EXPRSTR_NULLABLE = "NULLABLE";
  public const string EDB_EXPRSTR_MOVE = "MOVE";
  /// <summary>
  /// The CURRENT_ names are listed in EDB_FUNCTION_KEYWORDS; UTC is listed in EDB_KEYWORDS instead.
  /// </summary>
  public const string EDB_EXPRSTR_CURCOMPUTER = "CURRENT_COMPUTER";
  public const string EDB_EXPRSTR_CURDATABASE = "CURRENT_DATABASE";
  public const string EDB_EXPRSTR_CURDATE = "CURRENT_DATE";
  public const string EDB_EXPRSTR_CURTIME = "CURRENT_TIME";
  public const string EDB_EXPRSTR_CURTIMESTAMP = "CURRENT_TIMESTAMP";
  public const string EDB_EXPRSTR_UTC = "UTC";
  public const string EDB_EXPRSTR_CURGUID = "CURRENT_GUID";
  public const string EDB_EXPRSTR_CURUSER = "CURRENT_USER";
  public const string EDB_EXPRSTR_CURVERSION = "CURRENT_VERSION";
  public const string EDB_EXPRSTR_DATE = "DATE";
  public const string EDB_EXPRSTR_LIKE = "LIKE";
  public const string EDB_EXPRSTR_ESCAPE = "ESCAPE";
  public const string EDB_EXPRSTR_BETWEEN = "BETWEEN";
  public const string EDB_EXPRSTR_IN = "IN";
  public const string EDB_EXPRSTR_OUT = "OUT";
  public const string EDB_EXPRSTR_INOUT = "INOUT";
  public const string EDB_EXPRSTR_RETURNS = "RETURNS";
  /// <summary>
  /// Aggregate names; each of the nine has a matching EDB_CORRELATESTR_ heading prefix, with
  /// SUMSQUARE's reading 'SUM SQUARES of'.
  /// </summary>
  public const string EDB_EXPRSTR_AVG = "AVG";
  public const string EDB_EXPRSTR_STDDEV = "STDDEV";
  public const string EDB_EXPRSTR_COUNT = "COUNT";
  public const string EDB_EXPRSTR_MAX = "MAX";
  public const string EDB_EXPRSTR_MIN = "MIN";
  public const string EDB_EXPRSTR_SUM = "SUM";
  public const string EDB_EXPRSTR_SUMSQUARE = "SUMSQUARE";
  public const string EDB_EXPRSTR_RUNSUM = "RUNSUM";
  public const string EDB_EXPRSTR_LIST = "LIST";
  /// <summary>
  /// Several functions have two spellings: LOWER/LCASE, UPPER/UCASE, SUBSTRING/SUBSTR,
  /// CHARACTER_LENGTH/CHAR_LENGTH, POS/POSITION, CEILING/CEIL and TRUNCATE/TRUNC; both spellings of
  /// each pair are in EDB_FUNCTION_KEYWORDS.
  /// </summary>
  public const string EDB_EXPRSTR_LOWER = "LOWER";
  public const string EDB_EXPRSTR_LCASE = "LCASE";
  public const string EDB_EXPRSTR_UPPER = "UPPER";
  public const string EDB_EXPRSTR_UCASE = "UCASE";
  public const string EDB_EXPRSTR_SUBSTRING = "SUBSTRING";
  public const string EDB_EXPRSTR_SUBSTR = "SUBSTR";
  public const string EDB_EXPRSTR_REPLACE = "REPLACE";
  public const string EDB_EXPRSTR_OCCURS = "OCCURS";
  public const string EDB_EXPRSTR_CHARACTERLENGTH = "CHARACTER_LENGTH";
  public const string EDB_EXPRSTR_CHARLENGTH = "CHAR_LENGTH";
  public const string EDB_EXPRSTR_LENGTH = "LENGTH";
  public const string EDB_EXPRSTR_LASTIDENTITY = "LASTIDENTITY";
  public const string EDB_EXPRSTR_CARDINALITY = "CARDINALITY";
  public const string EDB_EXPRSTR_POS = "POS";
  public const string EDB_EXPRSTR_POSITION = "POSITION";
  public const string EDB_EXPRSTR_FROM = "FROM";
  public const string EDB_EXPRSTR_FOR = "FOR";
  public const string EDB_EXPRSTR_TRIM = "TRIM";
  public const string EDB_EXPRSTR_ALLTRIM = "ALLTRIM";
  public const string EDB_EXPRSTR_LEADING = "LEADING";
  public const string EDB_EXPRSTR_TRAILING = "TRAILING";
  public const string EDB_EXPRSTR_BOTH = "BOTH";
  public const string EDB_EXPRSTR_LTRIM = "LTRIM";
  public const string EDB_EXPRSTR_RTRIM = "RTRIM";
  public const string EDB_EXPRSTR_CONCAT = "CONCAT";
  public const string EDB_EXPRSTR_CAST = "CAST";
  public const string EDB_EXPRSTR_EXTRACT = "EXTRACT";
  public const string EDB_EXPRSTR_IF = "IF";
  public const string EDB_EXPRSTR_CASE = "CASE";
  public const string EDB_EXPRSTR_WHEN = "WHEN";
  public const string EDB_EXPRSTR_THEN = "THEN";
  public const string EDB_EXPRSTR_ELSEIF = "ELSEIF";
  public const string EDB_EXPRSTR_ELSE = "ELSE";
  public const string EDB_EXPRSTR_RETRY = "RETRY";
  public const string EDB_EXPRSTR_RETURN = "RETURN";
  public const string EDB_EXPRSTR_NULLIF = "NULLIF";
  public const string EDB_EXPRSTR_COALESCE = "COALESCE";
  public const string EDB_EXPRSTR_IFNULL = "IFNULL";
  public const string EDB_EXPRSTR_EXISTS = "EXISTS";
  public const string EDB_EXPRSTR_ABS = "ABS";
  public const string EDB_EXPRSTR_INTRANSACTION = "INTRANSACTION";
  public const string EDB_EXPRSTR_QUOTEDSTR = "QUOTEDSTR";
  public const string EDB_EXPRSTR_ROUND = "ROUND";
  public const string EDB_EXPRSTR_TO = "TO";
  public const string EDB_EXPRSTR_MOD = "MOD";
  public const string EDB_EXPRSTR_ACOS = "ACOS";
  public const string EDB_EXPRSTR_ASIN = "ASIN";
  public const string EDB_EXPRSTR_ATAN = "ATAN";
  public const string EDB_EXPRSTR_ATAN2 = "ATAN2";
  public const string EDB_EXPRSTR_CEILING = "CEILING";
  public const string EDB_EXPRSTR_CEIL = "CEIL";
  public const string EDB_EXPRSTR_COS = "COS";
  public const string EDB_EXPRSTR_COT = "COT";
  public const string EDB_EXPRSTR_DEGREES = "DEGREES";
  public const string EDB_EXPRSTR_EXP = "EXP";
  public const string EDB_EXPRSTR_FLOOR = "FLOOR";
  public const string EDB_EXPRSTR_LN = "LN";
  public const string EDB_EXPRSTR_LOG = "LOG";
  public const string EDB_EXPRSTR_LOG10 = "LOG10";
  public const string EDB_EXPRSTR_PI = "PI";
  public const string EDB_EXPRSTR_POWER = "POWER";
  public const string EDB_EXPRSTR_RADIANS = "RADIANS";
  public const string EDB_EXPRSTR_RAND = "RAND";
  public const string EDB_EXPRSTR_SIGN = "SIGN";
  public const string EDB_EXPRSTR_SIN = "SIN";
  public const string EDB_EXPRSTR_SQRT = "SQRT";
  public const string EDB_EXPRSTR_TAN = "TAN";
  public const string EDB_EXPRSTR_TRUNCATE = "TRUNCATE";
  public const string EDB_EXPRSTR_TRUNC = "TRUNC";
  public const string EDB_EXPRSTR_TEXTSEARCH = "TEXTSEARCH";
  public const string EDB_EXPRSTR_TEXTOCCURS = "TEXTOCCURS";
  public const string EDB_EXPRSTR_ERRORCODE = "ERRORCODE";
  public const string EDB_EXPRSTR_ERRORMSG = "ERRORMSG";
  public const string EDB_EXPRSTR_ABORT = "ABORT";
  public const string EDB_EXPRSTR_ABORTED = "ABORTED";
  public const string EDB_EXPRSTR_LOADINGUPDATES = "LOADINGUPDATES";
  public const string EDB_EXPRSTR_OPERATION = "OPERATION";
  public const string EDB_EXPRSTR_BOF = "BOF";
  public const string EDB_EXPRSTR_EOF = "EOF";
  public const string EDB_EXPRSTR_COLUMNCOUNT = "COLUMNCOUNT";
  public const string EDB_EXPRSTR_COLUMNNAME = "COLUMNNAME";
  public const string EDB_EXPRSTR_ROWCOUNT = "ROWCOUNT";
  public const string EDB_EXPRSTR_ROWSAFFECTED = "ROWSAFFECTED";
  public const string EDB_EXPRSTR_STMTRESULT = "STMTRESULT";
  public const string EDB_EXPRSTR_IDENTITY = "IDENTITY";
  public const string EDB_EXPRSTR_RESTART = "RESTART";
  /// <summary>
  /// BOOLEAN/BOOL and INTEGER/INT are alternate spellings. The type list also holds PRECISION,
  /// VARYING, LARGE and OBJECT, which in standard SQL occur only inside multi-word type names such
  /// as DOUBLE PRECISION, CHARACTER VARYING and BINARY LARGE OBJECT.
  /// </summary>
  public const string EDB_EXPRSTR_BOOLEAN = "BOOLEAN";
  public const string EDB_EXPRSTR_BOOL = "BOOL";
  public const string EDB_EXPRSTR_SMALLINT = "SMALLINT";
  public const string EDB_EXPRSTR_INTEGER = "INTEGER";
  public const string EDB_EXPRSTR_INT = "INT";
  public const string EDB_EXPRSTR_BIGINT = "BIGINT";
  public const string EDB_EXPRSTR_DECIMAL = "DECIMAL";
  public const string EDB_EXPRSTR_NUMERIC = "NUMERIC";
  public const string EDB_EXPRSTR_FLOAT = "FLOAT";
  public const string EDB_EXPRSTR_DOUBLE = "DOUBLE";
  public const string EDB_EXPRSTR_PRECISION = "PRECISION";
  public const string EDB_EXPRSTR_CHARACTER = "CHARACTER";
  public const string EDB_EXPRSTR_CHAR = "CHAR";
  public const string EDB_EXPRSTR_VARYING = "VARYING";
  public const string EDB_EXPRSTR_VARCHAR = "VARCHAR";
  public const string EDB_EXPRSTR_GUID = "GUID";
  public const string EDB_EXPRSTR_LARGE = "LARGE";
  public const string EDB_EXPRSTR_OBJECT = "OBJECT";
  public const string EDB_EXPRSTR_CLOB = "CLOB";
  public const string EDB_EXPRSTR_BYTE = "BYTE";
  public const string EDB_EXPRSTR_VARBYTE = "VARBYTE";
  public const string EDB_EXPRSTR_BINARY = "BINARY";
  public const string EDB_EXPRSTR_BLOB = "BLOB";
  public const string EDB_EXPRSTR_TIME = "TIME";
  public const string EDB_EXPRSTR_TIMESTAMP = "TIMESTAMP";
  public const string EDB_EXPRSTR_INTERVAL = "INTERVAL";
  /// <summary>
  /// Date and time units; YEAR through MSECOND and WEEK are in EDB_DATATYPE_KEYWORDS, while
  /// DAYOFWEEK and DAYOFYEAR are in none of the keyword arrays.
  /// </summary>
  public const string EDB_EXPRSTR_YEAR = "YEAR";
  public const string EDB_EXPRSTR_MONTH = "MONTH";
  public const string EDB_EXPRSTR_WEEK = "WEEK";
  public const string EDB_EXPRSTR_DAY = "DAY";
  public const string EDB_EXPRSTR_DAYOFWEEK = "DAYOFWEEK";
  public const string EDB_EXPRSTR_DAYOFYEAR = "DAYOFYEAR";
  public const string EDB_EXPRSTR_HOUR = "HOUR";
  public const string EDB_EXPRSTR_MINUTE = "MINUTE";
  public const string EDB_EXPRSTR_SECOND = "SECOND";
  public const string EDB_EXPRSTR_MSECOND = "MSECOND";
  public const string EDB_EXPRSTR_ARRAY = "ARRAY";
  public const string EDB_EXPRSTR_JOB = "JOB";
  public const string EDB_EXPRSTR_JOBS = "JOBS";
  public const string EDB_EXPRSTR_RUN = "RUN";
  public const string EDB_EXPRSTR_ONCE = "ONCE";
  public const string EDB_EXPRSTR_HOURLY = "HOURLY";
  public const string EDB_EXPRSTR_DAILY = "DAILY";
  public const string EDB_EXPRSTR_WEEKLY = "WEEKLY";
  public const string EDB_EXPRSTR_MONTHLY = "MONTHLY";
  public const string EDB_EXPRSTR_EVERY = "EVERY";
  public const string EDB_EXPRSTR_MINUTES = "MINUTES";
  public const string EDB_EXPRSTR_HOURS = "HOURS";
  public const string EDB_EXPRSTR_DAYS = "DAYS";
  public const string EDB_EXPRSTR_WEEKS = "WEEKS";
  /// <summary>
  /// There is no separate ordinal constant for the second position; EDB_EXPRSTR_SECOND, among the
  /// time units, has that spelling.
  /// </summary>
  public const string EDB_EXPRSTR_FIRST = "FIRST";
  public const string EDB_EXPRSTR_THIRD = "THIRD";
  public const string EDB_EXPRSTR_FOURTH = "FOURTH";
  public const string EDB_EXPRSTR_OF = "OF";
  public const string EDB_EXPRSTR_CATEGORY = "CATEGORY";
  public const string EDB_EXPRSTR_TERM = "TERM";
  /// <summary>
  /// WARNING and INFORMATION, with ERROR and LOG, are the words of 'LOG ERROR EVENT', 'LOG
  /// INFORMATION EVENT' and 'LOG WARNING EVENT' in EDB_SYNTAX_STATEMENT_KEYWORDS.
  /// </summary>
  public const string EDB_EXPRSTR_WARNING = "WARNING";
  public const string EDB_EXPRSTR_INFORMATION = "INFORMATION";
  /// <summary>
  /// Written as last index plus one, the element count of a zero-based array whose last index is
  /// 287, so 288. Typed ushort because 288 exceeds 255, the largest byte; the later counts fit in a
  /// byte. It is a separate constant from EDB_KEYWORDS.Length, so editing the array does not update
  /// it.
  /// </summary>
  public const ushort NUM_KEYWORDS = 287 + 1;

  /// <summary>
  /// A flat list of keyword texts by constant reference, so its entries follow any edit to those
  /// constants. It overlaps the arrays below: ALTER, SELECT and UPDATE are also in
  /// EDB_STATEMENT_KEYWORDS, and IF and CASE also in the control and function arrays. Function
  /// names such as ABS, type words such as INTEGER and the literals TRUE and NULL are not in it.
  /// </summary>
  public static readonly string[] EDB_KEYWORDS = new string[] {EDB_EXPRSTR_ABORT, EDB_EXPRSTR_ABSOLUTE, EDB_EXPRSTR_ACTION, EDB_EXPRSTR_ADD, EDB_EXPRSTR_ADDRESS, EDB_EXPRSTR_AFTER, EDB_EXPRSTR_ALL, EDB_EXPRSTR_ALTER, EDB_EXPRSTR_ALWAYS, EDB_EXPRSTR_AND, EDB_EXPRSTR_ANSI, EDB_EXPRSTR_ANY, EDB_EXPRSTR_ARRAY, EDB_EXPRSTR_AS, EDB_EXPRSTR_ASENSITIVE, EDB_EXPRSTR_AT, EDB_EXPRSTR_ATTRIBUTES, EDB_EXPRSTR_AUTO, EDB_EXPRSTR_BACKUP, EDB_EXPRSTR_BACKUPS, EDB_EXPRSTR_BEFORE, EDB_EXPRSTR_BEGIN, EDB_EXPRSTR_BETWEEN, EDB_EXPRSTR_BLOCK, EDB_EXPRSTR_BOTH, EDB_EXPRSTR_BUFFER, EDB_EXPRSTR_BY, EDB_EXPRSTR_CALL, EDB_EXPRSTR_CARDINALITY, EDB_EXPRSTR_CASCADE, EDB_EXPRSTR_CASE, EDB_EXPRSTR_CASE, EDB_EXPRSTR_CATALOG, EDB_EXPRSTR_CATEGORY, EDB_EXPRSTR_CHECK, EDB_EXPRSTR_CLOSE, EDB_EXPRSTR_CODE, EDB_EXPRSTR_COLLATE, EDB_EXPRSTR_COLUMN, EDB_EXPRSTR_COMMIT, EDB_EXPRSTR_COMPARE, EDB_EXPRSTR_COMPRESSION, EDB_EXPRSTR_COMPUTED, EDB_EXPRSTR_CONSTRAINT, EDB_EXPRSTR_CONSTRAINTS, EDB_EXPRSTR_CONTAIN, EDB_EXPRSTR_CONTAINS, EDB_EXPRSTR_CONTENTS, EDB_EXPRSTR_COPY, EDB_EXPRSTR_CREATE, EDB_EXPRSTR_CURSOR, EDB_EXPRSTR_CURSOR_SENSITIVITY, EDB_EXPRSTR_DAILY, EDB_EXPRSTR_DATA, EDB_EXPRSTR_DATABASE, EDB_EXPRSTR_DATE, EDB_EXPRSTR_DAYS, EDB_EXPRSTR_DECLARE, EDB_EXPRSTR_DEFAULT, EDB_EXPRSTR_DEFAULT, EDB_EXPRSTR_DEFAULTS, EDB_EXPRSTR_DELETE, EDB_EXPRSTR_DELIMITED, EDB_EXPRSTR_DELIMITER, EDB_EXPRSTR_DESC, EDB_EXPRSTR_DESCENDING, EDB_EXPRSTR_DESCRIPTION, EDB_EXPRSTR_DESCRIPTION, EDB_EXPRSTR_DISABLE, EDB_EXPRSTR_DISCONNECT, EDB_EXPRSTR_DISTINCT, EDB_EXPRSTR_DO, EDB_EXPRSTR_DOES, EDB_EXPRSTR_DROP, EDB_EXPRSTR_ENABLE, EDB_EXPRSTR_ENCODING, EDB_EXPRSTR_ELSE, EDB_EXPRSTR_ELSEIF, EDB_EXPRSTR_EMPTY, EDB_EXPRSTR_ENCRYPTED, EDB_EXPRSTR_ENCRYPTION, EDB_EXPRSTR_END, EDB_EXPRSTR_ERROR, EDB_EXPRSTR_ESCAPE, EDB_EXPRSTR_EVENT, EDB_EXPRSTR_EVERY, EDB_EXPRSTR_EXCEPT, EDB_EXPRSTR_EXCEPTION, EDB_EXPRSTR_EXCLUDE, EDB_EXPRSTR_EXCLUDING, EDB_EXPRSTR_EXECUTE, EDB_EXPRSTR_EXPORT, EDB_EXPRSTR_EXTERNAL, EDB_EXPRSTR_FETCH, EDB_EXPRSTR_FILE, EDB_EXPRSTR_FILES, EDB_EXPRSTR_FILTER, EDB_EXPRSTR_FINALLY, EDB_EXPRSTR_FIRST, EDB_EXPRSTR_FIRST, EDB_EXPRSTR_FLUSH, EDB_EXPRSTR_FOR, EDB_EXPRSTR_FOR, EDB_EXPRSTR_FOREIGN, EDB_EXPRSTR_FORMAT, EDB_EXPRSTR_FOURTH, EDB_EXPRSTR_FROM, EDB_EXPRSTR_FULL, EDB_EXPRSTR_FUNCTION, EDB_EXPRSTR_GENERATED, EDB_EXPRSTR_GENERATOR, EDB_EXPRSTR_GRANT, EDB_EXPRSTR_GROUP, EDB_EXPRSTR_HAVING, EDB_EXPRSTR_HEADERS, EDB_EXPRSTR_HOST, EDB_EXPRSTR_HOURLY, EDB_EXPRSTR_HOURS, EDB_EXPRSTR_IDENTITY, EDB_EXPRSTR_IF, EDB_EXPRSTR_IGNORE, EDB_EXPRSTR_IMMEDIATE, EDB_EXPRSTR_IMPORT, EDB_EXPRSTR_IN, EDB_EXPRSTR_INCLUDE, EDB_EXPRSTR_INCLUDING, EDB_EXPRSTR_INCREMENT, EDB_EXPRSTR_INDEX, EDB_EXPRSTR_INDEXED, EDB_EXPRSTR_INDEXES, EDB_EXPRSTR_INFORMATION, EDB_EXPRSTR_INNER, EDB_EXPRSTR_INOUT, EDB_EXPRSTR_INSENSITIVE, EDB_EXPRSTR_INSERT, EDB_EXPRSTR_INSTEAD, EDB_EXPRSTR_INTERSECT, EDB_EXPRSTR_INTO, EDB_EXPRSTR_IS, EDB_EXPRSTR_ITERATE, EDB_EXPRSTR_JOB, EDB_EXPRSTR_JOBS, EDB_EXPRSTR_JOIN, EDB_EXPRSTR_JOININDEXTHRESHHOLD, EDB_EXPRSTR_JOINOPTIMIZECOSTS, EDB_EXPRSTR_KEEP, EDB_EXPRSTR_KEY, EDB_EXPRSTR_LAST, EDB_EXPRSTR_LEADING, EDB_EXPRSTR_LEAVE, EDB_EXPRSTR_LEFT, EDB_EXPRSTR_LENGTH, EDB_EXPRSTR_LIKE, EDB_EXPRSTR_LIST, EDB_EXPRSTR_LITERAL, EDB_EXPRSTR_LOAD, EDB_EXPRSTR_LOCAL, EDB_EXPRSTR_LOCK, EDB_EXPRSTR_LOG, EDB_EXPRSTR_LOOP, EDB_EXPRSTR_MAINTAIN, EDB_EXPRSTR_MEMORY, EDB_EXPRSTR_MESSAGE, EDB_EXPRSTR_MIGRATE, EDB_EXPRSTR_MIGRATOR, EDB_EXPRSTR_MINUTES, EDB_EXPRSTR_MISSING, EDB_EXPRSTR_MODULE, EDB_EXPRSTR_MONTHLY, EDB_EXPRSTR_MOVE, EDB_EXPRSTR_NAME, EDB_EXPRSTR_NEXT, EDB_EXPRSTR_NO, EDB_EXPRSTR_NOJOINOPTIMIZE, EDB_EXPRSTR_NONE, EDB_EXPRSTR_NOT, EDB_EXPRSTR_NULLABLE, EDB_EXPRSTR_OF, EDB_EXPRSTR_ON, EDB_EXPRSTR_ONCE, EDB_EXPRSTR_ONLY, EDB_EXPRSTR_OPEN, EDB_EXPRSTR_OPTIMIZE, EDB_EXPRSTR_OPTION, EDB_EXPRSTR_OR, EDB_EXPRSTR_ORDER, EDB_EXPRSTR_ORDERED, EDB_EXPRSTR_OUT, EDB_EXPRSTR_OUTER, EDB_EXPRSTR_PAGE, EDB_EXPRSTR_PASSWORD, EDB_EXPRSTR_PATH, EDB_EXPRSTR_PM, EDB_EXPRSTR_PORT, EDB_EXPRSTR_PREPARE, EDB_EXPRSTR_PRIMARY, EDB_EXPRSTR_PRIOR, EDB_EXPRSTR_PRIVILEGES, EDB_EXPRSTR_PROCEDURE, EDB_EXPRSTR_PROGRESS, EDB_EXPRSTR_PUBLISH, EDB_EXPRSTR_PUBLISHED, EDB_EXPRSTR_QUOTE, EDB_EXPRSTR_RAISE, EDB_EXPRSTR_RANGE, EDB_EXPRSTR_READONLY, EDB_EXPRSTR_READWRITE, EDB_EXPRSTR_REDEFINE, EDB_EXPRSTR_REFERENCES, EDB_EXPRSTR_REFRESH, EDB_EXPRSTR_RELATIVE, EDB_EXPRSTR_REMOTE, EDB_EXPRSTR_REMOVE, EDB_EXPRSTR_RENAME, EDB_EXPRSTR_REPAIR, EDB_EXPRSTR_REPEAT, EDB_EXPRSTR_RESET, EDB_EXPRSTR_RESTART, EDB_EXPRSTR_RESTORE, EDB_EXPRSTR_RESTRICT, EDB_EXPRSTR_RETRY, EDB_EXPRSTR_RETURN, EDB_EXPRSTR_RETURNS, EDB_EXPRSTR_REVOKE, EDB_EXPRSTR_RIGHT, EDB_EXPRSTR_ROLE, EDB_EXPRSTR_ROLLBACK, EDB_EXPRSTR_ROW, EDB_EXPRSTR_ROWS, EDB_EXPRSTR_RUN, EDB_EXPRSTR_SAVE, EDB_EXPRSTR_SCRIPT, EDB_EXPRSTR_SELECT, EDB_EXPRSTR_SENSITIVE, EDB_EXPRSTR_SERVER, EDB_EXPRSTR_SERVICE, EDB_EXPRSTR_SESSION, EDB_EXPRSTR_SET, EDB_EXPRSTR_SIGNATURE, EDB_EXPRSTR_SIZE, EDB_EXPRSTR_START, EDB_EXPRSTR_STATEMENT, EDB_EXPRSTR_STATISTICS, EDB_EXPRSTR_STATUS, EDB_EXPRSTR_STORE, EDB_EXPRSTR_STRUCTURE, EDB_EXPRSTR_TABLE, EDB_EXPRSTR_TABLES, EDB_EXPRSTR_TEMPORARY, EDB_EXPRSTR_TERM, EDB_EXPRSTR_TEXT, EDB_EXPRSTR_THEN, EDB_EXPRSTR_THIRD, EDB_EXPRSTR_TIMEOUT, EDB_EXPRSTR_TO, EDB_EXPRSTR_TRAILING, EDB_EXPRSTR_TRANSACTION, EDB_EXPRSTR_TRIGGER, EDB_EXPRSTR_TRIGGERS, EDB_EXPRSTR_TYPE, EDB_EXPRSTR_UNENCRYPTED, EDB_EXPRSTR_UNICODE, EDB_EXPRSTR_UNION, EDB_EXPRSTR_UNIQUE, EDB_EXPRSTR_UNPREPARE, EDB_EXPRSTR_UNPUBLISH, EDB_EXPRSTR_UNTIL, EDB_EXPRSTR_UPDATE, EDB_EXPRSTR_UPDATES, EDB_EXPRSTR_USE, EDB_EXPRSTR_USER, EDB_EXPRSTR_USING, EDB_EXPRSTR_UTC, EDB_EXPRSTR_VALUES, EDB_EXPRSTR_VERIFY, EDB_EXPRSTR_VERSION, EDB_EXPRSTR_VIEW, EDB_EXPRSTR_WARNING, EDB_EXPRSTR_WEEKLY, EDB_EXPRSTR_WEEKS, EDB_EXPRSTR_WHEN, EDB_EXPRSTR_WHERE, EDB_EXPRSTR_WHILE, EDB_EXPRSTR_WITH, EDB_EXPRSTR_WITHOUT, EDB_EXPRSTR_WORD, EDB_EXPRSTR_WORK, EDB_EXPRSTR_XML};

  /// <summary>
  /// 31 + 1 = 32, equal to the 32 entries of EDB_STATEMENT_KEYWORDS counted one by one.
  /// </summary>
  public const byte NUM_STATEMENT_KEYWORDS = 31 + 1;

  /// <summary>
  /// Holds the first word of each phrase in EDB_SYNTAX_STATEMENT_KEYWORDS except LOG, plus TABLE,
  /// which opens none of those phrases.
  /// </summary>
  public static readonly string[] EDB_STATEMENT_KEYWORDS = new string[] {EDB_EXPRSTR_ALTER, EDB_EXPRSTR_BACKUP, EDB_EXPRSTR_COMPARE, EDB_EXPRSTR_COPY, EDB_EXPRSTR_CREATE, EDB_EXPRSTR_DELETE, EDB_EXPRSTR_DISABLE, EDB_EXPRSTR_DISCONNECT, EDB_EXPRSTR_DROP, EDB_EXPRSTR_EMPTY, EDB_EXPRSTR_ENABLE, EDB_EXPRSTR_EXPORT, EDB_EXPRSTR_GRANT, EDB_EXPRSTR_IMPORT, EDB_EXPRSTR_INSERT, EDB_EXPRSTR_LOAD, EDB_EXPRSTR_MIGRATE, EDB_EXPRSTR_OPTIMIZE, EDB_EXPRSTR_PUBLISH, EDB_EXPRSTR_REMOVE, EDB_EXPRSTR_RENAME, EDB_EXPRSTR_REPAIR, EDB_EXPRSTR_RESET, EDB_EXPRSTR_RESTORE, EDB_EXPRSTR_REVOKE, EDB_EXPRSTR_SAVE, EDB_EXPRSTR_SELECT, EDB_EXPRSTR_SET, EDB_EXPRSTR_TABLE, EDB_EXPRSTR_UNPUBLISH, EDB_EXPRSTR_UPDATE, EDB_EXPRSTR_VERIFY};

  /// <summary>
  /// 67 + 1 = 68, equal to the number of entries in EDB_SYNTAX_STATEMENT_KEYWORDS.
  /// </summary>
  public const byte NUM_SYNTAX_STATEMENT_KEYWORDS = 67 + 1;

  /// <summary>
  /// Statement forms as whole phrases with single spaces between words, so matching them means
  /// comparing word sequences rather than single tokens. Eight entries are bare verbs taken from
  /// constants (CREATE, DELETE, GRANT, INSERT, RENAME, REVOKE, SELECT, UPDATE). Some phrases are
  /// prefixes of longer operation texts: 'ALTER TEXT' and 'DROP WORD' begin
  /// EDB_OPSTR_ALTERTEXTFILTER and EDB_OPSTR_DROPWORDGEN.
  /// </summary>
  public static readonly string[] EDB_SYNTAX_STATEMENT_KEYWORDS = new string[] {"ALTER DATABASE", "ALTER FUNCTION", "ALTER INDEX", "ALTER JOB", "ALTER MIGRATOR", "ALTER MODULE", "ALTER PROCEDURE", "ALTER ROLE", "ALTER STORE", "ALTER TABLE", "ALTER TEXT", "ALTER TRIGGER", "ALTER USER", "ALTER VIEW", "ALTER WORD", "BACKUP DATABASE", "COMPARE DATABASE", "COPY FILE", EDB_EXPRSTR_CREATE, EDB_EXPRSTR_DELETE, "DISABLE JOB", "DISABLE TRIGGER", "DISCONNECT SERVER SESSION", "DROP DATABASE", "DROP FUNCTION", "DROP INDEX", "DROP JOB", "DROP MIGRATOR", "DROP MODULE", "DROP PROCEDURE", "DROP ROLE", "DROP STORE", "DROP TABLE", "DROP TEXT", "DROP TRIGGER", "DROP USER", "DROP VIEW", "DROP WORD", "EMPTY TABLE", "ENABLE JOB", "ENABLE TRIGGER", "EXPORT TABLE", EDB_EXPRSTR_GRANT, "IMPORT TABLE", EDB_EXPRSTR_INSERT, "LOAD UPDATES", "LOG ERROR EVENT", "LOG INFORMATION EVENT", "LOG WARNING EVENT", "MIGRATE DATABASE", "OPTIMIZE TABLE", "PUBLISH DATABASE", "REMOVE SERVER SESSION", EDB_EXPRSTR_RENAME, "REPAIR TABLE", "RESET JOB", "RESET SERVER SESSION STATISTICS", "RESTORE DATABASE", EDB_EXPRSTR_REVOKE, "SAVE UPDATES", EDB_EXPRSTR_SELECT, "SET BACKUPS STORE", "SET FILES STORE", "SET INFORMATION STORE", "SET UPDATES STORE", "UNPUBLISH DATABASE", EDB_EXPRSTR_UPDATE, "VERIFY TABLE"};

  /// <summary>
  /// 27 + 1 = 28, the entry count of EDB_CONTROL_KEYWORDS.
  /// </summary>
  public const byte NUM_CONTROL_KEYWORDS = 27 + 1;

  /// <summary>
  /// Control-flow and procedural words. DELETE, INSERT and UPDATE are also in the statement array,
  /// and CASE, IF and REPEAT also in EDB_FUNCTION_KEYWORDS, so membership in one array does not
  /// rule out another.
  /// </summary>
  public static readonly string[] EDB_CONTROL_KEYWORDS = new string[] {EDB_EXPRSTR_ABORT, EDB_EXPRSTR_CALL, EDB_EXPRSTR_CASE, EDB_EXPRSTR_CLOSE, EDB_EXPRSTR_COMMIT, EDB_EXPRSTR_DECLARE, EDB_EXPRSTR_DELETE, EDB_EXPRSTR_EXECUTE, EDB_EXPRSTR_FETCH, EDB_EXPRSTR_IF, EDB_EXPRSTR_INSERT, EDB_EXPRSTR_ITERATE, EDB_EXPRSTR_LEAVE, EDB_EXPRSTR_LOG, EDB_EXPRSTR_LOOP, EDB_EXPRSTR_OPEN, EDB_EXPRSTR_PREPARE, EDB_EXPRSTR_RAISE, EDB_EXPRSTR_REFRESH, EDB_EXPRSTR_REPEAT, EDB_EXPRSTR_RETRY, EDB_EXPRSTR_ROLLBACK, EDB_EXPRSTR_SET, EDB_EXPRSTR_START, EDB_EXPRSTR_UNPREPARE, EDB_EXPRSTR_UPDATE, EDB_EXPRSTR_USE, EDB_EXPRSTR_WHILE};

  /// <summary>
  /// 87 + 1 = 88, the entry count of EDB_FUNCTION_KEYWORDS.
  /// </summary>
  public const byte NUM_FUNCTION_KEYWORDS = 87 + 1;

  /// <summary>
  /// Besides math, string and aggregate names it holds names such as BOF, EOF, ROWCOUNT,
  /// ROWSAFFECTED, ERRORCODE and ERRORMSG, plus LEFT, RIGHT and SENSITIVE, which are also in
  /// EDB_KEYWORDS.
  /// </summary>
  public static readonly string[] EDB_FUNCTION_KEYWORDS = new string[] {EDB_EXPRSTR_ABORTED, EDB_EXPRSTR_ABS, EDB_EXPRSTR_ACOS, EDB_EXPRSTR_ALLTRIM, EDB_EXPRSTR_ASIN, EDB_EXPRSTR_ATAN, EDB_EXPRSTR_ATAN2, EDB_EXPRSTR_AVG, EDB_EXPRSTR_BOF, EDB_EXPRSTR_CARDINALITY, EDB_EXPRSTR_CASE, EDB_EXPRSTR_CAST, EDB_EXPRSTR_CEIL, EDB_EXPRSTR_CEILING, EDB_EXPRSTR_CHARACTERLENGTH, EDB_EXPRSTR_CHARLENGTH, EDB_EXPRSTR_COALESCE, EDB_EXPRSTR_COLUMNCOUNT, EDB_EXPRSTR_COLUMNNAME, EDB_EXPRSTR_CONCAT, EDB_EXPRSTR_COS, EDB_EXPRSTR_COT, EDB_EXPRSTR_COUNT, EDB_EXPRSTR_CURCOMPUTER, EDB_EXPRSTR_CURDATABASE, EDB_EXPRSTR_CURDATE, EDB_EXPRSTR_CURGUID, EDB_EXPRSTR_CURTIME, EDB_EXPRSTR_CURTIMESTAMP, EDB_EXPRSTR_CURUSER, EDB_EXPRSTR_CURVERSION, EDB_EXPRSTR_DEGREES, EDB_EXPRSTR_EOF, EDB_EXPRSTR_ERRORCODE, EDB_EXPRSTR_ERRORMSG, EDB_EXPRSTR_EXISTS, EDB_EXPRSTR_EXP, EDB_EXPRSTR_EXTRACT, EDB_EXPRSTR_FLOOR, EDB_EXPRSTR_IF, EDB_EXPRSTR_IFNULL, EDB_EXPRSTR_INTRANSACTION, EDB_EXPRSTR_LASTIDENTITY, EDB_EXPRSTR_LCASE, EDB_EXPRSTR_LEFT, EDB_EXPRSTR_LENGTH, EDB_EXPRSTR_LIST, EDB_EXPRSTR_LN, EDB_EXPRSTR_LOADINGUPDATES, EDB_EXPRSTR_LOG, EDB_EXPRSTR_LOG10, EDB_EXPRSTR_LOWER, EDB_EXPRSTR_LTRIM, EDB_EXPRSTR_MAX, EDB_EXPRSTR_MIN, EDB_EXPRSTR_NULLIF, EDB_EXPRSTR_OCCURS, EDB_EXPRSTR_OPERATION, EDB_EXPRSTR_PI, EDB_EXPRSTR_POS, EDB_EXPRSTR_POSITION, EDB_EXPRSTR_POWER, EDB_EXPRSTR_QUOTEDSTR, EDB_EXPRSTR_RADIANS, EDB_EXPRSTR_RAND, EDB_EXPRSTR_REPEAT, EDB_EXPRSTR_REPLACE, EDB_EXPRSTR_RIGHT, EDB_EXPRSTR_ROUND, EDB_EXPRSTR_ROWCOUNT, EDB_EXPRSTR_ROWSAFFECTED, EDB_EXPRSTR_RTRIM, EDB_EXPRSTR_RUNSUM, EDB_EXPRSTR_SENSITIVE, EDB_EXPRSTR_SIGN, EDB_EXPRSTR_SIN, EDB_EXPRSTR_SQRT, EDB_EXPRSTR_STDDEV, EDB_EXPRSTR_STMTRESULT, EDB_EXPRSTR_SUBSTR, EDB_EXPRSTR_SUBSTRING, EDB_EXPRSTR_SUM, EDB_EXPRSTR_TAN, EDB_EXPRSTR_TRIM, EDB_EXPRSTR_TRUNC, EDB_EXPRSTR_TRUNCATE, EDB_EXPRSTR_UCASE, EDB_EXPRSTR_UPPER};

  /// <summary>
  /// 34 + 1 = 35, the entry count of EDB_DATATYPE_KEYWORDS.
  /// </summary>
  public const byte NUM_DATATYPE_KEYWORDS = 34 + 1;

  /// <summary>
  /// Type words, including unit words (YEAR, MONTH, WEEK, DAY, HOUR, MINUTE, SECOND, MSECOND) and
  /// the parts of multi-word types; DATE is in both this array and EDB_KEYWORDS.
  /// </summary>
  public static readonly string[] EDB_DATATYPE_KEYWORDS = new string[] {EDB_EXPRSTR_BIGINT, EDB_EXPRSTR_BINARY, EDB_EXPRSTR_BLOB, EDB_EXPRSTR_BOOL, EDB_EXPRSTR_BOOLEAN, EDB_EXPRSTR_BYTE, EDB_EXPRSTR_CHAR, EDB_EXPRSTR_CHARACTER, EDB_EXPRSTR_CLOB, EDB_EXPRSTR_DATE, EDB_EXPRSTR_DAY, EDB_EXPRSTR_DECIMAL, EDB_EXPRSTR_DOUBLE, EDB_EXPRSTR_FLOAT, EDB_EXPRSTR_GUID, EDB_EXPRSTR_HOUR, EDB_EXPRSTR_INT, EDB_EXPRSTR_INTEGER, EDB_EXPRSTR_INTERVAL, EDB_EXPRSTR_LARGE, EDB_EXPRSTR_MINUTE, EDB_EXPRSTR_MONTH, EDB_EXPRSTR_MSECOND, EDB_EXPRSTR_NUMERIC, EDB_EXPRSTR_OBJECT, EDB_EXPRSTR_PRECISION, EDB_EXPRSTR_SECOND, EDB_EXPRSTR_SMALLINT, EDB_EXPRSTR_TIME, EDB_EXPRSTR_TIMESTAMP, EDB_EXPRSTR_VARBYTE, EDB_EXPRSTR_VARCHAR, EDB_EXPRSTR_VARYING, EDB_EXPRSTR_WEEK, EDB_EXPRSTR_YEAR};

  /// <summary>
  /// 2 + 1 = 3 entries.
  /// </summary>
  public const byte NUM_CONSTANT_KEYWORDS = 2 + 1;

  /// <summary>
  /// The literal constants FALSE, NULL and TRUE. NULL appears in no other keyword array
  /// (EDB_KEYWORDS holds only NULLABLE), so only this array matches that word.
  /// </summary>
  public static readonly string[] EDB_CONSTANT_KEYWORDS = new string[] {EDB_EXPRSTR_FALSE, EDB_EXPRSTR_NULL, EDB_EXPRSTR_TRUE};

  #region "Expected Strings"
  /// <summary>
  /// Phrases naming what was looked for; they fit the first slot of EDB_ERRSTR_COMPILE_EXPECTED and
  /// the slot of EDB_ERRSTR_COMPILE_MISSING, as in 'Missing column name'. Being lower case, they
  /// read correctly mid-sentence.
  /// </summary>
  public const string EDB_EXPECTSTR_ENDOFEXPR = "end of expression";
  public const string EDB_EXPECTSTR_DATABASE = "database name";
  public const string EDB_EXPECTSTR_STORE = "store name";
  public const string EDB_EXPECTSTR_FILE = "file name";
  public const string EDB_EXPECTSTR_UPDATES = "updates name";
  public const string EDB_EXPECTSTR_BACKUP = "backup name";
  public const string EDB_EXPECTSTR_TEXTFILTER = "text filter name";
  public const string EDB_EXPECTSTR_WORDGEN = "word generator name";
  public const string EDB_EXPECTSTR_MIGRATOR = "migrator name";
  public const string EDB_EXPECTSTR_MODULE = "module name";
  public const string EDB_EXPECTSTR_JOB = "job name";
  public const string EDB_EXPECTSTR_COLLATION = "collation name";
  public const string EDB_EXPECTSTR_USER = "user name";
  public const string EDB_EXPECTSTR_ROLE = "role name";
  public const string EDB_EXPECTSTR_AUTHORIZATION = "user or role name";
  public const string EDB_EXPECTSTR_TABLE = "table name";
  public const string EDB_EXPECTSTR_TABLECORRELATION = "table or query correlation name";
  public const string EDB_EXPECTSTR_DATATYPE = "data type";
  public const string EDB_EXPECTSTR_NUMBER = "numeric constant";
  public const string EDB_EXPECTSTR_CHAR = "character constant";
  public const string EDB_EXPECTSTR_DATE = "date constant";
  public const string EDB_EXPECTSTR_TIME = "time constant";
  public const string EDB_EXPECTSTR_TIMESTAMP = "timestamp constant";
  public const string EDB_EXPECTSTR_INTERVAL = "interval constant";
  public const string EDB_EXPECTSTR_COLUMN = "column name";
  public const string EDB_EXPECTSTR_COLUMNCORRELATION = "column correlation name";
  public const string EDB_EXPECTSTR_COLUMNEXPR = "column expression";
  public const string EDB_EXPECTSTR_CONSTRAINT = "constraint name";
  public const string EDB_EXPECTSTR_EXPR = "expression";
  /// <summary>
  /// A joiner rather than a thing expected: placed between two other phrases it yields 'table name
  /// or view name'.
  /// </summary>
  public const string EDB_EXPECTSTR_SEPARATOR = "or";
  public const string EDB_EXPECTSTR_VIEW = "view name";
  public const string EDB_EXPECTSTR_INDEX = "index name";
  public const string EDB_EXPECTSTR_TRIGGER = "trigger name";
  public const string EDB_EXPECTSTR_CURSOR = "cursor name";
  public const string EDB_EXPECTSTR_PARAMETER = "parameter name";
  public const string EDB_EXPECTSTR_PROCEDURE = "procedure name";
  public const string EDB_EXPECTSTR_FUNCTION = "function name";
  public const string EDB_EXPECTSTR_LABEL = "label name";
  public const string EDB_EXPECTSTR_VARIABLE = "variable name";
  public const string EDB_EXPECTSTR_STATEMENT = "statement name";
  public const string EDB_EXPECTSTR_ROWVALUE = "row value";
  #endregion

  #region "Correlate Result Column Strings"
  /// <summary>
  /// Default headings for result columns. EXPR, ALL and PARAM are whole words; the aggregate
  /// entries end in 'of', so a column or expression name follows them, as in 'SUM of Amount'.
  /// </summary>
  public const string EDB_CORRELATESTR_EXPR = "Expression";
  public const string EDB_CORRELATESTR_SUM = "SUM of";
  public const string EDB_CORRELATESTR_SUMSQUARE = "SUM SQUARES of";
  public const string EDB_CORRELATESTR_RUNSUM = "RUNSUM of";
  public const string EDB_CORRELATESTR_MIN = "MIN of";
  public const string EDB_CORRELATESTR_MAX = "MAX of";
  public const string EDB_CORRELATESTR_AVG = "AVG of";
  public const string EDB_CORRELATESTR_STDDEV = "STDDEV of";
  public const string EDB_CORRELATESTR_COUNT = "COUNT of";
  public const string EDB_CORRELATESTR_LIST = "LIST of";
  public const string EDB_CORRELATESTR_ALL = "ALL";
  public const string EDB_CORRELATESTR_PARAM = "Parameter";
  #endregion

  #region "Buffer Type Strings"
  /// <summary>
  /// Buffer kinds for the single slot of the CORRUPT_ texts and for the pluralising '%ss' slots,
  /// where 'index page' becomes 'index pages'.
  /// </summary>
  public const string EDB_BUFFERSTR_ROW = "row";
  public const string EDB_BUFFERSTR_PAGE = "index page";
  public const string EDB_BUFFERSTR_BLOCK = "BLOB block";
  public const string EDB_BUFFERSTR_PUBLISHBLOCK = "published updates log block";
  #endregion

  #region "Operation Strings"
  /// <summary>
  /// Operation texts in SQL-like form. Most take one slot, the object name; RENAME forms take old
  /// then new name, and index and trigger forms take the object name then the table.
  /// </summary>
  public const string EDB_OPSTR_CHANGEENGINE = "MODIFY ENGINE";
  public const string EDB_OPSTR_CHANGESESSION = "MODIFY SESSION";
  public const string EDB_OPSTR_OPENDB = "OPEN DATABASE %s";
  public const string EDB_OPSTR_CLOSEDB = "CLOSE DATABASE %s";
  public const string EDB_OPSTR_CREATEDB = "CREATE DATABASE %s";
  public const string EDB_OPSTR_ALTERDB = "ALTER DATABASE %s";
  public const string EDB_OPSTR_DROPDB = "DROP DATABASE %s";
  /// <summary>
  /// Two slots: current name, then new name, as in 'RENAME DATABASE Sales TO Sales2'.
  /// </summary>
  public const string EDB_OPSTR_RENAMEDB = "RENAME DATABASE %s TO %s";
  public const string EDB_OPSTR_BACKUPDB = "BACKUP DATABASE %s";
  public const string EDB_OPSTR_RESTOREDB = "RESTORE DATABASE %s";
  /// <summary>
  /// Two slots: the database being compared, then the one it is compared to.
  /// </summary>
  public const string EDB_OPSTR_COMPAREDB = "COMPARE DATABASE %s TO %s";
  public const string EDB_OPSTR_PUBLISHDB = "PUBLISH DATABASE %s";
  public const string EDB_OPSTR_UNPUBLISHDB = "UNPUBLISH DATABASE %s";
  public const string EDB_OPSTR_OPENSTORE = "OPEN STORE %s";
  public const string EDB_OPSTR_CLOSESTORE = "CLOSE STORE %s";
  public const string EDB_OPSTR_CREATESTORE = "CREATE STORE %s";
  public const string EDB_OPSTR_ALTERSTORE = "ALTER STORE %s";
  public const string EDB_OPSTR_DROPSTORE = "DROP STORE %s";
  public const string EDB_OPSTR_RENAMESTORE = "RENAME STORE %s TO %s";
  public const string EDB_OPSTR_COPYFILE = "COPY FILE %s TO %s";
  /// <summary>
  /// Three slots: file name, store name, new file name, in that order: 'RENAME FILE a.dat IN STORE
  /// Backups TO b.dat'.
  /// </summary>
  public const string EDB_OPSTR_RENAMEFILE = "RENAME FILE %s IN STORE %s TO %s";
  public const string EDB_OPSTR_DELETEFILE = "DELETE FILE %s";
  public const string EDB_OPSTR_SAVEDBUPDATES = "SAVE UPDATES TO DATABASE %s";
  public const string EDB_OPSTR_LOADDBUPDATES = "LOAD UPDATES FOR DATABASE %s";
  public const string EDB_OPSTR_CREATEUSER = "CREATE USER %s";
  public const string EDB_OPSTR_ALTERUSER = "ALTER USER %s";
  public const string EDB_OPSTR_DROPUSER = "DROP USER %s";
  public const string EDB_OPSTR_RENAMEUSER = "RENAME USER %s TO %s";
  public const string EDB_OPSTR_CREATEROLE = "CREATE ROLE %s";
  public const string EDB_OPSTR_ALTERROLE = "ALTER ROLE %s";
  public const string EDB_OPSTR_DROPROLE = "DROP ROLE %s";
  public const string EDB_OPSTR_RENAMEROLE = "RENAME ROLE %s TO %s";
  /// <summary>
  /// GRANTROLE and REVOKEROLE take the role then the grantee; the privilege forms below take three
  /// slots, privilege, object and grantee, with TO for grant and FROM for revoke.
  /// </summary>
  public const string EDB_OPSTR_GRANTROLE = "GRANT %s TO %s";
  public const string EDB_OPSTR_REVOKEROLE = "REVOKE %s FROM %s";
  public const string EDB_OPSTR_GRANTPRIVILEGE = "GRANT %s ON %s TO %s";
  public const string EDB_OPSTR_REVOKEPRIVILEGE = "REVOKE %s ON %s FROM %s";
  public const string EDB_OPSTR_CREATEJOB = "CREATE JOB %s";
  public const string EDB_OPSTR_ALTERJOB = "ALTER JOB %s";
  public const string EDB_OPSTR_DROPJOB = "DROP JOB %s";
  public const string EDB_OPSTR_RENAMEJOB = "RENAME JOB %s TO %s";
  public const string EDB_OPSTR_ENABLEJOB = "ENABLE JOB %s";
  /// <summary>
  /// ENABLE JOBS and DISABLE JOBS have no slot, unlike the single-job forms beside them.
  /// </summary>
  public const string EDB_OPSTR_ENABLEJOBS = "ENABLE JOBS";
  public const string EDB_OPSTR_DISABLEJOB = "DISABLE JOB %s";
  public const string EDB_OPSTR_DISABLEJOBS = "DISABLE JOBS";
  public const string EDB_OPSTR_RESETJOB = "RESET JOB %s";
  public const string EDB_OPSTR_PREPAREJOB = "PREPARE JOB %s";
  public const string EDB_OPSTR_EXECUTEJOB = "EXECUTE JOB %s";
  public const string EDB_OPSTR_CREATEMODULE = "CREATE MODULE %s";
  public const string EDB_OPSTR_ALTERMODULE = "ALTER MODULE %s";
  public const string EDB_OPSTR_DROPMODULE = "DROP MODULE %s";
  public const string EDB_OPSTR_RENAMEMODULE = "RENAME MODULE %s TO %s";
  public const string EDB_OPSTR_CREATETEXTFILTER = "CREATE TEXT FILTER %s";
  public const string EDB_OPSTR_ALTERTEXTFILTER = "ALTER TEXT FILTER %s";
  public const string EDB_OPSTR_DROPTEXTFILTER = "DROP TEXT FILTER %s";
  public const string EDB_OPSTR_RENAMETEXTFILTER = "RENAME TEXT FILTER %s TO %s";
  public const string EDB_OPSTR_CREATEWORDGEN = "CREATE WORD GENERATOR %s";
  public const string EDB_OPSTR_ALTERWORDGEN = "ALTER WORD GENERATOR %s";
  public const string EDB_OPSTR_DROPWORDGEN = "DROP WORD GENERATOR %s";
  public const string EDB_OPSTR_RENAMEWORDGEN = "RENAME WORD GENERATOR %s TO %s";
  public const string EDB_OPSTR_CREATEMIGRATOR = "CREATE MIGRATOR %s";
  public const string EDB_OPSTR_ALTERMIGRATOR = "ALTER MIGRATOR %s";
  public const string EDB_OPSTR_DROPMIGRATOR = "DROP MIGRATOR %s";
  public const string EDB_OPSTR_RENAMEMIGRATOR = "RENAME MIGRATOR %s TO %s";
  public const string EDB_OPSTR_OPENTABLE = "OPEN TABLE %s";
  public const string EDB_OPSTR_PREPARESTMT = "PREPARE STATEMENT %s";
  public const string EDB_OPSTR_PREPAREPROCEDURE = "PREPARE PROCEDURE %s";
  public const string EDB_OPSTR_PREPARESCRIPT = "PREPARE SCRIPT %s";
  public const string EDB_OPSTR_CREATETABLE = "CREATE TABLE %s";
  public const string EDB_OPSTR_CREATETEMPTABLE = "CREATE TEMPORARY TABLE %s";
  public const string EDB_OPSTR_ALTERTABLE = "ALTER TABLE %s";
  public const string EDB_OPSTR_DROPTABLE = "DROP TABLE %s";
  public const string EDB_OPSTR_RENAMETABLE = "RENAME TABLE %s TO %s";
  public const string EDB_OPSTR_EMPTYTABLE = "EMPTY TABLE %s";
  public const string EDB_OPSTR_REPAIRTABLE = "REPAIR TABLE %s";
  public const string EDB_OPSTR_VERIFYTABLE = "VERIFY TABLE %s";
  public const string EDB_OPSTR_OPTIMIZETABLE = "OPTIMIZE TABLE %s";
  public const string EDB_OPSTR_IMPORTTABLE = "IMPORT TABLE %s";
  public const string EDB_OPSTR_EXPORTTABLE = "EXPORT TABLE %s";
  public const string EDB_OPSTR_CREATEVIEW = "CREATE VIEW %s";
  public const string EDB_OPSTR_ALTERVIEW = "ALTER VIEW %s";
  public const string EDB_OPSTR_DROPVIEW = "DROP VIEW %s";
  public const string EDB_OPSTR_RENAMEVIEW = "RENAME VIEW %s TO %s";
  /// <summary>
  /// Index and trigger texts take the object name first and the table second; CREATE, ALTER and
  /// RENAME use ON while DROP uses FROM, and RENAME adds the new name as a third slot.
  /// </summary>
  public const string EDB_OPSTR_CREATEINDEX = "CREATE INDEX %s ON %s";
  public const string EDB_OPSTR_ALTERINDEX = "ALTER INDEX %s ON %s";
  public const string EDB_OPSTR_DROPINDEX = "DROP INDEX %s FROM %s";
  public const string EDB_OPSTR_RENAMEINDEX = "RENAME INDEX %s ON %s TO %s";
  public const string EDB_OPSTR_CREATETRIGGER = "CREATE TRIGGER %s ON %s";
  public const string EDB_OPSTR_ALTERTRIGGER = "ALTER TRIGGER %s ON %s";
  public const string EDB_OPSTR_DROPTRIGGER = "DROP TRIGGER %s FROM %s";
  public const string EDB_OPSTR_RENAMETRIGGER = "RENAME TRIGGER %s ON %s TO %s";
  public const string EDB_OPSTR_ENABLETRIGGER = "ENABLE TRIGGER %s ON %s";
  /// <summary>
  /// ENABLE TRIGGERS and DISABLE TRIGGERS take only the table.
  /// </summary>
  public const string EDB_OPSTR_ENABLETRIGGERS = "ENABLE TRIGGERS ON %s";
  public const string EDB_OPSTR_DISABLETRIGGER = "DISABLE TRIGGER %s ON %s";
  public const string EDB_OPSTR_DISABLETRIGGERS = "DISABLE TRIGGERS ON %s";
  public const string EDB_OPSTR_CREATEFUNCTION = "CREATE FUNCTION %s";
  public const string EDB_OPSTR_ALTERFUNCTION = "ALTER FUNCTION %s";
  public const string EDB_OPSTR_DROPFUNCTION = "DROP FUNCTION %s";
  public const string EDB_OPSTR_RENAMEFUNCTION = "RENAME FUNCTION %s TO %s";
  public const string EDB_OPSTR_CREATEPROCEDURE = "CREATE PROCEDURE %s";
  public const string EDB_OPSTR_ALTERPROCEDURE = "ALTER PROCEDURE %s";
  public const string EDB_OPSTR_DROPPROCEDURE = "DROP PROCEDURE %s";
  public const string EDB_OPSTR_RENAMEPROCEDURE = "RENAME PROCEDURE %s TO %s";
  /// <summary>
  /// Transaction texts take one slot, the object the transaction is on.
  /// </summary>
  public const string EDB_OPSTR_STARTTRANS = "START TRANSACTION ON %s";
  public const string EDB_OPSTR_COMMIT = "COMMIT ON %s";
  public const string EDB_OPSTR_ROLLBACK = "ROLLBACK ON %s";
  /// <summary>
  /// INSERT, UPDATE, DELETE and LOAD have no slots; they are bare operation names.
  /// </summary>
  public const string EDB_OPSTR_INSERT = "INSERT";
  public const string EDB_OPSTR_UPDATE = "UPDATE";
  public const string EDB_OPSTR_DELETE = "DELETE";
  public const string EDB_OPSTR_LOAD = "LOAD";
  /// <summary>
  /// One slot, the migration source.
  /// </summary>
  public const string EDB_OPSTR_MIGRATEDB = "MIGRATE FROM %s";
  /// <summary>
  /// No slot; a fixed operation label for constraint checks.
  /// </summary>
  public const string EDB_OPSTR_CONSTRAINT = "CHECK CONSTRAINT";
  #endregion

  #region "Dependency Error Strings"
  /// <summary>
  /// Past participles for the third slot of EDB_ERRSTR_DEPENDENCY and the fifth slot of its _PARENT
  /// forms.
  /// </summary>
  public const string EDB_DEPENDSTR_ALTER = "altered";
  public const string EDB_DEPENDSTR_RENAME = "renamed";
  public const string EDB_DEPENDSTR_DROP = "dropped";
  #endregion

  #region "Privilege Strings"
  /// <summary>
  /// Privilege names in title case; EDB_EXPRSTR_SELECT, _MAINTAIN, _BACKUP and the others spell the
  /// same words in upper case.
  /// </summary>
  public const string EDB_PRIVSTR_SELECT = "Select";
  public const string EDB_PRIVSTR_INSERT = "Insert";
  public const string EDB_PRIVSTR_UPDATE = "Update";
  public const string EDB_PRIVSTR_DELETE = "Delete";
  public const string EDB_PRIVSTR_CREATE = "Create";
  public const string EDB_PRIVSTR_ALTER = "Alter";
  public const string EDB_PRIVSTR_DROP = "Drop";
  public const string EDB_PRIVSTR_MAINTAIN = "Maintain";
  public const string EDB_PRIVSTR_BACKUP = "Backup";
  public const string EDB_PRIVSTR_RESTORE = "Restore";
  public const string EDB_PRIVSTR_EXECUTE = "Execute";
  public const string EDB_PRIVSTR_ALL = "All";
  #endregion

  #region "XML Tags"
  /// <summary>
  /// Element names whose four kinds match the tag kinds named by the IMPORT…TAG errors above.
  /// </summary>
  public const string EDB_XMLTAG_TABLE = "table";
  public const string EDB_XMLTAG_COLUMNS = "columns";
  public const string EDB_XMLTAG_COLUMN = "column";
  public const string EDB_XMLTAG_ROW = "row";
  #endregion

  #region "Month and Day Name Strings"
  /// <summary>
  /// Day names run Monday to Sunday; each short form is the first three letters of its long form.
  /// </summary>
  public const string EDB_DAYSHORTSTR_MON = "Mon";
  public const string EDB_DAYSHORTSTR_TUE = "Tue";
  public const string EDB_DAYSHORTSTR_WED = "Wed";
  public const string EDB_DAYSHORTSTR_THU = "Thu";
  public const string EDB_DAYSHORTSTR_FRI = "Fri";
  public const string EDB_DAYSHORTSTR_SAT = "Sat";
  public const string EDB_DAYSHORTSTR_SUN = "Sun";
  public const string EDB_DAYLONGSTR_MON = "Monday";
  public const string EDB_DAYLONGSTR_TUE = "Tuesday";
  public const string EDB_DAYLONGSTR_WED = "Wednesday";
  public const string EDB_DAYLONGSTR_THU = "Thursday";
  public const string EDB_DAYLONGSTR_FRI = "Friday";
  public const string EDB_DAYLONGSTR_SAT = "Saturday";
  public const string EDB_DAYLONGSTR_SUN = "Sunday";
  /// <summary>
  /// Short month names are the first three letters of the long names, so 'May' is identical in both
  /// forms.
  /// </summary>
  public const string EDB_MONTHSHORTSTR_JAN = "Jan";
  public const string EDB_MONTHSHORTSTR_FEB = "Feb";
  public const string EDB_MONTHSHORTSTR_MAR = "Mar";
  public const string EDB_MONTHSHORTSTR_APR = "Apr";
  public const string EDB_MONTHSHORTSTR_MAY = "May";
  public const string EDB_MONTHSHORTSTR_JUN = "Jun";
  public const string EDB_MONTHSHORTSTR_JUL = "Jul";
  public const string EDB_MONTHSHORTSTR_AUG = "Aug";
  public const string EDB_MONTHSHORTSTR_SEP = "Sep";
  public const string EDB_MONTHSHORTSTR_OCT = "Oct";
  public const string EDB_MONTHSHORTSTR_NOV = "Nov";
  public const string EDB_MONTHSHORTSTR_DEC = "Dec";
  public const string EDB_MONTHLONGSTR_JAN = "January";
  public const string EDB_MONTHLONGSTR_FEB = "February";
  public const string EDB_MONTHLONGSTR_MAR = "March";
  public const string EDB_MONTHLONGSTR_APR = "April";
  public const string EDB_MONTHLONGSTR_MAY = "May";
  public const string EDB_MONTHLONGSTR_JUN = "June";
  public const string EDB_MONTHLONGSTR_JUL = "July";
  public const string EDB_MONTHLONGSTR_AUG = "August";
  public const string EDB_MONTHLONGSTR_SEP = "September";
  public const string EDB_MONTHLONGSTR_OCT = "October";
  public const string EDB_MONTHLONGSTR_NOV = "November";
  public const string EDB_MONTHLONGSTR_DEC = "December";
  /// <summary>
  /// Ordinal words for a day's position in a month: four ordinals plus Last, so a fifth occurrence
  /// has no word of its own.
  /// </summary>
  public const string EDB_DAYOFMONTHSTR_FIRST = "First";
  public const string EDB_DAYOFMONTHSTR_SECOND = "Second";
  public const string EDB_DAYOFMONTHSTR_THIRD = "Third";
  public const string EDB_DAYOFMONTHSTR_FOURTH = "Fourth";
  public const string EDB_DAYOFMONTHSTR_LAST = "Last";
  #endregion

  #region "Token Description Strings"
  /// <summary>
  /// Token descriptions suited to the 'found' slot of EDB_ERRSTR_COMPILE_EXPECTED: 'Expected
  /// expression but instead found binary operator'. Several match EDB_EXPECTSTR_ phrases exactly,
  /// such as 'table name' and 'column name'.
  /// </summary>
  public const string EDB_TOKENSTR_UNARY = "unary operator";
  public const string EDB_TOKENSTR_BINARY = "binary operator";
  public const string EDB_TOKENSTR_COMPARE = "compare operator";
  public const string EDB_TOKENSTR_EXTBINARY = "extended binary operator";
  public const string EDB_TOKENSTR_ROWVALUE = "row value";
  public const string EDB_TOKENSTR_QUERY = "query";
  public const string EDB_TOKENSTR_FUNCTION = "function name";
  public const string EDB_TOKENSTR_TABLE = "table name";
  public const string EDB_TOKENSTR_COLUMN = "column name";
  public const string EDB_TOKENSTR_STATEMENT = "statement name";
  public const string EDB_TOKENSTR_CURSOR = "cursor name";
  public const string EDB_TOKENSTR_PARAM = "parameter name";
  public const string EDB_TOKENSTR_VARIABLE = "variable name";
  public const string EDB_TOKENSTR_ARRAY = "array variable name";
  public const string EDB_TOKENSTR_ARRAYELEMENT = "array variable element name";
  public const string EDB_TOKENSTR_CONST = "constant value";
  #endregion

  #region "Plan Strings"
  /// <summary>
  /// The cost forms take three slots: the index or condition text, a count of keys or rows, and the
  /// estimated cost; the NOCOSTS forms keep only the first slot.
  /// </summary>
  public const string EDB_PLANSTR_INDEXSCAN = "Index scan (%s): %s keys, %s estimated cost";
  public const string EDB_PLANSTR_ROWSCAN = "Row scan (%s): %s rows, %s estimated cost";
  public const string EDB_PLANSTR_ROWINDEXSCAN = "Row scan with one or more index scans eliminated due to cost (%s): %s rows, %s estimated cost";
  public const string EDB_PLANSTR_INDEXSCAN_NOCOSTS = "Index scan (%s)";
  public const string EDB_PLANSTR_ROWSCAN_NOCOSTS = "Row scan (%s)";
  public const string EDB_PLANSTR_ROWINDEXSCAN_NOCOSTS = "Row scan with one or more index scans eliminated due to cost (%s)";
  /// <summary>
  /// Two slots: index names to create, then the column names.
  /// </summary>
  public const string EDB_PLANSTR_ROWSCAN_HINT = "Hint: Create index(es) (%s) on column(s) %s for possible better performance";
  /// <summary>
  /// One slot, the number of leading characters matched.
  /// </summary>
  public const string EDB_PLANSTR_PARTIAL = "Partial length match on %s char(s)";
  /// <summary>
  /// Two slots, version then build, in the same order as EDB_VERSTR, after the fixed engine name.
  /// </summary>
  public const string EDB_PLANSTR_ERROR = "SQL Error (TelriTia %s Build %s)";
  public const string EDB_PLANSTR_QUERY = "SQL Query (Executed by TelriTia %s Build %s)";
  public const string EDB_PLANSTR_INSERT = "SQL Insert (Executed by TelriTia %s Build %s)";
  public const string EDB_PLANSTR_UPDATE = "SQL Update (Executed by TelriTia %s Build %s)";
  public const string EDB_PLANSTR_DELETE = "SQL Delete (Executed by TelriTia %s Build %s)";
  /// <summary>
  /// A fixed paragraph with no slots; the double space after each sentence is part of the text.
  /// </summary>
  public const string EDB_PLANSTR_COPY = "Cached Execution Plan:  The query result set was cached from the last execution and this is a copy of the execution plan from the last actual execution of the query.  This is due to the fact that the source tables referenced by the query had not changed since the last execution.";
  public const string EDB_PLANSTR_NOTE = "Note: The SQL  shown here is generated by TelriTia and may not be exactly the same as the SQL that was originally entered.  However, none of the differences alter the execution results in any way.";
  public const string EDB_PLANSTR_MERGE = "Merged Query Plan";
  public const string EDB_PLANSTR_TABLE = "Target Table";
  public const string EDB_PLANSTR_TABLES = "Source Tables";
  /// <summary>
  /// Starts with a space so it can follow a number directly: 1500 then ' rows' reads '1500 rows'.
  /// </summary>
  public const string EDB_PLANSTR_ROWS = " rows";
  public const string EDB_PLANSTR_RESULT = "Result Set";
  /// <summary>
  /// Result-set lines: LIVE or STATIC for sensitivity, SINGLEROW or MULTIROW for row count,
  /// ORDERLIVE (with an index name) or ORDERLIVENATURAL for ordering.
  /// </summary>
  public const string EDB_PLANSTR_RESULTLIVE = "The result set was sensitive";
  public const string EDB_PLANSTR_RESULTSTATIC = "The result set was insensitive and read-only";
  public const string EDB_PLANSTR_RESULTSINGLEROW = "The result set consisted of one row";
  public const string EDB_PLANSTR_RESULTMULTIROW = "The result set consisted of zero or more rows";
  public const string EDB_PLANSTR_ORDERLIVE = "The result set was ordered using the index %s";
  public const string EDB_PLANSTR_ORDERLIVENATURAL = "The result set was ordered using the table's natural order";
  public const string EDB_PLANSTR_JOINS = "Joins";
  /// <summary>
  /// DRIVER takes a table name; EXPR takes two table names and a join kind, and the JOINS_ words
  /// below fit that third slot: 'The Orders table was joined to the Customers table with the inner
  /// join expression:'. The trailing colon leads into the expression printed after it.
  /// </summary>
  public const string EDB_PLANSTR_JOINS_DRIVER = "The driver table was the %s table";
  public const string EDB_PLANSTR_JOINS_EXPR = "The %s table was joined to the %s table with the %s expression:";
  public const string EDB_PLANSTR_JOINS_INNER = "inner join";
  public const string EDB_PLANSTR_JOINS_RIGHTOUTER = "right outer join";
  public const string EDB_PLANSTR_JOINS_LEFTOUTER = "left outer join";
  public const string EDB_PLANSTR_JOINS_CROSS = "cross join";
  /// <summary>
  /// Reordering outcomes: attempted, succeeded (with the new order after the colon), already
  /// optimal, or left as declared under NOJOINOPTIMIZE.
  /// </summary>
  public const string EDB_PLANSTR_JOINS_REORDER = "The optimizer attempted to re-order the joins to a more optimal order";
  public const string EDB_PLANSTR_JOINS_REORDERED = "The optimizer successfully re-ordered the joins into this more optimal order:";
  public const string EDB_PLANSTR_JOINS_NOREORDER = "The joins were already in the most optimal order";
  public const string EDB_PLANSTR_JOINS_NOJOINOPTIMIZE = "The NOJOINOPTIMIZE clause was used and the optimizer left the joins in their declared order";
  /// <summary>
  /// TABLEFILTER texts take a table name and end in a colon for the condition that follows;
  /// FILTER_SCAN has no slot.
  /// </summary>
  public const string EDB_PLANSTR_JOINS_TABLEFILTER = "The following join condition was applied to the %s table:";
  public const string EDB_PLANSTR_FILTER = "Filtering";
  public const string EDB_PLANSTR_FILTER_TABLEFILTER = "The following filter condition was applied to the %s table:";
  public const string EDB_PLANSTR_FILTER_SCAN = "The following filter condition was applied to the result set rows as they were generated:";
  /// <summary>
  /// I/O statistics labels; READSIZE and WRITESIZE are lower-case words ('read', 'written') that
  /// read after an amount, while the rest are title-case labels.
  /// </summary>
  public const string EDB_PLANSTR_IOSTATS = "Result set I/O statistics";
  public const string EDB_PLANSTR_IOSTATS_ROWCOUNT = "Total rows visited";
  public const string EDB_PLANSTR_IOSTATS_BUFFERMGR = "buffer manager";
  public const string EDB_PLANSTR_IOSTATS_MAXBUFFERSIZE = "Max buffer size";
  public const string EDB_PLANSTR_IOSTATS_BUFFERSIZE = "Buffer size";
  public const string EDB_PLANSTR_IOSTATS_HITS = "Hits";
  public const string EDB_PLANSTR_IOSTATS_MISSES = "Misses";
  public const string EDB_PLANSTR_IOSTATS_HITRATIO = "Hit ratio";
  public const string EDB_PLANSTR_IOSTATS_READS = "Reads";
  public const string EDB_PLANSTR_IOSTATS_READSIZE = "read";
  public const string EDB_PLANSTR_IOSTATS_WRITES = "Writes";
  public const string EDB_PLANSTR_IOSTATS_WRITESIZE = "written";
  /// <summary>
  /// Two slots each, row count then elapsed seconds: '25 row(s) returned in 0.03 secs'. The ABORT
  /// forms put 'The execution was aborted, ' before the same two slots.
  /// </summary>
  public const string EDB_PLANSTR_RESULTROWS = "%s row(s) returned in %s secs";
  public const string EDB_PLANSTR_INSERTROWS = "%s row(s) inserted in %s secs";
  public const string EDB_PLANSTR_UPDATEROWS = "%s row(s) updated in %s secs";
  public const string EDB_PLANSTR_DELETEROWS = "%s row(s) deleted in %s secs";
  public const string EDB_PLANSTR_RESULTABORT = "The execution was aborted, %s row(s) returned in %s secs";
  public const string EDB_PLANSTR_INSERTABORT = "The execution was aborted, %s row(s) inserted in %s secs";
  public const string EDB_PLANSTR_UPDATEABORT = "The execution was aborted, %s row(s) updated in %s secs";
  public const string EDB_PLANSTR_DELETEABORT = "The execution was aborted, %s row(s) deleted in %s secs";
  #endregion

  #region "Verbose Status Strings"
  /// <summary>
  /// Three slots: an action word from the START constants, object type, object name: 'Creating',
  /// 'table', 'Orders' give 'Creating the table Orders...'.
  /// </summary>
  public const string EDB_STATUSSTR_START = "%s the %s %s...";
  /// <summary>
  /// The action noun from the ABORT constants comes first, then type and name: 'The creation of the
  /// table Orders did not complete'.
  /// </summary>
  public const string EDB_STATUSSTR_ABORT = "The %s of the %s %s did not complete";
  /// <summary>
  /// Type and name come first and the past participle from the END constants last: 'The table
  /// Orders was created successfully'. Each operation therefore needs three words, one in each of
  /// the START, ABORT and END groups below.
  /// </summary>
  public const string EDB_STATUSSTR_END = "The %s %s was %s successfully";
  /// <summary>
  /// Present participles for the START frame; SAVEDBUPDATES and LOADDBUPDATES end in 'for', so the
  /// frame reads 'Saving updates for the database Sales...'.
  /// </summary>
  public const string EDB_STATUSSTR_CREATESTART = "Creating";
  public const string EDB_STATUSSTR_ALTERSTART = "Altering";
  public const string EDB_STATUSSTR_DROPSTART = "Dropping";
  public const string EDB_STATUSSTR_RENAMESTART = "Renaming";
  public const string EDB_STATUSSTR_EMPTYSTART = "Emptying";
  public const string EDB_STATUSSTR_REPAIRSTART = "Repairing";
  public const string EDB_STATUSSTR_VERIFYSTART = "Verifying";
  public const string EDB_STATUSSTR_OPTIMIZESTART = "Optimizing";
  public const string EDB_STATUSSTR_IMPORTSTART = "Importing";
  public const string EDB_STATUSSTR_EXPORTSTART = "Exporting";
  public const string EDB_STATUSSTR_BACKUPSTART = "Backing up";
  public const string EDB_STATUSSTR_RESTORESTART = "Restoring";
  public const string EDB_STATUSSTR_MIGRATESTART = "Migrating";
  public const string EDB_STATUSSTR_PUBLISHSTART = "Publishing";
  public const string EDB_STATUSSTR_UNPUBLISHSTART = "Unpublishing";
  public const string EDB_STATUSSTR_SAVEDBUPDATESSTART = "Saving updates for";
  public const string EDB_STATUSSTR_LOADDBUPDATESSTART = "Loading updates for";
  /// <summary>
  /// Nouns for the ABORT frame, each read between 'The' and 'of the': 'The optimization of the
  /// table Orders did not complete'.
  /// </summary>
  public const string EDB_STATUSSTR_CREATEABORT = "creation";
  public const string EDB_STATUSSTR_ALTERABORT = "alteration";
  public const string EDB_STATUSSTR_DROPABORT = "drop";
  public const string EDB_STATUSSTR_RENAMEABORT = "rename";
  public const string EDB_STATUSSTR_EMPTYABORT = "empty";
  public const string EDB_STATUSSTR_REPAIRABORT = "repair";
  public const string EDB_STATUSSTR_VERIFYABORT = "verify";
  public const string EDB_STATUSSTR_OPTIMIZEABORT = "optimization";
  public const string EDB_STATUSSTR_IMPORTABORT = "import";
  public const string EDB_STATUSSTR_EXPORTABORT = "export";
  public const string EDB_STATUSSTR_BACKUPABORT = "back up";
  public const string EDB_STATUSSTR_RESTOREABORT = "restore";
  public const string EDB_STATUSSTR_MIGRATEABORT = "migrate";
  public const string EDB_STATUSSTR_PUBLISHABORT = "publish";
  public const string EDB_STATUSSTR_UNPUBLISHABORT = "unpublish";
  public const string EDB_STATUSSTR_SAVEDBUPDATESABORT = "updates save";
  public const string EDB_STATUSSTR_LOADDBUPDATESABORT = "updates load";
  /// <summary>
  /// Past participles for the END frame, read after 'was': 'The table Orders was optimized
  /// successfully'.
  /// </summary>
  public const string EDB_STATUSSTR_CREATEEND = "created";
  public const string EDB_STATUSSTR_ALTEREND = "altered";
  public const string EDB_STATUSSTR_DROPEND = "dropped";
  public const string EDB_STATUSSTR_RENAMEEND = "renamed";
  public const string EDB_STATUSSTR_EMPTYEND = "emptied";
  public const string EDB_STATUSSTR_REPAIREND = "repaired";
  public const string EDB_STATUSSTR_VERIFYEND = "verified";
  public const string EDB_STATUSSTR_OPTIMIZEEND = "optimized";
  public const string EDB_STATUSSTR_IMPORTEND = "imported";
  public const string EDB_STATUSSTR_EXPORTEND = "exported";
  public const string EDB_STATUSSTR_BACKUPEND = "backed up";
  public const string EDB_STATUSSTR_RESTOREEND = "restored";
  public const string EDB_STATUSSTR_MIGRATEEND = "migrated";
  public const string EDB_STATUSSTR_PUBLISHEND = "published";
  public const string EDB_STATUSSTR_UNPUBLISHEND = "unpublished";
  public const string EDB_STATUSSTR_SAVEDBUPDATESEND = "saved";
  public const string EDB_STATUSSTR_LOADDBUPDATESEND = "loaded";
  /// <summary>
  /// Lower-case words for store and collation settings: SETTING as an action word, then the names
  /// of the settings it applies to.
  /// </summary>
  public const string EDB_STATUSSTR_SETTING = "setting";
  public const string EDB_STATUSSTR_BACKUPSSTORE = "backups store";
  public const string EDB_STATUSSTR_FILESSTORE = "files store";
  public const string EDB_STATUSSTR_UPDATESSTORE = "updates store";
  public const string EDB_STATUSSTR_MIGRATOR = "migrator";
  public const string EDB_STATUSSTR_INFOCOLLATE = "information collation";
  /// <summary>
  /// SETEND, RESETEND, ENABLEEND and DISABLEEND are past participles for an END frame: 'The job
  /// Nightly was enabled successfully'.
  /// </summary>
  public const string EDB_STATUSSTR_SETEND = "set";
  public const string EDB_STATUSSTR_RESETEND = "reset";
  public const string EDB_STATUSSTR_ENABLEEND = "enabled";
  public const string EDB_STATUSSTR_DISABLEEND = "disabled";
  /// <summary>
  /// Execution frames take the kind of thing executed; the TIME forms add seconds, and the STATS
  /// forms add rows affected and then seconds, in that order.
  /// </summary>
  public const string EDB_STATUSSTR_EXECUTESTART = "Executing the %s...";
  public const string EDB_STATUSSTR_EXECUTEABORT = "The execution of the %s did not complete";
  public const string EDB_STATUSSTR_EXECUTEABORTTIME = "The execution of the %s did not complete and was stopped at %s seconds";
  public const string EDB_STATUSSTR_EXECUTEABORTSTATS = "The execution of the %s did not complete, %s rows were affected in %s seconds";
  public const string EDB_STATUSSTR_EXECUTEEND = "The %s was executed successfully";
  public const string EDB_STATUSSTR_EXECUTEENDTIME = "The %s was executed successfully in %s seconds";
  public const string EDB_STATUSSTR_EXECUTEENDSTATS = "The %s was executed successfully, %s rows were affected in %s seconds";
  /// <summary>
  /// File frames take four slots: action word, file name, container type, container name: 'Copying
  /// the file a.dat in the store Backups...'. ABORT and END reorder them as the object frames above
  /// do.
  /// </summary>
  public const string EDB_STATUSSTR_FILESTART = "%s the file %s in the %s %s...";
  public const string EDB_STATUSSTR_FILEABORT = "The %s of the file %s in the %s %s did not complete";
  public const string EDB_STATUSSTR_FILEEND = "The file %s in the %s %s was %s successfully";
  public const string EDB_STATUSSTR_COPYFILESTART = "Copying";
  public const string EDB_STATUSSTR_RENAMEFILESTART = "Renaming";
  public const string EDB_STATUSSTR_DELETEFILESTART = "Deleting";
  public const string EDB_STATUSSTR_COPYFILEABORT = "copy";
  public const string EDB_STATUSSTR_RENAMEFILEABORT = "rename";
  public const string EDB_STATUSSTR_DELETEFILEABORT = "deletion";
  public const string EDB_STATUSSTR_COPYFILEEND = "copied";
  public const string EDB_STATUSSTR_RENAMEFILEEND = "renamed";
  public const string EDB_STATUSSTR_DELETEFILEEND = "deleted";
  /// <summary>
  /// Privilege frames take five slots: action word, privilege type, privilege name, object type,
  /// object name. AUTHEND puts the participle third: 'The privilege Select was granted successfully
  /// on the table Orders'.
  /// </summary>
  public const string EDB_STATUSSTR_AUTHSTART = "%s the %s %s on the %s %s...";
  public const string EDB_STATUSSTR_AUTHABORT = "The %s of the %s %s on the %s %s did not complete";
  public const string EDB_STATUSSTR_AUTHEND = "The %s %s was %s successfully on the %s %s";
  public const string EDB_STATUSSTR_GRANTSTART = "Granting";
  public const string EDB_STATUSSTR_REVOKESTART = "Revoking";
  public const string EDB_STATUSSTR_GRANTABORT = "grant";
  public const string EDB_STATUSSTR_REVOKEABORT = "revoke";
  public const string EDB_STATUSSTR_GRANTEND = "granted";
  public const string EDB_STATUSSTR_REVOKEEND = "revoked";
  /// <summary>
  /// Target frames relate a source to a target with 'to the': 'Comparing the database Sales to the
  /// database Archive...'.
  /// </summary>
  public const string EDB_STATUSSTR_TARGETSTART = "%s the %s %s to the %s %s...";
  public const string EDB_STATUSSTR_TARGETABORT = "The %s of the %s %s to the %s %s did not complete";
  public const string EDB_STATUSSTR_TARGETEND = "The %s %s was %s successfully to the %s %s";
  public const string EDB_STATUSSTR_COMPARESTART = "Comparing";
  public const string EDB_STATUSSTR_COMPAREABORT = "comparison";
  public const string EDB_STATUSSTR_COMPAREEND = "compared";
  /// <summary>
  /// START and END texts take object type, name and a time as text; the optimize and alter texts
  /// below use the same pattern.
  /// </summary>
  public const string EDB_VERIFYSTR_START = "Verification of the %s %s started at %s";
  public const string EDB_VERIFYSTR_END = "Verification of the %s %s ended at %s";
  public const string EDB_OPTIMIZESTR_START = "Optimization of the %s %s started at %s";
  public const string EDB_OPTIMIZESTR_CONSTRAINTS = "Checking constraints";
  /// <summary>
  /// Two slots: the row identifier and the reason.
  /// </summary>
  public const string EDB_OPTIMIZESTR_ROWERROR = "The optimization could not complete due to an error with the row %s (%s)";
  public const string EDB_OPTIMIZESTR_END = "Optimization of the %s %s ended at %s";
  public const string EDB_ALTERSTR_START = "Alteration of the %s %s started at %s";
  public const string EDB_ALTERSTR_CONSTRAINTS = "Checking constraints";
  public const string EDB_ALTERSTR_ROWS = "Altering rows";
  public const string EDB_ALTERSTR_BACKUPINDEXES = "Backing up indexes used for constraints";
  public const string EDB_ALTERSTR_CHECKCONSTRAINTS = "Altering check constraints";
  /// <summary>
  /// Each takes a type word and a name; ALTERKEYCONSTRAINT and ALTERINDEX have identical text.
  /// </summary>
  public const string EDB_ALTERSTR_ADDKEYCONSTRAINT = "Adding %s %s";
  public const string EDB_ALTERSTR_ALTERKEYCONSTRAINT = "Altering %s %s";
  public const string EDB_ALTERSTR_DROPKEYCONSTRAINT = "Dropping %s %s";
  public const string EDB_ALTERSTR_ALTERINDEX = "Altering %s %s";
  public const string EDB_ALTERSTR_PUBLISHEDUPDATES = "Altering published updates";
  /// <summary>
  /// Three slots: column name, row identifier, reason. It reports a value replaced by NULL, whereas
  /// ROWERROR reports an alteration that could not complete.
  /// </summary>
  public const string EDB_ALTERSTR_CONVERSION = "The value for the %s column has been set to NULL for the row %s due to an error (%s)";
  public const string EDB_ALTERSTR_ROWERROR = "The alteration could not complete due to an error with the row %s (%s)";
  public const string EDB_ALTERSTR_END = "Alteration of the %s %s ended at %s";
  #endregion

  #region "Verify Strings"
  /// <summary>
  /// Status words for the trailing ' - %s' slot of the VERIFY texts below.
  /// </summary>
  public const string EDB_VERIFYSTR_FIXED = "Fixed";
  public const string EDB_VERIFYSTR_NOTFIXED = "Not Fixed";
  /// <summary>
  /// Five slots: object type, name, file name, detail, status: 'Verification error for the table
  /// Orders file Orders.dat (Write interrupted) - Fixed'. VERIFYSUBFILE adds a container type and
  /// name after the first pair, seven slots.
  /// </summary>
  public const string EDB_VERIFYSTR_VERIFYFILE = "Verification error for the %s %s file %s (%s) - %s";
  public const string EDB_VERIFYSTR_VERIFYSUBFILE = "Verification error for the %s %s in the %s %s file %s (%s) - %s";
  /// <summary>
  /// Without the word 'file' the file-name slot is gone: four slots here, six for VERIFYSUB.
  /// </summary>
  public const string EDB_VERIFYSTR_VERIFY = "Verification error for the %s %s (%s) - %s";
  public const string EDB_VERIFYSTR_VERIFYSUB = "Verification error for the %s %s in the %s %s (%s) - %s";
  /// <summary>
  /// Detail texts for the parenthesized slot; most take a word for the item and the bad value, as
  /// in 'Invalid total row count (1234)'.
  /// </summary>
  public const string EDB_VERIFYSTR_WRITING = "Write interrupted";
  public const string EDB_VERIFYSTR_BOUNDARY = "Invalid %s boundary detected";
  public const string EDB_VERIFYSTR_TOTALCOUNT = "Invalid total %s count (%s)";
  public const string EDB_VERIFYSTR_FREELIST = "Invalid free %s list pointer (%s)";
  public const string EDB_VERIFYSTR_ROWSTRUCTURE = "Verifying rows (structure-only)";
  public const string EDB_VERIFYSTR_COUNT = "Invalid %s count (%s)";
  public const string EDB_VERIFYSTR_LASTID = "Invalid last %s ID (%s)";
  public const string EDB_VERIFYSTR_LASTVERSION = "Invalid last %s version (%s)";
  public const string EDB_VERIFYSTR_LASTVALUE = "Invalid last %s identity value (%s)";
  public const string EDB_VERIFYSTR_NEXTFREENUMBER = "Invalid next free %s pointer (%s)";
  public const string EDB_VERIFYSTR_NEXTNUMBER = "Invalid next %s pointer (%s)";
  public const string EDB_VERIFYSTR_RECURSIVENEXTNUMBER = "Recursive next %s pointer (%s)";
  public const string EDB_VERIFYSTR_ACCESS = "Error accessing %s (%s)";
  /// <summary>
  /// Five slots: two words naming the item, the bad value in parentheses, then two words naming the
  /// starting item; SIZE uses the same order and TOTALSIZE drops the two leading words.
  /// </summary>
  public const string EDB_VERIFYSTR_TYPE = "Invalid %s %s type (%s) for start %s %s";
  public const string EDB_VERIFYSTR_SIZE = "Invalid %s %s size (%s) for start %s %s";
  public const string EDB_VERIFYSTR_TOTALSIZE = "Invalid total size (%s) for start %s %s";
  public const string EDB_VERIFYSTR_VERSION = "Invalid %s %s version (%s)";
  public const string EDB_VERIFYSTR_UPDATECOUNTER = "Invalid %s %s update counter (%s)";
  public const string EDB_VERIFYSTR_ID = "Invalid %s %s ID (%s)";
  public const string EDB_VERIFYSTR_ROOT = "Invalid root %s pointer (%s)";
  public const string EDB_VERIFYSTR_RECURSIVEROOT = "Invalid recursive root %s pointer (%s)";
  /// <summary>
  /// Two slots naming the index: 'Verifying index ByDate (structure-only)'. The page and key texts
  /// after it take two naming words plus the bad value.
  /// </summary>
  public const string EDB_VERIFYSTR_INDEXSTRUCTURE = "Verifying %s %s (structure-only)";
  public const string EDB_VERIFYSTR_NEXTPAGENUMBER = "Invalid next %s %s pointer (%s)";
  public const string EDB_VERIFYSTR_PRIORPAGENUMBER = "Invalid prior %s %s pointer (%s)";
  public const string EDB_VERIFYSTR_KEYCOUNT = "Invalid %s %s key count (%s)";
  public const string EDB_VERIFYSTR_KEY = "Invalid %s %s key value (%s)";
  public const string EDB_VERIFYSTR_KEYPAGENUMBER = "Invalid %s %s key page pointer (%s)";
  public const string EDB_VERIFYSTR_RECURSIVEKEYPAGENUMBER = "Invalid recursive %s %s key page pointer (%s)";
  public const string EDB_VERIFYSTR_KEYROWNUMBER = "Invalid %s %s key row pointer (%s)";
  public const string EDB_VERIFYSTR_INTERNALPAGES = "Invalid internal %s count (%s)";
  public const string EDB_VERIFYSTR_INTERNALKEYS = "Invalid internal %s key count (%s)";
  public const string EDB_VERIFYSTR_EXTERNALPAGES = "Invalid external %s count (%s)";
  public const string EDB_VERIFYSTR_EXTERNALKEYS = "Invalid external %s key count (%s)";
  public const string EDB_VERIFYSTR_BLOBSTRUCTURE = "Verifying BLOBs (structure-only)";
  public const string EDB_VERIFYSTR_UPDATESTRUCTURE = "Verifying published updates (structure-only)";
  public const string EDB_VERIFYSTR_CONTENT = "Verifying table contents (logical)";
  /// <summary>
  /// Row checks take the row identifier and a value; ROWTEXTKEY has only the row slot, and
  /// INDEXREBUILD takes an index name.
  /// </summary>
  public const string EDB_VERIFYSTR_ROWSTRINGLENGTH = "Invalid string column size in the row %s (%s)";
  public const string EDB_VERIFYSTR_ROWBLOCKNUMBER = "Invalid BLOB block number in the row %s (%s)";
  public const string EDB_VERIFYSTR_ROWBLOBSIZE = "Invalid BLOB size in the row %s (%s)";
  public const string EDB_VERIFYSTR_BLOBROWVERSION = "Invalid BLOB row version in the row %s (%s)";
  public const string EDB_VERIFYSTR_ROWDELETED = "Row %s deleted (%s)";
  public const string EDB_VERIFYSTR_ROWKEY = "Invalid index key value for row %s (%s)";
  public const string EDB_VERIFYSTR_ROWTEXTKEY = "Invalid text index key value for row %s";
  public const string EDB_VERIFYSTR_INDEXREBUILD = "Rebuilding index %s";
  #endregion

  #region "Empty Strings"
  /// <summary>
  /// Same text as EDB_OPTIMIZESTR_CONSTRAINTS and EDB_ALTERSTR_CONSTRAINTS under a third name;
  /// ROWERROR takes row identifier and reason.
  /// </summary>
  public const string EDB_EMPTYSTR_CONSTRAINTS = "Checking constraints";
  public const string EDB_EMPTYSTR_ROWERROR = "The empty could not complete due to an error with the row %s (%s)";
  #endregion

  #region "Variant Status Values"
  /// <summary>
  /// Short status words; BOF and EOF repeat the text of EDB_EXPRSTR_BOF and EDB_EXPRSTR_EOF.
  /// </summary>
  public const string EDB_VARSTR_NOTPREPARED = "Not Prepared";
  public const string EDB_VARSTR_NOTOPEN = "Not Open";
  public const string EDB_VARSTR_BOF = "BOF";
  public const string EDB_VARSTR_EOF = "EOF";
  public const string EDB_VARSTR_SENSITIVE = "Sensitive";
  #endregion

  #region "Errcall Log Strings"
  /// <summary>
  /// One slot, the name of the call during which the error occurred.
  /// </summary>
  public const string EDB_DEBUGSTR_EXCEPTREQUEST = "An unexpected error occurred during a %s call";
  public const string EDB_DEBUGSTR_EXCEPTEVENT = "An unexpected error occurred in the event handling";
  public const string EDB_DEBUGSTR_EXCEPTSOCKET = "An unexpected error occurred in the socket handling";
  /// <summary>
  /// One slot, the exception class name; the section headings after it end in a colon.
  /// </summary>
  public const string EDB_DEBUGSTR_EXCEPTCLASS = "Exception class %s raised";
  public const string EDB_DEBUGSTR_EXCEPTSTACK = "Stack trace of exception:";
  public const string EDB_DEBUGSTR_EXCEPTMEMORY = "Memory:";
  public const string EDB_DEBUGSTR_EXCEPTSESSIONS = "Sessions:";
  public const string EDB_DEBUGSTR_EXCEPTSESSIONLOCKS = "Session Locks:";
  /// <summary>
  /// A single char, so the string(char, count) constructor can repeat it into a rule line: a count
  /// of 5 gives '-----'.
  /// </summary>
  public const char EDB_DEBUGSTR_TITLESEP = '-';
  /// <summary>
  /// Column headings for session and lock listings.
  /// </summary>
  public const string EDB_DEBUGSTR_SESSIONID = "ID";
  public const string EDB_DEBUGSTR_SESSIONNAME = "Name";
  public const string EDB_DEBUGSTR_SESSIONDESC = "Description";
  public const string EDB_DEBUGSTR_SESSIONCREATED = "Created";
  public const string EDB_DEBUGSTR_SESSIONLASTCONNECTED = "Last Connected";
  public const string EDB_DEBUGSTR_SESSIONCONNECTED = "Connected";
  public const string EDB_DEBUGSTR_SESSIONENCRYPTED = "Encrypted";
  public const string EDB_DEBUGSTR_SESSIONADDRESS = "Address";
  public const string EDB_DEBUGSTR_SESSIONUSER = "User";
  public const string EDB_DEBUGSTR_SESSIONPROCESS = "Process";
  public const string EDB_DEBUGSTR_DBNAME = "Database Name";
  public const string EDB_DEBUGSTR_OBJECTNAME = "Object Name";
  public const string EDB_DEBUGSTR_OBJECTTYPE = "Object Type";
  public const string EDB_DEBUGSTR_LOCKTYPE = "Lock Type (#)";
  /// <summary>
  /// Two slots around '-', a formatted date and a formatted time:
  /// error&lt;date&gt;-&lt;time&gt;.edbdmp. The two patterns below separate their parts with '_',
  /// so the result contains no ':' or '/', which Windows does not accept in file names.
  /// </summary>
  public const string EDB_DEBUGSTR_FILENAME = "error%s-%s.edbdmp";
  /// <summary>
  /// The pattern letters match those named in the format error texts above: y, m and d here, and h,
  /// m, s and z below, where z is the millisecond component.
  /// </summary>
  public const string EDB_DEBUGSTR_DATEFORMAT = "yyyy_mm_dd";
  public const string EDB_DEBUGSTR_TIMEFORMAT = "hh_mm_ss_zzz";
  /// <summary>
  /// The separator used between parts of the two patterns above, as a single character.
  /// </summary>
  public const char EDB_DEBUGSTR_FORMATSEP = '_';
  #endregion

  #region "Exception Open Strings"
  /// <summary>
  /// Messages named with an S prefix; most are complete sentences, and names in a slot are wrapped
  /// in single quotes, as in "Database name 'Sales' already exists".
  /// </summary>
  public const string SEngineExists = "An engine component already exists";
  public const string SEngineNotStarted = "Cannot perform this operation when the engine has not been started";
  public const string SEngineStarted = "Cannot perform this operation when the engine has been started";
  public const string SServerEngineSession = "Cannot connect a remote session with the server engine";
  public const string SDuplicateDatabaseName = "Database name '%s' already exists";
  public const string SDuplicateSessionName = "Session name '%s' already exists";
  public const string SInvalidSessionName = "Session name '%s' is not valid";
  public const string SDatabaseNameMissing = "Database name is missing";
  public const string SInvalidDatabaseName = "Database name '%s' is not valid";
  public const string SSessionNameMissing = "Session name is missing";
  public const string SDatabaseOpen = "Cannot perform this operation on an open database";
  public const string SDatabaseClosed = "Cannot perform this operation on a closed database";
  public const string SSessionOpen = "Cannot perform this operation on an open session";
  public const string SSessionNotOpen = "Cannot perform this operation on a closed session";
  public const string SAutoSessionOpen = "Cannot perform this operation on the open auto-session";
  public const string SAutoSessionExclusive = "The open auto-session can be the only open session";
  public const string SAutoSessionExists = "This auto-session already exists";
  public const string SHandleError = "Error creating table handle";
  public const string SEmptySQLStatement = "No SQL statement specified";
  public const string SEmptyProcName = "No procedure name specified";
  public const string SEmptySQLScript = "No SQL script specified";
  public const string SNoParameterType = "No parameter type for parameter '%s'";
  public const string SNotEditing = "Table is not in edit or insert mode";
  public const string STableMismatch = "Source and destination tables are incompatible";
  public const string SFieldReadOnly = "Field '%s' cannot be modified";
  public const string SCircularDataLink = "Circular data links are not allowed";
  public const string SFieldIndexError = "Field index out of range";
  public const string SNoFieldIndexes = "No fields defined for the current index";
  public const string SIndexFieldMissing = "Cannot access index field '%s'";
  public const string SBeginTransError = "Database '%s' already has an active transaction";
  /// <summary>
  /// One slot, the position of the bad table name in the list passed.
  /// </summary>
  public const string STransTableError = "Invalid table name passed to StartTransaction in position %s";
  public const string SEndTransError = "Database '%s' has no active transaction";
  public const string SNoTableName = "Missing table name";
  public const string SNoLocateFields = "No fields specified for locate";
  public const string SNoBlobLocate = "Blob field '%s' not allowed in locate or lookup";
  public const string STooManyLocateFields = "Too many fields for locate";
  public const string SParamLargeInt = "Cannot assign/retrieve large integer parameter values in Delphi 5";
  public const string STooManyPrimaryIndexes = "Only one primary index allowed per table";
  public const string SNoFunctionResultType = "No function result type for function '%s'";
  public const string SFunctionNotFound = "Function '%s' not found";
  public const string SNoFunctionParamDataType = "Function parameter data type missing for function '%s'";
  public const string SUpdateFailed = "Update failed";
  public const string SResNotFound = "Resource %s not found";
  /// <summary>
  /// Three slots: error text, error code in parentheses, then the quoted API name.
  /// </summary>
  public const string SSocketError = "Socket error: %s (%s), on API '%s'";
  public const string SNoSocketAddress = "No socket address specified";
  public const string SNoServiceLookup = "Service names cannot be used under .NET";
  public const string SCannotListenOnOpen = "Cannot listen on an open socket";
  public const string SCannotCreateSocket = "Cannot create new socket";
  public const string SSocketAlreadyOpen = "Socket already open";
  public const string SSocketOpen = "Cannot perform this operation when the socket is open";
  public const string SThreadError = "Thread error: %s (%s)";
  public const string SMemoryStreamOwnerError = "Cannot reallocate memory stream when stream does not own memory";
  /// <summary>
  /// One slot, the capacity that was exceeded; SHandleObjectLockError after it also takes one
  /// value.
  /// </summary>
  public const string SHandleObjectsCapacityError = "Handle objects container capacity (%s) exceeded";
  public const string SHandleObjectLockError = "Cannot lock new handle object (%s)";
  /// <summary>
  /// Parse failures for SQL literal text, one per value kind, none with slots.
  /// </summary>
  public const string SInvalidSQLDate = "Invalid SQL-formatted date string";
  public const string SInvalidSQLTime = "Invalid SQL-formatted time string";
  public const string SInvalidSQLTimeStamp = "Invalid SQL-formatted timestamp string";
  public const string SInvalidSQLYearMonthInterval = "Invalid SQL-formatted year-month interval string";
  public const string SInvalidSQLDayTimeInterval = "Invalid SQL-formatted day-time interval string";
  public const string SInvalidSQLBoolean = "Invalid SQL-formatted boolean string";
  public const string SInvalidSQLFloat = "Invalid SQL-formatted float string";
  public const string SInvalidSQLCurrency = "Invalid SQL-formatted currency string";
  public const string SInvalidSQLBinary = "Invalid SQL-formatted binary string";
  public const string SMigrateError = "There was an error during the database migration (%s)";
  public const string SMigrateSourceDB = "The source database was not assigned";
  public const string SMigrateCollation = "The collation %s is not valid";
  public const string SReverseEngineerSourceDB = "The source database was not assigned";
  public const string SReverseEngineerTargetDB = "The target database was not assigned";
  public const string SReverseEngineerSameDB = "The source and target database cannot be the same database instance";
  public const string SOnlyOneExternalModuleAllowed = "Multiple external module instances not allowed";
  public const string SOnlyOneTextFilterAllowed = "Multiple text filter instances not allowed";
  public const string SOnlyOneWordGeneratorAllowed = "Multiple word generator instances not allowed";
  public const string SOnlyOneMigratorModuleAllowed = "Multiple migrator module instances not allowed";
  /// <summary>
  /// Two slots: the value given, then the property name.
  /// </summary>
  public const string SInvalidConnectionStringValue = "Invalid connection string value %s specified for the %s property";
  public const string SCommandTextEmpty = "No command text specified";
  public const string SConnectionNotAssigned = "No connection assigned to this command";
  public const string SConnectionNotOpen = "Connection is not open";
  public const string SInvalidSchemaTable = "Invalid schema table %s specified";
  public const string SInvalidConnectionClass = "Invalid connection class specified for assignment";
  public const string SInvalidTransactionClass = "Invalid transaction class specified for assignment";
  public const string SInvalidTransaction = "Transaction created for a different connection";
  public const string SNoDataReaderCursor = "The command did not return a dataset that is usable with a data reader";
  public const string SDataReaderStillPresent = "There is an active data reader still using this command";
  public const string SDataReaderClosed = "The data reader is closed";
  public const string SDataReaderNotRead = "A row has not been read by the data reader yet";
  public const string SInvalidDataType = "The data type %s is not supported";
  public const string SNoResultSet = "No result set was returned";
  /// <summary>
  /// Two slots: method name, then column name.
  /// </summary>
  public const string SMethodNotSupported = "The %s method is not supported for the %s column";
  public const string SInvalidColumnIndex = "Invalid column index specified (%s)";
  /// <summary>
  /// The categories named here (INFO, WARN, ERROR) are short forms that differ from
  /// EDB_LOGCATTYPESTR_INFORMATION and _WARNING.
  /// </summary>
  public const string SInvalidLogCategory = "The log categories must be INFO, WARN, or ERROR";
  public const string SResultSetNotUpdating = "The result set is not in an inserting or updating state";
  public const string SNoLocateColumns = "No columns specified for locate";
  public const string SDataCursorReadOnly = "The data cursor is read-only";
  public const string SScriptNotPrepared = "Script has not been prepared";
  public const string SScriptNotDebugging = "Script is not currently being debugged";
  public const string SNoServerEngine = "The server engine is not available in this product";
  public const string SSequenceFieldType = "A sequence field must have an Integer field type";
  public const string SNullParameter = "Invalid NULL parameter specified";
  public const string SInvalidParameterType = "Invalid parameter type";
  public const string SWebServerNotStarted = "Cannot perform this operation when the web server has not been started";
  public const string SWebServerStarted = "Cannot perform this operation when the web server has been started";
  public const string SRemoteSessionRequired = "This method requires a remote session";
  #endregion

  /// <summary>
  /// With a static constructor declared, the runtime runs this type's initialization at the first
  /// access to a static field or method; reading a const never triggers it, since the value is
  /// already in the caller. The field initializers for EDB_CHARSETS and the keyword arrays run
  /// first, in textual order, and then the statements below.
  /// </summary>
  static edbconsts() {
    // RuntimeHelpers.RunClassConstructor runs the type initializer of Borland.Delphi.Units.System
    // if it has not yet run and does nothing otherwise, so that unit is initialized before the
    // lines after it.
    global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
    // The same for edbtype, after the System unit, so any state its initializer sets up exists
    // before auu is called.
    global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
    // auu has an empty body, so this call adds nothing beyond the two initializers above.
    auu();
  }

  /// <summary>
  /// Empty body. Calling it from elsewhere forces this class's type initializer, and with it the
  /// two RunClassConstructor calls above, to run if they have not already.
  /// </summary>
  public static void auu() {
  }

}

}
