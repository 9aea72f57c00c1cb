/*
 * Defines the catalog objects for a schema's table list, a single index and an index's column
 * list. TEDBBaseTables holds a schema's tables, checks a new table's name against the schema's
 * other table and view lists, and asks the schema to refresh its virtual tables whenever the list
 * changes. TEDBIndex keeps its settings as IDs and looks up the constraint, text-filter column and
 * word generator from them when first read. It also splits text into words, either through a
 * loaded module or through a built-in tokenizer. TEDBIndexColumns works out a key size and a
 * required page size, and TEDBIndex.Validate checks the owning table's index page size against
 * that page size. Each nested Meta class holds one static Instance and builds new instances of its
 * outer type through its sp overloads.
 */
namespace edbconfig {
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBBaseTables : TEDBPrivilegedCatalogObjects {
		/// <summary>
		/// Set while a duplicate check is running. A nested call that arrives while it is true
		/// returns without checking, which stops this list from being checked again inside its own
		/// check.
		/// </summary>
		internal bool FCheckingDuplicates;
		internal TEDBBaseTable GetTable(int Index) {
			// The as-cast gives null rather than throwing when the item at Index is not a
			// TEDBBaseTable.
			TEDBBaseTable Result = (object)Objects[Index] as TEDBBaseTable; return Result;
		}
		protected internal override string GetTypeName() { string Result = "table"; return Result; }
		/// <summary>
		/// Builds a table that has no owner user, attached to this list's config and catalog.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject() {
			TEDBConfigObject Result = new TEDBBaseTable(Config, null, Catalog); return Result;
		}
		protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser) {
			TEDBConfigObject Result = new TEDBBaseTable(Config, OwnerUser, Catalog); return Result;
		}
		/// <summary>
		/// Runs the base check for this list, then the parent schema's checks for temporary tables,
		/// views and temporary views, so a table cannot share a name with any of them. Parent must
		/// be a TEDBSchema or the cast throws.
		/// </summary>
		protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject) {
			if(!FCheckingDuplicates) {
			FCheckingDuplicates = true;
			try {
				base.CheckForDuplicateObject(NewObject);
				((TEDBSchema)Parent).TemporaryTables.CheckForDuplicateObject(NewObject);
				((TEDBSchema)Parent).Views.CheckForDuplicateObject(NewObject);
				((TEDBSchema)Parent).TemporaryViews.CheckForDuplicateObject(NewObject);
			}
			finally { FCheckingDuplicates = false; }
			}
		}
		/// <summary>
		/// Any change to the table list makes the parent schema rebuild its virtual tables.
		/// </summary>
		protected internal override void ObjectsChanged() {
			((TEDBSchema)Parent).RefreshVirtualTables();
		}
		[System.Runtime.CompilerServices.IndexerName("Table")]
		[System.ComponentModel.Browsable(false)]
		public TEDBBaseTable this[int Index] { get { TEDBBaseTable Result = GetTable(Index); return Result; } }
		/// <summary>
		/// Forces the unit's class constructor to run first, so unit-level statics exist before
		/// this type is used.
		/// </summary>
		static TEDBBaseTables() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		public TEDBBaseTables(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog) {
		}
		public TEDBBaseTables(TEDBConfig OwnerConfig) : base(OwnerConfig) {
		}
		public TEDBBaseTables() {
		}
