/*
 * Walks and maintains one B-tree index held by a TEDBIndexManager. A descent starts at the root
 * page and pushes one TEDBIndexLevel per tree level into FLevels. Pages are read through GetPage
 * and handed back with PutPage, mostly via ClearLevels. Search, GotoKey, First and Last load the
 * leaf they reach into the navigator's own page FPage, with FKey as the cursor, and Next and Prior
 * then step along the leaf chain by NextNumber and PriorNumber. Insert and Delete change a leaf
 * and then rebalance upward, splitting, merging or replacing the root. Reads return a ref
 * FoundChanges flag from GetPage; when it comes back true the walk stops and ClearLevels(true)
 * runs.
 */
using System;
using Borland.Delphi;
using System.ComponentModel;
using static Evberel.TelriTia.Data.Engine.Units.edbcommon;
using static Evberel.TelriTia.Data.Engine.Units.edbenv;
using static Evberel.TelriTia.Data.Engine.Units.edbstring;
namespace Evberel.TelriTia.Data.Engine
{
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
public class TEDBIndexNavigator : TEDBNavigator, IDisposable
{
    #region Instance Fields

    /// <summary>
    /// Shared index manager that owns the pages; every page taken here with GetPage or
    /// GetNextFreePage goes back to it through PutPage, ClearLevels, ClearNavigateLevel or one of
    /// the finally blocks below.
    /// </summary>
    internal TEDBIndexManager FIndexManager;
    /// <summary>
    /// Index this navigator works on. It is written into FIndexManager.IndexNumber at the start of
    /// each entry point rather than assumed to still be set there.
    /// </summary>
    internal int FIndexNumber;
    /// <summary>
    /// The navigator's own leaf page. SetPage loads it with Assign instead of replacing the
    /// reference, so FKey and FReadAheadKey, whose IndexPage is this object, stay attached across
    /// moves.
    /// </summary>
    internal TEDBIndexPage FPage;
    /// <summary>
    /// Current position in FPage. Its Number is the row number GetRowNumber reports, and it is the
    /// key that RowValid and SetFlags test against the range and restriction.
    /// </summary>
    internal TEDBIndexKey FKey;
    /// <summary>
    /// Scratch key for GetReadAhead, so scanning ahead never moves FKey.
    /// </summary>
    internal TEDBIndexKey FReadAheadKey;
    /// <summary>
    /// Holds the neighbouring leaf that Next or Prior loads when FKey runs off an end of FPage;
    /// released by ClearNavigateLevel.
    /// </summary>
    internal TEDBIndexLevel FNavigateLevel;
    /// <summary>
    /// Holds a new root built when a root splits, or the child promoted to root when Delete
    /// collapses a root with one entry.
    /// </summary>
    internal TEDBIndexLevel FRootLevel;
    /// <summary>
    /// Holds the fresh page that receives part of an overflowing page in UpdateUpperIndexPages.
    /// </summary>
    internal TEDBIndexLevel FSplitLevel;
    /// <summary>
    /// Holds the prior sibling while Delete tries to merge an underflowed page into it.
    /// </summary>
    internal TEDBIndexLevel FMergeLevel;
    /// <summary>
    /// Index into FLevels of the level being worked on; 0 is the root. IncLevel and DecLevel move
    /// it, and ClearLevels resets it to 0.
    /// </summary>
    internal int FLevel;
    /// <summary>
    /// Number of allocated entries in FLevels. It grows one slot at a time through IncLevel and
    /// stays until FreeLevels sets it to 0.
    /// </summary>
    internal int FNumLevels;
    /// <summary>
    /// Descent stack: FLevels[i] holds the page and key position at depth i of the current
    /// root-to-leaf path.
    /// </summary>
    internal TEDBIndexLevel[] FLevels;
    internal TEDBContainedIndexKeyValues FHigherKeyValues;
    /// <summary>
    /// Set by Dispose so that a second call frees nothing again.
    /// </summary>
    protected internal bool Disposed_;

    #endregion Instance Fields

    #region Methods

    // TEDBIndexNavigator
    internal void /* procedure */ FreeLevels()
    {
        // Frees each level from the deepest down. The finally block zeroes FNumLevels even if a
        // free throws, so ClearLevels and SetNumLevels no longer count the freed slots.
        try
        {
            for (int i = FNumLevels - 1; i != -1; --i)
            {
                object _o_2 = FLevels[i]; FreeAndNil(ref _o_2); FLevels[i] = _o_2 as TEDBIndexLevel;
            }
        }
        finally
        {
            FNumLevels = 0;
        }
    }

    // TEDBIndexNavigator
    internal void /* procedure */ ClearLevels(bool FoundChanges = false)
    {
        // Returns each level's page to the manager and nulls it. Levels whose Page is already null
        // are skipped, so the second call that Search, GotoKey, First and Last make in their
        // finally blocks does nothing extra.
        for (int i = FNumLevels - 1; i != -1; --i)
        {
            TEDBIndexLevel Level = FLevels[i];
            if (Level.Page != null)
            {
                // With FoundChanges false every page is returned. With FoundChanges true a page is
                // returned only while the manager's BufferCount is above 0; otherwise the level
                // keeps its Page reference.
                if ((!FoundChanges) || ((FoundChanges) && (FIndexManager.BufferCount > 0)))
                {
                    FIndexManager.PutPage(Level.Page);
                    Level.Page = null;
                }
            }
        }
        // Resetting FLevel to 0 makes the next descent load the root into FLevels[0].
        FLevel = 0;

    }

    // TEDBIndexNavigator
    internal void /* procedure */ SetNumLevels(int Value)
    {
        // Only grows: a Value at or below FNumLevels does nothing. The array is reallocated to
        // Value entries and the old entries are copied across.
        if (Value > FNumLevels)
        {
            TEDBIndexNavigator __o_1 = this;
            var Buffer = __o_1.FLevels;
            TEDBIndexLevel[] _o_2 = new TEDBIndexLevel[(Value < 0 ? 0 : Value)];
            __o_1.FLevels = _o_2;
            var _Buffer = _o_2;

            // At most Value old entries are copied; on the first call FLevels is null and nothing
            // is copied.
            if ((Value > 0) && (Buffer != null))
            {
                int CopyCount;
                if ((CopyCount = Buffer.Length) > Value)
                    CopyCount = Value;
                if (CopyCount > 0)
                    Array.Copy(Buffer, _Buffer, CopyCount);
            }

            FNumLevels = Value;
            // Only the last slot gets a new level. The constructor asks for 1 and IncLevel for one
            // more than before, so each call fills the single slot it adds.
            FLevels[FNumLevels - 1] = new TEDBIndexLevel(FIndexManager.SessionManager.Settings.CharacterSet, FIndexManager.ActiveIndex);
        }

    }

    // TEDBIndexNavigator
    internal void /* procedure */ SetPage(TEDBIndexPage Value)
    {
        // A null value resets FPage to an empty page and puts FKey on its first position. Any
        // other page is loaded into FPage with Assign, which keeps FPage the same object. Callers
        // use this to take a buffered leaf into the navigator before ClearLevels releases the
        // buffered page.
        if (Value == null)
        {
            FPage.Initialize();
            FKey.First();
        }
        else	
            FPage.Assign(Value);
    }

    // TEDBIndexNavigator
    internal void /* procedure */ IncLevel()
    {
        // Steps one level deeper. When the descent reaches the end of the allocated stack, one
        // slot is added, so FLevels[FLevel] always exists. Example: with FNumLevels 2, moving from
        // level 1 to level 2 grows the stack to 3.
        ++FLevel;
        if (FLevel == FNumLevels)
            SetNumLevels(FLevel + 1);
    }

    // TEDBIndexNavigator
    internal void /* procedure */ DecLevel()
    {
        // Steps back to the parent level. Its Page and Key still hold the entry that led down
        // here, which UpdateUpperIndexPages and Delete then edit.
        --FLevel;
    }

    // TEDBIndexNavigator
    internal void /* procedure */ ClearNavigateLevel()
    {
        // Returns the neighbour page loaded by Next or Prior. They call this once they have either
        // loaded the page into FPage or decided not to move.
        TEDBIndexLevel Level = FNavigateLevel;
        FIndexManager.PutPage(Level.Page);
        Level.Page = null;

    }

