/*
 * Builds TEDBPrivileges lists through one shared metaclass object stored in abo. Its static
 * constructor creates abo and then runs TEDBPrivileges' class constructor. The xg overloads
 * construct a list with or without an owning TEDBConfig.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Runtime.InteropServices;
	
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	
	public partial class TEDBPrivileges
	{
		
		#region ey (Class) Type Declaration
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ey : eh
		{
			public static ey abo;
			
			#region RTTI Initialization
			public ey() : 
					base()
			{
				FInstanceTypeHandle = typeof(TEDBPrivileges).TypeHandle;
				FClassParent = eh.aax;
			}
			#endregion
			#region Static RTTI Initialization
			static ey()
			{
				// Create the global static instance
				abo = new ey();
				// Force initialization the global static fields in the current type
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBPrivileges).TypeHandle);
			} 
			#endregion
			
			#region Methods
			public override object xg(TEDBConfig OwnerConfig)
			{
				object a = new TEDBPrivileges(OwnerConfig);
				return a;
			}
			public virtual object xg()
			{
				object a = new TEDBPrivileges();
				return a;
			}
			#endregion
		}
		#endregion
	}
}
