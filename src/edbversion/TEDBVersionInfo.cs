/*
 * Reads the version resource of a module file once, in the constructor, and keeps each string as
 * an AnsiString for read-only access. FileVersionInfo.GetVersionInfo supplies the values. The file
 * name is passed through Borland.Delphi.Units.System.alx on the way in, and each returned string
 * goes through alw before it is stored in a field's Data. The file isn't read again, so the
 * properties reflect it as it was at construction. TEDBVersionInfoClass provides a shared class
 * object whose Create builds an instance from a module file name.
 */
namespace edbversion {
using Borland.Delphi;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
[TUnitName("edbversion")]
public class TEDBVersionInfo
{
	/// <summary>
	/// Module path as given to the constructor, stored unchanged and returned by FileName.
	/// </summary>
	internal AnsiString FFileName;
	/// <summary>
	/// This and the fields below each hold the matching FileVersionInfo string, copied once by the
	/// constructor.
	/// </summary>
	internal AnsiString FFileDescription;
	internal AnsiString FFileVersion;
	internal AnsiString FOriginalFilename;
	internal AnsiString FCompanyName;
	internal AnsiString FProductName;
	internal AnsiString FProductVersion;
	internal AnsiString FInternalName;
	internal AnsiString FLegalCopyright;
	/// <summary>
	/// GetVersionInfo throws FileNotFoundException when the file doesn't exist, so construction
	/// fails instead of yielding empty fields.
	/// </summary>
	public TEDBVersionInfo([In] AnsiString ModuleFileName)
	{
		FileVersionInfo FileVersionInfo_;
		FFileName = ModuleFileName;
		FileVersionInfo_ = FileVersionInfo.GetVersionInfo(Borland.Delphi.Units.System.alx(FFileName.Data));
		// Each value is passed through alw and written into the field's Data. The assignments are
		// independent, since each reads a separate FileVersionInfo property, so their order
		// doesn't matter.
		FFileDescription.Data = Borland.Delphi.Units.System.alw(FileVersionInfo_.FileDescription);
		FFileVersion.Data = Borland.Delphi.Units.System.alw(FileVersionInfo_.FileVersion);
		FOriginalFilename.Data = Borland.Delphi.Units.System.alw(FileVersionInfo_.OriginalFilename);
		FCompanyName.Data = Borland.Delphi.Units.System.alw(FileVersionInfo_.CompanyName);
		FProductName.Data = Borland.Delphi.Units.System.alw(FileVersionInfo_.ProductName);
		FProductVersion.Data = Borland.Delphi.Units.System.alw(FileVersionInfo_.ProductVersion);
		FInternalName.Data = Borland.Delphi.Units.System.alw(FileVersionInfo_.InternalName);
		FLegalCopyright.Data = Borland.Delphi.Units.System.alw(FileVersionInfo_.LegalCopyright);
	}
	/// <summary>
	/// These properties return the values stored at construction and never touch the file again.
	/// </summary>
	[Browsable(false)]
	public AnsiString FileName
	{
		get
		{
			AnsiString Result = default(AnsiString);
			Result = FFileName;
			return Result;
		}
	}
	[Browsable(false)]
	public AnsiString FileDescription
	{
		get
		{
			AnsiString Result = default(AnsiString);
			Result = FFileDescription;
			return Result;
		}
	}
	[Browsable(false)]
	public AnsiString FileVersion
	{
		get
		{
			AnsiString Result = default(AnsiString);
			Result = FFileVersion;
			return Result;
		}
	}
	[Browsable(false)]
	public AnsiString OriginalFilename
	{
		get
		{
			AnsiString Result = default(AnsiString);
			Result = FOriginalFilename;
			return Result;
		}
	}
	[Browsable(false)]
	public AnsiString CompanyName
	{
		get
		{
			AnsiString Result = default(AnsiString);
			Result = FCompanyName;
			return Result;
		}
	}
	[Browsable(false)]
	public AnsiString ProductName
	{
		get
		{
			AnsiString Result = default(AnsiString);
			Result = FProductName;
			return Result;
		}
	}
	[Browsable(false)]
	public AnsiString ProductVersion
	{
		get
		{
			AnsiString Result = default(AnsiString);
			Result = FProductVersion;
			return Result;
		}
	}
	[Browsable(false)]
	public AnsiString InternalName
	{
		get
		{
			AnsiString Result = default(AnsiString);
			Result = FInternalName;
			return Result;
		}
	}
	[Browsable(false)]
	public AnsiString LegalCopyright
	{
		get
		{
			AnsiString Result = default(AnsiString);
			Result = FLegalCopyright;
			return Result;
		}
	}
	public void  Free()
	{
		Borland.Delphi.TObjectHelper.Free(this);
	}
	/// <summary>Returns the type information corresponding to the object's actual type.</summary>
	[return: TAliasType(typeof(Borland.Delphi.g))]
	public Borland.Delphi.g ClassType()
	{
		return Borland.Delphi.TObjectHelper.ClassType(this);
	}
	/// <summary>Returns the name of Self's actual class.</summary>
	[TMethodAttribute(4u)]
	public static string ClassName(TEDBVersionInfoClass Self)
	{
		return Borland.Delphi.TObjectHelper.ClassName(Self);
	}
	/// <summary>Compares the class name of Self against Name, ignoring case.</summary>
	[TMethodAttribute(4u)]
	public static bool ClassNameIs(TEDBVersionInfoClass Self, [In] string Name)
	{
		return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
	}
	/// <summary>Returns the parent class of Self.</summary>
	[TMethodAttribute(4u)]
	[return: TAliasType(typeof(Borland.Delphi.g))]
	public static Borland.Delphi.g ClassParent(TEDBVersionInfoClass Self)
	{
		return Borland.Delphi.TObjectHelper.ClassParent(Self);
	}
	/// <summary>Returns the type information corresponding to Self.</summary>
	[TMethodAttribute(4u)]
	public static Type ClassInfo(TEDBVersionInfoClass Self)
	{
		return Borland.Delphi.TObjectHelper.ClassInfo(Self);
	}
	/// <summary>Indicates whether the type represented by Self derives from (is a descendent of) the type represented by AClass or not.</summary>
	[TMethodAttribute(4u)]
	public static bool InheritsFrom(TEDBVersionInfoClass Self, Borland.Delphi.g AClass)
	{
		return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
	}
	/// <summary>Returns a method pointer that corresponds to the given method name.</summary>
	[TMethodAttribute(4u)]
	public static MemberInfo MethodAddress(TEDBVersionInfoClass Self, [In] string AName)
	{
		return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
	}
	/// <summary>Returns the name of the method that corresponds to a given method pointer.</summary>
	[TMethodAttribute(4u)]
	public static string MethodName(TEDBVersionInfoClass Self, MemberInfo ACode)
	{
		return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
	}
	/// <summary>Return information about the field called AName.</summary>
	public  object FieldAddress([In] string AName)
	{
		return  TObjectHelper.FieldAddress(this, AName);
	}
	/// <summary>Call this method to utilize a message's user-defined message handler.</summary>
	public  void  Dispatch(ref object Message)
	{
		 TObjectHelper.Dispatch(this, ref Message);
	}
    /// <summary>
    /// Runs the edbversion.Units.edbversion class constructor before TEDBVersionInfo is first used.
    /// </summary>
    static TEDBVersionInfo()
    {
        RuntimeHelpers.RunClassConstructor(typeof(edbversion.Units.edbversion).TypeHandle);
    }
    /// <summary>
    /// Class-reference object for TEDBVersionInfo: its static constructor creates the shared
    /// Instance and then runs TEDBVersionInfo's static constructor.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    public class TEDBVersionInfoClass: Borland.Delphi.g
    {
        public static TEDBVersionInfo.TEDBVersionInfoClass Instance;
        public TEDBVersionInfoClass()
        {
            FInstanceTypeHandle = typeof(TEDBVersionInfo).TypeHandle;
        }
        static TEDBVersionInfoClass()
        {
            Instance = new TEDBVersionInfo.TEDBVersionInfoClass();
            RuntimeHelpers.RunClassConstructor(typeof(TEDBVersionInfo).TypeHandle);
        }
        /// <summary>
        /// Returns the new TEDBVersionInfo typed as object, so callers cast the result back.
        /// </summary>
        public virtual object Create([In] AnsiString ModuleFileName)
        {
            object Result = default(object);
            Result = new TEDBVersionInfo(ModuleFileName);
            return Result;
        }
    }

}
}
