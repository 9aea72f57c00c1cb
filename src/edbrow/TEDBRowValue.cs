/*
 * Ties a database value to one column position inside an owning TEDBRowValues list, so the value
 * takes its type, scale and collation from that column and can reach its sibling values. Bind
 * copies the column's attributes and clears the modified flag, Unbind sets the position to -1, and
 * Column looks the column up again through the owner's Columns list on every read. For
 * non-assignment cases the truncation, range and conversion errors throw an EEDBException with
 * code 1011 that names the column. Modified state itself lives in subclasses behind the abstract
 * GetModified and SetModified, and Reset moves it into LastModified.
 */
using System;
using Borland.Delphi;
namespace edbrow
{
	[TUnitName("edbrow")]
	public abstract class TEDBRowValue : edbvalue.TEDBValue
	{
		[System.Runtime.InteropServices.ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBRowValueMeta : edbvalue.TEDBValue.dl
		{
			public TEDBRowValueMeta()
			{
				FInstanceTypeHandle = typeof(TEDBRowValue).TypeHandle;
				FClassParent = edbvalue.TEDBValue.dl.vy;
			}
			public static TEDBRowValue.TEDBRowValueMeta Instance;
			/// <summary>
			/// Creates the shared Instance, then forces TEDBRowValue's static constructor to run,
			/// which in turn runs the edbrow unit class constructor.
			/// </summary>
			static TEDBRowValueMeta()
			{
				Instance = new TEDBRowValue.TEDBRowValueMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRowValue).TypeHandle);
			}
			public override System.Object sp(TEDBRowValues Owner)
			{
				System.Object result = null;
				result = null;
				return result;
			}
			public override System.Object sp()
			{
				System.Object result = null;
				result = null;
				return result;
			}
		}
		/// <summary>
		/// Index of the bound column in both FRowValues.Columns and FRowValues.Items; Unbind sets
		/// it to -1.
		/// </summary>
		internal int FRowBindPosition;
		/// <summary>
		/// Collation of the bound column, kept so ResetCollation can restore it after Collation has
		/// been changed.
		/// </summary>
		internal int FRowBindCollation;
		internal TEDBRowValues FRowValues;
		/// <summary>
		/// Modified as it stood at the last Reset call.
		/// </summary>
		internal bool FLastModified;
		/// <summary>
		/// Any exception from the lookup is stored in the runtime's exception slot and turned into
		/// the binding error, which the base BindingError throws with code 800, so the null result
		/// is returned only if an override of BindingError does not throw.
		/// </summary>
		internal edbconfig.TEDBColumn GetColumn()
		{
			edbconfig.TEDBColumn result;
			try
			{
				result = FRowValues.Columns[FRowBindPosition];
			}
			catch (Exception E)
			{
				object ExceptionObject = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) E).WrappedException : E;
				Borland.Delphi.Units.System.ahy = ExceptionObject;
				result = null;
				BindingError();
				Borland.Delphi.Units.System.ahy = null;
			}
			return result;
		} // GetColumn
		protected internal abstract edbcommon.TEDBMemoryStream GetBlobStream();
		protected internal abstract bool GetModified();
		protected internal abstract void SetModified(bool Value);
		/// <summary>
		/// True at once when the column references functions; otherwise true as soon as one
		/// referenced column's row value, found in FRowValues.Items by that column's Position,
		/// reports Modified. A column with no referenced columns and no function references gives
		/// false.
		/// </summary>
		internal bool GetReferencedColumnsModified()
		{
			var result = default(bool);
			edbconfig.TEDBColumn Column;
			result = false;
			Column = this.Column;
			if (Column.ReferencesFunctions)
			{
				result = true;
			}
			else
			{
				var loopTo = Column.ReferencedColumns.Count - 1;
				for (int i = 0; i <= loopTo; i++)
				{
					if ((FRowValues.Items[Column.ReferencedColumns[i].Position] as TEDBRowValue).Modified)
					{
						result = true;
						break;
					}
				} // for
			} // if
			return result;
		} // GetReferencedColumnsModified
		/// <summary>
		/// With Assignment set, the base handling applies; otherwise the error is raised against
		/// the column. Building the message reads Column, so a failed column lookup raises the
		/// binding error instead.
		/// </summary>
		protected internal override void TruncationError(string ErrorValue, bool Assignment = false)
		{
			if (Assignment)
			{
				base.TruncationError(ErrorValue, Assignment);
				return;
			}
			else
			{
				throw(new edberror.EEDBException(1011, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[]{"column", Column.Name, "The value was truncated"})));
			}
		} // TruncationError
		protected internal override void RangeError(string ErrorValue, bool Assignment = false)
		{
			if (Assignment)
			{
				base.RangeError(ErrorValue, Assignment);
				return;
			}
			else
			{
				throw(new edberror.EEDBException(1011, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[]{"column", Column.Name, edbstring.Units.edbstring.FormatString("The value is out of the range of permissible values for the %s type", new string[]{edbtypefunc.Units.edbtypefunc.DataTypeToString(DataType, SubType)})})));
			}
		} // RangeError
		protected internal override void ConversionError(string ErrorValue, bool Assignment = false)
		{
			if (Assignment)
			{
				base.ConversionError(ErrorValue, Assignment);
				return;
			}
			else
			{
				throw(new edberror.EEDBException(1011, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[]{"column", Column.Name, "A conversion error occurred"})));
			}
		} // ConversionError
		protected internal virtual void BindingError()
		{
			throw(new edberror.EEDBException(800, "A row binding error occurred"));
		} // BindingError
		/// <summary>
		/// Stores Owner, whose Columns and Items lists Column and GetReferencedColumnsModified
		/// index into; Bind supplies the position.
		/// </summary>
		public TEDBRowValue(TEDBRowValues Owner)
		{
			FRowValues = Owner;
		} // Create
		public TEDBRowValue()
		{
		}
		/// <summary>
		/// Unbind runs before the base dispose, so the position is -1 afterwards.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				Unbind();
				base.Dispose();
				Disposed_ = true;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBRowValues RowValues
		{
			get
			{
				TEDBRowValues result;
				result = FRowValues;
				return result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public edbconfig.TEDBColumn Column
		{
			get
			{
				edbconfig.TEDBColumn result;
				result = GetColumn();
				return result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public edbcommon.TEDBMemoryStream BlobStream
		{
			get
			{
				edbcommon.TEDBMemoryStream result;
				result = GetBlobStream();
				return result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public bool Modified
		{
			get
			{
				bool result;
				result = GetModified();
				return result;
			}
			set
			{
				SetModified(value);
			}
		}
		[System.ComponentModel.Browsable(false)]
		public bool ReferencedColumnsModified
		{
			get
			{
				bool result;
				result = GetReferencedColumnsModified();
				return result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public bool LastModified
		{
			get
			{
				bool result;
				result = FLastModified;
				return result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int RowBindPosition
		{
			get
			{
				int result;
				result = FRowBindPosition;
				return result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int RowBindCollation
		{
			get
			{
				int result;
				result = FRowBindCollation;
				return result;
			}
		}
		/// <summary>
		/// DataType is set before SubType, Scale and Collation because setters can depend on the
		/// current type, as the contained value's SubType, Scale and Collation setters do. Modified
		/// is cleared last, so binding itself never counts as a change.
		/// </summary>
		public virtual void Bind(edbconfig.TEDBColumn BindToColumn)
		{
			FRowBindPosition = BindToColumn.Position;
			FRowBindCollation = BindToColumn.Collation;
			DataType = BindToColumn.DataType;
			SubType = BindToColumn.SubType;
			Scale = BindToColumn.Scale;
			Collation = BindToColumn.Collation;
			Modified = false;
		} // Bind
		/// <summary>
		/// FRowValues is kept, so the value can be bound again to another column of the same owner.
		/// </summary>
		public virtual void Unbind()
		{
			FRowBindPosition = -1;
			FRowBindCollation = 0;
		} // Unbind
		public void ResetCollation()
		{
			Collation = FRowBindCollation;
		} // ResetCollation
		/// <summary>
		/// FLastModified must read Modified before it is cleared, or it would always end up false.
		/// </summary>
		public virtual void Reset()
		{
			FLastModified = Modified;
			Modified = false;
		} // Reset
		public virtual void LoadBlobStream()
		{
		} // LoadBlobStream
		public virtual void SaveBlobStream(int RowVersion)
		{
		} // SaveBlobStream
		static TEDBRowValue()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbrow.Units.edbrow).TypeHandle);
		}
	} // TEDBRowValue
} // edbrow
