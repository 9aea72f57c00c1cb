/*
 * Keeps an owner and a list of granted privileges for a configuration object and answers access
 * questions from them. Grants and revokes add or remove entries in the owned list.
 * SetEffectivePrivileges folds the entries that apply to one user, directly or through a granted
 * role, into an integer of privilege flags, which ObjectVisible and CheckPrivilege then test. That
 * result is cached per user ID until ClearEffectivePrivileges or ResetReferences drops it. The
 * owner is stored as an ID and resolved to a user lazily, so Load, Save and Assign move only the
 * ID and the privilege list.
 */
namespace edbconfig {
    using System;
    using System.ComponentModel;

    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBPrivilegedConfigObject : TEDBConfigObject, IDisposable {
        /// <summary>
        /// Cached owner user; may be null until GetOwner looks it up from FOwnerID.
        /// </summary>
        internal TEDBUser FOwner;
        internal int FOwnerID;
        /// <summary>
        /// Owned Object
        /// </summary>
        internal TEDBPrivileges FPrivileges;
        /// <summary>
        /// Cache of the last SetEffectivePrivileges result: the user ID it was computed for,
        /// whether it is valid, and the flag set built by SetPrivilege.
        /// </summary>
        internal int FEffectiveUserID;
        internal bool FEffectivePrivilegesSet;
        internal int FEffectivePrivileges;
        protected internal bool Disposed_;
        internal TEDBUser GetOwner() {
            // Resolves the owner by ID on first use; later calls return the cached user.
            if ((FOwner == null)) {
                FOwner = (Config.Users.FindByID(FOwnerID, true) as TEDBUser);
            }
            TEDBUser Result = FOwner;
            return Result;
        }
        internal void SetOwner(TEDBUser Value) {
            FOwner = Value;
            // Only a real change of owner ID marks the object modified, so reassigning the same
            // owner leaves the modified flag alone.
            if ((FOwner.ID != FOwnerID)) {
                FOwnerID = FOwner.ID;
                Modified = true;
            }
        }
        internal void SetEffectivePrivileges(TEDBUser EffectiveUser) {
            // Recomputes only when nothing is cached or the cache belongs to another user; e.g.
            // two CheckPrivilege calls for user ID 5 scan the list once, then a call for user ID 7
            // rescans it.
            if (!FEffectivePrivilegesSet || (FEffectiveUserID != EffectiveUser.ID)) {
                FEffectivePrivilegesSet = true;
                FEffectiveUserID = EffectiveUser.ID;
                // Start from no privileges; each matching entry adds its number's flag.
                FEffectivePrivileges = 0;
                int Index;
                TEDBPrivilege Privilege;
                for (Index = 0; (Index <= (FPrivileges.Count - 1)); Index ++) {
                    Privilege = FPrivileges[Index];
                    // Entries whose grantee is not resolved are skipped.
                    if ((Privilege.GrantedTo != null)) {
                        // A user entry counts only for that exact user ID; a role entry counts
                        // when the user has been granted that role.
                        if ((((Privilege.GrantedTo is TEDBUser) 
                                    && (EffectiveUser.ID == Privilege.GrantedTo.ID))
                                    || ((Privilege.GrantedTo is TEDBRole) 
                                    && EffectiveUser.HasBeenGrantedRole((Privilege.GrantedTo as TEDBRole))))) {
                            edbconfig.Units.edbconfig.SetPrivilege(ref FEffectivePrivileges, Privilege.Number);
                        }
                    }
                }
            }
        }
        internal void ClearEffectivePrivileges() {
            // The next check rebuilds the set from scratch; this is needed after grants or revokes
            // for the same user, since SetEffectivePrivileges compares only the user ID.
            FEffectiveUserID = 0;
            FEffectivePrivilegesSet = false;
            FEffectivePrivileges = 0;
        }
        protected internal override void SetSystemObject(bool Value) {
            // System, temporary and session flags are pushed down to the owned privilege list so
            // its entries match the object.
            base.SetSystemObject(Value);
            FPrivileges.SetSystemObject(Value);
        }
        protected internal override void SetTemporary(bool Value) {
            base.SetTemporary(Value);
            FPrivileges.SetTemporary(Value);
        }
        protected internal override void SetTemporaryForSession(bool Value) {
            base.SetTemporaryForSession(Value);
            FPrivileges.SetTemporaryForSession(Value);
        }
        protected internal override String GetTypeName() {
            String Result = "privileged object";
            return Result;
        }
        protected internal override void ResetReferences() {
            // Forgets the cached effective privileges and owner, so both are looked up again on
            // next use.
            ClearEffectivePrivileges();
            FOwner = null;
        }
        public TEDBPrivilegedConfigObject(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
            FOwner = null;
            // New objects default to the system user as owner.
            FOwnerID = OwnerConfig.SystemUser.ID;
            FPrivileges = new TEDBPrivileges(OwnerConfig);
            // The list reports modification through its parent, so Parent must be set before the
            // list is used.
            FPrivileges.Parent = this;
        }
        public TEDBPrivilegedConfigObject(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
                base(OwnerConfig) {
            FOwner = OwnerUser;
            if ((FOwner != null)) {
                FOwnerID = OwnerUser.ID;
            }
            // Covers both a null owner and an owner with ID zero, which fall back to the system
            // user.
            if ((FOwnerID == 0)) {
                FOwnerID = OwnerConfig.SystemUser.ID;
            }
            FPrivileges = new TEDBPrivileges(OwnerConfig);
            FPrivileges.Parent = this;
        }
        public virtual void Dispose() {
            // Frees the owned privilege list once; the Disposed_ flag makes later calls do
            // nothing.
            if ((!Disposed_)) {
                TEDBConfigObject TempObject;
                object TempVar;
                TempObject = FPrivileges;
                TempVar = TempObject;
                edbcommon.Units.edbcommon.FreeAndNil(ref TempVar);
                FPrivileges = (TempVar as TEDBPrivileges);
                Disposed_ = true;
            }
        }
        [Browsable(false)]
        public TEDBUser Owner {
            get {
                TEDBUser Result = GetOwner();
                return Result;
            }
            set {
                SetOwner(value);
            }
        }
        [Browsable(false)]
        public int OwnerID {
            get {
                int Result = FOwnerID;
                return Result;
            }
        }
        [Browsable(false)]
        public TEDBPrivileges Privileges {
            get {
                TEDBPrivileges Result = FPrivileges;
                return Result;
            }
        }
        [Browsable(false)]
        public int EffectivePrivileges {
            get {
                int Result = FEffectivePrivileges;
                return Result;
            }
        }
        public override void Assign(TEDBConfigObject FromObject) {
            base.Assign(FromObject);
            if ((FromObject is TEDBPrivilegedConfigObject)) {
                // Copies the owner ID and the privilege entries from the other privileged object.
                FOwnerID = (FromObject as TEDBPrivilegedConfigObject).FOwnerID;
                FPrivileges.Assign((FromObject as TEDBPrivilegedConfigObject).FPrivileges);
            }
        }
        /// <summary>
        /// The privilege list is compared against the other object's privilege list.
        /// </summary>
        public override bool Compare(TEDBConfigObject ObjectToCompare) {
            bool Result;
            Result = base.Compare(ObjectToCompare);
            if ((Result && (ObjectToCompare is TEDBPrivilegedConfigObject))) {
                Result = FPrivileges.Compare((ObjectToCompare as TEDBPrivilegedConfigObject).FPrivileges);
            }
            return Result;
        }
        public override void Save(edbcommon.TEDBMemoryStream Stream) {
            base.Save(Stream);
            // Layout after the base fields: owner ID as an integer, then the privilege list; Load
            // reads in the same order.
            Stream.WriteInteger(FOwnerID);
            FPrivileges.Save(Stream);
        }
        public override void Load(edbcommon.TEDBMemoryStream Stream) {
            base.Load(Stream);
            FOwnerID = Stream.ReadInteger();
            FPrivileges.Load(Stream);
        }
        public override void Validate() {
            base.Validate();
            FPrivileges.Validate();
        }
        public void RemoveOwner(TEDBUser OwnerToRemove) {
            // When the removed user owns this object, ownership passes to the system user; other
            // owners are left alone.
            if ((OwnerToRemove.ID == FOwnerID)) {
                FOwnerID = Config.SystemUser.ID;
                FOwner = Config.SystemUser;
            }
        }
        public void GrantDefaultPrivileges() {
            // When the system user is the owner, the owner grant below would add entries with the
            // same number and grantee, which CheckForDuplicate treats as duplicates.
            if ((!object.Equals(Owner, Config.SystemUser))) {
                GrantAllPrivileges(Config.SystemUser, Config.SystemUser);
            }
            GrantAllPrivileges(Config.SystemUser, Config.AdminRole);
            GrantAllPrivileges(Config.SystemUser, Owner);
            // Non-system objects also give the public role the restricted set, privilege numbers 0
            // through 3.
            if ((!SystemObject)) {
                GrantRestrictedPrivileges(Config.SystemUser, Config.PublicRole);
            }
        }
        public void GrantOwnerPrivileges() {
            GrantAllPrivileges(Config.SystemUser, Owner);
        }
        public void GrantPrivilege(TEDBUser EffectiveUser, TEDBAuthorization GrantTo, int PrivilegeToGrant) {
            TEDBPrivilege NewPrivilege;
            // Each grant is a new entry recording number, grantee and granting user.
            NewPrivilege = new TEDBPrivilege(Config);
            NewPrivilege.Number = PrivilegeToGrant;
            NewPrivilege.GrantedTo = GrantTo;
            NewPrivilege.GrantedBy = EffectiveUser;
            try {
                FPrivileges.Add(NewPrivilege);
            } catch (Exception) {
                object TempVar;
                TempVar = NewPrivilege;
                edbcommon.Units.edbcommon.FreeAndNil(ref TempVar);
                NewPrivilege = TempVar as TEDBPrivilege;
                throw;
            }
        }
        public virtual void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo) {
            // Grants privilege numbers 0 through 10, one entry each.
            GrantPrivilege(EffectiveUser, GrantTo, 0);
            GrantPrivilege(EffectiveUser, GrantTo, 1);
            GrantPrivilege(EffectiveUser, GrantTo, 2);
            GrantPrivilege(EffectiveUser, GrantTo, 3);
            GrantPrivilege(EffectiveUser, GrantTo, 4);
            GrantPrivilege(EffectiveUser, GrantTo, 5);
            GrantPrivilege(EffectiveUser, GrantTo, 6);
            GrantPrivilege(EffectiveUser, GrantTo, 7);
            GrantPrivilege(EffectiveUser, GrantTo, 8);
            GrantPrivilege(EffectiveUser, GrantTo, 9);
            GrantPrivilege(EffectiveUser, GrantTo, 10);
        }
        public virtual void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo) {
            GrantPrivilege(EffectiveUser, GrantTo, 0);
            GrantPrivilege(EffectiveUser, GrantTo, 1);
            GrantPrivilege(EffectiveUser, GrantTo, 2);
            GrantPrivilege(EffectiveUser, GrantTo, 3);
        }
        public void RevokePrivilege(TEDBAuthorization WasGrantedTo, int PrivilegeToRevoke, bool RaiseException = false) {
            int Index;
            TEDBPrivilege Privilege;
            bool PrivilegeFound = default;
            PrivilegeFound = false;
            // Matches on privilege number and grantee name, not object identity; only the first
            // match is removed.
            for (Index = 0; (Index <= (FPrivileges.Count - 1)); Index ++) {
                Privilege = FPrivileges[Index];
                if (((Privilege.Number == PrivilegeToRevoke) 
                            && edbstring.Units.edbstring.SameString(Privilege.FGrantedToName, WasGrantedTo.Name))) {
                    PrivilegeFound = true;
                    TEDBPrivilege TempObject;
                    object TempVar;
                    TempObject = FPrivileges[Index];
                    TempVar = TempObject;
                    edbcommon.Units.edbcommon.FreeAndNil(ref TempVar);
                    TempObject = TempVar as TEDBPrivilege;
                    FPrivileges.Delete(Index);
                    break;
                }
            }
            // A missing entry is ignored unless RaiseException is true, which lets
            // RevokeAllPrivileges revoke numbers the grantee never had.
            if ((!PrivilegeFound & RaiseException)) {
                FPrivileges.ObjectNameNotFoundError(WasGrantedTo.Name);
            }
        }
        public void RevokeAllPrivileges(TEDBAuthorization WasGrantedTo) {
            RevokePrivilege(WasGrantedTo, 0);
            RevokePrivilege(WasGrantedTo, 1);
            RevokePrivilege(WasGrantedTo, 2);
            RevokePrivilege(WasGrantedTo, 3);
            RevokePrivilege(WasGrantedTo, 4);
            RevokePrivilege(WasGrantedTo, 5);
            RevokePrivilege(WasGrantedTo, 6);
            RevokePrivilege(WasGrantedTo, 7);
            RevokePrivilege(WasGrantedTo, 8);
            RevokePrivilege(WasGrantedTo, 9);
            RevokePrivilege(WasGrantedTo, 10);
        }
        public bool ObjectVisible(TEDBUser EffectiveUser) {
            bool Result = default;
            Result = false;
            SetEffectivePrivileges(EffectiveUser);
            // Visible when either privilege 0 or privilege 10 is in the effective set for this
            // user.
            if ((edbconfig.Units.edbconfig.PrivilegeSet(FEffectivePrivileges, 0) || edbconfig.Units.edbconfig.PrivilegeSet(FEffectivePrivileges, 10))) {
                Result = true;
            }
            return Result;
        }
        public bool CheckPrivilege(TEDBUser EffectiveUser, int PrivilegeToCheck) {
            bool Result = default;
            // Refreshes the cached set for this user first, then tests the single flag.
            SetEffectivePrivileges(EffectiveUser);
            Result = edbconfig.Units.edbconfig.PrivilegeSet(FEffectivePrivileges, PrivilegeToCheck);
            return Result;
        }
        public TEDBPrivilegedConfigObject() {
        }
    }
}
