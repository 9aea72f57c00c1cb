/*
 * Serves query result tables by deferring to a query manager. The update counter comes from the
 * query manager unless a result is being built, and a change check re-executes the query for view
 * queries or on manual refresh. A nested factory creates instances, and static constructors force
 * the needed types to initialize first.
 */
using Borland.Delphi;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.CodeDom;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBQueryResultTableManager : TEDBTableManager {
		protected internal TEDBQueryManager QueryManager {
			get { return FQueryManager; }
			set { FQueryManager = value; }
		}
		internal TEDBQueryManager FQueryManager;
		protected internal override int GetUpdateCounter() {
			int RESULT;
		// Requires FQueryManager to be set; while it is building the result, the base table
		// counter is used instead.
		if ( (!FQueryManager.CreatingResult) ) 
			{
			RESULT = FQueryManager.GetUpdateCounter();
		}
		else
		{
			RESULT = base.GetUpdateCounter();
		}
			return RESULT;
		}
		public override bool CheckForChanges(bool ManualRefresh = false) {
			bool RESULT = false;

		// Re-executes only for view queries or a manual refresh, never while a result is being
		// created; otherwise false is returned.
		if ( (FQueryManager != null) && (!FQueryManager.CreatingResult) && ( ( FQueryManager is TEDBViewQueryManager ) | ManualRefresh ) ) 
			{
			TEDBLocalCursor I_Nil = null;
			// RESULT is passed by reference, so whatever Execute writes to it is returned.
			FQueryManager.Execute(false, "", false, false, ref I_Nil, ref RESULT, false);
		}

			return RESULT;
		}
		
#region TelriTia Class Factories
[ComVisible(false)]
[CLSCompliant(false)]
public class pn : TEDBTableManager.nk {
static public pn alz;
public pn() {
FInstanceTypeHandle = typeof(TEDBQueryResultTableManager).TypeHandle;
FClassParent = TEDBTableManager.nk.ajy;
}
/// <summary>
/// Creates the shared factory instance alz and forces the manager class's static constructor to
/// run.
/// </summary>
static pn() {
alz = new pn();
RuntimeHelpers.RunClassConstructor(typeof(TEDBQueryResultTableManager).TypeHandle);
}
public override object xg(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObjectToManage) {
object RESULT = new TEDBQueryResultTableManager(OwnerDatabaseManager, SchemaObjectToManage);
return RESULT;
}
}
#endregion TelriTia Class Factories

#region TelriTia Class Initialization
static TEDBQueryResultTableManager() {
	// Makes sure the edblocal unit type is initialized before this class is used.
	RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
}
#endregion TelriTia Class Initialization
public TEDBQueryResultTableManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObjectToManage) : base(OwnerDatabaseManager, SchemaObjectToManage) {
}
}
}
