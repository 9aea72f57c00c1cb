/*
 * Represents one column reference inside a constraint, stored as a column ID and resolved lazily
 * into a TEDBColumn from the table four Parent levels up. The ID is the persisted state: Save and
 * Load write and read it after the base data, Assign copies it, and Compare matches either the IDs
 * or the resolved names. Dependency hooks add the object two Parent levels up to the dependencies
 * of the referenced column, and rewrite the stored ID when that column is renumbered.
 * ResetReferences drops the cached column so the next access resolves it again.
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
	public class TEDBConstraintColumn : TEDBCatalogObject
	{
		/// <summary>
		/// Cached result of resolving FColumnID; null until GetColumn runs, and cleared by
		/// ResetReferences.
		/// </summary>
		internal TEDBColumn FColumn;

		internal int FColumnID;

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaClass : TEDBCatalogObject.fc
		{
			public static TEDBConstraintColumn.MetaClass Instance;

			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TEDBConstraintColumn).TypeHandle;
				this.FClassParent = TEDBCatalogObject.fc.abs;
			}

			static MetaClass()
			{
				TEDBConstraintColumn.MetaClass.Instance = new TEDBConstraintColumn.MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBConstraintColumn).TypeHandle);
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBConstraintColumn(OwnerConfig, OwnerCatalog);
				return result;
			}
		}

		[Browsable(false)]
		public TEDBColumn Column
		{
			get
			{
				TEDBColumn result = this.GetColumn();
				return result;
			}
			set
			{
				this.SetColumn(value);
			}
		}

		/// <summary>
		/// Looks the column up by ID only on a cache miss, so changes to the table's columns are
		/// seen only after ResetReferences.
		/// </summary>
		internal TEDBColumn GetColumn()
		{
			if (this.FColumn == null)
			{
				this.FColumn = (this.Parent.Parent.Parent.Parent as TEDBBaseTable).Columns.FindByID(this.FColumnID, true) as TEDBColumn;
			}
			TEDBColumn result = this.FColumn;
			return result;
		}

		/// <summary>
		/// Marks the object modified only when the ID changes; setting a column with ID 7 while
		/// FColumnID is already 7 just refreshes the cache.
		/// </summary>
		internal void SetColumn(TEDBColumn Value)
		{
			this.FColumn = Value;
			if (this.FColumn.ID != this.FColumnID)
			{
				this.FColumnID = this.FColumn.ID;
				this.Modified = true;
			}
		}

		protected internal int ColumnID
		{
			get
			{
				int result = this.FColumnID;
				return result;
			}
		}

		/// <summary>
		/// Falls back to an empty string when no column resolves; a name of its own is not required
		/// for this object.
		/// </summary>
		protected internal override string GetName()
		{
			string result;
			if (this.Column != null)
			{
				result = this.Column.Name;
			}
			else
			{
				result = "";
			}
			return result;
		}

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

		protected internal virtual void BlobColumnError()
		{
			this.ValidateError(edbstring.FormatString("The BLOB column %s cannot be used in a constraint", new string[]
			{
				this.Column.Name
			}), 0, 0);
		}

		protected internal override void ResetReferences()
		{
			base.ResetReferences();
			this.FColumn = null;
		}

		protected internal override TEDBConfigObject GetDependencyParentObject()
		{
			TEDBConfigObject result = this.Parent.Parent.DependencyParentObject;
			return result;
		}

		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			if (TargetObject is TEDBColumn && this.FColumnID == TargetObject.ID)
			{
				TargetObject.Dependencies.Add(this.Parent.Parent);
			}
		}

		/// <summary>
		/// Only the stored ID is rewritten; the cached FColumn stays as it is.
		/// </summary>
		protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID)
		{
			if (TargetObject is TEDBColumn && this.FColumnID == TargetObject.ID)
			{
				this.FColumnID = NewID;
			}
		}

		/// <summary>
		/// Forces the edbconfig unit's static initialization before this class is first used.
		/// </summary>
		static TEDBConstraintColumn()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		public TEDBConstraintColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
		}

		public override void Assign(TEDBConfigObject FromObject, [Optional, DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBConstraintColumn)
			{
				this.FColumnID = (FromObject as TEDBConstraintColumn).FColumnID;
			}
		}

		/// <summary>
		/// Example: two entries on columns named Amount with IDs 5 and 8 differ when CompareID is
		/// true and match when it is false; any other object type gives false.
		/// </summary>
		public override bool Compare(TEDBConfigObject ObjectToCompare, [Optional, DefaultParameterValue(true)] bool CompareID)
		{
			bool result = false;
			if (ObjectToCompare is TEDBConstraintColumn)
			{
				result = true;
				if ((CompareID && this.FColumnID != (ObjectToCompare as TEDBConstraintColumn).FColumnID) || (!CompareID && !edbstring.SameString(this.Column.Name, (ObjectToCompare as TEDBConstraintColumn).Column.Name)))
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// The ID goes after the base data, which is the order Load reads it back in.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream, [Optional, DefaultParameterValue(false)] bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			Stream.WriteInteger(this.FColumnID);
		}

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			this.FColumnID = Stream.ReadInteger();
		}

		/// <summary>
		/// After the base checks pass, a referenced column with data type 3 is rejected through
		/// BlobColumnError.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			if (this.Column.DataType == 3)
			{
				this.BlobColumnError();
			}
		}

		public override string GetCreateSQL([Optional, DefaultParameterValue(true)] bool IncludeDependentObjects, [Optional, DefaultParameterValue(false)] bool DependentObjectsOnly, [Optional, DefaultParameterValue(false)] bool Restricted)
		{
			string result = edbstring.QuotedString(this.Column.Name, '"');
			return result;
		}
	}
}
