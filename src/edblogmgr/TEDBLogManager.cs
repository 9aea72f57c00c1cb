namespace edblogmgr
{
	/// <remarks>
	///   <para>Provides support for multiple threads reading and appending log events to files.</para>
	/// </remarks>
	[Borland.Delphi.TUnitName("edblogmgr")]
	public class TEDBLogManager  : System.IDisposable
	{
		#region Contained Types

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class MetaTEDBLogManager : Borland.Delphi.TClass
		{
			public MetaTEDBLogManager()
			{
				FInstanceTypeHandle = typeof(TEDBLogManager).TypeHandle;
			}
			public static new TEDBLogManager.MetaTEDBLogManager Instance;
			static MetaTEDBLogManager()
			{
				TEDBLogManager.MetaTEDBLogManager.Instance = new TEDBLogManager.MetaTEDBLogManager();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLogManager).TypeHandle);
			}
			public virtual System.Object Create(edbconfig.TEDBLog LogToManage, edblockmgr.TEDBLockManager LockManagerToUse, edbfilemgr.TEDBFileManager FileManagerToUse)
			{
				System.Object result = default(System.Object);
				result = new edblogmgr.TEDBLogManager(LogToManage, LockManagerToUse, FileManagerToUse);
				return result;
			}
			public virtual System.Object Create()
			{
				System.Object result = default(System.Object);
				result = new edblogmgr.TEDBLogManager();
				return result;
			}
		}

		#endregion
		#region Fields

		internal edbconfig.TEDBLog FLog;
		internal edblockmgr.TEDBLockManager FLockManager;
		internal edbfilemgr.TEDBFileManager FFileManager;
		internal System.String FFileName;
		internal edbfilemgr.TEDBFileStream FFileStream;
		internal System.Int32 FMaximumFileSize;
		internal System.Int32 FNextEventNumber;
		internal System.Int32 FNextEventReadNumber;
		internal System.Boolean FLoopedOnce;
		internal edbcommon.TEDBMemoryStream FHeaderStream;
		internal edbcommon.TEDBMemoryStream FReadStream;
		internal edbcommon.TEDBMemoryStream FWriteStream;
		internal System.Boolean FOpened;
		internal System.Boolean FUpdating;
		
		#endregion
		#region Methods

		/// <summary>
		/// The 4-byte file header holds only the number of the next event slot to write, counted
		/// from 1.
		/// </summary>
		internal void LoadHeader()
		{
			FNextEventNumber = FHeaderStream.ReadInteger();
		}

		internal void SaveHeader()
		{
			FHeaderStream.WriteInteger(FNextEventNumber);
		}

		/// <summary>
		/// Reads the header only when the file is non-empty; on an empty file FNextEventNumber
		/// keeps its current value.
		/// </summary>
		internal void ReadHeader()
		{
			FFileStream.LockStream();
			try
			{
				if ( FFileStream.Size > 0L )
				{
					FFileStream.Seek(0L, edbcommon.TEDBStreamOrigin.soBeginning);
					FHeaderStream.LoadFromStream(FFileStream, 4);
					FHeaderStream.Position = 0;
					LoadHeader();
				}
			}
			finally
			{
				FFileStream.UnlockStream();
			}
		}

		/// <summary>
		/// Writes the next event number back to the first 4 bytes of the file and flushes it to the
		/// file.
		/// </summary>
		internal void WriteHeader()
		{
			FFileStream.LockStream();
			try
			{
				FHeaderStream.Position = 0;
				SaveHeader();
				FFileStream.Seek(0L, edbcommon.TEDBStreamOrigin.soBeginning);
				FHeaderStream.SaveToStream(FFileStream, 4);
				FFileStream.Flush();
			}
			finally
			{
				FFileStream.UnlockStream();
			}
		}

		/// <summary>
		/// Each event occupies a fixed 1024-byte slot after the 4-byte header, so slot N starts at
		/// 4 + (N - 1) * 1024, for example slot 3 at byte 2052.
		/// </summary>
		internal void WriteEvent()
		{
			FFileStream.LockStream();
			try
			{
				// When the slot would end past MaximumFileSize, the file is cut at the start of
				// this slot and writing wraps to slot 1, so the oldest events are overwritten
				// first.
				if ( (4 + (FNextEventNumber << 10)) > FMaximumFileSize )
				{
					// Truncating here drops stale slots from an earlier, longer pass so that
					// readers meet end of file where the wrapped data stops.
					FFileStream.Size = ((4 + ((FNextEventNumber - 1) << 10)));
					FNextEventNumber = 1;
				}
				FFileStream.Seek(((4 + ((FNextEventNumber - 1) << 10))), edbcommon.TEDBStreamOrigin.soBeginning);
				FWriteStream.SaveToStream(FFileStream, 1024);
				FNextEventNumber = ((FNextEventNumber + 1));
			}
			finally
			{
				FFileStream.UnlockStream();
			}
		}

		/// <summary>
		/// Reads up to 31 slots (31744 bytes) into FReadStream, starting at FNextEventReadNumber,
		/// and advances that number by the whole slots read.
		/// </summary>
		internal System.Boolean ReadEvents()
		{
			System.Boolean result = default(System.Boolean);
			FFileStream.LockStream();
			try
			{
				System.Int32 Count = 0;
				edbcommon.TEDBMemoryStream LReadStream = FReadStream;
				while ( true )
				{
					System.Int32 CountToRead = 0;
					// After wrapping, reading stops at the next write slot so unwritten or
					// overwritten slots are not read; the count is zero or negative once caught
					// up.
					if ( FLoopedOnce )
						CountToRead = System.Math.Min(((FNextEventNumber - FNextEventReadNumber) << 10), (31 * 1024));
					else
						CountToRead = (31 * 1024);
					if ( CountToRead > 0 )
					{
						FFileStream.Seek(((4 + ((FNextEventReadNumber - 1) << 10))), edbcommon.TEDBStreamOrigin.soBeginning);
						Count = LReadStream.LoadFromStream(FFileStream, CountToRead);
						// A short read before wrapping that yields no whole slot means the end of
						// file was reached; reading restarts at slot 1 once, and a second short
						// read ends the loop. Whole slots read before the end are returned first.
						if ( Count != CountToRead )
						{
							if ( ( ! FLoopedOnce ) && ( Count < 1024 ) )
							{
								FNextEventReadNumber = 1;
								FLoopedOnce = true;
							}
							else break;
						}
						else break;
					}
					else break;
				}
				// Size is cut to the bytes actually read, so Next treats Position == Size as the
				// buffer being used up.
				LReadStream.Size = Count;
				LReadStream.Position = 0;
				// A partial slot at the end of the file is not counted, since Count / 1024 rounds
				// down.
				FNextEventReadNumber = ((FNextEventReadNumber + (Count / 1024)));
				result = (Count > 0);
			}
			finally
			{
				FFileStream.UnlockStream();
			}
			return result;
		}

		/// <summary>
		/// The transaction lock is held from here until EndUpdate or CancelUpdate so only one
		/// writer at a time prepares an event; the header is re-read under it so the write slot
		/// matches the file.
		/// </summary>
		internal void BeginUpdate()
		{
			// A read-only log throws before any lock is taken, so no unlock is needed on that
			// path.
			if ( FLog.ReadOnly )
				UpdateError();
			if ( ! FUpdating )
			{
				FLockManager.LockObject(FLog, edbconfig.TEDBLockType.ltTransaction);
				ReadHeader();
				FUpdating = true;
			}
		}

		/// <summary>
		/// The write lock covers only the file write, so readers holding the shared range are held
		/// off just while the slot and header change.
		/// </summary>
		internal void EndUpdate()
		{
			if ( FUpdating )
			{
				FLockManager.LockObject(FLog, edbconfig.TEDBLockType.ltWrite);
				try
				{
					WriteEvent();
					// The header is written after the event so that the stored next number never
					// points past an event that has not been written.
					WriteHeader();
				}
				finally
				{
					FLockManager.UnlockObject(FLog, edbconfig.TEDBLockType.ltWrite);
				}
				FLockManager.UnlockObject(FLog, edbconfig.TEDBLockType.ltTransaction);
				FUpdating = false;
			}
		}

		/// <summary>
		/// Releases the transaction lock without writing anything; the event number in memory is
		/// reloaded from the header on the next BeginUpdate.
		/// </summary>
		internal void CancelUpdate()
		{
			if ( FUpdating )
			{
				FLockManager.UnlockObject(FLog, edbconfig.TEDBLockType.ltTransaction);
				FUpdating = false;
			}
		}

		protected internal virtual System.String GetFullFileName()
		{
			System.String result = default(System.String);
			result = FFileName;
			return result;
		}

		protected internal virtual void UpdateError()
		{
			throw new edberror.EEDBException(101, edbstring.Units.edbstring.FormatString("There was an error updating the %s %s (%s)", new System.String[]{FLog.TypeName, FLog.Name, "The file is read-only"}));
		}

		/// <summary>
		/// A missing file is created; an existing file marked read-only makes the log read-only,
		/// while a log already read-only is never cleared here.
		/// </summary>
		protected internal virtual void InternalOpen()
		{
			if ( ! FFileManager.FileExists(FullFileName, true) )
				FFileStream = FFileManager.CreateFile(FullFileName, false, false, false);
			else
			{
				FFileStream = FFileManager.OpenFile(FullFileName, false, false, false);
				if ( ! FLog.ReadOnly )
					FLog.ReadOnly = FFileStream.MarkedReadOnly;
			}
		}

		protected internal virtual void InternalClose()
		{
			System.Object tempref_FFileStream = FFileStream;
			edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FFileStream);
			FFileStream = (edbfilemgr.TEDBFileStream)tempref_FFileStream;
		}

		/// <remarks>
		///   <para>Constructs an instance of TEDBLogManager with the specified log, lock manager and file manager objects.</para>
		/// </remarks>
		public TEDBLogManager(edbconfig.TEDBLog LogToManage, edblockmgr.TEDBLockManager LockManagerToUse, edbfilemgr.TEDBFileManager FileManagerToUse)
		{
			// The header buffer is fixed at 4 bytes, the read buffer sized for 31 slots and the
			// write buffer for one 1024-byte slot.
			FLog = LogToManage;
			FLockManager = LockManagerToUse;
			FFileManager = FileManagerToUse;
			FHeaderStream = new edbcommon.TEDBMemoryStream();
			FHeaderStream.Size = 4L;
			FReadStream = new edbcommon.TEDBMemoryStream();
			FReadStream.Capacity = (31 * 1024);
			FWriteStream = new edbcommon.TEDBMemoryStream();
			FWriteStream.Capacity = 1024;
			FNextEventNumber = 1;
			FNextEventReadNumber = 1;
		}

		public TEDBLogManager()
		{
		}

		protected internal System.Boolean Disposed_;
		public virtual void Dispose()
		{
			if ( ! Disposed_ )
			{
				Close();
				System.Object tempref_FWriteStream = FWriteStream;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FWriteStream);
				FWriteStream = (edbcommon.TEDBMemoryStream)tempref_FWriteStream;
				System.Object tempref_FReadStream = FReadStream;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FReadStream);
				FReadStream = (edbcommon.TEDBMemoryStream)tempref_FReadStream;
				System.Object tempref_FHeaderStream = FHeaderStream;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempref_FHeaderStream);
				FHeaderStream = (edbcommon.TEDBMemoryStream)tempref_FHeaderStream;
				Disposed_ = true;
			}
		}

		/// <remarks>
		///   <para>Provides access to the log to update, which was specified in the constructor.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public edbconfig.TEDBLog Log { get { { edbconfig.TEDBLog result = default(edbconfig.TEDBLog); result = FLog; return result; } } }
		/// <remarks>
		///   <para>Provides access to the file manager to use, which was specified in the constructor.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public edbfilemgr.TEDBFileManager FileManager { get { { edbfilemgr.TEDBFileManager result = default(edbfilemgr.TEDBFileManager); result = FFileManager; return result; } } }
		/// <remarks>
		///   <para>Provides access to the lock manager to use, which was specified in the constructor.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public edblockmgr.TEDBLockManager LockManager { get { { edblockmgr.TEDBLockManager result = default(edblockmgr.TEDBLockManager); result = FLockManager; return result; } } }
		/// <remarks>
		///   This property provides access to the file name to use.
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public System.String FileName { get { { System.String result = default(System.String); result = FFileName; return result; } } set { FFileName = (value); } }
		/// <remarks>
		///   This property provides access to the maximum file size to use, in bytes.
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public System.Int32 MaximumFileSize { get { { System.Int32 result = default(System.Int32); result = FMaximumFileSize; return result; } } set { FMaximumFileSize = (value); } }
		[System.ComponentModel.Browsable(false)]
		public System.String FullFileName { get { { System.String result = default(System.String); result = GetFullFileName(); return result; } } }
		/// <remarks>
		///   <para>Indicates whether or not the log manager is open.</para>
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public System.Boolean Opened { get { { System.Boolean result = default(System.Boolean); result = FOpened; return result; } } }
		public void Open()
		{
			if ( ! FOpened )
			{
				InternalOpen();
				FOpened = true;
			}
		}

		public void Close()
		{
			if ( FOpened )
			{
				InternalClose();
				FOpened = false;
			}
		}

		/// <remarks>
		///   <para>Drops (deletes) the log file.</para>
		/// </remarks>
		public void Drop()
		{
			FFileManager.DeleteFile(FullFileName);
		}

		/// <remarks>
		///   <para>Prepares the log manager to read events from the log file by taking a read lock on the log object.</para>
		/// </remarks>
		/// <seealso cref="edbconfig.TEDBLockType"/>
		/// <seealso cref="edblockmgr.TEDBLockManager.LockObject"/>
		public void BeginRead()
		{
			FLockManager.LockObject(FLog, edbconfig.TEDBLockType.ltRead);
			ReadHeader();
		}

		/// <remarks>
		///   <para>Ends a read operation of the log events by unlocking the read lock that was put in place by BeginRead.</para>
		/// </remarks>
		public void EndRead()
		{
			FLockManager.UnlockObject(FLog, edbconfig.TEDBLockType.ltRead);
		}

		/// <remarks>
		///   <para>Causes a log event to be appended to the log file.</para>
		/// </remarks>
		/// <seealso cref="edblogmgr.TEDBLogEvent"/>
		public void LogEvent(edblogmgr.TEDBLogEvent LogEvent)
		{
			// The event is serialised into the write buffer while the transaction lock is held;
			// any failure releases that lock before rethrowing.
			BeginUpdate();
			try
			{
				FWriteStream.Position = 0;
				LogEvent.Save(FWriteStream);
				FWriteStream.Position = 0;
				EndUpdate();
			}
			catch ( System.Exception E )
			{
				System.Object error = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : (System.Object)E;
				Borland.Delphi.Units.System.ExceptObject = error;
				CancelUpdate();
				throw;
			}
		}

		/// <remarks>
		///   <para>Positions LogEvent to the first event in the log file and returns True if an event has been found.</para>
		/// </remarks>
		/// <seealso cref="edblogmgr.TEDBLogEvent"/>
		public System.Boolean First(edblogmgr.TEDBLogEvent LogEvent)
		{
			System.Boolean result = default(System.Boolean);
			FFileStream.LockStream();
			try
			{
				FLoopedOnce = false;
				FNextEventReadNumber = FNextEventNumber;
				result = ReadEvents();
				if ( result )
					LogEvent.Load(FReadStream);
			}
			finally
			{
				FFileStream.UnlockStream();
			}
			return result;
		}

		/// <remarks>
		///   <para>Positions LogEvent to the next event in the log file and returns True if the next event has been found.</para>
		/// </remarks>
		/// <seealso cref="edblogmgr.TEDBLogEvent"/>
		public System.Boolean Next(edblogmgr.TEDBLogEvent LogEvent)
		{
			System.Boolean result = default(System.Boolean);
			edbfilemgr.TEDBFileStream LFileStream = FFileStream;
			LFileStream.LockStream();
			try
			{
				result = false;
				// Only when the buffered events are used up is the file read again; otherwise the
				// next event comes from memory.
				if ( FReadStream.Position == FReadStream.Size )
				{
					if ( ReadEvents() )
					{
						LogEvent.Load(FReadStream);
						result = true;
					}
				}
				else
				{
					LogEvent.Load(FReadStream);
					result = true;
				}
			}
			finally
			{
				LFileStream.UnlockStream();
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
		public static System.String ClassName(TEDBLogManager.MetaTEDBLogManager Self) { return Borland.Delphi.TObjectHelper.ClassName(Self); }
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.Boolean ClassNameIs(TEDBLogManager.MetaTEDBLogManager Self, [System.Runtime.InteropServices.In] System.String Name) { return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name); }
		[Borland.Delphi.TMethodAttribute(4u)]
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public static Borland.Delphi.TClass ClassParent(TEDBLogManager.MetaTEDBLogManager Self) { return Borland.Delphi.TObjectHelper.ClassParent(Self); }
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.Type ClassInfo(TEDBLogManager.MetaTEDBLogManager Self) { return Borland.Delphi.TObjectHelper.ClassInfo(Self); }
		/// <remarks>
		///   <para>Overloaded. Returns <b>True</b> if the object's class type descends from AClass, or if the object is the same type as AClass.</para>
		/// </remarks>
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.Boolean InheritsFrom(TEDBLogManager.MetaTEDBLogManager Self, Borland.Delphi.TClass AClass) { return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass); }
		/// <remarks>
		///   <para>
		/// Overloaded. Returns a Method Pointer corresponding to
		/// the specified name.
		/// </para>
		/// </remarks>
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TEDBLogManager.MetaTEDBLogManager Self, [System.Runtime.InteropServices.In] System.String AName) { return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName); }
		/// <remarks>
		///   <para>
		/// Overloaded. Returns the name of the method at the
		/// specified address.
		/// </para>
		/// </remarks>
		[Borland.Delphi.TMethodAttribute(4u)]
		public static System.String MethodName(TEDBLogManager.MetaTEDBLogManager Self, System.Reflection.MemberInfo ACode) { return Borland.Delphi.TObjectHelper.MethodName(Self, ACode); }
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
		static TEDBLogManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblogmgr.Units.edblogmgr).TypeHandle);
		}
	}
}
