/*
 * Serves one client connection of the database server. ClientExecute loops receiving requests.
 * ProcessReceive reads each request code, and HandleReceive dispatches it to a Do* handler. The
 * handler reads its arguments from the shared comms stream and writes a reply into that same
 * stream, which ProcessReceive then sends. Connect, disconnect and reconnect run without a
 * session; every other code except the ignored code 800 needs a session, runs under the session
 * lock, and gets an invalid-request reply when no session is held. Databases, statements,
 * procedures, scripts, cursors and filters reach the client only as integer handles from a static
 * table shared by all threads. During long work the server calls back to the client on the same
 * stream and waits in CallbackReceive for the answer.
 */
namespace edbserver
{
    using Borland.Delphi;
    using edberror;
    using edbsocket;
    using edbconfig;
    using edbcommsmgr;
    using edbcompressmgr;
    using edbcommon;
    using edbcursor;
    using edbvalue;
    using edblocal;
    using edbdbmgr;
    using edbstmtmgr;
    using edbprocmgr;
    using edbscriptmgr;
    using edbsessionmgr;
    using edbrow;
    using System;

    /// <summary>
    /// One instance serves one accepted socket. The engine manager given to the constructor
    /// supplies the timeout, settings, address and encryption checks, and session connect,
    /// reconnect and removal. The thread creates and owns its comms and compression managers.
    /// </summary>
    [Borland.Delphi.TUnitName("edbserver")]
    public class TEDBServerThread : TEDBServerClientThread
    {
        /// <summary>
        /// Owner passed to the constructor. Dispose does not free it, unlike the two managers the
        /// constructor creates.
        /// </summary>
        internal TEDBServerEngineManager FEngineManager;
        /// <summary>
        /// Created in the constructor and passed into the comms manager, so Dispose frees the comms
        /// manager first and this one after it.
        /// </summary>
        internal TEDBCompressionManager FCompressionManager;
        /// <summary>
        /// Carries every request and reply. Its Stream is read by handlers after StartReading and
        /// written between StartWriting and FinishWriting, and the callbacks reuse the same stream
        /// mid-request.
        /// </summary>
        internal TEDBServerCommsManager FCommsManager;
        /// <summary>
        /// Cleared by Setup for each connection. DoConnect writes its ID right after
        /// ConnectServerSession returns, so a session must be in place by then. Reset disconnects
        /// whatever session is still held.
        /// </summary>
        internal TEDBServerSessionManager FSessionManager;
        /// <summary>
        /// Set by HandleReceive when connect or reconnect fails. ProcessReceive then sends the
        /// error reply first and closes the connection right after, and Setup and Reset clear it
        /// again.
        /// </summary>
        internal bool FCloseAfterSend;
        /// <summary>
        /// Client version from the handshake. Handlers compare it against 1.02, 1.06 and 1.09 to
        /// decide which optional fields a request carries or a reply gets. Currency is fixed-point,
        /// so these comparisons are exact.
        /// </summary>
        internal Currency FClientVersion;
        /// <summary>
        /// This field and the client identity fields below it are read from the handshake and
        /// exposed through read-only properties. None of them changes how requests are handled
        /// here.
        /// </summary>
        internal int FClientBuild;
        internal string FClientType;
        /// <summary>
        /// Taken from the socket's remote address in Setup and checked with CheckAddress during
        /// connect and reconnect.
        /// </summary>
        internal string FClientAddress;
        internal string FClientProcessName;
        internal string FClientName;
        internal string FClientDescription;
        internal int FClientThreadID;
        /// <summary>
        /// Copied into comms.Encrypted during the handshake. When the engine demands encrypted
        /// connections, a false value here rejects the client.
        /// </summary>
        internal bool FClientEncrypted;
        /// <summary>
        /// Row count the client asked for, read by LoadCursorRowsToRead for each cursor request and
        /// used as the upper bound of the block SaveCursorRows returns.
        /// </summary>
        internal int FRowsToRead;
        /// <summary>
        /// Turns any exception from a handler into an error reply in place of the normal one. The
        /// same comms object is used, so a reply half-written before the throw is started over by
        /// StartWriting.
        /// </summary>
        internal void HandleException(Exception E)
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            // Engine errors keep their own code and message, so the client sees the exact failure.
            if (E is EEDBException)
            {
                EEDBException error = E as EEDBException;
                comms.StartWriting(error.ErrorCode);
                comms.Stream.WriteString(error.ErrorMsg, 0, false);
                // Line and column exist in the reply layout only from client version 1.09; older
                // clients would misread the extra integers.
                if (this.FClientVersion >= ((Currency) 1.09))
                {
                    comms.Stream.WriteInteger(error.ErrorLine);
                    comms.Stream.WriteInteger(error.ErrorColumn);
                }
                comms.FinishWriting();
            }
            else
            {
                // Any other exception is sent under the fixed code 0x270f with its message. When
                // the client version calls for it, zero line and column are written so the layout
                // matches engine errors.
                comms.StartWriting(0x270f);
                comms.Stream.WriteString(E.Message, 0, false);
                if (this.FClientVersion >= ((Currency) 1.09))
                {
                    comms.Stream.WriteInteger(0);
                    comms.Stream.WriteInteger(0);
                }
                comms.FinishWriting();
            }
        }

        // A handle sent to the client stands for a server object. Each object gets one handle,
        // from 1 up, and 0 stands for none. The table holds the objects weakly, so it keeps none
        // of them alive.
        internal static System.Collections.Generic.List<WeakReference> FHandleObjects = new System.Collections.Generic.List<WeakReference>();
        /// <summary>
        /// Reverse map from object to its boxed handle, so asking again for the same object returns
        /// the handle it already has instead of taking a new slot.
        /// </summary>
        internal static System.Runtime.CompilerServices.ConditionalWeakTable<object, object> FObjectHandles = new System.Runtime.CompilerServices.ConditionalWeakTable<object, object>();

        /// <summary>
        /// Returns the handle for a server object, adding it on first use. The handle equals the
        /// list count after the add. For example, the first object ever registered gets 1, the next
        /// distinct one 2, and registering the first again returns 1 from the reverse map.
        /// </summary>
        internal static int ObjectHandle(object Value)
        {
            // Null maps to 0, which replies use for "no object", such as a statement that returned
            // no cursor.
            if (Value == null)
            {
                return 0;
            }
            // Both tables are static and shared by every connection thread, so one lock on the
            // list guards lookups and additions to both together.
            lock (FHandleObjects)
            {
                object handle;
                if (!FObjectHandles.TryGetValue(Value, out handle))
                {
                    FHandleObjects.Add(new WeakReference(Value));
                    // Count is read after the Add, so the handle is the new entry's index plus
                    // one, matching the Handle - 1 lookup in HandleObject.
                    handle = FHandleObjects.Count;
                    FObjectHandles.Add(Value, handle);
                }
                return (int) handle;
            }
        }

        /// <summary>
        /// Maps a client handle back to its object. Handles 0, negative, or above the table size
        /// give null, and so does a slot whose object has already been collected.
        /// </summary>
        internal static object HandleObject(int Handle)
        {
            lock (FHandleObjects)
            {
                // For example, with three registered objects handles 1 to 3 pass and 0 or 4 return
                // null.
                if ((Handle < 1) || (Handle > FHandleObjects.Count))
                {
                    return null;
                }
                // WeakReference.Target is null once the object has been garbage collected.
                return FHandleObjects[Handle - 1].Target;
            }
        }

