/*
 * Handle registry that gives objects small integer handles and finds them again by handle. A
 * bitmap sized to the registry's maximum marks which handles are in use. A parallel object array,
 * plus a lock array for lockable registries, grows on demand, with a sixteenth of that maximum
 * passed to BlockOffset as the step. AddObject takes the first clear bit found from 0 and writes
 * it into the object's Handle. RemoveObject sets Handle back to 0, and FreeObjects walks the set
 * bits to free everything still registered. TEDBHandleObject is the base of the registered objects
 * and carries only that handle.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using Borland.Delphi;
	using Evberel.TelriTia.Data;
	using Evberel.TelriTia.Data.Engine.Units;

	/// <summary>
	/// Base of the objects a TEDBHandleObjects registry holds: Handle is the slot the registry gave
	/// the object, 0 while it is not registered.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
	public class TEDBHandleObject
	{
		internal int FHandle;

		public TEDBHandleObject()
		{
		}

		/// <summary>
		/// Forces edbcommon's static constructor to run before any handle object is used.
		/// </summary>
		static TEDBHandleObject()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommon).TypeHandle);
		}

		[Browsable(false)]
		public int Handle
		{
			get
			{
				int result = FHandle;
				return result;
			}
			set
			{
				FHandle = value;
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class jd : g
		{
			public static jd afr;

			/// <summary>
			/// Class record of the plain handle object; sp builds a new TEDBHandleObject.
			/// </summary>
			public jd()
			{
				FInstanceTypeHandle = typeof(TEDBHandleObject).TypeHandle;
			}

			static jd()
			{
				afr = new jd();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBHandleObject).TypeHandle);
			}

			public virtual object sp()
			{
				object result = new TEDBHandleObject();
				return result;
			}
		}
	}

	/**
	 * * TEDBHandleObjects
	 * */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
	public class TEDBHandleObjects : System.IDisposable
	{
		/// <summary>
		/// Set bit n means handle n is taken. BitCount is the maximum size and also the upper bound
		/// of a valid handle.
		/// </summary>
		internal TEDBBitmap FHandles;
		internal bool FLockableObjects;
		internal bool FFreeing;
		/// <summary>
		/// Indexed directly by handle. FObjectLocks is allocated only for lockable registries and
		/// runs parallel to it.
		/// </summary>
		internal TEDBHandleObject[] FObjects;
		internal int[] FObjectLocks;
		/// <summary>
		/// Raised to slot plus one on each store and never lowered, so it is not a count of live
		/// objects.
		/// </summary>
		internal int FNumObjects;
		/// <summary>
		/// MaximumSize / 16, e.g. 256 for a 4096-handle registry.
		/// </summary>
		internal int FObjectExpandCount;
		internal int FObjectCapacity;
		protected internal bool Disposed_;
		internal void SetObjectCapacity(int Value)
		{
			// The arrays only grow: after BlockOffset, a value not above the current capacity
			// changes nothing. On growth, existing slots are copied into the new arrays, and the
			// lock array is rebuilt only for lockable registries.
			Value = edbcommon.BlockOffset(Value, FObjectExpandCount);
			if (Value > FObjectCapacity)
			{
				int LNewLength = Value;
				if (LNewLength < 0) LNewLength = 0;
				TEDBHandleObject[] LOldObjects = FObjects;
				TEDBHandleObject[] LNewObjects = new TEDBHandleObject[LNewLength];
				if (Value > 0 && LOldObjects != null)
				{
					int LCopyCount = Math.Min(LOldObjects.Length, Value);
					if (LCopyCount > 0) Array.Copy(LOldObjects, LNewObjects, LCopyCount);
				}
				FObjects = LNewObjects;
				if (FLockableObjects)
				{
					int[] LOldLocks = FObjectLocks;
					int[] LNewLocks = new int[LNewLength];
					if (Value > 0 && LOldLocks != null)
					{
						int LCopyCount = Math.Min(LOldLocks.Length, Value);
						if (LCopyCount > 0) Array.Copy(LOldLocks, LNewLocks, LCopyCount);
					}
					FObjectLocks = LNewLocks;
				}
				FObjectCapacity = Value;
			}
		}

		internal void SetNumObjects(int Value)
		{
			// Never lowers the count.
			if (Value > FNumObjects)
			{
				FNumObjects = Value;
				SetObjectCapacity(Value);
			}
		}

		internal void PutObject(int Value, TEDBHandleObject	ObjectToStore,
			[Optional, DefaultParameterValue(true)] bool FreeStoredObject)
		{
			if (ObjectToStore != null)
			{
				// An occupied slot is freed only when FreeStoredObject is set and the slot lies
				// inside the count. Otherwise the old occupant is overwritten without being freed.
				if (Value < FNumObjects & FreeStoredObject)
				{
					object o_FObjects_Value = FObjects[Value];
					edbcommon.FreeAndNil(ref o_FObjects_Value);
					FObjects[Value] = o_FObjects_Value as TEDBHandleObject;
				}
				// Grows the count and the arrays before the write so the slot exists; e.g. storing
				// at handle 5 raises the count to 6.
				SetNumObjects(Value + 1);
				FObjects[Value] = ObjectToStore;
			} else if (Value < FNumObjects) {
				if (FreeStoredObject)
				{
					object o_FObjects_Value = FObjects[Value];
					edbcommon.FreeAndNil(ref o_FObjects_Value);
					FObjects[Value] = o_FObjects_Value as TEDBHandleObject;
				} else {
					FObjects[Value] = null;
				}
			}
		}

		internal bool ValidHandle(int Value)
		{
			// Accepts 1 through BitCount inclusive. Zero, the unregistered handle, and negative
			// values fail.
			int tempLeft = Value;
			int tempRight = Value <= FHandles.BitCount ? 1 : 0;
			bool result = tempLeft > 0 ? (tempRight != 0) : false;
			return result;
		}

		/// <summary>
		/// Only the bitmap is allocated here; the object and lock arrays stay null until the first
		/// store or lock grows them.
		/// </summary>
		public TEDBHandleObjects(int MaximumSize, [Optional, DefaultParameterValue(false)] bool ObjectsAreLockable)
		{
			FHandles = new TEDBBitmap();
			FHandles.BitCount = MaximumSize;
			FObjectExpandCount = MaximumSize / 16;
			FLockableObjects = ObjectsAreLockable;
		}

		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				// Frees the registered objects before the bitmap, because FreeObjects finds them
				// by walking that bitmap.
				FreeObjects();
				object o_FHandles = FHandles;
				edbcommon.FreeAndNil(ref o_FHandles);
				FHandles = o_FHandles as TEDBBitmap;
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public int NumObjects
		{
			get
			{
				int result = FNumObjects;
				return result;
			}
			set
			{
				SetNumObjects(value);
			}
		}

		/// <summary>
		/// WaitCount defaults to the largest uint and WaitTime to 0, and both are passed to
		/// WriteLock unchanged. Returns false at once for a non-lockable registry or an invalid
		/// handle.
		/// </summary>
		public bool LockObject(TEDBHandleObject Value, [Optional, DefaultParameterValue(4294967295u)] uint WaitCount, [Optional, DefaultParameterValue(0u)] uint WaitTime)
		{
			bool result;
			if (FLockableObjects && ValidHandle(Value.Handle))
			{
				// Grows the arrays so that the lock slot for this handle exists even when no
				// object has been stored there yet.
				SetNumObjects(Value.Handle);
				result = edbcommon.WriteLock(ref FObjectLocks[Value.Handle], WaitCount, WaitTime);
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool UnlockObject(TEDBHandleObject Value)
		{
			bool result;
			// Also requires the handle to be below the count, so only a lock slot the arrays have
			// reached is released.
			if (FLockableObjects && ValidHandle(Value.Handle) && Value.Handle < FNumObjects)
			{
				result = edbcommon.WriteUnlock(ref FObjectLocks[Value.Handle]);
			}
			else
			{
				result = false;
			}
			return result;
		}

		public void AddObject(TEDBHandleObject Value, [Optional, DefaultParameterValue(false)] bool AcquireLock)
		{
			int LHandle;
			LHandle = 0;
			// Searches the bitmap from 0 for a clear bit. When none is left, the registry is full
			// and the exception reports its capacity.
			if (FHandles.NextBitClear(ref LHandle))
			{
				FHandles.SetBit(LHandle);
				// Any object still in the chosen slot is freed. The handle is written to the
				// object after it is stored and before LockObject, which reads it.
				PutObject(LHandle, Value, true);
				Value.Handle = LHandle;
				// Makes one lock attempt with no wait. If it fails, the object stays registered
				// when the exception is thrown.
				if (AcquireLock && FLockableObjects && !LockObject(Value, 1u, 0u))
				{
					throw new Exception(edbstring.FormatString("Cannot lock new handle object (%s)", new string[] { edbstring.IntToString(Value.Handle) }));
				}
			} else {
				throw new Exception(edbstring.FormatString("Handle objects container capacity (%s) exceeded", new string[] { edbstring.IntToString(FHandles.BitCount) }));
			}
		}

		public void SetObject(TEDBHandleObject Value)
		{
			// Re-registers an object under the handle it already carries without freeing the
			// slot's previous occupant. An invalid handle is ignored without error.
			if (ValidHandle(Value.Handle))
			{
				FHandles.SetBit(Value.Handle);
				PutObject(Value.Handle, Value, false);
			}
		}

		public void ClearObject(TEDBHandleObject Value)
		{
			if (ValidHandle(Value.Handle))
			{
				// Unregisters the object without freeing it and without resetting its Handle.
				FHandles.ClearBit(Value.Handle);
				PutObject(Value.Handle, null, false);
			}
		}

		public bool RemoveObject(TEDBHandleObject Value, [Optional, DefaultParameterValue(false)] bool ReleaseLock)
		{
			bool result = false;
			// Handle 0 means not registered, so nothing happens and false is returned. Unlike the
			// other lookups, this path does not check ValidHandle.
			if (Value.Handle != 0)
			{
				result = FHandles.BitSet(Value.Handle);
				if (result)
				{
					FHandles.ClearBit(Value.Handle);
					PutObject(Value.Handle, null, false);
					// Unlocking is skipped while FreeObjects is running. It runs before Handle is
					// reset because UnlockObject reads Value.Handle.
					if (!FFreeing & ReleaseLock && FLockableObjects)
					{
						UnlockObject(Value);
					}
				}
				// Reset even when the bit was not set, so the object always ends up unregistered;
				// the result tells whether it had been registered.
				Value.Handle = 0;
			}
			return result;
		}

		public bool ObjectExists(int Handle)
		{
			bool result;
			if (ValidHandle(Handle))
			{
				result = FHandles.BitSet(Handle);
			}
			else
			{
				result = false;
			}
			return result;
		}

		public TEDBHandleObject FindObject(int Handle)
		{
			TEDBHandleObject result = null;
			if (ValidHandle(Handle) && FHandles.BitSet(Handle))
			{
				result = FObjects[Handle];
			}
			return result;
		}

		public bool NextObject(ref int Handle, ref TEDBHandleObject HandleObject)
		{
			// Handle is both the search start and, on success, the handle found, so a caller
			// passes it back in to continue the walk.
			bool result = FHandles.NextBitSet(ref Handle);
			if (result)
			{
				HandleObject = FObjects[Handle];
			} else {
				HandleObject = null;
			}
			return result;
		}

		public void FreeObjects()
		{
			// While this flag is set, RemoveObject calls skip unlocking; the finally block resets
			// it even if freeing throws.
			FFreeing = true;
			try
			{
				{
					TEDBHandleObject LHandleObject = null;
					int i = 0;
					while (NextObject(ref i, ref LHandleObject))
					{
						// Clearing the bit before freeing stops the next NextBitSet call from
						// returning this object again, so the loop moves on from the same i.
						ClearObject(LHandleObject);
						{
							object o_LHandleObject = LHandleObject;
							edbcommon.FreeAndNil(ref o_LHandleObject);
							LHandleObject = o_LHandleObject as TEDBHandleObject;
						}
					}
				}
			}
			finally
			{
				FFreeing = false;
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		/// <summary>
		/// The static class-level helpers take the registry's class record as Self and forward to
		/// TObjectHelper.
		/// </summary>
		[TMethodAttribute(4u)]
		public static string ClassName(HandleObjectsMeta Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(HandleObjectsMeta Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(HandleObjectsMeta Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4u)]
		public static Type ClassInfo(HandleObjectsMeta Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(HandleObjectsMeta Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(HandleObjectsMeta Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4u)]
		public static string MethodName(HandleObjectsMeta Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class HandleObjectsMeta : g
		{
			public static HandleObjectsMeta Instance;

			public HandleObjectsMeta()
			{
				FInstanceTypeHandle = typeof(TEDBHandleObjects).TypeHandle;
			}

			static HandleObjectsMeta()
			{
				// Builds the shared class record, then runs the registry's static constructor.
				Instance = new HandleObjectsMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBHandleObjects).TypeHandle);
			}

			public virtual object CreateInstance(int MaximumSize, [Optional, DefaultParameterValue(false)] bool ObjectsAreLockable)
			{
				// Constructs a registry with the given maximum size and lock option.
				object result = new TEDBHandleObjects(MaximumSize, ObjectsAreLockable);
				return result;
			}
		}
	}
}
