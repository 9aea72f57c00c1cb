/*
 * Manages a table's row file. The file has a header with the row count, last row ID, last version,
 * a status byte, an update timestamp and one integer per column for identity values. After the
 * header come fixed-size TEDBRowsetRow buffers, which the base buffer manager creates, caches and
 * hands out. Callers take rows with GetRow and return each one through PutRow, which is why the
 * verify loops call PutRow in finally blocks. Free rows form a chain through each row's
 * NextNumber, headed by NextFreeNumber: GetNextFreeRow pops from it and SetNextFreeRow pushes onto
 * it. VerifyBuffers walks that chain and then every row, checking the header counters and
 * optionally repairing them.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;
namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBRowsetManager : TEDBTableFileManager
	{
		internal int FRowCount;
		internal int FLastRowID;
		internal int FLastVersion;
		internal byte FStatus;
		internal long FUpdated;
		/// <summary>
		/// Has one slot per table column, indexed by column position, holding the last identity
		/// value issued. Initialize sizes it and seeds it from each column's SeedValue,
		/// GetLastValue advances it, and it is stored as the last block of the header.
		/// </summary>
		internal int[] FLastValues;
		/// <summary>
		/// Sets Modified only when the value actually changes, so storing the same value again
		/// leaves the manager unmodified; the next two setters follow the same rule.
		/// </summary>
		internal void SetLastRowID(int Value)
		{
			if (Value != FLastRowID)
			{
				FLastRowID = Value;
				Modified = true;
			}
		}
		
		internal void SetLastVersion(int Value)
		{
			if (Value != FLastVersion)
			{
				FLastVersion = Value;
				Modified = true;
			}
		}
		
		internal void SetStatus(byte Value)
		{
			if (Value != FStatus)
			{
				FStatus = Value;
				Modified = true;
			}
		}
		
		/// <summary>
		/// Raises each identity column's stored value to the value in the given row and never
		/// lowers it. For example, with 10 stored, a row holding 7 keeps 10 and a row holding 15
		/// gives 15.
		/// </summary>
		internal void SetLastValues(TEDBRowValues RowValues)
		{
			TEDBSelectedColumns vColumns = RowValues.Columns.IdentityColumns;
			if (vColumns.Count > 0)
			{
				int vIndex = 0;
				int vLastIndex = vColumns.Count - 1;
				if (vLastIndex >= 0)
					do
					{
						// Both the row items and FLastValues are indexed by the column's Position,
						// not by its index in the identity list.
						TEDBValue vValue = RowValues.Items[vColumns[vIndex].Position];
						if (vColumns[vIndex].Identity)
						{
							FLastValues[vColumns[vIndex].Position] = edbmath.Max(FLastValues[vColumns[vIndex].Position], vValue.AsInteger);
							Modified = true;
						}
						vIndex++;
					} while (vIndex != vLastIndex + 1);
			}
		}
		
		protected internal override string GetFileExtension()
		{
			string Result = SessionManager.Settings.RowExtension;
			return Result;
		}

		
		protected internal override string GetBufferName()
		{
			string Result = "row";
			return Result;
		}

		
		protected internal override TEDBTableFileBuffer CreateBuffer()
		{
			TEDBTableFileBuffer Result = new TEDBRowsetRow(this);
			return Result;
		}

		
		/// <summary>
		/// Derives the cached row count from the row buffer budget, with a floor of 64. For
		/// example, 32768 / 256 gives 128, while 8192 / 256 = 32 is raised to 64.
		/// </summary>
		protected internal override int CalculateMaxBufferCount()
		{
			int Result = edbmath.Max(TableManager.Table.MaxRowBufferSize / BufferSize, 64);
			return Result;
		}

		
		/// <summary>
		/// CheckMaxBuffers adds this reserved header space to the row area when testing the file
		/// size limit.
		/// </summary>
		protected internal override int GetAvailableHeaderSize()
		{
			int Result;
			if (TableManager.Table.SystemObject)
				Result = 1024;
			else
				Result = 16384;
			return Result;
		}

		
		protected internal override int GetActualHeaderSize()
		{
			int Result = base.GetActualHeaderSize();
			// The 21 bytes are the fields WriteHeader adds: three 4-byte integers, one byte and
			// the 8-byte timestamp (12 + 1 + 8). Each column then adds 4 bytes for its FLastValues
			// slot.
			Result = Result + 21 + (TableManager.Table.Columns.Count << 2);
			// The total is then passed through BlockOffset with a block of 8.
			Result = edbcommon.BlockOffset(Result, 8);
			return Result;
		}

		
		protected internal override void CheckMaxBuffers()
		{
			// Rejects growth once the header plus NextNumber rows would pass
			// MaximumLockedFileSize. That keeps row data below the offset where LockRow places its
			// per-row lock bytes. The long casts keep the product from overflowing int.
			if (AvailableHeaderSize + (long) (FNextNumber) * (long) (BufferSize) > (long) (FTableManager.FileManager.MaximumLockedFileSize))
			{
				int Code = 407;
				string Message = edbstring.FormatString("The %s %s is full (%s)", new string[] {FTableManager.Table.TypeName, FTableManager.Table.Name, FullFileName});
				throw new EEDBException(Code, Message);
			}
		}

		
		protected internal override void Initialize()
		{
			base.Initialize();
			FRowCount = 0;
			FLastRowID = 0;
			FLastVersion = 0;
			FStatus = (byte) 0;
			FUpdated = edbdatetime.CurrentTimeStamp(false);
			// ReadHeader fills this array without allocating it, so Initialize must run first to
			// size it to the column count.
			FLastValues = new int[TableManager.Table.Columns.Count];
			int vColumnIndex = TableManager.Table.Columns.Count - 1;
			// Runs from the last column down to 0; the post-decrement in the condition stops right
			// after slot 0 is filled.
			if (vColumnIndex >= 0)
				do
					FLastValues[vColumnIndex] = TableManager.Table.Columns[vColumnIndex].SeedValue;
				while (vColumnIndex-- != 0);
		}

		
		/// <summary>
		/// Reads the fields in exactly the order WriteHeader writes them; changing either one also
		/// means changing GetActualHeaderSize.
		/// </summary>
		protected internal override void ReadHeader()
		{
			base.ReadHeader();
			TEDBMemoryStream vStream = HeaderStream;
			FRowCount = vStream.ReadInteger();
			FLastRowID = vStream.ReadInteger();
			FLastVersion = vStream.ReadInteger();
			FStatus = vStream.ReadByte();
			FUpdated = vStream.ReadLargeInt();
			int vIndex = 0;
			int vLastIndex = TableManager.Table.Columns.Count - 1;
			if (vLastIndex >= 0)
				do
					FLastValues[vIndex++] = vStream.ReadInteger();
				while (vIndex <= vLastIndex);
		}

		
		protected internal override void WriteHeader(bool IncCounter = true)
		{
			base.WriteHeader(IncCounter);
			// Each header write stamps the current time into FUpdated before the fields go out.
			FUpdated = edbdatetime.CurrentTimeStamp(false);
			TEDBMemoryStream vStream = HeaderStream;
			vStream.WriteInteger(FRowCount);
			vStream.WriteInteger(FLastRowID);
			vStream.WriteInteger(FLastVersion);
			vStream.WriteByte(FStatus);
			vStream.WriteLargeInt(FUpdated);
			int vIndex = 0;
			int vLastIndex = TableManager.Table.Columns.Count - 1;
			if (vLastIndex >= 0)
				do
					vStream.WriteInteger(FLastValues[vIndex++]);
				while (vIndex <= vLastIndex);
		}

		
		/// <summary>
		/// Takes the row ID, version and status counters from another rowset manager, but not
		/// FRowCount; the cast throws if the source is some other kind of manager.
		/// </summary>
		protected internal override void CopyHeader(TEDBTableFileManager SourceManager)
		{
			FLastRowID = ((TEDBRowsetManager) SourceManager).FLastRowID;
			FLastVersion = ((TEDBRowsetManager) SourceManager).FLastVersion;
			FStatus = ((TEDBRowsetManager) SourceManager).FStatus;
			TEDBColumn vSourceColumn;
			int vIndex = 0;
			TEDBBaseTable vTable = TableManager.Table;
			int vLastIndex = vTable.Columns.Count - 1;
			if (vLastIndex >= 0)
				do
				{
					vSourceColumn = vTable.Columns[vIndex];
					// An identity value carries over only if the column had an old position, is
					// not set to restart, and is identity in both tables. For example, an identity
					// column moved from position 3 to 1 takes source slot 3 into slot 1; all other
					// slots keep their Initialize seeds.
					if ((vSourceColumn.OldPosition != -1) && !vSourceColumn.AlterRestartIdentity && vSourceColumn.Identity && ((TEDBRowsetManager) SourceManager).TableManager.Table.Columns[vSourceColumn.OldPosition].Identity)
						FLastValues[vIndex] = ((TEDBRowsetManager) SourceManager).FLastValues[vSourceColumn.OldPosition];
					vIndex++;
				} while (vIndex != vLastIndex + 1);
			FModified = true;
		}

		
		protected internal override int GetBufferSize()
		{
			int Result = TableManager.Table.RowsetRowSize;
			return Result;
		}

		
		protected internal override int GetBufferStreamSize()
		{
			int Result = TableManager.Table.RowsetRowSize;
			return Result;
		}

		
		/// <summary>
		/// Runs only after base verification succeeds. Pass one follows the free chain and pass two
		/// scans rows 1 to LastNumber; when CheckProgressInterval returns false, the scan and the
		/// header checks stop.
		/// </summary>
		protected internal override bool VerifyBuffers(ref bool FoundErrors, bool RepairErrors = false)
		{
			bool Result = false;
			TEDBRowsetRow vRowsetRow;
			int vIndex, vColumnIndex;
			Result = base.VerifyBuffers(ref FoundErrors, RepairErrors);
			if (Result)
			{
				int vActualRowCount = 0;
				int vActualLastRowID = 0;
				int vActualLastVersion = 0;
				int[] vMaxLastValues = new int[TableManager.Table.Columns.Count];
				vColumnIndex = TableManager.Table.Columns.Count - 1;
				if (vColumnIndex >= 0)
					do
						vMaxLastValues[vColumnIndex] = 0;
					while (vColumnIndex-- != 0);
				TEDBLocalSessionManager vSessionManager = SessionManager;
				vSessionManager.VerifyStatus(0, TableManager.Table, "Verifying rows (structure-only)");
				vSessionManager.StartProgress();
				try
				{
					// Records the free rows already visited, so the walk stops when the chain
					// revisits a row.
					TEDBSparseBitmap vUsageBitmap = new TEDBSparseBitmap(true, true, 0);
					bool vFreeListReset = false;
					try
					{
						vUsageBitmap.BitCount = LastNumber;
						vIndex = NextFreeNumber;
						// The walk ends at 0 (end of chain), at a number outside 1..LastNumber, or
						// at a row seen before.
						while ((vIndex > 0) && (vIndex <= LastNumber) && !vUsageBitmap.BitSet(vIndex))
						{
							vRowsetRow = GetRow(vIndex, true, 1, MaxReadAheadBuffers);
							try
							{
								// A chain entry must have status 1. On repair the chain is cut
								// here and its head cleared, and vFreeListReset makes pass two
								// rebuild the chain from every free row.
								if (vRowsetRow.Status != (byte) 1)
								{
									LogVerifyMessage(edbstring.FormatString("Invalid next free %s pointer (%s)", new string[] {BufferName, edbstring.IntToString(vRowsetRow.Number)}), null, RepairErrors);
									FoundErrors = true;
									if (RepairErrors)
									{
										vRowsetRow.NextNumber = 0;
										NextFreeNumber = 0;
										vFreeListReset = true;
									}
								}
								else
									if ((vRowsetRow.NextNumber < 0) || (vRowsetRow.NextNumber > LastNumber + 1))
									{
										LogVerifyMessage(edbstring.FormatString("Invalid next free %s pointer (%s)", new string[] {BufferName, edbstring.IntToString(vRowsetRow.NextNumber)}), null, RepairErrors);
										FoundErrors = true;
										if (RepairErrors)
										{
											vRowsetRow.NextNumber = 0;
											NextFreeNumber = 0;
											vFreeListReset = true;
										}
									}
									else
										if ((vRowsetRow.NextNumber != 0) && vUsageBitmap.BitSet(vRowsetRow.NextNumber))
										{
											LogVerifyMessage(edbstring.FormatString("Recursive next %s pointer (%s)", new string[] {BufferName, edbstring.IntToString(vRowsetRow.NextNumber)}), null, RepairErrors);
											FoundErrors = true;
											if (RepairErrors)
											{
												vRowsetRow.NextNumber = 0;
												NextFreeNumber = 0;
												vFreeListReset = true;
											}
										}
								vUsageBitmap.SetBit(vIndex);
								// After a repair NextNumber is 0, so this also ends the walk.
								vIndex = vRowsetRow.NextNumber;
								Result = vSessionManager.CheckProgressInterval(0);
							}
							finally
							{
								PutRow(vRowsetRow);
							}
						}
					}
					finally
					{
						object vUsageObject = vUsageBitmap;
						edbcommon.FreeAndNil(ref vUsageObject);
						vUsageBitmap = vUsageObject as TEDBSparseBitmap;
					}
					// Records the row IDs already seen, so duplicates can be found.
					TEDBSparseBitmap vValueBitmap = new TEDBSparseBitmap(true, true, 0);
					TEDBRowsetRowValues vRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, TableManager.Table.Columns, true);
					try
					{
						vIndex = 1;
						while (Result && vIndex <= LastNumber)
						{
							vRowsetRow = GetRow(vIndex, true, 1, MaxReadAheadBuffers);
							try
							{
								// Any status other than 1 is treated as a row in use.
								if (vRowsetRow.Status != (byte) 1)
								{
									vRowValues.Row = vRowsetRow;
									if (vRowsetRow.NextNumber != 0)
									{
										LogVerifyMessage(edbstring.FormatString("Invalid next %s pointer (%s)", new string[] {BufferName, edbstring.IntToString(vRowsetRow.NextNumber)}), null, RepairErrors);
										FoundErrors = true;
										if (RepairErrors)
											vRowsetRow.NextNumber = 0;
									}
									if (vRowsetRow.Version < 0)
									{
										LogVerifyMessage(edbstring.FormatString("Invalid %s %s version (%s)", new string[] {BufferName, edbstring.IntToString(vRowsetRow.Number), edbstring.IntToString(vRowsetRow.Version)}), null, RepairErrors);
										FoundErrors = true;
										if (RepairErrors)
											vRowsetRow.Version = GetLastVersion();
									}
									if (vRowsetRow.UpdateCounter < 0)
									{
										LogVerifyMessage(edbstring.FormatString("Invalid %s %s update counter (%s)", new string[] {BufferName, edbstring.IntToString(vRowsetRow.Number), edbstring.IntToString(vRowsetRow.UpdateCounter)}), null, RepairErrors);
										FoundErrors = true;
										if (RepairErrors)
											vRowsetRow.UpdateCounter = 1;
									}
									// The row ID, read from item 0, must be positive and unique.
									// If two rows hold ID 5, the second is flagged, and on repair
									// it takes a fresh ID from GetLastRowID, which also advances
									// FLastRowID.
									if ((vRowValues.Items[0].AsInteger <= 0) || vValueBitmap.BitSet(vRowValues.Items[0].AsInteger))
									{
										LogVerifyMessage(edbstring.FormatString("Invalid %s %s ID (%s)", new string[] {BufferName, edbstring.IntToString(vRowsetRow.Number), edbstring.IntToString(vRowValues.Items[0].AsInteger)}), null, RepairErrors);
										FoundErrors = true;
										if (RepairErrors)
										{
											vRowValues.Items[0].AsInteger = GetLastRowID();
											vValueBitmap.SetBit(vRowValues.Items[0].AsInteger);
											vRowsetRow.Modified = true;
										}
									}
									else
										vValueBitmap.SetBit(vRowValues.Items[0].AsInteger);
									// Keeps the highest ID seen, which is checked against
									// FLastRowID after the scan.
									vActualLastRowID = edbmath.Max(vActualLastRowID, vRowValues.Items[0].AsInteger);
									if (TableManager.Table.Columns.HasIdentityColumns)
									{
										int vLastColumnIndex = TableManager.Table.Columns.IdentityColumns.Count - 1;
										vColumnIndex = 0;
										if (vLastColumnIndex >= 0)
											do
											{
												TEDBColumn vColumn = TableManager.Table.Columns.IdentityColumns[vColumnIndex];
												vMaxLastValues[vColumn.Position] = edbmath.Max(vMaxLastValues[vColumn.Position], vRowValues.Items[vColumn.Position].AsInteger);
												vColumnIndex++;
											} while (vColumnIndex != vLastColumnIndex + 1);
									}
									vActualRowCount++;
								}
								else
									if (RepairErrors && vFreeListReset)
										SetNextFreeRow(vRowsetRow);
								// Free rows count too when finding the highest version.
								vActualLastVersion = edbmath.Max(vActualLastVersion, vRowsetRow.Version);
								// Reports a percentage; for example, row 50 of 200 gives 25.
								Result = vSessionManager.CheckProgressInterval((int) ((double) vIndex / (double) LastNumber * 100.0));
							}
							finally
							{
								PutRow(vRowsetRow);
							}
							vIndex++;
						}
						if (Result)
						{
							// The row count must match exactly. The last ID, version and identity
							// values need only be at least the highest value found, so a header
							// value above it passes.
							if (FRowCount != vActualRowCount)
							{
								LogVerifyMessage(edbstring.FormatString("Invalid %s count (%s)", new string[] {BufferName, edbstring.IntToString(FRowCount)}), null, RepairErrors);
								if (RepairErrors)
									FRowCount = vActualRowCount;
								FoundErrors = true;
							}
							if (FLastRowID < vActualLastRowID)
							{
								LogVerifyMessage(edbstring.FormatString("Invalid last %s ID (%s)", new string[] {BufferName, edbstring.IntToString(FLastRowID)}), null, RepairErrors);
								if (RepairErrors)
									FLastRowID = vActualLastRowID;
								FoundErrors = true;
							}
							if (FLastVersion < vActualLastVersion)
							{
								LogVerifyMessage(edbstring.FormatString("Invalid last %s version (%s)", new string[] {BufferName, edbstring.IntToString(FLastVersion)}), null, RepairErrors);
								if (RepairErrors)
									FLastVersion = vActualLastVersion;
								FoundErrors = true;
							}
							if (TableManager.Table.Columns.HasIdentityColumns)
							{
								int vLastColumnIndex = TableManager.Table.Columns.IdentityColumns.Count - 1;
								vColumnIndex = 0;
								if (vLastColumnIndex >= 0)
									do
									{
										TEDBColumn vColumn = TableManager.Table.Columns.IdentityColumns[vColumnIndex];
										if (FLastValues[vColumn.Position] < vMaxLastValues[vColumn.Position])
										{
											LogVerifyMessage(edbstring.FormatString("Invalid last %s identity value (%s)", new string[] {BufferName, edbstring.IntToString(FLastValues[vColumn.Position])}), null, RepairErrors);
											if (RepairErrors)
												FLastValues[vColumn.Position] = vMaxLastValues[vColumn.Position];
											FoundErrors = true;
										}
										vColumnIndex++;
									} while (vColumnIndex != vLastColumnIndex + 1);
							}
						}
					}
					finally
					{
						// FreeAndNil takes an object ref, so each local goes through an object
						// variable and is cast back.
						object vRowValuesObject = vRowValues;
						edbcommon.FreeAndNil(ref vRowValuesObject);
						vRowValues = vRowValuesObject as TEDBRowsetRowValues;
						object vValueObject = vValueBitmap;
						edbcommon.FreeAndNil(ref vValueObject);
						vValueBitmap = vValueObject as TEDBSparseBitmap;
					}
				}
				finally
				{
					SessionManager.EndProgress();
				}
			}
			return Result;
		}

		
		[Browsable(false)]
		public int RowCount
		{
			get	{
				int Result = FRowCount;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int LastRowID
		{
			get	{
				int Result = FLastRowID;
				return Result;
			}
			set	{
				SetLastRowID(value);
			}
		}
		
		[Browsable(false)]
		public int LastVersion
		{
			get	{
				int Result = FLastVersion;
				return Result;
			}
			set	{
				SetLastVersion(value);
			}
		}
		
		[Browsable(false)]
		public byte Status
		{
			get	{
				byte Result = FStatus;
				return Result;
			}
			set	{
				SetStatus(value);
			}
		}
		
		[Browsable(false)]
		public long Updated
		{
			get	{
				long Result = FUpdated;
				return Result;
			}
		}

		/// <summary>
		/// Advances FLastRowID by one through WrapIncInteger and returns the new value as the next
		/// ID to use.
		/// </summary>
		public int GetLastRowID()
		{
			FLastRowID = edbmath.WrapIncInteger(FLastRowID, 1);
			int Result = FLastRowID;
			return Result;
		}

		
		public int GetLastVersion()
		{
			FLastVersion = edbmath.WrapIncInteger(FLastVersion, 1);
			int Result = FLastVersion;
			return Result;
		}

		
		/// <summary>
		/// Steps the column's slot by its IncrementValue; for example, last 10 with increment 5
		/// returns 15. Index is the column position.
		/// </summary>
		public int GetLastValue(int Index)
		{
			FLastValues[Index] = edbmath.WrapIncInteger(FLastValues[Index], (FTableManager.Table.Columns[Index].IncrementValue));
			int Result = FLastValues[Index];
			return Result;
		}

		
		/// <summary>
		/// Overwrites the slot directly, so unlike SetLastValues it can lower the value.
		/// </summary>
		public void SetLastValue(int Index, int Value)
		{
			FLastValues[Index] = Value;
			Modified = true;
		}

		
		public void SetRowCount(int Value)
		{
			FRowCount = Value;
			Modified = true;
		}

		
		public void IncRowCount()
		{
			FRowCount++;
			Modified = true;
		}

		
		public void DecRowCount()
		{
			FRowCount--;
			Modified = true;
		}

		
		public virtual TEDBRowsetRow CreateNewRow()
		{
			TEDBRowsetRow Result = (TEDBRowsetRow) CreateBuffer();
			return Result;
		}

		
		public virtual TEDBRowsetRow GetRow(int RowNumber, bool ReadAhead, int Direction, int ReadAheadRows)
		{
			TEDBRowsetRow Result;
			bool vFoundChanges = false;
			Result = GetRow(RowNumber, ReadAhead, Direction, ReadAheadRows, ref vFoundChanges);
			return Result;
		}

		
		public virtual TEDBRowsetRow GetRow(int RowNumber, bool ReadAhead, int Direction, int ReadAheadRows, ref bool FoundChanges)
		{
			TEDBRowsetRow Result = (TEDBRowsetRow) GetBuffer(RowNumber, ReadAhead, Direction, ReadAheadRows, ref FoundChanges);
			return Result;
		}

		
		/// <summary>
		/// Pops the head of the free chain, so the caller must know NextFreeNumber names a free
		/// row. Initialize on the row turns status 1 into 4.
		/// </summary>
		public virtual TEDBRowsetRow GetNextFreeRow()
		{
			TEDBRowsetRow Result = GetRow(NextFreeNumber, false, 0, 1);
			NextFreeNumber = Result.NextNumber;
			Result.Initialize();
			return Result;
		}

		
		/// <summary>
		/// Pushes the row onto the free chain. When NextFreeNumber equals NextNumber the chain
		/// counts as empty and the row's next is set to 0. For example, with head 7, freeing row 3
		/// gives row 3 next 7 and head 3.
		/// </summary>
		public virtual void SetNextFreeRow(TEDBRowsetRow FreeRow)
		{
			if (NextFreeNumber != NextNumber)
				FreeRow.NextNumber = NextFreeNumber;
			else
				FreeRow.NextNumber = 0;
			NextFreeNumber = FreeRow.Number;
		}

		
		public virtual void PutRow(TEDBRowsetRow Row)
		{
			PutBuffer(Row);
		}

		
		public bool LockRow(int RowNumber)
		{
			TEDBFileStream vStream = FileStream;
			// Locks one byte at MaximumLockedFileSize + RowNumber, past the data limit
			// CheckMaxBuffers enforces, so each row gets its own lock byte; UnlockRow releases the
			// same offset.
			bool Result = vStream.LockRegion(TableManager.FileManager.MaximumLockedFileSize + RowNumber, 1L, true);
			return Result;
		}

		
		public bool UnlockRow(int RowNumber)
		{
			TEDBFileStream vStream = FileStream;
			bool Result = vStream.LockRegion(TableManager.FileManager.MaximumLockedFileSize + RowNumber, 1L, false);
			return Result;
		}

		
		/// <summary>
		/// Keeps FLastVersion across the base reset, so versions issued after emptying continue
		/// from the old counter.
		/// </summary>
		public override void Empty()
		{
			int vLastVersion = FLastVersion;
			base.Empty();
			FLastVersion = vLastVersion;
		}
		static TEDBRowsetManager()
		{
			// Runs the edblocal unit's class constructor before this class is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		public TEDBRowsetManager(TEDBTableManager Owner) : base(Owner)
		{
		}

		#region " unit edblocal Unit VTable "
		/// <summary>
		/// Its static constructor stores one instance in alk. Each instance records
		/// TEDBRowsetManager's type handle and parent entry, and xg builds a new TEDBRowsetManager
		/// for the given owner.
		/// </summary>
		[ComVisible(false)][CLSCompliant(false)]
		public class oy : TEDBTableFileManager.nj
		{
			public new static TEDBRowsetManager.oy alk;
			public oy() : base()
			{
				FInstanceTypeHandle = typeof(TEDBRowsetManager).TypeHandle;
				FClassParent = TEDBTableFileManager.nj.ajx;
			}
			static oy()
			{
				alk = new TEDBRowsetManager.oy();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRowsetManager).TypeHandle);
			}
			public override object xg(TEDBTableManager Owner)
			{
				object Result;
				Result = new TEDBRowsetManager(Owner);
				return Result;
			}
		}
		#endregion
	}
}
