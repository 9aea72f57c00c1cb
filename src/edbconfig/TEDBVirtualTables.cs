/*
 * Holds a list of tables and views that it does not own, filled by
 * TEDBSchema.RefreshVirtualTables. It reports 0x1000 as its maximum object count and offers a
 * typed indexer named VirtualTable.
 */
using System;
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
namespace edbconfig {
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBVirtualTables : edbconfig.TEDBPrivilegedCatalogObjects {
/// <summary>
/// ex stands for TEDBVirtualTables as a class object: each sp overload returns a list built by the
/// constructor that takes the same arguments.
/// </summary>
public class ex : edbconfig.TEDBPrivilegedCatalogObjects.eb {
	override public object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBVirtualTables(OwnerConfig, OwnerCatalog);

		return notSpecifiedConstructorResult;
	}

	override public object sp(TEDBConfig OwnerConfig)
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBVirtualTables(OwnerConfig);

		return notSpecifiedConstructorResult;
	}

	virtual public object sp()
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBVirtualTables();

		return notSpecifiedConstructorResult;
	}

	public ex()
	{
		FInstanceTypeHandle = typeof(edbconfig.TEDBVirtualTables).TypeHandle;
		FClassParent = edbconfig.TEDBPrivilegedCatalogObjects.eb.wn;
	}
	public static ex xj;
	static ex()
	{
		xj = new ex();
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBVirtualTables).TypeHandle);
	}
}

	/// <summary>
	/// Casts with as, so an entry that is not a TEDBVirtualTable comes back as null instead of
	/// throwing.
	/// </summary>
	internal TEDBVirtualTable GetVirtualTable(int Index)
	{
		TEDBVirtualTable result = ((object)Objects[Index]) as TEDBVirtualTable;
		return result;
	}

	protected internal override string GetTypeName()
	{
		string result;
		result = "table or view";
		return result;
	}

	/// <summary>
	/// Returns false because the entries belong to the schema's table and view collections, which
	/// this list only references.
	/// </summary>
	protected internal override bool GetOwnsObjects()
	{
		bool result;
		result = false;
		return result;
	}

	protected internal override int MaximumObjectsAllowed()
	{
		int result;
		result = 0x00001000;
		return result;
	}

	[System.Runtime.CompilerServices.IndexerName("VirtualTable")]
	[Browsable(false)]
	public TEDBVirtualTable this[int Index] {
		get { TEDBVirtualTable result = GetVirtualTable(Index); return result;}
	}

	/// <summary>
	/// Calls ResetFlags on every entry in index order; with Count 0 the loop is skipped.
	/// </summary>
	public void ResetFlags()
	{
		int I;
		int Stop;
		I = 0;
		Stop = Count - 1;
		if (Stop >= I) {Stop++;
			do {
				this[I].ResetFlags();
				I++;
			} while (I != Stop);
		}
	}

	static TEDBVirtualTables()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	public TEDBVirtualTables(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
		: base(OwnerConfig, OwnerCatalog)
	{
	}

	public TEDBVirtualTables(TEDBConfig OwnerConfig)
		: base(OwnerConfig)
	{
	}

	public TEDBVirtualTables()
		: base()
	{
	}
}
}
