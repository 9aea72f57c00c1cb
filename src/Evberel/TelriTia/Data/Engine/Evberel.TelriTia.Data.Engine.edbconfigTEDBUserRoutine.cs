using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBUserRoutine : TEDBCatalogRoutine
	{
		static TEDBUserRoutine()
		{
			RuntimeHelpers.RunClassConstructor(typeof (Units.edbconfig).TypeHandle);
		}

		/// <summary>
		/// All four overrides need Parent to be a TEDBRoutine; otherwise the as cast yields null
		/// and the call throws NullReferenceException.
		/// </summary>
		protected internal override void ExpressionCompiled()
		{
			(Parent as TEDBRoutine).SetupExpressionReferences();
		}

		protected internal override void ExpressionDecompiled()
		{
			(Parent as TEDBRoutine).ClearExpressionReferences();
		}

		protected internal override void FunctionFound(TEDBExprToken Token)
		{
			(Parent as TEDBRoutine).FunctionFound(Token);
		}

		protected internal override void ProcedureFound(TEDBExprToken Token)
		{
			(Parent as TEDBRoutine).ProcedureFound(Token);
		}

		public TEDBUserRoutine(TEDBConfigObject ParentObject) : base(ParentObject)
		{
		}

		public TEDBUserRoutine()
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class gk : TEDBCatalogRoutine.gg
		{
			public static TEDBUserRoutine.gk ada;

			static gk()
			{
				ada = new TEDBUserRoutine.gk();
				RuntimeHelpers.RunClassConstructor(typeof (TEDBUserRoutine).TypeHandle);
			}

			public gk()
			{
				FInstanceTypeHandle = typeof (TEDBUserRoutine).TypeHandle;
				FClassParent = TEDBCatalogRoutine.gg.acw;
			}

			public override object xg(TEDBConfigObject ParentObject)
			{
				var result = new TEDBUserRoutine(ParentObject);
				return result;
			}

			public override object xg()
			{
				var result = new TEDBUserRoutine();
				return result;
			}
		}
	}
}
