/*
 * Manages one fixed-size index page held in a raw byte stream. The page has a header, then a
 * packed array of fixed-width key entries, and, when the owning index allows duplicate keys, a
 * second packed array of 8-byte row IDs grouped by key. Every key read goes through one reusable
 * key object that GetKey repositions over the stream, so the indexer returns the same object each
 * time. Insert, Delete, Split and Merge edit the stream in place and keep FKeyCount, FRowCount,
 * FTotalPageSize and the per-key prefix sums in FKeyRowCounts in step, then mark the page modified
 * and update the manager's counters. Initialize and Load run SetupPageSizes before reading any
 * key, because every offset depends on the sizes it sets.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Borland.Delphi;
using Borland.Delphi.System;

using edbcommon;
using edbconfig;
using edbvalue;
using edbcommon.Units;
using edbstring.Units;
using edbconfig.Units;
using edbvalue.Units;
using edbinterface.Units;
using edblocal.Units;

namespace edblocal
{
	#region TEDBIndexPage
	[TUnitName("edblocal")]
	public class TEDBIndexPage : TEDBTableFileBuffer
	{
		#region Fields
		internal TEDBIndexManager FIndexManager;
		internal TEDBIndex FOwnerIndex;
		internal byte FPageType;
		internal int FHeaderSize;
		internal int FKeyStreamSize;
		internal int FRowIDStreamSize;
		internal int FPriorNumber;
		internal ushort FKeyCount;
		internal ushort FRowCount;
		/// <summary>
		/// Allocated length of FKeyRowCounts; it only grows, in blocks of 32.
		/// </summary>
		internal int FKeyRowCountsCapacity;
		/// <summary>
		/// For duplicate-key indexes, entry k holds the number of row IDs stored for keys 0..k-1,
		/// so key k's row IDs start at that index in the row ID area. Example: keys with 2, 1 and 3
		/// rows give 0, 2, 3.
		/// </summary>
		internal int[] FKeyRowCounts;
		/// <summary>
		/// Bytes in use: the header, plus the key area, plus the row ID area for duplicate-key
		/// indexes. Overflowed compares this against the buffer size.
		/// </summary>
		internal int FTotalPageSize;
		/// <summary>
		/// The single cursor key returned by the indexer. GetKey only moves it by updating
		/// FPageOffset and FRowIDPageOffset, so each indexer call repositions any reference
		/// obtained earlier.
		/// </summary>
		internal TEDBIndexKey FKey;
		internal int FPageOffset;
		/// <summary>
		/// Byte offset of the current row ID entry; 0 for unique-key indexes.
		/// </summary>
		internal int FRowIDPageOffset;
		#endregion

		#region Properties

		[Browsable(false)]
		public TEDBIndexManager IndexManager
		{
			get { return FIndexManager; }
		}

		[Browsable(false)]
		public TEDBIndex OwnerIndex
		{
			get { return FOwnerIndex; }
		}

		[Browsable(false)]
		public byte PageType
		{
			get { return FPageType; }
			set { SetPageType(value); }
		}

		[Browsable(false)]
		public int PriorNumber
		{
			get { return FPriorNumber; }
			set { SetPriorNumber(value); }
		}

		[Browsable(false)]
		public ushort KeyCount
		{
			get { return FKeyCount; }
			set { SetKeyCount(value); }
		}

		[Browsable(false)]
		public ushort RowCount
		{
			get { return FRowCount; }
		}

		/// <summary>
		/// Both indices only position the shared key, and the same object comes back for every
		/// call. Read what you need from one key before asking for another on the same page.
		/// </summary>
		[Browsable(false)]
		[IndexerName("Keys")]
		public TEDBIndexKey this [int KeyIndex, int RowIDIndex]
		{
			get { return GetKey(KeyIndex, RowIDIndex); }
		}

		[Browsable(false)]
		public TEDBIndexKey FirstKey
		{
			get { return GetFirstKey(); }
		}

		[Browsable(false)]
		public TEDBIndexKey SecondKey
		{
			get { return GetSecondKey(); }
		}

		[Browsable(false)]
		public TEDBIndexKey LastKey
		{
			get { return GetLastKey(); }
		}

		[Browsable(false)]
		public int TotalPageSize
		{
			get { return FTotalPageSize; }
			set { FTotalPageSize = value; }
		}

		[Browsable(false)]
		public int[] KeyRowCounts
		{
			get { return FKeyRowCounts; }
			set { FKeyRowCounts = value; }
		}

		[Browsable(false)]
		public int KeyStreamSize
		{
			get { return FKeyStreamSize; }
		}

		[Browsable(false)]
		public int RowIDStreamSize
		{
			get { return FRowIDStreamSize; }
		}

		[Browsable(false)]
		public int MaxKeyCount
		{
			get { return GetMaxKeyCount(); }
		}

		[Browsable(false)]
		public int MinKeyCount
		{
			get { return GetMinKeyCount(); }
		}

		[Browsable(false)]
		public bool Overflowed
		{
			get { return GetOverflowed(); }
		}

		[Browsable(false)]
		public bool Underflowed
		{
			get { return GetUnderflowed(); }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Frees the cursor key before the base buffer. The Disposed_ flag makes repeated calls do
		/// nothing.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				object Obj = FKey;
				edbcommon.Units.edbcommon.FreeAndNil(ref Obj);
				FKey = (TEDBIndexKey)Obj;
				
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		/// <summary>
		/// Copies the base buffer and then the header counters from another page; the index manager
		/// reference is not copied. For duplicate-key indexes the prefix array is resized first, so
		/// Array.Copy has room for FKeyCount entries. A new cursor key is then created with this
		/// page as its argument.
		/// </summary>
		public virtual void Assign(TEDBIndexPage FromPage)
		{
			base.Assign(FromPage);

			FOwnerIndex = FromPage.FOwnerIndex;
			FPageType = FromPage.FPageType;
			FHeaderSize = FromPage.FHeaderSize;
			FKeyStreamSize = FromPage.FKeyStreamSize;
			FRowIDStreamSize = FromPage.FRowIDStreamSize;
			FPriorNumber = FromPage.FPriorNumber;
			FKeyCount = FromPage.FKeyCount;
			FRowCount = FromPage.FRowCount;
			FTotalPageSize = FromPage.FTotalPageSize;
			
			if (!FOwnerIndex.UniqueKeys)
			{
				ResizeKeyRowCounts();
				
				Array.Copy(FromPage.FKeyRowCounts, 0, FKeyRowCounts, 0, FKeyCount);
			}
			
			object Obj = FKey;
			edbcommon.Units.edbcommon.FreeAndNil(ref Obj);
			FKey = (TEDBIndexKey)Obj;
			FKey = new TEDBIndexKey(this);
		}

		/// <summary>
		/// Pages match only when the base comparison succeeds, the header counters agree, and row 0
		/// of each key compares equal (partial length 0, case-sensitive).
		/// </summary>
		public virtual bool Compare(TEDBIndexPage PageToCompare)
		{
			bool Result = base.Compare(PageToCompare);
			if (Result)
			{
				if ((FPageType != PageToCompare.FPageType) || (FPriorNumber != PageToCompare.FPriorNumber) || (FKeyCount != PageToCompare.FKeyCount) || (FRowCount != PageToCompare.FRowCount))
					Result = false;

				else
				{
					int FromIndex;
					int ToIndex = FKeyCount - 1;
					for (FromIndex = 0; FromIndex <= ToIndex; FromIndex++)
					{
						if (this[FromIndex, 0].Compare(PageToCompare[FromIndex, 0], 0, false) != 0)
						{
							Result = false;
							break;
						}
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// Resets to an empty type 3 page of the manager's active index. SetupPageSizes follows the
		/// type assignment because the header size depends on it. The recalculations leave
		/// FRowCount at 0 and FTotalPageSize at the header size.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			
			FOwnerIndex = FIndexManager.ActiveIndex;
			FPageType = 3;
			SetupPageSizes();
			FPriorNumber = 0;
			FKeyCount = 0;
			FRowCount = 0;
			
			object Obj = FKey;
			edbcommon.Units.edbcommon.FreeAndNil(ref Obj);
			FKey = (TEDBIndexKey)Obj;
			FKey = new TEDBIndexKey(this);
			
			if (!FOwnerIndex.UniqueKeys)
				ResizeKeyRowCounts();

			RecalculateKeyRowCounts();
			RecalculateTotalPageSize();
		}

		/// <summary>
		/// After the base data comes the page type byte, then the prior number only for types above
		/// 1, then the key count. Those 4 bytes of prior number are the difference between the 7-
		/// and 11-byte header sizes in SetupPageSizes.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream)
		{
			base.Save(Stream);

			Stream.WriteByte(FPageType);
			if (FPageType > 1)
				Stream.WriteInteger(FPriorNumber);

			Stream.WriteWord(FKeyCount);
		}

		/// <summary>
		/// Reads the header in Save's order. Row counts and total size are not stored. They are
		/// rebuilt from the key entries, which needs the entry sizes from SetupPageSizes and a
		/// prefix array sized for the loaded key count.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);

			FPageType = Stream.ReadByte();
			SetupPageSizes();
			if (FPageType > 1)
				FPriorNumber = Stream.ReadInteger();

			FKeyCount = Stream.ReadWord();
			if (!FOwnerIndex.UniqueKeys)
				ResizeKeyRowCounts();

			RecalculateKeyRowCounts();
			RecalculateTotalPageSize();
		}

		/// <summary>
		/// Counts consecutive entries, up to MaxReadAhead, whose Number values step by exactly one.
		/// It starts at the given position and moves forward when Direction is 1, backward
		/// otherwise. The start entry always counts. Example forward: Numbers 10, 11, 12, 15 give
		/// 3. Going forward it moves to the next key once the row position reaches the current
		/// key's row count; going backward it jumps to the previous key's last row.
		/// </summary>
		public int GetReadAhead(int StartingKeyNumber, int StartingRowIDNumber, int Direction, int MaxReadAhead)
		{
			int LastKeyNumber, KeyNumber, RowIDNumber;
			int Result = 0;
			int FirstRowCount;
			TEDBIndexKey NextKey, PriorKey;

			if (FKeyCount == 0)
				FIndexManager.CorruptError(edbstring.Units.edbstring.FormatString("The %s is empty", new string[] { FIndexManager.BufferName }));

			KeyNumber = StartingKeyNumber;
			RowIDNumber = StartingRowIDNumber;
			
			if (Direction == 1)
			{
				NextKey = this[KeyNumber, RowIDNumber];
				// Starting one below the first Number makes the first loop test succeed.
				LastKeyNumber = NextKey.Number - 1;
				FirstRowCount = NextKey.RowCount;
				while ((KeyNumber < KeyCount) && (Result < MaxReadAhead) && (LastKeyNumber == (this[KeyNumber, RowIDNumber].Number - 1)))
				{
					++LastKeyNumber;
					++Result;
					
					RowIDNumber = RowIDNumber + 1;
					if (RowIDNumber == FirstRowCount)
					{
						KeyNumber = KeyNumber + 1;
						RowIDNumber = 0;
						if (KeyNumber < FKeyCount)
							FirstRowCount = this[KeyNumber, 0].RowCount;
					}
				}
			}
			else
			{
				PriorKey = this[KeyNumber, RowIDNumber];
				LastKeyNumber = PriorKey.Number + 1;
				while ((KeyNumber >= 0) && (Result < MaxReadAhead) && (LastKeyNumber == (this[KeyNumber, RowIDNumber].Number + 1)))
				{
					--LastKeyNumber;
					++Result;
					
					RowIDNumber = RowIDNumber - 1;
					if (RowIDNumber < 0)
					{
						KeyNumber = KeyNumber - 1;
						if (KeyNumber >= 0)
							RowIDNumber = this[KeyNumber, 0].RowCount - 1;
					}
				}
			}
			return Result;
		}

		protected internal override int GetHeaderSize()
		{
			return FHeaderSize;
		}

		protected internal int PageOffset
		{
			get { return FPageOffset; }
		}

		protected internal int RowIDPageOffset
		{
			get { return FRowIDPageOffset; }
		}

		/// <summary>
		/// Steps the position backwards with DecKey until it lies inside the page. If the key
		/// number is at or past FKeyCount, it steps until the key number is valid. Otherwise it
		/// steps until the row position is below that key's row count.
		/// </summary>
		protected internal void AdjustKey(ref int KeyNumber, ref int RowIDNumber)
		{
			if (KeyNumber >= FKeyCount)
			{
				while (KeyNumber >= FKeyCount)
					DecKey(ref KeyNumber, ref RowIDNumber);
			}
			else if (RowIDNumber >= this[KeyNumber, 0].RowCount)
			{
				while (RowIDNumber >= this[KeyNumber, 0].RowCount)
					DecKey(ref KeyNumber, ref RowIDNumber);
			}
		}

		/// <summary>
		/// Moves to the next row of the same key, or to row 0 of the next key. Returns false and
		/// leaves the position unchanged on the last row of the last key.
		/// </summary>
		protected internal bool IncKey(ref int KeyNumber, ref int RowIDNumber)
		{
			bool Result = true;
			
			if (RowIDNumber == this[KeyNumber, 0].RowCount - 1)
			{
				if (KeyNumber < FKeyCount - 1)
				{
					KeyNumber = KeyNumber + 1;
					RowIDNumber = 0;
				}
				else
					Result = false;
			}
			else
				RowIDNumber = RowIDNumber + 1;
			
			return Result;
		}

		/// <summary>
		/// Moves to the previous row, or to the last row of the previous key. Returns false at key
		/// 0, row 0 without moving.
		/// </summary>
		protected internal bool DecKey(ref int KeyNumber, ref int RowIDNumber)
		{
			bool Result = true;
			
			if (RowIDNumber == 0)
			{
				if (KeyNumber > 0)
				{
					KeyNumber = KeyNumber - 1;
					RowIDNumber = this[KeyNumber, 0].RowCount - 1;
				}
				else
					Result = false;
			}
			else
				RowIDNumber = RowIDNumber - 1;
			
			return Result;
		}

		/// <summary>
		/// A new type can change the header size, so sizes are recomputed. The stream contents are
		/// not moved here.
		/// </summary>
		internal void SetPageType(byte Value)
		{
			if (Value != FPageType)
			{
				FPageType = Value;
				SetupPageSizes();
				Modified = true;
			}
		}

		/// <summary>
		/// Types 0 and 1 have a 7-byte header, higher types 11 bytes. A key entry is the index key
		/// size plus 4 bytes for unique keys, or plus 2 bytes otherwise, with one 8-byte row ID per
		/// row. Example: key size 20 gives 24-byte entries, or 22-byte entries plus 8-byte row IDs.
		/// </summary>
		internal void SetupPageSizes()
		{
			if (FPageType < 2)
				FHeaderSize = 7;

			else
				FHeaderSize = 11;

			if (FOwnerIndex.UniqueKeys)
			{
				FKeyStreamSize = FOwnerIndex.IndexColumns.KeySize + sizeof(int);
				FRowIDStreamSize = 0;
			}
			else
			{
				FKeyStreamSize = FOwnerIndex.IndexColumns.KeySize + sizeof(ushort);
				FRowIDStreamSize = sizeof(long);
			}
		}

		internal void SetPriorNumber(int Value)
		{
			if (Value != FPriorNumber)
			{
				FPriorNumber = Value;
				Modified = true;
			}
		}
		
		/// <summary>
		/// Only the count and the prefix array capacity change. Key entries and prefixes are left
		/// for the caller to fill.
		/// </summary>
		internal void SetKeyCount(ushort Value)
		{
			if (Value != FKeyCount)
			{
				FKeyCount = Value;
				if (!FOwnerIndex.UniqueKeys)
					ResizeKeyRowCounts();

				Modified = true;
			}
		}

		/// <summary>
		/// Key k sits at header + k * key entry size. Row IDs follow the whole key area, at the
		/// key's prefix plus the row index. Example: header 11, 22-byte entries, 5 keys, prefix 3,
		/// row 1 give a row ID offset of 11 + 110 + 4 * 8 = 153.
		/// </summary>
		internal TEDBIndexKey GetKey(int KeyIndex, int RowIDIndex)
		{
			FPageOffset = FHeaderSize + (KeyIndex * FKeyStreamSize);
			if (FOwnerIndex.UniqueKeys)
				FRowIDPageOffset = 0;

			else
				FRowIDPageOffset = FHeaderSize + (FKeyCount * FKeyStreamSize) + ((FKeyRowCounts[KeyIndex] + RowIDIndex) * FRowIDStreamSize);

			return FKey;
		}

		internal TEDBIndexKey GetFirstKey()
		{
			return this[0, 0];
		}

		internal TEDBIndexKey GetSecondKey()
		{
			return this[1, 0];
		}

		/// <summary>
		/// The inner indexer call runs first and reads the last key's row count. The outer call
		/// then moves the shared key onto that key's last row.
		/// </summary>
		internal TEDBIndexKey GetLastKey()
		{
			return this[FKeyCount - 1, this[FKeyCount - 1, 0].RowCount - 1];
		}

		/// <summary>
		/// Entries that fit after the header. Example: a 4096-byte buffer, 11-byte header and 22 +
		/// 8 bytes per entry give (4096 - 11) / 30 = 136.
		/// </summary>
		internal int GetMaxKeyCount()
		{
			return (TableFileManager.BufferSize - FHeaderSize) / (FKeyStreamSize + FRowIDStreamSize);
		}

		internal int GetMinKeyCount()
		{
			return MaxKeyCount / 2;
		}
		
		/// <summary>
		/// True when the space left in this buffer can hold the other page's used bytes, including
		/// its header.
		/// </summary>
		internal bool CanMerge(TEDBIndexPage MergePage)
		{
			return (TableFileManager.BufferSize - FTotalPageSize) >= MergePage.TotalPageSize;
		}

		internal bool GetOverflowed()
		{
			return FTotalPageSize > TableFileManager.BufferSize;
		}

		/// <summary>
		/// Compares the row count, not the key count, with half the maximum.
		/// </summary>
		internal bool GetUnderflowed()
		{
			return FRowCount < MinKeyCount;
		}

		/// <summary>
		/// For unique-key indexes this is the key number itself. Otherwise it is the 1-based count
		/// of rows up to and including the given row, so prefix 3 and row 1 give 5.
		/// </summary>
		internal int GetRowCountForKey(int KeyNumber, int RowIDNumber)
		{
			int Result;
			if (FOwnerIndex.UniqueKeys)
			{
				Result = KeyNumber;
			}
			else
			{
				Result = FKeyRowCounts[KeyNumber] + RowIDNumber + 1;
			}
			return Result;
		}
		
		/// <summary>
		/// Needs FKeyCount and FRowCount to be current. The row ID area counts only for
		/// duplicate-key indexes.
		/// </summary>
		internal void RecalculateTotalPageSize()
		{
			if (FOwnerIndex.UniqueKeys)
			{
				FTotalPageSize = FHeaderSize + (FKeyCount * FKeyStreamSize);
			}
			else
			{
				FTotalPageSize = FHeaderSize + (FKeyCount * FKeyStreamSize) + (FRowCount * FRowIDStreamSize);
			}
		}

		internal void SetKeyRowCountsCapacity(int Value)
		{
			// Key row counts are allocated in blocks of 32
			Value = edbcommon.Units.edbcommon.BlockOffset(Value, 32);
			// Only enlarges. A smaller request keeps the existing array and contents; a larger one
			// allocates a new array and copies the old entries.
			if (Value > FKeyRowCountsCapacity)
			{
				int[] P = FKeyRowCounts;
				int[] T = new int[Value < 0 ? 0 : Value];
				if ((Value > 0) && (P != null))
				{
					int I;
					if (P.Length > Value)
					{
						I = Value;
					}
					else
					{
						I = P.Length;
					}
					if (I > 0)
					{
						Array.Copy(P, 0, T, 0, I);
					}
				}
				FKeyRowCounts = T;
				FKeyRowCountsCapacity = Value;
			}
		}

		internal void ResizeKeyRowCounts()
		{
			SetKeyRowCountsCapacity(FKeyCount);
		}	
		
		/// <summary>
		/// For unique-key indexes, each key is one row. Otherwise the loop walks the keys in order
		/// and stores the running total before adding each key's row count. This rebuilds both the
		/// prefix array and FRowCount from the stream. Example: row counts 2, 1, 3 give prefixes 0,
		/// 2, 3 and FRowCount 6.
		/// </summary>
		internal void RecalculateKeyRowCounts()
		{
			int KeyNumber;
			if (FOwnerIndex.UniqueKeys)
			{
				FRowCount = FKeyCount;
			}
			else
			{
				FRowCount = 0;
				int FromIndex = 0;
				int ToIndex = FKeyCount - 1;
				KeyNumber = FromIndex;
				if (ToIndex >= KeyNumber)
				{
					do
					{
						FKeyRowCounts[KeyNumber] = FRowCount;
						FRowCount += (ushort)this[KeyNumber, 0].RowCount;
						KeyNumber++;
					} 
					while (KeyNumber != ToIndex + 1);
				}
			}
		}

		/// <summary>
		/// Adds one to the prefix of every key from StartingKeyNumber to the last, after a row ID
		/// was added before them.
		/// </summary>
		internal void IncKeyRowCounts(int StartingKeyNumber)
		{
			int KeyNumber;
			int FromIndex = StartingKeyNumber;
			int ToIndex = FKeyCount - 1;
			KeyNumber = FromIndex;
			if (ToIndex >= KeyNumber)
			{
				do
				{
					FKeyRowCounts[KeyNumber]++;
					KeyNumber++;
				} 
				while (KeyNumber != ToIndex + 1);
			}
		}

		/// <summary>
		/// Runs after FKeyCount was raised, so FKeyCount - 1 - InsertKeyNumber is the old tail
		/// length. The new key keeps the shifted prefix and holds one row, so later prefixes rise
		/// by one. Example: 0, 2, 3 with an insert at 1 becomes 0, 2, 2, 3, then 0, 2, 3, 4.
		/// </summary>
		internal void InsertKeyRowCount(int InsertKeyNumber)
		{
			Array.Copy(FKeyRowCounts, InsertKeyNumber, FKeyRowCounts, InsertKeyNumber + 1, FKeyCount - 1 - InsertKeyNumber);
			IncKeyRowCounts(InsertKeyNumber + 1);
		}

		/// <summary>
		/// An appended key's prefix is the previous key's prefix plus that key's row count, or 0
		/// for the first key.
		/// </summary>
		internal void AddKeyRowCount(int AddKeyNumber)
		{
			if (AddKeyNumber > 0)
			{
				FKeyRowCounts[AddKeyNumber] = FKeyRowCounts[AddKeyNumber - 1] + this[AddKeyNumber - 1, 0].RowCount;
			}
			else
			{
				FKeyRowCounts[AddKeyNumber] = 0;
			}
		}

		/// <summary>
		/// Subtracts one from the prefix of every key from StartingKeyNumber to the last, after one
		/// row ID before them was removed.
		/// </summary>
		internal void DecKeyRowCounts(int StartingKeyNumber)
		{
			int KeyNumber;
			int FromIndex = StartingKeyNumber;
			int ToIndex = FKeyCount - 1;
			KeyNumber = FromIndex;
			if (ToIndex >= KeyNumber)
			{
				do
				{
					FKeyRowCounts[KeyNumber]--;
					KeyNumber++;
				} 
				while (KeyNumber != ToIndex + 1);
			}
		}

		/// <summary>
		/// Runs before FKeyCount is lowered. It shifts the prefixes after the deleted key down one
		/// slot, clears the last slot, and takes one off every prefix from the deleted position on,
		/// because the deleted key held one row.
		/// </summary>
		internal void DeleteKeyRowCount(int DeleteKeyNumber)
		{
			if (DeleteKeyNumber < FKeyCount - 1)
			{
				Array.Copy(FKeyRowCounts, DeleteKeyNumber + 1, FKeyRowCounts, DeleteKeyNumber, FKeyCount - (DeleteKeyNumber + 1));
			}
			FKeyRowCounts[FKeyCount - 1] = 0;
			
			DecKeyRowCounts(DeleteKeyNumber);
		}

		/// <summary>
		/// Binary-searches the prefix array for the key holding a 0-based row position, then takes
		/// the row offset within that key. Example: prefixes 0, 2, 5, 9 and position 3. Key 1 (2
		/// &lt; 3) raises the low bound. Key 2 (5 &gt; 3) ends the search with Comp 1, so the key
		/// steps back to 1 and the row is 3 - 2 = 1.
		/// </summary>
		internal void GetPositionForRowCount(int PositionRowCount, ref int KeyNumber, ref int RowIDNumber)
		{
			int KeysLow = 0;
			int KeysHigh = FKeyCount - 1;
			KeyNumber = 0;
			RowIDNumber = 0;
			int Comp = 0;
			if (KeysLow <= KeysHigh)
			{
				do
				{
					KeyNumber = (KeysLow + KeysHigh) / 2;
					if (FKeyRowCounts[KeyNumber] > PositionRowCount)
					{
						Comp = 1;
						KeysHigh = KeyNumber - 1;
					}
					else if (FKeyRowCounts[KeyNumber] < PositionRowCount)
					{
						Comp = -1;
						KeysLow = KeyNumber + 1;
					}
					else
					{
						Comp = 0;
						break;
					}
				}
				while (KeysLow <= KeysHigh);
			}
			if (Comp == 1)
			{
				KeyNumber = KeyNumber - 1;
			}
			
			RowIDNumber = PositionRowCount - FKeyRowCounts[KeyNumber];
		}

		/// <summary>
		/// Only grows the stream, so it can stay larger than FTotalPageSize.
		/// </summary>
		internal void ResizePage(int NewSize)
		{
			if (NewSize > RawStream.Size)
			{
				RawStream.Size = NewSize;
			}
		}
		/// <summary>
		/// Binary-searches the keys for SearchValues and returns the last comparison, where -1
		/// means the page key sorts below the search values. SearchKeyNumber and SearchRowIDNumber
		/// give the match or its neighbour; InsertKeyNumber and InsertRowIDNumber give where a new
		/// entry belongs. When the found key sorts higher, page types below 2 move the search
		/// position to the previous key's last row. When it sorts lower, higher types move to the
		/// next key.
		/// </summary>
		public int Search(TEDBKeyValues SearchValues, int PartialLength, bool CaseInsensitive, ref int SearchKeyNumber, ref int SearchRowIDNumber, ref int InsertKeyNumber, ref int InsertRowIDNumber, [DefaultParameterValue(false)] bool InternalKeyMatch)
		{
			int KeysLow;
			int KeysHigh;
			int Comp;
			int InsertKeysLow;
			int InsertKeysHigh;
			int InsertComp;
			int RowIDLow;
			int RowIDHigh;
			TEDBIndexKey IndexKey;
			
			if (FKeyCount == 0)
				FIndexManager.CorruptError(edbstring.Units.edbstring.FormatString("The %s is empty", new string[] { FIndexManager.BufferName }));

			Comp = 0;
			KeysLow = 0;
			KeysHigh = FKeyCount - 1;
			SearchKeyNumber = 0;
			SearchRowIDNumber = 0;
			InsertKeyNumber = 0;
			InsertRowIDNumber = 0;
			// A range search is used for a partial length, fewer values than the key holds, or a
			// duplicate-key index without a row ID. Equal keys move the upper bound down, so the
			// search homes in on the first key not below SearchValues.
			if ((PartialLength != 0) || (SearchValues.Count < this[SearchKeyNumber, 0].Count) || ((!FOwnerIndex.UniqueKeys) && (SearchValues.RowID == 0)))
			{
				if (KeysLow <= KeysHigh)
				{
					do
					{
						SearchKeyNumber = (KeysLow + KeysHigh) / 2;
						Comp = this[SearchKeyNumber, 0].Compare(SearchValues, PartialLength, CaseInsensitive);
						if (Comp == -1)
						{
							KeysLow = SearchKeyNumber + 1;
						}
						else if ((Comp == 1) || (Comp == 0))
						{
							KeysHigh = SearchKeyNumber - 1;
						}
					}
					while (KeysLow <= KeysHigh);
				}
				if (Comp == 1)
				{
					InsertKeyNumber = SearchKeyNumber;
					if ((FPageType < 2) && (SearchKeyNumber > 0))
					{
						--SearchKeyNumber;
						SearchRowIDNumber = this[SearchKeyNumber, 0].RowCount - 1;
					}
				}
				else if ((Comp == -1) || (Comp == 0))
				{
					// Example: keys A, B, B, C, searching B on a page of type above 1. The last
					// test is key 0 giving -1, so the position steps to key 1 and recompares to 0.
					// The insert search then yields 3.
					if (Comp == -1)
					{
						SearchRowIDNumber = this[SearchKeyNumber, 0].RowCount - 1;
						if ((FPageType > 1) && (SearchKeyNumber < FKeyCount - 1))
						{
							++SearchKeyNumber;
							SearchRowIDNumber = 0;
							Comp = this[SearchKeyNumber, 0].Compare(SearchValues, PartialLength, CaseInsensitive);
						}
					}
					else
					{
						if ((FPageType < 2) && (SearchKeyNumber > 0))
						{
							--SearchKeyNumber;
							SearchRowIDNumber = this[SearchKeyNumber, 0].RowCount - 1;
						}
					}
					// A second binary search, from the found key onward, looks for the first key
					// above SearchValues. Treating equal as below puts the insert point after all
					// equal keys.
					InsertKeysLow = SearchKeyNumber;
					InsertKeysHigh = FKeyCount - 1;
					InsertComp = 1;
					if (InsertKeysLow <= InsertKeysHigh)
					{
						do
						{
							InsertKeyNumber = (InsertKeysLow + InsertKeysHigh) / 2;
							InsertComp = this[InsertKeyNumber, 0].Compare(SearchValues, PartialLength, CaseInsensitive);
							if ((InsertComp == -1) || (InsertComp == 0))
							{
								InsertKeysLow = InsertKeyNumber + 1;
							}
							else if (InsertComp == 1)
							{
								InsertKeysHigh = InsertKeyNumber - 1;
							}
						}
						while (InsertKeysLow <= InsertKeysHigh);
					}
					if ((InsertComp == -1) || (InsertComp == 0))
					{
						InsertKeyNumber = InsertKeyNumber + 1;
					}
				}
			}
			else
			{
				// Exact search stops at the first equal key it meets. With unique keys, the insert
				// point is right after it.
				if (KeysLow <= KeysHigh)
				{
					do
					{
						SearchKeyNumber = (KeysLow + KeysHigh) / 2;
						Comp = this[SearchKeyNumber, 0].Compare(SearchValues, PartialLength, CaseInsensitive);
						if (Comp == 0)
						{
							break;
						}
						if (Comp == -1)
						{
							KeysLow = SearchKeyNumber + 1;
						}
						else if (Comp == 1)
						{
							KeysHigh = SearchKeyNumber - 1;
						}
					}
					while (KeysLow <= KeysHigh);
				}
				if (Comp == 1)
				{
					InsertKeyNumber = SearchKeyNumber;
					if ((FPageType < 2) && (SearchKeyNumber > 0))
					{
						--SearchKeyNumber;
						SearchRowIDNumber = this[SearchKeyNumber, 0].RowCount - 1;
					}
				}
				else if (Comp == -1)
				{
					SearchRowIDNumber = this[SearchKeyNumber, 0].RowCount - 1;
					InsertKeyNumber = SearchKeyNumber + 1;
					if ((FPageType > 1) && (SearchKeyNumber < FKeyCount - 1))
					{
						++SearchKeyNumber;
						SearchRowIDNumber = 0;
						Comp = this[SearchKeyNumber, SearchRowIDNumber].Compare(SearchValues, PartialLength, CaseInsensitive);
					}
				}
				else if (Comp == 0)
				{
					InsertKeyNumber = SearchKeyNumber + 1;
					// For duplicate keys, binary-searches that key's row IDs for
					// SearchValues.RowID. A new row goes after an equal or lower row ID, or at the
					// first higher one.
					if (!FOwnerIndex.UniqueKeys)
					{
						RowIDLow = 0;
						RowIDHigh = this[SearchKeyNumber, 0].RowCount - 1;
						if (RowIDLow <= RowIDHigh)
						{
							do
							{
								SearchRowIDNumber = (RowIDLow + RowIDHigh) / 2;
								IndexKey = this[SearchKeyNumber, SearchRowIDNumber];
								if (IndexKey.RowID < SearchValues.RowID)
								{
									Comp = -1;
									RowIDLow = SearchRowIDNumber + 1;
								}
								else if (IndexKey.RowID > SearchValues.RowID)
								{
									Comp = 1;
									RowIDHigh = SearchRowIDNumber - 1;
								}
								else
								{
									Comp = 0;
									break;
								}
							}
							while (RowIDLow <= RowIDHigh);
						}
						if ((Comp == -1) || (Comp == 0))
						{
							InsertRowIDNumber = SearchRowIDNumber + 1;
						}
						else if (Comp == 1)
						{
							InsertRowIDNumber = SearchRowIDNumber;
							// On types below 2, when the higher row ID is the key's first row, the
							// position moves to the previous key's last row and the insert point
							// to this key, unless InternalKeyMatch is set.
							if (FPageType < 2)
							{
								if (SearchRowIDNumber > 0)
								{
									--SearchRowIDNumber;
								}
								else if (!InternalKeyMatch)
								{
									InsertKeyNumber = SearchKeyNumber;
									if (SearchKeyNumber > 0)
									{
										--SearchKeyNumber;
										SearchRowIDNumber = this[SearchKeyNumber, 0].RowCount - 1;
									}
								}
							}
						}
					}
				}
			}
			return Comp;
		}

		/// <summary>
		/// Adds one entry at positions taken from Search. A new key entry is opened at NewKeyNumber
		/// for unique keys, or when the page is empty or the key at ExistingKeyNumber differs from
		/// NewValues; duplicate keys also get one row ID. Otherwise only a row ID is added to the
		/// existing key. The stream is enlarged before any gap is opened.
		/// </summary>
		public void Insert(TEDBKeyValues NewValues, int NewNumber, int ExistingKeyNumber, int NewKeyNumber, int NewRowIDNumber)
		{
			TEDBIndexKey IndexKey;
			TEDBMemoryStream TS;
			TEDBMemoryStream KS;

			bool IsNewKey = false;
			if (!FOwnerIndex.UniqueKeys)
			{
				if ((FKeyCount == 0) || (this[ExistingKeyNumber, 0].Compare(NewValues, 0, false) != 0))
				{
					IsNewKey = true;
				}
			}
			if (FOwnerIndex.UniqueKeys || IsNewKey)
			{
				if (FOwnerIndex.UniqueKeys)
				{
					ResizePage(FTotalPageSize + FKeyStreamSize);
					// Appending a unique key needs no gap, because the new slot lies just past the
					// key area.
					if (NewKeyNumber == FKeyCount)
					{
						++FKeyCount;
						++FRowCount;
					}
					else
					{
						++FKeyCount;
						++FRowCount;
						
						KS = RawStream;
						KS.Position = FHeaderSize + (NewKeyNumber * FKeyStreamSize);
						KS.InsertSpace(FKeyStreamSize, FTotalPageSize);
					}
					FTotalPageSize += FKeyStreamSize;
				}
				else
				{
					ResizePage(FTotalPageSize + FKeyStreamSize + FRowIDStreamSize);
					// Even when appending, a key gap is opened because the row ID area follows the
					// key area. The new key's only row ID then falls at the end of that area, so
					// no second gap is needed.
					if (NewKeyNumber == FKeyCount)
					{
						++FKeyCount;
						++FRowCount;
						ResizeKeyRowCounts();
						AddKeyRowCount(NewKeyNumber);
						
						KS = RawStream;
						KS.Position = FHeaderSize + (NewKeyNumber * FKeyStreamSize);
						KS.InsertSpace(FKeyStreamSize, FTotalPageSize);
						FTotalPageSize += FKeyStreamSize + FRowIDStreamSize;
					}
					else
					{
						++FKeyCount;
						++FRowCount;
						ResizeKeyRowCounts();
						InsertKeyRowCount(NewKeyNumber);
						
						KS = RawStream;
						KS.Position = FHeaderSize + (NewKeyNumber * FKeyStreamSize);
						KS.InsertSpace(FKeyStreamSize, FTotalPageSize);
						FTotalPageSize += FKeyStreamSize;
						
						TS = RawStream;
						// FKeyCount and the prefix array are already updated, so this is the new
						// key's row ID slot behind the enlarged key area.
						TS.Position = FHeaderSize + (FKeyCount * FKeyStreamSize) + (FKeyRowCounts[NewKeyNumber] * FRowIDStreamSize);
						TS.InsertSpace(FRowIDStreamSize, FTotalPageSize);
						FTotalPageSize += FRowIDStreamSize;
					}
				}
				
				// Writes through the shared key positioned on the new slot. RowCount 1 covers the
				// single row ID.
				IndexKey = this[NewKeyNumber, NewRowIDNumber];
				IndexKey.Assign(NewValues);
				IndexKey.Number = NewNumber;
				IndexKey.RowCount = 1;
			}
			else if (!FOwnerIndex.UniqueKeys)
			{
				++FRowCount;
				ResizePage(FTotalPageSize + FRowIDStreamSize);
				// A row added after the last row of the last key lands at the end of the row ID
				// area, so only the size grows. Any other spot needs later prefixes raised and a
				// gap opened.
				if ((ExistingKeyNumber == (FKeyCount - 1)) && (NewRowIDNumber == this[ExistingKeyNumber, NewRowIDNumber].RowCount))
				{
					FTotalPageSize += FRowIDStreamSize;
				}
				else
				{
					IncKeyRowCounts(ExistingKeyNumber + 1);
					
					TS = RawStream;
					TS.Position = FHeaderSize + (FKeyCount * FKeyStreamSize) + ((FKeyRowCounts[ExistingKeyNumber] + NewRowIDNumber) * FRowIDStreamSize);
					TS.InsertSpace(FRowIDStreamSize, FTotalPageSize);
					FTotalPageSize += FRowIDStreamSize;
				}

				IndexKey = this[ExistingKeyNumber, NewRowIDNumber];
				IndexKey.RowID = NewValues.RowID;
				IndexKey.Number = NewNumber;
				IndexKey.IncRowCount(1);
			}
			// Types above 1 count an external key in the manager and type 1 an internal key. Other
			// types change neither counter.
			if (FPageType > 1)
			{
				FIndexManager.IncExternalKeys();
			}
			else if (FPageType == 1)
			{
				FIndexManager.IncInternalKeys();
			}
			
			Modified = true;
		}

		/// <summary>
		/// Moves the upper part of this page's entries into NewPage, placed right after its header,
		/// then rebuilds both pages' counters. Unique keys split by key count. Duplicate keys split
		/// by row count, which can divide one key's row IDs between the pages.
		/// </summary>
		public void Split(TEDBIndexPage NewPage)
		{
			int MoveKeyCount;
			int DeleteKeyCount;
			TEDBMemoryStream IS;
			TEDBMemoryStream RS;
			int MoveRowCount;
			int KeyNumber = 0;
			int RowIDNumber = 0;
			int FirstKeyCount;
			if (FOwnerIndex.UniqueKeys)
			{
				// Keeps the larger half here: 7 keys leave 4 and move 3.
				KeyNumber = FKeyCount - (FKeyCount >> 1);
				MoveKeyCount = FKeyCount - KeyNumber;
				IS = RawStream;
				IS.Position = FHeaderSize + (KeyNumber * FKeyStreamSize);
				NewPage.RawStream.Position = FHeaderSize;
				IS.MoveTo(NewPage.RawStream, MoveKeyCount * FKeyStreamSize);
				NewPage.KeyCount = (ushort)MoveKeyCount;
				NewPage.RecalculateKeyRowCounts();
				NewPage.RecalculateTotalPageSize();
				NewPage.Modified = true;
				FKeyCount = (ushort)KeyNumber;
			}
			else
			{
				// Example: 7 rows with key row counts 2, 1, 4 (prefixes 0, 2, 3). Position 4 is
				// key 2, row 1. One key and 3 row IDs move. Key 2 stays here with 1 row, NewPage's
				// first key gets 3 rows, and no key is deleted.
				GetPositionForRowCount(FRowCount - (FRowCount >> 1), ref KeyNumber, ref RowIDNumber);
				MoveKeyCount = FKeyCount - KeyNumber;
				// A split on a key's first row moves that key entirely and removes it here.
				// Otherwise the key is copied and stays here with its earlier rows.
				if (RowIDNumber == 0)
				{
					DeleteKeyCount = MoveKeyCount;
					FirstKeyCount = KeyNumber;
				}
				else
				{
					DeleteKeyCount = MoveKeyCount - 1;
					FirstKeyCount = KeyNumber + 1;
				}
				MoveRowCount = FRowCount - (FKeyRowCounts[KeyNumber] + RowIDNumber);
				
				IS = RawStream;
				IS.Position = FHeaderSize + (KeyNumber * FKeyStreamSize);
				NewPage.RawStream.Position = FHeaderSize;
				IS.MoveTo(NewPage.RawStream, MoveKeyCount * FKeyStreamSize);
				
				RS = RawStream;
				RS.Position = FHeaderSize + (FKeyCount * FKeyStreamSize) + ((FKeyRowCounts[KeyNumber] + RowIDNumber) * FRowIDStreamSize);
				// NewPage's row ID area begins after its MoveKeyCount key entries.
				NewPage.RawStream.Position = NewPage.HeaderSize + (MoveKeyCount * NewPage.KeyStreamSize);
				RS.MoveTo(NewPage.RawStream, MoveRowCount * FRowIDStreamSize);
				
				NewPage.KeyCount = (ushort)MoveKeyCount;
				NewPage.FirstKey.RowCount = (ushort)(this[KeyNumber, 0].RowCount - RowIDNumber);
				NewPage.RecalculateKeyRowCounts();
				NewPage.RecalculateTotalPageSize();
				NewPage.Modified = true;
				
				// Trims the split key to the rows left here, before the trailing keys are removed.
				this[KeyNumber, 0].RowCount = (ushort)RowIDNumber;
				if (DeleteKeyCount > 0)
				{
					RS = RawStream;
					RS.Position = FHeaderSize + (FirstKeyCount * FKeyStreamSize);
					RS.DeleteSpace(DeleteKeyCount * FKeyStreamSize, FTotalPageSize);
					FKeyCount = (ushort)(FKeyCount - DeleteKeyCount);
				}
			}
			// Rebuilding from the key entries also restores FRowCount and FTotalPageSize.
			RecalculateKeyRowCounts();
			RecalculateTotalPageSize();
			// Only type 1 pages add to the manager's page counter.
			if (FPageType == 1)
			{
				FIndexManager.IncInternalPages();
			}
			
			Modified = true;
		}

		/// <summary>
		/// Removes one row at the given position. The key entry goes too for unique keys, or when
		/// it held its only row. Removing the page's final entry shifts no bytes; only the counts
		/// drop.
		/// </summary>
		public void Delete(int ExistingKeyNumber, int ExistingRowIDNumber)
		{
			TEDBIndexKey IndexKey;
			TEDBMemoryStream TS;
			TEDBMemoryStream KS;
			if (FOwnerIndex.UniqueKeys)
			{
				if (ExistingKeyNumber < FKeyCount - 1)
				{
					KS = RawStream;
					KS.Position = FHeaderSize + (ExistingKeyNumber * FKeyStreamSize);
					KS.DeleteSpace(FKeyStreamSize, FTotalPageSize);
				}
				--FKeyCount;
				FTotalPageSize -= FKeyStreamSize;
			}
			else
			{
				IndexKey = this[ExistingKeyNumber, ExistingRowIDNumber];
				// The last row of the last key sits at the end of the used area, so only counts
				// change.
				if ((ExistingKeyNumber == FKeyCount - 1) && (ExistingRowIDNumber == IndexKey.RowCount - 1))
				{
					if (IndexKey.RowCount > 1)
					{
						IndexKey.DecRowCount(1);
						FTotalPageSize -= FRowIDStreamSize;
					}
					else
					{
						FKeyRowCounts[ExistingKeyNumber] = 0;
						
						KS = RawStream;
						KS.Position = FHeaderSize + (ExistingKeyNumber * FKeyStreamSize);
						KS.DeleteSpace(FKeyStreamSize, FTotalPageSize);
						FTotalPageSize -= FKeyStreamSize + FRowIDStreamSize;
						
						--FKeyCount;
					}
				}
				else if (IndexKey.RowCount > 1)
				{
					TS = RawStream;
					TS.Position = FHeaderSize + (FKeyCount * FKeyStreamSize) + ((FKeyRowCounts[ExistingKeyNumber] + ExistingRowIDNumber) * FRowIDStreamSize);
					TS.DeleteSpace(FRowIDStreamSize, FTotalPageSize);
					IndexKey.DecRowCount(1);
					
					FTotalPageSize -= FRowIDStreamSize;
					DecKeyRowCounts(ExistingKeyNumber + 1);
				}
				else
				{
					// The row ID is removed first, at an offset computed with the current key
					// area. Removing the key slot first would shift the row ID area and make that
					// offset wrong.
					TS = RawStream;
					TS.Position = FHeaderSize + (FKeyCount * FKeyStreamSize) + ((FKeyRowCounts[ExistingKeyNumber] + ExistingRowIDNumber) * FRowIDStreamSize);
					TS.DeleteSpace(FRowIDStreamSize, FTotalPageSize);
					FTotalPageSize -= FRowIDStreamSize;
					
					KS = RawStream;
					KS.Position = FHeaderSize + (ExistingKeyNumber * FKeyStreamSize);
					KS.DeleteSpace(FKeyStreamSize, FTotalPageSize);
					FTotalPageSize -= FKeyStreamSize;
					
					DeleteKeyRowCount(ExistingKeyNumber);
					
					--FKeyCount;
				}
			}
			--FRowCount;
			if (FPageType > 1)
			{
				FIndexManager.DecExternalKeys();
			}
			else if (FPageType == 1)
			{
				FIndexManager.DecInternalKeys();
			}
			
			Modified = true;
		}

		/// <summary>
		/// Appends all of this page's entries after MergePage's entries and leaves this page with
		/// no keys. CanMerge tells whether the result fits.
		/// </summary>
		public void Merge(TEDBIndexPage MergePage)
		{
			int MoveKeyCount;
			TEDBMemoryStream TS;
			TEDBMemoryStream KS;
			int FirstIdx;
			int MoveRowCount;
			if (FOwnerIndex.UniqueKeys)
			{
				MoveKeyCount = FKeyCount;
				
				KS = MergePage.RawStream;
				KS.Position = MergePage.HeaderSize + (MergePage.KeyCount * MergePage.KeyStreamSize);
				KS.InsertSpace(MoveKeyCount * MergePage.KeyStreamSize, MergePage.TotalPageSize);
				
				TS = RawStream;
				TS.Position = FHeaderSize;
				TS.MoveTo(MergePage.RawStream, MoveKeyCount * FKeyStreamSize);
				
				MergePage.KeyCount = (ushort)(MergePage.KeyCount + MoveKeyCount);
				MergePage.RecalculateKeyRowCounts();
				MergePage.RecalculateTotalPageSize();
				MergePage.Modified = true;
			}
			else
			{
				// When this page's first key equals MergePage's last key, their rows are joined
				// under MergePage's key and only the remaining keys are copied.
				if (FirstKey.Compare(MergePage.LastKey, 0, false) == 0)
				{
					FirstIdx = 1;
					MergePage.LastKey.IncRowCount(FirstKey.RowCount);
				}
				else
				{
					FirstIdx = 0;
				}
				MoveKeyCount = FKeyCount - FirstIdx;
				MoveRowCount = RowCount;
				if (MoveKeyCount > 0)
				{
					KS = MergePage.RawStream;
					KS.Position = MergePage.HeaderSize + (MergePage.KeyCount * MergePage.KeyStreamSize);
					KS.InsertSpace(MoveKeyCount * MergePage.KeyStreamSize, MergePage.TotalPageSize);
					
					TS = RawStream;
					TS.Position = FHeaderSize + (FirstIdx * FKeyStreamSize);
					TS.MoveTo(MergePage.RawStream, MoveKeyCount * FKeyStreamSize);
					
					MergePage.KeyCount = (ushort)(MergePage.KeyCount + MoveKeyCount);
				}
				// MergePage.KeyCount already includes the copied keys while RowCount still has its
				// old value. That points at the end of its existing row IDs, where all of this
				// page's row IDs go.
				MergePage.RawStream.Position = MergePage.HeaderSize + (MergePage.KeyCount * MergePage.KeyStreamSize) + (MergePage.RowCount * MergePage.RowIDStreamSize);
				
				TS = RawStream;
				TS.Position = FHeaderSize + (FKeyCount * FKeyStreamSize);
				TS.MoveTo(MergePage.RawStream, MoveRowCount * FRowIDStreamSize);
				
				// The prefix array must fit the larger key count before it is rebuilt.
				MergePage.ResizeKeyRowCounts();
				MergePage.RecalculateKeyRowCounts();
				MergePage.RecalculateTotalPageSize();
				MergePage.Modified = true;
			}
			
			FKeyCount = 0;
			Modified = true;
		}
		#endregion
		
		#region Creation/Destruction
		static TEDBIndexPage()
		{
			// Runs the edblocal unit's class constructor before this class is used.
			RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public TEDBIndexPage(TEDBTableFileManager Owner) : base(Owner)
		{
			// The owner is used as the index manager. The page belongs to whichever index is
			// active at construction.
			FIndexManager = Owner as TEDBIndexManager;
			FOwnerIndex = FIndexManager.ActiveIndex;
		}

		public TEDBIndexPage()
		{
		}

		/// <summary>
		/// Holds the TEDBIndexPage type handle and creates pages through its sp overloads.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class me : edblocal.TEDBTableFileBuffer.me
		{
			public static me afn = new me();

			static me()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexPage).TypeHandle);
			}

			public me()
			{
				FInstanceTypeHandle = typeof(TEDBIndexPage).TypeHandle;
				FClassParent = edblocal.TEDBTableFileBuffer.me.aeo;
			}


			public override object sp(TEDBTableFileManager Owner)
			{
				return new TEDBIndexPage(Owner);
			}

			public virtual object sp()
			{
				return new TEDBIndexPage();
			}

		}

		#endregion
	}
	#endregion
}
