/*
 * Coordinates a database engine's shared resources: one engine manager owns the environment,
 * settings, memory and operating-system file managers, a handle table of session managers, and a
 * monotonic timestamp source. A nested file manager class reads its exclusive-access flag from the
 * owning manager's settings. The constructor builds every resource, Open and Close wrap the
 * virtual InternalOpen and InternalClose, and Dispose closes and then frees everything in reverse
 * order of creation. Adding or removing session managers takes the engine's write lock. Lookups
 * and scans take its read lock and retry per-session locks with back-off sleeps taken outside that
 * lock. Callers get a file manager chosen by in-memory flag, database name and large-file support.
 */
namespace Evberel.TelriTia.Data.Engine
{
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Borland.Delphi.Units;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

  /// <summary>
  /// TEDBEngineOSFileManager
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbenginemgr")]
  public class TEDBEngineOSFileManager : TEDBOSFileManager
  {
    /// <summary>
    /// Per-class descriptor for TEDBEngineOSFileManager: it records that class's type handle, links
    /// to the base descriptor as its parent, and builds instances through xg.
    /// </summary>
    [CLSCompliant(false), ComVisible(false)]
    public class kk : TEDBOSFileManager.MetaTEDBOSFileManager
    {
      public static kk agy = new kk();

      public kk()
      {
        FInstanceTypeHandle = typeof(TEDBEngineOSFileManager).TypeHandle;
        base.FClassParent = TEDBOSFileManager.MetaTEDBOSFileManager.Instance;
      }

      static kk() 
      {
        // Forces TEDBEngineOSFileManager's static constructor to run before this descriptor is
        // used.
        RuntimeHelpers.RunClassConstructor(typeof(TEDBEngineOSFileManager).TypeHandle);
      }

      /// <summary>
      /// Builds a TEDBEngineOSFileManager bound to both the environment and the engine manager, so
      /// later setting reads go through that manager.
      /// </summary>
      public override object xg(TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse)
      {
        object Result;
        Result = new TEDBEngineOSFileManager(EnvironmentToUse, EngineManagerToUse);
        return Result;
      }
    }

    /// <summary>
    /// Back-reference to the owning engine manager; it is set once in the constructor and read on
    /// each exclusive-access query.
    /// </summary>
    internal TEDBEngineManager FEngineManager;

    /// <summary>
    /// Read on every call rather than cached, so changing ExclusiveFileAccess in the settings takes
    /// effect on later queries.
    /// </summary>
    protected internal override bool GetExclusiveFileAccess()
    {
      bool Result;

      Result = FEngineManager.Settings.ExclusiveFileAccess;

      return Result;
    }

    /// <summary>
    /// Fixed limit that does not depend on the engine settings; GetMaximumFileSize returns the same
    /// value.
    /// </summary>
    protected internal override long GetMaximumLockedFileSize()
    {
      long Result;

      Result = 4000000000L;

      return Result;
    }

    protected internal override long GetMaximumFileSize()
    {
      long Result;

      Result = 4000000000L;

      return Result;
    }

    public TEDBEngineOSFileManager(TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse)
      : base(EnvironmentToUse)
    {
      FEngineManager = EngineManagerToUse;
    }

    static TEDBEngineOSFileManager() 
    {
      // Running edbenginemgr's static constructor first ensures its initialisation is complete
      // whenever this class is touched.
      RuntimeHelpers.RunClassConstructor(typeof(edbenginemgr).TypeHandle);
    }
  }

  /// <summary>
  /// TEDBEngineManager
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbenginemgr")]
  public class TEDBEngineManager : IDisposable
  {
    /// <summary>
    /// Per-class descriptor for TEDBEngineManager; the static class-reflection helpers further down
    /// take it as their Self argument.
    /// </summary>
    [CLSCompliant(false), ComVisible(false)]
    public class kl : Borland.Delphi.g
    {
      public static kl agz = new kl();

      public kl()
      {
        FInstanceTypeHandle = typeof(TEDBEngineManager).TypeHandle;
      }

