/*
 * Holds a catalog expression whose text is parsed as one SQL statement, with queries and schema-
 * and table-qualified names allowed. After parsing, the token tree in Tokens drives the defaults.
 * A query takes its default schema and table from the first item of its fifth argument. A CREATE
 * or ALTER dynamic statement with TokenID 14 takes its table from its third argument. For that
 * same statement kind, CheckForRowColumn retypes column tokens as row-column references and links
 * NewRow and OldRow to parts of the event token. All other cases defer to the base class.
 */
namespace edbconfig {
using System;
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBCatalogStatement : TEDBCatalogExpr {
	protected internal override string GetTypeName() {
		string result = "statement";
		return result;
	}
	protected internal override global::edbexpr.TEDBExprToken Parse() {
		global::edbexpr.TEDBExprParser parser = FCatalog.Config.Parser;
		// Initialize binds the shared parser to this object before ParseStatement runs.
		parser.Initialize(this);
		global::edbexpr.TEDBExprToken result = parser.ParseStatement(global::edbexpr.TEDBParseOptions.poAllowQueries | global::edbexpr.TEDBParseOptions.poAllowSchemaQualifier | global::edbexpr.TEDBParseOptions.poAllowTableQualifier);
		return result;
	}
	/// <summary>
	/// Depends on Tokens already holding the parse result. For a query, the token at
	/// ArgumentTokens[4] must have at least one argument, or the indexing fails.
	/// </summary>
	protected internal override string DefaultSchemaName() {
		string result;
		if (Tokens.TokenType == global::edbexpr.TEDBTokenType.ttQUERY) {
			result = Tokens.ArgumentTokens[4].ArgumentTokens[0].SourceName;
		} else {
			result = base.DefaultSchemaName();
		}
		return result;
	}
	/// <summary>
	/// For a query this reads Name from the same token whose SourceName DefaultSchemaName returns.
	/// For a CREATE or ALTER dynamic statement with TokenID 14, it reads Name from
	/// ArgumentTokens[2].
	/// </summary>
	protected internal override string DefaultTableName() {
		string result;
		if (Tokens.TokenType == global::edbexpr.TEDBTokenType.ttQUERY) {
			result = Tokens.ArgumentTokens[4].ArgumentTokens[0].Name;
		} else if (Tokens.TokenType == global::edbexpr.TEDBTokenType.ttDYNSTATEMENT
			&& (Tokens.TokenOperator == global::edbexpr.TEDBTokenOperator.toALTER || Tokens.TokenOperator == global::edbexpr.TEDBTokenOperator.toCREATE)
			&& Tokens.TokenID == 14) {
			result = Tokens.ArgumentTokens[2].Name;
		} else {
			result = base.DefaultTableName();
		}
		return result;
	}
	/// <summary>
	/// Does nothing unless the statement is a CREATE or ALTER dynamic statement with TokenID 14. In
	/// that case every token passed in becomes ttROWCOLUMNREF, even when its source name is neither
	/// NewRow nor OldRow. The operator of ArgumentTokens[0] then decides which row names get a
	/// SourceToken.
	/// </summary>
	protected internal override void CheckForRowColumn(global::edbexpr.TEDBExprToken Token) {
		if (Tokens.TokenType == global::edbexpr.TEDBTokenType.ttDYNSTATEMENT) switch (Tokens.TokenOperator) {
			case global::edbexpr.TEDBTokenOperator.toALTER:
			case global::edbexpr.TEDBTokenOperator.toCREATE:
				if (Tokens.TokenID == 14) {
					Token.TokenType = global::edbexpr.TEDBTokenType.ttROWCOLUMNREF;
					switch (Tokens.ArgumentTokens[0].TokenOperator) {
						case global::edbexpr.TEDBTokenOperator.toBEFOREINSERT:
						case global::edbexpr.TEDBTokenOperator.toAFTERINSERT:
							// Insert events map only NewRow, to index 1 under the event's second
							// argument. OldRow keeps whatever SourceToken it had.
							if (edbstring.Units.edbstring.SameString("NewRow", Token.SourceName)) {
								Token.SourceToken = Tokens.ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[1];
							}
							break;
						case global::edbexpr.TEDBTokenOperator.toBEFOREUPDATE:
						case global::edbexpr.TEDBTokenOperator.toAFTERUPDATE:
							// Update events map both names: OldRow to index 0 and NewRow to index
							// 1.
							if (edbstring.Units.edbstring.SameString("OldRow", Token.SourceName)) {
								Token.SourceToken = Tokens.ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[0];
							} else if (edbstring.Units.edbstring.SameString("NewRow", Token.SourceName)) {
								Token.SourceToken = Tokens.ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[1];
							}
							break;
						case global::edbexpr.TEDBTokenOperator.toBEFOREDELETE:
						case global::edbexpr.TEDBTokenOperator.toAFTERDELETE:
							// Delete events map only OldRow, to index 0.
							if (edbstring.Units.edbstring.SameString("OldRow", Token.SourceName)) {
								Token.SourceToken = Tokens.ArgumentTokens[0].ArgumentTokens[1].ArgumentTokens[0];
							}
							break;
					}
				}
				break;
		}
	}
	static TEDBCatalogStatement() {
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbconfig.Units.edbconfig).TypeHandle);
	}
	public TEDBCatalogStatement(TEDBConfigObject ParentObject) : base(ParentObject) {
	}
	public TEDBCatalogStatement() {
	}
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class fv : global::edbconfig.TEDBCatalogExpr.es {
		public static global::edbconfig.TEDBCatalogStatement.fv yh;
		public fv() {
			FInstanceTypeHandle = typeof(global::edbconfig.TEDBCatalogStatement).TypeHandle;
			FClassParent = global::edbconfig.TEDBCatalogExpr.es.xe;
		}
		static fv() {
			// yh is set before the statement's class constructor is forced, so subclass class
			// objects can use it as FClassParent.
			yh = new global::edbconfig.TEDBCatalogStatement.fv();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogStatement).TypeHandle);
		}
		public override object sp(TEDBConfigObject ParentObject) {
			object result = new global::edbconfig.TEDBCatalogStatement(ParentObject);
			return result;
		}
		public override object sp() {
			object result = new global::edbconfig.TEDBCatalogStatement();
			return result;
		}
	}
}
}
