/*
 * Exposes operating-system and process facts as read-only properties, keeps a table of installed
 * cultures as locales, and maps between locale IDs, short names and collation names. Locale ID 0
 * stands for the plain character-set name: "ANSI" for character set 0 and "UNI" for character set
 * 1. The locale table is built once, in the TEDBEnvironment constructor, from a shared accumulator
 * in edbenv that PopulateLocales takes over and then resets; Dispose frees it. The same file also
 * holds a reader-writer section over a shared int, and a file stream over a TEDBFile that caches
 * its own position and locks the file section around each read and write.
 */
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;


namespace Evberel.TelriTia.Data.Engine {
	[TUnitName("Evberel.TelriTia.Data.Engine.edbenv")]
	public class TEDBEnvironment : System.IDisposable {
		/// <summary>
		/// Number of filled entries in FLocales; every lookup loop stops here rather than at the
		/// array length.
		/// </summary>
		internal int FNumLocales;

		internal TEDBLocale[] FLocales;

		protected internal bool Disposed_;

		/// <summary>
		/// Joins major and minor with the current decimal separator and parses the result, so
		/// version 10.0 becomes the string "10" + separator + "0" and then the value 10.0.
		/// </summary>
		internal Currency GetOSVersion() {
			return edbstring.StringToDecimal(edbstring.IntToString(System.Environment.OSVersion.Version.Major) + Borland.Delphi.Units.System.atn(edbstring.NumberDecimalChar) + edbstring.IntToString(System.Environment.OSVersion.Version.Minor));
		}

		internal TEDBOSPlatform GetOSPlatform() {
			TEDBOSPlatform platform;

			// Only the two Windows platform IDs are recognised; Unix, MacOSX and every other value
			// map to opUnknown.
			switch (System.Environment.OSVersion.Platform) {
				case System.PlatformID.Win32Windows:
					platform = TEDBOSPlatform.opWindows9x;
					break;
				case System.PlatformID.Win32NT:
					platform = TEDBOSPlatform.opWindowsNT;
					break;
				default:
					platform = TEDBOSPlatform.opUnknown;
					break;
			}

			return platform;
		}

		internal uint GetTickCount() {
			// Environment.TickCount turns negative after about 24.9 days of uptime; reading the
			// same bits as uint keeps values counting upward modulo 2^32, which CalcElapsedTime
			// depends on.
			return unchecked((uint) System.Environment.TickCount);
		}

		internal string GetCurrentDirectory() {
			return System.IO.Directory.GetCurrentDirectory();
		}

		internal string GetTempDirectory() {
			return System.IO.Path.GetTempPath();
		}

		internal string GetTempFileName() {
			return System.IO.Path.GetTempFileName();
		}

		internal string GetWindowsDirectory() {
			// If WinDir is not defined, ExpandEnvironmentVariables leaves the text as it is, so
			// the literal "%WinDir%" is returned.
			return System.Environment.ExpandEnvironmentVariables("%WinDir%");
		}

		internal string GetSystemDirectory() {
			return System.Environment.SystemDirectory;
		}

		internal string GetAppDataDirectory() {
			return System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
		}

		internal string GetCommonDataDirectory() {
			return System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
		}

		internal string GetDocumentsDirectory() {
			return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		}

		internal string GetComputerName() {
			return System.Environment.MachineName;
		}

		internal string GetUserName() {
			return System.Environment.UserName;
		}

		internal int GetProcessID() {
			return System.Diagnostics.Process.GetCurrentProcess().Id;
		}

		internal int GetThreadID() {
			// This is the hash code of the managed Thread object, not an operating-system thread
			// id.
			return System.Threading.Thread.CurrentThread.GetHashCode();
		}

		internal int GetLastError() {
			// Returns the error code left by the last platform-invoke call on this thread that was
			// declared with SetLastError.
			return System.Runtime.InteropServices.Marshal.GetLastWin32Error();
		}

		internal void PopulateLocales() {
			System.Globalization.CultureInfo ci;

			System.Globalization.CultureInfo[] cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.InstalledWin32Cultures);
			// A runtime without Win32 cultures (Mono) lists its specific cultures instead.
			if (cultures.Length == 0)
				cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures);

			for (int x = 0; x < cultures.Length; x++) {
				ci = cultures[x];
				// Each culture is appended to edbenv's shared accumulator, not to this instance's
				// fields.
				edbenv.AddLocale(ci.LCID, ci.ThreeLetterWindowsLanguageName, ci.EnglishName);
			}

