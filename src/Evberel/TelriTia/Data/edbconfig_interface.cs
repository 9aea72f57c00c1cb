/*
 * Describes four system tables as collection classes: view columns, view indexes, view index
 * columns and procedure listings. Each class is paired with a nested helper class that holds the
 * table's layout. The helper's GetTableName supplies the table name, BuildTable fills a
 * caller-supplied TEDBBaseTable with storage settings, columns and indexes, and the xg overloads
 * construct the matching collection object. Each helper keeps one instance in a public static
 * field set by its static constructor, which then forces the outer class's type initializer, which
 * forces edbconfig's. In every BuildTable, columns are added before indexes, because each index
 * fetches its source column by position in TableToUse.Columns.
 */
using System;
using Borland.Delphi;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data {
namespace Engine {
	/// <summary>
	/// Ties this class to the edbconfig unit, the same unit whose type initializer the static
	/// constructor forces.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBViewColumns : TEDBColumns {
		/// <summary>
		/// Runs edbconfig's static initialization before any member here is used, so
		/// GetMinBlockSize and other edbconfig state are ready; RunClassConstructor does nothing if
		/// that initializer has already run.
		/// </summary>
		static TEDBViewColumns()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}
		/// <summary>
		/// The three constructors only forward to TEDBColumns, so this class adds no state; its
		/// table-specific behaviour lives in the helper mo.
		/// </summary>
		public TEDBViewColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			: base(OwnerConfig, OwnerCatalog)
		{
		} // Create
		/// <summary>
		/// Config-only variant, reached through the one-argument xg.
		/// </summary>
		public TEDBViewColumns(TEDBConfig OwnerConfig)
			: base(OwnerConfig)
		{
		} // Create
		/// <summary>
		/// Parameterless variant, reached through the parameterless xg.
		/// </summary>
		public TEDBViewColumns()
		{
		} // Create
		/// <summary>
		/// Helper for the ViewColumns table, derived from the base collection's helper ef and
		/// overriding its naming, layout and creation members.
		/// </summary>
		[System.CLSCompliant(false)]
		[ComVisible(false)]
		public class mo : TEDBColumns.ef {
			/// <summary>
			/// Shared helper instance, assigned once by the static constructor; the constructor
			/// stays public, so other instances can still be made.
			/// </summary>
			public static TEDBViewColumns.mo ajc;

            public mo()
                : base()
			{
				// Links the helper to the collection type it creates and to the base helper's
				// shared instance aav as its parent, chaining it to TEDBColumns' helper.
				FInstanceTypeHandle = typeof(TEDBViewColumns).TypeHandle;
				FClassParent = TEDBColumns.ef.aav;
			} // Create
			/// <summary>
			/// Order matters: assigning ajc runs the instance constructor, which reads
			/// TEDBColumns.ef.aav and so triggers ef's static setup; only then is TEDBViewColumns
			/// initialized, and through it edbconfig.
			/// </summary>
			static mo()
			{
				ajc = new TEDBViewColumns.mo();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBViewColumns).TypeHandle);
			}
			public override string GetTableName()
			{
				string result;
				result = "ViewColumns";
				return result;
			}
			/// <summary>
			/// Works in three steps: storage settings, then nine columns in fixed order, then two
			/// single-column indexes. The index lookups at the end rely on the columns added here
			/// being the ones at positions 1 and 2.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn NewColumn;
				TEDBIndex NewIndex;
				TEDBIndexColumn NewIndexColumn;

				// Blob block size follows the catalog's configured character set; the three buffer
				// limits after it are fixed values, identical in every table built in this file.
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;

				// Each column follows one pattern: get a fresh object from GetNewObject, set its
				// properties, then Add it. The order of the Add calls sets each column's position,
				// and string columns also get a Length and IgnoreCase.
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "ViewName";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Name";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Origin";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 120;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Type";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 30;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Collation";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// The four integer columns set only a data type, with no Length or IgnoreCase.
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Length";
				NewColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Precision";
				NewColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Scale";
				NewColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "OrdinalPos";
				NewColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(NewColumn);

				// Indexes are built with the same get, configure, Add pattern, here with one
				// normal index over one column.
				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "ViewName";
				NewIndex.IndexType = TEDBIndexType.itNormal;
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				// Position 1 pairs with the index named ViewName, the first column added, and
				// position 2 with Name, the second; inserting or reordering columns above shifts
				// what these lookups return.
				NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);

				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "Name";
				NewIndex.IndexType = TEDBIndexType.itNormal;
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[2];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);
			} // BuildTable

			/// <summary>
			/// Returns the new collection as Object, so the caller must cast it.
			/// </summary>
			public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				Object result;
				result = new TEDBViewColumns(OwnerConfig, OwnerCatalog);
				return result;
			} // Create

			public override Object xg(TEDBConfig OwnerConfig)
			{
				Object result;
				result = new TEDBViewColumns(OwnerConfig);
				return result;
			} // Create

			/// <summary>
			/// Declared virtual, not override, so this parameterless overload starts its own
			/// virtual slot here instead of replacing a base member.
			/// </summary>
			public virtual Object xg()
			{
				Object result;
				result = new TEDBViewColumns();
				return result;
			} // Create
		} // mo
	} // TEDBViewColumns

	/// <summary>
	/// Collection for the ViewIndexes table, built the same way as TEDBViewColumns but on
	/// TEDBIndexes and its helper fr.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBViewIndexes : TEDBIndexes {
		static TEDBViewIndexes()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}
		public TEDBViewIndexes(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			: base(OwnerConfig, OwnerCatalog)
		{
		} // Create
		public TEDBViewIndexes(TEDBConfig OwnerConfig)
			: base(OwnerConfig)
		{
		} // Create
		public TEDBViewIndexes()
		{
		} // Create
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class mp : TEDBIndexes.fr {
			public static TEDBViewIndexes.mp ajd;

			public mp()
                : base()
			{
				FInstanceTypeHandle = typeof(TEDBViewIndexes).TypeHandle;
				// Parent link is the base helper's shared instance TEDBIndexes.fr.ach.
				FClassParent = TEDBIndexes.fr.ach;
			} // Create
			/// <summary>
			/// Same order as in mo: assign ajd first, then force TEDBViewIndexes and, through it,
			/// edbconfig.
			/// </summary>
			static mp()
			{
				ajd = new TEDBViewIndexes.mp();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBViewIndexes).TypeHandle);
			}
			public override string GetTableName()
			{
				string result;
				result = "ViewIndexes";
				return result;
			}
			/// <summary>
			/// Six columns and two indexes; Description, CreateSQL and DropSQL are blob columns, so
			/// they carry no Length.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn NewColumn;
				TEDBIndex NewIndex;
				TEDBIndexColumn NewIndexColumn;

				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "ViewName";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Name";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// Blob columns set SubType 150 instead of a Length; every blob column in this file
				// uses that same value.
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Description";
				NewColumn.DataType = EDBDataType.dtBlob;
				NewColumn.SubType = 150;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Type";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 15;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// Unlike Description, both SQL blob columns also set IgnoreCase.
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "CreateSQL";
				NewColumn.DataType = EDBDataType.dtBlob;
				NewColumn.SubType = 150;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "DropSQL";
				NewColumn.DataType = EDBDataType.dtBlob;
				NewColumn.SubType = 150;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// Same positional pair as ViewColumns: position 1 for the ViewName index, position
				// 2 for Name.
				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "ViewName";
				NewIndex.IndexType = TEDBIndexType.itNormal;
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);

				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "Name";
				NewIndex.IndexType = TEDBIndexType.itNormal;
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[2];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);
			} // BuildTable

			public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				Object result;
				result = new TEDBViewIndexes(OwnerConfig, OwnerCatalog);
				return result;
			} // Create

			public override Object xg(TEDBConfig OwnerConfig)
			{
				Object result;
				result = new TEDBViewIndexes(OwnerConfig);
				return result;
			} // Create

			public virtual Object xg()
			{
				Object result;
				result = new TEDBViewIndexes();
				return result;
			} // Create
		} // mp
	} // TEDBViewIndexes

	/// <summary>
	/// Collection for the ViewIndexColumns table; like TEDBViewIndexes it derives from TEDBIndexes,
	/// and its helper derives from TEDBIndexes.fr with ach as parent.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBViewIndexColumns : TEDBIndexes {
		static TEDBViewIndexColumns()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}
		public TEDBViewIndexColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			: base(OwnerConfig, OwnerCatalog)
		{
		} // Create
		public TEDBViewIndexColumns(TEDBConfig OwnerConfig)
			: base(OwnerConfig)
		{
		} // Create
		public TEDBViewIndexColumns()
		{
		} // Create
		[ComVisible(false)]
		[System.CLSCompliant(false)]
		public class mq : TEDBIndexes.fr {
			public static TEDBViewIndexColumns.mq aje;

            public mq()
                : base()
			{
				FInstanceTypeHandle = typeof(TEDBViewIndexColumns).TypeHandle;
				FClassParent = TEDBIndexes.fr.ach;
			} // Create
			/// <summary>
			/// Assigns aje, then forces TEDBViewIndexColumns and edbconfig, in the same order as
			/// the other helpers.
			/// </summary>
			static mq()
			{
				aje = new TEDBViewIndexColumns.mq();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBViewIndexColumns).TypeHandle);
			}
			public override string GetTableName()
			{
				string result;
				result = "ViewIndexColumns";
				return result;
			}
			/// <summary>
			/// Six columns, then three single-column indexes at positions 1, 2 and 3, for ViewName,
			/// IndexName and ColumnName.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn NewColumn;
				TEDBIndex NewIndex;
				TEDBIndexColumn NewIndexColumn;

				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "ViewName";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "IndexName";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "ColumnName";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// Descending is boolean and, like the integer columns, sets only its data type.
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Descending";
				NewColumn.DataType = EDBDataType.dtBoolean;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Collation";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "OrdinalPos";
				NewColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(NewColumn);

				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "ViewName";
				NewIndex.IndexType = TEDBIndexType.itNormal;
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);

				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "IndexName";
				NewIndex.IndexType = TEDBIndexType.itNormal;
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[2];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);

				// Third index at position 3, the ColumnName column; adding a column before it
				// would move this lookup onto a different column.
				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "ColumnName";
				NewIndex.IndexType = TEDBIndexType.itNormal;
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[3];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);
			} // BuildTable

			public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				Object result;
				result = new TEDBViewIndexColumns(OwnerConfig, OwnerCatalog);
				return result;
			} // Create

			public override Object xg(TEDBConfig OwnerConfig)
			{
				Object result;
				result = new TEDBViewIndexColumns(OwnerConfig);
				return result;
			} // Create

			public virtual Object xg()
			{
				Object result;
				result = new TEDBViewIndexColumns();
				return result;
			} // Create
		} // mq
	} // TEDBViewIndexColumns

	/// <summary>
	/// Collection for the SQLProcedures table, derived from TEDBRoutines; its first eight column
	/// names match the result columns of ODBC's SQLProcedures function, and three more follow them.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBODBCProcedures : TEDBRoutines {
		static TEDBODBCProcedures()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}
		/// <summary>
		/// Only the two-owner constructor exists, so the helper ms has only the matching xg
		/// overload, with no config-only or parameterless creation.
		/// </summary>
		public TEDBODBCProcedures(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			: base(OwnerConfig, OwnerCatalog)
		{
		} // Create
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class ms : TEDBRoutines.hg {
			public static TEDBODBCProcedures.ms ajg;

			public ms()
                : base()
			{
				FInstanceTypeHandle = typeof(TEDBODBCProcedures).TypeHandle;
				// Parent link is the base helper's shared instance TEDBRoutines.hg.adx.
				FClassParent = TEDBRoutines.hg.adx;
			} // Create
			/// <summary>
			/// Assigns ajg, then forces TEDBODBCProcedures and through it edbconfig.
			/// </summary>
			static ms()
			{
				ajg = new TEDBODBCProcedures.ms();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCProcedures).TypeHandle);
			}
			public override string GetTableName()
			{
				string result;
				result = "SQLProcedures";
				return result;
			}
			/// <summary>
			/// Eleven columns and two indexes, with the same storage settings as the view tables.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn NewColumn;
				TEDBIndex NewIndex;
				TEDBIndexColumn NewIndexColumn;

				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "PROCEDURE_CAT";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "PROCEDURE_SCHEM";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "PROCEDURE_NAME";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// The count columns and PROCEDURE_TYPE use dtInt16, not the dtInt32 of the view
				// tables, and set no Length.
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "NUM_INPUT_PARAMS";
				NewColumn.DataType = EDBDataType.dtInt16;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "NUM_OUTPUT_PARAMS";
				NewColumn.DataType = EDBDataType.dtInt16;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "NUM_RESULT_SETS";
				NewColumn.DataType = EDBDataType.dtInt16;
				TableToUse.Columns.Add(NewColumn);

				// REMARKS and DEFINITION are blobs with SubType 150, while IMPLEMENTATION and
				// MODULE_NAME are case-insensitive strings of length 15 and 60.
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "REMARKS";
				NewColumn.DataType = EDBDataType.dtBlob;
				NewColumn.SubType = 150;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "PROCEDURE_TYPE";
				NewColumn.DataType = EDBDataType.dtInt16;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "IMPLEMENTATION";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 15;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "DEFINITION";
				NewColumn.DataType = EDBDataType.dtBlob;
				NewColumn.SubType = 150;
				TableToUse.Columns.Add(NewColumn);

				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "MODULE_NAME";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 60;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// Composite index over positions 1, 2 and 3, added in the order PROCEDURE_CAT,
				// PROCEDURE_SCHEM, PROCEDURE_NAME.
				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "ODBC";
				NewIndex.IndexType = TEDBIndexType.itNormal;
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[2];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[3];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);

				// Second index on PROCEDURE_NAME alone, the same column that ends the composite
				// ODBC index.
				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "PROCEDURE_NAME";
				NewIndex.IndexType = TEDBIndexType.itNormal;
				NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				NewIndexColumn.SourceColumn = TableToUse.Columns[3];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);
			} // BuildTable

			/// <summary>
			/// The only creation overload in this helper; it builds the collection with both
			/// owners.
			/// </summary>
			public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				Object result;
				result = new TEDBODBCProcedures(OwnerConfig, OwnerCatalog);
				return result;
			} // Create
		} // ms
	} // TEDBODBCProcedures
} // Engine
} // Evberel.TelriTia.Data
