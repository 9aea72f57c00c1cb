using System;
using System.Runtime.CompilerServices;

using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;



namespace Evberel.TelriTia.Data.Engine {

	// ==============================================================================
	// TEDBVirtualTable
	// ==============================================================================

	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBVirtualTable : TEDBPrivilegedSchemaObject
	{
		internal TEDBColumns FColumns;
		internal TEDBIndexes FIndexes;
		internal TEDBTriggers FTriggers;
		/// <summary>
		/// Slot number that GetLockOffset uses to place this table's lock ranges. Save writes it
		/// only when CRCOnly is false.
		/// </summary>
		internal int FLockSlot;

		internal bool FMaintenance;
		// Maintenance prevents validation of foreign keys and searching
		// for names when creating the table.  This is used by
		// ALTER TABLE after first creating a table.
		// This is finished when after ALTER TABLE, a SYNCHRONIZE
		// should be performed.  This will set the table into normal
		// mode (no metadata modifications except indexes allowed).

		internal bool FTemporaryMaintenance;
		// TemporaryMaintenance is used with derivation creation to
		// defer checking for foreign keys in the constraints derived
		// from the parent.  Only system commands can set this
		// property and it cannot ever be saved.  It is for temporary
		// use only.  All metadata checking is disabled for tables
		// marked with Maintenance.

		internal bool FMaintaining;
		// Maintaining is set while a table's content is being mainted
		// when ALTER TABLE is used.  Checks for fields are done if an
		// attempt is made to put a table into Maintenance mode while
		// it is already in Maintenance mode.

		internal bool FBatchOperation;
		// BatchOperation is set while operations are being performed
		// where indexes will be disabled - used for SYNCHRONIZE TABLE

		internal bool FLoadingCache;
		// Used to bypass the transaction auth checking

		// ----------------------------------------------------------------------------

		internal bool FCached;
		// Used to specify that a temporary table will
		// be cached in memory

		// ----------------------------------------------------------------------------

		internal void SetLockSlot(int Value)
		{
			// Only a real change sets Modified. Assigning the current slot does nothing.
			if (Value != FLockSlot)
			{
				FLockSlot = Value;
				Modified = true;
			}
		}

		// ----------------------------------------------------------------------------

		protected internal override string GetTypeName()
		{
			string Result =
				"table or view";

			return Result;
		}

		// ----------------------------------------------------------------------------

		protected internal override bool GetNameValidation()
		{
			// This is called by the name validation code to determine whether or not
			// to perform relationship checks.  By default this will cause the code to check
			// if tables are referenced by views or by constraints and will cause any checks
			// for uniqueness to be performed.

			bool Result =
				!FMaintenance;

			return Result;
		}

		// ----------------------------------------------------------------------------

		protected internal override void SetSystemObject(bool Value)
		{
			// The flag is pushed down to the column, index and trigger lists, so they carry the
			// same flag as the table.
			base.SetSystemObject(Value);

			FColumns.SetSystemObject(Value);
			FIndexes.SetSystemObject(Value);
			FTriggers.SetSystemObject(Value);
		}

		// ----------------------------------------------------------------------------

		protected internal override void SetTemporary(bool Value)
		{
			// Propagated to the child lists the same way as SetSystemObject.
			base.SetTemporary(Value);

			FColumns.SetTemporary(Value);
			FIndexes.SetTemporary(Value);
			FTriggers.SetTemporary(Value);
		}

		// ----------------------------------------------------------------------------

		protected internal override void SetTemporaryForSession(bool Value)
		{
			// Propagated to the child lists the same way as SetSystemObject.
			base.SetTemporaryForSession(Value);

			FColumns.SetTemporaryForSession(Value);
			FIndexes.SetTemporaryForSession(Value);
			FTriggers.SetTemporaryForSession(Value);
		}

		// ----------------------------------------------------------------------------

		protected internal override void SetDependencies()
		{
			// Dependencies are registered through the catalog's default schema, not through this
			// object's own Schema.
			TEDBSchema Schema =
				Catalog.DefaultSchema;

			Schema.VirtualTables.AddDependenciesToObject(this);
		}

		// ----------------------------------------------------------------------------

		protected internal override void RenameDependencies(string NewName)
		{
			TEDBSchema Schema =
				Catalog.DefaultSchema;

			// Renames also go through the default schema, matching SetDependencies.
			Schema.VirtualTables.RenameDependenciesToObject(this, NewName);
		}

		// ----------------------------------------------------------------------------

		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			base.AddDependenciesToObject(TargetObject);

			FColumns.AddDependenciesToObject(TargetObject);
			FIndexes.AddDependenciesToObject(TargetObject);
			FTriggers.AddDependenciesToObject(TargetObject);
		}

