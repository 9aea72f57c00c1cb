/*
 * Abstract value list used as an index key, whose subclasses supply the collation and sort
 * direction for each key column plus a row ID. It does not own its items, exposes collation
 * through a default indexer and direction through get_ColumnDescending, and adds the row ID to
 * copying and streaming. Compare walks the shared prefix of two key lists column by column and
 * stops at the first difference, flipping the sign for descending columns.
 */
namespace Evberel.TelriTia.Data.Engine
{
using System;
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbvalue")]
public abstract class TEDBKeyValues : TEDBValues
{
    protected internal abstract int GetColumnCollation(int Index);
    protected internal abstract bool GetColumnDescending(int Index);
    protected internal abstract int GetRowID();
    protected internal abstract void SetRowID(int Value);
    /// <summary>
    /// Reports that the list does not own its items; the cursor bookmark list, for one, is filled
    /// with items taken from a row's value list.
    /// </summary>
    protected internal override bool GetOwnsValues()
    {
        bool Result;
        Result = false;
        return Result;
    }

    [System.Runtime.CompilerServices.IndexerName("ColumnCollation")]
    [System.ComponentModel.Browsable(false)]
    public int this[int Index]
    {
        get { int Result; Result = GetColumnCollation(Index); return Result; }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool get_ColumnDescending(int Index)
    {
        bool Result;
        Result = GetColumnDescending(Index);
        return Result;
    }
    [System.ComponentModel.Browsable(false)]
    public int RowID
    {
        get { int Result; Result = GetRowID(); return Result; }
        set { SetRowID(value); }
    }
    /// <summary>
    /// After the base copy, the row ID is copied only when the source is also a key list; any other
    /// source leaves it unchanged.
    /// </summary>
    public override void Assign(TEDBValues FromValues)
    {
        base.Assign(FromValues);
        if (FromValues is TEDBKeyValues) { RowID = (FromValues as TEDBKeyValues).RowID; }
    }
    /// <summary>
    /// Starts at -1, so when either list is empty the result is -1. Otherwise only the first
    /// min(Count, other Count) columns are compared, and if all of them match the result is 0 even
    /// when the lengths differ. Example: a first column comparing -1 gives -1 when ascending and 1
    /// when descending.
    /// </summary>
    public override int Compare(TEDBValues ValuesToCompare, int PartialLength, bool CaseInsensitive)
    {
        TEDBValue Value;
        int Counter;
        int Result;
        Result = -1;
        for (Counter = 0; Counter <= (Units.edbmath.Min(Count, ValuesToCompare.Count) - 1); Counter++)
        {
            Value = FItems[Counter];
            // If we are going to compare string types, we need to use
            // the collation of the index column, not the collation of the
            // column.
            if (Value.FDataType == 1 || (Value.FDataType == 3 && Value.FSubType == 150))
            {
                // The partial length applies only at the other list's last column, so a search key
                // can match a prefix there while earlier columns must match in full; non-string
                // values compare with collation 0, partial length 0 and case-sensitive.
                if (Counter == (ValuesToCompare.Count - 1))
                {
                    Result = Value.Compare(ValuesToCompare.FItems[Counter], PartialLength, CaseInsensitive, this[
                                                                                                                     Counter]
                                          );
                }
                else
                {
                    Result = Value.Compare(ValuesToCompare.FItems[Counter], 0, CaseInsensitive, this[Counter]);
                }
            }
            else
            {
                Result = Value.Compare(ValuesToCompare.FItems[Counter], 0, false, 0);
            }
            if (Result != 0)
            {
                if (get_ColumnDescending(Counter)) { Result = -Result; }
                break;
            }
        }
        return Result;
    }
    /// <summary>
    /// The row ID follows the base data, so Load reads it back in the same place.
    /// </summary>
    public override void Save(TEDBMemoryStream Stream)
    {
        base.Save(Stream);
        Stream.WriteInteger(RowID);
    }
    public override void Load(TEDBMemoryStream Stream)
    {
        base.Load(Stream);
        RowID = Stream.ReadInteger();
    }

	static TEDBKeyValues(){System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbvalue).TypeHandle);}
    public TEDBKeyValues(int CharacterSetToUse) : base(CharacterSetToUse)
    {
    }
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class jp : Evberel.TelriTia.Data.Engine.TEDBValues.dv
	{
		public static Evberel.TelriTia.Data.Engine.TEDBKeyValues.jp agd;
		public jp() : base()
		{
			FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBKeyValues).TypeHandle;
			FClassParent = Evberel.TelriTia.Data.Engine.TEDBValues.dv.aal;
		}
		static jp(){agd = new jp();System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBKeyValues).TypeHandle);
		}
		/// <summary>
		/// Returns null rather than an instance because this type is abstract.
		/// </summary>
		public override object xg(int CharacterSetToUse)
		{
			object Result;
			Result = null;
			return Result;
		}
	}

}
}
