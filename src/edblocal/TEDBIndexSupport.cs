/*
 * Maps index key entries onto byte positions inside an index page's shared memory stream, and also
 * provides in-memory key value sets built from the same index definition. TEDBIndexKey creates one
 * TEDBIndexKeyValue per index column and hands each a running byte offset, so every column reads
 * and writes its own slot inside the key area that starts at the page's PageOffset. The key reads
 * and writes its row count, row ID and Number at fixed offsets that depend on whether the index
 * has unique keys. Every accessor sets the stream Position before it reads or writes, because all
 * keys and values on a page share one RawStream. TEDBIndexKeyValues keeps the row ID in a field
 * instead, and TEDBContainedIndexKeyValues fills itself with contained values typed from the index
 * columns; each class pairs with a nested factory class whose static instance constructs it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using edbcommon;
using edbconfig;
using edbvalue;

namespace edblocal
{
			/// <summary>
			/// Views one key slot of an index page, and all of its state lives in the page's
			/// RawStream. Example with PageOffset 100 and KeySize 20: unique keys keep Number as an
			/// integer at 120. Non-unique keys keep a word row count at 120, the row ID at
			/// RowIDPageOffset and Number at RowIDPageOffset + 4.
			/// </summary>
			[Borland.Delphi.TUnitName("edblocal")]
			public class TEDBIndexKey: edbvalue.TEDBKeyValues
			{
				/// <summary>
				/// Page whose stream, offsets and owning index every member reads; the Owner
				/// constructor sets it once.
				/// </summary>
				internal TEDBIndexPage FIndexPage;
				/// <summary>
				/// During construction this is the offset handed to the value being created;
				/// afterwards it holds the sum of the IndexSize of all index columns.
				/// </summary>
				internal int FKeyOffset;

				/// <summary>
				/// For unique keys Number sits right after the key area. For non-unique keys it
				/// sits four bytes past the row ID, because there the word after the key area holds
				/// the row count.
				/// </summary>
				internal int /* Overload */ GetNumber()
				{
					int Result;
					TEDBIndexPage LIndexPage;

					LIndexPage = this.FIndexPage;
					if (LIndexPage.OwnerIndex.UniqueKeys)
					{
						LIndexPage.RawStream.Position = LIndexPage.PageOffset + LIndexPage.OwnerIndex.IndexColumns.KeySize;
					}
					else
					{
						LIndexPage.RawStream.Position = LIndexPage.RowIDPageOffset + 4;
					}
					Result = LIndexPage.RawStream.ReadInteger();
					return Result;
				}

				/// <summary>
				/// Uses the same two offsets as GetNumber; if only one of them changed, a written
				/// Number could no longer be read back.
				/// </summary>
				internal void /* Overload */ SetNumber(int Value)
				{
					TEDBIndexPage LIndexPage;

					LIndexPage = this.FIndexPage;
					if (LIndexPage.OwnerIndex.UniqueKeys)
					{
						LIndexPage.RawStream.Position = LIndexPage.PageOffset + LIndexPage.OwnerIndex.IndexColumns.KeySize;
					}
					else
					{
						LIndexPage.RawStream.Position = LIndexPage.RowIDPageOffset + 4;
					}
					LIndexPage.RawStream.WriteInteger(Value);
				}

				/// <summary>
				/// Unique-key entries report a count of 1 without touching the stream; non-unique
				/// ones read an unsigned 16-bit word directly after the key area.
				/// </summary>
				internal ushort /* Overload */ GetRowCount()
				{
					ushort Result;
					TEDBIndexPage LIndexPage;

					LIndexPage = this.FIndexPage;
					if (LIndexPage.OwnerIndex.UniqueKeys)
					{
						Result = 1;
					}
					else
					{
						LIndexPage.RawStream.Position = LIndexPage.PageOffset + LIndexPage.OwnerIndex.IndexColumns.KeySize;
						Result = LIndexPage.RawStream.ReadWord();
					}
					return Result;
				}

				/// <summary>
				/// For unique keys the value is discarded, so RowCount stays 1 whatever is
				/// assigned.
				/// </summary>
				internal void /* Overload */ SetRowCount(ushort Value)
				{
					TEDBIndexPage LIndexPage;

					LIndexPage = this.FIndexPage;
					if (!LIndexPage.OwnerIndex.UniqueKeys)
					{
						LIndexPage.RawStream.Position = LIndexPage.PageOffset + LIndexPage.OwnerIndex.IndexColumns.KeySize;
						LIndexPage.RawStream.WriteWord(Value);
					}
				}

				/// <summary>
				/// The constructor calls this while FKeyOffset still equals the combined width of
				/// the columns before Position, and that width becomes the new value's fixed byte
				/// offset inside the key area.
				/// </summary>
				protected internal override edbvalue.TEDBValue CreateValueObject(int Position)
				{
					edbvalue.TEDBValue Result;

					Result = new TEDBIndexKeyValue(this, Position, this.FKeyOffset);
					return Result;
				}

				protected internal override bool /* Overload */ GetOwnsValues()
				{
					bool Result;

					Result = true;
					return Result;
				}

				/// <summary>
				/// Collation and Descending for column Index come straight from the owning index's
				/// column definition, not from the value objects.
				/// </summary>
				protected internal override int GetColumnCollation(int Index)
				{
					int Result;
					TEDBIndexColumn LColumn;

					LColumn = this.FIndexPage.OwnerIndex.IndexColumns[Index];
					Result = LColumn.Collation;
					return Result;
				}

				protected internal override bool GetColumnDescending(int Index)
				{
					bool Result;
					TEDBIndexColumn LColumn;

					LColumn = this.FIndexPage.OwnerIndex.IndexColumns[Index];
					Result = LColumn.Descending;
					return Result;
				}

				/// <summary>
				/// Unique keys store no row ID and always report 0; non-unique keys read an integer
				/// at RowIDPageOffset.
				/// </summary>
				protected internal override int GetRowID()
				{
					int Result;
					TEDBIndexPage LIndexPage;
					edbcommon.TEDBMemoryStream RawStream;

					LIndexPage = this.FIndexPage;
					if (LIndexPage.OwnerIndex.UniqueKeys)
					{
						Result = 0;
					}
					else
					{
						RawStream = LIndexPage.RawStream;
						RawStream.Position = (int) LIndexPage.RowIDPageOffset;
						Result = RawStream.ReadInteger();
					}
					return Result;
				}

				/// <summary>
				/// Writes are dropped for unique keys, which matches the constant 0 that GetRowID
				/// returns.
				/// </summary>
				protected internal override void SetRowID(int Value)
				{
					TEDBIndexPage LIndexPage;
					edbcommon.TEDBMemoryStream RawStream;

					LIndexPage = this.FIndexPage;
					if (!LIndexPage.OwnerIndex.UniqueKeys)
					{
						RawStream = LIndexPage.RawStream;
						RawStream.Position = (int) LIndexPage.RowIDPageOffset;
						RawStream.WriteInteger(Value);
					}
				}

				/// <summary>
				/// FIndexPage is assigned before the loop because each TEDBIndexKeyValue
				/// constructor reaches OwnerIndex through this key's IndexPage. Offsets accumulate:
				/// with IndexSize values 5 and 9 the columns get offsets 0 and 5, and FKeyOffset
				/// ends at 14. With no index columns the loop is skipped and the key holds no
				/// values.
				/// </summary>
				public TEDBIndexKey(TEDBIndexPage Owner): base()
				{
					TEDBIndex LOwnerIndex;
					int Column;

					this.FIndexPage = Owner;
					this.FKeyOffset = 0;
					LOwnerIndex = this.FIndexPage.OwnerIndex;
					this.Capacity = LOwnerIndex.IndexColumns.Count;
					int stop = LOwnerIndex.IndexColumns.Count - 1;
					if (stop >= 0)
						for (Column = 0;;Column++)
						{
							// CreateValueObject reads FKeyOffset, so it has to run before this
							// column's size is added.
							this.Add(this.CreateValueObject(Column));
							this.FKeyOffset += LOwnerIndex.IndexColumns[Column].SourceColumn.IndexSize;
							if (Column == stop) break;
						}
				}

				[Browsable(false)]
				public TEDBIndexPage IndexPage
				{
					get
					{
						TEDBIndexPage Result;

						Result = this.FIndexPage;
						return Result;
					}
				}

				[Browsable(false)]
				public int Number
				{
					get
					{
						int Result;

						Result = this.GetNumber();
						return Result;
					}
					set
					{
						this.SetNumber(value);
					}
				}

				[Browsable(false)]
				public ushort RowCount
				{
					get
					{
						ushort Result;

						Result = this.GetRowCount();
						return Result;
					}
					set
					{
						this.SetRowCount(value);
					}
				}

				/// <summary>
				/// The sum is cast to ushort, so it wraps: RowCount 65535 plus 1 stores 0. For
				/// unique keys the setter ignores the result.
				/// </summary>
				public void /* Overload */ IncRowCount([DefaultParameterValue(1)] int IncrementBy)
				{
					this.RowCount = (ushort) (this.RowCount + IncrementBy);
				}

				/// <summary>
				/// Wraps the same way: 0 minus 1 stores 65535.
				/// </summary>
				public void /* Overload */ DecRowCount([DefaultParameterValue(1)] int IncrementBy)
				{
					this.RowCount = (ushort) (this.RowCount - IncrementBy);
				}

				/// <summary>
				/// Only two ranges go to Clear: KeySize bytes from PageOffset, and for non-unique
				/// keys the 4-byte row ID slot. The Number integer and the row count word lie
				/// outside both ranges.
				/// </summary>
				public override void /* Overload */ Clear()
				{
					TEDBIndexPage LIndexPage;
					edbcommon.TEDBMemoryStream RawStream;

					LIndexPage = this.FIndexPage;
					RawStream = LIndexPage.RawStream;
					RawStream.Position = (int) LIndexPage.PageOffset;
					RawStream.Clear(LIndexPage.OwnerIndex.IndexColumns.KeySize);
					if (!LIndexPage.OwnerIndex.UniqueKeys)
					{
						RawStream.Position = (int) LIndexPage.RowIDPageOffset;
						RawStream.Clear(4);
					}
				}

				/// <summary>
				/// Forces the edblocal unit's class constructor to run before this type is first
				/// used, so unit-level initialization is in place.
				/// </summary>
				static TEDBIndexKey()
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
				}

				/// <summary>
				/// Leaves FIndexPage null, so any member that reaches the page needs an instance
				/// built with the Owner constructor.
				/// </summary>
				public TEDBIndexKey()
				{
				}

	/// <summary>
	/// Nested class-reference object for TEDBIndexKey. It records the instance type handle and
	/// links to its parent class reference, and its sp overrides construct new keys.
	/// </summary>
	[CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IndexKeyClass : TEDBKeyValues.ig
	{
		// Standard Delphi class factory implementation
		public static TEDBIndexKey.IndexKeyClass IndexKeyClassRef;

		public IndexKeyClass() : base()
		{
			this.FInstanceTypeHandle = typeof(TEDBIndexKey).TypeHandle;
			this.FClassParent = TEDBKeyValues.ig.aar;
		}

		/// <summary>
		/// Creates the single shared IndexKeyClassRef, then makes sure TEDBIndexKey's own static
		/// constructor has run.
		/// </summary>
		static IndexKeyClass()
		{
			IndexKeyClassRef = new TEDBIndexKey.IndexKeyClass();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexKey).TypeHandle);
		}

		/// <summary>
		/// Forwards to the Owner constructor, so the new key's column values are built immediately.
		/// </summary>
		public override Object /* Overload */ sp(TEDBIndexPage Owner)
		{
			Object Result;

			Result = new TEDBIndexKey(Owner);
			return Result;
		}

		public override Object /* Overload */ sp()
		{
			Object Result;

			Result = new TEDBIndexKey();
			return Result;
		}

		// End standard Delphi class factory code.
	}
			}

			/// <summary>
			/// One column's value inside a TEDBIndexKey, stored in the page stream at PageOffset +
			/// FKeyOffset. The first byte there is a presence flag, where true means not null, and
			/// the data starts one byte later; that is why every typed accessor positions at offset
			/// + 1.
			/// </summary>
			[Borland.Delphi.TUnitName("edblocal")]
			public class TEDBIndexKeyValue: TEDBValue
			{
				internal TEDBIndexKey FIndexKey;
				/// <summary>
				/// Index into OwnerIndex.IndexColumns that supplies this value's column, collation
				/// and sizes.
				/// </summary>
				internal int FKeyPosition;
				/// <summary>
				/// Byte offset of this column's slot from the start of the key area, fixed at
				/// construction.
				/// </summary>
				internal int FKeyOffset;

				/// <summary>
				/// Resolves to the table column behind the index column at FKeyPosition.
				/// </summary>
				internal edbconfig.TEDBColumn GetColumn()
				{
					edbconfig.TEDBColumn Result;

                    Result = this.FIndexKey.IndexPage.OwnerIndex.IndexColumns[this.FKeyPosition].SourceColumn;
					return Result;
				}

				/// <summary>
				/// When the owning index's IndexType is 4, every value uses TextWordLength as its
				/// length; otherwise the source column's Length applies.
				/// </summary>
				internal int GetColumnLength()
				{
					int Result;
					TEDBIndex LOwnerIndex;

					LOwnerIndex = this.FIndexKey.IndexPage.OwnerIndex;
                    if (LOwnerIndex.IndexType == 4)
                    {
                        Result = LOwnerIndex.TextWordLength;
                    }
                    else
                    {
                        Result = LOwnerIndex.IndexColumns[this.FKeyPosition].SourceColumn.Length;
                    }
					return Result;
				}

				/// <summary>
				/// For IndexType 4 the size adds the width of a ushort to TextWordLength, so
				/// TextWordLength 30 gives 32; otherwise the source column's Size is used.
				/// </summary>
				internal int GetColumnSize()
				{
					int Result;
					TEDBIndex LOwnerIndex;

					LOwnerIndex = this.FIndexKey.IndexPage.OwnerIndex;
                    if (LOwnerIndex.IndexType == 4)
                    {
                        Result = sizeof(ushort) + LOwnerIndex.TextWordLength;
                    }
                    else
                    {
                        Result = LOwnerIndex.IndexColumns[this.FKeyPosition].SourceColumn.Size;
                    }
					return Result;
				}

				/// <summary>
				/// The flag byte stores the inverse of null, so a stored true reads as not null.
				/// </summary>
				protected internal override bool /* Overload */ GetNull()
				{
					bool Result;
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset;
					Result = ! RawStream.ReadBoolean();
					return Result;
				}

				/// <summary>
				/// Only the flag byte is written here. The typed setters never touch it, so null
				/// state changes only through this method.
				/// </summary>
				protected internal override void /* Overload */ SetNull(bool Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset;
					RawStream.WriteBoolean(! Value);
				}

				/// <summary>
				/// For DataType 1 or 2 with SubType 0, the length is read from the word right after
				/// the flag byte. Any other SubType reports the fixed ColumnLength, and all other
				/// data types report 0.
				/// </summary>
				protected internal override int /* Overload */ GetLength()
				{
					int Result;
					int DataType;
					edbcommon.TEDBMemoryStream RawStream;

					DataType = this.DataType;
					if (DataType >= 1 && DataType < 3)
						if (this.SubType == 0)
						{
							RawStream = this.FIndexKey.IndexPage.RawStream;
							RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
							Result = RawStream.ReadWord();
						}
						else
							Result = this.ColumnLength;
					else
						Result = 0;
					return Result;
				}

				protected internal override void /* Overload */ SetLength(int Value)
				{
				}

				/// <summary>
				/// Size is always the computed ColumnSize, never a stored value.
				/// </summary>
				protected internal override int /* Overload */ GetSize()
				{
					int Result;

					Result = this.ColumnSize;
					return Result;
				}

				protected internal override void /* Overload */ SetSize(int Value)
				{
				}

				/// <summary>
				/// SubType 0 reads through ReadString with its flag set to true, while other
				/// subtypes read a fixed string of ColumnLength. GetLength and SetString use the
				/// same SubType split.
				/// </summary>
				protected internal override void /* Overload */ GetString(ref string Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					if (this.SubType == 0)
						RawStream.ReadString(ref Value, true);
					else
						RawStream.ReadFixedString(ref Value, this.ColumnLength);
				}

				/// <summary>
				/// Same SubType split as GetString, applied to byte data.
				/// </summary>
				protected internal override void /* Overload */ GetBytes(ref byte[] Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					if (this.SubType == 0)
						RawStream.ReadBytes(ref Value, true);
					else
						RawStream.ReadFixedBytes(ref Value, this.ColumnLength);
				}

				protected internal override edbcommon.TEDBMemoryStream /* Overload */ GetBlob()
				{
					edbcommon.TEDBMemoryStream Result;

					Result = null;
					return Result;
				}

				/// <summary>
				/// Each fixed-size reader here follows one pattern: position past the flag byte,
				/// then read the type's width from the shared stream. None of them consult the null
				/// flag.
				/// </summary>
				protected internal override bool /* Overload */ GetBoolean()
				{
					bool Result;
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					Result = RawStream.ReadBoolean();
					return Result;
				}

				protected internal override short /* Overload */ GetSmallInt()
				{
					short Result;
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					Result = RawStream.ReadSmallInt();
					return Result;
				}

				protected internal override int /* Overload */ GetInteger()
				{
					int Result;
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					Result = RawStream.ReadInteger();
					return Result;
				}

				protected internal override long /* Overload */ GetLargeInt()
				{
					long Result;
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					Result = RawStream.ReadLargeInt();
					return Result;
				}

				protected internal override Currency /* Overload */ GetCurrency()
				{
					Currency Result;
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					Result = RawStream.ReadCurrency();
					return Result;
				}

				protected internal override double /* Overload */ GetDouble()
				{
					double Result;
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					Result = RawStream.ReadDouble();
					return Result;
				}

				/// <summary>
				/// For SubType 0 the written length is capped at ColumnLength, so a 15-character
				/// string in a 10-length column writes only 10. Other subtypes write a fixed string
				/// of ColumnLength.
				/// </summary>
				protected internal override void /* Overload */ SetString([In] string Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					if (this.SubType == 0)
						RawStream.WriteString(Value, edbmath.Units.edbmath.Min(this.ColumnLength, edbstring.Units.edbstring.StringLength(Value)), true);
					else
						RawStream.WriteFixedString(Value, this.ColumnLength);
				}

				/// <summary>
				/// Bytes follow the same cap: for SubType 0, ByteLength(Value) is trimmed to
				/// ColumnLength.
				/// </summary>
				protected internal override void /* Overload */ SetBytes([In] byte[] Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					if (this.SubType == 0)
						RawStream.WriteBytes(Value, edbmath.Units.edbmath.Min(this.ColumnLength, edbcommon.Units.edbcommon.ByteLength(Value)), true);
					else
						RawStream.WriteFixedBytes(Value, this.ColumnLength);
				}

				protected internal override void /* Overload */ SetBlob(edbcommon.TEDBMemoryStream Value, [DefaultParameterValue(0)] int Count)
				{
				}

				/// <summary>
				/// Each typed writer overwrites only the slot after the flag byte.
				/// </summary>
				protected internal override void /* Overload */ SetBoolean(bool Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					RawStream.WriteBoolean(Value);
				}

				protected internal override void /* Overload */ SetSmallInt(short Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					RawStream.WriteSmallInt(Value);
				}

				protected internal override void /* Overload */ SetInteger(int Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					RawStream.WriteInteger(Value);
				}

				protected internal override void /* Overload */ SetLargeInt(long Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					RawStream.WriteLargeInt(Value);
				}

				protected internal override void /* Overload */ SetCurrency(Currency Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					RawStream.WriteCurrency(Value);
				}

				protected internal override void /* Overload */ SetDouble(double Value)
				{
					edbcommon.TEDBMemoryStream RawStream;

					RawStream = this.FIndexKey.IndexPage.RawStream;
					RawStream.Position = this.FIndexKey.IndexPage.PageOffset + this.FKeyOffset + 1;
					RawStream.WriteDouble(Value);
				}

				/// <summary>
				/// For IndexType 4 the value is typed as DataType 1, and SubType and Scale keep
				/// whatever the base constructor set. Otherwise type, subtype and scale are copied
				/// from the source column. Collation comes from the index column in both cases.
				/// </summary>
				public TEDBIndexKeyValue(TEDBIndexKey Owner, int BindPosition, int BindOffset) : base()
				{
					TEDBIndex LOwnerIndex;
					TEDBColumn LColumn;

					this.FIndexKey = Owner;
					this.FKeyPosition = BindPosition;
					this.FKeyOffset = BindOffset;
					LOwnerIndex = this.FIndexKey.IndexPage.OwnerIndex;
					if (LOwnerIndex.IndexType == 4)
						this.DataType = 1;
					else
					{
					    LColumn = this.Column;
						this.DataType = LColumn.DataType;
						this.SubType = LColumn.SubType;
						this.Scale = LColumn.Scale;
					}
					this.Collation = LOwnerIndex.IndexColumns[this.FKeyPosition].Collation;
				}

				[Browsable(false)]
				public edbconfig.TEDBColumn Column
				{
					get
					{
                        edbconfig.TEDBColumn Result;

                        Result = this.GetColumn();
						return Result;
					}
				}

				/// <summary>
				/// ColumnLength and ColumnSize are recomputed from the owning index on every read
				/// rather than cached.
				/// </summary>
				[Browsable(false)]
				public int ColumnLength
				{
					get
					{
						int Result;

						Result = this.GetColumnLength();
						return Result;
					}
				}

				[Browsable(false)]
				public int ColumnSize
				{
					get
					{
						int Result;

						Result = this.GetColumnSize();
						return Result;
					}
				}

				[Browsable(false)]
				public int KeyPosition
				{
					get
					{
						int Result;

						Result = this.FKeyPosition;
						return Result;
					}
				}

                [Browsable(false)]
                public int KeyOffset
                {
                    get
                    {
                        int Result;

                        Result = this.FKeyOffset;
                        return Result;
                    }
                }

				/// <summary>
				/// Runs the edblocal unit's class constructor first, as the other types here do.
				/// </summary>
				static TEDBIndexKeyValue()
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
				}

				/// <summary>
				/// Leaves FIndexKey null, so accessors that reach the page stream need the
				/// three-argument constructor.
				/// </summary>
				public TEDBIndexKeyValue()
				{
				}

	/// <summary>
	/// Class-reference object for TEDBIndexKeyValue; its three-argument sp override passes the key,
	/// column position and byte offset straight to the constructor.
	/// </summary>
	[CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IndexKeyValueClass : TEDBValue.dl
	{
		// Standard Delphi class factory implementation
		public static TEDBIndexKeyValue.IndexKeyValueClass IndexKeyValueClassRef;

		public IndexKeyValueClass() : base()
		{
			this.FInstanceTypeHandle = typeof(TEDBIndexKeyValue).TypeHandle;
			this.FClassParent = TEDBValue.dl.vy;
		}

		/// <summary>
		/// Creates the shared IndexKeyValueClassRef, then ensures TEDBIndexKeyValue's static
		/// constructor has run.
		/// </summary>
		static IndexKeyValueClass()
		{
			IndexKeyValueClassRef = new TEDBIndexKeyValue.IndexKeyValueClass();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexKeyValue).TypeHandle);
		}

		public override Object /* Overload */ sp(TEDBIndexKey Owner, int BindPosition, int BindOffset)
		{
			Object Result;

			Result = new TEDBIndexKeyValue(Owner, BindPosition, BindOffset);
			return Result;
		}

		public override Object /* Overload */ sp()
		{
			Object Result;

			Result = new TEDBIndexKeyValue();
			return Result;
		}

		// End standard Delphi class factory code.
	}
			}

			/// <summary>
			/// Field-only record that pairs a page with search and insert key and row-ID numbers.
			/// LayoutKind.Auto lets the runtime choose the field order, so the record cannot be
			/// relied on for a binary layout.
			/// </summary>
			[StructLayoutAttribute(LayoutKind.Auto)]
			public struct TEDBIndexLevel
			{
				public TEDBIndexPage Page;
				public int SearchKeyNumber;
				public int SearchRowIDNumber;
				public int InsertKeyNumber;
				public int InsertRowIDNumber;

				static TEDBIndexLevel()
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
				}
			}

			/// <summary>
			/// In-memory key value set tied to an index definition rather than to a page. The row
			/// ID lives in FRowID, and column collation and direction are looked up in FOwnerIndex
			/// by position.
			/// </summary>
			[Borland.Delphi.TUnitName("edblocal")]
			public class TEDBIndexKeyValues: edbvalue.TEDBKeyValues
			{
				internal edbconfig.TEDBIndex FOwnerIndex;
				/// <summary>
				/// Row ID held in memory; it is 0 after construction and after Clear.
				/// </summary>
				internal int FRowID;

				protected internal override int GetColumnCollation(int Index)
				{
					int Result;
					TEDBIndexColumn LColumn;

					LColumn = this.FOwnerIndex.IndexColumns[Index];
					Result = LColumn.Collation;
					return Result;
				}

				protected internal override bool GetColumnDescending(int Index)
				{
					bool Result;
					TEDBIndexColumn LColumn;

					LColumn = this.FOwnerIndex.IndexColumns[Index];
					Result = LColumn.Descending;
					return Result;
				}

				protected internal override int GetRowID()
				{
					int Result;

					Result = this.FRowID;
					return Result;
				}

				protected internal override void SetRowID(int Value)
				{
					this.FRowID = Value;
				}

				public TEDBIndexKeyValues(edbconfig.TEDBIndex Owner): base()
				{
					this.FOwnerIndex = Owner;
				}

				[Browsable(false)]
                public edbconfig.TEDBIndex OwnerIndex
				{
					get
					{
                        edbconfig.TEDBIndex Result;

						Result = this.FOwnerIndex;
						return Result;
					}
				}

				/// <summary>
				/// Resets FRowID after the base Clear, so a reused set does not carry the previous
				/// row ID.
				/// </summary>
				public override void /* Overload */ Clear()
				{
					base.Clear();
					this.FRowID = 0;
				}

				static TEDBIndexKeyValues()
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
				}

				/// <summary>
				/// Leaves FOwnerIndex null, so GetColumnCollation and GetColumnDescending need the
				/// Owner constructor.
				/// </summary>
				public TEDBIndexKeyValues()
				{
				}

	/// <summary>
	/// Class-reference object for TEDBIndexKeyValues; its Owner overload of sp forwards the index
	/// to the constructor.
	/// </summary>
	[CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IndexKeyValuesClass : TEDBKeyValues.ig
	{
		// Standard Delphi class factory implementation
		public static TEDBIndexKeyValues.IndexKeyValuesClass IndexKeyValuesClassRef;

		public IndexKeyValuesClass() : base()
		{
			this.FInstanceTypeHandle = typeof(TEDBIndexKeyValues).TypeHandle;
			this.FClassParent = TEDBKeyValues.ig.aar;
		}

		static IndexKeyValuesClass()
		{
			IndexKeyValuesClassRef = new TEDBIndexKeyValues.IndexKeyValuesClass();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexKeyValues).TypeHandle);
		}

		public override Object /* Overload */ sp(edbconfig.TEDBIndex Owner)
		{
			Object Result;

			Result = new TEDBIndexKeyValues(Owner);
			return Result;
		}

		public override Object /* Overload */ sp()
		{
			Object Result;

			Result = new TEDBIndexKeyValues();
			return Result;
		}

		// End standard Delphi class factory code.
	}
			}

			/// <summary>
			/// Variant that creates one TEDBContainedValue per index column at construction, typed
			/// from the index definition rather than bound to a page stream.
			/// </summary>
			[Borland.Delphi.TUnitName("edblocal")]
			public class TEDBContainedIndexKeyValues: TEDBIndexKeyValues
			{
				protected internal override bool /* Overload */ GetOwnsValues()
				{
					bool Result;

					Result = true;
					return Result;
				}

				/// <summary>
				/// For IndexType 4 each value becomes DataType 1 with Length TextWordLength,
				/// matching TEDBIndexKeyValue. Otherwise DataType, SubType, Length and Scale are
				/// copied from the source column. Collation comes from the index column either way.
				/// </summary>
				protected internal override edbvalue.TEDBValue CreateValueObject(int Position)
				{
					edbvalue.TEDBValue Result;
					TEDBColumn LColumn;

					Result = new edbvalue.TEDBContainedValue();
					if (this.OwnerIndex.IndexType != 4)
					{
                        LColumn = this.OwnerIndex.IndexColumns[Position].SourceColumn;
						Result.DataType = LColumn.DataType;
						Result.SubType = LColumn.SubType;
						Result.Length = LColumn.Length;
						Result.Scale = LColumn.Scale;
					}
                    else
                    {
						Result.DataType = 1;
						Result.Length = this.OwnerIndex.TextWordLength;
                    }
					Result.Collation = this.OwnerIndex.IndexColumns[Position].Collation;
					return Result;
				}

				/// <summary>
				/// Runs after the base constructor has set FOwnerIndex, which CreateValueObject
				/// reads through OwnerIndex. An index with no columns yields an empty set.
				/// </summary>
				public TEDBContainedIndexKeyValues(edbconfig.TEDBIndex Owner): base(Owner)
				{
                    int Index;

                    int stop = Owner.IndexColumns.Count - 1;
                    if (stop >= 0)
                    {
                        for (Index = 0; ; Index++)
                        {
                            this.Add(this.CreateValueObject(Index));
                            if (Index == stop) break;
                        }
                    }
				}

				/// <summary>
				/// The Disposed_ flag turns repeat calls into no-ops. The count is set back to the
				/// index's column count before base disposal, since Assign may have changed it.
				/// </summary>
				public override void /* Overload */ Dispose()
				{
					if (!this.Disposed_)
					{
                        this.SetCount(this.OwnerIndex.IndexColumns.Count);
						base.Dispose();
						this.Disposed_ = true;
					}
				}

				/// <summary>
				/// The count is first matched to the source, so after Assign it can differ from the
				/// number of index columns.
				/// </summary>
				public override void /* Overload */ Assign(edbvalue.TEDBValues FromValues)
				{
					this.SetCount(FromValues.Count);
					base.Assign(FromValues);
				}

				static TEDBContainedIndexKeyValues()
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
				}

				public TEDBContainedIndexKeyValues()
				{
				}

	/// <summary>
	/// FClassParent points at IndexKeyValuesClassRef, matching the class hierarchy, and the sp
	/// overrides build contained value sets.
	/// </summary>
	[CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ContainedIndexKeyValuesClass : TEDBIndexKeyValues.IndexKeyValuesClass
	{
		// Standard Delphi class factory implementation
		public static TEDBContainedIndexKeyValues.ContainedIndexKeyValuesClass ContainedIndexKeyValuesClassRef;

		public ContainedIndexKeyValuesClass() : base()
		{
			this.FInstanceTypeHandle = typeof(TEDBContainedIndexKeyValues).TypeHandle;
			this.FClassParent = TEDBIndexKeyValues.IndexKeyValuesClass.IndexKeyValuesClassRef;
		}

		/// <summary>
		/// Creates the shared ContainedIndexKeyValuesClassRef, then ensures
		/// TEDBContainedIndexKeyValues' static constructor has run.
		/// </summary>
		static ContainedIndexKeyValuesClass()
		{
			ContainedIndexKeyValuesClassRef = new TEDBContainedIndexKeyValues.ContainedIndexKeyValuesClass();
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedIndexKeyValues).TypeHandle);
		}

		public override Object /* Overload */ sp(edbconfig.TEDBIndex Owner)
		{
			Object Result;

			Result = new TEDBContainedIndexKeyValues(Owner);
			return Result;
		}

		public override Object /* Overload */ sp()
		{
			Object Result;

			Result = new TEDBContainedIndexKeyValues();
			return Result;
		}

		// End standard Delphi class factory code.
	}
			}
}
