/*
 * Manages one store: a directory of backup and update files on the local file system, used by a
 * local session. Open resolves the directory, creating it if it is missing, takes the requested
 * store lock and counts uses. Close releases everything once the count reaches zero or the close
 * is forced. RefreshFiles scans the directory and classifies each file by extension, parsing the
 * signed header of backup and update files. One FFileStream handles one read or write transfer at
 * a time. Begin* opens it, ReadFile and WriteFile move chunks, End* and Cancel* free it, and
 * CheckFileStream cancels any pending transfer first. CopyFile reports progress through the
 * session and can be cancelled.
 */
namespace Evberel.TelriTia.Data.Engine
{

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 109, 114, 219, 465, 628, 649, 1635, 1691

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
public class TEDBLocalStoreManager : Evberel.TelriTia.Data.Engine.TEDBStoreManager
{
	internal Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager FSessionManager;
	internal Evberel.TelriTia.Data.Engine.TEDBStore FStore;
	/// <summary>
	/// Number of successful Open calls not yet balanced by Close; the store is torn down only when
	/// this drops to zero or a close is forced.
	/// </summary>
	internal int FUseCount;
	/// <summary>
	/// Re-entrancy guard so a Close triggered from inside Close does nothing.
	/// </summary>
	internal bool FClosing;
	/// <summary>
	/// FReading and FWriting record which kind of transfer FFileStream belongs to. CheckFileStream
	/// can then cancel a read by only freeing the stream, and a write by also deleting the partial
	/// file.
	/// </summary>
	internal bool FReading;
	internal bool FWriting;
	internal Evberel.TelriTia.Data.Engine.TEDBFileManager FFileManager;
	internal Evberel.TelriTia.Data.Engine.TEDBFileStream FFileStream;

