/*
 * Supplies a lock manager whose lock-file path comes from a local database manager's database and
 * session. GetFullFileName picks one of three layouts, depending on whether the file manager is
 * virtual-only and whether the database uses session isolation. The three-argument constructor
 * stores the database manager that GetFullFileName reads. The nested lv type creates instances
 * through its sp overloads and keeps one shared instance in aef.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.Runtime;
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
  namespace Units
  {
    [Borland.Delphi.TUnitName("edblocal")]
    public class edblocal
    {
    }
  }

    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBDatabaseLockManager:edblockmgr.TEDBLockManager
    {
      protected internal override string GetFullFileName()
      {
        string Result = "";
        // A virtual-only file manager gets a path built from process, session and database names
        // instead of a disk folder; otherwise the database's Path is the directory.
        if (FileManager.VirtualOnly)
        {
          if (FDatabaseManager.Database.SessionIsolation)
          {
            // Session isolation puts the session's numeric ID (made text by IntToString) and its
            // Name between the process name and the database name, so two sessions of one process
            // that open the same database name get separate paths; for ID 7 the parts are
            // ProcessName, 7, session Name, database Name, each passed through
            // IncludeTrailingBackslash, then FileName.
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
      /// GetFullFileName reads this in every branch, and the two-argument constructor leaves it
      /// null, so it must be assigned before a path is requested.
      /// </summary>
      internal TEDBLocalDatabaseManager FDatabaseManager;
      public TEDBDatabaseLockManager(edbconfig.TEDBConfigObject ConfigObjectToManage, edbfilemgr.TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse):base(ConfigObjectToManage, FileManagerToUse)
      {
        FDatabaseManager = DatabaseManagerToUse;
      }
      static TEDBDatabaseLockManager()
      {
        // Forces the edblocal unit class's static constructor to run before this type is first
        // used.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
      }
      public TEDBDatabaseLockManager(edbconfig.TEDBConfigObject ConfigObjectToManage, edbfilemgr.TEDBFileManager FileManagerToUse):base(ConfigObjectToManage, FileManagerToUse)
      {
      }
      [System.Runtime.InteropServices.ComVisible(false)] [System.CLSCompliant(false)]
      public class lv:edblockmgr.TEDBLockManager.ip
      {
        public static lv aef;
        public lv():base()
        {
          // Records TEDBDatabaseLockManager as the type this instance stands for, with the base's
          // aaz as its parent.
          FInstanceTypeHandle = typeof(TEDBDatabaseLockManager).TypeHandle;
          FClassParent = edblockmgr.TEDBLockManager.ip.aaz;
        }
        static lv()
        {
          // aef is created once, when the type is first used, and then the lock manager's own
          // static constructor is forced to run.
          aef = new lv();
          System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBDatabaseLockManager).TypeHandle);
        }
        /// <summary>
        /// Only this overload builds a lock manager bound to a database manager, which
        /// GetFullFileName needs to resolve.
        /// </summary>
        public override object sp(edbconfig.TEDBConfigObject ConfigObjectToManage, edbfilemgr.TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse)
        {
          object Result = null;
          Result = new TEDBDatabaseLockManager(ConfigObjectToManage, FileManagerToUse, DatabaseManagerToUse);
          return Result;
        }
        public override object sp(edbconfig.TEDBConfigObject ConfigObjectToManage, edbfilemgr.TEDBFileManager FileManagerToUse)
        {
          object Result = null;
          Result = new TEDBDatabaseLockManager(ConfigObjectToManage, FileManagerToUse);
          return Result;
        }
      }
    }
}
