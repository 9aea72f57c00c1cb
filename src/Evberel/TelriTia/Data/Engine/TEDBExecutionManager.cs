/*
 * Holds the state for one run of a parsed expression: the evaluator, a private evaluator context
 * bound to the evaluator's current database manager, the tokens, an execution plan text buffer, an
 * affected row count and an elapsed time. The nested `of` class creates instances through its
 * virtual xg method. Execute clears the row count and time, then calls EvaluateParams. In this
 * class Prepare, HasParams and EvaluateParams do nothing and Execute returns false, so subclasses
 * supply the work. AddToPlan and ResetPlan build the plan text, which is read back through
 * ExecutionPlan, and Dispose releases the buffer and context once.
 */
namespace Evberel.TelriTia.Data.Engine
{
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using Evberel.TelriTia.Data;
using Borland.Delphi;

using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
public class TEDBExecutionManager : IDisposable
{
  /// <summary>
  /// Class whose FInstanceTypeHandle is set to the outer TEDBExecutionManager type, and whose xg
  /// method constructs instances of it.
  /// </summary>
  [ComVisible(false)]
  [CLSCompliant(false)]
  public class of : Borland.Delphi.TDelphiClass
  {
    #region AKT Stuff
    public static TEDBExecutionManager.of akt;
    public of()
    {
      FInstanceTypeHandle = typeof(TEDBExecutionManager).TypeHandle;
    }
    static of()
    {
      // Creating the shared akt instance and then running the outer class's static constructor
      // also runs edblocal's class constructor before the `of` class is used.
      akt = new TEDBExecutionManager.of();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBExecutionManager).TypeHandle);
    }

    #endregion

    public virtual object xg(TEDBLocalExprEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
    {
      // Returns the new manager typed as object, so the constructor's requirements apply here too;
      // EvaluatorToUse must not be null.
      object result = new TEDBExecutionManager(EvaluatorToUse, TokensToUse);
      return result;
    }

  }

