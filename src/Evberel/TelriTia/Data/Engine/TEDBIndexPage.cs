/*
 * Holds one index page as a byte buffer laid out as a header, then a run of fixed-size key
 * entries, then, for non-unique indexes, a run of fixed-size row entries whose per-key counts live
 * in a word after each key's bytes. The search methods bisect the key entries through a
 * TEDBIndexKey cursor. InsertKey and DeleteKey open or close gaps with InsertSpace and
 * DeleteSpace, and Split and Merge move entry bytes between two pages. FKeyCount, FRowCount, the
 * FKeyRowCounts prefix array and FTotalPageSize are updated step by step by the mutators, and
 * after bulk byte moves they are rebuilt with RecalculateKeyRowCounts followed by
 * RecalculateTotalPageSize. Load and Initialize call SetupPageSizes before those rebuilds, because
 * every offset depends on the sizes it sets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
/// <summary>
/// A page takes its owning index from the manager's ActiveIndex when it is constructed and again on
/// Initialize, so the active index must be set before either happens.
/// </summary>
public class TEDBIndexPage : TEDBTableFileBuffer
{
  internal TEDBIndexManager FIndexManager;
  internal TEDBIndex FOwnerIndex;
  /// <summary>
  /// Types 0 and 1 use the short header, and types 2 and up the long one, which also persists
  /// FPriorNumber. Type 1 drives the manager's internal key counter, and types above 1 drive the
  /// external one.
  /// </summary>
  internal byte FPageType;
  internal int FHeaderSize;
  /// <summary>
  /// Bytes per key entry: the index key bytes plus 4 for unique indexes, or plus a 2-byte row-count
  /// word for non-unique ones, read at offset KeySize inside the entry.
  /// </summary>
  internal int FKeyStreamSize;
  /// <summary>
  /// Bytes per row entry in the region after the keys; it is 0 for unique indexes, which have no
  /// row region.
  /// </summary>
  internal int FRowStreamSize;
  internal int FPriorNumber;
  internal ushort FKeyCount;
  /// <summary>
  /// Rows on the page: equal to FKeyCount for unique indexes, otherwise the sum of the per-key
  /// row-count words.
  /// </summary>
  internal ushort FRowCount;
  internal int FKeyRowCountsCapacity;
  /// <summary>
  /// Exclusive prefix sums for non-unique indexes: entry i counts the rows stored before key i, and
  /// entry FKeyCount holds the total. Example: keys with 2, 3 and 1 rows give [0, 2, 5, 6].
  /// </summary>
  internal int[] FKeyRowCounts;
  /// <summary>
  /// Logical data size: header plus key entries plus row entries. It can exceed the buffer size
  /// after an insert, which is what Overflowed detects.
  /// </summary>
  internal int FTotalPageSize;
  
  internal void SetPageType(byte Value)
  {
    // Only a real change recomputes the layout sizes and marks the page modified.
    if (Value != FPageType)
    {
      FPageType = Value;
      SetupPageSizes();
      Modified = true;
    }
  }
  
  internal void SetupPageSizes()
  {
    
    // The larger header for types above 1 matches Save and Load handling FPriorNumber only for
    // those types.
    if (FPageType < 2)
      FHeaderSize = 7;
    else
      FHeaderSize = 11;
    if (FOwnerIndex.UniqueKeys)
    {
      FKeyStreamSize = FOwnerIndex.IndexColumns.KeySize + 4;
      FRowStreamSize = 0;
    }
    else
    {
      FKeyStreamSize = FOwnerIndex.IndexColumns.KeySize + 2;
      FRowStreamSize = 8;
    }
  }
  
  internal void SetPriorNumber(int Value)
  {
    if (Value != FPriorNumber)
    {
      FPriorNumber = Value;
      Modified = true;
    }
  }
  
  internal void SetKeyCount(ushort Value)
  {
    if (Value != FKeyCount)
    {
      FKeyCount = Value;
      // Non-unique pages need FKeyCount + 1 prefix slots, so the array grows with the count; the
      // buffer bytes are not touched here.
      if (!FOwnerIndex.UniqueKeys)
        ResizeKeyRowCounts();
      Modified = true;
    }
  }
  
  internal int GetMaxKeyCount()
  {
    int result;
    // Counts how many key entries, each paired with one row entry, fit after the header. Example:
    // BufferSize 1024, header 11 and KeySize 20 on a non-unique index give (1024 - 11) / (22 + 8)
    // = 33.
    result = (TableFileManager.BufferSize - FHeaderSize) / (FKeyStreamSize + FRowStreamSize);
    return result;
  }
  
  internal int GetMinKeyCount()
  {
    int result;
    // Integer half of MaxKeyCount; for example, 33 gives 16.
    result = MaxKeyCount / 2;
    return result;
  }
  
  internal bool CanMerge(TEDBIndexPage MergePage)
  {
    bool result;
    // True when the bytes still free in this page's buffer can hold all of MergePage's data.
    result = TableFileManager.BufferSize - FTotalPageSize >= MergePage.TotalPageSize;
    return result;
  }
  
  internal bool GetOverflowed()
  {
    bool result;
    // Only turns true once an insert has grown the data past the buffer size through ResizePage.
    result = FTotalPageSize > TableFileManager.BufferSize;
    return result;
  }
  
  internal bool GetUnderflowed()
  {
    bool result;
    // Compares the row count, not the key count, with MinKeyCount; for unique indexes the two
    // counts are equal.
    result = FRowCount < MinKeyCount;
    return result;
  }
  
  /// <summary>
  /// Returns the ordinal of Key's current row among all rows on the page; GetPositionForRowCount is
  /// the inverse. Example: with prefix [0, 2, 5, 6], key 1 at row 2 gives 4.
  /// </summary>
  internal int GetRowCountForKey(TEDBIndexKey Key)
  {
    int result = 0;
    if (FOwnerIndex.UniqueKeys)
      result = Key.KeyIndex;
    else
      result = FKeyRowCounts[Key.KeyIndex] + Key.RowIndex;
    return result;
  }
  internal void RecalculateTotalPageSize()
  {
    
    // Unique pages have no row region, so only key entries add to the header.
    if (FOwnerIndex.UniqueKeys)
      FTotalPageSize = FHeaderSize + FKeyCount * FKeyStreamSize;
    else
      FTotalPageSize = FHeaderSize + FKeyCount * FKeyStreamSize + FRowCount * FRowStreamSize;
  }
  
  internal void SetKeyRowCountsCapacity(int Value)
  {
    // The requested size passes through edbcommon.BlockOffset with 64 before the comparison; the
    // array only ever grows here.
    Value = Evberel.TelriTia.Data.Engine.Units.edbcommon.BlockOffset(Value, 64);
    if (Value > FKeyRowCountsCapacity)
    {
      // Existing entries up to the new length are copied into the new array, so the prefix sums
      // survive a resize.
      int[] _prev = FKeyRowCounts;
      
      FKeyRowCounts = new int[Math.Max(Value, 0)];
      if (Value > 0 && _prev != null)
      {
        int _tmp = _prev.Length;
        int C = _tmp > Value ? Value : _tmp;
        if (C > 0)
          Array.Copy(_prev, FKeyRowCounts, C);
      }
      FKeyRowCountsCapacity = Value;
    }
  }
  
  internal void ResizeKeyRowCounts()
  {
    // One slot beyond the key count holds the total-row sentinel.
    SetKeyRowCountsCapacity(FKeyCount + 1);
  }
  
  internal void RecalculateKeyRowCounts()
  {
    
    // Unique indexes have exactly one row per key and use no prefix array.
    if (FOwnerIndex.UniqueKeys)
      FRowCount = FKeyCount;
    else
    {
      FRowCount = 0;
      int I;
      int Offset = FHeaderSize;
      TEDBMemoryStream Stream;
      for (I = 0; I < FKeyCount; I++)
      {
        // Each key's entry is stored before its own count is added, which makes the sums
        // exclusive.
        FKeyRowCounts[I] = FRowCount;
        Stream = BufferStream;
        // The row-count word sits right after the key bytes inside each key entry.
        Stream.Position = Offset + FOwnerIndex.IndexColumns.KeySize;
        FRowCount = (ushort)(FRowCount + Stream.ReadWord());
        Offset += FKeyStreamSize;
      }
      FKeyRowCounts[I] = FRowCount;
    }
  }
  
  /// <summary>
  /// Adds one to every prefix entry from StartingKeyIndex through the sentinel at FKeyCount
  /// inclusive, after a row is added ahead of those keys. A start above FKeyCount changes nothing,
  /// and the checked arithmetic throws OverflowException instead of wrapping.
  /// </summary>
  internal void IncKeyRowCounts(int StartingKeyIndex)
  {
    
    int _V2 = StartingKeyIndex;
    int _V1 = FKeyCount;
    int _V3 = _V2;
    if (_V1 >= _V3)
    {
      _V1++;
      do
      {
        checked { FKeyRowCounts[_V3] += 1; }
        _V3 = checked(_V3 + 1);
      } while (_V3 != _V1);
    }
  }
  
  /// <summary>
  /// Expects FKeyCount already raised to include the new key and the array already resized.
  /// Example: [0, 2, 5] with two keys, inserting at 1 once FKeyCount is 3: the copy gives [0, 2, 2,
  /// 5] and the increment gives [0, 2, 3, 6], so the new key starts at 2 with one row.
  /// </summary>
  internal void InsertKeyRowCount(int InsertKeyIndex)
  {
    
    Array.Copy(FKeyRowCounts, InsertKeyIndex, FKeyRowCounts, InsertKeyIndex + 1, FKeyCount - InsertKeyIndex);
    IncKeyRowCounts(checked(InsertKeyIndex + 1));
  }
  
  /// <summary>
  /// Sets the prefix of a key appended at AddKeyIndex from the previous key's prefix plus that
  /// key's row-count word, read from the buffer; index 0 starts at zero.
  /// </summary>
  internal void AddKeyRowCount(int AddKeyIndex)
  {
    
    if (AddKeyIndex > 0)
    {
      TEDBMemoryStream Stream = BufferStream;
      Stream.Position = checked(FHeaderSize + (AddKeyIndex - 1) * FKeyStreamSize + FOwnerIndex.IndexColumns.KeySize);
      FKeyRowCounts[AddKeyIndex] = checked(FKeyRowCounts[AddKeyIndex - 1] + Stream.ReadWord());
    }
    else
      FKeyRowCounts[AddKeyIndex] = 0;
  }
  
  /// <summary>
  /// Mirror of IncKeyRowCounts: subtracts one from entries StartingKeyIndex through FKeyCount
  /// inclusive after a row before them is removed.
  /// </summary>
  internal void DecKeyRowCounts(int StartingKeyIndex)
  {
    
    int _V2 = StartingKeyIndex;
    int _V1 = FKeyCount;
    int _V3 = _V2;
    if (_V1 >= _V3)
    {
      _V1++;
      do
      {
        checked { FKeyRowCounts[_V3] -= 1; }
        _V3 = checked(_V3 + 1);
      } while (_V3 != _V1);
    }
  }
  
  /// <summary>
  /// Uses FKeyCount as the count before removal, which is why DeleteKey calls this before
  /// decrementing it.
  /// </summary>
  internal void DeleteKeyRowCount(int DeleteKeyIndex)
  {
    
    if (DeleteKeyIndex < FKeyCount)
      Array.Copy(FKeyRowCounts, DeleteKeyIndex + 1, FKeyRowCounts, DeleteKeyIndex, FKeyCount - (DeleteKeyIndex + 1));
    FKeyRowCounts[FKeyCount - 1] = 0;
    DecKeyRowCounts(DeleteKeyIndex);
  }
  
  /// <summary>
  /// Bisects the prefix array for the key holding row ordinal PositionRowCount, ending on the last
  /// key that starts at or below it; RowIndex is the offset inside that key. Example: prefix [0, 2,
  /// 5] and ordinal 3 probe key 1 (2 &lt; 3, so L = 2), then key 2 (5 &gt; 3, so N = 1), so
  /// KeyIndex steps back to 1 and RowIndex is 1.
  /// </summary>
  internal void GetPositionForRowCount(int PositionRowCount, ref int KeyIndex, 
          ref int RowIndex)
  {
    int N;
    int L = 0;
    N = FKeyCount - 1;
    KeyIndex = 0;
    RowIndex = 0;
    int Comparison = -1;
    if (L <= N)
    {
      do
      {
        KeyIndex = (L + N) / 2;
        if (FKeyRowCounts[KeyIndex] > PositionRowCount)
        {
          Comparison = 1;
          N = KeyIndex - 1;
        }
        else
        if (FKeyRowCounts[KeyIndex] < PositionRowCount)
        {
          Comparison = -1;
          L = KeyIndex + 1;
        }
        else
        {
          Comparison = 0;
          break;
        }
      } while (L <= N);
    }
    // A final probe that overshot leaves KeyIndex one past the answer, so it steps back; a final
    // undershoot already sits on the answer.
    if (Comparison == 1)
      KeyIndex = checked(KeyIndex - 1);
    RowIndex = PositionRowCount - FKeyRowCounts[KeyIndex];
  }
  
  internal void ResizePage(int NewSize)
  {
    // Only grows the stream. InsertKey calls it before adding bytes, so the stream may become
    // larger than the buffer size until a split.
    if (NewSize > FBufferStream.Size)
      FBufferStream.Size = NewSize;
  }
  
  protected internal override int GetHeaderSize()
  {
    int result;
    result = FHeaderSize;
    return result;
  }
  
  public TEDBIndexPage(TEDBTableFileManager Owner) : base(Owner)
  {
    // Owner is expected to be a TEDBIndexManager, and the page adopts that manager's current
    // ActiveIndex.
    FIndexManager = Owner as TEDBIndexManager;
    FOwnerIndex = FIndexManager.ActiveIndex;
  }
  
  public override void Dispose()
  {
    // The flag keeps base.Dispose from running more than once.
    if (!Disposed_)
    {
      base.Dispose();
      Disposed_ = true;
    }
  }
  
  [Browsable(false)]
  public TEDBIndexManager IndexManager
  {
    get
    {
      
      TEDBIndexManager _tmp = FIndexManager;
      { return _tmp; }
    }
  }
  
  [Browsable(false)]
  public TEDBIndex OwnerIndex
  {
    get
    {
      
      TEDBIndex _tmp = FOwnerIndex;
      { return _tmp; }
    }
  }
  
  [Browsable(false)]
  public byte PageType
  {
    
    get
    {
      
      byte _tmp = FPageType;
      { return _tmp; }
    }
    
    set { SetPageType( value ); }
  }
  
  [Browsable(false)]
  public int PriorNumber
  {
    
    get
    {
      
      int _tmp = FPriorNumber;
      { return _tmp; }
    }
    
    set { SetPriorNumber( value ); }
  }
  
  [Browsable(false)]
  public ushort KeyCount
  {
    
    get
    {
      
      ushort _tmp = FKeyCount;
      { return _tmp; }
    }
    
    // Goes through SetKeyCount, so non-unique pages also grow the prefix array; the buffer bytes
    // and FTotalPageSize are not changed.
    set { SetKeyCount( value ); }
  }
  
  [Browsable(false)]
  public ushort RowCount
  {
    
    get
    {
      
      ushort _tmp = FRowCount;
      { return _tmp; }
    }
  }
  
  [Browsable(false)]
  public int TotalPageSize
  {
    
    get
    {
      
      int _tmp = FTotalPageSize;
      { return _tmp; }
    }
    
    // Writes the field directly, with no recalculation and without marking the page modified.
    set { FTotalPageSize = value; }
  }
  
  [Browsable(false)]
  public int[] KeyRowCounts
  {
    
    get
    {
      
      int[] _tmp = FKeyRowCounts;
      { return _tmp; }
    }
    
    set { FKeyRowCounts = value; }
  }
  
  [Browsable(false)]
  public int KeyStreamSize
  {
    get
    {
      
      int _tmp = FKeyStreamSize;
      { return _tmp; }
    }
  }
  
  [Browsable(false)]
  public int RowStreamSize
  {
    get
    {
      
      int _tmp = FRowStreamSize;
      { return _tmp; }
    }
  }
  
  [Browsable(false)]
  public int MaxKeyCount
  {
    get
    {
      
      int _tmp = GetMaxKeyCount();
      { return _tmp; }
    }
  }
  
  [Browsable(false)]
  public int MinKeyCount
  {
    get
    {
      
      int _tmp = GetMinKeyCount();
      { return _tmp; }
    }
  }
  
  [Browsable(false)]
  public bool Overflowed
  {
    get
    {
      
      bool _tmp = GetOverflowed();
      { return _tmp; }
    }
  }
  
  [Browsable(false)]
  public bool Underflowed
  {
    get
    {
      
      bool _tmp = GetUnderflowed();
      { return _tmp; }
    }
  }
  
  /// <summary>
  /// The key row counts array is copied through the sentinel slot at FKeyCount. TotalPageSize is
  /// copied for both unique and non-unique keys.
  /// </summary>
  public virtual void Assign(TEDBIndexPage FromPage)
  {
    base.Assign(FromPage);
    FOwnerIndex = FromPage.FOwnerIndex;
    FPageType = FromPage.FPageType;
    FHeaderSize = FromPage.FHeaderSize;
    FKeyStreamSize = FromPage.FKeyStreamSize;
    FRowStreamSize = FromPage.FRowStreamSize;
    FPriorNumber = FromPage.FPriorNumber;
    FKeyCount = FromPage.FKeyCount;
    FRowCount = FromPage.FRowCount;
    FTotalPageSize = FromPage.FTotalPageSize;
    if (!FOwnerIndex.UniqueKeys)
    {
      // The array is sized from the FKeyCount just copied, which leaves room for the FKeyCount + 1
      // entries copied next.
      ResizeKeyRowCounts();
      Array.Copy(FromPage.FKeyRowCounts, 0, FKeyRowCounts, 0, FKeyCount + 1);
    }
  }
  
  public virtual bool Compare(TEDBIndexPage PageToCompare)
  {
    bool result;
    result = base.Compare(PageToCompare);
    if (result)
    {
      // Adds these four header fields to whatever base.Compare already checked.
      if (FPageType != PageToCompare.FPageType || FPriorNumber != PageToCompare.FPriorNumber || FKeyCount != PageToCompare.FKeyCount || FRowCount != PageToCompare.FRowCount)
        result = false;
    }
    return result;
  }
  
  public override void Initialize()
  {
    base.Initialize();
    FOwnerIndex = FIndexManager.ActiveIndex;
    // New pages start as type 3 with no keys; the recalculations then set FRowCount and the
    // sentinel to zero and the size to the bare header.
    FPageType = 3;
    SetupPageSizes();
    FPriorNumber = 0;
    FKeyCount = 0;
    FRowCount = 0;
    if (!FOwnerIndex.UniqueKeys)
      ResizeKeyRowCounts();
    RecalculateKeyRowCounts();
    RecalculateTotalPageSize();
  }
  
  public override void Save(TEDBMemoryStream Stream)
  {
    base.Save(Stream);
    // The header is written in the order type byte, then FPriorNumber (only for types above 1),
    // then key count, and Load reads it in the same order.
    Stream.WriteByte(FPageType);
    if (FPageType > 1)
      Stream.WriteInteger(FPriorNumber);
    Stream.WriteWord(FKeyCount);
  }
  
  public override void Load(TEDBMemoryStream Stream)
  {
    base.Load(Stream);
    FPageType = Stream.ReadByte();
    // The sizes must come from the type just read before RecalculateKeyRowCounts walks the key
    // entries at header-relative offsets.
    SetupPageSizes();
    if (FPageType > 1)
      FPriorNumber = Stream.ReadInteger();
    FKeyCount = Stream.ReadWord();
    if (!FOwnerIndex.UniqueKeys)
      ResizeKeyRowCounts();
    RecalculateKeyRowCounts();
    RecalculateTotalPageSize();
  }
  
  /// <summary>
  /// Counts keys from Key's position whose Number values run consecutively, rising by one for
  /// Direction 1 and falling by one otherwise, up to MaxReadAhead, and moves Key as it goes.
  /// Example going forward from Number 10: 10 counts, Next reaches 11, which counts, then Next
  /// reaches 15, which breaks the run, giving 2.
  /// </summary>
  public int GetReadAhead(TEDBIndexKey Key, int Direction, int MaxReadAhead)
  {
    int result;
    int Read = 0;
    int CheckNumber;
    // An empty page is reported as corrupt through the index manager before any cursor movement.
    if (FKeyCount == 0)
      FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s is empty", 
              new string[] { FIndexManager.BufferName }));
    if (Direction == 1)
    {
      CheckNumber = Key.Number - 1;
      // CheckNumber trails one step behind, so the loop continues only while the key just reached
      // carries the next number.
      while (Read < MaxReadAhead && CheckNumber == Key.Number - 1)
      {
        Read = checked(Read + 1);
        CheckNumber = checked(CheckNumber + 1);
        if (!Key.Next())
          break;
      }
    }
    else
    {
      CheckNumber = Key.Number + 1;
      while (Read < MaxReadAhead && CheckNumber == Key.Number + 1)
      {
        Read = checked(Read + 1);
        CheckNumber = checked(CheckNumber - 1);
        if (!Key.Prior())
          break;
      }
    }
    result = Read;
    return result;
  }
  
  /// <summary>
  /// Finds the first key that compares equal to or above the first PartialLength values and returns
  /// the final comparison. UseSequentialSearch scans forward from key 0 instead of bisecting.
  /// </summary>
  public int SearchPartial(TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, 
          TEDBIndexKey SearchKey, bool UseSequentialSearch = false)
  {
    int result;
    int Comparison = -1;
    int L, N;
    if (FKeyCount == 0)
      FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s is empty", 
              new string[] { FIndexManager.BufferName }));
    L = 0;
    N = FKeyCount - 1;
    if (UseSequentialSearch)
    {
      if (L <= N)
      {
        do
        {
          SearchKey.MoveTo(L);
          Comparison = SearchKey.Compare(SearchValues, PartialLength, CaseInsensitive);
          // Stops at the first key that is not below the search values.
          if (Comparison >= 0 && Comparison <= 1)
            break;
          L = checked(L + 1);
        } while (L <= N);
      }
    }
    else
    if (L <= N)
    {
      do
      {
        SearchKey.MoveTo((L + N) / 2);
        Comparison = SearchKey.Compare(SearchValues, PartialLength, CaseInsensitive);
        // Equal and greater both lower the upper bound, so the bisection converges on the leftmost
        // match.
        if (Comparison != -1)
        {
          if (Comparison >= -1 && Comparison <= 1)
            N = SearchKey.KeyIndex - 1;
        }
        else
          L = SearchKey.KeyIndex + 1;
      } while (L <= N);
    }
    if (Comparison != -1)
    {
      if (Comparison >= -1 && Comparison <= 1)
      {
        // On type 0 and 1 pages, a found or greater key moves the cursor back one position with
        // Prior.
        if (FPageType < 2)
          SearchKey.Prior();
      }
    }
    else
    {
      // Every probe was below the search values, so the cursor goes to LastRow. On type 2 and
      // higher pages Next is tried, and when it succeeds the comparison is redone at the new
      // position.
      SearchKey.LastRow();
      if (FPageType > 1)
      {
        if (SearchKey.Next())
          Comparison = SearchKey.Compare(SearchValues, PartialLength, CaseInsensitive);
      }
    }
    result = Comparison;
    return result;
  }
  
  /// <summary>
  /// Bisects for a key equal to SearchValues across all values. Unlike SearchPartial, the first
  /// equal probe ends the search rather than seeking the leftmost match.
  /// </summary>
  public int Search(TEDBValues SearchValues, bool CaseInsensitive, TEDBIndexKey SearchKey)
  {
    int result;
    int Comparison = -1;
    int L, N;
    if (FKeyCount == 0)
      FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s is empty", 
              new string[] { FIndexManager.BufferName }));
    L = 0;
    N = FKeyCount - 1;
    if (L <= N)
    {
      do
      {
        SearchKey.MoveTo((L + N) / 2);
        Comparison = SearchKey.Compare(SearchValues, 0, CaseInsensitive);
        if (Comparison == -1)
          L = SearchKey.KeyIndex + 1;
        else
        if (Comparison == 0)
          break;
        else
        if (Comparison == 1)
          N = SearchKey.KeyIndex - 1;
      } while (L <= N);
    }
    if (Comparison != -1)
    {
      // Only a greater result steps back on type 0 and 1 pages; an exact match keeps the cursor on
      // the matched key.
      if (Comparison == 1)
      {
        if (FPageType < 2)
          SearchKey.Prior();
      }
    }
    else
    {
      SearchKey.LastRow();
      if (FPageType > 1)
      {
        if (SearchKey.Next())
          Comparison = SearchKey.Compare(SearchValues, 0, CaseInsensitive);
      }
    }
    result = Comparison;
    return result;
  }
  
  /// <summary>
  /// Finds the first key above the first PartialLength values, treating equal keys like smaller
  /// ones, so the cursor passes beyond a run of matches.
  /// </summary>
  public int SearchNextPartial(TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, 
          TEDBIndexKey SearchKey, bool UseSequentialSearch = false)
  {
    int result;
    int Comparison = -1;
    int L, N;
    if (FKeyCount == 0)
      FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s is empty", 
              new string[] { FIndexManager.BufferName }));
    L = 0;
    N = FKeyCount - 1;
    if (UseSequentialSearch)
    {
      if (L <= N)
      {
        do
        {
          SearchKey.MoveTo(L);
          Comparison = SearchKey.Compare(SearchValues, PartialLength, CaseInsensitive);
          // The sequential scan stops only on a key above the search values.
          if (Comparison == 1)
            break;
          L = checked(L + 1);
        } while (L <= N);
      }
    }
    else
    if (L <= N)
    {
      do
      {
        SearchKey.MoveTo((L + N) / 2);
        Comparison = SearchKey.Compare(SearchValues, PartialLength, CaseInsensitive);
        if (Comparison >= -1 && Comparison <= 0)
          L = SearchKey.KeyIndex + 1;
        else
        if (Comparison == 1)
          N = SearchKey.KeyIndex - 1;
      } while (L <= N);
    }
    // Equal is grouped with below here: both end at LastRow, followed by the Next attempt on type
    // 2 and higher pages.
    if (Comparison < -1 || Comparison > 0)
    {
      if (Comparison == 1)
      {
        if (FPageType < 2)
          SearchKey.Prior();
      }
    }
    else
    {
      SearchKey.LastRow();
      if (FPageType > 1)
      {
        if (SearchKey.Next())
          Comparison = SearchKey.Compare(SearchValues, PartialLength, CaseInsensitive);
      }
    }
    result = Comparison;
    return result;
  }
  
  /// <summary>
  /// Bisects like Search, but an exact match is then handled like a smaller key: the cursor goes to
  /// LastRow and, on type 2 and higher pages, tries Next.
  /// </summary>
  public int SearchNext(TEDBValues SearchValues, bool CaseInsensitive, TEDBIndexKey SearchKey)
  {
    int result;
    int Comparison = -1;
    int L, N;
    if (FKeyCount == 0)
      FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s is empty", 
              new string[] { FIndexManager.BufferName }));
    L = 0;
    N = FKeyCount - 1;
    if (L <= N)
    {
      do
      {
        SearchKey.MoveTo((L + N) / 2);
        Comparison = SearchKey.Compare(SearchValues, 0, CaseInsensitive);
        if (Comparison == -1)
          L = SearchKey.KeyIndex + 1;
        else
        if (Comparison == 0)
          break;
        else
        if (Comparison == 1)
          N = SearchKey.KeyIndex - 1;
      } while (L <= N);
    }
    if (Comparison < -1 || Comparison > 0)
    {
      if (Comparison == 1)
      {
        if (FPageType < 2)
          SearchKey.Prior();
      }
    }
    else
    {
      SearchKey.LastRow();
      if (FPageType > 1)
      {
        if (SearchKey.Next())
          Comparison = SearchKey.Compare(SearchValues, 0, CaseInsensitive);
      }
    }
    result = Comparison;
    return result;
  }
  
  /// <summary>
  /// The same leftmost search as SearchPartial, done over full TEDBKeyValues and case-sensitive, to
  /// locate where a range starts.
  /// </summary>
  public int SearchRangeStartKey(TEDBKeyValues SearchKeyValues, TEDBIndexKey SearchKey)
  {
    int result;
    int Comparison = -1;
    int L, N;
    if (FKeyCount == 0)
      FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s is empty", 
              new string[] { FIndexManager.BufferName }));
    L = 0;
    N = FKeyCount - 1;
    if (L <= N)
    {
      do
      {
        SearchKey.MoveTo((L + N) / 2);
        Comparison = SearchKey.Compare(SearchKeyValues, 0, false);
        if (Comparison != -1)
        {
          if (Comparison >= -1 && Comparison <= 1)
            N = SearchKey.KeyIndex - 1;
        }
        else
          L = SearchKey.KeyIndex + 1;
      } while (L <= N);
    }
    if (Comparison != -1)
    {
      if (Comparison >= -1 && Comparison <= 1)
      {
        if (FPageType < 2)
          SearchKey.Prior();
      }
    }
    else
    {
      SearchKey.LastRow();
      if (FPageType > 1)
      {
        if (SearchKey.Next())
          Comparison = SearchKey.Compare(SearchKeyValues, 0, false);
      }
    }
    result = Comparison;
    return result;
  }
  
  /// <summary>
  /// Upper-bound search: equal keys raise the lower bound. A greater result always steps back with
  /// Prior on every page type, so the cursor rests on the last key not above the values; otherwise
  /// it goes to LastRow.
  /// </summary>
  public int SearchRangeEndKey(TEDBKeyValues SearchKeyValues, TEDBIndexKey SearchKey)
  {
    int result;
    int Comparison = -1;
    int L, N;
    if (FKeyCount == 0)
      FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s is empty", 
              new string[] { FIndexManager.BufferName }));
    L = 0;
    N = FKeyCount - 1;
    if (L <= N)
    {
      do
      {
        SearchKey.MoveTo((L + N) / 2);
        Comparison = SearchKey.Compare(SearchKeyValues, 0, false);
        if (Comparison >= -1 && Comparison <= 0)
          L = SearchKey.KeyIndex + 1;
        else
        if (Comparison == 1)
          N = SearchKey.KeyIndex - 1;
      } while (L <= N);
    }
    if (Comparison < -1 || Comparison > 0)
    {
      if (Comparison == 1)
        SearchKey.Prior();
    }
    else
      SearchKey.LastRow();
    result = Comparison;
    return result;
  }
  
  /// <summary>
  /// Locates an exact key, then narrows to a row by SearchKeyValues.RowID through SearchRow.
  /// </summary>
  public int SearchKey(TEDBKeyValues SearchKeyValues, TEDBIndexKey SearchKey)
  {
    int result;
    int Comparison = -1;
    int L, N;
    if (FKeyCount == 0)
      FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s is empty", 
              new string[] { FIndexManager.BufferName }));
    L = 0;
    N = FKeyCount - 1;
    if (L <= N)
    {
      do
      {
        SearchKey.MoveTo((L + N) / 2);
        Comparison = SearchKey.Compare(SearchKeyValues, 0, false);
        if (Comparison == -1)
          L = SearchKey.KeyIndex + 1;
        else
        if (Comparison == 0)
          break;
        else
        if (Comparison == 1)
          N = SearchKey.KeyIndex - 1;
      } while (L <= N);
    }
    if (Comparison != -1)
    {
      switch (Comparison)
      {
        case 1:
        if (FPageType < 2)
          SearchKey.Prior();
        break;
        case 0:
        // Row-level results are adjusted like key-level ones: a greater row steps back on type 0
        // and 1 pages, and a smaller row steps forward on type 2 and higher pages.
        Comparison = SearchKey.SearchRow(SearchKeyValues.RowID);
        if (Comparison != -1)
        {
          if (Comparison == 1)
          {
            if (FPageType < 2)
              SearchKey.Prior();
          }
        }
        else
        {
          if (FPageType > 1)
            SearchKey.Next();
        }
        break;
      }
    }
    else
    {
      SearchKey.LastRow();
      if (FPageType > 1)
      {
        if (SearchKey.Next())
          Comparison = SearchKey.Compare(SearchKeyValues, 0, false);
      }
    }
    result = Comparison;
    return result;
  }
  
  /// <summary>
  /// Positions the cursor at the insertion point. It has no empty-page check because InsertKey
  /// handles that case itself. Example: keys A, C, E and value D probe C (-1, so L = 2), then E (1,
  /// so N = 1), so the cursor stays on index 2, in front of E.
  /// </summary>
  public int SearchKeyForInsert(TEDBKeyValues SearchKeyValues, TEDBIndexKey SearchKey)
  {
    int result;
    int Comparison = -1;
    int L, N;
    SearchKey.First();
    L = 0;
    N = FKeyCount - 1;
    if (L <= N)
    {
      do
      {
        SearchKey.MoveTo((L + N) / 2);
        Comparison = SearchKey.Compare(SearchKeyValues, 0, false);
        if (Comparison != -1)
        {
          if (Comparison == 0)
            break;
          else
          if (Comparison == 1)
            N = SearchKey.KeyIndex - 1;
        }
        else
          L = SearchKey.KeyIndex + 1;
      } while (L <= N);
    }
    // The last probe decides: an equal key runs SearchRowForInsert to pick the row position, a
    // smaller key moves one key right, and a greater key stays.
    if (Comparison != -1)
    {
      if (Comparison == 0)
        SearchKey.SearchRowForInsert(SearchKeyValues.RowID);
    }
    else
      SearchKey.MoveTo(checked(SearchKey.KeyIndex + 1));
    result = Comparison;
    return result;
  }
  
  /// <summary>
  /// Adds one row, either as a new key entry or as an extra row under an existing key, keeping the
  /// counts, prefix array and FTotalPageSize in step. The buffer may grow past its size through
  /// ResizePage, after which Overflowed reports true.
  /// </summary>
  public void InsertKey(TEDBKeyValues NewValues, int NewNumber, TEDBIndexKey NewKey)
  {
    int Comparison;
    if (FKeyCount > 0)
      Comparison = SearchKeyForInsert(NewValues, NewKey);
    else
    {
      NewKey.First();
      Comparison = 1;
    }
    TEDBMemoryStream Stream;
    if (FOwnerIndex.UniqueKeys)
    {
      // An equal key on a unique index is reported as corrupt.
      if (Comparison == 0)
        FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The index %s contains duplicate keys", 
                new string[] { FOwnerIndex.Name }));
      ResizePage(checked(FTotalPageSize + FKeyStreamSize));
      // Appending after the last key needs no InsertSpace because nothing follows it; inserting
      // earlier first opens a key-sized gap at the insertion index.
      if (NewKey.KeyIndex == checked(FKeyCount + 0))
      {
        FKeyCount = checked((ushort)(FKeyCount + 1));
        FRowCount = checked((ushort)(FRowCount + 1));
      }
      else
      {
        FKeyCount = checked((ushort)(FKeyCount + 1));
        FRowCount = checked((ushort)(FRowCount + 1));
        Stream = BufferStream;
        Stream.Position = checked(FHeaderSize + NewKey.KeyIndex * FKeyStreamSize);
        Stream.InsertSpace(FKeyStreamSize, checked(FTotalPageSize + 0));
      }
      FTotalPageSize = checked(FTotalPageSize + FKeyStreamSize);
      // The cursor is then filled with the new values, the number and a row count of 1.
      NewKey.Initialize();
      NewKey.Assign(NewValues);
      NewKey.Number = NewNumber;
      NewKey.RowCount = 1;
    }
    else
    if (Comparison != 0)
    {
      // Room for one key entry plus its first row entry.
      ResizePage(checked(FTotalPageSize + FKeyStreamSize + FRowStreamSize));
      if (NewKey.KeyIndex == FKeyCount)
      {
        FKeyCount = checked((ushort)(FKeyCount + 1));
        FRowCount = checked((ushort)(FRowCount + 1));
        // The counts are raised first so that ResizeKeyRowCounts sizes the prefix array for the
        // new key and the sentinel.
        ResizeKeyRowCounts();
        AddKeyRowCount(NewKey.KeyIndex);
        Stream = BufferStream;
        Stream.Position = checked(FHeaderSize + NewKey.KeyIndex * FKeyStreamSize);
        // The key slot is opened at the end of the key run, just ahead of the row region. The new
        // key's row belongs at the very end of the data, so only the size is raised for it.
        Stream.InsertSpace(FKeyStreamSize, checked(FTotalPageSize + 0));
        FTotalPageSize = checked(FTotalPageSize + FKeyStreamSize + FRowStreamSize);
      }
      else
      {
        FKeyCount = checked((ushort)(FKeyCount + 1));
        FRowCount = checked((ushort)(FRowCount + 1));
        ResizeKeyRowCounts();
        InsertKeyRowCount(NewKey.KeyIndex);
        Stream = BufferStream;
        Stream.Position = checked(FHeaderSize + NewKey.KeyIndex * FKeyStreamSize);
        Stream.InsertSpace(FKeyStreamSize, checked(FTotalPageSize + 0));
        FTotalPageSize = checked(FTotalPageSize + FKeyStreamSize);
        Stream = BufferStream;
        // With FKeyCount already raised, this is the start of the shifted row region plus the new
        // key's prefix, where its first row goes.
        Stream.Position = checked(FHeaderSize + FKeyCount * FKeyStreamSize + 
                checked(FKeyRowCounts[NewKey.KeyIndex] * FRowStreamSize));
        Stream.InsertSpace(FRowStreamSize, checked(FTotalPageSize + 0));
        FTotalPageSize = checked(FTotalPageSize + FRowStreamSize);
      }
      NewKey.Initialize();
      NewKey.Assign(NewValues);
      NewKey.Number = NewNumber;
      NewKey.RowCount = 1;
    }
    else
    {
      // The row already exists when Number matches and the cursor sits on a real row of this key.
      // IndexType 4 then returns without changes; any other type reports corruption.
      if (NewNumber == NewKey.Number && NewKey.KeyIndex < FKeyCount && NewKey.RowIndex < NewKey.RowCount)
      {
        if (FIndexManager.ActiveIndex.IndexType != 4)
          FIndexManager.CorruptError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The index %s contains duplicate keys", 
                  new string[] { FIndexManager.ActiveIndex.Name }));
        else
          return;
      }
      FRowCount = checked((ushort)(FRowCount + 1));
      ResizePage(checked(FTotalPageSize + FRowStreamSize));
      // A row added after the last row of the last key lands at the end of the data, so only the
      // size grows. Otherwise the later prefixes are bumped and a row-sized gap is opened at the
      // key's prefix plus RowIndex.
      if (NewKey.KeyIndex == checked(FKeyCount - 1) && NewKey.RowIndex == 
              NewKey.RowCount)
        FTotalPageSize = checked(FTotalPageSize + FRowStreamSize);
      else
      {
        IncKeyRowCounts(checked(NewKey.KeyIndex + 1));
        Stream = BufferStream;
        Stream.Position = checked(FHeaderSize + FKeyCount * FKeyStreamSize + 
                checked(FKeyRowCounts[NewKey.KeyIndex] + NewKey.RowIndex) * FRowStreamSize);
        Stream.InsertSpace(FRowStreamSize, checked(FTotalPageSize + 0));
        FTotalPageSize = checked(FTotalPageSize + FRowStreamSize);
      }
      NewKey.RowID = NewValues.RowID;
      NewKey.Number = NewNumber;
      NewKey.IncRowCount(1);
    }
    // The manager's counters follow the page type: types above 1 count external keys, type 1
    // counts internal keys, and type 0 counts neither.
    if (FPageType > 1)
      FIndexManager.IncExternalKeys();
    else
    if (FPageType == 1)
      FIndexManager.IncInternalKeys();
    Modified = true;
  }
  
  /// <summary>
  /// Moves the upper part of this page into NewPage, writing from NewPage's header onward, then
  /// shrinks this page to what it keeps.
  /// </summary>
  public void Split(TEDBIndexPage NewPage)
  {
    int NavigateCount, RowCount, KeepRowCount, RowsNeeded, SplitKeyIndex = 0, SplitRowIndex = 0, KeepKeyCount, OverflowKeyCount, BytesNeeded, SplitKeyRows;
    TEDBMemoryStream Stream;
    if (FOwnerIndex.UniqueKeys)
    {
      // Keeps the ceiling half of the keys; for example, 7 keys give SplitKeyIndex 4, keeping keys
      // 0 to 3 and moving 3.
      SplitKeyIndex = FKeyCount - (FKeyCount >> 1);
      NavigateCount = FKeyCount - SplitKeyIndex;
      Stream = BufferStream;
      Stream.Position = FHeaderSize + SplitKeyIndex * FKeyStreamSize;
      NewPage.BufferStream.Position = FHeaderSize;
      Stream.MoveTo(NewPage.BufferStream, NavigateCount * FKeyStreamSize);
      NewPage.KeyCount = (ushort)NavigateCount;
      NewPage.RecalculateKeyRowCounts();
      NewPage.RecalculateTotalPageSize();
      NewPage.Modified = true;
      FKeyCount = (ushort)SplitKeyIndex;
    }
    else
    {
      NavigateCount = 0;
      RowCount = 0;
      OverflowKeyCount = 0;
      KeepKeyCount = 0;
      // Non-unique pages split by rows. The target is the ceiling half of FRowCount, which is then
      // nudged until both halves fit in the buffer.
      RowsNeeded = FRowCount - (FRowCount >> 1);
      while (true)
      {
        GetPositionForRowCount(RowsNeeded, ref SplitKeyIndex, ref SplitRowIndex);
        NavigateCount = FKeyCount - SplitKeyIndex;
        // A split at a key's first row moves that key whole; a split inside a key leaves the key
        // on both pages, each with its share of rows.
        if (SplitRowIndex == 0)
        {
          OverflowKeyCount = NavigateCount;
          KeepKeyCount = SplitKeyIndex;
        }
        else
        {
          OverflowKeyCount = NavigateCount - 1;
          KeepKeyCount = SplitKeyIndex + 1;
        }
        KeepRowCount = FKeyRowCounts[SplitKeyIndex] + SplitRowIndex;
        RowCount = FRowCount - KeepRowCount;
        BytesNeeded = NewPage.HeaderSize + NavigateCount * FKeyStreamSize + RowCount * FRowStreamSize;
        // If NewPage would be too large, this page keeps one more row; if this page would still be
        // too large, it keeps one fewer.
        if (BytesNeeded <= TableFileManager.BufferSize)
        {
          BytesNeeded = FHeaderSize + KeepKeyCount * FKeyStreamSize + KeepRowCount * FRowStreamSize;
          if (BytesNeeded <= TableFileManager.BufferSize)
            break;
          RowsNeeded--;
        }
        else
          RowsNeeded++;
      }
      Stream = BufferStream;
      Stream.Position = FHeaderSize + SplitKeyIndex * FKeyStreamSize;
      NewPage.BufferStream.Position = FHeaderSize;
      // Copies the key entries from SplitKeyIndex onward, including a key whose rows are divided
      // between both pages.
      Stream.MoveTo(NewPage.BufferStream, NavigateCount * FKeyStreamSize);
      Stream = BufferStream;
      // The row entries from the split row onward go after NewPage's key run.
      Stream.Position = FHeaderSize + FKeyCount * FKeyStreamSize + 
              (FKeyRowCounts[SplitKeyIndex] + SplitRowIndex) * FRowStreamSize;
      NewPage.BufferStream.Position = NewPage.HeaderSize + NavigateCount * NewPage.KeyStreamSize;
      Stream.MoveTo(NewPage.BufferStream, RowCount * FRowStreamSize);
      Stream = BufferStream;
      Stream.Position = FHeaderSize + SplitKeyIndex * FKeyStreamSize + FOwnerIndex.IndexColumns.KeySize;
      // The split key's original row count is divided: NewPage's first key gets the rows from
      // SplitRowIndex on, and this page's copy keeps SplitRowIndex. Example: 5 rows split at row 2
      // leave 2 here and move 3.
      SplitKeyRows = Stream.ReadWord();
      NewPage.KeyCount = (ushort)NavigateCount;
      Stream = NewPage.BufferStream;
      Stream.Position = NewPage.HeaderSize + NewPage.OwnerIndex.IndexColumns.KeySize;
      Stream.WriteWord((ushort)(SplitKeyRows - SplitRowIndex));
      NewPage.RecalculateKeyRowCounts();
      NewPage.RecalculateTotalPageSize();
      NewPage.Modified = true;
      Stream = BufferStream;
      Stream.Position = FHeaderSize + SplitKeyIndex * FKeyStreamSize + FOwnerIndex.IndexColumns.KeySize;
      Stream.WriteWord((ushort)SplitRowIndex);
      // Key entries past the kept ones are deleted from the buffer. The moved row entries are not
      // deleted, but the recalculated FTotalPageSize covers only the kept keys and rows.
      if (OverflowKeyCount > 0)
      {
        Stream = BufferStream;
        Stream.Position = FHeaderSize + KeepKeyCount * FKeyStreamSize;
        Stream.DeleteSpace(OverflowKeyCount * FKeyStreamSize, FTotalPageSize);
        FKeyCount = (ushort)(FKeyCount - OverflowKeyCount);
      }
    }
    // Rebuilds this page's counts and size from the reduced key run.
    RecalculateKeyRowCounts();
    RecalculateTotalPageSize();
    Modified = true;
  }
  
  /// <summary>
  /// Removes the row at ExistingKey's cursor, together with its key entry when that was the key's
  /// only row, reversing InsertKey's bookkeeping.
  /// </summary>
  public void DeleteKey(TEDBIndexKey ExistingKey)
  {
    TEDBMemoryStream Stream;
    if (FOwnerIndex.UniqueKeys)
    {
      // Removing the last entry of a unique page needs no DeleteSpace; only the logical size
      // shrinks.
      if (ExistingKey.KeyIndex < checked(FKeyCount - 1))
      {
        Stream = BufferStream;
        Stream.Position = checked(FHeaderSize + ExistingKey.KeyIndex * FKeyStreamSize);
        Stream.DeleteSpace(FKeyStreamSize, FTotalPageSize);
      }
      FKeyCount = checked((ushort)(FKeyCount - 1));
      FTotalPageSize = checked(FTotalPageSize - FKeyStreamSize);
    }
    else
    if (ExistingKey.KeyIndex == checked(FKeyCount - 1) && ExistingKey.RowIndex == 
            checked(ExistingKey.RowCount - 1))
    {
      // For the last row of the last key: with several rows, only the key's count and the size
      // drop because the row sits at the end of the data; a sole row takes the whole key entry
      // with it.
      if (ExistingKey.RowCount > 1)
      {
        ExistingKey.DecRowCount(1);
        FTotalPageSize = checked(FTotalPageSize - FRowStreamSize);
      }
      else
      {
        FKeyRowCounts[ExistingKey.KeyIndex] = 0;
        Stream = BufferStream;
        Stream.Position = checked(FHeaderSize + ExistingKey.KeyIndex * FKeyStreamSize);
        Stream.DeleteSpace(FKeyStreamSize, FTotalPageSize);
        FTotalPageSize = checked(FTotalPageSize - (FKeyStreamSize + FRowStreamSize));
        FKeyCount = checked((ushort)(FKeyCount - 1));
      }
    }
    else
    if (ExistingKey.RowCount > 1)
    {
      // Removes the row entry at the key's prefix plus RowIndex, then lowers every later prefix.
      Stream = BufferStream;
      Stream.Position = checked(FHeaderSize + FKeyCount * FKeyStreamSize + 
              checked(FKeyRowCounts[ExistingKey.KeyIndex] + ExistingKey.RowIndex) * FRowStreamSize);
      Stream.DeleteSpace(FRowStreamSize, FTotalPageSize);
      ExistingKey.DecRowCount(1);
      FTotalPageSize = checked(FTotalPageSize - FRowStreamSize);
      DecKeyRowCounts(checked(ExistingKey.KeyIndex + 1));
    }
    else
    {
      // The row goes before the key entry because its offset uses FKeyCount and key positions from
      // before the key is removed.
      Stream = BufferStream;
      Stream.Position = checked(FHeaderSize + FKeyCount * FKeyStreamSize + 
              checked(FKeyRowCounts[ExistingKey.KeyIndex] + ExistingKey.RowIndex) * FRowStreamSize);
      Stream.DeleteSpace(FRowStreamSize, FTotalPageSize);
      FTotalPageSize = checked(FTotalPageSize - FRowStreamSize);
      Stream = BufferStream;
      Stream.Position = checked(FHeaderSize + ExistingKey.KeyIndex * FKeyStreamSize);
      Stream.DeleteSpace(FKeyStreamSize, FTotalPageSize);
      FTotalPageSize = checked(FTotalPageSize - FKeyStreamSize);
      // DeleteKeyRowCount runs before FKeyCount drops because it expects the old count.
      DeleteKeyRowCount(ExistingKey.KeyIndex);
      FKeyCount = checked((ushort)(FKeyCount - 1));
    }
    FRowCount = checked((ushort)(FRowCount - 1));
    if (FPageType > 1)
      FIndexManager.DecExternalKeys();
    else
    if (FPageType == 1)
      FIndexManager.DecInternalKeys();
    Modified = true;
  }
  
  /// <summary>
  /// Appends this page's key entries after MergePage's keys and its row entries after MergePage's
  /// rows, then leaves this page with zero keys. For non-unique indexes, the first
  /// MergeAdjustKeyCount key entries are not copied, while all rows are.
  /// </summary>
  public void Merge(TEDBIndexPage MergePage, int MergeAdjustKeyCount)
  {
    int KeyCount;
    TEDBMemoryStream Stream;
    if (FOwnerIndex.UniqueKeys)
    {
      KeyCount = FKeyCount;
      Stream = MergePage.BufferStream;
      // Opens a gap after MergePage's key entries, ahead of its row region, sized for the incoming
      // keys.
      Stream.Position = checked(MergePage.HeaderSize + MergePage.KeyCount * 
              MergePage.KeyStreamSize);
      Stream.InsertSpace(checked(KeyCount * MergePage.KeyStreamSize), checked(MergePage.TotalPageSize + 
              0));
      Stream = BufferStream;
      Stream.Position = FHeaderSize;
      Stream.MoveTo(MergePage.BufferStream, KeyCount * FKeyStreamSize);
      MergePage.KeyCount = checked((ushort)(MergePage.KeyCount + KeyCount));
      MergePage.RecalculateKeyRowCounts();
      MergePage.RecalculateTotalPageSize();
      MergePage.Modified = true;
    }
    else
    {
      KeyCount = checked(FKeyCount - MergeAdjustKeyCount);
      if (KeyCount > 0)
      {
        Stream = MergePage.BufferStream;
        Stream.Position = checked(MergePage.HeaderSize + MergePage.KeyCount * 
                MergePage.KeyStreamSize);
        Stream.InsertSpace(checked(KeyCount * MergePage.KeyStreamSize), checked(MergePage.TotalPageSize + 
                0));
        Stream = BufferStream;
        Stream.Position = checked(FHeaderSize + MergeAdjustKeyCount * FKeyStreamSize);
        Stream.MoveTo(MergePage.BufferStream, KeyCount * FKeyStreamSize);
        MergePage.KeyCount = checked((ushort)(MergePage.KeyCount + KeyCount));
      }
      // MergePage.KeyCount already includes the new keys while RowCount is still the old total, so
      // this position is the end of MergePage's data, where the rows are appended.
      MergePage.BufferStream.Position = checked(MergePage.HeaderSize + 
              MergePage.KeyCount * MergePage.KeyStreamSize + MergePage.RowCount * MergePage.RowStreamSize);
      // This page's own row total; every row entry is moved.
      int MoveRowCount = RowCount;
      Stream = BufferStream;
      Stream.Position = checked(FHeaderSize + FKeyCount * FKeyStreamSize);
      Stream.MoveTo(MergePage.BufferStream, MoveRowCount * FRowStreamSize);
      // The prefix array is sized for the new key count, then rebuilt from the row-count words in
      // the merged key entries.
      MergePage.ResizeKeyRowCounts();
      MergePage.RecalculateKeyRowCounts();
      MergePage.RecalculateTotalPageSize();
      MergePage.Modified = true;
    }
    FKeyCount = 0;
    Modified = true;
  }
  
  /// <summary>
  /// RunClassConstructor runs edblocal's type initializer if it has not yet run, so that static
  /// state exists before this class is used.
  /// </summary>
  static TEDBIndexPage()
  {
    RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
  }

  [ComVisible(false)]
  [CLSCompliant(false)]
  public class MetaClass : TEDBTableFileBuffer.ni
  {
    public MetaClass() : base()
    {
      // Records TEDBIndexPage's type handle as the instance type this metaclass creates.
      FInstanceTypeHandle = typeof(TEDBIndexPage).TypeHandle;
      FClassParent = TEDBTableFileBuffer.ni.ajw;
    }
    
    public static TEDBIndexPage.MetaClass Instance;
    
    /// <summary>
    /// Creates a page for Owner; the new page adopts Owner's active index at that moment.
    /// </summary>
    public override object xg(TEDBTableFileManager Owner)
    {
      object result;
      result = new TEDBIndexPage(Owner);
      return result;
    }
    
    /// <summary>
    /// Creates the shared Instance, then forces TEDBIndexPage's own type initializer to run.
    /// </summary>
    static MetaClass()
    {
      Instance = new TEDBIndexPage.MetaClass();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexPage).TypeHandle);
    }
  }
}
}