      static kl() 
      {
        RuntimeHelpers.RunClassConstructor(typeof(TEDBEngineManager).TypeHandle);
      }

      /// <summary>
      /// Creates a manager through the parameterless constructor, so all default resources are
      /// built.
      /// </summary>
      public virtual object xg()
      {
        object Result;
        Result = new TEDBEngineManager();
        return Result;
      }

    }

    /// <summary>
    /// Open state; only Open sets it and only Close clears it.
    /// </summary>
    internal bool FOpened;
    internal Currency FVersion;
    internal int FBuildNumber;
    internal Currency FCatalogVersion;
    internal TEDBEnvironment FEnvironment;
    internal TEDBMemoryFileManager FMemoryDatabaseFileManager;
    internal TEDBMemoryFileManager FMemoryFileManager;
    internal TEDBOSFileManager FOSFileManager;
    internal TEDBOSFileManager FLargeOSFileManager;
    internal TEDBEngineManagerSettings FSettings;
    /// <summary>
    /// Starts at a fixed default and can be changed through the public property without any check.
    /// </summary>
    internal int FNumLicensedSessionManagers;
    /// <summary>
    /// Handle table of live session managers; adds and removes hold the engine write lock, and
    /// searches hold the read lock.
    /// </summary>
    internal TEDBHandleObjects FSessionManagers;
    internal TEDBReadWriteSection FEngineSection;
    /// <summary>
    /// Last timestamp handed out or raised to; FTimeStampSection guards every read and write of it.
    /// </summary>
    internal long FTimeStamp;
    internal TEDBCriticalSection FTimeStampSection;
    internal TEDBDebugStringsList FDebugStrings;
    internal TEDBCriticalSection FDebugStringsSection;

    /// <summary>
    /// Called from InternalClose, so session managers are freed on each Close while the table
    /// itself survives until Dispose.
    /// </summary>
    internal void FreeSessionManagers()
    {
      FSessionManagers.FreeObjects();
    }

    internal void ReadLockEngine()
    {
      // Shared mode lets many lookups and scans run at once while excluding add and remove, which
      // take the write lock.
      FEngineSection.BeginRead(1);
    }

    internal void ReadUnlockEngine()
    {
      FEngineSection.EndRead();
    }

    internal void WriteLockEngine()
    {
      FEngineSection.BeginWrite(1);
    }

    internal void WriteUnlockEngine()
    {
      FEngineSection.EndWrite();
    }

    /// <summary>
    /// Virtual factory called from the constructor; an override runs before the derived class's
    /// constructor body, so it must not depend on fields that body sets.
    /// </summary>
    protected internal virtual TEDBOSFileManager CreateOSFileManager()
    {
      TEDBOSFileManager Result;

      Result = new TEDBEngineOSFileManager(FEnvironment, this);

      return Result;
    }

    protected internal virtual TEDBOSFileManager CreateLargeOSFileManager()
    {
      TEDBOSFileManager Result;

      Result = new TEDBEngineLargeOSFileManager(FEnvironment, this);

      return Result;
    }

    /// <summary>
    /// Base open has nothing to prepare; derived managers override it, and Open undoes a failure by
    /// calling InternalClose.
    /// </summary>
    protected internal virtual void InternalOpen()
    {
    }

    protected internal virtual void InternalClose()
    {
      FreeSessionManagers();
    }

    /// <summary>
    /// Holds the write lock so no lookup or scan sees the table while it changes; AcquireLock is
    /// passed through to the table.
    /// </summary>
    protected internal void AddSessionManager(TEDBEngineSessionManager Value,
      [DefaultParameterValue(false)] bool AcquireLock)
    {
      WriteLockEngine();
      try
      {
        FSessionManagers.AddObject(Value, AcquireLock);
      }
      finally
      {
        WriteUnlockEngine();
      }
    }

    protected internal bool RemoveSessionManager(TEDBEngineSessionManager Value,
      [DefaultParameterValue(false)] bool ReleaseLock)
    {
      bool Result;

      WriteLockEngine();
      try
      {
        Result = FSessionManagers.RemoveObject(Value, ReleaseLock);
      }
      finally
      {
        WriteUnlockEngine();
      }

      return Result;
    }

