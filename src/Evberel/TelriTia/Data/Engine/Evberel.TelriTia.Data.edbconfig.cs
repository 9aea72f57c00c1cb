/*
 * Two engine classes are defined here: a configuration routine that reports its type as "script",
 * and a privileges object that lays out the ODBC-style "SQLColumnPrivileges" table with eight
 * string columns and three indexes. The static constructor of each class runs the edbconfig unit's
 * class constructor first, so unit-level state is ready before the class is used. Each class has a
 * nested helper class that keeps one static instance of itself. That helper records the outer
 * type's handle and a parent helper, and its xg overloads build new instances of the outer class.
 */
using System;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
  //TYPE


  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBScriptRoutine : TEDBConfigRoutine
  {
    /// <summary>
    /// Overrides the base routine's type name with the fixed string "script", which is how this
    /// routine kind distinguishes itself from other TEDBConfigRoutine descendants.
    /// </summary>
    protected internal override string GetTypeName()
    {
      string Result = default (string);
      Result = "script" ;
      return Result;
    }

    /// <summary>
    /// Forces the edbconfig unit's static initialization to run before this type is first used;
    /// without it, code relying on unit-level state could see it uninitialized.
    /// </summary>
    static TEDBScriptRoutine()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }

    /// <summary>
    /// The parent configuration object goes straight to the base constructor; this class adds no
    /// state of its own.
    /// </summary>
    public TEDBScriptRoutine(TEDBConfigObject ParentObject) : base(ParentObject)
    {
      //Constructor
    }

    public TEDBScriptRoutine() : base()
    {
      //Constructor
    }
    
    #region Generated Code

    /// <summary>
    /// Holds the shared helper for TEDBScriptRoutine: the single instance in ais, the link to the
    /// outer type and a parent helper, and the factory overloads.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CLSCompliant(false)]
    public class me : TEDBConfigRoutine.im
    {
      
      public static me ais;
      
      public me()
      {
        // Binds this helper to the outer type and chains it to TEDBConfigRoutine's helper
        // instance, so lookups can walk from subclass to base.
        FInstanceTypeHandle = typeof(TEDBScriptRoutine).TypeHandle;
        FClassParent = TEDBConfigRoutine.im.afc;
      }

      /// <summary>
      /// Order matters: ais is assigned before the outer class constructor runs, so anything that
      /// runs during that step can already reach the helper.
      /// </summary>
      static me()
      {
        ais = new me();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBScriptRoutine).TypeHandle);
      }

      /// <summary>
      /// Creates a routine attached to the given parent and returns it as object, so callers must
      /// cast it back to TEDBScriptRoutine.
      /// </summary>
      public override System.Object xg(TEDBConfigObject ParentObject) { System.Object Result = default(System.Object);
  
        Result = new TEDBScriptRoutine(ParentObject);
        return Result;
      }
    
      /// <summary>
      /// Same as the overload above, but the routine gets no parent object.
      /// </summary>
      public override System.Object xg() { System.Object Result = default(System.Object);
  
        Result = new TEDBScriptRoutine();
        return Result;
      }
      
    }

    #endregion
        
  }
}

namespace Evberel.TelriTia.Data.Engine
{
  //TYPE


  /// <summary>
  ///  This class represents an ODBC compatible relational view of TelriTia's native column privileges.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBODBCColumnPrivileges : TEDBPrivileges
  {
    /// <summary>
    /// As with the routine class, ensures the edbconfig unit is initialized before this type is
    /// touched.
    /// </summary>
    static TEDBODBCColumnPrivileges()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }

    public TEDBODBCColumnPrivileges(TEDBConfig OwnerConfig) : base(OwnerConfig)
    {
      //Constructor
    }

    public TEDBODBCColumnPrivileges() : base()
    {
      //Constructor
    }
    
    #region Generated Code

    /// <summary>
    /// Holds the shared helper for TEDBODBCColumnPrivileges: the table name, the table layout and
    /// the factory overloads, with aiv as its one instance.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CLSCompliant(false)]
    public class mh : TEDBPrivileges.ey
    {
      
      public static mh aiv;
      
      public mh()
      {
        FInstanceTypeHandle = typeof(TEDBODBCColumnPrivileges).TypeHandle;
        // Chains this helper to the TEDBPrivileges helper instance abo.
        FClassParent = TEDBPrivileges.ey.abo;
      }

