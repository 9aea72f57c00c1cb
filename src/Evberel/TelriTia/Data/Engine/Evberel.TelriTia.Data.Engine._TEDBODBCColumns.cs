/*
 * Defines the catalog tables SQLColumns, SQLSpecialColumns and SQLStatistics, whose columns follow
 * the ODBC catalog result sets of the same names and then add further columns. Each collection
 * class has a nested class that keeps one static shared instance, records the collection's type
 * handle and a parent reference, names the table, builds its columns and indexes, and creates
 * collection instances through the xg overloads. BuildTable sets block and buffer sizes first,
 * then adds columns in a fixed order, then adds indexes that pick their key columns by position in
 * that order. Column order and index definitions must therefore change together. Static
 * constructors make sure the edbconfig unit is initialized first, and from each nested class, the
 * outer class as well.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Runtime.InteropServices;
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	
	/// <summary>
	/// Collection for the SQLColumns catalog table. Its own members only pass construction through
	/// to TEDBCatalogObjects; the table layout is defined in the nested mf.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBODBCColumns : TEDBCatalogObjects
	{

		#region Initialization
		/// <summary>
		/// Forces the edbconfig unit's type initializer to run before this class is used, since
		/// BuildTable calls edbconfig.GetMinBlockSize. The runtime runs a type initializer at most
		/// once, so repeated calls here do nothing further.
		/// </summary>
		static TEDBODBCColumns()
		{
		    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		#endregion Initialization

		/// <summary>
		/// There are three constructors, one for each xg overload in mf: with an owner config and
		/// catalog, with only a config, or with neither.
		/// </summary>
		public TEDBODBCColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog) { }

		public TEDBODBCColumns(TEDBConfig OwnerConfig) : base(OwnerConfig) { }

		public TEDBODBCColumns() { }

#region M
		/// <summary>
		/// Class-level descriptor for TEDBODBCColumns. It holds one shared instance in ait and
		/// overrides the eg base's table name, schema builder and factory methods.
		/// </summary>
		[ComVisible(false), System.CLSCompliant(false)]
		public class mf : TEDBCatalogObjects.eg
		{
			#region Variables
			/// <summary>
			/// The one shared descriptor, assigned in the static constructor before the outer class
			/// is initialized.
			/// </summary>
			public static TEDBODBCColumns.mf ait;
			#endregion Variables

		    #region Methods
			/// <summary>
			/// Every instance records TEDBODBCColumns as the type it describes, by type handle, and
			/// takes FClassParent from the static aaw of the eg base.
			/// </summary>
			public mf() : base()
			{
				FInstanceTypeHandle = typeof(TEDBODBCColumns).TypeHandle;
				FClassParent = TEDBCatalogObjects.eg.aaw;
			}
			
			/// <summary>
			/// Order matters here: ait is assigned first, and only then is the TEDBODBCColumns
			/// static constructor forced, which in turn runs edbconfig's initializer.
			/// </summary>
			static mf()
			{
				ait = new TEDBODBCColumns.mf();
			    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCColumns).TypeHandle);
			}
			
			/// <summary>
			/// Name of the table that BuildTable defines. It is the same as the ODBC catalog
			/// function whose result layout the first eighteen columns follow.
			/// </summary>
			public override string GetTableName()
			{
				return "SQLColumns";
			}
			
			/// <summary>
			/// Defines TableToUse in three steps: storage sizes, then 29 columns, then three
			/// indexes. CatalogToUse is read only for its configured character set.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn TextColumn = null;
				TEDBIndex ODBCIndex = null;
				TEDBIndexColumn IndexColumn = null;
				
				// The blob block size follows the catalog's configured character set through
				// edbconfig.GetMinBlockSize. The three buffer limits below are fixed and are the
				// same for all three tables in this file.
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				
				// Every column follows one pattern: get a new object from the collection, set it
				// up, then Add it. The same variable is reused for all columns, numeric ones
				// included. String columns get a Length and are marked IgnoreCase.
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "TABLE_CAT";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "TABLE_SCHEM";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "TABLE_NAME";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COLUMN_NAME";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);
				
				// Numeric and Boolean columns such as this one set only a data type, with no
				// Length and no IgnoreCase.
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "DATA_TYPE";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "TYPE_NAME";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 30;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COLUMN_SIZE";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "BUFFER_LENGTH";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "DECIMAL_DIGITS";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "NUM_PREC_RADIX";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "NULLABLE";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				// REMARKS, COLUMN_DEF and the later expression columns are blobs with the stClob
				// subtype, so their text has no Length cap and falls under the blob settings
				// above.
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "REMARKS";
				TextColumn.DataType = EDBDataType.dtBlob;
				TextColumn.SubType = TEDBDataSubType.stClob;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COLUMN_DEF";
				TextColumn.DataType = EDBDataType.dtBlob;
				TextColumn.SubType = TEDBDataSubType.stClob;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "SQL_DATA_TYPE";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "SQL_DATETIME_SUB";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "CHAR_OCTET_LENGTH";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "ORDINAL_POSITION";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);

				// IS_NULLABLE is the eighteenth and last column of the ODBC SQLColumns layout. A
				// length of 3 fits its longest value, "YES".
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "IS_NULLABLE";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 3;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);
				
				// COLLATION and every column after it go beyond the ODBC set. They carry
				// collation, compression, generated, identity, computed and origin details for
				// each column.
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COLLATION";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "BLOB_COMPRESSION";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "GENERATED";
				TextColumn.DataType = EDBDataType.dtBoolean;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "GENERATED_WHEN";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 15;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "GENERATE_EXPR";
				TextColumn.DataType = EDBDataType.dtBlob;
				TextColumn.SubType = TEDBDataSubType.stClob;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "IDENTITY";
				TextColumn.DataType = EDBDataType.dtBoolean;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "IDENTITY_SEED";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "IDENTITY_INCREMENT";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COMPUTED";
				TextColumn.DataType = EDBDataType.dtBoolean;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COMPUTE_EXPR";
				TextColumn.DataType = EDBDataType.dtBlob;
				TextColumn.SubType = TEDBDataSubType.stClob;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "ORIGIN";
				TextColumn.DataType = EDBDataType.dtString;
				// ORIGIN is the widest string column here, at 120 characters against 40 for the
				// name columns.
				TextColumn.Length = 120;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				// Counting the Add calls from 1, positions 1, 2, 3 and 17 are TABLE_CAT,
				// TABLE_SCHEM, TABLE_NAME and ORDINAL_POSITION. That is the order ODBC sorts
				// SQLColumns results by. Adding, removing or reordering columns above would shift
				// these keys onto other columns.
				ODBCIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				ODBCIndex.Name = "ODBC";
				ODBCIndex.IndexType = TEDBIndexType.itNormal;
				
				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[1];
				ODBCIndex.IndexColumns.Add(IndexColumn);
				
				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[2];
				ODBCIndex.IndexColumns.Add(IndexColumn);
				
				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[3];
				ODBCIndex.IndexColumns.Add(IndexColumn);
				
				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				// Position 17 holds only while exactly sixteen columns are added before
				// ORDINAL_POSITION. Anything inserted earlier would move this key to COLUMN_SIZE's
				// neighbour or beyond.
				IndexColumn.SourceColumn = TableToUse.Columns[17];
				ODBCIndex.IndexColumns.Add(IndexColumn);
				
				TableToUse.Indexes.Add(ODBCIndex);
				
				// Two single-column indexes follow: TABLE_NAME on position 3 and COLUMN_NAME on
				// position 4, each named after the column it keys.
				ODBCIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				ODBCIndex.Name = "TABLE_NAME";
				ODBCIndex.IndexType = TEDBIndexType.itNormal;
				
				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[3];
				ODBCIndex.IndexColumns.Add(IndexColumn);
				
				TableToUse.Indexes.Add(ODBCIndex);
				
				ODBCIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				ODBCIndex.Name = "COLUMN_NAME";
				ODBCIndex.IndexType = TEDBIndexType.itNormal;
				
				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[4];
				ODBCIndex.IndexColumns.Add(IndexColumn);
				
				TableToUse.Indexes.Add(ODBCIndex);
			}
			#endregion Methods

		    #region ExternalMethods
			/// <summary>
			/// The factory overloads pass their arguments to the matching TEDBODBCColumns
			/// constructor, so code that holds only this descriptor can create collection objects.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				return new TEDBODBCColumns(OwnerConfig, OwnerCatalog);
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				return new TEDBODBCColumns(OwnerConfig);
			}

			/// <summary>
			/// This overload is declared virtual here instead of overriding, so it is reached only
			/// through a reference typed as mf or a subclass of it.
			/// </summary>
			public virtual object xg()
			{
				return new TEDBODBCColumns();
			}

			#endregion
		}		
#endregion
	}

	/// <summary>
	/// Collection for the SQLSpecialColumns catalog table, built the same way as TEDBODBCColumns,
	/// with its layout defined in the nested mg.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBODBCSpecialColumns : TEDBCatalogObjects
	{

		#region Initialization
		/// <summary>
		/// As in TEDBODBCColumns, this ensures edbconfig is initialized before GetMinBlockSize is
		/// used in BuildTable.
		/// </summary>
		static TEDBODBCSpecialColumns()
		{
		    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		#endregion Initialization

		public TEDBODBCSpecialColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog) { }

		public TEDBODBCSpecialColumns(TEDBConfig OwnerConfig) : base(OwnerConfig) { }

		public TEDBODBCSpecialColumns() { }

#region M
		/// <summary>
		/// Descriptor for TEDBODBCSpecialColumns, holding its single shared instance in aiu.
		/// </summary>
		[ComVisible(false), System.CLSCompliant(false)]
		public class mg : TEDBCatalogObjects.eg
		{
			#region Variables
			public static TEDBODBCSpecialColumns.mg aiu;
			#endregion Variables

		    #region Methods
			public mg() : base()
			{
				FInstanceTypeHandle = typeof(TEDBODBCSpecialColumns).TypeHandle;
				FClassParent = TEDBCatalogObjects.eg.aaw;
			}
			
			/// <summary>
			/// aiu is assigned before the outer class's static constructor is forced to run.
			/// </summary>
			static mg()
			{
				aiu = new TEDBODBCSpecialColumns.mg();
			    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCSpecialColumns).TypeHandle);
			}
			
			/// <summary>
			/// The table name matches the ODBC catalog function whose eight result columns
			/// BuildTable defines, and only those eight.
			/// </summary>
			public override string GetTableName()
			{
				return "SQLSpecialColumns";
			}
			
			/// <summary>
			/// Uses the same storage sizes as SQLColumns, then adds 8 columns and two indexes.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn TextColumn = null;
				TEDBIndex ODBCIndex = null;
				TEDBIndexColumn IndexColumn = null;
				
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				
				// SCOPE comes first, at position 1, because the ODBC index below keys on it.
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "SCOPE";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COLUMN_NAME";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "DATA_TYPE";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "TYPE_NAME";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 30;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COLUMN_SIZE";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "BUFFER_LENGTH";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "DECIMAL_DIGITS";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				// PSEUDO_COLUMN is the last of the eight columns, so the table stops at the ODBC
				// layout with no extra columns.
				TextColumn.Name = "PSEUDO_COLUMN";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				// Position 1 is SCOPE, the column ODBC orders SQLSpecialColumns results by.
				// Position 2, used in the next index, is COLUMN_NAME.
				ODBCIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				ODBCIndex.Name = "ODBC";
				ODBCIndex.IndexType = TEDBIndexType.itNormal;
				
				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[1];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				TableToUse.Indexes.Add(ODBCIndex);
				
				ODBCIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				ODBCIndex.Name = "COLUMN_NAME";
				ODBCIndex.IndexType = TEDBIndexType.itNormal;

				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[2];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				TableToUse.Indexes.Add(ODBCIndex);
			}
			#endregion Methods
			
			#region ExternalMethods
			/// <summary>
			/// These factories mirror mf's, but create TEDBODBCSpecialColumns instances.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				return new TEDBODBCSpecialColumns(OwnerConfig, OwnerCatalog);
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				return new TEDBODBCSpecialColumns(OwnerConfig);
			}

			public virtual object xg()
			{
				return new TEDBODBCSpecialColumns();
			}

			#endregion
		}		
#endregion
	}

	/// <summary>
	/// Collection for the SQLStatistics table. Unlike the other two, it derives from TEDBIndexes,
	/// and its descriptor mi derives from TEDBIndexes.fr.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBODBCStatistics : TEDBIndexes
	{

		#region Initialization
		/// <summary>
		/// Forces edbconfig to initialize first, the same as the other two classes.
		/// </summary>
		static TEDBODBCStatistics()
		{
		    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		#endregion Initialization

		public TEDBODBCStatistics(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog) { }

		public TEDBODBCStatistics(TEDBConfig OwnerConfig) : base(OwnerConfig) { }

		public TEDBODBCStatistics() { }

#region M
		/// <summary>
		/// Descriptor for TEDBODBCStatistics, holding its shared instance in aiw. Its FClassParent
		/// comes from fr.ach rather than eg.aaw.
		/// </summary>
		[ComVisible(false), System.CLSCompliant(false)]
		public class mi : TEDBIndexes.fr
		{
			#region Variables
			public static TEDBODBCStatistics.mi aiw;
			#endregion Variables

		    #region Methods
			public mi() : base()
			{
				FInstanceTypeHandle = typeof(TEDBODBCStatistics).TypeHandle;
				FClassParent = TEDBIndexes.fr.ach;
			}
			
			/// <summary>
			/// aiw is assigned before the outer class's static constructor is forced to run.
			/// </summary>
			static mi()
			{
				aiw = new TEDBODBCStatistics.mi();
			    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCStatistics).TypeHandle);
			}
			
			/// <summary>
			/// The table name matches the ODBC catalog function; the first thirteen columns follow
			/// its result layout.
			/// </summary>
			public override string GetTableName()
			{
				return "SQLStatistics";
			}
			
			/// <summary>
			/// Uses the same storage sizes as the other tables, then adds 19 columns and four
			/// indexes.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn TextColumn = null;
				TEDBIndex ODBCIndex = null;
				TEDBIndexColumn IndexColumn = null;
				
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "TABLE_CAT";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "TABLE_SCHEM";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "TABLE_NAME";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);
				
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "NON_UNIQUE";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "INDEX_QUALIFIER";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "INDEX_NAME";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "TYPE";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "ORDINAL_POSITION";
				TextColumn.DataType = EDBDataType.dtInt32;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COLUMN_NAME";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				// ASC_OR_DESC is a fixed-length, one-character string without IgnoreCase, which
				// fits a single sort-direction letter.
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "ASC_OR_DESC";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.SubType = TEDBDataSubType.stFixed;
				TextColumn.Length = 1;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "CARDINALITY";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "PAGES";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);

				// FILTER_CONDITION is 60 characters long and, unlike the name columns, is not
				// marked IgnoreCase. It is the thirteenth and last ODBC-defined column.
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "FILTER_CONDITION";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 60;
				TableToUse.Columns.Add(TextColumn);

				// COLLATION and every column after it go beyond the ODBC set, describing
				// collation, owning constraint and text-index word settings for each indexed
				// column.
				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "COLLATION";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "REMARKS";
				TextColumn.DataType = EDBDataType.dtBlob;
				TextColumn.SubType = TEDBDataSubType.stClob;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "OWNER_CONSTRAINT";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "INDEXED_WORD_LENGTH";
				TextColumn.DataType = EDBDataType.dtInt64;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "FILTER_TYPE_COLUMN";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				TextColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TextColumn.Name = "WORD_GENERATOR";
				TextColumn.DataType = EDBDataType.dtString;
				TextColumn.Length = 40;
				TextColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TextColumn);

				// Counting the Add calls from 1, the keys are positions 4, 7, 5, 6 and 8:
				// NON_UNIQUE, TYPE, INDEX_QUALIFIER, INDEX_NAME and ORDINAL_POSITION, in the order
				// ODBC sorts SQLStatistics results by. The key order differs from the column
				// order, so the sequence of these Adds matters.
				ODBCIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				ODBCIndex.Name = "ODBC";
				ODBCIndex.IndexType = TEDBIndexType.itNormal;

				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[4];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[7];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[5];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[6];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[8];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				TableToUse.Indexes.Add(ODBCIndex);
				
				// The single-column indexes that follow key on TABLE_NAME at position 3,
				// INDEX_NAME at position 6 and COLUMN_NAME at position 9.
				ODBCIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				ODBCIndex.Name = "TABLE_NAME";
				ODBCIndex.IndexType = TEDBIndexType.itNormal;

				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[3];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				TableToUse.Indexes.Add(ODBCIndex);
				
				ODBCIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				ODBCIndex.Name = "INDEX_NAME";
				ODBCIndex.IndexType = TEDBIndexType.itNormal;

				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[6];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				TableToUse.Indexes.Add(ODBCIndex);
				
				ODBCIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				ODBCIndex.Name = "COLUMN_NAME";
				ODBCIndex.IndexType = TEDBIndexType.itNormal;

				IndexColumn = ODBCIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndexColumn.SourceColumn = TableToUse.Columns[9];
				ODBCIndex.IndexColumns.Add(IndexColumn);

				TableToUse.Indexes.Add(ODBCIndex);
			}
			#endregion Methods

			#region ExternalMethods
			/// <summary>
			/// These factories mirror mf's, but create TEDBODBCStatistics instances. As in mf, the
			/// parameterless overload is declared virtual rather than override.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				return new TEDBODBCStatistics(OwnerConfig, OwnerCatalog);
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				return new TEDBODBCStatistics(OwnerConfig);
			}

			public virtual object xg()
			{
				return new TEDBODBCStatistics();
			}

			#endregion
		}		
#endregion
	}
}
