/*
 * Holds one word string. Each time Value is set, it scans the text for '*' and records whether the
 * last character is one and whether one appears anywhere before the end. The remaining public
 * members forward Delphi TObject-style calls to TObjectHelper.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbstring")]
	public class TEDBWord
	{
		internal string FValue;
		internal bool FContainsWildCard;
		internal bool FContainsEndingWildCard;

		/// <summary>
		/// Scans from the last character back to the first. For example, "ab*" sets only the ending
		/// flag, "a*b" sets only ContainsWildCard, "a**" sets both, and "*" sets only the ending
		/// flag. An empty or null value leaves both flags false.
		/// </summary>
		internal void SetValue([In] string ValueToSet)
		{
			int i, ValueLength;
			FValue = ValueToSet;
			string CurrentValue = Value;
			// A null value counts as length 0, so the scan is skipped.
			ValueLength = (CurrentValue != null) ? CurrentValue.Length : 0;
			FContainsWildCard = false;
			FContainsEndingWildCard = false;
			i = ValueLength;
			if (i >= 1)
			{
				do
				{
					if (FValue[(i - 1)] == '*')
					{
						// Position i equal to the length is the last character. Only that position
						// can set the ending flag.
						if (i == (ValueLength))
						{
							FContainsEndingWildCard = true;
						}
						else
						{
							FContainsWildCard = true;
						}
					}
					i--;
				} while (i >= 1);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string Value
		{
			get
			{
				string result = FValue;
				return result;
			}
			[param: In]
			set
			{
				SetValue(value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ContainsWildCard
		{
			get
			{
				bool result = FContainsWildCard;
				return result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ContainsEndingWildCard
		{
			get
			{
				bool result = FContainsEndingWildCard;
				return result;
			}
		}

		// TObject implementation

		public void Free()
		{
			Borland.Delphi.TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4u)]
		public static string ClassName(MetaTEDBWord Self)
		{
			return Borland.Delphi.TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(MetaTEDBWord Self, [In] string Name)
		{
			return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(MetaTEDBWord Self)
		{
			return Borland.Delphi.TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(MetaTEDBWord Self)
		{
			return Borland.Delphi.TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(MetaTEDBWord Self, TClass AClass)
		{
			return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(MetaTEDBWord Self, [In] string AName)
		{
			return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(MetaTEDBWord Self, System.Reflection.MemberInfo ACode)
		{
			return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		static TEDBWord()
		{
			// Runs the edbstring unit's static initialisation before this class is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbstring).TypeHandle);
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaTEDBWord : TClass
		{
			public static readonly MetaTEDBWord Instance;
			public MetaTEDBWord() :
				// inherited Create;
				base()
			{
				FInstanceTypeHandle = typeof(TEDBWord).TypeHandle;
			}
			/// <summary>
			/// Creates an empty word. Its flags stay false until Value is set.
			/// </summary>
			public virtual object xg()
			{
				object result = new TEDBWord();
				return result;
			}

			static MetaTEDBWord()
			{
				Instance = new MetaTEDBWord();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBWord).TypeHandle);
			}
		}

	}
}
