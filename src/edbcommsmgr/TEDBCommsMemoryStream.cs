/*
 * Frames a message in a memory stream whose first 32 bytes are a header and whose remaining bytes
 * are the body. Reset leaves a header-only stream of 32 bytes. On the sending side, WriteHeader
 * pads the size, writes the signature digest at offset 0 and writes four integers after it.
 * EncryptBody and DecryptBody touch only the bytes from offset 32 on. On the receiving side,
 * ReadHeader reads the same fields in the same order, rejects a signature the engine manager
 * settings refuse and rejects an out-of-range size, then resizes the stream to the received
 * aligned size.
 */
using System;
using Borland.Delphi;
using Borland.Vcl;
using edbcommsmgr;
using edbcommsmgr.Units;
using edbenginemgr.Units;
using edbcommon;

namespace edbcommsmgr
{
  [Borland.Delphi.TUnitName("edbcommsmgr")]
  public class TEDBCommsMemoryStream : TEDBMemoryStream
  {
    /// <summary>
    /// Settings supplying the initial signature digest and the encryption password digest, and the
    /// signature check used by ReadHeader.
    /// </summary>
    internal edbenginemgr.TEDBEngineManagerSettings FEngineManagerSettings;
    /// <summary>
    /// Both sizes include the 32 header bytes. FAlignedSize is the size after WriteHeader pads the
    /// stream, FUnalignedSize the size before it, and both travel in the header.
    /// </summary>
    internal int FAlignedSize;
    internal int FUnalignedSize;
    /// <summary>
    /// Digest object owned by this stream. It is written at offset 0 when sending, loaded from
    /// offset 0 when receiving, and freed in Dispose.
    /// </summary>
    internal TEDBDigest FSignature;
    /// <summary>
    /// Compression and code are carried through the header as plain integers; this class does not
    /// interpret them.
    /// </summary>
    internal int FCompression;
    internal int FCode;

    /// <summary>
    /// The body is everything past the 32-byte header, so a Size of 100 gives 68, and a stream
    /// shorter than 32 bytes gives a negative count.
    /// </summary>
    internal int GetBodySize()
    {
      int Result = (int)(Size - 32L);

      return Result;
    }

    /// <summary>
    /// Takes the current Size as the unaligned size, so the body must be complete before this runs.
    /// It resizes to the value BlockOffset returns for that size and a block of 8, then overwrites
    /// the start of the stream with the header.
    /// </summary>
    protected internal virtual void WriteHeader()
    {
      FUnalignedSize = (int)Size;
      FAlignedSize = edbcommon.Units.edbcommon.BlockOffset(FUnalignedSize, 8);
      Size = FAlignedSize;
      // SaveSignature seeks to 0, so the integers that follow land right after the digest, in the
      // order ReadHeader reads them: aligned size, unaligned size, compression, code.
      SaveSignature();
      WriteInteger(FAlignedSize);
      WriteInteger(FUnalignedSize);
      WriteInteger(FCompression);
      WriteInteger(FCode);
    }

    protected internal virtual void ReadHeader()
    {
      LoadSignature();
      // The signature is checked before any size field is read, so a stream carrying another
      // digest fails without its sizes being used.
      if (!FEngineManagerSettings.ValidateSignature(FSignature))
        throw new System.Exception("The stream signature received is invalid");
      FAlignedSize = ReadInteger();
      // A value of 16 is rejected because the 32-byte header would not fit, 32 is accepted as a
      // header with an empty body, and values within 32 of int.MaxValue are rejected.
      if (FAlignedSize < 32 || FAlignedSize > int.MaxValue - 32)
        throw new System.Exception("The stream size received is invalid");
      Size = FAlignedSize;
      FUnalignedSize = ReadInteger();
      FCompression = ReadInteger();
      FCode = ReadInteger();
    }

    public TEDBCommsMemoryStream(edbenginemgr.TEDBEngineManagerSettings EngineManagerSettingsToUse)
    {
      FEngineManagerSettings = EngineManagerSettingsToUse;
      FSignature = new TEDBDigest();
      // A separate TEDBDigest is created and assigned from the settings' digest, so Dispose frees
      // this object and not the one held by the settings.
      FSignature.Assign(FEngineManagerSettings.SignatureDigest);
      InitEncryption(FEngineManagerSettings.EncryptionPasswordDigest);
    }