      static mh()
      {
        aiv = new mh();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBODBCColumnPrivileges).TypeHandle);
      }

      /// <summary>
      /// The fixed name under which this privileges table is exposed.
      /// </summary>
      public override string GetTableName()
      {
        string Result = default (string);
        Result = "SQLColumnPrivileges" ;
        return Result;
      }

      /// <summary>
      /// Fills the supplied table with its full layout. It first sets the buffer limits, then
      /// appends eight case-insensitive string columns in a fixed order, then adds three normal
      /// indexes that refer to those columns by position.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
      {
        System.Object NewColumn = default(System.Object);
        System.Object NewIndex = default(System.Object);
        System.Object NewIndexColumn = default(System.Object);
        // The blob block size is not a constant: it comes from the minimum block size for the
        // catalog's configured character set, so it varies with that setting.
        TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
        TableToUse.MaxRowBufferSize = (int)4096;
        TableToUse.MaxIndexBufferSize = (int)8192;
        TableToUse.MaxBlobBufferSize = (int)4096;
        // Each column is made by the same three steps: get a blank object from the column list,
        // set its fields, and add it. Until Add is called the column is not part of the table.
        NewColumn = ((object)TableToUse.Columns.GetNewObject()) as TEDBColumn;
        ((TEDBColumn)(NewColumn)).Name = "TABLE_CAT" ;
        ((TEDBColumn)(NewColumn)).DataType = (int)EDBDataType.dtString;
        ((TEDBColumn)(NewColumn)).Length = (int)40;
        ((TEDBColumn)(NewColumn)).IgnoreCase = true;
        TableToUse.Columns.Add(((TEDBColumn)(NewColumn)));
        NewColumn = ((object)TableToUse.Columns.GetNewObject()) as TEDBColumn;
        ((TEDBColumn)(NewColumn)).Name = "TABLE_SCHEM" ;
        ((TEDBColumn)(NewColumn)).DataType = (int)EDBDataType.dtString;
        ((TEDBColumn)(NewColumn)).Length = (int)40;
        ((TEDBColumn)(NewColumn)).IgnoreCase = true;
        TableToUse.Columns.Add(((TEDBColumn)(NewColumn)));
        NewColumn = ((object)TableToUse.Columns.GetNewObject()) as TEDBColumn;
        ((TEDBColumn)(NewColumn)).Name = "TABLE_NAME" ;
        ((TEDBColumn)(NewColumn)).DataType = (int)EDBDataType.dtString;
        ((TEDBColumn)(NewColumn)).Length = (int)40;
        ((TEDBColumn)(NewColumn)).IgnoreCase = true;
        TableToUse.Columns.Add(((TEDBColumn)(NewColumn)));
        NewColumn = ((object)TableToUse.Columns.GetNewObject()) as TEDBColumn;
        ((TEDBColumn)(NewColumn)).Name = "COLUMN_NAME" ;
        ((TEDBColumn)(NewColumn)).DataType = (int)EDBDataType.dtString;
        ((TEDBColumn)(NewColumn)).Length = (int)40;
        ((TEDBColumn)(NewColumn)).IgnoreCase = true;
        TableToUse.Columns.Add(((TEDBColumn)(NewColumn)));
        NewColumn = ((object)TableToUse.Columns.GetNewObject()) as TEDBColumn;
        ((TEDBColumn)(NewColumn)).Name = "GRANTOR" ;
        ((TEDBColumn)(NewColumn)).DataType = (int)EDBDataType.dtString;
        ((TEDBColumn)(NewColumn)).Length = (int)40;
        ((TEDBColumn)(NewColumn)).IgnoreCase = true;
        TableToUse.Columns.Add(((TEDBColumn)(NewColumn)));
        NewColumn = ((object)TableToUse.Columns.GetNewObject()) as TEDBColumn;
        ((TEDBColumn)(NewColumn)).Name = "GRANTEE" ;
        ((TEDBColumn)(NewColumn)).DataType = (int)EDBDataType.dtString;
        ((TEDBColumn)(NewColumn)).Length = (int)40;
        ((TEDBColumn)(NewColumn)).IgnoreCase = true;
        TableToUse.Columns.Add(((TEDBColumn)(NewColumn)));
        // PRIVILEGE holds 15 characters and IS_GRANTABLE holds 3, while the six name columns above
        // each hold 40.
        NewColumn = ((object)TableToUse.Columns.GetNewObject()) as TEDBColumn;
        ((TEDBColumn)(NewColumn)).Name = "PRIVILEGE" ;
        ((TEDBColumn)(NewColumn)).DataType = (int)EDBDataType.dtString;
        ((TEDBColumn)(NewColumn)).Length = (int)15;
        ((TEDBColumn)(NewColumn)).IgnoreCase = true;
        TableToUse.Columns.Add(((TEDBColumn)(NewColumn)));
        NewColumn = ((object)TableToUse.Columns.GetNewObject()) as TEDBColumn;
        ((TEDBColumn)(NewColumn)).Name = "IS_GRANTABLE" ;
        ((TEDBColumn)(NewColumn)).DataType = (int)EDBDataType.dtString;
        ((TEDBColumn)(NewColumn)).Length = (int)3;
        ((TEDBColumn)(NewColumn)).IgnoreCase = true;
        TableToUse.Columns.Add(((TEDBColumn)(NewColumn)));
        // The "ODBC" index spans four columns in the order they are added below, which sets its
        // sort order.
        NewIndex = ((object)TableToUse.Indexes.GetNewObject()) as TEDBIndex;
        ((TEDBIndex)(NewIndex)).Name = "ODBC" ;
        ((TEDBIndex)(NewIndex)).IndexType = (int)TEDBIndexType.itNormal;
        // Index columns pick their source by position in Columns. Inserting, removing or
        // reordering a column above changes which columns every index here covers.
        NewIndexColumn = ((object)((TEDBIndex)(NewIndex)).IndexColumns.GetNewObject()) as TEDBIndexColumn;
        ((TEDBIndexColumn)(NewIndexColumn)).SourceColumn = ((TEDBColumn)(TableToUse.Columns[1]));
        ((TEDBIndex)(NewIndex)).IndexColumns.Add(((TEDBIndexColumn)(NewIndexColumn)));
        NewIndexColumn = ((object)((TEDBIndex)(NewIndex)).IndexColumns.GetNewObject()) as TEDBIndexColumn;
        ((TEDBIndexColumn)(NewIndexColumn)).SourceColumn = ((TEDBColumn)(TableToUse.Columns[2]));
        ((TEDBIndex)(NewIndex)).IndexColumns.Add(((TEDBIndexColumn)(NewIndexColumn)));
        NewIndexColumn = ((object)((TEDBIndex)(NewIndex)).IndexColumns.GetNewObject()) as TEDBIndexColumn;
        ((TEDBIndexColumn)(NewIndexColumn)).SourceColumn = ((TEDBColumn)(TableToUse.Columns[3]));
        ((TEDBIndex)(NewIndex)).IndexColumns.Add(((TEDBIndexColumn)(NewIndexColumn)));
        NewIndexColumn = ((object)((TEDBIndex)(NewIndex)).IndexColumns.GetNewObject()) as TEDBIndexColumn;
        ((TEDBIndexColumn)(NewIndexColumn)).SourceColumn = ((TEDBColumn)(TableToUse.Columns[4]));
        ((TEDBIndex)(NewIndex)).IndexColumns.Add(((TEDBIndexColumn)(NewIndexColumn)));
        TableToUse.Indexes.Add(((TEDBIndex)(NewIndex)));
        // Second index, on the single column at position 3.
        NewIndex = ((object)TableToUse.Indexes.GetNewObject()) as TEDBIndex;
        ((TEDBIndex)(NewIndex)).Name = "TABLE_NAME" ;
        ((TEDBIndex)(NewIndex)).IndexType = (int)TEDBIndexType.itNormal;
        NewIndexColumn = ((object)((TEDBIndex)(NewIndex)).IndexColumns.GetNewObject()) as TEDBIndexColumn;
        ((TEDBIndexColumn)(NewIndexColumn)).SourceColumn = ((TEDBColumn)(TableToUse.Columns[3]));
        ((TEDBIndex)(NewIndex)).IndexColumns.Add(((TEDBIndexColumn)(NewIndexColumn)));
        TableToUse.Indexes.Add(((TEDBIndex)(NewIndex)));
        // Third index, on the single column at position 5.
        NewIndex = ((object)TableToUse.Indexes.GetNewObject()) as TEDBIndex;
        ((TEDBIndex)(NewIndex)).Name = "GRANTEE" ;
        ((TEDBIndex)(NewIndex)).IndexType = (int)TEDBIndexType.itNormal;
        NewIndexColumn = ((object)((TEDBIndex)(NewIndex)).IndexColumns.GetNewObject()) as TEDBIndexColumn;
        ((TEDBIndexColumn)(NewIndexColumn)).SourceColumn = ((TEDBColumn)(TableToUse.Columns[5]));
        ((TEDBIndex)(NewIndex)).IndexColumns.Add(((TEDBIndexColumn)(NewIndexColumn)));
        TableToUse.Indexes.Add(((TEDBIndex)(NewIndex)));
      }

      /// <summary>
      /// Creates a privileges object owned by the given configuration and returns it untyped.
      /// </summary>
      public override System.Object xg(TEDBConfig OwnerConfig) { System.Object Result = default(System.Object);
  
        Result = new TEDBODBCColumnPrivileges(OwnerConfig);
        return Result;
      }
    
      /// <summary>
      /// Creates a privileges object with no owning configuration.
      /// </summary>
      public virtual System.Object xg() { System.Object Result = default(System.Object);
  
        Result = new TEDBODBCColumnPrivileges();
        return Result;
      }
      
    }

    #endregion
        
  }
}
