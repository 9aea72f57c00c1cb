/*
 * Holds store configuration objects and the codes for column data types. TEDBStore keeps either a
 * local path or the settings of a remote connection. Each of its setters stores a new value and
 * sets Modified only when the value differs from the current one. Assign, Save and Load move the
 * same fields, with Save and Load using one fixed order. GetCreateSQL renders those fields as a
 * CREATE STORE script, with the values optionally blanked. EDBDataType and TEDBDataSubType name
 * the codes, and TEDBDataType holds a type and subtype and takes its binary size from the
 * configuration's character set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBStore : TEDBPrivilegedConfigObject
	{
		/// <summary>
		/// GetCreateSQL writes a location clause only for 1, a local path, and 2, a remote store.
		/// Any other value writes no location clause.
		/// </summary>
		internal int FType;
		internal string FPath;
		internal bool FInMemory;
		internal bool FSessionIsolation;
		/// <summary>
		/// GetCreateSQL writes REMOTE ADDRESS or REMOTE HOST depending on how this compares with
		/// the empty string.
		/// </summary>
		internal string FAddress;
		internal string FHostName;
		/// <summary>
		/// A nonzero port produces a PORT clause, and zero produces a SERVICE clause instead.
		/// </summary>
		internal int FPort;
		internal string FService;
		internal string FSignature;
		internal bool FEncrypted;
		internal string FEncryptionPassword;
		internal int FCompression;
		internal int FTimeout;
		internal bool FPing;
		internal int FPingInterval;
		internal string FUserName;
		internal string FPassword;
		internal string FRemoteStore;
		/// <summary>
		/// Selects the store's lock window in GetLockOffset. Slot 0 would start one step below slot
		/// 1, at 33566722 - 4096 = 33562626.
		/// </summary>
		internal int FLockSlot;
		/// <summary>
		/// Every setter in this group follows the same pattern: compare, assign, then set Modified,
		/// so assigning an equal value never marks the object changed.
		/// </summary>
		internal void SetStoreType(int Value)
		{
			if ( Value != FType )
			{
				FType = Value;
				this.Modified = true;
			}
		}
		internal void SetPath([In] string Value)
		{
			// Path is compared by character code, whereas the other strings use SameString, so the
			// result of the equality test can differ between Path and the remaining string fields.
			if ( Borland.Delphi.Units.System.asp(Value, FPath ) != 0 )
			{
				FPath = Value;
				this.Modified = true;
			}
		}
		internal void SetInMemory(bool Value)
		{
			if ( Value != FInMemory )
			{
				FInMemory = Value;
				this.Modified = true;
			}
		}
		internal void SetAddress([In] string Value)
		{
			// SameString is the equality test for this string and for every other string setter
			// except SetPath.
			if ( !edbstring.SameString(Value, FAddress ) )
			{
				FAddress = Value;
				this.Modified = true;
			}
		}
		internal void SetHostName([In] string Value)
		{
			if ( !edbstring.SameString(Value, FHostName ) )
			{
				FHostName = Value;
				this.Modified = true;
			}
		}
		internal void SetPort(int Value)
		{
			if ( Value != FPort )
			{
				FPort = Value;
				this.Modified = true;
			}
		}
		internal void SetService([In] string Value)
		{
			if ( !edbstring.SameString(Value, FService ) )
			{
				FService = Value;
				this.Modified = true;
			}
		}
		internal void SetSignature([In] string Value)
		{
			if ( !edbstring.SameString(Value, FSignature ) )
			{
				FSignature = Value;
				this.Modified = true;
			}
		}
		internal void SetEncrypted(bool Value)
		{
			if ( Value != FEncrypted )
			{
				FEncrypted = Value;
				this.Modified = true;
			}
		}
		internal void SetEncryptionPassword([In] string Value)
		{
			if ( !edbstring.SameString(Value, FEncryptionPassword ) )
			{
				FEncryptionPassword = Value;
				this.Modified = true;
			}
		}
		internal void SetCompression(int Value)
		{
			if ( Value != FCompression )
			{
				FCompression = Value;
				this.Modified = true;
			}
		}
		internal void SetTimeout(int Value)
		{
			if ( Value != FTimeout )
			{
				FTimeout = Value;
				this.Modified = true;
			}
		}
		internal void SetPing(bool Value)
		{
			if ( Value != FPing )
			{
				FPing = Value;
				this.Modified = true;
			}
		}
		internal void SetPingInterval(int Value)
		{
			if ( Value != FPingInterval )
			{
				FPingInterval = Value;
				this.Modified = true;
			}
		}
		internal void SetUserName([In] string Value)
		{
			if ( !edbstring.SameString(Value, FUserName ) )
			{
				FUserName = Value;
				this.Modified = true;
			}
		}
		internal void SetPassword([In] string Value)
		{
			if ( !edbstring.SameString(Value, FPassword ) )
			{
				FPassword = Value;
				this.Modified = true;
			}
		}
		internal void SetRemoteStore([In] string Value)
		{
			if ( !edbstring.SameString(Value, FRemoteStore ) )
			{
				FRemoteStore = Value;
				this.Modified = true;
			}
		}
		internal void SetLockSlot(int Value)
		{
			if ( Value != FLockSlot )
			{
				FLockSlot = Value;
				this.Modified = true;
			}
		}
		protected internal override string GetTypeName()
		{
			string result = "store";
			return result;
		}
		/// <summary>
		/// Adds only FPath's string size to the size reported by the base class.
		/// </summary>
		protected internal override int GetMemorySize()
		{
			int result = 0;
			result = base.GetMemorySize();
			result += edbstring.StringSize(FPath);
			return result;
		}
		/// <summary>
		/// Compression 6, timeout 180, ping interval 60 and the signature are the same defaults
		/// GetCreateSQL leaves out, so a new remote store scripts without those clauses. Change a
		/// default here and its comparison there together. The two other constructors set none of
		/// these fields, so they start at zero, false or null.
		/// </summary>
		public TEDBStore(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : base(OwnerConfig, OwnerUser)
		{
			FAddress = "127.0.0.1";
			FPort = 12010;
			FSignature = "edb_signature";
			FEncrypted = false;
			FEncryptionPassword = "telbenix";
			FCompression = 6;
			FTimeout = 180;
			FPing = true;
			FPingInterval = 60;
		}
		public override void Dispose()
		{
			if ( !this.Disposed_ )
			{
				base.Dispose();
				this.Disposed_ = true;
			}
		}
		[Browsable(false)]
		public int StoreType
		{
			get
			{
				int result = FType;
				return result;
			}
			set
			{
				this.SetStoreType(value);
			}
		}
		[Browsable(false)]
		public string Path
		{
			get
			{
				string result = FPath;
				return result;
			}
			[param: In]
			set
			{
				this.SetPath(value);
			}
		}
		[Browsable(false)]
		public bool InMemory
		{
			get
			{
				bool result = FInMemory;
				return result;
			}
			set
			{
				this.SetInMemory(value);
			}
		}
		[Browsable(false)]
		public bool SessionIsolation
		{
			get
			{
				bool result = FSessionIsolation;
				return result;
			}
			set
			{
				// Unlike the other properties, this one writes its field directly and does not set
				// Modified.
				FSessionIsolation = value;
			}
		}
		[Browsable(false)]
		public string Address
		{
			get
			{
				string result = FAddress;
				return result;
			}
			[param: In]
			set
			{
				this.SetAddress(value);
			}
		}
		[Browsable(false)]
		public string HostName
		{
			get
			{
				string result = FHostName;
				return result;
			}
			[param: In]
			set
			{
				this.SetHostName(value);
			}
		}
		[Browsable(false)]
		public int Port
		{
			get
			{
				int result = FPort;
				return result;
			}
			set
			{
				this.SetPort(value);
			}
		}
		[Browsable(false)]
		public string Service
		{
			get
			{
				string result = FService;
				return result;
			}
			[param: In]
			set
			{
				this.SetService(value);
			}
		}
		[Browsable(false)]
		public string Signature
		{
			get
			{
				string result = FSignature;
				return result;
			}
			[param: In]
			set
			{
				this.SetSignature(value);
			}
		}
		[Browsable(false)]
		public bool Encrypted
		{
			get
			{
				bool result = FEncrypted;
				return result;
			}
			set
			{
				this.SetEncrypted(value);
			}
		}
		[Browsable(false)]
		public string EncryptionPassword
		{
			get
			{
				string result = FEncryptionPassword;
				return result;
			}
			[param: In]
			set
			{
				this.SetEncryptionPassword(value);
			}
		}
		[Browsable(false)]
		public int Compression
		{
			get
			{
				int result = FCompression;
				return result;
			}
			set
			{
				this.SetCompression(value);
			}
		}
		[Browsable(false)]
		public int Timeout
		{
			get
			{
				int result = FTimeout;
				return result;
			}
			set
			{
				this.SetTimeout(value);
			}
		}
		[Browsable(false)]
		public bool Ping
		{
			get
			{
				bool result = FPing;
				return result;
			}
			set
			{
				this.SetPing(value);
			}
		}
		[Browsable(false)]
		public int PingInterval
		{
			get
			{
				int result = FPingInterval;
				return result;
			}
			set
			{
				this.SetPingInterval(value);
			}
		}
		[Browsable(false)]
		public string UserName
		{
			get
			{
				string result = FUserName;
				return result;
			}
			[param: In]
			set
			{
				this.SetUserName(value);
			}
		}
		[Browsable(false)]
		public string Password
		{
			get
			{
				string result = FPassword;
				return result;
			}
			[param: In]
			set
			{
				this.SetPassword(value);
			}
		}
		[Browsable(false)]
		public string RemoteStore
		{
			get
			{
				string result = FRemoteStore;
				return result;
			}
			[param: In]
			set
			{
				this.SetRemoteStore(value);
			}
		}
		[Browsable(false)]
		public int LockSlot
		{
			get
			{
				int result = FLockSlot;
				return result;
			}
			set
			{
				this.SetLockSlot(value);
			}
		}
		public override void Assign(TEDBConfigObject FromObject, [Optional, DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			// The base part is always copied. The store fields are copied only when the source is
			// a TEDBStore, and otherwise they keep their current values.
			if ( FromObject is TEDBStore )
			{
				FType = (FromObject as TEDBStore).FType;
				FPath = (FromObject as TEDBStore).FPath;
				FInMemory = (FromObject as TEDBStore).FInMemory;
				FAddress = (FromObject as TEDBStore).FAddress;
				FHostName = (FromObject as TEDBStore).FHostName;
				FPort = (FromObject as TEDBStore).FPort;
				FService = (FromObject as TEDBStore).FService;
				FSignature = (FromObject as TEDBStore).FSignature;
				FEncrypted = (FromObject as TEDBStore).FEncrypted;
				FEncryptionPassword = (FromObject as TEDBStore).FEncryptionPassword;
				FCompression = (FromObject as TEDBStore).FCompression;
				FTimeout = (FromObject as TEDBStore).FTimeout;
				FPing = (FromObject as TEDBStore).FPing;
				FPingInterval = (FromObject as TEDBStore).FPingInterval;
				FUserName = (FromObject as TEDBStore).FUserName;
				FPassword = (FromObject as TEDBStore).FPassword;
				FRemoteStore = (FromObject as TEDBStore).FRemoteStore;
			}
		}
		public override void Save(TEDBMemoryStream Stream, [Optional, DefaultParameterValue(false)] bool CRCOnly)
		{
			// CRCOnly is passed only to the base class. The store fields are always written, in
			// the order Load reads them back.
			base.Save(Stream, CRCOnly);
			Stream.WriteInteger(FType);
			Stream.WriteString(FPath);
			Stream.WriteBoolean(FInMemory);
			Stream.WriteString(FAddress);
			Stream.WriteString(FHostName);
			Stream.WriteInteger(FPort);
			Stream.WriteString(FService);
			Stream.WriteString(FSignature);
			Stream.WriteBoolean(FEncrypted);
			Stream.WriteString(FEncryptionPassword);
			Stream.WriteInteger(FCompression);
			Stream.WriteInteger(FTimeout);
			Stream.WriteBoolean(FPing);
			Stream.WriteInteger(FPingInterval);
			Stream.WriteString(FUserName);
			Stream.WriteString(FPassword);
			Stream.WriteString(FRemoteStore);
			Stream.WriteInteger(FLockSlot);
		}
		public override void Load(TEDBMemoryStream Stream)
		{
			// Reads in exactly the order Save writes, base first. A new field must be added at the
			// same position in both, or every later field is read from the wrong bytes.
			base.Load(Stream);
			FType = Stream.ReadInteger();
			Stream.ReadString(ref FPath);
			FInMemory = Stream.ReadBoolean();
			Stream.ReadString(ref FAddress);
			Stream.ReadString(ref FHostName);
			FPort = Stream.ReadInteger();
			Stream.ReadString(ref FService);
			Stream.ReadString(ref FSignature);
			FEncrypted = Stream.ReadBoolean();
			Stream.ReadString(ref FEncryptionPassword);
			FCompression = Stream.ReadInteger();
			FTimeout = Stream.ReadInteger();
			FPing = Stream.ReadBoolean();
			FPingInterval = Stream.ReadInteger();
			Stream.ReadString(ref FUserName);
			Stream.ReadString(ref FPassword);
			Stream.ReadString(ref FRemoteStore);
			FLockSlot = Stream.ReadInteger();
		}
		public override void Validate()
		{
			// Performs no store-specific validation beyond the base check.
			base.Validate();
		}
		/// <summary>
		/// Shared and exclusive locks share one window per store, placed by lock slot. Slot 1 starts
		/// at 33566722. Slot 2 starts at 33566722 + (1 &lt;&lt; 12) = 33570818. Any other lock type
		/// gets offset 0.
		/// </summary>
		public override int GetLockOffset(TEDBLockType LockType)
		{
			int result = 0;
			switch ( LockType )
			{
				case TEDBLockType.ltShared:
					// Shared and exclusive locks get the same start, so both lock types of one
					// store fall in the same window.
					result = 33566722 + (FLockSlot - 1 << 12);
					break;
				case TEDBLockType.ltExclusive:
					result = 33566722 + (FLockSlot - 1 << 12);
					break;
			}
			return result;
		}
		/// <summary>
		/// The width must stay equal to the slot step (1 &lt;&lt; 12) in GetLockOffset, or
		/// neighbouring slots' windows would overlap or leave gaps. Lock types other than shared and
		/// exclusive get range 0.
		/// </summary>
		public override int GetLockRange(TEDBLockType LockType)
		{
			int result = 0;
			switch ( LockType )
			{
				case TEDBLockType.ltShared:
					result = 4096;
					break;
				case TEDBLockType.ltExclusive:
					result = 4096;
					break;
			}
			return result;
		}
		/// <summary>
		/// Grants the full set of store privileges: select (0) to read files, and create (4), alter
		/// (5) and drop (6), which copying, renaming and deleting files check.
		/// </summary>
		public override void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
		{
			this.GrantPrivilege(EffectiveUser, GrantTo, 0);
			this.GrantPrivilege(EffectiveUser, GrantTo, 4);
			this.GrantPrivilege(EffectiveUser, GrantTo, 5);
			this.GrantPrivilege(EffectiveUser, GrantTo, 6);
		}
		/// <summary>
		/// System stores get nothing here. Other stores get only select.
		/// </summary>
		public override void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
		{
			if ( !SystemObject )
			{
				this.GrantPrivilege(EffectiveUser, GrantTo, 0);
			}
		}
		public override string GetCreateSQL([Optional, DefaultParameterValue(true)] bool IncludeDependentObjects, [Optional, DefaultParameterValue(false)] bool DependentObjectsOnly, [Optional, DefaultParameterValue(false)] bool Restricted)
		{
			// The store name is quoted with double quotes. Each clause after it goes on its own
			// line, introduced by a CRLF.
			string result = "CREATE STORE " + edbstring.QuotedString(Name, '"') + " AS";
			switch ( FType )
			{
				case 1:
					// Restricted output keeps the clause but writes an empty path.
					if ( Restricted )
					{
						result = result + "\r\n" + "LOCAL PATH " + edbstring.QuotedString("", '\'');
					}
					else
					{
						result = result + "\r\n" + "LOCAL PATH " + edbstring.QuotedString(FPath, '\'');
					}
					break;
				case 2:
					// The restricted branch picks the same clauses as the unrestricted one, but
					// writes empty strings and PORT 0. ENCRYPTED, COMPRESSION, TIMEOUT and PING
					// still show the real settings.
					if ( Restricted )
					{
						if ( Borland.Delphi.Units.System.asp(FAddress, "" ) != 0 )
						{
							result = result + "\r\n" + "REMOTE ADDRESS " + edbstring.QuotedString("", '\'');
						}
						else
						{
							result = result + "\r\n" + "REMOTE HOST " + edbstring.QuotedString("", '\'');
						}
						if ( FPort != 0 )
						{
							result = result + "\r\n" + "PORT " + edbstring.IntToString(0);
						}
						else
						{
							result = result + "\r\n" + "SERVICE " + edbstring.QuotedString("", '\'');
						}
						result = result + "\r\n" + "USER " + edbstring.QuotedString("", '\"') + "\r\n" + "PASSWORD " + edbstring.QuotedString("", '\'') + "\r\n" + "STORE " + edbstring.QuotedString("", '\"');
						// The clause is written only when the signature is set and differs from
						// the default under SameString.
						if ( Borland.Delphi.Units.System.asp(FSignature, "" ) != 0 && !edbstring.SameString(FSignature, "edb_signature") )
						{
							result = result + "\r\n" + "SIGNATURE " + edbstring.QuotedString("", '\'');
						}
						if ( FEncrypted )
						{
							result = result + "\r\n" + "ENCRYPTED";
						}
						if ( Borland.Delphi.Units.System.asp(FEncryptionPassword, "" ) != 0 && !edbstring.SameString(FEncryptionPassword, "telbenix") )
						{
							result = result + "\r\n" + "ENCRYPTION PASSWORD " + edbstring.QuotedString("", '\'');
						}
						if ( FCompression != 6 )
						{
							result = result + "\r\n" + "COMPRESSION " + edbstring.IntToString(FCompression);
						}
						if ( FTimeout != 180 )
						{
							result = result + "\r\n" + "TIMEOUT " + edbstring.IntToString(FTimeout);
						}
						// PING appears only when pinging is on and the interval is not 60.
						// Example: FPing true with interval 30 gives "PING 30", while FPing false
						// gives no clause whatever the interval.
						if ( FPing && FPingInterval != 60 )
						{
							result = result + "\r\n" + "PING " + edbstring.IntToString(FPingInterval);
						}
					}
					else
					{
						if ( Borland.Delphi.Units.System.asp(FAddress, "" ) != 0 )
						{
							result = result + "\r\n" + "REMOTE ADDRESS " + edbstring.QuotedString(FAddress, '\'');
						}
						else
						{
							result = result + "\r\n" + "REMOTE HOST " + edbstring.QuotedString(FHostName, '\'');
						}
						if ( FPort != 0 )
						{
							result = result + "\r\n" + "PORT " + edbstring.IntToString(FPort);
						}
						else
						{
							result = result + "\r\n" + "SERVICE " + edbstring.QuotedString(FService, '\'');
						}
						// USER and STORE are quoted with double quotes as identifiers, and
						// PASSWORD with single quotes.
						result = result + "\r\n" + "USER " + edbstring.QuotedString(FUserName, '\"') + "\r\n" + "PASSWORD " + edbstring.QuotedString(FPassword, '\'') + "\r\n" + "STORE " + edbstring.QuotedString(FRemoteStore, '\"');
						if ( Borland.Delphi.Units.System.asp(FSignature, "" ) != 0 && !edbstring.SameString(FSignature, "edb_signature") )
						{
							result = result + "\r\n" + "SIGNATURE " + edbstring.QuotedString(FSignature, '\'');
						}
						if ( FEncrypted )
						{
							result = result + "\r\n" + "ENCRYPTED";
						}
						// Like the signature, the encryption password is written only when it is
						// set and differs from the constructor's default.
						if ( Borland.Delphi.Units.System.asp(FEncryptionPassword, "" ) != 0 && !edbstring.SameString(FEncryptionPassword, "telbenix") )
						{
							result = result + "\r\n" + "ENCRYPTION PASSWORD " + edbstring.QuotedString(FEncryptionPassword, '\'');
						}
						if ( FCompression != 6 )
						{
							result = result + "\r\n" + "COMPRESSION " + edbstring.IntToString(FCompression);
						}
						if ( FTimeout != 180 )
						{
							result = result + "\r\n" + "TIMEOUT " + edbstring.IntToString(FTimeout);
						}
						if ( FPing && FPingInterval != 60 )
						{
							result = result + "\r\n" + "PING " + edbstring.IntToString(FPingInterval);
						}
					}
					break;
			}
			// DESCRIPTION and ATTRIBUTES are added for every store type, after
			// TrimCatalogExpression has been applied to them.
			if ( Borland.Delphi.Units.System.asp(Description, "" ) != 0 )
			{
				result = result + "\r\n" + "DESCRIPTION " + edbstring.QuotedString(this.TrimCatalogExpression(Description), '\'');
			}
			if ( Borland.Delphi.Units.System.asp(Attributes, "" ) != 0 )
			{
				result = result + "\r\n" + "ATTRIBUTES " + edbstring.QuotedString(this.TrimCatalogExpression(Attributes), '\'');
			}
			return result;
		}
		public override string GetDropSQL([Optional, DefaultParameterValue(true)] bool IncludeDependentObjects, [Optional, DefaultParameterValue(false)] bool DependentObjectsOnly)
		{
			// Both parameters are ignored, and the statement names only the store.
			string result = "DROP STORE " + edbstring.QuotedString(Name, '"');
			return result;
		}
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class ip : TEDBPrivilegedConfigObject.ex
		{
			/// <summary>
			/// Records TEDBStore's type handle and a parent taken from
			/// TEDBPrivilegedConfigObject.ex. The xg overloads build a TEDBStore with an owner and
			/// a user, with an owner only, or with neither.
			/// </summary>
			public ip()
			{
				FInstanceTypeHandle = typeof(TEDBStore).TypeHandle;
				FClassParent = TEDBPrivilegedConfigObject.ex.abn;
			}
			public static TEDBStore.ip afe;
			static ip()
			{
				// Creates the single afe instance before running TEDBStore's static constructor.
				afe = new TEDBStore.ip();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBStore).TypeHandle);
			}
			public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
			{
				object result = new TEDBStore(OwnerConfig, OwnerUser);
				return result;
			}
			public override object xg(TEDBConfig OwnerConfig)
			{
				object result = new TEDBStore(OwnerConfig);
				return result;
			}
			public virtual object xg()
			{
				object result = new TEDBStore();
				return result;
			}
		}
		static TEDBStore()
		{
			// Makes sure edbconfig's static initialisation has run before any TEDBStore is used.
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}
		public TEDBStore(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}
		public TEDBStore()
		{
		}
	}
	/// <summary>
	/// Data type codes held in TEDBColumn.DataType and TEDBDataType.DataType, and taken by the
	/// edbtypefunc routines. They are the same numbers as the TYPE_ constants of edbtype.
	/// </summary>
	public static class EDBDataType
	{
		public const int dtUnknown = 0;
		public const int dtString = 1;
		public const int dtBytes = 2;
		public const int dtBlob = 3;
		public const int dtBoolean = 4;
		public const int dtInt16 = 5;
		public const int dtInt32 = 6;
		public const int dtInt64 = 7;
		public const int dtFloat = 8;
		public const int dtDecimal = 9;
		public const int dtDate = 10;
		public const int dtTime = 11;
		public const int dtDateTime = 12;
		public const int dtYearMonthInterval = 13;
		public const int dtDayTimeInterval = 14;
	}
	/// <summary>
	/// Subtype codes held in TEDBColumn.SubType. A subtype means something only together with its
	/// data type: stFixed makes a string or bytes column fixed-length, stClob makes a BLOB column a
	/// character one. stNone is the variable-length string and the binary BLOB.
	/// </summary>
	public static class TEDBDataSubType
	{
		public const int stNone = 0;
		public const int stFixed = 130;
		public const int stClob = 150;
	}
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBDataType : TEDBConfigObject
	{
		// The expression code names the data type codes of EDBDataType through this class.
		public const int dtNULL = EDBDataType.dtUnknown;
		/// <summary>
		/// Several names alias one code. For example, dtSTRING, dtString and dtCHAR are all 1.
		/// </summary>
		public const int dtSTRING = EDBDataType.dtString, dtString = dtSTRING, dtCHAR = dtSTRING;
		public const int dtBYTES = EDBDataType.dtBytes;
		public const int dtBLOB = EDBDataType.dtBlob;
		public const int dtBOOLEAN = EDBDataType.dtBoolean, dtBoolean = dtBOOLEAN;
		public const int dtSHORTINT = EDBDataType.dtInt16;
		public const int dtINTEGER = EDBDataType.dtInt32;
		public const int dtLARGEINT = EDBDataType.dtInt64, dtLargeInt = dtLARGEINT;
		public const int dtFLOAT = EDBDataType.dtFloat, dtFloat = dtFLOAT;
		/// <summary>
		/// The currency name maps to the decimal code, 9.
		/// </summary>
		public const int dtCURRENCY = EDBDataType.dtDecimal;
		public const int dtDATE = EDBDataType.dtDate;
		public const int dtTIME = EDBDataType.dtTime;
		public const int dtTIMESTAMP = EDBDataType.dtDateTime;
		public const int dtYEARMONTHINTERVAL = EDBDataType.dtYearMonthInterval;
		/// <summary>
		/// The time-interval name maps to the day-time interval code, 14, and the year-month
		/// interval has its own code, 13.
		/// </summary>
		public const int dtTIMEINTERVAL = EDBDataType.dtDayTimeInterval;
		/// <summary>
		/// The result depends on the configuration's character set and FDataType. FSubType is not
		/// passed in.
		/// </summary>
		internal int GetBinarySize()
		{
			int result = 0;
			result = edbtypefunc.GetSizeForDataType(this.ConfigCharacterSet, FDataType);
			return result;
		}
		internal int FDataType;
		internal int FSubType;
		protected internal override string GetTypeName()
		{
			string result = "data type";
			return result;
		}
		/// <summary>
		/// Empty, so a data type gets no ID from this override.
		/// </summary>
		protected internal override void AssignID()
		{
		}
		[Browsable(false)]
		public int DataType
		{
			get
			{
				int result = FDataType;
				return result;
			}
			// Stores the code as given, with no range check and no Modified flag. The same holds
			// for SubType.
			set
			{
				FDataType = value;
			}
		}
		[Browsable(false)]
		public int SubType
		{
			get
			{
				int result = FSubType;
				return result;
			}
			set
			{
				FSubType = value;
			}
		}
		[Browsable(false)]
		public int BinarySize
		{
			get
			{
				int result = GetBinarySize();
				return result;
			}
		}
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class iq : TEDBConfigObject.ei
		{
			/// <summary>
			/// Records TEDBDataType's type handle and a parent taken from TEDBConfigObject.ei. The
			/// xg overloads build a TEDBDataType with or without an owning configuration.
			/// </summary>
			public iq()
			{
				FInstanceTypeHandle = typeof(TEDBDataType).TypeHandle;
				FClassParent = TEDBConfigObject.ei.aay;
			}
			public static TEDBDataType.iq aff;
			static iq()
			{
				aff = new TEDBDataType.iq();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBDataType).TypeHandle);
			}
			public override object xg(TEDBConfig OwnerConfig)
			{
				object result = new TEDBDataType(OwnerConfig);
				return result;
			}
			public virtual object xg()
			{
				object result = new TEDBDataType();
				return result;
			}
		}
		static TEDBDataType()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}
		public TEDBDataType(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}
		public TEDBDataType()
		{
		}
	}
}
