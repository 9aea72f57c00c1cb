/*
 * Keeps the header of one block in a BLOB chain on top of the table file buffer: a type byte, a
 * row version, the total BLOB length and the count of payload bytes held in this block. The
 * setters raise Modified only when a value really changes. Save and Load write and read these
 * fields after the base buffer's own data, and version and total size are present only for type 1
 * blocks. GetHeaderSize must therefore match that layout, since the managers place payload at
 * HeaderSize.
 */
using edblocal;
using Borland.Delphi;

namespace edblocal {
	[TUnitName("edblocal")]
	public class TEDBBlobBlock : TEDBTableFileBuffer {
		
		internal TEDBBlobManager FBlobManager;
		internal byte FBlockType;
		internal int FVersion;
		internal int FTotalSize;
		internal int FSize;
		/// <summary>
		/// Type 1 headers are 8 bytes longer than the others, which matches the two extra integers
		/// Save writes for that type.
		/// </summary>
		protected internal override int GetHeaderSize() {
			int Result;
			if (FBlockType == 1)
				Result = 17;
			else
				Result = 9;
			return Result;
		}
		/// <summary>
		/// Writing the value a field already holds leaves Modified untouched, so no write-back is
		/// forced.
		/// </summary>
		internal void SetBlockType(byte Value) {
			if (Value != FBlockType) {
				FBlockType = Value;
				Modified = true;
			}
		}
		internal void SetVersion(int Value) {
			if (Value != FVersion) {
				FVersion = Value;
				Modified = true;
			}
		}
		internal void SetTotalSize(int Value) {
			if (Value != FTotalSize) {
				FTotalSize = Value;
				Modified = true;
			}
		}
		internal void SetSize(int Value) {
			if (Value != FSize) {
				FSize = Value;
				Modified = true;
			}
		}
		//
		public TEDBBlobBlock(TEDBTableFileManager Owner) : base(Owner) {
			// The owner is cast with as, so FBlobManager is null when the owner is some other kind
			// of file manager.
			FBlobManager = Owner as TEDBBlobManager;
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBBlobManager BlobManager {
			get {
				TEDBBlobManager Result = FBlobManager;
				return Result;
			}
		}
		//
		[System.ComponentModel.Browsable(false)]
		public byte BlockType {
			get {
				byte Result = FBlockType;
				return Result;
			}
			set {
				SetBlockType(value);
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int Version {
			get {
				int Result = FVersion;
				return Result;
			}
			set {
				SetVersion(value);
			}
		}
		//
		[System.ComponentModel.Browsable(false)]
		public int TotalSize {
			get {
				int Result = FTotalSize;
				return Result;
			}
			set {
				SetTotalSize(value);
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int Size {
			get {
				int Result = FSize;
				return Result;
			}
			set {
				SetSize(value);
			}
		}
		//
		public override void Assign(TEDBTableFileBuffer FromBuffer) {
			// Base state is copied first, then the four header fields; FromBuffer is expected to
			// be a TEDBBlobBlock, since the casts are not checked.
			base.Assign(FromBuffer);
			FBlockType = (FromBuffer as TEDBBlobBlock).FBlockType;
			FVersion = (FromBuffer as TEDBBlobBlock).FVersion;
			FTotalSize = (FromBuffer as TEDBBlobBlock).FTotalSize;
			FSize = (FromBuffer as TEDBBlobBlock).FSize;
		}
		//
		public override bool Compare(TEDBTableFileBuffer BufferToCompare) {
			// A buffer of another type is judged by the base comparison alone; between two blob
			// blocks, any difference in type, version, total size or size makes the result false.
			bool Result = base.Compare(BufferToCompare);
			if (((Result) && (BufferToCompare is TEDBBlobBlock)) && ((FBlockType != (BufferToCompare as TEDBBlobBlock).FBlockType) || ((FVersion != (BufferToCompare as TEDBBlobBlock).FVersion) || ((FTotalSize != (BufferToCompare as TEDBBlobBlock).FTotalSize) || (FSize != (BufferToCompare as TEDBBlobBlock).FSize))))) {
				Result = false;
			}
			return Result;
		}
		//
		public override void Initialize() {
			base.Initialize();
			// A fresh block defaults to type 1, the layout that carries version and total size,
			// with all counts at zero.
			FBlockType = 1;
			FVersion = 0;
			FTotalSize = 0;
			FSize = 0;
		}
		//
		public override void Save(edbcommon.TEDBMemoryStream Stream) {
			base.Save(Stream);
			// A type 0 block stores only the type byte and Size after the base data, and Load
			// reads the same fields in the same order.
			Stream.WriteByte(FBlockType);
			if (FBlockType == 1) {
				Stream.WriteInteger(FVersion);
				Stream.WriteInteger(FTotalSize);
			}
			Stream.WriteInteger(FSize);
		}
		//
		public override void Load(edbcommon.TEDBMemoryStream Stream) {
			base.Load(Stream);
			// The type byte must come first because it decides whether version and total size
			// follow; for other types those two fields keep whatever values they had before.
			FBlockType = Stream.ReadByte();
			if (FBlockType == 1) {
				FVersion = Stream.ReadInteger();
				FTotalSize = Stream.ReadInteger();
			}
			FSize = Stream.ReadInteger();
		}
		public TEDBBlobBlock() {
		}
	}
}