		// ----------------------------------------------------------------------------
  
		protected internal override void
			ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID)
		{
			base.ResetDependenciesToObject(TargetObject, NewID);

			FColumns.ResetDependenciesToObject(TargetObject, NewID);
			FIndexes.ResetDependenciesToObject(TargetObject, NewID);
			FTriggers.ResetDependenciesToObject(TargetObject, NewID);
		}

		// ----------------------------------------------------------------------------
  
		protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, string NewName)
		{
			base.RenameDependenciesToObject(TargetObject, NewName);

			FColumns.RenameDependenciesToObject(TargetObject, NewName);
			FIndexes.RenameDependenciesToObject(TargetObject, NewName);
			FTriggers.RenameDependenciesToObject(TargetObject, NewName);
		}

		// ----------------------------------------------------------------------------

		protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject)
		{
			// Of the child lists, only the indexes are asked to drop references to TargetObject.
			base.DeleteDependenciesToObject(TargetObject);

			FIndexes.DeleteDependenciesToObject(TargetObject);
		}

		// ----------------------------------------------------------------------------

		protected internal override int GetMemorySize()
		{
			int Result =
				base.GetMemorySize();

			Result +=
				FColumns.MemorySize +
				FIndexes.MemorySize +
				FTriggers.MemorySize;

			return Result;
		}

		// ----------------------------------------------------------------------------

		protected internal override int GetMemoryCount()
		{
			int Result =
				base.GetMemoryCount();

			Result +=
				FColumns.MemoryCount +
				FIndexes.MemoryCount +
				FTriggers.MemoryCount;

			return Result;
		}

		// ----------------------------------------------------------------------------

		public TEDBVirtualTable(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) :
			base(OwnerConfig, OwnerUser, OwnerCatalog)
		{
			// Only this constructor creates the column, index and trigger lists, each with this
			// table as Parent. The other constructors leave them null.
			FColumns =
				new TEDBColumns(OwnerConfig, OwnerCatalog);

			FColumns.Parent =
				this;

			FIndexes =
				new TEDBIndexes(OwnerConfig, OwnerCatalog);

			FIndexes.Parent =
				this;

			FTriggers =
				new TEDBTriggers(OwnerConfig, OwnerCatalog);

			FTriggers.Parent =
				this;
		}

		// ----------------------------------------------------------------------------

		public TEDBVirtualTable(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) :
			base(OwnerConfig, OwnerCatalog)
		{
		}

		// ----------------------------------------------------------------------------

		public TEDBVirtualTable(TEDBConfig OwnerConfig) :
			base(OwnerConfig)
		{
		}

		// ----------------------------------------------------------------------------

		public TEDBVirtualTable(TEDBConfig OwnerConfig, TEDBUser OwnerUser) :
			base(OwnerConfig, OwnerUser)
		{
		}

		// ----------------------------------------------------------------------------

		public TEDBVirtualTable()
		{
		}

		// ----------------------------------------------------------------------------

		static TEDBVirtualTable()
		{
			// Forces the edbconfig unit's class constructor to run before this class is used.
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		// ----------------------------------------------------------------------------

		public override void Dispose()
		{
			// Disposed_ is set only after the base has been disposed, so repeated calls do
			// nothing.
			if (!Disposed_)
			{
				// FreeAndNil takes its argument by ref as an object, so each list goes through a
				// local and the result is cast back into the field. Lists are freed in reverse
				// order of creation.
				object TriggersObject =
					FTriggers;

				edbcommon.FreeAndNil(ref TriggersObject);

				FTriggers =
					TriggersObject as TEDBTriggers;

				object IndexesObject =
					FIndexes;

				edbcommon.FreeAndNil(ref IndexesObject);

				FIndexes =
					IndexesObject as TEDBIndexes;

				object ColumnsObject =
					FColumns;

				edbcommon.FreeAndNil(ref ColumnsObject);

				FColumns =
					ColumnsObject as TEDBColumns;

				base.Dispose();

				this.Disposed_ = true;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public TEDBColumns Columns
		{
			get
			{
				TEDBColumns Result =
					FColumns;

				return Result;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public TEDBIndexes Indexes
		{
			get
			{
				TEDBIndexes Result =
					FIndexes;

				return Result;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public TEDBTriggers Triggers
		{
			get
			{
				TEDBTriggers Result =
					FTriggers;

				return Result;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public int LockSlot
		{
			get
			{
				int Result =
					FLockSlot;

				return Result;
			}

			set
			{
				SetLockSlot(value);
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public bool Maintenance
		{
			get
			{
				bool Result =
					FMaintenance;

				return Result;
			}

			set
			{
				// This setter and the other flag setters below do not set Modified, and Save
				// writes none of these flags.
				FMaintenance =
					value;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public bool TemporaryMaintenance
		{
			get
			{
				bool Result =
					FTemporaryMaintenance;

				return Result;
			}

			set
			{
				FTemporaryMaintenance =
					value;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public bool Maintaining
		{
			get
			{
				bool Result =
					FMaintaining;

				return Result;
			}

			set
			{
				FMaintaining =
					value;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public bool BatchOperation
		{
			get
			{
				bool Result =
					FBatchOperation;

				return Result;
			}

			set
			{
				FBatchOperation =
					value;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public bool Cached
		{
			get
			{
				bool Result =
					FCached;

				return Result;
			}

			set
			{
				FCached =
					value;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public bool LoadingCache
		{
			get
			{
				bool Result =
					FLoadingCache;

				return Result;
			}

			set
			{
				FLoadingCache =
					value;
			}
		}

		// ----------------------------------------------------------------------------

		public void CreateSystemColumns()
		{
			// Adds a hidden Int32 column named __RowID to the column list.
			TEDBColumn Column =
				FColumns.GetNewObject()
					as TEDBColumn;

			Column.Hidden = true;
			Column.Name = "__RowID";
			Column.DataType = EDBDataType.dtInt32;

			FColumns.Add(Column);
		}

		// ----------------------------------------------------------------------------

		public override void Reset()
		{
			base.Reset();
			FColumns.Reset();
			FIndexes.Reset();
			FTriggers.Reset();
		}

		// ----------------------------------------------------------------------------

		public override void Assign(
			TEDBConfigObject FromObject,
			[System.Runtime.InteropServices.DefaultParameterValue(true)] bool CopyReferences)
		{
			// Base fields are copied first. The child lists are copied only when the source is
			// also a TEDBVirtualTable; otherwise they keep their current contents.
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBVirtualTable)
			{
				FColumns.Assign((FromObject as TEDBVirtualTable).FColumns, CopyReferences);
				FIndexes.Assign((FromObject as TEDBVirtualTable).FIndexes, CopyReferences);
				FTriggers.Assign((FromObject as TEDBVirtualTable).FTriggers, CopyReferences);
			}
		}

		// ----------------------------------------------------------------------------

		public override bool Compare(
			TEDBConfigObject ObjectToCompare,
			[System.Runtime.InteropServices.DefaultParameterValue(true)] bool CompareID)
		{
			bool Result =
				base.Compare(ObjectToCompare, CompareID);

			// A source that is not a TEDBVirtualTable is judged on base fields only. The lists are
			// compared in order, and the first mismatch stops the check.
			if (Result && ObjectToCompare is TEDBVirtualTable)
			{
				if (!FColumns.Compare((ObjectToCompare as TEDBVirtualTable).FColumns, CompareID) ||
					!FIndexes.Compare((ObjectToCompare as TEDBVirtualTable).FIndexes, CompareID) ||
					!FTriggers.Compare((ObjectToCompare as TEDBVirtualTable).FTriggers, CompareID))
				{
					Result =
						false;
				}
			}

			return Result;
		}

		// ----------------------------------------------------------------------------

		public override void Save(
			TEDBMemoryStream Stream,
			[System.Runtime.InteropServices.DefaultParameterValue(false)] bool CRCOnly)
		{
			// The write order must match Load: base, columns, indexes, then triggers and lock
			// slot.
			base.Save(Stream, CRCOnly);
			FColumns.Save(Stream, CRCOnly);
			if ((CRCOnly) && (FMaintenance))
			{
				// If the table is in Maintenance mode, the only
				// indexes saved for CRC are those which are
				// standard user indexes, and those which are
				// created due to constraints - we simply skip
				// generating a CRC for system indexes created
				// because tables are maintained without indexes

				int I;
				// The count is written ahead of the index records, and both loops use the same
				// filter so the count matches them. Example: a type in the itPrimaryKey to itUnique
				// range counts only if it has an OwnerConstraint; any other type counts unless it
				// is a system object.
				int Count = 0;
				for (I = 0; I <= FIndexes.Count - 1; I ++)
				{
					if ((FIndexes[I].IndexType >= TEDBIndexType.itPrimaryKey) && (FIndexes[I].IndexType <= TEDBIndexType.itUnique))
					{
						if (FIndexes[I].OwnerConstraint != null)
						{
							Count ++;
						}
					}
					else
					{
						if (!FIndexes[I].SystemObject)
						{
							Count ++;
						}
					}
				}
				Stream.WriteInteger(Count);

				for (I = 0; I <= FIndexes.Count - 1; I ++)
				{
					if ((FIndexes[I].IndexType >= TEDBIndexType.itPrimaryKey) && (FIndexes[I].IndexType <= TEDBIndexType.itUnique))
					{
						if (FIndexes[I].OwnerConstraint != null)
						{
							FIndexes[I].Save(Stream, CRCOnly);
						}
					}
					else
					{
						if (!FIndexes[I].SystemObject)
						{
							FIndexes[I].Save(Stream, CRCOnly);
						}
					}
				}
			}
			else
			{
				FIndexes.Save(Stream, CRCOnly);
			}

			// CRC output leaves out triggers and the lock slot, so neither affects the checksum.
			if (!CRCOnly)
			{
				FTriggers.Save(Stream, CRCOnly);
				Stream.WriteInteger(FLockSlot);
			}
		}

		// ----------------------------------------------------------------------------

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FColumns.Load(Stream);
			FIndexes.Load(Stream);
			// Streams at config version 1.02 or below carry no triggers, and the lock slot follows
			// the indexes directly.
			if (ConfigVersion > (Currency)1.02)
			{
				FTriggers.Load(Stream);
			}
			// The lock slot is always read, so a stream given to Load must come from a Save with
			// CRCOnly false.
			FLockSlot = Stream.ReadInteger();
		}

		// ----------------------------------------------------------------------------

		public override void Validate()
		{
			base.Validate();
			FColumns.Validate();
			FIndexes.Validate();
			FTriggers.Validate();
		}

		// ----------------------------------------------------------------------------

		public override void Compile()
		{
			// Only columns and triggers are compiled. Indexes and the base class are not called.
			FColumns.Compile();
			FTriggers.Compile();
		}

		// ----------------------------------------------------------------------------

		public override void Decompile()
		{
			FColumns.Decompile();
			FTriggers.Decompile();
		}

		// ----------------------------------------------------------------------------

		public override bool DependencyExists(
			TEDBConfigObject SourceObject,
			[System.Runtime.InteropServices.DefaultParameterValue(false)] bool OrderedOnly)
		{
			// Indexes are not searched. The search stops at the first match among base, columns
			// and triggers.
			bool Result =
				base.DependencyExists(SourceObject, OrderedOnly);

			if (!Result)
			{
				Result =
					FColumns.DependencyExists(SourceObject, OrderedOnly);
			}

			if (!Result)
			{
				Result =
					FTriggers.DependencyExists(SourceObject, OrderedOnly);
			}

			return Result;
		}
		
		// ----------------------------------------------------------------------------

		public override int GetLockOffset(TEDBLockType LockType)
		{
			int Result =
				0;

			// Shared and exclusive locks share one block, as do read and write locks. Example
			// for slot 2: shared 12289 + 4096 = 16385, read 16793601 + 4096 = 16797697,
			// transaction 16789505 + 1 = 16789506. For slots 1 to 4096 the blocks stay apart:
			// 12289 + 4096 * 4096 = 16789505, where transaction locks start, and 16789505 + 4096 =
			// 16793601, where read and write locks start. A lock type not listed gets offset 0.
			switch (LockType)
			{
				case TEDBLockType.ltShared :
					Result =
						12289 +
						((this.FLockSlot - 1) * 4096);
					break;

				case TEDBLockType.ltExclusive :
					Result =
						12289 +
						((this.FLockSlot - 1) * 4096);
					break;

				case TEDBLockType.ltRead :
					Result =
						16793601 +
						((this.FLockSlot - 1) * 4096);
					break;

				case TEDBLockType.ltWrite :
					Result =
						16793601 +
						((this.FLockSlot - 1) * 4096);
					break;

				case TEDBLockType.ltTransaction :
					Result =
						16789505 +
						(this.FLockSlot - 1);
					break;
			}

			return Result;
		}

		// ----------------------------------------------------------------------------

		public override int GetLockRange(TEDBLockType LockType)
		{
			int Result =
				0;

			// Each block spans 4096 units, while a transaction lock spans one, so consecutive
			// slots get adjacent transaction units. A lock type not listed gets range 0.
			switch (LockType)
			{
				case TEDBLockType.ltShared :
					Result =
						4096;
					break;

				case TEDBLockType.ltExclusive :
					Result =
						4096;
					break;

				case TEDBLockType.ltRead :
					Result =
						4096;
					break;

				case TEDBLockType.ltWrite :
					Result =
						4096;
					break;

				case TEDBLockType.ltTransaction :
					Result =
						1;
					break;
			}

			return Result;
		}

		// ----------------------------------------------------------------------------

		public virtual void CheckIndexable()
		{
			// Can be overridden in deriviation to allow or disallow the
			// creation of indexes based upon a particular criteria
		}

		// ----------------------------------------------------------------------------
		// eu
		// ----------------------------------------------------------------------------

		[System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
		public class eu : ev
		{
			public static eu abk;

			static eu()
			{
				// The singleton exists before TEDBVirtualTable's class constructor is forced to
				// run.
				abk =
					new eu();

				RuntimeHelpers.RunClassConstructor(typeof(TEDBVirtualTable).TypeHandle);
			}

			public eu() : base()
			{
				this.FInstanceTypeHandle =
					typeof(TEDBVirtualTable).TypeHandle;

				// FClassParent links to the parent class info, so the class info chain follows the
				// class hierarchy.
				this.FClassParent =
					TEDBPrivilegedSchemaObject.ev.abl;
			}

			/// <summary>
			/// Only owned instances get the column, index and trigger lists, because only this
			/// constructor creates them.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
			{
				object Result =
					new TEDBVirtualTable(OwnerConfig, OwnerUser, OwnerCatalog);

				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Result =
					new TEDBVirtualTable(OwnerConfig, OwnerCatalog);

				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object Result =
					new TEDBVirtualTable(OwnerConfig);

				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
			{
				object Result =
					new TEDBVirtualTable(OwnerConfig, OwnerUser);

				return Result;
			}

			public virtual object xg()
			{
				object Result =
					new TEDBVirtualTable();

				return Result;
			}
		}
	}
}
