using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using Borland.Delphi;
using Borland.Delphi.Units;
using edbcommon;
using edberror;
using edbstring;

namespace edbconfig
{
	/// <summary>
	/// The base class for all objects in the configuration
	/// </summary>
	[TUnitName("edbconfig")]
	public class TEDBConfigObject
	{
		internal TEDBConfig FConfig;
		internal int FPosition;
		internal bool FLoaded;
		internal int FID;
		internal TEDBConfigObject FParent;
		internal bool FNameRequired;
		internal string FName;
		internal string FInternalName;
		internal string FDescription;
		internal bool FHidden;
		internal bool FReadOnly;
		internal bool FSystemObject;
		internal bool FTemporary;
		internal bool FTemporaryForSession;
		internal bool FMaintenance;
		internal TEDBObjectStates FObjectState;
		internal TEDBLockStates FLockState;
		internal int FLastLockStateNumber;
		internal TEDBLockStates[] FLastLockStates = new TEDBLockStates[10];

		/// <summary>
		/// Constructor for a Config object
		/// </summary>
		/// <param name="OwnerConfig"></param>
		public TEDBConfigObject(TEDBConfig OwnerConfig)
		{
			FConfig = OwnerConfig;
			// GetNameRequired is virtual and runs here, before any derived constructor body, so an
			// override must return a constant and not rely on fields a subclass sets in its own
			// constructor.
			FNameRequired = GetNameRequired();
			FPosition = -1;
		}

		/// <summary>
		///	Compares two strings ordinally, treating null as an empty string
		/// </summary>
		private static int CompareStr(string S1, string S2)
		{
			// Null and empty strings compare equal here, so replacing a null name or description
			// with "" does not count as a change.
			return string.CompareOrdinal(S1 ?? string.Empty, S2 ?? string.Empty);
		}

		internal void SetID(int Value)
		{
			if (Value != FID)
			{
				// Modified is set only on a real change, so writing back the same id leaves the
				// config unflagged.
				FID = Value;
				Modified = true;
			}
		}

		internal void SetName(string Value)
		{
			// Ordinal compare, so a change of letter case alone counts as a rename.
			if (CompareStr(Value, FName) != 0)
			{
				FName = Value;
				Modified = true;
			}
		}

		internal void SetDescription(string Value)
		{
			if (CompareStr(Value, FDescription) != 0)
			{
				FDescription = Value;
				Modified = true;
			}
		}

		internal TEDBLockStates GetLastLockState()
		{
			// Reads the top of the saved-state stack; with nothing saved the index is -1 and the
			// array access throws.
			return FLastLockStates[FLastLockStateNumber - 1];
		}

		/// <summary>
		///	Raises an error for invalid metadata of the object
		/// </summary>
		protected internal virtual void ValidateError(string Msg, int Line = 0, int Column = 0)
		{
			// Error 100 carries the caller's line and column, both 0 when no source position
			// applies.
			throw new EEDBException(100, edbstring.Units.edbstring.FormatString("There is an error in the metadata for the %s %s (%s)", new[] { TypeName, FName, Msg }), Line, Column);
		}

		/// <summary>
		///	Checks that a version number is supported by the engine
		/// </summary>
		protected internal void CheckEngineVersion(Currency VersionToCheck)
		{
			// Currency is fixed-point, so 1.09 compares exactly: version 1.09 itself is accepted
			// and 1.10 or higher raises the metadata error.
			if (VersionToCheck > (Currency)1.09)
				ValidateError("Signature, password, character set (ANSI/Unicode), or version number mismatch", 0, 0);
		}

		protected internal virtual bool GetModified()
		{
			var Result = false;

			// Modified is held once on the owning config, not per object, so any change to one
			// object makes every object in that config report true; with no config it is always
			// false.
			if (FConfig != null)
				Result = FConfig.Modified;

			return Result;
		}

		protected internal virtual void SetModified(bool Value)
		{
			// System, temporary, session-temporary and parentless objects never touch the shared
			// Modified flag, so changing them never forces the config to be saved at commit.
			if (FConfig != null && FParent != null && !FSystemObject && !FTemporary && !FTemporaryForSession)
				FConfig.Modified = Value;
		}

