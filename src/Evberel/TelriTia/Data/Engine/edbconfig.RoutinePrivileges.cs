/*
 * Defines the schema of two catalog tables, ProcedurePrivileges and FunctionPrivileges, through a
 * privileges class and a nested class descriptor for each. Each descriptor's static constructor
 * creates its Instance, and GetTableName supplies the table name. BuildTable fills a TEDBBaseTable
 * with buffer limits, four case-insensitive string columns and two normal indexes. The two
 * descriptors differ only in the table name and in the type their xg overloads create, one
 * overload taking an owning TEDBConfig and one taking none.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	public class TEDBProcedurePrivileges : TEDBPrivileges
	{
		public TEDBProcedurePrivileges(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		/// <summary>
		/// Builds an object with no owning configuration; the parameterless xg overload below uses
		/// this constructor.
		/// </summary>
		public TEDBProcedurePrivileges()
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ProcedurePrivilegesClass : TEDBPrivileges.ey
		{
			public static ProcedurePrivilegesClass Instance;
			
			public ProcedurePrivilegesClass() 
			{
				// The type handle has to name TEDBProcedurePrivileges, so that it matches the type
				// both xg overloads construct.
				FInstanceTypeHandle = typeof(TEDBProcedurePrivileges).TypeHandle;
				FClassParent = TEDBPrivileges.ey.abo;
			}
			
			static ProcedurePrivilegesClass()

			{
				Instance = new TEDBProcedurePrivileges.ProcedurePrivilegesClass();
			}

			/// <summary>
			/// Only this string and the created type set this descriptor apart from
			/// FunctionPrivilegesClass; the schema built below is the same for both.
			/// </summary>
			public override string GetTableName() 
			{
				string Result = "ProcedurePrivileges";
			
				return Result;
			}

			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) 
			{
				TEDBColumn Column = null;
				TEDBIndex Index = null;
				TEDBIndexColumns IndexColumns = null;
			
				// The block size follows the catalog's configured character set. The narrowing
				// cast keeps only the low 16 bits if the minimum ever goes above 65535.
				TableToUse.BlobBlockSize = (UInt16)edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				// The row, index and blob buffer limits are fixed and do not depend on the
				// character set.
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				// Columns are appended in the order Name, Privilege, GrantedTo, GrantedBy. Each is
				// a case-insensitive string with length 40, except Privilege at 15, so values such
				// as "ab" and "AB" compare equal.
				Column = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				Column.Name = "Name";
				Column.DataType = EDBDataType.dtString;
				Column.Length = 40;
				Column.IgnoreCase = true;
				TableToUse.Columns.Add(Column);
				Column = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				Column.Name = "Privilege";
				Column.DataType = EDBDataType.dtString;
				Column.Length = 15;
				Column.IgnoreCase = true;
				TableToUse.Columns.Add(Column);
				Column = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				Column.Name = "GrantedTo";
				Column.DataType = EDBDataType.dtString;
				Column.Length = 40;
				Column.IgnoreCase = true;
				TableToUse.Columns.Add(Column);
				Column = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				Column.Name = "GrantedBy";
				Column.DataType = EDBDataType.dtString;
				Column.Length = 40;
				Column.IgnoreCase = true;
				TableToUse.Columns.Add(Column);
				// Both indexes are built the same way: create it, name it, set its type, add one
				// index column, then add the index to the table.
				Index = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				Index.Name = "Name";
				Index.IndexType = TEDBIndexType.itNormal;
				IndexColumns = (TEDBIndexColumns)Index.IndexColumns;
				TEDBIndexColumn iTEDBIndexColumn = (TEDBIndexColumn)(IndexColumns.GetNewObject() as TEDBIndexColumn);
				// Index columns are picked by their position in the Columns collection, not by
				// name, so changing the add order above changes what each index covers.
				iTEDBIndexColumn.SourceColumn = TableToUse.Columns[1];
				IndexColumns.Add(iTEDBIndexColumn);
				TableToUse.Indexes.Add(Index);
				Index = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				Index.Name = "GrantedTo";
				Index.IndexType = TEDBIndexType.itNormal;
				IndexColumns = (TEDBIndexColumns)Index.IndexColumns;
				iTEDBIndexColumn = (TEDBIndexColumn)(IndexColumns.GetNewObject() as TEDBIndexColumn);
				iTEDBIndexColumn.SourceColumn = TableToUse.Columns[3];
				IndexColumns.Add(iTEDBIndexColumn);
				TableToUse.Indexes.Add(Index);
			}

			/// <summary>
			/// Creates a TEDBProcedurePrivileges bound to OwnerConfig and returns it as object.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig) 
			{
				object Result = new TEDBProcedurePrivileges(OwnerConfig);
			
				return Result;
			}
			
			/// <summary>
			/// Declared virtual here rather than as an override; it creates an instance with no
			/// owner config.
			/// </summary>
			public virtual object xg() 
			{
				object Result = new TEDBProcedurePrivileges();
			
				return Result;
			}
		}
	}

	public class TEDBFunctionPrivileges : TEDBPrivileges
	{
		public TEDBFunctionPrivileges(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBFunctionPrivileges()
		{
		}

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class FunctionPrivilegesClass : TEDBPrivileges.ey
		{
			public static FunctionPrivilegesClass Instance;
			
			public FunctionPrivilegesClass() 
			{
				FInstanceTypeHandle = typeof(TEDBFunctionPrivileges).TypeHandle;
				FClassParent = TEDBPrivileges.ey.abo;
			}
			
			static FunctionPrivilegesClass()

			{
				Instance = new TEDBFunctionPrivileges.FunctionPrivilegesClass();
			}

			/// <summary>
			/// This is the table name for function privileges; everything else mirrors the
			/// procedure descriptor.
			/// </summary>
			public override string GetTableName() 
			{
				string Result = "FunctionPrivileges";
			
				return Result;
			}

			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) 
			{
				TEDBColumn Column = null;
				TEDBIndex Index = null;
				TEDBIndexColumns IndexColumns = null;
			
				// Uses the same block size and buffer limits as ProcedurePrivileges, so the two
				// tables are set up identically.
				TableToUse.BlobBlockSize = (UInt16)edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				// Adds the same four columns in the same order. No code is shared, so change both
				// BuildTable methods together.
				Column = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				Column.Name = "Name";
				Column.DataType = EDBDataType.dtString;
				Column.Length = 40;
				Column.IgnoreCase = true;
				TableToUse.Columns.Add(Column);
				Column = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				Column.Name = "Privilege";
				Column.DataType = EDBDataType.dtString;
				Column.Length = 15;
				Column.IgnoreCase = true;
				TableToUse.Columns.Add(Column);
				Column = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				Column.Name = "GrantedTo";
				Column.DataType = EDBDataType.dtString;
				Column.Length = 40;
				Column.IgnoreCase = true;
				TableToUse.Columns.Add(Column);
				Column = (TEDBColumn)(TableToUse.Columns.GetNewObject() as TEDBColumn);
				Column.Name = "GrantedBy";
				Column.DataType = EDBDataType.dtString;
				Column.Length = 40;
				Column.IgnoreCase = true;
				TableToUse.Columns.Add(Column);
				Index = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				Index.Name = "Name";
				Index.IndexType = TEDBIndexType.itNormal;
				IndexColumns = (TEDBIndexColumns)Index.IndexColumns;
				TEDBIndexColumn iTEDBIndexColumn = (TEDBIndexColumn)(IndexColumns.GetNewObject() as TEDBIndexColumn);
				// Also chosen by position: Columns[1] here and Columns[3] below depend on the
				// order in which the four columns were added.
				iTEDBIndexColumn.SourceColumn = TableToUse.Columns[1];
				IndexColumns.Add(iTEDBIndexColumn);
				TableToUse.Indexes.Add(Index);
				Index = (TEDBIndex)(TableToUse.Indexes.GetNewObject() as TEDBIndex);
				Index.Name = "GrantedTo";
				Index.IndexType = TEDBIndexType.itNormal;
				IndexColumns = (TEDBIndexColumns)Index.IndexColumns;
				iTEDBIndexColumn = (TEDBIndexColumn)(IndexColumns.GetNewObject() as TEDBIndexColumn);
				iTEDBIndexColumn.SourceColumn = TableToUse.Columns[3];
				IndexColumns.Add(iTEDBIndexColumn);
				TableToUse.Indexes.Add(Index);
			}

			public override object xg(TEDBConfig OwnerConfig) 
			{
				object Result = new TEDBFunctionPrivileges(OwnerConfig);
			
				return Result;
			}
			
			/// <summary>
			/// Uses the parameterless constructor, so the instance has no owner config.
			/// </summary>
			public virtual object xg() 
			{
				object Result = new TEDBFunctionPrivileges();
			
				return Result;
			}
		}
	}
}
