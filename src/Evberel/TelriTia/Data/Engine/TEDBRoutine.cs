/*
 * Holds the configuration for a stored routine: its parameter list, an optional result parameter,
 * the SQL definition, and either an SQL body or an external module to call into. BuildParams,
 * BuildResultParam and BuildModule fill these from a parsed token tree. FunctionFound and
 * ProcedureFound collect referenced routines, and SetupExpressionReferences sorts them and drops
 * duplicates. Dependency and rename passes compile the definition before they read those lists.
 * Save and Load stream the fields in one fixed order, and BuildAlterSQL caches the text that
 * GetAlterSQL returns. An external routine needs OpenModule before CallExternalRoutine, and
 * Dispose closes it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// This is the base ancestor for routine configuration object classes.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public abstract class TEDBRoutine : TEDBPrivilegedSchemaObject
	{
		#region ctor

		/// <param name="OwnerConfig">TEDBConfig</param>
		/// <param name="OwnerUser">TEDBUser</param>
		/// <param name="OwnerCatalog">TEDBCatalog</param>
		public TEDBRoutine(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
			: base(OwnerConfig, OwnerUser, OwnerCatalog)
		{
			// Only this constructor creates the owned child objects; the other constructors leave
			// these fields unset here. CreateDefinition is abstract, so each descendant chooses
			// the definition type.
			FDefinition = CreateDefinition();
			FDefinition.Catalog = OwnerCatalog;
			FParams = new TEDBRoutineParams(OwnerConfig, OwnerCatalog);
			FResultParam = new TEDBRoutineParam(OwnerConfig, OwnerCatalog);
			FReferencedFunctions = new TEDBSelectedFunctions(OwnerConfig);
			// Setting Parent links each reference list back to this routine.
			FReferencedFunctions.Parent = this;
			FReferencedProcedures = new TEDBSelectedProcedures(OwnerConfig);
			FReferencedProcedures.Parent = this;
			// A new routine starts stamped with the current config version, the same value
			// SetModified writes whenever the routine changes.
			FRoutineVersion = ConfigVersion;
		}

		/// <param name="OwnerConfig">TEDBConfig</param>
		/// <param name="OwnerCatalog">TEDBCatalog</param>
		public TEDBRoutine(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			: base(OwnerConfig, OwnerCatalog)
		{
		}

		/// <param name="OwnerConfig">TEDBConfig</param>
		public TEDBRoutine(TEDBConfig OwnerConfig)
			: base(OwnerConfig)
		{
		}

		/// <param name="OwnerConfig">TEDBConfig</param>
		/// <param name="OwnerUser">TEDBUser</param>
		public TEDBRoutine(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
			: base(OwnerConfig, OwnerUser)
		{
		}

		/// <summary/>
		public TEDBRoutine()
		{
		}

		static TEDBRoutine()
		{
			// Forces edbconfig's class constructor to run before any TEDBRoutine member is used.
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		/// <summary>
		/// Descendants should override this to instantiate their appropriate
		/// definition object
		/// </summary>
		/// <returns>TEDBUserRoutine</returns>
		protected internal abstract TEDBUserRoutine CreateDefinition();

		/// <summary/>
		public override void Dispose()
		{
			// Disposed_ makes a second Dispose do nothing, so the children are not freed twice.
			if (!Disposed_)
			{
				// The module is closed first because CloseModule reads FImplementationType and
				// Module, which must still be valid.
				CloseModule();
				// FreeAndNil takes an object by ref, so each field goes through Temp and is read
				// back, which leaves it null after freeing.
				object Temp = FReferencedProcedures;
				edbcommon.FreeAndNil(ref Temp);
				FReferencedProcedures = Temp as TEDBSelectedProcedures;
				Temp = FReferencedFunctions;
				edbcommon.FreeAndNil(ref Temp);
				FReferencedFunctions = Temp as TEDBSelectedFunctions;
				Temp = FResultParam;
				edbcommon.FreeAndNil(ref Temp);
				FResultParam = Temp as TEDBRoutineParam;
				Temp = FParams;
				edbcommon.FreeAndNil(ref Temp);
				FParams = Temp as TEDBRoutineParams;
				Temp = FDefinition;
				edbcommon.FreeAndNil(ref Temp);
				FDefinition = Temp as TEDBUserRoutine;
				// The children are freed before the base object is disposed.
				base.Dispose();
				Disposed_ = true;
			}
		}

		#endregion

		#region Declarations

		/// <summary>
		/// 0 means the routine has an SQL body and 1 means it calls an external module, as GetSQL,
		/// Compare and BuildModule show.
		/// </summary>
		internal int FImplementationType;
		internal int FSecurityType;
		internal TEDBUserRoutine FDefinition;
		/// <summary>
		/// The module is stored by name; FModule only caches the lookup of that name.
		/// </summary>
		internal string FModuleName;
		internal TEDBModule FModule;
		internal TEDBRoutineParams FParams;
		internal TEDBRoutineParam FResultParam;
		/// <summary>
		/// IntPtr.Zero means the external module is not open; OpenModule and CloseModule test this.
		/// </summary>
		internal IntPtr FModuleHandle;
		internal Currency FRoutineVersion;
		/// <summary>
		/// Selects this routine's block in GetLockOffset.
		/// </summary>
		internal int FLockSlot;
		internal TEDBSelectedFunctions FReferencedFunctions;
		internal TEDBSelectedProcedures FReferencedProcedures;
		/// <summary/>
		internal string FAlterSQL;

		#endregion

		#region Properties

		/// <summary/>
		[Browsable(false)]
		public int ImplementationType
		{
			get { return FImplementationType; }
			set { SetImplementationType(value); }
		}

		/// <summary/>
		[Browsable(false)]
		public int SecurityType
		{
			get { return FSecurityType; }
			set { SetSecurityType(value); }
		}

		/// <summary/>
		[Browsable(false)]
		public TEDBUserRoutine Definition
		{
			get { return FDefinition; }
		}

		/// <summary/>
		[Browsable(false)]
		public TEDBSelectedFunctions ReferencedFunctions
		{
			get { return FReferencedFunctions; }
		}

		/// <summary/>
		[Browsable(false)]
		public TEDBSelectedProcedures ReferencedProcedures
		{
			get { return FReferencedProcedures; }
		}

		/// <summary/>
		[Browsable(false)]
		public TEDBModule Module
		{
			// The getter looks the module up lazily, and the setter keeps FModuleName in step with
			// it.
			get { return GetModule(); }
			set { SetModule(value); }
		}

		/// <summary/>
		[Browsable(false)]
		public string ModuleName
		{
			get { return FModuleName; }
		}

		/// <summary/>
		[Browsable(false)]
		public TEDBRoutineParams Params
		{
			get { return FParams; }
		}

		/// <summary/>
		[Browsable(false)]
		public int NumInputParams
		{
			get { return GetNumInputParams(); }
		}

		/// <summary/>
		[Browsable(false)]
		public int NumOutputParams
		{
			get { return GetNumOutputParams(); }
		}
		
		/// <summary/>
		[Browsable(false)]
		public TEDBRoutineParam ResultParam
		{
			get { return FResultParam; }
		}

		/// <summary/>
		[Browsable(false)]
		public Currency RoutineVersion
		{
			get { return FRoutineVersion; }
		}

		/// <summary/>
		[Browsable(false)]
		public int LockSlot
		{
			get { return FLockSlot; }
			set { SetLockSlot(value); }
		}

		#endregion

		#region Implementation

		/// <summary/>
		internal void SetImplementationType(int Value)
		{
			// Each setter here marks the object modified only when the value really changes, so
			// assigning the same value leaves Modified untouched.
			if (Value != FImplementationType)
			{
				FImplementationType = Value;
				Modified = true;
			}
		}

		/// <summary/>
		internal void SetSecurityType(int Value)
		{
			if (Value != FSecurityType)
			{
				FSecurityType = Value;
				Modified = true;
			}
		}

		/// <summary/>
		internal TEDBModule GetModule()
		{
			// The lookup by FModuleName happens once and is cached until ResetReferences clears
			// FModule.
			if (FModule == null)
			{
				FModule = Config.Modules.FindByName(FModuleName, true) as TEDBModule;
			}
			return FModule;
		}

		/// <summary/>
		internal void SetModule(TEDBModule Value)
		{
			FModule = Value;
			// Only a changed module name marks the routine modified; the new module object is
			// stored either way.
			if (Borland.Delphi.Units.System.asp(FModule.Name, FModuleName) != 0)
			{
				FModuleName = FModule.Name;
				Modified = true;
			}
		}

		/// <summary/>
		internal void SetLockSlot(int Value)
		{
			if (Value != FLockSlot)
			{
				FLockSlot = Value;
				Modified = true;
			}

		}

		/// <summary/>
		internal int GetNumInputParams()
		{
			int result = 0;
			int Loop1 = FParams.Count - 1;
			for (int Index = 0; Index <= Loop1; Index++)
			{
				// Type 1 is input and type 3 is input-output, so both count as inputs. For
				// example, params typed 1, 2, 3 give 2 inputs.
				switch (FParams[Index].ParamType)
				{
					case 1 :
					case 3 :
						result++;
						break;
					default :
						break;
				}
			}
			return result;
		}

		/// <summary/>
		internal int GetNumOutputParams()
		{
			int result = 0;
			int Loop1 = FParams.Count - 1;
			for (int Index = 0; Index <= Loop1; Index++)
			{
				// Mirrors GetNumInputParams: types 2 and 3 count, so params typed 1, 2, 3 give 2
				// outputs.
				switch (FParams[Index].ParamType)
				{
					case 2 :
					case 3 :
						result++;
						break;
					default :
						break;
				}
			}
			return result;
		}

		/// <summary/>
		protected internal override void SetSystemObject(bool Value)
		{
			base.SetSystemObject(Value);
			// The system-object, temporary and session flags are passed down to the params and
			// result param so the whole routine stays consistent.
			FParams.SetSystemObject(Value);
			FResultParam.SetSystemObject(Value);
		}

		/// <summary/>
		protected internal override void SetTemporary(bool Value)
		{
			base.SetTemporary(Value);
			FParams.SetTemporary(Value);
			FResultParam.SetTemporary(Value);
		}

		/// <summary/>
		protected internal override void SetTemporaryForSession(bool Value)
		{
			base.SetTemporaryForSession(Value);
			FParams.SetTemporaryForSession(Value);
			FResultParam.SetTemporaryForSession(Value);
		}

		/// <summary/>
		protected internal override void SetModified(bool Value)
		{
			base.SetModified(Value);
			// Setting Modified to true stamps the routine with the current config version;
			// clearing it keeps the old stamp.
			if (Value)
				FRoutineVersion = ConfigVersion;
		}

		/// <summary/>
		protected internal override string GetTypeName()
		{
			return "routine";
		}

		/// <summary/>
		protected internal void FunctionFound(TEDBExprToken Token)
		{
			// Only user-defined function tokens are recorded, and each is looked up in the
			// catalog's default schema.
			if (Token.TokenOperator == TEDBTokenOperator.toUDF)
			{
				TEDBFunction FctRef = Catalog.DefaultSchema.Functions.FindByName(Token.Name, true) as TEDBFunction;
				// A routine that refers to itself is not added, so recursion does not add a
				// dependency on itself.
				if (!object.Equals(FctRef, this))
					FReferencedFunctions.Add(FctRef);
			}
		}

		/// <summary/>
		protected internal void ProcedureFound(TEDBExprToken Token)
		{
			// Unlike FunctionFound, every token passed here is looked up as a procedure, with no
			// operator check.
			TEDBProcedure ProcRef = Catalog.DefaultSchema.Procedures.FindByName(Token.Name, true) as TEDBProcedure;
			if (!object.Equals(ProcRef, this))
				FReferencedProcedures.Add(ProcRef);
		}

		/// <summary/>
		protected internal override void ResetReferences()
		{
			base.ResetReferences ();
			// Dropping the cached module forces GetModule to look it up by name again.
			FModule = null;
		}

		/// <summary/>
		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			base.AddDependenciesToObject(TargetObject);
			// The definition is compiled first so the referenced function and procedure lists are
			// current before they are used.
			Compile();
			if (TargetObject is TEDBRoutine)
			{
				FReferencedFunctions.AddDependenciesToObject(TargetObject);
				FReferencedProcedures.AddDependenciesToObject(TargetObject);
			}
			// A module target gets this routine as a dependency when the routine's module name
			// matches it.
			if ((TargetObject is TEDBModule) && edbstring.SameString(FModuleName, TargetObject.Name))
				TargetObject.Dependencies.Add(this);
		}

		/// <summary/>
		protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [In] string NewName)
		{
			base.RenameDependenciesToObject(TargetObject, NewName);
			Compile();
			if (TargetObject is TEDBRoutine)
			{
				// The definition's function references are renamed when the target is this routine
				// itself or is among the referenced functions.
				if (((TargetObject is TEDBFunction) && object.Equals(TargetObject, this)) || (FReferencedFunctions.FindByID(TargetObject.ID, false) != null))
				{
					FDefinition.RenameSymbols(TEDBTokenType.ttFUNCREF, TargetObject.Name, NewName);
					Modified = true;
				}
				
				// Same rule for procedure references, using the procedure symbol type.
				if (((TargetObject is TEDBProcedure) && object.Equals(TargetObject, this)) || (FReferencedProcedures.FindByID(TargetObject.ID, false) != null))
				{
					FDefinition.RenameSymbols(TEDBTokenType.ttPROCREF, TargetObject.Name, NewName);
					Modified = true;
				}
			}
			
			if ((TargetObject is TEDBModule) && edbstring.SameString(FModuleName, TargetObject.Name))
			{
				// Renaming the module this routine uses rewrites the stored module name, and the
				// next GetModule lookup uses the new name.
				FModuleName = NewName;
				Modified = true;
			}
		}

		/// <summary/>
		protected internal override void SetDependencies()
		{
			TEDBSchema schema = Catalog.DefaultSchema;
			// Asks each virtual table and routine in the default schema to record any dependency
			// it has on this routine.
			schema.VirtualTables.AddDependenciesToObject(this);
			schema.Routines.AddDependenciesToObject(this);
		}

		/// <summary/>
		protected internal override void RenameDependencies([In] string NewName)
		{
			TEDBSchema schema = Catalog.DefaultSchema;
			schema.VirtualTables.RenameDependenciesToObject(this, NewName);
			schema.Routines.RenameDependenciesToObject(this, NewName);
		}

		/// <summary/>
		protected internal void SetupExpressionReferences()
		{
			TEDBSelectedFunctions Functions = FReferencedFunctions;
			// Sorting by ID first lets RemoveDuplicates drop repeated references. For example,
			// calls to the same function at three places collapse to one entry.
			Functions.SortByID();
			Functions.RemoveDuplicates();
			TEDBSelectedProcedures Procedures = FReferencedProcedures;
			Procedures.SortByID();
			Procedures.RemoveDuplicates();
		}

		/// <summary/>
		protected internal void ClearExpressionReferences()
		{
			FReferencedFunctions.Clear();
			FReferencedProcedures.Clear();
		}

		/// <summary/>
		protected internal string GetRoutineBody()
		{
			string result = TrimCatalogExpression(FDefinition.Expression);
			// SQL keywords are scanned from the trimmed expression with a 1-based Index.
			int Index = 1;
			string Token = edbstring.NextSQLKeyword(result, ref Index);
			// Scanning stops at the first BEGIN or when Index runs past the end of the text.
			while (!edbstring.SameString(Token, "BEGIN") && (Index <= edbstring.StringLength(result)))
			{
				Token = edbstring.NextSQLKeyword(result, ref Index);
			}
			// If BEGIN is never found, the whole trimmed expression is returned. Otherwise the
			// start position passed on is Index less the length of BEGIN.
			if (edbstring.SameString(Token, "BEGIN"))
				result = Borland.Delphi.Units.System.atb(result, (Index - edbstring.StringLength("BEGIN")), edbstring.StringLength(result));
			return result;
		}

		/// <summary/>
		protected internal string GetSQL([Optional, DefaultParameterValue(false)] bool IncludeExtensions)
		{
			// Builds the header from the type name in upper case, the double-quoted name and the
			// parameter list, then a CR-LF.
			string result = edbstring.UpperCaseString(TypeName) +
				" " + edbstring.QuotedString(Name, '\"') +
				" (" + FParams.GetCreateSQL(true, false, false) + ")" +
				"\r\n";
			// ParamType 0 means there is no result, so no result line is written. BuildResultParam
			// sets 0 when the tokens have none.
			if (FResultParam.ParamType != 0)
				result += FResultParam.GetCreateSQL(true, false, false) + "\r\n";
			// External routines name their module instead of writing a body.
			if (FImplementationType == 1)
			{
				result += "EXTERNAL NAME " + edbstring.QuotedString(FModuleName, '\"');
			}
			else
			{
				result += GetRoutineBody();
			}

			if (IncludeExtensions)
			{
				if (Borland.Delphi.Units.System.asp(Description, "") != 0)
					result += "\r\n" + "DESCRIPTION " + edbstring.QuotedString(TrimCatalogExpression(Description), '\'');
				
				// VERSION is written even when DESCRIPTION and ATTRIBUTES are left out, and the
				// version value is formatted with 2 decimals.
				result += "\r\n" + "VERSION " + edbstring.DecimalToSQLStr(UserVersion, 2);
				
				if (Borland.Delphi.Units.System.asp(Attributes, "") != 0)
					result += "\r\n" + "ATTRIBUTES " + edbstring.QuotedString(TrimCatalogExpression(Attributes), '\'');
			}

			return result;
		}

		/// <summary/>
		protected internal string GetExtensionsAlterSQL(TEDBRoutine TargetRoutine)
		{
			// Only extensions that differ from TargetRoutine are appended. If none differ, the
			// result stays null, which concatenates as empty text.
			string result = default(string);
			
			if (Borland.Delphi.Units.System.asp(TargetRoutine.Description, Description) != 0)
				result += "\r\n" + "DESCRIPTION " + edbstring.QuotedString(TrimCatalogExpression(TargetRoutine.Description), '\'');
			
			if (TargetRoutine.UserVersion != UserVersion)
				result += "\r\n" + "VERSION " + edbstring.DecimalToSQLStr(TargetRoutine.UserVersion, 2);

			if (Borland.Delphi.Units.System.asp(TargetRoutine.Attributes, Attributes) != 0)
				result += "\r\n" + "ATTRIBUTES " + edbstring.QuotedString(TrimCatalogExpression(TargetRoutine.Attributes), '\'');
			
			return result;
		}

		/// <summary/>
		protected internal override void BuildAlterSQL(int OperationType, [Optional, DefaultParameterValue(null)] TEDBConfigObject TargetObject, [In, Optional, DefaultParameterValue('!')] char StatementTerminator)
		{
			// 0 builds create SQL, 1 builds alter SQL against TargetObject, and 2 builds drop SQL.
			// Any other value leaves FAlterSQL as it was.
			switch (OperationType)
			{
				case 0 :
					FAlterSQL = GetCreateSQL(true, false, false);
					break;
				case 1 :
					// Compare ignores IDs here. An identical target yields an empty statement;
					// otherwise the target's SQL without extensions is prefixed with ALTER, and
					// only the changed extensions are added.
					if (!Compare(TargetObject, false))
						FAlterSQL = "ALTER " + ((TEDBRoutine) TargetObject).GetSQL(false) + GetExtensionsAlterSQL((TEDBRoutine) TargetObject);
					else
						FAlterSQL = "";
					break;
				case 2 :
					FAlterSQL = GetDropSQL(true, false);
					break;
			}
		}

		/// <summary/>
		protected internal override int GetMemorySize()
		{
			// Adds the sizes of each owned child and the module name string to the base size.
			int result = base.GetMemorySize();
			result += FDefinition.MemorySize;
			result += edbstring.StringSize(FModuleName);
			result += FParams.MemorySize;
			result += FResultParam.MemorySize;
			result += FReferencedFunctions.MemorySize;
			result += FReferencedProcedures.MemorySize;
			return result;
		}

		/// <summary/>
		protected internal override int GetMemoryCount()
		{
			int result = base.GetMemoryCount();
			result += FParams.MemoryCount;
			return result;
		}

		#endregion

		#region Public Methods

		/// <summary/>
		public override void Assign(TEDBConfigObject FromObject, [Optional, DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			// Copies the routine fields and the owned children. FLockSlot, the cached FModule, the
			// module handle and the reference lists are not copied.
			if (FromObject is TEDBRoutine)
			{
				FImplementationType = ((TEDBRoutine) FromObject).FImplementationType;
				FSecurityType = ((TEDBRoutine) FromObject).FSecurityType;
				FDefinition.Assign(((TEDBRoutine) FromObject).FDefinition, CopyReferences);
				FModuleName = ((TEDBRoutine) FromObject).FModuleName;
				FParams.Assign(((TEDBRoutine) FromObject).FParams, CopyReferences);
				FResultParam.Assign(((TEDBRoutine) FromObject).FResultParam, CopyReferences);
				FRoutineVersion = ((TEDBRoutine) FromObject).FRoutineVersion;
			}
		}

		/// <summary/>
		public override bool Compare(TEDBConfigObject ObjectToCompare, [Optional, DefaultParameterValue(true)] bool CompareID)
		{
			bool result = base.Compare(ObjectToCompare, CompareID);
			if (result)
			{
				if (ObjectToCompare is TEDBRoutine)
				{
					// Any difference in implementation type, security type, params or result param
					// makes the routine unequal before the body is examined.
					if ((FImplementationType != ((TEDBRoutine) ObjectToCompare).FImplementationType) || 
						(FSecurityType != ((TEDBRoutine) ObjectToCompare).FSecurityType) || 
						(FParams.Compare(((TEDBRoutine) ObjectToCompare).FParams, CompareID) == false) || 
						(FResultParam.Compare(((TEDBRoutine) ObjectToCompare).FResultParam, CompareID) == false))
					{
						result = false;
					}
					else
					{
						// SQL routines compare their bodies from BEGIN onward, and external
						// routines compare module names.
						if (FImplementationType == 0)
							if (!edbstring.SameString(GetRoutineBody(), ((TEDBRoutine) ObjectToCompare).GetRoutineBody()))
								result = false;
						if (FImplementationType == 1)
							if (!edbstring.SameString(FModuleName, ((TEDBRoutine) ObjectToCompare).FModuleName))
								result = false;
					}
				}
			}
			return result;
		}

		/// <summary/>
		public override void Save(TEDBMemoryStream Stream, [Optional, DefaultParameterValue(false)] bool CRCOnly)
		{
			// Load reads these fields back in this same order, so the two methods must change
			// together.
			base.Save(Stream, CRCOnly);
			Stream.WriteInteger(FImplementationType);
			Stream.WriteInteger(FSecurityType);
			FDefinition.Save(Stream);
			Stream.WriteString(FModuleName, 0, false, 0);
			FParams.Save(Stream, CRCOnly);
			FResultParam.Save(Stream, CRCOnly);
			Stream.WriteCurrency(FRoutineVersion);
			Stream.WriteInteger(FLockSlot);
		}

		/// <summary/>
		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			FImplementationType = Stream.ReadInteger();
			FSecurityType = Stream.ReadInteger();
			FDefinition.Load(Stream);
			Stream.ReadString(ref FModuleName, false, 0);
			FParams.Load(Stream);
			FResultParam.Load(Stream);
			// Streams from a config version below 2.04 lack the routine version, which then keeps
			// its existing value.
			if (ConfigVersion >= (Currency) 2.04)
				FRoutineVersion = Stream.ReadCurrency();
			FLockSlot = Stream.ReadInteger();
		}

		/// <summary/>
		public override void Validate()
		{
			base.Validate ();
		}
		
		/// <summary/>
		public override void Compile()
		{
			FDefinition.Compile();
		}
		
		/// <summary/>
		public override void Decompile()
		{
			FDefinition.Decompile();
		}

		/// <summary/>
		public override int GetLockOffset(TEDBLockType LockType)
		{
			int result = 0;
			if (LockType == TEDBLockType.ltShared || LockType == TEDBLockType.ltExclusive)
				result = 33570817 + ((FLockSlot - 1) << 12);
			return result;
		}
		
		/// <summary/>
		public override int GetLockRange(TEDBLockType LockType)
		{
			int result = 0;
			if (LockType == TEDBLockType.ltShared || LockType == TEDBLockType.ltExclusive)
				result = 4096;
			return result;
		}

		/// <summary/>
		public override void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
		{
			// Both the all-privileges and restricted grants give the same single privilege, 10.
			GrantPrivilege(EffectiveUser, GrantTo, 10);
		}

		/// <summary/>
		public override void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
		{
			GrantPrivilege(EffectiveUser, GrantTo, 10);
		}

		/// <summary/>
		public void BuildParams(TEDBExprToken Tokens)
		{
			// Clearing first makes a rebuild replace the list rather than append to it.
			FParams.Clear();
			// Argument 0 of the tokens holds the parameter list, and each of its arguments
			// describes one parameter.
			TEDBExprToken CurrentParam = Tokens.ArgumentTokens[0];
			int Loop1 = 0;
			int Loop2 = CurrentParam.NumArguments - 1;
			for (int Index = Loop1; Index <= Loop2; Index++)
			{
				TEDBRoutineParam CurrentExpression = new TEDBRoutineParam(Catalog.Config, Catalog);
				// Input maps to 1, output to 2 and input-output to 3. Any other operator leaves
				// the new param's type at whatever its constructor set.
				switch (CurrentParam.ArgumentTokens[Index].TokenOperator)
				{
				case TEDBTokenOperator.toINPUT :
					CurrentExpression.ParamType = 1;
					break;
				case TEDBTokenOperator.toOUTPUT :
					CurrentExpression.ParamType = 2;
					break;
				case TEDBTokenOperator.toINPUTOUTPUT :
					CurrentExpression.ParamType = 3;
					break;
				}
				CurrentExpression.Name = CurrentParam.ArgumentTokens[Index].Name;
				CurrentExpression.DataType = CurrentParam.ArgumentTokens[Index].DataType;
				CurrentExpression.SubType = CurrentParam.ArgumentTokens[Index].SubType;
				CurrentExpression.Length = CurrentParam.ArgumentTokens[Index].Length;
				CurrentExpression.Scale = CurrentParam.ArgumentTokens[Index].Scale;
				CurrentExpression.Collation = CurrentParam.ArgumentTokens[Index].Collation;
				// A parameter's second argument, when present, holds its description constant.
				if (CurrentParam.ArgumentTokens[Index].ArgumentTokens[1] != null)
					CurrentExpression.Description = CurrentParam.ArgumentTokens[Index].ArgumentTokens[1].TokenConstant;
				FParams.Add(CurrentExpression);
			}
		}

		/// <summary/>
		public void BuildResultParam(TEDBExprToken Tokens)
		{
			// Argument 2 holds the return type. Without it, every result field is reset to zero or
			// empty so GetSQL omits the result line.
			if (Tokens.ArgumentTokens[2] != null)
			{
				TEDBExprToken CurrentParam = Tokens.ArgumentTokens[2];
				FResultParam.ParamType = 4;
				FResultParam.Name = "Result";
				FResultParam.DataType = CurrentParam.ArgumentTokens[0].DataType;
				FResultParam.SubType = CurrentParam.ArgumentTokens[0].SubType;
				FResultParam.Length = CurrentParam.ArgumentTokens[0].Length;
				FResultParam.Scale = CurrentParam.ArgumentTokens[0].Scale;
				FResultParam.Collation = CurrentParam.ArgumentTokens[0].Collation;
			}
			else
			{
				FResultParam.ParamType = 0;
				FResultParam.Name = "";
				FResultParam.DataType = 0;
				FResultParam.SubType = 0;
				FResultParam.Length = 0;
				FResultParam.Scale = 0;
				FResultParam.Collation = 0;
			}
		}

		/// <summary/>
		public void BuildModule(TEDBExprToken Tokens)
		{
			// Argument 4 names the external module. Setting it through the properties marks the
			// routine modified and updates FModuleName.
			if (Tokens.ArgumentTokens[4] != null)
			{
				ImplementationType = 1;
				Module = Catalog.Config.Modules.FindByName(Tokens.ArgumentTokens[4].Name, true) as TEDBModule;
				Module.CheckModuleType(100);
			}
			else
			{
				ImplementationType = 0;
			}
		}

		/// <summary/>
		public void OpenModule()
		{
			// Only external routines open a module, and an existing handle prevents opening it
			// twice.
			if ((FImplementationType == 1) && (FModuleHandle == IntPtr.Zero))
			{
				TEDBModule CurrentModule = Module;
				CurrentModule.LoadModule(100);
				try
				{
					FModuleHandle = CurrentModule.OpenModule();
				}
				catch (Exception e)
				{
					// If opening fails, the exception is stored in System.aps and the module is
					// unloaded to undo LoadModule before the error is rethrown.
					object localException = e is RuntimeWrappedException ? ((RuntimeWrappedException)e).WrappedException : e;
					Borland.Delphi.Units.System.aps = localException;
					CurrentModule.UnloadModule();
					throw;
				}
			}
		}
		
		/// <summary/>
		public void CloseModule()
		{
			if ((FImplementationType == 1) && (FModuleHandle != IntPtr.Zero))
			{
				TEDBModule CurrentModule = Module;
				try
				{
					// The finally block unloads the module even when closing the handle throws.
					CurrentModule.CloseModule(ref FModuleHandle);
				}
				finally
				{
					CurrentModule.UnloadModule();
				}
			}
		}

		/// <summary/>
		public void CallExternalRoutine(TEDBParamValues ParamValues)
		{
			// Relies on FModuleHandle from a prior OpenModule, and calls the routine by its own
			// name.
			Module.CallRoutine(FModuleHandle, Name, ParamValues);
		}

		/// <summary/>
		public override string GetCreateSQL([Optional, DefaultParameterValue(true)] bool IncludeDependentObjects, [Optional, DefaultParameterValue(false)] bool DependentObjectsOnly, [Optional, DefaultParameterValue(false)] bool Restricted)
		{
			// The dependency and restriction flags are ignored, and extensions are always
			// included.
			return "CREATE " + GetSQL(true);
		}

		/// <summary/>
		public override string GetAlterSQL()
		{
			// Returns whatever the last BuildAlterSQL call cached, so BuildAlterSQL must run
			// first.
			return FAlterSQL;
		}
		
		#endregion

		/// <summary/>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class gj : TEDBPrivilegedSchemaObject.ev
		{
			/// <summary/>
			public static gj acz = new gj();

			/// <summary/>
			public gj()
			{
				// Records TEDBRoutine's type handle and takes its parent from the base class's
				// nested ev type.
				FInstanceTypeHandle = typeof(TEDBRoutine).TypeHandle;
				FClassParent = TEDBPrivilegedSchemaObject.ev.abl;
			}

			static gj()
			{
				// Forces TEDBRoutine's static constructor, and with it edbconfig's, to run before
				// gj is used.
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutine).TypeHandle);
			}

			/// <summary/>
			public override Object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
			{
				Object result = null;
				return result;
			}

			/// <summary/>
			public override Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				Object result = null;
				return result;
			}

			/// <summary/>
			public override Object xg(TEDBConfig OwnerConfig)
			{
				Object result = null;
				return result;
			}

			/// <summary/>
			public override Object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
			{
				Object result = null;
				return result;
			}

			/// <summary/>
			public virtual Object xg()
			{
				Object result = null;
				return result;
			}
		}
	}
}
