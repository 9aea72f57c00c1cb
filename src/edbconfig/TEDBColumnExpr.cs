/*
 * Expression belonging to a column, such as its default or computed value. It works in two modes
 * chosen by whether Catalog is null. Without a catalog it uses the parser and validater of the
 * owning TEDBColumns collection, and binds column references directly from that collection. With a
 * catalog it defers to the catalog-based behaviour it inherits. In both modes validation requires
 * the owning column's data type and subtype. The code assumes a fixed Parent chain: Parent is the
 * TEDBColumn and Parent.Parent is the TEDBColumns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbexpr;

namespace edbconfig
{
    [TUnitName("edbconfig")]
    public class TEDBColumnExpr : TEDBCatalogExpr
    {




      [CLSCompliant(false), ComVisible(false)]
      public class ColumnExprClass : TEDBCatalogExpr.CatalogExprClass
      {
          public static ColumnExprClass ObjCls_TEDBColumnExpr;

          public ColumnExprClass()
          
          {
              FInstanceTypeHandle = typeof(TEDBColumnExpr).TypeHandle;
              FClassParent = TEDBCatalogExpr.CatalogExprClass.ObjCls_TEDBCatalogExpr;
          }
      

          static ColumnExprClass()
          
          {
              ObjCls_TEDBColumnExpr = new ColumnExprClass();
              RuntimeHelpers.RunClassConstructor(typeof(TEDBColumnExpr).TypeHandle);
          }


          public override object sp(TEDBConfigObject ParentObject)
          {
              return new TEDBColumnExpr((TEDBConfigObject)ParentObject);
          }

          public override object sp()
          {
              return new TEDBColumnExpr();
          }


      }


      protected internal override string GetTypeName()
      {

       var result = "column expression";
           return result;}


      /// <summary>
      /// Without a catalog this returns the literal "Default". With one it returns the name of the
      /// object five Parent steps up, which throws if any link in that chain is null.
      /// </summary>
      protected internal override string DefaultSchemaName()
      {
        var result = "";


        if(Catalog == null)
        {
          result = "Default";
        } else
        {
          result = Parent.Parent.Parent.Parent.Parent.Name;
        }
        return result;
      }

      /// <summary>
      /// Returns the name of the same ancestor that DefaultTable returns, three Parent steps up. It
      /// is empty when there is no catalog.
      /// </summary>
      protected internal override string DefaultTableName()
      {
        var result = "";


        if(Catalog == null)
        {
          result = "";
        } else
        {
          result = Parent.Parent.Parent.Name;
        }
        return result;
      }

      /// <summary>
      /// The "as" cast yields null when that ancestor is not a TEDBBaseTable.
      /// </summary>
      protected internal override TEDBBaseTable DefaultTable()
      {

       var result = Parent.Parent.Parent as TEDBBaseTable;
       return result;}


      /// <summary>
      /// Both branches parse with poNoUDFs and differ only in where the parser comes from. Unlike
      /// the base Parse, they allow no schema or table qualifiers.
      /// </summary>
      protected internal override TEDBExprToken Parse()
      {
          TEDBExprParser vParser;
          TEDBExprToken vResult;

          if(Catalog == null)
          {
              vParser = (Parent.Parent as TEDBColumns).Parser;
              vParser.Initialize(this);
              vResult = vParser.ParseExpr(TEDBParseOptions.poNoUDFs);
          } else
          {
              vParser = Catalog.Config.Parser;
              vParser.Initialize(this);
              vResult = vParser.ParseExpr(TEDBParseOptions.poNoUDFs);
          }
        return vResult;
    }

      /// <summary>
      /// Without a catalog, only ttCOLUMNREF tokens are bound; other token types are left
      /// unchanged. The position is OriginPosition when it is non-zero, otherwise Position. An
      /// unknown name, or a null from the cast, raises an exception that is reported through
      /// ExpressionError.
      /// </summary>
      protected internal override void BindReference(TEDBExprToken Token, TEDBTokenType Expected)
      {

        if(Catalog == null)
        {

          TEDBColumn vColumn;
          try
          {
            if(Token.TokenType == TEDBTokenType.ttCOLUMNREF)
            {
              vColumn = (Parent.Parent as TEDBColumns).FindByName(Token.Name, true) as TEDBColumn;
              Token.ID = vColumn.ID;
              if(vColumn.OriginPosition != 0)
              {
                Token.Position = vColumn.OriginPosition;
              } else
              {
                Token.Position = vColumn.Position;
              }
              Token.DataType = vColumn.DataType;
              Token.SubType = vColumn.SubType;
              Token.Length = vColumn.Length;
              Token.Scale = vColumn.Scale;
              Token.Collation = vColumn.Collation;
            }
          } catch (Exception E1) {
              Borland.Delphi.Units.System.ahy = E1;
              ExpressionError(E1.Message, Token.Line, Token.Col);
              Borland.Delphi.Units.System.ahy = null;
          }
        } else
        {

          base.BindReference(Token, Expected);

        }
      }

      /// <summary>
      /// The result must match the owning column's type. Parent must therefore be a TEDBColumn, or
      /// the cast gives null and accessing DataType throws.
      /// </summary>
      protected internal override void Validate()
      {

        if(Catalog == null)
        {
          TEDBExprValidater vValidater = (Parent.Parent as TEDBColumns).Validater;

          vValidater.Initialize(this);
          vValidater.RequiredDataType = (Parent as TEDBColumn).DataType;
          vValidater.RequiredSubType = (Parent as TEDBColumn).SubType;
          vValidater.Validate();
        } else
        {
          TEDBExprValidater vValidater = Catalog.Config.Validater;

          vValidater.Initialize(this);
          vValidater.RequiredDataType = (Parent as TEDBColumn).DataType;
          vValidater.RequiredSubType = (Parent as TEDBColumn).SubType;
          vValidater.Validate();
        }
      }

      static TEDBColumnExpr()
      {
          RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
      }

      public TEDBColumnExpr(TEDBConfigObject ParentObject) : base(ParentObject)
      {

      }
      public TEDBColumnExpr()
      {

      }


    }
}
