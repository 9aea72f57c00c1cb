/*
 * Declares delegate types of two kinds. The first kind is module entry points whose parameters
 * carry interop marshaling attributes, so they can be bound to native function pointers. The
 * second kind is handler signatures involving modules, sockets, sessions, threads and expression
 * tokens. Most name-based module delegates come in pairs: an A form that marshals names as ANSI
 * strings and takes its text buffer as a byte array, and a U form that marshals every string as
 * UTF-16. TEDBModuleOpen takes the module handle by ref, and the other handle-taking delegates
 * take it by value as their first argument. Several handler types use ref arguments so a handler
 * can write a value back to the code that raised it.
 */
namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// LPStr sends ObjectName and ObjectType as null-terminated ANSI strings, and LPArray passes
    /// the address of CreateObjectStatement's first byte, so a native callee writes into the
    /// caller's array. The length travels by ref, so the callee can report a number back. The bool
    /// result marshals as a 4-byte Win32 BOOL. These attributes only take effect when the delegate
    /// is bound through Marshal.GetDelegateForFunctionPointer or GetFunctionPointerForDelegate; a
    /// managed-to-managed call ignores them.
    /// </summary>
    public delegate bool TEDBModuleGetCreateObjectA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string ObjectName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string ObjectType, bool PostCreate, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] CreateObjectStatement, ref int CreateObjectStatementLength);
    /// <summary>
    /// U form of the same call: ObjectName, ObjectType and the statement all go as null-terminated
    /// UTF-16 (LPWStr). The statement here is a string rather than a byte array, while the length
    /// stays by ref.
    /// </summary>
    public delegate bool TEDBModuleGetCreateObjectU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string ObjectName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string ObjectType, bool PostCreate, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string CreateObjectStatement, ref int CreateObjectStatementLength);
    /// <summary>
    /// The procedure, table, trigger and view pairs that follow use the same A/U split. The trigger
    /// pair takes two names, TableName and TriggerName, ahead of the statement buffer.
    /// </summary>
    public delegate bool TEDBModuleGetCreateProcedureA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string ProcedureName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] CreateProcedureStatement, ref int CreateProcedureStatementLength);
    public delegate bool TEDBModuleGetCreateProcedureU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string ProcedureName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string CreateProcedureStatement, ref int CreateProcedureStatementLength);
    public delegate bool TEDBModuleGetCreateTableA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] CreateTableStatement, ref int CreateTableStatementLength);
    public delegate bool TEDBModuleGetCreateTableU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string CreateTableStatement, ref int CreateTableStatementLength);
    public delegate bool TEDBModuleGetCreateTriggerA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string TriggerName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] CreateTriggerStatement, ref int CreateTriggerStatementLength);
    public delegate bool TEDBModuleGetCreateTriggerU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TriggerName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string CreateTriggerStatement, ref int CreateTriggerStatementLength);
    public delegate bool TEDBModuleGetCreateViewA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string ViewName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] CreateViewStatement, ref int CreateViewStatementLength);
    public delegate bool TEDBModuleGetCreateViewU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string ViewName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string CreateViewStatement, ref int CreateViewStatementLength);
    /// <summary>
    /// The name-list getters take no name argument, only the buffer and its by-ref length. The
    /// index and trigger name getters further down add a TableName before the buffer.
    /// </summary>
    public delegate bool TEDBModuleGetFunctionNamesA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] FunctionNames, ref int FunctionNamesLength);
    public delegate bool TEDBModuleGetFunctionNamesU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string FunctionNames, ref int FunctionNamesLength);
    public delegate bool TEDBModuleGetIndexNamesA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] IndexNames, ref int IndexNamesLength);
    public delegate bool TEDBModuleGetIndexNamesU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string IndexNames, ref int IndexNamesLength);
    public delegate bool TEDBModuleGetInsertA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] InsertStatement, ref int InsertStatementLength);
    public delegate bool TEDBModuleGetInsertU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string InsertStatement, ref int InsertStatementLength);
    public delegate bool TEDBModuleGetObjectNamesA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] ObjectNames, ref int ObjectNamesLength);
    public delegate bool TEDBModuleGetObjectNamesU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string ObjectNames, ref int ObjectNamesLength);
    /// <summary>
    /// Has no A/U pair because ParamData is a raw byte array; like the other getters, its size is
    /// passed by ref.
    /// </summary>
    public delegate bool TEDBModuleGetParams(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] ParamData, ref int ParamDataSize);
    public delegate bool TEDBModuleGetProcedureNamesA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] ProcedureNames, ref int ProcedureNamesLength);
    public delegate bool TEDBModuleGetProcedureNamesU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string ProcedureNames, ref int ProcedureNamesLength);
    /// <summary>
    /// The only output here is RowsToInsert, an int passed by ref for the callee to set; no buffer
    /// is involved.
    /// </summary>
    public delegate bool TEDBModuleGetRowsToInsertA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string TableName, ref int RowsToInsert);
    public delegate bool TEDBModuleGetRowsToInsertU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TableName, ref int RowsToInsert);
    public delegate bool TEDBModuleGetTableNamesA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] TableNames, ref int TableNamesLength);
    public delegate bool TEDBModuleGetTableNamesU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TableNames, ref int TableNamesLength);
    public delegate bool TEDBModuleGetTriggerNamesA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] TriggerNames, ref int TriggerNamesLength);
    public delegate bool TEDBModuleGetTriggerNamesU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TriggerNames, ref int TriggerNamesLength);
    public delegate bool TEDBModuleGetViewNamesA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] ViewNames, ref int ViewNamesLength);
    public delegate bool TEDBModuleGetViewNamesU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string ViewNames, ref int ViewNamesLength);
    public delegate void TEDBNotifyEvent(object Sender);
    /// <summary>
    /// This validator and the next take no module handle, just an int, and return a bool.
    /// </summary>
    public delegate bool TEDBModuleValidate(int TypeOfModule);
    public delegate bool TEDBModuleValidateCharSet(int CharacterSet);
    /// <summary>
    /// Receives both the module and the exception raised while loading it.
    /// </summary>
    public delegate void TEDBModuleLoadErrorEvent(TEDBModule Module, System.Exception LoadException);
    public delegate void TEDBModuleLoadEvent(TEDBModule Module);
    /// <summary>
    /// The only delegate with ModuleHandle by ref: the callee writes the handle into the caller's
    /// IntPtr, the same type the other module delegates take by value.
    /// </summary>
    public delegate bool TEDBModuleOpen(ref System.IntPtr ModuleHandle);
    /// <summary>
    /// Same shape as TEDBModuleGetParams: a byte array plus a by-ref size.
    /// </summary>
    public delegate bool TEDBModuleOutputParams(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] ParamData, ref int ParamDataSize);
    /// <summary>
    /// Text output in A form, as bytes with a by-ref length; the next delegate is the UTF-16 string
    /// form.
    /// </summary>
    public delegate bool TEDBModuleOutputTextA(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] TextData, ref int TextLength);
    public delegate bool TEDBModuleOutputTextU(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TextData, ref int TextLength);
    /// <summary>
    /// ParamDataSize is by value here, unlike the get and output variants, so a callee of this type
    /// cannot report a size back.
    /// </summary>
    public delegate bool TEDBModuleSetParams(System.IntPtr ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] ParamData, int ParamDataSize);
    public delegate void TEDBModuleUnloadEvent(TEDBModule Module);
    public delegate void TEDBObjectRemovedEvent(TEDBConfigObject ConfigObject);
    /// <summary>
    /// Returns nothing, so any result an evaluator of this type produces has to go through the
    /// token it receives.
    /// </summary>
    public delegate void TEDBOperatorEvaluator(TEDBExprToken Token);
    /// <summary>
    /// ParameterData is typed object and ParameterType is a bare int beside it, so a handler has to
    /// check or cast the data itself.
    /// </summary>
    public delegate void TEDBParamFoundEvent(string ParamName, int ParameterType, object ParameterData);
    /// <summary>
    /// Continue is by ref. When several handlers are attached, each sees the value the previous one
    /// left, and the raiser reads the last value written.
    /// </summary>
    public delegate void TEDBProgressEvent(int PercentDone, ref bool Continue);
    public delegate void TEDBReferencedTableManagerEvent(TEDBQueryManager QueryManager, TEDBTableManager TableManager);
    public delegate void TEDBRemoteSessionProgressEvent(int NumBytes, int PercentDone);
    /// <summary>
    /// StayConnected works the same way: the raiser reads whatever the last handler left in it.
    /// </summary>
    public delegate void TEDBRemoteSessionTimeoutEvent(ref bool StayConnected);
    /// <summary>
    /// ViewToRemove is by ref, so a handler can swap in another view object or set it to null, and
    /// the raiser sees that change.
    /// </summary>
    public delegate void TEDBRemoveTemporaryViewEvent(ref TEDBView ViewToRemove);
    public delegate void TEDBServerEngineManagerProcedureEvent(TEDBServerEngineManagerProcedure ServerProcedure);
    /// <summary>
    /// Client details arrive as separate arguments. ClientVersion is a Borland.Delphi.Currency
    /// while ClientBuild is an int, and Trace is the last argument.
    /// </summary>
    public delegate void TEDBServerEngineManagerTraceEvent(Borland.Delphi.Currency ClientVersion, int ClientBuild, string ClientType, string ClientAddress, string ClientProcessName, string ClientName, string ClientDescription, int ClientThreadID, bool ClientEncrypted, TEDBCommsTrace Trace);
    public delegate void TEDBServerSessionManagerEvent(TEDBServerSessionManagerEventType EventType, TEDBServerSessionManager SessionManager);
    /// <summary>
    /// AllowLogin is the handler's answer, written back through ref. ReleaseNumber and BuildNumber
    /// use the same Currency and int types as the trace event's version fields.
    /// </summary>
    public delegate void TEDBServerSessionManagerLoginEvent(string UserName, string UserPassword, string ProcessName, int ThreadID, Borland.Delphi.Currency ReleaseNumber, int BuildNumber, ref bool AllowLogin);
    /// <summary>
    /// ErrorCode is by ref, so a handler can change the code the raiser sees after the call.
    /// </summary>
    public delegate void TEDBSocketErrorEvent(object Sender, TEDBSocketWrapper SocketWrapper, TEDBSocketError Error, ref int ErrorCode);
    public delegate void TEDBSocketEventEvent(object Sender, TEDBSocketWrapper SocketWrapper, TEDBSocketEvent SocketEvent);
    public delegate void TEDBSocketNotifyEvent(object Sender, TEDBSocketWrapper Socket);
    /// <summary>
    /// Returns a token. With a multicast delegate, only the last handler's return value reaches the
    /// caller.
    /// </summary>
    public delegate TEDBExprToken TEDBStatementEvaluator(TEDBExprToken Token);
    /// <summary>
    /// Takes the TEDBParseOptions bit set, so options combine with |; for example,
    /// poAllowParameters | poAllowQueries is 0x4 | 0x40 = 0x44.
    /// </summary>
    public delegate TEDBExprToken TEDBStatementParser(TEDBParseOptions ParseOptions);
    public delegate void TEDBStatementValidater(TEDBExprToken Token);
    public delegate void TEDBStatusMessageEvent(string StatusMessage);
    /// <summary>
    /// No arguments and no result.
    /// </summary>
    public delegate void TEDBThreadMethod();
    public delegate void TEDBThreadNotifyEvent(object Sender, TEDBServerClientThread Thread);
    /// <summary>
    /// Like TEDBStatusMessageEvent, with an added UserStatus flag.
    /// </summary>
    public delegate void TEDBUserStatusMessageEvent(string StatusMessage, bool UserStatus);
}
