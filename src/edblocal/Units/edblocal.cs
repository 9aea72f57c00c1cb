/*
 * Collects the numeric and text constants of the local engine, with three ordering functions. The
 * constants cover header sizes, buffer minimums and growth steps, row states, index page kinds,
 * log codes, lock kinds and chunk sizes. Each function returns a negative, zero or positive int
 * comparing an existing manager or buffer with a lookup key. Schema object managers compare by
 * schema name, then object name, then temporary flags. Database managers compare by name, then
 * temporary flag, and table file buffers by Number.
 */
using System.Data.Common;

namespace edblocal.Units
{
	public sealed class edblocal
	{
		private static class TypeReferences
		{
			private static TEDBTableFileBuffer TEDBTableFileBuffer;
			private static TEDBTableFileBuffer[] TEDBTableFileBuffers;
			private static TEDBWriteBehavior TEDBWriteBehavior;
			private static TEDBTableFileManager TEDBTableFileManager;
			
			private static TEDBRowsetRowValues TEDBRowsetRowValues;
			private static TEDBRowsetRow TEDBRowsetRow;
			private static TEDBRowsetManager TEDBRowsetManager;
			private static TEDBRowsetNavigator TEDBRowsetNavigator;
			
			private static TEDBIndexKeyValue TEDBIndexKeyValue;
			private static TEDBIndexKeyValues TEDBIndexKeyValues;
			private static TEDBIndexKey TEDBIndexKey;
			private static TEDBIndexPage TEDBIndexPage;
			private static TEDBIndexHeader TEDBIndexHeader;
			private static TEDBIndexHeader[] TEDBIndexHeaders;
			private static TEDBIndexManager TEDBIndexManager;
			private static TEDBIndexLevel TEDBIndexLevel;
			private static TEDBIndexLevel[] TEDBIndexLevels;
			private static TEDBContainedIndexKeyValues TEDBContainedIndexKeyValues;
			private static TEDBIndexNavigator TEDBIndexNavigator;
			
			private static TEDBBlobBlock TEDBBlobBlock;
			private static TEDBBlobManager TEDBBlobManager;
			private static TEDBReplicationBlock TEDBReplicationBlock;
			private static TEDBReplicationManager TEDBReplicationManager;
			private static TEDBRowValuesValue TEDBRowValuesValue;
			
			private static TEDBStatementEvaluator TEDBStatementEvaluator;
			private static TEDBStatementEvaluator[] TEDBStatementsTable, TEDBDDLStatementsTable;
			private static TEDBVariableValue TEDBVariableValue;
			private static TEDBEvaluatorContext TEDBEvaluatorContext;
			private static TEDBDatabaseEvaluator TEDBDatabaseEvaluator;
			
			private static TEDBSchemaObjectManager TEDBSchemaObjectManager;
			private static TEDBSchemaObjectManager[] TEDBSchemaObjectManagersArray;
			private static TEDBSchemaObjectManagers TEDBSchemaObjectManagers;
			private static TEDBVirtualTableEvaluator TEDBVirtualTableEvaluator;
			private static TEDBTableOperation TEDBTableOperation;
			private static TEDBVirtualTableManager TEDBVirtualTableManager;
			private static TEDBTableManager[] TEDBReferencedTableManagers;
			private static TEDBIndexNavigator[] TEDBIndexNavigators;
			private static TEDBIndexKeyValues[] TEDBIndexKeyValuesArray;
			private static TEDBTableManager TEDBTableManager;
			private static TEDBTableManagers TEDBTableManagers;
			private static TEDBViewManager TEDBViewManager;
			private static TEDBViewManagers TEDBViewManagers;
			private static TEDBRoutineManager TEDBRoutineManager;
			private static TEDBRoutineManagers TEDBRoutineManagers;
			
			private static TEDBDatabaseLockManager TEDBDatabaseLockManager;
			private static TEDBCatalogManager TEDBCatalogManager;
			private static TEDBLocalDatabaseManager TEDBLocalDatabaseManager;
			private static TEDBConfigLockManager TEDBConfigLockManager;
			private static TEDBConfigManager TEDBConfigManager;
			private static TEDBLocalLogManager TEDBLocalLogManager;
			private static TEDBBackup TEDBBackup;
			private static TEDBLocalDatabaseManager[] TEDBLocalDatabaseManagers;
			private static edbconfig.TEDBUser[] TEDBCachedUsers;
			private static TEDBLocalSessionEngineManagerSettings TEDBLocalSessionEngineManagerSettings;
			