    // TEDBIndexNavigator
    internal int /* function */ GetNextHigherKeyRowCount(ref bool FoundChanges)
    {
        // Counts the rows passed when the current level's key moves past its last duplicate row to
        // the next key, following NextNumber to the next page when the key was the last on its
        // page. Example: RowIndex 2 with a last row index of 5 adds 3, and the step to the next
        // key adds 1, giving 4. If reading the next page reports FoundChanges, the level stays on
        // its old page and that final 1 is not added.
        int Result;
        TEDBIndexLevel Level;

        FoundChanges = false;
        Result = 0;

        Level = FLevels[FLevel];
        // RowIndex is saved so that the rows skipped by LastRow can be counted.
        var oldRowIndex = Level.Key.RowIndex;
        Level.Key.LastRow();
        Result += Level.Key.RowIndex - oldRowIndex;
        // Key.Next failing means the key was the last one on this page.
        if (!Level.Key.Next())
        {
            if (Level.Page.NextNumber != 0)
            {
                TEDBIndexPage TempPage = FIndexManager.GetPage(Level.Page.NextNumber, ref FoundChanges);
                // The pages are swapped only when the read saw no changes; the old page is
                // returned first, so the level holds just one page.
                if (!FoundChanges)
                {
                    FIndexManager.PutPage(Level.Page);
                    Level.Page = TempPage;
                    ++Result;
                }
            }
        }
        else			
            ++Result;

        return Result;
    }

    // TEDBIndexNavigator
    internal int /* function */ SearchNextHigherKey(TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, ref bool FoundChanges)
    {
        // Moves the current level one key forward, onto the next page when the key was the page's
        // last, then compares the key reached with SearchValues. Callers use it after a search
        // returns -1. It returns 0 without comparing when the page read reports FoundChanges. When
        // the last page has no NextNumber, the key stays where it is and is compared there.
        int Result;
        TEDBIndexLevel Level;
        TEDBIndexPage TempPage;

        Result = 0;
        FoundChanges = false;

        Level = FLevels[FLevel];
        // KeyIndex equal to KeyCount - 1 means the key is the last one on the page.
        if (Level.Key.KeyIndex == (Level.Page.KeyCount - 1))
        {
            if (Level.Page.NextNumber != 0)
            {
                TempPage = FIndexManager.GetPage(Level.Page.NextNumber, ref FoundChanges);
                if (!FoundChanges)
                {
                    FIndexManager.PutPage(Level.Page);
                    Level.Page = TempPage;
                }

            }
        }
        else
            Level.Key.Next();
        if (!FoundChanges)
            Result = Level.Key.Compare(SearchValues, PartialLength, CaseInsensitive);

        return Result;
    }

    // TEDBIndexNavigator
    internal void /* procedure */ UpdateUpperIndexPages()
    {
        // Works upward from FLevels[FLevel] after Insert or Delete has changed that page. Each
        // pass does one of three things: it splits an overflowed page and adds the new page's key
        // to the parent, it replaces the parent's key when the change was at this page's first
        // entry, or it stops. Splitting a root builds a new root and returns at once. Page types
        // as used here: 0 is a root with children, 1 an inner page, 2 a leaf, 3 a root that is
        // also the leaf. A PageType above 1 is a leaf.
        TEDBIndexLevel Level = null;
        TEDBIndexLevel UpperLevel = null;
        TEDBIndexPage SplitPage;
        TEDBIndexPage UpperPage;

        while (true)
        {
            // An overflowed page is split. The new page is a leaf (2) when the page being split is
            // a leaf or leaf root, and an inner page (1) otherwise.
            if (FLevels[FLevel].Page.Overflowed)
            {
                if (FLevels[FLevel].Page.PageType > 1)
                    FSplitLevel.Page = FIndexManager.GetNextFreePage(2);
                else				
                    FSplitLevel.Page = FIndexManager.GetNextFreePage(1);
                try
                {
                    // Leaf pages form a doubly linked chain. The new leaf is linked in right after
                    // the page being split, and the old next page's PriorNumber is pointed back at
                    // it.
                    if (FSplitLevel.Page.PageType == 2)
                    {
                        SplitPage = FSplitLevel.Page;
                        SplitPage.PriorNumber = FLevels[FLevel].Page.Number;
                        SplitPage.NextNumber = FLevels[FLevel].Page.NextNumber;
                        FLevels[FLevel].Page.NextNumber = FSplitLevel.Page.Number;
                        if (SplitPage.NextNumber != 0)
                        {
                            UpperPage = SplitPage.FIndexManager.GetPage(SplitPage.NextNumber);
                            try
                            {
                                UpperPage.PriorNumber = FSplitLevel.Page.Number;
                            }
                            finally
                            {
                                SplitPage.FIndexManager.PutPage(UpperPage);
                            }
                        }
                    }
                    // Split moves part of the entries into FSplitLevel.Page. FSplitLevel.Key is
                    // then put on that page's first entry, which is the key the parent needs.
                    FLevels[FLevel].Page.Split(FSplitLevel.Page);
                    FSplitLevel.Key.First();
                    switch (FLevels[FLevel].Page.PageType)
                    {
                        case 0: // Is root, create new root
                        case 3:
                            {
                                // The old root stops being the root. An inner root (0) becomes an
                                // inner page (1) and is added to the manager's internal page
                                // count, and both halves' row counts are added to InternalKeys. A
                                // leaf root (3) becomes a plain leaf (2).
                                if (FLevels[FLevel].Page.PageType == 0)
                                {
                                    FLevels[FLevel].Page.PageType = 1;
                                    FIndexManager.IncInternalPages();
                                    FIndexManager.InternalKeys = FIndexManager.InternalKeys + FLevels[FLevel].Page.RowCount + FSplitLevel.Page.RowCount;
                                }
                                else
                                    FLevels[FLevel].Page.PageType = 2;
                                FLevels[FLevel].Key.First();
                                UpperLevel = FRootLevel;
                                // The new inner root gets two keys, the first key of each half,
                                // and RootNumber moves to it. Nothing above it needs updating,
                                // hence the return.
                                UpperLevel.Page = FIndexManager.GetNextFreePage(0);
                                try
                                {
                                    FIndexManager.RootNumber = UpperLevel.Page.Number;
                                    UpperLevel.Page.InsertKey(FLevels[FLevel].Key, FLevels[FLevel].Page.Number, UpperLevel.Key);
                                    UpperLevel.Page.InsertKey(FSplitLevel.Key, FSplitLevel.Page.Number, UpperLevel.Key);
                                }
                                finally
                                {
                                    FIndexManager.PutPage(UpperLevel.Page);
                                    UpperLevel.Page = null;
                                }
                                return;
                            }
                    }
                    // When the changed entry is this page's first, the parent's key for this page
                    // is out of date. That key is deleted, and both the split page's key and this
                    // page's new first key are inserted.
                    if ((FLevels[FLevel].Key.KeyIndex == 0) && (FLevels[FLevel].Key.RowIndex == 0))
                    {
                        FLevels[FLevel].Key.First();
                        DecLevel();
                        UpperLevel = FLevels[FLevel];
                        UpperLevel.Page.DeleteKey(UpperLevel.Key);
                        UpperLevel.Page.InsertKey(FSplitLevel.Key, FSplitLevel.Page.Number, UpperLevel.Key);
                        UpperLevel.Page.InsertKey(FLevels[FLevel + 1].Key, FLevels[FLevel + 1].Page.Number, UpperLevel.Key);
                    }
                    else
                    {
                        // Otherwise the parent keeps its key for this page and only gains the
                        // split page's key. The next pass checks whether that made the parent
                        // overflow.
                        DecLevel();
                        UpperLevel = FLevels[FLevel];
                        UpperLevel.Page.InsertKey(FSplitLevel.Key, FSplitLevel.Page.Number, UpperLevel.Key);
                    }
                }
                finally
                {
                    // The split page is returned to the manager whether or not the parent update
                    // succeeded.
                    Level = FSplitLevel;
                    FIndexManager.PutPage(Level.Page);
                    Level.Page = null;
                }
            }
            else if (FLevel > 0)
            {
                // No overflow, but a change at key 0, row 0 means this page's first key changed.
                // The parent's entry for it is replaced and the check repeats one level up; at the
                // root, or with any other position, the loop ends.
                if ((FLevels[FLevel].Key.KeyIndex == 0) && (FLevels[FLevel].Key.RowIndex == 0))
                {
                    FLevels[FLevel].Key.First();
                    DecLevel();
                    UpperLevel = FLevels[FLevel];
                    UpperLevel.Page.DeleteKey(UpperLevel.Key);
                    UpperLevel.Page.InsertKey(FLevels[FLevel + 1].Key, FLevels[FLevel + 1].Page.Number, UpperLevel.Key);
                }
                else	
                    break;
            }
            else		
                break;
        }
    }

