// Replacement of the Delphi runtime library piece: the attributes the converted code carries, written from the callers.
using System;

namespace Borland.Delphi
{
	/// <summary>Names the Delphi unit a converted class came from.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class TUnitNameAttribute : Attribute
	{
		public TUnitNameAttribute(string UnitName)
		{
		}
	}

	/// <summary>Kind of a converted method; callers use the value 4 (or the names below) for class methods.</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
	public sealed class TMethodAttribute : Attribute
	{
		public TMethodAttribute(uint Kind)
		{
		}

		public TMethodAttribute(MethodKind Kind) : this((uint)Kind) { }

		public TMethodAttribute(TMethodKind Kind) : this((uint)Kind) { }

		public TMethodAttribute(TMemberAttributes Kind) : this((uint)Kind) { }

		public TMethodAttribute(TMethodImplementationFlags Kind) : this((uint)Kind) { }

		public TMethodAttribute(TMethodSignature Kind) : this((uint)Kind) { }
	}

	public enum MethodKind : uint
	{
		ClassMethod = 4,
		vmtClassMethod = 4
	}

	public enum TMethodKind : uint
	{
		mkClassProcedure = 4,
		mkSSMethod = 4
	}

	public enum TMemberAttributes : uint
	{
		naVirtual = 4
	}

	public enum TMethodImplementationFlags : uint
	{
		Overload = 4
	}

	public enum TMethodSignature : uint
	{
		msInvoke = 4
	}

	/// <summary>Names the Delphi type a parameter, field or result was declared with.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	public sealed class TAliasTypeAttribute : Attribute
	{
		public TAliasTypeAttribute(Type AliasType)
		{
		}
	}

	/// <summary>Names the element (enumeration) type of a set emulated as a flags enum.</summary>
	[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class TSetElementTypeAttribute : Attribute
	{
		public TSetElementTypeAttribute(Type ElementType)
		{
		}
	}

	/// <summary>Marks a real number that Delphi declared as Extended (held here as double).</summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public sealed class ExtendedAttribute : Attribute
	{
	}

	/// <summary>Marks an IntPtr that Delphi declared as THandle (an operating system handle).</summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public sealed class THandleAttribute : Attribute
	{
	}
}
