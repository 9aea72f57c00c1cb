/*
 * Defines two kinds of user routine that differ only in the type name they report: the parent
 * object's name followed by " procedure" or " function". Each class has a nested MetaClass whose
 * xg overrides construct that routine, either attached to a parent config object or without one.
 * Static constructors force the edbconfig unit's class constructor to run, and each metaclass
 * forces its routine's class constructor. As a result, unit initialization comes before either
 * type is used.
 */
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBProcedureRoutine : TEDBUserRoutine
    {
        protected internal override string GetTypeName()
        {
            // For a parent named Orders this gives "Orders procedure". A null Name leaves "
            // procedure", because Concat treats null as empty, but a null Parent throws.
            string a = string.Concat(this.Parent.Name, " procedure");
            return a;
        }
        static TEDBProcedureRoutine()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }
        public TEDBProcedureRoutine(TEDBConfigObject ParentObject) : base(ParentObject)
        {
            
        }
        public TEDBProcedureRoutine()
        {
            
        }
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class MetaClass : TEDBUserRoutine.gk
        {
            public static MetaClass Instance;
            public MetaClass()
            {
                // The type handle ties this metaclass to the concrete class it builds, so it
                // reports TEDBProcedureRoutine rather than the base routine type.
                this.FInstanceTypeHandle = typeof(TEDBProcedureRoutine).TypeHandle;
                this.FClassParent = TEDBUserRoutine.gk.ada;
            }
            static MetaClass()
            {
                // The singleton is set before the routine's class constructor is forced, so that
                // constructor already sees Instance assigned.
                MetaClass.Instance = new MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBProcedureRoutine).TypeHandle);
            }
            /// <summary>
            /// Creates a procedure routine that is passed its parent object through the base
            /// constructor.
            /// </summary>
            public override object xg(TEDBConfigObject ParentObject)
            {
                object a = new TEDBProcedureRoutine(ParentObject);
                return a;
            }
            public override object xg()
            {
                object a = new TEDBProcedureRoutine();
                return a;
            }
        }
    }
    
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBFunctionRoutine : TEDBUserRoutine
    {
        protected internal override string GetTypeName()
        {
            // For a parent named Totals this gives "Totals function", following the same null
            // rules as the procedure variant.
            string a = string.Concat(Parent.Name, " function");
            return a;
        }

        static TEDBFunctionRoutine()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }
        public TEDBFunctionRoutine(TEDBConfigObject ParentObject) : base(ParentObject)
        {
            
        }
        public TEDBFunctionRoutine()
        {
            
        }
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class MetaClass : TEDBUserRoutine.gk
        {
            public static MetaClass Instance;
            public MetaClass()
            {
                // Same pattern as the procedure metaclass, but it records TEDBFunctionRoutine as
                // the built type.
                this.FInstanceTypeHandle = typeof(TEDBFunctionRoutine).TypeHandle;
                this.FClassParent = TEDBUserRoutine.gk.ada;
            }
            static MetaClass()
            {
                MetaClass.Instance = new MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBFunctionRoutine).TypeHandle);
            }
            public override object xg(TEDBConfigObject ParentObject)
            {
                object a = new TEDBFunctionRoutine(ParentObject);
                return a;
            }
            /// <summary>
            /// Builds a routine with no parent. GetTypeName on such an instance depends on Parent
            /// being set some other way.
            /// </summary>
            public override object xg()
            {
                object a = new TEDBFunctionRoutine();
                return a;
            }
        }
        
    }
}
