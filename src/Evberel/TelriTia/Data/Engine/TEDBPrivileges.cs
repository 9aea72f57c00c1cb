/*
 * Holds the privileges of one privileged object as a typed list built on TEDBConfigObjects. Its
 * modified state lives on the parent: reading it delegates to Parent.Modified, and any write marks
 * the parent modified. CreateObject makes TEDBPrivilege entries, and two entries count as
 * duplicates when they share a privilege number and a grantee name.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	using System.ComponentModel;
	
	/// <param name="Privilege">
	/// Returns the privilege at the specified index.
	/// </param>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public partial class TEDBPrivileges : TEDBConfigObjects
	{
		#region Private & Protected Declarations
		
		#region Internal Method Handlers
		
		#region Property Getter & Setter Handlers
		
		#region GetPrivilege
		internal TEDBPrivilege GetPrivilege(int Index)
		{
			TEDBPrivilege a = Objects[Index] as TEDBPrivilege;
			return a;
		}
		#endregion
		#endregion
		#endregion
		
		#region Protected Method Handlers
		
		#region GetTypeName
		protected internal override string GetTypeName()
		{
			string a = "privilege";
			return a;
		}
		#endregion
		
		#region GetModified
		protected internal override bool GetModified()
		{
			// Parent must be set before this is read; the TEDBPrivilegedConfigObject constructors
			// that take a config set it.
			bool a = Parent.Modified;
			return a;
		}
		#endregion
		#region SetModified
		protected internal override void SetModified(bool Value)
		{
			// Value is not passed on: any call, including one with false, sets the parent's flag
			// to true.
			Parent.Modified = true;
		}
		#endregion
		
		#region CreateObject
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject a = new TEDBPrivilege(Config);
			return a;
		}
		#endregion
		#region CheckForDuplicate
		protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
		{
			bool a = false;
			// The grantor is ignored, so privilege number 2 granted to the same role by two
			// different users counts as a duplicate.
			if ((((NewObject as TEDBPrivilege).FNumber == (ExistingObject as TEDBPrivilege).FNumber) && edbstring.SameString((NewObject as TEDBPrivilege).FGrantedToName, (ExistingObject as TEDBPrivilege).FGrantedToName))) 
			{
				a = true;
			}
			return a;
		}
		#endregion
		#endregion
		#endregion
		
		#region Published Declarations
		
		#region Constructors
		public TEDBPrivileges(TEDBConfig OwnerConfig) : 
				base(OwnerConfig)
		{
		}
		public TEDBPrivileges()
		{
		}
		#endregion
		
		#region Properties
		
		#region Public Properties
		[System.Runtime.CompilerServices.IndexerName("Privilege")]
		[Browsable(false)]
		public TEDBPrivilege this[int Index]
		{
			get
			{
				TEDBPrivilege a = GetPrivilege(Index);
				return a;
			}
		}
		#endregion
		#endregion
		#endregion
		
		#region Initialization / Finalization
		static TEDBPrivileges()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		#endregion
	}
}
