/*
 * Works out where the lock file for one lockable configuration object lives, based on the owning
 * local session manager's settings. With in-memory configuration and session isolation, the path
 * is nested under the process name, session handle and session name. With in-memory configuration
 * and no isolation, it is the bare file name. Otherwise it sits under the configuration path. The
 * lock slot the base lock manager works with is kept in a field on this instance through the
 * get/set overrides.
 */
namespace Evberel.TelriTia.Data.Engine
{

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 109, 114, 219, 465, 628, 649, 1635, 1691

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
public class TEDBConfigLockManager : Evberel.TelriTia.Data.Engine.TEDBLockManager
{
	/// <summary>
	/// Session that supplies the settings and configuration path read by GetFullFileName; set once
	/// by the constructor.
	/// </summary>
	internal Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager FSessionManager;
	/// <summary>
	/// Backing store for the session lock slot; only read and written through the two overrides
	/// below.
	/// </summary>
	internal int FSessionLockSlot;

	/// <summary>
	/// Example: with isolation on, process name "P", handle 7, session name "S" and FileName "x"
	/// give "P\7\S\x". IncludeTrailingBackslash puts a separator after each part. Without isolation
	/// the result is just "x".
	/// </summary>
	protected internal override string GetFullFileName()
	{
		string result = default;
		if (FSessionManager.Settings.ConfigMemory)
		{
			if (FSessionManager.Settings.ConfigMemorySessionIsolation)
			{
				result = Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(FSessionManager.ProcessName) + Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(Evberel.TelriTia.Data.Engine.Units.edbstring.@IntToString(FSessionManager.Handle)) + Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(FSessionManager.Name) + FileName;
			}
			else
			{
				result = FileName;
			}
		}
		else
		{
			result = Evberel.TelriTia.Data.Engine.Units.edbfilemgr.IncludeTrailingBackslash(FSessionManager.Config.Path) + FileName;
		}
		return result;
	}

	protected internal override int GetSessionLockSlot()
	{
		int result = FSessionLockSlot;
		return result;
	}

	protected internal override void SetSessionLockSlot(int Value)
	{
		FSessionLockSlot = Value;
	}

	public TEDBConfigLockManager(Evberel.TelriTia.Data.Engine.TEDBLockableConfigObject ConfigObjectToManage, Evberel.TelriTia.Data.Engine.TEDBFileManager FileManagerToUse, Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager SessionManagerToUse) : base(ConfigObjectToManage, FileManagerToUse)
	{
		FSessionManager = SessionManagerToUse;
	}

	[Browsable(false)]
	public Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager SessionManager
	{
		get
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager result = FSessionManager;
			return result;
		}
	}

	/// <summary>
	/// Runs the class constructor of the edblocal unit type before this class is first used.
	/// </summary>
	static TEDBConfigLockManager()
	{
		RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
	}

	/// <summary>
	/// Factory for this class. Its static constructor creates the shared akf instance, and xg
	/// builds a new TEDBConfigLockManager from the same three arguments the public constructor
	/// takes.
	/// </summary>
	[ComVisible(false)]
	[CLSCompliant(false)]
	public class nr : kg
	{
		public static Evberel.TelriTia.Data.Engine.TEDBConfigLockManager.nr akf;
		
		public nr() : base()
		{
			FInstanceTypeHandle = typeof(TEDBConfigLockManager).TypeHandle;
			FClassParent = Evberel.TelriTia.Data.Engine.TEDBLockManager.kg.agu;
		}

		static nr()
		{
			akf = new Evberel.TelriTia.Data.Engine.TEDBConfigLockManager.nr();
			RuntimeHelpers.RunClassConstructor(typeof(TEDBConfigLockManager).TypeHandle);
		}

		public override object xg(Evberel.TelriTia.Data.Engine.TEDBLockableConfigObject ConfigObjectToManage, Evberel.TelriTia.Data.Engine.TEDBFileManager FileManagerToUse, Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager SessionManagerToUse)
		{
			object result = new Evberel.TelriTia.Data.Engine.TEDBConfigLockManager(ConfigObjectToManage, FileManagerToUse, SessionManagerToUse);
			return result;
		}
	}
}

}
