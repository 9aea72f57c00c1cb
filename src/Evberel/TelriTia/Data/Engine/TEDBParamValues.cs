/*
 * Holds a list of stored-procedure style parameter values on top of TEDBValues, where each item is
 * a TEDBParamValue created with the list's character set. SaveOutputParams and LoadOutputParams
 * walk the items in index order with the same direction filter, so a stream written by one list
 * reads back correctly only into a list with the same parameters in the same order. FindByName
 * searches by name and hands a miss to ParamNotFoundError. The nested gw class keeps a static
 * instance and builds new lists for a given character set through xg.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Parameter directions as TEDBParamValue.ParamType holds them (an int): input 1, output 2,
	/// input/output 1 | 2, result 4, the same as edbparam's PARAM_ constants.
	/// </summary>
	public static class TEDBParamType
	{
		public const int ptInput = Evberel.TelriTia.Data.Engine.Units.edbparam.PARAM_INPUT_TYPE;
		public const int ptOutput = Evberel.TelriTia.Data.Engine.Units.edbparam.PARAM_OUTPUT_TYPE;
		public const int ptResult = Evberel.TelriTia.Data.Engine.Units.edbparam.PARAM_RESULT_TYPE;
	}

	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbparam")]
	public class TEDBParamValues : TEDBValues
	{
		protected internal override TEDBValue CreateValueObject(int Position)
		{
			TEDBValue Result = new TEDBParamValue(this.CharacterSet);
			return Result;
		}

		protected internal virtual void ParamNotFoundError(string ParamName)
		{
			// FormatString fills the %s markers in order, so ParamName "Total" gives "The
			// parameter Total does not exist".
			throw (EEDBException) (new EEDBException(401, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s does not exist", new string[]{"parameter", ParamName})));
		}

		public virtual void SaveOutputParams(TEDBMemoryStream Stream)
		{
			int I = 0;
			TEDBParamValue Param;
			// The stop index is raised by one so the do-while covers 0..Count-1, and the check
			// before it skips an empty list (Count 0 gives stop -1); with Count 3 the loop runs I
			// = 0, 1, 2.
			int tangibleStop1 = Count - 1;
			int tangibleStart1 = I;
			if (tangibleStop1 >= tangibleStart1)
			{
				tangibleStop1++;
				do
				{
					Param = (object)Items[I] as TEDBParamValue;
					// ParamType is matched as a whole value, so input-only (1) is skipped while
					// input/output (1 | 2 = 3) is saved.
					switch (Param.ParamType)
					{
						case TEDBParamType.ptOutput:
						case TEDBParamType.ptInput | TEDBParamType.ptOutput:
						case TEDBParamType.ptResult:
						{
							Param.Save(Stream, false);
							break;
						}
					} //case
					I++;
				} while (I != tangibleStop1);
			}
		}

		public virtual void LoadOutputParams(TEDBMemoryStream Stream)
		{
			int I = 0;
			TEDBParamValue Param;
			int tangibleStop2 = Count - 1;
			int tangibleStart2 = I;
			if (tangibleStop2 >= tangibleStart2)
			{
				tangibleStop2++;
				do
				{
					Param = (object)Items[I] as TEDBParamValue;
					// This filter must stay identical to SaveOutputParams, or reads fall out of
					// step with what was written.
					switch (Param.ParamType)
					{
						case TEDBParamType.ptOutput:
						case TEDBParamType.ptInput | TEDBParamType.ptOutput:
						case TEDBParamType.ptResult:
						{
							Param.Load(Stream, false);
							break;
						}
					} //case
					I++;
				} while (I != tangibleStop2);
			}
		}

		public TEDBParamValue FindByName(string ParamName)
		{
			int I, J;
			TEDBParamValue Result = null;
			I = 0;
			J = Count - 1;
			while (I <= J)
			{
				// The first matching name wins if two parameters share a name.
				if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(((object)Items[I] as TEDBParamValue).Name, ParamName))
				{
					Result = (object)Items[I] as TEDBParamValue;
					return Result;
				}
				I++;
			}
			ParamNotFoundError(ParamName);
			// Reached only when an override of ParamNotFoundError returns instead of throwing, and
			// then null is returned.
			return Result;
		}

		public TEDBParamValue CreateNew()
		{
			// Count is the index the new value takes once Add appends it.
			TEDBParamValue Result = (object)this.CreateValueObject(Count) as TEDBParamValue;
			Add(Result);
			return Result;
		}

		public void RemoveAll()
		{
			// When the list does not own its values, only the references are dropped.
			if (OwnsValues)
				FreeValues();
			else
				DeleteAll();
		}

		static TEDBParamValues()
		{
			// Makes sure the edbparam unit's type initializer has run before this class is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbparam).TypeHandle);
		}

		public TEDBParamValues(int CharacterSetToUse) : base(CharacterSetToUse)
		{
		}

		[System.CLSCompliant(false), ComVisible(false)]
		public class gw : TEDBValues.dv
		{
			public static TEDBParamValues.gw adn;

			public gw()
			{
				FInstanceTypeHandle = typeof(TEDBParamValues).TypeHandle;
				FClassParent = TEDBValues.dv.aal;
			}

			static gw()
			{
				adn = new TEDBParamValues.gw();
				// The static instance is set first, then the outer class's type initializer is
				// run.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBParamValues).TypeHandle);
			}

			public override object xg(int CharacterSetToUse)
			{
				object Result = new TEDBParamValues(CharacterSetToUse);
				return Result;
			}
		}
	}
}
