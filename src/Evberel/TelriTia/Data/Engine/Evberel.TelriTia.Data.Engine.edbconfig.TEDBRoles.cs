/*
 * Holds the collection of role configuration objects and describes the system table used to
 * present them. Entries are created as TEDBRole objects bound to the owning configuration.
 * Duplicate checks span both this collection and the configuration's users. Any change to the
 * collection makes the configuration refresh its authorizations. The nested MetaClass names the
 * table "Roles" and builds its columns and single index, while the static constructors run the
 * edbconfig unit's class constructor first.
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
#region Evberel.TelriTia.Data.Engine.edbconfig.TEDBRoles

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBRoles : TEDBConfigObjects
	{
		/// <summary>
		/// Set while a duplicate check is in progress, so a check that leads back into this
		/// collection returns at once instead of recursing.
		/// </summary>
		internal bool FCheckingDuplicates;
		internal TEDBRole GetRole(int Index)
		{
			TEDBRole Result = Objects[Index] as TEDBRole;
			return Result;
		}

		protected internal override string GetTypeName() { string Result = "role"; return Result; }
		protected internal override TEDBConfigObject CreateObject() { TEDBConfigObject Result = new TEDBRole(Config); return Result; }
		/// <summary>
		/// A new role is checked against the existing roles and then against the configuration's
		/// users, so clashes with either are caught. The finally block clears the flag even when
		/// either check throws, so later checks are not skipped.
		/// </summary>
		protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
		{
			if (!FCheckingDuplicates)
			{
				FCheckingDuplicates = true;
				try
				{
					base.CheckForDuplicateObject(NewObject);
					Config.Users.CheckForDuplicateObject(NewObject);
				}
				finally
				{
					FCheckingDuplicates = false;
				}
			}
		}

		/// <summary>
		/// Every change to the roles collection makes the configuration recompute its
		/// authorizations.
		/// </summary>
		protected internal override void ObjectsChanged()
		{
			Config.RefreshAuthorizations();
		}
		/// <summary>
		/// Languages that use named indexers see this indexer as Role; the getter returns null for
		/// an entry that is not a TEDBRole.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerNameAttribute("Role")]
		[Browsable(false)]
		public TEDBRole this[int Index] { get { TEDBRole Result = GetRole(Index); return Result; } }
		static TEDBRoles()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		/// <summary>Creates a new instance of TEDBRoles in memory using the specified
		/// configuration object as its default configuration
		///</summary> 
		public TEDBRoles(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		/// <summary>Creates a new instance of TEDBRoles in memory</summary>
		public TEDBRoles() : base()
		{
		}

		/// <summary>
		/// Class-level description of the Roles collection; Instance is created once by the static
		/// constructor, which then runs the TEDBRoles class constructor.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBConfigObjects.eh
		{
			public static TEDBRoles.MetaClass Instance;
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBRoles).TypeHandle;
				FClassParent = TEDBConfigObjects.eh.aax;
			}

			static MetaClass()
			{
				Instance = new TEDBRoles.MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoles).TypeHandle);
			}

			public override string GetTableName()
			{
				string Result = "Roles";
				return Result;
			}

			/// <summary>
			/// Uses the same buffer sizes as the Jobs and UserRoles tables: a 40-character
			/// case-insensitive Name, CLOB columns for Description and Attributes, and
			/// case-insensitive CLOB columns for CreateSQL and DropSQL.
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
				LColumn.Name = "Description";
				LColumn.DataType = LVDefinition.dtBlob;
				LColumn.SubType = TEDBDataSubType.stClob;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "Attributes";
				LColumn.DataType = LVDefinition.dtBlob;
				LColumn.SubType = TEDBDataSubType.stClob;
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
				// The Name index covers one column chosen by its position in Columns, so
				// reordering the columns above changes what it covers.
				LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				LIndex.Name = "Name";
				LIndex.IndexType = RVDefinition.itNormal;
				TEDBIndexColumn LIndexColumn;
				LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				LIndexColumn.SourceColumn = TableToUse.Columns[1];
				LIndex.IndexColumns.Add(LIndexColumn);
				TableToUse.Indexes.Add(LIndex);
			}

			/// <summary>
			/// Creates a roles collection bound to OwnerConfig; the overload below uses the
			/// parameterless constructor.
			/// </summary>
			public override System.Object xg(TEDBConfig OwnerConfig)
			{
				System.Object Result = new TEDBRoles(OwnerConfig);
				return Result;
			}

			public virtual System.Object xg()
			{
				System.Object Result = new TEDBRoles();
				return Result;
			}
		}

	}
}
#endregion Evberel.TelriTia.Data.Engine.edbconfig.TEDBRoles
