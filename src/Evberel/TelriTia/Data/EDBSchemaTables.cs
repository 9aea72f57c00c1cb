/*
 * Keeps the fixed catalogue of schema tables the provider can query and finds them by name. The
 * constructor calls CreateSchemaTables, which registers each table through AddSchemaTable and then
 * adds its restrictions in the positional order that EDBSchemaTable.GetCommandText relies on.
 * AddSchemaTable appends into _Tables, which SetTablesCapacity grows, while _NumTables counts the
 * used slots. GetSchemaTableByName searches those slots and throws when nothing matches, and
 * Dispose frees the registered tables once.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data
{
	[TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBSchemaTables: IDisposable
	{
		/// <summary>
		/// Only the first _NumTables slots are filled; any slots after them, up to the array's
		/// length, stay null.
		/// </summary>
		internal EDBSchemaTable[] _Tables;
		internal int _TablesCapacity;
		internal int _NumTables;
		protected internal bool Disposed_;

		#region SetTablesCapacity
		internal void SetTablesCapacity(int Value)
		{
			// The requested count is passed through edbcommon.BlockOffset with 18 before it is
			// compared. The array is reallocated only when that value exceeds _TablesCapacity, so
			// capacity never shrinks, and a request that already fits changes nothing.
			Value = edbcommon.BlockOffset(Value, 18);
			if(Value > _TablesCapacity)
			{
				EDBSchemaTables _self = this;
				EDBSchemaTable[] TablesAux = _self._Tables;
				EDBSchemaTable[] _local1;
				int _local2 = Value;
				if(Value < 0) {
					_local2 = 0;
				}
				_local1 = new EDBSchemaTable[_local2];
				EDBSchemaTable[] _local3 = _local1;
				// Existing entries are copied into the new array, at most as many as it can hold.
				if(Value > 0 && TablesAux != null)
				{
					int _Cnt;
					if((_Cnt = TablesAux.Length) > Value) {
						_Cnt = Value;
					}
					if(_Cnt > 0) {
						global::System.Array.Copy(TablesAux, _local3, _Cnt);
					}
				}
				_self._Tables = _local1;
				_TablesCapacity = Value;
			}
		}
		#endregion SetTablesCapacity


		#region CreateSchemaTables
		internal void CreateSchemaTables()
		{
			EDBSchemaTable EventsTable;
			EDBSchemaTable SchemaTable;
			EDBSchemaTable ColumnsTable;

			// Eighteen tables are registered in this fixed order. For each one, the order of its
			// AddRestriction calls decides which position in a caller's restriction array filters
			// which column, so reordering the calls changes query results. Locals such as
			// ColumnsTable and SchemaTable can be reused because each AddSchemaTable call returns
			// a new table that is already stored in _Tables.
			EDBSchemaTable TablesTable = AddSchemaTable("Tables", 1);
			TablesTable.AddRestriction("Table", "", "Name");

			EDBSchemaTable TablePrivilegesTable = AddSchemaTable("TablePrivileges", 1);
			TablePrivilegesTable.AddRestriction("Table", "", "Name");

			ColumnsTable = AddSchemaTable("TableColumns", 2);
			// For TableColumns, position 0 filters TableName and position 1 filters Name.
			ColumnsTable.AddRestriction("Table", "", "TableName");
			ColumnsTable.AddRestriction("Name", "", "Name");

			EDBSchemaTable ConstraintsTable = AddSchemaTable("Constraints", 1);
			ConstraintsTable.AddRestriction("Table", "", "TableName");
			ConstraintsTable.AddRestriction("Name", "", "Name");

			EventsTable = AddSchemaTable("ConstraintColumns", 1);
			EventsTable.AddRestriction("Table", "", "TableName");
			EventsTable.AddRestriction("Constraint", "", "ConstraintName");
			EventsTable.AddRestriction("Name", "", "ColumnName");

			EDBSchemaTable IndexesTable = AddSchemaTable("Indexes", 1);
			IndexesTable.AddRestriction("Table", "", "TableName");
			IndexesTable.AddRestriction("Name", "", "Name");

			SchemaTable = AddSchemaTable("IndexColumns", 1);
			SchemaTable.AddRestriction("Table", "", "TableName");
			SchemaTable.AddRestriction("Index", "", "IndexName");
			SchemaTable.AddRestriction("Name", "", "ColumnName");

			EDBSchemaTable TriggersTable = AddSchemaTable("Triggers", 1);
			TriggersTable.AddRestriction("Table", "", "TableName");
			TriggersTable.AddRestriction("Name", "", "Name");

			ColumnsTable = AddSchemaTable("TriggerColumns", 1);
			ColumnsTable.AddRestriction("Table", "", "TableName");
			ColumnsTable.AddRestriction("Trigger", "", "TriggerName");
			ColumnsTable.AddRestriction("Name", "", "ColumnName");

			EDBSchemaTable ViewsTable = AddSchemaTable("Views", 1);
			ViewsTable.AddRestriction("View", "", "Name");

			EDBSchemaTable ViewPrivilegesTable = AddSchemaTable("ViewPrivileges", 1);
			ViewPrivilegesTable.AddRestriction("View", "", "Name");

			ColumnsTable = AddSchemaTable("ViewColumns", 1);
			ColumnsTable.AddRestriction("View", "", "ViewName");
			ColumnsTable.AddRestriction("Name", "", "Name");

			EDBSchemaTable ProceduresTable = AddSchemaTable("Procedures", 1);
			ProceduresTable.AddRestriction("Name", "", "Name");

			EDBSchemaTable ProcedurePrivilegesTable = AddSchemaTable("ProcedurePrivileges", 1);
			ProcedurePrivilegesTable.AddRestriction("Name", "", "Name");

			SchemaTable = AddSchemaTable("ProcedureParams", 1);
			SchemaTable.AddRestriction("StoredProcedure", "", "ProcedureName");
			SchemaTable.AddRestriction("Name", "", "Name");

			EDBSchemaTable FunctionsTable = AddSchemaTable("Functions", 1);
			FunctionsTable.AddRestriction("Function", "", "Name");

			EDBSchemaTable FunctionPrivilegesTable = AddSchemaTable("FunctionPrivileges", 1);
			FunctionPrivilegesTable.AddRestriction("Name", "", "Name");

			SchemaTable = AddSchemaTable("FunctionParams", 1);
			SchemaTable.AddRestriction("ScalarFunction", "", "FunctionName");
			SchemaTable.AddRestriction("Name", "", "Name");
		}
		#endregion CreateSchemaTables


		#region FreeSchemaTables
		internal void FreeSchemaTables()
		{
			// Walks the used slots from last to first, passing each through edbcommon.FreeAndNil
			// and writing the returned reference back, then resets the count while keeping the
			// array and its capacity.
			int i = _NumTables - 1;
			if(i >= 0)
			{
				do
				{
					object _Copy1 = _Tables[i];
					edbcommon.FreeAndNil(ref _Copy1);
					_Tables[i] = _Copy1 as EDBSchemaTable;
					--i;
				} while(i != -1);
			}
			_NumTables = 0;
		}
		#endregion FreeSchemaTables


		#region EDBSchemaTables.AddSchemaTable
		/// <summary>
		/// Increments the count before growing capacity, so the store at _NumTables - 1 always has
		/// a slot. The new table is returned so the caller can add its restrictions.
		/// </summary>
		protected internal EDBSchemaTable AddSchemaTable(
			[In] string SchemaTableName,
			int IdentifierPartsCount)
		{
			EDBSchemaTable Result = new EDBSchemaTable(
				SchemaTableName,
				IdentifierPartsCount);
			++_NumTables;
			SetTablesCapacity(_NumTables);
			_Tables[_NumTables - 1] = Result;
			return Result;
		}
		#endregion EDBSchemaTables.AddSchemaTable

		#region EDBSchemaTables.Create
		public EDBSchemaTables()
		{
			// All tables are registered by the time construction ends; this class adds no more
			// later.
			CreateSchemaTables();
		}
		#endregion EDBSchemaTables.Create

		#region EDBSchemaTables.Destroy
		public virtual void Dispose()
		{
			// Guarded by Disposed_, so repeated Dispose calls free the tables only once.
			if(!Disposed_)
			{
				FreeSchemaTables();
				Disposed_ = true;
			}
		}
		#endregion EDBSchemaTables.Destroy

		// READ-ONLY PROPERTIES

		[Browsable(false)]
		public int NumTables
		{
			get
			{
				int Result = _NumTables;
				return Result;
			}
		}

		[Browsable(false)]
		public EDBSchemaTable[] Tables
		{
			get
			{
				// Returns the backing array itself, including any null slots past NumTables, so
				// callers should iterate only up to NumTables.
				EDBSchemaTable[] Result = _Tables;
				return Result;
			}
		}

		#region GetSchemaTableByName
		/// <summary>
		/// Searches the used slots in order with edbstring.SameString and returns the first match;
		/// for example, "Indexes" gives the sixth table registered. When nothing matches, including
		/// when no tables are registered, a SystemException carrying the formatted name is thrown,
		/// so the method never returns null.
		/// </summary>
		public EDBSchemaTable GetSchemaTableByName([In] string SchemaTableName)
		{
			int i, iu;
			EDBSchemaTable Result = null;
			int _temp1 = 0;
			iu = _NumTables - 1;
			i = _temp1;
			if(iu >= i)
			{
				// iu becomes an exclusive bound, and break leaves the loop at the first match.
				iu++;
				do
				{
					if(edbstring.SameString(_Tables[i].Name, SchemaTableName))
					{
						Result = _Tables[i];
						break;
					}
					++i;
				} while(i != iu);
			}
			if(Result == null)
			{
				string s = "Invalid schema table %s specified";
				string[] a = new string[1];
				a[0] = SchemaTableName;
				throw new SystemException(edbstring.FormatString(s, a));
			}
			return Result;
		}
		#endregion GetSchemaTableByName

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static string ClassName(EDBSchemaTablesMeta Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static bool ClassNameIs(EDBSchemaTablesMeta Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(EDBSchemaTablesMeta Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static Type ClassInfo(EDBSchemaTablesMeta Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static bool InheritsFrom(EDBSchemaTablesMeta Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static System.Reflection.MemberInfo MethodAddress(EDBSchemaTablesMeta Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static string MethodName(EDBSchemaTablesMeta Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		#region Constructors (non Delphi)
		[CLSCompliant(false), ComVisible(false)]
		public class EDBSchemaTablesMeta: g
		{
			public static EDBSchemaTablesMeta ClassInstance;

			public EDBSchemaTablesMeta()
			{
				FInstanceTypeHandle = typeof(EDBSchemaTables).TypeHandle;
			}

			static EDBSchemaTablesMeta()
			{
				// ClassInstance is assigned first, and then the EDBSchemaTables class constructor
				// is forced, which in turn initialises the main unit.
				ClassInstance = new EDBSchemaTablesMeta();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EDBSchemaTables).TypeHandle);
			}

			public virtual object CreateInstance() { return new EDBSchemaTables(); }
		}
		#endregion Constructors (non Delphi)

		#region Class Constructor
		static EDBSchemaTables()
		{
			// Forces initialization of Evberel.TelriTia.Data.main unit.
			RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		#endregion Class Constructor
	}
}
