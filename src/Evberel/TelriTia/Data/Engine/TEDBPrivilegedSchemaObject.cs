/*
 * Adds a user-settable version number to catalog objects and carries it through copy, compare,
 * save and load. It also finds the owning schema two levels up the Parent chain. Save always
 * writes the user version after the base fields, but Load reads it only from streams whose catalog
 * config version is 2.04 or later. Changing the version goes through the inherited Modified
 * property, so whether the catalog is flagged follows the base class rules. The nested ev factory
 * builds this type and chains to the catalog object's factory.
 */
using System;
using System.Runtime.CompilerServices;

using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;



namespace Evberel.TelriTia.Data.Engine {

	// ==============================================================================
	// TEDBPrivilegedSchemaObject
	// ==============================================================================

	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBPrivilegedSchemaObject : TEDBPrivilegedCatalogObject
	{
		/// <summary>
		/// Starts at 1 only in the two constructors that receive a catalog; the other constructors
		/// leave it at 0.
		/// </summary>
		internal Currency FUserVersion;

		// ----------------------------------------------------------------------------

		internal void SetUserVersion(Currency Value)
		{
			// Equal values return early, so assigning an unchanged version does not flag the
			// catalog as modified.
			if (Value != FUserVersion)
			{
				FUserVersion = Value;
				// Goes through SetModified, which ignores the change for unparented, system or
				// temporary objects.
				Modified = true;
			}
		}

		// ----------------------------------------------------------------------------

		internal TEDBSchema GetSchema()
		{
			// The schema is the grandparent in the Parent chain. The result is null when that
			// object is not a TEDBSchema.
			TEDBSchema Result =
				Parent.Parent as TEDBSchema;

			return Result;
		}

		// ----------------------------------------------------------------------------

		protected internal override bool GetUseAttributes()
		{
			// Fixed to true for this class and for any derived class that does not override it.
			bool Result =
				true;

			return Result;
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedSchemaObject(
			TEDBConfig OwnerConfig,
			TEDBUser OwnerUser,
			TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerUser, OwnerCatalog)
		{
			// New catalog-bound objects begin at user version 1.
			FUserVersion =
				(Currency)1;
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedSchemaObject(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) :
			base(OwnerConfig, OwnerCatalog)
		{
			FUserVersion =
				(Currency)1;
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedSchemaObject(TEDBConfig OwnerConfig) :
			base(OwnerConfig)
		{
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedSchemaObject(TEDBConfig OwnerConfig, TEDBUser OwnerUser) :
			base(OwnerConfig, OwnerUser)
		{
		}

		// ----------------------------------------------------------------------------

		public TEDBPrivilegedSchemaObject()
		{
		}

		// ----------------------------------------------------------------------------

		static TEDBPrivilegedSchemaObject()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public TEDBSchema Schema
		{
			get
			{
				TEDBSchema Result =
					GetSchema();

				return Result;
			}
		}

		// ----------------------------------------------------------------------------

		[System.ComponentModel.Browsable(false)]
		public Currency UserVersion
		{
			get
			{
				Currency Result =
					FUserVersion;

				return Result;
			}

			set
			{
				SetUserVersion(value);
			}
		}
  
		// ----------------------------------------------------------------------------

		public override void Assign(
			TEDBConfigObject FromObject,
			[System.Runtime.InteropServices.DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			// The base copy runs first, then the version is taken from the source. A source that
			// is not a schema object leaves FUserVersion as it was.
			if (FromObject is TEDBPrivilegedSchemaObject)
			{
				FUserVersion = (FromObject as TEDBPrivilegedSchemaObject).FUserVersion;
			}
		}

		// ----------------------------------------------------------------------------

		public override bool Compare(
			TEDBConfigObject ObjectToCompare,
			[System.Runtime.InteropServices.DefaultParameterValue(true)] bool CompareID)
		{
			bool Result =
				base.Compare(ObjectToCompare, CompareID);

			// The user version is checked only after the base comparison matched. An object of a
			// different type is judged by the base comparison alone.
			if (Result && ObjectToCompare is TEDBPrivilegedSchemaObject)
			{
				if (FUserVersion !=
					(ObjectToCompare as TEDBPrivilegedSchemaObject).FUserVersion)
				{
					Result =
						false;
				}
			}

			return Result;
		}

		// ----------------------------------------------------------------------------

		public override void Save(
			TEDBMemoryStream Stream,
			[System.Runtime.InteropServices.DefaultParameterValue(false)] bool CRCOnly)
		{
			base.Save(Stream, CRCOnly);
			// The version follows the base fields and is written in CRC-only mode too, so a
			// changed user version changes the CRC. Load must read in this same order.
			Stream.WriteCurrency(FUserVersion);
		}

		// ----------------------------------------------------------------------------

		public override void Load(TEDBMemoryStream Stream)
		{
			base.Load(Stream);
			// Streams below config version 2.04 do not hold the field. Example: at 2.03 the read
			// is skipped and FUserVersion keeps its constructor value of 1. An object without a
			// catalog reports version 0 and also skips the read.
			if (ConfigVersion >= (Currency)2.04)
			{
				FUserVersion = Stream.ReadCurrency();
			}
		}

		// ----------------------------------------------------------------------------
		// ev
		// ----------------------------------------------------------------------------

		[System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
		public class ev : ew
		{
			public static ev abl;

			static ev()
			{
				abl =
					new ev();

				// Forces the outer type's static constructor once the shared factory abl exists.
				RuntimeHelpers.RunClassConstructor(typeof(TEDBPrivilegedSchemaObject).TypeHandle);
			}

			public ev() : base()
			{
				this.FInstanceTypeHandle =
					typeof(TEDBPrivilegedSchemaObject).TypeHandle;

				// Links this factory to the catalog object's factory abm, one step up the
				// hierarchy.
				this.FClassParent =
					TEDBPrivilegedCatalogObject.ew.abm;
			}

			/// <summary>
			/// Each override builds a TEDBPrivilegedSchemaObject instead of the base type, passing
			/// the same arguments through.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
			{
				object Result =
					new TEDBPrivilegedSchemaObject(OwnerConfig, OwnerUser, OwnerCatalog);

				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Result =
					new TEDBPrivilegedSchemaObject(OwnerConfig, OwnerCatalog);

				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object Result =
					new TEDBPrivilegedSchemaObject(OwnerConfig);

				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
			{
				object Result =
					new TEDBPrivilegedSchemaObject(OwnerConfig, OwnerUser);

				return Result;
			}

			public virtual object xg()
			{
				object Result =
					new TEDBPrivilegedSchemaObject();

				return Result;
			}
		}
	}
}
