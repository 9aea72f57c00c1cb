/*
 * Frames, compresses, encrypts and moves request and reply messages over a socket wrapper, using
 * one reusable message stream whose first 32 bytes are a header and whose remaining bytes are the
 * body. A sender calls StartWriting, writes body fields, then calls FinishWriting (compress, then
 * encrypt) and Send. A receiver calls Receive, then StartReading (decrypt, then decompress), then
 * reads fields from offset 32. Send and Receive move the stream in chunks of at most 65536 bytes
 * and report through the two progress classes, which forward to the abstract DoSendProgress and
 * DoReceiveProgress hooks. Failures go to DoError, and receive waits that time out go to
 * DoTimeout.
 */
using System;
using Borland.Delphi;
using Borland.Vcl;
using edbcommon;
using edbcompressmgr;
using edbdbmgr;
using edbenginemgr;
using edbenv;
using edbsocket;

namespace edbcommsmgr
{

[Borland.Delphi.TUnitName("edbcommsmgr")]
public abstract class TEDBCommsManager : IDisposable
{
  internal TEDBEnvironment FEnvironment;
  internal TEDBEngineManagerSettings FEngineManagerSettings;
  /// <summary>
  /// Supplied by the caller and not freed by Dispose; FinishWriting sets its level and StartReading
  /// calls it to decompress.
  /// </summary>
  internal TEDBCompressionManager FCompressionManager;
  /// <summary>
  /// Set by Open and cleared by Close; Close only drops the reference and does not free the
  /// wrapper.
  /// </summary>
  internal TEDBSocketWrapper FSocketWrapper;
  internal bool FOpened;
  /// <summary>
  /// While true, FinishWriting and StartReading skip encryption and decryption, whatever FEncrypted
  /// or the message code is.
  /// </summary>
  internal bool FInitializingConnection;
  /// <summary>
  /// Multiplied by 1000 before each WaitForData call, so a value of 30 passes 30000.
  /// </summary>
  internal int FTimeout;
  internal bool FEncrypted;
  /// <summary>
  /// Requested compression level; 0 turns compression off in FinishWriting. When
  /// FAdaptiveCompression is set, StartReading overwrites it with the level the peer asked for.
  /// </summary>
  internal int FCompression;
  internal bool FAdaptiveCompression;
  /// <summary>
  /// One stream serves both outgoing and incoming messages, so a received reply replaces the
  /// request that was just sent.
  /// </summary>
  internal TEDBCommsMemoryStream FStream;
  /// <summary>
  /// Scratch buffer for compress and decompress; it is emptied after each use.
  /// </summary>
  internal TEDBMemoryStream FCompressStream;
  internal TEDBCommsSendProgress FSendProgress;
  internal TEDBCommsReceiveProgress FReceiveProgress;
  protected internal bool Disposed_;

  /// <summary>
  /// Called when a wait for data times out. It may set StayConnected to false to end Receive
  /// without an error, and a false return makes Receive call DoError.
  /// </summary>
  protected internal abstract bool DoTimeout(ref bool StayConnected);

  protected internal abstract void DoSendProgress(int NumBytes, int PercentDone);

  protected internal abstract void DoReceiveProgress(int NumBytes, int PercentDone);

  /// <summary>
  /// Receives each failure message from Send and Receive, including the text of caught exceptions.
  /// </summary>
  protected internal abstract void DoError(string ErrorMsg);

  /// <summary>
  /// Sends one chunk from the current position and updates send progress. For example, with Size
  /// 100000 the first chunk is 65536 bytes and reports round(65.536) = 66 percent, and the second
  /// chunk is the remaining 34464 bytes.
  /// </summary>
  internal void SendStream()
  {
    TEDBCommsMemoryStream WorkStream;
    int ReadCount;
    TEDBCommsProgressInfo ProgressInfo;
    WorkStream = FStream;
    ReadCount = Convert.ToInt32(edbmath.Units.edbmath.Min(WorkStream.Size - WorkStream.Position, 65536L));
    FSocketWrapper.SendStream(FStream, ReadCount);
    ProgressInfo = FSendProgress.ProgressInfo as TEDBCommsProgressInfo;
    ProgressInfo.NumBytes = WorkStream.Position;
    ProgressInfo.PercentDone = Convert.ToInt32(System.Math.Round(WorkStream.Position / (double)((double)WorkStream.Size) * 100));
    FSendProgress.CheckInterval();
  }

