/*
 * Describes one database entry in the configuration: its path, in-memory and encrypted-catalog
 * flags, session limit and attached catalog. Property setters raise Modified only on a real
 * change, and Save and Load stream the four persisted fields in one fixed order. Locking,
 * lock-state saving and transaction calls run on the container first and then on every transaction
 * table of the catalog's default schema, so Catalog must be set before any of them is called. The
 * nested ev class builds instances through each constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
namespace edbconfig {
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBDatabaseContainer : edbconfig.TEDBPrivilegedConfigObject {
/// <summary>
/// ev stands for TEDBDatabaseContainer as a class object: each sp overload returns a new container
/// built by the constructor that takes the same parameters.
/// </summary>
public class ev : edbconfig.TEDBPrivilegedConfigObject.ek {
	override public object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBDatabaseContainer(OwnerConfig, OwnerUser);

		return notSpecifiedConstructorResult;
	}

	override public object sp(TEDBConfig OwnerConfig)
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBDatabaseContainer(OwnerConfig);

		return notSpecifiedConstructorResult;
	}

	virtual public object sp()
	{
		object notSpecifiedConstructorResult;
		notSpecifiedConstructorResult = new TEDBDatabaseContainer();

		return notSpecifiedConstructorResult;
	}

	public ev()
	{
		FInstanceTypeHandle = typeof(edbconfig.TEDBDatabaseContainer).TypeHandle;
		FClassParent = edbconfig.TEDBPrivilegedConfigObject.ek.ww;
	}
	public static ev xh;
	/// <summary>
	/// Creates the shared xh instance once, then forces the outer class's static constructor to run
	/// as well.
	/// </summary>
	static ev()
	{
		xh = new ev();
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBDatabaseContainer).TypeHandle);
	}
}

	internal string FPath;
	internal bool FInMemory;
	internal bool FEncryptedCatalog;
	internal int FMaxSessionCount;
	/// <summary>
	/// Catalog and SessionIsolation are plain in-memory state: their setters skip Modified, and
	/// Save, Load and Assign leave both untouched.
	/// </summary>
	internal TEDBCatalog FCatalog;
	internal bool FSessionIsolation;
	/// <summary>
	/// Compares through edbstring's SameString rather than ==, so FPath is replaced and Modified
	/// raised only when SameString reports a difference.
	/// </summary>
	internal void SetPath( [In] string Value)
	{
		if (!edbstring.Units.edbstring.SameString(Value, FPath)) {
			FPath = Value;
			Modified = true;
		}
	}

	/// <summary>
	/// Same pattern as SetPath: assigning the current value changes nothing and leaves Modified as
	/// it was.
	/// </summary>
	internal void SetInMemory(bool Value)
	{
		if (Value != FInMemory) {
			FInMemory = Value;
			Modified = true;
		}
	}

	internal void SetEncryptedCatalog(bool Value)
	{
		if (Value != FEncryptedCatalog) {
			FEncryptedCatalog = Value;
			Modified = true;
		}
	}

	internal void SetMaxSessionCount(int Value)
	{
		if (Value != FMaxSessionCount) {
			FMaxSessionCount = Value;
			Modified = true;
		}
	}

	protected internal override string GetTypeName()
	{
		string result;
		result = "database";
		return result;
	}

	/// <summary>
	/// Reports a catalog read failure through ValidateError, passing 0 for both position arguments.
	/// </summary>
	protected internal virtual void CatalogReadError()
	{
		ValidateError("The catalog was not read properly", 0, 0);
	}

	[Browsable(false)]
	public string Path {
		get { string result = FPath; return result;}
		[param: In()]
		set { SetPath(value); }
	}

	[Browsable(false)]
	public bool InMemory {
		get { bool result = FInMemory; return result;}
		set { SetInMemory(value); }
	}

	[Browsable(false)]
	public bool EncryptedCatalog {
		get { bool result = FEncryptedCatalog; return result;}
		set { SetEncryptedCatalog(value); }
	}

	[Browsable(false)]
	public int MaxSessionCount {
		get { int result = FMaxSessionCount; return result;}
		set { SetMaxSessionCount(value); }
	}

	[Browsable(false)]
	public TEDBCatalog Catalog {
		get { TEDBCatalog result = FCatalog; return result;}
		set { FCatalog = value; }
	}

	[Browsable(false)]
	public bool SessionIsolation {
		get { bool result = FSessionIsolation; return result;}
		set { FSessionIsolation = value; }
	}

	public TEDBDatabaseContainer(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
		: base(OwnerConfig, OwnerUser)
	{
		// Only this constructor sets the 4096 session limit; the other two leave FMaxSessionCount
		// at 0 until Load or Assign fills it.
		FMaxSessionCount = 4096;
	}

	public override void Dispose()
	{
		// Disposed_ keeps a repeated Dispose call from running base.Dispose a second time.
		if (!Disposed_) {
			base.Dispose();
			Disposed_ = true;
		}
	}

	/// <summary>
	/// Copies the four persisted fields only when the source is also a database container. Fields
	/// are written directly, bypassing the setters, so Modified is not raised and Catalog and
	/// SessionIsolation are not copied.
	/// </summary>
	public override void Assign(TEDBConfigObject FromObject)
	{
		base.Assign(FromObject);
		if (FromObject is TEDBDatabaseContainer) {
			FPath = (FromObject as TEDBDatabaseContainer).FPath;
			FInMemory = (FromObject as TEDBDatabaseContainer).FInMemory;
			FEncryptedCatalog = (FromObject as TEDBDatabaseContainer).FEncryptedCatalog;
			FMaxSessionCount = (FromObject as TEDBDatabaseContainer).FMaxSessionCount;
		}
	}

	/// <summary>
	/// Writes path, in-memory flag, encrypted flag and session count after the base data; Load
	/// reads them back in this same order, so the two methods must change together.
	/// </summary>
	public override void Save(edbcommon.TEDBMemoryStream Stream)
	{
		base.Save(Stream);
		Stream.WriteString(FPath, 0, false);
		Stream.WriteBoolean(FInMemory);
		Stream.WriteBoolean(FEncryptedCatalog);
		Stream.WriteInteger(FMaxSessionCount);
	}

	public override void Load(edbcommon.TEDBMemoryStream Stream)
	{
		base.Load(Stream);
		Stream.ReadString(ref FPath, false);
		FInMemory = Stream.ReadBoolean();
		// A config of version 1.06 or lower has no encrypted-catalog flag in its stream;
		// FEncryptedCatalog then keeps its previous value and the next value read is the session
		// count.
		if (Config.Version > (Currency)1.06) {
			FEncryptedCatalog = Stream.ReadBoolean();
		}
		FMaxSessionCount = Stream.ReadInteger();
	}

	public override void Validate()
	{
		base.Validate();
	}

	/// <summary>
	/// Saves the container's state first, then each transaction table's. Stop is bumped one past
	/// the last index so the do-while visits 0..Count-1, and the whole loop is skipped when the
	/// list is empty.
	/// </summary>
	public override void SaveLockState()
	{
		base.SaveLockState();
		int I;
		int Stop;
		TEDBSchema Schema = FCatalog.DefaultSchema;
		I = 0;
		Stop = Schema.TransactionTables.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				Schema.TransactionTables[I].SaveLockState();
				I++;
			} while (I != Stop);
		}
	}

	/// <summary>
	/// Mirrors SaveLockState in the same order: the container first, then each transaction table.
	/// </summary>
	public override void RestoreLockState()
	{
		base.RestoreLockState();
		int I;
		int Stop;
		TEDBSchema Schema = FCatalog.DefaultSchema;
		I = 0;
		Stop = Schema.TransactionTables.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				Schema.TransactionTables[I].RestoreLockState();
				I++;
			} while (I != Stop);
		}
	}

	/// <summary>
	/// Every lock type is taken on the container, but only ltAlter and ltTransaction are also taken
	/// on each transaction table; for example ltSession returns right after the base call.
	/// </summary>
	public override void Lock(TEDBLockType LockType)
	{
		base.Lock(LockType);
		if ((LockType != TEDBLockType.ltAlter) && (LockType != TEDBLockType.ltTransaction)) {
			return;
		}
		int I;
		int Stop;
		TEDBSchema Schema = FCatalog.DefaultSchema;
		I = 0;
		Stop = Schema.TransactionTables.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				Schema.TransactionTables[I].Lock(LockType);
				I++;
			} while (I != Stop);
		}
	}

	/// <summary>
	/// Releases in the order Lock acquired: the container first, then the transaction tables for
	/// ltAlter and ltTransaction only.
	/// </summary>
	public override void Unlock(TEDBLockType LockType)
	{
		base.Unlock(LockType);
		if ((LockType != TEDBLockType.ltAlter) && (LockType != TEDBLockType.ltTransaction)) {
			return;
		}
		int I;
		int Stop;
		TEDBSchema Schema = FCatalog.DefaultSchema;
		I = 0;
		Stop = Schema.TransactionTables.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				Schema.TransactionTables[I].Unlock(LockType);
				I++;
			} while (I != Stop);
		}
	}

	/// <summary>
	/// Session and exclusive share offset 0x1000, create and alter share 0x01004001, transaction
	/// gets 0x01003001, and any other type gives 0. GetLockRange pairs with these, e.g.
	/// ltTransaction spans 0x1000 starting at 0x01003001.
	/// </summary>
	public override int GetLockOffset(TEDBLockType LockType)
	{
		int result;
		result = 0;
		switch (LockType) {
			case TEDBLockType.ltSession :
			case TEDBLockType.ltExclusive :
				result = 0x00001000;
				break;
			case TEDBLockType.ltCreate :
			case TEDBLockType.ltAlter :
				result = 0x01004001;
				break;
			case TEDBLockType.ltTransaction :
				result = 0x01003001;
				break;
		}
		return result;
	}

	/// <summary>
	/// Range paired with GetLockOffset: 0x1000 for session, exclusive and transaction, 0x01000000
	/// for create and alter, 0 for any other type.
	/// </summary>
	public override int GetLockRange(TEDBLockType LockType)
	{
		int result;
		result = 0;
		switch (LockType) {
			case TEDBLockType.ltSession :
			case TEDBLockType.ltExclusive :
				result = 0x00001000;
				break;
			case TEDBLockType.ltCreate :
			case TEDBLockType.ltAlter :
				result = 0x01000000;
				break;
			case TEDBLockType.ltTransaction :
				result = 0x00001000;
				break;
		}
		return result;
	}

	/// <summary>
	/// Starts the container before its transaction tables; EndTransaction works in reverse, ending
	/// the tables before the container.
	/// </summary>
	public override void StartTransaction()
	{
		base.StartTransaction();
		int I;
		int Stop;
		TEDBSchema Schema = FCatalog.DefaultSchema;
		I = 0;
		Stop = Schema.TransactionTables.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				Schema.TransactionTables[I].StartTransaction();
				I++;
			} while (I != Stop);
		}
	}

	public override void EndTransaction()
	{
		int I;
		int Stop;
		TEDBSchema Schema = FCatalog.DefaultSchema;
		I = 0;
		Stop = Schema.TransactionTables.Count - 1;
		if (Stop >= I) {Stop++;
			do {
				Schema.TransactionTables[I].EndTransaction();
				I++;
			} while (I != Stop);
		}
		base.EndTransaction();
	}

	/// <summary>
	/// Grants create, alter, drop, select, insert, update and delete with one GrantPrivilege call
	/// each, all for the same EffectiveUser and grantee.
	/// </summary>
	public override void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
	{
		GrantPrivilege(EffectiveUser, GrantTo, TEDBPrivilege.epCreate);
		GrantPrivilege(EffectiveUser, GrantTo, TEDBPrivilege.epAlter);
		GrantPrivilege(EffectiveUser, GrantTo, TEDBPrivilege.epDrop);
		GrantPrivilege(EffectiveUser, GrantTo, TEDBPrivilege.epSelect);
		GrantPrivilege(EffectiveUser, GrantTo, TEDBPrivilege.epInsert);
		GrantPrivilege(EffectiveUser, GrantTo, TEDBPrivilege.epUpdate);
		GrantPrivilege(EffectiveUser, GrantTo, TEDBPrivilege.epDelete);
	}

	/// <summary>
	/// The restricted set is the create privilege alone.
	/// </summary>
	public override void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
	{
		GrantPrivilege(EffectiveUser, GrantTo, TEDBPrivilege.epCreate);
	}

	/// <summary>
	/// Forces the edbconfig unit's static constructor to run before this type is used.
	/// </summary>
	static TEDBDatabaseContainer()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	public TEDBDatabaseContainer(TEDBConfig OwnerConfig)
		: base(OwnerConfig)
	{
	}

	public TEDBDatabaseContainer()
		: base()
	{
	}
}
}
