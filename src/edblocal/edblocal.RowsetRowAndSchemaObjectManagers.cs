/*
 * Keeps one manager object per schema object, sorted in an array so lookups use binary search, and
 * tracks each manager's open state through a use count and a keep-open flag. The collection's Open
 * locks the schema object and then calls the manager's Open; each Close either drops one use,
 * resets an idle manager that stays open, or fully closes it and releases its lock. Closing a
 * manager whose schema object is marked removed can take the manager out of its collection and
 * free the schema object. A separate row class stores a row ID inside the row's raw buffer and
 * keeps status, version and two counters that are saved and loaded after the base buffer data.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace edblocal
{

/// <summary>
/// Wraps one privileged schema object with an open and close life cycle, locking through the
/// database's lock manager, and an evaluator created at construction; subclasses fill in the
/// Internal* hooks.
/// </summary>
[TUnitName("edblocal")]
public class TEDBSchemaObjectManager : IDisposable
{
  internal TEDBLocalDatabaseManager FDatabaseManager;
  internal TEDBSchemaObjectManagers FSchemaObjectManagers;
  internal edbconfig.TEDBPrivilegedSchemaObject FSchemaObject;
  internal TEDBDatabaseEvaluator FEvaluator;
  internal bool FOpened;
  internal bool FOpening;
  internal bool FClosing;
  /// <summary>
  /// Counts Open calls not yet matched by a non-forced Close; the object is only closed for real
  /// when this reaches zero and keep-open is off, or on a forced close.
  /// </summary>
  internal int FUseCount;
  /// <summary>
  /// When true, an idle manager with a use count of zero stays open and is only reset.
  /// </summary>
  internal bool FKeepOpen;
  /// <summary>
  /// Snapshot taken by SaveKeepOpen, so a later RestoreKeepOpen can undo temporary changes such as
  /// the forced keep-open during a transaction.
  /// </summary>
  internal bool FLastKeepOpen;
  /// <summary>
  /// Checked at the end of Close: only when the manager ends up closed and the schema object has
  /// the removed state is the object dropped from the collection and freed.
  /// </summary>
  internal bool FFreeAfterClose;
  protected internal bool Disposed_;
  
  /// <summary>
  /// Open calls this after computing keep-open but before the transaction override, so the snapshot
  /// holds the non-transactional value.
  /// </summary>
  internal void SaveKeepOpen()
  {
    this.FLastKeepOpen = this.FKeepOpen;
  }
  
  internal void RestoreKeepOpen()
  {
    this.FKeepOpen = this.FLastKeepOpen;
  }
  
  protected internal TEDBDatabaseEvaluator Evaluator
  {
    get
    {
      TEDBDatabaseEvaluator Result = this.FEvaluator;
      return Result;
    }
  }
  
  /// <summary>
  /// Called from the constructor, so an override runs before the derived constructor body has
  /// executed.
  /// </summary>
  protected internal virtual TEDBDatabaseEvaluator CreateEvaluator()
  {
    TEDBDatabaseEvaluator Result = null;
    Result = new TEDBDatabaseEvaluator(this.FDatabaseManager);
    return Result;
  }
  
  /// <summary>
  /// FreeAndNil takes an object by reference, so the field passes through a temporary and is
  /// written back, ending up null.
  /// </summary>
  protected internal virtual void FreeEvaluator()
  {
    object obj1 = this.FEvaluator;
    edbcommon.Units.edbcommon.FreeAndNil(ref obj1);
    this.FEvaluator = obj1 as TEDBDatabaseEvaluator;
  }
  
  /// <summary>
  /// The base returns false, so unless a subclass overrides this, a manager closes as soon as its
  /// use count reaches zero outside a transaction.
  /// </summary>
  protected internal virtual bool GetKeepOpen()
  {
    bool Result = false;
    return Result;
  }
  
  /// <summary>
  /// The base hooks do nothing; Open calls InternalOpen once, or InternalReopen when an idle
  /// manager is opened again, and Close calls InternalReset before InternalClose.
  /// </summary>
  protected internal virtual void InternalOpen()
  {
  }
  
  protected internal virtual void InternalReopen()
  {
  }
  
  protected internal virtual void InternalReset()
  {
  }
  
  protected internal virtual void InternalClose()
  {
  }
  
  /// <summary>
  /// Clears keep-open and forces a close so the hooks run and the lock is released whatever the use
  /// count; the collection calls this before freeing a manager.
  /// </summary>
  protected internal virtual void BeforeDestroy()
  {
    this.FKeepOpen = false;
    this.Close(true);
  }
  
  /// <summary>
  /// Delegates to the session manager with this manager's schema object, so the privilege check is
  /// against the managed object.
  /// </summary>
  protected internal void CheckPrivilege(int PrivilegeToCheck, [In] string OperationName)
  {
    this.FDatabaseManager.SessionManager.CheckPrivilege(this.FSchemaObject, PrivilegeToCheck, OperationName);
  }
  
  public TEDBSchemaObjectManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, edbconfig.TEDBPrivilegedSchemaObject SchemaObjectToManage)
  {
    this.FDatabaseManager = OwnerDatabaseManager;
    this.FSchemaObjectManagers = OwnerSchemaObjectManagers;
    this.FSchemaObject = SchemaObjectToManage;
    this.FEvaluator = this.CreateEvaluator();
  }
  
  /// <summary>
  /// Only frees the evaluator; closing and unlocking are left to BeforeDestroy, which the
  /// collection calls before freeing.
  /// </summary>
  public virtual void Dispose()
  {
    if (!this.Disposed_)
    {
      this.FreeEvaluator();
      this.Disposed_ = true;
    }
  }
  
  [Browsable(false)]
  public TEDBLocalDatabaseManager DatabaseManager
  {
    get
    {
      TEDBLocalDatabaseManager Result = this.FDatabaseManager;
      return Result;
    }
  }
  
  [Browsable(false)]
  public edbconfig.TEDBPrivilegedSchemaObject SchemaObject
  {
    get
    {
      edbconfig.TEDBPrivilegedSchemaObject Result = this.FSchemaObject;
      return Result;
    }
  }
  
  [Browsable(false)]
  public bool Opened
  {
    get
    {
      bool Result = this.FOpened;
      return Result;
    }
  }
  
  [Browsable(false)]
  public bool Opening
  {
    get
    {
      bool Result = this.FOpening;
      return Result;
    }
  }
  
  [Browsable(false)]
  public bool Closing
  {
    get
    {
      bool Result = this.FClosing;
      return Result;
    }
  }
  
  [Browsable(false)]
  public int UseCount
  {
    get
    {
      int Result = this.FUseCount;
      return Result;
    }
  }
  
  [Browsable(false)]
  public bool KeepOpen
  {
    get
    {
      bool Result = this.FKeepOpen;
      return Result;
    }
    set
    {
      this.FKeepOpen = value;
    }
  }
  
  [Browsable(false)]
  public bool FreeAfterClose
  {
    get
    {
      bool Result = this.FFreeAfterClose;
      return Result;
    }
    set
    {
      this.FFreeAfterClose = value;
    }
  }
  
  /// <summary>
  /// Returns false for ltNone without touching the lock manager; otherwise returns whatever the
  /// lock manager reports.
  /// </summary>
  public bool LockObject(edbconfig.TEDBLockType LockType)
  {
    bool Result = false;
    if (LockType != edbconfig.TEDBLockType.ltNone)
    {
      // An idle kept-open manager can still hold a shared lock from earlier use, so that shared
      // lock is released before an exclusive lock is requested.
      if (LockType == edbconfig.TEDBLockType.ltExclusive && this.KeepOpen && this.UseCount == 0 && (this.SchemaObject.LockState & edbconfig.TEDBLockStates.lsSharedLocked) != 0)
      {
        this.UnlockObject(edbconfig.TEDBLockType.ltShared);
      }
      Result = this.FDatabaseManager.LockManager.LockObject(this.FSchemaObject, LockType);
    }
    return Result;
  }
  
  public void UnlockObject(edbconfig.TEDBLockType LockType)
  {
    if (LockType != edbconfig.TEDBLockType.ltNone)
    {
      this.FDatabaseManager.LockManager.UnlockObject(this.FSchemaObject, LockType);
    }
  }
  
  /// <summary>
  /// FOpening guards against re-entry: a nested Open during InternalOpen or InternalReopen returns
  /// at once without counting a use.
  /// </summary>
  public virtual void Open()
  {
    if (!this.FOpening)
    {
      this.FOpening = true;
      try
      {
        if (!this.FOpened)
        {
          try
          {
            this.InternalOpen();
            // Keep-open comes from the subclass, is saved, and is then forced on while the object
            // is in a transaction, so it stays open until that state clears.
            this.FKeepOpen = this.GetKeepOpen();
            this.SaveKeepOpen();
            if ((this.FSchemaObject.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) != 0)
            {
              this.FKeepOpen = true;
            }
            this.FOpened = true;
          }
          catch
          {
            // A failed open is undone through InternalClose and the manager is left closed before
            // the exception continues.
            this.InternalClose();
            this.FOpened = false;
            throw;
          }
        }
        else if (this.FUseCount == 0 && (this.FSchemaObject.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) == 0)
        {
          // An already open manager is reopened only when idle and outside a transaction;
          // keep-open is then dropped if an exclusive lock is held, so the next close releases
          // that lock.
          this.InternalReopen();
          this.FKeepOpen = this.FKeepOpen && (this.FSchemaObject.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0;
          this.SaveKeepOpen();
        }
        // Every successful call counts one use, whether it opened, reopened or found the object
        // already in use; three Opens need three non-forced Closes.
        this.FUseCount++;
      }
      finally
      {
        this.FOpening = false;
      }
    }
  }
  
  /// <summary>
  /// Reset does nothing on a closed manager, so ResetAll can call it on every entry.
  /// </summary>
  public virtual void Reset()
  {
    if (this.FOpened)
    {
      this.InternalReset();
    }
  }
  
  /// <summary>
  /// FClosing blocks re-entry, which matters because Remove, reached from the finally block,
  /// destroys this manager through BeforeDestroy and Close(true), and that nested call does
  /// nothing.
  /// </summary>
  public virtual void Close([DefaultParameterValue(false)] bool ForceClose)
  {
    if (!this.FClosing)
    {
      this.FClosing = true;
      try
      {
        if (this.FOpened)
        {
          // A forced close skips the decrement; the count is zeroed in the finally block below
          // instead.
          if (!ForceClose && this.FUseCount > 0)
          {
            this.FUseCount--;
          }
          // Reads as ForceClose or (use count zero and not keep-open); with a use count of 2 and
          // no force, one call only brings it to 1.
          if (ForceClose || this.FUseCount == 0 && !this.FKeepOpen)
          {
            try
            {
              this.InternalReset();
              this.InternalClose();
              // Only one lock level is released: exclusive if the object holds one, shared
              // otherwise.
              if ((this.FSchemaObject.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) != 0)
              {
                this.UnlockObject(edbconfig.TEDBLockType.ltExclusive);
              }
              else
              {
                this.UnlockObject(edbconfig.TEDBLockType.ltShared);
              }
            }
            finally
            {
              // Runs even when a hook or unlock throws, so the manager is always marked closed
              // with no uses after a full close.
              this.FUseCount = 0;
              this.FOpened = false;
            }
          }
          else if (this.FUseCount == 0 && (this.FSchemaObject.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) == 0)
          {
            // A kept-open idle manager outside a transaction stays open but has its state reset
            // for the next user.
            this.InternalReset();
          }
        }
      }
      finally
      {
        // Runs even when closing threw; the schema object is freed only when no open remains,
        // free-after-close is set and the object carries the removed state.
        if (!this.FOpened && this.FFreeAfterClose && (this.FSchemaObject.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
        {
          this.FSchemaObjectManagers.Remove(this.FSchemaObject);
          object obj1 = this.FSchemaObject;
          edbcommon.Units.edbcommon.FreeAndNil(ref obj1);
          this.FSchemaObject = obj1 as edbconfig.TEDBPrivilegedSchemaObject;
        }
        this.FClosing = false;
      }
    }
  }
  
  /// <summary>
  /// This and the members below delegate to TObjectHelper for freeing and class information.
  /// </summary>
  public void Free()
  {
    TObjectHelper.Free(this);
  }
  
  public TClassRef ClassType()
  {
    return TObjectHelper.ClassType(this);
  }
  
  [TMethod(4u)]
  public static string ClassName(ClassRef Self)
  {
    return TObjectHelper.ClassName(Self);
  }
  
  [TMethod(4u)]
  public static bool ClassNameIs(ClassRef Self, [In] string Name)
  {
    return TObjectHelper.ClassNameIs(Self, Name);
  }
  
  [TMethod(4u)]
  public static TClassRef ClassParent(ClassRef Self)
  {
    return TObjectHelper.ClassParent(Self);
  }
  
  [TMethod(4u)]
  public static Type ClassInfo(ClassRef Self)
  {
    return TObjectHelper.ClassInfo(Self);
  }
  
  [TMethod(4u)]
  public static bool InheritsFrom(ClassRef Self, TClassRef AClass)
  {
    return TObjectHelper.InheritsFrom(Self, AClass);
  }
  
  [TMethod(4u)]
  public static System.Reflection.MemberInfo MethodAddress(ClassRef Self, [In] string AName)
  {
    return TObjectHelper.MethodAddress(Self, AName);
  }
  
  [TMethod(4u)]
  public static string MethodName(ClassRef Self, System.Reflection.MemberInfo ACode)
  {
    return TObjectHelper.MethodName(Self, ACode);
  }
  
  public object FieldAddress([In] string AName)
  {
    return TObjectHelper.FieldAddress(this, AName);
  }
  
  public void Dispatch(ref object Message)
  {
    TObjectHelper.Dispatch(this, ref Message);
  }
  
  /// <summary>
  /// Forces the unit's type initializer to run before this class is used.
  /// </summary>
  static TEDBSchemaObjectManager()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
  }
  
  #region ClassReference Class

  /// <summary>
  /// Class reference object whose Create builds a manager from the same three arguments as the
  /// constructor.
  /// </summary>
  [CLSCompliant(false), ComVisible(false)]
  public class ClassRef : TClassRef
  {
    public static ClassRef Instance = new ClassRef();
    
    public ClassRef()
    {
      FInstanceTypeHandle = typeof(TEDBSchemaObjectManager).TypeHandle;
    }
    
    static ClassRef()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSchemaObjectManager).TypeHandle);
    }
    
    public virtual new object Create(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, edbconfig.TEDBPrivilegedSchemaObject SchemaObjectToManage)
    {
      object Result = null;
      Result = new TEDBSchemaObjectManager(OwnerDatabaseManager, OwnerSchemaObjectManagers, SchemaObjectToManage);
      return Result;
    }
  }
  #endregion
}

/// <summary>
/// Sorted, growable array of managers keyed by schema object; subclasses decide which manager type
/// CreateNew makes and how the capacity starts and grows.
/// </summary>
[TUnitName("edblocal")]
public abstract class TEDBSchemaObjectManagers : IDisposable
{
  internal TEDBLocalDatabaseManager FDatabaseManager;
  /// <summary>
  /// Number of live entries; slots from FCount up to FCapacity are spare array space.
  /// </summary>
  internal int FCount;
  internal int FCapacity;
  /// <summary>
  /// Kept in the order set by CompareSchemaObjectManagers, which Find's binary search relies on.
  /// </summary>
  internal TEDBSchemaObjectManager[] FManagers;
  protected internal bool Disposed_;
  
  protected internal abstract TEDBSchemaObjectManager CreateNew(TEDBLocalDatabaseManager OwnerDatabaseManager, edbconfig.TEDBPrivilegedSchemaObject SchemaObject);
  
  protected internal abstract int GetDefaultCapacity();
  
  protected internal abstract int GetCapacityExpandCount();
  
  /// <summary>
  /// Walks from the last entry down, calling BeforeDestroy on each manager before freeing it, then
  /// empties the count.
  /// </summary>
  internal void FreeAll()
  {
    for (int I = FCount - 1; I >= 0; I--)
    {
      this.FManagers[I].BeforeDestroy();
      object obj1 = this.FManagers[I];
      edbcommon.Units.edbcommon.FreeAndNil(ref obj1);
      this.FManagers[I] = obj1 as TEDBSchemaObjectManager;
    }
    this.FCount = 0;
  }
  
  /// <summary>
  /// Binary search that returns true with the match position, or false with the slot where the
  /// object should be inserted; the loop relies on the comparer returning exactly -1, 0 or 1.
  /// </summary>
  internal bool Find(edbconfig.TEDBPrivilegedSchemaObject SchemaObject, ref int IndexPos)
  {
    bool Result = false;
    int L = default(int);
    int H = default(int);
    int C = default(int);
    IndexPos = 0;
    if (this.FCount != 0)
    {
      C = 0;
      L = 0;
      H = this.FCount - 1;
      while (L <= H)
      {
        IndexPos = (L + H) / 2;
        C = edblocal.Units.edblocal.CompareSchemaObjectManagers(this.FManagers[IndexPos], SchemaObject);
        if (C == -1)
        {
          L = IndexPos + 1;
        }
        else if (C == 0)
        {
          Result = true;
          break;
        }
        else if (C == 1)
        {
          H = IndexPos - 1;
        }
      }
      // If the last probed entry sorts before the target, the insert slot is one past it; for
      // three entries with the target after all of them, the probes are 1 and 2 and the result is
      // 3.
      if (C == -1 && IndexPos < this.FCount)
      {
        IndexPos = IndexPos + 1;
      }
    }
    return Result;
  }
  
  /// <summary>
  /// Destroys the manager at the position, shifts the later entries down one slot, and clears the
  /// last used slot so no stale reference remains.
  /// </summary>
  internal void Delete(int DeletePos)
  {
    this.FManagers[DeletePos].BeforeDestroy();
    object obj1 = this.FManagers[DeletePos];
    edbcommon.Units.edbcommon.FreeAndNil(ref obj1);
    this.FManagers[DeletePos] = obj1 as TEDBSchemaObjectManager;
    if (DeletePos < this.FCount - 1)
    {
      Array.Copy(this.FManagers, DeletePos + 1, this.FManagers, DeletePos, this.FCount - (DeletePos + 1));
    }
    this.FManagers[this.FCount - 1] = null;
    this.FCount--;
  }
  
  /// <summary>
  /// The requested size is passed through BlockOffset with the subclass's expand count; the array
  /// only grows, keeping existing entries, and a smaller request leaves it unchanged.
  /// </summary>
  internal void SetCapacity(int Value)
  {
    Value = edbcommon.Units.edbcommon.BlockOffset(Value, this.GetCapacityExpandCount());
    if (Value > this.FCapacity)
    {
      TEDBSchemaObjectManager[] aOldManagers = this.FManagers;
      int length = (Value <= 0) ? 0 : Value;
      TEDBSchemaObjectManager[] aNewManagers = new TEDBSchemaObjectManager[length];
      if (Value > 0 && aOldManagers != null)
      {
        int copyLen = aOldManagers.Length;
        if (copyLen > Value)
        {
          copyLen = Value;
        }
        if (copyLen > 0)
        {
          Array.Copy(aOldManagers, aNewManagers, copyLen);
        }
      }
      this.FManagers = aNewManagers;
      this.FCapacity = Value;
    }
  }
  
  /// <summary>
  /// The count goes up first so SetCapacity makes room for the new entry before anything is stored
  /// in it.
  /// </summary>
  internal void IncCount()
  {
    this.FCount++;
    this.SetCapacity(this.FCount);
  }
  
  protected internal int Count
  {
    get
    {
      int Result = this.FCount;
      return Result;
    }
  }
  
  protected internal TEDBSchemaObjectManager[] Managers
  {
    get
    {
      TEDBSchemaObjectManager[] Result = this.FManagers;
      return Result;
    }
  }
  
  /// <summary>
  /// Calls the abstract GetDefaultCapacity from the constructor, so an override runs before the
  /// subclass constructor body.
  /// </summary>
  public TEDBSchemaObjectManagers(TEDBLocalDatabaseManager OwnerDatabaseManager)
  {
    this.FDatabaseManager = OwnerDatabaseManager;
    this.SetCapacity(this.GetDefaultCapacity());
  }
  
  public virtual void Dispose()
  {
    if (!this.Disposed_)
    {
      this.FreeAll();
      this.Disposed_ = true;
    }
  }
  
  /// <summary>
  /// Returns the existing manager or creates one and inserts it at Find's slot; the copy moves the
  /// old count minus the slot, so inserting at 1 into 3 entries moves 2 entries up.
  /// </summary>
  public TEDBSchemaObjectManager Get(edbconfig.TEDBPrivilegedSchemaObject SchemaObject)
  {
    TEDBSchemaObjectManager Result = null;
    int IndexPos = default(int);
    if (this.Find(SchemaObject, ref IndexPos))
    {
      Result = this.FManagers[IndexPos];
    }
    else
    {
      Result = this.CreateNew(this.FDatabaseManager, SchemaObject);
      try
      {
        if (IndexPos < this.FCount)
        {
          this.IncCount();
          Array.Copy(this.FManagers, IndexPos, this.FManagers, IndexPos + 1, this.FCount - 1 - IndexPos);
        }
        else
        {
          this.IncCount();
        }
        this.FManagers[IndexPos] = Result;
      }
      catch
      {
        object obj2 = Result;
        edbcommon.Units.edbcommon.FreeAndNil(ref obj2);
        Result = obj2 as TEDBSchemaObjectManager;
        throw;
      }
    }
    return Result;
  }
  
  /// <summary>
  /// Takes the lock before Open so the object is protected while it opens; a failed Open releases
  /// the same lock type, and a manager already inside Open is returned without locking.
  /// </summary>
  public TEDBSchemaObjectManager Open(edbconfig.TEDBPrivilegedSchemaObject SchemaObject, edbconfig.TEDBLockType LockType)
  {
    TEDBSchemaObjectManager Result = this.Get(SchemaObject);
    if (!Result.Opening)
    {
      Result.LockObject(LockType);
      try
      {
        Result.Open();
      }
      catch
      {
        Result.UnlockObject(LockType);
        throw;
      }
    }
    return Result;
  }
  
  public void ResetAll()
  {
    int L = default(int);
    int H = default(int);
    
    int I = default(int);
    H = FCount- 1;
    L = 0;
    for (I = L; I <= H; I++)
    {
      FManagers[I].Reset();
    }
  }
  
  /// <summary>
  /// Clearing keep-open first lets each non-forced Close fully close a manager whose use count
  /// reaches zero; a manager with more uses only loses one.
  /// </summary>
  public void CloseAll()
  {
    int L = default(int);
    int H = default(int);
    
    int I = default(int);
    H = FCount-1;
    L = 0;
    for (I = L; I <= H; I++)
    {
      FManagers[I].KeepOpen = false;
      FManagers[I].Close(false);
    }
  }
  
  /// <summary>
  /// Only idle managers without keep-open are closed, and for them Close(false) always takes the
  /// full close path; the entries stay in the array.
  /// </summary>
  public void CloseAllUnused()
  {
    int L = default(int);
    int H = default(int);
    
    int I = default(int);
    H = FCount-1;
    L = 0;
    for (I = L; I <= H; I++)
    {
      if (!this.FManagers[I].KeepOpen && this.FManagers[I].UseCount == 0)
      {
        this.FManagers[I].Close(false);
      }
    }
  }
  
  public void Remove(edbconfig.TEDBPrivilegedSchemaObject SchemaObject)
  {
    int IndexPos = default(int);
    if (this.Find(SchemaObject, ref IndexPos))
    {
      this.Delete(IndexPos);
    }
  }
  
  /// <summary>
  /// Walks backwards because Delete shifts later entries down, and walking forwards would skip the
  /// entry moved into the freed slot.
  /// </summary>
  public void RemoveAllUnused()
  {
    for (int I = FCount - 1; I >= 0; I--)
    {
      if (!FManagers[I].Opened)
      {
        Delete(I);
      }
    }
  }
  
  public void Free()
  {
    TObjectHelper.Free(this);
  }
  
  public TClassRef ClassType()
  {
    return TObjectHelper.ClassType(this);
  }
  
  [TMethod(4u)]
  public static string ClassName(ClassRef Self)
  {
    return TObjectHelper.ClassName(Self);
  }
  
  [TMethod(4u)]
  public static bool ClassNameIs(ClassRef Self, [In] string Name)
  {
    return TObjectHelper.ClassNameIs(Self, Name);
  }
  
  [TMethod(4u)]
  public static TClassRef ClassParent(ClassRef Self)
  {
    return TObjectHelper.ClassParent(Self);
  }
  
  [TMethod(4u)]
  public static Type ClassInfo(ClassRef Self)
  {
    return TObjectHelper.ClassInfo(Self);
  }
  
  [TMethod(4u)]
  public static bool InheritsFrom(ClassRef Self, TClassRef AClass)
  {
    return TObjectHelper.InheritsFrom(Self, AClass);
  }
  
  [TMethod(4u)]
  public static System.Reflection.MemberInfo MethodAddress(ClassRef Self, [In] string AName)
  {
    return TObjectHelper.MethodAddress(Self, AName);
  }
  
  [TMethod(4u)]
  public static string MethodName(ClassRef Self, System.Reflection.MemberInfo ACode)
  {
    return TObjectHelper.MethodName(Self, ACode);
  }
  
  public object FieldAddress([In] string AName)
  {
    return TObjectHelper.FieldAddress(this, AName);
  }
  
  public void Dispatch(ref object Message)
  {
    TObjectHelper.Dispatch(this, ref Message);
  }
  
  static TEDBSchemaObjectManagers()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
  }
  
  #region ClassReference Class
  [CLSCompliant(false), ComVisible(false)]
  public class ClassRef : TClassRef
  {
    public static ClassRef Instance = new ClassRef();
    
    public ClassRef()
    {
      FInstanceTypeHandle = typeof(TEDBSchemaObjectManagers).TypeHandle;
    }
    
    static ClassRef()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSchemaObjectManagers).TypeHandle);
    }
    
    /// <summary>
    /// The collection class is abstract, so this factory builds nothing and returns null.
    /// </summary>
    public virtual new object Create(TEDBLocalDatabaseManager OwnerDatabaseManager)
    {
      object Result = null;
      return Result;
    }
  }
  
  #endregion
}

/// <summary>
/// Row buffer for a rowset: the row ID sits in the raw stream after the header, the column values
/// are a view over that stream, and status, version and two counters are held in fields.
/// </summary>
[TUnitName("edblocal")]
public class TEDBRowsetRow : edblocal.TEDBTableFileBuffer
{
  internal TEDBRowsetManager FRowsetManager;
  internal byte FStatus;
  internal int FVersion;
  internal int FUpdateCounter;
  internal int FInternalCounter;
  internal TEDBRowsetRowValues FValues;
  
  /// <summary>
  /// Skips one byte past the header, the flag SetRowID writes, before reading the integer row ID.
  /// </summary>
  internal int GetRowID()
  {
    int Result = 0;
    edbcommon.TEDBMemoryStream Stream = RawStream;
    Stream.Position = HeaderSize + 1;
    Result = Stream.ReadInteger();
    return Result;
  }
  
  /// <summary>
  /// Writes a true flag and then the ID at the header offset, and marks the buffer modified so it
  /// is written back.
  /// </summary>
  internal void SetRowID(int Value)
  {
    edbcommon.TEDBMemoryStream Stream = RawStream;
    Stream.Position = HeaderSize;
    Stream.WriteBoolean(true);
    Stream.WriteInteger(Value);
    this.Modified = true;
  }
  
  /// <summary>
  /// Each of these setters marks the buffer modified only when the value actually changes.
  /// </summary>
  internal void SetStatus(byte Value)
  {
    if (Value != this.FStatus)
    {
      this.FStatus = Value;
      this.Modified = true;
    }
  }
  
  internal void SetVersion(int Value)
  {
    if (Value != this.FVersion)
    {
      this.FVersion = Value;
      this.Modified = true;
    }
  }
  
  internal void SetUpdateCounter(int Value)
  {
    if (Value != this.FUpdateCounter)
    {
      this.FUpdateCounter = Value;
      this.Modified = true;
    }
  }
  
  internal void SetInternalCounter(int Value)
  {
    if (Value != this.FInternalCounter)
    {
      this.FInternalCounter = Value;
      this.Modified = true;
    }
  }
  
  protected internal override int GetHeaderSize()
  {
    int Result = 0;
    Result = 17;
    return Result;
  }
  
  /// <summary>
  /// The values object is bound to the raw stream at the header offset, so it reads and writes
  /// column data directly in the row buffer.
  /// </summary>
  public TEDBRowsetRow(TEDBTableFileManager Owner) : base(Owner)
  {
    FRowsetManager = Owner as TEDBRowsetManager;
    FValues = new TEDBRowsetRowValues(this, RawStream, HeaderSize);
    FValues.CreateValueObjects();
  }
  
  /// <summary>
  /// The values object is freed before the base buffer is disposed.
  /// </summary>
  public override void Dispose()
  {
    if (!this.Disposed_)
    {
      object obj1 = this.FValues;
      edbcommon.Units.edbcommon.FreeAndNil(ref obj1);
      this.FValues = obj1 as TEDBRowsetRowValues;
      base.Dispose();
      this.Disposed_ = true;
    }
  }

  [Browsable(false)]
  public TEDBRowsetManager RowsetManager
  {
    get
    {
      TEDBRowsetManager Result = this.FRowsetManager;
      return Result;
    }
  }
  
  [Browsable(false)]
  public int RowID
  {
    get
    {
      int Result = default(int);
      Result = this.GetRowID();
      return Result;
    }
    set
    {
      this.SetRowID(value);
    }
  }
  
  [Browsable(false)]
  public byte Status
  {
    get
    {
      byte Result = this.FStatus;
      return Result;
    }
    set
    {
      this.SetStatus(value);
    }
  }
  
  [Browsable(false)]
  public int Version
  {
    get
    {
      int Result = this.FVersion;
      return Result;
    }
    set
    {
      this.SetVersion(value);
    }
  }
  
  [Browsable(false)]
  public int UpdateCounter
  {
    get
    {
      int Result = this.FUpdateCounter;
      return Result;
    }
    set
    {
      this.SetUpdateCounter(value);
    }
  }
  
  [Browsable(false)]
  public int InternalCounter
  {
    get
    {
      int Result = this.FInternalCounter;
      return Result;
    }
    set
    {
      this.SetInternalCounter(value);
    }
  }
  
  [Browsable(false)]
  public TEDBRowsetRowValues Values
  {
    get
    {
      TEDBRowsetRowValues Result = this.FValues;
      return Result;
    }
  }
  
  /// <summary>
  /// Increments through WrapIncInteger and always marks the buffer modified.
  /// </summary>
  public void IncVersion()
  {
    this.FVersion = edbmath.Units.edbmath.WrapIncInteger(this.FVersion, 1);
    this.Modified = true;
  }
  
  public void IncUpdateCounter()
  {
    this.FUpdateCounter = edbmath.Units.edbmath.WrapIncInteger(this.FUpdateCounter, 1);
    this.Modified = true;
  }
  
  /// <summary>
  /// Values are reset before the base copies the buffer; the four fields are copied directly,
  /// bypassing the setters.
  /// </summary>
  public virtual void Assign(TEDBRowsetRow FromRow)
  {
    this.FValues.Reset();
    base.Assign(FromRow);
    this.FStatus = FromRow.FStatus;
    this.FVersion = FromRow.FVersion;
    this.FUpdateCounter = FromRow.FUpdateCounter;
    this.FInternalCounter = FromRow.FInternalCounter;
  }
  
  /// <summary>
  /// Only when the base comparison matches are the four fields and the values compared, where a
  /// values result of zero counts as equal.
  /// </summary>
  public virtual bool Compare(TEDBRowsetRow RowToCompare)
  {
    bool Result = false;
    Result = base.Compare(RowToCompare);
    if (Result)
    {
      if (this.FStatus != RowToCompare.FStatus || this.FVersion != RowToCompare.FVersion || this.FUpdateCounter != RowToCompare.FUpdateCounter || this.FInternalCounter != RowToCompare.FInternalCounter || this.FValues.Compare(RowToCompare.Values, 0, false) != 0)
      {
        Result = false;
      }
    }
    return Result;
  }
  
  public override void Initialize()
  {
    base.Initialize();
    this.FStatus = 0;
    this.FVersion = 0;
    this.FUpdateCounter = 0;
    this.FInternalCounter = 0;
    this.FValues.Clear();
  }
  
  /// <summary>
  /// Writes the four fields after the base data in a fixed order that Load reads back in the same
  /// order.
  /// </summary>
  public override void Save(edbcommon.TEDBMemoryStream Stream)
  {
    base.Save(Stream);
    Stream.WriteByte(this.FStatus);
    Stream.WriteInteger(this.FVersion);
    Stream.WriteInteger(this.FUpdateCounter);
    Stream.WriteInteger(this.FInternalCounter);
  }
  
  public override void Load(edbcommon.TEDBMemoryStream Stream)
  {
    base.Load(Stream);
    this.FStatus = Stream.ReadByte();
    this.FVersion = Stream.ReadInteger();
    this.FUpdateCounter = Stream.ReadInteger();
    this.FInternalCounter = Stream.ReadInteger();
  }
  
  static TEDBRowsetRow()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
  }
  
  /// <summary>
  /// Leaves the rowset manager and values object null, unlike the owner constructor.
  /// </summary>
  public TEDBRowsetRow()
  {
  }
  
  #region ClassReference Class
  
  /// <summary>
  /// Class reference object whose Create overloads build a row with or without an owning table file
  /// manager.
  /// </summary>
  [CLSCompliant(false), ComVisible(false)]
  public new class ClassRef : TEDBTableFileBuffer.ClassRef
  {
    public static new ClassRef Instance = new ClassRef();
    
    public ClassRef()
    {
      FInstanceTypeHandle = typeof(TEDBRowsetRow).TypeHandle;
      FClassParent = TEDBTableFileBuffer.ClassRef.Instance;
    }
    
    static ClassRef()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRowsetRow).TypeHandle);
    }
    
    public override object Create(TEDBTableFileManager Owner)
    {
      object Result = new TEDBRowsetRow(Owner);
      return Result;
    }
    
    public virtual new object Create()
    {
      object Result = new TEDBRowsetRow();
      return Result;
    }
  }
  #endregion
}
}
