using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Implements a hierarchical sparse bitmap. Bit display is done from left to right, where the left-most bit is bit 0.
	/// </summary>
	[
	TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")
	]
	public class TEDBSparseBitmap : IDisposable
	{
		#region Construction

		public TEDBSparseBitmap(
			[Optional, DefaultParameterValueAttribute(true)] bool Minimal,
			[Optional, DefaultParameterValueAttribute(true)] bool OwnsObjects,
			[Optional, DefaultParameterValueAttribute(0)] int InitialLevel
		)
		{
			// Every bitmap owns one root node for its whole life; all bit queries and bitwise
			// operations are delegated to it. Minimal, OwnsObjects and InitialLevel are passed
			// straight through, so their meaning is set by the node.
			FRootNode=new TEDBSparseBitmapNode(null, InitialLevel, Minimal, OwnsObjects);
		}

		static TEDBSparseBitmap()
		{
			// Forces the static constructor of the edbcommon unit class to run before this type is
			// used, so unit-level state it sets up exists before any bitmap is created.
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommon).TypeHandle);
		}

		public virtual void Dispose()
		{
			// Disposed_ makes a second call do nothing, so the root node is released only once.
			if (!Disposed_)
			{
				// FreeAndNil takes its argument by reference as object, so the field is copied to
				// a local, released, and the cleared value is written back to FRootNode.
				var _TempValue=(object)(FRootNode);
				edbcommon.FreeAndNil(ref _TempValue);
				FRootNode=_TempValue as TEDBSparseBitmapNode;

				Disposed_ = true;
			}
		}
		#endregion

		#region Properties

		[Browsable(false)]
		public int BitCount
		{
			get
			{
				// BitCount is not kept in step with set bits; it is the upper bound that the Next
				// searches and the And, Or, Not and SetBits operations work within. Setting it
				// does not change any bits.
				int result=FBitCount;
				return result;
			}
			set
			{
				FBitCount=value;
			}
		}
		#endregion

		#region Public methods

		//Is bit set?
		/// <summary>
		/// Returns true if a bit in the sparse bitmap is set.
		/// </summary>
		/// <param name="Value">The index of the bit in the sparse bitmap.</param>
		/// <returns>True if the bit is set, false otherwise.</returns>
		public bool BitSet(int Value)
		{
			bool result=FRootNode.BitSet(Value);
			return result;
		}

		/// <summary>
		/// Returns true if a bit in the sparse bitmap is set, false otherwise and an object pointer. If the bit is not set, then the object value is undefined.
		/// </summary>
		/// <param name="Value">The index of the bit in the sparse bitmap.</param>
		/// <param name="StoredObject">The object stored in the sparse bitmap.</param>
		/// <returns>A boolean indicating whether or not the bit is set.</returns>
		public bool BitSet(int Value, ref object StoredObject)
		{
			bool result=FRootNode.BitSet(Value, ref StoredObject);
			return result;
		}

		/// <summary>
		/// Sets a bit in the sparse bitmap.
		/// </summary>
		/// <param name="Value">The index of the bit in the sparse bitmap that is to be set.</param>
		public void SetBit(int Value)
		{
			FRootNode.SetBit(Value);
		}

		/// <summary>
		/// Sets a bit and optionally stores an object in the sparse bitmap.
		/// </summary>
		/// <param name="Value">The index of the bit in the sparse bitmap that is to be set.</param>
		/// <param name="StoredObject">An object to store with the bit.</param>
		/// <param name="FreeStoredObject">True if the stored object is to be freed when the bit is cleared or the sparse bitmap is disposed of, false otherwise.</param>
		public void SetBit(int Value, object StoredObject, [Optional, DefaultParameterValueAttribute(true)] bool FreeStoredObject)
		{
			FRootNode.SetBit(Value, StoredObject, FreeStoredObject);
		}

		//Clear a specific bit
		/// <summary>
		/// Clears a bit in the sparse bitmap.
		/// </summary>
		/// <param name="Value">The index of the bit in the sparse bitmap that is to be cleared.</param>
		/// <param name="FreeStoredObject">True if an object stored with the bit is to be freed, false otherwise.</param>
		public void ClearBit(int Value, [Optional, DefaultParameterValueAttribute(true)] bool FreeStoredObject)
		{
			FRootNode.ClearBit(Value, FreeStoredObject);
		}

		// Bit management

		/// <summary>
		/// Returns the total number of bits set in the sparse bitmap.
		/// </summary>
		/// <returns>The total number of bits set in the sparse bitmap.</returns>
		public int TotalBitsSet()
		{
			int result=FRootNode.TotalBitsSet();
			return result;
		}
		//Next Bit in Bitmap
		/// <summary>
		/// Returns in Value the index of the next set bit in the sparse bitmap, starting at the bit after Value. Value
		/// must initially be set to the current bit value. If a set bit is found, true is returned; if no set bit
		/// is found, false is returned.
		/// </summary>
		/// <param name="Value">The index of the bit to start the search from.</param>
		/// <returns>True if a set bit is found, false otherwise.</returns>
		public bool NextBitSet(ref int Value)
		{
			bool result;
			// A start index at or beyond FBitCount never reaches the root node and returns false,
			// so nothing past the bitmap's range is searched. With FBitCount 100, a start of 100
			// returns false at once.
			if (Value<FBitCount)
				result=FRootNode.NextBitSet(ref Value);
			else
				result=false;
			return result;
		}

		/// <summary>
		/// Returns in Value the index of the next set bit in the sparse bitmap, starting at the bit after Value. Value
		/// must initially be set to the current bit value. If a set bit is found, true is returned; if no set bit
		/// is found, false is returned. A pointer to the stored object is also returned.
		/// </summary>
		/// <param name="Value">The index of the bit to start the search from.</param>
		/// <param name="StoredObject">The stored object. This value is undefined if a set bit is not found.</param>
		/// <returns>True if a set bit is found, false otherwise.</returns>
		public bool NextBitSet(ref int Value, ref object StoredObject)
		{
			bool result;
			// Same range guard as the plain overload; StoredObject is left as it was when the
			// guard fails.
			if (Value<FBitCount)
				result=FRootNode.NextBitSet(ref Value, ref StoredObject);
			else
				result=false;
			return result;
		}

		/// <summary>
		/// Returns in Value the index of the next cleared bit in the sparse bitmap, starting at the bit after Value. Value
		/// must initially be set to the current bit value. If a cleared bit is found, true is returned; if no cleared bit
		/// is found, false is returned.
		/// </summary>
		/// <param name="Value">The index of the bit to start the search from.</param>
		/// <returns>True if a cleared bit is found, false otherwise.</returns>
		public bool NextBitClear(ref int Value)
		{
			bool result;
			// Same range guard: a start at or beyond FBitCount reports no cleared bit, even though
			// every bit past the range is clear.
			if (Value<FBitCount)
				result=FRootNode.NextBitClear(ref Value);
			else
				result=false;
			return result;
		}

		/// <summary>
		/// Returns the next set bit after <paramref name="Value"/>.  <paramref name="MaxBits"/> is the maximum number bits to search through for a set bit.  0 disables this.
		/// </summary>
		public int NextBitsSet(int Value, int MaxBits)
		{
			// Unlike the other searches this returns a status code rather than a bool and Value is
			// passed by value, so the caller never sees where the search stopped. The result is 1
			// when the start is out of range or the node search fails; otherwise it is whatever
			// the node left in it, starting from 0.
			int result;
			if (Value<FBitCount)
			{
				result=0;
				if (!FRootNode.NextBitsSet(ref Value, ref result, MaxBits))
					result=1;
			}
			else
				result=1;
			return result;
		}
		//Prior Bit in Bitmap
		/// <summary>
		/// Returns in Value the index of the prior set bit in the sparse bitmap, starting at the bit before Value. Value
		/// must initially be set to the current bit value. If a set bit is found, true is returned; if no set bit
		/// is found, false is returned.
		/// </summary>
		/// <param name="Value">On entry, the index of the bit to start the search from, on exit, the prior set bit.</param>
		/// <returns>True if a set bit is found, false otherwise.</returns>
		public bool PriorBitSet(ref int Value)
		{
			bool result;
			// Searches go backwards from the bit before Value, so a start of 0 or below has
			// nothing before it and returns false without calling the node.
			if (Value>0)
				result=FRootNode.PriorBitSet(ref Value);
			else
				result=false;
			return result;
		}

		/// <summary>
		/// Returns in Value the index of the prior set bit in the sparse bitmap, starting at the bit before Value. Value
		/// must initially be set to the current bit value. If a set bit is found, true is returned; if no set bit
		/// is found, false is returned. A pointer to the stored object is also returned.
		/// </summary>
		/// <param name="Value">On entry, the index of the bit to start the search from, on exit, the prior set bit.</param>
		/// <param name="StoredObject">The stored object. This value is undefined if a set bit is not found.</param>
		/// <returns>True if a set bit is found, false otherwise.</returns>
		public bool PriorBitSet(ref int Value, ref object StoredObject)
		{
			bool result;
			// Same lower-bound guard; StoredObject is left untouched when Value is 0 or below.
			if (Value>0)
				result=FRootNode.PriorBitSet(ref Value, ref StoredObject);
			else
				result=false;
			return result;
		}

		/// <summary>
		/// Returns in Value the index of the prior cleared bit in the sparse bitmap, starting at the bit before Value. Value
		/// must initially be set to the current bit value. If a cleared bit is found, true is returned; if no cleared bit
		/// is found, false is returned.
		/// </summary>
		/// <param name="Value">The index of the bit to start the search from.</param>
		/// <returns>True if a cleared bit is found, false otherwise.</returns>
		public bool PriorBitClear(ref int Value)
		{
			bool result;
			// Same lower-bound guard as PriorBitSet.
			if (Value>0)
				result=FRootNode.PriorBitClear(ref Value);
			else
				result=false;
			return result;
		}
		/// <summary>
		/// Returns the next set bit before <paramref name="Value"/>.  <paramref name="MaxBits"/> is the maximum number bits to search through for a set bit.  0 disables this.
		/// </summary>
		public int PriorBitsSet(int Value, int MaxBits)
		{
			int result;
			// Mirrors NextBitsSet: the result is 1 for a start of 0 or below or a failed node
			// search, otherwise the value the node left in it.
			if (Value>0)
			{
				result=0;
				if (!FRootNode.PriorBitsSet(ref Value, ref result, MaxBits))
					result=1;
			}
			else
				result=1;
			return result;
		}
		//Bitwise ops
		public void AndBits(TEDBSparseBitmap Source)
		{
			// Only this bitmap's FBitCount bounds the operation; Source's own BitCount is not
			// consulted.
			FRootNode.AndBits(Source.FRootNode, FBitCount);
		}

		public void OrBits(TEDBSparseBitmap Source)
		{
			FRootNode.OrBits(Source.FRootNode, FBitCount);
		}

		public void NotBits()
		{
			// Inverts bits only up to FBitCount, so bits at or beyond it stay clear.
			FRootNode.NotBits(FBitCount);
		}

		//Bitwise ops
		public void ClearBits()
		{
			// Takes no bit count; it clears the tree and leaves FBitCount as it was.
			FRootNode.ClearBits();
		}

		public void SetBits()
		{
			// Sets every bit from 0 up to FBitCount, so FBitCount must be set first for this to
			// cover the intended range.
			FRootNode.SetBits(FBitCount);
		}

		/// <summary>
		/// Copies another sparse bitmap.
		/// </summary>
		/// <param name="Source">The sparse bitmap to copy.</param>
		public void Assign(TEDBSparseBitmap Source)
		{
			//Get the bit count
			FBitCount=Source.FBitCount;
			//Copy the root node
			FRootNode.Assign(Source.FRootNode);
		}

		/// <summary>
		/// Saves the status of the sparse bitmap to a persistent stream.
		/// </summary>
		/// <param name="Stream">The stream to write the status to.</param>
		public void Save(TEDBStream Stream)
		{
			// The bit count is written ahead of the node data, and Load reads them in the same
			// order; changing the order here breaks reading saved streams.
			Stream.WriteInteger(FBitCount);
			FRootNode.Save(Stream);
		}

		/// <summary>
		/// Loads the status of a sparse bitmap from a persistent stream that was formerly stored with Save.
		/// </summary>
		/// <param name="Stream">The stream to read the status from.</param>
		public void Load(TEDBStream Stream)
		{
			// Existing bits are cleared before the new count and node data are read, so the loaded
			// state is not merged with bits already set.
			ClearBits();
			// FBitCount is overwritten from the stream in place of any count set earlier.
			Stream.ReadInteger(ref FBitCount);
			FRootNode.Load(Stream);
		}

		// Misc

		/// <summary>
		/// Returns a string representation of the sparse bitmap, useful for debugging purposes.
		/// </summary>
		/// <returns>A string representation of the sparse bitmap.</returns>
		public string Dump()
		{
			// The 1 is handed to the root node as its starting argument for the dump.
			string result=FRootNode.Dump(1);
			return result;
		}
		public void Free()
		{
			// Delphi-style Free is routed to the runtime helper instead of calling Dispose
			// directly.
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			g result=TObjectHelper.ClassType(this);
			return result;
		}
		#endregion //* public
		#region Class methods and constructors

		[TMethodAttribute(4u)]
		public static string ClassName(MetaClass Self)
		{
			string result=TObjectHelper.ClassName(Self);
			return result;
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(MetaClass Self, [In] string Name)
		{
			bool result=TObjectHelper.ClassNameIs(Self, Name);
			return result;
		}

		[TMethodAttribute(4u)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(MetaClass Self)
		{
			g result=TObjectHelper.ClassParent(Self);
			return result;
		}

		[TMethodAttribute(4u)]
		public static Type ClassInfo(MetaClass Self)
		{
			Type result=TObjectHelper.ClassInfo(Self);
			return result;
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(MetaClass Self, g AClass)
		{
			bool result=TObjectHelper.InheritsFrom(Self, AClass);
			return result;
		}

		[TMethodAttribute(4u)]
		public static System.Reflection.MemberInfo MethodAddress(MetaClass Self, [In] string AName)
		{
			System.Reflection.MemberInfo result=TObjectHelper.MethodAddress(Self, AName);
			return result;
		}

		[TMethodAttribute(4u)]
		public static string MethodName(MetaClass Self, System.Reflection.MemberInfo ACode)
		{
			string result=TObjectHelper.MethodName(Self, ACode);
			return result;
		}

		public object FieldAddress([In] string AName)
		{
			object result=TObjectHelper.FieldAddress(this, AName);
			return result;
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		#endregion

		#region Class constructors, destructors, fields, properties and methods
		[CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisibleAttribute(false)]
		public class MetaClass : g //* Constructors
		{
			public static MetaClass Instance;
			public MetaClass()
			{
				// Ties this metaclass to TEDBSparseBitmap so class-level helpers such as ClassName
				// resolve to it.
				FInstanceTypeHandle=typeof(TEDBSparseBitmap).TypeHandle;
			}

			static MetaClass()
			{
				// A single shared instance serves as the metaclass; the static constructor of
				// TEDBSparseBitmap is forced to run afterwards so its unit setup has happened.
				Instance=new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBSparseBitmap).TypeHandle);
			}

			public virtual object Create([Optional, DefaultParameterValueAttribute(true)] bool Minimal, //* Constructors
				[Optional, DefaultParameterValueAttribute(true)] bool OwnsObjects, [Optional, DefaultParameterValueAttribute(0)] int InitialLevel)
			{
				// Virtual so a descendant metaclass can construct a descendant type with the same
				// arguments.
				object result=new TEDBSparseBitmap(Minimal, OwnsObjects, InitialLevel);
				return result;
			}
		}


		#endregion

		/// <summary>
		/// Internal so other bitmaps, through Assign, AndBits and OrBits, can read the fields
		/// directly.
		/// </summary>
		internal int FBitCount;
		internal TEDBSparseBitmapNode FRootNode;
		protected internal bool Disposed_=false;
	}
}
