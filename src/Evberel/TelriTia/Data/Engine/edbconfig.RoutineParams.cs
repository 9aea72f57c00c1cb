/*
 * Defines the table layouts for routine metadata: one table of ODBC-style procedure column rows
 * and two parameter tables, one keyed by procedure name and one by function name. Each public
 * class has a nested Meta class whose static Instance supplies the table name, fills a
 * caller-supplied table with buffer sizes, columns and indexes, and creates instances of the outer
 * class through its xg overrides. The static constructors chain: touching Meta runs the outer
 * class's type initializer, which runs edbconfig's, so that unit is initialized before any of
 * these tables is built.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Exposes procedure column descriptions as a table named SQLProcedureColumns. The class adds
	/// only a constructor, so its behavior comes from TEDBRoutines and its layout from Meta below.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBODBCProcedureColumns : TEDBRoutines
	{
		/// <summary>
		/// Descriptor for TEDBODBCProcedureColumns. It overrides base hooks to give the table name,
		/// the column and index layout, and a factory for instances.
		/// </summary>
		[System.CLSCompliant(false)] [System.Runtime.InteropServices.ComVisible(false)] public class Meta : TEDBRoutines.hg
		{
			/// <summary>
			/// Singleton set by the static constructor below. It is assigned before the outer
			/// class's initializer is forced to run, so that initializer already finds it set.
			/// </summary>
			public static TEDBODBCProcedureColumns.Meta Instance;
			/// <summary>
			/// Records the runtime type handle of the class this descriptor stands for. It also
			/// links the descriptor to a parent descriptor taken from a static field of the base
			/// descriptor.
			/// </summary>
			public Meta() : base()
			{
				FInstanceTypeHandle = typeof(TEDBODBCProcedureColumns).TypeHandle;
				FClassParent = TEDBRoutines.hg.adx;
			}
			/// <summary>
			/// Fixed table name. ODBC defines a catalog function of the same name, and the column
			/// names added below follow its result set.
			/// </summary>
			public override string GetTableName()
			{
				string result;
				result = "SQLProcedureColumns";
				return result;
			}
			/// <summary>
			/// Fills the given table definition in place. It sets the block and buffer sizes, then
			/// adds 20 columns and 3 indexes in a fixed order. Column order matters because the
			/// indexes pick their source columns by position, not by name.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				// The blob block size depends on the catalog's configured character set, so it is
				// computed per catalog. The three buffer limits that follow are fixed constants,
				// the same in all three tables here.
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				// Every column follows the same pattern: get a new column object from the
				// collection, set its properties, then add it. Text columns set a length and
				// case-insensitive comparison; columns that set no length rely on their type code
				// alone.
				TEDBColumn TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "PROCEDURE_CAT";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "PROCEDURE_SCHEM";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "PROCEDURE_NAME";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "COLUMN_NAME";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "COLUMN_TYPE";
				TableColumn.DataType = 5;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "DATA_TYPE";
				TableColumn.DataType = 5;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "TYPE_NAME";
				TableColumn.DataType = 1;
				TableColumn.Length = 30;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "COLUMN_SIZE";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "BUFFER_LENGTH";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "DECIMAL_DIGITS";
				TableColumn.DataType = 5;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "NUM_PREC_RADIX";
				TableColumn.DataType = 5;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "NULLABLE";
				TableColumn.DataType = 5;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				// REMARKS and COLUMN_DEF use type code 3 with a subtype and no length, as
				// Description does in the parameter tables.
				TableColumn.Name = "REMARKS";
				TableColumn.DataType = 3;
				TableColumn.SubType = 150;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "COLUMN_DEF";
				TableColumn.DataType = 3;
				TableColumn.SubType = 150;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "SQL_DATA_TYPE";
				TableColumn.DataType = 5;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "SQL_DATETIME_SUB";
				TableColumn.DataType = 5;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "CHAR_OCTET_LENGTH";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "ORDINAL_POSITION";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				// At length 3, IS_NULLABLE holds only very short values, so longer strings will
				// not fit.
				TableColumn.Name = "IS_NULLABLE";
				TableColumn.DataType = 1;
				TableColumn.Length = 3;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "COLLATION";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				// Multi-column index named ODBC. Positions refer to the order of the Add calls
				// above. If position 1 is the first column added, the index covers PROCEDURE_CAT,
				// PROCEDURE_SCHEM, PROCEDURE_NAME and COLUMN_TYPE, skipping COLUMN_NAME at
				// position 4. Inserting or moving a column earlier in the list would change which
				// columns are indexed while the index names stay the same.
				TEDBIndex TableIndex = (object) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TableIndex.Name = "ODBC";
				TableIndex.IndexType = 0;
				TEDBIndexColumn IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[1];
				TableIndex.IndexColumns.Add(IndexColumn);
				IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[2];
				TableIndex.IndexColumns.Add(IndexColumn);
				IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[3];
				TableIndex.IndexColumns.Add(IndexColumn);
				IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[5];
				TableIndex.IndexColumns.Add(IndexColumn);
				TableToUse.Indexes.Add(TableIndex);
				// Single-column index on position 3, which is PROCEDURE_NAME under the same
				// counting. Each index gets its columns before it is added to the table.
				TableIndex = (object) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TableIndex.Name = "PROCEDURE_NAME";
				TableIndex.IndexType = 0;
				IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[3];
				TableIndex.IndexColumns.Add(IndexColumn);
				TableToUse.Indexes.Add(TableIndex);
				// Single-column index on position 4, which is COLUMN_NAME under the same counting.
				TableIndex = (object) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TableIndex.Name = "COLUMN_NAME";
				TableIndex.IndexType = 0;
				IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[4];
				TableIndex.IndexColumns.Add(IndexColumn);
				TableToUse.Indexes.Add(TableIndex);
			}
			/// <summary>
			/// Factory override that returns a new instance of the outer class bound to the given
			/// config and catalog. The result is typed as object, so callers cast it.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = (new TEDBODBCProcedureColumns(OwnerConfig, OwnerCatalog));
				return result;
			}

			/// <summary>
			/// Runs once, before Meta is first used. Instance is created first; forcing the outer
			/// class's initializer then also runs edbconfig's initializer through that class's
			/// static constructor.
			/// </summary>
			static Meta()
			{
				Meta.Instance = new TEDBODBCProcedureColumns.Meta();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCProcedureColumns).TypeHandle);
			}
		}

		/// <summary>
		/// Makes sure edbconfig's static initialization has run before this class is used.
		/// RunClassConstructor does nothing if that initializer has already run.
		/// </summary>
		static TEDBODBCProcedureColumns()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/// <summary>
		/// Passes the owner config and catalog straight to TEDBRoutines; this class keeps no state
		/// of its own.
		/// </summary>
		public TEDBODBCProcedureColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
				base(OwnerConfig, OwnerCatalog)
		{
		}

	}

	/// <summary>
	/// Parameter table for procedures, stored as ProcedureParams. Its layout matches
	/// TEDBFunctionParams except for the name of the first column and of its index. It has three
	/// constructors that match the three xg factories of its Meta.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBProcedureParams : TEDBRoutineParams
	{
		/// <summary>
		/// Descriptor for TEDBProcedureParams, derived from the TEDBRoutineParams descriptor.
		/// </summary>
		[System.CLSCompliant(false)] [System.Runtime.InteropServices.ComVisible(false)] public class Meta : TEDBRoutineParams.gn
		{
			/// <summary>
			/// Singleton created by the static constructor below.
			/// </summary>
			public static TEDBProcedureParams.Meta Instance;
			public Meta() : base()
			{
				FInstanceTypeHandle = typeof(TEDBProcedureParams).TypeHandle;
				FClassParent = TEDBRoutineParams.gn.ade;
			}

			/// <summary>
			/// Same order as in the other descriptors: Instance is set before the outer class's
			/// initializer runs.
			/// </summary>
			static Meta()
			{
				Meta.Instance = new TEDBProcedureParams.Meta();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBProcedureParams).TypeHandle);
			}
			public override string GetTableName()
			{
				string result;
				result = "ProcedureParams";
				return result;
			}
			/// <summary>
			/// Adds 10 columns and 2 indexes with the same block and buffer sizes as the ODBC
			/// table. The last four columns, Length through OrdinalPos, use type code 6 and set no
			/// length.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "ProcedureName";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Name";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Description";
				TableColumn.DataType = 3;
				TableColumn.SubType = 150;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Mode";
				TableColumn.DataType = 1;
				TableColumn.Length = 15;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Type";
				TableColumn.DataType = 1;
				TableColumn.Length = 30;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Collation";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Length";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Precision";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Scale";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "OrdinalPos";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				// Counting from the first column added, positions 1 and 2 are ProcedureName and
				// Name. Swapping those two columns would swap what these indexes cover while their
				// names stay the same.
				TEDBIndex TableIndex = (object) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TableIndex.Name = "ProcedureName";
				TableIndex.IndexType = 0;
				TEDBIndexColumn IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[1];
				TableIndex.IndexColumns.Add(IndexColumn);
				TableToUse.Indexes.Add(TableIndex);
				TableIndex = (object) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TableIndex.Name = "Name";
				TableIndex.IndexType = 0;
				IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[2];
				TableIndex.IndexColumns.Add(IndexColumn);
				TableToUse.Indexes.Add(TableIndex);
			}
			/// <summary>
			/// The three factory forms match the three constructors: config and catalog, config
			/// only, and no owners.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = (new TEDBProcedureParams(OwnerConfig, OwnerCatalog));
				return result;
			}
			public override object xg(TEDBConfig OwnerConfig)
			{
				object result = (new TEDBProcedureParams(OwnerConfig));
				return result;
			}
			/// <summary>
			/// Declared virtual rather than override, so it adds a new member on this descriptor.
			/// Calls made through the base descriptor type do not reach it.
			/// </summary>
			public virtual object xg()
			{
				object result = (new TEDBProcedureParams());
				return result;
			}
		}

		/// <summary>
		/// Makes sure edbconfig's static initialization has run before this class is used.
		/// </summary>
		static TEDBProcedureParams()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		public TEDBProcedureParams(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
				base(OwnerConfig, OwnerCatalog)
		{
		}
		/// <summary>
		/// Passes only the config; the base class decides how a table without a catalog behaves.
		/// </summary>
		public TEDBProcedureParams(TEDBConfig OwnerConfig) : 
				base(OwnerConfig)
		{
		}

		/// <summary>
		/// Parameterless form, used by the parameterless xg factory of Meta.
		/// </summary>
		public TEDBProcedureParams() : base()
		{
		}

	}

	/// <summary>
	/// Function counterpart of TEDBProcedureParams. It uses the table name FunctionParams, and its
	/// first column and first index are named FunctionName.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBFunctionParams : TEDBRoutineParams
	{
		/// <summary>
		/// Descriptor for TEDBFunctionParams, built the same way as the procedure descriptor.
		/// </summary>
		[System.CLSCompliant(false)] [System.Runtime.InteropServices.ComVisible(false)] public class Meta : TEDBRoutineParams.gn
		{
			public static TEDBFunctionParams.Meta Instance;
			public Meta() : base()
			{
				FInstanceTypeHandle = typeof(TEDBFunctionParams).TypeHandle;
				FClassParent = TEDBRoutineParams.gn.ade;
			}

			/// <summary>
			/// Instance is set first, then the outer class's initializer is forced, and that in
			/// turn runs edbconfig's initializer.
			/// </summary>
			static Meta()
			{
				Meta.Instance = new TEDBFunctionParams.Meta();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBFunctionParams).TypeHandle);
			}
			public override string GetTableName()
			{
				string result;
				result = "FunctionParams";
				return result;
			}
			/// <summary>
			/// Same as the procedure version apart from the FunctionName column. To keep the two
			/// parameter tables parallel, a layout change must be made in both methods.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "FunctionName";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Name";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Description";
				TableColumn.DataType = 3;
				TableColumn.SubType = 150;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Mode";
				TableColumn.DataType = 1;
				TableColumn.Length = 15;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Type";
				TableColumn.DataType = 1;
				TableColumn.Length = 30;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Collation";
				TableColumn.DataType = 1;
				TableColumn.Length = 40;
				TableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Length";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Precision";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "Scale";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				TableColumn = (object) TableToUse.Columns.GetNewObject() as TEDBColumn;
				TableColumn.Name = "OrdinalPos";
				TableColumn.DataType = 6;
				TableToUse.Columns.Add(TableColumn);
				// Position 1 is FunctionName when counted from the first column added. The Name
				// index below uses position 2.
				TEDBIndex TableIndex = (object) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TableIndex.Name = "FunctionName";
				TableIndex.IndexType = 0;
				TEDBIndexColumn IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[1];
				TableIndex.IndexColumns.Add(IndexColumn);
				TableToUse.Indexes.Add(TableIndex);
				TableIndex = (object) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TableIndex.Name = "Name";
				TableIndex.IndexType = 0;
				IndexColumn = (object) TableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[2];
				TableIndex.IndexColumns.Add(IndexColumn);
				TableToUse.Indexes.Add(TableIndex);
			}
			/// <summary>
			/// Returns a new table bound to both the config and the catalog.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = (new TEDBFunctionParams(OwnerConfig, OwnerCatalog));
				return result;
			}
			/// <summary>
			/// Config-only factory, matching the config-only constructor.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig)
			{
				object result = (new TEDBFunctionParams(OwnerConfig));
				return result;
			}
			/// <summary>
			/// Declared virtual rather than override, like its procedure counterpart, so it is
			/// reachable only through this descriptor type.
			/// </summary>
			public virtual object xg()
			{
				object result = (new TEDBFunctionParams());
				return result;
			}
		}

		/// <summary>
		/// Makes sure edbconfig's static initialization has run before any function parameter table
		/// is built or created.
		/// </summary>
		static TEDBFunctionParams()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/// <summary>
		/// Passes both owners to TEDBRoutineParams unchanged.
		/// </summary>
		public TEDBFunctionParams(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
				base(OwnerConfig, OwnerCatalog)
		{
		}
		/// <summary>
		/// Passes only the config; any catalog-dependent behavior is left to the base class.
		/// </summary>
		public TEDBFunctionParams(TEDBConfig OwnerConfig) : 
				base(OwnerConfig)
		{
		}

		/// <summary>
		/// Used by the parameterless xg factory of Meta.
		/// </summary>
		public TEDBFunctionParams() : base()
		{
		}
	}
}
