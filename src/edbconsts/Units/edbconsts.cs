/*
 * Holds the program's fixed texts as compile-time constants in one sealed class. They include
 * printf-style message templates whose %s slots are filled in order; display names for data types,
 * locks, object kinds, catalog tables, privileges, days and months; and the upper-case words of
 * the SQL dialect. Three static readonly arrays gather keyword texts into statement, data-type and
 * constant groups, each beside a byte count constant. Many header templates end in a parenthesised
 * %s that a detail text from the same family can fill. A static constructor forces two other
 * units' type initializers to run and then calls an empty method.
 */
using System.Runtime.CompilerServices;
using Borland.Delphi.Units;

namespace edbconsts.Units
{
    /// <summary>
    /// Every member is const or static, so no instance is needed, and sealed stops derivation.
    /// Because the class declares an explicit static constructor, the runtime runs its initializer
    /// at the first access to a static field or method. Reading a const does not count as such an
    /// access. The C# compiler copies each const value into the code that reads it, so const reads
    /// never run the constructor, and changing a const value requires rebuilding every assembly
    /// that reads it.
    /// </summary>
    public sealed class edbconsts
    {
        /// <summary>
        /// The two %s slots are filled by position: the first goes before the word Build and the
        /// second after it. The plan headers further down (EDB_PLANSTR_ERROR through
        /// EDB_PLANSTR_DELETE) spell out their own "%s Build %s" pair as separate literals.
        /// Rewording this constant therefore leaves those texts as they are.
        /// </summary>
        public const string EDB_VERSTR = "%s Build %s";

