/*
 * Defines an abstract row cursor and a collection of bookmark columns. The constructor stores the
 * name, character set, read-only and exclusive flags, and builds the column, index, bookmark,
 * row-lock and validation collections that the rest of the class reads. Subclasses supply
 * navigation, ranges, filters and row access through the abstract members. The shared code builds
 * on those members: it chooses the active index, re-checks the cached BOF/EOF flags, steps past
 * rows that a filter handler rejects, compares the current row with search values, and maps column
 * names and index definitions to cursor columns. Dispose frees the collections once, guarded by
 * Disposed_.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System;
using System.ComponentModel;
namespace Evberel.TelriTia.Data.Engine
{
	using edbconfig = Evberel.TelriTia.Data.Engine.Units.edbconfig;
	using edbenv = Evberel.TelriTia.Data.Engine.Units.edbenv;
	using edbexpr = Evberel.TelriTia.Data.Engine.Units.edbexpr;
	using edbmath = Evberel.TelriTia.Data.Engine.Units.edbmath;
	using edbcommon = Evberel.TelriTia.Data.Engine.Units.edbcommon;
	using edbcursor = Evberel.TelriTia.Data.Engine.Units.edbcursor;
	using edbstring = Evberel.TelriTia.Data.Engine.Units.edbstring;

	using Evberel.TelriTia.Data.Engine.Units;

	//  TEDBCursor
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
	#region TEDBCursor

	public abstract class TEDBCursor : TEDBHandleObject, IDisposable
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public new class Meta : TEDBHandleObject.jd
		{
			/// <summary>
			/// Single shared metadata object, created by the static constructor the first time Meta
			/// is used.
			/// </summary>
			public static TEDBCursor.Meta Instance;
			public Meta()
				: base()
			{
				// Records the described type and links to the parent class's metadata instance.
				FInstanceTypeHandle = typeof(TEDBCursor).TypeHandle;
				FClassParent = TEDBHandleObject.jd.afr;
			}
			static Meta()
			{
				TEDBCursor.Meta.Instance = new TEDBCursor.Meta();
			}
			public virtual object CreateInstance(
				[System.Runtime.InteropServices.In] string CursorName,
				int CharacterSetToUse,
				[System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool OpenReadOnly,
				[System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool OpenExclusive)
			{
				object TEDBCursorResult = default;
				return TEDBCursorResult;
			}
		}

		/// <summary>
		/// Cursor columns and indexes get a reference to this cursor, and bookmark columns get a
		/// reference to the same FColumns collection. Each collection must exist before any other
		/// member runs.
		/// </summary>
		public TEDBCursor(
			[System.Runtime.InteropServices.In] string CursorName,
			int CharacterSetToUse,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool OpenReadOnly,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool OpenExclusive) : base()
		{
			//
			//  Set the cursor's configuration
			//
			FName = CursorName;
			// The character set given here is also copied onto the column and index collections
			// below, so all three agree.
			FCharacterSet = CharacterSetToUse;
			FReadOnly = OpenReadOnly;
			FExclusive = OpenExclusive;
			//
			//  Create the default reading mode
			//
			FRowsToRead = 1;
			//
			//  Create the central object collections and pass a reference to all
			//  other child objects as necessary
			//
			FColumns = new TEDBColumns((TEDBConfig)null, (TEDBCatalog)null);
			// FColumns is built with null config and catalog, so the cursor's character set is set
			// on it directly.
			FColumns.CatalogCharacterSet = FCharacterSet;
			FCursorColumns = new TEDBCursorColumns(this);
			// Bookmark columns share FColumns rather than a copy. SetActiveIndex later fills them
			// from the chosen index's columns.
			FBookmarkColumns = new TEDBBookmarkColumns(FColumns);
			FIndexes = new TEDBCursorIndexes(this);
			FIndexes.CatalogCharacterSet = FCharacterSet;
			FRowLocks = new TEDBRowLocks();
			// FValidateRow is not built here. ValidateRowValues creates it on first use.
			FValidateColumns = new TEDBMappedColumns();
		}

		/// <summary>
		/// Frees every collection the constructor created, plus the validation row if it was
		/// created. Each object goes through a temporary because FreeAndNil takes an object by
		/// reference and clears it. The field is then reassigned from the cleared temporary.
		/// </summary>
		public virtual void Dispose()
		{
			// Disposed_ makes any later call do nothing, so the objects are freed once only.
			if(!Disposed_)
			{
				object tempref_FValidateRow = FValidateRow;
				edbcommon.FreeAndNil(ref tempref_FValidateRow);
				FValidateRow = tempref_FValidateRow as TEDBCursorRow;
				object tempref_FValidateColumns = FValidateColumns;
				edbcommon.FreeAndNil(ref tempref_FValidateColumns);
				FValidateColumns = tempref_FValidateColumns as TEDBMappedColumns;
				object tempref_FRowLocks = FRowLocks;
				edbcommon.FreeAndNil(ref tempref_FRowLocks);
				FRowLocks = tempref_FRowLocks as TEDBRowLocks;
				object tempref_FIndexes = FIndexes;
				edbcommon.FreeAndNil(ref tempref_FIndexes);
				FIndexes = tempref_FIndexes as TEDBCursorIndexes;
				object tempref_FBookmarkColumns = FBookmarkColumns;
				edbcommon.FreeAndNil(ref tempref_FBookmarkColumns);
				FBookmarkColumns = tempref_FBookmarkColumns as TEDBBookmarkColumns;
				object tempref_FCursorColumns = FCursorColumns;
				edbcommon.FreeAndNil(ref tempref_FCursorColumns);
				FCursorColumns = tempref_FCursorColumns as TEDBCursorColumns;
				object tempref_FColumns = FColumns;
				edbcommon.FreeAndNil(ref tempref_FColumns);
				FColumns = tempref_FColumns as TEDBColumns;
				// The flag is set only after every FreeAndNil call has returned.
				Disposed_ = true;
			}
		}
		/// <summary>
		/// The range getters back RangeInEffect, RangeStartValues and RangeEndValues.
		/// </summary>
		protected internal abstract bool GetRangeInEffect();

		protected internal abstract TEDBKeyValues GetRangeStartValues();

		protected internal abstract TEDBKeyValues GetRangeEndValues();


		/// <summary>
		/// The filter getters back FiltersInEffect and FilterExecutionTime.
		/// </summary>
		protected internal abstract bool GetFiltersInEffect();

		protected internal abstract double GetFilterExecutionTime();


		/// <summary>
		/// The row number getter and setter back RowNumber. GetRowLocked uses that value as its
		/// lock key.
		/// </summary>
		protected internal abstract int GetRowNumber();

		protected internal abstract void SetRowNumber(int Value);


		protected internal abstract int GetRowCount();

		protected internal abstract int GetTotalRowCount();


		/// <summary>
		/// These three members let the shared code move without filtering: ValidateFilteredPosition
		/// reads into FFilterRow and steps with them, and ValidateRowValues reads into
		/// FValidateRow.
		/// </summary>
		protected internal abstract void InternalGetCurrentRow(TEDBCursorRow CurrentRow);

		protected internal abstract void InternalNext();

		protected internal abstract void InternalPrior();


		/// <summary>
		/// BlockNumber and CompressedSize are passed by reference on write so the implementation
		/// can report the block it used and the size after compression.
		/// </summary>
		protected internal abstract void ReadBlobStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress);

		protected internal abstract void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize);

		protected internal abstract void Evaluate(TEDBExprToken Token, TEDBRowValues RowValues, TEDBValue ResultValue);

		#region GetActiveIndexName

		/// <summary>
		/// Returns only the cached name. SetActiveIndex keeps it in step when an index is chosen.
		/// </summary>
		internal string GetActiveIndexName()
		{
			string GetActiveIndexNameResult = default;
			GetActiveIndexNameResult = FActiveIndexName;
			return GetActiveIndexNameResult;
		}

		#endregion


		#region SetActiveIndexName

		/// <summary>
		/// A name that SameString judges equal to the current name changes nothing. A name that
		/// matches no index leaves the active index as it was.
		/// </summary>
		internal void SetActiveIndexName([System.Runtime.InteropServices.In] string Value)
		{
			if(!edbstring.SameString(Value, FActiveIndexName))
			{
				TEDBIndex IndexToUse;
				// When asp(Value, "") yields 0, a default index is chosen: the primary key if one
				// exists, otherwise an index of normal type, otherwise none.
				if(System.Convert.ToInt32(Borland.Delphi.Units.System.asp(Value, "")) == 0)
				{
					int TempIndex;
					// GetIndexNumberForType returns -1 when no index of that type exists, which is
					// why the fallback and the final check test for -1.
					TempIndex = FIndexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
					if(TempIndex == -1)
						TempIndex = FIndexes.GetIndexNumberForType(TEDBIndexType.itNormal);
					if(TempIndex != -1)
						IndexToUse = FIndexes[TempIndex];
					else
						IndexToUse = null;
				}
				else
					IndexToUse = FIndexes.FindByName(Value, true) as TEDBIndex;
				// The name is not stored here. SetActiveIndex sets FActiveIndexName from the index
				// it selects.
				if(IndexToUse != null)
					SetActiveIndex(IndexToUse.Position);
			}
		}

		#endregion

		protected internal TEDBRowLocks RowLocks
		{
			get { return FRowLocks; }
		}

		/// <summary>
		/// The base cursor reports no active index (-1). Subclasses override this, and
		/// SetActiveIndex, GetPartialLength, GetColumnsForIndex and PopulateKey all read it through
		/// ActiveIndex.
		/// </summary>
		protected internal virtual int GetActiveIndex()
		{
			int GetActiveIndexResult = default;
			GetActiveIndexResult = -1;
			return GetActiveIndexResult;
		}

		/// <summary>
		/// Acts only when Value differs from the current index and lies in 0..Indexes.Count-1. Any
		/// other value is ignored without an error, so the bookmark columns stay unchanged.
		/// </summary>
		protected internal virtual void SetActiveIndex(int Value)
		{
			if(Value != ActiveIndex)
				if(Value >= 0)
					if(Value < FIndexes.Count)
					{
						//
						//  Select a new index
						//
						TEDBIndex IndexToUse;
						IndexToUse = FIndexes[Value];
						// Bookmarks take the key columns of the chosen index.
						FBookmarkColumns.Assign(IndexToUse.IndexColumns, true);
						// FBookmarkRowID is true for every index that is not the primary key.
						FBookmarkRowID = IndexToUse.IndexType != TEDBIndexType.itPrimaryKey;
						// The filter row's bookmark values refer to the old index, so they are
						// reset after the switch.
						FActiveIndexName = IndexToUse.Name;
						//
						//  Reset the filter row
						//
						if(FFilterRow != null)
							FFilterRow.ResetBookmarkValues();
					}
		}

		/// <summary>
		/// Throws error code 1000, with the cursor name in the message. CheckUpdateable calls it
		/// for read-only cursors.
		/// </summary>
		protected internal virtual void UpdateError()
		{
			throw new EEDBException(1000, edbstring.FormatString("An error occurred with the cursor %s (%s)", new string[] { FName, "An attempt was made to update a read-only cursor" }));
		}

		/// <summary>
		/// Callers that modify data call this first. For a read-only cursor it throws rather than
		/// returning.
		/// </summary>
		protected internal void CheckUpdateable()
		{
			if(FReadOnly)
				UpdateError();
		}

		/// <summary>
		/// The base getters return the cached flags. Until a subclass overrides them,
		/// ValidatePosition just copies the fields onto themselves.
		/// </summary>
		protected internal virtual bool GetBOF()
		{
			bool GetBOFResult = default;
			GetBOFResult = FBOF;
			return GetBOFResult;
		}

		protected internal virtual bool GetEOF()
		{
			bool GetEOFResult = default;
			GetEOFResult = FEOF;
			return GetEOFResult;
		}

		/// <summary>
		/// Throws error code 1001, with Msg placed in the formatted text.
		/// </summary>
		protected internal virtual void FilterError([System.Runtime.InteropServices.In] string Msg)
		{
			throw new EEDBException(1001, edbstring.FormatString("A filter error occurred (%s)", new string[] { Msg }));
		}

		/// <summary>
		/// Refreshes the cached FBOF/FEOF, which the BoF/EoF properties and ValidateRowValues read.
		/// </summary>
		protected internal void ValidatePosition()
		{
			FBOF = GetBOF();
			FEOF = GetEOF();
		}

		/// <summary>
		/// Returns true when the current row's values in ColumnsToSearch equal ColumnValues.
		/// Equality means Compare returns 0, using PartialLength and case sensitivity.
		/// </summary>
		protected internal bool ValidateRowValues(
			TEDBMappedCursorColumns ColumnsToSearch, 
			TEDBValues ColumnValues,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(0)] int PartialLength,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool CaseInsensitive)
		{
			bool ValidateRowValuesResult = default;
			ValidateRowValuesResult = false;
			// Uses the cached flags, so callers should refresh them first with ValidatePosition or
			// ValidateFilteredPosition. The check is skipped only when BOF and EOF are both set,
			// as on an empty cursor.
			if(!FBOF || !FEOF)
			{
				//
				//  We have to do key validation against column's value to make sure
				//  the user hasn't opened a dataset without ordering on the key values,
				//  then tried to locate the set position based on those key values.  We
				//  check against _all_ columns selected in ColumnsToSearch!!
				//
				FValidateColumns.Assign(ColumnsToSearch, true);
				// The validation row is created once and reused on later calls. Dispose frees it.
				if(FValidateRow == null)
					FValidateRow = CreateRow(true);
				InternalGetCurrentRow(FValidateRow);
				ValidateRowValuesResult = FValidateRow.Values.Compare(ColumnValues, PartialLength, CaseInsensitive, FValidateColumns) == 0;
			}
			else
				ValidateRowValuesResult = false;
			return ValidateRowValuesResult;
		}

		/// <summary>
		/// Returns the string length of the last search value when that value falls on a string
		/// column of the active index, otherwise 0. With an active index on (LastName, FirstName)
		/// and one search value "Smi", it checks index column 0 and returns 3. With no search
		/// values or no active index it returns 0.
		/// </summary>
		protected internal int GetPartialLength(TEDBValues SearchValues)
		{
			int GetPartialLengthResult = default;
			TEDBIndex Index;
			TEDBColumn Column;
			GetPartialLengthResult = 0;
			if(SearchValues.Count > 0 && ActiveIndex != -1)
			{
				Index = FIndexes[ActiveIndex];
				Column = Index.IndexColumns[SearchValues.Count - 1].SourceColumn;
				if(Column.DataType == EDBDataType.dtString)
					GetPartialLengthResult = edbstring.StringLength(SearchValues.Items[SearchValues.Count - 1].AsString);
			}
			return GetPartialLengthResult;
		}

		/// <summary>
		/// Moves off rows that the filter handler rejects and returns false if it had to move.
		/// Direction 0 or 1 searches forward first and then backward once EOF is reached. Any other
		/// value searches backward first. For example, with Direction 1, a rejected current row and
		/// an accepted next row, it moves one row forward and returns false.
		/// </summary>
		protected internal bool ValidateFilteredPosition(int Direction)
		{
			bool ValidateFilteredPositionResult = default;
			ValidateFilteredPositionResult = true;
			FBOF = GetBOF();
			FEOF = GetEOF();
			// With no filter handler, or no rows, only the BOF/EOF flags are refreshed and the
			// result stays true.
			if(FOnFilterRow != null && RowCount > 0)
			{
				bool Found = false;
				if(Direction >= 0 && Direction < 2)
				{
					while(!Found && !FEOF)
					{
						// Each candidate is read into FFilterRow, so FilterRow must hold a row
						// before this runs with a handler set.
						InternalGetCurrentRow(FFilterRow);
						if(!CheckFilterRowEvent())
						{
							// Only this path uses the unfiltered InternalNext/InternalPrior, and
							// EOF/BOF are re-read after each step to end the loop.
							InternalNext();
							FEOF = GetEOF();
							ValidateFilteredPositionResult = false;
						}
						else
							Found = true;
					}
					// This loop runs only if the forward scan reached EOF without finding a row.
					while(!Found && !FBOF)
					{
						InternalGetCurrentRow(FFilterRow);
						if(!CheckFilterRowEvent())
						{
							InternalPrior();
							FBOF = GetBOF();
							ValidateFilteredPositionResult = false;
						}
						else
							Found = true;
					}
				}
				else
				{
					while(!Found && !FBOF)
					{
						InternalGetCurrentRow(FFilterRow);
						if(!CheckFilterRowEvent())
						{
							InternalPrior();
							FBOF = GetBOF();
							ValidateFilteredPositionResult = false;
						}
						else
							Found = true;
					}
					// This loop runs only if the backward scan reached BOF without finding a row.
					while(!Found && !FEOF)
					{
						InternalGetCurrentRow(FFilterRow);
						if(!CheckFilterRowEvent())
						{
							InternalNext();
							FEOF = GetEOF();
							ValidateFilteredPositionResult = false;
						}
						else
							Found = true;
					}
				}
			}
			return ValidateFilteredPositionResult;
		}


		/// <summary>
		/// A row counts as locked when FRowLocks holds the current RowNumber. LockRow adds that key
		/// and UnlockRow removes it.
		/// </summary>
		protected internal virtual bool GetRowLocked()
		{
			bool GetRowLockedResult = default;
			GetRowLockedResult = FRowLocks.Find(RowNumber);
			return GetRowLockedResult;
		}

		/// <summary>
		/// FName, FCharacterSet, FReadOnly and FExclusive are set only in the constructor and
		/// exposed read-only.
		/// </summary>
		internal string FName;
		internal int FCharacterSet;
		internal bool FReadOnly;
		internal bool FExclusive;
		/// <summary>
		/// FBOF and FEOF are the cached flags behind BoF/EoF. ValidatePosition and
		/// ValidateFilteredPosition update them.
		/// </summary>
		internal bool FBOF;
		internal bool FEOF;
		/// <summary>
		/// Defaults to 1 in the constructor. It can be changed through RowsToRead.
		/// </summary>
		internal int FRowsToRead;
		internal string FActiveIndexName;
		internal TEDBColumns FColumns;
		internal TEDBCursorColumns FCursorColumns;
		internal TEDBBookmarkColumns FBookmarkColumns;
		/// <summary>
		/// True when the active index is not the primary key. Set by SetActiveIndex.
		/// </summary>
		internal bool FBookmarkRowID;
		internal TEDBCursorIndexes FIndexes;
		internal TEDBRowLocks FRowLocks;
		/// <summary>
		/// Holds a single handler, not a list. The OnFilterRow add accessor replaces it.
		/// </summary>
		internal TEDBFilterRowEvent FOnFilterRow;
		/// <summary>
		/// Receives each row that ValidateFilteredPosition tests. It is assigned from outside
		/// through FilterRow.
		/// </summary>
		internal TEDBCursorRow FFilterRow;
		/// <summary>
		/// Scratch objects reused by every ValidateRowValues call.
		/// </summary>
		internal TEDBMappedColumns FValidateColumns;
		internal TEDBCursorRow FValidateRow;
		protected internal bool Disposed_;

		#region CheckFilterRowEvent

		/// <summary>
		/// The result starts as false and the handler sets it through the ref argument. Callers
		/// must make sure FOnFilterRow is not null, as ValidateFilteredPosition does.
		/// </summary>
		internal bool CheckFilterRowEvent()
		{
			bool CheckFilterRowEventResult = default;
			FOnFilterRow(ref CheckFilterRowEventResult);
			return CheckFilterRowEventResult;
		}

		#endregion


		/// <summary>
		/// Public navigation and editing that each subclass implements.
		/// </summary>
		public abstract void First();

		public abstract void Next();

		public abstract void Prior();

		public abstract void Last();

		public abstract bool Refresh();

		public abstract void GetCurrentRow(TEDBCursorRow CurrentRow, [System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool LockIt);

		public abstract bool Insert(TEDBCursorRow NewRow);

		public abstract bool Update(TEDBCursorRow ExistingRow);

		public abstract bool Delete(TEDBCursorRow ExistingRow);

		public abstract void Cancel(TEDBCursorRow ExistingRow);

		public abstract void Flush();

		public abstract string GetCollationName(int ID);


		/// <summary>
		/// Positioning and search: moving by bookmark, sequence number or row values, Locate, Find
		/// and key ranges.
		/// </summary>
		public abstract bool SetToBookmark(TEDBKeyValues BookmarkValues);

		public abstract void SetToSequenceNumber(int Value);

		public abstract void SetToRowValues(TEDBRowValues Values);

		public abstract bool Locate(
			TEDBMappedCursorColumns ColumnsToSearch,
			TEDBValues ColumnValues,
			[DefaultParameterValue(0)] int PartialLength,
			[DefaultParameterValue(false)] bool CaseInsensitive);

		public abstract bool Find(
			TEDBKeyValues Values,
			[DefaultParameterValue(false)] bool NearestMatch,
			[DefaultParameterValue(false)] bool CaseInsensitive);

		public abstract void SetRange(TEDBKeyValues StartValues, TEDBKeyValues EndValues);

		public abstract void CancelRange();

		public abstract void SetSequenceRange(int StartSeqNumber, int EndSeqNumber);

		public abstract void CancelSequenceRange();

		/// <summary>
		/// Filters are created from an expression and then handled through the integer handle
		/// CreateFilter returns.
		/// </summary>
		public abstract int CreateFilter(
			[System.Runtime.InteropServices.In] string FilterExpression,
			bool CaseInsensitiveMatch,
			bool NoPartialMatch,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(true)] bool OptimizationCosts);

		public abstract void DropFilter(int FilterHandle);

		public abstract void ActivateFilter(int FilterHandle);

		public abstract void DeactivateFilter(int FilterHandle);

		public abstract void LoadFromStream(
			TEDBStream SourceStream,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(0)] int BytesToLoad);

		public abstract void SaveToStream(
			TEDBStream DestinationStream,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool WriteSize);

		/// <summary>
		/// Import and Export take the same formatting options with the same defaults.
		/// </summary>
		public abstract void Import(
			[System.Runtime.InteropServices.In] string ImportFile,
			[System.Runtime.InteropServices.In] string StoreName,
			[System.Runtime.InteropServices.In] string[] ColumnsToImport,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(0)] int Format,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(-1)] int Encoding,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(',')] char DelimiterChar,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue('"')] char QuoteChar,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("yyyy-mm-dd")] [System.Runtime.InteropServices.In] string DateFormatStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("hh:mm:ss.zzz")] [System.Runtime.InteropServices.In] string TimeFormatStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("AM")] [System.Runtime.InteropServices.In] string AMStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("PM")] [System.Runtime.InteropServices.In] string PMStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue('.')] char DecimalChar,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("TRUE")] [System.Runtime.InteropServices.In] string TrueStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("FALSE")] [System.Runtime.InteropServices.In] string FalseStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool UseHeaders,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(-1)] int MaxRows);

		public abstract void Export(
			[System.Runtime.InteropServices.In] string ExportFile,
			[System.Runtime.InteropServices.In] string StoreName,
			[System.Runtime.InteropServices.In] string[] ColumnsToExport,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(0)] int Format,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(-1)] int Encoding,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(',')] char DelimiterChar,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue('"')] char QuoteChar,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("yyyy-mm-dd")] [System.Runtime.InteropServices.In] string DateFormatStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("hh:mm:ss.zzz")] [System.Runtime.InteropServices.In] string TimeFormatStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("AM")] [System.Runtime.InteropServices.In] string AMStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("PM")] [System.Runtime.InteropServices.In] string PMStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue('.')] char DecimalChar,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("TRUE")] [System.Runtime.InteropServices.In] string TrueStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue("FALSE")] [System.Runtime.InteropServices.In] string FalseStr,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool IncludeHeaders,
			[System.Runtime.InteropServices.Optional] [DefaultParameterValue(-1)] int MaxRows);

		public abstract void Copy(TEDBCursor DestinationCursor);

		public abstract void Empty([System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool IgnoreConstraints);

		public abstract TEDBCursor StartCachedUpdates();

		public abstract void ApplyCachedUpdates([System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool IgnoreMissingUpdates);

		public abstract void CancelCachedUpdates();

		/// <summary>
		/// The accessors are synchronized, so they lock on this cursor instance while reading or
		/// writing the handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBFilterRowEvent get_OnFilterRow()
		{
			return FOnFilterRow;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnFilterRow(TEDBFilterRowEvent Value)
		{
			FOnFilterRow = Value;
		}

		/// <summary>
		/// Adding a handler replaces any handler already set. Removing clears the field only when
		/// the given delegate is the one stored.
		/// </summary>
		[Browsable(false)]
		public event TEDBFilterRowEvent OnFilterRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { set_OnFilterRow(value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if(FOnFilterRow == value)
					set_OnFilterRow(null);
			}
		}

		[Browsable(false)]
		public string Name
		{
			get { return FName; }
		}

		[Browsable(false)]
		public int CharacterSet
		{
			get { return FCharacterSet; }
		}

		[Browsable(false)]
		public bool ReadOnly
		{
			get { return FReadOnly; }
		}

		[Browsable(false)]
		public bool Exclusive
		{
			get { return FExclusive; }
		}

		[Browsable(false)]
		public TEDBColumns Columns
		{
			get { return FColumns; }
		}

		[Browsable(false)]
		public TEDBCursorColumns CursorColumns
		{
			get { return FCursorColumns; }
		}

		[Browsable(false)]
		public TEDBBookmarkColumns BookmarkColumns
		{
			get { return FBookmarkColumns; }
		}

		[Browsable(false)]
		public bool BookmarkRowID
		{
			get { return FBookmarkRowID; }
		}

		[Browsable(false)]
		public bool FiltersInEffect
		{
			get { return GetFiltersInEffect(); }
		}

		[Browsable(false)]
		public double FilterExecutionTime
		{
			get { return GetFilterExecutionTime(); }
		}

		[Browsable(false)]
		public TEDBCursorIndexes Indexes
		{
			get { return FIndexes; }
		}

		[Browsable(false)]
		public int ActiveIndex
		{
			// Routed through the virtual getter and setter, so subclass overrides apply to the
			// property too.
			get { return GetActiveIndex(); }
			set { SetActiveIndex(value); }
		}

		[Browsable(false)]
		public string ActiveIndexName
		{
			get { return GetActiveIndexName(); }
			[param: System.Runtime.InteropServices.In]
			set { SetActiveIndexName(value); }
		}

		[Browsable(false)]
		public bool RangeInEffect
		{
			get { return GetRangeInEffect(); }
		}

		[Browsable(false)]
		public TEDBKeyValues RangeStartValues
		{
			get { return GetRangeStartValues(); }
		}

		[Browsable(false)]
		public TEDBKeyValues RangeEndValues
		{
			get { return GetRangeEndValues(); }
		}

		[Browsable(false)]
		public int RowNumber
		{
			get { return GetRowNumber(); }
			set { SetRowNumber(value); }
		}

		[Browsable(false)]
		public bool RowLocked
		{
			get { return GetRowLocked(); }
		}

		[Browsable(false)]
		public int RowCount
		{
			get { return GetRowCount(); }
		}

		[Browsable(false)]
		public int TotalRowCount
		{
			get { return GetTotalRowCount(); }
		}

		[Browsable(false)]
		public int RowsToRead
		{
			get { return FRowsToRead; }
			set { FRowsToRead = value; }
		}

		/// <summary>
		/// Returns the cached field, not GetBOF. It reflects the last refresh or a subclass's own
		/// assignment.
		/// </summary>
		[Browsable(false)]
		public bool BoF
		{
			get { return FBOF; }
		}

		[Browsable(false)]
		public bool EoF
		{
			get { return FEOF; }
		}

		[Browsable(false)]
		public TEDBCursorRow FilterRow
		{
			get { return FFilterRow; }
			set { FFilterRow = value; }
		}

		/// <summary>
		/// The base version records the row number in FRowLocks under this cursor. RetryCount and
		/// WaitTime are taken for overriding versions.
		/// </summary>
		public virtual void LockRow(
			TEDBCursorRow RowToLock,
			[DefaultParameterValue(-1)] int RetryCount,
			[DefaultParameterValue(-1)] int WaitTime)
		{
			FRowLocks.Add(this, RowToLock.Number, true);
		}

		public virtual void UnlockRow(TEDBCursorRow RowToUnlock)
		{
			FRowLocks.Remove(RowToUnlock.Number);
		}

		public virtual void UnlockAllRows()
		{
			FRowLocks.RemoveAll();
		}

		/// <summary>
		/// The new row is bound to this cursor. ValidateRowValues passes true.
		/// </summary>
		public virtual TEDBCursorRow CreateRow([DefaultParameterValue(true)] bool CreateComputedColumns)
		{
			TEDBCursorRow CreateRowResult = default;
			CreateRowResult = new TEDBCursorRow(this, CreateComputedColumns);
			return CreateRowResult;
		}

		public virtual void InitializeRow(TEDBCursorRow NewRow)
		{
			NewRow.Initialize();
		}

		/// <summary>
		/// Copies the current row without locking it. It then clears the row number, the update
		/// counter and the first value, and marks the values modified. LoadBlobStreams runs before
		/// that mark.
		/// </summary>
		public virtual void CloneCurrentRow(TEDBCursorRow NewRow)
		{
			GetCurrentRow(NewRow, false);
			NewRow.FNumber = 0;
			NewRow.FUpdateCounter = 0;
			NewRow.Values.Items[0].AsInteger = 0;
			NewRow.Values.LoadBlobStreams();
			NewRow.Values.Modified = true;
		}

		/// <summary>
		/// Adds one cursor column for each table column that is not hidden. Name, description,
		/// read-only flag and source column are copied from the table column.
		/// </summary>
		public void MapDefaultTableColumns()
		{
			int ColumnIndex;
			TEDBCursorColumn CursorColumn;
			int iters2 = FColumns.Count - 1;
			for(ColumnIndex = 0; ColumnIndex <= iters2; ColumnIndex++)
			{
				if(!FColumns[ColumnIndex].Hidden)
				{
					//
					//  Create a mapped column given the default's settings
					//
					CursorColumn = new TEDBCursorColumn(null, null);
					CursorColumn.SourceColumn = FColumns[ColumnIndex];
					CursorColumn.Name = FColumns[ColumnIndex].Name;
					CursorColumn.Description = FColumns[ColumnIndex].Description;
					CursorColumn.ReadOnly = FColumns[ColumnIndex].ReadOnly;
					FCursorColumns.Add(CursorColumn);
				}
			}
		}

		/// <summary>
		/// Returns cursor columns for names separated by ';'. For "Name; City", Extract takes each
		/// piece and LTrimString strips the leading space, so "Name" and "City" are looked up. The
		/// loop runs while asp(TempNames, "") is nonzero.
		/// </summary>
		public TEDBMappedCursorColumns GetColumnsForNames(
			[System.Runtime.InteropServices.In] string ColumnNames)
		{
			TEDBMappedCursorColumns GetColumnsForNamesResult = default;
			try
			{
				GetColumnsForNamesResult = new TEDBMappedCursorColumns(this);
				string TempNames;
				TempNames = ColumnNames;
				while(System.Convert.ToInt32(Borland.Delphi.Units.System.asp(TempNames, "")) != 0)
					GetColumnsForNamesResult.Add(FCursorColumns.FindByName(edbstring.LTrimString(edbstring.Extract(ref TempNames, ";"), ' '), true));
			}
			catch(System.Exception tempLocalException)
			{
				// If a lookup throws, the exception is unwrapped from RuntimeWrappedException and
				// stored in aps. The partly built result is then freed and the exception rethrown,
				// so the caller never receives a partial list.
				object _Exception_e;
				_Exception_e = tempLocalException is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)tempLocalException).WrappedException : tempLocalException;
				Borland.Delphi.Units.System.aps = _Exception_e;
				object tempref_GetColumnsForNamesResult = GetColumnsForNamesResult;
				edbcommon.FreeAndNil(ref tempref_GetColumnsForNamesResult);
				GetColumnsForNamesResult = tempref_GetColumnsForNamesResult as TEDBMappedCursorColumns;
				throw;
			}
			return GetColumnsForNamesResult;
		}

		/// <summary>
		/// The array form works the same way. A null array produces an empty result.
		/// </summary>
		public TEDBMappedCursorColumns GetColumnsForNames(
			[System.Runtime.InteropServices.In] string[] ColumnNames)
		{
			TEDBMappedCursorColumns GetColumnsForNamesResult = default;
			int ColumnIndex;
			try
			{
				GetColumnsForNamesResult = new TEDBMappedCursorColumns(this);
				int iters2 = (ColumnNames != null ? ColumnNames.Length : 0) - 1;
				for(ColumnIndex = 0; ColumnIndex <= iters2; ColumnIndex++)
					GetColumnsForNamesResult.Add(FCursorColumns.FindByName(ColumnNames[ColumnIndex], true));
			}
			catch(System.Exception tempLocalException_2)
			{
				object _Exception_e;
				_Exception_e = tempLocalException_2 is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)tempLocalException_2).WrappedException : tempLocalException_2;
				Borland.Delphi.Units.System.aps = _Exception_e;
				object tempref_GetColumnsForNamesResult = GetColumnsForNamesResult;
				edbcommon.FreeAndNil(ref tempref_GetColumnsForNamesResult);
				GetColumnsForNamesResult = tempref_GetColumnsForNamesResult as TEDBMappedCursorColumns;
				throw;
			}
			return GetColumnsForNamesResult;
		}

		/// <summary>
		/// -1 means the active index. If there is still no active index, the result is empty. Index
		/// columns are matched to cursor columns by the name of their source column.
		/// </summary>
		public TEDBMappedCursorColumns GetColumnsForIndex([System.Runtime.InteropServices.Optional] [DefaultParameterValue(-1)] int IndexNumber)
		{
			TEDBMappedCursorColumns GetColumnsForIndexResult = default;
			int ColumnIndex;
			TEDBIndex Index;
			try
			{
				GetColumnsForIndexResult = new TEDBMappedCursorColumns(this);
				if(IndexNumber == -1)
					IndexNumber = ActiveIndex;
				if(IndexNumber != -1)
				{
					Index = FIndexes[IndexNumber];
					int iters3 = Index.IndexColumns.Count - 1;
					for(ColumnIndex = 0; ColumnIndex <= iters3; ColumnIndex++)
						GetColumnsForIndexResult.Add(FCursorColumns.FindByName(Index.IndexColumns[ColumnIndex].SourceColumn.Name, true));
				}
			}
			catch(System.Exception tempLocalException2)
			{ 
				object _Exception_e;
				_Exception_e = tempLocalException2 is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)tempLocalException2).WrappedException : tempLocalException2;
				Borland.Delphi.Units.System.aps = _Exception_e;
				object tempref_GetColumnsForIndexResult = GetColumnsForIndexResult;
				edbcommon.FreeAndNil(ref tempref_GetColumnsForIndexResult);
				GetColumnsForIndexResult = tempref_GetColumnsForIndexResult as TEDBMappedCursorColumns;
				throw;
			}
			return GetColumnsForIndexResult;
		}

		/// <summary>
		/// Shorthand for GetColumnsForIndex(-1).
		/// </summary>
		public TEDBMappedCursorColumns GetColumnsForActiveIndex()
		{
			TEDBMappedCursorColumns GetColumnsForActiveIndexResult = default;
			GetColumnsForActiveIndexResult = GetColumnsForIndex(-1);
			return GetColumnsForActiveIndexResult;
		}

		/// <summary>
		/// Returns the first index that is not a text index and whose leading columns are Columns
		/// in the same order. For string columns, the collation's locale flag 20 must also equal
		/// CaseInsensitive. Columns (A) matches an index on (A, B) but not one on (B, A). An index
		/// with fewer columns than Columns is rejected. Returns null when no index fits.
		/// </summary>
		public TEDBIndex GetIndexForColumns(TEDBMappedCursorColumns Columns, [System.Runtime.InteropServices.Optional] [DefaultParameterValue(false)] bool CaseInsensitive)
		{
			TEDBIndex GetIndexForColumnsResult = default;
			int IndexNumber;
			TEDBIndex Index;
			int ColumnIndex;
			GetIndexForColumnsResult = null;
			int iters3 = FIndexes.Count - 1;
			for(IndexNumber = 0; IndexNumber <= iters3; IndexNumber++)
			{
				Index = FIndexes[IndexNumber];
				if(Index.IndexType != TEDBIndexType.itText)
				{
					bool Found;
					if(Index.IndexColumns.Count < Columns.Count)
						Found = false;
					else
					{
						Found = true;
						int iters4 = Columns.Count - 1;
						for(ColumnIndex = 0; ColumnIndex <= iters4; ColumnIndex++)
							if(Index.IndexColumns[ColumnIndex].SourceColumn.ID != Columns[ColumnIndex].SourceColumn.ID || (Index.IndexColumns[ColumnIndex].SourceColumn.DataType == EDBDataType.dtString && edbenv.GetLocaleFlag(Index.IndexColumns[ColumnIndex].Collation, 20) != CaseInsensitive))
							{
								Found = false;
								break;
							}
					}
					if(Found)
					{
						GetIndexForColumnsResult = FIndexes[IndexNumber];
						break;
					}
				}
			}
			return GetIndexForColumnsResult;
		}

		/// <summary>
		/// Rebuilds Row.KeyValues from the row's own values at the positions of the active index
		/// columns. ColumnCount -1 takes every index column. Otherwise it takes at most
		/// ColumnCount, so for a 3-column index, 2 gives 2 keys and 5 gives 3.
		/// </summary>
		public virtual void PopulateKey(
			TEDBCursorRow Row,
			[DefaultParameterValue(-1)] int ColumnCount)
		{
			int Index;
			int ColumnIndex;
			TEDBIndex _Object;
			//
			//  Clear the key
			//
			Row.KeyValues.DeleteAll();
			//
			//  Populate with the key from the active index
			//
			if(ActiveIndex != -1)
			{
				_Object = FIndexes[ActiveIndex];
				if(ColumnCount == -1)
					Index = _Object.IndexColumns.Count;
				else
					Index = edbmath.Min(ColumnCount, _Object.IndexColumns.Count);
				int iters4 = Index - 1;
				for(ColumnIndex = 0; ColumnIndex <= iters4; ColumnIndex++)
					Row.KeyValues.Add(Row.Values.Items[_Object.IndexColumns[ColumnIndex].SourceColumn.Position]);
			}
		}

	

	}
	#endregion
	//  TEDBBookmarkColumns
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
	#region TEDBBookmarkColumns

	public class TEDBBookmarkColumns : TEDBIndexColumns
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public new class Meta : TEDBIndexColumns.fp
		{
			public static TEDBBookmarkColumns.Meta Instance;
			public Meta()
				: base()
			{
				FInstanceTypeHandle = typeof(TEDBBookmarkColumns).TypeHandle;
				FClassParent = TEDBIndexColumns.fp.acf;
			}
			static Meta()
			{
				TEDBBookmarkColumns.Meta.Instance = new TEDBBookmarkColumns.Meta();
			}
			public virtual object CreateInstance(TEDBColumns ColumnsToUse)
			{
				object TEDBBookmarkColumnsResult = default;
				TEDBBookmarkColumnsResult = new TEDBBookmarkColumns(ColumnsToUse);
				return TEDBBookmarkColumnsResult;
			}
		}

		/// <summary>
		/// Keeps a reference to the cursor's column collection, which is exposed through Columns.
		/// The base collection gets no config or catalog.
		/// </summary>
		public TEDBBookmarkColumns(TEDBColumns ColumnsToUse) : base((TEDBConfig)null, (TEDBCatalog)null)
		{
			FColumns = ColumnsToUse;
		}
		internal TEDBColumns FColumns;

		protected internal override string GetTypeName()
		{
			string GetTypeNameResult = default;
			GetTypeNameResult = "bookmark column";
			return GetTypeNameResult;
		}

		/// <summary>
		/// Each item this collection creates is a bookmark column.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject CreateObjectResult = default;
			CreateObjectResult = new TEDBBookmarkColumn(null, null);
			return CreateObjectResult;
		}

		[Browsable(false)]
		public TEDBColumns Columns
		{
			get { return FColumns; }
		}
	}
	#endregion
}
