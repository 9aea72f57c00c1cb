/*
 * Links a constraint to a source table and to one of that table's constraints. The link is stored
 * as two IDs that are saved and loaded, and those IDs are turned into objects only when first
 * read, then cached. ResetReferences drops the cached objects so the next access looks them up
 * again by ID. In dependency tracking this object registers its grandparent as a dependent of the
 * source table, and it follows the table to a new ID when the table is renumbered. Save writes the
 * two IDs after the base data, and Load reads them back in the same order.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBSourceConstraint : TEDBCatalogObject
	{
		/// <summary>
		/// Cached table object. It stays null until the first read resolves it from FSourceTableID.
		/// </summary>
		internal TEDBBaseTable FSourceTable;
		/// <summary>
		/// Persisted table ID. A value of 0 means it has not been set yet, and CheckSourceTable
		/// relies on that.
		/// </summary>
		internal int FSourceTableID;
		internal TEDBConstraint FSourceTableConstraint;
		internal int FSourceTableConstraintID;

		internal TEDBSchema GetSourceSchema()
		{
			// The source schema is the schema of the base table found four Parent steps up.
			TEDBSchema result = (Parent.Parent.Parent.Parent as TEDBBaseTable).Schema;
			return result;
		}

		internal TEDBBaseTable GetSourceTable()
		{
			// Lazy lookup, done only while the cache is empty.
			if (FSourceTable == null)
			{
				FSourceTable = SourceSchema.Tables.FindByID(FSourceTableID, true) as TEDBBaseTable;
				// If the table found in Tables is marked Maintaining, the same ID is looked up
				// again in TemporaryTables and that result is used.
				if (FSourceTable.Maintaining)
				{
					FSourceTable = SourceSchema.TemporaryTables.FindByID(FSourceTableID, true) as TEDBBaseTable;
				}
			}
			TEDBBaseTable result = FSourceTable;
			return result;
		}

		internal void SetSourceTable(TEDBBaseTable Value)
		{
			FSourceTable = Value;
			// Assigning a table always replaces the cache. The object is marked modified only when
			// the new table's ID differs from the stored ID. Value must not be null.
			if (FSourceTable.ID != FSourceTableID)
			{
				FSourceTableID = FSourceTable.ID;
				Modified = true;
			}
		}

		internal TEDBConstraint GetSourceTableConstraint()
		{
			if (FSourceTableConstraint == null)
			{
				// Goes through SourceTable, so reading the constraint also resolves the table if
				// needed.
				FSourceTableConstraint = SourceTable.Constraints.FindByID(FSourceTableConstraintID, true) as TEDBConstraint;
			}
			TEDBConstraint result = FSourceTableConstraint;
			return result;
		}

		internal void SetSourceTableConstraint(TEDBConstraint Value)
		{
			FSourceTableConstraint = Value;
			if (FSourceTableConstraint.ID != FSourceTableConstraintID)
			{
				FSourceTableConstraintID = FSourceTableConstraint.ID;
				Modified = true;
			}
		}

		protected internal override string GetTypeName()
		{
			string result = "source constraint";
			return result;
		}

		protected internal override bool GetNameRequired()
		{
			bool result = false;
			return result;
		}

		protected internal override void ResetReferences()
		{
			base.ResetReferences();
			// Clearing both caches forces the next read of SourceTable or SourceTableConstraint to
			// look them up again by ID.
			FSourceTable = null;
			FSourceTableConstraint = null;
		}

		protected internal override TEDBConfigObject GetDependencyParentObject()
		{
			// Uses the dependency parent of the grandparent object.
			TEDBConfigObject result = Parent.Parent.DependencyParentObject;
			return result;
		}

		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			// Only base tables whose ID equals the stored source table ID match. The grandparent
			// (Parent.Parent) is added to their Dependencies, not this object itself.
			if (TargetObject is TEDBBaseTable)
			{
				if (FSourceTableID == TargetObject.ID)
				{
					TargetObject.Dependencies.Add(Parent.Parent);
				}
			}
		}

		protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID)
		{
			if (TargetObject is TEDBBaseTable)
			{
				if (FSourceTableID == TargetObject.ID)
				{
					// Moves the link to the table's new ID so it still points at the same table.
					// Modified is not set here.
					FSourceTableID = NewID;
				}
			}
		}

		protected internal void CheckSourceTable(int SourceTableID)
		{
			// Fills in the table ID only when none is stored yet, and marks the object modified.
			// An existing ID is kept.
			if (FSourceTableID == 0)
			{
				FSourceTableID = SourceTableID;
				Modified = true;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBSchema SourceSchema
		{
			get
			{
				TEDBSchema result = GetSourceSchema();
				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBBaseTable SourceTable
		{
			get
			{
				TEDBBaseTable result = GetSourceTable();
				return result;
			}
			set
			{
				SetSourceTable(value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBConstraint SourceTableConstraint
		{
			get
			{
				TEDBConstraint result = GetSourceTableConstraint();
				return result;
			}
			set
			{
				SetSourceTableConstraint(value);
			}
		}

		/// <summary>
		/// Only the two IDs are copied from another source constraint. The cached objects are not
		/// copied, so they are resolved from the IDs when needed.
		/// </summary>
		public override void Assign([In] TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBSourceConstraint)
			{
				FSourceTableID = (FromObject as TEDBSourceConstraint).FSourceTableID;
				FSourceTableConstraintID = (FromObject as TEDBSourceConstraint).FSourceTableConstraintID;
			}
		}

		/// <summary>
		/// Gives false for any object that is not a source constraint. With CompareID the raw table
		/// and constraint IDs are compared. Without it, the names of the resolved table and
		/// constraint are compared with SameString, which resolves both sides lazily. Any single
		/// mismatch gives false.
		/// </summary>
		public override bool Compare([In] TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] bool CompareID)
		{
			bool result = false;
			if (ObjectToCompare is TEDBSourceConstraint)
			{
				result = true;
				if ((CompareID && FSourceTableID != (ObjectToCompare as TEDBSourceConstraint).FSourceTableID) || ((!CompareID) && (!Units.edbstring.SameString(SourceTable.Name, (ObjectToCompare as TEDBSourceConstraint).SourceTable.Name))) || ((CompareID && FSourceTableConstraintID != (ObjectToCompare as TEDBSourceConstraint).FSourceTableConstraintID) || ((!CompareID) && (!Units.edbstring.SameString(SourceTableConstraint.Name, (ObjectToCompare as TEDBSourceConstraint).SourceTableConstraint.Name)))))
				{
					result = false;
				}
			}
			return result;
		}

		public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			// The order of the two IDs must match Load, which reads the table ID first.
			Stream.WriteInteger(FSourceTableID);
			Stream.WriteInteger(FSourceTableConstraintID);
		}

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FSourceTableID = Stream.ReadInteger();
			FSourceTableConstraintID = Stream.ReadInteger();
		}

		static TEDBSourceConstraint()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
		}

		public TEDBSourceConstraint(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) :
			// inherited Create(OwnerConfig, OwnerCatalog);
			base(OwnerConfig, OwnerCatalog)
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		new public class MetaTEDBSourceConstraint : TEDBCatalogObject.fc
		{
			new public static readonly MetaTEDBSourceConstraint Instance;
			public MetaTEDBSourceConstraint() :
				// inherited Create;
				base()
			{
				FInstanceTypeHandle = typeof(TEDBSourceConstraint).TypeHandle;
				FClassParent = TEDBCatalogObject.fc.abs;
			}
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBSourceConstraint(OwnerConfig, OwnerCatalog);
				return result;
			}

			static MetaTEDBSourceConstraint()
			{
				Instance = new MetaTEDBSourceConstraint();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSourceConstraint).TypeHandle);
			}
		}

	}
}
