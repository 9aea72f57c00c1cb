/*
 * Ties a privileged config object to a catalog: the configuration version, the modified flag and
 * new object IDs all come from that catalog, with fixed fallbacks when no catalog is set. Only the
 * constructors that take a catalog set FCatalog, so objects built through the other constructors
 * behave as detached. The nested ew class holds one shared instance, abm, that records this type's
 * handle and links to the base type's factory. Its xg overloads build instances through the
 * matching constructors, and each derived type supplies a factory that overrides them.
 */
using System;
using System.Runtime.CompilerServices;

using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;



namespace Evberel.TelriTia.Data.Engine {

	// ==============================================================================
	// TEDBPrivilegedCatalogObject
	// ==============================================================================

	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBPrivilegedCatalogObject : TEDBPrivilegedConfigObject
	{
		/// <summary>
		/// Stays null unless a catalog-taking constructor ran, so every member below checks it
		/// before use.
		/// </summary>
		internal TEDBCatalog FCatalog;

		// ----------------------------------------------------------------------------

		protected internal override Currency GetConfigVersion()
		{
			Currency Result;

			if (FCatalog != null)
			{
				Result = FCatalog.ConfigVersion;
			}
			else
			{
				// With no catalog the version reads as zero, so version-gated reads in derived
				// Load methods (such as the 2.04 check) are skipped.
				Result = (Currency)0.0;
			}

			return Result;
		}

		// ----------------------------------------------------------------------------

		protected internal override bool GetModified()
		{
			bool Result;

			if (FCatalog != null)
			{
				Result = FCatalog.Modified;
			}
			else
			{
				Result = false;
			}

			return Result;
		}

		// ----------------------------------------------------------------------------

		protected internal override void SetModified(bool Value)
		{
			// The flag lives on the catalog, not on this object. Setting false here clears the
			// whole catalog's flag. Unparented, system, temporary and session-temporary objects
			// never touch it.
			if ((FCatalog != null) && (FParent != null))
			{
				if (!FSystemObject && !FTemporary && !FTemporaryForSession)
				{
					FCatalog.Modified = Value;
				}
			}
		}

		// ----------------------------------------------------------------------------

		protected internal override void AssignID()
		{
			// An ID is drawn only while FID is still 0, so a repeated call does not use up a
			// second catalog ID. Without a catalog FID stays 0.
			if ((FCatalog != null) && (FID == 0))
			{
				FID = FCatalog.GetNextID();
			}
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedCatalogObject(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) :
			base(OwnerConfig, OwnerUser)
		{
			FCatalog =
				OwnerCatalog;
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedCatalogObject(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) :
			base(OwnerConfig)
		{
			FCatalog =
				OwnerCatalog;
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedCatalogObject(TEDBConfig OwnerConfig) :
			base(OwnerConfig)
		{
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedCatalogObject(TEDBConfig OwnerConfig, TEDBUser OwnerUser) :
			base(OwnerConfig, OwnerUser)
		{
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedCatalogObject()
		{
		}

		// ----------------------------------------------------------------------------

		static TEDBPrivilegedCatalogObject()
		{
			// Runs edbconfig's static constructor first, so that type is initialized before any
			// instance of this class exists.
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public TEDBCatalog Catalog
		{
			get
			{
				TEDBCatalog Result =
					FCatalog;

				return Result;
			}
		}

		// ----------------------------------------------------------------------------
		// ew
		// ----------------------------------------------------------------------------

		[System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
		public class ew : TEDBPrivilegedConfigObject.ex
		{
			public static ew abm;

			static ew()
			{
				// The shared factory is created before the outer class's static constructor is
				// forced to run.
				abm =
					new ew();

				RuntimeHelpers.RunClassConstructor(typeof(TEDBPrivilegedCatalogObject).TypeHandle);
			}

			public ew() : base()
			{
				this.FInstanceTypeHandle =
					typeof(TEDBPrivilegedCatalogObject).TypeHandle;

				// Links this factory to the base type's factory, so the chain of FClassParent
				// links follows the class hierarchy upward.
				this.FClassParent =
					TEDBPrivilegedConfigObject.ex.abn;
			}

			/// <summary>
			/// Builds this exact class. Derived factories override this overload to build their own
			/// type with the same arguments.
			/// </summary>
			public virtual object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
			{
				object Result =
					new TEDBPrivilegedCatalogObject(OwnerConfig, OwnerUser, OwnerCatalog);

				return Result;
			}

			public virtual object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Result =
					new TEDBPrivilegedCatalogObject(OwnerConfig, OwnerCatalog);

				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object Result =
					new TEDBPrivilegedCatalogObject(OwnerConfig);

				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
			{
				object Result =
					new TEDBPrivilegedCatalogObject(OwnerConfig, OwnerUser);

				return Result;
			}

			public virtual object xg()
			{
				object Result =
					new TEDBPrivilegedCatalogObject();

				return Result;
			}
		}
	}
}
