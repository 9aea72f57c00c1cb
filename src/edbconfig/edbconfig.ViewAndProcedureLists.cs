/*
 * Describes six tables by name, column layout and indexes: view columns, view privileges,
 * ODBC-style procedure and procedure-column listings, procedure parameters and procedure
 * privileges. Each outer class only passes constructor arguments on to its base class. The real
 * work sits in a nested MetaClass, which keeps one static Instance, reports a fixed table name,
 * fills a table with columns and indexes in BuildTable, and creates outer-class objects through
 * its sp overloads. Static constructors chain: first use of a MetaClass builds its Instance, then
 * forces the outer class's static constructor, which forces the one on edbconfig.Units.edbconfig.
 * BuildTable sets the same four buffer sizes on every table, then adds columns whose indexes refer
 * back to them by position.
 */
namespace edbconfig
{
	using System;
	using Borland.Delphi;
	using Borland.Delphi.System;
	using Borland.Vcl;
	using Borland.Delphi.Windows;


	/// <summary>
	/// Adds nothing to TEDBColumns but constructors that pass arguments to the base; the table's
	/// shape comes from the nested MetaClass.
	/// </summary>
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBViewColumns : TEDBColumns 
	{
		
		/// <summary>
		/// RuntimeHelpers.RunClassConstructor makes sure the static constructor of
		/// edbconfig.Units.edbconfig has run before this class is used. The runtime runs a static
		/// constructor at most once, so every class here can repeat this call without running that
		/// setup twice.
		/// </summary>
		static TEDBViewColumns()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		/// <summary>
		/// Hands both owners to the base constructor and keeps no state of its own.
		/// </summary>
		public TEDBViewColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
			base(OwnerConfig, OwnerCatalog)
		{
		}
		
		public TEDBViewColumns(TEDBConfig OwnerConfig) : 
			base(OwnerConfig)
		{
		}
		
		/// <summary>
		/// Calls the parameterless TEDBColumns constructor implicitly, so the base type must keep
		/// one.
		/// </summary>
		public TEDBViewColumns()
		{
		}
		/// <summary>
		/// Per-class descriptor for TEDBViewColumns: it names the table, lays out its columns and
		/// indexes, and creates TEDBViewColumns objects. ComVisible(false) and CLSCompliant(false)
		/// apply only to this nested type.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class MetaClass : TEDBColumns.dt
		{
			/// <summary>
			/// Assigned once by the static constructor below. It is set before the outer class's
			/// static constructor is forced to run.
			/// </summary>
			public static MetaClass Instance;
			
			/// <summary>
			/// Stores the outer type's handle in FInstanceTypeHandle and takes FClassParent from
			/// TEDBColumns.dt.wf. Both fields are inherited from the base descriptor.
			/// </summary>
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBViewColumns).TypeHandle;
				FClassParent = TEDBColumns.dt.wf;
			}
			
