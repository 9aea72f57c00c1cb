/*
 * Describes a text filter as a configuration object with a filter type and the name of a module.
 * The module itself is looked up lazily by name through Config.Modules and cached in FModule until
 * ResetReferences clears it. Setters mark the object Modified only when a value really changes.
 * Assign, Compare, Save and Load work on the filter type and module name, not on the cached
 * module. The nested gr class creates instances through sp and keeps one shared instance in zd.
 */
namespace edbconfig {
    using Borland.Delphi;
    using Borland.Delphi.System;
    using Borland.Delphi.Classes;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using edbstring.Units;
    using edbcomponent.Units;
    using edbcommon;
    using edbconfig.Units;
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBTextFilter : TEDBConfigObject {
        internal string FFilterType;
        /// <summary>
        /// The persisted link to the module; FModule is only a cache rebuilt from this name.
        /// </summary>
        internal string FModuleName;
        internal TEDBModule FModule;
        internal void SetFilterType([In] string Value) {
            if (!edbstring.Units.edbstring.SameString(Value, FFilterType)) {
                FFilterType = Value;
                Modified = true;
            }
        }
        
        /// <summary>
        /// While the cache is null, each read calls FindByName with FModuleName and true, stores
        /// the result and returns it. Later reads return the cached value without a lookup. If the
        /// lookup yields null, the next read tries again.
        /// </summary>
        internal TEDBModule GetModule() {
            TEDBModule Result = default(TEDBModule);
            if (FModule == null) {
                FModule = ((TEDBModule)(Config.Modules.FindByName(FModuleName, true)));
            }
            Result = FModule;
            return Result;
        }
        
        /// <summary>
        /// Value must not be null, since its Name is read at once. The cache is always replaced,
        /// but FModuleName and Modified change only if the new module's name differs.
        /// </summary>
        internal void SetModule(TEDBModule Value) {
            FModule = Value;
            if (!edbstring.Units.edbstring.SameString(FModule.Name, FModuleName)) {
                FModuleName = FModule.Name;
                Modified = true;
            }
        }
        
        protected internal override string GetTypeName() {
            string Result = "";
            Result = "text filter";
            return Result;
        }
        
        /// <summary>
        /// Drops only the cached module; FModuleName is kept so the next Module read can look it up
        /// again.
        /// </summary>
        protected internal override void ResetReferences() {
            FModule = null;
        }
        
        [Browsable(false)]
        public string FilterType {
            get {
                string Result = "";
                Result = FFilterType;
                return Result;
            }
            [param: In]
            set {
                SetFilterType(value);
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
                string Result = "";
                Result = FModuleName;
                return Result;
            }
        }
        
        /// <summary>
        /// Copies the two name fields after the base fields. FModule is left as it was on this
        /// object.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject) {
            base.Assign(FromObject);
            if (FromObject is TEDBTextFilter) {
                FFilterType = ((TEDBTextFilter)(FromObject)).FFilterType;
                FModuleName = ((TEDBTextFilter)(FromObject)).FModuleName;
            }
        }
        
        /// <summary>
        /// Returns false for anything that is not a text filter. Otherwise it returns true only
        /// when FilterType matches by ordinal comparison, with null counted as empty, and
        /// FModuleName matches through SameString. The base Compare is not called.
        /// </summary>
        public override bool Compare(TEDBConfigObject ObjectToCompare) {
            bool Result = false;
            Result = false;
            if (ObjectToCompare is TEDBTextFilter) {
                Result = true;
                if ((System.String.CompareOrdinal(FFilterType ?? "", ((TEDBTextFilter)(ObjectToCompare)).FFilterType ?? "") != 0) || (!edbstring.Units.edbstring.SameString(FModuleName, ((TEDBTextFilter)(ObjectToCompare)).FModuleName))) {
                    Result = false;
                    return Result;
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Writes base data, then FilterType, then ModuleName; Load below reads them in that same
        /// order.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream) {
            base.Save(Stream);
            Stream.WriteString(FFilterType, 0, false);
            Stream.WriteString(FModuleName, 0, false);
        }
        
        public override void Load(TEDBMemoryStream Stream) {
            base.Load(Stream);
            Stream.ReadString(ref FFilterType, false);
            Stream.ReadString(ref FModuleName, false);
        }
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class gr : TEDBConfigObject.dw {
            
            public static TEDBTextFilter.gr zd;
            
            public gr() : 
                    base() {
                FInstanceTypeHandle = typeof(TEDBTextFilter).TypeHandle;
                FClassParent = TEDBConfigObject.dw.wi;
            }
            
            public override object sp(TEDBConfig OwnerConfig) {
                object result = default(object);
                result = new TEDBTextFilter(OwnerConfig);
                return result;
            }
            
            public virtual object sp() {
                object result = default(object);
                result = new TEDBTextFilter();
                return result;
            }
            
            static gr() {
                zd = new TEDBTextFilter.gr();
            }
        }
        
        static TEDBTextFilter() {
        }

        public TEDBTextFilter(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBTextFilter() : 
                base() {
        }
    }
}
