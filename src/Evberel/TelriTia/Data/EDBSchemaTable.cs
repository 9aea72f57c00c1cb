/*
 * Describes one queryable schema table by its name, the ordered restrictions a caller may supply
 * for it, and an identifier part count. AddRestriction appends restrictions one at a time.
 * GetCommandText turns a positional array of restriction values, plus an optional filter, into a
 * SELECT over the Information schema, pairing value i with restriction i. Dispose runs the
 * restriction cleanup once and resets the count, while the Free, class-information and meta
 * members forward to TObjectHelper or build new instances.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data
{
	[TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBSchemaTable: IDisposable
	{
		internal string _Name;
		internal int _NumRestrictions;
		/// <summary>
		/// Each AddRestriction call reallocates this to exactly _NumRestrictions slots.
		/// </summary>
		internal EDBRestriction[] _Restrictions;
		internal int _NumIdentifierParts;
		protected internal bool Disposed_;

		#region FreeRestrictions
		internal void FreeRestrictions()
		{
			// Counts down from the last index; with no restrictions i starts at -1, the loop is
			// skipped and only the count is reset.
			int i = _NumRestrictions - 1;
			if(i >= 0)
			{
				do
				{
					object _Copy1 = _Restrictions;
					edbcommon.FreeAndNil(ref _Copy1);
					_Restrictions = _Copy1 as EDBRestriction[];
					--i;
				} while(i != -1);
			}
			_NumRestrictions = 0;
		}
		#endregion FreeRestrictions


		#region EDBSchemaTable.Create
		/// <summary>
		/// Starts with no restrictions; they are added afterwards through AddRestriction.
		/// </summary>
		public EDBSchemaTable(
			[In] string SchemaTableName,
			int IdentifierPartsCount)
		{
			_Name = SchemaTableName;
			_NumIdentifierParts = IdentifierPartsCount;
		}
		#endregion EDBSchemaTable.Create

		#region EDBSchemaTable.Destroy
		public virtual void Dispose()
		{
			// Guarded by Disposed_, so a second Dispose does nothing.
			if(!Disposed_)
			{
				FreeRestrictions();
				Disposed_ = true;
			}
		}
		#endregion EDBSchemaTable.Destroy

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
		public int NumRestrictions
		{
			get
			{
				int Result = _NumRestrictions;
				return Result;
			}
		}

		[Browsable(false)]
		public EDBRestriction[] Restrictions
		{
			get
			{
				EDBRestriction[] Result = _Restrictions;
				return Result;
			}
		}

		[Browsable(false)]
		public int NumIdentifierParts
		{
			get
			{
				int Result = _NumIdentifierParts;
				return Result;
			}
		}

		#region AddRestriction
		public void AddRestriction(
			[In] string Name,
			[In] string DefaultValue,
			[In] string InternalName)
		{
			// The count is raised first, so the new array already has room for the new entry.
			// Example: with 2 restrictions, the third call allocates 3 slots, copies the 2
			// existing entries and stores the new one at index 2.
			++_NumRestrictions;
			EDBSchemaTable _self = this;
			EDBRestriction[] RestrictionsAux = _self._Restrictions;
			EDBRestriction[] _local1;
			int _local2 = _NumRestrictions;
			if(_NumRestrictions < 0) {
				_local2 = 0;
			}
			_local1 = new EDBRestriction[_local2];
			EDBRestriction[] _local3 = _local1;
			if(_NumRestrictions > 0 && RestrictionsAux != null)
			{
				int _Cnt;
				if((_Cnt = RestrictionsAux.Length) > _NumRestrictions) {
					_Cnt = _NumRestrictions;
				}
				if(_Cnt > 0) {
					global::System.Array.Copy(RestrictionsAux, _local3, _Cnt);
				}
			}
			_self._Restrictions = _local1;
			// Order matters here: GetCommandText matches CommandRestrictions[i] to the i-th
			// restriction added.
			_Restrictions[_NumRestrictions - 1] = new EDBRestriction(
				Name,
				DefaultValue,
				InternalName);
		}
		#endregion AddRestriction

		#region EDBSchemaTable.GetCommandText
		/// <summary>
		/// Builds SELECT * FROM Information. followed by the name quoted with a double-quote
		/// character, then adds one term InternalName = value per non-null value, each value passed
		/// through QuotedString with a single quote. The first term opens with WHERE and later ones
		/// with AND. Example with restrictions Table→TableName and Name→Name: passing {null, X}
		/// adds only the term for Name after WHERE, while passing {A, B} with filter F adds WHERE
		/// TableName = A AND Name = B AND F.
		/// </summary>
		public string GetCommandText(
			[In] string[] CommandRestrictions,
			[In][DefaultParameterValue("")] string CommandFilterExpr)
		{
			int i, iu, _Cnt;
			string Result;
			StringBuilder CommandText = new StringBuilder(
				"SELECT * FROM Information." + 
				edbstring.QuotedString(_Name, '"'));
			try
			{
				if((CommandRestrictions != null? CommandRestrictions.Length: 0) > 0)
				{
					_Cnt = 0;
					int _temp2 = 0;
					// The bound is the smaller of the restriction count and the array length, so a
					// shorter array is never read past its end and a longer array has its extra
					// values ignored.
					iu = edbmath.Min(_NumRestrictions, CommandRestrictions != null? CommandRestrictions.Length: 0) - 1;
					i = _temp2;
					if(iu >= i)
					{
						// iu becomes an exclusive bound for the do-while, which may run its first
						// pass only because iu >= i was checked above.
						iu++;
						do
						{
							// A null entry skips that restriction; an empty string still produces
							// a term.
							if(CommandRestrictions[i] != null)
							{
								++_Cnt;
								if(_Cnt == 1) {
									CommandText.Append(' ');
									CommandText.Append("WHERE");
									CommandText.Append(' ');
								} else {
									CommandText.Append(' ');
									CommandText.Append("AND");
									CommandText.Append(' ');
								}
								CommandText.Append(_Restrictions[i].InternalName);
								CommandText.Append(' ');
								CommandText.Append('=');
								CommandText.Append(' ');
								CommandText.Append(edbstring.QuotedString(CommandRestrictions[i], '\''));
							}
							++i;
						} while(i != iu);
					}
					// If restrictions were passed but every one was null, no WHERE has been
					// written yet, so the filter opens it.
					if(!string.IsNullOrEmpty(CommandFilterExpr))
					{
						CommandText.Append(' ');
						CommandText.Append(_Cnt == 0 ? "WHERE" : "AND");
						CommandText.Append(' ');
						CommandText.Append(CommandFilterExpr);
					}
				}
				else if(!string.IsNullOrEmpty(CommandFilterExpr))
				{
					CommandText.Append(' ');
					CommandText.Append("WHERE");
					CommandText.Append(' ');
					CommandText.Append(CommandFilterExpr);
				}
				Result = CommandText.ToString();
			}
			finally
			{
				// The result string has already been taken, so releasing the builder here does not
				// touch it; this also runs when an append throws.
				object _Copy1 = CommandText;
				edbcommon.FreeAndNil(ref _Copy1);
				CommandText = _Copy1 as StringBuilder;
			}
			return Result;
		}
		#endregion EDBSchemaTable.GetCommandText

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static string ClassName(EDBSchemaTableMeta Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static bool ClassNameIs(EDBSchemaTableMeta Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(EDBSchemaTableMeta Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static Type ClassInfo(EDBSchemaTableMeta Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static bool InheritsFrom(EDBSchemaTableMeta Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static System.Reflection.MemberInfo MethodAddress(EDBSchemaTableMeta Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(MethodKind.vmtClassMethod)]
		public static string MethodName(EDBSchemaTableMeta Self, System.Reflection.MemberInfo ACode)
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
		public class EDBSchemaTableMeta: g
		{
			public static EDBSchemaTableMeta ClassInstance;

			public EDBSchemaTableMeta()
			{
				FInstanceTypeHandle = typeof(EDBSchemaTable).TypeHandle;
			}

			static EDBSchemaTableMeta()
			{
				ClassInstance = new EDBSchemaTableMeta();
				// ClassInstance is assigned first, and then EDBSchemaTable's class constructor is
				// forced, which in turn initialises the main unit.
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EDBSchemaTable).TypeHandle);
			}

			public virtual object CreateInstance(
				[In] string SchemaTableName,
				int IdentifierPartsCount)
			{
				return new EDBSchemaTable(SchemaTableName, IdentifierPartsCount);
			}
		}
		#endregion Constructors (non Delphi)

		#region Class Constructor
		static EDBSchemaTable()
		{
			// Forces initialization of Evberel.TelriTia.Data.main unit.
			RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		#endregion Class Constructor
	}
}
