/*
 * Provides a background repeating timer and a growable object list. A TEDBThreadTimer owns at most
 * one TEDBTimerThread at a time. Changing Enabled, Interval or the OnTimer handler stops and frees
 * that thread, and starts a new one only when the interval is nonzero, the timer is enabled and a
 * handler is set. The thread waits on its own event for the interval and then calls back into
 * FireTimer, so the handler runs on that thread. TEDBObjectList keeps a 0-based array of objects
 * whose length can exceed Count, and grows it through SetCapacity.
 */
namespace Evberel.TelriTia.Data.Engine {
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
public class TEDBTimerThread : TEDBThread {
  internal TEDBEvent FEvent;
  internal TEDBThreadTimer FTimer;
  internal uint FInterval;
  /// <summary>
  /// Each pass waits up to FInterval on FEvent. A result of 0 calls FireTimer, 1 terminates the
  /// thread, and any other result simply waits again. Terminated is checked after the wait, so a
  /// Stop during the wait ends the loop without a final firing.
  /// </summary>
  protected internal override void Execute() {
while (! this.Terminated)
{
  int LWaitResult = this.FEvent.WaitFor(this.FInterval);
  if (! this.Terminated)
    if (LWaitResult ==0)
      this.FTimer.FireTimer();
    else
      if (LWaitResult ==1)
        this.Terminate();
}

}

/// <summary>
/// The fields are assigned before Start because Execute reads FEvent, FTimer and FInterval as soon
/// as the thread runs.
/// </summary>
public TEDBTimerThread(TEDBThreadTimer ATimer, uint IntervalToUse) : 
  base(Evberel.TelriTia.Data.Engine.TEDBThreadPriority.tpLower)
{
  this.FEvent = new TEDBEvent();
  this.FTimer = ATimer;
  this.FInterval = IntervalToUse;
  this.Start();
}

/// <summary>
/// The base class is disposed first and the event only afterwards. Disposed_ keeps a second call
/// from doing anything.
/// </summary>
public override void Dispose()
{
  if (! this.Disposed_)
  {
    base.Dispose();
    object LEvent = this.FEvent;
    Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LEvent);
    this.FEvent = LEvent as TEDBEvent;
    this.Disposed_ = true;
  }
}

[Browsable(false)]  
public TEDBThreadTimer Timer
  { get {
      return this.FTimer;
  }
}

[Browsable(false)]  
public uint Interval
  { get {
      return this.FInterval;
  }
}

/// <summary>
/// The terminate flag is set before the event is signalled, so the early-ended wait in Execute
/// finds Terminated already true. Stop does not wait for the thread to finish; UpdateTimer calls
/// WaitFor after it.
/// </summary>
public void Stop()
{
  {
    this.Terminate();
    this.FEvent.Signal();
  }
}

static TEDBTimerThread()
{
  RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommon).TypeHandle);
}

[CLSCompliant(false)]  
[ComVisible(false)]  
public class TClassTEDBTimerThread : TEDBThread.kw 
{
  public static TEDBTimerThread.TClassTEDBTimerThread Instance;
  public TClassTEDBTimerThread()
  {
    FInstanceTypeHandle = typeof(TEDBTimerThread).TypeHandle;
    FClassParent = TEDBThread.kw.ahk;
  }

  static TClassTEDBTimerThread()
  {
    Instance = new TEDBTimerThread.TClassTEDBTimerThread();
    RuntimeHelpers.RunClassConstructor(typeof(TEDBTimerThread).TypeHandle);
  }

