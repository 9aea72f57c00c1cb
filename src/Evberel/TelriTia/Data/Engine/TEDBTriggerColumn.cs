/*
 * Represents one column reference inside the catalog object tree. Only the column's integer ID is
 * stored; the TEDBColumn itself is found on demand in the TEDBVirtualTable four parent levels up.
 * That ID is what gets saved, loaded, copied and compared. ResetReferences drops the cached
 * column, so the next access looks it up again. Dependency hooks register the grandparent object
 * as dependent on the matching column and rewrite the stored ID when that column is renumbered.
 * The nested gd class creates instances for a given config and catalog.
 */
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBTriggerColumn : TEDBCatalogObject
	{
		internal TEDBColumn FColumn;
		internal int FColumnID;

		internal TEDBColumn GetColumn()
		{
			if (FColumn == null)
			{
				// The result is cached in FColumn; if the lookup finds nothing, FColumn stays null
				// and the lookup runs again on the next call.
				FColumn = (this.Parent.Parent.Parent.Parent as TEDBVirtualTable).Columns.FindByID(FColumnID, true) as TEDBColumn;
			}
			return FColumn;
		}

		internal void SetColumn(TEDBColumn Value)
		{
			FColumn = Value;
			// Modified is set only when the ID actually changes, so assigning the same column
			// again leaves the object unmodified.
			if (FColumn.ID != FColumnID)
			{
				FColumnID = FColumn.ID;
				this.Modified = true;
			}
		}

		protected internal int ColumnID
		{
			get
			{
				return FColumnID;
			}
		}

		protected internal override string GetTypeName()
		{
			return "trigger column";
		}

		protected internal override bool GetNameRequired()
		{
			return false;
		}

		protected internal override void ResetReferences()
		{
			base.ResetReferences();
			FColumn = null;
		}

		protected internal override TEDBConfigObject GetDependencyParentObject()
		{
			return Parent.Parent.DependencyParentObject;
		}

		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			if ((TargetObject is TEDBColumn)
			  && (FColumnID == TargetObject.ID))
			{
				// The grandparent (Parent.Parent), not this object, is what gets recorded as
				// depending on the column.
				TargetObject.Dependencies.Add(Parent.Parent);
			}
		}

		protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID)
		{
			if ((TargetObject is TEDBColumn)
			  && (FColumnID == TargetObject.ID))
			{
				// This keeps the reference pointing at the renumbered column; the cached FColumn
				// is not touched here.
				FColumnID = NewID;
			}
		}

		[Browsable(false)]
		public TEDBColumn Column
		{
			get
			{
				return GetColumn();
			}
			set
			{
				SetColumn(value);
			}
		}

		public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBTriggerColumn)
			{
				FColumnID = (FromObject as TEDBTriggerColumn).FColumnID;
			}
		}

		public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] bool CompareID)
		{
			bool Result = false;
			if (ObjectToCompare is TEDBTriggerColumn)
			{
				Result = true;
				// With CompareID the stored column IDs must match; without it, the resolved
				// columns' names are compared with SameString.
				if ((CompareID
					&& (FColumnID != (ObjectToCompare as TEDBTriggerColumn).FColumnID))
				  || (!CompareID
					&& !edbstring.SameString(this.Column.Name, (ObjectToCompare as TEDBTriggerColumn).Column.Name)))
				{
					Result = false;
				}
			}
			return Result;
		}

		public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			// The column ID follows the base fields in the stream; Load reads it back in the same
			// order.
			Stream.WriteInteger(FColumnID);
		}

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FColumnID = Stream.ReadInteger();
		}

		public override void Validate()
		{
			base.Validate();
		}

		public override string GetCreateSQL([DefaultParameterValue(true)] bool IncludeDependentObjects, [DefaultParameterValue(false)] bool DependentObjectsOnly, [DefaultParameterValue(false)] bool Restricted)
		{
			// The output is only the column name in double quotes, so a column named Amount yields
			// "Amount".
			string Result = edbstring.QuotedString(Column.Name, '\"');
			return Result;
		}

		public TEDBTriggerColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public new class gd
		  : TEDBCatalogObject.fc
		{
			public static TEDBTriggerColumn.gd act = new TEDBTriggerColumn.gd();

			public gd()
			{
				FInstanceTypeHandle = typeof(TEDBTriggerColumn).TypeHandle;
				FClassParent = TEDBCatalogObject.fc.abs;
			}

			// override
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Result = new TEDBTriggerColumn(OwnerConfig, OwnerCatalog);
				return Result;
			}
		}
	}
}
