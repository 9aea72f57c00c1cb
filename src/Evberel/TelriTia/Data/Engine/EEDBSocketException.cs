/*
 * Exception type tied to the edbsocket unit, with a nested Meta class whose virtual Create
 * overloads mirror the three constructors. Static constructors make sure edbsocket is initialized
 * before either type is used.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using Evberel.TelriTia.Data.Engine.Units;

	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbsocket")]
	public class EEDBSocketException : Exception
	{
		static EEDBSocketException()
		{
			// RunClassConstructor runs edbsocket's static initializer at most once, so repeated
			// triggers are harmless.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbsocket).TypeHandle);
		}

		public EEDBSocketException() : base()
		{
		}

		public EEDBSocketException(string message) : base(message)
		{
		}

		public EEDBSocketException(string message, Exception innerException) : base(message, innerException)
		{
		}

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class Meta : Borland.Delphi.g
		{
			/// <summary>
			/// Set once by Meta's static constructor and shared thereafter.
			/// </summary>
			public static EEDBSocketException.Meta Instance;

			public Meta() : base()
			{
				this.FInstanceTypeHandle = typeof(EEDBSocketException).TypeHandle;
			}

			static Meta()
			{
				Instance = new EEDBSocketException.Meta();
				// Triggers the exception's static constructor, which in turn initializes
				// edbsocket.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EEDBSocketException).TypeHandle);
			}

			/// <summary>
			/// Each Create overload returns the new exception typed as object, so callers must
			/// cast.
			/// </summary>
			public virtual object Create()
			{
				object exception = new EEDBSocketException();

				return exception;
			}

			public virtual object Create(string message)
			{
				object exception = new EEDBSocketException(message);

				return exception;
			}

			public virtual object Create(string message, Exception innerException)
			{
				object exception = new EEDBSocketException(message, innerException);

				return exception;
			}
		}
	}
}
