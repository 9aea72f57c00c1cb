/*
 * Defines a parameter value list that differs from TEDBParamValues only in reporting, through
 * GetOwnsValues, that it does not own its values. The nested class ge keeps one static instance in
 * yq and forces the class constructor of TEDBReferencedParamValues to run. It creates new lists
 * through sp.
 */
using System;

namespace edbparam
{
    public class TEDBReferencedParamValues : TEDBParamValues
    {
        protected internal override bool GetOwnsValues()
        {
            bool  result = false;
            return result;
        }

        public TEDBReferencedParamValues()
        {
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class ge: TEDBParamValues.ga
        {
            public static ge yq;
            static ge()
            {
                yq = new ge();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBReferencedParamValues).TypeHandle);
            }
            public ge()
            {
                FInstanceTypeHandle = typeof(TEDBReferencedParamValues).TypeHandle;
                FClassParent = TEDBParamValues.ga.ym;
            }

            public override object sp()
            {
                object result = new TEDBReferencedParamValues();
                return result;
            }
        }
    }
}
