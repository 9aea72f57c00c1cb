/*
 * Holds two containers. The first is a first-in, first-out queue of objects kept in one array,
 * with a head index and a live count. Items are added at the end and taken from the head. The head
 * goes back to zero only when the queue is emptied, and the array only ever grows. The second is a
 * list of threads where each read or change runs between Lock and Unlock on one critical section;
 * Clear stops, waits for and frees each thread in turn. Both classes have a nested Ancestor
 * class-reference type and static members that pass calls to TObjectHelper.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Borland.Delphi;

	#region unit edbcommon

	#region TelriTia Object Queue

	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
	public class TEDBObjectQueue : IDisposable
	{

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class Ancestor : TClass
	{
		/// <summary>
		/// One shared class reference, created by the static constructor below.
		/// </summary>
		public static Ancestor Instance;
		public virtual object CreateInstance()
		{
			// Builds a queue with the parameterless constructor, so a new instance starts empty
			// with no array yet.
			object Result = new TEDBObjectQueue();
			return Result;
		}

		public Ancestor()
		{
			// Stores the queue's type handle in the inherited field, which ties this class
			// reference to TEDBObjectQueue.
			FInstanceTypeHandle = typeof(TEDBObjectQueue).TypeHandle;
		}
		
		static Ancestor()
		{
			Instance = new Ancestor();
			// Runs the queue's static constructor as well, which in turn runs the edbcommon unit's
			// class constructor.
			RuntimeHelpers.RunClassConstructor(typeof(TEDBObjectQueue).TypeHandle);
		}
	}


		/// <summary>
		/// Index of the head item in FObjects. Slots before it hold items that were already
		/// dequeued and are not reused until the queue empties.
		/// </summary>
		internal int FPosition;
		internal int FCount;
		/// <summary>
		/// Length of FObjects as last set by SetCapacity; it is zero until the first Enqueue.
		/// </summary>
		internal int FCapacity;
		internal object[] FObjects;
		protected internal bool Disposed_;
		/// <summary>
		/// Frees only the live range, from the last item back to the head, and writes each nil
		/// result back into its slot. Items that were already dequeued or taken out by DequeueAll
		/// are not touched.
		/// </summary>
		internal void FreeObjects()
		{
            try
            {
                for (int i = FPosition + FCount - 1; i >= FPosition; i--)
                {
                    object obj = FObjects[i];
                    Units.edbcommon.FreeAndNil(ref obj);
                    FObjects[i] = (object)obj;
                }
            }
            finally
            {
                // Runs in finally, so the queue reads as empty even if freeing an item throws part
                // way through.
                FCount = 0;
                FPosition = 0;
            }
		}

		internal void SetCapacity(int Value)
		{
            // Passes the needed size through BlockOffset with the block size from GetExpandCount,
            // so the array is replaced in steps and not on every Enqueue.
            Value = Units.edbcommon.BlockOffset(Value, GetExpandCount());
            // Only growth is handled; a smaller value leaves the array as it is, so capacity never
            // shrinks.
            if (Value > FCapacity)
            {
                object[] objectArray = FObjects;
                FObjects = new object[Value];
                if (Value > 0 && objectArray != null)
                    Array.Copy(objectArray, FObjects, Math.Min(objectArray.Length, Value));
                FCapacity = Value;
            }
		}

		protected internal virtual int GetExpandCount()
		{
			int Result = 0;
            // Block size for array growth; a subclass can override it to change the step.
            Result = 0x100;
			return Result;
		}

		public virtual void Dispose()
		{
            // Disposed_ makes a second Dispose do nothing, so queued items are freed only once.
            if (!Disposed_)
            {
                FreeObjects();
                Disposed_ = true;
            }
		}

		[System.ComponentModel.Browsable(false)]
		public int Count
		{
			get { int Result = 0; Result = FCount; return Result; }
		}

		public void Enqueue(object Value)
		{
            // The count is raised first, so FPosition + FCount - 1 is the new tail slot. For
            // example, with FPosition 2 and FCount 1, the count becomes 2 and the value goes to
            // index 3.
            FCount++;
            SetCapacity(FPosition + FCount);
            FObjects[FPosition + FCount - 1] = Value;
		}

		public void Enqueue(object[] Value)
		{
            // A null array adds nothing, but SetCapacity still runs with the current end.
            FCount += (Value != null ? Value.Length : 0);
            SetCapacity(FPosition + FCount);
            if (Value != null)
                Array.Copy(Value, 0, FObjects, FPosition + FCount - Value.Length, Value.Length);
		}

		public object Dequeue()
		{
			object Result = null;
            // An empty queue returns null. A queued null also returns null, so Count is the only
            // way to tell the two apart.
            if (FCount > 0)
            {
                Result = FObjects[FPosition];
                FCount--;
                // When the last item leaves, the head goes back to zero, so later items are
                // written from the start of the array again.
                if (FCount == 0)
                    FPosition = 0;
                else
                    FPosition += 1;
            }
			return Result;
		}

		public object[] DequeueAll()
		{
            object[] Result = default(object[]);
            // Always returns a new array, with length zero when the queue is empty.
            Result = new object[FCount];
            if (FCount > 0)
            {
                // Copies only the live range, in order; the caller receives these objects and
                // FreeObjects will no longer free them.
                Array.Copy(FObjects, FPosition, Result, 0, FCount);
                FCount = 0;
                FPosition = 0;
            }
			return Result;
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: Borland.Delphi.TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static string ClassName(Ancestor Self)
		{
			string Result = "";
			Result = TObjectHelper.ClassName(Self);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static bool ClassNameIs(Ancestor Self,
		[In] string Name)
		{
			bool Result = false;
			Result = TObjectHelper.ClassNameIs(Self, Name);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		[return: Borland.Delphi.TAliasType(typeof(TClass))]
		public static TClass ClassParent(Ancestor Self)
		{
			TClass Result = default(TClass);
			Result = TObjectHelper.ClassParent(Self);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static Type ClassInfo(Ancestor Self)
		{
			Type Result = default(Type);
			Result = TObjectHelper.ClassInfo(Self);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static bool InheritsFrom(Ancestor Self,
		TClass AClass)
		{
			bool Result = false;
			Result = TObjectHelper.InheritsFrom(Self, AClass);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Reflection.MemberInfo MethodAddress(Ancestor Self,
		[In] string AName)
		{
			System.Reflection.MemberInfo Result = default(System.Reflection.MemberInfo);
			Result = TObjectHelper.MethodAddress(Self, AName);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static string MethodName(Ancestor Self, System.Reflection.MemberInfo ACode)
		{
			string Result = "";
			Result = TObjectHelper.MethodName(Self, ACode);
			return Result;
		}

		public object FieldAddress([In] string AName)
		{
			object Result = null;
			Result = TObjectHelper.FieldAddress(this, AName);
			return Result;
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		static TEDBObjectQueue()
		{
			// Makes sure the edbcommon unit's class constructor, whose FreeAndNil and BlockOffset
			// this class calls, has run before the queue is used.
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcommon).TypeHandle);
		}

		public TEDBObjectQueue()
		{
		}
	}
	#endregion
	#region TelriTia Thread List

	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
	public class TEDBThreadList : IDisposable
	{

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class Ancestor : TClass
	{
		public static Ancestor Instance;
		public virtual object CreateInstance()
		{
			object Result = new TEDBThreadList();
			return Result;
		}

		public Ancestor()
		{
			FInstanceTypeHandle = typeof(TEDBThreadList).TypeHandle;
		}
		
		static Ancestor()
		{
			Instance = new Ancestor();
			RuntimeHelpers.RunClassConstructor(typeof(TEDBThreadList).TypeHandle);
		}
	}


		/// <summary>
		/// Guards every access to FList made through this class; Dispose frees it last because
		/// Clear still needs it.
		/// </summary>
		internal TEDBCriticalSection FSection;
		internal TEDBObjectList FList;
		protected internal bool Disposed_;
		internal int GetCount()
		{
			int Result = 0;
			// Reads the count under the lock, so it does not mix with an Add, Insert, Remove or
			// Clear running at the same time on another thread.
			Lock();
            try
            {
                Result = FList.Count;
            }
            finally
            {
                Unlock();
            }
			return Result;
		}

		internal TEDBThread GetThread(int Index)
		{
            TEDBThread Result = default(TEDBThread);
            Lock();
            try
            {
                // The cast with as gives null when the entry at Index is not a TEDBThread.
                Result = FList[Index] as TEDBThread;
            }
            finally
            {
                Unlock();
            }
            return Result;
		}

		internal void SetThread(int Index, TEDBThread Value)
		{
            Lock();
            try
            {
                FList[Index] = Value;
            }
            finally
            {
                Unlock();
            }
		}

		public TEDBThreadList()
		{
            FSection = new TEDBCriticalSection();
            FList = new TEDBObjectList();
		}

		public virtual void Dispose()
		{
            if (!Disposed_)
            {
                // Clear runs first while the list and the critical section still exist, because it
                // locks and then stops and frees each thread still listed.
                Clear();
                object obj1 = (object)FList;
                Units.edbcommon.FreeAndNil(ref obj1);
                FList = obj1 as TEDBObjectList;
                object obj2 = (object)FSection;
                Units.edbcommon.FreeAndNil(ref obj2);
                // The critical section is freed after the list, because nothing locks once the
                // threads are gone.
                FSection = obj2 as TEDBCriticalSection;
                Disposed_ = true;
            }
		}

		[System.ComponentModel.Browsable(false)]
		public int Count
		{
			get { int Result = 0; Result = GetCount(); return Result; }
		}

		[System.ComponentModel.Browsable(false)]
		[System.Runtime.CompilerServices.IndexerName("Threads")]

		public TEDBThread this[int Index]
		{
			get { TEDBThread Result = default(TEDBThread); Result = GetThread(Index); return Result; }
			set { SetThread(Index, value); }
		}

		/// <summary>
		/// Public so that a caller can hold the lock across several calls, such as reading Count
		/// and then indexing.
		/// </summary>
		public void Lock()
		{
			FSection.Enter();
		}

		public void Unlock()
		{
			FSection.Leave();
		}

		public void Add(TEDBThread Value)
		{
            Lock();
            try
            {
                FList.Add(Value);
            }
            finally
            {
                Unlock();
            }
		}

		public void Insert(int Index, TEDBThread Value)
		{
            Lock();
            try
            {
                FList.Insert(Index, Value);
            }
            finally
            {
                Unlock();
            }
		}

		public bool Remove(TEDBThread Value)
		{
            bool Result = false;
            Lock();
            try
            {
                // Returns whatever FList.Remove reports. The thread is only taken off the list; it
                // is not stopped or freed.
                Result = FList.Remove(Value);
            }
            finally
            {
                Unlock();
            }
            return Result;
		}

		public void Clear()
		{
            Lock();
            try
            {
                // Works from the last entry back. The lock is held for the whole loop, so other
                // callers wait until every thread has stopped.
                while (FList.Count > 0)
                {
                    TEDBThread LThread = FList[FList.Count - 1] as TEDBThread;
                    try
                    {
                        // Turning off FreeOnTerminate keeps the thread from freeing itself when it
                        // ends, so WaitFor and the FreeAndNil below still have a live object.
                        LThread.FreeOnTerminate = false;
                        LThread.Terminate();
                        LThread.WaitFor();
                    }
                    finally
                    {
                        // Runs in finally, so the entry is removed and freed even if Terminate or
                        // WaitFor throws; otherwise the loop would meet the same entry again.
                        FList.Remove(LThread);
                        object obj1 = (object)LThread;
                        Units.edbcommon.FreeAndNil(ref obj1);
                        LThread = obj1 as TEDBThread;
                    }
                }
            }
            finally
            {
                Unlock();
            }
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: Borland.Delphi.TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static string ClassName(Ancestor Self)
		{
			string Result = "";
			Result = TObjectHelper.ClassName(Self);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static bool ClassNameIs(Ancestor Self,
		[In] string Name)
		{
			bool Result = false;
			Result = TObjectHelper.ClassNameIs(Self, Name);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		[return: Borland.Delphi.TAliasType(typeof(TClass))]
		public static TClass ClassParent(Ancestor Self)
		{
			TClass Result = default(TClass);
			Result = TObjectHelper.ClassParent(Self);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static Type ClassInfo(Ancestor Self)
		{
			Type Result = default(Type);
			Result = TObjectHelper.ClassInfo(Self);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static bool InheritsFrom(Ancestor Self,
		TClass AClass)
		{
			bool Result = false;
			Result = TObjectHelper.InheritsFrom(Self, AClass);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Reflection.MemberInfo MethodAddress(Ancestor Self,
		[In] string AName)
		{
			System.Reflection.MemberInfo Result = default(System.Reflection.MemberInfo);
			Result = TObjectHelper.MethodAddress(Self, AName);
			return Result;
		}

		[Borland.Delphi.TMethodAttribute(4)]
		public static string MethodName(Ancestor Self, System.Reflection.MemberInfo ACode)
		{
			string Result = "";
			Result = TObjectHelper.MethodName(Self, ACode);
			return Result;
		}

		public object FieldAddress([In] string AName)
		{
			object Result = null;
			Result = TObjectHelper.FieldAddress(this, AName);
			return Result;
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		static TEDBThreadList()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcommon).TypeHandle);
		}
	}
	#endregion
	#endregion
}
