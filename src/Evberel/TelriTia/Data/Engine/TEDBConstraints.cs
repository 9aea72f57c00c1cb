/*
 * Describes the catalog's collection of constraints and the "Constraints" system table that lists
 * them. The nested hi class creates TEDBConstraints instances through xg overloads that mirror the
 * three constructors, and its BuildTable lays out that table's columns and indexes. The outer
 * collection creates TEDBConstraint entries bound to its own Config and Catalog and returns them
 * by position through the indexer. It extends the base duplicate test so that two primary keys
 * clash. Both static constructors force another type's class initializer to run before this code
 * is used.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Data;
using Borland.Delphi;
using System.Runtime.CompilerServices;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBConstraints : TEDBCatalogObjects 
	{
	
	/// <summary>
	/// Forces the Units.edbconfig class initializer to run before this type's first use;
	/// RunClassConstructor does nothing more if that initializer has already run.
	/// </summary>
	static TEDBConstraints() 
	{
		RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
	}
	
	[ComVisible(false), CLSCompliant(false)]
	public new class hi : TEDBCatalogObjects.eg
	{
		/// <summary>
		/// Only this parameterless overload is virtual rather than override; it returns a
		/// collection with no owning config or catalog.
		/// </summary>
		public virtual  Object xg()
		
		{
			Object  Result = null;
			Result = new TEDBConstraints();
			return Result;
		}
		
		public override  Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
		
		{
			Object  Result = null;
			Result = new TEDBConstraints(OwnerConfig, OwnerCatalog);
			return Result;
		}
		
		public override  Object xg(TEDBConfig OwnerConfig)
		
		{
			Object  Result = null;
			Result = new TEDBConstraints(OwnerConfig);
			return Result;
		}
		
		public override  string GetTableName()
		
		{
			string  Result = null;
			Result = "Constraints";
			return Result;
		}
		
		/// <summary>
		/// Fills an empty table definition for the "Constraints" table. Object-name strings are 40
		/// characters, while Type, UpdateAction and DeleteAction are 15, and every string column
		/// ignores case. Free text such as descriptions, check expressions, error messages and SQL
		/// goes into CLOB columns. The blob block size comes from the catalog's character set, so a
		/// different character set can give a different block size.
		/// </summary>
		public override  void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		
		{
			
			TableToUse.BlobBlockSize = Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet) ;
			TableToUse.MaxRowBufferSize = 4096;
			TableToUse.MaxIndexBufferSize = 8192;
			TableToUse.MaxBlobBufferSize = 4096;
			TEDBColumn LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "TableName";
			LColumn.DataType = EDBDataType.dtString;
			LColumn.Length = 40;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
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
			LColumn.Name = "Type";
			LColumn.DataType = EDBDataType.dtString;
			LColumn.Length = 15;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "EnforcingIndex";
			LColumn.DataType = EDBDataType.dtString;
			LColumn.Length = 40;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "TargetTable";
			LColumn.DataType = EDBDataType.dtString;
			LColumn.Length = 40;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "TargetTableConstraint";
			LColumn.DataType = EDBDataType.dtString;
			LColumn.Length = 40;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "UpdateAction";
			LColumn.DataType = EDBDataType.dtString;
			LColumn.Length = 15;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "DeleteAction";
			LColumn.DataType = EDBDataType.dtString;
			LColumn.Length = 15;
			LColumn.IgnoreCase = true;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "CheckExpr";
			LColumn.DataType = EDBDataType.dtBlob;
			LColumn.SubType = TEDBDataSubType.stClob;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "ErrorCode";
			LColumn.DataType = EDBDataType.dtInt32;
			TableToUse.Columns.Add(LColumn);
			LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			LColumn.Name = "ErrorMessage";
			LColumn.DataType = EDBDataType.dtBlob;
			LColumn.SubType = TEDBDataSubType.stClob;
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
			// Each index picks its column by its position in the order the columns were added
			// above. Counting from 1, positions 1, 2, 4 and 6 are TableName, Name, Type and
			// TargetTable, matching the index names, so inserting or reordering a column changes
			// which column these indexes cover.
			TEDBIndex LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			LIndex.Name = "TableName";
			LIndex.IndexType = TEDBIndexType.itNormal;
			TEDBIndexColumn LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
			LIndexColumn.SourceColumn = TableToUse.Columns[1];
			LIndex.IndexColumns.Add(LIndexColumn);
			TableToUse.Indexes.Add(LIndex);
			LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			LIndex.Name = "Name";
			LIndex.IndexType = TEDBIndexType.itNormal;
			LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
			LIndexColumn.SourceColumn = TableToUse.Columns[2];
			LIndex.IndexColumns.Add(LIndexColumn);
			TableToUse.Indexes.Add(LIndex);
			LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			LIndex.Name = "Type";
			LIndex.IndexType = TEDBIndexType.itNormal;
			LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
			LIndexColumn.SourceColumn = TableToUse.Columns[4];
			LIndex.IndexColumns.Add(LIndexColumn);
			TableToUse.Indexes.Add(LIndex);
			LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			LIndex.Name = "TargetTable";
			LIndex.IndexType = TEDBIndexType.itNormal;
			LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
			LIndexColumn.SourceColumn = TableToUse.Columns[6];
			LIndex.IndexColumns.Add(LIndexColumn);
			TableToUse.Indexes.Add(LIndex);
		}
		
		public hi() 
		
		{
			// Ties this descriptor to TEDBConstraints as the type it creates, and sets
			// FClassParent from the base descriptor's aaw field.
			FInstanceTypeHandle = typeof(TEDBConstraints).TypeHandle;
			FClassParent = TEDBCatalogObjects.eg.aaw;
		}
		/// <summary>
		/// A single shared instance, created during hi's static initialization before the static
		/// constructor body below runs.
		/// </summary>
		public static hi adz = new hi();
		static hi()
		{
			// Running TEDBConstraints' class constructor here means edbconfig is initialized too,
			// even when hi is the first of these types touched.
			RuntimeHelpers.RunClassConstructor(typeof(TEDBConstraints).TypeHandle);		}
	}
	

	
	internal TEDBConstraint GetConstraint( int Index)
	
	{

		// The as cast yields null rather than an exception for an entry that is not a
		// TEDBConstraint.
		return Objects[Index] as TEDBConstraint;
	}
	
	protected internal override  string GetTypeName()
	
	{

		return "constraint" ;
	}
	
	protected internal override  TEDBConfigObject CreateObject()
	
	{

		return new TEDBConstraint(Config, Catalog);
	}
	
	protected internal override  bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
	
	{
		
		// A pair that the base comparison does not flag still counts as a duplicate when both are
		// primary keys. For example, if the base returns false for two ctPrimaryKey entries,
		// Result becomes true; if either entry has another type, the base result stands.
		bool Result = base.CheckForDuplicate(NewObject, ExistingObject);
		if ((!(Result) && ((TEDBConstraint) NewObject).FConstraintType == TEDBConstraintType.ctPrimaryKey) && ((TEDBConstraint) ExistingObject).FConstraintType == TEDBConstraintType.ctPrimaryKey)
		
		{

			Result = true;
		}
		return Result;
	}
	
	[IndexerName("Constraint")]
	[Browsable(false)]
	public TEDBConstraint this [int Index]
	
	{
		get
		{
			// The indexer is read-only, hidden from designers by Browsable(false), and exposed
			// under the name Constraint to languages that see indexers as properties.
			return GetConstraint(Index);
		}

	}
	/// <summary>
	/// The three constructors match the three xg overloads, and each passes its arguments straight
	/// to the base.
	/// </summary>
	public TEDBConstraints():base() 
	
	{
	}
	
	public TEDBConstraints(TEDBConfig OwnerConfig):base(OwnerConfig) 
	
	{
	}
	
	public TEDBConstraints(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog):base(OwnerConfig, OwnerCatalog) 
	
	{
	}
	
	}
}
