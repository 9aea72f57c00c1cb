/*
 * Base class for running a statement against a local database: the constructor stores a database
 * manager, an evaluator and a token, and derived classes reach them through protected properties.
 * Execute clears the affected-row count and elapsed time, then calls the empty EvaluateParams
 * hook, and returns false unless overridden. An execution plan is built up as text through
 * AddToPlan and cleared by ResetPlan. The nested mn class holds one shared instance of itself and
 * creates managers through sp, and the static members forward to Delphi runtime helpers.
 */
namespace edblocal {
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using edbconfig;
using edbexpr;


[Borland.Delphi.TUnitName("edblocal")]
public class TEDBExecutionManager
{
  [ComVisible(false)]
    [CLSCompliant(false)]
public class mn : Borland.Delphi.g
  {
    /// <summary>
    /// Shared instance, created once by the static constructor below.
    /// </summary>
    public static edblocal.TEDBExecutionManager.mn aex;
    public mn() { FInstanceTypeHandle = typeof(TEDBExecutionManager).TypeHandle; }
    /// <summary>
    /// Creates aex first, then forces the outer class's static constructor to run, which in turn
    /// runs the edblocal unit's class constructor.
    /// </summary>
    static mn()
    {
      aex = new edblocal.TEDBExecutionManager.mn();
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBExecutionManager).TypeHandle);
    }
    /// <summary>
    /// Passes the three arguments unchanged to the public constructor; the result is typed as
    /// object, so callers must cast it to TEDBExecutionManager.
    /// </summary>
    public virtual object sp([In] TEDBLocalDatabaseManager DatabaseManagerToUse, [In]TEDBDatabaseEvaluator EvaluatorToUse, [In]TEDBExprToken TokensToUse)
    {
      return new TEDBExecutionManager(DatabaseManagerToUse, EvaluatorToUse, TokensToUse);
    }
  }
  #region 字段
  internal TEDBLocalDatabaseManager FDatabaseManager;
  internal TEDBDatabaseEvaluator FEvaluator;
  internal TEDBExprToken FTokens;
  internal string FExecutionPlan;
  internal int FAffectedRowCount;
  internal uint FElapsedTime;
  #endregion

  #region 方法
  internal TEDBCatalog GetCatalog()
  {
     TEDBCatalog result  = FDatabaseManager.Catalog; return result;
  }

  /// <summary>
  /// Each new entry goes on its own line, with a line break added before it when the check on the
  /// existing plan against the empty string passes. With Wrap set, the text is wrapped at width 80
  /// using the characters space and comma, with line breaks between wrapped lines.
  /// </summary>
  protected internal void AddToPlan([In] string Value, [DefaultParameterValue(true)]bool Wrap /* = true*/)
  {
    if (Borland.Delphi.Units.System.akv(FExecutionPlan, "") != 0)
      FExecutionPlan = FExecutionPlan + "\r\n";
    if (Wrap)
      FExecutionPlan = FExecutionPlan + edbstring.Units.edbstring.WrapString(Value, "\r\n", " ,", 80, false);
    else
      FExecutionPlan = FExecutionPlan + Value;
  }

  protected internal void ResetPlan()
  {

    FExecutionPlan = "";
  }

  /// <summary>
  /// Empty in the base class; derived classes override it to do their own setup.
  /// </summary>
  protected internal virtual void Prepare()
  {
  }

  protected internal virtual void EvaluateParams()
  {
  }

  public TEDBExecutionManager([In] TEDBLocalDatabaseManager DatabaseManagerToUse, [In] TEDBDatabaseEvaluator EvaluatorToUse, [In] TEDBExprToken TokensToUse)
  {
    FDatabaseManager = DatabaseManagerToUse;
    FEvaluator = EvaluatorToUse;
    FTokens = TokensToUse;
  }

  /// <summary>
  /// Counters are cleared before EvaluateParams so that overrides calling the base version start
  /// from zero.
  /// </summary>
  public virtual bool Execute()
  {
    FAffectedRowCount = 0;
    FElapsedTime = 0;
    EvaluateParams();
    return false;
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
  /// Class-level methods take an mn instance as Self and forward it to TObjectHelper.
  /// </summary>
  [Borland.Delphi.TMethodAttribute(4u)]
  public static string ClassName(TEDBExecutionManager.mn Self)
  {
    return Borland.Delphi.TObjectHelper.ClassName(Self);
  }

  [Borland.Delphi.TMethodAttribute(4u)]
  public static bool ClassNameIs(TEDBExecutionManager.mn Self, [In] string Name)
  {
    return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
  }

  [Borland.Delphi.TMethodAttribute(4u)]
  [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
  public static Borland.Delphi.g ClassParent(TEDBExecutionManager.mn Self)
  {
    return Borland.Delphi.TObjectHelper.ClassParent(Self);
  }

  [Borland.Delphi.TMethodAttribute(4u)]
  public static System.Type ClassInfo(TEDBExecutionManager.mn Self)
  {
    return Borland.Delphi.TObjectHelper.ClassInfo(Self);
  }

  [Borland.Delphi.TMethodAttribute(4u)]
  public static bool InheritsFrom(TEDBExecutionManager.mn Self, Borland.Delphi.g AClass)
  {
    return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
  }

  [Borland.Delphi.TMethodAttribute(4u)]
  public static System.Reflection.MemberInfo MethodAddress(TEDBExecutionManager.mn Self, [In] string AName)
  {
    return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
  }

  [Borland.Delphi.TMethodAttribute(4u)]
  public static string MethodName(TEDBExecutionManager.mn Self, System.Reflection.MemberInfo ACode)
  {
    return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
  }

  public System.Object FieldAddress([In] string AName)
  {
    return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
  }

  public void Dispatch(ref object Message)
  {
    Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
  }

  /// <summary>
  /// Runs the edblocal unit's class constructor before this type is first used.
  /// </summary>
  static TEDBExecutionManager()
  {System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
  }
  #endregion

  #region 属性
  [Browsable(false)]
  public TEDBLocalDatabaseManager DatabaseManager
  {
    get {
  TEDBLocalDatabaseManager result  = FDatabaseManager; return result;
  }
  }
  [Browsable(false)]
  public TEDBCatalog Catalog
  {
    get {
  // Read through GetCatalog on every access, so it follows the database manager's current catalog;
  // a null manager throws NullReferenceException.
  TEDBCatalog result  = GetCatalog(); return result;
  }
  }
  protected internal TEDBDatabaseEvaluator Evaluator
  {
    get {
  TEDBDatabaseEvaluator result  = FEvaluator; return result;
  }
  }
  protected internal TEDBExprToken Tokens
  {
    get {
  TEDBExprToken result  = FTokens; return result;
  }
  }
  /// <summary>
  /// The setter replaces the whole text and skips the separators and wrapping that AddToPlan adds.
  /// </summary>
  protected internal string ExecutionPlan
  {
    get {
  string result  = FExecutionPlan; return result;
  }
    set { FExecutionPlan = value; }
  }
  protected internal int AffectedRowCount
  {
    get {
  int result  = FAffectedRowCount; return result;
  }
    set { FAffectedRowCount = value; }
  }
  protected internal uint ElapsedTime
  {
    get {
  uint result  = FElapsedTime; return result;
  }
    set { FElapsedTime = value; }
  }
  #endregion
}
}