#pragma warning disable 1591
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class TEDBBaseTablesMeta : TEDBPrivilegedCatalogObjects.eb {
			public static edbconfig.TEDBBaseTables.TEDBBaseTablesMeta Instance;
			public TEDBBaseTablesMeta () : base() { FInstanceTypeHandle = typeof(TEDBBaseTables).TypeHandle; FClassParent = TEDBPrivilegedCatalogObjects.eb.wn; }
			/// <summary>
			/// Creates the shared Instance, then forces the TEDBBaseTables class constructor to
			/// run.
			/// </summary>
			static TEDBBaseTablesMeta() {
				Instance = new TEDBBaseTables.TEDBBaseTablesMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBBaseTables).TypeHandle);
			}
			public override string GetTableName() { string Result = "Tables"; return Result; }
			/// <summary>
			/// Sets the table's buffer sizes, then adds ten columns in a fixed order and one index
			/// named "Name". Each column is taken from GetNewObject, set up and then added, and the
			/// order of the Add calls fixes each column's position.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn TempColumn;
				TEDBIndex TempIndex;
				TEDBIndexColumn TempIndexColumn;
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Name";
				TempColumn.DataType = 1;
				TempColumn.Length = 40;
				TempColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Description";
				TempColumn.DataType = 3;
				TempColumn.SubType = 150;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Version";
				TempColumn.DataType = 9;
				TempColumn.Scale = 2;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Encrypted";
				TempColumn.DataType = 4;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "RowSize";
				TempColumn.DataType = 6;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "IndexPageSize";
				TempColumn.DataType = 6;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "BlobBlockSize";
				TempColumn.DataType = 6;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "MaxRowBufferSize";
				TempColumn.DataType = 6;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "MaxIndexBufferSize";
				TempColumn.DataType = 6;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "MaxBlobBufferSize";
				TempColumn.DataType = 6;
				TableToUse.Columns.Add(TempColumn);
				// The index has a single column, taken from Columns[1]. If the columns are
				// reordered, this reference must change with them.
				TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TempIndex.Name = "Name";
				TempIndex.IndexType = 0;
				TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				TempIndexColumn.SourceColumn = TableToUse.Columns[1];
				TempIndex.IndexColumns.Add(TempIndexColumn);
				TableToUse.Indexes.Add(TempIndex);
			}
			/// <summary>
			/// Each sp overload returns a new TEDBBaseTables built by the constructor with the
			/// matching parameters.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) { object Result = new TEDBBaseTables(OwnerConfig, OwnerCatalog); return Result; }
			public override object sp(TEDBConfig OwnerConfig) { object Result = new TEDBBaseTables(OwnerConfig); return Result; }
			public virtual object sp() { object Result = new TEDBBaseTables(); return Result; }
		}
