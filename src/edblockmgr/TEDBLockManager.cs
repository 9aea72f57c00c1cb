/*
 * Coordinates sessions by locking byte ranges in a shared lock file, named edb.lock by default.
 * Open creates or opens the file and claims a session slot, which is one locked byte at offset
 * slot minus one, and Close releases that byte before freeing the stream. LockObject and
 * UnlockObject check a configuration object's lock-state flags and, when they allow, lock or
 * unlock file bytes: read and shared locks take this session's single byte in the object's lock
 * area, while write, exclusive and transaction locks take the object's whole range. A read-only or
 * temporary configuration skips the file, and the file-level lock methods then report success.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbcommon;
using edbconfig;
using edberror;
using edbenv;
using edbfilemgr;

namespace edblockmgr
{
    [TUnitName("edblockmgr")]
    public class TEDBLockManager : IDisposable
    {
        internal TEDBConfigObject FConfigObject;
        internal TEDBFileManager FFileManager;
        internal string FFileName;
        /// <summary>
        /// Null while closed, and also when the configuration is temporary or the lock file could
        /// not be created; every method that uses it first returns early on ReadOnly or Temporary,
        /// which covers both of those cases.
        /// </summary>
        internal TEDBFileStream FFileStream;
        internal int FMaxSessionCount;
        /// <summary>
        /// One-based; zero means no slot has been chosen yet, which makes Open search for a free
        /// one.
        /// </summary>
        internal int FSessionLockSlot;
        internal bool FOpened;
        protected internal bool Disposed_;

        internal void SetFileName([In] string Value)
        {
            // The name cannot change while open, because the stream in use was opened under the
            // old name; the assignment is dropped silently rather than rejected.
            if ( !FOpened )
            {
                FFileName = Value;
            };
        }

        internal void FindSessionLockSlot()
        {
            // Tries slots from 1 upward until one locks. With MaxSessionCount 4096, slot 4096 is
            // still tried, and only when it also fails does the check 4096 >= 4096 call
            // MaxUserError, which throws. For a read-only or temporary configuration SessionLock
            // succeeds at once, so the slot is 1.
            FSessionLockSlot = 1;
            while ( !SessionLock(FSessionLockSlot) )
            {
                if ( FSessionLockSlot >= MaxSessionCount )
                {
                    MaxUserError();
                };
                FSessionLockSlot++;
            }
        }

        internal void ReleaseSessionLockSlot()
        {
            // The unlock result is ignored.
            SessionUnlock(FSessionLockSlot);
        }

        protected internal virtual string GetFullFileName()
        {
            string result;

            // The base version returns the name unchanged; overrides can build a fuller path from
            // it.
            result = FFileName;
            return result;
        }

        protected internal virtual void MaxUserError()
        {
            throw new EEDBException(504, "The maximum number of concurrent sessions has been reached");
        }

        protected internal virtual void InternalOpen()
        {
            // A temporary configuration gets no lock file at all.
            if ( !FConfigObject.Temporary )
            {
                if ( !FFileManager.FileExists(FullFileName, true) )
                {
                    // Failing to create the file does not fail the open: the configuration is
                    // switched to read-only instead, which makes every lock method skip the
                    // missing stream.
                    try
                    {
                        FFileStream = FFileManager.CreateFile(FullFileName, false, false, true);
                    }
                    catch (Exception E)
                    {
                        object LException = E;
                        if ( E is RuntimeWrappedException ) LException = ((RuntimeWrappedException)E).WrappedException;
                        Borland.Delphi.Units.System.ahy = LException;
                        FConfigObject.ReadOnly = true;
                        Borland.Delphi.Units.System.ahy = null;
                    }
                }
                else
                {
                    FFileStream = FFileManager.OpenFile(FullFileName, false, false, true);
                    // A configuration that is already read-only stays that way; otherwise it takes
                    // on the read-only mark of the opened file.
                    if ( !FConfigObject.ReadOnly )
                    {
                        FConfigObject.ReadOnly = FFileStream.MarkedReadOnly;
                    };
                };
            };
        }

        protected internal virtual void InternalClose()
        {
            // The ref argument must match FreeAndNil's object parameter type exactly, hence the
            // object-typed temporary; whatever value the call leaves there is copied back into the
            // field with an as cast.
            object tempRefParam_ = (object)(FFileStream);
            global::edbcommon.Units.edbcommon.FreeAndNil(ref tempRefParam_);
            FFileStream = tempRefParam_ as TEDBFileStream;
        }

        protected internal virtual bool SessionLock(int LockSlot)
        {
            bool result;

            result = true;
            if ( !FConfigObject.ReadOnly && !FConfigObject.Temporary )
            {
                // Slot N locks the single byte at offset N - 1, so slot 1 uses byte 0 and slot
                // 4096 uses byte 4095. The last argument is true here and false in SessionUnlock,
                // which is the only difference between the two calls.
                result = FFileStream.LockRegion(0 + (long)(LockSlot - 1), 1, true);
            };
            return result;
        }

        protected internal virtual bool SessionUnlock(int LockSlot)
        {
            bool result;

            result = true;
            if ( !FConfigObject.ReadOnly && !FConfigObject.Temporary )
            {
                result = FFileStream.LockRegion(0 + (long)(LockSlot - 1), 1, false);
            };
            return result;
        }

        protected internal virtual bool ReadLock(TEDBConfigObject ObjectToLock, TEDBLockType LockType)
        {
            bool result;
            ushort LLockAttempts;

            result = true;
            // The lock is skipped and reported as successful when the managed configuration is
            // read-only or temporary, or the object to lock is temporary or temporary for this
            // session.
            if ( !FConfigObject.ReadOnly && !FConfigObject.Temporary && !ObjectToLock.Temporary && !ObjectToLock.TemporaryForSession )
            {
                LLockAttempts = 0;
                // Each session locks only its own byte, at the object's lock offset plus slot
                // minus one, so read locks from different slots never overlap one another, while a
                // range taken by WriteLock can overlap all of them.
                while ( !FFileStream.LockRegion(ObjectToLock.GetLockOffset(LockType) + FSessionLockSlot - 1, 1, true) )
                {
                    // The first attempt is not counted as a retry. With 3 retries, failures one to
                    // three are each followed by a sleep of GetLockWaitTime, and the fourth
                    // failure raises the counter to 4, which exceeds 3, so the method gives up
                    // with false: four lock attempts and three waits in all.
                    LLockAttempts++;
                    if (LLockAttempts > ObjectToLock.GetLockRetries(LockType) )
                    {
                        result = false;
                        break;
                    };
                    global::edbenv.Units.edbenv.Sleep((uint)(ObjectToLock.GetLockWaitTime(LockType)));
                };
            };
            return result;
        }

        protected internal virtual bool ReadUnlock(TEDBConfigObject ObjectToUnlock, TEDBLockType LockType)
        {
            bool result;

            result = true;
            if ( !FConfigObject.ReadOnly && !FConfigObject.Temporary && !ObjectToUnlock.Temporary && !ObjectToUnlock.TemporaryForSession )
            {
                // Unlocking makes a single attempt with no retry, on the same byte that ReadLock
                // took.
                result = FFileStream.LockRegion(ObjectToUnlock.GetLockOffset(LockType) + FSessionLockSlot - 1, 1, false);
            };
            return result;
        }

        protected internal virtual bool WriteLock(TEDBConfigObject ObjectToLock, TEDBLockType LockType)
        {
            bool result;
            ushort LLockAttempts;

            result = true;
            if ( !FConfigObject.ReadOnly && !FConfigObject.Temporary && !ObjectToLock.Temporary && !ObjectToLock.TemporaryForSession )
            {
                LLockAttempts = 0;
                // Covers GetLockRange bytes starting at the lock offset instead of one per-session
                // byte; retries and waits follow the same count as ReadLock.
                while ( !FFileStream.LockRegion(ObjectToLock.GetLockOffset(LockType), ObjectToLock.GetLockRange(LockType), true) )
                {
                    LLockAttempts++;
                    if (LLockAttempts > ObjectToLock.GetLockRetries(LockType) )
                    {
                        result = false;
                        break;
                    };
                    global::edbenv.Units.edbenv.Sleep((uint)(ObjectToLock.GetLockWaitTime(LockType)));
                };
            };
            return result;
        }

        protected internal virtual bool WriteUnlock(TEDBConfigObject ObjectToUnlock, TEDBLockType LockType)
        {
            bool result;

            result = true;
            if ( !FConfigObject.ReadOnly && !FConfigObject.Temporary && !ObjectToUnlock.Temporary && !ObjectToUnlock.TemporaryForSession )
            {
                result = FFileStream.LockRegion(ObjectToUnlock.GetLockOffset(LockType), ObjectToUnlock.GetLockRange(LockType), false);
            };
            return result;
        }

        public TEDBLockManager(TEDBConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse)
        {
            // The slot stays 0 here, so the first Open searches for a free one; the file name and
            // the session limit can be changed until then.
            FConfigObject = ConfigObjectToManage;
            FFileManager = FileManagerToUse;
            FFileName = "edb.lock";
            FMaxSessionCount = 4096;
        }

        public virtual void Dispose()
        {
            // Close acts only when open, so disposing a manager that was never opened just sets
            // the flag, and a second Dispose does nothing.
            if ( !Disposed_ )
            {
                Close();
                Disposed_ = (bool)(true);
            };
        }

        [Browsable(false)]
        public TEDBConfigObject ConfigObject
        {
            get
            {
                TEDBConfigObject result;

                result = FConfigObject;
                return result;
            }
        }

        [Browsable(false)]
        public TEDBFileManager FileManager
        {
            get
            {
                TEDBFileManager result;

                result = FFileManager;
                return result;
            }
        }

        [Browsable(false)]
        public string FileName
        {
            get
            {
                string result;

                result = FFileName;
                return result;
            }

            [param: In]
            set
            {
                SetFileName(value);
            }
        }

        [Browsable(false)]
        public string FullFileName
        {
            get
            {
                string result;

                result = GetFullFileName();
                return result;
            }
        }

        [Browsable(false)]
        public bool Opened
        {
            get
            {
                bool result;

                result = FOpened;
                return result;
            }
        }

        [Browsable(false)]
        public int SessionLockSlot
        {
            get
            {
                int result;

                result = FSessionLockSlot;
                return result;
            }

            // A non-zero value set before Open makes Open lock this slot directly instead of
            // searching, and the result of that lock is not checked.
            set
            {
                FSessionLockSlot = value;
            }
        }

        [Browsable(false)]
        public int MaxSessionCount
        {
            get
            {
                int result;

                result = FMaxSessionCount;
                return result;
            }

            // Read only by the slot search, so a change matters for the next Open that has no slot
            // yet.
            set
            {
                FMaxSessionCount = value;
            }
        }

        public void Open()
        {
            // Calling Open on a manager that is already open does nothing.
            if ( !FOpened )
            {
                InternalOpen();
                // If claiming a slot throws, for instance from MaxUserError when every slot is
                // taken, the catch below closes the stream and rethrows, so FOpened stays false.
                try
                {
                    if ( FSessionLockSlot == 0 )
                    {
                        FindSessionLockSlot();
                    }
                    else
                    {
                        SessionLock(FSessionLockSlot);
                    };
                }
                catch (Exception E)
                {
                    object LException = E;
                    if ( E is RuntimeWrappedException ) LException = ((RuntimeWrappedException)E).WrappedException;
                    Borland.Delphi.Units.System.ahy = LException;
                    InternalClose();
                    throw;
                };
                FOpened = (bool)(true);
            };
        }

        public void Close()
        {
            if ( FOpened )
            {
                // The slot is released before the stream is freed, because unlocking goes through
                // the stream.
                ReleaseSessionLockSlot();
                InternalClose();
                FOpened = (bool)(false);
            };
        }

        public void Drop()
        {
            // Read-only or temporary configurations keep their lock file.
            if ( !FConfigObject.ReadOnly && !FConfigObject.Temporary )
            {
                // Any exception from closing or deleting is caught and dropped, so Drop does not
                // report an error.
                try
                {
                    Close();
                    FFileManager.DeleteFile(FullFileName);
                }
                catch (Exception E)
                {
                    object LException = E;
                    if ( E is RuntimeWrappedException ) LException = ((RuntimeWrappedException)E).WrappedException;
                    Borland.Delphi.Units.System.ahy = LException;
                    Borland.Delphi.Units.System.ahy = null;
                };
            };
        }

        public bool LockObject(TEDBConfigObject ObjectToLock, TEDBLockType LockType)
        {
            bool result;

            // Returns true only when this call took the lock; false means the requested state was
            // already held or did not apply.
            result = false;
            switch ( LockType )
            {
                case TEDBLockType.ltShared:
                    // A repeated shared lock is a no-op, but a shared lock requested while an
                    // exclusive lock is held goes to LockError.
                    if ( (ObjectToLock.LockState & TEDBLockStates.lsSharedLocked) == 0 )
                    {
                        if ( (ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) != 0 || !ReadLock(ObjectToLock, LockType) )
                        {
                            ObjectToLock.LockError(LockType);
                        };
                        ObjectToLock.Lock(LockType);
                        result = (bool)(true);
                    };
                    break;
                case TEDBLockType.ltExclusive:
                    // Unlike the shared case, an exclusive lock that is already held, or any
                    // shared lock, counts as a conflict rather than being skipped.
                    if ( (ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) != 0 || (ObjectToLock.LockState & TEDBLockStates.lsSharedLocked) != 0 || !WriteLock(ObjectToLock, LockType) )
                    {
                        ObjectToLock.LockError(LockType);
                    };
                    ObjectToLock.Lock(LockType);
                    result = (bool)(true);
                    break;
                case TEDBLockType.ltRead:
                    // Skipped without error when a read, write, transaction or exclusive lock is
                    // already held or the object is read-only; otherwise only this session's byte
                    // is locked.
                    if ( (ObjectToLock.LockState & TEDBLockStates.lsReadLocked) == 0 && (ObjectToLock.LockState & TEDBLockStates.lsWriteLocked) == 0 && (ObjectToLock.LockState & TEDBLockStates.lsTransactionLocked) == 0 && !ObjectToLock.ReadOnly && (ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) == 0 )
                    {
                        if ( !ReadLock(ObjectToLock, LockType) )
                        {
                            ObjectToLock.LockError(LockType);
                        };
                        ObjectToLock.Lock(LockType);
                        result = (bool)(true);
                    };
                    break;
                case TEDBLockType.ltWrite:
                    // Takes the full range and does not look at an existing read lock flag.
                    if ( (ObjectToLock.LockState & TEDBLockStates.lsWriteLocked) == 0 && !ObjectToLock.ReadOnly && (ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) == 0 )
                    {
                        if ( !WriteLock(ObjectToLock, LockType) )
                        {
                            ObjectToLock.LockError(LockType);
                        };
                        ObjectToLock.Lock(LockType);
                        result = (bool)(true);
                    };
                    break;
                case TEDBLockType.ltTransaction:
                    // SaveLockState runs before any check, even when nothing gets locked; the
                    // transaction case of UnlockObject ends with RestoreLockState, so the two
                    // calls are used as a pair.
                    ObjectToLock.SaveLockState();
                    if ( (ObjectToLock.LockState & TEDBLockStates.lsTransactionLocked) == 0 && !ObjectToLock.ReadOnly && (ObjectToLock.LockState & TEDBLockStates.lsExclusiveLocked) == 0 )
                    {
                        if ( !WriteLock(ObjectToLock, LockType) )
                        {
                            ObjectToLock.LockError(LockType);
                        };
                        ObjectToLock.Lock(LockType);
                        result = (bool)(true);
                    };
                    break;
                case TEDBLockType.ltNone:
                    // nothing
                    break;
            };
            return result;
        }

        public void UnlockObject(TEDBConfigObject ObjectToUnlock, TEDBLockType UnlockType)
        {
            // Each case releases only when the matching flag is set and, for read, write and
            // transaction, under the same read-only and exclusive conditions that let LockObject
            // take the lock, so an unlock whose lock was skipped is skipped too.
            switch ( UnlockType )
            {
                case TEDBLockType.ltShared:
                    if ( (ObjectToUnlock.LockState & TEDBLockStates.lsSharedLocked) != 0 )
                    {
                        if ( !ReadUnlock(ObjectToUnlock, UnlockType) )
                        {
                            ObjectToUnlock.UnlockError(UnlockType);
                        };
                        ObjectToUnlock.Unlock(UnlockType);
                    };
                    break;
                case TEDBLockType.ltExclusive:
                    if ( (ObjectToUnlock.LockState & TEDBLockStates.lsExclusiveLocked) != 0 )
                    {
                        if ( !WriteUnlock(ObjectToUnlock, UnlockType) )
                        {
                            ObjectToUnlock.UnlockError(UnlockType);
                        };
                        ObjectToUnlock.Unlock(UnlockType);
                    };
                    break;
                case TEDBLockType.ltRead:
                    if ( (ObjectToUnlock.LockState & TEDBLockStates.lsReadLocked) != 0 && !ObjectToUnlock.ReadOnly && (ObjectToUnlock.LockState & TEDBLockStates.lsExclusiveLocked) == 0 )
                    {
                        if ( !ReadUnlock(ObjectToUnlock, UnlockType) )
                        {
                            ObjectToUnlock.UnlockError(UnlockType);
                        };
                        ObjectToUnlock.Unlock(UnlockType);
                    };
                    break;
                case TEDBLockType.ltWrite:
                    if ( (ObjectToUnlock.LockState & TEDBLockStates.lsWriteLocked) != 0 && !ObjectToUnlock.ReadOnly && (ObjectToUnlock.LockState & TEDBLockStates.lsExclusiveLocked) == 0 )
                    {
                        if ( !WriteUnlock(ObjectToUnlock, UnlockType) )
                        {
                            ObjectToUnlock.UnlockError(UnlockType);
                        };
                        ObjectToUnlock.Unlock(UnlockType);
                    };
                    break;
                case TEDBLockType.ltTransaction:
                    // The file lock is released only when LastLockState lacks the transaction flag
                    // but the current state has it; if LastLockState already carries the flag, the
                    // unlock is skipped. RestoreLockState runs in either case.
                    if ( (ObjectToUnlock.LastLockState & TEDBLockStates.lsTransactionLocked) == 0 && (ObjectToUnlock.LockState & TEDBLockStates.lsTransactionLocked) != 0 && !ObjectToUnlock.ReadOnly && (ObjectToUnlock.LockState & TEDBLockStates.lsExclusiveLocked) == 0 )
                    {
                        if ( !WriteUnlock(ObjectToUnlock, UnlockType) )
                        {
                            ObjectToUnlock.UnlockError(UnlockType);
                        };
                        ObjectToUnlock.Unlock(UnlockType);
                    };
                    ObjectToUnlock.RestoreLockState();
                    break;
                case TEDBLockType.ltNone:
                    // nothing
                    break;
            };
        }

        /// <summary>
        /// This method and the ones below forward to TObjectHelper, passing either this instance or
        /// the given LockManagerClass object.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(g))]
        public g ClassType()
        {
            g result;

            result = TObjectHelper.ClassType(this);
            return result;
        }

        [TMethod(4)]
        public static string ClassName(LockManagerClass Self)
        {
            string result;

            result = TObjectHelper.ClassName(Self);
            return result;
        }

        [TMethod(4)]
        public static bool ClassNameIs(LockManagerClass Self, [In] string Name)
        {
            bool result;

            result = TObjectHelper.ClassNameIs(Self, Name);
            return result;
        }

        [TMethod(4)]
        [return: TAliasType(typeof(g))]
        public static g ClassParent(LockManagerClass Self)
        {
            g result;

            result = TObjectHelper.ClassParent(Self);
            return result;
        }

        [TMethod(4)]
        public static Type ClassInfo(LockManagerClass Self)
        {
            Type result;

            result = TObjectHelper.ClassInfo(Self);
            return result;
        }

        [TMethod(4)]
        public static bool InheritsFrom(LockManagerClass Self, g AClass)
        {
            bool result;

            result = TObjectHelper.InheritsFrom(Self, AClass);
            return result;
        }

        [TMethod(4)]
        public static MemberInfo MethodAddress(LockManagerClass Self, [In] string AName)
        {
            MemberInfo result;

            result = TObjectHelper.MethodAddress(Self, AName);
            return result;
        }

        [TMethod(4)]
        public static string MethodName(LockManagerClass Self, MemberInfo ACode)
        {
            string result;

            result = TObjectHelper.MethodName(Self, ACode);
            return result;
        }

        public object FieldAddress([In] string AName)
        {
            object result;

            result = TObjectHelper.FieldAddress(this, AName);
            return result;
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        static TEDBLockManager()
        {
            // Runs the static constructor of the edblockmgr unit type before first use.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edblockmgr.Units.edblockmgr).TypeHandle);
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class LockManagerClass : g
        {
            public static TEDBLockManager.LockManagerClass Instance;

            public LockManagerClass()
            {
                FInstanceTypeHandle = typeof(TEDBLockManager).TypeHandle;
            }

            static LockManagerClass()
            {
                Instance = new TEDBLockManager.LockManagerClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLockManager).TypeHandle);
            }

            /// <summary>
            /// Builds a lock manager from the two arguments; the method is virtual, so a derived
            /// class object can build its own type.
            /// </summary>
            public virtual object sp(TEDBConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse)
            {
                object o = new TEDBLockManager(ConfigObjectToManage, FileManagerToUse);
                return o;
            }

        }

    }
}
