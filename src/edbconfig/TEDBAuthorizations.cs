/*
 * Holds the authorization entries of a configuration as a typed collection and describes the table
 * that stores them. The indexer reads entries through GetAuthorization, which casts each stored
 * object to TEDBAuthorization. The collection reports the type name "authorization" and answers
 * false to GetOwnsObjects. The nested en builds the "Authorizations" table: a 40-character
 * case-insensitive Name column, a memo Description and a one-column primary index named "Name". en
 * also creates collection instances through sp, with or without an owning configuration.
 */
namespace edbconfig
{
	using Borland.Delphi.System;
	using Borland.Delphi;
	using edbcommon.Units;
	
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	
	[Borland.Delphi.TUnitName("edbconfig")]
	public class TEDBAuthorizations:TEDBConfigObjects
	{
		internal TEDBAuthorization GetAuthorization(int Index)
		{
			// The `as` cast yields null rather than throwing when the entry at Index is not a
			// TEDBAuthorization.
			TEDBAuthorization result = Objects[Index] as TEDBAuthorization;
			return result;
		}
		
		[Browsable(false)]
		[System.Runtime.CompilerServices.IndexerName("Authorization")]
		public TEDBAuthorization this[int Index]
		{
			get
			{
				TEDBAuthorization result = GetAuthorization(Index);
				return result;
			}
			
		}
		protected internal override string GetTypeName()
		{
			string result = "authorization";
			return result;
		}
		
		protected internal override bool GetOwnsObjects()
		{
			bool result = false;
			return result;
		}
		
		static TEDBAuthorizations()
		{
			// Makes sure the class constructor of the edbconfig unit has run before this type is
			// used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}
		
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class en:TEDBConfigObjects.dv
		{
			/// <summary>
			/// One shared en instance, created when en is first initialized.
			/// </summary>
			public static en wz = new en();
			
			public override string GetTableName()
			{
				string result = "Authorizations";
				return result;
			}
			
			public override void  BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TEDBColumn tableColumn;
				TEDBIndex tableIndex;
				TEDBIndexColumn tableIndexColumn;
				
				// Fixed block and buffer sizes for the table's rows, indexes and blobs.
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				
				tableColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tableColumn.Name = "Name";
				tableColumn.DataType = edbdatastore.Units.edbdatastore.ctChar;
				tableColumn.Length = 40;
				// Name values are matched without regard to case.
				tableColumn.IgnoreCase = true;
				TableToUse.Columns.Add(tableColumn);
				
				tableColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				tableColumn.Name = "Description";
				tableColumn.DataType = edbdatastore.Units.edbdatastore.ctBlob;
				tableColumn.SubType = edbdatastore.Units.edbdatastore.blMemo;
				TableToUse.Columns.Add(tableColumn);
				
				tableIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				tableIndex.Name = "Name";
				tableIndex.IndexType = edbdatastore.Units.edbdatastore.itPrimary;
				
				tableIndexColumn = tableIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				// The index gets exactly one column, taken from Columns[1], so the primary key is
				// a single column.
				tableIndexColumn.SourceColumn = TableToUse.Columns[1];
				tableIndex.IndexColumns.Add(tableIndexColumn);
				
				TableToUse.Indexes.Add(tableIndex);
			}
			
			/// <summary>
			/// Creates a collection bound to OwnerConfig; the overload below creates one with no
			/// owner.
			/// </summary>
			public override object sp(TEDBConfig OwnerConfig)
			{
				object result = new TEDBAuthorizations(OwnerConfig);
				return result;
			}
			
			public virtual object sp()
			{
				object result = new TEDBAuthorizations();
				return result;
			}
			public en()
			{
				// Records TEDBAuthorizations as the type this descriptor stands for.
				FInstanceTypeHandle = typeof(TEDBAuthorizations).TypeHandle;
				FClassParent = TEDBConfigObjects.dv.wh;
			}
			static en()
			{
				// Running TEDBAuthorizations' class constructor here also runs the edbconfig
				// unit's, through the chain above.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBAuthorizations).TypeHandle);
			}
		}
		
		public TEDBAuthorizations(TEDBConfig OwnerConfig):base(OwnerConfig)
		{
		}
		
		public TEDBAuthorizations()
		{
		}
	}
}
