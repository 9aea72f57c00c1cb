/*
 * Server-side cursor over an indexed local table. Both blob overrides only call the base versions
 * with the same arguments, so reading and writing blob data behaves exactly as in
 * TEDBIndexedLocalCursor. ClassType is its class reference, and its xg override constructs this
 * cursor from the same arguments. The static constructors make the edbserver unit initialize
 * first.
 */
using System;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
	public class TEDBServerLocalCursor : TEDBIndexedLocalCursor
	{
		protected internal override void ReadBlobStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress)
		{
			base.ReadBlobStream(RowVersion, BlockNumber, BlobStream, Decompress);
		}
		/// <summary>
		/// BlockNumber and CompressedSize are passed by ref, so any values the base sets reach the
		/// caller.
		/// </summary>
		protected internal override void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize)
		{
			base.WriteBlobStream(RowVersion, ref BlockNumber, BlobStream, BlobCompression, ref CompressedSize);
		}
		static TEDBServerLocalCursor()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
		}
		public TEDBServerLocalCursor(TEDBVirtualTableManager TableManagerToUse, [In] string CursorName, [Optional, DefaultParameterValue(false)] bool OpenReadOnly, [Optional, DefaultParameterValue(false)] bool OpenExclusive) : base(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive)
		{
		}
		[ComVisible(false), CLSCompliant(false)]
		public new class ClassType : TEDBIndexedLocalCursor.ow
		{
			public new static ClassType Class;
			public ClassType() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerLocalCursor).TypeHandle;
				FClassParent = TEDBIndexedLocalCursor.ow.ali;
			}
			static ClassType()
			{
				Class = new ClassType();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerLocalCursor).TypeHandle);
			}
			/// <summary>
			/// Both optional flags default to false, so a cursor made this way is neither read-only
			/// nor exclusive unless the caller asks for it.
			/// </summary>
			public override object xg(TEDBVirtualTableManager TableManagerToUse, [In] string CursorName, [Optional, DefaultParameterValue(false)] bool OpenReadOnly, [Optional, DefaultParameterValue(false)] bool OpenExclusive)
			{
				object result = new TEDBServerLocalCursor(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive);
				return result;
			}
		}
	}
}
