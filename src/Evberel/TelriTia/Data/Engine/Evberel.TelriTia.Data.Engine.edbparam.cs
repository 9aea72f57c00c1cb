/*
 * Provides a parameter-values type that reports through GetOwnsValues that it does not own its
 * values. It also has a class descriptor whose static constructor creates the Instance and whose
 * xg creates new TEDBReferencedParamValues objects for a given character set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	public class TEDBReferencedParamValues : TEDBParamValues
	{
		/// <summary>
		/// Always false, whatever the character set or contents; this is the only base behaviour
		/// the class overrides.
		/// </summary>
		protected internal override bool GetOwnsValues()
		{
			bool Result = false;

			return Result;
		}

		public TEDBReferencedParamValues(int CharacterSetToUse) : base(CharacterSetToUse)
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ReferencedParamValuesClass : TEDBParamValues.gw
		{
			public static ReferencedParamValuesClass Instance;
			
			public ReferencedParamValuesClass() 
			{
				FInstanceTypeHandle = typeof(TEDBReferencedParamValues).TypeHandle;
				FClassParent = TEDBParamValues.gw.adn;
			}
			
			static ReferencedParamValuesClass()

			{
				Instance = new TEDBReferencedParamValues.ReferencedParamValuesClass();
			}

			/// <summary>
			/// The character set is passed straight to the constructor; the result is typed as
			/// object.
			/// </summary>
			public override object xg(int CharacterSetToUse) 
			{
				object Result = new TEDBReferencedParamValues(CharacterSetToUse);
			
				return Result;
			}
		}
	}
}
