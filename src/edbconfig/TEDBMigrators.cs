/*
 * Collection of migrators in a configuration. New entries are created as TEDBMigrator bound to the
 * collection's Config and are read back by position through the Migrator indexer. The nested class
 * names the backing table Migrators, lays out its columns and index, and creates the collection.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbconfig;
using edbconfig.Units;

namespace edbconfig
{
	[TUnitName("edbconfig")]
	public class TEDBMigrators : TEDBConfigObjects
	{
		internal TEDBMigrator GetMigrator(int Index)
		{
			// The as cast yields null when the entry at Index is not a TEDBMigrator.
			TEDBMigrator Result = Objects[Index] as TEDBMigrator;
			return Result;
		}

		protected internal override String GetTypeName()
		{
			String Result = "migrator";
			return Result;
		}

		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject Result = new TEDBMigrator(Config);
			return Result;
		}

		[IndexerName("Migrator")]
		[Browsable(false)]
		public TEDBMigrator this[int Index] { get { TEDBMigrator result = GetMigrator(Index); return result; } }

		static TEDBMigrators()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}

		public TEDBMigrators(TEDBConfig OwnerConfig) 
			: base(OwnerConfig)
		{
		}

		public TEDBMigrators()
		{
		}

		[ComVisible(false), CLSCompliant(false)]
		public class TEDBMigratorsClass : TEDBConfigObjects.dv
		{
			public static TEDBMigrators.TEDBMigratorsClass Instance = new edbconfig.TEDBMigrators.TEDBMigratorsClass();

			public TEDBMigratorsClass()
			{
				FInstanceTypeHandle = typeof(TEDBMigrators).TypeHandle;
				FClassParent = TEDBConfigObjects.dv.wh;
			}

			static TEDBMigratorsClass()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBMigrators).TypeHandle);
			}

			public override String GetTableName()
			{
				String Result = "Migrators";
				return Result;
			}

			/// <summary>
			/// Sets buffer sizes, adds Name and ModuleName as case-insensitive columns of length 40
			/// and 255 with a Description column between them, then adds one index named Name.
			/// Columns are added in a fixed order, so moving one changes which column Columns[1]
			/// hands to the index as its source.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Name";
				TempColumn.DataType = 1;
				TempColumn.Length = 40;
				TempColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Description";
				TempColumn.DataType = 3;
				TempColumn.SubType = 150;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "ModuleName";
				TempColumn.DataType = 1;
				TempColumn.Length = 255;
				TempColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TempColumn);
				TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TempIndex.Name = "Name";
				TempIndex.IndexType = 0;
				TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				TempIndexColumn.SourceColumn = TableToUse.Columns[1];
				TempIndex.IndexColumns.Add(TempIndexColumn);
				TableToUse.Indexes.Add(TempIndex);
			}

			public override object sp(TEDBConfig OwnerConfig)
			{
				Object Result = new TEDBMigrators(OwnerConfig);
				return Result;
			}

			public virtual object sp()
			{
				Object Result = new TEDBMigrators();
				return Result;
			}
		}
	}
}
