/*
 * Defines three catalog virtual tables, for primary keys, foreign keys and tables, which differ
 * only in the result layout they declare. Each outer table type has a nested class-level object
 * that the engine can hold in its shared static Instance field. That object reports the table's
 * fixed name through GetTableName, fills a supplied TEDBBaseTable with storage limits, columns and
 * indexes through BuildTable, and creates instances of the outer type through its xg overloads.
 * Static constructors chain so that the edbconfig unit is initialised before any of these types
 * runs, because BuildTable calls into it. No rows are produced here; only the shape of each result
 * table is set.
 */
using System;
using Borland.Delphi;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
  /// <summary>
  /// This virtual table captures the information stored in the system catalog
  /// about the primary key columns. It is loosely based on the ODBC catalog
  /// function SQLPrimaryKeys.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBODBCPrimaryKeys : TEDBConstraints
{
  /// <summary>
  /// Runs the edbconfig unit's class constructor, if it has not run yet, before this type is used,
  /// because BuildTable calls edbconfig.GetMinBlockSize.
  /// </summary>
  static TEDBODBCPrimaryKeys()
{
System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
}
  /// <summary>
  /// Class-level companion of TEDBODBCPrimaryKeys: it carries the per-table behaviour (name,
  /// layout, creation) that the engine calls without first holding an instance of the table type.
  /// </summary>
  [CLSCompliant(false)]
  [ComVisible(false)]
  public class PrimaryKeysClass : Evberel.TelriTia.Data.Engine.TEDBConstraints.hi
{
  /// <summary>
  /// Shared object assigned once by the static constructor below; callers read it rather than
  /// creating their own copies.
  /// </summary>
  public static Evberel.TelriTia.Data.Engine.TEDBODBCPrimaryKeys.PrimaryKeysClass Instance;
  public PrimaryKeysClass()
{
  // Records which concrete type this class object describes, so the handle points at the outer
  // table type and not at the nested class.
  this.FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBODBCPrimaryKeys).TypeHandle;
  // Copies the base class object's adz value into FClassParent, giving this class object the same
  // parent link as its base.
  this.FClassParent = Evberel.TelriTia.Data.Engine.TEDBConstraints.hi.adz;

}
  static PrimaryKeysClass()
{
  // Creates the shared Instance first, then makes sure the outer type's static constructor has
  // run, which in turn runs edbconfig's, so both initialisations are done whichever type is
  // touched first.
  Evberel.TelriTia.Data.Engine.TEDBODBCPrimaryKeys.PrimaryKeysClass.Instance = new Evberel.TelriTia.Data.Engine.TEDBODBCPrimaryKeys.PrimaryKeysClass();
System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBODBCPrimaryKeys).TypeHandle);
}
  /// <summary>
  /// Returns a constant; the name does not depend on the catalog or configuration.
  /// </summary>
  public override string GetTableName()
{
  string Result = default(string);

  Result = "SQLPrimaryKeys";
  return Result;
}
  /// <summary>
  /// Declares the layout on TableToUse: storage limits, eight columns and four indexes, in that
  /// order. CatalogToUse is read only for its configured character set. Index columns refer to
  /// table columns by position, so every column must be added before the indexes are built.
  /// </summary>
  public override void BuildTable(Evberel.TelriTia.Data.Engine.TEDBCatalog CatalogToUse, Evberel.TelriTia.Data.Engine.TEDBBaseTable TableToUse)
{
  Evberel.TelriTia.Data.Engine.TEDBColumn NewColumn = default(Evberel.TelriTia.Data.Engine.TEDBColumn);
  Evberel.TelriTia.Data.Engine.TEDBIndex NewIndex = default(Evberel.TelriTia.Data.Engine.TEDBIndex);
  Evberel.TelriTia.Data.Engine.TEDBIndexColumn NewIndexColumn = default(Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  System.Object NewItem;

  // The blob block size comes from the catalog's character set, while the three buffer limits are
  // fixed numbers shared by every table in this file.
  TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
  TableToUse.MaxRowBufferSize = 4096;
  TableToUse.MaxIndexBufferSize = 8192;
  TableToUse.MaxBlobBufferSize = 4096;
  // Each column follows the same steps: the collection supplies a blank object, its properties are
  // set, and only then is it added. If GetNewObject returned something other than a TEDBColumn,
  // the as cast would give null and the next assignment would throw.
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // The name-like columns all use type code 1 with Length 40 and IgnoreCase set, so filters on
  // them do not depend on letter case.
  NewColumn.Name = "TABLE_CAT";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "TABLE_SCHEM";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "TABLE_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "COLUMN_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // KEY_SEQ gets only a type code; unlike the text columns it has no Length or IgnoreCase.
  NewColumn.Name = "KEY_SEQ";
  NewColumn.DataType = 5;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PK_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // REMARKS is the only column here sized by SubType 150 instead of a Length.
  NewColumn.Name = "REMARKS";
  NewColumn.DataType = 3;
  NewColumn.SubType = 150;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // ENFORCING_INDEX is the eighth and last column, so it sits at position 8; no index below uses
  // it.
  NewColumn.Name = "ENFORCING_INDEX";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  // Composite index ODBC. Counting positions from 1 in the order columns were added, 1, 2, 3 and 5
  // are TABLE_CAT, TABLE_SCHEM, TABLE_NAME and KEY_SEQ. The same counting makes each single-column
  // index below land on the column it is named after. Inserting or reordering a column above
  // shifts these numbers.
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "ODBC";
  // Every index in this file is built with IndexType 0.
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[1];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[2];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[3];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  // Position 4, COLUMN_NAME, is skipped, so KEY_SEQ follows TABLE_NAME directly in this key.
  NewIndexColumn.SourceColumn = TableToUse.Columns[5];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  // The index joins the table only after its index columns are filled.
  TableToUse.Indexes.Add(NewIndex);
  // Single-column index on position 3, TABLE_NAME, matching its own name.
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "TABLE_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[3];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  // Position 4 is COLUMN_NAME.
  NewIndex.Name = "COLUMN_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[4];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  // Position 6 is PK_NAME; REMARKS at 7 and ENFORCING_INDEX at 8 get no index.
  NewIndex.Name = "PK_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[6];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
}
  /// <summary>
  /// Creates a new TEDBODBCPrimaryKeys bound to both the given configuration and the given catalog,
  /// returned as object so callers must cast it.
  /// </summary>
  public override object xg(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig, Evberel.TelriTia.Data.Engine.TEDBCatalog OwnerCatalog)
{
  object Result = default(object);

  Result = new Evberel.TelriTia.Data.Engine.TEDBODBCPrimaryKeys(OwnerConfig, OwnerCatalog);
  return Result;
}
  /// <summary>
  /// Same as above, but uses the constructor that takes only a configuration.
  /// </summary>
  public override object xg(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig)
{
  object Result = default(object);

  Result = new Evberel.TelriTia.Data.Engine.TEDBODBCPrimaryKeys(OwnerConfig);
  return Result;
}
  /// <summary>
  /// Parameterless variant; it is declared virtual here, not override, unlike the two overloads
  /// above.
  /// </summary>
  public virtual object xg()
{
  object Result = default(object);

  Result = new Evberel.TelriTia.Data.Engine.TEDBODBCPrimaryKeys();
  return Result;
}
}
  /// <summary>
  /// The constructors only forward their arguments to TEDBConstraints; the table-specific behaviour
  /// sits in the nested class object.
  /// </summary>
  public TEDBODBCPrimaryKeys(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
{
}
  public TEDBODBCPrimaryKeys(TEDBConfig OwnerConfig) : base(OwnerConfig)
{
}
  public TEDBODBCPrimaryKeys() : base()
{
}
}
  /// <summary>
  /// This virtual table captures the information stored in the system catalog
  /// about the foreign key columns. It is loosely based on the ODBC catalog
  /// function SQLForeignKeys.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBODBCForeignKeys : TEDBConstraints
{
  /// <summary>
  /// Same edbconfig initialisation as the primary key table, needed before BuildTable calls
  /// GetMinBlockSize.
  /// </summary>
  static TEDBODBCForeignKeys()
{
System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
}
  /// <summary>
  /// Class-level companion of TEDBODBCForeignKeys, built the same way as PrimaryKeysClass but
  /// describing a larger layout.
  /// </summary>
  [CLSCompliant(false)]
  [ComVisible(false)]
  public class ForeignKeysClass : Evberel.TelriTia.Data.Engine.TEDBConstraints.hi
{
  /// <summary>
  /// Shared object assigned once by the static constructor below.
  /// </summary>
  public static Evberel.TelriTia.Data.Engine.TEDBODBCForeignKeys.ForeignKeysClass Instance;
  public ForeignKeysClass()
{
  // Points the class object at the foreign key table type.
  this.FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBODBCForeignKeys).TypeHandle;
  this.FClassParent = Evberel.TelriTia.Data.Engine.TEDBConstraints.hi.adz;

}
  static ForeignKeysClass()
{
  // Instance is created before the outer type's static constructor is forced to run, the same
  // order as in the primary key table.
  Evberel.TelriTia.Data.Engine.TEDBODBCForeignKeys.ForeignKeysClass.Instance = new Evberel.TelriTia.Data.Engine.TEDBODBCForeignKeys.ForeignKeysClass();
System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBODBCForeignKeys).TypeHandle);
}
  /// <summary>
  /// Constant name, independent of catalog and configuration.
  /// </summary>
  public override string GetTableName()
{
  string Result = default(string);

  Result = "SQLForeignKeys";
  return Result;
}
  /// <summary>
  /// Declares sixteen columns and eight indexes on TableToUse. The columns come in groups: four
  /// describing the referenced key (positions 1 to 4), four describing the referencing key (5 to
  /// 8), then KEY_SEQ, the two rules, the two constraint names, DEFERRABILITY, REMARKS and
  /// ENFORCING_INDEX (9 to 16).
  /// </summary>
  public override void BuildTable(Evberel.TelriTia.Data.Engine.TEDBCatalog CatalogToUse, Evberel.TelriTia.Data.Engine.TEDBBaseTable TableToUse)
{
  Evberel.TelriTia.Data.Engine.TEDBColumn NewColumn = default(Evberel.TelriTia.Data.Engine.TEDBColumn);
  Evberel.TelriTia.Data.Engine.TEDBIndex NewIndex = default(Evberel.TelriTia.Data.Engine.TEDBIndex);
  Evberel.TelriTia.Data.Engine.TEDBIndexColumn NewIndexColumn = default(Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  System.Object NewItem;

  // Same character-set-driven block size and fixed buffer limits as the other tables in this file.
  TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
  TableToUse.MaxRowBufferSize = 4096;
  TableToUse.MaxIndexBufferSize = 8192;
  TableToUse.MaxBlobBufferSize = 4096;
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // Positions 1 to 4 are the PKTABLE_ columns and PKCOLUMN_NAME, all type 1, Length 40,
  // case-insensitive.
  NewColumn.Name = "PKTABLE_CAT";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PKTABLE_SCHEM";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PKTABLE_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PKCOLUMN_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // Positions 5 to 8 mirror the first group for the referencing side, with the same sizes and case
  // rule.
  NewColumn.Name = "FKTABLE_CAT";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "FKTABLE_SCHEM";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "FKTABLE_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "FKCOLUMN_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // KEY_SEQ, UPDATE_RULE and DELETE_RULE (positions 9 to 11) all use type code 5 with no length.
  NewColumn.Name = "KEY_SEQ";
  NewColumn.DataType = 5;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "UPDATE_RULE";
  NewColumn.DataType = 5;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "DELETE_RULE";
  NewColumn.DataType = 5;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // FK_NAME at position 12 and PK_NAME at 13 are the targets of the last two indexes.
  NewColumn.Name = "FK_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PK_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // DEFERRABILITY, position 14, shares type code 5 with the rule columns.
  NewColumn.Name = "DEFERRABILITY";
  NewColumn.DataType = 5;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // REMARKS, position 15, is again sized by SubType 150.
  NewColumn.Name = "REMARKS";
  NewColumn.DataType = 3;
  NewColumn.SubType = 150;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "ENFORCING_INDEX";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  // ODBC1 orders by the referencing side: positions 5, 6, 7 and 9 are FKTABLE_CAT, FKTABLE_SCHEM,
  // FKTABLE_NAME and KEY_SEQ. FKCOLUMN_NAME at 8 is left out, so the key's columns are ordered by
  // KEY_SEQ within each table.
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "ODBC1";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[5];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[6];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[7];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[9];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  // ODBC2 is the same pattern for the referenced side: positions 1, 2, 3 and 9, PKTABLE_CAT,
  // PKTABLE_SCHEM, PKTABLE_NAME and KEY_SEQ.
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "ODBC2";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[1];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[2];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[3];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[9];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  // The remaining six indexes each cover one column and carry that column's name: positions 3, 4,
  // 7, 8, 12 and 13.
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "PKTABLE_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[3];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "PKCOLUMN_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[4];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "FKTABLE_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[7];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "FKCOLUMN_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  // Position 8 is FKCOLUMN_NAME, the only place that column is indexed.
  NewIndexColumn.SourceColumn = TableToUse.Columns[8];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "FK_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  // Position 12 is FK_NAME; adding a column before it would move this index onto the wrong column.
  NewIndexColumn.SourceColumn = TableToUse.Columns[12];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "PK_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  // Position 13 is PK_NAME; positions 14 to 16 stay unindexed.
  NewIndexColumn.SourceColumn = TableToUse.Columns[13];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
}
  /// <summary>
  /// Creates a foreign key table bound to both configuration and catalog, returned as object.
  /// </summary>
  public override object xg(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig, Evberel.TelriTia.Data.Engine.TEDBCatalog OwnerCatalog)
{
  object Result = default(object);

  Result = new Evberel.TelriTia.Data.Engine.TEDBODBCForeignKeys(OwnerConfig, OwnerCatalog);
  return Result;
}
  /// <summary>
  /// Variant that uses the configuration-only constructor.
  /// </summary>
  public override object xg(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig)
{
  object Result = default(object);

  Result = new Evberel.TelriTia.Data.Engine.TEDBODBCForeignKeys(OwnerConfig);
  return Result;
}
  /// <summary>
  /// Parameterless variant, declared virtual rather than override, as in the primary key table.
  /// </summary>
  public virtual object xg()
{
  object Result = default(object);

  Result = new Evberel.TelriTia.Data.Engine.TEDBODBCForeignKeys();
  return Result;
}
}
  /// <summary>
  /// These constructors only forward to TEDBConstraints.
  /// </summary>
  public TEDBODBCForeignKeys(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
{
}
  public TEDBODBCForeignKeys(TEDBConfig OwnerConfig) : base(OwnerConfig)
{
}
  public TEDBODBCForeignKeys() : base()
{
}
}
  /// <summary>
  /// This virtual table captures the information stored in the system catalog
  /// about all the tables in the database. It is loosely based on the
  /// ODBC catalog function SQLTables.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBODBCTables : TEDBVirtualTables
{
  /// <summary>
  /// Forces edbconfig's static initialisation before this type is used, as in the two tables above.
  /// </summary>
  static TEDBODBCTables()
{
System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
}
  /// <summary>
  /// Class-level companion of TEDBODBCTables; unlike the two above it derives from
  /// TEDBVirtualTables.fm, not TEDBConstraints.hi.
  /// </summary>
  [CLSCompliant(false)]
  [ComVisible(false)]
  public class TablesClass : Evberel.TelriTia.Data.Engine.TEDBVirtualTables.fm
{
  /// <summary>
  /// Shared object assigned once by the static constructor below.
  /// </summary>
  public static Evberel.TelriTia.Data.Engine.TEDBODBCTables.TablesClass Instance;
  public TablesClass()
{
  this.FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBODBCTables).TypeHandle;
  // Takes its parent link from fm's acc value rather than from hi's adz, following the different
  // base type.
  this.FClassParent = Evberel.TelriTia.Data.Engine.TEDBVirtualTables.fm.acc;

}
  static TablesClass()
{
  // Same order as the other two: create Instance, then force the outer type's static constructor.
  Evberel.TelriTia.Data.Engine.TEDBODBCTables.TablesClass.Instance = new Evberel.TelriTia.Data.Engine.TEDBODBCTables.TablesClass();
System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBODBCTables).TypeHandle);
}
  /// <summary>
  /// Constant name, independent of catalog and configuration.
  /// </summary>
  public override string GetTableName()
{
  string Result = default(string);

  Result = "SQLTables";
  return Result;
}
  /// <summary>
  /// Declares nineteen columns and two indexes on TableToUse. Apart from the first five descriptive
  /// columns, most columns carry per-table storage settings and publishing state.
  /// </summary>
  public override void BuildTable(Evberel.TelriTia.Data.Engine.TEDBCatalog CatalogToUse, Evberel.TelriTia.Data.Engine.TEDBBaseTable TableToUse)
{
  Evberel.TelriTia.Data.Engine.TEDBColumn NewColumn = default(Evberel.TelriTia.Data.Engine.TEDBColumn);
  Evberel.TelriTia.Data.Engine.TEDBIndex NewIndex = default(Evberel.TelriTia.Data.Engine.TEDBIndex);
  Evberel.TelriTia.Data.Engine.TEDBIndexColumn NewIndexColumn = default(Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  System.Object NewItem;

  // Same character-set-driven block size and fixed buffer limits as the key tables.
  TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
  TableToUse.MaxRowBufferSize = 4096;
  TableToUse.MaxIndexBufferSize = 8192;
  TableToUse.MaxBlobBufferSize = 4096;
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "TABLE_CAT";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "TABLE_SCHEM";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "TABLE_NAME";
  NewColumn.DataType = 1;
  NewColumn.Length = 40;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  // TABLE_TYPE, position 4, is shorter than the other name columns, Length 15 instead of 40.
  NewColumn.Name = "TABLE_TYPE";
  NewColumn.DataType = 1;
  NewColumn.Length = 15;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "REMARKS";
  NewColumn.DataType = 3;
  NewColumn.SubType = 150;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "VERSION";
  // VERSION is the only column in this file given a Scale, here 2, with type code 9.
  NewColumn.DataType = 9;
  NewColumn.Scale = 2;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "ENCRYPTED";
  // ENCRYPTED and PUBLISHED use type code 4.
  NewColumn.DataType = 4;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "ROW_SIZE";
  // ROW_SIZE and the next eight columns, positions 8 to 16, all use type code 6 with no length.
  NewColumn.DataType = 6;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "INDEX_PAGE_SIZE";
  NewColumn.DataType = 6;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "BLOB_BLOCK_SIZE";
  NewColumn.DataType = 6;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PUBLISH_BLOCK_SIZE";
  NewColumn.DataType = 6;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PUBLISH_COMPRESSION";
  NewColumn.DataType = 6;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "MAX_ROW_BUFFER_SIZE";
  NewColumn.DataType = 6;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "MAX_INDEX_BUFFER_SIZE";
  NewColumn.DataType = 6;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "MAX_BLOB_BUFFER_SIZE";
  NewColumn.DataType = 6;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "MAX_PUBLISH_BUFFER_SIZE";
  NewColumn.DataType = 6;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PUBLISHED";
  NewColumn.DataType = 4;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PUBLISHED_ON";
  // PUBLISHED_ON, position 18, is the only column with type code 12.
  NewColumn.DataType = 12;
  TableToUse.Columns.Add(NewColumn);
  NewItem = TableToUse.Columns.GetNewObject();
  NewColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBColumn);
  NewColumn.Name = "PUBLISHID";
  NewColumn.DataType = 1;
  // PUBLISHID, position 19, is the widest text column in this file at Length 60, still
  // case-insensitive.
  NewColumn.Length = 60;
  NewColumn.IgnoreCase = true;
  TableToUse.Columns.Add(NewColumn);
  // ODBC index starting with position 4, TABLE_TYPE, then positions 1, 2 and 3 for catalog, schema
  // and name. Rows are therefore grouped by table type before they are sorted by name.
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "ODBC";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[4];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[1];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[2];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[3];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
  // Single-column index on position 3, TABLE_NAME; the other sixteen columns are not indexed.
  NewItem = TableToUse.Indexes.GetNewObject();
  NewIndex = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndex);
  NewIndex.Name = "TABLE_NAME";
  NewIndex.IndexType = 0;
  NewItem = NewIndex.IndexColumns.GetNewObject();
  NewIndexColumn = (NewItem as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
  NewIndexColumn.SourceColumn = TableToUse.Columns[3];
  NewIndex.IndexColumns.Add(NewIndexColumn);
  TableToUse.Indexes.Add(NewIndex);
}
  /// <summary>
  /// This class overrides only the two-argument xg, matching the single constructor that
  /// TEDBODBCTables declares.
  /// </summary>
  public override object xg(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig, Evberel.TelriTia.Data.Engine.TEDBCatalog OwnerCatalog)
{
  object Result = default(object);

  Result = new Evberel.TelriTia.Data.Engine.TEDBODBCTables(OwnerConfig, OwnerCatalog);
  return Result;
}
}
  /// <summary>
  /// The only constructor; it forwards both arguments to TEDBVirtualTables.
  /// </summary>
  public TEDBODBCTables(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
{
}
}
}
