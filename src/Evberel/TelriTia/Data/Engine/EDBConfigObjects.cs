/*
 * Defines six configuration object classes, each paired with a nested factory that names a catalog
 * table and lays out its columns and indexes. Each factory's BuildTable takes a catalog and a
 * table, sets the table's blob block size from the catalog's configuration character set, and
 * fixes three buffer limits. It then adds columns in a set order and adds single-column normal
 * indexes that pick their source column by position in that order. Static constructors chain:
 * touching a factory creates its Instance, then runs its owner class's static constructor, which
 * in turn runs edbconfig's. Each factory's xg override and InternalCreateObject return new
 * owner-class instances, with and without an owning TEDBConfig.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	#region TEDBLogEvents

	/// <summary>
	/// Config object type for the table its nested factory names LogEvents; it adds only
	/// constructors, so its behaviour comes from TEDBConfigObjects and its table layout from
	/// ConfigObjectFactory below.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBLogEvents : TEDBConfigObjects
	{
		/// <summary>
		/// Forces edbconfig's static constructor to run before any TEDBLogEvents code is used;
		/// RunClassConstructor does nothing if that constructor has already run.
		/// </summary>
		static TEDBLogEvents() 
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/*  TEDBLogEvents.Create  */
		public TEDBLogEvents(TEDBConfig OwnerConfig) : base((TEDBConfig) OwnerConfig)
		{
		}

		/*  TEDBLogEvents.Create  */
		public TEDBLogEvents() : base()
		{
		}

		#region TEDBLogEventsFactory

		/// <summary>
		/// Describes how to lay out and create TEDBLogEvents. It records the owner type's handle,
		/// returns the table name, builds the table's columns and indexes, and creates instances,
		/// overriding members of eh.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ConfigObjectFactory : eh
		{
			/// <summary>
			/// Single shared factory, assigned by the static constructor below before the owner
			/// class's static constructor is forced to run.
			/// </summary>
			public static ConfigObjectFactory Instance;

		    /*  TEDBLogEvents.ConfigObjectFactory.Create  */
		    public ConfigObjectFactory()
		    {
                // Stores the handle of the type this factory produces; the next line assigns
                // eh.aax to FClassParent, the same value every factory in this file assigns.
                FInstanceTypeHandle = typeof(TEDBLogEvents).TypeHandle;
                FClassParent = eh.aax;
		    }

		    /// <summary>
		    /// Instance is assigned first, then TEDBLogEvents' static constructor is forced. The
		    /// first touch of the factory therefore also runs edbconfig's static constructor
		    /// through the owner class, in that order.
		    /// </summary>
		    static ConfigObjectFactory() 
		    {
			    Instance = new TEDBLogEvents.ConfigObjectFactory();
			    RuntimeHelpers.RunClassConstructor(typeof(TEDBLogEvents).TypeHandle);
		    }

		    /*  TEDBLogEvents.ConfigObjectFactory.GetTableName  */
		    public override string GetTableName()
		    {
			    // This string is the table name BuildTable's layout belongs to; it matches the
			    // class name apart from the TEDB prefix.
			    string Result = "LogEvents";
			    return Result;
		    }

		    /*  TEDBLogEvents.ConfigObjectFactory.BuildTable  */
		    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		    {
			    // The blob block size is not fixed. It comes from GetMinBlockSize applied to the
			    // catalog's configuration character set, so catalogs set up with different
			    // character sets can get different block sizes from this same code.
			    TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
			    // The three buffer limits are constants: 4096 for rows, 8192 for indexes and 4096
			    // for blobs. Every factory in this file uses these same values.
			    TableToUse.MaxRowBufferSize = 4096;
			    TableToUse.MaxIndexBufferSize = 8192;
			    TableToUse.MaxBlobBufferSize = 4096;
			    TEDBColumn NewColumn;
			    {
				    // Each column takes the same steps: get a fresh column object from the table's
				    // column collection, set its name and type (and, for strings, a length and
				    // IgnoreCase), then add it. The order of the Add calls fixes each column's
				    // position, and the index block below depends on those positions.
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Category";
				    NewColumn.DataType = EDBDataType.dtString;
				    // Category is the shortest string here at 15 characters; the other strings in
				    // this table use 40 or 16.
				    NewColumn.Length = 15;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Function";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "ErrorCode";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Description";
				    // Unlike the string columns, this blob column gets no Length, so this method
				    // sets no size for it.
				    NewColumn.DataType = EDBDataType.dtBlob;
				    // The CLOB subtype marks this blob column as holding text.
				    NewColumn.SubType = TEDBDataSubType.stClob;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "LogTimeStamp";
				    NewColumn.DataType = EDBDataType.dtDateTime;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Version";
				    NewColumn.DataType = EDBDataType.dtFloat;
				    // Scale 2 is set on this float column; each float column in this file
				    // (Version, CatalogVersion, HitRatio) gets the same scale.
				    NewColumn.Scale = 2;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Build";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "ProductType";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "User";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Process";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "ThreadID";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "SessionID";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "SessionName";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "SessionDescription";
				    NewColumn.DataType = EDBDataType.dtBlob;
				    NewColumn.SubType = TEDBDataSubType.stClob;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // IPAddress is limited to 16 characters and compared without case, like the
				    // other strings in this table.
				    NewColumn.Name = "IPAddress";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 16;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Encrypted";
				    NewColumn.DataType = EDBDataType.dtBoolean;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
			    }
			    // Each index below is a normal index over one column, built the same way: get a
			    // new index, name it, set itNormal, create one index column with its source
			    // column, add that to the index, then add the index to the table.
			    TEDBIndex NewIndex;
			    TEDBIndexColumn NewIndexColumn;
			    {
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "Category";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    // The source column is chosen by position, not by name. The numbers in this
				    // block match the Add order above when counted from 1 (Category 1, Version 6,
				    // User 9, Process 10), so adding or moving a column above must be mirrored
				    // here.
				    NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "Version";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    // Version is sixth in the Add order: Category, Function, ErrorCode,
				    // Description, LogTimeStamp, Version.
				    NewIndexColumn.SourceColumn = TableToUse.Columns[6];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "User";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    // Counting on from Version, Build is 7, ProductType 8, User 9, and Process is
				    // 10 for the last index.
				    NewIndexColumn.SourceColumn = TableToUse.Columns[9];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "Process";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[10];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
			    }
		    }

		    /*  TEDBLogEvents.ConfigObjectFactory.InternalCreateObject  */
		    public override object xg(TEDBConfig OwnerConfig)
		    {
			    // Builds a TEDBLogEvents owned by the given config; the result is typed as object,
			    // so callers cast it back.
			    object Result = (object) new TEDBLogEvents(OwnerConfig);
			    return Result;
		    }

		    /*  TEDBLogEvents.ConfigObjectFactory.InternalCreateObject  */
		    public virtual object InternalCreateObject()
		    {
			    // Same as xg but uses the parameterless constructor, so the new object has no
			    // owning config. This method is declared virtual rather than override, so it
			    // introduces its own slot instead of overriding one from eh.
			    object Result = (object) new TEDBLogEvents();
			    return Result;
		    }
		}

		#endregion

	}
	#endregion



	#region TEDBBackups

	/// <summary>
	/// Config object type for the table its nested factory names Backups; like the other classes in
	/// this file, it only passes the owning config through to TEDBConfigObjects.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBBackups : TEDBConfigObjects
	{
		/// <summary>
		/// Forces edbconfig's static constructor before TEDBBackups is first used, as every owner
		/// class in this file does.
		/// </summary>
		static TEDBBackups() 
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/*  TEDBBackups.Create  */
		public TEDBBackups(TEDBConfig OwnerConfig) : base((TEDBConfig) OwnerConfig)
		{
		}

		/*  TEDBBackups.Create  */
		public TEDBBackups() : base()
		{
		}

		#region TEDBBackupsFactory

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ConfigObjectFactory : eh
		{
			public static ConfigObjectFactory Instance;

		    /*  TEDBBackups.ConfigObjectFactory.Create  */
		    public ConfigObjectFactory()
		    {
                FInstanceTypeHandle = typeof(TEDBBackups).TypeHandle;
                FClassParent = eh.aax;
		    }

		    /// <summary>
		    /// Same chain as the other factories: Instance is set, then TEDBBackups' static
		    /// constructor runs, which in turn runs edbconfig's.
		    /// </summary>
		    static ConfigObjectFactory() 
		    {
			    Instance = new TEDBBackups.ConfigObjectFactory();
			    RuntimeHelpers.RunClassConstructor(typeof(TEDBBackups).TypeHandle);
		    }

		    /*  TEDBBackups.ConfigObjectFactory.GetTableName  */
		    public override string GetTableName()
		    {
			    string Result = "Backups";
			    return Result;
		    }

		    /*  TEDBBackups.ConfigObjectFactory.BuildTable  */
		    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		    {
			    // Layout starts with the character-set-dependent blob block size and the fixed
			    // 4096/8192/4096 buffer limits shared by all factories here.
			    TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
			    TableToUse.MaxRowBufferSize = 4096;
			    TableToUse.MaxIndexBufferSize = 8192;
			    TableToUse.MaxBlobBufferSize = 4096;
			    TEDBColumn NewColumn;
			    {
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // Name and DatabasePath allow 255 characters, the longest string columns in
				    // this file; the others use 40, 16 or 15.
				    NewColumn.Name = "Name";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 255;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Description";
				    NewColumn.DataType = EDBDataType.dtBlob;
				    NewColumn.SubType = TEDBDataSubType.stClob;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "DatabaseName";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "DatabasePath";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 255;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "CreatedOn";
				    NewColumn.DataType = EDBDataType.dtDateTime;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // CreatedBy, here and in the Updates table, is the only string column in this
				    // file that leaves IgnoreCase unset, so it keeps whatever setting a fresh
				    // column from GetNewObject has.
				    NewColumn.Name = "CreatedBy";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "CompressionLevel";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // Size is a 64-bit integer, unlike the 32-bit CompressionLevel and NumTables
				    // around it.
				    NewColumn.Name = "Size";
				    NewColumn.DataType = EDBDataType.dtInt64;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // IncludesCatalog and CatalogVersion are the two columns this table has that
				    // the Updates table lacks; its other columns match Updates in name, type and
				    // order.
				    NewColumn.Name = "IncludesCatalog";
				    NewColumn.DataType = EDBDataType.dtBoolean;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "CatalogVersion";
				    NewColumn.DataType = EDBDataType.dtFloat;
				    NewColumn.Scale = 2;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "NumTables";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // Tables is this table's second text blob after Description, and like it gets
				    // no Length.
				    NewColumn.Name = "Tables";
				    NewColumn.DataType = EDBDataType.dtBlob;
				    NewColumn.SubType = TEDBDataSubType.stClob;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
			    }
			    TEDBIndex NewIndex;
			    TEDBIndexColumn NewIndexColumn;
			    {
				    // Two indexes: Name at position 1 and CreatedOn at position 5 (Name,
				    // Description, DatabaseName, DatabasePath, CreatedOn). Inserting a column
				    // before CreatedOn would move the second index onto another column.
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "Name";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "CreatedOn";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[5];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
			    }
		    }

		    /*  TEDBBackups.ConfigObjectFactory.InternalCreateObject  */
		    public override object xg(TEDBConfig OwnerConfig)
		    {
			    // Returns a TEDBBackups owned by the given config, typed as object.
			    object Result = (object) new TEDBBackups(OwnerConfig);
			    return Result;
		    }

		    /*  TEDBBackups.ConfigObjectFactory.InternalCreateObject  */
		    public virtual object InternalCreateObject()
		    {
			    // Parameterless counterpart of xg; the new TEDBBackups has no owning config.
			    object Result = (object) new TEDBBackups();
			    return Result;
		    }
		}

		#endregion

	}
	#endregion



	#region TEDBServerSessions

	/// <summary>
	/// Config object type for the table its nested factory names ServerSessions; it only forwards
	/// the owning config to TEDBConfigObjects.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBServerSessions : TEDBConfigObjects
	{
		static TEDBServerSessions() 
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/*  TEDBServerSessions.Create  */
		public TEDBServerSessions(TEDBConfig OwnerConfig) : base((TEDBConfig) OwnerConfig)
		{
		}

		/*  TEDBServerSessions.Create  */
		public TEDBServerSessions() : base()
		{
		}

		#region TEDBServerSessionsFactory

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ConfigObjectFactory : eh
		{
			public static ConfigObjectFactory Instance;

		    /*  TEDBServerSessions.ConfigObjectFactory.Create  */
		    public ConfigObjectFactory()
		    {
                FInstanceTypeHandle = typeof(TEDBServerSessions).TypeHandle;
                FClassParent = eh.aax;
		    }

		    static ConfigObjectFactory() 
		    {
			    // Sets the shared factory, then forces TEDBServerSessions' static constructor,
			    // which in turn forces edbconfig's.
			    Instance = new TEDBServerSessions.ConfigObjectFactory();
			    RuntimeHelpers.RunClassConstructor(typeof(TEDBServerSessions).TypeHandle);
		    }

		    /*  TEDBServerSessions.ConfigObjectFactory.GetTableName  */
		    public override string GetTableName()
		    {
			    string Result = "ServerSessions";
			    return Result;
		    }

		    /*  TEDBServerSessions.ConfigObjectFactory.BuildTable  */
		    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		    {
			    // Same block size rule and buffer limits as the other factories in this file.
			    TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
			    TableToUse.MaxRowBufferSize = 4096;
			    TableToUse.MaxIndexBufferSize = 8192;
			    TableToUse.MaxBlobBufferSize = 4096;
			    TEDBColumn NewColumn;
			    {
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // ID is a plain 32-bit integer column. Nothing here marks it unique, and the
				    // ID index below is a normal index.
				    NewColumn.Name = "ID";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Name";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Description";
				    NewColumn.DataType = EDBDataType.dtBlob;
				    NewColumn.SubType = TEDBDataSubType.stClob;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Created";
				    NewColumn.DataType = EDBDataType.dtDateTime;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "LastConnected";
				    NewColumn.DataType = EDBDataType.dtDateTime;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // Connected and Encrypted are booleans; the LogEvents table also has an
				    // Encrypted column of the same type.
				    NewColumn.Name = "Connected";
				    NewColumn.DataType = EDBDataType.dtBoolean;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Encrypted";
				    NewColumn.DataType = EDBDataType.dtBoolean;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // IPAddress gets 16 characters and case-insensitive comparison, matching the
				    // LogEvents table's column of that name.
				    NewColumn.Name = "IPAddress";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 16;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "User";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Process";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
			    }
			    TEDBIndex NewIndex;
			    TEDBIndexColumn NewIndexColumn;
			    {
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "ID";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    // ID at position 1 and Name at position 2 are indexed. The remaining eight of
				    // the ten columns have no index, so changing the order of the first two
				    // columns would swap what these indexes cover.
				    NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "Name";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[2];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
			    }
		    }

		    /*  TEDBServerSessions.ConfigObjectFactory.InternalCreateObject  */
		    public override object xg(TEDBConfig OwnerConfig)
		    {
			    // Returns a TEDBServerSessions owned by the given config, typed as object.
			    object Result = (object) new TEDBServerSessions(OwnerConfig);
			    return Result;
		    }

		    /*  TEDBServerSessions.ConfigObjectFactory.InternalCreateObject  */
		    public virtual object InternalCreateObject()
		    {
			    object Result = (object) new TEDBServerSessions();
			    return Result;
		    }
		}

		#endregion

	}
	#endregion



	#region TEDBServerSessionLocks

	/// <summary>
	/// Config object type for the table its nested factory names ServerSessionLocks; it only
	/// forwards the owning config to TEDBConfigObjects.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBServerSessionLocks : TEDBConfigObjects
	{
		static TEDBServerSessionLocks() 
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/*  TEDBServerSessionLocks.Create  */
		public TEDBServerSessionLocks(TEDBConfig OwnerConfig) : base((TEDBConfig) OwnerConfig)
		{
		}

		/*  TEDBServerSessionLocks.Create  */
		public TEDBServerSessionLocks() : base()
		{
		}

		#region TEDBServerSessionLocksFactory

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ConfigObjectFactory : eh
		{
			public static ConfigObjectFactory Instance;

		    /*  TEDBServerSessionLocks.ConfigObjectFactory.Create  */
		    public ConfigObjectFactory()
		    {
                FInstanceTypeHandle = typeof(TEDBServerSessionLocks).TypeHandle;
                FClassParent = eh.aax;
		    }

		    static ConfigObjectFactory() 
		    {
			    // Instance is assigned before the owner class's static constructor is forced, the
			    // same order every factory here uses.
			    Instance = new TEDBServerSessionLocks.ConfigObjectFactory();
			    RuntimeHelpers.RunClassConstructor(typeof(TEDBServerSessionLocks).TypeHandle);
		    }

		    /*  TEDBServerSessionLocks.ConfigObjectFactory.GetTableName  */
		    public override string GetTableName()
		    {
			    string Result = "ServerSessionLocks";
			    return Result;
		    }

		    /*  TEDBServerSessionLocks.ConfigObjectFactory.BuildTable  */
		    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		    {
			    // Same block size rule and buffer limits as the other factories in this file.
			    TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
			    TableToUse.MaxRowBufferSize = 4096;
			    TableToUse.MaxIndexBufferSize = 8192;
			    TableToUse.MaxBlobBufferSize = 4096;
			    TEDBColumn NewColumn;
			    {
				    // SessionID, SessionName and DatabaseName open this table with the same types,
				    // lengths and order as the ServerSessionStatistics table, so both tables index
				    // them at positions 1 to 3.
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "SessionID";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "SessionName";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "DatabaseName";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "ObjectName";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // ObjectType and LockType are 15-character case-insensitive strings, the same
				    // length as the LogEvents Category column.
				    NewColumn.Name = "ObjectType";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 15;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "LockType";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 15;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // Number is a 32-bit integer and, like ObjectName, ObjectType and LockType,
				    // has no index below.
				    NewColumn.Name = "Number";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
			    }
			    TEDBIndex NewIndex;
			    TEDBIndexColumn NewIndexColumn;
			    {
				    // Three indexes over positions 1 to 3: SessionID, SessionName and
				    // DatabaseName.
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "SessionID";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "SessionName";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[2];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "DatabaseName";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[3];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
			    }
		    }

		    /*  TEDBServerSessionLocks.ConfigObjectFactory.InternalCreateObject  */
		    public override object xg(TEDBConfig OwnerConfig)
		    {
			    // Returns a TEDBServerSessionLocks owned by the given config, typed as object.
			    object Result = (object) new TEDBServerSessionLocks(OwnerConfig);
			    return Result;
		    }

		    /*  TEDBServerSessionLocks.ConfigObjectFactory.InternalCreateObject  */
		    public virtual object InternalCreateObject()
		    {
			    object Result = (object) new TEDBServerSessionLocks();
			    return Result;
		    }
		}

		#endregion

	}
	#endregion



	#region TEDBServerStatistics

	/// <summary>
	/// Config object type for the table its nested factory names ServerSessionStatistics; it only
	/// forwards the owning config to TEDBConfigObjects.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBServerStatistics : TEDBConfigObjects
	{
		static TEDBServerStatistics() 
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/*  TEDBServerStatistics.Create  */
		public TEDBServerStatistics(TEDBConfig OwnerConfig) : base((TEDBConfig) OwnerConfig)
		{
		}

		/*  TEDBServerStatistics.Create  */
		public TEDBServerStatistics() : base()
		{
		}

		#region TEDBServerStatisticsFactory

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ConfigObjectFactory : eh
		{
			public static ConfigObjectFactory Instance;

		    /*  TEDBServerStatistics.ConfigObjectFactory.Create  */
		    public ConfigObjectFactory()
		    {
                FInstanceTypeHandle = typeof(TEDBServerStatistics).TypeHandle;
                FClassParent = eh.aax;
		    }

		    static ConfigObjectFactory() 
		    {
			    Instance = new TEDBServerStatistics.ConfigObjectFactory();
			    RuntimeHelpers.RunClassConstructor(typeof(TEDBServerStatistics).TypeHandle);
		    }

		    /*  TEDBServerStatistics.ConfigObjectFactory.GetTableName  */
		    public override string GetTableName()
		    {
			    // The table name is ServerSessionStatistics, which does not follow the class name
			    // TEDBServerStatistics as the other factories' names do, so lookups by table name
			    // must use this string.
			    string Result = "ServerSessionStatistics";
			    return Result;
		    }

		    /*  TEDBServerStatistics.ConfigObjectFactory.BuildTable  */
		    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		    {
			    // Same block size rule and buffer limits as the other factories in this file.
			    TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
			    TableToUse.MaxRowBufferSize = 4096;
			    TableToUse.MaxIndexBufferSize = 8192;
			    TableToUse.MaxBlobBufferSize = 4096;
			    TEDBColumn NewColumn;
			    {
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "SessionID";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "SessionName";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "DatabaseName";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "TableName";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // BufferMgr is a 40-character case-insensitive string. MaxBufferSize and
				    // CurrentBufferSize that follow are 32-bit, while every count after them
				    // except HitRatio is 64-bit.
				    NewColumn.Name = "BufferMgr";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "MaxBufferSize";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "CurrentBufferSize";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Hits";
				    NewColumn.DataType = EDBDataType.dtInt64;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Misses";
				    NewColumn.DataType = EDBDataType.dtInt64;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // HitRatio is declared as a float with scale 2; this method only defines the
				    // column and computes no value for it.
				    NewColumn.Name = "HitRatio";
				    NewColumn.DataType = EDBDataType.dtFloat;
				    NewColumn.Scale = 2;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Reads";
				    NewColumn.DataType = EDBDataType.dtInt64;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "BytesRead";
				    NewColumn.DataType = EDBDataType.dtInt64;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Writes";
				    NewColumn.DataType = EDBDataType.dtInt64;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "BytesWritten";
				    NewColumn.DataType = EDBDataType.dtInt64;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
			    }
			    TEDBIndex NewIndex;
			    TEDBIndexColumn NewIndexColumn;
			    {
				    // Four indexes on positions 1 to 4 (SessionID, SessionName, DatabaseName,
				    // TableName); positions 5 to 14 stay unindexed.
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "SessionID";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "SessionName";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[2];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "DatabaseName";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[3];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "TableName";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[4];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
			    }
		    }

		    /*  TEDBServerStatistics.ConfigObjectFactory.InternalCreateObject  */
		    public override object xg(TEDBConfig OwnerConfig)
		    {
			    // Returns a TEDBServerStatistics owned by the given config, typed as object.
			    object Result = (object) new TEDBServerStatistics(OwnerConfig);
			    return Result;
		    }

		    /*  TEDBServerStatistics.ConfigObjectFactory.InternalCreateObject  */
		    public virtual object InternalCreateObject()
		    {
			    object Result = (object) new TEDBServerStatistics();
			    return Result;
		    }
		}

		#endregion

	}
	#endregion



	#region TEDBUpdates

	/// <summary>
	/// Config object type for the table its nested factory names Updates; it only forwards the
	/// owning config to TEDBConfigObjects.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBUpdates : TEDBConfigObjects
	{
		static TEDBUpdates() 
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/*  TEDBUpdates.Create  */
		public TEDBUpdates(TEDBConfig OwnerConfig) : base((TEDBConfig) OwnerConfig)
		{
		}

		/*  TEDBUpdates.Create  */
		public TEDBUpdates() : base()
		{
		}

		#region TEDBUpdatesFactory

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ConfigObjectFactory : eh
		{
			public static ConfigObjectFactory Instance;

		    /*  TEDBUpdates.ConfigObjectFactory.Create  */
		    public ConfigObjectFactory()
		    {
                FInstanceTypeHandle = typeof(TEDBUpdates).TypeHandle;
                FClassParent = eh.aax;
		    }

		    static ConfigObjectFactory() 
		    {
			    // Sets the shared factory, then forces TEDBUpdates' static constructor, which in
			    // turn forces edbconfig's.
			    Instance = new TEDBUpdates.ConfigObjectFactory();
			    RuntimeHelpers.RunClassConstructor(typeof(TEDBUpdates).TypeHandle);
		    }

		    /*  TEDBUpdates.ConfigObjectFactory.GetTableName  */
		    public override string GetTableName()
		    {
			    string Result = "Updates";
			    return Result;
		    }

		    /*  TEDBUpdates.ConfigObjectFactory.BuildTable  */
		    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		    {
			    // Same block size rule and buffer limits as the other factories in this file.
			    TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
			    TableToUse.MaxRowBufferSize = 4096;
			    TableToUse.MaxIndexBufferSize = 8192;
			    TableToUse.MaxBlobBufferSize = 4096;
			    TEDBColumn NewColumn;
			    {
				    // The column list matches the Backups table without IncludesCatalog and
				    // CatalogVersion, so NumTables and Tables sit at positions 9 and 10 here
				    // instead of 11 and 12.
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Name";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 255;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Description";
				    NewColumn.DataType = EDBDataType.dtBlob;
				    NewColumn.SubType = TEDBDataSubType.stClob;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "DatabaseName";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "DatabasePath";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 255;
				    NewColumn.IgnoreCase = true;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "CreatedOn";
				    NewColumn.DataType = EDBDataType.dtDateTime;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    // CreatedBy again leaves IgnoreCase unset, matching the Backups table's column
				    // of the same name.
				    NewColumn.Name = "CreatedBy";
				    NewColumn.DataType = EDBDataType.dtString;
				    NewColumn.Length = 40;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "CompressionLevel";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Size";
				    NewColumn.DataType = EDBDataType.dtInt64;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "NumTables";
				    NewColumn.DataType = EDBDataType.dtInt32;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
				    NewColumn = (TEDBColumn) TableToUse.Columns.GetNewObject() as TEDBColumn;
				    NewColumn.Name = "Tables";
				    NewColumn.DataType = EDBDataType.dtBlob;
				    NewColumn.SubType = TEDBDataSubType.stClob;
				    TableToUse.Columns.Add((TEDBColumn) NewColumn);
			    }
			    TEDBIndex NewIndex;
			    TEDBIndexColumn NewIndexColumn;
			    {
				    // Name at position 1 and CreatedOn at position 5 are indexed. These positions
				    // equal the Backups ones because the two columns Updates omits come after
				    // CreatedOn.
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "Name";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
				    NewIndex = (TEDBIndex) TableToUse.Indexes.GetNewObject() as TEDBIndex;
				    NewIndex.Name = "CreatedOn";
				    NewIndex.IndexType = TEDBIndexType.itNormal;
				    NewIndexColumn = (TEDBIndexColumn) NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				    NewIndexColumn.SourceColumn = TableToUse.Columns[5];
				    NewIndex.IndexColumns.Add(NewIndexColumn);
				    TableToUse.Indexes.Add(NewIndex);
			    }
		    }

		    /*  TEDBUpdates.ConfigObjectFactory.InternalCreateObject  */
		    public override object xg(TEDBConfig OwnerConfig)
		    {
			    // Returns a TEDBUpdates owned by the given config, typed as object.
			    object Result = (object) new TEDBUpdates(OwnerConfig);
			    return Result;
		    }

		    /*  TEDBUpdates.ConfigObjectFactory.InternalCreateObject  */
		    public virtual object InternalCreateObject()
		    {
			    // Parameterless counterpart of xg; the new TEDBUpdates has no owning config.
			    object Result = (object) new TEDBUpdates();
			    return Result;
		    }
		}

		#endregion

	}
	#endregion

}
