/*
 * Presents a TEDBServerSocketWrapper as a server socket component. Opening starts listening on the
 * host, address, service and port held by the base socket, and closing disconnects the wrapper's
 * socket. The handlers for threads and client connections and the thread cache size are not stored
 * here: each getter and setter forwards straight to the wrapper, which the constructor creates and
 * Dispose frees. The listen and accept handlers and the Opened, Address, Port and Service
 * properties are re-declared only to forward to the base class. Handler accessors are marked
 * Synchronized, so calls on one socket instance run one at a time under its lock.
 */
using System;
using Borland.Delphi;
using Borland.Vcl;
using edbsocket;
using edbsocket.Units;
using edbenginemgr.Units;
using edbcommsmgr.Units;
using edbcommon;
using edbcommon.Units;

namespace edbsocket
{
  [Borland.Delphi.TUnitName("edbsocket")]
  public class TEDBServerSocket : TEDBCustomSocket, System.IDisposable
  {
    /// <summary>
    /// Created by the constructor taking an owner and handed to the base through InitSocket. Every
    /// thread and client handler and the thread cache size live on it, so these accessors need it
    /// to exist.
    /// </summary>
    protected internal TEDBServerSocketWrapper FServerSocketWrapper;
    /// <summary>
    /// Set after the wrapper is freed so the body of Dispose runs only once.
    /// </summary>
    protected internal bool Disposed_;

    /// <summary>
    /// Acts only when the requested state differs from the wrapper's Connected flag, so opening an
    /// open socket or closing a closed one does nothing. Host, address and service are passed by
    /// reference, so values the wrapper assigns land in the base's fields. The int port is cast to
    /// ushort, so 70000 becomes 4464.
    /// </summary>
    protected internal override void DoOpen(bool Value)
    {
      if (Value != FServerSocketWrapper.Connected)
        if (FServerSocketWrapper.Connected)
          FServerSocketWrapper.Disconnect(FServerSocketWrapper.Socket);
        else
          FServerSocketWrapper.Listen(ref FHost, ref FAddress, ref FService, (ushort)FPort);
    }

    /// <summary>
    /// This and the getters and setters below keep no state of their own; each reads or replaces
    /// the value stored on the wrapper.
    /// </summary>
    protected internal TEDBGetThreadEvent GetGetThreadEvent()
    {
      TEDBGetThreadEvent Result = FServerSocketWrapper.get_OnGetThread();

      return Result;
    }

    protected internal TEDBGetSocketWrapperEvent GetGetSocketWrapperEvent()
    {
      TEDBGetSocketWrapperEvent Result = FServerSocketWrapper.get_OnGetSocketWrapper();

      return Result;
    }

    protected internal int GetThreadCacheSize()
    {
      int Result = FServerSocketWrapper.ThreadCacheSize;

      return Result;
    }

    protected internal TEDBThreadNotifyEvent GetOnThreadStart()
    {
      TEDBThreadNotifyEvent Result = FServerSocketWrapper.get_OnThreadStart();

      return Result;
    }

    protected internal TEDBThreadNotifyEvent GetOnThreadEnd()
    {
      TEDBThreadNotifyEvent Result = FServerSocketWrapper.get_OnThreadEnd();

      return Result;
    }

    protected internal TEDBSocketErrorEvent GetOnClientError()
    {
      TEDBSocketErrorEvent Result = FServerSocketWrapper.get_OnClientError();

      return Result;
    }

    protected internal TEDBSocketNotifyEvent GetOnClientConnect()
    {
      TEDBSocketNotifyEvent Result = FServerSocketWrapper.get_OnClientConnect();

      return Result;
    }

    protected internal TEDBSocketNotifyEvent GetOnClientDisconnect()
    {
      TEDBSocketNotifyEvent Result = FServerSocketWrapper.get_OnClientDisconnect();

      return Result;
    }

    protected internal void SetGetThreadEvent(TEDBGetThreadEvent Value)
    {
      FServerSocketWrapper.set_OnGetThread(Value);
    }

    protected internal void SetGetSocketWrapperEvent(TEDBGetSocketWrapperEvent Value)
    {
      FServerSocketWrapper.set_OnGetSocketWrapper(Value);
    }

    /// <summary>
    /// Changes the wrapper's value directly; the constructor starts it at 10.
    /// </summary>
    protected internal void SetThreadCacheSize(int Value)
    {
      FServerSocketWrapper.ThreadCacheSize = Value;
    }

    protected internal void SetOnThreadStart(TEDBThreadNotifyEvent Value)
    {
      FServerSocketWrapper.set_OnThreadStart(Value);
    }

