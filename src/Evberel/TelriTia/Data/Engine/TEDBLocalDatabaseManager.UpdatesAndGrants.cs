using System;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBLocalDatabaseManager : TEDBDatabaseManager
    {
        /// <summary>
        /// Saves the updates of all tables in <paramref name="TablesToSave" /> to the updates file <paramref name="UpdatesName" />.
        /// Saved updates are removed from the tables if <paramref name="RemoveUpdates" /> is set to true.
        /// </summary>
        /// <param name="UpdatesName"> Defines the name of the updates file. </param>
        /// <param name="StoreName"> Defines the name of the store in which the updates file is saved. </param>
        /// <param name="TablesToSave"> Defines the tables to save the updates for. </param>
        /// <param name="RemoveUpdates">
        /// Determines whether to remove updates from the tables after they are saved.
        /// TRUE to remove updates after saving. FALSE to leave the updates in the tables.
        /// </param>
        /// <param name="UpdatesDescription"> Defines a description for the collection of published updates and is stored in the updates file. </param>
        /// <param name="UpdatesCompression"> Defines the compression value to use when compressing each table's updates that are stored in the updates file. </param>
        /// <param name="OnlyIfNotEmpty"> Save updates only if they are not empty (i.e. there are pending updates for the tables being published) </param>
        public bool SaveUpdates(string UpdatesName, string StoreName, string[] TablesToSave, bool RemoveUpdates = true, string UpdatesDescription = "", int UpdatesCompression = 6, bool OnlyIfNotEmpty = false)
        {
            // Saves pending updates under a shared lock on the catalog and a transaction lock on the
            // chosen tables. The file is built as .Tmp and given the updates extension only once
            // it is complete.
            int i;
            TEDBTableManager LBaseTable;
            TEDBSchema LSchema;
            TEDBLocalStoreManager LStoreManager;
            bool result = default;

            result = false;
            
            //Check that the current user has the required privilege
            FSessionManager.CheckPrivilege(FDatabase, 7, Units.edbstring.FormatString("SAVE UPDATES TO DATABASE %s", new string[] { FDatabase.Name }));
            
            //If we're in a transaction then bail out
            CheckNotInTransaction(Units.edbstring.FormatString("SAVE UPDATES TO DATABASE %s", new string[] { FDatabase.Name }));
            
            //Open the catalog (read)
            Open(TEDBLockType.ltShared);
            
            try
            {
                //Setup the transaction tables to save
                SetupTransactionTables(TablesToSave);
                try
                {
                    //Lock the tables to save as part of a new transaction
                    LockTransactionTables(TEDBLockType.ltTransaction, -1);
                    try
                    {
                        //Copy the current transaction tables to the batch tables
                        SetupBatchTables(TablesToSave);
                        try
                        {
                            //Get the current time-stamp so we can save it in the updates file
                            long LCurrentTimeStamp = 0;
                            // This timestamp is passed by ref to each table's SaveUpdates, so the
                            // value written in the second header is whatever those calls leave in
                            // it, not necessarily the value read here.
                            LCurrentTimeStamp = Units.edbdatetime.CurrentTimeStamp(false);
                            
                            //Prepare to write the updates file
                            LStoreManager = FSessionManager.OpenStore(StoreName, TEDBLockType.ltExclusive, true) as TEDBLocalStoreManager;
                            try
                            {
                                //Start writing to the file
                                LStoreManager.BeginWriteFile(Units.edbfilemgr.EnsureFileExt(UpdatesName, "", ".Tmp"));
                                try
                                {
                                    //Allocate a memory stream to use when assembling the updates header
                                    TEDBMemoryStream LStream = null;
                                    LStream = new TEDBMemoryStream(FSessionManager.Settings.CharacterSet);
                                    try
                                    {
                                        //Save the signature digest for protecting our updates from tampering
                                        FSessionManager.Settings.SignatureDigest.Save(LStream);
                                        
                                        //Save other details about the database
                                        LStream.WriteString(UpdatesDescription, 0, false, 0);
                                        LStream.WriteString(FDatabase.Name, 0, false, 0);
                                        if (!FDatabase.SystemObject)
                                            LStream.WriteString(FDatabase.Path, 0, false, 0);
                                        else
                                            LStream.WriteString("", 0, false, 0);
                                        LStream.WriteLargeInt(LCurrentTimeStamp);
                                        LStream.WriteString(FSessionManager.CurrentUser.Name, 0, false, 0);
                                        LStream.WriteInteger(UpdatesCompression);
                                        
                                        //Write out a table of contents that will allow us to read the updates
                                        LSchema = FCatalog.DefaultSchema;
                                        long LSize = 0;
                                        int LTableCount = LSchema.BatchTables.Count;
                                        LStream.WriteInteger(LTableCount);
                                        for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                        {
                                            LBaseTable = FTableManagers.Open(LSchema.BatchTables[i], TEDBLockType.ltShared) as TEDBTableManager;
                                            try
                                            {
                                                LBaseTable.BeginBatchRead();
                                                // LSize adds up the published update sizes of all
                                                // tables. It is used both to decide whether the file
                                                // is worth writing and, in the save loop below, as
                                                // the total for progress.
                                                LSize += LBaseTable.PublishedUpdatesSize;
                                                LStream.WriteString(LSchema.BatchTables[i].Name, 0, false, 0);
                                                LStream.WriteLargeInt(LSchema.BatchTables[i].BatchOffset);
                                                LStream.WriteLargeInt(LSchema.BatchTables[i].BatchSize);
                                            }
                                            finally
                                            {
                                                LBaseTable.Close(false, true, true);
                                            }
                                        }
                                        
                                        //We require updates to be present before we save the updates. We handle the OnlyIfNotEmpty property here. It's a lot
                                        //simpler and cleaner to handle it at this point because the updates file is not yet created and does not, therefore, need to
                                        //be cancelled - we simply drop out without saving it.
                                        if ((LSize > 0) || (!OnlyIfNotEmpty))
                                        {
                                            //Write the header to the .Tmp file
                                            LStream.Position = 0;
                                            // The header is written twice: this first pass
                                            // reserves its space at the front of the file so the
                                            // table blocks start after it, and the second pass
                                            // overwrites it with the real offsets and sizes. Both
                                            // passes write the same fields with the same counts,
                                            // so the header size does not change between them; if
                                            // it did, the second write would overwrite the start
                                            // of the first table's block.
                                            LStoreManager.FileStream.Position = 0;
                                            int LCount = 0;
                                            LCount = (int)LStream.Size;
                                            LStoreManager.FileStream.WriteInteger(LCount);
                                            int LBytesRead = 0;
                                            LBytesRead = LStream.CopyToStream(LStoreManager.FileStream, 0);
                                            if (LBytesRead != LCount)
                                                BackupError("Error writing the header to the update file");
                                            
                                            //Save the updates of all batch tables into the file
                                            LSchema = FCatalog.DefaultSchema;
                                            FSessionManager.StartProgress();
                                            try
                                            {
                                                long LCurSize = 0L;
                                                for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                                {
                                                    LSchema.BatchTables[i].BatchOperation = true;
                                                    LBaseTable = FTableManagers.Open(LSchema.BatchTables[i], TEDBLockType.ltShared) as TEDBTableManager;
                                                    try
                                                    {
                                                        //Save the offset into the rest of the database file where this table's published updates will be saved
                                                        LSchema.BatchTables[i].BatchOffset = LStoreManager.FileStream.Position;
                                                        // A false return cancels the .Tmp file and returns
                                                        // false before the header rewrite, the removal of
                                                        // updates and the rename, so the tables keep their
                                                        // updates and any existing updates file stays
                                                        // unchanged. The finally blocks still close the
                                                        // store and release the tables.
                                                        if (!LBaseTable.SaveUpdates(LStoreManager.FileStream, LSize, ref LCurSize, ref LCurrentTimeStamp, UpdatesCompression))
                                                        {
                                                            LStoreManager.CancelWriteFile();
                                                            return result;
                                                        }
                                                        
                                                        //After calling the method defined above, the file position will mark the end of this published update, and marks the end
                                                        //of this table's saved block
                                                        LSchema.BatchTables[i].BatchSize = LStoreManager.FileStream.Position - LSchema.BatchTables[i].BatchOffset;
                                                    }
                                                    finally
                                                    {
                                                        LBaseTable.Close(false, true, true);
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                FSessionManager.EndProgress();
                                            }
                                            
                                            //Write the header again to the .Tmp file (This time it will contain the correct information about the
                                            //published updates located in the stream)
                                            LStream.Position = 0;
                                            FSessionManager.Settings.SignatureDigest.Save(LStream);
                                            LStream.WriteString(UpdatesDescription, 0, false, 0);
                                            LStream.WriteString(FDatabase.Name, 0, false, 0);
                                            if (!FDatabase.SystemObject)
                                                LStream.WriteString(FDatabase.Path, 0, false, 0);
                                            else
                                                LStream.WriteString("", 0, false, 0);
                                            LStream.WriteLargeInt(LCurrentTimeStamp);
                                            LStream.WriteString(FSessionManager.CurrentUser.Name, 0, false, 0);
                                            LStream.WriteInteger(UpdatesCompression);
                                            
                                            LSchema = FCatalog.DefaultSchema;
                                            LTableCount = LSchema.BatchTables.Count;
                                            LStream.WriteInteger(LTableCount);
                                            for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                            {
                                                LStream.WriteString(LSchema.BatchTables[i].Name, 0, false, 0);
                                                LStream.WriteLargeInt(LSchema.BatchTables[i].BatchOffset);
                                                LStream.WriteLargeInt(LSchema.BatchTables[i].BatchSize);
                                            }
                                            
                                            //Write the header to the .Tmp file
                                            LStream.Position = 0;
                                            // Rewinding to zero overwrites the placeholder header
                                            // in place. The header carries the table count, names,
                                            // offsets and sizes filled in by the save loop above,
                                            // so this write must come after that loop.
                                            LStoreManager.FileStream.Position = 0;
                                            LCount = 0;
                                            LCount = (int)LStream.Size;
                                            LStoreManager.FileStream.WriteInteger(LCount);
                                            LBytesRead = 0;
                                            LBytesRead = LStream.CopyToStream(LStoreManager.FileStream, 0);
                                            if (LBytesRead != LCount)
                                                SaveUpdatesError("Error writing the header to the update file");
                                            
                                            //Remove updates from the tables if desired
                                            if (RemoveUpdates)
                                            {
                                                LSchema = FCatalog.DefaultSchema;
                                                for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                                {
                                                    LBaseTable = FTableManagers.Open(LSchema.BatchTables[i], TEDBLockType.ltShared) as TEDBTableManager;
                                                    try
                                                    {
                                                        LBaseTable.EmptyUpdates();
                                                    }
                                                    finally
                                                    {
                                                        LBaseTable.Close(false, true, true);
                                                    }
                                                }
                                            }
                                            
                                            //End the write
                                            LStoreManager.EndWriteFile();
                                            
                                            //Drop the current version
                                            LStoreManager.DeleteFile(Units.edbfilemgr.EnsureFileExt(UpdatesName, "", FSessionManager.Settings.UpdateExtension));
                                            
                                            //And rename the .Tmp file to be the user specified updates file
                                            LStoreManager.RenameFile(Units.edbfilemgr.EnsureFileExt(UpdatesName, "", ".Tmp"), Units.edbfilemgr.EnsureFileExt(UpdatesName, "", FSessionManager.Settings.UpdateExtension));
                                        }
                                        else
                                            LStoreManager.CancelWriteFile();
                                        // The result is also true when OnlyIfNotEmpty found no
                                        // updates and the .Tmp file was cancelled, so true does
                                        // not mean an updates file now exists.
                                        result = true;
                                    }
                                    finally
                                    {
                                        object LObject = LStream;
                                        Units.edbcommon.FreeAndNil(ref LObject);
                                        LStream = LObject as TEDBMemoryStream;
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any failure after BeginWriteFile cancels the .Tmp file
                                    // before the exception is rethrown, so no half-written file is
                                    // left to be renamed.
                                    LStoreManager.CancelWriteFile();
                                    throw;
                                }
                            }
                            finally
                            {
                                LStoreManager.Close(false);
                            }
                        }
                        finally
                        {
                            ClearBatchTables();
                        }
                    }
                    finally
                    {
                        UnlockTransactionTables(TEDBLockType.ltTransaction);
                    }
                }
                finally
                {
                    ClearTransactionTables();
                }
            }
            finally
            {
                Close(false);
            }
            
            return result;
        }

        /// <summary>
        /// Loads the updates from the updates file defined by <paramref name="UpdatesName" /> into the database for all tables
        /// defined within <paramref name="TablesToLoad" />. The updates file was previously created by a call to <see cref="SaveUpdates" />.
        /// </summary>
        /// <param name="TablesToLoad"> Defines the collection of table names whose updates should be loaded into the database. </param>
        /// <param name="UpdatesName"> Defines the name of the updates file to use to load the database with. </param>
        /// <param name="StoreName"> Defines the name of the store from which the updates file is loaded. </param>
        /// <param name="IgnoreMissingUpdates"> Determines whether missing updates are ignored while loading. </param>
        /// <param name="NoTriggers"> Determines whether triggers are disabled during the load. </param>
        public bool LoadUpdates(string UpdatesName, string StoreName, string[] TablesToLoad, bool IgnoreMissingUpdates = false, bool NoTriggers = false)
        {
            // Loads an updates file into the database. The header signature must match this
            // session's signature digest, or loading stops with an error before any table is
            // touched.
            int i;
            TEDBTableManager LTableManager;
            
            //Check that the current user has the required privilege
            FSessionManager.CheckPrivilege(FDatabase, 7, Units.edbstring.FormatString("LOAD UPDATES FOR DATABASE %s", new string[] { FDatabase.Name }));
            
            //If we're in a transaction then bail out
            CheckNotInTransaction(Units.edbstring.FormatString("LOAD UPDATES FOR DATABASE %s", new string[] { FDatabase.Name }));
            
            //Open the catalog (read)
            Open(TEDBLockType.ltShared);
            
            try
            {
                //Prepare to read the updates file
                TEDBLocalStoreManager LStoreManager = FSessionManager.OpenStore(StoreName, TEDBLockType.ltExclusive, true) as TEDBLocalStoreManager;
                
                try
                {
                    //Start reading
                    LStoreManager.BeginReadFile(Units.edbfilemgr.EnsureFileExt(UpdatesName, "", FSessionManager.Settings.UpdateExtension));
                    try
                    {
                        //Read the header
                        TEDBMemoryStream LStream = null;
                        LStream = new TEDBMemoryStream(FSessionManager.Settings.CharacterSet);
                        try
                        {
                            LStream.Position = 0;
                            int LCount = 0;
                            LStoreManager.FileStream.ReadInteger(ref LCount);
                            // The header starts with a 32-bit length prefix, which is the length
                            // SaveUpdates writes ahead of the header.
                            LStream.Size = LCount;
                            int LBytesRead = 0;
                            LBytesRead = LStream.CopyFromStream(LStoreManager.FileStream, LCount);
                            if (LBytesRead != LCount)
                                LoadUpdatesError("Error reading the header from the update file");
                            
                            //Move to the start of the header
                            LStream.Position = 0;
                            
                            //Load and compare the updates file signature
                            TEDBDigest LDigest = new TEDBDigest();
                            try
                            {
                                LDigest.Load(LStream);
                                // A file signed with a different digest is rejected here, before
                                // the rest of the header is trusted.
                                if (!LDigest.Compare(FSessionManager.Settings.SignatureDigest))
                                    LoadUpdatesError("Invalid update file header signature");
                            }
                            finally
                            {
                                object LObject = LDigest;
                                Units.edbcommon.FreeAndNil(ref LObject);
                                LDigest = LObject as TEDBDigest;
                            }
                            
                            //Read the rest of the header
                            string sDescription = "";
                            string sDatabaseName = "";
                            string sPath = "";
                            LStream.ReadString(ref sDescription, false, 0);
                            LStream.ReadString(ref sDatabaseName, false, 0);
                            LStream.ReadString(ref sPath, false, 0);
                            long LTimestamp = LStream.ReadLargeInt();
                            string sUserName = "";
                            LStream.ReadString(ref sUserName, false, 0);
                            int LCompression = LStream.ReadInteger();
                            
                            //Setup the table references
                            SetupBatchTables(TablesToLoad);
                            try
                            {
                                //Read the table count
                                TEDBSchema LSchema = FCatalog.DefaultSchema;
                                long LTotalSize = 0L;
                                int LTableCount = LStream.ReadInteger();
                                for (i = 0; i <= LTableCount - 1; i++)
                                {
                                    //Read each table's details
                                    string LTableName = "";
                                    LStream.ReadString(ref LTableName, false, 0);
                                    long LOffset = 0;
                                    LOffset = LStream.ReadLargeInt();
                                    long LSize = 0;
                                    LSize = LStream.ReadLargeInt();
                                    
                                    //Get the batch table the updates are stored for
                                    TEDBBaseTable LBaseTable = LSchema.BatchTables.FindByName(LTableName, false) as TEDBBaseTable;
                                    
                                    // Entries for tables not asked for, and entries with a zero
                                    // size, are skipped. Such tables keep a BatchSize of zero and
                                    // are removed by the loop below.
                                    if ((LBaseTable != null) && (LSize != 0))
                                    {
                                        //Save the location of the published updates for this table
                                        LBaseTable.BatchOffset = LOffset;
                                        LBaseTable.BatchSize = LSize;
                                        
                                        //Save the current position in the stream
                                        LBaseTable.BatchPos = LOffset;
                                        
                                        //Track the total size we need
                                        LTotalSize += LSize;
                                    }
                                }
                                
                                //Remove any tables that do not appear in the published updates file
                                for (i = (LSchema.BatchTables.Count - 1); i >= 0; i--)
                                {
                                    if (LSchema.BatchTables[i].BatchSize == 0L)
                                        LSchema.BatchTables.Delete(i);
                                }
                                
                                if (LSchema.BatchTables.Count > 0)
                                {
                                    //Open all of our batch tables
                                    for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                        FTableManagers.Open(LSchema.BatchTables[i], TEDBLockType.ltShared);
                                    try
                                    {
                                        long LCurSize = 0;
                                        // Priming step: each table reads its first update so that
                                        // it has a timestamp before the merge starts. If a table's
                                        // next-update timestamp becomes long.MaxValue, that table
                                        // is treated as finished.
                                        for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                        {
                                            //Get the table manager
                                            LTableManager = FTableManagers.Get(LSchema.BatchTables[i], true) as TEDBTableManager;
                                            
                                            //Initialize the load updates mode
                                            LTableManager.BeginLoadUpdates(NoTriggers);
                                            
                                            //Move to the batch position
                                            LStoreManager.FileStream.Position = LSchema.BatchTables[i].BatchOffset;
                                            
                                            //Read the first update
                                            long LUpdateSize = 0;
                                            LUpdateSize = LTableManager.LoadNextUpdate(LStoreManager.FileStream, LTotalSize, ref LCurSize, LCompression);
                                            
                                            //Move up the current pointer for this table
                                            LSchema.BatchTables[i].BatchPos = LStoreManager.FileStream.Position;
                                            
                                            //Reduce the size to reflect the updates already read
                                            LSchema.BatchTables[i].BatchSize = LSchema.BatchTables[i].BatchSize - LUpdateSize;
                                            
                                            //Set the timestamp to denote the time-order each update should be sequenced
                                            LSchema.BatchTables[i].BatchTimeStamp = LTableManager.GetNextUpdateTimestamp();
                                        }
                                        
                                        FSessionManager.StartProgress();
                                        try
                                        {
                                            StartTransaction(TablesToLoad, -1);
                                            try
                                            {
                                                bool LMore = true;
                                                while (LMore)
                                                {
                                                    // This is a k-way merge. After sorting, table 0
                                                    // holds the earliest pending update, so updates from
                                                    // all tables are applied in timestamp order rather
                                                    // than table by table.
                                                    LSchema.BatchTables.SortByTimeStamp();
                                                    // When even the earliest timestamp is long.MaxValue,
                                                    // every table is finished. Example: two tables whose
                                                    // remaining timestamps are both MaxValue end the
                                                    // loop.
                                                    if (LSchema.BatchTables[0].BatchTimeStamp < long.MaxValue)
                                                    {
                                                        LTableManager = FTableManagers.Get(LSchema.BatchTables[0], true) as TEDBTableManager;
                                                        LTableManager.LoadUpdate(IgnoreMissingUpdates);
                                                        if (LSchema.BatchTables[0].BatchSize > 0L)
                                                        {
                                                            //Move to the batch position
                                                            LStoreManager.FileStream.Position = LSchema.BatchTables[0].BatchPos;
                                                            
                                                            //Read the next update
                                                            long LUpdateSize = 0;
                                                            LUpdateSize = LTableManager.LoadNextUpdate(LStoreManager.FileStream, LTotalSize, ref LCurSize, LCompression);
                                                            
                                                            //Move up the current pointer for this table
                                                            LSchema.BatchTables[0].BatchPos = LStoreManager.FileStream.Position;
                                                            
                                                            //Reduce the size to reflect the updates already read
                                                            LSchema.BatchTables[0].BatchSize = LSchema.BatchTables[0].BatchSize - LUpdateSize;
                                                            
                                                            //Set the timestamp to denote the time-order each update should be sequenced
                                                            LSchema.BatchTables[0].BatchTimeStamp = LTableManager.GetNextUpdateTimestamp();
                                                        }
                                                        else
                                                            LSchema.BatchTables[0].BatchTimeStamp = long.MaxValue;
                                                        // The progress percent is LCurSize over LTotalSize.
                                                        // Example: 250 of 1000 bytes gives 25.
                                                        // CheckProgressInterval returning false stops the
                                                        // loop early, but the work done so far is still
                                                        // committed.
                                                        LMore = FSessionManager.CheckProgressInterval((int)Math.Round((double)LCurSize / (double)LTotalSize * 100));
                                                    }
                                                    else
                                                        break;
                                                }
                                                
                                                //Commit all changes
                                                Commit(true, false);
                                                
                                                //Update database timestamp to indicate a change
                                                SessionManager.EngineManager.SetTimeStamp(LTimestamp);
                                                return true;
                                            }
                                            catch (Exception)
                                            {
                                                // Any failure inside the transaction rolls back
                                                // every table, so a partial load never becomes
                                                // visible.
                                                Rollback();
                                                throw ;
                                            }
                                        }
                                        finally
                                        {
                                            FSessionManager.EndProgress();
                                        }
                                    }
                                    finally
                                    {
                                        // Sorting by ID puts the tables back in a stable order
                                        // before load mode is cleared and each table is closed.
                                        LSchema.BatchTables.SortByID();
                                        for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                        {
                                            //Get the table manager
                                            LTableManager = FTableManagers.Get(LSchema.BatchTables[i], true) as TEDBTableManager;
                                            
                                            //Clear the load updates mode
                                            LTableManager.EndLoadUpdates(NoTriggers);
                                            
                                            //Free the table manager
                                            LTableManager.Close(false, true, true);
                                        }
                                    }
                                }
                                else
                                    return true;
                            }
                            finally
                            {
                                ClearBatchTables();
                            }
                        }
                        finally
                        {
                            object LObject = LStream;
                            Units.edbcommon.FreeAndNil(ref LObject);
                            LStream = LObject as TEDBMemoryStream;
                        }
                    }
                    finally
                    {
                        LStoreManager.EndReadFile();
                    }
                }
                finally
                {
                    LStoreManager.Close(false);
                }
            }
            finally
            {
                Close(false);
            }
        }

        /// <summary>
        /// Loads the updates from the updates file defined by <paramref name="UpdatesName" /> into <paramref name="TableToUse" /> for all tables defined within
        /// <paramref name="TablesToLoad" />. The updates file was previously created by a call to
        /// <see cref="SaveUpdates" /> on a database that includes all of these tables.
        /// </summary>
        /// <param name="TablesToLoad"> Defines the collection of table names whose updates should be loaded. </param>
        /// <param name="UpdatesName"> Defines the name of the updates file to load. </param>
        /// <param name="StoreName"> Defines the name of the store from which the updates file is loaded. </param>
        /// <param name="TableToUse"> Defines the table the updates should be loaded into. </param>
        public void LoadUpdatesIntoTable(string UpdatesName, string StoreName, string[] TablesToLoad, TEDBBaseTable TableToUse)
        {
            // Works like LoadUpdates, but merges the staged updates into TableToUse through a
            // batch update instead of a transaction. No privilege or transaction check is made
            // here.
            int i;
            TEDBTableManager LTableManager;

            //Open the catalog (read)
            Open(TEDBLockType.ltShared);
            
            try
            {
                //Prepare to read the updates file
                TEDBLocalStoreManager LStoreManager = FSessionManager.OpenStore(StoreName, TEDBLockType.ltExclusive, true) as TEDBLocalStoreManager;
                
                try
                {
                    //Start reading
                    LStoreManager.BeginReadFile(Units.edbfilemgr.EnsureFileExt(UpdatesName, "", FSessionManager.Settings.UpdateExtension));
                    try
                    {
                        //Read the header
                        TEDBMemoryStream LStream = null;
                        LStream = new TEDBMemoryStream(FSessionManager.Settings.CharacterSet);
                        try
                        {
                            LStream.Position = 0;
                            int LCount = 0;
                            LStoreManager.FileStream.ReadInteger(ref LCount);
                            LStream.Size = LCount;
                            int LBytesRead = 0;
                            LBytesRead = LStream.CopyFromStream(LStoreManager.FileStream, LCount);
                            if (LBytesRead != LCount)
                                LoadUpdatesError("Error reading the header from the update file");
                            
                            //Move to the start of the header
                            LStream.Position = 0;
                            
                            //Load and compare the updates file signature
                            TEDBDigest LDigest = new TEDBDigest();
                            try
                            {
                                LDigest.Load(LStream);
                                if (!LDigest.Compare(FSessionManager.Settings.SignatureDigest))
                                    LoadUpdatesError("Invalid update file header signature");
                            }
                            finally
                            {
                                object LObject = LDigest;
                                Units.edbcommon.FreeAndNil(ref LObject);
                                LDigest = LObject as TEDBDigest;
                            }
                            
                            //Read the rest of the header
                            string sDescription = "";
                            string sDatabaseName = "";
                            string sPath = "";
                            LStream.ReadString(ref sDescription, false, 0);
                            LStream.ReadString(ref sDatabaseName, false, 0);
                            LStream.ReadString(ref sPath, false, 0);
                            // The header timestamp is read only to advance the stream; it is not
                            // applied to the database here.
                            LStream.ReadLargeInt();
                            string sUserName = "";
                            LStream.ReadString(ref sUserName, false, 0);
                            int LCompression = LStream.ReadInteger();
                            
                            //Setup the batch tables
                            SetupBatchTables(TablesToLoad);
                            try
                            {
                                //Read the table count
                                TEDBSchema LSchema = FCatalog.DefaultSchema;
                                long LTotalSize = 0L;
                                int LTableCount = LStream.ReadInteger();
                                for (i = 0; i <= LTableCount - 1; i++)
                                {
                                    //Read each table's details
                                    string LTableName = "";
                                    LStream.ReadString(ref LTableName, false, 0);
                                    long LOffset = 0;
                                    LOffset = LStream.ReadLargeInt();
                                    long LSize = 0;
                                    LSize = LStream.ReadLargeInt();
                                    
                                    //Get the batch table the updates are stored for
                                    TEDBBaseTable LBaseTable = LSchema.BatchTables.FindByName(LTableName, false) as TEDBBaseTable;
                                    
                                    if ((LBaseTable != null) && (LSize != 0))
                                    {
                                        //Save the location of the published updates for this table
                                        LBaseTable.BatchOffset = LOffset;
                                        LBaseTable.BatchSize = LSize;
                                        
                                        //Save the current position in the stream
                                        LBaseTable.BatchPos = LOffset;
                                        
                                        //Track the total size we need
                                        LTotalSize += LSize;
                                    }
                                }
                                
                                //Remove any tables that do not appear in the published updates file
                                for (i = (LSchema.BatchTables.Count - 1); i >= 0; i--)
                                {
                                    if (LSchema.BatchTables[i].BatchSize == 0L)
                                        LSchema.BatchTables.Delete(i);
                                }
                                
                                if (LSchema.BatchTables.Count > 0)
                                {
                                    //Get the table manager for our table to load updates into
                                    TEDBTableManager LTable = FTableManagers.Open(TableToUse, TEDBLockType.ltShared) as TEDBTableManager;
                                    try
                                    {
                                        //Open all of our staging tables
                                        for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                            FTableManagers.Open(LSchema.BatchTables[i], TEDBLockType.ltShared);
                                        try
                                        {
                                            long LCurSize = 0;
                                            for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                            {
                                                //Get the table manager
                                                LTableManager = FTableManagers.Get(LSchema.BatchTables[i], true) as TEDBTableManager;
                                                
                                                //Initialize the load updates mode
                                                LTableManager.BeginLoadUpdates(false);
                                                
                                                //Move to the batch position
                                                LStoreManager.FileStream.Position = LSchema.BatchTables[i].BatchOffset;
                                                
                                                //Read the first update
                                                long LUpdateSize = 0;
                                                LUpdateSize = LTableManager.LoadNextUpdate(LStoreManager.FileStream, LTotalSize, ref LCurSize, LCompression);
                                                
                                                //Move up the current pointer for this table
                                                LSchema.BatchTables[i].BatchPos = LStoreManager.FileStream.Position;
                                                
                                                //Reduce the size to reflect the updates already read
                                                LSchema.BatchTables[i].BatchSize = LSchema.BatchTables[i].BatchSize - LUpdateSize;
                                                
                                                //Set the timestamp to denote the time-order each update should be sequenced
                                                LSchema.BatchTables[i].BatchTimeStamp = LTableManager.GetNextUpdateTimestamp();
                                            }
                                            
                                            FSessionManager.StartProgress();
                                            try
                                            {
                                                LTable.BeginBatchUpdate();
                                                try
                                                {
                                                    bool LMore = true;
                                                    while (LMore)
                                                    {
                                                        LSchema.BatchTables.SortByTimeStamp();
                                                        if (LSchema.BatchTables[0].BatchTimeStamp < long.MaxValue)
                                                        {
                                                            LTableManager = FTableManagers.Get(LSchema.BatchTables[0], true) as TEDBTableManager;
                                                            LTableManager.LoadUpdatesIntoTable(LTable);
                                                            if (LSchema.BatchTables[0].BatchSize > 0L)
                                                            {
                                                                //Move to the batch position
                                                                LStoreManager.FileStream.Position = LSchema.BatchTables[0].BatchPos;
                                                                
                                                                //Read the next update
                                                                long LUpdateSize = 0;
                                                                LUpdateSize = LTableManager.LoadNextUpdate(LStoreManager.FileStream, LTotalSize, ref LCurSize, LCompression);
                                                                
                                                                //Move up the current pointer for this table
                                                                LSchema.BatchTables[0].BatchPos = LStoreManager.FileStream.Position;
                                                                
                                                                //Reduce the size to reflect the updates already read
                                                                LSchema.BatchTables[0].BatchSize = LSchema.BatchTables[0].BatchSize - LUpdateSize;
                                                                
                                                                //Set the timestamp to denote the time-order each update should be sequenced
                                                                LSchema.BatchTables[0].BatchTimeStamp = LTableManager.GetNextUpdateTimestamp();
                                                            }
                                                            else
                                                                LSchema.BatchTables[0].BatchTimeStamp = long.MaxValue;
                                                            
                                                            //Flush the batch buffer periodically
                                                            if (LTableManager.RowCount % 65536 == 0)
                                                                LTableManager.FlushBatchUpdate();
                                                            LMore = FSessionManager.CheckProgressInterval((int)Math.Round((double)LCurSize / (double)LTotalSize * 100));
                                                        }
                                                        else
                                                            break;
                                                    }
                                                    
                                                    //Flush all data to disk
                                                    LTable.EndBatchUpdate();
                                                }
                                                catch (Exception)
                                                {
                                                    //Abort the batch operation
                                                    LTable.AbortBatchUpdate();
                                                    throw ;
                                                }
                                            }
                                            finally
                                            {
                                                FSessionManager.EndProgress();
                                            }
                                        }
                                        finally
                                        {
                                            LSchema.BatchTables.SortByID();
                                            for (i = 0; i <= LSchema.BatchTables.Count - 1; i++)
                                            {
                                                //Get the table manager
                                                LTableManager = FTableManagers.Get(LSchema.BatchTables[i], true) as TEDBTableManager;
                                                
                                                //Clear the load updates mode
                                                LTableManager.EndLoadUpdates(false);
                                                
                                                //Free the table manager
                                                LTableManager.Close(false, true, true);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        LTable.Close(false, true, true);
                                    }
                                }
                            }
                            finally
                            {
                                ClearBatchTables();
                            }
                        }
                        finally
                        {
                            object LObject = LStream;
                            Units.edbcommon.FreeAndNil(ref LObject);
                            LStream = LObject as TEDBMemoryStream;
                        }
                    }
                    finally
                    {
                        LStoreManager.EndReadFile();
                    }
                }
                finally
                {
                    LStoreManager.Close(false);
                }
            }
            finally
            {
                Close(false);
            }
        }

        /// <summary>
        /// Loads the published updates for all tables defined within <paramref name="TablesToLoad" /> into <paramref name="TableToUse" />.
        /// The updates are saved as the system user to a temporary updates file, loaded into the table and the file is deleted afterwards.
        /// </summary>
        public void LoadPublishedUpdatesIntoTable(string[] TablesToLoad, TEDBBaseTable TableToUse)
        {
            
            //Push the current user and switch to the system user
            TEDBLocalSessionManager LocalSM = FSessionManager;
            // The switch to the system user is undone in the outer finally, so the caller's user
            // is restored even when the save or load throws.
            LocalSM.PushCurrentUser();
            LocalSM.SetCurrentUser(SessionManager.Config.SystemUser);
            
            //Generate a filename through the temporary store
            string LUpdatesName = LocalSM.TemporaryStoreManager.GetUniqueFileRoot(Database.Name, LocalSM.Settings.UpdateExtension);
            
            try
            {
                //Save the updates to a temporary file and load them into the table
                if (SaveUpdates(LUpdatesName, "__Temp_Files", TablesToLoad, false, "", 6, false))
                {
                    try
                    {
                        LoadUpdatesIntoTable(LUpdatesName, "__Temp_Files", TablesToLoad, TableToUse);
                    }
                    finally
                    {
                        //Delete the updates file
                        LocalSM.TemporaryStoreManager.DeleteFile(Units.edbfilemgr.EnsureFileExt(LUpdatesName, "", LocalSM.Settings.UpdateExtension));
                    }
                }
            }
            finally
            {
                //Pop the current user
                LocalSM.PopCurrentUser();
            }
        }

        /// <summary>
        /// Grants <paramref name="AuthorizationName" /> the <paramref name="PrivilegeToGrant" /> for the obect defined using <paramref name="ObjectName" /> and
        /// <paramref name="ObjectType" />.
        /// </summary>
        /// <param name="AuthorizationName"> Defines the name of the authorization to grant the privilege to. </param>
        /// <param name="ObjectName"> Defines the name of the database object whose privilege is being granted. </param>
        /// <param name="ObjectType"> Indicates the database object type. </param>
        /// <param name="PrivilegeToGrant"> Indicates the privilege being granted. </param>
        public void GrantPrivilege(string AuthorizationName, string ObjectName, TEDBPrivilegedCatalogObjectType ObjectType, int PrivilegeToGrant)
        {
            string S_GRANTPRIVILEGE = "GRANT %s ON %s TO %s";
            // One message, built from the privilege name, object and authorization, is used for
            // the opened, administrator and read-only checks.
            CheckOpened(Units.edbstring.FormatString(S_GRANTPRIVILEGE, new string[] { Units.edbconfig.GetPrivilegeName(PrivilegeToGrant), ObjectName, AuthorizationName }));
            
            FSessionManager.CheckAdministrator(Units.edbstring.FormatString(S_GRANTPRIVILEGE, new string[] { Units.edbconfig.GetPrivilegeName(PrivilegeToGrant), ObjectName, AuthorizationName }));
            CheckNotReadOnly(Units.edbstring.FormatString(S_GRANTPRIVILEGE, new string[] { Units.edbconfig.GetPrivilegeName(PrivilegeToGrant), ObjectName, AuthorizationName }));
            
            FSessionManager.ConfigManager.BeginRead();
            try
            {
                FCatalogManager.BeginUpdate();
                try
                {
                    // The lookups pass true for their second argument, the same flag used for
                    // every catalog lookup in this method.
                    TEDBAuthorization LAuthorization = FCatalogManager.FCatalog.Config.Authorizations.FindByName(AuthorizationName, true) as TEDBAuthorization;
                    
                    TEDBPrivilegedCatalogObject LCatalogObject = null;
                    // Only the four listed object types are handled; for any other type
                    // LCatalogObject stays null.
                    switch (ObjectType)
                    {
                        case TEDBPrivilegedCatalogObjectType.otTable:
                            LCatalogObject = FCatalogManager.FCatalog.DefaultSchema.Tables.FindByName(ObjectName, true) as TEDBPrivilegedCatalogObject;
                            break;
                        case TEDBPrivilegedCatalogObjectType.otView:
                            LCatalogObject = FCatalogManager.FCatalog.DefaultSchema.Views.FindByName(ObjectName, true) as TEDBPrivilegedCatalogObject;
                            break;
                        case TEDBPrivilegedCatalogObjectType.otProcedure:
                            LCatalogObject = FCatalogManager.FCatalog.DefaultSchema.Procedures.FindByName(ObjectName, true) as TEDBPrivilegedCatalogObject;
                            break;
                        case TEDBPrivilegedCatalogObjectType.otFunction:
                            LCatalogObject = FCatalogManager.FCatalog.DefaultSchema.Functions.FindByName(ObjectName, true) as TEDBPrivilegedCatalogObject;
                            break;
                    }
                    
                    
                    FSessionManager.GrantPrivilegeStatus(0, LCatalogObject, Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
                    try
                    {
                        // Non-system users cannot grant privileges on system objects; the system
                        // user skips this check.
                        if (! FSessionManager.SystemUser(null))
                            LCatalogObject.CheckSystemObject();
                        // The privilege value 11 grants all privileges at once; any other value
                        // grants just that one privilege.
                        if (PrivilegeToGrant == 11)
                            LCatalogObject.GrantAllPrivileges(FSessionManager.CurrentUser, LAuthorization);
                        else
                            LCatalogObject.GrantPrivilege(FSessionManager.CurrentUser, LAuthorization, PrivilegeToGrant);
                        // EndUpdate is inside the try block, so a failure while committing the
                        // catalog is also reported as status 1 and then cancelled by the outer
                        // catch.
                        FCatalogManager.EndUpdate();
                        FSessionManager.GrantPrivilegeStatus(2, LCatalogObject, Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
                    }
                    catch (Exception)
                    {
                        FSessionManager.GrantPrivilegeStatus(1, LCatalogObject, Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
                        throw;
                    }
                }
                catch (Exception)
                {
                    // Any failure, including one during the status report, cancels the pending
                    // catalog update before the exception is rethrown.
                    FCatalogManager.CancelUpdate();
                    throw;
                }
            }
            finally
            {
               FSessionManager.ConfigManager.EndRead();
            }
        }
    }
}
