/*
 * Keeps a catalog's list of triggers and, from it, twelve derived lists that sort the triggers by
 * when they fire (before, after, on error) and by operation (insert, update, delete, load).
 * Whenever TEDBTriggers' ObjectsChanged hook runs, SetupTriggerInformation empties the derived
 * lists and refills them from each trigger's ActionTime and ActionType. The derived lists are
 * TEDBReferencedTriggers instances that share the main list's Config and Catalog. They are created
 * lazily by the property getters and freed in Dispose. Each class has a nested Meta class whose xg
 * overloads construct instances, and the one for TEDBTriggers also describes the catalog table
 * named Triggers through GetTableName and BuildTable.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	//
	// TEDBTriggers
	//
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBTriggers : TEDBCatalogObjects
	{
		/// <summary>
		/// Describes the TEDBTriggers type: it records the instance type handle, supplies the
		/// Triggers catalog table layout and builds new instances through the xg overloads.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaTEDBTriggers : TEDBCatalogObjects.eg
		{
			public static TEDBTriggers.MetaTEDBTriggers
				Instance;

			public MetaTEDBTriggers()
			{
				FInstanceTypeHandle = typeof(TEDBTriggers).TypeHandle;
				FClassParent = TEDBCatalogObjects.eg.aaw;
			}
			/// <summary>
			/// Creates the shared Instance first and then forces TEDBTriggers' static constructor
			/// to run, which in turn runs edbconfig's, so that static setup is done before the
			/// instance is used.
			/// </summary>
			static MetaTEDBTriggers()
			{
				Instance = new TEDBTriggers.MetaTEDBTriggers();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTriggers).TypeHandle);
			}
			public override string GetTableName()
			{
				string TEDBTriggers_GetTableName_result;
				TEDBTriggers_GetTableName_result = "Triggers";

				return TEDBTriggers_GetTableName_result;
			}
			/// <summary>
			/// Fills TableToUse with the Triggers table layout: buffer sizes, eleven columns in a
			/// fixed order, then two single-column indexes. Each column and each index is taken
			/// from its list's GetNewObject, configured, and only then added.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn NewColumn;
				TEDBIndex NewIndex;
				TEDBIndexColumn NewIndexCol;

				// Set Basic Settings
				TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;

				// Create Columns
				// 0
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				// Column order matters: the indexes below pick their columns by position in
				// TableToUse.Columns, so inserting, removing or reordering a column here changes
				// which column each index covers.
				NewColumn.Name = "TableName";
				NewColumn.DataType = 1;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// 1
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Name";
				NewColumn.DataType = 1;
				NewColumn.Length = 40;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// 2
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Description";
				NewColumn.DataType = 3;
				NewColumn.SubType = 150;
				TableToUse.Columns.Add(NewColumn);

				// 3
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "ActionTime";
				NewColumn.DataType = 1;
				NewColumn.Length = 15;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// 4
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "ActionType";
				NewColumn.DataType = 1;
				NewColumn.Length = 15;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// 5
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Condition";
				NewColumn.DataType = 3;
				NewColumn.SubType = 150;
				TableToUse.Columns.Add(NewColumn);

				// 6
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Definition";
				NewColumn.DataType = 3;
				NewColumn.SubType = 150;
				TableToUse.Columns.Add(NewColumn);

				// 7
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "Enabled";
				NewColumn.DataType = 4;
				TableToUse.Columns.Add(NewColumn);

				// 8
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "OrdinalPos";
				NewColumn.DataType = 6;
				TableToUse.Columns.Add(NewColumn);

				// 9
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "CreateSQL";
				NewColumn.DataType = 3;
				NewColumn.SubType = 150;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// 10
				NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				NewColumn.Name = "DropSQL";
				NewColumn.DataType = 3;
				NewColumn.SubType = 150;
				NewColumn.IgnoreCase = true;
				TableToUse.Columns.Add(NewColumn);

				// Create Indexes
				// 0
				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				// Positions count from zero, matching the numbered markers above the columns.
				NewIndex.Name = "TableName";
				NewIndex.IndexType = 0;
				NewIndexCol = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				// Columns[1] is the second column added above, the one marked 1.
				NewIndexCol.SourceColumn = TableToUse.Columns[1];
				NewIndex.IndexColumns.Add(NewIndexCol);
				TableToUse.Indexes.Add(NewIndex);

				// 1
				NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				NewIndex.Name = "Name";
				NewIndex.IndexType = 0;
				NewIndexCol = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				// Columns[2] is the third column added above, the one marked 2.
				NewIndexCol.SourceColumn = TableToUse.Columns[2];
				NewIndex.IndexColumns.Add(NewIndexCol);
				TableToUse.Indexes.Add(NewIndex);
			}
			/// <summary>
			/// Each xg overload builds a new TEDBTriggers through the constructor with the same
			/// parameters and returns it typed as object, so the caller has to cast it.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object fz_xg_result;
				fz_xg_result = (object)new TEDBTriggers(OwnerConfig, OwnerCatalog);

				return fz_xg_result;
			}
			public override object xg(TEDBConfig OwnerConfig)
			{
				object fz_xg_result;
				fz_xg_result = (object)new TEDBTriggers(OwnerConfig);

				return fz_xg_result;
			}
			public virtual object xg()
			{
				object fz_xg_result;
				fz_xg_result = (object)new TEDBTriggers();

				return fz_xg_result;
			}
		}
		//
		// TEDBTriggers
		//
		internal TEDBReferencedTriggers FBeforeInsertTriggers;
		/// <summary>
		/// All twelve lists start null and are created on first access through their getters. Code
		/// that reads the fields directly, as GetMemorySize, Dispose and SetupTriggerInformation
		/// do, must allow for null.
		/// </summary>
		internal TEDBReferencedTriggers FAfterInsertTriggers;
		internal TEDBReferencedTriggers FErrorInsertTriggers;
		internal TEDBReferencedTriggers FBeforeUpdateTriggers;
		internal TEDBReferencedTriggers FAfterUpdateTriggers;
		internal TEDBReferencedTriggers FErrorUpdateTriggers;
		internal TEDBReferencedTriggers FBeforeDeleteTriggers;
		internal TEDBReferencedTriggers FAfterDeleteTriggers;
		internal TEDBReferencedTriggers FErrorDeleteTriggers;
		internal TEDBReferencedTriggers FBeforeLoadTriggers;
		internal TEDBReferencedTriggers FAfterLoadTriggers;
		internal TEDBReferencedTriggers FErrorLoadTriggers;

		//
		//  Property Methods
		//
		internal TEDBTrigger GetTrigger(int Index)
		{
			TEDBTrigger GetTrigger_result;
			// The direct cast throws InvalidCastException if the entry is not a TEDBTrigger, and a
			// null entry passes through as null. The trailing 'as' adds nothing after the cast.
			GetTrigger_result = (TEDBTrigger)Objects[Index] as TEDBTrigger;
			return GetTrigger_result;
		}
		/// <summary>
		/// Creates the list on the first call, using this collection's Config and Catalog, and
		/// returns that same instance on later calls. The other eleven getters below follow the
		/// same pattern, each with its own field.
		/// </summary>
		internal TEDBReferencedTriggers GetBeforeInsertTriggers()
		{
			TEDBReferencedTriggers GetBeforeInsertTriggers_result;
			if ((object)FBeforeInsertTriggers == null)
				FBeforeInsertTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetBeforeInsertTriggers_result = FBeforeInsertTriggers;

			return GetBeforeInsertTriggers_result;
		}
		internal TEDBReferencedTriggers GetAfterInsertTriggers()
		{
			TEDBReferencedTriggers GetAfterInsertTriggers_result;
			if ((object)FAfterInsertTriggers == null)
				FAfterInsertTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetAfterInsertTriggers_result = FAfterInsertTriggers;

			return GetAfterInsertTriggers_result;
		}
		internal TEDBReferencedTriggers GetErrorInsertTriggers()
		{
			TEDBReferencedTriggers GetErrorInsertTriggers_result;
			if ((object)FErrorInsertTriggers == null)
				FErrorInsertTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetErrorInsertTriggers_result = FErrorInsertTriggers;

			return GetErrorInsertTriggers_result;
		}
		internal TEDBReferencedTriggers GetBeforeUpdateTriggers()
		{
			TEDBReferencedTriggers GetBeforeUpdateTriggers_result;
			if ((object)FBeforeUpdateTriggers == null)
				FBeforeUpdateTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetBeforeUpdateTriggers_result = FBeforeUpdateTriggers;

			return GetBeforeUpdateTriggers_result;
		}
		internal TEDBReferencedTriggers GetAfterUpdateTriggers()
		{
			TEDBReferencedTriggers GetAfterUpdateTriggers_result;
			if ((object)FAfterUpdateTriggers == null)
				FAfterUpdateTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetAfterUpdateTriggers_result = FAfterUpdateTriggers;

			return GetAfterUpdateTriggers_result;
		}
		internal TEDBReferencedTriggers GetErrorUpdateTriggers()
		{
			TEDBReferencedTriggers GetErrorUpdateTriggers_result;
			if ((object)FErrorUpdateTriggers == null)
				FErrorUpdateTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetErrorUpdateTriggers_result = FErrorUpdateTriggers;

			return GetErrorUpdateTriggers_result;
		}
		internal TEDBReferencedTriggers GetBeforeDeleteTriggers()
		{
			TEDBReferencedTriggers GetBeforeDeleteTriggers_result;
			if ((object)FBeforeDeleteTriggers == null)
				FBeforeDeleteTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetBeforeDeleteTriggers_result = FBeforeDeleteTriggers;

			return GetBeforeDeleteTriggers_result;
		}
		internal TEDBReferencedTriggers GetAfterDeleteTriggers()
		{
			TEDBReferencedTriggers GetAfterDeleteTriggers_result;
			if ((object)FAfterDeleteTriggers == null)
				FAfterDeleteTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetAfterDeleteTriggers_result = FAfterDeleteTriggers;

			return GetAfterDeleteTriggers_result;
		}
		internal TEDBReferencedTriggers GetErrorDeleteTriggers()
		{
			TEDBReferencedTriggers GetErrorDeleteTriggers_result;
			if ((object)FErrorDeleteTriggers == null)
				FErrorDeleteTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetErrorDeleteTriggers_result = FErrorDeleteTriggers;

			return GetErrorDeleteTriggers_result;
		}
		internal TEDBReferencedTriggers GetBeforeLoadTriggers()
		{
			TEDBReferencedTriggers GetBeforeLoadTriggers_result;
			if ((object)FBeforeLoadTriggers == null)
				FBeforeLoadTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetBeforeLoadTriggers_result = FBeforeLoadTriggers;

			return GetBeforeLoadTriggers_result;
		}
		internal TEDBReferencedTriggers GetAfterLoadTriggers()
		{
			TEDBReferencedTriggers GetAfterLoadTriggers_result;
			if ((object)FAfterLoadTriggers == null)
				FAfterLoadTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetAfterLoadTriggers_result = FAfterLoadTriggers;

			return GetAfterLoadTriggers_result;
		}
		internal TEDBReferencedTriggers GetErrorLoadTriggers()
		{
			TEDBReferencedTriggers GetErrorLoadTriggers_result;
			if ((object)FErrorLoadTriggers == null)
				FErrorLoadTriggers = new TEDBReferencedTriggers(Config, Catalog);
			GetErrorLoadTriggers_result = FErrorLoadTriggers;

			return GetErrorLoadTriggers_result;
		}

		protected internal override string GetTypeName()
		{
			string GetTypeName_result;
			GetTypeName_result = "trigger";

			return GetTypeName_result;
		}
		/// <summary>
		/// Each new entry made for this collection shares the collection's Config and Catalog.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject CreateObject_result;
			CreateObject_result = (TEDBConfigObject)new TEDBTrigger(Config, Catalog);

			return CreateObject_result;
		}
		/// <summary>
		/// Rebuilds every derived list from scratch whenever the base calls this hook, so triggers
		/// that were added or removed show up in, or drop out of, the per-event lists.
		/// </summary>
		protected internal override void ObjectsChanged()
		{
			SetupTriggerInformation();
		}
		/// <summary>
		/// Adds in only the derived lists that exist, so a list that was never requested adds
		/// nothing. Example: if only BeforeInsertTriggers has been created, the result is the base
		/// size plus that list's MemorySize.
		/// </summary>
		protected internal override int GetMemorySize()
		{
			int GetMemorySize_result;
			GetMemorySize_result = base.GetMemorySize();
			if ((object)FBeforeInsertTriggers != null)
				GetMemorySize_result += FBeforeInsertTriggers.MemorySize;
			if ((object)FAfterInsertTriggers != null)
				GetMemorySize_result += FAfterInsertTriggers.MemorySize;
			if ((object)FErrorInsertTriggers != null)
				GetMemorySize_result += FErrorInsertTriggers.MemorySize;
			if ((object)FBeforeUpdateTriggers != null)
				GetMemorySize_result += FBeforeUpdateTriggers.MemorySize;
			if ((object)FAfterUpdateTriggers != null)
				GetMemorySize_result += FAfterUpdateTriggers.MemorySize;
			if ((object)FErrorUpdateTriggers != null)
				GetMemorySize_result += FErrorUpdateTriggers.MemorySize;
			if ((object)FBeforeDeleteTriggers != null)
				GetMemorySize_result += FBeforeDeleteTriggers.MemorySize;
			if ((object)FAfterDeleteTriggers != null)
				GetMemorySize_result += FAfterDeleteTriggers.MemorySize;
			if ((object)FErrorDeleteTriggers != null)
				GetMemorySize_result += FErrorDeleteTriggers.MemorySize;
			if ((object)FBeforeLoadTriggers != null)
				GetMemorySize_result += FBeforeLoadTriggers.MemorySize;
			if ((object)FAfterLoadTriggers != null)
				GetMemorySize_result += FAfterLoadTriggers.MemorySize;
			if ((object)FErrorLoadTriggers != null)
				GetMemorySize_result += FErrorLoadTriggers.MemorySize;

			return GetMemorySize_result;
		}
		/// <summary>
		/// The Disposed_ flag makes any later call do nothing. The derived lists are released
		/// before base.Dispose runs.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				// FreeAndNil takes a ref object, and C# will not pass a field of type
				// TEDBReferencedTriggers by ref as object, so each field goes through this
				// temporary. Afterwards the field is set to whatever the temporary holds.
				object TempObject;
				TempObject = FBeforeInsertTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FBeforeInsertTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FAfterInsertTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FAfterInsertTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FErrorInsertTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FErrorInsertTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FBeforeUpdateTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FBeforeUpdateTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FAfterUpdateTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FAfterUpdateTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FErrorUpdateTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FErrorUpdateTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FBeforeDeleteTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FBeforeDeleteTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FAfterDeleteTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FAfterDeleteTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FErrorDeleteTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FErrorDeleteTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FBeforeLoadTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FBeforeLoadTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FAfterLoadTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FAfterLoadTriggers = ((TempObject) as TEDBReferencedTriggers);
				TempObject = FErrorLoadTriggers;
				edbcommon.FreeAndNil(ref TempObject);
				FErrorLoadTriggers = ((TempObject) as TEDBReferencedTriggers);

				base.Dispose();
				// The flag is set only after base.Dispose has returned.
				Disposed_ = true;
			}
		}
		/// <summary>
		/// Triggers indexed property
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Trigger")]
		[System.ComponentModel.Browsable(false)]
		public TEDBTrigger this[int Index]
		{
			// Goes through GetTrigger, so an entry that is not a trigger raises the same cast
			// error.
			get
			{
				return GetTrigger(Index);
			}
		}
		/// <summary>
		/// Each per-event property is hidden from design-time property browsers and creates its
		/// list on first read. Reading one therefore has a side effect, and SetupTriggerInformation
		/// relies on this to create lists only as triggers are filed into them.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers BeforeInsertTriggers
		{
			get
			{
				return GetBeforeInsertTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers AfterInsertTriggers
		{
			get
			{
				return GetAfterInsertTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers ErrorInsertTriggers
		{
			get
			{
				return GetErrorInsertTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers BeforeUpdateTriggers
		{
			get
			{
				return GetBeforeUpdateTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers AfterUpdateTriggers
		{
			get
			{
				return GetAfterUpdateTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers ErrorUpdateTriggers
		{
			get
			{
				return GetErrorUpdateTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers BeforeDeleteTriggers
		{
			get
			{
				return GetBeforeDeleteTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers AfterDeleteTriggers
		{
			get
			{
				return GetAfterDeleteTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers ErrorDeleteTriggers
		{
			get
			{
				return GetErrorDeleteTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers BeforeLoadTriggers
		{
			get
			{
				return GetBeforeLoadTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers AfterLoadTriggers
		{
			get
			{
				return GetAfterLoadTriggers();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBReferencedTriggers ErrorLoadTriggers
		{
			get
			{
				return GetErrorLoadTriggers();
			}
		}

		/// <summary>
		/// Empties only the derived lists that already exist, then visits every trigger in index
		/// order. Each trigger is filed by its ActionTime (1 before, 2 after, 3 error) and its
		/// ActionType: 1 insert, 2 update, 3 delete, 4 all four including load, 5 load.
		/// </summary>
		public void SetupTriggerInformation()
		{
			int I;
			TEDBTrigger TempTrigger;
			if ((object)FBeforeInsertTriggers != null)
				FBeforeInsertTriggers.Clear();
			if ((object)FAfterInsertTriggers != null)
				FAfterInsertTriggers.Clear();
			if ((object)FErrorInsertTriggers != null)
				FErrorInsertTriggers.Clear();
			if ((object)FBeforeUpdateTriggers != null)
				FBeforeUpdateTriggers.Clear();
			if ((object)FAfterUpdateTriggers != null)
				FAfterUpdateTriggers.Clear();
			if ((object)FErrorUpdateTriggers != null)
				FErrorUpdateTriggers.Clear();
			if ((object)FBeforeDeleteTriggers != null)
				FBeforeDeleteTriggers.Clear();
			if ((object)FAfterDeleteTriggers != null)
				FAfterDeleteTriggers.Clear();
			if ((object)FErrorDeleteTriggers != null)
				FErrorDeleteTriggers.Clear();
			if ((object)FBeforeLoadTriggers != null)
				FBeforeLoadTriggers.Clear();
			if ((object)FAfterLoadTriggers != null)
				FAfterLoadTriggers.Clear();
			if ((object)FErrorLoadTriggers != null)
				FErrorLoadTriggers.Clear();
			I = 0;
			// With Count 0, stop is -1 and the loop body never runs, so every existing derived
			// list is left empty.
			for (int stop = Count - 1; I <= stop; ++I)
			{
				TempTrigger = (TEDBTrigger)this[I];
				// An ActionTime outside 1 to 3, or an ActionType outside 1 to 5, matches no case,
				// so that trigger goes into none of the twelve lists.
				switch (TempTrigger.ActionTime)
				{
				case 1: // before
					switch (TempTrigger.ActionType)
					{
					case 1:
						BeforeInsertTriggers.Add(this[I]);
						break;

					case 2:
						BeforeUpdateTriggers.Add(this[I]);
						break;

					case 3:
						BeforeDeleteTriggers.Add(this[I]);
						break;

					// ActionType 4 puts one trigger into four lists at once. For example, a
					// trigger with ActionTime 1 and ActionType 4 appears once each in
					// BeforeInsertTriggers, BeforeUpdateTriggers, BeforeDeleteTriggers and
					// BeforeLoadTriggers.
					case 4:
						BeforeInsertTriggers.Add(this[I]);
						BeforeUpdateTriggers.Add(this[I]);
						BeforeDeleteTriggers.Add(this[I]);
						BeforeLoadTriggers.Add(this[I]);
						break;

					case 5:
						BeforeLoadTriggers.Add(this[I]);
						break;
					}
					break;

				case 2: // after
					switch (TempTrigger.ActionType)
					{
					case 1:
						AfterInsertTriggers.Add(this[I]);
						break;

					case 2:
						AfterUpdateTriggers.Add(this[I]);
						break;

					case 3:
						AfterDeleteTriggers.Add(this[I]);
						break;

					// Same fan-out as the before case: one trigger lands in all four after lists.
					case 4:
						AfterInsertTriggers.Add(this[I]);
						AfterUpdateTriggers.Add(this[I]);
						AfterDeleteTriggers.Add(this[I]);
						AfterLoadTriggers.Add(this[I]);
						break;

					case 5:
						AfterLoadTriggers.Add(this[I]);
						break;
					}
					break;

				case 3: // error
					switch (TempTrigger.ActionType)
					{
					case 1:
						ErrorInsertTriggers.Add(this[I]);
						break;

					case 2:
						ErrorUpdateTriggers.Add(this[I]);
						break;

					case 3:
						ErrorDeleteTriggers.Add(this[I]);
						break;

					// Same fan-out again, into all four error lists.
					case 4:
						ErrorInsertTriggers.Add(this[I]);
						ErrorUpdateTriggers.Add(this[I]);
						ErrorDeleteTriggers.Add(this[I]);
						ErrorLoadTriggers.Add(this[I]);
						break;

					case 5:
						ErrorLoadTriggers.Add(this[I]);
						break;
					}
					break;
				}
			}
		}
		/// <summary>
		/// Forces edbconfig's static constructor to run before this type is first used.
		/// </summary>
		static TEDBTriggers()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}
		/// <summary>
		/// The constructors pass straight through to the base. No derived list is created here;
		/// each one appears on first access to its property.
		/// </summary>
		public TEDBTriggers(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			: base(OwnerConfig, OwnerCatalog)
		{
		}
		public TEDBTriggers(TEDBConfig OwnerConfig)
			: base(OwnerConfig)
		{
		}
		public TEDBTriggers()
		{
		}
	}

	/// <summary>
	/// A derived list that SetupTriggerInformation fills with triggers held by a TEDBTriggers
	/// collection. It overrides the change hooks with empty bodies, so filling or clearing it does
	/// nothing further.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBReferencedTriggers : TEDBCatalogObjects
	{
		/// <summary>
		/// Follows the same pattern as MetaTEDBTriggers but has no table layout. Its xg overloads
		/// build and return TEDBReferencedTriggers instances typed as object.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaTEDBReferencedTriggers : TEDBCatalogObjects.eg
		{
			public static TEDBReferencedTriggers.MetaTEDBReferencedTriggers
				Instance;

			public MetaTEDBReferencedTriggers()
			{
				FInstanceTypeHandle = typeof(TEDBReferencedTriggers).TypeHandle;
				FClassParent = TEDBCatalogObjects.eg.aaw;
			}
			/// <summary>
			/// Sets the shared Instance before running the outer type's static constructor, which
			/// also runs edbconfig's.
			/// </summary>
			static MetaTEDBReferencedTriggers()
			{
				Instance = new TEDBReferencedTriggers.MetaTEDBReferencedTriggers();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBReferencedTriggers).TypeHandle);
			}
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object ga_xg_result;
				ga_xg_result = (object)new TEDBReferencedTriggers(OwnerConfig, OwnerCatalog);

				return ga_xg_result;
			}
			public override object xg(TEDBConfig OwnerConfig)
			{
				object ga_xg_result;
				ga_xg_result = (object)new TEDBReferencedTriggers(OwnerConfig);

				return ga_xg_result;
			}
			public virtual object xg()
			{
				object ga_xg_result;
				ga_xg_result = (object)new TEDBReferencedTriggers();

				return ga_xg_result;
			}
		}
		//
		// TEDBReferencedTriggers
		//

		//
		//  Property Methods
		//
		internal TEDBTrigger GetTrigger(int Index)
		{
			TEDBTrigger GetTrigger_result;
			// As in TEDBTriggers.GetTrigger, the direct cast throws for an entry that is not a
			// TEDBTrigger, and a null entry comes back as null.
			GetTrigger_result = (TEDBTrigger)Objects[Index] as TEDBTrigger;
			return GetTrigger_result;
		}

		/// <summary>
		/// Left empty, so whatever the base does in SetModified is skipped when these lists are
		/// cleared and refilled. They are rebuilt from the main trigger list rather than edited on
		/// their own.
		/// </summary>
		protected internal override void SetModified(bool Value)
		{
			// don't do anything...
		}
		/// <summary>
		/// One trigger object can sit in the main list and in up to four of these lists at once, as
		/// ActionType 4 shows. Returning false keeps these lists as holders of references rather
		/// than owners.
		/// </summary>
		protected internal override bool GetOwnsObjects()
		{
			bool GetOwnsObjects_result;
			GetOwnsObjects_result = false; // references triggers from the Triggers list, doesn't own them

			return GetOwnsObjects_result;
		}
		/// <summary>
		/// Left empty, unlike TEDBTriggers.ObjectsChanged, which rebuilds. Adding triggers to a
		/// derived list therefore never starts another rebuild.
		/// </summary>
		protected internal override void ObjectsChanged()
		{
			// don't do anything...
		}

		/// <summary>
		/// Triggers indexed property
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Trigger")]
		[System.ComponentModel.Browsable(false)]
		public TEDBTrigger this[int Index]
		{
			get
			{
				return GetTrigger(Index);
			}
		}

		/// <summary>
		/// Forces edbconfig's static constructor to run before this type is first used.
		/// </summary>
		static TEDBReferencedTriggers()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}
		/// <summary>
		/// The constructors pass straight through to the base, and the list starts empty until
		/// SetupTriggerInformation fills it.
		/// </summary>
		public TEDBReferencedTriggers(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			: base(OwnerConfig, OwnerCatalog)
		{
		}
		public TEDBReferencedTriggers(TEDBConfig OwnerConfig)
			: base(OwnerConfig)
		{
		}
		public TEDBReferencedTriggers()
		{
		}
	}

}
