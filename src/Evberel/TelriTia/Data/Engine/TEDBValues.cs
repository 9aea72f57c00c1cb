/*
 * Keeps typed values as bytes in a memory stream and holds lists of such values.
 * TEDBContainedValue stores one value in FRawStream: the scalar getters and setters rewind to
 * position 0 first, while data types 1 and 2 with subtype 0 keep a leading integer length before
 * their data. TEDBValues is a growable array of TEDBValue items with add, insert, delete, sort,
 * binary search, ordered comparison and count-then-items save/load, and it frees its items only
 * when GetOwnsValues says it owns them. TEDBInContainedValue pairs a value with a non-owning
 * TEDBInValues list; AddValue and SortValues must come before FindValue because the search is
 * binary. Each nested class holds a shared static instance whose xg builds objects of its outer
 * class.
 */
using System;
using System.IO;
using System.Drawing;
using Borland.Delphi;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
/// <summary>
/// Character set numbers of a value or stream, the same as EDB_ANSI_CHARSET (0) and
/// EDB_UNICODE_CHARSET (1).
/// </summary>
public enum TEDBCharacterSets
{
  csNONE = 0,
  csUTF16 = 1
}

/// <summary>
/// Subtypes of a BLOB value. SubType is an int, so these are constants: 150 is a character large
/// object (memo) and 0 a binary one.
/// </summary>
public static class TEDBBlobSubType
{
  public const int stBINARY = 0;
  public const int stMEMO = 150;
  public const int Memo = stMEMO;
  public const int ftWideMemo = stMEMO;
}