    protected internal void SetOnThreadEnd(TEDBThreadNotifyEvent Value)
    {
      FServerSocketWrapper.set_OnThreadEnd(Value);
    }

    protected internal void SetOnClientConnect(TEDBSocketNotifyEvent Value)
    {
      FServerSocketWrapper.set_OnClientConnect(Value);
    }

    protected internal void SetOnClientDisconnect(TEDBSocketNotifyEvent Value)
    {
      FServerSocketWrapper.set_OnClientDisconnect(Value);
    }

    protected internal void SetOnClientError(TEDBSocketErrorEvent Value)
    {
      FServerSocketWrapper.set_OnClientError(Value);
    }

    /// <summary>
    /// Creates the wrapper with a null owner and registers it with the base through InitSocket
    /// before setting the thread cache size to 10.
    /// </summary>
    public TEDBServerSocket(object AOwner)
    {
      FServerSocketWrapper = new TEDBServerSocketWrapper(null);
      InitSocket(FServerSocketWrapper);
      FServerSocketWrapper.ThreadCacheSize = 10;
    }

    /// <summary>
    /// Frees the wrapper through FreeAndNil and stores back whatever is left in the reference. The
    /// accessors that forward to the wrapper depend on it, so call them only before this.
    /// </summary>
    public virtual void Dispose()
    {
      if (!Disposed_)
      {
        object _obj_FServerSocketWrapper = FServerSocketWrapper;
        edbcommon.Units.edbcommon.FreeAndNil(ref _obj_FServerSocketWrapper);
        FServerSocketWrapper = _obj_FServerSocketWrapper as TEDBServerSocketWrapper;
        Disposed_ = true;
      }
    }

    /// <summary>
    /// Returns the same wrapper instance the accessors forward to, not a copy.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public TEDBServerSocketWrapper SocketWrapper
    {
      get
      {
        TEDBServerSocketWrapper Result = FServerSocketWrapper;

        return Result;
      }
    }

    /// <summary>
    /// Re-declared with new only to hide it from the designer; reads and writes go straight to the
    /// base property.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    new public bool Opened
    {
      get
      {
        bool Result = base.Opened;

        return Result;
      }

      set
      {
        base.Opened = value;
      }
    }

    [System.ComponentModel.Browsable(false)]
    new public string Address
    {
      get
      {
        string Result = base.Address;

        return Result;
      }

      [param: System.Runtime.InteropServices.In]
      set
      {
        base.Address = value;
      }
    }

    /// <summary>
    /// Held as int, but DoOpen narrows it to ushort when listening.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    new public int Port
    {
      get
      {
        int Result = base.Port;

        return Result;
      }

      set
      {
        base.Port = value;
      }
    }

    [System.ComponentModel.Browsable(false)]
    new public string Service
    {
      get
      {
        string Result = base.Service;

        return Result;
      }

      [param: System.Runtime.InteropServices.In]
      set
      {
        base.Service = value;
      }
    }

    /// <summary>
    /// Stored on the wrapper rather than here, through GetThreadCacheSize and SetThreadCacheSize.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public int ThreadCacheSize
    {
      get
      {
        int Result = GetThreadCacheSize();

        return Result;
      }

      set
      {
        SetThreadCacheSize(value);
      }
    }

