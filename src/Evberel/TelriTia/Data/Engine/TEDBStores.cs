/*
 * Defines the collection of store configuration objects and the layout of the table that holds
 * them. TEDBStores creates TEDBStore items bound to its Config, and can also bind them to an owner
 * user. It returns items typed as TEDBStore through GetStore and the Store indexer. Its nested
 * StoresClass singleton supplies the table name "Stores", builds that table's columns and its
 * single index in BuildTable, and constructs new collections. Static constructors chain: first use
 * of StoresClass builds its Instance, then runs TEDBStores' initializer, and that initializer runs
 * the edbconfig unit's initializer.
 */
using System;
using Borland.Delphi;
using Evberel.TelriTia.Data;
using System.ComponentModel;

namespace Evberel.TelriTia.Data.Engine
{
	using Object = System.Object;
	using Element = System.Object;
	
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBStores : TEDBPrivilegedConfigObjects
	{
		/// <summary>
		/// Casts the entry at Index with as, so an entry that is not a TEDBStore yields null rather
		/// than an exception; this method does no range check of its own.
		/// </summary>
		internal TEDBStore GetStore(int Index)
		{
			TEDBStore result;
			result = (Objects[Index]) as TEDBStore;
			return result;
		}
		
		/// <summary>
		/// Read-only indexer published under the name Store through IndexerName and hidden from
		/// designers by Browsable(false); it only delegates to GetStore.
		/// </summary>
		[Browsable(false)]
		[System.Runtime.CompilerServices.IndexerName("Store")]
		public TEDBStore this[int Index]
		{
			get
			{
				TEDBStore result = GetStore(Index);
				return result;
			}
		}
		
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class StoresClass:TEDBPrivilegedConfigObjects.ep
		{
			/// <summary>
			/// Records TEDBStores as the type this descriptor creates and links the descriptor
			/// ep.abf as its parent, matching TEDBStores deriving from TEDBPrivilegedConfigObjects.
			/// </summary>
			public StoresClass()
			{
				FInstanceTypeHandle = typeof(TEDBStores).TypeHandle;
				FClassParent = TEDBPrivilegedConfigObjects.ep.abf;
			}
			/// <summary>
			/// One shared descriptor, assigned once by the static constructor below.
			/// </summary>
			public static TEDBStores.StoresClass Instance;
			static StoresClass()
			{
				Instance = new TEDBStores.StoresClass();
				// Instance is assigned before TEDBStores' static constructor is forced to run, and
				// that constructor in turn forces the edbconfig unit's static constructor.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStores).TypeHandle);
			}
			public override string GetTableName()
			{
				string result = "Stores";
				return result;
			}
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				// The blob block size depends on the catalog's configuration character set, while
				// the three buffer sizes are fixed.
				TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				
				// Each column is taken from the collection's factory, configured, then added.
				// Length and IgnoreCase are set on only some columns, and the others keep whatever
				// GetNewObject gives them. The DataType and SubType codes are the engine's own.
				TEDBColumn nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Name"; nColumn.DataType = 1; nColumn.Length = 40; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Description"; nColumn.DataType = 3; nColumn.SubType = 150; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Attributes"; nColumn.DataType = 3; nColumn.SubType = 150; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Type"; nColumn.DataType = 1; nColumn.Length = 15; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Path"; nColumn.DataType = 1; nColumn.Length = 255; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Address"; nColumn.DataType = 1; nColumn.Length = 16; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Host"; nColumn.DataType = 1; nColumn.Length = 60; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Port"; nColumn.DataType = 6; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Service"; nColumn.DataType = 1; nColumn.Length = 60; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "UserName"; nColumn.DataType = 1; nColumn.Length = 40; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Password"; nColumn.DataType = 1; nColumn.Length = 60; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "RemoteStore"; nColumn.DataType = 1; nColumn.Length = 40; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Signature"; nColumn.DataType = 1; nColumn.Length = 60; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Encrypted"; nColumn.DataType = 4; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "EncryptionPassword"; nColumn.DataType = 1; nColumn.Length = 60; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Compression"; nColumn.DataType = 6; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Timeout"; nColumn.DataType = 6; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "Ping"; nColumn.DataType = 4; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "PingInterval"; nColumn.DataType = 6; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "CreateSQL"; nColumn.DataType = 3; nColumn.SubType = 150; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				nColumn = (TableToUse.Columns.GetNewObject()) as TEDBColumn;
				nColumn.Name = "DropSQL"; nColumn.DataType = 3; nColumn.SubType = 150; nColumn.IgnoreCase = true; TableToUse.Columns.Add(nColumn);
				
				// The index's single column is picked from Columns by position 1, so reordering
				// the Add calls above changes which column the index covers.
				TEDBIndex nIndex = (TableToUse.Indexes.GetNewObject()) as TEDBIndex;
				nIndex.Name = "Name"; nIndex.IndexType = 0;
				TEDBIndexColumn nIndexColumn = (nIndex.IndexColumns.GetNewObject()) as TEDBIndexColumn;
				nIndexColumn.SourceColumn = TableToUse.Columns[1]; nIndex.IndexColumns.Add(nIndexColumn);
				TableToUse.Indexes.Add(nIndex);
			}
			/// <summary>
			/// Builds a collection bound to OwnerConfig; the parameterless overload below builds
			/// one without a config.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig)
			{
				TEDBStores result = new TEDBStores(OwnerConfig);
				return result;
			}
			public virtual object xg()
			{
				object result = new TEDBStores();
				return result;
			}
		}
		
		/// <summary>
		/// Supplies "store" as this collection's type name to the base class.
		/// </summary>
		protected internal override string GetTypeName()
		{
			string result = "store";
			return result;
		}
		
		/// <summary>
		/// Factory for new items: each store is bound to this collection's Config. The overload
		/// below also passes an owner user.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject result = new TEDBStore(Config);
			return result;
		}
		
		protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser)
		{
			TEDBConfigObject result = new TEDBStore(Config, OwnerUser);
			return result;
		}
		
		/// <summary>
		/// Reports 4096 as the most stores this collection allows.
		/// </summary>
		protected internal override int MaximumObjectsAllowed()
		{
			int result = 4096;
			return result;
		}
		
		/// <summary>
		/// Runs the edbconfig unit's static initialization before any TEDBStores member is used.
		/// </summary>
		static TEDBStores()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
		public TEDBStores(TEDBConfig OwnerConfig):base(OwnerConfig)
		{
		}
		public TEDBStores():base()
		{
		}
	}
}
