/*
 * Base type for config objects owned by a catalog. It keeps no modified flag of its own: it reads
 * and writes the catalog's flag. It takes its ID from the catalog's counter. Without a catalog the
 * object always reports unmodified and never receives an ID.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace edbconfig
{
    [TUnitName("edbconfig")]
    public class TEDBCatalogObject : TEDBConfigObject
    {

        /// <summary>
        /// Class-reference object: it records the instance type and parent class, and the sp
        /// overloads build instances with or without an owner catalog.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class CatalogObjectClass : TEDBConfigObject.dw
        {
            public static CatalogObjectClass ObjCls_TEDBCatalogObject;

            public CatalogObjectClass()
            
            {
                FInstanceTypeHandle = typeof(TEDBCatalogObject).TypeHandle;
                FClassParent = TEDBConfigObject.dw.wi;
            }


            static CatalogObjectClass()
            
            {
                ObjCls_TEDBCatalogObject = new CatalogObjectClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogObject).TypeHandle);
            }


            public virtual object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                return new TEDBCatalogObject((TEDBConfig)OwnerConfig, (TEDBCatalog)OwnerCatalog);
            }

            public override object sp(TEDBConfig OwnerConfig)
            {
                return new TEDBCatalogObject((TEDBConfig)OwnerConfig);
            }

            public virtual object sp()
            {
                return new TEDBCatalogObject();
            }


        }

        public TEDBCatalogObject(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig)
        {
            FCatalog = OwnerCatalog;
        }


        internal TEDBCatalog FCatalog;
        /// <summary>
        /// Reports the catalog's flag, so the value is shared by all objects of that catalog. It is
        /// false when there is no catalog.
        /// </summary>
        protected internal override bool GetModified()
        {
            var result = false;


            if(FCatalog != null)
            {
                result = FCatalog.Modified;
            }
            return result;
        }

        /// <summary>
        /// Writes go through only for objects that have both a catalog and a parent and are not
        /// system, temporary or session-temporary objects; all others ignore them. Because
        /// GetModified still reads the catalog, such objects still report the catalog's state.
        /// </summary>
        protected internal override void SetModified(bool Value)
        {

            if((FCatalog != null) && (FParent != null) && !FSystemObject && !FTemporary && !FTemporaryForSession)
            {
                FCatalog.Modified = Value;
            }
        }

        /// <summary>
        /// An existing non-zero ID is kept, so calling this again does not change the ID. Only an
        /// object whose ID is 0 draws the next value from the catalog.
        /// </summary>
        protected internal override void AssignID()
        {

            if((FCatalog != null) && (FID == 0))
            {
                FID = FCatalog.GetNextID();
            }
        }

        [Browsable(false)]
        public TEDBCatalog Catalog { get { TEDBCatalog result = FCatalog; return result;} }
       
        static TEDBCatalogObject()
        {
          RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
        }

        /// <summary>
        /// No catalog is set here, so Modified reads false and AssignID does nothing until FCatalog
        /// is assigned.
        /// </summary>
        public TEDBCatalogObject(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {

        }
        public TEDBCatalogObject()
        {

        }
    }
}
