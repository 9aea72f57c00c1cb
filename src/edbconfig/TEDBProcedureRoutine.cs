/*
 * Provides the definition object of a procedure: a TEDBCatalogRoutine whose type name is
 * "procedure" and which is built with an owning config object as its parent. The nested gw class
 * keeps one shared instance in zi and creates instances through sp, with or without a parent
 * object.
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
    public class TEDBProcedureRoutine : TEDBCatalogRoutine {
        protected internal override string GetTypeName() {
            string Result = "";
            Result = "procedure";
            return Result;
        }
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class gw : TEDBCatalogRoutine.fu {
            
            public static TEDBProcedureRoutine.gw zi;
            
            public gw() : 
                    base() {
                FInstanceTypeHandle = typeof(TEDBProcedureRoutine).TypeHandle;
                FClassParent = TEDBCatalogRoutine.fu.yg;
            }
            
            /// <summary>
            /// Unlike the other helpers in these files, these sp overloads take a parent config
            /// object rather than a configuration, and both are overrides.
            /// </summary>
            public override object sp(TEDBConfigObject ParentObject) {
                object result = default(object);
                result = new TEDBProcedureRoutine(ParentObject);
                return result;
            }
            
            public override object sp() {
                object result = default(object);
                result = new TEDBProcedureRoutine();
                return result;
            }
            
            static gw() {
                zi = new TEDBProcedureRoutine.gw();
            }
        }
        
        static TEDBProcedureRoutine() {
        }

        /// <summary>
        /// TEDBProcedure.CreateDefinition calls this constructor with the procedure itself as
        /// ParentObject.
        /// </summary>
        public TEDBProcedureRoutine(TEDBConfigObject ParentObject) : 
                base(ParentObject) {
        }
        
        public TEDBProcedureRoutine() : 
                base() {
        }
    }
}
