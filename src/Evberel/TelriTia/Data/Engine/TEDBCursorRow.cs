/*
 * Defines the per-row state a cursor works with, plus an index list that resolves its columns
 * through the cursor. A row owns a memory buffer sized to the cursor's rowset row size, a value
 * list that works over that buffer, and bookmark and key value lists; the bookmark list is filled
 * from the value list at the cursor's bookmark columns, and the key lists take collation, sort
 * direction and row ID from the cursor's active index. Blob reads, blob writes and expression
 * evaluation for row values are handed to the owning cursor. Rows stream as a header of counters
 * followed by the values and, optionally, the modified blob contents, and loading must use the
 * same flags as saving.
 */
namespace Evberel.TelriTia.Data.Engine
{
using System;
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
public class TEDBCursorIndexes : TEDBIndexes
{
    internal TEDBCursor FCursor;
    protected internal override TEDBColumns GetColumns()
    {
        TEDBColumns Result;
        Result = FCursor.Columns;
        return Result;
    }
    /// <summary>
    /// The base receives null for both arguments; GetColumns is overridden to return the owning
    /// cursor's columns, so column lookups follow the cursor rather than anything given to the
    /// base.
    /// </summary>
    public TEDBCursorIndexes(TEDBCursor OwnerCursor) : base(null, null)
    { FCursor = OwnerCursor; }

    [System.ComponentModel.Browsable(false)]
    public TEDBCursor Cursor
    {
        get { TEDBCursor Result; Result = FCursor; return Result; }
    }

