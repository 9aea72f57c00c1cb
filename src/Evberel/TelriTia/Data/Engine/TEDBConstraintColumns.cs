/*
 * Holds a constraint's list of column references: the collection creates TEDBConstraintColumn
 * items bound to its config and catalog, returns them by position, and joins their SQL with a
 * comma and a space. Its metaclass also defines the layout of a table named ConstraintColumns,
 * with four columns and three single-column indexes. It also offers factory methods that build the
 * collection with or without an owning config and catalog.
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
	public class TEDBConstraintColumns : TEDBCatalogObjects
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaClass : TEDBCatalogObjects.eg
		{
			/// <summary>
			/// Singleton assigned in the static constructor, which then forces the collection
			/// class's own static constructor.
			/// </summary>
			public static TEDBConstraintColumns.MetaClass Instance;

			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TEDBConstraintColumns).TypeHandle;
				this.FClassParent = TEDBCatalogObjects.eg.aaw;
			}

			static MetaClass()
			{
				TEDBConstraintColumns.MetaClass.Instance = new TEDBConstraintColumns.MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBConstraintColumns).TypeHandle);
			}

			public override string GetTableName()
			{
				string result = "ConstraintColumns";
				return result;
			}

			/// <summary>
			/// Fixes the row and blob buffers at 4096 bytes and the index buffer at 8192, and
			/// derives the blob block size from the catalog's character set; the three name columns
			/// have length 40 and ignore case.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn column = TableToUse.Columns.GetNewObject() as TEDBColumn;
				column.Name = "TableName";
				column.DataType = 1;
				column.Length = 40;
				column.IgnoreCase = true;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "ConstraintName";
				column.DataType = 1;
				column.Length = 40;
				column.IgnoreCase = true;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "ColumnName";
				column.DataType = 1;
				column.Length = 40;
				column.IgnoreCase = true;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "OrdinalPos";
				column.DataType = 6;
				TableToUse.Columns.Add(column);
				// Each index gets one index column, picked by position from the columns already
				// added, so the columns must be added first and in this order.
				TEDBIndex index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				index.Name = "TableName";
				index.IndexType = 0;
				TEDBIndexColumn indexColumn = index.IndexColumns.GetNewObject() as TEDBIndexColumn;
				indexColumn.SourceColumn = TableToUse.Columns[1];
				index.IndexColumns.Add(indexColumn);
				TableToUse.Indexes.Add(index);
				index = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
				index.Name = "ConstraintName";
				index.IndexType = 0;
				indexColumn = (index.IndexColumns.GetNewObject() as TEDBIndexColumn);
				indexColumn.SourceColumn = TableToUse.Columns[2];
				index.IndexColumns.Add(indexColumn);
				TableToUse.Indexes.Add(index);
				index = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
				index.Name = "ColumnName";
				index.IndexType = 0;
				indexColumn = (index.IndexColumns.GetNewObject() as TEDBIndexColumn);
				indexColumn.SourceColumn = TableToUse.Columns[3];
				index.IndexColumns.Add(indexColumn);
				TableToUse.Indexes.Add(index);
			}

			/// <summary>
			/// Three factory paths: with config and catalog, with config only, and with neither
			/// through CreateInstance.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBConstraintColumns(OwnerConfig, OwnerCatalog);
				return result;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object result = new TEDBConstraintColumns(OwnerConfig);
				return result;
			}

			public virtual object CreateInstance()
			{
				object result = new TEDBConstraintColumns();
				return result;
			}
		}

		[IndexerName("ConstraintColumn")]
		[Browsable(false)]
		public TEDBConstraintColumn this[int Index]
		{
			get
			{
				TEDBConstraintColumn result = this.GetConstraintColumn(Index);
				return result;
			}
		}

		/// <summary>
		/// Uses an as cast, so an item of another type comes back as null rather than raising an
		/// error.
		/// </summary>
		internal TEDBConstraintColumn GetConstraintColumn(int Index)
		{
			TEDBConstraintColumn result = this.Objects[Index] as TEDBConstraintColumn;
			return result;
		}

		protected internal override string GetTypeName()
		{
			string result = "constraint column";
			return result;
		}

		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result = new TEDBConstraintColumn(this.Config, this.Catalog);
			return result;
		}

		/// <summary>
		/// Never reports a pair as duplicates, so a repeated column reference is not rejected by
		/// this check.
		/// </summary>
		protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
		{
			bool result = false;
			return result;
		}

		/// <summary>
		/// Forces the edbconfig unit's static initialization before this class is used.
		/// </summary>
		static TEDBConstraintColumns()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		public TEDBConstraintColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}

		public TEDBConstraintColumns(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBConstraintColumns()
		{
		}

		/// <summary>
		/// Example: items on columns Amount and Price join as "Amount", "Price".
		/// </summary>
		public override string GetCreateSQLSeparator()
		{
			string result = ", ";
			return result;
		}
	}
}