		protected internal virtual void SetHidden(bool Value)
		{
			FHidden = Value;
		}

		protected internal virtual void SetReadOnly(bool Value)
		{
			FReadOnly = Value;
		}

		protected internal virtual void SetSystemObject(bool Value)
		{
			FSystemObject = Value;
		}

		protected internal virtual void SetTemporary(bool Value)
		{
			FTemporary = Value;
		}

		protected internal virtual void SetTemporaryForSession(bool Value)
		{
			FTemporaryForSession = Value;
		}

		protected internal virtual void InvalidNameError()
		{
			// Uses the stored name as given, even when it is empty or null.
			throw new EEDBException(406, edbstring.Units.edbstring.FormatString("Invalid %s identifier '%s'", new[] { TypeName, FName }));
		}

		protected internal virtual string GetName()
		{
			return FName;
		}

		protected internal virtual bool GetNameRequired()
		{
			return true;
		}

		protected internal virtual string GetTypeName()
		{
			return "object";
		}

		protected internal virtual void SystemObjectError()
		{
			throw new EEDBException(200, edbstring.Units.edbstring.FormatString("This operation cannot be performed on the system %s %s or any privileges granted to it", new[] { TypeName, FName }));
		}

		protected internal virtual void ResetReferences()
		{
			// nothing
		}

		protected internal virtual void DependencyError(TEDBConfigObject DependentObject)
		{
			// The dependent object is named through its Name property, so an overridden GetName
			// there is honored, while this object uses its raw field.
			throw new EEDBException(201, edbstring.Units.edbstring.FormatString("The %s %s cannot be dropped because it is still referenced by the %s %s", new[] { TypeName, FName, DependentObject.TypeName, DependentObject.Name }));
		}

		protected internal virtual void AssignID()
		{
			// An id of 0 means none has been assigned yet; an existing id is never replaced, and
			// without a config the id stays 0.
			if (FConfig != null && FID == 0)
				FID = FConfig.GetNextID();
		}

		/// <summary>
		/// The EDBConfig object this Config object is a part of
		/// </summary>
		[Browsable(false)]
		public TEDBConfig Config
		{
			get
			{
				return FConfig;
			}
		}

		/// <summary>
		/// The position of the Config object in its parent's object collection
		/// </summary>
		[Browsable(false)]
		public int Position
		{
			get
			{
				return FPosition;
			}
			set
			{
				FPosition = value;
			}
		}

		/// <summary>
		/// Whether or not the internal data in the object is currently loaded
		/// </summary>
		/// <remarks>
		///	If Loaded is false, the internal collections could have data from a previous load which is now invalid.
		///	(Loaded is automatically set to true when a load occurs).
		///	(Loaded is automatically set to false when a new position in the root config is loaded)
		///	(It is assumed collections which have never been loaded are actually loaded, even if Loaded is false)
		///
		///	Setting Loaded to false will cause the object to reload the next time it is loaded
		/// </remarks>
		[Browsable(false)]
		public bool Loaded
		{
			get
			{
				return FLoaded;
			}
			set
			{
				FLoaded = value;
			}
		}

		/// <summary>
		///	The internal id of the Config object
		/// </summary>
		[Browsable(false)]
		public int ID
		{
			get
			{
				return FID;
			}
			set
			{
				SetID(value);
			}
		}

		/// <summary>
		/// The Parent Config object for the Config object (if assigned)
		/// </summary>
		[Browsable(false)]
		public TEDBConfigObject Parent
		{
			get
			{
				return FParent;
			}
			set
			{
				FParent = value;
			}
		}

		/// <summary>
		///	Whether or not a name is required for this object type
		/// </summary>
		[Browsable(false)]
		public bool NameRequired
		{
			get
			{
				return FNameRequired;
			}
		}

		/// <summary>
		///	A user-specified identifier for the Config object
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			get
			{
				return GetName();
			}
			set
			{
				SetName(value);
			}
		}

		/// <summary>
		///	A hidden identifier for the Config object which is the object's original name from the database it was loaded from
		/// </summary>
		[Browsable(false)]
		public string InternalName
		{
			get
			{
				return FInternalName;
			}
			set
			{
				FInternalName = value;
			}
		}

