/*
 * Builds a column list that does not own its items. Assigning from mapped cursor columns clears
 * the list and adds each mapping's source column in order, while any other source is copied by the
 * base class.
 */
using edblocal;
using Borland.Delphi;

namespace edblocal {
	[TUnitName("edblocal")]
	public class TEDBMappedColumns : edbconfig.TEDBColumns {
		
		protected internal override bool GetOwnsObjects() {
			bool Result = false;
			return Result;
		}
		public override void Assign(edbconfig.TEDBConfigObject FromObject) {
			if (FromObject is edbcursor.TEDBMappedCursorColumns) {
				Clear();
				edbcursor.TEDBMappedCursorColumns MappedColumns = (edbcursor.TEDBMappedCursorColumns) FromObject;
				for (int currI = 0; currI <= MappedColumns.Count - 1; currI++) {
					Add(MappedColumns[currI].SourceColumn);
				}
			}
			else {
				base.Assign(FromObject);
			}
		}
		public TEDBMappedColumns(edbconfig.TEDBConfig OwnerConfig, edbconfig.TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog) {
		}
		public TEDBMappedColumns(edbconfig.TEDBConfig OwnerConfig) : base(OwnerConfig) {
		}
		public TEDBMappedColumns() {
		}
	}
}
