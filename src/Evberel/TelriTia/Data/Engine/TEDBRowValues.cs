/*
 * Holds one row's column values on top of a shared buffer stream: the constructor builds one value
 * object per column, and Load, Save and Assign move the row between streams from position 17.
 * Reset, called on buffer change, Clear, Assign and Load, resets each value and clears the row's
 * modified flag. Compare orders rows column by column and stops at the first difference. Blob
 * columns are loaded, saved and given block numbers through their row values, while storage and
 * evaluation are left to subclasses.
 */
namespace Evberel.TelriTia.Data.Engine {
	using System;
	using Evberel.TelriTia.Data.Engine.Units;

	public abstract class TEDBRowValues : TEDBValues {
		internal TEDBMemoryStream FBufferStream;
		internal TEDBColumns FColumns;
		internal bool FRaiseTruncationErrors;
		internal bool FCreateComputedColumns;
		internal bool FModified;
		/// <summary>
		/// Subclasses supply blob storage and expression evaluation; block number and compressed
		/// size are passed by ref so the writer can hand them back to the caller.
		/// </summary>
		protected internal abstract void ReadBlobStream(int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress);
		protected internal abstract void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize);
		protected internal abstract void Evaluate(TEDBExprToken Token, TEDBValue ResultValue);
		internal void SetBufferStream(TEDBMemoryStream Value) {
			// Only a different stream object triggers Reset, so assigning the current stream again
			// keeps the values as they are.
			if (!object.Equals(Value, FBufferStream)) {
				FBufferStream = Value;
				Reset();
			}
		}
		internal void SetModified(bool Value) {
			// Sets the flag on every value as well as on the row.
			for (int index = 0; index <= (Count - 1); index++) {
				TEDBRowValue local_Items = Items[index] as TEDBRowValue;
				local_Items.Modified = Value;
			}
			FModified = Value;
		}
		protected internal TEDBMemoryStream BufferStream {
			get {
				TEDBMemoryStream result = FBufferStream;
				return result;
			}
			set {
				SetBufferStream(value);
			}
		}

		protected internal virtual void CreateValueObjects() {
			// Values are added in column order, so item i holds the value for FColumns[i].
			Capacity = FColumns.Count;
			int stop = (FColumns.Count - 1);
			for (int index = 0; index <= stop; index++) {
				this.Add(CreateValueObject(index));
			}
		}
		protected internal override TEDBValue CreateValueObject(int Position) {
			TEDBValue result;
			// A computed column gets a computed value only when computed creation was requested;
			// otherwise it is stored like any other column.
			if (FColumns[Position].Computed && FCreateComputedColumns) {
				result = new TEDBComputedRowValue(this, FColumns[Position]);
			}
			else {
				result = new TEDBStaticRowValue(this, FColumns[Position]);
			}
			return result;
		}

