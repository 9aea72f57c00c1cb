/*
 * Translates parameter and column types between the engine's numeric DataType/SubType codes, the
 * EDBType enum, DbType and .NET types, and moves parameter values between an
 * EDBParameterCollection and a TEDBParamValues list. The static constructor builds two lookup
 * tables indexed by DataType code and then creates the shared schema table set, which Finalization
 * releases. AddParamValue and SetParam build provider parameters from engine values, and
 * CreateNewParams builds engine values from provider parameters. AssignInputParams copies input
 * values into the engine list, and AssignOutputParams copies output values back, both pairing
 * items by position. The conversion methods return Unknown, Object or zero codes for any
 * combination they do not list.
 */
using System;
using System.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Units {
/// <summary>
/// Holds only static members. The static constructor runs before any of them is used, so the lookup
/// tables and _SchemaTables are ready on first access.
/// </summary>
public sealed class main {
    
    static main() {
        // The index is the DataType code 0 to 14 that the switches below use: 1 String, 2 Binary,
        // 4 Boolean and so on. The interval codes 13 and 14 map to Int32 and Int64, which matches
        // DataTypeToDbType. Entry 3 is Object, so SetParam relies on its own DataType 3 case to
        // turn CLOB parameters into String.
        DbTypeMap = new DbType[]{DbType.Object, DbType.String, DbType.Binary, DbType.Object, DbType.Boolean, 
                DbType.Int16, DbType.Int32, DbType.Int64, DbType.Double, DbType.Decimal, 
                DbType.Date, DbType.Time, DbType.DateTime, DbType.Int32, DbType.Int64};
        // Uses the same indexing as DbTypeMap and gives one EDBType per DataType code without
        // looking at SubType. Code 13 gives IntervalYearMonth and code 14 gives IntervalDayMSec,
        // the entries whose SubTypes are 6 and 248 in DataTypeToEDBType.
        EDBTypeMap = new EDBType[]{EDBType.Unknown, EDBType.VarChar, EDBType.VarByte, EDBType.Blob, EDBType.Bool, 
                EDBType.SmallInt, EDBType.Int, EDBType.BigInt, EDBType.Float, EDBType.Decimal, 
                EDBType.Date, EDBType.Time, EDBType.TimeStamp, EDBType.IntervalYearMonth, EDBType.IntervalDayMSec};
        // Both arrays are readonly and can only be set in this constructor, so they are assigned
        // first. Finalization, passed here, is the routine that releases what beh creates on the
        // next line.
        Borland.Delphi.Units.System.aur(Finalization);
        main.beh();
    }
    
    /// <summary>TelriTia assembly version number.</summary>
    public const string EDB_ASSEMBLY_VERSION = "2.27.1.0";
    
    /// <summary>TelriTia design assembly name.</summary>
    public const string EDB_DESIGN_ASSEMBLY = "Evberel.TelriTia.VisualStudio, Version=2.27.1.0, Culture=Neutral, PublicKeyToken=009e2f3c00f33fa3";

    /// <summary>Connection schema name.</summary>
    public const string CONNECTION_SCHEMA_NAME = "Connection";
    
    public const uint IMAGE_BUFFER_SIZE = 65536;
    
    /// <summary>
    /// Shared schema table set, created by beh when the class is first touched and released by
    /// Finalization. It is not readonly because Finalization writes the freed value back into it.
    /// </summary>
    internal static EDBSchemaTables _SchemaTables;
    
    /// <summary>
    /// SetParam reads this as its first guess at DbType. It has 15 entries, so DataType codes 15
    /// and above fall back to Object there.
    /// </summary>
    internal static readonly DbType[] DbTypeMap;
    
    internal static readonly EDBType[] EDBTypeMap;
    
     /// <summary>
     /// Picks the CLR type that a value of the given code pair carries. Top-level codes 1 to 3 also
     /// look at SubType, so an unlisted SubType such as (1, 150) keeps the object default; the
     /// other codes ignore SubType. Date, time and timestamp (10 to 12) all become DateTime, and
     /// interval codes 13 and 14 become int and long. Example: (2, 130) gives byte[] and (3, 150)
     /// gives string.
     /// </summary>
     public static Type DataTypeToNetType(int DataType, int SubType) {
        Type /*Result*/ result = typeof(object);
        switch (DataType) {
            case 1: {
                switch (SubType) {
                    case 0: 
                    case 130: {
                        result = typeof(string);
                        break;
                    }
                    // SubType 140 gives Guid under both DataType 1 and DataType 2.
                    case 140: {
                        result = typeof(Guid);
                        break;
                    }
                }
                break;
            }
            case 2: {
                switch (SubType) {
                    case 0: 
                    case 130: {
                        result = typeof(byte[]);
                        break;
                    }
                    case 140: {
                        result = typeof(Guid);
                        break;
                    }
                }
                break;
            }
            case 3: {
                switch (SubType) {
                    case 0: {
                        result = typeof(byte[]);
                        break;
                    }
                    case 150: {
                        result = typeof(string);
                        break;
                    }
                }
                break;
            }
            case 4: {
                result = typeof(bool);
                break;
            }
            case 5: {
                result = typeof(short);
                break;
            }
            case 6: {
                result = typeof(int);
                break;
            }
            case 7: {
                result = typeof(long);
                break;
            }
            case 8: {
                result = typeof(double);
                break;
            }
            case 9: {
                result = typeof(decimal);
                break;
            }
            case 10: 
            case 11: 
            case 12: {
                result = typeof(DateTime);
                break;
            }
            case 13: {
                result = typeof(int);
                break;
            }
            case 14: {
                result = typeof(long);
                break;
            }
        }
        return /*Result*/ result;
    }
    
     /// <summary>
     /// Gives the provider-level type for a code pair and is the inverse of EDBTypeToDataType: each
     /// EDBType that method lists comes back unchanged here, so Clob gives (3, 150) and (3, 150)
     /// gives Clob. (2, 140) also gives Guid, although Guid itself converts to (1, 140). Pairs that
     /// are not listed give Unknown.
     /// </summary>
     public static EDBType DataTypeToEDBType(int DataType, int SubType) {
        EDBType /*Result*/ result = EDBType.Unknown;
        switch (DataType) {
            case 1: {
                switch (SubType) {
                    case 0: {
                        result = EDBType.VarChar;
                        break;
                    }
                    case 130: {
                        result = EDBType.Char;
                        break;
                    }
                    case 140: {
                        result = EDBType.Guid;
                        break;
                    }
                }
                break;
            }
            case 2: {
                switch (SubType) {
                    case 0: {
                        result = EDBType.VarByte;
                        break;
                    }
                    case 130: {
                        result = EDBType.Byte;
                        break;
                    }
                    case 140: {
                        result = EDBType.Guid;
                        break;
                    }
                }
                break;
            }
            case 3: {
                switch (SubType) {
                    case 0: {
                        result = EDBType.Blob;
                        break;
                    }
                    case 150: {
                        result = EDBType.Clob;
                        break;
                    }
                }
                break;
            }
            case 4: {
                result = EDBType.Bool;
                break;
            }
            case 5: {
                result = EDBType.SmallInt;
                break;
            }
            case 6: {
                result = EDBType.Int;
                break;
            }
            case 7: {
                result = EDBType.BigInt;
                break;
            }
            case 8: {
                result = EDBType.Float;
                break;
            }
            case 9: {
                result = EDBType.Decimal;
                break;
            }
            case 10: {
                result = EDBType.Date;
                break;
            }
            case 11: {
                result = EDBType.Time;
                break;
            }
            case 12: {
                result = EDBType.TimeStamp;
                break;
            }
            case 13: {
                // Year-month interval SubTypes: 4 is the year part, 2 is the month part, and 6
                // means both (4 + 2).
                switch (SubType) {
                    case 4: {
                        result = EDBType.IntervalYear;
                        break;
                    }
                    case 6: {
                        result = EDBType.IntervalYearMonth;
                        break;
                    }
                    case 2: {
                        result = EDBType.IntervalMonth;
                        break;
                    }
                }
                break;
            }
            case 14: {
                // Day-time SubTypes follow one pattern: day 128, hour 64, minute 32, second 16,
                // millisecond 8. A range from one unit down to another is the sum of every unit in
                // between, so IntervalHourSec is 64 + 32 + 16 = 112 and IntervalDayMSec is 248. A
                // value that is not one of these sums, such as 136, gives Unknown.
                switch (SubType) {
                    case 128: {
                        result = EDBType.IntervalDay;
                        break;
                    }
                    case 192: {
                        result = EDBType.IntervalDayHour;
                        break;
                    }
                    case 224: {
                        result = EDBType.IntervalDayMin;
                        break;
                    }
                    case 240: {
                        result = EDBType.IntervalDaySec;
                        break;
                    }
                    case 248: {
                        result = EDBType.IntervalDayMSec;
                        break;
                    }
                    case 64: {
                        result = EDBType.IntervalHour;
                        break;
                    }
                    case 96: {
                        result = EDBType.IntervalHourMin;
                        break;
                    }
                    case 112: {
                        result = EDBType.IntervalHourSec;
                        break;
                    }
                    case 120: {
                        result = EDBType.IntervalHourMSec;
                        break;
                    }
                    case 32: {
                        result = EDBType.IntervalMin;
                        break;
                    }
                    case 48: {
                        result = EDBType.IntervalMinSec;
                        break;
                    }
                    case 56: {
                        result = EDBType.IntervalMinMSec;
                        break;
                    }
                    case 16: {
                        result = EDBType.IntervalSec;
                        break;
                    }
                    case 24: {
                        result = EDBType.IntervalSecMSec;
                        break;
                    }
                    case 8: {
                        result = EDBType.IntervalMSec;
                        break;
                    }
                }
                break;
            }
        }
        return /*Result*/ result;
    }
    
     /// <summary>
     /// Writes the code pair for a provider type through the two ref arguments. Both are reset to 0
     /// first, so Unknown and any EDBType without a case come out as (0, 0). DataTypeToNetType
     /// reads that pair as object and DataTypeToDbType as Object. CreateNewParams and
     /// AssignInputParams call this to turn each parameter's ProviderType into engine codes.
     /// </summary>
     public static void EDBTypeToDataType(EDBType Type, ref int DataType, ref int SubType) {
        DataType = 0;
        SubType = 0;
        switch (Type) {
            case EDBType.Unknown: {
                break;
            }
            case EDBType.Char: {
                DataType = 1;
                SubType = 130;
                break;
            }
            case EDBType.VarChar: {
                DataType = 1;
                break;
            }
            case EDBType.Guid: {
                DataType = 1;
                SubType = 140;
                break;
            }
            case EDBType.Byte: {
                DataType = 2;
                SubType = 130;
                break;
            }
            case EDBType.VarByte: {
                DataType = 2;
                break;
            }
            case EDBType.Blob: {
                DataType = 3;
                break;
            }
            case EDBType.Clob: {
                DataType = 3;
                SubType = 150;
                break;
            }
            case EDBType.Bool: {
                DataType = 4;
                break;
            }
            case EDBType.SmallInt: {
                DataType = 5;
                break;
            }
            case EDBType.Int: {
                DataType = 6;
                break;
            }
            case EDBType.BigInt: {
                DataType = 7;
                break;
            }
            case EDBType.Float: {
                DataType = 8;
                break;
            }
            case EDBType.Decimal: {
                DataType = 9;
                break;
            }
            case EDBType.Date: {
                DataType = 10;
                break;
            }
            case EDBType.Time: {
                DataType = 11;
                break;
            }
            case EDBType.TimeStamp: {
                DataType = 12;
                break;
            }
            // The interval SubTypes here must stay equal to the ones DataTypeToEDBType tests, or
            // parameters will not convert back to the same provider type.
            case EDBType.IntervalYear: {
                DataType = 13;
                SubType = 4;
                break;
            }
            case EDBType.IntervalYearMonth: {
                DataType = 13;
                SubType = 6;
                break;
            }
            case EDBType.IntervalMonth: {
                DataType = 13;
                SubType = 2;
                break;
            }
            case EDBType.IntervalDay: {
                DataType = 14;
                SubType = 128;
                break;
            }
            case EDBType.IntervalDayHour: {
                DataType = 14;
                SubType = 192;
                break;
            }
            case EDBType.IntervalDayMin: {
                DataType = 14;
                SubType = 224;
                break;
            }
            case EDBType.IntervalDaySec: {
                DataType = 14;
                SubType = 240;
                break;
            }
            case EDBType.IntervalDayMSec: {
                DataType = 14;
                SubType = 248;
                break;
            }
            case EDBType.IntervalHour: {
                DataType = 14;
                SubType = 64;
                break;
            }
            case EDBType.IntervalHourMin: {
                DataType = 14;
                SubType = 96;
                break;
            }
            case EDBType.IntervalHourSec: {
                DataType = 14;
                SubType = 112;
                break;
            }
            case EDBType.IntervalHourMSec: {
                DataType = 14;
                SubType = 120;
                break;
            }
            case EDBType.IntervalMin: {
                DataType = 14;
                SubType = 32;
                break;
            }
            case EDBType.IntervalMinSec: {
                DataType = 14;
                SubType = 48;
                break;
            }
            case EDBType.IntervalMinMSec: {
                DataType = 14;
                SubType = 56;
                break;
            }
            case EDBType.IntervalSec: {
                DataType = 14;
                SubType = 16;
                break;
            }
            case EDBType.IntervalSecMSec: {
                DataType = 14;
                SubType = 24;
                break;
            }
            case EDBType.IntervalMSec: {
                DataType = 14;
                SubType = 8;
                break;
            }
        }
    }
    
     /// <summary>
     /// Maps a code pair to DbType. Unlike DbTypeMap it looks at SubType, so (1, 130) is
     /// StringFixedLength and (3, 150) is String, and it gives Binary for (3, 0) where DbTypeMap
     /// has Object. Under DataType 2 only SubTypes 0 and 140 are listed, so (2, 130) returns Object
     /// here, while SetParam sets Binary for that pair itself.
     /// </summary>
     public static DbType DataTypeToDbType(int DataType, int SubType) {
        DbType /*Result*/ result = DbType.Object;
        switch (DataType) {
            case 1: {
                switch (SubType) {
                    case 0: {
                        result = DbType.String;
                        break;
                    }
                    case 130: {
                        result = DbType.StringFixedLength;
                        break;
                    }
                    case 140: {
                        result = DbType.Guid;
                        break;
                    }
                }
                break;
            }
            case 2: {
                switch (SubType) {
                    case 0: {
                        result = DbType.Binary;
                        break;
                    }
                    case 140: {
                        result = DbType.Guid;
                        break;
                    }
                }
                break;
            }
            case 3: {
                switch (SubType) {
                    case 0: {
                        result = DbType.Binary;
                        break;
                    }
                    case 150: {
                        result = DbType.String;
                        break;
                    }
                }
                break;
            }
            case 4: {
                result = DbType.Boolean;
                break;
            }
            case 5: {
                result = DbType.Int16;
                break;
            }
            case 6: {
                result = DbType.Int32;
                break;
            }
            case 7: {
                result = DbType.Int64;
                break;
            }
            case 8: {
                result = DbType.Double;
                break;
            }
            case 9: {
                result = DbType.Decimal;
                break;
            }
            case 10: {
                result = DbType.Date;
                break;
            }
            case 11: {
                result = DbType.Time;
                break;
            }
            case 12: {
                result = DbType.DateTime;
                break;
            }
            case 13: {
                result = DbType.Int32;
                break;
            }
            case 14: {
                result = DbType.Int64;
                break;
            }
        }
        return /*Result*/ result;
    }
    
     /// <summary>
     /// Maps a DbType back to a provider type. Binary becomes VarByte, never Blob, and String
     /// becomes VarChar. AnsiString and every DbType not listed, such as Byte, Single or Currency,
     /// give Unknown. Example: DbType.DateTime gives TimeStamp, which EDBTypeToDataType turns into
     /// code 12.
     /// </summary>
     public static EDBType DbTypeToEDBType(DbType Type) {
        EDBType /*Result*/ result = EDBType.Unknown;
        switch (Type) {
            case DbType.StringFixedLength: {
                result = EDBType.Char;
                break;
            }
            case DbType.String: {
                result = EDBType.VarChar;
                break;
            }
            case DbType.Guid: {
                result = EDBType.Guid;
                break;
            }
            case DbType.Binary: {
                result = EDBType.VarByte;
                break;
            }
            case DbType.Boolean: {
                result = EDBType.Bool;
                break;
            }
            case DbType.Int16: {
                result = EDBType.SmallInt;
                break;
            }
            case DbType.Int32: {
                result = EDBType.Int;
                break;
            }
            case DbType.Int64: {
                result = EDBType.BigInt;
                break;
            }
            case DbType.Double: {
                result = EDBType.Float;
                break;
            }
            case DbType.Decimal: {
                result = EDBType.Decimal;
                break;
            }
            case DbType.Date: {
                result = EDBType.Date;
                break;
            }
            case DbType.Time: {
                result = EDBType.Time;
                break;
            }
            case DbType.DateTime: {
                result = EDBType.TimeStamp;
                break;
            }
            case DbType.AnsiString: {
                break;
            }
        }
        return /*Result*/ result;
    }
    
     /// <summary>
     /// Fills a provider parameter's DbType, ProviderType, Size, Scale and Precision from an engine
     /// value. DbType is taken from DbTypeMap first and then corrected per DataType below, while
     /// ProviderType comes from DataTypeToEDBType and so takes SubType into account. Example: (1,
     /// 130) with Length 10 starts as String from the map, is changed to StringFixedLength, and
     /// gets Size 10 and ProviderType Char.
     /// </summary>
     public static void SetParam(EDBParameter Param, TEDBParamValue ParamValue) {
        if (ParamValue.DataType < DbTypeMap.Length) {
            Param.DbType = DbTypeMap[ParamValue.DataType];
        } else {
            Param.DbType = DbType.Object;
        }
        Param.ProviderType = DataTypeToEDBType(ParamValue.DataType, ParamValue.SubType);
        // Size is cleared first so that only the string and binary cases, which set it again,
        // carry a size; every other type keeps 0.
        Param.Size = 0;
        switch (ParamValue.DataType) {
            case 1: {
                switch (ParamValue.SubType) {
                    case 130: {
                        Param.DbType = DbType.StringFixedLength;
                        break;
                    }
                    case 140: {
                        Param.DbType = DbType.Guid;
                        break;
                    }
                }
                // Strings take their size from Length, whereas the binary case below uses Size.
                Param.Size = ParamValue.Length;
                break;
            }
            case 2: {
                switch (ParamValue.SubType) {
                    case 130: {
                        Param.DbType = DbType.Binary;
                        break;
                    }
                    case 140: {
                        Param.DbType = DbType.Guid;
                        break;
                    }
                }
                Param.Size = ParamValue.Size;
                break;
            }
            case 9: {
                // A decimal gets the value's own Scale but a fixed precision of 20.
                Param.Scale = (byte)ParamValue.Scale;
                Param.Precision = 20;
                break;
            }
            case 8: {
                // A float gets a fixed precision of 16 and no scale.
                Param.Precision = 16;
                break;
            }
            case 3: {
                switch (ParamValue.SubType) {
                    case 150: {
                        // CLOB is the only DataType 3 case that changes: the map gives Object, and
                        // SubType 150 turns it into String. A BLOB keeps Object.
                        Param.DbType = DbType.String;
                        break;
                    }
                }
                break;
            }
        }
    }
    
     /// <summary>
     /// Codes 1 to 4 are translated, 4 being the one CreateNewParams writes for ReturnValue. Any
     /// other code reads back as Input.
     /// </summary>
     public static ParameterDirection TranslateParamType(int ParamType) {
        ParameterDirection /*Result*/ result = ParameterDirection.Input;
        switch (ParamType) {
            case 1: {
                result = ParameterDirection.Input;
                break;
            }
            case 2: {
                result = ParameterDirection.Output;
                break;
            }
            case 3: {
                result = ParameterDirection.InputOutput;
                break;
            }
            case 4: {
                result = ParameterDirection.ReturnValue;
                break;
            }
        }
        return /*Result*/ result;
    }
    
     /// <summary>
     /// Groups a statement code from edbstring.SQLStatementType into the command text kinds.
     /// Codes 68 to 90 and CALL are the statements the engine runs directly (maintenance,
     /// backup, publishing, files, CALL). 0 or any unlisted code gives Unknown.
     /// </summary>
     public static EDBCommandTextType StatementTypeToCommandTextType(int StatementType) {
        EDBCommandTextType /*Result*/ result = EDBCommandTextType.Unknown;
        // The tests run in order and the first match wins. The range tests depend on the numeric
        // order of the edbstring statement constants, so a code added between STMT_INSERT and
        // STMT_DELETE, for example, is classed as SQLDML without any change here.
        if (StatementType == edbstring.STMT_SELECT) {
            result = EDBCommandTextType.Select;
        } else if ((StatementType >= edbstring.STMT_INSERT) && (StatementType <= edbstring.STMT_DELETE)) {
            result = EDBCommandTextType.SQLDML;
        } else if ((StatementType >= edbstring.STMT_CREATEDATABASE) && (StatementType <= edbstring.STMT_RENAMEPROCEDURE)) {
            result = EDBCommandTextType.SQLDDL;
        } else if ((StatementType == edbstring.STMT_GRANT) || (StatementType == edbstring.STMT_REVOKE)) {
            result = EDBCommandTextType.SQLDCL;
        } else if (((StatementType >= edbstring.STMT_REPAIRTABLE) && (StatementType <= edbstring.STMT_COMPAREDATABASE)) || (StatementType == edbstring.STMT_PROCEDURE)) {
            result = EDBCommandTextType.SQLEXECUTEIMMEDIATE;
        } else if (StatementType == edbstring.STMT_SCRIPT) {
            result = EDBCommandTextType.Script;
        }
        return /*Result*/ result;
    }
    
     /// <summary>
     /// Creates one provider parameter from an engine value and appends it to Params. Owner,
     /// Direction and Name are set before SetParam fills the type fields, and Add comes last so the
     /// collection only gains a fully set parameter.
     /// </summary>
     public static void AddParamValue(EDBParameterCollection Params, TEDBParamValue ParamValue) {
        EDBParameter Param = new EDBParameter();
        try {
            Param.Owner = Params;
            Param.Direction = TranslateParamType(ParamValue.ParamType);
            Param.ParameterName = ParamValue.Name;
            SetParam(Param, ParamValue);
            Params.Add(Param);
        } catch (Exception E) {
            Borland.Delphi.Units.System.aps = E;
            // FreeAndNil takes an object by reference, so the parameter goes through an object
            // local and is cast back afterwards.
            object ParamObject = Param;
            edbcommon.FreeAndNil(ref ParamObject);
            Param = ParamObject as EDBParameter;
            throw;
        }
    }
    
     /// <summary>
     /// Rebuilds the engine value list from the provider parameters, the opposite direction to
     /// AddParamValue. ParamValues is emptied with RemoveAll, then one new value is created per
     /// parameter in the same order, so value i describes Params[i].
     /// </summary>
     public static void CreateNewParams(EDBParameterCollection Params, TEDBParamValues ParamValues) {
        int DataType = default, SubType = default;
        int x = 0;
        ParamValues.RemoveAll();
        int i = x;
        for (int last = Params.Count - 1; i <= last; i++) {
            TEDBParamValue ParamValue = ParamValues.CreateNew();
            EDBParameter Param = (Params[i] as EDBParameter);
            ParamValue.Name = Param.ParameterName;
            // Each direction becomes a code from 1 to 4 that TranslateParamType turns back into
            // the same direction. Any other direction is stored as 0, which TranslateParamType
            // reads as Input.
            switch (Param.Direction) {
                case ParameterDirection.Input: {
                    ParamValue.ParamType = 1;
                    break;
                }
                case ParameterDirection.Output: {
                    ParamValue.ParamType = 2;
                    break;
                }
                case ParameterDirection.InputOutput: {
                    ParamValue.ParamType = 3;
                    break;
                }
                case ParameterDirection.ReturnValue: {
                    ParamValue.ParamType = 4;
                    break;
                }
                default: {
                    ParamValue.ParamType = 0;
                    break;
                }
            }
            ParamValue.Name = Param.ParameterName;
            // The code pair comes from ProviderType, not from DbType, so a parameter whose
            // ProviderType is Unknown gets DataType 0 and SubType 0.
            EDBTypeToDataType(Param.ProviderType, ref DataType, ref SubType);
            ParamValue.DataType = DataType;
            ParamValue.SubType = SubType;
            // Strings and binaries start with Length 0 and decimals with Scale 4, rather than
            // copying Size or Scale from the parameter. AssignInputParams copies those only for
            // values whose DataType is still 0.
            switch (ParamValue.DataType) {
                case 1: 
                case 2: {
                    ParamValue.Length = 0;
                    break;
                }
                case 9: {
                    ParamValue.Scale = 4;
                    break;
                }
            }
            // The parameter's current value is copied too, so input values are present as soon as
            // the list is built.
            ParamValue.AsVariant = (Param.Value);
        }
    }
    
     /// <summary>
     /// Copies names, types and input values from the provider parameters into the existing engine
     /// values, pairing them by index. Clear is called first. The loop then runs over
     /// ParamValues.Count and stops at the first index that Params does not have, so the shorter
     /// list decides how many pairs are touched.
     /// </summary>
     public static void AssignInputParams(EDBParameterCollection Params, TEDBParamValues ParamValues) {
        ParamValues.Clear();
        int t = 0, last, i = t;
        TEDBParamValue ParamValue;
        EDBParameter Param;
        int DataType = default, SubType = default;
        for (last = (ParamValues.Count - 1); i <= last; i++) {
            if (i < Params.Count) {
                ParamValue = (ParamValues.Items[i] as TEDBParamValue);
                Param = (Params[i] as EDBParameter);
                ParamValue.Name = Param.ParameterName;
                EDBTypeToDataType(Param.ProviderType, ref DataType, ref SubType);
                // Type fields are filled from the parameter only when the value has no DataType
                // yet (0). A value that already has a type keeps its DataType, SubType, Length and
                // Scale. Example: a parameter with ProviderType Decimal and Scale 2 gives an
                // untyped value DataType 9, SubType 0 and Scale 2.
                if (ParamValue.DataType == 0) {
                    ParamValue.DataType = DataType;
                    ParamValue.SubType = SubType;
                    ParamValue.Length = Param.Size;
                    ParamValue.Scale = Param.Scale;
                }
                // Only Input and InputOutput parameters send their value. Output and ReturnValue
                // values are left as they are and are read back later by AssignOutputParams.
                switch (Param.Direction) {
                    case ParameterDirection.Input: 
                    case ParameterDirection.InputOutput: {
                        ParamValue.AsVariant = (Param.Value);
                        break;
                    }
                }
            } else {
                break;
            }
        }
    }
    
     /// <summary>
     /// Copies results from the engine values back to the provider parameters by index, for
     /// parameters whose direction is Output, InputOutput or ReturnValue; Input parameters are not
     /// written. As in AssignInputParams, the loop ends at the shorter of the two lists.
     /// </summary>
     public static void AssignOutputParams(EDBParameterCollection Params, TEDBParamValues ParamValues) {
        int t = 0, last, i = t;
        for (last = (ParamValues.Count - 1); i <= last; i++) {
            if (i < Params.Count) {
                TEDBParamValue ParamValue = (ParamValues.Items[i] as TEDBParamValue);
                EDBParameter Param = (Params[i] as EDBParameter);
                switch (Param.Direction) {
                    case ParameterDirection.ReturnValue: 
                    case ParameterDirection.InputOutput: 
                    case ParameterDirection.Output: {
                        Param.Value = ParamValue.AsVariant;
                        break;
                    }
                }
            } else {
                break;
            }
        }
    }
    
    /// <summary>
    /// Always throws, passing the message on unchanged in a SystemException, so it never returns to
    /// its caller.
    /// </summary>
    internal static void SQLConvertError(string Msg) {
        throw new SystemException(Msg);
    }
    
    /// <summary>
    /// Releases the schema tables that beh created. FreeAndNil takes an object by reference, so the
    /// field goes through an object local, and whatever FreeAndNil leaves there is cast back into
    /// _SchemaTables.
    /// </summary>
    public static void Finalization() {
        object _SchemaTables_post = _SchemaTables;
        edbcommon.FreeAndNil(ref _SchemaTables_post);
        _SchemaTables = _SchemaTables_post as EDBSchemaTables;
    }
    
    /// <summary>
    /// Creates a new schema table set and stores it in the field. The static constructor calls this
    /// once, so the field is set before any other member of main runs.
    /// </summary>
    public static void beh() {
        _SchemaTables = new EDBSchemaTables();
    }
}
}
