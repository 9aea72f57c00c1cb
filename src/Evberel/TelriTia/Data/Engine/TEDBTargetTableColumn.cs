/*
 * Represents one column of the table a constraint refers to, keeping the column's ID as the
 * persisted state. That ID is resolved lazily against the TargetTable of the TEDBConstraint two
 * Parent levels up. Save, Load and Assign carry only that ID beyond the base data, and Compare
 * matches either the IDs or the resolved names, depending on CompareID. The dependency hooks make
 * a matching target column list the constraint as a dependent, and rewrite the stored ID when that
 * column is renumbered. ResetReferences clears the cached column so the next access looks it up
 * again.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBTargetTableColumn : TEDBCatalogObject
	{
		/// <summary>
		/// Cache for the resolved target column; null until the first lookup and again after
		/// ResetReferences.
		/// </summary>
		internal TEDBColumn FTargetColumn;

		internal int FTargetColumnID;

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBCatalogObject.fc
		{
			public static TEDBTargetTableColumn.MetaClass Instance;

			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TEDBTargetTableColumn).TypeHandle;
				this.FClassParent = TEDBCatalogObject.fc.abs;
			}

			static MetaClass()
			{
				TEDBTargetTableColumn.MetaClass.Instance = new TEDBTargetTableColumn.MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBTargetTableColumn).TypeHandle);
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBTargetTableColumn(OwnerConfig, OwnerCatalog);
				return result;
			}
		}

		[Browsable(false)]
		public TEDBColumn TargetColumn
		{
			get
			{
				TEDBColumn result = this.GetTargetColumn();
				return result;
			}
			set
			{
				this.SetTargetColumn(value);
			}
		}

		internal TEDBColumn GetTargetColumn()
		{
			// The lookup runs against the constraint's target table, not the table that owns the
			// constraint, and only when the cache is empty.
			if (this.FTargetColumn == null)
			{
				this.FTargetColumn = (this.Parent.Parent as TEDBConstraint).TargetTable.Columns.FindByID(this.FTargetColumnID, true) as TEDBColumn;
			}
			TEDBColumn result = this.FTargetColumn;
			return result;
		}

		/// <summary>
		/// Example: assigning a column with ID 12 while FTargetColumnID is 4 stores 12 and sets
		/// Modified; assigning ID 4 instead changes nothing but the cache.
		/// </summary>
		internal void SetTargetColumn(TEDBColumn Value)
		{
			this.FTargetColumn = Value;
			if (this.FTargetColumn.ID != this.FTargetColumnID)
			{
				this.FTargetColumnID = this.FTargetColumn.ID;
				this.Modified = true;
			}
		}

		protected internal int TargetColumnID
		{
			get
			{
				int result = this.FTargetColumnID;
				return result;
			}
		}

		/// <summary>
		/// Reports the same type name as TEDBConstraintColumn.
		/// </summary>
		protected internal override string GetTypeName()
		{
			string result = "constraint column";
			return result;
		}

		protected internal override bool GetNameRequired()
		{
			bool result = false;
			return result;
		}

		protected internal override void ResetReferences()
		{
			base.ResetReferences();
			this.FTargetColumn = null;
		}

		protected internal override TEDBConfigObject GetDependencyParentObject()
		{
			TEDBConfigObject result = this.Parent.Parent.DependencyParentObject;
			return result;
		}

		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			if (TargetObject is TEDBColumn && this.FTargetColumnID == TargetObject.ID)
			{
				TargetObject.Dependencies.Add(this.Parent.Parent);
			}
		}

		/// <summary>
		/// Changes only the ID; the cached FTargetColumn is kept.
		/// </summary>
		protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID)
		{
			if (TargetObject is TEDBColumn && this.FTargetColumnID == TargetObject.ID)
			{
				this.FTargetColumnID = NewID;
			}
		}

		static TEDBTargetTableColumn()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		public TEDBTargetTableColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}

		public override void Assign(TEDBConfigObject FromObject, [Optional, DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBTargetTableColumn)
			{
				this.FTargetColumnID = (FromObject as TEDBTargetTableColumn).FTargetColumnID;
			}
		}

		public override bool Compare(TEDBConfigObject ObjectToCompare, [Optional, DefaultParameterValue(true)] bool CompareID)
		{
			bool result = false;
			if (ObjectToCompare is TEDBTargetTableColumn)
			{
				result = true;
				// With CompareID false, the names of both resolved target columns are compared
				// through SameString instead of the IDs.
				if ((CompareID && this.FTargetColumnID != (ObjectToCompare as TEDBTargetTableColumn).FTargetColumnID) || (!CompareID && !edbstring.SameString(this.TargetColumn.Name, (ObjectToCompare as TEDBTargetTableColumn).TargetColumn.Name)))
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Order matters: Load reads the ID back straight after the base data.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream, [Optional, DefaultParameterValue(false)] bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			Stream.WriteInteger(this.FTargetColumnID);
		}

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			this.FTargetColumnID = Stream.ReadInteger();
		}

		/// <summary>
		/// Emits the target column's name, quoted with the double-quote character, for the list of
		/// referenced columns.
		/// </summary>
		public override string GetCreateSQL([Optional, DefaultParameterValue(true)] bool IncludeDependentObjects, [Optional, DefaultParameterValue(false)] bool DependentObjectsOnly, [Optional, DefaultParameterValue(false)] bool Restricted)
		{
			string result = edbstring.QuotedString(this.TargetColumn.Name, '"');
			return result;
		}
	}
}