		/// <summary>
		///	A human friendly name for the object's type (such as "table")
		/// </summary>
		[Browsable(false)]
		public string TypeName
		{
			get
			{
				return GetTypeName();
			}
		}

		/// <summary>
		///	An optional description of the object
		/// </summary>
		[Browsable(false)]
		public string Description
		{
			get
			{
				return FDescription;
			}
			set
			{
				SetDescription(value);
			}
		}

		/// <summary>
		///	Whether or not the object is hidden
		/// </summary>
		/// <remarks>
		///	Hidden objects are not shown in the data browser; however, they are shown in the Database Designer.
		/// </remarks>
		[Browsable(false)]
		public bool Hidden
		{
			get
			{
				return FHidden;
			}
			set
			{
				SetHidden(value);
			}
		}

		/// <summary>
		///	Whether or not the object is read only
		/// </summary>
		[Browsable(false)]
		public bool ReadOnly
		{
			get
			{
				return FReadOnly;
			}
			set
			{
				SetReadOnly(value);
			}
		}

		/// <summary>
		///	Whether or not the object is a built in system object
		/// </summary>
		/// <remarks>
		///	System objects may not be dropped from the database
		/// </remarks>
		[Browsable(false)]
		public bool SystemObject
		{
			get
			{
				return FSystemObject;
			}
			set
			{
				SetSystemObject(value);
			}
		}

		/// <summary>
		///	Whether or not the object is temporary
		/// </summary>
		/// <remarks>
		///	Temporary objects are created automatically, or are created from a connection using the CREATE TEMPORARY statement.<br />
		///	<br />
		///	They are not saved to the database, but are removed automatically by the engine once the context they were created in is ended.<br />
		///	<br />
		///	When a connection that creates a temporary object is closed, it is automatically dropped
		/// </remarks>
		[Browsable(false)]
		public bool Temporary
		{
			get
			{
				return FTemporary;
			}
			set
			{
				SetTemporary(value);
			}
		}

		/// <summary>
		///	Whether or not the object is temporary for the session
		/// </summary>
		/// <remarks>
		///	Objects which are temporary for a session are created with the CREATE TEMPORARY STATEMENT.
		/// </remarks>
		[Browsable(false)]
		public bool TemporaryForSession
		{
			get
			{
				return FTemporaryForSession;
			}
			set
			{
				SetTemporaryForSession(value);
			}
		}

		/// <summary>
		///	Whether or not the object is being used for internal maintenance
		/// </summary>
		/// <remarks>
		///	Maintenance objects are objects (such as data and index files) which exist on disk, but are not yet committed to the physical database files.<br />
		///	<br />
		///	Only connections which started the maintenance operation to which it belongs can see the object and use it. ALL other connections outside of the maintenance operation
		///	can only see the original objects which the maintenance objects will replace.
		/// </remarks>
		[Browsable(false)]
		public bool Maintenance
		{
			get
			{
				return FMaintenance;
			}
			set
			{
				FMaintenance = value;
			}
		}

		/// <summary>
		///	Whether or not the object has been modified since the last time it was saved
		/// </summary>
		/// <remarks>
		///	The Modified flag is automatically set to true any time the internal catalog data for the object is changed. Once modified is set to true,
		///	the underlying database is automatically told that is must save the database config during commit.
		/// </remarks>
		[Browsable(false)]
		public bool Modified
		{
			get
			{
				return GetModified();
			}
			set
			{
				SetModified(value);
			}
		}

		/// <summary>
		///	The current state of the object
		/// </summary>
		[Browsable(false)]
		public TEDBObjectStates ObjectState
		{
			get
			{
				return FObjectState;
			}
		}

		/// <summary>
		///	The lock state of the object
		/// </summary>
		/// <remarks>
		///	This value is only valid if the Database is NOT multiuser.
		/// </remarks>
		[Browsable(false)]
		public TEDBLockStates LockState
		{
			get
			{
				return FLockState;
			}
		}

		/// <summary>
		///	The last lock state saved using SaveLockState
		/// </summary>
		/// <remarks>
		///	This value is only valid if the Database is NOT multiuser.
		/// </remarks>
		[Browsable(false)]
		public TEDBLockStates LastLockState
		{
			get
			{
				return GetLastLockState();
			}
		}

