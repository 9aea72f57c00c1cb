/*
 * Represents one role granted to a user. It stores the role by ID and the granting user by name,
 * and resolves both to objects only when asked. The getters cache the resolved objects and
 * ResetReferences drops that cache; the setters update the stored ID or name and mark the object
 * modified only on a real change. Dependency hooks keep the grantor name in step when a user is
 * renamed or deleted. Load and Save persist the ID and name after the base fields, and
 * GetCreateSQL and GetDropSQL produce GRANT and REVOKE statements.
 */
using LVDefinition = Evberel.TelriTia.Data.Engine.EDBDataType;
using RVDefinition = Evberel.TelriTia.Data.Engine.TEDBIndexType;
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
#region Evberel.TelriTia.Data.Engine.edbconfig.TEDBUserRole

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBUserRole : TEDBConfigObject
	{
		/// <summary>
		/// FRole is a cache rebuilt on demand from FRoleID, and FRoleID is the value that is saved
		/// and compared; FGrantedBy and FGrantedByName pair up the same way.
		/// </summary>
		internal TEDBRole FRole;
		internal int FRoleID;
		internal TEDBUser FGrantedBy;
		internal string FGrantedByName;
		/// <summary>
		/// Looks up the role by FRoleID only when nothing is cached; FindByID gets true as its
		/// second argument here, while FindByName below gets false.
		/// </summary>
		internal TEDBRole GetRole()
		{
			if (FRole == null)
			{
				FRole = Config.Roles.FindByID(FRoleID, true) as TEDBRole;
			}
			TEDBRole Result = FRole;
			return Result;
		}

		/// <summary>
		/// Caches Value and copies its ID, setting Modified only when the ID differs, so assigning
		/// the same role again leaves the object unmodified.
		/// </summary>
		internal void SetRole(TEDBRole Value)
		{
			FRole = Value;
			if (FRole.ID != FRoleID)
			{
				FRoleID = FRole.ID;
				Modified = true;
			}
		}

		/// <summary>
		/// Resolves the grantor by name when nothing is cached. If the lookup yields null, the
		/// configuration's system user is cached and returned instead.
		/// </summary>
		internal TEDBUser GetGrantedBy()
		{
			if (FGrantedBy == null)
			{
				FGrantedBy = Config.Users.FindByName(FGrantedByName, false) as TEDBUser;
				if (FGrantedBy == null)
					FGrantedBy = Config.SystemUser;
			}
			TEDBUser Result = FGrantedBy;
			return Result;
		}

		/// <summary>
		/// Names are compared with edbstring.SameString, so a name that SameString treats as equal
		/// leaves FGrantedByName and Modified untouched.
		/// </summary>
		internal void SetGrantedBy(TEDBUser Value)
		{
			FGrantedBy = Value;
			if (!edbstring.SameString(FGrantedBy.Name, FGrantedByName))
			{
				FGrantedByName = FGrantedBy.Name;
				Modified = true;
			}
		}

		/// <summary>
		/// A grant's name is its role's name, so reading Name resolves the role through GetRole; a
		/// name is not required for this object type.
		/// </summary>
		protected internal override string GetName() { string Result = Role.Name; return Result; }
		protected internal override string GetTypeName() { string Result = "granted role"; return Result; }
		protected internal override bool GetNameRequired() { bool Result = false; return Result; }
		/// <summary>
		/// Clearing the cached objects makes the next Role or GrantedBy read look them up again
		/// from FRoleID and FGrantedByName.
		/// </summary>
		protected internal override void ResetReferences()
		{
			base.ResetReferences();
			FRole = null;
			FGrantedBy = null;
		}

		/// <summary>
		/// When the target is the granted role (matched by ID) or the granting user (matched by
		/// name), Parent.Parent is recorded as depending on it.
		/// </summary>
		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			if (TargetObject is TEDBRole && FRoleID == TargetObject.ID || TargetObject is TEDBUser && edbstring.SameString(FGrantedByName, TargetObject.Name))
			{
				TargetObject.Dependencies.Add(Parent.Parent);
			}
		}

		/// <summary>
		/// Only the grantor name is rewritten, because the role is held by ID and a role rename
		/// does not change it.
		/// </summary>
		protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, string NewName)
		{
			if (TargetObject is TEDBUser && edbstring.SameString(FGrantedByName, TargetObject.Name))
			{
				FGrantedByName = NewName;
				Modified = true;
			}
		}

		/// <summary>
		/// Deleting the grantor moves the grant to the system user's name and clears the cached
		/// grantor, so the next GrantedBy read looks it up again.
		/// </summary>
		protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject)
		{
			if (TargetObject is TEDBUser && edbstring.SameString(FGrantedByName, TargetObject.Name))
			{
				FGrantedByName = Config.SystemUser.Name;
				FGrantedBy = null;
				Modified = true;
			}
		}

		/// <summary>
		/// Adds the storage for the grantor name to the base size.
		/// </summary>
		protected internal override int GetMemorySize()
		{
			int Result = base.GetMemorySize();
			Result += edbstring.StringSize(FGrantedByName);
			return Result;
		}
		[Browsable(false)]
		public TEDBRole Role { get { TEDBRole Result = GetRole(); return Result; } set { SetRole(value); } }
		[Browsable(false)]
		public TEDBUser GrantedBy { get { TEDBUser Result = GetGrantedBy(); return Result; } set { SetGrantedBy(value); } }
		/// <summary>
		/// Copies only the stored role ID and grantor name; the cached FRole and FGrantedBy are not
		/// copied here.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject, bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBUserRole)
			{
				FRoleID = ((TEDBUserRole)FromObject).FRoleID;
				FGrantedByName = ((TEDBUserRole)FromObject).FGrantedByName;
			}
		}

		/// <summary>
		/// Reads in the order Save writes: base fields, then the role ID, then the grantor name, so
		/// a change to one side needs the same change to the other.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FRoleID = Stream.ReadInteger();
			Stream.ReadString(ref FGrantedByName, false, 0);
		}

		public override void Save(TEDBMemoryStream Stream, bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			Stream.WriteInteger(FRoleID);
			Stream.WriteString(FGrantedByName, 0, false, 0);
		}

		/// <summary>
		/// Example: role Editors granted to a parent named Staff gives GRANT "Editors" TO "Staff";
		/// the three flags do not change the text, and the drop form below gives REVOKE "Editors"
		/// FROM "Staff".
		/// </summary>
		public override string GetCreateSQL(bool IncludeDependentObjects, bool DependentObjectsOnly, bool Restricted)
		{
			string Result = "GRANT " + edbstring.QuotedString(Name, '\"') + " TO " + edbstring.QuotedString(ParentName, '\"');
			return Result;
		}

		public override string GetDropSQL(bool IncludeDependentObjects, bool DependentObjectsOnly)
		{
			string Result = "REVOKE " + edbstring.QuotedString(Name, '\"') + " FROM " + edbstring.QuotedString(ParentName, '\"');
			return Result;
		}

		static TEDBUserRole()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		/// <summary>Creates a new instance of TEDBUserRole in memory using the specified
		/// configuration object as its default configuration
		///</summary> 
		public TEDBUserRole(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		/// <summary>Creates a new instance of TEDBUserRole in memory</summary>
		public TEDBUserRole() : base()
		{
		}

		/// <summary>
		/// Class-level description of TEDBUserRole; Instance is created once by the static
		/// constructor, and xg creates new grant objects.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBConfigObject.ei
		{
			public static TEDBUserRole.MetaClass Instance;
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBUserRole).TypeHandle;
				FClassParent = TEDBConfigObject.ei.aay;
			}

			static MetaClass()
			{
				Instance = new TEDBUserRole.MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBUserRole).TypeHandle);
			}

			public override System.Object xg(TEDBConfig OwnerConfig)
			{
				System.Object Result = new TEDBUserRole(OwnerConfig);
				return Result;
			}

			public virtual System.Object xg()
			{
				System.Object Result = new TEDBUserRole();
				return Result;
			}
		}

	}
}
#endregion Evberel.TelriTia.Data.Engine.edbconfig.TEDBUserRole
