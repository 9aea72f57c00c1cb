/*
 * EEDBException is an exception type with read-only properties for an error code, message, line
 * and column, each backed by an internal field. The constructors pass only the message and inner
 * exception to the base class.
 */
using System;
using System.ComponentModel;
using Borland.Delphi;

namespace edberror
{
	[TUnitName("edberror")]
	public class EEDBException : Exception
	{
		/// <summary>
		/// No member of this class assigns these fields, so they keep their defaults (0 or null)
		/// unless other code in the assembly sets them.
		/// </summary>
		internal int FErrorCode = 0;
		internal string FErrorMsg;
		internal int FErrorLine = 0;
		internal int FErrorColumn = 0;

		[Browsable(false)]
		public int ErrorCode
		{
			get
			{
				int Result = FErrorCode;
				return Result;
			}
		}

		[Browsable(false)]
		public string ErrorMsg
		{
			get
			{
				string Result = FErrorMsg;
				return Result;
			}
		}

		[Browsable(false)]
		public int ErrorLine
		{
			get
			{
				int Result = FErrorLine;
				return Result;
			}
		}

		[Browsable(false)]
		public int ErrorColumn
		{
			get
			{
				int Result = FErrorColumn;
				return Result;
			}
		}

        public EEDBException()
        {
        }
        public EEDBException(string message)
            : base(message)
        {
        }
        public EEDBException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
	}
}
