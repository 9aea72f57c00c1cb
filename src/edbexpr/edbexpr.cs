/*
 * Wraps a token list as an expression. The overridable GetOwnsTokens decides whether the
 * expression keeps a private copy of the tokens or only a reference. With ownership, SetTokens
 * copies through CopyTokens and Clear releases through FreeTokens; without it, both only swap the
 * reference. Assign and Dispose go through SetTokens and Clear, while Save, Load and
 * ExpressionError do nothing here and the remaining class members forward to TObjectHelper.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Reflection;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
namespace edbexpr {
[Borland.Delphi.TUnitName("edbexpr")]
public class TEDBExpr : System.IDisposable {
/// <summary>
/// eu stands for TEDBExpr as a class object: sp returns a new TEDBExpr, and its static constructor
/// creates the shared xg instance.
/// </summary>
public class eu : Borland.Delphi.g {
	virtual public object sp()
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBExpr();

		return notSpecifiedConstructorResult;
	}

	public eu()
	{
		FInstanceTypeHandle = typeof(edbexpr.TEDBExpr).TypeHandle;
	}
	public static eu xg;
	static eu()
	{
		xg = new eu();
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbexpr.TEDBExpr).TypeHandle);
	}
}

	internal TEDBExprToken FTokens;
	/// <summary>
	/// Set once Dispose has run, so a second call skips Clear.
	/// </summary>
	protected internal bool Disposed_;
	[Browsable(false)]
	public TEDBExprToken Tokens {
		get { TEDBExprToken result = FTokens; return result;}
		set { SetTokens(value); }
	}

	[Browsable(false)]
	public string TypeName {
		get { string result = GetTypeName(); return result;}
	}

	[Browsable(false)]
	public bool OwnsTokens {
		get { bool result = GetOwnsTokens(); return result;}
	}

	protected internal virtual string GetTypeName()
	{
		string result;
		result = "expression";
		return result;
	}

	/// <summary>
	/// A subclass that returns false holds tokens owned elsewhere; SetTokens and Clear then neither
	/// copy nor free them.
	/// </summary>
	protected internal virtual bool GetOwnsTokens()
	{
		bool result;
		result = true;
		return result;
	}

	protected internal virtual void ExpressionError( [In] string Msg, int Line, int Col)
	{
	}

	/// <summary>
	/// Clears first so any owned tokens are released before the new list is taken. The ownership
	/// test uses this instance's OwnsTokens, not the source's.
	/// </summary>
	protected internal virtual void SetTokens(TEDBExprToken TokensToSet)
	{
		Clear();
		if (OwnsTokens) {
			FTokens = edbexpr.Units.edbexpr.CopyTokens(TokensToSet);
		} else {
			FTokens = TokensToSet;
		}
	}

	public void Clear()
	{
		if (OwnsTokens) {
			edbexpr.Units.edbexpr.FreeTokens(ref FTokens);
		} else {
			FTokens = null;
		}
	}

	/// <summary>
	/// Copying follows this expression's OwnsTokens, so an owning target gets its own copy even
	/// from a non-owning source.
	/// </summary>
	public virtual void Assign(TEDBExpr FromExpr)
	{
		SetTokens(FromExpr.FTokens);
	}

	/// <summary>
	/// The result comes from CompareTokens on both token lists; ExprToCompare must be non-null
	/// because its field is read directly.
	/// </summary>
	public virtual bool Compare(TEDBExpr ExprToCompare)
	{
		bool result;
		result = edbexpr.Units.edbexpr.CompareTokens(FTokens, ExprToCompare.FTokens);
		return result;
	}

	/// <summary>
	/// Does nothing here; it is virtual so a subclass can override it.
	/// </summary>
	public virtual void Save(edbcommon.TEDBMemoryStream Stream)
	{
	}

	public virtual void Load(edbcommon.TEDBMemoryStream Stream)
	{
	}

	/// <summary>
	/// Releases the tokens through Clear, which honours OwnsTokens, and does so at most once.
	/// </summary>
	public virtual void Dispose()
	{
		if (!Disposed_) {
			Clear();
			Disposed_ = true;
		}
	}

	public void Free()
	{
		TObjectHelper.Free(this);
	}

	[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
	public Borland.Delphi.g ClassType()
	{
		Borland.Delphi.g result;
		result = TObjectHelper.ClassType(this);
		return result;
	}

	/// <summary>
	/// These static forms take the eu class object as Self and pass it straight to TObjectHelper.
	/// </summary>
	[TMethodAttribute(0x04)]
	public static string ClassName(eu Self)
	{
		string result;
		result = TObjectHelper.ClassName(Self);
		return result;
	}

	[TMethodAttribute(0x04)]
	public static bool ClassNameIs(eu Self, [In] string Name)
	{
		bool result;
		result = TObjectHelper.ClassNameIs(Self, Name);
		return result;
	}

	[TMethodAttribute(0x04)]
	[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
	public static Borland.Delphi.g ClassParent(eu Self)
	{
		Borland.Delphi.g result;
		result = TObjectHelper.ClassParent(Self);
		return result;
	}

	[TMethodAttribute(0x04)]
	public static Type ClassInfo(eu Self)
	{
		Type result;
		result = TObjectHelper.ClassInfo(Self);
		return result;
	}

	[TMethodAttribute(0x04)]
	public static bool InheritsFrom(eu Self, Borland.Delphi.g AClass)
	{
		bool result;
		result = TObjectHelper.InheritsFrom(Self, AClass);
		return result;
	}

	[TMethodAttribute(0x04)]
	public static MemberInfo MethodAddress(eu Self, [In] string AName)
	{
		MemberInfo result;
		result = TObjectHelper.MethodAddress(Self, AName);
		return result;
	}

	[TMethodAttribute(0x04)]
	public static string MethodName(eu Self, MemberInfo ACode)
	{
		string result;
		result = TObjectHelper.MethodName(Self, ACode);
		return result;
	}

	public object FieldAddress( [In] string AName)
	{
		object result;
		result = TObjectHelper.FieldAddress(this, AName);
		return result;
	}

	public void Dispatch(ref object Message)
	{
		TObjectHelper.Dispatch(this, ref Message);
	}

	/// <summary>
	/// Forces the edbexpr unit's static constructor to run before this type is used.
	/// </summary>
	static TEDBExpr()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbexpr.Units.edbexpr).TypeHandle);
	}
}
}
