/*
 * Adapts an index navigator to a local cursor. Row count, range bounds and the final row check
 * come from the owning cursor, and the navigator adds an optional restricted key on top. Range
 * checks apply only while this navigator's index is the cursor's active index. SetRestrictedKey
 * turns the restriction on and ClearRestrictedKey turns it off, while the key-value buffer lives
 * until Dispose. A nested MetaClass singleton builds instances from a cursor, owner and number.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBCursorIndexNavigator : TEDBIndexNavigator {
		/// <summary>
		/// Owning cursor, set once by the constructor, that supplies row counts, range values and
		/// per-row validity.
		/// </summary>
		internal TEDBLocalCursor FCursor;
		internal bool FRestrictedKey;
		internal int FRestrictedPartialLength;
		internal bool FRestrictedCaseInsensitive;
		internal TEDBContainedIndexKeyValues FRestrictedKeyValues;
		protected internal override /*virtual*/ int GetRowCount()
		{
			int Result = 0;
Result = FCursor.RowCount;
			return Result;
		}
		protected internal override /*virtual*/ bool GetRangeInEffect()
		{
			bool Result = false;
Result = FCursor.RangeInEffect;
			return Result;
		}
		protected internal override /*virtual*/ TEDBKeyValues GetRangeStartKeyValues()
		{
			TEDBKeyValues Result = null;
Result = FCursor.RangeStartValues;
			return Result;
		}
		protected internal override /*virtual*/ TEDBKeyValues GetRangeEndKeyValues()
		{
			TEDBKeyValues Result = null;
Result = FCursor.RangeEndValues;
			return Result;
		}
		protected internal override /*virtual*/ int CheckRange(TEDBValues SearchValues)
		{
			int Result = 0;
// A range set on another index does not bound this one, so the result stays 0, meaning in range,
// unless this index is the cursor's active index.
if (FCursor.RangeInEffect && FIndexNumber == FCursor.ActiveIndex)
{
	if (SearchValues == null)
	
	{
	// A missing search value is reported as lying before the range start.
	Result = -1;
	}
	else
	if (FCursor.RangeStartValues.Compare(SearchValues, 0, false) == 1)
	
	{
	Result = -1;
	}
	
	else
	if (FCursor.RangeEndValues.Compare(SearchValues, 0, false) == -1)
	
	{
	Result = 1;
	}
	
}

			return Result;
		}
		protected internal override /*virtual*/ bool GetRestrictedKey()
		{
			bool Result = false;
Result = FRestrictedKey;
			return Result;
		}
		protected internal override /*virtual*/ int CheckRestrictedKey(TEDBKeyValues KeyValues)
		{
			int Result = 0;
Result = 0;
if (FRestrictedKey)
{
	if (KeyValues == null)
	
	{
	Result = 1;
	}
	else
	{
	// The row key is compared against the stored restriction, the reverse order from CheckRange,
	// using the partial length and case setting saved with the restriction.
	Result = KeyValues.Compare((TEDBValues)(FRestrictedKeyValues), FRestrictedPartialLength, FRestrictedCaseInsensitive);
	}
	
}
			return Result;
		}
		protected internal override /*virtual*/ bool RowValid(int ExistingRowNumber, int Direction, ref bool StopScanning)
		{
			bool Result = false;
// The cursor's own check runs only after the base check passes, and the base call may also set
// StopScanning.
Result = base.RowValid(ExistingRowNumber, Direction, ref StopScanning);
if (Result)
{
Result = FCursor.RowValid(ExistingRowNumber);
}
			return Result;
		}
		public TEDBCursorIndexNavigator(TEDBLocalCursor OwnerCursor, TEDBIndexManager Owner, int Number)
 : base(Owner, Number)
		{
			FCursor = OwnerCursor;
		}
		public override /*virtual*/ void Dispose()
		{
			if (!Disposed_) {
// FreeAndNil takes an object by reference, so the field goes through a local and is cast back,
// which leaves it null.
object keyValuesObj;
keyValuesObj = FRestrictedKeyValues;
Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref keyValuesObj);
FRestrictedKeyValues = keyValuesObj as TEDBContainedIndexKeyValues;
base.Dispose();
Disposed_ = true;
}
		}
		[Browsable(false)]
		public bool RestrictedKey
		{
			get { 
				bool Result = false;
Result = FRestrictedKey;
				return Result; 
			}
		}
		
		[Browsable(false)]
		public int RestrictedPartialLength
		{
			get { 
				int Result = 0;
Result = FRestrictedPartialLength;
				return Result; 
			}
		}
		
		[Browsable(false)]
		public bool RestrictedCaseInsensitive
		{
			get { 
				bool Result = false;
Result = FRestrictedCaseInsensitive;
				return Result; 
			}
		}
		
		[Browsable(false)]
		public TEDBContainedIndexKeyValues RestrictedKeyValues
		{
			get { 
				TEDBContainedIndexKeyValues Result = null;
Result = FRestrictedKeyValues;
				return Result; 
			}
		}
		
		public void SetRestrictedKey(int IndexNumber, TEDBValues SearchValues, int PartialLength, bool CaseInsensitive)
		{
			FRestrictedKey = true;
			// The buffer is built once from the cursor's character set and the index at
			// IndexNumber, and later calls reuse it and only assign new values.
			if (FRestrictedKeyValues == null) {
FRestrictedKeyValues = new TEDBContainedIndexKeyValues(FCursor.CharacterSet, FCursor.Indexes[IndexNumber]);
}
			FRestrictedKeyValues.Assign(SearchValues);
			FRestrictedPartialLength = PartialLength;
			FRestrictedCaseInsensitive = CaseInsensitive;
		}
		
		public void ClearRestrictedKey()
		{
			// The key-value buffer is kept for reuse, and with the flag off CheckRestrictedKey
			// returns 0 for every key.
			FRestrictedKey = false;
			FRestrictedPartialLength = 0;
			FRestrictedCaseInsensitive = false;
		}
		[ComVisible(false)]
[CLSCompliant(false)]
public class MetaClass : TEDBIndexNavigator.oi
		{
			public static MetaClass Instance;
			public MetaClass() {
				FInstanceTypeHandle = typeof(TEDBCursorIndexNavigator).TypeHandle;
				FClassParent = TEDBIndexNavigator.oi.akw;
			}
			public override /*virtual*/ object xg(TEDBLocalCursor OwnerCursor, TEDBIndexManager Owner, int Number) {
				var _result = new TEDBCursorIndexNavigator(OwnerCursor, Owner, Number);
				return _result;
			}
			
			static MetaClass() {
// The singleton is created on first use of MetaClass, and then the navigator's own class
// constructor is forced to run.
Instance = new TEDBCursorIndexNavigator.MetaClass();
System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorIndexNavigator).TypeHandle);
}
		}
		
		static TEDBCursorIndexNavigator() {
			// Forces the edblocal type's static initialization to finish before this class is
			// used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
	}
}
