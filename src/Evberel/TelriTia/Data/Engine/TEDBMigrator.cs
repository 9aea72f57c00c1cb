using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {

	[TUnitName("edbconfig")]
	public class TEDBMigrator : TEDBConfigObject, System.IDisposable {
		
		internal string FModuleName;
		internal TEDBModule FModule;
		internal IntPtr FModuleHandle;
		internal TEDBParamValues FParamValues;
		
		/// <summary>
		/// The module is looked up by name only on first use and cached; ResetReferences drops the
		/// cache so the next read looks it up again.
		/// </summary>
		internal TEDBModule GetModule() {
			TEDBModule Result = default(TEDBModule);
			if (FModule == null) {
				FModule = Config.Modules.FindByName(FModuleName, true) as TEDBModule;
			}
			Result = FModule;
			return Result;
		}
		
		internal void SetModule(TEDBModule Value) {
			FModule = Value;
			// Modified is raised only when the name really changes, so assigning the same module
			// again leaves the object unchanged.
			if (!edbstring.SameString(FModule.Name, FModuleName)) {
				FModuleName = FModule.Name;
				Modified = true;
			}
		}
		
		protected internal override string GetTypeName() {
			string Result = default(string);
			Result = "migrator";
			return Result;
		}
		
		protected internal override void ResetReferences() {
			FModule = null;
		}
		
		protected internal bool Disposed_;

		#pragma warning disable 414
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaTEDBMigrator : TEDBConfigObject.ei
		{
			public static MetaTEDBMigrator Instance = new MetaTEDBMigrator();

			public MetaTEDBMigrator() : base()
			{
				FInstanceTypeHandle = typeof(TEDBMigrator).TypeHandle;
				FClassParent = TEDBConfigObject.ei.aay;
			}

			static MetaTEDBMigrator()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBMigrator).TypeHandle);
			}

			public override object xg(TEDBConfig Owner)
			{
				object Result;
				Result = new TEDBMigrator(Owner);
				return Result;
			}

			public virtual object xg()
			{
				object Result;
				Result = new TEDBMigrator();
				return Result;
			}
		}
		#pragma warning restore 414


		public TEDBMigrator(TEDBConfig Owner) : base(Owner) {
			FParamValues = new TEDBParamValues(ConfigCharacterSet);
		}
		
		/// <summary>
		/// Frees the parameter collection once; Disposed_ makes later calls do nothing.
		/// </summary>
		public virtual void Dispose() {
			if (!Disposed_) {
				object FPTemp = FParamValues;
				edbcommon.FreeAndNil(ref FPTemp);
				FParamValues = FPTemp as TEDBParamValues;
				Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public TEDBModule Module {
			get {
				TEDBModule Result = default(TEDBModule);
				Result = GetModule();
				return Result;
			}
			set {
				SetModule(value);
			}
		}

		[Browsable(false)]
		public string ModuleName {
			get {
				string Result = default(string);
				Result = FModuleName;
				return Result;
			}
		}

		[Browsable(false)]
		public TEDBParamValues ParamValues {
			get {
				TEDBParamValues Result = default(TEDBParamValues);
				Result = FParamValues;
				return Result;
			}
		}
		
		/// <summary>
		/// Only the module name is copied; the cached module and any open handle stay with this
		/// object and are found again by name.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject, [Optional, DefaultParameterValue(true)] bool CopyReferences) {
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBMigrator) {
				FModuleName = (FromObject as TEDBMigrator).FModuleName;
			}
		}

		/// <summary>
		/// Two migrators compare equal when their module names match; any other kind of object
		/// never compares equal.
		/// </summary>
		public override bool Compare(TEDBConfigObject ObjectToCompare, [Optional, DefaultParameterValue(true)] bool CompareID) {
			bool Result = default(bool);
			Result = false;
			if (ObjectToCompare is TEDBMigrator) {
				Result = true;
				if (!edbstring.SameString(FModuleName, (ObjectToCompare as TEDBMigrator).FModuleName)) {
					Result = false;
				}
			}
			return Result;
		}

		public override void Save(TEDBMemoryStream Stream, [Optional, DefaultParameterValue(false)] bool CRCOnly) {
			base.Save(Stream, CRCOnly);
			// Only the name is written; Load reads it back in the same order after the base
			// fields.
			Stream.WriteString(FModuleName, 0, false);
		}

		public override void Load(TEDBMemoryStream Stream) {
			base.Load(Stream);
			Stream.ReadString(ref FModuleName, false);
		}

		/// <summary>
		/// Loads and opens the <c>TEDBModule</c> instance that will perform data migration.
		/// </summary>
		public void BeginMigrate() {
			TEDBModule LModule = Module;
			// The module is loaded before it is opened; the same load call is repeated in
			// GetParams so that method also works without BeginMigrate.
			LModule.LoadModule(400);
			FModuleHandle = LModule.OpenModule();
		}
		
		/// <summary>
		/// Closes the <c>TEDBModule</c> instance that was performing data migration.
		/// </summary>
		public void EndMigrate() {
			TEDBModule LModule = Module;
			LModule.CloseModule(ref FModuleHandle);
		}
		
		/// <summary>
		/// Gets the migrator's current input and output parameters, which are stored in the
		/// migrator's ParamValues property.
		/// </summary>
		/// <param name="KeepOpen">
		/// If <c>false</c> and the module was not already open, the <c>TEDBModule</c> instance
		/// is closed again after the parameters have been retrieved.
		/// </param>
		public void GetParams([Optional, DefaultParameterValue(true)] bool KeepOpen) {
			TEDBModule LModule = Module;
			LModule.LoadModule(400);
			bool LCloseModule;
			// A zero handle means no session is open; only a session opened here may be closed
			// again, so a handle opened earlier by BeginMigrate stays open whatever KeepOpen says.
			if (FModuleHandle == IntPtr.Zero) {
				FModuleHandle = LModule.OpenModule();
				LCloseModule = !KeepOpen;
			} else {
				LCloseModule = false;
			}
			try {
				// Cleared first so the collection holds only the parameters the module reports on
				// this call, not leftovers from an earlier call.
				FParamValues.RemoveAll();
				LModule.CallGetParams(FModuleHandle, FParamValues);
			} finally {
				if (LCloseModule) {
					LModule.CloseModule(ref FModuleHandle);
				}
			}
		}
		
		/// <summary>
		/// Sets the migrator's input and output parameters with those specified in the migrator's
		/// ParamValues property.
		/// </summary>
		public void SetParams() {
			// SetParams and the Get methods below use FModuleHandle as it stands; they need
			// BeginMigrate, or GetParams with KeepOpen true, to have opened a session first.
			Module.CallSetParams(FModuleHandle, FParamValues);
		}
		
		public void GetTableNames(TEDBStringsList TableNames) {
			Module.CallGetTableNames(FModuleHandle, TableNames);
		}

		public void GetCreateTableStatement([In] string TableName, ref string CreateTableStatement) {
			Module.CallGetCreateTableStatement(FModuleHandle, TableName, ref CreateTableStatement);
		}

		public void GetIndexNames([In] string TableName, TEDBStringsList IndexNames) {
			Module.CallGetIndexNames(FModuleHandle, TableName, IndexNames);
		}

		public void GetCreateIndexStatement([In] string TableName, [In] string IndexName, ref string CreateIndexStatement) {
			Module.CallGetCreateIndexStatement(FModuleHandle, TableName, IndexName, ref CreateIndexStatement);
		}

		public void GetTriggerNames([In] string TableName, TEDBStringsList TriggerNames) {
			Module.CallGetTriggerNames(FModuleHandle, TableName, TriggerNames);
		}

		public void GetCreateTriggerStatement([In] string TableName, [In] string TriggerName, ref string CreateTriggerStatement) {
			Module.CallGetCreateTriggerStatement(FModuleHandle, TableName, TriggerName, ref CreateTriggerStatement);
		}

		public void GetViewNames(TEDBStringsList ViewNames) {
			Module.CallGetViewNames(FModuleHandle, ViewNames);
		}

		public void GetCreateViewStatement([In] string ViewName, ref string CreateViewStatement) {
			Module.CallGetCreateViewStatement(FModuleHandle, ViewName, ref CreateViewStatement);
		}

		public void GetFunctionNames(TEDBStringsList FunctionNames) {
			Module.CallGetFunctionNames(FModuleHandle, FunctionNames);
		}

		public void GetCreateFunctionStatement([In] string FunctionName, ref string CreateFunctionStatement) {
			Module.CallGetCreateFunctionStatement(FModuleHandle, FunctionName, ref CreateFunctionStatement);
		}

		public void GetProcedureNames(TEDBStringsList ProcedureNames) {
			Module.CallGetProcedureNames(FModuleHandle, ProcedureNames);
		}

		public void GetCreateProcedureStatement([In] string ProcedureName, ref string CreateProcedureStatement) {
			Module.CallGetCreateProcedureStatement(FModuleHandle, ProcedureName, ref CreateProcedureStatement);
		}
		
		public void GetRowsToInsert([In] string TableName, ref int RowsToInsert) {
			Module.CallGetRowsToInsert(FModuleHandle, TableName, ref RowsToInsert);
		}

		public void GetInsertStatement([In] string TableName, ref string InsertStatement) {
			Module.CallGetInsertStatement(FModuleHandle, TableName, ref InsertStatement);
		}
		
		/// <summary>
		/// Loads and opens the module unless a migration session is already open.
		/// </summary>
		public void OpenModule() {
			if (FModuleHandle == IntPtr.Zero) {
				BeginMigrate();
			}
		}

		/// <summary>
		/// Closes the session opened by OpenModule and unloads the module, even when closing fails.
		/// </summary>
		public void CloseModule() {
			if (FModuleHandle != IntPtr.Zero) {
				try {
					EndMigrate();
				} finally {
					Module.UnloadModule();
				}
			}
		}

		/// <summary>
		/// For an object migrator module: the objects to migrate, as Name=Type pairs.
		/// </summary>
		public void GetObjectNames(TEDBStringsList ObjectNames) {
			Module.CallGetObjectNames(FModuleHandle, ObjectNames);
		}

		/// <summary>
		/// The module gives one statement per object, run before the data is migrated. Asked for
		/// the statement to run after the data (AfterData), it returns an empty one, which callers
		/// skip.
		/// </summary>
		public void GetCreateObjectStatement([In] string ObjectName, [In] string ObjectType, bool AfterData, ref string CreateObjectStatement) {
			if (AfterData) {
				CreateObjectStatement = string.Empty;
			} else {
				Module.CallGetCreateObjectStatement(FModuleHandle, ObjectName, ObjectType, ref CreateObjectStatement);
			}
		}

		/// <summary>
		/// Closes the <c>TEDBModule</c> instance that is performing data migration.
		/// </summary>
		public void Close() {
			Module.CloseModule(ref FModuleHandle);
		}

		static TEDBMigrator() {
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
		}

		public TEDBMigrator() {
		}

	}
}
