/*
 * Defines five catalog table descriptions, for ODBC primary keys, ODBC foreign keys, ODBC tables,
 * table privileges and ODBC table privileges. Each outer class is paired with a nested class whose
 * BuildTable fills a given TEDBBaseTable with a fixed list of columns, buffer sizes and named
 * indexes, and whose GetTableName returns the table's fixed name. The nested class's sp overloads
 * create an instance of the outer class. Static constructors chain so that the nested class's
 * shared instance, then the outer class, then the edbconfig.Units.edbconfig type are initialized
 * in that order.
 */
namespace edbconfig
{
using Borland.Delphi;
using Borland.Delphi.System;
using SysUtils;
using Classes;
using System;
using System.Runtime.InteropServices;
using Borland.VCL;

using edbcomdb;

/// <summary>
/// Describes a table named SQLPrimaryKeys with eight columns. It adds no members of its own beyond
/// constructors; the schema lives in the nested jz class, and the state comes from TEDBConstraints.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBODBCPrimaryKeys : TEDBConstraints
{
  /// <summary>
  /// Class-level companion of TEDBODBCPrimaryKeys. It records which outer type it builds, supplies
  /// the table name and schema, and creates outer instances through sp.
  /// </summary>
  [ComVisible(false)]
  [CLSCompliant(false)]
  public class jz : edbconfig.TEDBConstraints.gh
  {
    /// <summary>
    /// Shared instance, assigned in the static constructor before the outer type's class
    /// constructor is forced to run.
    /// </summary>
    public static jz aci;
    /// <summary>
    /// Ties this companion to TEDBODBCPrimaryKeys through its type handle. FClassParent takes the
    /// value of gh.yt, so the parent link comes from the base companion rather than from this
    /// class.
    /// </summary>
    public jz()
    {
            FInstanceTypeHandle = typeof(TEDBODBCPrimaryKeys).TypeHandle;
			FClassParent = edbconfig.TEDBConstraints.gh.yt;
    }
    /// <summary>
    /// Runs once per type. aci is assigned first, so code run by the outer class constructor can
    /// already read jz.aci. RunClassConstructor then makes the outer type's static constructor run,
    /// if it has not already, instead of waiting for the outer type's first use.
    /// </summary>
    static jz()
    {
      aci = new jz();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCPrimaryKeys).TypeHandle);
    }

    #region Methods

    /// <summary>
    /// Returns the same fixed name on each call. A change here renames the table and leaves the
    /// schema built by BuildTable untouched.
    /// </summary>
    public override string GetTableName()
    {
      string StringResult = "SQLPrimaryKeys";
      return StringResult;
    }

