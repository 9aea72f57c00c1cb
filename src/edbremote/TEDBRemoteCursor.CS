using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbcommon;
using edbcommsmgr;
using edbcursor;
using edbrow;
using edbvalue;

namespace edbremote
{
    [Borland.Delphi.TUnitName("edbremote")]
    public class TEDBRemoteCursor : TEDBCursor
    {
      private static class CommandID
      {
        public const int ccRefreshCursor = 180;
        public const int ccFlushCursor = 181;
        public const int ccEmptyCursor = 183;
        public const int ccDisposeCursor = 184;
        public const int ccReadBlobStream = 190;
        public const int ccSetCursorActiveIndex = 200;
        public const int ccFirstCursorRow = 210;
        public const int ccLastCursorRow = 211;
        public const int ccNextCursorRow = 212;
        public const int ccPriorCursorRow = 213;
        public const int ccSetCursorToSequenceNumber = 214;
        public const int ccSetCursorRowNumber = 215;
        public const int ccSetCursorToRowValues = 216;
        public const int ccSetCursorToBookmark = 217;
        public const int ccLocateInCursor = 218;
        public const int ccFindInCursor = 219;
        public const int ccSetCursorRange = 220;
        public const int ccCancelCursorRange = 221;
        public const int ccCreateRemoteFilter = 222;
        public const int ccDropRemoteFilter = 223;
        public const int ccActivateRemoteFilter = 224;
        public const int ccDeactivateRemoteFilter = 225;
        public const int ccSetCursorSequenceRange = 226;
        public const int ccCancelCursorSequenceRange = 227;
        public const int ccLockCursorRow = 230;
        public const int ccUnlockCursorRow = 231;
        public const int ccUnlockAllCursorRows = 232;
        public const int ccInitializeCursorRow = 233;
        public const int ccGetCursorCurrentRow = 234;
        public const int ccInsertCursorRow = 235;
        public const int ccUpdateCursorRow = 236;
        public const int ccDeleteCursorRow = 237;
        public const int ccCancelCursorRow = 238;
        public const int ccLoadCursorFromStream = 240;
        public const int ccSaveCursorToStream = 241;
      }

      internal TEDBRemoteDatabaseManager FDatabaseManager;
      internal int FServerID;
      internal TEDBCursorRow FSynchronizeRow;
      internal TEDBContainedBookmarkValues FSynchronizeBookmarkValues;
      internal int FActiveIndex;
      internal bool FCachedBOF;
      internal bool FCachedEOF;
      internal bool FFiltersInEffect;
      internal double FFilterExecutionTime;
      internal bool FRangeInEffect;
      internal TEDBContainedCursorKeyValues FRangeStartValues;
      internal TEDBContainedCursorKeyValues FRangeEndValues;
      internal int FRowNumber;
      internal int FRowCount;
      internal int FTotalRowCount;
      internal TEDBMemoryStream FCachedRowsStream;

      // private

      internal void SaveSynchronizeState()
      {
        TEDBCommsManager LCommsManager;

        LCommsManager = FDatabaseManager.SessionManager.CommsManager;
        FSynchronizeBookmarkValues.Save(LCommsManager.Stream);
        LCommsManager.Stream.WriteBoolean(FCachedBOF);
        LCommsManager.Stream.WriteBoolean(FCachedEOF);
      }

      internal void SaveRowsToRead()
      {
        TEDBCommsManager LCommsManager;

        LCommsManager = FDatabaseManager.SessionManager.CommsManager;
        LCommsManager.Stream.WriteInteger(RowsToRead);
      }

      internal void LoadCachedRows()
      {
        TEDBCommsManager LCommsManager;
        TEDBMemoryStream LCachedRowsStream;
        int LCachedRowsStreamSize;

        LCommsManager = FDatabaseManager.SessionManager.CommsManager;
        FCachedBOF = LCommsManager.Stream.ReadBoolean();
        FCachedEOF = LCommsManager.Stream.ReadBoolean();
        LCachedRowsStreamSize = LCommsManager.Stream.ReadInteger();
        LCachedRowsStream = FCachedRowsStream;
        LCachedRowsStream.Size = LCachedRowsStreamSize;
        LCachedRowsStream.LoadFromStream(LCommsManager.Stream, LCachedRowsStreamSize);
        LCachedRowsStream.Position = LCommsManager.Stream.ReadInteger();
        LoadRowState();
        // We always load the synchronize row so that we know which row we're
        // synchronized to.
        LoadCachedRow(FSynchronizeRow);
      }