  #region AKT Stuff
  /// <summary>
  /// Runs edblocal's static initialization before any member of this class is used.
  /// </summary>
  static TEDBExecutionManager()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
  }

  #endregion

  internal TEDBLocalExprEvaluator FEvaluator;
  internal TEDBEvaluatorContext FContext;
  internal TEDBExprToken FTokens;
  internal StringBuilder FExecutionPlanBuilder;
  internal int FAffectedRowCount;
  internal uint FElapsedTime;
  protected internal bool Disposed_;

  internal TEDBCatalog GetCatalog()
  {
    TEDBCatalog result = FContext.DatabaseManager.Catalog;
    return result;
  }

  internal string GetExecutionPlan()
  {
    string result = FExecutionPlanBuilder.ToString();
    return result;
  }

  internal void SetExecutionPlan([In] string Value)
  {
    // Replaces the plan rather than appending to it. Setting Length to 0 empties the text while
    // keeping the buffer.
    StringBuilder B = FExecutionPlanBuilder;
    B.Length = 0;
    B.Append(Value);
  }

  protected internal TEDBLocalExprEvaluator Evaluator
  {
    get
    {
      TEDBLocalExprEvaluator result = FEvaluator;
      return result;
    }
  }

  protected internal TEDBEvaluatorContext Context
  {
    get
    {
      TEDBEvaluatorContext result = FContext;
      return result;
    }
  }

  protected internal TEDBExprToken Tokens
  {
    get
    {
      TEDBExprToken result = FTokens;
      return result;
    }
  }

  protected internal string ExecutionPlan
  {
    get
    {
      string result = GetExecutionPlan();
      return result;
    }
    [param: In]
    set { SetExecutionPlan(value); }
  }

  protected internal int AffectedRowCount
  {
    get
    {
      int result = FAffectedRowCount;
      return result;
    }
    set { FAffectedRowCount = value; }
  }

  protected internal uint ElapsedTime
  {
    get
    {
      uint result = FElapsedTime;
      return result;
    }
    set { FElapsedTime = value; }
  }

  protected internal virtual void AddToPlan([In] string Value, bool Wrap = true)
  {
    StringBuilder B = FExecutionPlanBuilder;
    if (B.Capacity == 0)
      B.Capacity = 2048;
    // CRLF is added only before the second and later entries, so no break comes before the first
    // entry or after the last one.
    if (B.Length > 0)
    {
      B.Append('\r');
      B.Append('\n');
    }
    // Wrapped text is passed to edbstring.WrapString with CRLF, " ," and 80 as arguments. Pass
    // Wrap as false for text that must keep its own layout.
    if (Wrap)
      B.Append(edbstring.WrapString(Value, "\r\n", " ,", 80, false));
    else
      B.Append(Value);
  }

  protected internal virtual void ResetPlan()
  {
    // Execute does not call this, so plan text builds up across runs unless a caller or subclass
    // resets it.
    FExecutionPlanBuilder.Length = 0;
  }

  /// <summary>
  /// Extension point for subclasses; the base version does nothing.
  /// </summary>
  protected internal virtual void Prepare()
  {
  }

  protected internal virtual bool HasParams()
  {
    // The base class reports no parameters; subclasses that have parameters override this.
    bool result = false;
    return result;
  }

  protected internal virtual void EvaluateParams()
  {
  }

  public TEDBExecutionManager(TEDBLocalExprEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
  {
    FEvaluator = EvaluatorToUse;
    // Each manager gets its own context, set to the evaluator's current database manager. Catalog
    // is read through this context, and EvaluatorToUse.Context is read here, so EvaluatorToUse
    // must not be null.
    FContext = new TEDBEvaluatorContext();
    FContext.SetDatabaseManager(FEvaluator.Context.CurrentDatabaseManager);
    FTokens = TokensToUse;
    FExecutionPlanBuilder = new StringBuilder();
  }

  public virtual void Dispose()
  {
    // Disposed_ keeps a second Dispose call from freeing the buffer and context again. Each field
    // takes back whatever reference FreeAndNil leaves in o.
    if (!Disposed_)
    {
      object o;
      o = FExecutionPlanBuilder;
      edbcommon.FreeAndNil(ref o);
      FExecutionPlanBuilder = o as StringBuilder;
      o = FContext;
      edbcommon.FreeAndNil(ref o);
      FContext = o as TEDBEvaluatorContext;
      Disposed_ = true;
    }
  }

  [Browsable(false)]
  public TEDBCatalog Catalog
  {
    get
    {
      TEDBCatalog result = GetCatalog();
      return result;
    }
  }

  public virtual bool Execute()
  {
    // Clears the per-run counters before parameters are evaluated. The base version returns false,
    // and subclasses override it to do the real work and choose the result.
    FAffectedRowCount = 0;
    FElapsedTime = 0;
    EvaluateParams();
    bool result = false;
    return result;
  }

  public void Free()
  {
    TObjectHelper.Free(this);
  }

  [return: TAliasType(typeof(Borland.Delphi.TDelphiClass))]
  public Borland.Delphi.TDelphiClass ClassType()
  {
    return TObjectHelper.ClassType(this);
  }

  /// <summary>
  /// These static members take the `of` instance as Self and forward it to TObjectHelper.
  /// </summary>
  [TMethod(TMethodKind.mkSSMethod)]
  public static string ClassName(of Self)
  {
    return TObjectHelper.ClassName(Self);
  }

  [TMethod(TMethodKind.mkSSMethod)]
  public static bool ClassNameIs(of Self, [In] string Name)
  {
    return TObjectHelper.ClassNameIs(Self, Name);
  }

  [TMethod(TMethodKind.mkSSMethod)]
  [return: TAliasType(typeof(Borland.Delphi.TDelphiClass))]
  public static Borland.Delphi.TDelphiClass ClassParent(of Self)
  {
    return TObjectHelper.ClassParent(Self);
  }

  [TMethod(TMethodKind.mkSSMethod)]
  public static Type ClassInfo(of Self)
  {
    return TObjectHelper.ClassInfo(Self);
  }

  [TMethod(TMethodKind.mkSSMethod)]
  public static bool InheritsFrom(of Self, Borland.Delphi.TDelphiClass AClass)
  {
    return TObjectHelper.InheritsFrom(Self, AClass);
  }

  [TMethod(TMethodKind.mkSSMethod)]
  public static MemberInfo MethodAddress(of Self, [In] string AName)
  {
    return TObjectHelper.MethodAddress(Self, AName);
  }

  [TMethod(TMethodKind.mkSSMethod)]
  public static string MethodName(of Self, MemberInfo ACode)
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

}
}
