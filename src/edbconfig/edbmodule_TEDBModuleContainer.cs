/*
 * Declares the delegate signatures through which native module functions are called, with strings
 * marshaled as null-terminated UTF-16 (LPWStr) and byte arrays as plain pointers (LPArray). Except
 * for TEDBModuleValidateFunction, each takes an Int32 module handle first, and only
 * TEDBModuleOpenFunction takes it by ref, so it alone can set it. Most delegates pair a string or
 * byte buffer with an Int32 length taken by ref, so the callee can write a length back. Every
 * delegate returns bool, which without MarshalAs marshals as the 4-byte Win32 BOOL.
 */
using System.Runtime.InteropServices;
using System;
using Borland.Delphi;
using edbfilemgr;
using edbfstream;
using edbsystemmgr;
namespace edbconfig {
	/// <summary>
	/// ParamData holds the routine's parameters as bytes; an LPArray passes only a pointer, so
	/// ParamDataSize is the only way the callee learns how many bytes there are.
	/// </summary>
	public delegate bool TEDBModuleCallRoutineFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string RoutineName, [ MarshalAs(UnmanagedType.LPArray) ] System.Byte[] ParamData, System.Int32 ParamDataSize);
	public delegate bool TEDBModuleCallTextFilterFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TypeName, [ MarshalAs(UnmanagedType.LPWStr) ] string TextData, System.Int32 TextLength);
	/// <summary>
	/// Besides the text and word buffers with their lengths, ResultWordLength and Position go by
	/// ref, so the callee can write both back; SearchWords, a plain bool, marshals as a 4-byte
	/// BOOL.
	/// </summary>
	public delegate bool TEDBModuleCallWordGeneratorFunction(System.Int32 ModuleHandle, System.Int32 Collation, [ MarshalAs(UnmanagedType.LPWStr) ] string TextData, System.Int32 TextLength, [ MarshalAs(UnmanagedType.LPWStr) ] string WordData, System.Int32 WordLength, ref System.Int32 ResultWordLength, ref System.Int32 Position, System.Boolean SearchWords);
	public delegate bool TEDBModuleCloseFunction(System.Int32 ModuleHandle);
	/// <summary>
	/// ErrorMsg is a buffer whose length goes by ref, the shape that the statement, name list,
	/// insert and output text delegates repeat.
	/// </summary>
	public delegate bool TEDBModuleErrorMsgFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string ErrorMsg, ref System.Int32 ErrorMsgLength);
	/// <summary>
	/// The six create-statement delegates share one shape, a name or names followed by a statement
	/// buffer and its ref length; the index and trigger forms take the table name before their own
	/// name.
	/// </summary>
	public delegate bool TEDBModuleGetCreateFunctionFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string FunctionName, [ MarshalAs(UnmanagedType.LPWStr) ] string CreateFunctionStatement, ref System.Int32 CreateFunctionStatementLength);
	public delegate bool TEDBModuleGetCreateIndexFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TableName, [ MarshalAs(UnmanagedType.LPWStr) ] string IndexName, [ MarshalAs(UnmanagedType.LPWStr) ] string CreateIndexStatement, ref System.Int32 CreateIndexStatementLength);
	public delegate bool TEDBModuleGetCreateProcedureFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string ProcedureName, [ MarshalAs(UnmanagedType.LPWStr) ] string CreateProcedureStatement, ref System.Int32 CreateProcedureStatementLength);
	public delegate bool TEDBModuleGetCreateTableFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TableName, [ MarshalAs(UnmanagedType.LPWStr) ] string CreateTableStatement, ref System.Int32 CreateTableStatementLength);
	public delegate bool TEDBModuleGetCreateTriggerFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TableName, [ MarshalAs(UnmanagedType.LPWStr) ] string TriggerName, [ MarshalAs(UnmanagedType.LPWStr) ] string CreateTriggerStatement, ref System.Int32 CreateTriggerStatementLength);
	public delegate bool TEDBModuleGetCreateViewFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string ViewName, [ MarshalAs(UnmanagedType.LPWStr) ] string CreateViewStatement, ref System.Int32 CreateViewStatementLength);
	/// <summary>
	/// Like the procedure, table and view name lists, this takes only a names buffer and its ref
	/// length.
	/// </summary>
	public delegate bool TEDBModuleGetFunctionNamesFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string FunctionNames, ref System.Int32 FunctionNamesLength);
	/// <summary>
	/// Index and trigger name lists are scoped by a table name passed before the buffer.
	/// </summary>
	public delegate bool TEDBModuleGetIndexNamesFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TableName, [ MarshalAs(UnmanagedType.LPWStr) ] string IndexNames, ref System.Int32 IndexNamesLength);
	public delegate bool TEDBModuleGetInsertFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TableName, [ MarshalAs(UnmanagedType.LPWStr) ] string InsertStatement, ref System.Int32 InsertStatementLength);
	/// <summary>
	/// ParamDataSize goes by ref here and in OutputParams, but by value in SetParams and
	/// CallRoutine, where only the caller supplies bytes.
	/// </summary>
	public delegate bool TEDBModuleGetParamsFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPArray) ] System.Byte[] ParamData, ref System.Int32 ParamDataSize);
	public delegate bool TEDBModuleGetProcedureNamesFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string ProcedureNames, ref System.Int32 ProcedureNamesLength);
	/// <summary>
	/// RowsToInsert goes by ref with no buffer, so this Int32 is the only value the callee can hand
	/// back.
	/// </summary>
	public delegate bool TEDBModuleGetRowsToInsertFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TableName, ref System.Int32 RowsToInsert);
	public delegate bool TEDBModuleGetTableNamesFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TableNames, ref System.Int32 TableNamesLength);
	public delegate bool TEDBModuleGetTriggerNamesFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TableName, [ MarshalAs(UnmanagedType.LPWStr) ] string TriggerNames, ref System.Int32 TriggerNamesLength);
	public delegate bool TEDBModuleGetViewNamesFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string ViewNames, ref System.Int32 ViewNamesLength);
	public delegate bool TEDBModuleOpenFunction(ref System.Int32 ModuleHandle);
	public delegate bool TEDBModuleOutputParamsFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPArray) ] System.Byte[] ParamData, ref System.Int32 ParamDataSize);
	public delegate bool TEDBModuleOutputTextFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPWStr) ] string TextData, ref System.Int32 TextLength);
	public delegate bool TEDBModuleSetParamsFunction(System.Int32 ModuleHandle, [ MarshalAs(UnmanagedType.LPArray) ] System.Byte[] ParamData, System.Int32 ParamDataSize);
	/// <summary>
	/// Takes a module type code in place of a handle, so it needs no opened module.
	/// </summary>
	public delegate bool TEDBModuleValidateFunction(System.Int32 TypeOfModule);
} // end of namespace edbconfig