    /// <summary>
    /// Fills TableToUse in place and returns nothing. CatalogToUse is not read. Columns are added
    /// first, then four indexes that refer back to those columns by position. The caller must pass
    /// a table that does not already hold these columns, since nothing here checks for duplicates.
    /// </summary>
    public override void BuildTable(edbcomdb.TEDBCatalog CatalogToUse, edbcomdb.TEDBBaseTable TableToUse)
    {
      // These locals are typed dynamic, so every property set on them is bound at run time. A
      // misspelled property or a value of the wrong type fails only when BuildTable runs, not at
      // compile time.
      dynamic TEDBColumn_ = null;
      dynamic TEDBIndex_ = null;
      dynamic TEDBIndexColumn_ = null;
      // These four sizes are the same in all five BuildTable methods in this file: 128 for BLOB
      // blocks, 4096 for row buffers, 8192 for index buffers and 4096 for BLOB buffers.
      TableToUse.BlobBlockSize = 128;
      TableToUse.MaxRowBufferSize = 4096;
      TableToUse.MaxIndexBufferSize = 8192;
      TableToUse.MaxBlobBufferSize = 4096;
      // Each column follows the same three steps: GetNewObject makes the column, its properties
      // are set, and then Add appends it. Column positions follow the order of the Add calls, so
      // moving a block changes the numbers the indexes below rely on.
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_CAT";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_SCHEM";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "COLUMN_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      // KEY_SEQ, at position 5, is a 16-bit integer. It has no Length or IgnoreCase setting; in
      // this file only string columns set those.
      TEDBColumn_.Name = "KEY_SEQ";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt16;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "PK_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      // REMARKS is a BLOB with the plain-text subtype, so it has no fixed length. No index uses
      // it.
      TEDBColumn_.Name = "REMARKS";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeBLOB;
      TEDBColumn_.SubType = edbcomdb.eTEDBBlobSubType.ffB_PlainText;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "ENFORCING_INDEX";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      // Composite key index named ODBC. Counting columns from 1 in add order, positions 1, 2, 3
      // and 5 make its key TABLE_CAT, TABLE_SCHEM, TABLE_NAME, KEY_SEQ. COLUMN_NAME at position 4
      // is skipped.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "ODBC";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      // Columns[n] is read by position. Each single-column index in this file matches the column
      // of the same name when counting from 1; here, for example, Columns[3] backs the TABLE_NAME
      // index.
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[1];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[2];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[3];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[5];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // Single-column index on position 3, TABLE_NAME. It has the same index type as the ODBC
      // index.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "TABLE_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[3];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // Index on position 4, COLUMN_NAME. If a column were inserted before it, this position would
      // point at a different column.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "COLUMN_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[4];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // Index on position 6, PK_NAME. ENFORCING_INDEX at position 8 gets no index.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "PK_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[6];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Factory overload that forwards both arguments to the matching outer constructor and returns
    /// the new instance typed as object.
    /// </summary>
    public override Object sp(TEDBConfig OwnerConfig, edbcomdb.TEDBCatalog OwnerCatalog)
    {
      object ObjectResult = new TEDBODBCPrimaryKeys(OwnerConfig, OwnerCatalog);
      return ObjectResult;
    }

    /// <summary>
    /// Forwards only OwnerConfig, so the instance is built through the base constructor that takes
    /// no catalog.
    /// </summary>
    public override Object sp(TEDBConfig OwnerConfig)
    {
      object ObjectResult = new TEDBODBCPrimaryKeys(OwnerConfig);
      return ObjectResult;
    }

    /// <summary>
    /// Declared virtual rather than override, so it starts a new overload chain here instead of
    /// replacing one in gh.
    /// </summary>
    public virtual Object sp()
    {
      object ObjectResult = new TEDBODBCPrimaryKeys();
      return ObjectResult;
    }
    #endregion
  }



  #region Constructor
  /// <summary>
  /// Constructors add nothing and defer all setup to TEDBConstraints. The three forms match the
  /// three sp overloads of jz.
  /// </summary>
  public TEDBODBCPrimaryKeys(TEDBConfig OwnerConfig, edbcomdb.TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
  {
  }
  public TEDBODBCPrimaryKeys(TEDBConfig OwnerConfig) : base(OwnerConfig)
  {
  }
  public TEDBODBCPrimaryKeys() : base()
  {
  }

  /// <summary>
  /// Forces the class constructor of edbconfig.Units.edbconfig to run before this type is used.
  /// Together with jz's static constructor, this gives the order jz, then TEDBODBCPrimaryKeys, then
  /// edbconfig.Units.edbconfig.
  /// </summary>
  static TEDBODBCPrimaryKeys()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
  }
  #endregion

}


