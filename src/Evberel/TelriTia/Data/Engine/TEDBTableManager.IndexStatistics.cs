/*
 * Handles the published-updates stream and index statistics for a table manager.
 * WritePublishedUpdatesStream writes a published table's updates, compressing them first through
 * the session's compression manager when a level is given. The index methods pass through to
 * FIndexManager. Static helpers read column records from FPublishedUpdatesStream into row values,
 * find the matching row through the published-updates index, and flush a scratch buffer to a file
 * stream. The nested nk class creates TEDBTableManager instances.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine {
	public partial class TEDBTableManager : TEDBVirtualTableManager {
		public override void WritePublishedUpdatesStream(TEDBMemoryStream PublishedUpdatesStream, int PublishedUpdatesCompression) {
			// Nothing is written for a table that is not published.
			if (FTable.IsPublished) {
				// Compression runs only when the stream has data and the level is positive;
				// otherwise the stream is written unchanged.
				if ((PublishedUpdatesStream.Size > 0L) && (PublishedUpdatesCompression > 0)) {
					TEDBCompressionManager a;
					a = DatabaseManager.SessionManager.CompressionManager;
					try {
						a.CompressionLevel = PublishedUpdatesCompression;
						// Both streams are rewound so that all of the content is compressed and
						// then written from its start.
						PublishedUpdatesStream.Position = 0;
						a.Compress(PublishedUpdatesStream, FPublishedUpdatesCompressStream);
						FPublishedUpdatesCompressStream.Position = 0;
						FPublishedUpdatesManager.WriteStream(FPublishedUpdatesCompressStream);
					} finally {
						// The shared compress stream is emptied in the finally block, so it starts
						// empty on the next call even if compression or writing throws.
						FPublishedUpdatesCompressStream.Size = 0L;
					}
				} else {
					FPublishedUpdatesManager.WriteStream(PublishedUpdatesStream);
				}
			}
		}
		/// <summary>
		/// These index methods pass the index number straight to FIndexManager and return its
		/// result unchanged.
		/// </summary>
		public int CalculateIndexSpace(int IndexNumber) {
			int a;
			a = FIndexManager.CalculateSpace(IndexNumber);
			return a;
		}
		public int CalculateIndexSlackSpace(int IndexNumber) {
			int a;
			a = FIndexManager.CalculateSlackSpace(IndexNumber);
			return a;
		}
		public int CalculateIndexInternalPages(int IndexNumber) {
			int a;
			a = FIndexManager.CalculateInternalPages(IndexNumber);
			return a;
		}
		public string DumpIndex(int IndexNumber, [DefaultParameterValue(false)] bool RowIDs) {
			string a;
			a = FIndexManager.DumpIndex(IndexNumber, RowIDs);
			return a;
		}
		/// <summary>
		/// Runs edblocal's class constructor before this type is used.
		/// </summary>
		static TEDBTableManager() {
			RuntimeHelpers.RunClassConstructor(typeof( Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		/// <summary>
		/// Scratch state of SaveUpdates, handed by ref to FlushTempBuffer: the records are
		/// gathered in TempBufferStream and written to TargetFileStream.
		/// </summary>
		internal struct ah {
			public TEDBMemoryStream TempBufferStream;
			public TEDBFileStream TargetFileStream;
			public int TempBytesWritten;
		}
		/// <summary>
		/// Scratch state handed by ref to SetPublishedUpdatesKeyValues: the row and the index
		/// whose key is built.
		/// </summary>
		internal struct ag {
			public TEDBRowsetRowValues TempRowValues;
			public int TempIndexNumber;
		}
		/// <summary>
		/// Copies the whole buffer from its start. A copy whose byte count differs from the buffer
		/// size raises SaveUpdatesWriteError. The buffer is then emptied and rewound for reuse.
		/// </summary>
		static void FlushTempBuffer([In] TEDBTableManager Self, [In] ref TEDBTableManager.ah a) {
			a.TempBufferStream.Position = 0;
			a.TempBytesWritten = a.TempBufferStream.CopyToStream(a.TargetFileStream, 0);
			if (a.TempBytesWritten != a.TempBufferStream.Size) {
				Self.SaveUpdatesWriteError();
			}
			a.TempBufferStream.Size = 0L;
			a.TempBufferStream.Position = 0;
		}
		/// <summary>
		/// The stream holds a column count, then for each column its name, data type and a further
		/// integer. A column found by name whose type matches is loaded at its Position, and a type
		/// mismatch raises LoadUpdatesMetaDataError.
		/// </summary>
		static void LoadPublishedUpdatesRowValues([In] TEDBTableManager Self, TEDBRowsetRowValues RowValues) {
			string a = default(string);
			TEDBMemoryStream b;
			TEDBColumn c;
			int d;
			int e;
			int f;
			int g;
			b = Self.FPublishedUpdatesStream;
			f = b.ReadInteger();
			int z  = 0;
			// g is f - 1, so the loop runs f times; when f is 0, no columns are read.
			g = f - 1;
            for (int current = z ; current <= g ; current += 1) {
				b.ReadString(ref a, false, 0);
				c = Self.FTable.Columns.FindByName(a, true) as TEDBColumn;
				d = b.ReadInteger();
				e = b.ReadInteger();
				if (c != null) {
					if (d == c.DataType) {
						RowValues.Items[c.Position].Load(Self.FPublishedUpdatesStream);
					} else {
						Self.LoadUpdatesMetaDataError(c);
					}
				} else {
					// For a column missing from the table, a boolean is read. When it is false,
					// the value's bytes follow and are skipped.
					bool s = b.ReadBoolean();
					if (!s) {
						int t;
						// Types 1 to 3 carry an extra integer that is passed to
						// GetSizeForDataType; other types pass 0. For example, type 2 reads t, and
						// the position then advances by the computed size.
						if ((1 <= d) && (d < 4)) {
							t = b.ReadInteger();
						} else {
							t = 0;
						}
						int x = edbtypefunc.GetSizeForDataType(Self.FTable.ConfigCharacterSet, d, t);
						b.Position = b.Position + x;
					}
				}
			}
		}
		/// <summary>
		/// Builds the key for FPublishedUpdatesIndexNumber from FPublishedUpdatesRowValues and
		/// searches with it, where 0 means found. The found row is copied into
		/// FPublishedUpdatesNewRow and its update counter is kept.
		/// </summary>
		static bool FindPublishedUpdatesRow([In] ref TEDBTableManager.ae a, [In] TEDBTableManager Self) {
			bool Default = false;
			TEDBIndexNavigator b;
			TEDBRowsetRow c;
			Self.SetKeyValues(Self.FPublishedUpdatesRowValues, Self.FPublishedUpdatesIndexNumber, true);
			b = Self.FIndexNavigators[Self.FPublishedUpdatesIndexNumber];
			if (b.Search(Self.FKeyValues[Self.FPublishedUpdatesIndexNumber], 0, false, ref a.TempFoundChanges) == 0) {
				c = Self.FRowsetManager.GetRow(b.RowNumber, false, 0, 1, ref a.TempFoundChanges);
				try {
					Self.FPublishedUpdatesNewRow.Assign(c);
					a.TempNewRowUpdateCounter = Self.FPublishedUpdatesNewRow.UpdateCounter;
					Default = true;
				} finally {
					// PutRow runs in finally, so the row taken by GetRow is returned even if
					// Assign throws.
					Self.FRowsetManager.PutRow(c);
				}
			} else {
				// A missing row raises an error only when missing updates are not ignored and the
				// operation type is 2; otherwise the method returns false.
				if (!a.IgnoreMissingUpdates) {
					if (a.TempOperationType == 2) {
						Self.LoadUpdatesRowNotFoundError(Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(Self.FKeyValues[Self.FPublishedUpdatesIndexNumber]));
					}
				}
			}
			return Default;
		}
		/// <summary>
		/// Reads the stream the same way as LoadPublishedUpdatesRowValues. Each loaded column also
		/// adds "name: value" and a CRLF to the result, so skipped columns add nothing and zero
		/// columns give an empty string.
		/// </summary>
		static string LoadPublishedUpdatesRowValuesAsString([In] TEDBTableManager Self, TEDBRowsetRowValues RowValues) {
			string Default = default(string);
			string a = default(string);
			TEDBMemoryStream b;
			TEDBColumn c;
			int d;
			int e;
			int f;
			int g;
			Default =  String.Empty;
			b = Self.FPublishedUpdatesStream;
			f = b.ReadInteger();
			int z  = 0;
			g = f - 1;
            for (int current = z ; current <= g ; current += 1) {
				b.ReadString(ref a, false, 0);
				c = Self.FTable.Columns.FindByName(a, true) as TEDBColumn;
				d = b.ReadInteger();
				e = b.ReadInteger();
				if (c != null) {
					if (d == c.DataType) {
						RowValues.Items[c.Position].Load(Self.FPublishedUpdatesStream);
						Default =  Default+a+": "+RowValues.Items[c.Position].AsString+"\r\n";
					} else {
						Self.LoadUpdatesMetaDataError(c);
					}
				} else {
					bool s = b.ReadBoolean();
					if (!s) {
						int t;
						if ((1 <= d) && (d < 4)) {
							t = b.ReadInteger();
						} else {
							t = 0;
						}
						int x = edbtypefunc.GetSizeForDataType(Self.FTable.ConfigCharacterSet, d, t);
						b.Position = b.Position + x;
					}
				}
			}
			return Default;
		}
		static void SetPublishedUpdatesKeyValues([In] ref TEDBTableManager.ag a, [In] TEDBTableManager Self) {
			// Builds the key the same way FindPublishedUpdatesRow does, with the flag set to true.
			Self.SetKeyValues(a.TempRowValues, a.TempIndexNumber, true);
		}
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class nk : TEDBVirtualTableManager.nl {
			public static TEDBTableManager.nk ajy;
			public nk() {
				FInstanceTypeHandle = typeof(TEDBTableManager).TypeHandle;
				FClassParent = TEDBVirtualTableManager.nl.ajz;
			}
			static nk() {
				// ajy holds the instance created here, once per type initialization.
				ajy = new TEDBTableManager.nk();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBTableManager).TypeHandle);
			}
			/// <summary>
			/// Returns a new TEDBTableManager for the given database manager and schema object.
			/// </summary>
			public override object xg(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObjectToManage) {
				object Default = default(object);
				Default = new TEDBTableManager(OwnerDatabaseManager, SchemaObjectToManage);
				return Default;
			}
		}
	}
}
