/*
 * A collection of table managers for one local database, capped at 4096 tables. It also runs
 * transaction calls across every table manager it holds. CreateNew picks the manager type from the
 * table's ResultSet flag. StartTransaction, Commit and Rollback each walk the managers with
 * NextManager and forward the call to each one.
 */
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;

namespace Evberel.TelriTia.Data.Engine
{
	public class TEDBTableManagers : TEDBSchemaObjectManagers
	{
		#region Protected Internal Methods
		/// <summary>
		/// Reports the collection's limit of 4096 tables to the base class.
		/// </summary>
		protected internal override int GetMaximumCapacity()
		{
			const int MAXTABLES = 4096;
			int Result = MAXTABLES;
			return Result;
		}
		protected internal override TEDBSchemaObjectManager CreateNew(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObject)
		{
			TEDBSchemaObjectManager Result;
			// The schema object is treated as a TEDBBaseTable. Query result tables (ResultSet
			// true) get a TEDBQueryResultTableManager, and all other tables get a
			// TEDBTableManager.
			if ((SchemaObject as TEDBBaseTable).ResultSet)
			{
				Result = new TEDBQueryResultTableManager(OwnerDatabaseManager, SchemaObject);
			}
			else
			{
				Result = new TEDBTableManager(OwnerDatabaseManager, SchemaObject);
			}
			return Result;
		}
		#endregion
		
		#region Public methods
		
		public TEDBTableManagers(TEDBLocalDatabaseManager OwnerDatabaseManager) : base(OwnerDatabaseManager){}
		
		public void  StartTransaction()
		{
			int I = 0;
			TEDBSchemaObjectManager LManager = default(TEDBSchemaObjectManager);
			while (NextManager(ref I, ref LManager))
			{
				(LManager as TEDBTableManager).StartTransaction(true);
			}
		}
		
		/// <summary>
		/// FlushAfterCommit defaults to true and is passed unchanged to every table manager.
		/// </summary>
		public void  Commit(bool FlushAfterCommit = true)
		{
			int I = 0;
			TEDBSchemaObjectManager LManager = default(TEDBSchemaObjectManager);
			while (NextManager(ref I, ref LManager))
			{
				(LManager as TEDBTableManager).Commit(FlushAfterCommit);
			}
		}
		
		/// <summary>
		/// Rolls back each table manager in the order NextManager yields them.
		/// </summary>
		public void  Rollback()
		{
			int I = 0;
			TEDBSchemaObjectManager LManager = default(TEDBSchemaObjectManager);
			while (NextManager(ref I, ref LManager))
			{
				(LManager as TEDBTableManager).Rollback();
			}
		}
		#endregion
		
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class px : TEDBSchemaObjectManagers.nz
		{
			public static TEDBTableManagers.px amj;

			public px()
			{
				FInstanceTypeHandle = typeof(global::Evberel.TelriTia.Data.Engine.TEDBTableManagers).TypeHandle;
				FClassParent = TEDBSchemaObjectManagers.nz.akn;
			}

			static px()
			{
				amj = new TEDBTableManagers.px();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBTableManagers).TypeHandle);
			}

			public override object xg(TEDBLocalDatabaseManager OwnerDatabaseManager)
			{
				global::System.Object tReturnValue = new TEDBTableManagers(OwnerDatabaseManager);
				return tReturnValue;
			}
		}

		static TEDBTableManagers()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
	}
}