/// <summary>
/// Describes a table named SQLForeignKeys with sixteen columns. It has the same structure as
/// TEDBODBCPrimaryKeys, with ka as its companion.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBODBCForeignKeys : TEDBConstraints
{
  /// <summary>
  /// Companion of TEDBODBCForeignKeys, which shares the TEDBConstraints.gh base with jz.
  /// </summary>
  [ComVisible(false)]
  [CLSCompliant(false)]
  public class ka : edbconfig.TEDBConstraints.gh
  {
    /// <summary>
    /// Shared instance, set before the outer class constructor runs.
    /// </summary>
    public static ka acj;
    /// <summary>
    /// Points this companion at TEDBODBCForeignKeys. Its parent value is the same gh.yt that jz
    /// uses.
    /// </summary>
    public ka()
    {
            FInstanceTypeHandle = typeof(TEDBODBCForeignKeys).TypeHandle;
			FClassParent = edbconfig.TEDBConstraints.gh.yt;
    }
    /// <summary>
    /// Creates acj, then forces TEDBODBCForeignKeys's static constructor, which in turn forces the
    /// edbconfig.Units.edbconfig one.
    /// </summary>
    static ka()
    {
      acj = new ka();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCForeignKeys).TypeHandle);
    }

    #region Methods

    /// <summary>
    /// Fixed name for this table; it is independent of the schema built below.
    /// </summary>
    public override string GetTableName()
    {
      string StringResult = "SQLForeignKeys";
      return StringResult;
    }

    /// <summary>
    /// Builds the sixteen columns in the order positions 1 to 16 follow, then eight indexes.
    /// Positions 1 to 4 describe the primary-key side and 5 to 8 the foreign-key side. CatalogToUse
    /// is unused.
    /// </summary>
    public override void BuildTable(edbcomdb.TEDBCatalog CatalogToUse, edbcomdb.TEDBBaseTable TableToUse)
    {
      dynamic TEDBColumn_ = null;
      dynamic TEDBIndex_ = null;
      dynamic TEDBIndexColumn_ = null;
      TableToUse.BlobBlockSize = 128;
      TableToUse.MaxRowBufferSize = 4096;
      TableToUse.MaxIndexBufferSize = 8192;
      TableToUse.MaxBlobBufferSize = 4096;
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "PKTABLE_CAT";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "PKTABLE_SCHEM";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "PKTABLE_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "PKCOLUMN_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "FKTABLE_CAT";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "FKTABLE_SCHEM";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "FKTABLE_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "FKCOLUMN_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      // KEY_SEQ lands at position 9. Both composite indexes below end with it.
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "KEY_SEQ";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt16;
      TableToUse.Columns.Add(TEDBColumn_);
      // UPDATE_RULE and DELETE_RULE, at positions 10 and 11, are 16-bit integers with no index.
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "UPDATE_RULE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt16;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "DELETE_RULE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt16;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "FK_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "PK_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      // DEFERRABILITY, at position 14, is the last integer column. REMARKS (15) and
      // ENFORCING_INDEX (16) follow, and none of the three is indexed.
      TEDBColumn_.Name = "DEFERRABILITY";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt16;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "REMARKS";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeBLOB;
      TEDBColumn_.SubType = edbcomdb.eTEDBBlobSubType.ffB_PlainText;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "ENFORCING_INDEX";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      // ODBC1 keys on positions 5, 6, 7 and 9, that is FKTABLE_CAT, FKTABLE_SCHEM, FKTABLE_NAME,
      // KEY_SEQ. It orders rows by the foreign-key table and then by sequence.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "ODBC1";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[5];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[6];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[7];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[9];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // ODBC2 mirrors ODBC1 for the primary-key side: positions 1, 2, 3 and 9 give PKTABLE_CAT,
      // PKTABLE_SCHEM, PKTABLE_NAME, KEY_SEQ.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "ODBC2";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[1];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[2];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[3];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[9];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // The six single-column indexes that follow use positions 3, 4, 7, 8, 12 and 13, each
      // matching the column of the same name.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "PKTABLE_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[3];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "PKCOLUMN_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[4];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "FKTABLE_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[7];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "FKCOLUMN_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[8];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // Position 12 is FK_NAME: after the eight name columns come KEY_SEQ (9), UPDATE_RULE (10)
      // and DELETE_RULE (11).
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "FK_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[12];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // Position 13 is PK_NAME, the last indexed column.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "PK_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[13];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Two-argument factory; it returns a new TEDBODBCForeignKeys built through the constructor
    /// with both owners.
    /// </summary>
    public override Object sp(TEDBConfig OwnerConfig, edbcomdb.TEDBCatalog OwnerCatalog)
    {
      object ObjectResult = new TEDBODBCForeignKeys(OwnerConfig, OwnerCatalog);
      return ObjectResult;
    }

    public override Object sp(TEDBConfig OwnerConfig)
    {
      object ObjectResult = new TEDBODBCForeignKeys(OwnerConfig);
      return ObjectResult;
    }

    /// <summary>
    /// New virtual overload with no arguments; it does not override anything in gh.
    /// </summary>
    public virtual Object sp()
    {
      object ObjectResult = new TEDBODBCForeignKeys();
      return ObjectResult;
    }
    #endregion
  }



  #region Constructor
  /// <summary>
  /// Constructors only forward to TEDBConstraints, matching ka's sp overloads one to one.
  /// </summary>
  public TEDBODBCForeignKeys(TEDBConfig OwnerConfig, edbcomdb.TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
  {
  }
  public TEDBODBCForeignKeys(TEDBConfig OwnerConfig) : base(OwnerConfig)
  {
  }
  public TEDBODBCForeignKeys() : base()
  {
  }

  /// <summary>
  /// Triggers the edbconfig.Units.edbconfig class constructor, as every outer class in this file
  /// does.
  /// </summary>
  static TEDBODBCForeignKeys()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
  }
  #endregion

}


