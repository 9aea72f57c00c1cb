/*
 * Models a schema inside a catalog as ten collections, each created and owned by the schema. Only
 * tables, views, procedures and functions are saved, loaded, copied, compared, validated and given
 * the system, temporary and per-session flags; the other six are not touched by those calls.
 * RefreshVirtualTables and RefreshRoutines rebuild the combined lists from the four main
 * collections, so those lists match them only as of the last refresh. Every constructor builds the
 * set through CreateCollections, and Dispose frees it in exactly the reverse order.
 */
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
namespace edbconfig {
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBSchema : edbconfig.TEDBPrivilegedCatalogObject {
/// <summary>
/// ew stands for TEDBSchema as a class object: each sp overload returns a schema built by the
/// constructor that takes the same owner arguments.
/// </summary>
public class ew : edbconfig.TEDBPrivilegedCatalogObject.ej {
	override public object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBSchema(OwnerConfig, OwnerUser, OwnerCatalog);

		return notSpecifiedConstructorResult;
	}

	override public object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBSchema(OwnerConfig, OwnerCatalog);

		return notSpecifiedConstructorResult;
	}

	override public object sp(TEDBConfig OwnerConfig)
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBSchema(OwnerConfig);

		return notSpecifiedConstructorResult;
	}

	override public object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBSchema(OwnerConfig, OwnerUser);

		return notSpecifiedConstructorResult;
	}

	virtual public object sp()
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBSchema();

		return notSpecifiedConstructorResult;
	}

	public ew()
	{
		FInstanceTypeHandle = typeof(edbconfig.TEDBSchema).TypeHandle;
		FClassParent = edbconfig.TEDBPrivilegedCatalogObject.ej.wv;
	}
	public static ew xi;
	/// <summary>
	/// Creates the shared xi instance, then runs TEDBSchema's static constructor.
	/// </summary>
	static ew()
	{
		xi = new ew();
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBSchema).TypeHandle);
	}
}

	/// <summary>
	/// Each collection below is created by CreateCollections with this schema as its Parent.
	/// </summary>
	internal TEDBBaseTables FTables;
	internal TEDBTemporaryTables FTemporaryTables;
	internal TEDBTemporaryViews FTemporaryViews;
	internal TEDBReferencedTables FBackupTables;
	/// <summary>
	/// Backup and transaction tables share the TEDBReferencedTables type; the database container's
	/// lock, lock-state and transaction calls walk the transaction list of the default schema.
	/// </summary>
	internal TEDBReferencedTables FTransactionTables;
	internal TEDBViews FViews;
	/// <summary>
	/// Filled by RefreshVirtualTables with the same objects held in FTables and FViews;
	/// TEDBVirtualTables reports that it does not own its objects.
	/// </summary>
	internal TEDBVirtualTables FVirtualTables;
	internal TEDBProcedures FProcedures;
	internal TEDBFunctions FFunctions;
	/// <summary>
	/// Filled by RefreshRoutines with the entries of FFunctions and FProcedures.
	/// </summary>
	internal TEDBRoutines FRoutines;
	protected internal override string GetTypeName()
	{
		string result;
		result = "schema";
		return result;
	}

	/// <summary>
	/// Passes the flag to tables, views, procedures and functions after the base call; the other
	/// six collections are not updated.
	/// </summary>
	protected internal override void SetSystemObject(bool Value)
	{
		base.SetSystemObject(Value);
		FTables.SetSystemObject(Value);
		FViews.SetSystemObject(Value);
		FProcedures.SetSystemObject(Value);
		FFunctions.SetSystemObject(Value);
	}

	/// <summary>
	/// Same fan-out as SetSystemObject: the base first, then the four persisted collections.
	/// </summary>
	protected internal override void SetTemporary(bool Value)
	{
		base.SetTemporary(Value);
		FTables.SetTemporary(Value);
		FViews.SetTemporary(Value);
		FProcedures.SetTemporary(Value);
		FFunctions.SetTemporary(Value);
	}

	/// <summary>
	/// Same fan-out again, for the per-session temporary flag.
	/// </summary>
	protected internal override void SetTemporaryForSession(bool Value)
	{
		base.SetTemporaryForSession(Value);
		FTables.SetTemporaryForSession(Value);
		FViews.SetTemporaryForSession(Value);
		FProcedures.SetTemporaryForSession(Value);
		FFunctions.SetTemporaryForSession(Value);
	}

	[Browsable(false)]
	public TEDBBaseTables Tables {
		get { TEDBBaseTables result = FTables; return result;}
	}

	[Browsable(false)]
	public TEDBTemporaryTables TemporaryTables {
		get { TEDBTemporaryTables result = FTemporaryTables; return result;}
	}

	[Browsable(false)]
	public TEDBReferencedTables BackupTables {
		get { TEDBReferencedTables result = FBackupTables; return result;}
	}

	[Browsable(false)]
	public TEDBReferencedTables TransactionTables {
		get { TEDBReferencedTables result = FTransactionTables; return result;}
	}

	[Browsable(false)]
	public TEDBViews Views {
		get { TEDBViews result = FViews; return result;}
	}

	[Browsable(false)]
	public TEDBTemporaryViews TemporaryViews {
		get { TEDBTemporaryViews result = FTemporaryViews; return result;}
	}

	[Browsable(false)]
	public TEDBVirtualTables VirtualTables {
		get { TEDBVirtualTables result = FVirtualTables; return result;}
	}

	[Browsable(false)]
	public TEDBProcedures Procedures {
		get { TEDBProcedures result = FProcedures; return result;}
	}

	[Browsable(false)]
	public TEDBFunctions Functions {
		get { TEDBFunctions result = FFunctions; return result;}
	}

	[Browsable(false)]
	public TEDBRoutines Routines {
		get { TEDBRoutines result = FRoutines; return result;}
	}

	public TEDBSchema(TEDBConfig OwnerConfig, TEDBUser OwnerUser, edbconfig.TEDBCatalog OwnerCatalog)
		: base(OwnerConfig, OwnerUser, OwnerCatalog)
	{
		// Every collection is created by CreateCollections, which every constructor calls.
		CreateCollections(OwnerConfig, OwnerCatalog);
	}

	/// <summary>
	/// Creates the collections in a fixed order and sets each one's Parent to this schema.
	/// OwnerCatalog is null when the calling constructor had no catalog.
	/// </summary>
	private void CreateCollections(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
	{
		FVirtualTables = new TEDBVirtualTables(OwnerConfig, OwnerCatalog);
		FVirtualTables.Parent = this;
		FTables = new TEDBBaseTables(OwnerConfig, OwnerCatalog);
		FTables.Parent = this;
		FTemporaryTables = new TEDBTemporaryTables(OwnerConfig, OwnerCatalog);
		FTemporaryTables.Parent = this;
		FBackupTables = new TEDBReferencedTables(OwnerConfig, OwnerCatalog);
		FBackupTables.Parent = this;
		FTransactionTables = new TEDBReferencedTables(OwnerConfig, OwnerCatalog);
		FTransactionTables.Parent = this;
		FViews = new TEDBViews(OwnerConfig, OwnerCatalog);
		FViews.Parent = this;
		FTemporaryViews = new TEDBTemporaryViews(OwnerConfig, OwnerCatalog);
		FTemporaryViews.Parent = this;
		FRoutines = new TEDBRoutines(OwnerConfig, OwnerCatalog);
		FRoutines.Parent = this;
		FProcedures = new TEDBProcedures(OwnerConfig, OwnerCatalog);
		FProcedures.Parent = this;
		FFunctions = new TEDBFunctions(OwnerConfig, OwnerCatalog);
		FFunctions.Parent = this;
	}

	public override void Dispose()
	{
		if (!Disposed_) {
			// FreeAndNil takes an object by ref, and a C# ref argument must match the parameter
			// type exactly, so each field passes through the object local and whatever is left
			// there is cast back into the field.
			object _temp = FFunctions;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FFunctions = _temp as TEDBFunctions;
			_temp = FProcedures;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FProcedures = _temp as TEDBProcedures;
			_temp = FRoutines;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FRoutines = _temp as TEDBRoutines;
			_temp = FTemporaryViews;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FTemporaryViews = _temp as TEDBTemporaryViews;
			_temp = FViews;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FViews = _temp as TEDBViews;
			_temp = FTransactionTables;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FTransactionTables = _temp as TEDBReferencedTables;
			_temp = FBackupTables;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FBackupTables = _temp as TEDBReferencedTables;
			_temp = FTemporaryTables;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FTemporaryTables = _temp as TEDBTemporaryTables;
			_temp = FTables;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FTables = _temp as TEDBBaseTables;
			_temp = FVirtualTables;
			edbcommon.Units.edbcommon.FreeAndNil(ref _temp);
			FVirtualTables = _temp as TEDBVirtualTables;
			// Base disposal runs only after every collection has been released.
			base.Dispose();
			Disposed_ = true;
		}
	}

	/// <summary>
	/// Rebuilds the list from scratch with all base tables first, then all views; with 3 tables and
	/// 2 views, indices 0..2 are tables and 3..4 are views. CheckMaximumObjects runs after both
	/// loops, against the 0x1000 (4096) maximum that TEDBVirtualTables reports.
	/// </summary>
	public void RefreshVirtualTables()
	{
		int I;
		int Stop;
		FVirtualTables.Clear();
		I = 0;
		Stop = FTables.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				FVirtualTables.Add(FTables[I]);
				I++;
			} while (I != Stop);
		}
		I = 0;
		Stop = FViews.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				FVirtualTables.Add(FViews[I]);
				I++;
			} while (I != Stop);
		}
		FVirtualTables.CheckMaximumObjects();
	}

	/// <summary>
	/// Rebuilds the routine list with functions first and procedures after; unlike
	/// RefreshVirtualTables it makes no maximum check.
	/// </summary>
	public void RefreshRoutines()
	{
		int I;
		int Stop;
		FRoutines.Clear();
		I = 0;
		Stop = FFunctions.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				FRoutines.Add(FFunctions[I]);
				I++;
			} while (I != Stop);
		}
		I = 0;
		Stop = FProcedures.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				FRoutines.Add(FProcedures[I]);
				I++;
			} while (I != Stop);
		}
	}

	/// <summary>
	/// When the source is a schema, copies the four persisted collections by calling each
	/// collection's own Assign.
	/// </summary>
	public override void Assign(TEDBConfigObject FromObject)
	{
		base.Assign(FromObject);
		if (FromObject is TEDBSchema) {
			FTables.Assign(((FromObject as TEDBSchema).FTables as TEDBConfigObject));
			FViews.Assign(((FromObject as TEDBSchema).FViews as TEDBConfigObject));
			FProcedures.Assign(((FromObject as TEDBSchema).FProcedures as TEDBConfigObject));
			FFunctions.Assign(((FromObject as TEDBSchema).FFunctions as TEDBConfigObject));
		}
	}

	/// <summary>
	/// The base comparison decides first: if it fails, or the other object is not a schema, its
	/// result is returned as is. Otherwise any mismatch among tables, views, procedures or
	/// functions makes it false, and the || chain stops at the first mismatch.
	/// </summary>
	public override bool Compare(TEDBConfigObject ObjectToCompare)
	{
		bool result;
		result = base.Compare(ObjectToCompare);
		if (result && (ObjectToCompare is TEDBSchema)) {
			result = true;
			if (!FTables.Compare(((ObjectToCompare as TEDBSchema).FTables as TEDBConfigObject)) || !FViews.Compare(((ObjectToCompare as TEDBSchema).FViews as TEDBConfigObject)) || !FProcedures.Compare(((ObjectToCompare as TEDBSchema).FProcedures as TEDBConfigObject)) || !FFunctions.Compare(((ObjectToCompare as TEDBSchema).FFunctions as TEDBConfigObject))) {
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Tables, views, procedures, then functions after the base data; Load must read in exactly
	/// this order.
	/// </summary>
	public override void Save(edbcommon.TEDBMemoryStream Stream)
	{
		base.Save(Stream);
		FTables.Save(Stream);
		FViews.Save(Stream);
		FProcedures.Save(Stream);
		FFunctions.Save(Stream);
	}

	public override void Load(edbcommon.TEDBMemoryStream Stream)
	{
		base.Load(Stream);
		FTables.Load(Stream);
		FViews.Load(Stream);
		FProcedures.Load(Stream);
		FFunctions.Load(Stream);
	}

	/// <summary>
	/// Validates the base first, then each persisted collection in stream order.
	/// </summary>
	public override void Validate()
	{
		base.Validate();
		FTables.Validate();
		FViews.Validate();
		FProcedures.Validate();
		FFunctions.Validate();
	}

	/// <summary>
	/// Forces the edbconfig unit's static constructor to run before this type is used.
	/// </summary>
	static TEDBSchema()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	public TEDBSchema(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
		: base(OwnerConfig, OwnerCatalog)
	{
		CreateCollections(OwnerConfig, OwnerCatalog);
	}

	/// <summary>
	/// Without a catalog argument the collections are created with a null OwnerCatalog.
	/// </summary>
	public TEDBSchema(TEDBConfig OwnerConfig)
		: base(OwnerConfig)
	{
		CreateCollections(OwnerConfig, null);
	}

	public TEDBSchema(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
		: base(OwnerConfig, OwnerUser)
	{
		CreateCollections(OwnerConfig, null);
	}

	/// <summary>
	/// The parameterless form passes null for both the config and the catalog.
	/// </summary>
	public TEDBSchema()
		: base()
	{
		CreateCollections(null, null);
	}
}
}
