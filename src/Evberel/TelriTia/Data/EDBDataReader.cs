 /*
  * Presents the rows of an executed EDBCommand through the ADO.NET DbDataReader contract, with
  * EDBDataCursor as a subclass that only forwards its constructor. The reader holds no row data of
  * its own. Its column and value members go through the command's Cursor, whose CursorColumns give
  * the column list, and through the command's CursorRow, which Read fills with the current row
  * before it moves the cursor on. Typed getters map a reader ordinal through the cursor column's
  * SourceColumn.Position to a slot in CursorRow.Values, and the name overloads resolve the name
  * with GetOrdinal first. The open state belongs to the command: IsClosed reads its IsOpened, and
  * Close closes it and, under CloseConnection, its connection too.
  */
 namespace Evberel.TelriTia.Data {
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using Evberel.TelriTia.Data.Units;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;

public partial class EDBDataReader : System.Data.Common.DbDataReader {

	/// <summary>
	/// Guards indexed access: the reader must be open and Index must be below the cursor's column
	/// count. With 3 columns, index 3 throws IndexOutOfRangeException and the message carries the
	/// index.
	/// </summary>
	internal void CheckIndex(int Index) {
		CheckOpen();
		{ var with1 = _Command;
		if (Index >= with1.Cursor.CursorColumns.Count) {
			throw new System.IndexOutOfRangeException(edbstring.FormatString("Invalid column index specified (%s)", new string[]{edbstring.IntToString(Index)}));
		}
		}
	}

	
	/// <summary>
	/// The reader is open exactly while the command reports IsOpened, and most members call this
	/// before touching the cursor.
	/// </summary>
	internal void CheckOpen() {
		if (IsClosed) {
			throw new System.InvalidOperationException("The data reader is closed");
		}
	}

	
	/// <summary>
	/// Called at the end of the constructor after _Command and _CommandBehavior are set, so an
	/// override can use both. It does nothing here.
	/// </summary>
	protected virtual void Initialize() {}

	/// <summary>
	/// Dispose(true) goes through Close, so disposing a reader closes its command and, under
	/// CloseConnection, the connection as well. Dispose(false) closes nothing.
	/// </summary>
	protected override void Dispose(bool Disposing) {
		if (Disposing) {
			Close();
		}
		base.Dispose(Disposing);
	}

	
	/// <summary>
	/// Only stores the command and behavior. The reader is open afterwards only if the command
	/// already reports IsOpened.
	/// </summary>
	public EDBDataReader(EDBCommand Command, CommandBehavior CommandBehavior) {
		_Command = Command;
		_CommandBehavior = CommandBehavior;
		Initialize();
	}

	
	/// <summary>
	/// Always 0, because rows are never nested.
	/// </summary>
	public override int Depth {
		get {
			int result = 0;
			return result;
		}
	}

	
	/// <summary>
	/// Throws when closed; an open command without a cursor reports 0 columns instead of failing.
	/// </summary>
	public override int FieldCount {
		get {
			int result = 0;
			CheckOpen();
			{ var with1 = _Command;
			if (with1.Cursor != null) {
				result = with1.Cursor.CursorColumns.Count;
			} else {
				result = 0;
			}
			}
			return result;
		}
	}

	
	/// <summary>
	/// Has no state of its own and calls no CheckOpen, so it can be read after Close without
	/// throwing.
	/// </summary>
	public override bool IsClosed {
		get {
			bool result = false;
			result = !_Command.IsOpened;
			return result;
		}
	}

	
	/// <summary>
	/// Compares the cursor's total RowCount with 0, so the answer does not change as Read consumes
	/// rows. It is false when there is no cursor.
	/// </summary>
	public override bool HasRows {
		get {
			bool result = false;
			CheckOpen();
			{ var with1 = _Command;
			if (with1.Cursor != null) {
				result = with1.Cursor.RowCount > 0;
			} else {
				result = false;
			}
			}
			return result;
		}
	}

	
	/// <summary>
	/// Same result and checks as GetValue(Index).
	/// </summary>
	public override object this[int Index] {
		get {
			object result = null;
			result = GetValue(Index);
			return result;
		}
	}

	
	/// <summary>
	/// The name is resolved by GetOrdinal, and its result goes to GetValue unchanged.
	/// </summary>
	public override object this[string Name] {
		get {
			object result = null;
			result = GetValue(GetOrdinal(Name));
			return result;
		}
	}

	
	/// <summary>
	/// -1 for Select command text, matching the ADO.NET convention for queries. Otherwise it is the
	/// command's RowsAffected. There is no open check, so it can still be read after Close.
	/// </summary>
	public override int RecordsAffected {
		get {
			int result = 0;
			{ var with1 = _Command;
			if (with1.CommandTextType == EDBCommandTextType.Select) {
				result = -1;
			} else {
				result = with1.RowsAffected;
			}
			}
			return result;
		}
	}

	
	/// <summary>
	/// Forwards to the cursor's RowsToRead. Both get and set require an open reader.
	/// </summary>
	[Browsable(false)]
	public virtual int RowReadSize {
		get {
			int result = 0;
			CheckOpen();
			result = _Command.Cursor.RowsToRead;
			return result;
		}
		set {
			CheckOpen();
			_Command.Cursor.RowsToRead = value;
		}
	}
	
	/// <summary>
	/// Enumeration goes through DbEnumerator, which calls Read for each row. The second argument is
	/// true only when the behavior equals CloseConnection, and that tells the enumerator whether to
	/// close the reader when it finishes.
	/// </summary>
	public override System.Collections.IEnumerator GetEnumerator() {
		IEnumerator result = null;
		result = new System.Data.Common.DbEnumerator(this, (_CommandBehavior == System.Data.CommandBehavior.CloseConnection));
		return result;
	}

	
	public override String GetDataTypeName(int Index) {
		String result = null;
		CheckIndex(Index);
		{ var with1 = _Command;
		// The type name comes from the source column behind the cursor column, not from the cursor
		// column itself.
		result = with1.Cursor.CursorColumns[Index].SourceColumn.DataTypeName;
		}
		return result;
	}

	
	public virtual String GetDataTypeName(String Name) {
		String result = null;
		result = GetDataTypeName(GetOrdinal(Name));
		return result;
	}

	
	/// <summary>
	/// Maps the source column's DataType and SubType through main.DataTypeToNetType, the same
	/// mapping GetSchemaTable writes into its DataType cell.
	/// </summary>
	public override System.Type GetFieldType(int Index) {
		System.Type result = null;
		Evberel.TelriTia.Data.Engine.TEDBCursorColumn CursorColumn = null;
		CheckIndex(Index);
		{ var with1 = _Command;
		CursorColumn = with1.Cursor.CursorColumns[Index];
		result = main.DataTypeToNetType(CursorColumn.SourceColumn.DataType, CursorColumn.SourceColumn.SubType);
		}
		return result;
	}

	
	public virtual System.Type GetFieldType(String Name) {
		System.Type result = null;
		result = GetFieldType(GetOrdinal(Name));
		return result;
	}

	
	public override String GetName(int Index) {
		String result = null;
		CheckIndex(Index);
		{ var with1 = _Command;
		// Returns the cursor column's result name, which GetSchemaTable compares with the origin
		// name to set IsAliased.
		result = with1.Cursor.CursorColumns[Index].Name;
		}
		return result;
	}

	
	/// <summary>
	/// The ordinal picks a cursor column, but the value comes from the row slot at that column's
	/// SourceColumn.Position. For example, cursor column 0 with Position 4 reads Values.Items[4].
	/// Read must have filled CursorRow before this is called.
	/// </summary>
	public override object GetValue(int Index) {
		object result = null;
		CheckIndex(Index);
		{ var with1 = _Command;
		result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsVariant;
		}
		return result;
	}

	
	public virtual object GetValue(String Name) {
		object result = null;
		result = GetValue(GetOrdinal(Name));
		return result;
	}

	
	public override int GetValues(object[] Values) {
		int result = 0;
		int i = 0;
		CheckOpen();
		{ var with1 = _Command;
		// Copies as many values as both the array and the row allow. With a 10-slot array and 4
		// columns it fills slots 0 to 3 and returns 4. With a 2-slot array it fills the first 2. A
		// null array gives 0, and array slots past the count are left as they were.
		result = edbmath.Min((Values != null ? Values.Length : 0), with1.Cursor.CursorColumns.Count);
		{ int _stop3 = (result - 1); 
			for (i = 0; i <= _stop3; i++) {
				Values[i] = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[i].SourceColumn.Position].AsVariant;
			}
		}
		}
		return result;
	}

	
	/// <summary>
	/// Returns the found cursor column's Position, or -1 when FindByName finds nothing. The name
	/// overloads pass that result on unchanged.
	/// </summary>
	public override int GetOrdinal(String Name) {
		int result = 0;
		Evberel.TelriTia.Data.Engine.TEDBCursorColumn CursorColumn = null;
		CheckOpen();
		result = -1;
		{ var with1 = _Command;
		CursorColumn = (with1.Cursor.CursorColumns.FindByName(Name, false) as Evberel.TelriTia.Data.Engine.TEDBCursorColumn);
		if (CursorColumn != null) {
			result = CursorColumn.Position;
		}
		}
		return result;
	}

	
	public override bool GetBoolean(int Index) {
		bool result = false;
		CheckIndex(Index);
		{ var with1 = _Command;
		// Reads the slot through AsBoolean, so any conversion comes from the row value.
		result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsBoolean;
		}
		return result;
	}

	
	public virtual bool GetBoolean(String Name) {
		bool result = false;
		result = GetBoolean(GetOrdinal(Name));
		return result;
	}

	
	/// <summary>
	/// Always throws NotSupportedException naming the column, after the index check has passed.
	/// </summary>
	public override byte GetByte(int Index) {
		CheckIndex(Index);
		{ var with1 = _Command;
		throw new System.NotSupportedException(edbstring.FormatString("The %s method is not supported for the %s column", new string[]{"GetByte", with1.Cursor.CursorColumns[Index].Name}));
		}
	}

	
	public virtual byte GetByte(String Name) {
		byte result = 0;
		result = GetByte(GetOrdinal(Name));
		return result;
	}

	
	/// <summary>
	/// Only data types 1, 2 and 3 are read, through the row value's BlobStream. Any other type
	/// throws NotSupportedException.
	/// </summary>
	public override long GetBytes(int Index, long Offset, byte[] Buffer, int BufferOffset, int Length) {
		long result = 0;
		Evberel.TelriTia.Data.Engine.TEDBCursorColumn CursorColumn = null;
		CheckIndex(Index);
		{ var with1 = _Command;
		CursorColumn = with1.Cursor.CursorColumns[Index];
		switch (CursorColumn.SourceColumn.DataType) {
			case 1:
			case 2:
			case 3:
				int BytesRead = 0;
				Evberel.TelriTia.Data.Engine.TEDBMemoryStream Stream = null;
				Stream = (with1.CursorRow.Values.Items[CursorColumn.SourceColumn.Position] as Evberel.TelriTia.Data.Engine.TEDBRowValue).BlobStream;
				// Every call seeks to Offset before it reads, so chunked reads pass the running
				// total each time, for example 0, then 4096, then 8192.
				Stream.Position = (int)Offset;
				// With a buffer, the count of bytes copied is returned. A null buffer reads nothing
				// and gives the bytes left from Offset onward. For example, Offset 10 on a 100-byte
				// value gives 90.
				if (Buffer != null) {
					BytesRead = Stream.Read(ref Buffer, BufferOffset, Length);
					result = BytesRead;
				} else {
					result = Stream.Available;
				}
				break;
			default:
				throw new System.NotSupportedException(edbstring.FormatString("The %s method is not supported for the %s column", new string[]{"GetBytes", CursorColumn.Name}));
		}
		}
		return result;
	}

	
	/// <summary>
	/// Copies the whole value into DestStream and returns the byte count. DestStream is set to
	/// position 0 before writing and set back to 0 afterwards, so the caller can read it from the
	/// start. DestStream must therefore support seeking.
	/// </summary>
	public virtual long GetBytes(int Index, System.IO.Stream DestStream) {
		long result = 0;
		byte[] Buffer = null;
		CheckIndex(Index);
		Evberel.TelriTia.Data.Engine.TEDBMemoryStream SourceStream = null;
		int BytesRead = 0;
		Evberel.TelriTia.Data.Engine.TEDBCursorColumn CursorColumn = null;
		{ var with1 = _Command;
		CursorColumn = with1.Cursor.CursorColumns[Index];
		switch (CursorColumn.SourceColumn.DataType) {
			case 1:
			case 2:
			case 3:
				try {
					Buffer = new byte[65536];
					DestStream.Position = 0;
					SourceStream = (with1.CursorRow.Values.Items[CursorColumn.SourceColumn.Position] as Evberel.TelriTia.Data.Engine.TEDBRowValue).BlobStream;
					SourceStream.Position = 0;
					result = 0;
					// Copies in chunks of at most 65536 bytes. A 150000-byte value goes as 65536,
					// 65536 and 18928 bytes and returns 150000. An empty value writes nothing and
					// returns 0.
					while (SourceStream.Available > 0) {
						BytesRead = SourceStream.Read(ref Buffer, 0, edbmath.Min(SourceStream.Available, 65536));
						DestStream.Write(Buffer, 0, BytesRead);
						result += BytesRead;
					}
				}
				finally {
					// Runs after a failed copy too, and rewinds DestStream whether or not the copy
					// finished.
					Buffer = new byte[0];
					DestStream.Position = 0;
				}
				break;
			default:
				// The message names GetImage, which reads its bitmap bytes through this overload.
				throw new System.NotSupportedException(edbstring.FormatString("The %s method is not supported for the %s column", new string[]{"GetImage", CursorColumn.Name}));
		}
		}
		return result;
	}

	
	public virtual long GetBytes(int Index, String DestFileName) {
		long result = 0;
		System.IO.FileStream Stream = null;
		// FileMode.Create creates or truncates the file before the column type is checked. A
		// column of another type therefore throws and leaves an empty file behind.
		Stream = new System.IO.FileStream(DestFileName, System.IO.FileMode.Create);
		try {
			result = GetBytes(Index, Stream);
		}
		finally {
			object StreamObject = Stream;
			// The file stream is released through edbcommon.FreeAndNil in finally, including when
			// GetBytes throws.
			edbcommon.FreeAndNil(ref StreamObject);
			Stream = StreamObject as System.IO.FileStream;
		}
		return result;
	}

	
	public virtual long GetBytes(String Name, long Offset, byte[] Buffer, int BufferOffset, int Length) {
		long result = 0;
		result = GetBytes(GetOrdinal(Name), Offset, Buffer, BufferOffset, Length);
		return result;
	}

	
	public virtual long GetBytes(String Name, System.IO.Stream DestStream) {
		long result = 0;
		result = GetBytes(GetOrdinal(Name), DestStream);
		return result;
	}

	
	public virtual long GetBytes(String Name, String DestFileName) {
		long result = 0;
		result = GetBytes(GetOrdinal(Name), DestFileName);
		return result;
	}

	
	/// <summary>
	/// Reads the value into a new MemoryStream, which GetBytes leaves at position 0. An empty value
	/// gives null instead of a Bitmap. The stream is not disposed here, because a Bitmap built from
	/// a stream needs that stream for its lifetime.
	/// </summary>
	public virtual System.Drawing.Bitmap GetImage(int Index) {
		System.Drawing.Bitmap result = null;
		System.IO.MemoryStream Stream = null;
		Stream = new System.IO.MemoryStream();
		GetBytes(Index, Stream);
		if (Stream.Length == 0) {
			result = null;
		} else {
			result = new System.Drawing.Bitmap(Stream);
		}
		return result;
	}

	
	public virtual System.Drawing.Bitmap GetImage(String Name) {
		System.Drawing.Bitmap result = null;
		result = GetImage(GetOrdinal(Name));
		return result;
	}

	
	/// <summary>
	/// Always throws NotSupportedException. Single characters can come from GetChars or GetString.
	/// </summary>
	public override char GetChar(int Index) {
		CheckIndex(Index);
		{ var with1 = _Command;
		throw new System.NotSupportedException(edbstring.FormatString("The %s method is not supported for the %s column", new string[]{"GetChar", with1.Cursor.CursorColumns[Index].Name}));
		}
	}

	
	public virtual char GetChar(String Name) {
		char result = default(char);
		result = GetChar(GetOrdinal(Name));
		return result;
	}

	
	/// <summary>
	/// Accepts data types 1 and 3 only; type 2 throws here although GetBytes reads it. A null
	/// AsString counts as empty, so a null buffer then reports length 0.
	/// </summary>
	public override long GetChars(int Index, long Offset, char[] Buffer, int BufferOffset, int Length) {
		long result = 0;
		Evberel.TelriTia.Data.Engine.TEDBCursorColumn CursorColumn = null;
		CheckIndex(Index);
		{ var with1 = _Command;
		CursorColumn = with1.Cursor.CursorColumns[Index];
		switch (CursorColumn.SourceColumn.DataType) {
			case 1:
			case 3:
				String Value = with1.CursorRow.Values.Items[CursorColumn.SourceColumn.Position].AsString;
				if (Value == null) {
					Value = String.Empty;
				}
				// A null buffer asks for the length of the whole value. Otherwise at most Length
				// chars from Offset on are copied, and the count copied is returned; an Offset at
				// or past the end copies nothing. For example, Offset 2 and Length 10 on "ABCDE"
				// copy "CDE" and return 3.
				if (Buffer == null) {
					result = Value.Length;
				} else {
					result = System.Math.Min((long)Length, System.Math.Max(Value.Length - Offset, 0));
					if (result > 0) {
						Value.CopyTo((int)Offset, Buffer, BufferOffset, (int)result);
					}
				}
				break;
			default:
				throw new System.NotSupportedException(edbstring.FormatString("The %s method is not supported for the %s column", new string[]{"GetChars", CursorColumn.Name}));
		}
		}
		return result;
	}

	
	public virtual long GetChars(String Name, long Offset, char[] Buffer, int BufferOffset, int Length) {
		long result = default(long);
		result = GetChars(GetOrdinal(Name), Offset, Buffer, BufferOffset, Length);
		return result;
	}

	
	public override System.Guid GetGuid(int Index) {
		System.Guid result = default(System.Guid);
		CheckIndex(Index);
		{ var with1 = _Command;
		// Parses the slot's AsString as a Guid, so a string in the wrong format throws from the
		// Guid constructor.
		result = new System.Guid(with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsString);
		}
		return result;
	}

	
	public virtual System.Guid GetGuid(String Name) {
		System.Guid result = default(System.Guid);
		result = GetGuid(GetOrdinal(Name));
		return result;
	}

	
	public override short GetInt16(int Index) {
		short result = 0;
		CheckIndex(Index);
		{ var with1 = _Command;
		// Reads the slot through AsSmallInt.
		result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsSmallInt;
		}
		return result;
	}

	
	public virtual short GetInt16(String Name) {
		short result = 0;
		result = GetInt16(GetOrdinal(Name));
		return result;
	}

	
	public override int GetInt32(int Index) {
		int result = 0;
		CheckIndex(Index);
		{ var with1 = _Command;
		// A year-month interval is read as its whole ordinal value, as GetValue gives it.
		if (with1.Cursor.CursorColumns[Index].SourceColumn.DataType == 13) {
			result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsYearMonthInterval;
		} else {
			result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsInteger;
		}
		}
		return result;
	}

	
	public virtual int GetInt32(String Name) {
		int result = 0;
		result = GetInt32(GetOrdinal(Name));
		return result;
	}

	
	public override long GetInt64(int Index) {
		long result = 0;
		CheckIndex(Index);
		{ var with1 = _Command;
		// A day-time interval is read as its whole ordinal value, as GetValue gives it.
		if (with1.Cursor.CursorColumns[Index].SourceColumn.DataType == 14) {
			result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsDayTimeInterval;
		} else {
			result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsLargeInt;
		}
		}
		return result;
	}

	
	public virtual long GetInt64(String Name) {
		long result = 0;
		result = GetInt64(GetOrdinal(Name));
		return result;
	}

	
	/// <summary>
	/// Always throws NotSupportedException; GetDouble is the floating-point getter that works.
	/// </summary>
	public override float GetFloat(int Index) {
		CheckIndex(Index);
		{ var with1 = _Command;
		throw new System.NotSupportedException(edbstring.FormatString("The %s method is not supported for the %s column", new string[]{"GetFloat", with1.Cursor.CursorColumns[Index].Name}));
		}
	}

	
	public virtual float GetFloat(String Name) {
		float result = 0;
		result = GetFloat(GetOrdinal(Name));
		return result;
	}

	
	public override double GetDouble(int Index) {
		double result = 0;
		CheckIndex(Index);
		{ var with1 = _Command;
		// Reads the slot through AsDouble.
		result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsDouble;
		}
		return result;
	}

	
	public virtual double GetDouble(String Name) {
		double result = 0;
		result = GetDouble(GetOrdinal(Name));
		return result;
	}

	
	public override String GetString(int Index) {
		String result = null;
		CheckIndex(Index);
		{ var with1 = _Command;
		// Reads the slot through AsString with no null check, so a null value comes back as
		// whatever AsString returns.
		result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsString;
		}
		return result;
	}

	
	public virtual String GetString(String Name) {
		String result = null;
		result = GetString(GetOrdinal(Name));
		return result;
	}

	
	public override decimal GetDecimal(int Index) {
		decimal result = default(decimal);
		CheckIndex(Index);
		{ var with1 = _Command;
		// AsCurrency is cast to decimal.
		result = (decimal)with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsCurrency;
		}
		return result;
	}

	
	public virtual decimal GetDecimal(String Name) {
		decimal result = default(decimal);
		result = GetDecimal(GetOrdinal(Name));
		return result;
	}

	
	public override System.DateTime GetDateTime(int Index) {
		System.DateTime result = default(System.DateTime);
		CheckIndex(Index);
		{ var with1 = _Command;
		// AsDateTime is cast to DateTime.
		result = (System.DateTime)with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsDateTime;
		}
		return result;
	}

	
	public virtual System.DateTime GetDateTime(String Name) {
		System.DateTime result = default(System.DateTime);
		result = GetDateTime(GetOrdinal(Name));
		return result;
	}

	
	public virtual System.TimeSpan GetTimeSpan(int Index) {
		System.TimeSpan result = default(System.TimeSpan);
		CheckIndex(Index);
		{ var with1 = _Command;
		// Keeps only the time of day of AsDateTime and drops the date. A value at 14:30 gives
		// 14:30:00 whatever its date.
		result = ((System.DateTime)with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].AsDateTime).TimeOfDay;
		}
		return result;
	}

	
	public virtual System.TimeSpan GetTimeSpan(String Name) {
		System.TimeSpan result = default(System.TimeSpan);
		result = GetTimeSpan(GetOrdinal(Name));
		return result;
	}

	
	public override bool IsDBNull(int Index) {
		bool result = false;
		CheckIndex(Index);
		{ var with1 = _Command;
		// Reads the slot's own Null flag. The typed getters do not check it, so callers test it
		// first.
		result = with1.CursorRow.Values.Items[with1.Cursor.CursorColumns[Index].SourceColumn.Position].Null;
		}
		return result;
	}

	
	public virtual bool IsDBNull(String Name) {
		bool result = false;
		result = IsDBNull(GetOrdinal(Name));
		return result;
	}

	
	public override void Close() {
		// Closing the reader closes its command. IsClosed then follows the command's state.
		// Under CommandBehavior.CloseConnection the command's connection is closed as well.
		_Command.Close();
		// Tests the CloseConnection bit with &, so the connection is closed even when
		// CloseConnection is combined with other behavior flags.
		if ((_CommandBehavior & System.Data.CommandBehavior.CloseConnection) != 0) {
			_Command._Connection.Close();
		}
	}

	
	/// <summary>
	/// Always false: each reader covers exactly one result set.
	/// </summary>
	public override bool NextResult() {
		bool result = false;
		result = false;
		return result;
	}

	
	/// <summary>
	/// Copies the cursor's current row into CursorRow and then advances the cursor. After Read, the
	/// getters therefore see the row just copied, while the cursor already stands on the next one.
	/// At EoF it returns false and leaves CursorRow holding the last row read.
	/// </summary>
	public override bool Read() {
		Evberel.TelriTia.Data.Engine.TEDBCursor Cursor = null;
		CheckOpen();
		try {
			Cursor = _Command.Cursor;
			if (!Cursor.EoF) {
				Cursor.GetCurrentRow(_Command.CursorRow, false);
				Cursor.Next();
				return true;
			} else {
				return false;
			}
		}
		catch (System.Exception E) {
			// EEDBAbortException is rethrown as it is. Any other failure is wrapped in
			// EDBException, which keeps the message and the inner exception.
			if (E as Evberel.TelriTia.Data.Engine.EEDBAbortException != null) {
				throw;
			} else {
				throw new EDBException(E.Message, E);
			}		}
	}

	
	/// <summary>
	/// Returns the cursor's own Refresh result and wraps errors the same way Read does. CursorRow
	/// is not reloaded here; the next Read copies from the cursor again.
	/// </summary>
	public virtual bool Refresh() {
		CheckOpen();
		try {
			return _Command.Cursor.Refresh();
		} catch (System.Exception E) {
			if (E as Evberel.TelriTia.Data.Engine.EEDBAbortException != null) {
				throw;
			} else {
				throw new EDBException(E.Message, E);
			}		}
	}

	
	/// <summary>
	/// Builds one row per cursor column in ordinal order. It uses the standard SchemaTableColumn
	/// names plus Collation, BlobCompression, IsGenerated, GeneratedWhen and IsComputed. Any cell a
	/// column does not set stays DBNull.
	/// </summary>
	public override System.Data.DataTable GetSchemaTable() {
		System.Data.DataTable result = null;
		CheckOpen();
		System.Data.DataRow Row = null;
		Evberel.TelriTia.Data.Engine.TEDBCursorColumn CursorColumn = null;
		System.Data.DataColumnCollection Columns = null;
		int C = default;
		result = new System.Data.DataTable();
		Columns = result.Columns;
		Columns.Add(System.Data.Common.SchemaTableColumn.ColumnName, Type.GetType("System.String"));
		Columns.Add(System.Data.Common.SchemaTableColumn.ColumnOrdinal, Type.GetType("System.Int32"));
		Columns.Add(System.Data.Common.SchemaTableColumn.IsAliased, Type.GetType("System.Boolean"));
		Columns.Add(System.Data.Common.SchemaTableColumn.ColumnSize, Type.GetType("System.Int32"));
		Columns.Add(System.Data.Common.SchemaTableColumn.NumericPrecision, Type.GetType("System.Int32"));
		Columns.Add(System.Data.Common.SchemaTableColumn.NumericScale, Type.GetType("System.Int32"));
		Columns.Add(System.Data.Common.SchemaTableColumn.DataType, Type.GetType("System.Type"));
		Columns.Add(System.Data.Common.SchemaTableColumn.ProviderType, typeof(EDBType));
		Columns.Add(System.Data.Common.SchemaTableColumn.NonVersionedProviderType, typeof(EDBType));
		Columns.Add("Collation", Type.GetType("System.String"));
		Columns.Add(System.Data.Common.SchemaTableColumn.IsLong, Type.GetType("System.Boolean"));
		Columns.Add("BlobCompression", Type.GetType("System.Int32"));
		Columns.Add(System.Data.Common.SchemaTableColumn.AllowDBNull, Type.GetType("System.Boolean"));
		Columns.Add(System.Data.Common.SchemaTableOptionalColumn.DefaultValue, Type.GetType("System.String"));
		Columns.Add(System.Data.Common.SchemaTableOptionalColumn.IsReadOnly, Type.GetType("System.Boolean"));
		Columns.Add(System.Data.Common.SchemaTableOptionalColumn.IsHidden, Type.GetType("System.Boolean"));
		Columns.Add(System.Data.Common.SchemaTableOptionalColumn.IsRowVersion, Type.GetType("System.Boolean"));
		Columns.Add(System.Data.Common.SchemaTableColumn.IsUnique, Type.GetType("System.Boolean"));
		Columns.Add(System.Data.Common.SchemaTableColumn.IsKey, Type.GetType("System.Boolean"));
		Columns.Add(System.Data.Common.SchemaTableOptionalColumn.IsAutoIncrement, Type.GetType("System.Boolean"));
		Columns.Add(System.Data.Common.SchemaTableOptionalColumn.AutoIncrementSeed, Type.GetType("System.Int32"));
		Columns.Add(System.Data.Common.SchemaTableOptionalColumn.AutoIncrementStep, Type.GetType("System.Int32"));
		Columns.Add(System.Data.Common.SchemaTableColumn.IsExpression, Type.GetType("System.Boolean"));
		Columns.Add("IsGenerated", Type.GetType("System.Boolean"));
		Columns.Add("GeneratedWhen", Type.GetType("System.String"));
		Columns.Add("IsComputed", Type.GetType("System.Boolean"));
		Columns.Add(System.Data.Common.SchemaTableOptionalColumn.Expression, Type.GetType("System.String"));
		Columns.Add(System.Data.Common.SchemaTableOptionalColumn.BaseCatalogName, Type.GetType("System.String"));
		Columns.Add(System.Data.Common.SchemaTableColumn.BaseSchemaName, Type.GetType("System.String"));
		Columns.Add(System.Data.Common.SchemaTableColumn.BaseTableName, Type.GetType("System.String"));
		Columns.Add(System.Data.Common.SchemaTableColumn.BaseColumnName, Type.GetType("System.String"));
		// These four strings are refilled by ParseOrigin for each column. Each base-name cell is
		// written only when its part is non-empty.
		string Catalog = String.Empty;string Schema = String.Empty;string TableName = String.Empty;string ColumnName = String.Empty;
		{ var with1 = _Command;
		Evberel.TelriTia.Data.Engine.TEDBCursor Cursor = null;
		Cursor = with1.Cursor;
		{ int _stop3 = (Cursor.CursorColumns.Count - 1); 
			for (C = 0; C <= _stop3; C++) {
				CursorColumn = Cursor.CursorColumns[C];
				
				Row = result.NewRow();
				
				Row[System.Data.Common.SchemaTableColumn.ColumnName] = CursorColumn.Name;
				Row[System.Data.Common.SchemaTableColumn.ColumnOrdinal] = C;
				edbstring.ParseOrigin(CursorColumn.SourceColumn.Origin, ref Catalog, ref Schema, ref TableName, ref ColumnName);
				// A column counts as aliased when its result name differs from the name of the
				// column in its origin, as compared by SameString.
				if (!edbstring.SameString(CursorColumn.Name, ColumnName)) {
					Row[System.Data.Common.SchemaTableColumn.IsAliased] = true;
				} else {
					Row[System.Data.Common.SchemaTableColumn.IsAliased] = false;
				}

				// Size, precision, scale, collation and compression are set only for the data
				// types listed. Every other type leaves those cells DBNull.
				switch (CursorColumn.SourceColumn.DataType) {
					case 1:
						Row[System.Data.Common.SchemaTableColumn.ColumnSize] = CursorColumn.SourceColumn.Length;
						Row["Collation"] = Cursor.GetCollationName(CursorColumn.SourceColumn.Collation);
						break;
					case 2:
						Row[System.Data.Common.SchemaTableColumn.ColumnSize] = CursorColumn.SourceColumn.Length;
						break;
					case 3:
						// Only SubType 150 of type 3 gets a collation. Both branches store the
						// same size, since 2147483647 equals Int32.MaxValue.
						if (CursorColumn.SourceColumn.SubType == 150) {
							Row[System.Data.Common.SchemaTableColumn.ColumnSize] = 2147483647;
							Row["Collation"] = Cursor.GetCollationName(CursorColumn.SourceColumn.Collation);
						} else {
							Row[System.Data.Common.SchemaTableColumn.ColumnSize] = System.Int32.MaxValue;
						}

						Row[System.Data.Common.SchemaTableColumn.IsLong] = true;
						Row["BlobCompression"] = CursorColumn.SourceColumn.BlobCompression;
						break;
					case 9:
						Row[System.Data.Common.SchemaTableColumn.NumericPrecision] = (byte)19;
						Row[System.Data.Common.SchemaTableColumn.NumericScale] = CursorColumn.SourceColumn.Scale;
						break;
					case 8:
						Row[System.Data.Common.SchemaTableColumn.NumericPrecision] = (byte)16;
						break;
				}

				
				Row[System.Data.Common.SchemaTableColumn.DataType] = main.DataTypeToNetType(CursorColumn.SourceColumn.DataType, CursorColumn.SourceColumn.SubType);
				Row[System.Data.Common.SchemaTableColumn.ProviderType] = main.DataTypeToEDBType(CursorColumn.SourceColumn.DataType, CursorColumn.SourceColumn.SubType);
				// The provider type does not depend on a version, so the non-versioned cell copies
				// it.
				Row[System.Data.Common.SchemaTableColumn.NonVersionedProviderType] = Row[System.Data.Common.SchemaTableColumn.ProviderType];
				if (CursorColumn.SourceColumn.Defaulted) {
					Row[System.Data.Common.SchemaTableOptionalColumn.DefaultValue] = CursorColumn.SourceColumn.DefaultExpr.Expression;
				}

				
				// The engine refuses NULL in a primary key column as in a required one.
				Row[System.Data.Common.SchemaTableColumn.AllowDBNull] = !(CursorColumn.SourceColumn.Required || CursorColumn.SourceColumn.OriginKey);
				Row[System.Data.Common.SchemaTableOptionalColumn.IsReadOnly] = CursorColumn.SourceColumn.ReadOnly;
				Row[System.Data.Common.SchemaTableOptionalColumn.IsHidden] = false;
				Row[System.Data.Common.SchemaTableOptionalColumn.IsRowVersion] = false;
				Row[System.Data.Common.SchemaTableColumn.IsUnique] = CursorColumn.SourceColumn.OriginUnique;
				Row[System.Data.Common.SchemaTableColumn.IsKey] = CursorColumn.SourceColumn.OriginKey;
				if (!String.IsNullOrEmpty(Catalog)) {
					Row[System.Data.Common.SchemaTableOptionalColumn.BaseCatalogName] = Catalog;
				}

				if (!String.IsNullOrEmpty(Schema)) {
					Row[System.Data.Common.SchemaTableColumn.BaseSchemaName] = Schema;
				}

				if (!String.IsNullOrEmpty(TableName)) {
					Row[System.Data.Common.SchemaTableColumn.BaseTableName] = TableName;
				}

				if (!String.IsNullOrEmpty(ColumnName)) {
					Row[System.Data.Common.SchemaTableColumn.BaseColumnName] = ColumnName;
				}

				// Identity columns are reported as auto-increment, with seed and step. Their
				// GeneratedWhen is "By Default" when DefaultIdentity is set and "Always"
				// otherwise. Other generated columns are reported as expressions built from
				// GenerateExpr.
				if (CursorColumn.SourceColumn.Generated || CursorColumn.SourceColumn.Identity) {
					Row["IsGenerated"] = true;
					if (CursorColumn.SourceColumn.Identity) {
						if (CursorColumn.SourceColumn.DefaultIdentity) {
							Row["GeneratedWhen"] = "By Default";
						} else {
							Row["GeneratedWhen"] = "Always";
						}

						Row[System.Data.Common.SchemaTableOptionalColumn.IsAutoIncrement] = true;
						Row[System.Data.Common.SchemaTableColumn.IsExpression] = false;
						Row[System.Data.Common.SchemaTableOptionalColumn.AutoIncrementSeed] = CursorColumn.SourceColumn.SeedValue;
						Row[System.Data.Common.SchemaTableOptionalColumn.AutoIncrementStep] = CursorColumn.SourceColumn.IncrementValue;
					} else {
						Row[System.Data.Common.SchemaTableOptionalColumn.IsAutoIncrement] = false;
						Row[System.Data.Common.SchemaTableColumn.IsExpression] = true;
						Row["GeneratedWhen"] = "Always";
						Row[System.Data.Common.SchemaTableOptionalColumn.Expression] = CursorColumn.SourceColumn.GenerateExpr.Expression;
					}

				} else {
					Row[System.Data.Common.SchemaTableOptionalColumn.IsAutoIncrement] = false;
					Row[System.Data.Common.SchemaTableColumn.IsExpression] = false;
					Row["IsGenerated"] = false;
				}

				// Runs after the generated branch, so a column that is both generated and computed
				// ends up with ComputeExpr in its Expression cell.
				if (CursorColumn.SourceColumn.Computed) {
					Row["IsComputed"] = true;
					Row[System.Data.Common.SchemaTableOptionalColumn.Expression] = CursorColumn.SourceColumn.ComputeExpr.Expression;
				} else {
					Row["IsComputed"] = false;
				}

				result.Rows.Add(Row);
			}
		}
		}
		return result;
	}

	/// <summary>
	/// Exposes the command whose cursor and row the reader reads.
	/// </summary>
	[Browsable(false)]
	public EDBCommand Command {
		get {
			EDBCommand result = null;
			result = _Command;
			return result;
		}
	}

	/// <summary>
	/// The behavior given to the constructor. Close and GetEnumerator consult its CloseConnection
	/// flag.
	/// </summary>
	[Browsable(false)]
	public System.Data.CommandBehavior CommandBehavior {
		get {
			System.Data.CommandBehavior result = (System.Data.CommandBehavior)0;
			result = _CommandBehavior;
			return result;
		}
	}
	
	/// <summary>
	/// The only source of the reader's cursor, current row, open state and affected-row count.
	/// </summary>
	internal EDBCommand _Command;
	
	internal System.Data.CommandBehavior _CommandBehavior;
}

/// <summary>
/// The reader that EDBCommand.ExecuteCursor returns over the command's cursor.
/// </summary>
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
public class EDBDataCursor : EDBDataReader {

	/// <summary>
	/// Adds nothing beyond the base constructor, so it behaves exactly like EDBDataReader.
	/// </summary>
	public EDBDataCursor(EDBCommand Command, CommandBehavior CommandBehavior) : base(Command, CommandBehavior) {
	}
}
}
