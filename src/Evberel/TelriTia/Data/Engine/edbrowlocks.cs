/*
 * Tracks row locks in a sparse bitmap keyed by row number. Each set bit carries a TEDBRowLock
 * object that holds the lock's owner and a keep-transaction flag. TEDBRowLocks.Add creates a lock
 * only when the row has none. Find and FindNext look up or walk the set rows, and Delete, Remove
 * and RemoveAll clear them; Count is the number of set bits. TEDBRowLock only stores data, and
 * both classes expose class helpers that pass straight to TObjectHelper, plus a nested MetaClass
 * factory.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
  /// <summary>
  /// Holds one row's lock data. The row number is not stored here; it exists only as the bitmap key
  /// in TEDBRowLocks.
  /// </summary>
  public class TEDBRowLock : IDisposable
  {
    /// <summary>
    /// The object that took the lock. It is typed as object, so any caller identity can serve, and
    /// Dispose clears it.
    /// </summary>
    internal object FOwner;
    /// <summary>
    /// Set by TEDBRowLocks.Add from its KeepTrans argument; this class only stores it.
    /// </summary>
    internal bool FKeepTransaction;

    protected internal bool Disposed_;

    public virtual void Dispose()
    {
      // Disposed_ makes repeated Dispose calls harmless, since the owner is dropped only on the
      // first call.
      if (!Disposed_)
      {
        FOwner = null;

        Disposed_ = true;
      }
    }

    [Browsable(false)]
    public object Owner
    {
      get
      {
        var Result = FOwner;
        return Result;
      }
      set
      {
        FOwner = value;
      }
    }

    [Browsable(false)]
    public bool KeepTransaction
    {
      get
      {
        var Result = FKeepTransaction;
        return Result;
      }
      set
      {
        FKeepTransaction = value;
      }
    }

    public void Free()
    {
      // Free and the class helpers below all delegate to TObjectHelper, passing this instance or
      // the MetaClass.
      TObjectHelper.Free(this);
    }

    [return: TAliasType(typeof(g))]
    public g ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    [TMethodAttribute(4)]
    public static string ClassName(MetaClass Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [TMethodAttribute(4)]
    public static bool ClassNameIs(MetaClass Self, [In] string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [TMethodAttribute(4)]
    [return: TAliasType(typeof(g))]
    public static g ClassParent(MetaClass Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [TMethodAttribute(4)]
    public static Type ClassInfo(MetaClass Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [TMethodAttribute(4)]
    public static bool InheritsFrom(MetaClass Self, g AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [TMethodAttribute(4)]
    public static System.Reflection.MemberInfo MethodAddress(MetaClass Self, [In] string AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [TMethodAttribute(4)]
    public static string MethodName(MetaClass Self, System.Reflection.MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }


    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MetaClass : g
    {
      new public static MetaClass Instance;
      static MetaClass()
      {
        Instance = new MetaClass();
        // Runs TEDBRowLock's static constructor, and with it the edbrow unit initialization, once
        // the singleton exists.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRowLock).TypeHandle);
      }
      public MetaClass()
      {
        FInstanceTypeHandle = typeof(TEDBRowLock).TypeHandle;
      }

      public virtual object CreateInstance()
      {
        // Creates a lock with no owner and KeepTransaction false; Add fills both in afterwards.
        object Result = new TEDBRowLock();

        return Result;
      }
    }  // MetaClass

    static TEDBRowLock()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbrow).TypeHandle);
    }

    public TEDBRowLock()
    {
    }
  }  // TEDBRowLock

  public class TEDBRowLocks : IDisposable
  {
    /// <summary>
    /// Bitmap whose set bits are locked row numbers. Each set bit also carries its TEDBRowLock
    /// object.
    /// </summary>
    internal TEDBSparseBitmap FLocks;

    protected internal bool Disposed_;

    internal int GetCount()
    {
      int Result;

      // Count equals the number of set bits, so each locked row counts once whoever owns it.
      Result = FLocks.TotalBitsSet();

      return Result;
    }

    public TEDBRowLocks()
    {
      FLocks = new TEDBSparseBitmap(true, true, 0);
      // BitCount is raised to int.MaxValue, the widest range an int allows, so row numbers are not
      // limited to a small preset size.
      FLocks.BitCount = int.MaxValue;
    }

    public virtual void Dispose()
    {
      if (!Disposed_)
      {
        object aa;
        aa = FLocks;
        // FreeAndNil takes an object by reference, so the bitmap passes through the local aa and
        // the result is cast back into FLocks.
        edbcommon.FreeAndNil(ref aa);
        FLocks = aa as TEDBSparseBitmap;

        Disposed_ = true;
      }
    }

    [Browsable(false)]
    public int Count
    {
      get
      {
        var Result = GetCount();
        return Result;
      }
    }

    public void Add(object LockOwner, int RowNumber, bool KeepTrans)
    {
      // A row that is already locked is left untouched. A second Add for the same row keeps the
      // first lock's owner and flag and creates no new object. For example, Add(a, 7, true)
      // followed by Add(b, 7, false) leaves owner a with KeepTransaction true.
      if (!FLocks.BitSet(RowNumber))
      {
        object eb;

        var aa = new TEDBRowLock();
        aa.Owner = LockOwner;
        aa.KeepTransaction = KeepTrans;
        eb = aa;

        // The lock is attached to the bit as its object. Add passes true as the last flag, while
        // AddRowLock passes false.
        FLocks.SetBit(RowNumber, eb, true);
      }
    }

    public void AddRowLock(int RowNumber, TEDBRowLock RowLockToAdd)
    {
      // Stores a lock built by the caller without first testing whether the row already has one.
      FLocks.SetBit(RowNumber, RowLockToAdd, false);
    }

    public bool Find(int RowNumber)
    {
      bool Result;

      // Only tests the bit; the attached lock object is not fetched.
      Result = FLocks.BitSet(RowNumber);

      return Result;
    }

    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MetaClass : g
    {
      new public static MetaClass Instance;
      static MetaClass()
      {
        Instance = new MetaClass();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRowLocks).TypeHandle);
      }
      public MetaClass()
      {
        FInstanceTypeHandle = typeof(TEDBRowLocks).TypeHandle;
      }

      public virtual object CreateInstance()
      {
        object Result = new TEDBRowLocks();

        return Result;
      }
    }  // MetaClass

    public bool Find(int RowNumber, ref TEDBRowLock RowLock)
    {
      bool Result;

      object bb = default;
      Result = FLocks.BitSet(RowNumber, ref bb);
      if (Result)
      {
        // The as cast yields null if the attached object is not a TEDBRowLock.
        RowLock = bb as TEDBRowLock;
      }
      else
      {
        // On a miss, RowLock is reset to null rather than keeping whatever the caller passed in.
        RowLock = null;
      }

      return Result;
    }

    public bool FindNext(ref int RowNumber)
    {
      bool Result;

      // NextBitSet updates RowNumber by reference, so callers feed the returned row back in to
      // walk the locks until it returns false.
      Result = FLocks.NextBitSet(ref RowNumber);

      return Result;
    }

    public bool FindNext(ref int RowNumber, ref TEDBRowLock RowLock)
    {
      bool Result;

      object bb = default;
      Result = FLocks.NextBitSet(ref RowNumber, ref bb);
      if (Result)
      {
        // On success, RowNumber has already been moved by NextBitSet, and the lock matches that
        // new row.
        RowLock = bb as TEDBRowLock;
      }
      else
      {
        RowLock = null;
      }

      return Result;
    }

    public void Delete(int RowNumber)
    {
      // Clears the bit with the flag false; Remove does the same with true, and that flag is the
      // only difference between them.
      FLocks.ClearBit(RowNumber, false);
    }

    public void Remove(int RowNumber)
    {
      FLocks.ClearBit(RowNumber, true);
    }

    public void RemoveAll()
    {
      // The null check skips the clear when FLocks is unset, as it may be after Dispose.
      if (FLocks != null)
      {
        FLocks.ClearBits();
      }
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }

    [return: TAliasType(typeof(g))]
    public g ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    [TMethodAttribute(4)]
    public static string ClassName(MetaClass Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [TMethodAttribute(4)]
    public static bool ClassNameIs(MetaClass Self, [In] string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [TMethodAttribute(4)]
    [return: TAliasType(typeof(g))]
    public static g ClassParent(MetaClass Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [TMethodAttribute(4)]
    public static Type ClassInfo(MetaClass Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [TMethodAttribute(4)]
    public static bool InheritsFrom(MetaClass Self, g AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [TMethodAttribute(4)]
    public static System.Reflection.MemberInfo MethodAddress(MetaClass Self, [In] string AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [TMethodAttribute(4)]
    public static string MethodName(MetaClass Self, System.Reflection.MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }


    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    static TEDBRowLocks()
    {
      // Makes sure the edbrow unit is initialized before this class is used.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbrow).TypeHandle);
    }
  }  // TEDBRowLocks
}  // Evberel.TelriTia.Data.Engine
