/*
 * Stores three 64-bit values (begin offset, end offset and byte length) in internal fields that
 * the properties read and write directly, with no checks. Nothing keeps the length equal to end
 * minus begin, so callers must set all three consistently. The object-style methods forward to
 * TObjectHelper: instance members pass this, and class-level members pass a dc class reference as
 * Self. The nested dc type records TEDBFileLock's type handle and makes new instances through xg.
 * The static constructors make sure the edbfilemgr unit's class constructor runs before either
 * type is first used.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using System.ComponentModel;


namespace Evberel.TelriTia.Data.Engine
{
	#region TEDBFileLock

	[TUnitName("Evberel.TelriTia.Data.Engine.edbfilemgr")]
	public class TEDBFileLock
	{
		/// <summary>
		/// Internal, so code in this assembly can set the offsets without the properties; a lock
		/// built with the parameterless constructor starts with all three at zero.
		/// </summary>
		internal long FBeginOffset;
		internal long FEndOffset;
		internal long FByteLength;

		[Browsable(false)]
		public long BeginOffset
		{
			get { return FBeginOffset; }
			set { FBeginOffset = value; }
		}

		[Browsable(false)]
		public long EndOffset
		{
			get { return FEndOffset; }
			set { FEndOffset = value; }
		}

		[Browsable(false)]
		public long ByteLength
		{
			get { return FByteLength; }
			set { FByteLength = value; }
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		/// <summary>
		/// Static methods marked with TMethod take the class reference as Self instead of an
		/// instance, so they can be called without creating an object.
		/// </summary>
		[TMethod(4u)]
		public static string ClassName(TEDBFileLock.dc Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(TEDBFileLock.dc Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBFileLock.dc Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(TEDBFileLock.dc Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(TEDBFileLock.dc Self, Borland.Delphi.g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static MemberInfo MethodAddress(TEDBFileLock.dc Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(TEDBFileLock.dc Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		public TEDBFileLock()
		{
		}

		/// <summary>
		/// Its instance type handle points to TEDBFileLock, so class-level calls made through a dc
		/// resolve to this type.
		/// </summary>
		[ComVisible(false), CLSCompliant(false)]
		public class dc : Borland.Delphi.g
		{
			public static TEDBFileLock.dc zt;

			public dc() : base()
			{
				FInstanceTypeHandle = typeof(TEDBFileLock).TypeHandle;
			}

			static dc()
			{
				// zt is created once, before any other use of dc. The next line then forces
				// TEDBFileLock's own static constructor, and through it edbfilemgr's.
				zt = new TEDBFileLock.dc();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBFileLock).TypeHandle);
			}

			/// <summary>
			/// Virtual, so a derived class reference can return its own type; here it always builds
			/// a fresh TEDBFileLock with zero offsets.
			/// </summary>
			public virtual object xg()
			{
				return new TEDBFileLock();
			}
		}

		static TEDBFileLock()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbfilemgr).TypeHandle);
		}
	}

	#endregion TEDBFileLock
}
