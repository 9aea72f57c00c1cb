/*
 * Holds the compile-time constants shared by the local engine and two static helpers. The
 * constants cover buffer sizes and growth steps, page kinds, lock kinds, filter execution modes
 * and log operation codes. One helper joins key values into a comma list; the other orders table
 * file buffers by number for binary searches. The static constructor runs the type initializers of
 * the listed engine types in a fixed order and then calls Initialize. Constants are copied into
 * callers at compile time, so reading one does not trigger that constructor. The second namespace
 * declares the evaluator's control and notification delegates, its run-state and breakpoint enums,
 * and small constant classes for blob blocks and row reads.
 */
namespace Evberel.TelriTia.Data.Engine.Units {
	using System;
	using System.Runtime.CompilerServices;
	using IO = System.IO;

	public sealed class edblocal {
		//***********************************************************************
		//*
		//* Constants
		//*
		//***********************************************************************

		public const ushort ROWSET_HEADER_SIZE = 16384;
		/// <summary>
		/// Every constant in this class is a const, so its value is copied into each caller when
		/// that caller is compiled, and changing one means rebuilding every assembly that uses it.
		/// The declared type also bounds the value: byte up to 255 and ushort up to 65535, so 16384
		/// and 1024 fit this ushort.
		/// </summary>
		public const ushort SYSTEM_ROWSET_HEADER_SIZE = 1024;
		public const byte BUCKET_BUFFER_EXPAND = 8;
		public const byte WRITE_BUFFER_EXPAND = 128;
		/// <summary>
		/// MIN_ROW_BUFFER_COUNT (64) and ROW_BUFFER_EXPAND (128) are separate values, and both are
		/// bytes, so neither can be raised past 255 without changing its type.
		/// </summary>
		public const byte MIN_ROW_BUFFER_COUNT = 64;
		public const byte ROW_BUFFER_EXPAND = 128;
		/// <summary>
		/// The page kinds run from 0 to 3. BOTH_PAGE equals INTERNAL_PAGE | EXTERNAL_PAGE (1 | 2 =
		/// 3), and ROOT_PAGE is 0, the value of a zeroed byte.
		/// </summary>
		public const byte ROOT_PAGE = 0;
		public const byte INTERNAL_PAGE = 1;
		public const byte EXTERNAL_PAGE = 2;
		public const byte BOTH_PAGE = 3;
		public const byte KEY_ROWCOUNTS_EXPAND = 64;
		public const ushort INDEX_HEADER_SIZE = 8192;
		public const ushort SYSTEM_INDEX_HEADER_SIZE = 1024;
		public const byte MIN_INDEX_BUFFER_COUNT = 8;
		public const byte INDEX_BUFFER_EXPAND = 8;
		public const ushort BLOB_HEADER_SIZE = 4096;
		public const ushort SYSTEM_BLOB_HEADER_SIZE = 1024;
		public const byte MIN_BLOB_BUFFER_COUNT = 32;
		public const byte BLOB_BUFFER_EXPAND = 64;
		public const ushort PUBLISH_HEADER_SIZE = 16384;
		public const ushort SYSTEM_PUBLISH_HEADER_SIZE = 1024;
		public const byte MIN_PUBLISH_BUFFER_COUNT = 128;
		public const byte PUBLISH_BUFFER_EXPAND = 64;
		/// <summary>
		/// The log operation codes are 1 to 3, with none at 0, so a zeroed byte matches no
		/// operation.
		/// </summary>
		public const byte LOG_INSERTROW = 1;
		public const byte LOG_UPDATEROW = 2;
		public const byte LOG_DELETEROW = 3;
		public const uint LOAD_BUFFER_SIZE = 64 * 1024; // 64k
		public const uint SAVE_BUFFER_SIZE = 64 * 1024; // 64k
		/// <summary>
		/// MAX_WRITE_SIZE is 1024 * 1024 = 1048576 bytes, sixteen times the 65536-byte load and
		/// save buffers.
		/// </summary>
		public const uint MAX_WRITE_SIZE = 1024 * 1024;
		/// <summary>
		/// These three ushort limits all equal 4096, well inside the type's 65535 ceiling.
		/// </summary>
		public const ushort MAX_ROUTINE_MGR_COUNT = 4096;
		public const ushort MAX_TABLE_MGR_COUNT = 4096;
		public const ushort MAX_VIEW_MGR_COUNT = 4096;
		public const byte MAX_LOGIN_ATTEMPTS = 3;
		/// <summary>
		/// The lock kinds are six distinct values from 1 to 6, and none is 0.
		/// </summary>
		public const byte SHARED_LOCK = 1;
		public const byte EXCLUSIVE_LOCK = 2;
		public const byte READ_LOCK = 3;
		public const byte WRITE_LOCK = 4;
		public const byte TRANS_LOCK = 5;
		public const byte ROW_LOCK = 6;
		public const ushort LOCKS_EXPAND_COUNT = 256;
		public const ushort STATISTICS_EXPAND_COUNT = 256;
		public const ushort AGGREGATE_VALUES_EXPAND = 256;
		public const ushort FILTER_USER_HANDLE = 9999;
		public const byte FILTER_EXPAND_COUNT = 8;
		public const byte FILTER_AUTORANGE_PERCENT = 1;
		/// <summary>
		/// Both percentages are doubles: 0.75 lies below 1.0 and 1.1 lies above it.
		/// FILTER_AUTORANGE_PERCENT, by contrast, is a byte holding 1.
		/// </summary>
		public const double FILTER_NOINDEX_PERCENT = 0.75;
		public const double FILTER_ALWAYSINDEX_PERCENT = 1.1;
		/// <summary>
		/// The four execution modes are distinct values from 0 to 3.
		/// </summary>
		public const byte FILTER_RANGE_EXECUTION = 0;
		public const byte FILTER_EXPR_EXECUTION = 1;
		public const byte FILTER_EXPRRANGE_EXECUTION = 2;
		public const byte FILTER_SEQRANGE_EXECUTION = 3;
		/// <summary>
		/// The LIKE pair and the CONTAINS pair reuse the same values, 0 and 1, so a stored value
		/// has meaning only together with which of the two pairs it belongs to.
		/// </summary>
		public const byte FILTER_LIKE_UNOPTIMIZED = 0;
		public const byte FILTER_LIKE_OPTIMIZED = 1;
		public const byte FILTER_CONTAINS_UNOPTIMIZED = 0;
		public const byte FILTER_CONTAINS_OPTIMIZED = 1;

