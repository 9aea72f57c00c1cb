/*
 * Runs a socket server on TEDBThread. TEDBServerAcceptThread loops on the server wrapper's Accept
 * until terminated, at lower priority. Each TEDBServerClientThread is a reusable handler: it
 * starts idle and wakes when ClientConnect hands it a client wrapper and signals its event. It
 * then runs ClientExecute, closes the socket, reports to the server wrapper through AddThread,
 * RemoveThread, ThreadStart and ThreadEnd, and waits again. Socket events and errors from the
 * client wrapper go back to the server wrapper through the virtual Event and Error.
 * TEDBClientSocketWrapper only passes its socket to the base wrapper.
 */
using System.Net.Sockets;
using System.ComponentModel;

namespace Evberel.TelriTia.Data.Engine
{
    #region Classes

    #region TEDBServerAcceptThread
    public class TEDBServerAcceptThread : TEDBThread
    {
        #region Field Handling
        /// <summary>
        /// Assigned in the constructor before Start, so Execute always finds it set.
        /// </summary>
        internal TEDBServerSocketWrapper FServerSocketWrapper; /* protected */
        #endregion Field Handling

        #region Protected/Internal

        /// <summary>
        /// Terminated is checked only between Accept calls, so a stop takes effect after the
        /// current Accept returns.
        /// </summary>
        protected internal override void Execute()
        {
            while (!Terminated)
            {
                FServerSocketWrapper.Accept();
            }
        }
        #endregion /* Protected/Internal */

        #region Constructors/Destructors

        public TEDBServerAcceptThread(TEDBServerSocketWrapper ASocketWrapper) : base(TEDBThreadPriority.tpLower)
        {
            FServerSocketWrapper = ASocketWrapper;
            Start();
        }
        #endregion Constructors/Destructors

        #region Properties

        [Browsable(false)]
        public TEDBServerSocketWrapper ServerSocketWrapper
        {
            get
            {
                return FServerSocketWrapper;
            }
        }
        #endregion

        #region Class Structure

