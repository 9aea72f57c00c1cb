/*
 * Builds TEDBPrivilegedConfigObject instances through one shared metaclass object stored in abn.
 * The static constructor creates abn and then runs TEDBPrivilegedConfigObject's class constructor,
 * which runs edbconfig's first. The xg overloads construct an object with no arguments, with a
 * TEDBConfig, or with a TEDBConfig and an owning user.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Runtime.InteropServices;
	
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	
	public partial class TEDBPrivilegedConfigObject
	{
		
		#region ex (Class) Type Declaration
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class ex : ek
		{
			public static ex abn;
			
			#region RTTI Initialization
			public ex() : 
					base()
			{
				FInstanceTypeHandle = typeof(TEDBPrivilegedConfigObject).TypeHandle;
				FClassParent = ek.aba;
			}
			#endregion
			#region Static RTTI Initialization
			static ex()
			{
				// Create the global static instance
				abn = new ex();
				// Force initialization the global static fields in the current type
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBPrivilegedConfigObject).TypeHandle);
			} 
			#endregion
			
			#region Methods
			public override object xg(TEDBConfig OwnerConfig)
			{
				object a = new TEDBPrivilegedConfigObject(OwnerConfig);
				return a;
			}
			#region xg 035
			public virtual object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
			{
				object a = new TEDBPrivilegedConfigObject(OwnerConfig, OwnerUser);
				return a;
			}
			#endregion
			public virtual object xg()
			{
				object a = new TEDBPrivilegedConfigObject();
				return a;
			}
			#endregion
		}
		#endregion
	}
}
