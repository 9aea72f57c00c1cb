namespace Evberel.TelriTia.Data.Engine {
    using Evberel.TelriTia.Data.Engine.Units;

    using Microsoft.Win32;

    using System;
    using System.ComponentModel;
    using System.Data.Common;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Policy;


    /// <summary>
    /// Collection of the indexes of a table.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBIndexes : TEDBCatalogObjects {
        internal TEDBIndex GetIndex(int Index) {
            TEDBIndex fn; // index object
#line 4177 "edbconfig.pas"
            // "as" yields null when the object at this position is not a TEDBIndex.
            fn = Objects[Index] as TEDBIndex;
#line 4178 "edbconfig.pas"
            TEDBIndex result = fn;
#line 4179 "edbconfig.pas"
            return result;
#line 4178 "edbconfig.pas"
        }

        /// <summary>
        /// Returns the string name of the Type.
        ///
        /// This function is typically used for error messages related to the
        /// configuration objects.
        /// </summary>
        protected internal override string GetTypeName() {
            string result;
#line 4144 "edbconfig.pas"
            result = "index";
#line 4146 "edbconfig.pas"
            return result;
#line 4146 "edbconfig.pas"
        }

        /// <summary>
        /// Returns a TEDBConfigObject filled to defaults.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject() {
            TEDBConfigObject result;
#line 4183 "edbconfig.pas"
            result = new TEDBIndex(Config, Catalog);
#line 4185 "edbconfig.pas"
            return result;
#line 4185 "edbconfig.pas"
        }

        /// <summary>
        /// Returns the maximum number of objects permitted by the Parent.
        /// </summary>
        protected internal override int MaximumObjectsAllowed() {
            int result;
#line 4152 "edbconfig.pas"
            // A table can hold at most 512 indexes.
            result = 512;
#line 4154 "edbconfig.pas"
            return result;
#line 4154 "edbconfig.pas"
        }

        /// <summary>
        /// Reference to the Parent's Columns.
        /// </summary>
        protected internal virtual TEDBColumns GetColumns() {
            TEDBColumns result;
#line 4158 "edbconfig.pas"
            // Parent must be a TEDBVirtualTable, otherwise the cast throws.
            result = ((TEDBVirtualTable)Parent).Columns;
#line 4160 "edbconfig.pas"
            return result;
#line 4160 "edbconfig.pas"
        }

        /// <summary>
        /// Reference to the Parent's Columns.
        /// </summary>
        [Browsable(false)]
        public TEDBColumns Columns {
            get {
                TEDBColumns result = GetColumns();
                return result;
            }
        }

        /// <summary>
        /// Indexed access to the Collection.
        /// </summary>
        [Browsable(false)]
        [IndexerName("IndexObject")]
        public TEDBIndex this[int Index] {
            get {
                TEDBIndex result = GetIndex(Index);
                return result;
            }
        }

        /// <summary>
        /// Returns the index number corrsponding to the token for a row or atom.
        /// Of all matching indexes the one with the smallest key is chosen; -1 if none matches.
        /// </summary>
        public int GetIndexNumberForToken(TEDBExprToken Token) {
            int result; // best index found
            int indexNumber; // index to search
            int bestKeySize; // best size so far
            int columnNumber; // column to search in index
            int lastIndex; // biggest to search to
            bool matched; // index match flag
            int lastColumn; // last column to compare
            string columnName; // column referenced by the token
            // -1 stands both for "nothing found" and for "no best size yet".
            result = -1;
            bestKeySize = -1;
            lastIndex = Count - 1;
            if (Token.TokenType == TEDBTokenType.ttROWVALUE) {
                // rowvalue
                for (indexNumber = 0; indexNumber <= lastIndex; indexNumber++) {
                    // Text indexes are skipped, and the index needs at least as many columns as
                    // the row value has arguments. The arguments are matched in order against the
                    // leading index columns.
                    if (this[indexNumber].IndexType != TEDBIndexType.itText && this[indexNumber].IndexColumns.Count >= Token.NumArguments) {
                        matched = true;
                        lastColumn = Token.NumArguments - 1;
                        for (columnNumber = 0; columnNumber <= lastColumn; columnNumber++) {
                            // The origin name, when present, takes precedence over the token's own
                            // name.
                            if (!String.IsNullOrEmpty(Token.ArgumentTokens[columnNumber].OriginName))
                                columnName = Token.ArgumentTokens[columnNumber].OriginName;
                            else
                                columnName = Token.ArgumentTokens[columnNumber].Name;
                            // The collation only has to agree for character columns. Other data
                            // types match on name and direction alone.
                            if (this[indexNumber].IndexColumns[columnNumber].Collation == Token.ArgumentTokens[columnNumber].Collation || this[indexNumber].IndexColumns[columnNumber].SourceColumn.DataType != EDBDataType.dtString) {
                                // Every compared column must sort in the same direction as the
                                // first index column. An index with mixed ascending and descending
                                // columns is never chosen for a row value.
                                if (this[indexNumber].IndexColumns[columnNumber].Descending == this[indexNumber].IndexColumns[0].Descending) {
                                    if (!edbstring.SameString(this[indexNumber].IndexColumns[columnNumber].SourceColumn.Name, columnName)) {
                                        matched = false;
                                        break;
                                    }
                                } else {
                                    matched = false;
                                    break;
                                }
                            } else {
                                matched = false;
                                break;
                            }
                        }
                        if (matched) {
                            // The comparison is strict less-than, so among matches with equal key
                            // size the earliest index wins.
                            if (bestKeySize == -1 || this[indexNumber].IndexColumns.KeySize < bestKeySize) {
                                bestKeySize = this[indexNumber].IndexColumns.KeySize;
                                result = indexNumber;
                            }
                        }
                    }
                }
            } else {
                // atom
                if (!String.IsNullOrEmpty(Token.OriginName))
                    columnName = Token.OriginName;
                else
                    columnName = Token.Name;
                for (indexNumber = 0; indexNumber <= lastIndex; indexNumber++) {
                    if (this[indexNumber].IndexType != TEDBIndexType.itText) {
                        // For a single value only the first index column is examined, and its sort
                        // direction does not matter. IndexColumns[0] is read for every non-text
                        // index, so each one must have at least one column.
                        if (this[indexNumber].IndexColumns[0].Collation == Token.Collation || this[indexNumber].IndexColumns[0].SourceColumn.DataType != EDBDataType.dtString) {
                            if (edbstring.SameString(this[indexNumber].IndexColumns[0].SourceColumn.Name, columnName)) {
                                if (bestKeySize == -1 || this[indexNumber].IndexColumns.KeySize < bestKeySize) {
                                    bestKeySize = this[indexNumber].IndexColumns.KeySize;
                                    result = indexNumber;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the index number for the text index specified.
        /// </summary>
        public int GetTextIndexNumberForToken(TEDBExprToken Token) {
            int result; // the text index found
            int indexNumber; // index to search
            int columnNumber; // column to search in index
            int lastIndex; // biggest to search to
            bool matched; // index match flag
            int collation; // the collation found
            int lastColumn; // last column to compare
            result = -1;
            lastIndex = Count - 1;
            if (Token.TokenType == TEDBTokenType.ttROWVALUE) {
                // row value
                for (indexNumber = 0; indexNumber <= lastIndex; indexNumber++) {
                    if (this[indexNumber].IndexType == TEDBIndexType.itText && this[indexNumber].IndexColumns.Count >= Token.NumArguments) {
                        matched = true;
                        lastColumn = Token.NumArguments - 1;
                        for (columnNumber = 0; columnNumber <= lastColumn; columnNumber++) {
                            collation = this[indexNumber].IndexColumns[columnNumber].Collation;
                            // A default collation of a text index carries the locale flag that
                            // SetSourceColumn adds. That flag is cleared on this local copy before
                            // comparing, and the stored collation is left unchanged. A collation
                            // set explicitly is compared as it is.
                            if (collation != Token.ArgumentTokens[columnNumber].Collation && this[indexNumber].IndexColumns[columnNumber].DefaultCollation) {
                                // ignore the locale flag of a default collation
                                edbenv.ClearLocaleFlag(ref collation, 20);
                            }
                            if (collation == Token.ArgumentTokens[columnNumber].Collation) {
                                // Only the argument's Name is compared here; OriginName is not
                                // consulted.
                                if (!edbstring.SameString(this[indexNumber].IndexColumns[columnNumber].SourceColumn.Name, Token.ArgumentTokens[columnNumber].Name)) {
                                    matched = false;
                                    break;
                                }
                            } else {
                                matched = false;
                                break;
                            }
                        }
                        // Unlike GetIndexNumberForToken, this returns the first matching text
                        // index, not the one with the smallest key.
                        if (matched) {
                            result = indexNumber;
                            break;
                        }
                    }
                }
            } else {
                // atom
                for (indexNumber = 0; indexNumber <= lastIndex; indexNumber++) {
                    if (this[indexNumber].IndexType == TEDBIndexType.itText) {
                        collation = this[indexNumber].IndexColumns[0].Collation;
                        // This is the same locale-flag handling as for row values, applied to the
                        // first index column only.
                        if (collation != Token.Collation && this[indexNumber].IndexColumns[0].DefaultCollation) {
                            // ignore the locale flag of a default collation
                            edbenv.ClearLocaleFlag(ref collation, 20);
                        }
                        // Collation and name must both match on the first column; later columns
                        // are not looked at.
                        if (collation == Token.Collation && edbstring.SameString(this[indexNumber].IndexColumns[0].SourceColumn.Name, Token.Name)) {
                            result = indexNumber;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the index number for the specified Index Type.
        /// </summary>
        public int GetIndexNumberForType(int IndexType) {
            int result; // the first index of this type
            int indexNumber; // index to search
            int lastIndex; // biggest to search to
            int firstIndex; // smallest to search to
            result = -1;
            firstIndex = 0;
            lastIndex = Count - 1;
            indexNumber = firstIndex;
            // The guard keeps an empty collection out of the loop, so it returns -1. lastIndex is
            // then moved one past the end so the do-while stops after testing the last index.
            if (lastIndex >= indexNumber) {
                lastIndex++;
                do {
                    if (this[indexNumber].IndexType == IndexType) {
                        result = indexNumber;
                        break;
                    }
                    indexNumber++;
                } while (indexNumber!=lastIndex);
            }
            return result;
        }

        static TEDBIndexes() {
            // Forces the edbconfig class constructor to run before this type is used.
            RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
        }

        /// <summary>
        /// Creates an instance of TEDBIndexes.
        /// </summary>
        public TEDBIndexes(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            : base(OwnerConfig, OwnerCatalog) {
        }

        /// <summary>
        /// Creates an instance of TEDBIndexes.
        /// </summary>
        public TEDBIndexes(TEDBConfig OwnerConfig)
            : base(OwnerConfig) {
        }

        /// <summary>
        /// Creates an instance of TEDBIndexes.
        /// </summary>
        public TEDBIndexes() {
        }

        /// <summary>
        /// Class reference for TEDBIndexes, which also builds the catalog table of indexes.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class Meta : TEDBCatalogObjects.eg {
            public static TEDBIndexes.Meta Instance;

            /// <summary>
            /// Creates a class of type TEDBIndexes.Meta.
            /// </summary>
            public Meta() {
                FInstanceTypeHandle = typeof(TEDBIndexes).TypeHandle;
                FClassParent = TEDBCatalogObjects.eg.aaw;
            }

            static Meta() {
                // Instance is set before the TEDBIndexes class constructor is forced to run.
                Instance = new TEDBIndexes.Meta();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexes).TypeHandle);
            }

            /// <summary>
            /// Returns the name of the table as used in TelriTia.
            /// </summary>
            public override string GetTableName() {
                string result;
#line 4193 "edbconfig.pas"
                result = "Indexes";
#line 4195 "edbconfig.pas"
                return result;
#line 4195 "edbconfig.pas"
            }

            /// <summary>
            /// Builds a table for this collection class.  The table (which must have been
            /// created prior to calling this method) will be built according to the columns
            /// required for this collection class.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
                // The BLOB block size depends on the catalog's character set, while the buffer
                // limits below are fixed.
                TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;
                // setup table columns
                TEDBColumn tableNameColumn;
#line 4204 "edbconfig.pas"
                tableNameColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4205 "edbconfig.pas"
                tableNameColumn.Name = "TableName";
                tableNameColumn.DataType = EDBDataType.dtString;
                tableNameColumn.Length = 40;
                tableNameColumn.IgnoreCase = true;
#line 4207 "edbconfig.pas"
                TableToUse.Columns.Add(tableNameColumn);
                TEDBColumn nameColumn;
#line 4208 "edbconfig.pas"
                nameColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4209 "edbconfig.pas"
                nameColumn.Name = "Name";
                nameColumn.DataType = EDBDataType.dtString;
                nameColumn.Length = 40;
                nameColumn.IgnoreCase = true;
#line 4211 "edbconfig.pas"
                TableToUse.Columns.Add(nameColumn);
                TEDBColumn descriptionColumn;
#line 4212 "edbconfig.pas"
                descriptionColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4213 "edbconfig.pas"
                descriptionColumn.Name = "Description";
                descriptionColumn.DataType = EDBDataType.dtBlob;
                descriptionColumn.SubType = TEDBDataSubType.stClob;
#line 4215 "edbconfig.pas"
                TableToUse.Columns.Add(descriptionColumn);
                TEDBColumn typeColumn;
#line 4216 "edbconfig.pas"
                typeColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4217 "edbconfig.pas"
                typeColumn.Name = "Type";
                typeColumn.DataType = EDBDataType.dtString;
                typeColumn.Length = 15;
                typeColumn.IgnoreCase = true;
#line 4219 "edbconfig.pas"
                TableToUse.Columns.Add(typeColumn);
                TEDBColumn ownerConstraintColumn;
#line 4220 "edbconfig.pas"
                ownerConstraintColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4221 "edbconfig.pas"
                ownerConstraintColumn.Name = "OwnerConstraint";
                ownerConstraintColumn.DataType = EDBDataType.dtString;
                ownerConstraintColumn.Length = 40;
                ownerConstraintColumn.IgnoreCase = true;
#line 4223 "edbconfig.pas"
                TableToUse.Columns.Add(ownerConstraintColumn);
                TEDBColumn indexedWordLengthColumn;
#line 4224 "edbconfig.pas"
                indexedWordLengthColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4225 "edbconfig.pas"
                indexedWordLengthColumn.Name = "IndexedWordLength";
                indexedWordLengthColumn.DataType = EDBDataType.dtInt32;
#line 4226 "edbconfig.pas"
                TableToUse.Columns.Add(indexedWordLengthColumn);
                TEDBColumn filterTypeColumn;
#line 4227 "edbconfig.pas"
                filterTypeColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4228 "edbconfig.pas"
                filterTypeColumn.Name = "FilterTypeColumn";
                filterTypeColumn.DataType = EDBDataType.dtString;
                filterTypeColumn.Length = 40;
                filterTypeColumn.IgnoreCase = true;
#line 4230 "edbconfig.pas"
                TableToUse.Columns.Add(filterTypeColumn);
                TEDBColumn wordGeneratorColumn;
#line 4231 "edbconfig.pas"
                wordGeneratorColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4232 "edbconfig.pas"
                wordGeneratorColumn.Name = "WordGenerator";
                wordGeneratorColumn.DataType = EDBDataType.dtString;
                wordGeneratorColumn.Length = 40;
                wordGeneratorColumn.IgnoreCase = true;
#line 4234 "edbconfig.pas"
                TableToUse.Columns.Add(wordGeneratorColumn);
                TEDBColumn createSQLColumn;
#line 4235 "edbconfig.pas"
                createSQLColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4236 "edbconfig.pas"
                createSQLColumn.Name = "CreateSQL";
                createSQLColumn.DataType = EDBDataType.dtBlob;
                createSQLColumn.SubType = TEDBDataSubType.stClob;
                createSQLColumn.IgnoreCase = true;
#line 4238 "edbconfig.pas"
                TableToUse.Columns.Add(createSQLColumn);
                TEDBColumn dropSQLColumn;
#line 4239 "edbconfig.pas"
                dropSQLColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4240 "edbconfig.pas"
                dropSQLColumn.Name = "DropSQL";
                dropSQLColumn.DataType = EDBDataType.dtBlob;
                dropSQLColumn.SubType = TEDBDataSubType.stClob;
                dropSQLColumn.IgnoreCase = true;
#line 4242 "edbconfig.pas"
                TableToUse.Columns.Add(dropSQLColumn);
                // the table name index
                TEDBIndex tableNameIndex;
#line 4245 "edbconfig.pas"
                tableNameIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
#line 4246 "edbconfig.pas"
                tableNameIndex.Name = "TableName";
                tableNameIndex.IndexType = TEDBIndexType.itNormal;
                TEDBIndexColumn tableNameIndexColumn;
#line 4248 "edbconfig.pas"
                tableNameIndexColumn = tableNameIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
#line 4249 "edbconfig.pas"
                // Columns[1], [2] and [4] are used as the TableName, Name and Type columns in the
                // order they are added above. Adding or reordering columns shifts which column
                // each index covers.
                tableNameIndexColumn.SourceColumn = TableToUse.Columns[1];
#line 4250 "edbconfig.pas"
                tableNameIndex.IndexColumns.Add(tableNameIndexColumn);
#line 4252 "edbconfig.pas"
                TableToUse.Indexes.Add(tableNameIndex);
                // the name index
                TEDBIndex nameIndex;
#line 4255 "edbconfig.pas"
                nameIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
#line 4256 "edbconfig.pas"
                nameIndex.Name = "Name";
                nameIndex.IndexType = TEDBIndexType.itNormal;
                TEDBIndexColumn nameIndexColumn;
#line 4258 "edbconfig.pas"
                nameIndexColumn = nameIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
#line 4259 "edbconfig.pas"
                nameIndexColumn.SourceColumn = TableToUse.Columns[2];
#line 4260 "edbconfig.pas"
                nameIndex.IndexColumns.Add(nameIndexColumn);
#line 4262 "edbconfig.pas"
                TableToUse.Indexes.Add(nameIndex);
                // the type index
                TEDBIndex typeIndex;
#line 4265 "edbconfig.pas"
                typeIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
#line 4266 "edbconfig.pas"
                typeIndex.Name = "Type";
                typeIndex.IndexType = TEDBIndexType.itNormal;
                TEDBIndexColumn typeIndexColumn;
#line 4268 "edbconfig.pas"
                typeIndexColumn = typeIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
#line 4269 "edbconfig.pas"
                typeIndexColumn.SourceColumn = TableToUse.Columns[4];
#line 4270 "edbconfig.pas"
                typeIndex.IndexColumns.Add(typeIndexColumn);
#line 4272 "edbconfig.pas"
                TableToUse.Indexes.Add(typeIndex);
#line 4274 "edbconfig.pas"
            }

            /// <summary>
            /// Creates an instance of TEDBIndexes for the given configuration and catalog.
            /// </summary>
            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result;
#line 4161 "edbconfig.pas"
                result = new TEDBIndexes(OwnerConfig, OwnerCatalog);
#line 4163 "edbconfig.pas"
                return result;
#line 4163 "edbconfig.pas"
            }

            /// <summary>
            /// Creates an instance of TEDBIndexes for the given configuration.
            /// </summary>
            public override object xg(TEDBConfig OwnerConfig) {
                object result;
#line 4167 "edbconfig.pas"
                result = new TEDBIndexes(OwnerConfig);
#line 4169 "edbconfig.pas"
                return result;
#line 4169 "edbconfig.pas"
            }

            public virtual object xg() {
                object result;
#line 4173 "edbconfig.pas"
                result = new TEDBIndexes();
#line 4175 "edbconfig.pas"
                return result;
#line 4175 "edbconfig.pas"
            }
        }

        /// <summary>
        /// The class reference above under the short name and shared instance that the classes
        /// derived from it use.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class fr : TEDBIndexes.Meta {
            public static TEDBIndexes.fr ach;

            static fr() {
                ach = new TEDBIndexes.fr();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexes).TypeHandle);
            }
        }
    }

    /// <summary>
    /// Collection of the columns of an index.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBIndexColumns : TEDBCatalogObjects {
        // these values are no longer persistent.
        // key size
        internal int FKeySize;
        // required page size
        internal int FRequiredPageSize;
        /// <summary>
        /// Calculates the size of the key for this index, which determines the number of
        /// entries that can be stored in the index.
        /// </summary>
        internal void CalculateKeySize() {
            // A collection that has no parent index is sized like a normal index.
            if (Parent == null || ((TEDBIndex)Parent).IndexType != TEDBIndexType.itText) {
                FKeySize = 0;
                int columnNumber;
                int lastColumn;
                columnNumber = 0;
                lastColumn = Count - 1;
                // The guard keeps an empty list out of the loop. lastColumn is then moved one past
                // the end so the do-while stops after the last column.
                if (lastColumn >= columnNumber) {
                    lastColumn++;
                    do {
                        // The key is the sum of the IndexSize of every source column, so an empty
                        // list leaves the key size at 0. Each access goes through SourceColumn, so
                        // every column ID must resolve through the parent chain.
                        FKeySize += this[columnNumber].SourceColumn.IndexSize;
                        columnNumber++;
                    } while (columnNumber!=lastColumn);
                }
            } else {
                // Text indexes ignore the column sizes. Their key is 3 plus the word length times
                // the character size of the configured character set. With a word length of 30 and
                // a character size of 2, the key size is 63.
                FKeySize = 3 + ((TEDBIndex)Parent).TextWordLength * edbstring.CharSize(ConfigCharacterSet);
            }
        }

        /// <summary>
        /// Calculates the size of a page that would fit in this index, which is
        /// determined by the key size.
        /// </summary>
        internal void CalculateRequiredPageSize() {
            // C# binds + tighter than <<, so the shift applies to the whole sum and the value
            // handed to BlockOffset is 11 + (FKeySize + 10) * 4. For a key size of 20 that is 11 +
            // 30 * 4 = 131 before BlockOffset is applied with 8. Putting parentheses around "8 <<
            // 2" would change every page size.
            FRequiredPageSize = edbcommon.BlockOffset(11 + (FKeySize + 2 + 8 << 2), 8);
        }

        /// <summary>
        /// Sets the key size and causes the recalculation of affected variables.
        /// </summary>
        internal void SetKeySize(int Value) {
            // Only a changed value recalculates the page size. Assigning the current key size
            // again keeps whatever page size is already there.
            if (Value != FKeySize) {
                FKeySize = Value;
                CalculateRequiredPageSize();
            }
        }

        /// <summary>
        /// Retrieves the index column at the specified position in the list.
        /// </summary>
        internal TEDBIndexColumn GetIndexColumn(int Index) {
            TEDBIndexColumn result;
#line 4699 "edbconfig.pas"
            result = Objects[Index] as TEDBIndexColumn;
#line 4700 "edbconfig.pas"
            return result;
#line 4699 "edbconfig.pas"
        }

        internal void SetupKeyInformation() {
#line 4704 "edbconfig.pas"
            // The key size must be computed first, because the page size is derived from FKeySize.
            CalculateKeySize();
            CalculateRequiredPageSize();
#line 4705 "edbconfig.pas"
        }

        /// <summary>
        /// Returns the string name of the Type.
        ///
        /// This function is typically used for error messages related to the
        /// configuration objects.
        /// </summary>
        protected internal override string GetTypeName() {
            string result;
#line 4547 "edbconfig.pas"
            result = "index column";
#line 4549 "edbconfig.pas"
            return result;
#line 4549 "edbconfig.pas"
        }

        /// <summary>
        /// Returns a TEDBConfigObject filled to defaults.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject() {
            TEDBConfigObject result;
#line 4721 "edbconfig.pas"
            result = new TEDBIndexColumn(Config, Catalog);
#line 4723 "edbconfig.pas"
            return result;
#line 4723 "edbconfig.pas"
        }

        /// <summary>
        /// Checks for duplicate objects, return false if the objects are not permitted to
        /// duplicate each other.
        /// </summary>
        protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject) {
            bool result;
#line 4690 "edbconfig.pas"
            result = false;
#line 4692 "edbconfig.pas"
            return result;
#line 4692 "edbconfig.pas"
        }

        /// <summary>
        /// Overridable method called by various procedures when the collection has been
        /// completely loaded.
        /// </summary>
        protected internal override void ObjectsChanged() {
            // Any change to the list recomputes the key and page size.
            SetupKeyInformation();
        }

        /// <summary>
        /// Indexed access to the Collection.
        /// </summary>
        [System.ComponentModel.Browsable(false), IndexerName("IndexColumn")]
        public TEDBIndexColumn this[int Index] {
            get {
                TEDBIndexColumn result = GetIndexColumn(Index);
                return result;
            }
        }

        /// <summary>
        /// Size of a key in this index.
        ///
        /// This value is calculated automatically setting the column list for the index.
        ///
        /// It can be set manually if used with the RequiredPagesize property.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int KeySize {
            get {
                int result = FKeySize;
                return result;
            }
            set {
                SetKeySize(value);
            }
        }

        /// <summary>
        /// Size of a page in this index.
        ///
        /// This value is calculated automatically setting the column list for the index.
        ///
        /// It can be set manually if used with the KeySize property.
        ///
        /// Note! This value is not persistent.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int RequiredPageSize {
            get {
                int result = FRequiredPageSize;
                return result;
            }
        }

        /// <summary>
        /// Virtual method for validating the object before committing it to the
        /// collection.
        ///
        /// This method should raise an error if the object doesn't validate.
        /// </summary>
        public override void Validate() {
#line 4540 "edbconfig.pas"
            base.Validate();
#line 4541 "edbconfig.pas"
            // The sizes are recomputed so that the validated column list is reflected in the key
            // and page size.
            SetupKeyInformation();
#line 4541 "edbconfig.pas"
        }

        public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences) {
#line 4532 "edbconfig.pas"
            base.Assign(FromObject, CopyReferences);
            if (FromObject is TEDBIndexColumns) {
                // The key and page sizes are not persisted, so Assign copies them directly instead
                // of recalculating.
                FKeySize = ((TEDBIndexColumns)FromObject).FKeySize;
                FRequiredPageSize = ((TEDBIndexColumns)FromObject).FRequiredPageSize;
            }
#line 4535 "edbconfig.pas"
        }

        public override void Load(TEDBMemoryStream Stream) {
#line 4521 "edbconfig.pas"
            base.Load(Stream);
#line 4523 "edbconfig.pas"
            // The sizes are not in the stream. They are rebuilt only after base.Load has read the
            // columns they are derived from.
            SetupKeyInformation();
#line 4523 "edbconfig.pas"
        }

        /// <summary>
        /// Returns character that separates list elements when creating the SQL for this
        /// object.
        /// </summary>
        public override string GetCreateSQLSeparator() {
            string result;
#line 4555 "edbconfig.pas"
            result = ", ";
#line 4557 "edbconfig.pas"
            return result;
#line 4557 "edbconfig.pas"
        }

        static TEDBIndexColumns() {
            RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
        }

        /// <summary>
        /// Creates an instance of TEDBIndexColumns.
        /// </summary>
        public TEDBIndexColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            : base(OwnerConfig, OwnerCatalog) {
        }

        /// <summary>
        /// Creates an instance of TEDBIndexColumns.
        /// </summary>
        public TEDBIndexColumns(TEDBConfig OwnerConfig)
            : base(OwnerConfig) {
        }

        /// <summary>
        /// Creates an instance of TEDBIndexColumns.
        /// </summary>
        public TEDBIndexColumns() {
        }

        /// <summary>
        /// Class reference for TEDBIndexColumns, which also builds the catalog table of
        /// index columns.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class Meta : TEDBCatalogObjects.eg {
            public static TEDBIndexColumns.Meta Instance;

            /// <summary>
            /// Creates a class of type TEDBIndexColumns.Meta.
            /// </summary>
            public Meta() {
                FInstanceTypeHandle = typeof(TEDBIndexColumns).TypeHandle;
                FClassParent = TEDBCatalogObjects.eg.aaw;
            }

            static Meta() {
                Instance = new TEDBIndexColumns.Meta();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexColumns).TypeHandle);
            }

            /// <summary>
            /// Returns the name of the table as used in TelriTia.
            /// </summary>
            public override string GetTableName() {
                string result;
#line 4777 "edbconfig.pas"
                result = "IndexColumns";
#line 4779 "edbconfig.pas"
                return result;
#line 4779 "edbconfig.pas"
            }

            /// <summary>
            /// Builds a table for this collection class.  The table (which must have been
            /// created prior to calling this method) will be built according to the columns
            /// required for this collection class.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
                // As for the index table, the BLOB block size follows the catalog's character set
                // and the buffer limits are fixed.
                TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;
                // setup table columns
                TEDBColumn tableNameColumn;
