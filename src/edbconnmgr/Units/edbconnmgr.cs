/*
 * Holds one static engine manager and offers helpers for connection attribute lists. The static
 * constructor passes Finalization to amx and then runs Initialization, which creates and opens
 * EngineManager. Attribute lists hold "NAME=value" entries. Strings are split into them on
 * semicolons or null characters and joined back with semicolons. Lists can be merged, and entries
 * are read or written by name through typed getters that fall back to a default. GetDatabases
 * reads column 1 of each row of the Databases table in the Configuration database into a list.
 */
using System;

using edbenginemgr;
using edbsessionmgr;
using edbdbmgr;
using edbstring;
using edbconsts.Units;
using edbcommon.Units;
using edbstmtmgr;
using edbcursor;
using edbconfig;
using edbremote.Units;
using edblocal.Units;

namespace edbconnmgr.Units
{
	public sealed class edbconnmgr
	{
		
		/// <summary>
		/// Set by CreateEngineManager during static construction. FreeEngineManager overwrites it
		/// with whatever FreeAndNil leaves in its reference, cast back with as, which yields null
		/// for anything that isn't a TEDBEngineManager.
		/// </summary>
		public static TEDBEngineManager EngineManager;
		
		public const string DEFAULT_CONNECT_NAME = "NETProvider";
		public const string DEFAULT_CONNECT_DESC = ".NET Data Provider Connection";
		public const string DRIVER_KEYWORD = "DRIVER";
		public const string DSN_KEYWORD = "DSN";
		public const string FILEDSN_KEYWORD = "FILEDSN";
		public const string SAVEFILE_KEYWORD = "SAVEFILE";
		public const string NAME_KEYWORD = "NAME";
		public const string DESCRIPTION_KEYWORD = "DESCRIPTION";
		public const string TYPE_KEYWORD = "TYPE";
		public const string UID_KEYWORD = "UID";
		public const string PWD_KEYWORD = "PWD";
		public const string DATABASE_KEYWORD = "DATABASE";
		public const string READONLY_KEYWORD = "READONLY";
		public const string HOST_KEYWORD = "HOST";
		public const string ADDRESS_KEYWORD = "ADDRESS";
		public const string SERVICE_KEYWORD = "SERVICE";
		public const string PORT_KEYWORD = "PORT";
		public const string PING_KEYWORD = "PING";
		public const string PINGINTERVAL_KEYWORD = "PINGINTERVAL";
		public const string TIMEOUT_KEYWORD = "TIMEOUT";
		public const string ENCRYPTED_KEYWORD = "ENCRYPTED";
		public const string COMPRESSION_KEYWORD = "COMPRESSION";
		public const string CONFIGPATH_KEYWORD = "CONFIGPATH";
		public const string TEMPPATH_KEYWORD = "TEMPPATH";
		public const string LARGEFILES_KEYWORD = "LARGEFILES";
		public const string CONFIGNAME_KEYWORD = "CONFIGNAME";
		public const string CONFIGEXT_KEYWORD = "CONFIGEXT";
		public const string LOCKEXT_KEYWORD = "LOCKEXT";
		public const string LOGEXT_KEYWORD = "LOGEXT";
		public const string MAXLOGSIZE_KEYWORD = "MAXLOGSIZE";
		public const string LOGCATS_KEYWORD = "LOGCATS";
		public const string CATALOGNAME_KEYWORD = "CATALOGNAME";
		public const string CATALOGEXT_KEYWORD = "CATALOGEXT";
		public const string BACKUPEXT_KEYWORD = "BACKUPEXT";
		public const string TABLEEXT_KEYWORD = "TABLEEXT";
		public const string INDEXEXT_KEYWORD = "INDEXEXT";
		public const string BLOBEXT_KEYWORD = "BLOBEXT";
		public const string ROWLOCKPROTOCOL_KEYWORD = "ROWLOCKPROTOCOL";
		public const string ROWLOCKRETRIES_KEYWORD = "ROWLOCKRETRIES";
		public const string ROWLOCKWAIT_KEYWORD = "ROWLOCKWAIT";
		public const string DETECTROWCHANGES_KEYWORD = "DETECTROWCHANGES";
		public const string FLUSHWRITES_KEYWORD = "FLUSHWRITES";
		public const string SIGNATURE_KEYWORD = "SIGNATURE";
		public const string ENCRYPTPWD_KEYWORD = "ENCRYPTPWD";
		