        /// <summary>
        /// There is one slot, for the error number, and the text ends with a space after it. A
        /// message placed directly after the formatted header is therefore separated from the
        /// number. For example, slot value 100 yields a text ending in "Error #100 ", and the
        /// message follows at once.
        /// </summary>
        public const string EDB_ERRSTR_HEADER                                = "TelriTia Error #%s ";
        /// <summary>
        /// This is a header with one parenthesised slot, which the EDB_ERRSTR_FILEMANAGER_* detail
        /// texts below fit. For example, formatting the create text with "a.dat" and "5" and
        /// placing the result here gives "File manager error (Cannot create file a.dat (OS Error:
        /// 5))". The parentheses nest, because the detail brings its own pair.
        /// </summary>
        public const string EDB_ERRSTR_FILEMANAGER                           = "File manager error (%s)";
        /// <summary>
        /// There are two slots: the file name first, then the operating-system error code. An
        /// argument list in the other order would print the code where the name belongs and the
        /// name inside the OS Error parentheses.
        /// </summary>
        public const string EDB_ERRSTR_FILEMANAGER_CREATE                    = "Cannot create file %s (OS Error: %s)";
        /// <summary>
        /// This has the same shape as the create text: file name, then operating-system error. The
        /// two differ only in the verb, so a reader of the formatted message learns which step
        /// failed from that word alone.
        /// </summary>
        public const string EDB_ERRSTR_FILEMANAGER_OPEN                      = "Cannot open file %s (OS Error: %s)";
        /// <summary>
        /// There is one slot for the file name and no error code, unlike the create, open, rename
        /// and delete texts, which carry an "OS Error" slot.
        /// </summary>
        public const string EDB_ERRSTR_FILEMANAGER_ACCESS                    = "Access denied to the file %s";
        /// <summary>
        /// There is one slot for the file name. With "orders.dat" this reads "File orders.dat not
        /// found".
        /// </summary>
        public const string EDB_ERRSTR_FILEMANAGER_NOTFOUND                  = "File %s not found";
        /// <summary>
        /// There are three slots in this order: the current name, the new name, then the OS error.
        /// With "a.dat", "b.dat" and "32", the text is "Cannot rename the file a.dat to b.dat (OS
        /// Error: 32)". Passing the names reversed would describe the rename backwards.
        /// </summary>
        public const string EDB_ERRSTR_FILEMANAGER_RENAME                    = "Cannot rename the file %s to %s (OS Error: %s)";
        /// <summary>
        /// There are two slots: the file name, then the operating-system error, as in the create
        /// and open texts.
        /// </summary>
        public const string EDB_ERRSTR_FILEMANAGER_DELETE                    = "Cannot delete the file %s (OS Error: %s)";
        /// <summary>
        /// There are three slots: the object kind, the object name, then a detail. The kind reads
        /// naturally when taken from the lower-case EDB_CONFTYPESTR_* texts. With "table", "Orders"
        /// and a detail D, the text is "There is an error in the metadata for the table Orders
        /// (D)". The EDB_ERRSTR_VALIDATE_* texts that follow fit the detail slot.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE                              = "There is an error in the metadata for the %s %s (%s)";
        /// <summary>
        /// This has no slots. One text covers five separate conditions (signature, password,
        /// character set, version), so the formatted message alone does not say which of them
        /// failed.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_OBJECTOPEN                   = "Signature, password, character set (ANSI/Unicode), or version number mismatch";
        /// <summary>
        /// This has no slots. It states that a repair is required, which matches the REPAIR words
        /// and the EDB_REPAIRSTR_* log texts elsewhere in this class.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_WRITEFLAG                    = "A write operation did not complete and a repair is required";
        public const string EDB_ERRSTR_VALIDATE_CATALOGREAD                  = "The catalog was not read properly";
        /// <summary>
        /// This has no slots and states a rule: a blank user password is rejected by whatever check
        /// raises this text.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_PASSWORD                     = "The user password cannot be blank";
        /// <summary>
        /// The one slot takes the minimum page size. With 512 it reads "The index page size is
        /// below the minimum of 512". Placed in the validate header with "table" and "Orders", it
        /// gives "There is an error in the metadata for the table Orders (The index page size is
        /// below the minimum of 512)".
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MINPAGESIZE                  = "The index page size is below the minimum of %s";
        /// <summary>
        /// The slot takes the required factor. With 512, a size of 1024 meets the stated rule
        /// because 1024 = 2 × 512, while 1000 does not, since 1000 / 512 leaves 488.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MULTPAGESIZE                 = "The index page size must be a multiple of %s";
        /// <summary>
        /// This is a separate text from the minimum-page-size one even though both report a size
        /// that is too small. It says "required" rather than "minimum", so the two can be told
        /// apart in a log.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_REQPAGESIZE                  = "The index page size is below the required of %s";
        /// <summary>
        /// The slot takes the lowest allowed BLOB block size. The wording parallels the index page
        /// texts, with "BLOB block" in place of "index page".
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MINBLOCKSIZE                 = "The BLOB block size is below the minimum of %s";
        /// <summary>
        /// The slot takes the factor that a BLOB block size must divide by. With 256, a size of 768
        /// fits (3 × 256) and 700 does not.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MULTBLOCKSIZE                = "The BLOB block size must be a multiple of %s";
        /// <summary>
        /// The slot takes the lowest allowed replication log block size. The same
        /// minimum-and-multiple pair exists for index pages, BLOB blocks and replication log
        /// blocks.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MINREPLICATEBLOCKSIZE        = "The replication log block size is below the minimum of %s";
        /// <summary>
        /// The slot takes the factor for replication log block sizes, formatted the same way as the
        /// BLOB and index page multiple texts.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MULTREPLICATEBLOCKSIZE       = "The replication log block size must be a multiple of %s";
        /// <summary>
        /// The slot takes a data type name. The EDB_TYPESTR_* display names below read naturally
        /// there, for example "The data type Float is invalid".
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_INVCOLUMNTYPE                = "The data type %s is invalid";
        /// <summary>
        /// The slot takes the lowest allowed size. The text names no column, so the column comes
        /// from the kind and name slots of the surrounding validate header.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MINCOLUMNSIZE                = "The size is below the minimum of %s";
        /// <summary>
        /// The slot takes the highest allowed size. With 1024 it reads "The size is above the
        /// maximum of 1024".
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MAXCOLUMNSIZE                = "The size is above the maximum of %s";
        /// <summary>
        /// The slot takes the lowest allowed scale. The "scale" used here is the same word as
        /// EDB_TYPESTR_SCALE further down.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MINCOLUMNDEC                 = "The scale is below the minimum of %s";
        /// <summary>
        /// The slot takes the highest allowed scale. The decimal type description further down
        /// states a maximum scale of 4, which would give "The scale is above the maximum of 4".
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MAXCOLUMNDEC                 = "The scale is above the maximum of %s";
        /// <summary>
        /// The slot takes the rejected type name. This text is specific to identity columns, while
        /// the general invalid-type text above covers other columns.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_INVIDENTTYPE                 = "The data type %s is invalid for an identity column";
        /// <summary>
        /// This has no slots. Together with the generated-column text two lines below, it states
        /// that neither identity nor generated columns accept a default expression.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_INVIDENTDEFAULT              = "Default expressions cannot be specified for identity columns";
        /// <summary>
        /// This has no slots. It states that restarting a sequence applies only to identity
        /// columns, which matches the RESTART and IDENTITY keyword texts.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_INVIDENTRESTART              = "Only identity columns can have their sequence restarted";
        /// <summary>
        /// The slot takes the rejected compression name or value, as given by the caller.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_INVCOMPRESS                  = "The compression %s is invalid";
        /// <summary>
        /// This has no slots. It states that a column cannot be both identity and generated.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_INVGENTYPE                   = "Identity columns cannot be also generated columns";
        public const string EDB_ERRSTR_VALIDATE_INVGENDEFAULT                = "Default expressions cannot be specified for generated columns";
        /// <summary>
        /// The slot takes the minimum row buffer size. There are four buffer-size texts (row,
        /// index, BLOB, replication log), all in this shape.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MINROWBUFFERSIZE             = "The row buffer size is below the minimum of %s";
        public const string EDB_ERRSTR_VALIDATE_MININDEXBUFFERSIZE           = "The index buffer size is below the minimum of %s";
        public const string EDB_ERRSTR_VALIDATE_MINBLOBBUFFERSIZE            = "The BLOB buffer size is below the minimum of %s";
        public const string EDB_ERRSTR_VALIDATE_MINREPLICATEBUFFERSIZE       = "The replication log buffer size is below the minimum of %s";
        /// <summary>
        /// This has no slots. It states that BLOB columns may appear only in text indexes.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_INDEXBLOBCOLUMN              = "BLOB columns cannot be included in a non-text index";
        /// <summary>
        /// This has no slots. It allows only CHAR, VARCHAR and CLOB columns in a text index, which
        /// is the reverse of the rule in the line above.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_INDEXNONCHARCOLUMN           = "Columns that are not CHAR, VARCHAR, or CLOB columns cannot be included in a text index";
        /// <summary>
        /// The slot takes the minimum word size. It is paired with the maximum text on the next
        /// line, so a valid word size lies between the two numbers, inclusive or not as the
        /// checking code decides.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_MINTEXTWORDSIZE              = "The word size is below the minimum of %s";
        public const string EDB_ERRSTR_VALIDATE_MAXTEXTWORDSIZE              = "The word size is above the maximum of %s";
        /// <summary>
        /// This has no slots. It requires the text filter type column to be CHAR, narrower than the
        /// three types allowed for text index columns.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_TEXTFILTERTYPECOLUMN         = "The text filter type column must be a CHAR column";
        /// <summary>
        /// The slot takes the column name. With "Photo" it reads "The BLOB column Photo cannot be
        /// used in a foreign key constraint".
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_CONSTRAINTBLOBCOLUMN         = "The BLOB column %s cannot be used in a foreign key constraint";
        public const string EDB_ERRSTR_VALIDATE_CONSTRAINTTYPE               = "The constraint type is invalid";
        public const string EDB_ERRSTR_VALIDATE_CONSTRAINTACTION             = "The constraint update or delete action is invalid or not supported";
        /// <summary>
        /// There are two slots: the referenced table, then the foreign key column list, which the
        /// template wraps in square brackets. With "Customers" and "ID, Region", the text is "No
        /// candidate keys exist in the Customers table for the foreign key columns [ID, Region]".
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_TARGETCONSTRAINT             = "No candidate keys exist in the %s table for the foreign key columns [%s]";
        public const string EDB_ERRSTR_VALIDATE_TRIGGERACTIONTIME            = "The trigger action time is invalid";
        public const string EDB_ERRSTR_VALIDATE_TRIGGERACTIONTYPE            = "The trigger action type is invalid";
        /// <summary>
        /// There are two slots: the lower bound first, then the upper bound. With 1 and 31 it reads
        /// "Day number for month must be between 1 and 31".
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_INVDAYNUMBER                 = "Day number for month must be between %s and %s";
        /// <summary>
        /// This has no slots. It states that a view must be recreated, not altered, once its
        /// columns become invalid.
        /// </summary>
        public const string EDB_ERRSTR_VALIDATE_VIEWCOLUMNS                  = "The view columns are no longer valid and the view must be recreated";
        /// <summary>
        /// This is a module header with slots for kind, name and detail. The EDB_ERRSTR_MODULE_*
        /// texts that follow fit the detail slot. Its wording is identical to EDB_ERRSTR_VALUE, so
        /// the kind slot is what tells the two apart in output.
        /// </summary>
        public const string EDB_ERRSTR_MODULE                                = "An error occurred with the %s %s (%s)";
        /// <summary>
        /// The one slot takes the operating-system error. With "126" it reads "The module could not
        /// be loaded (OS Error: 126)".
        /// </summary>
        public const string EDB_ERRSTR_MODULE_MODULELOADOS                   = "The module could not be loaded (OS Error: %s)";
        public const string EDB_ERRSTR_MODULE_MODULELOADVALIDATE             = "The module could not be loaded because it is not a valid TelriTia module or it is not the correct type of TelriTia module";
        /// <summary>
        /// There are two slots: the name of the call, then the OS error.
        /// </summary>
        public const string EDB_ERRSTR_MODULE_MODULECALL                     = "An error occurred with the module call %s (OS Error: %s)";
        /// <summary>
        /// The slot takes the expected module type, so the message names what was wanted rather
        /// than what was found.
        /// </summary>
        public const string EDB_ERRSTR_MODULE_MODULETYPE                     = "The module is not a %s module";
        /// <summary>
        /// This is an update header with kind, name and detail slots. EDB_ERRSTR_UPDATE_READONLY
        /// fits the detail slot.
        /// </summary>
        public const string EDB_ERRSTR_UPDATE                                = "There was an error updating the %s %s (%s)";
        public const string EDB_ERRSTR_UPDATE_READONLY                       = "The file is read-only";
        /// <summary>
        /// There are two slots: kind and name of the system object. With "user" and "Administrator"
        /// it reads "This operation cannot be performed on the system user Administrator or any
        /// privileges granted to it".
        /// </summary>
        public const string EDB_ERRSTR_SYSTEM                                = "This operation cannot be performed on the system %s %s or any privileges granted to it";
        /// <summary>
        /// There are four slots: the kind and name of the object being dropped, then the kind and
        /// name of the object that still refers to it. With "table", "Customers", "view" and
        /// "ActiveCustomers", the text is "The table Customers cannot be dropped because it is
        /// still referenced by the view ActiveCustomers".
        /// </summary>
        public const string EDB_ERRSTR_DEPENDENCY                            = "The %s %s cannot be dropped because it is still referenced by the %s %s";
        /// <summary>
        /// There are three slots: object kind, object name, then access kind. The lower-case
        /// EDB_LOCKTYPESTR_* words fit the third slot, for example "Cannot lock the table Orders
        /// for exclusive access".
        /// </summary>
        public const string EDB_ERRSTR_LOCK                                  = "Cannot lock the %s %s for %s access";
        /// <summary>
        /// This has the same three slots as the lock text, in the same order, with "unlock" as the
        /// verb.
        /// </summary>
        public const string EDB_ERRSTR_UNLOCK                                = "Cannot unlock the %s %s for %s access";
        /// <summary>
        /// There are two slots: kind, then name, for example "The database Sales already exists".
        /// </summary>
        public const string EDB_ERRSTR_EXISTS                                = "The %s %s already exists";
        /// <summary>
        /// There are two slots: kind, then name. With "table" and "Orders" it reads "The table
        /// Orders does not exist".
        /// </summary>
        public const string EDB_ERRSTR_NOTFOUND                              = "The %s %s does not exist";
        /// <summary>
        /// There are three slots: kind, name, and the operation attempted. The EDB_OPSTR_* labels
        /// fit the last slot, for example "(OPEN TABLE Orders)".
        /// </summary>
        public const string EDB_ERRSTR_NOTOPEN                               = "The %s %s must be open in order to perform this operation (%s)";
        /// <summary>
        /// The slots are the same as in the not-open text: kind, name, then operation in
        /// parentheses.
        /// </summary>
        public const string EDB_ERRSTR_READONLY                              = "The %s %s is read-only and this operation cannot be performed (%s)";
        /// <summary>
        /// The one slot takes the description of the transaction failure.
        /// </summary>
        public const string EDB_ERRSTR_TRANS                                 = "Transaction error: %s";
        /// <summary>
        /// There are three slots: kind, name, operation. This text is the opposite of the next one,
        /// which requires an active transaction rather than forbidding one.
        /// </summary>
        public const string EDB_ERRSTR_INTRANS                               = "This operation cannot be performed while the %s %s has an active transaction (%s)";
        public const string EDB_ERRSTR_NOTINTRANS                            = "This operation cannot be performed without an active transaction on the %s %s (%s)";
        /// <summary>
        /// The first slot is followed directly by a literal "s", which makes the noun plural by
        /// appending. "session" becomes "The maximum number of sessions has been reached (D)". A
        /// noun whose plural is not formed by adding s would read wrongly here.
        /// </summary>
        public const string EDB_ERRSTR_MAXIMUM                               = "The maximum number of %ss has been reached (%s)";
        /// <summary>
        /// There are two slots: kind, then the identifier, which the template puts in single
        /// quotes. With "column" and "1abc" it reads "Invalid column identifier '1abc'".
        /// </summary>
        public const string EDB_ERRSTR_IDENTIFIER                            = "Invalid %s identifier '%s'";
        /// <summary>
        /// There are three slots: kind, name, detail, as in most object-level error texts in this
        /// block.
        /// </summary>
        public const string EDB_ERRSTR_FULL                                  = "The %s %s is full (%s)";
        /// <summary>
        /// This is the opposite of the not-open text: the object must be closed. It has the same
        /// three slots.
        /// </summary>
        public const string EDB_ERRSTR_OPEN                                  = "The %s %s cannot be open when performing this operation (%s)";
        /// <summary>
        /// This is a login header with one parenthesised slot. The three EDB_ERRSTR_LOGIN_* texts
        /// that follow fit it, for example "Login failed (The user name or password is incorrect)".
        /// </summary>
        public const string EDB_ERRSTR_LOGIN                                 = "Login failed (%s)";
        /// <summary>
        /// This has no slots. A single text covers both a wrong name and a wrong password, so the
        /// message does not say which one was incorrect.
        /// </summary>
        public const string EDB_ERRSTR_LOGIN_INVALID                         = "The user name or password is incorrect";
        public const string EDB_ERRSTR_LOGIN_ABORTED                         = "Login aborted";
        public const string EDB_ERRSTR_LOGIN_MAXATTEMPTS                     = "The maximum number of login attempts has been exceeded";
        /// <summary>
        /// The one slot takes the operation name. The text is the same in shape as the admin and
        /// privilege texts that follow.
        /// </summary>
        public const string EDB_ERRSTR_NOLOGIN                               = "A user must be logged in in order to perform this operation (%s)";
        public const string EDB_ERRSTR_ADMIN                                 = "Administrator privileges are required to perform this operation (%s)";
        public const string EDB_ERRSTR_PRIVILEGE                             = "The current user does not have the proper privileges to perform this operation (%s)";
        /// <summary>
        /// This has no slots, unlike the generic maximum text above, which takes a noun and a
        /// detail.
        /// </summary>
        public const string EDB_ERRSTR_MAXSESSIONS                           = "The maximum number of concurrent sessions has been reached";
        /// <summary>
        /// This is a corruption header with kind, name and detail slots. The EDB_ERRSTR_CORRUPT_*
        /// texts that follow fit the detail slot.
        /// </summary>
        public const string EDB_ERRSTR_CORRUPT                               = "The %s %s is corrupt (%s)";
        /// <summary>
        /// The one slot takes the cached item's kind. The EDB_BUFFERSTR_* words fit it, for example
        /// "Invalid index page number specified for retrieval from cache".
        /// </summary>
        public const string EDB_ERRSTR_CORRUPT_NUMBER                        = "Invalid %s number specified for retrieval from cache";
        /// <summary>
        /// The slot takes the cached item's kind, for example "Cannot find BLOB block during
        /// retrieval from cache".
        /// </summary>
        public const string EDB_ERRSTR_CORRUPT_NOTFOUND                      = "Cannot find %s during retrieval from cache";
        /// <summary>
        /// This has the same slot as the not-found text, with "ejection" in place of "retrieval" to
        /// show which cache step failed.
        /// </summary>
        public const string EDB_ERRSTR_CORRUPT_EJECT                         = "Cannot find %s during ejection from cache";
        /// <summary>
        /// A literal "s" directly follows the slot, so the kind is made plural by appending. "row"
        /// becomes "Error reading rows into cache" and "index page" becomes "index pages".
        /// </summary>
        public const string EDB_ERRSTR_CORRUPT_READ                          = "Error reading %ss into cache";
        /// <summary>
        /// The slot takes the item kind. The text records the rule that an item in use is not
        /// flushed from the cache.
        /// </summary>
        public const string EDB_ERRSTR_CORRUPT_USECOUNT                      = "Attempted to flush a %s from the cache while it is in use";
        public const string EDB_ERRSTR_CORRUPT_EMPTY                         = "The %s is empty";
        /// <summary>
        /// The slot takes the index name. A unique index holding duplicate keys is reported as
        /// corruption, not as a constraint violation.
        /// </summary>
        public const string EDB_ERRSTR_CORRUPT_INDEX                         = "The unique index %s contains duplicate keys";
        public const string EDB_ERRSTR_CORRUPT_BLOB                          = "Invalid BLOB block type found";
        public const string EDB_ERRSTR_CORRUPT_REPLICATE                     = "Invalid replication log block type found";
        public const string EDB_ERRSTR_COMPILE                               = "An error was found in the %s at line %s and column %s (%s)";
        /// <summary>
        /// The one slot takes what was missing. The EDB_EXPECTSTR_* phrases fit it, for example
        /// "Missing table name".
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_MISSING                       = "Missing %s";
        /// <summary>
        /// There are two slots: what was expected first, then what was found. With "column name"
        /// and "FROM" it reads "Expected column name but instead found FROM".
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_EXPECTED                      = "Expected %s but instead found %s";
        /// <summary>
        /// There are two slots: the expression, then a reason after a comma. The lower-case texts
        /// from EDB_ERRSTR_COMPILE_INVALIDNAME onward fit the reason slot, for example "Invalid
        /// expression SUM(x) found, aggregate functions not allowed".
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_INVALID                       = "Invalid expression %s found, %s";
        /// <summary>
        /// These texts begin in lower case and have no final period, so they read as a continuation
        /// after the comma in the invalid-expression template, or inside the compile header's
        /// parentheses.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_INVALIDNAME                   = "invalid correlation name";
        public const string EDB_ERRSTR_COMPILE_DATABASEQUALIFY               = "database qualifier not allowed";
        public const string EDB_ERRSTR_COMPILE_SCHEMAQUALIFY                 = "schema qualifier not allowed";
        public const string EDB_ERRSTR_COMPILE_TABLEQUALIFY                  = "table qualifier not allowed";
        /// <summary>
        /// This has no slots. It names the TEMPORARY keyword, which matches EDB_EXPRSTR_TEMPORARY.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_TEMPTABLE                     = "TEMPORARY keyword not allowed";
        public const string EDB_ERRSTR_COMPILE_QUERY                         = "query expression not allowed";
        /// <summary>
        /// This has no slots. It states that FULL OUTER JOINs are rejected, though EDB_EXPRSTR_FULL
        /// appears in the statement keyword array, so the word itself still parses as a keyword.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_FULLJOIN                      = "FULL OUTER JOINs not supported";
        public const string EDB_ERRSTR_COMPILE_ALLCOLUMNS                     = "columns wildcard (*) not allowed";
        public const string EDB_ERRSTR_COMPILE_UDFS                          = "user-defined function references not allowed";
        /// <summary>
        /// This is one of three dynamic-parameter texts. It covers a reference where none is
        /// allowed, the next covers a missing parameter, and the third covers a type that cannot be
        /// inferred.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_DYNPARAMREF                   = "dynamic parameter references not allowed";
        public const string EDB_ERRSTR_COMPILE_DYNPARAM                      = "the referenced dynamic parameter does not exist";
        public const string EDB_ERRSTR_COMPILE_DYNPARAMTYPE                  = "dynamic parameter type cannot be inferred";
        public const string EDB_ERRSTR_COMPILE_CONTAINS                      = "CONTAINS and DOES NOT CONTAIN operators not allowed";
        public const string EDB_ERRSTR_COMPILE_AGGREGATE                     = "aggregate functions not allowed";
        /// <summary>
        /// This is narrower than the general aggregate text above it: it names the GROUP BY clause
        /// as the place where aggregates are rejected.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_GROUPBYAGGREGATE              = "aggregate functions not allowed in the GROUP BY clause";
        public const string EDB_ERRSTR_COMPILE_NESTEDAGGREGATE               = "nested aggregate functions not allowed";
        /// <summary>
        /// This has no slots, so the two mismatching counts are not shown in the message.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_COLUMNCOUNT                   = "column counts do not match";
        public const string EDB_ERRSTR_COMPILE_COLUMNTYPES                   = "column types do not match";
        public const string EDB_ERRSTR_COMPILE_ORDERBY                       = "ORDER BY clause not allowed";
        public const string EDB_ERRSTR_COMPILE_OUTPARAM                      = "output parameters not allowed";
        /// <summary>
        /// Together with the next four texts, this sets the day and month rules for schedules: no
        /// duplicates, and at least one entry.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_DUPLICATEDAY                  = "duplicate day specified";
        public const string EDB_ERRSTR_COMPILE_NODAYS                        = "at least one day must be specified";
        public const string EDB_ERRSTR_COMPILE_NODAY                         = "a day must be specified";
        public const string EDB_ERRSTR_COMPILE_DUPLICATEMONTH                = "duplicate month specified";
        public const string EDB_ERRSTR_COMPILE_NOMONTHS                      = "at least one month must be specified";
        public const string EDB_ERRSTR_COMPILE_DECLARE                       = "declarations not allowed";
        public const string EDB_ERRSTR_COMPILE_CURSORRETURN                  = "result cursor declarations not allowed";
        public const string EDB_ERRSTR_COMPILE_EXCEPTIONBLOCK                = "exception blocks not allowed";
        public const string EDB_ERRSTR_COMPILE_EXCEPTION                     = "exception handling statements and functions not allowed";
        public const string EDB_ERRSTR_COMPILE_DATABASE                      = "database operations not allowed";
        /// <summary>
        /// This has no slots. It applies both to repeated table names and to repeated correlation
        /// names.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_DUPTABLE                      = "duplicate table or table correlation name found";
        /// <summary>
        /// This reports a reference to a table or column that is only introduced later in the
        /// statement, so the order of clauses matters.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_ORDERING                      = "this expression refers to a table or column that is not in scope yet";
        public const string EDB_ERRSTR_COMPILE_TARGET                        = "this table is the target of multiple join conditions";
        public const string EDB_ERRSTR_COMPILE_NOGROUPBY                     = "the necessary GROUP BY clause is missing";
        public const string EDB_ERRSTR_COMPILE_GROUPBY                       = "GROUP BY clause not allowed";
        public const string EDB_ERRSTR_COMPILE_LABELITERATE                  = "ITERATE not allowed in non-looping statement block";
        public const string EDB_ERRSTR_COMPILE_LABEL                         = "the referenced label does not exist";
        public const string EDB_ERRSTR_COMPILE_BRANCH                        = "ITERATE or LEAVE not allowed outside of block";
        public const string EDB_ERRSTR_COMPILE_RETURN                        = "RETURN statement not allowed";
        public const string EDB_ERRSTR_COMPILE_VARIABLE                      = "the referenced variable does not exist";
        public const string EDB_ERRSTR_COMPILE_PARAM                         = "the referenced parameter does not exist";
        public const string EDB_ERRSTR_COMPILE_CURSOR                        = "the referenced cursor does not exist";
        public const string EDB_ERRSTR_COMPILE_STATEMENT                     = "the referenced statement does not exist";
        /// <summary>
        /// This has no slots. A bare NULL constant is rejected as a select expression. The next
        /// text covers CASE-like expressions whose result expressions are all NULL.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_NULLCONSTANT                  = "a constant NULL value is not allowed as a SELECT expression";
        public const string EDB_ERRSTR_COMPILE_MULTNULLCONSTANT              = "at least one of the result expressions must be non-NULL";
        public const string EDB_ERRSTR_COMPILE_DATATYPE                      = "an invalid or unknown data type was specified";
        /// <summary>
        /// This has no slots. It is about a CREATE TABLE ... AS style query whose column count
        /// differs from the defined columns. The insert text that follows covers INSERT values.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_ASCOUNT                       = "the number of query columns does not match the number of defined columns for the table";
        public const string EDB_ERRSTR_COMPILE_INSERTCOUNT                   = "the number of INSERT values does not match the number of columns";
        /// <summary>
        /// This has no slots. It states that an INPUT parameter cannot be the target of an
        /// assignment.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_INPUTPARAM                    = "a value cannot be assigned to an INPUT parameter";
        public const string EDB_ERRSTR_COMPILE_PARAMCOUNT                    = "invalid number of parameters specified";
        public const string EDB_ERRSTR_COMPILE_COLUMNASSIGN                  = "a value cannot be assigned to this column reference";
        /// <summary>
        /// The one slot takes the duplicated name, for example "duplicate variable declaration
        /// Total found". The three texts after this one have the same shape for cursors, result
        /// cursors and statements.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_DUPVARIABLE                   = "duplicate variable declaration %s found";
        public const string EDB_ERRSTR_COMPILE_DUPCURSOR                     = "duplicate cursor declaration %s found";
        public const string EDB_ERRSTR_COMPILE_DUPCURSORRETURN               = "duplicate result cursor declaration %s found";
        public const string EDB_ERRSTR_COMPILE_DUPSTATEMENT                  = "duplicate statement declaration %s found";
        /// <summary>
        /// This has no slots. It states that CAST FROM is limited to external functions.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_CASTRETURN                    = "the CAST FROM clause can only be used with external functions";
        /// <summary>
        /// Together with the quote and decimal texts, this states that each of these three
        /// characters must be non-empty. EDB_ERRSTR_COMPILE_CHAR further down limits each to one
        /// character.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_DELIMITER                     = "the delimiter character cannot be empty";
        public const string EDB_ERRSTR_COMPILE_QUOTE                         = "the quote character cannot be empty";
        public const string EDB_ERRSTR_COMPILE_DECIMAL                       = "the decimal character cannot be empty";
        public const string EDB_ERRSTR_COMPILE_ATPOS                         = "invalid AT position specified for the column";
        /// <summary>
        /// This has no slots. The system row ID column can neither be altered (this text) nor
        /// dropped (the next).
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_ALTERROWID                    = "the system row ID column cannot be altered";
        public const string EDB_ERRSTR_COMPILE_DROPROWID                     = "the system row ID column cannot be dropped";
        /// <summary>
        /// This has no slots. It states that CONTAINS and DOES NOT CONTAIN apply only to
        /// text-indexed columns.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_CONTAINSCOLUMN                = "CONTAINS or DOES NOT CONTAIN can only be used with a text-indexed column";
        public const string EDB_ERRSTR_COMPILE_CHAR                          = "only a single character allowed";
        /// <summary>
        /// The one slot takes the maximum count. With 16 it reads "the maximum number of GROUP BY
        /// columns (16) exceeded", and the ORDER BY text below works the same way.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_GROUPBYCOUNT                  = "the maximum number of GROUP BY columns (%s) exceeded";
        public const string EDB_ERRSTR_COMPILE_ORDERBYCOUNT                  = "the maximum number of ORDER BY columns (%s) exceeded";
        public const string EDB_ERRSTR_COMPILE_ROWCOLUMN                     = "the column reference must be prefaced with a row identifier";
        /// <summary>
        /// This has no slots. The remote and local table lists must have equal length: two remote
        /// tables need two local ones.
        /// </summary>
        public const string EDB_ERRSTR_COMPILE_NUMTABLES                     = "the remote table and local table specifications must contain the same number of tables";
        public const string EDB_ERRSTR_COMPILE_TABLES                        = "both the remote tables and local tables must be specified if either set of tables is already specified";
        public const string EDB_ERRSTR_BINDING                               = "A row binding error occurred";
        /// <summary>
        /// There are two slots: the cursor name, then a detail. The two EDB_ERRSTR_CURSOR_* texts
        /// that follow fit the detail slot.
        /// </summary>
        public const string EDB_ERRSTR_CURSOR                                = "An error occurred with the cursor %s (%s)";
        public const string EDB_ERRSTR_CURSOR_READONLY                       = "An attempt was made to update a read-only cursor";
        public const string EDB_ERRSTR_CURSOR_NOTOPEN                        = "An attempt was made to access a closed cursor";
        /// <summary>
        /// There are three slots: kind, name, detail. The EDB_ERRSTR_VALUE_* texts that follow fit
        /// the detail slot. The wording is identical to the module header, so the kind slot is what
        /// distinguishes them.
        /// </summary>
        public const string EDB_ERRSTR_VALUE                                 = "An error occurred with the %s %s (%s)";
        public const string EDB_ERRSTR_VALUE_TRUNCATION                      = "The value was truncated";
        /// <summary>
        /// The one slot takes a type name. With EDB_TYPESTR_INT16 it reads "The value is out of the
        /// range of permissible values for the SmallInt type".
        /// </summary>
        public const string EDB_ERRSTR_VALUE_RANGE                           = "The value is out of the range of permissible values for the %s type";
        public const string EDB_ERRSTR_VALUE_CONVERSION                      = "A conversion error occurred";
        /// <summary>
        /// This has one parenthesised slot, which EDB_ERRSTR_FILTER_NOTFOUND fits: "A filter error
        /// occurred (Filter not found)".
        /// </summary>
        public const string EDB_ERRSTR_FILTER                                = "A filter error occurred (%s)";
        public const string EDB_ERRSTR_FILTER_NOTFOUND                       = "Filter not found";
        /// <summary>
        /// This has one parenthesised slot. The computed and generated column texts that follow fit
        /// it, once their own column-name slot is filled.
        /// </summary>
        public const string EDB_ERRSTR_LOCATE                                = "A locate error occurred (%s)";
        /// <summary>
        /// The slot takes the column name. Computed columns (this text) and generated columns (the
        /// next) are both rejected as search targets.
        /// </summary>
        public const string EDB_ERRSTR_LOCATE_COMPUTED                       = "The computed column %s cannot be searched on";
        public const string EDB_ERRSTR_LOCATE_GENERATED                      = "The generated column %s cannot be searched on";
        /// <summary>
        /// There is one slot for the detail. Compression and decompression have separate texts, so
        /// the log shows which direction failed.
        /// </summary>
        public const string EDB_ERRSTR_COMPRESS                              = "An error occurred while compressing data (%s)";
        public const string EDB_ERRSTR_DECOMPRESS                            = "An error occurred while uncompressing data (%s)";
        /// <summary>
        /// There are two slots: kind, then name. Row locking and unlocking have separate texts.
        /// </summary>
        public const string EDB_ERRSTR_LOCKROW                               = "Cannot lock the row in the %s %s";
        public const string EDB_ERRSTR_UNLOCKROW                             = "Cannot unlock the row in the %s %s";
        /// <summary>
        /// There are two slots: kind and name. This text, together with the modified and visibility
        /// texts, describes a cached row that no longer matches what is stored.
        /// </summary>
        public const string EDB_ERRSTR_ROWDELETED                            = "The row has been deleted since last cached for the %s %s";
        public const string EDB_ERRSTR_ROWMODIFIED                           = "The row has been modified since last cached for the %s %s";
        public const string EDB_ERRSTR_ROWVISIBILITY                         = "The row is no longer visible in the %s %s";
        /// <summary>
        /// This is the stream header, with one detail slot. The EDB_ERRSTR_STREAM_* texts that
        /// follow fit it.
        /// </summary>
        public const string EDB_ERRSTR_STREAM                                = "An error occurred in the cursor stream (%s)";
        /// <summary>
        /// This has no slots. The three texts after this one narrow a load failure down to the
        /// signature, the version, or the column count.
        /// </summary>
        public const string EDB_ERRSTR_STREAM_LOAD                           = "The stream data is truncated or invalid";
        public const string EDB_ERRSTR_STREAM_LOADINVSIG                     = "The stream signature is invalid";
        public const string EDB_ERRSTR_STREAM_LOADINVVER                     = "The stream version is invalid";
        public const string EDB_ERRSTR_STREAM_LOADINVCOUNT                   = "The stream column count is invalid";
        public const string EDB_ERRSTR_STREAM_SAVE                           = "The stream data could not be written";
        /// <summary>
        /// There are four slots: column kind and name, then table kind and name. With "column",
        /// "Name", "table" and "Customers", the text is "The column Name in the table Customers
        /// cannot be NULL".
        /// </summary>
        public const string EDB_ERRSTR_REQUIREDCOLUMN                        = "The %s %s in the %s %s cannot be NULL";
        /// <summary>
        /// There are five slots: constraint kind, constraint name, object kind, object name,
        /// detail. For example, "The primary key constraint PK_Orders for the table Orders has been
        /// violated (Duplicate key 42 found)" uses EDB_CONFTYPESTR_PRIMARYKEY and the key-violation
        /// text.
        /// </summary>
        public const string EDB_ERRSTR_CONSTRAINT                            = "The %s %s for the %s %s has been violated (%s)";
        public const string EDB_ERRSTR_CONSTRAINTNULLPRIMARYKEY              = "NULL values are not allowed in a primary key";
        /// <summary>
        /// The one slot takes the key value. With 42 it reads "Duplicate key 42 found".
        /// </summary>
        public const string EDB_ERRSTR_CONSTRAINTKEYVIOLATION                = "Duplicate key %s found";
        public const string EDB_ERRSTR_CONSTRAINTCHECKVIOLATION              = "Check expression evaluated to False";
        public const string EDB_ERRSTR_CONSTRAINTFOREIGNKEYSEXIST            = "Foreign keys exist which refer to the primary or unique key %s";
        /// <summary>
        /// There are three slots: the foreign key, then the kind and name of the table searched.
        /// </summary>
        public const string EDB_ERRSTR_CONSTRAINTFOREIGNKEYVIOLATION         = "The foreign key %s does not match any existing primary or unique key in the %s %s";
        /// <summary>
        /// There are three slots: the key, then kind and name. Lock and unlock failures for
        /// matching keys have separate texts.
        /// </summary>
        public const string EDB_ERRSTR_CONSTRAINTFOREIGNKEYLOCK              = "Cannot lock the matching primary or unique key %s in the %s %s";
        public const string EDB_ERRSTR_CONSTRAINTFOREIGNKEYUNLOCK            = "Cannot unlock a primary or unique key %s in the %s %s";
        /// <summary>
        /// This has no slots. It refers to a cursor whose constraint condition rejects the row
        /// being posted.
        /// </summary>
        public const string EDB_ERRSTR_CONSTRAINED                           = "The cursor is constrained and this row violates the current cursor constraint condition(s)";
        /// <summary>
        /// There are three slots: line, column, detail. Unlike the compile header, there is no
        /// leading slot for the kind of code.
        /// </summary>
        public const string EDB_ERRSTR_STATEMENT                             = "An error occurred with the statement at line %s and column %s (%s)";
        /// <summary>
        /// The slot takes the statement name, which is shown to the user as it was given.
        /// </summary>
        public const string EDB_ERRSTR_STATEMENT_NOTPREPARED                 = "An attempt was made to execute the unprepared statement %s";
        public const string EDB_ERRSTR_VIEW                                  = "An error occurred with the view %s (%s)";
        /// <summary>
        /// The slot takes the nesting limit. With 8 it reads "Views cannot be nested more than 8
        /// levels deep".
        /// </summary>
        public const string EDB_ERRSTR_VIEW_NESTING                          = "Views cannot be nested more than %s levels deep";
        /// <summary>
        /// There are two slots, both wrapped in single quotes by the template: the server address,
        /// then the reason.
        /// </summary>
        public const string EDB_ERRSTR_CLIENTCONN                            = "A connection to the server at '%s' cannot be established ('%s')";
        public const string EDB_ERRSTR_CLIENTLOST                            = "The connection to the server at '%s' has been lost ('%s')";
        /// <summary>
        /// There is one quoted slot. The server side has no address slot, unlike the client-side
        /// lost-connection text above.
        /// </summary>
        public const string EDB_ERRSTR_SERVERLOST                            = "The client connection has been lost ('%s')";
        public const string EDB_ERRSTR_INVREQUEST                            = "An invalid or unknown request was sent to the server";
        public const string EDB_ERRSTR_ADDRBLOCK                             = "The IP address is blocked";
        public const string EDB_ERRSTR_ENCRYPTREQ                            = "An encrypted connection is required";
        /// <summary>
        /// This has no slots. Only the major version numbers are compared, according to the
        /// wording.
        /// </summary>
        public const string EDB_ERRSTR_WRONGVER                              = "The major version number of the client does not match the major version of the server";
        /// <summary>
        /// The slot takes the session ID, for example "The session ID 17 is no longer present on
        /// the server".
        /// </summary>
        public const string EDB_ERRSTR_SESSIONNOTFOUND                       = "The session ID %s is no longer present on the server";
        /// <summary>
        /// The slot takes the session ID. The current session is excluded from being disconnected
        /// or removed.
        /// </summary>
        public const string EDB_ERRSTR_SESSIONCURRENT                        = "The current session ID %s cannot be disconnected or removed";
        public const string EDB_ERRSTR_COMMS_RECONNECT                       = "The reconnection was cancelled";
        /// <summary>
        /// The send text and the receive texts that follow have no slots. They split a
        /// communication failure into sending, receiving, header, timeout, signature and size
        /// cases.
        /// </summary>
        public const string EDB_ERRSTR_COMMS_SEND                            = "There was an error while sending the stream";
        public const string EDB_ERRSTR_COMMS_RECV                            = "There was an error while receiving the stream";
        public const string EDB_ERRSTR_COMMS_RECVHDR                         = "The stream signature was not received";
        public const string EDB_ERRSTR_COMMS_RECVTIMEOUT                     = "Timed out while receiving stream";
        public const string EDB_ERRSTR_COMMS_RECVINVSIG                      = "The stream signature received is invalid";
        public const string EDB_ERRSTR_COMMS_RECVINVSIZE                     = "The stream size received is invalid";
        /// <summary>
        /// This is a backup header with kind, name and detail slots. The four texts after it fit
        /// the detail slot. The read, write and unknown texts take a file name of their own.
        /// </summary>
        public const string EDB_ERRSTR_BACKUP                                = "Error backing up the %s %s (%s)";
        public const string EDB_ERRSTR_BACKUPWRITEHDR                        = "Error writing the header to the backup";
        public const string EDB_ERRSTR_BACKUPREAD                            = "Error reading the file %s";
        public const string EDB_ERRSTR_BACKUPWRITE                           = "Error writing the file %s to the backup";
        /// <summary>
        /// There are two slots: the file name, then a further detail. Its wording is the same as
        /// EDB_ERRSTR_RESTOREUNKNOWN, so only the surrounding header tells backup and restore
        /// apart.
        /// </summary>
        public const string EDB_ERRSTR_BACKUPUNKNOWN                         = "Unknown error occurred with the file %s (%s)";
        /// <summary>
        /// This is a restore header with kind, name and detail slots, matching the backup header.
        /// </summary>
        public const string EDB_ERRSTR_RESTORE                               = "Error restoring the %s %s (%s)";
        /// <summary>
        /// This has no slots. It states that restoring the catalog and restoring individual tables
        /// cannot be combined.
        /// </summary>
        public const string EDB_ERRSTR_RESTORECATTABLE                       = "Restoration of individual tables is not permitted when also restoring the database catalog";
        public const string EDB_ERRSTR_RESTORECATALOG                        = "Cannot restore the catalog, the backup does not contain a catalog";
        public const string EDB_ERRSTR_RESTOREREADHDR                        = "Error reading the header from the backup";
        public const string EDB_ERRSTR_RESTOREINVHDR                         = "Invalid backup header signature";
        /// <summary>
        /// There are two slots: kind and name of the object whose version in the backup differs
        /// from the catalog.
        /// </summary>
        public const string EDB_ERRSTR_RESTORETABLEVER                       = "The %s %s version in the backup does not match the version in the database catalog";
        public const string EDB_ERRSTR_RESTOREREAD                           = "Error reading the file %s from the backup";
        public const string EDB_ERRSTR_RESTOREWRITE                          = "Error writing the backup to the file %s";
        public const string EDB_ERRSTR_RESTOREUNKNOWN                        = "Unknown error occurred with the file %s (%s)";
        /// <summary>
        /// This is a publish header with kind, name and detail slots. The unpublish header two
        /// lines down has the same shape.
        /// </summary>
        public const string EDB_ERRSTR_PUBLISH                               = "Error publishing the %s %s (%s)";
        public const string EDB_ERRSTR_PUBLISHTEMPORARY                      = "Cannot publish the %s %s";
        public const string EDB_ERRSTR_UNPUBLISH                             = "Error unpublishing the %s %s (%s)";
        public const string EDB_ERRSTR_UNPUBLISHTEMPORARY                    = "Cannot publish the %s %s";
        /// <summary>
        /// There are four slots in this order: file, object kind, object name, detail. With
        /// "orders.csv", "table", "Orders" and D, the text is "Error importing the file orders.csv
        /// into the table Orders (D)".
        /// </summary>
        public const string EDB_ERRSTR_IMPORT                                = "Error importing the file %s into the %s %s (%s)";
        public const string EDB_ERRSTR_IMPORTINCOMPLETE                      = "The import file is truncated or incomplete";
        /// <summary>
        /// The export order differs from the import text: object kind and name come first, then the
        /// file, then the detail. An argument list copied from the import call would put the file
        /// name in the kind slot.
        /// </summary>
        public const string EDB_ERRSTR_EXPORT                                = "Error exporting the %s %s to the file %s (%s)";
        public const string EDB_ERRSTR_EXPORTWRITE                           = "Error writing to the file";
        /// <summary>
        /// There are two slots: the format string, then a detail. The date and time component texts
        /// that follow fit the detail slot.
        /// </summary>
        public const string EDB_ERRSTR_FORMAT                                = "Error in the format string %s (%s)";
        /// <summary>
        /// These texts name the letters of the date format: y for year, m for month, d for day. The
        /// time texts below also use m, for minute, so m is read by context.
        /// </summary>
        public const string EDB_ERRSTR_TOOMANYDATECOMPS                      = "Too many date components";
        public const string EDB_ERRSTR_MISSINGDATECOMP                       = "Missing year (y), month (m), or day (d) component";
        public const string EDB_ERRSTR_INVALIDYEARCOMP                       = "Invalid year (y) component";
        public const string EDB_ERRSTR_INVALIDMONTHCOMP                      = "Invalid month (m) component";
        public const string EDB_ERRSTR_INVALIDDAYCOMP                        = "Invalid day (d) component";
        public const string EDB_ERRSTR_INVALIDDATE                           = "Invalid date or date format specified";
        /// <summary>
        /// The time format letters named here and below are h, m, s, z for milliseconds, and a for
        /// the 12-hour marker. Hour and minute are the two required components.
        /// </summary>
        public const string EDB_ERRSTR_TOOMANYTIMECOMPS                      = "Too many time components";
        public const string EDB_ERRSTR_MISSINGTIMECOMP                       = "Missing hour (h) or minute (m) component";
        public const string EDB_ERRSTR_INVALIDHOURCOMP                       = "Invalid hour (h) component";
        public const string EDB_ERRSTR_INVALIDMINUTECOMP                     = "Invalid minute (m) component";
        public const string EDB_ERRSTR_INVALIDSECONDCOMP                     = "Invalid second (s) component";
        public const string EDB_ERRSTR_INVALIDMSECONDCOMP                    = "Invalid millisecond (z) component";
        public const string EDB_ERRSTR_INVALID12HOURCOMP                     = "Invalid 12-hour (a) component";
        public const string EDB_ERRSTR_INVALIDTIME                           = "Invalid time or time format specified";
        /// <summary>
        /// These are display names of the data types. Several differ from the SQL type words
        /// further down, for example "SmallInt" here versus "SMALLINT", and "Interval Day To
        /// MSecond" versus the DAY ... MSECOND keyword pair.
        /// </summary>
        public const string EDB_TYPESTR_UNKNOWN                              = "Unknown";
        public const string EDB_TYPESTR_CHAR                                 = "Char";
        public const string EDB_TYPESTR_VARCHAR                              = "VarChar";
        public const string EDB_TYPESTR_GUID                                 = "GUID";
        public const string EDB_TYPESTR_BYTE                                 = "Byte";
        public const string EDB_TYPESTR_VARBYTE                              = "VarByte";
        public const string EDB_TYPESTR_BLOB                                 = "BLOB";
        public const string EDB_TYPESTR_CLOB                                 = "CLOB";
        public const string EDB_TYPESTR_BOOL                                 = "Boolean";
        public const string EDB_TYPESTR_INT16                                = "SmallInt";
        public const string EDB_TYPESTR_INT32                                = "Integer";
        public const string EDB_TYPESTR_INT64                                = "BigInt";
        public const string EDB_TYPESTR_FLOAT                                = "Float";
        public const string EDB_TYPESTR_DECIMAL                              = "Decimal";
        public const string EDB_TYPESTR_DATE                                 = "Date";
        public const string EDB_TYPESTR_TIME                                 = "Time";
        public const string EDB_TYPESTR_TIMESTAMP                            = "Timestamp";
        /// <summary>
        /// Each interval name is "Interval" followed by a start unit, optionally "To" and an end
        /// unit. "Interval Day To Second" covers days through seconds.
        /// </summary>
        public const string EDB_TYPESTR_YEARINTERVAL                         = "Interval Year";
        public const string EDB_TYPESTR_YEARMONTHINTERVAL                    = "Interval Year To Month";
        public const string EDB_TYPESTR_MONTHINTERVAL                        = "Interval Month";
        public const string EDB_TYPESTR_DAYINTERVAL                          = "Interval Day";
        public const string EDB_TYPESTR_DAYHOURINTERVAL                      = "Interval Day To Hour";
        public const string EDB_TYPESTR_DAYMININTERVAL                       = "Interval Day To Minute";
        public const string EDB_TYPESTR_DAYSECINTERVAL                       = "Interval Day To Second";
        public const string EDB_TYPESTR_DAYMSECINTERVAL                      = "Interval Day To MSecond";
        public const string EDB_TYPESTR_HOURINTERVAL                         = "Interval Hour";
        public const string EDB_TYPESTR_HOURMININTERVAL                      = "Interval Hour To Minute";
        public const string EDB_TYPESTR_HOURSECINTERVAL                      = "Interval Hour To Second";
        public const string EDB_TYPESTR_HOURMSECINTERVAL                     = "Interval Hour To MSecond";
        public const string EDB_TYPESTR_MININTERVAL                          = "Interval Minute";
        public const string EDB_TYPESTR_MINSECINTERVAL                       = "Interval Minute To Second";
        public const string EDB_TYPESTR_MINMSECINTERVAL                      = "Interval Minute To MSecond";
        public const string EDB_TYPESTR_SECINTERVAL                          = "Interval Second";
        public const string EDB_TYPESTR_SECMSECINTERVAL                      = "Interval Second To MSecond";
        public const string EDB_TYPESTR_MSECINTERVAL                         = "Interval MSecond";
        /// <summary>
        /// These repeat the interval unit ranges without the "Interval" prefix, for example "Day To
        /// Second" beside "Interval Day To Second".
        /// </summary>
        public const string EDB_TYPESTR_YEAR                                 = "Year";
        public const string EDB_TYPESTR_YEARMONTH                            = "Year To Month";
        public const string EDB_TYPESTR_MONTH                                = "Month";
        public const string EDB_TYPESTR_DAY                                  = "Day";
        public const string EDB_TYPESTR_DAYHOUR                              = "Day To Hour";
        public const string EDB_TYPESTR_DAYMIN                               = "Day To Minute";
        public const string EDB_TYPESTR_DAYSEC                               = "Day To Second";
        public const string EDB_TYPESTR_DAYMSEC                              = "Day To MSecond";
        public const string EDB_TYPESTR_HOUR                                 = "Hour";
        public const string EDB_TYPESTR_HOURMIN                              = "Hour To Minute";
        public const string EDB_TYPESTR_HOURSEC                              = "Hour To Second";
        public const string EDB_TYPESTR_HOURMSEC                             = "Hour To MSecond";
        public const string EDB_TYPESTR_MIN                                  = "Minute";
        public const string EDB_TYPESTR_MINSEC                               = "Minute To Second";
        public const string EDB_TYPESTR_MINMSEC                              = "Minute To MSecond";
        public const string EDB_TYPESTR_SEC                                  = "Second";
        public const string EDB_TYPESTR_SECMSEC                              = "Second To MSecond";
        public const string EDB_TYPESTR_MSEC                                 = "MSecond";
        /// <summary>
        /// These three attributes are in lower case, unlike the type names, so they can follow a
        /// type name in a sentence.
        /// </summary>
        public const string EDB_TYPESTR_LENGTH                               = "length";
        public const string EDB_TYPESTR_PRECISION                            = "precision";
        public const string EDB_TYPESTR_SCALE                                = "scale";
        /// <summary>
        /// These are one-line descriptions, one for each data type display name above, in the same
        /// order.
        /// </summary>
        public const string EDB_TYPEDESCSTR_CHAR                             = "Fixed-length character type";
        public const string EDB_TYPEDESCSTR_VARCHAR                          = "Variable-length character type";
        public const string EDB_TYPEDESCSTR_GUID                             = "GUID type (character)";
        public const string EDB_TYPEDESCSTR_BYTE                             = "Fixed-length binary type";
        public const string EDB_TYPEDESCSTR_VARBYTE                          = "Variable-length binary type";
        public const string EDB_TYPEDESCSTR_BLOB                             = "Large variable-length binary object type";
        public const string EDB_TYPEDESCSTR_CLOB                             = "Large variable-length character object type";
        public const string EDB_TYPEDESCSTR_BOOL                             = "Boolean type";
        public const string EDB_TYPEDESCSTR_INT16                            = "Signed 16-bit integer type";
        public const string EDB_TYPEDESCSTR_INT32                            = "Signed 32-bit integer type";
        public const string EDB_TYPEDESCSTR_INT64                            = "Signed 64-bit integer type";
        public const string EDB_TYPEDESCSTR_FLOAT                            = "Double-precision floating point type";
        /// <summary>
        /// This states a fixed maximum scale of 4. A scale above that would be reported through the
        /// maximum-scale text with the value 4.
        /// </summary>
        public const string EDB_TYPEDESCSTR_DECIMAL                          = "Fixed-point numeric type with a maximum scale of 4";
        public const string EDB_TYPEDESCSTR_DATE                             = "Date type";
        public const string EDB_TYPEDESCSTR_TIME                             = "Time type";
        public const string EDB_TYPEDESCSTR_TIMESTAMP                        = "Date and time type";
        /// <summary>
        /// These describe each interval as the span between two dates in the named units. From the
        /// hour intervals onward the wording becomes "dates and/or times".
        /// </summary>
        public const string EDB_TYPEDESCSTR_YEARINTERVAL                     = "Interval between two dates in years";
        public const string EDB_TYPEDESCSTR_YEARMONTHINTERVAL                = "Interval between two dates in years and months";
        public const string EDB_TYPEDESCSTR_MONTHINTERVAL                    = "Interval between two dates in months";
        public const string EDB_TYPEDESCSTR_DAYINTERVAL                      = "Interval between two dates in days";
        public const string EDB_TYPEDESCSTR_DAYHOURINTERVAL                  = "Interval between two dates in days and hours";
        public const string EDB_TYPEDESCSTR_DAYMININTERVAL                   = "Interval between two dates in days, hours, and minutes";
        public const string EDB_TYPEDESCSTR_DAYSECINTERVAL                   = "Interval between two dates in days, hours, minutes, and seconds";
        public const string EDB_TYPEDESCSTR_DAYMSECINTERVAL                  = "Interval between two dates in days, hours, minutes, seconds, and milliseconds";
        public const string EDB_TYPEDESCSTR_HOURINTERVAL                     = "Interval between two dates and/or times in hours";
        public const string EDB_TYPEDESCSTR_HOURMININTERVAL                  = "Interval between two dates and/or times in hours and minutes";
        public const string EDB_TYPEDESCSTR_HOURSECINTERVAL                  = "Interval between two dates and/or times in hours, minutes, and seconds";
        public const string EDB_TYPEDESCSTR_HOURMSECINTERVAL                 = "Interval between two dates and/or times in hours, minutes, seconds, and milliseconds";
        public const string EDB_TYPEDESCSTR_MININTERVAL                      = "Interval between two dates and/or times in minutes";
        public const string EDB_TYPEDESCSTR_MINSECINTERVAL                   = "Interval between two dates and/or times in minutes and seconds";
        public const string EDB_TYPEDESCSTR_MINMSECINTERVAL                  = "Interval between two dates and/or times in minutes, seconds, and milliseconds";
        public const string EDB_TYPEDESCSTR_SECINTERVAL                      = "Interval between two dates and/or times in seconds";
        public const string EDB_TYPEDESCSTR_SECMSECINTERVAL                  = "Interval between two dates and/or times in seconds and milliseconds";
        public const string EDB_TYPEDESCSTR_MSECINTERVAL                     = "Interval between two dates and/or times in milliseconds";
        /// <summary>
        /// These access words are in lower case and fit the third slot of the lock and unlock
        /// texts, for example "for shared access".
        /// </summary>
        public const string EDB_LOCKTYPESTR_NONE                             = "none";
        public const string EDB_LOCKTYPESTR_SHARED                           = "shared";
        public const string EDB_LOCKTYPESTR_EXCLUSIVE                        = "exclusive";
        public const string EDB_LOCKTYPESTR_READ                             = "read";
        public const string EDB_LOCKTYPESTR_WRITE                            = "write";
        public const string EDB_LOCKTYPESTR_TRANSACTION                      = "transaction";
        /// <summary>
        /// These three are display words for log categories. The short forms accepted for
        /// categories appear in SInvalidLogCategory at the end of the constants.
        /// </summary>
        public const string EDB_LOGCATTYPESTR_INFORMATION                    = "Information";
        public const string EDB_LOGCATTYPESTR_WARNING                        = "Warning";
        public const string EDB_LOGCATTYPESTR_ERROR                          = "Error";
        /// <summary>
        /// These Yes and No words fill the "Catalog Included" and "Compression" slots in the backup
        /// and restore log lines that follow.
        /// </summary>
        public const string EDB_LOGSTR_YES                                   = "Yes";
        public const string EDB_LOGSTR_NO                                    = "No";
        public const string EDB_LOGSTR_ALLTABLES                             = "All Tables";
        /// <summary>
        /// There are seven slots in order: database, backup name, path, tables, description,
        /// compression, catalog included. EDB_LOGSTR_ALLTABLES fits the tables slot, and Yes or No
        /// fits the last two.
        /// </summary>
        public const string EDB_LOGSTR_BACKUP                                = "Database: %s Backup Name: %s Path: %s Tables: %s Description: %s Compression: %s Catalog Included: %s";
        /// <summary>
        /// There are five slots. It drops Description and Compression from the backup line, so an
        /// argument list copied from the backup call would shift every value after Tables.
        /// </summary>
        public const string EDB_LOGSTR_RESTORE                               = "Database: %s Backup Name: %s Path: %s Tables: %s Catalog Included: %s";
        /// <summary>
        /// There are two slots: job name, then description.
        /// </summary>
        public const string EDB_LOGSTR_JOB                                   = "Job: %s Description: %s";
        /// <summary>
        /// The first entry is capitalised and the rest are lower case. The lower-case words read
        /// naturally in the "the %s %s" slots of the error texts, for example "The view Active does
        /// not exist".
        /// </summary>
        public const string EDB_CONFTYPESTR_TELRITIA                        = "TelriTia";
        public const string EDB_CONFTYPESTR_ENGINE                           = "engine";
        public const string EDB_CONFTYPESTR_SESSION                          = "session";
        public const string EDB_CONFTYPESTR_OBJECT                           = "object";
        public const string EDB_CONFTYPESTR_VALUE                            = "value";
        public const string EDB_CONFTYPESTR_CONFIGURATION                    = "configuration";
        public const string EDB_CONFTYPESTR_DATATYPE                         = "data type";
        public const string EDB_CONFTYPESTR_COLLATION                        = "collation";
        public const string EDB_CONFTYPESTR_AUTHORIZATION                    = "authorization";
        public const string EDB_CONFTYPESTR_PRIVILEGE                        = "privilege";
        public const string EDB_CONFTYPESTR_PRIVILEGEDOBJ                    = "privileged object";
        public const string EDB_CONFTYPESTR_GRANTEDROLE                      = "granted role";
        public const string EDB_CONFTYPESTR_USER                             = "user";
        public const string EDB_CONFTYPESTR_ROLE                             = "role";
        public const string EDB_CONFTYPESTR_CATALOG                          = "catalog";
        public const string EDB_CONFTYPESTR_SCHEMA                           = "schema";
        public const string EDB_CONFTYPESTR_MODULE                           = "module";
        public const string EDB_CONFTYPESTR_TEXTFILTER                       = "text filter";
        public const string EDB_CONFTYPESTR_WORDGENERATOR                    = "word generator";
        public const string EDB_CONFTYPESTR_PARAM                            = "parameter";
        public const string EDB_CONFTYPESTR_VARIABLE                         = "variable";
        public const string EDB_CONFTYPESTR_MIGRATOR                         = "migrator";
        public const string EDB_CONFTYPESTR_JOB                              = "job";
        public const string EDB_CONFTYPESTR_SCRIPT                           = "script";
        public const string EDB_CONFTYPESTR_DATABASE                         = "database";
        public const string EDB_CONFTYPESTR_CATALOGEXPR                      = "expression";
        /// <summary>
        /// This entry is spelled the same as EDB_CONFTYPESTR_ROUTINE, and the catalog statement
        /// entry is spelled the same as EDB_CONFTYPESTR_STATEMENT, so formatted messages show no
        /// difference between them.
        /// </summary>
        public const string EDB_CONFTYPESTR_CATALOGROUTINE                   = "routine";
        public const string EDB_CONFTYPESTR_CATALOGSTATEMENT                 = "statement";
        public const string EDB_CONFTYPESTR_COLUMN                           = "column";
        public const string EDB_CONFTYPESTR_COLUMNEXPR                       = "column expression";
        public const string EDB_CONFTYPESTR_DEFAULTEXPR                      = "default column expression";
        public const string EDB_CONFTYPESTR_COMPUTEEXPR                      = "computed column expression";
        public const string EDB_CONFTYPESTR_GENERATEEXPR                     = "generated column expression";
        public const string EDB_CONFTYPESTR_INDEXCOLUMN                      = "index column";
        public const string EDB_CONFTYPESTR_BOOKMARKCOLUMN                   = "bookmark column";
        public const string EDB_CONFTYPESTR_SOURCECONSTRAINT                 = "source constraint";
        public const string EDB_CONFTYPESTR_INDEX                            = "index";
        public const string EDB_CONFTYPESTR_CONSTRAINTCOLUMN                 = "constraint column";
        public const string EDB_CONFTYPESTR_CONSTRAINT                       = "constraint";
        /// <summary>
        /// These four constraint kinds fit the first slot of EDB_ERRSTR_CONSTRAINT. "primary key
        /// constraint", for example, produces "The primary key constraint ...".
        /// </summary>
        public const string EDB_CONFTYPESTR_PRIMARYKEY                       = "primary key constraint";
        public const string EDB_CONFTYPESTR_FOREIGNKEY                       = "foreign key constraint";
        public const string EDB_CONFTYPESTR_UNIQUE                           = "unique constraint";
        public const string EDB_CONFTYPESTR_CHECK                            = "check constraint";
        public const string EDB_CONFTYPESTR_CHECKEXPR                        = "check constraint expression";
        public const string EDB_CONFTYPESTR_TRIGGERCOLUMN                    = "trigger column";
        /// <summary>
        /// The trigger kinds include the SQL verb in upper case within otherwise lower-case text,
        /// for example "The INSERT trigger LogInsert ...".
        /// </summary>
        public const string EDB_CONFTYPESTR_INSERTTRIGGER                    = "INSERT trigger";
        public const string EDB_CONFTYPESTR_UPDATETRIGGER                    = "UPDATE trigger";
        public const string EDB_CONFTYPESTR_DELETETRIGGER                    = "DELETE trigger";
        public const string EDB_CONFTYPESTR_TRIGGER                          = "trigger";
        /// <summary>
        /// This entry is a two-word phrase, "table or view", for a slot where either kind may
        /// apply.
        /// </summary>
        public const string EDB_CONFTYPESTR_VIRTUALTABLE                     = "table or view";
        public const string EDB_CONFTYPESTR_QUERY                            = "query";
        public const string EDB_CONFTYPESTR_VIEW                             = "view";
        public const string EDB_CONFTYPESTR_TEMPVIEW                         = "derived table";
        public const string EDB_CONFTYPESTR_TABLE                            = "table";
        public const string EDB_CONFTYPESTR_TEMPTABLE                        = "temporary table";
        public const string EDB_CONFTYPESTR_REFTABLE                         = "referenced table";
        public const string EDB_CONFTYPESTR_ROUTINEPARAM                     = "routine parameter";
        public const string EDB_CONFTYPESTR_ROUTINE                          = "routine";
        public const string EDB_CONFTYPESTR_PROCEDUREPARAM                   = "procedure parameter";
        public const string EDB_CONFTYPESTR_PROCEDURE                        = "procedure";
        public const string EDB_CONFTYPESTR_FUNCTIONPARAM                    = "function parameter";
        public const string EDB_CONFTYPESTR_FUNCTION                         = "function";
        public const string EDB_CONFTYPESTR_STATEMENT                        = "statement";
        /// <summary>
        /// These are the names of catalog tables, written in PascalCase without spaces (Tables,
        /// TableColumns), mixed with value words shown inside those tables that may contain spaces
        /// ("Every X Days", "No Action").
        /// </summary>
        public const string EDB_CATTABLESTR_CATALOG                          = "Catalog";
        public const string EDB_CATTABLESTR_SCHEMA                           = "Schema";
        public const string EDB_CATTABLESTR_DATATYPES                        = "DataTypes";
        /// <summary>
        /// Several entries named with ODBC carry an "SQL" prefix in their text, such as SQLTypes
        /// here. The text, not the field name, is what a reader sees.
        /// </summary>
        public const string EDB_CATTABLESTR_ODBCTYPES                        = "SQLTypes";
        public const string EDB_CATTABLESTR_COLLATIONS                       = "Collations";
        public const string EDB_CATTABLESTR_LOGEVENTS                        = "LogEvents";
        public const string EDB_CATTABLESTR_SERVERSESSIONS                   = "ServerSessions";
        public const string EDB_CATTABLESTR_SERVERSESSIONLOCKS               = "ServerSessionLocks";
        public const string EDB_CATTABLESTR_SHARED                           = "Shared";
        public const string EDB_CATTABLESTR_EXCLUSIVE                        = "Exclusive";
        public const string EDB_CATTABLESTR_TRANSACTION                      = "Transaction";
        public const string EDB_CATTABLESTR_ROW                              = "Row";
        public const string EDB_CATTABLESTR_BACKUPS                          = "Backups";
        public const string EDB_CATTABLESTR_AUTHORIZATIONS                   = "Authorizations";
        public const string EDB_CATTABLESTR_USERS                            = "Users";
        public const string EDB_CATTABLESTR_ROLES                            = "Roles";
        public const string EDB_CATTABLESTR_USERROLES                        = "UserRoles";
        public const string EDB_CATTABLESTR_DBPRIVILEGES                     = "DatabasePrivileges";
        public const string EDB_CATTABLESTR_DATABASES                        = "Databases";
        public const string EDB_CATTABLESTR_MODULES                          = "Modules";
        public const string EDB_CATTABLESTR_EXTERNALMODULE                   = "External Routines";
        public const string EDB_CATTABLESTR_TEXTFILTER                       = "Text Filter";
        public const string EDB_CATTABLESTR_WORDGENERATOR                    = "Word Generator";
        public const string EDB_CATTABLESTR_MIGRATOR                         = "Migrator";
        public const string EDB_CATTABLESTR_TEXTFILTERS                      = "TextFilters";
        public const string EDB_CATTABLESTR_WORDGENERATORS                   = "WordGenerators";
        public const string EDB_CATTABLESTR_MIGRATORS                        = "Migrators";
        public const string EDB_CATTABLESTR_MIGRATORPARAMS                   = "MigratorParams";
        /// <summary>
        /// These six schedule words name how often a job runs. "Every X Days" and "Every X Weeks"
        /// keep the letter X literally, with no %s slot.
        /// </summary>
        public const string EDB_CATTABLESTR_RUNONCE                          = "Once";
        public const string EDB_CATTABLESTR_RUNDAILY                         = "Daily";
        public const string EDB_CATTABLESTR_RUNWEEKLY                        = "Weekly";
        public const string EDB_CATTABLESTR_RUNMONTHLY                       = "Monthly";
        public const string EDB_CATTABLESTR_RUNBYDAY                         = "Every X Days";
        public const string EDB_CATTABLESTR_RUNBYWEEK                        = "Every X Weeks";
        public const string EDB_CATTABLESTR_JOBS                             = "Jobs";
        public const string EDB_CATTABLESTR_TABLEPRIVILEGES                  = "TablePrivileges";
        public const string EDB_CATTABLESTR_ODBCTABLEPRIVILEGES              = "SQLTablePrivileges";
        public const string EDB_CATTABLESTR_TABLES                           = "Tables";
        public const string EDB_CATTABLESTR_ODBCTABLES                       = "SQLTables";
        public const string EDB_CATTABLESTR_TEMPTABLES                       = "TemporaryTables";
        public const string EDB_CATTABLESTR_COLUMNS                          = "TableColumns";
        public const string EDB_CATTABLESTR_ODBCCOLUMNS                      = "SQLColumns";
        public const string EDB_CATTABLESTR_ODBCSPECIALCOLUMNS               = "SQLSpecialColumns";
        public const string EDB_CATTABLESTR_ODBCCOLUMNPRIVILEGES             = "SQLColumnPrivileges";
        public const string EDB_CATTABLESTR_YES                              = "Yes";
        public const string EDB_CATTABLESTR_NO                               = "No";
        public const string EDB_CATTABLESTR_CONSTRAINTS                      = "Constraints";
        public const string EDB_CATTABLESTR_CONSTRAINTCOLUMNS                = "ConstraintColumns";
        public const string EDB_CATTABLESTR_ODBCPRIMARYKEYS                  = "SQLPrimaryKeys";
        public const string EDB_CATTABLESTR_ODBCFOREIGNKEYS                  = "SQLForeignKeys";
        public const string EDB_CATTABLESTR_BEFORE                           = "Before";
        public const string EDB_CATTABLESTR_AFTER                            = "After";
        public const string EDB_CATTABLESTR_INSERT                           = "Insert";
        public const string EDB_CATTABLESTR_UPDATE                           = "Update";
        public const string EDB_CATTABLESTR_DELETE                           = "Delete";
        public const string EDB_CATTABLESTR_TRIGGERS                         = "Triggers";
        public const string EDB_CATTABLESTR_TRIGGERCOLUMNS                   = "TriggerColumns";
        public const string EDB_CATTABLESTR_VIEWPRIVILEGES                   = "ViewPrivileges";
        public const string EDB_CATTABLESTR_VIEWS                            = "Views";
        public const string EDB_CATTABLESTR_TEMPVIEWS                        = "TemporaryViews";
        public const string EDB_CATTABLESTR_VIEWCOLUMNS                      = "ViewColumns";
        /// <summary>
        /// These two values describe when a generated column is produced: Always, or By Default.
        /// </summary>
        public const string EDB_CATTABLESTR_ALWAYS                           = "Always";
        public const string EDB_CATTABLESTR_BYDEFAULT                        = "By Default";
        public const string EDB_CATTABLESTR_INDEXES                          = "Indexes";
        public const string EDB_CATTABLESTR_INDEX                            = "Index";
        public const string EDB_CATTABLESTR_ODBCSTATISTICS                   = "SQLStatistics";
        public const string EDB_CATTABLESTR_PRIMARY                          = "Primary Key";
        public const string EDB_CATTABLESTR_FOREIGN                          = "Foreign Key";
        /// <summary>
        /// These are the referential action values shown for constraints. They correspond to the
        /// NO, ACTION, CASCADE and RESTRICT keywords, plus Set Null and Set Default.
        /// </summary>
        public const string EDB_CATTABLESTR_NONE                             = "No Action";
        public const string EDB_CATTABLESTR_CASCADE                          = "Cascade";
        public const string EDB_CATTABLESTR_SETNULL                          = "Set Null";
        public const string EDB_CATTABLESTR_SETDEFAULT                       = "Set Default";
        public const string EDB_CATTABLESTR_RESTRICT                         = "Restrict";
        public const string EDB_CATTABLESTR_UNIQUE                           = "Unique";
        public const string EDB_CATTABLESTR_CHECK                            = "Check";
        public const string EDB_CATTABLESTR_TEXT                             = "Text Index";
        public const string EDB_CATTABLESTR_INDEXCOLUMNS                     = "IndexColumns";
        public const string EDB_CATTABLESTR_SQLROUTINE                       = "SQL";
        public const string EDB_CATTABLESTR_EXTERNALROUTINE                  = "External";
        public const string EDB_CATTABLESTR_PROCPRIVILEGES                   = "ProcedurePrivileges";
        public const string EDB_CATTABLESTR_UNKNOWNPARAM                     = "Unknown";
        /// <summary>
        /// The parameter direction values are short forms: In, Out, InOut, with Unknown for an
        /// undetermined direction.
        /// </summary>
        public const string EDB_CATTABLESTR_INPUTPARAM                       = "In";
        public const string EDB_CATTABLESTR_OUTPUTPARAM                      = "Out";
        public const string EDB_CATTABLESTR_INPUTOUTPUTPARAM                 = "InOut";
        public const string EDB_CATTABLESTR_PROCPARAMS                       = "ProcedureParams";
        public const string EDB_CATTABLESTR_PROCEDURES                       = "Procedures";
        public const string EDB_CATTABLESTR_ODBCPROCEDURES                   = "SQLProcedures";
        public const string EDB_CATTABLESTR_ODBCPROCCOLUMNS                  = "SQLProcedureColumns";
        public const string EDB_CATTABLESTR_FUNCPRIVILEGES                   = "FunctionPrivileges";
        public const string EDB_CATTABLESTR_FUNCPARAMS                       = "FunctionParams";
        public const string EDB_CATTABLESTR_FUNCTIONS                        = "Functions";
        public const string EDB_EXPRTYPESTR_EXPR                             = "expression";
        public const string EDB_EXPRTYPESTR_STATEMENT                        = "statement";
        public const string EDB_EXPRTYPESTR_ROUTINE                          = "routine";
        public const string EDB_EXPRTYPESTR_FILTEREXPR                       = "filter expression";
        /// <summary>
        /// These are the upper-case words of the SQL dialect. Many are referenced again by the
        /// keyword arrays below, so changing one of these texts also changes the matching array
        /// entry.
        /// </summary>
        public const string EDB_EXPRSTR_BEGIN                                = "BEGIN";
        public const string EDB_EXPRSTR_END                                  = "END";
        public const string EDB_EXPRSTR_EXTERNAL                             = "EXTERNAL";
        public const string EDB_EXPRSTR_NAME                                 = "NAME";
        public const string EDB_EXPRSTR_DECLARE                              = "DECLARE";
        public const string EDB_EXPRSTR_CURSOR                               = "CURSOR";
        public const string EDB_EXPRSTR_SENSITIVE                            = "SENSITIVE";
        public const string EDB_EXPRSTR_INSENSITIVE                          = "INSENSITIVE";
        public const string EDB_EXPRSTR_ASENSITIVE                           = "ASENSITIVE";
        public const string EDB_EXPRSTR_STATEMENT                            = "STATEMENT";
        public const string EDB_EXPRSTR_OPEN                                 = "OPEN";
        public const string EDB_EXPRSTR_CLOSE                                = "CLOSE";
        public const string EDB_EXPRSTR_FETCH                                = "FETCH";
        public const string EDB_EXPRSTR_NEXT                                 = "NEXT";
        public const string EDB_EXPRSTR_PRIOR                                = "PRIOR";
        public const string EDB_EXPRSTR_ABSOLUTE                             = "ABSOLUTE";
        public const string EDB_EXPRSTR_RELATIVE                             = "RELATIVE";
        public const string EDB_EXPRSTR_CURSOR_SENSITIVITY                   = "CURSOR_SENSITIVITY";
        public const string EDB_EXPRSTR_RAISE                                = "RAISE";
        public const string EDB_EXPRSTR_ERROR                                = "ERROR";
        public const string EDB_EXPRSTR_CODE                                 = "CODE";
        public const string EDB_EXPRSTR_MESSAGE                              = "MESSAGE";
        public const string EDB_EXPRSTR_EXCEPTION                            = "EXCEPTION";
        public const string EDB_EXPRSTR_CALL                                 = "CALL";
        public const string EDB_EXPRSTR_LOOP                                 = "LOOP";
        public const string EDB_EXPRSTR_REPEAT                               = "REPEAT";
        public const string EDB_EXPRSTR_UNTIL                                = "UNTIL";
        public const string EDB_EXPRSTR_WHILE                                = "WHILE";
        public const string EDB_EXPRSTR_ITERATE                              = "ITERATE";
        public const string EDB_EXPRSTR_LEAVE                                = "LEAVE";
        public const string EDB_EXPRSTR_DO                                   = "DO";
        public const string EDB_EXPRSTR_AS                                   = "AS";
        public const string EDB_EXPRSTR_ALL                                  = "ALL";
        public const string EDB_EXPRSTR_SELECT                               = "SELECT";
        public const string EDB_EXPRSTR_INSERT                               = "INSERT";
        public const string EDB_EXPRSTR_INTO                                 = "INTO";
        public const string EDB_EXPRSTR_VALUES                               = "VALUES";
        public const string EDB_EXPRSTR_UPDATE                               = "UPDATE";
        public const string EDB_EXPRSTR_DELETE                               = "DELETE";
        public const string EDB_EXPRSTR_CREATE                               = "CREATE";
        public const string EDB_EXPRSTR_PREPARE                              = "PREPARE";
        public const string EDB_EXPRSTR_EXECUTE                              = "EXECUTE";
        public const string EDB_EXPRSTR_IMMEDIATE                            = "IMMEDIATE";
        public const string EDB_EXPRSTR_UNPREPARE                            = "UNPREPARE";
        public const string EDB_EXPRSTR_GRANT                                = "GRANT";
        public const string EDB_EXPRSTR_REVOKE                               = "REVOKE";
        public const string EDB_EXPRSTR_PRIVILEGES                           = "PRIVILEGES";
        public const string EDB_EXPRSTR_ALTER                                = "ALTER";
        public const string EDB_EXPRSTR_EMPTY                                = "EMPTY";
        public const string EDB_EXPRSTR_OPTIMIZE                             = "OPTIMIZE";
        public const string EDB_EXPRSTR_USING                                = "USING";
        public const string EDB_EXPRSTR_EXPORT                               = "EXPORT";
        public const string EDB_EXPRSTR_IMPORT                               = "IMPORT";
        public const string EDB_EXPRSTR_QUOTE                                = "QUOTE";
        public const string EDB_EXPRSTR_FORMAT                               = "FORMAT";
        public const string EDB_EXPRSTR_LITERAL                              = "LITERAL";
        /// <summary>
        /// AM and PM are the two markers that the 12-hour time component (format letter a) refers
        /// to in the time format texts.
        /// </summary>
        public const string EDB_EXPRSTR_AM                                   = "AM";
        public const string EDB_EXPRSTR_PM                                   = "PM";
        public const string EDB_EXPRSTR_USE                                  = "USE";
        public const string EDB_EXPRSTR_ROWS                                 = "ROWS";
        public const string EDB_EXPRSTR_REPAIR                               = "REPAIR";
        public const string EDB_EXPRSTR_DROP                                 = "DROP";
        public const string EDB_EXPRSTR_MAINTAIN                             = "MAINTAIN";
        public const string EDB_EXPRSTR_START                                = "START";
        public const string EDB_EXPRSTR_TRANSACTION                          = "TRANSACTION";
        public const string EDB_EXPRSTR_ROLLBACK                             = "ROLLBACK";
        public const string EDB_EXPRSTR_COMMIT                               = "COMMIT";
        public const string EDB_EXPRSTR_WORK                                 = "WORK";
        public const string EDB_EXPRSTR_BACKUP                               = "BACKUP";
        public const string EDB_EXPRSTR_BACKUPS                              = "BACKUPS";
        public const string EDB_EXPRSTR_INCLUDE                              = "INCLUDE";
        public const string EDB_EXPRSTR_RESTORE                              = "RESTORE";
        public const string EDB_EXPRSTR_MIGRATE                              = "MIGRATE";
        public const string EDB_EXPRSTR_SERVER                               = "SERVER";
        public const string EDB_EXPRSTR_DISCONNECT                           = "DISCONNECT";
        public const string EDB_EXPRSTR_REMOVE                               = "REMOVE";
        public const string EDB_EXPRSTR_ADD                                  = "ADD";
        public const string EDB_EXPRSTR_REDEFINE                             = "REDEFINE";
        public const string EDB_EXPRSTR_COLUMN                               = "COLUMN";
        public const string EDB_EXPRSTR_AT                                   = "AT";
        public const string EDB_EXPRSTR_COLLATE                              = "COLLATE";
        public const string EDB_EXPRSTR_COMPUTED                             = "COMPUTED";
        public const string EDB_EXPRSTR_GENERATED                            = "GENERATED";
        public const string EDB_EXPRSTR_ALWAYS                               = "ALWAYS";
        public const string EDB_EXPRSTR_INCREMENT                            = "INCREMENT";
        public const string EDB_EXPRSTR_DATABASE                             = "DATABASE";
        public const string EDB_EXPRSTR_MEMORY                               = "MEMORY";
        public const string EDB_EXPRSTR_KEEP                                 = "KEEP";
        public const string EDB_EXPRSTR_CONTENTS                             = "CONTENTS";
        public const string EDB_EXPRSTR_USER                                 = "USER";
        public const string EDB_EXPRSTR_PASSWORD                             = "PASSWORD";
        public const string EDB_EXPRSTR_ROLE                                 = "ROLE";
        public const string EDB_EXPRSTR_TABLE                                = "TABLE";
        public const string EDB_EXPRSTR_TEMPORARY                            = "TEMPORARY";
        public const string EDB_EXPRSTR_INCLUDING                            = "INCLUDING";
        public const string EDB_EXPRSTR_EXCLUDING                            = "EXCLUDING";
        public const string EDB_EXPRSTR_DEFAULTS                             = "DEFAULTS";
        public const string EDB_EXPRSTR_TABLES                               = "TABLES";
        public const string EDB_EXPRSTR_VIEW                                 = "VIEW";
        public const string EDB_EXPRSTR_INDEX                                = "INDEX";
        public const string EDB_EXPRSTR_TRIGGER                              = "TRIGGER";
        public const string EDB_EXPRSTR_BEFORE                               = "BEFORE";
        public const string EDB_EXPRSTR_AFTER                                = "AFTER";
        public const string EDB_EXPRSTR_PROCEDURE                            = "PROCEDURE";
        public const string EDB_EXPRSTR_FUNCTION                             = "FUNCTION";
        public const string EDB_EXPRSTR_PUBLISH                              = "PUBLISH";
        public const string EDB_EXPRSTR_UNPUBLISH                            = "UNPUBLISH";
        public const string EDB_EXPRSTR_PUBLISHER                            = "PUBLISHER";
        public const string EDB_EXPRSTR_SUBSCRIBER                           = "SUBSCRIBER";
        public const string EDB_EXPRSTR_HOST                                 = "HOST";
        public const string EDB_EXPRSTR_ADDRESS                              = "ADDRESS";
        public const string EDB_EXPRSTR_SERVICE                              = "SERVICE";
        public const string EDB_EXPRSTR_PORT                                 = "PORT";
        public const string EDB_EXPRSTR_TIMEOUT                              = "TIMEOUT";
        public const string EDB_EXPRSTR_SUBSCRIPTION                         = "SUBSCRIPTION";
        public const string EDB_EXPRSTR_SYNCHRONIZE                          = "SYNCHRONIZE";
        public const string EDB_EXPRSTR_SCRIPT                               = "SCRIPT";
        public const string EDB_EXPRSTR_CONSTRAINT                           = "CONSTRAINT";
        public const string EDB_EXPRSTR_CONSTRAINTS                          = "CONSTRAINTS";
        public const string EDB_EXPRSTR_PRIMARY                              = "PRIMARY";
        public const string EDB_EXPRSTR_FOREIGN                              = "FOREIGN";
        public const string EDB_EXPRSTR_KEY                                  = "KEY";
        public const string EDB_EXPRSTR_REFERENCES                           = "REFERENCES";
        public const string EDB_EXPRSTR_CASCADE                              = "CASCADE";
        public const string EDB_EXPRSTR_RESTRICT                             = "RESTRICT";
        public const string EDB_EXPRSTR_NO                                   = "NO";
        public const string EDB_EXPRSTR_ACTION                               = "ACTION";
        public const string EDB_EXPRSTR_CHECK                                = "CHECK";
        public const string EDB_EXPRSTR_OPTION                               = "OPTION";
        public const string EDB_EXPRSTR_PATH                                 = "PATH";
        public const string EDB_EXPRSTR_CATALOG                              = "CATALOG";
        public const string EDB_EXPRSTR_LOCK                                 = "LOCK";
        public const string EDB_EXPRSTR_FILE                                 = "FILE";
        public const string EDB_EXPRSTR_SESSION                              = "SESSION";
        public const string EDB_EXPRSTR_DEFAULT                              = "DEFAULT";
        public const string EDB_EXPRSTR_MODULE                               = "MODULE";
        public const string EDB_EXPRSTR_TEXT                                 = "TEXT";
        public const string EDB_EXPRSTR_FILTER                               = "FILTER";
        public const string EDB_EXPRSTR_TYPE                                 = "TYPE";
        public const string EDB_EXPRSTR_INDEXED                              = "INDEXED";
        public const string EDB_EXPRSTR_WORD                                 = "WORD";
        public const string EDB_EXPRSTR_GENERATOR                            = "GENERATOR";
        public const string EDB_EXPRSTR_MIGRATOR                             = "MIGRATOR";
        public const string EDB_EXPRSTR_CONTAINS                             = "CONTAINS";
        public const string EDB_EXPRSTR_DOES                                 = "DOES";
        public const string EDB_EXPRSTR_CONTAIN                              = "CONTAIN";
        public const string EDB_EXPRSTR_ROW                                  = "ROW";
        public const string EDB_EXPRSTR_BUFFER                               = "BUFFER";
        public const string EDB_EXPRSTR_SIZE                                 = "SIZE";
        public const string EDB_EXPRSTR_UNIQUE                               = "UNIQUE";
        public const string EDB_EXPRSTR_COMPRESSION                          = "COMPRESSION";
        public const string EDB_EXPRSTR_NONE                                 = "NONE";
        public const string EDB_EXPRSTR_PAGE                                 = "PAGE";
        public const string EDB_EXPRSTR_BLOCK                                = "BLOCK";
        public const string EDB_EXPRSTR_DESCRIPTION                          = "DESCRIPTION";
        public const string EDB_EXPRSTR_VERSION                              = "VERSION";
        public const string EDB_EXPRSTR_FLUSH                                = "FLUSH";
        public const string EDB_EXPRSTR_LAST                                 = "LAST";
        public const string EDB_EXPRSTR_RIGHT                                = "RIGHT";
        public const string EDB_EXPRSTR_LEFT                                 = "LEFT";
        public const string EDB_EXPRSTR_FULL                                 = "FULL";
        public const string EDB_EXPRSTR_JOIN                                 = "JOIN";
        public const string EDB_EXPRSTR_INNER                                = "INNER";
        public const string EDB_EXPRSTR_OUTER                                = "OUTER";
        public const string EDB_EXPRSTR_WHERE                                = "WHERE";
        public const string EDB_EXPRSTR_ORDER                                = "ORDER";
        public const string EDB_EXPRSTR_GROUP                                = "GROUP";
        public const string EDB_EXPRSTR_HAVING                               = "HAVING";
        public const string EDB_EXPRSTR_ON                                   = "ON";
        public const string EDB_EXPRSTR_ASC                                  = "ASC";
        public const string EDB_EXPRSTR_ASCENDING                            = "ASCENDING";
        public const string EDB_EXPRSTR_DESC                                 = "DESC";
        public const string EDB_EXPRSTR_DESCENDING                           = "DESCENDING";
        /// <summary>
        /// These two words are query options. NOJOINOPTIMIZE matches the plan text that reports
        /// joins left in their declared order.
        /// </summary>
        public const string EDB_EXPRSTR_NOJOINOPTIMIZE                       = "NOJOINOPTIMIZE";
        public const string EDB_EXPRSTR_JOINOPTIMIZECOSTS                    = "JOINOPTIMIZECOSTS";
        public const string EDB_EXPRSTR_ENCRYPTED                            = "ENCRYPTED";
        public const string EDB_EXPRSTR_UNENCRYPTED                          = "UNENCRYPTED";
        public const string EDB_EXPRSTR_WITH                                 = "WITH";
        public const string EDB_EXPRSTR_WITHOUT                              = "WITHOUT";
        public const string EDB_EXPRSTR_DATA                                 = "DATA";
        public const string EDB_EXPRSTR_BY                                   = "BY";
        public const string EDB_EXPRSTR_UNION                                = "UNION";
        public const string EDB_EXPRSTR_INTERSECT                            = "INTERSECT";
        public const string EDB_EXPRSTR_EXCEPT                               = "EXCEPT";
        public const string EDB_EXPRSTR_RANGE                                = "RANGE";
        public const string EDB_EXPRSTR_DISTINCT                             = "DISTINCT";
        public const string EDB_EXPRSTR_SET                                  = "SET";
        public const string EDB_EXPRSTR_PROGRESS                             = "PROGRESS";
        public const string EDB_EXPRSTR_STATUS                               = "STATUS";
        public const string EDB_EXPRSTR_MAXROWCOUNT                          = "MAXROWCOUNT";
        public const string EDB_EXPRSTR_DELIMITER                            = "DELIMITER";
        public const string EDB_EXPRSTR_HEADERS                              = "HEADERS";
        public const string EDB_EXPRSTR_COLUMNS                              = "COLUMNS";
        /// <summary>
        /// These three operators are the only non-word texts in this group, and each is two
        /// characters long.
        /// </summary>
        public const string EDB_EXPRSTR_NOTEQUAL                             = "<>";
        public const string EDB_EXPRSTR_GREATEREQUAL                         = ">=";
        public const string EDB_EXPRSTR_LESSEQUAL                            = "<=";
        /// <summary>
        /// These texts are in lower case, unlike the other EDB_EXPRSTR_* words. "ts" and "oj" are
        /// two letters, "d" and "t" a single letter.
        /// </summary>
        public const string EDB_EXPRSTR_ESCAPE_DATE                          = "d";
        public const string EDB_EXPRSTR_ESCAPE_TIME                          = "t";
        public const string EDB_EXPRSTR_ESCAPE_TIMESTAMP                     = "ts";
        public const string EDB_EXPRSTR_ESCAPE_INTERVAL                      = "interval";
        public const string EDB_EXPRSTR_ESCAPE_JOIN                          = "oj";
        public const string EDB_EXPRSTR_ESCAPE_ESCAPE                        = "escape";
        public const string EDB_EXPRSTR_ESCAPE_FUNCTION                      = "fn";
        public const string EDB_EXPRSTR_ESCAPE_CALL                          = "call";
        public const string EDB_EXPRSTR_NOT                                  = "NOT";
        public const string EDB_EXPRSTR_AND                                  = "AND";
        public const string EDB_EXPRSTR_OR                                   = "OR";
        public const string EDB_EXPRSTR_TRUE                                 = "TRUE";
        public const string EDB_EXPRSTR_FALSE                                = "FALSE";
        public const string EDB_EXPRSTR_IS                                   = "IS";
        public const string EDB_EXPRSTR_NULL                                 = "NULL";
        public const string EDB_EXPRSTR_NULLABLE                             = "NULLABLE";
        public const string EDB_EXPRSTR_MOVE                                 = "MOVE";
        /// <summary>
        /// These five texts name current-value functions for date, time, timestamp, GUID and user.
        /// UTC follows as a separate word.
        /// </summary>
        public const string EDB_EXPRSTR_CURDATE                              = "CURRENT_DATE";
        public const string EDB_EXPRSTR_CURTIME                              = "CURRENT_TIME";
        public const string EDB_EXPRSTR_CURTIMESTAMP                         = "CURRENT_TIMESTAMP";
        public const string EDB_EXPRSTR_UTC                                  = "UTC";
        public const string EDB_EXPRSTR_CURGUID                              = "CURRENT_GUID";
        public const string EDB_EXPRSTR_CURUSER                              = "CURRENT_USER";
        public const string EDB_EXPRSTR_DATE                                 = "DATE";
        public const string EDB_EXPRSTR_LIKE                                 = "LIKE";
        public const string EDB_EXPRSTR_ESCAPE                               = "ESCAPE";
        public const string EDB_EXPRSTR_BETWEEN                              = "BETWEEN";
        public const string EDB_EXPRSTR_IN                                   = "IN";
        public const string EDB_EXPRSTR_OUT                                  = "OUT";
        public const string EDB_EXPRSTR_INOUT                                = "INOUT";
        public const string EDB_EXPRSTR_RETURNS                              = "RETURNS";
        /// <summary>
        /// These are aggregate words. EDB_CORRELATESTR_* further down holds the matching phrases,
        /// such as "SUM of", for these names.
        /// </summary>
        public const string EDB_EXPRSTR_AVG                                  = "AVG";
        public const string EDB_EXPRSTR_STDDEV                               = "STDDEV";
        public const string EDB_EXPRSTR_COUNT                                = "COUNT";
        public const string EDB_EXPRSTR_MAX                                  = "MAX";
        public const string EDB_EXPRSTR_MIN                                  = "MIN";
        public const string EDB_EXPRSTR_SUM                                  = "SUM";
        public const string EDB_EXPRSTR_SUMSQUARE                            = "SUMSQUARE";
        public const string EDB_EXPRSTR_RUNSUM                               = "RUNSUM";
        /// <summary>
        /// Several functions have two names, for example LOWER and LCASE, UPPER and UCASE,
        /// SUBSTRING and SUBSTR, CEILING and CEIL, TRUNCATE and TRUNC.
        /// </summary>
        public const string EDB_EXPRSTR_LOWER                                = "LOWER";
        public const string EDB_EXPRSTR_LCASE                                = "LCASE";
        public const string EDB_EXPRSTR_UPPER                                = "UPPER";
        public const string EDB_EXPRSTR_UCASE                                = "UCASE";
        public const string EDB_EXPRSTR_SUBSTRING                            = "SUBSTRING";
        public const string EDB_EXPRSTR_SUBSTR                               = "SUBSTR";
        public const string EDB_EXPRSTR_REPLACE                              = "REPLACE";
        public const string EDB_EXPRSTR_OCCURS                               = "OCCURS";
        public const string EDB_EXPRSTR_CHARACTERLENGTH                      = "CHARACTER_LENGTH";
        public const string EDB_EXPRSTR_CHARLENGTH                           = "CHAR_LENGTH";
        public const string EDB_EXPRSTR_LENGTH                               = "LENGTH";
        public const string EDB_EXPRSTR_POS                                  = "POS";
        public const string EDB_EXPRSTR_POSITION                             = "POSITION";
        public const string EDB_EXPRSTR_FROM                                 = "FROM";
        public const string EDB_EXPRSTR_FOR                                  = "FOR";
        public const string EDB_EXPRSTR_TRIM                                 = "TRIM";
        public const string EDB_EXPRSTR_ALLTRIM                              = "ALLTRIM";
        public const string EDB_EXPRSTR_LEADING                              = "LEADING";
        public const string EDB_EXPRSTR_TRAILING                             = "TRAILING";
        public const string EDB_EXPRSTR_BOTH                                 = "BOTH";
        public const string EDB_EXPRSTR_LTRIM                                = "LTRIM";
        public const string EDB_EXPRSTR_RTRIM                                = "RTRIM";
        public const string EDB_EXPRSTR_CONCAT                               = "CONCAT";
        public const string EDB_EXPRSTR_CAST                                 = "CAST";
        public const string EDB_EXPRSTR_EXTRACT                              = "EXTRACT";
        public const string EDB_EXPRSTR_IF                                   = "IF";
        public const string EDB_EXPRSTR_CASE                                 = "CASE";
        public const string EDB_EXPRSTR_WHEN                                 = "WHEN";
        public const string EDB_EXPRSTR_THEN                                 = "THEN";
        public const string EDB_EXPRSTR_ELSEIF                               = "ELSEIF";
        public const string EDB_EXPRSTR_ELSE                                 = "ELSE";
        public const string EDB_EXPRSTR_RETURN                               = "RETURN";
        public const string EDB_EXPRSTR_NULLIF                               = "NULLIF";
        public const string EDB_EXPRSTR_COALESCE                             = "COALESCE";
        public const string EDB_EXPRSTR_IFNULL                               = "IFNULL";
        public const string EDB_EXPRSTR_EXISTS                               = "EXISTS";
        public const string EDB_EXPRSTR_ABS                                  = "ABS";
        public const string EDB_EXPRSTR_ROUND                                = "ROUND";
        public const string EDB_EXPRSTR_TO                                   = "TO";
        public const string EDB_EXPRSTR_MOD                                  = "MOD";
        public const string EDB_EXPRSTR_ACOS                                 = "ACOS";
        public const string EDB_EXPRSTR_ASIN                                 = "ASIN";
        public const string EDB_EXPRSTR_ATAN                                 = "ATAN";
        public const string EDB_EXPRSTR_ATAN2                                = "ATAN2";
        public const string EDB_EXPRSTR_CEILING                              = "CEILING";
        public const string EDB_EXPRSTR_CEIL                                 = "CEIL";
        public const string EDB_EXPRSTR_COS                                  = "COS";
        public const string EDB_EXPRSTR_COT                                  = "COT";
        public const string EDB_EXPRSTR_DEGREES                              = "DEGREES";
        public const string EDB_EXPRSTR_EXP                                  = "EXP";
        public const string EDB_EXPRSTR_FLOOR                                = "FLOOR";
        public const string EDB_EXPRSTR_LOG                                  = "LOG";
        public const string EDB_EXPRSTR_LOG10                                = "LOG10";
        public const string EDB_EXPRSTR_PI                                   = "PI";
        public const string EDB_EXPRSTR_POWER                                = "POWER";
        public const string EDB_EXPRSTR_RADIANS                              = "RADIANS";
        public const string EDB_EXPRSTR_RAND                                 = "RAND";
        public const string EDB_EXPRSTR_SIGN                                 = "SIGN";
        public const string EDB_EXPRSTR_SIN                                  = "SIN";
        public const string EDB_EXPRSTR_SQRT                                 = "SQRT";
        public const string EDB_EXPRSTR_TAN                                  = "TAN";
        public const string EDB_EXPRSTR_TRUNCATE                             = "TRUNCATE";
        public const string EDB_EXPRSTR_TRUNC                                = "TRUNC";
        public const string EDB_EXPRSTR_TEXTSEARCH                           = "TEXTSEARCH";
        public const string EDB_EXPRSTR_TEXTOCCURS                           = "TEXTOCCURS";
        public const string EDB_EXPRSTR_ERRORCODE                            = "ERRORCODE";
        public const string EDB_EXPRSTR_ERRORMSG                             = "ERRORMSG";
        public const string EDB_EXPRSTR_ABORT                                = "ABORT";
        public const string EDB_EXPRSTR_ABORTED                              = "ABORTED";
        public const string EDB_EXPRSTR_BOF                                  = "BOF";
        public const string EDB_EXPRSTR_EOF                                  = "EOF";
        public const string EDB_EXPRSTR_ROWCOUNT                             = "ROWCOUNT";
        public const string EDB_EXPRSTR_ROWSAFFECTED                         = "ROWSAFFECTED";
        public const string EDB_EXPRSTR_IDENTITY                             = "IDENTITY";
        public const string EDB_EXPRSTR_RESTART                              = "RESTART";
        /// <summary>
        /// These are data type words. Several are alternate spellings of one type, for example
        /// BOOLEAN and BOOL, INTEGER and INT, CHARACTER and CHAR.
        /// </summary>
        public const string EDB_EXPRSTR_BOOLEAN                              = "BOOLEAN";
        public const string EDB_EXPRSTR_BOOL                                 = "BOOL";
        public const string EDB_EXPRSTR_SMALLINT                             = "SMALLINT";
        public const string EDB_EXPRSTR_INTEGER                              = "INTEGER";
        public const string EDB_EXPRSTR_INT                                  = "INT";
        public const string EDB_EXPRSTR_BIGINT                               = "BIGINT";
        public const string EDB_EXPRSTR_DECIMAL                              = "DECIMAL";
        public const string EDB_EXPRSTR_NUMERIC                              = "NUMERIC";
        public const string EDB_EXPRSTR_FLOAT                                = "FLOAT";
        public const string EDB_EXPRSTR_DOUBLE                               = "DOUBLE";
        public const string EDB_EXPRSTR_PRECISION                            = "PRECISION";
        public const string EDB_EXPRSTR_CHARACTER                            = "CHARACTER";
        public const string EDB_EXPRSTR_CHAR                                 = "CHAR";
        public const string EDB_EXPRSTR_VARYING                              = "VARYING";
        public const string EDB_EXPRSTR_VARCHAR                              = "VARCHAR";
        public const string EDB_EXPRSTR_GUID                                 = "GUID";
        public const string EDB_EXPRSTR_LARGE                                = "LARGE";
        public const string EDB_EXPRSTR_OBJECT                               = "OBJECT";
        public const string EDB_EXPRSTR_CLOB                                 = "CLOB";
        public const string EDB_EXPRSTR_BYTE                                 = "BYTE";
        public const string EDB_EXPRSTR_VARBYTE                              = "VARBYTE";
        public const string EDB_EXPRSTR_BINARY                               = "BINARY";
        public const string EDB_EXPRSTR_BLOB                                 = "BLOB";
        public const string EDB_EXPRSTR_TIME                                 = "TIME";
        public const string EDB_EXPRSTR_TIMESTAMP                            = "TIMESTAMP";
        public const string EDB_EXPRSTR_INTERVAL                             = "INTERVAL";
        public const string EDB_EXPRSTR_YEAR                                 = "YEAR";
        public const string EDB_EXPRSTR_MONTH                                = "MONTH";
        public const string EDB_EXPRSTR_WEEK                                 = "WEEK";
        public const string EDB_EXPRSTR_DAY                                  = "DAY";
        public const string EDB_EXPRSTR_DAYOFWEEK                            = "DAYOFWEEK";
        public const string EDB_EXPRSTR_DAYOFYEAR                            = "DAYOFYEAR";
        public const string EDB_EXPRSTR_HOUR                                 = "HOUR";
        public const string EDB_EXPRSTR_MINUTE                               = "MINUTE";
        public const string EDB_EXPRSTR_SECOND                               = "SECOND";
        public const string EDB_EXPRSTR_MSECOND                              = "MSECOND";
        /// <summary>
        /// These schedule words mirror the EDB_CATTABLESTR_RUN* display values: ONCE for Once,
        /// DAILY for Daily, EVERY with DAYS or WEEKS for the Every X forms.
        /// </summary>
        public const string EDB_EXPRSTR_JOB                                  = "JOB";
        public const string EDB_EXPRSTR_RUN                                  = "RUN";
        public const string EDB_EXPRSTR_ONCE                                 = "ONCE";
        public const string EDB_EXPRSTR_DAILY                                = "DAILY";
        public const string EDB_EXPRSTR_WEEKLY                               = "WEEKLY";
        public const string EDB_EXPRSTR_MONTHLY                              = "MONTHLY";
        public const string EDB_EXPRSTR_EVERY                                = "EVERY";
        public const string EDB_EXPRSTR_DAYS                                 = "DAYS";
        public const string EDB_EXPRSTR_WEEKS                                = "WEEKS";
        /// <summary>
        /// FIRST, THIRD and FOURTH are listed here, while the word SECOND is the time unit defined
        /// above. The text "SECOND" is therefore the same whichever meaning a caller intends.
        /// </summary>
        public const string EDB_EXPRSTR_FIRST                                = "FIRST";
        public const string EDB_EXPRSTR_THIRD                                = "THIRD";
        public const string EDB_EXPRSTR_FOURTH                               = "FOURTH";
        public const string EDB_EXPRSTR_OF                                   = "OF";
        public const string EDB_EXPRSTR_CATEGORY                             = "CATEGORY";

