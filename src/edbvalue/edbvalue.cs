/*
 * Holds TEDBValues, a growable array of TEDBValue objects that may or may not own and free its
 * items, and TEDBContainedValue, a value that keeps its data in a private memory stream.
 * TEDBValues keeps FCount used slots inside an FItems array of length FCapacity, and every resize
 * of FItems goes through SetCapacity, which frees dropped items when the list owns them. Ownership
 * is fixed in the constructor by the virtual GetOwnsValues, and an owning list gets new items from
 * the virtual CreateValueObject during Load. TEDBContainedValue writes each scalar at position 0
 * of FRawStream, while prefixed and fixed-length data depend on DataType, SubType and FLength.
 * Save writes a count followed by each item, and Load reads that layout back.
 */
using System;
using Borland.Delphi;
namespace edbvalue
{
	[TUnitName("edbvalue")]
	public class TEDBValues : IDisposable
	{
		[System.Runtime.InteropServices.ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBValuesMeta : Borland.Delphi.g
		{
			public TEDBValuesMeta()
			{
				FInstanceTypeHandle = typeof(TEDBValues).TypeHandle;
			}
			public static TEDBValues.TEDBValuesMeta Instance;
			/// <summary>
			/// Creates the shared Instance, then forces TEDBValues' static constructor to run.
			/// </summary>
			static TEDBValuesMeta()
			{
				Instance = new TEDBValues.TEDBValuesMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBValues).TypeHandle);
			}
			public virtual System.Object sp()
			{
				System.Object result = null;
				result = new TEDBValues();
				return result;
			}
		}
		/// <summary>
		/// Fixed at construction from GetOwnsValues; decides whether SetCapacity, Dispose and Load
		/// free items or only drop references to them.
		/// </summary>
		internal bool FOwnsValues;
		/// <summary>
		/// Only the first FCount slots are in use; the array length is FCapacity.
		/// </summary>
		internal TEDBValue[] FItems;
		internal int FCapacity;
		internal int FCount;
		/// <summary>
		/// Value goes through BlockOffset with 8 first, so the array length follows BlockOffset's
		/// result rather than the raw request, and nothing happens when that result equals the
		/// current capacity. Shrinking below FCount frees the dropped items from the top down when
		/// the list owns them, or just forgets them otherwise, then cuts FCount to the new
		/// capacity. Growing resizes the array and nulls every slot from the old capacity on.
		/// </summary>
		internal void SetCapacity(int Value)
		{
			Value = edbcommon.Units.edbcommon.BlockOffset(Value, 8);
			if (Value != FCapacity)
			{
				if (Value < FCapacity)
				{
					if (Value < FCount)
					{
						System.Object obj;
						if (FOwnsValues)
						{
							int loopTo = FCount - 1;
							int loopTo1 = Value;
							for (int i = loopTo; i >= loopTo1; i--)
							{
								obj = FItems[i];
								edbcommon.Units.edbcommon.FreeAndNil(ref obj);
								FItems[i] = obj as TEDBValue;
							} // for
						} // if
						FCount = Value;
					}
					// A negative result is clamped to an empty array.
					Array.Resize(ref FItems, Value > 0 ? Value : 0);
				}
				else
				{
					Array.Resize(ref FItems, Value > 0 ? Value : 0);
					if (FItems != null)
					{
						Array.Clear(FItems, FCapacity, Value - FCapacity);
					}
				}
				FCapacity = Value;
			} // if
		} // SetCapacity
		protected internal bool Disposed_;
		/// <summary>
		/// Frees every used item from last to first and stores back what FreeAndNil leaves in obj,
		/// then zeroes FCount; the array keeps its length.
		/// </summary>
		protected internal void FreeValues()
		{
			System.Object obj;
			for (int i = FCount - 1; i >= 0; i--)
			{
				obj = FItems[i];
				edbcommon.Units.edbcommon.FreeAndNil(ref obj);
				FItems[i] = obj as TEDBValue;
			} // for
			FCount = 0;
		} // FreeValues
		/// <summary>
		/// Returns null in this class; Load calls it with the slot index for an empty slot of an
		/// owning list and then calls Load on whatever it returns.
		/// </summary>
		protected internal virtual TEDBValue CreateValueObject(int Position)
		{
			var result = default(TEDBValue);
			return result;
		} // CreateValueObject
		/// <summary>
		/// Read once by the constructor through a virtual call, so an override takes effect even
		/// before a subclass constructor body runs.
		/// </summary>
		protected internal virtual bool GetOwnsValues()
		{
			var result = true;
			return result;
		} // GetOwnsValues
		[System.ComponentModel.Browsable(false)]
		public int Capacity
		{
			get
			{
				var result = FCapacity;
				return result;
			}
			set
			{
				SetCapacity(value);
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int Count
		{
			get
			{
				var result = FCount;
				return result;
			}
		}
		/// <summary>
		/// Changes FCount alone; no slot is resized, created or freed.
		/// </summary>
		protected internal void SetCount(int Value)
		{
			FCount = Value;
		} // SetCount
		[System.ComponentModel.Browsable(false)]
		public bool OwnsValues
		{
			get
			{
				var result = FOwnsValues;
				return result;
			}
		}
		/// <summary>
		/// Returns the backing array itself, whose length is the capacity rather than Count.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBValue[] Items
		{
			get
			{
				TEDBValue[] result;
				result = FItems;
				return result;
			}
		}
		public TEDBValues()
		{
			FOwnsValues = GetOwnsValues();
		}
		/// <summary>
		/// Only an owning list frees its items; a non-owning list leaves them alone.
		/// </summary>
		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				if (FOwnsValues)
					FreeValues();
				Disposed_ = true;
			}
		}
		/// <summary>
		/// Count goes up first so the Capacity setter sizes the array to include the new last slot
		/// before it is written.
		/// </summary>
		public virtual void Add(TEDBValue Value)
		{
			FCount++;
			Capacity = FCount;
			FItems[FCount - 1] = Value;
		} // Add
		/// <summary>
		/// Example: with FCount 3 and InsertPos 1, FCount becomes 4, the copy moves 4-1-1 = 2 items
		/// from slot 1 to slot 2, and Value lands in slot 1. An InsertPos at or past the old count
		/// only grows the array before writing the slot.
		/// </summary>
		public virtual void Insert(int InsertPos, TEDBValue Value)
		{
			var MovePos = default(int);
			MovePos = FCount;
			if (InsertPos < MovePos)
			{
				FCount++;
				Capacity = FCount;
				Array.Copy(FItems, InsertPos, FItems, InsertPos + 1, FCount - 1 - InsertPos);
			}
			else
			{
				FCount++;
				Capacity = FCount;
			} // if
			FItems[InsertPos] = Value;
		} // Insert
		/// <summary>
		/// Example: with FCount 4 and DeletePos 1, ClearPos is 3, the copy moves 4-2 = 2 items from
		/// slot 2 down to slot 1, slot 3 is nulled and FCount becomes 3. The removed item is not
		/// freed, even in an owning list; an empty list is left as it is.
		/// </summary>
		public virtual void Delete(int DeletePos)
		{
			var ClearPos = default(int);
			if (FCount > 0)
			{
				ClearPos = FCount - 1;
				if (DeletePos < ClearPos)
				{
					Array.Copy(FItems, DeletePos + 1, FItems, DeletePos, FCount - (DeletePos + 1));
				} // if
				FItems[ClearPos] = null;
				FCount--;
			} // if
		} // Delete
		/// <summary>
		/// Drops references to the used items without freeing them, even in an owning list, and
		/// keeps the capacity.
		/// </summary>
		public virtual void DeleteAll()
		{
			if (FItems != null)
				Array.Clear(FItems, 0, FCount);
			FCount = 0;
		} // DeleteAll
		/// <summary>
		/// Keeps every item and only marks it null, unlike DeleteAll, which removes them.
		/// </summary>
		public virtual void Clear()
		{
			var loopTo = FCount - 1;
			for (int i = 0, loopTo1 = loopTo; i <= loopTo1; i++)
				FItems[i].Null = true;
		} // Clear
		/// <summary>
		/// An owning list copies values into its own existing objects pairwise, only as far as the
		/// shorter list reaches, and keeps its own count and capacity.
		/// </summary>
		public virtual void Assign(TEDBValues FromValues)
		{
			{
				var with0 = FromValues;
				if (FOwnsValues)
				{
					var loopTo = edbmath.Units.edbmath.Min(FCount, with0.FCount) - 1;
					for (int i = 0, loopTo1 = loopTo; i <= loopTo1; i++)
						FItems[i].Assign(with0.FItems[i]);
				}
				else
				{
					// A non-owning list shares the source's objects. Capacity rounds up, so
					// trailing slots are nulled, and FCount is set to the source count.
					Capacity = with0.FCount;
					FCount = with0.FCount;
					var loopTo2 = with0.FCount - 1;
					for (int i = 0, loopTo3 = loopTo2; i <= loopTo3; i++)
						FItems[i] = with0.FItems[i];
					var loopTo4 = FCapacity - 1;
					for (int i = FCount, loopTo5 = loopTo4; i <= loopTo5; i++)
						FItems[i] = null;
				} // if
			} // with
		} // Assign
		/// <summary>
		/// Compares only the first min(Count, other Count) items, so lists that agree on the shared
		/// part are equal even with different lengths, and an empty list matches anything. Example:
		/// items 1,2 against 1,2,3 give true.
		/// </summary>
		public virtual bool Compare(TEDBValues ValuesToCompare)
		{
			var result = default(bool);
			var MinCount = default(int);
			result = true;
			MinCount = edbmath.Units.edbmath.Min(Count, ValuesToCompare.Count);
			var loopTo = MinCount - 1;
			for (int i = 0, loopTo1 = loopTo; i <= loopTo1; i++)
			{
				result = FItems[i].Compare(ValuesToCompare.FItems[i]);
				if (!result)
					break;
			} // for
			return result;
		} // Compare
		/// <summary>
		/// Returns the first non-zero item comparison, each made with this list's item collation,
		/// or 0 when the shared part matches; PartialLength and CaseInsensitive go to every item
		/// unchanged.
		/// </summary>
		public virtual int Compare(TEDBValues ValuesToCompare, int PartialLength, bool CaseInsensitive)
		{
			var result = default(int);
			var MinCount = default(int);
			result = 0;
			MinCount = edbmath.Units.edbmath.Min(Count, ValuesToCompare.Count);
			var loopTo = MinCount - 1;
			for (int i = 0, loopTo1 = loopTo; i <= loopTo1; i++)
			{
				result = FItems[i].Compare(ValuesToCompare.FItems[i], PartialLength, CaseInsensitive, FItems[i].Collation);
				if (result != 0)
					break;
			} // for
			return result;
		} // Compare
		/// <summary>
		/// The layout is an integer count followed by each item's own saved form, in the order Load
		/// reads it back.
		/// </summary>
		public virtual void Save(edbcommon.TEDBMemoryStream Stream)
		{
			Stream.WriteInteger(FCount);
			var loopTo = FCount - 1;
			for (int i = 0, loopTo1 = loopTo; i <= loopTo1; i++)
				FItems[i].Save(Stream);
		} // Save
		/// <summary>
		/// Existing items are reused and reloaded; an empty slot gets a new item only in an owning
		/// list. Example: with 5 old items and a stored count of 3, slots 0 to 2 are reloaded,
		/// items 3 and 4 are freed or nulled, and the capacity then shrinks to fit 3.
		/// </summary>
		public virtual void Load(edbcommon.TEDBMemoryStream Stream)
		{
			var OldCount = default(int);
			OldCount = FCount;
			FCount = Stream.ReadInteger();
			// Growing to the larger of both counts keeps the old trailing items in the array so
			// the loops below can free or null them.
			Capacity = Math.Max(FCount, OldCount);
			var loopTo = FCount - 1;
			for (int i = 0, loopTo1 = loopTo; i <= loopTo1; i++)
			{
				if (FItems[i] == null)
				{
					if (FOwnsValues)
					{
						FItems[i] = CreateValueObject(i);
						FItems[i].Load(Stream);
					} // if
				}
				else
				{
					FItems[i].Load(Stream);
				} // if
			} // for
			if (FOwnsValues)
			{
				for (int i = FCount, loopTo2 = OldCount - 1; i <= loopTo2; i++)
				{
					object argref = FItems[i];
					edbcommon.Units.edbcommon.FreeAndNil(ref argref);
					FItems[i] = argref as TEDBValue;
				} // for
			}
			else
			{
				for (int i = FCount, loopTo3 = OldCount - 1; i <= loopTo3; i++)
					FItems[i] = null;
			} // if
			// Shrinks only after the trailing items are gone, so SetCapacity finds nothing past
			// FCount to free.
			Capacity = FCount;
		} // Load
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		[TMethod(4u)]
		public static string ClassName(TEDBValuesMeta Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		[TMethod(4u)]
		public static bool ClassNameIs(TEDBValuesMeta Self, string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[TMethod(4u)]
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBValuesMeta Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		[TMethod(4u)]
		public static Type ClassInfo(TEDBValuesMeta Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		[TMethod(4u)]
		public static bool InheritsFrom(TEDBValuesMeta Self, Borland.Delphi.g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TEDBValuesMeta Self, string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[TMethod(4u)]
		public static string MethodName(TEDBValuesMeta Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		public object FieldAddress(string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		/// <summary>
		/// Forces the static constructor of the edbvalue unit class to run before this type is
		/// used.
		/// </summary>
		static TEDBValues()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbvalue.Units.edbvalue).TypeHandle);
		}
	} // TEDBValues
	[TUnitName("edbvalue")]
	public class TEDBContainedValue : TEDBValue
	{
		[System.Runtime.InteropServices.ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBContainedValueMeta : TEDBValue.dl
		{
			public TEDBContainedValueMeta()
			{
				FInstanceTypeHandle = typeof(TEDBContainedValue).TypeHandle;
				FClassParent = TEDBValue.dl.vy;
			}
			public static TEDBContainedValue.TEDBContainedValueMeta Instance;
			/// <summary>
			/// Creates the shared Instance, then forces TEDBContainedValue's static constructor to
			/// run.
			/// </summary>
			static TEDBContainedValueMeta()
			{
				Instance = new TEDBContainedValue.TEDBContainedValueMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedValue).TypeHandle);
			}
			public override System.Object sp()
			{
				System.Object result = null;
				result = new TEDBContainedValue();
				return result;
			}
		}
		/// <summary>
		/// Null state kept apart from the stream; none of the typed setters in this class clear it.
		/// </summary>
		internal bool FNull;
		/// <summary>
		/// Holds the value's bytes; the Size property reads and writes this stream's Size directly.
		/// </summary>
		internal edbcommon.TEDBMemoryStream FRawStream;
		/// <summary>
		/// Set once in the constructor from the virtual UseDefinedLength; when false, DefinedLength
		/// reports 0 and SetString and SetBytes skip the truncation check.
		/// </summary>
		internal bool FUseDefinedLength;
		/// <summary>
		/// Length used where the stream does not carry one: fixed-length data of types 1 and 2, and
		/// the limit for defined-length writes.
		/// </summary>
		internal int FLength;
		internal bool FRaiseTruncationErrors;
		/// <summary>
		/// For data types 1 and 2 with subtype 0, adds 4 to Value, matching the integer that
		/// GetLength reads from the start of the stream for those types; other types pass through
		/// unchanged.
		/// </summary>
		internal void AdjustSize(ref int Value)
		{
			switch (DataType)
			{
				case 1:
				case 2:
					{
						if (SubType == 0)
							Value = Value + 4;
						break;
					}
			} // switch
		} // AdjustSize
		internal int GetDefinedLength()
		{
			var result = default(int);
			result = 0;
			if (FUseDefinedLength)
				result = FLength;
			return result;
		} // GetDefinedLength
		protected internal virtual bool UseDefinedLength()
		{
			var result = default(bool);
			result = false;
			return result;
		} // UseDefinedLength
		/// <summary>
		/// AssignDataType may rewrite subtype, scale and collation along with length and size. When
		/// the length changed, the Length setter recomputes the size; otherwise only the size is
		/// adjusted through AdjustSize and written when it differs.
		/// </summary>
		protected internal override void SetDataType(int Value)
		{
			var TempLength = default(int);
			var TempSize = default(int);
			if (Value != FDataType)
			{
				TempLength = Length;
				TempSize = Size;
				edbtypefunc.Units.edbtypefunc.AssignDataType(Value, ref FDataType, ref FSubType, ref TempLength, ref TempSize, ref FScale, ref FCollation);
				if (Length != TempLength)
				{
					Length = TempLength;
				}
				else
				{
					AdjustSize(ref TempSize);
					if (Size != TempSize)
						Size = TempSize;
				} // if
			} // if
		} // SetDataType
		/// <summary>
		/// Same pattern as SetDataType, except FDataType stays and AssignSubType works from it, so
		/// the type has to be set first.
		/// </summary>
		protected internal override void SetSubType(int Value)
		{
			var TempLength = default(int);
			var TempSize = default(int);
			if (Value != FSubType)
			{
				TempLength = Length;
				TempSize = Size;
				edbtypefunc.Units.edbtypefunc.AssignSubType(FDataType, Value, ref FSubType, ref TempLength, ref TempSize, ref FScale, ref FCollation);
				if (Length != TempLength)
				{
					Length = TempLength;
				}
				else
				{
					AdjustSize(ref TempSize);
					if (Size != TempSize)
						Size = TempSize;
				} // if
			} // if
		} // SetSubType
		/// <summary>
		/// AssignScale sees the current type and subtype, so both must already be set.
		/// </summary>
		protected internal override void SetScale(int Value)
		{
			if (Value != FScale)
			{
				edbtypefunc.Units.edbtypefunc.AssignScale(FDataType, FSubType, Value, ref FScale);
			} // if
		} // SetScale
		protected internal override void SetCollation(int Value)
		{
			if (Value != FCollation)
			{
				edbtypefunc.Units.edbtypefunc.AssignCollation(FDataType, FSubType, Value, ref FCollation);
			} // if
		} // SetCollation
		protected internal override bool GetNull()
		{
			var result = FNull;
			return result;
		} // GetNull
		protected internal override void SetNull(bool Value)
		{
			FNull = Value;
		} // SetNull
		/// <summary>
		/// Types 1 and 2 with subtype 0 read their length from the first integer in the stream, and
		/// with another subtype use FLength. Type 3 reports the byte size, or half of it for
		/// subtype 150; every other type gives 0. Example: type 3, subtype 150 and a 10-byte stream
		/// give 5.
		/// </summary>
		protected internal override int GetLength()
		{
			var result = default(int);
			switch (DataType)
			{
				case 1:
				case 2:
					{
						if (SubType == 0)
						{
							FRawStream.Position = 0;
							result = FRawStream.ReadInteger();
						}
						else
						{
							result = FLength;
						} // if
						break;
					}
				default:
					{
						result = DataType == 3 ? SubType != 150 ? (int) FRawStream.Size : (int) (FRawStream.Size >> 1) : 0;
						break;
					}
			} // switch
			return result;
		} // GetLength
		/// <summary>
		/// AssignLength updates FLength and a size worked out from the current stream size;
		/// AdjustSize then adds the prefix where it applies before the stream is resized.
		/// </summary>
		protected internal override void SetLength(int Value)
		{
			var TempSize = (int) FRawStream.Size;
			edbtypefunc.Units.edbtypefunc.AssignLength(DataType, SubType, Value, ref FLength, ref TempSize, false);
			AdjustSize(ref TempSize);
			if (TempSize != Size)
				Size = TempSize;
		} // SetLength
		protected internal override int GetSize()
		{
			var result = (int) FRawStream.Size;
			return result;
		} // GetSize
		protected internal override void SetSize(int Value)
		{
			FRawStream.Size = Value;
		} // SetSize
		/// <summary>
		/// Only data types 1 and 3 fill Value; for any other type it is left as passed in. Type 3
		/// decodes the whole stream through EDBTextEncoding and restores the stream position
		/// afterwards, while type 1 leaves the position after the read.
		/// </summary>
		protected internal override void GetString(ref string Value)
		{
			var TempStreamPos = default(int);
			var TempBytes = default(byte[]);
			{
				var with0 = FRawStream;
				switch (DataType)
				{
					case 1:
						{
							with0.Position = 0;
							if (FSubType == 0)
							{
								with0.ReadString(ref Value, false);
							}
							else
							{
								with0.ReadFixedString(ref Value, FLength);
							} // if
							break;
						}
					case 3:
						{
							TempStreamPos = with0.Position;
							with0.Position = 0;
							try
							{
								TempBytes = new byte[(int) with0.Size];
								with0.Read(ref TempBytes, 0, (int) with0.Size);
								Value = edbtype.Units.edbtype.EDBTextEncoding.GetString(TempBytes);
							}
							finally
							{
								with0.Position = TempStreamPos;
							} // try
							break;
						}
				} // switch
			} // with
		} // GetString
		/// <summary>
		/// Only data types 2 and 3 fill Value. Type 3 copies the whole stream into a new array and
		/// restores the stream position, while type 2 reads a prefixed or FLength-sized block from
		/// position 0.
		/// </summary>
		protected internal override void GetBytes(ref byte[] Value)
		{
			var TempStreamPos = default(int);
			{
				var with0 = FRawStream;
				switch (DataType)
				{
					case 2:
						{
							with0.Position = 0;
							if (FSubType == 0)
							{
								with0.ReadBytes(ref Value, false);
							}
							else
							{
								with0.ReadFixedBytes(ref Value, FLength);
							} // if
							break;
						}
					case 3:
						{
							TempStreamPos = with0.Position;
							with0.Position = 0;
							try
							{
								Value = new byte[(int) with0.Size];
								with0.Read(ref Value, 0, (int) with0.Size);
							}
							finally
							{
								with0.Position = TempStreamPos;
							} // try
							break;
						}
				} // switch
			} // with
		} // GetBytes
		/// <summary>
		/// Hands out the stream itself, so changes made through it change this value.
		/// </summary>
		protected internal override edbcommon.TEDBMemoryStream GetBlob()
		{
			var result = FRawStream;
			return result;
		} // GetBlob
		/// <summary>
		/// Each scalar getter rewinds to 0 first, so the stream's earlier position does not matter.
		/// </summary>
		protected internal override bool GetBoolean()
		{
			var result = default(bool);
			{
				var with0 = FRawStream;
				with0.Position = 0;
				result = with0.ReadBoolean();
			} // with
			return result;
		} // GetBoolean
		protected internal override short GetSmallInt()
		{
			var result = default(short);
			{
				var with0 = FRawStream;
				with0.Position = 0;
				result = with0.ReadSmallInt();
			} // with
			return result;
		} // GetSmallInt
		protected internal override int GetInteger()
		{
			var result = default(int);
			{
				var with0 = FRawStream;
				with0.Position = 0;
				result = with0.ReadInteger();
			} // with
			return result;
		} // GetInteger
		protected internal override long GetLargeInt()
		{
			var result = default(long);
			{
				var with0 = FRawStream;
				with0.Position = 0;
				result = with0.ReadLargeInt();
			} // with
			return result;
		} // GetLargeInt
		protected internal override Currency GetCurrency()
		{
			var result = default(Currency);
			{
				var with0 = FRawStream;
				with0.Position = 0;
				result = with0.ReadCurrency();
			} // with
			return result;
		} // GetCurrency
		protected internal override double GetDouble()
		{
			var result = default(double);
			{
				var with0 = FRawStream;
				with0.Position = 0;
				result = with0.ReadDouble();
			} // with
			return result;
		} // GetDouble
		/// <summary>
		/// For type 1 with subtype 0 and a defined length, text longer than FLength raises a
		/// truncation error when RaiseTruncationErrors is set and FLength is not 0; otherwise the
		/// written length is clipped. Example: RaiseTruncationErrors false, FLength 10 and a
		/// 12-character value give TextLength min(10, 12) = 10.
		/// </summary>
		protected internal override void SetString(string Value)
		{
			var TempStreamPos = default(int);
			var TempBytes = default(byte[]);
			int TextLength = default;
			{
				var with0 = FRawStream;
				switch (DataType)
				{
					case 1:
						{
							with0.Position = 0;
							if (FSubType == 0)
							{
								if (FUseDefinedLength)
								{
									TextLength = edbstring.Units.edbstring.TrimmedStringLength(Value);
									if (FRaiseTruncationErrors && FLength != 0 && TextLength > FLength)
									{
										TruncationError(Value, true);
									}
									else
									{
										TextLength = edbmath.Units.edbmath.Min(FLength, edbstring.Units.edbstring.StringLength(Value));
									} // if
									with0.WriteString(Value, TextLength, false);
								}
								else
								{
									with0.WriteString(Value, 0, false);
								} // if
							}
							else
							{
								with0.WriteFixedString(Value, FLength);
							} // if
							break;
						}
					case 3:
						{
							TempStreamPos = with0.Position;
							with0.Position = 0;
							try
							{
								// The size is twice the character count, so a 5-character string
								// gives 10 bytes, and the write copies that many bytes of the
								// encoded array.
								with0.Size = edbstring.Units.edbstring.StringLength(Value) << 1;
								TempBytes = edbtype.Units.edbtype.EDBTextEncoding.GetBytes(Value);
								with0.Write(TempBytes, 0, (int) with0.Size);
							}
							finally
							{
								with0.Position = TempStreamPos;
							} // try
							break;
						}
				} // switch
			} // with
		} // SetString
		/// <summary>
		/// Type 2 with subtype 0 checks the byte length against FLength only when a defined length
		/// is used, errors are raised and FLength is not 0; the write itself is the same in both
		/// branches.
		/// </summary>
		protected internal override void SetBytes(byte[] Value)
		{
			var TempStreamPos = default(int);
			{
				var with0 = FRawStream;
				switch (DataType)
				{
					case 2:
						{
							with0.Position = 0;
							if (FSubType == 0)
							{
								if (FUseDefinedLength)
								{
									if (FRaiseTruncationErrors && FLength != 0 && edbcommon.Units.edbcommon.ByteLength(Value) > FLength)
									{
										TruncationError(edbstring.Units.edbstring.BinaryToSQLStr(Value), true);
									} // if
									with0.WriteBytes(Value, 0, false);
								}
								else
								{
									with0.WriteBytes(Value, 0, false);
								} // if
							}
							else
							{
								with0.WriteFixedBytes(Value, FLength);
							} // if
							break;
						}
					case 3:
						{
							TempStreamPos = with0.Position;
							with0.Position = 0;
							try
							{
								with0.Size = edbcommon.Units.edbcommon.ByteLength(Value);
								with0.Write(Value, 0, (int) with0.Size);
							}
							finally
							{
								with0.Position = TempStreamPos;
							} // try
							break;
						}
				} // switch
			} // with
		} // SetBytes
		/// <summary>
		/// Count sets the byte count taken from Value; Count 0 empties the value and reads nothing
		/// from Value.
		/// </summary>
		protected internal override void SetBlob(edbcommon.TEDBMemoryStream Value, int Count = 0)
		{
			var with0 = FRawStream;
			with0.Size = Count;
			if (with0.Size > 0)
				with0.LoadFromStream(Value, (int) with0.Size);
		} // SetBlob
		/// <summary>
		/// Scalar setters overwrite from position 0 without resizing the stream first or touching
		/// FNull.
		/// </summary>
		protected internal override void SetBoolean(bool Value)
		{
			{
				var with0 = FRawStream;
				with0.Position = 0;
				with0.WriteBoolean(Value);
			} // with
		} // SetBoolean
		protected internal override void SetSmallInt(short Value)
		{
			{
				var with0 = FRawStream;
				with0.Position = 0;
				with0.WriteSmallInt(Value);
			} // with
		} // SetSmallInt
		protected internal override void SetInteger(int Value)
		{
			{
				var with0 = FRawStream;
				with0.Position = 0;
				with0.WriteInteger(Value);
			} // with
		} // SetInteger
		protected internal override void SetLargeInt(long Value)
		{
			{
				var with0 = FRawStream;
				with0.Position = 0;
				with0.WriteLargeInt(Value);
			} // with
		} // SetLargeInt
		protected internal override void SetCurrency(Currency Value)
		{
			{
				var with0 = FRawStream;
				with0.Position = 0;
				with0.WriteCurrency(Value);
			} // with
		} // SetCurrency
		protected internal override void SetDouble(double Value)
		{
			{
				var with0 = FRawStream;
				with0.Position = 0;
				with0.WriteDouble(Value);
			} // with
		} // SetDouble
		/// <summary>
		/// A new value starts null, with a stream capacity of 8 bytes and truncation errors turned
		/// on.
		/// </summary>
		public TEDBContainedValue()
		{
			FRawStream = new edbcommon.TEDBMemoryStream();
			FRawStream.Capacity = 8;
			FNull = true;
			FUseDefinedLength = UseDefinedLength();
			FRaiseTruncationErrors = true;
		}
		/// <summary>
		/// Frees the raw stream before the base dispose; Disposed_ keeps a second call from freeing
		/// it twice.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				System.Object obj = FRawStream;
				edbcommon.Units.edbcommon.FreeAndNil(ref obj);
				FRawStream = obj as edbcommon.TEDBMemoryStream;
				base.Dispose();
				Disposed_ = true;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int DefinedLength
		{
			get
			{
				var result = GetDefinedLength();
				return result;
			}
		}  // DefinedLength
		/// <summary>
		/// When false, SetString clips defined-length text to FLength instead of raising, and
		/// SetBytes writes without the check.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool RaiseTruncationErrors
		{
			get
			{
				var result = FRaiseTruncationErrors;
				return result;
			}
			set
			{
				FRaiseTruncationErrors = value;
			}
		}
		/// <summary>
		/// Forces the static constructor of the edbvalue unit class to run before this type is
		/// used.
		/// </summary>
		static TEDBContainedValue()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbvalue.Units.edbvalue).TypeHandle);
		}
	} // TEDBContainedValue
} // edbvalue
