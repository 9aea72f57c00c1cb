/*
 * Defines the catalog classes for stored functions, stored procedures, routine parameters, the
 * parameter list and the function list, each with a nested factory class that builds instances for
 * its owner arguments. A function or procedure forwards construction to TEDBRoutine and supplies
 * its kind word, its definition object and its DROP text. A parameter keeps a direction code and a
 * group of type fields that change together through the edbtypefunc helpers. Those fields are
 * copied by Assign, compared by Compare, written by Save and read back by Load in the same order,
 * and rendered as SQL by GetCreateSQL. The function list describes the Functions system table,
 * checks duplicates against procedures too, and tells its parent schema whenever it changes.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// A catalog routine that reports itself as a function, builds a TEDBFunctionRoutine as its
    /// definition and produces DROP FUNCTION text; its constructors only forward the chosen owners
    /// (config, user, catalog) to TEDBRoutine.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBFunction : TEDBRoutine
    {
      /// <summary>
      /// Factory for TEDBFunction: the constructor records the type it builds and chains to the
      /// routine factory held by TEDBRoutine.gj, and each xg overload maps one to one onto the
      /// TEDBFunction constructor taking the same owner arguments.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      [System.CLSCompliant(false)]
      public class gm : TEDBRoutine.gj
      {
        /// <summary>
        /// Shared factory instance, created during gm's static initialisation.
        /// </summary>
        public static TEDBFunction.gm adc = new TEDBFunction.gm();

        public gm() 
        {
          this.FInstanceTypeHandle = typeof(TEDBFunction).TypeHandle;
          // Links this factory to its parent factory instance so the factory chain mirrors the
          // class chain TEDBFunction to TEDBRoutine.
          this.FClassParent = TEDBRoutine.gj.acz;
        }
        static gm()
        {
          // Forces TEDBFunction's static constructor to run, which in turn runs the edbconfig
          // unit's class constructor, so unit-level state is ready before this factory builds
          // anything.
          RuntimeHelpers.RunClassConstructor(typeof(TEDBFunction).TypeHandle);
        }
        /// <summary>
        /// Results are returned as Object, so callers cast to the type they expect.
        /// </summary>
        public override Object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBFunction(OwnerConfig, OwnerUser, OwnerCatalog);
          return _NewObject_result;
        }

        public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBFunction(OwnerConfig, OwnerCatalog);
          return _NewObject_result;
        }

        public override Object xg(TEDBConfig OwnerConfig)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBFunction(OwnerConfig);
          return _NewObject_result;
        }

        public override Object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBFunction(OwnerConfig, OwnerUser);
          return _NewObject_result;
        }

        /// <summary>
        /// Creation using the new constructor.</summary>
        /// <returns>
        /// The new object.</returns>
        public virtual Object xg()
        {
          Object _NewObject_result = new TEDBFunction();
          return _NewObject_result;
        }
      }

      /// <summary>
      /// Fixed kind word for a single function; the TEDBFunctions collection returns the same word.
      /// </summary>
      protected internal override String GetTypeName()
      {
        String _GetTypeName_result;
        _GetTypeName_result = "function";
        return _GetTypeName_result;
      }

      /// <summary>
      /// Passing this ties the new TEDBFunctionRoutine to this function, so the definition and its
      /// owner stay paired.
      /// </summary>
      protected internal override TEDBUserRoutine CreateDefinition()
      {
        TEDBUserRoutine _CreateDefinition_result;
        _CreateDefinition_result = new TEDBFunctionRoutine(this);
        return _CreateDefinition_result;
      }

      /// <summary>
      /// Both flags are ignored and the text is always the same form, e.g. a function named Tax
      /// gives DROP FUNCTION "Tax", with QuotedString doing the double quoting.
      /// </summary>
      public override String GetDropSQL([System.Runtime.InteropServices.DefaultParameterValue(true)] System.Boolean IncludeDependentObjects, 
        [System.Runtime.InteropServices.DefaultParameterValue(false)] System.Boolean DependentObjectsOnly)
      {
        String _GetDropSQL_result;
        _GetDropSQL_result = "DROP FUNCTION " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.Name, '"');
        return _GetDropSQL_result;
      }

      static TEDBFunction()
      {
        // Runs the edbconfig unit's class constructor before this class is first used; every class
        // in this file does the same in its own static constructor.
        RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
      }

      public TEDBFunction(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : 
          base(OwnerConfig, OwnerUser, OwnerCatalog)
      {
      }

      public TEDBFunction(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
          base(OwnerConfig, OwnerCatalog)
      {
      }

      public TEDBFunction(TEDBConfig OwnerConfig) : 
          base(OwnerConfig)
      {
      }

      public TEDBFunction(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
          base(OwnerConfig, OwnerUser)
      {
      }

      /// <summary>
      /// Parameterless form used by the factory's xg(); no owner is passed to the base.
      /// </summary>
      public TEDBFunction()
      {
      }
    }

    /// <summary>
    /// Ordered list of TEDBRoutineParam objects; CreateObject makes each new entry with the list's
    /// own Config and Catalog, and the Params indexer reads entries by position.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBRoutineParams : TEDBCatalogObjects
    {
      /// <summary>
      /// Class factory for run-time types.</summary>
      /// <remarks>
      /// This object is used to create run-time instances of this class or descendents of this class.</remarks>
      [System.Runtime.InteropServices.ComVisible(false)]
      [System.CLSCompliant(false)]
      public class gn : TEDBCatalogObjects.eg
      {
        public static TEDBRoutineParams.gn ade = new TEDBRoutineParams.gn();

        public gn() 
        {
          this.FInstanceTypeHandle = typeof(TEDBRoutineParams).TypeHandle;
          this.FClassParent = TEDBCatalogObjects.eg.aaw;
        }
        static gn()
        {
          // Ensures TEDBRoutineParams' static constructor has run before the factory builds a
          // list.
          RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineParams).TypeHandle);
        }
        public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBRoutineParams(OwnerConfig, OwnerCatalog);
          return _NewObject_result;
        }

        public override Object xg(TEDBConfig OwnerConfig)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBRoutineParams(OwnerConfig);
          return _NewObject_result;
        }

        /// <summary>
        /// Creation using the new constructor.</summary>
        /// <returns>
        /// The new object.</returns>
        public virtual Object xg()
        {
          Object _NewObject_result = new TEDBRoutineParams();
          return _NewObject_result;
        }
      }

      /// <summary>
      /// Because of the as cast, an entry that is not a TEDBRoutineParam comes back as null instead
      /// of raising an exception.
      /// </summary>
      internal TEDBRoutineParam GetParam(int Index)
      {
        TEDBRoutineParam _GetParam_result;
        _GetParam_result = this.Objects[Index] as TEDBRoutineParam;
        return _GetParam_result;
      }

      /// <summary>
      /// Same kind word as a single TEDBRoutineParam.
      /// </summary>
      protected internal override String GetTypeName()
      {
        String _GetTypeName_result;
        _GetTypeName_result = "routine parameter";
        return _GetTypeName_result;
      }

      /// <summary>
      /// New parameters made here share the list's Config and Catalog.
      /// </summary>
      protected internal override TEDBConfigObject CreateObject()
      {
        TEDBConfigObject _CreateObject_result;
        _CreateObject_result = new TEDBRoutineParam(this.Config, this.Catalog);
        return _CreateObject_result;
      }

      /// <summary>
      /// Read-only; exposed to other .NET languages under the name Params by IndexerName and hidden
      /// from property designers by Browsable(false).
      /// </summary>
      [System.Runtime.CompilerServices.IndexerName("Params")]
      [System.ComponentModel.Browsable(false)]
      public TEDBRoutineParam this[int Index]
      {
        get
        {
          TEDBRoutineParam _Params_result;
          _Params_result = this.GetParam(Index);
          return _Params_result;
        }
      }

      /// <summary>
      /// The SQL representing a separator between any creation data for objects in this object.</summary>
      /// <returns>
      /// The separator SQL.</returns>
      public override String GetCreateSQLSeparator()
      {
        String _GetCreateSQLSeparator_result;
        _GetCreateSQLSeparator_result = ", ";
        return _GetCreateSQLSeparator_result;
      }

      static TEDBRoutineParams()
      {
        RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
      }

      public TEDBRoutineParams(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
          base(OwnerConfig, OwnerCatalog)
      {
      }

      public TEDBRoutineParams(TEDBConfig OwnerConfig) : 
          base(OwnerConfig)
      {
      }

      public TEDBRoutineParams()
      {
      }
    }

    /// <summary>
    /// One parameter of a routine: a direction code plus type fields that the setters keep
    /// consistent through the edbtypefunc helpers, each setter setting Modified only on a real
    /// change.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBRoutineParam : TEDBCatalogObject
    {
      /// <summary>
      /// Class factory for run-time types.</summary>
      /// <remarks>
      /// This object is used to create run-time instances of this class or descendents of this class.</remarks>
      [System.Runtime.InteropServices.ComVisible(false)]
      [System.CLSCompliant(false)]
      public class go : TEDBCatalogObject.fc
      {
        public static TEDBRoutineParam.go adf = new TEDBRoutineParam.go();

        public go() 
        {
          this.FInstanceTypeHandle = typeof(TEDBRoutineParam).TypeHandle;
          this.FClassParent = TEDBCatalogObject.fc.abs;
        }
        static go()
        {
          // Ensures TEDBRoutineParam's static constructor has run before the factory builds a
          // parameter.
          RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineParam).TypeHandle);
        }
        public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBRoutineParam(OwnerConfig, OwnerCatalog);
          return _NewObject_result;
        }
      }

      /// <summary>
      /// Direction code read by GetCreateSQL: 1 gives IN, 2 OUT, 3 INOUT and 4 RETURNS.
      /// </summary>
      internal int FParamType;
      /// <summary>
      /// Data type and the fields below it are updated as a group through the edbtypefunc helpers;
      /// FSize has no setter of its own and changes only through those helpers, Assign or Load.
      /// </summary>
      internal int FDataType;
      internal int FSubType;
      internal int FLength;
      internal int FSize;
      internal int FScale;
      internal int FCollation;

      /// <summary>
      /// An unchanged value is ignored, so Modified is set only on a real change; the code is
      /// stored without any range check.
      /// </summary>
      internal void SetParamType(int Value)
      {
        if (Value != this.FParamType)
        {
          this.FParamType = Value;
          this.Modified = true;
        }
      }

      /// <summary>
      /// Passes every type field by reference, so AssignDataType can rewrite subtype, length, size,
      /// scale and collation together with the new data type, using the config character set.
      /// </summary>
      internal void SetDataType(int Value)
      {
        if (Value != this.FDataType)
        {
          Evberel.TelriTia.Data.Engine.Units.edbtypefunc.AssignDataType(this.ConfigCharacterSet, Value, ref this.FDataType, ref this.FSubType, ref this.FLength, ref this.FSize, ref this.FScale, ref this.FCollation);
          this.Modified = true;
        }
      }

      /// <summary>
      /// The readable name depends only on data type and subtype, not on length or scale.
      /// </summary>
      internal String GetDataTypeName()
      {
        String _GetDataTypeName_result;
        _GetDataTypeName_result = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToString(this.FDataType, this.FSubType);
        return _GetDataTypeName_result;
      }

      /// <summary>
      /// Keeps the current data type and hands it to AssignSubType, which receives length, size,
      /// scale and collation by reference and so can adjust them along with the subtype.
      /// </summary>
      internal void SetSubType(int Value)
      {
        if (Value != this.FSubType)
        {
          Evberel.TelriTia.Data.Engine.Units.edbtypefunc.AssignSubType(this.ConfigCharacterSet, this.FDataType, Value, ref this.FSubType, ref this.FLength, ref this.FSize, ref this.FScale, ref this.FCollation);
          this.Modified = true;
        }
      }

      /// <summary>
      /// Length and size are both passed by reference, so size moves with length as AssignLength
      /// decides; the final false argument is passed to the helper unchanged.
      /// </summary>
      internal void SetLength(int Value)
      {
        if (Value != this.FLength)
        {
          Evberel.TelriTia.Data.Engine.Units.edbtypefunc.AssignLength(this.ConfigCharacterSet, this.FDataType, this.FSubType, Value, ref this.FLength, ref this.FSize, false);
          this.Modified = true;
        }
      }

      /// <summary>
      /// Only the scale goes by reference; the helper is also given data type and subtype for its
      /// decision.
      /// </summary>
      internal void SetScale(int Value)
      {
        if (Value != this.FScale)
        {
          Evberel.TelriTia.Data.Engine.Units.edbtypefunc.AssignScale(this.FDataType, this.FSubType, Value, ref this.FScale);
          this.Modified = true;
        }
      }

      /// <summary>
      /// Only the collation goes by reference; data type and subtype go to the helper with it.
      /// </summary>
      internal void SetCollation(int Value)
      {
        if (Value != this.FCollation)
        {
          Evberel.TelriTia.Data.Engine.Units.edbtypefunc.AssignCollation(this.FDataType, this.FSubType, Value, ref this.FCollation);
          this.Modified = true;
        }
      }

      /// <summary>
      /// Same kind word that the parameter list reports.
      /// </summary>
      protected internal override String GetTypeName()
      {
        String _GetTypeName_result;
        _GetTypeName_result = "routine parameter";
        return _GetTypeName_result;
      }

      /// <summary>
      /// The public properties read the fields directly and write through the Set methods, so the
      /// no-change check, the helpers and the Modified flag apply to every assignment made through
      /// them.
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public int ParamType
      {
        get
        {
          Int32 _ParamType_result;
          _ParamType_result = this.FParamType;
          return _ParamType_result;
        }
        set
        {
          this.SetParamType(value);
        }
      }

      [System.ComponentModel.Browsable(false)]
      public int DataType
      {
        get
        {
          Int32 _DataType_result;
          _DataType_result = this.FDataType;
          return _DataType_result;
        }
        set
        {
          this.SetDataType(value);
        }
      }

      [System.ComponentModel.Browsable(false)]
      public int SubType
      {
        get
        {
          Int32 _SubType_result;
          _SubType_result = this.FSubType;
          return _SubType_result;
        }
        set
        {
          this.SetSubType(value);
        }
      }

      /// <summary>
      /// Computed on each read from data type and subtype; nothing is stored.
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public String DataTypeName
      {
        get
        {
          String _DataTypeName_result;
          _DataTypeName_result = this.GetDataTypeName();
          return _DataTypeName_result;
        }
      }

      [System.ComponentModel.Browsable(false)]
      public int Length
      {
        get
        {
          Int32 _Length_result;
          _Length_result = this.FLength;
          return _Length_result;
        }
        set
        {
          this.SetLength(value);
        }
      }

      /// <summary>
      /// Read-only: size changes only as a side effect of SetDataType, SetSubType or SetLength, or
      /// through Assign or Load.
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public int Size
      {
        get
        {
          Int32 _Size_result;
          _Size_result = this.FSize;
          return _Size_result;
        }
      }

      [System.ComponentModel.Browsable(false)]
      public int Scale
      {
        get
        {
          Int32 _Scale_result;
          _Scale_result = this.FScale;
          return _Scale_result;
        }
        set
        {
          this.SetScale(value);
        }
      }

      [System.ComponentModel.Browsable(false)]
      public int Collation
      {
        get
        {
          Int32 _Collation_result;
          _Collation_result = this.FCollation;
          return _Collation_result;
        }
        set
        {
          this.SetCollation(value);
        }
      }

      /// <summary>
      /// Copies the base data first, then the seven parameter fields when the source is also a
      /// parameter.
      /// </summary>
      public override void Assign(TEDBConfigObject FromObject, [System.Runtime.InteropServices.DefaultParameterValue(true)] System.Boolean CopyReferences)
      {
        base.Assign(FromObject, CopyReferences);
        // For any other source type only the base fields are copied. Fields are assigned directly,
        // skipping the setters, so no helper runs and Modified is not touched here.
        if (FromObject is TEDBRoutineParam)
        {
          this.FParamType = (FromObject as TEDBRoutineParam).FParamType;
          this.FDataType = (FromObject as TEDBRoutineParam).FDataType;
          this.FSubType = (FromObject as TEDBRoutineParam).FSubType;
          this.FLength = (FromObject as TEDBRoutineParam).FLength;
          this.FSize = (FromObject as TEDBRoutineParam).FSize;
          this.FScale = (FromObject as TEDBRoutineParam).FScale;
          this.FCollation = (FromObject as TEDBRoutineParam).FCollation;
        };
      }

      /// <summary>
      /// Adds the parameter fields to the base comparison; a false result from the base is never
      /// overturned.
      /// </summary>
      public override Boolean Compare(TEDBConfigObject ObjectToCompare, [System.Runtime.InteropServices.DefaultParameterValue(true)] System.Boolean CompareID)
      {
        Boolean _Compare_result;
        _Compare_result = base.Compare(ObjectToCompare, CompareID);
        // The seven fields are checked only when the base already matched and the other object is
        // a parameter; for any other type the base result is returned as it is.
        if (_Compare_result && (ObjectToCompare is TEDBRoutineParam))
        {
          if ((((((FParamType != (ObjectToCompare as TEDBRoutineParam).FParamType) || (FDataType != (ObjectToCompare as TEDBRoutineParam).FDataType)) || (FSubType != (ObjectToCompare as TEDBRoutineParam).FSubType)) || (FLength != (ObjectToCompare as TEDBRoutineParam).FLength)) || (FSize != (ObjectToCompare as TEDBRoutineParam).FSize)) || (FScale != (ObjectToCompare as TEDBRoutineParam).FScale))
          {
            _Compare_result = false;
          }
          else {
            // Reached only when the first six fields all match, so collation decides the final
            // result.
            if (FCollation != (ObjectToCompare as TEDBRoutineParam).FCollation)
            {
              _Compare_result = false;
            };
          };
        };
        return _Compare_result;
      }

      /// <summary>
      /// Writes the seven fields as integers after the base data, in the order Load reads them
      /// back; changing one order without the other misreads every later value. The fields are
      /// written whatever CRCOnly is.
      /// </summary>
      public override void Save(TEDBMemoryStream Stream, [System.Runtime.InteropServices.DefaultParameterValue(false)] System.Boolean CRCOnly)
      {
        base.Save(Stream, CRCOnly);
        Stream.WriteInteger(this.FParamType);
        Stream.WriteInteger(this.FDataType);
        Stream.WriteInteger(this.FSubType);
        Stream.WriteInteger(this.FLength);
        Stream.WriteInteger(this.FSize);
        Stream.WriteInteger(this.FScale);
        Stream.WriteInteger(this.FCollation);
      }

      /// <summary>
      /// Reads in Save's order. Values go straight into the fields, so no helper runs and Modified
      /// is unchanged.
      /// </summary>
      public override void Load(TEDBMemoryStream Stream)
      {
        base.Load(Stream);
        this.FParamType = Stream.ReadInteger();
        this.FDataType = Stream.ReadInteger();
        this.FSubType = Stream.ReadInteger();
        this.FLength = Stream.ReadInteger();
        this.FSize = Stream.ReadInteger();
        this.FScale = Stream.ReadInteger();
        this.FCollation = Stream.ReadInteger();
      }

      /// <summary>
      /// Builds one parameter's definition text; the three flags are not used. Example: ParamType 3
      /// with name Qty gives INOUT "Qty" followed by the type text from DataTypeToSQLString, while
      /// ParamType 4 gives RETURNS and the type text with no name.
      /// </summary>
      public override String GetCreateSQL([System.Runtime.InteropServices.DefaultParameterValue(true)] System.Boolean IncludeDependentObjects, 
        [System.Runtime.InteropServices.DefaultParameterValue(false)] System.Boolean DependentObjectsOnly, 
        [System.Runtime.InteropServices.DefaultParameterValue(false)] System.Boolean Restricted)
      {
        String _GetCreateSQL_result = default(String);
        // A code outside 1 to 4 matches no case and leaves the result null, which the string
        // concatenation below treats as empty.
        switch (this.FParamType)
        {
          case 1:
          {
            _GetCreateSQL_result = "IN";
            break;
          }

          case 2:
          {
            _GetCreateSQL_result = "OUT";
            break;
          }

          case 3:
          {
            _GetCreateSQL_result = "INOUT";
            break;
          }

          case 4:
          {
            _GetCreateSQL_result = "RETURNS";
            break;
          }
        }
        // A return value has no name, so only the type text follows RETURNS.
        if (this.FParamType != 4)
        {
          _GetCreateSQL_result = ((((_GetCreateSQL_result + " ") + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.Name, '"')) + " ") + Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(this.FDataType, this.FSubType, this.FLength, this.FScale));
        }
        else {
          _GetCreateSQL_result = _GetCreateSQL_result + " " + Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(this.FDataType, this.FSubType, this.FLength, this.FScale);
        };
        // COLLATE is added for data type 1, and for data type 3 only with subtype 150. The stored
        // collation number is turned into a name by the config and then double-quoted.
        if ((this.FDataType == 1) || ((this.FDataType == 3) && (this.FSubType == 150)))
        {
          _GetCreateSQL_result = ((_GetCreateSQL_result + " COLLATE ") + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.Config.DoGetInformationCollationName(this.FCollation), '"'));
        };
        // Description is added only when it is not empty; it is trimmed by TrimCatalogExpression
        // and single-quoted, e.g. ... DESCRIPTION 'Amount due'.
        if (!System.String.IsNullOrEmpty(this.Description))
        {
          _GetCreateSQL_result = ((_GetCreateSQL_result + " DESCRIPTION ") + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.TrimCatalogExpression(this.Description), '\''));
        };
        return _GetCreateSQL_result;
      }

      static TEDBRoutineParam()
      {
        RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
      }

      public TEDBRoutineParam(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
          base(OwnerConfig, OwnerCatalog)
      {
      }
    }

    /// <summary>
    /// Same shape as TEDBFunction, but reports the kind word procedure, builds a
    /// TEDBProcedureRoutine definition and drops with DROP PROCEDURE.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBProcedure : TEDBRoutine
    {
      /// <summary>
      /// Class factory for run-time types.</summary>
      /// <remarks>
      /// This object is used to create run-time instances of this class or descendents of this class.</remarks>
      [System.Runtime.InteropServices.ComVisible(false)]
      [System.CLSCompliant(false)]
      public class gq : TEDBRoutine.gj
      {
        public static TEDBProcedure.gq adh = new TEDBProcedure.gq();

        public gq() 
        {
          this.FInstanceTypeHandle = typeof(TEDBProcedure).TypeHandle;
          this.FClassParent = TEDBRoutine.gj.acz;
        }
        static gq()
        {
          // Ensures TEDBProcedure's static constructor, and through it the unit constructor, has
          // run first.
          RuntimeHelpers.RunClassConstructor(typeof(TEDBProcedure).TypeHandle);
        }
        public override Object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBProcedure(OwnerConfig, OwnerUser, OwnerCatalog);
          return _NewObject_result;
        }

        public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBProcedure(OwnerConfig, OwnerCatalog);
          return _NewObject_result;
        }

        public override Object xg(TEDBConfig OwnerConfig)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBProcedure(OwnerConfig);
          return _NewObject_result;
        }

        public override Object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBProcedure(OwnerConfig, OwnerUser);
          return _NewObject_result;
        }

        /// <summary>
        /// Creation using the new constructor.</summary>
        /// <returns>
        /// The new object.</returns>
        public virtual Object xg()
        {
          Object _NewObject_result = new TEDBProcedure();
          return _NewObject_result;
        }
      }

      protected internal override String GetTypeName()
      {
        String _GetTypeName_result;
        _GetTypeName_result = "procedure";
        return _GetTypeName_result;
      }

      /// <summary>
      /// Passing this ties the new TEDBProcedureRoutine to this procedure.
      /// </summary>
      protected internal override TEDBUserRoutine CreateDefinition()
      {
        TEDBUserRoutine _CreateDefinition_result;
        _CreateDefinition_result = new TEDBProcedureRoutine(this);
        return _CreateDefinition_result;
      }

      /// <summary>
      /// Both flags are ignored; a procedure named Post gives DROP PROCEDURE "Post".
      /// </summary>
      public override String GetDropSQL([System.Runtime.InteropServices.DefaultParameterValue(true)] System.Boolean IncludeDependentObjects, 
        [System.Runtime.InteropServices.DefaultParameterValue(false)] System.Boolean DependentObjectsOnly)
      {
        String _GetDropSQL_result;
        _GetDropSQL_result = "DROP PROCEDURE " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.Name, '"');
        return _GetDropSQL_result;
      }

      static TEDBProcedure()
      {
        RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
      }

      public TEDBProcedure(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : 
          base(OwnerConfig, OwnerUser, OwnerCatalog)
      {
      }

      public TEDBProcedure(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
          base(OwnerConfig, OwnerCatalog)
      {
      }

      public TEDBProcedure(TEDBConfig OwnerConfig) : 
          base(OwnerConfig)
      {
      }

      public TEDBProcedure(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
          base(OwnerConfig, OwnerUser)
      {
      }

      /// <summary>
      /// Parameterless form used by the factory's xg(); no owner is passed to the base.
      /// </summary>
      public TEDBProcedure()
      {
      }
    }

    /// <summary>
    /// Function list of a schema. Its factory lays out the Functions system table, CreateObject
    /// builds functions with or without an owning user, duplicate checks also cover the schema's
    /// procedures, and every change calls the parent schema's RefreshRoutines.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBFunctions : TEDBPrivilegedCatalogObjects
    {
      /// <summary>
      /// Factory for the function list; besides construction it names and lays out the table the
      /// list is stored in.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      [System.CLSCompliant(false)]
      public class gt : TEDBPrivilegedCatalogObjects.eo
      {
        public static TEDBFunctions.gt adk = new TEDBFunctions.gt();

        public gt() 
        {
          this.FInstanceTypeHandle = typeof(TEDBFunctions).TypeHandle;
          this.FClassParent = TEDBPrivilegedCatalogObjects.eo.abe;
        }
        static gt()
        {
          RuntimeHelpers.RunClassConstructor(typeof(TEDBFunctions).TypeHandle);
        }
        /// <summary>
        /// Name of the table whose layout BuildTable defines.
        /// </summary>
        public override String GetTableName()
        {
          String _GetTableName_result;
          _GetTableName_result = "Functions";
          return _GetTableName_result;
        }

        /// <summary>
        /// Sets the buffer sizes, taking the blob block size from the catalog's character set
        /// through GetMinBlockSize. It then adds fifteen columns in a fixed order, Name through
        /// DropSQL, and finally one index.
        /// </summary>
        public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
        {
          TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
          TableToUse.MaxRowBufferSize = 4096;
          TableToUse.MaxIndexBufferSize = 8192;
          TableToUse.MaxBlobBufferSize = 4096;
          // Every column follows the same steps: get a fresh column from GetNewObject, set its
          // name, type code and options, then Add it. Columns are added in this order.
          TEDBColumn tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Name";
          tempColumn.DataType = 1;
          tempColumn.Length = 40;
          // IgnoreCase is set on the text columns Name, Implementation, ModuleName, Type and
          // Collation, and on CreateSQL and DropSQL, but not on Description, Attributes or
          // Definition.
          tempColumn.IgnoreCase = true;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Description";
          tempColumn.DataType = 3;
          tempColumn.SubType = 150;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Attributes";
          tempColumn.DataType = 3;
          tempColumn.SubType = 150;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Version";
          // Version is the only column with type code 9 and carries a scale of 2.
          tempColumn.DataType = 9;
          tempColumn.Scale = 2;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Implementation";
          tempColumn.DataType = 1;
          tempColumn.Length = 15;
          tempColumn.IgnoreCase = true;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Definition";
          tempColumn.DataType = 3;
          tempColumn.SubType = 150;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "ModuleName";
          tempColumn.DataType = 1;
          tempColumn.Length = 60;
          tempColumn.IgnoreCase = true;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "NumParams";
          tempColumn.DataType = 6;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Type";
          tempColumn.DataType = 1;
          tempColumn.Length = 30;
          tempColumn.IgnoreCase = true;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Collation";
          tempColumn.DataType = 1;
          tempColumn.Length = 40;
          tempColumn.IgnoreCase = true;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Length";
          tempColumn.DataType = 6;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Precision";
          tempColumn.DataType = 6;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "Scale";
          tempColumn.DataType = 6;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "CreateSQL";
          tempColumn.DataType = 3;
          tempColumn.SubType = 150;
          tempColumn.IgnoreCase = true;
          TableToUse.Columns.Add(tempColumn);
          tempColumn = ((TableToUse.Columns.GetNewObject()) as TEDBColumn);
          tempColumn.Name = "DropSQL";
          tempColumn.DataType = 3;
          tempColumn.SubType = 150;
          tempColumn.IgnoreCase = true;
          TableToUse.Columns.Add(tempColumn);
          // A single index named Name with IndexType 0 over one column, TableToUse.Columns[1],
          // which is looked up only after all columns have been added.
          TEDBIndex tempIndex = ((TableToUse.Indexes.GetNewObject()) as TEDBIndex);
          tempIndex.Name = "Name";
          tempIndex.IndexType = 0;
          TEDBIndexColumn tempIndexColumn = ((tempIndex.IndexColumns.GetNewObject()) as TEDBIndexColumn);
          tempIndexColumn.SourceColumn = TableToUse.Columns[1];
          tempIndex.IndexColumns.Add(tempIndexColumn);
          TableToUse.Indexes.Add(tempIndex);
        }

        /// <summary>
        /// Only the config-with-catalog overload exists for the function list.
        /// </summary>
        public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
        {
          Object _NewObject_result;
          _NewObject_result = new TEDBFunctions(OwnerConfig, OwnerCatalog);
          return _NewObject_result;
        }
      }

      /// <summary>
      /// Re-entry guard for CheckForDuplicateObject; it is true only while a check is running.
      /// </summary>
      internal bool FCheckingDuplicates;
      /// <summary>
      /// Returns null for an entry that is not a TEDBFunction, because of the as cast.
      /// </summary>
      internal TEDBFunction GetFunction(int Index)
      {
        TEDBFunction _GetFunction_result;
        _GetFunction_result = this.Objects[Index] as TEDBFunction;
        return _GetFunction_result;
      }

      protected internal override String GetTypeName()
      {
        String _GetTypeName_result;
        _GetTypeName_result = "function";
        return _GetTypeName_result;
      }

      /// <summary>
      /// Builds a function with a null owning user; the overload below passes a user through
      /// instead.
      /// </summary>
      protected internal override TEDBConfigObject CreateObject()
      {
        TEDBConfigObject _CreateObject_result;
        _CreateObject_result = new TEDBFunction(this.Config, (TEDBUser)null, this.Catalog);
        return _CreateObject_result;
      }

      protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser)
      {
        TEDBConfigObject _CreateObject_result;
        _CreateObject_result = new TEDBFunction(this.Config, OwnerUser, this.Catalog);
        return _CreateObject_result;
      }

      /// <summary>
      /// Checks the new object against this list and then against the parent schema's Procedures
      /// list, so a clash with either list is found. While the flag is set a nested call returns at
      /// once, so if the procedures list checks back against functions the recursion stops there;
      /// finally clears the flag even when a check throws.
      /// </summary>
      protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
      {
        if (!this.FCheckingDuplicates)
        {
          this.FCheckingDuplicates = true;
          try {
            base.CheckForDuplicateObject(NewObject);
            (this.Parent as TEDBSchema).Procedures.CheckForDuplicateObject(NewObject);
          }
          finally {
            this.FCheckingDuplicates = false;
          };
        };
      }

      /// <summary>
      /// Any change to the list calls RefreshRoutines on the parent schema.
      /// </summary>
      protected internal override void ObjectsChanged()
      {
        (this.Parent as TEDBSchema).RefreshRoutines();
      }

      /// <summary>
      /// Read-only; exposed as FunctionObject to other .NET languages and hidden from designers.
      /// </summary>
      [System.Runtime.CompilerServices.IndexerName("FunctionObject")]
      [System.ComponentModel.Browsable(false)]
      public TEDBFunction this[int Index]
      {
        get
        {
          TEDBFunction _FunctionObject_result;
          _FunctionObject_result = this.GetFunction(Index);
          return _FunctionObject_result;
        }
      }

      static TEDBFunctions()
      {
        RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
      }

      public TEDBFunctions(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
          base(OwnerConfig, OwnerCatalog)
      {
      }
    }
}
