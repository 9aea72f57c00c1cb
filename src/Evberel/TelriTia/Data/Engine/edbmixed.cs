/*
 * Provides a store whose files are held on a remote server while the store itself is opened
 * through a local session. The session manager here builds a mixed store manager for stores of
 * type 2 and otherwise falls back to the base store manager. Opening a mixed store copies the
 * local session's settings onto a private remote session and logs in with the store's connection
 * details. It then opens the named remote store with a shared lock, and closing reverses these
 * steps. Every file operation is forwarded to that remote store manager, so none of them work
 * until the store is open.
 */
using System;
using System.Runtime.InteropServices;
using Evberel;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbmixed")]
	public class TEDBMixedStoreManager : TEDBLocalStoreManager
	{
		/// <summary>
		/// Class reference for TEDBMixedStoreManager; its single Instance is built by the static
		/// constructor, which then runs the outer class's static constructor.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaClass : TEDBLocalStoreManager.ns
		{
			public static MetaClass Instance;
			
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBMixedStoreManager).TypeHandle;
				FClassParent = TEDBLocalStoreManager.ns.akg;
			}
			
			static MetaClass()
			{
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMixedStoreManager).TypeHandle);
			}
			
			public override object xg(TEDBStore StoreToManage, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
			{
				object Result = new TEDBMixedStoreManager(StoreToManage, FileManagerToUse, SessionManagerToUse);
				return Result;
			}
			
		}
		
		/// <summary>
		/// Private remote session, created in the constructor and freed in Dispose; it is opened
		/// and logged in by LoginToRemoteStore and closed by LogoutFromRemoteStore.
		/// </summary>
		internal TEDBRemoteSessionManager FRemoteSessionManager;
		
		/// <summary>
		/// Session behaviour comes from the local session, while compression, the encryption flag
		/// and connection details come from the remote store definition. Any failure closes the
		/// remote session before the exception is rethrown.
		/// </summary>
		internal void LoginToRemoteStore(TEDBStore RemoteStore)
		{
			try
			{
				TEDBRemoteSessionManager _0_ = this.FRemoteSessionManager;
				_0_.KeepTablesOpen = this.SessionManager.KeepTablesOpen;
				_0_.RowLockProtocol = this.SessionManager.RowLockProtocol;
				_0_.RowLockRetries = this.SessionManager.RowLockRetries;
				_0_.RowLockWait = this.SessionManager.RowLockWait;
				_0_.DetectRowChanges = this.SessionManager.DetectRowChanges;
				_0_.FlushWrites = this.SessionManager.FlushWrites;
				_0_.ProgressInterval = this.SessionManager.ProgressInterval;
				_0_.Settings.CharacterSet = this.SessionManager.Settings.CharacterSet;
				_0_.Compression = RemoteStore.Compression;
				// The store's signature and encryption password override the local session's
				// values only when non-empty; for example, a store with an empty signature uses
				// the local session's signature.
				if (!System.String.IsNullOrEmpty(RemoteStore.Signature))
				{
					_0_.Settings.Signature = RemoteStore.Signature;
				}
				else
				{
					_0_.Settings.Signature = this.SessionManager.Settings.Signature;
				}

				_0_.Encrypted = RemoteStore.Encrypted;
				if (!System.String.IsNullOrEmpty(RemoteStore.EncryptionPassword))
				{
					_0_.Settings.CommsEncryptionPassword = RemoteStore.EncryptionPassword;
				}
				else
				{
					_0_.Settings.CommsEncryptionPassword = this.SessionManager.Settings.CommsEncryptionPassword;
				}

				_0_.Host = RemoteStore.HostName;
				_0_.Address = RemoteStore.Address;
				_0_.Port = RemoteStore.Port;
				_0_.Service = RemoteStore.Service;
				_0_.Timeout = RemoteStore.Timeout;
				_0_.Ping = RemoteStore.Ping;
				_0_.PingInterval = RemoteStore.PingInterval;
				// The client identifier is the computer name, a colon and the process ID; for
				// example, process 1234 on machine HOST gives HOST:1234.
				_0_.Open(System.String.Concat(_0_.EngineManager.Environment.ComputerName, ":", edbstring.IntToString(_0_.EngineManager.Environment.ProcessID)), this.SessionManager.Name, this.SessionManager.Description);
				_0_.Login(RemoteStore.UserName, RemoteStore.Password);
			}
			catch (Exception E)
			{
				object WrappedException = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) E).WrappedException : E;
				Borland.Delphi.Units.System.aps = WrappedException;
				this.FRemoteSessionManager.Close();
				throw;
			}
		}
		
		internal void LogoutFromRemoteStore()
		{
			{
				TEDBRemoteSessionManager _0_ = this.FRemoteSessionManager;
				_0_.Logout();
				_0_.Close();
			}
		}
		
		/// <summary>
		/// Remote store opened by InternalOpen; it stays null until then, and every file method
		/// below dereferences it.
		/// </summary>
		internal TEDBStoreManager FRemoteStoreManager;
		
		/// <summary>
		/// Logs in first, then opens the remote store with a shared lock; if that open fails, the
		/// session is logged out and closed before the exception is rethrown.
		/// </summary>
		protected internal override void InternalOpen()
		{
			LoginToRemoteStore(Store);
			try
			{
				FRemoteStoreManager = this.FRemoteSessionManager.OpenStore(Store.RemoteStore, TEDBLockType.ltShared, false);
			}
			catch (Exception E)
			{
				object WrappedException = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) E).WrappedException : E;
				Borland.Delphi.Units.System.aps = WrappedException;
				LogoutFromRemoteStore();
				throw;
			}
		}
		
		/// <summary>
		/// The remote store is closed only if it was opened, with the field passed by ref; logout
		/// and close of the session happen either way.
		/// </summary>
		protected internal override void InternalClose()
		{
			if (FRemoteStoreManager != null)
			{
				FRemoteSessionManager.CloseStore(ref FRemoteStoreManager);
			}

			LogoutFromRemoteStore();
		}
		
		public TEDBMixedStoreManager(TEDBStore StoreToManage, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse) : base(StoreToManage, FileManagerToUse, SessionManagerToUse)
		{
			// The remote session is built on the same engine manager as the local session.
			FRemoteSessionManager = new TEDBRemoteSessionManager(SessionManagerToUse.EngineManager, false);
		}
		
		public override void Dispose()
		{
			if (!Disposed_)
			{
				{
					object ObjectToFree = FRemoteSessionManager;
					// FreeAndNil takes an object by ref, so the field is copied to a local and the
					// result written back.
					edbcommon.FreeAndNil(ref ObjectToFree);
					FRemoteSessionManager = ObjectToFree as TEDBRemoteSessionManager;
				}

				base.Dispose();
				this.Disposed_ = true;
			}
		}
		
		public override void RefreshFiles([In, Optional, DefaultParameterValue("*.*")] string FilesToList)
		{
			// Refreshes the remote listing, then copies it into this manager's FilesList so
			// callers read it here.
			FRemoteStoreManager.RefreshFiles(FilesToList);
			FilesList.Assign(FRemoteStoreManager.FilesList);
		}
		
		/// <summary>
		/// File reads and writes pass straight through; this class keeps no read or write state of
		/// its own.
		/// </summary>
		public override long BeginReadFile([In] string FileToRead)
		{
			long Result = (long) 0;
			Result = FRemoteStoreManager.BeginReadFile(FileToRead);
			return Result;
		}
		
		public override int ReadFile(TEDBMemoryStream DestStream, int BytesToRead)
		{
			int Result = (int) 0;
			Result = FRemoteStoreManager.ReadFile(DestStream, BytesToRead);
			return Result;
		}
		
		public override void CancelReadFile()
		{
			FRemoteStoreManager.CancelReadFile();
		}
		
		public override void EndReadFile()
		{
			FRemoteStoreManager.EndReadFile();
		}
		
		public override void BeginWriteFile([In] string FileToWrite)
		{
			FRemoteStoreManager.BeginWriteFile(FileToWrite);
		}
		
		public override int WriteFile(TEDBMemoryStream SourceStream, int BytesToWrite)
		{
			int Result = (int) 0;
			Result = FRemoteStoreManager.WriteFile(SourceStream, BytesToWrite);
			return Result;
		}
		
		public override void CancelWriteFile()
		{
			FRemoteStoreManager.CancelWriteFile();
		}
		
		public override void EndWriteFile()
		{
			FRemoteStoreManager.EndWriteFile();
		}
		
		public override void CopyFile([In] string FileToCopy, [In] string NewFileName)
		{
			FRemoteStoreManager.CopyFile(FileToCopy, NewFileName);
		}
		
		public override void RenameFile([In] string FileToRename, [In] string NewFileName)
		{
			FRemoteStoreManager.RenameFile(FileToRename, NewFileName);
		}
		
		public override void DeleteFile([In] string FileToDelete)
		{
			FRemoteStoreManager.DeleteFile(FileToDelete);
		}
		
		static TEDBMixedStoreManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbmixed).TypeHandle);
		}
	}
	
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbmixed")]
	public class TEDBMixedSessionManager : TEDBLocalSessionManager
	{
		/// <summary>
		/// Class reference for TEDBMixedSessionManager; the static constructor creates the single
		/// aoc instance and then runs the outer class's static constructor.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class rp : TEDBLocalSessionManager.no
		{
			public static rp aoc;
			
			public rp()
			{
				FInstanceTypeHandle = typeof(TEDBMixedSessionManager).TypeHandle;
				FClassParent = TEDBLocalSessionManager.no.akc;
			}
			
			static rp()
			{
				aoc = new rp();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMixedSessionManager).TypeHandle);
			}
			
			/// <summary>
			/// Factory used through the class reference: it passes all three arguments to the
			/// TEDBMixedSessionManager constructor.
			/// </summary>
			public override object xg(TEDBEngineManager EngineManagerToUse, [Optional, DefaultParameterValue(false)] bool AcquireLock, [Optional, DefaultParameterValue(true)] bool CreateConfigInformation)
			{
				object Result = new TEDBMixedSessionManager(EngineManagerToUse, AcquireLock, CreateConfigInformation);
				return Result;
			}
			
		}
		
		/// <summary>
		/// Only StoreType 2 gets a mixed store manager, with a file manager from the engine manager
		/// that honours the LargeFileSupport setting; other store types use the base
		/// implementation.
		/// </summary>
		protected internal override TEDBLocalStoreManager CreateStoreManager(TEDBStore Store)
		{
			TEDBLocalStoreManager Result = null;
			if (Store.StoreType == 2)
			{
				Result = new TEDBMixedStoreManager(Store, EngineManager.GetFileManagerForStore(Store, Settings.LargeFileSupport), this);
				
			}
			else
			{
				Result = base.CreateStoreManager(Store);
			}

			return Result;
		}
		
		static TEDBMixedSessionManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbmixed).TypeHandle);
		}
		
		public TEDBMixedSessionManager(TEDBEngineManager EngineManagerToUse, [Optional, DefaultParameterValue(false)] bool AcquireLock, [Optional, DefaultParameterValue(true)] bool CreateConfigInformation)
		: base(EngineManagerToUse, AcquireLock, CreateConfigInformation)
		{
		}
	}
}
