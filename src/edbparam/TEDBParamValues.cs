/*
 * Holds the list of parameter values exchanged with modules. It creates TEDBParamValue items,
 * finds them by name, and streams only the output parameters in list order. The save and load
 * sides visit items in the same order and select the same ParamType values, so the writing and the
 * reading list must match item for item.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
namespace edbparam
{
	[TUnitName("edbparam")]
	public class TEDBParamValues : edbvalue.TEDBValues
	{
		/// <summary>
		/// Class object for the list; its sp method builds an empty TEDBParamValues.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class TEDBParamValuesClass : edbvalue.TEDBValues.dn
		{
			#region Static constructor
			static TEDBParamValuesClass()
			{
				Instance = new TEDBParamValuesClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBParamValues).TypeHandle);
			}
			#endregion
			public static TEDBParamValuesClass Instance;
			public TEDBParamValuesClass()
			{
				FInstanceTypeHandle = typeof(TEDBParamValues).TypeHandle;
				FClassParent = edbvalue.TEDBValues.dn.wa;
			}
			public override object sp()
			{
				object temp = new TEDBParamValues();
				return temp;
			}
		}
		static TEDBParamValues()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbparam.Units.edbparam).TypeHandle);
		}
		public TEDBParamValues()
		{
		}
		/// <summary>
		/// Values created through this method are TEDBParamValue, which the casts below depend on;
		/// Position is ignored.
		/// </summary>
		protected internal override edbvalue.TEDBValue CreateValueObject(int Position)
		{
			edbvalue.TEDBValue result = new TEDBParamValue();
			return result;
		}
		protected internal virtual void ParamNotFoundError([In] string ParamName)
		{
			throw new edberror.EEDBException(401, edbstring.Units.edbstring.FormatString("The %s %s does not exist", new string[]
			{
				"parameter",
				ParamName
			}));
		}
		/// <summary>
		/// Writes, in list order, only parameters whose ParamType is 2, 3 or 4; the others are
		/// skipped and take no space in the stream.
		/// </summary>
		public virtual void SaveOutputParams(edbcommon.TEDBMemoryStream Stream)
		{
			for (int I = 0; I < this.Count; I++)
			{
				TEDBParamValue Param = this.Items[I] as TEDBParamValue;
				switch (Param.ParamType)
				{
				    case 2:
				    case 3:
				    case 4:
						Param.Save(Stream, false);
						break;
				}
			}
		}
		/// <summary>
		/// Mirrors SaveOutputParams, reading into the same kinds of parameter in the same order, so
		/// the stream must come from a list with matching items.
		/// </summary>
		public virtual void LoadOutputParams(edbcommon.TEDBMemoryStream Stream)
		{
			for (int I = 0; I < this.Count; I++)
			{
				TEDBParamValue Param = this.Items[I] as TEDBParamValue;
				switch (Param.ParamType)
				{
				    case 2:
				    case 3:
				    case 4:
						Param.Load(Stream, false);
						break;
				}
			}
		}
		/// <summary>
		/// Returns the first parameter whose name matches under SameString; with no match,
		/// ParamNotFoundError raises code 401, so the null return is reached only if an override
		/// does not throw.
		/// </summary>
		public TEDBParamValue FindByName([In] string ParamName)
		{
			TEDBParamValue result = null;
			for (int I = 0; I < this.Count; I++)
			{
				if (edbstring.Units.edbstring.SameString((this.Items[I] as TEDBParamValue).Name, ParamName))
				{
					result = (this.Items[I] as TEDBParamValue);
					return result;
				}
			}
			this.ParamNotFoundError(ParamName);
			return result;
		}
        /// <summary>
        /// The new value is appended, so its index equals the Count passed to CreateValueObject.
        /// </summary>
        public TEDBParamValue CreateNew()
        {
            TEDBParamValue result = this.CreateValueObject(this.Count) as TEDBParamValue;
            this.Add(result);
            return result;
        }

        public void RemoveAll()
        {
            // Values are freed only when this list owns them; otherwise the references are dropped.
            if (this.OwnsValues)
            {
                this.FreeValues();
            }
            else
            {
                this.DeleteAll();
            }
        }
	}
}
