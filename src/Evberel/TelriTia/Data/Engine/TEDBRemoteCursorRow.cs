/*
 * Writes a cursor row to a memory stream, then appends a trailer holding only the blob columns
 * whose values are modified. The trailer has the layout the local row's loader reads: a count,
 * then for each blob its column position, byte length and bytes. A nested metaclass keeps one
 * shared instance that builds rows of this type.
 */
using System;
using System.Runtime.InteropServices;
namespace Evberel.TelriTia.Data.Engine
    {
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
    public class TEDBRemoteCursorRow : TEDBCursorRow
        {
        internal void SaveBlobStreams(TEDBMemoryStream Stream)
            {
            int I;
            TEDBCursorRowValues LocalValues;
            TEDBRowValue RowValue;
            TEDBCursorRowValues CountedValues;
            int ModifiedCount = 0;
            CountedValues = Values;
            // This first pass only counts modified blobs, because the count must come before the
            // entries in the stream. The second loop must pick the same blobs in the same order.
            for (  I = ( 0 );  I <= CountedValues.Columns.BlobColumns.Count - 1;  I++ )
                {
                if (( CountedValues.Items[CountedValues.Columns.BlobColumns[I].Position] as TEDBRowValue ).Modified)
                    {
                    ModifiedCount++;
                    }

                }

            Stream.WriteInteger(ModifiedCount);

            LocalValues = Values;
            for (  I = ( 0 );  I <= LocalValues.Columns.BlobColumns.Count - 1;  I++ )
                {
                RowValue = LocalValues.Items[LocalValues.Columns.BlobColumns[I].Position] as TEDBRowValue;
                if (RowValue.Modified)
                    {
                    Stream.WriteInteger(LocalValues.Columns.BlobColumns[I].Position);
                    // The length is written as an int before the bytes, so the reader can check it
                    // against the bytes left in the stream.
                    Stream.WriteInteger((int)RowValue.BlobStream.Size);
                    RowValue.BlobStream.SaveToStream(Stream, 0);
                    }

                }

            }

        public override void Save(TEDBMemoryStream Stream)
            {
            base .Save(Stream);
            SaveBlobStreams(Stream);
            }

        /// <summary>
        /// Passes false for blobs to the base save and always appends the blob trailer itself,
        /// whatever the value of StreamModified.
        /// </summary>
        public virtual void Save(TEDBMemoryStream Stream, bool StreamModified)
            {
            base .Save(Stream, StreamModified, false);
            SaveBlobStreams(Stream);
            }

        static TEDBRemoteCursorRow()
            {
            }

        public TEDBRemoteCursorRow(TEDBCursor Owner)
            : base(Owner, true)
            {
            }

        #region Nested type: MetaClass

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaClass : TEDBCursorRow.MetaTEDBCursorRow
            {
            #region Metadata

            public static MetaClass Instance;

            public MetaClass()
                {
                FInstanceTypeHandle = typeof(TEDBRemoteCursorRow).TypeHandle;
                FClassParent = TEDBCursorRow.MetaTEDBCursorRow.Instance;
                }

            static MetaClass()
                {
                Instance = new MetaClass();
                }

            #endregion

            #region ClassComposite

            /// <summary>
            /// Returns a new remote row for Owner; CreateComputedColumns is not used.
            /// </summary>
            public override object xg(TEDBCursor Owner, bool CreateComputedColumns)
                {
                object result = new TEDBRemoteCursorRow(Owner);
                return result;
                }

            #endregion
            }

        #endregion
        }
    }
