/*
 * Manages a table's row file and the values that work with it. TEDBRowsetManager keeps the row
 * file header (row count, last row ID, last version, replication flag, update timestamp, one last
 * identity value per column, and synchronize slot and number). Initialize resets that header,
 * ReadHeader loads it and WriteHeader saves it, and the setters mark the header Modified. Row
 * buffers are fetched with GetRow, taken from and returned to a free-row chain, and handed back
 * with PutRow. TEDBRowsetRowValues sends column and blob access through its owning row's table
 * manager. TEDBStatementValue follows a Prepare, Execute, UnPrepare sequence: it passes argument
 * values into parameters, copies results back, and keeps the result cursor and its current row
 * until they are freed.
 */
using Borland.Delphi;
using System;
using edbcommon;
using edbconfig;
using edbcursor;
using edberror;
using edbexpr;
using edbfilemgr;
using edbparam;
using edbrow;
using edbvalue;

namespace edblocal
{
	//
	// TEDBRowsetManager
	//

	[TUnitName("edblocal")]
	public class TEDBRowsetManager : TEDBTableFileManager
	{
		/// <summary>
		/// Class-reference object for TEDBRowsetManager; its Create builds a rowset manager for a
		/// given table manager without naming the concrete type.
		/// </summary>
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public new class Meta : TEDBTableFileManager.Meta
		{
			/// <summary>
			/// Shared instance, filled in by the static constructor below.
			/// </summary>
			public static new TEDBRowsetManager.Meta Instance;
			
			public Meta()
			{
				this.FInstanceTypeHandle = typeof(edblocal.TEDBRowsetManager).TypeHandle;
				// Linking to the parent meta makes the meta chain follow the class inheritance.
				this.FClassParent = TEDBTableFileManager.Meta.Instance;
			}
			
			static Meta()
			{
				Meta.Instance = new TEDBRowsetManager.Meta();
				// Forces TEDBRowsetManager's own static constructor to run once the meta instance
				// exists.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.TEDBRowsetManager).TypeHandle);
			}
			
			// Methods
			public override object Create(TEDBTableManager Owner) { object temp_result = new TEDBRowsetManager(Owner); return temp_result; }
		}


		// Fields
		internal int FRowCount;
		/// <summary>
		/// Highest row ID stored so far; GetLastRowID computes the next one from it but does not
		/// store it.
		/// </summary>
		internal int FLastRowID;
		/// <summary>
		/// Same scheme as FLastRowID, but for row versions; Empty keeps this value.
		/// </summary>
		internal int FLastVersion;
		/// <summary>
		/// Recomputed from the table's PublishType on every WriteHeader, so a value set through
		/// Replication lasts only until the next save.
		/// </summary>
		internal bool FReplication;
		/// <summary>
		/// Timestamp refreshed by Initialize and by each WriteHeader.
		/// </summary>
		internal long FUpdated;
		/// <summary>
		/// One entry per table column, indexed by column position; seeded from SeedValue, raised by
		/// SetLastValues and saved in the header.
		/// </summary>
		internal int[] FLastValues;
		/// <summary>
		/// This value and FLastSynchronizeNumber are not read or written by the header methods
		/// here, and Empty keeps them.
		/// </summary>
		internal int FSynchronizeSlot;
		internal int FLastSynchronizeNumber;

