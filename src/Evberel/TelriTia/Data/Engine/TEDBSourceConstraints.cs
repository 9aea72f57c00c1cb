/*
 * Holds the source-constraint entries under one parent object and creates a TEDBSourceConstraint
 * for each new entry. It never rejects duplicates. Validate removes stale entries: those whose
 * referenced table constraint cannot be found, or whose target table constraint ID no longer
 * equals this collection's Parent ID. It deletes each such entry, frees it and updates the
 * catalog's modified flag.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBSourceConstraints : TEDBCatalogObjects
	{
		internal TEDBSourceConstraint GetSourceConstraint(int Index)
		{
			// The as-cast gives null for an entry that is not a TEDBSourceConstraint.
			TEDBSourceConstraint result = Objects[Index] as TEDBSourceConstraint;
			return result;
		}

		protected internal override string GetTypeName()
		{
			string result = "source constraint";
			return result;
		}

		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result = new TEDBSourceConstraint(Config, Catalog);
			return result;
		}

		protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
		{
			// Always false, so the collection never treats an added entry as a duplicate.
			bool result = false;
			return result;
		}

		[System.ComponentModel.Browsable(false)]
		[System.Runtime.CompilerServices.IndexerName("SourceConstraint")]
		public new TEDBSourceConstraint this[int Index]
		{
			get
			{
				TEDBSourceConstraint result = GetSourceConstraint(Index);
				return result;
			}
		}

		public override void Validate()
		{
			TEDBConstraint TableConstraint;
			TEDBSourceConstraint SourceConstraint;

			base.Validate();
			// Stale entries are removed only while FLoaded is false.
			if (!FLoaded)
			{
				// Walks backward so that Delete(i) does not shift entries that have not been
				// checked yet.
				int i = Count - 1;
				if (i >= 0)
				{
					do
					{
						SourceConstraint = this[i];
						// Resolves the entry's source table and then looks up the stored
						// constraint ID in that table's constraints. The result is null when it is
						// not found.
						TableConstraint = SourceConstraint.SourceTable.Constraints.FindByID(SourceConstraint.FSourceTableConstraintID, false) as TEDBConstraint;
						// An entry is kept only when the constraint exists and its
						// FTargetTableConstraintID points back to this collection's Parent.
						if (TableConstraint == null || TableConstraint.FTargetTableConstraintID != Parent.ID)
						{
							try
							{
								Delete(i);
							}
							finally
							{
								// The finally block frees the removed entry even if Delete throws.
								// It then calls Catalog.SetModified(false) after each removal.
								object FreeObject = SourceConstraint;
								Units.edbcommon.FreeAndNil(ref FreeObject);
								SourceConstraint = FreeObject as TEDBSourceConstraint;
								Catalog.SetModified(false);
							}
						}
						i--;
					} while (i != -1);
				}
			}
		}

		static TEDBSourceConstraints()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
		}

		public TEDBSourceConstraints(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) :
			// inherited Create(OwnerConfig, OwnerCatalog);
			base(OwnerConfig, OwnerCatalog)
		{
		}

		public TEDBSourceConstraints(TEDBConfig OwnerConfig) :
			// inherited Create(OwnerConfig);
			base(OwnerConfig)
		{
		}

		public TEDBSourceConstraints() :
			// inherited Create;
			base()
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		new public class MetaTEDBSourceConstraints : TEDBCatalogObjects.eg
		{
			new public static readonly MetaTEDBSourceConstraints Instance;
			public MetaTEDBSourceConstraints() :
				// inherited Create;
				base()
			{
				FInstanceTypeHandle = typeof(TEDBSourceConstraints).TypeHandle;
				FClassParent = TEDBCatalogObjects.eg.aaw;
			}
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBSourceConstraints(OwnerConfig, OwnerCatalog);
				return result;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object result = new TEDBSourceConstraints(OwnerConfig);
				return result;
			}

			public virtual object xg()
			{
				object result = new TEDBSourceConstraints();
				return result;
			}
			static MetaTEDBSourceConstraints()
			{
				Instance = new MetaTEDBSourceConstraints();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSourceConstraints).TypeHandle);
			}
		}

	}
}
