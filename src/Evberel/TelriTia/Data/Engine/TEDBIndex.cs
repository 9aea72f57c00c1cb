/*
 * Models one index of a catalog table: its type code, its column list, the constraint that owns it
 * and, for text indexes, the word length, filter type column and word generator. References to
 * other catalog objects are stored as IDs or names and resolved lazily into cached fields.
 * ResetReferences clears those caches so the next getter resolves them again. Setters raise
 * Modified only when the stored key or value changes. The same stored fields drive Save and Load,
 * Compare and Assign, the generated CREATE, ALTER and DROP text, and the dependency hooks that
 * keep IDs and generator names current when other catalog objects change.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;
using System.ComponentModel;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Index type codes held in TEDBIndex.IndexType. Types 1 to 3 belong to a constraint of the
	/// same TEDBConstraintType number, whose ID the index keeps; a text index carries the word
	/// length, filter column and word generator.
	/// </summary>
	public static class TEDBIndexType
	{
		public const int itNormal = 0;
		/// <summary>
		/// Validate sets UniqueKeys true for this type alone.
		/// </summary>
		public const int itPrimaryKey = 1;
		public const int itForeignKey = 2;
		public const int itUnique = 3;
		/// <summary>
		/// Only this type gets the word length range check, the filter column check and the default
		/// word generator in Validate.
		/// </summary>
		public const int itText = 4;
	}

	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBIndex : TEDBCatalogObject
	{
		/// <summary>
		/// Factory for the index class; its xg override builds a new TEDBIndex for the given config
		/// and catalog.
		/// </summary>
		[CLSCompliant(false), ComVisible(false)]
		public class MetaClass : TEDBCatalogObject.fc
		{
			public static TEDBIndex.MetaClass Instance = new TEDBIndex.MetaClass();
			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TEDBIndex).TypeHandle;
				this.FClassParent = TEDBCatalogObject.fc.abs;
			}
			/// <summary>
			/// Forces TEDBIndex's static constructor, and through it the edbconfig unit's, to run
			/// before the factory is used.
			/// </summary>
			static MetaClass()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBIndex).TypeHandle);
			}
			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object result = new TEDBIndex(OwnerConfig, OwnerCatalog);
				return result;
			}
		}
		/// <summary>
		/// Holds one of the TEDBIndexType codes; it decides which extra fields Save, Load, the SQL
		/// builders and the dependency hooks deal with.
		/// </summary>
		internal int FIndexType;

		/// <summary>
		/// Derived in Validate and never persisted by Save.
		/// </summary>
		internal bool FUniqueKeys;

		internal TEDBIndexColumns FIndexColumns;

		/// <summary>
		/// Cache filled from FOwnerConstraintID by GetOwnerConstraint and cleared by
		/// ResetReferences.
		/// </summary>
		internal TEDBConstraint FOwnerConstraint;

		/// <summary>
		/// A nonzero value makes AddObjects skip this index and makes CheckSystemObject raise its
		/// error.
		/// </summary>
		internal int FOwnerConstraintID;

		/// <summary>
		/// Set to 30 by the constructor; Validate accepts 1 to 1024, and BuildWordList caps each
		/// word at this value.
		/// </summary>
		internal int FTextWordLength;

		/// <summary>
		/// Zero means the index has no filter type column; only this ID is persisted, not the
		/// column object.
		/// </summary>
		internal int FTextFilterTypeColumnID;

		internal TEDBColumn FTextFilterTypeColumn;

		/// <summary>
		/// Catalogs at version 2.03 or later persist the generator by FWordGeneratorName, older
		/// ones by this ID; both are kept and compared.
		/// </summary>
		internal int FWordGeneratorID;

		internal string FWordGeneratorName;

		internal TEDBWordGenerator FWordGenerator;

		internal bool FAltered;

		/// <summary>
		/// Assigned by callers; GetAlterState returns flags but does not store them here.
		/// </summary>
		internal TEDBAlterStates FAlterState;

		internal bool FRequiresRebuild;

		/// <summary>
		/// Written by BuildAlterSQL and handed back unchanged by GetAlterSQL.
		/// </summary>
		internal string FAlterSQL;
		static TEDBIndex()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		public TEDBIndex(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
		{
			// The column collection shares this index's config and catalog and records this index
			// as its parent.
			this.FIndexColumns = new TEDBIndexColumns(OwnerConfig, OwnerCatalog);
			this.FIndexColumns.Parent = this;
			this.FTextWordLength = 30;
		}

		/// <summary>
		/// The Disposed_ guard makes a repeated call do nothing. FreeAndNil takes an object by
		/// reference, so the field goes through a local and is assigned back from it after the
		/// call.
		/// </summary>
		public override void Dispose()
		{
			if (!this.Disposed_)
			{
				object FIndexColumns_ = this.FIndexColumns;
				edbcommon.FreeAndNil(ref FIndexColumns_);
				this.FIndexColumns = (FIndexColumns_ as TEDBIndexColumns);
				base.Dispose();
				this.Disposed_ = true;
			}
		}

		/// <summary>
		/// Comparing first means that assigning the current type again leaves Modified untouched.
		/// </summary>
		internal void SetIndexType(int Value)
		{
			if (Value != this.FIndexType)
			{
				this.FIndexType = Value;
				base.Modified = true;
			}
		}

		[Browsable(false)]
		public int IndexType
		{
			get
			{
				int result = this.FIndexType;
				return result;
			}
			set
			{
				this.SetIndexType(value);
			}
		}

		/// <summary>
		/// True only for hidden indexes whose name matches one of three reserved names; a visible
		/// index with one of those names gives false.
		/// </summary>
		internal bool GetResultSetIndex()
		{
			bool result;
			if (this.Hidden)
			{
				if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.Name, "__OrderBy") || Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.Name, "__Distinct") || Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.Name, "__GroupBy"))
				{
					result = true;
					return result;
				}
			}
			result = false;
			return result;
		}

		[Browsable(false)]
		public bool ResultSetIndex
		{
			get
			{
				bool result = this.GetResultSetIndex();
                return result;
            }
		}

		[Browsable(false)]
		public bool UniqueKeys
		{
			get
			{
				bool result = this.FUniqueKeys;
				return result;
			}
		}

		[Browsable(false)]
		public TEDBIndexColumns IndexColumns
		{
			get
			{
				TEDBIndexColumns result = this.FIndexColumns;
                return result;
            }
		}

		/// <summary>
		/// Resolves the constraint from FOwnerConstraintID through the table two parent levels up,
		/// then caches it. When that grandparent is not a base table, no lookup runs and the cached
		/// value, possibly null, is returned. The second FindByID argument follows the table's
		/// Maintenance flag.
		/// </summary>
		internal TEDBConstraint GetOwnerConstraint()
		{

            if (this.FOwnerConstraint == null && (this.Parent.Parent is TEDBBaseTable))
			{
				if ((this.Parent.Parent as TEDBBaseTable).Maintenance)
                {
                    this.FOwnerConstraint = (this.Parent.Parent as TEDBBaseTable).Constraints.FindByID(this.FOwnerConstraintID, false) as TEDBConstraint;
                }
                else
                {
                    this.FOwnerConstraint = (this.Parent.Parent as TEDBBaseTable).Constraints.FindByID(this.FOwnerConstraintID, true) as TEDBConstraint;
                }
            }
            TEDBConstraint result = this.FOwnerConstraint;
			return result;
		}

		/// <summary>
		/// Value must not be null because its ID is read. Setting a constraint with the same ID
		/// only refreshes the cache without marking the index modified.
		/// </summary>
		internal void SetOwnerConstraint(TEDBConstraint Value)
		{
            this.FOwnerConstraint = Value;
			if (this.FOwnerConstraint.ID != this.FOwnerConstraintID)
			{
				this.FOwnerConstraintID = this.FOwnerConstraint.ID;
				base.Modified = true;
			}
		}

		[Browsable(false)]
		public TEDBConstraint OwnerConstraint
		{
			get
			{
				TEDBConstraint result = this.GetOwnerConstraint();
				return result;
			}
			set
			{
				this.SetOwnerConstraint(value);
			}
		}

		/// <summary>
		/// No range check here; out-of-range lengths are reported only when Validate runs.
		/// </summary>
		internal void SetTextWordLength(int Value)
		{
			if (Value != this.FTextWordLength)
			{
				this.FTextWordLength = Value;
				base.Modified = true;
			}
		}

		[Browsable(false)]
		public int TextWordLength
		{
			get
			{
				int result = this.FTextWordLength;
				return result;
			}
			set
			{
				this.SetTextWordLength(value);
			}
		}

		/// <summary>
		/// An ID of zero skips the lookup and returns the cache as it stands. Otherwise the column
		/// is found once among the Columns of the parent TEDBIndexes and then reused. For example,
		/// ID 7 with an empty cache triggers the lookup, and later calls return the cached column.
		/// </summary>
		internal TEDBColumn GetTextFilterTypeColumn()
		{
			if (this.FTextFilterTypeColumnID != 0 && this.FTextFilterTypeColumn == null)
			{
                this.FTextFilterTypeColumn = (this.Parent as TEDBIndexes).Columns.FindByID(this.FTextFilterTypeColumnID, true) as TEDBColumn;
            }
            TEDBColumn result = this.FTextFilterTypeColumn;
			return result;
		}

		/// <summary>
		/// Null sets the ID to zero and sets Modified every time, even when the ID was already
		/// zero. A column sets Modified only if its ID differs from the stored one.
		/// </summary>
		internal void SetTextFilterTypeColumn(TEDBColumn Value)
		{
            this.FTextFilterTypeColumn = Value;
			if (this.FTextFilterTypeColumn != null)
			{
				if (this.FTextFilterTypeColumn.ID != this.FTextFilterTypeColumnID)
				{
					this.FTextFilterTypeColumnID = this.FTextFilterTypeColumn.ID;
					base.Modified = true;
				}
			}
			else
			{
				this.FTextFilterTypeColumnID = 0;
				base.Modified = true;
			}
		}

		[Browsable(false)]
		public TEDBColumn TextFilterTypeColumn
		{
			get
			{
				TEDBColumn result = this.GetTextFilterTypeColumn();
				return result;
			}
			set
			{
				this.SetTextFilterTypeColumn(value);
			}
		}

		/// <summary>
		/// Resolves the generator once and caches it: by name on catalogs at version 2.03 or later,
		/// by ID before that, where a zero ID skips the lookup. If no lookup runs or it finds
		/// nothing, the config's DefaultWordGenerator is cached instead, so that later calls return
		/// the default without searching again.
		/// </summary>
		internal TEDBWordGenerator GetWordGenerator()
		{
			if (this.FWordGenerator == null)
			{
				if ((this.Parent as TEDBIndexes).CatalogVersion >= (Borland.Delphi.Currency)2.03)
				{
					if (Borland.Delphi.Units.System.asp(this.FWordGeneratorName, "") != 0)
					{
						this.FWordGenerator = (this.Config.WordGenerators.FindByName(this.FWordGeneratorName, false) as TEDBWordGenerator);
					}
				}
				else
				{
					if (this.FWordGeneratorID != 0)
					{
                        this.FWordGenerator = (this.Config.WordGenerators.FindByID(this.FWordGeneratorID, false) as TEDBWordGenerator);
                    }
				}
				if (this.FWordGenerator == null)
				{
					this.FWordGenerator = this.Config.DefaultWordGenerator;
				}
			}
			TEDBWordGenerator result = this.FWordGenerator;
			return result;
		}

		/// <summary>
		/// Follows the same version split as the getter: on 2.03 or later catalogs the name is kept
		/// in step, before that the ID. Null clears the name and sets Modified every time.
		/// </summary>
		internal void SetWordGenerator(TEDBWordGenerator Value)
		{
            this.FWordGenerator = Value;
			if (this.FWordGenerator != null)
			{
				if ((this.Parent as TEDBIndexes).CatalogVersion >= (Borland.Delphi.Currency)2.03)
				{
					if (!Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.FWordGenerator.Name, this.FWordGeneratorName))
					{
						this.FWordGeneratorName = this.FWordGenerator.Name;
						base.Modified = true;
					}
				}
				else
				{
					if (this.FWordGenerator.ID != this.FWordGeneratorID)
					{
						this.FWordGeneratorID = this.FWordGenerator.ID;
						base.Modified = true;
					}
				}
			}
			else
			{
				this.FWordGeneratorName = "";
				base.Modified = true;
			}
		}

		[Browsable(false)]
		public TEDBWordGenerator WordGenerator
		{
			get
			{
				TEDBWordGenerator result = this.GetWordGenerator();
				return result;
			}
			set
			{
				this.SetWordGenerator(value);
			}
		}

		/// <summary>
		/// Modified is set only on a real change of the hidden flag.
		/// </summary>
		protected internal override void SetHidden(bool Value)
		{
			if (Value != this.Hidden)
			{
				base.SetHidden(Value);
				base.Modified = true;
			}
		}

		/// <summary>
		/// The column collection receives the same flag, so the index and its columns stay in the
		/// same state; the two methods below do the same for their flags.
		/// </summary>
		protected internal override void SetSystemObject(bool Value)
		{
			base.SetSystemObject(Value);
			this.FIndexColumns.SetSystemObject(Value);
		}

		protected internal override void SetTemporary(bool Value)
		{
			base.SetTemporary(Value);
			this.FIndexColumns.SetTemporary(Value);
		}

		protected internal override void SetTemporaryForSession(bool Value)
		{
			base.SetTemporaryForSession(Value);
			this.FIndexColumns.SetTemporaryForSession(Value);
		}

		[Browsable(false)]
		public bool Altered
		{
			get
			{
				bool result = this.FAltered;
				return result;
			}
			set
			{
				this.FAltered = value;
			}
		}

		[Browsable(false)]
		public TEDBAlterStates AlterState
		{
			get
			{
				TEDBAlterStates result = this.FAlterState;
				return result;
			}
			set
			{
				this.FAlterState = value;
			}
		}

		[Browsable(false)]
		public bool RequiresRebuild
		{
			get
			{
				bool result = this.FRequiresRebuild;
				return result;
			}
			set
			{
				this.FRequiresRebuild = value;
			}
		}

		/// <summary>
		/// Uses the config's text filter for FilterType with the collation of the first index
		/// column, so the index needs at least one column. When no filter is registered for that
		/// type, the text is returned unchanged.
		/// </summary>
		public void FilterText([In] string FilterType, [In] string TextToFilter, ref string FilteredText)
		{
			TEDBTextFilter tEDBTextFilter = this.Config.TextFilters.FindByType(FilterType);
			if (tEDBTextFilter != null)
			{
				tEDBTextFilter.FilterText(this.FIndexColumns[0].Collation, FilterType, TextToFilter, ref FilteredText);
			}
			else
			{
				FilteredText = TextToFilter;
			}
		}

		/// <summary>
		/// Collects the words of Value using the index's word generator when it exists and is not a
		/// system object, otherwise the routine in edbstring. Both start at position 1 and advance
		/// position themselves. SearchWords is passed straight through. Each word goes to atb with
		/// start 1 and the smaller of its length and FTextWordLength; for example, a 45-character
		/// word under the default length of 30 gives a count of 30.
		/// </summary>
		public TEDBWordList BuildWordList([In] string Value, [Optional, DefaultParameterValue(false), In, MarshalAs(UnmanagedType.U1)] bool SearchWords)
		{
			TEDBWordList wordList = new TEDBWordList(this.FIndexColumns[0].Collation);
			string word = "";
			int position = 1;
			if (this.WordGenerator != null && !this.WordGenerator.SystemObject)
			{
				while (true)
				{
					this.WordGenerator.GetNextTextIndexWord(this.FIndexColumns[0].Collation, Value, ref position, ref word, SearchWords);
					if (Borland.Delphi.Units.System.asp(word, "") == 0)
					{
						break;
					}
					wordList.Add(Borland.Delphi.Units.System.atb(word, 1, Evberel.TelriTia.Data.Engine.Units.edbmath.Min(this.FTextWordLength, Evberel.TelriTia.Data.Engine.Units.edbstring.StringLength(word))));
				}
			}
			else
			{
				while (true)
				{
					word = Evberel.TelriTia.Data.Engine.Units.edbstring.GetNextTextIndexWord(this.FIndexColumns[0].Collation, Value, ref position, SearchWords);
					if (Borland.Delphi.Units.System.asp(word, "") == 0)
					{
						break;
					}
					wordList.Add(Borland.Delphi.Units.System.atb(word, 1, Evberel.TelriTia.Data.Engine.Units.edbmath.Min(this.FTextWordLength, Evberel.TelriTia.Data.Engine.Units.edbstring.StringLength(word))));
				}
			}
			return wordList;
		}

		protected internal override string GetTypeName()
		{
			string result = "index";
            return result;
        }

		/// <summary>
		/// Indexes take their character set from the parent TEDBIndexes collection, not from their
		/// own settings.
		/// </summary>
		protected internal override int GetConfigCharacterSet()
		{
			int result = (this.Parent as TEDBIndexes).CatalogCharacterSet;
            return result;
        }

		/// <summary>
		/// Reports the lower bound of 1 through ValidateError; Validate calls it when the word
		/// length is below 1.
		/// </summary>
		protected internal virtual void MinTextWordLengthError()
		{
			string format = "The word size is below the minimum of %s";
			string[] array = new string[1];
			array[0] = Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(1);
			this.ValidateError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString(format, array), 0, 0);
		}

		/// <summary>
		/// Reports the upper bound of 1024; Validate calls it when the word length is above that.
		/// </summary>
		protected internal virtual void MaxTextWordLengthError()
		{
			string format = "The word size is above the maximum of %s";
			string[] array = new string[1];
			array[0] = Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(1024);
			this.ValidateError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString(format, array), 0, 0);
		}

		/// <summary>
		/// Validate calls this when a filter type column is set and its DataType is not 1.
		/// </summary>
		protected internal virtual void TextFilterTypeColumnError()
		{
			this.ValidateError("The text filter type column must be a CHAR column", 0, 0);
		}

		/// <summary>
		/// Drops the three cached lookups so that the next getter call resolves them from the
		/// stored IDs and name instead of returning an old object.
		/// </summary>
		protected internal override void ResetReferences()
		{
			base.ResetReferences();
			this.FOwnerConstraint = null;
			this.FTextFilterTypeColumn = null;
			this.FWordGenerator = null;
		}

		protected internal override void SetDependencies()
		{
			// Passes this index to the virtual tables of the catalog's default schema so that they
			// can record their dependencies on it.
			TEDBSchema defaultSchema = this.Catalog.DefaultSchema;
			defaultSchema.VirtualTables.AddDependenciesToObject(this);
		}

		/// <summary>
		/// Dependencies of an index belong to its owning table, two parent levels up.
		/// </summary>
		protected internal override TEDBConfigObject GetDependencyParentObject()
		{
			TEDBConfigObject result = this.Parent.Parent;
			return result;
		}

		/// <summary>
		/// Only normal and text indexes record dependencies here; types 1 to 3 add nothing. The
		/// columns add their own dependencies first. A text index also adds itself when the target
		/// is its filter column, matched by ID, or its word generator, matched by name.
		/// </summary>
		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			int fIndexType = this.FIndexType;
			if (fIndexType == 0 || fIndexType == 4)
			{
				this.FIndexColumns.AddDependenciesToObject(TargetObject);
				if (this.FIndexType == 4)
				{
					if (TargetObject is TEDBColumn && this.FTextFilterTypeColumnID == TargetObject.ID)
					{
						TargetObject.Dependencies.Add(this);
					}
					else
					{
						if (TargetObject is TEDBWordGenerator && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.FWordGeneratorName, TargetObject.Name))
						{
							TargetObject.Dependencies.Add(this);
						}
					}
				}
			}
		}

		/// <summary>
		/// Column references are updated for every index type. The filter column ID is rewritten
		/// only for text indexes and without setting Modified.
		/// </summary>
		protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID)
		{
			this.FIndexColumns.ResetDependenciesToObject(TargetObject, NewID);
			if (this.FIndexType == 4 && TargetObject is TEDBColumn && this.FTextFilterTypeColumnID == TargetObject.ID)
			{
				this.FTextFilterTypeColumnID = NewID;
			}
		}

		/// <summary>
		/// Only the stored generator name is updated; FWordGeneratorID is left as it is.
		/// </summary>
		protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [In] string NewName)
		{
			if (this.FIndexType == 4 && TargetObject is TEDBWordGenerator && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.FWordGeneratorName, TargetObject.Name))
			{
				this.FWordGeneratorName = NewName;
				base.Modified = true;
			}
		}

		/// <summary>
		/// Clears both the stored name and the cache, so that GetWordGenerator runs its lookup
		/// again on the next call.
		/// </summary>
		protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject)
		{
			if (this.FIndexType == 4 && TargetObject is TEDBWordGenerator && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.FWordGeneratorName, TargetObject.Name))
			{
				this.FWordGeneratorName = "";
				this.FWordGenerator = null;
				base.Modified = true;
			}
		}

		/// <summary>
		/// A constraint-backed index is not selected on its own; only indexes with owner constraint
		/// ID 0 reach the base method.
		/// </summary>
		protected internal override void AddObjects(TEDBSelectedConfigObjects ObjectsList)
		{
			if (this.FOwnerConstraintID == 0)
			{
				base.AddObjects(ObjectsList);
			}
		}

		/// <summary>
		/// Builds the text shared by CREATE and ALTER: keyword, quoted index name, ON, quoted table
		/// name and the column list. Only types 0 and 4 get a keyword. The table is read as a
		/// TEDBVirtualTable two parent levels up. With IncludeExtensions, the description and, for
		/// a text index, the word length, the filter column if set, and the word generator are each
		/// added on their own CRLF line. For example, a text index with length 30 adds the line
		/// INDEXED WORD LENGTH 30.
		/// </summary>
		protected internal string GetSQL([Optional, DefaultParameterValue(false), In, MarshalAs(UnmanagedType.U1)] bool IncludeExtensions)
		{
			string result = "";
			int fIndexType = this.FIndexType;
			if (fIndexType != 0)
			{
				if (fIndexType == 4)
				{
					result = "TEXT INDEX";
				}
			}
			else
			{
				result = "INDEX";
			}
			result = string.Concat(new string[]
			{
				result,
				" ",
				Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.Name, '"'),
				" ON ",
				Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString((this.Parent.Parent as TEDBVirtualTable).Name, '"')
			});
			result = result + " (" + this.FIndexColumns.GetCreateSQL(true, false, false) + ")";
			if (IncludeExtensions)
			{
				if (Borland.Delphi.Units.System.asp(this.Description, "") != 0)
				{
					result = string.Concat(new string[]
					{
						result,
						"\r\n",
						"DESCRIPTION ",
						Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.TrimCatalogExpression(this.Description), '\'')
					});
				}
				if (this.FIndexType == 4)
				{
					result = string.Concat(new string[]
					{
						result,
						"\r\n",
						"INDEXED WORD LENGTH ",
						Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(this.FTextWordLength)
					});
					// Goes through the getter so that the column is resolved from its ID if it is
					// not yet cached.
					if (this.TextFilterTypeColumn != null)
					{
						result = string.Concat(new string[]
						{
							result,
							"\r\n",
							"FILTER TYPE COLUMN ",
							Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.TextFilterTypeColumn.Name, '"')
						});
					}
					result = string.Concat(new string[]
					{
						result,
						"\r\n",
						"WORD GENERATOR ",
						Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.WordGenerator.Name, '"')
					});
				}
			}
			return result;
		}

		/// <summary>
		/// Adds only the clauses in which TargetIndex differs from this index, so an unchanged
		/// setting adds nothing. Word length, filter column and generator are checked only when the
		/// target is a text index. A target without a filter column or generator gets the clause
		/// with an empty quoted name.
		/// </summary>
		protected internal string GetExtensionsAlterSQL(TEDBIndex TargetIndex)
		{
			string text = "";
			if (Borland.Delphi.Units.System.asp(TargetIndex.Description, this.Description) != 0)
			{
				text = string.Concat(new string[]
				{
					text,
					"\r\n",
					"DESCRIPTION ",
					Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.TrimCatalogExpression(TargetIndex.Description), '\'')
				});
			}
			if (TargetIndex.IndexType == 4)
			{
				if (TargetIndex.TextWordLength != this.FTextWordLength)
				{
					text = string.Concat(new string[]
					{
						text,
						"\r\n",
						"INDEXED WORD LENGTH ",
						Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(TargetIndex.TextWordLength)
					});
				}
				// Compares the resolved objects, not the IDs, so both getters may run a lookup
				// here.
				if (!object.Equals(TargetIndex.TextFilterTypeColumn, this.TextFilterTypeColumn))
				{
					if (TargetIndex.TextFilterTypeColumn != null)
					{
						text = string.Concat(new string[]
						{
							text,
							"\r\n",
							"FILTER TYPE COLUMN ",
							Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(TargetIndex.TextFilterTypeColumn.Name, '"')
						});
					}
					else
					{
						text = string.Concat(new string[]
						{
							text,
							"\r\n",
							"FILTER TYPE COLUMN ",
							Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString("", '"')
						});
					}
				}
				if (!object.Equals(TargetIndex.WordGenerator, this.WordGenerator))
				{
					if (TargetIndex.WordGenerator != null)
					{
						text = string.Concat(new string[]
						{
							text,
							"\r\n",
							"WORD GENERATOR ",
							Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(TargetIndex.WordGenerator.Name, '"')
						});
					}
					else
					{
						text = string.Concat(new string[]
						{
							text,
							"\r\n",
							"WORD GENERATOR ",
							Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString("", '"')
						});
					}
				}
			}
			string result = text;
			return result;
		}

		/// <summary>
		/// Stores the statement for GetAlterSQL to return. Code 0 gives the full CREATE text and
		/// code 2 the DROP text. Code 1 gives ALTER built from the target's definition plus its
		/// changed extensions, or empty text when Compare without IDs finds both indexes equal. Any
		/// other code leaves FAlterSQL as it was.
		/// </summary>
		protected internal override void BuildAlterSQL(int OperationType, [Optional, DefaultParameterValue(null), In] TEDBConfigObject TargetObject, [Optional, DefaultParameterValue('!'), In, MarshalAs(UnmanagedType.I2)] char StatementTerminator)
		{
			switch (OperationType)
			{
			    case 0:
				    this.FAlterSQL = this.GetCreateSQL(true, false, false);
				    break;
                case 1:
                    if (!this.Compare(TargetObject, false))
                    {
                        // The target's body is built without extensions so that
                        // GetExtensionsAlterSQL can append only the changed ones.
                        this.FAlterSQL = "ALTER " + ((TargetObject as TEDBIndex)).GetSQL(false) + this.GetExtensionsAlterSQL((TargetObject as TEDBIndex));
                    }
                    else
                    {
                        this.FAlterSQL = "";
                    }
                    break;
			    case 2:
				    this.FAlterSQL = this.GetDropSQL(true, false);
				    break;
			}
		}

		protected internal override int GetMemorySize()
		{
            // Adds the column collection and the generator name string to the base size; the
            // cached references are not counted.
            int result = base.GetMemorySize() + this.FIndexColumns.MemorySize + Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(this.FWordGeneratorName);
			return result;
		}

		protected internal override int GetMemoryCount()
		{
			int result = base.GetMemoryCount() + this.FIndexColumns.MemoryCount;
			return result;
		}

		/// <summary>
		/// Marks this index altered and returns flags measured against OldIndex. asIndexAltered is
		/// always set, and asRebuildIndex is added when the columns differ, compared with IDs, or
		/// when a text index differs in any text setting. For example, a text index with the same
		/// columns but word length 40 instead of 30 gets both flags. FAlterState is not set here.
		/// </summary>
		public TEDBAlterStates GetAlterState(TEDBIndex OldIndex)
		{
			this.FAltered = true;
			TEDBAlterStates tEDBAlterStates = TEDBAlterStates.asIndexAltered;
			if (!this.FIndexColumns.Compare(OldIndex.FIndexColumns, true))
			{
				tEDBAlterStates |= TEDBAlterStates.asRebuildIndex;
			}
			if (this.FIndexType == 4)
			{
				if (this.FTextWordLength != OldIndex.FTextWordLength || this.FTextFilterTypeColumnID != OldIndex.FTextFilterTypeColumnID || this.FWordGeneratorID != OldIndex.FWordGeneratorID || !Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.FWordGeneratorName, OldIndex.FWordGeneratorName))
				{
					tEDBAlterStates |= TEDBAlterStates.asRebuildIndex;
				}
			}
			return tEDBAlterStates;
		}

		/// <summary>
		/// Index types 1 to 3 give empty text, and the three flags are not used.
		/// </summary>
		public override string GetCreateSQL([Optional, DefaultParameterValue(true), In, MarshalAs(UnmanagedType.U1)] bool IncludeDependentObjects, [Optional, DefaultParameterValue(false), In, MarshalAs(UnmanagedType.U1)] bool DependentObjectsOnly, [Optional, DefaultParameterValue(false), In, MarshalAs(UnmanagedType.U1)] bool Restricted)
		{
			string result;
			if (this.FIndexType == 0 || this.FIndexType == 4)
			{
				result = "CREATE " + this.GetSQL(true);
			}
			else
			{
				result = "";
			}
			return result;
		}

		public override string GetAlterSQL()
		{
			string result = this.FAlterSQL;
			return result;
		}

		public override string GetDropSQL([Optional, DefaultParameterValue(true), In, MarshalAs(UnmanagedType.U1)] bool IncludeDependentObjects, [Optional, DefaultParameterValue(false), In, MarshalAs(UnmanagedType.U1)] bool DependentObjectsOnly)
		{
			// The same DROP form is used for every index type, with ParentName from the base
			// class.
			string result = "DROP INDEX " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.Name, '"') + " FROM " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(this.ParentName, '"');
			return result;
		}

		/// <summary>
		/// Passes the column to every index column in order.
		/// </summary>
		public void ResetCollation(TEDBColumn ColumnToReset)
		{
			for (int i = 0; i < this.FIndexColumns.Count; i++)
			{
				this.FIndexColumns[i].ResetCollation(ColumnToReset);
			}
		}

		/// <summary>
		/// CRC mode writes only the type, the columns and, for a text index, the word length, so
		/// the owner constraint, filter column and generator do not affect the checksum. Full mode
		/// appends the type-specific fields in the order Load reads them. On 2.03 or later catalogs
		/// the generator is written as a string, before that as an integer, so Load must see the
		/// same catalog version.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream, [Optional, DefaultParameterValue(false), In, MarshalAs(UnmanagedType.U1)] bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			if (CRCOnly)
			{
				Stream.WriteInteger(this.FIndexType);
				this.FIndexColumns.Save(Stream, CRCOnly);
				if (this.FIndexType == 4)
				{
					Stream.WriteInteger(this.FTextWordLength);
				}
			}
			else
			{
				Stream.WriteInteger(this.FIndexType);
				this.FIndexColumns.Save(Stream, CRCOnly);
				switch (this.FIndexType)
				{
				    case 1:
				    case 2:
				    case 3:
					    Stream.WriteInteger(this.FOwnerConstraintID);
					    break;
				    case 4:
					    Stream.WriteInteger(this.FTextWordLength);
					    Stream.WriteInteger(this.FTextFilterTypeColumnID);
					    if ((this.Parent as TEDBIndexes).CatalogVersion >= (Borland.Delphi.Currency)2.03)
					    {
						    Stream.WriteString(this.FWordGeneratorName, 0, false, 0);
					    }
					    else
					    {
						    Stream.WriteInteger(this.FWordGeneratorID);
					    }
					    break;
				}
			}
		}

		/// <summary>
		/// Reads the fields in the same order as a full-mode Save. Types 0, and any code other than
		/// 1 to 4, read nothing after the columns, so their text fields keep whatever values the
		/// object already had, such as the constructor's 30.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			this.FIndexType = Stream.ReadInteger();
			this.FIndexColumns.Load(Stream);
			switch (this.FIndexType)
			{
			    case 1:
			    case 2:
			    case 3:
				    this.FOwnerConstraintID = Stream.ReadInteger();
				    break;
			    case 4:
				    this.FTextWordLength = Stream.ReadInteger();
				    this.FTextFilterTypeColumnID = Stream.ReadInteger();
				    if ((this.Parent as TEDBIndexes).CatalogVersion >= (Borland.Delphi.Currency)2.03)
				    {
					    Stream.ReadString(ref this.FWordGeneratorName, false, 0);
				    }
				    else
				    {
					    this.FWordGeneratorID = Stream.ReadInteger();
				    }
				    break;
			}
		}

		/// <summary>
		/// Checks the page size only when the grandparent is a base table; for example, an index
		/// page size of 4096 against a required 8192 reports an error. It then derives FUniqueKeys.
		/// For a text index it checks the word length range and the filter column's DataType, and
		/// when no generator key is stored for the catalog version, it assigns the default through
		/// the setter, which sets Modified when the key changes.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			this.FIndexColumns.Validate();
			if (this.Parent.Parent is TEDBBaseTable && ((this.Parent.Parent as TEDBBaseTable).IndexPageSize < this.IndexColumns.RequiredPageSize))
			{
				string format = "The index page size is below the required of %s";
				string[] array = new string[1];
				array[0] = Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(this.IndexColumns.RequiredPageSize);
				this.ValidateError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString(format, array), 0, 0);
			}

			if (this.FIndexType == 1)
			{
				this.FUniqueKeys = true;
			}
			else
			{
				this.FUniqueKeys = false;
			}
			if (this.FIndexType == 4)
			{
				if (this.FTextWordLength < 1)
				{
					this.MinTextWordLengthError();
				}
				if (this.FTextWordLength > 1024)
				{
					this.MaxTextWordLengthError();
				}
				// Goes through the getter, so the column is looked up from its ID if it is not
				// cached.
				if (this.FTextFilterTypeColumnID != 0 && this.TextFilterTypeColumn.DataType != 1)
				{
					this.TextFilterTypeColumnError();
				}
				if ((this.Parent as TEDBIndexes).CatalogVersion >= (Borland.Delphi.Currency)2.03)
				{
					if (Borland.Delphi.Units.System.asp(this.FWordGeneratorName, "") == 0)
					{
						this.WordGenerator = this.Config.DefaultWordGenerator;
					}
				}
				else
				{
					if (this.FWordGeneratorID == 0)
					{
						this.WordGenerator = this.Config.DefaultWordGenerator;
					}
				}
			}
		}

		/// <summary>
		/// Starts from the base result and only narrows it. With CompareID, the owner constraint
		/// and generator IDs must also match. Without it, filter columns are also compared by name
		/// when both indexes have one. The type, columns, word length, filter column ID and
		/// generator name are compared in both modes.
		/// </summary>
		public override bool Compare(TEDBConfigObject ObjectToCompare, [Optional, DefaultParameterValue(true), In, MarshalAs(UnmanagedType.U1)] bool CompareID)
		{
			bool result = base.Compare(ObjectToCompare, CompareID);
			if (result && ObjectToCompare is TEDBIndex)
			{
				if (this.FIndexType != (ObjectToCompare as TEDBIndex).FIndexType || !this.FIndexColumns.Compare((ObjectToCompare as TEDBIndex).FIndexColumns, CompareID) || (CompareID && this.FOwnerConstraintID != (ObjectToCompare as TEDBIndex).FOwnerConstraintID) || this.FTextWordLength != (ObjectToCompare as TEDBIndex).FTextWordLength || this.FTextFilterTypeColumnID != (ObjectToCompare as TEDBIndex).FTextFilterTypeColumnID || (!CompareID && this.TextFilterTypeColumn != null && (ObjectToCompare as TEDBIndex).TextFilterTypeColumn != null && !Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.TextFilterTypeColumn.Name, (ObjectToCompare as TEDBIndex).TextFilterTypeColumn.Name)) || (CompareID && this.FWordGeneratorID != (ObjectToCompare as TEDBIndex).FWordGeneratorID) || !Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(this.FWordGeneratorName, (ObjectToCompare as TEDBIndex).FWordGeneratorName))
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Copies the type, the columns and the stored IDs and name. Cached references and
		/// FUniqueKeys are not copied.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject, [Optional, DefaultParameterValue(true), In, MarshalAs(UnmanagedType.U1)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBIndex)
			{
				this.FIndexType = (FromObject as TEDBIndex).FIndexType;
				this.FIndexColumns.Assign((FromObject as TEDBIndex).FIndexColumns, CopyReferences);
				this.FOwnerConstraintID = (FromObject as TEDBIndex).FOwnerConstraintID;
				this.FTextWordLength = (FromObject as TEDBIndex).FTextWordLength;
				this.FTextFilterTypeColumnID = (FromObject as TEDBIndex).FTextFilterTypeColumnID;
				this.FWordGeneratorID = (FromObject as TEDBIndex).FWordGeneratorID;
				this.FWordGeneratorName = (FromObject as TEDBIndex).FWordGeneratorName;
			}
		}

		public override void CheckSystemObject()
		{
			// An index owned by a constraint raises SystemObjectError; an index with owner ID 0
			// passes.
			if (this.FOwnerConstraintID != 0)
			{
				this.SystemObjectError();
			}
		}

		public override void Reset()
		{
			base.Reset();
			// The column collection is reset along with the base state.
			this.FIndexColumns.Reset();
		}
	}
}
