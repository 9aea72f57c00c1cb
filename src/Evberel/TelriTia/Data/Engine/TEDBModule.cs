/*
 * Wraps a native library registered as a module in the configuration. It loads the library from
 * the configuration path, binds its exported entry points to delegates, and forwards routine, text
 * filter, word generator, parameter and migration calls to it. A caller first loads the library
 * for one type with LoadModule, which validates it and binds that type's calls, then takes a
 * handle from OpenModule, makes calls with that handle and returns it through CloseModule. Data
 * crosses the boundary through the shared FParamsStream buffer or through a two-call exchange,
 * where the module first reports a length and then fills a buffer of that size. Failures end in
 * ModuleError, which raises EEDBException, and FOpenHandleCount keeps UnloadModule from freeing
 * the library while handles are open.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("edbconfig")]
	public partial class TEDBModule : TEDBLockableConfigObject, IDisposable
	{
		/// <summary>
		/// Class object for TEDBModule: one static Instance records the instance type and the
		/// parent class object, and its xg overloads build new modules with or without an owning
		/// configuration.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class TEDBModuleClass : TEDBLockableConfigObject.ek
		{
			#region Static constructor
			static TEDBModuleClass()
			{
				Instance = new TEDBModuleClass();
				// Forces TEDBModule's static constructor, which in turn runs the edbconfig unit's
				// class constructor, so reaching the class object also initializes that unit.
				RuntimeHelpers.RunClassConstructor(typeof(TEDBModule).TypeHandle);
			}
			#endregion
			public static TEDBModuleClass Instance;
			public TEDBModuleClass()
			{
				FInstanceTypeHandle = typeof(TEDBModule).TypeHandle;
				FClassParent = TEDBLockableConfigObject.ek.aba;
			}
			/// <summary>
			/// Goes through the constructor that takes an Owner, which is the one that creates
			/// FParamsStream.
			/// </summary>
			public override object xg(TEDBConfig Owner)
			{
				object temp = new TEDBModule(Owner);
				return temp;
			}
			/// <summary>
			/// Builds a module without an owner; such a module has no FParamsStream, so its
			/// parameter calls have no buffer to work with.
			/// </summary>
			public virtual object xg()
			{
				object temp = new TEDBModule();
				return temp;
			}
		}
		/// <summary>
		/// Kept in memory and marked modified by SetVersion, but Save does not write it and Load
		/// does not read it.
		/// </summary>
		internal string FVersion;
		/// <summary>
		/// File name of the library, joined to ModulePath when loading; the ModuleName and Path
		/// properties both read and write this field.
		/// </summary>
		internal string FModuleName;
		/// <summary>
		/// Library handle from LoadLibrary; zero means not loaded, and LoadModuleInstance,
		/// LoadModule and UnloadModule test it before acting.
		/// </summary>
		internal IntPtr FModuleInstance;
		/// <summary>
		/// Delegates bound to the library's exports. SetupFunctions binds only those for the type
		/// passed to it, and each Call method tests its delegate for null before using it.
		/// </summary>
		internal TEDBModuleValidateFunction FValidateFunction;
		internal TEDBModuleOpenFunction FOpenFunction;
		internal TEDBModuleCallRoutineFunction FCallRoutineFunction;
		internal TEDBModuleOutputParamsFunction FOutputParamsFunction;
		internal TEDBModuleCallTextFilterFunction FCallTextFilterFunction;
		internal TEDBModuleOutputTextFunction FOutputTextFunction;
		internal TEDBModuleCallWordGeneratorFunction FCallWordGeneratorFunction;
		internal TEDBModuleGetParamsFunction FGetParamsFunction;
		internal TEDBModuleSetParamsFunction FSetParamsFunction;
		internal TEDBModuleGetTableNamesFunction FGetTableNamesFunction;
		internal TEDBModuleGetCreateTableFunction FGetCreateTableFunction;
		internal TEDBModuleGetIndexNamesFunction FGetIndexNamesFunction;
		internal TEDBModuleGetCreateIndexFunction FGetCreateIndexFunction;
		internal TEDBModuleGetTriggerNamesFunction FGetTriggerNamesFunction;
		internal TEDBModuleGetCreateTriggerFunction FGetCreateTriggerFunction;
		internal TEDBModuleGetViewNamesFunction FGetViewNamesFunction;
		internal TEDBModuleGetCreateViewFunction FGetCreateViewFunction;
		internal TEDBModuleGetFunctionNamesFunction FGetFunctionNamesFunction;
		internal TEDBModuleGetCreateFunctionFunction FGetCreateFunctionFunction;
		internal TEDBModuleGetProcedureNamesFunction FGetProcedureNamesFunction;
		internal TEDBModuleGetCreateProcedureFunction FGetCreateProcedureFunction;
		internal TEDBModuleGetRowsToInsertFunction FGetRowsToInsertFunction;
		internal TEDBModuleGetInsertFunction FGetInsertFunction;
		internal TEDBModuleErrorMsgFunction FErrorMsgFunction;
		internal TEDBModuleCloseFunction FCloseFunction;
		internal TEDBModuleValidateCharSetFunction FValidateCharSetFunction;
		internal TEDBModuleGetObjectNamesFunction FGetObjectNamesFunction;
		internal TEDBModuleGetCreateObjectFunction FGetCreateObjectFunction;
		/// <summary>
		/// Scratch buffer shared by every parameter exchange with the module, so each exchange
		/// overwrites the previous one's bytes; only the constructor that takes an Owner creates
		/// it.
		/// </summary>
		internal TEDBMemoryStream FParamsStream;
		/// <summary>
		/// Output of the last text filter call, filled by ReadOutputText and exposed read-only
		/// through Text.
		/// </summary>
		internal string FText;
		/// <summary>
		/// Persisted slot number that places this module's window in the lock file; see
		/// GetLockOffset.
		/// </summary>
		internal int FLockSlot;
		/// <summary>
		/// Number of handles returned by OpenModule and not yet passed to CloseModule; while it is
		/// above zero, UnloadModule leaves the library loaded.
		/// </summary>
		internal int FOpenHandleCount;
		protected internal bool Disposed_;
		static TEDBModule()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
		}
		public TEDBModule()
		{
		}
		/// <summary>
		/// SameString decides equality, so setting an equal value leaves Modified untouched.
		/// </summary>
		internal void SetVersion([In] string Value)
		{
			if (!edbstring.SameString(Value, this.FVersion))
			{
				this.FVersion = Value;
				this.Modified = true;
			}
		}
		/// <summary>
		/// The library loaded under the old name is unloaded before the name changes, subject to
		/// the open-handle check in UnloadModule; an equal name changes nothing.
		/// </summary>
		internal void SetModuleName([In] string Value)
		{
			if (!edbstring.SameString(Value, this.FModuleName))
			{
				this.UnloadModule();
				this.FModuleName = Value;
				this.Modified = true;
			}
		}
		/// <summary>
		/// Loads the library once and binds the entry points every module type needs. If
		/// LoadLibrary returns zero, nothing is bound and the caller decides how to report it:
		/// LoadModule reports the OS error, and GetModuleType checks whether the file exists.
		/// </summary>
		internal void LoadModuleInstance()
		{
			if (this.FModuleInstance == IntPtr.Zero)
			{
				// The path is ModulePath with a trailing backslash ensured, followed by the file
				// name; for example, a path of C:\Data and a name of m.dll give C:\Data\m.dll.
				this.FModuleInstance = Units.edbconfig.LoadLibrary(edbfilemgr.IncludeTrailingBackslash(this.ModulePath) + this.FModuleName);
				if (this.FModuleInstance != IntPtr.Zero)
				{
					// The four required entry points are bound straight from GetProcAddress:
					// validation, opening a handle, fetching an error message and closing a
					// handle.
					this.FValidateFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "ValidateEDBModule"), typeof(TEDBModuleValidateFunction)) as TEDBModuleValidateFunction;
					this.FOpenFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "OpenEDBModule"), typeof(TEDBModuleOpenFunction)) as TEDBModuleOpenFunction;
					this.FErrorMsgFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBModuleErrorMsg"), typeof(TEDBModuleErrorMsgFunction)) as TEDBModuleErrorMsgFunction;
					this.FCloseFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "CloseEDBModule"), typeof(TEDBModuleCloseFunction)) as TEDBModuleCloseFunction;
					// The character set check may be absent from the library, so
					// GetOptionalFunction binds it and leaves null when it is missing;
					// ModuleCharSetName tests for that null.
					this.FValidateCharSetFunction = this.GetOptionalFunction("ValidateEDBModuleCharSet", typeof(TEDBModuleValidateCharSetFunction)) as TEDBModuleValidateCharSetFunction;
				}
			}
		}
		/// <summary>
		/// Binds the entry points that belong to one module type. LoadModule calls it only after
		/// the module has accepted that type through its validate call, and a type value other than
		/// 100, 200, 300 or 400 binds nothing.
		/// </summary>
		internal void SetupFunctions(int TypeOfModule)
		{
		    switch (TypeOfModule)
		    {
		        case 100:
					// Type 100, named External Routines by GetModuleTypeName, needs the routine
					// call and the call that returns output parameters; CallRoutine and
					// ReadOutputParams use them.
					this.FCallRoutineFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "CallEDBRoutine"), typeof(TEDBModuleCallRoutineFunction)) as TEDBModuleCallRoutineFunction;
					this.FOutputParamsFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBOutputParams"), typeof(TEDBModuleOutputParamsFunction)) as TEDBModuleOutputParamsFunction;
					break;
		        case 200:
					// Type 200 binds the filter call and the call that hands back the filtered
					// text, used by CallTextFilter and ReadOutputText.
					this.FCallTextFilterFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "CallEDBTextFilter"), typeof(TEDBModuleCallTextFilterFunction)) as TEDBModuleCallTextFilterFunction;
					this.FOutputTextFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBOutputText"), typeof(TEDBModuleOutputTextFunction)) as TEDBModuleOutputTextFunction;
					break;
		        case 300:
					this.FCallWordGeneratorFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "CallEDBWordGenerator"), typeof(TEDBModuleCallWordGeneratorFunction)) as TEDBModuleCallWordGeneratorFunction;
					break;
		        case 400:
					// Type 400 binds every name-list and statement call directly through
					// GetProcAddress, unlike the two object calls bound through
					// GetOptionalFunction below.
					this.FGetParamsFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBParams"), typeof(TEDBModuleGetParamsFunction)) as TEDBModuleGetParamsFunction;
					this.FSetParamsFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "SetEDBParams"), typeof(TEDBModuleSetParamsFunction)) as TEDBModuleSetParamsFunction;
					this.FGetTableNamesFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBTableNames"), typeof(TEDBModuleGetTableNamesFunction)) as TEDBModuleGetTableNamesFunction;
					this.FGetCreateTableFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBCreateTableStatement"), typeof(TEDBModuleGetCreateTableFunction)) as TEDBModuleGetCreateTableFunction;
					this.FGetIndexNamesFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBIndexNames"), typeof(TEDBModuleGetIndexNamesFunction)) as TEDBModuleGetIndexNamesFunction;
					this.FGetCreateIndexFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBCreateIndexStatement"), typeof(TEDBModuleGetCreateIndexFunction)) as TEDBModuleGetCreateIndexFunction;
					this.FGetTriggerNamesFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBTriggerNames"), typeof(TEDBModuleGetTriggerNamesFunction)) as TEDBModuleGetTriggerNamesFunction;
					this.FGetCreateTriggerFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBCreateTriggerStatement"), typeof(TEDBModuleGetCreateTriggerFunction)) as TEDBModuleGetCreateTriggerFunction;
					this.FGetViewNamesFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBViewNames"), typeof(TEDBModuleGetViewNamesFunction)) as TEDBModuleGetViewNamesFunction;
					this.FGetCreateViewFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBCreateViewStatement"), typeof(TEDBModuleGetCreateViewFunction)) as TEDBModuleGetCreateViewFunction;
					this.FGetFunctionNamesFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBFunctionNames"), typeof(TEDBModuleGetFunctionNamesFunction)) as TEDBModuleGetFunctionNamesFunction;
					this.FGetCreateFunctionFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBCreateFunctionStatement"), typeof(TEDBModuleGetCreateFunctionFunction)) as TEDBModuleGetCreateFunctionFunction;
					this.FGetProcedureNamesFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBProcedureNames"), typeof(TEDBModuleGetProcedureNamesFunction)) as TEDBModuleGetProcedureNamesFunction;
					this.FGetCreateProcedureFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBCreateProcedureStatement"), typeof(TEDBModuleGetCreateProcedureFunction)) as TEDBModuleGetCreateProcedureFunction;
					this.FGetRowsToInsertFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBRowsToInsert"), typeof(TEDBModuleGetRowsToInsertFunction)) as TEDBModuleGetRowsToInsertFunction;
					this.FGetInsertFunction = Marshal.GetDelegateForFunctionPointer(Units.edbconfig.GetProcAddress(this.FModuleInstance, "GetEDBInsertStatement"), typeof(TEDBModuleGetInsertFunction)) as TEDBModuleGetInsertFunction;
					// A migrator that exports the object calls migrates every object by name and
					// type; the others are asked for tables, views, functions and procedures.
					this.FGetObjectNamesFunction = this.GetOptionalFunction("GetEDBObjectNames", typeof(TEDBModuleGetObjectNamesFunction)) as TEDBModuleGetObjectNamesFunction;
					this.FGetCreateObjectFunction = this.GetOptionalFunction("GetEDBCreateObjectStatement", typeof(TEDBModuleGetCreateObjectFunction)) as TEDBModuleGetCreateObjectFunction;
					break;
		    }
		}
		/// <summary>
		/// Fetches output parameters after a routine call in two calls over FParamsStream. The
		/// first call, with a null buffer, reports BytesNeeded; the stream is sized to exactly that
		/// and rewound; the second call fills its memory. Only the output parameters are then read
		/// back into ParamValues, in list order.
		/// </summary>
		internal void ReadOutputParams(IntPtr ModuleHandle, TEDBParamValues ParamValues)
		{
		    int BytesNeeded = default;
		    if (this.FOutputParamsFunction == null)
		    {
		        // An unbound delegate is reported as a failed call, naming the entry point and the
		        // OS error from GetLastError.
		        this.ModuleCallError("GetEDBOutputParams", Borland.Delphi.Units.System.GetLastError());
		    }
		    else if (!this.FOutputParamsFunction(ModuleHandle, null, ref BytesNeeded))
		    {
		        // A false return from the module becomes an exception carrying the module's own
		        // message.
		        this.GetErrorMsg(ModuleHandle);
		    }
		    else
		    {
		        // Gives the second call a buffer of exactly the reported length; for example, 48
		        // bytes reported means 48 bytes of stream memory.
		        this.FParamsStream.Size = BytesNeeded;
		        // Rewinds so LoadOutputParams reads from the first byte the module wrote, not from
		        // wherever the previous use of the shared stream left the position.
		        this.FParamsStream.Position = 0;
		        if (!this.FOutputParamsFunction(ModuleHandle, this.FParamsStream.Memory, ref BytesNeeded))
		        {
		            this.GetErrorMsg(ModuleHandle);
		        }
		        else
		        {
		            ParamValues.LoadOutputParams(this.FParamsStream);
		        }
		    }
		}
		/// <summary>
		/// Turns a failed module call into an exception with the module's own text. It asks
		/// GetEDBModuleErrorMsg for the message length, builds a string of that length, fetches the
		/// message into it and passes it to ModuleError. If a call to the error entry point itself
		/// fails, the OS error is raised through ModuleCallError instead.
		/// </summary>
		internal void GetErrorMsg(IntPtr ModuleHandle)
		{
		    string Msg = default;
		    if (ModuleHandle != IntPtr.Zero)
		    {
		        if (this.FErrorMsgFunction == null)
		        {
		            this.ModuleCallError("GetEDBModuleErrorMsg", Borland.Delphi.Units.System.GetLastError());
		        }
		        else
		        {
		            int MsgLength = 0;
		            // First call with a null buffer: the module only writes the message length
		            // into MsgLength.
		            if (!this.FErrorMsgFunction(ModuleHandle, null, ref MsgLength))
		            {
		                this.ModuleCallError("GetEDBModuleErrorMsg", Borland.Delphi.Units.System.GetLastError());
		            }
		            else
		            {
		                if (Msg == null)
		                {
		                    Msg = string.Empty;
		                }
		                // Msg is empty here, so a reported length of 20 pads it to 20 spaces,
		                // while a length of 0 takes the Substring branch and leaves it empty.
		                if (MsgLength > Msg.Length)
		                {
		                    Msg = Msg.PadRight(MsgLength);
		                }
		                else
		                {
		                    Msg = Msg.Substring(0, MsgLength);
		                }
		                // Second call: the module fills the prepared buffer, which ModuleError
		                // then receives as the message.
		                if (!this.FErrorMsgFunction(ModuleHandle, Msg, ref MsgLength))
		                {
		                    this.ModuleCallError("GetEDBModuleErrorMsg", Borland.Delphi.Units.System.GetLastError());
		                }
		                else
		                {
		                    this.ModuleError(Msg);
		                }
		            }
		        }
		    }
		}
		/// <summary>
		/// Probes the library to learn which type it accepts, loading it just for the probe when
		/// needed; the ModuleType property runs this on every read.
		/// </summary>
		internal int GetModuleType()
		{
		    int result = default;
		    // Records whether the library was already loaded, so the finally block unloads it only
		    // when this probe loaded it and leaves a library a caller had loaded in place.
		    var ModuleLoaded = this.FModuleInstance != IntPtr.Zero;
		    try
		    {
		        this.LoadModuleInstance();
		        // Without the validate call, no type is tried and the result stays 0.
		        if ((this.FModuleInstance != IntPtr.Zero) && (this.FValidateFunction != null))
		        {
		            // Types are tried in the order 100, 200, 300, 400 and the first one the module
		            // accepts wins; a module that accepts none, or whose library cannot be loaded,
		            // yields 0, and a library file that does not exist yields 10.
		            if (this.FValidateFunction(100))
		            {
		                result = 100;
		            }
		            else if (this.FValidateFunction(200))
		            {
		                result = 200;
		            }
		            else if (this.FValidateFunction(300))
		            {
		                result = 300;
		            }
		            else if (this.FValidateFunction(400))
		            {
		                result = 400;
		            }
		        }
		        else if ((this.FModuleInstance == IntPtr.Zero) && !System.IO.File.Exists(edbfilemgr.IncludeTrailingBackslash(this.ModulePath) + this.FModuleName))
		        {
		            result = TEDBModuleType.mtNone;
		        }
		    }
		    finally
		    {
		        if (!ModuleLoaded)
		        {
		            this.UnloadModule();
		        }
		    }
		    return result;
		}
		/// <summary>
		/// Maps ModuleType to a display name, which runs the probe again; any other value,
		/// including 0, gives an empty string.
		/// </summary>
		internal string GetModuleTypeName()
		{
		    string result = "";
		    switch (this.ModuleType)
		    {
		        case 100:
					result = "External Routines";
					break;
		        case 200:
					result = "Text Filter";
					break;
		        case 300:
					result = "Word Generator";
					break;
		        case 400:
					result = "Migrator";
					break;
		    }
		    return result;
		}
		protected internal override string GetTypeName()
		{
			string result = "module";
			return result;
		}
		protected internal override void AssignID()
		{
		}
		/// <summary>
		/// Raises code 202 for every failure reported through it, filling the three placeholders
		/// with TypeName, Name and Msg in that order. Because it throws, code after a call to it,
		/// or to the helpers below that end in it, does not run unless it is overridden.
		/// </summary>
		protected internal virtual void ModuleError([In] string Msg)
		{
			throw new EEDBException(202, edbstring.FormatString("An error occurred with the %s %s (%s)", new string[]
			{
				this.TypeName,
				this.Name,
				Msg
			}));
		}
		/// <summary>
		/// Reports a failed LoadLibrary, with the OS error code turned into text by OSErrorMessage.
		/// </summary>
		protected internal virtual void ModuleLoadOSError(int OSErrorCode)
		{
			this.ModuleError(edbstring.FormatString("The module could not be loaded (OS Error: %s)", new string[]
			{
				edbenv.OSErrorMessage(OSErrorCode)
			}));
		}
		/// <summary>
		/// Used both when an entry point is unbound and when a call to fetch the error message
		/// fails, with the code taken from GetLastError right before.
		/// </summary>
		protected internal virtual void ModuleCallError([In] string FunctionName, int OSErrorCode)
		{
			this.ModuleError(edbstring.FormatString("An error occurred with the module call %s (OS Error: %s)", new string[]
			{
				FunctionName,
				edbenv.OSErrorMessage(OSErrorCode)
			}));
		}
		protected internal virtual void ModuleLoadValidateError()
		{
			this.ModuleError("The module could not be loaded because it is not a valid TelriTia module or it is not the correct type of TelriTia module");
		}
		/// <summary>
		/// The directory the library is loaded from is the owning configuration's Path.
		/// </summary>
		protected internal virtual string GetModulePath()
		{
			string result = this.FConfig.Path;
			return result;
		}
		/// <summary>
		/// Releasing this object's references unloads its library, subject to the open handle
		/// count.
		/// </summary>
		protected internal override void ResetReferences()
		{
			this.UnloadModule();
		}
        /// <summary>
        /// Only this constructor creates FParamsStream, using the configuration's character set, so
        /// parameter calls need a module built with an owner.
        /// </summary>
        public TEDBModule(TEDBConfig Owner) : base(Owner)
        {
            this.FParamsStream = new TEDBMemoryStream(this.ConfigCharacterSet);
        }
        /// <summary>
        /// Disposed_ makes repeated calls do nothing. The library is unloaded before the stream is
        /// freed, and the value FreeAndNil hands back through its ref argument is stored back into
        /// the field.
        /// </summary>
        public virtual void Dispose()
        {
            if (!this.Disposed_)
            {
                this.UnloadModule();
                object temp = this.FParamsStream;
                edbcommon.FreeAndNil(ref temp);
                this.FParamsStream = temp as TEDBMemoryStream;
                this.Disposed_ = true;
            }
        }
        [Browsable(false)]
        public string Version
        {
            get
            {
                var result = this.FVersion;
                return result;
            }
            [param: In]
            set => this.SetVersion(value);
        }
        /// <summary>
        /// Computed on each read from the configuration, not stored.
        /// </summary>
        [Browsable(false)]
        public string ModulePath => this.GetModulePath();

        [Browsable(false)]
        public string ModuleName
        {
            get
            {
                var result = this.FModuleName;
                return result;
            }
            [param: In]
            set => this.SetModuleName(value);
        }
        /// <summary>
        /// Not cached: each read probes the library through GetModuleType, which may load and
        /// unload it.
        /// </summary>
        [Browsable(false)]
        public int ModuleType => this.GetModuleType();

        [Browsable(false)]
        public string ModuleTypeName => this.GetModuleTypeName();

        [Browsable(false)]
        public string Text
        {
            get
            {
                var result = this.FText;
                return result;
            }
        }
        /// <summary>
        /// Beyond what base.Assign copies, only the library file name is taken. It is set directly
        /// rather than through SetModuleName, so nothing is unloaded and Modified is not set;
        /// FVersion and FLockSlot are not copied.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject, [Optional, DefaultParameterValue(true)] bool CopyReferences)
        {
            base.Assign(FromObject, CopyReferences);
            if (FromObject is TEDBModule)
            {
                this.FModuleName = (FromObject as TEDBModule).FModuleName;
            }
        }
        /// <summary>
        /// Only the module name and lock slot are persisted; Load must read fields in the same
        /// order that Save writes them.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream, [Optional, DefaultParameterValue(false)] bool CRCOnly)
        {
            base.Save(Stream, CRCOnly);
            Stream.WriteString(this.FModuleName, 0, false);
            Stream.WriteInteger(this.FLockSlot);
        }
        public override void Load(TEDBMemoryStream Stream)
        {
            base.Load(Stream);
            Stream.ReadString(ref this.FModuleName, false);
            this.FLockSlot = Stream.ReadInteger();
        }
        /// <summary>
        /// Raises an error naming this module's detected type when it differs from the expected
        /// one; both ModuleType and ModuleTypeName probe the library.
        /// </summary>
        public void CheckModuleType(int TypeOfModule)
        {
            if (this.ModuleType != TypeOfModule)
            {
                this.ModuleError(edbstring.FormatString("The module is not a %s module", new string[]
                {
                    this.ModuleTypeName
                }));
            }
        }
        /// <summary>
        /// Loads and validates the library for one type. A library that fails to load raises the OS
        /// error; one that lacks the validate call or rejects the type is unloaded and raises the
        /// validate error; an accepted one gets that type's calls bound. When the library is
        /// already loaded, nothing is checked or bound again.
        /// </summary>
        public void LoadModule(int TypeOfModule)
        {
            if (this.FModuleInstance == IntPtr.Zero)
            {
                this.LoadModuleInstance();
                if (this.FModuleInstance != IntPtr.Zero)
                {
                    // A library without the validate entry point is rejected the same way as one
                    // that refuses the type.
                    if ((this.FValidateFunction == null) || !this.FValidateFunction(TypeOfModule))
                    {
                        // Unloading before raising keeps a rejected library from staying loaded
                        // after the exception.
                        this.UnloadModule();
                        this.ModuleLoadValidateError();
                    }
                    else
                    {
                        this.SetupFunctions(TypeOfModule);
                    }
                }
                else
                {
                    // GetLastError is read right after LoadLibrary returned zero, so the message
                    // reflects that failure.
                    this.ModuleLoadOSError(Borland.Delphi.Units.System.GetLastError());
                }
            }
        }

        /// <summary>
        /// The handle is zeroed after freeing so a second call, or Dispose after ResetReferences,
        /// does not free the library twice. While a handle opened on the module is still open
        /// (another text filter, word generator, routine or migrator on the same module), the
        /// library stays loaded for it; the unload after the last handle is closed frees it.
        /// </summary>
        public void UnloadModule()
        {
            if ((this.FModuleInstance != IntPtr.Zero) && (this.FOpenHandleCount == 0))
            {
                Units.edbconfig.FreeLibrary(this.FModuleInstance);
                this.FModuleInstance = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Asks the module for a new handle and counts it; the count rises only after success,
        /// because the error path ends in the throwing ModuleError. Each handle returned must be
        /// passed back to CloseModule, or UnloadModule will not free the library.
        /// </summary>
        public IntPtr OpenModule()
        {
            NativeInt result = default;
            if ((this.FOpenFunction == null) || !this.FOpenFunction(ref result))
            {
                this.ModuleCallError("OpenEDBModule", Borland.Delphi.Units.System.GetLastError());
            }
            this.FOpenHandleCount++;
            return result;
        }

        /// <summary>
        /// Input parameters are serialized into the cleared shared stream and passed with their
        /// byte length; on success the output parameters are read back into the same ParamValues.
        /// </summary>
        public void CallRoutine(IntPtr ModuleHandle, [In] string RoutineName, TEDBParamValues ParamValues)
        {
            if (this.FCallRoutineFunction == null)
            {
                this.ModuleCallError("CallEDBRoutine", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                // Clearing Size first keeps bytes from an earlier, longer exchange from being sent
                // along.
                this.FParamsStream.Size = 0L;
                ParamValues.Save(this.FParamsStream);
                if (!this.FCallRoutineFunction(ModuleHandle, RoutineName, this.FParamsStream.Memory, (int) this.FParamsStream.Size))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    // Runs only after a successful call, and reuses FParamsStream, which the
                    // module's reply now overwrites.
                    ReadOutputParams(ModuleHandle, ParamValues);
                }
            }
        }

        /// <summary>
        /// The module's filter call takes no collation, so Collation is not handed on.
        /// </summary>
        public void CallTextFilter(IntPtr ModuleHandle, int Collation, [In] string FilterType, [In] string TextToFilter)
        {
            if (this.FCallTextFilterFunction == null)
            {
                this.ModuleCallError("CallEDBTextFilter", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                // The text's character count goes with it, and a null text is sent with length 0;
                // on success the filtered text is fetched into FText.
                if (!this.FCallTextFilterFunction(ModuleHandle, FilterType, TextToFilter, TextToFilter == null ? 0 : TextToFilter.Length))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    this.ReadOutputText(ModuleHandle);
                }
            }
        }

        /// <summary>
        /// Reads the module's parameters in the same two calls as ReadOutputParams, but loads the
        /// whole list with Load rather than only the output parameters.
        /// </summary>
        public void CallGetParams(IntPtr ModuleHandle, TEDBParamValues ParamValues)
        {
            int BytesNeeded = default;
            if (this.FGetParamsFunction == null)
            {
                this.ModuleCallError("GetEDBParams", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                if (!this.FGetParamsFunction(ModuleHandle, null, ref BytesNeeded))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    // As in ReadOutputParams, the stream is sized to the reported length and
                    // rewound before the second call fills it.
                    this.FParamsStream.Size = BytesNeeded;
                    this.FParamsStream.Position = 0;
                    if (!this.FGetParamsFunction(ModuleHandle, this.FParamsStream.Memory, ref BytesNeeded))
                    {
                        this.GetErrorMsg(ModuleHandle);
                    }
                    else
                    {
                        ParamValues.Load(this.FParamsStream);
                    }
                }
            }
        }

        /// <summary>
        /// Writes ParamValues to the module in one call through the cleared shared stream; nothing
        /// is read back.
        /// </summary>
        public void CallSetParams(IntPtr ModuleHandle, TEDBParamValues ParamValues)
        {
            if (this.FSetParamsFunction == null)
            {
                this.ModuleCallError("SetEDBParams", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                this.FParamsStream.Size = 0L;
                ParamValues.Save(this.FParamsStream);
                if (!this.FSetParamsFunction(ModuleHandle, this.FParamsStream.Memory, (int) this.FParamsStream.Size))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
            }
        }

        /// <summary>
        /// Fetches the table names in two calls: the first reports the list's length, a buffer of
        /// that many characters is built, the second fills it, and the text is parsed as
        /// comma-separated names into TableNames. For example, a reported length of 11 fits a list
        /// such as Items,Users.
        /// </summary>
        public void CallGetTableNames(IntPtr ModuleHandle, TEDBStringsList TableNames)
        {
            string TableList = default;
            int ListLength = default;
            if (this.FGetTableNamesFunction == null)
            {
                this.ModuleCallError("GetEDBTableNames", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                if (!this.FGetTableNamesFunction(ModuleHandle, null, ref ListLength))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    if (TableList == null)
                    {
                        TableList = string.Empty;
                    }
                    if (ListLength > TableList.Length)
                    {
                        TableList = TableList.PadRight(ListLength);
                    }
                    else
                    {
                        TableList = TableList.Substring(0, ListLength);
                    }
                    if (!this.FGetTableNamesFunction(ModuleHandle, TableList, ref ListLength))
                    {
                        this.GetErrorMsg(ModuleHandle);
                    }
                    else
                    {
                        TableNames.CommaText = TableList;
                    }
                }
            }
        }

        /// <summary>
        /// Same exchange as CallGetTableNames, but the list is limited to TableName, which both
        /// calls receive.
        /// </summary>
        public void CallGetIndexNames(IntPtr ModuleHandle, [In] string TableName, TEDBStringsList IndexNames)
        {
            string IndexList = default;
            int ListLength = default;
            if (this.FGetIndexNamesFunction == null)
            {
                this.ModuleCallError("GetEDBIndexNames", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                if (!this.FGetIndexNamesFunction(ModuleHandle, TableName, null, ref ListLength))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    if (IndexList == null)
                    {
                        IndexList = string.Empty;
                    }
                    if (ListLength > IndexList.Length)
                    {
                        IndexList = IndexList.PadRight(ListLength);
                    }
                    else
                    {
                        IndexList = IndexList.Substring(0, ListLength);
                    }
                    if (!this.FGetIndexNamesFunction(ModuleHandle, TableName, IndexList, ref ListLength))
                    {
                        this.GetErrorMsg(ModuleHandle);
                    }
                    else
                    {
                        IndexNames.CommaText = IndexList;
                    }
                }
            }
        }

        /// <summary>
        /// Same exchange as CallGetIndexNames, for the triggers of TableName.
        /// </summary>
        public void CallGetTriggerNames(IntPtr ModuleHandle, [In] string TableName, TEDBStringsList TriggerNames)
        {
            string TriggerList = default;
            int ListLength = default;
            if (this.FGetTriggerNamesFunction == null)
            {
                this.ModuleCallError("GetEDBTriggerNames", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                if (!this.FGetTriggerNamesFunction(ModuleHandle, TableName, null, ref ListLength))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    if (TriggerList == null)
                    {
                        TriggerList = string.Empty;
                    }
                    if (ListLength > TriggerList.Length)
                    {
                        TriggerList = TriggerList.PadRight(ListLength);
                    }
                    else
                    {
                        TriggerList = TriggerList.Substring(0, ListLength);
                    }
                    if (!this.FGetTriggerNamesFunction(ModuleHandle, TableName, TriggerList, ref ListLength))
                    {
                        this.GetErrorMsg(ModuleHandle);
                    }
                    else
                    {
                        TriggerNames.CommaText = TriggerList;
                    }
                }
            }
        }

        /// <summary>
        /// Same exchange as CallGetTableNames, for view names.
        /// </summary>
        public void CallGetViewNames(IntPtr ModuleHandle, TEDBStringsList ViewNames)
        {
            string ViewList = default;
            int ListLength = default;
            if (this.FGetViewNamesFunction == null)
            {
                this.ModuleCallError("GetEDBViewNames", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                if (!this.FGetViewNamesFunction(ModuleHandle, null, ref ListLength))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    if (ViewList == null)
                    {
                        ViewList = string.Empty;
                    }
                    if (ListLength > ViewList.Length)
                    {
                        ViewList = ViewList.PadRight(ListLength);
                    }
                    else
                    {
                        ViewList = ViewList.Substring(0, ListLength);
                    }
                    if (!this.FGetViewNamesFunction(ModuleHandle, ViewList, ref ListLength))
                    {
                        this.GetErrorMsg(ModuleHandle);
                    }
                    else
                    {
                        ViewNames.CommaText = ViewList;
                    }
                }
            }
        }

        /// <summary>
        /// Same exchange as CallGetTableNames, for function names.
        /// </summary>
        public void CallGetFunctionNames(IntPtr ModuleHandle, TEDBStringsList FunctionNames)
        {
            string FunctionList = default;
            int ListLength = default;
            if (this.FGetFunctionNamesFunction == null)
            {
                this.ModuleCallError("GetEDBFunctionNames", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                if (!this.FGetFunctionNamesFunction(ModuleHandle, null, ref ListLength))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    if (FunctionList == null)
                    {
                        FunctionList = string.Empty;
                    }
                    if (ListLength > FunctionList.Length)
                    {
                        FunctionList = FunctionList.PadRight(ListLength);
                    }
                    else
                    {
                        FunctionList = FunctionList.Substring(0, ListLength);
                    }
                    if (!this.FGetFunctionNamesFunction(ModuleHandle, FunctionList, ref ListLength))
                    {
                        this.GetErrorMsg(ModuleHandle);
                    }
                    else
                    {
                        FunctionNames.CommaText = FunctionList;
                    }
                }
            }
        }

        /// <summary>
        /// Same exchange as CallGetTableNames, for procedure names.
        /// </summary>
        public void CallGetProcedureNames(IntPtr ModuleHandle, TEDBStringsList ProcedureNames)
        {
            string ProcedureList = default;
            int ListLength = default;
            if (this.FGetProcedureNamesFunction == null)
            {
                this.ModuleCallError("GetEDBProcedureNames", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                if (!this.FGetProcedureNamesFunction(ModuleHandle, null, ref ListLength))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    if (ProcedureList == null)
                    {
                        ProcedureList = string.Empty;
                    }
                    if (ListLength > ProcedureList.Length)
                    {
                        ProcedureList = ProcedureList.PadRight(ListLength);
                    }
                    else
                    {
                        ProcedureList = ProcedureList.Substring(0, ListLength);
                    }
                    if (!this.FGetProcedureNamesFunction(ModuleHandle, ProcedureList, ref ListLength))
                    {
                        this.GetErrorMsg(ModuleHandle);
                    }
                    else
                    {
                        ProcedureNames.CommaText = ProcedureList;
                    }
                }
            }
        }

        /// <summary>
        /// A single call in which the module writes the row count straight into RowsToInsert.
        /// </summary>
        public void CallGetRowsToInsert(IntPtr ModuleHandle, [In] string TableName, ref int RowsToInsert)
        {
            if (this.FGetRowsToInsertFunction == null)
            {
                this.ModuleCallError("GetEDBRowsToInsert", Borland.Delphi.Units.System.GetLastError());
            }
            else if (!this.FGetRowsToInsertFunction(ModuleHandle, TableName, ref RowsToInsert))
            {
                this.GetErrorMsg(ModuleHandle);
            }
        }

        /// <summary>
        /// Closes one handle from OpenModule. The finally block zeroes the caller's handle and
        /// lowers the open count even when the close call fails, so the count stays matched with
        /// OpenModule and a later UnloadModule can free the library. A zero handle is skipped, so
        /// closing the same variable twice does nothing the second time.
        /// </summary>
        public void CloseModule(ref IntPtr ModuleHandle)
        {
            if (ModuleHandle != IntPtr.Zero)
            {
                try
                {
                    if ((this.FCloseFunction == null) || !this.FCloseFunction(ModuleHandle))
                    {
                        this.ModuleCallError("CloseEDBModule", Borland.Delphi.Units.System.GetLastError());
                    }
                }
                finally
                {
                    ModuleHandle = IntPtr.Zero;
                    this.FOpenHandleCount--;
                }
            }
        }

        /// <summary>
        /// Only a changed slot marks the configuration modified.
        /// </summary>
        internal void SetLockSlot(int Value)
        {
            if (Value != this.FLockSlot)
            {
                this.FLockSlot = Value;
                this.Modified = true;
            }
        }

        /// <summary>
        /// Each module owns a 4096-wide window in the configuration lock file, one byte per
        /// session, placed by lock slot after the windows of the stores (which end at 50343938).
        /// </summary>
        public override int GetLockOffset(TEDBLockType LockType)
        {
            int result = 0;
            switch (LockType)
            {
                case TEDBLockType.ltShared:
                case TEDBLockType.ltExclusive:
                    // Slot 1 starts at 50343938 and slot 3 at 50343938 + 2 * 4096 = 50352130; lock
                    // types other than shared and exclusive get offset 0.
                    result = 50343938 + ((this.FLockSlot - 1) * 4096);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Shared and exclusive locks cover the whole 4096-byte window; any other lock type gets a
        /// range of 0.
        /// </summary>
        public override int GetLockRange(TEDBLockType LockType)
        {
            int result = 0;
            switch (LockType)
            {
                case TEDBLockType.ltShared:
                case TEDBLockType.ltExclusive:
                    result = 4096;
                    break;
            }
            return result;
        }

        [Browsable(false)]
        public int LockSlot
        {
            get
            {
                var result = this.FLockSlot;
                return result;
            }
            set => this.SetLockSlot(value);
        }

        /// <summary>
        /// The library file of the module, as given by CREATE MODULE ... PATH.
        /// </summary>
        [Browsable(false)]
        public string Path
        {
            get
            {
                var result = this.FModuleName;
                return result;
            }
            [param: In]
            set => this.SetModuleName(value);
        }

        /// <summary>
        /// The file version and description come from the version resource of the library file;
        /// both are empty when the file has none.
        /// </summary>
        [Browsable(false)]
        public string ModuleVersion
        {
            get
            {
                // The path is built as in LoadModuleInstance, but only the file's version resource
                // is read, so the library does not need to be loaded.
                var result = System.Diagnostics.FileVersionInfo.GetVersionInfo(edbfilemgr.IncludeTrailingBackslash(this.ModulePath) + this.FModuleName).FileVersion;
                return result ?? string.Empty;
            }
        }

        [Browsable(false)]
        public string ModuleDescription
        {
            get
            {
                var result = System.Diagnostics.FileVersionInfo.GetVersionInfo(edbfilemgr.IncludeTrailingBackslash(this.ModulePath) + this.FModuleName).FileDescription;
                return result ?? string.Empty;
            }
        }

        /// <summary>
        /// The first character set, ANSI (0) or Unicode (1), that the module accepts; empty when it
        /// accepts neither or cannot be loaded. Like ModuleType, it probes the library.
        /// </summary>
        [Browsable(false)]
        public string ModuleCharSetName
        {
            get
            {
                string result = string.Empty;
                // As in GetModuleType, the library is unloaded afterwards only when this getter
                // was the one that loaded it.
                var ModuleLoaded = this.FModuleInstance != IntPtr.Zero;
                try
                {
                    this.LoadModuleInstance();
                    if (this.FValidateCharSetFunction != null)
                    {
                        for (int LCharacterSet = 0; LCharacterSet <= 1; LCharacterSet++)
                        {
                            if (this.FValidateCharSetFunction(LCharacterSet))
                            {
                                result = edbstring.CharSetToString(LCharacterSet);
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    if (!ModuleLoaded)
                    {
                        this.UnloadModule();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// True for a migrator module loaded with LoadModule(400) that exports the object calls.
        /// </summary>
        [Browsable(false)]
        public bool ObjectMigratorModule
        {
            get
            {
                var result = (this.FGetObjectNamesFunction != null) && (this.FGetCreateObjectFunction != null);
                return result;
            }
        }

        /// <summary>
        /// Binds an entry point that a module may leave out; null when the library lacks it.
        /// </summary>
        internal Delegate GetOptionalFunction([In] string FunctionName, Type FunctionType)
        {
            // Needs FModuleInstance to be set, so it is called only after LoadModuleInstance has
            // loaded the library.
            IntPtr LAddress = Units.edbconfig.GetProcAddress(this.FModuleInstance, FunctionName);
            if (LAddress == IntPtr.Zero)
            {
                return null;
            }
            return Marshal.GetDelegateForFunctionPointer(LAddress, FunctionType);
        }

        /// <summary>
        /// Releases the library. With CacheModuleDLLs set in the configuration the library stays
        /// loaded between uses, unless Force asks for it to go anyway.
        /// </summary>
        public void UnloadModuleInstance(bool Force)
        {
            // A missing configuration counts as not caching, so the library is unloaded; in every
            // case UnloadModule still keeps it while handles are open.
            if (Force || (this.FConfig == null) || !this.FConfig.CacheModuleDLLs)
            {
                this.UnloadModule();
            }
        }

        /// <summary>
        /// Lets RequestText drive any text call whose varying arguments are only the buffer and its
        /// length; the lambdas below capture the other arguments.
        /// </summary>
        internal delegate bool TEDBModuleTextRequest(string Buffer, ref int BufferLength);

        /// <summary>
        /// The two-call protocol of the text calls: a first call with a null buffer reports the
        /// length, and a second one fills a buffer of exactly that length. A failing call raises
        /// the module's own error message.
        /// </summary>
        internal string RequestText(IntPtr ModuleHandle, [In] string FunctionName, bool FunctionBound, TEDBModuleTextRequest Request)
        {
            string result = string.Empty;
            int BufferLength = 0;
            if (!FunctionBound)
            {
                this.ModuleCallError(FunctionName, Borland.Delphi.Units.System.GetLastError());
            }
            else if (!Request(null, ref BufferLength))
            {
                this.GetErrorMsg(ModuleHandle);
            }
            else
            {
                // The buffer is the empty result padded to the reported length: a reported length
                // of 12 gives 12 spaces for the module to fill, and that string is what
                // RequestText returns.
                result = result.PadRight(BufferLength);
                if (!Request(result, ref BufferLength))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
            }
            return result;
        }

        /// <summary>
        /// Fetches the text that the last text filter call produced into Text.
        /// </summary>
        internal void ReadOutputText(IntPtr ModuleHandle)
        {
            // The lambda captures ModuleHandle, so both calls of the exchange go to the same
            // handle.
            this.FText = this.RequestText(ModuleHandle, "GetEDBOutputText", this.FOutputTextFunction != null,
                (string Buffer, ref int BufferLength) => this.FOutputTextFunction(ModuleHandle, Buffer, ref BufferLength));
        }

        /// <summary>
        /// Finds the next word of Text from Position on. The word cannot be longer than the text,
        /// so a buffer of the text's length is handed to the module, which reports the word's
        /// length and moves Position past it.
        /// </summary>
        public void CallWordGenerator(IntPtr ModuleHandle, int Collation, [In] string Text, ref int Position, ref string Word, bool SearchWords)
        {
            if (this.FCallWordGeneratorFunction == null)
            {
                this.ModuleCallError("CallEDBWordGenerator", Borland.Delphi.Units.System.GetLastError());
            }
            else
            {
                int TextLength = (Text == null) ? 0 : Text.Length;
                string WordBuffer = string.Empty.PadRight(TextLength);
                int WordLength = 0;
                // Both the text and the word buffer are passed with the text's length, together
                // with Collation, Position and SearchWords; the module moves Position itself.
                if (!this.FCallWordGeneratorFunction(ModuleHandle, Collation, Text, TextLength, WordBuffer, TextLength, ref WordLength, ref Position, SearchWords))
                {
                    this.GetErrorMsg(ModuleHandle);
                }
                else
                {
                    // For Text "ab cd" the buffer is 5 spaces, and a reported WordLength of 2
                    // yields the buffer's first 2 characters; Math.Min keeps a reported length
                    // above the buffer size from overrunning Substring.
                    Word = WordBuffer.Substring(0, Math.Min(WordLength, WordBuffer.Length));
                }
            }
        }

        /// <summary>
        /// Each statement call below is one RequestText use: the name arguments are captured in the
        /// lambda, and the returned text is assigned to the ref argument.
        /// </summary>
        public void CallGetCreateTableStatement(IntPtr ModuleHandle, [In] string TableName, ref string CreateTableStatement)
        {
            CreateTableStatement = this.RequestText(ModuleHandle, "GetEDBCreateTableStatement", this.FGetCreateTableFunction != null,
                (string Buffer, ref int BufferLength) => this.FGetCreateTableFunction(ModuleHandle, TableName, Buffer, ref BufferLength));
        }

        public void CallGetCreateIndexStatement(IntPtr ModuleHandle, [In] string TableName, [In] string IndexName, ref string CreateIndexStatement)
        {
            CreateIndexStatement = this.RequestText(ModuleHandle, "GetEDBCreateIndexStatement", this.FGetCreateIndexFunction != null,
                (string Buffer, ref int BufferLength) => this.FGetCreateIndexFunction(ModuleHandle, TableName, IndexName, Buffer, ref BufferLength));
        }

        public void CallGetCreateTriggerStatement(IntPtr ModuleHandle, [In] string TableName, [In] string TriggerName, ref string CreateTriggerStatement)
        {
            CreateTriggerStatement = this.RequestText(ModuleHandle, "GetEDBCreateTriggerStatement", this.FGetCreateTriggerFunction != null,
                (string Buffer, ref int BufferLength) => this.FGetCreateTriggerFunction(ModuleHandle, TableName, TriggerName, Buffer, ref BufferLength));
        }

        public void CallGetCreateViewStatement(IntPtr ModuleHandle, [In] string ViewName, ref string CreateViewStatement)
        {
            CreateViewStatement = this.RequestText(ModuleHandle, "GetEDBCreateViewStatement", this.FGetCreateViewFunction != null,
                (string Buffer, ref int BufferLength) => this.FGetCreateViewFunction(ModuleHandle, ViewName, Buffer, ref BufferLength));
        }

        public void CallGetCreateFunctionStatement(IntPtr ModuleHandle, [In] string FunctionName, ref string CreateFunctionStatement)
        {
            CreateFunctionStatement = this.RequestText(ModuleHandle, "GetEDBCreateFunctionStatement", this.FGetCreateFunctionFunction != null,
                (string Buffer, ref int BufferLength) => this.FGetCreateFunctionFunction(ModuleHandle, FunctionName, Buffer, ref BufferLength));
        }

        public void CallGetCreateProcedureStatement(IntPtr ModuleHandle, [In] string ProcedureName, ref string CreateProcedureStatement)
        {
            CreateProcedureStatement = this.RequestText(ModuleHandle, "GetEDBCreateProcedureStatement", this.FGetCreateProcedureFunction != null,
                (string Buffer, ref int BufferLength) => this.FGetCreateProcedureFunction(ModuleHandle, ProcedureName, Buffer, ref BufferLength));
        }

        public void CallGetInsertStatement(IntPtr ModuleHandle, [In] string TableName, ref string InsertStatement)
        {
            InsertStatement = this.RequestText(ModuleHandle, "GetEDBInsertStatement", this.FGetInsertFunction != null,
                (string Buffer, ref int BufferLength) => this.FGetInsertFunction(ModuleHandle, TableName, Buffer, ref BufferLength));
        }

        /// <summary>
        /// The names come back as comma-separated Name=Type pairs.
        /// </summary>
        public void CallGetObjectNames(IntPtr ModuleHandle, TEDBStringsList ObjectNames)
        {
            // RequestText returns the filled buffer, which CommaText splits into one entry per
            // pair.
            ObjectNames.CommaText = this.RequestText(ModuleHandle, "GetEDBObjectNames", this.FGetObjectNamesFunction != null,
                (string Buffer, ref int BufferLength) => this.FGetObjectNamesFunction(ModuleHandle, Buffer, ref BufferLength));
        }

        /// <summary>
        /// Both ObjectName and ObjectType are passed, matching the Name=Type pairs that
        /// CallGetObjectNames supplies.
        /// </summary>
        public void CallGetCreateObjectStatement(IntPtr ModuleHandle, [In] string ObjectName, [In] string ObjectType, ref string CreateObjectStatement)
        {
            CreateObjectStatement = this.RequestText(ModuleHandle, "GetEDBCreateObjectStatement", this.FGetCreateObjectFunction != null,
                (string Buffer, ref int BufferLength) => this.FGetCreateObjectFunction(ModuleHandle, ObjectName, ObjectType, Buffer, ref BufferLength));
        }
	}
}