        /// <summary>
        /// Writes the error reply with code 0x44f. Handlers use it when a handle does not resolve
        /// to the expected type, CheckSession uses it without a session, and HandleReceive uses it
        /// for unknown codes.
        /// </summary>
        internal void DoInvalidRequest()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            comms.StartWriting(0x44f);
            comms.Stream.WriteString("An invalid or unknown request was sent to the server", 0, false);
            comms.FinishWriting();
        }

        /// <summary>
        /// Returns true when a session is held. Otherwise it writes the invalid-request reply and
        /// returns false, so the caller must not write another reply.
        /// </summary>
        internal bool CheckSession()
        {
            bool result = true;
            if (this.FSessionManager.IsObject())
            {
                return result;
            }
            this.DoInvalidRequest();
            result = false;
            return result;
        }

        /// <summary>
        /// Returns an empty string when no session is attached, so callers such as the
        /// SessionUserName property never dereference a missing session.
        /// </summary>
        internal string GetSessionUserName()
        {
            if (this.FSessionManager != null)
            {
                return this.FSessionManager.CurrentUserName;
            }
            return "";
        }

        /// <summary>
        /// Reads the client's current bookmark and two booleans from the request and moves the
        /// cursor there, so the following operation starts from the row the client is looking at.
        /// It must be called at the point in the request where the client wrote those fields.
        /// </summary>
        internal void SynchronizeCursorRow(TEDBIndexedLocalCursor Cursor)
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            TEDBContainedBookmarkValues bookmark = new TEDBContainedBookmarkValues((TEDBCursor) Cursor);
            try
            {
                ((TEDBKeyValues) bookmark).Load((TEDBMemoryStream) comms.Stream);
                // C# evaluates arguments left to right, so the first boolean in the stream becomes
                // the second parameter and the next one the third.
                Cursor.SynchronizeToBookmark(bookmark, comms.Stream.ReadBoolean(), comms.Stream.ReadBoolean());
            }
            finally
            {
                // Freed in finally, so a bookmark that fails to load does not survive the
                // exception.
                object freed = bookmark;
                edbcommon.Units.edbcommon.FreeAndNil(ref freed);
            }
        }

        /// <summary>
        /// Must run in the same position relative to the other reads as the client wrote the count.
        /// Most handlers call it right after SynchronizeCursorRow.
        /// </summary>
        internal void LoadCursorRowsToRead()
        {
            this.FRowsToRead = this.FCommsManager.Stream.ReadInteger();
        }

        /// <summary>
        /// Writes cursor state in a fixed order the client reads back: active index, filters flag,
        /// filter time, range flag, row count, total row count. Every cursor reply that carries
        /// rows writes this first.
        /// </summary>
        internal void SaveCursorState(TEDBIndexedLocalCursor Cursor)
        {
            TEDBCommsMemoryStream stream = this.FCommsManager.Stream;
            stream.WriteInteger(Cursor.ActiveIndex);
            stream.WriteBoolean(Cursor.FiltersInEffect);
            stream.WriteDouble(Cursor.FilterExecutionTime);
            stream.WriteBoolean(Cursor.RangeInEffect);
            stream.WriteInteger(Cursor.RowCount);
            stream.WriteInteger(Cursor.TotalRowCount);
        }

        /// <summary>
        /// Writes the cursor's BoF and EoF, a size-prefixed block of up to FRowsToRead rows, and a
        /// trailing offset. Each row is the row number followed by the saved row. The rows are
        /// first gathered in a temporary stream so their byte size can be written before them.
        /// </summary>
        internal void SaveCursorRows(TEDBIndexedLocalCursor Cursor, int Direction = 0, bool LockIt = false)
        {
            int rowCount;
            bool lockRow = LockIt;
            TEDBMemoryStream rows = new TEDBMemoryStream();
            try
            {
                // Captured before the read-ahead moves the cursor, so the flags describe the row
                // the operation landed on, not where reading stopped.
                bool BoF = Cursor.BoF;
                bool EoF = Cursor.EoF;
                // Directions 0 and 1 read forward from the current row. Any other value, such as
                // the 2 passed by DoPriorRow and DoLastRow, first moves back so the block ends at
                // the current row.
                if ((Direction >= 0) && (Direction < 2))
                {
                    rowCount = this.FRowsToRead;
                }
                else
                {
                    rowCount = 1;
                    // Backs up at most FRowsToRead - 1 rows. For example, with FRowsToRead 5 and
                    // rows 6 to 10 available from row 10, four Prior calls reach row 6 and
                    // rowCount becomes 5. A Prior that hits BoF is not counted.
                    while (!Cursor.BoF && (rowCount < this.FRowsToRead))
                    {
                        Cursor.Prior();
                        if (!Cursor.BoF)
                        {
                            rowCount++;
                        }
                    }
                }
                // Rows are always written forward with Next, whichever way the start was chosen,
                // and the loop stops early once Next reaches EoF.
                for (int row = 1; row <= rowCount; row++)
                {
                    rows.WriteInteger(Cursor.RowNumber);
                    ((TEDBLocalCursor) Cursor).GetCurrentRow(Cursor.SynchronizeRow, lockRow);
                    // Only the first row written, the one the client is positioned on, is fetched
                    // with a lock; rows read ahead never are.
                    lockRow = false;
                    Cursor.SynchronizeRow.Save(rows);
                    Cursor.Next();
                    if (Cursor.EoF)
                    {
                        break;
                    }
                }
                // The read-ahead has moved the cursor off the client's row, and the flag is
                // cleared to match.
                Cursor.Synchronized = false;
                TEDBCommsMemoryStream stream = this.FCommsManager.Stream;
                stream.WriteBoolean(BoF);
                stream.WriteBoolean(EoF);
                // The block is written with its byte length first, so the client can take exactly
                // that many bytes before the trailing integer.
                stream.WriteInteger((int) rows.Size);
                rows.SaveToStream(stream, 0);
                // Forward reads put 0 here because the client's row is the first in the block.
                if ((Direction >= 0) && (Direction < 2))
                {
                    stream.WriteInteger(0);
                }
                else
                {
                    // For backward reads this is rows.Size minus one record of 4 bytes plus
                    // RowsetRowSize. If every record has that size, it is where the last record,
                    // the current row, starts. For example, five records of 4 + 100 bytes give 520
                    // - 104 = 416.
                    stream.WriteInteger((int) (rows.Size - (4 + Cursor.Columns.RowsetRowSize)));
                }
            }
            finally
            {
                // The temporary row stream is freed even when fetching a row throws.
                object freed = rows;
                edbcommon.Units.edbcommon.FreeAndNil(ref freed);
            }
        }

        /// <summary>
        /// Thread body for one connection. It prepares the comms with Setup and then handles
        /// requests until the thread is terminated, the socket wrapper goes away, or the socket
        /// disconnects. Reset always runs at the end so the session is released.
        /// </summary>
        protected internal override void ClientExecute()
        {
            if (!this.Terminated && (this.ClientSocketWrapper != null))
            {
                if (this.ClientSocketWrapper.Connected)
                {
                    try
                    {
                        // Setup runs inside the outer try, so a failure opening the comms ends the
                        // thread quietly.
                        this.Setup();
                        try
                        {
                            // Checked before each request so that a close made by the previous
                            // request ends the loop.
                            while (!(this.Terminated || (this.ClientSocketWrapper == null)))
                            {
                                if (!this.ClientSocketWrapper.Connected)
                                {
                                    break;
                                }
                                try
                                {
                                    // A false Receive means no request could be read; the
                                    // connection is closed and the loop ends on the next connected
                                    // check.
                                    if (this.Receive())
                                    {
                                        this.ProcessReceive();
                                    }
                                    else
                                    {
                                        this.CloseConnection();
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any exception escaping a request also closes the connection,
                                    // rather than leaving the client and server out of step.
                                    this.CloseConnection();
                                }
                            }
                        }
                        finally
                        {
                            // Reset runs even after a failure, so the session held by this
                            // connection is disconnected from the engine manager.
                            this.Reset();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// This hook and the progress, interval and timeout hooks below do nothing by default and
        /// are virtual for overriding. None of them is called elsewhere in this class.
        /// </summary>
        protected internal virtual void StartProgress()
        {
        }

        protected internal virtual bool CheckProgressInterval()
        {
            return false;
        }

        protected internal virtual void EndProgress()
        {
        }

        /// <summary>
        /// The default gives up on a timeout: it clears StayConnected and returns true.
        /// </summary>
        protected internal virtual bool DoTimeout(ref bool StayConnected)
        {
            StayConnected = false;
            return true;
        }

        protected internal virtual void DoSendProgress(int NumBytes, int PercentDone)
        {
        }

        protected internal virtual void DoReceiveProgress(int NumBytes, int PercentDone)
        {
        }

        /// <summary>
        /// Reports a lost client connection by throwing an engine exception with code 1102 and the
        /// given message wrapped into the text.
        /// </summary>
        protected internal virtual void DoError(string ErrorMsg)
        {
            throw new EEDBException(1102, edbstring.Units.edbstring.FormatString("The client connection has been lost ('%s')", new string[] { ErrorMsg }));
        }

        /// <summary>
        /// Handles the connect request. It reads the client's handshake, checks major version,
        /// encryption policy and address in that order, and on success attaches a server session
        /// and replies with the server version and the session ID. It returns false after any
        /// rejection so HandleReceive closes the connection once the error reply is sent.
        /// </summary>
        protected internal bool DoConnect()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            bool result = false;
            try
            {
                TEDBCommsMemoryStream stream = comms.Stream;
                // The handshake fields must be read in exactly this order, since the stream has no
                // field markers.
                this.FClientVersion = stream.ReadCurrency();
                this.FClientBuild = stream.ReadInteger();
                stream.ReadString(ref this.FClientType, false);
                this.FClientEncrypted = stream.ReadBoolean();
                stream.ReadString(ref this.FClientProcessName, false);
                stream.ReadString(ref this.FClientName, false);
                stream.ReadString(ref this.FClientDescription, false);
                this.FClientThreadID = stream.ReadInteger();
                // The client's encryption choice is applied to the comms before any reply is
                // written.
                comms.Encrypted = this.FClientEncrypted;
                // Only the integer part is compared. A client at 1.09 or 1.02 passes, while 2.00
                // or 0.90 gets error 1106.
                if (Currency.op_Trunc(this.FClientVersion) == 1L)
                {
                    // Equivalent to "encryption not required, or client encrypted". An unencrypted
                    // client against an encryption-only server gets error 1105.
                    if ((this.FEngineManager.EncryptedOnly && this.FClientEncrypted) || !this.FEngineManager.EncryptedOnly)
                    {
                        if (this.FEngineManager.CheckAddress(this.FClientAddress))
                        {
                            // The reply below writes FSessionManager.ID, so the session must be
                            // attached by the time this call returns.
                            this.FEngineManager.ConnectServerSession(this);
                            comms.StartWriting(0);
                            TEDBCommsMemoryStream reply = comms.Stream;
                            // The server announces version 1.09, then an integer and a string,
                            // then the session ID the client can later pass to a reconnect
                            // request.
                            reply.WriteCurrency((Currency) 1.09);
                            reply.WriteInteger(4);
                            reply.WriteString("EDBDACCS", 0, false);
                            reply.WriteInteger(this.FSessionManager.ID);
                            comms.FinishWriting();
                            result = true;
                        }
                        else
                        {
                            comms.StartWriting(1104);
                            comms.Stream.WriteString("The IP address is blocked", 0, false);
                            comms.FinishWriting();
                        }
                    }
                    else
                    {
                        comms.StartWriting(1105);
                        comms.Stream.WriteString("An encrypted connection is required", 0, false);
                        comms.FinishWriting();
                    }
                }
                else
                {
                    comms.StartWriting(1106);
                    comms.Stream.WriteString("The major version number of the client does not match the major version of the server", 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                // An exception here, such as a failing ConnectServerSession, becomes an error
                // reply, and result stays false so the connection closes after sending it.
                this.HandleException(E);
            }
            return result;
        }

        /// <summary>
        /// Handles a reconnect request. It is like DoConnect, except the handshake has no
        /// description string and ends with the session ID to resume. On success the reply has no
        /// body.
        /// </summary>
        protected internal bool DoReconnect()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            bool result = false;
            try
            {
                TEDBCommsMemoryStream stream = comms.Stream;
                this.FClientVersion = stream.ReadCurrency();
                this.FClientBuild = stream.ReadInteger();
                stream.ReadString(ref this.FClientType, false);
                this.FClientEncrypted = stream.ReadBoolean();
                stream.ReadString(ref this.FClientProcessName, false);
                stream.ReadString(ref this.FClientName, false);
                // Unlike DoConnect, no description is read, and the session ID to resume follows
                // the thread ID.
                this.FClientThreadID = stream.ReadInteger();
                int sessionID = stream.ReadInteger();
                comms.Encrypted = this.FClientEncrypted;
                if (Currency.op_Trunc(this.FClientVersion) == 1L)
                {
                    if ((this.FEngineManager.EncryptedOnly && this.FClientEncrypted) || !this.FEngineManager.EncryptedOnly)
                    {
                        if (this.FEngineManager.CheckAddress(this.FClientAddress))
                        {
                            // ReconnectServerSession either succeeds, asks for a retry, or fails
                            // for good. The loop polls every 200 ms for as long as it sets retry,
                            // and ends on success or on a plain failure.
                            bool retry = false;
                            while (true)
                            {
                                result = this.FEngineManager.ReconnectServerSession(this, sessionID, ref retry);
                                if (result)
                                {
                                    comms.StartWriting(0);
                                    comms.FinishWriting();
                                    break;
                                }
                                if (retry)
                                {
                                    edbenv.Units.edbenv.Sleep(200u);
                                }
                                else
                                {
                                    // A failure without retry means the session is gone. The reply
                                    // 1107 names the ID, for example "The session ID 17 is no
                                    // longer present on the server".
                                    comms.StartWriting(1107);
                                    comms.Stream.WriteString(edbstring.Units.edbstring.FormatString("The session ID %s is no longer present on the server", new string[] { edbstring.Units.edbstring.IntToString(sessionID) }), 0, false);
                                    comms.FinishWriting();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            comms.StartWriting(1104);
                            comms.Stream.WriteString("The IP address is blocked", 0, false);
                            comms.FinishWriting();
                        }
                    }
                    else
                    {
                        comms.StartWriting(1105);
                        comms.Stream.WriteString("An encrypted connection is required", 0, false);
                        comms.FinishWriting();
                    }
                }
                else
                {
                    comms.StartWriting(1106);
                    comms.Stream.WriteString("The major version number of the client does not match the major version of the server", 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
            return result;
        }

        /// <summary>
        /// Handles a login request. It reads user name and password, hooks DoHandledLogin as the
        /// session's login event so the login can call back to the client, and replies with an
        /// empty success reply. An engine exception from Login becomes an error reply instead.
        /// </summary>
        protected internal void DoLogin()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            string userName = null;
            string password = null;
            try
            {
                TEDBCommsMemoryStream stream = comms.Stream;
                bool valid = true;
                // The length prefix is peeked first. ReadWord returns an unsigned 16-bit value, so
                // only lengths above 40 fail this check.
                int userNameLength = stream.ReadWord();
                if ((userNameLength >= 0) && (userNameLength <= 40))
                {
                    // Steps back over the peeked word so ReadString starts at the same position
                    // the peek did.
                    stream.Position = stream.Position - 2;
                    stream.ReadString(ref userName, false);
                    int passwordLength = stream.ReadWord();
                    if ((passwordLength >= 0) && (passwordLength <= 40))
                    {
                        stream.Position = stream.Position - 2;
                        stream.ReadString(ref password, false);
                    }
                    else
                    {
                        valid = false;
                    }
                }
                else
                {
                    valid = false;
                }
                // When either length exceeds 40, the client's values are discarded and both user
                // name and password become the same freshly generated GUID string.
                if (!valid)
                {
                    userName = edbstring.Units.edbstring.GUIDAsString();
                    password = userName;
                }
                // The event is set before Login, so a login handler inside the session can reach
                // the client through DoHandledLogin.
                this.FSessionManager.set_OnLogin(new TEDBHandledLoginEvent(this.DoHandledLogin));
                this.FSessionManager.Login(userName, password);
                comms.StartWriting(0);
                comms.FinishWriting();
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Replies with the engine manager's name. Like the other simple queries below it, it needs
        /// a session only because it is dispatched through the default branch of HandleReceive.
        /// </summary>
        protected internal void DoServerName()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                comms.StartWriting(0);
                comms.Stream.WriteString(this.FEngineManager.Name, 0, false);
                comms.FinishWriting();
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        protected internal void DoServerDescription()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                comms.StartWriting(0);
                comms.Stream.WriteString(this.FEngineManager.Description, 0, false);
                comms.FinishWriting();
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Replies with the current local time converted to a native date-time and sent as a
        /// double.
        /// </summary>
        protected internal void DoDateTime()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                comms.StartWriting(0);
                comms.Stream.WriteDouble((double) edbdatetime.Units.edbdatetime.TimeStampToNativeDateTime(edbdatetime.Units.edbdatetime.CurrentTimeStamp(false)));
                comms.FinishWriting();
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Same as DoDateTime, except CurrentTimeStamp is asked for UTC.
        /// </summary>
        protected internal void DoUTCDateTime()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                comms.StartWriting(0);
                comms.Stream.WriteDouble((double) edbdatetime.Units.edbdatetime.TimeStampToNativeDateTime(edbdatetime.Units.edbdatetime.CurrentTimeStamp(true)));
                comms.FinishWriting();
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Login event handler that asks the client to handle the login. It sends callback code
        /// 9000 with the proposed name, password and continue flag, then waits for the client's
        /// answer. On an answer it takes back Handled, possibly changed credentials, and Continue.
        /// Without an answer Handled is false, and any exception sets Continue to false.
        /// </summary>
        protected internal void DoHandledLogin(ref bool Handled, ref string UserName, ref string Password, ref bool Continue)
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                // This overwrites comms.Stream, so everything the current request needed from the
                // stream must already have been read.
                comms.StartWriting(9000);
                TEDBCommsMemoryStream request = comms.Stream;
                request.WriteString(UserName, 0, false);
                request.WriteString(Password, 0, false);
                request.WriteBoolean(Continue);
                comms.FinishWriting();
                // The callback is sent at once, inside the handling of the outer request, rather
                // than waiting for ProcessReceive.
                comms.Send();
                // CallbackReceive returns true only once a reply code arrives. It returns false if
                // the connection ends or the thread stops first.
                if (this.CallbackReceive())
                {
                    TEDBCommsMemoryStream reply = comms.Stream;
                    Handled = reply.ReadBoolean();
                    reply.ReadString(ref UserName, false);
                    reply.ReadString(ref Password, false);
                    Continue = reply.ReadBoolean();
                }
                else
                {
                    // Without an answer the login is left unhandled and the credentials unchanged.
                    Handled = false;
                }
            }
            catch (Exception)
            {
                // A failure while talking to the client stops the login by clearing Continue.
                Continue = false;
            }
        }

        /// <summary>
        /// Progress event handler. It sends code 9001 with the percentage and takes the client's
        /// boolean answer as Continue. No answer or any exception sets Continue to false, which
        /// stops the operation.
        /// </summary>
        protected internal void DoProgress(int PercentDone, ref bool Continue)
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                comms.StartWriting(9001);
                comms.Stream.WriteInteger(PercentDone);
                comms.FinishWriting();
                comms.Send();
                if (this.CallbackReceive())
                {
                    Continue = comms.Stream.ReadBoolean();
                }
                else
                {
                    Continue = false;
                }
            }
            catch (Exception)
            {
                Continue = false;
            }
        }

        /// <summary>
        /// Status message event handler. It sends code 9002 with the text and waits for the
        /// client's reply but ignores its content. Failures are swallowed so a message cannot break
        /// the running operation.
        /// </summary>
        protected internal void DoStatusMessage(string StatusMessage)
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                comms.StartWriting(9002);
                comms.Stream.WriteString(StatusMessage, 0, false);
                comms.FinishWriting();
                comms.Send();
                this.CallbackReceive();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as DoStatusMessage, with code 9003 for log messages.
        /// </summary>
        protected internal void DoLogMessage(string LogMessage)
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                comms.StartWriting(9003);
                comms.Stream.WriteString(LogMessage, 0, false);
                comms.FinishWriting();
                comms.Send();
                this.CallbackReceive();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens a database in the current session from a name and a lock type. It replies with the
        /// handle the client uses for every later database request.
        /// </summary>
        protected internal void DoOpenDatabase()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            string databaseName = null;
            try
            {
                TEDBCommsMemoryStream stream = comms.Stream;
                stream.ReadString(ref databaseName, false);
                // The lock type travels as a single byte cast to the enum.
                TEDBLockType lockType = (TEDBLockType) stream.ReadByte();
                TEDBDatabaseManager database = ((TEDBLocalSessionManager) this.FSessionManager).OpenDatabase(databaseName, lockType);
                comms.StartWriting(0);
                // ObjectHandle returns the same handle again if this database object was
                // registered before.
                comms.Stream.WriteInteger(ObjectHandle(database));
                comms.FinishWriting();
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Closes the database named by the handle. A handle that does not resolve to a local
        /// database manager gets the invalid-request reply.
        /// </summary>
        protected internal void DoCloseDatabase()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBDatabaseManager database = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalDatabaseManager;
                if (!database.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    database.Close(false);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Starts a transaction limited to the listed tables. The request holds the database
        /// handle, a table count, then that many names.
        /// </summary>
        protected internal void DoStartTransaction()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBLocalDatabaseManager database = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalDatabaseManager;
                if (!database.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    TEDBCommsMemoryStream stream = comms.Stream;
                    int tableCount = stream.ReadInteger();
                    // A negative count gives an empty array, and the loop then reads nothing. For
                    // example, a count of 2 reads two names, and -1 reads none.
                    string[] tables = new string[(tableCount < 0) ? 0 : tableCount];
                    for (int index = 0; index <= (tableCount - 1); index++)
                    {
                        stream.ReadString(ref tables[index], false);
                    }
                    database.StartTransaction(tables);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Commits the transaction on the database named by the handle and sends an empty success
        /// reply.
        /// </summary>
        protected internal void DoCommit()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBLocalDatabaseManager database = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalDatabaseManager;
                if (!database.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    database.Commit(true, false);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Rolls back the transaction on the database named by the handle and sends an empty
        /// success reply.
        /// </summary>
        protected internal void DoRollback()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBLocalDatabaseManager database = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalDatabaseManager;
                if (!database.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    database.Rollback();
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Opens a table cursor. The request holds the database handle, table name, a second string
        /// and two flags. The reply holds the cursor handle, the read-only flag for 1.06+ clients,
        /// the column and index catalogs, and cursor state, but no rows.
        /// </summary>
        protected internal void DoOpenTable()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            string tableName = null;
            string tableOption = null;
            try
            {
                TEDBLocalDatabaseManager database = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalDatabaseManager;
                if (!database.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    TEDBCommsMemoryStream stream = comms.Stream;
                    stream.ReadString(ref tableName, false);
                    stream.ReadString(ref tableOption, false);
                    bool firstFlag = stream.ReadBoolean();
                    bool secondFlag = stream.ReadBoolean();
                    // The result is cast to an indexed local cursor because the later cursor
                    // handlers look the handle up as that type.
                    TEDBIndexedLocalCursor cursor = database.OpenTable(tableName, tableOption, firstFlag, secondFlag) as TEDBIndexedLocalCursor;
                    // Creates the row buffer that row requests later fill from the stream. It must
                    // exist before any cursor request reaches this cursor.
                    cursor.CreateSynchronizeRow();
                    comms.StartWriting(0);
                    comms.Stream.WriteInteger(ObjectHandle(cursor));
                    // Older clients do not expect the read-only flag, so it is written only for
                    // 1.06 and later.
                    if (this.FClientVersion >= ((Currency) 1.06))
                    {
                        comms.Stream.WriteBoolean(cursor.ReadOnly);
                    }
                    // Both catalogs are given the client's version before they are saved into the
                    // reply.
                    cursor.Columns.CatalogVersion = this.FClientVersion;
                    cursor.Indexes.CatalogVersion = this.FClientVersion;
                    ((TEDBConfigObjects) cursor.Columns).Save((TEDBMemoryStream) comms.Stream);
                    ((TEDBConfigObjects) cursor.Indexes).Save((TEDBMemoryStream) comms.Stream);
                    this.SaveCursorState(cursor);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Prepares an SQL statement on a database. It replies with the statement handle followed
        /// by its parameter definitions, so the client can fill them before executing.
        /// </summary>
        protected internal void DoPrepareStatement()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            string statementText = null;
            try
            {
                TEDBLocalDatabaseManager database = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalDatabaseManager;
                if (!database.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    comms.Stream.ReadString(ref statementText, false);
                    TEDBStatementManager statement = database.PrepareStatement(statementText);
                    comms.StartWriting(0);
                    comms.Stream.WriteInteger(ObjectHandle(statement));
                    statement.ParamValues.Save(comms.Stream);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Executes a prepared statement. Every request field, parameters included, is read before
        /// Execute, because progress, status and log callbacks during execution overwrite
        /// comms.Stream. The reply is written only afterwards.
        /// </summary>
        protected internal void DoExecuteStatement()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBLocalStatementManager statement = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalStatementManager;
                if (!statement.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    TEDBCommsMemoryStream stream = comms.Stream;
                    // Request layout after the handle: three result options, one integer, three
                    // callback choices, then the parameter values.
                    bool wantLiveResult = stream.ReadBoolean();
                    bool wantConstrained = stream.ReadBoolean();
                    bool wantExecutionPlan = stream.ReadBoolean();
                    stream.ReadInteger();
                    bool wantProgress = stream.ReadBoolean();
                    bool wantStatusMessages = stream.ReadBoolean();
                    bool wantLogMessages = stream.ReadBoolean();
                    statement.ParamValues.Load(comms.Stream);
                    // The three session events are set or cleared on every execution, so one
                    // request's callback choices never carry over to the next.
                    if (wantProgress)
                    {
                        this.FSessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgress));
                    }
                    else
                    {
                        this.FSessionManager.set_OnProgress(null);
                    }
                    if (wantStatusMessages)
                    {
                        this.FSessionManager.set_OnStatusMessage(new TEDBStatusMessageEvent(this.DoStatusMessage));
                    }
                    else
                    {
                        this.FSessionManager.set_OnStatusMessage(null);
                    }
                    if (wantLogMessages)
                    {
                        this.FSessionManager.set_OnLogMessage(new TEDBLogMessageEvent(this.DoLogMessage));
                    }
                    else
                    {
                        this.FSessionManager.set_OnLogMessage(null);
                    }
                    statement.WantLiveResult = wantLiveResult;
                    statement.WantConstrained = wantConstrained;
                    statement.WantExecutionPlan = wantExecutionPlan;
                    // Execution may return no cursor, for example for a statement that returns no
                    // rows.
                    TEDBCursor cursor = statement.Execute();
                    // A returned cursor gets its row buffer here, as DoOpenTable does, so later
                    // row requests can use it.
                    if (cursor != null)
                    {
                        (cursor as TEDBIndexedLocalCursor).CreateSynchronizeRow();
                    }
                    comms.StartWriting(0);
                    // Output parameters come first in the reply, but only for clients from 1.06.
                    if (this.FClientVersion >= ((Currency) 1.06))
                    {
                        statement.ParamValues.SaveOutputParams(comms.Stream);
                    }
                    TEDBCommsMemoryStream reply = comms.Stream;
                    reply.WriteBoolean(statement.LiveResult);
                    reply.WriteString(statement.ExecutionPlan, 0, false);
                    reply.WriteInteger(statement.AffectedRowCount);
                    reply.WriteInteger((int) statement.ElapsedTime);
                    // A missing cursor is sent as handle 0, and the cursor description below is
                    // written only when there is one. The client must check for 0 to know whether
                    // it follows.
                    reply.WriteInteger(ObjectHandle(cursor));
                    if (cursor != null)
                    {
                        reply.WriteString(cursor.Name, 0, false);
                        reply.WriteBoolean(cursor.ReadOnly);
                        reply.WriteBoolean(cursor.Exclusive);
                        cursor.Columns.CatalogVersion = this.FClientVersion;
                        cursor.Indexes.CatalogVersion = this.FClientVersion;
                        ((TEDBConfigObjects) cursor.Columns).Save((TEDBMemoryStream) comms.Stream);
                        ((TEDBConfigObjects) cursor.CursorColumns).Save((TEDBMemoryStream) comms.Stream);
                        ((TEDBConfigObjects) cursor.Indexes).Save((TEDBMemoryStream) comms.Stream);
                        this.SaveCursorState(cursor as TEDBIndexedLocalCursor);
                    }
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Frees a statement by handle. Its handle-table slot is not removed, but it holds the
        /// statement only weakly.
        /// </summary>
        protected internal void DoFreeStatement()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBStatementManager statement = HandleObject(comms.Stream.ReadInteger()) as TEDBStatementManager;
                if (!statement.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    object freed = statement;
                    edbcommon.Units.edbcommon.FreeAndNil(ref freed);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Prepares a stored procedure by name. It replies with the procedure handle and its
        /// parameter definitions.
        /// </summary>
        protected internal void DoPrepareProcedure()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            string procedureName = null;
            try
            {
                TEDBLocalDatabaseManager database = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalDatabaseManager;
                if (!database.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    comms.Stream.ReadString(ref procedureName, false);
                    TEDBProcedureManager procedure = database.PrepareProcedure(procedureName);
                    comms.StartWriting(0);
                    comms.Stream.WriteInteger(ObjectHandle(procedure));
                    procedure.ParamValues.Save(comms.Stream);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Executes a prepared procedure. It follows the same pattern as DoExecuteStatement, but
        /// the request carries no result options and the callback flags and parameters exist only
        /// for newer clients.
        /// </summary>
        protected internal void DoExecuteProcedure()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBLocalProcedureManager procedure = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalProcedureManager;
                if (!procedure.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    // Clients before 1.02 send no flags or parameters. The session's callback
                    // events then stay as a previous request left them.
                    if (this.FClientVersion >= ((Currency) 1.02))
                    {
                        TEDBCommsMemoryStream stream = comms.Stream;
                        bool wantProgress = stream.ReadBoolean();
                        bool wantStatusMessages = stream.ReadBoolean();
                        bool wantLogMessages = stream.ReadBoolean();
                        procedure.ParamValues.Load(comms.Stream);
                        if (wantProgress)
                        {
                            this.FSessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgress));
                        }
                        else
                        {
                            this.FSessionManager.set_OnProgress(null);
                        }
                        if (wantStatusMessages)
                        {
                            this.FSessionManager.set_OnStatusMessage(new TEDBStatusMessageEvent(this.DoStatusMessage));
                        }
                        else
                        {
                            this.FSessionManager.set_OnStatusMessage(null);
                        }
                        if (wantLogMessages)
                        {
                            this.FSessionManager.set_OnLogMessage(new TEDBLogMessageEvent(this.DoLogMessage));
                        }
                        else
                        {
                            this.FSessionManager.set_OnLogMessage(null);
                        }
                    }
                    TEDBCursor cursor = procedure.Execute();
                    if (cursor != null)
                    {
                        (cursor as TEDBIndexedLocalCursor).CreateSynchronizeRow();
                    }
                    comms.StartWriting(0);
                    // Unlike the statement reply, output parameters are written for every client
                    // version.
                    procedure.ParamValues.SaveOutputParams(comms.Stream);
                    TEDBCommsMemoryStream reply = comms.Stream;
                    // Elapsed time exists in the reply only for clients from 1.06.
                    if (this.FClientVersion >= ((Currency) 1.06))
                    {
                        reply.WriteInteger((int) procedure.ElapsedTime);
                    }
                    reply.WriteInteger(ObjectHandle(cursor));
                    if (cursor != null)
                    {
                        reply.WriteString(cursor.Name, 0, false);
                        reply.WriteBoolean(cursor.ReadOnly);
                        reply.WriteBoolean(cursor.Exclusive);
                        cursor.Columns.CatalogVersion = this.FClientVersion;
                        cursor.Indexes.CatalogVersion = this.FClientVersion;
                        ((TEDBConfigObjects) cursor.Columns).Save((TEDBMemoryStream) comms.Stream);
                        ((TEDBConfigObjects) cursor.CursorColumns).Save((TEDBMemoryStream) comms.Stream);
                        ((TEDBConfigObjects) cursor.Indexes).Save((TEDBMemoryStream) comms.Stream);
                        this.SaveCursorState(cursor as TEDBIndexedLocalCursor);
                    }
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Frees a procedure by handle and sends an empty success reply.
        /// </summary>
        protected internal void DoFreeProcedure()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBProcedureManager procedure = HandleObject(comms.Stream.ReadInteger()) as TEDBProcedureManager;
                if (!procedure.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    object freed = procedure;
                    edbcommon.Units.edbcommon.FreeAndNil(ref freed);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Prepares a script on a database. It replies with the script handle and its parameter
        /// definitions.
        /// </summary>
        protected internal void DoPrepareScript()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            string scriptText = null;
            try
            {
                TEDBLocalDatabaseManager database = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalDatabaseManager;
                if (!database.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    comms.Stream.ReadString(ref scriptText, false);
                    TEDBScriptManager script = database.PrepareScript(scriptText);
                    comms.StartWriting(0);
                    comms.Stream.WriteInteger(ObjectHandle(script));
                    script.ParamValues.Save(comms.Stream);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Executes a prepared script. The request holds the three callback flags and the parameter
        /// values. The reply holds output parameters, elapsed time for 1.06+ clients, the cursor
        /// handle or 0, and when a cursor exists its description and state.
        /// </summary>
        protected internal void DoExecuteScript()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBLocalScriptManager script = HandleObject(comms.Stream.ReadInteger()) as TEDBLocalScriptManager;
                if (!script.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    TEDBCommsMemoryStream stream = comms.Stream;
                    bool wantProgress = stream.ReadBoolean();
                    bool wantStatusMessages = stream.ReadBoolean();
                    bool wantLogMessages = stream.ReadBoolean();
                    script.ParamValues.Load(comms.Stream);
                    if (wantProgress)
                    {
                        this.FSessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgress));
                    }
                    else
                    {
                        this.FSessionManager.set_OnProgress(null);
                    }
                    if (wantStatusMessages)
                    {
                        this.FSessionManager.set_OnStatusMessage(new TEDBStatusMessageEvent(this.DoStatusMessage));
                    }
                    else
                    {
                        this.FSessionManager.set_OnStatusMessage(null);
                    }
                    if (wantLogMessages)
                    {
                        this.FSessionManager.set_OnLogMessage(new TEDBLogMessageEvent(this.DoLogMessage));
                    }
                    else
                    {
                        this.FSessionManager.set_OnLogMessage(null);
                    }
                    // As with statements, every request field has been read by now, because
                    // callbacks during execution reuse the stream.
                    TEDBCursor cursor = script.Execute();
                    if (cursor != null)
                    {
                        (cursor as TEDBIndexedLocalCursor).CreateSynchronizeRow();
                    }
                    comms.StartWriting(0);
                    script.ParamValues.SaveOutputParams(comms.Stream);
                    TEDBCommsMemoryStream reply = comms.Stream;
                    if (this.FClientVersion >= ((Currency) 1.06))
                    {
                        reply.WriteInteger((int) script.ElapsedTime);
                    }
                    reply.WriteInteger(ObjectHandle(cursor));
                    if (cursor != null)
                    {
                        reply.WriteString(cursor.Name, 0, false);
                        reply.WriteBoolean(cursor.ReadOnly);
                        reply.WriteBoolean(cursor.Exclusive);
                        cursor.Columns.CatalogVersion = this.FClientVersion;
                        cursor.Indexes.CatalogVersion = this.FClientVersion;
                        ((TEDBConfigObjects) cursor.Columns).Save((TEDBMemoryStream) comms.Stream);
                        ((TEDBConfigObjects) cursor.CursorColumns).Save((TEDBMemoryStream) comms.Stream);
                        ((TEDBConfigObjects) cursor.Indexes).Save((TEDBMemoryStream) comms.Stream);
                        this.SaveCursorState(cursor as TEDBIndexedLocalCursor);
                    }
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Frees a script by handle and sends an empty success reply.
        /// </summary>
        protected internal void DoFreeScript()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBScriptManager script = HandleObject(comms.Stream.ReadInteger()) as TEDBScriptManager;
                if (!script.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    object freed = script;
                    edbcommon.Units.edbcommon.FreeAndNil(ref freed);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Refreshes a cursor and returns fresh state and rows. The request holds the handle, the
        /// client's bookmark with two flags, then the row count, and they are read in that order.
        /// </summary>
        protected internal void DoRefreshCursor()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    // The cursor is moved to the client's row before Refresh, so the rows sent
                    // back start from where the client was.
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    ((TEDBLocalCursor) cursor).Refresh();
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Flushes the cursor named by the handle. The reply carries no state or rows.
        /// </summary>
        protected internal void DoFlushCursor()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    ((TEDBLocalCursor) cursor).Flush();
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Empties the cursor's data, then returns its new state and a block of rows. The request
        /// carries no bookmark, only the row count.
        /// </summary>
        protected internal void DoEmptyCursor()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.LoadCursorRowsToRead();
                    ((TEDBLocalCursor) cursor).Empty();
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Frees any cursor by handle. The lookup uses the base cursor type, so cursors that are
        /// not indexed local cursors are accepted here too.
        /// </summary>
        protected internal void DoFreeCursor()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    object freed = cursor;
                    edbcommon.Units.edbcommon.FreeAndNil(ref freed);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Reads one BLOB column of the cursor into a temporary stream and replies with its byte
        /// length followed by the bytes. The cursor handle must resolve to a server local cursor
        /// for ReadBlobStream to be reached.
        /// </summary>
        protected internal void DoReadBlob()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    TEDBCommsMemoryStream stream = comms.Stream;
                    // Request layout after the handle: column number, an integer option, then a
                    // flag, all passed on to ReadBlobStream.
                    int blobColumn = stream.ReadInteger();
                    int blobOption = stream.ReadInteger();
                    bool blobFlag = stream.ReadBoolean();
                    TEDBMemoryStream blob = new TEDBMemoryStream();
                    try
                    {
                        (cursor as TEDBServerLocalCursor).ReadBlobStream(blobColumn, blobOption, blob, blobFlag);
                        comms.StartWriting(0);
                        // The size prefix lets the client read exactly the BLOB bytes; the
                        // temporary stream is freed in finally either way.
                        comms.Stream.WriteInteger((int) blob.Size);
                        blob.SaveToStream(comms.Stream, 0);
                        comms.FinishWriting();
                    }
                    finally
                    {
                        object freed = blob;
                        edbcommon.Units.edbcommon.FreeAndNil(ref freed);
                    }
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Switches the cursor's active index and returns state and rows. The index number comes
        /// before the bookmark in the request, so it is read first.
        /// </summary>
        protected internal void DoSetActiveIndex()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    int index = comms.Stream.ReadInteger();
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    (cursor as TEDBServerLocalCursor).SetActiveIndex(index);
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Positions the cursor by sequence number and returns state and rows. No bookmark is read,
        /// because the new position does not depend on the client's row.
        /// </summary>
        protected internal void DoSetToSequenceNumber()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    int sequenceNumber = comms.Stream.ReadInteger();
                    this.LoadCursorRowsToRead();
                    cursor.SetToSequenceNumber(sequenceNumber);
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Positions the cursor on a bookmark sent by the client. It replies with state, rows, and
        /// then whether the bookmark was found.
        /// </summary>
        protected internal void DoSetToBookmark()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    TEDBContainedBookmarkValues bookmark = new TEDBContainedBookmarkValues((TEDBCursor) cursor);
                    bool found;
                    try
                    {
                        ((TEDBKeyValues) bookmark).Load((TEDBMemoryStream) comms.Stream);
                        this.LoadCursorRowsToRead();
                        // The bookmark is freed before the reply is written, and found carries the
                        // outcome past the finally block.
                        found = cursor.SetToBookmark((TEDBKeyValues) bookmark);
                    }
                    finally
                    {
                        object freed = bookmark;
                        edbcommon.Units.edbcommon.FreeAndNil(ref freed);
                    }
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    // The found flag follows the rows, so the client reads it after the row block
                    // and its trailing offset.
                    comms.Stream.WriteBoolean(found);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Loads a full row from the request into the cursor's row buffer and positions the cursor
        /// on the row with those values, then returns state and rows.
        /// </summary>
        protected internal void DoSetToRowValues()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    cursor.SynchronizeRow.Load((TEDBMemoryStream) comms.Stream);
                    cursor.SetToRowValues((TEDBRowValues) cursor.SynchronizeRow.Values);
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Moves the cursor to a row number given by the client and returns state and rows. The row
        /// count is read after the number, matching the request layout.
        /// </summary>
        protected internal void DoSetRowNumber()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    int rowNumber = comms.Stream.ReadInteger();
                    this.LoadCursorRowsToRead();
                    cursor.RowNumber = rowNumber;
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Searches the cursor for column values. The request holds the handle, a column list,
        /// values for those columns, an options integer, a flag, the client's bookmark fields, and
        /// the row count. The reply holds state, rows, then the found flag.
        /// </summary>
        protected internal void DoLocateRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    // The columns are loaded first because the values container is built on them.
                    TEDBMappedCursorColumns columns = new TEDBMappedCursorColumns((TEDBCursor) cursor);
                    bool found;
                    try
                    {
                        columns.Load((TEDBMemoryStream) comms.Stream);
                        TEDBContainedCursorColumnValues values = new TEDBContainedCursorColumnValues((TEDBCursorColumns) columns);
                        try
                        {
                            values.Load(comms.Stream);
                            int locateOptions = comms.Stream.ReadInteger();
                            bool locateFlag = comms.Stream.ReadBoolean();
                            this.SynchronizeCursorRow(cursor);
                            this.LoadCursorRowsToRead();
                            found = cursor.Locate(columns, (TEDBValues) values, locateOptions, locateFlag);
                        }
                        finally
                        {
                            // Values are freed before the columns they were built on.
                            object freedValues = values;
                            edbcommon.Units.edbcommon.FreeAndNil(ref freedValues);
                        }
                    }
                    finally
                    {
                        object freedColumns = columns;
                        edbcommon.Units.edbcommon.FreeAndNil(ref freedColumns);
                    }
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.Stream.WriteBoolean(found);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Searches the active index for key values. The request holds the handle, the keys, two
        /// flags, the bookmark fields and the row count. The reply holds state, rows, then the
        /// found flag.
        /// </summary>
        protected internal void DoFindRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    TEDBContainedCursorKeyValues keyValues = new TEDBContainedCursorKeyValues((TEDBCursor) cursor);
                    bool found;
                    try
                    {
                        ((TEDBKeyValues) keyValues).Load((TEDBMemoryStream) comms.Stream);
                        bool firstFlag = comms.Stream.ReadBoolean();
                        bool secondFlag = comms.Stream.ReadBoolean();
                        this.SynchronizeCursorRow(cursor);
                        this.LoadCursorRowsToRead();
                        found = cursor.Find((TEDBKeyValues) keyValues, firstFlag, secondFlag);
                    }
                    finally
                    {
                        object freed = keyValues;
                        edbcommon.Units.edbcommon.FreeAndNil(ref freed);
                    }
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.Stream.WriteBoolean(found);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Moves to the first row and returns state and a forward block of rows starting there.
        /// </summary>
        protected internal void DoFirstRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.LoadCursorRowsToRead();
                    cursor.First();
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Moves one row forward from the client's row. The bookmark is applied first, so the step
        /// starts from the row the client has, not from wherever the last read-ahead left the
        /// cursor.
        /// </summary>
        protected internal void DoNextRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    cursor.Next();
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Moves one row back from the client's row. Direction 2 makes the returned block end at
        /// the new current row instead of starting there.
        /// </summary>
        protected internal void DoPriorRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    cursor.Prior();
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    // With FRowsToRead 5, the client gets the four rows before the new current row
                    // and the current row last, so it can scroll backward without another request.
                    this.SaveCursorRows(cursor, 2, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Moves to the last row. Like DoPriorRow it uses direction 2, so the block holds the rows
        /// leading up to the last one, which a forward read could not supply.
        /// </summary>
        protected internal void DoLastRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.LoadCursorRowsToRead();
                    cursor.Last();
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 2, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Loads the client's row into the buffer, applies the bookmark and row count, and returns
        /// state and rows with LockIt true. Only the first, current row of the block is fetched
        /// with a lock.
        /// </summary>
        protected internal void DoGetCurrentRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    cursor.SynchronizeRow.Load((TEDBMemoryStream) comms.Stream);
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, true);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Locks the row the client sends, using the cursor's row buffer. The reply is empty, with
        /// no state or rows.
        /// </summary>
        protected internal void DoLockRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    cursor.SynchronizeRow.Load((TEDBMemoryStream) comms.Stream);
                    ((TEDBLocalCursor) cursor).LockRow(cursor.SynchronizeRow);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Unlocks the row the client sends. Like DoLockRow, the reply carries nothing.
        /// </summary>
        protected internal void DoUnlockRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    cursor.SynchronizeRow.Load((TEDBMemoryStream) comms.Stream);
                    ((TEDBLocalCursor) cursor).UnlockRow(cursor.SynchronizeRow);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Releases every row lock this cursor holds, with an empty reply.
        /// </summary>
        protected internal void DoUnlockAllRows()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    ((TEDBLocalCursor) cursor).UnlockAllRows();
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Fills the cursor's row buffer with a new row as the cursor sets it up and sends that row
        /// back. Nothing is read after the handle.
        /// </summary>
        protected internal void DoInitializeRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    ((TEDBLocalCursor) cursor).InitializeRow(cursor.SynchronizeRow);
                    comms.StartWriting(0);
                    cursor.SynchronizeRow.Save((TEDBMemoryStream) comms.Stream);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Inserts the row sent by the client and returns state and rows. The request holds the
        /// row, then the row count, with no bookmark, because an insert does not start from the
        /// client's current row.
        /// </summary>
        protected internal void DoInsertRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    // This load passes an extra true flag, as DoUpdateRow does, unlike the loads
                    // used for locking, deleting or cancelling.
                    cursor.SynchronizeRow.Load((TEDBMemoryStream) comms.Stream, true);
                    this.LoadCursorRowsToRead();
                    ((TEDBLocalCursor) cursor).Insert(cursor.SynchronizeRow);
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Updates a row. The request holds the row values, then the bookmark fields, then the row
        /// count. The cursor is moved to the client's row before Update, and the reply holds state
        /// and rows.
        /// </summary>
        protected internal void DoUpdateRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    cursor.SynchronizeRow.Load((TEDBMemoryStream) comms.Stream, true);
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    ((TEDBLocalCursor) cursor).Update(cursor.SynchronizeRow);
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Deletes a row. The request holds the row, then the bookmark fields, then the row count.
        /// The reply holds the new state and rows after the deletion.
        /// </summary>
        protected internal void DoDeleteRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    cursor.SynchronizeRow.Load((TEDBMemoryStream) comms.Stream);
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    ((TEDBLocalCursor) cursor).Delete(cursor.SynchronizeRow);
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Cancels the pending change for the row the client sends. The reply is empty.
        /// </summary>
        protected internal void DoCancelRow()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    cursor.SynchronizeRow.Load((TEDBMemoryStream) comms.Stream);
                    ((TEDBLocalCursor) cursor).Cancel(cursor.SynchronizeRow);
                    comms.StartWriting(0);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Creates a filter on the cursor from an expression and three flags and replies with the
        /// filter's handle. Later drop, activate and deactivate requests send this handle back.
        /// </summary>
        protected internal void DoCreateFilter()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            string filterExpression = null;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    TEDBCommsMemoryStream stream = comms.Stream;
                    stream.ReadString(ref filterExpression, false);
                    bool firstFlag = stream.ReadBoolean();
                    bool secondFlag = stream.ReadBoolean();
                    bool thirdFlag = stream.ReadBoolean();
                    TEDBLocalFilter filter = ((TEDBLocalCursor) cursor).CreateFilter(filterExpression, firstFlag, secondFlag, thirdFlag) as TEDBLocalFilter;
                    comms.StartWriting(0);
                    comms.Stream.WriteInteger(ObjectHandle(filter));
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Drops a filter from a cursor. Both handles are read before either is checked, so the
        /// request layout stays fixed, and a bad handle in either one gets the invalid-request
        /// reply.
        /// </summary>
        protected internal void DoDropFilter()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBCommsMemoryStream stream = comms.Stream;
                TEDBIndexedLocalCursor cursor = HandleObject(stream.ReadInteger()) as TEDBIndexedLocalCursor;
                TEDBLocalFilter filter = HandleObject(stream.ReadInteger()) as TEDBLocalFilter;
                // The filter must resolve to a local filter and the cursor to an indexed local
                // cursor; either failing rejects the request.
                if (!cursor.IsObject() || !filter.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    ((TEDBLocalCursor) cursor).DropFilter((TEDBFilter) filter);
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Activates a filter and returns the filtered state and rows, starting from the client's
        /// row.
        /// </summary>
        protected internal void DoActivateFilter()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBCommsMemoryStream stream = comms.Stream;
                TEDBIndexedLocalCursor cursor = HandleObject(stream.ReadInteger()) as TEDBIndexedLocalCursor;
                TEDBLocalFilter filter = HandleObject(stream.ReadInteger()) as TEDBLocalFilter;
                if (!cursor.IsObject() || !filter.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    ((TEDBLocalCursor) cursor).ActivateFilter((TEDBFilter) filter);
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Deactivates a filter and returns the cursor's unfiltered state and rows.
        /// </summary>
        protected internal void DoDeactivateFilter()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBCommsMemoryStream stream = comms.Stream;
                TEDBIndexedLocalCursor cursor = HandleObject(stream.ReadInteger()) as TEDBIndexedLocalCursor;
                TEDBLocalFilter filter = HandleObject(stream.ReadInteger()) as TEDBLocalFilter;
                if (!cursor.IsObject() || !filter.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    ((TEDBLocalCursor) cursor).DeactivateFilter((TEDBFilter) filter);
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Restricts the cursor to a key range. The request holds the handle, start keys, end keys,
        /// the bookmark fields and the row count. The reply holds state and rows within the range.
        /// </summary>
        protected internal void DoSetRange()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    TEDBContainedCursorKeyValues startValues = new TEDBContainedCursorKeyValues((TEDBCursor) cursor);
                    TEDBContainedCursorKeyValues endValues = new TEDBContainedCursorKeyValues((TEDBCursor) cursor);
                    try
                    {
                        ((TEDBKeyValues) startValues).Load((TEDBMemoryStream) comms.Stream);
                        ((TEDBKeyValues) endValues).Load((TEDBMemoryStream) comms.Stream);
                        this.SynchronizeCursorRow(cursor);
                        this.LoadCursorRowsToRead();
                        cursor.SetRange((TEDBKeyValues) startValues, (TEDBKeyValues) endValues);
                    }
                    finally
                    {
                        // Both key sets are freed in finally, end before start, whether or not
                        // SetRange succeeds.
                        object freedEnd = endValues;
                        edbcommon.Units.edbcommon.FreeAndNil(ref freedEnd);
                        object freedStart = startValues;
                        edbcommon.Units.edbcommon.FreeAndNil(ref freedStart);
                    }
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Removes the range, starting from the client's row, and returns the unrestricted state
        /// and rows.
        /// </summary>
        protected internal void DoCancelRange()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    cursor.CancelRange();
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Loads cursor data sent by the client. The request holds the handle, a byte size, that
        /// many bytes of data, then the bookmark fields and the row count.
        /// </summary>
        protected internal void DoLoadFromStream()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    // The size tells LoadFromStream how many bytes belong to the data, so the
                    // bookmark read after it starts at the right place.
                    int size = comms.Stream.ReadInteger();
                    ((TEDBLocalCursor) cursor).LoadFromStream((TEDBStream) comms.Stream, size);
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    comms.StartWriting(0);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// Writes the cursor's data into the reply, followed by the cursor state and rows.
        /// </summary>
        protected internal void DoSaveToStream()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                TEDBIndexedLocalCursor cursor = HandleObject(comms.Stream.ReadInteger()) as TEDBIndexedLocalCursor;
                if (!cursor.IsObject())
                {
                    this.DoInvalidRequest();
                }
                else
                {
                    this.SynchronizeCursorRow(cursor);
                    this.LoadCursorRowsToRead();
                    // The saved data is written straight into the reply stream after StartWriting,
                    // so it comes before the state and rows.
                    comms.StartWriting(0);
                    ((TEDBLocalCursor) cursor).SaveToStream((TEDBStream) comms.Stream, true);
                    this.SaveCursorState(cursor);
                    this.SaveCursorRows(cursor, 0, false);
                    comms.FinishWriting();
                }
            }
            catch (Exception E)
            {
                this.HandleException(E);
            }
        }

        /// <summary>
        /// The thread is created for one socket. The comms manager is given the engine's
        /// environment and settings, this thread's compression manager, and the thread itself.
        /// </summary>
        public TEDBServerThread(TEDBServerEngineManager Owner, TEDBServerClientSocketWrapper Socket) : base(true, Socket)
        {
            this.FEngineManager = Owner;
            this.FCompressionManager = new TEDBCompressionManager();
            this.FCommsManager = new TEDBServerCommsManager(this.FEngineManager.Environment, this.FEngineManager.Settings, this.FCompressionManager, this);
            // Timeout comes from the engine manager, and adaptive compression is on for every
            // connection.
            this.FCommsManager.Timeout = this.FEngineManager.Timeout;
            this.FCommsManager.AdaptiveCompression = true;
        }

        /// <summary>
        /// Frees the comms manager and then the compression manager it was built on, then runs the
        /// base disposal. Disposed_ makes a second call do nothing.
        /// </summary>
        public override void Dispose()
        {
            if (!this.Disposed_)
            {
                object commsManager = this.FCommsManager;
                edbcommon.Units.edbcommon.FreeAndNil(ref commsManager);
                // FreeAndNil clears the local copy, and assigning it back sets the field to null
                // as well.
                this.FCommsManager = commsManager as TEDBServerCommsManager;
                object compressionManager = this.FCompressionManager;
                edbcommon.Units.edbcommon.FreeAndNil(ref compressionManager);
                this.FCompressionManager = compressionManager as TEDBCompressionManager;
                base.Dispose();
                this.Disposed_ = true;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBServerEngineManager EngineManager
        {
            get
            {
                return this.FEngineManager;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBServerCommsManager CommsManager
        {
            get
            {
                return this.FCommsManager;
            }
        }

        /// <summary>
        /// The public setter lets the session be attached or replaced from outside. Setup clears it
        /// at the start of each connection.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBServerSessionManager SessionManager
        {
            get
            {
                return this.FSessionManager;
            }
            set
            {
                this.FSessionManager = value;
            }
        }

        /// <summary>
        /// Returns the empty string when no session is attached, through GetSessionUserName.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string SessionUserName
        {
            get
            {
                return this.GetSessionUserName();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public Currency ClientVersion
        {
            get
            {
                return this.FClientVersion;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ClientEncrypted
        {
            get
            {
                return this.FClientEncrypted;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string ClientAddress
        {
            get
            {
                return this.FClientAddress;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string ClientProcessName
        {
            get
            {
                return this.FClientProcessName;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string ClientName
        {
            get
            {
                return this.FClientName;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string ClientDescription
        {
            get
            {
                return this.FClientDescription;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int ClientThreadID
        {
            get
            {
                return this.FClientThreadID;
            }
        }

        /// <summary>
        /// Prepares the comms for a new connection and resets per-connection state. ClientExecute
        /// calls it once before the request loop.
        /// </summary>
        public virtual void Setup()
        {
            // The flag stays on until ProcessReceive has sent the first reply.
            this.FCommsManager.InitializingConnection = true;
            this.FCommsManager.Open(this.ClientSocketWrapper);
            this.FSessionManager = null;
            this.FCloseAfterSend = false;
            // The remote address is stored before any request arrives, because connect and
            // reconnect check it.
            this.FClientAddress = this.ClientSocketWrapper.RemoteAddress;
            this.FClientProcessName = "";
            this.FClientDescription = "";
            this.FClientThreadID = 0;
            this.FClientEncrypted = false;
        }

        /// <summary>
        /// Ends the connection's state. A held session is disconnected through the engine manager
        /// by its ID, and FSessionManager is left as it is.
        /// </summary>
        public virtual void Reset()
        {
            this.FCommsManager.InitializingConnection = false;
            this.FCloseAfterSend = false;
            if (this.FSessionManager != null)
            {
                this.EngineManager.DisconnectServerSession(this.FSessionManager.ID);
            }
        }

        /// <summary>
        /// Closes the socket if it is still connected, ignoring any error from that close, and
        /// always closes the comms manager afterwards.
        /// </summary>
        public void CloseConnection()
        {
            if ((this.ClientSocketWrapper != null) && this.ClientSocketWrapper.Connected)
            {
                try
                {
                    this.ClientSocketWrapper.Close();
                }
                catch (Exception)
                {
                }
            }
            this.FCommsManager.Close();
        }

        /// <summary>
        /// Reads the next request through the comms manager. The result starts true, and the
        /// manager may clear it to report that nothing could be received.
        /// </summary>
        public bool Receive()
        {
            bool result = true;
            this.FCommsManager.Receive(ref result);
            return result;
        }

        /// <summary>
        /// Processes one received request. It decodes the header, dispatches on the request code,
        /// and sends the reply unless the connection has gone or the code was 800. The stream is
        /// reset in all cases so the next request starts clean.
        /// </summary>
        public void ProcessReceive()
        {
            TEDBServerCommsManager comms = this.FCommsManager;
            try
            {
                comms.StartReading();
                this.HandleReceive(comms.Stream.Code);
                // A handler may have closed the connection or the thread may be stopping; then no
                // reply is sent.
                if (this.Terminated || (this.ClientSocketWrapper == null) || !this.ClientSocketWrapper.Connected)
                {
                    return;
                }
                // Code 800 produces no reply, matching HandleReceive, which does nothing for it.
                if (comms.Stream.Code != 800)
                {
                    comms.Send();
                    // Set after a failed connect or reconnect: the error reply has just been sent,
                    // and now the connection is closed.
                    if (this.FCloseAfterSend)
                    {
                        this.CloseConnection();
                    }
                    // Cleared only after the first reply has been sent.
                    comms.InitializingConnection = false;
                }
            }
            finally
            {
                // Runs even when a handler or Send throws, so leftover data never leaks into the
                // next request.
                comms.Stream.Reset();
            }
        }

        /// <summary>
        /// Dispatches a request code. Codes 2, 4 and 5 manage the connection and need no session.
        /// Every other code except 800 first goes through CheckSession, which writes an
        /// invalid-request reply when no session is held.
        /// </summary>
        public virtual void HandleReceive(int RequestCode)
        {
            // Code 800 is ignored here, and neither ProcessReceive nor CallbackReceive sends a
            // reply for it.
            if (RequestCode != 800)
            {
                switch (RequestCode)
                {
                    // Connect. On failure the reply already holds the error, and FCloseAfterSend
                    // makes ProcessReceive close the connection after sending it.
                    case 2:
                    {
                        if (!this.DoConnect())
                        {
                            this.FCloseAfterSend = true;
                        }
                        break;
                    }
                    // Removes this connection's session from the engine manager. No reply is
                    // written here, and nothing happens without a session.
                    case 4:
                    {
                        if (this.FSessionManager != null)
                        {
                            this.FEngineManager.RemoveServerSession(this.FSessionManager.ID);
                        }
                        break;
                    }
                    // Reconnect. Like connect, a failure closes the connection after the error
                    // reply.
                    case 5:
                    {
                        if (!this.DoReconnect())
                        {
                            this.FCloseAfterSend = true;
                        }
                        break;
                    }
                    default:
                    {
                        // The session lock is held for the whole handler, including any callbacks
                        // it makes to the client, and released in finally.
                        if (this.CheckSession())
                        {
                            this.FSessionManager.Lock();
                            try
                            {
                                switch (RequestCode)
                                {
                                    // Login is dispatched here, so it only works after a connect
                                    // or reconnect has attached a session.
                                    case 3:
                                        this.DoLogin();
                                        break;
                                    case 33:
                                        this.DoOpenDatabase();
                                        break;
                                    case 34:
                                        this.DoCloseDatabase();
                                        break;
                                    case 40:
                                        this.DoStartTransaction();
                                        break;
                                    case 41:
                                        this.DoCommit();
                                        break;
                                    case 42:
                                        this.DoRollback();
                                        break;
                                    case 123:
                                        this.DoOpenTable();
                                        break;
                                    case 180:
                                        this.DoRefreshCursor();
                                        break;
                                    case 181:
                                        this.DoFlushCursor();
                                        break;
                                    case 183:
                                        this.DoEmptyCursor();
                                        break;
                                    case 184:
                                        this.DoFreeCursor();
                                        break;
                                    case 190:
                                        this.DoReadBlob();
                                        break;
                                    case 200:
                                        this.DoSetActiveIndex();
                                        break;
                                    case 210:
                                        this.DoFirstRow();
                                        break;
                                    case 211:
                                        this.DoLastRow();
                                        break;
                                    case 212:
                                        this.DoNextRow();
                                        break;
                                    case 213:
                                        this.DoPriorRow();
                                        break;
                                    case 214:
                                        this.DoSetToSequenceNumber();
                                        break;
                                    case 215:
                                        this.DoSetRowNumber();
                                        break;
                                    case 216:
                                        this.DoSetToRowValues();
                                        break;
                                    case 217:
                                        this.DoSetToBookmark();
                                        break;
                                    case 218:
                                        this.DoLocateRow();
                                        break;
                                    case 219:
                                        this.DoFindRow();
                                        break;
                                    case 220:
                                        this.DoSetRange();
                                        break;
                                    case 221:
                                        this.DoCancelRange();
                                        break;
                                    case 222:
                                        this.DoCreateFilter();
                                        break;
                                    case 223:
                                        this.DoDropFilter();
                                        break;
                                    case 224:
                                        this.DoActivateFilter();
                                        break;
                                    case 225:
                                        this.DoDeactivateFilter();
                                        break;
                                    case 230:
                                        this.DoLockRow();
                                        break;
                                    case 231:
                                        this.DoUnlockRow();
                                        break;
                                    case 232:
                                        this.DoUnlockAllRows();
                                        break;
                                    case 233:
                                        this.DoInitializeRow();
                                        break;
                                    case 234:
                                        this.DoGetCurrentRow();
                                        break;
                                    case 235:
                                        this.DoInsertRow();
                                        break;
                                    case 236:
                                        this.DoUpdateRow();
                                        break;
                                    case 237:
                                        this.DoDeleteRow();
                                        break;
                                    case 238:
                                        this.DoCancelRow();
                                        break;
                                    case 240:
                                        this.DoLoadFromStream();
                                        break;
                                    case 241:
                                        this.DoSaveToStream();
                                        break;
                                    case 250:
                                        this.DoPrepareStatement();
                                        break;
                                    case 251:
                                        this.DoExecuteStatement();
                                        break;
                                    case 252:
                                        this.DoFreeStatement();
                                        break;
                                    case 260:
                                        this.DoPrepareProcedure();
                                        break;
                                    case 261:
                                        this.DoExecuteProcedure();
                                        break;
                                    case 262:
                                        this.DoFreeProcedure();
                                        break;
                                    case 300:
                                        this.DoServerName();
                                        break;
                                    case 301:
                                        this.DoServerDescription();
                                        break;
                                    case 303:
                                        this.DoDateTime();
                                        break;
                                    case 304:
                                        this.DoUTCDateTime();
                                        break;
                                    case 360:
                                        this.DoPrepareScript();
                                        break;
                                    case 361:
                                        this.DoExecuteScript();
                                        break;
                                    case 362:
                                        this.DoFreeScript();
                                        break;
                                    // Any unlisted code, even with a valid session, gets the
                                    // invalid-request reply.
                                    default:
                                        this.DoInvalidRequest();
                                        break;
                                }
                            }
                            finally
                            {
                                // Released even when a handler throws, so the session stays usable
                                // for later requests.
                                this.FSessionManager.Unlock();
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Waits for the client's answer to a callback the server has just sent. The client may
        /// send ordinary requests first; each is dispatched through HandleReceive and answered as
        /// usual. The method returns true as soon as a message with code 0x270e or 0x270f arrives,
        /// leaving it in comms.Stream for the caller to read.
        /// </summary>
        public bool CallbackReceive()
        {
            bool result = false;
            // The loop also ends once the thread is terminated or the socket disconnects, and the
            // result then stays false.
            while (!this.Terminated && (this.ClientSocketWrapper != null) && this.ClientSocketWrapper.Connected)
            {
                try
                {
                    if (this.Receive())
                    {
                        TEDBServerCommsManager comms = this.FCommsManager;
                        comms.StartReading();
                        // The answer is not passed to HandleReceive, and the stream is not reset
                        // here, so the callback handler can read its fields.
                        if ((comms.Stream.Code == 0x270e) || (comms.Stream.Code == 0x270f))
                        {
                            result = true;
                            break;
                        }
                        // Requests arriving while a callback waits are handled as nested requests,
                        // through the same dispatch and reply path as ProcessReceive.
                        this.HandleReceive(comms.Stream.Code);
                        if (this.Terminated || (this.ClientSocketWrapper == null) || !this.ClientSocketWrapper.Connected)
                        {
                            break;
                        }
                        // A nested request's reply is sent here, except for code 800, which gets
                        // no reply.
                        if (comms.Stream.Code != 800)
                        {
                            comms.Send();
                        }
                    }
                }
                catch (Exception)
                {
                    // A failure while receiving or handling closes the connection, and the loop
                    // condition then ends the wait.
                    this.CloseConnection();
                }
            }
            // False means no answer arrived. DoHandledLogin then leaves the login unhandled, and
            // DoProgress stops the operation.
            return result;
        }
    }
}