#line 4788 "edbconfig.pas"
                tableNameColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4789 "edbconfig.pas"
                tableNameColumn.Name = "TableName";
                tableNameColumn.DataType = EDBDataType.dtString;
                tableNameColumn.Length = 40;
                tableNameColumn.IgnoreCase = true;
#line 4791 "edbconfig.pas"
                TableToUse.Columns.Add(tableNameColumn);
                TEDBColumn indexNameColumn;
#line 4792 "edbconfig.pas"
                indexNameColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4793 "edbconfig.pas"
                indexNameColumn.Name = "IndexName";
                indexNameColumn.DataType = EDBDataType.dtString;
                indexNameColumn.Length = 40;
                indexNameColumn.IgnoreCase = true;
#line 4795 "edbconfig.pas"
                TableToUse.Columns.Add(indexNameColumn);
                TEDBColumn columnNameColumn;
#line 4796 "edbconfig.pas"
                columnNameColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4797 "edbconfig.pas"
                columnNameColumn.Name = "ColumnName";
                columnNameColumn.DataType = EDBDataType.dtString;
                columnNameColumn.Length = 40;
                columnNameColumn.IgnoreCase = true;
#line 4799 "edbconfig.pas"
                TableToUse.Columns.Add(columnNameColumn);
                TEDBColumn descendingColumn;
