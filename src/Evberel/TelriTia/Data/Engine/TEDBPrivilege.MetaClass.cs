/*
 * Builds TEDBPrivilege instances through one shared TEDBPrivilegeMeta object held in Instance. The
 * static constructor creates Instance and then runs TEDBPrivilege's class constructor, which runs
 * the edbconfig one first, so both are initialized before Instance is used. The two xg overloads
 * construct a privilege with or without an owning TEDBConfig.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Runtime.InteropServices;
	
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	
	public partial class TEDBPrivilege
	{
		
		#region TEDBPrivilegeMeta (Class) Type Declaration
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBPrivilegeMeta : ei
		{
			public static TEDBPrivilegeMeta Instance;
			
			#region RTTI Initialization
			public TEDBPrivilegeMeta() : 
					base()
			{
				FInstanceTypeHandle = typeof(TEDBPrivilege).TypeHandle;
				FClassParent = ei.aay;
			}
			#endregion
			#region Static RTTI Initialization
			static TEDBPrivilegeMeta()
			{
				// Create the global static instance
				Instance = new TEDBPrivilegeMeta();
				// Force initialization the global static fields in the current type
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBPrivilege).TypeHandle);
			} 
			#endregion
			
			#region Methods
			public override object xg(TEDBConfig OwnerConfig)
			{
				object a = new TEDBPrivilege(OwnerConfig);
				return a;
			}
			public virtual object xg()
			{
				object a = new TEDBPrivilege();
				return a;
			}
			#endregion
		}
		#endregion
	}
}