		public TEDBRowValues(int CharacterSetToUse, TEDBColumns ColumnsToUse, [System.Runtime.InteropServices.OptionalAttribute][System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool CreateComputed) : base(CharacterSetToUse) {
			FColumns = ColumnsToUse;
			FRaiseTruncationErrors = true;
			// Columns and the computed flag must be set before CreateValueObjects, since
			// CreateValueObject reads both.
			FCreateComputedColumns = CreateComputed;
			CreateValueObjects();
		}

		public override void Dispose() {
			// The guard makes a second Dispose call do nothing, so the base is disposed once.
			if (!Disposed_) {
				base.Dispose();
				Disposed_ = true;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBColumns Columns {
			get {
				TEDBColumns result = FColumns;
				return result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public bool Modified {
			get {
				bool result = FModified;
				return result;
			}
			set {
				SetModified(value);
			}
		}
		[System.ComponentModel.Browsable(false)]
		public bool RaiseTruncationErrors {
			get {
				bool result = FRaiseTruncationErrors;
				return result;
			}
			set {
				FRaiseTruncationErrors = value;
			}
		}
		
		public override void Clear() {
			TEDBMemoryStream local_FBufferStream = FBufferStream;
			// The buffer is rewound and cleared before Reset so the values see the emptied buffer.
			local_FBufferStream.Position = 0;
			local_FBufferStream.Clear(0);
			Reset();
		}

		public override void Assign(TEDBValues FromValues) {
			if (FromValues is TEDBRowValues) {
				// Both buffers are positioned at 17 before the copy, so the copy runs from that
				// offset in each stream.
				Reset();
				TEDBMemoryStream local_FBufferStream = FBufferStream;
				local_FBufferStream.Position = 17;
				(FromValues as TEDBRowValues).FBufferStream.Position = 17;
				local_FBufferStream.CopyFromStream((FromValues as TEDBRowValues).FBufferStream, 0);
			}
			else {
				base.Assign(FromValues);
			}
		}

		public override int Compare(TEDBValues ValuesToCompare, int PartialLength, bool CaseInsensitive) {
			int result = 0;
			TEDBValue CurrentValue;
			// Only positions present in both rows are compared; hidden columns leave result at 0
			// and are skipped.
			int stop = edbmath.Min(Count, ValuesToCompare.Count);
			for (int index = 0; index <= (stop - 1); index++) {
				if (!Columns[index].Hidden) {
					CurrentValue = Items[index];
					// Values of data type 1, or type 3 with subtype 150, compare with the case
					// flag and their collation; all others compare with neither.
					if (CurrentValue.DataType == 1 || CurrentValue.DataType == 3 && CurrentValue.SubType == 150) {
						// PartialLength applies only at the last position of ValuesToCompare, so a
						// short key can match a prefix of that column.
						if (index == (ValuesToCompare.Count - 1)) {
							result = CurrentValue.Compare(ValuesToCompare.Items[index], PartialLength, CaseInsensitive, CurrentValue.Collation);
						}
						else {
							result = CurrentValue.Compare(ValuesToCompare.Items[index], 0, CaseInsensitive, CurrentValue.Collation);
						}
					}
					else {
						result = CurrentValue.Compare(ValuesToCompare.Items[index], 0, false, 0);
					}
				}
				if (result != 0) {
					break;
				}
			}
			return result;
		}

		public virtual int Compare(TEDBValues ValuesToCompare, int PartialLength, bool CaseInsensitive, TEDBColumns ColumnsToCompare) {
			int result = 0;
			TEDBValue CurrentValue;
			for (int index = 0; index <= (ColumnsToCompare.Count - 1); index++) {
				// This row is read at each column's Position while the other row is read in
				// sequence: for columns at positions 4 and 2, item 4 is compared with other item
				// 0, then item 2 with other item 1.
				CurrentValue = Items[ColumnsToCompare[index].Position];
				if (CurrentValue.DataType == 1 || CurrentValue.DataType == 3 && CurrentValue.SubType == 150) {
					// As in the other overload, only the last compared column uses PartialLength.
					if (index == (ColumnsToCompare.Count - 1)) {
						result = CurrentValue.Compare(ValuesToCompare.Items[index], PartialLength, CaseInsensitive, CurrentValue.Collation);
					}
					else {
						result = CurrentValue.Compare(ValuesToCompare.Items[index], 0, CaseInsensitive, CurrentValue.Collation);
					}
				}
				else {
					result = CurrentValue.Compare(ValuesToCompare.Items[index], 0, false, 0);
				}
				if (result != 0) {
					break;
				}
			}
			return result;
		}

		public virtual void Save(TEDBMemoryStream Stream, bool StreamModified) {
			TEDBMemoryStream local_FBufferStream = FBufferStream;
			local_FBufferStream.Position = 17;
			local_FBufferStream.CopyToStream(Stream, 0);
			// One boolean per value follows the row data; Load reads them back in the same order,
			// so the two must agree on the value count.
			if (StreamModified) {
				for (int index = 0; index <= (Count - 1); index++) {
					Stream.WriteBoolean((Items[index] as TEDBRowValue).Modified);
				}
			}
		}

		public virtual void Load(TEDBMemoryStream Stream, bool StreamModified) {
			Reset();
			TEDBRowValue LocalValue;
			TEDBMemoryStream local_FBufferStream = FBufferStream;
			local_FBufferStream.Position = 17;
			local_FBufferStream.CopyFromStream(Stream, 0);
			if (StreamModified) {
				for (int index = 0; index <= (Count - 1); index++) {
					LocalValue = Items[index] as TEDBRowValue;
					// Computed and generated columns still consume their boolean so later flags
					// stay aligned, but their Modified flag is left as it is.
					if (!LocalValue.Column.Computed && !LocalValue.Column.Generated) {
						LocalValue.Modified = Stream.ReadBoolean();
					}
					else {
						Stream.ReadBoolean();
					}
				}
			}
		}

		public virtual void LoadBlobStreams() {
			TEDBColumns local_FColumns = FColumns;
			// Loading and saving visit only blob columns, found by each blob column's Position.
			if (local_FColumns.HasBlobColumns) {
				for (int index = 0; index <= (local_FColumns.BlobColumns.Count - 1); index++) {
					(Items[local_FColumns.BlobColumns[index].Position] as TEDBRowValue).LoadBlobStream();
				}
			}
		}

		public virtual void SaveBlobStreams(int RowVersion) {
			TEDBColumns local_FColumns = FColumns;
			if (local_FColumns.HasBlobColumns) {
				for (int index = 0; index <= (local_FColumns.BlobColumns.Count - 1); index++) {
					(Items[local_FColumns.BlobColumns[index].Position] as TEDBRowValue).SaveBlobStream(RowVersion);
				}
			}
		}

		public virtual void UnloadBlobStreams() {
			// Unlike loading and saving, unloading calls every value, blob or not.
			for (int index = 0; index <= (Count - 1); index++) {
				TEDBRowValue local_Items = Items[index] as TEDBRowValue;
				local_Items.UnloadBlobStream();
			}
		}

		/// <summary>
		/// Copies each blob column's block number from NewValues at the same position, so NewValues
		/// must have the same column layout.
		/// </summary>
		public void SetBlobBlockNumbers(TEDBRowValues NewValues) {
			if (FColumns.HasBlobColumns) {
				TEDBColumns local_FColumns = FColumns;
				for (int index = 0; index <= (local_FColumns.BlobColumns.Count - 1); index++) {
					(Items[local_FColumns.BlobColumns[index].Position] as TEDBRowValue).SetBlobBlockNumber((NewValues.Items[local_FColumns.BlobColumns[index].Position] as TEDBRowValue).GetBlobBlockNumber());
				}
			}
		}

		public void ClearBlobBlockNumbers() {
			if (FColumns.HasBlobColumns) {
				TEDBColumns local_FColumns = FColumns;
				// Every blob column's block number is set to 0.
				for (int index = 0; index <= (local_FColumns.BlobColumns.Count - 1); index++) {
					(Items[local_FColumns.BlobColumns[index].Position] as TEDBRowValue).SetBlobBlockNumber(0);
				}
			}
		}
		
		public virtual void Reset() {
			for (int index = 0; index <= (Count - 1); index++) {
				TEDBRowValue local_Items = Items[index] as TEDBRowValue;
				local_Items.Reset();
			}
			// Only the row flag is cleared here; each value's own state is left to its Reset.
			FModified = false;
		}

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class ee : TEDBValues.dv {
			public static TEDBRowValues.ee aau;
			static ee() {
				aau = new TEDBRowValues.ee();
				// Creates the shared aau instance, then forces the static constructor of
				// TEDBRowValues to run.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRowValues).TypeHandle);
			}
			public ee() {
				FInstanceTypeHandle = typeof(TEDBRowValues).TypeHandle;
				FClassParent = TEDBValues.dv.aal;
			}
			public virtual object xg(int CharacterSetToUse, TEDBColumns ColumnsToUse, [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool CreateComputed) {
				object result = null;
				return result;
			}
			/// <summary>
			/// Row values of a cursor row take the cursor's character set, as the cursor row
			/// values constructor does.
			/// </summary>
			public virtual object xg(TEDBCursorRow OwnerRow, TEDBColumns ColumnsToUse, [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool CreateComputed) {
				return xg(OwnerRow.Cursor.CharacterSet, ColumnsToUse, CreateComputed);
			}
		}
	}
}
