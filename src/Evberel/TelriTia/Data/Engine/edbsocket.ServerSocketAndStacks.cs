/*
 * Runs the listening side of the socket layer. Once Listen succeeds, an accept thread drives
 * Accept, which wraps each new socket, counts it as a connection, raises the connect notifications
 * and hands it to a worker thread. Worker threads come first from a lock-guarded idle stack, then
 * from the OnGetThread handler, and last from DoCreateThread. They are registered in a handle list
 * guarded by a read-write section, and RemoveThread decides whether a finished thread is cached or
 * terminated. Disconnect relies on the FDisconnecting flag to stop new accepts and keep every
 * removed thread on the stack, then ends all registered threads and clears the stack.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
[TUnitName("Evberel.TelriTia.Data.Engine.edbsocket")]
public class TEDBServerSocketWrapper : TEDBSocketWrapper
{
  /// <summary>
  /// Upper bound on idle threads kept outside Disconnect; the setter does no check, so 0 or less
  /// caches none, because Count &lt; 0 is never true.
  /// </summary>
  internal int FThreadCacheSize;
  /// <summary>
  /// Changed only through LockedIncrement/LockedDecrement, so it counts seConnect events minus
  /// seDisconnect events without taking FThreadsSection.
  /// </summary>
  internal int FNumConnections;
  /// <summary>
  /// Idle threads ready for reuse; it has its own critical section, so Push, Pop and Count need no
  /// outer lock.
  /// </summary>
  internal TEDBThreadStack FThreadStack;
  /// <summary>
  /// Guards FThreads and FNumThreads together: writers take it for add and remove, readers for
  /// iteration and the count.
  /// </summary>
  internal TEDBReadWriteSection FThreadsSection;
  /// <summary>
  /// Registered threads, walked by handle cursor in GetNextThread and Disconnect.
  /// </summary>
  internal TEDBHandleObjects FThreads;
  internal int FNumThreads;
  /// <summary>
  /// Set only for the span of Disconnect; Accept and RemoveThread both read it to change their
  /// behaviour while shutting down.
  /// </summary>
  internal bool FDisconnecting;
  internal TEDBServerAcceptThread FDataServerAcceptThread;
  /// <summary>
  /// Each handler field holds at most one delegate, because the event accessors below store or
  /// clear the field rather than combine delegates.
  /// </summary>
  internal TEDBGetSocketWrapperEvent FOnGetSocketWrapper;
  internal TEDBGetThreadEvent FOnGetThread;
  internal TEDBThreadNotifyEvent FOnThreadStart;
  internal TEDBThreadNotifyEvent FOnThreadEnd;
  internal TEDBSocketNotifyEvent FOnClientConnect;
  internal TEDBSocketNotifyEvent FOnClientDisconnect;
  internal TEDBSocketErrorEvent FOnClientError;


  /// <summary>
  /// The client argument is not used; only the connection count changes.
  /// </summary>
  internal void AddClient(TEDBServerClientSocketWrapper AClient)
  {
    global::Evberel.TelriTia.Data.Engine.Units.edbcommon.LockedIncrement(ref FNumConnections);
  }


  internal void RemoveClient(TEDBServerClientSocketWrapper AClient)
  {
    global::Evberel.TelriTia.Data.Engine.Units.edbcommon.LockedDecrement(ref FNumConnections);
  }


  /// <summary>
  /// The object is added and the counter raised under one write lock, so GetActiveThreads never
  /// sees the two out of step.
  /// </summary>
  internal void AddThread(TEDBServerClientThread AThread)
  {
    FThreadsSection.BeginWrite(1);
    try
    {
      FThreads.AddObject(AThread, false);
      FNumThreads = FNumThreads + 1;
    }
    finally
    {
      FThreadsSection.EndWrite();
    }
  }


  /// <summary>
  /// Only a thread that was actually found in FThreads lowers the count and is cached or ended, so
  /// removing the same thread twice has no further effect.
  /// </summary>
  internal void RemoveThread(TEDBServerClientThread AThread)
  {
    FThreadsSection.BeginWrite(1);
    try
    {
      if (FThreads.RemoveObject(AThread, false))
      {
        FNumThreads = FNumThreads - 1;
        // While Disconnect runs, every removed thread is kept on the stack whatever the cache
        // size, so the stack still holds it for the Clear at the end of Disconnect. Otherwise a
        // thread is cached only below ThreadCacheSize; with the default of 64, the 65th idle
        // thread is not kept.
        if (FDisconnecting || (FThreadStack.Count < FThreadCacheSize))
          FThreadStack.Push(AThread);
        else
        {
          // FreeOnTerminate is set before Terminate so the thread frees itself once it ends, as
          // nothing here keeps a reference to it.
          AThread.FreeOnTerminate = true;
          AThread.Terminate();
        }
      }
    }
    finally
    {
      FThreadsSection.EndWrite();
    }
  }


  /// <summary>
  /// AHandle is a cursor: start it at 0 and pass it back unchanged on each call. The read lock is
  /// held for one step only, so the list may change between calls.
  /// </summary>
  internal bool GetNextThread(ref int AHandle, ref TEDBServerClientThread AThread)
  {
    bool result;
    TEDBHandleObject LHandleObject;
    FThreadsSection.BeginRead(1);
    try
    {
      LHandleObject = null;
      // On the last step AThread is set to null and false is returned, which ends the caller's
      // loop.
      if (FThreads.NextObject(ref AHandle, ref LHandleObject))
      {
        AThread = LHandleObject as TEDBServerClientThread;
        result = true;
      }
      else
      {
        AThread = null;
        result = false;
      }
    }
    finally
    {
      FThreadsSection.EndRead();
    }
    return result;
  }


  /// <summary>
  /// Only seConnect and seDisconnect change the count and raise handlers; any other event is
  /// ignored here.
  /// </summary>
  internal void ClientEvent(TEDBSocketWrapper SocketWrapper, TEDBSocketEvent SocketEvent)
  {
    if (SocketEvent == TEDBSocketEvent.seConnect)
    {
      AddClient(SocketWrapper as TEDBServerClientSocketWrapper);
      ClientConnect(SocketWrapper);
    }
    else
    {
      if (SocketEvent == TEDBSocketEvent.seDisconnect)
      {
        RemoveClient(SocketWrapper as TEDBServerClientSocketWrapper);
        ClientDisconnect(SocketWrapper);
      }
    }
  }


  /// <summary>
  /// ErrorCode is passed by ref through to the handler, so a handler may change the code the caller
  /// sees afterwards.
  /// </summary>
  internal void ClientError(TEDBSocketWrapper SocketWrapper, TEDBSocketError Error, ref int ErrorCode)
  {
    ClientErrorEvent(SocketWrapper, Error, ref ErrorCode);
  }


  /// <summary>
  /// Reads the counter without a lock, so the value may already be stale when returned.
  /// </summary>
  internal int GetActiveConnections()
  {
    int result;
    result = FNumConnections;
    return result;
  }


  internal int GetActiveThreads()
  {
    int result;
    FThreadsSection.BeginRead(1);
    try
    {
      result = FNumThreads;
    }
    finally
    {
      FThreadsSection.EndRead();
    }
    return result;
  }


  /// <summary>
  /// Taken under the stack's own lock, not FThreadsSection.
  /// </summary>
  internal int GetIdleThreads()
  {
    int result;
    result = FThreadStack.Count;
    return result;
  }


  /// <summary>
  /// Per accepted socket, the order is: wrap it, raise seAccept, count it and raise connect, then
  /// bind a thread. So connect handlers run before any worker thread holds the client.
  /// </summary>
  protected internal override global::System.Net.Sockets.Socket Accept()
  {
    global::System.Net.Sockets.Socket result;
    TEDBServerClientSocketWrapper NewSocketWrapper;
    result = null;
    // While disconnecting, nothing is accepted and null is returned.
    if (!FDisconnecting)
    {
      result = base.Accept();
      if (result != null)
      {
        NewSocketWrapper = GetClientSocket(result);
        Event(NewSocketWrapper, TEDBSocketEvent.seAccept);
        ClientEvent(NewSocketWrapper, TEDBSocketEvent.seConnect);
        GetServerThread(NewSocketWrapper);
      }
    }
    return result;
  }


  /// <summary>
  /// Lock() from the base wrapper is held for the whole shutdown. The finally below resets
  /// FDisconnecting even if a step throws, so a later Listen and Accept work again.
  /// </summary>
  protected internal override void Disconnect()
  {
    int LHandle;
    var LThread = default(TEDBServerClientThread);
    Lock();
    try
    {
      FDisconnecting = true;
      try
      {
        // Terminate is requested before the base disconnect and the wait comes after it, so the
        // accept thread is asked to stop before the socket goes down and is freed only once it has
        // finished.
        if (FDataServerAcceptThread != null)
        {
          FDataServerAcceptThread.Terminate();
          base.Disconnect();
          FDataServerAcceptThread.WaitFor();
          object FDataServerAcceptThread_ = FDataServerAcceptThread;
          edbcommon.FreeAndNil(ref FDataServerAcceptThread_);
          FDataServerAcceptThread = FDataServerAcceptThread_ as TEDBServerAcceptThread;
        }
        else
          base.Disconnect();
        LHandle = 0;
        LThread = null;
        // Each registered thread is terminated and waited for in turn, starting from handle 0.
        while (GetNextThread(ref LHandle, ref LThread))
        {
          LThread.Terminate();
          LThread.WaitFor();
        }
        // The ended threads were kept on the idle stack with the idle ones; all of them are ended
        // and freed here, so that no ended thread is handed a client after the next Listen.
        FThreadStack.Clear();
      }
      finally
      {
        FDisconnecting = false;
      }
    }
    finally
    {
      Unlock();
    }
  }


  /// <summary>
  /// Last fallback in GetServerThread, used when the idle stack is empty and OnGetThread gives
  /// nothing; descendants override it to create their own thread type.
  /// </summary>
  protected internal virtual TEDBServerClientThread DoCreateThread()
  {
    TEDBServerClientThread result;
    result = new TEDBServerClientThread();
    return result;
  }


  protected internal virtual void ThreadEnd(TEDBServerClientThread AThread)
  {
    if (FOnThreadEnd != null)
    {
      FOnThreadEnd.Invoke(this, AThread);
    }
  }


  protected internal virtual void ThreadStart(TEDBServerClientThread AThread)
  {
    if (FOnThreadStart != null)
    {
      FOnThreadStart.Invoke(this, AThread);
    }
  }


  /// <summary>
  /// A handler may supply its own wrapper; if it sets none, or no handler is set, a default wrapper
  /// owned by this server is built.
  /// </summary>
  protected internal virtual TEDBServerClientSocketWrapper GetClientSocket(global::System.Net.Sockets.Socket Socket)
  {
    TEDBServerClientSocketWrapper result;
    TEDBServerClientSocketWrapper LResult;
    result = null;
    if (FOnGetSocketWrapper != null)
    {
      LResult = null;
      FOnGetSocketWrapper.Invoke(this, Socket, ref LResult);
      result = LResult;
    }
    if (result == null)
    {
      result = new TEDBServerClientSocketWrapper(Socket, this);
    }
    // The NoDelay choice made at Listen is applied to every client wrapper, including ones
    // supplied by the handler.
    if (NoDelaySet)
      result.SetNoDelay();
    return result;
  }


  /// <summary>
  /// Source order is the idle stack, then OnGetThread, then DoCreateThread. Pop returns null on an
  /// empty stack, which is what moves the search on.
  /// </summary>
  protected internal virtual TEDBServerClientThread GetServerThread(TEDBServerClientSocketWrapper ClientSocketWrapper)
  {
    TEDBServerClientThread result;
    TEDBServerClientThread LThread;
    result = FThreadStack.Pop() as TEDBServerClientThread;
    if (result == null)
    {
      LThread = null;
      if (FOnGetThread != null)
      {
        FOnGetThread.Invoke(this, ref LThread);
        result = LThread;
      }
      if (result == null)
      {
        result = DoCreateThread();
      }
    }
    // Only an override of DoCreateThread can leave this null, in which case the client gets no
    // thread.
    if (result != null)
    {
      result.ClientConnect(ClientSocketWrapper);
    }
    return result;
  }


  protected internal virtual void ClientConnect(TEDBSocketWrapper Socket)
  {
    if (FOnClientConnect != null)
    {
      FOnClientConnect.Invoke(this, Socket);
    }
  }


  protected internal virtual void ClientDisconnect(TEDBSocketWrapper SocketWrapper)
  {
    if (FOnClientDisconnect != null)
    {
      FOnClientDisconnect.Invoke(this, SocketWrapper);
    }
  }


  protected internal virtual void ClientErrorEvent(TEDBSocketWrapper SocketWrapper, TEDBSocketError Error, ref int ErrorCode)
  {
    if (FOnClientError != null)
    {
      FOnClientError.Invoke(this, SocketWrapper, Error, ref ErrorCode);
    }
  }


  /// <summary>
  /// Starts with a cache of 64 idle threads, an empty stack and an empty thread list; the accept
  /// thread is created only by Listen.
  /// </summary>
  public TEDBServerSocketWrapper(global::System.Net.Sockets.Socket ASocket) : base(ASocket)
  {
    FThreadCacheSize = 64;
    FThreadStack = new TEDBThreadStack();
    FThreadsSection = new TEDBReadWriteSection();
    FThreads = new TEDBHandleObjects(4096, false);
  }


  /// <summary>
  /// The thread stack's own Dispose clears it, ending and freeing any idle threads.
  /// </summary>
  public override void Dispose()
  {
    if (!Disposed_)
    {
      // FreeAndNil takes an object by ref, so each field is copied to an object variable, freed,
      // and the nulled value cast back into the field.
      object FThreads_ = FThreads;
      edbcommon.FreeAndNil(ref FThreads_);
      FThreads = FThreads_ as TEDBHandleObjects;
      object FThreadsSection_ = FThreadsSection;
      edbcommon.FreeAndNil(ref FThreadsSection_);
      FThreadsSection = FThreadsSection_ as TEDBReadWriteSection;
      object FThreadStack_ = FThreadStack;
      edbcommon.FreeAndNil(ref FThreadStack_);
      FThreadStack = FThreadStack_ as TEDBThreadStack;
      base.Dispose();
      Disposed_ = true;
    }
  }


  [Browsable(false)]
  public int ActiveConnections
  {
    get
    {
      int result;
      result = GetActiveConnections();
      return result;
    }
  }


  [Browsable(false)]
  public int ActiveThreads
  {
    get
    {
      int result;
      result = GetActiveThreads();
      return result;
    }
  }


  [Browsable(false)]
  public int IdleThreads
  {
    get
    {
      int result;
      result = GetIdleThreads();
      return result;
    }
  }


  /// <summary>
  /// Changing it affects only later RemoveThread calls; threads already on the stack stay there.
  /// </summary>
  [Browsable(false)]
  public int ThreadCacheSize
  {
    get
    {
      int result;
      result = FThreadCacheSize;
      return result;
    }
    set
    {
      FThreadCacheSize = value;
    }
  }


  /// <summary>
  /// MethodImplOptions.Synchronized locks on this instance, so the getter and setter of each
  /// handler do not run at the same time.
  /// </summary>
  [MethodImpl(MethodImplOptions.Synchronized)]
  public TEDBGetSocketWrapperEvent get_OnGetSocketWrapper()
  {
    TEDBGetSocketWrapperEvent result;
    result = FOnGetSocketWrapper;
    return result;
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public void set_OnGetSocketWrapper(TEDBGetSocketWrapperEvent Value)
  {
    FOnGetSocketWrapper = Value;
  }


  /// <summary>
  /// Adding a handler replaces any earlier one, and removing clears the field whatever handler is
  /// passed, so only the last one added is called; the same holds for every event below.
  /// </summary>
  [Browsable(false)]
  public event TEDBGetSocketWrapperEvent OnGetSocketWrapper
  {
    [MethodImpl(MethodImplOptions.Synchronized)]
    add
    {
      set_OnGetSocketWrapper(value);
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    remove
    {
      set_OnGetSocketWrapper(null);
    }
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public TEDBGetThreadEvent get_OnGetThread()
  {
    TEDBGetThreadEvent result;
    result = FOnGetThread;
    return result;
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public void set_OnGetThread(TEDBGetThreadEvent Value)
  {
    FOnGetThread = Value;
  }


  [Browsable(false)]
  public event TEDBGetThreadEvent OnGetThread
  {
    [MethodImpl(MethodImplOptions.Synchronized)]
    add
    {
      set_OnGetThread(value);
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    remove
    {
      set_OnGetThread(null);
    }
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public TEDBThreadNotifyEvent get_OnThreadStart()
  {
    TEDBThreadNotifyEvent result;
    result = FOnThreadStart;
    return result;
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public void set_OnThreadStart(TEDBThreadNotifyEvent Value)
  {
    FOnThreadStart = Value;
  }


  [Browsable(false)]
  public event TEDBThreadNotifyEvent OnThreadStart
  {
    [MethodImpl(MethodImplOptions.Synchronized)]
    add
    {
      set_OnThreadStart(value);
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    remove
    {
      set_OnThreadStart(null);
    }
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public TEDBThreadNotifyEvent get_OnThreadEnd()
  {
    TEDBThreadNotifyEvent result;
    result = FOnThreadEnd;
    return result;
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public void set_OnThreadEnd(TEDBThreadNotifyEvent Value)
  {
    FOnThreadEnd = Value;
  }


  [Browsable(false)]
  public event TEDBThreadNotifyEvent OnThreadEnd
  {
    [MethodImpl(MethodImplOptions.Synchronized)]
    add
    {
      set_OnThreadEnd(value);
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    remove
    {
      set_OnThreadEnd(null);
    }
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public TEDBSocketNotifyEvent get_OnClientConnect()
  {
    TEDBSocketNotifyEvent result;
    result = FOnClientConnect;
    return result;
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public void set_OnClientConnect(TEDBSocketNotifyEvent Value)
  {
    FOnClientConnect = Value;
  }


  [Browsable(false)]
  public event TEDBSocketNotifyEvent OnClientConnect
  {
    [MethodImpl(MethodImplOptions.Synchronized)]
    add
    {
      set_OnClientConnect(value);
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    remove
    {
      set_OnClientConnect(null);
    }
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public TEDBSocketNotifyEvent get_OnClientDisconnect()
  {
    TEDBSocketNotifyEvent result;
    result = FOnClientDisconnect;
    return result;
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public void set_OnClientDisconnect(TEDBSocketNotifyEvent Value)
  {
    FOnClientDisconnect = Value;
  }


  [Browsable(false)]
  public event TEDBSocketNotifyEvent OnClientDisconnect
  {
    [MethodImpl(MethodImplOptions.Synchronized)]
    add
    {
      set_OnClientDisconnect(value);
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    remove
    {
      set_OnClientDisconnect(null);
    }
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public TEDBSocketErrorEvent get_OnClientError()
  {
    TEDBSocketErrorEvent result;
    result = FOnClientError;
    return result;
  }


  [MethodImpl(MethodImplOptions.Synchronized)]
  public void set_OnClientError(TEDBSocketErrorEvent Value)
  {
    FOnClientError = Value;
  }


  [Browsable(false)]
  public event TEDBSocketErrorEvent OnClientError
  {
    [MethodImpl(MethodImplOptions.Synchronized)]
    add
    {
      set_OnClientError(value);
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    remove
    {
      set_OnClientError(null);
    }
  }


  /// <summary>
  /// The accept thread is created only when the base listen left the wrapper connected; otherwise
  /// no clients are ever accepted.
  /// </summary>
  public override void Listen([In]string Name, [In]string Address, [In]string Service, ushort Port, [DefaultParameterValue(false)]bool NoDelay)
  {
    base.Listen(Name, Address, Service, Port, NoDelay);
    if (FConnected)
    {
      FDataServerAcceptThread = new TEDBServerAcceptThread(this);
    }
  }


  /// <summary>
  /// Forces the edbsocket unit's class constructor to run before this type is first used.
  /// </summary>
  static TEDBServerSocketWrapper()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbsocket).TypeHandle);
  }


  /// <summary>
  /// Class reference for the server wrapper; its parent is the base wrapper's class reference, and
  /// CreateInstance builds a wrapper around the given socket.
  /// </summary>
  [ComVisible(false)]
  [CLSCompliant(false)]
  public class MetaClass : TEDBSocketWrapper.TEDBSocketWrapperClass
  {
    public static MetaClass ClassRef;


    public MetaClass()
    {
      FInstanceTypeHandle = typeof(TEDBServerSocketWrapper).TypeHandle;
      FClassParent = TEDBSocketWrapper.TEDBSocketWrapperClass.Instance;
    }


    static MetaClass()
    {
      ClassRef = new MetaClass();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBServerSocketWrapper).TypeHandle);
    }


    public virtual object CreateInstance(global::System.Net.Sockets.Socket ASocket)
    {
      object result = new TEDBServerSocketWrapper(ASocket);
      return result;
    }
  }
}

/// <summary>
/// Lock-guarded stack of threads. Each public operation holds the critical section, and Clear holds
/// it while waiting for every thread to end.
/// </summary>
[TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
public class TEDBThreadStack : IDisposable
{
  internal TEDBCriticalSection FSection;
  internal TEDBObjectStack FStack;
  protected internal bool Disposed_;


  internal int GetCount()
  {
    Lock();
    try
    {
      return FStack.Count;
    }
    finally
    {
      Unlock();
    }
  }


  protected internal void Lock()
  {
    FSection.Enter();
  }


  protected internal void Unlock()
  {
    FSection.Leave();
  }


  public TEDBThreadStack()
  {
    FSection = new TEDBCriticalSection();
    FStack = new TEDBObjectStack();
  }


  /// <summary>
  /// Clear runs first, so the object stack is already empty when it is freed and frees nothing
  /// further.
  /// </summary>
  public virtual void Dispose()
  {
    if (!Disposed_)
    {
      Clear();
      object FStack_ = FStack;
      edbcommon.FreeAndNil(ref FStack_);
      FStack = FStack_ as TEDBObjectStack;
      object FSection_ = FSection;
      edbcommon.FreeAndNil(ref FSection_);
      FSection = FSection_ as TEDBCriticalSection;
      Disposed_ = true;
    }
  }


  [Browsable(false)]
  public int Count
  {
    get
    {
      int result;
      result = GetCount();
      return result;
    }
  }


  public void Push(TEDBThread Value)
  {
    Lock();
    try
    {
      FStack.Push(Value);
    }
    finally
    {
      Unlock();
    }
  }


  public TEDBThread Pop()
  {
    Lock();
    try
    {
      return FStack.Pop() as TEDBThread;
    }
    finally
    {
      Unlock();
    }
  }


  /// <summary>
  /// The lock stays held while each thread is waited for, so Push, Pop and Count from other threads
  /// block until every cached thread has ended.
  /// </summary>
  public void Clear()
  {
    Lock();
    try
    {
      while (FStack.Count > 0)
      {
        TEDBThread LThread = FStack.Pop() as TEDBThread;
        try
        {
          // FreeOnTerminate is cleared so the thread does not free itself on ending; it is waited
          // for and then freed here, in the finally even if the wait throws.
          LThread.FreeOnTerminate = false;
          LThread.Terminate();
          LThread.WaitFor();
        }
        finally
        {
          object LThread_ = LThread;
          edbcommon.FreeAndNil(ref LThread_);
          LThread = LThread_ as TEDBThread;
        }
      }
    }
    finally
    {
      Unlock();
    }
  }


  static TEDBThreadStack()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
  }


  [CLSCompliant(false)]
  [ComVisible(false)]
  public class MetaClass : Borland.Delphi.g
  {
    public static MetaClass ClassRef;


    public MetaClass()
    {
      FInstanceTypeHandle = typeof(TEDBThreadStack).TypeHandle;
    }


    static MetaClass()
    {
      ClassRef = new MetaClass();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBThreadStack).TypeHandle);
    }


    public virtual object CreateInstance()
    {
      object result = new TEDBThreadStack();
      return result;
    }
  }
}

/// <summary>
/// Array-backed stack with no lock of its own; TEDBThreadStack wraps each call in its critical
/// section.
/// </summary>
[TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
public class TEDBObjectStack : IDisposable
{
  internal int FCount;
  internal int FCapacity;
  internal object[] FObjects;
  protected internal bool Disposed_;


  /// <summary>
  /// Frees from the top down, then sets the count to 0; Dispose relies on it, so a disposed stack
  /// frees whatever it still holds.
  /// </summary>
  internal void FreeObjects()
  {
    for (int I = FCount - 1; I >= 0; I--)
    {
      object LObject = FObjects[I];
      edbcommon.FreeAndNil(ref LObject);
      FObjects[I] = LObject;
    }
    FCount = 0;
  }


  /// <summary>
  /// The requested count is adjusted by edbcommon.BlockOffset with the expand count, and the array
  /// is resized only when that result exceeds the current capacity, so it never shrinks.
  /// </summary>
  internal void SetCapacity(int Value)
  {
    Value = edbcommon.BlockOffset(Value, GetExpandCount());
    if (Value > FCapacity)
    {
      global::System.Array.Resize(ref FObjects, Value);
      FCapacity = Value;
    }
  }


  protected internal virtual int GetExpandCount()
  {
    int result;
    result = 256;
    return result;
  }


  public virtual void Dispose()
  {
    if (!Disposed_)
    {
      FreeObjects();
      Disposed_ = true;
    }
  }


  [Browsable(false)]
  public int Count
  {
    get
    {
      int result;
      result = FCount;
      return result;
    }
  }


  public void Push(object Value)
  {
    // The count is raised before SetCapacity so the capacity covers the new top slot at FCount -
    // 1.
    FCount = FCount + 1;
    SetCapacity(FCount);
    FObjects[FCount - 1] = Value;
  }


  /// <summary>
  /// Items are copied in array order, so the last element becomes the top. For example, with 2
  /// items stacked, pushing [a, b, c] makes the count 5, puts a at index 2 and c at index 4, and
  /// the next Pop returns c. A null or empty array adds nothing.
  /// </summary>
  public void Push(object[] Value)
  {
    int LStart = FCount;
    FCount = FCount + (Value != null ? Value.Length : 0);
    SetCapacity(FCount);
    if (Value != null && Value.Length > 0)
      global::System.Array.Copy(Value, 0, FObjects, LStart, Value.Length);
  }


  /// <summary>
  /// Returns null on an empty stack instead of throwing, and clears the vacated slot so the array
  /// keeps no reference to the popped object.
  /// </summary>
  public object Pop()
  {
    object result = null;
    if (FCount > 0)
    {
      result = FObjects[FCount - 1];
      FObjects[FCount - 1] = null;
      FCount = FCount - 1;
    }
    return result;
  }


  /// <summary>
  /// Same as Pop without removing: the top item, or null when empty.
  /// </summary>
  public object Peek()
  {
    object result;
    if (FCount > 0)
      result = FObjects[FCount - 1];
    else
      result = null;
    return result;
  }


  static TEDBObjectStack()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
  }


  public TEDBObjectStack()
  {
  }


  [CLSCompliant(false)]
  [ComVisible(false)]
  public class MetaClass : Borland.Delphi.g
  {
    public static MetaClass ClassRef;


    public MetaClass()
    {
      FInstanceTypeHandle = typeof(TEDBObjectStack).TypeHandle;
    }


    static MetaClass()
    {
      ClassRef = new MetaClass();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBObjectStack).TypeHandle);
    }


    public virtual object CreateInstance()
    {
      object result = new TEDBObjectStack();
      return result;
    }
  }
}
}
