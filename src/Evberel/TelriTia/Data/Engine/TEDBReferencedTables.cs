/*
 * Holds a list of tables that does not own its entries and ignores the modified and changed
 * notifications from its base list. The list can be sorted by lock slot, ID or timestamp using
 * comparers from edbconfig. Because RemoveDuplicates only compares neighbouring entries, the list
 * must be sorted by ID first for it to remove every repeat.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBReferencedTables : TEDBBaseTables
	{
		protected internal override string GetTypeName()
		{
			string result = "referenced table";
			return result;
		}

		/// <summary>
		/// Left empty, so changes to this list never set a modified state.
		/// </summary>
		protected internal override void SetModified(bool Value)
		{
		}

		protected internal override bool GetOwnsObjects()
		{
			// Reports that the list does not own the table objects it holds.
			bool result = false;
			return result;
		}

		protected internal override void ObjectsChanged()
		{
		}

		public void SortByLockSlot()
		{
			Sort(new TEDBConfigObjectsCompare(Units.edbconfig.ReferencedTableCompareLockSlot));
		}

		public void SortByID()
		{
			Sort(new TEDBConfigObjectsCompare(Units.edbconfig.ReferencedTableCompareID));
		}

		public void SortByTimeStamp()
		{
			Sort(new TEDBConfigObjectsCompare(Units.edbconfig.ReferencedTableCompareTimeStamp));
		}

		/// <summary>
		/// Only adjacent entries with equal IDs are merged, so call SortByID first. The walk goes
		/// from the end toward the front so that Delete does not shift entries that are still to be
		/// checked. Example: IDs [3,3,5,5,5] deletes index 4, then index 3, keeps index 2 because 5
		/// differs from 3, then deletes index 1, which leaves [3,5].
		/// </summary>
		public void RemoveDuplicates()
		{
			int Index1;

			int len = Count;
			if (len >= 1)
			{
				Index1 = len - 1;
				// Lists with fewer than two entries have no pairs to compare and are left
				// unchanged.
				if (Index1 >= 1)
				{
					do
					{
						if (Objects[Index1 - 1].ID == Objects[Index1].ID)
						{
							Delete(Index1);
						}
						// The loop stops when Index1 reaches 0, so the last pair it compares is
						// entries 0 and 1.
						Index1--;
					} while (Index1 != 0);
				}
			}
		}

		static TEDBReferencedTables()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbconfig).TypeHandle);
		}

		public TEDBReferencedTables(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) :
			// inherited Create(OwnerConfig, OwnerCatalog);
			base(OwnerConfig, OwnerCatalog)
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		new public class MetaTEDBReferencedTables : TEDBBaseTables.fn
		{
			new public static readonly MetaTEDBReferencedTables Instance;
			public MetaTEDBReferencedTables() :
				// inherited Create;
				base()
			{
				FInstanceTypeHandle = typeof(TEDBReferencedTables).TypeHandle;
				FClassParent = TEDBBaseTables.fn.acd;
			}
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBReferencedTables(OwnerConfig, OwnerCatalog);
				return result;
			}

			static MetaTEDBReferencedTables()
			{
				Instance = new MetaTEDBReferencedTables();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBReferencedTables).TypeHandle);
			}
		}

	}
}
