/*
 * Adds access to the containing schema for privileged catalog objects, found two parent levels up;
 * the constructors only pass their arguments on to the catalog-object base.
 */
namespace edbconfig {
    using System.ComponentModel;

    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBPrivilegedSchemaObject : TEDBPrivilegedCatalogObject {
        internal TEDBSchema GetSchema() {
            // Returns null when the grandparent is not a schema; Parent must be set or the lookup
            // throws.
            TEDBSchema Result = Parent.Parent as TEDBSchema;
            return Result;
        }
        [Browsable(false)]
        public TEDBSchema Schema {
            get {
                TEDBSchema Result = GetSchema();
                return Result;
            }
        }
        public TEDBPrivilegedSchemaObject(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerUser, OwnerCatalog) {
        }
        public TEDBPrivilegedSchemaObject(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog) {
        }
        public TEDBPrivilegedSchemaObject(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        public TEDBPrivilegedSchemaObject(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
                base(OwnerConfig, OwnerUser) {
        }
        public TEDBPrivilegedSchemaObject() {
        }
    }
}
