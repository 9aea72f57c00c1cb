 /*
  * Holds a schema's temporary tables as TEDBBaseTable items, creating new ones with or without an
  * owning user. A new table is checked for duplicates here and in the schema's Tables, Views and
  * TemporaryViews, with a flag that stops the check from re-entering itself. SetModified is
  * overridden with an empty body, so requests to change the modified state are ignored here. The
  * nested fk names the catalog table TemporaryTables and builds its columns, buffer sizes and
  * single index.
  */
 using Borland.Delphi;
 using Borland.Delphi.System;
 using System;
 using Int32 = System.Int32;
 using TClass = System.Type;
 
 namespace edbconfig {
    public class TEDBTemporaryTables : TEDBPrivilegedCatalogObjects {
      /// <summary>
      /// True while CheckForDuplicateObject is running, so a nested call that comes back here
      /// returns without checking again.
      /// </summary>
      internal Boolean          FCheckingDuplicates;
      internal TEDBBaseTable    GetTable( Int32 Index ) {
          TEDBBaseTable         result;
          result = (Objects[Index] as TEDBBaseTable);
          return result;
        }

      protected internal override string GetTypeName() {
        string         result;
        result = "temporary table";
        return result;
      }

      /// <summary>
      /// The body is empty and base.SetModified is not called, so the value passed in is dropped.
      /// </summary>
      protected internal override void SetModified( Boolean Value ) {
      }

      protected internal override TEDBConfigObject CreateObject() {
        TEDBConfigObject         result;
        // The owner user is passed as a typed null, which selects the constructor taking a
        // TEDBUser; the overload below passes the given user instead.
        result = new TEDBBaseTable( Config, (TEDBUser)null, Catalog );
        return result;
      }

      protected internal override TEDBConfigObject CreateObject( TEDBUser OwnerUser ) {
        TEDBConfigObject         result;
        result = new TEDBBaseTable( Config, OwnerUser, Catalog );
        return result;
      }

      protected internal override void CheckForDuplicateObject( TEDBConfigObject NewObject ) {
        // A call made while a check is already in progress does nothing, which stops recursion if
        // a sibling collection's check leads back here.
        if ( !FCheckingDuplicates ) {
          FCheckingDuplicates = true;
          try {
            TEDBSchema _with1;
            base.CheckForDuplicateObject( NewObject );
            // Requires the parent to be a TEDBSchema, whose Tables, Views and TemporaryViews then
            // each run their own duplicate check against the new table.
            _with1 = (Parent as TEDBSchema);
            _with1.Tables.CheckForDuplicateObject( NewObject );
            _with1.Views.CheckForDuplicateObject( NewObject );
            _with1.TemporaryViews.CheckForDuplicateObject( NewObject );
          }
          finally {
            // Cleared in finally so that a check which throws still leaves the guard off for the
            // next call.
            FCheckingDuplicates = false;
          }
        }
      }

      [System.Runtime.CompilerServices.IndexerName("Table")]
      [System.ComponentModel.Browsable(false)]
      public  TEDBBaseTable  this[ Int32 Index ] { get { TEDBBaseTable result = GetTable( Index );
          return result;
        } }

      public TEDBTemporaryTables( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ): base( OwnerConfig, OwnerCatalog ) {
      }

      public TEDBTemporaryTables( TEDBConfig OwnerConfig ): base( OwnerConfig ) {
      }

      public TEDBTemporaryTables() {
      }

      public class fk : edbconfig.TEDBPrivilegedCatalogObjects.eb {
        public static TEDBTemporaryTables.fk xw = new TEDBTemporaryTables.fk();
        public fk() {
          FInstanceTypeHandle = typeof(TEDBTemporaryTables).TypeHandle;
          FClassParent = edbconfig.TEDBPrivilegedCatalogObjects.eb.wn;
        }
        public override string GetTableName() {
          string         result;
          result = "TemporaryTables";
          return result;
        }
        /// <summary>
        /// Sets the buffer and blob block sizes first, then adds ten columns in a fixed order, then
        /// one single-column index named Name.
        /// </summary>
        public override void BuildTable(  TEDBCatalog CatalogToUse,  TEDBBaseTable TableToUse ) {
          TableToUse.BlobBlockSize = 128;
          TableToUse.MaxRowBufferSize = 4096;
          TableToUse.MaxIndexBufferSize = 8192;
          TableToUse.MaxBlobBufferSize = 4096;
            TEDBColumn         _Column;
          // Each column is taken from GetNewObject, given its settings, and only then added, so
          // the column order follows the order of these blocks.
          _Column = ((TableToUse.Columns.GetNewObject() as TEDBColumn));
          _Column.Name = "Name";
          _Column.DataType = 1;
          _Column.Length = 40;
          _Column.IgnoreCase = true;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "Description";
          _Column.DataType = 3;
          _Column.SubType = 150;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "Version";
          _Column.DataType = 9;
          _Column.Scale = 2;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "Encrypted";
          _Column.DataType = 4;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "RowSize";
          _Column.DataType = 6;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "IndexPageSize";
          _Column.DataType = 6;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "BlobBlockSize";
          _Column.DataType = 6;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "MaxRowBufferSize";
          _Column.DataType = 6;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "MaxIndexBufferSize";
          _Column.DataType = 6;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "MaxBlobBufferSize";
          _Column.DataType = 6;
          TableToUse.Columns.Add( _Column );
          TEDBIndex _Index;
          // The index column is added to the index before the index itself is added to the table.
          _Index = ((TableToUse.Indexes.GetNewObject() as TEDBIndex));
          _Index.Name = "Name";
          _Index.IndexType = 0;
          TEDBIndexColumn _IndexColumn;
          _IndexColumn = ((_Index.IndexColumns.GetNewObject() as TEDBIndexColumn));
          _IndexColumn.SourceColumn = TableToUse.Columns[1];
          _Index.IndexColumns.Add( _IndexColumn );
          TableToUse.Indexes.Add( _Index );
        }
        /// <summary>
        /// The three sp overloads construct a new TEDBTemporaryTables through the constructor with
        /// the same arguments.
        /// </summary>
        public override object sp( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) {
          object result = new  TEDBTemporaryTables( OwnerConfig, OwnerCatalog );
          return result;
        }
        public override object sp( TEDBConfig OwnerConfig ) {
          object result = new  TEDBTemporaryTables( OwnerConfig );
          return result;
        }
        public virtual object sp() {
          object result = new  TEDBTemporaryTables();
          return result;
        }
      }
    }
 }
