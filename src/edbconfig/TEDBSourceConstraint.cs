 /*
  * Records a link from a catalog object to a constraint on another base table, storing both as
  * integer IDs and resolving them lazily to live objects. The IDs are what Assign copies, Compare
  * checks, and Save and Load stream. The resolved FSourceTable and FSourceTableConstraint are
  * caches that ResetReferences clears, so the next read looks them up again. The constraint is
  * searched inside the resolved source table, so the table is always resolved before the
  * constraint.
  */
 using System;
 using Int32 = System.Int32;
 using TEDBMemoryStream = edbcommon.TEDBMemoryStream;
 using TClass = System.Type;
 
 namespace edbconfig {
    public class TEDBSourceConstraint : TEDBCatalogObject {
      internal  TEDBBaseTable    FSourceTable;
      internal Int32             FSourceTableID;
      internal TEDBConstraint    FSourceTableConstraint;
      internal Int32             FSourceTableConstraintID;
      internal  TEDBSchema  GetSourceSchema() {
          TEDBSchema         result;
          // Requires the object four parents up to be a TEDBBaseTable; its Schema is where the
          // source table is searched.
          result = ((Parent.Parent.Parent.Parent as TEDBBaseTable)).Schema;
          return result;
        }

      internal  TEDBBaseTable GetSourceTable() {
          TEDBBaseTable         result;
          // Resolves once and keeps the result until ResetReferences clears it.
          if ( FSourceTable == null ) {
            FSourceTable = ( SourceSchema.Tables.FindByID( FSourceTableID, true ) as TEDBBaseTable );
            // When the table found in Tables is being altered, the entry with the same ID in
            // TemporaryTables is used in its place.
            if ( FSourceTable.Altering ) {
              FSourceTable = ( SourceSchema.TemporaryTables.FindByID( FSourceTableID, true ) as TEDBBaseTable );
            }
          }
          result = FSourceTable;
          return result;
        }

      internal  void SetSourceTable( TEDBBaseTable Value ) {
        FSourceTable = Value;
        // Modified is raised only when the ID actually changes; assigning a table whose ID already
        // equals FSourceTableID just refreshes the cached reference.
        if ( FSourceTable.ID != FSourceTableID ) {
          FSourceTableID = FSourceTable.ID;
          Modified = true;
        }
      }

      internal  TEDBConstraint GetSourceTableConstraint() {
          TEDBConstraint         result;
          if ( FSourceTableConstraint == null ) {
            // Searches the constraints of SourceTable, which first resolves the table if it is not
            // cached.
            FSourceTableConstraint = ( SourceTable.Constraints.FindByID( FSourceTableConstraintID, true ) as TEDBConstraint );
          }
          result = FSourceTableConstraint;
          return result;
        }

      internal  void SetSourceTableConstraint( TEDBConstraint Value ) {
        FSourceTableConstraint = Value;
        // As with the table, Modified is set only when the constraint ID differs from the stored
        // one.
        if ( FSourceTableConstraint.ID != FSourceTableConstraintID ) {
          FSourceTableConstraintID = FSourceTableConstraint.ID;
          Modified = true;
        }
      }

      protected internal override string GetTypeName() {
        string         result;
        result = "source constraint";
        return result;
      }

      protected internal override bool GetNameRequired() {
        bool         result;
        result = false;
        return result;
      }

      protected internal override void ResetReferences() {
        FSourceTable = null;
        FSourceTableConstraint = null;
      }

      /// <summary>
      /// Fills in the table ID only while it is still zero, so an ID that is already set is never
      /// overwritten by this call.
      /// </summary>
      protected internal  void CheckSourceTable( Int32 SourceTableID ) {
        if ( FSourceTableID == 0 ) {
          FSourceTableID = SourceTableID;
          Modified = true;
        }
      }

      [System.ComponentModel.Browsable(false)]
      public  TEDBSchema  SourceSchema { get { TEDBSchema result = GetSourceSchema();
          return result;
        } }

      [System.ComponentModel.Browsable(false)]
      public  TEDBBaseTable  SourceTable { get { TEDBBaseTable result = GetSourceTable();
          return result;
        } set {SetSourceTable(value);} }

      [System.ComponentModel.Browsable(false)]
      public  TEDBConstraint  SourceTableConstraint { get { TEDBConstraint result = GetSourceTableConstraint();
          return result;
        } set {SetSourceTableConstraint(value);} }

      public override  void Assign( TEDBConfigObject FromObject ) {
        base.Assign( FromObject );
        if ( FromObject is TEDBSourceConstraint ) {
          FSourceTableID = (FromObject as TEDBSourceConstraint).FSourceTableID;
          FSourceTableConstraintID = (FromObject as TEDBSourceConstraint).FSourceTableConstraintID;
        }
      }

      /// <summary>
      /// Returns true only when the other object is a TEDBSourceConstraint with equal table and
      /// constraint IDs. The base Compare is not called, and any other type gives false.
      /// </summary>
      public override  bool Compare( TEDBConfigObject ObjectToCompare ) {
        bool         result;
        result = false;
        if ( ObjectToCompare is TEDBSourceConstraint ) {
          result = true;
          if ( FSourceTableID != (ObjectToCompare as TEDBSourceConstraint).FSourceTableID || FSourceTableConstraintID != (ObjectToCompare as TEDBSourceConstraint).FSourceTableConstraintID ) {
            result = false;
          }
        }
        return result;
      }

      public override  void Save( TEDBMemoryStream Stream ) {
        base.Save( Stream );
        // Load reads these two integers back in this same order after base.Load, so both methods
        // must change together.
        Stream.WriteInteger( FSourceTableID );
        Stream.WriteInteger( FSourceTableConstraintID );
      }

      public override  void Load( TEDBMemoryStream Stream ) {
        base.Load( Stream );
        FSourceTableID = Stream.ReadInteger();
        FSourceTableConstraintID = Stream.ReadInteger();
      }

      public override  bool ReferencesObject( TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject ) {
        bool         result;
        // Only a TEDBBaseTable with the same ID as the source table counts; the constraint ID is
        // not checked, and ReferencingObject is left as passed.
        result = ( ( (ObjectToCheck is TEDBBaseTable) ) && ( FSourceTableID == ObjectToCheck.ID ) );
        return result;
      }

      public TEDBSourceConstraint( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ): base( OwnerConfig, OwnerCatalog ) {
      }

      public TEDBSourceConstraint( TEDBConfig OwnerConfig ): base( OwnerConfig ) {
      }

      public TEDBSourceConstraint() {
      }

      public class fj : edbconfig.TEDBCatalogObject.ep {
        public static TEDBSourceConstraint.fj xv = new TEDBSourceConstraint.fj();
        /// <summary>
        /// Records TEDBSourceConstraint as the type it describes and links to the parent entry
        /// ep.xb; the sp overloads each build a new instance through the matching constructor.
        /// </summary>
        public fj() {
          FInstanceTypeHandle = typeof(TEDBSourceConstraint).TypeHandle;
          FClassParent = edbconfig.TEDBCatalogObject.ep.xb;
        }
        public override object sp( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) {
          object result = new  TEDBSourceConstraint( OwnerConfig, OwnerCatalog );
          return result;
        }
        public override object sp( TEDBConfig OwnerConfig ) {
          object result = new  TEDBSourceConstraint( OwnerConfig );
          return result;
        }
        public virtual object sp() {
          object result = new  TEDBSourceConstraint();
          return result;
        }
      }
    }
 }