// ***********************************************************}
// *                      TEDBContainedValue
// ***********************************************************}
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbvalue")]
public class TEDBContainedValue : TEDBValue
{
  /// <summary>
  /// Shared factory for TEDBContainedValue: aai is its single instance, FClassParent links it to
  /// the TEDBValue factory, and each xg overload returns a new contained value.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  [System.CLSCompliant(false)]
  public class ds : TEDBValue.dr
  {
    public static ds aai;
    static ds()
    {
      aai = new ds();
      // Touching this factory also runs the outer class's static constructor, and through it the
      // edbvalue static constructor, so that setup happens before any value is built.
      RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedValue).TypeHandle);
    }

    public ds()
    {
      FInstanceTypeHandle = typeof(TEDBContainedValue).TypeHandle;
      FClassParent = TEDBValue.dr.aah;
    }

    /// <summary>
    /// The token and evaluator overloads below both call this one, so a subclass that overrides
    /// only this overload still serves all three.
    /// </summary>
    public override System.Object xg(System.Int32 CharacterSetToUse)
    {
      System.Object result = new TEDBContainedValue(CharacterSetToUse);
      return result;
    }

    /// <summary>
    /// Values bound to an expression token are built through this overload by the classes that
    /// take one. A plain contained value does not keep the token.
    /// </summary>
    public virtual System.Object xg(System.Int32 CharacterSetToUse, TEDBExprToken Token)
    {
      return xg(CharacterSetToUse);
    }

    /// <summary>
    /// Values bound to an evaluator and its tokens (routine values) are built through this
    /// overload. A plain contained value keeps neither.
    /// </summary>
    public virtual System.Object xg(TEDBLocalExprEvaluator EvaluatorToUse, System.Int32 CharacterSetToUse, TEDBExprToken TokensToUse)
    {
      return xg(CharacterSetToUse);
    }
  }

  #region Variables
  internal System.Boolean FNull;
  /// <summary>
  /// Fixed in the constructor from the virtual UseDefinedLength, which is false here and true in
  /// TEDBCastContainedValue. When set, SetString and SetBytes check subtype-0 data against FLength,
  /// and DefinedLength reports FLength instead of 0.
  /// </summary>
  internal System.Boolean FUseDefinedLength;
  /// <summary>
  /// Holds the character or byte count for fixed subtypes. For data types 1 and 2 with subtype 0,
  /// GetLength ignores this field and reads the count stored at the start of the stream.
  /// </summary>
  internal System.Int32 FLength;
  internal System.Boolean FRaiseTruncationErrors;
  /// <summary>
  /// Created in the constructor with the value's character set and released in Dispose. Size,
  /// Length and every read and write go through it.
  /// </summary>
  internal TEDBMemoryStream FRawStream;
  #endregion

  #region Methods
  /// <summary>
  /// Adds room for the leading integer count that subtype 0 of data types 1 and 2 keeps at position
  /// 0. For example, a computed size of 10 becomes 14. Other types keep the size unchanged.
  /// </summary>
  internal void AdjustSize(ref System.Int32 Value)
  {
    switch (FDataType)
    {
      case 1:
      case 2:
        if (FSubType == 0)
          Value = Value + 4;
        break;
    }
  }

  internal System.Int32 GetDefinedLength()
  {
    System.Int32 result = 0;
    if (FUseDefinedLength)
      result = FLength;
    return result;
  }

  protected internal virtual System.Boolean UseDefinedLength()
  {
    System.Boolean result = false;
    return result;
  }

  /// <summary>
  /// AssignDataType rewrites type, subtype, scale and collation in place and returns a new length
  /// and size. If the length changed, the Length setter runs SetLength, which adjusts the size
  /// itself. The else branch adjusts the size only when the length did not change, so the prefix is
  /// not added twice.
  /// </summary>
  protected internal override void SetDataType(System.Int32 Value)
  {
    if (Value != FDataType)
    {
      System.Int32 LLength = Length;
      System.Int32 LSize = Size;
      edbtypefunc.AssignDataType(
        FCharacterSet,
        Value,
        ref FDataType,
        ref FSubType,
        ref LLength,
        ref LSize,
        ref FScale,
        ref FCollation);
      if (Length != LLength)
        Length = LLength;
      else
      {
        AdjustSize(ref LSize);
        if (Size != LSize)
          Size = LSize;
      }
    }
  }

  /// <summary>
  /// Follows the same steps as SetDataType, but AssignSubType keeps the current data type and only
  /// recomputes subtype, length, size, scale and collation.
  /// </summary>
  protected internal override void SetSubType(System.Int32 Value)
  {
    if (Value != FSubType)
    {
      System.Int32 LLength = Length;
      System.Int32 LSize = Size;
      edbtypefunc.AssignSubType(
        FCharacterSet,
        FDataType,
        Value,
        ref FSubType,
        ref LLength,
        ref LSize,
        ref FScale,
        ref FCollation);
      if (Length != LLength)
        Length = LLength;
      else
      {
        AdjustSize(ref LSize);
        if (Size != LSize)
          Size = LSize;
      }
    }
  }

  /// <summary>
  /// AssignScale decides the stored scale from the data type and subtype, so FScale may end up
  /// different from Value.
  /// </summary>
  protected internal override void SetScale(System.Int32 Value)
  {
    if (Value != FScale)
    {
      edbtypefunc.AssignScale(
       FDataType,
       FSubType,
       Value,
       ref FScale);
    }
  }

  /// <summary>
  /// AssignCollation decides the stored collation from the data type and subtype. An unchanged
  /// value skips the call.
  /// </summary>
  protected internal override void SetCollation(System.Int32 Value)
  {
    if (Value != FCollation)
    {
      edbtypefunc.AssignCollation(
       FDataType,
       FSubType,
       Value,
       ref FCollation);
    }
  }

  protected internal override System.Boolean GetNull()
  {
    System.Boolean result = FNull;
    return result;
  }

  protected internal override void SetNull(System.Boolean Value)
  {
    FNull = Value;
  }

  /// <summary>
  /// Data types 1 and 2 with subtype 0 read the count from the stream's first integer. Other
  /// subtypes of those types return FLength. Data type 3 returns the byte size, halved for a memo
  /// in UTF-16, so 20 bytes give 10. Any other data type returns 0.
  /// </summary>
  protected internal override System.Int32 GetLength()
  {
    System.Int32 result = 0;
    switch (FDataType)
    {
      case 1:
      case 2:
        if (FSubType == 0)
        {
          TEDBMemoryStream a = FRawStream;
          // Moves the shared stream to its start, so any position a caller had set is lost.
          a.Position = 0;
          result = a.ReadInteger();
        }
        else
          result = FLength;
        break;
      case 3:
        if ((FSubType == 150) && (CharacterSet == (int)TEDBCharacterSets.csUTF16))
          result = (System.Int32)(FRawStream.Size / 2);
        else
          result = (System.Int32)FRawStream.Size;
        break;
    }
    return result;
  }

  protected internal override void SetLength(System.Int32 Value)
  {
    // AssignLength starts from the current byte size and sets both FLength and the new size.
    // AdjustSize then adds the count prefix, and the stream is resized only when the result
    // differs.
    System.Int32 LSize = (System.Int32)FRawStream.Size;
    edbtypefunc.AssignLength(
      FCharacterSet,
      FDataType,
      FSubType,
      Value,
      ref FLength,
      ref LSize,
      false);
    AdjustSize(ref LSize);
    if (LSize != Size)
      Size = LSize;
  }

  protected internal override System.Int32 GetSize()
  {
    System.Int32 result = (System.Int32)FRawStream.Size;
    return result;
  }

  protected internal override void SetSize(System.Int32 Value)
  {
    // Resizing the stream is what truncates or extends the stored bytes.
    FRawStream.Size = Value;
  }

  /// <summary>
  /// Data type 1 reads a string with its count prefix for subtype 0, or exactly FLength characters
  /// otherwise. Data type 3 reads the whole stream as characters. Other data types, and data type 3
  /// with any other stream character set, leave Value as passed in.
  /// </summary>
  protected internal override void GetString(ref System.String Value)
  {
    TEDBMemoryStream a = FRawStream;
    switch (DataType)
    {
      case 1:
        a.Position = 0;
        if (FSubType == 0)
          a.ReadString(ref Value, false, CodePage);
        else
          a.ReadFixedString(ref Value, FLength, CodePage);
        break;
      case 3:
        System.Int32 VCurrPos = a.Position;
        try
        {
          // Save current position
          // Seek to beginning of stream
          a.Position = 0;

          // Read string data
          switch (a.CharacterSet)
          {
            case (System.Int32)(TEDBCharacterSets.csNONE):
              // csNONE counts one byte per character, so the whole byte size is the character
              // count.
              a.ReadFixedString(ref Value, (System.Int32)a.Size, CodePage);
              break;
            case (System.Int32)(TEDBCharacterSets.csUTF16):
              // UTF-16 uses two bytes per character, so 12 bytes are read as 6 characters.
              a.ReadFixedString(ref Value, (System.Int32)(a.Size / 2), CodePage);
              break;
            default:
              break;
          }
        }
        finally
        {
          // Restore old stream position
          a.Position = VCurrPos;
        }
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// Data type 2 reads bytes with their count prefix for subtype 0, or exactly FLength bytes
  /// otherwise. Data type 1 returns the raw character bytes, and data type 3 returns the whole
  /// stream.
  /// </summary>
  protected internal override void GetBytes(ref System.Byte[] Value)
  {
    TEDBMemoryStream a = FRawStream;
    switch (DataType)
    {
      case 2:
        a.Position = 0;
        if (FSubType == 0)
          a.ReadBytes(ref Value, false);
        else
          a.ReadFixedBytes(ref Value, FLength);
        break;
      case 1:
        a.Position = 0;
        System.Int32 VLength;
        if (SubType == 0)
          VLength = a.ReadInteger();
        else
          VLength = FLength;
        // Converts the character count to bytes. For subtype 0 the read starts after the integer
        // just consumed. For example, 5 characters with a CharSize of 2 copy 10 bytes.
        System.Int32 VCopyLength = VLength * edbstring.CharSize(a.CharacterSet);
        a.ReadFixedBytes(ref Value, VCopyLength);
        break;
      case 3:
        System.Int32 LCurrPos = a.Position;
        try
        {
          // Save current position
          // Seek to beginning of stream
          a.Position = 0;

          // Read data
          a.ReadFixedBytes(ref Value, (System.Int32)a.Size);
        }
        finally
        {
          // Restore old stream position
          a.Position = LCurrPos;
        }
        break;
    }
  }

  /// <summary>
  /// Returns the internal stream itself, so the caller's reads move its position and the caller's
  /// writes change this value.
  /// </summary>
  protected internal override TEDBMemoryStream GetBlob()
  {
    TEDBMemoryStream result = FRawStream;
    return result;
  }

  /// <summary>
  /// Each scalar getter reads from position 0, so the scalar always sits at the start of the
  /// stream. The bytes there are read as the requested type whatever the data type is.
  /// </summary>
  protected internal override System.Boolean GetBoolean()
  {
    System.Boolean result = false;
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    result = a.ReadBoolean();
    return result;
  }

  protected internal override System.Int16 GetSmallInt()
  {
    System.Int16 result = 0;
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    result = a.ReadSmallInt();
    return result;
  }

  protected internal override System.Int32 GetInteger()
  {
    System.Int32 result = 0;
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    result = a.ReadInteger();
    return result;
  }

  protected internal override System.Int64 GetLargeInt()
  {
    System.Int64 result = 0;
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    result = a.ReadLargeInt();
    return result;
  }

  protected internal override Borland.Delphi.Currency GetCurrency()
  {
    Borland.Delphi.Currency result = 0;
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    result = a.ReadCurrency();
    return result;
  }

  protected internal override System.Double GetDouble()
  {
    System.Double result = 0;
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    result = a.ReadDouble();
    return result;
  }

  /// <summary>
  /// Data type 1 with subtype 0 writes a string with its count. Fixed subtypes write exactly
  /// FLength characters. Data type 3 replaces the whole stream with the string's characters.
  /// </summary>
  protected internal override void SetString([System.Runtime.InteropServices.In] System.String Value)
  {
    TEDBMemoryStream a = FRawStream;
    switch (DataType)
    {
      case 1:
        a.Position = 0;
        if (FSubType == 0)
        {
          if (FUseDefinedLength)
          {
            // The truncation check uses the trimmed length, but the count actually written is the
            // lesser of FLength and the full StringLength. For example, with FLength 5 and errors
            // off, "abcdefg" stores 5 characters. With FLength 0 the count passed is 0, the same
            // as the undefined-length branch.
            System.Int32 VTrimmedLength = edbstring.TrimmedStringLength(Value);
            if ((FRaiseTruncationErrors) && (FLength != 0) && (VTrimmedLength > FLength))
              TruncationError(Value, true);
            else
              VTrimmedLength = edbmath.Min(FLength, edbstring.StringLength(Value));
            a.WriteString(Value, VTrimmedLength, false, CodePage);
          }
          else
            a.WriteString(Value, 0, false, CodePage);
        }
        else
          a.WriteFixedString(Value, FLength, CodePage);
        break;
      case 3:
        System.Int32 LCurrPos = a.Position;
        try
        {
          // Save current position
          // Erase stream data
          a.Size = 0;

          // Write new data
          a.WriteFixedString(Value, edbstring.StringLength(Value), CodePage);
        }
        finally
        {
          // Restore old stream position
          a.Position = LCurrPos;
        }
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// Data type 2 writes bytes with their count prefix for subtype 0, or exactly FLength bytes
  /// otherwise. Data type 1 stores the bytes as character data. Data type 3 replaces the whole
  /// stream with the array.
  /// </summary>
  protected internal override void SetBytes([System.Runtime.InteropServices.In] System.Byte[] Value)
  {
    TEDBMemoryStream a = FRawStream;
    switch (DataType)
    {
      case 2:
        a.Position = 0;
        if (FSubType == 0)
        {
          // Both branches write the whole array. The defined length only decides whether the
          // truncation check runs.
          if (FUseDefinedLength)
          {
            if ((FRaiseTruncationErrors) && (FLength != 0) && (edbcommon.ByteLength(Value) > FLength))
              TruncationError(edbstring.BinaryToSQLStr(Value), true);
            a.WriteBytes(Value, 0, false);
          }
          else
            a.WriteBytes(Value, 0, false);
        }
        else
          a.WriteFixedBytes(Value, FLength);
        break;
      case 1:
        a.Position = 0;
        System.Int32 VLength;
        if (SubType == 0)
        {
          // The prefix holds characters, not bytes. For example, 10 bytes with a CharSize of 2
          // store a count of 5, and the check compares 5 with FLength.
          VLength = edbcommon.ByteLength(Value);
          System.Int32 VLen = VLength / edbstring.CharSize(a.CharacterSet);
          if (FRaiseTruncationErrors && (VLen > FLength))
            TruncationError(edbstring.BinaryToSQLStr(Value), true);
          a.WriteInteger(VLen);
        }
        else
          VLength = FLength * edbstring.CharSize(a.CharacterSet);
        a.WriteFixedBytes(Value, VLength);
        break;
      case 3:
        System.Int32 LCurrPos = a.Position;
        try
        {
          // Save current position
          a.Size = edbcommon.ByteLength(Value);
          a.Position = 0;
          a.Write(Value, 0, (int)(a.Size));
        }
        finally
        {
          // Restore old stream position
          a.Position = LCurrPos;
        }
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// Sets the stream to Count bytes, then copies that many bytes from Value. A null Value changes
  /// only the size, and the default Count of 0 empties the value.
  /// </summary>
  protected internal override void SetBlob(
    TEDBMemoryStream Value,
    [DefaultParameterValue(0)] System.Int32 Count)
  {
    TEDBMemoryStream a = FRawStream;
    a.Size = Count;
    if (Value != null)
      a.LoadFromStream(Value, (System.Int32)a.Size);
  }

  protected internal override void SetBoolean(System.Boolean Value)
  {
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    a.WriteBoolean(Value);
  }

  protected internal override void SetSmallInt(System.Int16 Value)
  {
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    a.WriteSmallInt(Value);
  }

  protected internal override void SetInteger(System.Int32 Value)
  {
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    a.WriteInteger(Value);
  }

  protected internal override void SetLargeInt([System.Runtime.InteropServices.In] System.Int64 Value)
  {
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    a.WriteLargeInt(Value);
  }

  protected internal override void SetCurrency(
    [System.Runtime.InteropServices.In] Borland.Delphi.Currency Value)
  {
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    a.WriteCurrency(Value);
  }

  protected internal override void SetDouble([System.Runtime.InteropServices.In] System.Double Value)
  {
    TEDBMemoryStream a = FRawStream;
    a.Position = 0;
    a.WriteDouble(Value);
  }

  protected internal override System.Int32 GetMemorySize()
  {
    System.Int32 result = base.GetMemorySize();
    // Counts the stream's allocated capacity, not its used size, on top of the base object's
    // memory size.
    result += FRawStream.Capacity;
    return result;
  }
  #endregion

  /// <summary>
  /// UseDefinedLength is virtual and called here, so an override in a subclass such as
  /// TEDBCastContainedValue takes effect for that subclass's instances. Every new value starts out
  /// null.
  /// </summary>
  public TEDBContainedValue(System.Int32 CharacterSetToUse) :
    base(CharacterSetToUse)
  {
    FRawStream = new TEDBMemoryStream(CharacterSetToUse);
    FUseDefinedLength = UseDefinedLength();
    FRaiseTruncationErrors = true;
    FNull = true;
  }

  #region Properties
  [Browsable(false)]
  public System.Int32 DefinedLength
  {
    get
    {
      System.Int32 result = GetDefinedLength();
      return result;
    }
  }

  [Browsable(false)]
  public System.Boolean RaiseTruncationErrors
  {
    get
    {
      System.Boolean result = FRaiseTruncationErrors;
      return result;
    }
    set
    {
      FRaiseTruncationErrors = value;
    }
  }
  #endregion

  /// <summary>
  /// The flag makes a second Dispose do nothing. The stream is freed and set to null before the
  /// base class disposes.
  /// </summary>
  public override void Dispose()
  {
    if (!Disposed_)
    {
      System.Object tempobj1 = FRawStream;
      edbcommon.FreeAndNil(ref tempobj1);
      FRawStream = tempobj1 as TEDBMemoryStream;
      base.Dispose();
      Disposed_ = true;
    }
  }

  /// <summary>
  /// Runs the edbvalue static constructor before this class is first used.
  /// </summary>
  static TEDBContainedValue()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbvalue).TypeHandle);
  }
}

// ***********************************************************}
// *                      TEDBCastContainedValue
// ***********************************************************}
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbeval")]
public class TEDBCastContainedValue : TEDBContainedValue
{
  /// <summary>
  /// Shared factory for TEDBCastContainedValue. It overrides only the single-argument xg, so the
  /// token overloads inherited from ds also build cast values.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  [System.CLSCompliant(false)]
  public class dt : TEDBContainedValue.ds
  {
    public static dt aaj;
    static dt()
    {
      aaj = new dt();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBCastContainedValue).TypeHandle);
    }

    public dt()
    {
      FInstanceTypeHandle = typeof(TEDBCastContainedValue).TypeHandle;
      FClassParent = TEDBContainedValue.ds.aai;
    }

    public override System.Object xg(System.Int32 CharacterSetToUse)
    {
      System.Object result = new TEDBCastContainedValue(CharacterSetToUse);
      return result;
    }
  }


  #region Methods
  /// <summary>
  /// Returning true switches on the defined-length checks in SetString and SetBytes and makes
  /// DefinedLength report FLength.
  /// </summary>
  protected internal override System.Boolean UseDefinedLength()
  {
    System.Boolean result = true;
    return result;
  }
  #endregion

  public TEDBCastContainedValue(System.Int32 CharacterSetToUse) :
    base(CharacterSetToUse)
  {
  }

  static TEDBCastContainedValue()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbeval).TypeHandle);
  }
}

