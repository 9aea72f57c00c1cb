/*
 * Holds a list of config objects picked by SelectObjects and numbers them in dependency order.
 * Build clears the list, lets SelectObjects fill it, sorts it by ID, gives each object a
 * DependencyOrder in SetDependencyOrder and then sorts by that number. FBuilt makes repeat Build
 * calls do nothing until Clear resets it. The dependency hooks keep entries and their Dependencies
 * in step when an object's ID changes. The nested fs class supplies a shared instance, factory
 * methods and the layout of a ConfigObjects table.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBSelectedConfigObjects : TEDBConfigObjects {
		/// <summary>
		/// Set by Build and cleared by Clear; while true, Build returns at once without
		/// reselecting.
		/// </summary>
		internal bool FBuilt;
		internal TEDBConfigObject GetConfigObject(int Index) {
			TEDBConfigObject a = Objects[Index];
			return a;
		}
		/// <summary>
		/// Returns false, reporting that this list does not own the objects it holds.
		/// </summary>
		protected internal override bool GetOwnsObjects() {
			bool a = false;
			return a;
		}
		/// <summary>
		/// Adds Parent to the target's Dependencies once for every entry whose ID matches the
		/// target's, so a target listed twice gets Parent added twice.
		/// </summary>
		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject) {
			int c = 0;
			int a = FCount - 1;
			int b = c;
			if (a >= b) {
				a++;
				do {
					if (FObjects[b].ID == TargetObject.ID) {
						TargetObject.Dependencies.Add(Parent);
					}
					b++;
				} while (b != a);
			}
		}
		/// <summary>
		/// Only the first entry with the target's ID gets NewID. The list is re-sorted by ID at
		/// once and the loop stops, since the sort moves entries and the index no longer points
		/// where it did.
		/// </summary>
		protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID) {
			int c = 0;
			int a;
			int b = FCount - 1;
			a = c;
			if (b >= a) {
				b++;
				do {
					if (FObjects[a].ID == TargetObject.ID) {
						FObjects[a].ID = NewID;
						SortByID();
						break;
					}
					a++;
				} while (a != b);
			}
		}
		protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [In] string NewName) {
		}
		protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject) {
		}
		/// <summary>
		/// Adds nothing here, so Build leaves the list empty unless a subclass overrides this.
		/// </summary>
		protected internal virtual void SelectObjects() {
		}
		/// <summary>
		/// Returns null here.
		/// </summary>
		protected internal virtual TEDBConfigObject CopyObject(TEDBConfigObject SourceObject) {
			TEDBConfigObject a = null;
			return a;
		}
		[IndexerName("ConfigObject")]
		[Browsable(false)]
		public TEDBConfigObject this[int Index] { 
			get {
					TEDBConfigObject a = GetConfigObject(Index);
					return a;
				}
		}
		public void SortByID() {
			Sort(new TEDBConfigObjectsCompare(edbconfig.SelectedConfigObjectCompareID));
		}
		/// <summary>
		/// f counts the orders handed out, and passes repeat until it reaches Count. Each pass
		/// numbers an unnumbered object b when no other unnumbered object reports
		/// DependencyExists(b) one way. Example: if A reports B and B reports C, pass one numbers A
		/// as 1 and holds B and C back. Pass two numbers B as 2, and then C as 3, because B was
		/// numbered earlier in the same pass.
		/// </summary>
		public void SetDependencyOrder() {
			int a, b, c, d;
			int f = 0;
			while (f < Count) {
				bool n;
				bool s = false;
				int x = 0;
				d = Count - 1;
				b = x;
				if (d >= b) {
					d++;
					do {
						if (Objects[b].DependencyOrder == 0) {
							n = false;
							int y = 0;
							c = Count - 1;
							a = y;
							if (c >= a) {
								c++;
								do {
									// Only the first other unnumbered object that reports a link
									// to b decides. A one-way link holds b for a later pass, while
									// a two-way link lets b be numbered now.
									if (Objects[a].DependencyOrder == 0 && !Object.Equals(Objects[a], Objects[b]) && Objects[a].DependencyExists(Objects[b], true)) {
										if (!Objects[b].DependencyExists(Objects[a], true)) {
											n = true;
										}
										break;
									}
									a++;
								} while (a != c);
							}
							if (!n) {
								f++;
								Objects[b].DependencyOrder = f;
								s = true;
							}
						}
						b++;
					} while (b != d);
				}
				// When a pass numbers nothing, every object still at zero is numbered in list
				// order, so objects that hold each other back cannot stall the loop.
				if (!s) {
					int z = 0;
					int t = Count - 1;
					b = z;
					if (t >= b) {
						t++;
						do {
							if (Objects[b].DependencyOrder == 0) {
								f++;
								Objects[b].DependencyOrder = f;
							}
							b++;
						} while (b != t);
					}
				}
			}
		}
		public void SortByDependencyOrder() {
			Sort(new TEDBConfigObjectsCompare(edbconfig.SelectedConfigObjectCompareDependencyOrder));
		}
		/// <summary>
		/// Deletes an entry whose ID equals the one before it, so only adjacent duplicates go.
		/// Walking down from the end keeps lower indexes valid after Delete. Example: IDs 3,3,5
		/// become 3,5; lists with fewer than two entries are left as they are.
		/// </summary>
		public void RemoveDuplicates() {
			int a = Count - 1;
			if (a >= 1) {
				do {
					if (Objects[a - 1].ID == Objects[a].ID) {
						Delete(a);
					}
					a--;
				} while (a != 0);
			}
		}
		public void Build() {
			if (!FBuilt) {
				Clear();
				SelectObjects();
				// Sorting by ID first means SetDependencyOrder, which walks the list in order,
				// numbers unlinked objects by ascending ID.
				SortByID();
				SetDependencyOrder();
				SortByDependencyOrder();
				FBuilt = true;
			}
		}
		public override void Clear() {
			base.Clear();
			FBuilt = false;
		}
		/// <summary>
		/// Forces edbconfig's static constructor to run before this class is used, since both sort
		/// methods take comparers from edbconfig.
		/// </summary>
		static TEDBSelectedConfigObjects() {
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}
		public TEDBSelectedConfigObjects(TEDBConfig OwnerConfig) : base(OwnerConfig) {}
		public TEDBSelectedConfigObjects() {}
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class fs : TEDBConfigObjects.eh {
			/// <summary>
			/// Shared instance, built when fs is first used.
			/// </summary>
			public static fs aci = new fs();
			public fs() {
				FInstanceTypeHandle = typeof(TEDBSelectedConfigObjects).TypeHandle;
				FClassParent = eh.aax;
			}
			static fs() {
				RuntimeHelpers.RunClassConstructor(typeof(TEDBSelectedConfigObjects).TypeHandle);
			}
			public override string GetTableName() {
				string a = "ConfigObjects";
				return a;
			}
			/// <summary>
			/// Sets the block and buffer sizes, then adds four case-insensitive string columns and
			/// four blob columns, then four normal indexes that each cover one column.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn a = TableToUse.Columns.GetNewObject() as TEDBColumn;
				a.Name = "ParentName";
				a.DataType = EDBDataType.dtString;
				a.Length = 40;
				a.IgnoreCase = true;
				TableToUse.Columns.Add(a);
				a = TableToUse.Columns.GetNewObject() as TEDBColumn;
				a.Name = "ParentType";
				a.DataType = EDBDataType.dtString;
				a.Length = 30;
				a.IgnoreCase = true;
				TableToUse.Columns.Add(a);
				a = TableToUse.Columns.GetNewObject() as TEDBColumn;
				a.Name = "Name";
				a.DataType = EDBDataType.dtString;
				a.Length = 40;
				a.IgnoreCase = true;
				TableToUse.Columns.Add(a);
				a = TableToUse.Columns.GetNewObject() as TEDBColumn;
				a.Name = "Type";
				a.DataType = EDBDataType.dtString;
				a.Length = 30;
				a.IgnoreCase = true;
				TableToUse.Columns.Add(a);
				a = TableToUse.Columns.GetNewObject() as TEDBColumn;
				a.Name = "CreateSQL";
				a.DataType = EDBDataType.dtBlob;
				a.SubType = 150;
				a.IgnoreCase = true;
				TableToUse.Columns.Add(a);
				a = TableToUse.Columns.GetNewObject() as TEDBColumn;
				a.Name = "PostCreateSQL";
				a.DataType = EDBDataType.dtBlob;
				a.SubType = 150;
				a.IgnoreCase = true;
				TableToUse.Columns.Add(a);
				a = TableToUse.Columns.GetNewObject() as TEDBColumn;
				a.Name = "PreDropSQL";
				a.DataType = EDBDataType.dtBlob;
				a.SubType = 150;
				a.IgnoreCase = true;
				TableToUse.Columns.Add(a);
				a = TableToUse.Columns.GetNewObject() as TEDBColumn;
				a.Name = "DropSQL";
				a.DataType = EDBDataType.dtBlob;
				a.SubType = 150;
				a.IgnoreCase = true;
				TableToUse.Columns.Add(a);
				TEDBIndex b = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				b.Name = "ParentName";
				b.IndexType = TEDBIndexType.itNormal;
				TEDBIndexColumn c = b.IndexColumns.GetNewObject() as TEDBIndexColumn;
				c.SourceColumn = TableToUse.Columns[1];
				b.IndexColumns.Add(c);
				TableToUse.Indexes.Add(b);
				b = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				b.Name = "ParentType";
				b.IndexType = TEDBIndexType.itNormal;
				c = b.IndexColumns.GetNewObject() as TEDBIndexColumn;
				c.SourceColumn = TableToUse.Columns[2];
				b.IndexColumns.Add(c);
				TableToUse.Indexes.Add(b);
				b = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				b.Name = "Name";
				b.IndexType = TEDBIndexType.itNormal;
				c = b.IndexColumns.GetNewObject() as TEDBIndexColumn;
				c.SourceColumn = TableToUse.Columns[3];
				b.IndexColumns.Add(c);
				TableToUse.Indexes.Add(b);
				b = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				b.Name = "Type";
				b.IndexType = TEDBIndexType.itNormal;
				c = b.IndexColumns.GetNewObject() as TEDBIndexColumn;
				c.SourceColumn = TableToUse.Columns[4];
				b.IndexColumns.Add(c);
				TableToUse.Indexes.Add(b);
			}
			/// <summary>
			/// Builds a list bound to OwnerConfig; the overload without a parameter below builds
			/// one without an owner.
			/// </summary>
			public override Object xg(TEDBConfig OwnerConfig) {
				Object a = new TEDBSelectedConfigObjects(OwnerConfig);
				return a;
			}
			public virtual Object xg() {
				Object a = new TEDBSelectedConfigObjects();
				return a;
			}
		}
	}
}
