/*
 * Column expression for generated columns. It parses, binds and validates exactly as
 * TEDBColumnExpr does. It also passes each token reported through ColumnFound or FunctionFound to
 * the owning TEDBColumn's methods of the same names, so the column receives the references found
 * in its expression. Parent must be a TEDBColumn for those calls to succeed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbexpr;

namespace edbconfig
{
    [TUnitName("edbconfig")]
    public class TEDBGeneratedColumnExpr : TEDBColumnExpr
    {




      /// <summary>
      /// Class-reference object whose parent class is ColumnExprClass's single instance. Its sp
      /// overloads create TEDBGeneratedColumnExpr instances.
      /// </summary>
      [CLSCompliant(false), ComVisible(false)]
      public class GeneratedColumnExprClass : TEDBColumnExpr.ColumnExprClass
      {
          public static GeneratedColumnExprClass ObjCls_TEDBGeneratedColumnExpr;

          public GeneratedColumnExprClass()
          
          {
              FInstanceTypeHandle = typeof(TEDBGeneratedColumnExpr).TypeHandle;
              FClassParent = TEDBColumnExpr.ColumnExprClass.ObjCls_TEDBColumnExpr;
          }
      

          static GeneratedColumnExprClass()
          
          {
              ObjCls_TEDBGeneratedColumnExpr = new GeneratedColumnExprClass();
              RuntimeHelpers.RunClassConstructor(typeof(TEDBGeneratedColumnExpr).TypeHandle);
          }


          public override object sp(TEDBConfigObject ParentObject)
          {
              return new TEDBGeneratedColumnExpr((TEDBConfigObject)ParentObject);
          }

          public override object sp()
          {
              return new TEDBGeneratedColumnExpr();
          }


      }


      protected internal override string GetTypeName()
      {

       var result = "generated column expression";
           return result;}



      /// <summary>
      /// The base method is not called. The token goes only to the owning column, and a Parent that
      /// is not a TEDBColumn makes the cast null and the call throw.
      /// </summary>
      protected internal override void ColumnFound(TEDBExprToken Token)
      {

        (Parent as TEDBColumn).ColumnFound(Token);
      }

      /// <summary>
      /// Function tokens are forwarded the same way: only to the owning column, with no base call.
      /// </summary>
      protected internal override void FunctionFound(TEDBExprToken Token)
      {

        (Parent as TEDBColumn).FunctionFound(Token);
      }

      static TEDBGeneratedColumnExpr()
      {
          RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
      }

      public TEDBGeneratedColumnExpr(TEDBConfigObject ParentObject) : base(ParentObject)
      {

      }
      public TEDBGeneratedColumnExpr()
      {

      }


    }
}
