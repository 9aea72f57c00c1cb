/*
 * Connects an engine connection manager to the provider's connection, and defines the parameter
 * collection and parameter types used by that connection's commands. EDBConnectionManager forwards
 * each login, timeout, reconnect, progress and trace callback to the EDBConnection it holds.
 * EDBParameterCollection keeps its parameters in an ArrayList, accepts only EDBParameter objects,
 * and sets itself as the owner of every parameter it receives. EDBParameter works out its DbType
 * and provider type from its value until a type is set explicitly. Each property change on a
 * parameter is copied to every other parameter with the same name in the owning collection.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Units;
using Evberel.TelriTia.Data.Engine;
using Borland.Delphi;

namespace Evberel.TelriTia.Data
{

/// <summary>
/// Connection manager that passes login, timeout, reconnection, progress and trace events on to its <see cref="EDBConnection"/>.
/// 
/// Inherits From: <see cref="TEDBConnectionManager"/>
/// </summary>
[TUnitName("Evberel.TelriTia.Data.main")]
public class EDBConnectionManager : TEDBConnectionManager
{
  /// <summary>
  /// Set only by the constructor that takes an owner. Every Do* override dereferences it, so a
  /// manager built with the parameterless constructor must have it assigned before any callback
  /// fires.
  /// </summary>
  internal EDBConnection FConnection;
  /// <summary>
  /// The arguments are passed by reference, so whatever the connection's handler writes into
  /// Handled, UserName, Password or Continue is what the engine reads after this returns.
  /// </summary>
  protected internal override void DoHandledLogin(ref bool Handled, ref string UserName, ref string Password,
    ref bool Continue)
    {
      FConnection.DoHandledLogin(ref Handled, ref UserName, ref Password, ref Continue);
    }

    protected internal override void DoRemoteTimeout(ref bool StayConnected)
    {
      FConnection.DoRemoteTimeout(ref StayConnected);
    }

    protected internal override void DoHandledRemoteReconnect(ref bool Handled, ref bool Continue, ref bool StopAsking)
    {
      FConnection.DoHandledRemoteReconnect(ref Handled, ref Continue, ref StopAsking);
    }

    /// <summary>
    /// Progress values are passed through unchanged; the manager neither checks nor scales NumBytes
    /// or PercentDone.
    /// </summary>
    protected internal override void DoRemoteSendProgress(int NumBytes, int PercentDone)
    {
      FConnection.DoRemoteSendProgress(NumBytes, PercentDone);
    }

    protected internal override void DoRemoteReceiveProgress(int NumBytes, int PercentDone)
    {
      FConnection.DoRemoteReceiveProgress(NumBytes, PercentDone);
    }

    protected internal override void DoRemoteTrace(TEDBCommsTrace Trace)
    {
      FConnection.DoRemoteTrace(Trace);
    }

  [ComVisible(false), CLSCompliant(false)]
  public class MetaClass : TEDBConnectionManager.rq
  {
    /// <summary>
    /// Created when the metaclass is first used; the static constructor below runs the outer
    /// class's static initialisation first.
    /// </summary>
    public static MetaClass Instance = new MetaClass();
    
    public MetaClass() : base()
    {
      // Records the runtime type that this metaclass's xg overloads instantiate.
      this.FInstanceTypeHandle = typeof(EDBConnectionManager).TypeHandle;
      this.FClassParent = TEDBConnectionManager.rq.aod;
    }

    static MetaClass()
    {
      // Makes sure EDBConnectionManager's static constructor, and therefore the unit
      // initialisation it triggers, has run before any instance is created through the metaclass.
      RuntimeHelpers.RunClassConstructor(typeof(EDBConnectionManager).TypeHandle);
    }

    // Introduced here: the engine's metaclass has no constructor that takes the provider's
    // connection.
    public virtual object xg(EDBConnection Owner)
    {
      // This is the only factory path that produces a manager with a connection attached.
      object result = new EDBConnectionManager(Owner);
      return result;
    }

    public virtual object xg()
    {
      // The manager returned here has no connection, so its forwarding callbacks cannot be used
      // until FConnection is set.
      object result = new EDBConnectionManager();
      return result;
    }
  }


  public EDBConnectionManager(EDBConnection Owner)
  {
    FConnection = Owner;
  }

  static EDBConnectionManager()
  {
    // Runs the unit class's static constructor before this type is first used.
    RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
  }

  public EDBConnectionManager() : base()
  {
  }
}

/// <summary>
/// Parameter collection type for the <see cref="EDBConnection"/> parameter classes.
/// 
/// Inherits From: <see cref="System.Data.Common.DbParameterCollection"/>
/// 
/// Inheritance Path: <see cref="System.Object"/> &#8594; <see cref="System.MarshalByRefObject"/> &#8594; <see cref="System.Data.Common.DbParameterCollection"/> &#8594; <see cref="EDBParameterCollection"/>
/// </summary>
[TUnitName("Evberel.TelriTia.Data.main")]
public class EDBParameterCollection : System.Data.Common.DbParameterCollection
{
  /// <summary>
  /// Holds the parameters in insertion order. Every path that adds or replaces an item runs
  /// CheckParameterType first, so name lookups can cast entries to EDBParameter.
  /// </summary>
  internal System.Collections.ArrayList _Parameters;

  /// <summary>
  /// Shared gate for Add, AddRange, Insert and both SetParameter overloads. It throws
  /// ArgumentException for null or for any other DbParameter type, and claims ownership of the
  /// parameter before it is stored.
  /// </summary>
  internal void CheckParameterType(object Parameter)
  {
    // Make sure we have a valid parameter first
    if (Parameter == null)
      throw new System.ArgumentException("Invalid NULL parameter specified");
    if (!(Parameter is EDBParameter))
      throw new System.ArgumentException("Invalid parameter type");
    
    // Then assign the owner
    ((EDBParameter) Parameter).Owner = this;
  }

  protected override System.Data.Common.DbParameter GetParameter(int Index)
  {
    // Out-of-range indexes throw from ArrayList; the cast cannot yield null because only
    // EDBParameter objects are ever stored.
    System.Data.Common.DbParameter result = _Parameters[Index] as EDBParameter;
    return result;
  }

  protected override System.Data.Common.DbParameter GetParameter(string Name)
  {
    // Returns null rather than throwing when no parameter matches the name.
    int Index = IndexOf(Name);
    System.Data.Common.DbParameter result;
    if (Index != -1)
      result = GetParameter(Index);
    else
      result = null;
    return result;
  }

  protected override void SetParameter(int Index, System.Data.Common.DbParameter Parameter)
  {
    // Replaces the entry in place; the new parameter becomes owned by this collection, and the
    // entry it replaces keeps its Owner.
    CheckParameterType(Parameter);
    _Parameters[Index] = Parameter;
  }

  protected override void SetParameter(string Name, System.Data.Common.DbParameter Parameter)
  {
    CheckParameterType(Parameter);
    // When the name is not found, IndexOf gives -1 and the ArrayList indexer throws
    // ArgumentOutOfRangeException, but only after the parameter's owner has already been set to
    // this collection.
    _Parameters[IndexOf(Name)] = Parameter;
  }


  [ComVisible(false), CLSCompliant(false)]
  public class MetaClass : Borland.Delphi.g
  {
    public static MetaClass Instance = new MetaClass();
    
    public MetaClass() : base()
    {
      this.FInstanceTypeHandle = typeof(EDBParameterCollection).TypeHandle;
    }

    static MetaClass()
    {
      RuntimeHelpers.RunClassConstructor(typeof(EDBParameterCollection).TypeHandle);
    }

    public virtual object xg()
    {
      object result = new EDBParameterCollection();
      return result;
    }
  }


  public EDBParameterCollection() : base()
  {
    // Starts empty; the ArrayList is growable and writable, so IsFixedSize and IsReadOnly report
    // false.
    _Parameters = new System.Collections.ArrayList();
  }

   
  public override int Count
  {
    get
    {
      int result = _Parameters.Count;
      return result;
    }
  }

   
  /// <summary>
  /// This property and the ones around it report the underlying ArrayList's state directly.
  /// </summary>
  public override bool IsFixedSize
  {
    get
    {
      bool result = _Parameters.IsFixedSize;
      return result;
    }
  }

   
  public override bool IsReadOnly
  {
    get
    {
      bool result = _Parameters.IsReadOnly;
      return result;
    }
  }

   
  public override bool IsSynchronized
  {
    get
    {
      bool result = _Parameters.IsSynchronized;
      return result;
    }
  }

   
  public override object SyncRoot
  {
    get
    {
      object result = _Parameters.SyncRoot;
      return result;
    }
  }

   
  public override System.Collections.IEnumerator GetEnumerator()
  {
      System.Collections.IEnumerator result = _Parameters.GetEnumerator();
      return result;
  }

   
  /// <summary>
  /// Returns the new item's index, e.g. 0 for the first parameter added.
  /// </summary>
  public override int Add(object Value)
  {
      CheckParameterType(Value);
      int result = _Parameters.Add(Value);
      return result;
  }

  public override void AddRange(System.Array Values)
  {
    int I;
    {
      I = 0;
      // Checks every element before anything is added, so one invalid element makes the whole call
      // throw without changing the list. For an empty array, stop is -1 and the loop is skipped.
      int stop = Values.Length - 1;
      if (I <= stop)
      {
        for (; I != (stop + 1); I++)
          CheckParameterType(((System.Collections.IList) Values)[I]);
      }
    }
    // ArrayList.AddRange accepts the array as an ICollection and appends its items in array order.
    _Parameters.AddRange(Values);
  }

  public override void CopyTo(System.Array Values, int Index)
  {
    _Parameters.CopyTo(Values, Index);
  }

  public override void Clear()
  {
    _Parameters.Clear();
  }

  public override bool Contains(object Value)
  {
    // Matches by object equality, not by parameter name; use Contains(string) for name lookups.
    bool result = _Parameters.Contains(Value);
    return result;
  }

  public override bool Contains(string Name)
  {
    bool result = !(IndexOf(Name) == -1);
    return result;
  }

  public override int IndexOf(object Value)
  {
    int result = _Parameters.IndexOf(Value);
    return result;
  }

  /// <summary>
  /// Linear scan that returns the first match. If two parameters share a name, the later one is
  /// never found by name.
  /// </summary>
  public override int IndexOf(string Name)
  {
    int I;
    
    int result = -1;
    {
      I = 0;
      int stop = _Parameters.Count - 1;
      if (I <= stop)
      {
        for (; I != (stop + 1); I++)
        {
          // Names are compared with the engine's SameString. Entries whose ParameterName is null
          // are passed to it unchanged.
          if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString((_Parameters[I] as EDBParameter).ParameterName, Name))
          {
            result = I;
            break;
          }
        }
      }
    }
    return result;
  }

  public override void Insert(int Index, object Value)
  {
    // Insert shifts later items up by one, so indexes obtained earlier may no longer point to the
    // same parameter.
    CheckParameterType(Value);
    _Parameters.Insert(Index, Value);
  }

  public override void Remove(object Value)
  {
    // ArrayList.Remove does nothing when the value is absent, and the removed parameter keeps its
    // Owner.
    _Parameters.Remove(Value);
  }

  public override void RemoveAt(int Index)
  {
    _Parameters.RemoveAt(Index);
  }

  public override void RemoveAt(string Name)
  {
    // A name that is not present gives RemoveAt(-1), which throws ArgumentOutOfRangeException.
    _Parameters.RemoveAt(IndexOf(Name));
  }

  static EDBParameterCollection()
  {
    RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
  }
}

/// <summary>
/// Parameter type for the <see cref="EDBConnection"/> EDBCommand.Parameters property.
/// 
/// Inherits From: <see cref="System.Data.Common.DbParameter"/>
/// 
/// Implements:  <see cref="ICloneable"/>
/// 
/// Inheritance Path: <see cref="System.Object"/> &#8594; <see cref="System.MarshalByRefObject"/> &#8594; <see cref="System.Data.Common.DbParameter"/> &#8594; <see cref="EDBParameter"/>
/// </summary>
[TUnitName("Evberel.TelriTia.Data.main")]
public class EDBParameter : System.Data.Common.DbParameter, ICloneable
{
  /// <summary>
  /// Set by the collection when the parameter is added. While it is non-null, every setter except
  /// ParameterName propagates changes to same-named siblings.
  /// </summary>
  internal EDBParameterCollection _Owner;
  internal System.Data.DbType _DbType;
  internal EDBType _ProviderType;
  /// <summary>
  /// While true, setting Value no longer changes DbType or ProviderType. DbType, ProviderType and
  /// the typed constructors set it; ResetDbType clears it.
  /// </summary>
  internal bool _TypeAssigned;
  internal System.Data.ParameterDirection _Direction;
  internal string _ParameterName;
  internal string _SourceColumn;
  internal bool _SourceColumnNullMapping;
  internal System.Data.DataRowVersion _SourceVersion;
  internal object _Value;
  internal byte _Precision;
  internal byte _Scale;
  internal int _Size;

  /// <summary>
  /// Defaults: a string input parameter that reads the current row version, with Precision, Scale
  /// and Size left at zero.
  /// </summary>
  internal void Initialize()
  {
    _DbType = System.Data.DbType.String;
    _ProviderType = EDBType.VarChar;
    _Direction = System.Data.ParameterDirection.Input;
    _SourceVersion = System.Data.DataRowVersion.Current;
  }

  /// <summary>
  /// Copies through the public getters, including Owner, and whether the type was set explicitly.
  /// Called on same-named entries of one collection, so the owner stays the same.
  /// </summary>
  internal void Assign(EDBParameter Parameter)
  {
    // The fields are written directly rather than through the setters, so neither InferType nor
    // UpdateDuplicates runs. This keeps a propagated change from cascading back through the
    // collection.
    _Owner= Parameter.Owner;
    _DbType = Parameter.DbType;
    _ProviderType = Parameter.ProviderType;
    _TypeAssigned = Parameter._TypeAssigned;
    _Direction = Parameter.Direction;
    _ParameterName = Parameter.ParameterName;
    _SourceColumn = Parameter.SourceColumn;
    _SourceColumnNullMapping = Parameter.SourceColumnNullMapping;
    _SourceVersion = Parameter.SourceVersion;
    _Value = Parameter.Value;
    _Precision = Parameter.Precision;
    _Scale = Parameter.Scale;
    _Size = Parameter.Size;
  }

  internal void InferType()
  {
      // DBNull is skipped, so a parameter whose value is DBNull keeps whatever type it last had.
      if (!_TypeAssigned && !object.Equals(_Value, System.DBNull.Value))
      {
          if (_Value == null)
          {
              // A null value is stored as DBNull. Inference only gets here when the type has not
              // been assigned; an assigned type leaves null as null.
              _DbType = System.Data.DbType.Object;
              _ProviderType = EDBType.Unknown;
              _Value = System.DBNull.Value;
          }
          else if (_Value.GetType().IsArray)
          {
              // Any array, e.g. a byte[] value, becomes Object / VarByte, whatever its element
              // type.
              _DbType = System.Data.DbType.Object;
              _ProviderType = EDBType.VarByte;
          }
          else
              switch (System.Type.GetTypeCode(_Value.GetType()))
              {
                  // Example: Value = "abc" gives DbType.String and EDBType.VarChar.
                  case System.TypeCode.String:
                      _DbType = System.Data.DbType.String;
                      _ProviderType = EDBType.VarChar;
                      break;

                  case System.TypeCode.Object:
                      // Special support for TimeSpan, which has no type code of its own
                      if (_Value is System.TimeSpan)
                      {
                          _DbType = System.Data.DbType.Time;
                          _ProviderType = EDBType.Time;
                      }
                      else
                      {
                          // Any other object that reports TypeCode.Object, such as a Guid, is
                          // treated as a Blob.
                          _DbType = System.Data.DbType.Object;
                          _ProviderType = EDBType.Blob;
                      }
                      break;

                  case System.TypeCode.Boolean:
                      _DbType = System.Data.DbType.Boolean;
                      _ProviderType = EDBType.Bool;
                      break;

                  case System.TypeCode.Int16:
                      _DbType = System.Data.DbType.Int16;
                      _ProviderType = EDBType.SmallInt;
                      break;

                  // Example: Value = 42 gives TypeCode.Int32, so DbType.Int32 and EDBType.Int.
                  case System.TypeCode.Int32:
                      _DbType = System.Data.DbType.Int32;
                      _ProviderType = EDBType.Int;
                      break;

                  case System.TypeCode.Int64:
                      _DbType = System.Data.DbType.Int64;
                      _ProviderType = EDBType.BigInt;
                      break;

                  case System.TypeCode.Double:
                      _DbType = System.Data.DbType.Double;
                      _ProviderType = EDBType.Float;
                      break;

                  case System.TypeCode.Decimal:
                      _DbType = System.Data.DbType.Decimal;
                      _ProviderType = EDBType.Decimal;
                      break;

                  case System.TypeCode.DateTime:
                      _DbType = System.Data.DbType.DateTime;
                      _ProviderType = EDBType.TimeStamp;
                      break;

                  // Type codes with no case of their own reach this branch, e.g. Byte, Single,
                  // Char or UInt32. A float 1.5f therefore throws, but only after the type has
                  // been reset to Object / Unknown and the value has been stored.
                  case System.TypeCode.Empty:
                  default:
                      _DbType = System.Data.DbType.Object;
                      _ProviderType = EDBType.Unknown;
                      throw new System.SystemException(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The data type %s is not supported", new string[] { _Value.GetType().FullName }));
              }
      }
  }

  internal void UpdateDuplicates(EDBParameter Parameter)
  {
    // Detached parameters, such as a fresh clone, skip propagation entirely.
    if (_Owner != null)
    {
      int I;
      {
        I = 0;
        int stop = _Owner.Count - 1;
        if (I <= stop)
        {
          for (; I != (stop + 1); I++)
          {
            // Equals here compares references, so the source parameter is skipped. Example: with
            // entries "p", "q", "p", changing the first "p" copies all of its fields, including
            // Value and type, into the third.
            if (!object.Equals(_Owner[I], Parameter) && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(_Owner[I].ParameterName, _ParameterName))
              (_Owner[I] as EDBParameter).Assign(Parameter);
          }
        }
      }
    }
  }

  /// <summary>
  /// Internal to the assembly; the collection sets it through CheckParameterType.
  /// </summary>
  protected internal EDBParameterCollection Owner
  {
      get
      {
          EDBParameterCollection result = _Owner;
          return result;
      }
      set
      {
          _Owner = value;
      }
  }


  [ComVisible(false), CLSCompliant(false)]
  public class MetaClass : Borland.Delphi.g
  {
    public static MetaClass Instance = new MetaClass();
    
    public MetaClass() : base()
    {
      this.FInstanceTypeHandle = typeof(EDBParameter).TypeHandle;
    }

    static MetaClass()
    {
      RuntimeHelpers.RunClassConstructor(typeof(EDBParameter).TypeHandle);
    }

    /// <summary>
    /// Each overload forwards to the matching EDBParameter constructor.
    /// </summary>
    public virtual object xg()
    {
      object result = new EDBParameter();
      return result;
    }

    public virtual object xg(string ParameterName, System.Data.DbType Type)
    {
      object result = new EDBParameter(ParameterName, Type);
      return result;
    }

    public virtual object xg(string ParameterName, object Value)
    {
      object result = new EDBParameter(ParameterName, Value);
      return result;
    }

    public virtual object xg(string ParameterName, System.Data.DbType Type, string SourceColumn)
    {
      object result = new EDBParameter(ParameterName, Type, SourceColumn);
      return result;
    }
  }


  /// <summary>
  /// A parameterless parameter is an unnamed VarChar input whose type is still open to inference.
  /// </summary>
  public EDBParameter() : base()
  {
    Initialize();
  }

   public EDBParameter(string ParameterName, System.Data.DbType Type) : base()
  {
    Initialize();
    _ParameterName = ParameterName;
    _DbType = Type;
    // The provider type is derived from the given DbType. As with the DbType setter, the type
    // counts as assigned, so a later Value does not infer another.
    _ProviderType = Evberel.TelriTia.Data.Units.main.DbTypeToEDBType(_DbType);
    _TypeAssigned = true;
  }

   /// <summary>
   /// Assigning through the Value property runs type inference. No owner exists yet, so nothing is
   /// propagated.
   /// </summary>
   public EDBParameter(string ParameterName, object Value) : base()
  {
    Initialize();
    _ParameterName = ParameterName;
    this.Value = Value;
  }

   /// <summary>
   /// Same as the name/type constructor, with SourceColumn stored as well.
   /// </summary>
   public EDBParameter(string ParameterName, System.Data.DbType Type, string SourceColumn) : base()
  {
    Initialize();
    _ParameterName = ParameterName;
    _DbType = Type;
    _ProviderType = Evberel.TelriTia.Data.Units.main.DbTypeToEDBType(_DbType);
    _TypeAssigned = true;
    _SourceColumn = SourceColumn;
  }

  public object Clone()
  {
    EDBParameter Parameter = new EDBParameter();
    Parameter.Assign(this);
    // Assign copied the source's owner; clearing it leaves the clone outside the collection, so
    // its setters cannot overwrite the original's siblings.
    Parameter._Owner = null;
    object result = Parameter;
    return result;
  }

  public override System.Data.DbType DbType
  {
    get
    {
      System.Data.DbType result = _DbType;
      return result;
    }
    set
    {
      _DbType = value;
      // Example: setting DbType.Int32 derives the matching provider type through DbTypeToEDBType
      // and fixes both, so later values no longer change them.
      _ProviderType = Evberel.TelriTia.Data.Units.main.DbTypeToEDBType(_DbType);
      _TypeAssigned = true;
      UpdateDuplicates(this);
    }
  }

  [DefaultValue(EDBType.VarChar), Browsable(true), Category("Data"), DbProviderSpecificTypeProperty(true), RefreshProperties(RefreshProperties.All),
  ]
  public EDBType ProviderType
  {
    get
    {
      EDBType result = _ProviderType;
      return result;
    }
    set
    {
      _ProviderType = value;
      // Adjust the general DbType
      int DataType = 0;
      int DataSubType = 0;
      // The provider type is mapped back to DbType in two steps: first to an engine data type and
      // sub-type, then to a DbType.
      Evberel.TelriTia.Data.Units.main.EDBTypeToDataType(_ProviderType,ref DataType, ref DataSubType);
      _DbType = Evberel.TelriTia.Data.Units.main.DataTypeToDbType(DataType,DataSubType);
      _TypeAssigned = true;
      UpdateDuplicates(this);
    }
  }

  public override System.Data.ParameterDirection Direction
  {
    get
    {
      System.Data.ParameterDirection result = _Direction;
      return result;
    }
    set
    {
      // Propagated to same-named siblings, like every other setter except ParameterName.
      _Direction = value;
      UpdateDuplicates(this);
    }
  }

  [Browsable(false)]
  public override bool IsNullable
  {
    set
    {
    }
    get
    {
      // Always reports false; assignments to it are discarded.
      bool result = false;
      return result;
    }
  }

  public override string ParameterName
  {
    get
    {
      string result = _ParameterName;
      return result;
    }
    set
    {
      // Renaming does not propagate, so a parameter can be given a new name without its siblings
      // following.
      _ParameterName = value;
    }
  }

  public override string SourceColumn
  {
    get
    {
      string result = _SourceColumn;
      return result;
    }
    set
    {
      _SourceColumn = value;
      UpdateDuplicates(this);
    }
  }

  public override bool SourceColumnNullMapping
  {
    get
    {
      bool result = _SourceColumnNullMapping;
      return result;
    }
    set
    {
      _SourceColumnNullMapping = value;
      UpdateDuplicates(this);
    }
  }

  public override System.Data.DataRowVersion SourceVersion
  {
    get
    {
      System.Data.DataRowVersion result = _SourceVersion;
      return result;
    }
    set
    {
      _SourceVersion = value;
      UpdateDuplicates(this);
    }
  }

  public override object Value
  {
    get
    {
      object result = _Value;
      return result;
    }
    set
    {
      // The value is stored first so that InferType sees it, and propagation follows so that
      // siblings get both the value and any newly inferred type.
      _Value = value;
      InferType();
      UpdateDuplicates(this);
    }
  }

  /// <summary>
  /// Precision and Scale are provider-only properties on this class; together with Size they are
  /// stored and propagated but never checked here.
  /// </summary>
  [DefaultValue((byte) 0), Browsable(true), Category("Data")]
  public byte Precision
  {
    get
    {
      byte result = _Precision;
      return result;
    }
    set
    {
      _Precision = value;
      UpdateDuplicates(this);
    }
  }

  [DefaultValue((byte) 0), Category("Data"), Browsable(true)]
  public byte Scale
  {
    get
    {
      byte result = _Scale;
      return result;
    }
    set
    {
      _Scale = value;
      UpdateDuplicates(this);
    }
  }

  [Browsable(true), Category("Data"), DefaultValue((byte) 0)]
  public override int Size
  {
    get
    {
      int result = _Size;
      return result;
    }
    set
    {
      _Size = value;
      UpdateDuplicates(this);
    }
  }

  public override void ResetDbType()
  {
    // Clearing the flag lets the current value decide the type again. If that value is DBNull,
    // InferType leaves the existing type in place.
    _TypeAssigned = false;
    InferType();
    UpdateDuplicates(this);
  }

  static EDBParameter()
  {
    // Runs the unit class's static constructor before the first EDBParameter is used.
    RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
  }
}

} // namespace
