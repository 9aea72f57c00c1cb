/*
 * Collects descriptive version strings for a module and exposes them through read-only properties.
 * The constructor stores the given name. Only when asp reports that name equal to an empty string
 * does it fill the other fields from the executing type's assembly: first the version from the
 * assembly name, then values from the custom attributes found. For any other name, every field
 * except FileName stays null.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;

namespace Evberel.TelriTia.Data.Engine
{
  [TUnitName("Evberel.TelriTia.Data.Engine.edbversion")]
  public class TEDBVersionInfo
  {
    String FFileName;
    String FFileDescription;
    String FFileVersion;
    String FOriginalFilename;
    String FCompanyName;
    String FProductName;
    String FProductVersion;
    String FInternalName;
    String FLegalCopyright;

    /// <summary>
    /// ModuleFileName is kept as FileName exactly as given, whether or not metadata is read.
    /// </summary>
    public TEDBVersionInfo([In] String ModuleFileName)
    {
      FFileName = ModuleFileName;
      if (Borland.Delphi.Units.System.asp(FFileName, "") == 0)
      {
        int I;
        // The assembly version is taken from the assembly name, since reflection does not return
        // it as an attribute.
        FFileVersion = GetType().Assembly.GetName().Version.ToString();
        FProductVersion = FFileVersion;
        // An AssemblyVersionAttribute, if returned, overwrites the version taken above; attributes
        // missing from the list leave their fields null.
        Object[] Attr = GetType().Assembly
          .GetCustomAttributes(false);
        // A null attribute array makes the upper bound -1, so the loop body never runs.
        for (I = 0; I <= ((Attr != null) ? Attr.Length : 0) - 1; I++)
          if (Attr[I] is AssemblyDescriptionAttribute)
            FFileDescription = (Attr[I] as AssemblyDescriptionAttribute)
              .Description;
          else if (Attr[I] is AssemblyVersionAttribute)
          {
            FFileVersion = (Attr[I] as AssemblyVersionAttribute).Version;
            FProductVersion = (Attr[I] as AssemblyVersionAttribute).Version;
          }
          else if (Attr[I] is AssemblyTitleAttribute)
            FOriginalFilename = (Attr[I] as AssemblyTitleAttribute).Title +
              ".dll";
          else if (Attr[I] is AssemblyCompanyAttribute)
            FCompanyName = (Attr[I] as AssemblyCompanyAttribute).Company;
          else if (Attr[I] is AssemblyProductAttribute)
          {
            // ProductName and InternalName both take the same product string.
            FProductName = (Attr[I] as AssemblyProductAttribute).Product;
            FInternalName = (Attr[I] as AssemblyProductAttribute).Product;
          }
          else if (Attr[I] is AssemblyCopyrightAttribute)
            FLegalCopyright = (Attr[I] as AssemblyCopyrightAttribute)
              .Copyright;
      }
    }

    [Browsable(false)]
    public String FileName { get { return FFileName; } }
    
    [Browsable(false)]
    public String FileDescription { get { return FFileDescription; } }
  
    [Browsable(false)]
    public String FileVersion { get { return FFileVersion; } }
    
    [Browsable(false)]
    public String OriginalFilename { get { return FOriginalFilename; } }
  
    [Browsable(false)]
    public String CompanyName { get { return FCompanyName; } }
  
    [Browsable(false)]
    public String ProductName { get { return FProductName; } }
  
    [Browsable(false)]
    public String ProductVersion { get { return FProductVersion; } }
  
    [Browsable(false)]
    public String InternalName { get { return FInternalName; } }
  
    [Browsable(false)]
    public String LegalCopyright { get { return FLegalCopyright; } }
  }
}
