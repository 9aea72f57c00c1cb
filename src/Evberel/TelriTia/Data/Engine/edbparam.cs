/*
 * Holds one parameter value: a contained value that also carries a parameter kind and a name. It
 * reports truncation, range and conversion failures as engine exceptions that name the parameter.
 * It writes its type description ahead of the inherited value. The one-argument Save and Load
 * always include the type information, while the two-argument forms let a caller skip it, so a
 * stream must be read with the same flag it was written with.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using System.IO;
using System.Data.OleDb;
using Microsoft.Win32;

namespace Evberel.TelriTia.Data.Engine {
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbparam")]
  public class 
                             TEDBParamValue : 
                                              TEDBContainedValue
  {
    [Browsable(false)]
    public int                        ParamType {
      get {
        return FParamType;
      }
      set {
        FParamType = value;
      }
    }

    [Browsable(false)]
    public string                     Name {
      get {
        return FName;
      }
      set {
        FName = value;
      }
    }

    /// <summary>
    /// Metadata whose factory override creates a parameter value for the given character set.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class gx 
                   : TEDBContainedValue.ds
    {
      
      public static gx ado = new gx();
      public gx() : base() {
        FInstanceTypeHandle = typeof(TEDBParamValue).TypeHandle;
        FClassParent = TEDBContainedValue.ds.aai;
      }
      
      static gx() {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBParamValue).TypeHandle);
      }
      
      public override Object xg(int CharacterSetToUse) {
        Object Result = new TEDBParamValue(CharacterSetToUse);
        return Result;
      }
    }
    
    /// <summary>
    /// Always true for parameters; the base class decides what the defined length governs.
    /// </summary>
    protected internal override bool UseDefinedLength() {
      bool Result = true;
      return Result;
    }

    /// <summary>
    /// Always throws code 1011. With Assignment set, the detail includes the offending value; for a
    /// parameter named P and value abc the message reads: An error occurred with the parameter P
    /// (The value abc would result in truncation).
    /// </summary>
    protected internal override void 
                                     TruncationError([In] string ErrorValue, 
                                                     [DefaultParameterValue(false)] bool Assignment) {
      if (Assignment) {
        string[] tempArray1 = new string[3];
        tempArray1[0] = "parameter";
        tempArray1[1] = FName;
        tempArray1[2] = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The value %s would result in truncation", new string[] {ErrorValue});
        throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", tempArray1));
      }
      else {
        string[] tempArray2 = new string[3];
        tempArray2[0] = "parameter";
        tempArray2[1] = FName;
        tempArray2[2] = "The value would result in truncation";
        throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", tempArray2));
      }
    }

    /// <summary>
    /// Same pattern as TruncationError, but the detail also names the type produced by
    /// DataTypeToString from DataType and SubType. Without Assignment, the value is left out.
    /// </summary>
    protected internal override void 
                                     RangeError([In] string ErrorValue, 
                                                [DefaultParameterValue(false)] bool Assignment) {
      if (Assignment) {
        string[] tempArray3 = new string[3];
        tempArray3[0] = "parameter";
        tempArray3[1] = FName;
        tempArray3[2] = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The value %s is out of the range of permissible values for the %s type", new string[] {ErrorValue, Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToString(DataType, SubType)});
        throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", tempArray3));
      }
      else {
        string[] tempArray4 = new string[3];
        tempArray4[0] = "parameter";
        tempArray4[1] = FName;
        tempArray4[2] = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The value is out of the range of permissible values for the %s type", new string[] {Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToString(DataType, SubType)});
        throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", tempArray4));
      }
    }

    /// <summary>
    /// Same pattern again: code 1011, with the offending value in the message only when Assignment
    /// is set.
    /// </summary>
    protected internal override void 
                                     ConversionError([In] string ErrorValue, 
                                                     [DefaultParameterValue(false)] bool Assignment) {
      if (Assignment) {
        string[] tempArray5 = new string[3];
        tempArray5[0] = "parameter";
        tempArray5[1] = FName;
        tempArray5[2] = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("A conversion error occurred with the value %s", new string[] {ErrorValue});
        throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", tempArray5));
      }
      else {
        string[] tempArray6 = new string[3];
        tempArray6[0] = "parameter";
        tempArray6[1] = FName;
        tempArray6[2] = "A conversion error occurred with the value";
        throw new EEDBException(1011, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", tempArray6));
      }
    }

    /// <summary>
    /// Defaults to writing type information, which the one-argument Load expects.
    /// </summary>
    public override void 
                                   Save(TEDBMemoryStream Stream) {
      Save(Stream, true);
    }
    
    public override void 
                                      Load(TEDBMemoryStream Stream) {
      Load(Stream, true);
    }
    
    /// <summary>
    /// Writes parameter kind, name, data type, subtype, defined length, scale and collation, then
    /// the base value. Load reads this same sequence.
    /// </summary>
    public virtual void 
                                      Save(TEDBMemoryStream Stream, 
                                           bool SaveTypeInfo) {
      if (SaveTypeInfo) {
        Stream.WriteInteger(FParamType);
        Stream.WriteString(FName, 0, false, 0);
        Stream.WriteInteger(DataType);
        Stream.WriteInteger(SubType);
        Stream.WriteInteger(DefinedLength);
        Stream.WriteInteger(Scale);
        Stream.WriteInteger(Collation);
      }
      
      base.Save(Stream);
    }
    
    /// <summary>
    /// Reads the seven type fields in Save's order before the base value, so the value is read with
    /// its type already set.
    /// </summary>
    public virtual void 
                                      Load(TEDBMemoryStream Stream, 
                                           bool LoadTypeInfo) {
      if (LoadTypeInfo) {
        FParamType = Stream.ReadInteger();
        Stream.ReadString(ref FName, false, 0);
        DataType = Stream.ReadInteger();
        SubType = Stream.ReadInteger();
        Length = Stream.ReadInteger();
        Scale = Stream.ReadInteger();
        Collation = Stream.ReadInteger();
      }
      
      base.Load(Stream);
    }
    
    /// <summary>
    /// Backing fields for ParamType and Name; both are written by Save and filled by Load when type
    /// information is included.
    /// </summary>
    internal  int           FParamType;
    internal  string        FName;
    static TEDBParamValue() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbparam).TypeHandle);
    }
    
    public TEDBParamValue(int CharacterSetToUse)
           : base(CharacterSetToUse) {
    }
  }
}
