/*
 * Holds the local database manager's transaction commit and rollback, its table import and export
 * through a store file, and helper routines for dependency rows and alter-table backup copies.
 * Commit and Rollback first check that a transaction is open, then end it, release the transaction
 * locks, close unused table managers and clear the transaction table list. On failure they record
 * the exception, pass it to the session with a numeric code and rethrow it. Import and export open
 * a store exclusively, start a file read or write, open a cursor, report start, end or cancel
 * status to the session, and cancel the file when anything fails. The static alter helpers share
 * one aj frame by reference, and its alter-state flags choose which parts of the table are copied,
 * renamed, restored or dropped.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBLocalDatabaseManager : TEDBDatabaseManager
	{
		/// <summary>
		/// Factory for TEDBLocalDatabaseManager: it records the managed type's handle and its
		/// parent class entry, and xg builds the instances.
		/// </summary>
		[ComVisible(false), CLSCompliant(false)]
		public class nn : jx
		{
			/// <summary>
			/// Single shared instance, created by the static constructor below.
			/// </summary>
			public static nn akb;

			public nn()
			{
				FInstanceTypeHandle = typeof(TEDBLocalDatabaseManager).TypeHandle;
				FClassParent = TEDBDatabaseManager.jx.agl;
			}

			/// <summary>
			/// akb is created before the outer class's static constructor is forced to run, and
			/// that constructor in turn forces edblocal's.
			/// </summary>
			static nn()
			{
				akb = new nn();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalDatabaseManager).TypeHandle);
			}

			/// <summary>
			/// Returns the new manager typed as object; schema information is created unless the
			/// caller passes false.
			/// </summary>
			public override object xg( TEDBDatabaseContainer DatabaseToManage, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse, bool CreateSchemaInformation = true )
			{
				object result = new TEDBLocalDatabaseManager( DatabaseToManage, FileManagerToUse, SessionManagerToUse, CreateSchemaInformation );
				return result;
			}
		}

		static TEDBLocalDatabaseManager()
		{
			// Forces edblocal's class constructor to run before this class is used.
			RuntimeHelpers.RunClassConstructor( typeof(edblocal).TypeHandle );
		}

		//  TEDBLocalDatabaseManager.Commit( {const} FlushAfterCommit: Boolean = true, {const} KeepTransactionLocks: Boolean = false )
		public override void Commit( bool FlushAfterCommit = true, bool KeepTransactionLocks = false )
		{
			Exception exception;
			try
			{
				CheckInTransaction( edbstring.FormatString( "COMMIT ON %s", new string[]
				{
					FDatabase.Name
				} ));
				// Write locks on every transaction table are held only while the table managers
				// commit, and the finally releases them even when the commit throws.
				LockTransactionTables( TEDBLockType.ltWrite, -1 );
				try
				{
					// Flushes when either the caller asks or the session has FlushWrites set; for
					// example, FlushAfterCommit false with FlushWrites true still flushes.
					FTableManagers.Commit( FlushAfterCommit || FSessionManager.FlushWrites );
				}
				finally
				{
					this.UnlockTransactionTables( TEDBLockType.ltWrite );
				}
				// With KeepTransactionLocks true, the database transaction is not ended, the
				// transaction locks stay held and the transaction table list is kept.
				if ( !( KeepTransactionLocks ) )
				{
					FDatabase.EndTransaction();
					this.UnlockTransactionTables( TEDBLockType.ltTransaction );
					FTableManagers.CloseAllUnused();
					ClearTransactionTables();
				}
			}
			catch ( Exception e )
			{
				// Unlike the import and export handlers, the exception is stored as caught,
				// without unwrapping a RuntimeWrappedException. It goes to the session with code
				// 41, and the bare throw keeps its original stack.
				Borland.Delphi.Units.System.aps = e;
				exception = e;
				FSessionManager.HandleException( exception, 41 );
				throw;
			}
		}

		//  TEDBLocalDatabaseManager.Rollback()
		public override void Rollback()
		{
			Exception exception;
			try
			{
				CheckInTransaction( edbstring.FormatString( "ROLLBACK ON %s", new string[]
				{
					FDatabase.Name
				} ));
				// Unlike Commit, no write locks are taken; the table managers roll back and the
				// transaction is always ended, with no option to keep locks.
				FTableManagers.Rollback();
				FDatabase.EndTransaction();
				this.UnlockTransactionTables( TEDBLockType.ltTransaction );
				FTableManagers.CloseAllUnused();
				ClearTransactionTables();
			}
			catch ( Exception e )
			{
				Borland.Delphi.Units.System.aps = e;
				exception = e;
				// Same handling as Commit, with code 42.
				FSessionManager.HandleException( exception, 42 );
				throw;
			}
		}

		/// <summary>
		/// Reads ImportFile from the named store into a table or view. The default format settings
		/// give comma-delimited, double-quoted text with yyyy-mm-dd dates. MaxRows -1 is the
		/// default.
		/// </summary>
		public void ImportTable( [In] string SchemaName, [In] string TableName, [In] string ImportFile, [In] string StoreName, [In] string[] ColumnsToImport, int Format = 0, int Encoding = -1, char DelimiterChar = ',', char QuoteChar = '"', [In] string DateFormatStr = "yyyy-mm-dd", [In] string TimeFormatStr = "hh:mm:ss.zzz", [In] string AMStr = "AM", [In] string PMStr = "PM", char DecimalChar = '.', [In] string TrueStr = "TRUE", [In] string FalseStr = "FALSE", bool UseHeaders = false, int MaxRows = -1 )
		{
			TEDBLocalStoreManager store = default(TEDBLocalStoreManager);
			TEDBVirtualTable virtualTable = default(TEDBVirtualTable);
			store = FSessionManager.OpenStore( StoreName, TEDBLockType.ltExclusive, true ) as TEDBLocalStoreManager;
			try
			{
				// From here on, any failure reaches the outer catch, which cancels the read before
				// the store is closed.
				store.BeginReadFile( ImportFile );
				try
				{
					TEDBLocalCursor cursor = default(TEDBLocalCursor);
					// Opened as a query table, so the target may be a view rather than a base
					// table.
					cursor = OpenQueryTable( SchemaName, TableName, false ) as TEDBLocalCursor;
					try
					{
						cursor.TableManager.CheckNotReadOnly( "IMPORT TABLE %s" );
						// When view managers exist, the last one's virtual table is the import
						// target; otherwise it is the base table's virtual table.
						if ( cursor.NumViewManagers > 0 )
						{
							virtualTable = cursor.ViewManagers[cursor.NumViewManagers - 1].VirtualTable;
						}
						else
						{
							virtualTable = cursor.TableManager.VirtualTable;
						}
						// Sessions that are not the system user have the target passed through
						// CheckSystemObject before any status is reported.
						if ( !( FSessionManager.SystemUser( null ) ) )
						{
							virtualTable.CheckSystemObject();
						}
						FSessionManager.ImportStatus( TEDBOperationStatus.osStart, virtualTable );
						try
						{
							// A true result finishes the file read and reports the end; a false
							// result cancels the read and reports a cancel, with no exception.
							if ( cursor.ImportFrom( store.FileStream, ColumnsToImport, Format, Encoding, DelimiterChar, QuoteChar, DateFormatStr, TimeFormatStr, AMStr, PMStr, DecimalChar, TrueStr, FalseStr, UseHeaders, MaxRows ) )
							{
								store.EndReadFile();
								FSessionManager.ImportStatus( TEDBOperationStatus.osEnd, virtualTable );
							}
							else
							{
								store.CancelReadFile();
								FSessionManager.ImportStatus( TEDBOperationStatus.osCancel, virtualTable );
							}
						}
						catch ( Exception e )
						{
							// A RuntimeWrappedException is unwrapped so that aps holds the object
							// that was actually thrown.
							object E = ((e is RuntimeWrappedException) ? ((RuntimeWrappedException)e).WrappedException : e);
							Borland.Delphi.Units.System.aps = E;
							// Only the cancel status is reported here; after the rethrow, the
							// outer catch cancels the file read.
							FSessionManager.ImportStatus( TEDBOperationStatus.osCancel, virtualTable );
							throw;
						}
					}
					finally
					{
						object cursorObject = cursor;
						// The cursor is freed whether the import succeeded, was cancelled or
						// threw.
						edbcommon.FreeAndNil( ref cursorObject );
						cursor = cursorObject as TEDBLocalCursor;
					}
				}
				catch ( Exception e )
				{
					object E = ((e is RuntimeWrappedException) ? ((RuntimeWrappedException)e).WrappedException : e);
					Borland.Delphi.Units.System.aps = E;
					store.CancelReadFile();
					throw;
				}
			}
			finally
			{
				// The store is closed after both success and failure.
				store.Close( false );
			}
		}

		/// <summary>
		/// Mirrors ImportTable in the other direction. The table is opened with OpenTable, and its
		/// table manager's virtual table is used directly, with no view, read-only or system-object
		/// checks.
		/// </summary>
		public void ExportTable( [In] string SchemaName, [In] string TableName, [In] string ExportFile, [In] string StoreName, [In] string[] ColumnsToExport, int Format = 0, int Encoding = -1, char DelimiterChar = ',', char QuoteChar = '"', [In] string DateFormatStr = "yyyy-mm-dd", [In] string TimeFormatStr = "hh:mm:ss.zzz", [In] string AMStr = "AM", [In] string PMStr = "PM", char DecimalChar = '.', [In] string TrueStr = "TRUE", [In] string FalseStr = "FALSE", bool IncludeHeaders = false, int MaxRows = -1 )
		{
			TEDBLocalStoreManager store = default(TEDBLocalStoreManager);
			TEDBVirtualTable virtualTable = default(TEDBVirtualTable);
			store = FSessionManager.OpenStore( StoreName, TEDBLockType.ltExclusive, true ) as TEDBLocalStoreManager;
			try
			{
				// Any failure after this point cancels the file write in the outer catch.
				store.BeginWriteFile( ExportFile );
				try
				{
					TEDBLocalCursor cursor = default(TEDBLocalCursor);
					cursor = OpenTable( SchemaName, TableName, true, false ) as TEDBLocalCursor;
					try
					{
						virtualTable = cursor.TableManager.VirtualTable;
						FSessionManager.ExportStatus( TEDBOperationStatus.osStart, virtualTable );
						try
						{
							// A false result cancels the write and reports a cancel without
							// throwing.
							if ( cursor.ExportTo( store.FileStream, ColumnsToExport, Format, Encoding, DelimiterChar, QuoteChar, DateFormatStr, TimeFormatStr, AMStr, PMStr, DecimalChar, TrueStr, FalseStr, IncludeHeaders, MaxRows ) )
							{
								store.EndWriteFile();
								FSessionManager.ExportStatus( TEDBOperationStatus.osEnd, virtualTable );
							}
							else
							{
								store.CancelWriteFile();
								FSessionManager.ExportStatus( TEDBOperationStatus.osCancel, virtualTable );
							}
						}
						catch ( Exception e )
						{
							object E = ((e is RuntimeWrappedException) ? ((RuntimeWrappedException)e).WrappedException : e);
							Borland.Delphi.Units.System.aps = E;
							FSessionManager.ExportStatus( TEDBOperationStatus.osCancel, virtualTable );
							throw;
						}
					}
					finally
					{
						object cursorObject = cursor;
						edbcommon.FreeAndNil( ref cursorObject );
						cursor = cursorObject as TEDBLocalCursor;
					}
				}
				catch ( Exception e )
				{
					object E = ((e is RuntimeWrappedException) ? ((RuntimeWrappedException)e).WrappedException : e);
					Borland.Delphi.Units.System.aps = E;
					// Runs for failures in opening the cursor as well as in the export itself.
					store.CancelWriteFile();
					throw;
				}
			}
			finally
			{
				store.Close( false );
			}
		}

		#region "Hidden Code"

		#region "TEDBLocalDatabaseManager"

		// Frames: the locals that the nested routines below share with their caller.

		/// <summary>
		/// Frame of LoadDependenciesTable: the scratch row and row values used for every
		/// dependency row, and the counters that Insert returns.
		/// </summary>
		private struct ak
		{
			public TEDBRowsetRow TempNewRow;
			public TEDBRowsetRowValues TempNewRowValues;
			/// <summary>
			/// Insert writes the new row's number, version and update counter here; each dependency
			/// row overwrites the values from the row before.
			/// </summary>
			public int TempNewRowNumber;
			public int TempNewRowVersion;
			public int TempNewRowUpdateCounter;
		}

		/// <summary>
		/// Frame of EndAlterTable: the table being altered, its table managers, the alter state,
		/// the new checksum, and whether the backup copy of the source table was made.
		/// </summary>
		private struct aj
		{
			public TEDBBaseTable ExistingTable;
			public TEDBTableManager TempTableManager;
			public TEDBTableManager TempNewTableManager;
			/// <summary>
			/// Bit flags that select what is rebuilt. asRebuildAll overrides the separate row,
			/// index and update flags in every helper.
			/// </summary>
			public TEDBAlterStates TempAlterState;
			public uint TempCheckSum;
			/// <summary>
			/// Set only by CreateAlterBackupCopy, after the copy call returns; it stays false if
			/// that call throws.
			/// </summary>
			public bool TempCopied;
		}

		// Methods:
		private static void InsertDependencyRows( [In] ref ak frame, [In] TEDBLocalDatabaseManager Self, TEDBConfigObject ObjectToUse )
		{
			// Refreshes the object's dependencies, then inserts one information-table row for each
			// dependency the current user may see.
			int index;
			TEDBLocalSessionManager Session = default(TEDBLocalSessionManager);
			Session = Self.FSessionManager;
			ObjectToUse.UpdateDependencies();
			if ( ObjectToUse.HasDependencies )
			{
				for ( index = 0; index <= ObjectToUse.Dependencies.Count - 1; index++ )
				{
					// Administrators get every dependency, and non-privileged dependencies are
					// always included. A privileged dependency is included only when ObjectVisible
					// allows the last current user to see it.
					if (
						( Session.AdministratorUser( Session.LastCurrentUser ) ) ||
						!( ( ObjectToUse.Dependencies.Objects[index] is TEDBPrivilegedConfigObject ) ) ||
						( ( ObjectToUse.Dependencies.Objects[index] is TEDBPrivilegedConfigObject ) && ( ( ObjectToUse.Dependencies.Objects[index] as TEDBPrivilegedConfigObject ).ObjectVisible( Session.LastCurrentUser ) ) ) )
					{
						// The same row and values are reused, so each is reset before columns 1 to
						// 8 are filled; item 0 is not set here.
						frame.TempNewRow.Initialize();
						frame.TempNewRowValues.Clear();
						// Columns 1 to 4 describe the object and its parent, and columns 5 to 8
						// describe the dependency. Type names are proper-cased.
						frame.TempNewRowValues.Items[1].AsString = ObjectToUse.ParentName;
						frame.TempNewRowValues.Items[2].AsString = edbstring.ProperCaseString( ObjectToUse.ParentTypeName );
						frame.TempNewRowValues.Items[3].AsString = ObjectToUse.Name;
						frame.TempNewRowValues.Items[4].AsString = edbstring.ProperCaseString( ObjectToUse.TypeName );
						frame.TempNewRowValues.Items[5].AsString = ObjectToUse.Dependencies.Objects[index].ParentName;
						frame.TempNewRowValues.Items[6].AsString = edbstring.ProperCaseString( ObjectToUse.Dependencies.Objects[index].ParentTypeName );
						frame.TempNewRowValues.Items[7].AsString = ObjectToUse.Dependencies.Objects[index].Name;
						frame.TempNewRowValues.Items[8].AsString = edbstring.ProperCaseString( ObjectToUse.Dependencies.Objects[index].TypeName );
						Self.FInformationTableManager.Insert( frame.TempNewRowValues, ref frame.TempNewRowNumber, ref frame.TempNewRowVersion, ref frame.TempNewRowUpdateCounter, false );
					}
				}
			}
		}

		/// <summary>
		/// With asRebuildAll, the first five arguments are true. Otherwise the first is always
		/// true, the rows flag fills both the second and fourth, and the indexes and updates flags
		/// fill the third and fifth. For example, asRebuildIndexes alone gives (true, false, true,
		/// false, false, false).
		/// </summary>
		private static void CreateAlterBackupCopy( [In] ref aj frame )
		{
			if ( ( frame.TempAlterState & TEDBAlterStates.asRebuildAll ) != 0 )
			{
				frame.TempTableManager.CreateBackupCopy( true, true, true, true, true, false );
			}
			else
			{
				frame.TempTableManager.CreateBackupCopy( true, ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildIndexes ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildUpdates ) != 0, false );
			}
			frame.TempCopied = true;
		}

		private static void RenameAlteredTable( [In] ref aj frame )
		{
			// The new table takes the existing table's name, or its InternalName when the table is
			// temporary or temporary for the session. The same flag mapping as the backup copy
			// applies, and Drop(false) then follows on the new table manager.
			if ( ( frame.TempAlterState & TEDBAlterStates.asRebuildAll ) != 0 )
			{
				if (
					( frame.ExistingTable.Temporary ) ||
					( frame.ExistingTable.TemporaryForSession ) )
				{
					frame.TempNewTableManager.Rename( frame.ExistingTable.InternalName, true, true, true, true );
				}
				else
				{
					frame.TempNewTableManager.Rename( frame.ExistingTable.Name, true, true, true, true );
				}
				frame.TempNewTableManager.Drop( false );
			}
			else
			{
				if (
					( frame.ExistingTable.Temporary ) ||
					( frame.ExistingTable.TemporaryForSession ) )
				{
					frame.TempNewTableManager.Rename( frame.ExistingTable.InternalName, ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildIndexes ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildUpdates ) != 0 );
				}
				else
				{
					frame.TempNewTableManager.Rename( frame.ExistingTable.Name, ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildIndexes ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildUpdates ) != 0 );
				}
				frame.TempNewTableManager.Drop( false );
			}
		}

		private static void AssignAlteredTableCheckSum( [In] ref aj frame )
		{
			// The checksum update is bracketed by Start and EndUpdatingCheckSum. The finally
			// blocks close the table and end the update even when Open or AssignTableCheckSum
			// throws.
			frame.ExistingTable.StartUpdatingCheckSum();
			try
			{
				frame.TempTableManager.Open( true );
				try
				{
					frame.TempTableManager.AssignTableCheckSum( frame.TempCheckSum );
				}
				finally
				{
					frame.TempTableManager.Close( false, true, false );
				}
			}
			finally
			{
				frame.ExistingTable.EndUpdatingCheckSum();
			}
		}

		private static void RestoreAlterBackupCopy( [In] ref aj frame )
		{
			// Restores the same parts that CreateAlterBackupCopy copied, using the same flag
			// mapping without the sixth argument.
			if ( ( frame.TempAlterState & TEDBAlterStates.asRebuildAll ) != 0 )
			{
				frame.TempTableManager.RestoreBackupCopy( true, true, true, true, true );
			}
			else
			{
				frame.TempTableManager.RestoreBackupCopy( true, ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildIndexes ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0, ( frame.TempAlterState & TEDBAlterStates.asRebuildUpdates ) != 0 );
			}
		}

		private static void DropUnrebuiltBackupCopy( [In] ref aj frame )
		{
			// Only for partial alters, each flag is negated, so the backup parts that were not
			// rebuilt are dropped. For example, asRebuildRows alone gives (false, true, false,
			// true).
			if ( ( frame.TempAlterState & TEDBAlterStates.asRebuildAll ) == 0 )
			{
				frame.TempTableManager.DropBackupCopy( !( ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0 ), !( ( frame.TempAlterState & TEDBAlterStates.asRebuildIndexes ) != 0 ), !( ( frame.TempAlterState & TEDBAlterStates.asRebuildRows ) != 0 ), !( ( frame.TempAlterState & TEDBAlterStates.asRebuildUpdates ) != 0 ) );
			}
		}

		private static void DropAlterBackupCopy( [In] ref aj frame )
		{
			// Drops all four backup parts, whatever the alter state.
			frame.TempTableManager.DropBackupCopy( true, true, true, true );
		}

		#endregion

		#endregion
	}
}
