/*
 * Lists TEDBRoutine entries for one catalog through a typed indexer that casts each item of the
 * inherited Objects list. The list reports that it does not own its entries and caps them at 4096.
 * Unlike the procedure and function lists, it overrides no CreateObject. Its nested gt class
 * defines no table name or table layout; it only creates instances through sp and keeps one shared
 * instance in zf.
 */
namespace edbconfig {
    using Borland.Delphi;
    using Borland.Delphi.System;
    using Borland.Delphi.Classes;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using edbstring.Units;
    using edbcomponent.Units;
    using edbcommon;
    using edbconfig.Units;
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBRoutines : TEDBPrivilegedCatalogObjects {
        /// <summary>
        /// Casts to TEDBRoutine, the base of TEDBProcedure, so procedures and other TEDBRoutine
        /// subclasses can be read through this list.
        /// </summary>
        internal TEDBRoutine GetRoutine(int Index) {
            TEDBRoutine Result = default(TEDBRoutine);
            Result = ((TEDBRoutine)(Objects[Index]));
            return Result;
        }
        
        protected internal override string GetTypeName() {
            string Result = "";
            Result = "routine";
            return Result;
        }
        
        /// <summary>
        /// Returns false, so the inherited collection logic treats the entries as not owned by this
        /// list.
        /// </summary>
        protected internal override bool GetOwnsObjects() {
            bool Result = false;
            Result = false;
            return Result;
        }
        
        /// <summary>
        /// Reports a fixed cap of 4096 entries to the inherited collection code.
        /// </summary>
        protected internal override int MaximumObjectsAllowed() {
            int Result = 0;
            Result = 4096;
            return Result;
        }
        
        [Browsable(false)]
        [IndexerName("Routine")]
        public TEDBRoutine this[int Index] {
            get {
                TEDBRoutine Result = default(TEDBRoutine);
                Result = GetRoutine(Index);
                return Result;
            }
        }
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class gt : TEDBPrivilegedCatalogObjects.eb {
            
            public static TEDBRoutines.gt zf;
            
            public gt() : 
                    base() {
                FInstanceTypeHandle = typeof(TEDBRoutines).TypeHandle;
                FClassParent = TEDBPrivilegedCatalogObjects.eb.wn;
            }
            
            /// <summary>
            /// Each overload passes its arguments to the constructor with the same parameters.
            /// </summary>
            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result = default(object);
                result = new TEDBRoutines(OwnerConfig, OwnerCatalog);
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig) {
                object result = default(object);
                result = new TEDBRoutines(OwnerConfig);
                return result;
            }
            
            public virtual object sp() {
                object result = default(object);
                result = new TEDBRoutines();
                return result;
            }
            
            /// <summary>
            /// Builds the single zf instance the first time gt is used.
            /// </summary>
            static gt() {
                zf = new TEDBRoutines.gt();
            }
        }
        
        static TEDBRoutines() {
        }

        public TEDBRoutines(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog) {
        }
        
        public TEDBRoutines(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBRoutines() : 
                base() {
        }
    }
}
