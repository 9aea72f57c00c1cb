/*
 * Models one database schema inside a catalog as a bundle of child collections (base, temporary,
 * batch and transaction tables, views, temporary views, procedures, functions, combined lists and
 * schema objects), each parented to the schema by the three-argument constructor. Most overrides
 * call the base class and then pass the same call on to a fixed subset of these collections: state
 * flags, reset, copying, comparison, streaming and validation reach tables, views, procedures and
 * functions, while lock, lock-count and transaction calls reach the transaction tables. The
 * virtual-table and routine lists are derived and are rebuilt on demand from the primary
 * collections. A nested class acts as a factory that builds schemas through any constructor
 * overload.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;
using System.ComponentModel;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBSchema : TEDBPrivilegedCatalogObject
	{
		/// <summary>
		/// Primary collections such as this one are the ones that are saved, loaded, assigned,
		/// compared and validated.
		/// </summary>
		internal TEDBBaseTables FTables;

		internal TEDBTemporaryTables FTemporaryTables;

		internal TEDBTemporaryViews FTemporaryViews;

		/// <summary>
		/// Shares its type with FTransactionTables but takes no part in locking or transactions; it
		/// is counted only in GetMemorySize.
		/// </summary>
		internal TEDBReferencedTables FBatchTables;

		/// <summary>
		/// The only collection that receives Lock, Unlock, lock-count and transaction calls.
		/// </summary>
		internal TEDBReferencedTables FTransactionTables;

		internal TEDBViews FViews;

		/// <summary>
		/// Derived list: RefreshVirtualTables clears it and refills it from FTables and then
		/// FViews, so it is stale until that method runs.
		/// </summary>
		internal TEDBVirtualTables FVirtualTables;

		internal TEDBProcedures FProcedures;

		internal TEDBFunctions FFunctions;

		/// <summary>
		/// Derived list: RefreshRoutines clears it and refills it from FFunctions and then
		/// FProcedures.
		/// </summary>
		internal TEDBRoutines FRoutines;

		/// <summary>
		/// Built with the schema itself as owner, and emptied by ResetReferences.
		/// </summary>
		internal TEDBSchemaObjects FSchemaObjects;

		internal TEDBSchemaDifference FSchemaDifference;

		/// <summary>
		/// Factory for TEDBSchema. Each xg overload forwards to the TEDBSchema constructor with the
		/// same parameters and returns the new instance typed as object.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class TEDBSchemaClass : TEDBPrivilegedCatalogObject.ew
		{
			public static TEDBSchema.TEDBSchemaClass Instance;

			public TEDBSchemaClass()
			{
				// Records which type this factory produces and links it to the factory class of
				// the base type.
				base.FInstanceTypeHandle = typeof(TEDBSchema).TypeHandle;
				base.FClassParent = TEDBPrivilegedCatalogObject.ew.abm;
			}

			/// <summary>
			/// Creates the shared Instance once, then forces TEDBSchema's static constructor to run
			/// so the schema type is initialised before anything is built through the factory.
			/// </summary>
			static TEDBSchemaClass()
			{
				TEDBSchema.TEDBSchemaClass.Instance = new TEDBSchema.TEDBSchemaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBSchema).TypeHandle);
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBSchema(OwnerConfig, OwnerUser, OwnerCatalog);
				return result;
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBSchema(OwnerConfig, OwnerCatalog);
				return result;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object result = new TEDBSchema(OwnerConfig);
				return result;
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
			{
				object result = new TEDBSchema(OwnerConfig, OwnerUser);
				return result;
			}

			public virtual object xg()
			{
				object result = new TEDBSchema();
				return result;
			}
		}

		/// <summary>
		/// The fixed type name for this kind of catalog object.
		/// </summary>
		protected internal override string GetTypeName()
		{
			string text = "schema";
			return text;
		}

		/// <summary>
		/// SetSystemObject, SetTemporary and SetTemporaryForSession each apply the flag to the
		/// schema first and then to its tables, views, procedures and functions; the other
		/// collections are not changed.
		/// </summary>
		protected internal override void SetSystemObject(bool Value)
		{
			base.SetSystemObject(Value);

			this.FTables.SetSystemObject(Value);
			this.FViews.SetSystemObject(Value);
			this.FProcedures.SetSystemObject(Value);
			this.FFunctions.SetSystemObject(Value);
		}

		protected internal override void SetTemporary(bool Value)
		{
			base.SetTemporary(Value);

			this.FTables.SetTemporary(Value);
			this.FViews.SetTemporary(Value);
			this.FProcedures.SetTemporary(Value);
			this.FFunctions.SetTemporary(Value);
		}

		protected internal override void SetTemporaryForSession(bool Value)
		{
			base.SetTemporaryForSession(Value);

			this.FTables.SetTemporaryForSession(Value);
			this.FViews.SetTemporaryForSession(Value);
			this.FProcedures.SetTemporaryForSession(Value);
			this.FFunctions.SetTemporaryForSession(Value);
		}

		/// <summary>
		/// Clears SchemaObjects, which holds references into this schema, after the base references
		/// are reset.
		/// </summary>
		protected internal override void ResetReferences()
		{
			base.ResetReferences();
			this.FSchemaObjects.Clear();
		}

		/// <summary>
		/// Sums the base size with every collection except SchemaObjects and SchemaDifference.
		/// GetMemoryCount below also leaves out the batch and transaction tables.
		/// </summary>
		protected internal override int GetMemorySize()
		{
			int num = base.GetMemorySize();
			num += this.FTables.MemorySize;
			num += this.FTemporaryTables.MemorySize;
			num += this.FTemporaryViews.MemorySize;
			num += this.FBatchTables.MemorySize;
			num += this.FTransactionTables.MemorySize;
			num += this.FViews.MemorySize;
			num += this.FVirtualTables.MemorySize;
			num += this.FProcedures.MemorySize;
			num += this.FFunctions.MemorySize;
			return num + this.FRoutines.MemorySize;
		}

		protected internal override int GetMemoryCount()
		{
			int num = base.GetMemoryCount();
			num += this.FTables.MemoryCount;
			num += this.FTemporaryTables.MemoryCount;
			num += this.FTemporaryViews.MemoryCount;
			num += this.FViews.MemoryCount;
			num += this.FVirtualTables.MemoryCount;
			num += this.FProcedures.MemoryCount;
			num += this.FFunctions.MemoryCount;
			return num + this.FRoutines.MemoryCount;
		}

		/// <summary>
		/// Only this overload creates the child collections and sets each one's Parent to this
		/// schema. The other constructors go straight to the base and leave these fields
		/// unassigned.
		/// </summary>
		public TEDBSchema(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
		: base(OwnerConfig, OwnerUser, OwnerCatalog)
		{

			this.FVirtualTables = new TEDBVirtualTables(OwnerConfig, OwnerCatalog);
			this.FVirtualTables.Parent = this;
			this.FTables = new TEDBBaseTables(OwnerConfig, OwnerCatalog);
			this.FTables.Parent = this;
			this.FTemporaryTables = new TEDBTemporaryTables(OwnerConfig, OwnerCatalog);
			this.FTemporaryTables.Parent = this;
			this.FBatchTables = new TEDBReferencedTables(OwnerConfig, OwnerCatalog);
			this.FBatchTables.Parent = this;
			this.FTransactionTables = new TEDBReferencedTables(OwnerConfig, OwnerCatalog);
			this.FTransactionTables.Parent = this;
			this.FViews = new TEDBViews(OwnerConfig, OwnerCatalog);
			this.FViews.Parent = this;
			this.FTemporaryViews = new TEDBTemporaryViews(OwnerConfig, OwnerCatalog);
			this.FTemporaryViews.Parent = this;
			this.FRoutines = new TEDBRoutines(OwnerConfig, OwnerCatalog);
			this.FRoutines.Parent = this;
			this.FProcedures = new TEDBProcedures(OwnerConfig, OwnerCatalog);
			this.FProcedures.Parent = this;
			this.FFunctions = new TEDBFunctions(OwnerConfig, OwnerCatalog);
			this.FFunctions.Parent = this;
			this.FSchemaObjects = new TEDBSchemaObjects(OwnerConfig, this);
			this.FSchemaDifference = new TEDBSchemaDifference(OwnerConfig);
		}

		/// <summary>
		/// Frees the children in exact reverse of construction order, starting with
		/// SchemaDifference and SchemaObjects and ending with VirtualTables. The base is disposed
		/// next and the flag is set last, so a second call does nothing. Each field passes through
		/// a local so that the value left by FreeAndNil is written back to it.
		/// </summary>
		public override void Dispose()
		{
			if (!(this.Disposed_))
			{
				object o = this.FSchemaDifference;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o);
				this.FSchemaDifference = (TEDBSchemaDifference)o;
				object o_1 = this.FSchemaObjects;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_1);
				this.FSchemaObjects = (TEDBSchemaObjects)o_1;
				object o_2 = this.FFunctions;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_2);
				this.FFunctions = (TEDBFunctions)o_2;
				object o_3 = this.FProcedures;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_3);
				this.FProcedures = (TEDBProcedures)o_3;
				object o_4 = this.FRoutines;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_4);
				this.FRoutines = (TEDBRoutines)o_4;
				object o_5 = this.FTemporaryViews;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_5);
				this.FTemporaryViews = (TEDBTemporaryViews)o_5;
				object o_6 = this.FViews;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_6);
				this.FViews = (TEDBViews)o_6;
				object o_7 = this.FTransactionTables;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_7);
				this.FTransactionTables = (TEDBReferencedTables)o_7;
				object o_8 = this.FBatchTables;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_8);
				this.FBatchTables = (TEDBReferencedTables)o_8;
				object o_9 = this.FTemporaryTables;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_9);
				this.FTemporaryTables = (TEDBTemporaryTables)o_9;
				object o_10 = this.FTables;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_10);
				this.FTables = (TEDBBaseTables)o_10;
				object o_11 = this.FVirtualTables;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref o_11);
				this.FVirtualTables = (TEDBVirtualTables)o_11;
				base.Dispose();
				this.Disposed_ = true;
			}
		}

		/// <summary>
		/// Browsable(false) hides this and the following read-only accessors from designer property
		/// grids. Each one returns its backing field as it stands.
		/// </summary>
		[Browsable(false)]
		public TEDBBaseTables Tables
		{
			get
			{
				TEDBBaseTables TEDBBaseTables_ = this.FTables;
				return TEDBBaseTables_;
			}
		}

		[Browsable(false)]
		public TEDBTemporaryTables TemporaryTables
		{
			get
			{
				TEDBTemporaryTables TEDBTemporaryTables_ = this.FTemporaryTables;
				return TEDBTemporaryTables_;
			}
		}

		[Browsable(false)]
		public TEDBReferencedTables BatchTables
		{
			get
			{
				TEDBReferencedTables TEDBReferencedTables_ = this.FBatchTables;
				return TEDBReferencedTables_;
			}
		}

		[Browsable(false)]
		public TEDBReferencedTables TransactionTables
		{
			get
			{
				TEDBReferencedTables TEDBReferencedTables_ = this.FTransactionTables;
				return TEDBReferencedTables_;
			}
		}

		[Browsable(false)]
		public TEDBViews Views
		{
			get
			{
				TEDBViews TEDBViews_ = this.FViews;
				return TEDBViews_;
			}
		}

		[Browsable(false)]
		public TEDBTemporaryViews TemporaryViews
		{
			get
			{
				TEDBTemporaryViews TEDBTemporaryViews_ = this.FTemporaryViews;
				return TEDBTemporaryViews_;
			}
		}

		[Browsable(false)]
		public TEDBVirtualTables VirtualTables
		{
			get
			{
				TEDBVirtualTables TEDBVirtualTables_ = this.FVirtualTables;
				return TEDBVirtualTables_;
			}
		}

		[Browsable(false)]
		public TEDBProcedures Procedures
		{
			get
			{
				TEDBProcedures TEDBProcedures_ = this.FProcedures;
				return TEDBProcedures_;
			}
		}

		[Browsable(false)]
		public TEDBFunctions Functions
		{
			get
			{
				TEDBFunctions TEDBFunctions_ = this.FFunctions;
				return TEDBFunctions_;
			}
		}

		[Browsable(false)]
		public TEDBRoutines Routines
		{
			get
			{
				TEDBRoutines TEDBRoutines_ = this.FRoutines;
				return TEDBRoutines_;
			}
		}

		[Browsable(false)]
		public TEDBSchemaObjects SchemaObjects
		{
			get
			{
				TEDBSchemaObjects TEDBSchemaObjects_ = this.FSchemaObjects;
				return TEDBSchemaObjects_;
			}
		}

		[Browsable(false)]
		public TEDBSchemaDifference SchemaDifference
		{
			get
			{
				TEDBSchemaDifference TEDBSchemaDifference_ = this.FSchemaDifference;
				return TEDBSchemaDifference_;
			}
		}

		public override void Lock(TEDBLockType LockType)
		{
			base.Lock(LockType);
			// Transaction tables are locked only when the lock type's byte value is 4 or 5. Any
			// other value locks the schema through the base call alone.
			if ((byte)LockType < 4 || (byte)LockType >= 6)
			{
			}
			else
			{
				int num = 0;
				// Counting loop over indices 0 to Count-1: with Count 3 the bound becomes 3 and
				// indices 0, 1 and 2 are visited, while Count 0 gives a bound of -1 and the body
				// is skipped. The same pattern appears in the methods below.
				int i = this.FTransactionTables.Count - 1;
				int num2 = num;
				if (i >= num2)
				{
					i++;
					do
					{
						this.FTransactionTables[num2].Lock(LockType);
						num2++;
					}
					while (num2 != i);
				}
			}
		}

		/// <summary>
		/// Mirrors Lock in reverse order: transaction tables are released first (again only for
		/// byte values 4 and 5), and the schema itself is released last.
		/// </summary>
		public override void Unlock(TEDBLockType LockType)
		{
			if ((byte)LockType < 4 || (byte)LockType >= 6)
			{
			}
			else
			{
				int num = 0;
				int i = this.FTransactionTables.Count - 1;
				int num2 = num;
				if (i >= num2)
				{
					i++;
					do
					{
						this.FTransactionTables[num2].Unlock(LockType);
						num2++;
					}
					while (num2 != i);
				}
			}
			base.Unlock(LockType);
		}

		/// <summary>
		/// The schema's own count is raised before the transaction tables' counts.
		/// DecTransactionLockCount undoes this in the opposite order.
		/// </summary>
		public override void IncTransactionLockCount()
		{
			base.IncTransactionLockCount();
			int num = 0;
			int i = this.FTransactionTables.Count - 1;
			int num2 = num;
			if (i >= num2)
			{
				i++;
				do
				{
					this.FTransactionTables[num2].IncTransactionLockCount();
					num2++;
				}
				while (num2 != i);
			}
		}

		public override void DecTransactionLockCount()
		{
			int num = 0;
			int i = this.FTransactionTables.Count - 1;
			int num2 = num;
			if (i >= num2)
			{
				i++;
				do
				{
					this.FTransactionTables[num2].DecTransactionLockCount();
					num2++;
				}
				while (num2 != i);
			}
			base.DecTransactionLockCount();
		}

		/// <summary>
		/// The schema starts its transaction before the transaction tables do, and EndTransaction
		/// ends the tables' transactions before the schema's own, so the calls nest.
		/// </summary>
		public override void StartTransaction()
		{
			base.StartTransaction();
			int num = 0;
			int i = this.FTransactionTables.Count - 1;
			int num2 = num;
			if (i >= num2)
			{
				i++;
				do
				{
					this.FTransactionTables[num2].StartTransaction();
					num2++;
				}
				while (num2 != i);
			}
		}

		public override void EndTransaction()
		{
			int num = 0;
			int i = this.FTransactionTables.Count - 1;
			int num2 = num;
			if (i >= num2)
			{
				i++;
				do
				{
					this.FTransactionTables[num2].EndTransaction();
					num2++;
				}
				while (num2 != i);
			}
			base.EndTransaction();
		}

		/// <summary>
		/// Rebuilds the virtual-table list from scratch, adding all base tables before all views.
		/// The limit check runs only after both have been added, so it sees the combined total:
		/// with 5 tables and 2 views it checks 7 entries.
		/// </summary>
		public void RefreshVirtualTables()
		{
			this.FVirtualTables.Clear();

			int num = 0;
			int num2;
			int i = this.FTables.Count - 1;
			num2 = num;
			if (i >= num2)
			{
				i++;
				do
				{
					this.FVirtualTables.Add(this.FTables[num2]);
					num2++;
				}
				while (num2 != i);
			}
			int num3 = 0;
			int j = this.FViews.Count - 1;
			num2 = num3;
			if (j >= num2)
			{
				j++;
				do
				{
					this.FVirtualTables.Add(this.FViews[num2]);
					num2++;
				}
				while (num2 != j);
			}
			this.FVirtualTables.CheckMaximumObjects();
		}

		/// <summary>
		/// Rebuilds the routine list, adding functions before procedures. Unlike
		/// RefreshVirtualTables, it does not check a maximum.
		/// </summary>
		public void RefreshRoutines()
		{
			this.FRoutines.Clear();

			int num = 0;
			int num2;
			int i = this.FFunctions.Count - 1;
			num2 = num;
			if (i >= num2)
			{
				i++;
				do
				{
					this.FRoutines.Add(this.FFunctions[num2]);
					num2++;
				}
				while (num2 != i);
			}
			int num3 = 0;
			int j = this.FProcedures.Count - 1;
			num2 = num3;
			if (j >= num2)
			{
				j++;
				do
				{
					this.FRoutines.Add(this.FProcedures[num2]);
					num2++;
				}
				while (num2 != j);
			}
		}

		/// <summary>
		/// Resets only tables, views, functions and procedures after the base. The derived lists
		/// are not cleared here.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.FTables.Reset();
			this.FViews.Reset();
			this.FFunctions.Reset();
			this.FProcedures.Reset();
		}

		/// <summary>
		/// When the source is not a TEDBSchema, only the base state is copied. Otherwise the four
		/// primary collections are copied as well, and CopyReferences is passed on unchanged.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] [Optional] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBSchema)
			{
				this.FTables.Assign((FromObject as TEDBSchema).FTables, CopyReferences);
				this.FViews.Assign((FromObject as TEDBSchema).FViews, CopyReferences);
				this.FProcedures.Assign((FromObject as TEDBSchema).FProcedures, CopyReferences);
				this.FFunctions.Assign((FromObject as TEDBSchema).FFunctions, CopyReferences);
			}
		}

		/// <summary>
		/// Returns false at the first collection that differs; later collections are not compared.
		/// A non-schema argument yields the base result alone.
		/// </summary>
		public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] [Optional] bool CompareID)
		{
			bool BOOLEAN_ = base.Compare(ObjectToCompare, CompareID);
			if (BOOLEAN_ && ObjectToCompare is TEDBSchema)
			{
				if (!this.FTables.Compare((ObjectToCompare as TEDBSchema).FTables, CompareID) || !this.FViews.Compare((ObjectToCompare as TEDBSchema).FViews, CompareID) || !this.FProcedures.Compare((ObjectToCompare as TEDBSchema).FProcedures, CompareID) || !this.FFunctions.Compare((ObjectToCompare as TEDBSchema).FFunctions, CompareID))
				{
					BOOLEAN_ = false;
				}
			}
			return BOOLEAN_;
		}

		/// <summary>
		/// Writes the base state and then tables, views, procedures and functions. Load reads them
		/// in the same order, so the two sequences must stay in step for a saved stream to load.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] [Optional] bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			this.FTables.Save(Stream, CRCOnly);
			this.FViews.Save(Stream, CRCOnly);
			this.FProcedures.Save(Stream, CRCOnly);
			this.FFunctions.Save(Stream, CRCOnly);
		}

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			this.FTables.Load(Stream);
			this.FViews.Load(Stream);
			this.FProcedures.Load(Stream);
			this.FFunctions.Load(Stream);
		}

		/// <summary>
		/// Validates the base state first, then each of the four primary collections in the same
		/// order that Save uses.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			this.FTables.Validate();
			this.FViews.Validate();
			this.FProcedures.Validate();
			this.FFunctions.Validate();
		}

		public override void Decompile()
		{
			base.Decompile();
			this.FTables.Decompile();
			this.FViews.Decompile();
			this.FProcedures.Decompile();
			this.FFunctions.Decompile();
		}

		/// <summary>
		/// Forces the containing unit's static initialisation to run before any TEDBSchema is used.
		/// </summary>
		static TEDBSchema()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}

		public TEDBSchema(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
		: base(OwnerConfig, OwnerCatalog)
		{
		}

		public TEDBSchema(TEDBConfig OwnerConfig)
		: base(OwnerConfig)
		{
		}

		public TEDBSchema(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
		: base(OwnerConfig, OwnerUser)
		{
		}

		public TEDBSchema()
		{
		}
	}
}
