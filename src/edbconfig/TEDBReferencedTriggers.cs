/*
 * Keeps a list of trigger objects that does not own its entries, and returns each entry as a
 * TEDBTrigger through a read-only indexer. GetOwnsObjects returns false, and the SetModified and
 * ObjectsChanged overrides are empty, so this class adds no work to those hooks. The nested fn
 * type records this class's type handle and creates instances through sp overloads, one for each
 * of the three constructors.
 */
namespace edbconfig
{
    using System;
    using System.Runtime.InteropServices;
    using Borland.Delphi;
    using edbcommon;
    using static edbcommon.Units.edbcommon;
    using static edbconfig.Units.edbconfig;
    using static edbstring.Units.edbstring;
    
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBReferencedTriggers : TEDBCatalogObjects
    {
        /// <summary>
        /// The as-cast returns null for an entry that is not a TEDBTrigger, so no cast exception is
        /// thrown. Index range checking is left to the Objects accessor.
        /// </summary>
        internal TEDBTrigger GetTrigger(System.Int32 Index) {
            TEDBTrigger result = Objects[Index] as TEDBTrigger;
            return result;
        }
        
        /// <summary>
        /// Empty override: the list itself records no modified state when the base class calls this
        /// hook.
        /// </summary>
        protected internal override void SetModified(System.Boolean Value) {
        }
        
        /// <summary>
        /// Reports to the base class, through this hook, that the list does not own the triggers it
        /// holds.
        /// </summary>
        protected internal override System.Boolean GetOwnsObjects() {
            bool result = false;
            return result;
        }
        
        /// <summary>
        /// Empty override, so changes to the list trigger no extra work in this class.
        /// </summary>
        protected internal override void ObjectsChanged() {
        }
        
        [System.Runtime.CompilerServices.IndexerName("Trigger")]
        [System.ComponentModel.Browsable(false)]
        public TEDBTrigger this[System.Int32 Index] {
            get {
                TEDBTrigger result = GetTrigger(Index);
                return result;
            }
        }
        
        /// <summary>
        /// Forces the static constructor of the edbconfig unit type to run before this class is
        /// used. Any unit-level setup is then in place first.
        /// </summary>
        static TEDBReferencedTriggers() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
        }
        
        public TEDBReferencedTriggers(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog)
        {
        }
        
        public TEDBReferencedTriggers(TEDBConfig OwnerConfig) : 
                base(OwnerConfig)
        {
        }
        
        public TEDBReferencedTriggers()
        {
        }
        
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class fn : TEDBCatalogObjects.du
        {
            
            /// <summary>
            /// Binds this object to TEDBReferencedTriggers by its type handle and takes its parent
            /// value from the base nested type.
            /// </summary>
            public fn() : 
                    base()
            {
                FInstanceTypeHandle = typeof(TEDBReferencedTriggers).TypeHandle;
                FClassParent = TEDBCatalogObjects.du.wg;
            }
            /// <summary>
            /// The single shared instance, which the static constructor below assigns.
            /// </summary>
            public static TEDBReferencedTriggers.fn xz;
            
            /// <summary>
            /// Creates the shared instance first, then runs the TEDBReferencedTriggers static
            /// constructor, so both are set up together.
            /// </summary>
            static fn()
            {
                TEDBReferencedTriggers.fn.xz = new TEDBReferencedTriggers.fn();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBReferencedTriggers).TypeHandle);
            }
            
            /// <summary>
            /// Each sp overload calls the constructor with the same arguments and returns the new
            /// list typed as Object.
            /// </summary>
            public override System.Object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                Object result = new TEDBReferencedTriggers(OwnerConfig, OwnerCatalog);
                return result;
            }
            
            public override System.Object sp(TEDBConfig OwnerConfig)
            {
                Object result = new TEDBReferencedTriggers(OwnerConfig);
                return result;
            }
            
            public virtual System.Object sp()
            {
                Object result = new TEDBReferencedTriggers();
                return result;
            }
        }
    }
}
