/*
 * Reads a cursor row from a memory stream, then fills its blob columns from a trailer that follows
 * the base row data. The trailer holds a count, then for each blob its column position, its byte
 * length and its bytes. Every field is checked against the row's blob columns and the unread bytes
 * before anything is copied. A nested metaclass keeps one shared instance whose factory method
 * builds rows of this type.
 */
using System;
using System.Runtime.InteropServices;
namespace Evberel.TelriTia.Data.Engine
    {
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBLocalCursorRow : TEDBCursorRow
        {
        /// <summary>
        /// Scans the row's blob columns one by one and returns true only when one sits at the given
        /// value position, so an integer read from the stream cannot select a non-blob value.
        /// </summary>
        private bool IsBlobColumnPosition(int Position)
            {
            int I;
            TEDBCursorRowValues LocalValues;
            LocalValues = Values;
            for (  I = ( 0 );  I <= LocalValues.Columns.BlobColumns.Count - 1;  I++ )
                {
                if (LocalValues.Columns.BlobColumns[I].Position == Position)
                    {
                    return true;
                    }
                }
            return false;
            }

        internal void LoadBlobStreams(TEDBMemoryStream Stream)
            {
            TEDBStaticRowValueBlobMemoryStream BlobStream;
            int BlobStreamSize;
            TEDBStaticRowValue RowValue;
            int Index;
            int TempValue;
            int EndValue;
            // The count may not exceed the number of blob columns: a row with 2 blob columns
            // rejects a count of 3 or of -1.
            TempValue = Stream.ReadInteger();
            if (( TempValue < 0 ) || ( TempValue > Values.Columns.BlobColumns.Count ))
                {
                throw new InvalidOperationException("Invalid blob column count in row data");
                }
            // EndValue counts down from count-1 to 0, so the body runs once per entry. A count of
            // 3 gives passes at 2, 1 and 0, and a count of 0 gives -1 and no passes.
            EndValue = 0;
            TempValue = TempValue - 1;
            Index = EndValue;
            EndValue = TempValue;
            while (EndValue >= Index)
                {
                TempValue = Stream.ReadInteger();
                BlobStreamSize = Stream.ReadInteger();
                if (!IsBlobColumnPosition(TempValue))
                    {
                    throw new InvalidOperationException("Invalid blob column position in row data");
                    }
                // The length must fit in the unread bytes: with Size 100 and Position 40, a length
                // of 60 is accepted and 61 is rejected.
                if (( BlobStreamSize < 0 ) || ( BlobStreamSize > ( Stream.Size - Stream.Position ) ))
                    {
                    throw new InvalidOperationException("Invalid blob size in row data");
                    }
                // The value must be a static row value backed by a memory blob stream; any other
                // kind is reported as a bad position.
                RowValue = Values.Items[TempValue] as TEDBStaticRowValue;
                if (RowValue == null)
                    {
                    throw new InvalidOperationException("Invalid blob column position in row data");
                    }
                BlobStream = RowValue.BlobStream as TEDBStaticRowValueBlobMemoryStream;
                if (BlobStream == null)
                    {
                    throw new InvalidOperationException("Invalid blob column position in row data");
                    }
                // Loading stays true only while the blob is being filled, and finally clears it
                // even when the copy throws.
                BlobStream.Loading = ( true );
                try
                    {
                    BlobStream.Size = ( BlobStreamSize );
                    if (BlobStreamSize != 0)
                        {
                        BlobStream.LoadFromStream(Stream, BlobStreamSize);
                        }
                    // Rewinds the blob so later reads start at its first byte, then marks it as
                    // loaded.
                    BlobStream.Position = ( 0 );
                    RowValue.BlobStreamLoaded = ( true );
                    }
                finally
                    {
                    BlobStream.Loading = ( false );
                    }
                EndValue--;
                }

            }

        public override void Load(TEDBMemoryStream Stream)
            {
            base .Load(Stream);
            LoadBlobStreams(Stream);
            }

        /// <summary>
        /// The base load is told to skip blobs; this method reads the trailer only when StreamBlobs
        /// is set.
        /// </summary>
        public override void Load(TEDBMemoryStream Stream, bool StreamModified, bool StreamBlobs)
            {
            base .Load(Stream, StreamModified, false);
            if (StreamBlobs)
                {
                LoadBlobStreams(Stream);
                }
            }

        static TEDBLocalCursorRow()
            {
            }

        public TEDBLocalCursorRow(TEDBCursor Owner)
            : base(Owner, true)
            {
            }

        #region Nested type: MetaClass

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaClass : TEDBCursorRow.MetaTEDBCursorRow
            {
            #region Metadata

            public static new MetaClass Instance;

            public MetaClass()
                {
                // Records the row type this metaclass builds and links the base row metaclass as
                // its parent.
                FInstanceTypeHandle = typeof(TEDBLocalCursorRow).TypeHandle;
                FClassParent = TEDBCursorRow.MetaTEDBCursorRow.Instance;
                }

            static MetaClass()
                {
                Instance = new MetaClass();
                }

            #endregion

            #region ClassComposite

            /// <summary>
            /// Returns a new local row for Owner; CreateComputedColumns is not used.
            /// </summary>
            public override object xg(TEDBCursor Owner, bool CreateComputedColumns = true)
                {
                object result = new TEDBLocalCursorRow(Owner);
                return result;
                }

            #endregion
            }

        #endregion
        }
    }