		// Constructors
		static TEDBRowsetManager()
		{
			// Runs the edblocal unit's static constructor before any member of this class is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public TEDBRowsetManager(TEDBTableManager Owner)
			: base( Owner)
		{
		}

		// Methods
		internal void SetLastRowID(int Value)
		{
			// Modified is set only on a real change, so setting the same value again does not mark
			// the header dirty.
			if (Value != this.FLastRowID)
			{
				this.FLastRowID = Value;
				this.Modified = true;
			}
		}
		
		internal void SetLastVersion(int Value)
		{
			if (Value != this.FLastVersion)
			{
				this.FLastVersion = Value;
				this.Modified = true;
			}
		}

		internal void SetReplication(bool Value)
		{
			if (Value != this.FReplication)
			{
				this.FReplication = Value;
				this.Modified = true;
			}
		}

		// Methods
		internal void SetLastValues(TEDBRowValues RowValues)
		{
			// Only the identity columns selected in these row values are checked, not every table
			// column.
			TEDBSelectedColumns SelectedIDCols = RowValues.Columns.IdentityColumns;

			if (SelectedIDCols.Count > 0)
			{
				int ColumnIndex;
				// The loop runs from 0 to Count-1; LastIndex is bumped by one so the do-while can
				// stop on equality.
				int LastIndex = SelectedIDCols.Count - 1;
				ColumnIndex = 0;
				if (LastIndex >= ColumnIndex)
				{
					LastIndex++;
					do
					{
						TEDBValue IDValue = RowValues.Items[SelectedIDCols[ColumnIndex].Position];
						// Selected columns whose Identity is false are skipped.
						if (SelectedIDCols[ColumnIndex].Identity)
						{
							// Max means the stored value never goes down: stored 10 with row value
							// 7 stays 10, and row value 15 raises it to 15. Modified is set even
							// when Max leaves the value unchanged.
							this.FLastValues[SelectedIDCols[ColumnIndex].Position] = edbmath.Units.edbmath.Max(this.FLastValues[SelectedIDCols[ColumnIndex].Position], IDValue.AsInteger);
							this.Modified = true;
						}
						ColumnIndex++;
					}
					while (ColumnIndex != LastIndex);
				}
			}
		}

		internal void SetSynchronizeSlot(int Value)
		{
			if (Value != this.FSynchronizeSlot)
			{
				this.FSynchronizeSlot = Value;
				this.Modified = true;
			}
		}

		internal void SetLastSynchronizeNumber(int Value)
		{
			if (Value != this.FLastSynchronizeNumber)
			{
				this.FLastSynchronizeNumber = Value;
				this.Modified = true;
			}
		}
		
		protected internal override System.String GetFileExtension()
		{
			// The file extension comes from the session settings, not from a constant.
			System.String temp_result = SessionManager.Settings.RowExtension;
			return temp_result;
		}
		
		protected internal override System.String GetBufferName()
		{
			System.String temp_result = "row";
			return temp_result;
		}
		
		protected internal override TEDBTableFileBuffer CreateBuffer()
		{
			// Every buffer is a TEDBRowsetRow bound to this manager; CreateNewRow and GetRow rely
			// on this when they cast back.
			TEDBTableFileBuffer temp_result = new TEDBRowsetRow(this);
			return temp_result;
		}
		
		protected internal override int CalculateCapacity()
		{
			// Buffer count is MaxRowBufferSize divided by the row size, with a floor of 256:
			// 1,048,576 / 1,000 gives 1,048, while 100,000 / 1,000 gives 100 and is raised to 256.
			int temp_result = edbmath.Units.edbmath.Max(TableManager.Table.MaxRowBufferSize / BufferSize, 256);
			return temp_result;
		}
		
		protected internal override int GetAvailableHeaderSize()
		{
			// System object tables reserve 1024 header bytes; all other tables reserve 16384.
			int temp_result = TableManager.Table.SystemObject ? 1024 : 16384;
			return temp_result;
		}
		
		protected internal override int GetActualHeaderSize()
		{
			int temp_result = base.GetActualHeaderSize();
			// The 21 bytes cover the fields ReadHeader reads (three integers, a boolean, a large
			// integer), plus 4 bytes per column for FLastValues. With a base size of 100 and 10
			// columns this gives 161 before BlockOffset with 8 is applied.
			temp_result += 21 + TableManager.Table.Columns.Count * 4;
			temp_result = edbcommon.Units.edbcommon.BlockOffset(temp_result, 8);
			return temp_result;
		}
		
		protected internal override void Initialize()
		{
			// The base state is reset first; then the rowset fields are set to their empty-table
			// values.
			base.Initialize();
			this.FRowCount = 0;
			this.FLastRowID = 0;
			this.FLastVersion = 0;
			this.FReplication = false;
			this.FUpdated = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
			// ReadHeader and WriteHeader index FLastValues by column without resizing it, so the
			// array must hold one slot per column before they run.
			System.Array.Resize(ref this.FLastValues, TableManager.Table.Columns.Count);
			int ColumnIndex;
			int LastIndex = TableManager.Table.Columns.Count - 1;
			ColumnIndex = 0;
			if (LastIndex >= ColumnIndex)
			{
				LastIndex++;
				do
				{
					// Each column starts at its SeedValue, so the first GetLastValue returns the
					// seed plus the column's increment.
					this.FLastValues[ColumnIndex] = TableManager.Table.Columns[ColumnIndex].SeedValue;
					ColumnIndex++;
				}
				while (ColumnIndex != LastIndex);
			}
			this.FSynchronizeSlot = 0;
			this.FLastSynchronizeNumber = 0;
		}
		
		protected internal override void ReadHeader()
		{
			// The base reads its part first and leaves the stream after it; the reads below must
			// keep the same order as the writes in WriteHeader.
			base.ReadHeader();
			TEDBMemoryStream HeaderStreamToUse = HeaderStream;
			this.FRowCount = HeaderStreamToUse.ReadInteger();
			this.FLastRowID = HeaderStreamToUse.ReadInteger();
			this.FLastVersion = HeaderStreamToUse.ReadInteger();
			this.FReplication = HeaderStreamToUse.ReadBoolean();
			this.FUpdated = HeaderStreamToUse.ReadLargeInt();
			int ColumnIndex;
			int LastIndex = TableManager.Table.Columns.Count - 1;
			ColumnIndex = 0;
			if (LastIndex >= ColumnIndex)
			{
				LastIndex++;
				do
				{
					// Reads one integer per current column; if the column count differs from the
					// one the header was written with, the values will not line up.
					this.FLastValues[ColumnIndex] = HeaderStreamToUse.ReadInteger();
					ColumnIndex++;
				}
				while (ColumnIndex != LastIndex);
			}
		}
		
		protected internal override void WriteHeader([System.Runtime.InteropServices.DefaultParameterValue(true)] bool IncCounter)
		{
			base.WriteHeader(IncCounter);
			// Replication is derived here rather than taken from FReplication, so the saved flag
			// always reflects the table's publish type.
			this.FReplication = TableManager.Table.PublishType != TEDBTablePublishType.ttNone;
			this.FUpdated = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
			TEDBMemoryStream HeaderStreamToUse = HeaderStream;
			// Written in the same order ReadHeader reads them: row count, last row ID, last
			// version, replication, timestamp, then per-column last values.
			HeaderStreamToUse.WriteInteger(FRowCount);
			HeaderStreamToUse.WriteInteger(FLastRowID);
			HeaderStreamToUse.WriteInteger(FLastVersion);
			HeaderStreamToUse.WriteBoolean(FReplication);
			HeaderStreamToUse.WriteLargeInt(FUpdated);
			int ColumnIndex;
			int LastIndex = TableManager.Table.Columns.Count - 1;
			ColumnIndex = 0;
			if (LastIndex >= ColumnIndex)
			{
				LastIndex++;
				do
				{
					HeaderStreamToUse.WriteInteger(this.FLastValues[ColumnIndex]);
					ColumnIndex++;
				}
				while (ColumnIndex != LastIndex);
			}
		}

		/// <summary>
		/// SourceManager must be a TEDBRowsetManager, or the casts throw. The row count, timestamp
		/// and synchronize values are not copied, and the base CopyHeader is not called.
		/// </summary>
		protected internal override void CopyHeader(TEDBTableFileManager SourceManager)
		{
			this.FLastRowID = ((TEDBRowsetManager)SourceManager).FLastRowID;
			this.FLastVersion = ((TEDBRowsetManager)SourceManager).FLastVersion;
			this.FReplication = ((TEDBRowsetManager)SourceManager).FReplication;
			TEDBColumn Column;
			int ColumnIndex;
			int LastIndex = TableManager.Table.Columns.Count - 1;
			ColumnIndex = 0;
			if (LastIndex >= ColumnIndex)
			{
				LastIndex++;
				do
				{
					Column = TableManager.Table.Columns[ColumnIndex];
					// A column with OldPosition -1, or one marked to restart identity, keeps its
					// current value. A column now at index 2 with OldPosition 0 takes the source's
					// FLastValues[0].
					if ((Column.OldPosition != -1) && !Column.AlterRestartIdentity)
					{
						this.FLastValues[ColumnIndex] = ((TEDBRowsetManager)SourceManager).FLastValues[Column.OldPosition];
					}
					ColumnIndex++;
				}
				while (ColumnIndex != LastIndex);
			}
			// The field is set directly instead of through the Modified property.
			this.FModified = true;
		}

		protected internal override int GetBufferSize()
		{
			// Buffer size and raw stream size are both the table's rowset row size, so one buffer
			// holds one row.
			int temp_result = TableManager.Table.RowsetRowSize;
			return temp_result;
		}
		
		protected internal override int GetRawStreamSize()
		{
			int temp_result = TableManager.Table.RowsetRowSize;
			return temp_result;
		}
		
		protected internal override int GetMRUBuffers()
		{
			int temp_result = 8;
			return temp_result;
		}
		
		protected internal override int GetBufferExpand()
		{
			int temp_result = 128;
			return temp_result;
		}
		
		[System.ComponentModel.Browsable(false)]
		public int RowCount
		{
			// No setter; the row count only changes through IncRowCount and DecRowCount.
			get{
				int temp_result = FRowCount;
				return temp_result;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public int LastRowID
		{
			get{
				int temp_result = FLastRowID;
				return temp_result;
			}
			// Property setters go through the Set methods so that a change marks the header
			// Modified.
			set{
				SetLastRowID(value);
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public int LastVersion
		{
			get{
				int temp_result = FLastVersion;
				return temp_result;
			}
			set{
				SetLastVersion(value);
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public bool Replication
		{
			get{
				bool temp_result = FReplication;
				return temp_result;
			}
			set{
				SetReplication(value);
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public int SynchronizeSlot
		{
			get{
				int temp_result = FSynchronizeSlot;
				return temp_result;
			}
			set{
				SetSynchronizeSlot(value);
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public int LastSynchronizeNumber
		{
			get{
				int temp_result = FLastSynchronizeNumber;
				return temp_result;
			}
			set{
				SetLastSynchronizeNumber(value);
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public System.Int64 Updated
		{
			get{
				System.Int64 temp_result = FUpdated;
				return temp_result;
			}
		}

		// Methods
		public int GetLastRowID()
		{
			// Returns FLastRowID advanced by 1 through WrapIncInteger, without storing it; a
			// caller that uses the ID must also set LastRowID.
			int temp_result = edbmath.Units.edbmath.WrapIncInteger(this.FLastRowID, 1);
			return temp_result;
		}

		public int GetLastVersion()
		{
			int temp_result = edbmath.Units.edbmath.WrapIncInteger(this.FLastVersion, 1);
			return temp_result;
		}

		public System.Int32 GetLastValue(System.Int32 Index)
		{
			// Advances the column's last value by its IncrementValue: a last value of 10 with an
			// increment of 5 gives 15. The result is not stored; SetLastValue does that.
			System.Int32 r = edbmath.Units.edbmath.WrapIncInteger(this.FLastValues[Index], this.FTableManager.Table.Columns[Index].IncrementValue);
			return r;
		}

		public void SetLastValue(System.Int32 Index, System.Int32 Value)
		{
			// Unlike SetLastValues, there is no Max here, so this can move the value backwards;
			// Modified is set even if the value is unchanged.
			this.FLastValues[Index] = Value;
			this.Modified = true;
		}
		
		public void IncRowCount()
		{
			// No bounds checks are made; only Modified is flagged with the new count.
			this.FRowCount++;
			this.Modified = true;
		}
		
		public void DecRowCount()
		{
			this.FRowCount--;
			this.Modified = true;
		}
		
		public virtual TEDBRowsetRow CreateNewRow()
		{
			// The 'as' cast returns null if CreateBuffer ever yields something other than a
			// TEDBRowsetRow.
			TEDBRowsetRow temp_result = CreateBuffer() as TEDBRowsetRow;
			return temp_result;
		}
		
		public virtual TEDBRowsetRow GetRow(int RowNumber, bool ReadAhead, int Direction, int ReadAheadRows)
		{
			TEDBRowsetRow temp_result;
			// Overload for callers that don't need FoundChanges; the flag is filled in and
			// discarded.
			System.Boolean FoundChanges = new System.Boolean();
			temp_result = GetRow(RowNumber, ReadAhead, Direction, ReadAheadRows, ref FoundChanges);
			return temp_result;
		}
		
		public virtual TEDBRowsetRow GetRow(int RowNumber, bool ReadAhead, int Direction, int ReadAheadRows, ref bool FoundChanges)
		{
			TEDBRowsetRow temp_result = GetBuffer(RowNumber, ReadAhead, Direction, ReadAheadRows, ref FoundChanges) as TEDBRowsetRow;
			return temp_result;
		}
		
		public virtual TEDBRowsetRow GetNextFreeRow()
		{
			// NextFreeNumber heads a chain of free rows linked through NextNumber. With head 7 and
			// row 7 pointing to 3, row 7 is returned and the head becomes 3.
			TEDBRowsetRow temp_result = GetRow(NextFreeNumber, false, 0, 1);
			NextFreeNumber = temp_result.NextNumber;
			// The recycled row is initialized before use, so old contents from the free chain do
			// not carry over.
			temp_result.Initialize();
			return temp_result;
		}
		
		public virtual void SetNextFreeRow(TEDBRowsetRow FreeRow)
		{
			// Pushes the row onto the head of the free chain: with head 3 and row 7 freed, row 7
			// points to 3 and the head becomes 7.
			FreeRow.NextNumber = NextFreeNumber;
			NextFreeNumber = FreeRow.Number;
		}

		public virtual void PutRow(TEDBRowsetRow Row)
		{
			// Values are reset only when Row is non-null, but PutBuffer is still called either
			// way.
			Row?.Values.Reset();
			PutBuffer(Row);
		}
		
		public bool LockRow(System.Int32 RowNumber)
		{
			TEDBFileStream FileStreamToUse = FileStream;
			// Each row has a one-byte lock region at MaximumFileSize + RowNumber, so row 5 locks
			// the byte at MaximumFileSize + 5; the last argument true takes the lock.
			bool temp_result = FileStreamToUse.LockRegion(TableManager.FileManager.MaximumFileSize + RowNumber, 1, true);
			return temp_result;
		}

		public bool UnlockRow(System.Int32 RowNumber)
		{
			TEDBFileStream FileStreamToUse = FileStream;
			// Same region as LockRow, with false to release it; the result reports whether the
			// call succeeded.
			bool temp_result = FileStreamToUse.LockRegion(TableManager.FileManager.MaximumFileSize + RowNumber, 1, false);
			return temp_result;
		}
		
		public override void Empty()
		{
			// The version and synchronize values are saved before base.Empty and restored after
			// it, so emptying the table does not reset them.
			System.Int32 SaveLastVersion = FLastVersion;
			System.Int32 SaveSynchronizeSlot = FSynchronizeSlot;
			System.Int32 SaveLastSynchronizeNumber = FLastSynchronizeNumber;
			base.Empty();
			FLastVersion = SaveLastVersion;
			FSynchronizeSlot = SaveSynchronizeSlot;
			FLastSynchronizeNumber = SaveLastSynchronizeNumber;
		}
	}
	
	
	
	//
	// TEDBRowsetRowValues
	//

	[TUnitName("edblocal")]
	public class TEDBRowsetRowValues : TEDBRowValues
	{
		/// <summary>
		/// Class-reference object for TEDBRowsetRowValues; only the three-argument Create binds the
		/// values to an owning row.
		/// </summary>
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public new class Meta : TEDBRowValues.Meta
		{
			public static new TEDBRowsetRowValues.Meta Instance;
			
			public Meta()
			{
				this.FInstanceTypeHandle = typeof(edblocal.TEDBRowsetRowValues).TypeHandle;
				this.FClassParent = TEDBRowValues.Meta.Instance;
			}
			
			static Meta()
			{
				Meta.Instance = new TEDBRowsetRowValues.Meta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.TEDBRowsetRowValues).TypeHandle);
			}
			
			// Methods
			public virtual object Create(TEDBRowsetRow OwnerRow, TEDBMemoryStream RawStreamToUse, int RowHeaderSize) { object temp_result = new TEDBRowsetRowValues(OwnerRow, RawStreamToUse, RowHeaderSize); return temp_result; }
			public override object Create(TEDBMemoryStream RawStreamToUse, int HeaderSize) { object temp_result = new TEDBRowsetRowValues(RawStreamToUse, HeaderSize); return temp_result; }
			public override object Create() { object temp_result = new TEDBRowsetRowValues(); return temp_result; }
		}
		
		
		// Fields
		internal TEDBRowsetRow FRowsetRow;

		// Methods
		protected internal override TEDBColumns GetColumns()
		{
			// Columns come from the owning row's table, so FRowsetRow must be set, which only the
			// three-argument constructor does.
			TEDBColumns temp_result = FRowsetRow.RowsetManager.TableManager.Table.Columns;
			return temp_result;
		}
		
		protected internal override void ReadBlobStream(int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress)
		{
			TEDBTableManager TableManagerToUse = FRowsetRow.RowsetManager.TableManager;
			// Reads use the owning row's Version, while writes take the row version from the
			// caller.
			TableManagerToUse.ReadBlobStream(FRowsetRow.Version, BlockNumber, BlobStream, Decompress);
		}
		
		protected internal override void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize)
		{
			TEDBTableManager TableManagerToUse = FRowsetRow.RowsetManager.TableManager;
			// BlockNumber and CompressedSize are passed by reference so the table manager's
			// results reach the caller.
			TableManagerToUse.WriteBlobStream(RowVersion, ref BlockNumber, BlobStream, BlobCompression, ref CompressedSize);
		}

		// Constructors
		static TEDBRowsetRowValues()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public TEDBRowsetRowValues(TEDBMemoryStream RawStreamToUse, int HeaderSize)
			: base (RawStreamToUse, HeaderSize)
		{
		}

		/// <summary>
		/// The only constructor that records the owning row; the column and blob overrides need it.
		/// </summary>
		public TEDBRowsetRowValues(TEDBRowsetRow OwnerRow, TEDBMemoryStream RawStreamToUse, int RowHeaderSize)
			: base (RawStreamToUse, RowHeaderSize)
		{
			this.FRowsetRow = OwnerRow;
		}

		public TEDBRowsetRowValues()
			: base()
		{
		}
		
		[System.ComponentModel.Browsable(false)]
		public TEDBRowsetRow RowsetRow
		{
			get{
				TEDBRowsetRow temp_result = FRowsetRow;
				return temp_result;
			}
		}
	}
	
	
	
	//
	// TEDBRowValuesValue
	//

	[TUnitName("edblocal")]
	public class TEDBRowValuesValue : TEDBReferencedValue
	{
		/// <summary>
		/// Class-reference object for TEDBRowValuesValue, creating it with no row values attached.
		/// </summary>
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public new class Meta : TEDBReferencedValue.Meta
		{
			public static new TEDBRowValuesValue.Meta Instance;
			
			public Meta()
			{
				this.FInstanceTypeHandle = typeof(edblocal.TEDBRowValuesValue).TypeHandle;
				this.FClassParent = TEDBReferencedValue.Meta.Instance;
			}
			
			static Meta()
			{
				Meta.Instance = new TEDBRowValuesValue.Meta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.TEDBRowValuesValue).TypeHandle);
			}
			
			// Methods
			public override object Create() { object temp_result = new TEDBRowValuesValue(); return temp_result; }
		}
		
		
		// Fields
		internal TEDBRowValues FRowValues;

		// Constructors
		static TEDBRowValuesValue()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public TEDBRowValuesValue()
			: base()
		{
		}
		
		/// <summary>
		/// Holds a reference to row values set by the caller; this class never frees them.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBRowValues RowValues
		{
			get{
				TEDBRowValues temp_result = FRowValues;
				return temp_result;
			}
			set{
				FRowValues = value;
			}
		}
	}
	
	
	
	//
	// TEDBStatementValue
	//
	
	[TUnitName("edblocal")]
	public class TEDBStatementValue : TEDBReferencedValue
	{
		/// <summary>
		/// Class-reference object for TEDBStatementValue; the three-argument Create gives it a
		/// database manager, an evaluator and tokens.
		/// </summary>
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public new class Meta : TEDBReferencedValue.Meta
		{
			public static new TEDBStatementValue.Meta Instance;
			
			public Meta()
			{
				this.FInstanceTypeHandle = typeof(edblocal.TEDBStatementValue).TypeHandle;
				this.FClassParent = TEDBReferencedValue.Meta.Instance;
			}
			
			static Meta()
			{
				Meta.Instance = new TEDBStatementValue.Meta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.TEDBStatementValue).TypeHandle);
			}
			
			// Methods
			public override object Create(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) { object temp_result = new TEDBStatementValue(DatabaseManagerToUse, EvaluatorToUse, TokensToUse); return temp_result; }
			public override object Create() { object temp_result = new TEDBStatementValue(); return temp_result; }
		}
		
		
		// Fields
		internal TEDBLocalDatabaseManager FDatabaseManager;
		/// <summary>
		/// The evaluator computes argument tokens during Execute; FTokens supplies the statement
		/// name and the cursor name.
		/// </summary>
		internal TEDBDatabaseEvaluator FEvaluator;
		internal TEDBExprToken FTokens;
		/// <summary>
		/// Null until Prepare succeeds; CheckStatementPrepared checks it before each Execute.
		/// </summary>
		internal TEDBLocalStatementManager FStatementManager;
		internal bool FWantLiveResult;
		/// <summary>
		/// Set by Execute and released by FreeResultCursor; FResultCursorRow holds the cursor's
		/// current row.
		/// </summary>
		internal TEDBLocalCursor FResultCursor;
		internal TEDBCursorRow FResultCursorRow;

		// Methods
		protected internal TEDBLocalStatementManager StatementManager
		{
			get
			{
				TEDBLocalStatementManager temp_result = FStatementManager;
				return temp_result;
			}
		}
		
		protected internal void FreeResultCursor([System.Runtime.InteropServices.DefaultParameterValue(true)] bool FreeCursor)
		{
			// FreeAndNil takes an object by reference, so each field is copied to a local, freed,
			// and cast back to null.
			object RowObject = FResultCursorRow;
			edbcommon.Units.edbcommon.FreeAndNil( ref RowObject);
			this.FResultCursorRow = RowObject as TEDBCursorRow;
			// With FreeCursor false the reference is dropped without freeing the cursor, so
			// whoever still holds it must free it; the row is freed in both cases.
			if (FreeCursor)
			{
				object CursorObject = FResultCursor;
				edbcommon.Units.edbcommon.FreeAndNil( ref CursorObject);
				this.FResultCursor = CursorObject as TEDBLocalCursor;
			}
			else
			{
				this.FResultCursor = null;
			}
		}
		
		protected internal virtual void CursorNotOpenError([System.Runtime.InteropServices.In] System.String CursorName)
		{
			// Error 1000, with the cursor name and a fixed detail filled into the %s placeholders
			// by FormatString.
			int ErrorCode = 1000;
			System.String ErrorFormat = "An error occurred with the cursor %s (%s)";
			System.String[] FormatArgs = new System.String[2];
			FormatArgs[0] = CursorName;
			FormatArgs[1] = "An attempt was made to access a closed cursor";
			throw new EEDBException(ErrorCode, edbstring.Units.edbstring.FormatString(ErrorFormat, FormatArgs));
		}

		protected internal void CheckCursorOpen([System.Runtime.InteropServices.In] System.String CursorName)
		{
			if (FResultCursor == null)
			{
				CursorNotOpenError(CursorName);
			}
		}

		protected internal virtual void StatementNotPreparedError([System.Runtime.InteropServices.In] System.String StatementName, int StartLine, int StartColumn)
		{
			// Error 900, whose third placeholder is itself a formatted message naming the
			// statement; the line and column are also passed to the exception.
			int ErrorCode = 900;
			System.String ErrorFormat = "An error occurred with the statement at line %s and column %s (%s)";
			System.String[] FormatArgs = new System.String[3];
			FormatArgs[0] = edbstring.Units.edbstring.IntToString(StartLine);
			FormatArgs[1] = edbstring.Units.edbstring.IntToString(StartColumn);
			System.String DetailFormat = "An attempt was made to execute the unprepared statement %s";
			System.String[] DetailArgs = new System.String[1];
			DetailArgs[0] = StatementName;
			FormatArgs[2] = edbstring.Units.edbstring.FormatString(DetailFormat, DetailArgs);
			throw new EEDBException(ErrorCode, edbstring.Units.edbstring.FormatString(ErrorFormat, FormatArgs), StartLine, StartColumn);
		}
		
		protected internal void CheckStatementPrepared(int StartLine, int StartColumn)
		{
			if (FStatementManager == null)
			{
				// FTokens supplies the statement name shown in the error.
				StatementNotPreparedError(FTokens.Name, StartLine, StartColumn);
			}
		}

		// Constructors
		static TEDBStatementValue()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public TEDBStatementValue()
			: base()
		{
		}

		public TEDBStatementValue(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
			: base()
		{
			FDatabaseManager = DatabaseManagerToUse;
			FEvaluator = EvaluatorToUse;
			FTokens = TokensToUse;
			// Only this constructor turns WantLiveResult on; the parameterless one leaves it
			// false.
			FWantLiveResult = true;
		}
		
		public override void Dispose()
		{
			// The Disposed_ guard makes a second Dispose do nothing; UnPrepare frees the row,
			// cursor and statement manager before the base is disposed.
			if (!Disposed_)
			{
				UnPrepare();
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public bool WantLiveResult
		{
			get{
				bool temp_result = FWantLiveResult;
				return temp_result;
			}
			set{
				FWantLiveResult = value;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public TEDBLocalCursor ResultCursor
		{
			get{
				TEDBLocalCursor temp_result = FResultCursor;
				return temp_result;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public TEDBCursorRow ResultCursorRow
		{
			get{
				TEDBCursorRow temp_result = FResultCursorRow;
				return temp_result;
			}
		}

		public void Prepare([System.Runtime.InteropServices.In] System.String StatementToPrepare, int StartLine, int StartColumn)
		{
			// Unpreparing first frees any earlier statement manager and result. If
			// PrepareStatement throws, FStatementManager stays null.
			UnPrepare();
			FStatementManager = FDatabaseManager.PrepareStatement(StatementToPrepare, StartLine, StartColumn) as TEDBLocalStatementManager;
		}
		
		public void UnPrepare()
		{
			FreeResultCursor(true);
			object ManagerObject = FStatementManager;
			edbcommon.Units.edbcommon.FreeAndNil( ref ManagerObject);
			this.FStatementManager = ManagerObject as TEDBLocalStatementManager;
		}
		
		public void Execute(TEDBExprToken ParamsToken, int StartLine, int StartColumn)
		{
			int i;
			System.Exception E;
			// Any earlier result is freed before the prepared check, so a failed Execute still
			// leaves no old cursor behind.
			FreeResultCursor(true);
			CheckStatementPrepared(StartLine, StartColumn);
			TEDBLocalStatementManager StatementManager = FStatementManager;
			StatementManager.WantLiveResult = WantLiveResult;
			StatementManager.ParamValues.Clear();
			int LastIndex = StatementManager.ParamValues.Count - 1;
			i = 0;
			if (LastIndex >= i)
			{
				LastIndex++;
				do
				{
					// Arguments are matched to parameters by position; the loop stops at the first
					// parameter without an argument, leaving the rest unchanged.
					if (i < ParamsToken.NumArguments)
					{
						int ParamType = (StatementManager.ParamValues.Items[i] as TEDBParamValue).ParamType;
						// Only parameters with ParamType 1 or 3 get a value: the argument token is
						// evaluated and its value assigned.
						if ((ParamType == 1) || (ParamType == 3))
						{
							FEvaluator.EvaluateNextToken(ParamsToken.ArgumentTokens[i]);
							StatementManager.ParamValues.Items[i].Assign(ParamsToken.ArgumentTokens[i].Value);
						}
					}
					else
					{
						break;
					}
					i++;
				}
				while (i != LastIndex);
			}
			// When the upper token is a CURSOR token, its name becomes the name of the result
			// cursor.
			if (FTokens.UpperToken.TokenType == TEDBTokenType.ttCURSOR)
			{
				StatementManager.ResultCursorName = FTokens.UpperToken.Name;
			}
			try
			{
				// A result that is not a TEDBIndexedLocalCursor comes back as null, and then no
				// result row is created.
				FResultCursor = StatementManager.Execute() as TEDBIndexedLocalCursor;
				int LastOutIndex = StatementManager.ParamValues.Count - 1;
				i = 0;
				if (LastOutIndex >= i)
				{
					LastOutIndex++;
					do
					{
						if (i < ParamsToken.NumArguments)
						{
							int ParamType = (StatementManager.ParamValues.Items[i] as TEDBParamValue).ParamType;
							// Parameters with ParamType 2 or 3 copy their values back into the
							// argument tokens, so type 3 goes both ways.
							if ((ParamType >= 2) && (ParamType < 4))
							{
								ParamsToken.ArgumentTokens[i].Value.Assign(StatementManager.ParamValues.Items[i]);
							}
						}
						else
						{
							break;
						}
						i++;
					}
					while (i != LastOutIndex);
				}
				if (FResultCursor != null)
				{
					// A row is created and filled with the cursor's current position, so
					// ResultCursorRow is ready as soon as Execute returns.
					this.FResultCursorRow = FResultCursor.CreateRow();
					FResultCursor.GetCurrentRow(FResultCursorRow, false);
				}
			}
			catch (System.Exception CaughtException)
			{
				Borland.Delphi.Units.System.ExceptObject = CaughtException;
				E = CaughtException;
				if (E is EEDBException)
				{
					int ErrorCode = (E as EEDBException).ErrorCode;
					System.String ErrorFormat = "An error occurred with the statement at line %s and column %s (%s)";
					System.String[] FormatArgs = new System.String[3];
					FormatArgs[0] = edbstring.Units.edbstring.IntToString(StartLine);
					FormatArgs[1] = edbstring.Units.edbstring.IntToString(StartColumn);
					FormatArgs[2] = (E as EEDBException).ErrorMsg;
					throw new EEDBException(ErrorCode, edbstring.Units.edbstring.FormatString(ErrorFormat, FormatArgs), StartLine, StartColumn);
				}
				else
				{
					int ErrorCode = 900;
					System.String ErrorFormat = "An error occurred with the statement at line %s and column %s (%s)";
					System.String[] FormatArgs = new System.String[3];
					FormatArgs[0] = edbstring.Units.edbstring.IntToString(StartLine);
					FormatArgs[1] = edbstring.Units.edbstring.IntToString(StartColumn);
					FormatArgs[2] = E.Message;
					throw new EEDBException(ErrorCode, edbstring.Units.edbstring.FormatString(ErrorFormat, FormatArgs), StartLine, StartColumn);
				}
			}
		}
	}
}
