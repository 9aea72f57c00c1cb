/*
 * Keeps the index file of one table: a header entry per index (root page number plus counts of
 * internal and external pages and keys) stored after the base file header, and the tree of index
 * pages each entry leads to. FIndexNumber selects the index that the header properties and every
 * tree walk act on, so each public operation sets it first and leaves it set afterwards. Tree
 * walks start at RootNumber and recurse through each key's Number while the page type is below 2;
 * pages of type 2 or more are leaves. Every page read with GetPage is released with PutPage in a
 * finally block, and freed pages are chained through NextFreeNumber.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {

#region "TelriTia Local Classes"

#region "EDB Index Manager Class Definition"
[
TUnitName("Evberel.TelriTia.Data.Engine.edblocal")
]
public class
TEDBIndexManager : TEDBTableFileManager  {

	/// <summary>
	/// Position into Table.Indexes and FIndexHeaders. It is not range-checked here, so an index
	/// number past the header array makes the header accessors throw.
	/// </summary>
	internal int                            FIndexNumber;
	/// <summary>
	/// One entry per index, in index order. The entries are written to and read from the header
	/// stream by WriteHeader and ReadHeader.
	/// </summary>
	internal TEDBIndexHeader[]              FIndexHeaders;

internal int
GetRootNumber() {
	int Result = default(int);
	Result = FIndexHeaders[FIndexNumber].RootNumber;
	return Result;
}

/// <summary>
/// Modified is set only when the root really changes, so writing the same number again does not
/// mark the header as changed.
/// </summary>
internal void
SetRootNumber( int Value ) { {
	if (Value != FIndexHeaders[FIndexNumber].RootNumber) {
		FIndexHeaders[FIndexNumber].RootNumber = Value;
		Modified = true;
	}
} }

internal int
GetInternalPages() {
	int Result = default(int);
	Result = FIndexHeaders[FIndexNumber].InternalPages;
	return Result;
}

internal void
SetInternalPages( int Value ) { {
	if (Value != FIndexHeaders[FIndexNumber].InternalPages) {
		FIndexHeaders[FIndexNumber].InternalPages = Value;
		Modified = true;
	}
} }

internal int
GetInternalKeys() {
	int Result = default(int);
	Result = FIndexHeaders[FIndexNumber].InternalKeys;
	return Result;
}

internal void
SetInternalKeys( int Value ) { {
	if (Value != FIndexHeaders[FIndexNumber].InternalKeys) {
		FIndexHeaders[FIndexNumber].InternalKeys = Value;
		Modified = true;
	}
} }

/// <summary>
/// Integer division truncates: 250 keys over 3 pages gives 83. Zero pages gives 0 rather than a
/// division by zero.
/// </summary>
internal int
GetAverageInternalKeys() {
	int Result = default(int);
	if (InternalPages > 0) {
		Result = InternalKeys / InternalPages;
	} else {
		Result = 0;
	}
	return Result;
}

internal int
GetExternalPages() {
	int Result = default(int);
	Result = FIndexHeaders[FIndexNumber].ExternalPages;
	return Result;
}

internal int
GetExternalKeys() {
	int Result = default(int);
	Result = FIndexHeaders[FIndexNumber].ExternalKeys;
	return Result;
}

internal int
GetAverageExternalKeys() {
	int Result = default(int);
	if (ExternalPages > 0) {
		Result = ExternalKeys / ExternalPages;
	} else {
		Result = 0;
	}
	return Result;
}

/// <summary>
/// Builds an array sized to the table's current index count and copies the leading min(old, new)
/// entries. It then zeroes the entry at FIndexNumber. For example, with 2 old headers, 3 indexes
/// and FIndexNumber 2, entries 0 and 1 are copied and entry 2 starts empty.
/// </summary>
internal void
AddIndexHeader() {

	int NewCount = TableManager.Table.Indexes.Count;
	TEDBIndexHeader[] NewHeaders = new TEDBIndexHeader[NewCount < 0 ? 0 : NewCount];
	if (NewCount > 0 && FIndexHeaders != null) {
		int CopyCount = FIndexHeaders.Length;
		if (CopyCount > NewCount) {
			CopyCount = NewCount;
		}
		if (CopyCount > 0) {
			System.Array.Copy((System.Array) FIndexHeaders, (System.Array) NewHeaders, CopyCount);
		}
	}
	FIndexHeaders = NewHeaders;
	// FIndexNumber must lie inside the new array, or taking the element's address throws.
	ClearIndexHeader();

}

/// <summary>
/// The element is pinned and written through a pointer, so the fields change in the array itself
/// rather than in a copy of the struct.
/// </summary>
internal unsafe void
ClearIndexHeader() { fixed ( TEDBIndexHeader* This = &FIndexHeaders[FIndexNumber] ) {
	This->RootNumber = 0;
	This->InternalPages = 0;
	This->InternalKeys = 0;
	This->ExternalPages = 0;
	This->ExternalKeys = 0;
} }

/// <summary>
/// Shifts the entries after FIndexNumber down one slot over the dropped entry. The array keeps its
/// length here; WriteHeader later resizes it to the table's index count. With 4 indexes and
/// FIndexNumber 1, entries 2 and 3 move to slots 1 and 2.
/// </summary>
internal void
DeleteIndexHeader() {

	if (FIndexNumber < TableManager.Table.Indexes.Count - 1) {
		System.Array.Copy((System.Array) FIndexHeaders, FIndexNumber + 1, (System.Array) FIndexHeaders, FIndexNumber, TableManager.Table.Indexes.Count - (FIndexNumber + 1));
	}

}

/// <summary>
/// Frees the subtree rooted at NumberToDelete, depth first. A page with type below 2 has its
/// children freed before itself. A leaf adds its RowCount to TotalRowsDeleted and is freed. Numbers
/// outside 1..LastNumber, and pages whose UseCount is not 1, are left alone and count as success. A
/// false return means the progress check stopped the walk.
/// </summary>
internal bool
DeleteNextIndexPage( int NumberToDelete, int TotalRowCount, ref int TotalRowsDeleted ) {
	TEDBIndexPage   Page = default(TEDBIndexPage);
	bool            Result = false;
	Result = true;
	if (NumberToDelete > 0 && NumberToDelete <= LastNumber) {
		Page = GetPage(NumberToDelete);
		try {
			if (Page.UseCount == 1) {
				if (Page.PageType < 2) {
					TEDBIndexKey CurrentKey = new TEDBIndexKey(SessionManager.Settings.CharacterSet, ActiveIndex);
					try {
						CurrentKey.IndexPage = Page;
						if (Page.KeyCount > 0) {
							CurrentKey.First();
							while (Result) {
								Result = DeleteNextIndexPage(CurrentKey.Number, TotalRowCount, ref TotalRowsDeleted);
								if (Result) {
									TEDBLocalSessionManager Value = (TEDBLocalSessionManager) TableManager.DatabaseManager.SessionManager;
									// Progress is a percentage of rows freed so far: 250 of 1000
									// rows gives 25. A false result from CheckProgressInterval
									// ends the loop and travels back up the recursion.
									Result = Value.CheckProgressInterval((int) (((double) TotalRowsDeleted / (double) TotalRowCount) * 100.0));
									if (!CurrentKey.Next()) {
										break;
									}
								};
							}
						}
						// The page is freed only once all of its children are, so a stopped walk
						// never frees a parent whose children still remain.
						if (Result) {
							SetNextFreePage(Page);
						}
					} finally {
						// FreeAndNil takes an object by ref, so the key goes through an object
						// local and is read back afterwards.
						object Value = CurrentKey;
						edbcommon.FreeAndNil( ref Value);
						CurrentKey = Value as TEDBIndexKey;
					}
				} else {
					TotalRowsDeleted += Page.RowCount;
					SetNextFreePage(Page);
				}
			}
		} finally { PutPage(Page); }
	}
	return Result;
}

/// <summary>
/// Sums TotalPageSize over the page and all of its descendants. The do-while with the double
/// negation repeats while Next() returns true.
/// </summary>
internal int
CalculateNextIndexPageSpace( int NumberToCalculate ) {
	TEDBIndexPage   Page = default(TEDBIndexPage);
	int             Result = default(int);
	Page = GetPage(NumberToCalculate);
	try {
		Result = Page.TotalPageSize;
		if (Page.PageType < 2) {
			TEDBIndexKey CurrentKey = new TEDBIndexKey(SessionManager.Settings.CharacterSet, ActiveIndex);
			try {
				CurrentKey.IndexPage = Page;
				if (Page.KeyCount > 0) {
					CurrentKey.First();
					do {
						Result += CalculateNextIndexPageSpace(CurrentKey.Number);
					} while (!(!CurrentKey.Next()));
				}
			} finally {
				object Value = CurrentKey;
				edbcommon.FreeAndNil( ref Value);
				CurrentKey = Value as TEDBIndexKey;
			}
		}
	} finally { PutPage(Page); }
	return Result;
}

/// <summary>
/// Unused bytes per page are BufferSize minus TotalPageSize, summed over the subtree. With
/// 4096-byte pages using 3000 and 3500 bytes, the result is 1096 + 596 = 1692.
/// </summary>
internal int
CalculateNextIndexPageSlackSpace( int NumberToCalculate ) {
	TEDBIndexPage   Page = default(TEDBIndexPage);
	int             Result = default(int);
	Page = GetPage(NumberToCalculate);
	try {
		Result = BufferSize - Page.TotalPageSize;
		if (Page.PageType < 2) {
			TEDBIndexKey CurrentKey = new TEDBIndexKey(SessionManager.Settings.CharacterSet, ActiveIndex);
			try {
				CurrentKey.IndexPage = Page;
				if (Page.KeyCount > 0) {
					CurrentKey.First();
					do {
						Result += CalculateNextIndexPageSlackSpace(CurrentKey.Number);
					} while (!(!CurrentKey.Next()));
				}
			} finally {
				object Value = CurrentKey;
				edbcommon.FreeAndNil( ref Value);
				CurrentKey = Value as TEDBIndexKey;
			}
		}
	} finally { PutPage(Page); }
	return Result;
}

/// <summary>
/// Counts only type-1 pages in the subtree. The root (type 0) is walked but not counted, and leaves
/// are never opened.
/// </summary>
internal int
CalculateNextInternalIndexPages( int NumberToCalculate ) {
	TEDBIndexPage   Page = default(TEDBIndexPage);
	int             Result = default(int);
	Page = GetPage(NumberToCalculate);
	try {
		Result = 0;
		if (Page.PageType < 2) {
			if (Page.PageType == 1) {
				Result = 1;
			}
			TEDBIndexKey CurrentKey = new TEDBIndexKey(SessionManager.Settings.CharacterSet, ActiveIndex);
			try {
				CurrentKey.IndexPage = Page;
				if (Page.KeyCount > 0) {
					CurrentKey.First();
					do {
						Result += CalculateNextInternalIndexPages(CurrentKey.Number);
					} while (!(!CurrentKey.Next()));
				}
			} finally {
				object Value = CurrentKey;
				edbcommon.FreeAndNil( ref Value);
				CurrentKey = Value as TEDBIndexKey;
			}
		}
	} finally { PutPage(Page); }
	return Result;
}

/// <summary>
/// Builds a text dump of a page. It writes a labelled header block, then each key's column values
/// joined by "|" with NULL for null items. For non-unique indexes it adds the row count, the first
/// row and the pointer, and optionally every row-pointer pair. When ChildPages is true and the page
/// has children, each child's dump follows.
/// </summary>
internal string
DumpNextIndexPage( int NumberToDump, [DefaultParameterValue(true)] bool ChildPages, [DefaultParameterValue(false)] bool RowIDs ) {
	TEDBIndexPage   Page = default(TEDBIndexPage);
	string          Result = default(string);
	Page = GetPage(NumberToDump);
	try {
		TEDBIndexKey CurrentKey = new TEDBIndexKey(SessionManager.Settings.CharacterSet, ActiveIndex);
		try {
			CurrentKey.IndexPage = Page;
			switch (Page.PageType) {
				case 0: {
					Result = "\r\n\r\nRoot Page # " + edbstring.IntToString(Page.Number);
					break;
				}
				case 1: {
					Result = "\r\n\r\nInternal Page # " + edbstring.IntToString(Page.Number);
					break;
				}
				case 2: {
					Result = "\r\n\r\nExternal Page # " + edbstring.IntToString(Page.Number);
					break;
				}
				case 3: {
					Result = "\r\n\r\nRoot/External Page # " + edbstring.IntToString(Page.Number);
					break;
				}
			}
			Result += "\r\n" + edbstring.Replicate("=", 30);
			Result += "\r\n" + "Prior Page #: " + edbstring.IntToString(Page.PriorNumber);
			Result += "\r\n" + "Next Page #: " + edbstring.IntToString(Page.NextNumber);
			Result += "\r\n" + "Key Count: " + edbstring.IntToString((int) Page.KeyCount);
			Result += "\r\n" + "Row Count: " + edbstring.IntToString((int) Page.RowCount);
			Result += "\r\n" + "Total Page Size: " + edbstring.IntToString(Page.TotalPageSize);
			Result += "\r\n" + edbstring.Replicate("=", 30) + "\r\n";
			if (Page.KeyCount > 0) {
				CurrentKey.First();
				// MoveTo positions the key on entry Counter of the page before its items are read.
				for (int Counter = 0, Limit = (int) Page.KeyCount - 1; Counter <= Limit; Counter ++) {
					CurrentKey.MoveTo(Counter);
					for (int Counter1 = 0, Limit1 = ActiveIndex.IndexColumns.Count - 1; Counter1 <= Limit1; Counter1 ++) {
						if (CurrentKey.Items[Counter1].Null) {
							if (Counter1 == 0) {
								Result += "\r\n" + "NULL";
							} else {
								Result += "|" + "NULL";
							}
						} else {
							if (Counter1 == 0) {
								Result += "\r\n" + CurrentKey.Items[Counter1].AsString;
							} else {
								Result += "|" + CurrentKey.Items[Counter1].AsString;
							}
						}
					}
					Result += "\r\n";
					if (!Page.OwnerIndex.UniqueKeys) {
						Result += "\r\n" + "Row Count: " + edbstring.IntToString((int) CurrentKey.RowCount);
						Result += "\r\n" + "First Row ID: " + edbstring.IntToString(CurrentKey.RowID);
						Result += "\r\n" + "First Row/Page Pointer: " + edbstring.IntToString(CurrentKey.Number);
						if (RowIDs) {
							for (int InnerCounter = 0, InnerLimit = (int) CurrentKey.RowCount - 1; InnerCounter <= InnerLimit; InnerCounter ++) {
								// Each pair is written after the move, so it shows the row at InnerCounter.
								CurrentKey.MoveToRow(InnerCounter);
								if (InnerCounter == 0) {
									Result += "\r\n" + edbstring.IntToString(CurrentKey.RowID) + "-" + edbstring.IntToString(CurrentKey.Number);
								} else {
									Result += "|" + edbstring.IntToString(CurrentKey.RowID) + "-" + edbstring.IntToString(CurrentKey.Number);
								}
							}
						}
					} else {
						Result += "\r\n" + "Row/Page Pointer: " + edbstring.IntToString(CurrentKey.Number);
					}
					Result += "\r\n";
				}
				// Children are dumped after all keys of this page, which gives a pre-order,
				// depth-first listing. A page with no keys prints only its header block.
				if (Page.PageType < 2 && ChildPages) {
					CurrentKey.First();
					do {
						Result += DumpNextIndexPage(CurrentKey.Number, true, RowIDs);
					} while (!(!CurrentKey.Next()));
				}
			}
		} finally {
			object Value = CurrentKey;
			edbcommon.FreeAndNil( ref Value);
			CurrentKey = Value as TEDBIndexKey;
		}
	} finally { PutPage(Page); }
	return Result;
}

internal TEDBIndex
GetActiveIndex() {
	TEDBIndex   Result = default(TEDBIndex);
	Result = TableManager.Table.Indexes[FIndexNumber];
	return Result;
}

/// <summary>
/// Checks one page and, for pages with children, recurses into them. The page counts and key counts
/// found are added to the caller's IndexHeader. Each visited page is marked in PageMap. Structural
/// errors set FoundErrors and return early with Result still true. Only the progress check can make
/// the result false, and any exception is logged as an access error.
/// </summary>
internal bool
VerifyNextIndexPage( ref bool FoundErrors, bool RepairErrors, TEDBSparseBitmap PageMap, int NumberToVerify, TEDBIndexKey UpperIndexKey, int TotalPageCount, ref TEDBIndexHeader IndexHeader ) {
	TEDBIndexPage   Page = default(TEDBIndexPage);
	bool            Result = false;
	Page = GetPage(NumberToVerify);
	try {
		PageMap.SetBit(NumberToVerify);
		Result = true;
		try {
			TEDBIndexKey CurrentKey = new TEDBIndexKey(SessionManager.Settings.CharacterSet, ActiveIndex);
			try {
				CurrentKey.IndexPage = Page;
				// A next pointer of 0 passes; anything below 0 or beyond LastNumber fails.
				if (Page.NextNumber < 0 || Page.NextNumber > LastNumber) {
					LogVerifyMessage(edbstring.FormatString("Invalid next %s %s pointer (%s)", new string[] { BufferName, edbstring.IntToString(Page.Number), edbstring.IntToString(Page.NextNumber) }), null, RepairErrors);
					FoundErrors = true;
					return Result;
				}
				// The prior pointer is checked only on pages of type 2 or more.
				if (Page.PageType > 1) {
					if (Page.PriorNumber < 0 || Page.PriorNumber > LastNumber) {
						LogVerifyMessage(edbstring.FormatString("Invalid prior %s %s pointer (%s)", new string[] { BufferName, edbstring.IntToString(Page.Number), edbstring.IntToString(Page.PriorNumber) }), null, RepairErrors);
						FoundErrors = true;
						return Result;
					}
				}
				if (Page.KeyCount == 0) {
					LogVerifyMessage(edbstring.FormatString("Invalid %s %s key count (%s)", new string[] { BufferName, edbstring.IntToString(Page.Number), edbstring.IntToString((int) Page.KeyCount) }), ActiveIndex, RepairErrors);
					FoundErrors = true;
					return Result;
				}
				CurrentKey.First();
				// The first key of a child page must compare equal to the parent key that points
				// to it, which is passed in as UpperIndexKey. It is null for the root.
				if (UpperIndexKey != null && UpperIndexKey.Compare(CurrentKey, 0, false) != 0) {
					LogVerifyMessage(edbstring.FormatString("Invalid %s %s key value (%s)", new string[] { BufferName, edbstring.IntToString(Page.Number), edblocal.KeyValuesAsString(CurrentKey) }), ActiveIndex, RepairErrors);
					FoundErrors = true;
					return Result;
				}
				if (Page.PageType < 2) {
					while (Result) {
						if (CurrentKey.Number <= 0 || CurrentKey.Number > LastNumber) {
							LogVerifyMessage(edbstring.FormatString("Invalid %s %s key page pointer (%s)", new string[] { BufferName, edbstring.IntToString(Page.Number), edbstring.IntToString(CurrentKey.Number) }), ActiveIndex, RepairErrors);
							FoundErrors = true;
							break;
						}
						// A bit already set means this page was reached before, so following the
						// pointer again could loop.
						if (PageMap.BitSet(CurrentKey.Number)) {
							LogVerifyMessage(edbstring.FormatString("Invalid recursive %s %s key page pointer (%s)", new string[] { BufferName, edbstring.IntToString(Page.Number), edbstring.IntToString(CurrentKey.Number) }), ActiveIndex, RepairErrors);
							FoundErrors = true;
							break;
						}
						Result = VerifyNextIndexPage(ref FoundErrors, RepairErrors, PageMap, CurrentKey.Number, CurrentKey, TotalPageCount, ref IndexHeader);
						// Descent stops at the first error, and progress is measured as the pages
						// counted so far over TotalPageCount.
						if (Result && !FoundErrors) {
							TEDBLocalSessionManager Value = (TEDBLocalSessionManager) TableManager.DatabaseManager.SessionManager;
							Result = Value.CheckProgressInterval((int) (((double) (IndexHeader.InternalPages + IndexHeader.ExternalPages) / (double) TotalPageCount) * 100.0));
							if (!CurrentKey.Next()) {
								break;
							}
						} else {
							break;
						}
					}
					// Only type-1 pages add to the internal counts, and they are added after the
					// children have been verified.
					if (Page.PageType == 1) {
						IndexHeader.InternalPages++;
						IndexHeader.InternalKeys += Page.RowCount;
					}
				} else {
					while (Result) {
						// Leaf keys point at rows, so their numbers are checked against the rowset
						// manager's LastNumber, not against this file's.
						if (CurrentKey.Number <= 0 || CurrentKey.Number > TableManager.RowsetManager().LastNumber) {
							LogVerifyMessage(edbstring.FormatString("Invalid %s %s key row pointer (%s)", new string[] { BufferName, edbstring.IntToString(Page.Number), edbstring.IntToString(CurrentKey.Number) }), ActiveIndex, RepairErrors);
							FoundErrors = true;
							break;
						}
						if (!CurrentKey.Next()) {
							break;
						}
					}
					IndexHeader.ExternalPages++;
					IndexHeader.ExternalKeys += Page.RowCount;
				}
			} finally {
				object Value = CurrentKey;
				edbcommon.FreeAndNil( ref Value);
				CurrentKey = Value as TEDBIndexKey;
			}
		} catch (Exception) {
			LogVerifyMessage(edbstring.FormatString("Error accessing %s (%s)", new string[] { BufferName, edbstring.IntToString(Page.Number) }), null, RepairErrors);
			FoundErrors = true;
		}
	} finally { PutPage(Page); }
	return Result;
}

protected internal override string
GetFileExtension() {
	string  Result = default(string);
	Result = SessionManager.Settings.IndexExtension;
	return Result;
}

protected internal override string
GetBufferName() {
	string  Result = default(string);
	Result = "index page";
	return Result;
}

protected internal override TEDBTableFileBuffer
CreateBuffer() {
	TEDBTableFileBuffer Result = default(TEDBTableFileBuffer);
	Result = new TEDBIndexPage(this);
	return Result;
}

protected internal override int
CalculateMaxBufferCount() {
	int Result = default(int);
	// The buffer cache holds the table's index buffer budget divided by page size, but never fewer
	// than 8 pages: 65536/4096 gives 16, while 16384/4096 gives 4, which is raised to 8.
	Result = edbmath.Max(TableManager.Table.MaxIndexBufferSize/BufferSize, 8);
	return Result;
}

protected internal override int
GetAvailableHeaderSize() {
	int Result = default(int);
	// System-object tables reserve 1024 header bytes; all others reserve 8192.
	if (TableManager.Table.SystemObject) {
		Result = 1024;
	} else {
		Result = 8192;
	}
	return Result;
}

protected internal override unsafe int
GetActualHeaderSize() {
	int Result = default(int);
	Result = base.GetActualHeaderSize();
	// The space for one index header per table index is added to the base header size, and the sum
	// is passed through BlockOffset with 8.
	Result += TableManager.Table.Indexes.Count * sizeof (TEDBIndexHeader);
	Result = edbcommon.BlockOffset(Result, 8);
	return Result;
}

protected internal override void
Initialize() {
	base.Initialize();
	// One empty header per index of the table: no root page, no pages and no keys yet.
	FIndexHeaders = new TEDBIndexHeader[TableManager.Table.Indexes.Count];
}

protected internal override void
ReadHeader() {
	base.ReadHeader();
	// The index headers follow the base header, one per index in index order, in the field order
	// of TEDBIndexHeader, as WriteHeader writes them.
	TEDBMemoryStream Stream = HeaderStream;
	// The number of entries comes from the table's index list, not from the file, so the table's
	// indexes must match what was written.
	FIndexHeaders = new TEDBIndexHeader[TableManager.Table.Indexes.Count];
	for (int Counter = 0; Counter < FIndexHeaders.Length; Counter ++) {
		FIndexHeaders[Counter].RootNumber = Stream.ReadInteger();
		FIndexHeaders[Counter].InternalPages = Stream.ReadInteger();
		FIndexHeaders[Counter].InternalKeys = Stream.ReadInteger();
		FIndexHeaders[Counter].ExternalPages = Stream.ReadInteger();
		FIndexHeaders[Counter].ExternalKeys = Stream.ReadInteger();
	}
}

protected internal override void
WriteHeader( [DefaultParameterValue(true)] bool IncCounter ) {
	// The base header is written first, so the index entries follow its fields in the stream that
	// ReadHeader reads back.
	base.WriteHeader(IncCounter);
	// The header holds one entry per index of the table: an index the table has gained since the
	// headers were read starts empty, and the entry of a dropped index goes.
	System.Array.Resize(ref FIndexHeaders, TableManager.Table.Indexes.Count);
	TEDBMemoryStream Stream = HeaderStream;
	for (int Counter = 0; Counter < FIndexHeaders.Length; Counter ++) {
		Stream.WriteInteger(FIndexHeaders[Counter].RootNumber);
		Stream.WriteInteger(FIndexHeaders[Counter].InternalPages);
		Stream.WriteInteger(FIndexHeaders[Counter].InternalKeys);
		Stream.WriteInteger(FIndexHeaders[Counter].ExternalPages);
		Stream.WriteInteger(FIndexHeaders[Counter].ExternalKeys);
	}
}

protected internal override int
GetBufferSize() {
	int Result = default(int);
	// Pages in memory and pages in the stream have the same size, the table's IndexPageSize.
	Result = TableManager.Table.IndexPageSize;
	return Result;
}

protected internal override int
GetBufferStreamSize() {
	int Result = default(int);
	Result = TableManager.Table.IndexPageSize;
	return Result;
}

/// <summary>
/// After the base check, each index's root pointer must lie in 0..LastNumber. With RepairErrors, a
/// bad root is set to 0, which empties that index's tree. FIndexNumber is left at the last index.
/// </summary>
protected internal override bool
VerifyHeader( ref bool FoundErrors, [DefaultParameterValue(false)] bool RepairErrors ) {
	bool Result = false;
	Result = base.VerifyHeader( ref FoundErrors, RepairErrors);
	if (Result) {
		TEDBFileStream Stream = (TEDBFileStream) FFileStream;
		// The file stream is locked for the whole loop and unlocked in the finally block.
		Stream.LockStream();
		try {
			TEDBIndexes Indexes = (TEDBIndexes) TableManager.Table.Indexes;
			for (int Counter = 0, Limit = Indexes.Count - 1; Counter <= Limit; Counter ++) {
				FIndexNumber = Counter;
				if (RootNumber < 0 || RootNumber > LastNumber) {
					LogVerifyMessage(edbstring.FormatString("Invalid root %s pointer (%s)", new string[] { BufferName, edbstring.IntToString(RootNumber) }), ActiveIndex, RepairErrors);
					if (RepairErrors) {
						RootNumber = 0;
					}
					FoundErrors = true;
				}
			}
		} finally { Stream.UnlockStream(); }
	}
	return Result;
}

[
Browsable(false)
]
public int
IndexNumber {
	get { int Result = default(int);
		Result = FIndexNumber;
		return Result;
	}
	// The value is not checked against the number of indexes.
	set {
		FIndexNumber = value;
	}
}

[
Browsable(false)
]
public TEDBIndex
ActiveIndex {
	get { TEDBIndex Result = default(TEDBIndex);
		Result = GetActiveIndex();
		return Result;
	}
}

[
Browsable(false)
]
public int
RootNumber {
	get { int Result = default(int);
		Result = GetRootNumber();
		return Result;
	}
	set {
		SetRootNumber(value);
	}
}

[
Browsable(false)
]
public int
InternalPages {
	get { int Result = default(int);
		Result = GetInternalPages();
		return Result;
	}
	set {
		SetInternalPages(value);
	}
}

[
Browsable(false)
]
public int
InternalKeys {
	get { int Result = default(int);
		Result = GetInternalKeys();
		return Result;
	}
	set {
		SetInternalKeys(value);
	}
}

[
Browsable(false)
]
public int
AverageInternalKeys {
	get { int Result = default(int);
		Result = GetAverageInternalKeys();
		return Result;
	}
}

[
Browsable(false)
]
public int
ExternalPages {
	get { int Result = default(int);
		Result = GetExternalPages();
		return Result;
	}
}

[
Browsable(false)
]
public int
ExternalKeys {
	get { int Result = default(int);
		Result = GetExternalKeys();
		return Result;
	}
}

[
Browsable(false)
]
public int
AverageExternalKeys {
	get { int Result = default(int);
		Result = GetAverageExternalKeys();
		return Result;
	}
}

/// <summary>
/// Returns a fresh page object built by CreateBuffer, not one fetched through GetBuffer.
/// </summary>
public virtual TEDBIndexPage
CreateNewPage() {
	TEDBIndexPage           Result = default(TEDBIndexPage);
	Result = CreateBuffer() as TEDBIndexPage;
	return Result;
}

public virtual TEDBIndexPage
GetPage( int PageNumber ) {
	TEDBIndexPage   Result = default(TEDBIndexPage);
	bool            Temp0 = default(bool);
	// The FoundChanges flag from the two-argument overload is discarded.
	Result = GetPage(PageNumber, ref Temp0);
	return Result;
}

public virtual TEDBIndexPage
GetPage( int PageNumber, ref bool FoundChanges ) {
	TEDBIndexPage   Result = default(TEDBIndexPage);
	Result = GetBuffer(PageNumber, false, 0, 1, ref FoundChanges) as TEDBIndexPage;
	return Result;
}

/// <summary>
/// Takes the head of the free-page chain, moves the head to that page's NextNumber, reinitialises
/// the page and sets its type. Leaf types add to ExternalPages and type 1 adds to InternalPages;
/// type 0 adds to neither.
/// </summary>
public virtual TEDBIndexPage
GetNextFreePage( int NewPageType ) {
	TEDBIndexPage   Result = default(TEDBIndexPage);
	Result = GetPage(NextFreeNumber);
	NextFreeNumber = Result.NextNumber;
	Result.Initialize();
	Result.PageType = (byte) NewPageType;
	if (Result.PageType > 1) {
		FIndexHeaders[FIndexNumber].ExternalPages ++;
	} else if (Result.PageType == 1) {
		FIndexHeaders[FIndexNumber].InternalPages ++;
	}
	return Result;
}

/// <summary>
/// Pushes the page onto the free chain. If the head is 7 and page 12 is freed, page 12 gets
/// NextNumber 7 and the head becomes 12. When the head equals NextNumber, the freed page's
/// NextNumber is set to 0. The caller still releases the page with PutPage.
/// </summary>
public virtual void
SetNextFreePage( TEDBIndexPage FreePage ) {
	if (FreePage.PageType > 1) {
		FIndexHeaders[FIndexNumber].ExternalPages --;
	} else if (FreePage.PageType == 1) {
		FIndexHeaders[FIndexNumber].InternalPages --;
	}
	if (NextFreeNumber != NextNumber) {
		FreePage.NextNumber = NextFreeNumber;
	} else {
		FreePage.NextNumber = 0;
	}
	NextFreeNumber = FreePage.Number;
}

public virtual void
PutPage( TEDBIndexPage Page ) {
	PutBuffer(Page);
}

/// <summary>
/// Adds an empty header entry for the index at IndexNumberToCreate and writes the file.
/// </summary>
public void
CreateIndex( int IndexNumberToCreate ) {
	FIndexNumber = IndexNumberToCreate;
	AddIndexHeader();
	Write(true);
}

/// <summary>
/// Frees every page of the index and zeroes its header but keeps its header slot. ExternalKeys
/// serves as the row total for progress, and the delete result is not checked.
/// </summary>
public void
AlterIndex( int IndexNumberToAlter ) {
	FIndexNumber = IndexNumberToAlter;
	if (RootNumber > 0) {
		int Temp0 = default(int);
		DeleteNextIndexPage(RootNumber, ExternalKeys, ref Temp0);
		ClearIndexHeader();
	}
	Write(true);
}

/// <summary>
/// Frees the index's pages and clears its root. Only if the walk finished does it remove the header
/// slot, write the file and reset FIndexNumber to 0; otherwise the pending write is cancelled.
/// </summary>
public bool
DropIndex( int IndexNumberToDrop ) {
	bool    Result = default(bool);
	FIndexNumber = IndexNumberToDrop;
	if (RootNumber > 0) {
		int Temp0 = default(int);
		Result = DeleteNextIndexPage(RootNumber, ExternalKeys, ref Temp0);
		RootNumber = 0;
	} else {
		Result = true;
	}
	if (Result) {
		DeleteIndexHeader();
		Write(true);
		FIndexNumber = 0;
	} else {
		CancelWrite();
	}
	return Result;
}

/// <summary>
/// Returns 0 for an index with no root page; the same holds for the slack and internal-page counts
/// below.
/// </summary>
public int
CalculateSpace( int IndexNumberToCalculate ) {
	int Result = default(int);
	FIndexNumber = IndexNumberToCalculate;
	if (RootNumber > 0) {
		Result = CalculateNextIndexPageSpace(RootNumber);
	} else {
		Result = 0;
	}
	return Result;
}

public int
CalculateSlackSpace( int IndexNumberToCalculate ) {
	int Result = default(int);
	FIndexNumber = IndexNumberToCalculate;
	if (RootNumber > 0) {
		Result = CalculateNextIndexPageSlackSpace(RootNumber);
	} else {
		Result = 0;
	}
	return Result;
}

public int
CalculateInternalPages( int IndexNumberToCalculate ) {
	int Result = default(int);
	FIndexNumber = IndexNumberToCalculate;
	if (RootNumber > 0) {
		Result = CalculateNextInternalIndexPages(RootNumber);
	} else {
		Result = 0;
	}
	return Result;
}

/// <summary>
/// Returns an empty string for an index with no root page.
/// </summary>
public string
DumpIndex( int IndexNumberToDump, [DefaultParameterValue(false)] bool RowIDs ) {
	string  Result = default(string);
	FIndexNumber = IndexNumberToDump;
	if (RootNumber > 0) {
		Result = DumpNextIndexPage(RootNumber, true, RowIDs);
	} else {
		Result = "";
	}
	return Result;
}

/// <summary>
/// These counters change the selected index's header and set Modified; no bound stops them going
/// below zero.
/// </summary>
public void
IncInternalPages() { {
	FIndexHeaders[FIndexNumber].InternalPages ++;
	Modified = true;
} }

public void
DecInternalPages() { {
	FIndexHeaders[FIndexNumber].InternalPages --;
	Modified = true;
} }

public void
IncInternalKeys() { {
	FIndexHeaders[FIndexNumber].InternalKeys ++;
	Modified = true;
} }

public void
DecInternalKeys() { {
	FIndexHeaders[FIndexNumber].InternalKeys --;
	Modified = true;
} }

public void
IncExternalKeys() { {
	FIndexHeaders[FIndexNumber].ExternalKeys ++;
	Modified = true;
} }

public void
DecExternalKeys() { {
	FIndexHeaders[FIndexNumber].ExternalKeys --;
	Modified = true;
} }

/// <summary>
/// Estimates bytes to read for Value keys as a whole number of leaf pages, rounded up, with at
/// least one page. With an average of 50 keys and 4096-byte pages, 120 keys gives 3 × 4096 = 12288,
/// 100 gives 8192 and 30 gives 4096. The long cast keeps the product from overflowing an int.
/// </summary>
public long
GetCostForCount( int Value ) {
	long    Result = default(long);
	if (AverageExternalKeys == 0 || Value <= AverageExternalKeys) {
		Result = BufferSize;
	} else if (Value % AverageExternalKeys != 0) {
		Result = (long) (Value/AverageExternalKeys + 1)*BufferSize;
	} else {
		Result = (long) (Value/AverageExternalKeys)*BufferSize;
	}
	return Result;
}

/// <summary>
/// The owning table manager is passed to the base file manager.
/// </summary>
public TEDBIndexManager( TEDBTableManager Owner ) : base(Owner) {
}
[ComVisible(false)][CLSCompliant(false)]

public class
TEDBIndexManagerClass : TEDBTableFileManager.nj {
	/// <summary>
	/// One shared instance; "new" hides the member of the same name in the parent.
	/// </summary>
	public static new TEDBIndexManager.TEDBIndexManagerClass Instance = new TEDBIndexManagerClass();
	/// <summary>
	/// Records the type handle of TEDBIndexManager and the parent given by
	/// TEDBTableFileManager.nj.ajx.
	/// </summary>
	public TEDBIndexManagerClass() {
		FInstanceTypeHandle = typeof(TEDBIndexManager).TypeHandle;
		FClassParent = TEDBTableFileManager.nj.ajx;
	}
	/// <summary>
	/// Creates a TEDBIndexManager for the given owner.
	/// </summary>
	public override Object
	xg( TEDBTableManager Owner ) {
		Object  Result = default(Object);
		Result = new TEDBIndexManager(Owner);
		return Result;
	}
}

}

#endregion

#endregion
}
