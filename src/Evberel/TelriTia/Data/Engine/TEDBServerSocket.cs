/*
 * Puts a listening server socket on top of a TEDBServerSocketWrapper, which does the listening and
 * client handling. Opening and closing go through DoOpen, which compares the requested state with
 * the wrapper's Connected flag and then calls Listen or Disconnect. Event hooks and the thread
 * cache size are kept on the wrapper, not on this class, and every public accessor reaches them
 * through a protected getter or setter. Public event access takes a lock on the socket object
 * itself, so a handler swap does not interleave with another thread's read or write. Dispose stops
 * listening before it frees the wrapper.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbsocket")]
	public class TEDBServerSocket : TEDBCustomSocket, System.IDisposable
	{
		#region fields
		/// <summary>
		/// Created in the constructor and passed to InitSocket, so the base class works on the same
		/// wrapper; null after Dispose.
		/// </summary>
		protected internal TEDBServerSocketWrapper FServerSocketWrapper;

		/// <summary>
		/// Keeps Dispose from closing and freeing the wrapper twice.
		/// </summary>
		protected internal bool Disposed_;

		#endregion fields

		#region methods

		/// <summary>
		/// Nothing happens when the requested state already matches the wrapper, so repeated opens
		/// or closes are harmless.
		/// </summary>
		protected internal override void DoOpen(bool Value, [DefaultParameterValue(false)] bool NoDelay)
		{
			// Should only occur if the Active state is changing
			if ( Value != (bool) FServerSocketWrapper.Connected )
			{
				if ( (bool) FServerSocketWrapper.Connected )
				{
					FServerSocketWrapper.Disconnect();
				}
				else
				{
					// The port is narrowed to ushort, so a value outside 0 to 65535 wraps, e.g.
					// 65536 becomes 0.
					FServerSocketWrapper.Listen(FHost, FAddress, FService, (ushort) FPort, NoDelay);
				}
			}
		}

		/// <summary>
		/// These getters read the handler stored on the wrapper and cast it to the public delegate
		/// type; the setters below write straight through to the wrapper.
		/// </summary>
		protected internal TEDBGetThreadEvent GetGetThreadEvent()
		{
			TEDBGetThreadEvent Result = (TEDBGetThreadEvent) FServerSocketWrapper.get_OnGetThread();
			return Result;
		}

		protected internal TEDBGetSocketWrapperEvent GetGetSocketWrapperEvent()
		{
			TEDBGetSocketWrapperEvent Result = (TEDBGetSocketWrapperEvent) FServerSocketWrapper.get_OnGetSocketWrapper();
			return Result;
		}

		protected internal int GetThreadCacheSize()
		{
			int Result = FServerSocketWrapper.ThreadCacheSize;
			return Result;
		}

		protected internal TEDBThreadNotifyEvent GetOnThreadStart()
		{
			TEDBThreadNotifyEvent Result = (TEDBThreadNotifyEvent) FServerSocketWrapper.get_OnThreadStart();
			return Result;
		}

		protected internal TEDBThreadNotifyEvent GetOnThreadEnd()
		{
			TEDBThreadNotifyEvent Result = (TEDBThreadNotifyEvent) FServerSocketWrapper.get_OnThreadEnd();
			return Result;
		}

		protected internal TEDBSocketErrorEvent GetOnClientError()
		{
			TEDBSocketErrorEvent Result = (TEDBSocketErrorEvent) FServerSocketWrapper.get_OnClientError();
			return Result;
		}

		protected internal TEDBSocketNotifyEvent GetOnClientConnect()
		{
			TEDBSocketNotifyEvent Result = (TEDBSocketNotifyEvent) FServerSocketWrapper.get_OnClientConnect();
			return Result;
		}

		protected internal TEDBSocketNotifyEvent GetOnClientDisconnect()
		{
			TEDBSocketNotifyEvent Result = (TEDBSocketNotifyEvent) FServerSocketWrapper.get_OnClientDisconnect();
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
		/// The wrapper starts with no socket; Listen supplies one when the socket is opened.
		/// </summary>
		public TEDBServerSocket(object AOwner) : base()
		{
			FServerSocketWrapper = new TEDBServerSocketWrapper((System.Net.Sockets.Socket) null);
			InitSocket((TEDBSocketWrapper) FServerSocketWrapper);
			// Default number of threads the wrapper keeps in its cache.
			FServerSocketWrapper.ThreadCacheSize = 10;
		}

		public virtual void Dispose()
		{
			if ( ! Disposed_ )
			{
				// Listening is stopped while the wrapper still exists, because FreeAndNil then
				// releases it and leaves the field null.
				DoOpen(false, false);
				object tpObj = FServerSocketWrapper;
				edbcommon.FreeAndNil(ref tpObj);
				FServerSocketWrapper = (TEDBServerSocketWrapper) tpObj;
				Disposed_ = true;
			}
		}

		#endregion methods

		#region properties

		[Browsable(false)]
		public TEDBServerSocketWrapper SocketWrapper
		{
			get
			{
				TEDBServerSocketWrapper Result = FServerSocketWrapper;
				return Result;
			}
		}

		/// <summary>
		/// These redeclarations only forward to the base members, so reads and writes behave as the
		/// inherited ones and only the Browsable(false) attribute is added.
		/// </summary>
		[Browsable(false)]
		public new bool Opened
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

		[Browsable(false)]
		public new string Address
		{
			get
			{
				string Result = base.Address;
				return Result;
			}
			set
			{
				base.Address = value;
			}
		}

		[Browsable(false)]
		public new int Port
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

		[Browsable(false)]
		public new string Service
		{
			get
			{
				string Result = base.Service;
				return Result;
			}
			set
			{
				base.Service = value;
			}
		}

		/// <summary>
		/// Reads and writes the wrapper's thread cache size directly, with no check on the value.
		/// </summary>
		[Browsable(false)]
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
		/// OnListen and OnAccept are stored by the base class; this class adds the lock around each
		/// read, write, add and remove.
		/// </summary>
		public TEDBSocketNotifyEvent get_OnListen()
		{
			TEDBSocketNotifyEvent Result;
			lock ( this )
			{
				Result = base.get_OnListen();
			}
			return Result;
		}

		public void set_OnListen(TEDBSocketNotifyEvent Value)
		{
			lock ( this )
			{
				base.set_OnListen(Value);
			}
		}

		/// <summary>
		/// Add and remove combine delegates through the base event, so several handlers can be
		/// attached.
		/// </summary>
		[Browsable(false)]
		public event TEDBSocketNotifyEvent OnListen
		{
			add
			{
				lock ( this )
				{
					base.OnListen += value;
				}
			}
			remove
			{
				lock ( this )
				{
					base.OnListen -= value;
				}
			}
		}

		public TEDBSocketNotifyEvent get_OnAccept()
		{
			TEDBSocketNotifyEvent Result;
			lock ( this )
			{
				Result = base.get_OnAccept();
			}
			return Result;
		}

		public void set_OnAccept(TEDBSocketNotifyEvent Value)
		{
			lock ( this )
			{
				base.set_OnAccept(Value);
			}
		}

		[Browsable(false)]
		public event TEDBSocketNotifyEvent OnAccept
		{
			add
			{
				lock ( this )
				{
					base.OnAccept += value;
				}
			}
			remove
			{
				lock ( this )
				{
					base.OnAccept -= value;
				}
			}
		}

		/// <summary>
		/// The wrapper-held hooks from here on keep one handler each: the setter stores the value
		/// on the wrapper in place of the one before.
		/// </summary>
		public TEDBGetThreadEvent get_OnGetThread()
		{
			TEDBGetThreadEvent Result;
			lock ( this )
			{
				Result = GetGetThreadEvent();
			}
			return Result;
		}

		public void set_OnGetThread(TEDBGetThreadEvent Value)
		{
			lock ( this )
			{
				SetGetThreadEvent(Value);
			}
		}

		/// <summary>
		/// Adding a handler passes it to the same setter, so the wrapper holds only the most
		/// recently added one.
		/// </summary>
		[Browsable(false)]
		public event TEDBGetThreadEvent OnGetThread
		{
			add
			{
				lock ( this )
				{
					SetGetThreadEvent(value);
				}
			}
			remove
			{
			}
		}

		public TEDBGetSocketWrapperEvent get_OnGetSocketWrapper()
		{
			TEDBGetSocketWrapperEvent Result;
			lock ( this )
			{
				Result = GetGetSocketWrapperEvent();
			}
			return Result;
		}

		public void set_OnGetSocketWrapper(TEDBGetSocketWrapperEvent Value)
		{
			lock ( this )
			{
				SetGetSocketWrapperEvent(Value);
			}
		}

		[Browsable(false)]
		public event TEDBGetSocketWrapperEvent OnGetSocketWrapper
		{
			add
			{
				lock ( this )
				{
					SetGetSocketWrapperEvent(value);
				}
			}
			remove
			{
			}
		}

		public TEDBThreadNotifyEvent get_OnThreadStart()
		{
			TEDBThreadNotifyEvent Result;
			lock ( this )
			{
				Result = GetOnThreadStart();
			}
			return Result;
		}

		public void set_OnThreadStart(TEDBThreadNotifyEvent Value)
		{
			lock ( this )
			{
				SetOnThreadStart(Value);
			}
		}

		[Browsable(false)]
		public event TEDBThreadNotifyEvent OnThreadStart
		{
			add
			{
				lock ( this )
				{
					SetOnThreadStart(value);
				}
			}
			remove
			{
			}
		}

		public TEDBThreadNotifyEvent get_OnThreadEnd()
		{
			TEDBThreadNotifyEvent Result;
			lock ( this )
			{
				Result = GetOnThreadEnd();
			}
			return Result;
		}

		public void set_OnThreadEnd(TEDBThreadNotifyEvent Value)
		{
			lock ( this )
			{
				SetOnThreadEnd(Value);
			}
		}

		[Browsable(false)]
		public event TEDBThreadNotifyEvent OnThreadEnd
		{
			add
			{
				lock ( this )
				{
					SetOnThreadEnd(value);
				}
			}
			remove
			{
			}
		}

		public TEDBSocketNotifyEvent get_OnClientConnect()
		{
			TEDBSocketNotifyEvent Result;
			lock ( this )
			{
				Result = GetOnClientConnect();
			}
			return Result;
		}

		public void set_OnClientConnect(TEDBSocketNotifyEvent Value)
		{
			lock ( this )
			{
				SetOnClientConnect(Value);
			}
		}

		[Browsable(false)]
		public event TEDBSocketNotifyEvent OnClientConnect
		{
			add
			{
				lock ( this )
				{
					SetOnClientConnect(value);
				}
			}
			remove
			{
			}
		}

		public TEDBSocketNotifyEvent get_OnClientDisconnect()
		{
			TEDBSocketNotifyEvent Result;
			lock ( this )
			{
				Result = GetOnClientDisconnect();
			}
			return Result;
		}

		public void set_OnClientDisconnect(TEDBSocketNotifyEvent Value)
		{
			lock ( this )
			{
				SetOnClientDisconnect(Value);
			}
		}

		[Browsable(false)]
		public event TEDBSocketNotifyEvent OnClientDisconnect
		{
			add
			{
				lock ( this )
				{
					SetOnClientDisconnect(value);
				}
			}
			remove
			{
			}
		}

		public TEDBSocketErrorEvent get_OnClientError()
		{
			TEDBSocketErrorEvent Result;
			lock ( this )
			{
				Result = GetOnClientError();
			}
			return Result;
		}

		public void set_OnClientError(TEDBSocketErrorEvent Value)
		{
			lock ( this )
			{
				SetOnClientError(Value);
			}
		}

		[Browsable(false)]
		public event TEDBSocketErrorEvent OnClientError
		{
			add
			{
				lock ( this )
				{
					SetOnClientError(value);
				}
			}
			remove
			{
			}
		}

		#endregion properties

		static TEDBServerSocket()
		{
			// Ensure the global variables defined in this unit are initialized before
			// any methods are referenced
			RuntimeHelpers.RunClassConstructor(typeof (Evberel.TelriTia.Data.Engine.Units.edbsocket).TypeHandle);
		}

		#region Class type: TEDBServerSocket.TEDBServerSocketClass
		/// <summary>
		/// Class-reference object whose static constructor builds the single Instance and forces
		/// the TEDBServerSocket class constructor to run, and whose xg builds a new server socket
		/// for the given owner.
		/// </summary>
		[ComVisible(false), CLSCompliant(false)]
		public class TEDBServerSocketClass : TEDBCustomSocket.CustomSocketMeta
		{

			public static TEDBServerSocket.TEDBServerSocketClass Instance;

			public TEDBServerSocketClass()
				: base()
			{
				FInstanceTypeHandle = typeof (TEDBServerSocket).TypeHandle;
				FClassParent = TEDBCustomSocket.CustomSocketMeta.Instance;
			}

			static TEDBServerSocketClass()
			{
				Instance = new TEDBServerSocket.TEDBServerSocketClass();
				RuntimeHelpers.RunClassConstructor(typeof (TEDBServerSocket).TypeHandle);
			}

			#region methods

			public override System.Object xg(System.Object AOwner)
			{
				object Result = new TEDBServerSocket(AOwner);
				return Result;
			}
			#endregion methods
		}
		#endregion Class type: TEDBServerSocket.TEDBServerSocketClass
	}
}
