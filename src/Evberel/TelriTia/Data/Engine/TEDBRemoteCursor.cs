/*
 * A client-side cursor that forwards navigation, editing, locking, ranges, filters and bulk
 * transfers to a cursor on the server, identified by FServerHandle. Most operations follow the
 * same path. They lock the session manager and build a request from an operation code, the server
 * handle and arguments. Many also append the synchronize state and RowsToRead. After the exchange,
 * any server error is handled, then the returned cursor state and a buffer of rows are read. Next,
 * Prior and plain current-row reads are answered from that buffer until a move runs off its end.
 * Positioning calls then run ValidateFilteredPosition, after the session is unlocked.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Evberel.TelriTia.Data.Engine.Units;

#pragma warning disable 1591    // Ignore missing XML comments

namespace Evberel.TelriTia.Data.Engine
{
  /// <summary>
  /// The Direction that a move passes to ValidateFilteredPosition: after First (or any other
  /// positioning) and after Next the filter scan looks forward first, after Prior and Last it
  /// looks backward first. The numbers are the ones the local cursors pass.
  /// </summary>
  public static class TEDBCursorMoveMode {
    public const int ebmFirst = 0;
    public const int ebmForward = 1;
    public const int ebmReverse = 2;
  }

  /// <summary>
  /// State falls into three groups. The server handle and owning manager come first. Next are
  /// values mirrored from the last reply: index, BOF/EOF, counts, and range and filter flags. Last
  /// are the local row buffer and the row and bookmark decoded from its current entry.
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
  public class TEDBRemoteCursor : TEDBCursor {
    /// <summary>
    /// Owning manager. Its SessionManager supplies the lock, the connection check, the comms
    /// requests and the version checks for every call. Its Cursors list holds this cursor from the
    /// constructor until Dispose.
    /// </summary>
    internal TEDBRemoteDatabaseManager FDatabaseManager;
    /// <summary>
    /// Identifier of the matching cursor on the server. It is written into every request straight
    /// after the operation code.
    /// </summary>
    internal int FServerHandle;
    /// <summary>
    /// Row decoded from the current buffer entry. InitializeIndex recreates it through CreateRow
    /// whenever a reply reports a different active index.
    /// </summary>
    internal TEDBCursorRow FSynchronizeRow;
    /// <summary>
    /// Bookmark of the row last decoded by LoadCachedRow. SaveSynchronizeState sends it back with
    /// BOF and EOF, so a request carries where the client currently stands.
    /// </summary>
    internal TEDBContainedBookmarkValues FSynchronizeBookmarkValues;
    /// <summary>
    /// Set to -1 by the constructor. The first reply that reports any other index therefore runs
    /// InitializeIndex and creates the synchronize row, bookmark and range holders.
    /// </summary>
    internal int FActiveIndex;
    /// <summary>
    /// Cached BOF and EOF come from the last reply. A successful or failed buffer move clears both,
    /// and the next reply reloads them.
    /// </summary>
    internal bool FCachedBOF;
    internal bool FCachedEOF;
    /// <summary>
    /// Filters made by CreateFilter, looked up by their local handle. Each filter keeps the
    /// server's own filter handle separately.
    /// </summary>
    internal TEDBHandleObjects FFilters;
    internal bool FFiltersInEffect;
    /// <summary>
    /// Filter execution time as last reported by the server. It is only read from replies, never
    /// computed here.
    /// </summary>
    internal double FFilterExecutionTime;
    internal bool FRangeInEffect;
    /// <summary>
    /// Range bounds are stored only after the server accepted SetRange. CancelRange clears them,
    /// and InitializeIndex replaces them with empty holders.
    /// </summary>
    internal TEDBContainedCursorKeyValues FRangeStartValues;
    internal TEDBContainedCursorKeyValues FRangeEndValues;
    /// <summary>
    /// Row number of the current buffer entry, read from the integer that precedes each row's data.
    /// </summary>
    internal int FRowNumber;
    internal int FRowCount;
    internal int FTotalRowCount;
    /// <summary>
    /// Buffer of rows sent by the server. Each entry is a row-number integer followed by
    /// Columns.RowsetRowSize bytes of row data. Position is kept just past the current entry's
    /// integer.
    /// </summary>
    internal TEDBMemoryStream FCachedRowsStream;
    /// <summary>
    /// Local cursor that collects pending cached updates. It is created on the first
    /// StartCachedUpdates call and freed at the start of Dispose.
    /// </summary>
    internal TEDBIndexedLocalCursor FCachedUpdatesCursor;

    /// <summary>
    /// Adapts a typed field to edbcommon.FreeAndNil, which takes an object reference. Whatever that
    /// call leaves in Temp is cast back with 'as', so a null result also nulls the field.
    /// </summary>
    private static void FreeAndNil<T>(ref T Value) where T : class {
      object Temp = Value;
      edbcommon.FreeAndNil(ref Temp);
      Value = Temp as T;
    }

    /// <summary>
    /// Writes the client's position in the order bookmark values, BOF, EOF. Requests that append it
    /// do so after their own arguments and before RowsToRead.
    /// </summary>
    internal void SaveSynchronizeState (TEDBCommsRequest Request) {
      FSynchronizeBookmarkValues.Save(Request.Stream);
      Request.Stream.WriteBoolean(FCachedBOF);
      Request.Stream.WriteBoolean(FCachedEOF);
    }

    /// <summary>
    /// Tells the server how many rows to return in the buffer, using the inherited RowsToRead.
    /// Every request that ends in LoadCachedRows sends it.
    /// </summary>
    internal void SaveRowsToRead (TEDBCommsRequest Request) {
      Request.Stream.WriteInteger(RowsToRead);
    }

    /// <summary>
    /// Reads the tail of a positioning reply in a fixed order. First BOF, then EOF, then the
    /// buffer's byte count and bytes, then the offset of the current entry. It then decodes that
    /// entry into FSynchronizeRow. LoadCursorState must run first, because its fields precede these
    /// in the reply.
    /// </summary>
    internal void LoadCachedRows(TEDBCommsRequest Request) {
      TEDBMemoryStream localFCachedRowsStream;
      int LargestBuffer;
      TEDBCommsMemoryStream localStream = Request.Stream;
      FCachedBOF = localStream.ReadBoolean();
      FCachedEOF = localStream.ReadBoolean();
      LargestBuffer = Request.Stream.ReadInteger();
      localFCachedRowsStream = FCachedRowsStream;
      // The buffer is resized to exactly the received byte count. A longer earlier buffer
      // therefore leaves no stale entries beyond Size for NextCachedRow to step into.
      localFCachedRowsStream.Size = LargestBuffer;
      localFCachedRowsStream.LoadFromStream(Request.Stream, LargestBuffer);
      // Position is set to the current entry's start. LoadRowState then consumes its row-number
      // integer, leaving Position on the row data that LoadCachedRow decodes.
      localFCachedRowsStream.Position = Request.Stream.ReadInteger();
      LoadRowState();
      LoadCachedRow(FSynchronizeRow);
    }

    /// <summary>
    /// Advances Position past the integer, which is why the buffer moves always call it right
    /// before LoadCachedRow.
    /// </summary>
    internal void LoadRowState() {
      FRowNumber = FCachedRowsStream.ReadInteger();
    }

    /// <summary>
    /// Example with RowsetRowSize 100 and two entries (Size 208; data at 4 and 108). From 4, 104
    /// &lt; 208 seeks to 104, reads the number and returns true. From 108, 208 &lt; 208 fails, so
    /// the result is false and InternalNext asks the server.
    /// </summary>
    internal bool NextCachedRow() {
      TEDBMemoryStream localFCachedRowsStream;
      bool Result = false;
      localFCachedRowsStream = FCachedRowsStream;
      if ((localFCachedRowsStream.Position + Columns.RowsetRowSize) < localFCachedRowsStream.Size) {
        // Skips the rest of the current row's data, landing on the next entry's row-number
        // integer.
        localFCachedRowsStream.Seek(Columns.RowsetRowSize, TEDBStreamOrigin.orCurrent);
        LoadRowState();
        LoadCachedRow(FSynchronizeRow);
        Result = true;
      }
      // Both flags are cleared even on false. The server request made by the caller in that case
      // reloads them.
      FCachedBOF = false;
      FCachedEOF = false;
      return Result;
    }

    /// <summary>
    /// Backs over the current entry's integer, the previous row's data and the previous entry's
    /// integer; the 8 covers the two integers. Example with RowsetRowSize 100: from 108, 108 - 108
    /// = 0 passes and lands at 0. From 4, 4 - 108 &lt; 0 fails and InternalPrior goes to the
    /// server.
    /// </summary>
    internal bool PriorCachedRow() {
      TEDBMemoryStream localFCachedRowsStream;
      bool Result = false;
      localFCachedRowsStream = FCachedRowsStream;
      if (((localFCachedRowsStream.Position - (8 + Columns.RowsetRowSize))) >= 0) {
        localFCachedRowsStream.Seek((-(8) - Columns.RowsetRowSize), TEDBStreamOrigin.orCurrent);
        LoadRowState();
        LoadCachedRow(FSynchronizeRow);
        Result = true;
      }
      FCachedBOF = false;
      FCachedEOF = false;
      return Result;
    }

    /// <summary>
    /// Decodes the row at Position into RowToLoad and copies its bookmark into
    /// FSynchronizeBookmarkValues. Every read of the current row therefore also moves the
    /// synchronize point to that row.
    /// </summary>
    internal void LoadCachedRow(TEDBCursorRow RowToLoad) {
      TEDBMemoryStream localFCachedRowsStream = FCachedRowsStream;
      int SavedCursor = localFCachedRowsStream.Position;
      try {
        RowToLoad.Load(FCachedRowsStream, false, false);
        FSynchronizeBookmarkValues.Assign(RowToLoad.BookmarkValues);
      } finally {
        // Position is restored even if decoding throws, so it stays on the current entry's data.
        // The buffer moves' offsets depend on that.
        localFCachedRowsStream.Position = SavedCursor;
      }
    }

    /// <summary>
    /// Maps a local filter handle to its filter object. For an unknown handle it calls FilterError
    /// and does not look the handle up. DropFilter, ActivateFilter and DeactivateFilter call it
    /// before taking the session lock.
    /// </summary>
    internal TEDBRemoteFilter FindFilter(int FilterHandle) {
      TEDBRemoteFilter Result = null;
      if (!FFilters.ObjectExists(FilterHandle)) {
        FilterError("Filter not found");
      } else {
        Result = FFilters.FindObject(FilterHandle) as TEDBRemoteFilter;
      }
      return Result;
    }

    protected internal int ServerHandle { get { return FServerHandle; } }

    /// <summary>
    /// Rebuilds the objects whose layout depends on the active index: the synchronize row, the
    /// bookmark holder and both range holders. Earlier range values are dropped.
    /// </summary>
    protected internal void InitializeIndex() {
      FreeAndNil(ref FSynchronizeRow);
      FSynchronizeRow = CreateRow(true);
      FreeAndNil(ref FSynchronizeBookmarkValues);
      FSynchronizeBookmarkValues = new TEDBContainedBookmarkValues(this);
      FreeAndNil(ref FRangeStartValues);
      FreeAndNil(ref FRangeEndValues);
      FRangeStartValues = new TEDBContainedCursorKeyValues(this);
      FRangeEndValues = new TEDBContainedCursorKeyValues(this);
    }

    /// <summary>
    /// Reads the cursor-state block that every positioning reply carries before its row buffer. The
    /// order is index, filters-in-effect flag, filter time, range flag, row count and total row
    /// count.
    /// </summary>
    protected internal void LoadCursorState (TEDBCommsRequest Request) {
      TEDBCommsMemoryStream localStream;
      int NewActiveIndex;
      localStream = Request.Stream;
      NewActiveIndex = localStream.ReadInteger();
      // The inherited index is switched and the per-index objects rebuilt only when the number
      // differs. Replies that repeat the current index keep the existing row and bookmark holders.
      if (NewActiveIndex != FActiveIndex) {
        base.SetActiveIndex(NewActiveIndex);
        FActiveIndex = NewActiveIndex;
        InitializeIndex();
      }
      FFiltersInEffect = localStream.ReadBoolean();
      FFilterExecutionTime = localStream.ReadDouble();
      FRangeInEffect = localStream.ReadBoolean();
      FRowCount = localStream.ReadInteger();
      FTotalRowCount = localStream.ReadInteger();
    }

    /// <summary>
    /// These getters return only what the last reply or buffer move stored. None of them contacts
    /// the server.
    /// </summary>
    protected internal override bool GetBOF() { return FCachedBOF; }

    protected internal override bool GetEOF() { return FCachedEOF; }

    protected internal override bool GetFiltersInEffect() { return FFiltersInEffect; }

    protected internal override double GetFilterExecutionTime() { return FFilterExecutionTime; }

    protected internal override bool GetRangeInEffect() { return FRangeInEffect; }

    protected internal override TEDBKeyValues GetRangeStartValues() { return FRangeStartValues; }

    protected internal override TEDBKeyValues GetRangeEndValues() { return FRangeEndValues; }

    protected internal override int GetActiveIndex() { return FActiveIndex; }

    /// <summary>
    /// Typical request cycle. The session is locked and its connection checked. A pooled request
    /// carries code 200, the server handle, the new index, the synchronize state and RowsToRead.
    /// After SendReceive and HandleException, the reply's cursor state and rows are loaded. The
    /// request is returned and the session unlocked in finally blocks.
    /// </summary>
    protected internal override void SetActiveIndex(int Value) {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        LocalSessionManager = FDatabaseManager.SessionManager;
        // Every request in this class locks the session manager with the same arguments. Two
        // cursors of one session therefore never interleave their request and reply streams.
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(200);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            localStream.WriteInteger(Value);
            SaveSynchronizeState(Request);
            SaveRowsToRead(Request);
            Request.FinishWriting();
            // The second argument is a text label built from the cursor name, here with the
            // requested index appended.
            LocalSessionManager.SendReceive(Request, Name + ": " + edbstring.IntToString(Value));
            LocalSessionManager.HandleException(Request);
            // The new index arrives in the cursor state. LoadCursorState switches the local index
            // and rebuilds the synchronize row before LoadCachedRows decodes rows in that index's
            // layout.
            LoadCursorState(Request);
            LoadCachedRows(Request);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
      // Filtered-position validation runs after Unlock, outside the locked section.
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    protected internal override int GetRowNumber() { return FRowNumber; }

    /// <summary>
    /// Positions by row number with code 215. No synchronize state is sent, since the target is
    /// absolute rather than relative to the client's current row.
    /// </summary>
    protected internal override void SetRowNumber(int Value) {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(215);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            localStream.WriteInteger(Value);
            SaveRowsToRead(Request);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name + ": " + edbstring.IntToString(Value));
            LocalSessionManager.HandleException(Request);
            LoadCursorState(Request);
            LoadCachedRows(Request);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    protected internal override int GetRowCount() { return FRowCount; }

    protected internal override int GetTotalRowCount() { return FTotalRowCount; }

    /// <summary>
    /// Serves the current row entirely from the buffer. LoadCachedRow also resets the synchronize
    /// bookmark to this row.
    /// </summary>
    protected internal override void InternalGetCurrentRow(TEDBCursorRow CurrentRow) {
      LoadCachedRow(CurrentRow);
    }

    /// <summary>
    /// Tries the buffer first. Only when NextCachedRow finds no following entry is request 212
    /// sent. That request carries the synchronize state, so the server moves on from the client's
    /// row and returns a fresh buffer.
    /// </summary>
    protected internal override void InternalNext() {
      if (!NextCachedRow()) {
        {
          TEDBRemoteSessionManager LocalSessionManager;
          TEDBCommsRequest Request;
          LocalSessionManager = FDatabaseManager.SessionManager;
          LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
          try {
            LocalSessionManager.CheckForConnection();
            Request = LocalSessionManager.CommsManager.GetNewRequest();
            try {
              Request.StartWriting(212);
              TEDBCommsMemoryStream localStream = Request.Stream;
              localStream.WriteInteger(FServerHandle);
              SaveSynchronizeState(Request);
              SaveRowsToRead(Request);
              Request.FinishWriting();
              LocalSessionManager.SendReceive(Request, Name);
              LocalSessionManager.HandleException(Request);
              LoadCursorState(Request);
              LoadCachedRows(Request);
            } finally {
              LocalSessionManager.CommsManager.PutRequest(Request);
            }
          } finally {
            LocalSessionManager.Unlock();
          }
        }
      }
    }

    /// <summary>
    /// Mirror of InternalNext. PriorCachedRow is tried first, and request 213 is sent only when the
    /// buffer has no earlier entry.
    /// </summary>
    protected internal override void InternalPrior() {
      if (!PriorCachedRow()) {
        {
          TEDBRemoteSessionManager LocalSessionManager;
          TEDBCommsRequest Request;
          LocalSessionManager = FDatabaseManager.SessionManager;
          LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
          try {
            LocalSessionManager.CheckForConnection();
            Request = LocalSessionManager.CommsManager.GetNewRequest();
            try {
              Request.StartWriting(213);
              TEDBCommsMemoryStream localStream = Request.Stream;
              localStream.WriteInteger(FServerHandle);
              SaveSynchronizeState(Request);
              SaveRowsToRead(Request);
              Request.FinishWriting();
              LocalSessionManager.SendReceive(Request, Name);
              LocalSessionManager.HandleException(Request);
              LoadCursorState(Request);
              LoadCachedRows(Request);
            } finally {
              LocalSessionManager.CommsManager.PutRequest(Request);
            }
          } finally {
            LocalSessionManager.Unlock();
          }
        }
      }
    }

    /// <summary>
    /// Fetches one block of a blob with request 190, identified by row version and block number.
    /// The Decompress flag is passed to the server. The row buffer and cursor state are untouched.
    /// </summary>
    protected internal override void ReadBlobStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress) {
      TEDBRemoteSessionManager LocalSessionManager;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        TEDBCommsRequest Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(190);
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          localStream.WriteInteger(RowVersion);
          localStream.WriteInteger(BlockNumber);
          localStream.WriteBoolean(Decompress);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          // The reply starts with the byte count, which becomes the stream's Size. Bytes are
          // copied only when it is above 0, so a zero count leaves an empty stream.
          BlobStream.Size = Request.Stream.ReadInteger();
          if (BlobStream.Size > 0) {
            BlobStream.LoadFromStream(Request.Stream, (int)(BlobStream.Size));
          }
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
    }

    protected internal override void WriteBlobStream (int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize) {
    }

    /// <summary>
    /// Evaluates an expression token with the session manager's evaluator, shared by the session's
    /// cursors, after pointing it at RowValues. Only when ResultValue is not null is the token's
    /// value copied into it.
    /// </summary>
    protected internal override void Evaluate (TEDBExprToken Token, TEDBRowValues RowValues, TEDBValue ResultValue) {
      TEDBRemoteExprEvaluator LocalEvaluator = FDatabaseManager.SessionManager.Evaluator;
      LocalEvaluator.CurrentRowValues = RowValues;
      LocalEvaluator.Evaluate(Token);
      if (ResultValue != null) {
        ResultValue.Assign(Token.Value);
      }
    }

    /// <summary>
    /// Binds the client cursor to an already-open server cursor whose handle is passed in. The
    /// character set comes from the session settings.
    /// </summary>
    public TEDBRemoteCursor (TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse,
      [In] string CursorName, [Optional, DefaultParameterValue(false)] bool OpenReadOnly,
      [Optional, DefaultParameterValue(false)] bool OpenExclusive)
      : base(CursorName, DatabaseManagerToUse.SessionManager.Settings.CharacterSet, OpenReadOnly, OpenExclusive)
    {
      FServerHandle = ServerHandleToUse;
      FDatabaseManager = DatabaseManagerToUse;
      // Registers the cursor with its database manager; Dispose removes it.
      FDatabaseManager.Cursors.AddObject(this, false);
      FCachedRowsStream = new TEDBMemoryStream(CharacterSet);
      FFilters = new TEDBHandleObjects(256, false);
      FActiveIndex = -1;
    }

    /// <summary>
    /// Dispose runs once, guarded by Disposed_. Local cleanup comes first. Close request 184
    /// follows, and then the owned objects are freed in a finally.
    /// </summary>
    public override void Dispose() {
      if (!Disposed_) {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        TEDBCommsMemoryStream localStream;
        FreeAndNil(ref FCachedUpdatesCursor);
        // Calls the inherited UnlockAllRows, not this class's override, so no unlock request 232
        // is sent here.
        base.UnlockAllRows();
        FDatabaseManager.Cursors.RemoveObject(this, false);
        // The outer catch discards any error from the close request or the frees. base.Dispose and
        // the Disposed_ flag are still reached when the server cannot be contacted.
        try {
          try {
            LocalSessionManager = FDatabaseManager.SessionManager;
            LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
            try {
              LocalSessionManager.CheckForConnection();
              Request = LocalSessionManager.CommsManager.GetNewRequest();
              try {
                Request.StartWriting(184);
                localStream = Request.Stream;
                localStream.WriteInteger(FServerHandle);
                Request.FinishWriting();
                LocalSessionManager.SendReceive(Request, Name);
                LocalSessionManager.HandleException(Request);
              } finally {
                LocalSessionManager.CommsManager.PutRequest(Request);
              }
            } finally {
              LocalSessionManager.Unlock();
            }
          } finally {
            FreeAndNil(ref FFilters);
            FreeAndNil(ref FRangeStartValues);
            FreeAndNil(ref FRangeEndValues);
            FreeAndNil(ref FSynchronizeBookmarkValues);
            FreeAndNil(ref FSynchronizeRow);
            FreeAndNil(ref FCachedRowsStream);
          }
        } catch (Exception) {
        }
        base.Dispose();
        Disposed_ = true;
      }
    }

    /// <summary>
    /// Collation names come from the engine environment of the session, looked up with this
    /// cursor's character set.
    /// </summary>
    public override string GetCollationName(int ID) {
      return FDatabaseManager.SessionManager.EngineManager.Environment.GetCollationName(ID, CharacterSet);
    }

    /// <summary>
    /// Moves to the first row with request 210, without synchronize state. It validates with the
    /// forward direction, as Next does.
    /// </summary>
    public override void First() {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(210);
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmForward);
    }

    /// <summary>
    /// Buffer-backed step. The filter check follows so a move onto a row the local filter check
    /// does not accept continues in the forward direction.
    /// </summary>
    public override void Next() {
      InternalNext();
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmForward);
    }

    /// <summary>
    /// Same as Next but backward. ValidateFilteredPosition is given the reverse direction.
    /// </summary>
    public override void Prior() {
      InternalPrior();
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmReverse);
    }

    /// <summary>
    /// Request 211 repositions at the end. Validation then uses the reverse direction, matching the
    /// existing direction summary above.
    /// </summary>
    public override void Last() {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(211);
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmReverse);
    }

    /// <summary>
    /// Re-reads the server cursor with request 180, sending the synchronize state. The returned
    /// boolean comes from servers reporting engine version 2.01 or later. Against older servers the
    /// method returns false.
    /// </summary>
    public override bool Refresh() {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      TEDBCommsMemoryStream localStream;
      bool Result;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(180);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          // The boolean precedes the cursor state in the reply, so it must be read before
          // LoadCursorState. Otherwise every later field would be misaligned.
          if (LocalSessionManager.ServerEngineVersion >= 2.01) {
            Result = Request.Stream.ReadBoolean();
          } else {
            Result = false;
          }
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
      return Result;
    }

    /// <summary>
    /// Sends the row with code 230. Retry count and wait time are sent only to servers at version
    /// 2.04 or later; older servers get the row alone.
    /// </summary>
    public override void LockRow(TEDBCursorRow RowToLock, [Optional, DefaultParameterValue(-1)]int RetryCount,
      [Optional, DefaultParameterValue(-1)]int WaitTime)
    {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(230);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            RowToLock.Save(Request.Stream, false, true);
            if (LocalSessionManager.ServerEngineVersion >= 2.04) {
              localStream.WriteInteger(RetryCount);
              localStream.WriteInteger(WaitTime);
            }
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name + ": " + edbstring.IntToString(RowToLock.Number));
            LocalSessionManager.HandleException(Request);
            // Local lock bookkeeping is updated only after HandleException returns, always with -1
            // for both waits, since the real wait happened on the server.
            base.LockRow(RowToLock, -1, -1);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
    }

    /// <summary>
    /// Unlocks one row on the server with code 231, then drops the local lock record. Neither the
    /// row buffer nor the cursor state changes.
    /// </summary>
    public override void UnlockRow(TEDBCursorRow RowToUnlock) {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(231);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            RowToUnlock.Save(Request.Stream, false, true);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name + ": " + edbstring.IntToString(RowToUnlock.Number));
            LocalSessionManager.HandleException(Request);
            base.UnlockRow(RowToUnlock);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
    }

    /// <summary>
    /// Releases every row lock on the server with code 232, then clears the inherited local record.
    /// Dispose bypasses this and calls the inherited version.
    /// </summary>
    public override void UnlockAllRows() {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(232);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name);
            LocalSessionManager.HandleException(Request);
            base.UnlockAllRows();
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
    }

    /// <summary>
    /// The inherited initialization always runs. Servers at version 1.03 or later are then asked
    /// with code 233 for row contents that overwrite NewRow. Older servers skip the request.
    /// </summary>
    public override void InitializeRow (TEDBCursorRow NewRow) {
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      base.InitializeRow(NewRow);
      if (LocalSessionManager.ServerEngineVersion >= 1.03) {
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          TEDBCommsRequest Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(233);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name);
            LocalSessionManager.HandleException(Request);
            // The Load overload follows the server version. At 2.07 or later it is Load(stream,
            // true, true), from 2.05 up to 2.07 Load(stream, true, false), and below 2.05 the
            // one-argument Load. A 2.06 server takes the middle branch.
            if (LocalSessionManager.ServerEngineVersion >= 2.05) {
              if (LocalSessionManager.ServerEngineVersion >= 2.07) {
                NewRow.Load(Request.Stream, true, true);
              } else {
                NewRow.Load(Request.Stream, true, false);
              }
            } else {
              NewRow.Load(Request.Stream);
            }
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
    }

    /// <summary>
    /// Without LockIt, the row comes straight from the buffer with no server call. With LockIt,
    /// request 234 sends the row and synchronize state first, and the reply refreshes state and
    /// buffer before the row is read.
    /// </summary>
    public override void GetCurrentRow(TEDBCursorRow CurrentRow, [Optional, DefaultParameterValue(false)]bool LockIt) {
      if (LockIt) {
        TEDBCommsRequest Request;
        TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(234);
            Request.Stream.WriteInteger(FServerHandle);
            CurrentRow.Save(Request.Stream, false, true);
            SaveSynchronizeState(Request);
            SaveRowsToRead(Request);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name);
            LocalSessionManager.HandleException(Request);
            LoadCursorState(Request);
            LoadCachedRows(Request);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
      InternalGetCurrentRow(CurrentRow);
      // A locked read is checked with ValidatePosition rather than the filtered check. The other
      // path runs the filtered check in the first-move direction.
      if (LockIt) {
        ValidatePosition();
      } else {
        ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
      }
    }

    /// <summary>
    /// Sends the complete new row with code 235, without synchronize state. Result is true whenever
    /// HandleException returns; it is not read from the reply.
    /// </summary>
    public override bool Insert(TEDBCursorRow NewRow) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      TEDBCommsMemoryStream localStream;
      bool Result;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(235);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          NewRow.Save(Request.Stream, true, true);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
          Result = true;
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      // NewRow is overwritten with the buffer's current row, the row the server positioned on
      // after the insert.
      InternalGetCurrentRow(NewRow);
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
      return Result;
    }

    /// <summary>
    /// Same flow as Insert with code 236, but the synchronize state follows the row. Afterwards
    /// ExistingRow is reloaded from the returned current row.
    /// </summary>
    public override bool Update(TEDBCursorRow ExistingRow) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      TEDBCommsMemoryStream localStream;
      bool Result;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(236);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          ExistingRow.Save(Request.Stream, true, true);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
          Result = true;
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      InternalGetCurrentRow(ExistingRow);
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
      return Result;
    }

    /// <summary>
    /// Code 237 sends the row in the same shorter form used for locking, plus the synchronize
    /// state. ExistingRow then holds whatever row the server made current afterwards.
    /// </summary>
    public override bool Delete(TEDBCursorRow ExistingRow) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      TEDBCommsMemoryStream localStream;
      bool Result;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(237);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          ExistingRow.Save(Request.Stream, false, true);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
          Result = true;
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      InternalGetCurrentRow(ExistingRow);
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
      return Result;
    }

    /// <summary>
    /// Servers at version 1.04 or later get request 238 with the row, and no state or buffer is
    /// read back. Older servers get UnlockRow, which is its own request 231.
    /// </summary>
    public override void Cancel (TEDBCursorRow ExistingRow) {
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      if (LocalSessionManager.ServerEngineVersion >= 1.04) {
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          TEDBCommsRequest Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(238);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            ExistingRow.Save(Request.Stream, false, true);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name);
            LocalSessionManager.HandleException(Request);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      } else {
        UnlockRow(ExistingRow);
      }
    }

    /// <summary>
    /// Sends flush request 785's code 181 with only the server handle and reads nothing back.
    /// </summary>
    public override void Flush() {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(181);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name);
            LocalSessionManager.HandleException(Request);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
    }

    /// <summary>
    /// Sends the key values, the two flags, the synchronize state and RowsToRead with code 219. The
    /// server's match flag follows the row buffer in the reply.
    /// </summary>
    public override bool Find(TEDBKeyValues Values, [Optional, DefaultParameterValue(false)] bool NearestMatch,
      [Optional, DefaultParameterValue(false)] bool CaseInsensitive)
    {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      TEDBCommsMemoryStream localStream1, localStream2;
      int PartialLength;
      // The partial key length is worked out only for nearest-match searches. Exact searches send
      // and later compare with 0.
      if (NearestMatch) {
        PartialLength = GetPartialLength(Values);
      } else {
        PartialLength = 0;
      }
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      bool Result;
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(219);
          localStream2 = Request.Stream;
          localStream2.WriteInteger(FServerHandle);
          Values.Save(Request.Stream);
          localStream1 = Request.Stream;
          localStream1.WriteBoolean(NearestMatch);
          localStream1.WriteBoolean(CaseInsensitive);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
          Result = Request.Stream.ReadBoolean();
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      // When the filtered check returns false, the server's answer is replaced by a local
      // comparison of the current row against Values, using the active index's columns. Those
      // columns are freed here after use.
      if (!ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst)) {
        TEDBMappedCursorColumns Columns = GetColumnsForActiveIndex();
        try {
          Result = ValidateRowValues(Columns, Values, PartialLength, CaseInsensitive);
        } finally {
          FreeAndNil(ref Columns);
        }
      }
      return Result;
    }

    /// <summary>
    /// Sends start and end keys with code 220. Local copies of the range are assigned only after
    /// the server accepted it, while still inside the locked section.
    /// </summary>
    public override void SetRange(TEDBKeyValues StartValues, TEDBKeyValues EndValues) {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(220);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            StartValues.Save(Request.Stream);
            EndValues.Save(Request.Stream);
            SaveSynchronizeState(Request);
            SaveRowsToRead(Request);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name);
            LocalSessionManager.HandleException(Request);
            LoadCursorState(Request);
            LoadCachedRows(Request);
            // LoadCursorState has already run at this point. If the reply changed the index, these
            // assignments go into the freshly created holders.
            FRangeStartValues.Assign(StartValues);
            FRangeEndValues.Assign(EndValues);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Code 221 cancels the range on the server. The local start and end values are cleared once
    /// the reply is loaded.
    /// </summary>
    public override void CancelRange() {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(221);
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
          FRangeStartValues.Clear();
          FRangeEndValues.Clear();
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Sends both sequence numbers with code 226, plus the synchronize state. No local copy of the
    /// sequence range is kept.
    /// </summary>
    public override void SetSequenceRange(int StartSeqNumber, int EndSeqNumber) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(226);
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          localStream.WriteInteger(StartSeqNumber);
          localStream.WriteInteger(EndSeqNumber);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Code 227 cancels the sequence range; only the server tracks it, so there is nothing local to
    /// clear.
    /// </summary>
    public override void CancelSequenceRange() {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(227);
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Positions with code 217, sending the bookmark values but no synchronize state. The success
    /// flag is read after the row buffer, as in Find.
    /// </summary>
    public override bool SetToBookmark(TEDBKeyValues BookmarkValues) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      TEDBCommsMemoryStream localStream;
      bool Result;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(217);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          BookmarkValues.Save(Request.Stream);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
          Result = Request.Stream.ReadBoolean();
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
      return Result;
    }

    /// <summary>
    /// Code 214 positions by sequence number. The value is also appended to the request label.
    /// </summary>
    public override void SetToSequenceNumber(int Value) {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(214);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            localStream.WriteInteger(Value);
            SaveRowsToRead(Request);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name + ": " + edbstring.IntToString(Value));
            LocalSessionManager.HandleException(Request);
            LoadCursorState(Request);
            LoadCachedRows(Request);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Code 216 sends the row values and positions on the matching row. No synchronize state and no
    /// success flag are involved.
    /// </summary>
    public override void SetToRowValues(TEDBRowValues Values) {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        TEDBCommsRequest Request;
        LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(216);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            Values.Save(Request.Stream, false);
            SaveRowsToRead(Request);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name);
            LocalSessionManager.HandleException(Request);
            LoadCursorState(Request);
            LoadCachedRows(Request);
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Sends the columns, values, partial length and case flag with code 218. The server's flag is
    /// replaced by a local ValidateRowValues result when the filtered check returns false, as in
    /// Find, but with the caller's columns.
    /// </summary>
    public override bool Locate(TEDBMappedCursorColumns ColumnsToSearch, TEDBValues ColumnValues,
      [Optional, DefaultParameterValue(0)] int PartialLength, [Optional, DefaultParameterValue(false)] bool CaseInsensitive)
    {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      TEDBCommsMemoryStream localStream1, localStream2;
      bool Result;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(218);
          localStream2 = Request.Stream;
          localStream2.WriteInteger(FServerHandle);
          ColumnsToSearch.Save(Request.Stream, false);
          ColumnValues.Save(Request.Stream);
          localStream1 = Request.Stream;
          localStream1.WriteInteger(PartialLength);
          localStream1.WriteBoolean(CaseInsensitive);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
          Result = Request.Stream.ReadBoolean();
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      if (!ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst)) {
        Result = ValidateRowValues(ColumnsToSearch, ColumnValues, PartialLength, CaseInsensitive);
      }
      return Result;
    }

    /// <summary>
    /// Creates the filter on the server with code 222 and wraps the returned server handle with the
    /// expression. The wrapper goes into FFilters, and its local Handle is what callers get. No
    /// cursor state is returned, so no validation follows.
    /// </summary>
    public override int CreateFilter([In] string FilterExpression, bool CaseInsensitiveMatch, bool NoPartialMatch,
      [Optional, DefaultParameterValue(true)] bool OptimizationCosts)
    {
      {
        TEDBRemoteSessionManager LocalSessionManager;
        LocalSessionManager = FDatabaseManager.SessionManager;
        LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
        try {
          LocalSessionManager.CheckForConnection();
          TEDBCommsRequest Request = LocalSessionManager.CommsManager.GetNewRequest();
          try {
            Request.StartWriting(222);
            TEDBCommsMemoryStream localStream = Request.Stream;
            localStream.WriteInteger(FServerHandle);
            localStream.WriteString(FilterExpression, 0, false, 0);
            localStream.WriteBoolean(CaseInsensitiveMatch);
            localStream.WriteBoolean(NoPartialMatch);
            localStream.WriteBoolean(OptimizationCosts);
            Request.FinishWriting();
            LocalSessionManager.SendReceive(Request, Name);
            LocalSessionManager.HandleException(Request);
            TEDBRemoteFilter NewFilter = new TEDBRemoteFilter(Request.Stream.ReadInteger(), FilterExpression);
            FFilters.AddObject(NewFilter, false);
            // Returning inside the try still runs both finally blocks, so the request is pooled
            // again and the session unlocked.
            return NewFilter.Handle;
          } finally {
            LocalSessionManager.CommsManager.PutRequest(Request);
          }
        } finally {
          LocalSessionManager.Unlock();
        }
      }
    }

    /// <summary>
    /// An unknown handle is reported by FindFilter before any lock or request. The server is
    /// addressed with the filter's server handle, not the local one.
    /// </summary>
    public override void DropFilter(int FilterHandle) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      TEDBCommsMemoryStream localStream;
      TEDBRemoteFilter LocalFilter = FindFilter(FilterHandle);
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(223);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          localStream.WriteInteger(LocalFilter.ServerHandle);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          // The local filter is removed and freed only after the server dropped it, and before the
          // reply's state is loaded.
          FFilters.RemoveObject(LocalFilter, false);
          FreeAndNil(ref LocalFilter);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Activation is decided by the server. The reply's filters-in-effect flag and row counts
    /// become the local values.
    /// </summary>
    public override void ActivateFilter(int FilterHandle) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      TEDBCommsMemoryStream localStream;
      TEDBRemoteFilter LocalFilter = FindFilter(FilterHandle);
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(224);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          localStream.WriteInteger(LocalFilter.ServerHandle);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Counterpart of ActivateFilter with code 225, same arguments and reply handling.
    /// </summary>
    public override void DeactivateFilter(int FilterHandle) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      TEDBCommsMemoryStream localStream;
      TEDBRemoteFilter LocalFilter = FindFilter(FilterHandle);
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(225);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          localStream.WriteInteger(LocalFilter.ServerHandle);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Uploads the rest of SourceStream with code 240. It is sent as a byte count followed by the
    /// bytes, then the synchronize state and RowsToRead.
    /// </summary>
    public override void LoadFromStream(TEDBStream SourceStream, [Optional, DefaultParameterValue(0)] int BytesToLoad) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(240);
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          // Everything from SourceStream's current Position to its end is sent. Example: Size 1000
          // and Position 200 send 800 bytes.
          int DataSize = (int)(SourceStream.Size - SourceStream.Position);
          localStream.WriteInteger(DataSize);
          // The request stream is grown by DataSize before the copy.
          localStream.Size = localStream.Size + DataSize;
          localStream.CopyFromStream(SourceStream, DataSize);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Code 241 asks the server for the cursor's data. The reply starts with a byte count and that
    /// many bytes, and only then the cursor state and row buffer.
    /// </summary>
    public override void SaveToStream(TEDBStream DestinationStream, [Optional, DefaultParameterValue(false)] bool WriteSize) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(241);
          int DataSize;
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          // The data block must be consumed before LoadCursorState, because it precedes the state
          // in the reply.
          DataSize = Request.Stream.ReadInteger();
          DestinationStream.CopyFrom(Request.Stream, DataSize);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Code 245 passes every import setting to the server in a fixed order. That order must match
    /// what the server reads: names, the column list, format and encoding, the characters and
    /// strings, headers flag and row limit.
    /// </summary>
    public override void Import([In] string ImportFile, [In] string StoreName, [In] string[] ColumnsToImport,
      [Optional, DefaultParameterValue(0)] int Format, [Optional, DefaultParameterValue(-1)] int Encoding,
      [Optional, DefaultParameterValue(',')] char DelimiterChar, [Optional, DefaultParameterValue('"')] char QuoteChar,
      [In, Optional, DefaultParameterValue("yyyy-mm-dd")] string DateFormatStr,
      [In, Optional, DefaultParameterValue("hh:mm:ss.zzz")] string TimeFormatStr,
      [In, Optional, DefaultParameterValue("AM")] string AMStr, [In, Optional, DefaultParameterValue("PM")] string PMStr,
      [Optional, DefaultParameterValue('.')] char DecimalChar,
      [In, Optional, DefaultParameterValue("TRUE")] string TrueStr, [In, Optional, DefaultParameterValue("FALSE")] string FalseStr,
      [Optional, DefaultParameterValue(false)] bool UseHeaders, [Optional, DefaultParameterValue(-1)] int MaxRows)
    {
      TEDBCommsMemoryStream localStream;
      TEDBCommsRequest Request;
      int Index;
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(245);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          localStream.WriteString(ImportFile, 0, false, 0);
          localStream.WriteString(StoreName, 0, false, 0);
          // The column list goes out as a count followed by each name. A null array sends count 0
          // and no names; three names send 3 and then the names at indexes 0 to 2.
          int LocalColumnsToImportHigh = (ColumnsToImport != null ? ColumnsToImport.Length : 0);
          localStream.WriteInteger(LocalColumnsToImportHigh);
          int ColumnsToImportLowIndex = 0;
          Index = LocalColumnsToImportHigh - 1;
          for (int ColumnsToImportIndex = ColumnsToImportLowIndex; ColumnsToImportIndex <= Index; ++ColumnsToImportIndex) {
            localStream.WriteString(ColumnsToImport[ColumnsToImportIndex], 0, false, 0);
          }
          localStream.WriteInteger(Format);
          localStream.WriteInteger(Encoding);
          localStream.WriteChar(DelimiterChar);
          localStream.WriteChar(QuoteChar);
          localStream.WriteString(DateFormatStr, 0, false, 0);
          localStream.WriteString(TimeFormatStr, 0, false, 0);
          localStream.WriteString(AMStr, 0, false, 0);
          localStream.WriteString(PMStr, 0, false, 0);
          localStream.WriteChar(DecimalChar);
          localStream.WriteString(TrueStr, 0, false, 0);
          localStream.WriteString(FalseStr, 0, false, 0);
          localStream.WriteBoolean(UseHeaders);
          localStream.WriteInteger(MaxRows);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Same layout as Import under code 246, with the headers flag naming whether headers are
    /// written.
    /// </summary>
    public override void Export([In] string ExportFile, [In] string StoreName, [In] string[] ColumnsToExport,
      [Optional, DefaultParameterValue(0)] int Format, [Optional, DefaultParameterValue(-1)] int Encoding,
      [Optional, DefaultParameterValue(',')] char DelimiterChar, [Optional, DefaultParameterValue('"')] char QuoteChar,
      [In, Optional, DefaultParameterValue("yyyy-mm-dd")] string DateFormatStr,
      [In, Optional, DefaultParameterValue("hh:mm:ss.zzz")] string TimeFormatStr,
      [In, Optional, DefaultParameterValue("AM")] string AMStr, [In, Optional, DefaultParameterValue("PM")] string PMStr,
      [Optional, DefaultParameterValue('.')] char DecimalChar,
      [In, Optional, DefaultParameterValue("TRUE")] string TrueStr, [In, Optional, DefaultParameterValue("FALSE")] string FalseStr,
      [Optional, DefaultParameterValue(false)] bool IncludeHeaders, [Optional, DefaultParameterValue(-1)] int MaxRows)
    {
      TEDBCommsMemoryStream localStream;
      TEDBCommsRequest Request;
      int Index;
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(246);
          localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          localStream.WriteString(ExportFile, 0, false, 0);
          localStream.WriteString(StoreName, 0, false, 0);
          int LocalColumnsToExportHigh = (ColumnsToExport != null ? ColumnsToExport.Length : 0);
          localStream.WriteInteger(LocalColumnsToExportHigh);
          int ColumnsToExportLowIndex = 0;
          Index = LocalColumnsToExportHigh - 1;
          for (int ColumnsToExportIndex = ColumnsToExportLowIndex; ColumnsToExportIndex <= Index; ++ColumnsToExportIndex) {
            localStream.WriteString(ColumnsToExport[ColumnsToExportIndex], 0, false, 0);
          }
          localStream.WriteInteger(Format);
          localStream.WriteInteger(Encoding);
          localStream.WriteChar(DelimiterChar);
          localStream.WriteChar(QuoteChar);
          localStream.WriteString(DateFormatStr, 0, false, 0);
          localStream.WriteString(TimeFormatStr, 0, false, 0);
          localStream.WriteString(AMStr, 0, false, 0);
          localStream.WriteString(PMStr, 0, false, 0);
          localStream.WriteChar(DecimalChar);
          localStream.WriteString(TrueStr, 0, false, 0);
          localStream.WriteString(FalseStr, 0, false, 0);
          localStream.WriteBoolean(IncludeHeaders);
          localStream.WriteInteger(MaxRows);
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    public override void Copy(TEDBCursor DestinationCursor) {
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Code 183 empties the server table, with the IgnoreConstraints flag. Only RowsToRead follows,
    /// not the synchronize state, and the reply refreshes state and buffer.
    /// </summary>
    public override void Empty([Optional, DefaultParameterValue(false)] bool IgnoreConstraints) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(183);
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          localStream.WriteBoolean(IgnoreConstraints);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// The caching cursor is created once and reused on later calls. LoadCursor runs on every call,
    /// and the same object is returned each time.
    /// </summary>
    public override TEDBCursor StartCachedUpdates() {
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      if (FCachedUpdatesCursor == null) {
        FCachedUpdatesCursor = LocalSessionManager.CachedUpdatesManager.StartCachingCursor(this);
      }
      LocalSessionManager.CachedUpdatesManager.LoadCursor(this, FCachedUpdatesCursor);
      return FCachedUpdatesCursor;
    }

    public override void ApplyCachedUpdates([Optional, DefaultParameterValue(false)] bool IgnoreMissingUpdates) {
      TEDBCommsRequest Request;
      TEDBRemoteSessionManager LocalSessionManager;
      LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.Lock((uint)LocalSessionManager.LockWaitCount, 10);
      try {
        LocalSessionManager.CheckForConnection();
        Request = LocalSessionManager.CommsManager.GetNewRequest();
        try {
          Request.StartWriting(243);
          TEDBCommsMemoryStream localStream = Request.Stream;
          localStream.WriteInteger(FServerHandle);
          localStream.WriteBoolean(IgnoreMissingUpdates);
          // The pending updates are written into the request. They are discarded locally only
          // once the server has applied them, so a failed request keeps them.
          LocalSessionManager.CachedUpdatesManager.GetUpdatesForCursor(FCachedUpdatesCursor, Request.Stream, true);
          // The local row buffer is emptied before sending. The rows it held are replaced by the
          // buffer LoadCachedRows reads from the reply.
          FCachedRowsStream.Size = 0;
          SaveSynchronizeState(Request);
          SaveRowsToRead(Request);
          Request.FinishWriting();
          LocalSessionManager.SendReceive(Request, Name);
          LocalSessionManager.HandleException(Request);
          LocalSessionManager.CachedUpdatesManager.DiscardUpdatesForCursor(FCachedUpdatesCursor);
          LoadCursorState(Request);
          LoadCachedRows(Request);
        } finally {
          LocalSessionManager.CommsManager.PutRequest(Request);
        }
      } finally {
        LocalSessionManager.Unlock();
      }
      ValidateFilteredPosition(TEDBCursorMoveMode.ebmFirst);
    }

    /// <summary>
    /// Drops pending updates without contacting the server and empties the row buffer, so rows read
    /// before the cancel are no longer held locally.
    /// </summary>
    public override void CancelCachedUpdates() {
      TEDBRemoteSessionManager LocalSessionManager = FDatabaseManager.SessionManager;
      LocalSessionManager.CachedUpdatesManager.DiscardUpdatesForCursor(FCachedUpdatesCursor);
      FCachedRowsStream.Size = 0;
    }
  }
}
