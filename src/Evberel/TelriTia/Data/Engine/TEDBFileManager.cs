/*
 * Keeps a growable array of file objects sorted by name and runs create, open, rename, delete and
 * close requests through it, guarded by one read/write section. The file operations take that
 * section, then find the entry with FindFile's binary search, which also gives the insertion index
 * when the name is missing. They then either act on the listed object or, when the manager is not
 * virtual-only, use a throwaway object from the abstract CreateFileObject to reach an unlisted
 * file. Each entry's UseCount decides whether a file may be recreated, renamed, deleted or shared,
 * and failures become exceptions through FileError.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Security;
using System.Security.Permissions;

using Borland.Delphi;

using static Evberel.TelriTia.Data.Engine.Units.edbcommon;
using static Evberel.TelriTia.Data.Engine.Units.edbstring;
using static Evberel.TelriTia.Data.Engine.Units.edbfilemgr;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbfilemgr")]
	public abstract class TEDBFileManager: IDisposable
	{
		internal TEDBEnvironment FEnvironment;
		/// <summary>
		/// Count of live entries; only slots below this index belong to the list.
		/// </summary>
		internal int FNumFiles;
		/// <summary>
		/// Length of FFiles as last set by SetFilesCapacity; it only grows.
		/// </summary>
		internal int FFilesCapacity;
		/// <summary>
		/// Kept sorted by file name, because every insert uses the index FindFile returned on a
		/// miss.
		/// </summary>
		internal TEDBFile[] FFiles;
		/// <summary>
		/// Guards FFiles and FNumFiles; lookups take it shared, and anything that can insert,
		/// remove or open takes it exclusively.
		/// </summary>
		internal TEDBReadWriteSection FFilesSection;
		protected internal bool Disposed_;
		
		/// <summary>
		/// Factory for the concrete entries; the file operations call it when a name is not listed.
		/// </summary>
		protected internal abstract TEDBFile CreateFileObject();
		/// <summary>
		/// Never shrinks the array. A value at or below the current capacity leaves FFiles alone,
		/// and a larger one copies the existing entries into a fresh array of the new length.
		/// </summary>
		internal void SetFilesCapacity( int Value )
		{
			Value = BlockOffset( Value, 128 );
			if ( Value > FFilesCapacity )
			{
				TEDBFileManager self = this;
				TEDBFile[] TmpItems = self.FFiles;
				int nLength = Value;
				if ( Value < 0 )
				{
					nLength = 0;
				}
				
				TEDBFile[] xLocal1 = new TEDBFile[nLength];
				TEDBFile[] NewItems = xLocal1;
				if ( Value > 0 && TmpItems != null )
				{
					int I;
					// Copies no more than the new length, so Array.Copy stays within NewItems.
					if ((I = TmpItems.Length) > Value)
					{
						I = Value;
					}
					
					if (I > 0)
					{
						Array.Copy( TmpItems, NewItems, I );
					}
					
				}
				
				self.FFiles = NewItems;
				FFilesCapacity = Value;
			}
			
		}
		
		/// <summary>
		/// The caller must hold the write lock and pass FindFile's miss index so the order is kept.
		/// Example: with 3 entries and InsertPos 1, the count becomes 4, room for 4 is ensured, and
		/// entries 1 and 2 shift to 2 and 3 before slot 1 is filled.
		/// </summary>
		internal void InsertFileObject( int InsertPos, TEDBFile Value )
		{
			if ( InsertPos < FNumFiles )
			{
				// The count is raised before growing so the array has room for the shifted tail.
				FNumFiles++;
				SetFilesCapacity( FNumFiles );
				Array.Copy( FFiles, InsertPos, FFiles, InsertPos + 1, FNumFiles - 1 - InsertPos );
			}
			else
			{
				FNumFiles++;
				SetFilesCapacity( FNumFiles );
			}
			
			FFiles[InsertPos] = Value;
		}
		
		/// <summary>
		/// Closes the gap at DeletePos without freeing the object, so callers free it when needed.
		/// Example: with 4 entries and DeletePos 1, entries 2 and 3 move to 1 and 2, slot 3 is
		/// cleared and the count drops to 3.
		/// </summary>
		internal void DeleteFileObject( int DeletePos )
		{
			if ( DeletePos < FNumFiles - 1 )
			{
				Array.Copy( FFiles, DeletePos + 1, FFiles, DeletePos, FNumFiles - (DeletePos + 1) );
			}
			
			// After the shift the last slot is a duplicate, or it is the removed entry itself when
			// DeletePos was last.
			FFiles[FNumFiles - 1] = null;
			FNumFiles--;
		}
		
		/// <summary>
		/// Frees the live entries from the last index down and clears each slot; the finally sets
		/// the count to zero even if a free throws.
		/// </summary>
		internal void FreeFiles()
		{
			try
			{
				int I = FNumFiles - 1;
				if ( I >= 0 )
				{
					do
					{
						object xLocal1 = FFiles[I];
						FreeAndNil( ref xLocal1 );
						FFiles[I] = xLocal1 as TEDBFile;
					}
					while ( I-- != 0 );
				}
				
			}
			finally
			{
				FNumFiles = 0;
			}
			
		}
		
		/// <summary>
		/// Releases one use of a listed file under the write lock; a name that is not listed, or an
		/// entry with no uses, is ignored.
		/// </summary>
		internal void CloseFile( ref TEDBFile FileObjectToClose )
		{
			WriteLockFiles();
			int FileIndex = 0;
			try
			{
				if ( FindFile( FileObjectToClose.FileName, ref FileIndex ) && FileObjectToClose.UseCount > 0 )
				{
					FileObjectToClose.Close();
					// Only the closing call that leaves UseCount at zero goes further. A normal
					// file is dropped from the list only when the manager is neither virtual-only
					// nor exclusive; otherwise its entry stays, so FindFile still finds it.
					if ( FileObjectToClose.UseCount == 0 )
					{
						if ( FileObjectToClose.Temporary )
						{
							FileObjectToClose.Delete();
							DeleteFileObject( FileIndex );
							// Writing back through the ref parameter hands the cleared reference
							// to the caller.
							object xLocal1 = FileObjectToClose;
							FreeAndNil( ref xLocal1 );
							FileObjectToClose = xLocal1 as TEDBFile;
						}
						else
						{
							if ( !VirtualOnly && !ExclusiveFileAccess )
							{
								DeleteFileObject( FileIndex );
								object xLocal2 = FileObjectToClose;
								FreeAndNil( ref xLocal2 );
								FileObjectToClose = xLocal2 as TEDBFile;
							}
							
						}
						
					}
					
				}
				
			}
			finally
			{
				WriteUnlockFiles();
			}
			
		}
		
		protected internal TEDBEnvironment Environment
		{
			get
			{
				TEDBEnvironment result = FEnvironment;
				return result;
			}
			
		}
		
		/// <summary>
		/// Base defaults are shared access, virtual-only and case-insensitive names. Subclasses
		/// override these to change how CloseFile, OpenFile, RenameFile, DeleteFile and
		/// GetFileNames behave.
		/// </summary>
		protected internal virtual bool GetExclusiveFileAccess()
		{
			bool result = false;
			return result;
		}
		
		/// <summary>
		/// When true, names not in FFiles are reported missing instead of being reached through a
		/// new file object.
		/// </summary>
		protected internal virtual bool GetVirtualOnly()
		{
			bool result = true;
			return result;
		}
		
		protected internal virtual bool GetCaseInsensitive()
		{
			bool result = true;
			return result;
		}
		
		/// <summary>
		/// Base limits are only returned through the matching properties; nothing in this class
		/// checks a size against them.
		/// </summary>
		protected internal virtual long GetMaximumLockedFileSize()
		{
			long result = 2000000000L;
			return result;
		}
		
		protected internal virtual long GetMaximumFileSize()
		{
			long result = 2000000000L;
			return result;
		}
		
		/// <summary>
		/// Stream factory given the owning file; subclasses can override it to supply their own
		/// stream type.
		/// </summary>
		protected internal virtual TEDBFileStream CreateFileStream( TEDBFile FileToUse )
		{
			TEDBFileStream result = new TEDBFileStream( FileToUse );
			return result;
		}
		
		/// <summary>
		/// All the error helpers below funnel here. The base version throws EEDBException with code
		/// 600, so in this class none of those helpers returns.
		/// </summary>
		protected internal virtual void FileError( [In()] string ErrorMsg )
		{
			throw new EEDBException( 600, FormatString( "File manager error (%s)", new string[]{ ErrorMsg } ) );
		}
		
		protected internal virtual void CreateError( [In()] string NewFileName, [In()] string Msg )
		{
			FileError( FormatString( "Cannot create file %s (OS Error: %s)", new string[]{ NewFileName, Msg } ) );
		}
		
		protected internal virtual void OpenError( [In()] string ExistingFileName, [In()] string Msg )
		{
			FileError( FormatString( "Cannot open file %s (OS Error: %s)", new string[]{ ExistingFileName, Msg } ) );
		}
		
		protected internal virtual void AccessError( [In()] string ExistingFileName )
		{
			FileError( FormatString( "Access denied to the file %s", new string[]{ ExistingFileName } ) );
		}
		
		protected internal virtual void NotFoundError( [In()] string ExistingFileName )
		{
			FileError( FormatString( "File %s not found", new string[]{ ExistingFileName } ) );
		}
		
		protected internal virtual void RenameError( [In()] string ExistingFileName, [In()] string NewFileName, [In()] string Msg )
		{
			FileError( FormatString( "Cannot rename the file %s to %s (OS Error: %s)", new string[]{ ExistingFileName, NewFileName, Msg } ) );
		}
		
		protected internal virtual void DeleteError( [In()] string ExistingFileName, [In()] string Msg )
		{
			FileError( FormatString( "Cannot delete the file %s (OS Error: %s)", new string[]{ ExistingFileName, Msg } ) );
		}
		
		/// <summary>
		/// Each Begin must be paired with its End; callers do this in finally blocks so an
		/// exception cannot leave the section held.
		/// </summary>
		protected internal void ReadLockFiles()
		{
			FFilesSection.BeginRead( 1u );
		}
		
		protected internal void ReadUnlockFiles()
		{
			FFilesSection.EndRead();
		}
		
		protected internal void WriteLockFiles()
		{
			FFilesSection.BeginWrite( 1u );
		}
		
		protected internal void WriteUnlockFiles()
		{
			FFilesSection.EndWrite();
		}
		
		/// <summary>
		/// Capacity is reserved up front, so inserts up to that capacity do not reallocate.
		/// </summary>
		public TEDBFileManager( TEDBEnvironment EnvironmentToUse ): base()
		{
			FEnvironment = EnvironmentToUse;
			FFilesSection = new TEDBReadWriteSection();
			SetFilesCapacity( 512 );
		}
		
		/// <summary>
		/// Disposed_ makes a second call do nothing; the files are freed before the section that
		/// guards them.
		/// </summary>
		public virtual void Dispose()
		{
			if ( !Disposed_ )
			{
				FreeFiles();
				object xLocal1 = FFilesSection;
				FreeAndNil( ref xLocal1 );
				FFilesSection = xLocal1 as TEDBReadWriteSection;
				Disposed_ = true;
			}
			
		}
		
		[Browsable( false )]
		public bool ExclusiveFileAccess
		{
			get
			{
				bool result;
				result = GetExclusiveFileAccess();
				return result;
			}
		}
		
		[Browsable( false )]
		public bool VirtualOnly
		{
			get
			{
				bool result;
				result = GetVirtualOnly();
				return result;
			}
		}
		
		[Browsable( false )]
		public bool CaseInsensitive
		{
			get
			{
				bool result;
				result = GetCaseInsensitive();
				return result;
			}
		}
		
		[Browsable( false )]
		public long MaximumLockedFileSize
		{
			get
			{
				long result;
				result = GetMaximumLockedFileSize();
				return result;
			}
		}
		
		[Browsable( false )]
		public long MaximumFileSize
		{
			get
			{
				long result;
				result = GetMaximumFileSize();
				return result;
			}
		}
		
		[Browsable( false )]
		public int NumFiles
		{
			get
			{
				int result = FNumFiles;
				return result;
			}
			
		}
		
		/// <summary>
		/// The setter swaps the array without touching FNumFiles or FFilesCapacity, so a
		/// replacement must hold at least FNumFiles entries in sorted order.
		/// </summary>
		[Browsable( false )]
		public TEDBFile[] Files
		{
			get
			{
				TEDBFile[] result = FFiles;
				return result;
			}
			
			set
			{
				FFiles = value;
			}
			
		}
		
		/// <summary>
		/// Appends to FileNames without clearing it. The mask is tested against the full stored
		/// name, case-folded as CaseInsensitive says. Each added name goes through ExtractFileName,
		/// and also through ExtractFileRoot when IncludeExtensions is false.
		/// </summary>
		public virtual void GetFileNames( [In()] string Mask, bool IncludeExtensions, TEDBStringsList FileNames )
		{
			ReadLockFiles();
			try
			{
				int I = 0;
				int StopIndex;
				TEDBFile FileObject;
				for (StopIndex = FNumFiles - 1; I <= StopIndex; I++)
				{
					FileObject = FFiles[I];
					if ( MatchString( FileObject.FileName, Mask, '\0', CaseInsensitive ) )
					{
						if ( IncludeExtensions )
						{
							FileNames.Add( ExtractFileName( FileObject.FileName ) );
						}
						else
						{
							FileNames.Add( ExtractFileRoot( ExtractFileName( FileObject.FileName ), "" ) );
						}
						
					}
					
				}
				
			}
			finally
			{
				ReadUnlockFiles();
			}
			
		}
		
		/// <summary>
		/// Binary search over the live entries; it takes no lock, so callers must hold the section.
		/// On a hit IndexPos is the entry, and on a miss it is where Value belongs. Example with
		/// [a, c]: b probes a (-1, low 1), then c (1, high 0), and ends at 1. d probes a and then
		/// c, both -1, so 1 becomes 2.
		/// </summary>
		public bool FindFile( [In()] string Value, ref int IndexPos )
		{
			int comparitionResult = 0;
			int lowerBound = 0;
			int upperBound = 0;
			bool result = false;
			IndexPos = 0;
			if ( FNumFiles != 0 )
			{
				comparitionResult = 0;
				lowerBound = 0;
				upperBound = FNumFiles - 1;
				while ( lowerBound <= upperBound )
				{
					IndexPos = (lowerBound + upperBound) / 2;
					comparitionResult = CompareFileNames( FFiles[IndexPos], Value );
					if ( comparitionResult == -1 )
					{
						lowerBound = IndexPos + 1;
					}
					else
					{
						if ( comparitionResult == 0 )
						{
							result = true;
							break;
						}
						else
						{
							if ( comparitionResult == 1 )
							{
								upperBound = IndexPos - 1;
							}
							
						}
						
					}
					
				}
				
				// A final -1 means the probed entry sorts before Value, so the insertion point is
				// just past it; an empty list yields 0.
				if ( comparitionResult == -1 && IndexPos < FNumFiles )
				{
					IndexPos = IndexPos + 1;
				}
				
			}
			
			return result;
		}
		
		/// <summary>
		/// Answers only from the listed entries, under the shared lock, even when the manager is
		/// not virtual-only.
		/// </summary>
		public virtual bool FileExists( [In()] string Value, [DefaultParameterValue(false)] [Optional] bool IsHidden )
		{
			ReadLockFiles();
			bool result;
			int FileIndex = 0;
			try
			{
				result = FindFile( Value, ref FileIndex );
			}
			finally
			{
				ReadUnlockFiles();
			}
			
			return result;
		}
		
		/// <summary>
		/// Returns 0 for a name that is not listed; FileModification and FileSize follow the same
		/// pattern.
		/// </summary>
		public virtual long FileCreation( [In()] string Value, [DefaultParameterValue(false)] [Optional] bool IsHidden )
		{
			ReadLockFiles();
			long result;
			int FileIndex = 0;
			try
			{
				if ( FindFile( Value, ref FileIndex ) )
				{
					result = FFiles[FileIndex].FileCreated;
				}
				else
				{
					result = 0;
				}
				
			}
			finally
			{
				ReadUnlockFiles();
			}
			
			return result;
		}
		
		public virtual long FileModification( [In()] string Value, [DefaultParameterValue(false)] [Optional] bool IsHidden )
		{
			ReadLockFiles();
			long result;
			int FileIndex = 0;
			try
			{
				if ( FindFile( Value, ref FileIndex ) )
				{
					result = FFiles[FileIndex].FileModified;
				}
				else
				{
					result = 0;
				}
				
			}
			finally
			{
				ReadUnlockFiles();
			}
			
			return result;
		}
		
		public virtual long FileSize( [In()] string Value, [DefaultParameterValue(false)] [Optional] bool IsHidden )
		{
			ReadLockFiles();
			long result;
			int FileIndex = 0;
			try
			{
				if ( FindFile( Value, ref FileIndex ) )
				{
					result = FFiles[FileIndex].FileSize;
				}
				else
				{
					result = 0;
				}
				
			}
			finally
			{
				ReadUnlockFiles();
			}
			
			return result;
		}
		
		/// <summary>
		/// A listed entry that is in use cannot be recreated, while an idle one is reused with the
		/// new flags. A new entry is inserted only after CreateNew succeeds, at FindFile's index,
		/// so a failure leaves the list unchanged.
		/// </summary>
		public TEDBFileStream CreateFile( [In()] string Value, [DefaultParameterValue(false)] [Optional] bool IsExclusive, [DefaultParameterValue(false)] [Optional] bool IsTemporary, [DefaultParameterValue(false)] [Optional] bool IsHidden )
		{
			WriteLockFiles();
			TEDBFileStream result;
			int FileIndex = 0;
			try
			{
				result = null;
				TEDBFile FileObject;
				if ( FindFile( Value, ref FileIndex ) )
				{
					FileObject = FFiles[FileIndex];
					if ( FileObject.UseCount > 0 )
					{
						FileObject.AccessError( Value );
					}
					else
					{
						FileObject.Exclusive = IsExclusive;
						FileObject.Temporary = IsTemporary;
						FileObject.Hidden = IsHidden;
						result = FileObject.CreateNew();
					}
					
				}
				else
				{
					FileObject = CreateFileObject();
					try
					{
						FileObject.FileName = Value;
						FileObject.Exclusive = IsExclusive;
						FileObject.Temporary = IsTemporary;
						FileObject.Hidden = IsHidden;
						result = FileObject.CreateNew();
						InsertFileObject( FileIndex, FileObject );
					}
					catch ( Exception E )
					{
						// Stores the exception in System.aps, unwrapping a
						// RuntimeWrappedException, then frees the unlisted object and rethrows.
						Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
						object xLocal1 = FileObject;
						FreeAndNil( ref xLocal1 );
						FileObject = xLocal1 as TEDBFile;
						throw;
					}
					
				}
				
			}
			finally
			{
				WriteUnlockFiles();
			}
			
			return result;
		}
		
		/// <summary>
		/// An entry already in use may be opened again only when neither its current opening nor
		/// this request is exclusive; an idle entry takes the new exclusive and hidden flags. An
		/// unlisted name is opened through a fresh object only when the manager is not
		/// virtual-only, and it is listed after Open succeeds.
		/// </summary>
		public TEDBFileStream OpenFile( [In()] string Value, [DefaultParameterValue(false)] [Optional] bool IsExclusive, [DefaultParameterValue(false)] [Optional] bool IsReadOnly, [DefaultParameterValue(false)] [Optional] bool IsHidden )
		{
			WriteLockFiles();
			TEDBFileStream result;
			int FileIndex = 0;
			try
			{
				result = null;
				TEDBFile FileObject;
				if ( FindFile( Value, ref FileIndex ) )
				{
					FileObject = FFiles[FileIndex];
					if ( FileObject.UseCount > 0 )
					{
						if ( (!FileObject.Exclusive) && (!IsExclusive) )
						{
							result = FileObject.Open( IsReadOnly );
						}
						else
						{
							FileObject.AccessError( Value );
						}
						
					}
					else
					{
						FileObject.Exclusive = IsExclusive;
						FileObject.Hidden = IsHidden;
						result = FileObject.Open( IsReadOnly );
					}
					
				}
				else
				{
					if ( !VirtualOnly )
					{
						FileObject = CreateFileObject();
						try
						{
							FileObject.FileName = Value;
							FileObject.Exclusive = IsExclusive;
							FileObject.Hidden = IsHidden;
							result = FileObject.Open( IsReadOnly );
							InsertFileObject( FileIndex, FileObject );
						}
						catch ( Exception E )
						{
							Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E;
							object xLocal1 = FileObject;
							FreeAndNil( ref xLocal1 );
							FileObject = xLocal1 as TEDBFile;
							throw;
						}
						
					}
					else
					{
						NotFoundError( Value );
					}
					
				}
				
			}
			finally
			{
				WriteUnlockFiles();
			}
			
			return result;
		}
		
		/// <summary>
		/// The new name must not be listed, or the manager raises AccessError. A listed, idle file
		/// is renamed, then removed and reinserted where FindFile places the new name. Removal
		/// comes first, so the search runs without the old entry. An unlisted file is renamed
		/// through a temporary object that is freed and never listed.
		/// </summary>
		public void RenameFile( [In()] string Value, [In()] string NewFileName )
		{
			WriteLockFiles();
			int FileIndex = 0;
			try
			{
				if ( !FindFile( NewFileName, ref FileIndex ) )
				{
					TEDBFile FileObject;
					if ( FindFile( Value, ref FileIndex ) )
					{
						FileObject = FFiles[FileIndex];
						if ( FileObject.UseCount == 0 )
						{
							FileObject.Rename( NewFileName );
							DeleteFileObject( FileIndex );
							FindFile( NewFileName, ref FileIndex );
							InsertFileObject( FileIndex, FileObject );
						}
						else
						{
							FileObject.AccessError( Value );
						}
						
					}
					else
					{
						if ( !VirtualOnly )
						{
							FileObject = CreateFileObject();
							try
							{
								FileObject.FileName = Value;
								FileObject.Rename( NewFileName );
							}
							finally
							{
								object xLocal1 = FileObject;
								FreeAndNil( ref xLocal1 );
								FileObject = xLocal1 as TEDBFile;
							}
							
						}
						else
						{
							NotFoundError( Value );
						}
						
					}
					
				}
				else
				{
					AccessError( NewFileName );
				}
				
			}
			finally
			{
				WriteUnlockFiles();
			}
			
		}
		
		/// <summary>
		/// Only an idle listed file is deleted, removed and freed. An unlisted one is deleted
		/// through a temporary object when the manager is not virtual-only; otherwise NotFoundError
		/// is raised.
		/// </summary>
		public void DeleteFile( [In()] string Value )
		{
			WriteLockFiles();
			int FileIndex = 0;
			try
			{
				TEDBFile FileObject;
				if ( FindFile( Value, ref FileIndex ) )
				{
					FileObject = FFiles[FileIndex];
					if ( FileObject.UseCount == 0 )
					{
						FileObject.Delete();
						DeleteFileObject( FileIndex );
						object xLocal1 = FileObject;
						FreeAndNil( ref xLocal1 );
						FileObject = xLocal1 as TEDBFile;
					}
					else
					{
						FileObject.AccessError( Value );
					}
					
				}
				else
				{
					if ( !VirtualOnly )
					{
						FileObject = CreateFileObject();
						try
						{
							FileObject.FileName = Value;
							FileObject.Delete();
						}
						finally
						{
							object xLocal2 = FileObject;
							FreeAndNil( ref xLocal2 );
							FileObject = xLocal2 as TEDBFile;
						}
						
					}
					else
					{
						NotFoundError( Value );
					}
					
				}
				
			}
			finally
			{
				WriteUnlockFiles();
			}
			
		}
		
		/// <summary>
		/// Base versions report success for any path without doing anything; subclasses override
		/// them.
		/// </summary>
		public virtual bool PathExists( [In()] string Value )
		{
			bool result = true;
			return result;
		}
		
		public virtual bool CreatePath( [In()] string Value )
		{
			bool result = true;
			return result;
		}
		
		public virtual bool DeletePath( [In()] string Value )
		{
			bool result = true;
			return result;
		}
		
		/// <summary>
		/// These members forward to Borland.Delphi.TObjectHelper with this instance or the given
		/// Self.
		/// </summary>
		public void Free()
		{
			Borland.Delphi.TObjectHelper.Free( this );
		}
		
		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			g result = Borland.Delphi.TObjectHelper.ClassType( this );
			return result;
		}
		
		[TMethod(4u)]
		public static string ClassName( TEDBFileManager.de Self )
		{
			string result = Borland.Delphi.TObjectHelper.ClassName( Self );
			return result;
		}
		
		[TMethod(4u)]
		public static bool ClassNameIs( TEDBFileManager.de Self, [In()] string Name )
		{
			bool result = Borland.Delphi.TObjectHelper.ClassNameIs( Self, Name );
			return result;
		}
		
		[return: TAliasType(typeof(g))]
		[TMethod(4u)]
		public static g ClassParent( TEDBFileManager.de Self )
		{
			g result = Borland.Delphi.TObjectHelper.ClassParent( Self );
			return result;
		}
		
		[TMethod(4u)]
		public static Type ClassInfo( TEDBFileManager.de Self )
		{
			Type result = Borland.Delphi.TObjectHelper.ClassInfo( Self );
			return result;
		}
		
		[TMethod(4u)]
		public static bool InheritsFrom( TEDBFileManager.de Self, g AClass )
		{
			bool result = Borland.Delphi.TObjectHelper.InheritsFrom( Self, AClass );
			return result;
		}
		
		[TMethod(4u)]
		public static MemberInfo MethodAddress( TEDBFileManager.de Self, [In()] string AName )
		{
			MemberInfo result = Borland.Delphi.TObjectHelper.MethodAddress( Self, AName );
			return result;
		}
		
		[TMethod(4u)]
		public static string MethodName( TEDBFileManager.de Self, MemberInfo ACode )
		{
			string result = Borland.Delphi.TObjectHelper.MethodName( Self, ACode );
			return result;
		}
		
		public object FieldAddress( [In()] string AName )
		{
			object result = Borland.Delphi.TObjectHelper.FieldAddress( this, AName );
			return result;
		}
		
		public void Dispatch( ref object Message )
		{
			Borland.Delphi.TObjectHelper.Dispatch( this, ref Message );
		}
		
		/// <summary>
		/// Runs the edbfilemgr unit's class constructor before this type is used.
		/// </summary>
		static TEDBFileManager()
		{
			RuntimeHelpers.RunClassConstructor( typeof(Evberel.TelriTia.Data.Engine.Units.edbfilemgr).TypeHandle );
		}
		
		[ComVisible( false )]
		[CLSCompliant( false )]
		public class de : g
		{
			public static TEDBFileManager.de zv;
			
			public de()
			{
				FInstanceTypeHandle = typeof(TEDBFileManager).TypeHandle;
			}
			
			/// <summary>
			/// Creates the shared zv instance, then runs TEDBFileManager's static constructor.
			/// </summary>
			static de()
			{
				zv = new TEDBFileManager.de();
				RuntimeHelpers.RunClassConstructor( typeof(TEDBFileManager).TypeHandle );
			}
			
			/// <summary>
			/// Returns null for any environment in this class.
			/// </summary>
			public virtual object xg( TEDBEnvironment EnvironmentToUse )
			{
				object result = null;
				return result;
			}
			
		}
		
	}
	
}
