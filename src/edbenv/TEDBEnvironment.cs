/*
 * Exposes facts about the running process and machine: OS version, tick count, standard
 * directories, computer and user name, process and thread identifiers and the last Win32 error. It
 * also holds a table of locales. Most properties recompute their value from the .NET runtime on
 * every read, through a matching Get method. The constructor builds the locale table once by
 * borrowing the edbenv unit's shared scratch fields and then takes the finished array over.
 * Lookups by ID or short name scan that table linearly, and Dispose frees its entries, after which
 * the lookups see zero locales.
 */
namespace edbenv {
    using Borland.Delphi;
    using edbcommon;
    using edbenv;
    using edbstring;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    
    
    [Borland.Delphi.TUnitName("edbenv")]
    public class TEDBEnvironment : System.IDisposable {
        
        /// <summary>
        /// Count of used slots in FLocales; every loop here stops at this count rather than at the
        /// array length.
        /// </summary>
        internal int FNumLocales;
        
        /// <summary>
        /// Array taken over from the unit-level LocalesArray in PopulateLocales; slot 0 is the
        /// hand-made UNI entry.
        /// </summary>
        internal TEDBLocale[] FLocales;
        
        /// <summary>
        /// Set by Dispose so that a second Dispose call skips FreeLocales.
        /// </summary>
        protected internal bool Disposed_;
        
        internal Borland.Delphi.Currency GetVersion() {
            System.Version OSVersion = Environment.OSVersion.Version;
            // Joins the major and minor OS version numbers with NumberDecimalChar and parses the
            // text with StringToDecimal; for version 6.1 the text is 6, the separator, then 1,
            // giving 6.1.
            Borland.Delphi.Currency Result = edbstring.Units.edbstring.StringToDecimal(((edbstring.Units.edbstring.IntToString(OSVersion.Major) + edbstring.Units.edbstring.NumberDecimalChar) 
                        + edbstring.Units.edbstring.IntToString(OSVersion.Minor)));
            return Result;
        }
        
        /// <summary>
        /// Environment.TickCount is a signed millisecond count that turns negative after about 24.9
        /// days of uptime. Casting it to uint maps those values onto 2147483648 and above, so the
        /// result keeps rising until it wraps to 0 after about 49.7 days.
        /// </summary>
        internal uint GetTickCount() {
            uint Result = ((uint)(Environment.TickCount));
            return Result;
        }
        
        internal string GetCurrentDirectory() {
            string Result = Directory.GetCurrentDirectory();
            return Result;
        }
        
        internal string GetTempDirectory() {
            string Result = Path.GetTempPath();
            return Result;
        }
        
        internal string GetSystemDirectory() {
            string Result = Environment.SystemDirectory;
            return Result;
        }
        
        internal string GetAppDataDirectory() {
            string Result = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Result;
        }
        
        internal string GetCommonDataDirectory() {
            string Result = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            return Result;
        }
        
        internal string GetComputerName() {
            string Result = Environment.MachineName;
            return Result;
        }
        
        internal string GetUserName() {
            string Result = Environment.UserName;
            return Result;
        }
        
        internal int GetProcessID() {
            int Result = Process.GetCurrentProcess().Id;
            return Result;
        }
        
        internal int GetThreadID() {
            // The value is the current Thread object's hash code, not an operating-system thread
            // ID.
            int Result = Thread.CurrentThread.GetHashCode();
            return Result;
        }
        
        internal int GetLastError() {
            // Marshal.GetLastWin32Error reports the code saved by the most recent platform-invoke
            // call on this thread that was declared with SetLastError enabled.
            int Result = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            return Result;
        }
        
