/*
 * Provides a cursor over the key entries and row entries of one index page held in a memory
 * stream, together with column values that read and write key data directly in that stream.
 * TEDBIndexKey tracks the current key (FKeyIndex, FPageOffset) and, when keys are not unique, the
 * current row under that key (FRowIndex, FRowIDPageOffset); its moving methods keep the offsets in
 * step with the indexes. Each TEDBIndexKeyValue stores only its byte offset inside a key entry and
 * adds it to the owner's PageOffset on every access, so it always reflects the key the cursor is
 * on. With unique keys each key has one implicit row and its Number sits after the key columns;
 * otherwise a 16-bit row count sits there, and each row entry holds a RowID followed by a Number.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
	//
	// TEDBIndexKey
	//
	[Borland.Delphi.TUnitName( "Evberel.TelriTia.Data.Engine.edblocal" )]
	public class TEDBIndexKey : TEDBKeyValues {
		//
		// TEDBIndexKey
		//
		internal TEDBIndex FOwnerIndex; /* index defintion for table */
		internal TEDBIndexPage FIndexPage; /* loaded index page */
		internal int FKeyIndex; /* current key */
		internal int FRowIndex; /* current row */
		/// <summary>
		/// Byte offset of the current key entry, kept equal to HeaderSize + FKeyIndex *
		/// KeyStreamSize by UpdatePageOffset, Next and Prior.
		/// </summary>
		internal int FPageOffset; /* offset into the stream for the current page */
		/// <summary>
		/// Sum of the IndexSize of all index columns, built by the constructor; MoveToKey copies it
		/// from another key.
		/// </summary>
		internal int FKeyOffset;
		/// <summary>
		/// Byte offset of the current row entry in the row area, or 0 when keys are unique or the
		/// page has no keys.
		/// </summary>
		internal int FRowIDPageOffset; /* the offset of the current rowid row */
		//
		// TEDBIndexKey
		//
		internal int GetNumber() {
			int Result;
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexPage.BufferStream;
			if (FOwnerIndex.UniqueKeys) {
				LBufferStream.Position = FPageOffset + FOwnerIndex.IndexColumns.KeySize;
			}
			else {
				LBufferStream.Position = FRowIDPageOffset + 4;
			}
			Result = LBufferStream.ReadInteger();
			return Result;
		}
		
		internal void SetNumber( int Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexPage.BufferStream;
			if (FOwnerIndex.UniqueKeys) {
				LBufferStream.Position = FPageOffset + FOwnerIndex.IndexColumns.KeySize;
			}
			else {
				LBufferStream.Position = FRowIDPageOffset + 4;
			}
			LBufferStream.WriteInteger(Value);
		}
		
		/// <summary>
		/// Unique keys always report one row. Otherwise the count is the 16-bit word right after
		/// the key columns, the place Number occupies for unique keys.
		/// </summary>
		internal ushort GetRowCount() {
			ushort Result;
			TEDBMemoryStream LBufferStream;
			
			if (FOwnerIndex.UniqueKeys) {
				Result = 1;
			}
			else {
				LBufferStream = FIndexPage.BufferStream;
				LBufferStream.Position = FPageOffset + FOwnerIndex.IndexColumns.KeySize;
				Result = LBufferStream.ReadWord();
			}
			return Result;
		}
		
		/// <summary>
		/// Unique keys have a fixed count of 1, so nothing is written for them.
		/// </summary>
		internal void SetRowCount( ushort Value ) {
			TEDBMemoryStream LBufferStream;
			
			if (!FOwnerIndex.UniqueKeys) {
				LBufferStream = FIndexPage.BufferStream;
				LBufferStream.Position = FPageOffset + FOwnerIndex.IndexColumns.KeySize;
				LBufferStream.WriteWord(Value);
			}
		}
		
		internal void UpdatePageOffset() {
			TEDBIndexPage LIndexPage;
			
			LIndexPage = FIndexPage;
			// Example: HeaderSize 16, KeyStreamSize 20 and FKeyIndex 3 give 16 + 60 = 76.
			FPageOffset = LIndexPage.HeaderSize + (FKeyIndex * LIndexPage.KeyStreamSize);
		}
		
		/// <summary>
		/// Row entries follow all KeyCount key entries, and the key's KeyRowCounts entry plus
		/// FRowIndex selects the slot. Example: HeaderSize 16, KeyCount 5, KeyStreamSize 20,
		/// KeyRowCounts[2] = 4, row 1 and RowStreamSize 8 give 16 + 100 + 40 = 156.
		/// </summary>
		internal void UpdateRowPageOffset() {
			TEDBIndexPage LIndexPage;
			
			LIndexPage = FIndexPage;
			if (LIndexPage.FOwnerIndex.UniqueKeys) {
				FRowIDPageOffset = 0;
			}
			else {
				FRowIDPageOffset = LIndexPage.HeaderSize + ((LIndexPage.KeyCount) * LIndexPage.KeyStreamSize) + (((LIndexPage.KeyRowCounts[FKeyIndex]) + (FRowIndex))
					* LIndexPage.RowStreamSize);
			}
		}
		
		/// <summary>
		/// Binary search by RowID among the current key's rows, assuming they are stored in
		/// ascending RowID order. It returns 0 on a match with the cursor on that row, or -1 or 1,
		/// the comparison of the last probed RowID with FindRowID, with the cursor on that probe. A
		/// key with no rows returns 1 with the cursor on row 0.
		/// </summary>
		internal int FindRow( int FindRowID, [Optional, DefaultParameterValue(false)] bool AdjustForInsert ) {
			int Result = 0;
			int LRowID = 0;
			int LCompare = 0;
			int LRowCount;
			int LLow = 0;
			int LHigh = 0;
			
			LCompare = 1;
			LRowCount = RowCount;
			// Starts from row 0 so the result does not depend on where the cursor was left.
			FirstRow();
			if (LRowCount != 0) {
				LLow = 0;
				LHigh = (LRowCount - 1);
				if (LLow <= LHigh) {
					while (true) {
						MoveToRow((LLow + LHigh) / 2);
						LRowID = RowID;
						if (LRowID < FindRowID) {
							LCompare = -1;
						}
						else if (LRowID > FindRowID) {
							LCompare = 1;
						}
						else {
							LCompare = 0;
						}
						if (LCompare == -1) {
							LLow = (FRowIndex) + 1;
						}
						else if (LCompare == 0) {
							break;
						}
						else if (LCompare == 1) {
							LHigh = (FRowIndex) - 1;
						}
						if (!(LLow <= LHigh))break;
					}
				}
				// With AdjustForInsert, a last probe below FindRowID steps one row on, to where
				// the new RowID belongs. Example: RowIDs 10, 20 and FindRowID 25 end on row 1 and
				// move to row 2, which equals the row count.
				if ((LCompare == -1) & AdjustForInsert && FRowIndex < LRowCount) {
					FRowIndex = (FRowIndex) + 1;
					UpdateRowPageOffset();
				}
			}
			Result = LCompare;
			return Result;
		}
		
		protected internal int PageOffset {
			get {
				int Result;
				
				Result = FPageOffset;
				return Result;
			}
		}
		
		protected internal int RowIDPageOffset {
			get {
				int Result;
				
				Result = FRowIDPageOffset;
				return Result;
			}
		}

		// - inherited virtual
		protected internal override TEDBValue CreateValueObject( int Position ) {
			TEDBValue Result;
			
			Result = new TEDBIndexKeyValue(this, Position, FKeyOffset);
			return Result;
		}
		
		protected internal override bool GetOwnsValues() {
			bool Result;
			
			Result = true;
			return Result;
		}
		
		/// <summary>
		/// Collation, like sort direction below, comes from the index column definition, not the
		/// source column.
		/// </summary>
		protected internal override int GetColumnCollation( int Index ) {
			int Result;
			
			Result = FOwnerIndex.IndexColumns[Index].Collation;
			return Result;
		}

		// - inherited virtual
		protected internal override bool GetColumnDescending( int Index ) {
			bool Result;
			
			Result = FOwnerIndex.IndexColumns[Index].Descending;
			return Result;
		}
		
		/// <summary>
		/// Unique keys have no row entries, so RowID reads as 0; otherwise it is the first 4 bytes
		/// of the current row entry.
		/// </summary>
		protected internal override int GetRowID() {
			int Result = 0;
			TEDBMemoryStream LBufferStream;
			
			if (FOwnerIndex.UniqueKeys) {
				Result = 0;
			}
			else {
				LBufferStream = FIndexPage.BufferStream;
				LBufferStream.Position = FRowIDPageOffset;
				Result = LBufferStream.ReadInteger();
			}
			return Result;
		}
		
		protected internal override void SetRowID( int Value ) {
			TEDBMemoryStream LBufferStream;
			
			if (!FOwnerIndex.UniqueKeys) {
				LBufferStream = FIndexPage.BufferStream;
				LBufferStream.Position = FRowIDPageOffset;
				LBufferStream.WriteInteger(Value);
			}
		}
		
		/// <summary>
		/// The IndexPage setter leaves the cached offsets alone, so this recomputes them from the
		/// page's sizes for the current key, with the row reset to 0.
		/// </summary>
		protected internal void Initialize() {
			UpdatePageOffset();
			FRowIndex = 0;
			UpdateRowPageOffset();
		}

		// - public constructor
		public TEDBIndexKey( int CharacterSetToUse, TEDBIndex Owner ) : base( CharacterSetToUse ) {
			int LIndex;
			TEDBIndex LOwnerIndex;
			
			FOwnerIndex = Owner;
			FKeyIndex = 0;
			FRowIndex = 0;
			FPageOffset = 0;
			FKeyOffset = 0;
			FRowIDPageOffset = 0;
			LOwnerIndex = FOwnerIndex;
			// One value object is created per index column, each before FKeyOffset grows, so it
			// receives the running offset where its column starts. Example: IndexSize 5 then 9
			// give offsets 0 and 5 and leave FKeyOffset at 14.
			Capacity = LOwnerIndex.IndexColumns.Count;
			for ( LIndex = 0; LIndex <= LOwnerIndex.IndexColumns.Count - 1; LIndex++ ) {
				Add(CreateValueObject(LIndex));
				FKeyOffset = (FKeyOffset) + LOwnerIndex.IndexColumns[LIndex].SourceColumn.IndexSize;
			}
		}

		// - public properties / events
		[Browsable(false)]
		public TEDBIndex OwnerIndex {
			get {
				TEDBIndex Result;
				
				Result = FOwnerIndex;
				return Result;
			}
		}
		
		[Browsable(false)]
		public TEDBIndexPage IndexPage {
			get {
				TEDBIndexPage Result;
				
				Result = FIndexPage;
				return Result;
			}
			set {
				FIndexPage = value;
			}
		}
		
		[Browsable(false)]
		public int KeyIndex {
			get {
				int Result;
				
				Result = FKeyIndex;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int RowIndex {
			get {
				int Result;
				
				Result = FRowIndex;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int Number {
			get {
				int Result;
				
				Result = GetNumber();
				return Result;
			}
			set {
				SetNumber(value);
			}
		}
		
		[Browsable(false)]
		public ushort RowCount {
			get {
				ushort Result;
				
				Result = GetRowCount();
				return Result;
			}
			set {
				SetRowCount(value);
			}
		}
		
		/// <summary>
		/// The sum is cast to ushort, so it wraps: 65535 + 1 stores 0.
		/// </summary>
		public void IncRowCount( [Optional, DefaultParameterValue(1)] int IncrementBy ) {
			RowCount = (ushort)(RowCount + IncrementBy);
		}
		
		/// <summary>
		/// The cast wraps here too: 0 - 1 stores 65535.
		/// </summary>
		public void DecRowCount( [Optional, DefaultParameterValue(1)] int IncrementBy ) {
			RowCount = (ushort)(RowCount - IncrementBy);
		}
		
		/// <summary>
		/// Clears the key-column bytes of the current entry and, when keys are not unique, the
		/// 4-byte RowID of the current row. The row count or Number is left as it is.
		/// </summary>
		public override void Clear() {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexPage.BufferStream;
			LBufferStream.Position = FPageOffset;
			LBufferStream.Clear(FOwnerIndex.IndexColumns.KeySize);
			if (!FOwnerIndex.UniqueKeys) {
				LBufferStream.Position = FRowIDPageOffset;
				LBufferStream.Clear(4);
			}
		}
		
		public void First() {
			// With no keys there is no row slot to point at, so the row offset is set to 0 instead
			// of being read from KeyRowCounts.
			if (FIndexPage.KeyCount > 0) {
				FKeyIndex = 0;
				UpdatePageOffset();
				FRowIndex = 0;
				UpdateRowPageOffset();
			}
			else {
				FKeyIndex = 0;
				UpdatePageOffset();
				FRowIndex = 0;
				FRowIDPageOffset = 0;
			}
		}
		
		/// <summary>
		/// Steps through the current key's rows, then to the first row of the next key. On the
		/// page's last row it returns false and leaves the cursor unchanged. Offsets are advanced
		/// by entry sizes instead of being recomputed.
		/// </summary>
		public bool Next() {
			bool Result = false;
			
			// With unique keys RowCount is 1, so FRowIndex stays 0 and every step moves to the
			// next key.
			if (FRowIndex == RowCount - 1) {
				if (FKeyIndex < FIndexPage.KeyCount - 1) {
					FKeyIndex = FKeyIndex + 1;
					FRowIndex = 0;
					FPageOffset = FPageOffset + FIndexPage.KeyStreamSize;
					if (FOwnerIndex.UniqueKeys) {
						FRowIDPageOffset = 0;
					}
					else {
						// One row size past the previous key's last row reaches the next key's
						// first row, which relies on each key's row entries directly following
						// those of the key before it.
						FRowIDPageOffset = FRowIDPageOffset + FIndexPage.RowStreamSize;
					}
					Result = true;
				}
			}
			else {
				FRowIndex = FRowIndex + 1;
				FRowIDPageOffset = FRowIDPageOffset + FIndexPage.RowStreamSize;
				Result = true;
			}
			return Result;
		}
		
		/// <summary>
		/// Mirror of Next: moves up a row, or to the last row of the previous key, and returns
		/// false at the page's first row.
		/// </summary>
		public bool Prior() {
			bool Result = false;
			
			if (FRowIndex == 0) {
				if (FKeyIndex > 0) {
					FKeyIndex = FKeyIndex - 1;
					FPageOffset = FPageOffset - FIndexPage.KeyStreamSize;
					// RowCount is read after FPageOffset has moved, so it is the previous key's
					// count.
					FRowIndex = RowCount - 1;
					if (FOwnerIndex.UniqueKeys) {
						FRowIDPageOffset = 0;
					}
					else {
						FRowIDPageOffset = FRowIDPageOffset - FIndexPage.RowStreamSize;
					}
					Result = true;
				}
			}
			else {
				FRowIndex = FRowIndex - 1;
				FRowIDPageOffset = FRowIDPageOffset - FIndexPage.RowStreamSize;
				Result = true;
			}
			return Result;
		}
		
		public void Last() {
			if (FIndexPage.KeyCount > 0) {
				FKeyIndex = FIndexPage.KeyCount - 1;
				UpdatePageOffset();
				// RowCount is read after UpdatePageOffset, so the cursor lands on the last key's
				// last row.
				FRowIndex = RowCount - 1;
				UpdateRowPageOffset();
			}
			else {
				FKeyIndex = 0;
				UpdatePageOffset();
				FRowIndex = 0;
				FRowIDPageOffset = 0;
			}
		}
		
		/// <summary>
		/// The row offset is always recomputed, even for an unchanged key, because it depends on
		/// the key through KeyRowCounts.
		/// </summary>
		public void MoveTo( int NewKeyIndex ) {
			if (NewKeyIndex != FKeyIndex) {
				FKeyIndex = NewKeyIndex;
				UpdatePageOffset();
			}
			FRowIndex = 0;
			UpdateRowPageOffset();
		}
		
		public void MoveToRow( int NewRowIndex ) {
			if (NewRowIndex != FRowIndex) {
				FRowIndex = NewRowIndex;
				UpdateRowPageOffset();
			}
		}
		
		/// <summary>
		/// Unique keys have one row, so 0 is returned without moving. Otherwise FindRow's result is
		/// returned, and a row index at or past the row count is pulled back to the last row.
		/// </summary>
		public int SearchRow( int SearchRowID ) {
			int Result;
			
			if (FOwnerIndex.UniqueKeys) {
				Result = 0;
			}
			else {
				Result = FindRow(SearchRowID);
				if (Result == -1 && FRowIndex >= RowCount) {
					LastRow();
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Like SearchRow, but the cursor may end one past the last row so a new row can be
		/// inserted there.
		/// </summary>
		public int SearchRowForInsert( int SearchRowID ) {
			int Result;
			
			if (FOwnerIndex.UniqueKeys) {
				Result = 0;
			}
			else {
				Result = FindRow(SearchRowID, true);
			}
			return Result;
		}
		
		public void FirstRow() {
			if (FRowIndex != 0) {
				FRowIndex = 0;
				UpdateRowPageOffset();
			}
		}
		
		public void LastRow() {
			int LTempRowCount;
			
			LTempRowCount = RowCount;
			if (FRowIndex != LTempRowCount - 1) {
				FRowIndex = LTempRowCount - 1;
				UpdateRowPageOffset();
			}
		}
		
		/// <summary>
		/// Copies positions only, not IndexPage, so the offsets fit only the page that KeyToUse is
		/// on.
		/// </summary>
		public void MoveToKey( TEDBIndexKey KeyToUse ) {
			FKeyIndex = KeyToUse.FKeyIndex;
			FRowIndex = KeyToUse.FRowIndex;
			FPageOffset = KeyToUse.FPageOffset;
			FKeyOffset = KeyToUse.FKeyOffset;
			FRowIDPageOffset = KeyToUse.FRowIDPageOffset;
		}
		
		/// <summary>
		/// Sets the bit for each row's Number from the current row through the key's last row,
		/// skipping Numbers above BitCount. It then steps back once so the cursor ends on the last
		/// row visited, not past it.
		/// </summary>
		public void SetNextBitmapValue( TEDBSparseBitmap Bitmap ) {
			int LID;
			
			while (FRowIndex < RowCount) {
				LID = Number;
				if (LID <= Bitmap.BitCount) {
					Bitmap.SetBit( LID );
				}
				FRowIndex = (FRowIndex) + 1;
				FRowIDPageOffset = (FRowIDPageOffset) + FIndexPage.RowStreamSize;
			}
			FRowIndex = (FRowIndex) - 1;
			FRowIDPageOffset = (FRowIDPageOffset) - FIndexPage.RowStreamSize;
		}
		
		/// <summary>
		/// Mirror of SetNextBitmapValue, walking down to row 0 and ending there.
		/// </summary>
		public void SetPriorBitmapValue( TEDBSparseBitmap Bitmap ) {
			int LID;
			
			while (FRowIndex >= 0) {
				LID = Number;
				if (LID <= Bitmap.BitCount) {
					Bitmap.SetBit(LID);
				}
				FRowIndex = (FRowIndex) - 1;
				FRowIDPageOffset = (FRowIDPageOffset) - FIndexPage.RowStreamSize;
			}
			FRowIndex = (FRowIndex) + 1;
			FRowIDPageOffset = (FRowIDPageOffset) + FIndexPage.RowStreamSize;
		}

		/// <summary>
		/// Only the first NumKeyValues values are checked; with 0 the result is false.
		/// </summary>
		public bool AnyNull( int NumKeyValues ) {
			bool Result;
			int LPosition;
			
			Result = false;
			for ( LPosition = 0; LPosition <= NumKeyValues - 1; LPosition++ ) {
				if (Items[LPosition].Null) {
					Result = true;
					break;
				}
			}
			return Result;
		} 
		
		/// <summary>
		/// With NumKeyValues 0 the result is true.
		/// </summary>
		public bool AllNull( int NumKeyValues ) {
			bool Result;
			int LPosition;
			
			Result = true;
			for ( LPosition = 0; LPosition <= NumKeyValues - 1; LPosition++ ) {
				if (!Items[LPosition].Null) {
					Result = false;
					break;
				}
			}
			return Result;
		}
		//
		// TEDBIndexKey.MetaClass
		//
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBKeyValues.jp {
			public static MetaClass Instance;
			
			// ~constructor
			public MetaClass() {
				FInstanceTypeHandle = typeof( TEDBIndexKey ).TypeHandle;
				FClassParent = TEDBKeyValues.jp.agd;
			}
			
			static MetaClass() {
				Instance = new MetaClass(  );
			}

			public virtual Object xg( int CharacterSetToUse, TEDBIndex Owner ) {
				object Result;
				
				Result = new TEDBIndexKey( CharacterSetToUse, Owner);
				return Result;
			}
		}// TEDBIndexKey.MetaClass
	} //TEDBIndexKey
	//
	// TEDBIndexKeyValue
	//
	[Borland.Delphi.TUnitName( "Evberel.TelriTia.Data.Engine.edblocal" )]
	public class TEDBIndexKeyValue : TEDBValue {
		//
		// TEDBIndexKeyValue
		//
		internal TEDBIndexKey FIndexKey;
		internal int FKeyPosition;
		/// <summary>
		/// Start of this column inside a key entry. The null flag byte sits here and the value data
		/// starts one byte later.
		/// </summary>
		internal int FKeyOffset;
		internal TEDBColumn FColumn;
		internal int FColumnLength;
		/// <summary>
		/// 2 + TextWordLength when the owner index's IndexType is 4, otherwise the source column's
		/// Size.
		/// </summary>
		internal int FColumnSize;
		// - inherited virtual
		protected internal override bool GetNull() {
			bool Result;
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset;
			Result = !LBufferStream.ReadBoolean();
			return Result;
		}
		protected internal override void SetNull( bool Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset;
			LBufferStream.WriteBoolean(Value == false);
		}
		// - inherited virtual
		protected internal override int GetLength() {
			int Result;
			TEDBMemoryStream LBufferStream;
			
			// Only DataType 1 and 2 report a length. With SubType 0 it is the 16-bit word after
			// the null flag, otherwise the fixed ColumnLength; every other type reports 0.
			switch ( DataType ) {
				case 1:
				case 2: {
					if (SubType == 0) {
						LBufferStream = FIndexKey.IndexPage.BufferStream;
						LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
						Result = LBufferStream.ReadWord();
					}
					else {
						Result = ColumnLength;
					}
				}
				break;
			default: {
					Result = 0;
				}
				break;
			}
			return Result;
		}
		// - inherited virtual
		protected internal override void SetLength( int Value ) {
		}
		// - inherited virtual
		protected internal override int GetSize() {
			int Result;
			
			Result = FColumnSize;
			return Result;
		}
		// - inherited virtual
		protected internal override void SetSize( int Value ) {
		}
		// - inherited virtual
		protected internal override void GetString( ref string Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			// SubType 0 reads a variable-length string; other subtypes read a fixed one of
			// FColumnLength characters.
			if (SubType == 0) {
				LBufferStream.ReadString( ref Value, true, CodePage );
			}
			else {
				LBufferStream.ReadFixedString( ref Value, FColumnLength, CodePage );
			}
		}
		// - inherited virtual
		protected internal override void GetBytes( ref byte[] Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			if (SubType == 0) {
				LBufferStream.ReadBytes(ref Value, true);
			}
			else {
				LBufferStream.ReadFixedBytes(ref Value, FColumnLength);
			}
		}
		// - inherited virtual
		protected internal override TEDBMemoryStream GetBlob() {
			TEDBMemoryStream Result;
			
			// Key entries hold no blob data, so this returns null and SetBlob does nothing.
			Result = null;
			return Result;
		}
		// - inherited virtual
		protected internal override bool GetBoolean() {
			bool Result;
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			Result = LBufferStream.ReadBoolean();
			return Result;
		}
		// - inherited virtual
		protected internal override short GetSmallInt() {
			short Result;
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			Result = LBufferStream.ReadSmallInt();
			return Result;
		}
		// - inherited virtual
		protected internal override int GetInteger() {
			int Result;
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			Result = LBufferStream.ReadInteger();
			return Result;
		}
		// - inherited virtual
		protected internal override long GetLargeInt() {
			long Result;
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			Result = LBufferStream.ReadLargeInt();
			return Result;
		}
		// - inherited virtual
		protected internal override Currency GetCurrency() {
			Currency Result;
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			Result = LBufferStream.ReadCurrency();
			return Result;
		}
		// - inherited virtual
		protected internal override double GetDouble() {
			double Result;
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			Result = LBufferStream.ReadDouble();
			return Result;
		}
		// - inherited virtual
		protected internal override void SetString( [In] string Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			if (SubType == 0) {
				// At most FColumnLength characters are written; a 14-character value in a column
				// of length 10 writes only 10.
				LBufferStream.WriteString(Value, edbmath.Min(FColumnLength, edbstring.StringLength(Value)), true, CodePage);
			}
			else {
				LBufferStream.WriteFixedString(Value, FColumnLength, CodePage);
			}
		}
		// - inherited virtual
		protected internal override void SetBytes( [In] byte[] Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			if (SubType == 0) {
				// Bytes are capped at FColumnLength in the same way.
				LBufferStream.WriteBytes(Value, edbmath.Min(FColumnLength, edbcommon.ByteLength(Value)), true);
			}
			else {
				LBufferStream.WriteFixedBytes(Value, FColumnLength);
			}
		}
		// - inherited virtual
		protected internal override void SetBlob( TEDBMemoryStream Value, [Optional, DefaultParameterValue(0)] Int32 Count ) {
		}
		// - inherited virtual
		protected internal override void SetBoolean( bool Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			LBufferStream.WriteBoolean(Value);
		}
		// - inherited virtual
		protected internal override void SetSmallInt( short Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			LBufferStream.WriteSmallInt(Value);
		}
		// - inherited virtual
		protected internal override void SetInteger( int Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			LBufferStream.WriteInteger(Value);
		}
		// - inherited virtual
		protected internal override void SetLargeInt( [In] long Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			LBufferStream.WriteLargeInt(Value);
		}
		// - inherited virtual
		protected internal override void SetCurrency( [In] Currency Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			LBufferStream.WriteCurrency(Value);
		}
		// - inherited virtual
		protected internal override void SetDouble( [In] double Value ) {
			TEDBMemoryStream LBufferStream;
			
			LBufferStream = FIndexKey.IndexPage.BufferStream;
			LBufferStream.Position = FIndexKey.PageOffset + FKeyOffset + 1;
			LBufferStream.WriteDouble(Value);
		}
		// - public constructor
		public TEDBIndexKeyValue( TEDBIndexKey Owner, int BindPosition, int BindOffset ) : base( Owner.CharacterSet ) {
			TEDBIndex LOwnerIndex;
			
			FIndexKey = Owner;
			FKeyPosition = BindPosition;
			FKeyOffset = BindOffset;
			LOwnerIndex = FIndexKey.OwnerIndex;
			FColumn = LOwnerIndex.IndexColumns[FKeyPosition].SourceColumn;
			if (LOwnerIndex.IndexType == 4) {
				FColumnLength = LOwnerIndex.TextWordLength;
			}
			else {
				FColumnLength = FColumn.Length;
			}
			if (LOwnerIndex.IndexType == 4) {
				FColumnSize = 2 + LOwnerIndex.TextWordLength;
			}
			else {
				FColumnSize = FColumn.Size;
			}
			if (LOwnerIndex.IndexType == 4) {
				DataType = 1;
			}
			else {
				DataType = FColumn.DataType;
				SubType = FColumn.SubType;
				Scale = FColumn.Scale;
			}
			Collation = LOwnerIndex.IndexColumns[FKeyPosition].Collation;
		}
		// - public properties
		[Browsable(false)]
		public TEDBColumn Column {
			get {
				TEDBColumn Result;
				
				Result = FColumn;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int ColumnLength {
			get {
				int Result;
				
				Result = FColumnLength;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int ColumnSize {
			get {
				int Result;
				
				Result = FColumnSize;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int KeyPosition {
			get {
				int Result;
				
				Result = FKeyPosition;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int KeyOffset {
			get {
				int Result;
				
				Result = FKeyOffset;
				return Result;
			}
		}
		//
		// TEDBIndexKeyValue.MetaClass
		//
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBValue.dr {
			public static MetaClass Instance;
			
			// ~constructor
			public MetaClass() {
				FInstanceTypeHandle = typeof( TEDBIndexKeyValue ).TypeHandle;
				FClassParent = TEDBValue.dr.aah;
			}
			
			static MetaClass() {
				Instance = new MetaClass(  );
			}

			public virtual Object xg( TEDBIndexKey Owner, int BindPosition, int BindOffset ) {
				object Result;
				
				Result = new TEDBIndexKeyValue( Owner, BindPosition, BindOffset );
				return Result;
			}
		}// TEDBIndexKeyValue.MetaClass
	} //TEDBIndexKeyValue
} //Evberel.TelriTia.Data.Engine
