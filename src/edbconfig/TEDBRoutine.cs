/*
 * Holds the configuration of a stored routine: implementation and security types, a parsed catalog
 * definition, an optional external module, a parameter list, a result parameter and a lock slot.
 * Subclasses pick the definition type through CreateDefinition, which the three-argument
 * constructor calls before it creates the parameter holders. After the definition is parsed,
 * BuildParams, BuildResultParam and BuildModule copy fixed token slots into the parameter objects
 * and the module reference. External routines are opened, called through a handle and closed in
 * that order, and Save and Load stream the fields in one fixed order that both must keep.
 */
namespace edbconfig {
    using System;
    using Borland.Delphi;
    using Borland.Delphi.System;
    using edbstring;
    using edbconfig.Units;
    using edbexpr;
    using edbparam;
    using edbcommon;
    
    
    [Borland.Delphi.TUnitName("edbconfig")]
    public abstract class TEDBRoutine : TEDBPrivilegedSchemaObject {
        
        /// <summary>
        /// Value 1 marks an external routine; BuildModule sets it when the definition names a
        /// module, and OpenExternalModule and CloseExternalModule act only on that value.
        /// </summary>
        internal int FImplementationType;
        
        internal int FSecurityType;
        
        /// <summary>
        /// Parsed definition from CreateDefinition; its Tokens supply the parameter, RETURNS and
        /// module slots read by the Build methods.
        /// </summary>
        internal TEDBCatalogRoutine FDefinition;
        
        /// <summary>
        /// Stored and streamed so that FModule can be looked up again by name after
        /// ResetReferences.
        /// </summary>
        internal string FModuleName;
        
        /// <summary>
        /// Cached result of looking up FModuleName; null until GetModule or SetModule fills it.
        /// </summary>
        internal TEDBModule FModule;
        
        internal TEDBRoutineParams FParams;
        
        internal TEDBRoutineParam FResultParam;
        
        internal TEDBReferencedParamValues FReferencedParamValues;
        
        /// <summary>
        /// Handle returned by OpenModule and passed on to CallRoutine and CloseModule.
        /// </summary>
        internal int FModuleHandle;
        
        /// <summary>
        /// Slot number that positions this routine's lock block; see GetLockOffset.
        /// </summary>
        internal int FLockSlot;
        
        /// <summary>
        /// Invoked by the three-argument constructor, so overrides run before the subclass
        /// constructor body.
        /// </summary>
        protected internal abstract TEDBCatalogRoutine CreateDefinition();

        /// <summary>
        /// Sets Modified only when the value changes, so writing the same value again leaves the
        /// object unmodified; SetSecurityType and SetLockSlot follow the same rule.
        /// </summary>
        internal void SetImplementationType(int Value) {
            if ((Value != this.FImplementationType)) {
                this.FImplementationType = Value;
                this.Modified = true;
            }
        }
        