    /// <summary>
    /// Synchronized takes this socket's instance lock for the call, the same lock used by the other
    /// accessors marked this way.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    new public TEDBSocketNotifyEvent get_OnListen()
    {
      TEDBSocketNotifyEvent Result = base.get_OnListen();

      return Result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    new public void set_OnListen(TEDBSocketNotifyEvent Value)
    {
      base.set_OnListen(Value);
    }

    [System.ComponentModel.Browsable(false)]
    new public event TEDBSocketNotifyEvent OnListen
    {
      // Adding and removing go to the base event, so handlers accumulate there as usual.
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        base.OnListen += value;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove
      {
        base.OnListen -= value;
      }
    }

    /// <summary>
    /// Forwards to the base accept handler under the instance lock.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    new public TEDBSocketNotifyEvent get_OnAccept()
    {
      TEDBSocketNotifyEvent Result = base.get_OnAccept();

      return Result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    new public void set_OnAccept(TEDBSocketNotifyEvent Value)
    {
      base.set_OnAccept(Value);
    }

    [System.ComponentModel.Browsable(false)]
    new public event TEDBSocketNotifyEvent OnAccept
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        base.OnAccept += value;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove
      {
        base.OnAccept -= value;
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public TEDBGetThreadEvent get_OnGetThread()
    {
      TEDBGetThreadEvent Result = GetGetThreadEvent();

      return Result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void set_OnGetThread(TEDBGetThreadEvent Value)
    {
      SetGetThreadEvent(Value);
    }

    /// <summary>
    /// Unlike OnListen and OnAccept, adding a handler calls the setter, so it replaces whatever
    /// handler the wrapper held, and handlers do not accumulate.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public event TEDBGetThreadEvent OnGetThread
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        set_OnGetThread(value);
      }

      // Removing leaves the wrapper's handler in place; replacing it goes through set_OnGetThread.
      remove
      {
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public TEDBGetSocketWrapperEvent get_OnGetSocketWrapper()
    {
      TEDBGetSocketWrapperEvent Result = GetGetSocketWrapperEvent();

      return Result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void set_OnGetSocketWrapper(TEDBGetSocketWrapperEvent Value)
    {
      SetGetSocketWrapperEvent(Value);
    }

    /// <summary>
    /// Same single-handler rule: a new handler overwrites the previous one on the wrapper.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public event TEDBGetSocketWrapperEvent OnGetSocketWrapper
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        set_OnGetSocketWrapper(value);
      }

      remove
      {
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public TEDBThreadNotifyEvent get_OnThreadStart()
    {
      TEDBThreadNotifyEvent Result = GetOnThreadStart();

      return Result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void set_OnThreadStart(TEDBThreadNotifyEvent Value)
    {
      SetOnThreadStart(Value);
    }

    /// <summary>
    /// Thread start and end handlers live on the wrapper and follow the same replace-on-add rule.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public event TEDBThreadNotifyEvent OnThreadStart
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        set_OnThreadStart(value);
      }

      remove
      {
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public TEDBThreadNotifyEvent get_OnThreadEnd()
    {
      TEDBThreadNotifyEvent Result = GetOnThreadEnd();

      return Result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void set_OnThreadEnd(TEDBThreadNotifyEvent Value)
    {
      SetOnThreadEnd(Value);
    }

    [System.ComponentModel.Browsable(false)]
    public event TEDBThreadNotifyEvent OnThreadEnd
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        set_OnThreadEnd(value);
      }

      remove
      {
      }
    }

    /// <summary>
    /// Client connect, disconnect and error handlers are also single values on the wrapper. Each
    /// add overwrites, and each remove leaves the stored handler.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public TEDBSocketNotifyEvent get_OnClientConnect()
    {
      TEDBSocketNotifyEvent Result = GetOnClientConnect();

      return Result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void set_OnClientConnect(TEDBSocketNotifyEvent Value)
    {
      SetOnClientConnect(Value);
    }

    [System.ComponentModel.Browsable(false)]
    public event TEDBSocketNotifyEvent OnClientConnect
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        set_OnClientConnect(value);
      }

      remove
      {
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public TEDBSocketNotifyEvent get_OnClientDisconnect()
    {
      TEDBSocketNotifyEvent Result = GetOnClientDisconnect();

      return Result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void set_OnClientDisconnect(TEDBSocketNotifyEvent Value)
    {
      SetOnClientDisconnect(Value);
    }

    [System.ComponentModel.Browsable(false)]
    public event TEDBSocketNotifyEvent OnClientDisconnect
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        set_OnClientDisconnect(value);
      }

      remove
      {
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public TEDBSocketErrorEvent get_OnClientError()
    {
      TEDBSocketErrorEvent Result = GetOnClientError();

      return Result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void set_OnClientError(TEDBSocketErrorEvent Value)
    {
      SetOnClientError(Value);
    }

    [System.ComponentModel.Browsable(false)]
    public event TEDBSocketErrorEvent OnClientError
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        set_OnClientError(value);
      }

      remove
      {
      }
    }

    /// <summary>
    /// Forces the edbsocket unit's class constructor to run before this type is used.
    /// </summary>
    static TEDBServerSocket()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket.Units.edbsocket).TypeHandle);
    }

    /// <summary>
    /// Creates no wrapper, so the forwarding accessors and DoOpen have nothing to reach with this
    /// form.
    /// </summary>
    public TEDBServerSocket()
    {
    }

    /// <summary>
    /// The single instance adh is built in its static constructor. sp(object) returns a socket with
    /// its wrapper created; sp() uses the parameterless constructor.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CLSCompliant(false)]
    new public class kx : TEDBCustomSocket.kv
    {
      public static kx adh;

      public kx() : base()
      {
        FInstanceTypeHandle = typeof(TEDBServerSocket).TypeHandle;
        FClassParent = TEDBCustomSocket.kv.adf;
      }

      static kx()
      {
        adh = new kx();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerSocket).TypeHandle);
      }

      public virtual object sp(object AOwner)
      {
        object Result = new TEDBServerSocket(AOwner);

        return Result;
      }

      new public virtual object sp()
      {
        object Result = new TEDBServerSocket();

        return Result;
      }
    }
  }
}
