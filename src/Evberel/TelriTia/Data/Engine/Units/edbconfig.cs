using System;
using System.Threading;

using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine.Units
{
  /// <summary>
  /// Unit-level routines and tables of the configuration and catalog objects: name tables for lock
  /// types, privileges, days and months, the sizes that depend on the character set, privilege
  /// bit sets and the compare functions handed to TEDBConfigObjects.Sort.
  /// </summary>
  public sealed class edbconfig
  {
    /// <summary>
    /// Indexed by the ordinal of TEDBLockType, so ltNone is entry 0.
    /// </summary>
    public static readonly string[] TEDBLockTypeNames = new string[] {
      edbconsts.EDB_LOCKTYPESTR_NONE, edbconsts.EDB_LOCKTYPESTR_SHARED, edbconsts.EDB_LOCKTYPESTR_EXCLUSIVE,
      edbconsts.EDB_LOCKTYPESTR_READ, edbconsts.EDB_LOCKTYPESTR_WRITE, edbconsts.EDB_LOCKTYPESTR_TRANSACTION };

    /// <summary>
    /// Privilege numbers are the positions in this table: 0 is Select, 10 is Execute and 11 is All.
    /// </summary>
    public static readonly string[] PRIVILEGE_NAMES = new string[] {
      edbconsts.EDB_PRIVSTR_SELECT, edbconsts.EDB_PRIVSTR_INSERT, edbconsts.EDB_PRIVSTR_UPDATE,
      edbconsts.EDB_PRIVSTR_DELETE, edbconsts.EDB_PRIVSTR_CREATE, edbconsts.EDB_PRIVSTR_ALTER,
      edbconsts.EDB_PRIVSTR_DROP, edbconsts.EDB_PRIVSTR_MAINTAIN, edbconsts.EDB_PRIVSTR_BACKUP,
      edbconsts.EDB_PRIVSTR_RESTORE, edbconsts.EDB_PRIVSTR_EXECUTE, edbconsts.EDB_PRIVSTR_ALL };

    public const int PRIVILEGE_ALL = 11;

    /// <summary>
    /// Days of the week, 1 = Monday to 7 = Sunday, indexed from 0.
    /// </summary>
    public static readonly string[] SHORT_DAYNAMES = new string[] {
      edbconsts.EDB_DAYSHORTSTR_MON, edbconsts.EDB_DAYSHORTSTR_TUE, edbconsts.EDB_DAYSHORTSTR_WED,
      edbconsts.EDB_DAYSHORTSTR_THU, edbconsts.EDB_DAYSHORTSTR_FRI, edbconsts.EDB_DAYSHORTSTR_SAT,
      edbconsts.EDB_DAYSHORTSTR_SUN };

    public static readonly string[] SHORT_MONTHNAMES = new string[] {
      edbconsts.EDB_MONTHSHORTSTR_JAN, edbconsts.EDB_MONTHSHORTSTR_FEB, edbconsts.EDB_MONTHSHORTSTR_MAR,
      edbconsts.EDB_MONTHSHORTSTR_APR, edbconsts.EDB_MONTHSHORTSTR_MAY, edbconsts.EDB_MONTHSHORTSTR_JUN,
      edbconsts.EDB_MONTHSHORTSTR_JUL, edbconsts.EDB_MONTHSHORTSTR_AUG, edbconsts.EDB_MONTHSHORTSTR_SEP,
      edbconsts.EDB_MONTHSHORTSTR_OCT, edbconsts.EDB_MONTHSHORTSTR_NOV, edbconsts.EDB_MONTHSHORTSTR_DEC };

    /// <summary>
    /// Which occurrence of a weekday in the month a monthly job runs on, 1 = First to 5 = Last.
    /// </summary>
    public static readonly string[] DAYOFMONTH_NAMES = new string[] {
      edbconsts.EDB_DAYOFMONTHSTR_FIRST, edbconsts.EDB_DAYOFMONTHSTR_SECOND, edbconsts.EDB_DAYOFMONTHSTR_THIRD,
      edbconsts.EDB_DAYOFMONTHSTR_FOURTH, edbconsts.EDB_DAYOFMONTHSTR_LAST };

    private static int FUniqueNumber;

    static edbconfig()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconsts).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbstring).TypeHandle);
    }

    /// <summary>
    /// Numbers shared by all configurations of the process, used to build unique internal names.
    /// Safe to call from several sessions at once.
    /// </summary>
    public static int GetNextUniqueNumber()
    {
      return Interlocked.Increment(ref FUniqueNumber);
    }

    #region Module libraries
    // External modules are native libraries. These are the operating system calls that load
    // them, find their entry points and release them.

    [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr LoadLibrary(string FileName);

    [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
    public static extern IntPtr GetProcAddress(IntPtr Module, string ProcName);

    [System.Runtime.InteropServices.DllImport("kernel32", SetLastError = true)]
    public static extern bool FreeLibrary(IntPtr Module);
    #endregion

    #region Sizes
    // Sizes are given for one byte per character and scale with the character size, so a Unicode
    // configuration gets twice the ANSI figures. All of them are multiples of 8.

    public static int GetMinPageSize(int CharacterSet)
    {
      return 1024 * edbstring.CharSize(CharacterSet);
    }

    public static int GetDefaultPageSize(int CharacterSet)
    {
      return 4096 * edbstring.CharSize(CharacterSet);
    }

    public static int GetMinBlockSize(int CharacterSet)
    {
      return 64 * edbstring.CharSize(CharacterSet);
    }

    public static int GetDefaultBlockSize(int CharacterSet)
    {
      return 512 * edbstring.CharSize(CharacterSet);
    }

    public static int GetMinPublishBlockSize(int CharacterSet)
    {
      return 64 * edbstring.CharSize(CharacterSet);
    }

    public static int GetDefaultPublishBlockSize(int CharacterSet)
    {
      return 512 * edbstring.CharSize(CharacterSet);
    }
    #endregion

    #region Privileges
    /// <summary>
    /// Returns an empty string for a number outside the table.
    /// </summary>
    public static string GetPrivilegeName(int PrivilegeNumber)
    {
      if ((PrivilegeNumber >= 0) && (PrivilegeNumber < PRIVILEGE_NAMES.Length))
        return PRIVILEGE_NAMES[PrivilegeNumber];
      return "";
    }

    /// <summary>
    /// The name is matched without regard to case. Returns -1 when no privilege has that name.
    /// </summary>
    public static int GetPrivilegeNumber(string PrivilegeName)
    {
      for (int I = 0; I < PRIVILEGE_NAMES.Length; I++)
      {
        if (edbstring.SameString(PRIVILEGE_NAMES[I], PrivilegeName))
          return I;
      }
      return -1;
    }

    /// <summary>
    /// Adds the privilege to the bit set. Granting All sets every privilege.
    /// </summary>
    public static void SetPrivilege(ref int Privileges, int PrivilegeNumber)
    {
      if (PrivilegeNumber == PRIVILEGE_ALL)
        Privileges = Privileges | ((1 << (PRIVILEGE_ALL + 1)) - 1);
      else if ((PrivilegeNumber >= 0) && (PrivilegeNumber < PRIVILEGE_ALL))
        Privileges = Privileges | (1 << PrivilegeNumber);
    }

    /// <summary>
    /// Asking for All is true only when All itself was granted.
    /// </summary>
    public static bool PrivilegeSet(int Privileges, int PrivilegeNumber)
    {
      if ((PrivilegeNumber < 0) || (PrivilegeNumber > PRIVILEGE_ALL))
        return false;
      return (Privileges & (1 << PrivilegeNumber)) != 0;
    }
    #endregion

    #region Compare functions
    private static int CompareIntegers(long FirstValue, long SecondValue)
    {
      if (FirstValue < SecondValue)
        return -1;
      if (FirstValue > SecondValue)
        return 1;
      return 0;
    }

    public static int SelectedConfigObjectCompareID(TEDBConfigObject FirstObject, TEDBConfigObject SecondObject)
    {
      return CompareIntegers(FirstObject.ID, SecondObject.ID);
    }

    public static int SelectedConfigObjectCompareDependencyOrder(TEDBConfigObject FirstObject, TEDBConfigObject SecondObject)
    {
      return CompareIntegers(FirstObject.DependencyOrder, SecondObject.DependencyOrder);
    }

    public static int SelectedColumnCompareID(TEDBConfigObject FirstObject, TEDBConfigObject SecondObject)
    {
      return CompareIntegers(FirstObject.ID, SecondObject.ID);
    }

    public static int ReferencedTableCompareID(TEDBConfigObject FirstObject, TEDBConfigObject SecondObject)
    {
      return CompareIntegers(FirstObject.ID, SecondObject.ID);
    }

    /// <summary>
    /// Tables are locked in lock slot order, so that sessions locking the same tables always take
    /// them in the same order.
    /// </summary>
    public static int ReferencedTableCompareLockSlot(TEDBConfigObject FirstObject, TEDBConfigObject SecondObject)
    {
      return CompareIntegers((FirstObject as TEDBVirtualTable).LockSlot, (SecondObject as TEDBVirtualTable).LockSlot);
    }

    public static int ReferencedTableCompareTimeStamp(TEDBConfigObject FirstObject, TEDBConfigObject SecondObject)
    {
      return CompareIntegers((FirstObject as TEDBBaseTable).BatchTimeStamp, (SecondObject as TEDBBaseTable).BatchTimeStamp);
    }
    #endregion
  }
}
