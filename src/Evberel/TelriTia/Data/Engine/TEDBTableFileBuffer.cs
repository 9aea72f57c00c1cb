/*
 * Holds one fixed-size block of a table file in memory, along with its block number, the number of
 * the next block in its chain, a use count and status flags. Read copies BufferSize bytes from a
 * file stream into the block's own stream, unless the block is in use, modified or flagged to
 * skip. CheckLoad then parses the header, which Load takes as a single integer for NextNumber.
 * Write reverses this: Save puts NextNumber back at offset 0 and the whole block is copied out.
 * Virtual header, load, save and copy methods let derived types add more fields.
 */
namespace Evberel.TelriTia.Data.Engine;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
public class TEDBTableFileBuffer : IDisposable
{
  /// <summary>
  /// Owner that supplies BufferSize, BufferStreamSize and the character set; it is set once, in the
  /// constructor.
  /// </summary>
  internal     TEDBTableFileManager FTableFileManager;
  internal     TEDBTableFileBufferBucket FTableFileBufferBucket;
  /// <summary>
  /// In-memory copy of the block; its first bytes are the header that Save writes and Load reads.
  /// </summary>
  internal     TEDBMemoryStream FBufferStream;
  /// <summary>
  /// Set when NextNumber changes through its setter and cleared by Save, Load and Initialize; while
  /// it is set, Read will not overwrite the stream.
  /// </summary>
  internal     bool FModified;
  /// <summary>
  /// Counts current users; while it is above zero, Read leaves the in-memory copy untouched.
  /// </summary>
  internal     int FUseCount;
  internal     bool FWriteFlag;
  internal     bool FReadFlag;
  /// <summary>
  /// False means the stream holds bytes that Load has not parsed yet; CheckLoad uses it so parsing
  /// happens once.
  /// </summary>
  internal     bool FLoadFlag;
  internal     int FNumber;
  internal     int FNextNumber;
  /// <summary>
  /// Neighbour links that this class never sets itself; other code assigns them through the
  /// properties.
  /// </summary>
  internal     TEDBTableFileBuffer FNextBuffer;
  internal     TEDBTableFileBuffer FPrevBuffer;
  
  [ComVisible(false)]
  [CLSCompliant(false)]
  public class ni : Borland.Delphi.g
  {
    /// <summary>
    /// Records this class's type handle in the inherited FInstanceTypeHandle field.
    /// </summary>
    public ni() : base()
    {
      FInstanceTypeHandle = typeof(TEDBTableFileBuffer).TypeHandle;
    }
    
    /// <summary>
    /// Builds a new buffer for the given manager and returns it typed as object.
    /// </summary>
    public virtual object xg(TEDBTableFileManager Owner)
    {
      object result;
      result = new TEDBTableFileBuffer(Owner);
      return result;
    }

