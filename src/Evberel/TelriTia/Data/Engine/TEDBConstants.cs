/*
 * Declares plain enums whose members count up from zero in the order listed, plus two flags enums
 * that are the set forms of two of them. In each set form, every member's value is 1 shifted left
 * by the same member's ordinal in the paired enum. The TSetElementType attribute names that paired
 * enum. The byte or uint backing type caps how many members each enum can hold. The numbers follow
 * declaration order, so inserting a member in the middle renumbers every member after it.
 */
namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// opUnknown is 0, so a field of this type that is never assigned reads as opUnknown rather
    /// than as either of the other two members.
    /// </summary>
    public enum TEDBOSPlatform : byte
    {
        opUnknown = 0,
        opWindows9x = 1,
        opWindowsNT = 2
    }

    /// <summary>
    /// Ordinal form of an object state, used as the element type of TEDBObjectStates below. Because
    /// osInTransaction is 0 here, default(TEDBObjectState) equals osInTransaction, so this enum's
    /// zero cannot stand for "no state"; an empty TEDBObjectStates (value 0) expresses that
    /// instead.
    /// </summary>
    public enum TEDBObjectState : byte
    {
        osInTransaction = 0,
        osInBatchUpdate = 1,
        osInRepair = 2,
        osUpdatingCheckSum = 3
    }

    /// <summary>
    /// Set form of TEDBObjectState, where each bit is 1 &lt;&lt; the element's ordinal; for
    /// example, osInRepair has ordinal 2 and so bit 4. Zero is the empty set. Because of Flags,
    /// osInTransaction | osInRepair is 5 and prints as "osInTransaction, osInRepair". Reordering
    /// either enum without the other breaks the ordinal-to-bit mapping.
    /// </summary>
    [System.Flags, System.Serializable]
    [Borland.Delphi.TSetElementType(typeof(TEDBObjectState))]
    public enum TEDBObjectStates : byte
    {
        osInTransaction = 1,
        osInBatchUpdate = 2,
        osInRepair = 4,
        osUpdatingCheckSum = 8
    }

    /// <summary>
    /// Ordinals 0 to 31, exactly 32 members, so the set form below fills all 32 bits of its uint
    /// and has no room for another option unless both enums are widened.
    /// </summary>
    public enum TEDBParseOption : byte
    {
        poAllowAggregates = 0,
        poAllowAllColumns = 1,
        poAllowParameters = 2,
        poAllowOutParameters = 3,
        poNoParameters = 4,
        poAllowQueryParameters = 5,
        poAllowQueries = 6,
        poAllowDatabaseUse = 7,
        poAllowExceptionHandling = 8,
        poAllowDatabaseQualifier = 9,
        poAllowSchemaQualifier = 10,
        poAllowTableQualifier = 11,
        poAllowCursorReturn = 12,
        poColumnsRequired = 13,
        poColumnsNotAllowed = 14,
        poAllowDirection = 15,
        poAllowDeclarations = 16,
        poRequireLineTerm = 17,
        poRequireReturn = 18,
        poNoUDFs = 19,
        poNoOrderBy = 20,
        poRequireNamedBlock = 21,
        poNoCollationRef = 22,
        poAllowContains = 23,
        poCheckEndRoutine = 24,
        poAllowRetry = 25,
        poAllowInto = 26,
        poCheckForNotNull = 27,
        poNoRange = 28,
        poAllowRowValues = 29,
        poForceRowValues = 30,
        poConvertDynamic = 31
    }

    /// <summary>
    /// Backed by uint because the top member, poConvertDynamic at ordinal 31, is 0x80000000, which
    /// would be negative as an int. Converting an ordinal needs an unsigned shift:
    /// (TEDBParseOptions)(1u &lt;&lt; 31) gives poConvertDynamic, while the int expression 1
    /// &lt;&lt; 31 is int.MinValue. There is no named zero member, so an empty set prints as "0".
    /// </summary>
    [System.Flags, System.Serializable]
    [Borland.Delphi.TSetElementType(typeof(TEDBParseOption))]
    public enum TEDBParseOptions : uint
    {
        poAllowAggregates = 1,
        poAllowAllColumns = 2,
        poAllowParameters = 4,
        poAllowOutParameters = 8,
        /// <summary>
        /// The enum does not keep this bit and poAllowParameters apart; both can be set in the same
        /// value.
        /// </summary>
        poNoParameters = 0x10,
        poAllowQueryParameters = 0x20,
        poAllowQueries = 0x40,
        poAllowDatabaseUse = 0x80,
        poAllowExceptionHandling = 0x100,
        poAllowDatabaseQualifier = 0x200,
        poAllowSchemaQualifier = 0x400,
        poAllowTableQualifier = 0x800,
        poAllowCursorReturn = 0x1000,
        poColumnsRequired = 0x2000,
        /// <summary>
        /// Likewise, this bit and poColumnsRequired can be combined in one value.
        /// </summary>
        poColumnsNotAllowed = 0x4000,
        poAllowDirection = 0x8000,
        poAllowDeclarations = 0x10000,
        poRequireLineTerm = 0x20000,
        poRequireReturn = 0x40000,
        poNoUDFs = 0x80000,
        poNoOrderBy = 0x100000,
        poRequireNamedBlock = 0x200000,
        poNoCollationRef = 0x400000,
        poAllowContains = 0x800000,
        poCheckEndRoutine = 0x1000000,
        poAllowRetry = 0x2000000,
        poAllowInto = 0x4000000,
        poCheckForNotNull = 0x8000000,
        poNoRange = 0x10000000,
        poAllowRowValues = 0x20000000,
        poForceRowValues = 0x40000000,
        poConvertDynamic = 0x80000000
    }

    /// <summary>
    /// Runs 0 to 3. TEDBPrivilegedConfigObjectType reuses the ot prefix with its own 0 and 1, so
    /// otTable and otDatabase share the number 0 and a raw number alone does not say which enum it
    /// came from.
    /// </summary>
    public enum TEDBPrivilegedCatalogObjectType : byte
    {
        otTable = 0,
        otView = 1,
        otProcedure = 2,
        otFunction = 3
    }

    public enum TEDBPrivilegedConfigObjectType : byte
    {
        otDatabase = 0,
        otStore = 1
    }

    /// <summary>
    /// rpPessimistic is 0 and therefore the default for an unassigned field of this type.
    /// </summary>
    public enum TEDBRowLockProtocol : byte
    {
        rpPessimistic = 0,
        rpOptimistic = 1
    }

    /// <summary>
    /// Six event kinds numbered 0 to 5 in the order listed. A value of this type reaches
    /// TEDBServerSessionManagerEvent handlers as their EventType argument.
    /// </summary>
    public enum TEDBServerSessionManagerEventType : byte
    {
        meOpen = 0,
        meConnect = 1,
        meLogin = 2,
        meLogout = 3,
        meDisconnect = 4,
        meClose = 5
    }

    /// <summary>
    /// Handed to TEDBSocketErrorEvent handlers as Error. eeGeneral is 0, the default.
    /// </summary>
    public enum TEDBSocketError : byte
    {
        eeGeneral = 0,
        eeSend = 1,
        eeReceive = 2,
        eeConnect = 3,
        eeDisconnect = 4,
        eeAccept = 5
    }

    /// <summary>
    /// Handed to TEDBSocketEventEvent handlers as SocketEvent.
    /// </summary>
    public enum TEDBSocketEvent : byte
    {
        seConnecting = 0,
        seConnect = 1,
        seDisconnect = 2,
        seListen = 3,
        seAccept = 4
    }

    /// <summary>
    /// The values 0, 1 and 2 equal System.IO.SeekOrigin's Begin, Current and End, so a numeric cast
    /// between the two maps each name to its counterpart.
    /// </summary>
    public enum TEDBStreamOrigin : byte
    {
        orBeginning = 0,
        orCurrent = 1,
        orEnd = 2
    }

    public enum TEDBTableOperation : byte
    {
        toInsertRow = 0,
        toUpdateRow = 1,
        toDeleteRow = 2,
        toLoadRow = 3,
        toVerifyRow = 4
    }

    /// <summary>
    /// Values rise from tpIdle 0 to tpTimeCritical 6, so a numeric comparison ranks them in the
    /// listed order. These values do not line up with System.Threading.ThreadPriority: tpNormal is
    /// 3 while ThreadPriority.Normal is 2, so a direct cast gives the wrong level.
    /// </summary>
    public enum TEDBThreadPriority : byte
    {
        tpIdle = 0,
        tpLowest = 1,
        tpLower = 2,
        tpNormal = 3,
        tpHigher = 4,
        tpHighest = 5,
        tpTimeCritical = 6
    }

    /// <summary>
    /// Contiguous values 0 to 248 in a byte, which leaves 249 to 255, seven values, free. Names
    /// fall into alphabetical runs that restart at 17, 110, 122, 144, 173 and 207. Adding a member
    /// inside a run shifts every later number, while appending after toVERIFYTABLE keeps all
    /// existing numbers unchanged.
    /// </summary>
    public enum TEDBTokenOperator : byte
    {
        /// <summary>
        /// toNONE is 0, so default(TEDBTokenOperator) is toNONE.
        /// </summary>
        toNONE = 0,
        toADD = 1,
        toAND = 2,
        toDIV = 3,
        toEQ = 4,
        toGE = 5,
        toGT = 6,
        toLE = 7,
        toLT = 8,
        toMOD = 9,
        toMUL = 10,
        toNE = 11,
        toNEGATE = 12,
        toNOT = 13,
        toOR = 14,
        toSUB = 15,
        toSUBINTERVAL = 16,
        toABORTED = 17,
        toABS = 18,
        toACOS = 19,
        toASIN = 20,
        toATAN = 21,
        toATAN2 = 22,
        toAVG = 23,
        toBOF = 24,
        toCARDINALITY = 25,
        toCASEOPTION = 26,
        toCASERESULT = 27,
        toCAST = 28,
        toCEILING = 29,
        toCOALESCE = 30,
        toCOLCOUNT = 31,
        toCOLNAME = 32,
        toCONCAT = 33,
        toCOS = 34,
        toCOT = 35,
        toCOUNT = 36,
        toCURCOMPUTER = 37,
        toCURDATABASE = 38,
        toCURDATE = 39,
        toCURGUID = 40,
        toCURTIME = 41,
        toCURTIMESTAMP = 42,
        toCURUSER = 43,
        toCURVERSION = 44,
        toDEGREES = 45,
        toEOF = 46,
        toERRORCODE = 47,
        toERRORMSG = 48,
        toEXISTS = 49,
        toEXP = 50,
        toEXTRACT = 51,
        toEXTRACTDAY = 52,
        toEXTRACTDAYOFWEEK = 53,
        toEXTRACTDAYOFYEAR = 54,
        toEXTRACTHOUR = 55,
        toEXTRACTMINUTE = 56,
        toEXTRACTMONTH = 57,
        toEXTRACTMSECOND = 58,
        toEXTRACTSECOND = 59,
        toEXTRACTWEEK = 60,
        toEXTRACTYEAR = 61,
        toFLOOR = 62,
        toICASE = 63,
        toIFNULL = 64,
        toIIF = 65,
        toINTRANS = 66,
        toLASTIDENTITY = 67,
        toLEFT = 68,
        toLENGTH = 69,
        toLIST = 70,
        toLOADINGUPDATES = 71,
        toLOG = 72,
        toLOG10 = 73,
        toLOWER = 74,
        toMAX = 75,
        toMIN = 76,
        toNULLIF = 77,
        toOCCURS = 78,
        toOPERATION = 79,
        toPI = 80,
        toPOS = 81,
        toPOWER = 82,
        toQUOTEDSTR = 83,
        toRADIANS = 84,
        toRAND = 85,
        toREPEATSTR = 86,
        toREPLACE = 87,
        toRIGHT = 88,
        toROUND = 89,
        toROWCOUNT = 90,
        toROWSAFFECTED = 91,
        toRUNSUM = 92,
        toSENSITIVE = 93,
        toSIGN = 94,
        toSIN = 95,
        toSQRT = 96,
        toSTDDEV = 97,
        toSTMTRESULT = 98,
        toSUBSTRING = 99,
        toSUM = 100,
        toSUMSQUARE = 101,
        toTAN = 102,
        toTRIM = 103,
        toTRIMBOTH = 104,
        toTRIMLEADING = 105,
        toTRIMTRAILING = 106,
        toTRUNCATE = 107,
        toUDF = 108,
        toUPPER = 109,
        toBETWEEN = 110,
        toCONTAINS = 111,
        toCONTAINSANY = 112,
        toIN = 113,
        toISNOTNULL = 114,
        toISNULL = 115,
        toLIKE = 116,
        toNOTBETWEEN = 117,
        toNOTCONTAINS = 118,
        toNOTCONTAINSANY = 119,
        toNOTIN = 120,
        toNOTLIKE = 121,
        toALL = 122,
        toASC = 123,
        toCOLLATE = 124,
        toCORRELATED = 125,
        toCROSSJOIN = 126,
        toDERIVED = 127,
        toDESC = 128,
        toDISTINCT = 129,
        toEXCEPT = 130,
        toEXCEPTALL = 131,
        toINNERJOIN = 132,
        toINTERSECT = 133,
        toINTERSECTALL = 134,
        toJOININDEXTHRESHHOLD = 135,
        toJOINOPTIMIZECOSTS = 136,
        toLEFTOUTERJOIN = 137,
        toNOJOINOPTIMIZE = 138,
        toRANGE = 139,
        toRIGHTOUTERJOIN = 140,
        toUNION = 141,
        toUNIONALL = 142,
        toUNCORRELATED = 143,
        toAFTER = 144,
        toBEFORE = 145,
        toCASCADE = 146,
        toCHECK = 147,
        toCOMPUTED = 148,
        toDEFAULT = 149,
        toDEFAULTIDENTITY = 150,
        toDROPDEFAULT = 151,
        toERROR = 152,
        toFOREIGNKEY = 153,
        toGENERATED = 154,
        toIDENTITY = 155,
        toIFOPTION = 156,
        toIFRESULT = 157,
        toINPUT = 158,
        toINPUTOUTPUT = 159,
        toINSTEADOF = 160,
        toMOVECOLUMN = 161,
        toNAMED = 162,
        toNOBACKUPFILES = 163,
        toOUTPUT = 164,
        toPRIMARYKEY = 165,
        toRESTARTIDENTITY = 166,
        toRESTRICT = 167,
        toRESULT = 168,
        toSETDESC = 169,
        toSETDEFAULT = 170,
        toSETNULL = 171,
        toUNIQUE = 172,
        toABORT = 173,
        toCALL = 174,
        toCASE = 175,
        toCLOSE = 176,
        toCOMMIT = 177,
        toDECLARE = 178,
        toDELETECURSOR = 179,
        toEXECUTE = 180,
        toEXECUTEIMMEDIATE = 181,
        toFETCH = 182,
        toFOR = 183,
        toIF = 184,
        toINSERTCURSOR = 185,
        toITERATE = 186,
        toLEAVE = 187,
        toLOGEVENT = 188,
        toLOOP = 189,
        toOPEN = 190,
        toPREPARE = 191,
        toRAISE = 192,
        toREFRESH = 193,
        toREPEAT = 194,
        toRETRY = 195,
        toRETURN = 196,
        toROLLBACK = 197,
        toSET = 198,
        toSETLOGMSG = 199,
        toSETPROGRESS = 200,
        toSETSTATUSMSG = 201,
        toSTARTTRANS = 202,
        toUNPREPARE = 203,
        toUPDATECURSOR = 204,
        toUSEDB = 205,
        toWHILE = 206,
        toALTER = 207,
        toBACKUPDB = 208,
        toBACKUPSSTORE = 209,
        toCOMPAREDB = 210,
        toCOPYFILE = 211,
        toCREATE = 212,
        toDELETE = 213,
        toDELETEFILE = 214,
        toDISABLE = 215,
        toDISCONNECTSESSION = 216,
        toDROP = 217,
        toEMPTYTABLE = 218,
        toENABLE = 219,
        toEXPORTTABLE = 220,
        toFILESSTORE = 221,
        toGRANT = 222,
        toGRANTPRIVILEGES = 223,
        toGRANTROLES = 224,
        toIMPORTTABLE = 225,
        toINFOCOLLATE = 226,
        toINSERT = 227,
        toLOADDBUPDATES = 228,
        toMIGRATEDB = 229,
        toOPTIMIZETABLE = 230,
        toPUBLISH = 231,
        toREMOVESESSION = 232,
        toRENAME = 233,
        toRENAMEFILE = 234,
        toREPAIRTABLE = 235,
        toRESET = 236,
        toRESTOREDB = 237,
        toREVOKE = 238,
        toREVOKEPRIVILEGES = 239,
        toREVOKEROLES = 240,
        toSAVEDBUPDATES = 241,
        toSELECT = 242,
        toSETDYN = 243,
        toSETMIGRATOR = 244,
        toUNPUBLISH = 245,
        toUPDATE = 246,
        toUPDATESSTORE = 247,
        toVERIFYTABLE = 248
    }

    /// <summary>
    /// Contiguous values 0 to 60 in a byte, with ttNONE at 0 as the default. Appending after
    /// ttWORDGEN keeps every existing number unchanged.
    /// </summary>
    public enum TEDBTokenType : byte
    {
        ttNONE = 0,
        ttARRAY = 1,
        ttARRAYREF = 2,
        ttARRAYELEMENTREF = 3,
        ttAUTHORIZATION = 4,
        ttBACKUP = 5,
        ttBINARY = 6,
        ttBLOCK = 7,
        ttBLOCKCLAUSE = 8,
        ttCLAUSE = 9,
        ttCOLLATION = 10,
        ttCOLLATIONREF = 11,
        ttCOLUMN = 12,
        ttCOLUMNREF = 13,
        ttCONST = 14,
        ttCONSTRAINT = 15,
        ttCONTROL = 16,
        ttCURSOR = 17,
        ttCURSORREF = 18,
        ttDATABASE = 19,
        ttDATATYPE = 20,
        ttDYNPARAM = 21,
        ttDYNPARAMREF = 22,
        ttDYNSTATEMENT = 23,
        ttEXTBINARY = 24,
        ttFILE = 25,
        ttFUNCREF = 26,
        ttFUNCTION = 27,
        ttINDEX = 28,
        ttJOB = 29,
        ttJOIN = 30,
        ttLINKEDCOLUMNREF = 31,
        ttMIGRATOR = 32,
        ttMODULE = 33,
        ttPARAM = 34,
        ttPARAMREF = 35,
        ttPRIVILEGE = 36,
        ttPROCEDURE = 37,
        ttPROCREF = 38,
        ttQUERY = 39,
        ttROLE = 40,
        ttROWCOLUMNREF = 41,
        ttROWVALUE = 42,
        ttROWVARIABLE = 43,
        ttSCRIPT = 44,
        ttSELECTCOLUMN = 45,
        ttSELECTCOLUMNREF = 46,
        ttSTATEMENT = 47,
        ttSTATEMENTREF = 48,
        ttSTORE = 49,
        ttTABLE = 50,
        ttTABLEREF = 51,
        ttTEXTFILTER = 52,
        ttTRIGGER = 53,
        ttUNARY = 54,
        ttUPDATES = 55,
        ttUSER = 56,
        ttVARIABLE = 57,
        ttVARIABLEREF = 58,
        ttVIEW = 59,
        ttWORDGEN = 60
    }

    /// <summary>
    /// wbNormal is 0 and is what an unassigned field of this type holds.
    /// </summary>
    public enum TEDBWriteBehavior : byte
    {
        wbNormal = 0,
        wbWhenFull = 1,
        wbNever = 2
    }
}
