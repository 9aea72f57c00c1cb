/*
 * Holds a config-object collection that belongs to one catalog and passes its modified flag
 * through to that catalog instead of keeping it locally. The nested metaclass keeps a single
 * Instance and records the type and its parent metaclass. Its Create overloads build an instance
 * from a config and a catalog, from a config only, or from nothing. An instance built without a
 * catalog has a null FCatalog, so it always reports unmodified and ignores changes to the flag.
 */
namespace edbconfig
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using Borland.Delphi;
  using Borland.Delphi.Units;
  using Borland.Delphi.Classes;
  using Borland.Delphi.System;
  using Borland.Delphi.System.Runtime.Interop;
  using Borland.Delphi.Sysutils;
  using edbcommon;
  using edbconsts;
  using edbstring;
  using edbsystem;
  using edbswinsock;
  using edbengine;
  using edbsql;

  [Borland.Delphi.TUnitName( @"edbconfig" )]
  public class TEDBPrivilegedCatalogObjects 
            : TEDBPrivilegedConfigObjects
    {
      /// <summary>
      /// Owning catalog; null when one of the two constructors without a catalog argument was used.
      /// </summary>
      internal TEDBCatalog FCatalog;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CLSCompliant(false)]
    public class
    MetaTEDBPrivilegedCatalogObjects : edbconfig.TEDBPrivilegedConfigObjects.MetaTEDBPrivilegedConfigObjects
    {
      public static edbconfig.TEDBPrivilegedCatalogObjects.MetaTEDBPrivilegedCatalogObjects
      Instance;

      public
      MetaTEDBPrivilegedCatalogObjects()
      {
        FInstanceTypeHandle = typeof(edbconfig.TEDBPrivilegedCatalogObjects).TypeHandle;
        FClassParent = edbconfig.TEDBPrivilegedConfigObjects.MetaTEDBPrivilegedConfigObjects.Instance;
      }

      static
      MetaTEDBPrivilegedCatalogObjects()
      {
        Instance = new edbconfig.TEDBPrivilegedCatalogObjects.MetaTEDBPrivilegedCatalogObjects();
        // Forces the outer type's static constructor to run once this metaclass singleton exists.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBPrivilegedCatalogObjects).TypeHandle);
      }

      public virtual System.Object
      Create(
         edbconfig.TEDBConfig OwnerConfig,
         edbconfig.TEDBCatalog OwnerCatalog
        )
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBPrivilegedCatalogObjects(OwnerConfig, OwnerCatalog);
        return Result;
      }

      public override System.Object
      Create(
         edbconfig.TEDBConfig OwnerConfig
        )
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBPrivilegedCatalogObjects(OwnerConfig);
        return Result;
      }
    
      public virtual System.Object
      Create()
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBPrivilegedCatalogObjects();
        return Result;
      }
    }



    protected internal override System.Boolean
    GetModified()
    {
      System.Boolean Result = default;

      // Modified state is read from the catalog, so collections built on the same catalog share
      // its one flag.
      if (this.FCatalog != (TEDBCatalog) null)
      {
        Result = this.FCatalog.Modified;
      }
      else
      {
        Result = false;
      }

      return Result;
    }

    protected internal override void
    SetModified(
                System.Boolean Value
               )
    {
      // The flag reaches the catalog only when the collection has a catalog and a parent and is
      // not a system object, temporary, or temporary for the session. In every other case the call
      // does nothing.
      if (this.FCatalog != (TEDBCatalog) null)
      {
        if (this.FParent != (TEDBConfigObjects) null)
        {
          if (!this.FSystemObject)
          {
            if (!this.FTemporary)
            {
              if (!this.FTemporaryForSession)
              {
                this.FCatalog.Modified = (System.Boolean) Value;
              }
            }
          }
        }
      }

    }

    public
    TEDBPrivilegedCatalogObjects(
                                 TEDBConfig OwnerConfig,
                                 TEDBCatalog OwnerCatalog
                                ) : base(OwnerConfig)
    {
      // Stores the catalog whose Modified flag GetModified and SetModified use.
      this.FCatalog = OwnerCatalog;
    }

    [Browsable(false)]
    public TEDBCatalog 
    Catalog
    {
      get 
      {
        TEDBCatalog Result = default;

        Result = this.FCatalog;
        return Result;
      }
    }

    public
    TEDBPrivilegedCatalogObjects(
                                 TEDBConfig OwnerConfig
                                ) : base(OwnerConfig)
    {
    }

    public
    TEDBPrivilegedCatalogObjects() : base()
    {
    }

    }

}
