/*
 * Holds a schema's views and defines the "Views" system table that lists them. The hj descriptor
 * creates the collection from a config and a catalog, and its BuildTable lays out the table's
 * columns and its single index. Entries are TEDBView objects, created with or without an owning
 * user. A new view is checked for duplicates both among the views and among the parent schema's
 * tables, and each change refreshes that schema's virtual tables. For both of these steps the
 * Parent must be a TEDBSchema.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Delphi;
using System.Runtime.CompilerServices;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBViews : TEDBPrivilegedCatalogObjects 
	{
	
	static TEDBViews() 
	{
		RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
	}
	
	[ComVisible(false), CLSCompliant(false)]
	public new class hj : TEDBPrivilegedCatalogObjects.eo
	{
		public override  Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
		
		{
			Object  Result = null;
			Result = new TEDBViews(OwnerConfig, OwnerCatalog);
			return Result;
		}
		
		public override  string GetTableName()
		
		{
			string  Result = null;
			Result = "Views";
			return Result;
		}
		
		/// <summary>
		/// Name is a 40-character case-insensitive string, and Description, Attributes, Definition
		/// and both SQL texts are CLOBs. Version is a float with scale 2, and Updateable and
		/// WithCheck are booleans. The block and buffer sizes match those of the constraints table.
		/// </summary>
		public override  void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		
		{
			
			TableToUse.BlobBlockSize = Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet) ;
			TableToUse.MaxRowBufferSize = 4096;
			TableToUse.MaxIndexBufferSize = 8192;
			TableToUse.MaxBlobBufferSize = 4096;
			TEDBColumn LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "Name";
			LColumn.DataType = EDBDataType.dtString;
			LColumn.Length = 40;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "Description";
			LColumn.DataType = EDBDataType.dtBlob;
			LColumn.SubType = TEDBDataSubType.stClob;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "Attributes";
			LColumn.DataType = EDBDataType.dtBlob;
			LColumn.SubType = TEDBDataSubType.stClob;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "Version";
			LColumn.DataType = EDBDataType.dtFloat;
			LColumn.Scale = 2;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "Definition";
			LColumn.DataType = EDBDataType.dtBlob;
			LColumn.SubType = TEDBDataSubType.stClob;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "Updateable";
			LColumn.DataType = EDBDataType.dtBoolean;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "WithCheck";
			LColumn.DataType = EDBDataType.dtBoolean;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "CreateSQL";
			LColumn.DataType = EDBDataType.dtBlob;
			LColumn.SubType = TEDBDataSubType.stClob;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "DropSQL";
			LColumn.DataType = EDBDataType.dtBlob;
			LColumn.SubType = TEDBDataSubType.stClob;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			TEDBIndex LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			LIndex.Name = "Name";
			LIndex.IndexType = TEDBIndexType.itNormal;
			TEDBIndexColumn LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
			// Position 1 is the Name column, the first one added, so the only index covers view
			// names; adding a column before Name would move this index onto another column.
			LIndexColumn.SourceColumn = TableToUse.Columns[1];
			LIndex.IndexColumns.Add(LIndexColumn);
			TableToUse.Indexes.Add(LIndex);
		}
		
		public hj() 
		
		{
			FInstanceTypeHandle = typeof(TEDBViews).TypeHandle;
			FClassParent = TEDBPrivilegedCatalogObjects.eo.abe;
		}
		public static hj aea = new hj();
		static hj()
		{
			RuntimeHelpers.RunClassConstructor(typeof(TEDBViews).TypeHandle);		}
		}
	
	/// <summary>
	/// Is true only while CheckForDuplicateObject runs, so a nested call made during the check
	/// returns at once instead of recursing.
	/// </summary>
	internal bool FCheckingDuplicates = false;
	
	internal TEDBView GetView( int Index)
	
	{

		return Objects[Index] as TEDBView;
	}
	
	protected internal override  string GetTypeName()
	
	{

		return "view" ;
	}
	
	protected internal override  TEDBConfigObject CreateObject()
	
	{

		// No owning user is given here; the overload below takes one.
		return new TEDBView(Config, (TEDBUser) null, Catalog);
	}
	
	protected internal override  TEDBConfigObject CreateObject(TEDBUser OwnerUser)
	
	{

		return new TEDBView(Config, OwnerUser, Catalog);
	}
	
	protected internal override  void CheckForDuplicateObject(TEDBConfigObject NewObject)
	
	{
		
		// If the Tables check calls back into this collection, this guard makes the nested call a
		// no-op, so views and tables cannot check each other without end.
		if (! FCheckingDuplicates)
		
		{
			
			FCheckingDuplicates = true;
			try
			
			{

				// A new view must clash neither with another view nor with a table of the same
				// schema; the cast throws if Parent is not a TEDBSchema.
				base.CheckForDuplicateObject(NewObject);
				((TEDBSchema) Parent).Tables.CheckForDuplicateObject(NewObject);
				
			}
			finally
			
			{

				// Clearing the flag in finally means that a check which throws on a duplicate does
				// not cause later checks to be skipped.
				FCheckingDuplicates = false;
				
			}
			
		}
	}
	
	/// <summary>
	/// Each time the base class reports a change, this runs RefreshVirtualTables on the parent
	/// schema, which again must be a TEDBSchema.
	/// </summary>
	protected internal override  void ObjectsChanged()
	
	{

		((TEDBSchema) Parent).RefreshVirtualTables();
	}
	
	[IndexerName("View")]
	[Browsable(false)]
	public TEDBView this [int Index]
	
	{
		get
		{
			return GetView(Index);
		}

	}
	public TEDBViews(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog):base(OwnerConfig, OwnerCatalog) 
	
	{
	}
	
	}
}