// ***********************************************************}
// *                          TEDBInValues
// ***********************************************************}
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbeval")]
public class TEDBInValues : TEDBValues
{
  /// <summary>
  /// Shared factory for TEDBInValues, chained to the TEDBValues factory.
  /// </summary>
  [CLSCompliant(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class du : TEDBValues.dv
  {
    public static du aak;
    static du()
    {
      aak = new du();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBInValues).TypeHandle);
    }

    public du()
    {
      FInstanceTypeHandle = typeof(TEDBInValues).TypeHandle;
      FClassParent = TEDBValues.dv.aal;
    }

    public override System.Object xg(System.Int32 CharacterSetToUse)
    {
      System.Object result = new TEDBInValues(CharacterSetToUse);
      return result;
    }
  }

  #region Methods
  /// <summary>
  /// A false result makes the list hold borrowed references. Dispose and capacity shrinking then
  /// leave items alone, Assign copies references, and Load does not create missing items.
  /// </summary>
  protected internal override System.Boolean GetOwnsValues()
  {
    System.Boolean result = false;
    return result;
  }
  #endregion

  public TEDBInValues(System.Int32 CharacterSetToUse) :
    base(CharacterSetToUse)
  {
  }

  static TEDBInValues()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbeval).TypeHandle);
  }
}

