/*
 * Describes files held in a store and the abstract manager that lists and moves them.
 * TEDBStoreFile holds one file's metadata and writes or reads it through a TEDBMemoryStream in a
 * layout chosen by its FileType. TEDBStoreFilesList owns an ordered set of these records and
 * serializes them as a count followed by each record in turn. TEDBStoreManager keeps one such list
 * for its whole lifetime, tracks an opened flag, and leaves listing, reading, writing, copying,
 * renaming and deleting to subclasses. TEDBProgressInfo carries a percentage that Start resets to
 * 0 and Finish sets to 100.
 */
using Borland.Delphi;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Values of TEDBStoreFile.FileType, an int: a file that is neither a backup nor an updates
	/// file, a backup (with the catalog fields), or an updates file.
	/// </summary>
	public static class TEDBFileItemType
	{
		/// <summary>
		/// Selects the short stream layout: name, creation time, size and modification time, with
		/// no database, creator, compression or table fields.
		/// </summary>
		public const int fiInvalid = 0;
		/// <summary>
		/// The only layout that also stores IncludesCatalog and CatalogVersion, written between the
		/// modification time and the table count.
		/// </summary>
		public const int fiBackup = 1;
		/// <summary>
		/// Uses the same layout as a backup but without the catalog flag and catalog version.
		/// </summary>
		public const int fiUpdate = 2;
	}

	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbstoremgr")]
	public class TEDBStoreFile
	{
		/// <summary>
		/// Holds one of the TEDBFileItemType values; Load reads it first because it decides which
		/// fields follow in the stream.
		/// </summary>
		internal int FType;

		internal string FName;

		/// <summary>
		/// Assign copies this field, but neither Save nor Load writes or reads it, so it does not
		/// survive a round trip through a stream.
		/// </summary>
		internal string FDescription;

		internal string FDatabaseName;

		internal string FDatabasePath;

		internal long FCreatedOn;

		internal string FCreatedBy;

		internal int FCompressionLevel;

		internal long FSize;

		internal long FModifiedOn;

		internal bool FIncludesCatalog;

		internal Borland.Delphi.Currency FCatalogVersion;

		/// <summary>
		/// Starts at 0 with FTables null; SetNumTables, Assign and Load resize FTables to this
		/// count, and a negative count gives an empty array.
		/// </summary>
		internal int FNumTables;

		internal string[] FTables;

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class TEDBStoreFileClass : Borland.Delphi.g
		{
		    /// <summary>
		    /// Shared class-reference object, created once by the static constructor below.
		    /// </summary>
		    public static TEDBStoreFile.TEDBStoreFileClass Instance;
		
		    public virtual object CreateInstance()
		    {
		        // Returns a new record with every field at its default value.
		        object result = new TEDBStoreFile();
		        return result;
		    }
		
		    public TEDBStoreFileClass() : 
		        base()
		    {
		        this.FInstanceTypeHandle = typeof(TEDBStoreFile).TypeHandle;
		    }
		
		    static TEDBStoreFileClass()
		    {
		        // The singleton is created first, then the outer type's static constructor is
		        // forced to run so its initialization has happened before the reference is used.
		        TEDBStoreFile.TEDBStoreFileClass.Instance = new TEDBStoreFile.TEDBStoreFileClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStoreFile).TypeHandle);
		    }
		}

		static TEDBStoreFile()
		{
			// Forces the static initialization of the edbstoremgr unit type before any
			// TEDBStoreFile is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbstoremgr).TypeHandle);
		}

		public TEDBStoreFile()
		{
		}

		/// <summary>
		/// Resizes the table-name array and keeps the leading entries: with names A, B, C, setting
		/// 2 keeps A and B, and setting 5 gives A, B, C and two null slots. Setting the current
		/// count does nothing, so setting 0 on a new record leaves FTables null.
		/// </summary>
		internal void SetNumTables(int Value)
		{
			if ((Value != this.FNumTables))
			{
				this.FNumTables = Value;
				TEDBStoreFile target = this;
				string[] oldTables = target.FTables;
				int newLength = this.FNumTables;
				// A negative count becomes an empty array, while FNumTables keeps the negative
				// value.
				string[] newTables = new string[((newLength >= 0)?newLength:0)];
				if (((newLength > 0) && (oldTables != null)))
				{
					int copyCount;
					// Only the first min(old length, new length) references are copied; any added
					// slots stay null.
					copyCount = ((oldTables as System.Array).Length);
					if ((copyCount > newLength))
					{
						copyCount = newLength;
					}
					if ((copyCount > 0))
					{
						System.Array.Copy(oldTables, newTables, copyCount);
					}
				}
				target.FTables = newTables;
			}
		}

		[Browsable(false)]
		public int FileType
		{
			get
			{
				int result = this.FType;
				return result;
			}
			set
			{
				this.FType = value;
			}
		}

		[Browsable(false)]
		public string Name
		{
			get
			{
				string result = this.FName;
				return result;
			}
			set
			{
				this.FName = value;
			}
		}

		[Browsable(false)]
		public string Description
		{
			get
			{
				string result = this.FDescription;
				return result;
			}
			set
			{
				this.FDescription = value;
			}
		}

		[Browsable(false)]
		public string DatabaseName
		{
			get
			{
				string result = this.FDatabaseName;
				return result;
			}
			set
			{
				this.FDatabaseName = value;
			}
		}

		[Browsable(false)]
		public string DatabasePath
		{
			get
			{
				string result = this.FDatabasePath;
				return result;
			}
			set
			{
				this.FDatabasePath = value;
			}
		}

		[Browsable(false)]
		public long CreatedOn
		{
			get
			{
				long result = this.FCreatedOn;
				return result;
			}
			set
			{
				this.FCreatedOn = value;
			}
		}

		[Browsable(false)]
		public string CreatedBy
		{
			get
			{
				string result = this.FCreatedBy;
				return result;
			}
			set
			{
				this.FCreatedBy = value;
			}
		}

		[Browsable(false)]
		public int CompressionLevel
		{
			get
			{
				int result = this.FCompressionLevel;
				return result;
			}
			set
			{
				this.FCompressionLevel = value;
			}
		}

		[Browsable(false)]
		public long Size
		{
			get
			{
				long result = this.FSize;
				return result;
			}
			set
			{
				this.FSize = value;
			}
		}

		[Browsable(false)]
		public long ModifiedOn
		{
			get
			{
				long result = this.FModifiedOn;
				return result;
			}
			set
			{
				this.FModifiedOn = value;
			}
		}

		[Browsable(false)]
		public bool IncludesCatalog
		{
			get
			{
				bool result = this.FIncludesCatalog;
				return result;
			}
			set
			{
				this.FIncludesCatalog = value;
			}
		}

		[Browsable(false)]
		public Borland.Delphi.Currency CatalogVersion
		{
			get
			{
				Borland.Delphi.Currency result = this.FCatalogVersion;
				return result;
			}
			set
			{
				this.FCatalogVersion = value;
			}
		}

		[Browsable(false)]
		public int NumTables
		{
			get
			{
				int result = this.FNumTables;
				return result;
			}
			set
			{
				// Goes through SetNumTables so that FTables is resized together with the count.
				this.SetNumTables(value);
			}
		}

		[Browsable(false)]
		public string[] Tables
		{
			get
			{
				// Returns the live array rather than a copy, so writing to its elements changes
				// this record.
				string[] result = this.FTables;
				return result;
			}
		}

		/// <summary>
		/// Copies every field from FromFile, Description included, and gives this record its own
		/// table array filled with FromFile's names, so resizing either record later does not
		/// affect the other.
		/// </summary>
		public void Assign(TEDBStoreFile FromFile)
		{
			this.FType = FromFile.FType;
			this.FName = FromFile.FName;
			this.FDescription = FromFile.FDescription;
			this.FDatabaseName = FromFile.FDatabaseName;
			this.FDatabasePath = FromFile.FDatabasePath;
			this.FCreatedOn = FromFile.FCreatedOn;
			this.FCreatedBy = FromFile.FCreatedBy;
			this.FCompressionLevel = FromFile.FCompressionLevel;
			this.FSize = FromFile.FSize;
			this.FModifiedOn = FromFile.FModifiedOn;
			this.FIncludesCatalog = FromFile.FIncludesCatalog;
			this.FCatalogVersion = FromFile.FCatalogVersion;
			this.FNumTables = FromFile.FNumTables;
			TEDBStoreFile target = this;
			string[] oldTables = target.FTables;
			int newLength = this.FNumTables;
			// The resize briefly keeps this record's old names, but the loop below overwrites each
			// slot up to the new count.
			string[] newTables = new string[((newLength >= 0)?newLength:0)];
			if (((newLength > 0) && (oldTables != null)))
			{
				int copyCount;
				copyCount = ((oldTables as System.Array).Length);
				if ((copyCount > newLength))
				{
					copyCount = newLength;
				}
				if ((copyCount > 0))
				{
					System.Array.Copy(oldTables, newTables, copyCount);
				}
			}
			target.FTables = newTables;
			int start = 0;
			int limit = (this.FNumTables - 1);
			int i = start;
			// limit is raised by one so the do-while visits indexes 0 to FNumTables - 1; with a
			// count of 0 or less the whole block is skipped. The other counted loops in this file
			// follow the same pattern.
			if ((limit >= i))
			{
				limit++;
				do
				{
					this.FTables[i] = FromFile.FTables[i];
					i++;
				}
				while (i != limit);
			}
		}

		/// <summary>
		/// Reads fields in exactly the order Save writes them, so any change to one must be
		/// mirrored in the other. For a type outside 0 to 2 only the type and name are read, and
		/// every other field keeps its previous value.
		/// </summary>
		public void Load(TEDBMemoryStream Stream)
		{
			this.FType = Stream.ReadInteger();
			Stream.ReadString(ref this.FName, false, 0);
			// FileType returns the FType just read, so the switch picks the layout from the stream
			// itself.
			switch (this.FileType)
			{
				case 0:
					this.FCreatedOn = Stream.ReadLargeInt();
					this.FSize = Stream.ReadLargeInt();
					this.FModifiedOn = Stream.ReadLargeInt();
					break;
				case 1:
				{
					// Reads the full layout: database name and path, creation time, creator,
					// compression level, size, modification time, catalog flag and version, then a
					// count and that many table names.
					Stream.ReadString(ref this.FDatabaseName, false, 0);
					Stream.ReadString(ref this.FDatabasePath, false, 0);
					this.FCreatedOn = Stream.ReadLargeInt();
					Stream.ReadString(ref this.FCreatedBy, false, 0);
					this.FCompressionLevel = Stream.ReadInteger();
					this.FSize = Stream.ReadLargeInt();
					this.FModifiedOn = Stream.ReadLargeInt();
					this.FIncludesCatalog = Stream.ReadBoolean();
					this.FCatalogVersion = Stream.ReadCurrency();
					// The count is stored before the resize so that the array is sized to the
					// stored count before any name is read into it.
					this.FNumTables = Stream.ReadInteger();
					TEDBStoreFile target = this;
					string[] oldTables = target.FTables;
					int newLength = this.FNumTables;
					string[] newTables = new string[((newLength >= 0)?newLength:0)];
					if (((newLength > 0) && (oldTables != null)))
					{
						int copyCount;
						copyCount = ((oldTables as System.Array).Length);
						if ((copyCount > newLength))
						{
							copyCount = newLength;
						}
						if ((copyCount > 0))
						{
							System.Array.Copy(oldTables, newTables, copyCount);
						}
					}
					target.FTables = newTables;
					int start = 0;
					int limit = (this.FNumTables - 1);
					int i = start;
					if ((limit >= i))
					{
						limit++;
						do
						{
							// Each name is read by reference straight into its array slot.
							Stream.ReadString(ref this.FTables[i], false, 0);
							i++;
						}
						while (i != limit);
					}
					break;
				}
				case 2:
				{
					// The same sequence as type 1 minus the catalog flag and version, so
					// IncludesCatalog and CatalogVersion keep whatever values the record already
					// had.
					Stream.ReadString(ref this.FDatabaseName, false, 0);
					Stream.ReadString(ref this.FDatabasePath, false, 0);
					this.FCreatedOn = Stream.ReadLargeInt();
					Stream.ReadString(ref this.FCreatedBy, false, 0);
					this.FCompressionLevel = Stream.ReadInteger();
					this.FSize = Stream.ReadLargeInt();
					this.FModifiedOn = Stream.ReadLargeInt();
					this.FNumTables = Stream.ReadInteger();
					TEDBStoreFile target = this;
					string[] oldTables = target.FTables;
					int newLength = this.FNumTables;
					string[] newTables = new string[((newLength >= 0)?newLength:0)];
					if (((newLength > 0) && (oldTables != null)))
					{
						int copyCount;
						copyCount = ((oldTables as System.Array).Length);
						if ((copyCount > newLength))
						{
							copyCount = newLength;
						}
						if ((copyCount > 0))
						{
							System.Array.Copy(oldTables, newTables, copyCount);
						}
					}
					target.FTables = newTables;
					int start = 0;
					int limit = (this.FNumTables - 1);
					int i = start;
					if ((limit >= i))
					{
						limit++;
						do
						{
							Stream.ReadString(ref this.FTables[i], false, 0);
							i++;
						}
						while (i != limit);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Writes the type and name, then the fields for that type; the table loops write NumTables
		/// names, so FTables must hold at least that many entries. A type outside 0 to 2 writes
		/// only the type and name.
		/// </summary>
		public void Save(TEDBMemoryStream Stream)
		{
			Stream.WriteInteger(this.FType);
			Stream.WriteString(this.FName, 0, false, 0);
			int i;
			switch (this.FileType)
			{
				case 0:
					Stream.WriteLargeInt(this.FCreatedOn);
					Stream.WriteLargeInt(this.FSize);
					Stream.WriteLargeInt(this.FModifiedOn);
					break;
				case 1:
					Stream.WriteString(this.FDatabaseName, 0, false, 0);
					Stream.WriteString(this.FDatabasePath, 0, false, 0);
					Stream.WriteLargeInt(this.FCreatedOn);
					Stream.WriteString(this.FCreatedBy, 0, false, 0);
					Stream.WriteInteger(this.FCompressionLevel);
					Stream.WriteLargeInt(this.FSize);
					Stream.WriteLargeInt(this.FModifiedOn);
					Stream.WriteBoolean(this.FIncludesCatalog);
					Stream.WriteCurrency(this.FCatalogVersion);
					Stream.WriteInteger(this.FNumTables);
					// Both table loops share the variable i, which is declared before the switch.
					int catalogStart = 0;
					int catalogLimit = (this.FNumTables - 1);
					i = catalogStart;
					if ((catalogLimit >= i))
					{
						catalogLimit++;
						do
						{
							Stream.WriteString(this.FTables[i], 0, false, 0);
							i++;
						}
						while (i != catalogLimit);
					}
					break;
				case 2:
					Stream.WriteString(this.FDatabaseName, 0, false, 0);
					Stream.WriteString(this.FDatabasePath, 0, false, 0);
					Stream.WriteLargeInt(this.FCreatedOn);
					Stream.WriteString(this.FCreatedBy, 0, false, 0);
					Stream.WriteInteger(this.FCompressionLevel);
					Stream.WriteLargeInt(this.FSize);
					Stream.WriteLargeInt(this.FModifiedOn);
					Stream.WriteInteger(this.FNumTables);
					int tableStart = 0;
					int tableLimit = (this.FNumTables - 1);
					i = tableStart;
					if ((tableLimit >= i))
					{
						tableLimit++;
						do
						{
							Stream.WriteString(this.FTables[i], 0, false, 0);
							i++;
						}
						while (i != tableLimit);
					}
					break;
			}
		}

		/// <summary>
		/// Delegates to TObjectHelper, as do the class-information members that follow.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static string ClassName(TEDBStoreFile.TEDBStoreFileClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static bool ClassNameIs(TEDBStoreFile.TEDBStoreFileClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBStoreFile.TEDBStoreFileClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static Type ClassInfo(TEDBStoreFile.TEDBStoreFileClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static bool InheritsFrom(TEDBStoreFile.TEDBStoreFileClass Self, Borland.Delphi.g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static MemberInfo MethodAddress(TEDBStoreFile.TEDBStoreFileClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static string MethodName(TEDBStoreFile.TEDBStoreFileClass Self, MemberInfo ACode)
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
	}

	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbstoremgr")]
	public class TEDBStoreFilesList : System.IDisposable
	{
		/// <summary>
		/// Backing array whose length is the capacity; only the first FNumStoreFiles entries are in
		/// use.
		/// </summary>
		internal TEDBStoreFile[] FStoreFiles;

		internal int FNumStoreFiles;

		/// <summary>
		/// The capacity only ever grows; Clear leaves both the capacity and the array in place.
		/// </summary>
		internal int FStoreFilesCapacity;

		/// <summary>
		/// Set by Dispose so that its cleanup runs once.
		/// </summary>
		protected internal bool Disposed_;

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class TEDBStoreFilesListClass : Borland.Delphi.g
		{
		    public static TEDBStoreFilesList.TEDBStoreFilesListClass Instance;
		
		    public virtual object CreateInstance()
		    {
		        object result = new TEDBStoreFilesList();
		        return result;
		    }
		
		    public TEDBStoreFilesListClass() : 
		        base()
		    {
		        this.FInstanceTypeHandle = typeof(TEDBStoreFilesList).TypeHandle;
		    }
		
		    static TEDBStoreFilesListClass()
		    {
		        TEDBStoreFilesList.TEDBStoreFilesListClass.Instance = new TEDBStoreFilesList.TEDBStoreFilesListClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStoreFilesList).TypeHandle);
		    }
		}

		/// <summary>
		/// Passes the requested size through edbcommon.BlockOffset with 64 and reallocates only
		/// when the result exceeds the current capacity, copying the existing references into the
		/// new array; a smaller result never shrinks the array.
		/// </summary>
		internal void SetStoreFilesCapacity(int Value)
		{
			Value = Evberel.TelriTia.Data.Engine.Units.edbcommon.BlockOffset(Value, 64);
			if ((Value > this.FStoreFilesCapacity))
			{
				TEDBStoreFilesList target = this;
				TEDBStoreFile[] oldFiles = target.FStoreFiles;
				int newLength = Value;
				TEDBStoreFile[] newFiles = new TEDBStoreFile[((newLength >= 0)?newLength:0)];
				if (((Value > 0) && (oldFiles != null)))
				{
					int copyCount;
					copyCount = ((oldFiles as System.Array).Length);
					if ((copyCount > Value))
					{
						copyCount = Value;
					}
					if ((copyCount > 0))
					{
						System.Array.Copy(oldFiles, newFiles, copyCount);
					}
				}
				target.FStoreFiles = newFiles;
				this.FStoreFilesCapacity = Value;
			}
		}

		public TEDBStoreFilesList()
			: base()
		{
		}

		/// <summary>
		/// The first call frees the contained records through Clear; later calls do nothing.
		/// </summary>
		public virtual void Dispose()
		{
			if (!this.Disposed_)
			{
				this.Clear();
				this.Disposed_ = true;
			}
		}

		[Browsable(false)]
		public int NumStoreFiles
		{
			get
			{
				int result = this.FNumStoreFiles;
				return result;
			}
		}

		[Browsable(false)]
		public TEDBStoreFile[] StoreFiles
		{
			get
			{
				// Returns the backing array itself; iterate it only up to NumStoreFiles, since
				// slots past the count are not in use.
				TEDBStoreFile[] result = this.FStoreFiles;
				return result;
			}
		}

		/// <summary>
		/// The list takes ownership of Value, and Clear and Dispose later free it. The count is
		/// raised before capacity is ensured, so the new item goes to index count - 1: adding to an
		/// empty list gives a count of 1 and writes index 0.
		/// </summary>
		public void AddStoreFile(TEDBStoreFile Value)
		{
			this.FNumStoreFiles = (this.FNumStoreFiles + 1);
			this.SetStoreFilesCapacity(this.FNumStoreFiles);
			this.FStoreFiles[(this.FNumStoreFiles - 1)] = Value;
		}

		/// <summary>
		/// Frees records from last to first through FreeAndNil, writing each result back into its
		/// slot; the finally block resets the count to 0 even if freeing a record throws.
		/// </summary>
		public void Clear()
		{
			try
			{
				int i = (this.FNumStoreFiles - 1);
				if ((i >= 0))
				{
					do
					{
						object item = this.FStoreFiles[i];
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref item);
						this.FStoreFiles[i] = (item as TEDBStoreFile);
						i--;
					}
					while (i != -1);
				}
			}
			finally
			{
				this.FNumStoreFiles = 0;
			}
		}

		/// <summary>
		/// Makes a deep copy: it frees this list's own records, then creates a new record for each
		/// source entry and fills it with TEDBStoreFile.Assign, so the two lists never share record
		/// objects.
		/// </summary>
		public void Assign(TEDBStoreFilesList FromFilesList)
		{
			this.Clear();
			int start = 0;
			int limit = (FromFilesList.NumStoreFiles - 1);
			int i = start;
			if ((limit >= i))
			{
				limit++;
				do
				{
					TEDBStoreFile storeFile = new TEDBStoreFile();
					// The record is added before it is filled, so it already belongs to the list
					// and is freed by Clear even if Assign throws.
					this.AddStoreFile(storeFile);
					storeFile.Assign(FromFilesList.StoreFiles[i]);
					i++;
				}
				while (i != limit);
			}
		}

		/// <summary>
		/// Frees the existing records, then reads a count and that many records, each parsed by
		/// TEDBStoreFile.Load; a count of 0 or less leaves the list empty.
		/// </summary>
		public void Load(TEDBMemoryStream Stream)
		{
			this.Clear();
			int cnt = Stream.ReadInteger();
			int remaining = (cnt - 1);
			if ((remaining >= 0))
			{
				// remaining is raised back to cnt so the do-while counts down cnt times; with cnt
				// 3 it runs with remaining 3, 2 and 1.
				remaining++;
				do
				{
					TEDBStoreFile storeFile = new TEDBStoreFile();
					this.AddStoreFile(storeFile);
					storeFile.Load(Stream);
					remaining--;
				}
				while (remaining != 0);
			}
		}

		/// <summary>
		/// Writes the count and then each record in index order, which is the layout Load expects.
		/// </summary>
		public void Save(TEDBMemoryStream Stream)
		{
			Stream.WriteInteger(this.FNumStoreFiles);
			int start = 0;
			int limit = (this.FNumStoreFiles - 1);
			int i = start;
			if ((limit >= i))
			{
				limit++;
				do
				{
					this.FStoreFiles[i].Save(Stream);
					i++;
				}
				while (i != limit);
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static string ClassName(TEDBStoreFilesList.TEDBStoreFilesListClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static bool ClassNameIs(TEDBStoreFilesList.TEDBStoreFilesListClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBStoreFilesList.TEDBStoreFilesListClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static Type ClassInfo(TEDBStoreFilesList.TEDBStoreFilesListClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static bool InheritsFrom(TEDBStoreFilesList.TEDBStoreFilesListClass Self, Borland.Delphi.g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static MemberInfo MethodAddress(TEDBStoreFilesList.TEDBStoreFilesListClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static string MethodName(TEDBStoreFilesList.TEDBStoreFilesListClass Self, MemberInfo ACode)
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

		static TEDBStoreFilesList()
		{
			// Forces the edbstoremgr unit's static initialization before the list type is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbstoremgr).TypeHandle);
		}
	}

	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbstoremgr")]
	public abstract class TEDBStoreManager : TEDBHandleObject, System.IDisposable
	{
		/// <summary>
		/// Open sets this flag and Close clears it; the base versions do nothing else.
		/// </summary>
		internal bool FOpened;

		/// <summary>
		/// Owned by the manager: created in the constructor and freed, with every record it holds,
		/// in Dispose.
		/// </summary>
		internal TEDBStoreFilesList FFilesList;

		protected internal bool Disposed_;

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class kb : TEDBHandleObject.jd
		{
		    public static TEDBStoreManager.kb agp;
		
		    public virtual object CreateInstance()
		    {
		        // Returns null, because the abstract manager itself cannot be instantiated.
		        object result = null;
		        return result;
		    }

		    /// <summary>
		    /// Class-reference constructor of a local store manager; null here for the abstract
		    /// manager.
		    /// </summary>
		    public virtual object xg(TEDBStore StoreToManage, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
		    {
		        object result = null;
		        return result;
		    }

		    /// <summary>
		    /// Class-reference constructor of a remote store manager; null here for the abstract
		    /// manager.
		    /// </summary>
		    public virtual object Create(TEDBRemoteSessionManager SessionManagerToUse, int ServerHandleToUse)
		    {
		        object result = null;
		        return result;
		    }
		
		    public kb() : 
		        base()
		    {
		        // Stores the instance type handle and the parent class reference taken from
		        // TEDBHandleObject.
		        this.FInstanceTypeHandle = typeof(TEDBStoreManager).TypeHandle;
		        this.FClassParent = TEDBHandleObject.jd.afr;
		    }
		
		    static kb()
		    {
		        // The shared reference is created first, then the manager's static constructor is
		        // forced to run.
		        TEDBStoreManager.kb.agp = new TEDBStoreManager.kb();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStoreManager).TypeHandle);
		    }
		}

		static TEDBStoreManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbstoremgr).TypeHandle);
		}

		/// <summary>
		/// Abstract operations that subclasses implement; RefreshFiles defaults to the pattern *.*
		/// when no pattern is given.
		/// </summary>
		public abstract void RefreshFiles([In]string FilesToList = "*.*");

		/// <summary>
		/// Reading and writing are each declared as a Begin call, a chunked transfer through a
		/// TEDBMemoryStream with a byte count, a Cancel call and an End call; their sequence and
		/// return values are defined by subclasses.
		/// </summary>
		public abstract long BeginReadFile([In] string FileToRead);

		public abstract int ReadFile(TEDBMemoryStream DestStream, int BytesToRead);

		public abstract void CancelReadFile();

		public abstract void EndReadFile();

		public abstract void BeginWriteFile([In] string FileToWrite);

		public abstract int WriteFile(TEDBMemoryStream SourceStream, int BytesToWrite);

		public abstract void CancelWriteFile();

		public abstract void EndWriteFile();

		public abstract void CopyFile([In] string FileToCopy, [In] string NewFileName);

		public abstract void RenameFile([In] string FileToRename, [In] string NewFileName);

		public abstract void DeleteFile([In] string FileToDelete);

		public TEDBStoreManager()
			: base()
		{
			// The list exists from construction onward, so FilesList is non-null until Dispose.
			this.FFilesList = new TEDBStoreFilesList();
		}

		/// <summary>
		/// Frees the files list and its records on the first call only, writing back what
		/// FreeAndNil leaves in the reference; Disposed_ guards repeated calls.
		/// </summary>
		public virtual void Dispose()
		{
			if (!this.Disposed_)
			{
				object filesList = this.FFilesList;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref filesList);
				this.FFilesList = (filesList as TEDBStoreFilesList);
				this.Disposed_ = true;
			}
		}

		[Browsable(false)]
		public bool Opened
		{
			get
			{
				bool result = this.FOpened;
				return result;
			}
		}

		[Browsable(false)]
		public TEDBStoreFilesList FilesList
		{
			get
			{
				TEDBStoreFilesList result = this.FFilesList;
				return result;
			}
		}

		/// <summary>
		/// The base versions ignore StoreLockType and ForceClose and only set or clear the flag, so
		/// overrides must call the base or set FOpened themselves to keep Opened accurate.
		/// </summary>
		public virtual void Open(TEDBLockType StoreLockType = TEDBLockType.ltNone)
		{
			this.FOpened = true;
		}

		public virtual void Close(bool ForceClose = false)
		{
			this.FOpened = false;
		}
	}

	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbprogress")]
	public class TEDBProgressInfo
	{
		/// <summary>
		/// The setter enforces no range, so values outside 0 to 100 are stored exactly as given.
		/// </summary>
		internal int FPercentDone;

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class TEDBProgressInfoClass : Borland.Delphi.g
		{
		    public static TEDBProgressInfo.TEDBProgressInfoClass Instance;
		
		    public virtual object CreateInstance()
		    {
		        object result = new TEDBProgressInfo();
		        return result;
		    }
		
		    public TEDBProgressInfoClass() : 
		        base()
		    {
		        this.FInstanceTypeHandle = typeof(TEDBProgressInfo).TypeHandle;
		    }
		
		    static TEDBProgressInfoClass()
		    {
		        TEDBProgressInfo.TEDBProgressInfoClass.Instance = new TEDBProgressInfo.TEDBProgressInfoClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBProgressInfo).TypeHandle);
		    }
		}

		public TEDBProgressInfo()
		{
		}

		/// <summary>
		/// Resets the percentage at the start of an operation; Finish sets it to 100 at the end.
		/// </summary>
		protected internal virtual void Start()
		{
			this.FPercentDone = 0;
		}

		protected internal virtual void Finish()
		{
			this.FPercentDone = 100;
		}

		[Browsable(false)]
		public int PercentDone
		{
			get
			{
				int result = this.FPercentDone;
				return result;
			}
			set
			{
				this.FPercentDone = value;
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static string ClassName(TEDBProgressInfo.TEDBProgressInfoClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static bool ClassNameIs(TEDBProgressInfo.TEDBProgressInfoClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		[return: TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBProgressInfo.TEDBProgressInfoClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static Type ClassInfo(TEDBProgressInfo.TEDBProgressInfoClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static bool InheritsFrom(TEDBProgressInfo.TEDBProgressInfoClass Self, Borland.Delphi.g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static MemberInfo MethodAddress(TEDBProgressInfo.TEDBProgressInfoClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(TMemberAttributes.naVirtual)]
		public static string MethodName(TEDBProgressInfo.TEDBProgressInfoClass Self, MemberInfo ACode)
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

		static TEDBProgressInfo()
		{
			// Forces the static initialization of the edbprogress unit, which matches this type's
			// unit name rather than edbstoremgr.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbprogress).TypeHandle);
		}
	}
}