		/// <summary>
		///	Saves the current lock state of the object
		/// </summary>
		/// <remarks>
		///	This method allows you to save the current lock state of the object so that it can be restored later using RestoreLockState.
		///
		///	This method* also only valid if the Database is NOT multiuser.
		/// </remarks>
		public virtual void SaveLockState()
		{
			// The count is raised before the write, so the newest saved state sits at index
			// count-1; the array holds 10 entries, so an 11th save without a restore throws
			// IndexOutOfRangeException.
			FLastLockStateNumber++;

			FLastLockStates[FLastLockStateNumber - 1] = LockState;
		}

		/// <summary>
		///	Restores the current lock state of the object
		/// </summary>
		/// <remarks>
		///	This method allows you to set the current lock state of the object to one that was previously saved using SaveLockState.
		///
		///	This method is also only valid if the Database is NOT multiuser.
		/// </remarks>
		public virtual void RestoreLockState()
		{
			// Restoring with nothing saved does nothing, so extra restores are harmless.
			if (FLastLockStateNumber > 0)
			{
				// Pops only the saved entry and clears its slot; FLockState itself is not changed
				// here.
				FLastLockStates[FLastLockStateNumber - 1] = 0;
				FLastLockStateNumber--;
			}
		}

		/// <summary>
		///	Assigns the Config object from another Config object
		/// </summary>
		/// <param name="FromObject"></param>
		public virtual void Assign(TEDBConfigObject FromObject)
		{
			// Only the position, id, name, description, hidden and read-only fields are copied;
			// system, temporary, maintenance, internal name, parent and lock state keep their
			// current values.
			FPosition = FromObject.FPosition;
			FID = FromObject.FID;
			FName = FromObject.FName;
			FDescription = FromObject.FDescription;
			FHidden = FromObject.FHidden;
			FReadOnly = FromObject.FReadOnly;
			// Goes through the property, so the config is flagged only when this object passes the
			// SetModified conditions.
			Modified = true;

			// Runs after the copy so derived classes drop references resolved for the previous
			// contents.
			ResetReferences();
		}

		/// <summary>
		///	Compares one Config object to another
		/// </summary>
		/// <param name="ObjectToCompare"></param>
		/// <returns>Boolean</returns>
		public virtual bool Compare(TEDBConfigObject ObjectToCompare)
		{
			var Result = true;

			// Objects match only when id, name (via SameString) and description (ordinal, null
			// equal to empty) all agree; the flags are not compared.
			if ((FID != ObjectToCompare.FID) || !edbstring.Units.edbstring.SameString(FName, ObjectToCompare.FName) || CompareStr(FDescription, ObjectToCompare.FDescription) != 0)
				Result = false;

			return Result;
		}

		/// <summary>
		///	Saves a Config object to a memory stream
		/// </summary>
		/// <param name="Stream"></param>
		/// <remarks>
		///	This method is called internally by the parent Config object's Save method.
		/// </remarks>
		public virtual void Save(TEDBMemoryStream Stream)
		{
			// Stream layout is an int id, then name and description only when NameRequired, then
			// hidden and read-only booleans; Load must read the same fields in the same order.
			Stream.WriteInteger(FID);

			// Objects without a required name never store a name or description, so these stay
			// unset after Load.
			if (NameRequired)
			{
				Stream.WriteString(FName, 0, false);
				Stream.WriteString(FDescription, 0, false);
			}

			Stream.WriteBoolean(FHidden);
			Stream.WriteBoolean(FReadOnly);
		}

		/// <summary>
		///	Loads a Config object from a memory stream
		/// </summary>
		/// <param name="Stream"></param>
		/// <remarks>
		///	This method is called internally by the parent Config object's Load method
		/// </remarks>
		public virtual void Load(TEDBMemoryStream Stream)
		{
			// Fields are assigned directly, bypassing the setters, so loading never marks the
			// config modified.
			FID = Stream.ReadInteger();

			if (NameRequired)
			{
				Stream.ReadString(ref FName, false);
				// The name as read from the stream is kept separately so a later rename can still
				// be matched to the stored object.
				FInternalName = FName;
				Stream.ReadString(ref FDescription, false);
			}

			FHidden = Stream.ReadBoolean();
			FReadOnly = Stream.ReadBoolean();

			// References are reset before Loaded is set, so derived code sees fresh state once the
			// object reports itself loaded.
			ResetReferences();
			FLoaded = true;
		}

