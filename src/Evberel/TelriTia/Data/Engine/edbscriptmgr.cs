/*
 * Abstract script manager whose descendants run a script through Execute. It also declares
 * abstract operations for line breakpoints, stepping, pausing, resuming, stopping and reading
 * variables. TEDBVariableData is the record GetVariableData returns for one variable. As with the
 * other managers, parameter values come from descendants and are freed by Dispose. The Want
 * options, debug ones included, are plain stored flags that start false, and ElapsedTime asks the
 * descendant on every read.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using Borland.Delphi;
	using Evberel.TelriTia.Data;
	using Evberel.TelriTia.Data.Engine.Units;

	/**
	 * * TEDBVariableData
	 * */
	[StructLayout(LayoutKind.Auto)]
	public struct TEDBVariableData
	{
		/// <summary>
		/// Auto layout lets the runtime reorder these fields, so the struct cannot be marshaled to
		/// unmanaged code.
		/// </summary>
		public string Name;
		public int VariableType;
		public int Line;
		public int Column;
		public string DataType;
		public int Count;
		public string Value;
	}

	/**
	 * * TEDBScriptManager
	 * */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbscriptmgr")]
	public abstract class TEDBScriptManager : TEDBHandleObject, System.IDisposable
	{
		/// <summary>
		/// Null until a descendant sets it; Dispose frees it.
		/// </summary>
		internal TEDBParamValues FParamValues;
		internal bool FWantProgress;
		internal bool FWantStatusMessages;
		internal bool FWantLogMessages;
		/// <summary>
		/// Stored only; this class never reads the debug flags itself.
		/// </summary>
		internal bool FWantDebug;
		internal bool FWantDebugExceptions;
		protected internal bool Disposed_;
		protected internal abstract TEDBParamValues CreateParamValues();
		protected internal abstract uint GetElapsedTime();
		/// <summary>
		/// CreateParamValues reads the database manager, so each descendant calls it once it has
		/// set its database manager; all Want flags, debug ones included, start false.
		/// </summary>
		public TEDBScriptManager()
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
		public bool WantDebug
		{
			get
			{
				bool result = FWantDebug;
				return result;
			}
			set
			{
				FWantDebug = value;
			}
		}

		[Browsable(false)]
		public bool WantDebugExceptions
		{
			get
			{
				bool result = FWantDebugExceptions;
				return result;
			}
			set
			{
				FWantDebugExceptions = value;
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

		/// <summary>
		/// Breakpoints are addressed by script line number, and the boolean results come from the
		/// descendant.
		/// </summary>
		public abstract bool SetBreakpoint(int LineNumber);
		public abstract bool BreakpointSet(int LineNumber);
		public abstract bool RemoveBreakpoint(int LineNumber);
		public abstract void Debug();
		public abstract TEDBCursor GetDebugCursor();
		public abstract void Pause();
		public abstract void StepOver();
		public abstract void StepInto();
		public abstract void Resume();
		public abstract void Stop();
		/// <summary>
		/// Writes into a list the caller supplies rather than returning a new one.
		/// </summary>
		public abstract void GetVariableNames(TEDBStringsList VariableNames);
		public abstract TEDBVariableData GetVariableData([In] string VariableName);

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class jw : TEDBHandleObject.jd
		{
			public static jw agk;

			public jw()
			{
				// Class record for the abstract script manager. CreateInstance returns null
				// because the type cannot be built.
				FInstanceTypeHandle = typeof(TEDBScriptManager).TypeHandle;
				FClassParent = TEDBHandleObject.jd.afr;
			}

			static jw()
			{
				// Builds the shared record, then runs the manager's static constructor.
				agk = new jw();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBScriptManager).TypeHandle);
			}

			public virtual object CreateInstance()
			{
				object result = null;
				return result;
			}

			/// <summary>
			/// Class-reference constructor of a remote script manager; null here for the abstract
			/// manager.
			/// </summary>
			public virtual object xg(TEDBRemoteDatabaseManager DatabaseManagerToUse, int ServerHandleToUse)
			{
				object result = null;
				return result;
			}
		}
	}
}
