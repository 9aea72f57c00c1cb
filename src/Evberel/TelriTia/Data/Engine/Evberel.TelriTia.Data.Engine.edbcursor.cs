/*
 * Defines two catalog column types that each point at a source column: a bookmark column inside a
 * bookmark column list, and a cursor column inside a cursor. Each finds its source column by ID
 * the first time it is asked for it and caches the result in a field. For cursor columns, only the
 * ID is copied, compared and stored in the stream, and ResetReferences drops the cached column so
 * the next read looks it up again. Each nested MetaClass records its type handle and parent and
 * builds new instances from a config and a catalog.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
    public class TEDBBookmarkColumn : TEDBIndexColumn
    {
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class MetaClass : TEDBIndexColumn.fq
        {
            public static TEDBBookmarkColumn.MetaClass Instance;

            public MetaClass()
            {
                // Ties this metaclass to TEDBBookmarkColumn so that instances it creates are of
                // that type.
                FInstanceTypeHandle = typeof(TEDBBookmarkColumn).TypeHandle;
                FClassParent = TEDBIndexColumn.fq.acg;
            }

            static MetaClass()
            {
                Instance = new TEDBBookmarkColumn.MetaClass();
                // Setting up the metaclass also forces the column class's static constructor to
                // run.
                RuntimeHelpers.RunClassConstructor(typeof(TEDBBookmarkColumn).TypeHandle);
            }

            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) => new TEDBBookmarkColumn(OwnerConfig, OwnerCatalog);
        }

        internal TEDBColumn FSourceColumn;

        protected internal override string GetTypeName()
        {
            string a = "bookmark column";
            return a;
        }

        protected internal override TEDBColumn GetSourceColumn()
        {
            if (FSourceColumn == null)
            {
                // Looks the column up by SourceColumnID in the parent list's Columns. If the found
                // object is not a TEDBColumn, the as cast yields null, nothing is cached, and the
                // next call searches again.
                FSourceColumn = (Parent as TEDBBookmarkColumns).Columns.FindByID(SourceColumnID, true) as TEDBColumn;
            }
            TEDBColumn a = FSourceColumn;
            return a;
        }

        public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences)
        {
            base.Assign(FromObject, CopyReferences);
            if (FromObject is TEDBIndexColumn)
            {
                // Takes the resolved column object from any index column, so reading SourceColumn
                // here may itself trigger that source's lookup.
                FSourceColumn = (FromObject as TEDBIndexColumn).SourceColumn;
            }
        }

        static TEDBBookmarkColumn()
        {
            // Makes sure the unit's static setup has run before this type is used.
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);
        }

        public TEDBBookmarkColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
        }
    }

    [TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
    public class TEDBCursorColumn : TEDBCatalogObject
    {
        [System.CLSCompliant(false)]
        [ComVisible(false)]
        public class MetaClass : TEDBCatalogObject.fc
        {
            public static TEDBCursorColumn.MetaClass Instance;

            public MetaClass()
            {
                FInstanceTypeHandle = typeof(TEDBCursorColumn).TypeHandle;
                FClassParent = TEDBCatalogObject.fc.abs;
            }

            static MetaClass()
            {
                Instance = new TEDBCursorColumn.MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorColumn).TypeHandle);
            }

            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) => new TEDBCursorColumn(OwnerConfig, OwnerCatalog);
        }

        internal int FSourceColumnID;
        internal TEDBColumn FSourceColumn;

        internal TEDBColumn GetSourceColumn()
        {
            if (FSourceColumn == null)
            {
                // Resolves the ID through the owning cursor's Columns, reached from the parent
                // TEDBCursorColumns. A null result is not cached and is retried on the next call.
                FSourceColumn = (Parent as TEDBCursorColumns).Cursor.Columns.FindByID(FSourceColumnID, true) as TEDBColumn;
            }
            TEDBColumn a = FSourceColumn;
            return a;
        }

        internal void SetSourceColumn(TEDBColumn Value)
        {
            FSourceColumn = Value;
            // Value must be non-null, because its ID is read here. The stored ID is kept in step
            // with the column, so later Save and Compare calls use the new ID.
            if (FSourceColumn.ID != FSourceColumnID)
            {
                FSourceColumnID = FSourceColumn.ID;
            }
        }

        protected internal override void ResetReferences()
        {
            // Only the cached object is cleared; FSourceColumnID stays, so the next
            // GetSourceColumn call finds the column again by that ID.
            FSourceColumn = null;
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBColumn SourceColumn
        {
            get => GetSourceColumn();
            set => SetSourceColumn(value);
        }

        public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences)
        {
            base.Assign(FromObject, CopyReferences);
            if (FromObject is TEDBCursorColumn)
            {
                // Only the ID is copied; the cached column object is left as it is.
                FSourceColumnID = (FromObject as TEDBCursorColumn).FSourceColumnID;
            }
        }

        public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] bool CompareID)
        {
            bool a = base.Compare(ObjectToCompare, CompareID);
            // The result stays true only when the base comparison passes and, for another cursor
            // column, both source IDs match. For example, IDs 4 and 7 give false.
            if (a && ObjectToCompare is TEDBCursorColumn && FSourceColumnID != (ObjectToCompare as TEDBCursorColumn).FSourceColumnID)
            {
                a = false;
            }
            return a;
        }

        public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly)
        {
            base.Save(Stream, CRCOnly);
            // The ID is written after the base data even when CRCOnly is true, so it counts toward
            // the checksum as well.
            Stream.WriteInteger(FSourceColumnID);
        }

        public override void Load(TEDBMemoryStream Stream)
        {
            base.Load(Stream);
            // Reads the ID in the same position Save wrote it, right after the base fields; the
            // cached column is not touched here.
            FSourceColumnID = Stream.ReadInteger();
        }

        static TEDBCursorColumn()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);
        }

        public TEDBCursorColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
        }
    }
}
