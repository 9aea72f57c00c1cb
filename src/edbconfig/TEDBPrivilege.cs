/*
 * Stores a single privilege: its number, the authorization it is granted to and the user who
 * granted it. Save, Load, Assign and Compare work only on the number and the two names. The
 * GrantedTo and GrantedBy objects are found by name in the owning Config on first read and then
 * cached. The setters cache the new object and copy its name, setting Modified only when the name
 * really changes. ResetReferences and Load clear the caches, so the next read looks the objects up
 * again. The display name comes from the number, and no name is required.
 */
namespace edbconfig
{
	using Borland.Delphi.System;
	using Borland.Delphi;
	
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBPrivilege:TEDBConfigObject
	{
		internal int FNumber;
		/// <summary>
		/// Cached object for FGrantedToName; it stays null until GetGrantedTo finds a match.
		/// </summary>
		internal TEDBAuthorization FGrantedTo;
		internal string FGrantedToName;
		internal TEDBUser FGrantedBy;
		internal string FGrantedByName;
		
		internal void  SetNumber(int Value)
		{
			// Modified is raised only on a real change, so assigning the current number leaves the
			// flag as it is.
			if (Value != FNumber)
			{
				FNumber = Value;
				Modified = true;
			}
		}
		
		internal TEDBAuthorization GetGrantedTo()
		{
			if (FGrantedTo == null)
			{
				// If no authorization has this name, the cache stays null and the lookup is
				// repeated on the next read.
				FGrantedTo = Config.Authorizations.FindByName(FGrantedToName, false) as TEDBAuthorization;
			}
			TEDBAuthorization result = FGrantedTo;
			return result;
		}
		
		internal void  SetGrantedTo(TEDBAuthorization Value)
		{
			FGrantedTo = Value;
			// Value must not be null, since its Name is read. If the name matches, only the cached
			// object changes and Modified stays unchanged.
			if (!edbstring.Units.edbstring.SameString(FGrantedTo.Name, FGrantedToName))
			{
				FGrantedToName = FGrantedTo.Name;
				Modified = true;
			}
		}
		
		internal TEDBUser GetGrantedBy()
		{
			if (FGrantedBy == null)
			{
				FGrantedBy = Config.Users.FindByName(FGrantedByName, false) as TEDBUser;
				if (FGrantedBy == null)
					FGrantedBy = Config.SystemUser;
			}
			TEDBUser result = FGrantedBy;
			return result;
		}
		
		internal void  SetGrantedBy(TEDBUser Value)
		{
			FGrantedBy = Value;
			if (!edbstring.Units.edbstring.SameString(FGrantedBy.Name, FGrantedByName))
			{
				FGrantedByName = FGrantedBy.Name;
				Modified = true;
			}
		}
		
		[Browsable(false)]
		public int Number
		{
			get
			{
				int result = FNumber;
				return result;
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
				TEDBAuthorization result = GetGrantedTo();
				return result;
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
				TEDBUser result = GetGrantedBy();
				return result;
			}
			
			set
			{
				SetGrantedBy(value);
			}
			
		}
		protected internal override string GetName()
		{
			// The privilege's name comes from FNumber, so GetNameRequired below can answer false.
			string result = edbconfig.Units.edbconfig.GetPrivilegeName(FNumber);
			return result;
		}
		
		protected internal override string GetTypeName()
		{
			string result = "privilege";
			return result;
		}
		
		protected internal override bool GetNameRequired()
		{
			bool result = false;
			return result;
		}
		
		protected internal override void  ResetReferences()
		{
			FGrantedTo = null;
			FGrantedBy = null;
		}
		
		public override void  Assign(TEDBConfigObject FromObject)
		{
			base.Assign(FromObject);
			if (FromObject is TEDBPrivilege)
			{
				// Only the names are copied, not the cached objects, so the copy resolves its
				// references against its own Config.
				FNumber = (FromObject as TEDBPrivilege).FNumber;
				FGrantedToName = (FromObject as TEDBPrivilege).FGrantedToName;
				FGrantedByName = (FromObject as TEDBPrivilege).FGrantedByName;
			}
		}
		
		public override bool Compare(TEDBConfigObject ObjectToCompare)
		{
			bool result = false;
			if (ObjectToCompare is TEDBPrivilege)
			{
				result = true;
				// Privileges are equal only when the numbers match and both names match under
				// SameString. Any other object type compares as unequal.
				if (FNumber != (ObjectToCompare as TEDBPrivilege).FNumber || !edbstring.Units.edbstring.SameString(FGrantedToName, (ObjectToCompare as TEDBPrivilege).FGrantedToName) || !edbstring.Units.edbstring.SameString(FGrantedByName, (ObjectToCompare as TEDBPrivilege).FGrantedByName))
					result = false;
			}
			return result;
		}
		
		public override void  Save(edbcommon.TEDBMemoryStream Stream)
		{
			base.Save(Stream);
			// Load reads these fields back in the same order: the integer first, then the grantee
			// name, then the grantor name.
			Stream.WriteInteger(FNumber);
			Stream.WriteString(FGrantedToName, 0, false);
			Stream.WriteString(FGrantedByName, 0, false);
		}
		
		public override void  Load(edbcommon.TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FNumber = Stream.ReadInteger();
			Stream.ReadString(ref FGrantedToName, false);
			Stream.ReadString(ref FGrantedByName, false);
			// The names may have changed, so the cached objects are cleared and re-resolved on the
			// next read.
			FGrantedTo = null;
			FGrantedBy = null;
		}
		
		static TEDBPrivilege()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class em:TEDBConfigObject.dw
		{
			/// <summary>
			/// One shared em instance, created when em is first initialized.
			/// </summary>
			public static em wy = new em();
			
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = new TEDBPrivilege(OwnerConfig);
				return result;
			}
			
			public virtual object sp()
			{
				object result = new TEDBPrivilege();
				return result;
			}
			public em()
			{
				// Records TEDBPrivilege as the type this descriptor stands for. Its sp overloads
				// create instances with or without an owning Config.
				FInstanceTypeHandle = typeof(TEDBPrivilege).TypeHandle;
				FClassParent = TEDBConfigObject.dw.wi;
			}
			static em()
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBPrivilege).TypeHandle);
			}
		}
		
		public TEDBPrivilege(TEDBConfig OwnerConfig):base(OwnerConfig)
		{
		}
		public TEDBPrivilege()
		{
		}
	}
}