    /// <summary>
    /// Base behaviour raises error 506 naming the handle; FindSessionManager and NextSessionManager
    /// call it when their retry count runs out.
    /// </summary>
    protected internal virtual void SessionLockError(int Handle)
    {
      throw new EEDBException(506, edbstring.FormatString("Cannot lock the session manager (ID: %s)", new string[]
        {
          edbstring.IntToString(Handle)
        }));
    }

    /// <summary>
    /// Raising counterpart of TryLockSessionManager: a failed lock ends in SessionLockError instead
    /// of a false result.
    /// </summary>
    protected internal void LockSessionManager(TEDBEngineSessionManager Value,
      [DefaultParameterValue(0xFFFFFFFF)] uint WaitCount,
      [DefaultParameterValue(0u)] uint WaitTime)
    {
      if (!FSessionManagers.LockObject(Value, WaitCount, WaitTime))
      {
        SessionLockError(Value.Handle);
      }
    }

    /// <summary>
    /// Takes no engine lock; the retry count and wait time are handed straight to the handle table.
    /// </summary>
    protected internal bool TryLockSessionManager(TEDBEngineSessionManager Value,
      [DefaultParameterValue(0xFFFFFFFF)] uint WaitCount,
      [DefaultParameterValue(0u)] uint WaitTime)
    {
      bool Result;

      Result = FSessionManagers.LockObject(Value, WaitCount, WaitTime);

      return Result;
    }

    protected internal void UnlockSessionManager(TEDBEngineSessionManager Value)
    {
      FSessionManagers.UnlockObject(Value);
    }

    /// <summary>
    /// The environment is created before the file managers because each one is built with it.
    /// Settings is created before CreateOSFileManager, whose manager reads it later.
    /// </summary>
    public TEDBEngineManager()
      : base()
    {
      FVersion = (Currency)2.27;
      FBuildNumber = 1;
      FCatalogVersion = (Currency)2.05;
      FEnvironment = new TEDBEnvironment();
      FSettings = new TEDBEngineManagerSettings(this);
      FMemoryDatabaseFileManager = new TEDBMemoryFileManager(FEnvironment);
      FMemoryFileManager = new TEDBMemoryFileManager(FEnvironment);
      FOSFileManager = CreateOSFileManager();
      FLargeOSFileManager = CreateLargeOSFileManager();
      FEngineSection = new TEDBReadWriteSection();
      FNumLicensedSessionManagers = 4096;
      FSessionManagers = new TEDBHandleObjects(4098, true);
      FTimeStampSection = new TEDBCriticalSection();
      FTimeStamp = edbdatetime.CurrentTimeStamp(false);
      FDebugStringsSection = new TEDBCriticalSection();
      FDebugStrings = new TEDBDebugStringsList();
    }

    protected internal bool Disposed_;

