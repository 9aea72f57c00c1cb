/*
 * Holds one set of buffer and I/O counters for a table in a database: buffer manager name, maximum
 * and current buffer size, hits, misses, hit ratio, reads, writes and byte totals. Every property
 * simply reads or writes its internal field, and none of them checks or derives a value. The
 * instance and static members forward to TObjectHelper, with a nested rb instance standing in for
 * the class. The static constructor makes the edblocal unit initialise before the first use.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using TClass = Borland.Delphi.g;

namespace Evberel.TelriTia.Data.Engine
{
  [TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
  public class TEDBStatistics
  {
    [Browsable(false)]
    public String DatabaseName
    {
      get
      {
        String Result = FDatabaseName;
        return Result;
      }
      set
      {
        FDatabaseName = value;
      }
    }

    [Browsable(false)]
    public String TableName
    {
      get
      {
        String Result = FTableName;
        return Result;
      }
      set
      {
        FTableName = value;
      }
    }

    [Browsable(false)]
    public String BufferManagerName
    {
      get
      {
        String Result = FBufferManagerName;
        return Result;
      }
      set
      {
        FBufferManagerName = value;
      }
    }

    /// <summary>
    /// The sizes are Int32 while the counters are Int64; neither is checked against the other, so
    /// current can exceed maximum if set that way.
    /// </summary>
    [Browsable(false)]
    public Int32 MaxBufferSize
    {
      get
      {
        int Result = FMaxBufferSize;
        return Result;
      }
      set
      {
        FMaxBufferSize = value;
      }
    }

    [Browsable(false)]
    public Int32 CurrentBufferSize
    {
      get
      {
        int Result = FCurrentBufferSize;
        return Result;
      }
      set
      {
        FCurrentBufferSize = value;
      }
    }

    /// <summary>
    /// Hits and Misses are independent fields; setting one does not change the other or HitRatio.
    /// </summary>
    [Browsable(false)]
    public Int64 Hits
    {
      get
      {
        long Result = FHits;
        return Result;
      }
      set
      {
        FHits = value;
      }
    }

    [Browsable(false)]
    public Int64 Misses
    {
      get
      {
        long Result = FMisses;
        return Result;
      }
      set
      {
        FMisses = value;
      }
    }

    /// <summary>
    /// HitRatio is stored exactly as assigned and is never worked out here from Hits and Misses, so
    /// whoever fills the record must keep the three values consistent.
    /// </summary>
    [Browsable(false)]
    public Currency HitRatio
    {
      get
      {
        Currency Result = FHitRatio;
        return Result;
      }
      set
      {
        FHitRatio = value;
      }
    }

    [Browsable(false)]
    public Int64 Reads
    {
      get
      {
        long Result = FReads;
        return Result;
      }
      set
      {
        FReads = value;
      }
    }

    /// <summary>
    /// BytesRead and Reads, like BytesWritten and Writes, are separate totals; the class does not
    /// relate a byte count to its operation count.
    /// </summary>
    [Browsable(false)]
    public Int64 BytesRead
    {
      get
      {
        long Result = FBytesRead;
        return Result;
      }
      set
      {
        FBytesRead = value;
      }
    }

    [Browsable(false)]
    public Int64 Writes
    {
      get
      {
        long Result = FWrites;
        return Result;
      }
      set
      {
        FWrites = value;
      }
    }

    [Browsable(false)]
    public Int64 BytesWritten
    {
      get
      {
        long Result = FBytesWritten;
        return Result;
      }
      set
      {
        FBytesWritten = value;
      }
    }

    /// <summary>
    /// Internal fields let code in the same assembly fill the record in one go without the property
    /// setters.
    /// </summary>
    internal String FDatabaseName;
    internal String FTableName;
    internal String FBufferManagerName;
    internal Int32 FMaxBufferSize;
    internal Int32 FCurrentBufferSize;
    internal Int64 FHits;
    internal Int64 FMisses;
    internal Currency FHitRatio;
    internal Int64 FReads;
    internal Int64 FBytesRead;
    internal Int64 FWrites;
    internal Int64 FBytesWritten;

    /// <summary>
    /// Freeing is delegated to TObjectHelper; the class itself holds no resources.
    /// </summary>
    public void Free()
    {
      TObjectHelper.Free(this);
    }

    [return: TAliasType(typeof(TClass))]
    public TClass ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    /// <summary>
    /// The static class methods take an rb descriptor as Self and pass it to TObjectHelper
    /// unchanged.
    /// </summary>
    [TMethod(4)]
    public static String ClassName(TEDBStatistics.rb Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [TMethod(4)]
    public static Boolean ClassNameIs(TEDBStatistics.rb Self, [In]String Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [TMethod(4)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TEDBStatistics.rb Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [TMethod(4)]
    public static Type ClassInfo(TEDBStatistics.rb Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [TMethod(4)]
    public static Boolean InheritsFrom(TEDBStatistics.rb Self, TClass AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [TMethod(4)]
    public static System.Reflection.MemberInfo MethodAddress(TEDBStatistics.rb Self, [In]String AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [TMethod(4)]
    public static String MethodName(TEDBStatistics.rb Self, System.Reflection.MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }

    public Object FieldAddress([In]String AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref Object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    /// <summary>
    /// The constructor sets FInstanceTypeHandle to TEDBStatistics so TObjectHelper can resolve the
    /// type from this descriptor.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    public class rb : TClass
    {
      public static rb ano;

      public rb() : base()
      {
        FInstanceTypeHandle = typeof(TEDBStatistics).TypeHandle;
      }

      /// <summary>
      /// Fills ano with the single shared descriptor, then runs TEDBStatistics's static constructor
      /// so edblocal is initialised too.
      /// </summary>
      static rb()
      {
        ano = new rb();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBStatistics).TypeHandle);
      }

      /// <summary>
      /// Returns a new, all-default TEDBStatistics typed as Object; the caller must set every
      /// field.
      /// </summary>
      public virtual Object xg()
      {
        Object obj = new TEDBStatistics();
        return obj;
      }
    }

    /// <summary>
    /// Runs edblocal's class constructor first, matching the unit named in TUnitName on this class.
    /// </summary>
    static TEDBStatistics()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.edblocal).TypeHandle);
    }
  }
}
