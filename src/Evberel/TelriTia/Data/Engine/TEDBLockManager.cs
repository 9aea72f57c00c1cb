/*
 * Coordinates locking among sessions that share one lock file through byte-range locks on a stream
 * obtained from the file manager. Open prepares the file with InternalOpen and then claims a
 * session slot, which is one locked byte. Close gives the slot back before it frees the stream.
 * LockObject and UnlockObject check and update an object's LockState and then call ReadLock,
 * WriteLock, ReadUnlock or WriteUnlock. Read-style locks take one byte per session at the object's
 * offset. Write-style locks take the object's whole range. When the managed config object is
 * read-only or temporary, every file lock is skipped and reported as successful.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblockmgr")]
	public abstract class TEDBLockManager : System.IDisposable
	{
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class kg : Borland.Delphi.TClass
		{
			
			/// <summary>
			/// The single instance, created by the static constructor below.
			/// </summary>
			public static TEDBLockManager.kg agu;
			
			public kg()
			{
				FInstanceTypeHandle = typeof(TEDBLockManager).TypeHandle;
			}
			
			/// <summary>
			/// Returns null here and builds nothing.
			/// </summary>
			public virtual object Create(TEDBLockableConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse)
			{
				object result = null;
				return result;
			}

			/// <summary>
			/// Class-reference constructor of the configuration lock manager; null here for the
			/// abstract manager.
			/// </summary>
			public virtual object xg(TEDBLockableConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
			{
				object result = null;
				return result;
			}

			/// <summary>
			/// Class-reference constructor of a database lock manager; null here for the abstract
			/// manager.
			/// </summary>
			public virtual object xg(TEDBLockableConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse)
			{
				object result = null;
				return result;
			}
			
			/// <summary>
			/// Creates agu and then forces TEDBLockManager's own static constructor to run.
			/// </summary>
			static kg()
			{
				agu = new TEDBLockManager.kg();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBLockManager).TypeHandle);
			}
			
		}

		/// <summary>
		/// Its ReadOnly and Temporary flags decide whether any file lock is taken at all, and
		/// InternalOpen may set its ReadOnly.
		/// </summary>
		internal TEDBLockableConfigObject FConfigObject;
		
		internal TEDBFileManager FFileManager;
		
		/// <summary>
		/// Starts as "edb.lock" and cannot change while the manager is opened.
		/// </summary>
		internal string FFileName;
		
		internal TEDBFileStream FFileStream;
		
		/// <summary>
		/// The setter caps it at MaxSessionCount, and forward slot search uses it as its upper
		/// bound.
		/// </summary>
		internal int FLicensedSessionCount;
		
		/// <summary>
		/// When true, slot search counts down from MaxSessionCount and ignores the licensed count.
		/// </summary>
		internal bool FReverseLockSlot;
		
		internal bool FOpened;

		/// <summary>
		/// Ignored while opened, so the name always matches the stream that is open.
		/// </summary>
		internal void SetFileName([In] string Value)
		{
			if (!(FOpened))
			{
				FFileName = Value;
			}
		}
		
		/// <summary>
		/// Example: 10000 is stored as 4096, and 3 stays 3. A zero or negative value makes
		/// FindSessionLockSlot fail at once.
		/// </summary>
		internal void SetLicensedSessionCount(int Value)
		{
			FLicensedSessionCount = edbmath.Min(Value, MaxSessionCount());
		}
		
		
		protected internal virtual string GetFullFileName()
		{
			string result = FFileName;
			
			return result;
		}
		
		
		/// <summary>
		/// Always throws an EEDBException with code 504, with Count put in for %s.
		/// FindSessionLockSlot depends on this throw to leave its loops.
		/// </summary>
		protected internal virtual void MaxSessionError(int Count)
		{
			int ErrorCode = 504;
			
			string Format = "The maximum number of concurrent sessions (%s) has been reached";
			
			string[] A = new string[1];
			A[0] = edbstring.IntToString(Count);
			
			throw new EEDBException(ErrorCode, edbstring.FormatString(Format, A));
		}
		
		/// <summary>
		/// Upper limit for both slot numbers and the licensed session count.
		/// </summary>
		protected internal virtual int MaxSessionCount()
		{
			int result = 4096;
			
			return result;
		}
		
		
		/// <summary>
		/// A temporary config creates no file and leaves FFileStream null. If the file is missing
		/// and cannot be created, the error is swallowed and the config becomes ReadOnly, which
		/// turns later locks into no-ops. An existing file passes its read-only mark on, unless the
		/// config is read-only already.
		/// </summary>
		protected internal virtual void InternalOpen()
		{
			if (!(FConfigObject.Temporary))
			{
				if (!(FFileManager.FileExists(FullFileName, true)))
				{
					try
					{
						FFileStream = FFileManager.CreateFile(FullFileName, false, false, true);
					}
					catch (Exception E)
					{
						object ExceptionObject = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
						Borland.Delphi.Units.System.CurrentException = ExceptionObject;
						ConfigObject.ReadOnly = true;
						Borland.Delphi.Units.System.CurrentException = null;
					}
				} else
				{
					FFileStream = FFileManager.OpenFile(FullFileName, false, false, true);
					if (!(ConfigObject.ReadOnly))
					{
						ConfigObject.ReadOnly = FFileStream.MarkedReadOnly;
					}
				}
			}
		}
		
		protected internal virtual void InternalClose()
		{
			// The stream goes through an object local because the ref parameter needs that type.
			// The cast afterwards writes the freed (nil) value back into the field.
			object Stream = FFileStream;
			edbcommon.FreeAndNil(ref Stream);
			FFileStream = Stream as TEDBFileStream;
		}
		
		
		/// <summary>
		/// Forward search takes the first slot from 1 to LC that SessionLock accepts. Example with
		/// LC=3: slots 1 and 2 fail, slot 3 succeeds, so the slot is 3. If slot 3 also fails, the
		/// check at 3 throws, so every one of the LC slots has been tried first. Reverse search
		/// goes from MaxSessionCount down to 1 and reports MaxSessionCount when all fail.
		/// </summary>
		protected internal virtual void FindSessionLockSlot()
		{
			int LockSlot = 0;
			
			if (!(FReverseLockSlot))
			{
				int LC = edbmath.Min(FLicensedSessionCount, MaxSessionCount());
				if (LC > 0)
				{
					for (LockSlot = 1; !SessionLock(LockSlot); LockSlot++)
					{
						if (LockSlot == LC)
						{
							MaxSessionError(LC);
						}
					}
					
					SessionLockSlot = LockSlot;
				} else
				{
					MaxSessionError(LC);
				}
			} else
			{
				for (LockSlot = MaxSessionCount(); !SessionLock(LockSlot); LockSlot--)
				{
					if (LockSlot == 1)
					{
						MaxSessionError(MaxSessionCount());
					}
				}
				
				SessionLockSlot = LockSlot;
			}
		}
		
		/// <summary>
		/// Unlocks the stored slot. The result of the unlock is ignored.
		/// </summary>
		protected internal virtual void ReleaseSessionLockSlot()
		{
			SessionUnlock(SessionLockSlot);
		}
		
		
		/// <summary>
		/// Slot n is the byte at offset n-1, so slot 1 is byte 0. With no lockable file this
		/// returns true without locking, so forward search then always picks slot 1.
		/// </summary>
		protected internal virtual bool SessionLock(int LockSlot)
		{
			bool result = Boolean.Parse("true");
			
			if ((!(FConfigObject.ReadOnly) && !(FConfigObject.Temporary)) && (FFileStream != null))
			{
				result = FFileStream.LockRegion(0 + (LockSlot - 1), 1L, true);
			}
			
			
			return result;
		}
		
		/// <summary>
		/// Must use the same offset as SessionLock, or the slot byte stays locked.
		/// </summary>
		protected internal virtual bool SessionUnlock(int LockSlot)
		{
			bool result = Boolean.Parse("true");
			
			if ((!(FConfigObject.ReadOnly) && !(FConfigObject.Temporary)) && (FFileStream != null))
			{
				result = FFileStream.LockRegion(0 + (LockSlot - 1), 1L, false);
			}
			
			
			return result;
		}
		
		
		/// <summary>
		/// Locks only the byte at LockOffset plus this session's slot minus one, so each session
		/// holding a read lock uses its own byte. With LockRetries 0 the first failure ends the
		/// loop without sleeping, because k becomes 1, which is greater than 0. With 3 retries
		/// there are up to four attempts, each retry sleeping BackOffWithJitter(k, average).
		/// LockTimeout -1 means no time limit. Any other value stops once the total sleep reaches
		/// it.
		/// </summary>
		protected internal virtual bool ReadLock(TEDBLockableConfigObject ObjectToLock, TEDBLockType LockType, int LockTimeout = -1)
		{
			int k = 0;
			
			int LockRetries = 0;
			
			int TotalWaittime = 0;
			
			int WaitTime = 0;
			
			bool result = Boolean.Parse("true");
			
			if (((!(FConfigObject.ReadOnly) && !(FConfigObject.Temporary)) && !(ObjectToLock.Temporary)) && !(ObjectToLock.TemporaryForSession))
			{
				int LockOffset = ObjectToLock.GetLockOffset(LockType);
				
				LockRetries = ObjectToLock.GetLockRetries(LockType);
				
				int WaitTimeAverage = ObjectToLock.GetLockWaitTime(LockType);
				
				k = 0;
				
				TotalWaittime = 0;
				
				while (!(FFileStream.LockRegion(LockOffset + SessionLockSlot - 1, 1L, true)))
				{
					if (LockRetries > 0)
					{
						WaitTime = (int) edbcommon.BackOffWithJitter(k, (uint) WaitTimeAverage);
						edbenv.Sleep((uint) WaitTime);
						TotalWaittime += WaitTime;
					}
					k = k + 1;
					if ((k > LockRetries) || ((LockTimeout != -1) && (TotalWaittime >= LockTimeout)))
					{
						result = Boolean.Parse("false");
						
						break;
					}
				}
			}
			
			
			return result;
		}
		
		/// <summary>
		/// Releases the same per-session byte that ReadLock took, so offsets and the slot must not
		/// change between the two calls.
		/// </summary>
		protected internal virtual bool ReadUnlock(TEDBLockableConfigObject ObjectToUnlock, TEDBLockType LockType)
		{
			int LockOffset = 0;
			
			bool result = Boolean.Parse("true");
			
			if (((!(FConfigObject.ReadOnly) && !(FConfigObject.Temporary)) && !(ObjectToUnlock.Temporary)) && !(ObjectToUnlock.TemporaryForSession))
			{
				LockOffset = ObjectToUnlock.GetLockOffset(LockType);
				
				result = FFileStream.LockRegion(LockOffset + SessionLockSlot - 1, 1L, false);
			}
			
			
			return result;
		}
		
		/// <summary>
		/// Locks all GetLockRange bytes from LockOffset instead of one per-session byte. The retry
		/// and timeout rules are the same as in ReadLock.
		/// </summary>
		protected internal virtual bool WriteLock(TEDBLockableConfigObject ObjectToLock, TEDBLockType LockType, int LockTimeout = -1)
		{
			int k = 0;
			
			int LockRetries = 0;
			
			int TotalWaittime = 0;
			
			int WaitTime = 0;
			
			bool result = Boolean.Parse("true");
			
			if (((!(FConfigObject.ReadOnly) && !(FConfigObject.Temporary)) && !(ObjectToLock.Temporary)) && !(ObjectToLock.TemporaryForSession))
			{
				int LockOffset = ObjectToLock.GetLockOffset(LockType);
				
				int LockRange = ObjectToLock.GetLockRange(LockType);
				
				LockRetries = ObjectToLock.GetLockRetries(LockType);
				
				int WaitTimeAverage = ObjectToLock.GetLockWaitTime(LockType);
				
				k = 0;
				
				TotalWaittime = 0;
				
				while (!(FFileStream.LockRegion(LockOffset, LockRange, true)))
				{
					if (LockRetries > 0)
					{
						WaitTime = (int) edbcommon.BackOffWithJitter(k, (uint) WaitTimeAverage);
						edbenv.Sleep((uint) WaitTime);
						TotalWaittime += WaitTime;
					}
					k = k + 1;
					if ((k > LockRetries) || ((LockTimeout != -1) && (TotalWaittime >= LockTimeout)))
					{
						result = Boolean.Parse("false");
						
						break;
					}
				}
			}
			
			
			return result;
		}
		
		/// <summary>
		/// Must pass the same offset and range that WriteLock used.
		/// </summary>
		protected internal virtual bool WriteUnlock(TEDBLockableConfigObject ObjectToUnlock, TEDBLockType LockType)
		{
			int LockOffset = 0;
			
			int LockRange = 0;
			
			bool result = Boolean.Parse("true");
			
			if (((!(FConfigObject.ReadOnly) && !(FConfigObject.Temporary)) && !(ObjectToUnlock.Temporary)) && !(ObjectToUnlock.TemporaryForSession))
			{
				LockOffset = ObjectToUnlock.GetLockOffset(LockType);
				
				LockRange = ObjectToUnlock.GetLockRange(LockType);
				
				result = FFileStream.LockRegion(LockOffset, LockRange, false);
			}
			
			
			return result;
		}

		public void Free()
		{
			Borland.Delphi.TObjectHelper.Free(this);
		}
		
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public Borland.Delphi.TClass ClassType()
		{
			return Borland.Delphi.TObjectHelper.ClassType(this);
		}
		
		[TMethod(4u)]
		public static string ClassName(TEDBLockManager.kg Self)
		{
			return Borland.Delphi.TObjectHelper.ClassName(Self);
		}
		
		[TMethod(4u)]
		public static bool ClassNameIs(TEDBLockManager.kg Self, [In] string Name)
		{
			return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
		}
		
		[TMethod(4u)]
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public static Borland.Delphi.TClass ClassParent(TEDBLockManager.kg Self)
		{
			return Borland.Delphi.TObjectHelper.ClassParent(Self);
		}
		
		[TMethod(4u)]
		public static Type ClassInfo(TEDBLockManager.kg Self)
		{
			return Borland.Delphi.TObjectHelper.ClassInfo(Self);
		}
		
		[TMethod(4u)]
		public static bool InheritsFrom(TEDBLockManager.kg Self, Borland.Delphi.TClass AClass)
		{
			return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
		}
		
		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TEDBLockManager.kg Self, [In] string AName)
		{
			return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
		}
		
		[TMethod(4u)]
		public static string MethodName(TEDBLockManager.kg Self, System.Reflection.MemberInfo ACode)
		{
			return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
		}
		
		public object FieldAddress([In] string AName)
		{
			return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
		}
		
		public void Dispatch(ref object Message)
		{
			Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Sets the count field directly, so the setter's MaxSessionCount cap is not applied here.
		/// </summary>
		public TEDBLockManager(TEDBLockableConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse) 
		: base()
		{
			FConfigObject = ConfigObjectToManage;
			
			FFileManager = FileManagerToUse;
			
			FFileName = "edb.lock";
			
			FLicensedSessionCount = 4096;
		}
		
		/// <summary>
		/// Makes Dispose call Close only once.
		/// </summary>
		protected internal bool Disposed_;
		
		public virtual void Dispose()
		{
			if (!(Disposed_))
			{
				Close();
				Disposed_ = Boolean.Parse("true");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBLockableConfigObject ConfigObject
		{
			get
			{
				TEDBLockableConfigObject result = FConfigObject;
				
				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBFileManager FileManager
		{
			get
			{
				TEDBFileManager result = FFileManager;
				
				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string FileName
		{
			get
			{
				string result = FFileName;
				
				return result;
			}
			[param: In]
			set
			{
				SetFileName(value);
			}
		}

		/// <summary>
		/// Every create, open and delete of the lock file goes through this name.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string FullFileName
		{
			get
			{
				string result = GetFullFileName();
				
				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool Opened
		{
			get
			{
				bool result = FOpened;
				
				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBFileStream FileStream
		{
			get
			{
				TEDBFileStream result = FFileStream;
				
				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int LicensedSessionCount
		{
			get
			{
				int result = FLicensedSessionCount;
				
				return result;
			}
			set
			{
				SetLicensedSessionCount(value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ReverseLockSlot
		{
			get
			{
				bool result = FReverseLockSlot;
				
				return result;
			}
			set
			{
				FReverseLockSlot = value;
			}
		}

		/// <summary>
		/// Storage is left to descendants. A value of 0 means no slot has been claimed yet, as Open
		/// checks.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int SessionLockSlot
		{
			get
			{
				int result = GetSessionLockSlot();
				
				return result;
			}
			set
			{
				SetSessionLockSlot(value);
			}
		}
		
		protected internal abstract int GetSessionLockSlot();
		
		protected internal abstract void SetSessionLockSlot(int Value);

		/// <summary>
		/// The file must be prepared before any slot lock, because slot locks use the stream. A
		/// slot already set is locked again and the result is ignored. If the slot step throws, the
		/// stream is freed, the exception is rethrown, and FOpened stays false. Calling Open again
		/// while opened does nothing.
		/// </summary>
		public virtual void Open()
		{
			if (!(FOpened))
			{
				InternalOpen();
				try
				{
					if (SessionLockSlot == 0)
					{
						FindSessionLockSlot();
					} else
					{
						SessionLock(SessionLockSlot);
					}
				}
				catch (Exception E)
				{
					object ExceptionObject = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
					Borland.Delphi.Units.System.CurrentException = ExceptionObject;
					InternalClose();
					throw;
				}
				
				FOpened = Boolean.Parse("true");
			}
		}

		/// <summary>
		/// The slot is released first, because the unlock still needs the stream that InternalClose
		/// frees.
		/// </summary>
		public virtual void Close()
		{
			if (FOpened)
			{
				ReleaseSessionLockSlot();
				InternalClose();
				FOpened = Boolean.Parse("false");
			}
		}

		/// <summary>
		/// Closes and deletes the lock file and swallows any failure. A temporary config does
		/// nothing here.
		/// </summary>
		public virtual void Drop()
		{
			if (!(FConfigObject.Temporary))
			{
				try
				{
					Close();
					FFileManager.DeleteFile(FullFileName);
				}
				catch (Exception E)
				{
					object ExceptionObject = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
					Borland.Delphi.Units.System.CurrentException = ExceptionObject;
					Borland.Delphi.Units.System.CurrentException = null;
				}
			}
		}

		/// <summary>
		/// Returns true when it records a new lock and false when a state test skips the request,
		/// for example a second shared request from the same object.
		/// </summary>
		public bool LockObject(TEDBLockableConfigObject ObjectToLock, TEDBLockType LockType, int LockTimeout = -1)
		{
			bool result = Boolean.Parse("false");
			
			switch (LockType)
			{
				case TEDBLockType.ltShared:
					if ((ObjectToLock.LockState & TEDBLockStates.lsSharedLocked) == 0)
					{
						if (((ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) != 0) || !(ReadLock(ObjectToLock, LockType, LockTimeout)))
						{
							ObjectToLock.LockError(LockType);
						}
						ObjectToLock.Lock(LockType);
						result = Boolean.Parse("true");
					}
					
					break;
				// Unlike the other cases, this branch never skips: an existing exclusive or shared
				// lock goes straight to LockError.
				case TEDBLockType.ltExclusive:
					if ((((ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) != 0) || ((ObjectToLock.LockState & TEDBLockStates.lsSharedLocked) != 0)) || !(WriteLock(ObjectToLock, LockType, LockTimeout)))
					{
						ObjectToLock.LockError(LockType);
					}
					ObjectToLock.Lock(LockType);
					result = Boolean.Parse("true");
					
					break;
				// Skipped when the object is read-only, or when it already holds an exclusive,
				// read, write or transaction lock.
				case TEDBLockType.ltRead:
					if (((!(ObjectToLock.ReadOnly) && ((ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) == 0)) && ((ObjectToLock.LockState & TEDBLockStates.lsReadLocked) == 0)) && (((ObjectToLock.LockState & TEDBLockStates.lsWriteLocked) == 0) && ((ObjectToLock.LockState & TEDBLockStates.lsTransactionLocked) == 0)))
					{
						if (!(ReadLock(ObjectToLock, LockType, LockTimeout)))
						{
							ObjectToLock.LockError(LockType);
						}
						ObjectToLock.Lock(LockType);
						result = Boolean.Parse("true");
					}
					
					break;
				case TEDBLockType.ltWrite:
					// Requires TransactionLockCount to be exactly 1, no exclusive lock and no
					// write lock yet.
					if (((!(ObjectToLock.ReadOnly) && ((ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) == 0)) && (ObjectToLock.TransactionLockCount == 1)) && ((ObjectToLock.LockState & TEDBLockStates.lsWriteLocked) == 0))
					{
						if (!(WriteLock(ObjectToLock, LockType, LockTimeout)))
						{
							ObjectToLock.LockError(LockType);
						}
						ObjectToLock.Lock(LockType);
						result = Boolean.Parse("true");
					}
					
					break;
				case TEDBLockType.ltTransaction:
					// The count goes up on every call, but the file lock is taken only on the
					// first. Example: the first call raises the count to 1, locks and returns
					// true. A nested call raises it to 2 and returns false. If WriteLock fails,
					// the count is lowered again before LockError.
					if (!(ObjectToLock.ReadOnly) && ((ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) == 0))
					{
						ObjectToLock.IncTransactionLockCount();
						if ((ObjectToLock.LockState & TEDBLockStates.lsTransactionLocked) == 0)
						{
							if (!(WriteLock(ObjectToLock, LockType, LockTimeout)))
							{
								ObjectToLock.DecTransactionLockCount();
								ObjectToLock.LockError(LockType);
							}
							ObjectToLock.Lock(LockType);
							result = Boolean.Parse("true");
						}
					}
					
					break;
				case TEDBLockType.ltNone:
					break;
			}
			
			return result;
		}

		/// <summary>
		/// Each case checks that the lock is held, frees the file region, and then clears the state
		/// through Unlock.
		/// </summary>
		public void UnlockObject(TEDBLockableConfigObject ObjectToUnlock, TEDBLockType UnlockType)
		{
			switch (UnlockType)
			{
				case TEDBLockType.ltShared:
					if ((ObjectToUnlock.LockState & TEDBLockStates.lsSharedLocked) != 0)
					{
						if (!(ReadUnlock(ObjectToUnlock, UnlockType)))
						{
							ObjectToUnlock.UnlockError(UnlockType);
						}
						ObjectToUnlock.Unlock(UnlockType);
					}
					
					break;
				case TEDBLockType.ltExclusive:
					if ((ObjectToUnlock.LockState & TEDBLockStates.lsExclusiveLocked) != 0)
					{
						if (!(WriteUnlock(ObjectToUnlock, UnlockType)))
						{
							ObjectToUnlock.UnlockError(UnlockType);
						}
						ObjectToUnlock.Unlock(UnlockType);
					}
					
					break;
				case TEDBLockType.ltRead:
					if (((!(ObjectToUnlock.ReadOnly) && ((ObjectToUnlock.LockState & TEDBLockStates.lsExclusiveLocked) == 0)) && ((ObjectToUnlock.LockState & TEDBLockStates.lsReadLocked) != 0)))
					{
						if (!(ReadUnlock(ObjectToUnlock, UnlockType)))
						{
							ObjectToUnlock.UnlockError(UnlockType);
						}
						ObjectToUnlock.Unlock(UnlockType);
					}
					
					break;
				case TEDBLockType.ltWrite:
					if (((!(ObjectToUnlock.ReadOnly) && ((ObjectToUnlock.LockState & TEDBLockStates.lsExclusiveLocked) == 0)) && ((ObjectToUnlock.LockState & TEDBLockStates.lsWriteLocked) != 0)))
					{
						if (!(WriteUnlock(ObjectToUnlock, UnlockType)))
						{
							ObjectToUnlock.UnlockError(UnlockType);
						}
						ObjectToUnlock.Unlock(UnlockType);
					}
					
					break;
				// The file region is freed only when the count is 1, but the count is lowered on
				// every call. Example: with count 2, a call only lowers it to 1. The next call
				// unlocks and lowers it to 0.
				case TEDBLockType.ltTransaction:
					if (!(ObjectToUnlock.ReadOnly) && ((ObjectToUnlock.LockState & TEDBLockStates.lsExclusiveLocked) == 0))
					{
						if (((ObjectToUnlock.LockState & TEDBLockStates.lsTransactionLocked) != 0) && (ObjectToUnlock.TransactionLockCount == 1))
						{
							if (!(WriteUnlock(ObjectToUnlock, UnlockType)))
							{
								ObjectToUnlock.UnlockError(UnlockType);
							}
							ObjectToUnlock.Unlock(UnlockType);
						}
						ObjectToUnlock.DecTransactionLockCount();
					}
					
					break;
				case TEDBLockType.ltNone:
					break;
			}
		}
		
		/// <summary>
		/// Forces the static constructor of the edblockmgr unit class to run before this type is
		/// used.
		/// </summary>
		static TEDBLockManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblockmgr).TypeHandle);
		}
		
	}
	
}
