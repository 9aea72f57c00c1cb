/*
 * Holds granted-role entries and describes the UserRoles system table. Entries are created as
 * TEDBUserRole objects bound to the owning configuration and read back through the indexer. Two
 * entries count as duplicates when they refer to the same role ID. The nested MetaClass names the
 * table, builds its five columns and two single-column indexes, and creates collections through
 * xg. The static constructors run the edbconfig unit's class constructor before these types are
 * used.
 */
using LVDefinition = Evberel.TelriTia.Data.Engine.EDBDataType;
using RVDefinition = Evberel.TelriTia.Data.Engine.TEDBIndexType;
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
#region Evberel.TelriTia.Data.Engine.edbconfig.TEDBUserRoles

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBUserRoles : TEDBConfigObjects
	{
		/// <summary>
		/// Casts with as, so an entry of another type comes back as null.
		/// </summary>
		internal TEDBUserRole GetUserRole(System.Int32 Index)
		{
			TEDBUserRole Result = Objects[Index] as TEDBUserRole;
			return Result;
		}

		/// <summary>
		/// Uses the same type name, "granted role", that TEDBUserRole reports for itself.
		/// </summary>
		protected internal override string GetTypeName() { string Result = "granted role"; return Result; }
		protected internal override TEDBConfigObject CreateObject() { TEDBConfigObject Result = new TEDBUserRole(Config); return Result; }
		/// <summary>
		/// Two grants clash when their role IDs match, whoever granted them: entries with role IDs
		/// 5 and 5 are duplicates, while 5 and 6 are not.
		/// </summary>
		protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
		{
			bool Result = false;
			if ((NewObject as TEDBUserRole).FRoleID == (ExistingObject as TEDBUserRole).FRoleID) Result = true;
			return Result;
		}
		/// <summary>
		/// Languages that use named indexers see this indexer as UserRole, and property browsers do
		/// not show it.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerNameAttribute("UserRole")]
		[Browsable(false)]
		public TEDBUserRole this[System.Int32 Index] { get { TEDBUserRole Result = GetUserRole(Index); return Result; } }
		/// <summary>
		/// Makes the edbconfig unit's static setup run before any TEDBUserRoles member is used.
		/// </summary>
		static TEDBUserRoles()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		/// <summary>Creates a new instance of TEDBUserRoles in memory using the specified
		/// configuration object as its default configuration
		///</summary> 
		public TEDBUserRoles(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		/// <summary>Creates a new instance of TEDBUserRoles in memory</summary>
		public TEDBUserRoles() : base()
		{
		}

		/// <summary>
		/// Class-level description of the UserRoles collection; the static constructor creates
		/// Instance and then runs the TEDBUserRoles class constructor.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBConfigObjects.eh
		{
			public static TEDBUserRoles.MetaClass Instance;
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBUserRoles).TypeHandle;
				FClassParent = TEDBConfigObjects.eh.aax;
			}

			static MetaClass()
			{
				Instance = new TEDBUserRoles.MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBUserRoles).TypeHandle);
			}

			public override string GetTableName()
			{
				string Result = "UserRoles";
				return Result;
			}

			/// <summary>
			/// Name, GrantedTo and GrantedBy are 40-character case-insensitive strings, followed by
			/// the case-insensitive CLOB columns CreateSQL and DropSQL, with the same buffer sizes
			/// as the Jobs and Roles tables.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				TEDBColumn LColumn;
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "Name";
				LColumn.DataType = LVDefinition.dtString;
				LColumn.Length = 40;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "GrantedTo";
				LColumn.DataType = LVDefinition.dtString;
				LColumn.Length = 40;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "GrantedBy";
				LColumn.DataType = LVDefinition.dtString;
				LColumn.Length = 40;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "CreateSQL";
				LColumn.DataType = LVDefinition.dtBlob;
				LColumn.SubType = TEDBDataSubType.stClob;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "DropSQL";
				LColumn.DataType = LVDefinition.dtBlob;
				LColumn.SubType = TEDBDataSubType.stClob;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				TEDBIndex LIndex;
				// Two normal indexes, Name and GrantedTo, each cover one column picked by position
				// in Columns, so reordering the columns above changes which column each one
				// covers.
				LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				LIndex.Name = "Name";
				LIndex.IndexType = RVDefinition.itNormal;
				TEDBIndexColumn LIndexColumn;
				LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				LIndexColumn.SourceColumn = TableToUse.Columns[1];
				LIndex.IndexColumns.Add(LIndexColumn);
				TableToUse.Indexes.Add(LIndex);
				LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				LIndex.Name = "GrantedTo";
				LIndex.IndexType = RVDefinition.itNormal;
				LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				LIndexColumn.SourceColumn = TableToUse.Columns[2];
				LIndex.IndexColumns.Add(LIndexColumn);
				TableToUse.Indexes.Add(LIndex);
			}

			/// <summary>
			/// Creates a collection bound to OwnerConfig; the overload below uses the parameterless
			/// constructor.
			/// </summary>
			public override System.Object xg(TEDBConfig OwnerConfig)
			{
				System.Object Result = new TEDBUserRoles(OwnerConfig);
				return Result;
			}

			public virtual System.Object xg()
			{
				System.Object Result = new TEDBUserRoles();
				return Result;
			}
		}

	}
}
#endregion Evberel.TelriTia.Data.Engine.edbconfig.TEDBUserRoles
