/*
 * Walks an index one row entry at a time. The current position is the page held in FPage, plus a
 * key slot (FKeyNumber) and a row-ID slot within that key (FRowIDNumber). Next and Prior step
 * through row IDs, then keys, then to the neighbouring page fetched from the shared index manager,
 * and each fetched page is handed back with PutPage. An optional start/end range, tested through
 * CheckRange, turns a step past either bound into EOF or BOF without moving. Every navigation
 * method first writes FIndexNumber into the manager's IndexNumber, and a page fetch that sets
 * FoundChanges leaves the position where it was.
 */
using Borland.Delphi;
using edbcommon.Units;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using edbvalue;
using edbnavigate;

namespace edblocal
{
    /// <summary>
    /// Navigator bound to one index of an index manager; it is created directly or through
    /// MetaClass.CreateNavigator and released with Dispose.
    /// </summary>
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBIndexNavigator : edbnavigate.TEDBNavigator, System.IDisposable
    {
        /// <summary>
        /// Keeps the FPage object and fills it from Value with Assign instead of swapping the
        /// reference, so Value stays with the caller; a null Value resets FPage to an empty page.
        /// </summary>
        internal void SetPage(edblocal.TEDBIndexPage Value) {
            if ((Value == default(object))) {
                this.FPage.Initialize();
            }
            else {
                this.FPage.Assign(Value);
            }
        }
        
        /// <summary>
        /// Returns the key entry at the current key and row-ID slots, or the default value when the
        /// page holds no keys.
        /// </summary>
        internal edblocal.TEDBIndexKey GetKey() {
            edblocal.TEDBIndexKey result1;
            if ((this.FPage.KeyCount > ((uint)(0)))) {
                result1 = this.FPage[this.FKeyNumber, this.FRowIDNumber];
            }
            else {
                result1 = default(edblocal.TEDBIndexKey);
            }
            return result1;
        }
        
        /// <summary>
        /// Moves the search one level deeper and grows the level array when FLevel reaches
        /// FNumLevels, so FLevels[FLevel] always exists. Example: FNumLevels 1 and FLevel 0 give
        /// FLevel 1, then SetNumLevels(2).
        /// </summary>
        internal void IncLevel() {
            this.FLevel = (this.FLevel + 1);
            if ((this.FLevel == this.FNumLevels)) {
                this.SetNumLevels((this.FLevel + 1));
            }
        }
        
        /// <summary>
        /// Advances the current level's search slot by one key and returns the comparison of that
        /// key's first row entry with SearchValues. At the last key of a page it moves to the next
        /// page and returns the old page to the manager. At the last key of the last page the slot
        /// stays put and the same key is compared again. If the fetch reports changes, nothing
        /// moves and 0 is returned.
        /// </summary>
        internal int SearchNextHigherKey(edbvalue.TEDBKeyValues SearchValues, int PartialLength, bool CaseInsensitive, ref bool FoundChanges) {
            int result1 = 0;
            // A ref local, so the slot and page changes below are written straight into the
            // FLevels element.
            ref edblocal.TEDBIndexLevel Level1 = ref this.FLevels[this.FLevel];
            if ((Level1.SearchKeyNumber == (Level1.Page.KeyCount - 1))) {
                if ((Level1.Page.NextNumber != 0)) {
                    edblocal.TEDBIndexPage Page = this.FIndexManager.GetPage(Level1.Page.NextNumber, ref FoundChanges);
                    if (!FoundChanges) {
                        // The old page goes back to the manager before the level takes the new
                        // one; the new page is kept by the level, not returned here.
                        this.FIndexManager.PutPage(Level1.Page);
                        Level1.Page = Page;
                        Level1.SearchKeyNumber = 0;
                        Level1.SearchRowIDNumber = 0;
                    }
                }
            }
            else {
                Level1.SearchKeyNumber = (Level1.SearchKeyNumber + 1);
                Level1.SearchRowIDNumber = 0;
            }
            if (!FoundChanges) {
                // Compared at row-ID slot 0 whatever SearchRowIDNumber holds.
                result1 = Level1.Page[Level1.SearchKeyNumber, 0].Compare(SearchValues, PartialLength, CaseInsensitive);
            }
            return result1;
        }
        
        /// <summary>
        /// Drops the position by emptying the page and putting both slots at 0, unlike the -1 used
        /// after a move on an empty index.
        /// </summary>
        protected internal override void ClearActiveRow() {
            this.FPage.Initialize();
            this.FKeyNumber = 0;
            this.FRowIDNumber = 0;
        }
        
        /// <summary>
        /// Counts all rows of the table's rowset, not just those inside an active range.
        /// </summary>
        protected internal override int GetRowCount() {
            int result1 = this.FIndexManager.TableManager.RowsetManager().RowCount;
            return result1;
        }
        
        /// <summary>
        /// ExistingRowNumber is not consulted; with a range on, validity depends only on whether
        /// the current key lies inside it.
        /// </summary>
        protected internal override bool RowValid(int ExistingRowNumber) {
            bool result1;
            if (this.FRangeInEffect) {
                result1 = (this.CheckRange(this.Key) == 0);
            }
            else {
                result1 = true;
            }
            return result1;
        }
        
        /// <summary>
        /// Row number stored in the current key entry; 0 when the page is empty.
        /// </summary>
        protected internal override int GetRowNumber() {
            int result1;
            if ((this.FPage.KeyCount > ((uint)(0)))) {
                result1 = this.FPage[this.FKeyNumber, this.FRowIDNumber].Number;
            }
            else {
                result1 = 0;
            }
            return result1;
        }
        
        /// <summary>
        /// Restores BOF and EOF after the position was rebuilt. For a previous BOF it steps Prior,
        /// and if that really moved (BOF still false) it steps Next to return, so BOF ends true
        /// only when the position is still at the start. EOF gets the same treatment with Next then
        /// Prior. A flag that was not set before is simply cleared, and any FoundChanges stops
        /// further steps.
        /// </summary>
        protected internal void SetFlags(bool LastBOF, bool LastEOF, ref bool FoundChanges) {
            if (LastBOF) {
                this.Prior(ref FoundChanges);
                if ((!FoundChanges && !this.BoF)) {
                    this.Next(ref FoundChanges);
                }
            }
            else {
                this.SetBOF(false);
            }
            if (!FoundChanges) {
                if (LastEOF) {
                    this.Next(ref FoundChanges);
                    if ((!FoundChanges && !this.EoF)) {
                        this.Prior(ref FoundChanges);
                    }
                }
                else {
                    this.SetEOF(false);
                }
            }
        }
        
        /// <summary>
        /// Changes only the flag; the bounds in FRangeStartKeyValues and FRangeEndKeyValues are
        /// left as they are.
        /// </summary>
        protected internal void SetRangeInEffect(bool Value) {
            this.FRangeInEffect = Value;
        }
        
        [System.ComponentModel.Browsable(false)]
        public edblocal.TEDBIndexManager IndexManager
        {
            get {
                edblocal.TEDBIndexManager result1 = this.FIndexManager;
                return result1;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int IndexNumber
        {
            get {
                int result1 = this.FIndexNumber;
                return result1;
            }
            set {
                this.FIndexNumber = value;
            }
        }
        
        /// <summary>
        /// Reading gives the navigator's own FPage object; writing fills that object through
        /// SetPage.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public edblocal.TEDBIndexPage Page
        {
            get {
                edblocal.TEDBIndexPage result1 = this.FPage;
                return result1;
            }
            set {
                this.SetPage(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public edblocal.TEDBIndexKey Key
        {
            get {
                edblocal.TEDBIndexKey result1 = this.GetKey();
                return result1;
            }
        }
        
        /// <summary>
        /// Shared buffer that Search refills on every call, so its contents change with each
        /// search.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public edblocal.TEDBIndexKeyValues SearchKeyValues
        {
            get {
                edblocal.TEDBIndexKeyValues result1 = this.FSearchKeyValues;
                return result1;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool RangeInEffect
        {
            get {
                bool result1 = this.FRangeInEffect;
                return result1;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public edblocal.TEDBContainedIndexKeyValues RangeStartKeyValues
        {
            get {
                edblocal.TEDBContainedIndexKeyValues result1 = this.FRangeStartKeyValues;
                return result1;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public edblocal.TEDBContainedIndexKeyValues RangeEndKeyValues
        {
            get {
                edblocal.TEDBContainedIndexKeyValues result1 = this.FRangeEndKeyValues;
                return result1;
            }
        }
        
        /// <summary>
        /// Lets the current page say how far reading ahead can go from the current slots; with no
        /// page or a zero Direction the base navigator decides.
        /// </summary>
        public override int GetReadAhead(int Direction, int MaxReadAhead) {
            int result1;
            if (((this.FPage != default(object)) 
                        && (Direction != 0))) {
                result1 = this.FPage.GetReadAhead(this.FKeyNumber, this.FRowIDNumber, Direction, MaxReadAhead);
            }
            else {
                result1 = base.GetReadAhead(Direction, MaxReadAhead);
            }
            return result1;
        }
        
        /// <summary>
        /// Clears any earlier range first, then copies both bounds and sets their RowID to 0 before
        /// turning the range on.
        /// </summary>
        public void SetRange(edbvalue.TEDBKeyValues StartValues, edbvalue.TEDBKeyValues EndValues) {
            this.CancelRange();
            this.FRangeStartKeyValues.Assign(StartValues);
            this.FRangeStartKeyValues.RowID = 0;
            this.FRangeEndKeyValues.Assign(EndValues);
            this.FRangeEndKeyValues.RowID = 0;
            this.FRangeInEffect = true;
        }
        
        /// <summary>
        /// Empties both bounds and turns the range off, after which CheckRange returns 0 for any
        /// input.
        /// </summary>
        public void CancelRange() {
            this.FRangeStartKeyValues.Clear();
            this.FRangeEndKeyValues.Clear();
            this.FRangeInEffect = false;
        }
        
        /// <summary>
        /// Returns -1 when SearchValues is null or sorts before the start bound, 1 when it sorts
        /// after the end bound, and 0 otherwise; with no range in effect the result is 0.
        /// Comparisons use PartialLength 0 and are case-sensitive. Example: for a range of 10 to
        /// 20, 5 gives -1, 25 gives 1 and 15 gives 0.
        /// </summary>
        public int CheckRange(edbvalue.TEDBKeyValues SearchValues) {
            int result1 = 0;
            if (this.FRangeInEffect) {
                if (((SearchValues == default(object)) 
                            || (SearchValues.Compare(this.FRangeStartKeyValues, 0, false) == -1))) {
                    result1 = -1;
                }
                else {
                    if ((SearchValues.Compare(this.FRangeEndKeyValues, 0, false) == 1)) {
                        result1 = 1;
                    }
                }
            }
            return result1;
        }
        
        /// <summary>
        /// Turns plain values into index key values. FSearchKeyValues is emptied, given each item
        /// of SearchValues in order, and has its RowID set to 0. The search then continues through
        /// the overload that takes key values. A null SearchValues is passed on as null.
        /// </summary>
        public override int Search(edbnavigate.TEDBSearchType SearchType, edbvalue.TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, ref bool FoundChanges) {
            int result1;
            int Index1;
            int Index2;
            edblocal.TEDBIndexKeyValues Value2;
            if ((SearchValues != default(object))) {
                Value2 = this.FSearchKeyValues;
                Value2.DeleteAll();
                int Num2 = 0;
                Index1 = (SearchValues.Count - 1);
                Index2 = Num2;
                // Skipped when SearchValues is empty, since Count 0 gives Index1 -1; otherwise
                // Index1 becomes Count and the loop adds items 0 to Count-1.
                if ((Index1 >= Index2)) {
                    Index1 = (Index1 + 1);
                    do {
                        Value2.Add(SearchValues.Items[Index2]);
                        Index2 = (Index2 + 1);
                    }
                    while ((Index2 != Index1));
                }
                Value2.RowID = 0;
                // The cast selects the key-values overload rather than calling this method again.
                result1 = this.Search(SearchType, (edbvalue.TEDBKeyValues)this.FSearchKeyValues, PartialLength, CaseInsensitive, ref FoundChanges);
            }
            else {
                result1 = this.Search(SearchType, (edbvalue.TEDBKeyValues)null, PartialLength, CaseInsensitive, ref FoundChanges);
            }
            return result1;
        }
        
        /// <summary>
        /// Only selects this navigator's index: the position does not change, FoundChanges is
        /// cleared and the result is false.
        /// </summary>
        public override bool GotoNumber(int NewNumber, ref bool FoundChanges) {
            bool result1;
            this.FIndexManager.IndexNumber = this.FIndexNumber;
            FoundChanges = false;
            result1 = false;
            return result1;
        }
        
        /// <summary>
        /// Positions on the NewSequenceNumber-th entry by walking from the nearer end, each Next or
        /// Prior moving one row entry. The range is switched off during the walk so every entry is
        /// counted, and it is restored in finally. Example: with ExternalKeys 10, a target of 7
        /// (above 10/2 = 5) means Last and then 3 Prior steps, while a target of 3 means First and
        /// then 2 Next steps. A target above ExternalKeys lands on Last, and a target of 0 or less
        /// lands on First.
        /// </summary>
        public override void GotoSequenceNumber(int NewSequenceNumber, ref bool FoundChanges) {
            int Index1;
            bool OldRangeInEffect = this.FRangeInEffect;
            this.FRangeInEffect = false;
            try {
                this.FIndexManager.IndexNumber = this.FIndexNumber;
                FoundChanges = false;
                if ((this.FIndexManager.RootNumber != 0)) {
                    FoundChanges = true;
                    // Any step that reports changes restarts the whole walk from First or Last, so
                    // the loop ends only after a pass with no changes.
                    while (FoundChanges) {
                        FoundChanges = false;
                        if ((NewSequenceNumber <= this.FIndexManager.ExternalKeys)) {
                            if ((NewSequenceNumber > (this.FIndexManager.ExternalKeys / 2))) {
                                this.Last(ref FoundChanges);
                                // EOF is cleared so the entry reached counts as a position rather
                                // than past the end; the First branch clears BOF the same way.
                                this.SetEOF(false);
                                if (!FoundChanges) {
                                    Index1 = this.FIndexManager.ExternalKeys;
                                    while ((!FoundChanges && (Index1 > NewSequenceNumber))) {
                                        this.Prior(ref FoundChanges);
                                        Index1 = (Index1 - 1);
                                    }
                                }
                            }
                            else {
                                this.First(ref FoundChanges);
                                this.SetBOF(false);
                                if (!FoundChanges) {
                                    Index1 = 1;
                                    while ((!FoundChanges && (Index1 < NewSequenceNumber))) {
                                        this.Next(ref FoundChanges);
                                        Index1 = (Index1 + 1);
                                    }
                                }
                            }
                        }
                        else {
                            this.Last(ref FoundChanges);
                        }
                    }
                }
                else {
                    // Empty index: no page, both slots -1, and BOF and EOF both set.
                    this.Page = default(edblocal.TEDBIndexPage);
                    this.FKeyNumber = -1;
                    this.FRowIDNumber = -1;
                    this.SetBOF(true);
                    this.SetEOF(true);
                }
            }
            finally {
                // Runs whether or not the walk throws, together with restoring the range flag.
                this.ClearLevels(false);
                this.FRangeInEffect = OldRangeInEffect;
            }
        }
        
        /// <summary>
        /// This body only selects the index; ExistingValues and ExistingNumber are not used here.
        /// </summary>
        public virtual void Update(edbvalue.TEDBKeyValues ExistingValues, int ExistingNumber) {
            this.FIndexManager.IndexNumber = this.FIndexNumber;
        }
        
        /// <summary>
        /// Steps to the next row entry and returns true only when the position moved. It tries the
        /// next row ID of the current key, then the first row ID of the next key, then the first
        /// entry of the next page. A target outside the range keeps the position and sets EOF, as
        /// does running out of pages. An empty index (RootNumber 0) clears the position and sets
        /// both BOF and EOF.
        /// </summary>
        public override bool Next(ref bool FoundChanges) {
            bool result1;
            result1 = false;
            this.FIndexManager.IndexNumber = this.FIndexNumber;
            if ((this.FIndexManager.RootNumber != 0)) {
                // Example: a key with RowCount 3 at FRowIDNumber 2 is on its last row ID, so the
                // step goes on to the next key or page.
                if ((this.FRowIDNumber == (this.Page[this.FKeyNumber, 0].RowCount - 1))) {
                    if ((this.FKeyNumber == (this.Page.KeyCount - 1))) {
                        if ((this.Page.NextNumber != 0)) {
                            edblocal.TEDBIndexPage NewPage = this.FIndexManager.GetPage(this.Page.NextNumber, ref FoundChanges);
                            if (!FoundChanges) {
                                try {
                                    // Only the first key of the next page is range-checked; if it
                                    // is outside, the page is not taken.
                                    if ((this.CheckRange(NewPage.FirstKey) != 0)) {
                                        this.SetBOF(false);
                                        this.SetEOF(true);
                                    }
                                    else {
                                        this.Page = NewPage;
                                        this.FKeyNumber = 0;
                                        this.FRowIDNumber = 0;
                                        this.SetBOF(false);
                                        this.SetEOF(false);
                                        result1 = true;
                                    }
                                }
                                finally {
                                    // The fetched page goes back to the manager even after Page =
                                    // NewPage, because SetPage filled FPage from it rather than
                                    // keeping it.
                                    TEDBIndexPage NewPage1 = NewPage;
                                    this.FIndexManager.PutPage(NewPage1);
                                }
                            }
                        }
                        else {
                            this.SetBOF(false);
                            this.SetEOF(true);
                        }
                    }
                    else {
                        this.FKeyNumber = (this.FKeyNumber + 1);
                        this.FRowIDNumber = 0;
                        if ((this.CheckRange(this.Key) != 0)) {
                            // Undoes the key step, back to the previous key's last row ID, which
                            // is where the move started.
                            this.FKeyNumber = (this.FKeyNumber - 1);
                            this.FRowIDNumber = (this.Page[this.FKeyNumber, 0].RowCount - 1);
                            this.SetBOF(false);
                            this.SetEOF(true);
                        }
                        else {
                            this.SetBOF(false);
                            this.SetEOF(false);
                            result1 = true;
                        }
                    }
                }
                else {
                    this.FRowIDNumber = (this.FRowIDNumber + 1);
                    if ((this.CheckRange(this.Key) != 0)) {
                        // Undoes the row step so the position is unchanged.
                        this.FRowIDNumber = (this.FRowIDNumber - 1);
                        this.SetBOF(false);
                        this.SetEOF(true);
                    }
                    else {
                        this.SetBOF(false);
                        this.SetEOF(false);
                        result1 = true;
                    }
                }
            }
            else {
                this.Page = default(edblocal.TEDBIndexPage);
                this.FKeyNumber = -1;
                this.FRowIDNumber = -1;
                this.SetBOF(true);
                this.SetEOF(true);
            }
            return result1;
        }
        
        /// <summary>
        /// Mirror of Next toward the start. It tries the previous row ID, then the last row ID of
        /// the previous key, then the last entry of the previous page. Leaving the range or running
        /// out of pages sets BOF instead of moving.
        /// </summary>
        public override bool Prior(ref bool FoundChanges) {
            bool result1;
            result1 = false;
            this.FIndexManager.IndexNumber = this.FIndexNumber;
            if ((this.FIndexManager.RootNumber != 0)) {
                if ((this.FRowIDNumber == 0)) {
                    if ((this.FKeyNumber == 0)) {
                        if ((this.Page.PriorNumber != 0)) {
                            edblocal.TEDBIndexPage NewPage = this.FIndexManager.GetPage(this.Page.PriorNumber, ref FoundChanges);
                            if (!FoundChanges) {
                                try {
                                    // Range-tests the last key of the prior page, which is the one
                                    // the move would land on.
                                    if ((this.CheckRange(NewPage.LastKey) != 0)) {
                                        this.SetBOF(true);
                                        this.SetEOF(false);
                                    }
                                    else {
                                        this.Page = NewPage;
                                        // KeyCount is unsigned, hence the cast to int for the key
                                        // slot.
                                        this.FKeyNumber = (int)(this.Page.KeyCount - 1);
                                        this.FRowIDNumber = (this.Page[this.FKeyNumber, 0].RowCount - 1);
                                        this.SetBOF(false);
                                        this.SetEOF(false);
                                        result1 = true;
                                    }
                                }
                                finally {
                                    TEDBIndexPage NewPage1 = NewPage;
                                    this.FIndexManager.PutPage(NewPage1);
                                }
                            }
                        }
                        else {
                            this.SetBOF(true);
                            this.SetEOF(false);
                        }
                    }
                    else {
                        this.FKeyNumber = (this.FKeyNumber - 1);
                        this.FRowIDNumber = (this.Page[this.FKeyNumber, 0].RowCount - 1);
                        if ((this.CheckRange(this.Key) != 0)) {
                            // Undoes the key step, back to row ID 0 of the key the move started
                            // from.
                            this.FKeyNumber = (this.FKeyNumber + 1);
                            this.FRowIDNumber = 0;
                            this.SetBOF(true);
                            this.SetEOF(false);
                        }
                        else {
                            this.SetBOF(false);
                            this.SetEOF(false);
                            result1 = true;
                        }
                    }
                }
                else {
                    this.FRowIDNumber = (this.FRowIDNumber - 1);
                    if ((this.CheckRange(this.Key) != 0)) {
                        this.FRowIDNumber = (this.FRowIDNumber + 1);
                        this.SetBOF(true);
                        this.SetEOF(false);
                    }
                    else {
                        this.SetBOF(false);
                        this.SetEOF(false);
                        result1 = true;
                    }
                }
            }
            else {
                this.Page = default(edblocal.TEDBIndexPage);
                this.FKeyNumber = -1;
                this.FRowIDNumber = -1;
                this.SetBOF(true);
                this.SetEOF(true);
            }
            return result1;
        }
        
        /// <summary>
        /// Marks in Bitmap the row number of every row ID of the current key, from the first up,
        /// skipping row numbers above Bitmap.BitCount. The slot is left on the key's last row ID,
        /// so a following Next goes on to the next key. Example: RowCount 3 sets bits for row IDs
        /// 0, 1 and 2 and leaves FRowIDNumber at 2.
        /// </summary>
        public void SetNextBitmapValue(edbcommon.TEDBBitmap Bitmap) {
            this.FRowIDNumber = 0;

            while ((this.FRowIDNumber < this.Page[this.FKeyNumber, 0].RowCount)) {
                if ((this.RowNumber <= Bitmap.BitCount)) {
                    Bitmap.SetBit(this.RowNumber);
                }
                this.FRowIDNumber = (this.FRowIDNumber + 1);
            }
            // The loop ends one past the last row ID, so this steps back onto it.
            this.FRowIDNumber = (this.FRowIDNumber - 1);
        }
        
        /// <summary>
        /// Same as SetNextBitmapValue but walks from the last row ID down, leaving the slot on row
        /// ID 0 ready for a following Prior.
        /// </summary>
        public void SetPriorBitmapValue(edbcommon.TEDBBitmap Bitmap) {
            this.FRowIDNumber = (this.Page[this.FKeyNumber, 0].RowCount - 1);

            while ((this.FRowIDNumber >= 0)) {
                if ((this.RowNumber <= Bitmap.BitCount)) {
                    Bitmap.SetBit(this.RowNumber);
                }
                this.FRowIDNumber = (this.FRowIDNumber - 1);
            }
            // The loop ends at -1, so this steps forward onto row ID 0.
            this.FRowIDNumber = (this.FRowIDNumber + 1);
        }
        
        /// <summary>
        /// Class-reference object for the navigator: a single Instance built by the static
        /// constructor, which creates navigators through CreateNavigator.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
        public class MetaClass : edbnavigate.TEDBNavigator.ht
        {
            
            public MetaClass() {
                this.FInstanceTypeHandle = typeof(edblocal.TEDBIndexNavigator).TypeHandle;
                this.FClassParent = edbnavigate.TEDBNavigator.ht.aaf;
            }
            
            public static edblocal.TEDBIndexNavigator.MetaClass Instance;
            
            public virtual object CreateNavigator(edblocal.TEDBIndexManager Owner, int Number) {
                object result1 = new edblocal.TEDBIndexNavigator(Owner, Number);
                return result1;
            }
            
            static MetaClass() {
                edblocal.TEDBIndexNavigator.MetaClass.Instance = new edblocal.TEDBIndexNavigator.MetaClass();
            }
        }
        
        /// <summary>
        /// Builds a navigator with one search level and an empty page of its own from the manager.
        /// The manager's IndexNumber is set before ActiveIndex is read to build the search, range
        /// and higher-key value objects, the same select-then-use order the other methods follow.
        /// </summary>
        public TEDBIndexNavigator(edblocal.TEDBIndexManager Owner, int Number) : 
                base() {
            this.FIndexManager = Owner;
            this.FIndexNumber = Number;
            this.SetNumLevels(1);
            this.FPage = this.FIndexManager.CreateNewPage();
            this.FPage.Initialize();
            this.FIndexManager.IndexNumber = this.FIndexNumber;
            this.FSearchKeyValues = new edblocal.TEDBIndexKeyValues(this.FIndexManager.ActiveIndex);
            this.FRangeStartKeyValues = new edblocal.TEDBContainedIndexKeyValues(this.FIndexManager.ActiveIndex);
            this.FRangeEndKeyValues = new edblocal.TEDBContainedIndexKeyValues(this.FIndexManager.ActiveIndex);
            this.FHigherKeyValues = new edblocal.TEDBContainedIndexKeyValues(this.FIndexManager.ActiveIndex);
        }
        
        /// <summary>
        /// Shared with other code using the same manager, which is why each operation first sets
        /// its IndexNumber.
        /// </summary>
        internal edblocal.TEDBIndexManager FIndexManager;
        
        internal int FIndexNumber;
        
        /// <summary>
        /// Navigator-owned page object that SetPage fills; freed in Dispose.
        /// </summary>
        internal edblocal.TEDBIndexPage FPage;
        
        /// <summary>
        /// Key slot on FPage; together with FRowIDNumber it names the current entry, and both are
        /// -1 after a move on an empty index.
        /// </summary>
        internal int FKeyNumber;
        
        internal int FRowIDNumber;
        
        /// <summary>
        /// Current depth into FLevels; FNumLevels is the count set through SetNumLevels, kept above
        /// FLevel by IncLevel.
        /// </summary>
        internal int FLevel;
        
        internal int FNumLevels;
        
        /// <summary>
        /// Per-level search state: a page plus the key and row-ID search slots at that depth.
        /// </summary>
        internal edblocal.TEDBIndexLevel[] FLevels;
        
        internal edblocal.TEDBIndexKeyValues FSearchKeyValues;
        
        /// <summary>
        /// Whether CheckRange applies the bounds; set by SetRange, CancelRange and
        /// SetRangeInEffect, and held off during GotoSequenceNumber.
        /// </summary>
        internal bool FRangeInEffect;
        
        internal edblocal.TEDBContainedIndexKeyValues FRangeStartKeyValues;
        
        internal edblocal.TEDBContainedIndexKeyValues FRangeEndKeyValues;
        
        /// <summary>
        /// Created in the constructor with the other key-value objects and freed in Dispose.
        /// </summary>
        internal edblocal.TEDBContainedIndexKeyValues FHigherKeyValues;

        /// <summary>
        /// Guards Dispose so a second call does nothing.
        /// </summary>
        protected internal bool Disposed_;

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                // FreeAndNil takes a ref object, so each field is copied into an object local,
                // freed, and the result cast back into the field.
                object _tmp1 = this.FHigherKeyValues;
                edbcommon.Units.edbcommon.FreeAndNil(ref _tmp1);
                this.FHigherKeyValues = _tmp1 as edblocal.TEDBContainedIndexKeyValues;

                object _tmp2 = this.FRangeStartKeyValues;
                edbcommon.Units.edbcommon.FreeAndNil(ref _tmp2);
                this.FRangeStartKeyValues = _tmp2 as edblocal.TEDBContainedIndexKeyValues;

                object _tmp3 = this.FRangeEndKeyValues;
                edbcommon.Units.edbcommon.FreeAndNil(ref _tmp3);
                this.FRangeEndKeyValues = _tmp3 as edblocal.TEDBContainedIndexKeyValues;

                object _tmp4 = this.FSearchKeyValues;
                edbcommon.Units.edbcommon.FreeAndNil(ref _tmp4);
                this.FSearchKeyValues = _tmp4 as edblocal.TEDBIndexKeyValues;

                object _tmp5 = this.FPage;
                edbcommon.Units.edbcommon.FreeAndNil(ref _tmp5);
                this.FPage = _tmp5 as edblocal.TEDBIndexPage;

                Disposed_ = true;
            }
        }
    }
}
