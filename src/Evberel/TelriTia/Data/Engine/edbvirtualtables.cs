/*
 * Defines two catalog collections and the class-reference types that create them.
 * TEDBVirtualTables lists tables and views without owning them and allows at most 4096 entries.
 * TEDBBaseTables creates base table objects and rejects a new table whose name clashes with the
 * schema's temporary tables, views or temporary views. After any change to the base tables, it
 * asks the schema to rebuild its virtual tables. MetaTEDBBaseTables also lays out the columns and
 * index of the "Tables" catalog table, and each static constructor first forces the edbconfig
 * unit's class constructor to run.
 */
using System;
using System.ComponentModel;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBVirtualTables : TEDBPrivilegedCatalogObjects
	{
		/// <summary>
		/// The `as` cast yields null when the entry at Index is not a TEDBVirtualTable, so callers
		/// get null rather than a cast exception.
		/// </summary>
		internal TEDBVirtualTable GetVirtualTable(int Index)
		{
			TEDBVirtualTable result;
			result = base.Objects[Index] as TEDBVirtualTable;
			return result;
		}

		protected internal override string GetTypeName()
		{
			string result;
			result = "table or view";
			return result;
		}

		/// <summary>
		/// Returning false marks this collection as not owning the tables and views it lists.
		/// </summary>
		protected internal override bool GetOwnsObjects()
		{
			bool result;
			result = false;
			return result;
		}

		/// <summary>
		/// Caps the collection at 4096 entries.
		/// </summary>
		protected internal override int MaximumObjectsAllowed()
		{
			int result;
			result = 4096;
			return result;
		}

		[System.Runtime.CompilerServices.IndexerName("VirtualTable")]
		[Browsable(false)]
		public TEDBVirtualTable this[int Index]
		{
			get
			{
				TEDBVirtualTable result;
				result = GetVirtualTable(Index);
				return result;
			}
		}

		/// <summary>
		/// Runs the edbconfig unit's class constructor before this type is used, so that unit's
		/// setup is in place first.
		/// </summary>
		static TEDBVirtualTables()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}

		public TEDBVirtualTables(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}

		/// <summary>
		/// Class reference for TEDBVirtualTables: its type handle names the collection type, its
		/// parent is eo.abe, and xg builds instances.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class fm : eo
		{
			/// <summary>
			/// Shared instance, set once by the static constructor below.
			/// </summary>
			public static fm acc;

			public fm()
			{
				FInstanceTypeHandle = typeof(TEDBVirtualTables).TypeHandle;
				FClassParent = eo.abe;
			}

			/// <summary>
			/// Builds the single shared acc and then runs the collection's own class constructor,
			/// so the edbconfig unit is set up as well.
			/// </summary>
			static fm()
			{
				acc = new fm();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBVirtualTables).TypeHandle);
			}

			/// <summary>
			/// Returns a new, separate collection on every call, bound to the given config and
			/// catalog.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result;
				result = new TEDBVirtualTables(OwnerConfig, OwnerCatalog);
				return result;
			}
		}
	}

	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBBaseTables : TEDBPrivilegedCatalogObjects
	{
		/// <summary>
		/// Re-entry guard for CheckForDuplicateObject: while it is true, a call that reaches that
		/// method again returns at once instead of recursing.
		/// </summary>
		internal bool FCheckingDuplicates;

		internal TEDBBaseTable GetTable(int Index)
		{
			TEDBBaseTable result;
			result = base.Objects[Index] as TEDBBaseTable;
			return result;
		}

		protected internal override string GetTypeName()
		{
			string result;
			result = "table";
			return result;
		}

		/// <summary>
		/// The parameterless form creates the table with a null owner user; the overload below
		/// passes the given user through.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result;
			result = new TEDBBaseTable(Config, null, Catalog);
			return result;
		}

		protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser)
		{
			TEDBConfigObject result;
			result = new TEDBBaseTable(Config, OwnerUser, Catalog);
			return result;
		}

		/// <summary>
		/// Parent must be a TEDBSchema, since its collections are used without a null check. The
		/// name is checked against this collection first, then against temporary tables, views and
		/// temporary views, so a new table cannot share a name with any of them.
		/// </summary>
		protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
		{
			TEDBSchema tEDBSchema;
			if (!FCheckingDuplicates)
			{
				FCheckingDuplicates = true;
				try
				{
					base.CheckForDuplicateObject(NewObject);
					tEDBSchema = Parent as TEDBSchema;
					tEDBSchema.TemporaryTables.CheckForDuplicateObject(NewObject);
					tEDBSchema.Views.CheckForDuplicateObject(NewObject);
					tEDBSchema.TemporaryViews.CheckForDuplicateObject(NewObject);
				}
				finally
				{
					// Clears the guard in finally, so a duplicate found by any of the checks does
					// not leave later checks disabled.
					FCheckingDuplicates = false;
				}
			}
		}

		/// <summary>
		/// Any change to the base table list makes the schema rebuild its virtual table list,
		/// keeping the two in step; Parent must again be a TEDBSchema.
		/// </summary>
		protected internal override void ObjectsChanged()
		{
			TEDBSchema tEDBSchema;
			tEDBSchema = Parent as TEDBSchema;
			tEDBSchema.RefreshVirtualTables();
		}

		[System.Runtime.CompilerServices.IndexerName("Table")]
		[Browsable(false)]
		public TEDBBaseTable this[int Index]
		{
			get
			{
				TEDBBaseTable result;
				result = GetTable(Index);
				return result;
			}
		}

		/// <summary>
		/// Calls ResetPublishID on every table in index order. With Count 3, num2 becomes 2 and
		/// then 3, and the loop visits 0, 1 and 2. With Count 0, num2 is -1 and the loop is
		/// skipped.
		/// </summary>
		public void ResetPublishIDs()
		{
			TEDBBaseTable tEDBBaseTable;
			int num;
			int num2;
			num = 0;
			num2 = Count - 1;
			if (num2 >= num)
			{
				num2++;
				do
				{
					tEDBBaseTable = base.Objects[num] as TEDBBaseTable;
					tEDBBaseTable.ResetPublishID();
					num++;
				}
				while (num2 != num);
			}
		}

		/// <summary>
		/// Same unit setup as the virtual table collection's static constructor.
		/// </summary>
		static TEDBBaseTables()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}

		public TEDBBaseTables(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}

		/// <summary>
		/// Class reference for TEDBBaseTables that also describes the "Tables" catalog table
		/// through GetTableName and BuildTable.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class MetaTEDBBaseTables : eo
		{
			public static MetaTEDBBaseTables Instance;

			public MetaTEDBBaseTables()
			{
				FInstanceTypeHandle = typeof(TEDBBaseTables).TypeHandle;
				FClassParent = eo.abe;
			}

			static MetaTEDBBaseTables()
			{
				Instance = new MetaTEDBBaseTables();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBBaseTables).TypeHandle);
			}

			/// <summary>
			/// Catalog table name that pairs with the layout built in BuildTable.
			/// </summary>
			public override string GetTableName()
			{
				string result;
				result = "Tables";
				return result;
			}

			/// <summary>
			/// Sets the blob block size to the minimum for the catalog's character set and fixes
			/// the row, index and blob buffer sizes. It then appends 20 columns in a fixed order
			/// and finally adds one index.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn tEDBColumn;
				TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				// Each column follows the same steps: take a fresh object from GetNewObject, set
				// its name and type, then Add it. The order of the Add calls fixes the positions
				// the index below relies on.
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "Name";
				tEDBColumn.DataType = 1;
				tEDBColumn.Length = 40;
				tEDBColumn.IgnoreCase = true;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "Description";
				tEDBColumn.DataType = 3;
				tEDBColumn.SubType = 150;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "Attributes";
				tEDBColumn.DataType = 3;
				tEDBColumn.SubType = 150;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "Version";
				tEDBColumn.DataType = 9;
				tEDBColumn.Scale = 2;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "ReadOnly";
				tEDBColumn.DataType = 4;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "Encrypted";
				tEDBColumn.DataType = 4;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "RowSize";
				tEDBColumn.DataType = 6;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "IndexPageSize";
				tEDBColumn.DataType = 6;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "BlobBlockSize";
				tEDBColumn.DataType = 6;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "PublishBlockSize";
				tEDBColumn.DataType = 6;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "PublishCompression";
				tEDBColumn.DataType = 6;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "MaxRowBufferSize";
				tEDBColumn.DataType = 6;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "MaxIndexBufferSize";
				tEDBColumn.DataType = 6;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "MaxBlobBufferSize";
				tEDBColumn.DataType = 6;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "MaxPublishBufferSize";
				tEDBColumn.DataType = 6;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "Published";
				tEDBColumn.DataType = 4;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "PublishedOn";
				tEDBColumn.DataType = 12;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "PublishID";
				tEDBColumn.DataType = 1;
				tEDBColumn.Length = 60;
				tEDBColumn.IgnoreCase = true;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "CreateSQL";
				tEDBColumn.DataType = 3;
				tEDBColumn.SubType = 150;
				tEDBColumn.IgnoreCase = true;
				TableToUse.Columns.Add(tEDBColumn);
				tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tEDBColumn.Name = "DropSQL";
				tEDBColumn.DataType = 3;
				tEDBColumn.SubType = 150;
				tEDBColumn.IgnoreCase = true;
				TableToUse.Columns.Add(tEDBColumn);
				// The index's single column is taken by position from Columns[1]. Reordering or
				// inserting columns above changes which column this index covers.
				TEDBIndex tEDBIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				tEDBIndex.Name = "Name";
				tEDBIndex.IndexType = 0;
				TEDBIndexColumn tEDBIndexColumn = tEDBIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				tEDBIndexColumn.SourceColumn = TableToUse.Columns[1];
				tEDBIndex.IndexColumns.Add(tEDBIndexColumn);
				TableToUse.Indexes.Add(tEDBIndex);
			}

			/// <summary>
			/// Like fm.xg, builds a new TEDBBaseTables each call.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result;
				result = new TEDBBaseTables(OwnerConfig, OwnerCatalog);
				return result;
			}
		}

		/// <summary>
		/// The class reference above under the short name and shared instance that the classes
		/// derived from it use.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class fn : TEDBBaseTables.MetaTEDBBaseTables
		{
			/// <summary>
			/// Shared fn instance, set once when fn's static constructor runs.
			/// </summary>
			public static TEDBBaseTables.fn acd;

			/// <summary>
			/// Building acd calls the MetaTEDBBaseTables constructor, which also triggers that
			/// class's static constructor and its Instance. The RunClassConstructor call then makes
			/// sure TEDBBaseTables and edbconfig are set up.
			/// </summary>
			static fn()
			{
				acd = new TEDBBaseTables.fn();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBBaseTables).TypeHandle);
			}
		}
	}
}
