/*
 * Specializes the routine configuration object as a function: it reports the type name "function"
 * and supplies a TEDBFunctionRoutine as its catalog definition. Each constructor forwards to the
 * matching TEDBRoutine constructor, and the nested fx class builds instances through sp overloads
 * whose parameters mirror those constructors.
 */
namespace edbconfig {
    using System;
    using Borland.Delphi;
    using Borland.Delphi.System;
    using edbexpr;
    using edbconfig.Units;
    
    
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBFunction : TEDBRoutine {
        
        /// <summary>
        /// Replaces the base value "routine", so anything that reads the type name through this
        /// override sees "function".
        /// </summary>
        protected internal override string GetTypeName() {
            string result = "function";
            return result;
        }
        
        /// <summary>
        /// Called from the three-argument TEDBRoutine constructor before any TEDBFunction
        /// constructor body runs, so it must not rely on state set by this class; the new
        /// definition is given this object.
        /// </summary>
        protected internal override TEDBCatalogRoutine CreateDefinition() {
            TEDBCatalogRoutine result = new TEDBFunctionRoutine(this);
            return result;
        }
        
        /// <summary>
        /// Forces the edbconfig unit's class constructor to run before this type is used.
        /// </summary>
        static TEDBFunction() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
        }
        
        public TEDBFunction(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerUser, OwnerCatalog) {
        }
        
        public TEDBFunction(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog) {
        }
        
        public TEDBFunction(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBFunction(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
                base(OwnerConfig, OwnerUser) {
        }
        
        public TEDBFunction() {
        }
        
        /// <summary>
        /// Class-level companion whose sp overloads each return a new TEDBFunction made by the
        /// constructor with the same parameters; its parent link is the routine companion yk.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class fx : TEDBRoutine.fy {
            
            public static TEDBFunction.fx yj;
            
            public fx() {
                this.FInstanceTypeHandle = typeof(TEDBFunction).TypeHandle;
                this.FClassParent = TEDBRoutine.fy.yk;
            }
            
            /// <summary>
            /// Creates the shared yj instance, then makes sure TEDBFunction's own static
            /// constructor has run.
            /// </summary>
            static fx() {
                yj = new TEDBFunction.fx();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFunction).TypeHandle);
            }
            
            public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) {
                object result = new TEDBFunction(OwnerConfig, OwnerUser, OwnerCatalog);
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result = new TEDBFunction(OwnerConfig, OwnerCatalog);
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig) {
                object result = new TEDBFunction(OwnerConfig);
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser) {
                object result = new TEDBFunction(OwnerConfig, OwnerUser);
                return result;
            }
            
            public virtual object sp() {
                object result = new TEDBFunction();
                return result;
            }
        }
    }
}