	/// <summary>
	/// Fills StoreFile from the file behind FileStream and returns true on every path shown, so the
	/// caller lists every file. A valid backup or update file gets its header fields and per-table
	/// row counts. A file with any other extension, or one whose header fails to parse or verify,
	/// is marked fiInvalid with only the file system's timestamps and size.
	/// </summary>
	internal unsafe bool LoadFileInformation(Evberel.TelriTia.Data.Engine.TEDBStoreFile StoreFile, Evberel.TelriTia.Data.Engine.TEDBFileStream FileStream)
	{
		bool result = default;
		// The stream stays locked for the whole header parse and is unlocked in the finally, even
		// when parsing throws.
		FileStream.LockStream();
		try
		{
			if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.ExtractFileExt(FileStream.FileName), FSessionManager.Settings.BackupExtension))
			{
				try
				{
					Evberel.TelriTia.Data.Engine.TEDBMemoryStream stream = new Evberel.TelriTia.Data.Engine.TEDBMemoryStream(FSessionManager.Settings.CharacterSet);
					try
					{
						stream.Position = 0;
						// The file starts with an integer giving the header length. Exactly that
						// many bytes are copied into memory, and a short copy means the file is
						// truncated.
						FileStream.Seek(0, Evberel.TelriTia.Data.Engine.TEDBStreamOrigin.orBeginning);
						int BytesToWrite = 0;
						FileStream.ReadInteger(ref BytesToWrite);
						stream.Size = BytesToWrite;
						int BytesWritten = stream.CopyFromStream(FileStream, BytesToWrite);
						if (BytesWritten != BytesToWrite)
						{
							Evberel.TelriTia.Data.Engine.Units.edbcommon.RaiseAbortException("Invalid backup file");
						}
						stream.Position = 0;
						Evberel.TelriTia.Data.Engine.TEDBDigest NewDigest = new Evberel.TelriTia.Data.Engine.TEDBDigest();
						try
						{
							// The header opens with a digest that must match the session's
							// signature digest; a mismatch raises and sends the file to the
							// invalid branch below.
							NewDigest.Load(stream);
							if (!NewDigest.Compare(FSessionManager.Settings.SignatureDigest))
							{
								Evberel.TelriTia.Data.Engine.Units.edbcommon.RaiseAbortException("Invalid backup file");
							}
						}
						finally
						{
							{object Temp = NewDigest; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); NewDigest = Temp as Evberel.TelriTia.Data.Engine.TEDBDigest;}
						}
						// Size and ModifiedOn come from the file itself, not from the header;
						// CreatedOn comes from the header.
						StoreFile.FileType = Evberel.TelriTia.Data.Engine.TEDBFileItemType.fiBackup;
						StoreFile.Size = FileStream.Size;
						StoreFile.ModifiedOn = FileStream.Modified;
						string StringBuffer = "";
						stream.ReadString(ref StringBuffer, false, 0);
						StoreFile.Description = StringBuffer;
						stream.ReadString(ref StringBuffer, false, 0);
						StoreFile.DatabaseName = StringBuffer;
						stream.ReadString(ref StringBuffer, false, 0);
						StoreFile.DatabasePath = StringBuffer;
						StoreFile.CreatedOn = stream.ReadLargeInt();
						stream.ReadString(ref StringBuffer, false, 0);
						StoreFile.CreatedBy = StringBuffer;
						StoreFile.CompressionLevel = stream.ReadInteger();
						StoreFile.IncludesCatalog = stream.ReadBoolean();
						// i is the byte length of a variable block. If the catalog flag is set,
						// the catalog version is read from its start and its size is subtracted.
						// The seek then skips whatever is left. Example: for a block of 20 bytes
						// with the catalog included, the seek skips 20 minus the currency size.
						int i = stream.ReadInteger();
						if (StoreFile.IncludesCatalog)
						{
							StoreFile.CatalogVersion = stream.ReadCurrency();
							i -= sizeof(Borland.Delphi.Currency);
						}
						stream.Seek(i, Evberel.TelriTia.Data.Engine.TEDBStreamOrigin.orCurrent);
						StoreFile.NumTables = stream.ReadInteger();
						// More than 4096 tables is treated as corrupt. NumTables is reset to 0
						// before raising, so the invalid record does not claim any tables.
						if (StoreFile.NumTables > 4096)
						{
							StoreFile.NumTables = 0;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.RaiseAbortException("Invalid backup file");
						}
						else
						{
							int Index = 0;
							int LastIndex = StoreFile.NumTables - 1;
							// Runs with Index from 0 to NumTables-1: LastIndex is bumped to
							// NumTables so the do-while stops there, and a count of 0 skips the
							// loop entirely.
							if (Index <= LastIndex)
							{
								LastIndex++;
								do
								{
									string TableName = "";
									stream.ReadString(ref TableName, false, 0);
									// Each backup table entry holds a name, an integer and a large
									// integer that are skipped, then the row count. It is stored
									// as name, tab, count, for example "Orders\t1200".
									stream.ReadInteger();
									stream.ReadLargeInt();
									long RowCount = stream.ReadLargeInt();
									StoreFile.Tables[Index] = TableName + "\t" + Evberel.TelriTia.Data.Engine.Units.edbstring.@IntToString(RowCount);
									Index++;
								}
								while (Index != LastIndex);
							}
						}
						result = true;
					}
					finally
					{
						{object Temp = stream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); stream = Temp as Evberel.TelriTia.Data.Engine.TEDBMemoryStream;}
					}
				}
				catch (Exception Caught)
				{
					// Any failure while parsing becomes an fiInvalid entry with the file's created
					// and modified times and size. The exception is recorded in ExceptionObject
					// only while this handler runs, cleared afterwards, and not rethrown.
					object E = Caught is RuntimeWrappedException ? ((RuntimeWrappedException)Caught).WrappedException : Caught;
					Borland.Delphi.Units.System.ExceptionObject = E;
					StoreFile.FileType = Evberel.TelriTia.Data.Engine.TEDBFileItemType.fiInvalid;
					StoreFile.CreatedOn = FileStream.Created;
					StoreFile.ModifiedOn = FileStream.Modified;
					StoreFile.Size = FileStream.Size;
					result = true;
					Borland.Delphi.Units.System.ExceptionObject = null;
				}
			}
			else if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.ExtractFileExt(FileStream.FileName), FSessionManager.Settings.UpdateExtension))
			{
				try
				{
					Evberel.TelriTia.Data.Engine.TEDBMemoryStream stream = new Evberel.TelriTia.Data.Engine.TEDBMemoryStream(FSessionManager.Settings.CharacterSet);
					try
					{
						stream.Position = 0;
						FileStream.Seek(0, Evberel.TelriTia.Data.Engine.TEDBStreamOrigin.orBeginning);
						int BytesToWrite = 0;
						FileStream.ReadInteger(ref BytesToWrite);
						stream.Size = BytesToWrite;
						int BytesWritten = stream.CopyFromStream(FileStream, BytesToWrite);
						if (BytesWritten != BytesToWrite)
						{
							Evberel.TelriTia.Data.Engine.Units.edbcommon.RaiseAbortException("Invalid update file");
						}
						stream.Position = 0;
						Evberel.TelriTia.Data.Engine.TEDBDigest NewDigest = new Evberel.TelriTia.Data.Engine.TEDBDigest();
						try
						{
							NewDigest.Load(stream);
							if (!NewDigest.Compare(FSessionManager.Settings.SignatureDigest))
							{
								Evberel.TelriTia.Data.Engine.Units.edbcommon.RaiseAbortException("Invalid update file");
							}
						}
						finally
						{
							{object Temp = NewDigest; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); NewDigest = Temp as Evberel.TelriTia.Data.Engine.TEDBDigest;}
						}
						StoreFile.FileType = Evberel.TelriTia.Data.Engine.TEDBFileItemType.fiUpdate;
						StoreFile.Size = FileStream.Size;
						StoreFile.ModifiedOn = FileStream.Modified;
						string StringBuffer = "";
						stream.ReadString(ref StringBuffer, false, 0);
						StoreFile.Description = StringBuffer;
						stream.ReadString(ref StringBuffer, false, 0);
						StoreFile.DatabaseName = StringBuffer;
						stream.ReadString(ref StringBuffer, false, 0);
						StoreFile.DatabasePath = StringBuffer;
						StoreFile.CreatedOn = stream.ReadLargeInt();
						stream.ReadString(ref StringBuffer, false, 0);
						StoreFile.CreatedBy = StringBuffer;
						StoreFile.CompressionLevel = stream.ReadInteger();
						StoreFile.NumTables = stream.ReadInteger();
						if (StoreFile.NumTables > 4096)
						{
							StoreFile.NumTables = 0;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.RaiseAbortException("Invalid update file");
						}
						else
						{
							int Index = 0;
							int LastIndex = StoreFile.NumTables - 1;
							if (Index <= LastIndex)
							{
								LastIndex++;
								do
								{
									string TableName = "";
									stream.ReadString(ref TableName, false, 0);
									stream.ReadLargeInt();
									long RowCount = stream.ReadLargeInt();
									StoreFile.Tables[Index] = TableName + "\t" + Evberel.TelriTia.Data.Engine.Units.edbstring.@IntToString(RowCount);
									Index++;
								}
								while (Index != LastIndex);
							}
						}
						result = true;
					}
					finally
					{
						{object Temp = stream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); stream = Temp as Evberel.TelriTia.Data.Engine.TEDBMemoryStream;}
					}
				}
				catch (Exception Caught)
				{
					object E = Caught is RuntimeWrappedException ? ((RuntimeWrappedException)Caught).WrappedException : Caught;
					Borland.Delphi.Units.System.ExceptionObject = E;
					StoreFile.FileType = Evberel.TelriTia.Data.Engine.TEDBFileItemType.fiInvalid;
					StoreFile.CreatedOn = FileStream.Created;
					StoreFile.ModifiedOn = FileStream.Modified;
					StoreFile.Size = FileStream.Size;
					result = true;
					Borland.Delphi.Units.System.ExceptionObject = null;
				}
			}
			else
			{
				// Files with any other extension are still listed, marked fiInvalid, with file
				// system metadata only.
				StoreFile.FileType = Evberel.TelriTia.Data.Engine.TEDBFileItemType.fiInvalid;
				StoreFile.CreatedOn = FileStream.Created;
				StoreFile.ModifiedOn = FileStream.Modified;
				StoreFile.Size = FileStream.Size;
				result = true;
			}
		}
		finally
		{
			FileStream.UnlockStream();
		}
		return result;
	}

	/// <summary>
	/// Ends any transfer left open before a new one starts or the store closes. A pending read is
	/// just dropped; a pending write is cancelled, which deletes its partial file.
	/// </summary>
	internal void CheckFileStream()
	{
		if (FReading)
		{
			CancelReadFile();
		}
		else
		{
			if (FWriting)
			{
				CancelWriteFile();
			}
		}
	}

	/// <summary>
	/// Raises error 402, naming the store type, the store name and the operation that needed the
	/// store open.
	/// </summary>
	protected internal virtual void NotOpenError(string OperationName)
	{
		throw new Evberel.TelriTia.Data.Engine.EEDBException(402, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s must be open in order to perform this operation (%s)", new string[]{Store.TypeName, Store.Name, OperationName}));
	}

	protected internal void CheckOpened(string OperationName)
	{
		if (!Opened)
		{
			NotOpenError(OperationName);
		}
	}

	/// <summary>
	/// Raises error 403 for an operation that was attempted on a read-only store.
	/// </summary>
	protected internal virtual void ReadOnlyError(string OperationName)
	{
		throw new Evberel.TelriTia.Data.Engine.EEDBException(403, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s is read-only and this operation cannot be performed (%s)", new string[]{Store.TypeName, Store.Name, OperationName}));
	}

	/// <summary>
	/// Raises error 401 when the store directory is missing and could not be created.
	/// </summary>
	protected internal virtual void PathError(string Path)
	{
		throw new Evberel.TelriTia.Data.Engine.EEDBException(401, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The path specified for the %s %s does not exist (%s)", new string[]{Store.TypeName, Store.Name, Path}));
	}

	protected internal void CheckNotReadOnly(string OperationName)
	{
		if (FStore.ReadOnly)
		{
			ReadOnlyError(OperationName);
		}
	}

	/// <summary>
	/// Makes sure the store directory exists, creating it if needed. If creation fails, PathError
	/// is raised.
	/// </summary>
	protected internal virtual void InternalOpen()
	{
		if (!FFileManager.PathExists(GetFullPath()))
		{
			if (!FFileManager.CreatePath(GetFullPath()))
			{
				PathError(GetFullPath());
			}
		}
	}

	/// <summary>
	/// The only local cleanup on close is ending a pending read or write transfer.
	/// </summary>
	protected internal virtual void InternalClose()
	{
		CheckFileStream();
	}

	/// <summary>
	/// A relative store path is resolved against the session's configuration path; an absolute path
	/// is used as it is. Example: ConfigPath "C:\cfg" and Path "bk" give "C:\cfg\bk".
	/// </summary>
	protected internal string GetFullPath()
	{
		string result = default;
		if (Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IsRelativePath(FStore.Path))
		{
			result = Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(FSessionManager.Settings.ConfigPath) + FStore.Path;
		}
		else
		{
			result = FStore.Path;
		}
		return result;
	}

	public TEDBLocalStoreManager(Evberel.TelriTia.Data.Engine.TEDBStore StoreToManage, Evberel.TelriTia.Data.Engine.TEDBFileManager FileManagerToUse, Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager SessionManagerToUse)
	{
		FStore = StoreToManage;
		FFileManager = FileManagerToUse;
		FSessionManager = SessionManagerToUse;
	}

	/// <summary>
	/// Close(true) forces a full close whatever the use count. base.Dispose runs even if Close
	/// throws, and Disposed_ makes later calls do nothing.
	/// </summary>
	public override void Dispose()
	{
		if (!Disposed_)
		{
			try
			{
				Close(true);
			}
			finally
			{
				base.Dispose();
			}
			Disposed_ = true;
		}
	}

	[Browsable(false)]
	public Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager SessionManager
	{
		get
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager result = FSessionManager;
			return result;
		}
	}

	[Browsable(false)]
	public Evberel.TelriTia.Data.Engine.TEDBStore Store
	{
		get
		{
			Evberel.TelriTia.Data.Engine.TEDBStore result = FStore;
			return result;
		}
	}

	[Browsable(false)]
	public Evberel.TelriTia.Data.Engine.TEDBFileManager FileManager
	{
		get
		{
			Evberel.TelriTia.Data.Engine.TEDBFileManager result = FFileManager;
			return result;
		}
	}

	[Browsable(false)]
	public Evberel.TelriTia.Data.Engine.TEDBFileStream FileStream
	{
		get
		{
			Evberel.TelriTia.Data.Engine.TEDBFileStream result = FFileStream;
			return result;
		}
	}

	/// <summary>
	/// ltNone takes no lock and returns false. Any other type is passed to the session's lock
	/// manager for this store with -1 as the third argument, and that call's result is returned.
	/// </summary>
	public bool LockStore(Evberel.TelriTia.Data.Engine.TEDBLockType StoreLockType)
	{
		bool result = false;
		if (StoreLockType != Evberel.TelriTia.Data.Engine.TEDBLockType.ltNone)
		{
			result = FSessionManager.LockManager.LockObject(FStore, StoreLockType, -1);
		}
		return result;
	}

	/// <summary>
	/// Mirror of LockStore: ltNone releases nothing.
	/// </summary>
	public void UnlockStore(Evberel.TelriTia.Data.Engine.TEDBLockType StoreLockType)
	{
		if (StoreLockType != Evberel.TelriTia.Data.Engine.TEDBLockType.ltNone)
		{
			FSessionManager.LockManager.UnlockObject(FStore, StoreLockType);
		}
	}

	/// <summary>
	/// The lock is taken on every call, even when the store is already open. Only the first open
	/// runs InternalOpen and base.Open. If either throws, the lock just taken is released, the
	/// exception is rethrown and the use count stays unchanged.
	/// </summary>
	public override void Open(Evberel.TelriTia.Data.Engine.TEDBLockType StoreLockType = Evberel.TelriTia.Data.Engine.TEDBLockType.ltNone)
	{
		LockStore(StoreLockType);
		if (!Opened)
		{
			try
			{
				InternalOpen();
				base.Open(StoreLockType);
			}
			catch (Exception Caught)
			{
				object E = Caught is RuntimeWrappedException ? ((RuntimeWrappedException)Caught).WrappedException : Caught;
				Borland.Delphi.Units.System.ExceptionObject = E;
				UnlockStore(StoreLockType);
				throw;
			}
		}
		FUseCount++;
	}

	/// <summary>
	/// Each call lowers the use count. Example: after two Opens, the first Close leaves the count
	/// at 1 and the store open; the second drops it to 0 and closes. ForceClose closes at once.
	/// Failures go to the session's HandleException with code 39 and are then rethrown.
	/// </summary>
	public override void Close(bool ForceClose = false)
	{
		if (!FClosing)
		{
			FClosing = true;
			try
			{
				if (Opened)
				{
					try
					{
						if (FUseCount > 0)
						{
							FUseCount--;
						}
						if (ForceClose || FUseCount == 0)
						{
							try
							{
								InternalClose();
								base.Close(ForceClose);
								// Releases the exclusive lock if the store's lock state has the
								// exclusive bit set, and the shared lock otherwise.
								if ((FStore.LockState & Evberel.TelriTia.Data.Engine.TEDBLockStates.lsExclusiveLocked) != 0)
								{
									UnlockStore(Evberel.TelriTia.Data.Engine.TEDBLockType.ltExclusive);
								}
								else
								{
									UnlockStore(Evberel.TelriTia.Data.Engine.TEDBLockType.ltShared);
								}
							}
							finally
							{
								// The count is zeroed even if closing throws, so the next Open
								// starts from a clean count.
								FUseCount = 0;
							}
						}
					}
					catch (Exception E)
					{
						Borland.Delphi.Units.System.ExceptionObject = E;
						FSessionManager.HandleException(E, 39);
						throw;
					}
				}
			}
			finally
			{
				FClosing = false;
			}
		}
	}

	/// <summary>
	/// Held under an exclusive lock. It only touches disk for stLocalPath stores whose directory
	/// exists. Unless KeepContents is set, it lists every file, deletes each one, clears FilesList
	/// and removes the directory. With KeepContents nothing on disk changes.
	/// </summary>
	public virtual void Drop(bool KeepContents = false)
	{
		LockStore(Evberel.TelriTia.Data.Engine.TEDBLockType.ltExclusive);
		try
		{
			if (FStore.StoreType == Evberel.TelriTia.Data.Engine.TEDBStoreType.stLocalPath && FFileManager.PathExists(GetFullPath()))
			{
				if (!KeepContents)
				{
					RefreshFiles("*.*");
					int Index = 0;
					int LastIndex = FilesList.NumStoreFiles - 1;
					if (Index <= LastIndex)
					{
						LastIndex++;
						do
						{
							FFileManager.DeleteFile(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + FilesList.StoreFiles[Index].Name);
							Index++;
						}
						while (Index != LastIndex);
					}
					FilesList.Clear();
					FFileManager.DeletePath(GetFullPath());
				}
			}
		}
		finally
		{
			UnlockStore(Evberel.TelriTia.Data.Engine.TEDBLockType.ltExclusive);
		}
	}

	/// <summary>
	/// Only the store's name changes, under an exclusive lock; the directory on disk is left alone.
	/// </summary>
	public virtual void Rename(string NewName)
	{
		LockStore(Evberel.TelriTia.Data.Engine.TEDBLockType.ltExclusive);
		try
		{
			FStore.Name = NewName;
		}
		finally
		{
			UnlockStore(Evberel.TelriTia.Data.Engine.TEDBLockType.ltExclusive);
		}
	}

	/// <summary>
	/// Rebuilds FilesList from the files in the store directory that match the pattern. Each file
	/// is opened and classified by LoadFileInformation. A file that fails to open or parse is left
	/// out of the list and its record is freed, without raising.
	/// </summary>
	public override void RefreshFiles([In] string FilesToList = "*.*")
	{
		FilesList.Clear();
		Evberel.TelriTia.Data.Engine.TEDBStringsList FileNames = new Evberel.TelriTia.Data.Engine.TEDBStringsList();
		try
		{
			FFileManager.GetFileNames(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + FilesToList, true, FileNames);
			int Index = 0;
			int LastIndex = FileNames.Count - 1;
			if (Index <= LastIndex)
			{
				LastIndex++;
				do
				{
					Evberel.TelriTia.Data.Engine.TEDBStoreFile SFile = new Evberel.TelriTia.Data.Engine.TEDBStoreFile();
					SFile.Name = FileNames.Strings[Index];
					try
					{
						Evberel.TelriTia.Data.Engine.TEDBFileStream fs = FFileManager.OpenFile(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + SFile.Name, false, true, false);
						try
						{
							if (LoadFileInformation(SFile, fs))
							{
								FilesList.AddStoreFile(SFile);
							}
							else
							{
								{object Temp = SFile; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); SFile = Temp as Evberel.TelriTia.Data.Engine.TEDBStoreFile;}
							}
						}
						finally
						{
							{object Temp = fs; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); fs = Temp as Evberel.TelriTia.Data.Engine.TEDBFileStream;}
						}
					}
					catch (Exception Caught)
					{
						object E = Caught is RuntimeWrappedException ? ((RuntimeWrappedException)Caught).WrappedException : Caught;
						Borland.Delphi.Units.System.ExceptionObject = E;
						{object Temp = SFile; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); SFile = Temp as Evberel.TelriTia.Data.Engine.TEDBStoreFile;}
						Borland.Delphi.Units.System.ExceptionObject = null;
					}
					Index++;
				}
				while (Index != LastIndex);
			}
		}
		finally
		{
			{object Temp = FileNames; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); FileNames = Temp as Evberel.TelriTia.Data.Engine.TEDBStringsList;}
		}
	}

	/// <summary>
	/// Cancels any pending transfer, opens the file in the store directory and returns its size, so
	/// the caller knows how many bytes to request through ReadFile.
	/// </summary>
	public override long BeginReadFile(string FileToRead)
	{
		long result = 0;
		CheckFileStream();
		FFileStream = FFileManager.OpenFile(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + FileToRead, false, true, false);
		result = FFileStream.Size;
		FReading = true;
		return result;
	}

	/// <summary>
	/// Copies up to BytesToRead bytes from the open file into DestStream and returns how many were
	/// actually copied. Only valid between BeginReadFile and EndReadFile or CancelReadFile.
	/// </summary>
	public override int ReadFile(Evberel.TelriTia.Data.Engine.TEDBMemoryStream DestStream, int BytesToRead)
	{
		int result = 0;
		result = DestStream.CopyFromStream(FFileStream, BytesToRead);
		return result;
	}

	/// <summary>
	/// Frees the read stream; FReading is cleared in the finally so a failing free still ends the
	/// transfer.
	/// </summary>
	public override void CancelReadFile()
	{
		try
		{
			{object Temp = FFileStream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); FFileStream = Temp as Evberel.TelriTia.Data.Engine.TEDBFileStream;}
		}
		finally
		{
			FReading = false;
		}
	}

	/// <summary>
	/// Normal end of a read; it frees the stream exactly as CancelReadFile does.
	/// </summary>
	public override void EndReadFile()
	{
		try
		{
			{object Temp = FFileStream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); FFileStream = Temp as Evberel.TelriTia.Data.Engine.TEDBFileStream;}
		}
		finally
		{
			FReading = false;
		}
	}

	/// <summary>
	/// Cancels any pending transfer and creates the target file in the store directory. WriteFile
	/// then appends to it until EndWriteFile or CancelWriteFile.
	/// </summary>
	public override void BeginWriteFile(string FileToWrite)
	{
		CheckFileStream();
		FFileStream = FFileManager.CreateFile(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + FileToWrite, true, false, false);
		FWriting = true;
	}

	public override int WriteFile(Evberel.TelriTia.Data.Engine.TEDBMemoryStream SourceStream, int BytesToWrite)
	{
		int result = 0;
		result = SourceStream.CopyToStream(FFileStream, BytesToWrite);
		return result;
	}

	/// <summary>
	/// The file name is saved before the stream is freed, because it is read from the stream. The
	/// partial file is then deleted so an aborted write leaves nothing behind.
	/// </summary>
	public override void CancelWriteFile()
	{
		try
		{
			if (FFileStream != null)
			{
				string FileName = FFileStream.FileName;
				{object Temp = FFileStream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); FFileStream = Temp as Evberel.TelriTia.Data.Engine.TEDBFileStream;}
				if (FFileManager.FileExists(FileName, false))
				{
					FFileManager.DeleteFile(FileName);
				}
			}
		}
		finally
		{
			FWriting = false;
		}
	}

	/// <summary>
	/// Normal end of a write: the stream is freed and the file is kept.
	/// </summary>
	public override void EndWriteFile()
	{
		try
		{
			{object Temp = FFileStream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); FFileStream = Temp as Evberel.TelriTia.Data.Engine.TEDBFileStream;}
		}
		finally
		{
			FWriting = false;
		}
	}

	/// <summary>
	/// Copies a store file to a new name in the same directory in 64 KiB chunks, reporting status
	/// and progress through the session. If the copy is cancelled by the progress check or fails,
	/// the new file is deleted and the source is left untouched.
	/// </summary>
	public override void CopyFile(string FileToCopy, string NewFileName)
	{
		int BytesRead = 0;
		long Start = 0;
		bool Success = false;
		long Size = 0;
		Evberel.TelriTia.Data.Engine.TEDBFileStream fs = FFileManager.OpenFile(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + FileToCopy, false, true, false);
		try
		{
			Success = true;
			Evberel.TelriTia.Data.Engine.TEDBFileStream NewStream = FFileManager.CreateFile(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + NewFileName, true, false, false);
			try
			{
				FSessionManager.CopyFileStatus(Evberel.TelriTia.Data.Engine.TEDBStoreFileStatus.stCopyingFile, FStore, NewFileName);
				try
				{
					FSessionManager.StartProgress();
					try
					{
						Evberel.TelriTia.Data.Engine.TEDBMemoryStream CopyStream = new Evberel.TelriTia.Data.Engine.TEDBMemoryStream(FSessionManager.Settings.CharacterSet);
						try
						{
							CopyStream.Size = 65536;
							Size = fs.Size;
							Start = 0;
							// An empty source never enters the loop, so Success stays true and an
							// empty copy is kept; this also avoids dividing by a zero Size.
							while (Success && Start < Size)
							{
								CopyStream.Position = 0;
								BytesRead = CopyStream.CopyFromStream(fs, 65536);
								if (BytesRead == 0)
								{
									FSessionManager.StoreReadError(FStore, FileToCopy);
								}
								Start += BytesRead;
								// Progress is a percentage of bytes copied so far. Example: 65536
								// of 262144 bytes gives 25. When CheckProgressInterval returns
								// false, the loop stops after writing the current chunk and the
								// copy counts as cancelled.
								Success = FSessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.apv(((double) Start) / ((double) Size) * 100));
								CopyStream.Position = 0;
								int BytesWritten = CopyStream.CopyToStream(NewStream, BytesRead);
								if (BytesWritten != BytesRead)
								{
									FSessionManager.StoreWriteError(FStore, NewFileName);
								}
							}
						}
						finally
						{
							{object Temp = CopyStream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); CopyStream = Temp as Evberel.TelriTia.Data.Engine.TEDBMemoryStream;}
						}
					}
					finally
					{
						FSessionManager.EndProgress();
					}
					if (Success)
					{
						FSessionManager.CopyFileStatus(Evberel.TelriTia.Data.Engine.TEDBStoreFileStatus.stCopiedFile, FStore, FileToCopy);
					}
					else
					{
						FSessionManager.CopyFileStatus(Evberel.TelriTia.Data.Engine.TEDBStoreFileStatus.stCopyCancelled, FStore, FileToCopy);
					}
				}
				catch (Exception Caught)
				{
					object E = Caught is RuntimeWrappedException ? ((RuntimeWrappedException)Caught).WrappedException : Caught;
					Borland.Delphi.Units.System.ExceptionObject = E;
					Success = false;
					FSessionManager.CopyFileStatus(Evberel.TelriTia.Data.Engine.TEDBStoreFileStatus.stCopyCancelled, FStore, FileToCopy);
					throw;
				}
			}
			finally
			{
				{object Temp = NewStream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); NewStream = Temp as Evberel.TelriTia.Data.Engine.TEDBFileStream;}
				// Runs after the new stream is freed, so the partial destination can be deleted on
				// cancel or failure.
				if (!Success)
				{
					if (FFileManager.FileExists(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + NewFileName, false))
					{
						FFileManager.DeleteFile(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + NewFileName);
					}
				}
			}
		}
		finally
		{
			{object Temp = fs; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Temp); fs = Temp as Evberel.TelriTia.Data.Engine.TEDBFileStream;}
		}
	}

	public override void RenameFile(string FileToRename, string NewFileName)
	{
		FFileManager.RenameFile(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + FileToRename, Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + NewFileName);
	}

	public override void DeleteFile(string FileToDelete)
	{
		if (FFileManager.FileExists(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + FileToDelete, false))
		{
			FFileManager.DeleteFile(Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(GetFullPath()) + FileToDelete);
		}
	}

	/// <summary>
	/// Builds a file root from the computer name, process ID, thread ID and tick count, followed by
	/// Prefix and a counter, passed through MakeValidIdentifier. The counter starts at 1 and goes
	/// up while a file with that root plus FileExt exists. Example: if root...1 plus FileExt
	/// exists, root...2 is tried next.
	/// </summary>
	public string GetUniqueFileRoot(string Prefix, string FileExt)
	{
		string result = default;
		int FileNumber = 1;
		Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager Session;
		Session = FSessionManager;
		string Root = Session.EngineManager.Environment.ComputerName + Evberel.TelriTia.Data.Engine.Units.edbstring.@IntToString(Session.EngineManager.Environment.ProcessID) + Evberel.TelriTia.Data.Engine.Units.edbstring.@IntToString(Session.EngineManager.Environment.ThreadID) + Evberel.TelriTia.Data.Engine.Units.edbstring.@IntToString((long)Session.EngineManager.Environment.TickCount);
		while (true)
		{
			result = Evberel.TelriTia.Data.Engine.Units.edbstring.MakeValidIdentifier(Root + Prefix + Evberel.TelriTia.Data.Engine.Units.edbstring.@IntToString(FileNumber));
			if (!FFileManager.FileExists(result + FileExt, false))
			{
				break;
			}
			FileNumber++;
		}
		return result;
	}

	/// <summary>
	/// Runs the class constructor of the edblocal unit type before this class is first used.
	/// </summary>
	static TEDBLocalStoreManager()
	{
		RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
	}

	/// <summary>
	/// Factory for this class. Its static constructor creates the shared akg instance, and xg
	/// builds a new TEDBLocalStoreManager from the store, file manager and session passed in.
	/// </summary>
	[ComVisible(false)]
	[CLSCompliant(false)]
	public class ns : kb
	{
		public static Evberel.TelriTia.Data.Engine.TEDBLocalStoreManager.ns akg;
		
		public ns() : base()
		{
			FInstanceTypeHandle = typeof(TEDBLocalStoreManager).TypeHandle;
			FClassParent = Evberel.TelriTia.Data.Engine.TEDBStoreManager.kb.agp;
		}

		static ns()
		{
			akg = new Evberel.TelriTia.Data.Engine.TEDBLocalStoreManager.ns();
			RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalStoreManager).TypeHandle);
		}

		public override object xg(Evberel.TelriTia.Data.Engine.TEDBStore StoreToManage, Evberel.TelriTia.Data.Engine.TEDBFileManager FileManagerToUse, Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager SessionManagerToUse)
		{
			object result = new Evberel.TelriTia.Data.Engine.TEDBLocalStoreManager(StoreToManage, FileManagerToUse, SessionManagerToUse);
			return result;
		}
	}
}

}