        static TEDBServerAcceptThread()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbsocket).TypeHandle);
        }

        #endregion

    }

    #endregion
    #region TEDBServerClientThread
    public class TEDBServerClientThread : TEDBThread
    {
        #region Field Handling
        internal TEDBServerClientSocketWrapper FClientSocketWrapper; /* protected */
        internal TEDBServerSocketWrapper FServerSocketWrapper; /* protected */
        /// <summary>
        /// Auto-reset wake-up signal: ClientConnect sets it to hand over a client and Terminate
        /// sets it to let a waiting thread exit; each signal releases one WaitFor.
        /// </summary>
        internal TEDBEvent FEvent = new TEDBEvent(); /* protected */
        #endregion Field Handling

        #region Methods

        /// <summary>
        /// Adapts the wrapper's callback signature to the virtual Event, dropping the sender and
        /// socket arguments; Event reports on ClientSocketWrapper instead.
        /// </summary>
        internal void HandleEvent(object Sender, TEDBSocketWrapper Socket, TEDBSocketEvent SocketEvent)
        {
            Event(SocketEvent);
        }

        internal void HandleError(object Sender, TEDBSocketWrapper Socket, TEDBSocketError Error, ref int ErrorCode)
        {
            this.Error(Error, ref ErrorCode);
        }

        /// <summary>
        /// Handler threads are reused: each pass serves one client, closes its socket, registers
        /// back as idle and waits for ClientConnect to signal. The thread starts before its first
        /// ClientConnect, which gives it the server wrapper, so it waits for that first.
        /// ThreadStart and ThreadEnd bracket the thread's whole life even if an exception escapes.
        /// </summary>
        protected internal override void Execute()
        {
            FEvent.WaitFor(uint.MaxValue);
            FServerSocketWrapper.ThreadStart(this);
            try
            {
                while (!Terminated)
                {
                    if (!Terminated)
                    {
                        FServerSocketWrapper.AddThread(this);
                        try
                        {
                            try
                            {
                                ClientExecute();
                            }
                            finally
                            {
                                FClientSocketWrapper.Close();
                            }
                        }
                        finally
                        {
                            FServerSocketWrapper.RemoveThread(this);
                        }
                    }
                    // Blocks until the next ClientConnect or Terminate signals; after Terminate,
                    // the loop condition ends the thread.
                    FEvent.WaitFor(uint.MaxValue);
                }
            }
            finally
            {
                FServerSocketWrapper.ThreadEnd(this);
            }
        }

        /// <summary>
        /// Empty by default, so a plain handler closes its client as soon as it is served;
        /// subclasses put the session here.
        /// </summary>
        protected internal virtual void ClientExecute()
        {
        }

        /// <summary>
        /// Forwards to the server wrapper together with this thread's current client wrapper.
        /// </summary>
        protected internal virtual void Event(TEDBSocketEvent SocketEvent)
        {
            FServerSocketWrapper.ClientEvent(ClientSocketWrapper, SocketEvent);
        }

        protected internal virtual void Error(TEDBSocketError Error, ref int ErrorCode)
        {
            FServerSocketWrapper.ClientError(ClientSocketWrapper, Error, ref ErrorCode);
        }

        /// <summary>
        /// Frees the previous client wrapper and adopts the new one. A null argument leaves the
        /// thread without a client and does not wake it. The handlers are attached before Signal,
        /// so events raised once the thread runs reach this thread.
        /// </summary>
        protected internal void ClientConnect(TEDBServerClientSocketWrapper ASocketWrapper)
        {
            object OldSocketWrapper = FClientSocketWrapper;
            Units.edbcommon.FreeAndNil(ref OldSocketWrapper);
            FClientSocketWrapper = OldSocketWrapper as TEDBServerClientSocketWrapper;
            FClientSocketWrapper = ASocketWrapper;
            if (FClientSocketWrapper != null)
            {
                // Taken from the client, which is how a freshly started thread learns its server
                // wrapper before Execute's first wait ends.
                FServerSocketWrapper = FClientSocketWrapper.ServerSocketWrapper;
                FClientSocketWrapper.set_OnSocketEvent(new TEDBSocketEventEvent(HandleEvent));
                FClientSocketWrapper.set_OnErrorEvent(new TEDBSocketErrorEvent(HandleError));
                FEvent.Signal();
            }
        }

        /// <summary>
        /// Closes a connected client socket so ClientExecute stops serving it. The signal wakes a
        /// thread idle in FEvent.WaitFor, which then sees Terminated and leaves its loop.
        /// </summary>
        public override void Terminate()
        {
            base.Terminate();
            if ((FClientSocketWrapper != null) && FClientSocketWrapper.Connected)
            {
                FClientSocketWrapper.Close();
            }
            FEvent.Signal();
        }
        #endregion Methods

        #region Constructors/Destructors

        /// <summary>
        /// Starts at once; the thread then blocks in Execute until the first ClientConnect.
        /// </summary>
        public TEDBServerClientThread() : base(TEDBThreadPriority.tpLower)
        {
            Start();
        }

        /// <summary>
        /// base.Dispose runs the overridden Terminate and waits for the thread, so the event is
        /// freed only after no thread can still be waiting on it.
        /// </summary>
        public override void Dispose()
        {
            if (!this.Disposed_)
            {
                object OldSocketWrapper = FClientSocketWrapper;
                Units.edbcommon.FreeAndNil(ref OldSocketWrapper);
                FClientSocketWrapper = OldSocketWrapper as TEDBServerClientSocketWrapper;
                base.Dispose();
                object OldEvent = FEvent;
                Units.edbcommon.FreeAndNil(ref OldEvent);
                FEvent = OldEvent as TEDBEvent;
                Disposed_ = true;
            }
        }
        #endregion Constructors/Destructors

        #region Properties

        [Browsable(false)]
        public TEDBServerClientSocketWrapper ClientSocketWrapper
        {
            get
            {
                return FClientSocketWrapper;
            }
        }

        [Browsable(false)]
        public TEDBServerSocketWrapper ServerSocketWrapper
        {
            get
            {
                return FServerSocketWrapper;
            }
        }
        #endregion

        #region Class Structure

        static TEDBServerClientThread()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbsocket).TypeHandle);
        }

        /// <summary>
        /// Class reference of the client thread; the server's thread class derives its own from it
        /// and overrides the constructor that takes the server engine manager.
        /// </summary>
        [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
        public class kz : TEDBThread.kw
        {
            /// <summary>
            /// The single instance, made by the static constructor; its parent link points to
            /// TEDBThread's class reference ahk.
            /// </summary>
            public static kz ahn;

            public kz()
            {
                FInstanceTypeHandle = typeof(TEDBServerClientThread).TypeHandle;
                FClassParent = TEDBThread.kw.ahk;
            }

            static kz()
            {
                ahn = new kz();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerClientThread).TypeHandle);
            }

            /// <summary>
            /// Class-reference constructor of the server's client thread, which takes the server
            /// engine manager; null for this plain thread.
            /// </summary>
            public virtual object xg(TEDBServerEngineManager Owner)
            {
                object Result = null;
                return Result;
            }
        }

        #endregion

    }

    #endregion
    #region TEDBClientSocketWrapper

    /// <summary>
    /// Adds nothing beyond the base constructor; like the other static constructors here, its
    /// static constructor forces the edbsocket unit's initialization before the type is first used.
    /// </summary>
    public class TEDBClientSocketWrapper : TEDBSocketWrapper
    {
        #region Constructors/Destructors

        public TEDBClientSocketWrapper(Socket ASocket) : base(ASocket)
        {
        }
        #endregion Constructors/Destructors

        #region Class Structure

        static TEDBClientSocketWrapper()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbsocket).TypeHandle);
        }

        #endregion

    }
    #endregion

    #endregion
}
