/*
 * Defines an exception type with the three usual constructors, plus a nested Meta class that keeps
 * one shared instance recording this exception's type handle and builds new exceptions through
 * virtual CreateInstance overloads that mirror those constructors.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine
{
		[TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
		public class EEDBAbortException : System.Exception
		{
			static EEDBAbortException()
			{
				// Forces the edbcommon unit's static constructor to run before this exception type
				// is first used.
				RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommon).TypeHandle);
			}

			public EEDBAbortException() : base()
			{
			}
			public EEDBAbortException(string message) : base(message)
			{
			}
			public EEDBAbortException(string message, System.Exception innerException) : base(message, innerException)
			{
			}
			[ComVisible(false),CLSCompliant(false)]
			public class Meta : g
			{
				static public Meta Instance;

				public Meta() : base()
				{
					FInstanceTypeHandle = (typeof(EEDBAbortException).TypeHandle);
				}

				static Meta()
				{
					Instance = new Meta();
					// Instance is assigned first, so it is already set when the exception's class
					// constructor runs.
					RuntimeHelpers.RunClassConstructor(typeof(EEDBAbortException).TypeHandle);
				}

				public virtual object CreateInstance()
				{ object result;
					// Returned as object, so callers must cast to use the exception.
					result = new EEDBAbortException();
					return result;
				}

				public virtual object CreateInstance(string message)
				{ object result;
					result = new EEDBAbortException(message);
					return result;
				}

				public virtual object CreateInstance(string message, System.Exception innerException)
				{ object result;
					result = new EEDBAbortException(message, innerException);
					return result;
				}
			} // Meta

		} // EEDBAbortException
} // Evberel