		static edbconnmgr()
		{
			// Finalization is passed to amx before Initialization runs, so it is handed over even
			// when opening the engine manager throws and the static constructor fails.
			Borland.Delphi.Units.System.amx(new Borland.Delphi._FinalizeHandler(Finalization));
			Initialization();
		}
		
		public static void CreateEngineManager()
		{
			EngineManager = new TEDBEngineManager();
			try
			{
				EngineManager.Open();
			}
			catch (Exception Ex)
			{
				// A RuntimeWrappedException is what the runtime throws for objects that don't
				// derive from Exception, so unwrapping it gives ahy the object actually thrown.
				object E = Ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) Ex).WrappedException : Ex;
				Borland.Delphi.Units.System.ahy = E;
				// The instance whose Open failed goes through FreeAndNil before the exception
				// continues; throw; rethrows the original exception with its stack trace rather
				// than E.
				FreeEngineManager();
				throw;
				
			}
		}
		
		public static void FreeEngineManager()
		{
			// FreeAndNil takes an object by ref, and C# requires the exact type for ref, so the
			// field is copied to an object local and read back afterwards; GetDatabases uses the
			// same pattern for Row, Cursor and Statement.
			object EngineManagerObject = EngineManager;
			edbcommon.Units.edbcommon.FreeAndNil(ref EngineManagerObject);
			EngineManager = EngineManagerObject as TEDBEngineManager;
		}
		
		public static void GetDatabases(TEDBSessionManager SessionManager, TEDBStringsList List)
		{
			TEDBCursor Cursor = null;
			TEDBStatementManager Statement = null;
			TEDBCursorRow Row = null;
			TEDBDatabaseManager Database;
			
			// List is cleared first, so after an error it holds only the values gathered before
			// the failure.
			List.Clear();
			// Opened outside the try, so if OpenDatabase throws there is nothing for the finally
			// block to close.
			Database = SessionManager.OpenDatabase("Configuration", TEDBLockType.ltShared);
			try
			{
				Statement = Database.PrepareStatement("SELECT * FROM Databases");
				Statement.WantLiveResult = true;
				Cursor = Statement.Execute();
				Row = Cursor.CreateRow();
				// Positions on the first row. The loop copies each row into the one reusable Row
				// object and adds its column 1 value (the second, counting from 0) as a string
				// until EoF.
				Cursor.First();
				while (!Cursor.EoF)
				{
					Cursor.GetCurrentRow(Row, false);
					List.Add(Row.Values.Items[1].AsString);
					Cursor.Next();
				}
			}
			finally
			{
				// Released in reverse order of creation, and the database is closed last. Row,
				// Cursor or Statement may still be null here if an earlier step threw.
				object RowObject = Row;
				edbcommon.Units.edbcommon.FreeAndNil(ref RowObject);
				Row = RowObject as TEDBCursorRow;
				object CursorObject = Cursor;
				edbcommon.Units.edbcommon.FreeAndNil(ref CursorObject);
				Cursor = CursorObject as TEDBCursor;
				object StatementObject = Statement;
				edbcommon.Units.edbcommon.FreeAndNil(ref StatementObject);
				Statement = StatementObject as TEDBStatementManager;
				SessionManager.CloseDatabase(ref Database);
			}
		}
		
		public static void ConfigStringToAttributes(string Value, TEDBStringsList Attributes)
		{
			string Str;
			// Extract receives Str by ref, and the loop ends only once Str has been consumed to
			// empty; a null or empty Value yields an empty list.
			Attributes.Clear();
			Str = Value;
			while (!string.IsNullOrEmpty(Str))
				Attributes.Add(edbstring.Units.edbstring.Extract(ref Str, "\0"));
		}
		
		public static void KeywordStringToAttributes(string Value, TEDBStringsList Attributes)
		{
			string Str;
			// Same as ConfigStringToAttributes but splits on ';', the separator that
			// AttributesToKeywordString writes back.
			Attributes.Clear();
			Str = Value;
			while (!string.IsNullOrEmpty(Str))
				Attributes.Add(edbstring.Units.edbstring.Extract(ref Str, ";"));
		}
		
		public static string AttributesToKeywordString(TEDBStringsList Attributes)
		{
			string Result;
			int I, LastIndex;
			Result = "";
			LastIndex = Attributes.Count - 1;
			I = 0;
			// The guard skips the loop for an empty list, returning "". LastIndex is then raised
			// to Count so the do-while stops after the last index.
			if (I <= LastIndex)
			{
				LastIndex++;
				do
				{
					// Whether to add ';' depends on Result being empty, not on I. So ["A=1","B=2"]
					// gives "A=1;B=2", but leading empty entries vanish: ["","A=1"] gives "A=1".
					if (string.IsNullOrEmpty(Result))
						Result = Attributes.Strings[I];
					else
						Result = Result + ";" + Attributes.Strings[I];
					I++;
				} while (I != LastIndex);
			}
			return Result;
		}
		
		public static void MergeAttributes(TEDBStringsList SourceAttributes, TEDBStringsList TargetAttributes)
		{
			int LastIndex;
			int I = 0;
			LastIndex = SourceAttributes.Count - 1;
			if (I <= LastIndex)
			{
				LastIndex++;
				do
				{
					// An entry whose name already exists in the target goes through set_Values
					// with the source's value for that name. Every other entry is appended whole,
					// so a bare name without '=' is appended unless the target holds that name.
					if (AttributeExists(SourceAttributes.Strings[I], TargetAttributes))
						TargetAttributes.set_Values(AttributeName(SourceAttributes.Strings[I]), SourceAttributes.get_Values(AttributeName(SourceAttributes.Strings[I])));
					else
						TargetAttributes.Add(SourceAttributes.Strings[I]);
					I++;
				} while (I != LastIndex);
			}
		}
		
		/// <summary>
		/// Compares the name part of Attribute with the name part of each list entry, so a name
		/// alone matches an entry with "=value"; SetStringAttribute and the other setters pass just the name.
		/// </summary>
		public static bool AttributeExists(string Attribute, TEDBStringsList Attributes)
		{
			bool Result;
			int I, LastIndex;
			Result = false;
			LastIndex = Attributes.Count - 1;
			I = 0;
			if (I <= LastIndex)
			{
				LastIndex++;
				do
				{
					// Stops at the first entry whose name matches under SameString; an empty list
					// returns false.
					if (edbstring.Units.edbstring.SameString(AttributeName(Attributes[I]), AttributeName(Attribute)))
					{
						Result = true;
						break;
					}
					I++;
				} while (I != LastIndex);
			}
			return Result;
		}
		
		private static string AttributeName(string Attribute)
		{
			// Returns the text before the first '='. Null, empty or '='-free input comes back
			// unchanged, so "UID=a=b" gives "UID" and "=x" gives "".
			int EqualPos = string.IsNullOrEmpty(Attribute) ? -1 : Attribute.IndexOf('=');
			if (EqualPos < 0)
				return Attribute;
			return Attribute.Substring(0, EqualPos);
		}
		
		public static string DefaultString(string Value, string Default)
		{
			string Result;
			// Null and empty both count as missing and fall back to Default.
			if (!string.IsNullOrEmpty(Value))
				Result = Value;
			else
				Result = Default;
			return Result;
		}
		
		public static string GetStringAttribute(TEDBStringsList Attributes, string Name, string DefaultValue)
		{
			string Result;
			// The default check runs on the unquoted text, so a value that unquotes to empty also
			// yields DefaultValue.
			Result = DefaultString(edbstring.Units.edbstring.UnQuotedString(Attributes.get_Values(Name), '"'), DefaultValue);
			return Result;
		}
		
		public static void SetStringAttribute(TEDBStringsList Attributes, string Name, string Value)
		{
			// Value is stored as given, without adding quotes. An existing name goes through
			// set_Values instead of gaining a second entry.
			if (AttributeExists(Name, Attributes))
				Attributes.set_Values(Name, Value);
			else
				Attributes.Add(Name + "=" + Value);
		}
		
		public static int GetIntegerAttribute(TEDBStringsList Attributes, string Name, int DefaultValue)
		{
			int Result;
			// A missing or empty value is replaced by the default's text before the IsAnInteger
			// check. Text that fails the check, such as abc, returns DefaultValue without
			// conversion. The lookup runs twice, once for the check and once for StringToInt.
			if (edbstring.Units.edbstring.IsAnInteger(DefaultString(Attributes.get_Values(Name), edbstring.Units.edbstring.IntToString(DefaultValue)), true))
				Result = edbstring.Units.edbstring.StringToInt(DefaultString(Attributes.get_Values(Name), edbstring.Units.edbstring.IntToString(DefaultValue)));
			else
				Result = DefaultValue;
			return Result;
		}
		
		public static void SetIntegerAttribute(TEDBStringsList Attributes, string Name, int Value)
		{
			if (AttributeExists(Name, Attributes))
				Attributes.set_Values(Name, edbstring.Units.edbstring.IntToString(Value));
			else
				Attributes.Add(Name + "=" + edbstring.Units.edbstring.IntToString(Value));
		}
		
		public static bool GetBooleanAttribute(TEDBStringsList Attributes, string Name, bool DefaultValue)
		{
			// Result starts false and is filled by SQLStrToBoolean through ref. Missing text is
			// replaced by BooleanToSQLStr(DefaultValue), and text that IsABoolean rejects returns
			// DefaultValue.
			bool Result = false;
			if (edbstring.Units.edbstring.IsABoolean(DefaultString(Attributes.get_Values(Name), edbstring.Units.edbstring.BooleanToSQLStr(DefaultValue))))
				edbstring.Units.edbstring.SQLStrToBoolean(DefaultString(Attributes.get_Values(Name), edbstring.Units.edbstring.BooleanToSQLStr(DefaultValue)), ref Result);
			else
				Result = DefaultValue;
			return Result;
		}
		
		public static void SetBooleanAttribute(TEDBStringsList Attributes, string Name, bool Value)
		{
			// Writes the BooleanToSQLStr form, the same form GetBooleanAttribute substitutes for a
			// missing value.
			if (AttributeExists(Name, Attributes))
				Attributes.set_Values(Name, edbstring.Units.edbstring.BooleanToSQLStr(Value));
			else
				Attributes.Add(Name + "=" + edbstring.Units.edbstring.BooleanToSQLStr(Value));
		}
		
		public static void Finalization()
		{
			// Passed to amx by the static constructor; it only calls FreeEngineManager.
			FreeEngineManager();
		}
		
		public static void Initialization()
		{
			// Run by the static constructor, so the first use of edbconnmgr creates and opens
			// EngineManager. A failure there surfaces to callers as a TypeInitializationException.
			CreateEngineManager();
		}
		
		private static class TypeReferences
		{
			private static TEDBConnectionState TEDBConnectionState;
			private static TEDBConnectionManager TEDBConnectionManager;
		}
	}
}