        /// <summary>
        /// This is declared as a byte, so it cannot exceed 255. It is a separate literal and is not
        /// computed from EDB_STATEMENT_KEYWORDS, so adding or removing an array entry leaves it
        /// unchanged.
        /// </summary>
        public const byte NUM_STATEMENT_KEYWORDS                             = 250;

        /// <summary>
        /// The entries appear in ascending alphabetical order, including where a word is listed
        /// twice in a row. A new word belongs at its alphabetical position to keep that order. The
        /// readonly modifier fixes only the array reference, so code holding it could still
        /// overwrite elements. The entries "DELETE", "INSERT" and "UPDATE" are literals rather than
        /// references to the matching EDB_EXPRSTR_* constants, so editing those constants does not
        /// change these entries. The array is built by the static field initializer, which runs
        /// before the static constructor's body.
        /// </summary>
        public static readonly string[] EDB_STATEMENT_KEYWORDS =
            {
                EDB_EXPRSTR_ABORT,
                EDB_EXPRSTR_ABSOLUTE,
                EDB_EXPRSTR_ADD,
                EDB_EXPRSTR_ADDRESS,
                EDB_EXPRSTR_ALTER,
                EDB_EXPRSTR_ALWAYS,
                EDB_EXPRSTR_AND,
                EDB_EXPRSTR_AS,
                EDB_EXPRSTR_ASENSITIVE,
                EDB_EXPRSTR_BACKUPS,
                EDB_EXPRSTR_BEFORE,
                EDB_EXPRSTR_BEGIN,
                EDB_EXPRSTR_BETWEEN,
                EDB_EXPRSTR_BLOCK,
                EDB_EXPRSTR_BOTH,
                EDB_EXPRSTR_BUFFER,
                EDB_EXPRSTR_BY,
                EDB_EXPRSTR_CALL,
                EDB_EXPRSTR_CASCADE,
                EDB_EXPRSTR_CASE,
                EDB_EXPRSTR_CASE,
                EDB_EXPRSTR_CATALOG,
                EDB_EXPRSTR_CATEGORY,
                EDB_EXPRSTR_CHECK,
                EDB_EXPRSTR_CLOSE,
                EDB_EXPRSTR_CODE,
                EDB_EXPRSTR_COLLATE,
                EDB_EXPRSTR_COLUMN,
                EDB_EXPRSTR_COLUMNS,
                EDB_EXPRSTR_COMMIT,
                EDB_EXPRSTR_COMPRESSION,
                EDB_EXPRSTR_COMPUTED,
                EDB_EXPRSTR_CONSTRAINT,
                EDB_EXPRSTR_CONSTRAINTS,
                EDB_EXPRSTR_CONTAIN,
                EDB_EXPRSTR_CONTAINS,
                EDB_EXPRSTR_CONTENTS,
                EDB_EXPRSTR_CREATE,
                EDB_EXPRSTR_CURSOR,
                EDB_EXPRSTR_CURSOR_SENSITIVITY,
                EDB_EXPRSTR_DAILY,
                EDB_EXPRSTR_DATA,
                EDB_EXPRSTR_DATABASE,
                EDB_EXPRSTR_DATE,
                EDB_EXPRSTR_DAYS,
                EDB_EXPRSTR_DECLARE,
                EDB_EXPRSTR_DEFAULT,
                EDB_EXPRSTR_DEFAULT,
                EDB_EXPRSTR_DEFAULTS,
                "DELETE",
                "DELETE",
                EDB_EXPRSTR_DELIMITER,
                EDB_EXPRSTR_DESC,
                EDB_EXPRSTR_DESCENDING,
                EDB_EXPRSTR_DESCRIPTION,
                EDB_EXPRSTR_DESCRIPTION,
                EDB_EXPRSTR_DISCONNECT,
                EDB_EXPRSTR_DISTINCT,
                EDB_EXPRSTR_DO,
                EDB_EXPRSTR_DOES,
                EDB_EXPRSTR_DROP,
                EDB_EXPRSTR_ELSE,
                EDB_EXPRSTR_ELSE,
                EDB_EXPRSTR_ELSEIF,
                EDB_EXPRSTR_EMPTY,
                EDB_EXPRSTR_ENCRYPTED,
                EDB_EXPRSTR_END,
                EDB_EXPRSTR_ERROR,
                EDB_EXPRSTR_ESCAPE,
                EDB_EXPRSTR_EVERY,
                EDB_EXPRSTR_EXCEPT,
                EDB_EXPRSTR_EXCEPTION,
                EDB_EXPRSTR_EXCLUDING,
                EDB_EXPRSTR_EXECUTE,
                EDB_EXPRSTR_EXPORT,
                EDB_EXPRSTR_EXTERNAL,
                EDB_EXPRSTR_FETCH,
                EDB_EXPRSTR_FILE,
                EDB_EXPRSTR_FILTER,
                EDB_EXPRSTR_FIRST,
                EDB_EXPRSTR_FIRST,
                EDB_EXPRSTR_FLUSH,
                EDB_EXPRSTR_FOR,
                EDB_EXPRSTR_FOR,
                EDB_EXPRSTR_FOREIGN,
                EDB_EXPRSTR_FORMAT,
                EDB_EXPRSTR_FOURTH,
                EDB_EXPRSTR_FROM,
                EDB_EXPRSTR_FROM,
                EDB_EXPRSTR_FULL,
                EDB_EXPRSTR_FUNCTION,
                EDB_EXPRSTR_FUNCTION,
                EDB_EXPRSTR_GENERATED,
                EDB_EXPRSTR_GENERATOR,
                EDB_EXPRSTR_GRANT,
                EDB_EXPRSTR_GROUP,
                EDB_EXPRSTR_HAVING,
                EDB_EXPRSTR_HEADERS,
                EDB_EXPRSTR_HOST,
                EDB_EXPRSTR_IDENTITY,
                EDB_EXPRSTR_IF,
                EDB_EXPRSTR_IMMEDIATE,
                EDB_EXPRSTR_IMPORT,
                EDB_EXPRSTR_IN,
                EDB_EXPRSTR_INCLUDE,
                EDB_EXPRSTR_INCLUDING,
                EDB_EXPRSTR_INCREMENT,
                EDB_EXPRSTR_INDEX,
                EDB_EXPRSTR_INDEXED,
                EDB_EXPRSTR_INNER,
                EDB_EXPRSTR_INOUT,
                EDB_EXPRSTR_INSENSITIVE,
                "INSERT",
                "INSERT",
                EDB_EXPRSTR_INTERSECT,
                EDB_EXPRSTR_INTO,
                EDB_EXPRSTR_INTO,
                EDB_EXPRSTR_IS,
                EDB_EXPRSTR_IS,
                EDB_EXPRSTR_ITERATE,
                EDB_EXPRSTR_JOB,
                EDB_EXPRSTR_JOIN,
                EDB_EXPRSTR_JOINOPTIMIZECOSTS,
                EDB_EXPRSTR_KEEP,
                EDB_EXPRSTR_KEY,
                EDB_EXPRSTR_LAST,
                EDB_EXPRSTR_LAST,
                EDB_EXPRSTR_LEADING,
                EDB_EXPRSTR_LEAVE,
                EDB_EXPRSTR_LEFT,
                EDB_EXPRSTR_LENGTH,
                EDB_EXPRSTR_LIKE,
                EDB_EXPRSTR_LITERAL,
                EDB_EXPRSTR_LOCK,
                EDB_EXPRSTR_LOG,
                EDB_EXPRSTR_LOOP,
                EDB_EXPRSTR_MAINTAIN,
                EDB_EXPRSTR_MEMORY,
                EDB_EXPRSTR_MESSAGE,
                EDB_EXPRSTR_MIGRATE,
                EDB_EXPRSTR_MIGRATOR,
                EDB_EXPRSTR_MODULE,
                EDB_EXPRSTR_MONTHLY,
                EDB_EXPRSTR_MOVE,
                EDB_EXPRSTR_NAME,
                EDB_EXPRSTR_NEXT,
                EDB_EXPRSTR_NO,
                EDB_EXPRSTR_NOJOINOPTIMIZE,
                EDB_EXPRSTR_NONE,
                EDB_EXPRSTR_NOT,
                EDB_EXPRSTR_NOT,
                EDB_EXPRSTR_NULLABLE,
                EDB_EXPRSTR_OF,
                EDB_EXPRSTR_ON,
                EDB_EXPRSTR_ONCE,
                EDB_EXPRSTR_OPEN,
                EDB_EXPRSTR_OPTIMIZE,
                EDB_EXPRSTR_OPTION,
                EDB_EXPRSTR_OR,
                EDB_EXPRSTR_OR,
                EDB_EXPRSTR_ORDER,
                EDB_EXPRSTR_OUT,
                EDB_EXPRSTR_OUTER,
                EDB_EXPRSTR_PAGE,
                EDB_EXPRSTR_PASSWORD,
                EDB_EXPRSTR_PATH,
                EDB_EXPRSTR_PM,
                EDB_EXPRSTR_PORT,
                EDB_EXPRSTR_PREPARE,
                EDB_EXPRSTR_PRIMARY,
                EDB_EXPRSTR_PRIOR,
                EDB_EXPRSTR_PRIVILEGES,
                EDB_EXPRSTR_PROCEDURE,
                EDB_EXPRSTR_PROCEDURE,
                EDB_EXPRSTR_PROGRESS,
                EDB_EXPRSTR_PUBLISH,
                EDB_EXPRSTR_PUBLISHER,
                EDB_EXPRSTR_QUOTE,
                EDB_EXPRSTR_RAISE,
                EDB_EXPRSTR_RANGE,
                EDB_EXPRSTR_REDEFINE,
                EDB_EXPRSTR_REFERENCES,
                EDB_EXPRSTR_RELATIVE,
                EDB_EXPRSTR_REMOVE,
                EDB_EXPRSTR_REPAIR,
                EDB_EXPRSTR_REPEAT,
                EDB_EXPRSTR_RESTART,
                EDB_EXPRSTR_RESTORE,
                EDB_EXPRSTR_RESTRICT,
                EDB_EXPRSTR_RETURN,
                EDB_EXPRSTR_RETURNS,
                EDB_EXPRSTR_REVOKE,
                EDB_EXPRSTR_RIGHT,
                EDB_EXPRSTR_ROLE,
                EDB_EXPRSTR_ROLLBACK,
                EDB_EXPRSTR_ROW,
                EDB_EXPRSTR_ROWS,
                EDB_EXPRSTR_RUN,
                EDB_EXPRSTR_SCRIPT,
                EDB_EXPRSTR_SELECT,
                EDB_EXPRSTR_SENSITIVE,
                EDB_EXPRSTR_SERVER,
                EDB_EXPRSTR_SERVICE,
                EDB_EXPRSTR_SESSION,
                EDB_EXPRSTR_SET,
                EDB_EXPRSTR_SET,
                EDB_EXPRSTR_SIZE,
                EDB_EXPRSTR_START,
                EDB_EXPRSTR_STATEMENT,
                EDB_EXPRSTR_STATUS,
                EDB_EXPRSTR_SUBSCRIBER,
                EDB_EXPRSTR_SUBSCRIPTION,
                EDB_EXPRSTR_SYNCHRONIZE,
                EDB_EXPRSTR_TABLE,
                EDB_EXPRSTR_TABLES,
                EDB_EXPRSTR_TEMPORARY,
                EDB_EXPRSTR_TEXT,
                EDB_EXPRSTR_THEN,
                EDB_EXPRSTR_THEN,
                EDB_EXPRSTR_THIRD,
                EDB_EXPRSTR_TIMEOUT,
                EDB_EXPRSTR_TO,
                EDB_EXPRSTR_TRAILING,
                EDB_EXPRSTR_TRANSACTION,
                EDB_EXPRSTR_TRIGGER,
                EDB_EXPRSTR_TYPE,
                EDB_EXPRSTR_UNENCRYPTED,
                EDB_EXPRSTR_UNION,
                EDB_EXPRSTR_UNIQUE,
                EDB_EXPRSTR_UNPREPARE,
                EDB_EXPRSTR_UNPUBLISH,
                EDB_EXPRSTR_UNTIL,
                "UPDATE",
                EDB_EXPRSTR_USE,
                EDB_EXPRSTR_USER,
                EDB_EXPRSTR_USING,
                EDB_EXPRSTR_UTC,
                EDB_EXPRSTR_VALUES,
                EDB_EXPRSTR_VERSION,
                EDB_EXPRSTR_VIEW,
                EDB_EXPRSTR_WEEKLY,
                EDB_EXPRSTR_WEEKS,
                EDB_EXPRSTR_WHEN,
                EDB_EXPRSTR_WHEN,
                EDB_EXPRSTR_WHERE,
                EDB_EXPRSTR_WHILE,
                EDB_EXPRSTR_WITH,
                EDB_EXPRSTR_WITHOUT,
                EDB_EXPRSTR_WORD,
                EDB_EXPRSTR_WORK
            };

