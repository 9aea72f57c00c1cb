/*
 * Manages a table's blob file as a cache of fixed-size TEDBBlobBlock buffers and stores each BLOB
 * as a singly linked chain of them. The first block of a chain has type 1 and holds the row
 * version and total length, and the blocks after it have type 0 and are reached through
 * NextNumber. A block is obtained with GetBlock or GetNextFreeBlock and handed back with PutBlock,
 * and unused blocks form a free list whose head is NextFreeNumber. ReadStream and WriteStream walk
 * a chain to copy a whole BLOB out of the file into a memory stream, or from a memory stream into
 * the file.
 */
using System;
using edblocal;
using Borland.Delphi;

namespace edblocal {
	[TUnitName("edblocal")]
	public class TEDBBlobManager : TEDBTableFileManager {
		
		protected internal override string GetFileExtension() {
			string Result = SessionManager.Settings.BlobExtension;
			return Result;
		}
		protected internal override string GetBufferName() {
			string Result = "BLOB block";
			return Result;
		}
		protected internal override TEDBTableFileBuffer CreateBuffer() {
			TEDBTableFileBuffer Result = new TEDBBlobBlock(this);
			return Result;
		}
		protected internal override int CalculateCapacity() {
			// Cache capacity is the table's blob buffer memory divided by the block size, with a
			// floor of 64. For example, 1048576 bytes of 4096-byte blocks gives 256. The division
			// is integer, so the rounding changes nothing.
			int Result = edbmath.Units.edbmath.Max((int) Math.Round((double) (TableManager.Table.MaxBlobBufferSize / BufferSize)), 64);
			return Result;
		}
		protected internal override int GetAvailableHeaderSize() {
			int Result;
			// System objects reserve a smaller file header than ordinary tables.
			if (TableManager.Table.SystemObject)
				Result = 1024;
			else
				Result = 4096;
			return Result;
		}
		protected internal override int GetActualHeaderSize() {
			int Result = base.GetActualHeaderSize();
			Result = edbcommon.Units.edbcommon.BlockOffset(Result, 8);
			return Result;
		}
		protected internal override int GetBufferSize() {
			int Result = TableManager.Table.BlobBlockSize;
			return Result;
		}
		protected internal override int GetRawStreamSize() {
			int Result = TableManager.Table.BlobBlockSize;
			return Result;
		}
		protected internal override int GetMRUBuffers() {
			int Result = 8;
			return Result;
		}
		protected internal override int GetBufferExpand() {
			int Result = 32;
			return Result;
		}
		public virtual TEDBBlobBlock CreateNewBlock() {
			TEDBBlobBlock Result = CreateBuffer() as TEDBBlobBlock;
			return Result;
		}
		/// <summary>
		/// This overload discards the FoundChanges flag reported by the cache.
		/// </summary>
		public virtual TEDBBlobBlock GetBlock(int BlockNumber, bool ReadAhead, int ReadAheadBlocks) {
			TEDBBlobBlock Result;
			bool FoundChanges = false;
			Result = GetBlock(BlockNumber, ReadAhead, ReadAheadBlocks, ref FoundChanges);
			return Result;
		}
		public virtual TEDBBlobBlock GetBlock(int BlockNumber, bool ReadAhead, int ReadAheadBlocks, ref bool FoundChanges) {
			TEDBBlobBlock Result = GetBuffer(BlockNumber, ReadAhead, 1, ReadAheadBlocks, ref FoundChanges) as TEDBBlobBlock;
			return Result;
		}
		public virtual TEDBBlobBlock GetNextFreeBlock() {
			// Pops the head of the free list: it fetches block NextFreeNumber, makes that block's
			// NextNumber the new head, then resets its header to a type 1 block with zero sizes.
			TEDBBlobBlock Result = GetBlock(this.NextFreeNumber, false, 1);
			this.NextFreeNumber = Result.NextNumber;
			Result.Initialize();
			return Result;
		}
		public virtual void SetNextFreeBlock(TEDBBlobBlock FreeBlock) {
			// Pushes the block onto the free list by linking it to the current head; this only
			// relinks numbers and does not give the buffer back.
			FreeBlock.NextNumber = this.NextFreeNumber;
			this.NextFreeNumber = FreeBlock.Number;
		}
		public virtual void PutBlock(TEDBBlobBlock Block) {
			PutBuffer(Block);
		}
		//
		// These methods manage reading and writing to BLOBs stored in the table maintained
		// by this memory manager
		public void ReadStream(int RowVersion, int BlockNumber, edbcommon.TEDBMemoryStream BlobStream) {
			TEDBBlobBlock Block;
			TEDBBlobBlock NextBlock;
			edbcommon.TEDBMemoryStream BlockStream;
			bool FoundChanges;
			// FoundChanges starts true so the loop runs at least once. Whenever a fetch reports
			// changes, the whole read starts again from the first block.
			FoundChanges = true;
			while (FoundChanges) {
				FoundChanges = false;
				// A start number past the last block in the file gives an empty stream rather than
				// an error.
				if (BlockNumber > LastNumber) {
					BlobStream.Size = 0;
					BlobStream.Position = 0;
					return;
				}
				else {
					Block = GetBlock(BlockNumber, false, 1, ref FoundChanges);
					if (FoundChanges == false) {
						if (Block.BlockType != 1) {
							PutBlock(Block);
							CorruptError("Invalid BLOB block type found");
						}
						// A chain written for a different row version yields an empty stream.
						if (Block.Version != RowVersion) {
							PutBlock(Block);
							BlobStream.Size = 0;
							BlobStream.Position = 0;
							return;
						}
						// The stream is sized to the full length up front, so Available counts the
						// bytes still expected from this and later blocks.
						BlobStream.Size = Block.TotalSize;
						BlobStream.Position = 0;
						try {
							while ((FoundChanges == false) && (BlobStream.Available > 0)) {
								BlockStream = Block.RawStream;
								BlockStream.Position = Block.HeaderSize;
								BlockStream.CopyToStream(BlobStream, Block.Size);
								if (Block.NextNumber > 0) {
									// Read-ahead is the number of bytes left divided by the
									// payload per block, with at least 1. With 10000 bytes left,
									// 4096-byte blocks and the 17-byte first header, that is 10000
									// / 4079 = 2.
									NextBlock = GetBlock(Block.NextNumber, true, edbmath.Units.edbmath.Max(1, (int) Math.Round((double) (BlobStream.Available / (BufferSize - Block.HeaderSize)))), ref FoundChanges);
									if (FoundChanges == false) {
										if (NextBlock.BlockType != 0) {
											PutBlock(NextBlock);
											CorruptError("Invalid BLOB block type found");
										}
										PutBlock(Block);
										Block = NextBlock;
									}
								}
								else
									break;
							}
						} finally {
							if (FoundChanges == false) {
								PutBlock(Block);
							}
						}
					}
				}
			}
			// A chain that ends before TotalSize bytes have been copied is reported as corruption.
			if (BlobStream.Available > 0) {
				CorruptError(edbstring.Units.edbstring.FormatString("Cannot find %s during retrieval from cache", new string[] { BufferName }));
			}
		}
		
		
		public void WriteStream(int RowVersion, ref int BlockNumber, edbcommon.TEDBMemoryStream BlobStream) {
			TEDBBlobBlock Block;
			TEDBBlobBlock NextBlock;
			edbcommon.TEDBMemoryStream BlockStream;
			// A positive BlockNumber overwrites the chain that starts there; zero or less takes a
			// new first block from the free list.
			if (BlockNumber > 0) {
				Block = GetBlock(BlockNumber, false, 1);
				if (Block.BlockType != 1) {
					PutBlock(Block);
					CorruptError("Invalid BLOB block type found");
				}
			}
			else {
				Block = GetNextFreeBlock();
			}
			// The first block's header is always rewritten. BlockNumber is handed back so the
			// caller can record where the chain starts.
			Block.BlockType = 1;
			Block.Version = RowVersion;
			Block.TotalSize = (int) BlobStream.Size;
			Block.Size = 0;
			Block.Modified = true;
			BlobStream.Position = 0;
			BlockNumber = Block.Number;
			try {
				// An empty stream skips the loop, and the first block alone is returned with Size
				// 0.
				while (BlobStream.Available > 0) {
					// Each block holds as much as fits after its header. For example, 10000 bytes
					// in 4096-byte blocks put 4079 bytes in the type 1 block, then 4087 and 1834
					// bytes in two type 0 blocks.
					Block.Size = edbmath.Units.edbmath.Min(BufferSize - Block.HeaderSize, BlobStream.Available);
					BlockStream = Block.RawStream;
					BlockStream.Position = Block.HeaderSize;
					BlockStream.CopyFromStream(BlobStream, Block.Size);
					Block.Modified = true;
					// An existing link is followed so the old chain is overwritten in place, and
					// that successor is fetched even if no data remains. A new free block is
					// linked only while bytes are left.
					if (Block.NextNumber > 0) {
						NextBlock = GetBlock(Block.NextNumber, true, edbmath.Units.edbmath.Max(1, (int) Math.Round((double) (BlobStream.Available / (BufferSize - Block.HeaderSize)))));
						if (NextBlock.BlockType != 0) {
							PutBlock(NextBlock);
							CorruptError("Invalid BLOB block type found");
						}
					}
					else if (BlobStream.Available > 0) {
						NextBlock = GetNextFreeBlock();
						NextBlock.BlockType = 0;
						Block.NextNumber = NextBlock.Number;
					}
					else
						NextBlock = null;
					// The current block is returned before moving on, and the finally returns
					// whichever block is current when the loop stops.
					PutBlock(Block);
					Block = NextBlock;
				}
			} finally {
				PutBlock(Block);
			}
			if (BlobStream.Available > 0) {
				CorruptError(edbstring.Units.edbstring.FormatString("Cannot find %s during retrieval from cache", new string[] { BufferName }));
			}
		}
		public TEDBBlobManager(TEDBTableManager Owner) : base(Owner) {
		}
	}
}
