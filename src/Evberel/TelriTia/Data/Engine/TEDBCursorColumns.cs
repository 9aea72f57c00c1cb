/*
 * Keeps the column objects of one cursor in a catalog object list. CreateObject makes each new
 * entry a TEDBCursorColumn with no config or catalog, and the indexer reads entries back as that
 * type through GetCursorColumn. Only the constructor that takes a cursor sets FCursor, which the
 * Cursor property returns; the other constructors leave it null. The nested hw class holds one
 * static instance, and each xg overload calls the matching constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
	public class TEDBCursorColumns : TEDBCatalogObjects
	{
		internal TEDBCursor FCursor;

		internal TEDBCursorColumn GetCursorColumn(int Index)
		{
			TEDBCursorColumn Result;

			// The "as" cast gives null, not an exception, when the entry at Index is some other
			// kind of catalog object.
			Result = Objects[Index] as TEDBCursorColumn;
			return Result;
		}

		protected internal override string GetTypeName()
		{
			string Result;

			Result = "column";
			return Result;
		}

		protected internal override TEDBConfigObject CreateObject()
		{
			TEDBConfigObject Result;

			// Entries made here have no config or catalog owner, just as the cursor constructor
			// passes no owners to the base list.
			Result = new TEDBCursorColumn((TEDBConfig)(null), (TEDBCatalog)(null));
			return Result;
		}

		public TEDBCursorColumns(TEDBCursor OwnerCursor) : base((TEDBConfig)(null), (TEDBCatalog)(null))
		{

			FCursor = OwnerCursor;
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBCursor Cursor
		{
			get
			{
				return FCursor;
			}
		}

		[System.Runtime.CompilerServices.IndexerName("CursorColumn")]
		[System.ComponentModel.Browsable(false)]
		public TEDBCursorColumn this[int Index]
		{
			get
			{
				return GetCursorColumn(Index);
			}
		}

		static TEDBCursorColumns()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);
		}

		public TEDBCursorColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base((TEDBConfig)(OwnerConfig), (TEDBCatalog)(OwnerCatalog))
		{
		}

		public TEDBCursorColumns(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBCursorColumns() : base()
		{
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class hw : TEDBCatalogObjects.TEDBCatalogObjectsMeta
		{
			public static TEDBCursorColumns.hw aai;

			public hw() : base()
			{
				FInstanceTypeHandle = typeof(TEDBCursorColumns).TypeHandle;
				FClassParent = TEDBCatalogObjects.TEDBCatalogObjectsMeta.Instance;
			}

			static hw()
			{
				// The static instance is created before this class's static constructor is forced
				// to run, and that in turn runs edbcursor's static constructor.
				TEDBCursorColumns.hw.aai = new TEDBCursorColumns.hw();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorColumns).TypeHandle);
			}

			public virtual object xg(TEDBCursor OwnerCursor)
			{
				object Create = new TEDBCursorColumns(OwnerCursor);
				return Create;
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Create = new TEDBCursorColumns(OwnerConfig, OwnerCatalog);
				return Create;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object Create = new TEDBCursorColumns(OwnerConfig);
				return Create;
			}

			public virtual object xg()
			{
				object Create = new TEDBCursorColumns();
				return Create;
			}
		}
	}
}