			private static TEDBLock TEDBLock;
			private static TEDBLock[] TEDBLocks;
			private static TEDBLocalSessionManager TEDBLocalSessionManager;
			
			private static TEDBFilterRowsetNavigator TEDBFilterRowsetNavigator;
			private static TEDBFilterIndexNavigator TEDBFilterIndexNavigator;
			private static TEDBFilterIndexNavigator[] TEDBFilterIndexNavigators;
			private static TEDBLocalFilter TEDBLocalFilter;
			private static TEDBFilterExpr TEDBFilterExpr;
			private static TEDBExprFilter TEDBExprFilter;
			private static TEDBQueryFilterExpr TEDBQueryFilterExpr;
			private static TEDBQueryFilter TEDBQueryFilter;
			private static TEDBRangeFilter TEDBRangeFilter;
			private static TEDBSequenceRangeFilter TEDBSequenceRangeFilter;
			private static TEDBLocalFilter[] TEDBLocalFilters;
			
			private static TEDBCursorRowsetNavigator TEDBCursorRowsetNavigator;
			private static TEDBMappedColumns TEDBMappedColumns;
			private static TEDBLocalCursorRow TEDBLocalCursorRow;
			private static TEDBViewManager[] TEDBReferencedViewManagers;
			private static TEDBLocalCursor TEDBLocalCursor;
			private static TEDBLocalQueryCursor TEDBLocalQueryCursor;
			private static TEDBCursorValue TEDBCursorValue;
			private static TEDBCursorIndexNavigator TEDBCursorIndexNavigator;
			private static TEDBCursorIndexNavigator[] TEDBCursorIndexNavigators;
			private static TEDBIndexedLocalCursor TEDBIndexedLocalCursor;
			private static TEDBIndexedLocalQueryCursor TEDBIndexedLocalQueryCursor;
			
			private static TEDBExecutionManager TEDBExecutionManager;
			private static TEDBQueryResultTableManager TEDBQueryResultTableManager;
			private static TEDBReferencedTableManagerEvent TEDBReferencedTableManagerEvent;
			private static TEDBQueryManager TEDBQueryManager;
			private static TEDBViewQueryManager TEDBViewQueryManager;
			private static TEDBQueryManagerValue TEDBQueryManagerValue;
			private static TEDBQueryValue TEDBQueryValue;
			private static TEDBInsertManager TEDBInsertManager;
			private static TEDBUpdateManager TEDBUpdateManager;
			private static TEDBDeleteManager TEDBDeleteManager;
			private static TEDBRoutineRefValue TEDBRoutineRefValue;
			private static TEDBStatementValue TEDBStatementValue;
			private static TEDBDatabaseStatement TEDBDatabaseStatement;
			private static TEDBLocalStatementManager TEDBLocalStatementManager;
			private static TEDBLocalProcedureManager TEDBLocalProcedureManager;
			
			private static TEDBDatabaseScript TEDBDatabaseScript;
			private static TEDBLocalScriptManager TEDBLocalScriptManager;
		}
		
		/// <summary>
		/// 16 * 1024 = 16384 fits ushort, whose maximum is 65535. The system variant is 1 * 1024 =
		/// 1024, and the index, BLOB and replication headers below follow the same pair pattern at
		/// 8192, 4096 and 16384.
		/// </summary>
		public const ushort ROWSET_HEADER_SIZE = 16 * 1024;
		public const ushort SYSTEM_ROWSET_HEADER_SIZE = 1 * 1024;
		
		/// <summary>
		/// Distinct byte codes 0 to 3 for a row's state; ROW_VALID is the zero value.
		/// </summary>
		public const byte ROW_VALID = 0;
		public const byte ROW_DELETED = 1;
		public const byte ROW_ERROR = 2;
		public const byte ROW_MODIFIED = 3;
		
		/// <summary>
		/// MIN_ROW_BUFFER_COUNT is ushort because 256 is one past byte's maximum of 255. The growth
		/// step 128 and DEFAULT_MRU_ROWS 8 fit in a byte.
		/// </summary>
		public const ushort MIN_ROW_BUFFER_COUNT = 256;
		public const byte ROW_BUFFER_EXPAND = 128;
		public const byte DEFAULT_MRU_ROWS = 8;
		