// ***********************************************************}
// *                        TEDBValues
// ***********************************************************}
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbvalue")]
public class TEDBValues : System.IDisposable
{
  /// <summary>
  /// Shared factory for TEDBValues. Its token overload falls back to the plain one unless a
  /// subclass overrides it.
  /// </summary>
  [CLSCompliant(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class dv : Borland.Delphi.g
  {
    public static dv aal;
    static dv()
    {
      aal = new dv();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBValues).TypeHandle);
    }

    public dv()
    {
      FInstanceTypeHandle = typeof(TEDBValues).TypeHandle;
    }

    public virtual System.Object xg(System.Int32 CharacterSetToUse)
    {
      System.Object result = new TEDBValues(CharacterSetToUse);
      return result;
    }

    /// <summary>
    /// Value lists bound to a token with a maximum size (array values) are built through this
    /// overload. A plain list keeps neither.
    /// </summary>
    public virtual System.Object xg(System.Int32 CharacterSetToUse, TEDBExprToken Token, System.Int32 MaximumCardinality)
    {
      return xg(CharacterSetToUse);
    }
  }

  #region Variables
  internal System.Int32 FCharacterSet;
  /// <summary>
  /// Read once from GetOwnsValues in the constructor and never changed afterwards.
  /// </summary>
  internal System.Boolean FOwnsValues;
  /// <summary>
  /// Has length FCapacity. Only the first FCount slots are in use.
  /// </summary>
  internal TEDBValue[] FItems;
  internal System.Int32 FCapacity;
  internal System.Int32 FCount;
  protected internal System.Boolean Disposed_;
  #endregion