    /// <summary>
    /// Close runs first so InternalClose frees the session managers while their table and the
    /// engine lock still exist. The objects are then freed in exact reverse order of construction,
    /// ending with the environment the file managers were built on. Disposed_ makes a second call
    /// do nothing.
    /// </summary>
    public virtual void Dispose()
    {
      if (!Disposed_)
      {
        Close();
        {
          object Temp = FDebugStrings;
          edbcommon.FreeAndNil(ref Temp); FDebugStrings = Temp as TEDBDebugStringsList;
        }
        {
          object Temp = FDebugStringsSection;
          edbcommon.FreeAndNil(ref Temp); FDebugStringsSection = Temp as TEDBCriticalSection;
        }
        {
          object Temp = FTimeStampSection;
          edbcommon.FreeAndNil(ref Temp); FTimeStampSection = Temp as TEDBCriticalSection;
        }
        {
          object Temp = FSessionManagers;
          edbcommon.FreeAndNil(ref Temp); FSessionManagers = Temp as TEDBHandleObjects;
        }
        {
          object Temp = FEngineSection;
          edbcommon.FreeAndNil(ref Temp); FEngineSection = Temp as TEDBReadWriteSection;
        }
        {
          object Temp = FLargeOSFileManager;
          edbcommon.FreeAndNil(ref Temp); FLargeOSFileManager = Temp as TEDBOSFileManager;
        }
        {
          object Temp = FOSFileManager;
          edbcommon.FreeAndNil(ref Temp); FOSFileManager = Temp as TEDBOSFileManager;
        }
        {
          object Temp = FMemoryFileManager;
          edbcommon.FreeAndNil(ref Temp); FMemoryFileManager = Temp as TEDBMemoryFileManager;
        }
        {
          object Temp = FMemoryDatabaseFileManager;
          edbcommon.FreeAndNil(ref Temp); FMemoryDatabaseFileManager = Temp as TEDBMemoryFileManager;
        }
        {
          object Temp = FSettings;
          edbcommon.FreeAndNil(ref Temp); FSettings = Temp as TEDBEngineManagerSettings;
        }
        {
          object Temp = FEnvironment;
          edbcommon.FreeAndNil(ref Temp); FEnvironment = Temp as TEDBEnvironment;
        }
        Disposed_ = true;
      }
    }

    [Browsable(false)]
    public Currency Version
    {
      get
      {
        Currency Result;

        Result = FVersion;

        return Result;
      }
    }

    [Browsable(false)]
    public int BuildNumber
    {
      get
      {
        int Result;

        Result = FBuildNumber;

        return Result;
      }
    }

    [Browsable(false)]
    public Currency CatalogVersion
    {
      get
      {
        Currency Result;

        Result = FCatalogVersion;

        return Result;
      }
    }

    [Browsable(false)]
    public TEDBEnvironment Environment
    {
      get
      {
        TEDBEnvironment Result;

        Result = FEnvironment;

        return Result;
      }
    }

    [Browsable(false)]
    public TEDBEngineManagerSettings Settings
    {
      get
      {
        TEDBEngineManagerSettings Result;

        Result = FSettings;

        return Result;
      }
    }

    [Browsable(false)]
    public bool Opened
    {
      get
      {
        bool Result;

        Result = FOpened;

        return Result;
      }
    }

    [Browsable(false)]
    public int NumLicensedSessionManagers
    {
      get
      {
        int Result;

        Result = FNumLicensedSessionManagers;

        return Result;
      }
      set { FNumLicensedSessionManagers = value; }
    }

    /// <summary>
    /// Does nothing if already open. If InternalOpen throws, InternalClose undoes partial work,
    /// FOpened stays false and the original exception is rethrown.
    /// </summary>
    public virtual void Open()
    {
      if (!FOpened)
      {
        try
        {
          InternalOpen();
          FOpened = true;
        }
        catch(Exception __E)
        {
          object E = __E is RuntimeWrappedException ? ((RuntimeWrappedException) __E).WrappedException : __E;
          Borland.Delphi.Units.System.aps = E;
          InternalClose();
          throw;
        }
      }
    }

    /// <summary>
    /// The finally block clears FOpened even when InternalClose throws, so a failed close still
    /// leaves the manager marked closed.
    /// </summary>
    public virtual void Close()
    {
      if (FOpened)
      {
        try
        {
          InternalClose();
        }
        finally
        {
          FOpened = false;
        }
      }
    }

    /// <summary>
    /// In-memory requests always get the shared memory file manager, whatever LargeFileSupport
    /// says. Otherwise large-file support picks between the two operating-system managers.
    /// </summary>
    public TEDBFileManager GetConfigFileManager(
      [DefaultParameterValue(false)] bool InMemory,
      [DefaultParameterValue(false)] bool LargeFileSupport)
    {
      TEDBFileManager Result;

      if (InMemory)
      {
        Result = FMemoryFileManager;
      }
      else
      {
        if (LargeFileSupport)
        {
          Result = FLargeOSFileManager;
        }
        else
        {
          Result = FOSFileManager;
        }
      }

      return Result;
    }

