/*
 * Defines two small classes for row values. The first is an expression node for a computed row
 * value; it takes its type name from the column's compute expression. The second is a contained
 * value whose UseDefinedLength is always true. Each class has a nested MetaClass with a singleton
 * Instance and a factory method. Each static constructor makes sure the edbrow unit's class
 * constructor has run before the type is used.
 */
using System;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
  public class TEDBComputedRowValueExpr : TEDBExpr
  {
    /// <summary>
    /// The row value this expression belongs to. It is set only by the constructor and is
    /// dereferenced without a check in GetTypeName, so it must not be null there.
    /// </summary>
    internal TEDBComputedRowValue FRowValue;

    protected internal override string GetTypeName()
    {
      // Reads through FRowValue.Column.ComputeExpr, so the reported type follows whatever
      // expression the column computes.
      var Result = FRowValue.Column.ComputeExpr.TypeName;

      return Result;
    }

    protected internal override bool GetOwnsTokens()
    {
      // The expression never claims ownership of tokens.
      var Result = false;

      return Result;
    }

    public TEDBComputedRowValueExpr(TEDBComputedRowValue OwnerRowValue)
    {
      FRowValue = OwnerRowValue;
    }

    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    new public class MetaClass : TEDBExpr.fh
    {
      new public static MetaClass Instance;
      static MetaClass()
      {
        Instance = new MetaClass();
        // Runs the outer class's static constructor once the singleton exists.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBComputedRowValueExpr).TypeHandle);
      }
      public MetaClass()
      {
        FInstanceTypeHandle = typeof(TEDBComputedRowValueExpr).TypeHandle;
        // Links this metaclass to its parent metaclass.
        FClassParent = TEDBExpr.fh.abx;
      }

      public virtual object CreateInstance(TEDBComputedRowValue OwnerRowValue)
      {
        object Result = new TEDBComputedRowValueExpr(OwnerRowValue);

        return Result;
      }
    }  // MetaClass

    static TEDBComputedRowValueExpr()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbrow).TypeHandle);
    }
  }  // TEDBComputedRowValueExpr


  public class TEDBContainedRowExprValue : TEDBContainedValue
  {
    protected internal override bool UseDefinedLength()
    {
      bool Result;
      // Always true, whatever character set the value was built with.
      Result = true;
      return Result;
    }

    public TEDBContainedRowExprValue(int CharacterSetToUse)
    : base(CharacterSetToUse)
    {
    }

    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    new public class MetaClass : TEDBContainedValue.ds
    {
      new public static MetaClass Instance;
      static MetaClass()
      {
        Instance = new MetaClass();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedRowExprValue).TypeHandle);
      }
      public MetaClass()
      {
        FInstanceTypeHandle = typeof(TEDBContainedRowExprValue).TypeHandle;
        FClassParent = TEDBContainedValue.ds.aai;
      }

      /// <summary>
      /// Factory used through the metaclass; it passes the character set straight to the
      /// constructor.
      /// </summary>
      public override object xg(int CharacterSetToUse)
      {
        object Result = new TEDBContainedRowExprValue(CharacterSetToUse);

        return Result;
      }
    }  // MetaClass

    static TEDBContainedRowExprValue()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbrow).TypeHandle);
    }
  }  // TEDBContainedRowExprValue
}  // Evberel.TelriTia.Data.Engine
