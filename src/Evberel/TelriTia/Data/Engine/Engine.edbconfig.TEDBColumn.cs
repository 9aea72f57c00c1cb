/*
 * Models one table or view column in a catalog: its data type, length, derived size, scale and
 * collation, nullability with an optional error code and message, identity settings, optional
 * generated, computed or default expressions, and the columns and functions those expressions
 * reference. Property setters go through Set methods that hand type-dependent adjustment to
 * edbtypefunc and mostly set Modified only on a real change. Expression objects and their
 * reference lists are created and freed as the Generated, Computed and Defaulted flags change, and
 * generated and computed modes share one pair of lists. Save and Load move the same fields in one
 * fixed, catalog-version-gated order, while Assign, Compare, GetSQL, BuildAlterSQL and
 * GetAlterState copy, compare, render and diff them.
 */
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// The unit-name attribute ties this class to edbconfig, the same type whose static constructor
    /// the static constructor at the end of this class forces to run.
    /// </summary>
    [global::Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBColumn : TEDBCatalogObject
    {
        /// <summary>
        /// Data type codes that this class tests directly; other codes are handled only by
        /// edbtypefunc. Validate relies on their order: codes from DataTypeString up to but not
        /// including DataTypeBlob, which are 1 and 2, get the length checks.
        /// </summary>
        private const int DataTypeUnknown = 0;
        private const int DataTypeString = 1;
        private const int DataTypeBlob = 3;
        private const int DataTypeInteger = 6;
        private const int DataTypeDecimal = 9;

        /// <summary>
        /// Set only through the RowOffset property or Assign; nothing here derives it, and Save,
        /// Load and Compare leave it out.
        /// </summary>
        internal int FRowOffset;
        internal int FDataType;
        internal int FSubType;
        internal int FLength;
        /// <summary>
        /// Derived storage size with no public setter: edbtypefunc writes it during SetDataType,
        /// SetSubType and SetLength, and Assign and Load copy it. RowsetSize and IndexSize are
        /// computed from it.
        /// </summary>
        internal int FSize;
        internal int FScale;
        /// <summary>
        /// Packed collation value; besides the collation itself, flags 20 to 23 inside it are read
        /// and written separately through edbenv by the Ignore* accessors.
        /// </summary>
        internal int FCollation;
        internal bool FRequired;
        internal int FErrorCode;
        internal string FErrorMessage;
        internal bool FGenerated;
        /// <summary>
        /// Exists only while generated mode is on; CreateGeneratedObjects builds it and
        /// FreeGeneratedObjects sets it back to null.
        /// </summary>
        internal TEDBGeneratedColumnExpr FGenerateExpr;
        internal bool FIdentity;
        internal bool FDefaultIdentity;
        internal int FSeedValue;
        internal int FIncrementValue;
        internal bool FComputed;
        internal TEDBComputedColumnExpr FComputeExpr;
        /// <summary>
        /// Shared by generated and computed expressions: both Create*Objects methods reuse it if it
        /// already exists, and each Free*Objects method keeps it while the other mode is still on.
        /// </summary>
        internal TEDBSelectedColumns FReferencedColumns;
        /// <summary>
        /// Created lazily by GetReferencingColumns and tied to no flag; ClearExpressionReferences
        /// running on other columns deletes entries from it by this column's ID.
        /// </summary>
        internal TEDBSelectedColumns FReferencingColumns;
        /// <summary>
        /// Set by FunctionFound for every function token, including tokens that are not added to
        /// FReferencedFunctions; reset only by ClearExpressionReferences or overwritten by Assign.
        /// </summary>
        internal bool FReferencesFunctions;
        internal TEDBSelectedFunctions FReferencedFunctions;
        /// <summary>
        /// Default-expression state is kept apart from the generated/computed lists, so references
        /// found in a default expression never mix with those of a generated or computed one.
        /// </summary>
        internal bool FDefaulted;
        internal TEDBDefaultColumnExpr FDefaultExpr;
        internal TEDBSelectedColumns FReferencedDefaultColumns;
        internal TEDBSelectedFunctions FReferencedDefaultFunctions;
        internal int FBlobCompression;
        internal string FOrigin;
        internal bool FOriginUnique;
        internal bool FOriginKey;
        internal int FOriginPosition;
        /// <summary>
        /// GetAlterState sets this to -1 when a generated expression changes and otherwise copies
        /// the old column's value.
        /// </summary>
        internal int FOldPosition;
        /// <summary>
        /// Guarded by SetAlterRestartIdentity; changing it does not set Modified and it is neither
        /// saved nor copied by Assign.
        /// </summary>
        internal bool FAlterRestartIdentity;
        internal int FLastValue;
        /// <summary>
        /// Filled by BuildAlterSQL and returned as is by GetAlterSQL, so BuildAlterSQL has to run
        /// before GetAlterSQL for the text to match the current change.
        /// </summary>
        internal string FAlterSQL;

        /// <summary>
        /// The list is created on first access and parented to this column, so ReferencingColumns
        /// never yields null; HasReferencingColumns tests for entries without allocating.
        /// </summary>
        internal TEDBSelectedColumns GetReferencingColumns()
        {
            if( FReferencingColumns == null )
            {
                FReferencingColumns = new TEDBSelectedColumns(Config);
                FReferencingColumns.Parent = this;
            }

            return FReferencingColumns;
        }

        internal bool GetHasReferencingColumns()
        {
            // False both when the list was never created and when it exists but is empty, and it
            // never creates the list.
            return (FReferencingColumns != null) && (FReferencingColumns.Count > 0);
        }

        /// <summary>
        /// AssignDataType receives type, subtype, length, size, scale and collation by reference,
        /// so one type change may rewrite all six fields; the new code is stored only through that
        /// call. Assigning the code already held does nothing, not even Modified.
        /// </summary>
        internal void SetDataType( int Value )
        {
            if( Value != FDataType )
            {
                edbtypefunc.AssignDataType( ConfigCharacterSet, Value, ref FDataType, ref FSubType, ref FLength, ref FSize, ref FScale,
                ref FCollation );
                Modified = true;
            }
        }

        /// <summary>
        /// The current data type is passed so that edbtypefunc can read the subtype against it; as
        /// with SetDataType, length, size, scale and collation may be adjusted too.
        /// </summary>
        internal void SetSubType( int Value )
        {
            if( Value != FSubType )
            {
                edbtypefunc.AssignSubType( ConfigCharacterSet, FDataType, Value, ref FSubType, ref FLength, ref FSize, ref FScale,
                ref FCollation );
                Modified = true;
            }
        }

        /// <summary>
        /// Built from type and subtype on each call; no name is cached.
        /// </summary>
        internal string GetDataTypeName()
        {
            return edbtypefunc.DataTypeToString( FDataType, FSubType );
        }

        /// <summary>
        /// AssignLength recalculates FSize together with FLength, which is why Size has no setter
        /// of its own.
        /// </summary>
        internal void SetLength( int Value )
        {
            if( Value != FLength )
            {
                edbtypefunc.AssignLength( ConfigCharacterSet, FDataType, FSubType, Value, ref FLength, ref FSize, true );
                Modified = true;
            }
        }

        /// <summary>
        /// The scale is stored through AssignScale with the current type and subtype; range limits
        /// are checked later by Validate, not here.
        /// </summary>
        internal void SetScale( int Value )
        {
            if( Value != FScale )
            {
                edbtypefunc.AssignScale( FDataType, FSubType, Value, ref FScale );
                Modified = true;
            }
        }

        /// <summary>
        /// After edbtypefunc stores the new collation, the owning base table is asked to update
        /// constraints that involve this column; see UpdateConstraintCollations for when that
        /// actually happens.
        /// </summary>
        internal void SetCollation( int Value )
        {
            if( Value != FCollation )
            {
                edbtypefunc.AssignCollation( FDataType, FSubType, Value, ref FCollation );
                UpdateConstraintCollations();
                Modified = true;
            }
        }

        /// <summary>
        /// Reads flag 20 of FCollation through edbenv; the accent, kana and width accessors below
        /// do the same with flags 21, 22 and 23.
        /// </summary>
        internal bool GetIgnoreCase()
        {
            return edbenv.GetLocaleFlag( FCollation, 20 );
        }

        /// <summary>
        /// Unlike most setters here, this sets Modified even when the flag already had the
        /// requested value, and it does not call UpdateConstraintCollations as SetCollation does;
        /// the same holds for the other three Ignore* setters.
        /// </summary>
        internal void SetIgnoreCase( bool Value )
        {
            if( Value )
            {
                edbenv.SetLocaleFlag( ref FCollation, 20 );
            }
            else
            {
                edbenv.ClearLocaleFlag( ref FCollation, 20 );
            }

            Modified = true;
        }

        internal bool GetIgnoreAccent()
        {
            return edbenv.GetLocaleFlag( FCollation, 21 );
        }

        internal void SetIgnoreAccent( bool Value )
        {
            if( Value )
            {
                edbenv.SetLocaleFlag( ref FCollation, 21 );
            }
            else
            {
                edbenv.ClearLocaleFlag( ref FCollation, 21 );
            }

            Modified = true;
        }

        internal bool GetIgnoreKana()
        {
            return edbenv.GetLocaleFlag( FCollation, 22 );
        }

        internal void SetIgnoreKana( bool Value )
        {
            if( Value )
            {
                edbenv.SetLocaleFlag( ref FCollation, 22 );
            }
            else
            {
                edbenv.ClearLocaleFlag( ref FCollation, 22 );
            }

            Modified = true;
        }

        internal bool GetIgnoreWidth()
        {
            return edbenv.GetLocaleFlag( FCollation, 23 );
        }

        internal void SetIgnoreWidth( bool Value )
        {
            if( Value )
            {
                edbenv.SetLocaleFlag( ref FCollation, 23 );
            }
            else
            {
                edbenv.ClearLocaleFlag( ref FCollation, 23 );
            }

            Modified = true;
        }

        /// <summary>
        /// Plain flag setter: the field is stored and Modified is raised only when the value
        /// differs; the identity, seed, increment and error-code setters below follow the same
        /// pattern.
        /// </summary>
        internal void SetRequired( bool Value )
        {
            if( Value != FRequired )
            {
                FRequired = Value;
                Modified = true;
            }
        }

        internal void SetErrorCode( int Value )
        {
            if( Value != FErrorCode )
            {
                FErrorCode = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Null and empty compare as equal, so switching between them does not mark the column
        /// modified; the value is stored exactly as given, null included.
        /// </summary>
        internal void SetErrorMessage( [In] string Value )
        {
            if( string.CompareOrdinal( Value ?? string.Empty, FErrorMessage ?? string.Empty ) != 0 )
            {
                FErrorMessage = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Turning generation on also clears Computed and makes the column read-only; turning it
        /// off frees the generated expression and leaves ReadOnly as it was.
        /// </summary>
        internal void SetGenerated( bool Value )
        {
            if( Value != FGenerated )
            {
                // FGenerated is stored before Computed is cleared so that FreeComputedObjects,
                // reached through SetComputed(false), sees generation on and keeps the shared
                // reference lists for CreateGeneratedObjects to reuse.
                FGenerated = Value;
                if( !FGenerated )
                {
                    FreeGeneratedObjects();
                }
                else
                {
                    Computed = false;
                    CreateGeneratedObjects();
                    ReadOnly = true;
                }

                Modified = true;
            }
        }

        internal void SetIdentity( bool Value )
        {
            if( Value != FIdentity )
            {
                FIdentity = Value;
                Modified = true;
            }
        }

        internal void SetDefaultIdentity( bool Value )
        {
            if( Value != FDefaultIdentity )
            {
                FDefaultIdentity = Value;
                Modified = true;
            }
        }

        internal void SetSeedValue( int Value )
        {
            if( Value != FSeedValue )
            {
                FSeedValue = Value;
                Modified = true;
            }
        }

        internal void SetIncrementValue( int Value )
        {
            if( Value != FIncrementValue )
            {
                FIncrementValue = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Mirror of SetGenerated: enabling computed mode clears Generated first, keeping the
        /// shared lists because FComputed is already true when FreeGeneratedObjects runs, then
        /// creates the computed objects and sets ReadOnly.
        /// </summary>
        internal void SetComputed( bool Value )
        {
            if( Value != FComputed )
            {
                FComputed = Value;
                if( !FComputed )
                {
                    FreeComputedObjects();
                }
                else
                {
                    Generated = false;
                    CreateComputedObjects();
                    ReadOnly = true;
                }

                Modified = true;
            }
        }

        /// <summary>
        /// Default objects are independent of the other modes, so enabling a default here does not
        /// switch anything else off; Validate reports a default combined with identity or
        /// generation.
        /// </summary>
        internal void SetDefaulted( bool Value )
        {
            if( Value != FDefaulted )
            {
                FDefaulted = Value;
                if( !FDefaulted )
                {
                    FreeDefaultObjects();
                }
                else
                {
                    CreateDefaultObjects();
                }

                Modified = true;
            }
        }

        /// <summary>
        /// Any value is accepted here; the 0 to 9 range and the rule that only blobs may have a
        /// non-zero value are enforced later by Validate.
        /// </summary>
        internal void SetBlobCompression( int Value )
        {
            if( Value != FBlobCompression )
            {
                FBlobCompression = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Compared with edbstring.SameString rather than ordinal equality; the stored string is
        /// what GetBaseColumn and SetOriginConstraintInfo parse.
        /// </summary>
        internal void SetOrigin( [In] string Value )
        {
            if( !edbstring.SameString( FOrigin, Value ) )
            {
                FOrigin = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// The result is 1 plus either 8 for a blob or FSize for any other type; a column with
        /// FSize 4 gives 5, and every blob gives 9 whatever its FSize.
        /// </summary>
        internal int GetRowsetSize()
        {
            int result;
            result = 1;
            if( FDataType == DataTypeBlob )
            {
                result += 8;
            }
            else
            {
                result += FSize;
            }

            return result;
        }

        /// <summary>
        /// 1 plus FSize for every type, blobs included, so unlike RowsetSize a blob's index size
        /// follows its FSize.
        /// </summary>
        internal int GetIndexSize()
        {
            int result;
            result = 1 + FSize;
            return result;
        }

        /// <summary>
        /// Follows the Origin chain from column to source column until it reaches a base table, a
        /// non-updateable view, or a column whose origin is empty; a column with no origin returns
        /// itself. Each step parses the origin into database, schema, table and column names and
        /// resolves them.
        /// </summary>
        internal TEDBColumn GetBaseColumn()
        {
            TEDBVirtualTable VTable;
            TEDBColumn TheColumn;
            string databaseName = null;
            string schemaName = null;
            string tableName = null;
            string columnName = null;

            TheColumn = this;
            while( !string.IsNullOrEmpty( TheColumn.Origin ) )
            {
                edbstring.ParseOrigin( TheColumn.Origin, ref databaseName, ref schemaName, ref tableName, ref columnName );

                TEDBDatabaseContainer database;

                // An empty database name resolves against this column's own catalog on every step
                // of the walk, not against the catalog of the table reached so far.
                if( !string.IsNullOrEmpty( databaseName ) )
                {
                    database = Catalog.Config.Databases.FindByName( databaseName, true ) as TEDBDatabaseContainer;
                }
                else
                {
                    database = Catalog.Database;
                }

                TEDBSchema schema;

                // An empty schema name falls back to the default schema of the database found
                // above.
                if( !string.IsNullOrEmpty( schemaName ) )
                {
                    schema = database.Catalog.Schemas.FindByName( schemaName, true ) as TEDBSchema;
                }
                else
                {
                    schema = database.Catalog.DefaultSchema;
                }

                VTable = database.Catalog.FindVirtualTable( schema, tableName, null, true, true );
                TheColumn = VTable.Columns.FindByName( columnName, true ) as TEDBColumn;

                // An updateable view is passed through so the walk continues to its underlying
                // column. Example: a column of updateable view V whose origin names column C of
                // base table T resolves to T.C, while the same column in a non-updateable view
                // stops at the view's own column.
                if( (VTable is TEDBBaseTable) || ((VTable is TEDBView) && !(VTable as TEDBView).Updateable) )
                    break;
            }

            return TheColumn;
        }

        /// <summary>
        /// A request to restart on a non-identity column is reported through
        /// InvalidIdentityRestartError before the flag is stored; clearing the flag is never
        /// checked.
        /// </summary>
        internal void SetAlterRestartIdentity( bool Value )
        {
            if( Value != FAlterRestartIdentity )
            {
                if( Value && !FIdentity )
                {
                    InvalidIdentityRestartError();
                }

                FAlterRestartIdentity = Value;
            }
        }

        /// <summary>
        /// Frees default, computed and generated objects in that order, then the referencing list,
        /// before base disposal; the Disposed_ guard turns repeat calls into no-ops. The shared
        /// reference lists are released by whichever of the two Free calls finds the other mode
        /// off.
        /// </summary>
        public override void Dispose()
        {
            if( !Disposed_ )
            {
                FreeDefaultObjects();
                FreeComputedObjects();
                FreeGeneratedObjects();
                {
                    // FreeAndNil takes its argument by object reference, so the field goes through
                    // an object-typed local and is cast back to receive whatever FreeAndNil leaves
                    // there.
                    object tempVariable_guid;
                    tempVariable_guid = FReferencingColumns;
                    edbcommon.FreeAndNil( ref tempVariable_guid );
                    FReferencingColumns = tempVariable_guid as TEDBSelectedColumns;
                }

                base.Dispose();
                Disposed_ = true;
            }
        }

        /// <summary>
        /// Plain field access with no Modified update; like every property here it is hidden from
        /// design-time property browsing.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int RowOffset
        {
            get
            {
                int RowOffset;
                RowOffset = FRowOffset;
                return RowOffset;
            }

            set
            {
                FRowOffset = value;
            }
        }

        /// <summary>
        /// Assigning goes through SetDataType, so setting a type can also reset subtype, length,
        /// size, scale and collation.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int DataType
        {
            get
            {
                int DataType;
                DataType = FDataType;
                return DataType;
            }

            set
            {
                SetDataType( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int SubType
        {
            get
            {
                int SubType;
                SubType = FSubType;
                return SubType;
            }

            set
            {
                SetSubType( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string DataTypeName
        {
            get
            {
                string DataTypeName;
                DataTypeName = GetDataTypeName();
                return DataTypeName;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Length
        {
            get
            {
                int Length;
                Length = FLength;
                return Length;
            }

            set
            {
                SetLength( value );
            }
        }

        /// <summary>
        /// Read-only; it changes only as a side effect of setting DataType, SubType or Length.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Size
        {
            get
            {
                int Size;
                Size = FSize;
                return Size;
            }
        }

        /// <summary>
        /// Recomputed on every read from the current type and size.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int RowsetSize
        {
            get
            {
                int RowsetSize;
                RowsetSize = GetRowsetSize();
                return RowsetSize;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int IndexSize
        {
            get
            {
                int IndexSize;
                IndexSize = GetIndexSize();
                return IndexSize;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Scale
        {
            get
            {
                int Scale;
                Scale = FScale;
                return Scale;
            }

            set
            {
                SetScale( value );
            }
        }

        /// <summary>
        /// Assigning goes through SetCollation, which also updates constraint collations on the
        /// owning base table.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Collation
        {
            get
            {
                int Collation;
                Collation = FCollation;
                return Collation;
            }

            set
            {
                SetCollation( value );
            }
        }

        /// <summary>
        /// Reading and writing act on one flag inside Collation, so changing Collation directly
        /// also changes this value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IgnoreCase
        {
            get
            {
                bool IgnoreCase;
                IgnoreCase = GetIgnoreCase();
                return IgnoreCase;
            }

            set
            {
                SetIgnoreCase( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IgnoreAccent
        {
            get
            {
                bool IgnoreAccent;
                IgnoreAccent = GetIgnoreAccent();
                return IgnoreAccent;
            }

            set
            {
                SetIgnoreAccent( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IgnoreKana
        {
            get
            {
                bool IgnoreKana;
                IgnoreKana = GetIgnoreKana();
                return IgnoreKana;
            }

            set
            {
                SetIgnoreKana( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IgnoreWidth
        {
            get
            {
                bool IgnoreWidth;
                IgnoreWidth = GetIgnoreWidth();
                return IgnoreWidth;
            }

            set
            {
                SetIgnoreWidth( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool Required
        {
            get
            {
                bool Required;
                Required = FRequired;
                return Required;
            }

            set
            {
                SetRequired( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int ErrorCode
        {
            get
            {
                int ErrorCode;
                ErrorCode = FErrorCode;
                return ErrorCode;
            }

            set
            {
                SetErrorCode( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string ErrorMessage
        {
            get
            {
                string ErrorMessage;
                ErrorMessage = FErrorMessage;
                return ErrorMessage;
            }

            [param: In]
            set
            {
                SetErrorMessage( value );
            }
        }

        /// <summary>
        /// Assigning goes through SetGenerated, which creates or frees the expression objects and
        /// clears Computed when turned on.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool Generated
        {
            get
            {
                bool Generated;
                Generated = FGenerated;
                return Generated;
            }

            set
            {
                SetGenerated( value );
            }
        }

        /// <summary>
        /// Null unless the column is generated; ComputeExpr and DefaultExpr below follow the same
        /// rule with their own flags.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBGeneratedColumnExpr GenerateExpr
        {
            get
            {
                TEDBGeneratedColumnExpr GenerateExpr;
                GenerateExpr = FGenerateExpr;
                return GenerateExpr;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool Identity
        {
            get
            {
                bool Identity;
                Identity = FIdentity;
                return Identity;
            }

            set
            {
                SetIdentity( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool DefaultIdentity
        {
            get
            {
                bool DefaultIdentity;
                DefaultIdentity = FDefaultIdentity;
                return DefaultIdentity;
            }

            set
            {
                SetDefaultIdentity( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int SeedValue
        {
            get
            {
                int SeedValue;
                SeedValue = FSeedValue;
                return SeedValue;
            }

            set
            {
                SetSeedValue( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int IncrementValue
        {
            get
            {
                int IncrementValue;
                IncrementValue = FIncrementValue;
                return IncrementValue;
            }

            set
            {
                SetIncrementValue( value );
            }
        }

        /// <summary>
        /// Assigning goes through SetComputed, which clears Generated when turned on.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool Computed
        {
            get
            {
                bool Computed;
                Computed = FComputed;
                return Computed;
            }

            set
            {
                SetComputed( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBComputedColumnExpr ComputeExpr
        {
            get
            {
                TEDBComputedColumnExpr ComputeExpr;
                ComputeExpr = FComputeExpr;
                return ComputeExpr;
            }
        }

        /// <summary>
        /// The shared list used by whichever of generated or computed mode is active; null when
        /// neither mode is on.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBSelectedColumns ReferencedColumns
        {
            get
            {
                TEDBSelectedColumns ReferencedColumns;
                ReferencedColumns = FReferencedColumns;
                return ReferencedColumns;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool HasReferencingColumns
        {
            get
            {
                bool HasReferencingColumns;
                HasReferencingColumns = GetHasReferencingColumns();
                return HasReferencingColumns;
            }
        }

        /// <summary>
        /// Reading this allocates an empty list if none exists yet; check HasReferencingColumns
        /// first to avoid that.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBSelectedColumns ReferencingColumns
        {
            get
            {
                TEDBSelectedColumns ReferencingColumns;
                ReferencingColumns = GetReferencingColumns();
                return ReferencingColumns;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ReferencesFunctions
        {
            get
            {
                bool ReferencesFunctions;
                ReferencesFunctions = FReferencesFunctions;
                return ReferencesFunctions;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBSelectedFunctions ReferencedFunctions
        {
            get
            {
                TEDBSelectedFunctions ReferencedFunctions;
                ReferencedFunctions = FReferencedFunctions;
                return ReferencedFunctions;
            }
        }

        /// <summary>
        /// Assigning goes through SetDefaulted, which creates or frees the default expression and
        /// its lists.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool Defaulted
        {
            get
            {
                bool Defaulted;
                Defaulted = FDefaulted;
                return Defaulted;
            }

            set
            {
                SetDefaulted( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBDefaultColumnExpr DefaultExpr
        {
            get
            {
                TEDBDefaultColumnExpr DefaultExpr;
                DefaultExpr = FDefaultExpr;
                return DefaultExpr;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBSelectedColumns ReferencedDefaultColumns
        {
            get
            {
                TEDBSelectedColumns ReferencedDefaultColumns;
                ReferencedDefaultColumns = FReferencedDefaultColumns;
                return ReferencedDefaultColumns;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBSelectedFunctions ReferencedDefaultFunctions
        {
            get
            {
                TEDBSelectedFunctions ReferencedDefaultFunctions;
                ReferencedDefaultFunctions = FReferencedDefaultFunctions;
                return ReferencedDefaultFunctions;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int BlobCompression
        {
            get
            {
                int BlobCompression;
                BlobCompression = FBlobCompression;
                return BlobCompression;
            }

            set
            {
                SetBlobCompression( value );
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string Origin
        {
            get
            {
                string Origin;
                Origin = FOrigin;
                return Origin;
            }

            [param: In]
            set
            {
                SetOrigin( value );
            }
        }

        /// <summary>
        /// Normally filled by SetOriginConstraintInfo; assigning here writes the field directly
        /// without setting Modified.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool OriginUnique
        {
            get
            {
                bool OriginUnique;
                OriginUnique = FOriginUnique;
                return OriginUnique;
            }

            set
            {
                FOriginUnique = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool OriginKey
        {
            get
            {
                bool OriginKey;
                OriginKey = FOriginKey;
                return OriginKey;
            }

            set
            {
                FOriginKey = value;
            }
        }

        /// <summary>
        /// Walks the origin chain on every read through GetBaseColumn; no result is cached.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBColumn BaseColumn
        {
            get
            {
                TEDBColumn BaseColumn;
                BaseColumn = GetBaseColumn();
                return BaseColumn;
            }
        }

        /// <summary>
        /// Stored as given; nothing in this class derives, saves or compares it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int OriginPosition
        {
            get
            {
                int OriginPosition;
                OriginPosition = FOriginPosition;
                return OriginPosition;
            }

            set
            {
                FOriginPosition = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int OldPosition
        {
            get
            {
                int OldPosition;
                OldPosition = FOldPosition;
                return OldPosition;
            }

            set
            {
                FOldPosition = value;
            }
        }

        /// <summary>
        /// Assigning goes through SetAlterRestartIdentity, which reports an error when the column
        /// is not an identity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool AlterRestartIdentity
        {
            get
            {
                bool AlterRestartIdentity;
                AlterRestartIdentity = FAlterRestartIdentity;
                return AlterRestartIdentity;
            }

            set
            {
                SetAlterRestartIdentity( value );
            }
        }

        /// <summary>
        /// Stored only; it is not saved, loaded, copied or compared by this class.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int LastValue
        {
            get
            {
                int LastValue;
                LastValue = FLastValue;
                return LastValue;
            }

            set
            {
                FLastValue = value;
            }
        }

        /// <summary>
        /// Acts only when the parent collection's own parent is a base table; columns of views or
        /// of collections with no owner do nothing. Parent itself must be non-null.
        /// </summary>
        internal void UpdateConstraintCollations()
        {
            if( (Parent.Parent != null) && (Parent.Parent is TEDBBaseTable) != false )
            {
                (Parent.Parent as TEDBBaseTable).UpdateConstraintCollations( this );
            }
        }

        /// <summary>
        /// Each piece is created only if missing, so calling this again, or after computed mode
        /// built the shared lists, reuses what exists; the expression is bound to this column and
        /// its catalog.
        /// </summary>
        internal void CreateGeneratedObjects()
        {
            if( FGenerateExpr == null )
            {
                FGenerateExpr = new TEDBGeneratedColumnExpr(this);
                FGenerateExpr.Catalog = Catalog;
            }

            if( FReferencedColumns == null )
            {
                FReferencedColumns = new TEDBSelectedColumns(Config);
                FReferencedColumns.Parent = this;
            }

            if( FReferencedFunctions == null )
            {
                FReferencedFunctions = new TEDBSelectedFunctions(Config);
                FReferencedFunctions.Parent = this;
            }
        }

        /// <summary>
        /// The shared lists are released only when computed mode is off, because a computed
        /// expression may still use them; the generated expression is always released. Fields left
        /// null let the next Create call rebuild them.
        /// </summary>
        internal void FreeGeneratedObjects()
        {
            {
                object tempVariable_slot;
                tempVariable_slot = FReferencedFunctions;
                if( !FComputed )
                {
                    edbcommon.FreeAndNil( ref tempVariable_slot );
                    FReferencedFunctions = tempVariable_slot as TEDBSelectedFunctions;
                    {
                        object tempVariable_slot2;
                        tempVariable_slot2 = FReferencedColumns;
                        edbcommon.FreeAndNil( ref tempVariable_slot2 );
                        FReferencedColumns = tempVariable_slot2 as TEDBSelectedColumns;
                    }

                }

                {
                    object tempVariable_cur;
                    tempVariable_cur = FGenerateExpr;
                    edbcommon.FreeAndNil( ref tempVariable_cur );
                    FGenerateExpr = tempVariable_cur as TEDBGeneratedColumnExpr;
                }

            }

        }

        /// <summary>
        /// Same construction as CreateGeneratedObjects but for the computed expression; the shared
        /// reference lists are reused if generated mode already made them.
        /// </summary>
        internal void CreateComputedObjects()
        {
            if( FComputeExpr == null )
            {
                FComputeExpr = new TEDBComputedColumnExpr(this);
                FComputeExpr.Catalog = Catalog;
            }

            if( FReferencedColumns == null )
            {
                FReferencedColumns = new TEDBSelectedColumns(Config);
                FReferencedColumns.Parent = this;
            }

            if( FReferencedFunctions == null )
            {
                FReferencedFunctions = new TEDBSelectedFunctions(Config);
                FReferencedFunctions.Parent = this;
            }
        }

        /// <summary>
        /// Mirror of FreeGeneratedObjects: the shared lists survive while generated mode is on, and
        /// the computed expression is always released.
        /// </summary>
        internal void FreeComputedObjects()
        {
            {
                object tempVariable_slot;
                tempVariable_slot = FReferencedFunctions;
                if( !FGenerated )
                {
                    edbcommon.FreeAndNil( ref tempVariable_slot );
                    FReferencedFunctions = tempVariable_slot as TEDBSelectedFunctions;
                    {
                        object tempVariable_slot2;
                        tempVariable_slot2 = FReferencedColumns;
                        edbcommon.FreeAndNil( ref tempVariable_slot2 );
                        FReferencedColumns = tempVariable_slot2 as TEDBSelectedColumns;
                    }

                }

                {
                    object tempVariable_cue;
                    tempVariable_cue = FComputeExpr;
                    edbcommon.FreeAndNil( ref tempVariable_cue );
                    FComputeExpr = tempVariable_cue as TEDBComputedColumnExpr;
                }

            }

        }

        /// <summary>
        /// Builds the default expression and its own column and function lists, each only if
        /// missing; nothing here is shared with the other modes.
        /// </summary>
        internal void CreateDefaultObjects()
        {
            if( FDefaultExpr == null )
            {
                FDefaultExpr = new TEDBDefaultColumnExpr(this);
                FDefaultExpr.Catalog = Catalog;
            }

            if( FReferencedDefaultColumns == null )
            {
                FReferencedDefaultColumns = new TEDBSelectedColumns(Config);
                FReferencedDefaultColumns.Parent = this;
            }

            if( FReferencedDefaultFunctions == null )
            {
                FReferencedDefaultFunctions = new TEDBSelectedFunctions(Config);
                FReferencedDefaultFunctions.Parent = this;
            }
        }

        /// <summary>
        /// Releases all three default pieces unconditionally, since no other mode uses them.
        /// </summary>
        internal void FreeDefaultObjects()
        {
            {
                object tempVariable_cue;
                tempVariable_cue = FReferencedDefaultFunctions;
                edbcommon.FreeAndNil( ref tempVariable_cue );
                FReferencedDefaultFunctions = tempVariable_cue as TEDBSelectedFunctions;
                {
                    object tempVariable_cue2;
                    tempVariable_cue2 = FReferencedDefaultColumns;
                    edbcommon.FreeAndNil( ref tempVariable_cue2 );
                    FReferencedDefaultColumns = tempVariable_cue2 as TEDBSelectedColumns;
                    {
                        object tempVariable_slot;
                        tempVariable_slot = FDefaultExpr;
                        edbcommon.FreeAndNil( ref tempVariable_slot );
                        FDefaultExpr = tempVariable_slot as TEDBDefaultColumnExpr;
                    }

                }

            }

        }

        protected internal override string GetTypeName()
        {
            string result;
            result = "column";
            return result;
        }

        /// <summary>
        /// The character set comes from the owning TEDBColumns collection, so Parent must be one;
        /// otherwise the cast yields null and the property read fails. The type setters pass this
        /// value on to edbtypefunc as ConfigCharacterSet.
        /// </summary>
        protected internal override int GetConfigCharacterSet()
        {
            int result;
            result = (Parent as TEDBColumns).CatalogCharacterSet;
            return result;
        }

        /// <summary>
        /// The base class stores the value; this override adds Modified only for a real change.
        /// SetReadOnly below does the same.
        /// </summary>
        protected internal override void SetHidden( bool Value )
        {
            if( Value != Hidden )
            {
                base.SetHidden( Value );
                Modified = true;
            }
        }

        protected internal override void SetReadOnly( bool Value )
        {
            if( Value != ReadOnly )
            {
                base.SetReadOnly( Value );
                Modified = true;
            }
        }

        /// <summary>
        /// Each error helper formats a message and hands it to ValidateError with both trailing
        /// arguments 0; Validate and SetAlterRestartIdentity call them after their checks.
        /// </summary>
        protected internal virtual void InvalidColumnTypeError()
        {
            ValidateError( edbstring.FormatString( "The data type %s is invalid",
            new string[] { edbtypefunc.DataTypeToString( FDataType, FSubType ) } ), 0, 0 );
        }

        protected internal virtual void MinColumnLengthError()
        {
            // The limits written into these messages, 1 and 1024 for length and 0 and 4 for scale,
            // are literals separate from the checks in Validate, so changing a limit means
            // changing both places.
            ValidateError( edbstring.FormatString( "The size is below the minimum of %s", new string[] { edbstring.IntToString( 1 ) } ), 0, 0 );
        }

        protected internal virtual void MaxColumnLengthError()
        {
            ValidateError( edbstring.FormatString( "The size is above the maximum of %s", new string[] { edbstring.IntToString( 1024 ) } ), 0, 0 );
        }

        protected internal virtual void MinColumnScaleError()
        {
            ValidateError( edbstring.FormatString( "The scale is below the minimum of %s", new string[] { edbstring.IntToString( 0 ) } ), 0, 0 );
        }

        protected internal virtual void MaxColumnScaleError()
        {
            ValidateError( edbstring.FormatString( "The scale is above the maximum of %s", new string[] { edbstring.IntToString( 4 ) } ), 0, 0 );
        }

        protected internal virtual void InvalidIdentityTypeError()
        {
            ValidateError( edbstring.FormatString
            ( "The data type %s is invalid for an identity column", new string[] { edbtypefunc.DataTypeToString( FDataType, FSubType ) } ), 0, 0 );
        }

        protected internal virtual void InvalidIdentityDefaultError()
        {
            ValidateError( "Default expressions cannot be specified for identity columns", 0, 0 );
        }

        protected internal virtual void InvalidIdentityRestartError()
        {
            ValidateError( "Only identity columns can have their sequence restarted", 0, 0 );
        }

        protected internal virtual void InvalidBlobCompressionError()
        {
            ValidateError( edbstring.FormatString( "The compression %s is invalid", new string[] { edbstring.IntToString( FBlobCompression ) } ), 0, 0
            );
        }

        protected internal virtual void InvalidGeneratedTypeError()
        {
            ValidateError( "Identity columns cannot be also generated columns", 0, 0 );
        }

        protected internal virtual void InvalidGeneratedDefaultError()
        {
            ValidateError( "Default expressions cannot be specified for generated columns", 0, 0 );
        }

        /// <summary>
        /// Only tokens with no SourceToken are taken; their Position is an index into the parent
        /// column collection. A reference to this column itself is skipped, duplicates are kept for
        /// SetupExpressionReferences to remove, and FReferencedColumns must already exist.
        /// </summary>
        protected internal void ColumnFound( TEDBExprToken Token )
        {
            if( Token.SourceToken == null )
            {
                TEDBColumn ColumnObject;
                ColumnObject = (Parent as TEDBColumns)[Token.Position];
                if( !Equals( ColumnObject, this ) )
                {
                    FReferencedColumns.Add( ColumnObject );
                }
            }
        }

        /// <summary>
        /// Every function token marks the column as referencing functions, but only toUDF tokens
        /// are recorded, looked up by Position in the default schema's Functions.
        /// </summary>
        protected internal void FunctionFound( TEDBExprToken Token )
        {
            FReferencesFunctions = true;
            if( Token.TokenOperator == TEDBTokenOperator.toUDF )
            {
                FReferencedFunctions.Add( Catalog.DefaultSchema.Functions[Token.Position] );
            }
        }

        /// <summary>
        /// Same rules as ColumnFound, but entries go into the default-expression column list.
        /// </summary>
        protected internal void DefaultColumnFound( TEDBExprToken Token )
        {
            if( Token.SourceToken == null )
            {
                TEDBColumn ColumnObject;
                ColumnObject = (Parent as TEDBColumns)[Token.Position];
                if( !Equals( ColumnObject, this ) )
                {
                    FReferencedDefaultColumns.Add( ColumnObject );
                }
            }
        }

        /// <summary>
        /// Unlike FunctionFound, this leaves FReferencesFunctions untouched, so that flag reflects
        /// only generated or computed expressions.
        /// </summary>
        protected internal void DefaultFunctionFound( TEDBExprToken Token )
        {
            if( Token.TokenOperator == TEDBTokenOperator.toUDF )
            {
                FReferencedDefaultFunctions.Add( Catalog.DefaultSchema.Functions[Token.Position] );
            }
        }

        /// <summary>
        /// Hands this column to the default schema's virtual table collection through
        /// AddDependenciesToObject; RenameDependencies below passes the new name the same way.
        /// </summary>
        protected internal override void SetDependencies()
        {
            TEDBSchema Schema;
            Schema = Catalog.DefaultSchema;
            Schema.VirtualTables.AddDependenciesToObject( this );
        }

        protected internal override void RenameDependencies( [In] string NewName )
        {
            TEDBSchema Schema;
            Schema = Catalog.DefaultSchema;
            Schema.VirtualTables.RenameDependenciesToObject( this, NewName );
        }

        /// <summary>
        /// Compiles first, then forwards the target to the list matching its kind: columns to a
        /// column list, functions to a function list, other kinds nowhere. Generated and computed
        /// expressions use the shared lists and a default expression its own, so a target
        /// referenced by both is forwarded twice.
        /// </summary>
        protected internal override void AddDependenciesToObject( TEDBConfigObject TargetObject )
        {
            Compile();
            if( FGenerated || FComputed )
            {
                if( TargetObject is TEDBColumn )
                {
                    FReferencedColumns.AddDependenciesToObject( TargetObject );
                }

                if( TargetObject is TEDBFunction )
                {
                    FReferencedFunctions.AddDependenciesToObject( TargetObject );
                }

            }

            if( FDefaulted )
            {
                if( TargetObject is TEDBColumn )
                {
                    FReferencedDefaultColumns.AddDependenciesToObject( TargetObject );
                }

                if( TargetObject is TEDBFunction )
                {
                    FReferencedDefaultFunctions.AddDependenciesToObject( TargetObject );
                }

            }

        }

        /// <summary>
        /// Same routing as AddDependenciesToObject, passing the new ID to each list that could hold
        /// the target.
        /// </summary>
        protected internal override void ResetDependenciesToObject( TEDBConfigObject TargetObject, int NewID )
        {
            Compile();
            if( FGenerated || FComputed )
            {
                if( TargetObject is TEDBColumn )
                {
                    FReferencedColumns.ResetDependenciesToObject( TargetObject, NewID );
                }

                if( TargetObject is TEDBFunction )
                {
                    FReferencedFunctions.ResetDependenciesToObject( TargetObject, NewID );
                }

            }

            if( FDefaulted )
            {
                if( TargetObject is TEDBColumn )
                {
                    FReferencedDefaultColumns.ResetDependenciesToObject( TargetObject, NewID );
                }

                if( TargetObject is TEDBFunction )
                {
                    FReferencedDefaultFunctions.ResetDependenciesToObject( TargetObject, NewID );
                }

            }

        }

        /// <summary>
        /// Rewrites references in the expression text when the target is this column or is found by
        /// ID in the relevant list; the self check is needed because ColumnFound and
        /// DefaultColumnFound never record the column itself. Each rewrite marks the column
        /// modified.
        /// </summary>
        protected internal override void RenameDependenciesToObject( TEDBConfigObject TargetObject, [In] string NewName )
        {
            Compile();
            if( FGenerated || FComputed )
            {
                if( (TargetObject is TEDBColumn) != false )
                {
                    // Example: renaming column A to B while this computed column's expression uses
                    // A, and A's ID is in FReferencedColumns, rewrites the column references named
                    // A in ComputeExpr to B.
                    if( Equals( TargetObject, this ) || (FReferencedColumns.FindByID( TargetObject.ID, false ) != null) != false )
                    {
                        if( FComputed != false )
                        {
                            FComputeExpr.RenameSymbols( TEDBTokenType.ttCOLUMNREF, TargetObject.Name, NewName );
                        }

                        if( FGenerated != false )
                        {
                            FGenerateExpr.RenameSymbols( TEDBTokenType.ttCOLUMNREF, TargetObject.Name, NewName );
                        }

                        Modified = true;
                    }

                }

                // Functions are matched only through the reference list, since a column can never
                // be a function target of itself.
                if( (TargetObject is TEDBFunction) != false && ((FReferencedFunctions.FindByID( TargetObject.ID, false ) != null) != false) )
                {
                    if( FComputed != false )
                    {
                        FComputeExpr.RenameSymbols( TEDBTokenType.ttFUNCREF, TargetObject.Name, NewName );
                    }

                    if( FGenerated != false )
                    {
                        FGenerateExpr.RenameSymbols( TEDBTokenType.ttFUNCREF, TargetObject.Name, NewName );
                    }

                    Modified = true;
                }

            }

            if( FDefaulted )
            {
                if( (TargetObject is TEDBColumn) != false )
                {
                    if( Equals( TargetObject, this ) || (FReferencedDefaultColumns.FindByID( TargetObject.ID, false ) != null) != false )
                    {
                        if( FDefaulted != false )
                        {
                            FDefaultExpr.RenameSymbols( TEDBTokenType.ttCOLUMNREF, TargetObject.Name, NewName );
                        }

                        Modified = true;
                    }

                }

                if( (TargetObject is TEDBFunction) != false && ((FReferencedDefaultFunctions.FindByID( TargetObject.ID, false ) != null) != false) )
                {
                    if( FDefaulted != false )
                    {
                        FDefaultExpr.RenameSymbols( TEDBTokenType.ttFUNCREF, TargetObject.Name, NewName );
                    }

                    Modified = true;
                }

            }

        }

        /// <summary>
        /// Sorts each default-expression list by ID and then removes duplicates, so an expression
        /// naming the same column three times keeps one entry.
        /// </summary>
        protected internal void SetupDefaultExpressionReferences()
        {
            TEDBSelectedColumns referenceSelectedColumn;
            referenceSelectedColumn = FReferencedDefaultColumns;
            referenceSelectedColumn.SortByID();
            referenceSelectedColumn.RemoveDuplicates();
            TEDBSelectedFunctions referenceSelectedFunction;
            referenceSelectedFunction = FReferencedDefaultFunctions;
            referenceSelectedFunction.SortByID();
            referenceSelectedFunction.RemoveDuplicates();
        }

        /// <summary>
        /// Empties the lists but keeps them allocated; unlike ClearExpressionReferences, it does
        /// not touch the referencing lists of other columns.
        /// </summary>
        protected internal void ClearDefaultExpressionReferences()
        {
            FReferencedDefaultColumns.Clear();
            FReferencedDefaultFunctions.Clear();
        }

        /// <summary>
        /// Same sort-and-deduplicate pass as SetupDefaultExpressionReferences, applied to the
        /// shared generated/computed lists.
        /// </summary>
        protected internal void SetupExpressionReferences()
        {
            TEDBSelectedColumns referenceSelectedColumn;
            referenceSelectedColumn = FReferencedColumns;
            referenceSelectedColumn.SortByID();
            referenceSelectedColumn.RemoveDuplicates();
            TEDBSelectedFunctions referenceSelectedFunction;
            referenceSelectedFunction = FReferencedFunctions;
            referenceSelectedFunction.SortByID();
            referenceSelectedFunction.RemoveDuplicates();
        }

        /// <summary>
        /// For each referenced column, removes one entry carrying this column's ID from that
        /// column's ReferencingColumns, then empties this column's own lists and resets
        /// FReferencesFunctions. The HasReferencingColumns test avoids creating empty lists on
        /// those columns.
        /// </summary>
        protected internal void ClearExpressionReferences()
        {
            int refStartIndex;
            int Loop1Count;
            int Loop2Count;
            int remainderIndex;
            for( refStartIndex = 0, Loop1Count = FReferencedColumns.Count - 1;
            refStartIndex <= Loop1Count; refStartIndex++ )
            {
                if( FReferencedColumns[refStartIndex].HasReferencingColumns != false )
                {
                    for( remainderIndex = 0, Loop2Count = FReferencedColumns[refStartIndex].ReferencingColumns.Count - 1
                    ; remainderIndex <= Loop2Count;
                    remainderIndex++ )
                    {
                        if( FReferencedColumns[refStartIndex].ReferencingColumns[remainderIndex].ID == FID )
                        {
                            // Breaking right after Delete stops at the first match and keeps the
                            // loop, whose bound was fixed before deletion, from running past the
                            // shortened list.
                            FReferencedColumns[refStartIndex].ReferencingColumns.Delete( remainderIndex );
                            break;
                        }
                    }

                }

            }

            FReferencedColumns.Clear();
            FReferencesFunctions = false;
            FReferencedFunctions.Clear();
        }

        /// <summary>
        /// Builds the definition that follows the column name: type text, then COLLATE,
        /// COMPRESSION, at most one of the generated, identity, computed or default clauses in that
        /// priority, then nullability details and an optional DESCRIPTION.
        /// </summary>
        protected internal string GetSQL( [DefaultParameterValue( false )] bool IncludeExtensions )
        {
            string result;
            result = edbtypefunc.DataTypeToSQLString( FDataType, FSubType, FLength, FScale );
            // Collation is emitted only for DataTypeString columns and for blobs with subtype 150.
            if( (FDataType == DataTypeString) ||
            ((FDataType == DataTypeBlob) && (FSubType == 150)) != false )
            {
                result = string.Concat( result, " COLLATE ", edbstring.QuotedString( Config.DoGetInformationCollationName( FCollation ),
                '"' ) );
            }

            if( (FDataType == DataTypeBlob) && (FBlobCompression != 0) != false )
            {
                result = string.Concat( result, " COMPRESSION ", edbstring.IntToString( FBlobCompression ) );
            }

            // Example: an identity column with seed 10 and increment 5, not by default and
            // required with error code 0, yields the type text followed by GENERATED ALWAYS AS
            // IDENTITY (START WITH 10, INCREMENT BY 5) NOT NULL.
            if( FGenerated )
            {
                result = string.Concat( result, " GENERATED ALWAYS AS ", TrimCatalogExpression( FGenerateExpr.Expression ) );
            }
            else if( FIdentity )
            {
                if( FDefaultIdentity )
                {
                    result = string.Concat( new string[] { result, " GENERATED BY DEFAULT AS IDENTITY (START WITH "
                    , edbstring.IntToString( FSeedValue ), ", ", "INCREMENT BY ", edbstring.IntToString( FIncrementValue ), ")" }
                    );
                }
                else
                {
                    result = string.Concat( new string[] { result, " GENERATED ALWAYS AS IDENTITY (START WITH ", edbstring.IntToString(
                    FSeedValue ), ", ", "INCREMENT BY ", edbstring.IntToString( FIncrementValue ), ")" } );
                }

            }
            else if( FComputed )
            {
                result = string.Concat( result, " COMPUTED ALWAYS AS ", TrimCatalogExpression( FComputeExpr.Expression ) );
            }
            else if( FDefaulted )
            {
                result = string.Concat( result, " DEFAULT ", TrimCatalogExpression( FDefaultExpr.Expression ) );
            }

            // ERROR CODE and MESSAGE appear only together with NOT NULL and a non-zero code; the
            // message passes through TrimCatalogExpression and single-quote quoting.
            if( FRequired )
            {
                result += " NOT NULL";
                if( FErrorCode != 0 )
                {
                    result = string.Concat( result, " ERROR CODE ", edbstring.IntToString( FErrorCode ) );
                    result = string.Concat( result, " MESSAGE ", edbstring.QuotedString( TrimCatalogExpression( FErrorMessage ), '\'' )
                    );
                }

            }

            if( IncludeExtensions && !string.IsNullOrEmpty( Description ) )
            {
                result = string.Concat( result, " DESCRIPTION ", edbstring.QuotedString( TrimCatalogExpression( Description ), '\'' ) );
            }

            return result;
        }

        /// <summary>
        /// Always emits a DESCRIPTION clause, even for an empty description, and takes the text
        /// from the target column rather than from this one.
        /// </summary>
        protected internal string GetExtensionsAlterSQL( TEDBColumn TargetColumn )
        {
            string result;
            result = "";
            result = string.Concat( result, " DESCRIPTION ", edbstring.QuotedString( TrimCatalogExpression( TargetColumn.Description )
            , '\'' ) );
            return result;
        }

        /// <summary>
        /// Fills FAlterSQL for GetAlterSQL: 0 gives ADD COLUMN with this column's full definition,
        /// 1 gives ALTER COLUMN toward TargetObject, 2 gives DROP COLUMN; any other code leaves the
        /// previous text in place.
        /// </summary>
        protected internal override void BuildAlterSQL( int OperationType, [DefaultParameterValue( null )] TEDBConfigObject TargetObject
        , [DefaultParameterValue( '!' )][In] char StatementTerminator )
        {
            switch( OperationType )
            {
                case 0:
                {
                    FAlterSQL = string.Concat( "ADD COLUMN ", GetCreateSQL( true, false, false ) );
                    break;
                }

                case 1:
                {
                    // IDs are left out of this comparison, so a target equal in every other
                    // compared field yields an empty statement. The quoted name is this column's,
                    // while the new definition and description both come from the target.
                    if( !Compare( TargetObject, false ) )
                    {
                        FAlterSQL = string.Concat( new string[] { "ALTER COLUMN ", edbstring.QuotedString( Name, '"' ), " AS ",
                        (TargetObject as TEDBColumn).GetSQL( false ), GetExtensionsAlterSQL( TargetObject as TEDBColumn ) } );
                    }
                    else
                    {
                        FAlterSQL = "";
                    }

                    break;
                }

                case 2:
                {
                    FAlterSQL = GetDropSQL( true, false );
                    break;
                }
            }

        }

        /// <summary>
        /// Adds the sizes of the two strings and of each expression object and list that the flags
        /// say exist; the referencing list is counted whenever it has been created.
        /// </summary>
        protected internal override int GetMemorySize()
        {
            int result;
            result = base.GetMemorySize();
            result += edbstring.StringSize( FErrorMessage );
            if( FGenerated )
            {
                result += FGenerateExpr.MemorySize;
                result += FReferencedColumns.MemorySize;
                result += FReferencedFunctions.MemorySize;
            }

            if( FComputed )
            {
                result += FComputeExpr.MemorySize;
                result += FReferencedColumns.MemorySize;
                result += FReferencedFunctions.MemorySize;
            }

            if( FReferencingColumns != null )
            {
                result += FReferencingColumns.MemorySize;
            }

            if( FDefaulted )
            {
                result += FDefaultExpr.MemorySize;
                result += FReferencedDefaultColumns.MemorySize;
                result += FReferencedDefaultFunctions.MemorySize;
            }

            result += edbstring.StringSize( FOrigin );
            return result;
        }

        /// <summary>
        /// A new column starts with an unknown data type, which Validate rejects until a type is
        /// set, and an increment of 1; every other field keeps the language default of zero, false
        /// or null.
        /// </summary>
        public TEDBColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
            FDataType = DataTypeUnknown;
            FSubType = 0;
            FIncrementValue = 1;
        }

        /// <summary>
        /// The nested fb records TEDBColumn's type handle and TEDBCatalogObject.fc.abs as its
        /// parent, and its xg method constructs a new TEDBColumn from a config and a catalog.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class fb : TEDBCatalogObject.fc
        {
            public static TEDBColumn.fb abr;

            public fb()
            {
                FInstanceTypeHandle = typeof(TEDBColumn).TypeHandle;
                FClassParent = TEDBCatalogObject.fc.abs;
            }

            /// <summary>
            /// Builds the shared abr instance and forces TEDBColumn's static constructor to run,
            /// which in turn runs edbconfig's.
            /// </summary>
            static fb()
            {
                abr = new TEDBColumn.fb();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBColumn).TypeHandle);
            }

            public override object xg( TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog )
            {
                object Result;
                Result = new TEDBColumn( OwnerConfig, OwnerCatalog );
                return Result;
            }
        }

        /// <summary>
        /// Copies every persisted field from another column and rebuilds expression objects to
        /// match the source's flags, passing CopyReferences to each nested Assign. OriginPosition,
        /// OldPosition, LastValue and AlterRestartIdentity are not copied, and
        /// UpdateConstraintCollations runs even when FromObject is not a column.
        /// </summary>
        public override void Assign( TEDBConfigObject FromObject, [DefaultParameterValue( true )] bool CopyReferences )
        {
            base.Assign( FromObject, CopyReferences );
            if( FromObject is TEDBColumn )
            {
                FRowOffset = (FromObject as TEDBColumn).FRowOffset;
                FDataType = (FromObject as TEDBColumn).FDataType;
                FSubType = (FromObject as TEDBColumn).FSubType;
                FLength = (FromObject as TEDBColumn).FLength;
                FSize = (FromObject as TEDBColumn).FSize;
                FScale = (FromObject as TEDBColumn).FScale;
                FCollation = (FromObject as TEDBColumn).FCollation;
                FRequired = (FromObject as TEDBColumn).FRequired;
                FErrorCode = (FromObject as TEDBColumn).FErrorCode;
                FErrorMessage = (FromObject as TEDBColumn).FErrorMessage;
                FGenerated = (FromObject as TEDBColumn).FGenerated;
                if( FGenerated )
                {
                    CreateGeneratedObjects();
                    FGenerateExpr.Assign( (FromObject as TEDBColumn).FGenerateExpr, CopyReferences );
                    FReferencedColumns.Assign( (FromObject as TEDBColumn).FReferencedColumns, CopyReferences );
                    FReferencesFunctions = (FromObject as TEDBColumn).FReferencesFunctions;
                    FReferencedFunctions.Assign( (FromObject as TEDBColumn).FReferencedFunctions, CopyReferences );
                }
                else
                {
                    // For a computed-only source, FGenerated is already false while FComputed
                    // still holds this column's old value, so the shared lists may be freed here;
                    // CreateComputedObjects below rebuilds them before they are assigned.
                    FreeGeneratedObjects();
                }

                FIdentity = (FromObject as TEDBColumn).FIdentity;
                FDefaultIdentity = (FromObject as TEDBColumn).FDefaultIdentity;
                FSeedValue = (FromObject as TEDBColumn).FSeedValue;
                FIncrementValue = (FromObject as TEDBColumn).FIncrementValue;
                FComputed = (FromObject as TEDBColumn).FComputed;
                if( FComputed )
                {
                    CreateComputedObjects();
                    FComputeExpr.Assign( (FromObject as TEDBColumn).FComputeExpr, CopyReferences );
                    FReferencedColumns.Assign( (FromObject as TEDBColumn).FReferencedColumns, CopyReferences );
                    FReferencesFunctions = (FromObject as TEDBColumn).FReferencesFunctions;
                    FReferencedFunctions.Assign( (FromObject as TEDBColumn).FReferencedFunctions, CopyReferences );
                }
                else
                {
                    FreeComputedObjects();
                }

                // ReferencingColumns is read through the property so the list exists before the
                // source's entries are assigned into it.
                if( (FromObject as TEDBColumn).HasReferencingColumns )
                {
                    ReferencingColumns.Assign( (FromObject as TEDBColumn).FReferencingColumns, CopyReferences );
                }
                else
                {
                    {
                        object tempVariable;
                        tempVariable = FReferencingColumns;
                        edbcommon.FreeAndNil( ref tempVariable );
                        FReferencingColumns = tempVariable as TEDBSelectedColumns;
                    }

                }

                FDefaulted = (FromObject as TEDBColumn).FDefaulted;
                if( FDefaulted )
                {
                    CreateDefaultObjects();
                    FDefaultExpr.Assign( (FromObject as TEDBColumn).FDefaultExpr, CopyReferences );
                    FReferencedDefaultColumns.Assign( (FromObject as TEDBColumn).FReferencedDefaultColumns, CopyReferences );
                    FReferencedDefaultFunctions.Assign( (FromObject as TEDBColumn).FReferencedDefaultFunctions, CopyReferences );
                }
                else
                {
                    FreeDefaultObjects();
                }

                FBlobCompression = (FromObject as TEDBColumn).FBlobCompression;
                FOrigin = (FromObject as TEDBColumn).FOrigin;
                FOriginUnique = (FromObject as TEDBColumn).FOriginUnique;
                FOriginKey = (FromObject as TEDBColumn).FOriginKey;
            }

            UpdateConstraintCollations();
        }

        /// <summary>
        /// Starts from the base comparison and fails on any differing type, size, collation,
        /// nullability, identity, compression or expression field. Each expression is compared only
        /// when both sides have its flag, because the flag check comes first. RowOffset, origin
        /// data, positions and reference lists are not compared, and error messages compare
        /// ordinally with null equal to empty.
        /// </summary>
        public override bool Compare( TEDBConfigObject ObjectToCompare, [DefaultParameterValue( true )] bool CompareID )
        {
            bool result;
            result = base.Compare( ObjectToCompare, CompareID );
            if( result && ObjectToCompare is TEDBColumn )
            {
                if( (FDataType != (ObjectToCompare as TEDBColumn).FDataType) || (FSubType != (ObjectToCompare as TEDBColumn).FSubType) ||
                (FLength != (ObjectToCompare as TEDBColumn).FLength) || (FSize != (ObjectToCompare as TEDBColumn).FSize) ||
                (FScale != (ObjectToCompare as TEDBColumn).FScale) || (FCollation != (ObjectToCompare as TEDBColumn).FCollation) ||
                (FRequired != (ObjectToCompare as TEDBColumn).FRequired) || (FErrorCode != (ObjectToCompare as TEDBColumn).FErrorCode)
                || (string.CompareOrdinal( FErrorMessage ?? string.Empty, (ObjectToCompare as TEDBColumn).FErrorMessage ?? string.Empty ) != 0) || (FGenerated
                != (ObjectToCompare as TEDBColumn).FGenerated) || (FGenerated && !FGenerateExpr.Compare( (ObjectToCompare as TEDBColumn)
                .FGenerateExpr )) || (FIdentity != (ObjectToCompare as TEDBColumn).FIdentity) ||
                (FDefaultIdentity != (ObjectToCompare as TEDBColumn).FDefaultIdentity) || (FSeedValue != (ObjectToCompare as TEDBColumn)
                .FSeedValue) || (FIncrementValue != (ObjectToCompare as TEDBColumn).FIncrementValue) || (FComputed != (ObjectToCompare as
                TEDBColumn).FComputed) || (FComputed && !FComputeExpr.Compare( (ObjectToCompare as TEDBColumn).FComputeExpr )) || (FDefaulted
                != (ObjectToCompare as TEDBColumn).FDefaulted) || (FDefaulted && !FDefaultExpr.Compare( (ObjectToCompare as TEDBColumn)
                .FDefaultExpr )) || (FBlobCompression != (ObjectToCompare as TEDBColumn).FBlobCompression) )
                {
                    result = false;
                }

            }

            return result;
        }

        /// <summary>
        /// With CRCOnly a reduced sequence is written: type, subtype, length, size, scale,
        /// identity, computed and compression, so changes to collation, nullability, expressions or
        /// origin leave that output unchanged. Otherwise the full layout is written in the order
        /// Load reads it.
        /// </summary>
        public override void Save( TEDBMemoryStream Stream, [DefaultParameterValue( false )] bool CRCOnly )
        {
            base.Save( Stream, CRCOnly );
            if( CRCOnly )
            {
                Stream.WriteInteger( FDataType );
                Stream.WriteInteger( FSubType );
                Stream.WriteInteger( FLength );
                Stream.WriteInteger( FSize );
                Stream.WriteInteger( FScale );
                Stream.WriteBoolean( FIdentity );
                Stream.WriteBoolean( FComputed );
                Stream.WriteInteger( FBlobCompression );
            }
            else
            {
                Stream.WriteInteger( FDataType );
                Stream.WriteInteger( FSubType );
                Stream.WriteInteger( FLength );
                Stream.WriteInteger( FSize );
                Stream.WriteInteger( FScale );
                Stream.WriteInteger( FCollation );
                Stream.WriteBoolean( FRequired );
                // Field order and the version thresholds 2.04, 1 and 1.07 must stay identical to
                // Load; one mismatch shifts every later read.
                if( (Parent as TEDBColumns).CatalogVersion >= (Borland.Delphi.Currency)2.04 )
                {
                    Stream.WriteInteger( FErrorCode );
                    Stream.WriteString( FErrorMessage, 0, false, 0 );
                }

                if( (Parent as TEDBColumns).CatalogVersion > (Borland.Delphi.Currency)1d )
                {
                    Stream.WriteBoolean( FGenerated );
                    if( FGenerated )
                    {
                        FGenerateExpr.Save( Stream );
                    }

                }

                Stream.WriteBoolean( FIdentity );
                Stream.WriteBoolean( FDefaultIdentity );
                Stream.WriteInteger( FSeedValue );
                Stream.WriteInteger( FIncrementValue );
                Stream.WriteBoolean( FComputed );
                if( FComputed )
                {
                    FComputeExpr.Save( Stream );
                }

                Stream.WriteBoolean( FDefaulted );
                if( FDefaulted )
                {
                    FDefaultExpr.Save( Stream );
                }

                Stream.WriteInteger( FBlobCompression );
                Stream.WriteString( FOrigin, 0, false, 0 );
                if( (Parent as TEDBColumns).CatalogVersion >= (Borland.Delphi.Currency)1.07 )
                {
                    Stream.WriteBoolean( FOriginUnique );
                    Stream.WriteBoolean( FOriginKey );
                }

            }

        }

        /// <summary>
        /// Reads in the same order as Save's full mode and creates or frees the expression objects
        /// to match each flag before loading that expression. Fields behind an unmet version gate
        /// are not read and keep the values they had before the call.
        /// </summary>
        public override void Load( TEDBMemoryStream Stream )
        {
            base.Load( Stream );
            FDataType = Stream.ReadInteger();
            FSubType = Stream.ReadInteger();
            FLength = Stream.ReadInteger();
            FSize = Stream.ReadInteger();
            FScale = Stream.ReadInteger();
            FCollation = Stream.ReadInteger();
            FRequired = Stream.ReadBoolean();
            if( (Parent as TEDBColumns).CatalogVersion >= (Borland.Delphi.Currency)2.04 )
            {
                FErrorCode = Stream.ReadInteger();
                Stream.ReadString( ref FErrorMessage, false, 0 );
            }

            if( (Parent as TEDBColumns).CatalogVersion > (Borland.Delphi.Currency)1d )
            {
                FGenerated = Stream.ReadBoolean();
                if( FGenerated )
                {
                    CreateGeneratedObjects();
                    FGenerateExpr.Load( Stream );
                }
                else
                {
                    FreeGeneratedObjects();
                }

            }

            FIdentity = Stream.ReadBoolean();
            FDefaultIdentity = Stream.ReadBoolean();
            FSeedValue = Stream.ReadInteger();
            FIncrementValue = Stream.ReadInteger();
            FComputed = Stream.ReadBoolean();
            if( FComputed )
            {
                CreateComputedObjects();
                FComputeExpr.Load( Stream );
            }
            else
            {
                FreeComputedObjects();
            }

            FDefaulted = Stream.ReadBoolean();
            if( FDefaulted )
            {
                CreateDefaultObjects();
                FDefaultExpr.Load( Stream );
            }
            else
            {
                FreeDefaultObjects();
            }

            FBlobCompression = Stream.ReadInteger();
            Stream.ReadString( ref FOrigin, false, 0 );
            if( (Parent as TEDBColumns).CatalogVersion >= (Borland.Delphi.Currency)1.07 )
            {
                FOriginUnique = Stream.ReadBoolean();
                FOriginKey = Stream.ReadBoolean();
            }

        }

        /// <summary>
        /// Runs each check in turn and reports through the error helpers. Example: type 1 with
        /// length 0 calls MinColumnLengthError, a decimal with scale 5 calls MaxColumnScaleError,
        /// and compression 3 on a non-blob calls InvalidBlobCompressionError.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            if( FDataType == DataTypeUnknown )
            {
                InvalidColumnTypeError();
            }

            // Length limits apply only to codes 1 and 2; other types, blobs included, get no
            // length check.
            if( (FDataType >= DataTypeString) && (FDataType < DataTypeBlob) )
            {
                if( FLength < 1 )
                {
                    MinColumnLengthError();
                }

                if( FLength > 1024 )
                {
                    MaxColumnLengthError();
                }
            }
            else if( FDataType == DataTypeDecimal )
            {
                if( FScale < 0 )
                {
                    MinColumnScaleError();
                }

                if( FScale > 4 )
                {
                    MaxColumnScaleError();
                }
            }

            if( FDataType == DataTypeBlob )
            {
                if( (FBlobCompression < 0) || (FBlobCompression > 9) != false )
                {
                    InvalidBlobCompressionError();
                }

            }
            else if( FBlobCompression != 0 )
            {
                InvalidBlobCompressionError();
            }

            // An identity column must have DataTypeInteger and no default expression.
            if( FIdentity )
            {
                if( FDataType != DataTypeInteger )
                {
                    InvalidIdentityTypeError();
                }

                if( FDefaulted )
                {
                    InvalidIdentityDefaultError();
                }

            }

            // A generated column may be neither identity nor defaulted; a computed column combined
            // with a default is not checked here.
            if( FGenerated )
            {
                if( FIdentity )
                {
                    InvalidGeneratedTypeError();
                }

                if( FDefaulted )
                {
                    InvalidGeneratedDefaultError();
                }

            }

        }

        /// <summary>
        /// The generated expression compiles only when the parent collection itself has a parent;
        /// computed and default expressions compile whenever their flags are on.
        /// </summary>
        public override void Compile()
        {
            if( FGenerated && (Parent.Parent != null) != false )
            {
                FGenerateExpr.Compile();
            }

            if( FComputed )
            {
                FComputeExpr.Compile();
            }

            if( FDefaulted )
            {
                FDefaultExpr.Compile();
            }

        }

        public override void Decompile()
        {
            if( FGenerated )
            {
                FGenerateExpr.Decompile();
            }

            if( FComputed )
            {
                FComputeExpr.Decompile();
            }

            if( FDefaulted )
            {
                FDefaultExpr.Decompile();
            }

        }

        /// <summary>
        /// The name __RowID is reserved; giving a column that name calls SystemObjectError.
        /// </summary>
        public override void CheckSystemObject()
        {
            if( edbstring.SameString( Name, "__RowID" ) != false )
            {
                SystemObjectError();
            }

        }

        /// <summary>
        /// Reports which parts of a table change when OldColumn is replaced by this column, and
        /// refreshes dependent constraints and indexes while doing so.
        /// </summary>
        public TEDBAlterStates GetAlterState( TEDBColumn OldColumn )
        {
            TEDBAlterStates result;
            // Every call reports at least asColumnsAltered and asColumnAltered.
            result = TEDBAlterStates.asColumnsAltered | TEDBAlterStates.asColumnAltered;
            // Row rebuild follows changes in type, length, size, the generated flag or expression,
            // or the computed flag; a changed computed expression alone does not request it here.
            if( ((FDataType != OldColumn.FDataType) || (FLength != OldColumn.FLength) || (FSize != OldColumn.FSize) || (FGenerated !=
            OldColumn.FGenerated) || (FGenerated && !edbstring.SameString( FGenerateExpr.Expression, OldColumn.GenerateExpr.Expression
            )) || (FComputed != OldColumn.FComputed)) != false )
            {
                result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildRows;
            }

            if( (FDataType == DataTypeBlob) && (FBlobCompression != OldColumn.FBlobCompression) )
            {
                result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildRows;
            }

            // Only the move from nullable to required adds constraint flags; relaxing a column to
            // nullable adds nothing.
            if( FRequired && !OldColumn.FRequired )
            {
                result |= TEDBAlterStates.asConstraintsAltered | TEDBAlterStates.asCheckConstraintAltered;
            }

            int RemainderIndex;
            int Loop1Count;
            TEDBConstraint TargetConstraint;
            TEDBIndex TargetIndex;
            // This wider test also covers collation and computed-expression changes. Every
            // dependent constraint is marked altered; types 1 to 3 add index and key-constraint
            // flags and type 4 adds check-constraint flags. Example: a collation-only change on a
            // column in a type 1 constraint yields asColumnsAltered, asColumnAltered, asRebuild,
            // asRebuildIndexes, asConstraintsAltered and asKeyConstraintAltered, but no
            // asRebuildRows.
            if( (FDataType != OldColumn.FDataType) || (FLength != OldColumn.FLength) || (FSize != OldColumn.FSize) || (FCollation !=
            OldColumn.FCollation) || (FGenerated != OldColumn.FGenerated) || (FGenerated && !edbstring.SameString( FGenerateExpr.Expression
            , OldColumn.GenerateExpr.Expression )) || (FComputed != OldColumn.FComputed) || (FComputed && !edbstring.SameString( FComputeExpr
            .Expression, OldColumn.ComputeExpr.Expression )) )
            {
                UpdateDependencies();
                if( HasDependencies != false )
                {
                    for( RemainderIndex = 0, Loop1Count = Dependencies.Count - 1;
                    RemainderIndex <= Loop1Count; RemainderIndex++ )
                    {
                        if( Dependencies[RemainderIndex] is TEDBConstraint )
                        {
                            TargetConstraint = Dependencies[RemainderIndex] as TEDBConstraint;
                            TargetConstraint.Altered = true;
                            switch( TargetConstraint.ConstraintType )
                            {
                                case 1:
                                case 2:
                                case 3:
                                {
                                    result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildIndexes |
                                    TEDBAlterStates.asConstraintsAltered | TEDBAlterStates.asKeyConstraintAltered;
                                    break;
                                }

                                case 4:
                                {
                                    result |= TEDBAlterStates.asConstraintsAltered | TEDBAlterStates.asCheckConstraintAltered;
                                    break;
                                }

                            }

                        }

                    }

                }

            }

            // Same test, second pass over dependencies for indexes: index types 0 and 4 are marked
            // altered, take their collation from this column and request index rebuilding, while
            // other index types are left alone.
            if( (FDataType != OldColumn.FDataType) || (FLength != OldColumn.FLength) || (FSize != OldColumn.FSize) || (FCollation !=
            OldColumn.FCollation) || (FGenerated != OldColumn.FGenerated) || (FGenerated && !edbstring.SameString( FGenerateExpr.Expression
            , OldColumn.GenerateExpr.Expression )) || (FComputed != OldColumn.FComputed) || (FComputed && !edbstring.SameString( FComputeExpr
            .Expression, OldColumn.ComputeExpr.Expression )) )
            {
                UpdateDependencies();
                if( HasDependencies != false )
                {
                    for( RemainderIndex = 0, Loop1Count = Dependencies.Count - 1;
                    RemainderIndex <= Loop1Count; RemainderIndex++ )
                    {
                        if( Dependencies[RemainderIndex] is TEDBIndex )
                        {
                            TargetIndex = Dependencies[RemainderIndex] as TEDBIndex;
                            switch( TargetIndex.IndexType )
                            {
                                case 0:
                                case 4:
                                {
                                    TargetIndex.Altered = true;
                                    result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildIndexes | TEDBAlterStates.asIndexesAltered;
                                    TargetIndex.ResetCollation( this );
                                    break;
                                }

                            }

                        }

                    }

                }

            }

            // FOldPosition becomes -1 only when both columns are generated with different
            // expressions; otherwise the old column's position carries over, even when generation
            // was just switched on or off.
            if( FGenerated && OldColumn.FGenerated && !edbstring.SameString( FGenerateExpr.Expression, OldColumn.GenerateExpr
            .Expression ) )
            {
                FOldPosition = -1;
            }
            else
            {
                FOldPosition = OldColumn.OldPosition;
            }

            return result;
        }

        /// <summary>
        /// Resets both flags, walks the origin chain as GetBaseColumn does but stops only at a base
        /// table, then scans that table's constraints for the resolved column's ID. The first match
        /// returns at once, so at most one flag ends up true. With no origin, the column stays this
        /// one and TableToUse is scanned directly when it is a base table.
        /// </summary>
        public void SetOriginConstraintInfo( TEDBVirtualTable TableToUse )
        {
            string DatabaseName = null;
            string SchemaName = null;
            string ObjectName = null;
            string ColumnName = null;

            FOriginUnique = false;
            FOriginKey = false;
            TEDBVirtualTable VTable;
            VTable = TableToUse;
            TEDBColumn ColumnObject;
            ColumnObject = this;
            while( !string.IsNullOrEmpty( ColumnObject.Origin ) )
            {
                edbstring.ParseOrigin( ColumnObject.Origin, ref DatabaseName, ref SchemaName, ref ObjectName, ref ColumnName );
                TEDBDatabaseContainer ObjectDatabase;
                TEDBSchema ObjectSchema;

                if( !string.IsNullOrEmpty( DatabaseName ) )
                {
                    // Lookups start from the catalog of the table reached so far, unlike
                    // GetBaseColumn, which always starts from this column's catalog.
                    ObjectDatabase = VTable.Catalog.Config.Databases.FindByName( DatabaseName, true ) as TEDBDatabaseContainer;
                }
                else
                {
                    ObjectDatabase = VTable.Catalog.Database;
                }

                if( !string.IsNullOrEmpty( SchemaName ) )
                {
                    ObjectSchema = ObjectDatabase.Catalog.Schemas.FindByName( SchemaName, true ) as TEDBSchema;
                }
                else
                {
                    ObjectSchema = ObjectDatabase.Catalog.DefaultSchema;
                }

                VTable = ObjectDatabase.Catalog.FindVirtualTable( ObjectSchema, ObjectName, null, true, true );
                ColumnObject = VTable.Columns.FindByName( ColumnName, true ) as TEDBColumn;
                if( VTable is TEDBBaseTable )
                    break;

            }

            // If the walk ends on a view, because some column along it has no origin, no
            // constraint is scanned and both flags stay false.
            if( VTable != null && VTable is TEDBBaseTable )
            {
                int remainderIndex;
                int Loop1Count;
                TEDBBaseTable baseTable;
                baseTable = VTable as TEDBBaseTable;
                for( remainderIndex = 0, Loop1Count = baseTable.Constraints.Count - 1;
                remainderIndex <= Loop1Count; remainderIndex++ )
                {
                    {
                        TEDBConstraint ConstraintObject;
                        ConstraintObject = baseTable.Constraints[remainderIndex];
                        switch( ConstraintObject.ConstraintType )
                        {
                            // A matching type 1 constraint sets FOriginKey and a matching type 3
                            // constraint sets FOriginUnique; other constraint types are skipped.
                            case 1:
                            {
                                for( int tempVar3 = 0, tempVar4 = ConstraintObject.ConstraintColumns.Count - 1;
                                tempVar3 <= tempVar4; tempVar3++ )
                                {
                                    if( ConstraintObject.ConstraintColumns[tempVar3].Column.ID == ColumnObject.ID )
                                    {
                                        FOriginKey = true;
                                        return;
                                    }

                                }

                                break;
                            }

                            case 3:
                            {
                                for( int tempVar7 = 0, tempVar8 = ConstraintObject.ConstraintColumns.Count - 1
                                ; tempVar7 <= tempVar8; tempVar7++ )
                                {
                                    if( ConstraintObject.ConstraintColumns[tempVar7].Column.ID == ColumnObject.ID )
                                    {
                                        FOriginUnique = true;
                                        return;
                                    }

                                }

                                break;
                            }

                        }

                    }

                }

            }

        }

        /// <summary>
        /// The quoted name followed by GetSQL with the description included; the three flag
        /// parameters do not affect the text.
        /// </summary>
        public override string GetCreateSQL( [DefaultParameterValue( true )] bool IncludeDependentObjects,
        [DefaultParameterValue( false )] bool DependentObjectsOnly, [DefaultParameterValue( false )] bool Restricted )
        {
            string result;
            result = edbstring.QuotedString( Name, '"' ) + " " + GetSQL( true );
            return result;
        }

        public override string GetAlterSQL()
        {
            string result;
            result = FAlterSQL;
            return result;
        }

        /// <summary>
        /// Only the quoted name is used; both flag parameters are ignored.
        /// </summary>
        public override string GetDropSQL( [DefaultParameterValue( true )] bool IncludeDependentObjects, [DefaultParameterValue( false
        )] bool DependentObjectsOnly )
        {
            string result;
            result = "DROP COLUMN " + edbstring.QuotedString( Name, '"' );
            return result;
        }

        /// <summary>
        /// Forces edbconfig's static initialisation to run before TEDBColumn is first used.
        /// </summary>
        static TEDBColumn()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
        }
    }
}
