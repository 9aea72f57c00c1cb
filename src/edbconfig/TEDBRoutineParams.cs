/*
 * Holds the parameters of a catalog routine. TEDBRoutineParams creates each TEDBRoutineParam with
 * the collection's Config and Catalog and returns items by position through a typed indexer. The
 * nested class gc keeps one static instance in yo and forces the class constructor of
 * TEDBRoutineParams to run. It creates collections through sp overloads that mirror the three
 * constructors.
 */
using System;
using edbcommon;

namespace edbconfig
{
    public class TEDBRoutineParams : TEDBCatalogObjects
    {
        /// <summary>
        /// A stored object that is not a TEDBRoutineParam comes back as null from the as cast,
        /// rather than raising an error.
        /// </summary>
        internal TEDBRoutineParam GetParam(int Index)
        {
            TEDBRoutineParam result = Objects[Index] as TEDBRoutineParam;
            return result;
        }

        protected internal override string GetTypeName()
        {
            string result = "routine parameter";
            return result;
        }

        /// <summary>
        /// Passing Config and Catalog binds each new parameter to the same configuration and
        /// catalog as the collection that created it.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject()
        {
            TEDBConfigObject result = new TEDBRoutineParam(Config, Catalog);
            return result;
        }

        public TEDBRoutineParams(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
        }

        public TEDBRoutineParams(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
        }

        public TEDBRoutineParams()
        {
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class gc: TEDBCatalogObjects.du
        {
            public static gc yo;
            static gc()
            {
                yo = new gc();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineParams).TypeHandle);
            }
            public gc()
            {
                FInstanceTypeHandle = typeof(TEDBRoutineParams).TypeHandle;
                FClassParent = TEDBCatalogObjects.du.wg;
            }

            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                object result = new TEDBRoutineParams(OwnerConfig, OwnerCatalog);
                return result;
            }
            public override object sp(TEDBConfig OwnerConfig)
            {
                object result = new TEDBRoutineParams(OwnerConfig);
                return result;
            }
            public virtual object sp()
            {
                object result = new TEDBRoutineParams();
                return result;
            }
        }

        /// <summary>
        /// IndexerName exposes this indexer to other .NET languages as a property called Params,
        /// and Browsable(false) keeps it out of property grids.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Params")]
        [System.ComponentModel.Browsable(false)]
        public TEDBRoutineParam this[int Index]
        {
            get
            {
                TEDBRoutineParam result = GetParam(Index);
                return result;
            }
        }
    }
}