		// ANSI CRLF
		public const string CRLF = "\r\n";
		public const ushort ROW_LOCK_EXPAND_COUNT = 256;
		public const uint STREAM_BUFFER_SIZE = 64 * 1024; // 64k
		/// <summary>
		/// MAX_STREAM_BUFFER_SIZE is 256 * 1024 = 262144 bytes, four times STREAM_BUFFER_SIZE.
		/// </summary>
		public const uint MAX_STREAM_BUFFER_SIZE = 256 * 1024; // 256k
		/// <summary>
		/// An explicit cast of a constant is checked at compile time. If this value or
		/// MAX_VIEW_NESTING were raised past 255, the build would fail rather than the value
		/// wrapping.
		/// </summary>
		public const byte PLAN_LENGTH = (byte)(80);
		public const char MAJOR_PLAN_SEPARATOR = '=';
		public const char MINOR_PLAN_SEPARATOR = '-';
		public const byte MAX_VIEW_NESTING = (byte)(6);
		public const uint BACKUP_BUFFER_SIZE = 64 * 1024; // 64k
		public const uint IMPORT_BUFFER_SIZE = 64 * 1024; // 64k
		public const uint EXPORT_BUFFER_SIZE = 64 * 1024; // 64k
		public const uint COPY_BUFFER_SIZE = 64 * 1024; // 64k

		// The file extension for EDB external modules
		public const string MODULE_EXTENSION = ".dll";
		public const byte REFERENCED_TABLE_EXPAND_COUNT = 16;