    public static TEDBTableFileBuffer.ni ajw = new TEDBTableFileBuffer.ni();
    static ni()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTableFileBuffer).TypeHandle);
    }
  }

  static TEDBTableFileBuffer()
  {
    // Runs the edblocal unit's static constructor before this class is first used.
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
  }
  
  internal void SetNumber(int Value)
  {
    FNumber = Value;
  }
  
  /// <summary>
  /// Marks the block modified only on a real change, so assigning 7 over 7 leaves a clean block
  /// clean.
  /// </summary>
  internal void SetNextNumber(int Value)
  {
    if (Value != FNextNumber)
    {
      FNextNumber = Value;
      FModified = true;
    }
  }
  
  /// <summary>
  /// Four bytes, matching the one integer Save writes; derived types that write more can override
  /// this.
  /// </summary>
  protected internal virtual int GetHeaderSize()
  {
    int result;
    result = sizeof(int);
    return result;
  }
  
  protected internal virtual void ReadBufferStream(TEDBMemoryStream Stream)
  {
    FBufferStream.LoadFromStream(Stream, FTableFileManager.BufferSize);
  }
  
  protected internal virtual void WriteBufferStream(TEDBMemoryStream Stream)
  {
    FBufferStream.SaveToStream(Stream, FTableFileManager.BufferSize);
  }
  
  /// <summary>
  /// Sizes the stream up front from the manager and builds it with the session's character set.
  /// </summary>
  public TEDBTableFileBuffer(TEDBTableFileManager Owner) : base()
  {
    FTableFileManager = Owner;
    FBufferStream = new TEDBMemoryStream(FTableFileManager.SessionManager.Settings.CharacterSet);
    FBufferStream.Size = FTableFileManager.BufferStreamSize;
  }
  
  protected internal bool
   Disposed_    ;
  public virtual void Dispose()
  {
    object LocalFBufferStream;
    
    // Guard so a second Dispose does not release the stream again.
    if( !Disposed_ )
    {
    LocalFBufferStream = FBufferStream;
    Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LocalFBufferStream);
    FBufferStream = LocalFBufferStream as TEDBMemoryStream;
   Disposed_ = true; }
  
  }
  
  [Browsable(false)]
  public TEDBTableFileManager TableFileManager
  {
    get
    {
      TEDBTableFileManager result;
      result = FTableFileManager;
      return result;
    }
  }
  
  [Browsable(false)]
  public TEDBTableFileBufferBucket TableFileBufferBucket
  {
    get
    {
      TEDBTableFileBufferBucket result;
      result = FTableFileBufferBucket;
      return result;
    }
    set
    {
      FTableFileBufferBucket = value;
    }
  }
  
  [Browsable(false)]
  public TEDBMemoryStream BufferStream
  {
    get
    {
      TEDBMemoryStream result;
      result = FBufferStream;
      return result;
    }
  }
  
  [Browsable(false)]
  public bool Modified
  {
    get
    {
      bool result;
      result = FModified;
      return result;
    }
    set
    {
      FModified = value;
    }
  }
  
  [Browsable(false)]
  public int UseCount
  {
    get
    {
      int result;
      result = FUseCount;
      return result;
    }
  }
  
  [Browsable(false)]
  public bool WriteFlag
  {
    get
    {
      bool result;
      result = FWriteFlag;
      return result;
    }
    set
    {
      FWriteFlag = value;
    }
  }
  
  [Browsable(false)]
  public bool ReadFlag
  {
    get
    {
      bool result;
      result = FReadFlag;
      return result;
    }
    set
    {
      FReadFlag = value;
    }
  }
  
  [Browsable(false)]
  public bool LoadFlag
  {
    get
    {
      bool result;
      result = FLoadFlag;
      return result;
    }
    set
    {
      FLoadFlag = value;
    }
  }
  
  [Browsable(false)]
  public TEDBTableFileBuffer NextBuffer
  {
    get
    {
      TEDBTableFileBuffer result;
    result = FNextBuffer;
      return result;
    }
    set
    {
      FNextBuffer = value;
    }
  }
  
  [Browsable(false)]
  public TEDBTableFileBuffer PrevBuffer
  {
    get
    {
      TEDBTableFileBuffer result;
    result = FPrevBuffer;
      return result;
    }
    set
    {
      FPrevBuffer = value;
    }
  }
  
  [Browsable(false)]
  public int Number
  {
    get
    {
      int result;
      result = FNumber;
      return result;
    }
    set
    {
      SetNumber(value);
    }
  }
  
  [Browsable(false)]
  public int NextNumber
  {
    get
    {
      int result;
      result = FNextNumber;
      return result;
    }
    set
    {
      SetNextNumber(value);
    }
  }
  
  [Browsable(false)]
  public int HeaderSize
  {
    get
    {
      int result;
      result = GetHeaderSize();
  return result;
  }
}
  
  
  /// <summary>
  /// Copies the numbers, the modified state and the stream contents, but not the use count, flags
  /// or neighbour links.
  /// </summary>
  public virtual void Assign(TEDBTableFileBuffer FromBuffer)
  {
    FModified = FromBuffer.FModified;
    FNumber = FromBuffer.FNumber;
    FNextNumber = FromBuffer.FNextNumber;
    FBufferStream.LoadFromStream(FromBuffer.FBufferStream, 0);
  }
  
  /// <summary>
  /// Compares by number and next number only; stream contents are ignored.
  /// </summary>
  public virtual bool Compare(TEDBTableFileBuffer BufferToCompare)
  {
    bool result;
    result = true;
    if (FNumber != BufferToCompare.FNumber || FNextNumber != BufferToCompare.FNextNumber)
    {
      result = false;
    }
    return result;
  }
  
  public virtual void Read(TEDBMemoryStream Stream)
  {
    // If the block is in use, modified or flagged, the file stream is advanced by BufferSize
    // without reading, so the caller's position still lands on the next block. A set ReadFlag is
    // consumed here, so it skips only one read.
    if (UseCount > 0 || Modified || FReadFlag)
    {
      Stream.Seek(FTableFileManager.BufferSize, TEDBStreamOrigin.orCurrent);
      if (FReadFlag)
      {
        FReadFlag = false;
      }
    }
    else
    {
      // Otherwise the fresh bytes replace the copy, and clearing LoadFlag makes the next CheckLoad
      // parse the new header.
      ReadBufferStream(Stream);
      FBufferStream.Position = 0;
      FLoadFlag = false;
    }
  }
  
  public virtual void Write(TEDBMemoryStream Stream)
  {
    // Rewinds so that Save writes the header at offset 0 before the whole block is copied to the
    // file stream.
    FBufferStream.Position = 0;
    Save(FBufferStream);
    WriteBufferStream(Stream);
    FWriteFlag = false;
  }
  
  /// <summary>
  /// Writes NextNumber at the stream's current position; after this the block counts as unmodified.
  /// </summary>
  public virtual void Save(TEDBMemoryStream Stream)
  {
    Stream.WriteInteger(FNextNumber);
    FModified = false;
  }
  
  public virtual void Load(TEDBMemoryStream Stream)
  {
    FNextNumber = Stream.ReadInteger();
    FModified = false;
  }
  
  /// <summary>
  /// Call this before using parsed fields of a freshly read block. It parses at the stream's
  /// current position, which Read leaves at 0, and does so only once per read.
  /// </summary>
  public void CheckLoad()
  {
    if (!FLoadFlag)
    {
      Load(FBufferStream);
      FLoadFlag = true;
    }
  }
  
  /// <summary>
  /// Prepares an empty block; setting LoadFlag keeps CheckLoad from replacing NextNumber 0 with
  /// stale stream bytes.
  /// </summary>
  public virtual void Initialize()
  {
    FNextNumber = 0;
    FReadFlag = false;
    FWriteFlag = false;
    FLoadFlag = true;
    Modified = false;
  }
  
  public void IncUseCount()
  {
    FUseCount++;
  }
  
  /// <summary>
  /// Stops at zero, so an extra call cannot make the count negative.
  /// </summary>
  public void DecUseCount()
  {
    if (FUseCount > 0)
    {
      FUseCount--;
    }
  }

  public void Free()
  {
    Borland.Delphi.TObjectHelper.Free(this);
  }

  [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
  public Borland.Delphi.g ClassType()
  {
    return Borland.Delphi.TObjectHelper.ClassType(this);
  }

  /// <summary>
  /// These class-level methods take ni as the class reference and forward it to TObjectHelper.
  /// </summary>
  [TMethod(4u)]
  public static string ClassName(ni Self)
  {
    return Borland.Delphi.TObjectHelper.ClassName(Self);
  }

  [TMethod(4u)]
  public static bool ClassNameIs(ni Self, [In] string Name)
  {
    return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
  }

  [TMethod(4u)]
  [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
  public static Borland.Delphi.g ClassParent(ni Self)
  {
    return Borland.Delphi.TObjectHelper.ClassParent(Self);
  }

  [TMethod(4u)]
  public static System.Type ClassInfo(ni Self)
  {
    return Borland.Delphi.TObjectHelper.ClassInfo(Self);
  }

  [TMethod(4u)]
  public static bool InheritsFrom(ni Self, Borland.Delphi.g AClass)
  {
    return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
  }

  [TMethod(4u)]
  public static System.Reflection.MemberInfo MethodAddress(ni Self, [In] string AName)
  {
    return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
    
  }

  [TMethod(4u)]
  public static string MethodName(ni Self, System.Reflection.MemberInfo ACode)
  {
    return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
  }

  public object FieldAddress([In] string AName)
  {
    return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
  }

  public void Dispatch(ref object Message)
  {
    Borland.Delphi.TObjectHelper.Dispatch(this, ref Message); 
  }
}
