/*
 * Holds a configuration object's data type and subtype as plain integers, with no change tracking:
 * the setters write the fields directly and never set Modified. The nested class records the
 * TEDBDataType type handle, and its sp overrides create new instances with or without an owning
 * configuration. Its static constructor forces TEDBDataType's static constructor, which in turn
 * makes the edbconfig unit class initialize first.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbconfig;
using edbconfig.Units;
using edbstring;
using edbstring.Units;

namespace edbconfig
{
	[TUnitName("edbconfig")]
	public class TEDBDataType : TEDBConfigObject
	{
		internal int FDataType;

		internal int FSubType;

		protected internal override String GetTypeName()
		{
			String Result = "data type";
			return Result;
		}

		/// <summary>
		/// Overridden with an empty body that does not call the base, so data types skip whatever
		/// AssignID does elsewhere.
		/// </summary>
		protected internal override void AssignID()
		{
		}

		[Browsable(false)]
		public int DataType
		{
			get
			{
				int result = FDataType;
				return result;
			}
			set
			{
				FDataType = value;
			}
		}

		[Browsable(false)]
		public int SubType
		{
			get
			{
				int result = FSubType;
				return result;
			}
			set
			{
				FSubType = value;
			}
		}

		static TEDBDataType()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}

		public TEDBDataType(TEDBConfig OwnerConfig) 
			: base(OwnerConfig)
		{
		}

		public TEDBDataType()
		{
		}

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBDataTypeClass : TEDBConfigObject.dw
		{
			public static TEDBDataType.TEDBDataTypeClass Instance = new edbconfig.TEDBDataType.TEDBDataTypeClass();

			public TEDBDataTypeClass()
			{
				FInstanceTypeHandle = typeof(TEDBDataType).TypeHandle;
				FClassParent = TEDBConfigObject.dw.wi;
			}

			static TEDBDataTypeClass()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBDataType).TypeHandle);
			}

			public override object sp(TEDBConfig OwnerConfig)
			{
				Object Result = new TEDBDataType(OwnerConfig);
				return Result;
			}

			public virtual object sp()
			{
				Object Result = new TEDBDataType();
				return Result;
			}
		}
	}
}
