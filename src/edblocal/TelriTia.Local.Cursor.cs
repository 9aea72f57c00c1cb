/*
 * Extends the cursor row so that loading a row from a memory stream also restores its blob column
 * contents. Each Load overload first lets the base row read its own data from the stream.
 * LoadBlobStreams then reads a blob section from the same stream. The nested metadata class
 * records this row type's handle and its parent entry, and creates rows through its sp methods.
 */
using System;
using System.Security;
using Borland.Delphi;
using Borland.Delphi.System;
using edbcommon.Units;

// Summary:
//     TelriTia Local Cursor Support
namespace edblocal
{
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBLocalCursorRow : edbcursor.TEDBCursorRow
    {
        /// <summary>
        /// Expects the stream to sit right after the base row data. The layout is an integer count,
        /// then for each blob an integer column ordinal, an integer byte size and that many bytes.
        /// A count of 2 runs the loop with I = 1 and then I = 0. A count of 0 or less skips the
        /// loop.
        /// </summary>
        internal void LoadBlobStreams(edbcommon.TEDBMemoryStream Stream)
        {
            edbrow.TEDBStaticRowValueBlobMemoryStream BlobStream;
            int BlobSize;
            edbrow.TEDBStaticRowValue RowValue;
            int ColumnOrdinal;
            int OldPosition;
            int I;

            OldPosition = 0;
            for (I = Stream.ReadInteger() - 1; I >= OldPosition; I--)
            {
                ColumnOrdinal = Stream.ReadInteger();
                BlobSize = Stream.ReadInteger();
                // The ordinal read from the stream indexes Values.Items directly. The casts assume
                // that value is a static row value whose blob stream is a memory stream.
                RowValue = this.Values.Items[ColumnOrdinal] as edbrow.TEDBStaticRowValue;
                BlobStream = RowValue.BlobStream as edbrow.TEDBStaticRowValueBlobMemoryStream;
                // Loading is reset in the finally block even if sizing or reading throws.
                BlobStream.Loading = true;
                try
                {
                    BlobStream.Size = BlobSize;
                    // A size of zero only sets the length, so no bytes are taken from the source
                    // stream for an empty blob.
                    if (BlobSize != 0)
                    {
                        BlobStream.LoadFromStream(Stream, BlobSize);
                    }
                    // Rewinding lets later readers start at the blob's first byte, and
                    // BlobStreamLoaded marks the value as already filled.
                    BlobStream.Position = 0;
                    RowValue.BlobStreamLoaded = true;
                }
                finally
                {
                    BlobStream.Loading = false;
                }
            }
        }

        public override void Load(edbcommon.TEDBMemoryStream Stream)
        {
            // Order matters: base.Load must consume the row's own data before the blob section
            // that follows it in the stream.
            base.Load(Stream);
            LoadBlobStreams(Stream);
        }

        public override void Load(edbcommon.TEDBMemoryStream Stream, bool StreamModified)
        {
            base.Load(Stream, StreamModified);
            LoadBlobStreams(Stream);
        }
        static TEDBLocalCursorRow()
        {
            // Forces the static constructor of the edblocal unit type to run before this class is
            // used.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        public TEDBLocalCursorRow(edbcursor.TEDBCursor Owner) : base(Owner)
        {
        }    // Create()
        public TEDBLocalCursorRow() : base()
        {
        }    // Create()

        #region Metadata
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
        public class ms : edbcursor.TEDBCursorRow.ib
        {
            public static TEDBLocalCursorRow.ms afc;
            public ms() 
                : base()
            {
                // Points this metadata at TEDBLocalCursorRow and links it to aan from the base row
                // metadata as its parent.
                this.FInstanceTypeHandle = typeof(TEDBLocalCursorRow).TypeHandle;
                this.FClassParent = edbcursor.TEDBCursorRow.ib.aan;
            }    // Create()
            static ms()
            {
                // Creates the shared instance in afc, then runs TEDBLocalCursorRow's own static
                // constructor.
                afc = new TEDBLocalCursorRow.ms();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalCursorRow).TypeHandle);
            }

            /// <summary>
            /// Returns a new row owned by Owner, typed as object.
            /// </summary>
            public override object sp(edbcursor.TEDBCursor Owner)
            {
                object Result;
                Result = new TEDBLocalCursorRow(Owner);
                return Result;
            }

            public virtual object sp()
            {
                object Result;
                Result = new TEDBLocalCursorRow();
                return Result;
            }
        } // ms (class)
        #endregion
    }    // TEDBLocalCursorRow (class)
}    // edblocal namespace
