/*
 * Defines an abstract database cursor, a cursor column that points at one of the cursor's table
 * columns by numeric ID, and a bookmark column list bound to a column set. TEDBCursor creates its
 * column list, cursor column list, bookmark columns, index list and row-lock list in the
 * constructor and frees them in Dispose; derived cursors supply navigation, editing, ranges,
 * filters and streaming through the abstract members. Choosing an active index copies that index's
 * columns into the bookmark columns and records whether bookmarks also need a row ID. Event
 * filtering repeatedly reads the current row into FilterRow, asks the OnFilterRow handler, and
 * steps with InternalNext or InternalPrior until a row is accepted or an end is reached.
 * TEDBCursorColumn resolves its source column lazily through its parent's cursor, and only the ID
 * is saved, loaded, assigned and compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Borland.Delphi;
using edbcommon;
using edbstring;
using edbconfig;
using edbenv;
using edbdate;
using edberror;
using edbvalue;
using edbrow;
using edbmath;
using edbcrypt;

namespace edbcursor
{
	/// <summary>
	/// A column exposed by a cursor that refers to one column of the owning cursor's Columns. The
	/// ID is the persistent link, and the object reference is a cache that is filled on demand and
	/// cleared by ResetReferences.
	/// </summary>
	[Borland.Delphi.TUnitName("edbcursor")]
	public class TEDBCursorColumn : TEDBCatalogObject
	{
		/// <summary>
		/// Source column ID; Save, Load, Assign and Compare all work on this value, never on the
		/// cached reference.
		/// </summary>
		internal int FSourceColumnID;
		/// <summary>
		/// Cached reference, null until the first read or an explicit set, and null again after
		/// ResetReferences.
		/// </summary>
		internal TEDBColumn FSourceColumn;

		internal TEDBColumn GetSourceColumn()
		{
			TEDBColumn Result;

			if (FSourceColumn == null)
			{
				// The lookup goes Parent, as TEDBCursorColumns, then its Cursor's Columns, so the
				// column must already belong to a cursor column list before the first read of an
				// unset reference.
				FSourceColumn = (Parent as TEDBCursorColumns).Cursor.Columns.FindByID(FSourceColumnID, true) as TEDBColumn;
			}
			Result = FSourceColumn;
			return Result;
		}

		internal void SetSourceColumn(TEDBColumn Value)
		{
			FSourceColumn = Value;
			// Value must be non-null because its ID is read here; copying the ID keeps the
			// persisted link in step with the assigned column.
			if (FSourceColumn.ID != FSourceColumnID)
			{
				FSourceColumnID = FSourceColumn.ID;
			}
		}

		protected internal override void ResetReferences()
		{
			// Only the cache is dropped; the ID stays, so the next SourceColumn read looks the
			// column up again by ID.
			FSourceColumn = null;
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBColumn SourceColumn
		{
			get
			{
				return GetSourceColumn();
			}
			set
			{
				SetSourceColumn(value);
			}
		}

		public override void Assign(TEDBConfigObject FromObject)
		{
			base.Assign(FromObject);
			if (FromObject is TEDBCursorColumn)
			{
				// Only the ID is copied, not the cached reference, so the copy resolves its source
				// column through its own parent.
				FSourceColumnID = (FromObject as TEDBCursorColumn).FSourceColumnID;
			}
		}

		public override bool Compare(TEDBConfigObject ObjectToCompare)
		{
			bool Result;

			Result = base.Compare(ObjectToCompare);
			// Two cursor columns compare equal only if the base fields match and their source IDs
			// match; cached references play no part.
			if (Result && ObjectToCompare is TEDBCursorColumn && FSourceColumnID != ((TEDBCursorColumn)ObjectToCompare).FSourceColumnID)
			{
				Result = false;
			}
			return Result;
		}

		public override void Save(TEDBMemoryStream Stream)
		{
			base.Save(Stream);
			// The ID is written after the base fields, and Load reads it back in the same order.
			Stream.WriteInteger(FSourceColumnID);
		}

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FSourceColumnID = Stream.ReadInteger();
		}

		static TEDBCursorColumn()
		{
			// Forces the type initializer of edbcursor.Units.edbcursor to run before this type is
			// used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcursor.Units.edbcursor).TypeHandle);
		}

		public TEDBCursorColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base((TEDBConfig)(OwnerConfig), (TEDBCatalog)(OwnerCatalog))
		{
		}

		public TEDBCursorColumn(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBCursorColumn() : base()
		{
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaTEDBCursorColumn : TEDBCatalogObject.ep
		{
			public static TEDBCursorColumn.MetaTEDBCursorColumn Instance;

			public MetaTEDBCursorColumn() : base()
			{
				FInstanceTypeHandle = typeof(TEDBCursorColumn).TypeHandle;
				FClassParent = TEDBCatalogObject.ep.xb;
			}

			static MetaTEDBCursorColumn()
			{
				// Instance is assigned before TEDBCursorColumn's own class constructor is forced
				// to run.
				edbcursor.TEDBCursorColumn.MetaTEDBCursorColumn.Instance = new TEDBCursorColumn.MetaTEDBCursorColumn();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorColumn).TypeHandle);
			}

			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Create = new TEDBCursorColumn(OwnerConfig, OwnerCatalog);
				return Create;
			}

			public override object sp(TEDBConfig OwnerConfig)
			{
				object Create = new TEDBCursorColumn(OwnerConfig);
				return Create;
			}

			public virtual object sp()
			{
				object Create = new TEDBCursorColumn();
				return Create;
			}
		}
	}
	[Borland.Delphi.TUnitName("edbcursor")]
	public abstract class TEDBCursor : TEDBSignedObject
	{
		internal string FName;
		internal bool FReadOnly;
		internal bool FExclusive;
		/// <summary>
		/// BOF and EOF are cached copies. BoF and EoF return these fields, so they change only when
		/// ValidatePosition, ValidateFilteredPosition or derived code refreshes them.
		/// </summary>
		internal bool FBOF;
		internal bool FEOF;
		/// <summary>
		/// Set to 1 by the constructor and otherwise only stored and returned here.
		/// </summary>
		internal int FRowsToRead;
		internal string FActiveIndexName;
		internal TEDBColumns FColumns;
		internal TEDBCursorColumns FCursorColumns;
		internal TEDBBookmarkColumns FBookmarkColumns;
		/// <summary>
		/// True when the active index is not the primary index, as set in SetActiveIndex.
		/// </summary>
		internal bool FBookmarkRowID;
		internal TEDBCursorIndexes FIndexes;
		internal TEDBRowLocks FRowLocks;
		/// <summary>
		/// Single handler, not a combined list: adding a handler replaces the previous one.
		/// </summary>
		internal TEDBFilterRowEvent FOnFilterRow;
		/// <summary>
		/// Row buffer filled while the filter event runs; it is assigned from outside through
		/// FilterRow and is not created or freed by this class.
		/// </summary>
		internal TEDBCursorRow FFilterRow;

		protected internal abstract bool GetRangeInEffect();
		protected internal abstract TEDBKeyValues GetRangeStartValues();
		protected internal abstract TEDBKeyValues GetRangeEndValues();
		protected internal abstract bool GetFiltersInEffect();
		protected internal abstract double GetFilterExecutionTime();
		protected internal abstract int GetRowNumber();
		protected internal abstract void SetRowNumber(int Value);
		protected internal abstract int GetRowCount();
		protected internal abstract int GetTotalRowCount();
		/// <summary>
		/// InternalGetCurrentRow, InternalNext and InternalPrior are the step operations that
		/// ValidateFilteredPosition calls while it skips rejected rows.
		/// </summary>
		protected internal abstract void InternalGetCurrentRow(TEDBCursorRow CurrentRow);
		protected internal abstract void InternalNext();
		protected internal abstract void InternalPrior();
		protected internal abstract void ReadBlobStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress);
		protected internal abstract void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize);

		public abstract void First();
		public abstract void Next();
		public abstract void Prior();
		public abstract void Last();
		public abstract bool Refresh();
		public abstract void GetCurrentRow(TEDBCursorRow CurrentRow, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool LockIt);
		public abstract void Insert(TEDBCursorRow NewRow);
		public abstract void Update(TEDBCursorRow ExistingRow);
		public abstract void Delete(TEDBCursorRow ExistingRow);
		public abstract void Cancel(TEDBCursorRow ExistingRow);
		public abstract void Flush();
		public abstract bool SetToBookmark(TEDBKeyValues BookmarkValues);
		public abstract void SetToSequenceNumber(int Value);
		public abstract void SetToRowValues(TEDBRowValues Values);
		public abstract bool Locate(TEDBMappedCursorColumns ColumnsToSearch, TEDBValues ColumnValues, [System.Runtime.InteropServices.DefaultParameterValue(0)] int PartialLength, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool CaseInsensitive);
		public abstract bool Find(TEDBKeyValues Values, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool NearestMatch, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool CaseInsensitive);
		public abstract void SetRange(TEDBKeyValues StartValues, TEDBKeyValues EndValues);
		public abstract void CancelRange();
		public abstract bool CheckWithinRange(TEDBRowValues RowValues);
		public abstract void SetSequenceRange(int StartSeqNumber, int EndSeqNumber);
		public abstract void CancelSequenceRange();
		public abstract TEDBFilter CreateFilter([System.Runtime.InteropServices.In] string FilterExpression, bool CaseInsensitiveMatch, bool NoPartialMatch, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool OptimizationCosts);
		public abstract void DropFilter(TEDBFilter Filter);
		public abstract void ActivateFilter(TEDBFilter Filter);
		public abstract void DeactivateFilter(TEDBFilter Filter);
		public abstract void LoadFromStream(TEDBStream SourceStream, [System.Runtime.InteropServices.DefaultParameterValue(0)] int BytesToLoad);
		public abstract void SaveToStream(TEDBStream DestinationStream, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool WriteSize);
		public abstract void Copy(TEDBCursor DestinationCursor);
		public abstract void Empty();

		internal string GetActiveIndexName()
		{
			string Result;

			// The stored name changes only in SetActiveIndex, where it takes the index's own Name.
			Result = FActiveIndexName;
			return Result;
		}

		internal void SetActiveIndexName([System.Runtime.InteropServices.In] string Value)
		{
			TEDBIndex LocalIndex;

			// Nothing changes when SameString reports the new name equal to the current one.
			if (!edbstring.Units.edbstring.SameString(Value, FActiveIndexName))
			{
				// One branch picks the slot of the sitPrimary index through GetIndexNumberForType;
				// the other looks Value up with FindByName.
				if (Borland.Delphi.Units.System.akv(Value, "") == 0)
				{
					LocalIndex = FIndexes[FIndexes.GetIndexNumberForType((int)(TEDBIndex.eIndexType.sitPrimary))];
				}
				else
				{
					LocalIndex = FIndexes.FindByName(Value, true) as TEDBIndex;
				}
				// The index's Position is used as its slot in FIndexes, so all index changes go
				// through SetActiveIndex. The stored name afterwards is LocalIndex.Name rather
				// than Value as passed.
				SetActiveIndex(LocalIndex.Position);
			}
		}

		internal bool CheckFilterRowEvent()
		{
			// Starts false and the handler sets it through the ref parameter; true means the
			// current row is accepted. FOnFilterRow must be assigned before this is called.
			bool Result = default;

			FOnFilterRow(ref Result);
			return Result;
		}

		protected internal TEDBRowLocks RowLocks
		{
			get
			{
				return FRowLocks;
			}
		}

		protected internal virtual int GetActiveIndex()
		{
			int Result;

			// The base has no index tracking and returns -1, which PopulateKey treats as no active
			// index.
			Result = -1;
			return Result;
		}

		protected internal virtual void SetActiveIndex(int Value)
		{
			TEDBIndex LocalIndex;

			// Compared against the virtual ActiveIndex; with the base GetActiveIndex any slot of 0
			// or more differs from -1, so the body runs on every such call. The base stores only
			// the name, not the number.
			if (Value != ActiveIndex)
			{
				LocalIndex = FIndexes[Value];
				// Bookmark columns are replaced by the new index's columns. For example, switching
				// to a secondary index sets FBookmarkRowID to true, and switching to the primary
				// index sets it to false.
				FBookmarkColumns.Assign(LocalIndex.IndexColumns);
				FBookmarkRowID = (((int)(LocalIndex.IndexType) != (int)(TEDBIndex.eIndexType.sitPrimary)));
				FActiveIndexName = LocalIndex.Name;
			}
		}

		protected internal virtual void UpdateError()
		{
			// Raises error code 1000 with the cursor name; the method is virtual, so a derived
			// cursor can replace the message.
			throw new EEDBException(1000, edbstring.Units.edbstring.FormatString("An error occurred with the cursor %s (%s)", new string[] { FName, "An attempt was made to update a read-only cursor" }));
		}

		protected internal void CheckUpdateable()
		{
			// Only cursors opened with OpenReadOnly raise here; writable cursors pass through
			// silently.
			if (FReadOnly)
			{
				UpdateError();
			}
		}

		protected internal virtual bool GetBOF()
		{
			bool Result;

			// The base returns the cached flag; derived cursors override GetBOF and GetEOF to
			// compute the flags from their position.
			Result = FBOF;
			return Result;
		}

		protected internal virtual bool GetEOF()
		{
			bool Result;

			Result = FEOF;
			return Result;
		}

		protected internal virtual void FilterError([System.Runtime.InteropServices.In] string Msg)
		{
			throw new EEDBException(1001, edbstring.Units.edbstring.FormatString("A filter error occurred (%s)", new string[] { Msg }));
		}

		protected internal void ValidatePosition()
		{
			// Copies the current BOF and EOF state into the cache after a move when no filter
			// event is involved.
			FBOF = GetBOF();
			FEOF = GetEOF();
		}

		/// <summary>
		/// Moves off rows the filter event rejects. A Direction of 0 or 1 searches forward first
		/// and then backward; any other value searches backward first and then forward. Nothing is
		/// skipped when no handler is set or RowCount is 0.
		/// </summary>
		protected internal void ValidateFilteredPosition(int Direction)
		{

			FBOF = GetBOF();
			FEOF = GetEOF();
			if (FOnFilterRow != null && RowCount > 0)
			{
				if (Direction >= 0 && Direction < 2)
				{
					// During the forward walk only FEOF is re-read and FBOF keeps its earlier
					// value, and the backward walk does the reverse.
					while (!FEOF)
					{
						InternalGetCurrentRow(FFilterRow);
						if (!CheckFilterRowEvent())
						{
							InternalNext();
							FEOF = GetEOF();
						}
						else
						{
							return;
						}
					}
					// A forward walk that reaches EOF without a match turns back from there, so a
					// row before the start can be chosen. If no row is accepted, both flags end up
					// true.
					while (!FBOF)
					{
						InternalGetCurrentRow(FFilterRow);
						if (!CheckFilterRowEvent())
						{
							InternalPrior();
							FBOF = GetBOF();
						}
						else
						{
							return;
						}
					}
				}
				else
				{
					// Reverse-first order of the branch above: it walks toward BOF, then forward,
					// and stops at the first accepted row.
					while (!FBOF)
					{
						InternalGetCurrentRow(FFilterRow);
						if (!CheckFilterRowEvent())
						{
							InternalPrior();
							FBOF = GetBOF();
						}
						else
						{
							return;
						}
					}
					while (!FEOF)
					{
						InternalGetCurrentRow(FFilterRow);
						if (!CheckFilterRowEvent())
						{
							InternalNext();
							FEOF = GetEOF();
						}
						else
						{
							break;
						}
					}
				}
			}
		}

		protected internal virtual bool GetRowLocked()
		{
			bool Result;

			int LocalIndex = default;
			// The row counts as locked when RowNumber appears in FRowLocks; the found slot is
			// discarded.
			Result = FRowLocks.Find(RowNumber, ref LocalIndex);
			return Result;
		}

		public TEDBCursor([System.Runtime.InteropServices.In] string CursorName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenReadOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenExclusive)
		{

			FName = CursorName;
			FReadOnly = OpenReadOnly;
			FExclusive = OpenExclusive;
			// The cursor starts by reading one row at a time.
			FRowsToRead = 1;
			// Columns are created without a config or catalog. Bookmark columns share this same
			// list, while cursor columns and indexes get the cursor as their owner.
			FColumns = new TEDBColumns((TEDBConfig)(null), (TEDBCatalog)(null));
			FCursorColumns = new TEDBCursorColumns(this);
			FBookmarkColumns = new TEDBBookmarkColumns(FColumns);
			FIndexes = new TEDBCursorIndexes(this);
			FRowLocks = new TEDBRowLocks();
		}

		public override void Dispose()
		{
			// The Disposed_ guard turns a second Dispose into a no-op.
			if (!Disposed_)
			{
				// Objects are freed in the reverse of their creation order, so the bookmark
				// columns that hold FColumns are freed before FColumns. The object local lets each
				// typed field take back the value that FreeAndNil leaves. FFilterRow is not freed
				// here.
				object LocalObject = FRowLocks;
				edbcommon.Units.edbcommon.FreeAndNil(ref LocalObject);
				FRowLocks = ((TEDBRowLocks)(LocalObject));
				LocalObject = FIndexes;
				edbcommon.Units.edbcommon.FreeAndNil(ref LocalObject);
				FIndexes = ((TEDBCursorIndexes)(LocalObject));
				LocalObject = FBookmarkColumns;
				edbcommon.Units.edbcommon.FreeAndNil(ref LocalObject);
				FBookmarkColumns = ((TEDBBookmarkColumns)(LocalObject));
				LocalObject = FCursorColumns;
				edbcommon.Units.edbcommon.FreeAndNil(ref LocalObject);
				FCursorColumns = ((TEDBCursorColumns)(LocalObject));
				LocalObject = FColumns;
				edbcommon.Units.edbcommon.FreeAndNil(ref LocalObject);
				FColumns = ((TEDBColumns)(LocalObject));
				base.Dispose();
				Disposed_ = true;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string Name
		{
			get
			{
				string Result;

				Result = FName;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ReadOnly
		{
			get
			{
				bool Result;

				Result = FReadOnly;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool Exclusive
		{
			get
			{
				bool Result;

				Result = FExclusive;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBColumns Columns
		{
			get
			{
				TEDBColumns Result;

				Result = FColumns;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBCursorColumns CursorColumns
		{
			get
			{
				TEDBCursorColumns Result;

				Result = FCursorColumns;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBBookmarkColumns BookmarkColumns
		{
			get
			{
				TEDBBookmarkColumns Result;

				Result = FBookmarkColumns;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool BookmarkRowID
		{
			get
			{
				bool Result;

				Result = FBookmarkRowID;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool FiltersInEffect
		{
			get
			{
				bool Result;

				Result = GetFiltersInEffect();
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public double FilterExecutionTime
		{
			get
			{
				double Result;

				Result = GetFilterExecutionTime();
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBCursorIndexes Indexes
		{
			get
			{
				TEDBCursorIndexes Result;

				Result = FIndexes;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int ActiveIndex
		{
			get
			{
				int Result;

				Result = GetActiveIndex();
				return Result;
			}
			set
			{
				SetActiveIndex(value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string ActiveIndexName
		{
			get
			{
				string Result;

				Result = GetActiveIndexName();
				return Result;
			}
			[param: System.Runtime.InteropServices.In]
			set
			{
				SetActiveIndexName(value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool RangeInEffect
		{
			get
			{
				bool Result;

				Result = GetRangeInEffect();
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBKeyValues RangeStartValues
		{
			get
			{
				TEDBKeyValues Result;

				Result = GetRangeStartValues();
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBKeyValues RangeEndValues
		{
			get
			{
				TEDBKeyValues Result;

				Result = GetRangeEndValues();
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int RowNumber
		{
			get
			{
				int Result;

				Result = GetRowNumber();
				return Result;
			}
			set
			{
				SetRowNumber(value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool RowLocked
		{
			get
			{
				bool Result;

				Result = GetRowLocked();
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int RowCount
		{
			get
			{
				int Result;

				Result = GetRowCount();
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int TotalRowCount
		{
			get
			{
				int Result;

				Result = GetTotalRowCount();
				return Result;
			}
		}

		/// <summary>
		/// Stored without any range check.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int RowsToRead
		{
			get
			{
				int Result;

				Result = FRowsToRead;
				return Result;
			}
			set
			{
				FRowsToRead = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool BoF
		{
			get
			{
				bool Result;

				Result = FBOF;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool EoF
		{
			get
			{
				bool Result;

				Result = FEOF;
				return Result;
			}
		}

		/// <summary>
		/// Must be set before a filter handler is active, because ValidateFilteredPosition reads
		/// rows into it.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBCursorRow FilterRow
		{
			get
			{
				TEDBCursorRow Result;

				Result = FFilterRow;
				return Result;
			}
			set
			{
				FFilterRow = value;
			}
		}

		/// <summary>
		/// Synchronized accessors lock on this instance, so getting and setting the handler are
		/// serialized with the event's add and remove.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TEDBFilterRowEvent get_OnFilterRow()
		{
			TEDBFilterRowEvent Result;

			Result = FOnFilterRow;
			return Result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnFilterRow(TEDBFilterRowEvent Value)
		{
			FOnFilterRow = Value;
		}

		[System.ComponentModel.Browsable(false)]
		public event TEDBFilterRowEvent OnFilterRow
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				// Add replaces any existing handler instead of combining with it.
				set_OnFilterRow(value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				// Remove clears the handler only when the given delegate equals the current one;
				// any other value leaves it in place.
				if (FOnFilterRow == value)
				{
					set_OnFilterRow(null);
				}
			}
		}

		public virtual void LockRow(TEDBCursorRow RowToLock)
		{
			// Base locking only records the row's Number in the local list; a derived cursor can
			// override this to lock rows in its store.
			FRowLocks.Add(RowToLock.Number);
		}

		public virtual void UnlockRow(TEDBCursorRow RowToUnlock)
		{
			FRowLocks.Remove(RowToUnlock.Number);
		}

		public virtual void UnlockAllRows()
		{
			int Index;

			// Deleting from the last slot down keeps the slots that have not been visited yet
			// valid.
			for (Index = FRowLocks.Count - 1; Index >= 0; Index--) { FRowLocks.Delete(Index); }
		}

		public virtual TEDBCursorRow CreateRow()
		{
			TEDBCursorRow Result;

			// The new row is bound to this cursor.
			Result = new TEDBCursorRow(this);
			return Result;
		}

		public virtual void InitializeRow(TEDBCursorRow NewRow)
		{
			NewRow.Initialize();
		}

		public virtual void CloneCurrentRow(TEDBCursorRow NewRow)
		{
			// The current row is read without a lock. Then the row number, the update counter and
			// the value in slot 0 are set to 0, so the copy no longer carries the source row's
			// numbering.
			GetCurrentRow(NewRow, false);
			NewRow.FNumber = 0;
			NewRow.FUpdateCounter = 0;
			NewRow.Values.Items[0].AsInteger = 0;
		}

		/// <summary>
		/// Appends one cursor column for each non-hidden table column and does not clear existing
		/// entries. For example, columns A, hidden B and C produce cursor columns A and C, which
		/// point to the source columns of A and C.
		/// </summary>
		public void MapDefaultTableColumns()
		{
			int Index;
			TEDBCursorColumn Column;

			for (Index = 0; Index <= FColumns.Count - 1; Index++) { 
				if (!FColumns[Index].Hidden)
				{
					Column = new TEDBCursorColumn((TEDBConfig)(null), (TEDBCatalog)(null));
					// The source reference is set before Add, so this column never needs the
					// Parent lookup to resolve it.
					Column.SourceColumn = FColumns[Index];
					Column.Name = FColumns[Index].Name;
					Column.Description = FColumns[Index].Description;
					Column.ReadOnly = FColumns[Index].ReadOnly;
					FCursorColumns.Add(Column);
				}
			}
		}

		/// <summary>
		/// Builds a mapped column list from a semicolon-separated name list, in the order given.
		/// The caller owns the result.
		/// </summary>
		public TEDBMappedCursorColumns GetColumnsForNames([System.Runtime.InteropServices.In] string ColumnNames)
		{
			TEDBMappedCursorColumns Result;

			Result = new TEDBMappedCursorColumns(this);
			try
			{
				while (Borland.Delphi.Units.System.akv(ColumnNames, "") != 0)
				{
					// Extract consumes ColumnNames piece by piece, and only leading spaces are
					// trimmed. For example, "Name; City" yields Name and City, while "Name ;City"
					// keeps the trailing space on "Name ".
					Result.Add(FCursorColumns.FindByName(edbstring.Units.edbstring.LTrimString(edbstring.Units.edbstring.Extract(ref ColumnNames, ";"), ' '), true));
				}
			}
			catch (Exception _E1)
			{
				object LocalException = _E1 is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)_E1).WrappedException : _E1;
				Borland.Delphi.Units.System.ahy = LocalException;
				object LocalObject = Result;
				// A lookup failure frees the partly built list before the exception is rethrown,
				// so a failed call returns nothing.
				edbcommon.Units.edbcommon.FreeAndNil(ref LocalObject);
				Result = ((TEDBMappedCursorColumns)(LocalObject));
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Returns the first non-local index, in list order, whose leading columns match the
		/// requested columns by source ID and in the same order, or null if none does. For example,
		/// a request for (LastName, FirstName) matches an index on (LastName, FirstName, City) but
		/// not one on (FirstName, LastName).
		/// </summary>
		public TEDBIndex GetIndexForColumns(TEDBMappedCursorColumns Columns, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool CaseInsensitive)
		{
			TEDBIndex Result = default;
			TEDBIndex LocalIndex;

			int IndexColumnNumber;
			int Index;
			bool Matched;

			Result = null;
			for (Index = 0; Index <= FIndexes.Count - 1; Index++)
			{
				LocalIndex = FIndexes[Index];
				// An index with fewer columns than the request cannot match. With an empty
				// request, the first non-local index is returned.
				if ((int)(LocalIndex.IndexType) != (int)(TEDBIndex.eIndexType.sitLocal) && LocalIndex.IndexColumns.Count >= Columns.Count)
				{
					Matched = true;
					for (IndexColumnNumber = 0; IndexColumnNumber <= Columns.Count - 1; IndexColumnNumber++)
					{
						// Because && binds tighter than ||, a column fails when its ID differs, or
						// when it is etAlpha and its collation's ignore-case flag differs from
						// CaseInsensitive.
						if (LocalIndex.IndexColumns[IndexColumnNumber].SourceColumn.ID != Columns[IndexColumnNumber].SourceColumn.ID || LocalIndex.IndexColumns[IndexColumnNumber].SourceColumn.DataType == (int)(TEDBColumn.eDataType.etAlpha) && edbenv.Units.edbenv.GetLocaleFlag(LocalIndex.IndexColumns[IndexColumnNumber].Collation, (int)(TEDBCollation.eOptionFlags.cfIgnoreCase)) != CaseInsensitive)
						{
							Matched = false;
							break;
						}
					}
					if (Matched)
					{
						Result = FIndexes[Index];
						break;
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// Rebuilds Row.KeyValues from the row's own values for the active index columns, in index
		/// order. With no active index (-1) the key stays empty.
		/// </summary>
		public virtual void PopulateKey(TEDBCursorRow Row, [System.Runtime.InteropServices.DefaultParameterValue(-1)] int ColumnCount)
		{
			TEDBIndex LocalIndex;

			int Index;
			int MaxIndex;

			Row.KeyValues.DeleteAll();
			if (ActiveIndex != -1)
			{
				LocalIndex = FIndexes[ActiveIndex];
				// -1 takes every index column; otherwise the count is capped at the index width.
				// For example, with a three-column index, 2 gives two key values and 5 gives
				// three; 0 or other negative values give none.
				if (ColumnCount == -1)
				{
					MaxIndex = LocalIndex.IndexColumns.Count;
				}
				else
				{
					MaxIndex = edbmath.Units.edbmath.Min(ColumnCount, LocalIndex.IndexColumns.Count);
				}
				// Each key value is taken from the row value at the index column's source
				// Position.
				for (Index = 0; Index <= MaxIndex - 1; Index++) { Row.KeyValues.Add(Row.Values.Items[LocalIndex.IndexColumns[Index].SourceColumn.Position]); }
			}
		}

		static TEDBCursor()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcursor.Units.edbcursor).TypeHandle);
		}

		public TEDBCursor() : base()
		{
		}

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class MetaTEDBCursor : TEDBSignedObject.cq
		{
			public static TEDBCursor.MetaTEDBCursor Instance;

			public MetaTEDBCursor() : base()
			{
				FInstanceTypeHandle = typeof(TEDBCursor).TypeHandle;
				FClassParent = TEDBSignedObject.cq.vd;
			}

			static MetaTEDBCursor()
			{
				edbcursor.TEDBCursor.MetaTEDBCursor.Instance = new TEDBCursor.MetaTEDBCursor();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCursor).TypeHandle);
			}

			public override object sp([System.Runtime.InteropServices.In] string CursorName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenReadOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenExclusive)
			{
				object Create = null;
				return Create;
			}

			public override object sp()
			{
				object Create = null;
				return Create;
			}
		}
	}

	[Borland.Delphi.TUnitName("edbcursor")]
	public class TEDBBookmarkColumns : TEDBIndexColumns
	{
		internal TEDBColumns FColumns;

		protected internal override string GetTypeName()
		{
			string Result;

			Result = "bookmark column";
			return Result;
		}

		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject Result;

			// New entries are created without a config or catalog, matching the list itself.
			Result = new TEDBBookmarkColumn((TEDBConfig)(null), (TEDBCatalog)(null));
			return Result;
		}

		public TEDBBookmarkColumns(TEDBColumns ColumnsToUse) : base((TEDBConfig)(null), (TEDBCatalog)(null))
		{

			// Only this constructor sets FColumns; with the other constructors Columns returns
			// null.
			FColumns = ColumnsToUse;
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBColumns Columns
		{
			get
			{
				TEDBColumns Result;

				Result = FColumns;
				return Result;
			}
		}

		static TEDBBookmarkColumns()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcursor.Units.edbcursor).TypeHandle);
		}

		public TEDBBookmarkColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base((TEDBConfig)(OwnerConfig), (TEDBCatalog)(OwnerCatalog))
		{
		}

		public TEDBBookmarkColumns(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBBookmarkColumns() : base()
		{
		}

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class MetaTEDBBookmarkColumns : TEDBIndexColumns.fa
		{
			public static TEDBBookmarkColumns.MetaTEDBBookmarkColumns Instance;

			public MetaTEDBBookmarkColumns() : base()
			{
				FInstanceTypeHandle = typeof(TEDBBookmarkColumns).TypeHandle;
				FClassParent = TEDBIndexColumns.fa.xm;
			}

			static MetaTEDBBookmarkColumns()
			{
				edbcursor.TEDBBookmarkColumns.MetaTEDBBookmarkColumns.Instance = new TEDBBookmarkColumns.MetaTEDBBookmarkColumns();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBBookmarkColumns).TypeHandle);
			}

			public virtual object sp(TEDBColumns ColumnsToUse)
			{
				object Create = new TEDBBookmarkColumns(ColumnsToUse);
				return Create;
			}

			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Create = new TEDBBookmarkColumns(OwnerConfig, OwnerCatalog);
				return Create;
			}

			public override object sp(TEDBConfig OwnerConfig)
			{
				object Create = new TEDBBookmarkColumns(OwnerConfig);
				return Create;
			}

			public virtual object sp()
			{
				object Create = new TEDBBookmarkColumns();
				return Create;
			}
		}
	}
}
