/*
 * Wraps a failure in a DbException so callers of the data provider can catch it as a standard
 * ADO.NET error, while the engine-level details stay on InnerException. ErrorCode, ErrorMsg,
 * ErrorLine and ErrorColumn each check whether the inner exception is an Engine.EEDBException and
 * copy its value from it. When it is not, each returns a fixed default. The nested meta class
 * builds instances through CreateInstance.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data
{
	[Serializable]
	[TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBException: DbException
	{
		/// <summary>
		/// Protected internal, so only this assembly or a subclass can raise it; Msg and Inner go
		/// straight to DbException.
		/// </summary>
		protected internal EDBException(string Msg, Exception Inner)
			: base(Msg, Inner)
		{}

		public override int ErrorCode
		{
			get
			{
				int Result;
				// Overrides DbException.ErrorCode; a non-engine inner exception and a null
				// InnerException both fail the type test and yield 9999.
				if(InnerException is Engine.EEDBException)
				{
					Result = (InnerException as Engine.EEDBException).ErrorCode;
				}
				else
				{
					Result = 9999;
				}
				return Result;
			}
		}

		[Browsable(false)]
		public string ErrorMsg
		{
			get
			{
				string Result;
				// Yields an empty string rather than null when there is no engine exception.
				if(InnerException is Engine.EEDBException)
				{
					Result = (InnerException as Engine.EEDBException).ErrorMsg;
				}
				else
				{
					Result = "";
				}
				return Result;
			}
		}

		[Browsable(false)]
		public int ErrorLine
		{
			get
			{
				int Result;
				// Line and column both fall back to 0 when no engine exception carries a position.
				if(InnerException is Engine.EEDBException)
				{
					Result = (InnerException as Engine.EEDBException).ErrorLine;
				}
				else
				{
					Result = 0;
				}
				return Result;
			}
		}

		[Browsable(false)]
		public int ErrorColumn
		{
			get
			{
				int Result;
				if(InnerException is Engine.EEDBException)
				{
					Result = (InnerException as Engine.EEDBException).ErrorColumn;
				}
				else
				{
					Result = 0;
				}
				return Result;
			}
		}

		#region Constructors (non Delphi)
		[CLSCompliant(false), ComVisible(false)]
		public class EDBExceptionMeta: g
		{
			public static EDBExceptionMeta ClassInstance;

			public EDBExceptionMeta()
			{
				FInstanceTypeHandle = typeof(EDBException).TypeHandle;
			}

			static EDBExceptionMeta()
			{
				ClassInstance = new EDBExceptionMeta();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EDBException).TypeHandle);
			}

			protected internal virtual object CreateInstance(
				string Msg,
				Exception Inner) { return new EDBException(Msg, Inner); }
		}
		#endregion Constructors (non Delphi)

		#region Class Constructor
		static EDBException()
		{
			// Forces initialization of Evberel.TelriTia.Data.main unit.
			RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		#endregion Class Constructor
	}
}