/// <summary>
/// Describes a table named SQLTables with thirteen columns. It derives from TEDBVirtualTables, not
/// TEDBConstraints, and its companion is kb.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBODBCTables : TEDBVirtualTables
{
  /// <summary>
  /// Companion of TEDBODBCTables, built on TEDBVirtualTables.ex.
  /// </summary>
  [ComVisible(false)]
  [CLSCompliant(false)]
  public class kb : edbconfig.TEDBVirtualTables.ex
  {
    /// <summary>
    /// Shared instance, assigned before TEDBODBCTables's class constructor is forced to run.
    /// </summary>
    public static kb ack;
    /// <summary>
    /// FClassParent here comes from ex.xj, not gh.yt, because the base companion differs from that
    /// of the key tables.
    /// </summary>
    public kb()
    {
            FInstanceTypeHandle = typeof(TEDBODBCTables).TypeHandle;
			FClassParent = edbconfig.TEDBVirtualTables.ex.xj;
    }
    /// <summary>
    /// Same ordering as the other companions: ack is created first, then the outer static
    /// constructor runs.
    /// </summary>
    static kb()
    {
      ack = new kb();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCTables).TypeHandle);
    }

    #region Methods

    /// <summary>
    /// Fixed table name, returned unchanged on each call.
    /// </summary>
    public override string GetTableName()
    {
      string StringResult = "SQLTables";
      return StringResult;
    }

    /// <summary>
    /// Adds thirteen columns and two indexes. Besides the usual name columns, it adds storage-size
    /// columns typed Double, Boolean and Int32.
    /// </summary>
    public override void BuildTable(edbcomdb.TEDBCatalog CatalogToUse, edbcomdb.TEDBBaseTable TableToUse)
    {
      dynamic TEDBColumn_ = null;
      dynamic TEDBIndex_ = null;
      dynamic TEDBIndexColumn_ = null;
      TableToUse.BlobBlockSize = 128;
      TableToUse.MaxRowBufferSize = 4096;
      TableToUse.MaxIndexBufferSize = 8192;
      TableToUse.MaxBlobBufferSize = 4096;
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_CAT";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_SCHEM";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      // TABLE_TYPE, at position 4, is a string limited to 15 characters, shorter than the 40 used
      // for the name columns.
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_TYPE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 15;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "REMARKS";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeBLOB;
      TEDBColumn_.SubType = edbcomdb.eTEDBBlobSubType.ffB_PlainText;
      TableToUse.Columns.Add(TEDBColumn_);
      // VERSION is a Double with Scale 2, the only column in this file that sets Scale.
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "VERSION";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeDouble;
      TEDBColumn_.Scale = 2;
      TableToUse.Columns.Add(TEDBColumn_);
      // ENCRYPTED is Boolean. ROW_SIZE through MAX_BLOB_BUFFER_SIZE, at positions 8 to 13, are
      // 32-bit integers that get no indexes.
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "ENCRYPTED";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeBoolean;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "ROW_SIZE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt32;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "INDEX_PAGE_SIZE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt32;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "BLOB_BLOCK_SIZE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt32;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "MAX_ROW_BUFFER_SIZE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt32;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "MAX_INDEX_BUFFER_SIZE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt32;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "MAX_BLOB_BUFFER_SIZE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeInt32;
      TableToUse.Columns.Add(TEDBColumn_);
      // ODBC index keyed on positions 4, 1, 2, 3: TABLE_TYPE comes first, then TABLE_CAT,
      // TABLE_SCHEM, TABLE_NAME. The order of IndexColumns.Add calls, not the column order, sets
      // the key order, so this index sorts by type first.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "ODBC";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[4];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[1];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[2];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[3];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // Index on position 3, TABLE_NAME.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "TABLE_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[3];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Returns a new TEDBODBCTables built with both owners.
    /// </summary>
    public override Object sp(TEDBConfig OwnerConfig, edbcomdb.TEDBCatalog OwnerCatalog)
    {
      object ObjectResult = new TEDBODBCTables(OwnerConfig, OwnerCatalog);
      return ObjectResult;
    }

    /// <summary>
    /// Builds through the constructor that takes only the configuration.
    /// </summary>
    public override Object sp(TEDBConfig OwnerConfig)
    {
      object ObjectResult = new TEDBODBCTables(OwnerConfig);
      return ObjectResult;
    }

    /// <summary>
    /// Parameterless factory, declared virtual at this level.
    /// </summary>
    public virtual Object sp()
    {
      object ObjectResult = new TEDBODBCTables();
      return ObjectResult;
    }
    #endregion
  }



  #region Constructor
  /// <summary>
  /// Constructors only forward to TEDBVirtualTables and match kb's three sp overloads.
  /// </summary>
  public TEDBODBCTables(TEDBConfig OwnerConfig, edbcomdb.TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
  {
  }
  public TEDBODBCTables(TEDBConfig OwnerConfig) : base(OwnerConfig)
  {
  }
  public TEDBODBCTables() : base()
  {
  }

  /// <summary>
  /// Forces the edbconfig.Units.edbconfig class constructor before this type is used.
  /// </summary>
  static TEDBODBCTables()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
  }
  #endregion

}


