/*
 * Gives configuration objects an owner and a list of privileges, and answers access checks for
 * each user from them. The owner is stored by name, or by numeric ID in configurations below
 * version 2, and is resolved lazily into a TEDBUser, falling back to the system user. Grants and
 * revokes go through FindPrivilege, which matches on privilege number and grantee name, and each
 * change to the list clears the cached effective privileges. SetEffectivePrivileges rebuilds that
 * cache for one user at a time, and ObjectVisible and CheckPrivilege read from it.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Runtime.InteropServices;
	
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	using System.ComponentModel;
	
	/// <param name="DynamicCreation">
	/// Specifies whether the objects should only be created in system memory when it is actually used.
	/// </param>
	/// <param name="Owner">
	/// Specifies the user who owns this object.
	/// </param>
	/// <param name="Privileges">
	/// Contains all the privileges of this object.
	/// </param>
	/// <param name="EffectivePrivileges">
	/// Contains the effective privileges for the EffectiveUser.
	/// </param>
	/// <param name="ManagerHandle">
	/// Manager Handle that owns this object.
	/// </param>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public partial class TEDBPrivilegedConfigObject : TEDBLockableConfigObject
	{
		#region Private & Protected Declarations
		
		#region Variable Declarations
		
		/// <summary>
		/// When true, CheckDynamicCreation calls DynamicallyCreate, and the base DynamicallyCreate
		/// then sets FDynamicallyCreated so later checks skip it.
		/// </summary>
		internal bool FDynamicCreation;
		internal bool FDynamicallyCreated;
		internal TEDBUser FOwner;
		internal int FOwnerID;
		internal string FOwnerName;
		internal TEDBPrivileges FPrivileges;
		/// <summary>
		/// FEffectiveUserID, FEffectivePrivilegesSet and FEffectivePrivileges together cache the
		/// privilege mask of one user; ClearEffectivePrivileges empties the cache and
		/// SetEffectivePrivileges refills it.
		/// </summary>
		internal int FEffectiveUserID;
		internal bool FEffectivePrivilegesSet;
		internal int FEffectivePrivileges;
		internal TEDBObjectStates FObjectState;
		internal int FManagerHandle;
		#endregion
		
		#region Internal Method Handlers
		
		#region Property Getter & Setter Handlers
		
		#region GetOwner
		internal TEDBUser GetOwner()
		{
			if (FOwner == null)
			{
				// In the first branch the stored owner name is looked up, and if no such user
				// exists both the name and the cache fall back to the system user. Otherwise the
				// owner is found by FOwnerID, the form read from configurations below version 2,
				// and its name is copied so later saves can write it.
				if (Borland.Delphi.Units.System.asp(FOwnerName, "") != 0) 
				{
					FOwner = Config.Users.FindByName(FOwnerName, false) as TEDBUser;
					if (FOwner == null) 
					{
						FOwnerName = Config.SystemUser.Name;
						FOwner = Config.SystemUser;
					}
				}
				else 
				{
					FOwner = Config.Users.FindByID(FOwnerID, true) as TEDBUser;
					FOwnerName = FOwner.Name;
				}
			}
			TEDBUser a = FOwner;
			return a;
		}
		#endregion
		
		#region SetOwner
		internal void SetOwner(TEDBUser Value)
		{
			FOwner = Value;
			// Value must not be null, because its Name is read. Modified is set only when the name
			// changes.
			if (!(edbstring.SameString(FOwner.Name, FOwnerName))) 
			{
				FOwnerName = FOwner.Name;
				Modified = true;
			}
		}
		#endregion
		#region SetEffectivePrivileges
		internal void SetEffectivePrivileges(TEDBUser EffectiveUser)
		{
			// The mask is rebuilt only when nothing is cached or the cached mask belongs to
			// another user ID; asking again for the same user reuses it.
			if (!FEffectivePrivilegesSet || FEffectiveUserID != EffectiveUser.ID) 
			{
				FEffectivePrivilegesSet = true;
				FEffectiveUserID = EffectiveUser.ID;
				FEffectivePrivileges = 0;
				{
					int i = 0;
					int Index1 = FPrivileges.Count - 1;
					int i_ = i;
					// The guard skips the do-while on an empty list (Count 0 gives Index1 -1).
					// With Count 3, Index1 becomes 3 and i takes 0, 1 and 2.
					if (Index1 >= i_) 
					{
						Index1++;
						do 
						{
							TEDBPrivilege LPrivilege = FPrivileges[i];
							if (LPrivilege.GrantedTo != null) 
							{
								// A grant to a user counts when its ID equals the effective user's
								// ID; a grant to a role counts when the effective user has been
								// granted that role. Privileges whose grantee cannot be resolved
								// were skipped just above.
								if ((LPrivilege.GrantedTo is TEDBUser && EffectiveUser.ID == LPrivilege.GrantedTo.ID) || (LPrivilege.GrantedTo is TEDBRole && EffectiveUser.HasBeenGrantedRole(LPrivilege.GrantedTo as TEDBRole))) 
								{
									edbconfig.SetPrivilege(ref FEffectivePrivileges, LPrivilege.Number);
								}
							}
							i++;
						}
						while (i != Index1);
					}
				}
			}
		}
		#endregion
		#endregion
		
		#region ClearEffectivePrivileges
		internal void ClearEffectivePrivileges()
		{
			FEffectiveUserID = 0;
			FEffectivePrivilegesSet = false;
			FEffectivePrivileges = 0;
		}
		#endregion
		#region FindPrivilege
		internal bool FindPrivilege(TEDBAuthorization WasGrantedTo, int PrivilegeToRevoke, ref int IndexPos)
		{
			bool result = false;
			// IndexPos stays -1 when nothing matches, including on an empty list; on a match the
			// loop stops at the first hit.
			IndexPos = -1;
			{
				int i = 0;
				int Index1 = FPrivileges.Count - 1;
				int i_ = i;
				if (Index1 >= i_) 
				{
					Index1++;
					do 
					{
						TEDBPrivilege LPrivilege = FPrivileges[i];
						// The grantee is matched through the stored FGrantedToName, so the result
						// does not depend on the cached GrantedTo object; the grantor plays no
						// part.
						if ((LPrivilege.Number == PrivilegeToRevoke && edbstring.SameString(LPrivilege.FGrantedToName, WasGrantedTo.Name))) 
						{
							result = true;
							IndexPos = i;
							break;
						}
						i++;
					}
					while (i != Index1);
				}
			}
			return result;
		}
		#endregion
		#endregion
		
		#region Protected Method Handlers
		
		#region DynamicallyCreate
		protected internal virtual void DynamicallyCreate()
		{
			FDynamicallyCreated = true;
		}
		#endregion
		
		#region GetUseAttributes
		protected internal override bool GetUseAttributes()
		{
			bool a = true;
			return a;
		}
		#endregion
		#region SetSystemObject
		protected internal override void SetSystemObject(bool Value)
		{
			base.SetSystemObject(Value);
			// The privilege list is given the same flag as its owner; SetTemporary and
			// SetTemporaryForSession do the same.
			FPrivileges.SetSystemObject(Value);
		}
		#endregion
		#region SetTemporary
		protected internal override void SetTemporary(bool Value)
		{
			base.SetTemporary(Value);
			FPrivileges.SetTemporary(Value);
		}
		#endregion
		#region SetTemporaryForSession
		protected internal override void SetTemporaryForSession(bool Value)
		{
			base.SetTemporaryForSession(Value);
			FPrivileges.SetTemporaryForSession(Value);
		}
		#endregion
		
		#region GetTypeName
		protected internal override string GetTypeName()
		{
			string a = "privileged object";
			return a;
		}
		#endregion
		
		#region ResetReferences
		protected internal override void ResetReferences()
		{
			base.ResetReferences();
			// The cached mask and the owner are cleared together, so both are rebuilt from names
			// on next use.
			ClearEffectivePrivileges();
			FOwner = null;
		}
		#endregion
		
		#region AddDependenciesToObject
		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			var LConfigObject = TargetObject;
			if (LConfigObject is TEDBAuthorization) 
			{
				if (edbstring.SameString(FOwnerName, LConfigObject.Name)) 
				{
					// The owner match registers this object; the privilege list then adds the
					// dependencies of its own entries.
					LConfigObject.Dependencies.Add(this);
				}
				FPrivileges.AddDependenciesToObject(LConfigObject);
			}
		}
		#endregion
		#region RenameDependenciesToObject
		protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [In] string NewName)
		{
			var LConfigObject = TargetObject;
			if (LConfigObject is TEDBAuthorization) 
			{
				if (edbstring.SameString(FOwnerName, LConfigObject.Name)) 
				{
					FOwnerName = NewName;
					Modified = true;
				}
				FPrivileges.RenameDependenciesToObject(LConfigObject, NewName);
			}
		}
		#endregion
		#region DeleteDependenciesToObject
		protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject)
		{
			var LConfigObject = TargetObject;
			if (LConfigObject is TEDBAuthorization) 
			{
				if (edbstring.SameString(FOwnerName, LConfigObject.Name)) 
				{
					FOwnerName = Config.SystemUser.Name;
					FOwner = null;
					Modified = true;
				}
				{
					// The loop walks backwards, so FPrivileges.Delete(i) only shifts entries
					// already visited; with Count 3 the indices are 2, 1 and 0. A privilege
					// granted to the deleted authorization is freed and removed, and any other
					// privilege has its grantor handled.
					int i = FPrivileges.Count - 1;
					if (i >= 0) 
					{
						do 
						{
							TEDBPrivilege LPrivilege = FPrivileges[i];
							if (edbstring.SameString(LPrivilege.FGrantedToName, LConfigObject.Name)) 
							{
								object LObject = LPrivilege;
								edbcommon.FreeAndNil(ref LObject);
								LPrivilege = LObject as TEDBPrivilege;
								FPrivileges.Delete(i);
							}
							else 
							{
								LPrivilege.DeleteDependenciesToObject(LConfigObject);
							}
							i--;
						}
						while (i != -1);
					}
				}
				// Grants may have been removed, so the cached mask is dropped.
				ClearEffectivePrivileges();
			}
		}
		#endregion
		
		#region GetMemorySize
		protected internal override int GetMemorySize()
		{
			int a = base.GetMemorySize();
			a += edbstring.StringSize(FOwnerName);
			a += FPrivileges.MemorySize;
			return a;
		}
		#endregion
		#region GetMemoryCount
		protected internal override int GetMemoryCount()
		{
			int a = base.GetMemoryCount();
			a += FPrivileges.MemoryCount;
			return a;
		}
		#endregion
		#endregion
		#endregion
		
		#region Published Declarations
		
		#region Constructors
		#region Create 035
		public TEDBPrivilegedConfigObject(TEDBConfig OwnerConfig) : 
				base(OwnerConfig)
		{
			FOwner = null;
			// The object starts owned by the system user, by name; FOwner stays null until
			// GetOwner resolves it.
			FOwnerName = OwnerConfig.SystemUser.Name;
			FPrivileges = new TEDBPrivileges(OwnerConfig);
			FPrivileges.Parent = this;
		}
		#endregion
		#region Create 036
		public TEDBPrivilegedConfigObject(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
				base(OwnerConfig)
		{
			FOwner = OwnerUser;
			if (FOwner != null) 
			{
				FOwnerName = OwnerUser.Name;
			}
			// A null OwnerUser copies nothing, which leaves this asp check to decide whether the
			// system user's name is used.
			if (Borland.Delphi.Units.System.asp(FOwnerName, "") == 0) 
			{
				FOwnerName = OwnerConfig.SystemUser.Name;
			}
			FPrivileges = new TEDBPrivileges(OwnerConfig);
			FPrivileges.Parent = this;
		}
		#endregion
		#region Create
		public TEDBPrivilegedConfigObject()
		{
		}
		#endregion
		#endregion
		#region Destructor
		public override void Dispose()
		{
			// Disposed_ keeps a second call from running again; the privilege list is freed before
			// base.Dispose.
			if (!Disposed_) 
			{
				object LObject = FPrivileges;
				edbcommon.FreeAndNil(ref LObject);
				FPrivileges = LObject as TEDBPrivileges;
				base.Dispose();
				Disposed_ = true;
			}
		}
		#endregion
		
		#region Properties
		
		#region Public Properties
		[Browsable(false)]
		public bool DynamicCreation
		{
			get
			{
				bool a = FDynamicCreation;
				return a;
			}
			set
			{
				FDynamicCreation = value;
			}
		}
		[Browsable(false)]
		public TEDBUser Owner
		{
			get
			{
				TEDBUser a = GetOwner();
				return a;
			}
			set
			{
				SetOwner(value);
			}
		}
		[Browsable(false)]
		public TEDBPrivileges Privileges
		{
			get
			{
				TEDBPrivileges a = FPrivileges;
				return a;
			}
		}
		[Browsable(false)]
		public int EffectivePrivileges
		{
			get
			{
				int a = FEffectivePrivileges;
				return a;
			}
		}
		[Browsable(false)]
		public TEDBObjectStates ObjectState
		{
			get
			{
				TEDBObjectStates a = FObjectState;
				return a;
			}
		}
		[Browsable(false)]
		public int ManagerHandle
		{
			get
			{
				int a = FManagerHandle;
				return a;
			}
			set
			{
				FManagerHandle = value;
			}
		}
		#endregion
		#endregion
		
		#region Methods
		
		#region Public Methods
		
		#region CheckDynamicCreation
		public void CheckDynamicCreation()
		{
			if (FDynamicCreation && !FDynamicallyCreated)
			{
				DynamicallyCreate();
			}
		}
		#endregion
		#region Reset
		public override void Reset()
		{
			base.Reset();
			FPrivileges.Reset();
		}
		#endregion
		#region Assign
		public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBPrivilegedConfigObject) 
			{
				FOwnerName = (FromObject as TEDBPrivilegedConfigObject).FOwnerName;
				FPrivileges.Assign((FromObject as TEDBPrivilegedConfigObject).FPrivileges, CopyReferences);
			}
		}
		#endregion
		#region Compare
		public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] bool CompareID)
		{
			bool a = base.Compare(ObjectToCompare, CompareID);
			return a;
		}
		#endregion
		#region Save
		public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			// With CRCOnly, only the base data is written, so the owner and the privileges take no
			// part in the CRC.
			if (!CRCOnly) 
			{
				// Version 2 and later store the owner by name, filled from Owner first if needed;
				// older versions store FOwnerID. Load makes the same choice, so both methods must
				// test ConfigVersion the same way.
				if (ConfigVersion >= 2) 
				{
					if (Borland.Delphi.Units.System.asp(FOwnerName, "") == 0) 
					{
						FOwnerName = Owner.Name;
					}
					Stream.WriteString(FOwnerName, 0, false, 0);
				}
				else 
				{
					Stream.WriteInteger(FOwnerID);
				}
				FPrivileges.Save(Stream, CRCOnly);
			}
		}
		#endregion
		#region Load
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			if (ConfigVersion >= 2)
			{
				Stream.ReadString(ref FOwnerName, false, 0);
			}
			else 
			{
				FOwnerID = Stream.ReadInteger();
				if (Borland.Delphi.Units.System.asp(FOwnerName, "") == 0) 
				{
					FOwnerName = Owner.Name;
				}
			}
			FPrivileges.Load(Stream);
		}
		#endregion
		#region Validate
		public override void Validate()
		{
			base.Validate();
			FPrivileges.Validate();
		}
		#endregion
		#region RemoveOwner
		public void RemoveOwner(TEDBUser OwnerToRemove)
		{
			// The name match uses edbstring.SameString; both the name and the cached object switch
			// to the system user.
			if (edbstring.SameString(OwnerToRemove.Name, FOwnerName))
			{
				FOwnerName = Config.SystemUser.Name;
				FOwner = Config.SystemUser;
			}
		}
		#endregion
		#region UpdateOwner
		public void UpdateOwner(TEDBUser OwnerToUpdate, [In] string NewName)
		{
			if (edbstring.SameString(OwnerToUpdate.Name, FOwnerName))
			{
				FOwnerName = NewName;
				// ResetReferences drops the cached owner and the effective mask, so they are
				// rebuilt under the new name.
				ResetReferences();
			}
		}
		#endregion
		
		#region GrantDefaultPrivileges
		public void GrantDefaultPrivileges()
		{
			// Non-system objects give all privileges to the system user, the admin role and the
			// owner, and the first call is skipped when the owner is the system user, since the
			// third call covers it. System objects give all privileges to the system user and
			// restricted ones to the admin role. Every object gives the public role restricted
			// privileges.
			if (!SystemObject) 
			{
				{
					bool a_ = object.Equals(Owner, Config.SystemUser);
					if (!a_) 
					{
						GrantAllPrivileges(Config.SystemUser, Config.SystemUser);
					}
				}
				GrantAllPrivileges(Config.SystemUser, Config.AdminRole);
				GrantAllPrivileges(Config.SystemUser, Owner);
			}
			else
			{
				GrantAllPrivileges(Config.SystemUser, Config.SystemUser);
				GrantRestrictedPrivileges(Config.SystemUser, Config.AdminRole);
			}
			GrantRestrictedPrivileges(Config.SystemUser, Config.PublicRole);
		}
		#endregion
		#region GrantOwnerPrivileges
		public void GrantOwnerPrivileges()
		{
			GrantAllPrivileges(Config.SystemUser, Owner);
		}
		#endregion
		#region GrantPrivilege
		public void GrantPrivilege(TEDBUser EffectiveUser, TEDBAuthorization GrantTo, int PrivilegeToGrant)
		{
			int LPosition = 0;
			// Granting a privilege the grantee already holds does nothing, so the Grant methods
			// can be called repeatedly.
			if (!(FindPrivilege(GrantTo, PrivilegeToGrant, ref LPosition))) 
			{
				TEDBPrivilege LPrivilege = new TEDBPrivilege(Config);
				LPrivilege.Number = PrivilegeToGrant;
				LPrivilege.GrantedTo = GrantTo;
				LPrivilege.GrantedBy = EffectiveUser;
				try
				{
					FPrivileges.Add(LPrivilege);
					ClearEffectivePrivileges();
				}
				catch (Exception e)
				{
					// A thrown object that is not an Exception arrives wrapped in
					// RuntimeWrappedException; the inner object is stored in aps, the new
					// privilege is freed, and the original exception is rethrown.
					object E = e is System.Runtime.CompilerServices.RuntimeWrappedException ? (e as System.Runtime.CompilerServices.RuntimeWrappedException).WrappedException : e;
					Borland.Delphi.Units.System.aps = E;
					object LObject = LPrivilege;
					edbcommon.FreeAndNil(ref LObject);
					LPrivilege = LObject as TEDBPrivilege;
					throw;
				}
			}
		}
		#endregion
		#region GrantAllPrivileges
		public virtual void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
		{
			// Grants privilege numbers 0 through 10, eleven in all; GrantRestrictedPrivileges
			// grants only 0 through 3.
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
		#endregion
		#region GrantRestrictedPrivileges
		public virtual void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
		{
			GrantPrivilege(EffectiveUser, GrantTo, 0);
			GrantPrivilege(EffectiveUser, GrantTo, 1);
			GrantPrivilege(EffectiveUser, GrantTo, 2);
			GrantPrivilege(EffectiveUser, GrantTo, 3);
		}
		#endregion
		#region RevokePrivilege
		public void RevokePrivilege(TEDBAuthorization WasGrantedTo, int PrivilegeToRevoke)
		{
			int LPosition = 0;
			// Revoking a privilege that was never granted does nothing; otherwise the entry is
			// freed, removed from the list, and the cached mask cleared.
			if (FindPrivilege(WasGrantedTo, PrivilegeToRevoke, ref LPosition)) 
			{
				TEDBPrivilege LPrivilege = FPrivileges[LPosition];
				object LObject = LPrivilege;
				edbcommon.FreeAndNil(ref LObject);
				LPrivilege = LObject as TEDBPrivilege;
				FPrivileges.Delete(LPosition);
				ClearEffectivePrivileges();
			}
		}
		#endregion
		#region RevokeAllPrivileges
		public void RevokeAllPrivileges(TEDBAuthorization WasGrantedTo)
		{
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
		#endregion
		
		#region ObjectVisible
		public bool ObjectVisible(TEDBUser EffectiveUser)
		{
			// Unlike CheckPrivilege, this first triggers dynamic creation if it is pending.
			CheckDynamicCreation();
			bool result = false;
			SetEffectivePrivileges(EffectiveUser);
			// The object is visible when privilege 0 or privilege 10 is set in the effective mask.
			if (
			    edbconfig.PrivilegeSet(FEffectivePrivileges, 0) || 
			    edbconfig.PrivilegeSet(FEffectivePrivileges, 10))
			{
				result = true;
			}
			return result;
		}
		#endregion
		#region CheckPrivilege
		public bool CheckPrivilege(TEDBUser EffectiveUser, int PrivilegeToCheck)
		{
			SetEffectivePrivileges(EffectiveUser);
			// The result comes from the mask cached for EffectiveUser, which is recomputed only if
			// the user differs or a grant or revoke cleared it.
			bool result = edbconfig.PrivilegeSet(FEffectivePrivileges, PrivilegeToCheck);
			return result;
		}
		#endregion
		#region StartTransaction
		public virtual void StartTransaction()
		{
			// Each Start and End pair sets or clears its own bit, so the states are independent
			// and an End call leaves the other bits untouched.
			FObjectState |= TEDBObjectStates.osInTransaction;
		}
		#endregion
		#region EndTransaction
		public virtual void EndTransaction()
		{
			FObjectState &= ~TEDBObjectStates.osInTransaction;
		}
		#endregion
		#region StartBatchUpdate
		public virtual void StartBatchUpdate()
		{
			FObjectState |= TEDBObjectStates.osInBatchUpdate;
		}
		#endregion
		#region EndBatchUpdate
		public virtual void EndBatchUpdate()
		{
			FObjectState &= ~TEDBObjectStates.osInBatchUpdate;
		}
		#endregion
		#region StartRepair
		public virtual void StartRepair()
		{
			FObjectState |= TEDBObjectStates.osInRepair;
		}
		#endregion
		#region EndRepair
		public virtual void EndRepair()
		{
			FObjectState &= ~TEDBObjectStates.osInRepair;
		}
		#endregion
		#region StartUpdatingCheckSum
		public virtual void StartUpdatingCheckSum()
		{
			FObjectState |= TEDBObjectStates.osUpdatingCheckSum;
		}
		#endregion
		#region EndUpdatingCheckSum
		public virtual void EndUpdatingCheckSum()
		{
			FObjectState &= ~TEDBObjectStates.osUpdatingCheckSum;
		}
		#endregion
		#endregion
		
		#endregion
		#endregion
		
		#region Initialization / Finalization
		static TEDBPrivilegedConfigObject()
		{
			// Runs the edbconfig class constructor before this type is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		#endregion
	}
}
