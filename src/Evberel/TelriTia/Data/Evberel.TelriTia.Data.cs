/*
 * Holds the settings for a connection to the database engine as keyword/value pairs in the
 * standard DbConnectionStringBuilder store, with one typed property per keyword. The constructor
 * and Clear both run Initialize, which fills each keyword the properties read with a default. Many
 * of those defaults are copied from the engine manager's global settings. Each value is kept as
 * text: booleans as True or False, integers through IntToString, and getters convert them back on
 * each read. The Type, CharSet and LogCats setters check their input first and throw, leaving the
 * stored value unchanged, when it is rejected. The nested sp class and the static constructors
 * make the related class constructors run before the builder is used.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using System.Data.Common;
using System.ComponentModel;
using System.Threading;
using System.Drawing.Design;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Units;

namespace Evberel.TelriTia.Data
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBConnectionStringBuilder : System.Data.Common.DbConnectionStringBuilder 
	{
	/// <summary>
	/// Helper whose constructor stores the builder's type handle in FInstanceTypeHandle and whose
	/// xg returns a fresh builder; the shared apc instance is made when the class is first touched.
	/// </summary>
	[CLSCompliant(false),ComVisible(false)]
	public class sp : Borland.Delphi.g
	{
		/// <summary>
		/// Created by the static field initializer, which C# runs before the body of the static
		/// constructor below.
		/// </summary>
		public static EDBConnectionStringBuilder.sp apc = new EDBConnectionStringBuilder.sp();
		public sp()
		{
			FInstanceTypeHandle = typeof(EDBConnectionStringBuilder).TypeHandle;
		}
		/// <summary>
		/// Forces the builder's class constructor, which in turn runs the Units main class
		/// constructor, so both have run before any member of this helper is used.
		/// </summary>
		static sp() 
		{
			RuntimeHelpers.RunClassConstructor(typeof(EDBConnectionStringBuilder).TypeHandle);
		}
		public virtual object xg()
		{
			// Goes through the public constructor, so the returned builder already holds every
			// default key.
			return new EDBConnectionStringBuilder();
		}
	}	internal void Initialize()
	{
		// Fills every keyword the properties read. It is called from the constructor and again
		// from Clear after base.Clear has emptied the store, so it must set all keys each time. A
		// property whose key were left out here would throw on read, since the base indexer getter
		// throws for an unknown keyword. Values go straight to the indexer, so the checks in the
		// Type, CharSet and LogCats setters are not applied to these defaults.
		this["NAME"] = "New";
		this["DESCRIPTION"] = "";
		// The character set comes from the engine manager setting, turned into text by
		// CharSetToString rather than passed through the CharSet setter.
		this["CHARSET"] = edbstring.CharSetToString(edbconnmgr.EngineManager.Settings.CharacterSet);
		this["TYPE"] = "Local";
		// Booleans are stored as the text True or False, which is exactly what the boolean getters
		// compare against.
		if (edbconnmgr.EngineManager.Settings.ConfigMemory) {
			this["CONFIGMEMORY"] = "True";
		} else {
			this["CONFIGMEMORY"] = "False";
		}
		// Path and extension defaults are read from the engine manager settings each time
		// Initialize runs, so a Clear picks up their current values rather than the ones seen at
		// construction.
		this["CONFIGPATH"] = edbconnmgr.EngineManager.Settings.ConfigPath;
		this["TEMPPATH"] = edbconnmgr.EngineManager.Settings.TempTablesPath;
		if (edbconnmgr.EngineManager.Settings.LargeFileSupport) {
			this["LARGEFILES"] = "True";
		} else {
			this["LARGEFILES"] = "False";
		}
		if (edbconnmgr.EngineManager.Settings.StandardNullBehavior) {
			this["STANDARDNULL"] = "True";
		} else {
			this["STANDARDNULL"] = "False";
		}
		if (edbconnmgr.EngineManager.Settings.ShowCatalogInfo) {
			this["CATALOGINFO"] = "True";
		} else {
			this["CATALOGINFO"] = "False";
		}
		if (edbconnmgr.EngineManager.Settings.CacheModuleDLLs) {
			this["CACHEMODULES"] = "True";
		} else {
			this["CACHEMODULES"] = "False";
		}
		this["CONFIGNAME"] = edbconnmgr.EngineManager.Settings.ConfigName;
		this["CONFIGEXT"] = edbconnmgr.EngineManager.Settings.ConfigExtension;
		this["LOCKEXT"] = edbconnmgr.EngineManager.Settings.LockExtension;
		this["LOGEXT"] = edbconnmgr.EngineManager.Settings.LogExtension;
		// Integers are stored as text; MaxLogSize parses this back with StringToInt on each read.
		this["MAXLOGSIZE"] = edbstring.IntToString(edbconnmgr.EngineManager.Settings.MaximumLogFileSize);
		// LogCategories is tested flag by flag with CategorySet. Each flag found adds its name in
		// the order Info, Warn, Error, with a comma passed as the separator, and these are the
		// same three names the LogCats setter accepts.
		StringBuilder cats = new StringBuilder();
		try {
			if (edbenginemgr.CategorySet(edbconnmgr.EngineManager.Settings.LogCategories, TEDBLogCategory.lcInfo)) {
                edbstring.AppendString("Info", cats, ",");
			}
			if (edbenginemgr.CategorySet(edbconnmgr.EngineManager.Settings.LogCategories, TEDBLogCategory.lcWarning)) {
				edbstring.AppendString("Warn", cats, ",");
			}
			if (edbenginemgr.CategorySet(edbconnmgr.EngineManager.Settings.LogCategories, TEDBLogCategory.lcError)) {
                edbstring.AppendString("Error", cats, ",");
			}
			this["LOGCATS"] = cats.ToString();
		} finally {
			// FreeAndNil takes an object by reference, so the builder passes through an object
			// local and is cast back to pick up whatever the call left in it.
			object catsObj = cats;
            edbcommon.FreeAndNil(ref catsObj);
			cats = catsObj as StringBuilder;
		}
		this["CATALOGNAME"] = edbconnmgr.EngineManager.Settings.CatalogName;
		this["CATALOGEXT"] = edbconnmgr.EngineManager.Settings.CatalogExtension;
		this["BACKUPEXT"] = edbconnmgr.EngineManager.Settings.BackupExtension;
		this["UPDATEEXT"] = edbconnmgr.EngineManager.Settings.UpdateExtension;
		this["TABLEEXT"] = edbconnmgr.EngineManager.Settings.RowExtension;
		this["INDEXEXT"] = edbconnmgr.EngineManager.Settings.IndexExtension;
		this["BLOBEXT"] = edbconnmgr.EngineManager.Settings.BlobExtension;
		this["PUBLISHEXT"] = edbconnmgr.EngineManager.Settings.PublishExtension;
		// From here on most defaults are fixed literals rather than engine settings; the signature
		// and the two encryption passwords are the settings-based exceptions.
		this["UID"] = "Administrator";
		this["PWD"] = "EDBDefault";
		this["DATABASE"] = "";
		this["READONLY"] = "False";
		this["ROWLOCKPROTOCOL"] = "Pessimistic";
		// The retry count and the wait go in as text and are read back as ints by RowLockRetries
		// and RowLockWait.
		this["ROWLOCKRETRIES"] = edbstring.IntToString(15);
		this["ROWLOCKWAIT"] = edbstring.IntToString(100);
		this["DETECTROWCHANGES"] = "False";
		this["FLUSHWRITES"] = "False";
		this["KEEPTABLESOPEN"] = "False";
		this["HOST"] = "";
		// Remote keys are filled as well even though TYPE starts as Local, so switching Type later
		// still finds every key present.
		this["ADDRESS"] = "127.0.0.1";
		this["SERVICE"] = "";
		this["PORT"] = edbstring.IntToString(12010);
		this["CONNECTTIMEOUT"] = edbstring.IntToString(15);
		this["PING"] = "False";
		this["PINGINTERVAL"] = edbstring.IntToString(60);
		this["TIMEOUT"] = edbstring.IntToString(180);
		this["ENCRYPTED"] = "False";
		// Copied from the engine manager settings, like SIGNATURE and ENCRYPTPWD below.
		this["ENCRYPTSRVPWD"] = edbconnmgr.EngineManager.Settings.CommsEncryptionPassword;
		this["COMPRESSION"] = edbstring.IntToString(0);
		this["TRACE"] = "False";
		this["SIGNATURE"] = edbconnmgr.EngineManager.Settings.Signature;
		this["ENCRYPTPWD"] = edbconnmgr.EngineManager.Settings.EncryptionPassword;
	}	public EDBConnectionStringBuilder() 
	{
		// Runs Initialize so every keyword exists before any property is read; the base store
		// starts empty.
		Initialize();
	}
	/// <summary>
	/// The base class's ConnectionString setter clears every key before it adds the given ones,
	/// so the defaults are set again here and every property getter still has a key to read.
	/// </summary>
	public override void Clear()
	{
		// Initialize must come after base.Clear; in the other order the defaults would be wiped
		// straight away.
		base.Clear();
		Initialize();
	}
	/// <summary>
	/// The base class's ConnectionString setter removes each key given with an empty value. A key
	/// that the builder holds keeps the empty value instead, so its property getter still has a
	/// key to read.
	/// </summary>
	public override bool Remove(string keyword)
	{
		// Only a key that was present gets blanked; removing an unknown keyword returns false and
		// adds nothing.
		bool Result = base.Remove(keyword);
		if (Result) {
			// Setting a non-null value through the indexer puts the key back with an empty value.
			// After that, string getters return the empty string and boolean getters read false.
			this[keyword] = "";
		}
		return Result;
	}	[ System.ComponentModel.Category("Connection") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.DefaultValue("New") ,System.ComponentModel.Description("Indicates the name of the connection") ]
	public string Name
	{
		// Reads through the indexer with an as string cast, so a stored value that is not a string
		// reads as null.
		get { string Result; Result = this["NAME"] as string;return Result; }
		set { this["NAME"] = value; }
	}
	
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.DefaultValue("") ,System.ComponentModel.Category("Connection") ,System.ComponentModel.Description("Indicates the description of the connection") ]
	public string Description
	{
		// Initialize sets this to an empty string, so it exists but holds no text on a new
		// builder.
		get { string Result; Result = this["DESCRIPTION"] as string;return Result; }
		set { this["DESCRIPTION"] = value; }
	}
	
	/// <summary>
	/// Only Local or Remote, as judged by SameString, is stored. Setting Server, for example,
	/// throws a SystemException whose message fills the two %s slots with Server and Type, and TYPE
	/// keeps its old value.
	/// </summary>
	[ System.ComponentModel.Description("Indicates the type of the connection, Local or Remote") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.TypeConverter("Evberel.TelriTia.VisualStudio.EDBConnectionTypeConverter, Evberel.TelriTia.VisualStudio, Version=2.27.1.0, Culture=Neutral, PublicKeyToken=009e2f3c00f33fa3") ,System.ComponentModel.Category("Connection") ,System.ComponentModel.DefaultValue("Local") ]
	public string Type
	{
		get { string Result; Result = this["TYPE"] as string;return Result; }
		set 
		{
			if (edbstring.SameString(value, "Local") || edbstring.SameString(value, "Remote")) {
				this["TYPE"] = value;
			} else {
				throw new SystemException(edbstring.FormatString("Invalid connection string value %s specified for the %s property", new string[] { value, "Type" }));
			}
		}
	}
	
	/// <summary>
	/// Accepts only ANSI or Unicode and throws like Type otherwise. The first value comes from
	/// CharSetToString in Initialize, not from this setter.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Connection") ,System.ComponentModel.Description("Indicates the character set of the connection, ANSI or Unicode") ,System.ComponentModel.DefaultValue("Unicode") ]
	public string CharSet
	{
		get { string Result; Result = this["CHARSET"] as string;return Result; }
		set 
		{
			if (edbstring.SameString(value, "ANSI") || edbstring.SameString(value, "Unicode")) {
				this["CHARSET"] = value;
			} else {
				throw new SystemException(edbstring.FormatString("Invalid connection string value %s specified for the %s property", new string[] { value, "CharSet" }));
			}
		}
	}
	
	/// <summary>
	/// The getter returns true only when the stored text matches True under SameString. False, the
	/// empty value left by Remove or any other text reads as false. The setter always writes one of
	/// the two canonical strings.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.DefaultValue(false) ,System.ComponentModel.Category("Local") ,System.ComponentModel.Description("Indicates whether the local configuration is virtual") ]
	public bool ConfigMemory
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["CONFIGMEMORY"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["CONFIGMEMORY"] = "True";
			} else {
				this["CONFIGMEMORY"] = "False";
			}
		}
	}
	
	/// <summary>
	/// The default comes from the engine manager's ConfigPath setting, and the setter stores any
	/// string without checks.
	/// </summary>
	[ System.ComponentModel.Editor("Evberel.TelriTia.VisualStudio.EDBConfigFolderEditor, Evberel.TelriTia.VisualStudio, Version=2.27.1.0, Culture=Neutral, PublicKeyToken=009e2f3c00f33fa3", typeof(System.Drawing.Design.UITypeEditor)) ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates the path to the local configuration file if ConfigMemory is False") ,System.ComponentModel.Category("Local") ]
	public string ConfigPath
	{
		get { string Result; Result = this["CONFIGPATH"] as string;return Result; }
		set { this["CONFIGPATH"] = value; }
	}
	
	/// <summary>
	/// The default comes from the engine manager's TempTablesPath setting.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates the path used to store any local temporary tables generated by TelriTia") ,System.ComponentModel.Editor("Evberel.TelriTia.VisualStudio.EDBTempFolderEditor, Evberel.TelriTia.VisualStudio, Version=2.27.1.0, Culture=Neutral, PublicKeyToken=009e2f3c00f33fa3", typeof(System.Drawing.Design.UITypeEditor)) ,System.ComponentModel.Category("Local") ]
	public string TempPath
	{
		get { string Result; Result = this["TEMPPATH"] as string;return Result; }
		set { this["TEMPPATH"] = value; }
	}
	
	/// <summary>
	/// Uses the same True/False text storage as ConfigMemory, and its default comes from the
	/// engine's LargeFileSupport setting.
	/// </summary>
	[ System.ComponentModel.Description("Indicates whether the connection supports large file access") ,System.ComponentModel.DefaultValue(false) ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Local") ]
	public bool LargeFiles
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["LARGEFILES"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["LARGEFILES"] = "True";
			} else {
				this["LARGEFILES"] = "False";
			}
		}
	}
	
	/// <summary>
	/// The default follows the engine's StandardNullBehavior setting at the time Initialize runs,
	/// not a fixed value.
	/// </summary>
	[ System.ComponentModel.Category("Local") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.DefaultValue(true) ,System.ComponentModel.Description("Indicates whether the connection supports ANSI-standard NULL behavior") ]
	public bool StandardNull
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["STANDARDNULL"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["STANDARDNULL"] = "True";
			} else {
				this["STANDARDNULL"] = "False";
			}
		}
	}
	
	/// <summary>
	/// The default follows the engine's ShowCatalogInfo setting.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Local") ,System.ComponentModel.Description("Indicates whether the connection will show database catalog information (Character set and version)") ,System.ComponentModel.DefaultValue(true) ]
	public bool CatalogInfo
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["CATALOGINFO"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["CATALOGINFO"] = "True";
			} else {
				this["CATALOGINFO"] = "False";
			}
		}
	}
	
	/// <summary>
	/// The default follows the engine's CacheModuleDLLs setting.
	/// </summary>
	[ System.ComponentModel.Category("Local") ,System.ComponentModel.DefaultValue(true) ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates whether the connection will cache loaded modules for the duration of the connection") ]
	public bool CacheModules
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["CACHEMODULES"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["CACHEMODULES"] = "True";
			} else {
				this["CACHEMODULES"] = "False";
			}
		}
	}
	
	/// <summary>
	/// This and the extension properties below are plain string pass-throughs; Initialize copies
	/// their defaults from the matching engine manager settings.
	/// </summary>
	[ System.ComponentModel.Description("Indicates the root name to use for the configuration file") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Customization") ]
	public string ConfigName
	{
		get { string Result; Result = this["CONFIGNAME"] as string;return Result; }
		set { this["CONFIGNAME"] = value; }
	}
	
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Customization") ,System.ComponentModel.Description("Indicates the extension to use for the configuration file") ]
	public string ConfigExt
	{
		get { string Result; Result = this["CONFIGEXT"] as string;return Result; }
		set { this["CONFIGEXT"] = value; }
	}
	
	[ System.ComponentModel.Description("Indicates the extension to use for the configuation and database lock files") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Customization") ]
	public string LockExt
	{
		get { string Result; Result = this["LOCKEXT"] as string;return Result; }
		set { this["LOCKEXT"] = value; }
	}
	
	[ System.ComponentModel.Category("Customization") ,System.ComponentModel.Description("Indicates the extension to use for the configuration log file") ,System.ComponentModel.Browsable(true) ]
	public string LogExt
	{
		get { string Result; Result = this["LOGEXT"] as string;return Result; }
		set { this["LOGEXT"] = value; }
	}
	
	/// <summary>
	/// Kept as text and parsed by StringToInt on every read. Writing 1048576 stores its IntToString
	/// form, which reads back as 1048576.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Local") ,System.ComponentModel.Description("Indicates the maximum size (in bytes) of the configuration log file") ]
	public int MaxLogSize
	{
		get { int Result; Result = default(int);Result = edbstring.StringToInt(this["MAXLOGSIZE"] as string);return Result; }
		set { this["MAXLOGSIZE"] = edbstring.IntToString(value); }
	}
	
	/// <summary>
	/// Storage is a single comma list. Info,Error is checked piece by piece and stored again, while
	/// Info,Debug throws ArgumentException at Debug. A null or empty value skips the loop and
	/// stores an empty list.
	/// </summary>
	[ System.ComponentModel.Description("Indicates the categories of events to be logged") ,System.ComponentModel.Category("Local") ,System.ComponentModel.Browsable(true) ]
	public string LogCats
	{
		get { string Result; Result = this["LOGCATS"] as string;return Result; }
		set 
		{
			string vCat = null;
			string cats = value;
			StringBuilder aCats = new StringBuilder();
			try {
				// The loop relies on Extract consuming cats through its ref parameter; it stops
				// once cats is null or empty.
				while (!System.String.IsNullOrEmpty(cats)) {
					vCat = edbstring.Extract(ref cats, ",");
					if (!edbstring.SameString(vCat, "Info") && !edbstring.SameString(vCat, "Warn") && !edbstring.SameString(vCat, "Error")) {
						throw new ArgumentException("The log categories must be INFO, WARN, or ERROR");
					}
					// Each accepted name is appended with a comma passed as the separator, as
					// Initialize does.
					edbstring.AppendString(vCat, aCats, ",");
				}
				// Written only after every piece has passed, so a rejected list leaves the old
				// LOGCATS value in place.
				this["LOGCATS"] = aCats.ToString();
			} finally {
				// Releases the builder whether or not a category was rejected, using the same
				// object-by-ref pattern as Initialize.
				object aCatsObj = aCats;
				edbcommon.FreeAndNil(ref aCatsObj);
				aCats = aCatsObj as StringBuilder;
			}
		}
	}
	
	/// <summary>
	/// The default comes from the engine manager's CatalogName setting.
	/// </summary>
	[ System.ComponentModel.Description("Indicates the root name to use for the database catalog files") ,System.ComponentModel.Category("Customization") ,System.ComponentModel.Browsable(true) ]
	public string CatalogName
	{
		get { string Result; Result = this["CATALOGNAME"] as string;return Result; }
		set { this["CATALOGNAME"] = value; }
	}
	
	[ System.ComponentModel.Category("Customization") ,System.ComponentModel.Description("Indicates the extension to use for the database catalog files") ,System.ComponentModel.Browsable(true) ]
	public string CatalogExt
	{
		get { string Result; Result = this["CATALOGEXT"] as string;return Result; }
		set { this["CATALOGEXT"] = value; }
	}
	
	[ System.ComponentModel.Description("Indicates the extension to use for the database backup files") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Customization") ]
	public string BackupExt
	{
		get { string Result; Result = this["BACKUPEXT"] as string;return Result; }
		set { this["BACKUPEXT"] = value; }
	}
	
	[ System.ComponentModel.Category("Customization") ,System.ComponentModel.Description("Indicates the extension to use for the database update files") ,System.ComponentModel.Browsable(true) ]
	public string UpdateExt
	{
		get { string Result; Result = this["UPDATEEXT"] as string;return Result; }
		set { this["UPDATEEXT"] = value; }
	}
	
	/// <summary>
	/// Backed by the TABLEEXT key, which Initialize fills from the engine's RowExtension setting.
	/// </summary>
	[ System.ComponentModel.Category("Customization") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates the extension to use for the database table files") ]
	public string TableExt
	{
		get { string Result; Result = this["TABLEEXT"] as string;return Result; }
		set { this["TABLEEXT"] = value; }
	}
	
	[ System.ComponentModel.Category("Customization") ,System.ComponentModel.Description("Indicates the extension to use for the database table index files") ,System.ComponentModel.Browsable(true) ]
	public string IndexExt
	{
		get { string Result; Result = this["INDEXEXT"] as string;return Result; }
		set { this["INDEXEXT"] = value; }
	}
	
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates the extension to use for the database table BLOB files") ,System.ComponentModel.Category("Customization") ]
	public string BlobExt
	{
		get { string Result; Result = this["BLOBEXT"] as string;return Result; }
		set { this["BLOBEXT"] = value; }
	}
	
	[ System.ComponentModel.Description("Indicates the extension to use for the database table publish files") ,System.ComponentModel.Category("Customization") ,System.ComponentModel.Browsable(true) ]
	public string PublishExt
	{
		get { string Result; Result = this["PUBLISHEXT"] as string;return Result; }
		set { this["PUBLISHEXT"] = value; }
	}
	
	/// <summary>
	/// Initialize sets a fixed default user name; the setter stores the value as given.
	/// </summary>
	[ System.ComponentModel.Category("Connection") ,System.ComponentModel.Description("Indicates the user ID to use for the connection login") ,System.ComponentModel.Browsable(true) ]
	public string UID
	{
		get { string Result; Result = this["UID"] as string;return Result; }
		set { this["UID"] = value; }
	}
	
	/// <summary>
	/// Initialize sets a fixed default login password here; the setter stores the value as given.
	/// </summary>
	[ System.ComponentModel.Description("Indicates the password to use for the connection login") ,System.ComponentModel.Category("Connection") ,System.ComponentModel.Browsable(true) ]
	public string PWD
	{
		get { string Result; Result = this["PWD"] as string;return Result; }
		set { this["PWD"] = value; }
	}
	
	/// <summary>
	/// Starts as an empty string in Initialize.
	/// </summary>
	[ System.ComponentModel.Description("Indicates the database to access with the connection") ,System.ComponentModel.TypeConverter("Evberel.TelriTia.VisualStudio.EDBDatabaseConverter, Evberel.TelriTia.VisualStudio, Version=2.27.1.0, Culture=Neutral, PublicKeyToken=009e2f3c00f33fa3") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Connection") ]
	public string Database
	{
		get { string Result; Result = this["DATABASE"] as string;return Result; }
		set { this["DATABASE"] = value; }
	}
	
	/// <summary>
	/// Initialize stores False, so a new builder reads as not read-only.
	/// </summary>
	[ System.ComponentModel.Category("Connection") ,System.ComponentModel.Description("Indicates whether the connection is read-only") ,System.ComponentModel.DefaultValue(false) ,System.ComponentModel.Browsable(true) ]
	public bool ReadOnly
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["READONLY"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["READONLY"] = "True";
			} else {
				this["READONLY"] = "False";
			}
		}
	}
	
	/// <summary>
	/// Initialize sets Pessimistic. Unlike Type, this setter stores any string without checking it.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.TypeConverter("Evberel.TelriTia.VisualStudio.EDBRowLockProtocolConverter, Evberel.TelriTia.VisualStudio, Version=2.27.1.0, Culture=Neutral, PublicKeyToken=009e2f3c00f33fa3") ,System.ComponentModel.Category("Locking") ,System.ComponentModel.DefaultValue("Pessimistic") ,System.ComponentModel.Description("Indicates the row lock protcol, Pessimistic or Optimistic") ]
	public string RowLockProtocol
	{
		get { string Result; Result = this["ROWLOCKPROTOCOL"] as string;return Result; }
		set { this["ROWLOCKPROTOCOL"] = value; }
	}
	
	/// <summary>
	/// Initialize stores 15; the value is kept as text and parsed on each read.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates the number of row lock retries before a row lock attempt fails") ,System.ComponentModel.Category("Locking") ]
	public int RowLockRetries
	{
		get { int Result; Result = default(int);Result = edbstring.StringToInt(this["ROWLOCKRETRIES"] as string);return Result; }
		set { this["ROWLOCKRETRIES"] = edbstring.IntToString(value); }
	}
	
	/// <summary>
	/// Initialize stores 100; the value is kept as text and parsed on each read.
	/// </summary>
	[ System.ComponentModel.Description("Indicates the amount of time to wait between row lock retries") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Locking") ]
	public int RowLockWait
	{
		get { int Result; Result = default(int);Result = edbstring.StringToInt(this["ROWLOCKWAIT"] as string);return Result; }
		set { this["ROWLOCKWAIT"] = edbstring.IntToString(value); }
	}
	
	/// <summary>
	/// Initialize stores False, and it uses the same True/False text storage as the other booleans.
	/// </summary>
	[ System.ComponentModel.DefaultValue(false) ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Buffering") ,System.ComponentModel.Description("Indicates whether the connection should issue an error if a row update or delete encounters a changed row") ]
	public bool DetectRowChanges
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["DETECTROWCHANGES"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["DETECTROWCHANGES"] = "True";
			} else {
				this["DETECTROWCHANGES"] = "False";
			}
		}
	}
	
	/// <summary>
	/// Initialize stores False.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Buffering") ,System.ComponentModel.Description("Indicates whether the connection should perform an operating system flush to disk after any insert, update, or delete") ,System.ComponentModel.DefaultValue(false) ]
	public bool FlushWrites
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["FLUSHWRITES"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["FLUSHWRITES"] = "True";
			} else {
				this["FLUSHWRITES"] = "False";
			}
		}
	}
	
	/// <summary>
	/// Initialize stores False.
	/// </summary>
	[ System.ComponentModel.Category("Buffering") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates that any tables opened are kept open internally by the connection, even though they have been closed by the application") ,System.ComponentModel.DefaultValue(false) ]
	public bool KeepTablesOpen
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["KEEPTABLESOPEN"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["KEEPTABLESOPEN"] = "True";
			} else {
				this["KEEPTABLESOPEN"] = "False";
			}
		}
	}
	
	/// <summary>
	/// Starts as an empty string in Initialize.
	/// </summary>
	[ System.ComponentModel.Category("Remote") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.DefaultValue("") ,System.ComponentModel.Description("Indicates the host name to connect to") ]
	public string Host
	{
		get { string Result; Result = this["HOST"] as string;return Result; }
		set { this["HOST"] = value; }
	}
	
	/// <summary>
	/// Initialize stores a fixed literal, so the key is present even on a Local connection.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.DefaultValue("127.0.0.1") ,System.ComponentModel.Category("Remote") ,System.ComponentModel.Description("Indicates the IP address to connect to") ]
	public string Address
	{
		get { string Result; Result = this["ADDRESS"] as string;return Result; }
		set { this["ADDRESS"] = value; }
	}
	
	[ System.ComponentModel.Description("Indicates the service name to connect to") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Remote") ,System.ComponentModel.DefaultValue("") ]
	public string Service
	{
		get { string Result; Result = this["SERVICE"] as string;return Result; }
		set { this["SERVICE"] = value; }
	}
	
	/// <summary>
	/// Initialize stores 12010 as text, and the property exposes it as an int through StringToInt.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Remote") ,System.ComponentModel.Description("Indicates the port to connect to") ,System.ComponentModel.DefaultValue((short)12010) ]
	public int Port
	{
		get { int Result; Result = default(int);Result = edbstring.StringToInt(this["PORT"] as string);return Result; }
		set { this["PORT"] = edbstring.IntToString(value); }
	}
	
	/// <summary>
	/// Backed by the CONNECTTIMEOUT key, whose name differs from the property's; Initialize stores
	/// 15.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Remote") ,System.ComponentModel.Description("Indicates how long the session will wait for a successful connection to the TelriTia Server, in seconds") ,System.ComponentModel.DefaultValue((byte)15) ]
	public int ConnectionTimeout
	{
		get { int Result; Result = default(int);Result = edbstring.StringToInt(this["CONNECTTIMEOUT"] as string);return Result; }
		set { this["CONNECTTIMEOUT"] = edbstring.IntToString(value); }
	}
	
	/// <summary>
	/// Initialize stores False, and the getter reads it with the same True comparison as the other
	/// booleans.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Remote") ,System.ComponentModel.Description("Indicates whether the connection should ping the TelriTia Server") ,System.ComponentModel.DefaultValue(true) ]
	public bool Ping
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["PING"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["PING"] = "True";
			} else {
				this["PING"] = "False";
			}
		}
	}
	
	/// <summary>
	/// Initialize stores 60.
	/// </summary>
	[ System.ComponentModel.Category("Remote") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates the interval between pings in seconds") ,System.ComponentModel.DefaultValue((byte)60) ]
	public int PingInterval
	{
		get { int Result; Result = default(int);Result = edbstring.StringToInt(this["PINGINTERVAL"] as string);return Result; }
		set { this["PINGINTERVAL"] = edbstring.IntToString(value); }
	}
	
	/// <summary>
	/// Initialize stores 180.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Remote") ,System.ComponentModel.Description("Indicates how long the connection will wait for a response from the TelriTia Server, in seconds") ,System.ComponentModel.DefaultValue((byte)180) ]
	public int Timeout
	{
		get { int Result; Result = default(int);Result = edbstring.StringToInt(this["TIMEOUT"] as string);return Result; }
		set { this["TIMEOUT"] = edbstring.IntToString(value); }
	}
	
	/// <summary>
	/// Initialize stores False.
	/// </summary>
	[ System.ComponentModel.Category("Remote") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates whether the connection should be encrypted") ,System.ComponentModel.DefaultValue(false) ]
	public bool Encrypted
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["ENCRYPTED"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["ENCRYPTED"] = "True";
			} else {
				this["ENCRYPTED"] = "False";
			}
		}
	}
	
	/// <summary>
	/// The default is copied from the engine manager's CommsEncryptionPassword setting.
	/// </summary>
	[ System.ComponentModel.Category("Remote") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.DefaultValue("telbenix") ,System.ComponentModel.Description("Indicates the remote server encryption password to use for the connection") ]
	public string EncryptSrvPWD
	{
		get { string Result; Result = this["ENCRYPTSRVPWD"] as string;return Result; }
		set { this["ENCRYPTSRVPWD"] = value; }
	}
	
	/// <summary>
	/// Initialize stores 0, and any int passed in is stored as its text form without a range check.
	/// </summary>
	[ System.ComponentModel.DefaultValue((byte)0) ,System.ComponentModel.Browsable(true) ,System.ComponentModel.TypeConverter("Evberel.TelriTia.VisualStudio.EDBCompressionConverter, Evberel.TelriTia.VisualStudio, Version=2.27.1.0, Culture=Neutral, PublicKeyToken=009e2f3c00f33fa3") ,System.ComponentModel.Category("Remote") ,System.ComponentModel.Description("Indicates the level of compression to use") ]
	public int Compression
	{
		get { int Result; Result = default(int);Result = edbstring.StringToInt(this["COMPRESSION"] as string);return Result; }
		set { this["COMPRESSION"] = edbstring.IntToString(value); }
	}
	
	/// <summary>
	/// Initialize stores False.
	/// </summary>
	[ System.ComponentModel.DefaultValue(false) ,System.ComponentModel.Description("Indicates whether all requests and responses to the TelriTia Server should be traced") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Remote") ]
	public bool Trace
	{
		get { bool Result; Result = false;Result = edbstring.SameString(this["TRACE"] as string, "True");return Result; }
		set 
		{
			if (value) {
				this["TRACE"] = "True";
			} else {
				this["TRACE"] = "False";
			}
		}
	}
	
	/// <summary>
	/// The default is copied from the engine manager's Signature setting.
	/// </summary>
	[ System.ComponentModel.Description("Indicates the signature to use for the connection") ,System.ComponentModel.Browsable(true) ,System.ComponentModel.Category("Customization") ,System.ComponentModel.DefaultValue("edb_signature") ]
	public string Signature
	{
		get { string Result; Result = this["SIGNATURE"] as string;return Result; }
		set { this["SIGNATURE"] = value; }
	}
	
	/// <summary>
	/// The default is copied from the engine manager's EncryptionPassword setting.
	/// </summary>
	[ System.ComponentModel.Browsable(true) ,System.ComponentModel.Description("Indicates the local engine encryption password to use for the connection") ,System.ComponentModel.Category("Customization") ,System.ComponentModel.DefaultValue("telbenix") ]
	public string EncryptPWD
	{
		get { string Result; Result = this["ENCRYPTPWD"] as string;return Result; }
		set { this["ENCRYPTPWD"] = value; }
	}
	
	/// <summary>
	/// Forces the Units main class constructor to run, so it has run before the first builder is
	/// created and Initialize reads the engine manager settings.
	/// </summary>
	static EDBConnectionStringBuilder()
	{
		RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
	}
	}
}
