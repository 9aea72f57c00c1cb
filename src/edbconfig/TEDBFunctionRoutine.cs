/*
 * Defines the function kind of catalog routine. TEDBFunctionRoutine only reports "function" as its
 * type name and passes its parent object on to TEDBCatalogRoutine. The nested class gg keeps one
 * static instance in ys and forces TEDBFunctionRoutine's class constructor to run. Its sp
 * overloads create routines with or without a parent.
 */
using System;

namespace edbconfig
{
    public class TEDBFunctionRoutine : TEDBCatalogRoutine
    {
        protected internal override string GetTypeName()
        {
            string result = "function";
            return result;
        }

        public TEDBFunctionRoutine(TEDBConfigObject ParentObject) : base(ParentObject)
        {
        }

        public TEDBFunctionRoutine()
        {
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class gg: TEDBCatalogRoutine.fu
        {
            public static gg ys;
            static gg()
            {
                ys = new gg();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFunctionRoutine).TypeHandle);
            }
            public gg()
            {
                FInstanceTypeHandle = typeof(TEDBFunctionRoutine).TypeHandle;
                FClassParent = TEDBCatalogRoutine.fu.yg;
            }

            /// <summary>
            /// Passes the parent straight to the matching constructor, while the parameterless
            /// overload leaves the routine without a parent.
            /// </summary>
            public override object sp(TEDBConfigObject ParentObject)
            {
                object result = new TEDBFunctionRoutine(ParentObject);
                return result;
            }
            public override object sp()
            {
                object result = new TEDBFunctionRoutine();
                return result;
            }
        }
    }
}