		// Result cursor name
		public const string RESULT_CURSOR_NAME = "Query";
		/// <summary>
		/// DEFAULT_PLAN_CAPACITY is 2048 as a ushort.
		/// </summary>
		public const ushort DEFAULT_PLAN_CAPACITY = 2048;

		// Maximum flush size of the result row buffer
		public const uint MAX_RESULT_ROW_BUFFER_SIZE = 1024 * 1024;
		// Maximum flush size of the result index buffer(s)
		public const uint MAX_RESULT_INDEX_BUFFER_SIZE = 2048 * 1024;
		// Maximum flush size of the result blob buffer
		public const uint MAX_RESULT_BLOB_BUFFER_SIZE = 2048 * 1024;
		// Maximum number of rows to buffer before flushing
		public const uint MAX_RESULT_FLUSH_COUNT = 64 * 1024;

		// Cache session name
		public const string CACHE_SESSION_NAME = "CacheManager";
		// Cache session description
		public const string CACHE_SESSION_DESC = "Cache Manager Session";
		//***********************************************************************
		//*
		//* Constructors/Destructors
		//*
		//***********************************************************************

		static edblocal() {
			// RuntimeHelpers.RunClassConstructor runs a type's static initializer only if it has
			// not run yet, so each line either initializes that type now, in the listed order, or
			// does nothing. Reordering the lines can change which static state already exists when
			// a later type's initializer runs.
			RuntimeHelpers.RunClassConstructor (typeof (Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbtype).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcommon).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbconfig).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbfilemgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbobjmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edblockmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edblogmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbenginemgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbsessionmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbdbmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcursor).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbstmtmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbprocmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbscriptmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcompressmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbexpr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbeval).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbvalue).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbrow).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbnavigate).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbstring).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edberror).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbparam).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbstoremgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbconsts).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbfunc).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbdatetime).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbmath).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbenv).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbversion).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbtypefunc).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcommsmgr).TypeHandle);
			// Initialize comes last, so it runs only after every listed type has been initialized.
			Initialize();
		}
		/// <summary>
		/// Joins the AsString text of each item with a comma and no spaces or quoting. Items 5, A
		/// and 7 give "5,A,7", a single item gives its text alone, and an empty list gives an empty
		/// string. A value whose text contains a comma cannot be told apart from two values.
		/// </summary>
		public static string KeyValuesAsString(TEDBKeyValues KeyValues) {

			int i, LIterate;
			string result;
			System.Text.StringBuilder KeyValuesDesc = new System.Text.StringBuilder();
			try {
				int tmp0 = (int)(0);
				// With Count 0, LIterate is -1, which is below i = 0, so the loop is skipped.
				// Otherwise the increment makes LIterate equal Count, an exclusive end: for Count
				// 3 the loop runs for i = 0, 1 and 2.
				LIterate = KeyValues.Count - 1;
				i = tmp0;
				if (LIterate >= i) {
					LIterate++;
					do {
						// The comma goes before every item except the first, so no comma is left
						// at the end.
						if (i > 0) {
							KeyValuesDesc.Append (',');
						}
						KeyValuesDesc.Append (KeyValues.Items[i].AsString);
						i = i + 1;
					}
					while (i != LIterate);
				}
				// The result is taken inside try, before the finally block releases the builder.
				result = KeyValuesDesc.ToString ();
			}
			finally {
				// A ref parameter of type object cannot take a StringBuilder variable directly, so
				// the builder is copied into an object local, passed by ref, and the result is
				// cast back.
				object __LocalizedObject0 = (Object)KeyValuesDesc;
				edbcommon.FreeAndNil (ref __LocalizedObject0);
				KeyValuesDesc = (System.Text.StringBuilder)__LocalizedObject0;
			}
			return result;
		}
		/// <summary>
		/// The static constructor calls this once, after the listed types are initialized, and it
		/// calls the runtime System type's Randomize. The method is public, so it can also be
		/// called again later.
		/// </summary>
		public static void Initialize() {
			Borland.Delphi.Units.System.Randomize ();
		}
		/// <summary>
		/// Orders a cached buffer against a buffer number for the binary searches of the table
		/// file managers: -1 when the buffer comes first, 1 when it comes after, 0 for the same
		/// number.
		/// </summary>
		public static int CompareBufferNumbers(TEDBTableFileBuffer BufferToCompare, int BufferNum) {
			// Result starts at 0, so equal numbers fall through both tests. Using comparisons
			// instead of returning a difference means extreme ints such as int.MinValue cannot
			// overflow the sign. For example, Number 4 against BufferNum 9 gives -1.
			int Result = 0;
			if (BufferToCompare.Number < BufferNum)
				Result = -1;
			else if (BufferToCompare.Number > BufferNum)
				Result = 1;
			return Result;
		}

		/// <summary>
		/// Declares a field of each listed engine type, including array forms such as
		/// TEDBTableFileBuffer[]. Being private and nested, it is reachable only from edblocal.
		/// </summary>
		private sealed class UnitTypes {
			private TEDBTableFileBuffer TEDBTableFileBuffer;
			private TEDBTableFileBuffer[] TEDBTableFileBuffers;
			private TEDBTableFileBufferBucket TEDBTableFileBufferBucket;
			private TEDBTableFileBufferBucket[] TEDBTableFileBufferBuckets;
			private TEDBWriteBehavior TEDBWriteBehavior;
			private TEDBTableFileManager TEDBTableFileManager;
			private TEDBRowsetRowValues TEDBRowsetRowValues;
			private TEDBRowsetRow TEDBRowsetRow;
			private TEDBRowsetManager TEDBRowsetManager;
			private TEDBRowsetNavigator TEDBRowsetNavigator;
			private TEDBIndexKeyValue TEDBIndexKeyValue;
			private TEDBIndexKeyValues TEDBIndexKeyValues;
			private TEDBIndexKey TEDBIndexKey;
			private TEDBIndexPage TEDBIndexPage;
			private TEDBIndexHeader TEDBIndexHeader;
			private TEDBIndexHeader[] TEDBIndexHeaders;
			private TEDBIndexManager TEDBIndexManager;
			private TEDBIndexLevel TEDBIndexLevel;
			private TEDBIndexLevel[] TEDBIndexLevels;
			private TEDBContainedIndexKeyValue TEDBContainedIndexKeyValue;
			private TEDBContainedIndexKeyValues TEDBContainedIndexKeyValues;
			private TEDBIndexNavigator TEDBIndexNavigator;
			private TEDBBlobBlock TEDBBlobBlock;
			private TEDBBlobManager TEDBBlobManager;
			private TEDBPublishedUpdatesBlock TEDBPublishedUpdatesBlock;
			private TEDBPublishedUpdatesManager TEDBPublishedUpdatesManager;
			private TEDBRoutineParamValue TEDBRoutineParamValue;
			private TEDBRoutineParamReferenceValue TEDBRoutineParamReferenceValue;
			private TEDBDynamicParamValue TEDBDynamicParamValue;
			private TEDBDynamicParamReferenceValue TEDBDynamicParamReferenceValue;
			private TEDBRowVariableValue TEDBRowVariableValue;
			private TEDBRowValueValue TEDBRowValueValue;
			private TEDBColumnReferenceValue TEDBColumnReferenceValue;
			private TEDBSelectColumnReferenceValue TEDBSelectColumnReferenceValue;
			private TEDBContainedValue[] TEDBAggregateValuesArray;
			private TEDBAggregateValues TEDBAggregateValues;
			private TEDBAggregateFunctionReferenceValue TEDBAggregateFunctionReferenceValue;
			private TEDBControlEvaluator TEDBControlEvaluator;
			private TEDBControlEvaluator[] TEDBControlTable;
			private TEDBStatementEvaluator TEDBStatementEvaluator;
			private TEDBStatementEvaluator[] TEDBStatementsTable;
			private TEDBStatementEvaluator[] TEDBDDLStatementsTable;
			private TEDBArrayValues TEDBArrayValues;
			private TEDBArrayValuesValue TEDBArrayValuesValue;
			private TEDBArrayValuesReferenceValue TEDBArrayValuesReferenceValue;
			private TEDBArrayElementReferenceValue TEDBArrayElementReferenceValue;
			private TEDBVariableValue TEDBVariableValue;
			private TEDBVariableReferenceValue TEDBVariableReferenceValue;
			private TEDBCursorReferenceValue TEDBCursorReferenceValue;
			private TEDBStatementReferenceValue TEDBStatementReferenceValue;
			private TEDBEvaluationState TEDBEvaluationState;
			private TEDBEvaluatorNotificationEvent TEDBEvaluatorNotificationEvent;
			private TEDBTableOperation TEDBTableOperation;
			private TEDBEvaluatorContext TEDBEvaluatorContext;
			private TEDBLocalExprEvaluator TEDBLocalExprEvaluator;
			private TEDBSchemaObjectManager TEDBSchemaObjectManager;
			private TEDBSchemaObjectManagers TEDBSchemaObjectManagers;
			private TEDBTriggerState TEDBTriggerState;
			private TEDBVirtualTableManager TEDBVirtualTableManager;
			private TEDBIndexNavigator[] TEDBIndexNavigators;
			private TEDBIndexKeyValues[] TEDBIndexKeyValuesArray;
			private TEDBTableManager TEDBTableManager;
			private TEDBTableManagers TEDBTableManagers;
			private TEDBViewManager TEDBViewManager;
			private TEDBViewManagers TEDBViewManagers;
			private TEDBRoutineManager TEDBRoutineManager;
			private TEDBRoutineManagers TEDBRoutineManagers;
			private TEDBDatabaseLockManager TEDBDatabaseLockManager;
			private TEDBCatalogManager TEDBCatalogManager;
			private TEDBLocalDatabaseManager TEDBLocalDatabaseManager;
			private TEDBConfigLockManager TEDBConfigLockManager;
			private TEDBConfigManager TEDBConfigManager;
			private TEDBLocalLogManager TEDBLocalLogManager;
			private TEDBLocalStoreManager TEDBLocalStoreManager;
			private TEDBUser[] TEDBCachedUsers;
			private TEDBLocalSessionEngineManagerSettings TEDBLocalSessionEngineManagerSettings;
			private TEDBLock TEDBLock;
			private TEDBLock[] TEDBLocks;
			private TEDBStatistics TEDBStatistics;
			private TEDBStatistics[] TEDBStatisticsArray;
			private TEDBLocalSessionManager TEDBLocalSessionManager;
			private TEDBCachedUpdatesSessionManager TEDBCachedUpdatesSessionManager;
			private TEDBCachedUpdatesManager TEDBCachedUpdatesManager;
			private TEDBFilterRowsetNavigator TEDBFilterRowsetNavigator;
			private TEDBFilterIndexNavigator TEDBFilterIndexNavigator;
			private TEDBFilterIndexNavigator[] TEDBFilterIndexNavigators;
			private TEDBLocalFilter TEDBLocalFilter;
			private TEDBFilterExpr TEDBFilterExpr;
			private TEDBExprFilter TEDBExprFilter;
			private TEDBQueryFilterExpr TEDBQueryFilterExpr;
			private TEDBQueryFilter TEDBQueryFilter;
			private TEDBRangeFilter TEDBRangeFilter;
			private TEDBExprRangeFilter TEDBExprRangeFilter;
			private TEDBSeqRangeFilter TEDBSeqRangeFilter;
			private TEDBCursorRowsetNavigator TEDBCursorRowsetNavigator;
			private TEDBViewManager[] TEDBReferencedViewManagers;
			private TEDBCursorIndexNavigator TEDBCursorIndexNavigator;
			private TEDBCursorIndexNavigator[] TEDBCursorIndexNavigators;
			private TEDBLocalFilter[] TEDBLocalFiltersArray;
			private TEDBLocalFilters TEDBLocalFilters;
			private TEDBLocalCursor TEDBLocalCursor;
			private TEDBCursorValue TEDBCursorValue;
			private TEDBIndexedLocalCursor TEDBIndexedLocalCursor;
			private TEDBExecutionManager TEDBExecutionManager;
			private TEDBQueryResultTableManager TEDBQueryResultTableManager;
			private TEDBTableManager[] TEDBReferencedTableManagers;
			private TEDBReferencedTableManagerEvent TEDBReferencedTableManagerEvent;
			private TEDBQueryManager TEDBQueryManager;
			private TEDBViewQueryManager TEDBViewQueryManager;
			private TEDBQueryManagerValue TEDBQueryManagerValue;
			private TEDBQueryValue TEDBQueryValue;
			private TEDBInsertManager TEDBInsertManager;
			private TEDBUpdateManager TEDBUpdateManager;
			private TEDBDeleteManager TEDBDeleteManager;
			private TEDBRoutineValue TEDBRoutineValue;
			private TEDBStatementValue TEDBStatementValue;
			private TEDBDatabaseStatement TEDBDatabaseStatement;
			private TEDBLocalStatementManager TEDBLocalStatementManager;
			private TEDBLocalProcedureManager TEDBLocalProcedureManager;
			private TEDBDatabaseScript TEDBDatabaseScript;
			private TEDBScriptDebugThread TEDBScriptDebugThread;
			private TEDBBreakpointAction TEDBBreakpointAction;
			private TEDBLocalScriptManager TEDBLocalScriptManager;
		}
	}
}