    /// <summary>
    /// In-memory databases use their own memory file manager, kept apart from the one used for
    /// configuration. The databases named Configuration and __Cursor__Cache are sent to the shared
    /// memory manager even when not flagged in-memory, and LargeFileSupport is ignored for them.
    /// </summary>
    public TEDBFileManager GetFileManagerForDatabase([In] TEDBDatabaseContainer Database,
      [DefaultParameterValue(false)] bool LargeFileSupport)
    {
      TEDBFileManager Result;

      if (Database.InMemory)
      {
        Result = FMemoryDatabaseFileManager;
      }
      else
      {
        if (edbstring.SameString(Database.Name, "Configuration"))
        {
          Result = FMemoryFileManager;
        }
        else
        {
          if (edbstring.SameString(Database.Name, "__Cursor__Cache"))
          {
            Result = FMemoryFileManager;
          }
          else
          {
            if (LargeFileSupport)
            {
              Result = FLargeOSFileManager;
            }
            else
            {
              Result = FOSFileManager;
            }
          }
        }
      }

      return Result;
    }

    /// <summary>
    /// Store itself is not examined; only LargeFileSupport decides between the two operating-system
    /// managers.
    /// </summary>
    public TEDBFileManager GetFileManagerForStore([In] TEDBStore Store,
      [DefaultParameterValue(false)] bool LargeFileSupport)
    {
      TEDBFileManager Result;

      if (LargeFileSupport)
      {
        Result = FLargeOSFileManager;
      }
      else
      {
        Result = FOSFileManager;
      }

      return Result;
    }

    public bool SessionManagerExists(int Handle)
    {
      bool Result;

      ReadLockEngine();
      try
      {
        Result = FSessionManagers.ObjectExists(Handle);
      }
      finally
      {
        ReadUnlockEngine();
      }

      return Result;
    }