		/// <summary>
		///	Gets the ID of the next Config object in a stream
		/// </summary>
		/// <param name="Stream"></param>
		/// <returns>An integer representing the ID of the next Config object</returns>
		/// <remarks>
		///	This method allows you to get the ID of the next Config object in a stream without reading the entire Config object
		/// </remarks>
		public int PeekID(TEDBMemoryStream Stream)
		{
			// The next object is always saved as an integer
			var OldPosition = Stream.Position;

			// Relies on every saved object starting with its int id, as written by Save.
			try
			{
				return Stream.ReadInteger();
			}
			finally
			{
				// The finally puts the position back even when the read fails, so a peek never
				// consumes stream data.
				Stream.Position = OldPosition;
			}
		}

		/// <summary>
		/// Validates the configuration of the ConfigObject
		/// </summary>
		/// <remarks>
		///	This validates the configuration of the object to make sure all the required options are set. It also checks such things as
		///	field_length > 0, the field name isn't too long, etc.
		/// </remarks>
		public virtual void Validate()
		{
			// An empty or null name is an error only when a name is required.
			if (NameRequired && CompareStr(FName, "") == 0)
				InvalidNameError();

			// A non-empty name must be a valid identifier and at most 40 characters; temporary and
			// maintenance objects skip the length limit, so a 41-character name passes only for
			// them.
			if (CompareStr(FName, "") != 0)
			{
				if (!edbstring.Units.edbstring.ValidIdentifier(FName) || (!FTemporary && !FMaintenance && FName.Length > 40))
					InvalidNameError();
			}
		}

		/// <summary>
		///	Compiles the object's meta data
		/// </summary>
		public virtual void Compile()
		{
			// nothing
		}
		
		/// <summary>
		///	Decompiles the object's meta data
		/// </summary>
		public virtual void Decompile()
		{
			// nothing
		}

		/// <summary>
		///	Gets the lock offset for a certain lock type
		/// </summary>
		/// <param name="LockType"></param>
		/// <returns>Integer</returns>
		public virtual int GetLockOffset(TEDBLockType LockType)
		{
			// The base object has no lock region, so offset and range are 0 unless a subclass
			// overrides them.
			var Result = 0;

			return Result;
		}

		/// <summary>
		///	Gets the lock range for a certain lock type
		/// </summary>
		/// <param name="LockType"></param>
		/// <returns>Integer</returns>
		public virtual int GetLockRange(TEDBLockType LockType)
		{
			var Result = 0;

			return Result;
		}

		/// <summary>
		///	Gets the lock retries for a certain lock type
		/// </summary>
		/// <param name="LockType"></param>
		/// <returns>Integer</returns>
		public virtual int GetLockRetries(TEDBLockType LockType)
		{
			int Result;

			var LockTypeOrdinal = (byte)LockType;

			// Lock types with ordinals 1 and 2 get 256 retries; read, write and transaction locks
			// otherwise get 32768, and any other type gets 0.
			if (LockTypeOrdinal == 1 || LockTypeOrdinal == 2)
				Result = 256;
			else
			{
				switch (LockType)
				{
					case TEDBLockType.ltRead:
						Result = 32768;

						break;

					case TEDBLockType.ltWrite:
						Result = 32768;

						break;

					case TEDBLockType.ltTransaction:
						Result = 32768;

						break;
					default:
						Result = 0;

						break;
				}
			}

			return Result;
		}

		/// <summary>
		///	Gets the lock wait time for a certain lock type
		/// </summary>
		/// <param name="LockType"></param>
		/// <returns>Integer</returns>
		public virtual int GetLockWaitTime(TEDBLockType LockType)
		{
			int Result;

			var LockTypeOrdinal = (byte)LockType;

			// Ordinals 1 and 2, and read, write and transaction locks, all wait 3; any other type
			// gets 0.
			if (LockTypeOrdinal == 1 || LockTypeOrdinal == 2)
				Result = 3;
			else
			{
				switch (LockType)
				{
					case TEDBLockType.ltRead:
						Result = 3;

						break;

					case TEDBLockType.ltWrite:
						Result = 3;

						break;

					case TEDBLockType.ltTransaction:
						Result = 3;

						break;
					default:
						Result = 0;

						break;
				}
			}

			return Result;
		}

