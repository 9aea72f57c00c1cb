/*
 * Describes a bookmark column as an index column whose source column is found once and then
 * cached. On first use, GetSourceColumn looks the column up by SourceColumnID in the Columns of
 * the parent TEDBBookmarkColumns and keeps the result. Assign fills that cache directly from
 * another index column, so a copy needs no lookup. The nested metaclass builds instances through
 * its sp overloads.
 */
using Borland.Delphi;
using Borland.Delphi.System;
using edbcommon;
using edbconfig;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace edbcursor
{
	[Borland.Delphi.TUnitName("edbcursor")]
	public class TEDBBookmarkColumn : TEDBIndexColumn
	{
		[ComVisible(false), CLSCompliant(false)]
		public class MetaTEDBBookmarkColumn : TEDBIndexColumn.fb
		{
			public static TEDBBookmarkColumn.MetaTEDBBookmarkColumn Instance;

			public MetaTEDBBookmarkColumn()
			  : base()
			{
				FInstanceTypeHandle = typeof(TEDBBookmarkColumn).TypeHandle;
				FClassParent = TEDBIndexColumn.fb.xn;
			}

			static MetaTEDBBookmarkColumn()
			{
				TEDBBookmarkColumn.MetaTEDBBookmarkColumn.Instance = new TEDBBookmarkColumn.MetaTEDBBookmarkColumn();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBBookmarkColumn).TypeHandle);
			}

			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Result = (object)new TEDBBookmarkColumn(OwnerConfig, OwnerCatalog);
				return Result;
			}

			public override object sp(TEDBConfig OwnerConfig)
			{
				object Result = (object)new TEDBBookmarkColumn(OwnerConfig);
				return Result;
			}

			public virtual object sp()
			{
				object Result = (object)new TEDBBookmarkColumn();
				return Result;
			}
		}

		/// <summary>
		/// Cached source column. It is null until GetSourceColumn resolves it or Assign copies it
		/// in.
		/// </summary>
		internal TEDBColumn FSourceColumn;

		protected internal override string GetTypeName()
		{
			string Result = "bookmark column";
			return Result;
		}

		/// <summary>
		/// Parent must be a TEDBBookmarkColumns. Once FSourceColumn is set, later calls return it
		/// without a new lookup, so a later change to SourceColumnID is not reflected.
		/// </summary>
		protected internal override TEDBColumn GetSourceColumn()
		{
			if (this.FSourceColumn == null)
			{
				this.FSourceColumn = (this.Parent as TEDBBookmarkColumns).Columns.FindByID(this.SourceColumnID, true) as TEDBColumn;
			}
			TEDBColumn Result = this.FSourceColumn;
			return Result;
		}

		/// <summary>
		/// Base data is assigned first. Only an index-column source supplies a source column; for
		/// any other source the cache keeps its earlier value.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject)
		{
			base.Assign(FromObject);
			if (FromObject is TEDBIndexColumn)
			{
				this.FSourceColumn = (FromObject as TEDBIndexColumn).SourceColumn;
			}
		}

		static TEDBBookmarkColumn()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcursor).TypeHandle);
		}

		public TEDBBookmarkColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
		  : base(OwnerConfig, OwnerCatalog)
		{
		}

		public TEDBBookmarkColumn(TEDBConfig OwnerConfig)
		  : base(OwnerConfig)
		{
		}

		public TEDBBookmarkColumn()
		{
		}
	}
}
