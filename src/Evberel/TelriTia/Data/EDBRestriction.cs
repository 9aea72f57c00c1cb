/*
 * Holds one restriction of a schema table: the Name a caller sees, a DefaultValue, and the
 * InternalName of the column it filters. EDBSchemaTable.AddRestriction creates these in order, and
 * GetCommandText reads InternalName to build each WHERE term. Outside this assembly an instance
 * cannot be changed once constructed, since only read-only properties are public. The remaining
 * methods forward freeing, class-information and dispatch calls to TObjectHelper, and the nested
 * meta class offers a CreateInstance that runs the same constructor.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data
{
	[TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBRestriction
	{
		internal string _Name;
		internal string _DefaultValue;
		/// <summary>
		/// Written verbatim into the SQL built by GetCommandText, where it is not quoted, so it has
		/// to be usable there as a column name as it stands.
		/// </summary>
		internal string _InternalName;

		#region EDBRestriction.Create
		/// <summary>
		/// Stores the three strings exactly as given; null is not checked here.
		/// </summary>
		public EDBRestriction(
			[In] string RestrictionName,
			[In] string RestrictionDefaultValue,
			[In] string RestrictionInternalName)
		{
			_Name = RestrictionName;
			_DefaultValue = RestrictionDefaultValue;
			_InternalName = RestrictionInternalName;
		}
		#endregion EDBRestriction.Create

		// READ-ONLY PROPERTIES

		[Browsable(false)]
		public string Name
		{
			get
			{
				string Result = _Name;
				return Result;
			}
		}

		[Browsable(false)]
		public string DefaultValue
		{
			get
			{
				string Result = _DefaultValue;
				return Result;
			}
		}

		[Browsable(false)]
		public string InternalName
		{
			get
			{
				string Result = _InternalName;
				return Result;
			}
		}

		/// <summary>
		/// Only forwards to TObjectHelper.Free; the class holds nothing but three strings.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		/// <summary>
		/// These static class methods take the meta instance rather than an object and hand it
		/// straight to TObjectHelper.
		/// </summary>
		[TMethod(MethodKind.vmtClassMethod)]
		public static string ClassName(EDBRestrictionMeta Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static bool ClassNameIs(EDBRestrictionMeta Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(EDBRestrictionMeta Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static Type ClassInfo(EDBRestrictionMeta Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static bool InheritsFrom(EDBRestrictionMeta Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static System.Reflection.MemberInfo MethodAddress(EDBRestrictionMeta Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static string MethodName(EDBRestrictionMeta Self, System.Reflection.MemberInfo ACode)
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

		#region Constructors (non Delphi)
		[CLSCompliant(false), ComVisible(false)]
		public class EDBRestrictionMeta: g
		{
			public static EDBRestrictionMeta ClassInstance;

			public EDBRestrictionMeta()
			{
				FInstanceTypeHandle = typeof(EDBRestriction).TypeHandle;
			}

			static EDBRestrictionMeta()
			{
				// ClassInstance is assigned first, and then EDBRestriction's class constructor is
				// forced, which in turn initialises the main unit, so touching the meta class also
				// initialises the unit.
				ClassInstance = new EDBRestrictionMeta();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EDBRestriction).TypeHandle);
			}

			public virtual object CreateInstance(
				[In] string RestrictionName,
				[In] string RestrictionDefaultValue,
				[In] string RestrictionInternalName)
			{
				return new EDBRestriction(RestrictionName, RestrictionDefaultValue, RestrictionInternalName);
			}
		}
		#endregion Constructors (non Delphi)

		#region Class Constructor
		static EDBRestriction()
		{
			// Forces initialization of Evberel.TelriTia.Data.main unit.
			RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		#endregion Class Constructor
	}
}
