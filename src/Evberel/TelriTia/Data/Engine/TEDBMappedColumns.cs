/*
 * Makes a column list whose entries can be the source columns behind a mapped cursor's columns.
 * The list reports that it does not own its entries. Assign rebuilds it from a mapped cursor
 * column list and passes any other source to the base class. The nested class acts as a factory
 * that builds instances through the three constructors.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Evberel.TelriTia.Data.Engine;

namespace Evberel.TelriTia.Data.Engine
{
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
    public class TEDBMappedColumns : TEDBColumns
    {
        /// <summary>
        /// Always reports false, so the list is marked as not owning the columns it holds.
        /// </summary>
        protected internal override bool GetOwnsObjects()
        {
            bool ownsObjects = false;
            return ownsObjects;
        }
        public override void Assign(TEDBConfigObject FromObject,[System.Runtime.InteropServices.DefaultParameterValue(true)] bool CopyReferences)
        {
            // Each mapped entry contributes its SourceColumn, not a copy of itself, and
            // CopyReferences is ignored on this path.
            if ((object) FromObject is TEDBMappedCursorColumns)
              {
                 // Clearing first keeps entries from a previous state from mixing with the new
                 // ones.
                 this.Clear();
                 int lastIndex, index;
     lastIndex = ((TEDBMappedCursorColumns) (object) FromObject).Count-1;
     index = 0;
     // An empty source gives lastIndex -1, which skips the loop and leaves the list empty.
     if (lastIndex >= index)
       {
        // lastIndex becomes Count, the stop value for the loop; with Count 3, indexes 0, 1 and 2
        // are added.
        lastIndex++;
        do
          {
           this.Add(((TEDBMappedCursorColumns) (object) FromObject)[index].SourceColumn);
            index++;
           } while (index!=lastIndex);
    
        }
              }
            else
              {
                base.Assign(FromObject, CopyReferences);
              }
        }
        static TEDBMappedColumns()
        {
            // Runs the edbcursor unit's static constructor before this type is used.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);
        }
        public TEDBMappedColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
        : base(OwnerConfig, OwnerCatalog)
        {
        }

        public TEDBMappedColumns(TEDBConfig OwnerConfig)
        : base(OwnerConfig)
        {
        }

        public TEDBMappedColumns()
        {
        }

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class je : TEDBColumns.ef
        {
            /// <summary>
            /// Shared factory instance, created once in the static constructor.
            /// </summary>
            public static TEDBMappedColumns.je afs;

            public je()
            {
                this.FInstanceTypeHandle = typeof(TEDBMappedColumns).TypeHandle;
                // Records the base list's factory as this factory's parent.
                this.FClassParent = TEDBColumns.ef.aav;
            }
            static je()
            {
                afs = new TEDBMappedColumns.je();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMappedColumns).TypeHandle);
            }

            /// <summary>
            /// Each xg overload calls the matching constructor and returns the new list as an
            /// object.
            /// </summary>
            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                object result = new TEDBMappedColumns(OwnerConfig, OwnerCatalog);
                return result;
            }

            public override object xg(TEDBConfig OwnerConfig)
            {
                object result = new TEDBMappedColumns(OwnerConfig);
                return result;
            }

            public virtual object xg()
            {
                object result = new TEDBMappedColumns();
                return result;
            }
        }
    }
}
