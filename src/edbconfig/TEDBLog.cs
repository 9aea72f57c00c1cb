/*
 * Describes a log object in the configuration database and tells the locking layer where its locks
 * sit: read and write requests share one span of 4,096 starting at 8,194, while a transaction
 * takes a single position at 8,193. A nested metaclass singleton builds instances with or without
 * an owning configuration, and static constructors chain so that the unit's setup is forced to
 * run.
 */
namespace edbconfig
{
	/// <remarks>
	///   <para>Represents the log metadata object in the configuration database.</para>
	/// </remarks>
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBLog : edbconfig.TEDBConfigObject
	{
		#region Contained Types

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class MetaTEDBLog : edbconfig.TEDBConfigObject.MetaTEDBConfigObject
		{
			public MetaTEDBLog() : base()
			{
				FInstanceTypeHandle = typeof(TEDBLog).TypeHandle;
				FClassParent = edbconfig.TEDBConfigObject.MetaTEDBConfigObject.Instance;
			}
			public static new TEDBLog.MetaTEDBLog Instance;
			/// <summary>
			/// Sets Instance first, then forces TEDBLog's static constructor, which in turn forces
			/// the edbconfig unit's static constructor.
			/// </summary>
			static MetaTEDBLog()
			{
				TEDBLog.MetaTEDBLog.Instance = new TEDBLog.MetaTEDBLog();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLog).TypeHandle);
			}
			public override System.Object Create(edbconfig.TEDBConfig OwnerConfig)
			{
				System.Object result = default(System.Object);
				result = new edbconfig.TEDBLog(OwnerConfig);
				return result;
			}
			public virtual System.Object Create()
			{
				System.Object result = default(System.Object);
				result = new edbconfig.TEDBLog();
				return result;
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Read and write locks share one offset; any other lock type falls through with 0.
		/// </summary>
		public override System.Int32 GetLockOffset(edbconfig.TEDBLockType LockType)
		{
			System.Int32 result = default(System.Int32);
			result = 0;
			switch ( LockType )
			{
				case edbconfig.TEDBLockType.ltWrite: case edbconfig.TEDBLockType.ltRead:
					result = 8194;
				break;
				case edbconfig.TEDBLockType.ltTransaction:
					result = 8193;
				break;
			}
			return result;
		}

		/// <summary>
		/// Works in pairs with GetLockOffset: ltRead or ltWrite gives 4096, ltTransaction gives 1,
		/// and any other type gives 0. The transaction span, 8193 plus 1, ends where the read/write
		/// span begins.
		/// </summary>
		public override System.Int32 GetLockRange(edbconfig.TEDBLockType LockType)
		{
			System.Int32 result = default(System.Int32);
			result = 0;
			switch ( LockType )
			{
				case edbconfig.TEDBLockType.ltWrite: case edbconfig.TEDBLockType.ltRead:
					result = (4 * 1024);
				break;
				case edbconfig.TEDBLockType.ltTransaction:
					result = 1;
				break;
			}
			return result;
		}

		/// <remarks>
		///   <para>Constructs an instance of TEDBLog with the specified owner configuration object instance.</para>
		/// </remarks>
		public TEDBLog(edbconfig.TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		/// <summary>
		/// Builds a log with no owner configuration; the metaclass's parameterless Create uses it.
		/// </summary>
		public TEDBLog()
		{
		}

		#endregion
		static TEDBLog()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
	}
}
