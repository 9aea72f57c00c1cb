/*
 * Defines the layouts of four system tables named after ODBC catalog functions: SQLColumns,
 * SQLSpecialColumns, SQLColumnPrivileges and SQLStatistics. Each public class is paired with a
 * nested class. That nested class's static constructor builds one shared instance and points it at
 * the outer type. It also supplies the table name, the steps that build the table, and factory
 * overloads that construct the outer class. BuildTable fills a supplied TEDBBaseTable in a fixed
 * order: buffer sizes first, then columns appended one by one, then indexes whose columns are
 * picked by their position in that column list.
 */
namespace edbconfig
{
  using System;
  using System.Runtime.InteropServices;
  using Borland.Delphi;
  using Borland.Delphi.System;
  using edbcore;
  using edbComponents;
  using edbcoreproperties;

  /////////////////////////////////////////////////////////////////////////
  //
  // ODBC tables
  //
  /////////////////////////////////////////////////////////////////////////

  /// <summary>
  /// 
  /// Purpose:
  /// 
  /// The SQLColumns definition
  /// 
  /// </summary>

  //
  // TEDBODBCColumns
  //
  [TUnitName("edbconfig")]
  public class TEDBODBCColumns : TEDBCatalogObjects
  {
    /// <summary>
    /// Forces the static initialization of edbconfig.Units.edbconfig to run before this class is
    /// used. RunClassConstructor does nothing when that initializer has already run, so repeated
    /// triggering is harmless.
    /// </summary>
    static TEDBODBCColumns()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    /// <summary>
    /// Passes both owners straight to the base constructor; this class adds no fields of its own,
    /// so all state lives in TEDBCatalogObjects.
    /// </summary>
    public TEDBODBCColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      : base(OwnerConfig, OwnerCatalog)
    {
    }

    public TEDBODBCColumns(TEDBConfig OwnerConfig)
      : base(OwnerConfig)
    {
    }

    public TEDBODBCColumns()
    {
    }

    /// <summary>
    /// Describes the SQLColumns table. It names the table, lays out its columns and indexes in
    /// BuildTable, and creates TEDBODBCColumns objects through the sp overloads.
    /// </summary>
    [ComVisible(false), CLSCompliant(false)]
    public class jv : TEDBCatalogObjects.du
    {
      public jv() : base()
      {
        // Ties this descriptor to TEDBODBCColumns, the same class that every sp overload below
        // constructs.
        this.FInstanceTypeHandle = typeof(edbconfig.TEDBODBCColumns).TypeHandle;
        this.FClassParent = TEDBCatalogObjects.du.wg;
      }

      /// <summary>
      /// Single shared descriptor, assigned once by the static constructor below; it is null until
      /// that constructor has run.
      /// </summary>
      public static TEDBODBCColumns.jv ace;

      static jv()
      {
        // ace is assigned before the outer class's class constructor is forced to run, so any
        // initialization started from there already finds ace set.
        edbconfig.TEDBODBCColumns.jv.ace = new TEDBODBCColumns.jv();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBODBCColumns).TypeHandle);
      }

      /// <summary>
      /// Always returns the fixed name SQLColumns; nothing in the instance affects the result.
      /// </summary>
      public override string GetTableName()
      {
        string Result = "";

        Result = "SQLColumns";

        return Result;
      }