    /// <summary>
    /// Each pass looks the handle up under the read lock. If it is missing, the method returns
    /// false at once. Without AcquireLock the session is returned unlocked on the first hit. With
    /// AcquireLock it attempts a single non-waiting lock. A held lock, then a failed identity
    /// check, unlocks and returns false without raising. A failed lock sleeps outside the read lock
    /// and retries until WaitCount tries are spent.
    /// </summary>
    public bool FindSessionManager(int Handle, ref TEDBEngineSessionManager SessionManager,
      [DefaultParameterValue(false)] bool AcquireLock,
      [DefaultParameterValue(0xFFFFFFFF)] uint WaitCount,
      [DefaultParameterValue(0u)] uint WaitTime,
      [DefaultParameterValue(false)] bool CancelSessionProgress,
      [In, DefaultParameterValue("")] string SessionUniqueID,
      [In, DefaultParameterValue("")] string SessionProcessName,
      [In, DefaultParameterValue("")] string SessionName,
      [DefaultParameterValue(0)] int SessionThreadID)
    {
      bool Result;
      uint CurTry;
      TEDBEngineSessionManager LocalSessionManager;

      SessionManager = null;
      Result = false;
      CurTry = 0;
      while (!Result)
      {
        ReadLockEngine();
        try
        {
          LocalSessionManager = FSessionManagers.FindObject(Handle) as TEDBEngineSessionManager;
          if (LocalSessionManager != null)
          {
            if (AcquireLock)
            {
              // One attempt with no wait, so the read lock is never held while blocking; waiting
              // happens in the sleep after the lock is released.
              Result = FSessionManagers.LockObject(LocalSessionManager, 1, 0);
              if (!Result)
              {
                // When the lock is busy, the holder's progress can be cancelled so it finishes
                // sooner. It is cancelled only when it matches by unique ID or by process name,
                // name and thread ID, or unconditionally when neither identifying test applies.
                if (CancelSessionProgress)
                {
                  if (Borland.Delphi.Units.System.asp(SessionUniqueID, "") != 0)
                  {
                    if (edbstring.SameString(SessionUniqueID, LocalSessionManager.UniqueID))
                    {
                      LocalSessionManager.CancelProgress();
                    }
                  }
                  else
                  {
                    if (Borland.Delphi.Units.System.asp(SessionProcessName, "") != 0)
                    {
                      if (edbstring.SameString(SessionProcessName, LocalSessionManager.ProcessName)
                        && edbstring.SameString(SessionName, LocalSessionManager.Name)
                        && (SessionThreadID == LocalSessionManager.ThreadID))
                      {
                        LocalSessionManager.CancelProgress();
                      }
                    }
                    else
                    {
                      LocalSessionManager.CancelProgress();
                    }
                  }
                }
              }
              else
              {
                // The lock was obtained, but the session must still match the caller's identity,
                // first by unique ID, else by process name, name and thread ID together.
                if (Borland.Delphi.Units.System.asp(SessionUniqueID, "") != 0)
                {
                  if (!edbstring.SameString(SessionUniqueID, LocalSessionManager.UniqueID))
                  {
                    Result = false;
                  }
                }
                else
                {
                  if (Borland.Delphi.Units.System.asp(SessionProcessName, "") != 0)
                  {
                    if ((!edbstring.SameString(SessionProcessName, LocalSessionManager.ProcessName))
                      || (!edbstring.SameString(SessionName, LocalSessionManager.Name))
                      || (SessionThreadID != LocalSessionManager.ThreadID))
                    {
                      Result = false;
                    }
                  }
                }
                if (Result)
                {
                  SessionManager = LocalSessionManager;
                }
                else
                {
                  // A session that does not match is released at once so the lock is not leaked to
                  // a caller that receives no session.
                  FSessionManagers.UnlockObject(LocalSessionManager);
                  Borland.Delphi.Units.System.aps = null;
                  break;
                }
              }
            }
            else
            {
              Result = true;
              SessionManager = LocalSessionManager;
            }
          }
          else
          {
            Borland.Delphi.Units.System.aps = null;
            break;
          }
        }
        finally
        {
          ReadUnlockEngine();
        }
        // Sleep and count only when a lock was wanted but not obtained. For example, with
        // WaitCount 3 the third failed attempt brings CurTry to 3 and calls SessionLockError.
        if (!Result && AcquireLock)
        {
          edbenv.Sleep(Evberel.TelriTia.Data.Engine.Units.edbcommon.BackOffWithJitter((int) CurTry, WaitTime));
          CurTry++;
          if (CurTry == WaitCount)
          {
            SessionLockError(Handle);
          }
        }
      }

      return Result;
    }

    /// <summary>
    /// Holds the read lock for a whole scan, so no session manager can be added or removed until
    /// EndSessionManagerLoop releases it; each Begin needs a matching End.
    /// </summary>
    public void BeginSessionManagerLoop()
    {
      ReadLockEngine();
    }

    /// <summary>
    /// Advances from Handle to the next session in the table under the read lock, skipping any that
    /// IncludeInScans rejects. The one whose handle equals CurHandle is returned without taking a
    /// lock. Handle moves forward only on success or on a skip, so a lock failure retries the same
    /// successor after sleeping. Returns false when no session remains.
    /// </summary>
    public bool NextSessionManager(ref int Handle, ref TEDBEngineSessionManager SessionManager,
      [DefaultParameterValue(0)] int CurHandle,
      [DefaultParameterValue(false)] bool AcquireLock,
      [DefaultParameterValue(0xFFFFFFFF)] uint WaitCount,
      [DefaultParameterValue(0u)] uint WaitTime)
    {
      bool Result;
      TEDBHandleObject LocalSessionContext;
      uint CurTry;
      bool InLoop;
      int LocalHandle;
      TEDBEngineSessionManager LocalSessionManager;

      SessionManager = null;
      Result = false;
      CurTry = 0;
      while (!Result && (CurTry < WaitCount))
      {
        InLoop = false;
        LocalHandle = Handle;
        ReadLockEngine();
        try
        {
          LocalSessionContext = null;
          Result = FSessionManagers.NextObject(ref LocalHandle, ref LocalSessionContext);
          if (Result)
          {
            LocalSessionManager = LocalSessionContext as TEDBEngineSessionManager;
            if (LocalSessionManager.IncludeInScans())
            {
              InLoop = true;
              if (AcquireLock && (LocalHandle != CurHandle))
              {
                Result = FSessionManagers.LockObject(LocalSessionManager, 1, 0);
              }
              else
              {
                Result = true;
              }
              if (Result)
              {
                Handle = LocalHandle;
                SessionManager = LocalSessionManager;
              }
            }
            else
            {
              // A skipped session moves Handle past it, and because InLoop stays false the next
              // pass neither sleeps nor counts a try.
              Result = false;
              Handle = LocalHandle;
            }
          }
          else
          {
            Borland.Delphi.Units.System.aps = null;
            break;
          }
        }
        finally
        {
          ReadUnlockEngine();
        }
        // Back-off applies only to an eligible session whose lock failed; the wait happens after
        // the read lock is released.
        if (!Result && InLoop)
        {
          if (AcquireLock)
          {
            edbenv.Sleep(Evberel.TelriTia.Data.Engine.Units.edbcommon.BackOffWithJitter((int) CurTry, WaitTime));
            CurTry++;
            if (CurTry == WaitCount)
            {
              SessionLockError(LocalHandle);
            }
          }
        }
      }

      return Result;
    }

