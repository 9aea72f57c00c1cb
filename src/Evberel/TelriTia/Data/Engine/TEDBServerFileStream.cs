/*
 * Supplies the server-side file stream type, which adds nothing to TEDBFileStream beyond its own
 * type identity, along with a nested ClassType that lets code holding a class reference construct
 * it. Both static constructors make the edbserver unit initialize first, and ClassType's static
 * constructor also builds its singleton Class and triggers the stream's own static constructor.
 */
using System;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
	public class TEDBServerFileStream : TEDBFileStream
	{
		static TEDBServerFileStream()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
		}
		public TEDBServerFileStream(TEDBFile FileToUse) : base(FileToUse)
		{
		}
		[ComVisible(false), CLSCompliant(false)]
		public new class ClassType : TEDBFileStream.ClassType
		{
			public new static ClassType Class;
			public ClassType() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerFileStream).TypeHandle;
				FClassParent = TEDBFileStream.ClassType.Class;
			}
			static ClassType()
			{
				Class = new ClassType();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerFileStream).TypeHandle);
			}
			/// <summary>
			/// Factory reached through a ClassType reference; it returns the new stream as object,
			/// so callers must cast it.
			/// </summary>
			public override object Create(TEDBFile FileToUse)
			{
				object result = new TEDBServerFileStream(FileToUse);
				return result;
			}
		}
	}
}
