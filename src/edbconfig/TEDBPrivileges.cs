/*
 * Holds a configuration object's privilege entries and plugs them into the generic object-list
 * behaviour: it creates TEDBPrivilege entries, routes the modified flag through its parent, and
 * treats two entries as duplicates when both privilege number and grantee name match.
 */
namespace edbconfig {
    using System;
    using System.ComponentModel;
    
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBPrivileges : TEDBConfigObjects {
        internal TEDBPrivilege GetPrivilege(int Index) {
            // Returns null if the slot holds something other than a privilege.
            TEDBPrivilege Result = Objects[Index] as TEDBPrivilege;
            return Result;
        }
        protected internal override String GetTypeName() {
            String Result = "privilege";
            return Result;
        }
        protected internal override bool GetModified() {
            // The list has no modified state of its own; it reads and sets the parent's, so Parent
            // must be assigned first.
            bool Result = Parent.Modified;
            return Result;
        }
        protected internal override void SetModified(bool Value) {
            Parent.Modified = true;
        }
        protected internal override TEDBConfigObject CreateObject() {
            TEDBConfigObject Result = new TEDBPrivilege(Config);
            return Result;
        }
        protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject) {
            bool Result = false;
            // E.g. number 2 granted to the same grantee name twice is a duplicate, while numbers 2
            // and 3 for that grantee are not; names are compared with SameString.
            if ((((NewObject as TEDBPrivilege).FNumber == (ExistingObject as TEDBPrivilege).FNumber) 
                        && edbstring.Units.edbstring.SameString((NewObject as TEDBPrivilege).FGrantedToName, (ExistingObject as TEDBPrivilege).FGrantedToName))) {
                Result = true;
            }
            return Result;
        }
        [System.Runtime.CompilerServices.IndexerName("Privilege")]
        [Browsable(false)]
        public TEDBPrivilege this[int Index] {
            get {
                TEDBPrivilege Result = GetPrivilege(Index);
                return Result;
            }
        }
        public TEDBPrivileges(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        public TEDBPrivileges() {
        }
    }
}