	static TEDBCursorIndexes(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);}
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class MetaTEDBCursorIndexes : Evberel.TelriTia.Data.Engine.TEDBIndexes.fr
	{
		public static Evberel.TelriTia.Data.Engine.TEDBCursorIndexes.MetaTEDBCursorIndexes Instance;
		public MetaTEDBCursorIndexes() : base()
		{
			FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBCursorIndexes).TypeHandle;
			FClassParent = Evberel.TelriTia.Data.Engine.TEDBIndexes.fr.ach;
		}
		static MetaTEDBCursorIndexes(){Instance = new MetaTEDBCursorIndexes();System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCursorIndexes).TypeHandle);
		}
		public virtual object xg(TEDBCursor OwnerCursor)
		{
			object Result;
			Result = new TEDBCursorIndexes(OwnerCursor);
			return Result;
		}
	}

}
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
public class TEDBCursorRow : System.IDisposable
{
    internal TEDBCursor FCursor;
    /// <summary>
    /// TEDBCursorRowValues attaches to this same stream in its constructor, so the stream has to
    /// exist and be sized before FValues is built.
    /// </summary>
    internal TEDBMemoryStream FBufferStream;
    /// <summary>
    /// Number, status, version and the two counters form the row header that Save writes, Load
    /// reads, Assign copies and Compare checks; the setters store any value without checks.
    /// </summary>
    internal int FNumber;
    internal byte FStatus;
    internal int FVersion;
    internal int FUpdateCounter;
    internal int FInternalCounter;
    internal TEDBCursorRowValues FValues;
    internal TEDBBookmarkValues FBookmarkValues;
    internal TEDBCursorKeyValues FKeyValues;
    /// <summary>
    /// Reads the blob section written by SaveBlobStreams: a count, then for each entry the column
    /// position, the byte size and the bytes. Each position must name a TEDBStaticRowValue whose
    /// blob stream is a TEDBStaticRowValueBlobMemoryStream, since the as casts yield null for any
    /// other type.
    /// </summary>
    internal void LoadBlobStreams(TEDBMemoryStream Stream)
    {
        TEDBStaticRowValueBlobMemoryStream EDBBlob;
        int BlobSize;
        TEDBStaticRowValue EDBRowValue;
        int Counter;
        int Count;
        int BlobColPosition;
        Count = Stream.ReadInteger();
        for (Counter = 0; Counter <= (Count - 1); Counter++)
        {
            BlobColPosition = Stream.ReadInteger();
            BlobSize = Stream.ReadInteger();
            EDBRowValue = Values.Items[BlobColPosition] as TEDBStaticRowValue;
            EDBBlob = EDBRowValue.BlobStream as TEDBStaticRowValueBlobMemoryStream;
            // The Loading flag stays set while the blob's size and contents are replaced and is
            // cleared in the finally block even when reading throws.
            EDBBlob.Loading = true;
            try
            {
                // Size is set first so a zero-length entry still empties the blob; bytes are read
                // only for non-zero sizes, and the position is rewound to 0 so later reads of the
                // blob start at its beginning.
                EDBBlob.Size = BlobSize;
                if (BlobSize != 0)
                {
                    EDBBlob.LoadFromStream(Stream, BlobSize);
                }
                EDBBlob.Position = 0;
                EDBRowValue.BlobStreamLoaded = true;
            }
            finally
            {
                EDBBlob.Loading = false;
            }
        }
    }
    /// <summary>
    /// Writes only blob columns whose values report Modified. A first pass counts them because the
    /// count must come before the entries; the second pass writes position, size cast to int, and
    /// contents. Example: three blob columns where only the second is modified write 1, then that
    /// column's position, its size and its bytes; with no blob columns the section is just a 0.
    /// </summary>
    internal void SaveBlobStreams(TEDBMemoryStream Stream)
    {
        int Counter;
        int Count;
        TEDBCursorRowValues EDBRowValues;
        TEDBRowValue EDBRowValue;
        Count = 0;
        EDBRowValues = Values;
        if (EDBRowValues.Columns.HasBlobColumns)
        {
            for (Counter = 0; Counter < EDBRowValues.Columns.BlobColumns.Count; Counter++)
            {
                EDBRowValue = EDBRowValues.Items[EDBRowValues.Columns.BlobColumns[Counter].Position] as TEDBRowValue;
                if (EDBRowValue.Modified)
                {
                    Count++;
                }
            }
        }
        Stream.WriteInteger(Count);
        EDBRowValues = Values;
        if (EDBRowValues.Columns.HasBlobColumns)
        {
            for (Counter = 0; Counter < EDBRowValues.Columns.BlobColumns.Count; Counter++)
            {
                EDBRowValue = EDBRowValues.Items[EDBRowValues.Columns.BlobColumns[Counter].Position] as TEDBRowValue;
                if (EDBRowValue.Modified)
                {
                    Stream.WriteInteger(EDBRowValues.Columns.BlobColumns[Counter].Position);
                    Stream.WriteInteger((int)EDBRowValue.BlobStream.Size);
                    EDBRowValue.BlobStream.SaveToStream(Stream, 0);
                }
            }
        }
    }
    protected internal TEDBMemoryStream BufferStream
    {
        get
        {
            TEDBMemoryStream Result;
            Result = FBufferStream;
            return Result;
        }
    }
    protected internal bool Disposed_;
    /// <summary>
    /// Order matters: the buffer stream is created and sized before the values, which take it over,
    /// and the bookmark list exists before ResetBookmarkValues fills it from those values.
    /// CreateComputedColumns is passed on to the value list.
    /// </summary>
    public TEDBCursorRow(TEDBCursor Owner, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool CreateComputedColumns)
    {
        FCursor = Owner;
        FBufferStream = new TEDBMemoryStream(FCursor.CharacterSet);
        FBufferStream.Size = FCursor.Columns.RowsetRowSize;
        FValues = new TEDBCursorRowValues(this, FCursor.Columns, CreateComputedColumns);
        FBookmarkValues = new TEDBBookmarkValues(this);
        ResetBookmarkValues();
        FKeyValues = new TEDBCursorKeyValues(this);
    }
    /// <summary>
    /// Releases key values, bookmark values, row values and then the buffer stream, the reverse of
    /// construction order, and reassigns each field from the by-ref variable the helper received.
    /// Disposed_ turns every later call into a no-op.
    /// </summary>
    public virtual void Dispose()
    {
        object EDBCursorRowValues;
        object EDBBookmarkValues;
        object EDBCursorKeyValues;
        object EDBMemoryStream;
        if (!Disposed_)
        {
            EDBCursorKeyValues = FKeyValues;
            Units.edbcommon.FreeAndNil(ref EDBCursorKeyValues);
            FKeyValues = EDBCursorKeyValues as TEDBCursorKeyValues;
            EDBBookmarkValues = FBookmarkValues;
            Units.edbcommon.FreeAndNil(ref EDBBookmarkValues);
            FBookmarkValues = EDBBookmarkValues as TEDBBookmarkValues;
            EDBCursorRowValues = FValues;
            Units.edbcommon.FreeAndNil(ref EDBCursorRowValues);
            FValues = EDBCursorRowValues as TEDBCursorRowValues;
            EDBMemoryStream = FBufferStream;
            Units.edbcommon.FreeAndNil(ref EDBMemoryStream);
            FBufferStream = EDBMemoryStream as TEDBMemoryStream;
            Disposed_ = true;
        }
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBCursor Cursor
    {
        get { TEDBCursor Result; Result = FCursor; return Result; }
    }

    [System.ComponentModel.Browsable(false)]
    public int Number
    {
        get { int Result; Result = FNumber; return Result; }
        set { FNumber = value; }
    }

    [System.ComponentModel.Browsable(false)]
    public byte Status
    {
        get { byte Result; Result = FStatus; return Result; }
        set { FStatus = value; }
    }

    /// <summary>
    /// The row values pass this version to the cursor whenever they read a blob block.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public int Version
    {
        get { int Result; Result = FVersion; return Result; }
        set { FVersion = value; }
    }

    [System.ComponentModel.Browsable(false)]
    public int UpdateCounter
    {
        get { int Result; Result = FUpdateCounter; return Result; }
        set { FUpdateCounter = value; }
    }

    [System.ComponentModel.Browsable(false)]
    public int InternalCounter
    {
        get { int Result; Result = FInternalCounter; return Result; }
        set { FInternalCounter = value; }
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBCursorRowValues Values
    {
        get { TEDBCursorRowValues Result; Result = FValues; return Result; }
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBBookmarkValues BookmarkValues
    {
        get
        {
            TEDBBookmarkValues Result;
            Result = FBookmarkValues;
            return Result;
        }
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBCursorKeyValues KeyValues
    {
        get
        {
            TEDBCursorKeyValues Result;
            Result = FKeyValues;
            return Result;
        }
    }

    /// <summary>
    /// Clears the bookmark list and adds, in bookmark-column order, the row value found at each
    /// bookmark column's source position; with no bookmark columns the list ends up empty.
    /// </summary>
    public void ResetBookmarkValues()
    {
        int Counter;
        FBookmarkValues.DeleteAll();
        for (Counter = 0; Counter <= (FCursor.BookmarkColumns.Count - 1); Counter++)
        {
            FBookmarkValues.Add(FValues.Items[FCursor.BookmarkColumns[Counter].SourceColumn.Position]);
        }
    }
    /// <summary>
    /// Copies the header counters and leaves value copying to the value list; the bookmark and key
    /// value lists are not touched.
    /// </summary>
    public virtual void Assign(TEDBCursorRow FromRow)
    {
        FNumber = FromRow.FNumber;
        FStatus = FromRow.FStatus;
        FVersion = FromRow.FVersion;
        FUpdateCounter = FromRow.FUpdateCounter;
        FInternalCounter = FromRow.FInternalCounter;
        FValues.Assign(FromRow.FValues);
    }
    /// <summary>
    /// True only when all five header fields match and the value lists compare equal with partial
    /// length 0 and case-sensitive comparison; any single difference gives false.
    /// </summary>
    public bool Compare(TEDBCursorRow RowToCompare)
    {
        bool Result;
        Result = true;
        if ((FNumber != RowToCompare.FNumber) || ((FStatus != RowToCompare.FStatus) || ((FVersion != RowToCompare.FVersion) || ((FUpdateCounter != RowToCompare.FUpdateCounter) || ((FInternalCounter != RowToCompare.FInternalCounter) || (FValues.Compare(RowToCompare.FValues, 0, false) != 0)))))) { Result = false; }
        return Result;
    }
    /// <summary>
    /// Clears the row values only; the header counters keep their current values.
    /// </summary>
    public void Initialize()
    { FValues.Clear(); }
    /// <summary>
    /// Writes number as an integer, status as a byte, then version, update counter and internal
    /// counter as integers, followed by the values; Load reads in this same order, so the two must
    /// change together.
    /// </summary>
    public virtual void Save(TEDBMemoryStream Stream)
    {
        Stream.WriteInteger(FNumber);
        Stream.WriteByte(FStatus);
        Stream.WriteInteger(FVersion);
        Stream.WriteInteger(FUpdateCounter);
        Stream.WriteInteger(FInternalCounter);
        FValues.Save(Stream, false);
    }
    public virtual void Load(TEDBMemoryStream Stream)
    {
        FNumber = Stream.ReadInteger();
        FStatus = Stream.ReadByte();
        FVersion = Stream.ReadInteger();
        FUpdateCounter = Stream.ReadInteger();
        FInternalCounter = Stream.ReadInteger();
        FValues.Load(Stream, false);
    }
    /// <summary>
    /// Writes the same header as the one-argument Save; StreamModified is passed to the value list
    /// and StreamBlobs appends the modified blob section. A stream written with given flags must be
    /// read by Load with the same flags, or the reader falls out of step.
    /// </summary>
    public virtual void Save(TEDBMemoryStream Stream, bool StreamModified, bool StreamBlobs)
    {
        Stream.WriteInteger(FNumber);
        Stream.WriteByte(FStatus);
        Stream.WriteInteger(FVersion);
        Stream.WriteInteger(FUpdateCounter);
        Stream.WriteInteger(FInternalCounter);
        FValues.Save(Stream, StreamModified);
        if (StreamBlobs)
        {
            SaveBlobStreams(Stream);
        }
    }
    /// <summary>
    /// Reads the header, values and optional blob section in the order the three-argument Save
    /// wrote them.
    /// </summary>
    public virtual void Load(TEDBMemoryStream Stream, bool StreamModified, bool StreamBlobs)
    {
        FNumber = Stream.ReadInteger();
        FStatus = Stream.ReadByte();
        FVersion = Stream.ReadInteger();
        FUpdateCounter = Stream.ReadInteger();
        FInternalCounter = Stream.ReadInteger();
        FValues.Load(Stream, StreamModified);
        if (StreamBlobs)
        {
            LoadBlobStreams(Stream);
        }
    }
    /// <summary>
    /// Object-style helpers forwarded to Borland.Delphi.TObjectHelper; the static ones take the
    /// meta instance as Self.
    /// </summary>
    public void Free()
    { Borland.Delphi.TObjectHelper.Free(this); }
	[return:Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
    public Borland.Delphi.g ClassType()
    { return Borland.Delphi.TObjectHelper.ClassType(this); }
    [Borland.Delphi.TMethodAttribute(4u)]
    public static string ClassName(Evberel.TelriTia.Data.Engine.TEDBCursorRow.MetaTEDBCursorRow Self)
    { return Borland.Delphi.TObjectHelper.ClassName(Self); }
    [Borland.Delphi.TMethodAttribute(4u)]
    public static bool ClassNameIs(Evberel.TelriTia.Data.Engine.TEDBCursorRow.MetaTEDBCursorRow Self, [System.Runtime.InteropServices.In] string Name)
    { return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name); }
    [Borland.Delphi.TMethodAttribute(4u)]
	[return:Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
    public static Borland.Delphi.g ClassParent(Evberel.TelriTia.Data.Engine.TEDBCursorRow.MetaTEDBCursorRow Self)
    { return Borland.Delphi.TObjectHelper.ClassParent(Self); }
    [Borland.Delphi.TMethodAttribute(4u)]
    public static System.Type ClassInfo(Evberel.TelriTia.Data.Engine.TEDBCursorRow.MetaTEDBCursorRow Self)
    { return Borland.Delphi.TObjectHelper.ClassInfo(Self); }
    [Borland.Delphi.TMethodAttribute(4u)]
    public static bool InheritsFrom(Evberel.TelriTia.Data.Engine.TEDBCursorRow.MetaTEDBCursorRow Self, Borland.Delphi.g AClass)
    { return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass); }
    [Borland.Delphi.TMethodAttribute(4u)]
    public static System.Reflection.MemberInfo MethodAddress(Evberel.TelriTia.Data.Engine.TEDBCursorRow.MetaTEDBCursorRow Self, [System.Runtime.InteropServices.In] string AName)
    { return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName); }
    [Borland.Delphi.TMethodAttribute(4u)]
    public static string MethodName(Evberel.TelriTia.Data.Engine.TEDBCursorRow.MetaTEDBCursorRow Self, System.Reflection.MemberInfo ACode)
    { return Borland.Delphi.TObjectHelper.MethodName(Self, ACode); }
    public object FieldAddress([System.Runtime.InteropServices.In] string AName)
    { return Borland.Delphi.TObjectHelper.FieldAddress(this, AName); }
    public void Dispatch(ref object Message)
    { Borland.Delphi.TObjectHelper.Dispatch(this, ref Message); }

	/// <summary>
	/// Forces the class constructor of the edbcursor unit type to run before this type is first
	/// used.
	/// </summary>
	static TEDBCursorRow(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);}
	/// <summary>
	/// One shared instance is created in the static constructor; it records the row type's handle,
	/// and xg builds a new row from the same arguments as the row constructor.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class MetaTEDBCursorRow : Borland.Delphi.g
	{
		public static Evberel.TelriTia.Data.Engine.TEDBCursorRow.MetaTEDBCursorRow Instance;
		public MetaTEDBCursorRow() : base()
		{
			FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBCursorRow).TypeHandle;
		}
		static MetaTEDBCursorRow(){Instance = new MetaTEDBCursorRow();System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCursorRow).TypeHandle);
		}
		public virtual object xg(Evberel.TelriTia.Data.Engine.TEDBCursor Owner, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool CreateComputedColumns)
		{
			object Result;
			Result = new TEDBCursorRow(Owner, CreateComputedColumns);
			return Result;
		}
	}

}
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
public class TEDBCursorRowValues : TEDBRowValues
{
    internal TEDBCursorRow FCursorRow;
    /// <summary>
    /// Blob block reads go to the owning cursor together with the row's Version, while writes pass
    /// the caller's row version straight through; expression evaluation is also handed to the
    /// cursor along with this value list.
    /// </summary>
    protected internal override void ReadBlobStream(int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress)
    { FCursorRow.Cursor.ReadBlobStream(FCursorRow.Version, BlockNumber, BlobStream, Decompress); }
    protected internal override void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize)
    { FCursorRow.Cursor.WriteBlobStream(RowVersion, ref BlockNumber, BlobStream, BlobCompression, ref CompressedSize); }

    protected internal override void Evaluate(TEDBExprToken Token, TEDBValue ResultValue)
    { FCursorRow.Cursor.Evaluate(Token, this, ResultValue); }
    /// <summary>
    /// Takes over the owning row's buffer stream, so the row must create that stream before
    /// building its values.
    /// </summary>
    public TEDBCursorRowValues(TEDBCursorRow OwnerRow, TEDBColumns ColumnsToUse, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool CreateComputed) : base(OwnerRow.Cursor.CharacterSet, ColumnsToUse, CreateComputed)
    {
        FCursorRow = OwnerRow;
        BufferStream = FCursorRow.BufferStream;
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBCursorRow CursorRow
    {
        get
        {
            TEDBCursorRow Result;
            Result = FCursorRow;
            return Result;
        }
    }

	static TEDBCursorRowValues(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);}
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class MetaTEDBCursorRowValues : Evberel.TelriTia.Data.Engine.TEDBRowValues.ee
	{
		public static Evberel.TelriTia.Data.Engine.TEDBCursorRowValues.MetaTEDBCursorRowValues Instance;
		public MetaTEDBCursorRowValues() : base()
		{
			FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBCursorRowValues).TypeHandle;
			FClassParent = Evberel.TelriTia.Data.Engine.TEDBRowValues.ee.aau;
		}
		static MetaTEDBCursorRowValues(){Instance = new MetaTEDBCursorRowValues();System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCursorRowValues).TypeHandle);
		}
		public override object xg(TEDBCursorRow OwnerRow, TEDBColumns ColumnsToUse, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool CreateComputed)
		{
			object Result;
			Result = new TEDBCursorRowValues(OwnerRow, ColumnsToUse, CreateComputed);
			return Result;
		}
	}

}
/// <summary>
/// Adds nothing to the cursor key values; the row keeps one list for bookmarks and one for keys,
/// and both take collation and direction from the cursor's active index.
/// </summary>
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
public class TEDBBookmarkValues : TEDBCursorKeyValues
{