    public void EndSessionManagerLoop()
    {
      ReadUnlockEngine();
    }

    /// <summary>
    /// Only ever raises the stored value, so a stale or smaller timestamp can never move the
    /// sequence backwards.
    /// </summary>
    public void SetTimeStamp(long Value)
    {
      FTimeStampSection.Enter();
      try
      {
        if (Value > FTimeStamp)
        {
          FTimeStamp = Value;
        }
      }
      finally
      {
        FTimeStampSection.Leave();
      }
    }

    /// <summary>
    /// Returns a strictly increasing value: the clock when it is ahead of the last value, otherwise
    /// the last value plus one. For example, last 100 and clock 100 gives 101, while clock 105
    /// gives 105.
    /// </summary>
    public virtual long GetNextTimeStamp()
    {
      long Result;

      FTimeStampSection.Enter();
      try
      {
        Result = edbdatetime.CurrentTimeStamp(false);
        if (Result > FTimeStamp)
        {
          FTimeStamp = Result;
        }
        else
        {
          FTimeStamp = FTimeStamp + 1;
        }
        Result = FTimeStamp;
      }
      finally
      {
        FTimeStampSection.Leave();
      }

      return Result;
    }

    /// <summary>
    /// The base manager has no jobs, so the enable and disable methods do nothing and JobEnabled
    /// always reports false; derived managers override them.
    /// </summary>
    public virtual void EnableJob([In] string JobName)
    {
    }

    public virtual void EnableJobs()
    {
    }

    public virtual void DisableJob([In] string JobName)
    {
    }

    public virtual void DisableJobs()
    {
    }

    public virtual bool JobEnabled([In] string JobName)
    {
      bool Result = false;

      return Result;
    }

    /// <summary>
    /// Helpers that delegate object lifetime, class identity, method and field lookup and message
    /// dispatch to TObjectHelper.
    /// </summary>
    public void Free()
    {
      TObjectHelper.Free(this);
    }

    public Borland.Delphi.g ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    /// <summary>
    /// The class-level helpers take the kl descriptor as Self instead of an instance.
    /// </summary>
    [Borland.Delphi.TMethodAttribute(4u)]
    public static String ClassName(kl Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static bool ClassNameIs(kl Self,
      [In] String Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static Borland.Delphi.g ClassParent(kl Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static Type ClassInfo(kl Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static bool InheritsFrom(kl Self,
      Borland.Delphi.g AClass)
    {
      return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static MemberInfo MethodAddress(kl Self,
      [In] String AName)
    {
      return TObjectHelper.MethodAddress(Self, AName);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static String MethodName(kl Self,
      MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] String AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }

    static TEDBEngineManager() 
    {
      // Runs edbenginemgr's static constructor before this class is first used.
      RuntimeHelpers.RunClassConstructor(typeof(edbenginemgr).TypeHandle);
    }

  }


}
