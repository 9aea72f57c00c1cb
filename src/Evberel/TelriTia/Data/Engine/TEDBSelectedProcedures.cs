/*
 * A typed, read-only view over a selection of configuration objects that hands back its entries as
 * TEDBProcedure. The nested MetaClass builds new instances, either bound to an owning TEDBConfig
 * or without one. Both static constructors force other class constructors to run first, so the
 * edbconfig unit is initialized before this type is used.
 */
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBSelectedProcedures : TEDBSelectedConfigObjects
    {
        internal TEDBProcedure GetProcedure(int Index)
        {
            // The as cast gives null, rather than throwing, when the entry at Index is some other
            // kind of config object.
            TEDBProcedure a = this.Objects[Index] as TEDBProcedure;
            return a;
        }

        /// <summary>
        /// IndexerName exposes this indexer as ProcedureObject to other .NET languages instead of
        /// the default Item name, and Browsable(false) keeps it out of designer property grids.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("ProcedureObject")]
        [Browsable(false)]
        public TEDBProcedure this[int Index]
        {
            get
            {
                TEDBProcedure a = this.GetProcedure(Index);
                return a;
            }
        }
        /// <summary>
        /// Running the edbconfig unit's class constructor here means its static state is ready
        /// before any instance is made.
        /// </summary>
        static TEDBSelectedProcedures()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }

        public TEDBSelectedProcedures(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
            
        }
        public TEDBSelectedProcedures()
        {
            
        }
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class MetaClass : TEDBSelectedConfigObjects.fs
        {
            public static MetaClass Instance;
            public MetaClass()
            {
                this.FInstanceTypeHandle = typeof(TEDBSelectedProcedures).TypeHandle;
                this.FClassParent = TEDBSelectedConfigObjects.fs.aci;
            }
            static MetaClass()
            {
                // Instance is created once, and then this class's own class constructor is forced
                // to run, so touching the metaclass readies both types.
                MetaClass.Instance = new MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBSelectedProcedures).TypeHandle);
            }
            public override object xg(TEDBConfig OwnerConfig)
            {
                object a = new TEDBSelectedProcedures(OwnerConfig);
                return a;
            }
            /// <summary>
            /// The parameterless counterpart creates an instance with no owning config.
            /// </summary>
            public virtual object xg()
            {
                object a = new TEDBSelectedProcedures();
                return a;
            }
        }
    }
    
}
