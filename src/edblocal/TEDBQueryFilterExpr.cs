/*
 * A filter expression whose token ownership can be switched. GetOwnsTokens reports the CopyTokens
 * flag; in every other respect it behaves as TEDBFilterExpr.
 */
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.System;

using edbcommon;
using edbexpr;
using edbconfig;

namespace edblocal
{
	[TUnitName("edblocal")]
	public class TEDBQueryFilterExpr : TEDBFilterExpr
	{
		/// <summary>
		/// Defaults to false, so the expression does not claim its tokens unless CopyTokens is set.
		/// </summary>
		internal bool FCopyTokens;

		// protected:
		protected internal override bool GetOwnsTokens()
		{
			bool Result = FCopyTokens;
			return Result;
		}

		// __published:
		[Browsable(false)]
		public bool CopyTokens
		{
			get
			{
				bool Result = FCopyTokens;
				return Result;
			}
			set
			{

				FCopyTokens = value;
			}
		}

		static TEDBQueryFilterExpr()
		{
			{
				// Forces the unit's class constructor to run before this type is used.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
			}
		}

		public TEDBQueryFilterExpr(TEDBExprFilter OwnerFilter) : base(OwnerFilter)
		{
		}

		public TEDBQueryFilterExpr(TEDBConfigObject ParentObject) : base(ParentObject)
		{
		}

		public TEDBQueryFilterExpr() : base()
		{
		}

	}
}
