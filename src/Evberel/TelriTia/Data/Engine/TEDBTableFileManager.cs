/*
 * Caches the numbered fixed-size blocks of one table file, stored after a header, for a table
 * manager; descendants supply the block type, sizes and cache capacity. Each cached buffer sits
 * both in FBuffers, sorted by number for binary search, and in a chain from most to least recently
 * used, whose unused, unmodified tail is reused when the cache is full. GetBuffer finds or reads
 * blocks, PutBuffer releases them and queues modified ones, and Write saves the header, the queued
 * blocks and the header again. The header's update counter lets CheckForChanges notice writes made
 * to the file since it was last read and drop the cache; Open or CreateAndOpen must come first.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Base of the per-file managers of a table; a descendant fixes the block layout through the
	/// abstract methods, and the shared caching, header and file handling below work only in those
	/// terms.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public abstract class TEDBTableFileManager : IDisposable
	{
		// Common file management
		internal TEDBTableManager FTableManager;
		/// <summary>
		/// Name without directory; SetFileExtension swaps its extension only while no file stream
		/// is open, and GetFullFileName puts Path in front of it.
		/// </summary>
		internal string FFileName;
		internal string FFileExtension;
		/// <summary>
		/// Null while the file is closed; Open, SetFileExtension, Close and the backup copy methods
		/// test it to tell an open manager from a closed one.
		/// </summary>
		internal TEDBFileStream FFileStream;
		/// <summary>
		/// Holds exactly ActualHeaderSize bytes of header; it is encrypted in place before saving
		/// and decrypted in place after loading when the table is encrypted.
		/// </summary>
		internal TEDBMemoryStream FHeaderStream;
		/// <summary>
		/// Set from the table's checksum on every header write; ValidateHeader compares it with the
		/// table when the file is opened.
		/// </summary>
		internal int FVersion;
		internal TEDBDigest FSignatureDigest;
		internal int FCharacterSet;
		internal bool FEncrypted;
		internal TEDBDigest FPasswordDigest;
		/// <summary>
		/// Number the next appended block will get; blocks are numbered from 1, so after Initialize
		/// this is 1 and the file has no blocks.
		/// </summary>
		internal int FNextNumber;
		/// <summary>
		/// Head of the free block list kept by descendants; 0 means the list is empty, in which
		/// case GetNextFreeNumber falls back to FNextNumber.
		/// </summary>
		internal int FNextFreeNumber;
		/// <summary>
		/// Raised once for each header write that increments it; CheckForChanges compares the
		/// in-memory value with the file's to detect that the file was written meanwhile.
		/// </summary>
		internal int FUpdateCounter;
		/// <summary>
		/// Stored in the header: true in the first header save of Write and false in the second, so
		/// a file left with it set was not written to the end.
		/// </summary>
		internal bool FWriting;
		// Buffer management
		internal TEDBMemoryStream FReadStream;
		/// <summary>
		/// Block-number range of a ReadBuffers call in progress; WriteBuffers, which can run from
		/// inside that call when the cache is full, sets ReadFlag on flushed buffers whose numbers
		/// fall in it. Both are 0 otherwise.
		/// </summary>
		internal int FReadBufferStart;
		internal int FReadBufferEnd;
		internal TEDBMemoryStream FWriteStream;
		/// <summary>
		/// Most recently used end of the buffer chain; FLastBuffer is the least recently used end,
		/// where ejection starts.
		/// </summary>
		internal TEDBTableFileBuffer FFirstBuffer;
		internal TEDBTableFileBuffer FLastBuffer;
		/// <summary>
		/// Number of used slots in FBuffers, which stays sorted by block number; FBufferCapacity is
		/// the array's length.
		/// </summary>
		internal int FBufferCount;
		internal int FBufferCapacity;
		internal TEDBTableFileBuffer[] FBuffers;
		/// <summary>
		/// Used slots in FBuffersToWrite, which is kept sorted by block number so WriteBuffers can
		/// group consecutive blocks.
		/// </summary>
		internal int FWriteBufferCount;
		internal int FWriteBufferCapacity;
		internal TEDBTableFileBuffer[] FBuffersToWrite;
		/// <summary>
		/// wbNormal queues modified buffers as they are released, wbWhenFull leaves them in the
		/// cache until a write is forced, and wbNever (set by StartTransaction) writes nothing
		/// until Commit.
		/// </summary>
		internal TEDBWriteBehavior FWriteBehavior;
		/// <summary>
		/// Statistics reset by InitializeBuffers; FTotalReads counts bytes, FReads and FWrites
		/// count file operations.
		/// </summary>
		internal long FCacheHits;
		internal long FCacheMisses;
		internal long FReads;
		internal long FTotalReads;
		internal long FWrites;
		internal long FBytesWritten;
		/// <summary>
		/// True when the header needs saving even with no queued blocks; Write tests it together
		/// with the queue count and the write behavior.
		/// </summary>
		internal bool FModified;
		/// <summary>
		/// Set by Empty so the next WriteBuffers cuts the file back to the header before writing
		/// any block.
		/// </summary>
		internal bool FEmptied;
		/// <summary>
		/// Guards Dispose so a second call does nothing.
		/// </summary>
		protected internal bool Disposed_;

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class nj : Borland.Delphi.g
		{
			public static TEDBTableFileManager.nj ajx = new TEDBTableFileManager.nj();

			public nj() : base()
			{
				FInstanceTypeHandle = typeof(TEDBTableFileManager).TypeHandle;
			}

			static nj()
			{
				// Makes sure the static constructor of TEDBTableFileManager has run before this
				// nested type is used.
				RuntimeHelpers.RunClassConstructor(typeof(TEDBTableFileManager).TypeHandle);
			}

			// The class is abstract: only the metaclasses of its descendants create instances.
			public virtual object xg(TEDBTableManager Owner)
			{
				object result = null;
				return result;
			}
		}

		/// <summary>
		/// Appended to FFileName by Initialize through the FileExtension setter.
		/// </summary>
		protected internal abstract string GetFileExtension();

		/// <summary>
		/// Byte offset of block 1 in the file: block n starts at this offset plus (n - 1) times
		/// BufferSize.
		/// </summary>
		protected internal abstract int GetAvailableHeaderSize();

		protected internal abstract string GetBufferName();

		/// <summary>
		/// Gives an uninitialized buffer object; CreateNewBufferInChain initializes it and sets its
		/// number.
		/// </summary>
		protected internal abstract TEDBTableFileBuffer CreateBuffer();

		/// <summary>
		/// Cache capacity; InitializeBuffers, AdjustBuffers and FreeBuffers size FBuffers from it.
		/// </summary>
		protected internal abstract int CalculateMaxBufferCount();

		/// <summary>
		/// Bytes each block occupies in the file, and the unit for reads, writes, seeks and
		/// encryption of blocks.
		/// </summary>
		protected internal abstract int GetBufferSize();

		protected internal abstract int GetBufferStreamSize();

		/// <summary>
		/// How many of the most recently used buffers FindFirstBuffer looks at before the binary
		/// search; the same for every kind of file.
		/// </summary>
		protected internal virtual int GetMRUBuffers()
		{
			int result = 8;
			return result;
		}

		/// <summary>
		/// The step by which the buffer arrays grow.
		/// </summary>
		protected internal virtual int GetBufferExpand()
		{
			int result = 32;
			return result;
		}

		/// <summary>
		/// Walks table manager, database manager and session manager, so FTableManager must be set,
		/// as the constructor does.
		/// </summary>
		internal TEDBEngineManager GetEngineManager()
		{
			TEDBEngineManager result = default(TEDBEngineManager);
			result = FTableManager.DatabaseManager.SessionManager.EngineManager;
			return result;
		}

		internal TEDBLocalSessionManager GetSessionManager()
		{
			TEDBLocalSessionManager result = default(TEDBLocalSessionManager);
			result = FTableManager.DatabaseManager.SessionManager;
			return result;
		}

		internal TEDBLocalDatabaseManager GetDatabaseManager()
		{
			TEDBLocalDatabaseManager result = default(TEDBLocalDatabaseManager);
			result = FTableManager.DatabaseManager;
			return result;
		}

		internal void SetFileExtension([In] string Value)
		{
			// Once the file is open its name must not change, so a new extension is ignored until
			// the stream is closed.
			if (FFileStream == null  &&  string.CompareOrdinal(Value, FFileExtension) != 0)
			{
				FFileName = edbfilemgr.EnsureFileExt(FFileName, FFileExtension, Value);
				FFileExtension = Value;
			}
		}

		internal string GetFullFileName()
		{
			string result = default(string);
			// Path supplies any trailing separator itself, so nothing is inserted between it and
			// the name.
			result = Path + FFileName;
			return result;
		}

		internal string GetPath()
		{
			string result = default(string);
			// Information-schema tables live under a virtual path unique to the process, session
			// handle, session name and database.
			if (ReferenceEquals(FTableManager.Table.Schema, DatabaseManager.Catalog.InformationSchema))
			{
				result = edbfilemgr.IncludeTrailingBackslash(SessionManager.ProcessName) + edbfilemgr.IncludeTrailingBackslash(edbstring.IntToString(SessionManager.Handle)) + edbfilemgr.IncludeTrailingBackslash(SessionManager.Name) + edbfilemgr.IncludeTrailingBackslash(DatabaseManager.Database.Name) + "Information";
			}
			else
			{
				// A maintenance copy is made beside the table it replaces, so the copy of a session's
				// temporary table (which the schema's tables do not hold) is in the temporary path.
				if (FTableManager.Table.Temporary  ||  FTableManager.Table.TemporaryForSession  &&  (!FTableManager.Table.Maintenance  ||  FTableManager.Table.Schema.Tables.FindByID(FTableManager.Table.ID, false) == null))
				{
					// Temporary files are under a virtual per-process, per-database path when the
					// file manager is virtual only, otherwise under the configured temporary
					// tables path.
					if (FTableManager.FileManager.VirtualOnly)
					{
						result = edbfilemgr.IncludeTrailingBackslash(SessionManager.ProcessName) + edbfilemgr.IncludeTrailingBackslash(DatabaseManager.Database.Name) + edbfilemgr.IncludeTrailingBackslash("Temporary");
					}
					else
					{
						result = edbfilemgr.IncludeTrailingBackslash(SessionManager.Settings.TempTablesPath);
					}
				}
				else
				{
					if (FTableManager.FileManager.VirtualOnly)
					{
						// With session isolation each session gets its own virtual copy of the
						// database, so the session handle and name are part of the path.
						if (DatabaseManager.Database.SessionIsolation)
						{
							result = edbfilemgr.IncludeTrailingBackslash(SessionManager.ProcessName) + edbfilemgr.IncludeTrailingBackslash(edbstring.IntToString(SessionManager.Handle)) + edbfilemgr.IncludeTrailingBackslash(SessionManager.Name) + DatabaseManager.Database.Name;
						}
						else
						{
							result = edbfilemgr.IncludeTrailingBackslash(SessionManager.ProcessName) + DatabaseManager.Database.Name;
						}
					}
					else
					{
						result = edbfilemgr.IncludeTrailingBackslash(DatabaseManager.Database.Path);
					}
				}
			}
			return result;
		}

		internal bool GetFileExists()
		{
			bool result = default(bool);
			// A temporary table's file is reported as missing, so CreateAndOpen always creates it
			// anew instead of opening an old one.
			if (FTableManager.Table.Temporary)
			{
				result = false;
			}
			else
			{
				result = FTableManager.FileManager.FileExists(FullFileName, false);
			}
			return result;
		}

		internal int GetLastNumber()
		{
			int result = 0;
			// Blocks are numbered from 1, so with NextNumber 8 the blocks 1 to 7 exist and this
			// returns 7; an empty file gives 0.
			result = FNextNumber - 1;
			return result;
		}

		internal int GetNextFreeNumber()
		{
			int result = 0;
			// An empty free list means a new block is appended, e.g. with NextNumber 8 and no free
			// blocks this returns 8.
			if (FNextFreeNumber == 0)
			{
				result = FNextNumber;
			}
			else
			{
				result = FNextFreeNumber;
			}
			return result;
		}

		internal void SetNextFreeNumber(int Value)
		{
			// Only a real change marks the header as modified, so setting the same value again
			// causes no write.
			if (Value != FNextFreeNumber)
			{
				FNextFreeNumber = Value;
				FModified = true;
			}
		}

		internal void SetBufferCapacity(int Value)
		{
			// The value is first passed through BlockOffset with the growth step, so the array
			// grows in steps rather than one slot at a time.
			Value = edbcommon.BlockOffset(Value, BufferExpand);
			// The array only grows; a smaller value leaves it as it is, so existing entries are
			// never cut off.
			if (Value > FBufferCapacity)
			{
				TEDBTableFileBuffer[] OldBuffers = FBuffers;
				int Count = Value;
				if (Value < 0)
				{
					Count = 0;
				}
				TEDBTableFileBuffer[] NewBuffers = new TEDBTableFileBuffer[Count];
				if (Value > 0  &&  OldBuffers != null)
				{
					int CopyCount = OldBuffers.Length;
					if (CopyCount > Value)
					{
						CopyCount = Value;
					}
					if (CopyCount > 0)
						Array.Copy(OldBuffers, NewBuffers, CopyCount);
				}
				FBuffers = NewBuffers;
				FBufferCapacity = Value;
			}
		}

		internal void InsertBuffer([In] int InsertPos, TEDBTableFileBuffer Value)
		{
			// The count is raised before the capacity check so that the extra slot exists before
			// existing entries are shifted one place right to open InsertPos.
			if (InsertPos < FBufferCount)
			{
				FBufferCount++;
				SetBufferCapacity(FBufferCount);
				Array.Copy(FBuffers, InsertPos, FBuffers, InsertPos + 1, FBufferCount - 1 - InsertPos);
			}
			else
			{
				FBufferCount++;
				SetBufferCapacity(FBufferCount);
			}
			// The caller must pass the sorted position, as FindBuffer returns it, or FBuffers
			// stops being sorted and binary search fails.
			FBuffers[InsertPos] = Value;
		}

		internal int GetMaxReadAheadBuffers()
		{
			int result = 0;
			// A quarter of the cache capacity, so one read-ahead can never fill the cache; e.g.
			// capacity 256 allows 64 blocks.
			result = FBufferCapacity / 4;
			return result;
		}

		/// <summary>
		/// Reads NumBuffers consecutive blocks in one file access and merges them into the cache.
		/// Forward or none reads from StartingBufferNum upward; backward reads the blocks ending at
		/// StartingBufferNum. Returns the last buffer it creates, which GetBuffer expects to be the
		/// requested block.
		/// </summary>
		internal TEDBTableFileBuffer ReadBuffers([In] int StartingBufferNum, [In] int NumBuffers, [In] int Direction, [In] int InsertIndex)
		{
			TEDBTableFileBuffer result = default(TEDBTableFileBuffer);
			int BytesRead = default(int), RawBufferCount = default(int), Pos = default(int);
			TEDBMemoryStream RawBufferStream = default(TEDBMemoryStream);
			TEDBTableFileBuffer LocalBuffer = default(TEDBTableFileBuffer);
			TEDBTableFileBuffer RawBuffer = default(TEDBTableFileBuffer);
			bool BufferExists = default(bool);
			TEDBBaseTable Table = default(TEDBBaseTable);
			Table = FTableManager.Table;
			result = null;
			// Every call to this method is counted as a cache miss, whatever number of blocks it
			// brings in.
			FCacheMisses++;
			FReadStream.Size = NumBuffers * BufferSize;
			FReadStream.Position = 0;
			try
			{
				FReadBufferStart = StartingBufferNum;
				FReadBufferEnd = StartingBufferNum + NumBuffers - 1;
				TEDBFileStream Stream = FFileStream;
				Stream.LockStream();
				try
				{
					if (Direction == ((int) TEDBReadDirection.rdNone) || Direction == ((int) TEDBReadDirection.rdForward))
					{
						// Block n starts at AvailableHeaderSize + (n - 1) * BufferSize; e.g.
						// StartingBufferNum 10 seeks to the header size plus 9 blocks.
						Stream.Seek(AvailableHeaderSize + (long) (StartingBufferNum - 1) * (long) BufferSize, TEDBStreamOrigin.orBeginning);
					}
					else
					{
						// Seeks back so the read ends with block StartingBufferNum; e.g. start 10
						// and 4 blocks seeks to the header size plus 6 blocks, reading blocks 7 to
						// 10.
						Stream.Seek(AvailableHeaderSize + (long) StartingBufferNum * (long) BufferSize - FReadStream.Size, TEDBStreamOrigin.orBeginning);
					}
					BytesRead = FReadStream.LoadFromStream(FileStream, (int) FReadStream.Size);
					// Without an exclusive or transaction lock a short read counts as corruption;
					// with either lock only a read of zero bytes does, and a partial read is used
					// as it is.
					if ((Table.LockState & TEDBLockStates.lsExclusiveLocked) == 0  &&  (Table.LockState & TEDBLockStates.lsTransactionLocked) == 0)
					{
						if (BytesRead != FReadStream.Size)
						{
							CorruptError(edbstring.FormatString("Error reading %ss into cache", new string[]{BufferName}));
						}
					}
					else
					{
						if (BytesRead == 0)
						{
							CorruptError(edbstring.FormatString("Error reading %ss into cache", new string[]{BufferName}));
						}
					}
				}
				finally
				{
					Stream.UnlockStream();
				}
				FReads++;
				FTotalReads += BytesRead;
				// Each block is decrypted separately, BufferSize bytes at a time, matching the
				// per-block encryption in WriteBuffers.
				if (FEncrypted)
				{
					RawBufferStream = FReadStream;
					RawBufferStream.Position = 0;
					while (RawBufferStream.Position < RawBufferStream.Size)
					{
						RawBufferStream.Decrypt(BufferSize);
					}
				}
				// The forward fill starts at the last block read and works downward, so each new
				// buffer can be inserted at the same sorted index ahead of the ones already
				// placed.
				if (Direction == ((int) TEDBReadDirection.rdNone) || Direction == ((int) TEDBReadDirection.rdForward))
				{
					// E.g. start 10 with 4 blocks of 4096 bytes read: the position is 12288, the
					// last block, and RawBufferCount is 10 + 4 - 1 = 13.
					FReadStream.Position = BytesRead - BufferSize;
					RawBufferCount = StartingBufferNum + BytesRead / BufferSize - 1;
					// Finds where the highest block read sits or would go in FBuffers; InsertIndex
					// is then kept in step as buffers are inserted or ejected.
					BufferExists = FindBuffer(RawBufferCount, ref InsertIndex);
					if (InsertIndex > 0)
					{
						if (BufferExists)
						{
							Pos = InsertIndex;
						}
						else
						{
							Pos = InsertIndex - 1;
						}
						// The nearest cached buffer at or below the highest block lies under the
						// whole range, so none of the blocks read is cached and all are inserted.
						if (FBuffers[Pos].Number < StartingBufferNum)
						{
							while (FReadStream.Position >= 0)
							{
								result = GetNewBuffer(RawBufferCount, ref InsertIndex);
								InsertBuffer(InsertIndex, result);
								result.Read(FReadStream);
								// Reading a block leaves the position at its end, so stepping back
								// two block sizes lands on the start of the previous block; below
								// zero the loop ends.
								FReadStream.Position = FReadStream.Position - (BufferSize << 1);
								RawBufferCount--;
							}
						}
						else
						{
							// Walks cached buffers downward alongside the blocks read, inserting
							// missing blocks and meeting cached ones in order.
							while (FReadStream.Position >= 0  &&  Pos >= 0)
							{
								RawBuffer = FBuffers[Pos];
								if (RawBuffer.Number < RawBufferCount)
								{
									result = GetNewBuffer(RawBufferCount, ref InsertIndex);
									InsertBuffer(InsertIndex, result);
									result.Read(FReadStream);
									FReadStream.Position = FReadStream.Position - (BufferSize << 1);
									RawBufferCount--;
									Pos = InsertIndex - 1;
								}
								else
								{
									if (RawBuffer.Number == RawBufferCount)
									{
										// A cached buffer that is unused and unmodified is
										// refreshed from the file; one in use or modified keeps
										// its contents, and the stream only skips its block.
										if (RawBuffer.UseCount == 0  &&  !RawBuffer.Modified)
										{
											RawBuffer.Read(FReadStream);
											FReadStream.Position = FReadStream.Position - (BufferSize << 1);
										}
										else
										{
											FReadStream.Position = FReadStream.Position - BufferSize;
										}
										InsertIndex = Pos;
										RawBufferCount--;
										Pos--;
									}
								}
							}
							// Blocks below the lowest cached buffer in the range are inserted at
							// the current index.
							while (FReadStream.Position >= 0)
							{
								result = GetNewBuffer(RawBufferCount, ref InsertIndex);
								InsertBuffer(InsertIndex, result);
								result.Read(FReadStream);
								FReadStream.Position = FReadStream.Position - (BufferSize << 1);
								RawBufferCount--;
							}
						}
					}
					else
					{
						// With InsertIndex 0 no cached buffer lies below the highest block, so
						// only that block can already be cached, at index 0.
						if (BufferExists)
						{
							LocalBuffer = FBuffers[InsertIndex];
							if (LocalBuffer.UseCount == 0  &&  !LocalBuffer.Modified)
							{
								LocalBuffer.Read(FReadStream);
								FReadStream.Position = FReadStream.Position - (BufferSize << 1);
							}
							else
							{
								FReadStream.Position = FReadStream.Position - BufferSize;
							}
							RawBufferCount--;
						}
						while (FReadStream.Position >= 0)
						{
							result = GetNewBuffer(RawBufferCount, ref InsertIndex);
							InsertBuffer(InsertIndex, result);
							result.Read(FReadStream);
							FReadStream.Position = FReadStream.Position - (BufferSize << 1);
							RawBufferCount--;
						}
					}
				}
				else
				{
					// The backward fill starts at the lowest block read and works upward, stepping
					// InsertIndex forward after each insertion.
					FReadStream.Position = 0;
					// E.g. start 10 with 4 blocks read gives 10 - 4 + 1 = 7, the number of the
					// first block in the stream.
					RawBufferCount = StartingBufferNum - BytesRead / BufferSize + 1;
					FindBuffer(RawBufferCount, ref InsertIndex);
					// An index at the end means every cached buffer is below the range, so all
					// blocks are appended in order.
					if (InsertIndex < FBufferCount)
					{
						Pos = InsertIndex;
						// The first cached buffer at or above the lowest block lies beyond the
						// whole range, so none of the blocks read is cached.
						if (FBuffers[Pos].Number > StartingBufferNum)
						{
							while (FReadStream.Position < BytesRead)
							{
								result = GetNewBuffer(RawBufferCount, ref InsertIndex);
								InsertBuffer(InsertIndex, result);
								result.Read(FReadStream);
								RawBufferCount++;
								InsertIndex++;
							}
						}
						else
						{
							while (FReadStream.Position < BytesRead  &&  Pos < FBufferCount)
							{
								RawBuffer = FBuffers[Pos];
								if (RawBuffer.Number > RawBufferCount)
								{
									result = GetNewBuffer(RawBufferCount, ref InsertIndex);
									InsertBuffer(InsertIndex, result);
									result.Read(FReadStream);
									RawBufferCount++;
									InsertIndex++;
									Pos = InsertIndex;
								}
								else
								{
									if (RawBuffer.Number == RawBufferCount)
									{
										// Same rule as the forward fill: only an unused,
										// unmodified cached buffer takes the file's contents;
										// otherwise its block in the stream is skipped.
										if (RawBuffer.UseCount == 0  &&  !RawBuffer.Modified)
										{
											RawBuffer.Read(FReadStream);
										}
										else
										{
											FReadStream.Position = FReadStream.Position + BufferSize;
										}
										RawBufferCount++;
										Pos++;
										InsertIndex = Pos;
									}
								}
							}
							while (FReadStream.Position < BytesRead)
							{
								result = GetNewBuffer(RawBufferCount, ref InsertIndex);
								InsertBuffer(InsertIndex, result);
								result.Read(FReadStream);
								RawBufferCount++;
								InsertIndex++;
							}
						}
					}
					else
					{
						while (FReadStream.Position < BytesRead)
						{
							result = GetNewBuffer(RawBufferCount, ref InsertIndex);
							InsertBuffer(InsertIndex, result);
							result.Read(FReadStream);
							RawBufferCount++;
							InsertIndex++;
						}
					}
				}
			}
			finally
			{
				// Reset even when the read fails, so later writes stop setting ReadFlag and the
				// read stream's memory is released.
				FReadBufferStart = 0;
				FReadBufferEnd = 0;
				FReadStream.Size = 0;
			}
			return result;
		}

		/// <summary>
		/// Binary search of the sorted FBuffers. Returns true with the index of BufferNum, or false
		/// with the index where it would be inserted; an empty cache gives false and 0.
		/// </summary>
		internal bool FindBuffer([In] int BufferNum, ref int BufferIndex)
		{
			bool result = default(bool);
			int Key = default(int);
			int Start = default(int), End = default(int);
			bool Found = default(bool);
			BufferIndex = 0;
			Found = false;
			if (FBufferCount != 0)
			{
				Key = 0;
				Start = 0;
				End = FBufferCount - 1;
				if (Start <= End)
				{
					do
					{
						BufferIndex = (Start + End) / 2;
						Key = edblocal.CompareBufferNumbers(FBuffers[BufferIndex], BufferNum);
						if (Key < 0)
						{
							Start = BufferIndex + 1;
						}
						else
						{
							if (Key == 0)
							{
								Found = true;
								break;
							}
							else
							{
								if (Key > 0)
								{
									End = BufferIndex - 1;
								}
							}
						}
					}
					while (Start <= End);
				}
				// If the last probe was below BufferNum, the insertion point is just after it;
				// e.g. numbers 3, 5, 9 and BufferNum 10 end on 9 and give 3, while BufferNum 6
				// ends on 9 with a positive key and gives 2.
				if (Key < 0)
				{
					if (BufferIndex < FBufferCount)
					{
						BufferIndex = BufferIndex + 1;
					}
				}
			}
			result = Found;
			return result;
		}

		internal TEDBTableFileBuffer CreateNewBufferInChain([In] int BufferNum)
		{
			TEDBTableFileBuffer result = default(TEDBTableFileBuffer);
			// The new buffer goes to the front of the chain only; the caller must also place it in
			// FBuffers with InsertBuffer.
			result = CreateBuffer();
			result.Initialize();
			result.Number = BufferNum;
			InsertAsFirstBufferInChain(result);
			return result;
		}

		internal void InsertAsFirstBufferInChain(TEDBTableFileBuffer BufferToInsert)
		{
			// Both ends are tested so an empty chain starts with the buffer as first and last.
			if (FFirstBuffer != null  &&  FLastBuffer != null)
			{
				BufferToInsert.PrevBuffer = null;
				BufferToInsert.NextBuffer = FFirstBuffer;
				FFirstBuffer.PrevBuffer = BufferToInsert;
				FFirstBuffer = BufferToInsert;
			}
			else
			{
				BufferToInsert.PrevBuffer = null;
				BufferToInsert.NextBuffer = null;
				FFirstBuffer = BufferToInsert;
				FLastBuffer = BufferToInsert;
			}
		}

		internal void MoveToFirstBufferInChain(TEDBTableFileBuffer BufferToMove)
		{
			// The buffer must already be in the chain and the chain must not be empty, since its
			// neighbours and FFirstBuffer are dereferenced.
			if (!ReferenceEquals(BufferToMove, FFirstBuffer))
			{
				if (!ReferenceEquals(BufferToMove, FLastBuffer))
				{
					BufferToMove.PrevBuffer.NextBuffer = BufferToMove.NextBuffer;
					BufferToMove.NextBuffer.PrevBuffer = BufferToMove.PrevBuffer;
				}
				else
				{
					FLastBuffer = BufferToMove.PrevBuffer;
					FLastBuffer.NextBuffer = null;
				}
				BufferToMove.PrevBuffer = null;
				BufferToMove.NextBuffer = FFirstBuffer;
				FFirstBuffer.PrevBuffer = BufferToMove;
				FFirstBuffer = BufferToMove;
			}
		}

		/// <summary>
		/// Only closes the gap in FBuffers; the buffer stays in the chain and is not freed, which
		/// callers handle.
		/// </summary>
		internal void DeleteBuffer([In] int DeletePos)
		{
			if (DeletePos < FBufferCount - 1)
			{
				Array.Copy(FBuffers, DeletePos + 1, FBuffers, DeletePos, FBufferCount - (DeletePos + 1));
			}
			// Clears the vacated last slot so the array holds no stale reference past
			// FBufferCount.
			FBuffers[FBufferCount - 1] = null;
			FBufferCount--;
		}

		/// <summary>
		/// Unlinks the buffer and moves FFirstBuffer or FLastBuffer when it was at an end; its own
		/// links are left as they were.
		/// </summary>
		internal void DeleteBufferFromChain(TEDBTableFileBuffer BufferToDelete)
		{
			if (!ReferenceEquals(BufferToDelete, FFirstBuffer))
			{
				if (!ReferenceEquals(BufferToDelete, FLastBuffer))
				{
					BufferToDelete.PrevBuffer.NextBuffer = BufferToDelete.NextBuffer;
					BufferToDelete.NextBuffer.PrevBuffer = BufferToDelete.PrevBuffer;
				}
				else
				{
					FLastBuffer = BufferToDelete.PrevBuffer;
					FLastBuffer.NextBuffer = null;
				}
			}
			else
			{
				if (!ReferenceEquals(BufferToDelete, FLastBuffer))
				{
					FFirstBuffer = BufferToDelete.NextBuffer;
					FFirstBuffer.PrevBuffer = null;
				}
				else
				{
					FFirstBuffer = null;
					FLastBuffer = null;
				}
			}
		}

		/// <summary>
		/// Checks only the first MRUBuffers buffers of the chain, a cheap test for recently used
		/// blocks before the binary search; null means not among them, not absent from the cache.
		/// </summary>
		internal TEDBTableFileBuffer FindFirstBuffer([In] int BufferNum)
		{
			TEDBTableFileBuffer result = default(TEDBTableFileBuffer);
			TEDBTableFileBuffer Buffer = default(TEDBTableFileBuffer);
			int I = default(int);
			result = null;
			for ( Buffer = FFirstBuffer, I = 1; Buffer != null  &&  I <= MRUBuffers; Buffer = Buffer.NextBuffer, I++)
			{
				if (Buffer.Number == BufferNum)
				{
					result = Buffer;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Searches from the least recently used end for a buffer that is neither modified nor in
		/// use; null means every buffer is modified or in use.
		/// </summary>
		internal TEDBTableFileBuffer FindBufferInChainToDelete()
		{
			TEDBTableFileBuffer result = default(TEDBTableFileBuffer);
			result = FLastBuffer;
			if (result != null)
			{
				do
				{
					if (!result.Modified  &&  result.UseCount == 0)
					{
						break;
					}
					result = result.PrevBuffer;
				}
				while (result != null);
			}
			return result;
		}

		internal TEDBTableFileBuffer GetNewBuffer([In] int BufferNum, ref int BufferIndex)
		{
			TEDBTableFileBuffer result = default(TEDBTableFileBuffer);
			// Below capacity a fresh buffer is created; at capacity an old one is reused, which
			// can shift BufferIndex.
			if (FBufferCount == FBufferCapacity)
			{
				result = ClearLastBufferInChain(BufferNum, ref BufferIndex);
			}
			else
			{
				result = CreateNewBufferInChain(BufferNum);
			}
			return result;
		}

		/// <summary>
		/// Reuses the least recently used ejectable buffer for BufferNum. In wbWhenFull mode, if
		/// nothing can be ejected, Write saves the modified buffers so some become ejectable.
		/// </summary>
		internal TEDBTableFileBuffer ClearLastBufferInChain([In] int BufferNum, ref int BufferIndex)
		{
			TEDBTableFileBuffer result = default(TEDBTableFileBuffer);
			int Pos = default(int);
			result = FindBufferInChainToDelete();
			if (result == null  &&  FWriteBehavior == TEDBWriteBehavior.wbWhenFull)
			{
				Write(false);
				result = FindBufferInChainToDelete();
			}
			if (result != null)
			{
				Pos = 0;
				if (!FindBuffer(result.Number, ref Pos))
				{
					CorruptError(edbstring.FormatString("Cannot find %s during ejection from cache", new string[]{BufferName}));
				}
				// Removing an entry below the intended insertion point moves that point down one;
				// e.g. inserting at 5 after ejecting from 2 gives 4.
				if (Pos < BufferIndex)
				{
					BufferIndex = BufferIndex - 1;
				}
				DeleteBuffer(Pos);
				// The reused buffer becomes the most recently used one, as a newly created buffer
				// would be.
				MoveToFirstBufferInChain(result);
				result.Initialize();
				result.Number = BufferNum;
			}
			else
			{
				// When nothing can be ejected the cache grows past its capacity instead, since
				// InsertBuffer enlarges FBuffers as needed.
				result = CreateNewBufferInChain(BufferNum);
			}
			return result;
		}

		/// <summary>
		/// Frees the least recently used ejectable buffer; false when every cached buffer is
		/// modified or in use.
		/// </summary>
		internal bool DeleteLastBufferInChain()
		{
			bool result = default(bool);
			int Pos = default(int);
			TEDBTableFileBuffer localBuffer;
			result = false;
			localBuffer = FindBufferInChainToDelete();
			if (localBuffer != null)
			{
				DeleteBufferFromChain(localBuffer);
				Pos = 0;
				// A buffer in the chain that is missing from FBuffers means the two structures
				// disagree, which is reported as corruption.
				if (!FindBuffer(localBuffer.Number, ref Pos))
				{
					CorruptError(edbstring.FormatString("Cannot find %s during ejection from cache", new string[]{BufferName}));
				}
				DeleteBuffer(Pos);
				object TempObj;
				TempObj = localBuffer;
				edbcommon.FreeAndNil(ref TempObj);
				localBuffer = (TEDBTableFileBuffer) TempObj;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Same growth rule as SetBufferCapacity, for the write queue.
		/// </summary>
		internal void SetWriteBufferCapacity(int Value)
		{
			Value = edbcommon.BlockOffset(Value, BufferExpand);
			if (Value > FWriteBufferCapacity)
			{
				TEDBTableFileBuffer[] OldBuffers = FBuffersToWrite;
				int Count = Value;
				if (Value < 0)
				{
					Count = 0;
				}
				TEDBTableFileBuffer[] NewBuffers = new TEDBTableFileBuffer[Count];
				if (Value > 0  &&  OldBuffers != null)
				{
					int CopyCount = OldBuffers.Length;
					if (CopyCount > Value)
					{
						CopyCount = Value;
					}
					if (CopyCount > 0)
						Array.Copy(OldBuffers, NewBuffers, CopyCount);
				}
				FBuffersToWrite = NewBuffers;
				FWriteBufferCapacity = Value;
			}
		}

		internal void SetWriteBehavior()
		{
			// With an exclusive lock no other writer can read the file, so modified blocks wait in
			// the cache until it is full or a write is forced.
			if ((FTableManager.Table.LockState & TEDBLockStates.lsExclusiveLocked) != 0)
			{
				FWriteBehavior = TEDBWriteBehavior.wbWhenFull;
			}
			else
			{
				FWriteBehavior = TEDBWriteBehavior.wbNormal;
			}
		}

		protected internal virtual void CheckMaxBuffers()
		{
			// The size check is done before a block is appended, so the file can end up to one
			// block over the maximum.
			if (FFileStream.Size > FTableManager.FileManager.MaximumFileSize)
			{
				throw new EEDBException(407, edbstring.FormatString("The %s %s is full (%s)", new string[]{FTableManager.Table.TypeName, FTableManager.Table.Name, FullFileName}));
			}
		}

		/// <summary>
		/// Bytes of header that Read loads and SaveHeader writes; blocks start at
		/// AvailableHeaderSize, so a descendant's header fields must fit before that offset.
		/// </summary>
		protected internal virtual int GetActualHeaderSize()
		{
			int result = 0;
			result = 54;
			return result;
		}

		protected internal virtual void Read([DefaultParameterValue(false)] [In] bool ValidateAfterRead)
		{
			TEDBFileStream Stream = FFileStream;
			Stream.LockStream();
			try
			{
				Stream.Seek(0, TEDBStreamOrigin.orBeginning);
				TEDBMemoryStream localFHeaderStream = FHeaderStream;
				localFHeaderStream.Size = ActualHeaderSize;
				localFHeaderStream.LoadFromStream(FFileStream, ActualHeaderSize);
				localFHeaderStream.Position = 0;
				// Decryption is chosen by the table's current setting, before ReadHeader sets
				// FEncrypted from the file.
				if (FTableManager.Table.Encrypted)
				{
					TEDBMemoryStream DecryptStream = FHeaderStream;
					DecryptStream.Decrypt(ActualHeaderSize);
					DecryptStream.Position = 0;
				}
				ReadHeader();
				// What was just read matches the file, so there is nothing to save.
				FModified = false;
				if (ValidateAfterRead  && !ValidateHeader())
				{
					FTableManager.ValidateError(edbstring.FormatString("The %s file header does not match the table", new string[]{BufferName}));
				}
				// A header still marked as being written means an earlier Write did not finish;
				// this is reported unless the table is being repaired.
				if ((FTableManager.Table.ObjectState & TEDBObjectStates.osInRepair) == 0)
				{
					if (FWriting)
					{
						FTableManager.WriteFlagError();
					}
				}
			}
			finally
			{
				Stream.UnlockStream();
			}
		}

		/// <summary>
		/// Writes nothing if there is no header change, no queued block and no wbWhenFull cache.
		/// Otherwise the first header save marks the file as being written and raises the update
		/// counter, the blocks follow, and a second save clears the mark.
		/// </summary>
		protected internal virtual void Write([DefaultParameterValue(false)] [In] bool FlushAfterWrite)
		{
			if (FModified  ||  FWriteBufferCount > 0  ||  FWriteBehavior == TEDBWriteBehavior.wbWhenFull)
			{
				TEDBFileStream Stream = FFileStream;
				Stream.LockStream();
				try
				{
					FWriting = true;
					// Save and write the header with FWriting set, so a stop before the second
					// save leaves that mark in the file.
					SaveHeader(true);
					Stream.Seek(0, TEDBStreamOrigin.orBeginning);
					FHeaderStream.SaveToStream(FFileStream, ActualHeaderSize);
					WriteBuffers();
					FWriting = false;
					// The counter was raised by the first save, so this save leaves it as it is.
					SaveHeader(false);
					Stream.Seek(0, TEDBStreamOrigin.orBeginning);
					FHeaderStream.SaveToStream(FFileStream, ActualHeaderSize);
					if (FlushAfterWrite)
					{
						Stream.Flush();
					}
					FModified = false;
				}
				finally
				{
					Stream.UnlockStream();
				}
			}
		}

		/// <summary>
		/// Resets the in-memory header and cache from the table and session settings; Open calls
		/// Read next, which replaces these values with the file's.
		/// </summary>
		protected internal virtual void Initialize()
		{
			FileExtension = GetFileExtension();
			// The checksum is reinterpreted as a signed 32-bit value without overflow checking, as
			// in ValidateHeader and WriteHeader.
			FVersion = unchecked((int)FTableManager.Table.CheckSum);
			FSignatureDigest.Assign(SessionManager.Settings.SignatureDigest);
			FEncrypted = FTableManager.Table.Encrypted;
			FPasswordDigest.Assign(SessionManager.Settings.EncryptionPasswordDigest);
			if (FEncrypted)
			{
				// The password digest is loaded before this, as the streams are set up with it.
				FHeaderStream.InitEncryption(FPasswordDigest);
				FReadStream.InitEncryption(FPasswordDigest);
				FWriteStream.InitEncryption(FPasswordDigest);
			}
			FNextNumber = 1;
			FNextFreeNumber = 0;
			FEmptied = false;
			// The write behavior follows the table's current lock state.
			SetWriteBehavior();
			InitializeBuffers();
		}

		/// <summary>
		/// Fields are read in the same order WriteHeader writes them; descendants that add fields
		/// must keep both in step.
		/// </summary>
		protected internal virtual void ReadHeader()
		{
			TEDBMemoryStream localFHeaderStream = FHeaderStream;
			FVersion = localFHeaderStream.ReadInteger();
			FSignatureDigest.Load(FHeaderStream);
			FCharacterSet = localFHeaderStream.ReadInteger();
			FEncrypted = localFHeaderStream.ReadBoolean();
			FPasswordDigest.Load(HeaderStream);
			FUpdateCounter = localFHeaderStream.ReadInteger();
			FNextFreeNumber = localFHeaderStream.ReadInteger();
			FNextNumber = localFHeaderStream.ReadInteger();
			FWriting = localFHeaderStream.ReadBoolean();
		}

		/// <summary>
		/// Returns true only if the version, the signature, the encryption flag, the password
		/// digest, and character set 1 all match the current table and session. While the table's
		/// checksum is being updated the version is not compared, as the file still holds the
		/// one from before.
		/// </summary>
		protected internal virtual bool ValidateHeader()
		{
			bool result = default(bool);
			result = true;
			if (FVersion != unchecked((int)FTableManager.Table.CheckSum)  &&  (FTableManager.Table.ObjectState & TEDBObjectStates.osUpdatingCheckSum) == 0)
			{
				result = false;
			}
			else
			{
				if (!SessionManager.Settings.ValidateSignature(FSignatureDigest))
				{
					result = false;
				}
				else
				{
					if (FEncrypted != FTableManager.Table.Encrypted)
					{
						result = false;
					}
					else
					{
						if (!FPasswordDigest.Compare(SessionManager.Settings.EncryptionPasswordDigest))
						{
							result = false;
						}
						else
						{
							if (FCharacterSet != 1)
							{
								result = false;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Writes at the header stream's current position, so SaveHeader positions and sizes the
		/// stream first.
		/// </summary>
		protected internal virtual void WriteHeader([DefaultParameterValue(true)] [In] bool IncCounter)
		{
			FVersion = unchecked((int)FTableManager.Table.CheckSum);
			if (IncCounter)
			{
				// Incremented with wrap-around, so the counter cycles instead of failing at the
				// integer maximum.
				FUpdateCounter = edbmath.WrapIncInteger(FUpdateCounter, 1);
			}
			TEDBMemoryStream localFHeaderStream = FHeaderStream;
			localFHeaderStream.WriteInteger(FVersion);
			FSignatureDigest.Save(FHeaderStream);
			localFHeaderStream.WriteInteger(FCharacterSet);
			localFHeaderStream.WriteBoolean(FEncrypted);
			FPasswordDigest.Save(HeaderStream);
			localFHeaderStream.WriteInteger(FUpdateCounter);
			localFHeaderStream.WriteInteger(FNextFreeNumber);
			localFHeaderStream.WriteInteger(FNextNumber);
			localFHeaderStream.WriteBoolean(FWriting);
		}

		/// <summary>
		/// Fills the whole header buffer in memory and encrypts it if needed; the caller writes it
		/// to the file.
		/// </summary>
		protected internal void SaveHeader([DefaultParameterValue(true)] [In] bool IncCounter)
		{
			TEDBMemoryStream localFHeaderStream = FHeaderStream;
			localFHeaderStream.Size = ActualHeaderSize;
			localFHeaderStream.Position = 0;
			WriteHeader(IncCounter);
			if (FTableManager.Table.Encrypted)
			{
				TEDBMemoryStream EncryptStream = FHeaderStream;
				EncryptStream.Position = 0;
				EncryptStream.Encrypt(ActualHeaderSize);
			}
		}

		protected internal virtual void CopyHeader(TEDBTableFileManager SourceManager)
		{
		}

		protected internal virtual void IncUpdateCounter()
		{
			// Same condition as Write, so the counter only rises when a write would actually
			// happen.
			if (FModified  ||  FWriteBufferCount > 0  ||  FWriteBehavior == TEDBWriteBehavior.wbWhenFull)
			{
				FUpdateCounter = edbmath.WrapIncInteger(FUpdateCounter, 1);
			}
		}

		protected internal virtual void IncNextNumber()
		{
			// Appending a block changes the header, so it is marked for saving.
			FNextNumber++;
			FModified = true;
		}

		/// <summary>
		/// Returns the block with its use count raised; the caller must hand it back through
		/// PutBuffer. Returns null with FoundChanges true when the file changed since it was read,
		/// after the cache has been dropped, so the caller must start over.
		/// </summary>
		protected internal TEDBTableFileBuffer GetBuffer([In] int BufferNum, [In] bool ReadAhead, [In] int Direction, [In] int ReadAheadBuffers, ref bool FoundChanges)
		{
			TEDBTableFileBuffer result = default(TEDBTableFileBuffer);
			int ReadCount = default(int);
			int Index = default(int);
			TEDBTableFileBuffer LocalResult = default(TEDBTableFileBuffer);
			// Block 0 does not exist, as numbering starts at 1.
			if (BufferNum == 0)
			{
				CorruptError(edbstring.FormatString("Invalid %s number specified for retrieval from cache", new string[]{BufferName}));
			}
			FoundChanges = false;
			// Asking for NextNumber appends a new, empty block instead of reading from the file.
			if (BufferNum == NextNumber)
			{
				CheckMaxBuffers();
				// The new block has the highest number, so it belongs at the end of FBuffers.
				Index = FBufferCount;
				LocalResult = GetNewBuffer(BufferNum, ref Index);
				LocalResult.IncUseCount();
				InsertBuffer(FBufferCount, LocalResult);
				IncNextNumber();
				FCacheHits++;
			}
			else
			{
				LocalResult = FindFirstBuffer(BufferNum);
				if (LocalResult != null)
				{
					MoveToFirstBufferInChain(LocalResult);
					FCacheHits++;
				}
				else
				{
					Index = 0;
					if (FindBuffer(BufferNum, ref Index))
					{
						LocalResult = FBuffers[Index];
						MoveToFirstBufferInChain(LocalResult);
						FCacheHits++;
					}
					else
					{
						// A block must come from the file, so the header is checked first; a
						// changed file would make cached and read blocks disagree.
						FoundChanges = FTableManager.CheckForChanges(false);
						if (FoundChanges)
						{
							return null;
						}
						if (ReadAhead  &&  Direction != ((int) TEDBReadDirection.rdNone))
						{
							if (Direction == ((int) TEDBReadDirection.rdForward))
							{
								// Forward read-ahead stops at the last block, e.g. NextNumber 20,
								// block 17 and 8 allowed gives 3 blocks: 17, 18 and 19.
								ReadCount = edbmath.Min(ReadAheadBuffers, NextNumber - BufferNum);
							}
							else
							{
								// Backward read-ahead cannot go below block 1, e.g. block 3 with 8
								// allowed gives 3 blocks: 1 to 3.
								ReadCount = edbmath.Min(ReadAheadBuffers, BufferNum);
							}
						}
						else
						{
							ReadCount = 1;
						}
						// Index is the insertion point from FindBuffer, which ReadBuffers
						// recomputes for its own range.
						LocalResult = ReadBuffers(BufferNum, ReadCount, Direction, Index);
					}
				}
				// A null result or one with the wrong number is treated as corruption.
				if (!(LocalResult?.Number == BufferNum))
				{
					CorruptError(edbstring.FormatString("Cannot find %s during retrieval from cache", new string[]{BufferName}));
				}
				LocalResult.IncUseCount();
				LocalResult.CheckLoad();
			}
			result = LocalResult;
			return result;
		}

		/// <summary>
		/// Releases a buffer from GetBuffer. The first release after a change flags it; outside
		/// wbWhenFull mode it is also queued, once only thanks to WriteFlag.
		/// </summary>
		protected internal void PutBuffer(TEDBTableFileBuffer BufferToRelease)
		{
			if (BufferToRelease != null)
			{
				BufferToRelease.DecUseCount();
				if (BufferToRelease.Modified  &&  ! BufferToRelease.WriteFlag)
				{
					BufferToRelease.WriteFlag = true;
					if (FWriteBehavior != TEDBWriteBehavior.wbWhenFull)
					{
						InsertWriteBuffer(BufferToRelease);
					}
				}
			}
		}

		protected internal void InitializeBuffers()
		{
			FCacheHits = 0;
			FCacheMisses = 0;
			FReads = 0;
			FWrites = 0;
			FBytesWritten = 0;
			// Statistics start again from zero, and the cache is made large enough for the current
			// capacity.
			SetBufferCapacity(CalculateMaxBufferCount());
		}

		protected internal void AdjustBuffers()
		{
			int NewCapacity = default(int);
			NewCapacity = CalculateMaxBufferCount();
			// Shrinks the cache by freeing ejectable buffers from the least recently used end,
			// stopping early when none remain.
			while (FBufferCount > NewCapacity)
			{
				if (!DeleteLastBufferInChain())
				{
					break;
				}
			}
			// FBuffers never shrinks; this only makes sure it can hold the current buffers and the
			// new capacity.
			SetBufferCapacity(edbmath.Max(FBufferCount, NewCapacity));
		}

		/// <summary>
		/// Inserts into the sorted write queue using the same binary search as FindBuffer; a buffer
		/// already queued is inserted again, so PutBuffer uses WriteFlag to avoid that.
		/// </summary>
		protected internal void InsertWriteBuffer(TEDBTableFileBuffer ModifiedBuffer)
		{
			int Start = default(int), Pos = default(int), End = default(int);
			int BufferNum = default(int), Key = default(int);
			Pos = 0;
			BufferNum = ModifiedBuffer.Number;
			Key = 0;
			Start = 0;
			End = FWriteBufferCount - 1;
			if (Start <= End)
			{
				do
				{
					Pos = (Start + End) / 2;
					Key = edblocal.CompareBufferNumbers(FBuffersToWrite[Pos], BufferNum);
					if (Key < 0)
					{
						Start = Pos + 1;
					}
					else
					{
						if (Key == 0)
						{
							break;
						}
						else
						{
							if (Key > 0)
							{
								End = Pos - 1;
							}
						}
					}
				}
				while (Start <= End);
			}
			if (Key < 0)
			{
				if (Pos < FWriteBufferCount)
				{
					Pos++;
				}
			}
			if (Pos < FWriteBufferCount)
			{
				FWriteBufferCount++;
				SetWriteBufferCapacity(FWriteBufferCount);
				Array.Copy(FBuffersToWrite, Pos, FBuffersToWrite, Pos + 1, FWriteBufferCount - 1 - Pos);
			}
			else
			{
				FWriteBufferCount++;
				SetWriteBufferCapacity(FWriteBufferCount);
			}
			FBuffersToWrite[Pos] = ModifiedBuffer;
		}

		protected internal virtual void WriteBuffers()
		{
			TEDBTableFileBuffer Buffer = default(TEDBTableFileBuffer);
			TEDBTableFileBuffer LocalBuffer = default(TEDBTableFileBuffer);
			TEDBMemoryStream EncryptStream = default(TEDBMemoryStream);
			int Start = default(int), End = default(int), GroupStart = default(int), LastBufferNum = default(int), Size = default(int), Num = default(int), I = default(int);
			if (FWriteBehavior == TEDBWriteBehavior.wbWhenFull)
			{
				// In wbWhenFull mode nothing was queued on release, so the queue is built now from
				// FBuffers in block order, taking flagged buffers not in use.
				SetWriteBufferCapacity(FBufferCount);
				for (I = 0; I < FBufferCount; I++)
				{
					Buffer = FBuffers[I];
					if (Buffer.WriteFlag  &&  Buffer.UseCount == 0)
					{
						FBuffersToWrite[FWriteBufferCount] = FBuffers[I];
						FWriteBufferCount++;
					}
				}
			}
			if (FWriteBufferCount > 0)
			{
				try
				{
					I = 0;
					// Each pass writes one run of consecutive block numbers in a single seek and
					// write; e.g. queued blocks 4, 5, 6 and 9 give one write of three blocks and
					// one of a single block.
					while (I < FWriteBufferCount)
					{
						GroupStart = I;
						End = I;
						Num = FBuffersToWrite[I].Number;
						LastBufferNum = Num - 1;
						Size = 0;
						while (I < FWriteBufferCount)
						{
							LocalBuffer = FBuffersToWrite[I];
							// The size limit is tested before the block is added, so a run stops
							// once it exceeds 64 * 16384 bytes, which can be one block past that.
							if (LocalBuffer.Number == LastBufferNum + 1  &&  Size <= (64 * 16384))
							{
								Size += BufferSize;
								LastBufferNum = LocalBuffer.Number;
								End = I;
								I++;
							}
							else
							{
								break;
							}
						}
						FWriteStream.Size = Size;
						FWriteStream.Position = 0;
						for (Start = GroupStart; Start <= End; Start++)
						{
							Buffer = FBuffersToWrite[Start];
							// A buffer still held by a caller cannot be flushed, so finding one
							// here is reported as corruption.
							if (Buffer.UseCount > 0)
							{
								CorruptError(edbstring.FormatString("Attempted to flush a %s from the cache while it is in use", new string[]{BufferName}));
							}
							Buffer.Write(FWriteStream);
							// Marks buffers in a range being read so the read in progress can tell
							// they were flushed meanwhile.
							if (Buffer.Number >= FReadBufferStart  &&  Buffer.Number <= FReadBufferEnd)
							{
								Buffer.ReadFlag = true;
							}
						}
						FWriteStream.Position = 0;
						if (FEncrypted)
						{
							EncryptStream = FWriteStream;
							while (EncryptStream.Position < EncryptStream.Size)
							{
								EncryptStream.Encrypt(BufferSize);
							}
						}
						TEDBFileStream Stream = FFileStream;
						Stream.LockStream();
						try
						{
							// After Empty the old blocks are cut off before the first block is
							// written, so the file holds only what is written from now on.
							if (FEmptied)
							{
								FEmptied = false;
								Stream.Size = AvailableHeaderSize;
							}
							Stream.Seek(AvailableHeaderSize + (long) (Num - 1) * (long) BufferSize, TEDBStreamOrigin.orBeginning);
							FWriteStream.SaveToStream(FileStream, Size);
							FBytesWritten += Size;
						}
						finally
						{
							Stream.UnlockStream();
						}
						FWrites++;
					}
				}
				finally
				{
					// The queue is cleared even if a write fails, so a failed block is not retried
					// from this list.
					Array.Clear(FBuffersToWrite, 0, FWriteBufferCount);
					FWriteBufferCount = 0;
					FWriteStream.Size = 0;
				}
			}
			else
			{
				// With nothing queued, an emptied file is still cut back to its header, and that
				// counts as one write.
				if (FEmptied)
				{
					FEmptied = false;
					TEDBFileStream localFFileStream = FFileStream;
					localFFileStream.LockStream();
					try
					{
						localFFileStream.Size = AvailableHeaderSize;
					}
					finally
					{
						localFFileStream.UnlockStream();
					}
					FWrites++;
				}
			}
		}

		/// <summary>
		/// With ModifiedOnly, drops only changed buffers, so Rollback rereads them from the file;
		/// otherwise frees every buffer and empties both structures.
		/// </summary>
		protected internal void FreeBuffers([DefaultParameterValue(false)] [In] bool ModifiedOnly)
		{
			int Pos = default(int);
			if (ModifiedOnly)
			{
				Pos = FBufferCount - 1;
				if (Pos >= 0)
				{
					do
					{
						if (FBuffers[Pos].Modified)
						{
							DeleteBufferFromChain(FBuffers[Pos]);
							TEDBTableFileBuffer localBuffer = FBuffers[Pos];
							DeleteBuffer(Pos);
							object TempObj;
							TempObj = localBuffer;
							edbcommon.FreeAndNil(ref TempObj);
							localBuffer = (TEDBTableFileBuffer) TempObj;
						}
						Pos--;
					}
					while (!(Pos == -1));
				}
				// Queued buffers were all modified and have just been freed, so the queue is
				// emptied; its slots are not cleared.
				FWriteBufferCount = 0;
			}
			else
			{
				Pos = FBufferCount - 1;
				if (Pos >= 0)
				{
					do
					{
						object TempObj;
						TempObj = FBuffers[Pos];
						edbcommon.FreeAndNil(ref TempObj);
						FBuffers[Pos] = (TEDBTableFileBuffer) TempObj;
						Pos--;
					}
					while (!(Pos == -1));
				}
				FBufferCount = 0;
				FWriteBufferCount = 0;
				FFirstBuffer = null;
				FLastBuffer = null;
			}
			// Restores the array size after freeing, without shrinking it below the buffers that
			// remain.
			SetBufferCapacity(edbmath.Max(FBufferCount, CalculateMaxBufferCount()));
		}

		/// <summary>
		/// Verification messages are logged by the table manager against its table.
		/// </summary>
		protected internal void LogVerifyMessage([In] string Msg, TEDBConfigObject SubObject = null, bool ErrorFixed = false)
		{
			FTableManager.LogVerifyMessage(Msg, SubObject, ErrorFixed);
		}

		/// <summary>
		/// Checks the pointers kept in the header against the number of blocks in the file. A
		/// repair clears a bad free-list pointer, which leaves the free blocks unused.
		/// </summary>
		protected internal virtual bool VerifyHeader(ref bool FoundErrors, bool RepairErrors = false)
		{
			bool result = true;
			// The free-list head must be 0 or an existing block number, e.g. with NextNumber 8 any
			// value from 0 to 7.
			if (FNextFreeNumber < 0 || FNextFreeNumber > LastNumber)
			{
				LogVerifyMessage(edbstring.FormatString("Invalid next free %s pointer (%s)", new string[]{BufferName, edbstring.IntToString(FNextFreeNumber)}), null, RepairErrors);
				FoundErrors = true;
				if (RepairErrors)
				{
					FNextFreeNumber = 0;
					FModified = true;
				}
			}
			return result;
		}

		/// <summary>
		/// The blocks themselves are checked by the descendants, which know their layout.
		/// </summary>
		protected internal virtual bool VerifyBuffers(ref bool FoundErrors, bool RepairErrors = false)
		{
			bool result = true;
			return result;
		}

		/// <summary>
		/// Checks the header and then the blocks. False means the check was stopped, for example
		/// through the progress callback.
		/// </summary>
		public virtual bool Verify(ref bool FoundErrors, bool RepairErrors = false)
		{
			bool result = VerifyHeader(ref FoundErrors, RepairErrors);
			if (result)
			{
				result = VerifyBuffers(ref FoundErrors, RepairErrors);
			}
			return result;
		}

		/// <summary>
		/// Drops the header changes made since the last write by reading the header from the
		/// file again.
		/// </summary>
		protected internal virtual void CancelWrite()
		{
			// The header comes back from the file; cached blocks are left as they are.
			Read(false);
		}

		protected internal virtual void CorruptError([In] string Msg)
		{
			// Raises error 601 naming the table, so all corruption checks end here.
			throw new EEDBException(601, edbstring.FormatString("The %s %s is corrupt (%s)", new string[]{FTableManager.Table.TypeName, FTableManager.Table.Name, Msg}));
		}

		[Browsable(false)]
		public int MaxBufferCount
		{
			get
			{
				int result = 0;
				result = CalculateMaxBufferCount();
				return result;
			}
		}

		protected internal int MRUBuffers
		{
			get
			{
				int result = 0;
				result = GetMRUBuffers();
				return result;
			}
		}

		protected internal int BufferExpand
		{
			get
			{
				int result = 0;
				result = GetBufferExpand();
				return result;
			}
		}

		/// <summary>
		/// The backup and restore error helpers hand a message naming this file to the database
		/// manager.
		/// </summary>
		protected internal virtual void BackupReadError()
		{
			DatabaseManager.BackupError(edbstring.FormatString("Error reading the file %s", new string[]{FullFileName}));
		}

		protected internal virtual void BackupWriteError()
		{
			DatabaseManager.BackupError(edbstring.FormatString("Error writing the file %s to the backup", new string[]{FullFileName}));
		}

		protected internal virtual void UnknownBackupError([In] string ErrorMsg)
		{
			DatabaseManager.BackupError(edbstring.FormatString("Unknown error occurred with the file %s (%s)", new string[]{FullFileName, ErrorMsg}));
		}

		protected internal virtual void RestoreReadError()
		{
			DatabaseManager.RestoreError(edbstring.FormatString("Error reading the file %s from the backup", new string[]{FullFileName}));
		}

		protected internal virtual void RestoreWriteError()
		{
			DatabaseManager.RestoreError(edbstring.FormatString("Error writing the backup to the file %s", new string[]{FullFileName}));
		}

		protected internal virtual void UnknownRestoreError([In] string ErrorMsg)
		{
			DatabaseManager.RestoreError(edbstring.FormatString("Unknown error occurred with the file %s (%s)", new string[]{FullFileName, ErrorMsg}));
		}

		public TEDBTableFileManager(TEDBTableManager Owner)
		{
			FTableManager = Owner;
			// The file name starts as the table's internal name; Initialize adds the extension.
			FFileName = FTableManager.Table.InternalName;
			FHeaderStream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
			// The header stream is sized to the descendant's header at once so it can be filled
			// before any file is open.
			FHeaderStream.Size = ActualHeaderSize;
			// Defaults until Initialize or Read replace them; character set 1 is the only one
			// ValidateHeader accepts.
			FVersion = 1;
			FSignatureDigest = new TEDBDigest();
			FCharacterSet = 1;
			FPasswordDigest = new TEDBDigest();
			FReadStream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
			FWriteStream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
		}

		public virtual void Dispose()
		{
			if (! Disposed_)
			{
				// Close comes first, as it may still write cached blocks through the streams freed
				// below.
				Close();
				object TempObj;
				TempObj = FReadStream;
				edbcommon.FreeAndNil(ref TempObj);
				FReadStream = (TEDBMemoryStream) TempObj;
				TempObj = FWriteStream;
				edbcommon.FreeAndNil(ref TempObj);
				FWriteStream = (TEDBMemoryStream) TempObj;
				// Close has already freed the buffers when they existed; this call only adjusts
				// the array to the capacity.
				FreeBuffers(false);
				TempObj = FPasswordDigest;
				edbcommon.FreeAndNil(ref TempObj);
				FPasswordDigest = (TEDBDigest) TempObj;
				TempObj = FSignatureDigest;
				edbcommon.FreeAndNil(ref TempObj);
				FSignatureDigest = (TEDBDigest) TempObj;
				TempObj = FHeaderStream;
				edbcommon.FreeAndNil(ref TempObj);
				FHeaderStream = (TEDBMemoryStream) TempObj;
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public TEDBEngineManager EngineManager
		{
			get
			{
				TEDBEngineManager result = default(TEDBEngineManager);
				result = GetEngineManager();
				return result;
			}
		}

		[Browsable(false)]
		public TEDBLocalSessionManager SessionManager
		{
			get
			{
				TEDBLocalSessionManager result = default(TEDBLocalSessionManager);
				result = GetSessionManager();
				return result;
			}
		}

		[Browsable(false)]
		public TEDBLocalDatabaseManager DatabaseManager
		{
			get
			{
				TEDBLocalDatabaseManager result = default(TEDBLocalDatabaseManager);
				result = GetDatabaseManager();
				return result;
			}
		}

		[Browsable(false)]
		public TEDBTableManager TableManager
		{
			get
			{
				TEDBTableManager result = default(TEDBTableManager);
				result = FTableManager;
				return result;
			}
		}

		[Browsable(false)]
		public TEDBFileStream FileStream
		{
			get
			{
				TEDBFileStream result = default(TEDBFileStream);
				result = FFileStream;
				return result;
			}
		}

		[Browsable(false)]
		public string FileName
		{
			get
			{
				string result = default(string);
				result = FFileName;
				return result;
			}
		}

		[Browsable(false)]
		public string FileExtension
		{
			get
			{
				string result = default(string);
				result = FFileExtension;
				return result;
			}
			[param: In]
			set
			{
				SetFileExtension(value);
			}
		}

		[Browsable(false)]
		public bool FileExists
		{
			get
			{
				bool result = default(bool);
				result = GetFileExists();
				return result;
			}
		}

		[Browsable(false)]
		public string Path
		{
			get
			{
				string result = default(string);
				result = GetPath();
				return result;
			}
		}

		[Browsable(false)]
		public string FullFileName
		{
			get
			{
				string result = default(string);
				result = GetFullFileName();
				return result;
			}
		}

		[Browsable(false)]
		public TEDBMemoryStream HeaderStream
		{
			get
			{
				TEDBMemoryStream result = default(TEDBMemoryStream);
				result = FHeaderStream;
				return result;
			}
		}

		[Browsable(false)]
		public int AvailableHeaderSize
		{
			get
			{
				int result = 0;
				result = GetAvailableHeaderSize();
				return result;
			}
		}

		[Browsable(false)]
		public int ActualHeaderSize
		{
			get
			{
				int result = 0;
				result = GetActualHeaderSize();
				return result;
			}
		}

		[Browsable(false)]
		public int Version
		{
			get
			{
				int result = 0;
				result = FVersion;
				return result;
			}
		}

		[Browsable(false)]
		public TEDBDigest SignatureDigest
		{
			get
			{
				TEDBDigest result = default(TEDBDigest);
				result = FSignatureDigest;
				return result;
			}
		}

		[Browsable(false)]
		public int CharacterSet
		{
			get
			{
				int result = 0;
				result = FCharacterSet;
				return result;
			}
		}

		[Browsable(false)]
		public bool Encrypted
		{
			get
			{
				bool result = default(bool);
				result = FEncrypted;
				return result;
			}
		}

		[Browsable(false)]
		public TEDBDigest PasswordDigest
		{
			get
			{
				TEDBDigest result = default(TEDBDigest);
				result = FPasswordDigest;
				return result;
			}
		}

		[Browsable(false)]
		public int LastNumber
		{
			get
			{
				int result = 0;
				result = GetLastNumber();
				return result;
			}
		}

		[Browsable(false)]
		public int NextNumber
		{
			get
			{
				int result = 0;
				result = FNextNumber;
				return result;
			}
		}

		[Browsable(false)]
		public int NextFreeNumber
		{
			get
			{
				int result = 0;
				result = GetNextFreeNumber();
				return result;
			}
			set
			{
				SetNextFreeNumber(value);
			}
		}

		[Browsable(false)]
		public int UpdateCounter
		{
			get
			{
				int result = 0;
				result = FUpdateCounter;
				return result;
			}
		}

		[Browsable(false)]
		public int BufferSize
		{
			get
			{
				int result = 0;
				result = GetBufferSize();
				return result;
			}
		}

		/// <summary>
		/// The size of the memory stream of a buffer, which can be larger than the part of it
		/// that is read from and written to the file (BufferSize).
		/// </summary>
		[Browsable(false)]
		public int BufferStreamSize
		{
			get
			{
				int result = 0;
				result = GetBufferStreamSize();
				return result;
			}
		}

		[Browsable(false)]
		public long Hits
		{
			get
			{
				long result = 0L;
				result = FCacheHits;
				return result;
			}
		}

		[Browsable(false)]
		public long Misses
		{
			get
			{
				long result = 0L;
				result = FCacheMisses;
				return result;
			}
		}

		[Browsable(false)]
		public int MaxReadAheadBuffers
		{
			get
			{
				int result = 0;
				result = GetMaxReadAheadBuffers();
				return result;
			}
		}

		[Browsable(false)]
		public long Reads
		{
			get
			{
				long result = 0L;
				result = FReads;
				return result;
			}
		}

		[Browsable(false)]
		public long BytesRead
		{
			get
			{
				long result = 0L;
				result = FTotalReads;
				return result;
			}
		}

		[Browsable(false)]
		public long Writes
		{
			get
			{
				long result = 0L;
				result = FWrites;
				return result;
			}
		}

		[Browsable(false)]
		public long BytesWritten
		{
			get
			{
				long result = 0L;
				result = FBytesWritten;
				return result;
			}
		}

		[Browsable(false)]
		public int BufferCount
		{
			get
			{
				int result = 0;
				result = FBufferCount;
				return result;
			}
		}

		[Browsable(false)]
		public TEDBWriteBehavior WriteBehavior
		{
			get
			{
				TEDBWriteBehavior result = default(TEDBWriteBehavior);
				result = FWriteBehavior;
				return result;
			}
			set
			{
				FWriteBehavior = value;
			}
		}

		[Browsable(false)]
		public string BufferName
		{
			get
			{
				string result = default(string);
				result = GetBufferName();
				return result;
			}
		}

		[Browsable(false)]
		public bool Modified
		{
			get
			{
				bool result = default(bool);
				result = FModified;
				return result;
			}
			set
			{
				FModified = value;
			}
		}

		/// <summary>
		/// A missing file, or any temporary table, gets a new file with a fresh header written at
		/// once; an existing file is opened instead.
		/// </summary>
		public virtual void CreateAndOpen()
		{
			if (!FTableManager.FileManager.FileExists(FullFileName, false) || FTableManager.Table.Temporary)
			{
				FFileStream = FTableManager.FileManager.CreateFile(FullFileName, FTableManager.Table.Temporary || FTableManager.Table.TemporaryForSession, FTableManager.Table.Temporary, false);
				Initialize();
				FModified = true;
				// Only files that outlive the session are flushed after the header is written.
				Write(!FTableManager.Table.Temporary && !FTableManager.Table.TemporaryForSession);
			}
			else
			{
				Open();
			}
		}

		public virtual void Open()
		{
			// Does nothing if the file is already open.
			if (FFileStream == null)
			{
				FFileStream = FTableManager.FileManager.OpenFile(FullFileName, false, FTableManager.Table.ReadOnly, FTableManager.Table.Temporary || FTableManager.Table.TemporaryForSession);
				// A table not already read-only becomes read-only when the opened stream is marked
				// so; a read-only table stays read-only.
				if (!FTableManager.Table.ReadOnly)
					FTableManager.Table.ReadOnly = FFileStream.MarkedReadOnly;
				Initialize();
				// Initialize sets up name and encryption first, then the file's header replaces
				// the defaults and is checked against the table.
				Read(true);
			}
		}

		/// <summary>
		/// Rereads the header; a different update counter means the file was written since this
		/// manager last read or wrote it, so every cached block is dropped and true is returned.
		/// </summary>
		public virtual bool CheckForChanges()
		{
			bool result = default(bool);
			int OldUpdateCounter = default(int);
			result = false;
			OldUpdateCounter = FUpdateCounter;
			Read(false);
			if (FUpdateCounter != OldUpdateCounter)
			{
				result = true;
				FreeBuffers(false);
			}
			return result;
		}

		public virtual void Close()
		{
			object TempObj;
			if (FFileStream != null)
			{
				// In wbWhenFull mode modified blocks may still be only in the cache, so they are
				// written before the stream is freed.
				if (FWriteBehavior == TEDBWriteBehavior.wbWhenFull)
				{
					Write(false);
				}
				TempObj = FFileStream;
				edbcommon.FreeAndNil(ref TempObj);
				FFileStream = (TEDBFileStream) TempObj;
			}
			if (FBuffers != null)
			{
				FreeBuffers(false);
			}
		}

		public virtual void StartWriting()
		{
			// Before a change in normal mode the cache is brought up to date with the file; with
			// an exclusive lock no one else can have changed it.
			if (FWriteBehavior == TEDBWriteBehavior.wbNormal)
			{
				CheckForChanges();
			}
		}

		public virtual void StartTransaction()
		{
			// Pending blocks of the exclusive mode are written first, so the transaction starts
			// from a file that matches the cache.
			if (FWriteBehavior == TEDBWriteBehavior.wbWhenFull)
			{
				Write(false);
			}
			else
			{
				CheckForChanges();
			}
			// During a transaction nothing reaches the file until Commit calls Write.
			FWriteBehavior = TEDBWriteBehavior.wbNever;
		}

		public virtual void Commit([DefaultParameterValue(true)] [In] bool FlushAfterCommit)
		{
			// Writes the header and all blocks changed in the transaction, then returns to the
			// behavior matching the lock state.
			Write(FlushAfterCommit);
			SetWriteBehavior();
		}

		public virtual void Rollback()
		{
			// Restores the header from the file and drops changed blocks, so the transaction's
			// changes are lost and the file is read again when needed.
			Read(false);
			FreeBuffers(true);
			SetWriteBehavior();
		}

		public virtual void Rename([In] string NewName)
		{
			// Initialize sets the extension so FullFileName is complete, even on a closed manager.
			Initialize();
			if (FTableManager.FileManager.FileExists(FullFileName, false))
			{
				// The new name keeps the current path and extension.
				FTableManager.FileManager.RenameFile(FullFileName, Path + NewName + FFileExtension);
			}
		}

		public virtual void Copy()
		{
			Initialize();
			TEDBFileManager FileManager = FTableManager.FileManager;
			// An older copy is removed first so the rename cannot clash with it.
			if (FileManager.FileExists(FullFileName + SessionManager.Settings.CopyExtension, false))
			{
				FileManager.DeleteFile(FullFileName + SessionManager.Settings.CopyExtension);
			}
			if (FileManager.FileExists(FullFileName, false))
			{
				FileManager.RenameFile(FullFileName, FullFileName + SessionManager.Settings.CopyExtension);
			}
		}

		public virtual void Drop()
		{
			Initialize();
			TEDBFileManager FileManager = FTableManager.FileManager;
			if (FileManager.FileExists(FullFileName, false))
			{
				FileManager.DeleteFile(FullFileName);
			}
		}

		/// <summary>
		/// Rereads the header and drops every cached buffer, so a manager that was kept open
		/// between uses starts again from the file as it is now.
		/// </summary>
		public virtual void Reopen()
		{
			if (FFileStream == null)
			{
				Open();
			}
			else
			{
				FreeBuffers(false);
				Read(false);
			}
		}

		internal string GetBackupCopyFileName()
		{
			string result = FullFileName + SessionManager.Settings.CopyExtension;
			return result;
		}

		/// <summary>
		/// Keeps a copy of the file under the copy extension, replacing any earlier copy. With
		/// MoveFile the file itself is renamed (the manager must be closed); otherwise its contents
		/// are copied and the open file stays in use, so pending buffers are written first.
		/// </summary>
		public virtual void CreateBackupCopy(bool MoveFile)
		{
			if (MoveFile)
			{
				Copy();
			}
			else
			{
				TEDBFileManager FileManager = FTableManager.FileManager;
				if (FileManager.FileExists(GetBackupCopyFileName(), false))
				{
					FileManager.DeleteFile(GetBackupCopyFileName());
				}
				if (FFileStream != null)
				{
					Write(true);
					TEDBFileStream CopyStream = FileManager.CreateFile(GetBackupCopyFileName(), true, false, false);
					try
					{
						FFileStream.Position = 0;
						// Compares the bytes copied with the file size, so a partial copy is
						// reported as corruption.
						if (CopyStream.CopyFrom(FFileStream, FFileStream.Size) != FFileStream.Size)
						{
							CorruptError("The backup copy could not be written");
						}
					}
					finally
					{
						object TempObj = CopyStream;
						edbcommon.FreeAndNil(ref TempObj);
					}
				}
			}
		}

		/// <summary>
		/// Puts the backup copy back in place of the file. With MoveFile the copy is renamed over
		/// the (closed) file; otherwise its contents are copied into the open file, whose buffers
		/// are then dropped and read again. The copy is kept; DropBackupCopy removes it.
		/// </summary>
		public virtual void RestoreBackupCopy(bool MoveFile)
		{
			// A closed manager has to work out its file name first.
			if (FFileStream == null)
			{
				Initialize();
			}
			TEDBFileManager FileManager = FTableManager.FileManager;
			if (FileManager.FileExists(GetBackupCopyFileName(), false))
			{
				if (MoveFile)
				{
					// The current file is deleted so the rename can take its name.
					if (FileManager.FileExists(FullFileName, false))
					{
						FileManager.DeleteFile(FullFileName);
					}
					FileManager.RenameFile(GetBackupCopyFileName(), FullFileName);
				}
				else if (FFileStream != null)
				{
					TEDBFileStream CopyStream = FileManager.OpenFile(GetBackupCopyFileName(), true, true, false);
					try
					{
						// Cached blocks are dropped before the file's contents are replaced, so
						// none of them can be written over the restored data.
						FreeBuffers(false);
						// Cutting the file to zero first means a shorter copy leaves no old bytes
						// after its end.
						FFileStream.Size = 0;
						FFileStream.Position = 0;
						if (FFileStream.CopyFrom(CopyStream, CopyStream.Size) != CopyStream.Size)
						{
							CorruptError("The backup copy could not be restored");
						}
					}
					finally
					{
						object TempObj = CopyStream;
						edbcommon.FreeAndNil(ref TempObj);
					}
					// The header is read from the restored contents so counters and pointers match
					// the file.
					Read(false);
				}
			}
		}

		public virtual void DropBackupCopy()
		{
			if (FFileStream == null)
			{
				Initialize();
			}
			TEDBFileManager FileManager = FTableManager.FileManager;
			if (FileManager.FileExists(GetBackupCopyFileName(), false))
			{
				FileManager.DeleteFile(GetBackupCopyFileName());
			}
		}

		public virtual void Empty()
		{
			// Drops all cached blocks and resets the header values; the file is cut back only at
			// the next write.
			FreeBuffers(false);
			Initialize();
			FEmptied = true;
			// Marks the header changed so the next Write runs and truncates the file even with no
			// blocks queued.
			FModified = true;
		}

		/// <summary>
		/// Writes the whole file to TargetFileStream as chunks of up to 65536 bytes, each preceded
		/// by its stored length and compressed when BackupCompression is above 0, ending with a
		/// length of 0. Returns false when the progress check asks to stop, in which case the
		/// terminating 0 is still written.
		/// </summary>
		public virtual bool Backup(TEDBFileStream TargetFileStream, long TotalTableSize, ref long CurrentSize, [DefaultParameterValue(6)] [In] int BackupCompression)
		{
			bool result = default(bool);
			int BytesRead = default(int), CompressedStreamSize = default(int), BytesWritten = default(int);
			result = true;
			try
			{
				// Both streams stay locked for the whole copy so no other write can interleave
				// with it.
				FFileStream.LockStream();
				try
				{
					TargetFileStream.LockStream();
					try
					{
						TEDBMemoryStream Stream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
						try
						{
							if (BackupCompression > 0)
							{
								TEDBMemoryStream LocalStream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
								try
								{
									FFileStream.Seek(0, TEDBStreamOrigin.orBeginning);
									do
									{
										Stream.Size = 65536;
										BytesRead = Stream.LoadFromStream(FFileStream, 65536);
										if (BytesRead <= 0)
										{
											BackupReadError();
										}
										TEDBCompressionManager CompressionManager = FTableManager.DatabaseManager.SessionManager.CompressionManager;
										// The level is set on the session's shared compression
										// manager before each chunk.
										CompressionManager.CompressionLevel = BackupCompression;
										Stream.Size = BytesRead;
										Stream.Position = 0;
										LocalStream.Size = 0;
										CompressionManager.Compress(Stream, LocalStream);
										LocalStream.Position = 0;
										// The stored length is the compressed size, which is what
										// Restore reads back for each chunk.
										CompressedStreamSize = (int) LocalStream.Size;
										TargetFileStream.WriteInteger(CompressedStreamSize);
										BytesWritten = LocalStream.CopyToStream(TargetFileStream, 0);
										if (BytesWritten != CompressedStreamSize)
										{
											BackupWriteError();
										}
										CurrentSize = CurrentSize + FFileStream.Position;
										TEDBLocalSessionManager ProgressSessionManager = TableManager.DatabaseManager.SessionManager;
										// Progress is given as a rounded percentage of
										// TotalTableSize; a false return ends the loop after this
										// chunk.
										result = ProgressSessionManager.CheckProgressInterval((int) Math.Round( ((double) CurrentSize) / ((double) TotalTableSize) * 100));
									}
									while (!(!result || FFileStream.Position == FFileStream.Size));
								}
								finally
								{
									object TempObj;
									TempObj = LocalStream;
									edbcommon.FreeAndNil(ref TempObj);
									LocalStream = (TEDBMemoryStream) TempObj;
								}
							}
							else
							{
								FFileStream.Seek(0, TEDBStreamOrigin.orBeginning);
								do
								{
									Stream.Size = 65536;
									BytesRead = Stream.LoadFromStream(FFileStream, 65536);
									if (BytesRead <= 0)
									{
										BackupReadError();
									}
									Stream.Size = BytesRead;
									Stream.Position = 0;
									CompressedStreamSize = (int) Stream.Size;
									TargetFileStream.WriteInteger(CompressedStreamSize);
									BytesWritten = Stream.CopyToStream(TargetFileStream, 0);
									if (BytesWritten != CompressedStreamSize)
									{
										BackupWriteError();
									}
									CurrentSize = CurrentSize + FFileStream.Position;
									TEDBLocalSessionManager ProgressSessionManager = TableManager.DatabaseManager.SessionManager;
									result = ProgressSessionManager.CheckProgressInterval((int) Math.Round( ((double) CurrentSize) / ((double) TotalTableSize) * 100 ));
								}
								while (!(!result || FFileStream.Position == FFileStream.Size));
							}
							// A zero length ends the stream, which is how Restore knows the file
							// is complete.
							CompressedStreamSize = 0;
							TargetFileStream.WriteInteger(CompressedStreamSize);
						}
						finally
						{
							object StreamObj;
							StreamObj = Stream;
							edbcommon.FreeAndNil(ref StreamObj);
							Stream = (TEDBMemoryStream) StreamObj;
						}
					}
					finally
					{
						TargetFileStream.UnlockStream();
					}
				}
				finally
				{
					FFileStream.UnlockStream();
				}
			}
			catch (Exception E)
			{
				UnknownBackupError(E.Message);
			}
			return result;
		}

		/// <summary>
		/// Replaces the file's contents with the chunks Backup wrote, reading length-prefixed
		/// chunks until a length of 0 or until the progress check asks to stop.
		/// </summary>
		public virtual bool Restore(TEDBFileStream SourceFileStream, long TotalTableSize, ref long CurrentSize, [DefaultParameterValue(6)] [In] int BackupCompression)
		{
			bool result = default(bool);
			int CompressedStreamSize = default(int), BytesRead = default(int), BytesToWrite = default(int), BytesWritten = default(int);
			result = true;
			try
			{
				FFileStream.LockStream();
				try
				{
					SourceFileStream.LockStream();
					try
					{
						TEDBMemoryStream Stream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
						try
						{
							// The file is cut to zero before any chunk is written, so the result
							// holds only restored data.
							FFileStream.Size = 0;
							if (BackupCompression > 0)
							{
								TEDBMemoryStream LocalStream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
								try
								{
									do
									{
										CompressedStreamSize = 0;
										SourceFileStream.ReadInteger(ref CompressedStreamSize);
										// A length of 0 is the end marker: nothing is read, and
										// the loop ends after this pass.
										if (CompressedStreamSize > 0)
										{
											Stream.Size = CompressedStreamSize;
											BytesRead = Stream.LoadFromStream(SourceFileStream, CompressedStreamSize);
											// A chunk shorter than its stored length is reported
											// as a read error instead of being written.
											if (BytesRead == CompressedStreamSize)
											{
												TEDBCompressionManager CompressionManager = FTableManager.DatabaseManager.SessionManager.CompressionManager;
												Stream.Position = 0;
												LocalStream.Size = 0;
												// Backup wrote each chunk compressed, so each one is
												// decompressed on its own before being appended to
												// the file.
												CompressionManager.Decompress(Stream, LocalStream);
												LocalStream.Position = 0;
												BytesToWrite = (int) LocalStream.Size;
												BytesWritten = LocalStream.CopyToStream(FFileStream, 0);
												if (BytesWritten != BytesToWrite)
												{
													RestoreWriteError();
												}
											}
											else
											{
												RestoreReadError();
											}
										}
										CurrentSize = CurrentSize + FFileStream.Position;
										TEDBLocalSessionManager ProgressSessionManager = TableManager.DatabaseManager.SessionManager;
										// Same progress check as Backup; stopping leaves the file
										// with only the chunks restored so far.
										result = ProgressSessionManager.CheckProgressInterval((int) Math.Round( ((double) CurrentSize) / ((double) TotalTableSize) * 100));
									}
									while (!(!result || CompressedStreamSize == 0));
								}
								finally
								{
									object TempObj;
									TempObj = LocalStream;
									edbcommon.FreeAndNil(ref TempObj);
									LocalStream = (TEDBMemoryStream) TempObj;
								}
							}
							else
							{
								do
								{
									CompressedStreamSize = 0;
									SourceFileStream.ReadInteger(ref CompressedStreamSize);
									if (CompressedStreamSize > 0)
									{
										Stream.Size = CompressedStreamSize;
										BytesRead = Stream.LoadFromStream(SourceFileStream, CompressedStreamSize);
										if (BytesRead == CompressedStreamSize)
										{
											Stream.Position = 0;
											BytesToWrite = (int) Stream.Size;
											BytesWritten = Stream.CopyToStream(FFileStream, 0);
											if (BytesWritten != BytesToWrite)
											{
												RestoreWriteError();
											}
										}
										else
										{
											RestoreReadError();
										}
									}
									CurrentSize = CurrentSize + FFileStream.Position;
									TEDBLocalSessionManager ProgressSessionManager = TableManager.DatabaseManager.SessionManager;
									result = ProgressSessionManager.CheckProgressInterval((int) Math.Round( ((double) CurrentSize) / ((double) TotalTableSize) * 100 ));
								}
								while (!(!result || CompressedStreamSize == 0));
							}
						}
						finally
						{
							object StreamObj;
							StreamObj = Stream;
							edbcommon.FreeAndNil(ref StreamObj);
							Stream = (TEDBMemoryStream) StreamObj;
						}
					}
					finally
					{
						SourceFileStream.UnlockStream();
					}
				}
				finally
				{
					FFileStream.UnlockStream();
				}
			}
			catch (Exception E)
			{
				UnknownRestoreError(E.Message);
			}
			return result;
		}
	}
}
