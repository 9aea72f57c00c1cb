/*
 * Manages a database catalog's configuration object. It finds the catalog file by the same
 * three-way rule as the database lock manager, and it takes its signature and encryption settings
 * from the owning session or catalog. The four-argument constructor records the local database
 * manager and casts the managed object to a catalog, and the overrides then read through those two
 * references. The nested lw type builds instances with any of the three constructor shapes and
 * keeps one shared instance in aeg.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.Runtime;
using System.ComponentModel;
using Borland.Delphi.Classes;
using System.IO;
using edbconst.Units;
using edbconfig.Units;
using edbdbname.Units;
using edbcommon.Units;
using edbcomp.Units;
using edbstring.Units;
using edbstrutils.Units;
using edbfilemgr.Units;
using edbdigest.Units;
using edbmem.Units;
using edbharness.Units;
using edbwincrypt.Units;
using edbbase.Units;
using edbbaseobj.Units;
using edbbaseobjmgr.Units;
using edbbaseset.Units;
using edbmove.Units;
using edbsearch.Units;
using edbobj.Units;
using edbobjmgr.Units;
using edblock.Units;
using edblockmgr.Units;
using edbmgr.Units;
using edbsetmgr.Units;
using edbconvert.Units;
using edbcomputedexpr.Units;
using edbcomputedtable.Units;

namespace edblocal
{
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBCatalogManager:edbobjmgr.TEDBConfigObjectManager
    {
      /// <summary>
      /// Virtual-only storage nests the file under the process name, then (with session isolation)
      /// the session ID and Name, then the database Name; disk storage puts it directly under the
      /// database Path.
      /// </summary>
      protected internal override string GetFullFileName()
      {
        string Result = "";
        if (FileManager.VirtualOnly)
        {
          if (FDatabaseManager.Database.SessionIsolation)
          {
            Result = edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.SessionManager.ProcessName) + edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(edbstring.Units.edbstring.IntToString(FDatabaseManager.SessionManager.ID)) + edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.SessionManager.Name) + edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.Database.Name) + FileName;
          }
          else
          {
            Result = edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.SessionManager.ProcessName) + edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.Database.Name) + FileName;
          }
        }
        else
        {
          Result = edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.Database.Path) + FileName;
        }
        return Result;
      }
      /// <summary>
      /// The copy file always goes in the catalog's database Path, with no virtual-only or
      /// session-isolation branch, so its directory can differ from the one GetFullFileName gives.
      /// </summary>
      protected internal override string GetFullCopyFileName()
      {
        string Result = "";
        Result = edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FCatalog.Database.Path) + CopyFileName;
        return Result;
      }
      /// <summary>
      /// The signature digest applies to the whole session: it comes from the session manager's
      /// Settings, not from the catalog.
      /// </summary>
      protected internal override edbcommon.TEDBDigest GetMasterSignatureDigest()
      {
        edbcommon.TEDBDigest Result = default(edbcommon.TEDBDigest);
        Result = FDatabaseManager.SessionManager.Settings.SignatureDigest;
        return Result;
      }
      /// <summary>
      /// The check goes to the same session Settings that GetMasterSignatureDigest reads, so the
      /// two agree on which signature is valid.
      /// </summary>
      protected internal override bool ValidateMasterSignatureDigest(edbcommon.TEDBDigest Value)
      {
        bool Result = false;
        Result = FDatabaseManager.SessionManager.Settings.ValidateSignature(Value);
        return Result;
      }
      /// <summary>
      /// Encryption is a per-database flag on the catalog's Database, while the password digest
      /// below comes from the session.
      /// </summary>
      protected internal override bool GetMasterEncrypted()
      {
        bool Result = false;
        Result = FCatalog.Database.EncryptedCatalog;
        return Result;
      }
      protected internal override edbcommon.TEDBDigest GetMasterPasswordDigest()
      {
        edbcommon.TEDBDigest Result = default(edbcommon.TEDBDigest);
        Result = FDatabaseManager.SessionManager.Settings.EncryptionPasswordDigest;
        return Result;
      }
      /// <summary>
      /// GetFullFileName and the digest overrides read this; it stays null unless the four-argument
      /// constructor was used.
      /// </summary>
      internal TEDBLocalDatabaseManager FDatabaseManager;
      /// <summary>
      /// This is set by an as-cast, so it is null when the managed object is not a TEDBCatalog;
      /// GetFullCopyFileName and GetMasterEncrypted need it to be a catalog.
      /// </summary>
      internal edbconfig.TEDBCatalog FCatalog;
      public TEDBCatalogManager(edbconfig.TEDBConfigObject ConfigObjectToManage, edblockmgr.TEDBLockManager LockManagerToUse, edbfilemgr.TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse):base(ConfigObjectToManage, LockManagerToUse, FileManagerToUse)
      {
        FDatabaseManager = DatabaseManagerToUse;
        FCatalog = ConfigObjectToManage as edbconfig.TEDBCatalog;
      }
      /// <summary>
      /// Hidden from the design-time property browser, this returns the reference stored by the
      /// four-argument constructor.
      /// </summary>
      [System.ComponentModel.Browsable(false)] 
      public edbconfig.TEDBCatalog Catalog
      {
        get
        {
          edbconfig.TEDBCatalog Result = null;
          Result = FCatalog;
          return Result;
        }
      }
      static TEDBCatalogManager()
      {
        // Forces the edblocal unit class's static constructor to run before this type is first
        // used.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
      }
      public TEDBCatalogManager(edbconfig.TEDBConfigObject ConfigObjectToManage, edblockmgr.TEDBLockManager LockManagerToUse, edbfilemgr.TEDBFileManager FileManagerToUse):base(ConfigObjectToManage, LockManagerToUse, FileManagerToUse)
      {
      }
      /// <summary>
      /// Leaves FDatabaseManager and FCatalog null, so the path and digest overrides cannot be used
      /// until they are assigned.
      /// </summary>
      public TEDBCatalogManager():base()
      {
      }
      [System.Runtime.InteropServices.ComVisible(false)] [System.CLSCompliant(false)]
      public class lw:edbobjmgr.TEDBConfigObjectManager.kn
      {
        public static lw aeg;
        public lw():base()
        {
          // Records TEDBCatalogManager as the type this instance stands for, with the base's acw
          // as its parent.
          FInstanceTypeHandle = typeof(TEDBCatalogManager).TypeHandle;
          FClassParent = edbobjmgr.TEDBConfigObjectManager.kn.acw;
        }
        static lw()
        {
          // aeg is created once, when the type is first used, and then the catalog manager's
          // static constructor is forced to run.
          aeg = new lw();
          System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogManager).TypeHandle);
        }
        /// <summary>
        /// Only this overload yields a manager with both FDatabaseManager and FCatalog set, because
        /// the three-argument and parameterless constructors leave them null.
        /// </summary>
        public virtual object sp(edbconfig.TEDBConfigObject ConfigObjectToManage, edblockmgr.TEDBLockManager LockManagerToUse, edbfilemgr.TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse)
        {
          object Result = null;
          Result = new TEDBCatalogManager(ConfigObjectToManage, LockManagerToUse, FileManagerToUse, DatabaseManagerToUse);
          return Result;
        }
        public override object sp(edbconfig.TEDBConfigObject ConfigObjectToManage, edblockmgr.TEDBLockManager LockManagerToUse, edbfilemgr.TEDBFileManager FileManagerToUse)
        {
          object Result = null;
          Result = new TEDBCatalogManager(ConfigObjectToManage, LockManagerToUse, FileManagerToUse);
          return Result;
        }
        /// <summary>
        /// Produces an instance with no managed object, lock manager or file manager attached.
        /// </summary>
        public virtual object sp()
        {
          object Result = null;
          Result = new TEDBCatalogManager();
          return Result;
        }
      }
    }
}
