/*
 * Exposes a typed, indexed view over a list of authorization configuration objects, casting each
 * stored item to TEDBAuthorization on read. The nested metadata class is created once as a static
 * singleton. It supplies the name of the backing table, the table's layout of five columns and one
 * index, and factories for new collections with or without an owning configuration. Static
 * constructors force the edbconfig unit, and from the metadata class this collection class too, to
 * initialise before use.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine {
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBAuthorizations : TEDBConfigObjects {
    /// <summary>
    /// Uses an "as" cast, so an item at Index that is not a TEDBAuthorization yields null rather
    /// than an exception.
    /// </summary>
    internal TEDBAuthorization @GetAuthorization(int Index) {
      TEDBAuthorization authorization;

      authorization = (this.Objects[Index]) as TEDBAuthorization;

      return authorization;
    }

    [CLSCompliant(false), ComVisible(false)]
    public class MetaTEDBAuthorizations : eh {
      /// <summary>
      /// Set once by the static constructor below and shared by all callers.
      /// </summary>
      public static TEDBAuthorizations.MetaTEDBAuthorizations Instance;

      public MetaTEDBAuthorizations() {
        // Records the type handle of the collection this metadata describes.
        FInstanceTypeHandle = typeof(TEDBAuthorizations).TypeHandle;
        FClassParent = eh.@aax;
      }

      static MetaTEDBAuthorizations() {
        TEDBAuthorizations.MetaTEDBAuthorizations.Instance = new TEDBAuthorizations.MetaTEDBAuthorizations();
        // Running this class's constructor in turn runs edbconfig's, via TEDBAuthorizations'
        // static constructor.
        RuntimeHelpers.RunClassConstructor(typeof(TEDBAuthorizations).TypeHandle);
      }

      public override string GetTableName() {
        string tableName;

        tableName = "Authorizations";
        return tableName;
      }

      /// <summary>
      /// Sets buffer sizes, adds the five columns in a fixed order, then adds the index.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
        TEDBColumn tEDBColumn;
        TEDBIndex tEDBIndex;
        TEDBIndexColumn tEDBIndexColumn;
        
        // The blob block size follows the minimum block size for the catalog's configured
        // character set.
        TableToUse.BlobBlockSize = edbconfig.@GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
        TableToUse.MaxRowBufferSize = (int)(4096);
        TableToUse.MaxIndexBufferSize = (int)(8192);
        TableToUse.MaxBlobBufferSize = (int)(4096);
        tEDBColumn = (TableToUse.Columns.GetNewObject() as TEDBColumn);
        tEDBColumn.Name = "Name";
        tEDBColumn.DataType = 1;
        tEDBColumn.Length = (int)(40);
        tEDBColumn.IgnoreCase = true;
        TableToUse.Columns.Add(tEDBColumn);
        tEDBColumn = (TableToUse.Columns.GetNewObject() as TEDBColumn);
        tEDBColumn.Name = "Description";
        tEDBColumn.DataType = 3;
        tEDBColumn.SubType = 150;
        TableToUse.Columns.Add(tEDBColumn);
        tEDBColumn = (TableToUse.Columns.GetNewObject() as TEDBColumn);
        tEDBColumn.Name = "Attributes";
        tEDBColumn.DataType = 3;
        tEDBColumn.SubType = 150;
        TableToUse.Columns.Add(tEDBColumn);
        tEDBColumn = (TableToUse.Columns.GetNewObject() as TEDBColumn);
        tEDBColumn.Name = "CreateSQL";
        tEDBColumn.DataType = 3;
        tEDBColumn.SubType = 150;
        tEDBColumn.IgnoreCase = true;
        TableToUse.Columns.Add(tEDBColumn);
        tEDBColumn = (TableToUse.Columns.GetNewObject() as TEDBColumn);
        tEDBColumn.Name = "DropSQL";
        tEDBColumn.DataType = 3;
        tEDBColumn.SubType = 150;
        tEDBColumn.IgnoreCase = true;
        TableToUse.Columns.Add(tEDBColumn);
        tEDBIndex = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
        tEDBIndex.Name = "Name";
        tEDBIndex.IndexType = 0;
        tEDBIndexColumn = (tEDBIndex.IndexColumns.GetNewObject() as TEDBIndexColumn);
        // The indexed column is picked by position, so reordering or inserting columns above
        // changes which column this index covers.
        tEDBIndexColumn.SourceColumn = TableToUse.Columns[1];
        tEDBIndex.IndexColumns.Add(tEDBIndexColumn);
        TableToUse.Indexes.Add(tEDBIndex);
      }

      /// <summary>
      /// Builds a collection attached to the given owner configuration; the parameterless overload
      /// below builds an unattached one.
      /// </summary>
      public override object xg(TEDBConfig OwnerConfig) {
        object instance;

        instance = new TEDBAuthorizations(OwnerConfig);
        return instance;
      }
 
      public virtual object xg() {
        object instance;

        instance = new TEDBAuthorizations();
        return instance;
      }
    }

    protected internal override string GetTypeName() {
      string typeName;

      // Singular form, unlike the plural table name returned by GetTableName.
      typeName = "authorization";
      return typeName;
    }

    /// <summary>
    /// The indexer is published under the name Authorization and hidden from property browsers.
    /// </summary>
    [IndexerName("Authorization")]
    [Browsable(false)]
    public TEDBAuthorization this[int Index] {
      get {
        TEDBAuthorization authorization;

        authorization = this.@GetAuthorization(Index);
        return authorization;
      }
    }

    protected internal override bool GetOwnsObjects() {
      bool ownsObjects;

      // Returns false, so the base collection is told it does not own its items.
      ownsObjects = false;
      return ownsObjects;
    }

    static TEDBAuthorizations() {
      RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
    }

    public TEDBAuthorizations(TEDBConfig OwnerConfig) : base(OwnerConfig) { }

    public TEDBAuthorizations() {}
  }
}