#line 4800 "edbconfig.pas"
                descendingColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4801 "edbconfig.pas"
                descendingColumn.Name = "Descending";
                descendingColumn.DataType = EDBDataType.dtBoolean;
#line 4802 "edbconfig.pas"
                TableToUse.Columns.Add(descendingColumn);
                TEDBColumn collationColumn;
#line 4803 "edbconfig.pas"
                collationColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4804 "edbconfig.pas"
                collationColumn.Name = "Collation";
                collationColumn.DataType = EDBDataType.dtString;
                collationColumn.Length = 40;
                collationColumn.IgnoreCase = true;
#line 4806 "edbconfig.pas"
                TableToUse.Columns.Add(collationColumn);
                TEDBColumn ordinalPosColumn;
#line 4807 "edbconfig.pas"
                ordinalPosColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
#line 4808 "edbconfig.pas"
                ordinalPosColumn.Name = "OrdinalPos";
                ordinalPosColumn.DataType = EDBDataType.dtInt32;
#line 4809 "edbconfig.pas"
                TableToUse.Columns.Add(ordinalPosColumn);
                // the table name index (this is not a unique index)
                TEDBIndex tableNameIndex;
#line 4811 "edbconfig.pas"
                tableNameIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
#line 4812 "edbconfig.pas"
                tableNameIndex.Name = "TableName";
                // This is a normal index, not a unique one, because many rows share the same table
                // name.
                tableNameIndex.IndexType = TEDBIndexType.itNormal;
                TEDBIndexColumn tableNameIndexColumn;
