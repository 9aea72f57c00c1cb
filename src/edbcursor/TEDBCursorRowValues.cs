/*
 * Row values whose column list and blob storage come through the owning row's cursor. GetColumns
 * returns the cursor's Columns. Blob reads add the row's current Version, and blob writes hand the
 * caller's version straight to the cursor. TEDBCursorRow builds this with its own raw stream and
 * header size, then calls CreateValueObjects.
 */
using Borland.Delphi;
using edbcommon;
using edbconfig;
using edbrow;
using System;
using System.ComponentModel;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace edbcursor
{
	[Borland.Delphi.TUnitName("edbcursor")]
	public class TEDBCursorRowValues : TEDBRowValues
	{
		[ComVisible(false), CLSCompliant(false)]
		public class MetaTEDBCursorRowValues : TEDBRowValues.dr
		{
			public static TEDBCursorRowValues.MetaTEDBCursorRowValues Instance;

			public MetaTEDBCursorRowValues()
			  : base()
			{
				FInstanceTypeHandle = typeof(TEDBCursorRowValues).TypeHandle;
				FClassParent = TEDBRowValues.dr.wd;
			}

			static MetaTEDBCursorRowValues()
			{
				TEDBCursorRowValues.MetaTEDBCursorRowValues.Instance = new TEDBCursorRowValues.MetaTEDBCursorRowValues();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorRowValues).TypeHandle);
			}

			public virtual object sp(TEDBCursorRow OwnerRow, TEDBMemoryStream RawStreamToUse, int RowHeaderSize)
			{
				object Result = (object)new TEDBCursorRowValues(OwnerRow, RawStreamToUse, RowHeaderSize);
				return Result;
			}

			public override object sp(TEDBMemoryStream RawStreamToUse, int HeaderSize)
			{
				object Result = (object)new TEDBCursorRowValues(RawStreamToUse, HeaderSize);
				return Result;
			}

			public override object sp()
			{
				object Result = (object)new TEDBCursorRowValues();
				return Result;
			}
		}

		/// <summary>
		/// Back-reference to the row. Only the three-argument constructor sets it; after the other
		/// constructors it stays null, which leaves GetColumns and the blob calls without a row.
		/// </summary>
		internal TEDBCursorRow FCursorRow;

		protected internal override TEDBColumns GetColumns()
		{
			TEDBColumns Result = this.FCursorRow.Cursor.Columns;
			return Result;
		}

		/// <summary>
		/// Reads with the row's Version at the moment of the call, so Version must already be
		/// loaded or assigned.
		/// </summary>
		protected internal override void ReadBlobStream(int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress)
		{
			this.FCursorRow.Cursor.ReadBlobStream(this.FCursorRow.Version, BlockNumber, BlobStream, Decompress);
		}

		/// <summary>
		/// BlockNumber and CompressedSize come back from the cursor's write through the ref
		/// parameters.
		/// </summary>
		protected internal override void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize)
		{
			this.FCursorRow.Cursor.WriteBlobStream(RowVersion, ref BlockNumber, BlobStream, BlobCompression, ref CompressedSize);
		}

		/// <summary>
		/// FCursorRow is set after the base constructor runs. TEDBCursorRow calls
		/// CreateValueObjects only after this constructor returns, so the columns are reachable by
		/// then.
		/// </summary>
		public TEDBCursorRowValues(TEDBCursorRow OwnerRow, TEDBMemoryStream RawStreamToUse, int RowHeaderSize)
		  : base(RawStreamToUse, RowHeaderSize)
		{
			this.FCursorRow = OwnerRow;
		}

		[Browsable(false)]
		public TEDBCursorRow CursorRow
		{
			get
			{
				TEDBCursorRow Result = this.FCursorRow;
				return Result;
			}
		}

		static TEDBCursorRowValues()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcursor).TypeHandle);
		}

		public TEDBCursorRowValues(TEDBMemoryStream RawStreamToUse, int HeaderSize)
		  : base(RawStreamToUse, HeaderSize)
		{
		}

		public TEDBCursorRowValues()
		{
		}
	}
}