    // TEDBIndexNavigator
    protected internal override void /* procedure */ ClearActiveRow()
    {
        // Leaves the navigator on an empty page with FKey at its first position, the same state
        // SetPage(null) produces.
        FPage.Initialize();
        FKey.First();

    }

    // TEDBIndexNavigator
    protected internal override int /* function */ GetRowCount()
    {
        // The row count is the manager's ExternalKeys total for the whole index, not a count
        // limited to a range.
        int Result = FIndexManager.ExternalKeys;
        return Result;
    }

    // TEDBIndexNavigator
    protected internal virtual bool /* function */ GetRangeInEffect()
    {
        // Virtual hook. In this class no range is in effect, so First and Last walk the whole
        // index and RowValid skips the range check.
        bool Result = false;
        return Result;
    }

    // TEDBIndexNavigator
    protected internal virtual TEDBKeyValues /* function */ GetRangeStartKeyValues()
    {
        TEDBKeyValues Result = null;
        return Result;
    }

    // TEDBIndexNavigator
    protected internal virtual TEDBKeyValues /* function */ GetRangeEndKeyValues()
    {
        TEDBKeyValues Result = null;
        return Result;
    }

    // TEDBIndexNavigator
    protected internal virtual int /* function */ CheckRange(TEDBValues SearchValues)
    {
        // Range comparison hook. Callers read -1 as before the range, 1 as after it and 0 as
        // inside; this class returns 0 for all values.
        int Result = 0;
        return Result;
    }

    // TEDBIndexNavigator
    protected internal virtual bool /* function */ GetRestrictedKey()
    {
        // Restricted-key hook. With false, RowValid never calls CheckRestrictedKey.
        bool Result = false;
        return Result;
    }

    // TEDBIndexNavigator
    protected internal virtual int /* function */ CheckRestrictedKey(TEDBKeyValues KeyValues)
    {
        // Uses the same -1, 0 and 1 convention as CheckRange; here no key is outside the
        // restriction.
        int Result = 0;
        return Result;
    }

    // TEDBIndexNavigator
    protected internal override bool /* function */ RowValid(int ExistingRowNumber, int Direction, ref bool StopScanning)
    {
        // Decides whether the row under FKey may be shown during a scan in Direction, with 0 and 1
        // treated as forward and 2 as backward. A key beyond the far end in the scan direction
        // rejects the row and sets StopScanning, since the index is ordered and no later row in
        // that direction can come back inside. A key short of the near end only rejects the row.
        // Example: scanning forward, CheckRange returning 1 stops the scan, while -1 only skips
        // the row.
        bool Result;
        int VerifyKeyResult;

        Result = true;

        if (GetRangeInEffect())
        {
            VerifyKeyResult = CheckRange(FKey);
            switch (Direction)
            {
                case 0:
                case 1:
                    {
                        if (VerifyKeyResult != -1)
                        {
                            if (VerifyKeyResult == 1)
                            {
                                Result = false;
                                StopScanning = true;
                            }
                        }
                        else			
                            Result = false;
                        break;
                    }
                // Backward scans swap the roles: -1 ends the scan and 1 only rejects the row.
                case 2:
                    {
                        if (VerifyKeyResult != -1)
                        {
                            if (VerifyKeyResult == 1)
                                Result = false;
                        }
                        else
                        {
                            Result = false;
                            StopScanning = true;
                        }
                        break;
                    }
            }
        }
        // The restricted-key check runs only on rows that passed the range check, with the same
        // direction rules.
        if (Result)
        {
            if (GetRestrictedKey())
            {
                VerifyKeyResult = CheckRestrictedKey(FKey);
                switch (Direction)
                {
                    case 0:
                    case 1:
                        {
                            if (VerifyKeyResult != -1)
                            {
                                if (VerifyKeyResult == 1)
                                {
                                    Result = false;
                                    StopScanning = true;
                                }
                            }
                            else			
                                Result = false;
                            break;
                        }
                    case 2:
                        {
                            if (VerifyKeyResult != -1)
                            {
                                if (VerifyKeyResult == 1)
                                    Result = false;
                            }
                            else
                            {
                                Result = false;
                                StopScanning = true;
                            }
                            break;
                        }
                }
            }
        }

        return Result;

    }

    // TEDBIndexNavigator
    protected internal override int /* function */ GetRowNumber()
    {
        int Result;
        // An empty FPage has no row under FKey, so 0 is returned instead of the key's Number.
        if (FPage.KeyCount > 0)
            Result = FKey.Number;
        else		
            Result = 0;

        return Result;
    }

    // TEDBIndexNavigator
    protected internal void /* procedure */ SetFlags(bool LastBOF, bool LastEOF, ref bool FoundChanges)
    {
        // Recomputes BoF and EoF after the navigator has been repositioned, given the flags it had
        // before. BOF is kept only if stepping Prior reaches the start, and if Prior lands on a
        // row, Next steps back to it. EOF is tested the same way in the other direction. An empty
        // index, or a current key outside the range, sets both flags.
        FoundChanges = false;

        FIndexManager.IndexNumber = FIndexNumber;

        if ((FIndexManager.RootNumber != 0) && (CheckRange(Key) == 0))
        {
            bool AEoF = EoF;
            if (LastBOF)
            {
                if (!BoF)
                {
                    Prior(ref FoundChanges);
                    try
                    {
                        if ((!FoundChanges) && (!BoF))
                            Next(ref FoundChanges);
                    }
                    finally
                    {
                        // Prior and Next change EoF as a side effect, so the saved value is put
                        // back whatever happens.
                        SetEOF(AEoF);
                    }
                }
            }
            else		
                SetBOF(false);
            // The EOF test is skipped when the cursor ended at BOF or the BOF probe saw changed
            // pages.
            if ((!BoF) && (!FoundChanges))
            {
                bool ABoF = BoF;
                if (LastEOF)
                {
                    if (!EoF)
                    {
                        Next(ref FoundChanges);
                        try
                        {
                            if ((!FoundChanges) && (!EoF))
                                Prior(ref FoundChanges);
                        }
                        finally
                        {
                            SetBOF(ABoF);
                        }
                    }
                }
                else	
                    SetEOF(false);

            }
        }
        else
        {
            SetBOF(true);
            SetEOF(true);
        }

    }
    #region Constructors

    /// <summary>
    /// Nested factory class. Its static constructor creates the single akw instance and runs
    /// TEDBIndexNavigator's own static constructor, and each xg overload builds a navigator.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [CLSCompliant(false)]
    public class oi : TEDBNavigator.jb
    {
        public static TEDBIndexNavigator.oi akw;

        public oi()
        {
            // Records the type handle of TEDBIndexNavigator in FInstanceTypeHandle.
            FInstanceTypeHandle = typeof(TEDBIndexNavigator).TypeHandle;
            FClassParent = afp;
        }

        static oi()
        {
            akw = new TEDBIndexNavigator.oi();
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexNavigator).TypeHandle);
        }

        public virtual object xg(TEDBIndexManager Owner, int Number)
        {
            // Builds a navigator over Owner for index Number.
            object Result = new TEDBIndexNavigator(Owner, Number);
            return Result;
        }

        // The filter and cursor navigators create themselves over the same index manager.
        public virtual object xg(TEDBLocalFilter OwnerFilter, int Number)
        {
            // Gets the index manager through the filter's cursor and its table manager, then
            // builds the navigator with it as the first overload does.
            object Result = new TEDBIndexNavigator(OwnerFilter.Cursor.TableManager.IndexManager(), Number);
            return Result;
        }