namespace Evberel.TelriTia.Data.Engine {
	/// <summary>
	/// Handler of one control statement (BEGIN, IF, WHILE, SET ...) in the evaluator's control
	/// table. It returns null when execution goes on, or the control token (LEAVE, RETRY, RAISE
	/// ...) that moves outward.
	/// </summary>
	public delegate TEDBExprToken TEDBControlEvaluator(TEDBExprToken Token);

	/// <summary>
	/// Run state of an evaluation context. esStop ends the whole evaluation, as when a debugged
	/// script is stopped.
	/// </summary>
	public enum TEDBEvaluationState : byte {
		/// <summary>
		/// esRun is 0, the enum's default, so a newly declared or zeroed TEDBEvaluationState reads
		/// as running.
		/// </summary>
		esRun = 0,
		esStop = 1
	}

	/// <summary>
	/// Raised for each token that is evaluated, and with the exception when one occurs; a
	/// debugger uses it to pause on steps and breakpoints.
	/// </summary>
	public delegate void TEDBEvaluatorNotificationEvent(TEDBExprToken Token, object Exception);

	/// <summary>
	/// What a breakpoint call does with the breakpoint of a line: set it, clear it, or only report
	/// whether it is set.
	/// </summary>
	public enum TEDBBreakpointAction : byte {
		/// <summary>
		/// baSet is 0, the default value of this enum.
		/// </summary>
		baSet = 0,
		baClear = 1,
		baStatus = 2
	}

	/// <summary>
	/// Kinds of blob block, as the byte BlockType of a blob block: the first block of a blob
	/// carries its header, the following ones only data.
	/// </summary>
	public static class TEDBBlockType {
		/// <summary>
		/// These are byte constants rather than an enum, so they compare directly with a byte
		/// BlockType without a cast.
		/// </summary>
		public const byte btBlobData = 0;
		public const byte btBlobStart = 1;
	}

	/// <summary>
	/// How a table manager's GetRow reads a row, passed as its Direction. A row read to log its
	/// key before a change is read alone, without read-ahead (the direction 0 of READ_CURRENT).
	/// </summary>
	public static class TEDBRowsetGetOptions {
		/// <summary>
		/// An int constant; 0 is also the default of an int, so an unset direction equals roBackup.
		/// </summary>
		public const int roBackup = 0;
	}
}
