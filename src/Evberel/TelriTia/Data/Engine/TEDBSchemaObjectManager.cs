/*
 * Manages the open, initialize, reset and close lifecycle of one privileged schema object on
 * behalf of a local database manager. Open and Close work in pairs: a use count tracks how many
 * callers hold the object, and a separate count tracks opens that also opened referenced objects.
 * Guard flags make nested Open or Close calls skip the lifecycle work. Subclasses supply the real
 * work through the virtual Internal hooks, which are empty here. Locks go through the database
 * manager's lock manager. The evaluator context forwards progress, status and log events to the
 * session manager.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Borland.Delphi;

using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
  public class TEDBSchemaObjectManager : TEDBHandleObject, IDisposable {
    [Browsable(false)]
    public TEDBLocalSessionManager SessionManager { get { return this.GetSessionManager(); } }
    [Browsable(false)]
    public TEDBLocalDatabaseManager DatabaseManager { get { return this.FDatabaseManager; } }
    [Browsable(false)]
    public TEDBPrivilegedSchemaObject SchemaObject { get { return this.FSchemaObject; } }
    [Browsable(false)]
    public bool Initialized {
      get {
        bool RESULT = default(bool);
        RESULT = this.FInitialized;
        return RESULT;
      }
    }
    [Browsable(false)]
    public bool Opened {
      get {
        bool RESULT = default(bool);
        RESULT = this.FOpened;
        return RESULT;
      }
    }
    [Browsable(false)]
    public bool Opening {
      get {
        bool RESULT = default(bool);
        RESULT = this.FOpening;
        return RESULT;
      }
    }
    [Browsable(false)]
    public bool Closing {
      get {
        bool RESULT = default(bool);
        RESULT = this.FClosing;
        return RESULT;
      }
    }
    [Browsable(false)]
    public int UseCount {
      get {
        int RESULT = default(int);
        RESULT = this.FUseCount;
        return RESULT;
      }
    }
    /// <summary>
    /// Open overwrites this from GetKeepOpen on each first open, so a value set while the object is
    /// closed does not last past the next first open.
    /// </summary>
    [Browsable(false)]
    public bool KeepOpen {
      get {
        bool RESULT = default(bool);
        RESULT = this.FKeepOpen;
        return RESULT;
      }
      set { this.FKeepOpen = value; }
    }
    // TEDBSchemaObjectManager
    internal TEDBLocalDatabaseManager FDatabaseManager = null;
    internal TEDBPrivilegedSchemaObject FSchemaObject = null;
    internal TEDBLocalExprEvaluator FEvaluator = null;
    protected internal TEDBLocalExprEvaluator Evaluator { get { return this.FEvaluator; } }
    internal TEDBEvaluatorContext FContext = null;
    protected internal TEDBEvaluatorContext Context { get { return this.FContext; } }
    internal bool FInitialized = false;
    internal bool FOpened = false;
    internal bool FOpening = false;
    internal bool FClosing = false;
    internal int FUseCount = 0;
    /// <summary>
    /// Each Open with OpenReferenced adds one, and Close calls InternalCloseReferenced only while
    /// this is positive, so referenced objects are closed at most as often as they were opened.
    /// </summary>
    internal int FRefOpenCount = 0;
    internal bool FKeepOpen = false;
    /// <summary>
    /// Holds the snapshot taken by SaveKeepOpen for RestoreKeepOpen; no other code shown reads it.
    /// </summary>
    internal bool FLastKeepOpen = false;
    protected internal bool Disposed_ = false;
    internal TEDBLocalSessionManager GetSessionManager() {
      TEDBLocalSessionManager RESULT = default(TEDBLocalSessionManager);
      RESULT = this.FDatabaseManager.SessionManager;
      return RESULT;
    }
    internal void SaveKeepOpen() {
      this.FLastKeepOpen = this.FKeepOpen;
    }
    internal void RestoreKeepOpen() {
      this.FKeepOpen = this.FLastKeepOpen;
    }
    /// <summary>
    /// The base returns false, so the object closes fully when its last user closes unless a
    /// subclass overrides this.
    /// </summary>
    protected internal virtual bool GetKeepOpen() {
      bool RESULT = default(bool);
      RESULT = false;
      return RESULT;
    }
    /// <summary>
    /// Lifecycle hooks for subclasses. Open and Close decide when each one runs.
    /// </summary>
    protected internal virtual void InternalOpen() { }
    protected internal virtual void InternalReopen() { }
    protected internal virtual void InternalOpenReferenced() { }
    protected internal virtual void InternalInitialize() { }
    protected internal virtual void InternalReset() { }
    protected internal virtual void InternalCloseReferenced() { }
    protected internal virtual void InternalClose() { }
    /// <summary>
    /// Clears KeepOpen and forces the close, so InternalReset and InternalClose run and the lock is
    /// released whatever the use count is.
    /// </summary>
    protected internal virtual void BeforeDestroy() {
      this.FKeepOpen = false;
      this.Close(true, true, true);
    }
    protected internal void CheckPrivilege(int PrivilegeToCheck, [In] string OperationName) {
      this.SessionManager.CheckPrivilege(this.FSchemaObject, PrivilegeToCheck, OperationName);
    }
    /// <summary>
    /// Wired to the context's OnProgress in the constructor; Continue takes the session manager's
    /// SetProgress result.
    /// </summary>
    protected internal void DoProgress(int PercentDone, ref bool Continue) {
      Continue = this.SessionManager.SetProgress(PercentDone);
    }
    protected internal void DoStatusMessage([In] string StatusMsg, bool UserStatus = false) {
      this.SessionManager.StatusMessage(StatusMsg, UserStatus);
    }
    protected internal void DoLogMessage([In] string LogMsg) {
      this.SessionManager.LogMessage(LogMsg);
    }
    /// <summary>
    /// The evaluator is shared from the session manager, while the context is created here and
    /// owned by this manager; its events call back into the Do methods below.
    /// </summary>
    public TEDBSchemaObjectManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObjectToManage) {
      this.FDatabaseManager = OwnerDatabaseManager;
      this.FSchemaObject = SchemaObjectToManage;
      this.FEvaluator = this.SessionManager.Evaluator;
      this.FContext = new TEDBEvaluatorContext();
      this.FContext.SetDatabaseManager(this.FDatabaseManager);
      this.FContext.set_OnProgress(this.DoProgress);
      this.FContext.set_OnStatusMessage(this.DoStatusMessage);
      this.FContext.set_OnLogMessage(this.DoLogMessage);
    }
    /// <summary>
    /// Frees only the owned context and not the shared evaluator; Disposed_ makes a second call do
    /// nothing. It does not close the object; BeforeDestroy does that.
    /// </summary>
    public virtual void Dispose() {
      if (!this.Disposed_) {
        object oFContext = this.FContext;
        edbcommon.FreeAndNil(ref oFContext);
        this.FContext = oFContext as TEDBEvaluatorContext;
        this.Disposed_ = true;
      }
    }
    /// <summary>
    /// ltNone takes no lock and returns false. For an exclusive request on a kept-open object with
    /// no users that still holds a shared lock, the shared lock is released first, because Close
    /// left it in place.
    /// </summary>
    public bool LockObject(TEDBLockType LockType) {
      bool RESULT = default(bool);
      RESULT = false;
      if (LockType != TEDBLockType.ltNone) {
        if (((LockType == TEDBLockType.ltExclusive) && this.KeepOpen) && ((this.UseCount == 0) && ((this.SchemaObject.LockState & TEDBLockStates.lsSharedLocked) != 0))) {
          this.UnlockObject(TEDBLockType.ltShared);
        }
        RESULT = this.FDatabaseManager.LockManager.LockObject(this.FSchemaObject, LockType);
      }
      return RESULT;
    }
    public void UnlockObject(TEDBLockType LockType) {
      if (LockType != TEDBLockType.ltNone) {
        this.FDatabaseManager.LockManager.UnlockObject(this.FSchemaObject, LockType);
      }
    }
    /// <summary>
    /// Example: the first Open runs InternalOpen and InternalInitialize, sets the reference count
    /// to 1 and the use count to 1. A second Open finds the object opened with one user, skips
    /// reopening, and raises both counts to 2.
    /// </summary>
    public virtual void Open(bool OpenReferenced = true) {
      if (!this.FOpening) {
        this.FOpening = true;
        try {
          if (!this.FOpened) {
            try {
              this.FKeepOpen = this.GetKeepOpen();
              this.InternalOpen();
              this.FOpened = true;
              try {
                this.InternalInitialize();
                this.FInitialized = true;
              }
              catch (Exception InitError) {
                // Non-Exception throw objects are unwrapped before being stored. The reset is
                // followed by a rethrow into the outer catch, which also closes the object, so a
                // failed initialization leaves it unopened.
                object EE = InitError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)InitError).WrappedException : InitError;
                Borland.Delphi.Units.System.aps = EE;
                this.InternalReset();
                this.FInitialized = false;
                throw;
              }
            }
            catch (Exception OpenError) {
              object EE = OpenError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)OpenError).WrappedException : OpenError;
              Borland.Delphi.Units.System.aps = EE;
              this.InternalClose();
              this.FOpened = false;
              throw;
            }
          }
          else if (this.FUseCount == 0) {
            if ((this.FSchemaObject.ObjectState & TEDBObjectStates.osInTransaction) == 0) {
              this.InternalReopen();
              this.FKeepOpen = this.FKeepOpen && ((this.FSchemaObject.LockState & TEDBLockStates.lsExclusiveLocked) == 0);
            }
            // Close resets the object whenever the use count reaches zero, so a kept-open object
            // must be initialized again here.
            if (!this.FInitialized) {
              try {
                this.InternalInitialize();
                this.FInitialized = true;
              }
              catch (Exception InitError) {
                object EE = InitError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)InitError).WrappedException : InitError;
                Borland.Delphi.Units.System.aps = EE;
                this.InternalReset();
                this.FInitialized = false;
                throw;
              }
            }
          }
          if (OpenReferenced) {
            this.InternalOpenReferenced();
            this.FRefOpenCount++;
          }
        }
        finally {
          this.FOpening = false;
        }
      }
      // Runs even when a nested call skipped the body, so each Open that returns normally needs a
      // matching Close.
      if (this.FOpened) this.FUseCount++;
    }
    /// <summary>
    /// Example: after two Opens, the first Close lowers the use count to 1 and closes one reference
    /// set. The second lowers it to 0 and resets; the object is closed and unlocked only if
    /// KeepOpen is false.
    /// </summary>
    public virtual void Close(bool ForceClose = false, bool CloseReferenced = true, bool UnlockAfterClose = true) {
      if (this.FOpened) {
        // Clamped so repeated Closes never make the count negative.
        if (this.FUseCount > 0) this.FUseCount--;
        // A nested Close, for example from inside InternalClose, still lowers the count but skips
        // the rest.
        if (!this.FClosing) {
          this.FClosing = true;
          try {
            if (CloseReferenced && (this.FRefOpenCount > 0)) {
              this.FRefOpenCount--;
              this.InternalCloseReferenced();
            }
            if (ForceClose || (this.FUseCount == 0)) {
              try {
                this.InternalReset();
              }
              finally {
                this.FInitialized = false;
              }
            }
            if (ForceClose || ((this.FUseCount == 0) && !this.FKeepOpen)) {
              try {
                this.InternalClose();
              }
              finally {
                // Releases whichever lock the object holds, checking exclusive first; this runs in
                // finally, so it happens even if InternalClose throws.
                if (UnlockAfterClose) {
                  if ((this.FSchemaObject.LockState & TEDBLockStates.lsExclusiveLocked) != 0) this.UnlockObject(TEDBLockType.ltExclusive); else this.UnlockObject(TEDBLockType.ltShared);
                }
                // A forced close drops every user at once, not just one.
                this.FUseCount = 0;
                this.FOpened = false;
              }
            }
          }
          finally {
            this.FClosing = false;
          }
        }
      }
    }
    [CLSCompliant(false), ComVisible(false)]
    public class nm : TEDBHandleObject.jd {
      public nm() {
        this.FInstanceTypeHandle = typeof(TEDBSchemaObjectManager).TypeHandle;
        this.FClassParent = TEDBHandleObject.jd.afr;
      }
      public static TEDBSchemaObjectManager.nm aka;
      public virtual object xg(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObjectToManage) {
        object result = new TEDBSchemaObjectManager(OwnerDatabaseManager, SchemaObjectToManage);
        return result;
      }
      static nm() {
        TEDBSchemaObjectManager.nm.aka = new TEDBSchemaObjectManager.nm();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSchemaObjectManager).TypeHandle);
      }
    }
    
    static TEDBSchemaObjectManager() {
      // Forces the edblocal class constructor to run before this type is used.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
    }
  }
}
