/*
 * Defines catalog expression objects that hold the SQL text of triggers, trigger expressions,
 * stored routines and general statements. They connect that text to the parser, validater and
 * builder shared through the catalog configuration. Each class picks its parse options from its
 * owner's kind, action time and routine version. The trigger-bound classes pass column, function
 * and procedure discoveries on to the owning TEDBTrigger. Each of the four outer classes forces
 * the edbconfig unit's class constructor to run from its own static constructor. Each nested class
 * keeps one static instance, records the outer type handle and a parent, and creates outer
 * instances through xg.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{

[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBTriggerExpr : TEDBCatalogExpr
{
	protected internal override string GetTypeName()
	{
		string result = String.Concat(Parent.Name, " ", "check constraint expression");
		return result;
	}
	
	/// <summary>
	/// The default table is the object three levels up the ownership chain from this expression, so
	/// unqualified column names resolve against it.
	/// </summary>
	protected internal override string DefaultTableName(TEDBExprToken Token)
	{
		string result = Parent.Parent.Parent.Name;
		return result;
	}
	
	protected internal override TEDBVirtualTable DefaultTable()
	{
		// The as-cast yields null when that ancestor is not a TEDBVirtualTable, so callers receive
		// null rather than an exception.
		TEDBVirtualTable result = Parent.Parent.Parent as TEDBVirtualTable;
		return result;
	}
	
	/// <summary>
	/// The parent must be a TEDBTrigger; any other parent makes the cast null and the call throws.
	/// </summary>
	protected internal override void CheckForRowColumn(TEDBExprToken Token)
	{
		((Parent as TEDBTrigger)).CheckForRowColumn(Token);
	}
	
	protected internal override void ColumnFound(TEDBExprToken Token)
	{
		((Parent as TEDBTrigger)).ColumnFound(Token);
	}
	
	/// <summary>
	/// The validater is shared through the catalog configuration, so Initialize must bind it to
	/// this expression before the required type is set. The expression must then evaluate to a
	/// boolean with no subtype.
	/// </summary>
	protected internal override void Validate()
	{
		TEDBExprValidater Validater = Catalog.Config.Validater;
		Validater.Initialize(this);
		Validater.RequiredDataType = EDBDataType.dtBoolean;
		Validater.RequiredSubType = TEDBDataSubType.stNone;
		Validater.Validate();
	}
	
	/// <summary>
	/// Running the edbconfig unit's class constructor first ensures that unit's static state exists
	/// before this class is used.
	/// </summary>
	static TEDBTriggerExpr()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
	}

	public TEDBTriggerExpr(TEDBConfigObject ParentObject) : base(ParentObject)
	{
	}
	
	public TEDBTriggerExpr()
	{
	}
	
	[CLSCompliant(false)][ComVisible(false)] public class ge : TEDBCatalogExpr.ff
	{
		/// <summary>
		/// Single shared instance, created when the static constructor of ge runs.
		/// </summary>
		public static TEDBTriggerExpr.ge acu;
		public ge()
		{
			FInstanceTypeHandle = typeof(TEDBTriggerExpr).TypeHandle;
			FClassParent = TEDBCatalogExpr.ff.abv;
		}
		
		/// <summary>
		/// The instance is assigned before the outer class's static constructor is forced, so acu
		/// is already set when that constructor runs.
		/// </summary>
		static ge()
		{
			acu = new TEDBTriggerExpr.ge();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTriggerExpr).TypeHandle);
		}
		
		/// <summary>
		/// Creates a TEDBTriggerExpr owned by ParentObject; the overload below creates one with no
		/// owner.
		/// </summary>
		public override object xg(TEDBConfigObject ParentObject)
		{
			object result = new TEDBTriggerExpr(ParentObject);
			return result;
		}
		
		public override object xg()
		{
			object result = new TEDBTriggerExpr();
			return result;
		}
	}

}

[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBTriggerRoutine : TEDBCatalogRoutine
{
	protected internal override string GetTypeName()
	{
		string result = String.Concat(Parent.Name, " ", "trigger");
		return result;
	}
	
	protected internal override string DefaultTableName(TEDBExprToken Token)
	{
		string result = Parent.Parent.Parent.Name;
		return result;
	}
	
	protected internal override TEDBVirtualTable DefaultTable()
	{
		TEDBVirtualTable result = Parent.Parent.Parent as TEDBVirtualTable;
		return result;
	}
	
	protected internal override void ExpressionCompiled()
	{
		((Parent as TEDBTrigger)).SetupExpressionReferences();
	}
	
	protected internal override void ExpressionDecompiled()
	{
		((Parent as TEDBTrigger)).ClearExpressionReferences();
	}
	
	protected internal override void CheckForRowColumn(TEDBExprToken Token)
	{
		((Parent as TEDBTrigger)).CheckForRowColumn(Token);
	}
	
	protected internal override void ColumnFound(TEDBExprToken Token)
	{
		((Parent as TEDBTrigger)).ColumnFound(Token);
	}
	
	protected internal override void FunctionFound(TEDBExprToken Token)
	{
		((Parent as TEDBTrigger)).FunctionFound(Token);
	}
	
	protected internal override void ProcedureFound(TEDBExprToken Token)
	{
		((Parent as TEDBTrigger)).ProcedureFound(Token);
	}
	
	/// <summary>
	/// The parse options depend on two factors. Routines with a version below 2.04 also get
	/// poConvertDynamic; for example, a version of 2.03 takes the first branch and 2.04 takes the
	/// second. Within each branch, the trigger's action time decides whether exception handling and
	/// retry are allowed.
	/// </summary>
	protected internal override TEDBExprToken Parse()
	{
		TEDBExprToken result;
		TEDBExprParser Parser = Catalog.Config.Parser;
		Parser.Initialize(this);
		// When the parent is not a TEDBTrigger, the is-check fails and the version test is
		// skipped, so the current-version options apply.
		if ((Parent is TEDBTrigger) && ((Parent as TEDBTrigger)).RoutineVersion < 2.04)
		{
			// Only ERROR triggers may use exception handling and retry. Every other action
			// time is parsed without them.
			if (((Parent as TEDBTrigger)).ActionTime == TEDBTriggerActionTime.tatError)
			{
				result = Parser.ParseTriggerRoutine(TEDBParseOptions.poNoParameters | TEDBParseOptions.poAllowExceptionHandling | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poCheckEndRoutine | TEDBParseOptions.poAllowRetry | TEDBParseOptions.poConvertDynamic);
			}
			else
			{
				result = Parser.ParseTriggerRoutine(TEDBParseOptions.poNoParameters | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poCheckEndRoutine | TEDBParseOptions.poConvertDynamic);
			}
		}
		else
		{
			if (((Parent as TEDBTrigger)).ActionTime == TEDBTriggerActionTime.tatError)
			{
				result = Parser.ParseTriggerRoutine(TEDBParseOptions.poNoParameters | TEDBParseOptions.poAllowExceptionHandling | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poCheckEndRoutine | TEDBParseOptions.poAllowRetry);
			}
			else
			{
				result = Parser.ParseTriggerRoutine(TEDBParseOptions.poNoParameters | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poCheckEndRoutine);
			}
		}
		return result;
	}
	
	static TEDBTriggerRoutine()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
	}

	public TEDBTriggerRoutine(TEDBConfigObject ParentObject) : base(ParentObject)
	{
	}
	
	public TEDBTriggerRoutine()
	{
	}
	
	[ComVisible(false)][CLSCompliant(false)] public class gf : TEDBCatalogRoutine.gg
	{
		public static TEDBTriggerRoutine.gf acv;
		public gf()
		{
			FInstanceTypeHandle = typeof(TEDBTriggerRoutine).TypeHandle;
			FClassParent = TEDBCatalogRoutine.gg.acw;
		}
		
		static gf()
		{
			acv = new TEDBTriggerRoutine.gf();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTriggerRoutine).TypeHandle);
		}
		
		public override object xg(TEDBConfigObject ParentObject)
		{
			object result = new TEDBTriggerRoutine(ParentObject);
			return result;
		}
		
		public override object xg()
		{
			object result = new TEDBTriggerRoutine();
			return result;
		}
	}
}

[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBCatalogRoutine : TEDBCatalogStatement
{
	protected internal override string GetTypeName()
	{
		string result = "routine";
		return result;
	}
	
	/// <summary>
	/// Functions and procedures get separate parse calls, and only procedures get
	/// poAllowCursorReturn. As with trigger routines, a RoutineVersion below 2.04 adds
	/// poConvertDynamic.
	/// </summary>
	protected internal override TEDBExprToken Parse()
	{
		TEDBExprToken result;
		TEDBExprParser Parser = FCatalog.Config.Parser;
		Parser.Initialize(this);
		// A parent that is not a TEDBRoutine goes straight to the current-version options.
		if ((Parent is TEDBRoutine) && ((Parent as TEDBRoutine)).RoutineVersion < 2.04)
		{
			if (Parent is TEDBFunction)
			{
				result = Parser.ParseFunctionRoutine(TEDBParseOptions.poCheckEndRoutine | TEDBParseOptions.poConvertDynamic);
			}
			else
			{
				result = Parser.ParseProcedureRoutine(TEDBParseOptions.poAllowCursorReturn | TEDBParseOptions.poCheckEndRoutine | TEDBParseOptions.poConvertDynamic);
			}
		}
		else
		{
			if (Parent is TEDBFunction)
			{
				result = Parser.ParseFunctionRoutine(TEDBParseOptions.poCheckEndRoutine);
			}
			else
			{
				result = Parser.ParseProcedureRoutine(TEDBParseOptions.poAllowCursorReturn | TEDBParseOptions.poCheckEndRoutine);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Rewrites the expression header so that its second SQL token becomes NewName and the rest of
	/// the text is kept. For example, if the second token is "Old" in double quotes, the result is
	/// the first token, a space, NewName in double quotes, a space, then the text after the old
	/// name.
	/// </summary>
	public virtual void Rename([In] string NewName)
	{
		string Instruction = null;
		string OriginalObjectName = null;
		// X starts at 1 because the Delphi string helpers index from 1. Each NextSQLToken call
		// moves X past the token it returns.
		int X = 1;
		Instruction = Evberel.TelriTia.Data.Engine.Units.edbstring.NextSQLToken(Expression, ref X);
		OriginalObjectName = Evberel.TelriTia.Data.Engine.Units.edbstring.NextSQLToken(Expression, ref X);
		// The non-empty test comes first so that indexing the first and last characters cannot run
		// past an empty name. The quoting style is kept only when the name both starts and ends
		// with a double quote.
		if (Borland.Delphi.Units.System.AnsiCompareText(OriginalObjectName, "") != 0 && OriginalObjectName[0] == '\u0022' && OriginalObjectName[Evberel.TelriTia.Data.Engine.Units.edbstring.StringLength(OriginalObjectName) - 1] == '\u0022')
		{
			// Copy starts at X and asks for the full expression length, so it takes everything
			// that remains after the old name.
			Expression = String.Concat(Instruction, " ", "\u0022", NewName, "\u0022", " ", Borland.Delphi.Units.System.Copy(Expression, X, Evberel.TelriTia.Data.Engine.Units.edbstring.StringLength(Expression)));
		}
		else
		{
			Expression = String.Concat(Instruction, " ", NewName, " ", Borland.Delphi.Units.System.Copy(Expression, X, Evberel.TelriTia.Data.Engine.Units.edbstring.StringLength(Expression)));
		}
	}
	
	static TEDBCatalogRoutine()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
	}

	public TEDBCatalogRoutine(TEDBConfigObject ParentObject) : base(ParentObject)
	{
	}
	
	public TEDBCatalogRoutine()
	{
	}
	
	[ComVisible(false)][CLSCompliant(false)] public class gg : TEDBCatalogStatement.gh
	{
		public static TEDBCatalogRoutine.gg acw;
		public gg()
		{
			FInstanceTypeHandle = typeof(TEDBCatalogRoutine).TypeHandle;
			FClassParent = TEDBCatalogStatement.gh.acx;
		}
		
		static gg()
		{
			acw = new TEDBCatalogRoutine.gg();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogRoutine).TypeHandle);
		}
		
		public override object xg(TEDBConfigObject ParentObject)
		{
			object result = new TEDBCatalogRoutine(ParentObject);
			return result;
		}
		
		public override object xg()
		{
			object result = new TEDBCatalogRoutine();
			return result;
		}
	}
}

[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBCatalogStatement : TEDBCatalogExpr
{
	protected internal override string GetTypeName()
	{
		string result = "statement";
		return result;
	}
	
	protected internal override TEDBExprToken Parse()
	{
		TEDBExprToken result;
		TEDBExprParser Parser = FCatalog.Config.Parser;
		Parser.Initialize(this);
		// General statements may contain queries and may qualify names by schema and table, but no
		// routine-specific options are set.
		result = Parser.ParseStatement(TEDBParseOptions.poAllowQueries | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier);
		return result;
	}
	
	/// <summary>
	/// A dynamic ALTER or CREATE statement whose token ID is 12 takes its default table name from
	/// its third argument token. Every other statement uses the inherited rule.
	/// </summary>
	protected internal override string DefaultTableName(TEDBExprToken Token)
	{
		string result = null;
		// Tokens is the root of the parsed statement, whereas Token is the reference being
		// resolved.
		if (Tokens.TokenType == TEDBTokenType.ttDYNSTATEMENT)
		{
			switch ((Tokens.TokenOperator))
			{
				case TEDBTokenOperator.toALTER:
				case TEDBTokenOperator.toCREATE:
					if (Tokens.TokenID == 12)
					{
						result = Tokens.ArgumentTokens[2].Name;
						return result;
					}
					break;
			}
		}
		result = base.DefaultTableName(Token);
		return result;
	}
	
	/// <summary>
	/// Applies only to a dynamic ALTER or CREATE whose token ID is 12, and marks the token as a row
	/// column reference before its source is chosen.
	/// </summary>
	protected internal override void CheckForRowColumn(TEDBExprToken Token)
	{
		if (Tokens.TokenType == TEDBTokenType.ttDYNSTATEMENT)
		{
			switch ((Tokens.TokenOperator))
			{
				case TEDBTokenOperator.toALTER:
				case TEDBTokenOperator.toCREATE:
					if (Tokens.TokenID == 12)
					{
						Token.TokenType = TEDBTokenType.ttROWCOLUMNREF;
						// The ID of the first argument decides which row names are accepted. For
						// ID 1, only NewRow is accepted, linked to the second nested argument. For
						// ID 3, only OldRow is accepted, linked to the first nested argument. For
						// IDs 2, 4 and 5, both are accepted. An unmatched name keeps its existing
						// SourceToken but still has the new token type.
						switch ((Tokens.ArgumentTokens[0].TokenID))
						{
							case 1:
								if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString("NewRow", Token.SourceName))
								{
									Token.SourceToken = Tokens.ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[1];
								}
								break;
							case 2:
							case 4:
							case 5:
								if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString("OldRow", Token.SourceName))
								{
									Token.SourceToken = Tokens.ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[0];
								}
								else
								{
									if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString("NewRow", Token.SourceName))
									{
										Token.SourceToken = Tokens.ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[1];
									}
								}
								break;
							case 3:
								if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString("OldRow", Token.SourceName))
								{
									Token.SourceToken = Tokens.ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[0];
								}
								break;
						}
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Produces single-line SQL text, either for the whole parsed statement when Token is null or
	/// for the given token alone. Plan, costs and parameter values are included on request.
	/// </summary>
	public override string Build([Optional()][DefaultParameterValue(null)] TEDBExprToken Token, [Optional()][DefaultParameterValue(false)] bool Plan, [Optional()][DefaultParameterValue(false)] bool PlanCosts, [Optional()][DefaultParameterValue(false)] bool ShowParameterValues)
	{
		string result = null;
		TEDBExprBuilder Builder = FCatalog.Config.Builder;
		// An indentation level of -1 together with no line breaks makes the builder emit the text
		// as one line.
		Builder.IndentationLevel = -1;
		Builder.IncludeLineBreaks = false;
		Builder.IncludePlan = Plan;
		Builder.IncludePlanCosts = PlanCosts;
		Builder.IncludeParameterValues = ShowParameterValues;
		if (Token == null)
		{
			Builder.BuildStatement(Tokens);
		}
		else
		{
			Builder.BuildStatement(Token);
		}
		// The literal is read before ClearExpr because the builder is shared through the
		// configuration and must be left empty for its next user.
		result = Builder.ExpressionLiteral;
		Builder.ClearExpr();
		return result;
	}
	
	static TEDBCatalogStatement()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
	}

	public TEDBCatalogStatement(TEDBConfigObject ParentObject) : base(ParentObject)
	{
	}
	
	public TEDBCatalogStatement()
	{
	}
	
	[CLSCompliant(false)][ComVisible(false)] public class gh : TEDBCatalogExpr.ff
	{
		public static TEDBCatalogStatement.gh acx;
		public gh()
		{
			// Statements register TEDBCatalogExpr.ff.abv as their parent, as TEDBTriggerExpr does,
			// while TEDBCatalogRoutine registers this class's acx instead.
			FInstanceTypeHandle = typeof(TEDBCatalogStatement).TypeHandle;
			FClassParent = TEDBCatalogExpr.ff.abv;
		}
		
		static gh()
		{
			acx = new TEDBCatalogStatement.gh();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogStatement).TypeHandle);
		}
		
		/// <summary>
		/// Creates a TEDBCatalogStatement owned by ParentObject; the parameterless overload creates
		/// one with no owner.
		/// </summary>
		public override object xg(TEDBConfigObject ParentObject)
		{
			object result = new TEDBCatalogStatement(ParentObject);
			return result;
		}
		
		public override object xg()
		{
			object result = new TEDBCatalogStatement();
			return result;
		}
	}
}

}