  #region Methods
  /// <summary>
  /// When Value falls below the count, owned items from Value up to the old count are freed and the
  /// count is cut to Value before the array shrinks. Growing keeps every existing slot and clears
  /// the new ones.
  /// </summary>
  internal void SetCapacity(System.Int32 Value)
  {
    // Change array size in blocks
    Value = edbcommon.BlockOffset(Value, 8);

    // Set new capacity
    if (Value != FCapacity)
    {
      if (Value < FCapacity)
      {
        if (Value < FCount)
        {
          // Free unused indexes
          if (FOwnsValues == true)
          {
            System.Int32 LCount = FCount - 1;
            for (System.Int32 i = Value; i <= LCount; i++)
            {
              System.Object tempobj1 = FItems[i];
              edbcommon.FreeAndNil(ref tempobj1);
              FItems[i] = tempobj1 as TEDBValue;
            }
          }

          // Handle array and count
          FCount = Value;
        }

        // Shrink array size
        Array.Resize(ref FItems, (Value >= 0 ? Value : 0));
      }
      else
      {
        // Grow array size
        Array.Resize(ref FItems, (Value >= 0 ? Value : 0));
        if (FItems != null)
          Array.Clear(FItems, FCapacity, Value - FCapacity);
      }

      // Handle capacity
      FCapacity = Value;
    }
  }

