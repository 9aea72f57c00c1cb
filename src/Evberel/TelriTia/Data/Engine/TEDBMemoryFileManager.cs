/*
 * Supplies a file manager whose file objects are in-memory files: CreateFileObject hands each new
 * file this manager, and the nested class reference can build a manager for a given environment.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbmemfilemgr")]
	public class TEDBMemoryFileManager : TEDBFileManager
    {
        /// <summary>
        /// Each file created here receives this manager through its constructor.
        /// </summary>
        protected internal override TEDBFile CreateFileObject()
        {
            TEDBFile result = default(TEDBFile);
            result = new TEDBMemoryFile(this);
            return result;
        }
        /// <summary>
        /// Runs the edbmemfilemgr unit's class constructor before this type is used.
        /// </summary>
        static TEDBMemoryFileManager()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbmemfilemgr).TypeHandle);
        }
        public TEDBMemoryFileManager(TEDBEnvironment EnvironmentToUse)
            : base(EnvironmentToUse)
        {
        }

        [ComVisible(false), CLSCompliant(false)]
        public class ClassRef : TEDBFileManager.de
        {
            public static TEDBMemoryFileManager.ClassRef Instance;
            public ClassRef()
            {
                FInstanceTypeHandle = typeof(TEDBMemoryFileManager).TypeHandle;
                FClassParent = de.zv;
            }

            /// <summary>
            /// Creates the shared Instance, then runs this manager's static constructor.
            /// </summary>
            static ClassRef()
            {
                Instance = new TEDBMemoryFileManager.ClassRef();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBMemoryFileManager).TypeHandle);
            }

            /// <summary>
            /// Builds a new manager on the given environment.
            /// </summary>
            public override object xg(TEDBEnvironment EnvironmentToUse)
            {
                object result = default(object);
                result = new TEDBMemoryFileManager(EnvironmentToUse);
                return result;
            }
        }
    }
}
