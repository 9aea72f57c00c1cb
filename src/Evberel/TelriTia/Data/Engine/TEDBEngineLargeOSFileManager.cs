/*
 * Supplies a file manager that reads its exclusive-access flag from the engine manager's settings
 * and returns fixed maximum sizes for locked and unlocked files. The nested Meta class keeps one
 * static instance, records the outer type's handle and a parent reference, and builds new managers
 * through xg. Static constructors force the unit class and outer class to initialize first.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Resources;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbenginemgr")]
	public class TEDBEngineLargeOSFileManager : TEDBEngineOSFileManager
	{
		protected internal override bool GetExclusiveFileAccess()
		{
			// Read on every call rather than cached, so a changed setting shows up on the next
			// call.
			bool a = FEngineManager.Settings.ExclusiveFileAccess;
			return a;
		}
		
		protected internal override long GetMaximumLockedFileSize()
		{
			// Fixed and independent of settings; smaller than the value GetMaximumFileSize
			// returns.
			long a = 128000000000L;
			return a;
		}
		
		protected internal override long GetMaximumFileSize()
		{
			long a = 1000000000000L;
			return a;
		}
		static TEDBEngineLargeOSFileManager()
		{
			// Runs the unit class's static constructor before this type is used.
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbenginemgr).TypeHandle);
		}
		
		public TEDBEngineLargeOSFileManager(TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse) : base(EnvironmentToUse, EngineManagerToUse)
		{
		}
		[global::System.Runtime.InteropServices.ComVisible(false)]
		[global::System.CLSCompliant(false)]
		public class Meta : TEDBEngineOSFileManager.kk
		{
			/// <summary>
			/// Assigned once, by the static constructor below.
			/// </summary>
			public static global::Evberel.TelriTia.Data.Engine.TEDBEngineLargeOSFileManager.Meta Instance;
			public Meta() : base()
			{
				// Links this metadata object to the outer manager type.
				this.FInstanceTypeHandle = typeof(global::Evberel.TelriTia.Data.Engine.TEDBEngineLargeOSFileManager).TypeHandle;
				this.FClassParent = global::Evberel.TelriTia.Data.Engine.TEDBEngineOSFileManager.kk.agy;
			}
			
			static Meta()
			{
				global::Evberel.TelriTia.Data.Engine.TEDBEngineLargeOSFileManager.Meta.Instance = new global::Evberel.TelriTia.Data.Engine.TEDBEngineLargeOSFileManager.Meta();
				// Runs after Instance is set, so the outer class and, through it, the unit class
				// are initialized once Meta is.
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.TEDBEngineLargeOSFileManager).TypeHandle);
			}
			public override object xg(TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse)
			{
				// Creates a new manager on each call, returned typed as object.
				object a = new TEDBEngineLargeOSFileManager(EnvironmentToUse, EngineManagerToUse);
				return a;
			}
		}
	}
}
