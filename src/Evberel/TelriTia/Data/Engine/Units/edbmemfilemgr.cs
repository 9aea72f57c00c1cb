/*
 * Declares the name and allocation constants for in-memory files and groups the TEDBMemoryFile and
 * TEDBMemoryFileManager types. Its static constructor initializes the classes it depends on,
 * edbenv and edbfilemgr among them, and then calls its empty setup hook.
 */
using System;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine.Units
{
    #region Class edbmemfilemgr
    public sealed class edbmemfilemgr
    {
        #region FIELDS

        /// <summary>
        /// Const fields are copied into calling assemblies at compile time. Changing one of these
        /// values means rebuilding every assembly that uses it.
        /// </summary>
        public const string
            INMEMORY_DATABASE_NAME = "Memory";

        public const string INMEMORY_TEMP_NAME = "Temp";
        public const ushort INMEMORY_ALLOCATION_SIZE = 16384;

        #endregion

        #region TYPE

        #region TEDBMemFileMgr

        static class UnitTypes
        {
            static TEDBMemoryFile TEDBMemoryFile;
            static TEDBMemoryFileManager TEDBMemoryFileManager;
        }

        #endregion

        #endregion

        #region METHODS


        public static void InitializeUnit()
        {
        }

        #endregion


        #region CONSTRUCTOR

        static edbmemfilemgr()
        {
            // Forces the listed static constructors to run in this order before InitializeUnit
            // runs.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbmemfilemgr).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Borland.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbtype).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbcommon).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbenv).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbfilemgr).TypeHandle);

            InitializeUnit();
        }

        #endregion
    }

    #endregion
}
