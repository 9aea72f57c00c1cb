/*
 * Abstract procedure manager whose descendants run a prepared procedure and return the result of
 * Execute as a cursor. Parameter values come from descendants, and Dispose frees them. The three
 * Want options are plain stored flags that start false and are never read by this class.
 * ElapsedTime asks the descendant again on every read.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.ComponentModel;
	using Borland.Delphi;
	using Evberel.TelriTia.Data;
	using Evberel.TelriTia.Data.Engine.Units;

	/**
	 * * TEDBProcedureManager
	 * */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbprocmgr")]
	public abstract class TEDBProcedureManager : TEDBHandleObject, System.IDisposable
	{
		/// <summary>
		/// Owned by this manager and null until a descendant sets it; Dispose frees it.
		/// </summary>
		internal TEDBParamValues FParamValues;
		internal bool FWantProgress;
		internal bool FWantStatusMessages;
		internal bool FWantLogMessages;
		protected internal bool Disposed_;
		protected internal abstract TEDBParamValues CreateParamValues();
		protected internal abstract uint GetElapsedTime();
		/// <summary>
		/// CreateParamValues reads the database manager, so each descendant calls it once it has
		/// set its database manager; all Want flags start false.
		/// </summary>
		public TEDBProcedureManager()
		{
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
		public uint ElapsedTime
		{
			get
			{
				// Not cached; each read calls the descendant.
				uint result = GetElapsedTime();
				return result;
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class jv : TEDBHandleObject.jd
		{
			public static jv agj;

			/// <summary>
			/// Class record for the abstract procedure manager. CreateInstance returns null because
			/// the type cannot be built.
			/// </summary>
			public jv()
			{
				FInstanceTypeHandle = typeof(TEDBProcedureManager).TypeHandle;
				FClassParent = TEDBHandleObject.jd.afr;
			}

			static jv()
			{
				// Builds the shared record, then runs the manager's static constructor.
				agj = new jv();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBProcedureManager).TypeHandle);
			}

			public virtual object CreateInstance()
			{
				object result = null;
				return result;
			}

			/// <summary>
			/// Class-reference constructor of a local procedure manager; null here for the abstract
			/// manager.
			/// </summary>
			public virtual object xg(TEDBLocalDatabaseManager DatabaseManagerToUse)
			{
				object result = null;
				return result;
			}

			/// <summary>
			/// Class-reference constructor of a remote procedure manager; null here for the
			/// abstract manager.
			/// </summary>
			public virtual object xg(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse)
			{
				object result = null;
				return result;
			}
		}
	}
}