		/// <summary>
		/// Page kind codes: BOTH_PAGE 0x03 equals INTERNAL_PAGE | EXTERNAL_PAGE (0x01 | 0x02), and
		/// ROOT_PAGE is 0x00.
		/// </summary>
		public const byte ROOT_PAGE = 0x00;
		public const byte INTERNAL_PAGE = 0x01;
		public const byte EXTERNAL_PAGE = 0x02;
		public const byte BOTH_PAGE = 0x03;
		
		public const byte KEY_ROWCOUNTS_EXPAND = 32;
		
		public const ushort INDEX_HEADER_SIZE = 8 * 1024;
		public const ushort SYSTEM_INDEX_HEADER_SIZE = 1 * 1024;
		
		/// <summary>
		/// The index minimum, growth step and MRU count (8, 4, 4) are smaller than the row, BLOB
		/// and replication triples (256/128/8, 64/32/8, 64/32/8).
		/// </summary>
		public const byte MIN_INDEX_BUFFER_COUNT = 8;
		public const byte INDEX_BUFFER_EXPAND = 4;
		public const byte DEFAULT_MRU_PAGES = 4;
		
		public const ushort BLOB_HEADER_SIZE = 4 * 1024;
		public const ushort SYSTEM_BLOB_HEADER_SIZE = 1 * 1024;
		
		public const byte MIN_BLOB_BUFFER_COUNT = 64;
		public const byte BLOB_BUFFER_EXPAND = 32;
		public const byte DEFAULT_MRU_BLOCKS = 8;
		
		public const ushort REPLICATE_HEADER_SIZE = 16 * 1024;
		public const ushort SYSTEM_REPLICATE_HEADER_SIZE = 1 * 1024;
		
		public const byte MIN_REPL_BUFFER_COUNT = 64;
		public const byte REPL_BUFFER_EXPAND = 32;
		public const byte DEFAULT_MRU_REPLBLOCKS = 8;
		
		/// <summary>
		/// Log entry codes 1 to 4, with no zero value.
		/// </summary>
		public const byte LOG_ROWCOLUMNS = 1;
		public const byte LOG_INSERTROW = 2;
		public const byte LOG_UPDATEROW = 3;
		public const byte LOG_DELETEROW = 4;
		
		/// <summary>
		/// 1 * 1024 * 1024 = 1048576 is beyond ushort's range, so a uint holds it.
		/// </summary>
		public const uint MAX_WRITE_SIZE = 1 * 1024 * 1024;
		
		/// <summary>
		/// Each manager list pairs a starting count with an equal growth step: 16 for routines, 32
		/// for tables, 8 for views and 8 for databases.
		/// </summary>
		public const byte DEFAULT_ROUTINE_MGR_COUNT = 16;
		public const byte ROUTINE_MGR_EXPAND_COUNT = 16;
		
		public const byte DEFAULT_TABLE_MGR_COUNT = 32;
		public const byte TABLE_MGR_EXPAND_COUNT = 32;
		
		public const byte DEFAULT_VIEW_MGR_COUNT = 8;
		public const byte VIEW_MGR_EXPAND_COUNT = 8;
		
		public const byte DEFAULT_DATABASE_MGR_COUNT = 8;
		public const byte DATABASE_MGR_EXPAND_COUNT = 8;
		
		public const byte MAX_LOGIN_ATTEMPTS = 3;
		
		/// <summary>
		/// Lock kind codes 1 to 4, with no zero value. LOCKS_EXPAND_COUNT needs ushort because 256
		/// exceeds a byte.
		/// </summary>
		public const byte SHARED_LOCK = 1;
		public const byte EXCLUSIVE_LOCK = 2;
		public const byte TRANS_LOCK = 3;
		public const byte ROW_LOCK = 4;
		public const ushort LOCKS_EXPAND_COUNT = 256;
		
		public const byte FILTER_EXPAND_COUNT = 8;
		
		/// <summary>
		/// Carriage return followed by line feed.
		/// </summary>
		public const string CRLF = "\r\n";
		
		/// <summary>
		/// 256 again, so it is ushort, as LOCKS_EXPAND_COUNT is.
		/// </summary>
		public const ushort ROW_LOCK_EXPAND_COUNT = 256;
		