        public virtual object xg(TEDBLocalCursor OwnerCursor, TEDBIndexManager Owner, int Number)
        {
            // OwnerCursor is not used; the navigator is built from Owner and Number alone.
            object Result = new TEDBIndexNavigator(Owner, Number);
            return Result;
        }
    }

    // TEDBIndexNavigator
    public TEDBIndexNavigator(TEDBIndexManager Owner, int Number)
        : base()
    {
        FIndexManager = Owner;

        // The manager gets this index number before ActiveIndex and CreateNewPage are used below,
        // and again after the keys and levels are built.
        FIndexManager.IndexNumber = Number;
        FIndexNumber = Number;

        // One slot is enough to start; descents add more through IncLevel.
        SetNumLevels(1);

        // FPage comes from CreateNewPage, not from GetPage, so it is never handed to PutPage;
        // Dispose frees it.
        FPage = FIndexManager.CreateNewPage();
        FPage.Initialize();
        FKey = new TEDBIndexKey(FIndexManager.SessionManager.Settings.CharacterSet, FIndexManager.ActiveIndex);
        // Both keys are bound to FPage, which is why SetPage loads into FPage instead of swapping
        // the reference.
        FKey.IndexPage = FPage;
        FReadAheadKey = new TEDBIndexKey(FIndexManager.SessionManager.Settings.CharacterSet, FIndexManager.ActiveIndex);
        FReadAheadKey.IndexPage = FPage;
        // The helper levels sit outside FLevels, so neighbour, root, split and merge pages can be
        // held without disturbing the descent path.
        FNavigateLevel = new TEDBIndexLevel(FIndexManager.SessionManager.Settings.CharacterSet, FIndexManager.ActiveIndex);
        FRootLevel = new TEDBIndexLevel(FIndexManager.SessionManager.Settings.CharacterSet, FIndexManager.ActiveIndex);
        FSplitLevel = new TEDBIndexLevel(FIndexManager.SessionManager.Settings.CharacterSet, FIndexManager.ActiveIndex);
        FMergeLevel = new TEDBIndexLevel(FIndexManager.SessionManager.Settings.CharacterSet, FIndexManager.ActiveIndex);

        FIndexManager.IndexNumber = FIndexNumber;

        FHigherKeyValues = new TEDBContainedIndexKeyValues(FIndexManager.SessionManager.Settings.CharacterSet, FIndexManager.ActiveIndex);
    }
    #endregion Constructors

    #region Destructors

    // TEDBIndexNavigator
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    public virtual void Dispose()
    {
        // Frees the level stack first and then each helper object in reverse order of creation;
        // FreeAndNil leaves each field null. Disposed_ makes repeat calls do nothing.
        if (!Disposed_)
        {
            FreeLevels();
            object _o_3 = FHigherKeyValues; FreeAndNil(ref _o_3); FHigherKeyValues = _o_3 as TEDBContainedIndexKeyValues;
            object _o_4 = FMergeLevel; FreeAndNil(ref _o_4); FMergeLevel = _o_4 as TEDBIndexLevel;
            object _o_5 = FSplitLevel; FreeAndNil(ref _o_5); FSplitLevel = _o_5 as TEDBIndexLevel;
            object _o_6 = FRootLevel; FreeAndNil(ref _o_6); FRootLevel = _o_6 as TEDBIndexLevel;
            object _o_7 = FNavigateLevel; FreeAndNil(ref _o_7); FNavigateLevel = _o_7 as TEDBIndexLevel;
            object _o_8 = FReadAheadKey; FreeAndNil(ref _o_8); FReadAheadKey = _o_8 as TEDBIndexKey;
            object _o_9 = FKey; FreeAndNil(ref _o_9); FKey = _o_9 as TEDBIndexKey;
            object _o_10 = FPage; FreeAndNil(ref _o_10); FPage = _o_10 as TEDBIndexPage;
            Disposed_ = true;
        }
    } // Dispose

    #endregion Destructors

    #endregion Methods

    #region Properties

    // TEDBIndexNavigator
    [Browsable(false)]
    public TEDBIndexManager IndexManager
    {
        get { var Result = FIndexManager; return Result; }
    }

    // TEDBIndexNavigator
    [Browsable(false)]
    public int IndexNumber
    {
        get { var Result = FIndexNumber; return Result; }
        // Only the field changes; the manager's IndexNumber is updated at the start of the next
        // call that uses it.
        set { FIndexNumber = value; }
    }

    // TEDBIndexNavigator
    [Browsable(false)]
    public TEDBIndexPage Page
    {
        get { var Result = FPage; return Result; }
        // Goes through SetPage, so null clears FPage and any other page is loaded into it.
        set { SetPage(value); }
    }

    // TEDBIndexNavigator
    [Browsable(false)]
    public TEDBIndexKey Key
    {
        get { var Result = FKey; return Result; }
    }
    #endregion Properties

    #region Methods

    // TEDBIndexNavigator
    public override int /* function */ GetReadAhead(int StartingRowNumber, int Direction, int MaxReadAhead)
    {
        // Asks FPage how many rows can be read ahead from the current key in Direction, capped by
        // MaxReadAhead. FReadAheadKey is rebound to FPage and moved to FKey, so the scan leaves
        // FKey untouched. With no page, an empty page or Direction 0, it returns 1.
        int Result;
        TEDBIndexKey ReadAheadKey;

        if ((FPage != null) && (FPage.KeyCount > 0) && (Direction != 0))
        {
            ReadAheadKey = FReadAheadKey;
            ReadAheadKey.IndexPage = FPage;
            ReadAheadKey.MoveToKey(FKey);
            Result = FPage.GetReadAhead(FReadAheadKey, Direction, MaxReadAhead);
        }
        else		
            Result = 1;

        return Result;
    }

    // TEDBIndexNavigator
    public int /* function */ GetRowCountEstimate(TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, 
        ref bool FoundChanges)
    {
        // Estimates a row count for the position that SearchValues reaches in one root-to-leaf
        // descent. At each level the running total is increased by itself times the manager's
        // average keys per page for that level (internal or external), and the GetRowCountForKey
        // value of the key found is added. Example: at the root the total is 0, so a key count of
        // 3 gives 3. At a leaf with AverageExternalKeys 10 it becomes 3 + 30 = 33, and a leaf
        // count of 2 gives 35.
        int Result = 0;

        try
        {
            FIndexManager.IndexNumber = FIndexNumber;
            TEDBIndexLevel Level = null;
            int SearchResult = 0;
            FoundChanges = false;

            if (FIndexManager.RootNumber > 0)
            {
                // Non-unique indexes, searches on fewer columns than the index has, and
                // partial-length searches use SearchPartial. An exact search on every column of a
                // unique index uses Search.
                if ((!FIndexManager.ActiveIndex.UniqueKeys) || (SearchValues.Count < FIndexManager.ActiveIndex.IndexColumns.Count) ||
                    (PartialLength != 0))
                {
                    // The last searched column's collation, after ClearLocaleFlags, sets
                    // UsePartialCollation. It is on only for a partial-length search on a column
                    // whose collation is non-zero.
                    int Collation = FIndexManager.ActiveIndex.IndexColumns[SearchValues.Count - 1].Collation;
                    ClearLocaleFlags(ref Collation);
                    bool UsePartialCollation;
                    if ((PartialLength != 0) && (Collation != 0))
                        UsePartialCollation = true;
                    else
                        UsePartialCollation = false;

                    // The root goes into FLevels[FLevel], which ClearLevels left at 0 after the
                    // previous descent.
                    FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber, ref FoundChanges);

                    if (FoundChanges)
                        ClearLevels(true);
                    else
                    {
                        for (; ; )
                        {
                            Level = FLevels[FLevel];
                            if (Level.Page.PageType > 1) // leaf page
                            {
                                SearchResult = Level.Page.SearchPartial(SearchValues, PartialLength, CaseInsensitive, Level.Key, UsePartialCollation);
                                Result += Result * FIndexManager.AverageExternalKeys;
                            }
                            else
                            {
                                // Inner pages are searched here with PartialLength 0 and no
                                // partial collation.
                                SearchResult = Level.Page.SearchPartial(SearchValues, 0, CaseInsensitive, Level.Key, false);
                                Result += Result * FIndexManager.AverageInternalKeys;
                            }
                            Result += Level.Page.GetRowCountForKey(Level.Key);
                            if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                break;
                            IncLevel();
                            // The child page is the one numbered by the key just found in the
                            // parent level.
                            FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                            if (FoundChanges)
                            {
                                ClearLevels(true);
                                break;
                            }
                        }

                        // A -1 from the leaf search adds the rows GetNextHigherKeyRowCount counts
                        // while stepping to the next key.
                        if ((SearchResult == -1) && (!FoundChanges))
                            Result += GetNextHigherKeyRowCount(ref FoundChanges);
                    }
                }
                else
                {
                    FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber, ref FoundChanges);
                    if (FoundChanges)
                        ClearLevels(true);
                    else
                    {
                        for (; ; )
                        {
                            Level = FLevels[FLevel];
                            SearchResult = Level.Page.Search(SearchValues, CaseInsensitive, Level.Key);

                            if (Level.Page.PageType > 1) // leaf page
                                Result += Result * FIndexManager.AverageExternalKeys;
                            else
                                Result += Result * FIndexManager.AverageInternalKeys;

                            Result += Level.Page.GetRowCountForKey(Level.Key);
                            if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                break;
                            IncLevel();
                            FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                            if (FoundChanges)
                            {
                                ClearLevels(true);
                                break;
                            }
                        }
                        if ((SearchResult == -1) && (!FoundChanges))
                            Result += GetNextHigherKeyRowCount(ref FoundChanges);
                    }
                }

            }

        }
        finally
        {
            // Pages still held by the levels are released here on every path, under the
            // FoundChanges rule of ClearLevels.
            ClearLevels(FoundChanges);
        }

        return Result;
    }

    // TEDBIndexNavigator
    public int /* function */ GetNextRowCountEstimate(TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, 
        ref bool FoundChanges)
    {
        // Same descent and arithmetic as GetRowCountEstimate, but with SearchNextPartial and
        // SearchNext, and here every level uses the partial length and partial collation. The
        // finish differs: an exact leaf match (0) adds 1, -1 adds the rows up to the next key, and
        // any other result adds nothing.
        int Result = 0;

        FIndexManager.IndexNumber = FIndexNumber;

        try
        {
            TEDBIndexLevel Level = null;
            int SearchResult = 0;
            FoundChanges = false;

            if (FIndexManager.RootNumber > 0)
            {
                if ((!FIndexManager.ActiveIndex.UniqueKeys) || (SearchValues.Count < FIndexManager.ActiveIndex.IndexColumns.Count) ||
                    (PartialLength != 0))
                {
                    int Collation = FIndexManager.ActiveIndex.IndexColumns[SearchValues.Count - 1].Collation;
                    ClearLocaleFlags(ref Collation);
                    bool UsePartialCollation;
                    if ((PartialLength != 0) && (Collation != 0))
                        UsePartialCollation = true;
                    else
                        UsePartialCollation = false;

                    FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber, ref FoundChanges);
                    if (FoundChanges)
                        ClearLevels(true);
                    else
                    {
                        for (; ; )
                        {
                            Level = FLevels[FLevel];
                            SearchResult = Level.Page.SearchNextPartial(SearchValues, PartialLength, CaseInsensitive, Level.Key, UsePartialCollation);

                            if (Level.Page.PageType > 1) // leaf page
                                Result += Result * FIndexManager.AverageExternalKeys;
                            else
                                Result += Result * FIndexManager.AverageInternalKeys;

                            Result += Level.Page.GetRowCountForKey(Level.Key);
                            if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                break;
                            IncLevel();
                            FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                            if (FoundChanges)
                            {
                                ClearLevels(true);
                                break;
                            }
                        }

                        if (SearchResult != -1) 
                        {
                            if (SearchResult == 0)
                                Result += 1;
                        }
                        else if (!FoundChanges)
                            Result += GetNextHigherKeyRowCount(ref FoundChanges);
                    }
                }
                else
                {
                    FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber, ref FoundChanges);
                    if (FoundChanges)
                        ClearLevels(true);
                    else
                    {
                        for (; ; )
                        {
                            Level = FLevels[FLevel];
                            SearchResult = Level.Page.SearchNext(SearchValues, CaseInsensitive, Level.Key);

                            if (Level.Page.PageType > 1) // leaf page
                                Result += Result * FIndexManager.AverageExternalKeys;
                            else
                                Result += Result * FIndexManager.AverageInternalKeys;

                            Result += Level.Page.GetRowCountForKey(Level.Key);
                            if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                break;
                            IncLevel();
                            FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                            if (FoundChanges)
                            {
                                ClearLevels(true);
                                break;
                            }
                        }

                        if (SearchResult != -1)
                        {
                            if (SearchResult == 0)
                                Result += 1;
                        }
                        else if (!FoundChanges)
                            Result += GetNextHigherKeyRowCount(ref FoundChanges);
                    }
                }

            }

        }
        finally
        {
            ClearLevels(FoundChanges);
        }

        return Result;

    }

    // TEDBIndexNavigator
    public override int /* function */ Search(TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, ref bool FoundChanges)
    {
        // Positions the navigator on SearchValues and returns how the key reached compares with
        // them: 0 for a match, non-zero otherwise, and 1 for an empty index or an empty page.
        FIndexManager.IndexNumber = FIndexNumber;

        int Result;
        try
        {
            FoundChanges = false;
            if (FIndexManager.RootNumber > 0)
            {
                // A CheckRange result of -1 or 1 positions at First or Last, and that value is
                // returned unchanged as the result.
                Result = CheckRange(SearchValues);
                switch (Result)
                {
                    case -1:
                        {
                            First(ref FoundChanges);
                            break;
                        }
                    case 1:
                        {
                            Last(ref FoundChanges);
                            break;
                        }

                    case 0:
                        {
                            TEDBIndexLevel Level = null;

                            if ((!FIndexManager.ActiveIndex.UniqueKeys) || (SearchValues.Count < FIndexManager.ActiveIndex.IndexColumns.Count) ||
                                (PartialLength != 0))
                            {
                                int Collation;
                                // More search values than index columns leave Collation at 0, so
                                // partial collation is off and the column lookup is not indexed
                                // past the end.
                                if (SearchValues.Count <= FIndexManager.ActiveIndex.IndexColumns.Count)
                                {
                                    Collation = FIndexManager.ActiveIndex.IndexColumns[SearchValues.Count - 1].Collation;
                                    ClearLocaleFlags(ref Collation);
                                }
                                else
                                    Collation = 0;
                                bool UsePartialCollation;
                                if ((PartialLength != 0) && (Collation != 0))
                                    UsePartialCollation = true;
                                else
                                    UsePartialCollation = false;

                                FoundChanges = false;
                                FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber, ref FoundChanges);
                                if (FoundChanges)
                                    ClearLevels(true);
                                else
                                {
                                    for (; ; )
                                    {
                                        Level = FLevels[FLevel];
                                        // Inner pages take the partial length too: on a descending
                                        // column the whole value sorts after the keys it prefixes.
                                        Result = Level.Page.SearchPartial(SearchValues, PartialLength, CaseInsensitive, Level.Key, UsePartialCollation);
                                        if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                            break;
                                        IncLevel();
                                        FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                                        if (FoundChanges)
                                        {
                                            ClearLevels(true);
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                FoundChanges = false;
                                FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber, ref FoundChanges);
                                if (FoundChanges)
                                    ClearLevels(true);
                                else
                                {
                                    for (; ; )
                                    {
                                        Level = FLevels[FLevel];
                                        Result = Level.Page.Search(SearchValues, CaseInsensitive, Level.Key);
                                        if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                            break;
                                        IncLevel();
                                        FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                                        if (FoundChanges)
                                        {
                                            ClearLevels(true);
                                            break;
                                        }
                                    }
                                }

                            }

                            // A -1 from the leaf moves the position one key forward, and the
                            // result is recomputed against that key.
                            if ((Result == -1) && (!FoundChanges))
                                Result = SearchNextHigherKey(SearchValues, PartialLength, CaseInsensitive, ref FoundChanges);

                            if (!FoundChanges)
                            {
                                // The leaf is loaded into FPage and FKey before ClearLevels(false)
                                // hands the buffered page back to the manager. Once PutPage has
                                // run, the level no longer holds the page.
                                Page = FLevels[FLevel].Page;
                                Key.MoveToKey(FLevels[FLevel].Key);
                                SetBOF(false);
                                SetEOF(false);

                                ClearLevels(false);

                                // ValidatePosition may move FKey, so the result is compared again
                                // from FKey afterwards; an empty page counts as 1.
                                ValidatePosition(0 /* seNone */, ref FoundChanges);
                                if (!FoundChanges)
                                {
                                    if (Key.IndexPage.KeyCount > 0)
                                        Result = Key.Compare(SearchValues, PartialLength, CaseInsensitive);
                                    else	
                                        Result = 1;
                                }
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            else
            {
                // No root means an empty index: FPage is cleared, both flags are set and the
                // result is 1.
                Result = 1;

                Page = null;
                SetBOF(true);
                SetEOF(true);
            }
        }
        finally
        {
            // Also runs after the First and Last branches and on exceptions, releasing any level
            // pages still held.
            ClearLevels(FoundChanges);
        }

        return Result;

    }

    // TEDBIndexNavigator
    public int /* function */ GotoKey(TEDBKeyValues NewKeyValues, ref bool FoundChanges)
    {
        // Same flow as Search, but the descent uses SearchKey on the full NewKeyValues, and the
        // final compare uses no partial length and is case-sensitive.
        int Result;

        FoundChanges = false;

        FIndexManager.IndexNumber = FIndexNumber;

        try
        {
            if (FIndexManager.RootNumber > 0)
            {
                Result = CheckRange(NewKeyValues);
                switch (Result)
                {
                    case -1:
                        {
                            First(ref FoundChanges);
                            break;
                        }
                    case 1:
                        {
                            Last(ref FoundChanges);
                            break;
                        }

                    case 0:
                        {
                            FoundChanges = false;
                            FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber, ref FoundChanges);
                            if (FoundChanges)
                                ClearLevels(true);
                            else
                            {
                                for (; ; )
                                {
                                    TEDBIndexLevel Level = FLevels[FLevel];
                                    Result = Level.Page.SearchKey(NewKeyValues, Level.Key);
                                    if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                        break;
                                    IncLevel();
                                    FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                                    if (FoundChanges)
                                    {
                                        ClearLevels(true);
                                        break;
                                    }
                                }

                                if (!FoundChanges)
                                {
                                    Page = FLevels[FLevel].Page;
                                    Key.MoveToKey(FLevels[FLevel].Key);
                                    SetBOF(false);
                                    SetEOF(false);

                                    ClearLevels(false);
                                    ValidatePosition(0 /* seNone */, ref FoundChanges);
                                    if (!FoundChanges)
                                    {
                                        if (Key.IndexPage.KeyCount > 0)
                                            Result = Key.Compare(NewKeyValues, 0, false);
                                        else		
                                            Result = 1;

                                    }
                                }
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            else
            {
                Result = 1;

                Page = null;
                SetBOF(true);
                SetEOF(true);
            }
        }
        finally
        {
            ClearLevels(FoundChanges);
        }

        return Result;

    }

    // TEDBIndexNavigator
    public override bool /* function */ GotoNumber(int NewNumber, int Direction, ref bool FoundChanges)
    {
        bool Result;

        FIndexManager.IndexNumber = FIndexNumber;

        FoundChanges = false;
        Result = false;

        return Result;

    }

    // TEDBIndexNavigator
    public override void /* procedure */ GotoSequenceNumber(int NewSequenceNumber, ref bool FoundChanges)
    {
        // Moves to the NewSequenceNumber-th row, counting from 1, by walking from whichever end is
        // nearer; a number above ExternalKeys goes to Last. The whole walk restarts while any step
        // reports FoundChanges. Example with 10 keys: 8 is above 10 / 2 = 5, so it goes to Last
        // and steps Prior twice (i = 10, 9); 3 goes to First and steps Next twice (i = 1, 2).
        FIndexManager.IndexNumber = FIndexNumber;

        FoundChanges = false;

        if (FIndexManager.RootNumber != 0)
        {
            // FoundChanges starts true only to enter the loop; it is reset at the top of each
            // pass.
            FoundChanges = true;
            while (FoundChanges)
            {
                FoundChanges = false;
                if (NewSequenceNumber <= FIndexManager.ExternalKeys)
                {
                    if (NewSequenceNumber > (FIndexManager.ExternalKeys / 2)) // Go from last row backwards
                    {
                        Last(ref FoundChanges);
                        if ((!FoundChanges) && (!BoF))
                        {
                            // Last leaves EOF set, so it is cleared before stepping back.
                            SetEOF(false);
                            for (int i = FIndexManager.ExternalKeys; (!FoundChanges) && (!BoF) && (i > NewSequenceNumber); --i)
                                Prior(ref FoundChanges);
                        }
                    }
                    else // Go from first row forwards 
                    {
                        First(ref FoundChanges);
                        if ((!FoundChanges) && (!EoF))
                        {
                            // First leaves BOF set, so it is cleared before stepping forward.
                            SetBOF(false);
                            for (int i = 1; (!FoundChanges) && (!EoF) && (i < NewSequenceNumber); ++i)
                                Next(ref FoundChanges);
                        }

                    }

                }
                else	
                    Last(ref FoundChanges);
            }
        }
        else
        {
            // An empty index clears FPage and sets both flags.
            Page = null;
            SetBOF(true);
            SetEOF(true);
        }

    }

    // TEDBIndexNavigator
    public bool /* function */ Verify(TEDBKeyValues ExistingValues, int ExistingNumber)
    {
        // Returns true only when a SearchKey descent ends on an exact leaf match whose Number
        // equals ExistingNumber; an empty index returns false. Page reads here use the GetPage
        // overload without FoundChanges.
        bool Result;
        TEDBIndexLevel Level;
        TEDBIndexLevel InnerLevel;

        FIndexManager.IndexNumber = FIndexNumber;

        try
        {
            Result = true;
            if (FIndexManager.RootNumber == 0)
                Result = false;
            else
            {
                FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber);
                for (; ; )
                {
                    if (FLevels[FLevel].Page.PageType > 1) // leaf page
                        break;
                    Level = FLevels[FLevel];
                    Level.Page.SearchKey(ExistingValues, Level.Key);
                    IncLevel();
                    InnerLevel = FLevels[FLevel - 1];
                    FLevels[FLevel].Page = FIndexManager.GetPage(InnerLevel.Key.Number);
                }

                Level = FLevels[FLevel];
                if ((Level.Page.SearchKey(ExistingValues, Level.Key) != 0) || (Level.Key.Number != ExistingNumber))
                    Result = false;
            }
        }
        finally
        {
            // Levels are released with FoundChanges false, since this method does not track it.
            ClearLevels(false);
        }

        return Result;

    }

    // TEDBIndexNavigator
    public virtual void /* procedure */ Insert(TEDBKeyValues NewValues, int NewNumber)
    {
        // Adds NewValues under row NewNumber. An empty index gets a fresh leaf root (type 3) that
        // holds the one key. Otherwise the descent stops at the leaf, the key is inserted there,
        // and UpdateUpperIndexPages repairs the path in FLevels. That call must come before
        // ClearLevels in the finally block, because it reads and edits the pages the levels still
        // hold.
        FIndexManager.IndexNumber = FIndexNumber;

        try
        {
            TEDBIndexLevel Level, InnerLevel;
            if (FIndexManager.RootNumber == 0) 
            {
                FLevels[FLevel].Page = FIndexManager.GetNextFreePage(3);
                TEDBIndexLevel _o_1 = FLevels[FLevel];
                FIndexManager.RootNumber = _o_1.Page.Number;
                _o_1.Page.InsertKey(NewValues, NewNumber, _o_1.Key);
            }
            else
            {
                FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber);
                for (; ; )
                {
                    if (FLevels[FLevel].Page.PageType > 1) // leaf page
                        break;
                    Level = FLevels[FLevel];
                    // SearchKey leaves Level.Key on the entry to follow, and its Number is the
                    // child's page number.
                    Level.Page.SearchKey(NewValues, Level.Key);
                    IncLevel();
                    InnerLevel = FLevels[FLevel - 1];
                    FLevels[FLevel].Page = FIndexManager.GetPage(InnerLevel.Key.Number);
                }

                TEDBIndexLevel _o_2 = FLevels[FLevel];
                _o_2.Page.InsertKey(NewValues, NewNumber, _o_2.Key);
                UpdateUpperIndexPages();
            }

        }
        finally
        {
            ClearLevels(false);
        }


    }
    // TEDBIndexNavigator
    public virtual void /* procedure */ Update(TEDBKeyValues ExistingValues, int ExistingNumber)
    {
        FIndexManager.IndexNumber = FIndexNumber;

    }
    // TEDBIndexNavigator
    public virtual void /* procedure */ Delete(TEDBKeyValues ExistingValues, int ExistingNumber)
    {
        // Removes the key for ExistingValues from its leaf, repairs underflowed pages from the
        // bottom up, then runs UpdateUpperIndexPages from the level where that repair stopped.
        FIndexManager.IndexNumber = FIndexNumber;

        try
        {
            TEDBIndexLevel Level;
            // Result starts at 1, so an empty index takes the missing-key path below.
            int Result = 1;
            TEDBIndexLevel UpperLevel;
            TEDBIndexPage UpperPage;
            int ResultKeyIndex;
            TEDBIndexLevel InnerLevel;

            if (FIndexManager.RootNumber != 0)
            {
                FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber);
                for (; ; )
                {
                    Level = FLevels[FLevel];
                    Result = Level.Page.SearchKey(ExistingValues, Level.Key);
                    if (FLevels[FLevel].Page.PageType > 1) // leaf page
                        break;
                    IncLevel();
                    InnerLevel = FLevels[FLevel - 1];
                    FLevels[FLevel].Page = FIndexManager.GetPage(InnerLevel.Key.Number);
                }
            }

            // A missing key raises CorruptError unless the index's IndexType is 4, in which case
            // the method returns quietly; the finally block still releases the levels.
            if (Result != 0)
            {
                if (FIndexManager.ActiveIndex.IndexType != 4)
                    FIndexManager.CorruptError(FormatString("The index %s is missing a required key", new string[] { FIndexManager.ActiveIndex.Name }));
                else
                    return;
            }

            Level = FLevels[FLevel];
            Level.Page.DeleteKey(Level.Key);

            // Each pass handles the current level's page. After removing an entry from the parent,
            // it loops to test the parent.
            while (FLevels[FLevel].Page.Underflowed)
            {
                if (FLevels[FLevel].Page.PageType == 3)
                {
                    // A leaf root that is now empty is freed, and the index becomes empty with
                    // RootNumber 0.
                    if (FLevels[FLevel].Page.RowCount == 0)
                    {
                        FIndexManager.SetNextFreePage(FLevels[FLevel].Page);
                        FIndexManager.RootNumber = 0;
                    }
                    break;
                }
                else if (FLevels[FLevel].Page.PageType == 0)
                {
                    if (FLevels[FLevel].Page.RowCount == 0)
                    {
                        FIndexManager.SetNextFreePage(FLevels[FLevel].Page);
                        FIndexManager.RootNumber = 0;
                    }
                    else if (FLevels[FLevel].Page.RowCount == 1)
                    {
                        // An inner root with one child left is freed and the child becomes the
                        // root. An inner child becomes type 0 and leaves the manager's internal
                        // page and key counts, a leaf child becomes type 3, and the child's
                        // sibling links are cleared.
                        FLevels[FLevel].Key.First();
                        UpperLevel = FRootLevel;
                        UpperLevel.Page = FIndexManager.GetPage(FLevels[FLevel].Key.Number);
                        try
                        {
                            FIndexManager.SetNextFreePage(FLevels[FLevel].Page);

                            if (UpperLevel.Page.PageType < 2)
                            {
                                UpperLevel.Page.PageType = 0;
                                FIndexManager.DecInternalPages();
                                FIndexManager.InternalKeys = FIndexManager.InternalKeys - UpperLevel.Page.RowCount;
                            }
                            else						
                                UpperLevel.Page.PageType = 3;

                            FIndexManager.RootNumber = UpperLevel.Page.Number;
                            UpperLevel.Page.NextNumber = 0;
                            UpperLevel.Page.PriorNumber = 0;
                        }
                        finally
                        {
                            FIndexManager.PutPage(UpperLevel.Page);
                            UpperLevel.Page = null;
                        }
                    }
                    break;
                }
                else
                {
                    // An empty non-root page is unlinked from its neighbours in both directions,
                    // freed, and its entry is deleted from the parent.
                    if (FLevels[FLevel].Page.RowCount == 0)
                    {
                        if (FLevels[FLevel].Page.PriorNumber != 0)
                        {
                            UpperPage = FIndexManager.GetPage(FLevels[FLevel].Page.PriorNumber);
                            try
                            {
                                UpperPage.NextNumber = FLevels[FLevel].Page.NextNumber;
                            }
                            finally
                            {
                                FIndexManager.PutPage(UpperPage);
                            }
                        }
                        if (FLevels[FLevel].Page.NextNumber != 0)
                        {
                            UpperPage = FIndexManager.GetPage(FLevels[FLevel].Page.NextNumber);
                            try
                            {
                                UpperPage.PriorNumber = FLevels[FLevel].Page.PriorNumber;
                            }

                            finally
                            {
                                FIndexManager.PutPage(UpperPage);
                            }
                        }
                        FIndexManager.SetNextFreePage(FLevels[FLevel].Page);
                        DecLevel();
                        UpperLevel = FLevels[FLevel];
                        UpperLevel.Page.DeleteKey(UpperLevel.Key);
                    }
                    else if (FLevels[FLevel].Page.PriorNumber != 0)
                    {
                        // A non-empty underflowed page with a prior sibling is merged into that
                        // sibling when CanMerge allows; without a prior sibling the loop stops.
                        FMergeLevel.Page = FIndexManager.GetPage(FLevels[FLevel].Page.PriorNumber);
                        try
                        {
                            if (FLevels[FLevel].Page.CanMerge(FMergeLevel.Page))
                            {
                                FLevels[FLevel].Key.First();
                                FMergeLevel.Key.Last();
                                // On a non-unique index, when the prior page's last key equals
                                // this page's first key, the two entries stand for one key. Its
                                // row count is added to the prior key, and Merge gets 1 instead of
                                // 0.
                                if ((!FIndexManager.ActiveIndex.UniqueKeys) && (FLevels[FLevel].Key.Compare(FMergeLevel.Key, 0, false) == 0))
                                {
                                    ResultKeyIndex = 1;
                                    FMergeLevel.Key.IncRowCount(FLevels[FLevel].Key.RowCount);
                                }
                                else		
                                    ResultKeyIndex = 0;
                                FLevels[FLevel].Page.Merge(FMergeLevel.Page, ResultKeyIndex);
                                // The merged page leaves the chain: the prior page now links to
                                // this page's next page, and that page links back to the prior.
                                FMergeLevel.Page.NextNumber = FLevels[FLevel].Page.NextNumber;
                                if (FLevels[FLevel].Page.NextNumber != 0)
                                {
                                    UpperPage = FIndexManager.GetPage(FLevels[FLevel].Page.NextNumber);
                                    try
                                    {
                                        UpperPage.PriorNumber = FLevels[FLevel].Page.PriorNumber;
                                    }
                                    finally
                                    {
                                        FIndexManager.PutPage(UpperPage);
                                    }
                                }
                                FIndexManager.SetNextFreePage(FLevels[FLevel].Page);
                                DecLevel();
                                UpperLevel = FLevels[FLevel];
                                UpperLevel.Page.DeleteKey(UpperLevel.Key);
                            }
                            else		
                                break;
                        }
                        finally
                        {
                            // The prior page is returned in every case, including when the pages
                            // cannot be merged.
                            InnerLevel = FMergeLevel;
                            FIndexManager.PutPage(InnerLevel.Page);
                            InnerLevel.Page = null;
                        }
                    }
                    else			
                        break;
                }
            }
            UpdateUpperIndexPages();
        }
        finally
        {
            ClearLevels(false);
        }

    }

    // TEDBIndexNavigator
    public override bool /* function */ First(ref bool FoundChanges)
    {
        // Descends to the first key, or to the range start key when a range is in effect, loads
        // that leaf into FPage and sets BOF. Returns true when forward validation leaves a row
        // with EoF false and no changes seen.
        bool Result;
        TEDBIndexLevel Level;

        FIndexManager.IndexNumber = FIndexNumber;

        try
        {
            Result = false;
            FoundChanges = false;

            if (FIndexManager.RootNumber != 0)
            {
                FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber, ref FoundChanges);
                if (FoundChanges)
                    ClearLevels(true);
                else
                {
                    if (GetRangeInEffect())
                    {
                        int SearchResult = 1;
                        for (; ; )
                        {
                            Level = FLevels[FLevel];
                            SearchResult = Level.Page.SearchRangeStartKey(GetRangeStartKeyValues(), Level.Key);
                            if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                break;
                            IncLevel();
                            FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                            if (FoundChanges)
                            {
                                ClearLevels(true);
                                break;
                            }
                        }

                        // A -1 from the range-start search moves the position one key forward.
                        if ((SearchResult == -1) && (!FoundChanges))
                            SearchNextHigherKey(GetRangeStartKeyValues(), 0, false, ref FoundChanges);
                    }
                    else
                    {
                        for (; ; )
                        {
                            FLevels[FLevel].Key.First();
                            if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                break;
                            IncLevel();
                            FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                            if (FoundChanges)
                            {
                                ClearLevels(true);
                                break;
                            }
                        }
                    }

                    if (!FoundChanges)
                    {
                        Page = FLevels[FLevel].Page;
                        FKey.MoveToKey(FLevels[FLevel].Key);
                        // BOF is set while FKey is on a row; Next clears it on its first step.
                        SetBOF(true);
                        SetEOF(false);
                        ClearLevels(false);

                        ValidatePosition(1/* seForward */, ref FoundChanges);
                        if ((!FoundChanges) && (!EoF))
                            Result = true;
                    }
                }
            }
            else
            {
                Page = null;
                SetBOF(true);
                SetEOF(true);
            }

        }
        finally
        {
            ClearLevels(FoundChanges);
        }

        return Result;
    }

    // TEDBIndexNavigator
    public override bool /* function */ Next(ref bool FoundChanges)
    {
        // Steps FKey forward within FPage. At the end of the page it loads the next leaf into
        // FNavigateLevel and, unless that leaf's key lies beyond the range or restriction, loads
        // it into FPage. Returns true when a row is reached with no changes seen.
        bool Result = false;

        FoundChanges = false;

        FIndexManager.IndexNumber = FIndexNumber;

        if (FIndexManager.RootNumber != 0)
        {
            SetBOF(false);
            if (!FKey.Next())
            {
                if (Page.NextNumber != 0)
                {
                    FNavigateLevel.Page = FIndexManager.GetPage(Page.NextNumber, ref FoundChanges);
                    if (!FoundChanges)
                    {
                        // A next leaf past the range or restriction leaves the cursor on the
                        // current page with EOF set, and validation runs backward.
                        if ((CheckRange(FNavigateLevel.Key) == 1) || (CheckRestrictedKey(FNavigateLevel.Key) == 1))
                        {
                            SetEOF(true);
                            ClearNavigateLevel();
                            ValidatePosition(2 /* seBackward */, ref FoundChanges);
                        }
                        else
                        {
                            // The new leaf is loaded into FPage before ClearNavigateLevel returns
                            // it to the manager.
                            Page = FNavigateLevel.Page;
                            FKey.First();
                            SetEOF(false);
                            ClearNavigateLevel();
                            ValidatePosition(1 /* seForward */, ref FoundChanges);
                            if ((!FoundChanges) && (!EoF))
                                Result = true;
                        }
                    }
                }
                else		
                    SetEOF(true);
            }
            else if ((CheckRange(FKey) == 1) || (CheckRestrictedKey(FKey) == 1)) 
            {
                // The step went past the range end, so FKey moves back to the last valid key and
                // EOF is set.
                FKey.Prior();
                SetEOF(true);
                ValidatePosition(2 /* seBackward */, ref FoundChanges);
            }
            else
            {
                SetEOF(false);
                ValidatePosition(1 /* seForward */, ref FoundChanges);
                if ((!FoundChanges) && (!EoF))
                    Result = true;
            }
        }
        else
        {
            // An empty index clears FPage and sets both flags.
            Page = null;
            SetBOF(true);
            SetEOF(true);
        }

        return Result;

    }

    // TEDBIndexNavigator
    public override bool /* function */ Prior(ref bool FoundChanges)
    {
        // Mirror of Next. It steps back and, when the page is exhausted, loads the prior leaf and
        // positions on its last key. A key before the range or restriction sets BOF and validation
        // runs forward.
        bool Result = false;

        FoundChanges = false;

        FIndexManager.IndexNumber = FIndexNumber;

        if (FIndexManager.RootNumber != 0)
        {
            SetEOF(false);
            if (!FKey.Prior())
            {
                if (Page.PriorNumber != 0)
                {
                    FNavigateLevel.Page = FIndexManager.GetPage(Page.PriorNumber, ref FoundChanges);
                    if (!FoundChanges)
                    {
                        // The neighbour's key is put on its last entry before the range check,
                        // since that is the entry Prior would land on.
                        FNavigateLevel.Key.Last();
                        if ((CheckRange(FNavigateLevel.Key) == -1) || (CheckRestrictedKey(FNavigateLevel.Key) == -1))
                        {
                            SetBOF(true);
                            ClearNavigateLevel();
                            ValidatePosition(1 /* seForward */, ref FoundChanges);
                        }
                        else
                        {
                            Page = FNavigateLevel.Page;
                            FKey.Last();
                            SetBOF(false);
                            ClearNavigateLevel();
                            ValidatePosition(2 /* seBackward */, ref FoundChanges);
                            if ((!FoundChanges) && (!BoF))
                                Result = true;
                        }
                    }
                }
                else	
                    SetBOF(true);
            }
            else if ((CheckRange(FKey) == -1) || (CheckRestrictedKey(FKey) == -1))
            {
                // The step went before the range start, so FKey moves forward to the first valid
                // key and BOF is set.
                FKey.Next();
                SetBOF(true);
                ValidatePosition(1 /* seForward */, ref FoundChanges);
            }
            else
            {
                SetBOF(false);
                ValidatePosition(2 /* seBackward */, ref FoundChanges);
                if ((!FoundChanges) && (!BoF))
                    Result = true;
            }
        }
        else
        {
            Page = null;
            SetBOF(true);
            SetEOF(true);
        }

        return Result;

    }

    // TEDBIndexNavigator
    public override bool /* function */ Last(ref bool FoundChanges)
    {
        // Mirror of First. It descends along last keys, or to the range end key with no next-key
        // step, sets EOF, validates backward and returns true when BoF is false and no changes
        // were seen.
        bool Result;
        TEDBIndexLevel Level;

        FIndexManager.IndexNumber = FIndexNumber;

        try
        {
            Result = false;
            FoundChanges = false;

            if (FIndexManager.RootNumber != 0)
            {
                FLevels[FLevel].Page = FIndexManager.GetPage(FIndexManager.RootNumber, ref FoundChanges);
                if (FoundChanges)
                    ClearLevels(true);
                else
                {
                    if (GetRangeInEffect())
                    {
                        for (; ; )
                        {
                            Level = FLevels[FLevel];
                            Level.Page.SearchRangeEndKey(GetRangeEndKeyValues(), Level.Key);
                            if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                break;
                            IncLevel();
                            FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                            if (FoundChanges)
                            {
                                ClearLevels(true);
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (; ; )
                        {
                            FLevels[FLevel].Key.Last();
                            if (FLevels[FLevel].Page.PageType > 1) // leaf page
                                break;
                            IncLevel();
                            FLevels[FLevel].Page = FIndexManager.GetPage(FLevels[FLevel - 1].Key.Number, ref FoundChanges);
                            if (FoundChanges)
                            {
                                ClearLevels(true);
                                break;
                            }
                        }
                    }
                    if (!FoundChanges)
                    {
                        Page = FLevels[FLevel].Page;
                        FKey.MoveToKey(FLevels[FLevel].Key);
                        SetBOF(false);
                        // EOF is set while FKey is on a row; Prior clears it on its first step.
                        SetEOF(true);
                        ClearLevels(false);

                        ValidatePosition(2 /* seBackward */, ref FoundChanges);
                        if ((!FoundChanges) && (!BoF))
                            Result = true;
                    }
                }
            }
            else
            {
                Page = null;
                SetBOF(true);
                SetEOF(true);
            }

        }
        finally
        {
            ClearLevels(FoundChanges);
        }
        return Result;

    }

    #endregion Methods
}
}