        /// <summary>
        /// This is a byte literal next to EDB_DATATYPE_KEYWORDS, which lists 35 entries, from
        /// BIGINT through YEAR. It is not derived from the array, so the two are kept equal only by
        /// editing both.
        /// </summary>
        public const byte NUM_DATATYPE_KEYWORDS                              = 35;

        /// <summary>
        /// The 35 entries are in ascending alphabetical order, from BIGINT to YEAR. They include
        /// time-unit words such as DAY, HOUR and WEEK, which can follow INTERVAL. "BLOB", "CLOB"
        /// and "GUID" are literals, so changes to EDB_EXPRSTR_BLOB, EDB_EXPRSTR_CLOB or
        /// EDB_EXPRSTR_GUID do not reach these entries.
        /// </summary>
        public static readonly string[] EDB_DATATYPE_KEYWORDS =
            {
                EDB_EXPRSTR_BIGINT,
                EDB_EXPRSTR_BINARY,
                "BLOB",
                EDB_EXPRSTR_BOOL,
                EDB_EXPRSTR_BOOLEAN,
                EDB_EXPRSTR_BYTE,
                EDB_EXPRSTR_CHAR,
                EDB_EXPRSTR_CHARACTER,
                "CLOB",
                EDB_EXPRSTR_DATE,
                EDB_EXPRSTR_DAY,
                EDB_EXPRSTR_DECIMAL,
                EDB_EXPRSTR_DOUBLE,
                EDB_EXPRSTR_FLOAT,
                "GUID",
                EDB_EXPRSTR_HOUR,
                EDB_EXPRSTR_INT,
                EDB_EXPRSTR_INTEGER,
                EDB_EXPRSTR_INTERVAL,
                EDB_EXPRSTR_LARGE,
                EDB_EXPRSTR_MINUTE,
                EDB_EXPRSTR_MONTH,
                EDB_EXPRSTR_MSECOND,
                EDB_EXPRSTR_NUMERIC,
                EDB_EXPRSTR_OBJECT,
                EDB_EXPRSTR_PRECISION,
                EDB_EXPRSTR_SECOND,
                EDB_EXPRSTR_SMALLINT,
                EDB_EXPRSTR_TIME,
                EDB_EXPRSTR_TIMESTAMP,
                EDB_EXPRSTR_VARBYTE,
                EDB_EXPRSTR_VARCHAR,
                EDB_EXPRSTR_VARYING,
                EDB_EXPRSTR_WEEK,
                EDB_EXPRSTR_YEAR
            };

