/*
 * A collection of view managers for one local database, capped at 4096 views. It creates a
 * TEDBViewManager for each view schema object. The nested py class keeps one static instance and
 * builds new collections for a given database manager.
 */
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;

namespace Evberel.TelriTia.Data.Engine
{
	public class TEDBViewManagers : TEDBSchemaObjectManagers
	{
		#region Protected Internal Methods
		/// <summary>
		/// Reports the collection's limit of 4096 views to the base class.
		/// </summary>
		protected internal override int GetMaximumCapacity()
		{
			const int MAXVIEWS = 4096;
			return MAXVIEWS;
		}
		/// <summary>
		/// Every view schema object gets a TEDBViewManager that is tied to the owning database
		/// manager.
		/// </summary>
		protected internal override TEDBSchemaObjectManager CreateNew(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObject)
		{
			TEDBSchemaObjectManager Result = new TEDBViewManager(OwnerDatabaseManager, SchemaObject);
			return Result;
		}
		#endregion
		
		#region Public methods
		
		public TEDBViewManagers(TEDBLocalDatabaseManager OwnerDatabaseManager) : base(OwnerDatabaseManager){}
		#endregion
		
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class py : TEDBSchemaObjectManagers.nz
		{
			public static TEDBViewManagers.py amk;

			public py()
			{
				FInstanceTypeHandle = typeof(global::Evberel.TelriTia.Data.Engine.TEDBViewManagers).TypeHandle;
				FClassParent = TEDBSchemaObjectManagers.nz.akn;
			}

			static py()
			{
				amk = new TEDBViewManagers.py();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBViewManagers).TypeHandle);
			}

			public override object xg(TEDBLocalDatabaseManager OwnerDatabaseManager)
			{
				global::System.Object tReturnValue = new TEDBViewManagers(OwnerDatabaseManager);
				return tReturnValue;
			}
		}

		/// <summary>
		/// Forces the static constructor of edblocal to run before this class is used.
		/// </summary>
		static TEDBViewManagers()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
	}
}
