/*
 * Defines byte codes for the kinds of parameter, numbered 0 for unused, 1 to 3 for input, output
 * and input-output, and 4 for result. A private nested class holds one field of each parameter
 * value class.
 */
using Borland.Delphi;

namespace edbparam.Units
{
    //
    // Parameter Types
    //
    public sealed class edbparam
    {
        //
        // Parameter Types
        //
        public const byte PARAM_UNUSED_TYPE      = 0;
        public const byte PARAM_INPUT_TYPE       = 1;
        public const byte PARAM_OUTPUT_TYPE      = 2;
        public const byte PARAM_INPUTOUTPUT_TYPE = 3;
        public const byte PARAM_RESULT_TYPE      = 4;

        //
        // Parameter value class references
        //
        private sealed class ParamValueTypes
        {
            private TEDBParamValue TEDBParamValue;
            private TEDBParamValues TEDBParamValues;
            private TEDBReferencedParamValues TEDBReferencedParamValues;
        }
    }
}
