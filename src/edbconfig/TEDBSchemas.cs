/*
 * Holds the schemas of one catalog as a privileged collection, so lookups can hide schemas from a
 * user and changes mark the catalog modified. Each new schema is built with the config, an owning
 * user (null when none is given) and the collection's catalog. GetNewObject from the base class
 * reaches the per-user overload. The metaclass names the Schema table, defines its Name and
 * Description columns with a single index on Name, and provides Create overloads that mirror the
 * three constructors.
 */
namespace edbconfig
{
  using System;
  using System.Runtime.InteropServices;
  using Borland.Delphi;
  using Borland.Delphi.Units;
  using Borland.Delphi.Classes;
  using Borland.Delphi.System;
  using Borland.Delphi.System.Runtime.Interop;
  using Borland.Delphi.Sysutils;
  using edbcommon;
  using edbconsts;
  using edbstring;
  using edbsystem;
  using edbswinsock;
  using edbengine;
  using edbsql;

  [Borland.Delphi.TUnitName( @"edbconfig" )]
  public class TEDBSchemas : TEDBPrivilegedCatalogObjects
    {
      /// <summary>
      /// Returns null when the element at Index is not a TEDBSchema.
      /// </summary>
      internal TEDBSchema
      GetSchema(
                Int32 Index
               )
      {
        object tv_Retval = default;

        tv_Retval = this.Objects[Index] as TEDBSchema;
        return tv_Retval as TEDBSchema;
      }

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CLSCompliant(false)]
    public class
    MetaTEDBSchemas : edbconfig.TEDBPrivilegedCatalogObjects.MetaTEDBPrivilegedCatalogObjects
    {
      public static edbconfig.TEDBSchemas.MetaTEDBSchemas
      Instance;

      public
      MetaTEDBSchemas()
      {
        FInstanceTypeHandle = typeof(edbconfig.TEDBSchemas).TypeHandle;
        FClassParent = edbconfig.TEDBPrivilegedCatalogObjects.MetaTEDBPrivilegedCatalogObjects.Instance;
      }

      static
      MetaTEDBSchemas()
      {
        Instance = new edbconfig.TEDBSchemas.MetaTEDBSchemas();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBSchemas).TypeHandle);
      }

      public override System.String
      GetTableName()
      {
        System.String Result = default;

        Result = "Schema";
        return Result;
      }

      /// <summary>
      /// Uses the same buffer sizes as the UserRoles table. Name is a case-insensitive 40-character
      /// column, and Description uses its own data type and subtype codes.
      /// </summary>
      public override void
      BuildTable(
                 edbconfig.TEDBCatalog CatalogToUse,
                 edbconfig.TEDBBaseTable TableToUse
                )
      {
        edbconfig.TEDBColumn tv_Column = default;
        edbconfig.TEDBIndex tv_Index = default;
        edbconfig.TEDBIndexColumn tv_IndexColumn = default;

        TableToUse.BlobBlockSize = (Int32)128;
        TableToUse.MaxRowBufferSize = (Int32)4096;
        TableToUse.MaxIndexBufferSize = (Int32)8192;
        TableToUse.MaxBlobBufferSize = (Int32)4096;

        // Build the column definitions
        tv_Column = TableToUse.Columns.GetNewObject() as edbconfig.TEDBColumn;
        tv_Column.Name = "Name";
        tv_Column.DataType = (Int32)1;
        tv_Column.Length = (Int32)40;
        tv_Column.IgnoreCase = (System.Boolean)true;
        TableToUse.Columns.Add((edbconfig.TEDBColumn)(tv_Column));

        tv_Column = TableToUse.Columns.GetNewObject() as edbconfig.TEDBColumn;
        tv_Column.Name = "Description";
        tv_Column.DataType = (Int32)3;
        tv_Column.SubType = (Int32)150;
        TableToUse.Columns.Add((edbconfig.TEDBColumn)(tv_Column));

        // Build the index definitions
        tv_Index = TableToUse.Indexes.GetNewObject() as edbconfig.TEDBIndex;
        tv_Index.Name = "Name";
        tv_Index.IndexType = 0;
        tv_IndexColumn = tv_Index.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
        // The index key is picked by position from the column list built above, so reordering the
        // column definitions changes which column the index covers.
        tv_IndexColumn.SourceColumn = TableToUse.Columns[(Int32)1];
        tv_Index.IndexColumns.Add((edbconfig.TEDBIndexColumn)(tv_IndexColumn));
        TableToUse.Indexes.Add((edbconfig.TEDBIndex)(tv_Index));
      }

      /// <summary>
      /// Overrides the catalog-aware factory so the metaclass can build a schema list bound to a
      /// given catalog.
      /// </summary>
      public override System.Object
      Create(
         edbconfig.TEDBConfig OwnerConfig,
         edbconfig.TEDBCatalog OwnerCatalog
        )
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBSchemas(OwnerConfig, OwnerCatalog);
        return Result;
      }
    
      public override System.Object
      Create(
         edbconfig.TEDBConfig OwnerConfig
        )
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBSchemas(OwnerConfig);
        return Result;
      }
    
      public virtual System.Object
      Create()
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBSchemas();
        return Result;
      }
    }


      /// <summary>
      /// Typed access to an element; null when that element is not a schema.
      /// </summary>
      [System.Runtime.CompilerServices.IndexerName("SchemaObject")]
      [System.ComponentModel.Browsable(false)]
      public TEDBSchema
      this[Int32 Index]
      {
        get 
        {
          TEDBSchema Result = default;

          Result = this.GetSchema((Int32)(Index));
          return Result;
        }
      }



    protected internal override System.String
    GetTypeName()
    {
      System.String Result = default;

      Result = "schema";
      return Result;
    }

    protected internal override TEDBConfigObject
    CreateObject()
    {
      TEDBConfigObject Result = default;
      TEDBSchema tv_Schema = default;

      // Without a user, the schema gets a null user argument. The catalog passed is this
      // collection's own, which is null if the collection was built without one.
      tv_Schema = new TEDBSchema(Config, (TEDBUser) null, this.Catalog);
      Result = tv_Schema;
      return Result;
    }

    protected internal override TEDBConfigObject
    CreateObject(
                 TEDBUser OwnerUser
                )
    {
      TEDBConfigObject Result = default;
      TEDBSchema tv_Schema = default;

      // Reached from GetNewObject(OwnerUser), so the user supplied there is passed on to the new
      // schema.
      tv_Schema = new TEDBSchema(Config, OwnerUser, this.Catalog);
      Result = tv_Schema;
      return Result;
    }

    public
    TEDBSchemas(
                TEDBConfig OwnerConfig,
                TEDBCatalog OwnerCatalog
               ) : base(OwnerConfig, OwnerCatalog)
    {
    }

    /// <summary>
    /// Leaves Catalog null, so schemas created through this list get a null catalog.
    /// </summary>
    public
    TEDBSchemas(
                TEDBConfig OwnerConfig
               ) : base(OwnerConfig)
    {
    }

    public
    TEDBSchemas() : base()
    {
    }

    }

}