#pragma warning restore 1591
	}

	/// <summary>
	/// An index stores its type, an owned column list and settings for that type. Related objects
	/// are kept as IDs, and the objects themselves are fetched and cached only when first read.
	/// </summary>
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBIndex : TEDBCatalogObject, System.IDisposable {
		/// <summary>
		/// Decides which extra fields Save and Load handle: types 1 to 3 carry an owner constraint
		/// ID, and type 4 carries the word length, filter column ID and word generator ID.
		/// </summary>
		internal int FIndexType;
		/// <summary>
		/// Set only by Validate, and true only for type 1. Save does not write it and Assign does
		/// not copy it.
		/// </summary>
		internal bool FUniqueKeys;
		internal TEDBIndexColumns FIndexColumns;
		/// <summary>
		/// Cached object for FOwnerConstraintID. The ID is what gets saved and compared.
		/// </summary>
		internal TEDBConstraint FOwnerConstraint;
		internal int FOwnerConstraintID;
		/// <summary>
		/// Starts at 30 in the two-argument constructor. Validate accepts values from 1 to 512.
		/// </summary>
		internal int FTextWordLength;
		/// <summary>
		/// An ID of 0 means no filter type column.
		/// </summary>
		internal int FTextFilterTypeColumnID;
		internal TEDBColumn FTextFilterTypeColumn;
		/// <summary>
		/// When this ID gives no generator, the getter falls back to the config's default
		/// generator.
		/// </summary>
		internal int FWordGeneratorID;
		internal TEDBWordGenerator FWordGenerator;
		/// <summary>
		/// Marks the object Modified only when the value actually changes.
		/// </summary>
		internal void SetIndexType(int Value) { if(Value != FIndexType) { FIndexType = Value; Modified = true; } }
		/// <summary>
		/// Looks up the constraint only when the grandparent is a TEDBBaseTable, and otherwise
		/// returns null. The result stays cached until ResetReferences clears it.
		/// </summary>
		internal TEDBConstraint GetOwnerConstraint() {
			if(FOwnerConstraint == null && Parent.Parent is TEDBBaseTable) {
			FOwnerConstraint = ((TEDBBaseTable)Parent.Parent).Constraints.FindByID(FOwnerConstraintID, true) as TEDBConstraint; }
			TEDBConstraint Result = FOwnerConstraint; return Result;
		}
		/// <summary>
		/// Value must not be null, because its ID is read. The cache is always replaced, but
		/// Modified is set only when the ID differs.
		/// </summary>
		internal void SetOwnerConstraint(TEDBConstraint Value) { FOwnerConstraint = Value; if(FOwnerConstraint.ID != FOwnerConstraintID) { FOwnerConstraintID = FOwnerConstraint.ID; Modified = true; } }
		internal void SetTextWordLength(int Value) { if(Value != FTextWordLength) { FTextWordLength = Value; Modified = true; } }
		/// <summary>
		/// Looks the column up through the parent TEDBIndexes only when the ID is nonzero and
		/// nothing is cached yet.
		/// </summary>
		internal TEDBColumn GetTextFilterTypeColumn() {
			if((FTextFilterTypeColumnID != 0) && (FTextFilterTypeColumn == null)) {
			FTextFilterTypeColumn = ((TEDBIndexes)Parent).Columns.FindByID(FTextFilterTypeColumnID, true) as TEDBColumn; }
			TEDBColumn Result = FTextFilterTypeColumn; return Result;
		}
		/// <summary>
		/// A null value clears the ID to 0 and sets Modified every time. A column value sets
		/// Modified only when its ID differs.
		/// </summary>
		internal void SetTextFilterTypeColumn(TEDBColumn Value) {
			FTextFilterTypeColumn = Value; if(FTextFilterTypeColumn != null) { if(FTextFilterTypeColumn.ID != FTextFilterTypeColumnID) { FTextFilterTypeColumnID = FTextFilterTypeColumn.ID; Modified = true; }
			} else { FTextFilterTypeColumnID = 0; Modified = true; }
		}
		/// <summary>
		/// When the ID lookup gives null, the config's default generator is used instead. That
		/// fallback is cached, so it stays until ResetReferences runs.
		/// </summary>
		internal TEDBWordGenerator GetWordGenerator() {
			if(FWordGenerator == null) {
			FWordGenerator = Config.WordGenerators.FindByID(FWordGeneratorID, false) as TEDBWordGenerator;
			if(FWordGenerator == null)
				FWordGenerator = Config.DefaultWordGenerator;
			}
			TEDBWordGenerator Result = FWordGenerator; return Result;
		}
		/// <summary>
		/// Value must not be null, because its ID is read.
		/// </summary>
		internal void SetWordGenerator(TEDBWordGenerator Value) { FWordGenerator = Value; if(FWordGenerator.ID != FWordGeneratorID) { FWordGeneratorID = FWordGenerator.ID; Modified = true; } }
		protected internal override void SetHidden(bool Value) { if(Value != Hidden) { base.SetHidden(Value); Modified = true; } }
		/// <summary>
		/// The system, temporary and session-temporary flags are passed on to the owned column
		/// list, so the columns always match their index.
		/// </summary>
		protected internal override void SetSystemObject(bool Value) { base.SetSystemObject(Value); FIndexColumns.SetSystemObject(Value); }
		protected internal override void SetTemporary(bool Value) { base.SetTemporary(Value); FIndexColumns.SetTemporary(Value); }
		protected internal override void SetTemporaryForSession(bool Value) {
			base.SetTemporaryForSession(Value); FIndexColumns.SetTemporaryForSession(Value);
		}
		protected internal override string GetTypeName() { string Result = "index"; return Result; }
		/// <summary>
		/// The limits in these messages, 1 and 512, are the same bounds that Validate checks.
		/// </summary>
		protected internal virtual void MinTextWordLengthError() { ValidateError(edbstring.Units.edbstring.FormatString("The word size is below the minimum of %s", new string[] { edbstring.Units.edbstring.IntToString(1) }), 0, 0); }
		protected internal virtual void MaxTextWordLengthError() { ValidateError(edbstring.Units.edbstring.FormatString("The word size is above the maximum of %s", new string[] { edbstring.Units.edbstring.IntToString(512) }), 0, 0); }
		protected internal virtual void TextFilterTypeColumnError() { ValidateError("The text filter type column must be a CHAR column", 0, 0); }
		/// <summary>
		/// Drops the three cached objects, so the next read of each looks it up again from its
		/// stored ID.
		/// </summary>
		protected internal override void ResetReferences() { FOwnerConstraint = null; FTextFilterTypeColumn = null; FWordGenerator = null; }
		/// <summary>
		/// The column list's Parent must point back to this index, because SetupKeyInformation
		/// reads the index type and word length through it.
		/// </summary>
		public TEDBIndex(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog) { FIndexColumns = new TEDBIndexColumns(OwnerConfig, OwnerCatalog); FIndexColumns.Parent = this; FTextWordLength = 30; }
		protected internal bool Disposed_;
		/// <summary>
		/// Frees the owned column list once, and Disposed_ keeps a second call from freeing it
		/// again. The object-typed temporary lets the ref call write its result back into the typed
		/// field.
		/// </summary>
		public virtual void Dispose() {
			if(!Disposed_) {
			object TempObject;
		TempObject = FIndexColumns;
		edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
		FIndexColumns = (TEDBIndexColumns)TempObject;
		Disposed_ = true;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int IndexType { get { int Result = FIndexType; return Result; } set { SetIndexType(value); } }
		[System.ComponentModel.Browsable(false)]
		public bool UniqueKeys { get { bool Result = FUniqueKeys; return Result; } }
		[System.ComponentModel.Browsable(false)]
		public TEDBIndexColumns IndexColumns { get { TEDBIndexColumns Result = FIndexColumns; return Result; } }
		[System.ComponentModel.Browsable(false)]
		public TEDBConstraint OwnerConstraint { get { TEDBConstraint Result = GetOwnerConstraint(); return Result; } set { SetOwnerConstraint(value); } }
		[System.ComponentModel.Browsable(false)]
		public int TextWordLength { get { int Result = FTextWordLength; return Result; } set { SetTextWordLength(value); } }
		[System.ComponentModel.Browsable(false)]
		public TEDBColumn TextFilterTypeColumn { get { TEDBColumn Result = GetTextFilterTypeColumn(); return Result; } set { SetTextFilterTypeColumn(value); } }
		[System.ComponentModel.Browsable(false)]
		public TEDBWordGenerator WordGenerator { get { TEDBWordGenerator Result = GetWordGenerator(); return Result; } set { SetWordGenerator(value); } }
		/// <summary>
		/// Finds a filter for FilterType. If there is none, the text is passed through unchanged.
		/// Otherwise the filter's module is loaded and opened, its filter is called, and Text is
		/// read back. The handle is closed in finally even when the filter throws.
		/// </summary>
		public void FilterText([System.Runtime.InteropServices.In]string FilterType, [System.Runtime.InteropServices.In]string TextToFilter, ref string FilteredText) {
			TEDBTextFilter Filter = Config.TextFilters.FindByType(FilterType);
			if(Filter != null) {
				TEDBModule TempModule = Filter.Module;
				TempModule.LoadModule(200);
				int ModuleHandle = TempModule.OpenModule();
				try {
				TempModule.CallTextFilter(ModuleHandle, FilterType, TextToFilter);
				FilteredText = TempModule.Text;
				}
				finally { TempModule.CloseModule(ref ModuleHandle); }
			}
			else
				FilteredText = TextToFilter;
		}
		/// <summary>
		/// Uses the first index column's collation, so the index needs at least one column. A word
		/// generator that is not a system object is run through its module, and otherwise the
		/// built-in tokenizer is used. Both loops start at position 1, move StartPos forward by
		/// ref, and stop at the first null or empty word.
		/// </summary>
		public edbstring.TEDBWordList BuildWordList([System.Runtime.InteropServices.In]string Value, [System.Runtime.InteropServices.DefaultParameterValue(false)]bool SearchWords)
		{
			edbstring.TEDBWordList Result;
			Result = new edbstring.TEDBWordList(FIndexColumns[0].Collation);
			int StartPos = 1;
			string Word = default(string);
			// Reading WordGenerator resolves it here. If that gives the default generator and the
			// default is a system object, the built-in path is taken.
			if(WordGenerator != null && !WordGenerator.SystemObject) {
				TEDBModule TempModule = WordGenerator.Module;
				TempModule.LoadModule(300);
				int ModuleHandle = TempModule.OpenModule();
				try {
				while(true) {
					TempModule.CallWordGenerator(ModuleHandle, FIndexColumns[0].Collation, Value, ref StartPos, ref Word, SearchWords);
					if(!string.IsNullOrEmpty(Word)) 
						Result.Add(Word);
					else break;
				}
				}
				finally { TempModule.CloseModule(ref ModuleHandle); }
			}
			else {
			while(true) {
				Word = edbstring.Units.edbstring.GetNextTextIndexWord(FIndexColumns[0].Collation, Value, ref StartPos, SearchWords);
				if(!string.IsNullOrEmpty(Word)) 
					Result.Add(Word);
				else break;
			}
			}
			return Result;
		}
		/// <summary>
		/// Copies IDs and the column list, not the cached objects. UniqueKeys is not copied because
		/// Validate sets it.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject) {
			base.Assign(FromObject);
			if(FromObject is TEDBIndex) {
				FIndexType = ((TEDBIndex)FromObject).FIndexType;
				FIndexColumns.Assign(((TEDBIndex)FromObject).FIndexColumns);
				FOwnerConstraintID = ((TEDBIndex)FromObject).FOwnerConstraintID;
				FTextWordLength = ((TEDBIndex)FromObject).FTextWordLength;
				FTextFilterTypeColumnID = ((TEDBIndex)FromObject).FTextFilterTypeColumnID;
				FWordGeneratorID = ((TEDBIndex)FromObject).FWordGeneratorID;
			}
		}
		/// <summary>
		/// Equal only when the base comparison holds and all six fields match, including the column
		/// list. Objects are compared by ID, and the word length is compared even for indexes that
		/// are not type 4.
		/// </summary>
		public override bool Compare(TEDBConfigObject ObjectToCompare) {
			bool Result = base.Compare(ObjectToCompare);
			if(Result && ObjectToCompare is TEDBIndex) {
				if(FIndexType != ((TEDBIndex)ObjectToCompare).FIndexType || !FIndexColumns.Compare(((TEDBIndex)ObjectToCompare).FIndexColumns) || FOwnerConstraintID != ((TEDBIndex)ObjectToCompare).FOwnerConstraintID || FTextWordLength != ((TEDBIndex)ObjectToCompare).FTextWordLength || FTextFilterTypeColumnID != ((TEDBIndex)ObjectToCompare).FTextFilterTypeColumnID || FWordGeneratorID != ((TEDBIndex)ObjectToCompare).FWordGeneratorID)
					Result = false;
			}
			return Result;
		}
		/// <summary>
		/// The layout is the base data, then the type, then the columns, then a tail that depends
		/// on the type. For example, type 2 writes one more integer, type 4 writes three, and type
		/// 0 writes none. Load must read in exactly this order.
		/// </summary>
		public override void Save(edbcommon.TEDBMemoryStream Stream) {
			base.Save(Stream);
			Stream.WriteInteger(FIndexType);
			FIndexColumns.Save(Stream);
			switch(FIndexType) {
				case 1:
				case 2:
				case 3:
					Stream.WriteInteger(FOwnerConstraintID); break;
				case 4:
					Stream.WriteInteger(FTextWordLength);
					Stream.WriteInteger(FTextFilterTypeColumnID);
					Stream.WriteInteger(FWordGeneratorID); break;
			}
		}
		public override void Load(edbcommon.TEDBMemoryStream Stream) {
			base.Load(Stream);
			// The type is read before the columns, so SetupKeyInformation, run inside the column
			// list's Load, sees the loaded type. Fields that are not in the tail keep the values
			// they had before.
			FIndexType = Stream.ReadInteger();
			FIndexColumns.Load(Stream);
			switch(FIndexType) {
				case 1:
				case 2:
				case 3:
					FOwnerConstraintID = Stream.ReadInteger(); break;
				case 4:
					FTextWordLength = Stream.ReadInteger();
					FTextFilterTypeColumnID = Stream.ReadInteger();
					FWordGeneratorID = Stream.ReadInteger(); break;
			}
		}
		/// <summary>
		/// Validates the columns first, so RequiredPageSize is current before it is compared with
		/// the table's IndexPageSize. That comparison is made only when the grandparent is a
		/// TEDBBaseTable.
		/// </summary>
		public override void Validate() {
			base.Validate();
			FIndexColumns.Validate();
			if((Parent.Parent is TEDBBaseTable) && ((TEDBBaseTable)Parent.Parent).IndexPageSize < IndexColumns.RequiredPageSize)
				ValidateError(edbstring.Units.edbstring.FormatString("The index page size is below the required of %s", new string[] { edbstring.Units.edbstring.IntToString(IndexColumns.RequiredPageSize) }), 0, 0);
			if(FIndexType == 1)
				FUniqueKeys = true;
			else
				FUniqueKeys = false;
			// For type 4, a word length of 0 reports the minimum error and 600 reports the maximum
			// error. The filter column must have DataType 1, which the error text calls CHAR. A
			// generator ID of 0 is replaced with the default generator through the setter, which
			// also sets the ID and Modified.
			if(FIndexType == 4) {
				if(FTextWordLength < 1)
					MinTextWordLengthError();
				if(FTextWordLength > 512)
					MaxTextWordLengthError();
				if(FTextFilterTypeColumnID != 0 && TextFilterTypeColumn.DataType != 1)
					TextFilterTypeColumnError();
				if(FWordGeneratorID == 0)
					WordGenerator = Config.DefaultWordGenerator;
			}
		}
		/// <summary>
		/// Asks the column list first. A type 4 index also counts its filter column, matched by ID.
		/// On any match, ReferencingObject is set to this index.
		/// </summary>
		public override bool ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject) {
			bool Result = FIndexColumns.ReferencesObject(ObjectToCheck, ref ReferencingObject);
			if(!Result && FIndexType == 4)
				Result = (ObjectToCheck is TEDBColumn) && (FTextFilterTypeColumnID == ObjectToCheck.ID) ? true : false;
			if(Result) 
				ReferencingObject = this;
			return Result;
		}
		/// <summary>
		/// Only types 1 to 3 report a dependency, which is their owner constraint. Other types
		/// report nothing.
		/// </summary>
		public override void CheckDependencies() {
			switch(FIndexType) {
				case 1:
				case 2:
				case 3: DependencyError(OwnerConstraint); break;
			}
		}
		static TEDBIndex() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		public TEDBIndex(TEDBConfig OwnerConfig) : base(OwnerConfig) {
		}
		public TEDBIndex() {
		}
#pragma warning disable 1591
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class TEDBIndexMeta : TEDBCatalogObject.ep {
			public static edbconfig.TEDBIndex.TEDBIndexMeta Instance;
			public TEDBIndexMeta () : base() { FInstanceTypeHandle = typeof(TEDBIndex).TypeHandle; FClassParent = TEDBCatalogObject.ep.xb; }
			static TEDBIndexMeta() {
				Instance = new TEDBIndex.TEDBIndexMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBIndex).TypeHandle);
			}
			/// <summary>
			/// Each sp overload returns a new TEDBIndex built by the constructor with the matching
			/// parameters.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) { object Result = new TEDBIndex(OwnerConfig, OwnerCatalog); return Result; }
			public override object sp(TEDBConfig OwnerConfig) { object Result = new TEDBIndex(OwnerConfig); return Result; }
			public virtual object sp() { object Result = new TEDBIndex(); return Result; }
		}
