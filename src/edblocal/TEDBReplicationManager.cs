/*
 * Manages a table's replication log file as a cache of fixed-size TEDBReplicationBlock buffers and
 * stores each log as a linked chain of blocks. The first block has type 1 and holds the total
 * length, and following blocks have type 0 and are reached through NextNumber. Blocks come from
 * GetBlock or GetNextFreeBlock and go back through PutBlock, while free blocks form a list headed
 * by NextFreeNumber. ReadStream and WriteStream copy a whole log between a chain and a memory
 * stream. Unlike the blob chains, no row version is checked.
 */
using System;
using edblocal;
using Borland.Delphi;

namespace edblocal {
	[TUnitName("edblocal")]
	public class TEDBReplicationManager : TEDBTableFileManager {
		
		protected internal override string GetFileExtension() {
			string Result = SessionManager.Settings.ReplicationExtension;
			return Result;
		}
		protected internal override string GetBufferName() {
			string Result = "replication log block";
			return Result;
		}
		protected internal override TEDBTableFileBuffer CreateBuffer() {
			TEDBTableFileBuffer Result = new TEDBReplicationBlock(this);
			return Result;
		}
		protected internal override int CalculateCapacity() {
			// Capacity is the replication buffer memory divided by the block size, at least 64.
			// For example, 524288 bytes of 8192-byte blocks gives 64, and anything smaller is
			// raised to 64.
			int Result = edbmath.Units.edbmath.Max((int) Math.Round((double) (TableManager.Table.MaxReplicationBufferSize / BufferSize)), 64);
			return Result;
		}
		protected internal override int GetAvailableHeaderSize() {
			int Result;
			// System objects reserve 1024 header bytes and other tables 16384.
			if (TableManager.Table.SystemObject)
				Result = 1024;
			else
				Result = 16384;
			return Result;
		}
		protected internal override int GetActualHeaderSize() {
			int Result = base.GetActualHeaderSize();
			Result = edbcommon.Units.edbcommon.BlockOffset(Result, 8);
			return Result;
		}
		protected internal override int GetBufferSize() {
			int Result = TableManager.Table.ReplicationBlockSize;
			return Result;
		}
		protected internal override int GetRawStreamSize() {
			int Result = TableManager.Table.ReplicationBlockSize;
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
		public virtual TEDBReplicationBlock CreateNewBlock() {
			TEDBReplicationBlock Result = CreateBuffer() as TEDBReplicationBlock;
			return Result;
		}
		public virtual TEDBReplicationBlock GetBlock(int BlockNumber, bool ReadAhead, int ReadAheadBlocks) {
			TEDBReplicationBlock Result;
			bool FoundChanges = false;
			// This overload drops the FoundChanges flag reported by the cache.
			Result = GetBlock(BlockNumber, ReadAhead, ReadAheadBlocks, ref FoundChanges);
			return Result;
		}
		public virtual TEDBReplicationBlock GetBlock(int BlockNumber, bool ReadAhead, int ReadAheadBlocks, ref bool FoundChanges) {
			TEDBReplicationBlock Result = GetBuffer(BlockNumber, ReadAhead, 1, ReadAheadBlocks, ref FoundChanges) as TEDBReplicationBlock;
			return Result;
		}
		public virtual TEDBReplicationBlock GetNextFreeBlock() {
			// Takes the head of the free list, moves the head to that block's NextNumber and
			// resets the block's header before returning it.
			TEDBReplicationBlock Result = GetBlock(this.NextFreeNumber, false, 1);
			this.NextFreeNumber = Result.NextNumber;
			Result.Initialize();
			return Result;
		}
		public virtual void SetNextFreeBlock(TEDBReplicationBlock FreeBlock) {
			// Links the block in front of the current free-list head; the buffer itself is not
			// given back here.
			FreeBlock.NextNumber = this.NextFreeNumber;
			this.NextFreeNumber = FreeBlock.Number;
		}
		public virtual void PutBlock(TEDBReplicationBlock Block) {
			PutBuffer(Block);
		}
		//
		// These methods manage reading and writing to replication logs stored in the table maintained
		// by this memory manager
		public void ReadStream(int BlockNumber, edbcommon.TEDBMemoryStream ReplicationStream) {
			TEDBReplicationBlock Block;
			TEDBReplicationBlock NextBlock;
			edbcommon.TEDBMemoryStream BlockStream;
			bool FoundChanges;
			// Starting true forces the first pass. Any cache change reported during a fetch
			// restarts the read from the first block.
			FoundChanges = true;
			while (FoundChanges) {
				FoundChanges = false;
				// A start number beyond the last block in the file returns an empty stream.
				if (BlockNumber > LastNumber) {
					ReplicationStream.Size = 0;
					ReplicationStream.Position = 0;
					return;
				}
				else {
					Block = GetBlock(BlockNumber, false, 1, ref FoundChanges);
					if (FoundChanges == false) {
						if (Block.BlockType != 1) {
							PutBlock(Block);
							CorruptError("Invalid replication log block type found");
						}
						// Sizing the stream to TotalSize first makes Available the count of bytes
						// still to come from the chain.
						ReplicationStream.Size = Block.TotalSize;
						ReplicationStream.Position = 0;
						try {
							while ((FoundChanges == false) && (ReplicationStream.Available > 0)) {
								BlockStream = Block.RawStream;
								BlockStream.Position = Block.HeaderSize;
								BlockStream.CopyToStream(ReplicationStream, Block.Size);
								if (Block.NextNumber > 0) {
									// The next fetch reads ahead about as many blocks as the
									// remaining bytes need, with at least 1. With payload P per
									// block and R bytes left, that is R / P in integer division.
									NextBlock = GetBlock(Block.NextNumber, true, edbmath.Units.edbmath.Max(1, (int) Math.Round((double) (ReplicationStream.Available / (BufferSize - Block.HeaderSize)))), ref FoundChanges);
									if (FoundChanges == false) {
										if (NextBlock.BlockType != 0) {
											PutBlock(NextBlock);
											CorruptError("Invalid replication log block type found");
										}
										PutBlock(Block);
										Block = NextBlock;
									}
								}
								else
									break;
							}
						} finally {
							// The current block is given back only when the pass ended without a
							// reported change.
							if (FoundChanges == false) {
								PutBlock(Block);
							}
						}
					}
				}
			}
			// If the chain ran out before TotalSize bytes arrived, the file is reported as
			// corrupt.
			if (ReplicationStream.Available > 0) {
				CorruptError(edbstring.Units.edbstring.FormatString("Cannot find %s during retrieval from cache", new string[] { BufferName }));
			}
		}
		
		public void WriteStream(ref int BlockNumber, edbcommon.TEDBMemoryStream ReplicationStream) {
			TEDBReplicationBlock Block;
			TEDBReplicationBlock NextBlock;
			edbcommon.TEDBMemoryStream BlockStream;
			// A positive number means an existing chain is overwritten from its first block;
			// otherwise a new first block is taken from the free list.
			if (BlockNumber > 0) {
				Block = GetBlock(BlockNumber, false, 1);
				if (Block.BlockType != 1) {
					PutBlock(Block);
					CorruptError("Invalid replication log block type found");
				}
			}
			else
				Block = GetNextFreeBlock();
			// The first block's header is set afresh each time, and BlockNumber returns the chain
			// start to the caller.
			Block.BlockType = 1;
			Block.TotalSize = (int) ReplicationStream.Size;
			Block.Size = 0;
			Block.Modified = true;
			ReplicationStream.Position = 0;
			BlockNumber = Block.Number;
			try {
				// A zero-length stream skips the loop, so only the first block is written, with
				// Size 0.
				while (ReplicationStream.Available > 0) {
					// Each block takes the smaller of its free payload space and the bytes left.
					// For example, a 100-byte log fits in the first block, and no free block is
					// taken.
					Block.Size = edbmath.Units.edbmath.Min(BufferSize - Block.HeaderSize, ReplicationStream.Available);
					BlockStream = Block.RawStream;
					BlockStream.Position = Block.HeaderSize;
					BlockStream.CopyFromStream(ReplicationStream, Block.Size);
					Block.Modified = true;
					// An existing successor is reused and checked for type 0; a free block is
					// linked only while data is still left.
					if (Block.NextNumber > 0) {
						NextBlock = GetBlock(Block.NextNumber, true, edbmath.Units.edbmath.Max(1, (int) Math.Round((double) (ReplicationStream.Available / (BufferSize - Block.HeaderSize)))));
						if (NextBlock.BlockType != 0) {
							PutBlock(NextBlock);
							CorruptError("Invalid replication log block type found");
						}
					}
					else if (ReplicationStream.Available > 0) {
						NextBlock = GetNextFreeBlock();
						NextBlock.BlockType = 0;
						Block.NextNumber = NextBlock.Number;
					}
					else
						NextBlock = null;
					PutBlock(Block);
					Block = NextBlock;
				}
			} finally {
				// Whichever block is current when the loop ends, or when an error escapes it, is
				// given back here.
				PutBlock(Block);
			}
			if (ReplicationStream.Available > 0) {
				CorruptError(edbstring.Units.edbstring.FormatString("Cannot find %s during retrieval from cache", new string[] { BufferName }));
			}
		}
		public TEDBReplicationManager(TEDBTableManager Owner) : base(Owner) {
		}
	}
}
