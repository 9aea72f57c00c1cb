/*
 * Ties a session manager to an engine manager for its whole life. The constructor registers it,
 * Dispose unregisters it, and Lock, TryLock and Unlock are passed on to the engine manager with
 * this instance as the target. ReleaseLockOnFree is read only during Dispose.
 */
#pragma warning disable 109
using System;

namespace Evberel.TelriTia.Data.Engine {

	[Borland.Delphi.TUnitName(@"Evberel.TelriTia.Data.Engine.edbenginemgr")]
	public abstract class TEDBEngineSessionManager : TEDBSessionManager
	{
		internal TEDBEngineManager FEngineManager;
		internal bool FReleaseLockOnFree;
		
		/// <summary>
		/// Base value of 0 for ThreadID, which reads through this virtual so that a subclass can
		/// supply its own.
		/// </summary>
		protected internal virtual int GetThreadID()
		{
			int Result = 0;
			return Result;
		}
		
		protected internal virtual bool IncludeInScans()
		{
			bool Result = false;
			return Result;
		}
		
		/// <summary>
		/// Registration happens inside this constructor, so the engine manager sees the object
		/// before any subclass constructor body has run. AcquireLock is forwarded as given.
		/// </summary>
		public TEDBEngineSessionManager(TEDBEngineManager EngineManagerToUse, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool AcquireLock)
		{
			FEngineManager = EngineManagerToUse;
			FEngineManager.AddSessionManager(this, AcquireLock);
		}
		
		/// <summary>
		/// Disposed_ stops a second call from unregistering twice. Unregistering runs before
		/// base.Dispose, and it uses whatever ReleaseLockOnFree holds at that moment.
		/// </summary>
		public override void Dispose()
		{
			if(!Disposed_)
			{
				FEngineManager.RemoveSessionManager(this, FReleaseLockOnFree);
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		public TEDBEngineManager EngineManager
		{
			get
			{
				TEDBEngineManager Result = FEngineManager;
				return Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public bool ReleaseLockOnFree
		{
			get
			{
				bool Result = FReleaseLockOnFree;
				return Result;
			}
			set
			{
				FReleaseLockOnFree = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int ThreadID
		{
			get
			{
				int Result = GetThreadID();
				return Result;
			}
		}
		
		/// <summary>
		/// The default WaitCount and WaitTime are passed on unchanged, so LockSessionManager alone
		/// decides what they mean.
		/// </summary>
		public override void Lock([System.Runtime.InteropServices.DefaultParameterValue(unchecked((uint
		)0xFFFFFFFF))] uint WaitCount, [System.Runtime.InteropServices.DefaultParameterValue(0u)] uint WaitTime)
		{
			FEngineManager.LockSessionManager(this, WaitCount, WaitTime);
		}
		
		public override bool TryLock([System.Runtime.InteropServices.DefaultParameterValue(unchecked((uint
		)0xFFFFFFFF))] uint WaitCount, [System.Runtime.InteropServices.DefaultParameterValue(0u)] uint WaitTime)
		{
			bool Result = FEngineManager.TryLockSessionManager(this, WaitCount, WaitTime);
			return Result;
		}
		
		public override void Unlock()
		{
			FEngineManager.UnlockSessionManager(this);
		}
		
		/// <summary>
		/// Forces the unit type's static initializer to run before this class is first used.
		/// </summary>
		static TEDBEngineSessionManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbenginemgr).TypeHandle);
		}
        #region TEDBEngineSessionManager.TEDBEngineSessionManagerClass

        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
		public class TEDBEngineSessionManagerClass : TEDBSessionManager.kf
		{
			
			public static TEDBEngineSessionManagerClass Instance;
			
			public TEDBEngineSessionManagerClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBEngineSessionManager).TypeHandle;
				FClassParent = TEDBSessionManager.kf.agt;
			}
			
			static TEDBEngineSessionManagerClass()
			{
				Instance = new TEDBEngineSessionManager.TEDBEngineSessionManagerClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBEngineSessionManager).TypeHandle);
			}
			
			/// <summary>
			/// Returns null here instead of building an instance.
			/// </summary>
			public override object xg(TEDBEngineManager EngineManagerToUse, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool AcquireLock)
			{
				object Result = null;
				return Result;
			}
		}
        #endregion
	}
}
#pragma warning restore 109
