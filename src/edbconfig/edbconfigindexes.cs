/*
 * Defines the catalog objects for table indexes. One is an index column that refers to a table
 * column by ID; the other is a collection of indexes with lookups that choose an index for a
 * column. An index column stores only the source column's ID, its collation, a default-collation
 * flag and its sort direction. It finds the actual TEDBColumn lazily by walking up its parents to
 * the owning TEDBIndexes and that collection's table columns. Setters mark the object Modified
 * only when a value changes, and Save and Load stream the four stored fields in one fixed order.
 * Each class has a nested metaclass whose sp overloads construct instances, and the indexes
 * metaclass also lays out the catalog table named Indexes.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Delphi.System;
using Borland.Delphi.Classes;
using edbcommon;
using edbenv;
using edbconfig;


namespace edbconfig
{
	[TUnitName("edbconfig")]
	public class TEDBIndexColumn : TEDBCatalogObject
	{
		/// <summary>
		/// Cached reference to the source column. It may be null; GetSourceColumn fills it from
		/// FSourceColumnID on first read, and ResetReferences clears it.
		/// </summary>
		internal TEDBColumn FSourceColumn;
		/// <summary>
		/// ID of the source column. Save, Load, Assign, Compare and ReferencesObject use this ID,
		/// not the cached reference.
		/// </summary>
		internal int FSourceColumnID;
		internal int FCollation;
		/// <summary>
		/// True when SetSourceColumn set FCollation from the column, false after an explicit
		/// SetCollation.
		/// </summary>
		internal bool FDefaultCollation;
		internal bool FDescending;
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaTEDBIndexColumn : TEDBCatalogObject.ep
		{
			public static MetaTEDBIndexColumn Instance;
			public MetaTEDBIndexColumn()
			{
				FInstanceTypeHandle = typeof(TEDBIndexColumn).TypeHandle;
				FClassParent = TEDBCatalogObject.ep.xb;
			}
			
			/// <summary>
			/// Creates the shared Instance once and forces TEDBIndexColumn's static constructor to
			/// run before the metaclass is used.
			/// </summary>
			static MetaTEDBIndexColumn()
			{
				Instance = new MetaTEDBIndexColumn();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexColumn).TypeHandle);
			}
			
			/// <summary>
			/// Each sp overload returns a new TEDBIndexColumn built with the matching constructor.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = default(object);
				result = new TEDBIndexColumn(OwnerConfig, OwnerCatalog);
				return result;
			}
			
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = default(object);
				result = new TEDBIndexColumn(OwnerConfig);
				return result;
			}
			
			public virtual object sp()
			{
				object result = default(object);
				result = new TEDBIndexColumn();
				return result;
			}
		}
		
		
		// Protected methods
		
		internal void SetSourceColumn(TEDBColumn Value)
		{
			// The reference is stored even when the ID is unchanged. Every other update, Modified
			// included, happens only when the ID differs.
			FSourceColumn = Value;
			if (FSourceColumn.ID != FSourceColumnID)
			{
				FSourceColumnID = FSourceColumn.ID;
				// Collation is copied only for data type 1, or data type 3 with subtype 150, which
				// are the same types SetCollation accepts. For other types FCollation keeps its
				// earlier value.
				if (FSourceColumn.DataType == 1 || FSourceColumn.DataType == 3 && FSourceColumn.SubType == 150)
				{
					FCollation = FSourceColumn.Collation;
					// Parent.Parent is cast to the owning TEDBIndex. For index type 4, locale flag
					// 20 is set on the copied collation, and GetTextIndexNumberForColumn clears it
					// again when matching a default collation.
					if ((Parent.Parent as TEDBIndex).IndexType == 4)
					{
						edbenv.Units.edbenv.SetLocaleFlag(ref FCollation, 20);
					}
				}
				// The collation counts as default even when none was copied, because no explicit
				// value was given.
				FDefaultCollation = true;
				Modified = true;
			}
		}
		
		internal void SetDescending(bool Value)
		{
			if (Value != FDescending)
			{
				FDescending = Value;
				Modified = true;
			}
		}
		
		internal void SetCollation(int Value)
		{
			if (Value != FCollation)
			{
				// Values for columns of other types are ignored with no error, so FCollation and
				// FDefaultCollation stay as they were. Reading SourceColumn here may resolve the
				// column by ID.
				if (SourceColumn.DataType == 1 || SourceColumn.DataType == 3 && SourceColumn.SubType == 150)
				{
					FCollation = Value;
					FDefaultCollation = false;
					Modified = true;
				}
			}
		}
		
		protected internal int SourceColumnID
		{
			get
			{
				int result = default(int);
				result = FSourceColumnID;
				return result;
			}
		}
		
		protected internal override string GetTypeName()
		{
			string result = default(string);
			result = "index column";
			return result;
		}
		
		/// <summary>
		/// Index columns may be left unnamed.
		/// </summary>
		protected internal override bool GetNameRequired()
		{
			bool result = default(bool);
			result = false;
			return result;
		}
		
		protected internal virtual TEDBColumn GetSourceColumn()
		{
			TEDBColumn result = default(TEDBColumn);
			if (FSourceColumn == null)
			{
				// Walks three parents up to the owning TEDBIndexes and looks the stored ID up
				// among its table's columns. The result is cached until ResetReferences runs.
				FSourceColumn = (Parent.Parent.Parent as TEDBIndexes).Columns.FindByID(FSourceColumnID, true) as TEDBColumn;
			}
			result = FSourceColumn;
			return result;
		}
		
		protected internal virtual void BlobColumnError()
		{
			ValidateError("BLOB columns cannot be included in a non-text index", 0, 0);
		}
		
		protected internal virtual void NonCharColumnError()
		{
			ValidateError("Columns that are not CHAR, VARCHAR, or CLOB columns cannot be included in a text index", 0, 0);
		}
		
		protected internal override void ResetReferences()
		{
			// Drops only the cached reference and keeps the ID, so the next SourceColumn read
			// resolves the column again.
			FSourceColumn = null;
		}
		
		
		// Public methods
		
		[Browsable(false)]
		public TEDBColumn SourceColumn
		{
			get
			{
				TEDBColumn result = default(TEDBColumn);
				result = GetSourceColumn();
				return result;
			}
			set
			{
				SetSourceColumn(value);
			}
		}
		
		[Browsable(false)]
		public bool Descending
		{
			get
			{
				bool result = default(bool);
				result = FDescending;
				return result;
			}
			set
			{
				SetDescending(value);
			}
		}
		
		[Browsable(false)]
		public int Collation
		{
			get
			{
				int result = default(int);
				result = FCollation;
				return result;
			}
			set
			{
				SetCollation(value);
			}
		}
		
		[Browsable(false)]
		public bool DefaultCollation
		{
			get
			{
				bool result = default(bool);
				result = FDefaultCollation;
				return result;
			}
		}
		
		public override void Assign(TEDBConfigObject FromObject)
		{
			// Copies the ID rather than the column reference.
			base.Assign(FromObject);
			if (FromObject as TEDBIndexColumn != null)
			{
				FSourceColumnID = (FromObject as TEDBIndexColumn).FSourceColumnID;
				FCollation = (FromObject as TEDBIndexColumn).FCollation;
				FDefaultCollation = (FromObject as TEDBIndexColumn).FDefaultCollation;
				FDescending = (FromObject as TEDBIndexColumn).FDescending;
			}
		}
		
		public override bool Compare(TEDBConfigObject ObjectToCompare)
		{
			bool result = default(bool);
			result = false;
			if (ObjectToCompare as TEDBIndexColumn != null)
			{
				result = true;
				// Compares only the four stored fields; the cached column reference plays no part.
				if (FSourceColumnID != (ObjectToCompare as TEDBIndexColumn).FSourceColumnID || FCollation != (ObjectToCompare as TEDBIndexColumn).FCollation || FDefaultCollation != (ObjectToCompare as TEDBIndexColumn).FDefaultCollation || FDescending != (ObjectToCompare as TEDBIndexColumn).FDescending)
				{
					result = false;
				}
			}
			return result;
		}
		
		public override void Save(TEDBMemoryStream Stream)
		{
			base.Save(Stream);
			// Write order must match Load's read order: ID, collation, default flag, descending.
			// Any other order would misread the stream.
			Stream.WriteInteger(FSourceColumnID);
			Stream.WriteInteger(FCollation);
			Stream.WriteBoolean(FDefaultCollation);
			Stream.WriteBoolean(FDescending);
		}
		
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FSourceColumnID = Stream.ReadInteger();
			FCollation = Stream.ReadInteger();
			FDefaultCollation = Stream.ReadBoolean();
			FDescending = Stream.ReadBoolean();
		}
		
		public override void Validate()
		{
			// Index types other than 4 reject columns of data type 3. Index type 4 accepts only
			// data type 1, or data type 3 with subtype 150, which matches the collation rules
			// above. Both cases report through ValidateError.
			if ((Parent.Parent as TEDBIndex).IndexType != 4)
			{
				if (SourceColumn.DataType == 3)
				{
					BlobColumnError();
				}
			}
			else
			{
				if (SourceColumn.DataType != 1)
				{
					if ((SourceColumn.DataType != 3) || (SourceColumn.SubType != 150))
					{
						NonCharColumnError();
					}
				}
			}
		}
		
		public override bool ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject)
		{
			bool result = default(bool);
			// Matches only TEDBColumn objects, and only by ID; ReferencingObject is left
			// unchanged.
			result = (ObjectToCheck as TEDBColumn != null) && (FSourceColumnID == ObjectToCheck.ID);
			return result;
		}
		/// <summary>
		/// Forces the edbconfig unit class constructor to run before this type is used.
		/// </summary>
		static TEDBIndexColumn()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		public TEDBIndexColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
				base(OwnerConfig, OwnerCatalog)
		{
		}
		
		public TEDBIndexColumn(TEDBConfig OwnerConfig) : 
				base(OwnerConfig)
		{
		}
		
		public TEDBIndexColumn()
		{
		}
	}
	
	[TUnitName("edbconfig")]
	public class TEDBIndexes : TEDBCatalogObjects
	{
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaTEDBIndexes : TEDBCatalogObjects.du
		{
			public static MetaTEDBIndexes Instance;
			public MetaTEDBIndexes()
			{
				FInstanceTypeHandle = typeof(TEDBIndexes).TypeHandle;
				FClassParent = TEDBCatalogObjects.du.wg;
			}
			
			static MetaTEDBIndexes()
			{
				Instance = new MetaTEDBIndexes();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexes).TypeHandle);
			}
			
			public override string GetTableName()
			{
				string result = default(string);
				result = "Indexes";
				return result;
			}
			
			/// <summary>
			/// Lays out the catalog table named Indexes: buffer sizes first, then eight columns,
			/// then three indexes of one column each.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn TempCol = default(TEDBColumn);
				TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempCol.Name = "TableName";
				TempCol.DataType = 1;
				TempCol.Length = 40;
				TempCol.IgnoreCase = true;
				TableToUse.Columns.Add(TempCol);
				TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempCol.Name = "Name";
				TempCol.DataType = 1;
				TempCol.Length = 40;
				TempCol.IgnoreCase = true;
				TableToUse.Columns.Add(TempCol);
				TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempCol.Name = "Description";
				TempCol.DataType = 3;
				TempCol.SubType = 150;
				TableToUse.Columns.Add(TempCol);
				TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempCol.Name = "Type";
				TempCol.DataType = 1;
				TempCol.Length = 15;
				TempCol.IgnoreCase = true;
				TableToUse.Columns.Add(TempCol);
				TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempCol.Name = "OwnerConstraint";
				TempCol.DataType = 1;
				TempCol.Length = 40;
				TempCol.IgnoreCase = true;
				TableToUse.Columns.Add(TempCol);
				TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempCol.Name = "IndexedWordLength";
				TempCol.DataType = 6;
				TableToUse.Columns.Add(TempCol);
				TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempCol.Name = "FilterTypeColumn";
				TempCol.DataType = 1;
				TempCol.Length = 40;
				TempCol.IgnoreCase = true;
				TableToUse.Columns.Add(TempCol);
				TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempCol.Name = "WordGenerator";
				TempCol.DataType = 1;
				TempCol.Length = 40;
				TempCol.IgnoreCase = true;
				TableToUse.Columns.Add(TempCol);
				// Each index's IndexType is assigned before its SourceColumn, because
				// SetSourceColumn reads the owning index's type when it copies collation for data
				// type 1 columns.
				TEDBIndex TempIndex = default(TEDBIndex);
				TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TempIndex.Name = "TableName";
				TempIndex.IndexType = 0;
				TEDBIndexColumn TempCol2 = default(TEDBIndexColumn);
				TempCol2 = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				TempCol2.SourceColumn = TableToUse.Columns[1];
				TempIndex.IndexColumns.Add(TempCol2);
				TableToUse.Indexes.Add(TempIndex);
				TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TempIndex.Name = "Name";
				TempIndex.IndexType = 0;
				TempCol2 = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				TempCol2.SourceColumn = TableToUse.Columns[2];
				TempIndex.IndexColumns.Add(TempCol2);
				TableToUse.Indexes.Add(TempIndex);
				TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TempIndex.Name = "Type";
				TempIndex.IndexType = 0;
				TempCol2 = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				TempCol2.SourceColumn = TableToUse.Columns[4];
				TempIndex.IndexColumns.Add(TempCol2);
				TableToUse.Indexes.Add(TempIndex);
			}
			
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = default(object);
				result = new TEDBIndexes(OwnerConfig, OwnerCatalog);
				return result;
			}
			
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = default(object);
				result = new TEDBIndexes(OwnerConfig);
				return result;
			}
			
			public virtual object sp()
			{
				object result = default(object);
				result = new TEDBIndexes();
				return result;
			}
		}
		
		
		// Protected methods
		
		internal TEDBIndex GetIndex(int Index)
		{
			TEDBIndex result = default(TEDBIndex);
			// Returns null if the object at that position is not a TEDBIndex.
			result = Objects[Index] as TEDBIndex;
			return result;
		}
		
		protected internal override string GetTypeName()
		{
			string result = default(string);
			result = "index";
			return result;
		}
		
		/// <summary>
		/// New entries are TEDBIndex objects that share this collection's config and catalog.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result = default(TEDBConfigObject);
			result = new TEDBIndex(Config, Catalog);
			return result;
		}
		
		protected internal override int MaximumObjectsAllowed()
		{
			int result = default(int);
			// Reports 512 as the maximum number of indexes to the base collection.
			result = 512;
			return result;
		}
		
		protected internal virtual TEDBColumns GetColumns()
		{
			TEDBColumns result = default(TEDBColumns);
			// The parent is cast to TEDBBaseTable. Index columns reach the table's columns through
			// this property.
			result = (Parent as TEDBBaseTable).Columns;
			return result;
		}
		
		
		// Public methods
		
		[Browsable(false)]
		public TEDBColumns Columns
		{
			get
			{
				TEDBColumns result = default(TEDBColumns);
				result = GetColumns();
				return result;
			}
		}

		[Browsable(false)]
		[IndexerName("IndexObject")]
		public TEDBIndex this[int Index]
		{
			get
			{
				TEDBIndex result = default(TEDBIndex);
				result = GetIndex(Index);
				return result;
			}
		}
		
		/// <summary>
		/// Returns the position of the smallest-KeySize index that is not type 4 and whose first
		/// column has ID ColumnID, or -1 if none qualifies. That first column must match Collation
		/// unless AnyIndex is true or the column is not data type 1. Ties keep the earlier index
		/// because the comparison is strict. Example: indexes 0 and 2 qualify with KeySize 20 and
		/// 12; index 0 is taken first, then index 2 replaces it.
		/// </summary>
		public int GetIndexNumberForColumn(int ColumnID, int Collation, [DefaultParameterValue(false)] bool AnyIndex)
		{
			int result = default(int);
			int CurrentKeySize = 0;
			result = -1;
			// -1 marks that no candidate has been seen yet, so the first match is always taken.
			CurrentKeySize = -1;
			for (int stop = Count - 1, I = 0; I <= stop; I++)
			{
				// Type-4 indexes are skipped here and left to GetTextIndexNumberForColumn.
				// IndexColumns[0] is read without a check, so every index is assumed to have at
				// least one column.
				if (this[I].IndexType != 4)
				{
					if (AnyIndex || this[I].IndexColumns[0].Collation == Collation || this[I].IndexColumns[0].SourceColumn.DataType != 1)
					{
						if (this[I].IndexColumns[0].SourceColumn.ID == ColumnID)
						{
							if (CurrentKeySize == -1 || this[I].IndexColumns.KeySize < CurrentKeySize)
							{
								CurrentKeySize = this[I].IndexColumns.KeySize;
								result = I;
							}
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns the first type-4 index whose first column has ID ColumnID and whose collation
		/// matches, or -1. Only the first column of each index is examined, and AnyIndex skips the
		/// collation test.
		/// </summary>
		public int GetTextIndexNumberForColumn(int ColumnID, int Collation, [DefaultParameterValue(false)] bool AnyIndex)
		{
			int result = default(int);
			int NewCollation = 0;
			result = -1;
			for (int stop = Count - 1, I = 0; I <= stop; I++)
			{
				if (this[I].IndexType == 4)
				{
					NewCollation = this[I].IndexColumns[0].Collation;
					// SetSourceColumn added flag 20 to a default collation. Clearing it on a local
					// copy lets a caller's collation without the flag match. Example: column
					// collation C stored as C plus flag 20 becomes C again and equals a passed C.
					if (!AnyIndex && NewCollation != Collation && this[I].IndexColumns[0].DefaultCollation)
					{
						edbenv.Units.edbenv.ClearLocaleFlag(ref NewCollation, 20);
					}
					if (AnyIndex || NewCollation == Collation)
					{
						if (this[I].IndexColumns[0].SourceColumn.ID == ColumnID)
						{
							result = I;
							break;
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns the position of the first index with the given type, or -1 when no index has
		/// that type.
		/// </summary>
		public int GetIndexNumberForType(int IndexType)
		{
			int result = default(int);
			result = -1;
			for (int stop = Count - 1, I = 0; I <= stop; I++)
			{
				if (this[I].IndexType == IndexType)
				{
					result = I;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Forces the edbconfig unit class constructor to run before this type is used.
		/// </summary>
		static TEDBIndexes()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		public TEDBIndexes(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
				base(OwnerConfig, OwnerCatalog)
		{
		}
		
		public TEDBIndexes(TEDBConfig OwnerConfig) : 
				base(OwnerConfig)
		{
		}
		
		public TEDBIndexes()
		{
		}
	}
}
