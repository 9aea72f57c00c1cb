/*
 * Keeps a configuration object list tied to a catalog: version, character set and modified state
 * come from the owning catalog when one is set, and otherwise from values stored locally through
 * the properties. Setting modified is passed on to the catalog only for objects that have a parent
 * and are neither system nor temporary. A nested metaclass builds instances through overloads that
 * match the three constructors. Static constructors force the related class initializers to run
 * first.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using Evberel.TelriTia.Data.Engine.Units;
	using Borland.Delphi;
	using System;
	using System.ComponentModel;
  using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;

	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBCatalogObjects : TEDBConfigObjects
	{
		internal TEDBCatalog FCatalog;
		internal Currency FCatalogVersion;
		internal int FCatalogCharacterSet;
		
		/// <summary>
		/// Example: with FCatalog null and CatalogVersion set to 3, this returns 3; once a catalog
		/// is attached, its Version is returned and the stored 3 is ignored.
		/// </summary>
		internal Currency GetCatalogVersion()
		{
			Currency Result;
			if (FCatalog != null)
				Result = FCatalog.Version;
			else
				Result = FCatalogVersion;
			return Result;
		}
		
		internal int GetCatalogCharacterSet()
		{
			int Result;
			if (FCatalog != null)
				Result = FCatalog.ConfigCharacterSet;
			else
				Result = FCatalogCharacterSet;
			return Result;
		}
		
		protected internal override int GetConfigCharacterSet()
		{
			int Result = GetCatalogCharacterSet();
			return Result;
		}
		
		/// <summary>
		/// Without a catalog there is nothing to save, so the list reports itself as unmodified.
		/// </summary>
		protected internal override bool GetModified()
		{
			bool Result;
			if (FCatalog != null)
				Result = FCatalog.Modified;
			else
				Result = false;
			return Result;
		}
		
		protected internal override void SetModified(bool Value)
		{
			// Objects without a parent, and system, temporary or session-temporary objects, never
			// mark the catalog dirty; for them the call does nothing.
			if ((FCatalog != null) && (FParent != null) && (!FSystemObject) && (!FTemporary) && (!FTemporaryForSession))
				FCatalog.Modified = Value;
		}
		
		public TEDBCatalogObjects(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig)
		{
			FCatalog = OwnerCatalog;
		}
		
		[Browsable(false)]
		public TEDBCatalog Catalog {
			get {
				TEDBCatalog Result = FCatalog;
				return Result;
			}
		}
		
		[Browsable(false)]
		public Currency CatalogVersion {
			get {
				Currency Result = GetCatalogVersion();
				return Result;
			}
			// The setter stores only the fallback; while a catalog is attached, the getter keeps
			// returning the catalog's value.
			set { FCatalogVersion = value; }
		}
		
		[Browsable(false)]
		public int CatalogCharacterSet {
			get {
				int Result = GetCatalogCharacterSet();
				return Result;
			}
			set { FCatalogCharacterSet = value; }
		}
		
		static TEDBCatalogObjects()
		{
			// Runs the edbconfig unit's class constructor before this class is used.
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		public TEDBCatalogObjects(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}
		
		/// <summary>
		/// Leaves FCatalog null, so the getters return the stored fallback values.
		/// </summary>
		public TEDBCatalogObjects()
		{
		}
 		
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBCatalogObjectsMeta : TEDBConfigObjects.eh
		{
			public static TEDBCatalogObjects.TEDBCatalogObjectsMeta Instance;
			public TEDBCatalogObjectsMeta() : base()
			{
				FInstanceTypeHandle = typeof(TEDBCatalogObjects).TypeHandle;
				FClassParent = TEDBConfigObjects.eh.aax;
			}
			
			static TEDBCatalogObjectsMeta()
			{
				// The shared Instance is created before the outer class's initializer is forced to
				// run.
				Instance = new TEDBCatalogObjects.TEDBCatalogObjectsMeta();
				RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCatalogObjects).TypeHandle);
			}
			
			/// <summary>
			/// Only this overload attaches a catalog; the other two leave FCatalog null.
			/// </summary>
			public virtual object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Result = new TEDBCatalogObjects(OwnerConfig, OwnerCatalog);
				return Result;
			}
			
			public override object xg(TEDBConfig OwnerConfig)
			{
				object Result = new TEDBCatalogObjects(OwnerConfig);
				return Result;
			}
			
			public virtual object xg()
			{
				object Result = new TEDBCatalogObjects();
				return Result;
			}
		}
		
		/// <summary>
		/// The class reference the catalog object lists derive their own from. It is the one
		/// above under the short name and shared instance those classes use.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class eg : TEDBCatalogObjects.TEDBCatalogObjectsMeta
		{
			public static TEDBCatalogObjects.eg aaw;
			
			static eg()
			{
				// aaw holds one shared eg instance, built when eg is first used.
				aaw = new TEDBCatalogObjects.eg();
				RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCatalogObjects).TypeHandle);
			}
		}
	}
}
