/*
 * Describes a collation as a configuration object whose type name is "collation" and which skips
 * the inherited ID assignment. The nested gz class keeps one shared instance in zl and builds
 * TEDBCollation objects through its sp overloads, with or without an owning configuration.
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
    public class TEDBCollation : TEDBConfigObject {
        protected internal override string GetTypeName() {
            string Result = "";
            Result = "collation";
            return Result;
        }
        
        /// <summary>
        /// Overrides AssignID with an empty body and no call to base, so nothing is assigned here
        /// when the inherited code invokes it.
        /// </summary>
        protected internal override void AssignID() {
        }
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class gz : TEDBConfigObject.dw {
            
            public static TEDBCollation.gz zl;
            
            public gz() : 
                    base() {
                // Records the type this helper creates and the parent entry it inherits from; sp
                // below creates that same type.
                FInstanceTypeHandle = typeof(TEDBCollation).TypeHandle;
                FClassParent = TEDBConfigObject.dw.wi;
            }
            
            public override object sp(TEDBConfig OwnerConfig) {
                object result = default(object);
                result = new TEDBCollation(OwnerConfig);
                return result;
            }
            
            public virtual object sp() {
                object result = default(object);
                result = new TEDBCollation();
                return result;
            }
            
            static gz() {
                zl = new TEDBCollation.gz();
            }
        }
        
        static TEDBCollation() {
        }

        public TEDBCollation(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBCollation() : 
                base() {
        }
    }
}
