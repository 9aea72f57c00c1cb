/*
 * Holds the referenced target columns of a constraint: it creates TEDBTargetTableColumn items
 * bound to its config and catalog, returns them by position, and joins their SQL with a comma and
 * a space. The metaclass supplies three construction paths: with config and catalog, with config
 * only, or with neither.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBTargetTableColumns : TEDBCatalogObjects
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaClass : TEDBCatalogObjects.eg
		{
			/// <summary>
			/// Singleton set by the static constructor before that constructor forces this class's
			/// own static constructor.
			/// </summary>
			public static TEDBTargetTableColumns.MetaClass Instance;

			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TEDBTargetTableColumns).TypeHandle;
				this.FClassParent = TEDBCatalogObjects.eg.aaw;
			}

			static MetaClass()
			{
				TEDBTargetTableColumns.MetaClass.Instance = new TEDBTargetTableColumns.MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBTargetTableColumns).TypeHandle);
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBTargetTableColumns(OwnerConfig, OwnerCatalog);
				return result;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object result = new TEDBTargetTableColumns(OwnerConfig);
				return result;
			}

			/// <summary>
			/// Builds an instance with no config or catalog through the parameterless constructor.
			/// </summary>
			public virtual object CreateInstance()
			{
				object result = new TEDBTargetTableColumns();
				return result;
			}
		}

		[IndexerName("TargetTableColumn")]
		[Browsable(false)]
		public TEDBTargetTableColumn this[int Index]
		{
			get
			{
				TEDBTargetTableColumn result = this.GetTargetTableColumn(Index);
				return result;
			}
		}

		/// <summary>
		/// Uses an as cast, so an item of another type comes back as null.
		/// </summary>
		internal TEDBTargetTableColumn GetTargetTableColumn(int Index)
		{
			TEDBTargetTableColumn result = this.Objects[Index] as TEDBTargetTableColumn;
			return result;
		}

		protected internal override string GetTypeName()
		{
			string result = "constraint column";
			return result;
		}

		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result = new TEDBTargetTableColumn(this.Config, this.Catalog);
			return result;
		}

		/// <summary>
		/// Always false, so this check never blocks a column that appears twice in the list.
		/// </summary>
		protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
		{
			bool result = false;
			return result;
		}

		static TEDBTargetTableColumns()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		public TEDBTargetTableColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}

		public TEDBTargetTableColumns(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBTargetTableColumns()
		{
		}

		/// <summary>
		/// Example: target columns Id and Code produce "Id", "Code".
		/// </summary>
		public override string GetCreateSQLSeparator()
		{
			string result = ", ";
			return result;
		}
	}
}
