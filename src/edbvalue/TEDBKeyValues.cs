/*
 * Abstract list of key values that does not own its items. Subclasses supply each column's
 * collation and descending flag and the RowID. Compare walks the columns the two lists share. Some
 * data types use collation, case folding and, on the other list's last column, a partial length.
 * The first unequal column decides the result, with the sign flipped for descending columns. Save
 * and Load add the RowID after the base data, and Assign copies it.
 */
using Borland.Delphi;
using edbcommon;
using edbmath;
using System;
using System.ComponentModel;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace edbvalue
{
	[Borland.Delphi.TUnitName("edbvalue")]
	public abstract class TEDBKeyValues : TEDBValues
	{
		[System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
		public class MetaTEDBKeyValues : TEDBValues.dn
		{
			public static TEDBKeyValues.MetaTEDBKeyValues Instance;

			public MetaTEDBKeyValues()
			  : base()
			{
				FInstanceTypeHandle = typeof(TEDBKeyValues).TypeHandle;
				FClassParent = TEDBValues.dn.wa;
			}

			static MetaTEDBKeyValues()
			{
				TEDBKeyValues.MetaTEDBKeyValues.Instance = new TEDBKeyValues.MetaTEDBKeyValues();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBKeyValues).TypeHandle);
			}

			public override object sp()
			{
				// The class is abstract, so the factory returns null instead of an instance.
				object Result = (object)null;
				return Result;
			}
		}

		protected internal abstract int GetColumnCollation(int Index);

		protected internal abstract bool GetColumnDescending(int Index);

		protected internal abstract int GetRowID();

		protected internal abstract void SetRowID(int Value);

		/// <summary>
		/// Items belong to another list, such as a row's values, so this list must not free them.
		/// </summary>
		protected internal override bool GetOwnsValues()
		{
			bool Result = false;
			return Result;
		}

		/// <summary>
		/// The default indexer returns a column's collation, not its value; Compare's this[I]
		/// therefore passes the collation.
		/// </summary>
		[Browsable(false), IndexerName("ColumnCollation")]
		public int this[int Index]
		{
			get
			{
				int Result = this.GetColumnCollation(Index);
				return Result;
			}
		}

		[SpecialName]
		public bool get_ColumnDescending(int Index)
		{
			bool Result = this.GetColumnDescending(Index);
			return Result;
		}

		[Browsable(false)]
		public int RowID
		{
			get
			{
				int Result = this.GetRowID();
				return Result;
			}
			set
			{
				this.SetRowID(value);
			}
		}

		public override void Assign(TEDBValues FromValues)
		{
			// Base values are assigned first; RowID is copied only from another key value list and
			// goes through SetRowID.
			base.Assign(FromValues);
			if (FromValues is TEDBKeyValues)
				this.RowID = (FromValues as TEDBKeyValues).RowID;
		}

		/// <summary>
		/// Result starts at -1, so if either list is empty the answer is -1. When every shared
		/// column compares as 0, the final loop pass leaves 0.
		/// </summary>
		public override int Compare(TEDBValues ValuesToCompare, int PartialLength, bool CaseInsensitive)
		{
			int Result = -1;
			TEDBValue KeyValue;
			int Last = edbmath.Units.edbmath.Min(this.Count, ValuesToCompare.Count) - 1;
			int I = 0;
			if (Last >= I)
			{
				++Last;
				do
				{
					KeyValue = this.Items[I];
					// Data type 1, and type 3 with subtype 150, compare using the column's
					// collation and the case flag. Every other type compares with no partial
					// length, case sensitive, and collation 0.
					if (KeyValue.DataType == (byte)1 || KeyValue.DataType == (byte)3 && KeyValue.SubType == (byte)150)
					{
						// PartialLength applies only at the last index of ValuesToCompare, the
						// final column of the other list.
						if (I == ValuesToCompare.Count - 1)
							Result = KeyValue.Compare(ValuesToCompare.Items[I], PartialLength, CaseInsensitive, this[I]);
						else
							Result = KeyValue.Compare(ValuesToCompare.Items[I], 0, CaseInsensitive, this[I]);
					}
					else
						Result = KeyValue.Compare(ValuesToCompare.Items[I], 0, false, 0);
					// Example: columns 0 and 1 give 0 and r; r is returned as is, or as -r when
					// column 1 is descending.
					if (Result != 0)
					{
						if (this.get_ColumnDescending(I))
							Result = -Result;
						break;
					}
					++I;
				}
				while (I != Last);
			}
			return Result;
		}

		public override void Save(TEDBMemoryStream Stream)
		{
			// RowID is written after the base data, and Load reads it back in the same place.
			base.Save(Stream);
			Stream.WriteInteger(this.RowID);
		}

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			this.RowID = Stream.ReadInteger();
		}

		static TEDBKeyValues()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbvalue).TypeHandle);
		}

		public TEDBKeyValues()
		{
		}
	}
}