  /// <summary>
  /// Sorts items from Left through Right by partitioning around the middle item. It recurses on the
  /// left part and loops on the right part, which keeps the recursion depth down. T holds a
  /// reference to the pivot, so swaps that move that item do not change what is compared against.
  /// </summary>
  internal void QuickSort(
    System.Int32 Left,
    System.Int32 Right,
    System.Int32 SortCollation)
  {
    System.Int32 i;
    do
    {
      i = Left;
      System.Int32 j = Right;
      TEDBValue T = FItems[(Left + Right) / 2];
      do
      {
        while (FItems[i].Compare(T, 0, false, SortCollation) < 0)
          i++;
        while (FItems[j].Compare(T, 0, false, SortCollation) > 0)
          j--;
        if (i <= j)
        {
          TEDBValue P = FItems[i];
          FItems[i] = FItems[j];
          FItems[j] = P;
          i++;
          j--;
        }
      } while (i <= j);
      if (Left < j)
        QuickSort(Left, j, SortCollation);
      Left = i;
    } while (i < Right);
  }

  /// <summary>
  /// Frees items from the last to the first and resets the count. The array keeps its capacity.
  /// </summary>
  protected internal void FreeValues()
  {
    for (System.Int32 i = FCount - 1; i >= 0; i--)
    {
      System.Object tempobj1 = FItems[i];
      edbcommon.FreeAndNil(ref tempobj1);
      FItems[i] = tempobj1 as TEDBValue;
    }
    FCount = 0;
  }

  /// <summary>
  /// Returns null here. Load calls this in owning lists to supply a missing item for a given
  /// position, so such lists need an override that returns an object.
  /// </summary>
  protected internal virtual TEDBValue CreateValueObject(System.Int32 Position)
  {
    TEDBValue result = null;
    return result;
  }

  protected internal virtual System.Boolean GetOwnsValues()
  {
    System.Boolean result = true;
    return result;
  }

  protected internal virtual void SetCount(System.Int32 Value)
  {
    FCount = Value;
  }
  #endregion

  public TEDBValues(System.Int32 CharacterSetToUse)
  {
    FCharacterSet = CharacterSetToUse;
    FOwnsValues = GetOwnsValues();
  }

  public virtual void Dispose()
  {
    if (!Disposed_)
    {
      if (FOwnsValues)
        FreeValues();
      Disposed_ = true;
    }
  }

  #region Properties
  [Browsable(false)]
  public System.Int32 CharacterSet
  {
    get
    {
      System.Int32 result = FCharacterSet;
      return result;
    }
  }

  [Browsable(false)]
  public System.Boolean OwnsValues
  {
    get
    {
      System.Boolean result = FOwnsValues;
      return result;
    }
  }

  [Browsable(false)]
  public System.Int32 Capacity
  {
    get
    {
      System.Int32 result = FCapacity;
      return result;
    }
    set
    {
      SetCapacity(value);
    }
  }

  [Browsable(false)]
  public System.Int32 Count
  {
    get
    {
      System.Int32 result = FCount;
      return result;
    }
  }

  [Browsable(false)]
  public TEDBValue[] Items
  {
    get
    {
      TEDBValue[] result = FItems;
      return result;
    }
  }
  #endregion

  /// <summary>
  /// The count is raised before the capacity is set, so the array covers the new last index.
  /// </summary>
  public virtual void Add(TEDBValue Value)
  {
    FCount++;
    Capacity = FCount;
    FItems[FCount - 1] = Value;
  }

  /// <summary>
  /// A position below the count shifts the items from that position one slot to the right. For
  /// example, with count 3 and InsertPos 1, the count becomes 4 and 2 items move from index 1 to
  /// index 2. A position at or past the count skips the shift.
  /// </summary>
  public virtual void Insert(System.Int32 InsertPos, TEDBValue Value)
  {
    if (InsertPos < FCount)
    {
      FCount++;
      Capacity = FCount;
      Array.Copy(FItems, InsertPos, FItems, InsertPos + 1, FCount - 1 - InsertPos);
    }
    else
    {
      FCount++;
      Capacity = FCount;
    }
    FItems[InsertPos] = Value;
  }

  /// <summary>
  /// Shifts later items left over the removed slot and nulls the old last slot. For example,
  /// deleting 1 from 4 items moves 2 items from index 2 to index 1. The removed item is not freed,
  /// even in an owning list.
  /// </summary>
  public virtual void Delete(System.Int32 DeletePos)
  {
    if (FCount > 0)
    {
      if (DeletePos < FCount - 1)
      {
        Array.Copy(FItems, DeletePos + 1, FItems, DeletePos, FCount - (DeletePos + 1));
      }
      FItems[FCount - 1] = null;
      FCount--;
    }
  }

  /// <summary>
  /// Drops every reference without freeing the items, even in an owning list.
  /// </summary>
  public virtual void DeleteAll()
  {
    if (FItems != null)
      Array.Clear(FItems, 0, FCount);
    FCount = 0;
  }

  /// <summary>
  /// Keeps all items and only marks each one null.
  /// </summary>
  public virtual void Clear()
  {
    for (System.Int32 i = 0; i <= FCount - 1; i++)
    {
      FItems[i].Null = true;
    }
  }

  /// <summary>
  /// An owning list copies contents into its existing items, pairwise up to the shorter count, and
  /// keeps its own count. For example, with 5 items here and 3 in the source, items 3 and 4 are
  /// left untouched. A non-owning list takes the source's references and count instead.
  /// </summary>
  public virtual void Assign(TEDBValues FromValues)
  {
    System.Int32 i;

    if (FOwnsValues == true)
    {
      for (i = 0; i <= edbmath.Min(FCount, FromValues.FCount) - 1; i++)
      {
        FItems[i].Assign(FromValues.FItems[i]);
      }
    }
    else
    {
      Capacity = FromValues.FCount;
      for (i = 0; i <= FromValues.FCount - 1; i++)
      {
        FItems[i] = FromValues.FItems[i];
      }
      // This loop clears the slots past the source count.
      for (i = FromValues.FCount; i <= FCapacity - 1; i++)
      {
        FItems[i] = null;
      }
      FCount = FromValues.FCount;
    }
  }