        /// <summary>
        /// Builds the locale table in the edbenv unit's shared TotalLocales, LocalesCapacity and
        /// LocalesArray fields, then moves it into this instance. The first entry is added by hand
        /// with ID 0 and short name UNI. Each installed Win32 culture is then passed to AddLocale
        /// with its LCID, three-letter Windows language name and display name.
        /// </summary>
        internal void PopulateLocales() {
            edbenv.Units.edbenv.TotalLocales = (edbenv.Units.edbenv.TotalLocales + 1);
            // Capacity must be raised before slot TotalLocales - 1 is written, or the write would
            // fall outside the array.
            edbenv.Units.edbenv.SetLocalesCapacity(edbenv.Units.edbenv.TotalLocales);
            edbenv.Units.edbenv.LocalesArray[(edbenv.Units.edbenv.TotalLocales - 1)] = new TEDBLocale();
            edbenv.Units.edbenv.LocalesArray[(edbenv.Units.edbenv.TotalLocales - 1)].ID = 0;
            edbenv.Units.edbenv.LocalesArray[(edbenv.Units.edbenv.TotalLocales - 1)].Name = "Unicode (Binary)";
            edbenv.Units.edbenv.LocalesArray[(edbenv.Units.edbenv.TotalLocales - 1)].ShortName = "UNI";
            System.Globalization.CultureInfo[] Cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.InstalledWin32Cultures);
            int i;
            for (i = 0; (i <= (Cultures.Length - 1)); i = (i + 1)) {
                System.Globalization.CultureInfo CurrentCulture = Cultures[i];
                edbenv.Units.edbenv.AddLocale(CurrentCulture.LCID, CurrentCulture.ThreeLetterWindowsLanguageName, CurrentCulture.DisplayName);
            }
            // Take over the finished array, then reset the unit fields to zero and null so the
            // next PopulateLocales call starts from an empty table instead of appending to this
            // one.
            this.FNumLocales = edbenv.Units.edbenv.TotalLocales;
            this.FLocales = edbenv.Units.edbenv.LocalesArray;
            edbenv.Units.edbenv.TotalLocales = 0;
            edbenv.Units.edbenv.LocalesCapacity = 0;
            edbenv.Units.edbenv.LocalesArray = null;
        }
        
        /// <summary>
        /// Frees entries from last to first. FreeAndNil takes the object by reference, so each
        /// freed slot is written back as null. FNumLocales then drops to 0, so the name lookups and
        /// GetLocaleNames find nothing afterwards, while ValidLocale still accepts ID 0.
        /// </summary>
        internal void FreeLocales() {
            int i;
            for (i = (this.FNumLocales - 1); (i >= 0); i = (i - 1)) {
                object LocaleToFree = this.FLocales[i];
                edbcommon.Units.edbcommon.FreeAndNil(ref LocaleToFree);
                this.FLocales[i] = LocaleToFree as TEDBLocale;
            }
            this.FNumLocales = 0;
        }
        
        public TEDBEnvironment() {
            this.PopulateLocales();
        }
        