			// The count and array must be read before the accumulator is reset; the reset keeps
			// the next environment from starting with, or sharing, this instance's locales.
			FNumLocales = edbenv.TotalLocales;
			FLocales = edbenv.LocalesArray;
			edbenv.TotalLocales = 0;
			edbenv.LocalesCapacity = 0;
			edbenv.LocalesArray = null;
		}

		internal void FreeLocales() {
			int x;

			// Frees entries from last to first and writes each nulled reference back into the
			// array; with the count at 0 afterwards, every lookup finds nothing.
			for (x = FNumLocales - 1; x >= 0; x--) {
				object locale = FLocales[x];
				edbcommon.FreeAndNil(ref locale);
				FLocales[x] = locale as TEDBLocale;
			}

			FNumLocales = 0;
		}

		public TEDBEnvironment() {
			PopulateLocales();
		}

		public virtual void Dispose() {
			// Disposed_ makes a second Dispose call do nothing, so locales are freed only once.
			if (!Disposed_) {
				FreeLocales();
				Disposed_ = true;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Currency OSVersion {
			get {
				return GetOSVersion();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBOSPlatform OSPlatform {
			get {
				return GetOSPlatform();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public uint TickCount {
			get {
				return GetTickCount();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string CurrentDirectory {
			get {
				return GetCurrentDirectory();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string TempDirectory {
			get {
				return GetTempDirectory();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string TempFileName {
			get {
				return GetTempFileName();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string WindowsDirectory {
			get {
				return GetWindowsDirectory();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string SystemDirectory {
			get {
				return GetSystemDirectory();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string AppDataDirectory {
			get {
				return GetAppDataDirectory();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string CommonDataDirectory {
			get {
				return GetCommonDataDirectory();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string DocumentsDirectory {
			get {
				return GetDocumentsDirectory();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string ComputerName {
			get {
				return GetComputerName();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string UserName {
			get {
				return GetUserName();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int ProcessID {
			get {
				return GetProcessID();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int ThreadID {
			get {
				return GetThreadID();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int LastError {
			get {
				return GetLastError();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int NumLocales {
			get {
				return FNumLocales;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBLocale[] Locales {
			get {
				return FLocales;
			}
		}

		public bool ValidLocale(int LocaleID) {
			int x;

			// ID 0 is always accepted as the character-set default; any other ID must be found in
			// the locale table.
			bool found = LocaleID == 0;

			if (!found) {
				
				for (x = 0; x <= FNumLocales - 1; x++) {
					if (FLocales[x].ID == LocaleID) {
						found = true;
						break;
					}
				}
			}

			return found;
		}

		public bool ValidLocaleName(string LocaleName, int CharacterSet) {
			int x;

			bool found = false;

			// Character set 0 accepts "ANSI" and 1 accepts "UNI"; for any other value only locale
			// short names can match.
			switch (CharacterSet) {
				case 0:
					if (edbstring.SameString(LocaleName, "ANSI")) {
						found = true;
					}
					break;
				case 1:
					if (edbstring.SameString(LocaleName, "UNI")) {
						found = true;
					}
					break;
			}

			if (!found) {
				
				for (x = 0; x <= FNumLocales - 1; x++) {
					if (edbstring.SameString(FLocales[x].ShortName, LocaleName)) {
						found = true;
						break;
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Returns 0 both for the character-set name and for an unknown name, so this alone cannot
		/// tell them apart; ValidLocaleName does.
		/// </summary>
		public int ConvertLocaleNameToID(string LocaleName, int CharacterSet) {
			int x;

			int localeID = 0;

			bool isCharacterSetName = false;

			switch (CharacterSet) {
				case 0:
					if (edbstring.SameString(LocaleName, "ANSI")) {
						isCharacterSetName = true;
					}
					break;
				case 1:
					if (edbstring.SameString(LocaleName, "UNI")) {
						isCharacterSetName = true;
					}
					break;
			}

			if (!isCharacterSetName) {
				
				for (x = 0; x <= FNumLocales - 1; x++) {
					if (edbstring.SameString(FLocales[x].ShortName, LocaleName)) {
						localeID = FLocales[x].ID;
						break;
					}
				}
			}

			return localeID;
		}

		public string ConvertIDToLocaleName(int LocaleID, int CharacterSet) {
			int x;

			string localeName = "";

			// For example, ID 0 with character set 1 gives "UNI". With any other character set, ID
			// 0 is searched in the table, and the result is empty if no locale has that ID.
			if (LocaleID == 0) {
				switch (CharacterSet) {
					case 0:
						localeName = "ANSI";
						break;
					case 1:
						localeName = "UNI";
						break;
				}
			}

			if (localeName.Length == 0) {
				
				for (x = 0; x <= FNumLocales - 1; x++) {
					if (FLocales[x].ID == LocaleID) {
						localeName = FLocales[x].ShortName;
						break;
					}
				}
			}

			return localeName;
		}

		public void GetLocaleNames(ref string[] List, int CharacterSet) {
			int x;

			// Slot 0 is reserved for the character-set name and locales fill slots 1 to
			// FNumLocales. For a character set other than 0 or 1, slot 0 keeps whatever it held
			// before the resize (null in a new array).
			System.Array.Resize(ref List, FNumLocales + 1);
			switch (CharacterSet) {
				case 0:
					List[0] = "ANSI";
					break;
				case 1:
					List[0] = "UNI";
					break;
			}

			
			for (x = 0; x <= FNumLocales - 1; x++) {
				List[x + 1] = FLocales[x].ShortName;
			}
		}

		public string GetCollationName(int ID, int CharacterSet) {
			string Suffix;

			Suffix = "";

			// Flag bits 20 to 23 each add a fixed suffix in this order, so an ID with bits 20 and
			// 21 set and base short name "ENU" yields "ENU_CI_AI".
			if (edbenv.GetLocaleFlag(ID, 20)) {
				Suffix = Suffix + "_CI";
			}

			if (edbenv.GetLocaleFlag(ID, 21)) {
				Suffix = Suffix + "_AI";
			}

			if (edbenv.GetLocaleFlag(ID, 22)) {
				Suffix = Suffix + "_KI";
			}

			if (edbenv.GetLocaleFlag(ID, 23)) {
				Suffix = Suffix + "_WI";
			}

			// The flags are stripped from the local copy so the lookup matches the plain locale
			// ID; the caller's value is unchanged.
			edbenv.ClearLocaleFlags(ref ID);
			return ConvertIDToLocaleName(ID, CharacterSet) + Suffix;
		}

		public uint CalcElapsedTime(uint BeginTicks, uint EndTicks) {
			// Unsigned subtraction wraps, so a tick count that rolled over still gives the right
			// span: BeginTicks 4294967290 and EndTicks 5 give 11.
			return EndTicks - BeginTicks;
		}
	}

	[TUnitName("Evberel.TelriTia.Data.Engine.edbenv")]
	public class TEDBLocale {
		internal int FID;

		internal string FName;

		internal string FShortName;

		[System.ComponentModel.Browsable(false)]
		public int ID {
			get {
				return FID;
			}
			set {
				FID = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string Name {
			get {
				return FName;
			}
			set {
				FName = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string ShortName {
			get {
				return FShortName;
			}
			set {
				FShortName = value;
			}
		}
	}

	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
	public class TEDBReadWriteSection {
		/// <summary>
		/// Lock state shared by the edbcommon lock routines, which receive it by reference; each
		/// BeginRead or BeginWrite must be paired with its matching End call.
		/// </summary>
		internal int FValue;

		public void BeginRead(uint WaitTime = 1) {
			edbcommon.ReadLock(ref FValue, 0xFFFFFFFF, WaitTime);
		}

		public void EndRead() {
			edbcommon.ReadUnlock(ref FValue);
		}

		public void BeginWrite(uint WaitTime = 1) {
			edbcommon.WriteLock(ref FValue, 0xFFFFFFFF, WaitTime);
		}

		public void EndWrite() {
			edbcommon.WriteUnlock(ref FValue);
		}
	}

	[TUnitName("Evberel.TelriTia.Data.Engine.edbfilemgr")]
	public class TEDBFileStream : TEDBStream, System.IDisposable {
		internal TEDBFile FFileObject;

		internal bool FExclusive;

		internal bool FReadOnly;

		internal long FPosition;

		/// <summary>
		/// Number of LockStream calls not yet matched by UnlockStream.
		/// </summary>
		internal int FLockCount;

		protected internal bool Disposed_;

		internal string GetFileName() {
			return FFileObject.FileName;
		}

		internal bool GetMarkedReadOnly() {
			return FFileObject.MarkedReadOnly;
		}

		internal bool GetHidden() {
			return FFileObject.Hidden;
		}

		internal bool GetTemporary() {
			return FFileObject.Temporary;
		}

		internal long GetCreated() {
			return FFileObject.FileCreated;
		}

		internal long GetModified() {
			return FFileObject.FileModified;
		}

		/// <summary>
		/// When the caller holds no LockStream, the file object is moved to this stream's cached
		/// position before each transfer, so the read or write starts where this stream left off.
		/// </summary>
		internal void CheckLocked() {
			if (FLockCount == 0) {
				FPosition = FFileObject.Seek(FPosition, TEDBStreamOrigin.orBeginning);
			}
		}

		protected internal TEDBFile FileObject {
			get {
				return FFileObject;
			}
		}

		protected internal override long GetPosition() {
			return FPosition;
		}

		protected internal override void SetPosition(long Value) {
			// Goes through Seek so the cached position takes the value the file object actually
			// returns.
			Seek(Value, TEDBStreamOrigin.orBeginning);
		}

		protected internal override long GetSize() {
			return FFileObject.FileSize;
		}

		protected internal override void SetSize(long Value) {
			// Shrinking the file below the current position pulls the position back to the new
			// end.
			FFileObject.FileSize = Value;

			if (FPosition > Value) {
				FPosition = Value;
			}
		}

		public TEDBFileStream(TEDBFile FileToUse) : base() {
			FFileObject = FileToUse;
		}

		public virtual void Dispose() {
			if (!Disposed_) {
				FFileObject.FileManager.CloseFile(ref FFileObject);
				Disposed_ = true;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool Exclusive {
			get {
				return FExclusive;
			}
			set {
				FExclusive = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ReadOnly {
			get {
				return FReadOnly;
			}
			set {
				FReadOnly = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool MarkedReadOnly {
			get {
				return GetMarkedReadOnly();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string FileName {
			get {
				return GetFileName();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool Temporary {
			get {
				return GetTemporary();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool Hidden {
			get {
				return GetHidden();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public long Created {
			get {
				return GetCreated();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public long Modified {
			get {
				return GetModified();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int LockCount {
			get {
				return FLockCount;
			}
		}

		public override long Seek(long Offset, TEDBStreamOrigin Origin) {
			FPosition = FFileObject.Seek(Offset, Origin);
			return FPosition;
		}

		public override int Read(ref byte[] Buffer, int Offset, int Count) {
			int result;

			// The section is taken before CheckLocked so the seek and the read happen together;
			// the finally block releases it even if the read throws. The position advances only on
			// a non-negative result.
			FFileObject.LockFileSection();

			try {
				CheckLocked();
				result = FFileObject.Read(ref Buffer, Offset, Count);

				if (result >= 0) {
					FPosition = FPosition + result;
				}
			}
			finally {
				FFileObject.UnlockFileSection();
			}

			return result;
		}

		public override int Write(byte[] Buffer, int Offset, int Count) {
			int result;

			// The same locking and position rules as Read apply to writes.
			FFileObject.LockFileSection();

			try {
				CheckLocked();
				result = FFileObject.Write(Buffer, Offset, Count);

				if (result >= 0) {
					FPosition = FPosition + result;
				}
			}
			finally {
				FFileObject.UnlockFileSection();
			}

			return result;
		}

		public void Flush() {
			FFileObject.Flush();
		}

		/// <summary>
		/// LockIt chooses between locking and unlocking the byte range; the result is passed
		/// straight back from the file object.
		/// </summary>
		public bool LockRegion(long Offset, long LockLength, bool LockIt) {
			bool result;

			if (LockIt) {
				result = FFileObject.Lock(Offset, LockLength);
			} else {
				result = FFileObject.Unlock(Offset, LockLength);
			}

			return result;
		}

		/// <summary>
		/// Each LockStream must be paired with one UnlockStream; while the count is above zero,
		/// reads and writes skip the reseek in CheckLocked.
		/// </summary>
		public void LockStream() {
			FFileObject.LockFileSection();
			FLockCount++;
		}

		public void UnlockStream() {
			// Extra calls while the count is 0 are ignored, so the file section is never released
			// more times than it was taken.
			if (FLockCount > 0) {
				FLockCount--;
				FFileObject.UnlockFileSection();
			}
		}

		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class ClassType : TEDBStream.cx {
			public static ClassType Class;

			public ClassType() : base() {
				FInstanceTypeHandle = typeof(TEDBFileStream).TypeHandle;
				FClassParent = TEDBStream.cx.zo;
			}

			static ClassType() {
				Class = new ClassType();
				// Forces TEDBFileStream's own static initialisation to run as soon as this
				// class-reference object is set up.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFileStream).TypeHandle);
			}

			public virtual object Create(TEDBFile FileToUse) {
				object result = new TEDBFileStream(FileToUse);
				return result;
			}
		}
	}
}
