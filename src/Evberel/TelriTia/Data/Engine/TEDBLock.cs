/*
 * Holds one lock record as plain data: database name, object name, object type, lock type and a
 * number, each a stored field behind a property that reads or writes it unchanged. The properties
 * are hidden from designers by Browsable(false). The instance and static members on TEDBLock
 * forward to TObjectHelper and give Delphi-style object calls. The nested class ra describes
 * TEDBLock for TObjectHelper and can create new instances. The static constructor makes sure the
 * edblocal unit is set up before any TEDBLock is used.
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
  public class TEDBLock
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
    public String ObjectName
    {
      get
      {
        String Result = FObjectName;
        return Result;
      }
      set
      {
        FObjectName = value;
      }
    }

    [Browsable(false)]
    public String ObjectType
    {
      get
      {
        String Result = FObjectType;
        return Result;
      }
      set
      {
        FObjectType = value;
      }
    }

    /// <summary>
    /// LockType is a bare Int32; this class neither checks nor maps its value.
    /// </summary>
    [Browsable(false)]
    public Int32 LockType
    {
      get
      {
        int Result = FLockType;
        return Result;
      }
      set
      {
        FLockType = value;
      }
    }

    [Browsable(false)]
    public Int32 Number
    {
      get
      {
        int Result = FNumber;
        return Result;
      }
      set
      {
        FNumber = value;
      }
    }

    /// <summary>
    /// The backing fields are internal, so code in the same assembly can fill a record directly
    /// without going through the properties.
    /// </summary>
    internal String FDatabaseName;
    internal String FObjectName;
    internal String FObjectType;
    internal Int32 FLockType;
    internal Int32 FNumber;

    /// <summary>
    /// Releasing goes through TObjectHelper rather than a destructor on this class.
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
    /// The static class methods take a ra instance as Self in place of a Delphi class reference and
    /// forward it to TObjectHelper.
    /// </summary>
    [TMethod(4)]
    public static String ClassName(TEDBLock.ra Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [TMethod(4)]
    public static Boolean ClassNameIs(TEDBLock.ra Self, [In]String Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [TMethod(4)]
    [return: TAliasType(typeof(TClass))]
    public static TClass ClassParent(TEDBLock.ra Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [TMethod(4)]
    public static Type ClassInfo(TEDBLock.ra Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [TMethod(4)]
    public static Boolean InheritsFrom(TEDBLock.ra Self, TClass AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [TMethod(4)]
    public static System.Reflection.MemberInfo MethodAddress(TEDBLock.ra Self, [In]String AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [TMethod(4)]
    public static String MethodName(TEDBLock.ra Self, System.Reflection.MemberInfo ACode)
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
    /// The constructor sets FInstanceTypeHandle to TEDBLock, which ties this descriptor to that
    /// type.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    public class ra : TClass
    {
      public static ra ann;

      public ra() : base()
      {
        FInstanceTypeHandle = typeof(TEDBLock).TypeHandle;
      }

      /// <summary>
      /// Builds the single shared instance in ann, then runs TEDBLock's static constructor so the
      /// edblocal unit is initialised as well.
      /// </summary>
      static ra()
      {
        ann = new ra();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBLock).TypeHandle);
      }

      /// <summary>
      /// Creates a new TEDBLock through its parameterless constructor and returns it typed as
      /// Object.
      /// </summary>
      public virtual Object xg()
      {
        Object obj = new TEDBLock();
        return obj;
      }
    }

    /// <summary>
    /// Running the class constructor of Units.edblocal here makes that unit's static setup happen
    /// before this type's first use.
    /// </summary>
    static TEDBLock()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.edblocal).TypeHandle);
    }
  }
}
