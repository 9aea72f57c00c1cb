using System;

namespace edbconfig
{
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBColumn : TEDBCatalogObject, System.IDisposable
    {
        /// <summary>
        /// Stored through RowOffset only. It is copied by Assign but is not saved, loaded or
        /// compared, and its setter does not mark the column Modified.
        /// </summary>
        internal int FRowOffset;
        internal int FDataType;
        internal int FSubType;
        internal int FLength;
        /// <summary>
        /// Byte size of the column. Only the edbtypefunc Assign helpers, Assign and Load write it,
        /// so there is no public setter and it always follows DataType, SubType and Length.
        /// </summary>
        internal int FSize;
        internal int FScale;
        /// <summary>
        /// Collation value whose locale flags 20 to 23 are read and written by the IgnoreCase,
        /// IgnoreAccent, IgnoreKana and IgnoreWidth accessors.
        /// </summary>
        internal int FCollation;
        internal bool FRequired;
        internal bool FGenerated;
        internal edbconfig.TEDBGeneratedColumnExpr FGenerateExpr;
        internal bool FIdentity;
        internal bool FDefaultIdentity;
        internal int FSeedValue;
        internal int FIncrementValue;
        internal bool FComputed;
        internal edbconfig.TEDBComputedColumnExpr FComputeExpr;
        internal bool FReferencesFunctions;
        /// <summary>
        /// Owned list of sibling columns that ColumnFound adds to. Compile sorts it by ID and
        /// removes duplicates.
        /// </summary>
        internal edbconfig.TEDBSelectedColumns FReferencedColumns;
        internal bool FDefaulted;
        internal edbconfig.TEDBDefaultColumnExpr FDefaultExpr;
        internal int FBlobCompression;
        /// <summary>
        /// Origin string in the form that edbstring.ParseOrigin splits into database, schema,
        /// object and column names. An empty value ends the origin walk in GetBaseColumn and
        /// GetOriginColumn.
        /// </summary>
        internal string FOrigin;
        internal bool FOriginUnique;
        internal bool FOriginKey;
        internal int FOriginPosition;
        internal int FOldPosition;
        /// <summary>
        /// Only SetAlterRestartIdentity writes this. It is not saved, loaded, compared or copied by
        /// Assign.
        /// </summary>
        internal bool FAlterRestartIdentity;
        /// <summary>
        /// Guards Dispose so the owned objects are released at most once.
        /// </summary>
        protected internal bool Disposed_;
        /// <summary>
        /// Changing the data type calls AssignDataType, which receives subtype, length, size, scale
        /// and collation by reference so that it can reset them to fit the new type. Assigning the
        /// current value does nothing and leaves Modified as it is.
        /// </summary>
        internal void SetDataType(int Value)
        {
            if (Value != this.FDataType)
            {
                edbtypefunc.Units.edbtypefunc.AssignDataType(Value, ref this.FDataType, ref this.FSubType, ref this.FLength, ref this.FSize, ref this.FScale, ref this.FCollation);
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// The current data type is passed along so that AssignSubType can bring length, size,
        /// scale and collation into line with the new subtype.
        /// </summary>
        internal void SetSubType(int Value)
        {
            if (Value != this.FSubType)
            {
                edbtypefunc.Units.edbtypefunc.AssignSubType(this.FDataType, Value, ref this.FSubType, ref this.FLength, ref this.FSize, ref this.FScale, ref this.FCollation);
                this.Modified = true;
            }
        }
        
        internal System.String GetDataTypeName()
        {
            System.String result = edbtypefunc.Units.edbtypefunc.DataTypeToString(this.FDataType, this.FSubType);
            return result;
        }
        
        /// <summary>
        /// The final true argument goes to AssignLength together with references to FLength and
        /// FSize, so setting Length also recomputes Size.
        /// </summary>
        internal void SetLength(int Value)
        {
            if (Value != this.FLength)
            {
                edbtypefunc.Units.edbtypefunc.AssignLength(this.FDataType, this.FSubType, Value, ref this.FLength, ref this.FSize, true);
                this.Modified = true;
            }
        }
        
        internal void SetScale(int Value)
        {
            if (Value != this.FScale)
            {
                edbtypefunc.Units.edbtypefunc.AssignScale(this.FDataType, this.FSubType, Value, ref this.FScale);
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// After the collation changes, the owning base table is asked to refresh the collations of
        /// its constraints that use this column. Without that step, those constraints would keep
        /// the old collation.
        /// </summary>
        internal void SetCollation(int Value)
        {
            if (Value != this.FCollation)
            {
                edbtypefunc.Units.edbtypefunc.AssignCollation(this.FDataType, this.FSubType, Value, ref this.FCollation);
                this.UpdateConstraintCollations();
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// The four Ignore getters each read one flag of FCollation: 20 for case, 21 for accent, 22
        /// for kana and 23 for width.
        /// </summary>
        internal bool GetIgnoreCase()
        {
            bool result = edbenv.Units.edbenv.GetLocaleFlag(this.FCollation, 20);
            return result;
        }
        
        /// <summary>
        /// Unlike the value setters above, the four Ignore setters have no equality check, so each
        /// call marks the column Modified even when the flag already had the requested value. They
        /// also do not call UpdateConstraintCollations.
        /// </summary>
        internal void SetIgnoreCase(bool Value)
        {
            if (Value)
            {
                edbenv.Units.edbenv.SetLocaleFlag(ref this.FCollation, 20);
            }
            else
            {
                edbenv.Units.edbenv.ClearLocaleFlag(ref this.FCollation, 20);
            }
            this.Modified = true;
        }
        
        internal bool GetIgnoreAccent()
        {
            bool result = edbenv.Units.edbenv.GetLocaleFlag(this.FCollation, 21);
            return result;
        }
        
        internal void SetIgnoreAccent(bool Value)
        {
            if (Value)
            {
                edbenv.Units.edbenv.SetLocaleFlag(ref this.FCollation, 21);
            }
            else
            {
                edbenv.Units.edbenv.ClearLocaleFlag(ref this.FCollation, 21);
            }
            this.Modified = true;
        }
        
        internal bool GetIgnoreKana()
        {
            bool result = edbenv.Units.edbenv.GetLocaleFlag(this.FCollation, 22);
            return result;
        }
        
        internal void SetIgnoreKana(bool Value)
        {
            if (Value)
            {
                edbenv.Units.edbenv.SetLocaleFlag(ref this.FCollation, 22);
            }
            else
            {
                edbenv.Units.edbenv.ClearLocaleFlag(ref this.FCollation, 22);
            }
            this.Modified = true;
        }
        
        internal bool GetIgnoreWidth()
        {
            bool result = edbenv.Units.edbenv.GetLocaleFlag(this.FCollation, 23);
            return result;
        }
        
        internal void SetIgnoreWidth(bool Value)
        {
            if (Value)
            {
                edbenv.Units.edbenv.SetLocaleFlag(ref this.FCollation, 23);
            }
            else
            {
                edbenv.Units.edbenv.ClearLocaleFlag(ref this.FCollation, 23);
            }
            this.Modified = true;
        }
        
        internal void SetRequired(bool Value)
        {
            if (Value != this.FRequired)
            {
                this.FRequired = Value;
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// Turning Generated on also sets ReadOnly. Turning it off empties the generation
        /// expression but leaves ReadOnly as it is.
        /// </summary>
        internal void SetGenerated(bool Value)
        {
            if (Value != this.FGenerated)
            {
                this.FGenerated = Value;
                if (!this.FGenerated)
                {
                    this.FGenerateExpr.Expression = "";
                }
                else
                {
                    this.ReadOnly = true;
                }
                this.Modified = true;
            }
        }
        
        internal void SetIdentity(bool Value)
        {
            if (Value != this.FIdentity)
            {
                this.FIdentity = Value;
                this.Modified = true;
            }
        }
        
        internal void SetDefaultIdentity(bool Value)
        {
            if (Value != this.FDefaultIdentity)
            {
                this.FDefaultIdentity = Value;
                this.Modified = true;
            }
        }
        
        internal void SetSeedValue(int Value)
        {
            if (Value != this.FSeedValue)
            {
                this.FSeedValue = Value;
                this.Modified = true;
            }
        }
        
        internal void SetIncrementValue(int Value)
        {
            if (Value != this.FIncrementValue)
            {
                this.FIncrementValue = Value;
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// Follows the same pattern as SetGenerated: turning Computed on makes the column
        /// read-only, and turning it off empties the computed expression.
        /// </summary>
        internal void SetComputed(bool Value)
        {
            if (Value != this.FComputed)
            {
                this.FComputed = Value;
                if (!this.FComputed)
                {
                    this.FComputeExpr.Expression = "";
                }
                else
                {
                    this.ReadOnly = true;
                }
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// Turning Defaulted off empties the default expression. There is no ReadOnly side effect
        /// here.
        /// </summary>
        internal void SetDefaulted(bool Value)
        {
            if (Value != this.FDefaulted)
            {
                this.FDefaulted = Value;
                if (!this.FDefaulted)
                {
                    this.FDefaultExpr.Expression = "";
                }
                this.Modified = true;
            }
        }
        
        internal void SetBlobCompression(int Value)
        {
            if (Value != this.FBlobCompression)
            {
                this.FBlobCompression = Value;
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// Equality is tested with edbstring.SameString rather than the == operator, so whether a
        /// change marks Modified depends on that helper's comparison rules.
        /// </summary>
        internal void SetOrigin([System.Runtime.InteropServices.In] System.String Value)
        {
            if (!edbstring.Units.edbstring.SameString(this.FOrigin, Value))
            {
                this.FOrigin = Value;
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// One is added to either 8 or FSize. For data type 3 the result is always 9, whatever the
        /// Size is. For any other type with Size 10, the result is 11.
        /// </summary>
        internal int GetRowsetSize()
        {
            int result = 1;
            if (this.FDataType == 3)
            {
                result += 8;
            }
            else
            {
                result += this.FSize;
            }
            return result;
        }
        
        /// <summary>
        /// Always adds one to FSize regardless of data type; for example, Size 10 gives 11. Data
        /// type 3 gets no special case here, unlike in GetRowsetSize.
        /// </summary>
        internal int GetIndexSize()
        {
            int result = 1 + this.FSize;
            return result;
        }
        
        /// <summary>
        /// Starts at this column and repeatedly resolves its Origin until it reaches a column in a
        /// base table or in a view whose Updateable is false. Columns of updateable views are
        /// followed further. If the column has no Origin, the result is this column itself.
        /// </summary>
        internal edbconfig.TEDBColumn GetBaseColumn()
        {
            edbconfig.TEDBVirtualTable table;
            edbconfig.TEDBColumn column = this;
            string sDatabaseName = null;
            string sSchemaName = null;
            string sObjectName = null;
            string sColumnName = null;
            // Each pass parses the current column's Origin, finds the database by name in the
            // configuration (or uses this catalog's database when the name is empty), then finds
            // the schema by name (or uses the default schema), then the table, then the column.
            // The column found becomes the next one examined.
            while (!string.IsNullOrEmpty(column.Origin))
            {
                edbstring.Units.edbstring.ParseOrigin(column.Origin, ref sDatabaseName, ref sSchemaName, ref sObjectName, ref sColumnName);
                edbconfig.TEDBDatabaseContainer database;
                if (!string.IsNullOrEmpty(sDatabaseName))
                {
                    database = (this.Catalog.Config.Databases.FindByName(sDatabaseName, true) as edbconfig.TEDBDatabaseContainer);
                }
                else
                {
                    database = this.Catalog.Database;
                }
                edbconfig.TEDBSchema schema;
                if (!string.IsNullOrEmpty(sSchemaName))
                {
                    schema = (database.Catalog.Schemas.FindByName(sSchemaName, true) as edbconfig.TEDBSchema);
                }
                else
                {
                    schema = database.Catalog.DefaultSchema;
                }
                table = database.Catalog.FindVirtualTable(schema, sObjectName, null, true, true);
                column = (table.Columns.FindByName(sColumnName, true) as edbconfig.TEDBColumn);
                // The loop also ends whenever the column found has an empty Origin, so a walk can
                // stop on a column of an updateable view.
                if (table is edbconfig.TEDBBaseTable || (table is edbconfig.TEDBView && !(table as edbconfig.TEDBView).Updateable))
                {
                    break;
                }
            }
            return column;
        }
        
        /// <summary>
        /// Works the same way as GetBaseColumn, but a view never stops the walk, whether or not it
        /// is updateable. Only a base table or an empty Origin ends it. SetOriginConstraintInfo
        /// relies on this to reach the storing table.
        /// </summary>
        internal edbconfig.TEDBColumn GetOriginColumn()
        {
            edbconfig.TEDBColumn column = this;
            string sDatabaseName = null;
            string sSchemaName = null;
            string sObjectName = null;
            string sColumnName = null;
            while (!string.IsNullOrEmpty(column.Origin))
            {
                edbstring.Units.edbstring.ParseOrigin(column.Origin, ref sDatabaseName, ref sSchemaName, ref sObjectName, ref sColumnName);
                edbconfig.TEDBDatabaseContainer database;
                if (!string.IsNullOrEmpty(sDatabaseName))
                {
                    database = (this.Catalog.Config.Databases.FindByName(sDatabaseName, true) as edbconfig.TEDBDatabaseContainer);
                }
                else
                {
                    database = this.Catalog.Database;
                }
                edbconfig.TEDBSchema schema;
                if (!string.IsNullOrEmpty(sSchemaName))
                {
                    schema = (database.Catalog.Schemas.FindByName(sSchemaName, true) as edbconfig.TEDBSchema);
                }
                else
                {
                    schema = database.Catalog.DefaultSchema;
                }
                edbconfig.TEDBVirtualTable table = database.Catalog.FindVirtualTable(schema, sObjectName, null, true, true);
                column = (table.Columns.FindByName(sColumnName, true) as edbconfig.TEDBColumn);
                if (table is edbconfig.TEDBBaseTable)
                {
                    break;
                }
            }
            return column;
        }
        
        /// <summary>
        /// Asking for a restart on a column that is not an identity column is reported through
        /// InvalidIdentityRestartError. This setter does not mark the column Modified.
        /// </summary>
        internal void SetAlterRestartIdentity(bool Value)
        {
            if (Value != this.FAlterRestartIdentity)
            {
                if (Value && !this.FIdentity)
                {
                    this.InvalidIdentityRestartError();
                }
                this.FAlterRestartIdentity = Value;
            }
        }
        
        /// <summary>
        /// Parent is the column list and Parent.Parent is its owner. Only a base-table owner has
        /// constraints to update, so view columns are skipped.
        /// </summary>
        internal void UpdateConstraintCollations()
        {
            if (this.Parent.Parent != null && this.Parent.Parent is edbconfig.TEDBBaseTable)
            {
                (this.Parent.Parent as edbconfig.TEDBBaseTable).UpdateConstraintCollations(this);
            }
        }
        
        /// <summary>
        /// Supplies the object-type word used by the base catalog object, for example in messages.
        /// </summary>
        protected internal override System.String GetTypeName()
        {
            System.String result = "column";
            return result;
        }
        
        /// <summary>
        /// This override and SetReadOnly below only add Modified marking around the base setter,
        /// and only when the value actually changes. The setters for Generated and Computed reach
        /// SetReadOnly through the ReadOnly property, so they mark Modified again there.
        /// </summary>
        protected internal override void SetHidden(bool Value)
        {
            if (Value != this.Hidden)
            {
                base.SetHidden(Value);
                this.Modified = true;
            }
        }
        
        protected internal override void SetReadOnly(bool Value)
        {
            if (Value != this.ReadOnly)
            {
                base.SetReadOnly(Value);
                this.Modified = true;
            }
        }
        
        /// <summary>
        /// The error helpers below are virtual, so a descendant can replace the messages. The
        /// limits in the message texts (1, 512, 0, 4) match the literal bounds checked in Validate,
        /// so a limit change has to be made in both places.
        /// </summary>
        protected internal virtual void InvalidColumnTypeError()
        {
            this.ValidateError(edbstring.Units.edbstring.FormatString("The data type %s is invalid", new System.String[] { edbtypefunc.Units.edbtypefunc.DataTypeToString(this.FDataType, this.FSubType) }), 0, 0);
        }
        
        protected internal virtual void MinColumnLengthError()
        {
            this.ValidateError(edbstring.Units.edbstring.FormatString("The size is below the minimum of %s", new System.String[] { edbstring.Units.edbstring.IntToString(1) }), 0, 0);
        }
        
        protected internal virtual void MaxColumnLengthError()
        {
            this.ValidateError(edbstring.Units.edbstring.FormatString("The size is above the maximum of %s", new System.String[] { edbstring.Units.edbstring.IntToString(512) }), 0, 0);
        }
        
        protected internal virtual void MinColumnScaleError()
        {
            this.ValidateError(edbstring.Units.edbstring.FormatString("The scale is below the minimum of %s", new System.String[] { edbstring.Units.edbstring.IntToString(0) }), 0, 0);
        }
        
        protected internal virtual void MaxColumnScaleError()
        {
            this.ValidateError(edbstring.Units.edbstring.FormatString("The scale is above the maximum of %s", new System.String[] { edbstring.Units.edbstring.IntToString(4) }), 0, 0);
        }
        
        protected internal virtual void InvalidIdentityTypeError()
        {
            this.ValidateError(edbstring.Units.edbstring.FormatString("The data type %s is invalid for an identity column", new System.String[] { edbtypefunc.Units.edbtypefunc.DataTypeToString(this.FDataType, this.FSubType) }), 0, 0);
        }
        
        protected internal virtual void InvalidIdentityDefaultError()
        {
            this.ValidateError("Default expressions cannot be specified for identity columns", 0, 0);
        }
        
        protected internal virtual void InvalidIdentityRestartError()
        {
            this.ValidateError("Only identity columns can have their sequence restarted", 0, 0);
        }
        
        protected internal virtual void InvalidBlobCompressionError()
        {
            this.ValidateError(edbstring.Units.edbstring.FormatString("The compression %s is invalid", new System.String[] { edbstring.Units.edbstring.IntToString(this.FBlobCompression) }), 0, 0);
        }
        
        protected internal virtual void InvalidGeneratedTypeError()
        {
            this.ValidateError("Identity columns cannot be also generated columns", 0, 0);
        }
        
        protected internal virtual void InvalidGeneratedDefaultError()
        {
            this.ValidateError("Default expressions cannot be specified for generated columns", 0, 0);
        }
        
        /// <summary>
        /// Token.Position is used as an index into the owning column list, so the token must carry
        /// the position of a sibling column in that list.
        /// </summary>
        protected internal void ColumnFound(edbexpr.TEDBExprToken Token)
        {
            this.FReferencedColumns.Add((this.Parent as edbconfig.TEDBColumns)[Token.Position]);
        }
        
        protected internal void FunctionFound(edbexpr.TEDBExprToken Token)
        {
            this.FReferencesFunctions = true;
        }
        
        protected internal override void ResetReferences()
        {
            this.FReferencesFunctions = false;
            this.FReferencedColumns.Clear();
        }
        
        /// <summary>
        /// Recomputes OriginUnique and OriginKey from the constraints of the table that stores the
        /// origin column. Both flags stay false when that table is not a base table.
        /// </summary>
        protected internal void SetOriginConstraintInfo()
        {
            this.FOriginUnique = false;
            this.FOriginKey = false;
            edbconfig.TEDBColumn OriginColumn = this.OriginColumn;
            // If this column has no Origin, OriginColumn is the column itself, so its own table's
            // constraints are examined.
            edbconfig.TEDBVirtualTable VirtualTable = (OriginColumn.Parent.Parent as edbconfig.TEDBVirtualTable);
            if (VirtualTable is edbconfig.TEDBBaseTable)
            {
                edbconfig.TEDBBaseTable BaseTable = (VirtualTable as edbconfig.TEDBBaseTable);
                int constraintsTo = BaseTable.Constraints.Count;
                for (int Index = 0; Index < constraintsTo; Index++)
                {
                    edbconfig.TEDBConstraint BaseConstraint = BaseTable.Constraints[Index];
                    int ConstraintType = BaseConstraint.ConstraintType;
                    // Only constraints of type 1 or 3 are considered. The first such constraint,
                    // in list order, that contains the origin column decides the result: OriginKey
                    // becomes true, and OriginUnique becomes true only if that constraint has
                    // exactly one column. For example, a two-column constraint gives OriginKey
                    // true and OriginUnique false.
                    if (ConstraintType == 1 || ConstraintType == 3)
                    {
                        int columnsTo = BaseConstraint.ConstraintColumns.Count;
                        for (int ColumnIndex = 0; ColumnIndex < columnsTo; ColumnIndex++)
                        {
                            if (BaseConstraint.ConstraintColumns[ColumnIndex].Column.ID == OriginColumn.ID)
                            {
                                this.FOriginUnique = (BaseConstraint.ConstraintColumns.Count == 1);
                                this.FOriginKey = true;
                                return;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Only this constructor creates the owned generation, computed and default expressions and
        /// the referenced-column list, each tied to OwnerCatalog. IncrementValue starts at 1, while
        /// SeedValue and the type codes start at 0.
        /// </summary>
        public TEDBColumn(edbconfig.TEDBConfig OwnerConfig, edbconfig.TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
            this.FDataType = 0;
            this.FSubType = 0;
            this.FGenerateExpr = new edbconfig.TEDBGeneratedColumnExpr(this);
            this.FGenerateExpr.Catalog = OwnerCatalog;
            this.FIncrementValue = 1;
            this.FComputeExpr = new edbconfig.TEDBComputedColumnExpr(this);
            this.FComputeExpr.Catalog = OwnerCatalog;
            this.FReferencedColumns = new edbconfig.TEDBSelectedColumns(OwnerConfig, OwnerCatalog);
            this.FDefaultExpr = new edbconfig.TEDBDefaultColumnExpr(this);
            this.FDefaultExpr.Catalog = OwnerCatalog;
        }
        
        /// <summary>
        /// Each owned object is passed by reference to FreeAndNil as an Object, and the returned
        /// reference is cast back into its field. Disposed_ makes any later call do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!this.Disposed_)
            {
                System.Object cast_obj1 = this.FDefaultExpr;
                edbcommon.Units.edbcommon.FreeAndNil(ref cast_obj1);
                this.FDefaultExpr = cast_obj1 as edbconfig.TEDBDefaultColumnExpr;
                System.Object cast_obj2 = this.FReferencedColumns;
                edbcommon.Units.edbcommon.FreeAndNil(ref cast_obj2);
                this.FReferencedColumns = cast_obj2 as edbconfig.TEDBSelectedColumns;
                System.Object cast_obj3 = this.FComputeExpr;
                edbcommon.Units.edbcommon.FreeAndNil(ref cast_obj3);
                this.FComputeExpr = cast_obj3 as edbconfig.TEDBComputedColumnExpr;
                System.Object cast_obj4 = this.FGenerateExpr;
                edbcommon.Units.edbcommon.FreeAndNil(ref cast_obj4);
                this.FGenerateExpr = cast_obj4 as edbconfig.TEDBGeneratedColumnExpr;
                this.Disposed_ = true;
            }
        }
        
        #region Properties
        /// <summary>
        /// Every property in this region is marked Browsable(false), which hides it from
        /// component-model property grids. Settable properties that have a Set method delegate to
        /// it, so the change checks and Modified marking live there.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        
        public int RowOffset
        {
            get
            {
                int result = this.FRowOffset;
                return result;
            }
            
            set
            {
                this.FRowOffset = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int DataType
        {
            get
            {
                int result = this.FDataType;
                return result;
            }
            
            set
            {
                this.SetDataType(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int SubType
        {
            get
            {
                int result = this.FSubType;
                return result;
            }
            
            set
            {
                this.SetSubType(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public System.String DataTypeName
        {
            get
            {
                System.String result = this.GetDataTypeName();
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int Length
        {
            get
            {
                int result = this.FLength;
                return result;
            }
            
            set
            {
                this.SetLength(value);
            }
        }
        
        /// <summary>
        /// Read-only because Size is derived. To change it, set DataType, SubType or Length.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Size
        {
            get
            {
                int result = this.FSize;
                return result;
            }
        }
        
        /// <summary>
        /// Calculated on every read from the current DataType and Size; nothing is cached.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int RowsetSize
        {
            get
            {
                int result = this.GetRowsetSize();
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int IndexSize
        {
            get
            {
                int result = this.GetIndexSize();
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int Scale
        {
            get
            {
                int result = this.FScale;
                return result;
            }
            
            set
            {
                this.SetScale(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int Collation
        {
            get
            {
                int result = this.FCollation;
                return result;
            }
            
            set
            {
                this.SetCollation(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool IgnoreCase
        {
            get
            {
                bool result = this.GetIgnoreCase();
                return result;
            }
            
            set
            {
                this.SetIgnoreCase(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool IgnoreAccent
        {
            get
            {
                bool result = this.GetIgnoreAccent();
                return result;
            }
            
            set
            {
                this.SetIgnoreAccent(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool IgnoreKana
        {
            get
            {
                bool result = this.GetIgnoreKana();
                return result;
            }
            
            set
            {
                this.SetIgnoreKana(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool IgnoreWidth
        {
            get
            {
                bool result = this.GetIgnoreWidth();
                return result;
            }
            
            set
            {
                this.SetIgnoreWidth(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool Required
        {
            get
            {
                bool result = this.FRequired;
                return result;
            }
            
            set
            {
                this.SetRequired(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool Generated
        {
            get
            {
                bool result = this.FGenerated;
                return result;
            }
            
            set
            {
                this.SetGenerated(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public edbconfig.TEDBGeneratedColumnExpr GenerateExpr
        {
            get
            {
                edbconfig.TEDBGeneratedColumnExpr result = this.FGenerateExpr;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool Identity
        {
            get
            {
                bool result = this.FIdentity;
                return result;
            }
            
            set
            {
                this.SetIdentity(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool DefaultIdentity
        {
            get
            {
                bool result = this.FDefaultIdentity;
                return result;
            }
            
            set
            {
                this.SetDefaultIdentity(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int SeedValue
        {
            get
            {
                int result = this.FSeedValue;
                return result;
            }
            
            set
            {
                this.SetSeedValue(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int IncrementValue
        {
            get
            {
                int result = this.FIncrementValue;
                return result;
            }
            
            set
            {
                this.SetIncrementValue(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool Computed
        {
            get
            {
                bool result = this.FComputed;
                return result;
            }
            
            set
            {
                this.SetComputed(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public edbconfig.TEDBComputedColumnExpr ComputeExpr
        {
            get
            {
                edbconfig.TEDBComputedColumnExpr result = this.FComputeExpr;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool ReferencesFunctions
        {
            get
            {
                bool result = this.FReferencesFunctions;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public edbconfig.TEDBSelectedColumns ReferencedColumns
        {
            get
            {
                edbconfig.TEDBSelectedColumns result = this.FReferencedColumns;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool Defaulted
        {
            get
            {
                bool result = this.FDefaulted;
                return result;
            }
            
            set
            {
                this.SetDefaulted(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public edbconfig.TEDBDefaultColumnExpr DefaultExpr
        {
            get
            {
                edbconfig.TEDBDefaultColumnExpr result = this.FDefaultExpr;
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int BlobCompression
        {
            get
            {
                int result = this.FBlobCompression;
                return result;
            }
            
            set
            {
                this.SetBlobCompression(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public System.String Origin
        {
            get
            {
                System.String result = this.FOrigin;
                return result;
            }
            
            [param: System.Runtime.InteropServices.In]
            set
            {
                this.SetOrigin(value);
            }
        }
        
        /// <summary>
        /// OriginUnique and OriginKey are normally filled by SetOriginConstraintInfo. Their setters
        /// store the value directly and do not mark Modified.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool OriginUnique
        {
            get
            {
                bool result = this.FOriginUnique;
                return result;
            }
            
            set
            {
                this.FOriginUnique = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool OriginKey
        {
            get
            {
                bool result = this.FOriginKey;
                return result;
            }
            
            set
            {
                this.FOriginKey = value;
            }
        }
        
        /// <summary>
        /// BaseColumn and OriginColumn walk the Origin chain again on every read. They can resolve
        /// to objects in other databases or schemas, and they return this column when Origin is
        /// empty.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public edbconfig.TEDBColumn BaseColumn
        {
            get
            {
                edbconfig.TEDBColumn result = this.GetBaseColumn();
                return result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public edbconfig.TEDBColumn OriginColumn
        {
            get
            {
                edbconfig.TEDBColumn result = this.GetOriginColumn();
                return result;
            }
        }
        
        /// <summary>
        /// OriginPosition and OldPosition are plain storage. They are not saved, loaded, compared
        /// or copied by Assign.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int OriginPosition
        {
            get
            {
                int result = this.FOriginPosition;
                return result;
            }
            
            set
            {
                this.FOriginPosition = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int OldPosition
        {
            get
            {
                int result = this.FOldPosition;
                return result;
            }
            
            set
            {
                this.FOldPosition = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool AlterRestartIdentity
        {
            get
            {
                bool result = this.FAlterRestartIdentity;
                return result;
            }
            
            set
            {
                this.SetAlterRestartIdentity(value);
            }
        }
        #endregion
        
        /// <summary>
        /// Copies fields straight into the backing fields, so the Set methods, their helpers and
        /// Modified marking are bypassed. The expressions and the referenced-column list are copied
        /// through their own Assign. The position fields, RowOffset's siblings OriginPosition and
        /// OldPosition, and AlterRestartIdentity are not copied.
        /// </summary>
        public override void Assign(edbconfig.TEDBConfigObject FromObject)
        {
            base.Assign(FromObject);
            if (FromObject is edbconfig.TEDBColumn)
            {
                this.FRowOffset = (FromObject as edbconfig.TEDBColumn).FRowOffset;
                this.FDataType = (FromObject as edbconfig.TEDBColumn).FDataType;
                this.FSubType = (FromObject as edbconfig.TEDBColumn).FSubType;
                this.FLength = (FromObject as edbconfig.TEDBColumn).FLength;
                this.FSize = (FromObject as edbconfig.TEDBColumn).FSize;
                this.FScale = (FromObject as edbconfig.TEDBColumn).FScale;
                this.FCollation = (FromObject as edbconfig.TEDBColumn).FCollation;
                this.FRequired = (FromObject as edbconfig.TEDBColumn).FRequired;
                this.FGenerated = (FromObject as edbconfig.TEDBColumn).FGenerated;
                this.FGenerateExpr.Assign((edbexpr.TEDBExpr)(FromObject as edbconfig.TEDBColumn).FGenerateExpr);
                this.FIdentity = (FromObject as edbconfig.TEDBColumn).FIdentity;
                this.FDefaultIdentity = (FromObject as edbconfig.TEDBColumn).FDefaultIdentity;
                this.FSeedValue = (FromObject as edbconfig.TEDBColumn).FSeedValue;
                this.FIncrementValue = (FromObject as edbconfig.TEDBColumn).FIncrementValue;
                this.FComputed = (FromObject as edbconfig.TEDBColumn).FComputed;
                this.FComputeExpr.Assign((edbexpr.TEDBExpr)(FromObject as edbconfig.TEDBColumn).FComputeExpr);
                this.FReferencesFunctions = (FromObject as edbconfig.TEDBColumn).FReferencesFunctions;
                this.FReferencedColumns.Assign((edbconfig.TEDBConfigObject)(FromObject as edbconfig.TEDBColumn).FReferencedColumns);
                this.FDefaulted = (FromObject as edbconfig.TEDBColumn).FDefaulted;
                this.FDefaultExpr.Assign((edbexpr.TEDBExpr)(FromObject as edbconfig.TEDBColumn).FDefaultExpr);
                this.FBlobCompression = (FromObject as edbconfig.TEDBColumn).FBlobCompression;
                this.FOrigin = (FromObject as edbconfig.TEDBColumn).FOrigin;
                this.FOriginUnique = (FromObject as edbconfig.TEDBColumn).FOriginUnique;
                this.FOriginKey = (FromObject as edbconfig.TEDBColumn).FOriginKey;
            }
            // Runs even when FromObject is not a column, so the owning base table's constraint
            // collations are refreshed after any Assign.
            this.UpdateConstraintCollations();
        }
        
        /// <summary>
        /// Returns false as soon as the base comparison fails. Otherwise it compares type, size,
        /// collation, required, generated, identity, computed, default and compression settings,
        /// plus the three expressions. RowOffset, Origin, the origin flags and the reference state
        /// are not compared.
        /// </summary>
        public override bool Compare(edbconfig.TEDBConfigObject ObjectToCompare)
        {
            bool result = base.Compare(ObjectToCompare);
            if (result && ObjectToCompare is edbconfig.TEDBColumn)
            {
                if (this.FDataType != (ObjectToCompare as edbconfig.TEDBColumn).FDataType || this.FSubType != (ObjectToCompare as edbconfig.TEDBColumn).FSubType || this.FLength != (ObjectToCompare as edbconfig.TEDBColumn).FLength || this.FSize != (ObjectToCompare as edbconfig.TEDBColumn).FSize || this.FScale != (ObjectToCompare as edbconfig.TEDBColumn).FScale || this.FCollation != (ObjectToCompare as edbconfig.TEDBColumn).FCollation || this.FRequired != (ObjectToCompare as edbconfig.TEDBColumn).FRequired || this.FGenerated != (ObjectToCompare as edbconfig.TEDBColumn).FGenerated || !this.FGenerateExpr.Compare((edbexpr.TEDBExpr)(ObjectToCompare as edbconfig.TEDBColumn).FGenerateExpr) || this.FIdentity != (ObjectToCompare as edbconfig.TEDBColumn).FIdentity || this.FDefaultIdentity != (ObjectToCompare as edbconfig.TEDBColumn).FDefaultIdentity || this.FSeedValue != (ObjectToCompare as edbconfig.TEDBColumn).FSeedValue || this.FIncrementValue != (ObjectToCompare as edbconfig.TEDBColumn).FIncrementValue || this.FComputed != (ObjectToCompare as edbconfig.TEDBColumn).FComputed || !this.FComputeExpr.Compare((edbexpr.TEDBExpr)(ObjectToCompare as edbconfig.TEDBColumn).FComputeExpr) || this.FDefaulted != (ObjectToCompare as edbconfig.TEDBColumn).FDefaulted || !this.FDefaultExpr.Compare((edbexpr.TEDBExpr)(ObjectToCompare as edbconfig.TEDBColumn).FDefaultExpr) || this.FBlobCompression != (ObjectToCompare as edbconfig.TEDBColumn).FBlobCompression)
                {
                    result = false;
                }
            }
            return result;
        }
        
        /// <summary>
        /// The field order written here must match Load exactly, or every later field will be
        /// misread. Expression bodies are written only when their flag is true, so Load reads each
        /// flag first to decide whether a body follows.
        /// </summary>
        public override void Save(edbcommon.TEDBMemoryStream Stream)
        {
            base.Save(Stream);
            Stream.WriteInteger(this.FDataType);
            Stream.WriteInteger(this.FSubType);
            Stream.WriteInteger(this.FLength);
            Stream.WriteInteger(this.FSize);
            Stream.WriteInteger(this.FScale);
            Stream.WriteInteger(this.FCollation);
            Stream.WriteBoolean(this.FRequired);
            // The Generated flag and its expression are written only when the owning list's
            // CatalogVersion is above 1.0. At exactly 1.0 the stream goes straight from Required
            // to Identity.
            if ((this.Parent as edbconfig.TEDBColumns).CatalogVersion > (Borland.Delphi.Currency)1.0d)
            {
                Stream.WriteBoolean(this.FGenerated);
                if (this.FGenerated)
                {
                    ((edbexpr.TEDBCompiledExpr)this.FGenerateExpr).Save(Stream);
                }
            }
            Stream.WriteBoolean(this.FIdentity);
            Stream.WriteBoolean(this.FDefaultIdentity);
            Stream.WriteInteger(this.FSeedValue);
            Stream.WriteInteger(this.FIncrementValue);
            Stream.WriteBoolean(this.FComputed);
            if (this.FComputed)
            {
                ((edbexpr.TEDBCompiledExpr)this.FComputeExpr).Save(Stream);
            }
            Stream.WriteBoolean(this.FDefaulted);
            if (this.FDefaulted)
            {
                ((edbexpr.TEDBCompiledExpr)this.FDefaultExpr).Save(Stream);
            }
            Stream.WriteInteger(this.FBlobCompression);
            Stream.WriteString(this.FOrigin, 0, false);
            // The two origin constraint flags exist only from CatalogVersion 1.07 on. At 1.06 the
            // record ends after Origin.
            if ((this.Parent as edbconfig.TEDBColumns).CatalogVersion >= (Borland.Delphi.Currency)1.07)
            {
                Stream.WriteBoolean(this.FOriginUnique);
                Stream.WriteBoolean(this.FOriginKey);
            }
        }
        
        /// <summary>
        /// Reads the fields back in the same order and under the same version gates as Save. The
        /// Parent must already be a TEDBColumns with the right CatalogVersion before this is
        /// called. When a gate is not met, the affected fields keep their current values.
        /// </summary>
        public override void Load(edbcommon.TEDBMemoryStream Stream)
        {
            base.Load(Stream);
            this.FDataType = Stream.ReadInteger();
            this.FSubType = Stream.ReadInteger();
            this.FLength = Stream.ReadInteger();
            this.FSize = Stream.ReadInteger();
            this.FScale = Stream.ReadInteger();
            this.FCollation = Stream.ReadInteger();
            this.FRequired = Stream.ReadBoolean();
            if ((this.Parent as edbconfig.TEDBColumns).CatalogVersion > (Borland.Delphi.Currency)1.0d)
            {
                this.FGenerated = Stream.ReadBoolean();
                if (this.FGenerated)
                {
                    ((edbexpr.TEDBCompiledExpr)this.FGenerateExpr).Load(Stream);
                }
            }
            this.FIdentity = Stream.ReadBoolean();
            this.FDefaultIdentity = Stream.ReadBoolean();
            this.FSeedValue = Stream.ReadInteger();
            this.FIncrementValue = Stream.ReadInteger();
            this.FComputed = Stream.ReadBoolean();
            if (this.FComputed)
            {
                ((edbexpr.TEDBCompiledExpr)this.FComputeExpr).Load(Stream);
            }
            this.FDefaulted = Stream.ReadBoolean();
            if (this.FDefaulted)
            {
                ((edbexpr.TEDBCompiledExpr)this.FDefaultExpr).Load(Stream);
            }
            this.FBlobCompression = Stream.ReadInteger();
            Stream.ReadString(ref this.FOrigin, false);
            if ((this.Parent as edbconfig.TEDBColumns).CatalogVersion >= (Borland.Delphi.Currency)1.07)
            {
                this.FOriginUnique = Stream.ReadBoolean();
                this.FOriginKey = Stream.ReadBoolean();
            }
        }
        
        /// <summary>
        /// Runs every check rather than stopping at the first failure, so a column can produce more
        /// than one ValidateError call. For example, data type 3 with BlobCompression 12 fails the
        /// compression range check, and data type 6 with BlobCompression 1 fails the nonzero check.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            if (this.FDataType == 0)
            {
                this.InvalidColumnTypeError();
            }
            // Length must be 1 to 512 for data types 1 and 2, and scale must be 0 to 4 for data
            // type 9. Other types have no length or scale check here.
            switch (this.FDataType)
            {
                case 1:
                case 2:
                {
                    if (this.FLength < 1)
                    {
                        this.MinColumnLengthError();
                    }
                    if (this.FLength > 512)
                    {
                        this.MaxColumnLengthError();
                    }
                    break;
                }
                case 9:
                {
                    if (this.FScale < 0)
                    {
                        this.MinColumnScaleError();
                    }
                    if (this.FScale > 4)
                    {
                        this.MaxColumnScaleError();
                    }
                    break;
                }
            }
            if (this.FDataType == 3)
            {
                if (this.FBlobCompression < 0 || this.FBlobCompression > 9)
                {
                    this.InvalidBlobCompressionError();
                }
            }
            else
            {
                if (this.FBlobCompression != 0)
                {
                    this.InvalidBlobCompressionError();
                }
            }
            // Identity is allowed only on data type 6 and only without a default expression. A
            // generated column may be neither an identity column nor defaulted.
            if (this.FIdentity)
            {
                if (this.FDataType != 6)
                {
                    this.InvalidIdentityTypeError();
                }
                if (this.FDefaulted)
                {
                    this.InvalidIdentityDefaultError();
                }
            }
            if (this.FGenerated)
            {
                if (this.FIdentity)
                {
                    this.InvalidGeneratedTypeError();
                }
                if (this.FDefaulted)
                {
                    this.InvalidGeneratedDefaultError();
                }
            }
        }
        
        /// <summary>
        /// Clears the reference state, then recompiles the generation and computed expressions. The
        /// referenced-column list is sorted by ID and stripped of duplicates after those two, and
        /// only then is the default expression recompiled.
        /// </summary>
        public override void Compile()
        {
            this.FReferencesFunctions = false;
            this.FReferencedColumns.Clear();
            if (this.FGenerated)
            {
                this.FGenerateExpr.Recompile();
            }
            if (this.FComputed)
            {
                this.FComputeExpr.Recompile();
            }
            edbconfig.TEDBSelectedColumns SelectedColumns = this.FReferencedColumns;
            SelectedColumns.SortByID();
            SelectedColumns.RemoveDuplicates();
            if (this.FDefaulted)
            {
                this.FDefaultExpr.Recompile();
            }
        }
        
        public override void Decompile()
        {
            this.FReferencesFunctions = false;
            this.FReferencedColumns.Clear();
            if (this.FGenerated)
            {
                this.FGenerateExpr.Decompile();
            }
            if (this.FComputed)
            {
                this.FComputeExpr.Decompile();
            }
            if (this.FDefaulted)
            {
                this.FDefaultExpr.Decompile();
            }
        }
        
        /// <summary>
        /// A column named __RowID, as judged by SameString, is rejected as a reserved system name.
        /// </summary>
        public override void CheckSystemObject()
        {
            if (edbstring.Units.edbstring.SameString(this.Name, "__RowID"))
            {
                this.SystemObjectError();
            }
        }
        
        /// <summary>
        /// Only the virtual tables of this catalog's default schema are searched. The first object
        /// that refers to this column is passed to DependencyError.
        /// </summary>
        public override void CheckDependencies()
        {
            edbconfig.TEDBSchema Schema = this.Catalog.DefaultSchema;
            edbconfig.TEDBConfigObject DependencyObject = default(edbconfig.TEDBConfigObject);
            if (Schema.VirtualTables.ReferencesObject(this, ref DependencyObject))
            {
                this.DependencyError(DependencyObject);
            }
        }
        
        /// <summary>
        /// Returns true when any of type, subtype, length, size, collation, Required, Generated,
        /// Computed or BlobCompression differs from OldColumn. Scale, identity settings, Defaulted
        /// and the expression texts do not affect the result.
        /// </summary>
        public bool CheckAlterCopy(edbconfig.TEDBColumn OldColumn)
        {
            bool result = false;
            if (this.FDataType != OldColumn.FDataType || this.FSubType != OldColumn.FSubType || this.FLength != OldColumn.FLength || this.FSize != OldColumn.FSize || this.FCollation != OldColumn.FCollation || this.FRequired != OldColumn.FRequired || this.FGenerated != OldColumn.FGenerated || this.FComputed != OldColumn.FComputed || this.FBlobCompression != OldColumn.FBlobCompression)
            {
                result = true;
            }
            return result;
        }
        
        
        /// <summary>
        /// Runs the static constructor of edbconfig.Units.edbconfig before this type is first used,
        /// so that class's static setup is done first.
        /// </summary>
        static TEDBColumn()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
        }
        
        /// <summary>
        /// This constructor and the parameterless one only call the base constructor, so the owned
        /// expressions and the referenced-column list stay unassigned.
        /// </summary>
        public TEDBColumn(edbconfig.TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
        }
        
        public TEDBColumn() : base()
        {
        }
    }
}
