/*
 * Holds a typed list of trigger-column catalog objects, plus a nested metadata class `gc` that
 * describes how the list is stored as a table named TriggerColumns and builds new instances. The
 * indexer and `GetTriggerColumn` read entries from the inherited `Objects` list. `CreateObject`
 * makes each new `TEDBTriggerColumn` with this list's config and catalog. `gc.BuildTable` defines
 * four columns and three single-column indexes. The static constructors run the `edbconfig` unit's
 * class constructor first, and `gc`'s static constructor sets the shared `acs` instance before it
 * initializes the outer class.
 */
using System;
using Borland.Delphi;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBTriggerColumns : TEDBCatalogObjects
	{
		internal TEDBTriggerColumn GetTriggerColumn(int Index)
		{
			// The `as` cast gives null, not an exception, when the entry at this position is not a
			// `TEDBTriggerColumn`.
			TEDBTriggerColumn result = (this.Objects[Index] as TEDBTriggerColumn);
			return result;
		}
		[System.ComponentModel.Browsable(false)]
		[System.Runtime.CompilerServices.IndexerName("TriggerColumn")]
		public TEDBTriggerColumn this[int Index]
		{
			get
			{
				TEDBTriggerColumn result = this.GetTriggerColumn(Index);
				return result;
			}
		}
		protected internal override string GetTypeName()
		{
			string result = "trigger column";
			return result;
		}
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result = new TEDBTriggerColumn(this.Config, base.Catalog);
			return result;
		}
		protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
		{
			// Always returns false, so this check never reports a new trigger column as a
			// duplicate of an existing one.
			bool result = false;
			return result;
		}
		public override string GetCreateSQLSeparator()
		{
			string result = ", ";
			return result;
		}

		/// <summary>
		/// Runs `edbconfig`'s class constructor so that unit's static state is initialized before
		/// this type is used.
		/// </summary>
		static TEDBTriggerColumns()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}

		public TEDBTriggerColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}

		public TEDBTriggerColumns(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBTriggerColumns()
		{
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class gc : TEDBCatalogObjects.eg
		{
			public gc() : base()
			{
				// Records the collection type this metadata describes, and links it to the parent
				// class metadata `aaw` on the next line.
				base.FInstanceTypeHandle = typeof(TEDBTriggerColumns).TypeHandle;
				base.FClassParent = TEDBCatalogObjects.eg.aaw;
			}
			
			static gc()
			{
				// `acs` is assigned before the outer class constructor is forced to run, so it is
				// already set while that constructor runs.
				acs = new TEDBTriggerColumns.gc();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTriggerColumns).TypeHandle);
			}
			
			public override string GetTableName()
			{
				string result = "TriggerColumns";
				return result;
			}
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				// The blob block size comes from the catalog's configured character set and is not
				// a fixed number like the buffer sizes below.
				TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				// Each column is created by `GetNewObject`, filled in, then added. The order of
				// the `Add` calls fixes each column's position in `Columns`.
				TEDBColumn tEDBColumn = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				tEDBColumn.Name = "TableName";
				tEDBColumn.DataType = EDBDataType.dtString;
				tEDBColumn.Length = 40;
				tEDBColumn.IgnoreCase = true;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				tEDBColumn.Name = "TriggerName";
				tEDBColumn.DataType = EDBDataType.dtString;
				tEDBColumn.Length = 40;
				tEDBColumn.IgnoreCase = true;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				tEDBColumn.Name = "ColumnName";
				tEDBColumn.DataType = EDBDataType.dtString;
				tEDBColumn.Length = 40;
				tEDBColumn.IgnoreCase = true;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				// Unlike the three string columns, this Int32 column sets no `Length` or
				// `IgnoreCase`.
				tEDBColumn.Name = "OrdinalPos";
				tEDBColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(tEDBColumn);
				// Each index picks its single source column by position from `Columns`. Reordering
				// the column `Add` calls above changes which column each index covers.
				TEDBIndex tEDBIndex = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
				tEDBIndex.Name = "TableName";
				tEDBIndex.IndexType = TEDBIndexType.itNormal;
				TEDBIndexColumn tEDBIndexColumn = (tEDBIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				tEDBIndexColumn.SourceColumn = TableToUse.Columns[1];
				tEDBIndex.IndexColumns.Add(tEDBIndexColumn);
				TableToUse.Indexes.Add(tEDBIndex);
				tEDBIndex = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
				tEDBIndex.Name = "TriggerName";
				tEDBIndex.IndexType = TEDBIndexType.itNormal;
				tEDBIndexColumn = (tEDBIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				tEDBIndexColumn.SourceColumn = TableToUse.Columns[2];
				tEDBIndex.IndexColumns.Add(tEDBIndexColumn);
				TableToUse.Indexes.Add(tEDBIndex);
				tEDBIndex = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
				tEDBIndex.Name = "ColumnName";
				tEDBIndex.IndexType = TEDBIndexType.itNormal;
				tEDBIndexColumn = (tEDBIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				tEDBIndexColumn.SourceColumn = TableToUse.Columns[3];
				tEDBIndex.IndexColumns.Add(tEDBIndexColumn);
				TableToUse.Indexes.Add(tEDBIndex);
			}
			
			/// <summary>
			/// The `xg` overloads each call the constructor with the matching parameters, so the
			/// metadata object can build a collection with a full owner pair, with only a config,
			/// or with neither.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBTriggerColumns(OwnerConfig, OwnerCatalog);
				return result;
			}
			
			public override object xg(TEDBConfig OwnerConfig)
			{
				object result = new TEDBTriggerColumns(OwnerConfig);
				return result;
			}

			public virtual object xg()
			{
				object result = new TEDBTriggerColumns();
				return result;
			}
			
			/// <summary>
			/// Shared instance of this metadata class, set once by the static constructor above.
			/// </summary>
			public static Evberel.TelriTia.Data.Engine.TEDBTriggerColumns.gc acs;
		}
	}
}
