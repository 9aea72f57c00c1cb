/*
 * Defines two privilege tables: one named "SQLTablePrivileges" with seven string columns and three
 * indexes, and one named "ViewPrivileges" with four string columns and two indexes. Each public
 * class is the row-holding type, built with or without an owning TEDBConfig. Each has a nested
 * descriptor that keeps one static instance, reports the table name, builds the columns and
 * indexes into a table it is given, and creates instances through xg. Static constructors chain:
 * using a descriptor first runs the outer class's static constructor, and that forces the
 * edbconfig unit's class constructor to run.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using Borland.Delphi;
	using Evberel.TelriTia.Data;
	using Evberel.TelriTia.Data.Engine.Units;
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// ODBC Compliant
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBODBCTablePrivileges : TEDBPrivileges
	{
		static TEDBODBCTablePrivileges()
		{
			// Forces the edbconfig unit's static setup to run before this type is used, so
			// unit-level state such as GetMinBlockSize's data is ready whichever class is touched
			// first.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}

		/// <summary>
		/// Passes the owning configuration to the TEDBPrivileges base; this is the constructor the
		/// descriptor's xg(OwnerConfig) uses.
		/// </summary>
		public TEDBODBCTablePrivileges(TEDBConfig OwnerConfig) : 
				base(OwnerConfig)
		{
		}

		/// <summary>
		/// Parameterless form, reached through the descriptor's xg() with no owning configuration.
		/// </summary>
		public TEDBODBCTablePrivileges() 
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class mn : TEDBPrivileges.ey
		{
			/// <summary>
			/// Shared descriptor instance, created when the static fields initialize, so code can
			/// reach the class-level operations without building a new descriptor.
			/// </summary>
			public static TEDBODBCTablePrivileges.mn ajb = new TEDBODBCTablePrivileges.mn();

			public mn()
			{
				// Records which runtime type this descriptor stands for, so each descriptor is
				// tied to exactly one table class.
				FInstanceTypeHandle = typeof(TEDBODBCTablePrivileges).TypeHandle;
				// Links this descriptor to the TEDBPrivileges.ey parent descriptor abo, which is
				// shared by both descriptors in this file.
				FClassParent = TEDBPrivileges.ey.abo;
			}

			static mn()
			{
				// Makes sure the outer class, and through it the edbconfig unit, is initialized
				// before this descriptor's static instance is used.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCTablePrivileges).TypeHandle);
			}

			public override string GetTableName()
			{
				string Result = null;
				// Fixed table name, independent of the catalog or configuration.
				Result = "SQLTablePrivileges";
				return Result;
			}

			/// <summary>
			/// BuildTable
			/// </summary>
			public override void BuildTable(Evberel.TelriTia.Data.Engine.TEDBCatalog CatalogToUse, Evberel.TelriTia.Data.Engine.TEDBBaseTable TableToUse)
			{
				// The blob block size comes from the catalog's configured character set, so the
				// same layout can get different block sizes in different catalogs.
				TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				// Buffer limits are fixed constants; the index buffer (8192) is twice the row and
				// blob buffers (4096 each).
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				Evberel.TelriTia.Data.Engine.TEDBColumn NewColumn;
				Evberel.TelriTia.Data.Engine.TEDBIndexColumn NewIndexColumn;
				Evberel.TelriTia.Data.Engine.TEDBIndex NewIndex;
				// Each column is created by the table's own collection, filled in, then added.
				// Adding order sets each column's position, and the indexes below rely on those
				// positions.
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "TABLE_CAT";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				// Every column in this table is a string compared without regard to case, so
				// lookups through the indexes are case-insensitive.
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "TABLE_SCHEM";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "TABLE_NAME";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "GRANTOR";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "GRANTEE";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "PRIVILEGE";
				NewColumn.DataType = EDBDataType.dtString;
				// The privilege column is narrower (15) than the 40-character name columns.
				NewColumn.Length = 15;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "IS_GRANTABLE";
				NewColumn.DataType = EDBDataType.dtString;
				// Width 3 is the narrowest column in this table.
				NewColumn.Length = 3;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				// Composite index built from four columns chosen by position; indexes must be
				// built after all columns are added, or the position lookups would find the wrong
				// column or none.
				NewIndex = (Evberel.TelriTia.Data.Engine.TEDBIndex)(TableToUse.Indexes.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndex);
				NewIndex.Name = "ODBC";
				NewIndex.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itNormal;
				NewIndexColumn = (Evberel.TelriTia.Data.Engine.TEDBIndexColumn)(NewIndex.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
				// Columns[...] picks by position in insertion order, so inserting, removing or
				// reordering a column above silently changes what this index covers.
				NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				NewIndexColumn = (Evberel.TelriTia.Data.Engine.TEDBIndexColumn)(NewIndex.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
				NewIndexColumn.SourceColumn = TableToUse.Columns[2];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				NewIndexColumn = (Evberel.TelriTia.Data.Engine.TEDBIndexColumn)(NewIndex.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
				NewIndexColumn.SourceColumn = TableToUse.Columns[3];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				NewIndexColumn = (Evberel.TelriTia.Data.Engine.TEDBIndexColumn)(NewIndex.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
				NewIndexColumn.SourceColumn = TableToUse.Columns[6];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				// The index is added to the table only after all its columns are attached.
				TableToUse.Indexes.Add(NewIndex);
				// Single-column index on position 3, which is also the third part of the composite
				// index above.
				NewIndex = (Evberel.TelriTia.Data.Engine.TEDBIndex)(TableToUse.Indexes.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndex);
				NewIndex.Name = "TABLE_NAME";
				NewIndex.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itNormal;
				NewIndexColumn = (Evberel.TelriTia.Data.Engine.TEDBIndexColumn)(NewIndex.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
				NewIndexColumn.SourceColumn = TableToUse.Columns[3];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);
				NewIndex = (Evberel.TelriTia.Data.Engine.TEDBIndex)(TableToUse.Indexes.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndex);
				NewIndex.Name = "GRANTEE";
				NewIndex.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itNormal;
				NewIndexColumn = (Evberel.TelriTia.Data.Engine.TEDBIndexColumn)(NewIndex.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
				// Position 5 is used only by this index.
				NewIndexColumn.SourceColumn = TableToUse.Columns[5];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);
			}

			/// <summary>
			/// NewInstance
			/// </summary>
			public override System.Object xg(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig)
			{
				System.Object Result = null;
				// Creates a table instance bound to the given configuration and returns it as a
				// plain object, so callers must cast.
				Result = new TEDBODBCTablePrivileges(OwnerConfig);
				return Result;
			}
			
			/// <summary>
			/// Declared virtual, not override, so it adds a separate parameterless factory beside
			/// the overridden xg(OwnerConfig) rather than replacing one.
			/// </summary>
			public virtual System.Object xg()
			{
				object Result = null;
				Result = new TEDBODBCTablePrivileges();
				return Result;
			}

		}
		
	}

	///<summary>
	///System data table for maintaining view privileges
	///</summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBViewPrivileges : TEDBPrivileges
	{
		static TEDBViewPrivileges()
		{
			// Same unit initialization as the table-privilege class, so either class can be used
			// first.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}

		public TEDBViewPrivileges(TEDBConfig OwnerConfig) : 
				base(OwnerConfig)
		{
		}

		public TEDBViewPrivileges() 
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class mr : TEDBPrivileges.ey
		{
			/// <summary>
			/// Shared descriptor instance for the view-privilege table.
			/// </summary>
			public static TEDBViewPrivileges.mr ajf = new TEDBViewPrivileges.mr();
			
			public mr()
			{
				// Ties this descriptor to TEDBViewPrivileges. Its parent is the same abo
				// descriptor that the table-privilege descriptor uses.
				FInstanceTypeHandle = typeof(TEDBViewPrivileges).TypeHandle;
				FClassParent = TEDBPrivileges.ey.abo;
			}

			static mr() 
			{
				// Initializes the outer view class, and through it the edbconfig unit, before the
				// descriptor is used.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBViewPrivileges).TypeHandle);
			}

			public override string GetTableName()
			{
				string Result = null;
				// Fixed name for the view privilege table.
				Result = "ViewPrivileges";
				return Result;
			}

			/// <summary>
			/// BuildTable
			/// </summary>
			public override void BuildTable(Evberel.TelriTia.Data.Engine.TEDBCatalog CatalogToUse, Evberel.TelriTia.Data.Engine.TEDBBaseTable TableToUse)
			{
				// Same sizing rules as the table-privilege layout: block size depends on the
				// catalog character set, and the buffer limits are fixed.
				TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				Evberel.TelriTia.Data.Engine.TEDBColumn NewColumn;
				Evberel.TelriTia.Data.Engine.TEDBIndexColumn NewIndexColumn;
				Evberel.TelriTia.Data.Engine.TEDBIndex NewIndex;
				// Four string columns, all case-insensitive. Their insertion order fixes the
				// positions the two indexes below refer to.
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "Name";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "Privilege";
				NewColumn.DataType = EDBDataType.dtString;
				// Privilege width 15 matches the privilege column of the other table.
				NewColumn.Length = 15;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "GrantedTo";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				NewColumn = (Evberel.TelriTia.Data.Engine.TEDBColumn)(TableToUse.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn);
				NewColumn.Name = "GrantedBy";
				NewColumn.DataType = EDBDataType.dtString;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);
				// Each index has one column, chosen by position; it must follow the column
				// additions.
				NewIndex = (Evberel.TelriTia.Data.Engine.TEDBIndex)(TableToUse.Indexes.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndex);
				NewIndex.Name = "Name";
				NewIndex.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itNormal;
				NewIndexColumn = (Evberel.TelriTia.Data.Engine.TEDBIndexColumn)(NewIndex.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
				NewIndexColumn.SourceColumn = TableToUse.Columns[1];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);
				NewIndex = (Evberel.TelriTia.Data.Engine.TEDBIndex)(TableToUse.Indexes.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndex);
				NewIndex.Name = "GrantedTo";
				NewIndex.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itNormal;
				NewIndexColumn = (Evberel.TelriTia.Data.Engine.TEDBIndexColumn)(NewIndex.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
				// Position 3 is chosen by its place in insertion order, so moving a column above
				// changes what this index covers.
				NewIndexColumn.SourceColumn = TableToUse.Columns[3];
				NewIndex.IndexColumns.Add(NewIndexColumn);
				TableToUse.Indexes.Add(NewIndex);
			}

			/// <summary>
			/// NewInstance
			/// </summary>
			public override System.Object xg(Evberel.TelriTia.Data.Engine.TEDBConfig OwnerConfig)
			{
				System.Object Result = null;
				// Builds a view-privilege instance owned by the given configuration, returned
				// untyped.
				Result = new TEDBViewPrivileges(OwnerConfig);
				return Result;
			}
			
			/// <summary>
			/// Separate virtual parameterless factory that returns an instance with no owning
			/// configuration.
			/// </summary>
			public virtual System.Object xg()
			{
				object Result = null;
				Result = new TEDBViewPrivileges();
				return Result;
			}
		}
	}
}
