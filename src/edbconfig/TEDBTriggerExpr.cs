/*
 * Holds a trigger's condition expression, whose Parent is the owning trigger. Its default table is
 * the object three Parent links up. Its row-column and column-found hooks are forwarded to
 * TEDBTrigger, which binds OldRow and NewRow and collects old-row columns. Validate runs the
 * validater shared through the catalog's config, with required data type 4 and subtype 0.
 */
namespace edbconfig
{
    using System;
    using System.Runtime.InteropServices;
    using Borland.Delphi;
    using edbcommon;
    using static edbcommon.Units.edbcommon;
    using static edbconfig.Units.edbconfig;
    using edbexpr;
    using static edbexpr.Units.edbexpr;
    using static edbstring.Units.edbstring;
    
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBTriggerExpr : TEDBCatalogExpr
    {
        protected internal override System.String GetTypeName() {
            String result = "check constraint expression";
            return result;
        }
        
        /// <summary>
        /// With Parent being the trigger, three links up reaches the trigger's grandparent, the
        /// same object TEDBTrigger.ColumnFound casts to TEDBBaseTable.
        /// </summary>
        protected internal override System.String DefaultTableName() {
            String result = Parent.Parent.Parent.Name;
            return result;
        }
        
        protected internal override TEDBBaseTable DefaultTable() {
            TEDBBaseTable result = Parent.Parent.Parent as TEDBBaseTable;
            return result;
        }
        
        /// <summary>
        /// Parent must be a TEDBTrigger; this hook and ColumnFound below are how compilation
        /// reaches the trigger's row binding and column collection.
        /// </summary>
        protected internal override void CheckForRowColumn(TEDBExprToken Token) {
            ( Parent as TEDBTrigger ).CheckForRowColumn(Token);
        }
        
        protected internal override void ColumnFound(TEDBExprToken Token) {
            ( Parent as TEDBTrigger ).ColumnFound(Token);
        }
        
        /// <summary>
        /// The validater is shared through Catalog.Config, so it is first initialised for this
        /// expression, then given the required type and subtype, and only then run.
        /// </summary>
        protected internal override void Validate() {
            TEDBExprValidater Validater = Catalog.Config.Validater;
            Validater.Initialize(this);
            Validater.RequiredDataType = 4;
            Validater.RequiredSubType = 0;
            Validater.Validate();
        }
        
        static TEDBTriggerExpr() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
        }
        
        public TEDBTriggerExpr(TEDBConfigObject ParentObject) : 
                base(ParentObject)
        {
        }
        
        public TEDBTriggerExpr()
        {
        }
        
        /// <summary>
        /// Stands for TEDBTriggerExpr: it records that type's handle, yd holds the single instance,
        /// and each sp overload builds an expression through the matching constructor.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class fr : TEDBCatalogExpr.es
        {
            
            public fr() : 
                    base()
            {
                FInstanceTypeHandle = typeof(TEDBTriggerExpr).TypeHandle;
                FClassParent = TEDBCatalogExpr.es.xe;
            }
            public static TEDBTriggerExpr.fr yd;
            
            static fr()
            {
                TEDBTriggerExpr.fr.yd = new TEDBTriggerExpr.fr();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTriggerExpr).TypeHandle);
            }
            
            public override System.Object sp(TEDBConfigObject ParentObject)
            {
                Object result = new TEDBTriggerExpr(ParentObject);
                return result;
            }
            
            public override System.Object sp()
            {
                Object result = new TEDBTriggerExpr();
                return result;
            }
        }
    }
}
