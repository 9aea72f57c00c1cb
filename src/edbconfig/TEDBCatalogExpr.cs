/*
 * Ties an expression to a catalog so that its names can be resolved against catalog objects.
 * Parsing and validation use the parser and validater held by FCatalog.Config. Each reference is
 * resolved through GetCatalogForToken, which chooses the database that the token names, or the one
 * its source token names, or else the catalog's own database. Exceptions raised while binding are
 * reported through ExpressionError at the token's line and column. DefaultTable, DefaultSchemaName
 * and DefaultTableName are hooks that subclasses override. Catalog must be assigned before parsing
 * or validating, because those steps dereference FCatalog.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbexpr;

namespace edbconfig
{
    [TUnitName("edbconfig")]
    public class TEDBCatalogExpr : TEDBCompiledExpr
    {

        /// <summary>
        /// Class-reference object for TEDBCatalogExpr: its constructor records the instance type
        /// and the parent class object, and the sp overloads create new instances.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class CatalogExprClass : TEDBCompiledExpr.et
        {
            public static CatalogExprClass ObjCls_TEDBCatalogExpr;

            public CatalogExprClass()
            
            {
                FInstanceTypeHandle = typeof(TEDBCatalogExpr).TypeHandle;
                FClassParent = TEDBCompiledExpr.et.xf;
            }
        

            /// <summary>
            /// Creates the single class object, then forces TEDBCatalogExpr's own static
            /// constructor to run so the type is initialised before it is used.
            /// </summary>
            static CatalogExprClass()
            
            {
                ObjCls_TEDBCatalogExpr = new CatalogExprClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogExpr).TypeHandle);
            }


            public override object sp(TEDBConfigObject ParentObject)
            {
                return new TEDBCatalogExpr((TEDBConfigObject)ParentObject);
            }

            public override object sp()
            {
                return new TEDBCatalogExpr();
            }


        }

        /// <summary>
        /// Catalog that resolves names. It is null until the Catalog property is set, and most
        /// methods here dereference it without a check.
        /// </summary>
        internal TEDBCatalog FCatalog;
      /// <summary>
      /// Owning config object, given to the constructor. ExpressionChanged marks it modified only
      /// when there is no catalog.
      /// </summary>
      internal TEDBConfigObject FParent;
      /// <summary>
      /// User passed to ColumnExists, BindReference and TextIndexExists. The expand methods pass
      /// default(TEDBUser) to FindVirtualTable instead.
      /// </summary>
      internal TEDBUser FEffectiveUser;

      /// <summary>
      /// Order of precedence: the token's own DatabaseName when the akv check on it is nonzero,
      /// then the source token's DatabaseName, then FCatalog.Database. The "as" cast yields null
      /// for a non-container, and reading .Catalog on null throws.
      /// </summary>
      internal TEDBCatalog GetCatalogForToken(TEDBExprToken Token)
      {

       TEDBDatabaseContainer vResult;
       if(Borland.Delphi.Units.System.akv(Token.DatabaseName, "") != 0)
       {
           vResult = FCatalog.Config.Databases.FindByName(Token.DatabaseName, true) as TEDBDatabaseContainer;
       } else if((Token.SourceToken != null) && Borland.Delphi.Units.System.akv(Token.SourceToken.DatabaseName, "") != 0)
       {
           vResult = FCatalog.Config.Databases.FindByName(Token.SourceToken.DatabaseName, true) as TEDBDatabaseContainer;
       } else
       {
           vResult = FCatalog.Database;
       }
       TEDBCatalog result = vResult.Catalog;
       return result;}


      protected internal override string GetTypeName()
      {

       var result = "expression";
           return result;}


      protected internal override TEDBExprToken Parse()
      {

          TEDBExprParser vParser = FCatalog.Config.Parser;
          vParser.Initialize(this);
          // Qualifiers are allowed here. TEDBColumnExpr parses with poNoUDFs instead.
          TEDBExprToken vResult = vParser.ParseExpr(TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier);
          return vResult;
      }

      protected internal override void Validate()
      {


          TEDBExprValidater vValidater = FCatalog.Config.Validater;
          vValidater.Initialize(this);
          // No particular result type is demanded: dtUnassigned with subtype 0. TEDBColumnExpr
          // requires its column's type instead.
          vValidater.RequiredDataType = TEDBDataType.dtUnassigned;
          vValidater.RequiredSubType = 0;
          vValidater.Validate();
      }

      protected internal override void Unlock()
      {


          // The validater is shared through the config, so it must be re-initialised for this
          // expression before Unlock.
          TEDBExprValidater vValidater = FCatalog.Config.Validater;
          vValidater.Initialize(this);
          vValidater.Unlock();
      }

      /// <summary>
      /// The catalog's flag takes precedence over the parent's flag. When neither is set, nothing
      /// is marked.
      /// </summary>
      protected internal override void ExpressionChanged()
      {

        base.ExpressionChanged();
        if(FCatalog != null)
        {
          FCatalog.Modified = true;
        } else if(FParent != null)
        {
          FParent.Modified = true;
        }
      }

      /// <summary>
      /// Acts only for tokens whose DatabaseName passes the akv check. It starts a catalog read for
      /// that database unless the container's catalog is this expression's catalog. A null
      /// container catalog also triggers the read.
      /// </summary>
      protected internal override void BeginReadTokenCatalog(TEDBExprToken Token)
      {

        if(Borland.Delphi.Units.System.akv(Token.DatabaseName, "") != 0)
        {
          TEDBDatabaseContainer vContainer = FCatalog.Config.Databases.FindByName(Token.DatabaseName, true) as TEDBDatabaseContainer;
          if((vContainer.Catalog == null) || !object.Equals(vContainer.Catalog, FCatalog))
          {
            FCatalog.Config.DoBeginReadCatalog(vContainer);
          }
        }
      }

      /// <summary>
      /// Matches BeginReadTokenCatalog: object.Equals is false when the container catalog is null,
      /// so every Begin call has a matching End call.
      /// </summary>
      protected internal override void EndReadTokenCatalog(TEDBExprToken Token)
      {

        if(Borland.Delphi.Units.System.akv(Token.DatabaseName, "") != 0)
        {
          TEDBDatabaseContainer vContainer = FCatalog.Config.Databases.FindByName(Token.DatabaseName, true) as TEDBDatabaseContainer;
          if(!object.Equals(vContainer.Catalog, FCatalog))
          {
            FCatalog.Config.DoEndReadCatalog(vContainer);
          }
        }
      }

      protected internal override TEDBExprToken GetFunctionParamToken(string FunctionName, int ParamNumber)
      {

       TEDBExprToken result = FCatalog.GetFunctionParamToken(FunctionName, ParamNumber);
       return result;
      }

      protected internal override TEDBExprToken GetProcedureParamToken(string ProcedureName, int ParamNumber)
      {

       TEDBExprToken result = FCatalog.GetProcedureParamToken(ProcedureName, ParamNumber);
       return result;
      }

      /// <summary>
      /// The catalog is chosen from ParentToken, not from Token, so a column is checked in the
      /// database of its qualifying token.
      /// </summary>
      protected internal override bool ColumnExists(TEDBExprToken ParentToken, TEDBExprToken Token)
      {

       bool result = GetCatalogForToken(ParentToken).ColumnExists(ParentToken, Token, FEffectiveUser);
       return result;
      }

      /// <summary>
      /// The base version returns null. TEDBColumnExpr returns the table three Parent steps up.
      /// </summary>
      protected internal virtual TEDBBaseTable DefaultTable()
      {

       TEDBBaseTable result = default(TEDBBaseTable);
       return result;
      }

      /// <summary>
      /// Any exception from the catalog is turned into ExpressionError at the token's position.
      /// System.ahy holds the exception only while that call runs.
      /// </summary>
      protected internal override void BindReference(TEDBExprToken Token, TEDBTokenType Expected)
      {

        try
        {
          GetCatalogForToken(Token).BindReference(Token, Expected, FEffectiveUser, DefaultTable(), DefaultSchemaName(), DefaultTableName());
        } catch (Exception E1) {
            Borland.Delphi.Units.System.ahy = E1;
            ExpressionError(E1.Message, Token.Line, Token.Col);
            Borland.Delphi.Units.System.ahy = null;
        }
      }

      /// <summary>
      /// Returns false when the lookup throws, after ExpressionError has been called.
      /// </summary>
      protected internal override bool TextIndexExists(TEDBExprToken Token)
      {

       var result = false;

          try
          {
            result = GetCatalogForToken(Token).TextIndexExists(Token, FEffectiveUser, DefaultTable(), DefaultSchemaName(), DefaultTableName());
          } catch (Exception E2) {
              Borland.Delphi.Units.System.ahy = E2;
              ExpressionError(E2.Message, Token.Line, Token.Col);
              Borland.Delphi.Units.System.ahy = null;
          }
        return result;
      }

      /// <summary>
      /// First removes the argument at InsertPos from Token's upper token. Each table's columns are
      /// then inserted at InsertPos, which ExpandSelectColumnsForTable can move forward through
      /// ref. With no TableToken, every argument of QueryToken's fifth argument (index 4) is
      /// expanded in order. For example, two tables A and B give A's columns followed by B's
      /// columns.
      /// </summary>
      protected internal override void ExpandAllSelectColumns(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken Token, ref int InsertPos)
      {

        Token.UpperToken.DeleteArgument(InsertPos);

        if(TableToken != null)
        {

          TEDBCatalog vCatalog = GetCatalogForToken(TableToken);
          TEDBSchema vSchema = vCatalog.GetTokenSchema(TableToken, true);
          TEDBVirtualTable vTable = vCatalog.FindVirtualTable(vSchema, TableToken.Name, default(TEDBUser), true, true);
          vCatalog.ExpandSelectColumnsForTable(vTable, QueryToken, TableToken, Token, ref InsertPos);
        } else
        {

          TEDBExprToken vSource = QueryToken.ArgumentTokens[4];
          for(var i = 0; i < vSource.NumArguments; i++)
          {


            TEDBCatalog vCatalog = GetCatalogForToken(vSource.ArgumentTokens[i]);
            TEDBSchema vSchema = vCatalog.GetTokenSchema(vSource.ArgumentTokens[i], true);
            TEDBVirtualTable vTable = vCatalog.FindVirtualTable(vSchema, vSource.ArgumentTokens[i].Name, default(TEDBUser), true, true);
            vCatalog.ExpandSelectColumnsForTable(vTable, QueryToken, vSource.ArgumentTokens[i], Token, ref InsertPos);
          }
        }
        // Token has already been removed from its upper token and is freed here, so callers must
        // not use it after this call.
        edbexpr.Units.edbexpr.FreeTokens(ref Token);
      }

      /// <summary>
      /// Expands a single table's columns into SetsToken. An unknown table surfaces as whatever the
      /// catalog lookups raise.
      /// </summary>
      protected internal override void ExpandAllInsertColumns(TEDBExprToken TableToken, TEDBExprToken SetsToken)
      {

        TEDBCatalog vCatalog = GetCatalogForToken(TableToken);
        TEDBSchema vSchema = vCatalog.GetTokenSchema(TableToken, true);
        TEDBVirtualTable vTable = vCatalog.FindVirtualTable(vSchema, TableToken.Name, default(TEDBUser), true, true);
        vCatalog.ExpandInsertColumnsForTable(vTable, TableToken, SetsToken);
      }

      /// <summary>
      /// Only the parent is stored here. The catalog and effective user are set separately through
      /// their properties.
      /// </summary>
      public TEDBCatalogExpr(TEDBConfigObject ParentObject)
      {

        FParent = ParentObject;
      }
      [Browsable(false)]
    public TEDBCatalog Catalog { get { TEDBCatalog result = FCatalog; return result;} set { FCatalog = value;} }
      [Browsable(false)]
    public TEDBConfigObject Parent { get { TEDBConfigObject result = FParent; return result;}}
      [Browsable(false)]
    public TEDBUser EffectiveUser { get { TEDBUser result = FEffectiveUser; return result;} set { FEffectiveUser = value;} }
      /// <summary>
      /// Forces the unit's static initialisation before this type is used.
      /// </summary>
      static TEDBCatalogExpr()
      {
          RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
      }

      public TEDBCatalogExpr()
      {

      }


    }
}