        /// <summary>
        /// The value 3 matches the three entries of EDB_CONSTANT_KEYWORDS below, but it is written
        /// by hand rather than computed.
        /// </summary>
        public const byte NUM_CONSTANT_KEYWORDS                              = 3;

        /// <summary>
        /// The three entries are in alphabetical order: FALSE, NULL, TRUE. As with the other
        /// keyword arrays, the elements can be reassigned despite readonly.
        /// </summary>
        public static readonly string[] EDB_CONSTANT_KEYWORDS =
            {
                EDB_EXPRSTR_FALSE,
                EDB_EXPRSTR_NULL,
                EDB_EXPRSTR_TRUE
            };

        /// <summary>
        /// These lower-case phrases fit the missing and expected compile texts. For example,
        /// "Expected end of expression but instead found )" uses the first one.
        /// </summary>
        public const string EDB_EXPECTSTR_ENDOFEXPR                          = "end of expression";
        public const string EDB_EXPECTSTR_DATABASE                           = "database name";
        public const string EDB_EXPECTSTR_BACKUP                             = "backup name";
        public const string EDB_EXPECTSTR_TEXTFILTER                         = "text filter name";
        public const string EDB_EXPECTSTR_WORDGEN                            = "word generator name";
        public const string EDB_EXPECTSTR_MIGRATOR                           = "migrator name";
        public const string EDB_EXPECTSTR_MODULE                             = "module name";
        public const string EDB_EXPECTSTR_JOB                                = "job name";
        public const string EDB_EXPECTSTR_COLLATION                          = "collation name";
        public const string EDB_EXPECTSTR_USER                               = "user name";
        public const string EDB_EXPECTSTR_ROLE                               = "role name";
        public const string EDB_EXPECTSTR_AUTHORIZATION                      = "user or role name";
        public const string EDB_EXPECTSTR_TABLE                              = "table name";
        public const string EDB_EXPECTSTR_TABLECORRELATION                   = "table or query correlation name";
        public const string EDB_EXPECTSTR_DATATYPE                           = "data type";
        public const string EDB_EXPECTSTR_NUMBER                             = "numeric constant";
        public const string EDB_EXPECTSTR_CHAR                               = "character constant";
        public const string EDB_EXPECTSTR_COLUMN                             = "column name";
        public const string EDB_EXPECTSTR_COLUMNCORRELATION                  = "column correlation name";
        public const string EDB_EXPECTSTR_COLUMNEXPR                         = "column expression";
        public const string EDB_EXPECTSTR_CONSTRAINT                         = "constraint name";
        public const string EDB_EXPECTSTR_EXPR                               = "expression";
        /// <summary>
        /// This word is "or" alone. It can join two expected phrases, as in "table name or view
        /// name", inside the expected slot.
        /// </summary>
        public const string EDB_EXPECTSTR_SEPARATOR                          = "or";
        public const string EDB_EXPECTSTR_VIEW                               = "view name";
        public const string EDB_EXPECTSTR_INDEX                              = "index name";
        public const string EDB_EXPECTSTR_TRIGGER                            = "trigger name";
        public const string EDB_EXPECTSTR_CURSOR                             = "cursor name";
        public const string EDB_EXPECTSTR_PARAMETER                          = "parameter name";
        public const string EDB_EXPECTSTR_PROCEDURE                          = "procedure name";
        public const string EDB_EXPECTSTR_FUNCTION                           = "function name";
        public const string EDB_EXPECTSTR_LABEL                              = "label name";
        public const string EDB_EXPECTSTR_VARIABLE                           = "variable name";
        public const string EDB_EXPECTSTR_STATEMENT                          = "statement name";
        /// <summary>
        /// Apart from "Expression", "ALL" and "Parameter", each phrase ends in "of", so a following
        /// name completes it. "SUM of" with Amount gives "SUM of Amount".
        /// </summary>
        public const string EDB_CORRELATESTR_EXPR                            = "Expression";
        public const string EDB_CORRELATESTR_SUM                             = "SUM of";
        public const string EDB_CORRELATESTR_SUMSQUARE                       = "SUM SQUARES of";
        public const string EDB_CORRELATESTR_RUNSUM                          = "RUNSUM of";
        public const string EDB_CORRELATESTR_MIN                             = "MIN of";
        public const string EDB_CORRELATESTR_MAX                             = "MAX of";
        public const string EDB_CORRELATESTR_AVG                             = "AVG of";
        public const string EDB_CORRELATESTR_STDDEV                          = "STDDEV of";
        public const string EDB_CORRELATESTR_COUNT                           = "COUNT of";
        public const string EDB_CORRELATESTR_ALL                             = "ALL";
        public const string EDB_CORRELATESTR_PARAM                           = "Parameter";
        /// <summary>
        /// These four words name cached item kinds and fit the %s slots of the EDB_ERRSTR_CORRUPT_*
        /// detail texts, for example "Attempted to flush a row from the cache while it is in use".
        /// </summary>
        public const string EDB_BUFFERSTR_ROW                                = "row";
        public const string EDB_BUFFERSTR_PAGE                               = "index page";
        public const string EDB_BUFFERSTR_BLOCK                              = "BLOB block";
        public const string EDB_BUFFERSTR_REPLICATEBLOCK                     = "replication log block";
        /// <summary>
        /// These labels read like the SQL statement for each operation, and most have one slot for
        /// the object name. They fit the operation slot of texts such as the not-open error: "(OPEN
        /// DATABASE Sales)".
        /// </summary>
        public const string EDB_OPSTR_CHANGEENGINE                           = "MODIFY ENGINE";
        public const string EDB_OPSTR_CHANGESESSION                          = "MODIFY SESSION";
        public const string EDB_OPSTR_OPENDB                                 = "OPEN DATABASE %s";
        public const string EDB_OPSTR_CLOSEDB                                = "CLOSE DATABASE %s";
        public const string EDB_OPSTR_CREATEDB                               = "CREATE DATABASE %s";
        public const string EDB_OPSTR_ALTERDB                                = "ALTER DATABASE %s";
        public const string EDB_OPSTR_DROPDB                                 = "DROP DATABASE %s";
        public const string EDB_OPSTR_BACKUPDB                               = "BACKUP DATABASE %s";
        public const string EDB_OPSTR_RESTOREDB                              = "RESTORE DATABASE %s";
        public const string EDB_OPSTR_CREATEUSER                              = "CREATE USER %s";
        public const string EDB_OPSTR_ALTERUSER                              = "ALTER USER %s";
        public const string EDB_OPSTR_DROPUSER                               = "DROP USER %s";
        public const string EDB_OPSTR_CREATEROLE                             = "CREATE ROLE %s";
        public const string EDB_OPSTR_ALTERROLE                              = "ALTER ROLE %s";
        public const string EDB_OPSTR_DROPROLE                               = "DROP ROLE %s";
        /// <summary>
        /// There are two slots: role, then grantee. With "Clerk" and "Smith" it reads "GRANT Clerk
        /// TO Smith". The revoke text uses FROM in place of TO.
        /// </summary>
        public const string EDB_OPSTR_GRANTROLE                              = "GRANT %s TO %s";
        public const string EDB_OPSTR_REVOKEROLE                             = "REVOKE %s FROM %s";
        /// <summary>
        /// There are three slots: privilege, object, grantee. With EDB_PRIVSTR_SELECT, "Orders" and
        /// "Smith" it reads "GRANT Select ON Orders TO Smith".
        /// </summary>
        public const string EDB_OPSTR_GRANTPRIVILEGE                         = "GRANT %s ON %s TO %s";
        public const string EDB_OPSTR_REVOKEPRIVILEGE                        = "REVOKE %s ON %s FROM %s";
        public const string EDB_OPSTR_CREATEJOB                              = "CREATE JOB %s";
        public const string EDB_OPSTR_ALTERJOB                               = "ALTER JOB %s";
        public const string EDB_OPSTR_DROPJOB                                = "DROP JOB %s";
        public const string EDB_OPSTR_EXECUTEJOB                             = "EXECUTE JOB %s";
        public const string EDB_OPSTR_CREATETEXTFILTER                       = "CREATE TEXT FILTER %s";
        public const string EDB_OPSTR_ALTERTEXTFILTER                        = "ALTER TEXT FILTER %s";
        public const string EDB_OPSTR_DROPTEXTFILTER                         = "DROP TEXT FILTER %s";
        public const string EDB_OPSTR_CREATEWORDGEN                          = "CREATE WORD GENERATOR %s";
        public const string EDB_OPSTR_ALTERWORDGEN                           = "ALTER WORD GENERATOR %s";
        public const string EDB_OPSTR_DROPWORDGEN                            = "DROP WORD GENERATOR %s";
        public const string EDB_OPSTR_CREATEMIGRATOR                         = "CREATE MIGRATOR %s";
        public const string EDB_OPSTR_ALTERMIGRATOR                          = "ALTER MIGRATOR %s";
        public const string EDB_OPSTR_DROPMIGRATOR                           = "DROP MIGRATOR %s";
        public const string EDB_OPSTR_OPENTABLE                              = "OPEN TABLE %s";
        public const string EDB_OPSTR_PREPARESTMT                            = "PREPARE STATEMENT %s";
        public const string EDB_OPSTR_PREPAREPROCEDURE                       = "PREPARE PROCEDURE %s";
        public const string EDB_OPSTR_PREPARESCRIPT                          = "PREPARE SCRIPT %s";
        public const string EDB_OPSTR_CREATETABLE                            = "CREATE TABLE %s";
        public const string EDB_OPSTR_ALTERTABLE                             = "ALTER TABLE %s";
        public const string EDB_OPSTR_DROPTABLE                              = "DROP TABLE %s";
        public const string EDB_OPSTR_REPAIRTABLE                            = "REPAIR TABLE %s";
        public const string EDB_OPSTR_OPTIMIZETABLE                          = "OPTIMIZE TABLE %s";
        public const string EDB_OPSTR_IMPORTTABLE                            = "IMPORT TABLE %s";
        public const string EDB_OPSTR_EXPORTTABLE                            = "EXPORT TABLE %s";
        public const string EDB_OPSTR_CREATEVIEW                             = "CREATE VIEW %s";
        public const string EDB_OPSTR_ALTERVIEW                              = "ALTER VIEW %s";
        public const string EDB_OPSTR_DROPVIEW                               = "DROP VIEW %s";
        /// <summary>
        /// There are two slots: index name, then table. The create and alter texts join them with
        /// ON, and the drop text with FROM. The trigger texts below follow the same pattern.
        /// </summary>
        public const string EDB_OPSTR_CREATEINDEX                            = "CREATE INDEX %s ON %s";
        public const string EDB_OPSTR_ALTERINDEX                             = "ALTER INDEX %s ON %s";
        public const string EDB_OPSTR_DROPINDEX                              = "DROP INDEX %s FROM %s";
        public const string EDB_OPSTR_CREATETRIGGER                          = "CREATE TRIGGER %s ON %s";
        public const string EDB_OPSTR_ALTERTRIGGER                           = "ALTER TRIGGER %s ON %s";
        public const string EDB_OPSTR_DROPTRIGGER                            = "DROP TRIGGER %s FROM %s";
        public const string EDB_OPSTR_CREATEFUNCTION                         = "CREATE FUNCTION %s";
        public const string EDB_OPSTR_ALTERFUNCTION                          = "ALTER FUNCTION %s";
        public const string EDB_OPSTR_DROPFUNCTION                           = "DROP FUNCTION %s";
        public const string EDB_OPSTR_CREATEPROCEDURE                        = "CREATE PROCEDURE %s";
        public const string EDB_OPSTR_ALTERPROCEDURE                         = "ALTER PROCEDURE %s";
        public const string EDB_OPSTR_DROPPROCEDURE                          = "DROP PROCEDURE %s";
        /// <summary>
        /// The one slot takes the database name, for example "START TRANSACTION ON Sales". Commit
        /// and rollback take the same argument.
        /// </summary>
        public const string EDB_OPSTR_STARTTRANS                              = "START TRANSACTION ON %s";
        public const string EDB_OPSTR_COMMIT                                 = "COMMIT ON %s";
        public const string EDB_OPSTR_ROLLBACK                               = "ROLLBACK ON %s";
        /// <summary>
        /// These three row operations have no slot, unlike the other labels in this group.
        /// </summary>
        public const string EDB_OPSTR_INSERT                                 = "INSERT";
        public const string EDB_OPSTR_UPDATE                                 = "UPDATE";
        public const string EDB_OPSTR_DELETE                                 = "DELETE";
        /// <summary>
        /// The one slot takes the table name. The label reads "EMPTY TABLE Orders", using the EMPTY
        /// keyword.
        /// </summary>
        public const string EDB_OPSTR_EMPTY                                  = "EMPTY TABLE %s";
        /// <summary>
        /// The one slot takes the migration source, for example "MIGRATE FROM Legacy".
        /// </summary>
        public const string EDB_OPSTR_MIGRATEDB                              = "MIGRATE FROM %s";
        /// <summary>
        /// These are privilege display words. EDB_PRIVSTR_ALL is a two-word phrase, "All
        /// Privileges", rather than a single keyword.
        /// </summary>
        public const string EDB_PRIVSTR_SELECT                               = "Select";
        public const string EDB_PRIVSTR_INSERT                               = "Insert";
        public const string EDB_PRIVSTR_UPDATE                               = "Update";
        public const string EDB_PRIVSTR_DELETE                               = "Delete";
        public const string EDB_PRIVSTR_CREATE                               = "Create";
        public const string EDB_PRIVSTR_ALTER                                = "Alter";
        public const string EDB_PRIVSTR_DROP                                 = "Drop";
        public const string EDB_PRIVSTR_MAINTAIN                             = "Maintain";
        public const string EDB_PRIVSTR_BACKUP                               = "Backup";
        public const string EDB_PRIVSTR_RESTORE                              = "Restore";
        public const string EDB_PRIVSTR_EXECUTE                              = "Execute";
        public const string EDB_PRIVSTR_ALL                                  = "All Privileges";
        /// <summary>
        /// The short and long day names both start with Monday and run through Sunday.
        /// </summary>
        public const string EDB_DAYSHORTSTR_MON                              = "Mon";
        public const string EDB_DAYSHORTSTR_TUE                              = "Tue";
        public const string EDB_DAYSHORTSTR_WED                              = "Wed";
        public const string EDB_DAYSHORTSTR_THU                              = "Thu";
        public const string EDB_DAYSHORTSTR_FRI                              = "Fri";
        public const string EDB_DAYSHORTSTR_SAT                              = "Sat";
        public const string EDB_DAYSHORTSTR_SUN                              = "Sun";
        public const string EDB_DAYLONGSTR_MON                               = "Monday";
        public const string EDB_DAYLONGSTR_TUE                               = "Tuesday";
        public const string EDB_DAYLONGSTR_WED                               = "Wednesday";
        public const string EDB_DAYLONGSTR_THU                               = "Thursday";
        public const string EDB_DAYLONGSTR_FRI                               = "Friday";
        public const string EDB_DAYLONGSTR_SAT                               = "Saturday";
        public const string EDB_DAYLONGSTR_SUN                               = "Sunday";
        /// <summary>
        /// The short and long month names run January through December. May has the same short and
        /// long text.
        /// </summary>
        public const string EDB_MONTHSHORTSTR_JAN                            = "Jan";
        public const string EDB_MONTHSHORTSTR_FEB                            = "Feb";
        public const string EDB_MONTHSHORTSTR_MAR                            = "Mar";
        public const string EDB_MONTHSHORTSTR_APR                            = "Apr";
        public const string EDB_MONTHSHORTSTR_MAY                            = "May";
        public const string EDB_MONTHSHORTSTR_JUN                            = "Jun";
        public const string EDB_MONTHSHORTSTR_JUL                            = "Jul";
        public const string EDB_MONTHSHORTSTR_AUG                            = "Aug";
        public const string EDB_MONTHSHORTSTR_SEP                            = "Sep";
        public const string EDB_MONTHSHORTSTR_OCT                            = "Oct";
        public const string EDB_MONTHSHORTSTR_NOV                            = "Nov";
        public const string EDB_MONTHSHORTSTR_DEC                            = "Dec";
        public const string EDB_MONTHLONGSTR_JAN                             = "January";
        public const string EDB_MONTHLONGSTR_FEB                             = "February";
        public const string EDB_MONTHLONGSTR_MAR                             = "March";
        public const string EDB_MONTHLONGSTR_APR                             = "April";
        public const string EDB_MONTHLONGSTR_MAY                             = "May";
        public const string EDB_MONTHLONGSTR_JUN                             = "June";
        public const string EDB_MONTHLONGSTR_JUL                             = "July";
        public const string EDB_MONTHLONGSTR_AUG                             = "August";
        public const string EDB_MONTHLONGSTR_SEP                             = "September";
        public const string EDB_MONTHLONGSTR_OCT                             = "October";
        public const string EDB_MONTHLONGSTR_NOV                             = "November";
        public const string EDB_MONTHLONGSTR_DEC                             = "December";
        /// <summary>
        /// These five ordinals, First through Fourth and Last, select a weekday within a month.
        /// They match the FIRST, THIRD, FOURTH and LAST keywords.
        /// </summary>
        public const string EDB_DAYOFMONTHSTR_FIRST                          = "First";
        public const string EDB_DAYOFMONTHSTR_SECOND                         = "Second";
        public const string EDB_DAYOFMONTHSTR_THIRD                          = "Third";
        public const string EDB_DAYOFMONTHSTR_FOURTH                         = "Fourth";
        public const string EDB_DAYOFMONTHSTR_LAST                           = "Last";
        /// <summary>
        /// These phrases name token kinds. They can fill the expected or found slots of the compile
        /// texts, for example "Expected column name but instead found constant value".
        /// </summary>
        public const string EDB_TOKENSTR_UNARY                               = "unary operator";
        public const string EDB_TOKENSTR_BINARY                              = "binary operator";
        public const string EDB_TOKENSTR_COMPARE                             = "compare operator";
        public const string EDB_TOKENSTR_EXTBINARY                           = "extended binary operator";
        public const string EDB_TOKENSTR_QUERY                               = "query";
        public const string EDB_TOKENSTR_FUNCTION                            = "function name";
        public const string EDB_TOKENSTR_TABLE                               = "table name";
        public const string EDB_TOKENSTR_COLUMN                              = "column name";
        public const string EDB_TOKENSTR_PARAM                               = "parameter name";
        public const string EDB_TOKENSTR_VARIABLE                            = "variable name";
        public const string EDB_TOKENSTR_CONST                               = "constant value";
        /// <summary>
        /// There are two slots: the key count, then the estimated cost in bytes. With 120 and 4096
        /// it reads "[Index scan: 120 keys, 4096 bytes estimated cost]". The row scan text counts
        /// rows instead of keys.
        /// </summary>
        public const string EDB_PLANSTR_INDEXSCAN                            = "[Index scan: %s keys, %s bytes estimated cost]";
        public const string EDB_PLANSTR_ROWSCAN                              = "[Row scan: %s rows, %s bytes estimated cost]";
        /// <summary>
        /// These are the same scan markers without the count and cost slots.
        /// </summary>
        public const string EDB_PLANSTR_INDEXSCAN_NOCOSTS                    = "[Index scan]";
        public const string EDB_PLANSTR_ROWSCAN_NOCOSTS                      = "[Row scan]";
        /// <summary>
        /// The slot takes the number of characters matched, for example "[Partial length match on 3
        /// char(s)]".
        /// </summary>
        public const string EDB_PLANSTR_PARTIAL                              = "[Partial length match on %s char(s)]";
        /// <summary>
        /// Each plan header repeats the version and build pair from EDB_VERSTR as two slots of its
        /// own, so both values must be passed here as well.
        /// </summary>
        public const string EDB_PLANSTR_ERROR                                = "SQL Error (TelriTia %s Build %s)";
        public const string EDB_PLANSTR_QUERY                                = "SQL Query (Executed by TelriTia %s Build %s)";
        public const string EDB_PLANSTR_INSERT                               = "SQL Insert (Executed by TelriTia %s Build %s)";
        public const string EDB_PLANSTR_UPDATE                               = "SQL Update (Executed by TelriTia %s Build %s)";
        public const string EDB_PLANSTR_DELETE                               = "SQL Delete (Executed by TelriTia %s Build %s)";
        /// <summary>
        /// This has no slots. It explains that a result set was reused because the source tables
        /// had not changed since the last run.
        /// </summary>
        public const string EDB_PLANSTR_COPY                                 = "Cached Execution Plan:  The query result set was cached from the last execution and this is a copy of the execution plan from the last actual execution of the query.  This is due to the fact that the source tables referenced by the query had not changed since the last execution.";
        public const string EDB_PLANSTR_NOTE                                 = "Note: The SQL  shown here is generated by TelriTia and may not be exactly the same as the SQL that was originally entered.  However, none of the differences alter the execution results in any way.";
        public const string EDB_PLANSTR_TABLE                                = "Target Table";
        public const string EDB_PLANSTR_TABLES                               = "Source Tables";
        /// <summary>
        /// The text starts with a space, so it can be appended straight after a number: 250
        /// followed by it gives "250 rows".
        /// </summary>
        public const string EDB_PLANSTR_ROWS                                 = " rows";
        public const string EDB_PLANSTR_RESULT                               = "Result Set";
        /// <summary>
        /// These texts describe the result set as sensitive or insensitive, and as single-row or
        /// multi-row. The ordering texts that follow name the index used, or the table's natural
        /// order.
        /// </summary>
        public const string EDB_PLANSTR_RESULTLIVE                           = "The result set was sensitive";
        public const string EDB_PLANSTR_RESULTSTATIC                         = "The result set was insensitive and read-only";
        public const string EDB_PLANSTR_RESULTSINGLEROW                      = "The result set consisted of one row";
        public const string EDB_PLANSTR_RESULTMULTIROW                       = "The result set consisted of zero or more rows";
        public const string EDB_PLANSTR_ORDERLIVE                            = "The result set was ordered using the index %s";
        public const string EDB_PLANSTR_ORDERLIVENATURAL                     = "The result set was ordered using the table's natural order";
        public const string EDB_PLANSTR_JOINS                                = "Joins";
        /// <summary>
        /// The one slot takes the driver table name, for example "The driver table was the Orders
        /// table".
        /// </summary>
        public const string EDB_PLANSTR_JOINS_DRIVER                         = "The driver table was the %s table";
        /// <summary>
        /// There are three slots: joined table, other table, join kind. The EDB_PLANSTR_JOINS_*
        /// kinds fit the last slot, for example "The Customers table was joined to the Orders table
        /// with the inner join expression:". The colon leaves room for the expression that follows.
        /// </summary>
        public const string EDB_PLANSTR_JOINS_EXPR                           = "The %s table was joined to the %s table with the %s expression:";
        public const string EDB_PLANSTR_JOINS_INNER                          = "inner join";
        public const string EDB_PLANSTR_JOINS_RIGHTOUTER                     = "right outer join";
        public const string EDB_PLANSTR_JOINS_LEFTOUTER                      = "left outer join";
        public const string EDB_PLANSTR_JOINS_CROSS                          = "cross join";
        /// <summary>
        /// These four texts report join reordering: it was attempted, it succeeded, it was already
        /// optimal, or it was skipped because NOJOINOPTIMIZE was given.
        /// </summary>
        public const string EDB_PLANSTR_JOINS_REORDER                        = "The optimizer attempted to re-order the joins to a more optimal order";
        public const string EDB_PLANSTR_JOINS_REORDERED                      = "The optimizer successfully re-ordered the joins into this more optimal order:";
        public const string EDB_PLANSTR_JOINS_NOREORDER                      = "The joins were already in the most optimal order";
        public const string EDB_PLANSTR_JOINS_NOJOINOPTIMIZE                 = "The NOJOINOPTIMIZE clause was used and the optimizer left the joins in their declared order";
        /// <summary>
        /// The one slot takes the table name, and the text ends in a colon before the condition
        /// that follows. The filter texts below have the same shape.
        /// </summary>
        public const string EDB_PLANSTR_JOINS_TABLEFILTER                    = "The following join condition was applied to the %s table:";
        public const string EDB_PLANSTR_FILTER                               = "Filtering";
        public const string EDB_PLANSTR_FILTER_TABLEFILTER                   = "The following filter condition was applied to the %s table:";
        public const string EDB_PLANSTR_FILTER_SCAN                          = "The following filter condition was applied to the result set rows as they were generated:";
        /// <summary>
        /// There are two slots: the row count, then the elapsed seconds. With 25 and 0.016 it reads
        /// "25 row(s) returned in 0.016 secs".
        /// </summary>
        public const string EDB_PLANSTR_RESULTROWS                           = "%s row(s) returned in %s secs";
        public const string EDB_PLANSTR_INSERTROWS                           = "%s row(s) inserted in %s secs";
        public const string EDB_PLANSTR_UPDATEROWS                           = "%s row(s) updated in %s secs";
        public const string EDB_PLANSTR_DELETEROWS                           = "%s row(s) deleted in %s secs";
        /// <summary>
        /// These aborted forms keep the same two slots, count and seconds, after the prefix "The
        /// execution was aborted,".
        /// </summary>
        public const string EDB_PLANSTR_RESULTABORT                          = "The execution was aborted, %s row(s) returned in %s secs";
        public const string EDB_PLANSTR_INSERTABORT                          = "The execution was aborted, %s row(s) inserted in %s secs";
        public const string EDB_PLANSTR_UPDATEABORT                          = "The execution was aborted, %s row(s) updated in %s secs";
        public const string EDB_PLANSTR_DELETEABORT                          = "The execution was aborted, %s row(s) deleted in %s secs";
        /// <summary>
        /// There are three slots: verb, kind, name. With "Creating", "table" and "Orders" it reads
        /// "Creating the table Orders...". The *START words below fit the first slot.
        /// </summary>
        public const string EDB_STATUSSTR_START                              = "%s the %s %s...";
        /// <summary>
        /// There are three slots: noun, kind, name. With "creation" it reads "The creation of the
        /// table Orders did not complete". The *ABORT words below fit the first slot.
        /// </summary>
        public const string EDB_STATUSSTR_ABORT                              = "The %s of the %s %s did not complete";
        /// <summary>
        /// The kind and name come first, and the past participle fills the last slot. "The table
        /// Orders was created successfully" uses "created" from the *END words.
        /// </summary>
        public const string EDB_STATUSSTR_END                                = "The %s %s was %s successfully";
        public const string EDB_STATUSSTR_CREATESTART                        = "Creating";
        public const string EDB_STATUSSTR_ALTERSTART                         = "Altering";
        public const string EDB_STATUSSTR_DROPSTART                          = "Dropping";
        public const string EDB_STATUSSTR_REPAIRSTART                        = "Repairing";
        public const string EDB_STATUSSTR_OPTIMIZESTART                      = "Optimizing";
        public const string EDB_STATUSSTR_IMPORTSTART                        = "Importing";
        public const string EDB_STATUSSTR_EXPORTSTART                        = "Exporting";
        public const string EDB_STATUSSTR_BACKUPSTART                        = "Backing up";
        public const string EDB_STATUSSTR_RESTORESTART                       = "Restoring";
        public const string EDB_STATUSSTR_MIGRATESTART                       = "Migrating";
        public const string EDB_STATUSSTR_CREATEABORT                        = "creation";
        public const string EDB_STATUSSTR_ALTERABORT                         = "alteration";
        public const string EDB_STATUSSTR_DROPABORT                          = "drop";
        public const string EDB_STATUSSTR_REPAIRABORT                        = "repair";
        public const string EDB_STATUSSTR_OPTIMIZEABORT                      = "optimization";
        public const string EDB_STATUSSTR_IMPORTABORT                        = "import";
        public const string EDB_STATUSSTR_EXPORTABORT                        = "export";
        public const string EDB_STATUSSTR_BACKUPABORT                        = "back up";
        public const string EDB_STATUSSTR_RESTOREABORT                       = "restore";
        public const string EDB_STATUSSTR_MIGRATEABORT                       = "migrate";
        public const string EDB_STATUSSTR_CREATEEND                          = "created";
        public const string EDB_STATUSSTR_ALTEREND                           = "altered";
        public const string EDB_STATUSSTR_DROPEND                            = "dropped";
        public const string EDB_STATUSSTR_REPAIREND                          = "repaired";
        public const string EDB_STATUSSTR_OPTIMIZEEND                        = "optimized";
        public const string EDB_STATUSSTR_IMPORTEND                          = "imported";
        public const string EDB_STATUSSTR_EXPORTEND                          = "exported";
        public const string EDB_STATUSSTR_BACKUPEND                          = "backed up";
        public const string EDB_STATUSSTR_RESTOREEND                         = "restored";
        public const string EDB_STATUSSTR_MIGRATEEND                         = "migrated";
        /// <summary>
        /// These words fill the start and end templates for settings. "setting" and "set" around
        /// "backups path" read "The backups path ... was set successfully" when the kind and name
        /// slots are filled suitably.
        /// </summary>
        public const string EDB_STATUSSTR_SETTING                            = "setting";
        public const string EDB_STATUSSTR_BACKUPSPATH                        = "backups path";
        public const string EDB_STATUSSTR_SETEND                             = "set";
        /// <summary>
        /// The one slot takes the kind of code run, for example "Executing the statement...". The
        /// abort and end texts that follow add time or row-count slots.
        /// </summary>
        public const string EDB_STATUSSTR_EXECUTESTART                       = "Executing the %s...";
        public const string EDB_STATUSSTR_EXECUTEABORT                       = "The execution of the %s did not complete";
        public const string EDB_STATUSSTR_EXECUTEABORTTIME                   = "The execution of the %s did not complete and was stopped at %s seconds";
        /// <summary>
        /// There are three slots: kind, rows affected, seconds. With "statement", 12 and 0.5 it
        /// reads "The execution of the statement did not complete, 12 rows were affected in 0.5
        /// seconds".
        /// </summary>
        public const string EDB_STATUSSTR_EXECUTEABORTSTATS                  = "The execution of the %s did not complete, %s rows were affected in %s seconds";
        public const string EDB_STATUSSTR_EXECUTEEND                         = "The %s was executed successfully";
        public const string EDB_STATUSSTR_EXECUTEENDTIME                     = "The %s was executed successfully in %s seconds";
        public const string EDB_STATUSSTR_EXECUTEENDSTATS                    = "The %s was executed successfully, %s rows were affected in %s seconds";
        /// <summary>
        /// There are five slots: verb, kind, name, target kind, target name. With "Granting",
        /// "privilege", "Select", "table" and "Orders" it reads "Granting the privilege Select on
        /// the table Orders...".
        /// </summary>
        public const string EDB_STATUSSTR_AUTHSTART                          = "%s the %s %s on the %s %s...";
        public const string EDB_STATUSSTR_AUTHABORT                          = "The %s of the %s %s on the %s %s did not complete";
        /// <summary>
        /// The past participle sits in the third slot, between the name and "successfully". It
        /// reads "The privilege Select was granted successfully on the table Orders".
        /// </summary>
        public const string EDB_STATUSSTR_AUTHEND                            = "The %s %s was %s successfully on the %s %s";
        public const string EDB_STATUSSTR_GRANTSTART                         = "Granting";
        public const string EDB_STATUSSTR_REVOKESTART                        = "Revoking";
        public const string EDB_STATUSSTR_GRANTABORT                         = "grant";
        public const string EDB_STATUSSTR_REVOKEABORT                        = "revoke";
        public const string EDB_STATUSSTR_GRANTEND                           = "granted";
        public const string EDB_STATUSSTR_REVOKEEND                          = "revoked";
        /// <summary>
        /// There are three slots: kind, name, then the time the repair started. The repair,
        /// optimization and alteration logs all begin and end with this start and end pair.
        /// </summary>
        public const string EDB_REPAIRSTR_START                              = "Repair of the %s %s started at %s";
        public const string EDB_REPAIRSTR_TABLECORRUPT                       = "The %s %s is corrupted (%s)";
        /// <summary>
        /// There are two slots: the row identifier, then the reason. The text states that the
        /// corrupted row has been removed.
        /// </summary>
        public const string EDB_REPAIRSTR_ROWCORRUPT                         = "The row %s is corrupted and has been removed (%s)";
        public const string EDB_REPAIRSTR_END                                = "Repair of the %s %s ended at %s";
        public const string EDB_OPTIMIZESTR_START                            = "Optimization of the %s %s started at %s";
        public const string EDB_OPTIMIZESTR_END                              = "Optimization of the %s %s ended at %s";
        public const string EDB_ALTERSTR_START                               = "Alteration of the %s %s started at %s";
        /// <summary>
        /// There are three slots: column, row, reason. It states that the column's value in that
        /// row was set to NULL instead of stopping the alteration.
        /// </summary>
        public const string EDB_ALTERSTR_CONVERSION                          = "The value for the %s column has been set to NULL  for the row %s due to an error (%s)";
        /// <summary>
        /// There are two slots: the row and the reason. In this case the alteration stops, unlike
        /// the conversion text above.
        /// </summary>
        public const string EDB_ALTERSTR_ROWERROR                            = "The alteration could not complete due to an error with the row %s (%s)";
        public const string EDB_ALTERSTR_END                                 = "Alteration of the %s %s ended at %s";
        /// <summary>
        /// These S* texts take no object-kind slot. Where they have slots, the name is wrapped in
        /// single quotes, as in SDuplicateDatabaseName.
        /// </summary>
        public const string SEngineExists                                    = "An engine component already exists";
        public const string SEngineNotStarted                                = "Cannot perform this operation when the engine has not been started";
        public const string SEngineStarted                                   = "Cannot perform this operation when the engine has been started";
        public const string SServerEngineSession                             = "Cannot connect a remote session with the server engine";
        /// <summary>
        /// The one slot takes the database name in quotes, for example "Database name 'Sales'
        /// already exists".
        /// </summary>
        public const string SDuplicateDatabaseName                           = "Database name '%s' already exists";
        public const string SDuplicateSessionName                            = "Session name '%s' already exists";
        public const string SInvalidSessionName                              = "Session name '%s' is not valid";
        public const string SDatabaseNameMissing                             = "Database name is missing";
        public const string SInvalidDatabaseName                             = "Database name '%s' is not valid";
        public const string SSessionNameMissing                              = "Session name is missing";
        public const string SDatabaseOpen                                    = "Cannot perform this operation on an open database";
        public const string SDatabaseClosed                                  = "Cannot perform this operation on a closed database";
        public const string SSessionOpen                                     = "Cannot perform this operation on an open session";
        public const string SSessionNotOpen                                  = "Cannot perform this operation on a closed session";
        /// <summary>
        /// These three texts govern the auto-session. According to SAutoSessionExclusive, it cannot
        /// coexist with other open sessions.
        /// </summary>
        public const string SAutoSessionOpen                                 = "Cannot perform this operation on the open auto-session";
        public const string SAutoSessionExclusive                            = "The open auto-session can be the only open session";
        public const string SAutoSessionExists                               = "This auto-session already exists";
        public const string SHandleError                                     = "Error creating table handle";
        public const string SEmptySQLStatement                               = "No SQL statement specified";
        public const string SEmptyProcName                                   = "No procedure name specified";
        public const string SEmptySQLScript                                  = "No SQL script specified";
        /// <summary>
        /// The one slot takes the parameter name in quotes.
        /// </summary>
        public const string SNoParameterType                                 = "No parameter type for parameter '%s'";
        public const string SNotEditing                                      = "Table is not in edit or insert mode";
        public const string STableMismatch                                   = "Source and destination tables are incompatible";
        public const string SFieldReadOnly                                   = "Field '%s' cannot be modified";
        public const string SCircularDataLink                                = "Circular data links are not allowed";
        public const string SFieldIndexError                                 = "Field index out of range";
        public const string SNoFieldIndexes                                  = "No fields defined for the current index";
        public const string SIndexFieldMissing                               = "Cannot access index field '%s'";
        /// <summary>
        /// The slot takes the database name. This text and SEndTransError cover starting a
        /// transaction twice and ending one that was never started.
        /// </summary>
        public const string SBeginTransError                                 = "Database '%s' already has an active transaction";
        public const string SEndTransError                                   = "Database '%s' has no active transaction";
        public const string SNoTableName                                     = "Missing table name";
        public const string SNoLocateFields                                  = "No fields specified for locate";
        /// <summary>
        /// The slot takes the field name in quotes. BLOB fields are rejected in locate and lookup.
        /// </summary>
        public const string SNoBlobLocate                                    = "Blob field '%s' not allowed in locate or lookup";
        public const string STooManyLocateFields                             = "Too many fields for locate";
        public const string SParamLargeInt                                   = "Cannot assign/retrieve large integer parameter values in Delphi 5";
        public const string STooManyPrimaryIndexes                           = "Only one primary index allowed per table";
        /// <summary>
        /// These three function texts each take the function name in quotes.
        /// </summary>
        public const string SNoFunctionResultType                            = "No function result type for function '%s'";
        public const string SFunctionNotFound                                = "Function '%s' not found";
        public const string SNoFunctionParamDataType                         = "Function parameter data type missing for function '%s'";
        public const string SUpdateFailed                                    = "Update failed";
        public const string SResNotFound                                     = "Resource %s not found";
        /// <summary>
        /// There are three slots: the message, then the error code in parentheses, then the API
        /// name in quotes. With "Connection refused", "10061" and "connect", the text is "Socket
        /// error: Connection refused (10061), on API 'connect'".
        /// </summary>
        public const string SSocketError                                     = "Socket error: %s (%s), on API '%s'";
        public const string SNoSocketAddress                                 = "No socket address specified";
        public const string SNoServiceLookup                                 = "Service names cannot be used under .NET";
        public const string SCannotListenOnOpen                              = "Cannot listen on an open socket";
        public const string SCannotCreateSocket                              = "Cannot create new socket";
        public const string SSocketAlreadyOpen                               = "Socket already open";
        public const string SSocketOpen                                      = "Cannot perform this operation when the socket is open";
        /// <summary>
        /// There are two slots: the message, then the code in parentheses.
        /// </summary>
        public const string SThreadError                                     = "Thread error: %s (%s)";
        /// <summary>
        /// These texts have no slots. Each one names a value kind whose SQL-formatted text failed
        /// to parse: date, time, timestamp, the two interval families, boolean, float, currency and
        /// binary.
        /// </summary>
        public const string SInvalidSQLDate                                  = "Invalid SQL-formatted date string";
        public const string SInvalidSQLTime                                  = "Invalid SQL-formatted time string";
        public const string SInvalidSQLTimeStamp                             = "Invalid SQL-formatted timestamp string";
        public const string SInvalidSQLYearMonthInterval                     = "Invalid SQL-formatted year-month interval string";
        public const string SInvalidSQLDayTimeInterval                       = "Invalid SQL-formatted day-time interval string";
        public const string SInvalidSQLBoolean                               = "Invalid SQL-formatted boolean string";
        public const string SInvalidSQLFloat                                 = "Invalid SQL-formatted float string";
        public const string SInvalidSQLCurrency                              = "Invalid SQL-formatted currency string";
        public const string SInvalidSQLBinary                                = "Invalid SQL-formatted binary string";
        /// <summary>
        /// There is one detail slot. SMigrateSourceDB and SMigrateCollation, whose slot takes the
        /// collation name, fit it.
        /// </summary>
        public const string SMigrateError                                    = "There was an error during the database migration (%s)";
        public const string SMigrateSourceDB                                 = "The source database was not assigned";
        public const string SMigrateCollation                                = "The collation %s is not valid";
        public const string SReverseEngineerSourceDB                         = "The source database was not assigned";
        /// <summary>
        /// These four texts say that only one instance of each module kind is allowed.
        /// </summary>
        public const string SOnlyOneExternalModuleAllowed                    = "Multiple external module instances not allowed";
        public const string SOnlyOneTextFilterAllowed                        = "Multiple text filter instances not allowed";
        public const string SOnlyOneWordGeneratorAllowed                     = "Multiple word generator instances not allowed";
        public const string SOnlyOneMigratorModuleAllowed                    = "Multiple migrator module instances not allowed";
        /// <summary>
        /// There are two slots: the value first, then the property name. With "abc" and "Port" it
        /// reads "Invalid connection string value abc specified for the Port property".
        /// </summary>
        public const string SInvalidConnectionStringValue                    = "Invalid connection string value %s specified for the %s property";
        public const string SCommandTypeEmpty                                = "No command text specified";
        public const string SConnectionNotAssigned                           = "No connection assigned to this command";
        public const string SConnectionNotOpen                               = "Connection is not open";
        /// <summary>
        /// The slot takes the schema table name requested.
        /// </summary>
        public const string SInvalidSchemaTable                              = "Invalid schema table %s specified";
        public const string SInvalidConnectionClass                          = "Invalid connection class specified for assignment";
        public const string SInvalidTransactionClass                         = "Invalid transaction class specified for assignment";
        public const string SInvalidTransaction                              = "Transaction created for a different connection";
        /// <summary>
        /// These three texts cover the data reader states: still in use, closed, and open but not
        /// yet advanced to a row.
        /// </summary>
        public const string SDataReaderStillPresent                          = "There is an active data reader still using this command";
        public const string SDataReaderClosed                                = "The data reader is closed";
        public const string SDataReaderNotRead                               = "A row has not been read by the data reader yet";
        /// <summary>
        /// The slot takes the type name. The EDB_TYPESTR_* display names fit it.
        /// </summary>
        public const string SInvalidDataType                                 = "The data type %s is not supported";
        public const string SNoResultSet                                     = "No result set was returned";
        /// <summary>
        /// There are two slots: the method name, then the column name, for example "The GetInt32
        /// method is not supported for the Name column".
        /// </summary>
        public const string SMethodNotSupported                              = "The %s method is not supported for the %s column";
        /// <summary>
        /// The slot takes the index given, in parentheses, for example "Invalid column index
        /// specified (7)".
        /// </summary>
        public const string SInvalidColumnIndex                              = "Invalid column index specified (%s)";
        /// <summary>
        /// The accepted category words are the short forms INFO, WARN and ERROR, not the display
        /// words "Information" and "Warning" in EDB_LOGCATTYPESTR_*.
        /// </summary>
        public const string SInvalidLogCategory                              = "The log categories must be INFO, WARN, or ERROR";
        /// <summary>
        /// The body is empty, so calling it does nothing beyond the call itself. Because it is a
        /// public static method, a call from outside the class also triggers this class's static
        /// constructor first if that has not run yet.
        /// </summary>
        public static void ana()
        {
        }

        /// <summary>
        /// The runtime runs this once per application domain, before the first access to a static
        /// field or method, and guards it against concurrent callers. The three keyword array
        /// initializers run before its body. If it throws, the runtime wraps the exception in
        /// TypeInitializationException, and every later access to this class throws as well.
        /// </summary>
        static edbconsts()
        {
            // This forces the type initializer of Borland.Delphi.Units.System to run now. It has
            // no effect if that initializer has already run. An exception from it propagates out
            // of this constructor and leaves this class unusable.
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            // This runs second, so the edbtype unit is initialised after the System unit and
            // before ana is called. Putting this line above the previous one would change the
            // order in which the two units initialise.
            RuntimeHelpers.RunClassConstructor(typeof(edbtype.Units.edbtype).TypeHandle);
            // This is called last, after both units have been initialised. Since its body is
            // empty, the constructor's effects come only from the two lines before it.
            ana();
        }
    }
}
