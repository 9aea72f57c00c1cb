 /*
  * Holds a table's triggers and keeps six derived lists that sort them by timing and by the
  * insert, update or delete operation they belong to. Whenever the collection reports
  * ObjectsChanged, SetupTriggerInformation empties all six lists and refills them from the current
  * triggers, so the lists follow the collection's contents. The lists are created by the
  * two-argument constructor and freed in Dispose before the base collection. The nested fm names
  * the catalog table Triggers and builds its seven columns, buffer sizes and two indexes.
  */
 using Borland.Delphi;
 using Borland.Delphi.System;
 using System;
 using edbcommon;
 using Int32 = System.Int32;
 using TClass = System.Type;
 
 namespace edbconfig {
    public class TEDBTriggers : TEDBCatalogObjects {
      /// <summary>
      /// Each list holds references to items of this collection and is filled only by
      /// SetupTriggerInformation; the properties below have getters only.
      /// </summary>
      internal TEDBReferencedTriggers FBeforeInsertTriggers;
      internal TEDBReferencedTriggers FAfterInsertTriggers;
      internal TEDBReferencedTriggers FBeforeUpdateTriggers;
      internal TEDBReferencedTriggers FAfterUpdateTriggers;
      internal TEDBReferencedTriggers FBeforeDeleteTriggers;
      internal TEDBReferencedTriggers FAfterDeleteTriggers;
      internal TEDBTrigger GetTrigger( Int32 Index ) {
          TEDBTrigger        result;
          result = (Objects[Index] as TEDBTrigger);
          return result;
        }

      internal void SetupTriggerInformation() {
        // Clearing first matters: without it every rebuild would append the same triggers again,
        // so each would appear several times in its list.
        FBeforeInsertTriggers.Clear();
        FAfterInsertTriggers.Clear();
        FBeforeUpdateTriggers.Clear();
        FAfterUpdateTriggers.Clear();
        FBeforeDeleteTriggers.Clear();
        FAfterDeleteTriggers.Clear();
        Int32
           I;
        TEDBTrigger TempTrigger;
        // Triggers keep their collection order inside each list. ActionTime 1 files into a Before
        // list and 2 into an After list; ActionType 1, 2 and 3 pick Insert, Update and Delete. For
        // example, ActionTime 2 with ActionType 3 lands in FAfterDeleteTriggers.
        for ( I = 0; I <= Count - 1; I++ ) {
          TempTrigger = this[I];
          // A trigger whose ActionTime or ActionType falls outside these cases stays in the
          // collection but is put in none of the six lists.
          switch ( TempTrigger.ActionTime ) {
            case 1 : switch ( TempTrigger.ActionType ) {
                case 1 : FBeforeInsertTriggers.Add( this[I] ); break;
                case 2 : FBeforeUpdateTriggers.Add( this[I] ); break;
                case 3 : FBeforeDeleteTriggers.Add( this[I] ); break;
              } break;
            case 2 : switch ( TempTrigger.ActionType ) {
                case 1 : FAfterInsertTriggers.Add( this[I] ); break;
                case 2 : FAfterUpdateTriggers.Add( this[I] ); break;
                case 3 : FAfterDeleteTriggers.Add( this[I] ); break;
              } break;
          }
        }
      }

      protected internal override string GetTypeName() {
        string         result;
        result = "trigger";
        return result;
      }

      protected internal override TEDBConfigObject CreateObject() {
        TEDBConfigObject         result;
        // New triggers share this collection's Config and Catalog.
        result = new TEDBTrigger( Config, Catalog );
        return result;
      }

      protected internal override void ObjectsChanged() {
        // Rebuilds the six lists after each change the base collection reports.
        SetupTriggerInformation();
      }

      [System.Runtime.CompilerServices.IndexerName("Trigger")]
      [System.ComponentModel.Browsable(false)]
      public  TEDBTrigger  this[ Int32 Index ] { get { TEDBTrigger result = GetTrigger( Index );
          return result;
        } }

      [System.ComponentModel.Browsable(false)]
      public  TEDBReferencedTriggers  BeforeInsertTriggers { get { TEDBReferencedTriggers result = FBeforeInsertTriggers;
          return result;
        } }

      [System.ComponentModel.Browsable(false)]
      public  TEDBReferencedTriggers  AfterInsertTriggers { get { TEDBReferencedTriggers result = FAfterInsertTriggers;
          return result;
        } }

      [System.ComponentModel.Browsable(false)]
      public  TEDBReferencedTriggers  BeforeUpdateTriggers { get { TEDBReferencedTriggers result = FBeforeUpdateTriggers;
          return result;
        } }

      [System.ComponentModel.Browsable(false)]
      public  TEDBReferencedTriggers  AfterUpdateTriggers { get { TEDBReferencedTriggers result = FAfterUpdateTriggers;
          return result;
        } }

      [System.ComponentModel.Browsable(false)]
      public  TEDBReferencedTriggers  BeforeDeleteTriggers { get { TEDBReferencedTriggers result = FBeforeDeleteTriggers;
          return result;
        } }

      [System.ComponentModel.Browsable(false)]
      public  TEDBReferencedTriggers  AfterDeleteTriggers { get { TEDBReferencedTriggers result = FAfterDeleteTriggers;
          return result;
        } }

      public TEDBTriggers( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ): base( OwnerConfig, OwnerCatalog ) {
        // The six lists are created here with the same Config and Catalog as the collection.
        FBeforeInsertTriggers = new TEDBReferencedTriggers( OwnerConfig, OwnerCatalog );
        FAfterInsertTriggers = new TEDBReferencedTriggers( OwnerConfig, OwnerCatalog );
        FBeforeUpdateTriggers = new TEDBReferencedTriggers( OwnerConfig, OwnerCatalog );
        FAfterUpdateTriggers = new TEDBReferencedTriggers( OwnerConfig, OwnerCatalog );
        FBeforeDeleteTriggers = new TEDBReferencedTriggers( OwnerConfig, OwnerCatalog );
        FAfterDeleteTriggers = new TEDBReferencedTriggers( OwnerConfig, OwnerCatalog );
      }

      public TEDBTriggers( TEDBConfig OwnerConfig ): base( OwnerConfig ) {
      }

      public TEDBTriggers() {
      }

      public override void Dispose() {
        // Disposed_ makes a second Dispose call do nothing.
        if ( !Disposed_ ) {
          object TempObject;
          // Each field goes through an object variable because a ref parameter of type object
          // cannot take a TEDBReferencedTriggers field directly. The result is cast back, so the
          // field ends up holding whatever FreeAndNil left there.
          TempObject = FBeforeInsertTriggers;
          edbcommon.Units.edbcommon.FreeAndNil( ref TempObject );
          FBeforeInsertTriggers = TempObject as TEDBReferencedTriggers;
          TempObject = FAfterInsertTriggers;
          edbcommon.Units.edbcommon.FreeAndNil( ref TempObject );
          FAfterInsertTriggers = TempObject as TEDBReferencedTriggers;
          TempObject = FBeforeUpdateTriggers;
          edbcommon.Units.edbcommon.FreeAndNil( ref TempObject );
          FBeforeUpdateTriggers = TempObject as TEDBReferencedTriggers;
          TempObject = FAfterUpdateTriggers;
          edbcommon.Units.edbcommon.FreeAndNil( ref TempObject );
          FAfterUpdateTriggers = TempObject as TEDBReferencedTriggers;
          TempObject = FBeforeDeleteTriggers;
          edbcommon.Units.edbcommon.FreeAndNil( ref TempObject );
          FBeforeDeleteTriggers = TempObject as TEDBReferencedTriggers;
          TempObject = FAfterDeleteTriggers;
          edbcommon.Units.edbcommon.FreeAndNil( ref TempObject );
          FAfterDeleteTriggers = TempObject as TEDBReferencedTriggers;
          // The lists are released before base.Dispose, and Disposed_ is set last.
          base.Dispose();
          Disposed_ = true;
        }
      }

      public class fm : edbconfig.TEDBCatalogObjects.du {
        public static TEDBTriggers.fm xy = new TEDBTriggers.fm();
        /// <summary>
        /// Records TEDBTriggers as the described type with parent entry du.wg; the sp overloads
        /// build collections through the matching constructors.
        /// </summary>
        public fm() {
          FInstanceTypeHandle = typeof(TEDBTriggers).TypeHandle;
          FClassParent = edbconfig.TEDBCatalogObjects.du.wg;
        }
        public override object sp( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) {
          object result = new  TEDBTriggers( OwnerConfig, OwnerCatalog );
          return result;
        }
        /// <summary>
        /// Name of the catalog table that BuildTable lays out.
        /// </summary>
        public override string GetTableName() {
          string         result;
          result = "Triggers";
          return result;
        }
        /// <summary>
        /// Sets block and buffer sizes, then adds seven columns in a fixed order, then two
        /// single-column indexes, TableName and Name.
        /// </summary>
        public override void BuildTable(  TEDBCatalog CatalogToUse,  TEDBBaseTable TableToUse ) {
          TableToUse.BlobBlockSize = 128;
          TableToUse.MaxRowBufferSize = 4096;
          TableToUse.MaxIndexBufferSize = 8192;
          TableToUse.MaxBlobBufferSize = 4096;
            TEDBColumn         _Column;
          // Each column is obtained from GetNewObject, configured, then added, so the order of
          // these blocks is the column order of the table.
          _Column = ((TableToUse.Columns.GetNewObject() as TEDBColumn));
          _Column.Name = "TableName";
          _Column.DataType = 1;
          _Column.Length = 40;
          _Column.IgnoreCase = true;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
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
          // ActionTime and ActionType get Length 15 and IgnoreCase, like the name columns but
          // shorter.
          _Column.Name = "ActionTime";
          _Column.DataType = 1;
          _Column.Length = 15;
          _Column.IgnoreCase = true;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "ActionType";
          _Column.DataType = 1;
          _Column.Length = 15;
          _Column.IgnoreCase = true;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "Condition";
          _Column.DataType = 3;
          _Column.SubType = 150;
          TableToUse.Columns.Add( _Column );
          _Column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
          _Column.Name = "Definition";
          _Column.DataType = 3;
          _Column.SubType = 150;
          TableToUse.Columns.Add( _Column );
          TEDBIndex _Index;
          // Each index is filled with its one index column before being added to the table; the
          // same _IndexColumn variable is then reused for the second index.
          _Index = ((TableToUse.Indexes.GetNewObject() as TEDBIndex));
          _Index.Name = "TableName";
          _Index.IndexType = 0;
          TEDBIndexColumn _IndexColumn;
          _IndexColumn = ((_Index.IndexColumns.GetNewObject() as TEDBIndexColumn));
          _IndexColumn.SourceColumn = TableToUse.Columns[1];
          _Index.IndexColumns.Add( _IndexColumn );
          TableToUse.Indexes.Add( _Index );
          _Index = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
          _Index.Name = "Name";
          _Index.IndexType = 0;
          _IndexColumn = (_Index.IndexColumns.GetNewObject() as TEDBIndexColumn);
          _IndexColumn.SourceColumn = TableToUse.Columns[2];
          _Index.IndexColumns.Add( _IndexColumn );
          TableToUse.Indexes.Add( _Index );
        }
        public override object sp( TEDBConfig OwnerConfig ) {
          object result = new  TEDBTriggers( OwnerConfig );
          return result;
        }
        public virtual object sp() {
          object result = new  TEDBTriggers();
          return result;
        }
      }
    }
 }