#pragma warning restore 1591
	}

	/// <summary>
	/// The ordered column list of one index, which also holds the key size and page size worked out
	/// from those columns.
	/// </summary>
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBIndexColumns : TEDBCatalogObjects {
		/// <summary>
		/// The key size and required page size are worked out again by Validate and Load, not read
		/// from the stream.
		/// </summary>
		internal int FKeySize;
		internal int FRequiredPageSize;
		internal TEDBIndexColumn GetIndexColumn(int Index) {
			TEDBIndexColumn Result = (object)Objects[Index] as TEDBIndexColumn; return Result;
		}
		/// <summary>
		/// For any index type other than 4, or when there is no parent, the key size is the sum of
		/// the source columns' IndexSize, so every SourceColumn must be set. For example, sizes 10
		/// and 20 give 30, and BlockOffset then gets 11 + (30+2+8)*4 = 171 and 8. For type 4, the
		/// key size is 2 + 2 × TextWordLength. A length of 30 gives 62, so BlockOffset gets 299 and
		/// 8.
		/// </summary>
		internal void SetupKeyInformation() {
			FKeySize = 0;
			if((Parent == null) || ((TEDBIndex)Parent).IndexType != 4) {
			for(int I = 0, _end = Count - 1; I <= _end; I++)
				FKeySize = FKeySize + this[I].SourceColumn.IndexSize;
			}
			else
				FKeySize = 2 + (((TEDBIndex)Parent).TextWordLength * 2);
			FRequiredPageSize = edbcommon.Units.edbcommon.BlockOffset(11 + ((FKeySize + 2 + 8) * 4), 8);
		}
		protected internal override string GetTypeName() { string Result = "index column"; return Result; }
		protected internal override TEDBConfigObject CreateObject() {
			TEDBConfigObject Result = new TEDBIndexColumn(Config, Catalog); return Result;
		}
		/// <summary>
		/// This list never reports a duplicate, so every column is accepted.
		/// </summary>
		protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject) {
			bool Result = false; return Result;
		}
		[System.Runtime.CompilerServices.IndexerName("IndexColumn")]
		[System.ComponentModel.Browsable(false)]
		public TEDBIndexColumn this[int Index] { get { TEDBIndexColumn Result = GetIndexColumn(Index); return Result; } }
		[System.ComponentModel.Browsable(false)]
		public int KeySize { get { int Result = FKeySize; return Result; } }
		[System.ComponentModel.Browsable(false)]
		public int RequiredPageSize { get { int Result = FRequiredPageSize; return Result; } }
		/// <summary>
		/// Recomputes the sizes after the base validation, so they match the current columns.
		/// </summary>
		public override void Validate() { base.Validate(); SetupKeyInformation(); }
		/// <summary>
		/// Copies the sizes too, so the copy reports them without running Validate.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject) {
			base.Assign(FromObject);
			if(FromObject is TEDBIndexColumns) {
				FKeySize = ((TEDBIndexColumns)FromObject).FKeySize;
				FRequiredPageSize = ((TEDBIndexColumns)FromObject).FRequiredPageSize;
			}
		}
		public override void Load(edbcommon.TEDBMemoryStream Stream) {
			base.Load(Stream);
			// The sizes are not in the stream, so they are recomputed after every load.
			SetupKeyInformation();
		}
		static TEDBIndexColumns() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		public TEDBIndexColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog) {
		}
		public TEDBIndexColumns(TEDBConfig OwnerConfig) : base(OwnerConfig) {
		}
		public TEDBIndexColumns() {
		}
