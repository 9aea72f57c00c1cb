/*
 * Keeps the column objects of one catalog table or view, along with six derived subsets (blob,
 * required, generated, identity, computed and defaulted columns) and each column's byte layout in
 * a rowset row. Load, Assign and Validate each run the base step first and then
 * SetupColumnInformation, which clears and refills the subsets and gives each column its offset.
 * Compile runs the base step and then SetupReferencingColumns, which records on each column the
 * generated or computed columns whose expressions refer to it. The subset lists are created lazily
 * by their property getters and freed in Dispose. The nested ef class gives the catalog this
 * type's system table name, that table's layout and factory methods.
 */
#pragma warning disable 108,114
using System;
using System.ComponentModel;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine
{
/// <summary>
/// Collection of the columns of a catalog table or view
/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBColumns : TEDBCatalogObjects
	{
		/// <summary>
		/// Each of the six subset lists stays null until its property getter is first read.
		/// SetupColumnInformation is the only code here that fills them, and Dispose frees them.
		/// </summary>
		internal TEDBSelectedColumns FBlobColumns;
		
		internal TEDBSelectedColumns FRequiredColumns;
		
		internal TEDBSelectedColumns FGeneratedColumns;
		
		internal TEDBSelectedColumns FIdentityColumns;
		
		internal TEDBSelectedColumns FComputedColumns;
		
		internal TEDBSelectedColumns FDefaultColumns;
		
		/// <summary>
		/// Holds the total row width that SetupColumnInformation computes. It is only valid after
		/// the last Load, Assign or Validate.
		/// </summary>
		internal int FRowsetRowSize;
		
		/// <summary>
		/// This file only stores the parser, validater and builder and hands them back through
		/// their properties. Nothing here reads them.
		/// </summary>
		internal TEDBExprParser FParser;
		
		internal TEDBExprValidater FValidater;
		
		internal TEDBExprBuilder FBuilder;
		
		/// <summary>
		/// Because of the as cast, an entry that is not a TEDBColumn comes back as null rather than
		/// throwing.
		/// </summary>
		internal TEDBColumn GetColumn(  int Index )
		{
			TEDBColumn result;
			result = Objects[Index] as TEDBColumn;
			return result;
		}
		
		/// <summary>
		/// Answers false both when the list was never created and when it is empty. Unlike the
		/// BlobColumns getter, this check never allocates the list.
		/// </summary>
		internal bool GetHasBlobColumns(  )
		{
			bool result;
			if ( (FBlobColumns != null) && (FBlobColumns.Count > 0) )
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Creates the list on first access with the collection's Config, so the getter never
		/// returns null. Later reads return the same instance.
		/// </summary>
		internal TEDBSelectedColumns GetBlobColumns(  )
		{
			TEDBSelectedColumns result;
			if ( FBlobColumns == null )
			{
				FBlobColumns = new TEDBSelectedColumns( Config );
			}
			result = FBlobColumns;
			return result;
		}
		
		/// <summary>
		/// Follows the same null-or-empty test as the blob check and never creates the list.
		/// </summary>
		internal bool GetHasRequiredColumns(  )
		{
			bool result;
			if ( (FRequiredColumns != null) && (FRequiredColumns.Count > 0) )
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Creates the list lazily on first read, the same way the blob getter does.
		/// </summary>
		internal TEDBSelectedColumns GetRequiredColumns(  )
		{
			TEDBSelectedColumns result;
			if ( FRequiredColumns == null )
			{
				FRequiredColumns = new TEDBSelectedColumns( Config );
			}
			result = FRequiredColumns;
			return result;
		}
		
		/// <summary>
		/// Returns true only if at least one column was added during the last column setup.
		/// </summary>
		internal bool GetHasGeneratedColumns(  )
		{
			bool result;
			if ( (FGeneratedColumns != null) && (FGeneratedColumns.Count > 0) )
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Creates the list lazily with Config on its first read.
		/// </summary>
		internal TEDBSelectedColumns GetGeneratedColumns(  )
		{
			TEDBSelectedColumns result;
			if ( FGeneratedColumns == null )
			{
				FGeneratedColumns = new TEDBSelectedColumns( Config );
			}
			result = FGeneratedColumns;
			return result;
		}
		
		/// <summary>
		/// Never creates the identity list. Returns false when it is still null.
		/// </summary>
		internal bool GetHasIdentityColumns(  )
		{
			bool result;
			if ( (FIdentityColumns != null) && (FIdentityColumns.Count > 0) )
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Creates the list lazily, so any caller reading IdentityColumns forces it to exist.
		/// </summary>
		internal TEDBSelectedColumns GetIdentityColumns(  )
		{
			TEDBSelectedColumns result;
			if ( FIdentityColumns == null )
			{
				FIdentityColumns = new TEDBSelectedColumns( Config );
			}
			result = FIdentityColumns;
			return result;
		}
		
		/// <summary>
		/// Returns false for a null or empty computed list without allocating it.
		/// </summary>
		internal bool GetHasComputedColumns(  )
		{
			bool result;
			if ( (FComputedColumns != null) && (FComputedColumns.Count > 0) )
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Creates the list lazily and returns the cached instance after that.
		/// </summary>
		internal TEDBSelectedColumns GetComputedColumns(  )
		{
			TEDBSelectedColumns result;
			if ( FComputedColumns == null )
			{
				FComputedColumns = new TEDBSelectedColumns( Config );
			}
			result = FComputedColumns;
			return result;
		}
		
		/// <summary>
		/// Returns false for a null or empty list, leaving it null.
		/// </summary>
		internal bool GetHasDefaultColumns(  )
		{
			bool result;
			if ( (FDefaultColumns != null) && (FDefaultColumns.Count > 0) )
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Creates the list lazily with Config on its first read.
		/// </summary>
		internal TEDBSelectedColumns GetDefaultColumns(  )
		{
			TEDBSelectedColumns result;
			if ( FDefaultColumns == null )
			{
				FDefaultColumns = new TEDBSelectedColumns( Config );
			}
			result = FDefaultColumns;
			return result;
		}
		
		/// <summary>
		/// Rebuilds every derived subset and the row layout from the current columns, in index
		/// order. Existing lists are cleared rather than replaced, so references held elsewhere
		/// stay valid. A list is only created once a matching column is found, so a table without
		/// blobs leaves FBlobColumns null.
		/// </summary>
		internal void SetupColumnInformation(  )
		{
			// Column offsets start at 17 (1 + 16), not 0, so the first column's RowOffset is 17.
			FRowsetRowSize = ( 1 + 16 );
			if ( FBlobColumns != null )
			{
				FBlobColumns.Clear(  );
			}
			if ( FRequiredColumns != null )
			{
				FRequiredColumns.Clear(  );
			}
			if ( FGeneratedColumns != null )
			{
				FGeneratedColumns.Clear(  );
			}
			if ( FIdentityColumns != null )
			{
				FIdentityColumns.Clear(  );
			}
			if ( FComputedColumns != null )
			{
				FComputedColumns.Clear(  );
			}
			if ( FDefaultColumns != null )
			{
				FDefaultColumns.Clear(  );
			}
			// With Count 0 the loop does not run, and the row size stays at 17.
			int lastIndex = Count - 1;
			for ( int indexColumnInformation = 0; indexColumnInformation <= lastIndex; indexColumnInformation += 1 )
			{
				TEDBColumn column;
				column = this[indexColumnInformation];
				// Set up the offset in the rowset for this column
				column.RowOffset = FRowsetRowSize;
				// Compares the raw data type field against the blob type code.
				if ( (column.FDataType == 3/* fdbtBlob */) )
				{
					// Adding through the property creates the list on the first blob column.
					BlobColumns.Add( this[indexColumnInformation] );
				}
				// One column can meet several of these tests and then sits in several subsets at
				// once.
				if ( column.Required )
				{
					RequiredColumns.Add( this[indexColumnInformation] );
				}
				if ( column.Generated )
				{
					GeneratedColumns.Add( this[indexColumnInformation] );
				}
				if ( column.Identity )
				{
					IdentityColumns.Add( this[indexColumnInformation] );
				}
				if ( column.Computed )
				{
					ComputedColumns.Add( this[indexColumnInformation] );
				}
				if ( column.Defaulted )
				{
					DefaultColumns.Add( this[indexColumnInformation] );
				}
				// A computed column still gets a RowOffset but adds no width. So with columns of
				// RowsetSize 4 (stored), 8 (computed) and 2 (stored), the offsets are 17, 21 and
				// 21, and the row size is 23.
				if ( ! column.Computed )
				{
					FRowsetRowSize = FRowsetRowSize + column.RowsetSize;
				}
			}
		}
		
		/// <summary>
		/// Returns "column", the type word for objects in this collection.
		/// </summary>
		protected internal override string GetTypeName(  )
		{
			string result;
			result = "column";
			return result;
		}
		
		/// <summary>
		/// When the parent is a temporary view, the parent name is that view's InternalName. For
		/// any other parent, or no parent, the base rule applies.
		/// </summary>
		protected internal override string GetParentName(  )
		{
			string result;
			// The null and type checks come before Temporary, so a parent that is not a view never
			// reaches the cast member access.
			if ( (Parent != null) && (Parent as TEDBView != null) && (Parent as TEDBView).Temporary )
			{
				result = Parent.InternalName;
			}
			else
			{
				result = base.GetParentName(  );
			}
			return result;
		}
		
		/// <summary>
		/// The base collection calls this to make new members, so every object it creates is a
		/// TEDBColumn bound to this Config and Catalog.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject(  )
		{
			TEDBConfigObject result;
			result = new TEDBColumn( Config, Catalog );
			return result;
		}
		
		/// <summary>
		/// Returns 2048 as this collection's member cap.
		/// </summary>
		protected internal override int MaximumObjectsAllowed(  )
		{
			int result;
			result = 2048;
			return result;
		}
		
		/// <summary>
		/// For each column, finds every other column that is generated or computed and lists it
		/// among its ReferencedColumns by ID. It then adds that other column to the first column's
		/// ReferencingColumns. Cost grows with the square of the column count times the expression
		/// reference counts. ReferencingColumns is not cleared here first.
		/// </summary>
		protected internal void SetupReferencingColumns(  )
		{
			int indexTableOuter, indexTableInner, indexExpressionInner;
			int lastOuter = Count - 1;
			for ( indexTableOuter = 0; indexTableOuter <= lastOuter; indexTableOuter += 1 )
			{
				// Update referencing columns
				int lastInner = Count - 1;
				// A column is never recorded as referencing itself, because of the index check
				// below.
				for ( indexTableInner = 0; indexTableInner <= lastInner; indexTableInner += 1 )
				{
					if ( (indexTableInner != indexTableOuter) )
					{
						// Only generated or computed columns carry expressions whose references
						// matter here. Other columns are skipped even if their ReferencedColumns
						// has entries.
						if ( this[indexTableInner].Generated || this[indexTableInner].Computed )
						{
							int lastExpression = this[indexTableInner].ReferencedColumns.Count - 1;
							for ( indexExpressionInner = 0; indexExpressionInner <= lastExpression; indexExpressionInner += 1 )
							{
								// Matching is by ID, not by object identity or name.
								if ( (this[indexTableInner].ReferencedColumns[indexExpressionInner].ID == this[indexTableOuter].ID) )
								{
									this[indexTableOuter].ReferencingColumns.Add( this[indexTableInner] );
									// The break stops after the first match, so one inner column
									// is added at most once per outer column in a single pass.
									break;
								}
							}
						}
					}
				}
				// The list is then sorted by ID and passed to RemoveDuplicates, which leaves it in
				// a steady ID order.
				if ( this[indexTableOuter].HasReferencingColumns )
				{
					this[indexTableOuter].ReferencingColumns.SortByID(  );
					this[indexTableOuter].ReferencingColumns.RemoveDuplicates(  );
				}
			}
		}
		
		/// <summary>
		/// Adds the base size to the MemorySize of each subset list that has been created. Lists
		/// that were never created count as zero.
		/// </summary>
		protected internal override int GetMemorySize(  )
		{
			int result;
			result = base.GetMemorySize(  );
			if ( FBlobColumns != null )
			{
				result = result + FBlobColumns.MemorySize;
			}
			if ( FRequiredColumns != null )
			{
				result = result + FRequiredColumns.MemorySize;
			}
			if ( FGeneratedColumns != null )
			{
				result = result + FGeneratedColumns.MemorySize;
			}
			if ( FIdentityColumns != null )
			{
				result = result + FIdentityColumns.MemorySize;
			}
			if ( FComputedColumns != null )
			{
				result = result + FComputedColumns.MemorySize;
			}
			if ( FDefaultColumns != null )
			{
				result = result + FDefaultColumns.MemorySize;
			}
			return result;
		}
		
		/// <summary>
		/// The Disposed_ flag makes a second call do nothing. The subset lists are freed before
		/// base.Dispose, and the flag is set only after base.Dispose returns.
		/// </summary>
		public override void Dispose(  )
		{
			if ( ! Disposed_ )
			{
				// FreeAndNil takes a ref object, so each typed field is copied into an object
				// local, passed in, and the result cast back into the field.
				object defaultColumns = FDefaultColumns;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil( ref defaultColumns );
				FDefaultColumns = defaultColumns as TEDBSelectedColumns;
				object computedColumns = FComputedColumns;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil( ref computedColumns );
				FComputedColumns = computedColumns as TEDBSelectedColumns;
				object identityColumns = FIdentityColumns;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil( ref identityColumns );
				FIdentityColumns = identityColumns as TEDBSelectedColumns;
				object generatedColumns = FGeneratedColumns;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil( ref generatedColumns );
				FGeneratedColumns = generatedColumns as TEDBSelectedColumns;
				object requiredColumns = FRequiredColumns;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil( ref requiredColumns );
				FRequiredColumns = requiredColumns as TEDBSelectedColumns;
				object blobColumns = FBlobColumns;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil( ref blobColumns );
				FBlobColumns = blobColumns as TEDBSelectedColumns;
				base.Dispose(  );
				Disposed_ = true;
			}
		}
		
		/// <summary>
		/// Read-only, with the indexer named "Column" for other .NET languages. It delegates to
		/// GetColumn, so any element that is not a column reads as null.
		/// </summary>
		[Browsable(false)]
		[System.Runtime.CompilerServices.IndexerNameAttribute("Column")]
		public TEDBColumn this[int Index]
		{
			get
			{
				return GetColumn(Index);
			}
		}
		
		/// <summary>
		/// The Has properties let callers test a subset without the allocation that reading the
		/// list property causes.
		/// </summary>
		[Browsable(false)]
		public bool HasBlobColumns
		{
			get
			{
				return GetHasBlobColumns();
			}
		}
		
		[Browsable(false)]
		public TEDBSelectedColumns BlobColumns
		{
			get
			{
				return GetBlobColumns();
			}
		}
		
		[Browsable(false)]
		public bool HasRequiredColumns
		{
			get
			{
				return GetHasRequiredColumns();
			}
		}
		
		[Browsable(false)]
		public TEDBSelectedColumns RequiredColumns
		{
			get
			{
				return GetRequiredColumns();
			}
		}
		
		[Browsable(false)]
		public bool HasGeneratedColumns
		{
			get
			{
				return GetHasGeneratedColumns();
			}
		}
		
		[Browsable(false)]
		public TEDBSelectedColumns GeneratedColumns
		{
			get
			{
				return GetGeneratedColumns();
			}
		}
		
		[Browsable(false)]
		public bool HasIdentityColumns
		{
			get
			{
				return GetHasIdentityColumns();
			}
		}
		
		[Browsable(false)]
		public TEDBSelectedColumns IdentityColumns
		{
			get
			{
				return GetIdentityColumns();
			}
		}
		
		[Browsable(false)]
		public bool HasComputedColumns
		{
			get
			{
				return GetHasComputedColumns();
			}
		}
		
		[Browsable(false)]
		public TEDBSelectedColumns ComputedColumns
		{
			get
			{
				return GetComputedColumns();
			}
		}
		
		[Browsable(false)]
		public bool HasDefaultColumns
		{
			get
			{
				return GetHasDefaultColumns();
			}
		}
		
		[Browsable(false)]
		public TEDBSelectedColumns DefaultColumns
		{
			get
			{
				return GetDefaultColumns();
			}
		}
		
		/// <summary>
		/// Reflects the last SetupColumnInformation run. Adding or changing columns does not update
		/// it until Load, Assign or Validate runs again.
		/// </summary>
		[Browsable(false)]
		public int RowsetRowSize
		{
			get
			{
				return FRowsetRowSize;
			}
		}
		
		/// <summary>
		/// These three properties are plain get/set with no checks. A null value is stored as
		/// given.
		/// </summary>
		[Browsable(false)]
		public TEDBExprParser Parser
		{
			get
			{
				return FParser;
			}
			set
			{
				FParser = value;
			}
		}
		
		[Browsable(false)]
		public TEDBExprValidater Validater
		{
			get
			{
				return FValidater;
			}
			set
			{
				FValidater = value;
			}
		}
		
		[Browsable(false)]
		public TEDBExprBuilder Builder
		{
			get
			{
				return FBuilder;
			}
			set
			{
				FBuilder = value;
			}
		}
		
		/// <summary>
		/// The base compile runs first, so the references are set up from the state the base step
		/// leaves.
		/// </summary>
		public override void Compile(  )
		{
			base.Compile(  );
			SetupReferencingColumns(  );
		}
		
		/// <summary>
		/// The column information is rebuilt after base validation, so offsets and subsets match
		/// the validated columns.
		/// </summary>
		public override void Validate(  )
		{
			base.Validate(  );
			SetupColumnInformation(  );
		}
		
		/// <summary>
		/// After the base copy, the subsets and offsets are rebuilt from the copied columns, not
		/// carried over from the source.
		/// </summary>
		public override void Assign( TEDBConfigObject FromObject, bool CopyReferences = true )
		{
			base.Assign( FromObject, CopyReferences );
			SetupColumnInformation(  );
		}
		
		/// <summary>
		/// Once the base has read the columns from the stream, the layout and subsets are
		/// recomputed. None of them are read from the stream.
		/// </summary>
		public override void Load( TEDBMemoryStream Stream )
		{
			base.Load( Stream );
			SetupColumnInformation(  );
		}
		
		/// <summary>
		/// Forces the edbconfig unit's class constructor to run before TEDBColumns is first used,
		/// so that unit's static state is ready.
		/// </summary>
		static TEDBColumns()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( Evberel.TelriTia.Data.Engine.Units.edbconfig  ).TypeHandle );
		}
		
		/// <summary>
		/// The three constructors only pass owners to the base. All subset lists start null and the
		/// row size starts at 0 until setup runs.
		/// </summary>
		public TEDBColumns( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog )  : base( OwnerConfig , OwnerCatalog )
		{
		}
		
		
		public TEDBColumns( TEDBConfig OwnerConfig )  : base( OwnerConfig )
		{
		}
		
		
		public TEDBColumns(  )
		{
		}
		
/// <summary>
/// Runtime type information class for TEDBColumns
/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class ef : TEDBCatalogObjects.eg
		{
			/// <summary>
			/// The shared instance is created in the static constructor below.
			/// </summary>
			public static TEDBColumns.ef aav;
			
			/// <summary>
			/// Records TEDBColumns as the described type and links to the base collection's
			/// descriptor as its parent.
			/// </summary>
			public ef( )
			{
				FInstanceTypeHandle = typeof( TEDBColumns ).TypeHandle;
				FClassParent = TEDBCatalogObjects.eg.aaw;
			}
			
			/// <summary>
			/// Creates the shared descriptor, then runs the TEDBColumns class constructor. That in
			/// turn runs edbconfig's.
			/// </summary>
			static ef()
			{
				Evberel.TelriTia.Data.Engine.TEDBColumns.ef.aav = new Evberel.TelriTia.Data.Engine.TEDBColumns.ef();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( TEDBColumns ).TypeHandle );
			}
			
			/// <summary>
			/// Returns "TableColumns" as the name of the system table this collection is listed in.
			/// </summary>
			public override string GetTableName(  )
			{
				string result;
				result = "TableColumns";
				return result;
			}
			
			/// <summary>
			/// Lays out the system table in order: 24 columns, then two sorted single-column
			/// indexes. Column order matters, because the indexes pick their source columns by
			/// position.
			/// </summary>
			public override void BuildTable( TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse )
			{
				TEDBColumn TmpColumn;
				// The blob block size comes from the catalog's character set, through
				// GetMinBlockSize.
				TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize( CatalogToUse.ConfigCharacterSet );
				// The row and blob buffer limits are 4 * 1024 * 1024 = 4194304, and the index
				// buffer limit is 4 * 2048 * 1024 = 8388608, twice as large.
				TableToUse.MaxRowBufferSize = (( 4 * 1024 ) * 1024 );
				TableToUse.MaxIndexBufferSize = (( 4 * 2048 ) * 1024 );
				TableToUse.MaxBlobBufferSize = (( 4 * 1024 ) * 1024 );
				// Each column is obtained from GetNewObject, configured, and then added. It only
				// becomes part of the table at the Add.
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "TableName";
				TmpColumn.DataType = 1/* fdbtString */;
				TmpColumn.Length = 40;
				TmpColumn.IgnoreCase = true;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Name";
				TmpColumn.DataType = 1/* fdbtString */;
				TmpColumn.Length = 40;
				TmpColumn.IgnoreCase = true;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Description";
				// Free-text fields such as descriptions, expressions, error messages and SQL are
				// blob columns with the same subtype. Short names are fixed-length strings with
				// case-insensitive comparison.
				TmpColumn.DataType = 3/* fdbtBlob */;
				TmpColumn.SubType = 150/* ordEDBBlobInMemoryLimitedStringLocalized */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Type";
				TmpColumn.DataType = 1/* fdbtString */;
				TmpColumn.Length = 30;
				TmpColumn.IgnoreCase = true;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Collation";
				TmpColumn.DataType = 1/* fdbtString */;
				TmpColumn.Length = 40;
				TmpColumn.IgnoreCase = true;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Length";
				TmpColumn.DataType = 6/* fdbtInt32 */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Precision";
				TmpColumn.DataType = 6/* fdbtInt32 */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Scale";
				TmpColumn.DataType = 6/* fdbtInt32 */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "BlobCompression";
				TmpColumn.DataType = 6/* fdbtInt32 */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Nullable";
				TmpColumn.DataType = 4/* fdbtBoolean */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "ErrorCode";
				TmpColumn.DataType = 6/* fdbtInt32 */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "ErrorMessage";
				TmpColumn.DataType = 3/* fdbtBlob */;
				TmpColumn.SubType = 150/* ordEDBBlobInMemoryLimitedStringLocalized */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Generated";
				TmpColumn.DataType = 4/* fdbtBoolean */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "GeneratedWhen";
				TmpColumn.DataType = 1/* fdbtString */;
				TmpColumn.Length = 15;
				TmpColumn.IgnoreCase = true;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "GenerateExpr";
				TmpColumn.DataType = 3/* fdbtBlob */;
				TmpColumn.SubType = 150/* ordEDBBlobInMemoryLimitedStringLocalized */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Identity";
				TmpColumn.DataType = 4/* fdbtBoolean */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "IdentitySeed";
				TmpColumn.DataType = 6/* fdbtInt32 */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "IdentityIncrement";
				TmpColumn.DataType = 6/* fdbtInt32 */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "Computed";
				TmpColumn.DataType = 4/* fdbtBoolean */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "ComputeExpr";
				TmpColumn.DataType = 3/* fdbtBlob */;
				TmpColumn.SubType = 150/* ordEDBBlobInMemoryLimitedStringLocalized */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "DefaultExpr";
				TmpColumn.DataType = 3/* fdbtBlob */;
				TmpColumn.SubType = 150/* ordEDBBlobInMemoryLimitedStringLocalized */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "OrdinalPos";
				TmpColumn.DataType = 6/* fdbtInt32 */;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				// CreateSQL and DropSQL are the only blob columns here with IgnoreCase set.
				TmpColumn.Name = "CreateSQL";
				TmpColumn.DataType = 3/* fdbtBlob */;
				TmpColumn.SubType = 150/* ordEDBBlobInMemoryLimitedStringLocalized */;
				TmpColumn.IgnoreCase = true;
				TableToUse.Columns.Add( TmpColumn );
				TmpColumn = TableToUse.Columns.GetNewObject(  ) as TEDBColumn;
				TmpColumn.Name = "DropSQL";
				TmpColumn.DataType = 3/* fdbtBlob */;
				TmpColumn.SubType = 150/* ordEDBBlobInMemoryLimitedStringLocalized */;
				TmpColumn.IgnoreCase = true;
				TableToUse.Columns.Add( TmpColumn );
				TEDBIndex TmpIndex;
				TEDBIndexColumn TmpIndexColumn;
				// Both indexes are sorted and hold a single column.
				TmpIndex = TableToUse.Indexes.GetNewObject(  ) as TEDBIndex;
				TmpIndex.Name = "TableName";
				TmpIndex.IndexType = 0/* eitSorted */;
				TmpIndexColumn = TmpIndex.IndexColumns.GetNewObject(  ) as TEDBIndexColumn;
				// The source column is chosen by position in Columns, so inserting or reordering
				// the columns above changes which column each index covers.
				TmpIndexColumn.SourceColumn = TableToUse.Columns[1];
				TmpIndex.IndexColumns.Add( TmpIndexColumn );
				TableToUse.Indexes.Add( TmpIndex );
				TmpIndex = TableToUse.Indexes.GetNewObject(  ) as TEDBIndex;
				TmpIndex.Name = "Name";
				TmpIndex.IndexType = 0/* eitSorted */;
				TmpIndexColumn = TmpIndex.IndexColumns.GetNewObject(  ) as TEDBIndexColumn;
				TmpIndexColumn.SourceColumn = TableToUse.Columns[2];
				TmpIndex.IndexColumns.Add( TmpIndexColumn );
				TableToUse.Indexes.Add( TmpIndex );
			}
			
			/// <summary>
			/// The factory overloads match the three constructors. The parameterless one is
			/// declared virtual rather than override.
			/// </summary>
			public override object xg( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog )
			{
				object result;
				result = new TEDBColumns( OwnerConfig, OwnerCatalog );
				return result;
			}
			
			public override object xg( TEDBConfig OwnerConfig )
			{
				object result;
				result = new TEDBColumns( OwnerConfig );
				return result;
			}
			
			public virtual object xg(  )
			{
				object result;
				result = new TEDBColumns(  );
				return result;
			}
		}
	}
}
