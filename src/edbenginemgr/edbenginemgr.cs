namespace edbenginemgr
{
	/// <remarks>
	///   <para>Manages the opening of files within the OS File System used by an engine manager.</para>
	/// </remarks>
	[Borland.Delphi.TUnitName("edbenginemgr")]
	public class TEDBEngineOSFileManager : edbosfilemgr.TEDBOSFileManager
	{
		#region Contained Types

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class MetaTEDBEngineOSFileManager : edbosfilemgr.TEDBOSFileManager.MetaTEDBOSFileManager
		{
			public MetaTEDBEngineOSFileManager() : base()
			{
				FInstanceTypeHandle = typeof(TEDBEngineOSFileManager).TypeHandle;
				FClassParent = edbosfilemgr.TEDBOSFileManager.MetaTEDBOSFileManager.Instance;
			}
			public static new TEDBEngineOSFileManager.MetaTEDBEngineOSFileManager Instance;
			static MetaTEDBEngineOSFileManager()
			{
				TEDBEngineOSFileManager.MetaTEDBEngineOSFileManager.Instance = new TEDBEngineOSFileManager.MetaTEDBEngineOSFileManager();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBEngineOSFileManager).TypeHandle);
			}
			public override System.Object Create(edbenv.TEDBEnvironment EnvironmentToUse, edbenginemgr.TEDBEngineManager EngineManagerToUse)
			{
				System.Object result = default(System.Object);
				result = new edbenginemgr.TEDBEngineOSFileManager(EnvironmentToUse, EngineManagerToUse);
				return result;
			}
			public override System.Object Create(edbenv.TEDBEnvironment EnvironmentToUse)
			{
				System.Object result = default(System.Object);
				result = new edbenginemgr.TEDBEngineOSFileManager(EnvironmentToUse);
				return result;
			}
		}

		#endregion
		#region Fields

		internal edbenginemgr.TEDBEngineManager FEngineManager;
		
		#endregion
		#region Methods

		/// <summary>
		/// Files opened through this manager are limited to 4,000,000,000 bytes.
		/// </summary>
		protected internal override System.Int64 GetMaximumFileSize()
		{
			System.Int64 result = default(System.Int64);
			result = 4000000000L;
			return result;
		}

		/// <remarks>
		///   <para>Overloaded. Constructs an instance of TEDBEngineOSFileManager with the specified engine manager and environment objects.</para>
		/// </remarks>
		public TEDBEngineOSFileManager(edbenv.TEDBEnvironment EnvironmentToUse, edbenginemgr.TEDBEngineManager EngineManagerToUse) : base(EnvironmentToUse)
		{
			FEngineManager = EngineManagerToUse;
		}

		public TEDBEngineOSFileManager(edbenv.TEDBEnvironment EnvironmentToUse) : base(EnvironmentToUse)
		{
		}

		#endregion
		static TEDBEngineOSFileManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenginemgr.Units.edbenginemgr).TypeHandle);
		}
	}
	/// <remarks>
	///   <para>Provides global access to many core TelriTia objects, including the environment, settings, file manager and the sessions themselves.</para>
	/// </remarks>
	[Borland.Delphi.TUnitName("edbenginemgr")]
	public class TEDBEngineManager  : System.IDisposable
	{
		#region Contained Types

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaTEDBEngineManager : Borland.Delphi.TClass
		{
			public MetaTEDBEngineManager()
			{
				FInstanceTypeHandle = typeof(TEDBEngineManager).TypeHandle;
			}
			public static new TEDBEngineManager.MetaTEDBEngineManager Instance;
			static MetaTEDBEngineManager()
			{
				TEDBEngineManager.MetaTEDBEngineManager.Instance = new TEDBEngineManager.MetaTEDBEngineManager();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBEngineManager).TypeHandle);
			}
			public virtual System.Object Create()
			{
				System.Object result = default(System.Object);
				result = new edbenginemgr.TEDBEngineManager();
				return result;
			}
		}

		#endregion
		#region Fields

		internal System.Boolean FOpened;
		internal Borland.Delphi.Currency FVersion;
		internal System.Int32 FBuildNumber;
		internal edbenv.TEDBEnvironment FEnvironment;
		internal edbmemfilemgr.TEDBMemoryFileManager FMemoryDatabaseFileManager;
		internal edbmemfilemgr.TEDBMemoryFileManager FConfigDatabaseFileManager;
		internal edbosfilemgr.TEDBOSFileManager FOSFileManager;
		internal edbosfilemgr.TEDBOSFileManager FLargeOSFileManager;
		internal edbenginemgr.TEDBEngineManagerSettings FSettings;
		internal System.Int32 FMaxNumSessionManagers;
		internal System.Int32 FNumSessionManagers;
		internal System.Int32 FSessionManagersCapacity;
		internal edbsessionmgr.TEDBSessionManager[] FSessionManagers;
		internal System.Int32 FLastSessionID;
		internal edbcommon.TEDBCriticalSection FEngineSection;
		
		#endregion
		#region Methods

		/// <summary>
		/// The capacity is rounded by BlockOffset to a multiple of 64 and only ever grows; existing
		/// entries are copied into the new array.
		/// </summary>
		internal void SetSessionManagersCapacity(System.Int32 Value)
		{
			Value = edbcommon.Units.edbcommon.BlockOffset(Value, 64);
			if ( Value > FSessionManagersCapacity )
			{
				edbsessionmgr.TEDBSessionManager[] sessionmanagers = FSessionManagers;
				edbsessionmgr.TEDBSessionManager[] NewSessionManagers = new edbsessionmgr.TEDBSessionManager[(Value)];
				if ( (Value > 0) && (sessionmanagers != null) )
				{
					System.Int32 CopySize = System.Math.Min(sessionmanagers.Length, Value);
					if ( CopySize > 0 )
						System.Array.Copy(sessionmanagers, NewSessionManagers, CopySize);
				}
				FSessionManagers = NewSessionManagers;
				FSessionManagersCapacity = Value;
			}
		}

		/// <summary>
		/// Frees sessions from last to first under the engine lock and leaves the count at zero.
		/// </summary>
		internal void FreeSessionManagers()
		{
			LockEngine();
			try
			{
				for ( System.Int32 I = FNumSessionManagers - 1;I >= 0;I -- )
				{
					System.Object tempref_FSessionManagers_I = FSessionManagers[(I)];
					edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FSessionManagers_I);
					FSessionManagers[(I)] = (edbsessionmgr.TEDBSessionManager)tempref_FSessionManagers_I;
				}
				FNumSessionManagers = 0;
			}
			finally
			{
				UnlockEngine();
			}
		}

		/// <summary>
		/// Called with the engine lock held. Increments the last ID, wrapping on overflow, and
		/// skips any ID still used by a listed session, so returned IDs are unique among current
		/// sessions.
		/// </summary>
		internal System.Int32 GetNextSessionID()
		{
			System.Int32 result = default(System.Int32);
			System.Boolean Good = true;
			while ( Good )
			{
				FLastSessionID = edbmath.Units.edbmath.WrapIncInteger(FLastSessionID, 1);
				Good = false;
				for ( System.Int32 _I = 0, _stop = FNumSessionManagers - 1;_I <= _stop;_I ++ )
				{
					if ( FSessionManagers[_I].ID == FLastSessionID )
					{
						Good = true;
						break;
					}
				}
			}
			result = FLastSessionID;
			return result;
		}

		/// <summary>
		/// Values of zero or less are stored as 1.
		/// </summary>
		protected internal virtual void SetMaxNumSessionManagers(System.Int32 Value)
		{
			if ( Value <= 0 )
				Value = 1;
			FMaxNumSessionManagers = Value;
		}

		protected internal virtual void InternalOpen()
		{
		}

		protected internal virtual void InternalClose()
		{
			FreeSessionManagers();
		}

		/// <remarks>
		///   <para>Constructs an instance of TEDBEngineManager and takes care of initializing internal objects and variable values.</para>
		/// </remarks>
		public TEDBEngineManager()
		{
			// Objects are built before capacity and limits are set, and Dispose frees them in
			// reverse order.
			FVersion = (Borland.Delphi.Currency)1.09;
			FBuildNumber = 4;
			FEnvironment = new edbenv.TEDBEnvironment();
			FSettings = new edbenginemgr.TEDBEngineManagerSettings(this);
			FMemoryDatabaseFileManager = new edbmemfilemgr.TEDBMemoryFileManager(FEnvironment);
			FConfigDatabaseFileManager = new edbmemfilemgr.TEDBMemoryFileManager(FEnvironment);
			FOSFileManager = new edbenginemgr.TEDBEngineOSFileManager(FEnvironment, this);
			FLargeOSFileManager = new edbenginemgr.TEDBEngineLargeOSFileManager(FEnvironment, this);
			FEngineSection = new edbcommon.TEDBCriticalSection();
			SetSessionManagersCapacity(128);
			MaxNumSessionManagers = 4096;
		}

		protected internal System.Boolean Disposed_;
		public virtual void Dispose()
		{
			if ( ! Disposed_ )
			{
				Close();
				System.Object tempref_FEngineSection = FEngineSection;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FEngineSection);
				FEngineSection = (edbcommon.TEDBCriticalSection)tempref_FEngineSection;
				System.Object tempref_FLargeOSFileManager = FLargeOSFileManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FLargeOSFileManager);
				FLargeOSFileManager = (edbosfilemgr.TEDBOSFileManager)tempref_FLargeOSFileManager;
				System.Object tempref_FOSFileManager = FOSFileManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FOSFileManager);
				FOSFileManager = (edbosfilemgr.TEDBOSFileManager)tempref_FOSFileManager;
				System.Object tempref_FConfigDatabaseFileManager = FConfigDatabaseFileManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FConfigDatabaseFileManager);
				FConfigDatabaseFileManager = (edbmemfilemgr.TEDBMemoryFileManager)tempref_FConfigDatabaseFileManager;
				System.Object tempref_FMemoryDatabaseFileManager = FMemoryDatabaseFileManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FMemoryDatabaseFileManager);
				FMemoryDatabaseFileManager = (edbmemfilemgr.TEDBMemoryFileManager)tempref_FMemoryDatabaseFileManager;
				System.Object tempref_FSettings = FSettings;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FSettings);
				FSettings = (edbenginemgr.TEDBEngineManagerSettings)tempref_FSettings;
				System.Object tempref_FEnvironment = FEnvironment;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FEnvironment);
				FEnvironment = (edbenv.TEDBEnvironment)tempref_FEnvironment;
				Disposed_ = true;
			}
		}

		/// <remarks>
		///   <para>Provides access to the TelriTia version number.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public Borland.Delphi.Currency Version { get { { Borland.Delphi.Currency result = default(Borland.Delphi.Currency); result = FVersion; return result; } } }
		/// <remarks>
		///   <para>Provides access to the TelriTia build number.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public System.Int32 BuildNumber { get { { System.Int32 result = default(System.Int32); result = FBuildNumber; return result; } } }
		/// <remarks>
		///   <para>Provides access to the object that stores/manages the execution environment.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public edbenv.TEDBEnvironment Environment { get { { edbenv.TEDBEnvironment result = default(edbenv.TEDBEnvironment); result = FEnvironment; return result; } } }
		/// <remarks>
		///   <para>Provides access to the engine manager setting object, which has properties for database and table defaults.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public edbenginemgr.TEDBEngineManagerSettings Settings { get { { edbenginemgr.TEDBEngineManagerSettings result = default(edbenginemgr.TEDBEngineManagerSettings); result = FSettings; return result; } } }
		/// <remarks>
		///   <para>Indicates whether or not the engine manager is open.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public System.Boolean Opened { get { { System.Boolean result = default(System.Boolean); result = FOpened; return result; } } }
		/// <remarks>
		///   <para>Provides access to the value which can be used to set the maximum sessions that can exist in the engine, which is 4,096 by default.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public System.Int32 MaxNumSessionManagers { get { { System.Int32 result = default(System.Int32); result = FMaxNumSessionManagers; return result; } } set { SetMaxNumSessionManagers(value); } }
		/// <remarks>
		///   <para>Provides access to the number of session managers currently available in the engine.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public System.Int32 NumSessionManagers { get { { System.Int32 result = default(System.Int32); result = FNumSessionManagers; return result; } } }
		/// <remarks>
		///   <para>Provides access to the array of session managers.</para>
		/// </remarks>
		/// <seealso cref="NumSessionManagers"/>
		[System.ComponentModel.Browsable(false)]
		public edbsessionmgr.TEDBSessionManager[] SessionManagers { get { { edbsessionmgr.TEDBSessionManager[] result = default(edbsessionmgr.TEDBSessionManager[]); result = FSessionManagers; return result; } } }
		/// <remarks>
		///   <para>Locks the engine so no other thread can modify it.</para>
		/// </remarks>
		public void LockEngine()
		{
			FEngineSection.Enter();
		}

		/// <remarks>
		///   <para>Unlocks the engine. Call only if the engine is currently locked.</para>
		/// </remarks>
		/// <example>
		///   <para>
		///     <code>
		///     EDBEngineManager.LockEngine;
		///     try
		///       DoSomethingToTheEngine;
		///     finally
		///       EDBEngineManager.UnlockEngine;
		///     end;
		///   </code>
		///   </para>
		/// </example>
		public void UnlockEngine()
		{
			FEngineSection.Leave();
		}

		/// <remarks>
		///   <para>Opens the engine.</para>
		/// </remarks>
		public virtual void Open()
		{
			// If InternalOpen fails, InternalClose runs to free any sessions before the exception
			// is rethrown, and Opened stays false.
			if ( ! FOpened )
			{
				try
				{
					InternalOpen();
					FOpened = true;
				}
				catch ( System.Exception E )
				{
					System.Object error = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : (System.Object)E;
					Borland.Delphi.Units.System.ExceptObject = error;
					InternalClose();
					throw;
				}
			}
		}

		/// <remarks>
		///   <para>Closes the engine.</para>
		/// </remarks>
		public virtual void Close()
		{
			// Opened is cleared even when InternalClose throws, so a later Close does not repeat
			// it.
			if ( FOpened )
			{
				try
				{
					InternalClose();
				}
				finally
				{
					FOpened = false;
				}
			}
		}

		/// <remarks>
		///   <para>Given an ID that was previously assigned internally, this method looks up the local ID in the language name table and returns the text name.</para>
		/// </remarks>
		public System.String GetCollationName(System.Int32 ID)
		{
			System.String result = default(System.String);
			System.String S = "";
			if ( edbenv.Units.edbenv.GetLocaleFlag(ID, 20) )
				S = S + "_CI";
			if ( edbenv.Units.edbenv.GetLocaleFlag(ID, 21) )
				S = S + "_AI";
			if ( edbenv.Units.edbenv.GetLocaleFlag(ID, 22) )
				S = S + "_KI";
			if ( edbenv.Units.edbenv.GetLocaleFlag(ID, 23) )
				S = S + "_WI";
			edbenv.Units.edbenv.ClearLocaleFlags(ref ID);
			S = FEnvironment.ConvertIDToLocaleName(ID) + S;
			result = S;
			return result;
		}

		/// <remarks>
		///   <para>Used internally to return the appropriate file manager given the requirements for the configuration database.</para>
		/// </remarks>
		public edbfilemgr.TEDBFileManager GetConfigFileManager([System.Runtime.InteropServices.DefaultParameterValue(false)] System.Boolean LargeFileSupport)
		{
			edbfilemgr.TEDBFileManager result = default(edbfilemgr.TEDBFileManager);
			if ( LargeFileSupport )
				result = FLargeOSFileManager;
			else
				result = FOSFileManager;
			return result;
		}

		/// <remarks>
		///   <para>Used internally to return the appropriate file manager given the requirements for the specified database.</para>
		/// </remarks>
		public edbfilemgr.TEDBFileManager GetFileManagerForDatabase([System.Runtime.InteropServices.In] edbconfig.TEDBDatabaseContainer Database, [System.Runtime.InteropServices.DefaultParameterValue(false)] System.Boolean LargeFileSupport)
		{
			edbfilemgr.TEDBFileManager result = default(edbfilemgr.TEDBFileManager);
			// In-memory databases take priority, then the database named Configuration, then
			// large-file support.
			if ( Database.InMemory )
				result = FMemoryDatabaseFileManager;
			else if ( edbstring.Units.edbstring.SameString(Database.Name, "Configuration") )
				result = FConfigDatabaseFileManager;
			else if ( LargeFileSupport )
				result = FLargeOSFileManager;
			else
				result = FOSFileManager;
			return result;
		}

		/// <summary>
		/// The new session is appended at the end under the engine lock and the array grows first
		/// if needed; MaxNumSessionManagers is not checked here.
		/// </summary>
		public virtual System.Int32 AddSessionManager(edbsessionmgr.TEDBSessionManager Value)
		{
			System.Int32 result = default(System.Int32);
			LockEngine();
			try
			{
				result = GetNextSessionID();
				FNumSessionManagers = ((FNumSessionManagers + 1));
				SetSessionManagersCapacity(FNumSessionManagers);
				FSessionManagers[FNumSessionManagers - 1] = Value;
			}
			finally
			{
				UnlockEngine();
			}
			return result;
		}

		/// <summary>
		/// Removes the first matching session, shifting later entries down to keep the list packed,
		/// and returns false if it is not found.
		/// </summary>
		public virtual System.Boolean RemoveSessionManager(edbsessionmgr.TEDBSessionManager Value)
		{
			System.Boolean result = default(System.Boolean);
			result = false;
			LockEngine();
			try
			{
				for ( System.Int32 I = 0, _stop = FNumSessionManagers - 1;I <= _stop;I ++ )
				{
					if ( object.Equals(FSessionManagers[I], Value) )
					{
						if ( I < (FNumSessionManagers - 1) )
							System.Array.Copy(FSessionManagers, I + 1, FSessionManagers, I, FNumSessionManagers - (I + 1));
						FSessionManagers[FNumSessionManagers - 1] = null;
						FNumSessionManagers = ((FNumSessionManagers - 1));
						result = true;
						break;
					}
				}
			}
			finally
			{
				UnlockEngine();
			}
			return result;
		}

		/// <remarks>
		///   <para>
		/// Finds the session manager using the ID that was
		/// previously assigned to it internally.
		/// </para>
		/// </remarks>
		/// <seealso cref="AddSessionManager"/>
		public edbsessionmgr.TEDBSessionManager FindSessionManager(System.Int32 ID)
		{
			edbsessionmgr.TEDBSessionManager result = default(edbsessionmgr.TEDBSessionManager);
			result = null;
			LockEngine();
			try
			{
				for ( System.Int32 I = 0, _stop = FNumSessionManagers - 1;I <= _stop;I ++ )
				{
					if ( FSessionManagers[I].ID == ID )
					{
						result = FSessionManagers[I];
						break;
					}
				}
			}
			finally
			{
				UnlockEngine();
			}
			return result;
		}

		public void Free()
		{
			Borland.Delphi.TObjectHelper.Free(this);
		}
		
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public Borland.Delphi.TClass ClassType() { return Borland.Delphi.TObjectHelper.ClassType(this); }
		/// <remarks>
		///   <para>Overloaded. Returns the name of the object's class type.</para>
		/// </remarks>
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.String ClassName(TEDBEngineManager.MetaTEDBEngineManager Self) { return Borland.Delphi.TObjectHelper.ClassName(Self); }
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.Boolean ClassNameIs(TEDBEngineManager.MetaTEDBEngineManager Self, [System.Runtime.InteropServices.In] System.String Name) { return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name); }
		[Borland.Delphi.TMethodAttribute(4u)]
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public static Borland.Delphi.TClass ClassParent(TEDBEngineManager.MetaTEDBEngineManager Self) { return Borland.Delphi.TObjectHelper.ClassParent(Self); }
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.Type ClassInfo(TEDBEngineManager.MetaTEDBEngineManager Self) { return Borland.Delphi.TObjectHelper.ClassInfo(Self); }
		/// <remarks>
		///   <para>Overloaded. Returns <b>True</b> if the object's class type descends from AClass, or if the object is the same type as AClass.</para>
		/// </remarks>
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.Boolean InheritsFrom(TEDBEngineManager.MetaTEDBEngineManager Self, Borland.Delphi.TClass AClass) { return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass); }
		/// <remarks>
		///   <para>
		/// Overloaded. Returns a Method Pointer corresponding to
		/// the specified name.
		/// </para>
		/// </remarks>
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TEDBEngineManager.MetaTEDBEngineManager Self, [System.Runtime.InteropServices.In] System.String AName) { return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName); }
		/// <remarks>
		///   <para>
		/// Overloaded. Returns the name of the method at the
		/// specified address.
		/// </para>
		/// </remarks>
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.String MethodName(TEDBEngineManager.MetaTEDBEngineManager Self, System.Reflection.MemberInfo ACode) { return Borland.Delphi.TObjectHelper.MethodName(Self, ACode); }
		/// <remarks>
		///   <para>Overloaded. Returns a pointer to the data field with the specified name.</para>
		/// </remarks>
		public System.Object FieldAddress([System.Runtime.InteropServices.In] System.String AName) { return Borland.Delphi.TObjectHelper.FieldAddress(this, AName); }
		/// <remarks>
		///   <para>
		/// Overloaded. Passes a message to the method that matches
		/// the message ID.
		/// </para>
		/// </remarks>
		public void Dispatch(ref System.Object Message) { Borland.Delphi.TObjectHelper.Dispatch(this, ref Message); }


		#endregion
		static TEDBEngineManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenginemgr.Units.edbenginemgr).TypeHandle);
		}
	}
}