#line 4813 "edbconfig.pas"
                tableNameIndexColumn = tableNameIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
#line 4814 "edbconfig.pas"
                // Columns[1], [2] and [3] are used as the TableName, IndexName and ColumnName
                // columns in the order they are added above. Reordering the adds changes what each
                // index covers.
                tableNameIndexColumn.SourceColumn = TableToUse.Columns[1];
#line 4815 "edbconfig.pas"
                tableNameIndex.IndexColumns.Add(tableNameIndexColumn);
#line 4817 "edbconfig.pas"
                TableToUse.Indexes.Add(tableNameIndex);
                // the index name index (this is not a unique index)
                TEDBIndex indexNameIndex;
#line 4820 "edbconfig.pas"
                indexNameIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
#line 4821 "edbconfig.pas"
                indexNameIndex.Name = "IndexName";
                indexNameIndex.IndexType = TEDBIndexType.itNormal;
                TEDBIndexColumn indexNameIndexColumn;
#line 4822 "edbconfig.pas"
                indexNameIndexColumn = indexNameIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
#line 4823 "edbconfig.pas"
                indexNameIndexColumn.SourceColumn = TableToUse.Columns[2];
#line 4824 "edbconfig.pas"
                indexNameIndex.IndexColumns.Add(indexNameIndexColumn);
