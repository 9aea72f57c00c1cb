/*
 * Holds the collection of job configuration objects and describes the system table used to present
 * them. Entries are created through CreateObject as TEDBJob instances bound to the owning
 * configuration, and the indexer casts stored objects back to TEDBJob. The nested MetaClass names
 * the table "Jobs". In BuildTable it sets the buffer sizes and lays down the columns and one index
 * in a fixed order. The static constructors make the edbconfig unit's class constructor run before
 * either type is used, and MetaClass.Instance is created once, when MetaClass is first touched.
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
#region Evberel.TelriTia.Data.Engine.edbconfig.TEDBJobs

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBJobs : TEDBConfigObjects
	{
		/// <summary>
		/// Casts the object at Index to TEDBJob with as, so an entry of any other type comes back
		/// as null instead of throwing; the indexer below returns whatever this yields.
		/// </summary>
		internal TEDBJob GetJob(System.Int32 Index)
		{
			TEDBJob Result = Objects[Index] as TEDBJob;
			return Result;
		}

		protected internal override string GetTypeName() { string Result = "job"; return Result; }
		/// <summary>
		/// New entries are created with this collection's Config, so each job belongs to the same
		/// configuration as the collection that made it.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject() { TEDBConfigObject Result = new TEDBJob(Config); return Result; }
		/// <summary>
		/// Reports 4096 as the maximum number of jobs this collection allows.
		/// </summary>
		protected internal override int MaximumObjectsAllowed() { int Result = 4096; return Result; }
		/// <summary>
		/// Languages that use named indexers see this indexer as Job, and property browsers do not
		/// show it.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerNameAttribute("Job")]
		[Browsable(false)]
		public TEDBJob this[System.Int32 Index] { get { TEDBJob Result = GetJob(Index); return Result; } }
		/// <summary>
		/// Running the edbconfig unit's class constructor here makes its static setup complete
		/// before any TEDBJobs member is used.
		/// </summary>
		static TEDBJobs()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		/// <summary>Creates a new instance of TEDBJobs in memory using the specified
		/// configuration object as its default configuration
		///</summary> 
		public TEDBJobs(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		/// <summary>Creates a new instance of TEDBJobs in memory</summary>
		public TEDBJobs() : base()
		{
		}

		/// <summary>
		/// Describes the Jobs collection at class level: it records the instance type and parent
		/// class, supplies the table name and layout, and creates collections through xg.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBConfigObjects.eh
		{
			/// <summary>
			/// Single shared instance, assigned once by the static constructor below.
			/// </summary>
			public static TEDBJobs.MetaClass Instance;
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBJobs).TypeHandle;
				FClassParent = TEDBConfigObjects.eh.aax;
			}

			/// <summary>
			/// Creates Instance first and then runs the TEDBJobs class constructor, which in turn
			/// runs the edbconfig unit's, so touching MetaClass initializes all three.
			/// </summary>
			static MetaClass()
			{
				Instance = new TEDBJobs.MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBJobs).TypeHandle);
			}

			public override string GetTableName()
			{
				string Result = "Jobs";
				return Result;
			}

			/// <summary>
			/// The blob block size follows the catalog's configuration character set, while the
			/// row, index and blob buffer sizes are fixed. Each column is taken from GetNewObject,
			/// configured and then added, and the order of the Add calls sets the column positions
			/// that the index at the end refers to.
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
				// Name is a 40-character string compared without regard to case.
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
				LColumn.Name = "Version";
				// Version is a float with a scale of 2.
				LColumn.DataType = LVDefinition.dtFloat;
				LColumn.Scale = 2;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "Category";
				LColumn.DataType = LVDefinition.dtString;
				LColumn.Length = 15;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "UserName";
				LColumn.DataType = LVDefinition.dtString;
				LColumn.Length = 40;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "StartDate";
				LColumn.DataType = LVDefinition.dtDate;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "EndDate";
				LColumn.DataType = LVDefinition.dtDate;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "Type";
				LColumn.DataType = LVDefinition.dtString;
				LColumn.Length = 15;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				// Interval, DayNumber and the schedule dates and times describe when the job runs.
				// Interval is stored as a plain 32-bit integer.
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "Interval";
				LColumn.DataType = LVDefinition.dtInt32;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				// Days and Months are 60-character case-insensitive strings, and DayOfMonth below
				// is only 15.
				LColumn.Name = "Days";
				LColumn.DataType = LVDefinition.dtString;
				LColumn.Length = 60;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "DayNumber";
				LColumn.DataType = LVDefinition.dtInt32;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "DayOfMonth";
				LColumn.DataType = LVDefinition.dtString;
				LColumn.Length = 15;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "Months";
				LColumn.DataType = LVDefinition.dtString;
				LColumn.Length = 60;
				LColumn.IgnoreCase = true;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "StartTime";
				LColumn.DataType = LVDefinition.dtTime;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "EndTime";
				LColumn.DataType = LVDefinition.dtTime;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "Definition";
				LColumn.DataType = LVDefinition.dtBlob;
				LColumn.SubType = TEDBDataSubType.stClob;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				// LastRun and NextRun hold full date-time values, while the schedule columns above
				// keep dates and times in separate columns.
				LColumn.Name = "LastRun";
				LColumn.DataType = LVDefinition.dtDateTime;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "NextRun";
				LColumn.DataType = LVDefinition.dtDateTime;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				LColumn.Name = "Enabled";
				LColumn.DataType = LVDefinition.dtBoolean;
				TableToUse.Columns.Add(LColumn);
				LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				// CreateSQL and DropSQL are case-insensitive CLOB columns, unlike the Description,
				// Attributes and Definition CLOB columns above.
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
				// One normal index named Name covers a single column picked by its position in
				// Columns, so inserting or reordering the columns above changes which column it
				// covers.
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
			/// Creates a collection bound to OwnerConfig; the overload below uses the parameterless
			/// constructor instead.
			/// </summary>
			public override System.Object xg(TEDBConfig OwnerConfig)
			{
				System.Object Result = new TEDBJobs(OwnerConfig);
				return Result;
			}

			public virtual System.Object xg()
			{
				System.Object Result = new TEDBJobs();
				return Result;
			}
		}

	}
}
#endregion Evberel.TelriTia.Data.Engine.edbconfig.TEDBJobs