#pragma warning disable 1591
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class TEDBIndexColumnsMeta : TEDBCatalogObjects.du {
			public static edbconfig.TEDBIndexColumns.TEDBIndexColumnsMeta Instance;
			public TEDBIndexColumnsMeta () : base() { FInstanceTypeHandle = typeof(TEDBIndexColumns).TypeHandle; FClassParent = TEDBCatalogObjects.du.wg; }
			static TEDBIndexColumnsMeta() {
				Instance = new TEDBIndexColumns.TEDBIndexColumnsMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexColumns).TypeHandle);
			}
			public override string GetTableName() { string Result = "IndexColumns"; return Result; }
			/// <summary>
			/// Sets the same buffer sizes as the tables layout, then adds five columns in a fixed
			/// order and three single-column indexes on Columns[1], Columns[2] and Columns[3].
			/// Those positions depend on the order of the Add calls above.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn TempColumn;
				TEDBIndex TempIndex;
				TEDBIndexColumn TempIndexColumn;
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "TableName";
				TempColumn.DataType = 1;
				TempColumn.Length = 40;
				TempColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "IndexName";
				TempColumn.DataType = 1;
				TempColumn.Length = 40;
				TempColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "ColumnName";
				TempColumn.DataType = 1;
				TempColumn.Length = 40;
				TempColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Descending";
				TempColumn.DataType = 4;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Collation";
				TempColumn.DataType = 1;
				TempColumn.Length = 40;
				TempColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TempColumn);
				TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TempIndex.Name = "TableName";
				TempIndex.IndexType = 0;
				TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				TempIndexColumn.SourceColumn = TableToUse.Columns[1];
				TempIndex.IndexColumns.Add(TempIndexColumn);
				TableToUse.Indexes.Add(TempIndex);
				TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TempIndex.Name = "IndexName";
				TempIndex.IndexType = 0;
				TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				TempIndexColumn.SourceColumn = TableToUse.Columns[2];
				TempIndex.IndexColumns.Add(TempIndexColumn);
				TableToUse.Indexes.Add(TempIndex);
				TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TempIndex.Name = "ColumnName";
				TempIndex.IndexType = 0;
				TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				TempIndexColumn.SourceColumn = TableToUse.Columns[3];
				TempIndex.IndexColumns.Add(TempIndexColumn);
				TableToUse.Indexes.Add(TempIndex);
			}
			/// <summary>
			/// Each sp overload returns a new TEDBIndexColumns built by the constructor with the
			/// matching parameters.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) { object Result = new TEDBIndexColumns(OwnerConfig, OwnerCatalog); return Result; }
			public override object sp(TEDBConfig OwnerConfig) { object Result = new TEDBIndexColumns(OwnerConfig); return Result; }
			public virtual object sp() { object Result = new TEDBIndexColumns(); return Result; }
		}
#pragma warning restore 1591
	}
}