#line 4826 "edbconfig.pas"
                TableToUse.Indexes.Add(indexNameIndex);
                // the column name index (this is not a unique index)
                TEDBIndex columnNameIndex;
#line 4829 "edbconfig.pas"
                columnNameIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
#line 4830 "edbconfig.pas"
                columnNameIndex.Name = "ColumnName";
                columnNameIndex.IndexType = TEDBIndexType.itNormal;
                TEDBIndexColumn columnNameIndexColumn;
#line 4831 "edbconfig.pas"
                columnNameIndexColumn = columnNameIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
#line 4832 "edbconfig.pas"
                columnNameIndexColumn.SourceColumn = TableToUse.Columns[3];
#line 4833 "edbconfig.pas"
                columnNameIndex.IndexColumns.Add(columnNameIndexColumn);
#line 4835 "edbconfig.pas"
                TableToUse.Indexes.Add(columnNameIndex);
#line 4837 "edbconfig.pas"
            }

            /// <summary>
            /// Creates an instance of TEDBIndexColumns for the given configuration and catalog.
            /// </summary>
            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result;
#line 4698 "edbconfig.pas"
                result = new TEDBIndexColumns(OwnerConfig, OwnerCatalog);
#line 4700 "edbconfig.pas"
                return result;
#line 4700 "edbconfig.pas"
            }

            /// <summary>
            /// Creates an instance of TEDBIndexColumns for the given configuration.
            /// </summary>
            public override object xg(TEDBConfig OwnerConfig) {
                object result;
#line 4704 "edbconfig.pas"
                result = new TEDBIndexColumns(OwnerConfig);
#line 4706 "edbconfig.pas"
                return result;
#line 4706 "edbconfig.pas"
            }

            public virtual object xg() {
                object result;
#line 4710 "edbconfig.pas"
                result = new TEDBIndexColumns();
#line 4712 "edbconfig.pas"
                return result;
#line 4712 "edbconfig.pas"
            }
        }

        /// <summary>
        /// The class reference above under the short name and shared instance that the classes
        /// derived from it use.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class fp : TEDBIndexColumns.Meta {
            public static TEDBIndexColumns.fp acf;

            static fp() {
                acf = new TEDBIndexColumns.fp();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexColumns).TypeHandle);
            }
        }
    }

    /// <summary>
    /// A column of an index, with its collation and sort order.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBIndexColumn : TEDBCatalogObject {
        // source column
        internal TEDBColumn FSourceColumn;
        internal int FSourceColumnID;
        // collation fields
        internal int FCollation;
        internal bool FDefaultCollation;
        // descending field
        internal bool FDescending;
        /// <summary>
        /// Causes the setting of the source column and the default searching parameters.
        /// </summary>
        internal void SetSourceColumn(TEDBColumn Value) {
            FSourceColumn = Value;
            // Collation and DefaultCollation are reset only when the column ID changes, so
            // assigning the same column again keeps a collation set through SetCollation. The
            // cached reference is refreshed either way. Value must not be null.
            if (FSourceColumn.ID != FSourceColumnID) {
                FSourceColumnID = FSourceColumn.ID;
                // Columns that are neither character columns nor memo BLOBs keep their previous
                // FCollation here.
                if (FSourceColumn.DataType == EDBDataType.dtString
                        || (FSourceColumn.DataType == EDBDataType.dtBlob
                           && FSourceColumn.SubType == TEDBDataSubType.stClob)) {
                    FCollation = FSourceColumn.Collation;
                    // Parent is the index column list and its Parent the index, so this column
                    // must already belong to an index's column list. Text indexes get locale flag
                    // 20 set on the copied collation.
                    if (((TEDBIndex)Parent.Parent).IndexType == TEDBIndexType.itText) {
                        edbenv.SetLocaleFlag(ref FCollation, 20);
                    }
                }
                FDefaultCollation = true;
                Modified = true;
            }
        }

        /// <summary>
        /// Causes the update of the Descending flag.
        /// </summary>
        internal void SetDescending(bool Value) {
            if (Value != FDescending) {
                FDescending = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Causes the setting of the collation value
        /// </summary>
        internal void SetCollation(int Value) {
            if (Value != FCollation) {
                // The new collation is ignored for columns other than character columns and memo
                // BLOBs. FSourceColumn is read directly rather than through the lazy getter, so
                // the source column must already be assigned or resolved.
                if (FSourceColumn.DataType == EDBDataType.dtString || (FSourceColumn.DataType == EDBDataType.dtBlob && FSourceColumn.SubType == TEDBDataSubType.stClob)) {
                    FCollation = Value;
                    // Clearing DefaultCollation stops ResetCollation from following later changes
                    // to the column's collation. It also makes GetTextIndexNumberForToken compare
                    // this value without clearing its locale flag.
                    FDefaultCollation = false;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// ID of the source column for this index.
        ///
        /// This property is for internal use only.
        /// </summary>
        protected internal int SourceColumnID {
            get {
                int result = FSourceColumnID;
                return result;
            }
        }

        /// <summary>
        /// Retrieves the name of the source column.
        /// </summary>
        protected internal override string GetName() {
            string result;
#line 4665 "edbconfig.pas"
            // Index columns have no name of their own, since GetNameRequired returns false. The
            // source column's name is used instead, or an empty string while no column resolves.
            if (SourceColumn != null)
                result = SourceColumn.Name;
            else
                result = "";
#line 4669 "edbconfig.pas"
            return result;
#line 4665 "edbconfig.pas"
        }

        /// <summary>
        /// Returns the name of this TEDBCatalogObject for use in displaying, etc.
        /// </summary>
        protected internal override string GetTypeName() {
            string result;
#line 4678 "edbconfig.pas"
            result = "index column";
#line 4680 "edbconfig.pas"
            return result;
#line 4680 "edbconfig.pas"
        }

        protected internal override bool GetNameRequired() {
            bool result;
#line 4684 "edbconfig.pas"
            result = false;
#line 4686 "edbconfig.pas"
            return result;
#line 4684 "edbconfig.pas"
        }

        /// <summary>
        /// Retrieves the source column from the column collection, if needed.
        /// </summary>
        protected internal virtual TEDBColumn GetSourceColumn() {
            if (FSourceColumn == null) {
                // The column is looked up by ID in the table's columns, reached through the column
                // list, the index and the index collection. It is then cached until
                // ResetReferences clears it.
                FSourceColumn = ((TEDBIndexes)Parent.Parent.Parent).Columns.FindByID(FSourceColumnID, true) as TEDBColumn;
            }
            TEDBColumn result = FSourceColumn;
            return result;
        }

        protected internal virtual void BlobColumnError() {
#line 4694 "edbconfig.pas"
            ValidateError("BLOB columns cannot be included in a non-text index", 0, 0);
#line 4695 "edbconfig.pas"
        }

        protected internal virtual void NonCharColumnError() {
#line 4697 "edbconfig.pas"
            ValidateError("Columns that are not CHAR, VARCHAR, or CLOB columns cannot be included in a text index", 0, 0);
#line 4698 "edbconfig.pas"
        }

        protected internal override void ResetReferences() {
#line 4673 "edbconfig.pas"
            base.ResetReferences();
#line 4675 "edbconfig.pas"
            // Only the cached object is dropped. FSourceColumnID stays, so the next SourceColumn
            // access resolves the column again.
            FSourceColumn = null;
#line 4675 "edbconfig.pas"
        }

        protected internal override TEDBConfigObject GetDependencyParentObject() {
            TEDBConfigObject result;
#line 4712 "edbconfig.pas"
            // Dependencies are reported against the owning index's dependency parent.
            result = Parent.Parent.DependencyParentObject;
#line 4714 "edbconfig.pas"
            return result;
#line 4714 "edbconfig.pas"
        }

        protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject) {
#line 4705 "edbconfig.pas"
            // Hidden indexes register no dependency. What gets recorded on the column is the
            // owning index, not this index column.
            if (!Parent.Parent.Hidden) {
                if (TargetObject is TEDBColumn && FSourceColumnID == TargetObject.ID) {
                    TargetObject.Dependencies.Add(Parent.Parent);
                }
            }
#line 4710 "edbconfig.pas"
        }

        protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID) {
#line 4692 "edbconfig.pas"
            if (TargetObject is TEDBColumn) {
                if (FSourceColumnID == TargetObject.ID) {
                    // Only the ID is remapped. A cached FSourceColumn is kept until
                    // ResetReferences clears it.
                    FSourceColumnID = NewID;
                }
            }
#line 4701 "edbconfig.pas"
        }

        /// <summary>
        /// Source column for this index column, only the ID is persistent.
        /// </summary>
        [Browsable(false)]
        public TEDBColumn SourceColumn {
            get {
                TEDBColumn result = GetSourceColumn();
                return result;
            }
            set {
                SetSourceColumn(value);
            }
        }

        /// <summary>
        /// Boolean flag indicating whether or not the index will be descending.
        /// </summary>
        [Browsable(false)]
        public bool Descending {
            get {
                bool result = FDescending;
                return result;
            }
            set {
                SetDescending(value);
            }
        }

        /// <summary>
        /// Collation index corresponding to the TelriTia's internal collations.
        /// </summary>
        [Browsable(false)]
        public int Collation {
            get {
                int result = FCollation;
                return result;
            }
            set {
                SetCollation(value);
            }
        }

        /// <summary>
        /// Whether the collation was taken over from the source column.
        /// </summary>
        [Browsable(false)]
        public bool DefaultCollation {
            get {
                bool result = FDefaultCollation;
                return result;
            }
        }

        /// <summary>
        /// Assigns values from another TEDBConfigObject of the same type to Self.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences) {
#line 4626 "edbconfig.pas"
            base.Assign(FromObject, CopyReferences);
            if (FromObject is TEDBIndexColumn) {
                // Only the ID is copied, not the cached column reference. The copy therefore
                // resolves its source column through its own parent chain.
                FSourceColumnID = ((TEDBIndexColumn)FromObject).FSourceColumnID;
                FCollation = ((TEDBIndexColumn)FromObject).FCollation;
                FDefaultCollation = ((TEDBIndexColumn)FromObject).FDefaultCollation;
                FDescending = ((TEDBIndexColumn)FromObject).FDescending;
            }
#line 4628 "edbconfig.pas"
        }

        /// <summary>
        /// Compares the object to another configuration object and returns if they are
        /// identical.
        /// </summary>
        public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] bool CompareID) {
            bool result;
#line 4610 "edbconfig.pas"
            result = false;
#line 4611 "edbconfig.pas"
            if (ObjectToCompare is TEDBIndexColumn) {
                result = true;
                // With CompareID false, the source columns are compared by name through
                // SameString, so index columns that refer to equally named columns with different
                // IDs can compare equal. Collation, DefaultCollation and Descending must match in
                // both modes.
                if ((CompareID && FSourceColumnID != ((TEDBIndexColumn)ObjectToCompare).FSourceColumnID) || (!CompareID && !edbstring.SameString(SourceColumn.Name, ((TEDBIndexColumn)ObjectToCompare).SourceColumn.Name)) || FCollation != ((TEDBIndexColumn)ObjectToCompare).FCollation || FDefaultCollation != ((TEDBIndexColumn)ObjectToCompare).FDefaultCollation || FDescending != ((TEDBIndexColumn)ObjectToCompare).FDescending) {
                    result = false;
                }
            }
#line 4619 "edbconfig.pas"
            return result;
#line 4619 "edbconfig.pas"
        }

        /// <summary>
        /// Virtual method for saving the object to a TEDBMemoryStream.
        ///
        /// With CRCOnly set only the name of the source column and the collation are
        /// written instead of the source column ID and the flags.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly) {
