/*
 * Parses a routine body held in the catalog, and picks the grammar from the type of the object
 * that owns it. A TEDBFunction owner gets a function-routine parse. Any other owner gets a
 * procedure-routine parse that may also return a cursor. Schema and table defaults and row-column
 * handling come from TEDBCatalogStatement unchanged. The nested fu class links to the statement's
 * class object as its parent, and its sp methods build TEDBCatalogRoutine instances.
 */
namespace edbconfig {
using System;
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBCatalogRoutine : TEDBCatalogStatement {
	protected internal override string GetTypeName() {
		string result = "routine";
		return result;
	}
	protected internal override global::edbexpr.TEDBExprToken Parse() {
		global::edbexpr.TEDBExprParser parser = FCatalog.Config.Parser;
		// The shared config parser is initialized with this object before either parse call.
		parser.Initialize(this);
		global::edbexpr.TEDBExprToken result;
		// Only the runtime type of Parent decides the grammar, and poAllowCursorReturn is passed
		// only on the procedure path.
		if (Parent is global::edbconfig.TEDBFunction) {
			result = parser.ParseFunctionRoutine(global::edbexpr.TEDBParseOptions.poCheckEndRoutine);
		} else {
			result = parser.ParseProcedureRoutine(global::edbexpr.TEDBParseOptions.poAllowCursorReturn | global::edbexpr.TEDBParseOptions.poCheckEndRoutine);
		}
		return result;
	}
	static TEDBCatalogRoutine() {
		// Forces the unit's class constructor to run before this type is used.
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbconfig.Units.edbconfig).TypeHandle);
	}
	public TEDBCatalogRoutine(TEDBConfigObject ParentObject) : base(ParentObject) {
	}
	public TEDBCatalogRoutine() {
	}
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class fu : global::edbconfig.TEDBCatalogStatement.fv {
		public static global::edbconfig.TEDBCatalogRoutine.fu yg;
		public fu() {
			FInstanceTypeHandle = typeof(global::edbconfig.TEDBCatalogRoutine).TypeHandle;
			FClassParent = global::edbconfig.TEDBCatalogStatement.fv.yh;
		}
		static fu() {
			// yg is assigned before the TEDBCatalogRoutine class constructor is forced, so a
			// subclass's class object, such as the trigger routine's, can read it as FClassParent.
			yg = new global::edbconfig.TEDBCatalogRoutine.fu();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogRoutine).TypeHandle);
		}
		public override object sp(TEDBConfigObject ParentObject) {
			object result = new global::edbconfig.TEDBCatalogRoutine(ParentObject);
			return result;
		}
		public override object sp() {
			object result = new global::edbconfig.TEDBCatalogRoutine();
			return result;
		}
	}
}
}
