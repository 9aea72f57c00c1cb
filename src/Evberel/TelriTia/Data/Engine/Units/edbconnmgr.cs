/*
 * Keeps one process-wide engine manager and provides helpers for name=value attribute lists used
 * to describe connections. The static constructor first runs the class constructors of the units
 * this code depends on. It then registers Finalization with the Delphi runtime and calls
 * Initialization, so EngineManager is opened as soon as this type is first touched, and released
 * when the runtime runs module finalization. GetDatabases reads database names through a session,
 * and the attribute helpers convert between delimited strings and lists and read or write typed
 * values with fallbacks.
 */
#region Using directives

using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Borland.Delphi;

#endregion Using directives

namespace Evberel.TelriTia.Data.Engine.Units
{
	public sealed class edbconnmgr
	{
		public const string DEFAULT_CONNECT_NAME = "NETProvider";
		public const string DEFAULT_CONNECT_DESC = ".NET Data Provider Connection";
		public const string DRIVER_KEYWORD = "DRIVER";
		public const string DSN_KEYWORD = "DSN";
		public const string FILEDSN_KEYWORD = "FILEDSN";
		public const string SAVEFILE_KEYWORD = "SAVEFILE";
		public const string NAME_KEYWORD = "NAME";
		public const string DESCRIPTION_KEYWORD = "DESCRIPTION";
		public const string CHARSET_KEYWORD = "CHARSET";
		public const string TYPE_KEYWORD = "TYPE";
		public const string UID_KEYWORD = "UID";
		public const string PWD_KEYWORD = "PWD";
		public const string DATABASE_KEYWORD = "DATABASE";
		public const string READONLY_KEYWORD = "READONLY";
		public const string HOST_KEYWORD = "HOST";
		public const string ADDRESS_KEYWORD = "ADDRESS";
		public const string SERVICE_KEYWORD = "SERVICE";
		public const string PORT_KEYWORD = "PORT";
		public const string CONNECTTIMEOUT_KEYWORD = "CONNECTTIMEOUT";
		public const string PING_KEYWORD = "PING";
		public const string PINGINTERVAL_KEYWORD = "PINGINTERVAL";
		public const string TIMEOUT_KEYWORD = "TIMEOUT";
		public const string ENCRYPTED_KEYWORD = "ENCRYPTED";
		public const string ENCRYPTSRVPWD_KEYWORD = "ENCRYPTSRVPWD";
		public const string COMPRESSION_KEYWORD = "COMPRESSION";
		public const string TRACE_KEYWORD = "TRACE";
		public const string CONFIGPATH_KEYWORD = "CONFIGPATH";
		public const string CONFIGMEMORY_KEYWORD = "CONFIGMEMORY";
		public const string TEMPPATH_KEYWORD = "TEMPPATH";
		public const string LARGEFILES_KEYWORD = "LARGEFILES";
		public const string STANDARDNULL_KEYWORD = "STANDARDNULL";
		public const string CATALOGINFO_KEYWORD = "CATALOGINFO";
		public const string CACHEMODULES_KEYWORD = "CACHEMODULES";
		public const string CONFIGNAME_KEYWORD = "CONFIGNAME";
		public const string CONFIGEXT_KEYWORD = "CONFIGEXT";
		public const string LOCKEXT_KEYWORD = "LOCKEXT";
		public const string LOGEXT_KEYWORD = "LOGEXT";
		public const string MAXLOGSIZE_KEYWORD = "MAXLOGSIZE";
		public const string LOGCATS_KEYWORD = "LOGCATS";
		public const string CATALOGNAME_KEYWORD = "CATALOGNAME";
		public const string CATALOGEXT_KEYWORD = "CATALOGEXT";
		public const string BACKUPEXT_KEYWORD = "BACKUPEXT";
		public const string UPDATEEXT_KEYWORD = "UPDATEEXT";
		public const string TABLEEXT_KEYWORD = "TABLEEXT";
		public const string INDEXEXT_KEYWORD = "INDEXEXT";
		public const string BLOBEXT_KEYWORD = "BLOBEXT";
		public const string PUBLISHEXT_KEYWORD = "PUBLISHEXT";
		public const string ROWLOCKPROTOCOL_KEYWORD = "ROWLOCKPROTOCOL";
		public const string ROWLOCKRETRIES_KEYWORD = "ROWLOCKRETRIES";
		public const string ROWLOCKWAIT_KEYWORD = "ROWLOCKWAIT";
		public const string DETECTROWCHANGES_KEYWORD = "DETECTROWCHANGES";
		public const string FLUSHWRITES_KEYWORD = "FLUSHWRITES";
		public const string KEEPTABLESOPEN_KEYWORD = "KEEPTABLESOPEN";
		public const string SIGNATURE_KEYWORD = "SIGNATURE";
		public const string ENCRYPTPWD_KEYWORD = "ENCRYPTPWD";
		/// <summary>
		/// Shared by every caller. It is set by CreateEngineManager during type initialization and
		/// handed to FreeEngineManager by Finalization.
		/// </summary>
		public static TEDBEngineManager EngineManager;
		static edbconnmgr()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconnmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbenginemgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbsessionmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbremote).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbdbmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbstring).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbenv).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbconsts).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbstmtmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbcursor).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbmixed).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edblogmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbvalue).TypeHandle);
			// Registration comes before Initialization, so the finalization hook is already in
			// place when the manager is created and opened.
			Borland.Delphi.Units.System.RegisterModuleFinalization(new _FinalizeHandler(Finalization));
			Initialization();
		}
		public static void CreateEngineManager()
		{
			// The field is assigned before Open is called, so that the catch block can release the
			// same instance through FreeEngineManager.
			EngineManager = new TEDBEngineManager();
			try
			{
				EngineManager.Open();
			}
			catch (Exception Error)
			{
				// A RuntimeWrappedException wraps something thrown that is not an Exception; the
				// inner object is what gets stored as the Delphi runtime's current exception.
				object E = Error is RuntimeWrappedException ? ((RuntimeWrappedException)Error).WrappedException : Error;
				Borland.Delphi.Units.System.ExceptObject = E;
				FreeEngineManager();
				// A bare throw rethrows the original exception with its stack trace, after the
				// half-opened manager has been released.
				throw;
			}
		}
		public static void FreeEngineManager()
		{
			// FreeAndNil takes an object by ref, so the field goes through a temporary and
			// whatever FreeAndNil leaves there is cast back into EngineManager.
			object tempObj1 = EngineManager;
			edbcommon.FreeAndNil(ref tempObj1);
			EngineManager = tempObj1 as TEDBEngineManager;
		}
		public static void GetDatabases(TEDBSessionManager SessionManager, TEDBStringsList List)
		{
			// The list is cleared first, so it holds only the names read by this call, even if a
			// later step throws.
			List.Clear();
			TEDBCursor Cursor;
			// Reads the Databases table of the Configuration database under a shared lock. The
			// nested finally blocks release the row, cursor and statement in reverse order of
			// creation and always close the database.
			TEDBDatabaseManager Database = SessionManager.OpenDatabase("Configuration", TEDBLockType.ltShared);
			try
			{
				TEDBStatementManager Statement = Database.PrepareStatement("SELECT * FROM Databases");
				try
				{
					Statement.WantLiveResult = true;
					Cursor = Statement.Execute();
					try
					{
						TEDBCursorRow Row = Cursor.CreateRow(true);
						try
						{
							Cursor.First();
							while (!Cursor.EoF)
							{
								Cursor.GetCurrentRow(Row, false);
								// Takes the second column of each row (index 1) as the name that
								// is added to the list.
								List.Add(Row.Values.Items[1].AsString);
								Cursor.Next();
							}
						}
						finally
						{
							object tempObj1 = Row;
							edbcommon.FreeAndNil(ref tempObj1);
							Row = tempObj1 as TEDBCursorRow;
						}
					}
					finally
					{
						object tempObj2 = Cursor;
						edbcommon.FreeAndNil(ref tempObj2);
						Cursor = tempObj2 as TEDBCursor;
					}
				}
				finally
				{
					object tempObj3 = Statement;
					edbcommon.FreeAndNil(ref tempObj3);
					Statement = tempObj3 as TEDBStatementManager;
				}
			}
			finally
			{
				SessionManager.CloseDatabase(ref Database);
			}
		}
		public static void ConfigStringToAttributes([In] string Value, TEDBStringsList Attributes)
		{
			Attributes.Clear();
			string Config = Value;
			// Entries are separated by NUL characters. The loop ends only once Extract has
			// consumed Config down to an empty string, and each piece is trimmed before it is
			// added.
			while (!string.IsNullOrEmpty(Config))
			{
				Attributes.Add(edbstring.TrimString(edbstring.Extract(ref Config, '\0'.ToString())));
			}
		}
		public static void KeywordStringToAttributes([In] string Value, TEDBStringsList Attributes)
		{
			Attributes.Clear();
			string Keywords = Value;
			while (!string.IsNullOrEmpty(Keywords))
			{
				// Works like ConfigStringToAttributes, but splits on semicolons. For example,
				// "A=1; B=2" gives the entries "A=1" and "B=2".
				Attributes.Add(edbstring.TrimString(edbstring.Extract(ref Keywords, ";")));
			}
		}
		public static string AttributesToKeywordString(TEDBStringsList Attributes)
		{
			StringBuilder Result = new StringBuilder();
			try
			{
				int I = 0;
				int __end = Attributes.Count - 1;
				if (I <= __end)
				{
					do
					{
						// A separator goes before every entry except the first, so ["A=1","B=2"]
						// becomes "A=1;B=2". An empty list gives "".
						if (I > 0)
						{
							Result.Append(';');
						}
						Result.Append(Attributes.Strings[I]);
					}
					while (++I <= __end);
				}
				return Result.ToString();
			}
			finally
			{
				object tempObj1 = Result;
				edbcommon.FreeAndNil(ref tempObj1);
				Result = tempObj1 as StringBuilder;
			}
		}
		public static void MergeAttributes(TEDBStringsList SourceAttributes, TEDBStringsList TargetAttributes)
		{
			int I = 0;
			int __end = SourceAttributes.Count - 1;
			if (I <= __end)
			{
				do
				{
					// Each whole source entry is compared with the target's entries. An entry that
					// matches is written through set_Values, using that entry as the name; any
					// other entry is appended unchanged.
					if (AttributeExists(SourceAttributes[I], TargetAttributes))
					{
						TargetAttributes.set_Values(SourceAttributes[I], SourceAttributes.get_Values(SourceAttributes[I]));
					}
					else
					{
						TargetAttributes.Add(SourceAttributes.Strings[I]);
					}
				}
				while (++I <= __end);
			}
		}
		public static bool AttributeExists([In] string Attribute, TEDBStringsList Attributes)
		{
			int I = 0;
			bool Result = false;
			int __end = Attributes.Count - 1;
			if (I <= __end)
			{
				do
				{
					// Uses SameString on whole list items and stops at the first match. An empty
					// list returns false.
					if (edbstring.SameString(Attributes[I], Attribute))
					{
						Result = true;
						break;
					}
				}
				while (++I <= __end);
			}
			return Result;
		}
		public static string DefaultString([In] string Value, [In] string Default)
		{
			string result;
			// Null and "" both select the default. DefaultString("", "x") returns "x", and
			// DefaultString("y", "x") returns "y".
			if (!string.IsNullOrEmpty(Value))
			{
				result = Value;
			}
			else
			{
				result = Default;
			}
			return result;
		}
		public static string GetStringAttribute(TEDBStringsList Attributes, [In] string Name, [In] string DefaultValue)
		{	
			// The '"' quoting is stripped before the empty check. A missing or empty value
			// therefore falls back to DefaultValue, and DefaultValue itself is never unquoted.
			string Result = DefaultString(edbstring.UnQuotedString(Attributes.get_Values(Name), '"'), DefaultValue);
			return Result;
		}
		public static void SetStringAttribute(TEDBStringsList Attributes, [In] string Name, [In] string Value)
		{
			// Updates in place through set_Values when AttributeExists reports a match, and
			// otherwise appends a new "Name=Value" entry.
			if (AttributeExists(Name, Attributes))
			{
				Attributes.set_Values(Name, Value);
			}
			else
			{
				Attributes.Add(Name + "=" + Value);
			}
		}
		public static int GetIntegerAttribute(TEDBStringsList Attributes, [In] string Name, int DefaultValue)
		{
			int Result;
			// A missing value is replaced by the default rendered as text, which then passes the
			// check and is parsed back. A present value that is not an integer, such as PORT=abc,
			// returns DefaultValue.
			if (edbstring.IsAnInteger(DefaultString(Attributes.get_Values(Name), edbstring.IntToString(DefaultValue)), true))
			{
				Result = edbstring.StringToInt(DefaultString(Attributes.get_Values(Name), edbstring.IntToString(DefaultValue)));
			}
			else
			{
				Result = DefaultValue;
			}
			return Result;
		}
		public static void SetIntegerAttribute(TEDBStringsList Attributes, [In] string Name, int Value)
		{
			if (AttributeExists(Name, Attributes))
			{
				Attributes.set_Values(Name, edbstring.IntToString(Value));
			}
			else
			{
				Attributes.Add(Name + "=" + edbstring.IntToString(Value));
			}
		}
		public static bool GetBooleanAttribute(TEDBStringsList Attributes, [In] string Name, bool DefaultValue)
		{
			bool Result = false;
			// Follows the same pattern as GetIntegerAttribute, using SQL boolean strings. A
			// missing value round-trips through BooleanToSQLStr(DefaultValue), and a value that is
			// not a boolean returns DefaultValue.
			if (edbstring.IsABoolean(DefaultString(Attributes.get_Values(Name), edbstring.BooleanToSQLStr(DefaultValue))))
			{
				edbstring.SQLStrToBoolean(DefaultString(Attributes.get_Values(Name), edbstring.BooleanToSQLStr(DefaultValue)), ref Result);
			}
			else
			{
				Result = DefaultValue;
			}
			return Result;
		}
		public static void SetBooleanAttribute(TEDBStringsList Attributes, [In] string Name, bool Value)
		{
			if (AttributeExists(Name, Attributes))
			{
				Attributes.set_Values(Name, edbstring.BooleanToSQLStr(Value));
			}
			else
			{
				Attributes.Add(Name + "=" + edbstring.BooleanToSQLStr(Value));
			}
		}
		public static void Finalization()
		{
			// Called by the Delphi runtime through the handler registered in the static
			// constructor.
			FreeEngineManager();
		}
		public static void Initialization()
		{
			// Runs from the static constructor, so a failure to open the engine manager surfaces
			// as a type initialization failure of this class.
			CreateEngineManager();
		}
	}
}