      /// <summary>
      /// Step order matters. Every column must be appended before the indexes that refer to it, and
      /// each column's position comes only from the order of the Add calls below.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
      {
        // Buffer and block sizes are set before any column or index is added; all four BuildTable
        // methods in this document use these same four values.
        TableToUse.BlobBlockSize = /*128*/128;
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;

        // Create the columns

        TEDBColumn x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        // Each column is made the same way: get a fresh object from the table's column list, set
        // its properties, then Add it. A column takes its position only when Add runs, so
        // TABLE_CAT becomes position 1.
        x1.Name = "TABLE_CAT";
        x1.DataType = 1; // string
        // String columns get a Length and IgnoreCase. The integer, boolean and blob columns below
        // set neither.
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TABLE_SCHEM";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TABLE_NAME";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COLUMN_NAME";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "DATA_TYPE";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TYPE_NAME";
        x1.DataType = 1; // string
        x1.Length = /*30*/30;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COLUMN_SIZE";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "BUFFER_LENGTH";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "DECIMAL_DIGITS";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "NUM_PREC_RADIX";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "NULLABLE";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "REMARKS";
        // Blob columns take a SubType rather than a Length.
        x1.DataType = 3; // blob
        x1.SubType = 150; // Memo
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COLUMN_DEF";
        x1.DataType = 3; // blob
        x1.SubType = 150; // Memo
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "SQL_DATA_TYPE";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "SQL_DATETIME_SUB";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "CHAR_OCTET_LENGTH";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        // ORDINAL_POSITION is the seventeenth column added. The ODBC index below refers to it as
        // position 17, so adding or removing any earlier column would make that index use a
        // different column.
        x1.Name = "ORDINAL_POSITION";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "IS_NULLABLE";
        x1.DataType = 1; // string
        x1.Length = /*3*/3;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COLLATION";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "BLOB_COMPRESSION";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "GENERATED";
        x1.DataType = 4; // boolean
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "GENERATED_WHEN";
        x1.DataType = 1; // string
        x1.Length = /*15*/15;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "GENERATE_EXPR";
        x1.DataType = 3; // blob
        x1.SubType = 150; // Memo
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "IDENTITY";
        x1.DataType = 4; // boolean
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "IDENTITY_SEED";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "IDENTITY_INCREMENT";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COMPUTED";
        x1.DataType = 4; // boolean
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COMPUTE_EXPR";
        x1.DataType = 3; // blob
        x1.SubType = 150; // Memo
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "ORIGIN";
        x1.DataType = 1; // string
        x1.Length = /*120*/120;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        // Create the indexes

        TEDBIndex LocalIndex;
        // The ODBC index is built from four columns taken from the index's own column list, each
        // fetched, pointed at a table column, then added in turn.
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();
        LocalIndex.Name = "ODBC";
        LocalIndex.IndexType = 0;
        TEDBIndexColumn LocalIndexColumn;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Positions count from one, as the named indexes below show: 3 is TABLE_NAME and 4 is
        // COLUMN_NAME. This index therefore runs TABLE_CAT, TABLE_SCHEM, TABLE_NAME, then
        // ORDINAL_POSITION at 17.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[1];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[2];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[3];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[17];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        // Each finished index is added to the table before the next one is requested; LocalIndex
        // and LocalIndexColumn are then reused for the new index.
        TableToUse.Indexes.Add(LocalIndex);
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();

        LocalIndex.Name = "TABLE_NAME";
        LocalIndex.IndexType = 0;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Single-column index on position 3, TABLE_NAME.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[3];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();

        LocalIndex.Name = "COLUMN_NAME";
        LocalIndex.IndexType = 0;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Single-column index on position 4, COLUMN_NAME.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[4];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
      }

      /// <summary>
      /// Returns a new TEDBODBCColumns with both owners on every call; nothing is cached or shared
      /// between calls.
      /// </summary>
      public override object /*TObject*/ sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      {
        return new TEDBODBCColumns(OwnerConfig, OwnerCatalog);
      }

      /// <summary>
      /// Same as the overload above, but with only the config owner.
      /// </summary>
      public override object /*TObject*/ sp(TEDBConfig OwnerConfig)
      {
        return new TEDBODBCColumns(OwnerConfig);
      }

