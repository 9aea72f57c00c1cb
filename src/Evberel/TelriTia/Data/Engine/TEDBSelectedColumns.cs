 /*
  * Holds a list of selected catalog columns, gives typed access to them by index, and can sort
  * them by ID and then drop entries whose ID repeats. RemoveDuplicates compares only neighbouring
  * entries, so duplicates are removed fully only when equal IDs already sit together, as they do
  * after SortByID.
  */
 using System;
 using Int32 = System.Int32;
 using TClass = System.Type;
 
 namespace Evberel.TelriTia.Data.Engine {
    public class TEDBSelectedColumns : TEDBCatalogObjects {
      internal TEDBColumn GetColumn( Int32 Index ) {
          TEDBColumn         result;
          result = (Objects[Index] as TEDBColumn);
          return result;
        }

      /// <summary>
      /// Returns false, so this list reports that it does not own the columns it holds.
      /// </summary>
      protected internal override bool GetOwnsObjects() {
        bool         result;
        result = false;
        return result;
      }

      [System.Runtime.CompilerServices.IndexerName("Column")]
      [System.ComponentModel.Browsable(false)]
      public  TEDBColumn  this[ Int32 Index ] { get { TEDBColumn result = GetColumn( Index );
          return result;
        } }

      public  void SortByID() {
        // Orders the list with the comparer SelectedColumnCompareID.
        Sort( Units.edbconfig.SelectedColumnCompareID );
      }

      public  void RemoveDuplicates() {
        Int32
           I;
        // Walks from the end so that Delete(I) never shifts an element still to be visited. For
        // IDs 3,3,5,5 it deletes index 3, then index 1, leaving 3,5. The loop stops at 1, so an
        // empty or single-item list is left unchanged.
        for ( I = Count - 1; I >= 1; I-- ) {
          if ( Objects[I - 1].ID == Objects[I].ID ) {
            Delete( I );
          }
        }
      }

      public TEDBSelectedColumns( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ): base( OwnerConfig, OwnerCatalog ) {
      }

      public TEDBSelectedColumns( TEDBConfig OwnerConfig ): base( OwnerConfig ) {
      }

      public TEDBSelectedColumns() {
      }

      public class fl : TEDBCatalogObjects.eg {
        public static TEDBSelectedColumns.fl xx = new TEDBSelectedColumns.fl();
        public fl() {
          FInstanceTypeHandle = typeof(TEDBSelectedColumns).TypeHandle;
          FClassParent = TEDBCatalogObjects.eg.aaw;
        }
        public override object xg( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) {
          object result = new  TEDBSelectedColumns( OwnerConfig, OwnerCatalog );
          return result;
        }
        public override object xg( TEDBConfig OwnerConfig ) {
          object result = new  TEDBSelectedColumns( OwnerConfig );
          return result;
        }
        public virtual object xg() {
          object result = new  TEDBSelectedColumns();
          return result;
        }
      }
    }
 }
