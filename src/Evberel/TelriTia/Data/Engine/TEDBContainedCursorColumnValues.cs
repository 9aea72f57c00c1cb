/*
 * Holds one contained value per column of an owning cursor-column list, each typed to match that
 * column's source column. The constructor walks the columns in order and calls CreateValueObject
 * for each one, so value position i always lines up with cursor column i. The nested meta class
 * keeps one shared instance that describes this type and can build it for a given column list.
 */
namespace Evberel.TelriTia.Data.Engine
{
using System;
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
public class TEDBContainedCursorColumnValues : TEDBValues
{
    internal TEDBCursorColumns FCursorColumns;
    /// <summary>
    /// Creates the value with the cursor's character set, then copies data type, subtype, length,
    /// scale and collation from the source column behind the cursor column at Position, so Position
    /// must be a valid index into the column list.
    /// </summary>
    protected internal override TEDBValue CreateValueObject(int Position)
    {
        TEDBValue Result;
        TEDBColumn EDBColumn;
        Result = new TEDBContainedValue(FCursorColumns.Cursor.CharacterSet);
        EDBColumn = FCursorColumns[Position].SourceColumn;
        Result.DataType = EDBColumn.DataType;
        Result.SubType = EDBColumn.SubType;
        Result.Length = EDBColumn.Length;
        Result.Scale = EDBColumn.Scale;
        Result.Collation = EDBColumn.Collation;
        return Result;
    }
    public TEDBContainedCursorColumnValues(TEDBCursorColumns OwnerCursorColumns) : base(OwnerCursorColumns.Cursor.CharacterSet)
    {
        int Counter;
        // The field is set before the loop because CreateValueObject reads it; with zero columns
        // the loop body never runs and the list stays empty.
        FCursorColumns = OwnerCursorColumns;
        for (Counter = 0; Counter <= (FCursorColumns.Count - 1); Counter++)
        {
            Add(CreateValueObject(Counter));
        }
    }

    [System.ComponentModel.Browsable(false)]
    public TEDBCursorColumns CursorColumns
    {
        get
        {
            TEDBCursorColumns Result;
            Result = FCursorColumns;
            return Result;
        }
    }

	/// <summary>
	/// Forces the class constructor of the edbcursor unit type to run before this type is first
	/// used.
	/// </summary>
	static TEDBContainedCursorColumnValues(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);}
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class MetaTEDBContainedCursorColumnValues : Evberel.TelriTia.Data.Engine.TEDBValues.dv
	{
		public static Evberel.TelriTia.Data.Engine.TEDBContainedCursorColumnValues.MetaTEDBContainedCursorColumnValues Instance;
		public MetaTEDBContainedCursorColumnValues() : base()
		{
			FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBContainedCursorColumnValues).TypeHandle;
			FClassParent = Evberel.TelriTia.Data.Engine.TEDBValues.dv.aal;
		}
		static MetaTEDBContainedCursorColumnValues(){Instance = new MetaTEDBContainedCursorColumnValues();System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBContainedCursorColumnValues).TypeHandle);
		}
		/// <summary>
		/// Returns a new value list built for the given column list, with the same column-by-column
		/// setup as the constructor.
		/// </summary>
		public virtual object xg(TEDBCursorColumns OwnerCursorColumns)
		{
			object Result;
			Result = new TEDBContainedCursorColumnValues(OwnerCursorColumns);
			return Result;
		}
	}

}
}