  /// <summary>
  /// Compares items in order and returns the first nonzero result. String items and memo BLOB items
  /// use their collation and the case flag, and only the item at the other list's last index gets
  /// PartialLength. Other items compare exactly. When one list is a prefix of the other, the result
  /// is 0.
  /// </summary>
  public virtual System.Int32 Compare(
    TEDBValues ValuesToCompare,
    System.Int32 PartialLength,
    System.Boolean CaseInsensitive)
  {
    System.Int32 result = 0;
    TEDBValue VValue;
    for (System.Int32 i = 0; i <= edbmath.Min(Count, ValuesToCompare.Count) - 1; i++)
    {
      VValue = FItems[i];
      if ((VValue.FDataType == (System.Int32)TEDBDataType.dtSTRING) ||
        ((VValue.FDataType == (System.Int32)TEDBDataType.dtBLOB) &&
        (VValue.FSubType == 150)))
      {
        if (i == ValuesToCompare.Count - 1)
          result = VValue.Compare(
            ValuesToCompare.FItems[i],
            PartialLength,
            CaseInsensitive,
            VValue.Collation);
        else
          result = VValue.Compare(
            ValuesToCompare.FItems[i],
            0,
            CaseInsensitive,
            VValue.Collation);
      }
      else
        result = VValue.Compare(ValuesToCompare.FItems[i], 0, false, 0);

      if (result != 0)
        break;
    }

    return result;
  }

  /// <summary>
  /// Binary search over a list sorted with the same collation, returning the last comparison
  /// result. An empty list returns eqGREATER_THAN with index 0. When the result is not equal,
  /// ValueIndex ends at the insert position. For example, searching [10,20,30] for 35 ends with
  /// eqLESS_THAN at index 2, which then becomes 3.
  /// </summary>
  public System.Int32 FindValue(
    TEDBValue Value,
    System.Int32 FindCollation,
    ref System.Int32 ValueIndex)
  {
    System.Int32 result = 0;
    System.Int32 VResultValue = (int)(edbresult.eqGREATER_THAN);
    ValueIndex = 0;
    if (FCount > 0)
    {
      System.Int32 VLeft = 0;
      System.Int32 VRight = FCount - 1;
      while (VLeft <= VRight)
      {
        ValueIndex = (VLeft + VRight) / 2;
        VResultValue = FItems[ValueIndex].Compare(
          Value,
          0,
          false,
          FindCollation);
        // The comparison is item against Value, so eqLESS_THAN means the item is smaller and the
        // search continues to the right.
        if (VResultValue == (int)(edbresult.eqLESS_THAN))
          VLeft = ValueIndex + 1;
        else if (VResultValue == (int)(edbresult.eqGREATER_THAN))
          VRight = ValueIndex - 1;
        else 
          break;
      }
      if ((VResultValue == (int)(edbresult.eqLESS_THAN)) &&
          (ValueIndex < FCount))
        ValueIndex = ValueIndex + 1;
    }

    result = VResultValue;
    return result;
  }

  public void Sort(System.Int32 SortCollation)
  {
    QuickSort(0, FCount - 1, SortCollation);
  }

  /// <summary>
  /// Writes the count followed by each item in order, which is the layout Load reads back.
  /// </summary>
  public virtual void Save(TEDBMemoryStream Stream)
  {
    Stream.WriteInteger(FCount);
    for (System.Int32 i = 0; i <= FCount - 1; i++)
    {
      FItems[i].Save(Stream);
    }
  }

  /// <summary>
  /// Reads the count and sets the capacity, then frees or drops the items beyond the new count
  /// depending on ownership. Existing items load in place. Owning lists create the missing items,
  /// while non-owning lists leave null slots null and read no data for them.
  /// </summary>
  public virtual void Load(TEDBMemoryStream Stream)
  {
    System.Int32 VCount = Stream.ReadInteger();
    Capacity = VCount;
    if (VCount < FCount)
    {
      if (FOwnsValues == true)
      {
        for (System.Int32 i = FCount - 1; i >= VCount; i--)
        {
          System.Object tempobj1 = FItems[i];
          edbcommon.FreeAndNil(ref tempobj1);
          FItems[i] = tempobj1 as TEDBValue;
        }
      }
      else
      {
        for (System.Int32 i = FCount - 1; i >= VCount; i--)
        {
          FItems[i] = null;
        }
      }
    }

    FCount = VCount;
    for (System.Int32 i = 0; i <= FCount - 1; i++)
    {
      if (FItems[i] == null)
      {
        if (FOwnsValues == true)
        {
          FItems[i] = CreateValueObject(i);
          FItems[i].Load(Stream);
        }
      }
      else
        FItems[i].Load(Stream);
    }
  }

  #region Delphi Class Support Methods
  /// <summary>
  /// These members forward to TObjectHelper. The static ones take the dv factory object as their
  /// class argument.
  /// </summary>
  public void Free()
  {
    TObjectHelper.Free(this);
  }

