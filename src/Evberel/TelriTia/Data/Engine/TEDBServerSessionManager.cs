/*
 * Server-side session manager that records a creation timestamp when it is constructed and holds
 * an arbitrary object supplied by the caller. Its nested metaclass keeps one shared instance of
 * itself and links to the base type's metaclass. It builds new managers through an overriding
 * constructor method, so code holding only the metaclass still creates this concrete type. Static
 * constructors force the edbserver unit to initialise before either type is used.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	[TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
	public class TEDBServerSessionManager : TEDBMixedSessionManager
	{
		/// <summary>
		/// Set once in the constructor, after the base constructor has run, and exposed read-only
		/// through Created.
		/// </summary>
		internal long FCreated;
		/// <summary>
		/// Only the UserObject property reads or writes this; nothing else in the class looks at
		/// it.
		/// </summary>
		internal object FUserObject;
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaServerSessionManager : rp
		{
			public static MetaServerSessionManager ServerSessionManagerMeta;
			public MetaServerSessionManager() : 
					base()
			{
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBServerSessionManager).TypeHandle;
				FClassParent  = TEDBMixedSessionManager.rp.aoc;
			}
			static MetaServerSessionManager()
			{
				// The shared instance is created first, and then the outer type's static
				// constructor runs, so the edbserver unit is initialised before the metaclass is
				// handed out.
				ServerSessionManagerMeta = new MetaServerSessionManager();
				RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBServerSessionManager).TypeHandle);
			}
			// constructor TEDBServerSessionManager.Create(TEDBEngineManager; Boolean; Boolean)
			public override object xg(TEDBEngineManager EngineManagerToUse, [DefaultParameterValue(false)] [In] bool AcquireLock, [DefaultParameterValue(true)] [In] bool CreateConfigInformation)
			{
				object a;
				// The system session manager's metaclass overrides this to build its own type, so
				// the same call yields whichever class the metaclass describes.
				a = new Evberel.TelriTia.Data.Engine.TEDBServerSessionManager(EngineManagerToUse, AcquireLock, CreateConfigInformation);
				return a;
			}
		}

		public TEDBServerSessionManager(TEDBEngineManager EngineManagerToUse, [DefaultParameterValue(false)] [In] bool AcquireLock, [DefaultParameterValue(true)] [In] bool CreateConfigInformation) : 
				base(EngineManagerToUse, AcquireLock, CreateConfigInformation)
		{
			FCreated = edbdatetime.CurrentTimeStamp(false);
		}
		[Browsable(false)]
		public long Created
		{
			get
			{
				long a = FCreated;
				return a;
			}
		}
		[Browsable(false)]
		public object UserObject
		{
			get
			{
				object a = FUserObject;
				return a;
			}
			set
			{
				FUserObject = value;
			}
		}
		static TEDBServerSessionManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
		}
	}
}