  public virtual object xg(TEDBThreadTimer ATimer, uint IntervalToUse)
  {
    return new TEDBTimerThread(ATimer,IntervalToUse);
  }

}
}

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
public class TEDBThreadTimer : IDisposable {
  internal uint FInterval;
  internal TEDBTimerThread FThread;
  internal TEDBNotifyEvent FOnTimer;
  internal bool FEnabled;

protected internal bool Disposed_;

/// <summary>
/// The current thread is always torn down first: Stop signals it, WaitFor blocks on it, and only
/// then is it freed. A new thread is created only when FInterval is nonzero, FEnabled is true and
/// FOnTimer is set. For example, setting Interval to 0 on a running timer leaves no thread. Each
/// restart begins a fresh full interval.
/// </summary>
internal void UpdateTimer()
{
  if (this.FThread != null)
  {
    TEDBTimerThread LThread = this.FThread;
    LThread.Stop();
    LThread.WaitFor();
    object LOldThread = this.FThread;
    Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LOldThread);
    this.FThread = LOldThread as TEDBTimerThread;
  }
  if ((this.FInterval !=0) && this.FEnabled && (this.FOnTimer != null))
    this.FThread = new TEDBTimerThread(this,this.FInterval);
}

/// <summary>
/// Only a real change restarts the thread; assigning the current value again does nothing.
/// </summary>
internal void SetEnabled(bool Value)
{
  if (Value !=this.FEnabled)
  {
    this.FEnabled = Value;
    this.UpdateTimer();
  }
}

internal void SetInterval(uint Value)
{
  if (Value !=this.FInterval)
  {
    this.FInterval = Value;
    this.UpdateTimer();
  }
}

/// <summary>
/// Unlike the Enabled and Interval setters, this restarts the thread even when the same handler is
/// assigned again, which resets the countdown.
/// </summary>
internal void SetOnTimer(TEDBNotifyEvent Value)
{
  this.FOnTimer = Value;
  this.UpdateTimer();
}

/// <summary>
/// Runs on the timer thread, called from TEDBTimerThread.Execute; a null handler is skipped.
/// </summary>
internal void FireTimer()
{
  if (this.FOnTimer !=null)
    this.FOnTimer(this);
}

  /// <summary>
  /// FEnabled starts false, so no thread exists until Enabled is set true and a handler is
  /// assigned.
  /// </summary>
  public TEDBThreadTimer()
{
  this.FInterval = 1000;
}

/// <summary>
/// Clearing FEnabled before UpdateTimer makes it stop and free the thread without starting a new
/// one.
/// </summary>
public virtual void Dispose()
{
  if (! this.Disposed_)
  {
    this.FEnabled = false;
    this.UpdateTimer();
    this.Disposed_ = true;
  }
}

[Browsable(false)]  
public bool Enabled
  { get {
    return this.FEnabled;
  }
  set {
    this.SetEnabled(value);
  }
}

[Browsable(false)]  
public uint Interval
  { get {
    return this.FInterval;
  }
  set {
    this.SetInterval(value);
  }
}

/// <summary>
/// Synchronized on an instance method locks on this object, so handler changes from different
/// threads are serialized. The Enabled and Interval setters take no such lock.
/// </summary>
[MethodImpl(MethodImplOptions.Synchronized)]  
public TEDBNotifyEvent get_OnTimer()
{
  return this.FOnTimer;
}

[MethodImpl(MethodImplOptions.Synchronized)]  
public void set_OnTimer(TEDBNotifyEvent Value)
{
  this.SetOnTimer(Value);
}

[Browsable(false)]  
public event TEDBNotifyEvent OnTimer {
[MethodImpl(MethodImplOptions.Synchronized)]  
add {
  this.set_OnTimer(value);
}
[MethodImpl(MethodImplOptions.Synchronized)]  
remove {
  if (this.FOnTimer == value)
    this.set_OnTimer(null);
}
}

public void Free()
{
  Borland.Delphi.TObjectHelper.Free(this);
}

