/*
 * Models one parameter of a catalog routine: a parameter type plus a data type description made of
 * data type, subtype, length, size, scale and collation. Setters change a field only when the
 * value differs. Type changes go through the edbtypefunc Assign functions, which get dependent
 * fields by ref, and then set Modified. Assign, Compare, Save and Load work on the seven fields
 * directly, bypassing those setters. Save and Load must write and read the fields in the same
 * order after the base data. The nested class gd supplies factories for the three constructors.
 */
using System;
using edbcommon;
using edbtypefunc;

namespace edbconfig
{
    public class TEDBRoutineParam : TEDBCatalogObject
    {
        protected internal override string GetTypeName()
        {
            string result = "routine parameter";
            return result;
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
                SetParamType(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int DataType
        {
            get
            {
                return FDataType;
            }
            set
            {
                SetDataType(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int SubType
        {
            get
            {
                return FSubType;
            }
            set
            {
                SetSubType(value);
            }
        }

        /// <summary>
        /// Worked out on each read from FDataType and FSubType by DataTypeToString; no backing
        /// field stores it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string DataTypeName
        {
            get
            {
                string result = GetDataTypeName();
                return result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Length
        {
            get
            {
                return FLength;
            }
            set
            {
                SetLength(value);
            }
        }

        /// <summary>
        /// Read-only here: FSize changes only through the edbtypefunc calls in SetDataType,
        /// SetSubType and SetLength, or through Assign and Load.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Size
        {
            get
            {
                return FSize;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Scale
        {
            get
            {
                return FScale;
            }
            set
            {
                SetScale(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Collation
        {
            get
            {
                return FCollation;
            }
            set
            {
                SetCollation(value);
            }
        }

        /// <summary>
        /// After the base copy, copies the seven fields directly, so this code neither sets
        /// Modified nor runs any type adjustment. A source that is not a TEDBRoutineParam gets only
        /// the base copy.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject)
        {
            base.Assign(FromObject);
            if (FromObject as TEDBRoutineParam != null)
            {
                FParamType = (FromObject as TEDBRoutineParam).FParamType;
                FDataType = (FromObject as TEDBRoutineParam).FDataType;
                FSubType = (FromObject as TEDBRoutineParam).FSubType;
                FLength = (FromObject as TEDBRoutineParam).FLength;
                FSize = (FromObject as TEDBRoutineParam).FSize;
                FScale = (FromObject as TEDBRoutineParam).FScale;
                FCollation = (FromObject as TEDBRoutineParam).FCollation;
            }
        }

        /// <summary>
        /// Returns false for any object that is not a TEDBRoutineParam, and otherwise true only
        /// when all seven type fields match. base.Compare is not called, so base data plays no part
        /// in the result.
        /// </summary>
        public override bool Compare(TEDBConfigObject ObjectToCompare)
        {
            bool  result = false;
            if (ObjectToCompare as TEDBRoutineParam != null)
            {
                result = true;
                if (FParamType != (ObjectToCompare as TEDBRoutineParam).FParamType || FDataType != (ObjectToCompare as TEDBRoutineParam).FDataType || FSubType != (ObjectToCompare as TEDBRoutineParam).FSubType
                    || FLength != (ObjectToCompare as TEDBRoutineParam).FLength || FSize != (ObjectToCompare as TEDBRoutineParam).FSize || FScale != (ObjectToCompare as TEDBRoutineParam).FScale
                    || FCollation != (ObjectToCompare as TEDBRoutineParam).FCollation)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the base data first, then seven integers in a fixed order that Load reads back.
        /// Changing that order or count breaks reading of existing streams.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream)
        {
            base.Save(Stream);
            Stream.WriteInteger(FParamType);
            Stream.WriteInteger(FDataType);
            Stream.WriteInteger(FSubType);
            Stream.WriteInteger(FLength);
            Stream.WriteInteger(FSize);
            Stream.WriteInteger(FScale);
            Stream.WriteInteger(FCollation);
        }

        /// <summary>
        /// Reads values straight into the backing fields, so they come back exactly as stored,
        /// without going through the setters or setting Modified.
        /// </summary>
        public override void Load(TEDBMemoryStream Stream)
        {
            base.Load(Stream);
            FParamType = Stream.ReadInteger();
            FDataType = Stream.ReadInteger();
            FSubType = Stream.ReadInteger();
            FLength = Stream.ReadInteger();
            FSize = Stream.ReadInteger();
            FScale = Stream.ReadInteger();
            FCollation = Stream.ReadInteger();
        }

        /// <summary>
        /// Setting the current value does nothing and leaves Modified unchanged.
        /// </summary>
        internal void SetParamType(int Value)
        {
            if (Value != FParamType)
            {
                FParamType = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// AssignDataType receives the new type and every dependent field by ref, so a type change
        /// can also rewrite subtype, length, size, scale and collation in one call. An equal value
        /// skips the call entirely.
        /// </summary>
        internal void SetDataType(int Value)
        {
            if (Value != FDataType)
            {
                edbtypefunc.Units.edbtypefunc.AssignDataType(Value, ref FDataType, ref FSubType, ref FLength, ref FSize, ref FScale, ref FCollation);
                Modified = true;
            }
        }

        internal string GetDataTypeName()
        {
            string result = edbtypefunc.Units.edbtypefunc.DataTypeToString(FDataType, FSubType);
            return result;
        }

        /// <summary>
        /// AssignSubType gets the current data type and the new subtype, and can update length,
        /// size, scale and collation through ref.
        /// </summary>
        internal void SetSubType(int Value)
        {
            if (Value != FSubType)
            {
                edbtypefunc.Units.edbtypefunc.AssignSubType(FDataType, Value, ref FSubType, ref FLength, ref FSize, ref FScale, ref FCollation);
                Modified = true;
            }
        }

        /// <summary>
        /// Only FLength and FSize are passed by ref, so a length change can alter the size but not
        /// the scale or collation.
        /// </summary>
        internal void SetLength(int Value)
        {
            if (Value != FLength)
            {
                edbtypefunc.Units.edbtypefunc.AssignLength(FDataType, FSubType, Value, ref FLength, ref FSize, false);
                Modified = true;
            }
        }

        /// <summary>
        /// AssignScale sees the current data type and subtype but can write only FScale;
        /// SetCollation below follows the same shape for FCollation.
        /// </summary>
        internal void SetScale(int Value)
        {
            if (Value != FScale)
            {
                edbtypefunc.Units.edbtypefunc.AssignScale(FDataType, FSubType, Value, ref FScale);
                Modified = true;
            }
        }

        internal void SetCollation(int Value)
        {
            if (Value != FCollation)
            {
                edbtypefunc.Units.edbtypefunc.AssignCollation(FDataType, FSubType, Value, ref FCollation);
                Modified = true;
            }
        }
        internal int FParamType;
        internal int FDataType;
        internal int FSubType;
        internal int FLength;
        internal int FSize;
        internal int FScale;
        internal int FCollation;

        public TEDBRoutineParam(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
        }

        public TEDBRoutineParam(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
        }

        public TEDBRoutineParam()
        {
        }

        /// <summary>
        /// Keeps one static instance in yp, the TEDBRoutineParam type handle, and factories
        /// matching the three constructors.
        /// </summary>
        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class gd: TEDBCatalogObject.ep
        {
            public static gd yp;
            static gd()
            {
                yp = new gd();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineParam).TypeHandle);
            }
            public gd()
            {
                FInstanceTypeHandle = typeof(TEDBRoutineParam).TypeHandle;
                FClassParent = TEDBCatalogObject.ep.xb;
            }

            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                object result = new TEDBRoutineParam(OwnerConfig, OwnerCatalog);
                return result;
            }
            public override object sp(TEDBConfig OwnerConfig)
            {
                object result = new TEDBRoutineParam(OwnerConfig);
                return result;
            }
            public virtual object sp()
            {
                object result = new TEDBRoutineParam();
                return result;
            }
        }
    }
}
