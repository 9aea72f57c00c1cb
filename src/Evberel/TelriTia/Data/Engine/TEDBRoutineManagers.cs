/*
 * A collection of routine managers for one local database, capped at 4096 routines. It builds a
 * TEDBRoutineManager for each routine schema object it is given. The nested pz class holds one
 * static instance and creates new collections for a given database manager.
 */
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;

namespace Evberel.TelriTia.Data.Engine
{
	public class TEDBRoutineManagers : TEDBSchemaObjectManagers
	{
		#region Protected Internal Methods
		/// <summary>
		/// Reports the collection's limit of 4096 routines to the base class.
		/// </summary>
		protected internal override int GetMaximumCapacity()
		{
			const int MAXROUTINES = 4096;
			int Result = MAXROUTINES;
			return Result;
		}
		/// <summary>
		/// Every routine schema object gets a plain TEDBRoutineManager that is tied to the owning
		/// database manager.
		/// </summary>
		protected internal override TEDBSchemaObjectManager CreateNew(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObject)
		{
			TEDBSchemaObjectManager Result = new TEDBRoutineManager(OwnerDatabaseManager, SchemaObject);
			return Result;
		}
		#endregion
		
		#region Public methods
		
		public TEDBRoutineManagers(TEDBLocalDatabaseManager OwnerDatabaseManager) : base(OwnerDatabaseManager){}
		#endregion
		
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class pz : TEDBSchemaObjectManagers.nz
		{
			public static TEDBRoutineManagers.pz aml;

			public pz()
			{
				FInstanceTypeHandle = typeof(global::Evberel.TelriTia.Data.Engine.TEDBRoutineManagers).TypeHandle;
				FClassParent = TEDBSchemaObjectManagers.nz.akn;
			}

			static pz()
			{
				aml = new TEDBRoutineManagers.pz();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBRoutineManagers).TypeHandle);
			}

			public override object xg(TEDBLocalDatabaseManager OwnerDatabaseManager)
			{
				global::System.Object tReturnValue = new TEDBRoutineManagers(OwnerDatabaseManager);
				return tReturnValue;
			}
		}

		/// <summary>
		/// Forces the static constructor of edblocal to run before this class is used.
		/// </summary>
		static TEDBRoutineManagers()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
	}
}