		/// <summary>
		///	Method to handle erroring out when a lock cannot be placed
		/// </summary>
		/// <param name="LockType"></param>
		public virtual void LockError(TEDBLockType LockType)
		{
			// TEDBLockTypeNames is indexed by the enum ordinal, so it needs an entry for every
			// lock type.
			throw new EEDBException(300, edbstring.Units.edbstring.FormatString("Cannot lock the %s %s for %s access", new[] { TypeName, FName, edbconfig.Units.edbconfig.TEDBLockTypeNames[(int)LockType] }));
		}

		/// <summary>
		///	Method to handle erroring out when a lock cannot be removed
		/// </summary>
		/// <param name="LockType"></param>
		public virtual void UnlockError(TEDBLockType LockType)
		{
			throw new EEDBException(301, edbstring.Units.edbstring.FormatString("Cannot unlock the %s %s for %s access", new[] { TypeName, FName, edbconfig.Units.edbconfig.TEDBLockTypeNames[(int)LockType] }));
		}

		/// <summary>
		///	Starts a transaction for the object
		/// </summary>
		public virtual void StartTransaction()
		{
			// Each state is a separate bit, so a transaction, batch update and repair can be in
			// progress together, and ending one leaves the others set.
			FObjectState |= TEDBObjectStates.osTransaction;
		}

		/// <summary>
		///	Ends a transaction for the object
		/// </summary>
		public virtual void EndTransaction()
		{
			// End - A transaction is no longer in progress
			FObjectState &= ~TEDBObjectStates.osTransaction;
		}

		/// <summary>
		///	Starts a batch update for the object
		/// </summary>
		public virtual void StartBatchUpdate()
		{
			// Start - A batch update is being performed
			FObjectState |= TEDBObjectStates.osBatchUpdate;
		}

		/// <summary>
		///	Ends a batch update for the object
		/// </summary>
		public virtual void EndBatchUpdate()
		{
			// End - A batch update is no longer in progress
			FObjectState &= ~TEDBObjectStates.osBatchUpdate;
		}

		/// <summary>
		///	Starts a repair for the object
		/// </summary>
		public virtual void StartRepair()
		{
			FObjectState |= TEDBObjectStates.osRepair;
		}

		/// <summary>
		///	Ends a repair for the object's data
		/// </summary>
		public virtual void EndRepair()
		{
			// End - Repair is no longer in progress
			FObjectState &= ~TEDBObjectStates.osRepair;
		}

		/// <summary>
		///	Marks the object as removed from a db config
		/// </summary>
		public virtual void Removed()
		{
			// Removal is only recorded as a state bit; the object is not detached from its parent
			// here.
			FObjectState |= TEDBObjectStates.osRemoved;
		}

		/// <summary>
		///	Checks to see if its legal to drop/modify the object
		/// </summary>
		public virtual void CheckSystemObject()
		{
			// Callers use this before dropping or changing an object; it throws error 200 for
			// system objects and returns otherwise.
			if (FSystemObject)
				SystemObjectError();
		}

		/// <summary>
		///	Checks the object to make sure no other objects depend on it before dropping it, etc.
		/// </summary>
		public virtual void CheckDependencies()
		{
			// nothing
		}

		/// <summary>
		///	Checks to see if the object is referenced by this object
		/// </summary>
		/// <param name="ObjectToCheck"></param>
		/// <param name="ReferencingObject"></param>
		/// <returns>True if the object is referenced by this object</returns>
		/// <remarks>
		///	If a reference is found, then the ReferencingObject parameter will return the object that contains the reference.
		/// </remarks>
		public virtual bool ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject) 
		{
			// The base object references nothing, so ReferencingObject is left as the caller
			// passed it.
			var Result = false;

			return Result;
		}
	}
}