[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
public Borland.Delphi.g ClassType()
{
  return Borland.Delphi.TObjectHelper.ClassType(this);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static string ClassName(TEDBThreadTimer.TClassTEDBThreadTimer Self)
{
  return Borland.Delphi.TObjectHelper.ClassName(Self);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static bool ClassNameIs(TEDBThreadTimer.TClassTEDBThreadTimer Self, [In] string Name)
{
  return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
}

[Borland.Delphi.TMethodAttribute(4u)]  
[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
public static Borland.Delphi.g ClassParent(TEDBThreadTimer.TClassTEDBThreadTimer Self)
{
  return Borland.Delphi.TObjectHelper.ClassParent(Self);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static Type ClassInfo(TEDBThreadTimer.TClassTEDBThreadTimer Self)
{
  return Borland.Delphi.TObjectHelper.ClassInfo(Self);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static bool InheritsFrom(TEDBThreadTimer.TClassTEDBThreadTimer Self, Borland.Delphi.g AClass)
{
  return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static System.Reflection.MemberInfo MethodAddress(TEDBThreadTimer.TClassTEDBThreadTimer Self, [In] string AName)
{
  return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static string MethodName(TEDBThreadTimer.TClassTEDBThreadTimer Self, System.Reflection.MemberInfo ACode)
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

static TEDBThreadTimer()
{
  RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommon).TypeHandle);
}

[CLSCompliant(false)]  
[ComVisible(false)]  
public class TClassTEDBThreadTimer : Borland.Delphi.g 
{
  public static TEDBThreadTimer.TClassTEDBThreadTimer Instance;
  public TClassTEDBThreadTimer()
  {
    FInstanceTypeHandle = typeof(TEDBThreadTimer).TypeHandle;
  }

  static TClassTEDBThreadTimer()
  {
    Instance = new TEDBThreadTimer.TClassTEDBThreadTimer();
    RuntimeHelpers.RunClassConstructor(typeof(TEDBThreadTimer).TypeHandle);
  }

  public virtual object Create()
  {
    return new TEDBThreadTimer();
  }

}
}

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
public class TEDBObjectList : IDisposable {
  /// <summary>
  /// FCount is the number of slots in use. FCapacity is the length of FObjects, and each Add or
  /// Insert keeps it at least FCount.
  /// </summary>
  internal int FCount;
  internal int FCapacity;
  internal System.Object[] FObjects;
  protected internal bool Disposed_;

  /// <summary>
  /// Items are passed to FreeAndNil from last to first through a local, and whatever that leaves is
  /// written back. Count then drops to 0, but the array keeps its length.
  /// </summary>
  internal void FreeObjects()
{
  {
    for (int i = this.FCount - 1; i >=0; i--)
    {
      object LObject = this.FObjects[i];
      Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LObject);
      this.FObjects[i] = LObject;
    }
    this.FCount = 0;
  }
}

/// <summary>
/// Value is first passed through BlockOffset with GetExpandCount. The array only grows: the new
/// array receives the old items, capped at the new length. A request at or below the current
/// capacity changes nothing.
/// </summary>
internal void SetCapacity(int Value)
{
  {
    Value = Evberel.TelriTia.Data.Engine.Units.edbcommon.BlockOffset(Value,this.GetExpandCount());
    if (Value > this.FCapacity)
    {
      System.Object[] LObjects = this.FObjects;
      System.Object[] LNewObjects = new object[((0 < Value) ? Value : 0)];
      if ((Value > 0) && (LObjects != null))
      {
        int LCount;
        if ((LCount = LObjects.Length) > Value)
          LCount = Value;
        if (LCount > 0)
          System.Array.Copy(LObjects,LNewObjects,LCount);
      }
      this.FObjects = LNewObjects;
      this.FCapacity = Value;
    }
  }
}

/// <summary>
/// Index is used on the array directly, not checked against Count, so a slot past Count but inside
/// the capacity can be read.
/// </summary>
internal object GetObject(int Index)
{
  {
    return this.FObjects[Index];
  }
}

internal void SetObject(int Index, object Value)
{
    this.FObjects[Index] = Value;
}

protected internal virtual int GetExpandCount() {
return 256;
}

public virtual void Dispose()
{
  if (! this.Disposed_)
  {
    this.FreeObjects();
    this.Disposed_ = true;
  }
}

[Browsable(false)]  
public int Count
  { get {
      return this.FCount;
  }
}

[IndexerName("Objects")]  
[Browsable(false)]  
public object this[int Index]
  { get {
      return this.GetObject(Index);
  }
  set {
    this.SetObject(Index,value);
  }
}

/// <summary>
/// Linear search over the used slots with object.Equals, so a null Value matches a null slot. The
/// first match wins, and -1 means none.
/// </summary>
public int Find(object Value)
{
  {
    int Result = -1;
    for (int i = 0; i <= (this.FCount - 1); i++)
    {
      if (object.Equals(this.FObjects[i],Value))
      {
        Result = i;
        break;
      }
    }
    return Result;
  }
}

/// <summary>
/// Count is raised before growing so that SetCapacity sees the new size; the item lands at index
/// Count - 1.
/// </summary>
public void Add(object Value)
{
  {
    this.FCount++;
    this.SetCapacity(this.FCount);
    this.FObjects[(this.FCount-1)] = Value;
  }
}

/// <summary>
/// After growing, the items from Index to the old end move up one place. Example: with Count 3,
/// Insert(1, x) makes Count 4, copies 2 items from index 1 to index 2, then stores x at 1. Index
/// equal to the old Count skips the copy, as in Add.
/// </summary>
public void Insert(int Index, object Value)
{
  {
    this.FCount++;
    this.SetCapacity(this.FCount);
    if (Index < (this.FCount-1))
      System.Array.Copy(this.FObjects,Index,this.FObjects,(Index + 1),((this.FCount - 1) - Index));
    this.FObjects[Index] = Value;
  }
}

/// <summary>
/// Later items move down one place, then the freed last slot is set to null. Example: with Count 4,
/// Delete(1) copies 2 items from index 2 to index 1 and clears index 3.
/// </summary>
public void Delete(int Index)
{
  {
    if (Index < (this.FCount-1))
      System.Array.Copy(this.FObjects,(Index + 1),this.FObjects,Index,(this.FCount - (Index + 1)));
    this.FObjects[(this.FCount-1)] = null;
    this.FCount--;
  }
}

/// <summary>
/// Only the first match found by Find is deleted; with no match the list is left unchanged and
/// false is returned.
/// </summary>
public bool Remove(object Value)
{
  {
    bool Result = false;
    int Index = this.Find(Value);
    if (Index !=-1)
    {
      this.Delete(Index);
      Result = true;
    }
    return Result;
  }
}

public void Free()
{
  Borland.Delphi.TObjectHelper.Free(this);
}

[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
public Borland.Delphi.g ClassType()
{
  return Borland.Delphi.TObjectHelper.ClassType(this);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static string ClassName(TEDBObjectList.TClassTEDBObjectList Self)
{
  return Borland.Delphi.TObjectHelper.ClassName(Self);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static bool ClassNameIs(TEDBObjectList.TClassTEDBObjectList Self, [In] string Name)
{
  return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
}

[Borland.Delphi.TMethodAttribute(4u)]  
[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
public static Borland.Delphi.g ClassParent(TEDBObjectList.TClassTEDBObjectList Self)
{
  return Borland.Delphi.TObjectHelper.ClassParent(Self);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static Type ClassInfo(TEDBObjectList.TClassTEDBObjectList Self)
{
  return Borland.Delphi.TObjectHelper.ClassInfo(Self);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static bool InheritsFrom(TEDBObjectList.TClassTEDBObjectList Self, Borland.Delphi.g AClass)
{
  return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static System.Reflection.MemberInfo MethodAddress(TEDBObjectList.TClassTEDBObjectList Self, [In] string AName)
{
  return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
}

[Borland.Delphi.TMethodAttribute(4u)]  
public static string MethodName(TEDBObjectList.TClassTEDBObjectList Self, System.Reflection.MemberInfo ACode)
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

static TEDBObjectList()
{
  RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommon).TypeHandle);
}

[CLSCompliant(false)]  
[ComVisible(false)]  
public class TClassTEDBObjectList : Borland.Delphi.g 
{
  public static TEDBObjectList.TClassTEDBObjectList Instance;
  public TClassTEDBObjectList()
  {
    FInstanceTypeHandle = typeof(TEDBObjectList).TypeHandle;
  }

  static TClassTEDBObjectList()
  {
    Instance = new TEDBObjectList.TClassTEDBObjectList();
    RuntimeHelpers.RunClassConstructor(typeof(TEDBObjectList).TypeHandle);
  }

  public virtual object Create()
  {
    return new TEDBObjectList();
  }

}

} }
