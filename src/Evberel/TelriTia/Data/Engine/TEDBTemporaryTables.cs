/*
 * Manages a schema's temporary tables as a privileged collection of TEDBBaseTable objects, created
 * with or without an owning user. Before an object is accepted, it is checked against this
 * collection and against the schema's tables, views and temporary views. A flag guards against
 * re-entry while those checks run. Modification flags are ignored for the collection, and the
 * metaclass defines the layout of a TemporaryTables table with twelve columns and a single index.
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
	public class TEDBTemporaryTables : TEDBPrivilegedCatalogObjects
	{
		/// <summary>
		/// True only while CheckForDuplicateObject is running its checks; it is reset in a finally
		/// block.
		/// </summary>
		internal bool FCheckingDuplicates;

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBPrivilegedCatalogObjects.eo
		{
			public static TEDBTemporaryTables.MetaClass Instance;

			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TEDBTemporaryTables).TypeHandle;
				this.FClassParent = TEDBPrivilegedCatalogObjects.eo.abe;
			}

			static MetaClass()
			{
				TEDBTemporaryTables.MetaClass.Instance = new TEDBTemporaryTables.MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBTemporaryTables).TypeHandle);
			}

			public override string GetTableName()
			{
				string result = "TemporaryTables";
				return result;
			}

			/// <summary>
			/// Row and blob buffers are capped at 4096 bytes and the index buffer at 8192, with the
			/// blob block size taken from the minimum for the catalog's character set.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn column = TableToUse.Columns.GetNewObject() as TEDBColumn;
				column.Name = "Name";
				column.DataType = 1;
				column.Length = 40;
				column.IgnoreCase = true;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "Description";
				column.DataType = 3;
				column.SubType = 150;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "Attributes";
				column.DataType = 3;
				column.SubType = 150;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "Version";
				column.DataType = 9;
				column.Scale = 2;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "ReadOnly";
				column.DataType = 4;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "Encrypted";
				column.DataType = 4;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "RowSize";
				column.DataType = 6;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "IndexPageSize";
				column.DataType = 6;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "BlobBlockSize";
				column.DataType = 6;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "MaxRowBufferSize";
				column.DataType = 6;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "MaxIndexBufferSize";
				column.DataType = 6;
				TableToUse.Columns.Add(column);
				column = (TableToUse.Columns.GetNewObject() as TEDBColumn);
				column.Name = "MaxBlobBufferSize";
				column.DataType = 6;
				TableToUse.Columns.Add(column);
				// This is the only index; its single index column is picked from the columns by
				// position, so the column order above must not change.
				TEDBIndex index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				index.Name = "Name";
				index.IndexType = 0;
				TEDBIndexColumn indexColumn = index.IndexColumns.GetNewObject() as TEDBIndexColumn;
				indexColumn.SourceColumn = TableToUse.Columns[1];
				index.IndexColumns.Add(indexColumn);
				TableToUse.Indexes.Add(index);
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBTemporaryTables(OwnerConfig, OwnerCatalog);
				return result;
			}
		}

		[IndexerName("Table")]
		[Browsable(false)]
		public TEDBBaseTable this[int Index]
		{
			get
			{
				TEDBBaseTable result = this.GetTable(Index);
				return result;
			}
		}

		/// <summary>
		/// Uses an as cast, so a non-table item yields null.
		/// </summary>
		internal TEDBBaseTable GetTable(int Index)
		{
			TEDBBaseTable result = this.Objects[Index] as TEDBBaseTable;
			return result;
		}

		protected internal override string GetTypeName()
		{
			string result = "temporary table";
			return result;
		}

		/// <summary>
		/// Discards the value, so marking this collection modified has no effect through this
		/// override.
		/// </summary>
		protected internal override void SetModified(bool Value)
		{
		}

		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result = new TEDBBaseTable(this.Config, (TEDBUser)null, this.Catalog);
			return result;
		}

		/// <summary>
		/// Passes OwnerUser to the new table, while the parameterless overload passes null.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser)
		{
			TEDBConfigObject result = new TEDBBaseTable(this.Config, OwnerUser, this.Catalog);
			return result;
		}

		/// <summary>
		/// Objects in maintenance mode skip every check, and a call arriving while
		/// FCheckingDuplicates is set returns at once, so any call back into this collection during
		/// the checks below does nothing.
		/// </summary>
		protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
		{
			if (!(NewObject as TEDBVirtualTable).Maintenance && !this.FCheckingDuplicates)
			{
				this.FCheckingDuplicates = true;
				try
				{
					base.CheckForDuplicateObject(NewObject);
					// Checks run against this collection first, then against the schema's tables,
					// views and temporary views, so a new temporary table is checked against all
					// four.
					TEDBSchema schema = this.Parent as TEDBSchema;
					schema.Tables.CheckForDuplicateObject(NewObject);
					schema.Views.CheckForDuplicateObject(NewObject);
					schema.TemporaryViews.CheckForDuplicateObject(NewObject);
				}
				finally
				{
					// Cleared even when a check throws, so later additions are checked again.
					this.FCheckingDuplicates = false;
				}
			}
		}

		static TEDBTemporaryTables()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		public TEDBTemporaryTables(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}
	}
}
