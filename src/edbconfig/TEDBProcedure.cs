/*
 * Represents a stored procedure as a TEDBRoutine whose type name is "procedure" and whose
 * definition object is a TEDBProcedureRoutine. The nested gv class keeps one shared instance in
 * zh. It offers five sp overloads that mirror the five constructors, so an object can be built
 * with any mix of configuration, owning user and catalog.
 */
namespace edbconfig {
    using Borland.Delphi;
    using Borland.Delphi.System;
    using Borland.Delphi.Classes;
    using System;
    using System.Runtime.InteropServices;
    using edbstring.Units;
    using edbcomponent.Units;
    using edbcommon;
    using edbconfig.Units;
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBProcedure : TEDBRoutine {
        /// <summary>
        /// Returns the same name as TEDBProcedureRoutine and TEDBProcedures, so the procedure, its
        /// definition and its list all report "procedure".
        /// </summary>
        protected internal override string GetTypeName() {
            string Result = "";
            Result = "procedure";
            return Result;
        }
        
        /// <summary>
        /// Passes this procedure as the parent of the new definition, so the definition is tied to
        /// the object that created it.
        /// </summary>
        protected internal override TEDBCatalogRoutine CreateDefinition() {
            TEDBCatalogRoutine Result = default(TEDBCatalogRoutine);
            Result = new TEDBProcedureRoutine(this);
            return Result;
        }
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class gv : TEDBRoutine.fy {
            
            public static TEDBProcedure.gv zh;
            
            public gv() : 
                    base() {
                // Ties this helper to TEDBProcedure; sp below creates that type.
                FInstanceTypeHandle = typeof(TEDBProcedure).TypeHandle;
                FClassParent = TEDBRoutine.fy.yk;
            }
            
            /// <summary>
            /// Each sp overload forwards its arguments to the constructor with the same parameter
            /// list and returns the result typed as object.
            /// </summary>
            public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) {
                object result = default(object);
                result = new TEDBProcedure(OwnerConfig, OwnerUser, OwnerCatalog);
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result = default(object);
                result = new TEDBProcedure(OwnerConfig, OwnerCatalog);
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig) {
                object result = default(object);
                result = new TEDBProcedure(OwnerConfig);
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser) {
                object result = default(object);
                result = new TEDBProcedure(OwnerConfig, OwnerUser);
                return result;
            }
            
            public virtual object sp() {
                object result = default(object);
                result = new TEDBProcedure();
                return result;
            }
            
            static gv() {
                zh = new TEDBProcedure.gv();
            }
        }
        
        static TEDBProcedure() {
        }

        /// <summary>
        /// Takes both owning user and catalog; the shorter constructors below leave out the user,
        /// the catalog, or both, and the last takes no arguments.
        /// </summary>
        public TEDBProcedure(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerUser, OwnerCatalog) {
        }
        
        public TEDBProcedure(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog) {
        }
        
        public TEDBProcedure(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBProcedure(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
                base(OwnerConfig, OwnerUser) {
        }
        
        public TEDBProcedure() : 
                base() {
        }
    }
}
