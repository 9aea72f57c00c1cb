/*
 * Groups configuration objects into schema-level and table-level selections and compares two
 * selections to collect the objects whose SQL must change. It also covers collations, roles, and
 * the expressions behind computed and default column values. TEDBSchemaObjects and
 * TEDBBaseTableObjects fill themselves from their owner's child collections, and they can make a
 * blank object of the same kind as a given member. TEDBConfigObjectsDifference.Build refreshes a
 * source and a target selection, then lists each object that needs create, alter or drop SQL. It
 * keeps the copies it makes in FNewObjects until Clear or Dispose frees them. Each class pairs
 * with a nested class that holds one static instance of itself, names a table and constructs
 * instances of the outer class.
 */
using System;
using System.IO;
using System.ComponentModel;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Data.OleDb;
using System.Net.Sockets;
using System.Security;

using TextWriter=System.IO.TextWriter;
using StringReader=System.IO.StringReader;
using StringWriter=System.IO.StringWriter;
using TextReader=System.IO.TextReader;
using StreamReader=System.IO.StreamReader;
using CultureInfo=System.Globalization.CultureInfo;

namespace Evberel.TelriTia.Data.Engine
{
  /// <summary>
  /// Selection filled from the tables, views, functions and procedures collections of the schema
  /// held in FSchema, so a difference can compare two schemas.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBSchemaObjects : TEDBSelectedConfigObjects
  {
    /// <summary>
    /// Schema whose collections SelectObjects and CopyObject read; it is set only by the
    /// two-argument constructor and must be set before either of those methods runs.
    /// </summary>
    internal TEDBSchema FSchema;
    
    /// <summary>
    /// Asks the schema's four collections, in the order tables, views, functions, procedures, to
    /// add their objects to this selection.
    /// </summary>
    protected internal override void SelectObjects()
    {
      { TEDBSchema SchemaVar = FSchema;
        SchemaVar.Tables.AddObjects((TEDBSelectedConfigObjects)this);
        SchemaVar.Views.AddObjects((TEDBSelectedConfigObjects)this);
        SchemaVar.Functions.AddObjects((TEDBSelectedConfigObjects)this);
        SchemaVar.Procedures.AddObjects((TEDBSelectedConfigObjects)this);
      }
    }
    
    /// <summary>
    /// Returns a new, empty object from the collection that matches the source's runtime type,
    /// passing the source's Owner to GetNewObject. The caller fills it with Assign. The types are
    /// tested in the order shown, and any other type yields null, which Build treats as nothing to
    /// create.
    /// </summary>
    protected internal override TEDBConfigObject CopyObject(TEDBConfigObject SourceObject)
    {
      { TEDBSchema SchemaVar = FSchema;
        if (SourceObject is TEDBBaseTable ) {
          return (TEDBBaseTable)(SchemaVar.Tables.GetNewObject((SourceObject as TEDBBaseTable).Owner) as TEDBBaseTable);
        } else if (SourceObject is TEDBView ) {
          return (TEDBView)(SchemaVar.Views.GetNewObject((SourceObject as TEDBView).Owner) as TEDBView);
        } else if (SourceObject is TEDBProcedure ) {
          return (TEDBProcedure)(SchemaVar.Procedures.GetNewObject((SourceObject as TEDBProcedure).Owner) as TEDBProcedure);
        } else if (SourceObject is TEDBFunction ) {
          return (TEDBFunction)(SchemaVar.Functions.GetNewObject((SourceObject as TEDBFunction).Owner) as TEDBFunction);
        } else {
          return null;
        }
      }
    }
    
    /// <summary>
    /// Stores the owning schema so that this selection can select and copy objects.
    /// </summary>
    public TEDBSchemaObjects(TEDBConfig OwnerConfig, TEDBSchema OwnerSchema):
        base(OwnerConfig)
    {
      FSchema = OwnerSchema;
    }
    static TEDBSchemaObjects()
    {
      // Forces the static initializer of the edbconfig unit class to run before this type is first
      // used.
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBSchemaObjects(TEDBConfig OwnerConfig):
        base(OwnerConfig)
    {
    }
    public TEDBSchemaObjects():
        base()
    {
    }
    /// <summary>
    /// Class-level description of TEDBSchemaObjects: its constructor records the outer instance
    /// type and links FClassParent to the parent description's shared instance, so the descriptions
    /// form a chain that follows the outer class hierarchy.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class hv:
        TEDBSelectedConfigObjects.fs
    {
      /// <summary>
      /// Single shared description, created by the static constructor below.
      /// </summary>
      public static TEDBSchemaObjects.hv aem;
      public hv() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBSchemaObjects).TypeHandle;
        FClassParent = TEDBSelectedConfigObjects.fs.aci;
      }
      /// <summary>
      /// Creates the shared description in aem first, then makes sure the outer class's static
      /// constructor has also run.
      /// </summary>
      static hv() {
        hv.aem = new TEDBSchemaObjects.hv();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBSchemaObjects).TypeHandle);
      }
      /// <summary>
      /// Builds an instance with both owners; the other xg overloads map to the one-owner and
      /// parameterless constructors.
      /// </summary>
      public virtual object xg(TEDBConfig OwnerConfig, TEDBSchema OwnerSchema) {
        return new TEDBSchemaObjects(OwnerConfig, OwnerSchema);
      }
      public override string GetTableName() {
        return "SchemaObjects";
      }
      public override object xg(TEDBConfig OwnerConfig) {
        return new TEDBSchemaObjects(OwnerConfig);
      }
      public virtual object xg() {
        return new TEDBSchemaObjects();
      }
    }
  }

  /// <summary>
  /// Difference between two schemas. All comparing is inherited from TEDBConfigObjectsDifference;
  /// this class adds only its own description and table name.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBSchemaDifference : TEDBConfigObjectsDifference
  {
    static TEDBSchemaDifference()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBSchemaDifference(TEDBConfig OwnerConfig):
        base(OwnerConfig)
    {
    }
    public TEDBSchemaDifference():
        base()
    {
    }
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class hw:
        TEDBConfigObjectsDifference.hx
    {
      public static TEDBSchemaDifference.hw aen;
      public hw() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBSchemaDifference).TypeHandle;
        FClassParent = TEDBConfigObjectsDifference.hx.aeo;
      }
      /// <summary>
      /// Fills aen and then runs the outer class's static constructor, in the same order as the
      /// other descriptions.
      /// </summary>
      static hw() {
        hw.aen = new TEDBSchemaDifference.hw();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBSchemaDifference).TypeHandle);
      }
      public override string GetTableName() {
        return "SchemaDifference";
      }
      public override object xg(TEDBConfig OwnerConfig) {
        return new TEDBSchemaDifference(OwnerConfig);
      }
      public virtual object xg() {
        return new TEDBSchemaDifference();
      }
    }
  }

  /// <summary>
  /// Selection of the objects whose SQL differs between a source and a target selection, each with
  /// its create, alter or drop SQL already built by Build.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBConfigObjectsDifference : TEDBSelectedConfigObjects
  {
    /// <summary>
    /// Holds the blank copies Build makes for objects missing from the source; only these are freed
    /// by this difference, not the source objects it also lists.
    /// </summary>
    internal TEDBSelectedConfigObjects FNewObjects;
    
    /// <summary>
    /// Frees the copies from last to first through a local variable, then empties the list in
    /// finally, so no freed object stays listed even if a free throws.
    /// </summary>
    internal void FreeNewObjects()
    {
      try
      {
        for (int I = FNewObjects.Count-1;I >= 0;I--)
        {
          object TempConfigObject = FNewObjects[I];
          Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempConfigObject);
        }
      } finally
      {
        FNewObjects.Clear();
      }
    }
    
    public TEDBConfigObjectsDifference(TEDBConfig OwnerConfig):
        base(OwnerConfig)
    {
      // Created together with the difference; Dispose frees it after freeing its contents.
      FNewObjects = new TEDBSelectedConfigObjects(OwnerConfig);
    }
    
    /// <summary>
    /// Disposed_ turns repeated calls into no-ops. The copies are freed before the list that holds
    /// them, and the base cleanup runs last.
    /// </summary>
    public override void Dispose()
    {
      if ( ! Disposed_ )
      {
        FreeNewObjects();
        // FreeAndNil takes a ref object, so the field goes through a local and is written back
        // afterwards to match what the call left there.
        object NewObjectsToFree = FNewObjects;
        Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref NewObjectsToFree);
        FNewObjects = NewObjectsToFree as TEDBSelectedConfigObjects;
        
        base.Dispose();
        Disposed_ = true;
      }
    }
    
    /// <summary>
    /// Matches objects with Same, not by reference. Example: source {A, B}, target {B, C}, none
    /// hidden. The first loop copies C and builds its create SQL. It also builds B's alter SQL
    /// against the target B and lists B only if that SQL is non-empty. The second loop finds A
    /// absent from the target and builds its drop SQL. The result is C, then B if it changed, then
    /// A.
    /// </summary>
    public virtual void Build(TEDBSelectedConfigObjects SourceObjects, TEDBSelectedConfigObjects TargetObjects, char StatementTerminator)
    {
      // Clear also frees the copies left by a previous Build, so the same instance can be rebuilt.
      Clear();
      
      // Both selections are refreshed before any lookup, so the comparison sees their current
      // members.
      SourceObjects.Build();
      TargetObjects.Build();
      
      for (int I = 0;I <= TargetObjects.Count-1;I++)
      {
        TEDBConfigObject TargetObject = TargetObjects[I];
        
        // Hidden objects get no SQL and are never listed.
        if ( ! TargetObject.Hidden )
        {
          int IndexOfSourceObject = IndexOf(SourceObjects, TargetObject);
          if ( IndexOfSourceObject == -1 )
          {
            // Asks the target selection for a blank object of the same kind; a null result for an
            // unhandled type is skipped without error.
            TEDBConfigObject MissingObject = TargetObjects.CopyObject(TargetObject);
            if ( MissingObject != null )
            {
              // Recorded for freeing before Assign and BuildAlterSQL run, so the copy is still
              // freed by Clear or Dispose if either of them throws.
              FNewObjects.Add(MissingObject);
              
              // Gives the copy the target's content, so that its create SQL describes the target
              // object.
              MissingObject.Assign(TargetObject, false);
              MissingObject.BuildAlterSQL(0 /* create */, null, StatementTerminator);
              
              Add(MissingObject);
            }
          } else
          {
            TEDBConfigObject SourceObject = SourceObjects[IndexOfSourceObject];
            
            // The existing source object builds SQL that turns it into the target object, and
            // keeps that SQL where GetAlterSQL can read it.
            SourceObject.BuildAlterSQL(1 /* alter */, TargetObject, StatementTerminator);
            // An empty result means the two objects match, so unchanged objects stay out of the
            // list.
            if ( ! string.IsNullOrEmpty(SourceObject.GetAlterSQL()) )
              Add(SourceObject);
          }
        }
      }
      
      // Drops are added after every create and alter, walking the source from last to first, so
      // they appear in reverse source order.
      for (int I = SourceObjects.Count-1;I >= 0;I--)
      {
        TEDBConfigObject SourceObject = SourceObjects[I];
        
        if ( ! SourceObject.Hidden )
        {
          int IndexOfTargetObject = IndexOf(TargetObjects, SourceObject);
          if ( IndexOfTargetObject == -1 )
          {
            // The source object itself is listed with drop SQL; it is not copied, so this
            // difference never frees it.
            SourceObject.BuildAlterSQL(2 /* drop */, null, StatementTerminator);
            
            Add(SourceObject);
          }
        }
      }
    }
    
    /// <summary>
    /// Empties the selection first and then frees the copies, so the list never refers to freed
    /// objects.
    /// </summary>
    public override void Clear()
    {
      base.Clear();
      FreeNewObjects();
    }
    static TEDBConfigObjectsDifference()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBConfigObjectsDifference():
        base()
    {
    }
    /// <summary>
    /// Linear search that returns the first position whose object reports Same with the given one,
    /// or -1 when none does. Build calls it once for each non-hidden object, so the work grows with
    /// the product of the two counts.
    /// </summary>
    private static int IndexOf(TEDBSelectedConfigObjects ObjectsToUse, TEDBConfigObject SourceObject)
    {
      int Result = -1;
      for (int I = 0;I <= ObjectsToUse.Count-1;I++)
      {
        if ( ObjectsToUse[I].Same(SourceObject) )
        {
          Result = I;
          break;
        }
      }
      return Result;
    }
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class hx:
        TEDBSelectedConfigObjects.fs
    {
      public static TEDBConfigObjectsDifference.hx aeo;
      public hx() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBConfigObjectsDifference).TypeHandle;
        FClassParent = TEDBSelectedConfigObjects.fs.aci;
      }
      static hx() {
        hx.aeo = new TEDBConfigObjectsDifference.hx();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBConfigObjectsDifference).TypeHandle);
      }
      public override object xg(TEDBConfig OwnerConfig) {
        return new TEDBConfigObjectsDifference(OwnerConfig);
      }
      public override string GetTableName() {
        return "ConfigDifference";
      }
      /// <summary>
      /// Lays out the table that stores a difference. It has columns for parent name and type,
      /// object name and type, and the alter SQL as a CLOB; all of them have IgnoreCase set.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
        // Block size comes from the catalog's configuration character set; the three buffer limits
        // are fixed values.
        TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;
        { TEDBColumn TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
          TempCol.Name = "ParentName";
          TempCol.DataType = EDBDataType.dtString;
          // Names are held in 40 characters and types in 30; longer text has no room in these
          // columns.
          TempCol.Length = 40;
          TempCol.IgnoreCase = true;
          TableToUse.Columns.Add(TempCol);
        }
        { TEDBColumn TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
          TempCol.Name = "ParentType";
          TempCol.DataType = EDBDataType.dtString;
          TempCol.Length = 30;
          TempCol.IgnoreCase = true;
          TableToUse.Columns.Add(TempCol);
        }
        { TEDBColumn TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
          TempCol.Name = "Name";
          TempCol.DataType = EDBDataType.dtString;
          TempCol.Length = 40;
          TempCol.IgnoreCase = true;
          TableToUse.Columns.Add(TempCol);
        }
        { TEDBColumn TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
          TempCol.Name = "Type";
          TempCol.DataType = EDBDataType.dtString;
          TempCol.Length = 30;
          TempCol.IgnoreCase = true;
          TableToUse.Columns.Add(TempCol);
        }
        { TEDBColumn TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
          TempCol.Name = "AlterSQL";
          TempCol.DataType = EDBDataType.dtBlob;
          TempCol.SubType = TEDBDataSubType.stClob;
          TempCol.IgnoreCase = true;
          TableToUse.Columns.Add(TempCol);
        }
        { TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
          TempIndex.Name = "ParentName";
          TempIndex.IndexType = TEDBIndexType.itNormal;
          { TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
            TempIndexColumn.SourceColumn = TableToUse.Columns[1];
            TempIndex.IndexColumns.Add(TempIndexColumn);
          }
          
          TableToUse.Indexes.Add(TempIndex);
        }
        { TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
          TempIndex.Name = "ParentType";
          TempIndex.IndexType = TEDBIndexType.itNormal;
          { TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
            TempIndexColumn.SourceColumn = TableToUse.Columns[2];
            TempIndex.IndexColumns.Add(TempIndexColumn);
          }
          
          TableToUse.Indexes.Add(TempIndex);
        }
        { TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
          TempIndex.Name = "Name";
          TempIndex.IndexType = TEDBIndexType.itNormal;
          { TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
            TempIndexColumn.SourceColumn = TableToUse.Columns[3];
            TempIndex.IndexColumns.Add(TempIndexColumn);
          }
          
          TableToUse.Indexes.Add(TempIndex);
        }
        { TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
          TempIndex.Name = "Type";
          TempIndex.IndexType = TEDBIndexType.itNormal;
          { TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
            TempIndexColumn.SourceColumn = TableToUse.Columns[4];
            TempIndex.IndexColumns.Add(TempIndexColumn);
          }
          
          TableToUse.Indexes.Add(TempIndex);
        }
      }
      public virtual object xg() {
        return new TEDBConfigObjectsDifference();
      }
    }
  }

  /// <summary>
  /// Configuration object for a collation; it reports the type name collation and leaves ID
  /// assignment empty.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBCollation : TEDBConfigObject
  {
    protected internal override string GetTypeName()
    {
      return "collation";
    }
    
    /// <summary>
    /// Left empty, so no ID is assigned to a collation at this step.
    /// </summary>
    protected internal override void AssignID()
    {
      
    }
    static TEDBCollation()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBCollation(TEDBConfig OwnerConfig):
        base(OwnerConfig)
    {
    }
    public TEDBCollation():
        base()
    {
    }
    /// <summary>
    /// Description of TEDBCollation, linked through FClassParent to the shared description of
    /// TEDBConfigObject.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class hy:
        TEDBConfigObject.ei
    {
      public static TEDBCollation.hy aep;
      public hy() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBCollation).TypeHandle;
        FClassParent = TEDBConfigObject.ei.aay;
      }
      static hy() {
        hy.aep = new TEDBCollation.hy();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBCollation).TypeHandle);
      }
      public override object xg(TEDBConfig OwnerConfig) {
        return new TEDBCollation(OwnerConfig);
      }
      public virtual object xg() {
        return new TEDBCollation();
      }
    }
  }

  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBCollations : TEDBConfigObjects
  {
    /// <summary>
    /// Because of the as cast, this returns null when the stored object is not a TEDBCollation.
    /// </summary>
    internal TEDBCollation GetCollation(int Index)
    {
      return Objects[Index] as TEDBCollation;
    }
    
    [IndexerName("Collation")]
    [Browsable(false)]
    public TEDBCollation this[int Index]
    {
      get
      {
        TEDBCollation Result = GetCollation(Index);
        return Result;
      }
    }
    
    protected internal override string GetTypeName()
    {
      return "collation";
    }
    
    /// <summary>
    /// New collations are bound to this collection's Config.
    /// </summary>
    protected internal override TEDBConfigObject CreateObject()
    {
      return new TEDBCollation(Config);
    }
    
    /// <summary>
    /// Left empty, so adding a collation runs no duplicate check in this collection.
    /// </summary>
    protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
    {
      
    }
    static TEDBCollations()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBCollations(TEDBConfig OwnerConfig):
        base(OwnerConfig)
    {
    }
    public TEDBCollations():
        base()
    {
    }
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class hz:
        TEDBConfigObjects.eh
    {
      public static TEDBCollations.hz aeq;
      public hz() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBCollations).TypeHandle;
        FClassParent = TEDBConfigObjects.eh.aax;
      }
      static hz() {
        hz.aeq = new TEDBCollations.hz();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBCollations).TypeHandle);
      }
      public override string GetTableName() {
        return "Collations";
      }
      /// <summary>
      /// Collations table: a 40-character case-insensitive Name and a CLOB Description without
      /// IgnoreCase, plus one normal index whose column is chosen by position.
      /// </summary>
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
        TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;
        { TEDBColumn TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
          TempCol.Name = "Name";
          TempCol.DataType = EDBDataType.dtString;
          TempCol.Length = 40;
          TempCol.IgnoreCase = true;
          TableToUse.Columns.Add(TempCol);
        }
        { TEDBColumn TempCol = TableToUse.Columns.GetNewObject() as TEDBColumn;
          TempCol.Name = "Description";
          TempCol.DataType = EDBDataType.dtBlob;
          TempCol.SubType = TEDBDataSubType.stClob;
          TableToUse.Columns.Add(TempCol);
        }
        { TEDBIndex TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
          TempIndex.Name = "Name";
          TempIndex.IndexType = TEDBIndexType.itNormal;
          { TEDBIndexColumn TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
            TempIndexColumn.SourceColumn = TableToUse.Columns[1];
            TempIndex.IndexColumns.Add(TempIndexColumn);
          }
          
          TableToUse.Indexes.Add(TempIndex);
        }
      }
      public override object xg(TEDBConfig OwnerConfig) {
        return new TEDBCollations(OwnerConfig);
      }
      public virtual object xg() {
        return new TEDBCollations();
      }
    }
  }

  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBComputedColumnExpr : TEDBColumnExpr
  {
    /// <summary>
    /// Example: a Parent named Total gives Total computed column expression.
    /// </summary>
    protected internal override string GetTypeName()
    {
      return Parent.Name + " " + "computed column expression";
    }
    
    /// <summary>
    /// Requires Parent to be a TEDBColumn, because the as cast gives null for any other type.
    /// </summary>
    protected internal override void ExpressionCompiled()
    {
      (Parent as TEDBColumn).SetupExpressionReferences();
    }
    
    protected internal override void ExpressionDecompiled()
    {
      (Parent as TEDBColumn).ClearExpressionReferences();
    }
    
    protected internal override void ColumnFound(TEDBExprToken Token)
    {
      (Parent as TEDBColumn).ColumnFound(Token);
    }
    
    protected internal override void FunctionFound(TEDBExprToken Token)
    {
      (Parent as TEDBColumn).FunctionFound(Token);
    }
    static TEDBComputedColumnExpr()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBComputedColumnExpr(TEDBConfigObject ParentObject):
        base(ParentObject)
    {
    }
    public TEDBComputedColumnExpr():
        base()
    {
    }
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class ia:
        TEDBColumnExpr.fe
    {
      public static TEDBComputedColumnExpr.ia aer;
      public ia() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBComputedColumnExpr).TypeHandle;
        FClassParent = TEDBColumnExpr.fe.abu;
      }
      static ia() {
        ia.aer = new TEDBComputedColumnExpr.ia();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBComputedColumnExpr).TypeHandle);
      }
      public override object xg(TEDBConfigObject ParentObject) {
        return new TEDBComputedColumnExpr(ParentObject);
      }
      public override object xg() {
        return new TEDBComputedColumnExpr();
      }
    }
  }

  /// <summary>
  /// Expression for a column's default value. Unlike the computed expression, it parses through the
  /// catalog's parser and reports to the column's default-specific methods.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBDefaultColumnExpr : TEDBColumnExpr
  {
    protected internal override string GetTypeName()
    {
      return Parent.Name + " " + "column default expression";
    }
    
    /// <summary>
    /// The parser belongs to the catalog's configuration and is shared, so Initialize must bind it
    /// to this expression before ParseExpr runs. With no catalog nothing is parsed and null is
    /// returned.
    /// </summary>
    protected internal override TEDBExprToken Parse()
    {
      if ( Catalog != null )
      {
        TEDBExprParser ParserToUse = Catalog.Config.Parser;
        ParserToUse.Initialize(this);
        return ParserToUse.ParseExpr(default(TEDBParseOptions));
      } else
        return null;
    }
    
    protected internal override void ExpressionCompiled()
    {
      (Parent as TEDBColumn).SetupDefaultExpressionReferences();
    }
    
    protected internal override void ExpressionDecompiled()
    {
      (Parent as TEDBColumn).ClearDefaultExpressionReferences();
    }
    
    /// <summary>
    /// Routed to DefaultColumnFound rather than ColumnFound, so default-value references stay apart
    /// from computed-column references on the same column.
    /// </summary>
    protected internal override void ColumnFound(TEDBExprToken Token)
    {
      (Parent as TEDBColumn).DefaultColumnFound(Token);
    }
    
    protected internal override void FunctionFound(TEDBExprToken Token)
    {
      (Parent as TEDBColumn).DefaultFunctionFound(Token);
    }
    static TEDBDefaultColumnExpr()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBDefaultColumnExpr(TEDBConfigObject ParentObject):
        base(ParentObject)
    {
    }
    public TEDBDefaultColumnExpr():
        base()
    {
    }
    /// <summary>
    /// Description of TEDBDefaultColumnExpr, chained to the same parent description as the computed
    /// expression's.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class ib:
        TEDBColumnExpr.fe
    {
      public static TEDBDefaultColumnExpr.ib aes;
      public ib() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBDefaultColumnExpr).TypeHandle;
        FClassParent = TEDBColumnExpr.fe.abu;
      }
      static ib() {
        ib.aes = new TEDBDefaultColumnExpr.ib();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBDefaultColumnExpr).TypeHandle);
      }
      public override object xg(TEDBConfigObject ParentObject) {
        return new TEDBDefaultColumnExpr(ParentObject);
      }
      public override object xg() {
        return new TEDBDefaultColumnExpr();
      }
    }
  }

  /// <summary>
  /// Security role that checks its name with the security identifier rule and produces CREATE ROLE
  /// and DROP ROLE statements.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBRole : TEDBAuthorization
  {
    protected internal override string GetTypeName()
    {
      return "role";
    }
    
    /// <summary>
    /// Roles are checked with ValidSecurityIdentifier, not the base rule for identifiers.
    /// </summary>
    protected internal override bool IsValidIdentifier(string Value)
    {
      bool Result = Evberel.TelriTia.Data.Engine.Units.edbstring.ValidSecurityIdentifier(Value);
      return Result;
    }
    
    /// <summary>
    /// Builds CREATE ROLE with the name quoted by double quotes. DESCRIPTION and ATTRIBUTES lines
    /// follow, each only when its text is non-empty, passed through TrimCatalogExpression, quoted
    /// by single quotes and preceded by CR LF. Example: a role with only a description gives two
    /// lines, the second starting with DESCRIPTION.
    /// </summary>
    public override string GetCreateSQL(bool IncludeDependentObjects = true, bool DependentObjectsOnly = false, bool Restricted = false)
    {
      string Result = "CREATE ROLE " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Name, '"');
      if ( ! string.IsNullOrEmpty(Description) )
        Result += "\r\n" + "DESCRIPTION " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(TrimCatalogExpression(Description), '\'');
      if ( ! string.IsNullOrEmpty(Attributes) )
        Result += "\r\n" + "ATTRIBUTES " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(TrimCatalogExpression(Attributes), '\'');
      return Result;
    }
    
    /// <summary>
    /// Dropping a role needs only its quoted name.
    /// </summary>
    public override string GetDropSQL(bool IncludeDependentObjects = true, bool DependentObjectsOnly = false)
    {
      string Result = "DROP ROLE " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Name, '"');
      return Result;
    }
    static TEDBRole()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBRole(TEDBConfig OwnerConfig):
        base(OwnerConfig)
    {
    }
    public TEDBRole():
        base()
    {
    }
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class ic:
        TEDBAuthorization.er
    {
      public static TEDBRole.ic aet;
      public ic() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBRole).TypeHandle;
        FClassParent = TEDBAuthorization.er.abh;
      }
      static ic() {
        ic.aet = new TEDBRole.ic();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBRole).TypeHandle);
      }
      public override object xg(TEDBConfig OwnerConfig) {
        return new TEDBRole(OwnerConfig);
      }
      public virtual object xg() {
        return new TEDBRole();
      }
    }
  }

  /// <summary>
  /// Selection filled from one table's columns, constraints, indexes and triggers, so two versions
  /// of a table can be compared.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBBaseTableObjects : TEDBSelectedConfigObjects
  {
    /// <summary>
    /// Table whose collections SelectObjects and CopyObject read; it is set only by the
    /// two-argument constructor.
    /// </summary>
    internal TEDBBaseTable FTable;
    
    protected internal override void SelectObjects()
    {
      { TEDBBaseTable TableVar = FTable;
        TableVar.Columns.AddObjects((TEDBSelectedConfigObjects)this);
        TableVar.Constraints.AddObjects((TEDBSelectedConfigObjects)this);
        TableVar.Indexes.AddObjects((TEDBSelectedConfigObjects)this);
        TableVar.Triggers.AddObjects((TEDBSelectedConfigObjects)this);
      }
    }
    
    /// <summary>
    /// Works like the schema version, but GetNewObject is called without an owner here; any other
    /// type yields null, which Build skips.
    /// </summary>
    protected internal override TEDBConfigObject CopyObject(TEDBConfigObject SourceObject)
    {
      { TEDBBaseTable TableVar = FTable;
        if (SourceObject is TEDBColumn ) {
          return (TEDBColumn)(TableVar.Columns.GetNewObject() as TEDBColumn);
        } else if (SourceObject is TEDBConstraint ) {
          return (TEDBConstraint)(TableVar.Constraints.GetNewObject() as TEDBConstraint);
        } else if (SourceObject is TEDBIndex ) {
          return (TEDBIndex)(TableVar.Indexes.GetNewObject() as TEDBIndex);
        } else if (SourceObject is TEDBTrigger ) {
          return (TEDBTrigger)(TableVar.Triggers.GetNewObject() as TEDBTrigger);
        } else {
          return null;
        }
      }
    }
    
    public TEDBBaseTableObjects(TEDBConfig OwnerConfig, TEDBBaseTable OwnerTable):
        base(OwnerConfig)
    {
      FTable = OwnerTable;
    }
    static TEDBBaseTableObjects()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBBaseTableObjects(TEDBConfig OwnerConfig):
        base(OwnerConfig)
    {
    }
    public TEDBBaseTableObjects():
        base()
    {
    }
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class id:
        TEDBSelectedConfigObjects.fs
    {
      public static TEDBBaseTableObjects.id aeu;
      public id() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBBaseTableObjects).TypeHandle;
        FClassParent = TEDBSelectedConfigObjects.fs.aci;
      }
      static id() {
        id.aeu = new TEDBBaseTableObjects.id();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBBaseTableObjects).TypeHandle);
      }
      /// <summary>
      /// Builds an instance bound to a table, the form that can select and copy objects.
      /// </summary>
      public virtual object xg(TEDBConfig OwnerConfig, TEDBBaseTable OwnerTable) {
        return new TEDBBaseTableObjects(OwnerConfig, OwnerTable);
      }
      public override object xg(TEDBConfig OwnerConfig) {
        return new TEDBBaseTableObjects(OwnerConfig);
      }
      public virtual object xg() {
        return new TEDBBaseTableObjects();
      }
    }
  }

  /// <summary>
  /// Difference between two tables. All comparing is inherited from the base class; this class adds
  /// only its own description.
  /// </summary>
  [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBBaseTableDifference : TEDBConfigObjectsDifference
  {
    static TEDBBaseTableDifference()
    {
      RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
    public TEDBBaseTableDifference(TEDBConfig OwnerConfig):
        base(OwnerConfig)
    {
    }
    public TEDBBaseTableDifference():
        base()
    {
    }
    /// <summary>
    /// Description of TEDBBaseTableDifference, linked to the shared description of
    /// TEDBConfigObjectsDifference.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    new public class ie:
        TEDBConfigObjectsDifference.hx
    {
      public static TEDBBaseTableDifference.ie aev;
      public ie() : 
          base()
      {
        FInstanceTypeHandle = typeof(TEDBBaseTableDifference).TypeHandle;
        FClassParent = TEDBConfigObjectsDifference.hx.aeo;
      }
      static ie() {
        ie.aev = new TEDBBaseTableDifference.ie();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBBaseTableDifference).TypeHandle);
      }
      public override object xg(TEDBConfig OwnerConfig) {
        return new TEDBBaseTableDifference(OwnerConfig);
      }
      public virtual object xg() {
        return new TEDBBaseTableDifference();
      }
    }
  }
}
