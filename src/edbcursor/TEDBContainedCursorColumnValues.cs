/*
 * Holds one contained value per cursor column, each typed to match that column's source column.
 * The owner constructor stores the column list and calls CreateValueObject for each index in
 * order. That copies data type, subtype, length, scale and collation into a new
 * TEDBContainedValue. The parameterless constructor leaves both the column list and the values
 * empty.
 */
using Borland.Delphi;
using edbconfig;
using edbvalue;
using System;
using System.ComponentModel;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace edbcursor
{
	[Borland.Delphi.TUnitName("edbcursor")]
	public class TEDBContainedCursorColumnValues : TEDBValues
	{
		[ComVisible(false), CLSCompliant(false)]
		public class MetaTEDBContainedCursorColumnValues : TEDBValues.dn
		{
			public static TEDBContainedCursorColumnValues.MetaTEDBContainedCursorColumnValues Instance;

			public MetaTEDBContainedCursorColumnValues()
			  : base()
			{
				FInstanceTypeHandle = typeof(TEDBContainedCursorColumnValues).TypeHandle;
				FClassParent = TEDBValues.dn.wa;
			}

			static MetaTEDBContainedCursorColumnValues()
			{
				TEDBContainedCursorColumnValues.MetaTEDBContainedCursorColumnValues.Instance = new TEDBContainedCursorColumnValues.MetaTEDBContainedCursorColumnValues();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedCursorColumnValues).TypeHandle);
			}

			public override object sp(TEDBCursorColumns OwnerCursorColumns)
			{
				object Result = (object)new TEDBContainedCursorColumnValues(OwnerCursorColumns);
				return Result;
			}

			public override object sp()
			{
				object Result = (object)new TEDBContainedCursorColumnValues();
				return Result;
			}
		}

		internal TEDBCursorColumns FCursorColumns;

		/// <summary>
		/// Position is an index into FCursorColumns. FCursorColumns must be set before this is
		/// called, which the constructor ensures by assigning it first.
		/// </summary>
		protected internal override TEDBValue CreateValueObject(int Position)
		{
			TEDBValue Result = (TEDBValue)new TEDBContainedValue();
			TEDBColumn SourceColumn = this.FCursorColumns[Position].SourceColumn;
			Result.DataType = SourceColumn.DataType;
			Result.SubType = SourceColumn.SubType;
			Result.Length = SourceColumn.Length;
			Result.Scale = SourceColumn.Scale;
			Result.Collation = SourceColumn.Collation;
			return Result;
		}

		/// <summary>
		/// The number of values is fixed by the column count at construction; columns added later
		/// get no value here.
		/// </summary>
		public TEDBContainedCursorColumnValues(TEDBCursorColumns OwnerCursorColumns)
		{
			this.FCursorColumns = OwnerCursorColumns;
			int I = 0;
			// With zero columns Last is -1 and no values are created.
			int Last = this.FCursorColumns.Count - 1;
			if (Last >= I)
			{
				++Last;
				do
				{
					this.Add(this.CreateValueObject(I));
					++I;
				}
				while (I != Last);
			}
		}

		[Browsable(false)]
		public TEDBCursorColumns CursorColumns
		{
			get
			{
				TEDBCursorColumns Result = this.FCursorColumns;
				return Result;
			}
		}

		static TEDBContainedCursorColumnValues()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcursor).TypeHandle);
		}

		public TEDBContainedCursorColumnValues()
		{
		}
	}
}