      internal void LoadRowState()
      {
        FRowNumber = FCachedRowsStream.ReadInteger();
      }

      internal bool NextCachedRow()
      {
        TEDBMemoryStream LCachedRows;

        bool Result = false;
        LCachedRows = FCachedRowsStream;
        if (LCachedRows.Position + Columns.RowsetRowSize < LCachedRows.Size)
        {
          LCachedRows.Seek(Columns.RowsetRowSize, TEDBStreamOrigin.soFromCurrent);
          LoadRowState();
          Result = true;
        }
        FCachedBOF = false;
        FCachedEOF = false;
        return Result;
      }

      internal bool PriorCachedRow()
      {
        TEDBMemoryStream LCachedRows;

        bool Result = false;
        LCachedRows = FCachedRowsStream;
        if (LCachedRows.Position - (8 + Columns.RowsetRowSize) >= 0)
        {
          LCachedRows.Seek(-(8 + Columns.RowsetRowSize), TEDBStreamOrigin.soFromCurrent);
          LoadRowState();        
          Result = true;
        }
        FCachedBOF = false;
        FCachedEOF = false;
        return Result;
      }

      internal void LoadCachedRow(TEDBCursorRow RowToLoad)
      {
        TEDBMemoryStream LCachedRows;
        int OldPosition;

        LCachedRows = FCachedRowsStream;
        OldPosition = LCachedRows.Position;
        try
        {
          RowToLoad.Load(FCachedRowsStream, false);
          FSynchronizeBookmarkValues.Assign(RowToLoad.BookmarkValues);
        }
        finally
        {
          LCachedRows.Position = OldPosition;
        }
      }

      // protected

      protected internal int ServerID 
      {
        get
        {
          int Result = FServerID;
          return Result;
        }
      }

      protected internal void InitializeIndex()
      {
        object LObject;

        LObject = FSynchronizeRow;
        edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
        FSynchronizeRow = LObject as TEDBCursorRow;
        FSynchronizeRow = CreateRow();
        LObject = FSynchronizeBookmarkValues;
        edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
        FSynchronizeBookmarkValues = LObject as TEDBContainedBookmarkValues;
        FSynchronizeBookmarkValues = new TEDBContainedBookmarkValues(this);
        LObject = FRangeStartValues;
        edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
        FRangeStartValues = LObject as TEDBContainedCursorKeyValues;
        LObject = FRangeEndValues;
        edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
        FRangeEndValues = LObject as TEDBContainedCursorKeyValues;
        FRangeStartValues = new TEDBContainedCursorKeyValues(this);
        FRangeEndValues = new TEDBContainedCursorKeyValues(this);
      }

      protected internal void LoadCursorState()
      {
        TEDBCommsMemoryStream LStream;
        int LActiveIndex;

        LStream = FDatabaseManager.SessionManager.CommsManager.Stream;
        LActiveIndex = LStream.ReadInteger();
        if (LActiveIndex != FActiveIndex)
        {
          base.SetActiveIndex(LActiveIndex);
          FActiveIndex = LActiveIndex;
          InitializeIndex();
        }
        FFiltersInEffect = LStream.ReadBoolean();
        FFilterExecutionTime = LStream.ReadDouble();
        FRangeInEffect = LStream.ReadBoolean();
        FRowCount = LStream.ReadInteger();
        FTotalRowCount = LStream.ReadInteger();
      }

      protected internal override bool GetBOF()
      {
        bool Result = FCachedBOF;
        return Result;
      }

      protected internal override bool GetEOF()
      {
        bool Result = FCachedEOF;
        return Result;
      }

      protected internal override bool GetFiltersInEffect()
      {
        bool Result = FFiltersInEffect;
        return Result;
      }

      protected internal override double GetFilterExecutionTime()
      {
        double Result = FFilterExecutionTime;
        return Result;
      }

      protected internal override bool GetRangeInEffect()
      {
        bool Result = FRangeInEffect;
        return Result;
      }

      protected internal override TEDBKeyValues GetRangeStartValues()
      {
        TEDBKeyValues Result = FRangeStartValues;
        return Result;
      }

      protected internal override TEDBKeyValues GetRangeEndValues()
      {
        TEDBKeyValues Result = FRangeEndValues;
        return Result;
      }

      protected internal override int GetActiveIndex()
      {
        int Result = FActiveIndex;
        return Result;
      }

