/*
 * Supplies a file manager whose CreateFileObject hands out TEDBMemoryFile objects instead of disk
 * files; everything else is inherited from TEDBFileManager. A nested class-reference type keeps
 * one Instance and builds managers for a given environment through sp. The static constructors
 * make sure the edbmemfilemgr unit is initialized before either type is used.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using edbcommon;
using edbenv;
using edbfilemgr;
namespace edbmemfilemgr
{
    [TUnitName("edbmemfilemgr")]
    public class TEDBMemoryFileManager : TEDBFileManager
    {
        protected internal override TEDBFile CreateFileObject()
        {
            TEDBFile Result = new TEDBMemoryFile(this);
            return Result;
        }

        static TEDBMemoryFileManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbmemfilemgr.Units.edbmemfilemgr).TypeHandle);
        }

        public TEDBMemoryFileManager(TEDBEnvironment EnvironmentToUse)
            : base(EnvironmentToUse)
        {
        }

        /// <summary>
        /// The static constructor creates the single Instance and then also runs the manager's
        /// static constructor, which triggers the unit's setup.
        /// </summary>
        [System.CLSCompliantAttribute(false)]
        [ComVisible(false)]
        public class MetaTEDBMemoryFileManager : edbfilemgr.TEDBFileManager.cx
        {
            public static TEDBMemoryFileManager.MetaTEDBMemoryFileManager Instance;

            public MetaTEDBMemoryFileManager()
                : base()
            {
                FInstanceTypeHandle = typeof(edbmemfilemgr.TEDBMemoryFileManager).TypeHandle;
                FClassParent = edbfilemgr.TEDBFileManager.cx.vk;
            }

            public override Object sp(TEDBEnvironment EnvironmentToUse) { Object result = new TEDBMemoryFileManager(EnvironmentToUse); return result; }

            static MetaTEDBMemoryFileManager()
            {
                Instance = new TEDBMemoryFileManager.MetaTEDBMemoryFileManager();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMemoryFileManager).TypeHandle);
            }
        }
    }
}
