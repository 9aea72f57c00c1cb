 /*
  * Holds the TEDBSourceConstraint items of a catalog object and hands them out by index. It builds
  * each new item itself and turns off duplicate detection between items.
  */
 using System;
 using Int32 = System.Int32;
 using TClass = System.Type;
 
 namespace edbconfig {
    public class TEDBSourceConstraints : TEDBCatalogObjects {
      internal  TEDBSourceConstraint GetSourceConstraint( Int32 Index ) {
          TEDBSourceConstraint         result;
          // The cast yields null if the item at Index is not a TEDBSourceConstraint.
          result = (Objects[Index] as TEDBSourceConstraint);
          return result;
        }

      protected internal override string GetTypeName() {
        string         result;
        result = "source constraint";
        return result;
      }

      protected internal override TEDBConfigObject CreateObject() {
        TEDBConfigObject         result;
        // Each new item shares this collection's Config and Catalog through the two-argument
        // constructor.
        result = new TEDBSourceConstraint( Config, Catalog );
        return result;
      }

      /// <summary>
      /// Always returns false, so no pair of source constraints is reported as a duplicate, not
      /// even two that hold the same IDs.
      /// </summary>
      protected internal override bool CheckForDuplicate( TEDBConfigObject NewObject, TEDBConfigObject ExistingObject ) {
        bool         result;
        result = false;
        return result;
      }

      [System.Runtime.CompilerServices.IndexerName("SourceConstraint")]
      [System.ComponentModel.Browsable(false)]
      public  TEDBSourceConstraint this[ Int32 Index ] { get { TEDBSourceConstraint result = GetSourceConstraint( Index );
          return result;
        } }

      public TEDBSourceConstraints( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ): base( OwnerConfig, OwnerCatalog ) {
      }

      public TEDBSourceConstraints( TEDBConfig OwnerConfig ): base( OwnerConfig ) {
      }

      public TEDBSourceConstraints() {
      }

      public class fi : edbconfig.TEDBCatalogObjects.du {
        public static TEDBSourceConstraints.fi xu = new TEDBSourceConstraints.fi();
        /// <summary>
        /// Records TEDBSourceConstraints as the described type with parent entry du.wg; the sp
        /// overloads construct collections through the three constructors.
        /// </summary>
        public fi() {
          FInstanceTypeHandle = typeof(TEDBSourceConstraints).TypeHandle;
          FClassParent = edbconfig.TEDBCatalogObjects.du.wg;
        }
        public override object sp( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) {
          object result = new  TEDBSourceConstraints( OwnerConfig, OwnerCatalog );
          return result;
        }
        public override object sp( TEDBConfig OwnerConfig ) {
          object result = new  TEDBSourceConstraints( OwnerConfig );
          return result;
        }
        public virtual object sp() {
          object result = new  TEDBSourceConstraints();
          return result;
        }
      }
    }
 }
