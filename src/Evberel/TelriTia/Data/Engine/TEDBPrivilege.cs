/*
 * Models one granted privilege: a privilege number, the authorization it was granted to and the
 * user who granted it. Both parties are kept as names, and the names are what gets saved, loaded,
 * compared and renamed. The TEDBAuthorization and TEDBUser objects are looked up lazily in Config
 * and cached until ResetReferences or Load clears them. Setters mark the object Modified only when
 * a value really changes.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System.Runtime.InteropServices;
	
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	using System.ComponentModel;
	
	/// <param name="Number">
	/// Specifies the privilege number that is being granted or revoked (TEDBPrivilegeType)
	/// </param>
	/// <param name="GrantedTo">
	/// Specifies the authorization (user or role) to Which the privilege has been granted.
	/// </param>
	/// <param name="GrantedBy">
	/// Specifies the user who granted the privilege.
	/// </param>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public partial class TEDBPrivilege : TEDBConfigObject
	{
		#region Private & Protected Declarations
		
		#region Variable Declarations
		
		internal int FNumber;
		internal TEDBAuthorization FGrantedTo;
		/// <summary>
		/// The name fields are the stored form of both parties; the object fields next to them are
		/// only caches and may be null.
		/// </summary>
		internal string FGrantedToName;
		internal TEDBUser FGrantedBy;
		internal string FGrantedByName;
		#endregion
		
		#region Internal Method Handlers
		
		#region Property Getter & Setter Handlers
		
		#region SetNumber
		internal void SetNumber(int Value)
		{
			if (Value != FNumber) 
			{
				FNumber = Value;
				Modified = true;
			}
		}
		#endregion
		#region GetGrantedTo
		internal TEDBAuthorization GetGrantedTo()
		{
			if (FGrantedTo == null) 
			{
				// If the lookup yields nothing of type TEDBAuthorization, the cache stays null,
				// GrantedTo returns null, and the lookup is repeated on the next access.
				FGrantedTo = Config.Authorizations.FindByName(FGrantedToName, false) as TEDBAuthorization;
			}
			TEDBAuthorization a = FGrantedTo;
			return a;
		}
		#endregion
		#region SetGrantedTo
		internal void SetGrantedTo(TEDBAuthorization Value)
		{
			FGrantedTo = Value;
			// Value must not be null, because its Name is read at once. Modified is set only when
			// the names differ under edbstring.SameString, so assigning the same authorization
			// again leaves the object unmodified.
			if (!(edbstring.SameString(FGrantedTo.Name, FGrantedToName))) 
			{
				FGrantedToName = FGrantedTo.Name;
				Modified = true;
			}
		}
		#endregion
		#region GetGrantedBy
		internal TEDBUser GetGrantedBy()
		{
			if (FGrantedBy == null) 
			{
				FGrantedBy = Config.Users.FindByName(FGrantedByName, false) as TEDBUser;
				if (FGrantedBy == null) 
				{
					// A grantor that cannot be found falls back to Config.SystemUser, but
					// FGrantedByName keeps the old name, so the name and the cached user can
					// differ until the next reset.
					FGrantedBy = Config.SystemUser;
				}
			}
			TEDBUser a = FGrantedBy;
			return a;
		}
		#endregion
		#region SetGrantedBy
		internal void SetGrantedBy(TEDBUser Value)
		{
			FGrantedBy = Value;
			if (!(edbstring.SameString(FGrantedBy.Name, FGrantedByName))) 
			{
				FGrantedByName = FGrantedBy.Name;
				Modified = true;
			}
		}
		#endregion
		#endregion
		#endregion
		
		#region Protected Method Handlers
		
		#region GetName
		protected internal override string GetName()
		{
			string a = edbconfig.GetPrivilegeName(FNumber);
			return a;
		}
		#endregion
		
		#region GetTypeName
		protected internal override string GetTypeName()
		{
			string a = "privilege";
			return a;
		}
		#endregion
		
		#region GetNameRequired
		protected internal override bool GetNameRequired()
		{
			bool a = false;
			return a;
		}
		#endregion
		
		#region ResetReferences
		protected internal override void ResetReferences()
		{
			base.ResetReferences();
			// Dropping the caches makes the next GrantedTo or GrantedBy access look the names up
			// again in the current Config.
			FGrantedTo = null;
			FGrantedBy = null;
		}
		#endregion
		
		#region AddDependenciesToObject
		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			var LConfigObject = TargetObject;
			if (LConfigObject is TEDBAuthorization) 
			{
				if ((edbstring.SameString(FGrantedToName, LConfigObject.Name) || edbstring.SameString(FGrantedByName, LConfigObject.Name))) 
				{
					// A match on either party registers Parent.Parent, two levels up from this
					// privilege, as the dependent object rather than the privilege itself.
					LConfigObject.Dependencies.Add(Parent.Parent);
				}
			}
		}
		#endregion
		#region RenameDependenciesToObject
		protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [In] string NewName)
		{
			var LConfigObject = TargetObject;
			if (LConfigObject is TEDBAuthorization) 
			{
				// The two checks are independent, so a privilege whose grantee and grantor are the
				// same authorization has both names rewritten; the cached objects are left as they
				// are.
				if (edbstring.SameString(FGrantedToName, LConfigObject.Name)) 
				{
					FGrantedToName = NewName;
					Modified = true;
				}
				if (edbstring.SameString(FGrantedByName, LConfigObject.Name))
				{
					FGrantedByName = NewName;
					Modified = true;
				}
			}
		}
		#endregion
		#region DeleteDependenciesToObject
		protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject)
		{
			var LConfigObject = TargetObject;
			if (LConfigObject is TEDBAuthorization) 
			{
				// Only the grantor is handled here: it falls back to the system user's name and
				// the cache is cleared. Privileges granted to the deleted authorization are
				// removed as a whole by TEDBPrivilegedConfigObject.DeleteDependenciesToObject.
				if (edbstring.SameString(FGrantedByName, LConfigObject.Name)) 
				{
					FGrantedByName = Config.SystemUser.Name;
					FGrantedBy = null;
					Modified = true;
				}
			}
		}
		#endregion
		#region GetMemorySize
		protected internal override int GetMemorySize()
		{
			int a = base.GetMemorySize();
			// Adds the two name strings to the base size; the cached object references are not
			// counted.
			a += edbstring.StringSize(FGrantedToName);
			a += edbstring.StringSize(FGrantedByName);
			return a;
		}
		#endregion
		#endregion
		#endregion
		
		#region Published Declarations
		
		#region Constructors
		public TEDBPrivilege(TEDBConfig OwnerConfig) : 
				base(OwnerConfig)
		{
		}
		public TEDBPrivilege()
		{
		}
		#endregion
		
		#region Properties
		
		#region Public Properties
		[Browsable(false)]
		public int Number
		{
			get
			{
				int a = FNumber;
				return a;
			}
			set
			{
				SetNumber(value);
			}
		}
		[Browsable(false)]
		public TEDBAuthorization GrantedTo
		{
			get
			{
				TEDBAuthorization a = GetGrantedTo();
				return a;
			}
			set
			{
				SetGrantedTo(value);
			}
		}
		[Browsable(false)]
		public TEDBUser GrantedBy
		{
			get
			{
				TEDBUser a = GetGrantedBy();
				return a;
			}
			set
			{
				SetGrantedBy(value);
			}
		}
		#endregion
		#endregion
		
		#region Methods
		
		#region Public Methods
		#region Assign
		public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBPrivilege) 
			{
				// Only the number and the two names are copied, not the resolved objects.
				FNumber = (FromObject as TEDBPrivilege).FNumber;
				FGrantedToName = (FromObject as TEDBPrivilege).FGrantedToName;
				FGrantedByName = (FromObject as TEDBPrivilege).FGrantedByName;
			}
		}
		#endregion
		#region Compare
		public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] bool CompareID)
		{
			bool result = base.Compare(ObjectToCompare, CompareID);
			if (result && ObjectToCompare is TEDBPrivilege) 
			{
				// Any difference in the number or in either name, compared with
				// edbstring.SameString, makes the result false. This check is skipped when the
				// base comparison already failed or the other object is not a privilege.
				if ((FNumber != (ObjectToCompare as TEDBPrivilege).FNumber || !edbstring.SameString(FGrantedToName, (ObjectToCompare as TEDBPrivilege).FGrantedToName)) || !edbstring.SameString(FGrantedByName, (ObjectToCompare as TEDBPrivilege).FGrantedByName))
				{
					result = false;
				}
			}
			return result;
		}
		#endregion
		#region Save
		public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			// These fields are written even when CRCOnly is true, so they count toward the CRC.
			// The order must match Load: number, grantee name, grantor name.
			Stream.WriteInteger(FNumber);
			Stream.WriteString(FGrantedToName, 0, false, 0);
			Stream.WriteString(FGrantedByName, 0, false, 0);
		}
		#endregion
		#region Load
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FNumber = Stream.ReadInteger();
			Stream.ReadString(ref FGrantedToName, false, 0);
			Stream.ReadString(ref FGrantedByName, false, 0);
			// Clearing the caches makes the names just loaded take effect on the next access.
			FGrantedTo = null;
			FGrantedBy = null;
		}
		#endregion
		#endregion
		
		#endregion
		#endregion
		
		#region Initialization / Finalization
		static TEDBPrivilege()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		#endregion
	}
}