  /// <summary>
  /// Starts a fresh incoming message by resetting the stream and reading exactly the 32-byte
  /// header. If the manager is not open, nothing is read, Position stays 0 and the check below
  /// throws.
  /// </summary>
  internal void ReceiveHeader()
  {
    TEDBCommsMemoryStream WorkStream;
    WorkStream = FStream;
    WorkStream.Reset();
    if (FOpened)
      FSocketWrapper.ReceiveStream(FStream, 32);
    if (WorkStream.Position != 32)
      throw new Exception("The stream signature was not received");
    // Decodes the header fields; Receive's body loop then compares Position with Size to know when
    // the message is complete.
    WorkStream.ReadHeader();
  }

  /// <summary>
  /// Reads the next body chunk of at most 65536 bytes, or just what is left, and updates receive
  /// progress the same way SendStream does.
  /// </summary>
  internal void ReceiveStream()
  {
    TEDBCommsMemoryStream WorkStream;
    int ReadCount;
    TEDBCommsProgressInfo ProgressInfo;
    WorkStream = FStream;
    ReadCount = Convert.ToInt32(edbmath.Units.edbmath.Min(WorkStream.Size - WorkStream.Position, 65536L));
    if (FOpened)
      FSocketWrapper.ReceiveStream(FStream, ReadCount);
    ProgressInfo = FReceiveProgress.ProgressInfo as TEDBCommsProgressInfo;
    ProgressInfo.NumBytes = WorkStream.Position;
    ProgressInfo.PercentDone = Convert.ToInt32(System.Math.Round(WorkStream.Position / (double)((double)WorkStream.Size) * 100));
    FReceiveProgress.CheckInterval();
  }

  /// <summary>
  /// Creates and owns the message stream, the scratch compression stream and both progress objects.
  /// Compression starts at 0 and the manager stays closed until Open is called.
  /// </summary>
  public TEDBCommsManager(TEDBEnvironment EnvironmentToUse, TEDBEngineManagerSettings EngineManagerSettingsToUse, TEDBCompressionManager CompressionManagerToUse)
  {
    FEnvironment = EnvironmentToUse;
    FEngineManagerSettings = EngineManagerSettingsToUse;
    FCompressionManager = CompressionManagerToUse;
    FStream = new TEDBCommsMemoryStream(FEngineManagerSettings);
    FStream.Reset();
    FCompressStream = new TEDBMemoryStream();
    FCompression = 0;
    FSendProgress = new TEDBCommsSendProgress(this);
    FReceiveProgress = new TEDBCommsReceiveProgress(this);
  }

