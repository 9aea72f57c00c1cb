/*
 * Carries out role, privilege and job statements for a local session against the shared
 * configuration in FConfig, which FConfigManager guards. Each statement first checks that the
 * session is logged in and is an administrator, and most also check that it is not read-only,
 * passing the statement text to each check. Changes run inside FConfigManager.BeginUpdate and end
 * with EndUpdate on success or CancelUpdate on failure, and each step is reported through a status
 * call with oaBegin, then oaEnd or oaCancel. Create and alter work is split into Begin, End and
 * Cancel methods, so every Begin call that returns must be followed by one End or Cancel call to
 * close the open update. Job changes also hold an exclusive lock on the job through FLockManager
 * while the job is altered, dropped or renamed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using System.Threading;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBLocalSessionManager : TEDBEngineSessionManager
    {
        #region Roles methods

        #region BeginCreateRole method
        /// <summary>
        /// Opens a config update and returns a new role that is not yet added to FConfig.Roles. The
        /// update stays open after return, so the caller fills in the role and then calls
        /// EndCreateRole to add it or CancelCreateRole to discard it. The three checks run before
        /// BeginUpdate, so a refused statement leaves no update open.
        /// </summary>
        public TEDBRole BeginCreateRole([In] string NewRoleName)
        {
            // Each check gets the statement text built by FormatString, which fills the %s markers
            // in order; for NewRoleName "Sales" the text is "CREATE ROLE Sales".
            CheckLoggedIn(Units.edbstring.FormatString("CREATE ROLE %s", new string[] { NewRoleName }));
            CheckAdministrator(Units.edbstring.FormatString("CREATE ROLE %s", new string[] { NewRoleName }));
            CheckNotReadOnly(Units.edbstring.FormatString("CREATE ROLE %s", new string[] { NewRoleName }));

            this.FConfigManager.BeginUpdate();

            // The new role is handed to Roles.Add in EndCreateRole, not here.
            TEDBRole tempNewRole = FConfig.Roles.GetNewObject() as TEDBRole;
            tempNewRole.Name = NewRoleName;

            this.CreateStatus((int)TEDBSessionObjectAction.oaBegin, tempNewRole);

            return tempNewRole;
        }
        #endregion

        #region EndCreateRole method
        /// <summary>
        /// Adds the role to Roles while the update from BeginCreateRole is still open, then ends
        /// that update and reports oaEnd. The login, administrator and read-only checks are not
        /// repeated, since BeginCreateRole already ran them.
        /// </summary>
        public void EndCreateRole(TEDBRole NewRole)
        {
            this.FConfig.Roles.Add(NewRole);
            this.FConfigManager.EndUpdate();

            this.CreateStatus((int)TEDBSessionObjectAction.oaEnd, NewRole);
        }
        #endregion

        #region CancelCreateRole method
        /// <summary>
        /// Reports oaCancel first, while the role object still exists, then frees it if needed and
        /// closes the update with CancelUpdate.
        /// </summary>
        public void CancelCreateRole(TEDBRole NewRole)
        {
            this.CreateStatus((int)TEDBSessionObjectAction.oaCancel, NewRole);

            // Only a role whose Position is -1 is freed here; a role at any other position is left
            // alone.
            if (NewRole.Position == -1)
            {
                object aps0 = NewRole;
                // FreeAndNil takes an object reference, so the role goes through the object local
                // aps0 and is read back. NewRole is a by-value parameter, so the caller's own
                // reference is not cleared.
                Units.edbcommon.FreeAndNil(ref aps0);
                NewRole = aps0 as TEDBRole;
            }

            this.FConfigManager.CancelUpdate();
        }
        #endregion

        #region BeginAlterRole method
        /// <summary>
        /// Opens an update and returns the existing role for the caller to change, leaving the
        /// update open for EndAlterRole or CancelAlterRole. If the lookup, the status call or the
        /// system-object check throws, the method cancels itself through CancelAlterRole and
        /// rethrows, so the caller must not cancel again. Unlike drop and rename, this
        /// system-object check applies even to the system user.
        /// </summary>
        public TEDBRole BeginAlterRole([In] string ExistingRoleName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("ALTER ROLE %s", new string[] { ExistingRoleName }));
            CheckAdministrator(Units.edbstring.FormatString("ALTER ROLE %s", new string[] { ExistingRoleName }));
            CheckNotReadOnly(Units.edbstring.FormatString("ALTER ROLE %s", new string[] { ExistingRoleName }));

            this.FConfigManager.BeginUpdate();

            TEDBRole tempNewRole = null;
            try
            {
                // If this lookup throws, tempNewRole is still null, and CancelAlterRole uses that
                // to skip its status call.
                tempNewRole = FConfig.Roles.FindByName(ExistingRoleName, true) as TEDBRole;

                this.AlterStatus((int)TEDBSessionObjectAction.oaBegin, tempNewRole, "");

                // We cannot alter a system role
                tempNewRole.CheckSystemObject();
            }
            catch (Exception ApsExc)
            {
                // The thrown object is stored in Borland.Delphi.Units.System.aps before cleanup
                // runs, unwrapped from RuntimeWrappedException when a non-Exception object was
                // thrown. The bare throw afterwards rethrows the original exception. Every catch
                // in this file follows the same pattern.
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                CancelAlterRole(tempNewRole);
                throw;
            }

            return tempNewRole;
        }
        #endregion

        #region EndAlterRole method
        /// <summary>
        /// Closes with EndUpdate the update opened by BeginAlterRole, then reports oaEnd for the
        /// role.
        /// </summary>
        public void EndAlterRole(TEDBRole ExistingRole)
        {
            this.FConfigManager.EndUpdate();

            // Write the status
            this.AlterStatus((int)TEDBSessionObjectAction.oaEnd, ExistingRole, "");
        }
        #endregion

        #region CancelAlterRole method
        /// <summary>
        /// Accepts null for the case where BeginAlterRole failed before it found the role. The
        /// update is cancelled either way, which balances the BeginUpdate in BeginAlterRole.
        /// </summary>
        public void CancelAlterRole(TEDBRole ExistingRole)
        {
            if (ExistingRole != null)
            {
                // Write the status
                this.AlterStatus((int)TEDBSessionObjectAction.oaCancel, ExistingRole, "");
            }

            this.FConfigManager.CancelUpdate();
        }
        #endregion

        #region DropRole method
        /// <summary>
        /// Drops a role in one call: lookup, status bracket, checks and removal, all inside one
        /// config update. Three nested blocks split the cleanup. The inner catch reports oaCancel,
        /// the finally frees the role once it is marked Removed, and the outer catch cancels the
        /// update.
        /// </summary>
        public void DropRole([In] string RoleName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("DROP ROLE %s", new string[] { RoleName }));
            CheckAdministrator(Units.edbstring.FormatString("DROP ROLE %s", new string[] { RoleName }));
            CheckNotReadOnly(Units.edbstring.FormatString("DROP ROLE %s", new string[] { RoleName }));

            // The manager is held in a local so that the instance which began the update is the
            // same one that ends or cancels it.
            TEDBConfigManager tempFConfigManager = this.FConfigManager;
            tempFConfigManager.BeginUpdate();

            try
            {
                // If this lookup throws, the inner blocks are never entered, so only the outer
                // catch runs and no oaCancel status is written.
                TEDBRole tempRole = FConfig.Roles.FindByName(RoleName, true) as TEDBRole;

                try
                {
                    this.DropStatus((int)TEDBSessionObjectAction.oaBegin, tempRole);


                    try
                    {
                        // The system user skips CheckSystemObject; every other session is subject
                        // to it.
                        if (!this.SystemUser(null))
                        {
                            tempRole.CheckSystemObject();
                        }

                        // A user holding the role is the one dependency that dropping leaves. It is
                        // checked before anything is dropped, since the dropped dependencies'
                        // catalogs are committed database by database and a refusal would not undo them.
                        for (int tempIndex = 0, stop = FConfig.Users.Count - 1; tempIndex <= stop; tempIndex++)
                        {
                            if (FConfig.Users[tempIndex].HasBeenGrantedRole(tempRole))
                            {
                                tempRole.DependencyError(FConfig.Users[tempIndex], "dropped");
                            }
                        }
                        // Drop system dependencies
                        tempRole.DropDependencies();
                        // Dependencies are checked after DropDependencies, so only the ones it
                        // left in place raise the error, with "dropped" passed along.
                        tempRole.CheckDependencies("dropped");

                        // Remove and EndUpdate come only after every check has passed. A throw
                        // before this point leaves the role in Roles, and the outer catch cancels
                        // the update.
                        this.FConfig.Roles.Remove(tempRole);
                        tempFConfigManager.EndUpdate();

                        this.DropStatus((int)TEDBSessionObjectAction.oaEnd, tempRole);
                    }
                    catch (Exception ApsExc)
                    {
                        object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                        Borland.Delphi.Units.System.aps = aps;

                        this.DropStatus((int)TEDBSessionObjectAction.oaCancel, tempRole);
                        throw;
                    }
                }
                finally
                {
                    // Runs on success and failure alike. Freeing depends on the Removed flag
                    // rather than on success, so the role object is released only once it has been
                    // marked removed.
                    if (tempRole.Removed)
                    {
                        object aps0 = tempRole;
                        Units.edbcommon.FreeAndNil(ref aps0);
                        tempRole = aps0 as TEDBRole;
                    }
                }
            }
            catch (Exception ApsExc)
            {
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                tempFConfigManager.CancelUpdate();
                throw;
            }
        }
        #endregion

        #region RenameRole method
        /// <summary>
        /// Renames a role within one config update. Roles.CheckRename tests the new name before
        /// anything changes. AlterDependencies is then given the new name, and only after that is
        /// Name set.
        /// </summary>
        public void RenameRole([In] string ExistingRoleName, [In] string NewRoleName)
        {
            // For ExistingRoleName "A" and NewRoleName "B", the checked statement text is "RENAME
            // ROLE A TO B".
            CheckLoggedIn(Units.edbstring.FormatString("RENAME ROLE %s TO %s", new string[] { ExistingRoleName, NewRoleName }));
            CheckAdministrator(Units.edbstring.FormatString("RENAME ROLE %s TO %s", new string[] { ExistingRoleName, NewRoleName }));
            CheckNotReadOnly(Units.edbstring.FormatString("RENAME ROLE %s TO %s", new string[] { ExistingRoleName, NewRoleName }));

            TEDBConfigManager tempFConfigManager = FConfigManager;
            tempFConfigManager.BeginUpdate();

            try
            {
                TEDBRole tempRole = FConfig.Roles.FindByName(ExistingRoleName, true) as TEDBRole;
                // oaBegin is reported before the system-object check and CheckRename, so a rename
                // refused by either still ends with an oaCancel status from the inner catch.
                RenameStatus((int)TEDBSessionObjectAction.oaBegin, tempRole);


                try
                {
                    if (!SystemUser(null))
                    {
                        tempRole.CheckSystemObject();
                    }

                    FConfig.Roles.CheckRename(tempRole, NewRoleName);

                    // Alter system dependencies
                    tempRole.AlterDependencies(NewRoleName);
                    // Name is set only after AlterDependencies has run, so during that call the
                    // role still carries its old name.
                    tempRole.Name = NewRoleName;
                    tempFConfigManager.EndUpdate();

                    RenameStatus((int)TEDBSessionObjectAction.oaEnd, tempRole);
                }
                catch (Exception ApsExc)
                {
                    object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                    Borland.Delphi.Units.System.aps = aps;

                    RenameStatus((int)TEDBSessionObjectAction.oaCancel, tempRole);
                    throw;
                }
            }
            catch (Exception ApsExc)
            {
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                tempFConfigManager.CancelUpdate();
                throw;
            }
        }
        #endregion

        #region GrantRole method
        /// <summary>
        /// Grants a role to a user. The statement text puts the role first, so GrantRole("u", "r")
        /// is checked as "GRANT r TO u". For non-system sessions the user is looked up and checked
        /// as a system object before the role is looked up and oaBegin is written.
        /// </summary>
        public void GrantRole([In] string UserName, [In] string RoleName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("GRANT %s TO %s", new string[] { RoleName, UserName }));
            CheckAdministrator(Units.edbstring.FormatString("GRANT %s TO %s", new string[] { RoleName, UserName }));
            CheckNotReadOnly(Units.edbstring.FormatString("GRANT %s TO %s", new string[] { RoleName, UserName }));

            TEDBConfigManager tempFConfigManager = FConfigManager;
            tempFConfigManager.BeginUpdate();

            try
            {
                TEDBUser tempUser = FConfig.Users.FindByName(UserName, true) as TEDBUser;
                if (!this.SystemUser(null))
                {
                    tempUser.CheckSystemObject();
                }

                TEDBRole tempRole = FConfig.Roles.FindByName(RoleName, true) as TEDBRole;
                GrantRoleStatus((int)TEDBSessionObjectAction.oaBegin, tempUser, tempRole);


                try
                {
                    // The session's current user is passed along with the role. EndUpdate follows
                    // only if the grant succeeds; otherwise oaCancel is reported and the outer
                    // catch cancels the update.
                    tempUser.GrantRole(this.FCurrentUser, tempRole);
                    tempFConfigManager.EndUpdate();

                    GrantRoleStatus((int)TEDBSessionObjectAction.oaEnd, tempUser, tempRole);
                }
                catch (Exception ApsExc)
                {
                    object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                    Borland.Delphi.Units.System.aps = aps;

                    GrantRoleStatus((int)TEDBSessionObjectAction.oaCancel, tempUser, tempRole);
                    throw;
                }
            }
            catch (Exception ApsExc)
            {
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                tempFConfigManager.CancelUpdate();
                throw;
            }
        }
        #endregion

        #region RevokeRole method
        /// <summary>
        /// Follows GrantRole step for step, using the text "REVOKE r FROM u" and the user's
        /// RevokeRole. That call takes only the role, not the current user.
        /// </summary>
        public void RevokeRole([In] string UserName, [In] string RoleName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("REVOKE %s FROM %s", new string[] { RoleName, UserName }));
            CheckAdministrator(Units.edbstring.FormatString("REVOKE %s FROM %s", new string[] { RoleName, UserName }));
            CheckNotReadOnly(Units.edbstring.FormatString("REVOKE %s FROM %s", new string[] { RoleName, UserName }));

            TEDBConfigManager tempFConfigManager = FConfigManager;
            tempFConfigManager.BeginUpdate();

            try
            {
                TEDBUser tempUser = FConfig.Users.FindByName(UserName, true) as TEDBUser;
                if (!this.SystemUser(null))
                {
                    tempUser.CheckSystemObject();
                }

                TEDBRole tempRole = FConfig.Roles.FindByName(RoleName, true) as TEDBRole;
                RevokeRoleStatus((int)TEDBSessionObjectAction.oaBegin, tempUser, tempRole);


                try
                {
                    tempUser.RevokeRole(tempRole);
                    tempFConfigManager.EndUpdate();

                    RevokeRoleStatus((int)TEDBSessionObjectAction.oaEnd, tempUser, tempRole);
                }
                catch (Exception ApsExc)
                {
                    object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                    Borland.Delphi.Units.System.aps = aps;

                    RevokeRoleStatus((int)TEDBSessionObjectAction.oaCancel, tempUser, tempRole);
                    throw;
                }
            }
            catch (Exception ApsExc)
            {
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                tempFConfigManager.CancelUpdate();
                throw;
            }
        }
        #endregion

        #region GrantPrivilege method
        /// <summary>
        /// Grants a privilege on a database or store to the authorization named in
        /// FConfig.Authorizations. The privilege number is turned into its name once for the check
        /// text, for example "GRANT name ON object TO authorization", and again for each status
        /// call.
        /// </summary>
        public void GrantPrivilege([In] string AuthorizationName, [In] string ObjectName, TEDBPrivilegedConfigObjectType ObjectType, int PrivilegeToGrant)
        {
            string tempString = Units.edbconfig.GetPrivilegeName(PrivilegeToGrant);

            CheckLoggedIn(Units.edbstring.FormatString("GRANT %s ON %s TO %s", new string[] { tempString, ObjectName, AuthorizationName }));
            CheckAdministrator(Units.edbstring.FormatString("GRANT %s ON %s TO %s", new string[] { tempString, ObjectName, AuthorizationName }));
            CheckNotReadOnly(Units.edbstring.FormatString("GRANT %s ON %s TO %s", new string[] { tempString, ObjectName, AuthorizationName }));

            TEDBConfigManager tempFConfigManager = FConfigManager;
            tempFConfigManager.BeginUpdate();

            try
            {
                TEDBAuthorization tempAuthorization = FConfig.Authorizations.FindByName(AuthorizationName, true) as TEDBAuthorization;

                TEDBPrivilegedConfigObject tempPrivilegedObject = null;

                // Only otDatabase and otStore are looked up; any other ObjectType leaves
                // tempPrivilegedObject null.
                switch (ObjectType)
                {
                    case TEDBPrivilegedConfigObjectType.otDatabase:
                        {
                            tempPrivilegedObject = FConfig.Databases.FindByName(ObjectName, true) as TEDBPrivilegedConfigObject;
                            break;
                        }
                    case TEDBPrivilegedConfigObjectType.otStore:
                        {
                            tempPrivilegedObject = FConfig.Stores.FindByName(ObjectName, true) as TEDBPrivilegedConfigObject;
                            break;
                        }
                }

                this.GrantPrivilegeStatus((int)TEDBSessionObjectAction.oaBegin, tempPrivilegedObject, Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));


                try
                {
                    // The system-object check applies to the database or store, not to the
                    // authorization that receives the privilege.
                    if (!this.SystemUser(null))
                    {
                        tempPrivilegedObject.CheckSystemObject();
                    }

                    // The value 11 is routed to GrantAllPrivileges instead of GrantPrivilege;
                    // every other value is passed through as a single privilege.
                    if (PrivilegeToGrant == 11)
                    {
                        tempPrivilegedObject.GrantAllPrivileges(this.FCurrentUser, tempAuthorization);
                    }
                    else
                    {
                        tempPrivilegedObject.GrantPrivilege(this.FCurrentUser, tempAuthorization, PrivilegeToGrant);
                    }

                    tempFConfigManager.EndUpdate();

                    this.GrantPrivilegeStatus((int)TEDBSessionObjectAction.oaEnd, tempPrivilegedObject, Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
                }
                catch (Exception ApsExc)
                {
                    object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                    Borland.Delphi.Units.System.aps = aps;

                    this.GrantPrivilegeStatus((int)TEDBSessionObjectAction.oaCancel, tempPrivilegedObject, Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
                    throw;
                }
            }
            catch (Exception ApsExc)
            {
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                tempFConfigManager.CancelUpdate();
                throw;
            }
        }
        #endregion

        #region RevokePrivilege method
        /// <summary>
        /// Follows GrantPrivilege with the text "REVOKE name ON object FROM authorization". The
        /// revoke calls on the object do not take the current user.
        /// </summary>
        public void RevokePrivilege([In] string AuthorizationName, [In] string ObjectName, TEDBPrivilegedConfigObjectType ObjectType, int PrivilegeToRevoke)
        {
            string tempString = Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke);

            CheckLoggedIn(Units.edbstring.FormatString("REVOKE %s ON %s FROM %s", new string[] { tempString, ObjectName, AuthorizationName }));
            CheckAdministrator(Units.edbstring.FormatString("REVOKE %s ON %s FROM %s", new string[] { tempString, ObjectName, AuthorizationName }));
            CheckNotReadOnly(Units.edbstring.FormatString("REVOKE %s ON %s FROM %s", new string[] { tempString, ObjectName, AuthorizationName }));

            TEDBConfigManager tempFConfigManager = FConfigManager;
            tempFConfigManager.BeginUpdate();

            try
            {

                TEDBAuthorization tempAuthorization = FConfig.Authorizations.FindByName(AuthorizationName, true) as TEDBAuthorization;

                TEDBPrivilegedConfigObject tempPrivilegedObject = null;

                switch (ObjectType)
                {
                    case TEDBPrivilegedConfigObjectType.otDatabase:
                        tempPrivilegedObject = FConfig.Databases.FindByName(ObjectName, true) as TEDBPrivilegedConfigObject;
                        break;
                    case TEDBPrivilegedConfigObjectType.otStore:
                        tempPrivilegedObject = FConfig.Stores.FindByName(ObjectName, true) as TEDBPrivilegedConfigObject;
                        break;
                }

                this.RevokePrivilegeStatus((int)TEDBSessionObjectAction.oaBegin, tempPrivilegedObject, Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke));


                try
                {
                    if (!this.SystemUser(null))
                    {
                        tempPrivilegedObject.CheckSystemObject();
                    }

                    // As in GrantPrivilege, 11 goes to RevokeAllPrivileges and any other value
                    // goes to RevokePrivilege.
                    if (PrivilegeToRevoke == 11)
                    {
                        tempPrivilegedObject.RevokeAllPrivileges(tempAuthorization);
                    }
                    else
                    {
                        tempPrivilegedObject.RevokePrivilege(tempAuthorization, PrivilegeToRevoke);
                    }

                    tempFConfigManager.EndUpdate();

                    this.RevokePrivilegeStatus((int)TEDBSessionObjectAction.oaEnd, tempPrivilegedObject, Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke));
                }
                catch (Exception ApsExc)
                {
                    object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                    Borland.Delphi.Units.System.aps = aps;

                    this.RevokePrivilegeStatus((int)TEDBSessionObjectAction.oaCancel, tempPrivilegedObject, Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke));
                    throw;
                }
            }
            catch (Exception ApsExc)
            {
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                tempFConfigManager.CancelUpdate();
                throw;
            }
        }
        #endregion

        #endregion

        #region Jobs management methods

        #region BeginCreateJob method
        /// <summary>
        /// Like BeginCreateRole, except that the new job also gets a lock slot from
        /// FConfig.GetNewJobLockSlot before the oaBegin status. The update stays open until
        /// EndCreateJob or CancelCreateJob is called.
        /// </summary>
        public TEDBJob BeginCreateJob([In] string NewJobName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("CREATE JOB %s", new string[] { NewJobName }));
            CheckAdministrator(Units.edbstring.FormatString("CREATE JOB %s", new string[] { NewJobName }));
            CheckNotReadOnly(Units.edbstring.FormatString("CREATE JOB %s", new string[] { NewJobName }));

            this.FConfigManager.BeginUpdate();

            TEDBJob tempNewJob = FConfig.Jobs.GetNewObject() as TEDBJob;
            tempNewJob.Name = NewJobName;
            tempNewJob.LockSlot = FConfig.GetNewJobLockSlot();

            this.CreateStatus((int)TEDBSessionObjectAction.oaBegin, tempNewJob);

            return tempNewJob;
        }
        #endregion

        #region EndCreateJob method
        /// <summary>
        /// Adds the job to Jobs inside the update still open from BeginCreateJob, then ends that
        /// update and reports oaEnd.
        /// </summary>
        public void EndCreateJob(TEDBJob NewJob)
        {
            this.FConfig.Jobs.Add(NewJob);
            this.FConfigManager.EndUpdate();

            this.CreateStatus((int)TEDBSessionObjectAction.oaEnd, NewJob);
        }
        #endregion

        #region CancelCreateJob method
        /// <summary>
        /// Works the same way as CancelCreateRole: the status comes first, the job is freed only
        /// when its Position is -1, and CancelUpdate closes the update.
        /// </summary>
        public void CancelCreateJob(TEDBJob NewJob)
        {
            this.CreateStatus((int)TEDBSessionObjectAction.oaCancel, NewJob);

            if (NewJob.Position == -1)
            {
                object aps0 = NewJob;
                Units.edbcommon.FreeAndNil(ref aps0);
                NewJob = aps0 as TEDBJob;
            }

            this.FConfigManager.CancelUpdate();
        }
        #endregion

        #region BeginAlterJob method
        /// <summary>
        /// Opens an update, finds the job and takes an exclusive lock on it through FLockManager,
        /// so the job stays locked from this call until EndAlterJob or CancelAlterJob. On any
        /// failure the method cancels itself through CancelAlterJob and rethrows. Unlike
        /// BeginAlterRole, no system-object check is made.
        /// </summary>
        public TEDBJob BeginAlterJob([In] string ExistingJobName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("ALTER JOB %s", new string[] { ExistingJobName }));
            CheckAdministrator(Units.edbstring.FormatString("ALTER JOB %s", new string[] { ExistingJobName }));
            CheckNotReadOnly(Units.edbstring.FormatString("ALTER JOB %s", new string[] { ExistingJobName }));

            this.FConfigManager.BeginUpdate();

            TEDBJob tempNewJob = null;
            try
            {
                tempNewJob = FConfig.Jobs.FindByName(ExistingJobName, true) as TEDBJob;

                this.AlterStatus((int)TEDBSessionObjectAction.oaBegin, tempNewJob, "");

                // The lock is taken after oaBegin is reported, so a failed lock still ends with an
                // oaCancel status from CancelAlterJob.
                FLockManager.LockObject(tempNewJob, TEDBLockType.ltExclusive, -1);
            }
            catch (Exception ApsExc)
            {
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                CancelAlterJob(tempNewJob);
                throw;
            }

            return tempNewJob;
        }
        #endregion

        #region EndAlterJob method
        /// <summary>
        /// Releases the exclusive lock taken in BeginAlterJob before EndUpdate, then reports oaEnd.
        /// </summary>
        public void EndAlterJob(TEDBJob ExistingJob)
        {
            // Unlock the appropriate lock gate
            FLockManager.UnlockObject(ExistingJob, TEDBLockType.ltExclusive);
            FConfigManager.EndUpdate();

            this.AlterStatus((int)TEDBSessionObjectAction.oaEnd, ExistingJob, "");
        }
        #endregion

        #region CancelAlterJob method
        /// <summary>
        /// A null job, left by a failed lookup in BeginAlterJob, skips both the unlock and the
        /// status. The update is cancelled in every case.
        /// </summary>
        public void CancelAlterJob(TEDBJob ExistingJob)
        {
            if (ExistingJob != null)
            {
                // Unlock the appropriate lock gate
                FLockManager.UnlockObject(ExistingJob, TEDBLockType.ltExclusive);

                this.AlterStatus((int)TEDBSessionObjectAction.oaCancel, ExistingJob, "");
            }

            this.FConfigManager.CancelUpdate();
        }
        #endregion

        #region DropJob method
        /// <summary>
        /// Drops a job using the same nesting as DropRole. Instead of dropping dependencies, it
        /// checks them directly, and it holds an exclusive lock on the job around Remove, EndUpdate
        /// and the oaEnd status.
        /// </summary>
        public void DropJob([In] string JobName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("DROP JOB %s", new string[] { JobName }));
            CheckAdministrator(Units.edbstring.FormatString("DROP JOB %s", new string[] { JobName }));
            CheckNotReadOnly(Units.edbstring.FormatString("DROP JOB %s", new string[] { JobName }));

            TEDBConfigManager tempFConfigManager = this.FConfigManager;
            tempFConfigManager.BeginUpdate();

            try
            {
                TEDBJob tempJob = FConfig.Jobs.FindByName(JobName, true) as TEDBJob;

                try
                {
                    this.DropStatus((int)TEDBSessionObjectAction.oaBegin, tempJob);


                    try
                    {
                        if (!this.SystemUser(null))
                        {
                            tempJob.CheckSystemObject();
                        }

                        // Dependencies are checked before the lock is taken, so a drop refused
                        // here never locks the job.
                        tempJob.CheckDependencies("dropped");

                        // Lock the job lock gate
                        FLockManager.LockObject(tempJob, TEDBLockType.ltExclusive, -1);


                        // The finally releases the lock whether Remove, EndUpdate or the status
                        // call succeeds or throws. Any exception then reaches the catch that
                        // reports oaCancel.
                        try
                        {
                            this.FConfig.Jobs.Remove(tempJob);
                            tempFConfigManager.EndUpdate();

                            this.DropStatus((int)TEDBSessionObjectAction.oaEnd, tempJob);
                        }
                        finally
                        {
                            // Unlock the appropriate lock gate
                            FLockManager.UnlockObject(tempJob, TEDBLockType.ltExclusive);
                        }
                    }
                    catch (Exception ApsExc)
                    {
                        object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                        Borland.Delphi.Units.System.aps = aps;

                        this.DropStatus((int)TEDBSessionObjectAction.oaCancel, tempJob);
                        throw;
                    }
                }
                finally
                {
                    // As in DropRole, the job object is freed only when its Removed flag is set.
                    if (tempJob.Removed)
                    {
                        object aps0 = tempJob;
                        Units.edbcommon.FreeAndNil(ref aps0);
                        tempJob = aps0 as TEDBJob;
                    }
                }
            }
            catch (Exception ApsExc)
            {
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                tempFConfigManager.CancelUpdate();
                throw;
            }
        }
        #endregion

        #region RenameJob method
        /// <summary>
        /// Renames a job. CheckRename tests the new name first. Then, under an exclusive lock, both
        /// Name and the job's Definition are changed to the new name before EndUpdate.
        /// </summary>
        public void RenameJob([In] string ExistingJobName, [In] string NewJobName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("RENAME JOB %s TO %s", new string[] { ExistingJobName, NewJobName }));
            CheckAdministrator(Units.edbstring.FormatString("RENAME JOB %s TO %s", new string[] { ExistingJobName, NewJobName }));
            CheckNotReadOnly(Units.edbstring.FormatString("RENAME JOB %s TO %s", new string[] { ExistingJobName, NewJobName }));

            TEDBConfigManager tempConfigManager = FConfigManager;
            tempConfigManager.BeginUpdate();

            try
            {
                TEDBJob tempJob = FConfig.Jobs.FindByName(ExistingJobName, true) as TEDBJob;
                // oaBegin is written before the system-object check, CheckRename and the lock, so
                // a failure in any of them still reports oaCancel.
                RenameStatus((int)TEDBSessionObjectAction.oaBegin, tempJob);


                try
                {
                    if (!SystemUser(null))
                    {
                        tempJob.CheckSystemObject();
                    }

                    FConfig.Jobs.CheckRename(tempJob, NewJobName);

                    // Lock the job lock gate
                    FLockManager.LockObject(tempJob, TEDBLockType.ltExclusive, -1);


                    try
                    {
                        // Name and Definition.Rename change together while the lock is held, and
                        // the finally releases the lock even if either one throws.
                        tempJob.Name = NewJobName;
                        tempJob.Definition.Rename(NewJobName);
                        tempConfigManager.EndUpdate();

                        RenameStatus((int)TEDBSessionObjectAction.oaEnd, tempJob);
                    }
                    finally
                    {
                        // Unlock the appropriate lock gate
                        FLockManager.UnlockObject(tempJob, TEDBLockType.ltExclusive);
                    }
                }
                catch (Exception ApsExc)
                {
                    object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                    Borland.Delphi.Units.System.aps = aps;

                    RenameStatus((int)TEDBSessionObjectAction.oaCancel, tempJob);
                    throw;
                }
            }
            catch (Exception ApsExc)
            {
                object aps = ApsExc is RuntimeWrappedException ? (ApsExc as RuntimeWrappedException).WrappedException : ApsExc;
                Borland.Delphi.Units.System.aps = aps;

                tempConfigManager.CancelUpdate();
                throw;
            }
        }
        #endregion

        #region EnableJob method
        /// <summary>
        /// Sets a job's Enabled flag to true. Unlike the statements above, this has no read-only
        /// check and takes only a read section of FConfigManager instead of an update. A single
        /// EnableStatus call reports the change, with no begin, end or cancel steps.
        /// </summary>
        public void EnableJob([In] string JobName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("ENABLE JOB %s", new string[] { JobName }));
            CheckAdministrator(Units.edbstring.FormatString("ENABLE JOB %s", new string[] { JobName }));

            TEDBJob tempJob;
            TEDBConfigManager tempFConfigManager = this.FConfigManager;
            tempFConfigManager.BeginRead();

            try
            {
                tempJob = FConfig.Jobs.FindByName(JobName, true) as TEDBJob;

                if (!this.SystemUser(null))
                {
                    tempJob.CheckSystemObject();
                }

                tempJob.Enabled = true;

                this.EnableStatus(tempJob);
            }
            finally
            {
                // EndRead runs in finally, so the read section is closed even when the lookup or
                // the system-object check throws.
                tempFConfigManager.EndRead();
            }
        }
        #endregion

        #region EnableJobs method
        /// <summary>
        /// Enables every job in Jobs in index order under one read section. A job that fails
        /// CheckSystemObject stops the loop with its exception, and the jobs before it stay enabled
        /// and reported. An empty Jobs gives stop = -1, so the loop does nothing.
        /// </summary>
        public void EnableJobs()
        {
            CheckLoggedIn("ENABLE JOBS");
            CheckAdministrator("ENABLE JOBS");

            TEDBJob tempJob;
            TEDBConfigManager tempFConfigManager = this.FConfigManager;
            tempFConfigManager.BeginRead();

            try
            {
                for (int tempIndex = 0, stop = FConfig.Jobs.Count - 1; tempIndex <= stop; tempIndex++)
                {
                    tempJob = FConfig.Jobs[tempIndex];

                    if (!SystemUser(null))
                    {
                        tempJob.CheckSystemObject();
                    }

                    tempJob.Enabled = true;

                    this.EnableStatus(tempJob);
                }
            }
            finally
            {
                tempFConfigManager.EndRead();
            }
        }
        #endregion

        #region DisableJob method
        /// <summary>
        /// Counterpart of EnableJob: sets Enabled to false and reports the change through
        /// DisableStatus.
        /// </summary>
        public void DisableJob([In] string JobName)
        {
            CheckLoggedIn(Units.edbstring.FormatString("DISABLE JOB %s", new string[] { JobName }));
            CheckAdministrator(Units.edbstring.FormatString("DISABLE JOB %s", new string[] { JobName }));

            TEDBJob tempJob;
            TEDBConfigManager tempFConfigManager = this.FConfigManager;
            tempFConfigManager.BeginRead();

            try
            {
                tempJob = FConfig.Jobs.FindByName(JobName, true) as TEDBJob;

                if (!SystemUser(null))
                {
                    tempJob.CheckSystemObject();
                }

                tempJob.Enabled = false;

                this.DisableStatus(tempJob);
            }
            finally
            {
                tempFConfigManager.EndRead();
            }
        }
        #endregion

        #region DisableJobs method
        /// <summary>
        /// Counterpart of EnableJobs: disables each job in turn and stops at the first one refused
        /// by CheckSystemObject, leaving earlier jobs disabled.
        /// </summary>
        public void DisableJobs()
        {
            CheckLoggedIn("DISABLE JOBS");
            CheckAdministrator("DISABLE JOBS");

            TEDBJob tempJob;
            TEDBConfigManager tempFConfigManager = this.FConfigManager;
            tempFConfigManager.BeginRead();

            try
            {
                for (int tempIndex = 0, stop = FConfig.Jobs.Count - 1; tempIndex <= stop; tempIndex++)
                {
                    tempJob = FConfig.Jobs[tempIndex];

                    if (!SystemUser(null))
                    {
                        tempJob.CheckSystemObject();
                    }

                    tempJob.Enabled = false;

                    this.DisableStatus(tempJob);
                }
            }
            finally
            {
                tempFConfigManager.EndRead();
            }
        }
        #endregion

        #endregion

        #region ResetJobsTable method
        /// <summary>
        /// Finds the table named "Jobs" in the default schema of the config database's catalog and
        /// clears its TableLoaded flag. No login check, config lock or status call is made.
        /// </summary>
        public void ResetJobsTable()
        {
            TEDBLocalDatabaseManager tempDatabaseManager = FConfigDatabaseManager;
            TEDBBaseTable tempTable = tempDatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("Jobs", true) as TEDBBaseTable;

            tempTable.TableLoaded = false;
        }
        #endregion

        #region JobEnabled method
        /// <summary>
        /// Reports whether the named job is enabled, reading under a read section, with no login or
        /// administrator check. FindByName is given false here, and a null result is answered with
        /// false, so asking about a name with no job returns false instead of passing on an error.
        /// </summary>
        public bool JobEnabled([In] string JobName)
        {
            TEDBConfigManager tempFConfigManager = FConfigManager;
            tempFConfigManager.BeginRead();

            try
            {
                TEDBJob tempJob = FConfig.Jobs.FindByName(JobName, false) as TEDBJob;

                if (tempJob != null)
                {
                    // Returning from inside try still runs the finally, so EndRead is called on
                    // both paths.
                    return tempJob.Enabled;
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                tempFConfigManager.EndRead();
            }
        }
        #endregion
    }
}
