/*
 * Implements an ADO.NET connection for the TelriTia engine, along with the enums for its column
 * types and interval fields. EDBConnection has two states, Closed and Open. Open parses the
 * connection string into the EDBConnectionManager's attributes, then connects and opens the
 * database; Close unprepares every registered command before disconnecting. Commands are kept in a
 * growable array maintained by AddCommand and RemoveCommand, and transactions run through
 * InternalStartTransaction and InternalEndTransaction. GetSchema builds the fixed metadata
 * collections in memory and sends any other collection name as a query over the open connection.
 * The remaining members convert .NET values to and from SQL literal text through the engine's
 * string helpers, and relay engine callbacks such as login, progress and trace to the connection's
 * events.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
using System.Drawing;
using System.Data.Common;
using System.Data;

namespace Evberel.TelriTia.Data
{
	
	/// <summary>
	/// The provider's column and parameter types. Each value stands for one engine DataType and
	/// SubType pair (see main.EDBTypeToDataType and main.DataTypeToEDBType); Unknown has none.
	/// </summary>
	public enum EDBType : byte
	{
		/// <summary>
		/// Unknown is the first member, so it has the value 0 and is what a default EDBType holds.
		/// Every other member has exactly one row in the DataTypes collection built by
		/// GetDataTypes, where it fills the ProviderDbType column.
		/// </summary>
		Unknown,
		Char,
		VarChar,
		Guid,
		Byte,
		VarByte,
		Blob,
		Clob,
		Bool,
		SmallInt,
		Int,
		BigInt,
		Float,
		Decimal,
		Date,
		Time,
		TimeStamp,
		/// <summary>
		/// The interval members list the year-month kinds first, IntervalYear through
		/// IntervalMonth, whose DataTypes rows report System.Int32. The day-time kinds follow, and
		/// their rows report System.Int64. The same split appears in the return types:
		/// SQLStrToYearMonthInterval returns int and SQLStrToDayTimeInterval returns long.
		/// </summary>
		IntervalYear,
		IntervalYearMonth,
		IntervalMonth,
		IntervalDay,
		IntervalDayHour,
		IntervalDayMin,
		IntervalDaySec,
		IntervalDayMSec,
		IntervalHour,
		IntervalHourMin,
		IntervalHourSec,
		IntervalHourMSec,
		IntervalMin,
		IntervalMinSec,
		IntervalMinMSec,
		IntervalSec,
		IntervalSecMSec,
		IntervalMSec
	}
	
	/// <summary>
	/// The fields of a year-month interval, for YearMonthIntervalToSQLStr and
	/// SQLStrToYearMonthInterval.
	/// </summary>
	public enum EDBYearMonthIntervalType : byte
	{
		/// <summary>
		/// YearMonthIntervalToSQLStr and SQLStrToYearMonthInterval turn Year, Month and YearMonth
		/// into the engine codes 4, 2 and 6. These are the same sub codes that the Interval Year,
		/// Interval Month and Interval Year To Month rows pass to DataTypeToSQLString in
		/// GetDataTypes.
		/// </summary>
		Year,
		Month,
		YearMonth
	}
	
	/// <summary>
	/// The fields of a day-time interval, for DayTimeIntervalToSQLStr and SQLStrToDayTimeInterval.
	/// </summary>
	public enum EDBDayTimeIntervalType : byte
	{
		/// <summary>
		/// DayTimeIntervalToSQLStr and SQLStrToDayTimeInterval turn each member into one engine
		/// code, which matches the code its interval row passes to DataTypeToSQLString in
		/// GetDataTypes; for example, DayHour uses 192 in all three places. A new member needs a
		/// case in both conversion switches and a row in GetDataTypes.
		/// </summary>
		Day,
		Hour,
		Minute,
		Second,
		MSecond,
		DayHour,
		DayMinute,
		DaySecond,
		DayMSecond,
		HourMinute,
		HourSecond,
		HourMSecond,
		MinuteSecond,
		MinuteMSecond,
		SecondMSecond
	}
	
	/// <summary>
	/// A connection goes from Closed to Open through Open, and back through Close, a change of
	/// ConnectionString, or Dispose. All engine work goes through the single EDBConnectionManager
	/// created in Initialize. The connection also tracks its commands so Close can unprepare them,
	/// and relays engine callbacks to its events.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	[ToolboxBitmap(typeof(EDBConnection))]
	public class EDBConnection : DbConnection, ICloneable
	{
		
		/// <summary>
		/// Only Closed and Open are ever assigned to this field. Open sets Open after the database
		/// opens, and Close sets Closed after disconnecting; CheckOpen tests for Closed alone.
		/// </summary>
		internal ConnectionState _State;
		
		/// <summary>
		/// Holds the keyword string that Open parses into the manager's attributes. It starts empty
		/// and is replaced only by the one-argument constructor or by the ConnectionString setter,
		/// which closes the connection first.
		/// </summary>
		internal string _ConnectionString;
		
		/// <summary>
		/// Created once per connection in Initialize and freed in Dispose. Properties such as
		/// Database, ServerVersion, ReadOnly and DataSource read straight from it on every access.
		/// </summary>
		internal EDBConnectionManager _ConnectionManager;
		
		/// <summary>
		/// Set only after the manager starts a transaction without error. Cleared after a commit or
		/// rollback succeeds, or when Close disconnects.
		/// </summary>
		internal bool _InTransaction;
		
		/// <summary>
		/// Counts the live entries at the front of _Commands. AddCommand writes only at index
		/// _NumCommands - 1 and RemoveCommand nulls the vacated last slot, so slots at and beyond
		/// this count hold null.
		/// </summary>
		internal int _NumCommands;
		
		/// <summary>
		/// Length of _Commands. SetCommandsCapacity raises it and nothing lowers it, so it only
		/// ever stays the same or grows.
		/// </summary>
		internal int _CommandsCapacity;
		
		/// <summary>
		/// Registered commands, in the order they were added; RemoveCommand closes gaps by shifting
		/// later entries left. AddCommand does not check for duplicates, so a command added twice
		/// appears twice.
		/// </summary>
		internal EDBCommand[] _Commands;
		
		/// <summary>
		/// Backing delegate for OnLogin. The event accessors combine into it under a lock on the
		/// connection, and DoHandledLogin reads it to decide whether a handler supplies the
		/// credentials.
		/// </summary>
		internal EDBLoginEvent _OnLogin;
		
		/// <summary>
		/// Read by DoRemoteTimeout; while it is null, the session is told not to stay connected.
		/// </summary>
		internal EDBTimeoutEvent _OnTimeout;
		
		/// <summary>
		/// Read by DoHandledRemoteReconnect. Whether it is null alone decides the Handled result.
		/// </summary>
		internal EDBReconnectEvent _OnReconnect;
		
		/// <summary>
		/// This field and the next share the EDBCommsProgressEvent type. DoRemoteSendProgress
		/// raises this one and DoRemoteReceiveProgress raises the other.
		/// </summary>
		internal EDBCommsProgressEvent _OnSendProgress;
		
		internal EDBCommsProgressEvent _OnReceiveProgress;
		
		/// <summary>
		/// Raised by DoRemoteTrace, which converts the trace's engine timestamp to a DateTime
		/// first.
		/// </summary>
		internal EDBTraceEvent _OnTrace;
		
		/// <summary>
		/// Consulted by DoRemoteProgress only while _IsAborted is false. A handler can stop the
		/// running work by clearing Continue in its args.
		/// </summary>
		internal EDBProgressEvent _OnRemoteProgress;
		
		/// <summary>
		/// This field and the next are raised by DoRemoteStatusMessage and DoRemoteLogMessage, each
		/// carrying the text in an EDBMessageEventArgs.
		/// </summary>
		internal EDBStatusMessageEvent _OnRemoteStatusMessage;
		
		internal EDBLogMessageEvent _OnRemoteLogMessage;
		
		/// <summary>
		/// Initialize sets it to false and CancelRemoteProcedure sets it to true. DoRemoteProgress
		/// reads it and, once it is true, reports Continue as false without calling the handler.
		/// </summary>
		internal bool _IsAborted;
		
		/// <summary>
		/// One collection for the connection's lifetime. CallRemoteProcedure copies it into the
		/// session before the call and copies the output values back into it afterwards.
		/// </summary>
		internal EDBParameterCollection _RemoteParameters;
		
		/// <summary>
		/// Creates a closed connection with an empty connection string; a string must be set
		/// through ConnectionString before Open can use one.
		/// </summary>
		public EDBConnection() : base()
		{
			Initialize();
		}
		
		/// <summary>
		/// Initialize must run first because it resets _ConnectionString to empty; assigning
		/// ConnectString afterwards keeps it. The field is set directly, skipping the setter's
		/// Close, which would have nothing to close on a new connection.
		/// </summary>
		public EDBConnection(string ConnectString) : base()
		{
			Initialize();
			_ConnectionString = ConnectString;
		}
		
		/// <summary>
		/// RunClassConstructor makes sure the type initializer of the main unit class has run
		/// before EDBConnection uses main's static members, such as _SchemaTables in the schema
		/// methods or SQLConvertError in the parsing methods.
		/// </summary>
		static EDBConnection()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		
		/// <summary>
		/// Shared by both constructors. It builds the manager with a back reference to this
		/// connection, so _ConnectionManager is set from construction until Dispose, and it starts
		/// with a fresh remote parameter collection.
		/// </summary>
		internal void Initialize()
		{
			_State = ConnectionState.Closed;
			_ConnectionString = "";
			_ConnectionManager = new EDBConnectionManager(this);
			_IsAborted = false;
			_RemoteParameters = new EDBParameterCollection();
		}
		
		/// <summary>
		/// Passes the requested count through BlockOffset with 16 and grows _Commands only when the
		/// result exceeds the current capacity. A request at or below the capacity does nothing, so
		/// the array never shrinks. Existing entries are copied across, capped at the new length.
		/// AddCommand writes slot _NumCommands - 1 right after calling this, so the size
		/// BlockOffset yields must be at least the requested count.
		/// </summary>
		internal void SetCommandsCapacity(int Value)
		{
			Value = Evberel.TelriTia.Data.Engine.Units.edbcommon.BlockOffset(Value, 16);
			if (Value > _CommandsCapacity) {
				EDBCommand[] OldCommands = _Commands;
				EDBCommand[] NewCommands = new EDBCommand[Value < 0 ? 0 : Value];
				if (Value > 0 && OldCommands != null) {
					int CopyCount = OldCommands.Length;
					if (CopyCount > Value) CopyCount = Value;
					if (CopyCount > 0) System.Array.Copy(OldCommands, NewCommands, CopyCount);
				}

				_Commands = NewCommands;
				_CommandsCapacity = Value;
			}
		}
		
		/// <summary>
		/// Walks the live commands from last to first and calls UnPrepare on each; with no commands
		/// the loop never starts. Every slot below _NumCommands must hold a command, which holds as
		/// long as AddCommand is never given null.
		/// </summary>
		internal void UnPrepareCommands()
		{
			int Index = _NumCommands - 1;
			if (Index >= 0) {
				do {
					_Commands[Index].UnPrepare();
					Index--;
				} while (Index != -1);
			}
		}
		
		/// <summary>
		/// Lists one row per table in main._SchemaTables, in that list's order, with the
		/// collection's name and its restriction and identifier-part counts. It reads only static
		/// definitions and needs no open connection; GetSchema with no name returns this table.
		/// </summary>
		internal DataTable GetMetaDataCollections()
		{
			DataRow Row = null;
			int Index = 0;
			DataTable Result = new DataTable();
			// Build a resultset
			DataColumnCollection Columns = Result.Columns;
			Columns.Add(DbMetaDataColumnNames.CollectionName, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.NumberOfRestrictions, System.Type.GetType("System.Int32"));
			Columns.Add(DbMetaDataColumnNames.NumberOfIdentifierParts, System.Type.GetType("System.Int32"));
			// NumTables bounds the loop, so an empty schema list gives a table with its three
			// columns and no rows.
			for (Index = 0; Index <= Evberel.TelriTia.Data.Units.main._SchemaTables.NumTables - 1; Index++) {
				EDBSchemaTable ADef = Evberel.TelriTia.Data.Units.main._SchemaTables.Tables[Index];
				Row = Result.NewRow();
				Row[DbMetaDataColumnNames.CollectionName] = Evberel.TelriTia.Data.Units.main._SchemaTables.Tables[Index].Name;
				Row[DbMetaDataColumnNames.NumberOfRestrictions] = Evberel.TelriTia.Data.Units.main._SchemaTables.Tables[Index].NumRestrictions;
				Row[DbMetaDataColumnNames.NumberOfIdentifierParts] = Evberel.TelriTia.Data.Units.main._SchemaTables.Tables[Index].NumIdentifierParts;
				Result.Rows.Add(Row);
			}

			return Result;
		}
		
		/// <summary>
		/// Answers GetSchema("Connection") with a single row holding eight manager properties. Each
		/// value is stored in a typed column, so a manager value the DataTable cannot convert to
		/// that column's type makes the row assignment throw.
		/// </summary>
		internal DataTable GetConnectionInformation()
		{
			DataRow Row = null;
			DataTable Result = new DataTable();
			// Build a resultset
			DataColumnCollection Columns = Result.Columns;
			Columns.Add("Name", System.Type.GetType("System.String"));
			Columns.Add("Description", System.Type.GetType("System.String"));
			Columns.Add("Type", System.Type.GetType("System.String"));
			Columns.Add("ReadOnly", System.Type.GetType("System.Boolean"));
			Columns.Add("CurrentUserName", System.Type.GetType("System.String"));
			Columns.Add("CurrentDatabaseName", System.Type.GetType("System.String"));
			Columns.Add("ServerName", System.Type.GetType("System.String"));
			Columns.Add("ServerVersion", System.Type.GetType("System.String"));
			Row = Result.NewRow();
			Row["Name"] = _ConnectionManager.Name;
			Row["Description"] = _ConnectionManager.Description;
			Row["Type"] = _ConnectionManager.ConnectionType;
			Row["ReadOnly"] = _ConnectionManager.ReadOnly;
			Row["CurrentUserName"] = _ConnectionManager.CurrentUserName;
			Row["CurrentDatabaseName"] = _ConnectionManager.CurrentDatabaseName;
			Row["ServerName"] = _ConnectionManager.ServerName;
			Row["ServerVersion"] = _ConnectionManager.ServerVersion;
			Result.Rows.Add(Row);
			return Result;
		}
		
		/// <summary>
		/// Builds the single-row DataSourceInformation collection. It describes the SQL dialect to
		/// generic ADO.NET tooling: identifier, parameter, quoting and literal rules as regular
		/// expressions, plus the product name and version.
		/// </summary>
		internal DataTable GetDataSourceInformation()
		{
			DataRow Row = null;
			DataTable Result = new DataTable();
			// Build a resultset
			DataColumnCollection Columns = Result.Columns;
			Columns.Add(DbMetaDataColumnNames.CompositeIdentifierSeparatorPattern, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.DataSourceProductName, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.DataSourceProductVersion, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.DataSourceProductVersionNormalized, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.GroupByBehavior, typeof(GroupByBehavior));
			Columns.Add(DbMetaDataColumnNames.IdentifierPattern, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.IdentifierCase, typeof(IdentifierCase));
			Columns.Add(DbMetaDataColumnNames.OrderByColumnsInSelect, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.ParameterMarkerFormat, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.ParameterMarkerPattern, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.ParameterNameMaxLength, System.Type.GetType("System.Int32"));
			Columns.Add(DbMetaDataColumnNames.ParameterNamePattern, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.QuotedIdentifierPattern, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.QuotedIdentifierCase, typeof(IdentifierCase));
			Columns.Add(DbMetaDataColumnNames.StatementSeparatorPattern, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.StringLiteralPattern, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.SupportedJoinOperators, typeof(SupportedJoinOperators));
			Row = Result.NewRow();
			// Regex.Escape makes the dot literal, so a name like A.B splits only at the dot rather
			// than at any character.
			Row[DbMetaDataColumnNames.CompositeIdentifierSeparatorPattern] = System.Text.RegularExpressions.Regex.Escape(".");
			Row[DbMetaDataColumnNames.DataSourceProductName] = "TelriTia";
			// Same text as EngineVersion. If the version changes, update both places along with
			// the normalized form below.
			Row[DbMetaDataColumnNames.DataSourceProductVersion] = "2.27 Build 1";
			// The normalized version is built from the same 2.27 and build 1 using the engine's
			// decimal formatting and padding helpers. The build number is padded on its own and
			// joined to the version with a dot.
			Row[DbMetaDataColumnNames.DataSourceProductVersionNormalized] = ((Evberel.TelriTia.Data.Engine.Units.edbstring.PadInteger(Evberel.TelriTia.Data.Engine.Units.edbstring.PadDecimal(DecimalToSQLStr(2.27m, 0), 2, "."), 5) + ".") + Evberel.TelriTia.Data.Engine.Units.edbstring.PadInteger(Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(1), 2));
			Row[DbMetaDataColumnNames.GroupByBehavior] = GroupByBehavior.Unrelated;
			// A character class of the engine's identifier characters, passed through Regex.Escape
			// so any regex metacharacter among them is taken literally. ParameterNamePattern below
			// reuses the same class.
			Row[DbMetaDataColumnNames.IdentifierPattern] = (("[" + System.Text.RegularExpressions.Regex.Escape(Evberel.TelriTia.Data.Engine.Units.edbstring.IdentifierChars.AsString)) + "]");
			Row[DbMetaDataColumnNames.IdentifierCase] = IdentifierCase.Insensitive;
			Row[DbMetaDataColumnNames.OrderByColumnsInSelect] = false;
			// The marker format puts a colon before the parameter name, so a parameter named
			// CustID is written :CustID. The pattern on the next line captures the name after the
			// colon as group 1.
			Row[DbMetaDataColumnNames.ParameterMarkerFormat] = ":{0}";
			Row[DbMetaDataColumnNames.ParameterMarkerPattern] = ((":([" + System.Text.RegularExpressions.Regex.Escape(Evberel.TelriTia.Data.Engine.Units.edbstring.IdentifierChars.AsString)) + "]*)");
			Row[DbMetaDataColumnNames.ParameterNameMaxLength] = 40;
			Row[DbMetaDataColumnNames.ParameterNamePattern] = ("[" + System.Text.RegularExpressions.Regex.Escape(Evberel.TelriTia.Data.Engine.Units.edbstring.IdentifierChars.AsString)) + "]";
			// In C# this literal yields (([^\"]|\"\")*): a run of characters other than a double
			// quote, where a doubled double quote stands for one quote inside a quoted identifier.
			// StringLiteralPattern below applies the same doubling rule to single quotes.
			Row[DbMetaDataColumnNames.QuotedIdentifierPattern] = ("(([^" + ("\\\"" + "]|\\\"\\\")*)"));
			Row[DbMetaDataColumnNames.QuotedIdentifierCase] = IdentifierCase.Insensitive;
			Row[DbMetaDataColumnNames.StatementSeparatorPattern] = System.Text.RegularExpressions.Regex.Escape(";");
			Row[DbMetaDataColumnNames.StringLiteralPattern] = "(([^']|'')*)";
			// The flag set lists inner, left outer and right outer joins only.
			Row[DbMetaDataColumnNames.SupportedJoinOperators] = SupportedJoinOperators.Inner | SupportedJoinOperators.LeftOuter | SupportedJoinOperators.RightOuter;
			Result.Rows.Add(Row);
			return Result;
		}
		
		/// <summary>
		/// Builds the DataTypes collection: one row for each EDBType member except Unknown, 34 rows
		/// in all. Every row assigns each column by name, and a column left unassigned stays
		/// DBNull. CreateFormat text comes from the engine's DataTypeToSQLString, with {0} or
		/// {0},{1} placeholders added only for types that take a length or a precision and scale.
		/// </summary>
		internal DataTable GetDataTypes()
		{
			DataRow Row = null;
			DataTable Result = new DataTable();
			DataColumnCollection Columns = Result.Columns;
			Columns.Add(DbMetaDataColumnNames.TypeName, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.ProviderDbType, System.Type.GetType("System.Int32"));
			Columns.Add(DbMetaDataColumnNames.ColumnSize, System.Type.GetType("System.Int64"));
			Columns.Add(DbMetaDataColumnNames.CreateFormat, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.CreateParameters, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.DataType, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.IsAutoIncrementable, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.IsBestMatch, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.IsCaseSensitive, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.IsFixedLength, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.IsFixedPrecisionScale, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.IsLong, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.IsNullable, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.IsSearchable, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.IsSearchableWithLike, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.IsUnsigned, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.MaximumScale, System.Type.GetType("System.Int16"));
			Columns.Add(DbMetaDataColumnNames.MinimumScale, System.Type.GetType("System.Int16"));
			Columns.Add(DbMetaDataColumnNames.IsConcurrencyType, System.Type.GetType("System.Boolean"));
            Columns.Add(DbMetaDataColumnNames.IsLiteralSupported, System.Type.GetType("System.Boolean"));
			Columns.Add(DbMetaDataColumnNames.LiteralPrefix, System.Type.GetType("System.String"));
			Columns.Add(DbMetaDataColumnNames.LiteralSuffix, System.Type.GetType("System.String"));
			// Char;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Char";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Char;
			// 1024 is the length reported for Char. The {0} in CreateFormat takes the length, so a
			// length of 20 gives the engine's type name followed by (20).
			Row[DbMetaDataColumnNames.ColumnSize] = 1024;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(1, 130, 0, 0) + "({0})";
			Row[DbMetaDataColumnNames.CreateParameters] = "length";
			Row[DbMetaDataColumnNames.DataType] = "System.String";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			// IsBestMatch is false here and true for VarChar, so among the System.String rows,
			// VarChar is the one marked best match.
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = true;
			Row[DbMetaDataColumnNames.IsFixedLength] = true;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = true;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.MinimumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			// Character literals are wrapped in single quotes, with embedded quotes doubled as
			// described by StringLiteralPattern.
			Row[DbMetaDataColumnNames.LiteralPrefix] = '\'';
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// Varchar;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "VarChar";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.VarChar;
			Row[DbMetaDataColumnNames.ColumnSize] = 1024;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(1, 0, 0, 0) + "({0})";
			Row[DbMetaDataColumnNames.CreateParameters] = "length";
			Row[DbMetaDataColumnNames.DataType] = "System.String";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = true;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = true;
			Row[DbMetaDataColumnNames.IsFixedLength] = false;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = true;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.MinimumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = '\'';
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// Guid;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "GUID";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Guid;
			// GUID reports a fixed size of 38. Unlike Char and VarChar, its CreateFormat has no
			// length placeholder, so CreateParameters is empty.
			Row[DbMetaDataColumnNames.ColumnSize] = 38;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(1, 140, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Guid";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = true;
			Row[DbMetaDataColumnNames.IsFixedLength] = true;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = true;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.MinimumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = '\'';
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// Binary
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Byte";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Byte;
			Row[DbMetaDataColumnNames.ColumnSize] = 1024;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(1, 130, 0, 0) + "({0})";
			Row[DbMetaDataColumnNames.CreateParameters] = "length";
			Row[DbMetaDataColumnNames.DataType] = "System.Byte[]";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			// Binary types are marked neither case-sensitive nor searchable with LIKE, unlike the
			// character types above.
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = true;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.MinimumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			// Binary literals open with X' and close with a single quote, the same framing the
			// VarByte and BLOB rows use.
			Row[DbMetaDataColumnNames.LiteralPrefix] = "X'";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// Varbinary
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "VarByte";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.VarByte;
			Row[DbMetaDataColumnNames.ColumnSize] = 1024;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(1, 0, 0, 0) + "({0})";
			Row[DbMetaDataColumnNames.CreateParameters] = "length";
			Row[DbMetaDataColumnNames.DataType] = "System.Byte[]";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = true;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = false;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.MinimumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "X'";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// CLOB;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "CLOB";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Clob;
			// CLOB and BLOB report int.MaxValue as their size and are the only rows with IsLong
			// true; neither takes create parameters.
			Row[DbMetaDataColumnNames.ColumnSize] = int.MaxValue;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(3, 150, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.String";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = true;
			Row[DbMetaDataColumnNames.IsFixedLength] = false;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = true;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = true;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.MinimumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = '\'';
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// BLOB;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "BLOB";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Blob;
			Row[DbMetaDataColumnNames.ColumnSize] = int.MaxValue;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(3, 0, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Byte[]";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = false;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = true;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.MinimumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "X'";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// Bool;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Boolean";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Bool;
			// Boolean reports a size of 0 and DBNull for IsFixedLength, like the numeric, date and
			// interval rows below. Its literals have no prefix or suffix.
			Row[DbMetaDataColumnNames.ColumnSize] = 0;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(4, 0, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Boolean";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = true;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.MinimumScale] = DBNull.Value;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "";
			Row[DbMetaDataColumnNames.LiteralSuffix] = "";
			Result.Rows.Add(Row);
			// Int16;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "SmallInt";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.SmallInt;
			Row[DbMetaDataColumnNames.ColumnSize] = 5;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(5, 0, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int16";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = true;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "";
			Row[DbMetaDataColumnNames.LiteralSuffix] = "";
			Result.Rows.Add(Row);
			// Int;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Integer";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Int;
			Row[DbMetaDataColumnNames.ColumnSize] = 10;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(6, 0, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int32";
			// Integer is the only row marked auto-incrementable.
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = true;
			Row[DbMetaDataColumnNames.IsBestMatch] = true;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "";
			Row[DbMetaDataColumnNames.LiteralSuffix] = "";
			Result.Rows.Add(Row);
			// Int64;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "BigInt";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.BigInt;
			Row[DbMetaDataColumnNames.ColumnSize] = 20;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(7, 0, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = true;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "";
			Row[DbMetaDataColumnNames.LiteralSuffix] = "";
			Result.Rows.Add(Row);
			// Float;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Float";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Float;
			Row[DbMetaDataColumnNames.ColumnSize] = 16;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(8, 0, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Double";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = true;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			// Float reports a scale range of 0 to 16, while the integer types report 0 to 0.
			Row[DbMetaDataColumnNames.MaximumScale] = 16;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "";
			Row[DbMetaDataColumnNames.LiteralSuffix] = "";
			Result.Rows.Add(Row);
			// Decimal;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Decimal";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Decimal;
			Row[DbMetaDataColumnNames.ColumnSize] = 20;
			// Decimal's CreateFormat takes two placeholders that match CreateParameters, so
			// precision 20 and scale 4 give the type name followed by (20,4). MaximumScale 4
			// matches the four decimal places of the Delphi Currency type that DecimalToSQLStr and
			// SQLStrToDecimal pass values through.
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(9, 0, 0, 0) + "({0},{1})";
			Row[DbMetaDataColumnNames.CreateParameters] = "precision,scale";
			Row[DbMetaDataColumnNames.DataType] = "System.Decimal";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = true;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 4;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "";
			Row[DbMetaDataColumnNames.LiteralSuffix] = "";
			Result.Rows.Add(Row);
			// Date;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Date";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Date;
			Row[DbMetaDataColumnNames.ColumnSize] = 10;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(10, 0, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.DateTime";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			// Date and Time are not best matches; of the three System.DateTime rows, only
			// Timestamp has IsBestMatch true.
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			// Date, time and timestamp literals use a keyword prefix such as DATE ' and close with
			// a single quote.
			Row[DbMetaDataColumnNames.LiteralPrefix] = "DATE '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// Time;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Time";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.Time;
			Row[DbMetaDataColumnNames.ColumnSize] = 12;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(11, 0, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.DateTime";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "TIME '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// Timestamp;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Timestamp";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.TimeStamp;
			Row[DbMetaDataColumnNames.ColumnSize] = 24;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(12, 0, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.DateTime";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = true;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = false;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "TIMESTAMP '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// YearInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Year";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalYear;
			Row[DbMetaDataColumnNames.ColumnSize] = 12;
			// Year-month interval rows carry System.Int32 values and pass code 13 with sub code 4,
			// 6 or 2. These are the codes YearMonthIntervalToSQLStr uses for Year, YearMonth and
			// Month.
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(13, 4, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int32";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			// No interval row is a best match. System.Int32 is best matched by Integer, and
			// System.Int64 by BigInt.
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL YEAR '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// YearMonthInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Year To Month";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalYearMonth;
			Row[DbMetaDataColumnNames.ColumnSize] = 14;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(13, 6, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int32";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL YEAR TO MONTH '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// MonthInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Month";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalMonth;
			Row[DbMetaDataColumnNames.ColumnSize] = 12;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(13, 2, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int32";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL MONTH '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// DayInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Day";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalDay;
			Row[DbMetaDataColumnNames.ColumnSize] = 22;
			// Day-time interval rows carry System.Int64 values and pass code 14 with a sub code.
			// That sub code must equal the one DayTimeIntervalToSQLStr uses for the same
			// EDBDayTimeIntervalType member; here it is 128 for Day.
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 128, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL DAY '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// DayHourInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Day To Hour";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalDayHour;
			Row[DbMetaDataColumnNames.ColumnSize] = 24;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 192, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL DAY TO HOUR '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// DayMinuteInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Day To Minute";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalDayMin;
			Row[DbMetaDataColumnNames.ColumnSize] = 28;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 224, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL DAY TO MINUTE '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// DaySecondInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Day To Second";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalDaySec;
			Row[DbMetaDataColumnNames.ColumnSize] = 30;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 240, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL DAY TO SECOND '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// DayMSecondInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Day To MSecond";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalDayMSec;
			// ColumnSize grows with the fields an interval shows: 22 for Day, 24 for Day To Hour,
			// 28 for Day To Minute, 30 for Day To Second and 34 for Day To MSecond.
			Row[DbMetaDataColumnNames.ColumnSize] = 34;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 248, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL DAY TO MSECOND '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// HourInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Hour";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalHour;
			Row[DbMetaDataColumnNames.ColumnSize] = 22;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 64, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL HOUR '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// HourMinuteInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Hour To Minute";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalHourMin;
			Row[DbMetaDataColumnNames.ColumnSize] = 24;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 96, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL HOUR TO MINUTE '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// HourSecondInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Hour To Second";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalHourSec;
			Row[DbMetaDataColumnNames.ColumnSize] = 28;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 112, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL HOUR TO SECOND '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// HourMSecondInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Hour To MSecond";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalHourMSec;
			Row[DbMetaDataColumnNames.ColumnSize] = 32;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 120, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL HOUR TO MSECOND '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// MinuteInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Minute";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalMin;
			Row[DbMetaDataColumnNames.ColumnSize] = 22;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 32, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL MINUTE '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// MinuteSecondInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Minute To Second";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalMinSec;
			Row[DbMetaDataColumnNames.ColumnSize] = 24;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 48, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL MINUTE TO SECOND '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// MinuteMSecondInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Minute To MSecond";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalMinMSec;
			Row[DbMetaDataColumnNames.ColumnSize] = 30;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 56, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL MINUTE TO MSECOND '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// SecondInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Second";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalSec;
			Row[DbMetaDataColumnNames.ColumnSize] = 22;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 16, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL SECOND '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// SecondMSecondInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval Second To MSecond";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalSecMSec;
			Row[DbMetaDataColumnNames.ColumnSize] = 26;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 24, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL SECOND TO MSECOND '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// MSecondInterval;
			Row = Result.NewRow();
			Row[DbMetaDataColumnNames.TypeName] = "Interval MSecond";
			Row[DbMetaDataColumnNames.ProviderDbType] = EDBType.IntervalMSec;
			Row[DbMetaDataColumnNames.ColumnSize] = 22;
			Row[DbMetaDataColumnNames.CreateFormat] = Evberel.TelriTia.Data.Engine.Units.edbtypefunc.DataTypeToSQLString(14, 8, 0, 0);
			Row[DbMetaDataColumnNames.CreateParameters] = "";
			Row[DbMetaDataColumnNames.DataType] = "System.Int64";
			Row[DbMetaDataColumnNames.IsAutoIncrementable] = false;
			Row[DbMetaDataColumnNames.IsBestMatch] = false;
			Row[DbMetaDataColumnNames.IsCaseSensitive] = false;
			Row[DbMetaDataColumnNames.IsFixedLength] = System.DBNull.Value;
			Row[DbMetaDataColumnNames.IsFixedPrecisionScale] = true;
			Row[DbMetaDataColumnNames.IsLong] = false;
			Row[DbMetaDataColumnNames.IsNullable] = true;
			Row[DbMetaDataColumnNames.IsSearchable] = true;
			Row[DbMetaDataColumnNames.IsSearchableWithLike] = false;
			Row[DbMetaDataColumnNames.IsUnsigned] = false;
			Row[DbMetaDataColumnNames.MaximumScale] = 0;
			Row[DbMetaDataColumnNames.MinimumScale] = 0;
			Row[DbMetaDataColumnNames.IsConcurrencyType] = false;
			Row[DbMetaDataColumnNames.IsLiteralSupported] = true;
			Row[DbMetaDataColumnNames.LiteralPrefix] = "INTERVAL MSECOND '";
			Row[DbMetaDataColumnNames.LiteralSuffix] = '\'';
			Result.Rows.Add(Row);
			// The table is built fresh on each call, so a caller can change the returned rows
			// without affecting later calls.
			return Result;
		}
		
		/// <summary>
		/// For each schema table in turn, lists its restrictions in order, numbered from zero. For
		/// example, a table with two restrictions adds rows numbered 0 and 1 that both carry the
		/// table's name; a table with no restrictions adds no rows. Like the other fixed
		/// collections, it needs no open connection.
		/// </summary>
		internal DataTable GetRestrictions()
		{
			DataRow Row = null;
			int Index = 0;
			int I = 0;
			EDBSchemaTable ADef = null;
			DataTable Result = new DataTable();
			DataColumnCollection Columns = Result.Columns;
			Columns.Add("CollectionName", System.Type.GetType("System.String"));
			Columns.Add("RestrictionName", System.Type.GetType("System.String"));
			Columns.Add("RestrictionDefault", System.Type.GetType("System.String"));
			Columns.Add("RestrictionNumber", System.Type.GetType("System.Int32"));
			for (Index = 0; Index <= Evberel.TelriTia.Data.Units.main._SchemaTables.NumTables - 1; Index++) {
				ADef = Evberel.TelriTia.Data.Units.main._SchemaTables._Tables[Index];
				for (I = 0; I <= ADef.NumRestrictions - 1; I++) {
					Row = Result.NewRow();
					Row["CollectionName"] = ADef.Name;
					Row["RestrictionName"] = ADef.Restrictions[I].Name;
					Row["RestrictionDefault"] = ADef.Restrictions[I].DefaultValue;
					Row["RestrictionNumber"] = I;
					Result.Rows.Add(Row);
				}
			}

			return Result;
		}
		
		/// <summary>
		/// Fills one column with three keyword lists in turn: statement keywords, data type
		/// keywords, then constants, 70 rows in all. Each loop reads a fixed count, so the three
		/// arrays must hold at least 32, 35 and 3 entries; any further entries are not listed.
		/// </summary>
		internal DataTable GetReservedWords()
		{
			DataRow Row = null;
			int I = 0;
			DataTable Result = new DataTable();
			DataColumnCollection Columns = Result.Columns;
			Columns.Add("ReservedWord", System.Type.GetType("System.String"));
			for (I = 0; I <= 32 - 1; I++) {
				Row = Result.NewRow();
				Row["ReservedWord"] = Evberel.TelriTia.Data.Engine.Units.edbconsts.EDB_STATEMENT_KEYWORDS[I];
				Result.Rows.Add(Row);
			}

			for (I = 0; I <= 35 - 1; I++) {
				Row = Result.NewRow();
				Row["ReservedWord"] = Evberel.TelriTia.Data.Engine.Units.edbconsts.EDB_DATATYPE_KEYWORDS[I];
				Result.Rows.Add(Row);
			}

			for (I = 0; I <= 3 - 1; I++) {
				Row = Result.NewRow();
				Row["ReservedWord"] = Evberel.TelriTia.Data.Engine.Units.edbconsts.EDB_CONSTANT_KEYWORDS[I];
				Result.Rows.Add(Row);
			}

			return Result;
		}
		
		/// <summary>
		/// Handles every collection name that GetSchema does not answer itself. The schema table
		/// with that name turns the restrictions and filter into SQL text, and the resulting rows
		/// are loaded into a DataTable named after the collection. The connection must be open. The
		/// reader and the command each sit in their own finally block, so both are freed even when
		/// execution or loading throws.
		/// </summary>
		internal DataTable GetCatalogTable(string Name, string[] Restrictions, [Optional][DefaultParameterValue("")] string Filter)
		{
			CheckOpen();
			DataTable Result = null;
			// CreateCommand goes through CreateDbCommand, so the new command is already bound to
			// this connection.
			EDBCommand Command = CreateCommand() as EDBCommand;
			try {
				Command.RequestSensitive = true;
				Command.ParamCheck = false;
				Command.CommandType = CommandType.Text;
				Command.CommandText = Evberel.TelriTia.Data.Units.main._SchemaTables.GetSchemaTableByName(Name).GetCommandText(Restrictions, Filter);
				EDBDataReader Reader = Command.ExecuteReader() as EDBDataReader;
				try {
					Result = new DataTable(Name);
					// Load reads the reader to its end, taking the column names and types from it.
					Result.Load((IDataReader) Reader);
				} finally {
					object ReaderObject = Reader;
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref ReaderObject);
				}
			} finally {
				object CommandObject = Command;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref CommandObject);
			}
			return Result;
		}
		
		protected internal EDBConnectionManager ConnectionManager
		{
			get
			{
				EDBConnectionManager Result = _ConnectionManager;
				return Result;
			}
		}
		
		/// <summary>
		/// Raises the count first so SetCommandsCapacity sees the size needed, then fills the new
		/// last slot. For example, with two commands registered, the count becomes 3 and the new
		/// command lands in slot 2. There is no check for null or duplicates.
		/// </summary>
		protected internal void AddCommand(EDBCommand Value)
		{
			_NumCommands++;
			SetCommandsCapacity(_NumCommands);
			_Commands[_NumCommands - 1] = Value;
		}
		
		/// <summary>
		/// Removes the first entry that object.Equals matches and shifts later entries left. For
		/// example, removing B from [A, B, C] copies C into slot 1, nulls slot 2 and leaves the
		/// count at 2, giving [A, C]. Returns false and changes nothing when the command is absent.
		/// </summary>
		protected internal bool RemoveCommand(EDBCommand Value)
		{
			bool Result = false;
			int Index = 0; int LastIndex = 0;
			for (Index = 0, LastIndex = _NumCommands - 1; Index <= LastIndex; Index++) {
				if (object.Equals(_Commands[Index], Value)) {
					if (Index < _NumCommands - 1) {
						System.Array.Copy(_Commands, Index + 1, _Commands, Index, _NumCommands - (Index + 1));
					}

					_Commands[_NumCommands - 1] = null;
					_NumCommands--;
					Result = true;
					break;
				}
			}

			return Result;
		}
		
		/// <summary>
		/// Throws InvalidOperationException only when the state is Closed. GetCatalogTable, the
		/// transaction methods, TempTablesPath and CallRemoteProcedure call it before using the
		/// manager.
		/// </summary>
		protected internal void CheckOpen()
		{
			if (_State == ConnectionState.Closed) {
				throw new System.InvalidOperationException("Connection is not open");
			}
		}
		
		/// <summary>
		/// Starts a transaction on the listed tables through the manager and sets _InTransaction
		/// only once that call returns, so a failed start leaves the flag unchanged. Failures other
		/// than aborts are rethrown as EDBException, with the original exception as the inner one.
		/// </summary>
		protected internal virtual void InternalStartTransaction(string[] Tables)
		{
			CheckOpen();
			try {
				_ConnectionManager.StartTransaction(Tables);
				_InTransaction = true;
			} catch (System.Exception E) {
				if (!(E is Evberel.TelriTia.Data.Engine.EEDBAbortException)) {
					throw new EDBException(E.Message, E);
				} else {
					// do not trap aborted queries
					throw;
				}
			}
		}
		
		/// <summary>
		/// CommitIt true commits; false, the default, rolls back. The flag clears only after the
		/// manager call returns, so if the commit or rollback throws, InTransaction still reports
		/// true.
		/// </summary>
		protected internal virtual void InternalEndTransaction([Optional][DefaultParameterValue(false)] bool CommitIt)
		{
			CheckOpen();
			try {
				if (CommitIt) {
					_ConnectionManager.Commit(true);
				} else {
					_ConnectionManager.Rollback();
				}

				_InTransaction = false;
			} catch (System.Exception E) {
				if (!(E is Evberel.TelriTia.Data.Engine.EEDBAbortException)) {
					throw new EDBException(E.Message, E);
				} else {
					// do not trap aborted queries
					throw;
				}
			}
		}
		
		/// <summary>
		/// Lets an OnLogin handler supply credentials. Handled reports only that a handler exists.
		/// The args object is new, so the handler does not see the incoming UserName and Password;
		/// whatever it leaves in the args replaces all three ref values. Without a handler, those
		/// three values are left untouched.
		/// </summary>
		protected internal virtual void DoHandledLogin(ref bool Handled, ref string UserName, ref string Password, ref bool Continue)
		{
			Handled = false;
			if (_OnLogin != null) {
				Handled = true;
				EDBLoginEventArgs Params = new EDBLoginEventArgs();
				_OnLogin(this, Params);
				UserName = Params.UserName;
				Password = Params.Password;
				Continue = Params.Continue;
			}
		}
		
		/// <summary>
		/// StayConnected is reset to false, and only a handler setting it in the args can keep the
		/// session.
		/// </summary>
		protected internal virtual void DoRemoteTimeout(ref bool StayConnected)
		{
			StayConnected = false;
			if (_OnTimeout != null) {
				EDBTimeoutEventArgs Params = new EDBTimeoutEventArgs();
				_OnTimeout(this, Params);
				StayConnected = Params.StayConnected;
			}
		}
		
		/// <summary>
		/// Handled is true whenever a reconnect handler exists, and Continue and StopAsking then
		/// come from its args. Without a handler, the caller's values for both are left as they
		/// were.
		/// </summary>
		protected internal virtual void DoHandledRemoteReconnect(ref bool Handled, ref bool Continue, ref bool StopAsking)
		{
			Handled = false;
			if (_OnReconnect != null) {
				Handled = true;
				EDBReconnectEventArgs Params = new EDBReconnectEventArgs();
				_OnReconnect(this, Params);
				Continue = Params.Continue;
				StopAsking = Params.StopAsking;
			}
		}
		
		/// <summary>
		/// Both communication progress relays pass the byte count and percentage into a new args
		/// object; with no handler they do nothing.
		/// </summary>
		protected internal virtual void DoRemoteSendProgress(int NumBytes, int PercentDone)
		{
			if (_OnSendProgress != null) {
				EDBCommsProgressEventArgs Params = new EDBCommsProgressEventArgs(NumBytes, PercentDone);
				_OnSendProgress(this, Params);
			}
		}
		
		protected internal virtual void DoRemoteReceiveProgress(int NumBytes, int PercentDone)
		{
			if (_OnReceiveProgress != null) {
				EDBCommsProgressEventArgs Params = new EDBCommsProgressEventArgs(NumBytes, PercentDone);
				_OnReceiveProgress(this, Params);
			}
		}
		
		protected internal virtual void DoRemoteTrace(TEDBCommsTrace Trace)
		{
			if (_OnTrace != null) {
				// Trace.DateTime is an engine timestamp and is converted to a DateTime; the other
				// trace fields are copied into the args unchanged.
				EDBTraceEventArgs Params = new EDBTraceEventArgs(((DateTime) Evberel.TelriTia.Data.Engine.Units.edbdatetime.TimeStampToNativeDateTime(Trace.DateTime)), Trace.ElapsedTime, Trace.Compression, Trace.FunctionCode, Trace.FunctionName, Trace.ResultCode, Trace.Size);
				_OnTrace(this, Params);
			}
		}
		
		/// <summary>
		/// Continue starts as the opposite of _IsAborted. A cancelled call reports false without
		/// consulting the handler; otherwise the handler's Continue decides. With no handler and no
		/// cancel, Continue is true.
		/// </summary>
		protected internal virtual void DoRemoteProgress(int PercentDone, ref bool Continue)
		{
			Continue = !_IsAborted;
			if (Continue && _OnRemoteProgress != null) {
				EDBProgressEventArgs Params = new EDBProgressEventArgs(PercentDone);
				_OnRemoteProgress(this, Params);
				Continue = Params.Continue;
			}
		}
		
		protected internal virtual void DoRemoteStatusMessage(string StatusMessage)
		{
			if (_OnRemoteStatusMessage != null) {
				EDBMessageEventArgs Params = new EDBMessageEventArgs(StatusMessage);
				_OnRemoteStatusMessage(this, Params);
			}
		}
		
		protected internal virtual void DoRemoteLogMessage(string LogMessage)
		{
			if (_OnRemoteLogMessage != null) {
				EDBMessageEventArgs Params = new EDBMessageEventArgs(LogMessage);
				_OnRemoteLogMessage(this, Params);
			}
		}
		
		/// <summary>
		/// Close runs first, so commands are unprepared and the session ends while the manager
		/// still exists; then the manager is freed. FreeAndNil takes an object reference, so a
		/// local copy is passed and its final value is copied back into _ConnectionManager. When
		/// Disposing is false, only the base runs.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if (Disposing) {
				Close();
				object Manager = _ConnectionManager;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Manager);
				_ConnectionManager = Manager as EDBConnectionManager;
			}

			base.Dispose(Disposing);
		}
		
		protected override DbCommand CreateDbCommand()
		{
			// Each call makes a new EDBCommand and assigns this connection to it.
			DbCommand Result = new EDBCommand();
			Result.Connection = this;
			return Result;
		}
		
		/// <summary>
		/// Reached through DbConnection.BeginTransaction. It needs an open connection and passes
		/// the isolation level to the new EDBTransaction.
		/// </summary>
		protected override DbTransaction BeginDbTransaction(IsolationLevel IsolationLevel)
		{
			DbTransaction Result = null;
			CheckOpen();
			Result = new EDBTransaction(this, IsolationLevel);
			return Result;
		}
		
		/// <summary>
		/// Copies only the connection string. The clone starts closed, with its own manager, no
		/// event handlers and an empty remote parameter collection. The string goes through the
		/// setter, whose Close has nothing to do on the new connection.
		/// </summary>
		public object Clone()
		{
			EDBConnection Result = new EDBConnection();
			Result.ConnectionString = _ConnectionString;
			return Result;
		}
		
		/// <summary>
		/// Fixed text, the same as the DataSourceProductVersion value in GetDataSourceInformation;
		/// it needs no open connection.
		/// </summary>
		[Category("Version")]
		[Description("Indicates the current TelriTia engine version")]
		[Browsable(true)]
		public string EngineVersion
		{
			get
			{
				string Result = "2.27 Build 1";
				return Result;
			}
		}
		
		public override string ConnectionString
		{
			get
			{
				string Result = _ConnectionString;
				return Result;
			}
			// Only a string that SameString judges different from the current one closes the
			// connection and replaces it; the new string is read at the next Open. Assigning an
			// equal string leaves an open connection as it is.
			set
			{
				if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(value, _ConnectionString)) {
					Close();
					_ConnectionString = value;
				}
			}
		}
		
		/// <summary>
		/// This and the following manager-backed properties read the manager on every access and do
		/// not call CheckOpen.
		/// </summary>
		public override int ConnectionTimeout
		{
			get
			{
				int Result = _ConnectionManager.ConnectionTimeout;
				return Result;
			}
		}
		
		[Browsable(false)]
		public bool ReadOnly
		{
			get
			{
				bool Result = _ConnectionManager.ReadOnly;
				return Result;
			}
		}
		
		public override string Database
		{
			get
			{
				string Result = _ConnectionManager.CurrentDatabaseName;
				return Result;
			}
		}
		
		/// <summary>
		/// DataSource and ServerName both return the manager's ServerName.
		/// </summary>
		public override string DataSource
		{
			get
			{
				string Result = _ConnectionManager.ServerName;
				return Result;
			}
		}
		
		/// <summary>
		/// Needs an open connection, but reads the engine-wide EngineManager environment rather
		/// than this connection's manager.
		/// </summary>
		public string TempTablesPath
		{
			get
			{
				string Result = String.Empty;
				CheckOpen();
				Result = Evberel.TelriTia.Data.Engine.Units.edbconnmgr.EngineManager.Environment.TempDirectory;
				return Result;
			}
		}
		
		public override string ServerVersion
		{
			get
			{
				string Result = _ConnectionManager.ServerVersion;
				return Result;
			}
		}
		
		[Browsable(false)]
		public DateTime ServerDateTime
		{
			// ServerDateTime and ServerUTCDateTime cast the manager's current values to DateTime
			// on each read.
			get
			{
				DateTime Result = ((DateTime) _ConnectionManager.ServerDateTime);
				return Result;
			}
		}
		
		[Browsable(false)]
		public DateTime ServerUTCDateTime
		{
			get
			{
				DateTime Result = ((DateTime) _ConnectionManager.ServerUTCDateTime);
				return Result;
			}
		}
		
		[Browsable(false)]
		public string ServerName
		{
			get
			{
				string Result = _ConnectionManager.ServerName;
				return Result;
			}
		}
		
		[Browsable(false)]
		public string ServerDescription
		{
			get
			{
				string Result = _ConnectionManager.ServerDescription;
				return Result;
			}
		}
		
		[Browsable(false)]
		public override ConnectionState State
		{
			get
			{
				ConnectionState Result = _State;
				return Result;
			}
		}
		
		/// <summary>
		/// Sets the manager's CurrentDatabaseName, the same value Database reads back, without
		/// checking the state here.
		/// </summary>
		public override void ChangeDatabase(string DBName)
		{
			_ConnectionManager.CurrentDatabaseName = DBName;
		}
		
		/// <summary>
		/// Does nothing unless the connection is Closed. Otherwise it fills the attributes,
		/// connects and opens the database, in that order, and the state becomes Open only when all
		/// three steps return.
		/// </summary>
		public override void Open()
		{
			if (_State == ConnectionState.Closed) {
				try {
					EDBConnectionManager Manager = _ConnectionManager;
					// The attributes are refilled from the current connection string on every
					// Open, so a string changed while the connection was closed takes effect here.
					Evberel.TelriTia.Data.Engine.Units.edbconnmgr.KeywordStringToAttributes(_ConnectionString, Manager.Attributes);
					Manager.Connect();
					Manager.OpenDatabase();
				} catch (System.Exception E) {
					// A failed login or database open leaves no session behind, so the next Open
					// starts again from the connection string. Same exception rule as
					// InternalStartTransaction: aborts pass through unchanged, and anything else
					// becomes an EDBException wrapping the original.
					_ConnectionManager.Disconnect();
					if (!(E is Evberel.TelriTia.Data.Engine.EEDBAbortException)) {
						throw new EDBException(E.Message, E);
					} else {
						throw;
					}
				}
				_State = ConnectionState.Open;
			}
		}
		
		/// <summary>
		/// Does nothing unless the connection is Open. Commands are unprepared before Disconnect,
		/// while the session they were prepared on is still connected.
		/// </summary>
		public override void Close()
		{
			if (_State == ConnectionState.Open) {
				UnPrepareCommands();
				_ConnectionManager.Disconnect();
				// The state becomes Closed only after both steps succeed. If either throws, the
				// connection still reports Open. Disconnecting ends any open transaction.
				_State = ConnectionState.Closed;
				_InTransaction = false;
			}
		}
		
		/// <summary>
		/// With no name, returns the MetaDataCollections table.
		/// </summary>
		public override DataTable GetSchema()
		{
			DataTable Result = GetMetaDataCollections();
			return Result;
		}
		
		/// <summary>
		/// Passes an empty restrictions array and no filter.
		/// </summary>
		public override DataTable GetSchema(string Name)
		{
			DataTable Result = GetSchema(Name, new string[0]);
			return Result;
		}
		
		/// <summary>
		/// Copies the restrictions before passing them on with an empty filter, so later code never
		/// writes into the caller's array.
		/// </summary>
		public override DataTable GetSchema(string Name, params string[] Restrictions)
		{
			DataTable Result = null;
			if (Restrictions != null) {
				Restrictions = (string[]) Restrictions.Clone();
			}

			Result = GetSchema(Name, Restrictions, "");
			return Result;
		}
		
		/// <summary>
		/// Chooses the collection by SameString comparison against fixed names, checking the
		/// provider's own Connection collection first. The built-in collections are built in memory
		/// and never call CheckOpen. Any other name becomes a catalog query through GetCatalogTable
		/// and so needs an open connection. For example, GetSchema("DataTypes") returns the 34-row
		/// table from GetDataTypes.
		/// </summary>
		public virtual DataTable GetSchema(string Name, string[] Restrictions, string Filter)
		{
			DataTable Result = null;
			if (Restrictions != null) {
				Restrictions = (string[]) Restrictions.Clone();
			}
			if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Name, "Connection")) {
				// non-standard
				Result = GetConnectionInformation();
			} else if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Name, DbMetaDataCollectionNames.MetaDataCollections)) {
				Result = GetMetaDataCollections();
			} else if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Name, DbMetaDataCollectionNames.DataSourceInformation)) {
				Result = GetDataSourceInformation();
			} else if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Name, DbMetaDataCollectionNames.DataTypes)) {
				Result = GetDataTypes();
            } else if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Name, DbMetaDataCollectionNames.Restrictions)) {
				Result = GetRestrictions();
            } else if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Name, DbMetaDataCollectionNames.ReservedWords)) {
				Result = GetReservedWords();
            } else {
				Result = GetCatalogTable(Name, Restrictions, Filter);
			}
			return Result;
		}
		
		[Browsable(false)]
		public bool InTransaction
		{
			get
			{
				bool Result = _InTransaction;
				return Result;
			}
		}
		
		/// <summary>
		/// Takes a list of tables instead of an isolation level. It needs an open connection and
		/// hands the list to the new EDBTransaction.
		/// </summary>
		public virtual DbTransaction BeginTransaction(params string[] Tables)
		{
			DbTransaction Result = null;
			CheckOpen();
			Result = new EDBTransaction(this, Tables);
			return Result;
		}
		
		/// <summary>
		/// QuotedSQLStr and the ToSQLStr methods below turn .NET values into SQL literal text
		/// through the engine's string helpers; none of them needs an open connection.
		/// </summary>
		public string QuotedSQLStr(string Value)
		{
			string Result = Evberel.TelriTia.Data.Engine.Units.edbstring.ConvertToLiteral(Value);
			return Result;
		}
		
		public string DateToSQLStr(DateTime Value)
		{
			// The DateTime is cast to TDateTime and turned into the engine's date number before
			// formatting. TimeToSQLStr and DateTimeToSQLStr do the same with time and timestamp
			// numbers, and both default MilitaryTime to true.
			string Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DateToSQLStr(Evberel.TelriTia.Data.Engine.Units.edbdatetime.NativeDateToDate((TDateTime) Value));
			return Result;
		}
		
		public string TimeToSQLStr(DateTime Value, [Optional][DefaultParameterValue(true)] bool MilitaryTime)
		{
			string Result = Evberel.TelriTia.Data.Engine.Units.edbstring.TimeToSQLStr(Evberel.TelriTia.Data.Engine.Units.edbdatetime.NativeTimeToTime((TDateTime) Value), MilitaryTime);
			return Result;
		}
		
		public string DateTimeToSQLStr(DateTime Value, [Optional][DefaultParameterValue(true)] bool MilitaryTime)
		{
			string Result = Evberel.TelriTia.Data.Engine.Units.edbstring.TimeStampToSQLStr(Evberel.TelriTia.Data.Engine.Units.edbdatetime.NativeDateTimeToTimeStamp((Borland.Delphi.TDateTime) Value), MilitaryTime);
			return Result;
		}
		
		/// <summary>
		/// Parses into an engine date number and converts that back to a DateTime. Result starts as
		/// the DateTime of TDateTime 0 and changes only on a successful parse; a failed parse
		/// passes its message to SQLConvertError.
		/// </summary>
		public DateTime SQLStrToDate(string Value)
		{
			DateTime Result = ((DateTime) ((TDateTime) 0));
			int ADate = 0;
			if (Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDate(Value, ref ADate)) {
				Result = ((DateTime) Evberel.TelriTia.Data.Engine.Units.edbdatetime.DateToNativeDate(ADate));
			} else {
				Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted date string");
			}

			return Result;
		}
		
		/// <summary>
		/// Follows the SQLStrToDate pattern, using the engine's time number.
		/// </summary>
		public DateTime SQLStrToTime(string Value)
		{
			DateTime Result = ((DateTime) ((TDateTime) 0));
			int ATime = 0;
			if (Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToTime(Value, ref ATime)) {
				Result = ((DateTime) Evberel.TelriTia.Data.Engine.Units.edbdatetime.TimeToNativeTime(ATime));
			} else {
				Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted time string");
			}

			return Result;
		}
		
		/// <summary>
		/// Follows the same pattern with a 64-bit timestamp number, the form DoRemoteTrace also
		/// converts.
		/// </summary>
		public DateTime SQLStrToDateTime(string Value)
		{
			DateTime Result = ((DateTime) ((TDateTime) 0));
			long ATimeStamp = 0;
			if (Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToTimeStamp(Value, ref ATimeStamp)) {
				Result = ((DateTime) Evberel.TelriTia.Data.Engine.Units.edbdatetime.TimeStampToNativeDateTime(ATimeStamp));
			} else {
				Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted timestamp string");
			}

			return Result;
		}
		
		/// <summary>
		/// Maps the interval kind to engine code 4, 2 or 6 and formats Value with it. A value
		/// outside the three enum members matches no case and returns null.
		/// </summary>
		public string YearMonthIntervalToSQLStr(int Value, EDBYearMonthIntervalType YearMonthIntervalType)
		{
			string Result = null;
			switch (YearMonthIntervalType) {
				case EDBYearMonthIntervalType.Year:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.YearMonthIntervalToSQLStr(Value, 4);
					break;
				case EDBYearMonthIntervalType.Month:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.YearMonthIntervalToSQLStr(Value, 2);
					break;
				case EDBYearMonthIntervalType.YearMonth:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.YearMonthIntervalToSQLStr(Value, 6);
					break;
			}
			return Result;
		}
		
		/// <summary>
		/// Uses the same codes as YearMonthIntervalToSQLStr, and the engine writes the parsed count
		/// straight into Result. An unlisted enum value returns 0 without parsing.
		/// </summary>
		public int SQLStrToYearMonthInterval(string Value, EDBYearMonthIntervalType YearMonthIntervalType)
		{
			int Result = 0;
			switch (YearMonthIntervalType) {
				case EDBYearMonthIntervalType.Year:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToYearMonthInterval(Value, 4, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted year-month interval string");
					}
					break;
				case EDBYearMonthIntervalType.Month:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToYearMonthInterval(Value, 2, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted year-month interval string");
					}
					break;
				case EDBYearMonthIntervalType.YearMonth:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToYearMonthInterval(Value, 6, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted year-month interval string");
					}
					break;
			}

			return Result;
		}
		
		/// <summary>
		/// Has one case for each of the fifteen EDBDayTimeIntervalType members, each passing its
		/// engine code. For example, MinuteSecond uses 48, the sub code of the Interval Minute To
		/// Second row in GetDataTypes. Any other value returns null.
		/// </summary>
		public string DayTimeIntervalToSQLStr(long Value, EDBDayTimeIntervalType DayTimeIntervalType)
		{
			string Result = null;
			switch (DayTimeIntervalType)
			{
				case EDBDayTimeIntervalType.Day:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 128);
					break;
				case EDBDayTimeIntervalType.Hour:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 64);
					break;
				case EDBDayTimeIntervalType.Minute:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 32);
					break;
				case EDBDayTimeIntervalType.Second:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 16);
					break;
				case EDBDayTimeIntervalType.MSecond:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 8);
					break;
				case EDBDayTimeIntervalType.DayHour:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 192);
					break;
				case EDBDayTimeIntervalType.DayMinute:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 224);
					break;
				case EDBDayTimeIntervalType.DaySecond:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 240);
					break;
				case EDBDayTimeIntervalType.DayMSecond:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 248);
					break;
				case EDBDayTimeIntervalType.HourMinute:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 96);
					break;
				case EDBDayTimeIntervalType.HourSecond:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 112);
					break;
				case EDBDayTimeIntervalType.HourMSecond:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 120);
					break;
				case EDBDayTimeIntervalType.MinuteSecond:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 48);
					break;
				case EDBDayTimeIntervalType.MinuteMSecond:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 56);
					break;
				case EDBDayTimeIntervalType.SecondMSecond:
					Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DayTimeIntervalToSQLStr(Value, 24);
					break;
			}
			return Result;
		}
		
		/// <summary>
		/// Uses the same codes as DayTimeIntervalToSQLStr, case for case, so the two switches must
		/// change together. Every failed parse reports one shared message, and an unlisted enum
		/// value returns 0.
		/// </summary>
		public long SQLStrToDayTimeInterval(string Value, EDBDayTimeIntervalType DayTimeIntervalType)
		{
			long Result = 0;
			switch (DayTimeIntervalType) {
				case EDBDayTimeIntervalType.Day:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 128, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.Hour:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 64, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.Minute:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 32, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.Second:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 16, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.MSecond:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 8, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.DayHour:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 192, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.DayMinute:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 224, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.DaySecond:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 240, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.DayMSecond:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 248, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.HourMinute:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 96, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.HourSecond:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 112, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.HourMSecond:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 120, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.MinuteSecond:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 48, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.MinuteMSecond:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 56, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
				case EDBDayTimeIntervalType.SecondMSecond:
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDayTimeInterval(Value, 24, ref Result)) {
						Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted day-time interval string");
					}
					break;
			}
			return Result;
		}
		
		public string BooleanToSQLStr(bool Value)
		{
			string Result = Evberel.TelriTia.Data.Engine.Units.edbstring.BooleanToSQLStr(Value);
			return Result;
		}
		
		/// <summary>
		/// The parsed value goes into a local first and is copied to Result only when parsing
		/// succeeds; SQLStrToFloat below follows the same pattern.
		/// </summary>
		public bool SQLStrToBoolean(string Value)
		{
			bool Result = default(bool);
			bool Condition = false;
			if (Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToBoolean(Value, ref Condition)) {
				Result = Condition;
			} else {
				Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted boolean string");
			}

			return Result;
		}
		
		public string FloatToSQLStr(double Value)
		{
			string Result = Evberel.TelriTia.Data.Engine.Units.edbstring.FloatToSQLStr(Value);
			return Result;
		}
		
		public double SQLStrToFloat(string Value)
		{
			double Result = 0.0;
			double Condition = 0;
			if (Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToFloat(Value, ref Condition)) {
				Result = Condition;
			} else {
				Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted float string");
			}

			return Result;
		}
		
		/// <summary>
		/// Casts to Delphi Currency before formatting with the given scale.
		/// GetDataSourceInformation calls this with 2.27 and scale 0 for the normalized version.
		/// </summary>
		public string DecimalToSQLStr(decimal Value, [Optional][DefaultParameterValue(0)] int Scale)
		{
			string Result = Evberel.TelriTia.Data.Engine.Units.edbstring.DecimalToSQLStr(((Borland.Delphi.Currency) Value), Scale);
			return Result;
		}
		
		/// <summary>
		/// Parses into Currency and converts the result to decimal; on failure, the error message
		/// names currency.
		/// </summary>
		public decimal SQLStrToDecimal(string Value)
		{
			decimal Result = 0;
			Currency ACurrency = default(Currency);
			if (Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToDecimal(Value, ref ACurrency)) {
				Result = ((decimal) ACurrency);
			} else {
				Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted currency string");
			}

			return Result;
		}
		
		public string BinaryToSQLStr(byte[] Value)
		{
			string Result = Evberel.TelriTia.Data.Engine.Units.edbstring.BinaryToSQLStr(Value);
			return Result;
		}
		
		public byte[] SQLStrToBinary(string Value)
		{
			byte[] Result = null;
			// The engine fills Result by reference, so it stays null unless the parse sets it.
			if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SQLStrToBinary(Value, ref Result)) {
				Evberel.TelriTia.Data.Units.main.SQLConvertError("Invalid SQL-formatted binary string");
			}

			return Result;
		}
		
		[Browsable(false)]
		public EDBParameterCollection RemoteParameters
		{
			get
			{
				EDBParameterCollection Result = _RemoteParameters;
				return Result;
			}
		}
		
		/// <summary>
		/// Runs a named procedure on the server. After the open check, only a session whose
		/// ConnectionType SameString matches REMOTE qualifies; any other throws
		/// InvalidOperationException. The session's progress, status and log callbacks are bound to
		/// this connection's relay methods for the duration of the call and unbound in the finally
		/// block. CancelRemoteProcedure takes effect through DoRemoteProgress.
		/// </summary>
		public void CallRemoteProcedure(string NameOfProcedure)
		{
			CheckOpen();
			if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(_ConnectionManager.ConnectionType, "REMOTE")) {
				TEDBRemoteSessionManager SessionManager = _ConnectionManager.SessionManager as TEDBRemoteSessionManager;
				SessionManager.set_OnProgress(new TEDBProgressEvent(DoRemoteProgress));
				SessionManager.set_OnStatusMessage(new TEDBStatusMessageEvent(DoRemoteStatusMessage));
				SessionManager.set_OnLogMessage(new TEDBLogMessageEvent(DoRemoteLogMessage));
				try {
					// Input values go into the session's ParamValues before the call. Output
					// values are copied back into _RemoteParameters only when the call returns
					// normally.
					Evberel.TelriTia.Data.Units.main.CreateNewParams(_RemoteParameters, SessionManager.ParamValues);
					SessionManager.CallServerProcedure(NameOfProcedure);
					Evberel.TelriTia.Data.Units.main.AssignOutputParams(_RemoteParameters, SessionManager.ParamValues);
				} finally {
					// Dereference events
					SessionManager.set_OnProgress(null);
					SessionManager.set_OnStatusMessage(null);
					SessionManager.set_OnLogMessage(null);
				}
			} else {
				throw new System.InvalidOperationException("This method requires a remote session");
			}
		}
		
		public void CancelRemoteProcedure()
		{
			// Makes the progress handler stop the running procedure
			_IsAborted = true;
		}
		
		/// <summary>
		/// Each event's add and remove combine or remove the delegate in its backing field under a
		/// lock on the connection. The Do methods read those fields without taking the lock.
		/// </summary>
		[Category("Login")]
		public event EDBLoginEvent OnLogin
        {
			 add {
				lock ( this ) {
					this._OnLogin = ( this._OnLogin + value ) as EDBLoginEvent;
				}
			 } remove {
				lock ( this ) {
					this._OnLogin = ( this._OnLogin - value ) as EDBLoginEvent;
				}
			 }
		}
		
		[Category("Remote")]
		public event EDBTimeoutEvent OnTimeout
        {
			 add {
				lock ( this ) {
					this._OnTimeout = ( this._OnTimeout + value ) as EDBTimeoutEvent;
				}
			 } remove {
				lock ( this ) {
					this._OnTimeout = ( this._OnTimeout - value ) as EDBTimeoutEvent;
				}
			 }
		}
		
		[Category("Remote")]
		public event EDBReconnectEvent OnReconnect
        {
			 add {
				lock ( this ) {
					this._OnReconnect = ( this._OnReconnect + value ) as EDBReconnectEvent;
				}
			 } remove {
				lock ( this ) {
					this._OnReconnect = ( this._OnReconnect - value ) as EDBReconnectEvent;
				}
			 }
		}
		
		[Category("Remote")]
		public event EDBCommsProgressEvent OnSendProgress
        {
			 add {
				lock ( this ) {
					this._OnSendProgress = ( this._OnSendProgress + value ) as EDBCommsProgressEvent;
				}
			 } remove {
				lock ( this ) {
					this._OnSendProgress = ( this._OnSendProgress - value ) as EDBCommsProgressEvent;
				}
			 }
		}
		
		[Category("Remote")]
		public event EDBCommsProgressEvent OnReceiveProgress
        {
			 add {
				lock ( this ) {
					this._OnReceiveProgress = ( this._OnReceiveProgress + value ) as EDBCommsProgressEvent;
				}
			 } remove {
				lock ( this ) {
					this._OnReceiveProgress = ( this._OnReceiveProgress - value ) as EDBCommsProgressEvent;
				}
			 }
		}
		
		[Category("Remote")]
		public event EDBTraceEvent OnTrace
        {
			 add {
				lock ( this ) {
					this._OnTrace = ( this._OnTrace + value ) as EDBTraceEvent;
				}
			 } remove {
				lock ( this ) {
					this._OnTrace = ( this._OnTrace - value ) as EDBTraceEvent;
				}
			 }
		}
		
		[Category("Remote")]
		public event EDBProgressEvent OnRemoteProgress
        {
			 add {
				lock ( this ) {
					this._OnRemoteProgress = ( this._OnRemoteProgress + value ) as EDBProgressEvent;
				}
			 } remove {
				lock ( this ) {
					this._OnRemoteProgress = ( this._OnRemoteProgress - value ) as EDBProgressEvent;
				}
			 }
		}
		
		[Category("Remote")]
		public event EDBStatusMessageEvent OnRemoteStatusMessage
        {
			 add {
				lock ( this ) {
					this._OnRemoteStatusMessage = ( this._OnRemoteStatusMessage + value ) as EDBStatusMessageEvent;
				}
			 } remove {
				lock ( this ) {
					this._OnRemoteStatusMessage = ( this._OnRemoteStatusMessage - value ) as EDBStatusMessageEvent;
				}
			 }
		}
		
		[Category("Remote")]
		public event EDBLogMessageEvent OnRemoteLogMessage
        {
			 add {
				lock ( this ) {
					this._OnRemoteLogMessage = ( this._OnRemoteLogMessage + value ) as EDBLogMessageEvent;
				}
			 } remove {
				lock ( this ) {
					this._OnRemoteLogMessage = ( this._OnRemoteLogMessage - value ) as EDBLogMessageEvent;
				}
			 }
		}
		
	}  // of EDBConnection
	
}  // of Evberel.TelriTia.Data