        internal void SetSecurityType(int Value) {
            if ((Value != this.FSecurityType)) {
                this.FSecurityType = Value;
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// Resolves the module by name on first access and caches it; after ResetReferences the
        /// next call looks it up again.
        /// </summary>
        internal TEDBModule GetModule() {
            if ((this.FModule == null)) {
                this.FModule = (this.Config.Modules.FindByName(this.FModuleName, true) as TEDBModule);
            }
            TEDBModule result = this.FModule;
            return result;
        }
        
        /// <summary>
        /// Caches the given module and adopts its name; Modified is set only when that name differs
        /// from the stored one under SameString, so assigning another module object with the same
        /// name marks nothing as changed.
        /// </summary>
        internal void SetModule(TEDBModule Value) {
            this.FModule = Value;
            if ((!edbstring.Units.edbstring.SameString(this.FModule.Name, this.FModuleName))) {
                this.FModuleName = this.FModule.Name;
                this.Modified = true;
            }
        }
        
        internal void SetLockSlot(int Value) {
            if ((Value != this.FLockSlot)) {
                this.FLockSlot = Value;
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// Counts parameters of type 1 (input) and 3 (input-output), the values BuildParams
        /// assigns; for types [1, 2, 3] the result is 2.
        /// </summary>
        internal int GetNumInputParams() {
            int Result = 0;
            for (int ParamIndex = 0; (ParamIndex < this.FParams.Count); ParamIndex = (ParamIndex + 1)) {
                int ParamType = this.FParams[ParamIndex].ParamType;
                if (((ParamType == 1) 
                            || (ParamType == 3))) {
                    Result = (Result + 1);
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Counts types 2 (output) and 3 (input-output); the upper bound excludes type 4, which
        /// BuildResultParam gives the result parameter. For [1, 2, 3] the result is 2, so an
        /// input-output parameter is counted both here and as an input.
        /// </summary>
        internal int GetNumOutputParams() {
            int Result = 0;
            for (int ParamIndex = 0; (ParamIndex < this.FParams.Count); ParamIndex = (ParamIndex + 1)) {
                int ParamType = this.FParams[ParamIndex].ParamType;
                if (((ParamType >= 2) 
                            && (ParamType < 4))) {
                    Result = (Result + 1);
                }
            }
            return Result;
        }
        
        /// <summary>
        /// This and the two overrides below push the same flag down to the parameter list and the
        /// result parameter so they stay in step with the routine.
        /// </summary>
        protected internal override void SetSystemObject(bool Value) {
            base.SetSystemObject(Value);
            this.FParams.SetSystemObject(Value);
            this.FResultParam.SetSystemObject(Value);
        }
        
        protected internal override void SetTemporary(bool Value) {
            base.SetTemporary(Value);
            this.FParams.SetTemporary(Value);
            this.FResultParam.SetTemporary(Value);
        }
        
        protected internal override void SetTemporaryForSession(bool Value) {
            base.SetTemporaryForSession(Value);
            this.FParams.SetTemporaryForSession(Value);
            this.FResultParam.SetTemporaryForSession(Value);
        }
        
        protected internal override string GetTypeName() {
            string result = "routine";
            return result;
        }
        
        /// <summary>
        /// Drops only the cached module; GetModule then finds it again through FModuleName.
        /// </summary>
        protected internal override void ResetReferences() {
            this.FModule = null;
        }
        
        /// <summary>
        /// Only this constructor creates the definition, parameter list, result parameter and
        /// referenced values; CreateDefinition runs first, and the definition then takes the owner
        /// catalog.
        /// </summary>
        public TEDBRoutine(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerUser, OwnerCatalog) {
            this.FDefinition = this.CreateDefinition();
            this.FDefinition.Catalog = OwnerCatalog;
            this.FParams = new TEDBRoutineParams(OwnerConfig, OwnerCatalog);
            this.FResultParam = new TEDBRoutineParam(OwnerConfig, OwnerCatalog);
            this.FReferencedParamValues = new TEDBReferencedParamValues();
        }
        
        /// <summary>
        /// Frees the owned objects in reverse order of creation and nils each field, and the
        /// Disposed_ flag makes a second call do nothing. Temp exists because FreeAndNil takes an
        /// object by reference; the cast back writes the nil into the typed field.
        /// </summary>
        public override void Dispose() {
            if ((!this.Disposed_)) {
                System.Object Temp = this.FReferencedParamValues;
                edbcommon.Units.edbcommon.FreeAndNil(ref Temp);
                this.FReferencedParamValues = Temp as TEDBReferencedParamValues;
                Temp = this.FResultParam;
                edbcommon.Units.edbcommon.FreeAndNil(ref Temp);
                this.FResultParam = Temp as TEDBRoutineParam;
                Temp = this.FParams;
                edbcommon.Units.edbcommon.FreeAndNil(ref Temp);
                this.FParams = Temp as TEDBRoutineParams;
                Temp = this.FDefinition;
                edbcommon.Units.edbcommon.FreeAndNil(ref Temp);
                this.FDefinition = Temp as TEDBCatalogRoutine;
                base.Dispose();
                this.Disposed_ = true;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int ImplementationType {
            get {
                int result = this.FImplementationType;
                return result;
            }
            set {
                this.SetImplementationType(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int SecurityType {
            get {
                int result = this.FSecurityType;
                return result;
            }
            set {
                this.SetSecurityType(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBCatalogRoutine Definition {
            get {
                TEDBCatalogRoutine result = this.FDefinition;
                return result;
            }
        }
        
        /// <summary>
        /// Reading this property may trigger the lookup and caching in GetModule.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBModule Module {
            get {
                TEDBModule result = this.GetModule();
                return result;
            }
            set {
                this.SetModule(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string ModuleName {
            get {
                string result = this.FModuleName;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBRoutineParams Params {
            get {
                TEDBRoutineParams result = this.FParams;
                return result;
            }
        }
        
        /// <summary>
        /// Recounted from the parameter list on every read; NumOutputParams behaves the same way.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int NumInputParams {
            get {
                int result = this.GetNumInputParams();
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int NumOutputParams {
            get {
                int result = this.GetNumOutputParams();
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBRoutineParam ResultParam {
            get {
                TEDBRoutineParam result = this.FResultParam;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBReferencedParamValues ReferencedParamValues {
            get {
                TEDBReferencedParamValues result = this.FReferencedParamValues;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int LockSlot {
            get {
                int result = this.FLockSlot;
                return result;
            }
            set {
                this.SetLockSlot(value);
            }
        }
        
        /// <summary>
        /// Copies routine fields only when the source is a TEDBRoutine. FLockSlot, FModule,
        /// FModuleHandle and the referenced values are not copied, so the target keeps its own lock
        /// slot and resolves its module from the copied name.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject) {
            base.Assign(FromObject);
            if ((FromObject is TEDBRoutine)) {
                this.FImplementationType = ((TEDBRoutine)(FromObject)).FImplementationType;
                this.FSecurityType = ((TEDBRoutine)(FromObject)).FSecurityType;
                this.FDefinition.Assign(((TEDBExpr)(((TEDBRoutine)(FromObject)).FDefinition)));
                this.FModuleName = ((TEDBRoutine)(FromObject)).FModuleName;
                this.FParams.Assign(((TEDBConfigObject)(((TEDBRoutine)(FromObject)).FParams)));
                this.FResultParam.Assign(((TEDBConfigObject)(((TEDBRoutine)(FromObject)).FResultParam)));
            }
        }
        
        /// <summary>
        /// False for any object that is not a routine; otherwise true only when both types, the
        /// definition, the module name under SameString, the parameters and the result parameter
        /// all match. FLockSlot takes no part in the comparison.
        /// </summary>
        public override bool Compare(TEDBConfigObject ObjectToCompare) {
            bool result = false;
            if ((ObjectToCompare is TEDBRoutine)) {
                result = true;
                if (((((this.FImplementationType != ((TEDBRoutine)(ObjectToCompare)).FImplementationType) 
                            || (this.FSecurityType != ((TEDBRoutine)(ObjectToCompare)).FSecurityType)) 
                            || (!this.FDefinition.Compare(((TEDBExpr)(((TEDBRoutine)(ObjectToCompare)).FDefinition))) 
                            || (!edbstring.Units.edbstring.SameString(this.FModuleName, ((TEDBRoutine)(ObjectToCompare)).FModuleName) 
                            || (!this.FParams.Compare(((TEDBConfigObject)(((TEDBRoutine)(ObjectToCompare)).FParams))) 
                            || !this.FResultParam.Compare(((TEDBConfigObject)(((TEDBRoutine)(ObjectToCompare)).FResultParam))))))))) {
                    result = false;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Load reads these same fields in this same order, so any field added or moved here must
        /// be changed there too.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream) {
            base.Save(Stream);
            Stream.WriteInteger(this.FImplementationType);
            Stream.WriteInteger(this.FSecurityType);
            this.FDefinition.Save(Stream);
            Stream.WriteString(this.FModuleName, 0, false);
            this.FParams.Save(Stream);
            this.FResultParam.Save(Stream);
            Stream.WriteInteger(this.FLockSlot);
        }
        
        /// <summary>
        /// Fields are set directly rather than through the setters, so loading does not set
        /// Modified.
        /// </summary>
        public override void Load(TEDBMemoryStream Stream) {
            base.Load(Stream);
            this.FImplementationType = Stream.ReadInteger();
            this.FSecurityType = Stream.ReadInteger();
            this.FDefinition.Load(Stream);
            Stream.ReadString(ref this.FModuleName, false);
            this.FParams.Load(Stream);
            this.FResultParam.Load(Stream);
            this.FLockSlot = Stream.ReadInteger();
        }
        
        public override void Validate() {
            base.Validate();
        }
        
        public override void Compile() {
            this.FDefinition.Recompile();
        }
        
        public override void Decompile() {
            this.FDefinition.Decompile();
        }
        
        /// <summary>
        /// Only lock types 1 and 2 get an offset; all others get 0. Each slot owns a 4096-wide
        /// block: slot 1 gives 33570817 and slot 2 gives 33570817 + 4096 = 33574913, which matches
        /// the range from GetLockRange, so neighbouring slots do not overlap.
        /// </summary>
        public override int GetLockOffset(TEDBLockType LockType) {
            int result = 0;
            if (((((int)(LockType)) >= 1) 
                        && (((int)(LockType)) <= 2))) {
                result = (33570817 
                            + ((this.FLockSlot - 1) 
                            << 12));
            }
            return result;
        }
        
        /// <summary>
        /// Uses the same type test as GetLockOffset, so offset and range are both zero for any
        /// other lock type.
        /// </summary>
        public override int GetLockRange(TEDBLockType LockType) {
            int result = 0;
            if (((((int)(LockType)) >= 1) 
                        && (((int)(LockType)) <= 2))) {
                result = 4096;
            }
            return result;
        }
        
        /// <summary>
        /// Both grant methods pass the same privilege value, so full and restricted grants give the
        /// same result for routines.
        /// </summary>
        public override void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo) {
            this.GrantPrivilege(EffectiveUser, GrantTo, 10);
        }
        
        public override void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo) {
            this.GrantPrivilege(EffectiveUser, GrantTo, 10);
        }
        
        /// <summary>
        /// Only virtual tables in the catalog's default schema are checked; the referencing object
        /// that the search reports is passed to DependencyError.
        /// </summary>
        public override void CheckDependencies() {
            TEDBSchema aSchema = this.Catalog.DefaultSchema;
            TEDBConfigObject DependentObject = default(TEDBConfigObject);
            if (aSchema.VirtualTables.ReferencesObject(((TEDBConfigObject)(this)), ref DependentObject)) {
                this.DependencyError(DependentObject);
            }
        }
        
        /// <summary>
        /// Rebuilds the list from scratch, so repeated calls do not duplicate entries, using slot 0
        /// of the definition token, which holds the list from ParseParams. Each argument's operator
        /// maps to ParamType 1, 2 or 3; any other operator leaves the type as the new
        /// TEDBRoutineParam has it. The argument's own slot 1, when present, supplies the
        /// description constant.
        /// </summary>
        public void BuildParams() {
            this.FParams.Clear();
            TEDBExprToken RoutineDefinition = this.FDefinition.Tokens.ArgumentTokens[0];
            for (int ArgIndex = 0; (ArgIndex < RoutineDefinition.NumArguments); ArgIndex = (ArgIndex + 1)) {
                TEDBRoutineParam aRoutineParam = new TEDBRoutineParam(this.Catalog.Config, this.Catalog);
                switch (RoutineDefinition.ArgumentTokens[ArgIndex].TokenOperator) {
                    case TEDBTokenOperator.toINPUT:
                        aRoutineParam.ParamType = 1;
                        break;
                    case TEDBTokenOperator.toOUTPUT:
                        aRoutineParam.ParamType = 2;
                        break;
                    case TEDBTokenOperator.toINPUTOUTPUT:
                        aRoutineParam.ParamType = 3;
                        break;
                }
                aRoutineParam.Name = RoutineDefinition.ArgumentTokens[ArgIndex].Name;
                aRoutineParam.DataType = RoutineDefinition.ArgumentTokens[ArgIndex].DataType;
                aRoutineParam.SubType = RoutineDefinition.ArgumentTokens[ArgIndex].SubType;
                aRoutineParam.Length = RoutineDefinition.ArgumentTokens[ArgIndex].Length;
                aRoutineParam.Scale = RoutineDefinition.ArgumentTokens[ArgIndex].Scale;
                aRoutineParam.Collation = RoutineDefinition.ArgumentTokens[ArgIndex].Collation;
                if ((RoutineDefinition.ArgumentTokens[ArgIndex].ArgumentTokens[1] != null)) {
                    aRoutineParam.Description = RoutineDefinition.ArgumentTokens[ArgIndex].ArgumentTokens[1].TokenConstant;
                }
                this.FParams.Add(((TEDBConfigObject)(aRoutineParam)));
            }
        }
        
        /// <summary>
        /// Slot 2 is where ParseFunctionRoutine stores the RETURNS clause; procedures, scripts,
        /// jobs and triggers leave it null, which takes the else branch and clears the result
        /// parameter to type 0 with an empty name.
        /// </summary>
        public void BuildResultParam() {
            if ((this.FDefinition.Tokens.ArgumentTokens[2] != null)) {
                TEDBExprToken ReturnsClause = this.FDefinition.Tokens.ArgumentTokens[2];
                // Type 4 marks the result, and the upper bound in GetNumOutputParams keeps it out
                // of the output count.
                this.FResultParam.ParamType = 4;
                this.FResultParam.Name = "Result";
                this.FResultParam.DataType = ReturnsClause.ArgumentTokens[0].DataType;
                this.FResultParam.SubType = ReturnsClause.ArgumentTokens[0].SubType;
                this.FResultParam.Length = ReturnsClause.ArgumentTokens[0].Length;
                this.FResultParam.Scale = ReturnsClause.ArgumentTokens[0].Scale;
                this.FResultParam.Collation = ReturnsClause.ArgumentTokens[0].Collation;
            }
            else {
                this.FResultParam.ParamType = 0;
                this.FResultParam.Name = "";
                this.FResultParam.DataType = 0;
                this.FResultParam.SubType = 0;
                this.FResultParam.Length = 0;
                this.FResultParam.Scale = 0;
                this.FResultParam.Collation = 0;
            }
        }
        
        /// <summary>
        /// Slot 4 holds a module name only when the text used EXTERNAL NAME. The type field is
        /// written directly, so that step does not set Modified, though assigning Module may. When
        /// slot 4 is null nothing changes, including any earlier implementation type.
        /// </summary>
        public void BuildModule() {
            if ((this.FDefinition.Tokens.ArgumentTokens[4] != null)) {
                this.FImplementationType = 1;
                this.Module = (this.Catalog.Config.Modules.FindByName(this.FDefinition.Tokens.ArgumentTokens[4].Name, true) as TEDBModule);
                this.Module.CheckModuleType(100);
            }
        }
        
        /// <summary>
        /// Must run before CallExternalRoutine so that FModuleHandle holds an open handle; the
        /// module is loaded first and then opened, and non-external routines are skipped.
        /// </summary>
        public void OpenExternalModule() {
            if ((this.FImplementationType == 1)) {
                TEDBModule aModule = this.Module;
                aModule.LoadModule(100);
                this.FModuleHandle = aModule.OpenModule();
            }
        }
        
        /// <summary>
        /// Passes the handle by reference so CloseModule can update the stored value.
        /// </summary>
        public void CloseExternalModule() {
            if ((this.FImplementationType == 1)) {
                this.Module.CloseModule(ref this.FModuleHandle);
            }
        }
        
        /// <summary>
        /// Makes no implementation-type check, so it depends on OpenExternalModule having set
        /// FModuleHandle; the module is asked for the routine by this object's Name and given
        /// FReferencedParamValues.
        /// </summary>
        public void CallExternalRoutine() {
            this.Module.CallRoutine(this.FModuleHandle, this.Name, this.FReferencedParamValues);
        }
        
        static TEDBRoutine() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
        }
        
        /// <summary>
        /// Unlike the three-argument constructor, this constructor and the remaining ones create no
        /// definition or parameter objects.
        /// </summary>
        public TEDBRoutine(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog) {
        }
        
        public TEDBRoutine(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBRoutine(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
                base(OwnerConfig, OwnerUser) {
        }
        
        public TEDBRoutine() {
        }
        
        /// <summary>
        /// Class-level companion for the abstract routine type: every sp overload returns null
        /// instead of an instance, and its parent link is the wu companion.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class fy : TEDBPrivilegedSchemaObject.ei {
            
            public static TEDBRoutine.fy yk;
            
            public fy() {
                this.FInstanceTypeHandle = typeof(TEDBRoutine).TypeHandle;
                this.FClassParent = TEDBPrivilegedSchemaObject.ei.wu;
            }
            
            /// <summary>
            /// Creates the shared yk instance, which TEDBFunction.fx uses as its parent, then runs
            /// TEDBRoutine's static constructor.
            /// </summary>
            static fy() {
                yk = new TEDBRoutine.fy();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutine).TypeHandle);
            }
            
            public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) {
                object result = null;
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result = null;
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig) {
                object result = null;
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser) {
                object result = null;
                return result;
            }
            
            public virtual object sp() {
                object result = null;
                return result;
            }
        }
    }
}