  /// <summary>
  /// Frees only the four objects the constructor created; the environment, settings, compression
  /// manager and socket wrapper are left to whoever supplied them. Disposed_ makes repeat calls do
  /// nothing.
  /// </summary>
  public virtual void Dispose()
  {
    if (!(Disposed_))
    {
      {
        // FreeAndNil takes a ref object, so each field goes through a temporary and is assigned
        // back as null.
        object _object = FSendProgress;
        edbcommon.Units.edbcommon.FreeAndNil(ref _object);
        FSendProgress = _object as TEDBCommsSendProgress;
      }
      {
        object _object = FReceiveProgress;
        edbcommon.Units.edbcommon.FreeAndNil(ref _object);
        FReceiveProgress = _object as TEDBCommsReceiveProgress;
      }
      {
        object _object = FCompressStream;
        edbcommon.Units.edbcommon.FreeAndNil(ref _object);
        FCompressStream = _object as TEDBMemoryStream;
      }
      {
        object _object = FStream;
        edbcommon.Units.edbcommon.FreeAndNil(ref _object);
        FStream = _object as TEDBCommsMemoryStream;
      }
      Disposed_ = true;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public TEDBEnvironment Environment
  {
    get
    {
      var result = default(TEDBEnvironment);
      result = FEnvironment;
      return result;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public TEDBEngineManagerSettings EngineManagerSettings
  {
    get
    {
      var result = default(TEDBEngineManagerSettings);
      result = FEngineManagerSettings;
      return result;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public bool Opened
  {
    get
    {
      var result = default(bool);
      result = FOpened;
      return result;
    }

    set
    {
      FOpened = value;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public bool InitializingConnection
  {
    get
    {
      var result = default(bool);
      result = FInitializingConnection;
      return result;
    }

    set
    {
      FInitializingConnection = value;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public int Timeout
  {
    get
    {
      var result = default(int);
      result = FTimeout;
      return result;
    }

    set
    {
      FTimeout = value;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public bool Encrypted
  {
    get
    {
      var result = default(bool);
      result = FEncrypted;
      return result;
    }

    set
    {
      FEncrypted = value;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public int Compression
  {
    get
    {
      var result = default(int);
      result = FCompression;
      return result;
    }

    set
    {
      FCompression = value;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public bool AdaptiveCompression
  {
    get
    {
      var result = default(bool);
      result = FAdaptiveCompression;
      return result;
    }

    set
    {
      FAdaptiveCompression = value;
    }
  }

  [System.ComponentModel.Browsable(false)]
  public TEDBCommsMemoryStream Stream
  {
    get
    {
      var result = default(TEDBCommsMemoryStream);
      result = FStream;
      return result;
    }
  }

  /// <summary>
  /// Attaches the socket wrapper and marks the manager open. If it is already open, the call is
  /// ignored and the earlier wrapper stays in place.
  /// </summary>
  public void Open(TEDBSocketWrapper SocketWrapperToUse)
  {
    if ((!(FOpened)))
    {
      FSocketWrapper = SocketWrapperToUse;
      FOpened = true;
    }
  }

  /// <summary>
  /// Drops the wrapper reference without closing or freeing it; Send and Receive do nothing while
  /// the manager is closed.
  /// </summary>
  public void Close()
  {
    if (FOpened)
    {
      FSocketWrapper = null;
      FOpened = false;
    }
  }

  /// <summary>
  /// Begins an outgoing message: clears the stream, stores the message code for the header, and
  /// moves to offset 32 so body writes leave room for the header that FinishWriting fills in.
  /// </summary>
  public void StartWriting(int NewCode)
  {
    TEDBCommsMemoryStream WorkStream;
    WorkStream = FStream;
    WorkStream.Reset();
    WorkStream.Code = NewCode;
    WorkStream.Position = 32;
  }

  /// <summary>
  /// Completes a message after its body is written. It picks the compression level actually used
  /// from the body size, compresses the body in place if needed, writes the header, then encrypts
  /// the body when required. Call it before Send.
  /// </summary>
  public void FinishWriting()
  {
    int RealCompression;
    TEDBCommsMemoryStream WorkStream;
    // Small bodies get less compression: up to 16 bytes gets none, up to 1024 bytes gets level 1,
    // and larger bodies get the requested level.
    if (FCompression != 0)
    {
      if (FStream.BodySize <= 16)
        RealCompression = 0;
      else
      {
        if (FStream.BodySize <= 1024)
          RealCompression = 1;
        else
          RealCompression = FCompression;
      }
    }
    else
      RealCompression = FCompression;
    // When the level used differs from the one requested, both are stored as tens and units. For
    // example, requested 6 with a 500-byte body uses 1 and stores 61, and a 10-byte body stores
    // 60. A 2000-byte body uses 6, which matches, so 6 alone is stored.
    if (RealCompression != FCompression)
      FStream.Compression = (FCompression * 10) + RealCompression;
    else
      FStream.Compression = RealCompression;
    // With no compression the body is already in place, so only the header needs writing.
    if (RealCompression == 0)
      FStream.WriteHeader();
    else
    {
      WorkStream = FStream;
      FCompressStream.Size = 0;
      WorkStream.Position = 32;
      WorkStream.Position = 32;
      FCompressionManager.CompressionLevel = RealCompression;
      // Compresses the body from offset 32 into the scratch stream. The stream is then cut to the
      // header plus the compressed size, and the compressed bytes are copied back after the
      // header.
      FCompressionManager.Compress(FStream, FCompressStream);
      try
      {
        WorkStream.Size = 32 + FCompressStream.Size;
        WorkStream.Position = 32;
        FCompressStream.Position = 0;
        WorkStream.CopyFromStream(FCompressStream, 0);
        // The header is written after the copy, so it describes the compressed body.
        WorkStream.WriteHeader();
      }
      finally
      {
        // Empties the scratch stream even on failure, so nothing carries over into the next
        // message.
        FCompressStream.Size = 0;
      }
    }
    // Encryption runs after compression and the header are done, and is skipped while the
    // connection is initializing. Message codes 3, 9998 and 9000 are encrypted even when
    // FEncrypted is false.
    if (!(FInitializingConnection))
    {
      if ((FEncrypted || FStream.Code == 3 || FStream.Code == 9998
        || FStream.Code == 9000))
        FStream.EncryptBody();
    }
  }

  /// <summary>
  /// Undoes FinishWriting on a received message in reverse order: decrypt, restore the size,
  /// decompress, then leave the position at offset 32 for reading body fields. Call it after
  /// Receive has filled the stream.
  /// </summary>
  public void StartReading()
  {
    if (!(FInitializingConnection))
    {
      if ((FEncrypted || FStream.Code == 3 || FStream.Code == 9998
        || FStream.Code == 9000))
        FStream.DecryptBody();
    }
    // Trims the stream back to UnalignedSize after decryption, before the compression value is
    // used.
    FStream.Size = FStream.UnalignedSize;
    TEDBCommsMemoryStream WorkStream;
    int RealCompression;
    // Splits the header's compression value: 61 gives a used level of 1 and a requested level of
    // 6, while values from 0 to 9 serve as both.
    if (FStream.Compression > 9)
      RealCompression = FStream.Compression % 10;
    else
      RealCompression = FStream.Compression;
    // With adaptive compression on, this side adopts the peer's requested level for its own later
    // messages; for example, 61 sets FCompression to 6.
    if (FAdaptiveCompression)
    {
      if (FStream.Compression > 9)
      {
        FCompression = FStream.Compression / 10;
      }
      else
      {
        FCompression = FStream.Compression;
      }
    }
    // Mirrors the compress step: the decompressed body replaces the compressed one after the
    // 32-byte header.
    if (RealCompression != 0)
    {
      WorkStream = FStream;
      FCompressStream.Size = 0;
      WorkStream.Position = 32;
      FCompressionManager.Decompress(FStream, FCompressStream);
      try
      {
        WorkStream.Size = 32 + FCompressStream.Size;
        WorkStream.Position = 32;
        FCompressStream.Position = 0;
        WorkStream.CopyFromStream(FCompressStream, 0);
      }
      finally
      {
        FCompressStream.Size = 0;
      }
    }
    // Leaves the stream at the first body byte whether or not decompression ran.
    FStream.Position = 32;
  }

  /// <summary>
  /// Transmits the whole stream, header included, from position 0 in chunks while the manager is
  /// open and the wrapper is connected. Exceptions are caught and their messages passed to DoError.
  /// </summary>
  public void Send()
  {
    TEDBCommsMemoryStream WorkStream;
    if (FOpened)
    {
      try
      {
        FSendProgress.Start();
        try
        {
          WorkStream = FStream;
          WorkStream.Position = 0;
          // The loop ends only when Position reaches Size or the connection drops, so each
          // SendStream call has to advance Position.
          while ((FOpened && FSocketWrapper.Connected && WorkStream.Position < WorkStream.Size))
          {
            SendStream();
          }
          // A short send is reported through DoError; afterwards the reported byte count is set to
          // the full stream size.
          if ((WorkStream.Position != WorkStream.Size))
            DoError("There was an error while sending the stream");
          (FSendProgress.ProgressInfo as TEDBCommsProgressInfo).NumBytes = Convert.ToInt32(FStream.Size);
        }
        finally
        {
          // Progress is finished even when sending throws.
          FSendProgress.Finish();
        }
      }
      catch (Exception E)
      {
        DoError(E.Message);
      }
    }
  }

  /// <summary>
  /// Waits for and reads one complete message into the stream, waiting again after timeouts for as
  /// long as DoTimeout leaves StayConnected true. It returns after a full message, when
  /// StayConnected becomes false, or when the manager closes or the connection drops; errors and
  /// exceptions go to DoError.
  /// </summary>
  public void Receive(ref bool StayConnected)
  {
    TEDBCommsMemoryStream WorkStream;
    if (FOpened)
    {
      try
      {
        // Reset to true on each call; within this method only DoTimeout can clear it.
        StayConnected = true;
        while ((FOpened && StayConnected && FSocketWrapper.Connected))
        {
          // Waits up to Timeout times 1000 for the first bytes of a message.
          if (FSocketWrapper.WaitForData((FTimeout * 1000)))
          {
            FReceiveProgress.Start();
            try
            {
              WorkStream = FStream;
              WorkStream.Position = 0;
              // The header must arrive whole before the body loop, which reads until Position
              // equals Size.
              ReceiveHeader();
              while ((FOpened && FSocketWrapper.Connected && StayConnected && WorkStream.Position < WorkStream.Size))
              {
                if (FSocketWrapper.WaitForData((FTimeout * 1000)))
                {
                  ReceiveStream();
                }
                else
                {
                  // A timeout in the middle of a body also goes through DoTimeout; if DoTimeout
                  // clears StayConnected, both loops end without an error.
                  if ((!(DoTimeout(ref StayConnected))))
                    DoError("Timed out while receiving stream");
                }
              }
              // Only a complete message breaks the outer loop. An incomplete one is reported to
              // DoError and, if DoError returns, waiting starts again.
              if (StayConnected)
              {
                if ((WorkStream.Position != WorkStream.Size))
                  DoError("There was an error while receiving the stream");
                else
                {
                  (FReceiveProgress.ProgressInfo as TEDBCommsProgressInfo).NumBytes = Convert.ToInt32(FStream.Size);
                  break;
                }
              }
            }
            finally
            {
              // Receive progress is finished for every message attempt, including failed ones.
              FReceiveProgress.Finish();
            }
          }
          else
          {
            if ((!(DoTimeout(ref StayConnected))))
              DoError("Timed out while receiving stream");
          }
        }
      }
      catch (Exception E)
      {
        DoError(E.Message);
      }
    }
  }

  public void Free()
  {
    Borland.Delphi.TObjectHelper.Free(this);
  }

  [return: TAliasType(typeof(g))]
  public g ClassType()
  {
    return Borland.Delphi.TObjectHelper.ClassType(this);
  }

  [TMethod(4u)]
  public static string ClassName(global::edbcommsmgr.TEDBCommsManager.MetaTEDBCommsManager Self)
  {
    return Borland.Delphi.TObjectHelper.ClassName(Self);
  }

  [TMethod(4u)]
  public static bool ClassNameIs(global::edbcommsmgr.TEDBCommsManager.MetaTEDBCommsManager Self, string Name)
  {
    return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
  }

  [TMethod(4u)]
  [return: TAliasType(typeof(g))]
  public static g ClassParent(global::edbcommsmgr.TEDBCommsManager.MetaTEDBCommsManager Self)
  {
    return Borland.Delphi.TObjectHelper.ClassParent(Self);
  }

  [TMethod(4u)]
  public static Type ClassInfo(global::edbcommsmgr.TEDBCommsManager.MetaTEDBCommsManager Self)
  {
    return Borland.Delphi.TObjectHelper.ClassInfo(Self);
  }

  [TMethod(4u)]
  public static bool InheritsFrom(global::edbcommsmgr.TEDBCommsManager.MetaTEDBCommsManager Self, g AClass)
  {
    return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
  }

  [TMethod(4u)]
  public static System.Reflection.MemberInfo MethodAddress(global::edbcommsmgr.TEDBCommsManager.MetaTEDBCommsManager Self, string AName)
  {
    return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
  }

  [TMethod(4u)]
  public static string MethodName(global::edbcommsmgr.TEDBCommsManager.MetaTEDBCommsManager Self, System.Reflection.MemberInfo ACode)
  {
    return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
  }

  public object FieldAddress(string AName)
  {
    return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
  }

  public void Dispatch(ref object Message)
  {
    Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
  }

  /// <summary>
  /// Runs the unit class's static initialisation before this class is first used.
  /// </summary>
  static TEDBCommsManager()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr.Units.edbcommsmgr).TypeHandle);
  }

  /// <summary>
  /// Holds one shared Instance, created in the static constructor, which then also runs the outer
  /// class's static constructor.
  /// </summary>
  [CLSCompliant(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class MetaTEDBCommsManager : Borland.Delphi.g
  {
    public static global::edbcommsmgr.TEDBCommsManager.MetaTEDBCommsManager Instance;

    public MetaTEDBCommsManager()
      : base()
    {
      FInstanceTypeHandle = typeof(TEDBCommsManager).TypeHandle;
    }

    static MetaTEDBCommsManager()
    {
      global::edbcommsmgr.TEDBCommsManager.MetaTEDBCommsManager.Instance = new TEDBCommsManager.MetaTEDBCommsManager();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbcommsmgr.TEDBCommsManager).TypeHandle);
    }

    /// <summary>
    /// The outer class is abstract, and this method returns null; the send and receive meta classes
    /// below build real instances.
    /// </summary>
    public virtual object sp(TEDBEnvironment EnvironmentToUse, TEDBEngineManagerSettings EngineManagerSettingsToUse, TEDBCompressionManager CompressionManagerToUse)
    {
      object result;
      result = null;
      return result;
    }
  }


}

[Borland.Delphi.TUnitName("edbcommsmgr")]
public class TEDBCommsSendProgress : TEDBCommsProgress
{
  /// <summary>
  /// Forwards the current byte count and percentage to the owning manager's DoSendProgress, and
  /// always returns true.
  /// </summary>
  protected internal override bool DoProgress()
  {
    bool result;
    TEDBCommsProgressInfo WorkInfo;
    result = true;
    WorkInfo = ProgressInfo as TEDBCommsProgressInfo;
    FCommsManager.DoSendProgress(WorkInfo.NumBytes, WorkInfo.PercentDone);
    return result;
  }

  static TEDBCommsSendProgress()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr.Units.edbcommsmgr).TypeHandle);
  }

  public TEDBCommsSendProgress(TEDBCommsManager CommsManagerToUse)
    : base(CommsManagerToUse)
  {
  }

  public TEDBCommsSendProgress()
    : base()
  {
  }

  [CLSCompliant(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class MetaTEDBCommsSendProgress : TEDBCommsProgress.la
  {
    public static global::edbcommsmgr.TEDBCommsSendProgress.MetaTEDBCommsSendProgress Instance;

    public MetaTEDBCommsSendProgress()
      : base()
    {
      FInstanceTypeHandle = typeof(TEDBCommsSendProgress).TypeHandle;
      FClassParent = TEDBCommsProgress.la.adk;
    }

    static MetaTEDBCommsSendProgress()
    {
      global::edbcommsmgr.TEDBCommsSendProgress.MetaTEDBCommsSendProgress.Instance = new TEDBCommsSendProgress.MetaTEDBCommsSendProgress();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbcommsmgr.TEDBCommsSendProgress).TypeHandle);
    }

    /// <summary>
    /// Builds a send progress object tied to the given manager.
    /// </summary>
    public override object sp(TEDBCommsManager CommsManagerToUse)
    {
      object result;
      result = new global::edbcommsmgr.TEDBCommsSendProgress(CommsManagerToUse);
      return result;
    }

    public virtual object sp()
    {
      object result;
      result = new global::edbcommsmgr.TEDBCommsSendProgress();
      return result;
    }
  }


}

[Borland.Delphi.TUnitName("edbcommsmgr")]
public class TEDBCommsReceiveProgress : TEDBCommsProgress
{
  /// <summary>
  /// Forwards the current byte count and percentage to the owning manager's DoReceiveProgress, and
  /// always returns true.
  /// </summary>
  protected internal override bool DoProgress()
  {
    bool result;
    TEDBCommsProgressInfo WorkInfo;
    result = true;
    WorkInfo = ProgressInfo as TEDBCommsProgressInfo;
    FCommsManager.DoReceiveProgress(WorkInfo.NumBytes, WorkInfo.PercentDone);
    return result;
  }

  static TEDBCommsReceiveProgress()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr.Units.edbcommsmgr).TypeHandle);
  }

  public TEDBCommsReceiveProgress(TEDBCommsManager CommsManagerToUse)
    : base(CommsManagerToUse)
  {
  }

  public TEDBCommsReceiveProgress()
    : base()
  {
  }

  [CLSCompliant(false)]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class MetaTEDBCommsReceiveProgress : TEDBCommsProgress.la
  {
    public static global::edbcommsmgr.TEDBCommsReceiveProgress.MetaTEDBCommsReceiveProgress Instance;

    public MetaTEDBCommsReceiveProgress()
      : base()
    {
      FInstanceTypeHandle = typeof(TEDBCommsReceiveProgress).TypeHandle;
      FClassParent = TEDBCommsProgress.la.adk;
    }

    static MetaTEDBCommsReceiveProgress()
    {
      global::edbcommsmgr.TEDBCommsReceiveProgress.MetaTEDBCommsReceiveProgress.Instance = new TEDBCommsReceiveProgress.MetaTEDBCommsReceiveProgress();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbcommsmgr.TEDBCommsReceiveProgress).TypeHandle);
    }

    /// <summary>
    /// Builds a receive progress object tied to the given manager.
    /// </summary>
    public override object sp(TEDBCommsManager CommsManagerToUse)
    {
      object result;
      result = new global::edbcommsmgr.TEDBCommsReceiveProgress(CommsManagerToUse);
      return result;
    }

    public virtual object sp()
    {
      object result;
      result = new global::edbcommsmgr.TEDBCommsReceiveProgress();
      return result;
    }
  }


}
}
