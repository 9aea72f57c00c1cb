/*
 * Each row keeps one value object per table column, all backed by a shared raw byte stream, and
 * the column collection works out the row layout those values depend on. TEDBRowValues builds a
 * computed or static value for each column returned by GetColumns. It compares rows value by
 * value, and on Assign, Save and Load it copies only the part of its raw stream after the row
 * header. Its TEDBRowExprEvaluator resolves column-reference tokens by pointing them at the owning
 * row's own values. TEDBColumns recomputes row offsets, the total rowset row size and its blob,
 * required, generated, identity, computed and default lists after every Validate, Assign and Load,
 * and ResetComputed and SaveBlobStreams use those lists to find values by position.
 * TEDBCatalogObjects takes its version and modified state from an owning catalog when one is set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;

using Borland.Delphi;

namespace edbrow
{
	/// <summary>
	/// Abstract row container whose subclasses supply the column set and blob storage. Every
	/// element of Items is cast to TEDBRowValue by the methods below, so Items must only hold
	/// values made by CreateValueObject.
	/// </summary>
	[Borland.Delphi.TUnitName( "edbrow" ) ]
	public abstract class TEDBRowValues : edbvalue.TEDBValues	{

		// Instance Variables
		internal edbcommon.TEDBMemoryStream FRawStream;
		/// <summary>
		/// Number of bytes at the start of FRawStream that Assign, Save and Load skip; those
		/// methods copy only the bytes after this offset.
		/// </summary>
		internal int FRowHeaderSize;
		/// <summary>
		/// Created by the constructor and freed in Dispose, so this row owns it.
		/// </summary>
		internal TEDBRowExprEvaluator FEvaluator;
		internal bool FRaiseTruncationErrors;
		internal bool FModified;

		// Delegate Functions
		protected internal  abstract edbconfig.TEDBColumns GetColumns();
		protected internal  abstract void ReadBlobStream( int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, bool Decompress );
		/// <summary>
		/// BlockNumber and CompressedSize are passed by ref, so an implementation can hand the
		/// written block and the resulting size back to the caller.
		/// </summary>
		protected internal  abstract void WriteBlobStream( int RowVersion, ref int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize );

		// Properties
		protected internal TEDBRowExprEvaluator Evaluator {
			get {
				TEDBRowExprEvaluator Result = FEvaluator;
				return Result;
			}
		}
		protected internal int RowHeaderSize {
			get {
				int Result = FRowHeaderSize;
				return Result;
			}
		}
		protected internal edbcommon.TEDBMemoryStream RawStream {
			get {
				edbcommon.TEDBMemoryStream Result = FRawStream;
				return Result;
			}
		}

		// Methods

		protected internal virtual void CreateValueObjects( ) {
	
			// Columns calls the abstract GetColumns on every access, so it is read once here for
			// the loop bounds.
			edbconfig.TEDBColumns TheColumns = Columns;
	
			// Presizing to the column count keeps Add from growing the list one step at a time.
			Capacity = TheColumns.Count;

			for(int tv1 = 0, tv2 = TheColumns.Count - 1; tv1 <= tv2; tv1++) {
				Add( CreateValueObject( tv1 ) );
			}
	
			// Binding runs in a second pass, after Items already holds one value for every column,
			// so value i is always bound to column i.
			for(int tv1 = 0, tv2 = TheColumns.Count - 1; tv1 <= tv2; tv1++) {
				((TEDBRowValue)(Items[tv1])).Bind( Columns[tv1] );
			}
		}

		/// <summary>
		/// A computed column gets a TEDBComputedRowValue and any other column gets a
		/// TEDBStaticRowValue; ResetComputed relies on this split when it casts.
		/// </summary>
		protected internal override edbvalue.TEDBValue CreateValueObject( int Position ) {
			edbvalue.TEDBValue Result = null;
	
			if ( Columns[Position].Computed == true ) 
				Result = new TEDBComputedRowValue( this );
			else
				Result = new TEDBStaticRowValue( this );
	
			return Result;
		}

		/// <summary>
		/// Virtual, and called from the constructor, so an override runs before a subclass
		/// constructor body; FRawStream and FRowHeaderSize are already set by then.
		/// </summary>
		protected internal virtual TEDBRowExprEvaluator CreateEvaluator( ) {
			TEDBRowExprEvaluator Result = null;
	
			Result = new TEDBRowExprEvaluator( this );
	
			return Result;
		}

		protected internal void ResetComputed( ) {
			edbconfig.TEDBColumns TheColumns = Columns;
	
			// ComputedColumns holds column objects, not indexes, so each one's Position is used to
			// find its value in Items. This only holds if Items was built from the same column
			// set.
			for(int tv1 = 0, tv2 = TheColumns.ComputedColumns.Count - 1; tv1 <= tv2; tv1++) {
	
				((TEDBComputedRowValue)(Items[(TheColumns.ComputedColumns[tv1].Position)])).Reset( );
			}
		}

		// Constructors
		public TEDBRowValues( edbcommon.TEDBMemoryStream RawStreamToUse, int HeaderSize ) : base( ) {

			// These are assigned before CreateEvaluator so an override can read them. The
			// constructor does not fill Items; CreateValueObjects does that.
			FRawStream = RawStreamToUse;
			FRowHeaderSize = HeaderSize;

			FEvaluator = CreateEvaluator( );
		}

		/// <summary>
		/// The Disposed_ flag makes a second call do nothing. The evaluator is freed before
		/// base.Dispose releases the values it may reference.
		/// </summary>
		public override void Dispose( ) {
			// A safe dispose
			if(!Disposed_) {
				// FreeAndNil takes an object by ref, so the field goes through a local and the
				// nulled result is copied back.
				object TempVar1 = FEvaluator;
				edbcommon.Units.edbcommon.FreeAndNil( ref TempVar1 );
				FEvaluator = TempVar1 as TEDBRowExprEvaluator;
				base.Dispose( );
				Disposed_ = true;
			}
		}

		// Properties
		[Browsable(false)]
		public edbconfig.TEDBColumns Columns {
			get {
				edbconfig.TEDBColumns Result = GetColumns();
				return Result;
			}
		}
		[Browsable(false)]
		public bool Modified {
			get {
				bool Result = FModified;
				return Result;
			}
		}
		[Browsable(false)]
		public bool RaiseTruncationErrors {
			get {
				bool Result = FRaiseTruncationErrors;
				return Result;
			}

			set {
				FRaiseTruncationErrors = value;
			}
		}

		// Methods
		public override void Clear( ) {

			// Values are reset first. Unlike Assign and Load, which start at FRowHeaderSize, Clear
			// rewinds to position 0 before clearing the raw stream.
			Reset( );
	
			edbcommon.TEDBMemoryStream TheRawStream = FRawStream;
	
			TheRawStream.Position = 0;
			TheRawStream.Clear(0);
		}

		public override void Assign( edbvalue.TEDBValues FromValues ) {
			// When both sides are rows, the copy is raw bytes and skips the per-value Assign; any
			// other TEDBValues goes through the base, value by value.
			if ( FromValues is TEDBRowValues ) {
				Reset( );
	
				edbcommon.TEDBMemoryStream TheRawStream = FRawStream;
	
				// Both streams are positioned past their own headers. This row's header is left in
				// place, and the source stream's position is moved as a side effect.
				TheRawStream.Position = FRowHeaderSize;
				((TEDBRowValues)(FromValues)).FRawStream.Position = ((TEDBRowValues)(FromValues)).FRowHeaderSize;
	
				TheRawStream.CopyFromStream(((TEDBRowValues)(FromValues)).FRawStream, 0);
			}
			else  
				base.Assign( FromValues);

		}

		/// <summary>
		/// Returns the first nonzero value comparison, or 0 if every compared pair is equal. Only
		/// the first min(Count, ValuesToCompare.Count) values are checked, so a shorter key that
		/// matches the start of the row counts as equal, and an empty key returns 0.
		/// </summary>
		public override int Compare( edbvalue.TEDBValues ValuesToCompare, int PartialLength, bool CaseInsensitive ) {
			int Result = 0;
	
			int Max = edbmath.Units.edbmath.Min(Count, ValuesToCompare.Count);
			edbconfig.TEDBColumns TheColumns = Columns;
	
			for(int tv1 = 0, tv2 = Max - 1; tv1 <= tv2; tv1++) {
	
				// A hidden column is skipped and Result keeps its prior value. That value is
				// always 0 here, because any nonzero result has already broken out of the loop.
				if ( Columns[tv1].Hidden == false ) {
	
					edbvalue.TEDBValue TheValue = Items[tv1];
	
					// Only Unicode text (NChar or Unicode blob) uses the case and collation
					// settings. Every other type is compared case-sensitively with collation 0 and
					// no partial length.
					if ( ( TheValue.DataType == edbcommon.TEDBFieldType.uftNChar ) || ( TheValue.DataType == edbcommon.TEDBFieldType.uftBlob && TheValue.SubType == edbcommon.TBlobSubType.fsUnicode ) ) {
	
						// PartialLength applies only to the last value of the key. For a 3-value
						// key it is used at index 2, and indexes 0 and 1 are compared in full.
						if ( tv1 == ValuesToCompare.Count - 1 ) {
							Result = TheValue.Compare(ValuesToCompare.Items[tv1], PartialLength, CaseInsensitive, TheValue.Collation);
						}
						else 
							Result = TheValue.Compare(ValuesToCompare.Items[tv1], 0, CaseInsensitive, TheValue.Collation);
	
					}
					else 
						Result = TheValue.Compare(ValuesToCompare.Items[tv1], 0, false, 0);
				}
	
				// Stops at the first difference, so later columns decide only ties.
				if ( Result != 0 ) {
					break;
				}
			}
	
			return Result;
		}

		/// <summary>
		/// ColumnsToCompare picks which values of this row take part, but ValuesToCompare is read
		/// by ordinal. Its items must therefore follow the order of ColumnsToCompare. Hidden
		/// columns are not skipped here.
		/// </summary>
		public virtual int Compare( edbvalue.TEDBValues ValuesToCompare, int PartialLength, bool CaseInsensitive, edbconfig.TEDBColumns ColumnsToCompare ) {
			int Result = 0;
			edbvalue.TEDBValue TheValue = null;
	
			for(int tv1 = 0, tv2 = ColumnsToCompare.Count - 1; tv1 <= tv2; tv1++) {
	
				// For example, if ColumnsToCompare has Positions 3 and 1, Items[3] is compared
				// with ValuesToCompare.Items[0] and Items[1] with ValuesToCompare.Items[1].
				TheValue = Items[(ColumnsToCompare[tv1].Position)];
	
				if ( ( TheValue.DataType == edbcommon.TEDBFieldType.uftNChar ) || ( TheValue.DataType == edbcommon.TEDBFieldType.uftBlob && TheValue.SubType == edbcommon.TBlobSubType.fsUnicode ) ) {
	
					// As in the other overload, a partial comparison is made only on the last
					// listed column.
					if ( tv1 == ColumnsToCompare.Count - 1 ) {
						Result = TheValue.Compare(ValuesToCompare.Items[tv1], PartialLength, CaseInsensitive, TheValue.Collation);
					}
					else 
						Result = TheValue.Compare(ValuesToCompare.Items[tv1], 0, CaseInsensitive, TheValue.Collation);
	
				}
				else 
					Result = TheValue.Compare(ValuesToCompare.Items[tv1], 0, false, 0);
	
				if ( Result != 0 ) {
					break;
				}
			}
	
			return Result;
		}

		/// <summary>
		/// Writes the raw bytes after the header. When StreamModified is set, it then writes one
		/// boolean per value in Items order, which Load reads back in the same order.
		/// </summary>
		public virtual void Save( edbcommon.TEDBMemoryStream Stream, bool StreamModified ) {

			edbcommon.TEDBMemoryStream TheRawStream = FRawStream;
	
			TheRawStream.Position = FRowHeaderSize;
			TheRawStream.CopyToStream(Stream, 0);
	
			// Only when StreamModified is set are the per-value modified flags appended, so Save
			// and Load must be called with the same setting.
			if ( StreamModified == true ) {
				for(int tv1 = 0, tv2 = Count - 1; tv1 <= tv2; tv1++) {
					Stream.WriteBoolean(((TEDBRowValue)(Items[tv1])).Modified);
				}
			}
		}

		/// <summary>
		/// Reverses Save: the bytes after the header are read back in, followed, if StreamModified
		/// is set, by one flag per value.
		/// </summary>
		public virtual void Load( edbcommon.TEDBMemoryStream Stream, bool StreamModified ) {

			// The reset is skipped when flags follow, because the values' Modified states are
			// taken from the stream instead.
			if ( StreamModified == false ) 
				Reset( );
	
			edbcommon.TEDBMemoryStream TheRawStream = FRawStream;
	
			TheRawStream.Position = FRowHeaderSize;
			TheRawStream.CopyFromStream(Stream, 0);
	
			if ( StreamModified == true ) {
				for(int tv1 = 0, tv2 = Count - 1; tv1 <= tv2; tv1++) {
					((TEDBRowValue)(Items[tv1])).Modified = Stream.ReadBoolean();
				}
			}
		}

		/// <summary>
		/// Asks each blob column's value to store its blob. Values are found through BlobColumns
		/// positions, so a row with no blob columns does nothing.
		/// </summary>
		public virtual void SaveBlobStreams( int RowVersion ) {

			edbconfig.TEDBColumns TheColumns = Columns;
	
			for(int tv1 = 0, tv2 = TheColumns.BlobColumns.Count - 1; tv1 <= tv2; tv1++) {
	
				((TEDBRowValue)(Items[(TheColumns.BlobColumns[tv1].Position)])).SaveBlobStream(RowVersion);
			}
		}

		/// <summary>
		/// Resets every value and then clears the row's own modified flag.
		/// </summary>
		public virtual void Reset( ) {
			for(int tv1 = 0, tv2 = Count - 1; tv1 <= tv2; tv1++) {
				((TEDBRowValue)(Items[tv1])).Reset( );
			}
	
			FModified = false;
			
		}

		// Constructors
		static TEDBRowValues() {
			// Forces the edbrow unit's static initialization to run before this type is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( edbrow.Units.edbrow ).TypeHandle );
		}
		public TEDBRowValues() : base() {
		}
		/// <summary>
		/// Metaclass for TEDBRowValues. It records the instance type and the parent metaclass.
		/// </summary>
		[ System.Runtime.InteropServices.ComVisible(false) ][ CLSCompliant(false) ]
		public class dr : edbvalue.TEDBValues.dn	{
			// Constructors
			public dr() : base() {
				FInstanceTypeHandle = typeof( TEDBRowValues ).TypeHandle;
				FClassParent = edbvalue.TEDBValues.dn.wa;
			}

			public static TEDBRowValues.dr wd = new TEDBRowValues.dr();
			static dr() {
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( TEDBRowValues ).TypeHandle );
			}
			/// <summary>
			/// Both factory methods return null rather than an instance, because TEDBRowValues is
			/// abstract and cannot be constructed here.
			/// </summary>
			public override object sp( edbcommon.TEDBMemoryStream RawStreamToUse, int HeaderSize ) {
				object Result = null;
				return Result;
			}
			public override object sp( ) {
				object Result = null;
				return Result;
			}
		}

	}

	/// <summary>
	/// Expression evaluator bound to one row, so column references in an expression read that row's
	/// current values.
	/// </summary>
	[Borland.Delphi.TUnitName( "edbrow" ) ]
	public class TEDBRowExprEvaluator : edbeval.TEDBExprEvaluator	{
		// Instance Variables
		internal TEDBRowValues FRowValues;

		/// <summary>
		/// Turns off truncation errors on every contained value it creates, whatever the row's own
		/// RaiseTruncationErrors setting is.
		/// </summary>
		protected internal override edbvalue.TEDBValue CreateContainedValue( ) {
			edbvalue.TEDBValue Result = null;

			Result = base.CreateContainedValue( );

			((edbvalue.TEDBContainedValue)(Result)).RaiseTruncationErrors = false;

			return Result;
		}
		/// <summary>
		/// A token that already holds a value is left alone, so each token is resolved at most
		/// once.
		/// </summary>
		protected internal override void GetValue( edbexpr.TEDBExprToken Token ) {
			if ( Token.Value == null ) {
				if ( Token.TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF ) {

					// The token borrows the row's own value object at Token.Position and does not
					// copy it. OwnsValue is set to false so that disposing the token leaves the
					// row's value alone.
					Token.OwnsValue = false;
					Token.Value = FRowValues.Items[Token.Position];
				}
				else 
					base.GetValue( Token );
			}
		}

		// Constructors
		public TEDBRowExprEvaluator( TEDBRowValues OwnerRowValues ) : base( ) {
			FRowValues = OwnerRowValues;
		}

		// Properties
		[Browsable(false)]
		public TEDBRowValues RowValues {
			get {
				TEDBRowValues Result = FRowValues;
				return Result;
			}
		}

		// Constructors
		static TEDBRowExprEvaluator() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( edbrow.Units.edbrow ).TypeHandle );
		}
		public TEDBRowExprEvaluator() : base() {
		}
		[ System.Runtime.InteropServices.ComVisible(false) ][ CLSCompliant(false) ]
		public class ds : edbeval.TEDBExprEvaluator.dm	{
			// Constructors
			public ds() : base() {
				// Records the evaluator type and its parent metaclass; the sp overloads build new
				// evaluators.
				FInstanceTypeHandle = typeof( TEDBRowExprEvaluator ).TypeHandle;
				FClassParent = edbeval.TEDBExprEvaluator.dm.vz;
			}

			public static TEDBRowExprEvaluator.ds we = new TEDBRowExprEvaluator.ds();
			static ds() {
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( TEDBRowExprEvaluator ).TypeHandle );
			}
			public override object sp( TEDBRowValues OwnerRowValues ) {
				object Result = new TEDBRowExprEvaluator( OwnerRowValues);
				return Result;
			}
			public override object sp( ) {
				object Result = new TEDBRowExprEvaluator( );
				return Result;
			}
		}

	}

}
namespace edbconfig
{
	/// <summary>
	/// Column collection that also keeps layout data derived from its columns. That data is rebuilt
	/// by SetupColumnInformation after each Validate, Assign and Load, so direct edits between
	/// those calls leave it stale.
	/// </summary>
	[Borland.Delphi.TUnitName( "edbconfig" ) ]
	public class TEDBColumns : TEDBCatalogObjects	{
		// Instance Variables
		internal TEDBSelectedColumns FBlobColumns;
		internal TEDBSelectedColumns FRequiredColumns;
		internal TEDBSelectedColumns FGeneratedColumns;
		internal TEDBSelectedColumns FIdentityColumns;
		internal TEDBSelectedColumns FComputedColumns;
		internal TEDBSelectedColumns FDefaultColumns;

		/// <summary>
		/// Total bytes a rowset row needs: a fixed starting amount plus the RowsetSize of every
		/// non-computed column.
		/// </summary>
		internal int FRowsetRowSize;
		internal edbexpr.TEDBExprParser FParser;
		internal edbexpr.TEDBExprValidater FValidater;

		// Getter/Setter functions for Indexers
		internal TEDBColumn GetColumn(int Index) {
			// The 'as' cast gives null when the stored object is not a TEDBColumn.
			TEDBColumn Result = Objects[Index]  as  TEDBColumn;
			return Result;
		}

		/// <summary>
		/// Rebuilds the derived lists from scratch and gives each column its RowOffset. The six
		/// lists are filled independently, so one column can appear in several of them.
		/// </summary>
		internal void SetupColumnInformation( ) {
	
			// Calculate the row size
			FRowsetRowSize = 17;
	
			// Reset all of the column lists
			FBlobColumns.Clear( );
			FRequiredColumns.Clear( );
			FGeneratedColumns.Clear( );
			FIdentityColumns.Clear( );
			FComputedColumns.Clear( );
			FDefaultColumns.Clear( );
	
			// Now set the column information
			for(int tv1 = 0, tv2 = Count - 1; tv1 <= tv2; tv1++) {
	
				TEDBColumn CurrentColumn = this[tv1];
				// Each column's offset is the running size before that column is added. For
				// example, non-computed columns of RowsetSize 10 and 5 get offsets 17 and 27, and
				// the row size ends at 32.
				CurrentColumn.RowOffset = FRowsetRowSize;
	
				if ( CurrentColumn.FDataType == edbcommon.TEDBFieldType.uftBlob ) 
					FBlobColumns.Add(this[tv1]);
	
				if ( CurrentColumn.Required == true ) 
					FRequiredColumns.Add(this[tv1]);
	
				if ( CurrentColumn.Generated == true ) 
					FGeneratedColumns.Add(this[tv1]);
	
				if ( CurrentColumn.Identity == true ) 
					FIdentityColumns.Add(this[tv1]);
	
				if ( CurrentColumn.Computed == true ) 
					FComputedColumns.Add(this[tv1]);
	
				if ( CurrentColumn.Defaulted == true ) 
					FDefaultColumns.Add(this[tv1]);
	
				// A computed column takes no space. It still receives the current offset, which it
				// shares with the next column.
				if ( CurrentColumn.Computed == false ) {
					FRowsetRowSize = FRowsetRowSize + CurrentColumn.RowsetSize;
				}
			}
		}

		protected internal override string GetTypeName() {
			string Result = null;
	
			Result = "column";
	
			return Result;
		}

		protected internal override TEDBConfigObject CreateObject() {
			TEDBConfigObject Result = null;
	
			Result =  new TEDBColumn( Config, Catalog );
	
			return Result;
		}

		protected internal override int MaximumObjectsAllowed() {
			int Result = 0;
	
			Result = 2048;
	
			return Result;
		}

		// Constructors
		public TEDBColumns( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) : base( OwnerConfig, OwnerCatalog ) {

			// Only this constructor creates the six derived lists that SetupColumnInformation
			// fills and Dispose frees.
			FBlobColumns = new TEDBSelectedColumns( OwnerConfig, OwnerCatalog );
			FRequiredColumns = new TEDBSelectedColumns( OwnerConfig, OwnerCatalog );
			FGeneratedColumns = new TEDBSelectedColumns( OwnerConfig, OwnerCatalog );
			FIdentityColumns = new TEDBSelectedColumns( OwnerConfig, OwnerCatalog );
			FComputedColumns = new TEDBSelectedColumns( OwnerConfig, OwnerCatalog );
			FDefaultColumns = new TEDBSelectedColumns( OwnerConfig, OwnerCatalog );
		}

		/// <summary>
		/// Frees the derived lists in reverse order of creation, then the base collection.
		/// Disposed_ guards against a repeat call.
		/// </summary>
		public override void Dispose( ) {
			// A safe dispose
			if(!Disposed_) {
				object TempVar1 = FDefaultColumns;
				edbcommon.Units.edbcommon.FreeAndNil( ref TempVar1 );
				FDefaultColumns = TempVar1 as TEDBSelectedColumns;
				object TempVar2 = FComputedColumns;
				edbcommon.Units.edbcommon.FreeAndNil( ref TempVar2 );
				FComputedColumns = TempVar2 as TEDBSelectedColumns;
				object TempVar3 = FIdentityColumns;
				edbcommon.Units.edbcommon.FreeAndNil( ref TempVar3 );
				FIdentityColumns = TempVar3 as TEDBSelectedColumns;
				object TempVar4 = FGeneratedColumns;
				edbcommon.Units.edbcommon.FreeAndNil( ref TempVar4 );
				FGeneratedColumns = TempVar4 as TEDBSelectedColumns;
				object TempVar5 = FRequiredColumns;
				edbcommon.Units.edbcommon.FreeAndNil( ref TempVar5 );
				FRequiredColumns = TempVar5 as TEDBSelectedColumns;
				object TempVar6 = FBlobColumns;
				edbcommon.Units.edbcommon.FreeAndNil( ref TempVar6 );
				FBlobColumns = TempVar6 as TEDBSelectedColumns;
				base.Dispose( );
				Disposed_ = true;
			}
		}

		// Properties
		[IndexerName("Column")]
		[Browsable(false)]
		public TEDBColumn this[int Index] {
			get {
				TEDBColumn Result = GetColumn(Index);
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBSelectedColumns BlobColumns {
			get {
				TEDBSelectedColumns Result = FBlobColumns;
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBSelectedColumns RequiredColumns{
			get {
				TEDBSelectedColumns Result = FRequiredColumns;
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBSelectedColumns GeneratedColumns{
			get {
				TEDBSelectedColumns Result = FGeneratedColumns;
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBSelectedColumns IdentityColumns {
			get {
				TEDBSelectedColumns Result = FIdentityColumns;
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBSelectedColumns ComputedColumns {
			get {
				TEDBSelectedColumns Result = FComputedColumns;
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBSelectedColumns DefaultColumns {
			get {
				TEDBSelectedColumns Result = FDefaultColumns;
				return Result;
			}
		}
		[Browsable(false)]
		public int RowsetRowSize {
			get {
				int Result = FRowsetRowSize;
				return Result;
			}
		}
		[Browsable(false)]
		public edbexpr.TEDBExprParser Parser {
			get {
				edbexpr.TEDBExprParser Result = FParser;
				return Result;
			}

			set {
				FParser = value;
			}
		}
		[Browsable(false)]
		public edbexpr.TEDBExprValidater Validater {
			get {
				edbexpr.TEDBExprValidater Result = FValidater;
				return Result;
			}

			set {
				FValidater = value;
			}
		}

		// Methods
		public override void Validate( ) {
			// Layout is rebuilt only after the base validation returns, so a failing validation
			// leaves the previous layout in place.
			base.Validate( );
	
			SetupColumnInformation( );
		}

		public override void Assign( TEDBConfigObject FromObject ) {
			base.Assign( FromObject );
	
			SetupColumnInformation( );
		}

		public override void Load( edbcommon.TEDBMemoryStream Stream ) {
			base.Load( Stream );
	
			SetupColumnInformation( );
		}

		// Constructors
		static TEDBColumns() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( edbconfig.Units.edbconfig ).TypeHandle );
		}
		public TEDBColumns( TEDBConfig OwnerConfig ) : base( OwnerConfig ) {
		}
		public TEDBColumns() : base() {
		}
		[ System.Runtime.InteropServices.ComVisible(false) ][ CLSCompliant(false) ]
		public class dt : edbconfig.TEDBCatalogObjects.du	{
			// Constructors
			public dt() : base() {
				// Metaclass for TEDBColumns. It also describes the system table, named by
				// GetTableName, that stores column definitions.
				FInstanceTypeHandle = typeof( TEDBColumns ).TypeHandle;
				FClassParent = edbconfig.TEDBCatalogObjects.du.wg;
			}

			public static TEDBColumns.dt wf = new TEDBColumns.dt();
			static dt() {
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( TEDBColumns ).TypeHandle );
			}
			public override object sp( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) {
				object Result = new TEDBColumns( OwnerConfig, OwnerCatalog);
				return Result;
			}
			public override string GetTableName( ) {
				string Result = null;
	
				Result = "TableColumns";
	
				return Result;
			}
			public override void BuildTable( TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse ) {
	
				// Sets the block and buffer sizes for this system table before any column is
				// added.
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
	
				// Each column is created by the table's own collection, configured, and then
				// added. The order of the adds fixes each column's position.
				TEDBColumn TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
	
				TheColumn.Name = "TableName";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftNChar;
				TheColumn.Length = 40;
				TheColumn.IgnoreCase = true;
	
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Name";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftNChar;
				TheColumn.Length = 40;
				TheColumn.IgnoreCase = true;
	
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Description";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftBlob;
				TheColumn.SubType = edbcommon.TBlobSubType.fsUnicode;
	
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Type";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftNChar;
				TheColumn.Length = 30;
				TheColumn.IgnoreCase = true;
	
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Collation";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftNChar;
				TheColumn.Length = 40;
				TheColumn.IgnoreCase = true;
	
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Length";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftWord;
	
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Precision";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftWord;
	
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Scale";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftWord;
				
				TableToUse.Columns.Add(TheColumn);
				
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "BlobCompression";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftWord;
				
				TableToUse.Columns.Add(TheColumn);
				
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Nullable";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftBoolean;
				
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Generated";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftBoolean;
				
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "GeneratedWhen";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftNChar;
				TheColumn.Length = 15;
				TheColumn.IgnoreCase = true;
				
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "GenerateExpr";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftBlob;
				TheColumn.SubType = edbcommon.TBlobSubType.fsUnicode;
	
				TableToUse.Columns.Add(TheColumn);
				
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Identity";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftBoolean;
				
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "IdentitySeed";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftWord;
				
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "IdentityIncrement";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftWord;
				
				TableToUse.Columns.Add(TheColumn);
				
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "Computed";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftBoolean;
				
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "ComputeExpr";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftBlob;
				TheColumn.SubType = edbcommon.TBlobSubType.fsUnicode;
	
				TableToUse.Columns.Add(TheColumn);
	
				TheColumn = (TEDBColumn)(TableToUse.Columns.GetNewObject());
				TheColumn.Name = "DefaultExpr";
				TheColumn.DataType = edbcommon.TEDBFieldType.uftBlob;
				TheColumn.SubType = edbcommon.TBlobSubType.fsUnicode;
	
				TableToUse.Columns.Add(TheColumn);
	
				// Index declarations
				TEDBIndex TheIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject());
				// The two indexes point at their source columns by position in TableToUse.Columns,
				// so reordering the column adds above changes which column each index covers.
				TheIndex.Name = "TableName";
				TheIndex.IndexType = edbcommon.TEDBIndexType.itNormal;
				
				TEDBIndexColumn TheIndexColumn = (TEDBIndexColumn)(TheIndex.IndexColumns.GetNewObject());
				TheIndexColumn.SourceColumn = TableToUse.Columns[1];
				
				TheIndex.IndexColumns.Add(TheIndexColumn);
				
				TableToUse.Indexes.Add(TheIndex);
	
				TheIndex = (TEDBIndex)(TableToUse.Indexes.GetNewObject());
				TheIndex.Name = "Name";
				TheIndex.IndexType = edbcommon.TEDBIndexType.itNormal;
				
				TheIndexColumn = (TEDBIndexColumn)(TheIndex.IndexColumns.GetNewObject());
				TheIndexColumn.SourceColumn = TableToUse.Columns[2];
				
				TheIndex.IndexColumns.Add(TheIndexColumn);
				
				TableToUse.Indexes.Add(TheIndex);
			}

			public override object sp( TEDBConfig OwnerConfig ) {
				object Result = new TEDBColumns(OwnerConfig );
				return Result;
			}
			public virtual object sp( ) {
				object Result = new TEDBColumns();
				return Result;
			}
		}

	}

	/// <summary>
	/// Config collection that belongs to a catalog. Version and modified state come from that
	/// catalog when one is set, and from local state otherwise.
	/// </summary>
	[Borland.Delphi.TUnitName( "edbconfig" ) ]
	public class TEDBCatalogObjects : TEDBConfigObjects	{
		// Instance Variables
		internal TEDBCatalog FCatalog;
		internal Borland.Delphi.Currency FCatalogVersion;

		/// <summary>
		/// With a catalog, this reports the catalog's version. Without one, it reports the value
		/// last stored through the CatalogVersion setter.
		/// </summary>
		internal Borland.Delphi.Currency GetCatalogVersion() {
			Borland.Delphi.Currency Result;
	
			if ( FCatalog != null ) {
				Result = FCatalog.Version;
			}
			else 
				Result = FCatalogVersion;
	
			return Result;
		}

		/// <summary>
		/// A collection without a catalog always reports itself as unmodified.
		/// </summary>
		protected internal override bool GetModified() {
			bool Result = false;
	
			if ( FCatalog != null ) {
				Result = FCatalog.Modified;
			}
			else 
				Result = false;
	
			return Result;
		}

		protected internal override void SetModified( bool Value ) {
	
			// The flag is passed to the catalog only for a collection that has a catalog and a
			// parent and is not a system object or temporary. In every other case the call is
			// silently ignored.
			if ( FCatalog != null && !(FParent == null) && !FSystemObject && !FTemporary && !FTemporaryForSession ) {
				FCatalog.Modified = Value;
			}
		}

		// Constructors
		public TEDBCatalogObjects( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) : base( OwnerConfig ) {
			FCatalog = OwnerCatalog;
		}

		// Properties
		[Browsable(false)]
		public TEDBCatalog Catalog {
			get {
				TEDBCatalog Result = FCatalog;
				return Result;
			}
		}
		[Browsable(false)]
		public Borland.Delphi.Currency CatalogVersion {
			get {
				Borland.Delphi.Currency Result = GetCatalogVersion();
				return Result;
			}

			// Only the local field is written, so while a catalog is attached the getter still
			// returns the catalog's version and not this value.
			set {
				FCatalogVersion = value;
			}
		}

		// Constructors
		static TEDBCatalogObjects() {
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( edbconfig.Units.edbconfig ).TypeHandle );
		}
		public TEDBCatalogObjects( TEDBConfig OwnerConfig ) : base( OwnerConfig ) {
		}
		public TEDBCatalogObjects() : base() {
		}
		[ System.Runtime.InteropServices.ComVisible(false) ][ CLSCompliant(false) ]
		public class du : edbconfig.TEDBConfigObjects.dv	{
			// Constructors
			public du() : base() {
				// Metaclass for TEDBCatalogObjects; each sp overload constructs an instance
				// through the matching constructor.
				FInstanceTypeHandle = typeof( TEDBCatalogObjects ).TypeHandle;
				FClassParent = edbconfig.TEDBConfigObjects.dv.wh;
			}

			public static TEDBCatalogObjects.du wg = new TEDBCatalogObjects.du();
			static du() {
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor( typeof( TEDBCatalogObjects ).TypeHandle );
			}
			public virtual object sp( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog ) {
				object Result = new TEDBCatalogObjects( OwnerConfig, OwnerCatalog);
				return Result;
			}
			public override object sp( TEDBConfig OwnerConfig ) {
				object Result = new TEDBCatalogObjects( OwnerConfig);
				return Result;
			}
			public virtual object sp( ) {
				object Result = new TEDBCatalogObjects();
				return Result;
			}
		}

	}

}
