/*
 * Describes the log as a lockable configuration object: read and write locks share one span of
 * 4096 starting at 8194, and the transaction lock takes the single position 8193 just below it. A
 * nested class reference builds instances with or without an owning configuration.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel;
using Evberel.TelriTia;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBLog : TEDBLockableConfigObject
	{
		/// <summary>
		/// Read and write return the same offset, so both lock types cover the same span; any other
		/// lock type gives 0.
		/// </summary>
		public override int GetLockOffset(TEDBLockType LockType)
		{
			int Result = default(int);
			Result = 0;
			switch (LockType) {
			case TEDBLockType.ltRead:
			case TEDBLockType.ltWrite:
				Result = 8194;
				break;
			case TEDBLockType.ltTransaction:
				Result = 8193;
				break;
			}
			return Result;
		}

		/// <summary>
		/// Paired with GetLockOffset: a transaction range of 1 at 8193 ends right where the
		/// read/write range of 4096 begins at 8194, so the two spans do not overlap.
		/// </summary>
		public override int GetLockRange(TEDBLockType LockType)
		{
			int Result = default(int);
			Result = 0;
			switch (LockType) {
			case TEDBLockType.ltRead:
			case TEDBLockType.ltWrite:
				Result = 4096;
				break;
			case TEDBLockType.ltTransaction:
				Result = 1;
				break;
			}
			return Result;
		}

		public TEDBLog(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBLog()
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class @TTClass_TEDBLog : TEDBLockableConfigObject.ek
		{
			public static Evberel.TelriTia.Data.Engine.TEDBLog.@TTClass_TEDBLog @Self = new Evberel.TelriTia.Data.Engine.TEDBLog.@TTClass_TEDBLog();
			public @TTClass_TEDBLog()
			{
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBLog).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBLockableConfigObject.ek.aba;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object Result = new Evberel.TelriTia.Data.Engine.TEDBLog(OwnerConfig);
				return Result;
			}

			public virtual object xg()
			{
				object Result = new Evberel.TelriTia.Data.Engine.TEDBLog();
				return Result;
			}
		}
	}
}