/// <summary>
/// Describes a four-column table named TablePrivileges. It derives from TEDBPrivileges and has only
/// the two constructors that TEDBPrivileges is called with here.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBTablePrivileges : TEDBPrivileges
{
  /// <summary>
  /// Companion of TEDBTablePrivileges on TEDBPrivileges.el. It has two sp overloads, because the
  /// outer class has no constructor that takes a catalog.
  /// </summary>
  [ComVisible(false)]
  [CLSCompliant(false)]
  public class kc : edbconfig.TEDBPrivileges.el
  {
    /// <summary>
    /// Shared instance, assigned before the outer class constructor is forced.
    /// </summary>
    public static kc acl;
    /// <summary>
    /// The parent link is el.wx, the same value kd uses.
    /// </summary>
    public kc()
    {
            FInstanceTypeHandle = typeof(TEDBTablePrivileges).TypeHandle;
			FClassParent = edbconfig.TEDBPrivileges.el.wx;
    }
    /// <summary>
    /// Creates acl, then makes TEDBTablePrivileges's static constructor run.
    /// </summary>
    static kc()
    {
      acl = new kc();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTablePrivileges).TypeHandle);
    }

    #region Methods

    /// <summary>
    /// Unlike the other four names in this file, this one has no SQL prefix.
    /// </summary>
    public override string GetTableName()
    {
      string StringResult = "TablePrivileges";
      return StringResult;
    }

    /// <summary>
    /// Adds four string columns, Name, Privilege, GrantedTo and GrantedBy, at positions 1 to 4,
    /// then two single-column indexes. CatalogToUse is not read.
    /// </summary>
    public override void BuildTable(edbcomdb.TEDBCatalog CatalogToUse, edbcomdb.TEDBBaseTable TableToUse)
    {
      dynamic TEDBColumn_ = null;
      dynamic TEDBIndex_ = null;
      dynamic TEDBIndexColumn_ = null;
      TableToUse.BlobBlockSize = 128;
      TableToUse.MaxRowBufferSize = 4096;
      TableToUse.MaxIndexBufferSize = 8192;
      TableToUse.MaxBlobBufferSize = 4096;
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "Name";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      // Privilege is limited to 15 characters; the other three columns allow 40.
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "Privilege";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 15;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "GrantedTo";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "GrantedBy";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      // Index on position 1, Name. Its name matches the column name.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "Name";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[1];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // Index on position 3, GrantedTo. GrantedBy at position 4 has no index.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "GrantedTo";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[3];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
    }
    #endregion

    #region Methods


    /// <summary>
    /// Only the one-argument override exists here. With no two-argument constructor on the outer
    /// class, there is nothing for that overload to forward to.
    /// </summary>
    public override Object sp(TEDBConfig OwnerConfig)
    {
      object ObjectResult = new TEDBTablePrivileges(OwnerConfig);
      return ObjectResult;
    }

    /// <summary>
    /// Parameterless factory, declared virtual.
    /// </summary>
    public virtual Object sp()
    {
      object ObjectResult = new TEDBTablePrivileges();
      return ObjectResult;
    }
    #endregion
  }



  #region Constructor
  /// <summary>
  /// Two forwarding constructors that take no catalog parameter.
  /// </summary>
  public TEDBTablePrivileges(TEDBConfig OwnerConfig) : base(OwnerConfig)
  {
  }
  public TEDBTablePrivileges() : base()
  {
  }

  /// <summary>
  /// Forces the edbconfig.Units.edbconfig class constructor.
  /// </summary>
  static TEDBTablePrivileges()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
  }
  #endregion

}