      protected internal override void SetActiveIndex(int Value)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccSetCursorActiveIndex);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LStream.WriteInteger(Value);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      protected internal override int GetRowNumber()
      {
        int Result = FRowNumber;
        return Result;
      }

      protected internal override void SetRowNumber(int Value)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccSetCursorRowNumber);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LStream.WriteInteger(Value);
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      protected internal override int GetRowCount()
      {
        int Result = FRowCount;
        return Result;
      }

      protected internal override int GetTotalRowCount()
      {
        int Result = FTotalRowCount;
        return Result;
      }

      protected internal override void InternalGetCurrentRow(TEDBCursorRow CurrentRow)
      {
        // Load cached row of data from our cache
        LoadCachedRow(CurrentRow);
      }

      protected internal override void InternalNext()
      {
        if (!NextCachedRow())
        {
          TEDBRemoteSessionManager LSessionManager;

          LSessionManager = FDatabaseManager.SessionManager;
          LSessionManager.Lock();
          try
          {
            LSessionManager.CheckForConnection();
            TEDBCommsManager LCommsManager;
            TEDBCommsMemoryStream LStream;

            LCommsManager = LSessionManager.CommsManager;
            LCommsManager.StartWriting(CommandID.ccNextCursorRow);
            LStream = LCommsManager.Stream;
            LStream.WriteInteger(FServerID);
            SaveSynchronizeState();
            SaveRowsToRead();
            LCommsManager.FinishWriting();
            LSessionManager.SendReceive();
            LSessionManager.HandleException();
            LoadCursorState();
            LoadCachedRows();
          }
          finally
          {
            LSessionManager.Unlock();
          }
        }
      }

      protected internal override void InternalPrior()
      {
        if (!PriorCachedRow())
        {
          TEDBRemoteSessionManager LSessionManager;

          LSessionManager = FDatabaseManager.SessionManager;
          LSessionManager.Lock();
          try
          {
            LSessionManager.CheckForConnection();
            TEDBCommsManager LCommsManager;
            TEDBCommsMemoryStream LStream;

            LCommsManager = LSessionManager.CommsManager;
            LCommsManager.StartWriting(CommandID.ccPriorCursorRow);
            LStream = LCommsManager.Stream;
            LStream.WriteInteger(FServerID);
            SaveSynchronizeState();
            SaveRowsToRead();
            LCommsManager.FinishWriting();
            LSessionManager.SendReceive();
            LSessionManager.HandleException();
            LoadCursorState();
            LoadCachedRows();
          }
          finally
          {
            LSessionManager.Unlock();
          }
        }
      }

      protected internal override void ReadBlobStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccReadBlobStream);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LStream.WriteInteger(RowVersion);
          LStream.WriteInteger(BlockNumber);
          LStream.WriteBoolean(Decompress);
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          TEDBCommsManager LCommsManager_;

          LCommsManager_ = LSessionManager.CommsManager;
          BlobStream.Size = LCommsManager_.Stream.ReadInteger();
          if (BlobStream.Size > 0)
          {
            BlobStream.LoadFromStream(LCommsManager_.Stream, (int)BlobStream.Size);
          }
        }
        finally
        {
          LSessionManager.Unlock();
        }
      }

      protected internal override void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize)
      {
        TEDBCommsManager LCommsManager;

        LCommsManager = FDatabaseManager.SessionManager.CommsManager;
        LCommsManager.Stream.WriteInteger((int)BlobStream.Size);
        BlobStream.SaveToStream(LCommsManager.Stream, 0);
        CompressedSize = (int)BlobStream.Size;
      }

      // public

      public TEDBRemoteCursor(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ID, [In] String CursorName, bool OpenReadOnly = false, bool OpenExclusive = false) : base(CursorName, OpenReadOnly, OpenExclusive)
      {
        FServerID = ID;
        FDatabaseManager = DatabaseManagerToUse;
        FDatabaseManager.Cursors.AddObject(this);
        FCachedRowsStream = new TEDBMemoryStream();
        FActiveIndex = -1;
      }

      public override void Dispose()
      {
        if (!Disposed_)
        {
          FDatabaseManager.Cursors.RemoveObject(this);
          try
          {
            try
            {
              TEDBRemoteSessionManager LSessionManager;

              LSessionManager = FDatabaseManager.SessionManager;
              LSessionManager.Lock();
              try
              {
                LSessionManager.CheckForConnection();
                TEDBCommsManager LCommsManager;
                TEDBCommsMemoryStream LStream;

                LCommsManager = LSessionManager.CommsManager;
                LCommsManager.StartWriting(CommandID.ccDisposeCursor);
                LStream = LCommsManager.Stream;
                LStream.WriteInteger(FServerID);
                LCommsManager.FinishWriting();
                LSessionManager.SendReceive();
                LSessionManager.HandleException();
              }
              finally
              {
                LSessionManager.Unlock();
              }          
            }
            finally
            {
              object LObject;

              LObject = FRangeStartValues;
              edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
              FRangeStartValues = LObject as edbcursor.TEDBContainedCursorKeyValues;
              LObject = FRangeEndValues;
              edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
              FRangeEndValues = LObject as edbcursor.TEDBContainedCursorKeyValues;
              LObject = FSynchronizeBookmarkValues;
              edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
              FSynchronizeBookmarkValues = LObject as TEDBContainedBookmarkValues;
              LObject = FSynchronizeRow;
              edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
              FSynchronizeRow = LObject as TEDBCursorRow;
              LObject = FCachedRowsStream;
              edbcommon.Units.edbcommon.FreeAndNil(ref LObject);
              FCachedRowsStream = LObject as TEDBMemoryStream;
            }
          }
          catch
          {
            // Errors while releasing the server cursor are ignored
          }
          base.Dispose();
          Disposed_ = true;
        }
      }

      public override void First()
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccFirstCursorRow);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(1);
      }

      public override void Next()
      {
        InternalNext();
        ValidateFilteredPosition(1);
      }

      public override void Prior()
      {
        InternalPrior();
        ValidateFilteredPosition(2);
      }

      public override void Last()
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccLastCursorRow);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(2);
      }

      public override bool Refresh()
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        TEDBCommsManager LCommsManager;
        TEDBCommsMemoryStream LStream;
        bool Result;

        try
        {
          LSessionManager.CheckForConnection();
          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccRefreshCursor);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          Result = false;
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
        return Result;
      }

      public override void LockRow(TEDBCursorRow RowToLock)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccLockCursorRow);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          RowToLock.Save(LCommsManager.Stream);
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          base.LockRow(RowToLock);
        }
        finally
        {
          LSessionManager.Unlock();
        }
      }

      public override void UnlockRow(TEDBCursorRow RowToUnlock)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccUnlockCursorRow);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          RowToUnlock.Save(LCommsManager.Stream);
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          base.UnlockRow(RowToUnlock);
        }
        finally
        {
          LSessionManager.Unlock();
        }
      }

      public override void UnlockAllRows()
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccUnlockAllCursorRows);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          base.UnlockAllRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
      }

      public override TEDBCursorRow CreateRow()
      {
        TEDBCursorRow Result = new TEDBRemoteCursorRow(this);
        return Result;
      }

      public override void InitializeRow(TEDBCursorRow NewRow)
      {
        base.InitializeRow(NewRow); 
        TEDBRemoteSessionManager LSessionManager;
    
        LSessionManager = FDatabaseManager.SessionManager;
        if (LSessionManager.ServerEngineVersion >= (Currency)1.03)
        {
          LSessionManager.Lock();
          try
          {
            LSessionManager.CheckForConnection();
            TEDBCommsManager LCommsManager;
            TEDBCommsMemoryStream LStream;

            LCommsManager = LSessionManager.CommsManager;
            LCommsManager.StartWriting(CommandID.ccInitializeCursorRow);
            LStream = LCommsManager.Stream;
            LStream.WriteInteger(FServerID);
            LCommsManager.FinishWriting();
            LSessionManager.SendReceive();
            LSessionManager.HandleException();
            TEDBCommsManager LCommsManager_;

            LCommsManager_ = LSessionManager.CommsManager;  
            NewRow.Load(LCommsManager_.Stream);
          }
          finally 
          {
            LSessionManager.Unlock();
          }
        }
      }

      public override void GetCurrentRow(TEDBCursorRow CurrentRow, bool LockIt = false)
      {
        if (LockIt)
        {
          TEDBRemoteSessionManager LSessionManager;

          LSessionManager = FDatabaseManager.SessionManager;
          LSessionManager.Lock();
          try
          {
            LSessionManager.CheckForConnection();
            TEDBCommsManager LCommsManager;

            LCommsManager = LSessionManager.CommsManager;
            LCommsManager.StartWriting(CommandID.ccGetCursorCurrentRow);
            LCommsManager.Stream.WriteInteger(FServerID);
            CurrentRow.Save(LCommsManager.Stream);
            SaveSynchronizeState();
            SaveRowsToRead();
            LCommsManager.FinishWriting();
            LSessionManager.SendReceive();
            LSessionManager.HandleException();
            LoadCursorState();
            LoadCachedRows();
          }
          finally
          {
            LSessionManager.Unlock();
          }
        }
        InternalGetCurrentRow(CurrentRow);
        if (LockIt)
        {
          ValidatePosition();
        }
        else
        {
          ValidateFilteredPosition(0);
        }
      }

      public override void Insert(TEDBCursorRow NewRow)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccInsertCursorRow);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          NewRow.Save(LCommsManager.Stream, true);
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        InternalGetCurrentRow(NewRow);
        ValidateFilteredPosition(0);
      }

      public override void Update(TEDBCursorRow ExistingRow)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccUpdateCursorRow);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          ExistingRow.Save(LCommsManager.Stream, true);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        InternalGetCurrentRow(ExistingRow);
        ValidateFilteredPosition(0);
      }

      public override void Delete(TEDBCursorRow ExistingRow)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccDeleteCursorRow);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          ExistingRow.Save(LCommsManager.Stream);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        InternalGetCurrentRow(ExistingRow);
        ValidateFilteredPosition(0);
      }

      public override void Cancel(TEDBCursorRow ExistingRow)
      {
        if (FDatabaseManager.SessionManager.ServerEngineVersion >= (Currency)1.04)
        {
          TEDBRemoteSessionManager LSessionManager;

          LSessionManager = FDatabaseManager.SessionManager;
          LSessionManager.Lock();
          try
          {
            LSessionManager.CheckForConnection();
            TEDBCommsManager LCommsManager;
            TEDBCommsMemoryStream LStream;

            LCommsManager = LSessionManager.CommsManager;
            LCommsManager.StartWriting(CommandID.ccCancelCursorRow);
            LStream = LCommsManager.Stream;
            LStream.WriteInteger(FServerID);
            ExistingRow.Save(LCommsManager.Stream);
            LCommsManager.FinishWriting();
            LSessionManager.SendReceive();
            LSessionManager.HandleException();
          }
          finally
          {
            LSessionManager.Unlock();
          }
        }
        else
        {
          UnlockRow(ExistingRow);
        }
      }

      public override void Flush()
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccFlushCursor);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
        }
        finally
        {
          LSessionManager.Unlock();
        }
      }

      public override bool Find(TEDBKeyValues Values, bool NearestMatch = false, bool CaseInsensitive = false)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        TEDBCommsManager LCommsManager;
        TEDBCommsMemoryStream LStream, LStream_;
        bool Result;

        try
        {
          LSessionManager.CheckForConnection();
          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccFindInCursor);
          LStream_ = LCommsManager.Stream;
          LStream_.WriteInteger(FServerID);
          Values.Save(LCommsManager.Stream);
          LStream = LCommsManager.Stream;
          LStream.WriteBoolean(NearestMatch);
          LStream.WriteBoolean(CaseInsensitive);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
          Result = LSessionManager.CommsManager.Stream.ReadBoolean();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
        return Result;
      }

      public override void SetRange(TEDBKeyValues StartValues, TEDBKeyValues EndValues)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccSetCursorRange);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          StartValues.Save(LCommsManager.Stream);
          EndValues.Save(LCommsManager.Stream);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
          FRangeStartValues.Assign(StartValues);
          FRangeEndValues.Assign(EndValues);
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override void CancelRange()
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccCancelCursorRange);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
          FRangeStartValues.Clear();
          FRangeEndValues.Clear();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override bool CheckWithinRange(TEDBRowValues RowValues)
      {
        bool Result = false;

        // **************************************
        //    Not supported in the remote API
        // **************************************

        return Result;
      }

      public override void SetSequenceRange(int StartSeqNumber, int EndSeqNumber)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccSetCursorSequenceRange);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LStream.WriteInteger(StartSeqNumber);
          LStream.WriteInteger(EndSeqNumber);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override void CancelSequenceRange()
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccCancelCursorSequenceRange);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override bool SetToBookmark(TEDBKeyValues BookmarkValues)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        TEDBCommsManager LCommsManager;
        TEDBCommsMemoryStream LStream;
        bool Result;

        try
        {
          LSessionManager.CheckForConnection();
          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccSetCursorToBookmark);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          BookmarkValues.Save(LCommsManager.Stream);
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
          Result = LSessionManager.CommsManager.Stream.ReadBoolean();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
        return Result;
      }

      public override void SetToSequenceNumber(int Value)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccSetCursorToSequenceNumber);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LStream.WriteInteger(Value);
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override void SetToRowValues(TEDBRowValues Values)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccSetCursorToRowValues);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          Values.Save(LCommsManager.Stream);
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override bool Locate(TEDBMappedCursorColumns ColumnsToSearch, TEDBValues ColumnValues, int PartialLength = 0, bool CaseInsensitive = false)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        TEDBCommsManager LCommsManager;
        TEDBCommsMemoryStream LStream, LStream_;
        bool Result;

        try
        {
          LSessionManager.CheckForConnection();
          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccLocateInCursor);
          LStream_ = LCommsManager.Stream;
          LStream_.WriteInteger(FServerID);
          ColumnsToSearch.Save(LCommsManager.Stream);
          ColumnValues.Save(LCommsManager.Stream);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(PartialLength);
          LStream.WriteBoolean(CaseInsensitive);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
          Result = LSessionManager.CommsManager.Stream.ReadBoolean();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
        return Result;
      }

      public override TEDBFilter CreateFilter([In] String FilterExpression, bool CaseInsensitiveMatch, bool NoPartialMatch, bool OptimizationCosts = true)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccCreateRemoteFilter);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LStream.WriteString(FilterExpression, 0, false);
          LStream.WriteBoolean(CaseInsensitiveMatch);
          LStream.WriteBoolean(NoPartialMatch);
          LStream.WriteBoolean(OptimizationCosts);
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();

          int ID = LSessionManager.CommsManager.Stream.ReadInteger();
          return new TEDBRemoteFilter(this, ID);
        }
        finally
        {
          LSessionManager.Unlock();
        }
      }

      public override void DropFilter(TEDBFilter Filter)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccDropRemoteFilter);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LStream.WriteInteger((Filter as TEDBRemoteFilter).ServerID);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          object LFilter = Filter;
          edbcommon.Units.edbcommon.FreeAndNil(ref LFilter);
          Filter = LFilter as TEDBFilter;
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override void ActivateFilter(TEDBFilter Filter)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccActivateRemoteFilter);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LStream.WriteInteger((Filter as TEDBRemoteFilter).ServerID);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override void DeactivateFilter(TEDBFilter Filter)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccDeactivateRemoteFilter);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          LStream.WriteInteger((Filter as TEDBRemoteFilter).ServerID);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override void LoadFromStream(TEDBStream SourceStream, int BytesToLoad = 0)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;
          int BytesToLoad_;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccLoadCursorFromStream);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          BytesToLoad_ = (int)(SourceStream.Size - SourceStream.Position);
          LStream.WriteInteger(BytesToLoad_);
          LStream.Size = LStream.Size + BytesToLoad_;
          LStream.CopyFromStream(SourceStream, BytesToLoad_);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override void SaveToStream(TEDBStream DestinationStream, bool WriteSize = false)
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccSaveCursorToStream);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          SaveSynchronizeState();
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          TEDBCommsManager LCommsManager_;

          LCommsManager_ = LSessionManager.CommsManager;
          TEDBCommsMemoryStream LResultStream;

          LResultStream = LCommsManager_.Stream;
          int Count;

          Count = LResultStream.ReadInteger();
          DestinationStream.CopyFrom(LResultStream, Count);
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }

      public override void Copy(TEDBCursor DestinationCursor)
      {
        ValidateFilteredPosition(0);
      }

      public override void Empty()
      {
        TEDBRemoteSessionManager LSessionManager;

        LSessionManager = FDatabaseManager.SessionManager;
        LSessionManager.Lock();
        try
        {
          LSessionManager.CheckForConnection();
          TEDBCommsManager LCommsManager;
          TEDBCommsMemoryStream LStream;

          LCommsManager = LSessionManager.CommsManager;
          LCommsManager.StartWriting(CommandID.ccEmptyCursor);
          LStream = LCommsManager.Stream;
          LStream.WriteInteger(FServerID);
          SaveRowsToRead();
          LCommsManager.FinishWriting();
          LSessionManager.SendReceive();
          LSessionManager.HandleException();
          LoadCursorState();
          LoadCachedRows();
        }
        finally
        {
          LSessionManager.Unlock();
        }
        ValidateFilteredPosition(0);
      }
    }
}
