/*
 * Abstract statement manager whose descendants run a prepared statement through Execute and return
 * a cursor. The Want properties store options, with a live result requested by default and every
 * other option off; this class never reads them itself. The result properties, namely live result,
 * execution plan, affected row count, elapsed time and statement result, go through abstract
 * getters on every read. Their values are therefore whatever the descendant reports at that
 * moment, not stored fields. Parameter values are owned here and freed by Dispose.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.ComponentModel;
	using Borland.Delphi;
	using Evberel.TelriTia.Data;
	using Evberel.TelriTia.Data.Engine.Units;

	/**
	 * * TEDBStatementManager
	 * */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbstmtmgr")]
	public abstract class TEDBStatementManager : TEDBHandleObject, System.IDisposable
	{
		/// <summary>
		/// Null until a descendant sets it; Dispose frees it.
		/// </summary>
		internal TEDBParamValues FParamValues;
		internal bool FWantLiveResult;
		internal bool FWantConstrained;
		internal bool FWantExecutionPlan;
		internal bool FWantProgress;
		internal bool FWantStatusMessages;
		internal bool FWantLogMessages;
		protected internal bool Disposed_;
		protected internal abstract TEDBParamValues CreateParamValues();
		protected internal abstract bool GetLiveResult();
		protected internal abstract string GetExecutionPlan();
		protected internal abstract int GetAffectedRowCount();
		protected internal abstract uint GetElapsedTime();
		protected internal abstract bool GetStmtResult();
		/// <summary>
		/// CreateParamValues reads the database manager, so each descendant calls it once it has
		/// set its database manager.
		/// </summary>
		public TEDBStatementManager()
		{
			// Only WantLiveResult starts true; every other Want flag keeps its default of false.
			FWantLiveResult = true;
		}

		public abstract TEDBCursor Execute();
		public virtual void Dispose()
		{
			// Guarded by Disposed_, so only the first call frees the parameter values.
			if (!Disposed_)
			{
				object o_FParamValues = FParamValues;
				edbcommon.FreeAndNil(ref o_FParamValues);
				FParamValues = o_FParamValues as TEDBParamValues;
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public TEDBParamValues ParamValues
		{
			get
			{
				TEDBParamValues result = FParamValues;
				return result;
			}
		}

		[Browsable(false)]
		public bool WantLiveResult
		{
			get
			{
				bool result = FWantLiveResult;
				return result;
			}
			set
			{
				FWantLiveResult = value;
			}
		}

		[Browsable(false)]
		public bool WantConstrained
		{
			get
			{
				bool result = FWantConstrained;
				return result;
			}
			set
			{
				FWantConstrained = value;
			}
		}

		[Browsable(false)]
		public bool WantExecutionPlan
		{
			get
			{
				bool result = FWantExecutionPlan;
				return result;
			}
			set
			{
				FWantExecutionPlan = value;
			}
		}

		[Browsable(false)]
		public bool WantProgress
		{
			get
			{
				bool result = FWantProgress;
				return result;
			}
			set
			{
				FWantProgress = value;
			}
		}

		[Browsable(false)]
		public bool WantStatusMessages
		{
			get
			{
				bool result = FWantStatusMessages;
				return result;
			}
			set
			{
				FWantStatusMessages = value;
			}
		}

		[Browsable(false)]
		public bool WantLogMessages
		{
			get
			{
				bool result = FWantLogMessages;
				return result;
			}
			set
			{
				FWantLogMessages = value;
			}
		}

		[Browsable(false)]
		public bool LiveResult
		{
			// Reads GetLiveResult, not FWantLiveResult, so it reports the descendant's answer
			// rather than the requested option.
			get
			{
				bool result = GetLiveResult();
				return result;
			}
		}

		[Browsable(false)]
		public string ExecutionPlan
		{
			get
			{
				string result = GetExecutionPlan();
				return result;
			}
		}

		[Browsable(false)]
		public int AffectedRowCount
		{
			get
			{
				// Comes from the descendant on each read; nothing is cached here, and the same
				// holds for the other result properties.
				int result = GetAffectedRowCount();
				return result;
			}
		}

		[Browsable(false)]
		public uint ElapsedTime
		{
			get
			{
				uint result = GetElapsedTime();
				return result;
			}
		}

		[Browsable(false)]
		public bool StmtResult
		{
			get
			{
				bool result = GetStmtResult();
				return result;
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class TEDBStatementManagerClass : TEDBHandleObject.jd
		{
			public static TEDBStatementManagerClass StatementManagerClassInstance;

			/// <summary>
			/// Class record for the abstract statement manager, with the handle-object record as
			/// its parent. CreateInstance returns null because the type cannot be built.
			/// </summary>
			public TEDBStatementManagerClass()
			{
				FInstanceTypeHandle = typeof(TEDBStatementManager).TypeHandle;
				FClassParent = TEDBHandleObject.jd.afr;
			}

			static TEDBStatementManagerClass()
			{
				// Builds the shared record, then runs the manager's static constructor.
				StatementManagerClassInstance = new TEDBStatementManagerClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStatementManager).TypeHandle);
			}

			public virtual object CreateInstance()
			{
				object result = null;
				return result;
			}

			/// <summary>
			/// Class-reference constructor of a remote statement manager; null here for the
			/// abstract manager.
			/// </summary>
			public virtual object CreateObject(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse)
			{
				object result = null;
				return result;
			}
		}
	}
}