        public virtual void Dispose() {
            if ((this.Disposed_ == false)) {
                this.FreeLocales();
                this.Disposed_ = true;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public Borland.Delphi.Currency Version {
            get {
                Borland.Delphi.Currency Result = this.GetVersion();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public uint TickCount {
            get {
                uint Result = this.GetTickCount();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string CurrentDirectory {
            get {
                string Result = this.GetCurrentDirectory();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string TempDirectory {
            get {
                string Result = this.GetTempDirectory();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string SystemDirectory {
            get {
                string Result = this.GetSystemDirectory();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string AppDataDirectory {
            get {
                string Result = this.GetAppDataDirectory();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string CommonDataDirectory {
            get {
                string Result = this.GetCommonDataDirectory();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string ComputerName {
            get {
                string Result = this.GetComputerName();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string UserName {
            get {
                string Result = this.GetUserName();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int ProcessID {
            get {
                int Result = this.GetProcessID();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int ThreadID {
            get {
                int Result = this.GetThreadID();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int LastError {
            get {
                int Result = this.GetLastError();
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int NumLocales {
            get {
                int Result = this.FNumLocales;
                return Result;
            }
        }
        
        /// <summary>
        /// Returns the internal array itself, not a copy. Iterate only up to NumLocales, as this
        /// class does, and expect its entries to be freed by Dispose.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBLocale[] Locales {
            get {
                TEDBLocale[] Result = this.FLocales;
                return Result;
            }
        }
        
        /// <summary>
        /// ID 0 is accepted before any scan, so it stays valid even after Dispose has emptied the
        /// table. Any other ID needs a matching entry, found by a linear scan that stops at the
        /// first hit.
        /// </summary>
        public bool ValidLocale(int LocaleID) {
            int i;
            bool Result = (LocaleID == 0);
            if ((Result == false)) {
                for (i = 0; (i <= (this.FNumLocales - 1)); i = (i + 1)) {
                    if ((this.FLocales[i].ID == LocaleID)) {
                        Result = true;
                        break;
                    }
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Matches against each entry's ShortName, such as UNI, using SameString, not against the
        /// display Name.
        /// </summary>
        public bool ValidLocaleName([System.Runtime.InteropServices.In()] string LocaleName) {
            int i;
            bool Result = false;
            for (i = 0; (i <= (this.FNumLocales - 1)); i = (i + 1)) {
                if (edbstring.Units.edbstring.SameString(this.FLocales[i].ShortName, LocaleName)) {
                    Result = true;
                    break;
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Returns the ID of the first entry whose ShortName matches by SameString. An unknown name
        /// also yields 0, the same ID as the UNI entry, so call ValidLocaleName first when the two
        /// must be told apart.
        /// </summary>
        public int ConvertLocaleNameToID([System.Runtime.InteropServices.In()] string LocaleName) {
            int i;
            int Result = 0;
            for (i = 0; (i <= (this.FNumLocales - 1)); i = (i + 1)) {
                if (edbstring.Units.edbstring.SameString(this.FLocales[i].ShortName, LocaleName)) {
                    Result = this.FLocales[i].ID;
                    break;
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Reverse of ConvertLocaleNameToID: returns the ShortName of the first entry with this ID,
        /// or an empty string when none matches.
        /// </summary>
        public string ConvertIDToLocaleName(int LocaleID) {
            int i;
            string Result = "";
            for (i = 0; (i <= (this.FNumLocales - 1)); i = (i + 1)) {
                if ((this.FLocales[i].ID == LocaleID)) {
                    Result = this.FLocales[i].ShortName;
                    break;
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Resizes List to exactly NumLocales entries, keeping old values that fit, then overwrites
        /// every slot with the short names in table order. The caller's array is therefore
        /// replaced, not appended to, and after Dispose it becomes empty.
        /// </summary>
        public void GetLocaleNames(ref string[] List) {
            int i;
            {
                System.Int32 NewLength = this.FNumLocales;
                System.String[] OldList = List;
                System.Int32 AllocLength = NewLength;
                if ((NewLength < 0)) {
                    AllocLength = 0;
                }
                System.String[] NewList = new System.String[AllocLength];
                if (((NewLength > 0) 
                            && (OldList != null))) {
                    System.Int32 CopyLength;
                    CopyLength = OldList.Length;
                    if ((CopyLength > NewLength)) {
                        CopyLength = NewLength;
                    }
                    if ((CopyLength > 0)) {
                        Array.Copy(OldList, NewList, CopyLength);
                    }
                }
                List = NewList;
            }
            for (i = 0; (i <= (this.FNumLocales - 1)); i = (i + 1)) {
                List[i] = this.FLocales[i].ShortName;
            }
        }
        
        /// <summary>
        /// Unsigned subtraction wraps in the default unchecked context, so an interval that spans
        /// the counter's wrap still comes out right: BeginTicks 4294967290 and EndTicks 5 give 11.
        /// An interval longer than 2^32 ms cannot be told apart from a shorter one.
        /// </summary>
        public uint CalcElapsedTime(uint BeginTicks, uint EndTicks) {
            uint Result = (EndTicks - BeginTicks);
            return Result;
        }
        
        /// <summary>
        /// Free and the class-level helpers below all hand off to TObjectHelper, the same way
        /// TEDBWord and TEDBWordList do.
        /// </summary>
        public void Free() {
            TObjectHelper.Free(this);
        }
        
        [return: TAliasType(typeof(g))]
        public g ClassType() {
            return TObjectHelper.ClassType(this);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static string ClassName(MetaClass Self) {
            return TObjectHelper.ClassName(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static bool ClassNameIs(MetaClass Self, [System.Runtime.InteropServices.In()] string Name) {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        [return: TAliasType(typeof(g))]
        public static g ClassParent(MetaClass Self) {
            return TObjectHelper.ClassParent(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static Type ClassInfo(MetaClass Self) {
            return TObjectHelper.ClassInfo(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static bool InheritsFrom(MetaClass Self, g AClass) {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static MemberInfo MethodAddress(MetaClass Self, [System.Runtime.InteropServices.In()] string AName) {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static string MethodName(MetaClass Self, MemberInfo ACode) {
            return TObjectHelper.MethodName(Self, ACode);
        }
        
        public object FieldAddress([System.Runtime.InteropServices.In()] string AName) {
            return TObjectHelper.FieldAddress(this, AName);
        }
        
        public void Dispatch(ref object Message) {
            TObjectHelper.Dispatch(this, ref Message);
        }
        
        /// <summary>
        /// Forces the edbenv unit's class constructor to run before this class is used, because
        /// PopulateLocales works through that unit's shared locale fields.
        /// </summary>
        static TEDBEnvironment() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenv.Units.edbenv).TypeHandle);
        }
        
        /// <summary>
        /// Class-reference object for TEDBEnvironment. It records the type handle and can create
        /// new instances, each of which builds its own locale table.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class MetaClass : g {
            
            public static MetaClass Instance;
            
            public MetaClass() {
                this.FInstanceTypeHandle = typeof(TEDBEnvironment).TypeHandle;
            }
            
            /// <summary>
            /// Creates the shared Instance first, then makes sure TEDBEnvironment's own static
            /// constructor, and with it the edbenv unit's, has run.
            /// </summary>
            static MetaClass() {
                Instance = new MetaClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBEnvironment).TypeHandle);
            }
            
            public virtual object CreateInstance() {
                object Result = new TEDBEnvironment();
                return Result;
            }
        }
    }
}