#line 4584 "edbconfig.pas"
            base.Save(Stream, CRCOnly);
#line 4585 "edbconfig.pas"
            // The CRC form writes the column name instead of its ID and leaves out both flags. Its
            // bytes depend on column names rather than IDs, and Load cannot read them back.
            if (CRCOnly) {
                Stream.WriteString(SourceColumn.Name, 0, false, 0);
                Stream.WriteInteger(FCollation);
            } else {
                Stream.WriteInteger(FSourceColumnID);
                Stream.WriteInteger(FCollation);
                Stream.WriteBoolean(FDefaultCollation);
                Stream.WriteBoolean(FDescending);
            }
#line 4590 "edbconfig.pas"
        }

        /// <summary>
        /// Causes the object to load itself from the TEDBMemoryStream.
        /// </summary>
        public override void Load(TEDBMemoryStream Stream) {
#line 4598 "edbconfig.pas"
            base.Load(Stream);
#line 4600 "edbconfig.pas"
            // Fields are read in the order the non-CRC branch of Save writes them: ID, collation,
            // default flag, descending flag.
            FSourceColumnID = Stream.ReadInteger();
            FCollation = Stream.ReadInteger();
            FDefaultCollation = Stream.ReadBoolean();
            FDescending = Stream.ReadBoolean();
#line 4603 "edbconfig.pas"
        }

        /// <summary>
        /// Virtual method for validating the object before committing it to the
        /// collection.
        ///
        /// This method should raise an error if the object doesn't validate.
        /// </summary>
        public override void Validate() {
#line 4650 "edbconfig.pas"
            // Non-text indexes reject every BLOB, memo included. Text indexes accept only
            // character columns and memo BLOBs.
            if (((TEDBIndex)Parent.Parent).IndexType != TEDBIndexType.itText) {
                if (SourceColumn.DataType == EDBDataType.dtBlob) {
                    BlobColumnError();
                }
            } else {
                if (SourceColumn.DataType != EDBDataType.dtString) {
                    if (SourceColumn.DataType != EDBDataType.dtBlob || SourceColumn.SubType != TEDBDataSubType.stClob) {
                        NonCharColumnError();
                    }
                }
            }
#line 4662 "edbconfig.pas"
        }

        public void ResetCollation(TEDBColumn ColumnToReset) {
#line 4733 "edbconfig.pas"
            // Only an index column that refers to ColumnToReset is touched.
            if (FSourceColumnID == ColumnToReset.ID) {
                if (ColumnToReset.DataType != EDBDataType.dtString) {
                    if (ColumnToReset.DataType != EDBDataType.dtBlob || ColumnToReset.SubType != TEDBDataSubType.stClob) {
                        // A column that no longer holds character data drops its collation to 0
                        // and goes back to default, even if a collation had been set explicitly.
                        FCollation = 0;
                        FDefaultCollation = true;
                        Modified = true;
                    } else if (FDefaultCollation) {
                        FCollation = ColumnToReset.Collation;
                        if (((TEDBIndex)Parent.Parent).IndexType == TEDBIndexType.itText) {
                            edbenv.SetLocaleFlag(ref FCollation, 20);
                        }
                    }
                } else if (FDefaultCollation) {
                    FCollation = ColumnToReset.Collation;
                    if (((TEDBIndex)Parent.Parent).IndexType == TEDBIndexType.itText) {
                        edbenv.SetLocaleFlag(ref FCollation, 20);
                    }
                }
            }
#line 4754 "edbconfig.pas"
        }

        /// <summary>
        /// Returns the SQL for this index column: the quoted column name, the collation
        /// for character columns and DESC for a descending column.
        /// </summary>
        public override string GetCreateSQL([DefaultParameterValue(true)] bool IncludeDependentObjects, [DefaultParameterValue(false)] bool DependentObjectsOnly, [DefaultParameterValue(false)] bool Restricted) {
            string result;
#line 4763 "edbconfig.pas"
            result = edbstring.QuotedString(SourceColumn.Name, '"');
#line 4764 "edbconfig.pas"
            // Only character columns and memo BLOBs get a COLLATE clause. A descending character
            // column therefore yields its quoted name, COLLATE with the quoted collation name,
            // then DESC.
            if (SourceColumn.DataType == EDBDataType.dtString || (SourceColumn.DataType == EDBDataType.dtBlob && SourceColumn.SubType == TEDBDataSubType.stClob)) {
                result = result + " COLLATE " + edbstring.QuotedString(Config.DoGetInformationCollationName(FCollation), '"');
            }
#line 4766 "edbconfig.pas"
            if (FDescending) {
                result += " DESC";
            }
#line 4769 "edbconfig.pas"
            return result;
#line 4769 "edbconfig.pas"
        }

        static TEDBIndexColumn() {
            RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
        }

        /// <summary>
        /// Creates an instance of TEDBIndexColumn.
        /// </summary>
        public TEDBIndexColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            : base(OwnerConfig, OwnerCatalog) {
        }

        /// <summary>
        /// Class reference for TEDBIndexColumn.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class Meta : TEDBCatalogObject.fc {
            public static TEDBIndexColumn.Meta Instance;

            /// <summary>
            /// Creates a class of type TEDBIndexColumn.Meta.
            /// </summary>
            public Meta() {
                FInstanceTypeHandle = typeof(TEDBIndexColumn).TypeHandle;
                FClassParent = TEDBCatalogObject.fc.abs;
            }

            static Meta() {
                Instance = new TEDBIndexColumn.Meta();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexColumn).TypeHandle);
            }

            /// <summary>
            /// Creates an instance of TEDBIndexColumn for the given configuration and catalog.
            /// </summary>
            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result;
#line 4825 "edbconfig.pas"
                result = new TEDBIndexColumn(OwnerConfig, OwnerCatalog);
#line 4827 "edbconfig.pas"
                return result;
#line 4827 "edbconfig.pas"
            }
        }

        /// <summary>
        /// The class reference above under the short name and shared instance that the classes
        /// derived from it use.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class fq : TEDBIndexColumn.Meta {
            public static TEDBIndexColumn.fq acg;

            static fq() {
                acg = new TEDBIndexColumn.fq();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexColumn).TypeHandle);
            }
        }
    }
}