		/// <summary>
		/// 64 * 1024 = 65536 is one past ushort's maximum, so a ushort constant could not hold it
		/// and these chunk sizes are uint. MAX_CHUNK_SIZE is 256 * 1024 = 262144, four stream
		/// chunks.
		/// </summary>
		public const uint STREAM_CHUNK_SIZE = 64 * 1024;
		public const uint MAX_CHUNK_SIZE = 256 * 1024;
		
		/// <summary>
		/// PLAN_LENGTH is 80. The two separators are single characters: '=' for major and '-' for
		/// minor.
		/// </summary>
		public const byte PLAN_LENGTH = 80;
		public const char MAJOR_PLAN_SEPARATOR = '=';
		public const char MINOR_PLAN_SEPARATOR = '-';
		
		public const byte MAX_VIEW_NESTING = 6;
		public const string RESULT_CURSOR_NAME = "Query";
		
		/// <summary>
		/// BACKUP_BUFFER_SIZE is 65536 and so must be uint. The import and export sizes of 32 *
		/// 1024 = 32768 fit ushort.
		/// </summary>
		public const uint BACKUP_BUFFER_SIZE = 64 * 1024;
		
		public const ushort IMPORT_BUFFER_SIZE = 32 * 1024;
		
		public const ushort EXPORT_BUFFER_SIZE = 32 * 1024;
		
		/// <summary>
		/// Holds the leading dot along with the extension letters.
		/// </summary>
		public const string MODULE_EXTENSION = ".dll";
		
		public const byte REFERENCED_TABLE_EXPAND_COUNT = 16;
		
		/// <summary>
		/// Orders by schema name, then object name, each through CompareString; a non-zero result
		/// stops there, and only a zero falls through to the next key.
		/// </summary>
		public static int CompareSchemaObjectManagers(TEDBSchemaObjectManager SchemaObjectManager, edbconfig.TEDBPrivilegedSchemaObject SchemaObject)
		{
			int Result;
			Result = edbstring.Units.edbstring.CompareString(SchemaObjectManager.SchemaObject.Schema.Name, SchemaObject.Schema.Name);
			if (Result == 0)
			{
				Result = edbstring.Units.edbstring.CompareString(SchemaObjectManager.SchemaObject.Name, SchemaObject.Name);
				if (Result == 0)
				{
					// When names are equal, a difference in either temporary flag decides the
					// order. If the manager's object has Temporary or TemporaryForSession set, it
					// sorts first (-1); otherwise it sorts last (1). Equal flags return 0.
					// Example: a non-temporary manager against a Temporary object of the same name
					// gives 1. Only the manager side is tested, so two objects that are temporary
					// in different ways still give -1.
					if (SchemaObjectManager.SchemaObject.Temporary != SchemaObject.Temporary || SchemaObjectManager.SchemaObject.TemporaryForSession != SchemaObject.TemporaryForSession)
					{
						if (SchemaObjectManager.SchemaObject.Temporary || SchemaObjectManager.SchemaObject.TemporaryForSession)
							Result = -1;
						else
							Result = 1;
					}
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Same pattern for databases: name first, then Temporary alone. A temporary manager sorts
		/// before a permanent database of the same name, giving -1, and the reverse gives 1.
		/// </summary>
		public static int CompareDatabaseManagers(TEDBLocalDatabaseManager DatabaseManager, edbconfig.TEDBDatabaseContainer Database)
		{
			int Result;
			Result = edbstring.Units.edbstring.CompareString(DatabaseManager.Database.Name, Database.Name);
			if (Result == 0)
			{
				if (DatabaseManager.Database.Temporary != Database.Temporary)
				{
					if (DatabaseManager.Database.Temporary)
						Result = -1;
					else
						Result = 1;
				}
				
			}
			return Result;
		}
		
		/// <summary>
		/// Compares Number with BufferNum using &lt; and &gt; instead of subtraction, so the result
		/// stays within -1..1. Number - BufferNum would overflow for cases such as int.MinValue -
		/// 1. Example: Number 5 against 7 gives -1, and 7 against 7 gives 0.
		/// </summary>
		public static int CompareBufferNumbers(TEDBTableFileBuffer BufferToCompare, int BufferNum)
		{
			int Result;
			Result = 0;
			if (BufferToCompare.Number < BufferNum)
				Result = -1;
			else if (BufferToCompare.Number > BufferNum)
				Result = 1;
			return Result;
		}
	}
}
