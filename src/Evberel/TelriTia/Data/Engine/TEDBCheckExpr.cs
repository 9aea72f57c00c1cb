using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBCheckExpr : TEDBCatalogExpr
	{
		protected internal override string GetTypeName()
		{
			// The owning constraint's name is put in front of the fixed text, so a parent named
			// Chk1 gives "Chk1 check constraint expression".
			string result = Parent.Name + " " + "check constraint expression";
			return result;
		}

		protected internal override string DefaultSchemaName(TEDBExprToken Token)
		{
			// Token is ignored. The schema is always the object five Parent steps up, so this
			// depends on the exact nesting depth of the catalog objects.
			string result = Parent.Parent.Parent.Parent.Parent.Name;
			return result;
		}

		protected internal override string DefaultTableName(TEDBExprToken Token)
		{
			// The table is three Parent steps up, which is the same object that DefaultTable
			// returns.
			string result = Parent.Parent.Parent.Name;
			return result;
		}

		protected internal override TEDBVirtualTable DefaultTable()
		{
			// The as-cast gives null when the object three levels up is not a TEDBVirtualTable.
			TEDBVirtualTable result = Parent.Parent.Parent as TEDBVirtualTable;
			return result;
		}

		protected internal override void ExpressionCompiled()
		{
			(Parent as TEDBConstraint).SetupCheckExpressionReferences();
		}

		protected internal override void ExpressionDecompiled()
		{
			(Parent as TEDBConstraint).ClearCheckExpressionReferences();
		}

		/// <summary>
		/// Each column the parser meets is reported to the owning constraint, not handled here.
		/// </summary>
		protected internal override void ColumnFound(TEDBExprToken Token)
		{
			(Parent as TEDBConstraint).ColumnFound(Token);
		}

		protected internal override void FunctionFound(TEDBExprToken Token)
		{
			(Parent as TEDBConstraint).FunctionFound(Token);
		}

		static TEDBCheckExpr()
		{
			// Runs the edbconfig unit's static initialisation before this class is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
		}

		public TEDBCheckExpr(TEDBConfigObject ParentObject) :
			// inherited Create(ParentObject);
			base(ParentObject)
		{
		}

		public TEDBCheckExpr()
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		new public class MetaTEDBCheckExpr : TEDBCatalogExpr.ff
		{
			new public static readonly MetaTEDBCheckExpr Instance;
			public MetaTEDBCheckExpr() :
				// inherited Create;
				base()
			{
				FInstanceTypeHandle = typeof(TEDBCheckExpr).TypeHandle;
				FClassParent = TEDBCatalogExpr.ff.abv;
			}
			public override object xg(TEDBConfigObject ParentObject)
			{
				object result = new TEDBCheckExpr(ParentObject);
				return result;
			}

			public override object xg()
			{
				object result = new TEDBCheckExpr();
				return result;
			}

			static MetaTEDBCheckExpr()
			{
				// The singleton meta instance is created first, and then the instance class's
				// static constructor is forced to run.
				Instance = new MetaTEDBCheckExpr();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCheckExpr).TypeHandle);
			}
		}

	}
}
