/*
 * Ties a privileged configuration object to the catalog it belongs to, so that its modified flag
 * and new IDs come from that catalog rather than from the object itself. The catalog is held in
 * one field, set by the constructors that receive it and left null by the others.
 */
namespace edbconfig {
    using System.ComponentModel;

    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBPrivilegedCatalogObject : TEDBPrivilegedConfigObject {
        internal TEDBCatalog FCatalog = default(TEDBCatalog);
        /// <summary>
        /// Reports the catalog's modified flag; without a catalog the object counts as unmodified.
        /// </summary>
        protected internal override bool GetModified() {
            bool Result;
            if ((FCatalog != null)) {
                Result = FCatalog.Modified;
            } else {
                Result = false;
            }
            return Result;
        }
        protected internal override void SetModified(bool Value) {
            // Marks the catalog only for persistent objects that sit under a parent; system,
            // temporary and session-temporary objects never touch the catalog's flag.
            if ((((((FCatalog != null) 
                        && (FParent != null)) 
                        && !FSystemObject) 
                        && !FTemporary) 
                        && !FTemporaryForSession)) {
                FCatalog.Modified = Value;
            }
        }
        protected internal override void AssignID() {
            // An ID of zero means none has been assigned yet, so an existing ID is kept; FCatalog
            // must be set here or the call throws.
            if ((FID == 0)) {
                FID = FCatalog.GetNextID();
            }
        }
        public TEDBPrivilegedCatalogObject(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerUser) {
            FCatalog = OwnerCatalog;
        }
        public TEDBPrivilegedCatalogObject(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig) {
            FCatalog = OwnerCatalog;
        }
        [Browsable(false)]
        public TEDBCatalog Catalog {
            get {
                TEDBCatalog Result = FCatalog;
                return Result;
            }
        }
        public TEDBPrivilegedCatalogObject(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        public TEDBPrivilegedCatalogObject(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
                base(OwnerConfig, OwnerUser) {
        }
        public TEDBPrivilegedCatalogObject() {
        }
    }
}
