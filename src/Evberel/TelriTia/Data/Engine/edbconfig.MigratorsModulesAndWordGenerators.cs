/*
 * Holds the configuration collections for modules, word generators and migrators, and the word
 * generator object itself. Each collection has a nested helper. The helper names the catalog table
 * that stores the collection's rows, builds that table's columns and Name index, and creates the
 * collection through xg. Collections create their members in CreateObject and hand them out
 * through a typed indexer that casts each stored entry. A word generator refers to its module by
 * name and resolves and caches that module on first use. It opens a module handle lazily before
 * asking the module to split text into index words, and CloseModule and Dispose release that
 * handle.
 */
using System;
using System.Runtime.CompilerServices;
using RuntimeTypeHandle = System.RuntimeTypeHandle;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Collection of module definitions in the configuration; of the three collections here, only
	/// this one caps its size, at 1024 entries.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBModules : TEDBConfigObjects
	{
		/// <summary>
		/// Helper for TEDBModules: it records the collection's type handle, names its catalog
		/// table, builds that table's layout and creates TEDBModules instances through xg.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class hb : TEDBConfigObjects.eh
		{
			/// <summary>
			/// Single shared instance, created by the static constructor below.
			/// </summary>
			public static TEDBModules.hb ads;

			public hb()
			{
				FInstanceTypeHandle = typeof(TEDBModules).TypeHandle;
				FClassParent = TEDBConfigObjects.eh.aax;			}
			

			static hb()
			{
				ads = new TEDBModules.hb();
				// Running TEDBModules' class constructor here also runs the edbconfig unit's
				// initialization, which that constructor triggers, before the helper is used.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBModules).TypeHandle);
			}
			

			public override string GetTableName()
			{
				string result;
				result = "Modules";
				return result;
			}
			

			/// <summary>
			/// Lays out the Modules table: buffer limits, nine columns in a fixed order, and one
			/// index of type itNormal named Name.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				{
					// The blob block size depends on the catalog's configuration character set, so
					// tables built for different character sets can differ here.
					TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
					TableToUse.MaxRowBufferSize = 4096;
					TableToUse.MaxIndexBufferSize = 8192;
					TableToUse.MaxBlobBufferSize = 4096;
					// Each column is taken from GetNewObject, configured, then added; the order of
					// the Add calls sets each column's position.
					TEDBColumn tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "Name";
					tEDBColumn.DataType = EDBDataType.dtString;
					tEDBColumn.Length = 40;
					// String columns compare case-insensitively; the Description blobs leave
					// IgnoreCase unset, while CreateSQL and DropSQL set it.
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "Description";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "FilePath";
					tEDBColumn.DataType = EDBDataType.dtString;
					tEDBColumn.Length = 255;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "FileVersion";
					tEDBColumn.DataType = EDBDataType.dtString;
					tEDBColumn.Length = 15;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "FileDescription";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "Type";
					tEDBColumn.DataType = EDBDataType.dtString;
					tEDBColumn.Length = 30;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "CharacterSet";
					tEDBColumn.DataType = EDBDataType.dtString;
					tEDBColumn.Length = 30;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "CreateSQL";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "DropSQL";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					// The index takes its column by position from the Columns list, so reordering
					// the Add calls above changes which column is indexed.
					TEDBIndex tEDBIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject());
					tEDBIndex.Name = "Name";
					tEDBIndex.IndexType = TEDBIndexType.itNormal;
					TEDBIndexColumn tEDBIndexColumn = (TEDBIndexColumn)(tEDBIndex.IndexColumns.GetNewObject());
					tEDBIndexColumn.SourceColumn = TableToUse.Columns[1];
					tEDBIndex.IndexColumns.Add(tEDBIndexColumn);
					TableToUse.Indexes.Add(tEDBIndex);
				}			}
			
			/// <summary>
			/// Creates a collection owned by the given configuration; the parameterless overload
			/// below creates one with no owner passed.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig)
			{
				object result;
				result = new TEDBModules(OwnerConfig);
				return result;
			}
			

			public virtual object xg()
			{
				object result;
				result = new TEDBModules();
				return result;
			}
		}
		

		/// <summary>
		/// Read-only, typed access to modules by position; see GetModule for what a non-module
		/// entry yields.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Module")]
		[System.ComponentModel.Browsable(false)]
		public TEDBModule this[ int Index ]
		{
			get
			{
				TEDBModule result;
				result = GetModule(Index);
				return result;
			}
		}
		

		/// <summary>
		/// Uses 'as', so an entry that is not a TEDBModule gives null rather than an exception; an
		/// out-of-range index is left to Objects.
		/// </summary>
		internal TEDBModule GetModule(int Index)
		{
			TEDBModule result;
			result = Objects[Index] as TEDBModule;
			return result;
		}
		

		protected internal override string GetTypeName()
		{
			string result;
			{
				result = "module";
			}
			return result;
		}
		

		/// <summary>
		/// Every new member is a TEDBModule bound to this collection's configuration.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result;
			result = new TEDBModule(Config);
			return result;
		}
		

		/// <summary>
		/// Upper bound on the number of modules in one configuration.
		/// </summary>
		protected internal override int MaximumObjectsAllowed()
		{
			int result;
			result = 1024;
			return result;
		}
		

		/// <summary>
		/// Forces the edbconfig unit's class constructor to run first, so the unit-level state it
		/// sets up exists before any TEDBModules is used; the other types here do the same.
		/// </summary>
		static TEDBModules()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		
		public TEDBModules(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}
		

		/// <summary>
		/// This form does not pass an owning configuration to the base; the helper's parameterless
		/// xg calls it.
		/// </summary>
		public TEDBModules()
		{
		}
		
	}
	

	/// <summary>
	/// Collection of word generators; besides typed access it can close every member's module
	/// handle in one call.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBWordGenerators : TEDBConfigObjects
	{
		/// <summary>
		/// Helper for TEDBWordGenerators, built like the modules helper but for the WordGenerators
		/// table.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class hc : TEDBConfigObjects.eh
		{
			public static TEDBWordGenerators.hc adt;

			public hc()
			{
				FInstanceTypeHandle = typeof(TEDBWordGenerators).TypeHandle;
				FClassParent = TEDBConfigObjects.eh.aax;			}
			

			static hc()
			{
				adt = new TEDBWordGenerators.hc();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBWordGenerators).TypeHandle);
			}
			

			public override string GetTableName()
			{
				string result;
				result = "WordGenerators";
				return result;
			}
			

			/// <summary>
			/// Lays out the WordGenerators table with Name, Description, ModuleName, CreateSQL and
			/// DropSQL, the same buffer limits as the Modules table, and an index named Name.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				{
					TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
					TableToUse.MaxRowBufferSize = 4096;
					TableToUse.MaxIndexBufferSize = 8192;
					TableToUse.MaxBlobBufferSize = 4096;
					TEDBColumn tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "Name";
					tEDBColumn.DataType = EDBDataType.dtString;
					tEDBColumn.Length = 40;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "Description";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					// Stores the referenced module by name, matching how TEDBWordGenerator keeps
					// FModuleName and resolves the module from it.
					tEDBColumn.Name = "ModuleName";
					tEDBColumn.DataType = EDBDataType.dtString;
					tEDBColumn.Length = 255;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "CreateSQL";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "DropSQL";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					TEDBIndex tEDBIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject());
					tEDBIndex.Name = "Name";
					tEDBIndex.IndexType = TEDBIndexType.itNormal;
					TEDBIndexColumn tEDBIndexColumn = (TEDBIndexColumn)(tEDBIndex.IndexColumns.GetNewObject());
					tEDBIndexColumn.SourceColumn = TableToUse.Columns[1];
					tEDBIndex.IndexColumns.Add(tEDBIndexColumn);
					TableToUse.Indexes.Add(tEDBIndex);
				}			}
			
			public override object xg(TEDBConfig OwnerConfig)
			{
				object result;
				result = new TEDBWordGenerators(OwnerConfig);
				return result;
			}
			

			public virtual object xg()
			{
				object result;
				result = new TEDBWordGenerators();
				return result;
			}
		}
		

		[System.Runtime.CompilerServices.IndexerName("WordGenerator")]
		[System.ComponentModel.Browsable(false)]
		public TEDBWordGenerator this[ int Index ]
		{
			get
			{
				TEDBWordGenerator result;
				result = GetWordGenerator(Index);
				return result;
			}
		}
		

		/// <summary>
		/// Same 'as' cast as the module collection: an entry of another type yields null.
		/// </summary>
		internal TEDBWordGenerator GetWordGenerator(int Index)
		{
			TEDBWordGenerator result;
			result = Objects[Index] as TEDBWordGenerator;
			return result;
		}
		

		protected internal override string GetTypeName()
		{
			string result;
			{
				result = "word generator";
			}
			return result;
		}
		

		/// <summary>
		/// Every new member is a TEDBWordGenerator bound to this configuration.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result;
			result = new TEDBWordGenerator(Config);
			return result;
		}
		

		/// <summary>
		/// Walks the members from 0 to Count - 1 and closes each one's module handle; with Count 0
		/// the loop body never runs.
		/// </summary>
		public void CloseModules()
		{
			{
				int num = 0;
				int num2 = Count - 1;
				int num3 = num;
				if (num3 <= num2)
				{
					num2++;
					do
					{
						// For a generator that never opened its module, this call does nothing.
						this[num3].CloseModule();
						num3++;
					}
					while (num3 != num2);
				}
			}		}
		

		static TEDBWordGenerators()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		
		public TEDBWordGenerators(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}
		

		public TEDBWordGenerators()
		{
		}
		
	}
	

	/// <summary>
	/// A word generator that uses a named module: it opens a handle in that module on demand and
	/// calls the module to produce text index words.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBWordGenerator : TEDBConfigObject
	{
		/// <summary>
		/// Helper for TEDBWordGenerator objects; it records the type handle and creates instances
		/// through xg.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class hd : TEDBConfigObject.ei
		{
			public static TEDBWordGenerator.hd adu;

			public hd()
			{
				FInstanceTypeHandle = typeof(TEDBWordGenerator).TypeHandle;
				FClassParent = TEDBConfigObject.ei.aay;			}
			

			static hd()
			{
				adu = new TEDBWordGenerator.hd();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBWordGenerator).TypeHandle);
			}
			

			public override object xg(TEDBConfig OwnerConfig)
			{
				object result;
				result = new TEDBWordGenerator(OwnerConfig);
				return result;
			}
			

			public virtual object xg()
			{
				object result;
				result = new TEDBWordGenerator();
				return result;
			}
		}
		

		/// <summary>
		/// Getting resolves and caches the module by name; setting replaces the cached module and
		/// updates the stored name.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBModule Module
		{
			get
			{
				TEDBModule result;
				result = GetModule();
				return result;
			}
			set
			{
				SetModule(value);
			}
		}
		

		/// <summary>
		/// Read-only here; the name changes through the Module setter, Assign, Load or a rename of
		/// the referenced module.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string ModuleName
		{
			get
			{
				string result;
				result = FModuleName;
				return result;
			}
		}
		

		/// <summary>
		/// Stored link to the module, used by Save, Load, Compare, Assign and the dependency
		/// methods.
		/// </summary>
		internal string FModuleName;
		/// <summary>
		/// Cached module object, looked up from FModuleName on demand and cleared by
		/// ResetReferences.
		/// </summary>
		internal TEDBModule FModule;
		/// <summary>
		/// Handle returned by the module's OpenModule; IntPtr.Zero means no handle is open, and
		/// OpenModule and CloseModule test exactly that.
		/// </summary>
		internal System.IntPtr FModuleHandle;
		/// <summary>
		/// Looks the module up by FModuleName only while the cache is empty, so repeated calls cost
		/// one lookup until ResetReferences clears it.
		/// </summary>
		internal TEDBModule GetModule()
		{
			TEDBModule result;
			{
				if ((FModule) == null)
				{
					FModule = (TEDBModule)(Config.Modules.FindByName(FModuleName, true));
				}
				result = FModule;
			}
			return result;
		}
		

		/// <summary>
		/// Sets Modified only when the new module's name differs ordinally from the stored one;
		/// assigning a module named "Stem" when FModuleName is "stem" updates the name and sets
		/// Modified, because an ordinal comparison distinguishes case.
		/// </summary>
		internal void SetModule(TEDBModule Value)
		{
			{
				FModule = Value;
				if (System.String.Compare(FModule.Name, FModuleName, System.StringComparison.Ordinal) != 0)
				{
					FModuleName = FModule.Name;
					Modified = true;
				}
			}		}
		

		protected internal override string GetTypeName()
		{
			string result;
			{
				result = "word generator";
			}
			return result;
		}
		

		/// <summary>
		/// Clears the cached module after the base reset, so the next Module access looks it up
		/// again by name.
		/// </summary>
		protected internal override void ResetReferences()
		{
			{
				base.ResetReferences();
				FModule = null;
			}		}
		

		/// <summary>
		/// When TargetObject is the module this generator names, the generator joins that module's
		/// dependency list.
		/// </summary>
		protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
		{
			if ((TargetObject is TEDBModule) && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FModuleName, TargetObject.Name))
			{
				TargetObject.Dependencies.Add(this);
			}
		}
		

		/// <summary>
		/// Follows a module rename: if TargetObject is the named module, the stored name becomes
		/// NewName and the object is marked modified; FModule keeps its current value.
		/// </summary>
		protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [System.Runtime.InteropServices.In] string NewName)
		{
			if ((TargetObject is TEDBModule) && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FModuleName, TargetObject.Name))
			{
				FModuleName = NewName;
				Modified = true;
			}
		}
		

		/// <summary>
		/// Dependencies on this generator are recorded through the configuration's Databases
		/// collection.
		/// </summary>
		protected internal override void SetDependencies()
		{
			TEDBConfig config = FConfig;
			config.Databases.AddDependenciesToObject(this);
		}
		

		/// <summary>
		/// Renames of this generator are likewise forwarded to the Databases collection, as are
		/// deletions below.
		/// </summary>
		protected internal override void RenameDependencies([System.Runtime.InteropServices.In] string NewName)
		{
			TEDBConfig config = FConfig;
			config.Databases.RenameDependenciesToObject(this, NewName);
		}
		

		protected internal override void DeleteDependencies()
		{
			TEDBConfig config = FConfig;
			config.Databases.DeleteDependenciesToObject(this);
		}
		

		/// <summary>
		/// Adds the module name's string size to the base estimate.
		/// </summary>
		protected internal override int GetMemorySize()
		{
			int result;
			{
				result = base.GetMemorySize();
				result += Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FModuleName);
			}
			return result;
		}
		

		/// <summary>
		/// Closes any open module handle before base disposal; Disposed_ prevents a second pass.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				CloseModule();
				base.Dispose();
				Disposed_ = true;
			}
		}
		

		/// <summary>
		/// Copies the module name only; this generator's cached module object and any open handle
		/// are left as they are.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject, [System.Runtime.InteropServices.DefaultParameterValue(true)][System.Runtime.InteropServices.Optional]bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBWordGenerator)
			{
				FModuleName = (((FromObject) as TEDBWordGenerator)).FModuleName;
			}
		}
		

		/// <summary>
		/// Turns a passing base comparison into false when the other object is a word generator
		/// whose module name differs by SameString.
		/// </summary>
		public override bool Compare(TEDBConfigObject ObjectToCompare, [System.Runtime.InteropServices.DefaultParameterValue(true)][System.Runtime.InteropServices.Optional]bool CompareID)
		{
			bool result;
			result = base.Compare(ObjectToCompare, CompareID);
			if (result && (ObjectToCompare is TEDBWordGenerator) && !Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(FModuleName, ((ObjectToCompare) as TEDBWordGenerator).FModuleName))
			{
				result = false;
			}
			return result;
		}
		

		/// <summary>
		/// Writes the module name after the base fields; Load reads them in the same order, so the
		/// two must change together.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream, [System.Runtime.InteropServices.DefaultParameterValue(false)][System.Runtime.InteropServices.Optional]bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			Stream.WriteString(FModuleName, 0, false, 0);
		}
		

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			Stream.ReadString(ref FModuleName, false, 0);
		}
		

		/// <summary>
		/// Opens at most one handle and does nothing when one is already open. The module is loaded
		/// first, and if opening fails it is unloaded again before the exception propagates, so a
		/// failed open leaves no extra load behind.
		/// </summary>
		public void OpenModule()
		{
			if ((FModuleHandle) == System.IntPtr.Zero)
			{
				TEDBModule module = Module;
				module.LoadModule(300);
				try
				{
					FModuleHandle = module.OpenModule();
				}
				catch
				{
					module.UnloadModule();
					throw;
				}
			}		}
		

		/// <summary>
		/// Does nothing when no handle is open. The module is unloaded even when closing the handle
		/// throws, which matches the load in OpenModule; the handle is passed by reference, so the
		/// module's CloseModule sets what it holds afterward.
		/// </summary>
		public void CloseModule()
		{
			if ((FModuleHandle) != System.IntPtr.Zero)
			{
				TEDBModule module = Module;
				try
				{
					module.CloseModule(ref FModuleHandle);
				}
				finally
				{
					module.UnloadModule();
				}
			}		}
		

		/// <summary>
		/// Opens the module on first use, then passes the handle and arguments to the module's word
		/// generator, which updates Position and Word; SearchWords is passed through unchanged.
		/// </summary>
		public void GetNextTextIndexWord(int Collation, [System.Runtime.InteropServices.In] string Text, ref int Position, ref string Word, [System.Runtime.InteropServices.DefaultParameterValue(false)][System.Runtime.InteropServices.Optional]bool SearchWords)
		{
			OpenModule();
			Module.CallWordGenerator(FModuleHandle, Collation, Text, ref Position, ref Word, SearchWords);
		}
		

		/// <summary>
		/// Returns an empty string when no module name is set. Otherwise it builds a CREATE WORD
		/// GENERATOR statement with the name and module name in double quotes, plus a DESCRIPTION
		/// clause in single quotes when the description comparison finds it non-empty. For example,
		/// generator G using module M gives CREATE WORD GENERATOR "G", a line break, then MODULE
		/// "M"; the optional flags are not consulted.
		/// </summary>
		public override string GetCreateSQL([System.Runtime.InteropServices.DefaultParameterValue(true)][System.Runtime.InteropServices.Optional]bool IncludeDependentObjects, [System.Runtime.InteropServices.DefaultParameterValue(false)][System.Runtime.InteropServices.Optional]bool DependentObjectsOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)][System.Runtime.InteropServices.Optional]bool Restricted)
		{
			string result;
			if (!string.IsNullOrEmpty(FModuleName))
			{
				string header = "CREATE WORD GENERATOR " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Name, '"');
				result = header + "\r\n" + "MODULE " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Module.Name, '"');
				if (System.String.Compare(Description, "", System.StringComparison.OrdinalIgnoreCase) != 0)
				{
					result += "\r\n" + "DESCRIPTION " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(TrimCatalogExpression(Description), '\'');
					return result;
				}
			}
			else
			{
				result = "";
			}
			return result;
		}
		

		/// <summary>
		/// The optional flags do not change the result: it is always a DROP WORD GENERATOR
		/// statement with the name in double quotes.
		/// </summary>
		public override string GetDropSQL([System.Runtime.InteropServices.DefaultParameterValue(true)][System.Runtime.InteropServices.Optional]bool IncludeDependentObjects, [System.Runtime.InteropServices.DefaultParameterValue(false)][System.Runtime.InteropServices.Optional]bool DependentObjectsOnly)
		{
			string result;
			result = "DROP WORD GENERATOR " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Name, '"');
			return result;
		}
		

		static TEDBWordGenerator()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		
		public TEDBWordGenerator(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}
		

		public TEDBWordGenerator()
		{
		}
		
	}
	

	/// <summary>
	/// Collection of migrators; its helper builds a Migrators table with the same columns and index
	/// as the WordGenerators table.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBMigrators : TEDBConfigObjects
	{
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class he : TEDBConfigObjects.eh
		{
			public static TEDBMigrators.he adv;

			public he()
			{
				FInstanceTypeHandle = typeof(TEDBMigrators).TypeHandle;
				FClassParent = TEDBConfigObjects.eh.aax;			}
			

			static he()
			{
				adv = new TEDBMigrators.he();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMigrators).TypeHandle);
			}
			

			public override string GetTableName()
			{
				string result;
				result = "Migrators";
				return result;
			}
			

			/// <summary>
			/// The column layout matches the WordGenerators table: Name, Description, ModuleName,
			/// CreateSQL and DropSQL.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				{
					TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
					TableToUse.MaxRowBufferSize = 4096;
					TableToUse.MaxIndexBufferSize = 8192;
					TableToUse.MaxBlobBufferSize = 4096;
					TEDBColumn tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "Name";
					tEDBColumn.DataType = EDBDataType.dtString;
					tEDBColumn.Length = 40;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "Description";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "ModuleName";
					tEDBColumn.DataType = EDBDataType.dtString;
					tEDBColumn.Length = 255;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "CreateSQL";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					tEDBColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
					tEDBColumn.Name = "DropSQL";
					tEDBColumn.DataType = EDBDataType.dtBlob;
					tEDBColumn.SubType = 150;
					tEDBColumn.IgnoreCase = true;
					TableToUse.Columns.Add(tEDBColumn);
					TEDBIndex tEDBIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject());
					tEDBIndex.Name = "Name";
					tEDBIndex.IndexType = TEDBIndexType.itNormal;
					TEDBIndexColumn tEDBIndexColumn = (TEDBIndexColumn)(tEDBIndex.IndexColumns.GetNewObject());
					tEDBIndexColumn.SourceColumn = TableToUse.Columns[1];
					tEDBIndex.IndexColumns.Add(tEDBIndexColumn);
					TableToUse.Indexes.Add(tEDBIndex);
				}			}
			
			public override object xg(TEDBConfig OwnerConfig)
			{
				object result;
				result = new TEDBMigrators(OwnerConfig);
				return result;
			}
			

			public virtual object xg()
			{
				object result;
				result = new TEDBMigrators();
				return result;
			}
		}
		

		[System.Runtime.CompilerServices.IndexerName("Migrator")]
		[System.ComponentModel.Browsable(false)]
		public TEDBMigrator this[ int Index ]
		{
			get
			{
				TEDBMigrator result;
				result = GetMigrator(Index);
				return result;
			}
		}
		

		/// <summary>
		/// As with the other collections, an entry of another type yields null.
		/// </summary>
		internal TEDBMigrator GetMigrator(int Index)
		{
			TEDBMigrator result;
			result = Objects[Index] as TEDBMigrator;
			return result;
		}
		

		protected internal override string GetTypeName()
		{
			string result;
			{
				result = "migrator";
			}
			return result;
		}
		

		/// <summary>
		/// Every new member is a TEDBMigrator bound to this configuration.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result;
			result = new TEDBMigrator(Config);
			return result;
		}
		

		/// <summary>
		/// Runs the edbconfig unit's class constructor first, as the other types here do.
		/// </summary>
		static TEDBMigrators()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		
		public TEDBMigrators(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}
		

		public TEDBMigrators()
		{
		}
		
	}
	
}
