/*
 * Defines the configuration's collection of databases, its collection of text filters, and the
 * text filter item itself. Each collection has a nested metadata class that names its backing
 * table, lays out that table's columns and index, and creates new collection instances. Both
 * collections read items by position by casting the inherited Objects slot. A text filter stores
 * its type and module name as strings and looks up the module object from the configuration's
 * module list when first asked. It loads and opens the module only when text is first filtered,
 * and closes and unloads it on Dispose or when its collection closes all modules.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using System.IO;
using System.Data.OleDb;
using Microsoft.Win32;

namespace Evberel.TelriTia.Data.Engine {
  /// <summary>
  /// Collection of database entries built on the privileged collection base; new entries come from
  /// CreateObject, which can tie an entry to an owning user.
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class 
                             TEDBDatabaseContainers : 
                                                      TEDBPrivilegedConfigObjects
  {
    /// <summary>
    /// Uses an as cast, so a slot holding some other object type yields null rather than an
    /// exception; range checking is left to Objects.
    /// </summary>
    internal  TEDBDatabaseContainer GetDatabase(int Index) {
      TEDBDatabaseContainer Result = Objects[Index] as TEDBDatabaseContainer;
      return Result;
    }
    
    /// <summary>
    /// Returns the lower-case noun that the base class uses for this kind of object.
    /// </summary>
    protected internal override string GetTypeName() {
      string Result = "database";
      return Result;
    }

    /// <summary>
    /// Databases have no parent object, so this and GetParentTypeName both return an empty name.
    /// </summary>
    protected internal override string GetParentName() {
      string Result = "";
      return Result;
    }

    protected internal override string GetParentTypeName() {
      string Result = "";
      return Result;
    }
    
    /// <summary>
    /// Both overloads pass the collection's Config to the new entry; the second also passes the
    /// user given as its owner.
    /// </summary>
    protected internal override TEDBConfigObject CreateObject() {
      TEDBConfigObject Result = new TEDBDatabaseContainer(Config);
      return Result;
    }
    
    protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser) {
      TEDBConfigObject Result = new TEDBDatabaseContainer(Config, OwnerUser);
      return Result;
    }

    /// <summary>
    /// Cap reported to the base class: 4096 database entries.
    /// </summary>
    protected internal override int MaximumObjectsAllowed() {
      int Result = 4096;
      return Result;
    }

    /// <summary>
    /// Class-level companion of the collection: its static Instance records the collection's type
    /// handle and parent metadata, names the backing table and builds the table's layout.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    public class MetaTEDBDatabaseContainers 
                   : TEDBPrivilegedConfigObjects.ep
    {
      
      public static MetaTEDBDatabaseContainers Instance = new MetaTEDBDatabaseContainers();
      public MetaTEDBDatabaseContainers() {
        FInstanceTypeHandle = typeof(TEDBDatabaseContainers).TypeHandle;
        FClassParent = TEDBPrivilegedConfigObjects.ep.abf;
      }
      
      /// <summary>
      /// Forces the collection's static constructor to run first, which in turn runs the edbconfig
      /// unit's static constructor before this metadata is used.
      /// </summary>
      static MetaTEDBDatabaseContainers() {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBDatabaseContainers).TypeHandle);
      }
      
      public override string GetTableName() {
        string Result = "Databases";
        return Result;
      }
      
      /// <summary>
      /// Lays out the Databases table: buffer limits first, then eleven columns in a fixed order,
      /// then one index. BlobBlockSize comes from GetMinBlockSize for the catalog's configuration
      /// character set.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
        TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;
        // Each column follows the same pattern: GetNewObject creates it, its properties are set,
        // and Add appends it, so a column's position in Columns follows the order of these blocks.
        TEDBColumn nameColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        nameColumn.Name = "Name";
        nameColumn.DataType = 1;
        nameColumn.Length = 40;
        nameColumn.IgnoreCase = true;
        TableToUse.Columns.Add(nameColumn);
        TEDBColumn descriptionColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        descriptionColumn.Name = "Description";
        descriptionColumn.DataType = 3;
        descriptionColumn.SubType = 150;
        TableToUse.Columns.Add(descriptionColumn);
        TEDBColumn attributesColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        attributesColumn.Name = "Attributes";
        attributesColumn.DataType = 3;
        attributesColumn.SubType = 150;
        TableToUse.Columns.Add(attributesColumn);
        // Path allows 255 characters; like the other text columns marked IgnoreCase, it compares
        // without regard to case.
        TEDBColumn pathColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        pathColumn.Name = "Path";
        pathColumn.DataType = 1;
        pathColumn.Length = 255;
        pathColumn.IgnoreCase = true;
        TableToUse.Columns.Add(pathColumn);
        TEDBColumn inMemoryColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        inMemoryColumn.Name = "InMemory";
        inMemoryColumn.DataType = 4;
        TableToUse.Columns.Add(inMemoryColumn);
        TEDBColumn encryptedCatalogColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        encryptedCatalogColumn.Name = "EncryptedCatalog";
        encryptedCatalogColumn.DataType = 4;
        TableToUse.Columns.Add(encryptedCatalogColumn);
        TEDBColumn defaultCollationColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        defaultCollationColumn.Name = "DefaultCollation";
        defaultCollationColumn.DataType = 1;
        defaultCollationColumn.Length = 40;
        defaultCollationColumn.IgnoreCase = true;
        TableToUse.Columns.Add(defaultCollationColumn);
        TEDBColumn characterSetColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        characterSetColumn.Name = "CatalogCharacterSet";
        characterSetColumn.DataType = 1;
        characterSetColumn.Length = 30;
        characterSetColumn.IgnoreCase = true;
        TableToUse.Columns.Add(characterSetColumn);
        TEDBColumn versionColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        versionColumn.Name = "CatalogVersion";
        versionColumn.DataType = 9;
        // Scale 2 keeps two digits after the decimal point.
        versionColumn.Scale = 2;
        TableToUse.Columns.Add(versionColumn);
        TEDBColumn createSQLColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        createSQLColumn.Name = "CreateSQL";
        createSQLColumn.DataType = 3;
        createSQLColumn.SubType = 150;
        createSQLColumn.IgnoreCase = true;
        TableToUse.Columns.Add(createSQLColumn);
        TEDBColumn dropSQLColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        dropSQLColumn.Name = "DropSQL";
        dropSQLColumn.DataType = 3;
        dropSQLColumn.SubType = 150;
        dropSQLColumn.IgnoreCase = true;
        TableToUse.Columns.Add(dropSQLColumn);
        // The index named Name takes its single column by position in Columns, so inserting or
        // reordering a column above changes which column it covers.
        TEDBIndex nameIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        nameIndex.Name = "Name";
        nameIndex.IndexType = 0;
        TEDBIndexColumn nameIndexColumn = nameIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
        nameIndexColumn.SourceColumn = TableToUse.Columns[1];
        nameIndex.IndexColumns.Add(nameIndexColumn);
        TableToUse.Indexes.Add(nameIndex);
      }
      
      /// <summary>
      /// One factory override builds the collection bound to a configuration; the overload below it
      /// builds an unbound one through the parameterless constructor.
      /// </summary>
      public override Object xg(TEDBConfig OwnerConfig) {
        Object Result = new TEDBDatabaseContainers(OwnerConfig);
        return Result;
      }
      
      public virtual Object xg() {
        Object Result = new TEDBDatabaseContainers();
        return Result;
      }
    }
    
    /// <summary>
    /// Typed indexer exposed under the name Database; it returns GetDatabase's result, so a slot
    /// that is not a database reads as null.
    /// </summary>
    [Browsable(false)]
    [IndexerName("Database")]
    public TEDBDatabaseContainer this[int Index] {
      get {
        TEDBDatabaseContainer Result = GetDatabase(Index);
        return Result;
      }
    }
    /// <summary>
    /// Runs the edbconfig unit's static constructor before this class is first used.
    /// </summary>
    static TEDBDatabaseContainers() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    
    public TEDBDatabaseContainers(TEDBConfig OwnerConfig) : base(OwnerConfig) {
    }
    
    public TEDBDatabaseContainers() {
    }
  }

  #region TEDBTextFilters

  /// <summary>
  /// Collection of text filters on the plain collection base; it overrides neither the owner-user
  /// factory nor the object cap that the database collection supplies.
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class 
                             TEDBTextFilters : TEDBConfigObjects
  {
    /// <summary>
    /// Same as-cast lookup as in the database collection: a slot of another type reads as null.
    /// </summary>
    internal  TEDBTextFilter GetTextFilter(int Index) {
      TEDBTextFilter Result = Objects[Index] as TEDBTextFilter;
      return Result;
    }
    
    protected internal override string GetTypeName() {
      string Result = "text filter";
      return Result;
    }
    
    protected internal override TEDBConfigObject CreateObject() {
      TEDBConfigObject Result = new TEDBTextFilter(Config);
      return Result;
    }

    [CLSCompliant(false)]
    [ComVisible(false)]
    public class MetaTEDBTextFilters 
                   : TEDBConfigObjects.eh
    {
      
      public static MetaTEDBTextFilters Instance = new MetaTEDBTextFilters();
      public MetaTEDBTextFilters() {
        FInstanceTypeHandle = typeof(TEDBTextFilters).TypeHandle;
        FClassParent = TEDBConfigObjects.eh.aax;
      }
      
      static MetaTEDBTextFilters() {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTextFilters).TypeHandle);
      }
      
      public override string GetTableName() {
        string Result = "TextFilters";
        return Result;
      }
      
      /// <summary>
      /// Same buffer limits and column pattern as the Databases table, with six columns: Name,
      /// Description, Type (15 characters), ModuleName (255), CreateSQL and DropSQL. The Name index
      /// again picks its column by position.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
        TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;
        TEDBColumn nameColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        nameColumn.Name = "Name";
        nameColumn.DataType = 1;
        nameColumn.Length = 40;
        nameColumn.IgnoreCase = true;
        TableToUse.Columns.Add(nameColumn);
        TEDBColumn descriptionColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        descriptionColumn.Name = "Description";
        descriptionColumn.DataType = 3;
        descriptionColumn.SubType = 150;
        TableToUse.Columns.Add(descriptionColumn);
        TEDBColumn typeColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        typeColumn.Name = "Type";
        typeColumn.DataType = 1;
        typeColumn.Length = 15;
        typeColumn.IgnoreCase = true;
        TableToUse.Columns.Add(typeColumn);
        TEDBColumn moduleNameColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        moduleNameColumn.Name = "ModuleName";
        moduleNameColumn.DataType = 1;
        moduleNameColumn.Length = 255;
        moduleNameColumn.IgnoreCase = true;
        TableToUse.Columns.Add(moduleNameColumn);
        TEDBColumn createSQLColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        createSQLColumn.Name = "CreateSQL";
        createSQLColumn.DataType = 3;
        createSQLColumn.SubType = 150;
        createSQLColumn.IgnoreCase = true;
        TableToUse.Columns.Add(createSQLColumn);
        TEDBColumn dropSQLColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        dropSQLColumn.Name = "DropSQL";
        dropSQLColumn.DataType = 3;
        dropSQLColumn.SubType = 150;
        dropSQLColumn.IgnoreCase = true;
        TableToUse.Columns.Add(dropSQLColumn);
        TEDBIndex nameIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        nameIndex.Name = "Name";
        nameIndex.IndexType = 0;
        TEDBIndexColumn nameIndexColumn = nameIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
        nameIndexColumn.SourceColumn = TableToUse.Columns[1];
        nameIndex.IndexColumns.Add(nameIndexColumn);
        TableToUse.Indexes.Add(nameIndex);
      }
      
      public override Object xg(TEDBConfig OwnerConfig) {
        Object Result = new TEDBTextFilters(OwnerConfig);
        return Result;
      }
      
      public virtual Object xg() {
        Object Result = new TEDBTextFilters();
        return Result;
      }
    }
    
    /// <summary>
    /// Scans the filters in collection order and compares with SameString. It returns the first
    /// filter whose FilterType matches, and null when none matches or the collection is empty. If
    /// two filters share a type, the earlier one wins.
    /// </summary>
    public TEDBTextFilter FindByType([In] string SearchType) {
      TEDBTextFilter Result = default(TEDBTextFilter);
      for (int I = 0; I < Count; I++) {
        if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this[I].FilterType, SearchType)) {
          Result = this[I];
          break;
        }
      }
      return Result;
    }
    
    [Browsable(false)]
    [IndexerName("TextFilter")]
    public TEDBTextFilter this[int Index] {
      get {
        TEDBTextFilter Result = GetTextFilter(Index);
        return Result;
      }
    }
    
    /// <summary>
    /// Calls CloseModule on every filter. Filters that never opened a module do no work, since
    /// CloseModule checks the handle first. An exception from one filter ends the loop before the
    /// later ones are reached.
    /// </summary>
    public void CloseModules() {
      for (int I = 0; I < Count; I++) {
        this[I].CloseModule();
      }
    }
    
    static TEDBTextFilters() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    
    public TEDBTextFilters(TEDBConfig OwnerConfig) : base(OwnerConfig) {
    }
    
    public TEDBTextFilters() {
    }
}
  #endregion // TEDBTextFilters

  #region TEDBTextFilter

  /// <summary>
  /// A single text filter: stores the filter type and module name, caches the resolved module
  /// object, and keeps the opened module's native handle between calls.
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class 
                             TEDBTextFilter : TEDBConfigObject
  {
    internal  string        FFilterType;
    internal  string        FModuleName;
    /// <summary>
    /// Cache filled on first access by GetModule and cleared by ResetReferences.
    /// </summary>
    internal  TEDBModule    FModule;
    /// <summary>
    /// IntPtr.Zero while the module is closed; OpenModule and CloseModule use this as their test.
    /// </summary>
    internal  IntPtr        FModuleHandle;
    
    /// <summary>
    /// Sets Modified only when SameString reports a difference, so assigning an equal type leaves
    /// the object unmodified.
    /// </summary>
    internal  void SetFilterType([In] string Value) {
      if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Value, FFilterType)) {
        FFilterType = Value;
        Modified = true;
      }
    }
    
    /// <summary>
    /// Searches Config.Modules by the stored name only while nothing is cached. If the lookup
    /// yields null, the next call searches again.
    /// </summary>
    internal  TEDBModule GetModule() {
      if (FModule == null) {
        FModule = Config.Modules.FindByName(FModuleName, true) as TEDBModule;
      }
      TEDBModule Result = FModule;
      return Result;
    }
    
    /// <summary>
    /// Caches the module and copies its name into FModuleName. Modified is set only when the two
    /// names differ ordinally, with null treated as empty. Value must not be null, because its Name
    /// is read.
    /// </summary>
    internal  void SetModule(TEDBModule Value) {
      FModule = Value;
      if (string.CompareOrdinal(FModule.Name ?? "", FModuleName ?? "") != 0) {
        FModuleName = FModule.Name;
        Modified = true;
      }
    }
    
    protected internal override string GetTypeName() {
      string Result = "text filter";
      return Result;
    }
    
    /// <summary>
    /// Drops the cached module so the next Module access looks it up again by FModuleName.
    /// </summary>
    protected internal override void ResetReferences() {
      base.ResetReferences();
      FModule = null;
    }
    
    /// <summary>
    /// Registers this filter as a dependent only when the target is a module whose name matches
    /// FModuleName by SameString; any other target gets nothing added.
    /// </summary>
    protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject) {
      if (TargetObject is TEDBModule && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FModuleName, TargetObject.Name)) {
        TargetObject.Dependencies.Add(this);
      }
    }
    
    /// <summary>
    /// When the referenced module is renamed, only the stored name changes and Modified is set; the
    /// cached FModule object is left as it is.
    /// </summary>
    protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [In] string NewName) {
      if (TargetObject is TEDBModule && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FModuleName, TargetObject.Name)) {
        FModuleName = NewName;
        Modified = true;
      }
    }
    
    /// <summary>
    /// Adds the sizes of the two stored strings to the base estimate; neither the cached module nor
    /// the handle is counted.
    /// </summary>
    protected internal override int GetMemorySize() {
      int Result = base.GetMemorySize();
      Result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FFilterType);
      Result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FModuleName);
      return Result;
    }

    static TEDBTextFilter() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }

    public TEDBTextFilter(TEDBConfig OwnerConfig) : base(OwnerConfig) {
    }

    /// <summary>
    /// Metadata for a single text filter; unlike the collection metadata, it builds no table.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    public class MetaTEDBTextFilter 
                   : TEDBConfigObject.ei
    {
      
      public static MetaTEDBTextFilter Instance = new MetaTEDBTextFilter();
      public MetaTEDBTextFilter() {
        FInstanceTypeHandle = typeof(TEDBTextFilter).TypeHandle;
        FClassParent = TEDBConfigObject.ei.aay;
      }
      
      static MetaTEDBTextFilter() {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTextFilter).TypeHandle);
      }
      
      public override Object xg(TEDBConfig OwnerConfig) {
        Object Result = new TEDBTextFilter(OwnerConfig);
        return Result;
      }
      
      public virtual Object xg() {
        Object Result = new TEDBTextFilter();
        return Result;
      }
    }
    
    public TEDBTextFilter() {
    }
    
    /// <summary>
    /// Closes the module before base disposal; Disposed_ guards against doing either twice.
    /// </summary>
    public override void Dispose() {
      if (!Disposed_) {
        CloseModule();
        base.Dispose();
        Disposed_ = true;
      }
    }

    [Browsable(false)]
    public string FilterType {
      get {
        string Result = FFilterType;
        return Result;
      }
      set {
        SetFilterType(value);
      }
    }

    /// <summary>
    /// Reading may trigger the lookup in GetModule. Writing goes through SetModule and so needs a
    /// non-null module.
    /// </summary>
    [Browsable(false)]
    public TEDBModule Module {
      get {
        TEDBModule Result = GetModule();
        return Result;
      }
      set {
        SetModule(value);
      }
    }

    /// <summary>
    /// Read-only here; the value changes only through SetModule, Assign, Load or a rename of the
    /// referenced module.
    /// </summary>
    [Browsable(false)]
    public string ModuleName {
      get {
        string Result = FModuleName;
        return Result;
      }
    }
    
    /// <summary>
    /// Copies only the type and module name from another text filter; FModule and FModuleHandle are
    /// not copied.
    /// </summary>
    public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences) {
      base.Assign(FromObject, CopyReferences);
      if (FromObject is TEDBTextFilter) {
        FFilterType = ((TEDBTextFilter)FromObject).FFilterType;
        FModuleName = ((TEDBTextFilter)FromObject).FModuleName;
      }
    }
    
    /// <summary>
    /// Returns false when the base comparison fails or either field differs. The filter type is
    /// compared ordinally with null treated as empty, and the module name with SameString. When
    /// ObjectToCompare is not a text filter, the base result stands.
    /// </summary>
    public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] bool CompareID) {
      bool Result = base.Compare(ObjectToCompare, CompareID);
      if (Result && ObjectToCompare is TEDBTextFilter) {
        if (string.CompareOrdinal(FFilterType ?? "", ((TEDBTextFilter)ObjectToCompare).FFilterType ?? "") != 0 || !Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FModuleName, ((TEDBTextFilter)ObjectToCompare).FModuleName)) {
          Result = false;
        }
      }
      return Result;
    }
    
    /// <summary>
    /// Writes the type and then the module name after the base fields; Load reads them back in the
    /// same order.
    /// </summary>
    public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly) {
      base.Save(Stream, CRCOnly);
      Stream.WriteString(FFilterType, 0, false, 0);
      Stream.WriteString(FModuleName, 0, false, 0);
    }
    
    public override void Load(TEDBMemoryStream Stream) {
      base.Load(Stream);
      Stream.ReadString(ref FFilterType, false, 0);
      Stream.ReadString(ref FModuleName, false, 0);
    }

    /// <summary>
    /// Does nothing while a handle is held. Otherwise it loads the module and opens it. If opening
    /// throws, the module is unloaded again before the exception is rethrown, so the handle stays
    /// zero and no load is left behind.
    /// </summary>
    public void OpenModule() {
      if (FModuleHandle == IntPtr.Zero) {
        TEDBModule FModule = Module;
        FModule.LoadModule(200);
        try {
          FModuleHandle = FModule.OpenModule();
        } catch (Exception) {
          FModule.UnloadModule();
          throw;
        }
      }
    }
    
    /// <summary>
    /// Acts only when a handle is held. Unloading runs in finally, so it happens even when closing
    /// throws.
    /// </summary>
    public void CloseModule() {
      if (FModuleHandle != IntPtr.Zero) {
        TEDBModule FModule = Module;
        try {
          FModule.CloseModule(ref FModuleHandle);
        } finally {
          FModule.UnloadModule();
        }
      }
    }
    
    /// <summary>
    /// Opens the module on first use, then passes the handle, collation, the FilterType argument
    /// (not the stored field) and the text to the module's text filter. The output is read back
    /// from Module.Text. Later calls reuse the open handle.
    /// </summary>
    public void FilterText(int Collation, [In] string FilterType, [In] string TextToFilter, ref string FilteredText) {
      OpenModule();
      Module.CallTextFilter(FModuleHandle, Collation, FilterType, TextToFilter);
      FilteredText = Module.Text;
    }
    
    /// <summary>
    /// Joins lines with CR LF and quotes the name and module in double quotes and the type in
    /// single quotes. A DESCRIPTION line is added only when Description is non-empty. For example,
    /// filter Html with type html and module M gives CREATE TEXT FILTER "Html", TYPE 'html', MODULE
    /// "M". The module name comes from the resolved Module, not from FModuleName.
    /// </summary>
    public override string GetCreateSQL([DefaultParameterValue(true)] bool IncludeDependentObjects, [DefaultParameterValue(false)] bool DependentObjectsOnly, [DefaultParameterValue(false)] bool Restricted) {
      string Result = "CREATE TEXT FILTER " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Name, '"') + "\r\n" + "TYPE " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(FFilterType, '\'') + "\r\n" + "MODULE " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Module.Name, '"');
      if (!string.IsNullOrEmpty(Description)) {
        Result += "\r\n" + "DESCRIPTION " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(TrimCatalogExpression(Description), '\'');
      }
      return Result;
    }
    
    /// <summary>
    /// Emits only the quoted filter name after DROP TEXT FILTER.
    /// </summary>
    public override string GetDropSQL([DefaultParameterValue(true)] bool IncludeDependentObjects, [DefaultParameterValue(false)] bool DependentObjectsOnly) {
      string Result = "DROP TEXT FILTER " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Name, '"');
      return Result;
    }
  }
  #endregion // TEDBTextFilter
}