    /// <summary>
    /// Disposed_ makes a second call do nothing; the signature is released before the base stream
    /// is disposed.
    /// </summary>
    public override void Dispose()
    {
      if (!Disposed_)
      {
        object _obj_FSignature = FSignature;
        edbcommon.Units.edbcommon.FreeAndNil(ref _obj_FSignature);
        FSignature = _obj_FSignature as TEDBDigest;
        base.Dispose();
        Disposed_ = true;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public int AlignedSize
    {
      get
      {
        int Result = FAlignedSize;

        return Result;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public int UnalignedSize
    {
      get
      {
        int Result = FUnalignedSize;

        return Result;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBDigest Signature
    {
      get
      {
        TEDBDigest Result = FSignature;

        return Result;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public int Compression
    {
      get
      {
        int Result = FCompression;

        return Result;
      }

      set
      {
        FCompression = value;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public int Code
    {
      get
      {
        int Result = FCode;

        return Result;
      }

      set
      {
        FCode = value;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public int BodySize
    {
      get
      {
        int Result = GetBodySize();

        return Result;
      }
    }

    public void Reset()
    {
      // ShrinkAllowed is switched on only around the capacity change to 8192 and is left off
      // afterwards.
      ShrinkAllowed = true;
      Capacity = 8192;
      ShrinkAllowed = false;
      // The stream goes back to the header alone, with both sizes at 32 and compression and code
      // cleared.
      Size = 32L;
      FAlignedSize = 32;
      FUnalignedSize = 32;
      FCode = 0;
      FCompression = 0;
    }

    public void LoadSignature()
    {
      Position = 0;
      FSignature.Load(this);
    }

    public void SaveSignature()
    {
      Position = 0;
      FSignature.Save(this);
    }

    /// <summary>
    /// Starting at offset 32 leaves the header unencrypted so it can be read before decryption. The
    /// range is Size minus 32 at the time of the call.
    /// </summary>
    public void EncryptBody()
    {
      Position = 32;
      Encrypt(BodySize);
    }

    /// <summary>
    /// Covers the same range; on a received stream, Size is the aligned size set by ReadHeader if
    /// that ran first.
    /// </summary>
    public void DecryptBody()
    {
      Position = 32;
      Decrypt(BodySize);
    }

    /// <summary>
    /// Copies the bytes from position 0 of the other stream, then copies its signature and header
    /// fields directly rather than parsing them from the bytes.
    /// </summary>
    public void Assign(TEDBCommsMemoryStream StreamToAssign)
    {
      LoadFromStream(StreamToAssign, 0);
      FSignature.Assign(StreamToAssign.FSignature);
      FAlignedSize = StreamToAssign.FAlignedSize;
      FUnalignedSize = StreamToAssign.FUnalignedSize;
      FCompression = StreamToAssign.FCompression;
      FCode = StreamToAssign.FCode;
    }

    /// <summary>
    /// Forces the edbcommsmgr unit's class constructor to run before this type is used.
    /// </summary>
    static TEDBCommsMemoryStream()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr.Units.edbcommsmgr).TypeHandle);
    }

    /// <summary>
    /// Sets no fields, so settings and signature stay unassigned with this form.
    /// </summary>
    public TEDBCommsMemoryStream()
    {
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CLSCompliant(false)]
    new public class ky : TEDBMemoryStream.cg
    {
      public static ky adi;

      public ky() : base()
      {
        FInstanceTypeHandle = typeof(TEDBCommsMemoryStream).TypeHandle;
        FClassParent = TEDBMemoryStream.cg.uu;
      }

      static ky()
      {
        adi = new ky();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsMemoryStream).TypeHandle);
      }

      public override object sp(edbenginemgr.TEDBEngineManagerSettings EngineManagerSettingsToUse)
      {
        object Result = new TEDBCommsMemoryStream(EngineManagerSettingsToUse);

        return Result;
      }

      public override object sp()
      {
        object Result = new TEDBCommsMemoryStream();

        return Result;
      }
    }
  }
}
