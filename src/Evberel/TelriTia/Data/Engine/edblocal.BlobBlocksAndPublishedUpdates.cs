/*
 * Stores variable-length data as chains of fixed-size table-file blocks. A start block (type 1)
 * holds the total length and the first part of the payload. Continuation blocks (type 0) hold only
 * their own payload size, and NextNumber links each block to the next, with 0 ending the chain.
 * TEDBPublishedUpdatesManager writes a stream into such a chain through its free list, reads it
 * back by following the links, and checks every chain in VerifyBuffers; each block taken with
 * GetBlock is handed back with PutBlock. TEDBExprRangeFilter builds its range bitmap through the
 * unoptimized rowset path.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Blob block whose header layout depends on BlockType: a type 1 block also carries Version and
	/// TotalSize, other types carry only Size. The 17 and 9 header sizes differ by the two integers
	/// that only type 1 writes.
	/// </summary>
	public class TEDBBlobBlock : TEDBTableFileBuffer
	{
		[Browsable(false)]
		public TEDBBlobManager BlobManager
		{
            get
			{
				TEDBBlobManager result = FBlobManager;
				return result;
			}
		}

		[Browsable(false)]
		public byte BlockType
		{
            get
			{
				byte result = FBlockType;
				return result;
			}
            set
			{
				SetBlockType(value);
			}
		}

		[Browsable(false)]
		public int 	Version
		{
            get
			{
				int result = FVersion;
				return result;
			}
            set
			{
				SetVersion(value);
			}
		}

		[Browsable(false)]
		public int 	TotalSize
		{
            get
			{
				int result = FTotalSize;
				return result;
			}
            set
			{
				SetTotalSize(value);
			}
		}

		[Browsable(false)]
		public int 	Size
		{
            get
			{
				int result = FSize;
				return result;
			}
            set
			{
				SetSize(value);
			}
		}

		/// <summary>
		/// Backing fields are internal, so assigning them directly bypasses the setters and leaves
		/// Modified unchanged.
		/// </summary>
		internal TEDBBlobManager FBlobManager;
		internal byte FBlockType;
		internal int FVersion;
		internal int FTotalSize;
		internal int FSize;
		
		/// <summary>
		/// Each setter marks the buffer Modified only when the value really changes, so writing
		/// back an equal value does not dirty the block.
		/// </summary>
		internal void SetBlockType(byte Value)
		{
			if (Value != FBlockType)
			{
				FBlockType = Value;
				Modified = true;
			}
		}

		internal void SetVersion(int Value)
		{
			if (Value != FVersion)
			{
				FVersion = Value;
				Modified = true;
			}
		}

		internal void SetTotalSize(int Value)
		{
			if (Value != FTotalSize)
			{
				FTotalSize = Value;
				Modified = true;
			}
		}

		internal void SetSize(int Value)
		{
			if (Value != FSize)
			{
				FSize = Value;
				Modified = true;
			}
		}

		protected internal override int GetHeaderSize()
		{
			int result;
			if (FBlockType == 1)
			{
				result = 17;
			}
			else
			{
				result = 9;
			}
			return result;
		}

		/// <summary>
		/// The owner is cast with as, so BlobManager is null when the owner is not a
		/// TEDBBlobManager.
		/// </summary>
		public TEDBBlobBlock(TEDBTableFileManager Owner) : base(Owner)
		{
			FBlobManager = Owner as TEDBBlobManager;
		}

		/// <summary>
		/// FromBuffer must be a TEDBBlobBlock; with any other buffer type the as casts yield null
		/// and the field reads throw.
		/// </summary>
		public override void Assign(TEDBTableFileBuffer FromBuffer)
		{
			base.Assign(FromBuffer);
			FBlockType = (FromBuffer as TEDBBlobBlock).FBlockType;
			FVersion = (FromBuffer as TEDBBlobBlock).FVersion;
			FTotalSize = (FromBuffer as TEDBBlobBlock).FTotalSize;
			FSize = (FromBuffer as TEDBBlobBlock).FSize;
		}

		/// <summary>
		/// Starts from the base comparison and turns it false if any of the four block fields
		/// differ; a buffer that is not a TEDBBlobBlock keeps the base result.
		/// </summary>
		public override bool Compare(TEDBTableFileBuffer BufferToCompare)
		{
			bool result = base.Compare(BufferToCompare);
			if (result && BufferToCompare is TEDBBlobBlock && (FBlockType != (BufferToCompare as TEDBBlobBlock).FBlockType || FVersion != (BufferToCompare as TEDBBlobBlock).FVersion 
					|| FTotalSize != (BufferToCompare as TEDBBlobBlock).FTotalSize || FSize != (BufferToCompare as TEDBBlobBlock).FSize))
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// A fresh block defaults to a start block (type 1) with zero version and sizes.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			FBlockType = 1;
			FVersion = 0;
			FTotalSize = 0;
			FSize = 0;
		}

		/// <summary>
		/// Write order must mirror Load: BlockType goes first because it decides whether Version
		/// and TotalSize follow.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream)
		{
			base.Save(Stream);
			Stream.WriteByte(FBlockType);
			if (FBlockType == 1)
			{
				Stream.WriteInteger(FVersion);
				Stream.WriteInteger(FTotalSize);
			}
			Stream.WriteInteger(FSize);
		}

		/// <summary>
		/// The type byte is read before anything else so the reader knows whether the two type 1
		/// integers are present; for other types Version and TotalSize keep their previous values.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FBlockType = Stream.ReadByte();
			if (FBlockType == 1)
			{
				FVersion = Stream.ReadInteger();
				FTotalSize = Stream.ReadInteger();
			}
			FSize = Stream.ReadInteger();
		}
	}

}
namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Manages the published-updates file: its header holds LastTimeStamp, and its blocks form
	/// chains of TEDBPublishedUpdatesBlock.
	/// </summary>
	public class TEDBPublishedUpdatesManager : TEDBTableFileManager
	{
		[Browsable(false)]
		public long LastTimeStamp
		{
            get
			{
				long result = FLastTimeStamp;
				return result;
			}
            set
			{
				SetLastTimeStamp(value);
			}
		}

		internal long FLastTimeStamp;
		
		/// <summary>
		/// Marks the header Modified only on a real change so an unchanged timestamp causes no
		/// header write.
		/// </summary>
		internal void SetLastTimeStamp(long Value)
		{
			if (Value != FLastTimeStamp)
			{
				FLastTimeStamp = Value;
				Modified = true;
			}
		}

		protected internal override string GetFileExtension()
		{
			string result = SessionManager.Settings.PublishExtension;
			return result;
		}

		protected internal override string GetBufferName()
		{
			string result = "published updates log block";
			return result;
		}

		protected internal override TEDBTableFileBuffer CreateBuffer()
		{
			TEDBTableFileBuffer result = new TEDBPublishedUpdatesBlock(this);
			return result;
		}

		protected internal override int CalculateMaxBufferCount()
		{
			// Integer division, then a floor of 128 buffers: a 1,048,576-byte limit with 4096-byte
			// blocks gives 256, while a limit below 128 blocks' worth still gives 128.
			int result = edbmath.Max(TableManager.Table.MaxPublishBufferSize / BufferSize, 128);
			return result;
		}

		/// <summary>
		/// System objects reserve 1024 header bytes; all other tables reserve 16384.
		/// </summary>
		protected internal override int GetAvailableHeaderSize()
		{
			int result;
			if (TableManager.Table.SystemObject)
			{
				result = 1024;
			}
			else
			{
				result = 16384;
			}
			return result;
		}

		protected internal override int GetActualHeaderSize()
		{
			int result = base.GetActualHeaderSize();
			result = edbcommon.BlockOffset(result, 8);
			return result;
		}

		protected internal override void Initialize()
		{
			base.Initialize();
			FLastTimeStamp = 0L;
		}

		/// <summary>
		/// The timestamp is read after the base header fields, matching the order WriteHeader uses,
		/// and is passed on to EngineManager.SetTimeStamp as soon as it is loaded.
		/// </summary>
		protected internal override void ReadHeader()
		{
			base.ReadHeader();
			TEDBMemoryStream Stream = HeaderStream;
			FLastTimeStamp = Stream.ReadLargeInt();
			EngineManager.SetTimeStamp(FLastTimeStamp);
		}

		protected internal override void WriteHeader([Optional, DefaultParameterValue(true)] bool IncCounter)
		{
			base.WriteHeader(IncCounter);
			TEDBMemoryStream Stream = HeaderStream;
			Stream.WriteLargeInt(FLastTimeStamp);
		}

		/// <summary>
		/// Copies only the timestamp and sets FModified directly so the header is written out;
		/// SourceManager must be a TEDBPublishedUpdatesManager or the cast yields null.
		/// </summary>
		protected internal override void CopyHeader(TEDBTableFileManager SourceManager)
		{
			FLastTimeStamp = (SourceManager as TEDBPublishedUpdatesManager).FLastTimeStamp;
			FModified = true;
		}

		/// <summary>
		/// Buffer size and buffer stream size both come from the table's PublishBlockSize, so the
		/// whole buffer is block data.
		/// </summary>
		protected internal override int GetBufferSize()
		{
			int result = TableManager.Table.PublishBlockSize;
			return result;
		}

		protected internal override int GetBufferStreamSize()
		{
			int result = TableManager.Table.PublishBlockSize;
			return result;
		}

		/// <summary>
		/// After the base check passes, each block not yet reached through a chain is treated as a
		/// chain start and must be type 1; its chain is then followed, and every linked block must
		/// be type 0. Pointers, types and payload sizes are checked throughout, and RepairErrors
		/// decides whether faults are only logged or also rewritten.
		/// </summary>
		protected internal override bool VerifyBuffers(ref bool FoundErrors, [Optional, DefaultParameterValue(false)] bool RepairErrors)
		{
			TEDBPublishedUpdatesBlock Block;
			TEDBPublishedUpdatesBlock NextBlock;
			int NextBlockNumber;
			bool result = base.VerifyBuffers(ref FoundErrors, RepairErrors);
			if (result)
			{
				TEDBLocalSessionManager Session = SessionManager;
				Session.VerifyStatus(0, TableManager.Table, "Verifying published updates (structure-only)");
				Session.StartProgress();
				try
				{
					// The bitmap records every block already visited, so a block reached through a
					// chain is not examined again as a start block, and a link back to a visited
					// block is detected.
					TEDBSparseBitmap BlocksFound = new TEDBSparseBitmap(true, true, 0);
					try
					{
						BlocksFound.BitCount = LastNumber;
						int BlockNumber = 0;
						// NextBitClear moves BlockNumber to the next unvisited block; the scan
						// also stops when result turns false.
						while (result && BlocksFound.NextBitClear(ref BlockNumber) && BlockNumber <= LastNumber) {
							Block = GetBlock(BlockNumber, true, MaxReadAheadBuffers);
							try
							{
								BlocksFound.SetBit(BlockNumber);
								// Next pointers must lie in 0..LastNumber, where 0 marks the end
								// of a chain. An out-of-range pointer is not followed; repair clears
								// it.
								if (Block.NextNumber < 0 || Block.NextNumber > LastNumber)
								{
									LogVerifyMessage(edbstring.FormatString("Invalid next %s pointer (%s)", new []{BufferName, edbstring.IntToString(Block.NextNumber)}), null, RepairErrors);
									FoundErrors = true;
									if (RepairErrors)
									{
										Block.NextNumber = 0;
									}
								}
								if (Block.BlockType != 1)
								{
									LogVerifyMessage(edbstring.FormatString("Invalid %s %s type (%s) for start %s %s", new []{BufferName, edbstring.IntToString(Block.Number), edbstring.IntToString(Block.BlockType), BufferName, edbstring.IntToString(Block.Number)}), null, RepairErrors);
									FoundErrors = true;
									if (RepairErrors)
									{
										Block.BlockType = 1;
									}
								}
								// Payload may not exceed the buffer minus the header; with a
								// 13-byte header a 4096-byte buffer leaves 4083 bytes.
								if (Block.Size > BufferSize - Block.HeaderSize)
								{
									LogVerifyMessage(edbstring.FormatString("Invalid %s %s size (%s) for start %s %s", new []{BufferName, edbstring.IntToString(Block.Number), edbstring.IntToString(Block.Size), BufferName, edbstring.IntToString(Block.Number)}), null, RepairErrors);
									FoundErrors = true;
									if (RepairErrors)
									{
										Block.Size = BufferSize - Block.HeaderSize;
									}
								}
								// An out-of-range pointer is treated as the end of the chain even
								// when repair is off, so the walk never reads past LastNumber.
								NextBlockNumber = (Block.NextNumber < 0 || Block.NextNumber > LastNumber) ? 0 : Block.NextNumber;
								if (NextBlockNumber != 0)
								{
									// A link to an already visited block means a loop or two
									// chains sharing a block; the chain is not followed.
									if (BlocksFound.BitSet(NextBlockNumber))
									{
										LogVerifyMessage(edbstring.FormatString("Recursive next %s pointer (%s)", new []{BufferName, edbstring.IntToString(NextBlockNumber)}), null, RepairErrors);
										FoundErrors = true;
										if (RepairErrors)
										{
											Block.NextNumber = 0;
										}
									}
									else
									{
										if (NextBlockNumber != 0)
										{
											do
											{
												NextBlock = GetBlock(NextBlockNumber, true, MaxReadAheadBuffers);
												try
												{
													BlocksFound.SetBit(NextBlockNumber);
													if (NextBlock.NextNumber < 0 || NextBlock.NextNumber > LastNumber)
													{
														LogVerifyMessage(edbstring.FormatString("Invalid next %s pointer (%s)", new []{BufferName, edbstring.IntToString(NextBlock.NextNumber)}), null, RepairErrors);
														FoundErrors = true;
														if (RepairErrors)
														{
															NextBlock.NextNumber = 0;
														}
													}
													// Blocks after the start must be continuation
													// blocks, but the message still names the chain's
													// start block so the log points at the chain.
													if (NextBlock.BlockType != 0)
													{
														LogVerifyMessage(edbstring.FormatString("Invalid %s %s type (%s) for start %s %s", new []{BufferName, edbstring.IntToString(NextBlock.Number), edbstring.IntToString(NextBlock.BlockType), BufferName, edbstring.IntToString(Block.Number)}), null, RepairErrors);
														FoundErrors = true;
														if (RepairErrors)
														{
															NextBlock.BlockType = 0;
														}
													}
													if (NextBlock.Size > BufferSize - NextBlock.HeaderSize)
													{
														LogVerifyMessage(edbstring.FormatString("Invalid %s %s size (%s) for start %s %s", new []{BufferName, edbstring.IntToString(NextBlock.Number), edbstring.IntToString(NextBlock.Size), BufferName, edbstring.IntToString(Block.Number)}), null, RepairErrors);
														FoundErrors = true;
														if (RepairErrors)
														{
															NextBlock.Size = BufferSize - NextBlock.HeaderSize;
														}
													}
													NextBlockNumber = (NextBlock.NextNumber < 0 || NextBlock.NextNumber > LastNumber) ? 0 : NextBlock.NextNumber;
													// This cycle check runs before the loop reads
													// NextBlockNumber again. With repair off the pointer
													// stays set, but the walk still stops at this block.
													if (NextBlockNumber != 0 && BlocksFound.BitSet(NextBlockNumber))
													{
														LogVerifyMessage(edbstring.FormatString("Recursive next %s pointer (%s)", new []{BufferName, edbstring.IntToString(NextBlockNumber)}), null, RepairErrors);
														FoundErrors = true;
														if (RepairErrors)
														{
															NextBlock.NextNumber = 0;
														}
														NextBlockNumber = 0;
													}
												}
												finally
												{
													PutBlock(NextBlock);
												}
											} while (NextBlockNumber != 0);
										}
									}
								}
								TEDBLocalSessionManager SessionManager2 = SessionManager;
								// Progress is the share of block numbers scanned, for example
								// block 50 of 200 gives 25 percent; a false result from
								// CheckProgressInterval ends the scan.
								result = SessionManager2.CheckProgressInterval((int)Math.Round((double)BlockNumber / (double)LastNumber * 100.0));
							}
							finally
							{
								PutBlock(Block);
							}
						}
					}
					finally
					{
						// The bitmap is freed in a finally, so it is released even when reading a
						// block throws.
						object slot = BlocksFound;
						edbcommon.FreeAndNil(ref slot);
						BlocksFound = slot as TEDBSparseBitmap;
					}
				}
				finally
				{
					SessionManager.EndProgress();
				}
			}
			return result;
		}

		public virtual TEDBPublishedUpdatesBlock CreateNewBlock()
		{
			TEDBPublishedUpdatesBlock result = CreateBuffer() as TEDBPublishedUpdatesBlock;
			return result;
		}

		/// <summary>
		/// Convenience overload that discards the FoundChanges flag.
		/// </summary>
		public virtual TEDBPublishedUpdatesBlock GetBlock(int BlockNumber, bool ReadAhead, int ReadAheadBlocks)
		{
			TEDBPublishedUpdatesBlock result;
			bool DummyFoundChanges = false;
			result = GetBlock(BlockNumber, ReadAhead, ReadAheadBlocks, ref DummyFoundChanges);
			return result;
		}

		public virtual TEDBPublishedUpdatesBlock GetBlock(int BlockNumber, bool ReadAhead, int ReadAheadBlocks, ref bool FoundChanges)
		{
			TEDBPublishedUpdatesBlock result = GetBuffer(BlockNumber, ReadAhead, 1, ReadAheadBlocks, ref FoundChanges) as TEDBPublishedUpdatesBlock;
			return result;
		}

		/// <summary>
		/// Pops the head of the free list: the block at NextFreeNumber is read, its NextNumber
		/// becomes the new head, and the block is then reinitialized as an empty type 1 block.
		/// </summary>
		public virtual TEDBPublishedUpdatesBlock GetNextFreeBlock()
		{
			TEDBPublishedUpdatesBlock result = GetBlock(NextFreeNumber, false, 1);
			NextFreeNumber = result.NextNumber;
			result.Initialize();
			return result;
		}

		/// <summary>
		/// Pushes FreeBlock onto the free list. When NextFreeNumber equals NextNumber the freed
		/// block gets 0 as its link instead of that number.
		/// </summary>
		public virtual void SetNextFreeBlock(TEDBPublishedUpdatesBlock FreeBlock)
		{
			if (NextFreeNumber != NextNumber)
			{
				FreeBlock.NextNumber = NextFreeNumber;
			}
			else
			{
				FreeBlock.NextNumber = 0;
			}
			NextFreeNumber = FreeBlock.Number;
		}

		public virtual void PutBlock(TEDBPublishedUpdatesBlock Block)
		{
			PutBuffer(Block);
		}

		/// <summary>
		/// Reassembles the chain that starts at BlockNumber into PublishedUpdatesStream. When
		/// GetBlock sets FoundChanges, the outer loop runs the read again from the current
		/// BlockNumber. On exit the finally leaves BlockNumber one past the block it returns, which
		/// is the chain's last block when no changes were found.
		/// </summary>
		public void ReadStream(ref int BlockNumber, TEDBMemoryStream PublishedUpdatesStream)
		{
			bool FoundChanges = true;
			TEDBPublishedUpdatesBlock Block;
			TEDBPublishedUpdatesBlock NextBlock;
			TEDBMemoryStream BlockStream;
			while (FoundChanges)
			{
				FoundChanges = false;
				// A start number past LastNumber empties the stream before the corruption error is
				// raised, so callers never see partial data.
				if (BlockNumber > LastNumber)
				{
					PublishedUpdatesStream.Size = 0L;
					PublishedUpdatesStream.Position = 0;
					CorruptError("Invalid published updates log block type found");
				}
				Block = GetBlock(BlockNumber, false, 1, ref FoundChanges);
				if (!FoundChanges)
				{
					if (Block.BlockType != 1)
					{
						PutBlock(Block);
						CorruptError("Invalid published updates log block type found");
					}
					// The stream is sized from the start block's TotalSize; copying continues
					// until that many bytes are filled or the chain ends.
					PublishedUpdatesStream.Size = Block.TotalSize;
					PublishedUpdatesStream.Position = 0;
					try
					{
						while (!FoundChanges && PublishedUpdatesStream.Available > 0) {
							BlockStream = Block.BufferStream;
							BlockStream.Position = Block.HeaderSize;
							BlockStream.CopyToStream(PublishedUpdatesStream, Block.Size);
							if (Block.NextNumber > 0)
							{
								// Read-ahead is the remaining bytes divided by one block's
								// payload, clamped to 1..MaxReadAheadBuffers; 10000 bytes left
								// with 4096-byte blocks and a 13-byte header gives 10000 / 4083 =
								// 2.
								NextBlock = GetBlock(Block.NextNumber, true, edbmath.Min(edbmath.Max(1, PublishedUpdatesStream.Available / (BufferSize - Block.HeaderSize)), MaxReadAheadBuffers), ref FoundChanges);
								if (!FoundChanges)
								{
									if (NextBlock.BlockType != 0)
									{
										PutBlock(NextBlock);
										CorruptError("Invalid published updates log block type found");
									}
									PutBlock(Block);
									Block = NextBlock;
								}
							}
							else
							{
								break;
							}
						}
					}
					finally
					{
						// The current block is returned only when no change was found or buffers
						// are still held, so the finally does not hand back a block it no longer
						// owns.
						if (!FoundChanges || FoundChanges && FBufferCount > 0)
						{
							BlockNumber = Block.Number + 1;
							PutBlock(Block);
						}
					}
				}
			}
			// Bytes still missing after the chain ends mean TotalSize promised more data than the
			// chain holds.
			if (PublishedUpdatesStream.Available > 0)
			{
				CorruptError(edbstring.FormatString("Cannot find %s during retrieval from cache", new []{BufferName}));
			}
		}

		/// <summary>
		/// Writes the whole stream as one chain that starts at a block taken from the free list.
		/// Each pass fills the current block, then either follows the block's existing link, which
		/// must point to a type 0 block, or takes another free block when data remains.
		/// </summary>
		public void WriteStream(TEDBMemoryStream PublishedUpdatesStream)
		{
			TEDBPublishedUpdatesBlock Block = GetNextFreeBlock();
			Block.BlockType = 1;
			// TotalSize is an int, so the stream length is cast down for the start block header.
			Block.TotalSize = (int)PublishedUpdatesStream.Size;
			Block.Size = 0;
			Block.Modified = true;
			PublishedUpdatesStream.Position = 0;
			try
			{
				TEDBPublishedUpdatesBlock NextBlock;
				TEDBMemoryStream BlockStream;
				while (PublishedUpdatesStream.Available > 0) {
					// Each block takes the smaller of its payload capacity and the bytes left.
					// With header sizes of 13 and 9, 10000 bytes in 4096-byte blocks split as
					// 4083, 4087 and 1830.
					Block.Size = edbmath.Min(BufferSize - Block.HeaderSize, PublishedUpdatesStream.Available);
					BlockStream = Block.BufferStream;
					BlockStream.Position = Block.HeaderSize;
					BlockStream.CopyFromStream(PublishedUpdatesStream, Block.Size);
					Block.Modified = true;
					if (Block.NextNumber > 0)
					{
						NextBlock = GetBlock(Block.NextNumber, true, edbmath.Min(edbmath.Max(1, PublishedUpdatesStream.Available / (BufferSize - Block.HeaderSize)), MaxReadAheadBuffers));
						if (NextBlock.BlockType != 0)
						{
							PutBlock(NextBlock);
							CorruptError("Invalid published updates log block type found");
						}
					}
					else
					{
						if (PublishedUpdatesStream.Available > 0)
						{
							// A new continuation block is typed 0 and linked from the current
							// block before the current block is put back.
							NextBlock = GetNextFreeBlock();
							NextBlock.BlockType = 0;
							Block.NextNumber = NextBlock.Number;
						}
						else
						{
							NextBlock = null;
						}
					}
					// The filled block is returned and the next one becomes current; the finally
					// returns whichever block is current when the loop ends or throws.
					PutBlock(Block);
					Block = NextBlock;
				}
			}
			finally
			{
				PutBlock(Block);
			}
			if (PublishedUpdatesStream.Available > 0)
			{
				CorruptError(edbstring.FormatString("Cannot find %s during retrieval from cache", new []{BufferName}));
			}
		}

		public TEDBPublishedUpdatesManager(TEDBTableManager Owner) : base(Owner)
		{
		}
	}

}
namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Published-updates log block: a start block (type 1) stores TotalSize for the whole chain,
	/// while continuation blocks store only their own Size. That one integer is the 4-byte
	/// difference between the 13 and 9 header sizes.
	/// </summary>
	public class TEDBPublishedUpdatesBlock : TEDBTableFileBuffer
	{
		[Browsable(false)]
		public TEDBBlobManager BlobManager
		{
            get
			{
				TEDBBlobManager result = FBlobManager;
				return result;
			}
		}

		[Browsable(false)]
		public byte BlockType
		{
            get
			{
				byte result = FBlockType;
				return result;
			}
            set
			{
				SetBlockType(value);
			}
		}

		[Browsable(false)]
		public int 	TotalSize
		{
            get
			{
				int result = FTotalSize;
				return result;
			}
            set
			{
				SetTotalSize(value);
			}
		}

		[Browsable(false)]
		public int 	Size
		{
            get
			{
				int result = FSize;
				return result;
			}
            set
			{
				SetSize(value);
			}
		}

		internal TEDBBlobManager FBlobManager;
		internal byte FBlockType;
		internal int FTotalSize;
		internal int FSize;
		
		/// <summary>
		/// As in the blob block, each setter sets Modified only when the value changes.
		/// </summary>
		internal void SetBlockType(byte Value)
		{
			if (Value != FBlockType)
			{
				FBlockType = Value;
				Modified = true;
			}
		}

		internal void SetTotalSize(int Value)
		{
			if (Value != FTotalSize)
			{
				FTotalSize = Value;
				Modified = true;
			}
		}

		internal void SetSize(int Value)
		{
			if (Value != FSize)
			{
				FSize = Value;
				Modified = true;
			}
		}

		protected internal override int GetHeaderSize()
		{
			int result;
			if (FBlockType == 1)
			{
				result = 13;
			}
			else
			{
				result = 9;
			}
			return result;
		}

		public TEDBPublishedUpdatesBlock(TEDBTableFileManager Owner) : base(Owner)
		{
			FBlobManager = Owner as TEDBBlobManager;
		}

		/// <summary>
		/// FromBuffer must be a TEDBPublishedUpdatesBlock, otherwise the as casts yield null and
		/// the field reads throw.
		/// </summary>
		public override void Assign(TEDBTableFileBuffer FromBuffer)
		{
			base.Assign(FromBuffer);
			FBlockType = (FromBuffer as TEDBPublishedUpdatesBlock).FBlockType;
			FTotalSize = (FromBuffer as TEDBPublishedUpdatesBlock).FTotalSize;
			FSize = (FromBuffer as TEDBPublishedUpdatesBlock).FSize;
		}

		/// <summary>
		/// Adds the three block fields to the base comparison; a buffer of another type keeps the
		/// base result.
		/// </summary>
		public override bool Compare(TEDBTableFileBuffer BufferToCompare)
		{
			bool result = base.Compare(BufferToCompare);
			if (result && BufferToCompare is TEDBPublishedUpdatesBlock && (FBlockType != (BufferToCompare as TEDBPublishedUpdatesBlock).FBlockType 
					|| FTotalSize != (BufferToCompare as TEDBPublishedUpdatesBlock).FTotalSize || FSize != (BufferToCompare as TEDBPublishedUpdatesBlock).FSize))
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// New blocks start as empty type 1 start blocks; WriteStream changes the type to 0 for
		/// continuations.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			FBlockType = 1;
			FTotalSize = 0;
			FSize = 0;
		}

		/// <summary>
		/// BlockType is written first because Load needs it to decide whether TotalSize is present.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream)
		{
			base.Save(Stream);
			Stream.WriteByte(FBlockType);
			if (FBlockType == 1)
			{
				Stream.WriteInteger(FTotalSize);
			}
			Stream.WriteInteger(FSize);
		}

		/// <summary>
		/// For continuation blocks TotalSize is not read and keeps its previous value.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FBlockType = Stream.ReadByte();
			if (FBlockType == 1)
			{
				FTotalSize = Stream.ReadInteger();
			}
			FSize = Stream.ReadInteger();
		}
	}

}
namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Range filter evaluated without index optimization: its bitmap is built by the rowset
	/// navigator's unoptimized range path.
	/// </summary>
	public class TEDBExprRangeFilter : TEDBRangeFilter
	{
		public TEDBExprRangeFilter(TEDBLocalCursor OwnerCursor) : base(OwnerCursor)
		{
			FExecutionType = 2;
			FOptimizeType = 0;
		}

		/// <summary>
		/// Prepare runs first with the chosen index number; the bitmap is then filled from
		/// FIndexNumber and the start and end key values, and the builder's result is returned.
		/// </summary>
		public override bool Update(TEDBTokenOperator UpperOperator, int IndexNumberToUse, bool WantProgress)
		{
			bool result;
			Prepare(IndexNumberToUse);
			result = RowsetNavigator.BuildUnoptimizedRangeBitmap(Bitmap, FIndexNumber, FStartKeyValues, FEndKeyValues, WantProgress);
			return result;
		}
	}
}
