/*
 * Reads and writes one column's value inside a row's buffer stream, and keeps a memory stream for
 * each char, binary or blob column. At the column's RowOffset the buffer holds a boolean not-null
 * flag, followed by the value. Scalars are stored directly, variable char or binary data sits
 * behind a word length, and blobs store a block number followed by the blob size.
 * TEDBStaticRowValueBlobMemoryStream is filled lazily by LoadBlobStream under a Loading guard;
 * outside loading, any resize or write through it marks the owning value modified and not null.
 * SaveBlobStream writes a modified blob through the row values and records the returned block
 * number and size in the buffer, and UnloadBlobStream drops unmodified loaded data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
  public class TEDBStaticRowValue : TEDBRowValue
  {
    /// <summary>
    /// Local codes for the DataType, SubType and character set values that this class tells apart.
    /// </summary>
    private const int DataTypeChar = 1;
    private const int DataTypeBinary = 2;
    private const int DataTypeBlob = 3;
    private const int SubTypeMemo = 150;
    private const int CharacterSetAnsi = 0;
    private const int CharacterSetUtf16 = 1;

    /// <summary>
    /// True once FBlobStream mirrors the stored value. LoadBlobStream tests it, so the buffer or
    /// blob store is read only once until UnloadBlobStream clears it.
    /// </summary>
    internal bool FBlobStreamLoaded;
    /// <summary>
    /// Created only for char, binary and blob columns; it stays null for every other type.
    /// </summary>
    internal TEDBStaticRowValueBlobMemoryStream FBlobStream;

    protected internal override TEDBMemoryStream GetBlobStream()
    {
      // Loading first means the returned stream holds the stored value, not an empty or stale one.
      LoadBlobStream();
      TEDBMemoryStream Result;

      Result = FBlobStream;
      return Result;
    }

    protected internal override bool GetNull()
    {
      bool Result;

      TEDBMemoryStream aa;
      aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset;
      // The boolean at RowOffset is true when a value is present, so null is its negation.
      Result = !aa.ReadBoolean();

      return Result;
    }

    protected internal override void SetNull(bool Value)
    {
      TEDBMemoryStream aa;

      aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset;
      // Stores the negated flag, so SetNull(true) writes false. Only the flag changes, and the
      // value bytes after it are left as they were.
      aa.WriteBoolean(!Value);
      Modified = true;
    }

    protected internal override int GetLength()
    {
      int Result;

      switch (DataType)
      {
        case DataTypeChar:
        case DataTypeBinary:
          {
            // SubType 0 marks variable-length data whose length word follows the flag. Any other
            // SubType uses the fixed Column.Length.
            if (SubType == 0)
            {
              var aa = FRowValues.BufferStream;
              aa.Position = Column.RowOffset + 1;
              Result = aa.ReadWord();
            }
            else
            {
              Result = Column.Length;
            }
            break;
          }
        case DataTypeBlob:
          {
            // Blob length is the stream's byte size. A UTF-16 memo counts two bytes per character,
            // so a 20-byte memo reports 10.
            Result = Size;

            if ((SubType == SubTypeMemo) && (CharacterSet == CharacterSetUtf16))
            {
              Result /= 2;
            }

            break;
          }
        default:
          {
            Result = 0;
            break;
          }  // default
      }  // switch

      return Result;
    }

    protected internal override void SetLength(int Value)
    {
      //Not applicable
    }

    protected internal override int GetSize()
    {
      int Result;

      if (DataType != DataTypeBlob)
      {
        // Non-blob columns occupy a fixed Column.Size in the row. Blobs report the stream's byte
        // count, which loads the stream first if needed.
        Result = Column.Size;
      }
      else
      {
        LoadBlobStream();
        Result = (int)FBlobStream.Size;
      }

      return Result;
    }

    protected internal override void SetSize(int Value)
    {
      //Not applicable
    }

    protected internal override void GetString(ref string Value)
    {
      switch (DataType)
      {
        case DataTypeChar:
          {
            var aa = FRowValues.BufferStream;
            aa.Position = Column.RowOffset + 1;
            if (SubType == 0)
            {
              // Variable strings are read with their length prefix, while fixed strings read
              // Column.Length characters.
              aa.ReadString(ref Value, true, CodePage);
            }
            else
            {
              aa.ReadFixedString(ref Value, Column.Length, CodePage);
            }
            break;
          }
        case DataTypeBlob:
          {
            LoadBlobStream();
            TEDBStaticRowValueBlobMemoryStream aa;
            aa = FBlobStream;
            int bb;
            // The stream position is saved and restored in finally, so reading the whole value
            // does not move a caller who is positioned inside the blob.
            bb = aa.Position;
            try
            {
              aa.Position = 0;
              switch (aa.CharacterSet)
              {
                case CharacterSetAnsi:
                  {
                    aa.ReadFixedString(ref Value, (int)aa.Size, CodePage);
                    break;
                  }
                case CharacterSetUtf16:
                  {
                    // For UTF-16 the character count is half the byte size, so 12 bytes read as 6
                    // characters.
                    aa.ReadFixedString(ref Value, (int)(aa.Size / 2), CodePage);
                    break;
                  }
              }  // switch
            }
            finally
            {
              aa.Position = bb;
            }
            break;
          }
      }  // switch
    }

    protected internal override void GetBytes(ref byte[] Value)
    {
      switch (DataType)
      {
        case DataTypeBinary:
          {
            var aa = FRowValues.BufferStream;
            aa.Position = Column.RowOffset + 1;
            if (SubType == 0)
            {
              aa.ReadBytes(ref Value, true);
            }
            else
            {
              aa.ReadFixedBytes(ref Value, Column.Length);
            }
            break;
          }
        case DataTypeChar:
          {
            var aa = FRowValues.BufferStream;
            aa.Position = Column.RowOffset + 1;

            int cc;
            if (SubType == 0)
            {
              // The stored or fixed character count is multiplied by the per-character size of the
              // buffer's character set to get the number of bytes to read.
              cc = aa.ReadWord();
            }
            else
            {
              cc = Column.Length;
            }

            int bb;
            bb = cc * edbstring.CharSize(aa.CharacterSet);
            aa.ReadFixedBytes(ref Value, bb);

            break;
          }
        case DataTypeBlob:
          {
            LoadBlobStream();
            TEDBStaticRowValueBlobMemoryStream aa;
            aa = FBlobStream;
            int bb;
            bb = aa.Position;
            try
            {
              aa.Position = 0;
              // The whole blob is returned regardless of where the stream was positioned; the
              // position is then restored.
              aa.ReadFixedBytes(ref Value, (int)aa.Size);
            }
            finally
            {
              aa.Position = bb;
            }
            break;
          }
      }  // switch
    }

    protected internal override TEDBMemoryStream GetBlob()
    {
      LoadBlobStream();
      TEDBMemoryStream Result;

      Result = FBlobStream;
      return Result;
    }

    protected internal override bool GetBoolean()
    {
      bool Result;

      TEDBMemoryStream aa;
      aa = FRowValues.BufferStream;
      // Like the other scalar getters, this reads at RowOffset + 1 without consulting the null
      // flag.
      aa.Position = Column.RowOffset + 1;
      Result = aa.ReadBoolean();

      return Result;
    }

    protected internal override short GetSmallInt()
    {
      short Result;

      TEDBMemoryStream aa;
      aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      Result = aa.ReadSmallInt();

      return Result;
    }

    protected internal override int GetInteger()
    {
      int Result;

      TEDBMemoryStream aa;
      aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      Result = aa.ReadInteger();

      return Result;
    }

    protected internal override long GetLargeInt()
    {
      long Result;

      TEDBMemoryStream aa;
      aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      Result = aa.ReadLargeInt();

      return Result;
    }

    protected internal override Currency GetCurrency()
    {
      Currency Result;

      TEDBMemoryStream aa;
      aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      Result = aa.ReadCurrency();

      return Result;
    }

    protected internal override double GetDouble()
    {
      double Result;

      var aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      Result = aa.ReadDouble();

      return Result;
    }

    protected internal override void SetString([In] string Value)
    {
      switch (DataType)
      {
        case DataTypeChar:
          {
            var aa = FRowValues.BufferStream;
            aa.Position = Column.RowOffset + 1;

            if (SubType == 0)
            {
              int bb;
              // The check compares TrimmedStringLength against Column.Length. When no error is
              // raised, the length written is the full StringLength capped at Column.Length, so 12
              // characters into a 10-character column with truncation errors off stores 10.
              bb = edbstring.TrimmedStringLength(Value);
              if ((FRowValues.RaiseTruncationErrors) && (bb > Column.Length))
              {
                TruncationError(Value, true);
              }
              else
              {
                bb = edbmath.Min(Column.Length, edbstring.StringLength(Value));
              }
              aa.WriteString(Value, bb, true, CodePage);
            }
            else
            {
              // Fixed strings are written with Column.Length as their width.
              aa.WriteFixedString(Value, Column.Length, CodePage);
            }
            break;
          }
        case DataTypeBlob:
          {
            LoadBlobStream();
            TEDBStaticRowValueBlobMemoryStream bb;
            bb = FBlobStream;

            int cc;
            cc = bb.Position;
            try
            {
              // Zeroing the size discards the old content, and the stream's SetSize override marks
              // this value modified and not null.
              bb.Size = 0;
              bb.WriteFixedString(Value, edbstring.StringLength(Value), CodePage);
            }
            finally
            {
              bb.Position = cc;
            }

            TEDBMemoryStream aa;
            aa = FRowValues.BufferStream;
            // The blob size slot sits four bytes after the block number, at RowOffset + 5, and is
            // kept equal to the stream's byte size.
            aa.Position = Column.RowOffset + 1 + 4;
            aa.WriteInteger((int)FBlobStream.Size);
            break;
          }
      }  // switch

      Modified = true;
    }

    protected internal override void SetBytes([In] byte[] Value)
    {
      switch (DataType)
      {
        case DataTypeBinary:
          {
            var aa = FRowValues.BufferStream;
            aa.Position = Column.RowOffset + 1;
            if (SubType == 0)
            {
              if ((FRowValues.RaiseTruncationErrors) && (edbcommon.ByteLength(Value) > Column.Length))
              {
                TruncationError(edbstring.BinaryToSQLStr(Value), true);
              }
              // The byte count written is capped at Column.Length whether or not a truncation
              // error was raised.
              aa.WriteBytes(Value, edbmath.Min(Column.Length, edbcommon.ByteLength(Value)), true);
            }
            else
            {
              aa.WriteFixedBytes(Value, Column.Length);
            }
            break;
          }
        case DataTypeChar:
          {
            var aa = FRowValues.BufferStream;

            aa.Position = Column.RowOffset + 1;

            int bb;
            bb = 0;

            if (SubType == 0)
            {
              // The length word counts characters, not bytes. For example, 10 bytes of UTF-16 data
              // store 5, while ANSI data stores the byte count as is.
              bb = edbcommon.ByteLength(Value);
              int cc;
              cc = 0;
              switch (aa.CharacterSet)
              {
                case CharacterSetAnsi:
                  {
                    cc = bb;
                    break;
                  }
                case CharacterSetUtf16:
                  {
                    cc = bb / 2;
                    break;
                  }
              }  // switch

              if ((FRowValues.RaiseTruncationErrors) && (cc > Column.Length))
              {
                TruncationError(edbstring.BinaryToSQLStr(Value), true);
              }

              // The ushort cast keeps only the low 16 bits of the character count.
              aa.WriteWord((ushort)cc);

            }
            else
            {
              // Fixed-width char data writes Column.Length characters' worth of bytes, doubled for
              // UTF-16.
              switch (aa.CharacterSet)
              {
                case CharacterSetAnsi:
                  {
                    bb = Column.Length;
                    break;
                  }
                case CharacterSetUtf16:
                  {
                    bb = Column.Length * 2;
                    break;
                  }
              }
            }

            aa.WriteFixedBytes(Value, bb);
            break;
          }
        case DataTypeBlob:
          {
            LoadBlobStream();
            TEDBStaticRowValueBlobMemoryStream aa;
            aa = FBlobStream;

            int bb;
            bb = aa.Position;
            try
            {
              // Sizing the stream to the array length before writing means no tail from a longer
              // earlier value remains.
              aa.Size = edbcommon.ByteLength(Value);
              aa.Position = 0;
              aa.Write(Value, 0, (int)aa.Size);
            }
            finally
            {
              aa.Position = bb;
            }

            TEDBMemoryStream cc;
            cc = FRowValues.BufferStream;
            // Records the new byte size in the blob size slot after the block number.
            cc.Position = Column.RowOffset + 1 + 4;
            cc.WriteInteger((int)FBlobStream.Size);
            break;
          }
      }  // switch

      Modified = true;
    }

    protected internal override void SetBlob(TEDBMemoryStream Value, [DefaultParameterValue(0)] int Count)
    {
      LoadBlobStream();
      TEDBStaticRowValueBlobMemoryStream aa;
      aa = FBlobStream;
      // Setting Size goes through the stream's override. That marks this value modified and not
      // null even when Value is null and the stream is only resized to Count.
      aa.Size = Count;
      if (Value != null)
      {
        aa.LoadFromStream(Value, Count);
      }
    }

    protected internal override void SetBoolean(bool Value)
    {
      var aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      // Writing the value leaves the flag byte alone, so a column that is null stays null until
      // SetNull(false).
      aa.WriteBoolean(Value);
      Modified = true;
    }

    protected internal override void SetSmallInt(short Value)
    {
      var aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      aa.WriteSmallInt(Value);
      Modified = true;
    }

    protected internal override void SetInteger(int Value)
    {
      var aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      aa.WriteInteger(Value);
      Modified = true;
    }

    protected internal override void SetLargeInt([In] long Value)
    {
      var aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      aa.WriteLargeInt(Value);
      Modified = true;
    }

    protected internal override void SetCurrency([In] Currency Value)
    {
      var aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      aa.WriteCurrency(Value);
      Modified = true;
    }

    protected internal override void SetDouble([In] double Value)
    {
      var aa = FRowValues.BufferStream;
      aa.Position = Column.RowOffset + 1;
      aa.WriteDouble(Value);
      Modified = true;
    }

    protected internal override int GetBlobBlockNumber()
    {
      int Result;

      // Only blob columns keep a block number, the integer right after the flag; other types
      // report 0.
      if (DataType == DataTypeBlob)
      {
        var aa = FRowValues.BufferStream;
        aa.Position = Column.RowOffset + 1;
        Result = aa.ReadInteger();
      }
      else
      {
        Result = 0;
      }

      return Result;
    }

    protected internal override void SetBlobBlockNumber(int NewBlockNumber)
    {
      // Calls on non-blob columns change nothing.
      if (DataType == DataTypeBlob)
      {
        var aa = FRowValues.BufferStream;
        aa.Position = Column.RowOffset + 1;
        aa.WriteInteger(NewBlockNumber);
      }
    }

    protected internal override int GetBlobSize()
    {
      int Result;

      if (DataType == DataTypeBlob)
      {
        var aa = FRowValues.BufferStream;
        // The blob size integer follows the four-byte block number.
        aa.Position = Column.RowOffset + 1 + 4;
        Result = aa.ReadInteger();
      }
      else
      {
        Result = 0;
      }

      return Result;
    }

    protected internal override void SetBlobSize(int NewBlobSize)
    {
      if (DataType == DataTypeBlob)
      {
        var aa = FRowValues.BufferStream;
        aa.Position = Column.RowOffset + 1 + 4;
        aa.WriteInteger(NewBlobSize);
      }
    }

    public TEDBStaticRowValue(TEDBRowValues Owner, TEDBColumn ColumnToUse)
    : base(Owner, ColumnToUse)
    {
      // Only these three types get a memory stream. The stream takes its character set from the
      // row values.
      switch (DataType)
      {
        case DataTypeChar:
        case DataTypeBinary:
        case DataTypeBlob:
          {
            FBlobStream = new TEDBStaticRowValueBlobMemoryStream(this);
            break;
          }
      }  // switch
    }

    public override void Dispose()
    {
      if (!Disposed_)
      {
        object aa;
        switch (DataType)
        {
          case DataTypeChar:
          case DataTypeBinary:
          case DataTypeBlob:
            {
              aa = FBlobStream;
              // FreeAndNil goes through a local object reference, and the stream is released
              // before base.Dispose runs.
              edbcommon.FreeAndNil(ref aa);
              FBlobStream = aa as TEDBStaticRowValueBlobMemoryStream;
              break;
            }
        }  // switch
        base.Dispose();

        Disposed_ = true;
      }
    }

    [Browsable(false)]
    public bool BlobStreamLoaded
    {
      get
      {
        var Result = FBlobStreamLoaded;
        return Result;
      }
      set
      {
        FBlobStreamLoaded = value;
      }
    }

    public override void Assign(TEDBValue FromValue)
    {
      base.Assign(FromValue);
      // Flags the value modified after every base copy, even when the copied value matches the old
      // one.
      Modified = true;
    }

    public override void LoadBlobStream()
    {
      if (!FBlobStreamLoaded)
      {
        switch (DataType)
        {
          case DataTypeChar:
          case DataTypeBinary:
            {
              TEDBMemoryStream aa;
              aa = FRowValues.BufferStream;
              aa.Position = Column.RowOffset;
              bool bb;
              // bb is true when the stored value is null.
              bb = !aa.ReadBoolean();
              int cc;
              if (SubType == 0)
              {
                cc = aa.ReadWord();
              }
              else
              {
                cc = Column.Length;
              }

              TEDBStaticRowValueBlobMemoryStream dd;
              dd = FBlobStream;
              // Loading stops the stream's SetSize and Write overrides from marking the value
              // modified or non-null while it is filled from storage.
              dd.Loading = true;

              try
              {
                if (!bb)
                {
                  if ((DataType == DataTypeChar) && (dd.CharacterSet == CharacterSetUtf16))
                  {
                    // UTF-16 char data takes two bytes per character, so a 5-character value sizes
                    // the stream to 10 bytes.
                    dd.Size = cc << 1;
                  }
                  else
                  {
                    dd.Size = cc;
                  }
                  dd.Position = 0;
                  // Copies from the buffer's current position: just past the length word for
                  // SubType 0, or just past the flag otherwise.
                  dd.CopyFromStream(FRowValues.BufferStream, 0);
                }
                else
                {
                  // A null value loads as an empty stream.
                  dd.Size = 0;
                }
              }
              finally
              {
                // Cleared in finally, so a failed load does not leave the stream ignoring later
                // edits.
                dd.Loading = false;
              }
              break;
            }
          case DataTypeBlob:
            {
              var aa = FRowValues.BufferStream;
              aa.Position = Column.RowOffset;
              bool bb;
              bb = !aa.ReadBoolean();
              int cc;
              // cc is the blob's block number; the size integer after it is read next.
              cc = aa.ReadInteger();

              TEDBStaticRowValueBlobMemoryStream dd;
              dd = FBlobStream;
              dd.Loading = true;
              try
              {
                // A null value, or a block number of 0 or less, means there is no stored blob, so
                // the stream is emptied.
                if ((!bb) && (cc > 0))
                {
                  dd.Size = FRowValues.BufferStream.ReadInteger();
                  if (dd.Size > 0)
                  {
                    // Reads block cc into the stream, passing whether the column's BlobCompression
                    // is above zero.
                    FRowValues.ReadBlobStream(cc, FBlobStream, (Column.BlobCompression > 0));
                  }
                }
                else
                {
                  dd.Size = 0;
                }
              }
              finally
              {
                dd.Loading = false;
              }
              break;
            }
        }  // switch

        // Marked loaded even for null values, so later calls skip the read until UnloadBlobStream
        // resets the flag.
        FBlobStreamLoaded = true;
        FBlobStream.Position = 0;
      }
    }

    public override void SaveBlobStream(int RowVersion)
    {
      // Nothing is saved unless the stream was loaded and the value changed. Only blob columns are
      // written out here; char and binary data are not.
      if ((FBlobStreamLoaded) && (FModified))
      {
        switch (DataType)
        {
          case DataTypeBlob:
            {
              var aa = FRowValues.BufferStream;
              aa.Position = Column.RowOffset + 1;
              int bb;
              bb = aa.ReadInteger();

              int cc;
              cc = 0;

              // The current block number goes in by reference. WriteBlobStream updates it and cc,
              // and both are then stored in the block-number and size slots.
              FRowValues.WriteBlobStream(RowVersion, ref bb, FBlobStream, Column.BlobCompression, ref cc);

              var dd = FRowValues.BufferStream;
              dd.Position = Column.RowOffset + 1;
              dd.WriteInteger(bb);
              dd.WriteInteger(cc);

              break;
            }
        }
      }
    }

    public override void UnloadBlobStream()
    {
      switch (DataType)
      {
        case DataTypeChar:
        case DataTypeBinary:
        case DataTypeBlob:
          {
            // Only unmodified, loaded data on a column with ID above zero is dropped.
            // InternalSetSize empties the stream without marking the value modified.
            if ((FBlobStreamLoaded) && (!FModified) && (Column.ID > 0))
            {
              FBlobStreamLoaded = false;
              FBlobStream.InternalSetSize(0);
            }
            break;
          }
      }  // switch
    }

    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    new public class MetaClass : TEDBRowValue.ed
    {
      new public static MetaClass Instance;
      static MetaClass()
      {
        Instance = new MetaClass();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStaticRowValue).TypeHandle);
      }
      public MetaClass()
      {
        FInstanceTypeHandle = typeof(TEDBStaticRowValue).TypeHandle;
        FClassParent = TEDBRowValue.ed.aat;
      }

      /// <summary>
      /// Factory used through the metaclass; it builds a value for the given owner and column.
      /// </summary>
      public override object xg(TEDBRowValues Owner, TEDBColumn ColumnToUse)
      {
        object Result = new TEDBStaticRowValue(Owner, ColumnToUse);

        return Result;
      }
    }  // MetaClass

    static TEDBStaticRowValue()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbrow).TypeHandle);
    }
  }  // TEDBStaticRowValue


  /// <summary>
  /// Memory stream holding a static row value's bytes. Changing it outside a load marks the owner
  /// modified and not null, so edits made through GetBlob are picked up by SaveBlobStream.
  /// </summary>
  public class TEDBStaticRowValueBlobMemoryStream : TEDBMemoryStream
  {
    /// <summary>
    /// The owning value, whose Modified and Null this stream updates.
    /// </summary>
    internal TEDBStaticRowValue FRowValue;
    /// <summary>
    /// While true, size changes and writes leave the owner's flags alone.
    /// </summary>
    internal bool FLoading;

    protected internal override void SetSize([In] long Value)
    {
      base.SetSize(Value);

      // Resizing during a load must not count as an edit, or loading alone would make every value
      // look modified.
      if (!FLoading)
      {
        var RowValue = FRowValue;
        RowValue.Modified = true;
        RowValue.Null = false;
      }
    }

    /// <summary>
    /// Resizes without touching the owner; UnloadBlobStream uses it to empty the stream.
    /// </summary>
    protected internal void InternalSetSize(int Value)
    {
      base.SetSize(Value);
    }

    public TEDBStaticRowValueBlobMemoryStream(TEDBStaticRowValue Owner)
    : base(Owner.RowValues.CharacterSet)
    {
      FRowValue = Owner;
    }

    [Browsable(false)]
    public bool Loading
    {
      get
      {
        bool Result;
        Result = FLoading;
        return Result;
      }
      set
      {
        FLoading = value;
      }
    }

    public override int Write([In] byte[] Buffer, int Offset, int Count)
    {
      int Result;

      Result = base.Write(Buffer, Offset, Count);

      // A call with a null buffer leaves the owner's flags untouched.
      if ((!FLoading) && (Buffer != null))
      {
        var RowValue = FRowValue;
        RowValue.Modified = true;
        RowValue.Null = false;
      }
      return Result;
    }

    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    new public class MetaClass : TEDBMemoryStream.cy
    {
      new public static MetaClass Instance;
      static MetaClass()
      {
        Instance = new MetaClass();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStaticRowValueBlobMemoryStream).TypeHandle);
      }
      public MetaClass()
      {
        FInstanceTypeHandle = typeof(TEDBStaticRowValueBlobMemoryStream).TypeHandle;
        FClassParent = TEDBMemoryStream.cy.zp;
      }

      /// <summary>
      /// Creates a stream bound to the given owner value.
      /// </summary>
      public virtual object xg(TEDBStaticRowValue Owner)
      {
        object Result = new TEDBStaticRowValueBlobMemoryStream(Owner);

        return Result;
      }
    }  // MetaClass

    static TEDBStaticRowValueBlobMemoryStream()
    {
      // Makes sure the edbrow unit is initialized before this stream type is used.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbrow).TypeHandle);
    }
  }  // TEDBStaticRowValueBlobMemoryStream
}  // Evberel.TelriTia.Data.Engine
