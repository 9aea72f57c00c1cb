 /*
  * Links to one column of a constraint's target table by integer ID, resolving the live TEDBColumn
  * on first use and caching it. The ID is the persistent part: Assign copies it, Compare tests it,
  * and Save and Load stream it after the base data. ResetReferences drops the cache, so the next
  * TargetColumn read looks the column up again.
  */
 using System;
 using Int32 = System.Int32;
 using TEDBMemoryStream = edbcommon.TEDBMemoryStream;
 using TClass = System.Type;
 
 namespace edbconfig {
    public class TEDBTargetTableColumn : TEDBCatalogObject {
      internal TEDBColumn      FTargetColumn;
      internal Int32           FTargetColumnID;
      internal  TEDBColumn  GetTargetColumn() {
          TEDBColumn         result;
          if ( FTargetColumn == null ) {
            // Requires the grandparent to be a TEDBConstraint; the column is found by ID among the
            // columns of that constraint's TargetTable.
            FTargetColumn = ( ( Parent.Parent as TEDBConstraint ).TargetTable.Columns.FindByID( FTargetColumnID, true ) as TEDBColumn );
          }
          result = FTargetColumn;
          return result;
        }

      internal  void SetTargetColumn( TEDBColumn Value ) {
        FTargetColumn = Value;
        // Modified is set only on a real change of ID, so reassigning the same column only
        // refreshes the cache.
        if ( FTargetColumn.ID != FTargetColumnID ) {
          FTargetColumnID = FTargetColumn.ID;
          Modified = true;
        }
      }

      /// <summary>
      /// Reads the stored ID without resolving TargetColumn, so no lookup through the parent chain
      /// happens.
      /// </summary>
      protected internal  Int32  TargetColumnID { get { Int32 result = FTargetColumnID;
          return result;
        } }

      protected internal override string GetTypeName() {
        string         result;
        result = "constraint column";
        return result;
      }

      protected internal override bool GetNameRequired() {
        bool         result;
        result = false;
        return result;
      }

      protected internal override void ResetReferences() {
        FTargetColumn = null;
      }

      [System.ComponentModel.Browsable(false)]
      public  TEDBColumn  TargetColumn { get { TEDBColumn result = GetTargetColumn();
          return result;
        } set {SetTargetColumn(value);} }

      public override  void Assign( TEDBConfigObject FromObject ) {
        base.Assign( FromObject );
        if ( FromObject is TEDBTargetTableColumn ) {
          FTargetColumnID = (FromObject as TEDBTargetTableColumn).FTargetColumnID;
        }
      }

      /// <summary>
      /// Equal only to another TEDBTargetTableColumn holding the same target column ID; base data
      /// is not compared here.
      /// </summary>
      public override  bool Compare( TEDBConfigObject ObjectToCompare ) {
        bool         result;
        result = false;
        if ( ObjectToCompare is TEDBTargetTableColumn ) {
          result = true;
          if ( FTargetColumnID != (ObjectToCompare as TEDBTargetTableColumn).FTargetColumnID ) {
            result = false;
          }
        }
        return result;
      }

      public override  void Save( TEDBMemoryStream Stream ) {
        base.Save( Stream );
        // The single integer follows base.Save, and Load reads it back at the same point.
        Stream.WriteInteger( FTargetColumnID );
      }

      public override  void Load( TEDBMemoryStream Stream ) {
        base.Load( Stream );
        FTargetColumnID = Stream.ReadInteger();
      }

      public override  bool ReferencesObject( TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject ) {
        bool         result;
        // True only for a TEDBColumn whose ID matches the stored one; ReferencingObject is not
        // assigned.
        result = ( ( (ObjectToCheck is TEDBColumn) ) && ( FTargetColumnID == ObjectToCheck.ID ) );
        return result;
      }

      public TEDBTargetTableColumn( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ): base( OwnerConfig, OwnerCatalog ) {
      }

      public TEDBTargetTableColumn( TEDBConfig OwnerConfig ): base( OwnerConfig ) {
      }

      public TEDBTargetTableColumn() {
      }

      public class fh : edbconfig.TEDBCatalogObject.ep {
        public static TEDBTargetTableColumn.fh xt = new TEDBTargetTableColumn.fh();
        /// <summary>
        /// Records TEDBTargetTableColumn as the described type under parent entry ep.xb; each sp
        /// overload builds an instance through the matching constructor.
        /// </summary>
        public fh() {
          FInstanceTypeHandle = typeof(TEDBTargetTableColumn).TypeHandle;
          FClassParent = edbconfig.TEDBCatalogObject.ep.xb;
        }
        public override object sp( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) {
          object result = new  TEDBTargetTableColumn( OwnerConfig, OwnerCatalog );
          return result;
        }
        public override object sp( TEDBConfig OwnerConfig ) {
          object result = new  TEDBTargetTableColumn( OwnerConfig );
          return result;
        }
        public virtual object sp() {
          object result = new  TEDBTargetTableColumn();
          return result;
        }
      }
    }
 }