/// <summary>
/// Describes a table named SQLTablePrivileges with seven columns. It shares the TEDBPrivileges base
/// and the two-constructor shape with TEDBTablePrivileges, but uses ODBC-style column names.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBODBCTablePrivileges : TEDBPrivileges
{
  /// <summary>
  /// Companion of TEDBODBCTablePrivileges; its layout matches kc.
  /// </summary>
  [ComVisible(false)]
  [CLSCompliant(false)]
  public class kd : edbconfig.TEDBPrivileges.el
  {
    /// <summary>
    /// Shared instance, set before the outer type's class constructor is forced.
    /// </summary>
    public static kd acm;
    /// <summary>
    /// Uses the same el.wx parent value as kc.
    /// </summary>
    public kd()
    {
            FInstanceTypeHandle = typeof(TEDBODBCTablePrivileges).TypeHandle;
			FClassParent = edbconfig.TEDBPrivileges.el.wx;
    }
    /// <summary>
    /// Creates acm and then runs TEDBODBCTablePrivileges's static constructor.
    /// </summary>
    static kd()
    {
      acm = new kd();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCTablePrivileges).TypeHandle);
    }

    #region Methods

    /// <summary>
    /// Fixed table name with the SQL prefix.
    /// </summary>
    public override string GetTableName()
    {
      string StringResult = "SQLTablePrivileges";
      return StringResult;
    }

    /// <summary>
    /// Adds seven string columns and three indexes. Each column sets Length and IgnoreCase, with
    /// lengths of 40, 15 or 3. CatalogToUse is unused.
    /// </summary>
    public override void BuildTable(edbcomdb.TEDBCatalog CatalogToUse, edbcomdb.TEDBBaseTable TableToUse)
    {
      dynamic TEDBColumn_ = null;
      dynamic TEDBIndex_ = null;
      dynamic TEDBIndexColumn_ = null;
      TableToUse.BlobBlockSize = 128;
      TableToUse.MaxRowBufferSize = 4096;
      TableToUse.MaxIndexBufferSize = 8192;
      TableToUse.MaxBlobBufferSize = 4096;
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_CAT";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_SCHEM";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "TABLE_NAME";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "GRANTOR";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "GRANTEE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 40;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      // PRIVILEGE, at position 6, allows 15 characters, the same limit as Privilege in
      // TablePrivileges.
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "PRIVILEGE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 15;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      // IS_GRANTABLE, at position 7, is a 3-character string rather than a Boolean, and it is not
      // indexed.
      TEDBColumn_ = (TEDBColumn)TableToUse.Columns.GetNewObject();
      TEDBColumn_.Name = "IS_GRANTABLE";
      TEDBColumn_.DataType = edbcomdb.eTEDBDataType.ffeString;
      TEDBColumn_.Length = 3;
      TEDBColumn_.IgnoreCase = true;
      TableToUse.Columns.Add(TEDBColumn_);
      // ODBC index keyed on positions 1, 2, 3, 6: TABLE_CAT, TABLE_SCHEM, TABLE_NAME, PRIVILEGE.
      // GRANTOR (4) and GRANTEE (5) are not part of it.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "ODBC";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[1];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[2];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[3];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[6];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // Index on position 3, TABLE_NAME.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "TABLE_NAME";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[3];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
      // Index on position 5, GRANTEE. GRANTOR has no index of its own.
      TEDBIndex_ = (TEDBIndex)TableToUse.Indexes.GetNewObject();
      TEDBIndex_.Name = "GRANTEE";
      TEDBIndex_.IndexType = edbcomdb.eTEDBIndexType.ffxtKey;
      TEDBIndexColumn_ = (TEDBIndexColumn)TEDBIndex_.IndexColumns.GetNewObject();
      TEDBIndexColumn_.SourceColumn = TableToUse.Columns[5];
      TEDBIndex_.IndexColumns.Add(TEDBIndexColumn_);
      TableToUse.Indexes.Add(TEDBIndex_);
    }
    #endregion

    #region Methods


    /// <summary>
    /// One-argument factory only, matching the outer constructors.
    /// </summary>
    public override Object sp(TEDBConfig OwnerConfig)
    {
      object ObjectResult = new TEDBODBCTablePrivileges(OwnerConfig);
      return ObjectResult;
    }

    /// <summary>
    /// Parameterless factory, declared virtual.
    /// </summary>
    public virtual Object sp()
    {
      object ObjectResult = new TEDBODBCTablePrivileges();
      return ObjectResult;
    }
    #endregion
  }



  #region Constructor
  /// <summary>
  /// Two constructors that forward to TEDBPrivileges with no catalog.
  /// </summary>
  public TEDBODBCTablePrivileges(TEDBConfig OwnerConfig) : base(OwnerConfig)
  {
  }
  public TEDBODBCTablePrivileges() : base()
  {
  }

  /// <summary>
  /// Forces the edbconfig.Units.edbconfig class constructor, which ends the static initialization
  /// chain started in kd.
  /// </summary>
  static TEDBODBCTablePrivileges()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
  }
  #endregion

}

}
