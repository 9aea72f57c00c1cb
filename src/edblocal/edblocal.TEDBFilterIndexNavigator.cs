/*
 * Works out how many entries of the active index meet a filter condition, and builds bitmaps of
 * the rows that meet it, without reading table rows. The count methods estimate a count by
 * subtracting sequence positions from GetSequenceEstimate. The bitmap methods move the navigator's
 * own cursor with Search, First, Last, Next and Prior, and mark each qualifying row in a
 * TEDBBitmap. Every navigation call takes a flag by ref; when a call sets it, the enclosing block
 * starts its work again from the top. Most cases split on whether the active index's first column
 * is Descending. The nested na class creates instances of this navigator through sp.
 */
namespace edblocal
{
    using Borland.Delphi;
    using Borland.Delphi.System;
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBFilterIndexNavigator : TEDBIndexNavigator
    {
        /// <summary>
        /// Runs the static initializer of the edblocal unit type before this class is first used,
        /// so that unit's static setup has already happened by the time a navigator is created or a
        /// static member here is reached.
        /// </summary>
        static TEDBFilterIndexNavigator()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        /// <summary>
        /// Adds no state of its own. Owner and Number go straight to TEDBIndexNavigator, and every
        /// method below works through base.IndexManager, its ActiveIndex and the inherited cursor.
        /// </summary>
        public TEDBFilterIndexNavigator(TEDBIndexManager Owner, int Number) : 
            base(Owner, Number)
        {
        }

        /// <summary>
        /// Estimates how many entries of the active index satisfy one comparison, null test,
        /// BETWEEN or IN token. The caller must already hold a read lock on the table manager: this
        /// method takes none, yet releases ltRead on every exit, including an exception. Token
        /// types and operators not listed below leave the result at 0.
        /// </summary>
        public int CountOptimized(edbexpr.TEDBExprToken Token)
        {
            // num2 is the value returned. num3, num4 and num5 hold positions from
            // GetSequenceEstimate, and their meaning changes from case to case. A part of the
            // result is taken from them only when the positions involved are above 0; otherwise
            // that part stays 0.
            int num5 = 0;
            int num4 = 0;
            int num3 = 0;
            int num2 = 0;
            // Holds the search key that is compared against index entries. It is built for the
            // active index, so its items line up with that index's columns, and the outer finally
            // frees it.
            TEDBIndexKeyValues values = new TEDBIndexKeyValues(base.IndexManager.ActiveIndex);
            // done is passed by ref into every GetSequenceEstimate call. Each retry loop clears it
            // before estimating, so a pass that finishes without it set ends the loop, and a pass
            // that sets it recomputes every position in that case from scratch.
            bool done = false;
            try
            {
                try
                {
                    switch (Token.TokenType)
                    {
                        case edbexpr.TEDBTokenType.ttBINARY:
                            // Every BINARY operator compares against a single key value taken from
                            // the right operand. IgnoreCase comes from the left operand, which is
                            // the indexed column.
                            values.Add(Token.RightToken.Value);
                            switch (Token.TokenOperator)
                            {
                                // Equality count is the position just past the value minus the
                                // position of the value itself. For example, a search position of
                                // 10 and a higher position of 14 give 4 entries, at positions 10
                                // to 13.
                                case edbexpr.TEDBTokenOperator.toEQ:
                                    done = true;
                                    while (done)
                                    {
                                        done = false;
                                        num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                        // The second estimate is skipped when the first one asked
                                        // for a restart, so the two positions always come from the
                                        // same pass.
                                        if (!done)
                                        {
                                            num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                        }
                                    }
                                    if ((num4 > 0) && (num3 > 0))
                                    {
                                        num2 = num3 - num4;
                                    }
                                    break;

                                case edbexpr.TEDBTokenOperator.toLT:
                                    // In an ascending index the smaller keys lead the index. The
                                    // count is therefore everything before the value's own
                                    // position; for example, a search position of 10 gives 9
                                    // entries.
                                    if (!base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                    {
                                        done = true;
                                        while (done)
                                        {
                                            done = false;
                                            num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                        }
                                        if (num3 > 0)
                                        {
                                            num2 = num3 - 1;
                                        }
                                    }
                                    else
                                    {
                                        // In a descending index the smaller keys trail the index.
                                        // The count therefore runs from the first position past
                                        // the value through to the last entry, inclusive: a higher
                                        // position of 61 with a last position of 100 gives 100 -
                                        // 61 + 1 = 40.
                                        done = true;
                                        while (done)
                                        {
                                            done = false;
                                            num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                            if (!done)
                                            {
                                                // stLastSearchValues takes no key, partial length 0
                                                // and a case-sensitive flag. It yields the position
                                                // of the last entry, which serves as the upper end
                                                // of the range.
                                                num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stLastSearchValues, null, 0, false, ref done);
                                            }
                                        }
                                        if ((num4 > 0) && (num3 > 0))
                                        {
                                            num2 = (num3 - num4) + 1;
                                        }
                                    }
                                    break;

                                case edbexpr.TEDBTokenOperator.toLE:
                                    // Ascending: everything before the first key past the value,
                                    // so that equal keys are included. A higher position of 14
                                    // gives 13.
                                    if (!base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                    {
                                        done = true;
                                        while (done)
                                        {
                                            done = false;
                                            num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                        }
                                        if (num3 > 0)
                                        {
                                            num2 = num3 - 1;
                                        }
                                    }
                                    else
                                    {
                                        // Descending: this branch uses base.RowCount in place of a
                                        // last-entry estimate. With RowCount 100 and a search
                                        // position of 41 it gives 100 - 41 + 1 = 60, that is, the
                                        // value's position through to the end.
                                        done = true;
                                        while (done)
                                        {
                                            done = false;
                                            num5 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                        }
                                        if (num5 > 0)
                                        {
                                            num2 = (base.RowCount - num5) + 1;
                                        }
                                    }
                                    break;

                                case edbexpr.TEDBTokenOperator.toGT:
                                    // Ascending: from the first position past the value to the
                                    // last entry, inclusive. A higher position of 14 with a last
                                    // position of 100 gives 87.
                                    if (!base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                    {
                                        done = true;
                                        while (done)
                                        {
                                            done = false;
                                            num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                            if (!done)
                                            {
                                                num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stLastSearchValues, null, 0, false, ref done);
                                            }
                                        }
                                        if ((num4 > 0) && (num3 > 0))
                                        {
                                            num2 = (num3 - num4) + 1;
                                        }
                                    }
                                    else
                                    {
                                        // Descending: the larger keys lead the index, so the count
                                        // is everything before the value's position. A search
                                        // position of 10 gives 9.
                                        done = true;
                                        while (done)
                                        {
                                            done = false;
                                            num5 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                        }
                                        if (num5 > 0)
                                        {
                                            num2 = num5 - 1;
                                        }
                                    }
                                    break;

                                case edbexpr.TEDBTokenOperator.toGE:
                                    // Ascending: from the value's own position to the last entry,
                                    // inclusive. A search position of 10 with a last position of
                                    // 100 gives 91.
                                    if (!base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                    {
                                        done = true;
                                        while (done)
                                        {
                                            done = false;
                                            num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                            if (!done)
                                            {
                                                num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stLastSearchValues, null, 0, false, ref done);
                                            }
                                        }
                                        if ((num4 > 0) && (num3 > 0))
                                        {
                                            num2 = (num3 - num4) + 1;
                                        }
                                    }
                                    else
                                    {
                                        // Descending: everything before the first key past the
                                        // value. A higher position of 14 gives 13.
                                        done = true;
                                        while (done)
                                        {
                                            done = false;
                                            num5 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                        }
                                        if (num5 > 0)
                                        {
                                            num2 = num5 - 1;
                                        }
                                    }
                                    break;

                                // Not-equal adds the entries before the value to the entries after
                                // it, and leaves out the run of equal keys in between. For
                                // example, a search position of 10, a higher position of 14 and a
                                // last position of 100 give 9 + 87 = 96.
                                case edbexpr.TEDBTokenOperator.toNE:
                                    done = true;
                                    while (done)
                                    {
                                        done = false;
                                        // Resetting num2 at the top of each pass stops a restarted
                                        // pass from adding its before-part on top of the
                                        // before-part left by the interrupted pass.
                                        num2 = 0;
                                        num5 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                        if (!done)
                                        {
                                            if (num5 > 0)
                                            {
                                                num2 = num5 - 1;
                                            }
                                            num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref done);
                                            if (!done)
                                            {
                                                num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stLastSearchValues, null, 0, false, ref done);
                                            }
                                        }
                                    }
                                    if ((num4 > 0) && (num3 > 0))
                                    {
                                        num2 += (num3 - num4) + 1;
                                    }
                                    break;
                            }
                            break;

                        case edbexpr.TEDBTokenType.ttEXTBINARY:
                            switch (Token.TokenOperator)
                            {
                                // The key is the value of argument 1, and case handling comes from
                                // argument 0, the column. From there the count works exactly as in
                                // equality: the higher position minus the search position.
                                case edbexpr.TEDBTokenOperator.toISNULL:
                                    values.Add(Token.ArgumentTokens[1].Value);
                                    done = true;
                                    while (done)
                                    {
                                        done = false;
                                        num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                        if (!done)
                                        {
                                            num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                        }
                                    }
                                    if ((num4 > 0) && (num3 > 0))
                                    {
                                        num2 = num3 - num4;
                                    }
                                    break;

                                // Counted like not-equal on the value of argument 1: the entries
                                // before it plus those from just past it to the end. num2 is reset
                                // on each pass for the same reason as there.
                                case edbexpr.TEDBTokenOperator.toISNOTNULL:
                                    values.Add(Token.ArgumentTokens[1].Value);
                                    done = true;
                                    while (done)
                                    {
                                        done = false;
                                        num2 = 0;
                                        num5 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                        if (!done)
                                        {
                                            if (num5 > 0)
                                            {
                                                num2 = num5 - 1;
                                            }
                                            num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                            if (!done)
                                            {
                                                num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stLastSearchValues, null, 0, false, ref done);
                                            }
                                        }
                                    }
                                    if ((num4 > 0) && (num3 > 0))
                                    {
                                        num2 += (num3 - num4) + 1;
                                    }
                                    break;

                                // The key list is refilled inside the retry loop. Each pass
                                // therefore searches the lower bound, argument 1, first, and then
                                // swaps in the upper bound, argument 2, for the higher search. A
                                // lower position of 20 with a position past the upper bound of 35
                                // gives 15.
                                case edbexpr.TEDBTokenOperator.toBETWEEN:
                                    done = true;
                                    while (done)
                                    {
                                        done = false;
                                        // Delete(0) followed by Add keeps the key at a single
                                        // value and replaces whatever the previous search used.
                                        values.Delete(0);
                                        values.Add(Token.ArgumentTokens[1].Value);
                                        num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                        if (!done)
                                        {
                                            values.Delete(0);
                                            values.Add(Token.ArgumentTokens[2].Value);
                                            num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                        }
                                    }
                                    if ((num4 > 0) && (num3 > 0))
                                    {
                                        num2 = num3 - num4;
                                    }
                                    break;

                                // The entries before the lower bound plus those from just past the
                                // upper bound to the end. A lower position of 20, a position past
                                // the upper bound of 35 and a last position of 100 give 19 + 66 =
                                // 85.
                                case edbexpr.TEDBTokenOperator.toNOTBETWEEN:
                                    done = true;
                                    while (done)
                                    {
                                        done = false;
                                        num2 = 0;
                                        values.Delete(0);
                                        values.Add(Token.ArgumentTokens[1].Value);
                                        num5 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                        if (!done)
                                        {
                                            if (num5 > 0)
                                            {
                                                num2 = num5 - 1;
                                            }
                                            values.Delete(0);
                                            values.Add(Token.ArgumentTokens[2].Value);
                                            num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                            if (!done)
                                            {
                                                num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stLastSearchValues, null, 0, false, ref done);
                                            }
                                        }
                                    }
                                    if ((num4 > 0) && (num3 > 0))
                                    {
                                        num2 += (num3 - num4) + 1;
                                    }
                                    break;

                                // Argument 0 is the column, and arguments 1 to NumArguments - 1
                                // are the listed values. Each value's equal-run estimate is added
                                // to num2, so a value listed twice is counted twice. With fewer
                                // than two arguments the result stays 0.
                                case edbexpr.TEDBTokenOperator.toIN:
                                    num2 = 0;
                                    int num6 = Token.NumArguments - 1;
                                    int index = 1;
                                    if (index <= num6)
                                    {
                                        // num6 is raised by one so that it serves as an exclusive
                                        // stop. With NumArguments 4, index takes 1, 2 and 3 and
                                        // the loop ends when it reaches 4.
                                        num6++;
                                        do
                                        {
                                            values.Delete(0);
                                            values.Add(Token.ArgumentTokens[index].Value);
                                            done = true;
                                            while (done)
                                            {
                                                num4 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                                if (!done)
                                                {
                                                    num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref done);
                                                }
                                            }
                                            if ((num4 > 0) && (num3 > 0))
                                            {
                                                num2 += num3 - num4;
                                            }
                                            index++;
                                        }
                                        while (index != num6);
                                    }
                                    break;
                            }
                            break;
                    }
                    // Any negative total, such as a higher estimate of 12 against a search
                    // estimate of 15 giving -3, is replaced by the index manager's
                    // AverageExternalKeys.
                    if (num2 < 0)
                    {
                        num2 = base.IndexManager.AverageExternalKeys;
                    }
                }
                finally
                {
                    // Releases the read lock that had to be held on entry. The release runs before
                    // the key list is freed and before the result goes back.
                    base.IndexManager.TableManager.UnlockObject(edbconfig.TEDBLockType.ltRead);
                }
            }
            finally
            {
                // FreeAndNil takes an object by ref, so the key list passes through an object
                // variable and the now-null reference is copied back.
                object t = values;
                edbcommon.Units.edbcommon.FreeAndNil(ref t);
                values = ((TEDBIndexKeyValues)t);
            }
            return num2;
        }

        /// <summary>
        /// Estimates a CONTAINS match by splitting argument 1's string into words and adding up
        /// each word's equal-run estimate in the contained-word index. The total is a sum over
        /// words, not an intersection, and unlike CountOptimized it has no fallback for a negative
        /// total. The read lock must be held on entry; it is released here whatever happens.
        /// </summary>
        public int CountOptimizedContains(edbexpr.TEDBExprToken Token)
        {
            edbstring.TEDBWord word;
            int num3 = 0;
            int num2 = 0;
            int num = 0;
            TEDBContainedIndexKeyValues values = new TEDBContainedIndexKeyValues(base.IndexManager.ActiveIndex);
            bool done = false;
            try
            {
                try
                {
                    // The word list is built by the active index from argument 1's string, with
                    // the true flag. It is freed in the inner finally, before the read lock is
                    // released.
                    edbstring.TEDBWordList list = base.IndexManager.ActiveIndex.BuildWordList(Token.ArgumentTokens[1].Value.AsString, true);
                    try
                    {
                        int num7 = 0;
                        // `while (i++ != num6)` compares before it increments, so i runs from 0
                        // through num6 inclusive. Three words give 0, 1 and 2. An empty list makes
                        // num6 -1, which skips the loop and returns 0.
                        int num6 = list.NumWords - 1;
                        if (num7 <= num6)
                        {
                            int i = num7;
                            do
                            {
                                word = list.Words[i];
                                // Only item 0 of the contained key is set. Each search uses that
                                // word's own PartialLength and ignores case.
                                values.Items[0].AsString = word.Value;
                                done = true;
                                while (done)
                                {
                                    done = false;
                                    num3 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stSearchValues, values, word.PartialLength, true, ref done);
                                    if (!done)
                                    {
                                        num2 = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stHigherSearchValues, values, word.PartialLength, true, ref done);
                                    }
                                }
                                if ((num3 > 0) && (num2 > 0))
                                {
                                    // A word adds the span between its own position and the
                                    // position just past it; for example, 30 and 37 add 7.
                                    num += num2 - num3;
                                }
                            }
                            while (i++ != num6);
                        }
                    }
                    finally
                    {
                        object t = list;
                        edbcommon.Units.edbcommon.FreeAndNil(ref t);
                        list = ((edbstring.TEDBWordList)t);
                    }
                }
                finally
                {
                    base.IndexManager.TableManager.UnlockObject(edbconfig.TEDBLockType.ltRead);
                }
            }
            finally
            {
                object obj3 = values;
                edbcommon.Units.edbcommon.FreeAndNil(ref obj3);
                values = ((TEDBContainedIndexKeyValues)obj3);
            }
            return num;
        }

        /// <summary>
        /// Returns the estimated position of the last index entry, retrying until
        /// GetSequenceEstimate leaves done false. Like the other count methods, it requires the
        /// read lock on entry and releases it here.
        /// </summary>
        public int CountUnoptimized(edbexpr.TEDBExprToken Token)
        {
            int result = 0;
            try
            {
                // done starts out true so the loop runs at least once. It is not cleared before
                // the call, so the loop ends only when GetSequenceEstimate itself leaves it false.
                bool done = true;
                while (done)
                {
                    result = this.GetSequenceEstimate(edbnavigate.TEDBSearchType.stLastSearchValues, null, 0, false, ref done);
                }
            }
            finally
            {
                base.IndexManager.TableManager.UnlockObject(edbconfig.TEDBLockType.ltRead);
            }
            return result;
        }

        /// <summary>
        /// Fills Bitmap with the rows whose index entries satisfy the token, walking only the
        /// stretch of the index the condition can cover. For MIN and MAX, Bitmap is also the input
        /// set of candidate rows. No lock is released here, unlike the count methods. Operators not
        /// handled here leave Bitmap as passed in.
        /// </summary>
        public void BuildOptimizedBitmap(edbcommon.TEDBBitmap Bitmap, edbexpr.TEDBExprToken Token)
        {
            int num3;
            edbcommon.TEDBBitmap bitmap;
            bool one = false;
            TEDBIndexKeyValues values = new TEDBIndexKeyValues(base.IndexManager.ActiveIndex);
            try
            {
                switch (Token.TokenType)
                {
                    case edbexpr.TEDBTokenType.ttBINARY:
                        values.Add(Token.RightToken.Value);
                        switch (Token.TokenOperator)
                        {
                            case edbexpr.TEDBTokenOperator.toEQ:
                                one = true;
                                while (one)
                                {
                                    one = false;
                                    // Clearing the bitmap inside the retry loop means a restart
                                    // throws away the bits marked by the interrupted pass before
                                    // it scans again.
                                    Bitmap.ClearBits();
                                    // Only a Search result of 0 starts the scan. The walk then
                                    // continues while each entry compares equal to the value and
                                    // stops at the first entry that differs.
                                    if ((this.Search(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.LeftToken.IgnoreCase, ref one) == 0) && !one)
                                    {
                                        while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) == 0))
                                        {
                                            this.SetNextBitmapValue(Bitmap);
                                            this.Next(ref one);
                                            if (one)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                break;

                            case edbexpr.TEDBTokenOperator.toLT:
                                // Ascending: start at First and walk forward while the entry sorts
                                // before the value. Entries whose first key item is null are
                                // stepped over but never marked.
                                if (!base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.First(ref one);
                                        if (!one)
                                        {
                                            while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) == -1))
                                            {
                                                if (!this.Key.Items[0].Null)
                                                {
                                                    this.SetNextBitmapValue(Bitmap);
                                                }
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Descending: the smaller values sit at the end, so the walk
                                    // starts at Last and moves back while Compare reports 1,
                                    // stepping over null first items.
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.Last(ref one);
                                        if (!one)
                                        {
                                            while (!this.BoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) == 1))
                                            {
                                                if (!this.Key.Items[0].Null)
                                                {
                                                    this.SetPriorBitmapValue(Bitmap);
                                                }
                                                this.Prior(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case edbexpr.TEDBTokenOperator.toLE:
                                // Same walks as less-than, but each one stops only on the opposite
                                // comparison result, so entries equal to the value are marked as
                                // well.
                                if (!base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.First(ref one);
                                        if (!one)
                                        {
                                            while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) != 1))
                                            {
                                                if (!this.Key.Items[0].Null)
                                                {
                                                    this.SetNextBitmapValue(Bitmap);
                                                }
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.Last(ref one);
                                        if (!one)
                                        {
                                            while (!this.BoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) != -1))
                                            {
                                                if (!this.Key.Items[0].Null)
                                                {
                                                    this.SetPriorBitmapValue(Bitmap);
                                                }
                                                this.Prior(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case edbexpr.TEDBTokenOperator.toGT:
                                // The direction test is the reverse of less-than. A descending
                                // index is walked forward from First while entries sort before the
                                // value, and an ascending one backward from Last while they sort
                                // after it. These walks do not test for nulls.
                                if (base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.First(ref one);
                                        if (!one)
                                        {
                                            while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) == -1))
                                            {
                                                this.SetNextBitmapValue(Bitmap);
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.Last(ref one);
                                        if (!one)
                                        {
                                            while (!this.BoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) == 1))
                                            {
                                                this.SetPriorBitmapValue(Bitmap);
                                                this.Prior(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case edbexpr.TEDBTokenOperator.toGE:
                                // Like greater-than, but the walks stop only on the opposite
                                // result, so entries equal to the value are marked as well.
                                if (base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.First(ref one);
                                        if (!one)
                                        {
                                            while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) != 1))
                                            {
                                                this.SetNextBitmapValue(Bitmap);
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.Last(ref one);
                                        if (!one)
                                        {
                                            while (!this.BoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) != -1))
                                            {
                                                this.SetPriorBitmapValue(Bitmap);
                                                this.Prior(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            // Two walks, one from each end of the index, each stopping at the
                            // value, so the run of equal keys in the middle is never visited. In
                            // each branch only the first walk steps over null first items.
                            case edbexpr.TEDBTokenOperator.toNE:
                                if (!base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.First(ref one);
                                        if (!one)
                                        {
                                            while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) == -1))
                                            {
                                                if (!this.Key.Items[0].Null)
                                                {
                                                    this.SetNextBitmapValue(Bitmap);
                                                }
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        // The second walk runs only if the first did not set the
                                        // restart flag. Otherwise the outer loop clears the bitmap
                                        // and repeats both walks.
                                        if (!one)
                                        {
                                            this.Last(ref one);
                                            if (!one)
                                            {
                                                while (!this.BoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) == 1))
                                                {
                                                    this.SetPriorBitmapValue(Bitmap);
                                                    this.Prior(ref one);
                                                    if (one)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.Last(ref one);
                                        if (!one)
                                        {
                                            while (!this.BoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) == 1))
                                            {
                                                if (!this.Key.Items[0].Null)
                                                {
                                                    this.SetPriorBitmapValue(Bitmap);
                                                }
                                                this.Prior(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        if (!one)
                                        {
                                            this.First(ref one);
                                            if (!one)
                                            {
                                                while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.LeftToken.IgnoreCase) == -1))
                                                {
                                                    this.SetNextBitmapValue(Bitmap);
                                                    this.Next(ref one);
                                                    if (one)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                        break;

                    case edbexpr.TEDBTokenType.ttEXTBINARY:
                        switch (Token.TokenOperator)
                        {
                            case edbexpr.TEDBTokenOperator.toISNULL:
                                // Ascending: the walk starts at First and marks entries while the
                                // first key item is null, stopping at the first non-null one. A
                                // descending index is walked the same way from Last backward.
                                if (!base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.First(ref one);
                                        if (!one)
                                        {
                                            while (!this.EoF && this.Key.Items[0].Null)
                                            {
                                                this.SetNextBitmapValue(Bitmap);
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.Last(ref one);
                                        if (!one)
                                        {
                                            while (!this.BoF && this.Key.Items[0].Null)
                                            {
                                                this.SetPriorBitmapValue(Bitmap);
                                                this.Prior(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case edbexpr.TEDBTokenOperator.toISNOTNULL:
                                // Descending: marks forward from First until the first null first
                                // item. Ascending: marks backward from Last until the first null.
                                if (base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.First(ref one);
                                        if (!one)
                                        {
                                            while (!this.EoF && !this.Key.Items[0].Null)
                                            {
                                                this.SetNextBitmapValue(Bitmap);
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        this.Last(ref one);
                                        if (!one)
                                        {
                                            while (!this.BoF && !this.Key.Items[0].Null)
                                            {
                                                this.SetPriorBitmapValue(Bitmap);
                                                this.Prior(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case edbexpr.TEDBTokenOperator.toBETWEEN:
                                // Ascending: search for the lower bound, argument 1; any result
                                // except -1 starts the walk from where the search left the cursor.
                                // The key is then replaced by the upper bound, argument 2, and the
                                // walk marks entries until one sorts after it.
                                if (!base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        values.Delete(0);
                                        values.Add(Token.ArgumentTokens[1].Value);
                                        if ((this.Search(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref one) != -1) && !one)
                                        {
                                            values.Delete(0);
                                            values.Add(Token.ArgumentTokens[2].Value);
                                            while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) != 1))
                                            {
                                                this.SetNextBitmapValue(Bitmap);
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Descending: the upper bound, argument 2, comes first in
                                    // index order, so it is searched first. The walk then runs
                                    // until an entry sorts after the lower bound, argument 1.
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        values.Delete(0);
                                        values.Add(Token.ArgumentTokens[2].Value);
                                        if ((this.Search(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref one) != -1) && !one)
                                        {
                                            values.Delete(0);
                                            values.Add(Token.ArgumentTokens[1].Value);
                                            while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) != 1))
                                            {
                                                this.SetNextBitmapValue(Bitmap);
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case edbexpr.TEDBTokenOperator.toNOTBETWEEN:
                                // Descending: mark forward from First while entries sort before
                                // argument 2. Then switch the key to argument 1 and mark backward
                                // from Last while entries sort after it. Only this second walk
                                // steps over null first items.
                                if (base.IndexManager.ActiveIndex.IndexColumns[0].Descending)
                                {
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        values.Delete(0);
                                        values.Add(Token.ArgumentTokens[2].Value);
                                        this.First(ref one);
                                        if (!one)
                                        {
                                            while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == -1))
                                            {
                                                this.SetNextBitmapValue(Bitmap);
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        if (!one)
                                        {
                                            values.Delete(0);
                                            values.Add(Token.ArgumentTokens[1].Value);
                                            this.Last(ref one);
                                            if (!one)
                                            {
                                                while (!this.BoF && (this.Key.Compare(values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 1))
                                                {
                                                    if (!this.Key.Items[0].Null)
                                                    {
                                                        this.SetPriorBitmapValue(Bitmap);
                                                    }
                                                    this.Prior(ref one);
                                                    if (one)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Ascending: mark forward from First while entries sort before
                                    // argument 1, stepping over nulls. Then switch to argument 2
                                    // and mark backward from Last while entries sort after it.
                                    one = true;
                                    while (one)
                                    {
                                        one = false;
                                        Bitmap.ClearBits();
                                        values.Delete(0);
                                        values.Add(Token.ArgumentTokens[1].Value);
                                        this.First(ref one);
                                        if (!one)
                                        {
                                            while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == -1))
                                            {
                                                if (!this.Key.Items[0].Null)
                                                {
                                                    this.SetNextBitmapValue(Bitmap);
                                                }
                                                this.Next(ref one);
                                                if (one)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        if (!one)
                                        {
                                            values.Delete(0);
                                            values.Add(Token.ArgumentTokens[2].Value);
                                            this.Last(ref one);
                                            if (!one)
                                            {
                                                while (!this.BoF && (this.Key.Compare(values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 1))
                                                {
                                                    this.SetPriorBitmapValue(Bitmap);
                                                    this.Prior(ref one);
                                                    if (one)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case edbexpr.TEDBTokenOperator.toIN:
                                // Each value's equal run is collected in a scratch bitmap sized to
                                // match Bitmap and then merged into Bitmap. A restart clears only
                                // the scratch bitmap, so values already merged keep their bits.
                                bitmap = new edbcommon.TEDBBitmap();
                                try
                                {
                                    bitmap.BitCount = Bitmap.BitCount;
                                    // Values run over arguments 1 to NumArguments - 1 with an
                                    // exclusive stop. With fewer than two arguments the loop is
                                    // skipped and Bitmap keeps whatever bits it came in with.
                                    int num2 = 1;
                                    num3 = Token.NumArguments - 1;
                                    if (num2 <= num3)
                                    {
                                        num3++;
                                        do
                                        {
                                            values.Delete(0);
                                            values.Add(Token.ArgumentTokens[num2].Value);
                                            one = true;
                                            while (one)
                                            {
                                                bitmap.ClearBits();
                                                one = false;
                                                if ((this.Search(edbnavigate.TEDBSearchType.stSearchValues, values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase, ref one) == 0) && !one)
                                                {
                                                    while (!this.EoF && (this.Key.Compare(values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 0))
                                                    {
                                                        this.SetNextBitmapValue(bitmap);
                                                        this.Next(ref one);
                                                        if (one)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            // The first value's run replaces Bitmap's previous
                                            // content, and each later value is ORed in. For
                                            // example, value rows {2,5} and then {5,9} give
                                            // {2,5,9}.
                                            if (num2 > 1)
                                            {
                                                Bitmap.OrBits(bitmap);
                                            }
                                            else
                                            {
                                                Bitmap.Assign(bitmap);
                                            }
                                        }
                                        while (++num2 != num3);
                                    }
                                    // This break leaves the switch, and the finally still frees
                                    // the scratch bitmap on the way out.
                                    break;
                                }
                                finally
                                {
                                    object obj4 = bitmap;
                                    edbcommon.Units.edbcommon.FreeAndNil(ref obj4);
                                    bitmap = ((edbcommon.TEDBBitmap)obj4);
                                }
                        }
                        break;

                    case edbexpr.TEDBTokenType.ttFUNCREF:
                        // MIN, or MAX on a descending index, scans from First; every other case
                        // scans from Last. Bitmap is the candidate set here, so it is not cleared
                        // up front, and a restart scans the same candidates again.
                        if ((Token.TokenOperator == edbexpr.TEDBTokenOperator.toMIN) || ((Token.TokenOperator == edbexpr.TEDBTokenOperator.toMAX) && base.IndexManager.ActiveIndex.IndexColumns[0].Descending))
                        {
                            one = true;
                            while (one)
                            {
                                one = false;
                                this.First(ref one);
                                if (!one)
                                {
                                    // Steps past entries whose row is not set in Bitmap or whose
                                    // first key item is null. For example, candidates {3,8,12}
                                    // with entries for rows 5 and then 8 stop the scan on row 8.
                                    while (!this.EoF && (!Bitmap.BitSet(this.RowNumber) || this.Key.Items[0].Null))
                                    {
                                        this.Next(ref one);
                                        if (one)
                                        {
                                            break;
                                        }
                                    }
                                    // Bitmap is cut down to the single row found only when the
                                    // scan stopped on a qualifying entry. If the scan ran off the
                                    // end, Bitmap is left unchanged.
                                    if (!one && !this.EoF)
                                    {
                                        Bitmap.ClearBits();
                                        Bitmap.SetBit(this.RowNumber);
                                    }
                                }
                            }
                        }
                        else
                        {
                            one = true;
                            while (one)
                            {
                                one = false;
                                this.Last(ref one);
                                if (!one)
                                {
                                    while (!this.BoF && (!Bitmap.BitSet(this.RowNumber) || this.Key.Items[0].Null))
                                    {
                                        this.Prior(ref one);
                                        if (one)
                                        {
                                            break;
                                        }
                                    }
                                    if (!one && !this.BoF)
                                    {
                                        Bitmap.ClearBits();
                                        Bitmap.SetBit(this.RowNumber);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            finally
            {
                object t = values;
                edbcommon.Units.edbcommon.FreeAndNil(ref t);
                values = ((TEDBIndexKeyValues)t);
            }
        }

        /// <summary>
        /// Marks the rows that contain every word in SearchWordList. Each word's equal run in the
        /// contained-word index is collected in a scratch bitmap, and the results are intersected.
        /// Searches are case-sensitive and use each word's PartialLength.
        /// </summary>
        public void BuildOptimizedContainsBitmap(edbcommon.TEDBBitmap Bitmap, edbexpr.TEDBExprToken Token, edbstring.TEDBWordList SearchWordList)
        {
            edbstring.TEDBWord word;
            bool one = false;
            int index;
            edbcommon.TEDBBitmap bitmap;
            TEDBContainedIndexKeyValues values = new TEDBContainedIndexKeyValues(base.IndexManager.ActiveIndex);
            try
            {
                bitmap = new edbcommon.TEDBBitmap();
                try
                {
                    bitmap.BitCount = Bitmap.BitCount;
                    // Bitmap is cleared once, before any word is looked up, so an empty word list
                    // leaves it empty.
                    Bitmap.ClearBits();
                    int num3 = 0;
                    int num2 = SearchWordList.NumWords - 1;
                    index = num3;
                    if (num3 <= num2)
                    {
                        // num2 is raised to serve as an exclusive stop, so index runs from 0
                        // through NumWords - 1.
                        num2++;
                        do
                        {
                            word = SearchWordList.Words[index];
                            values.Items[0].AsString = word.Value;
                            one = true;
                            while (one)
                            {
                                one = false;
                                bitmap.ClearBits();
                                if ((this.Search(edbnavigate.TEDBSearchType.stSearchValues, values, word.PartialLength, false, ref one) == 0) && !one)
                                {
                                    while (!this.EoF && (this.Key.Compare(values, word.PartialLength, false) == 0))
                                    {
                                        this.SetNextBitmapValue(bitmap);
                                        this.Next(ref one);
                                        if (one)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            // The first word's rows replace Bitmap's content, and each later word
                            // is ANDed in. For example, {2,5,9} and {5,9,11} give {5,9}.
                            if (index > 0)
                            {
                                Bitmap.AndBits(bitmap);
                            }
                            else
                            {
                                Bitmap.Assign(bitmap);
                            }
                            index++;
                        }
                        while (index != num2);
                    }
                }
                finally
                {
                    object obj2 = bitmap;
                    edbcommon.Units.edbcommon.FreeAndNil(ref obj2);
                    bitmap = ((edbcommon.TEDBBitmap)obj2);
                }
            }
            finally
            {
                object obj3 = values;
                edbcommon.Units.edbcommon.FreeAndNil(ref obj3);
                values = ((TEDBContainedIndexKeyValues)obj3);
            }
        }

        /// <summary>
        /// Handles operators that cannot be narrowed to part of the index by walking every entry
        /// from First to EoF and testing its first key item. Only EXTBINARY LIKE, NOT IN and NOT
        /// LIKE mark anything. Other tokens leave Bitmap untouched, and entries with a null first
        /// item are never marked.
        /// </summary>
        public void BuildUnoptimizedBitmap(edbcommon.TEDBBitmap Bitmap, edbexpr.TEDBExprToken Token)
        {
            bool found;
            int num3;
            char ch;
            TEDBIndexKeyValues values;
            bool one = false;
            values = new TEDBIndexKeyValues(base.IndexManager.ActiveIndex);
            try
            {
                if (Token.TokenType == edbexpr.TEDBTokenType.ttEXTBINARY)
                {
                    switch (Token.TokenOperator)
                    {
                        case edbexpr.TEDBTokenOperator.toLIKE:
                            // When a third argument is present, the first character of its string
                            // is passed to LikeString; otherwise '\0' is passed. That string has
                            // to have at least one character.
                            if (Token.NumArguments == 3)
                            {
                                ch = Token.ArgumentTokens[2].Value.AsString[0];
                            }
                            else
                            {
                                ch = '\0';
                            }
                            one = true;
                            while (one)
                            {
                                one = false;
                                Bitmap.ClearBits();
                                this.First(ref one);
                                if (!one)
                                {
                                    while (!this.EoF)
                                    {
                                        // Matches the key's string against the pattern in argument
                                        // 1, using the collation of argument 0, the column.
                                        if (!this.Key.Items[0].Null && edbstring.Units.edbstring.LikeString(Token.ArgumentTokens[0].Collation, this.Key.Items[0].AsString, Token.ArgumentTokens[1].Value.AsString, ch))
                                        {
                                            this.SetNextBitmapValue(Bitmap);
                                        }
                                        this.Next(ref one);
                                        if (one)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            break;

                        // Marks every non-null entry that is equal to none of arguments 1 to
                        // NumArguments - 1. The key list is refilled for each comparison, and the
                        // first match ends the checks for that entry.
                        case edbexpr.TEDBTokenOperator.toNOTIN:
                            one = true;
                            while (one)
                            {
                                one = false;
                                Bitmap.ClearBits();
                                this.First(ref one);
                                // When First sets the restart flag, continue goes back to the loop
                                // test, which repeats the whole scan with a cleared bitmap.
                                if (one)
                                {
                                    continue;
                                }
                                while (!this.EoF)
                                {
                                    if (!this.Key.Items[0].Null)
                                    {
                                        found = false;
                                        int index = 1;
                                        num3 = Token.NumArguments - 1;
                                        if (index <= num3)
                                        {
                                            num3++;
                                            do
                                            {
                                                values.Delete(0);
                                                values.Add(Token.ArgumentTokens[index].Value);
                                                if (this.Key.Compare(values, Token.PartialLength, Token.ArgumentTokens[0].IgnoreCase) == 0)
                                                {
                                                    found = true;
                                                    break;
                                                }
                                            }
                                            while (++index != num3);
                                        }
                                        if (!found)
                                        {
                                            this.SetNextBitmapValue(Bitmap);
                                        }
                                    }
                                    this.Next(ref one);
                                    if (one)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;

                        // Same full scan and character argument as LIKE, but this marks the
                        // non-null entries that LikeString rejects.
                        case edbexpr.TEDBTokenOperator.toNOTLIKE:
                            if (Token.NumArguments == 3)
                            {
                                ch = Token.ArgumentTokens[2].Value.AsString[0];
                            }
                            else
                            {
                                ch = '\0';
                            }
                            one = true;
                            while (one)
                            {
                                one = false;
                                Bitmap.ClearBits();
                                this.First(ref one);
                                if (!one)
                                {
                                    while (!this.EoF)
                                    {
                                        if (!this.Key.Items[0].Null && !edbstring.Units.edbstring.LikeString(Token.ArgumentTokens[0].Collation, this.Key.Items[0].AsString, Token.ArgumentTokens[1].Value.AsString, ch))
                                        {
                                            this.SetNextBitmapValue(Bitmap);
                                        }
                                        this.Next(ref one);
                                        if (one)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            finally
            {
                object t = values;
                edbcommon.Units.edbcommon.FreeAndNil(ref t);
                values = ((TEDBIndexKeyValues)t);
            }
        }

        /// <summary>
        /// Walks every entry and marks it when each word in SearchWordList matches the string of
        /// the first key item through MatchString. With an empty word list every entry is marked,
        /// null first items included. Takes no read lock and releases none.
        /// </summary>
        public void BuildUnoptimizedContainsBitmap(edbcommon.TEDBBitmap Bitmap, edbexpr.TEDBExprToken Token, edbstring.TEDBWordList SearchWordList)
        {
            int num2;
            int num;
            edbstring.TEDBWord word;
            bool found;
            bool one = false;
            one = true;
            while (one)
            {
                one = false;
                Bitmap.ClearBits();
                this.First(ref one);
                if (!one)
                {
                    while (!this.EoF)
                    {
                        found = true;
                        int num4 = 0;
                        num = SearchWordList.NumWords - 1;
                        num2 = num4;
                        if (num4 <= num)
                        {
                            num++;
                            do
                            {
                                word = SearchWordList.Words[num2];
                                // The last MatchString argument is the negation of GetLocaleFlag
                                // for the first key item with 20. One word that fails to match is
                                // enough to stop checking that entry.
                                if (!edbstring.Units.edbstring.MatchString(this.Key.Items[0].AsString, word.Value, '\0', !edbenv.Units.edbenv.GetLocaleFlag(this.Key[0], 20)))
                                {
                                    found = false;
                                    break;
                                }
                            }
                            while (++num2 != num);
                        }
                        if (found)
                        {
                            this.SetNextBitmapValue(Bitmap);
                        }
                        this.Next(ref one);
                        if (one)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks every entry from the position Search finds for StartValues through to the last
        /// entry that does not sort after EndValues, both ends inclusive. Keys are compared in full
        /// and case-sensitively. For example, a start of 10 and an end of 20 mark keys 10 to 20 and
        /// stop at 21.
        /// </summary>
        public void BuildRangeBitmap(edbcommon.TEDBBitmap Bitmap, edbvalue.TEDBValues StartValues, edbvalue.TEDBValues EndValues)
        {
            bool one = true;
            while (one)
            {
                one = false;
                Bitmap.ClearBits();
                int num = this.Search(edbnavigate.TEDBSearchType.stSearchValues, StartValues, 0, false, ref one);
                // Only Search results 0 and 1 start the walk. Any other result leaves Bitmap
                // cleared.
                if ((num >= 0) && (num < 2))
                {
                    if (!one)
                    {
                        while (!this.EoF && (this.Key.Compare(EndValues, 0, false) != 1))
                        {
                            this.SetNextBitmapValue(Bitmap);
                            this.Next(ref one);
                            if (one)
                            {
                                break;
                            }
                        }
                    }
                    // continue only returns to the loop test, which repeats the search solely when
                    // the restart flag was set.
                    continue;
                }
            }
        }

        /// <summary>
        /// Marks the rows at sequence positions StartSeqNumber through EndSeqNumber and turns on
        /// the navigator's range, bounded by the keys at its two ends. Any range left from before
        /// is switched off before positioning.
        /// </summary>
        public void BuildSequenceRangeBitmap(edbcommon.TEDBBitmap Bitmap, int StartSeqNumber, int EndSeqNumber)
        {
            bool one = true;
            while (one)
            {
                one = false;
                Bitmap.ClearBits();
                this.SetRangeInEffect(false);
                this.GotoSequenceNumber(StartSeqNumber, ref one);
                // A restart, or the lack of a key at the start position, jumps to continue. With
                // the flag clear that ends the loop, leaving Bitmap empty and the range off.
                if (!(one || (this.Key == null)))
                {
                    // The key at the start position becomes the low end of the range.
                    this.RangeStartKeyValues.Assign(this.Key);
                    while (!this.EoF && (StartSeqNumber <= EndSeqNumber))
                    {
                        Bitmap.SetBit(this.RowNumber);
                        this.Next(ref one);
                        if (one)
                        {
                            break;
                        }
                        // StartSeqNumber itself is the counter. With start 5 and end 7, the rows
                        // at 5, 6 and 7 are marked and the cursor stops on the entry at 8. When
                        // start is already past end, nothing is marked and both range ends get the
                        // start entry's key.
                        int num = StartSeqNumber + 1;
                        StartSeqNumber = num;
                    }
                    // The range is turned on only when the walk ended without the restart flag
                    // set. The high end is the key of the entry the cursor stopped on.
                    if (!one)
                    {
                        this.RangeEndKeyValues.Assign(this.Key);
                        this.SetRangeInEffect(true);
                    }
                }
                else
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Nested class that produces TEDBFilterIndexNavigator objects. A single instance lives in
        /// afk, its constructor records this navigator's type handle and a parent taken from
        /// TEDBIndexNavigator.nb.afl, and sp builds a new navigator.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class na : TEDBIndexNavigator.nb
        {
            /// <summary>
            /// Created once, in the static constructor, and shared from then on.
            /// </summary>
            public static TEDBFilterIndexNavigator.na afk;

            public na()
            {
                // Records TEDBFilterIndexNavigator's type handle and takes FClassParent from
                // nb.afl.
                this.FInstanceTypeHandle = typeof(TEDBFilterIndexNavigator).TypeHandle;
                this.FClassParent = TEDBIndexNavigator.nb.afl;
            }

            /// <summary>
            /// Creates afk first and then runs TEDBFilterIndexNavigator's own static constructor,
            /// which in turn starts the edblocal unit's static setup.
            /// </summary>
            static na()
            {
                afk = new TEDBFilterIndexNavigator.na();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBFilterIndexNavigator).TypeHandle);
            }

            /// <summary>
            /// Builds the navigator through the ordinary two-argument constructor and passes Owner
            /// and Number through unchanged.
            /// </summary>
            public override object sp(TEDBIndexManager Owner, int Number)
            {
                return new TEDBFilterIndexNavigator(Owner, Number);
            }
        }
    }
}