  [return: TAliasType(typeof(Borland.Delphi.g))]
  public Borland.Delphi.g ClassType()
  {
    return TObjectHelper.ClassType(this);
  }

  [TMethod(4u)]
  public static System.String ClassName(dv Self)
  {
    return TObjectHelper.ClassName(Self);
  }

  [TMethod(4u)]
  public static System.Boolean ClassNameIs(dv Self, [In]System.String Name)
  {
    return TObjectHelper.ClassNameIs(Self, Name);
  }

  [TMethod(4u)]
  [return: TAliasType(typeof(Borland.Delphi.g))]
  public static Borland.Delphi.g ClassParent(dv Self)
  {
    return TObjectHelper.ClassParent(Self);
  }

  [TMethod(4u)]
  public static System.Type ClassInfo(dv Self)
  {
    return TObjectHelper.ClassInfo(Self);
  }

  [TMethod(4u)]
  public static System.Boolean InheritsFrom(dv Self, Borland.Delphi.g AClass)
  {
    return TObjectHelper.InheritsFrom(Self, AClass);
  }

  [TMethod(4u)]
  public static System.Reflection.MemberInfo MethodAddress(dv Self, [In]System.String AName)
  {
    return TObjectHelper.MethodAddress(Self, AName);
  }

  [TMethod(4u)]
  public static System.String MethodName(dv Self, System.Reflection.MemberInfo ACode)
  {
    return TObjectHelper.MethodName(Self, ACode);
  }

  public System.Object FieldAddress([In]System.String AName)
  {
    return TObjectHelper.FieldAddress(this, AName);
  }

  public void Dispatch(ref System.Object Message)
  {
    TObjectHelper.Dispatch(this, ref Message);
  }
  #endregion

  /// <summary>
  /// Runs the edbvalue static constructor before this class is first used.
  /// </summary>
  static TEDBValues()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbvalue).TypeHandle);
  }
}

// ***********************************************************}
// *                      TEDBInContainedValue
// ***********************************************************}
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbeval")]
public class TEDBInContainedValue : TEDBContainedValue
{
  /// <summary>
  /// Shared factory for TEDBInContainedValue. It builds through the token overload only; the
  /// inherited single-argument xg still returns a plain TEDBContainedValue.
  /// </summary>
  [CLSCompliant(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class dw : TEDBContainedValue.ds
  {
    public static dw aam;
    static dw()
    {
      aam = new dw();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBInContainedValue).TypeHandle);
    }

    public dw()
    {
      FInstanceTypeHandle = typeof(TEDBInContainedValue).TypeHandle;
      FClassParent = TEDBContainedValue.ds.aai;
    }

    public override System.Object xg(System.Int32 CharacterSetToUse, TEDBExprToken Token)
    {
      System.Object result = new TEDBInContainedValue(CharacterSetToUse, Token);
      return result;
    }
  }

  #region Variables
  /// <summary>
  /// The first argument token supplies the collation for both sorting and searching.
  /// </summary>
  internal TEDBExprToken FToken;
  /// <summary>
  /// Non-owning list, so disposing it leaves the added values to whoever owns them.
  /// </summary>
  internal TEDBInValues FValues;
  #endregion

  #region Methods
  internal System.Int32 GetNumValues()
  {
    System.Int32 result = FValues.Count;
    return result;
  }
  #endregion

  protected internal TEDBExprToken Token
  {
    get
    {
      TEDBExprToken result = FToken;
      return result;
    }
  }

  public TEDBInContainedValue(System.Int32 CharacterSetToUse, TEDBExprToken Token) :
    base(CharacterSetToUse)
  {
    FToken = Token;
    FValues = new TEDBInValues(CharacterSetToUse);
    // Reserves one slot fewer than the token has arguments. For example, 4 arguments give 3 slots
    // before SetCapacity rounds the figure.
    FValues.Capacity = Token.NumArguments - 1;
  }

  #region Properties
  [Browsable(false)]
  public System.Int32 NumValues
  {
    get
    {
      System.Int32 result = GetNumValues();
      return result;
    }
  }
  #endregion

  /// <summary>
  /// Frees the list, but not its borrowed values, before the base class frees the stream.
  /// </summary>
  public override void Dispose()
  {
    if (!Disposed_)
    {
      System.Object tempobj1 = FValues;
      edbcommon.FreeAndNil(ref tempobj1);
      FValues = tempobj1 as TEDBInValues;
      base.Dispose();
      Disposed_ = true;
    }
  }

  public void AddValue(TEDBValue ValueToAdd)
  {
    FValues.Add(ValueToAdd);
  }

  /// <summary>
  /// Must run after the last AddValue and before FindValue, because FindValue searches the list by
  /// binary search.
  /// </summary>
  public void SortValues()
  {
    FValues.Sort(FToken.ArgumentTokens[0].Collation);
  }

  /// <summary>
  /// Only an exact match counts as found. The insert position that the list search returns is
  /// discarded.
  /// </summary>
  public System.Boolean FindValue(TEDBValue Value)
  {
    Boolean result = false;
    System.Int32 VIndex = 0;
    result = FValues.FindValue(Value, FToken.ArgumentTokens[0].Collation, ref VIndex) == (int)(edbresult.eqEQUAL);
    return result;
  }

  /// <summary>
  /// Runs the edbeval static constructor before this class is first used.
  /// </summary>
  static TEDBInContainedValue()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbeval).TypeHandle);
  }
}
}