      /// <summary>
      /// Declared virtual rather than override, unlike the two overloads above. It builds an
      /// instance with neither owner set.
      /// </summary>
      public virtual object /*TObject*/ sp()
      {
        return new TEDBODBCColumns();
      }
    }

  }


  /// <summary>
  /// 
  /// Purpose:
  /// 
  /// The SQLSpecialColumns definition
  /// 
  /// </summary>

  //
  // TEDBODBCSpecialColumns
  //
  [TUnitName("edbconfig")]
  public class TEDBODBCSpecialColumns : TEDBCatalogObjects
  {
    /// <summary>
    /// Runs the unit type's class constructor first, as TEDBODBCColumns does.
    /// </summary>
    static TEDBODBCSpecialColumns()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBODBCSpecialColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      : base(OwnerConfig, OwnerCatalog)
    {
    }

    public TEDBODBCSpecialColumns(TEDBConfig OwnerConfig)
      : base(OwnerConfig)
    {
    }

    public TEDBODBCSpecialColumns()
    {
    }

    /// <summary>
    /// Describes the SQLSpecialColumns table, following the same pattern as TEDBODBCColumns.jv.
    /// </summary>
    [CLSCompliant(false), ComVisible(false)]
    public class jw : TEDBCatalogObjects.du
    {
      public jw() : base()
      {
        // Points this descriptor at TEDBODBCSpecialColumns, the class its sp overloads create.
        this.FInstanceTypeHandle = typeof(edbconfig.TEDBODBCSpecialColumns).TypeHandle;
        this.FClassParent = TEDBCatalogObjects.du.wg;
      }

      /// <summary>
      /// Shared descriptor, null until the static constructor below assigns it.
      /// </summary>
      public static TEDBODBCSpecialColumns.jw acf;

      static jw()
      {
        // acf is set before the outer class's class constructor is forced, so initialization
        // started there sees it assigned.
        edbconfig.TEDBODBCSpecialColumns.jw.acf = new TEDBODBCSpecialColumns.jw();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBODBCSpecialColumns).TypeHandle);
      }

      /// <summary>
      /// Always returns the fixed name SQLSpecialColumns.
      /// </summary>
      public override string GetTableName()
      {
        string Result = "";

        Result = "SQLSpecialColumns";

        return Result;
      }

      /// <summary>
      /// Same order as the other tables: sizes, then eight columns, then two indexes that refer to
      /// columns by position.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
      {
        TableToUse.BlobBlockSize = 128;
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;


        // Create the columns

        TEDBColumn x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        // SCOPE is added first and so becomes position 1, the only key of the ODBC index below.
        x1.Name = "SCOPE";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COLUMN_NAME";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "DATA_TYPE";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TYPE_NAME";
        x1.DataType = 1; // string
        x1.Length = /*30*/30;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COLUMN_SIZE";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "BUFFER_LENGTH";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "DECIMAL_DIGITS";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "PSEUDO_COLUMN";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        // Create the indexes

        TEDBIndex LocalIndex;
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();
        LocalIndex.Name = "ODBC";
        LocalIndex.IndexType = 0;
        TEDBIndexColumn LocalIndexColumn;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Position 1 is SCOPE, so this index orders rows by that single column.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[1];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();

        LocalIndex.Name = "COLUMN_NAME";
        LocalIndex.IndexType = 0;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Position 2 is COLUMN_NAME, the second column added above. Reordering the column Adds
        // would point this index elsewhere.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[2];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
      }

      /// <summary>
      /// Returns a fresh TEDBODBCSpecialColumns with both owners on each call.
      /// </summary>
      public override object /*TObject*/ sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      {
        return new TEDBODBCSpecialColumns(OwnerConfig, OwnerCatalog);
      }

      public override object /*TObject*/ sp(TEDBConfig OwnerConfig)
      {
        // Config-only variant of the factory above.
        return new TEDBODBCSpecialColumns(OwnerConfig);
      }

      /// <summary>
      /// Virtual, not override; builds an instance with no owners.
      /// </summary>
      public virtual object /*TObject*/ sp()
      {
        return new TEDBODBCSpecialColumns();
      }
    }

  }


  /// <summary>
  /// 
  /// Purpose:
  /// 
  /// The SQLColumnPrivileges definition
  /// 
  /// </summary>

  //
  // TEDBODBCColumnPrivileges
  //
  [TUnitName("edbconfig")]
  public class TEDBODBCColumnPrivileges : TEDBPrivileges
  {
    /// <summary>
    /// Forces the unit type's class constructor before this class is used.
    /// </summary>
    static TEDBODBCColumnPrivileges()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    /// <summary>
    /// There is only a config-only constructor and a parameterless one, so the nested class has no
    /// two-owner sp overload.
    /// </summary>
    public TEDBODBCColumnPrivileges(TEDBConfig OwnerConfig)
      : base(OwnerConfig)
    {
    }

    public TEDBODBCColumnPrivileges()
    {
    }

    /// <summary>
    /// Describes the SQLColumnPrivileges table; its base is TEDBPrivileges.el rather than
    /// TEDBCatalogObjects.du.
    /// </summary>
    [CLSCompliant(false), ComVisible(false)]
    public class jx : TEDBPrivileges.el
    {
      public jx() : base()
      {
        // Points this descriptor at TEDBODBCColumnPrivileges, the class its sp overloads
        // construct.
        this.FInstanceTypeHandle = typeof(edbconfig.TEDBODBCColumnPrivileges).TypeHandle;
        this.FClassParent = TEDBPrivileges.el.wx;
      }

      /// <summary>
      /// Shared descriptor, null until the static constructor below runs.
      /// </summary>
      public static TEDBODBCColumnPrivileges.jx acg;

      static jx()
      {
        // acg is assigned before the outer class constructor is forced, the same order used by the
        // other descriptors.
        edbconfig.TEDBODBCColumnPrivileges.jx.acg = new TEDBODBCColumnPrivileges.jx();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBODBCColumnPrivileges).TypeHandle);
      }

      /// <summary>
      /// Always returns the fixed name SQLColumnPrivileges.
      /// </summary>
      public override string GetTableName()
      {
        string Result = "";

        Result = "SQLColumnPrivileges";

        return Result;
      }

      /// <summary>
      /// Eight columns are appended, then three indexes that select their columns by position in
      /// that order.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
      {
        TableToUse.BlobBlockSize = 128;
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;


        // Create the columns

        TEDBColumn x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TABLE_CAT";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TABLE_SCHEM";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TABLE_NAME";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COLUMN_NAME";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        // GRANTOR becomes position 5.
        x1.Name = "GRANTOR";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        // GRANTEE becomes position 6, the column the GRANTEE index below refers to by number.
        x1.Name = "GRANTEE";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "PRIVILEGE";
        x1.DataType = 1; // string
        x1.Length = /*15*/15;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "IS_GRANTABLE";
        x1.DataType = 1; // string
        x1.Length = /*3*/3;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        // Create the indexes

        TEDBIndex LocalIndex;
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();
        LocalIndex.Name = "ODBC";
        LocalIndex.IndexType = 0;
        TEDBIndexColumn LocalIndexColumn;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // The ODBC index keys on positions 1 to 4 in sequence: TABLE_CAT, TABLE_SCHEM, TABLE_NAME,
        // COLUMN_NAME.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[1];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[2];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[3];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[4];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();

        LocalIndex.Name = "TABLE_NAME";
        LocalIndex.IndexType = 0;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Position 3 is TABLE_NAME, matching the index name.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[3];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();

        LocalIndex.Name = "GRANTEE";
        LocalIndex.IndexType = 0;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Position 6 is GRANTEE. Inserting a column before it would shift this reference to
        // GRANTOR or another column.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[6];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
      }

      /// <summary>
      /// Returns a new TEDBODBCColumnPrivileges with the config owner on each call.
      /// </summary>
      public override object /*TObject*/ sp(TEDBConfig OwnerConfig)
      {
        return new TEDBODBCColumnPrivileges(OwnerConfig);
      }

      /// <summary>
      /// Virtual, not override; builds an instance with no owner.
      /// </summary>
      public virtual object /*TObject*/ sp()
      {
        return new TEDBODBCColumnPrivileges();
      }
    }

  }


  /// <summary>
  /// 
  /// Purpose:
  /// 
  /// The SQLStatistics definition
  /// 
  /// </summary>

  //
  // TEDBODBCStatistics
  //
  [TUnitName("edbconfig")]
  public class TEDBODBCStatistics : TEDBIndexes
  {
    /// <summary>
    /// Forces the unit type's class constructor first, as the other classes here do.
    /// </summary>
    static TEDBODBCStatistics()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBODBCStatistics(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      : base(OwnerConfig, OwnerCatalog)
    {
    }

    public TEDBODBCStatistics(TEDBConfig OwnerConfig)
      : base(OwnerConfig)
    {
    }

    public TEDBODBCStatistics()
    {
    }

    /// <summary>
    /// Describes the SQLStatistics table; its base is TEDBIndexes.fc.
    /// </summary>
    [CLSCompliant(false), ComVisible(false)]
    public class jy : TEDBIndexes.fc
    {
      public jy() : base()
      {
        // Points this descriptor at TEDBODBCStatistics, the class its sp overloads create.
        this.FInstanceTypeHandle = typeof(edbconfig.TEDBODBCStatistics).TypeHandle;
        this.FClassParent = TEDBIndexes.fc.xo;
      }

      /// <summary>
      /// Shared descriptor, null until the static constructor below assigns it.
      /// </summary>
      public static TEDBODBCStatistics.jy ach;

      static jy()
      {
        // ach is assigned before the outer class's class constructor is forced to run.
        edbconfig.TEDBODBCStatistics.jy.ach = new TEDBODBCStatistics.jy();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBODBCStatistics).TypeHandle);
      }

      public override string GetTableName()
      {
        string Result = "";

        // Always returns the fixed name SQLStatistics.
        Result = "SQLStatistics";

        return Result;
      }

      /// <summary>
      /// This is the widest index setup here. Columns 4 to 9 are referenced by number, so the order
      /// of the first nine Add calls must stay as it is.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
      {
        TableToUse.BlobBlockSize = 128;
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;


        // Create the columns

        TEDBColumn x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TABLE_CAT";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TABLE_SCHEM";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "TABLE_NAME";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        // NON_UNIQUE becomes position 4.
        x1.Name = "NON_UNIQUE";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "INDEX_QUALIFIER";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "INDEX_NAME";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        // TYPE becomes position 7, after INDEX_QUALIFIER at 5 and INDEX_NAME at 6.
        x1.Name = "TYPE";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        // Here ORDINAL_POSITION is a signed int at position 8; in SQLColumns the same-named column
        // is unsigned.
        x1.Name = "ORDINAL_POSITION";
        x1.DataType = 5; // int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COLUMN_NAME";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        // Unlike the other string columns, this one sets SubType 130 and a Length of 1 and leaves
        // IgnoreCase unset.
        x1.Name = "ASC_OR_DESC";
        x1.DataType = 1; // string
        x1.SubType = 130; // UpperCase
        x1.Length = /*1*/1;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "CARDINALITY";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "PAGES";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "FILTER_CONDITION";
        x1.DataType = 3; // blob
        x1.SubType = 150; // Memo
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "COLLATION";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "REMARKS";
        x1.DataType = 3; // blob
        x1.SubType = 150; // Memo
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "OWNER_CONSTRAINT";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "INDEXED_WORD_LENGTH";
        x1.DataType = 6; // uns int
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "FILTER_TYPE_COLUMN";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        x1 = (TEDBColumn) TableToUse.Columns.GetNewObject();
        x1.Name = "WORD_GENERATOR";
        x1.DataType = 1; // string
        x1.Length = /*40*/40;
        x1.IgnoreCase = /*true*/true;
        TableToUse.Columns.Add(x1);

        // Create the indexes

        TEDBIndex LocalIndex;
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();
        LocalIndex.Name = "ODBC";
        LocalIndex.IndexType = 0;
        TEDBIndexColumn LocalIndexColumn;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // The positions here are not ascending. They are added as 4 NON_UNIQUE, 7 TYPE, 5
        // INDEX_QUALIFIER, 6 INDEX_NAME, 8 ORDINAL_POSITION, and the index keeps that sequence.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[4];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[7];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[5];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[6];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);
        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        LocalIndexColumn.SourceColumn = TableToUse.Columns[8];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();

        LocalIndex.Name = "TABLE_NAME";
        LocalIndex.IndexType = 0;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Position 3 is TABLE_NAME.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[3];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();

        LocalIndex.Name = "INDEX_NAME";
        LocalIndex.IndexType = 0;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Position 6 is INDEX_NAME.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[6];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
        LocalIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject();

        LocalIndex.Name = "COLUMN_NAME";
        LocalIndex.IndexType = 0;

        LocalIndexColumn = (TEDBIndexColumn) LocalIndex.IndexColumns.GetNewObject();
        // Position 9 is COLUMN_NAME, the ninth column added above.
        LocalIndexColumn.SourceColumn = TableToUse.Columns[9];
        LocalIndex.IndexColumns.Add(LocalIndexColumn);

        TableToUse.Indexes.Add(LocalIndex);
      }

      /// <summary>
      /// Returns a new TEDBODBCStatistics with both owners on each call.
      /// </summary>
      public override object /*TObject*/ sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      {
        return new TEDBODBCStatistics(OwnerConfig, OwnerCatalog);
      }

      public override object /*TObject*/ sp(TEDBConfig OwnerConfig)
      {
        // Config-only variant of the factory above.
        return new TEDBODBCStatistics(OwnerConfig);
      }

      /// <summary>
      /// Virtual, not override; builds an instance with neither owner.
      /// </summary>
      public virtual object /*TObject*/ sp()
      {
        return new TEDBODBCStatistics();
      }
    }

  }
}
