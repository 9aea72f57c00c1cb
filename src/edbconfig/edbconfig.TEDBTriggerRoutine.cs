/*
 * Represents the routine body of a trigger. It is always parsed with ParseTriggerRoutine, with
 * poNoParameters and with schema and table qualifiers allowed. The table it acts on is found by
 * walking up the parent chain. Row-column checks and column discovery go to the owning
 * TEDBTrigger, so Parent is expected to be a TEDBTrigger; otherwise the as cast gives null and the
 * call fails. The nested ft class links to the routine's class object as its parent, and its sp
 * methods build TEDBTriggerRoutine instances.
 */
namespace edbconfig {
using System;
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBTriggerRoutine : TEDBCatalogRoutine {
	protected internal override string GetTypeName() {
		string result = "trigger";
		return result;
	}
	protected internal override string DefaultTableName() {
		// The object three levels up from this routine (two above the trigger) is taken as the
		// table, and its Name is returned.
		string result = Parent.Parent.Parent.Name;
		return result;
	}
	protected internal override TEDBBaseTable DefaultTable() {
		// Returns null when that ancestor is not a TEDBBaseTable, because the as cast yields null.
		TEDBBaseTable result = Parent.Parent.Parent as global::edbconfig.TEDBBaseTable;
		return result;
	}
	/// <summary>
	/// Replaces the statement-level logic with the trigger's own check, so the TokenID 14 handling
	/// in TEDBCatalogStatement does not run here.
	/// </summary>
	protected internal override void CheckForRowColumn(global::edbexpr.TEDBExprToken Token) {
		(Parent as global::edbconfig.TEDBTrigger).CheckForRowColumn(Token);
	}
	protected internal override void ColumnFound(global::edbexpr.TEDBExprToken Token) {
		(Parent as global::edbconfig.TEDBTrigger).ColumnFound(Token);
	}
	/// <summary>
	/// Unlike TEDBCatalogRoutine, this ignores the owner's type, and it reaches the parser through
	/// Catalog rather than FCatalog.
	/// </summary>
	protected internal override global::edbexpr.TEDBExprToken Parse() {
		global::edbexpr.TEDBExprParser parser = Catalog.Config.Parser;
		parser.Initialize(this);
		global::edbexpr.TEDBExprToken result = parser.ParseTriggerRoutine(global::edbexpr.TEDBParseOptions.poNoParameters | global::edbexpr.TEDBParseOptions.poAllowSchemaQualifier | global::edbexpr.TEDBParseOptions.poAllowTableQualifier | global::edbexpr.TEDBParseOptions.poCheckEndRoutine);
		return result;
	}
	static TEDBTriggerRoutine() {
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbconfig.Units.edbconfig).TypeHandle);
	}
	public TEDBTriggerRoutine(TEDBConfigObject ParentObject) : base(ParentObject) {
	}
	public TEDBTriggerRoutine() {
	}
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class ft : global::edbconfig.TEDBCatalogRoutine.fu {
		public static global::edbconfig.TEDBTriggerRoutine.ft yf;
		public ft() {
			FInstanceTypeHandle = typeof(global::edbconfig.TEDBTriggerRoutine).TypeHandle;
			FClassParent = global::edbconfig.TEDBCatalogRoutine.fu.yg;
		}
		static ft() {
			// yf is set before the trigger routine's class constructor is forced, in the same
			// order as the parent class objects.
			yf = new global::edbconfig.TEDBTriggerRoutine.ft();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTriggerRoutine).TypeHandle);
		}
		public override object sp(TEDBConfigObject ParentObject) {
			object result = new global::edbconfig.TEDBTriggerRoutine(ParentObject);
			return result;
		}
		public override object sp() {
			object result = new global::edbconfig.TEDBTriggerRoutine();
			return result;
		}
	}
}
}