			/// <summary>
			/// Order matters here: Instance is built first, and only then is the TEDBViewColumns
			/// static constructor forced. Through that constructor the unit's static setup also
			/// runs. So Instance already holds a value while that chain runs.
			/// </summary>
			static MetaClass()
			{
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBViewColumns).TypeHandle);
			}
			
			/// <summary>
			/// Returns the literal "ViewColumns" on every call, with no lookup.
			/// </summary>
			public override string GetTableName()
			{
				string result = "ViewColumns";
				return result;
			}
			
			/// <summary>
			/// Fills TableToUse in place. It adds to the table's Columns and Indexes lists without
			/// clearing them first, so calling it twice on the same table means a second round of
			/// Add calls.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn ViewColumn = default(TEDBColumn);
				TEDBIndex ViewIndex = default(TEDBIndex);
				TEDBIndexColumn ViewIndexColumn = default(TEDBIndexColumn);
				// Same four sizes in every BuildTable here: 128 for blob blocks, 4096 for row and
				// blob buffers, and 8192 for the index buffer, which is twice the row buffer.
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				// Every column goes through the same steps: take an object from
				// Columns.GetNewObject, set its properties, then Add it. The as cast gives null
				// when the object is not a TEDBColumn, and the next property assignment then
				// throws NullReferenceException.
				ViewColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewColumn.Name = "ViewName";
				ViewColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				// String columns get both a Length and IgnoreCase = true; 40 is the usual length
				// for name-like strings in these tables.
				ViewColumn.Length = 40;
				ViewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ViewColumn);
				ViewColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewColumn.Name = "Name";
				ViewColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ViewColumn.Length = 40;
				ViewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ViewColumn);
				ViewColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewColumn.Name = "Origin";
				ViewColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				// Origin has length 120, the widest string column in this table.
				ViewColumn.Length = 120;
				ViewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ViewColumn);
				ViewColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewColumn.Name = "Type";
				ViewColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ViewColumn.Length = 30;
				ViewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ViewColumn);
				ViewColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewColumn.Name = "Collation";
				ViewColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ViewColumn.Length = 40;
				ViewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ViewColumn);
				ViewColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				// The three dtUInt32 columns set neither Length nor IgnoreCase. The column named
				// "Length" holds data and is unrelated to the Length property set on string
				// columns.
				ViewColumn.Name = "Length";
				ViewColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ViewColumn);
				ViewColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewColumn.Name = "Precision";
				ViewColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ViewColumn);
				ViewColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewColumn.Name = "Scale";
				ViewColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ViewColumn);
				// Two single-column itNormal indexes. Each index gets its own TEDBIndexColumn
				// taken from IndexColumns.GetNewObject and pointed at an existing table column.
				ViewIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ViewIndex.Name = "ViewName";
				ViewIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ViewIndexColumn = (TEDBIndexColumn)(ViewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				// The positions given to Columns[...] follow the order of the Add calls above.
				// Inserting or moving a column there changes which column each index covers, while
				// the index Name stays the same.
				ViewIndexColumn.SourceColumn = TableToUse.Columns[1];
				ViewIndex.IndexColumns.Add(ViewIndexColumn);
				TableToUse.Indexes.Add(ViewIndex);
				ViewIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ViewIndex.Name = "Name";
				ViewIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ViewIndexColumn = (TEDBIndexColumn)(ViewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ViewIndexColumn.SourceColumn = TableToUse.Columns[2];
				ViewIndex.IndexColumns.Add(ViewIndexColumn);
				TableToUse.Indexes.Add(ViewIndex);
			}
			
			/// <summary>
			/// Each sp overload builds a new TEDBViewColumns through the constructor with the same
			/// arguments and returns it typed as object, so callers cast the result back.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = null;
				result = new TEDBViewColumns(OwnerConfig, OwnerCatalog);
				return result;
			}
			
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = null;
				result = new TEDBViewColumns(OwnerConfig);
				return result;
			}
			
			/// <summary>
			/// Declared virtual rather than override, so it starts a new overridable member in this
			/// class. If a base type also declares a parameterless sp, this one hides it and does
			/// not override it.
			/// </summary>
			public virtual object sp()
			{
				object result = null;
				result = new TEDBViewColumns();
				return result;
			}
		}
	}
	
	
	/// <summary>
	/// Like TEDBViewColumns, but it derives from TEDBPrivileges and has no constructor taking a
	/// catalog. Its MetaClass likewise has no two-argument sp.
	/// </summary>
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBViewPrivileges : TEDBPrivileges 
	{
		
		/// <summary>
		/// Forces the unit's static constructor, as the other classes here do.
		/// </summary>
		static TEDBViewPrivileges()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		/// <summary>
		/// Passes only the config to the base; there is no catalog owner for this type.
		/// </summary>
		public TEDBViewPrivileges(TEDBConfig OwnerConfig) : 
			base(OwnerConfig)
		{
		}
		
		public TEDBViewPrivileges()
		{
		}
		/// <summary>
		/// Descriptor for TEDBViewPrivileges, derived from TEDBPrivileges.el. Its Instance and
		/// static-constructor order match the other MetaClass types.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class MetaClass : TEDBPrivileges.el
		{
			public static MetaClass Instance;
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBViewPrivileges).TypeHandle;
				// FClassParent comes from TEDBPrivileges.el.wx, the same value
				// TEDBProcedurePrivileges uses.
				FClassParent = TEDBPrivileges.el.wx;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBViewPrivileges).TypeHandle);
			}
			
			/// <summary>
			/// Fixed name "ViewPrivileges".
			/// </summary>
			public override string GetTableName()
			{
				string result = "ViewPrivileges";
				return result;
			}
			
			/// <summary>
			/// Four string columns: Name (40), Privilege (15), GrantedTo (40) and GrantedBy (40).
			/// All of them ignore case, and two of them get single-column indexes.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn ViewPrivilegeColumn = default(TEDBColumn);
				TEDBIndex ViewPrivilegeIndex = default(TEDBIndex);
				TEDBIndexColumn ViewPrivilegeIndexColumn = default(TEDBIndexColumn);
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				ViewPrivilegeColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewPrivilegeColumn.Name = "Name";
				ViewPrivilegeColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ViewPrivilegeColumn.Length = 40;
				ViewPrivilegeColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ViewPrivilegeColumn);
				ViewPrivilegeColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewPrivilegeColumn.Name = "Privilege";
				ViewPrivilegeColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				// Privilege is the one short column here, length 15.
				ViewPrivilegeColumn.Length = 15;
				ViewPrivilegeColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ViewPrivilegeColumn);
				ViewPrivilegeColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewPrivilegeColumn.Name = "GrantedTo";
				ViewPrivilegeColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ViewPrivilegeColumn.Length = 40;
				ViewPrivilegeColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ViewPrivilegeColumn);
				ViewPrivilegeColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ViewPrivilegeColumn.Name = "GrantedBy";
				ViewPrivilegeColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ViewPrivilegeColumn.Length = 40;
				ViewPrivilegeColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ViewPrivilegeColumn);
				ViewPrivilegeIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ViewPrivilegeIndex.Name = "Name";
				ViewPrivilegeIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ViewPrivilegeIndexColumn = (TEDBIndexColumn)(ViewPrivilegeIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				// The two indexes use positions 1 and 3 in the Add order. The gap means the column
				// between them has no index of its own, and reordering the Add calls would move
				// both indexes onto different columns.
				ViewPrivilegeIndexColumn.SourceColumn = TableToUse.Columns[1];
				ViewPrivilegeIndex.IndexColumns.Add(ViewPrivilegeIndexColumn);
				TableToUse.Indexes.Add(ViewPrivilegeIndex);
				ViewPrivilegeIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ViewPrivilegeIndex.Name = "GrantedTo";
				ViewPrivilegeIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ViewPrivilegeIndexColumn = (TEDBIndexColumn)(ViewPrivilegeIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ViewPrivilegeIndexColumn.SourceColumn = TableToUse.Columns[3];
				ViewPrivilegeIndex.IndexColumns.Add(ViewPrivilegeIndexColumn);
				TableToUse.Indexes.Add(ViewPrivilegeIndex);
			}
			
			/// <summary>
			/// Only the config-only overload is overridden, matching the constructors the outer
			/// class offers.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = null;
				result = new TEDBViewPrivileges(OwnerConfig);
				return result;
			}
			
			public virtual object sp()
			{
				object result = null;
				result = new TEDBViewPrivileges();
				return result;
			}
		}
	}
	
	
	// ODBC
	
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBODBCProcedures : TEDBRoutines 
	{
		
		/// <summary>
		/// TEDBODBCProcedures derives from TEDBRoutines and keeps no state of its own. Like the
		/// others, its static constructor first makes sure the unit's static setup has run.
		/// </summary>
		static TEDBODBCProcedures()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		/// <summary>
		/// Passes both owners straight to the TEDBRoutines constructor.
		/// </summary>
		public TEDBODBCProcedures(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
			base(OwnerConfig, OwnerCatalog)
		{
		}
		
		public TEDBODBCProcedures(TEDBConfig OwnerConfig) : 
			base(OwnerConfig)
		{
		}
		
		public TEDBODBCProcedures()
		{
		}
		/// <summary>
		/// Derives from TEDBRoutines.gt with FClassParent set to gt.zf. TEDBODBCProcedureColumns
		/// uses exactly the same base and parent.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class MetaClass : TEDBRoutines.gt
		{
			public static MetaClass Instance;
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBODBCProcedures).TypeHandle;
				FClassParent = TEDBRoutines.gt.zf;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCProcedures).TypeHandle);
			}
			
			/// <summary>
			/// Fixed name "SQLProcedures". The column list below starts with the eight result
			/// columns of the ODBC SQLProcedures catalog function, in the same names and order.
			/// </summary>
			public override string GetTableName()
			{
				string result = "SQLProcedures";
				return result;
			}
			
			/// <summary>
			/// Eleven columns: the eight ODBC result columns, then IMPLEMENTATION, DEFINITION and
			/// MODULE_NAME. The table also gets a three-part index and a one-part index.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn ODBCProcColumn = default(TEDBColumn);
				TEDBIndex ODBCProcIndex = default(TEDBIndex);
				TEDBIndexColumn ODBCProcIndexColumn = default(TEDBIndexColumn);
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				// Catalog, schema and procedure name are all 40-character strings that ignore
				// case.
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCProcColumn.Name = "PROCEDURE_CAT";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCProcColumn.Length = 40;
				ODBCProcColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCProcColumn.Name = "PROCEDURE_SCHEM";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCProcColumn.Length = 40;
				ODBCProcColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCProcColumn.Name = "PROCEDURE_NAME";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCProcColumn.Length = 40;
				ODBCProcColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				// The three counts and PROCEDURE_TYPE are dtUInt16, so each holds 0 to 65535 and
				// has no Length.
				ODBCProcColumn.Name = "NUM_INPUT_PARAMS";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCProcColumn.Name = "NUM_OUTPUT_PARAMS";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCProcColumn.Name = "NUM_RESULT_SETS";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				// Memo columns set SubType instead of Length and IgnoreCase. REMARKS and
				// DEFINITION both use ms150.
				ODBCProcColumn.Name = "REMARKS";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtMemo;
				ODBCProcColumn.SubType = Borland.Vcl.TEDBMemoSubType.ms150;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCProcColumn.Name = "PROCEDURE_TYPE";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				// IMPLEMENTATION is a 15-character string, the same width as Privilege in the
				// privilege tables.
				ODBCProcColumn.Name = "IMPLEMENTATION";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCProcColumn.Length = 15;
				ODBCProcColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCProcColumn.Name = "DEFINITION";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtMemo;
				ODBCProcColumn.SubType = Borland.Vcl.TEDBMemoSubType.ms150;
				TableToUse.Columns.Add(ODBCProcColumn);
				ODBCProcColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				// MODULE_NAME, at 60 characters, is the widest string column in this table.
				ODBCProcColumn.Name = "MODULE_NAME";
				ODBCProcColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCProcColumn.Length = 60;
				ODBCProcColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCProcColumn);
				// The index "ODBC" gets three index columns, at positions 1, 2 and 3, added in
				// that order. All three come from the Columns list built above.
				ODBCProcIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ODBCProcIndex.Name = "ODBC";
				ODBCProcIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ODBCProcIndexColumn = (TEDBIndexColumn)(ODBCProcIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCProcIndexColumn.SourceColumn = TableToUse.Columns[1];
				ODBCProcIndex.IndexColumns.Add(ODBCProcIndexColumn);
				ODBCProcIndexColumn = (TEDBIndexColumn)(ODBCProcIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCProcIndexColumn.SourceColumn = TableToUse.Columns[2];
				ODBCProcIndex.IndexColumns.Add(ODBCProcIndexColumn);
				ODBCProcIndexColumn = (TEDBIndexColumn)(ODBCProcIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCProcIndexColumn.SourceColumn = TableToUse.Columns[3];
				ODBCProcIndex.IndexColumns.Add(ODBCProcIndexColumn);
				TableToUse.Indexes.Add(ODBCProcIndex);
				// A second index, on position 3 alone, so that column can be used without the
				// first two parts of the "ODBC" index.
				ODBCProcIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ODBCProcIndex.Name = "PROCEDURE_NAME";
				ODBCProcIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ODBCProcIndexColumn = (TEDBIndexColumn)(ODBCProcIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCProcIndexColumn.SourceColumn = TableToUse.Columns[3];
				ODBCProcIndex.IndexColumns.Add(ODBCProcIndexColumn);
				TableToUse.Indexes.Add(ODBCProcIndex);
			}
			
			/// <summary>
			/// Same sp trio as the other classes: each overload builds a new TEDBODBCProcedures
			/// with the matching constructor and returns it as object.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = null;
				result = new TEDBODBCProcedures(OwnerConfig, OwnerCatalog);
				return result;
			}
			
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = null;
				result = new TEDBODBCProcedures(OwnerConfig);
				return result;
			}
			
			public virtual object sp()
			{
				object result = null;
				result = new TEDBODBCProcedures();
				return result;
			}
		}
	}
	
	
	/// <summary>
	/// Derives from TEDBRoutines rather than a columns base, just as TEDBODBCProcedures does. It
	/// differs from that class only in table name and layout.
	/// </summary>
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBODBCProcedureColumns : TEDBRoutines 
	{
		
		static TEDBODBCProcedureColumns()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		public TEDBODBCProcedureColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
			base(OwnerConfig, OwnerCatalog)
		{
		}
		
		public TEDBODBCProcedureColumns(TEDBConfig OwnerConfig) : 
			base(OwnerConfig)
		{
		}
		
		public TEDBODBCProcedureColumns()
		{
		}
		/// <summary>
		/// Same base (TEDBRoutines.gt) and FClassParent (gt.zf) as the TEDBODBCProcedures
		/// descriptor.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class MetaClass : TEDBRoutines.gt
		{
			public static MetaClass Instance;
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBODBCProcedureColumns).TypeHandle;
				FClassParent = TEDBRoutines.gt.zf;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCProcedureColumns).TypeHandle);
			}
			
			/// <summary>
			/// Fixed name "SQLProcedureColumns". The first nineteen columns below follow the result
			/// columns of the ODBC SQLProcedureColumns function in name and order.
			/// </summary>
			public override string GetTableName()
			{
				string result = "SQLProcedureColumns";
				return result;
			}
			
			/// <summary>
			/// Twenty columns: the nineteen ODBC result columns, then COLLATION. There are three
			/// indexes, one with four parts and two with one part each.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn ODBCColColumn = default(TEDBColumn);
				TEDBIndex ODBCColIndex = default(TEDBIndex);
				TEDBIndexColumn ODBCColIndexColumn = default(TEDBIndexColumn);
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "PROCEDURE_CAT";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCColColumn.Length = 40;
				ODBCColColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "PROCEDURE_SCHEM";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCColColumn.Length = 40;
				ODBCColColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "PROCEDURE_NAME";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCColColumn.Length = 40;
				ODBCColColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "COLUMN_NAME";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCColColumn.Length = 40;
				ODBCColColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCColColumn);
				// COLUMN_TYPE, DATA_TYPE and the other code-like values are dtUInt16. Sizes and
				// positions such as COLUMN_SIZE, BUFFER_LENGTH, CHAR_OCTET_LENGTH and
				// ORDINAL_POSITION use dtUInt32.
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "COLUMN_TYPE";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "DATA_TYPE";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				// TYPE_NAME is 30 characters, the same width as the Type column in ViewColumns and
				// ProcedureParams.
				ODBCColColumn.Name = "TYPE_NAME";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCColColumn.Length = 30;
				ODBCColColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "COLUMN_SIZE";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "BUFFER_LENGTH";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "DECIMAL_DIGITS";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "NUM_PREC_RADIX";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "NULLABLE";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCColColumn);
				// REMARKS and COLUMN_DEF are memos with SubType ms150 and no Length, like the memo
				// columns in SQLProcedures.
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "REMARKS";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtMemo;
				ODBCColColumn.SubType = Borland.Vcl.TEDBMemoSubType.ms150;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "COLUMN_DEF";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtMemo;
				ODBCColColumn.SubType = Borland.Vcl.TEDBMemoSubType.ms150;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "SQL_DATA_TYPE";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "SQL_DATETIME_SUB";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt16;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "CHAR_OCTET_LENGTH";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ODBCColColumn.Name = "ORDINAL_POSITION";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				// IS_NULLABLE is limited to 3 characters and ignores case.
				ODBCColColumn.Name = "IS_NULLABLE";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCColColumn.Length = 3;
				ODBCColColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCColColumn);
				ODBCColColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				// COLLATION is the one column added after the ODBC set, at 40 characters like the
				// name columns.
				ODBCColColumn.Name = "COLLATION";
				ODBCColColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ODBCColColumn.Length = 40;
				ODBCColColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ODBCColColumn);
				// The four parts of "ODBC" are positions 1, 2, 3 and 5. Position 4 is left out
				// here but gets its own index below, so inserting a column anywhere above changes
				// all three indexes.
				ODBCColIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ODBCColIndex.Name = "ODBC";
				ODBCColIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ODBCColIndexColumn = (TEDBIndexColumn)(ODBCColIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCColIndexColumn.SourceColumn = TableToUse.Columns[1];
				ODBCColIndex.IndexColumns.Add(ODBCColIndexColumn);
				ODBCColIndexColumn = (TEDBIndexColumn)(ODBCColIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCColIndexColumn.SourceColumn = TableToUse.Columns[2];
				ODBCColIndex.IndexColumns.Add(ODBCColIndexColumn);
				ODBCColIndexColumn = (TEDBIndexColumn)(ODBCColIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCColIndexColumn.SourceColumn = TableToUse.Columns[3];
				ODBCColIndex.IndexColumns.Add(ODBCColIndexColumn);
				ODBCColIndexColumn = (TEDBIndexColumn)(ODBCColIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCColIndexColumn.SourceColumn = TableToUse.Columns[5];
				ODBCColIndex.IndexColumns.Add(ODBCColIndexColumn);
				TableToUse.Indexes.Add(ODBCColIndex);
				// Single-column index on position 3, named PROCEDURE_NAME.
				ODBCColIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ODBCColIndex.Name = "PROCEDURE_NAME";
				ODBCColIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ODBCColIndexColumn = (TEDBIndexColumn)(ODBCColIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCColIndexColumn.SourceColumn = TableToUse.Columns[3];
				ODBCColIndex.IndexColumns.Add(ODBCColIndexColumn);
				TableToUse.Indexes.Add(ODBCColIndex);
				// Single-column index on position 4, named COLUMN_NAME. This is the only index
				// that covers that position.
				ODBCColIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ODBCColIndex.Name = "COLUMN_NAME";
				ODBCColIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ODBCColIndexColumn = (TEDBIndexColumn)(ODBCColIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ODBCColIndexColumn.SourceColumn = TableToUse.Columns[4];
				ODBCColIndex.IndexColumns.Add(ODBCColIndexColumn);
				TableToUse.Indexes.Add(ODBCColIndex);
			}
			
			/// <summary>
			/// Returns a new TEDBODBCProcedureColumns built with both owners, typed as object.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = null;
				result = new TEDBODBCProcedureColumns(OwnerConfig, OwnerCatalog);
				return result;
			}
			
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = null;
				result = new TEDBODBCProcedureColumns(OwnerConfig);
				return result;
			}
			
			public virtual object sp()
			{
				object result = null;
				result = new TEDBODBCProcedureColumns();
				return result;
			}
		}
	}
	
	
	// Procedures
	
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBProcedureParams : TEDBRoutineParams 
	{
		
		/// <summary>
		/// TEDBProcedureParams derives from TEDBRoutineParams and only forwards constructor
		/// arguments. Like every class here, its static constructor forces the unit's static setup
		/// first.
		/// </summary>
		static TEDBProcedureParams()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		public TEDBProcedureParams(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
			base(OwnerConfig, OwnerCatalog)
		{
		}
		
		public TEDBProcedureParams(TEDBConfig OwnerConfig) : 
			base(OwnerConfig)
		{
		}
		
		public TEDBProcedureParams()
		{
		}
		/// <summary>
		/// Descriptor derived from TEDBRoutineParams.gc, with FClassParent taken from gc.yo. Its
		/// static Instance is built before the outer class's static constructor is forced.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class MetaClass : TEDBRoutineParams.gc
		{
			public static MetaClass Instance;
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBProcedureParams).TypeHandle;
				FClassParent = TEDBRoutineParams.gc.yo;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBProcedureParams).TypeHandle);
			}
			
			/// <summary>
			/// Fixed name "ProcedureParams".
			/// </summary>
			public override string GetTableName()
			{
				string result = "ProcedureParams";
				return result;
			}
			
			/// <summary>
			/// Nine columns. The last five (Type, Collation, Length, Precision, Scale) have the
			/// same types and widths as the end of the ViewColumns layout. In place of Origin this
			/// table has a Description memo and a 15-character Mode string.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn ProcedureParamColumn = default(TEDBColumn);
				TEDBIndex ProcedureParamIndex = default(TEDBIndex);
				TEDBIndexColumn ProcedureParamIndexColumn = default(TEDBIndexColumn);
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				ProcedureParamColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedureParamColumn.Name = "ProcedureName";
				ProcedureParamColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ProcedureParamColumn.Length = 40;
				ProcedureParamColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ProcedureParamColumn);
				ProcedureParamColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedureParamColumn.Name = "Name";
				ProcedureParamColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ProcedureParamColumn.Length = 40;
				ProcedureParamColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ProcedureParamColumn);
				ProcedureParamColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedureParamColumn.Name = "Description";
				// Description is a memo with SubType ms150, so it sets no Length or IgnoreCase.
				ProcedureParamColumn.DataType = Borland.Vcl.TEDBDataType.dtMemo;
				ProcedureParamColumn.SubType = Borland.Vcl.TEDBMemoSubType.ms150;
				TableToUse.Columns.Add(ProcedureParamColumn);
				ProcedureParamColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedureParamColumn.Name = "Mode";
				ProcedureParamColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ProcedureParamColumn.Length = 15;
				ProcedureParamColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ProcedureParamColumn);
				ProcedureParamColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedureParamColumn.Name = "Type";
				ProcedureParamColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ProcedureParamColumn.Length = 30;
				ProcedureParamColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ProcedureParamColumn);
				ProcedureParamColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedureParamColumn.Name = "Collation";
				ProcedureParamColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ProcedureParamColumn.Length = 40;
				ProcedureParamColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ProcedureParamColumn);
				ProcedureParamColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				// Length, Precision and Scale are dtUInt32 data columns with no Length property
				// set.
				ProcedureParamColumn.Name = "Length";
				ProcedureParamColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ProcedureParamColumn);
				ProcedureParamColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedureParamColumn.Name = "Precision";
				ProcedureParamColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ProcedureParamColumn);
				ProcedureParamColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedureParamColumn.Name = "Scale";
				ProcedureParamColumn.DataType = Borland.Vcl.TEDBDataType.dtUInt32;
				TableToUse.Columns.Add(ProcedureParamColumn);
				// Two single-column indexes, on positions 1 and 2, following the same pattern as
				// ViewColumns. Both depend on the Add order above.
				ProcedureParamIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ProcedureParamIndex.Name = "ProcedureName";
				ProcedureParamIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ProcedureParamIndexColumn = (TEDBIndexColumn)(ProcedureParamIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ProcedureParamIndexColumn.SourceColumn = TableToUse.Columns[1];
				ProcedureParamIndex.IndexColumns.Add(ProcedureParamIndexColumn);
				TableToUse.Indexes.Add(ProcedureParamIndex);
				ProcedureParamIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ProcedureParamIndex.Name = "Name";
				ProcedureParamIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ProcedureParamIndexColumn = (TEDBIndexColumn)(ProcedureParamIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ProcedureParamIndexColumn.SourceColumn = TableToUse.Columns[2];
				ProcedureParamIndex.IndexColumns.Add(ProcedureParamIndexColumn);
				TableToUse.Indexes.Add(ProcedureParamIndex);
			}
			
			/// <summary>
			/// Builds a new TEDBProcedureParams with both owners and returns it as object.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = null;
				result = new TEDBProcedureParams(OwnerConfig, OwnerCatalog);
				return result;
			}
			
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = null;
				result = new TEDBProcedureParams(OwnerConfig);
				return result;
			}
			
			public virtual object sp()
			{
				object result = null;
				result = new TEDBProcedureParams();
				return result;
			}
		}
	}
	
	
	/// <summary>
	/// Same shape as TEDBViewPrivileges: it derives from TEDBPrivileges and has only config-only
	/// and parameterless constructors.
	/// </summary>
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBProcedurePrivileges : TEDBPrivileges 
	{
		
		static TEDBProcedurePrivileges()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		public TEDBProcedurePrivileges(TEDBConfig OwnerConfig) : 
			base(OwnerConfig)
		{
		}
		
		public TEDBProcedurePrivileges()
		{
		}
		/// <summary>
		/// Uses the same base (TEDBPrivileges.el) and FClassParent (el.wx) as the view-privileges
		/// descriptor.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class MetaClass : TEDBPrivileges.el
		{
			public static MetaClass Instance;
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBProcedurePrivileges).TypeHandle;
				FClassParent = TEDBPrivileges.el.wx;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBProcedurePrivileges).TypeHandle);
			}
			
			/// <summary>
			/// Fixed name "ProcedurePrivileges". This is the only value that sets this table apart
			/// from ViewPrivileges.
			/// </summary>
			public override string GetTableName()
			{
				string result = "ProcedurePrivileges";
				return result;
			}
			
			/// <summary>
			/// Column names, types, widths, buffer sizes and indexes match the ViewPrivileges
			/// BuildTable one for one. A change to one layout has to be copied by hand to keep the
			/// two tables alike.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn ProcedurePrivilegeColumn = default(TEDBColumn);
				TEDBIndex ProcedurePrivilegeIndex = default(TEDBIndex);
				TEDBIndexColumn ProcedurePrivilegeIndexColumn = default(TEDBIndexColumn);
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				ProcedurePrivilegeColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedurePrivilegeColumn.Name = "Name";
				ProcedurePrivilegeColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ProcedurePrivilegeColumn.Length = 40;
				ProcedurePrivilegeColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ProcedurePrivilegeColumn);
				ProcedurePrivilegeColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedurePrivilegeColumn.Name = "Privilege";
				ProcedurePrivilegeColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ProcedurePrivilegeColumn.Length = 15;
				ProcedurePrivilegeColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ProcedurePrivilegeColumn);
				ProcedurePrivilegeColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedurePrivilegeColumn.Name = "GrantedTo";
				ProcedurePrivilegeColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ProcedurePrivilegeColumn.Length = 40;
				ProcedurePrivilegeColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ProcedurePrivilegeColumn);
				ProcedurePrivilegeColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				ProcedurePrivilegeColumn.Name = "GrantedBy";
				ProcedurePrivilegeColumn.DataType = Borland.Vcl.TEDBDataType.dtString;
				ProcedurePrivilegeColumn.Length = 40;
				ProcedurePrivilegeColumn.IgnoreCase = true;
				TableToUse.Columns.Add(ProcedurePrivilegeColumn);
				ProcedurePrivilegeIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ProcedurePrivilegeIndex.Name = "Name";
				ProcedurePrivilegeIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ProcedurePrivilegeIndexColumn = (TEDBIndexColumn)(ProcedurePrivilegeIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				ProcedurePrivilegeIndexColumn.SourceColumn = TableToUse.Columns[1];
				ProcedurePrivilegeIndex.IndexColumns.Add(ProcedurePrivilegeIndexColumn);
				TableToUse.Indexes.Add(ProcedurePrivilegeIndex);
				ProcedurePrivilegeIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				ProcedurePrivilegeIndex.Name = "GrantedTo";
				ProcedurePrivilegeIndex.IndexType = Borland.Vcl.TEDBIndexType.itNormal;
				ProcedurePrivilegeIndexColumn = (TEDBIndexColumn)(ProcedurePrivilegeIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
				// As in ViewPrivileges, the indexes use positions 1 and 3, so the column between
				// them stays without an index.
				ProcedurePrivilegeIndexColumn.SourceColumn = TableToUse.Columns[3];
				ProcedurePrivilegeIndex.IndexColumns.Add(ProcedurePrivilegeIndexColumn);
				TableToUse.Indexes.Add(ProcedurePrivilegeIndex);
			}
			
			/// <summary>
			/// Only the config-only sp is overridden, because TEDBProcedurePrivileges has no
			/// constructor taking a catalog.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = null;
				result = new TEDBProcedurePrivileges(OwnerConfig);
				return result;
			}
			
			/// <summary>
			/// Also virtual rather than override, like the parameterless sp in every other
			/// descriptor here. It returns a TEDBProcedurePrivileges built with no owners.
			/// </summary>
			public virtual object sp()
			{
				object result = null;
				result = new TEDBProcedurePrivileges();
				return result;
			}
		}
	}
}