	static TEDBBookmarkValues(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);}
    public TEDBBookmarkValues(TEDBCursorRow OwnerRow) : base(OwnerRow)
    {
    }
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class MetaTEDBBookmarkValues : Evberel.TelriTia.Data.Engine.TEDBCursorKeyValues.MetaTEDBCursorKeyValues
	{
		new public static Evberel.TelriTia.Data.Engine.TEDBBookmarkValues.MetaTEDBBookmarkValues Instance;
		public MetaTEDBBookmarkValues() : base()
		{
			FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBBookmarkValues).TypeHandle;
			FClassParent = Evberel.TelriTia.Data.Engine.TEDBCursorKeyValues.MetaTEDBCursorKeyValues.Instance;
		}
		static MetaTEDBBookmarkValues(){Instance = new MetaTEDBBookmarkValues();System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBBookmarkValues).TypeHandle);
		}
		public override object xg(TEDBCursorRow OwnerRow)
		{
			object Result;
			Result = new TEDBBookmarkValues(OwnerRow);
			return Result;
		}
	}

}
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
public class TEDBCursorKeyValues : TEDBKeyValues
{
    internal TEDBCursorRow FCursorRow;
    /// <summary>
    /// Index is a position among the active index's columns, not a table column position; collation
    /// and direction are looked up on each call, so they follow any change of the cursor's active
    /// index.
    /// </summary>
    protected internal override int GetColumnCollation(int Index)
    {
        int Result;
        TEDBCursor EDBCursor;
        EDBCursor = FCursorRow.Cursor;
        Result = EDBCursor.Indexes[EDBCursor.ActiveIndex].IndexColumns[Index].Collation;
        return Result;
    }
    protected internal override bool GetColumnDescending(int Index)
    {
        bool Result;
        TEDBCursor EDBCursor;
        EDBCursor = FCursorRow.Cursor;
        Result = EDBCursor.Indexes[EDBCursor.ActiveIndex].IndexColumns[Index].Descending;
        return Result;
    }
    /// <summary>
    /// For index types 0, 2 and 3 the row ID is the integer in the row's first value; any other
    /// type gives 0.
    /// </summary>
    protected internal override int GetRowID()
    {
        int Result;
        TEDBCursor EDBCursor;
        EDBCursor = FCursorRow.Cursor;
        switch (EDBCursor.Indexes[EDBCursor.ActiveIndex].IndexType)
        {
            case 0:
            case 2:
            case 3:
                Result = FCursorRow.Values.Items[0].AsInteger;
                break;
            default:
                Result = 0;
                break;
        }
        return Result;
    }
    protected internal override void SetRowID(int Value)
    { }
    public TEDBCursorKeyValues(TEDBCursorRow OwnerRow) : base(OwnerRow.Cursor.CharacterSet)
    { FCursorRow = OwnerRow; }

    [System.ComponentModel.Browsable(false)]
    public TEDBCursorRow CursorRow
    {
        get
        {
            TEDBCursorRow Result;
            Result = FCursorRow;
            return Result;
        }
    }

	static TEDBCursorKeyValues(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);}
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class MetaTEDBCursorKeyValues : Evberel.TelriTia.Data.Engine.TEDBKeyValues.jp
	{
		new public static Evberel.TelriTia.Data.Engine.TEDBCursorKeyValues.MetaTEDBCursorKeyValues Instance;
		public MetaTEDBCursorKeyValues() : base()
		{
			FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBCursorKeyValues).TypeHandle;
			FClassParent = Evberel.TelriTia.Data.Engine.TEDBKeyValues.jp.agd;
		}
		static MetaTEDBCursorKeyValues(){Instance = new MetaTEDBCursorKeyValues();System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCursorKeyValues).TypeHandle);
		}
		public virtual object xg(TEDBCursorRow OwnerRow)
		{
			object Result;
			Result = new TEDBCursorKeyValues(OwnerRow);
			return Result;
		}
	}

}
}
