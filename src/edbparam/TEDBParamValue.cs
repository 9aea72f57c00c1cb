/*
 * Represents a routine parameter value that adds a parameter type, a name and a binding collation
 * to its contained value. Save and Load can wrap the base value with a header of parameter type,
 * name, data type, subtype, length, scale and collation; a stream reads back only when both use
 * the same flag. Outside assignment, truncation, range and conversion failures become
 * EEDBException 1011 naming the parameter, and the base handles them otherwise. ResetCollation
 * restores Collation from the stored binding collation.
 */
using System;
using edbcommon;

namespace edbparam
{
    public class TEDBParamValue : edbvalue.TEDBContainedValue
    {
        /// <summary>
        /// Copies ParamType and Name only when the source is also a TEDBParamValue. Neither Assign
        /// overload copies FBindCollation.
        /// </summary>
        public override void Assign(edbvalue.TEDBValue FromValue)
        {
            base.Assign(FromValue);
            if (FromValue as TEDBParamValue != null)
            {
                FParamType = (FromValue as TEDBParamValue).FParamType;
                FName = (FromValue as TEDBParamValue).FName;
            }
        }

        public override void Assign(edbvalue.TEDBValue FromValue, bool AssignDataType)
        {
            base.Assign(FromValue, AssignDataType);
            if (FromValue as TEDBParamValue != null)
            {
                FParamType = (FromValue as TEDBParamValue).FParamType;
                FName = (FromValue as TEDBParamValue).FName;
            }
        }

        /// <summary>
        /// The one-argument form always writes the type header.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream)
        {
            Save(Stream, true);
        }
        /// <summary>
        /// The header is written before base.Save, so a reader must take it first. BindCollation is
        /// never written to the stream.
        /// </summary>
        public virtual void Save(TEDBMemoryStream Stream, bool SaveTypeInfo)
        {
            if (SaveTypeInfo)
            {
                Stream.WriteInteger(FParamType);
                Stream.WriteString(FName, 0, false);
                Stream.WriteInteger(DataType);
                Stream.WriteInteger(SubType);
                Stream.WriteInteger(Length);
                Stream.WriteInteger(Scale);
                Stream.WriteInteger(Collation);
            }
            base.Save(Stream);
        }

        public override void Load(TEDBMemoryStream Stream)
        {
            Load(Stream, true);
        }
        /// <summary>
        /// Reads the header in the order Save wrote it. DataType, SubType, Length, Scale and
        /// Collation are applied through their properties before base.Load reads the rest. With
        /// LoadTypeInfo false, the current type is kept and the stream must hold only the base
        /// data.
        /// </summary>
        public virtual void Load(TEDBMemoryStream Stream, bool LoadTypeInfo)
        {
            if (LoadTypeInfo)
            {
                FParamType = Stream.ReadInteger();
                Stream.ReadString(ref FName, false);
                DataType = Stream.ReadInteger();
                SubType = Stream.ReadInteger();
                Length = Stream.ReadInteger();
                Scale = Stream.ReadInteger();
                Collation = Stream.ReadInteger();
            }
            base.Load(Stream);
        }

        protected internal override bool UseDefinedLength()
        {
            bool  result = true;
            return result;
        }

        /// <summary>
        /// When Assignment is false, raises error 1011 with the parameter name in the message, and
        /// ErrorValue is not used in it. Assignment errors go to the base handler instead.
        /// </summary>
        protected internal override void TruncationError(string ErrorValue, bool Assignment)
        {
            if (!Assignment)
            {
                throw new edberror.EEDBException(1011, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] {"parameter", FName, "The value was truncated"}));
            }
            else
            {
                base.TruncationError(ErrorValue, Assignment);
            }
        }

        /// <summary>
        /// The message also names the data type, which DataTypeToString builds from the current
        /// DataType and SubType.
        /// </summary>
        protected internal override void RangeError(string ErrorValue, bool Assignment)
        {
            if (!Assignment)
            {
                throw new edberror.EEDBException(1011, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] {"parameter", FName, edbstring.Units.edbstring.FormatString("The value is out of the range of permissible values for the %s type", new string[]{edbtypefunc.Units.edbtypefunc.DataTypeToString(DataType, SubType) })}));
            }
            else
            {
                base.RangeError(ErrorValue, Assignment);
            }
        }

        protected internal override void ConversionError(string ErrorValue, bool Assignment)
        {
            if (!Assignment)
            {
                throw new edberror.EEDBException(1011, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] {"parameter", FName, "A conversion error occurred"}));
            }
            else
            {
                base.ConversionError(ErrorValue, Assignment);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int ParamType
        {
            get
            {
                return FParamType;
            }
            set
            {
                FParamType = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string Name
        {
            get
            {
                return FName;
            }
            set
            {
                FName = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int BindCollation
        {
            get
            {
                return FBindCollation;
            }
            set
            {
                FBindCollation = value;
            }
        }

        /// <summary>
        /// Undoes any collation change made after binding by copying FBindCollation back through
        /// the Collation property.
        /// </summary>
        public void ResetCollation()
        {
            Collation = FBindCollation;
        }
        internal int FParamType;
        internal string FName;
        internal int FBindCollation;

        public TEDBParamValue()
        {
        }

        /// <summary>
        /// Keeps one static instance in yn and a factory for the parameterless constructor, the
        /// only constructor this class has.
        /// </summary>
        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class gb: edbvalue.TEDBContainedValue.dp
        {
            public static gb yn;
            static gb()
            {
                yn = new gb();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBParamValue).TypeHandle);
            }
            public gb()
            {
                FInstanceTypeHandle = typeof(TEDBParamValue).TypeHandle;
                FClassParent = edbvalue.TEDBContainedValue.dp.wb;
            }

            public override object sp()
            {
                object result = new TEDBParamValue();
                return result;
            }
        }
    }
}
