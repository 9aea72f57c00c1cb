/*
 * Keeps a sorted, duplicate-free list of words under a given collation and reports whether any
 * word carries an inner wildcard. Whenever a TEDBWord's value is set, it works out the length of
 * its prefix before trailing asterisks and whether an asterisk appears elsewhere. TEDBWordList
 * keeps its order by inserting each new word at the position its binary search reports. Add,
 * Remove and Search therefore all go through FindWord, which calls CompareStrings with the list's
 * collation. Two small structs hold the parts of a date or time format.
 */
namespace edbstring {
    using Borland.Delphi;
    using edbcommon;
    using edbstring;
    using System;
    using System.Runtime.InteropServices;
    
    
    [Borland.Delphi.TUnitName("edbstring")]
    public class TEDBWord {
        
        internal string FValue;
        
        /// <summary>
        /// Length of the text before a run of trailing asterisks, or 0 when there is no such run or
        /// another asterisk appears earlier; see SetValue.
        /// </summary>
        internal int FPartialLength;
        
        internal bool FContainsWildCard;
        
        /// <summary>
        /// Trace: abc** gives PartialLength 3 and no wildcard; a*c gives 0 and ContainsWildCard
        /// true. For a*c*, the trailing star first gives 3, then the inner asterisk resets it to 0
        /// and sets the flag. *** and an empty or null value give 0 and false.
        /// </summary>
        internal void SetValue([System.Runtime.InteropServices.In()] string ValueToSet) {
            this.FValue = ValueToSet;
            int i = (((this.Value == null) ? 0 : this.Value.Length) - 1);
            if (((i >= 0) && (this.FValue[i] == '*'))) {
                this.FContainsWildCard = false;
                // Steps i back over the trailing asterisks; afterwards i is the index of the last
                // other character, or -1 if the value is all asterisks.
                for (; ((i >= 0) && (this.FValue[i] == '*')); i = (i - 1)) {
                }
                this.FPartialLength = i + 1;
            }
            else {
                this.FPartialLength = 0;
            }
            this.FContainsWildCard = false;
            // Scans what is left, which is the whole value when there were no trailing asterisks,
            // for any other asterisk. Finding one makes this a wildcard word with no usable prefix
            // length.
            for (; (i >= 0); i = (i - 1)) {
                if ((this.FValue[i] == '*')) {
                    this.FContainsWildCard = true;
                    this.FPartialLength = 0;
                    break;
                }
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string Value {
            get {
                string Result = this.FValue;
                return Result;
            }
            [param: System.Runtime.InteropServices.In()]
            set {
                this.SetValue(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int PartialLength {
            get {
                int Result = this.FPartialLength;
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool ContainsWildCard {
            get {
                bool Result = this.FContainsWildCard;
                return Result;
            }
        }
        
        public void Free() {
            TObjectHelper.Free(this);
        }
        
        [return: TAliasType(typeof(g))]
        public g ClassType() {
            return TObjectHelper.ClassType(this);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static string ClassName(MetaClass Self) {
            return TObjectHelper.ClassName(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static bool ClassNameIs(MetaClass Self, [System.Runtime.InteropServices.In()] string Name) {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        [return: TAliasType(typeof(g))]
        public static g ClassParent(MetaClass Self) {
            return TObjectHelper.ClassParent(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static Type ClassInfo(MetaClass Self) {
            return TObjectHelper.ClassInfo(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static bool InheritsFrom(MetaClass Self, g AClass) {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Reflection.MemberInfo MethodAddress(MetaClass Self, [System.Runtime.InteropServices.In()] string AName) {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static string MethodName(MetaClass Self, System.Reflection.MemberInfo ACode) {
            return TObjectHelper.MethodName(Self, ACode);
        }
        
        public object FieldAddress([System.Runtime.InteropServices.In()] string AName) {
            return TObjectHelper.FieldAddress(this, AName);
        }
        
        public void Dispatch(ref object Message) {
            TObjectHelper.Dispatch(this, ref Message);
        }
        
        static TEDBWord() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbstring.Units.edbstring).TypeHandle);
        }
        
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class MetaClass : g {
            
            public static MetaClass Instance;
            
            public MetaClass() {
                this.FInstanceTypeHandle = typeof(TEDBWord).TypeHandle;
            }
            
            static MetaClass() {
                Instance = new MetaClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBWord).TypeHandle);
            }
            
            public virtual object CreateInstance() {
                object Result = new TEDBWord();
                return Result;
            }
        }
    }
    
    [Borland.Delphi.TUnitName("edbstring")]
    public class TEDBWordList : System.IDisposable {
        
        /// <summary>
        /// Collation ID handed to every CompareStrings call; the constructor sets it and nothing
        /// changes it.
        /// </summary>
        internal int FCollation;
        
        /// <summary>
        /// When true, FindWord uses each stored word's own PartialLength instead of the caller's
        /// value.
        /// </summary>
        internal bool FContainsPartialWords;
        
        internal int FNumWords;
        
        /// <summary>
        /// Allocated length of FWords; it can exceed FNumWords, and slots at or past FNumWords hold
        /// no words.
        /// </summary>
        internal int FWordsCapacity;
        
        internal TEDBWord[] FWords;
        
        protected internal bool Disposed_;
        
        /// <summary>
        /// Grows only. The requested count goes through BlockOffset with 64, and a new array filled
        /// with the old entries is allocated only when that result exceeds the current capacity; a
        /// smaller request leaves the array as it is.
        /// </summary>
        internal void SetWordsCapacity(int Value) {
            Value = edbcommon.Units.edbcommon.BlockOffset(Value, 64);
            if ((Value > this.FWordsCapacity)) {
                TEDBWord[] OldWords = this.FWords;
                System.Int32 AllocLength = Value;
                if ((Value < 0)) {
                    AllocLength = 0;
                }
                TEDBWord[] NewWords = new TEDBWord[AllocLength];
                if (((Value > 0) 
                            && (OldWords != null))) {
                    System.Int32 CopyLength;
                    CopyLength = OldWords.Length;
                    if ((CopyLength > Value)) {
                        CopyLength = Value;
                    }
                    if ((CopyLength > 0)) {
                        Array.Copy(OldWords, NewWords, CopyLength);
                    }
                }
                this.FWords = NewWords;
                this.FWordsCapacity = Value;
            }
        }
        
        /// <summary>
        /// Frees the used words from last to first, writing null back into each slot through
        /// FreeAndNil, then sets the count to 0; the array and its capacity are kept.
        /// </summary>
        internal void FreeWords() {
            int i;
            for (i = (this.FNumWords - 1); (i >= 0); i = (i - 1)) {
                object WordToFree = this.FWords[i];
                edbcommon.Units.edbcommon.FreeAndNil(ref WordToFree);
                this.FWords[i] = WordToFree as TEDBWord;
            }
            this.FNumWords = 0;
        }
        
        /// <summary>
        /// The count is raised and capacity grown before shifting, so slot FNumWords - 1 exists.
        /// Example: with 3 words and InsertPos 1, the count becomes 4 and 2 entries move from index
        /// 1 to 2, freeing index 1. Array.Copy handles the overlap within one array correctly, and
        /// inserting at FNumWords simply appends.
        /// </summary>
        internal void InsertWord(int InsertPos, edbstring.TEDBWord Value) {
            if ((InsertPos < this.FNumWords)) {
                this.FNumWords = (this.FNumWords + 1);
                this.SetWordsCapacity(this.FNumWords);
                Array.Copy(this.FWords, InsertPos, this.FWords, (InsertPos + 1), ((this.FNumWords - 1) 
                                - InsertPos));
            }
            else {
                this.FNumWords = (this.FNumWords + 1);
                this.SetWordsCapacity(this.FNumWords);
            }
            this.FWords[InsertPos] = Value;
        }
        
        /// <summary>
        /// Shifts later entries left by one, clears the old last slot and lowers the count. The
        /// removed word is not freed here, which is why Remove captures it first.
        /// </summary>
        internal void DeleteWord(int DeletePos) {
            if ((DeletePos < (this.FNumWords - 1))) {
                Array.Copy(this.FWords, (DeletePos + 1), this.FWords, DeletePos, (this.FNumWords 
                                - (DeletePos + 1)));
            }
            this.FWords[(this.FNumWords - 1)] = null;
            this.FNumWords = (this.FNumWords - 1);
        }
        
        /// <summary>
        /// Binary search that returns the last comparison result and sets FindPos. A result of 0
        /// means a match at FindPos; any other result leaves FindPos where Value would have to be
        /// inserted to keep the order. With words b and d and Value c, probe 0 gives -1 and probe 1
        /// gives 1, so the result is 1 with FindPos 1. For e, both probes give -1 and FindPos ends
        /// at 2. An empty list returns 1 with FindPos 0.
        /// </summary>
        internal int FindWord([System.Runtime.InteropServices.In()] string Value, int PartialLength, ref int FindPos) {
            int Compare;
            int First;
            int Last;
            FindPos = 0;
            Compare = 1;
            if ((this.FNumWords > 0)) {
                First = 0;
                Last = (this.FNumWords - 1);
                for (; (First <= Last); ) {
                    FindPos = ((First + Last) 
                                / 2);
                    // With partial words enabled, the stored word's own prefix length is the
                    // partial length handed to CompareStrings, whatever the caller passed.
                    if (this.FContainsPartialWords) {
                        Compare = edbstring.Units.edbstring.CompareStrings(this.FCollation, this.FWords[FindPos].Value, Value, this.FWords[FindPos].PartialLength, false);
                    }
                    else {
                        Compare = edbstring.Units.edbstring.CompareStrings(this.FCollation, this.FWords[FindPos].Value, Value, PartialLength, false);
                    }
                    if ((Compare == -1)) {
                        First = (FindPos + 1);
                        continue;
                    }
                    if ((Compare == 0)) {
                        break;
                    }
                    if ((Compare == 1)) {
                        Last = (FindPos - 1);
                    }
                }
                // A final -1 means the probed word sorts before Value, so the insertion point is
                // one past it; after a final 1, the probed index already is the insertion point.
                if (((Compare == -1) 
                            && (FindPos < this.FNumWords))) {
                    FindPos = (FindPos + 1);
                }
            }
            return Compare;
        }
        
        /// <summary>
        /// Hoare-style quicksort on full values (partial length 0), using the middle element as
        /// pivot. P holds the pivot word object, so swaps that move it do not change the value
        /// being compared against. It recurses on the left part and loops on the right part instead
        /// of recursing twice.
        /// </summary>
        internal void QuickSort(int Left, int Right) {
            int I;
            int J;
            edbstring.TEDBWord P;
            if ((Left >= Right)) {
                return;
            }
            do {
                I = Left;
                J = Right;
                P = this.FWords[((Left + Right) 
                            / 2)];
                do {
                    for (; (edbstring.Units.edbstring.CompareStrings(this.FCollation, this.FWords[I].Value, P.Value, 0, false) < 0); I = (I + 1)) {
                    }
                    for (; (edbstring.Units.edbstring.CompareStrings(this.FCollation, this.FWords[J].Value, P.Value, 0, false) > 0); J = (J - 1)) {
                    }
                    if ((I <= J)) {
                        edbstring.TEDBWord Tmp;
                        Tmp = this.FWords[I];
                        this.FWords[I] = this.FWords[J];
                        this.FWords[J] = Tmp;
                        I = (I + 1);
                        J = (J - 1);
                    }
                }
                while ((I <= J));
                if ((Left < J)) {
                    this.QuickSort(Left, J);
                }
                Left = I;
            }
            while ((I < Right));
        }
        
        public TEDBWordList(int CollationToUse) {
            this.FCollation = CollationToUse;
        }
        
        public virtual void Dispose() {
            if ((this.Disposed_ == false)) {
                this.FreeWords();
                this.Disposed_ = true;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int Collation {
            get {
                int Result = this.FCollation;
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool ContainsPartialWords {
            get {
                bool Result = this.FContainsPartialWords;
                return Result;
            }
            set {
                this.FContainsPartialWords = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int NumWords {
            get {
                int Result = this.FNumWords;
                return Result;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public edbstring.TEDBWord[] Words {
            get {
                edbstring.TEDBWord[] Result = this.FWords;
                return Result;
            }
            // Swaps in the given array as is, leaving NumWords and the stored capacity unchanged.
            set {
                this.FWords = value;
            }
        }
        
        /// <summary>
        /// Returns a new list, owned by the caller, of this list's words that FindWord does not
        /// match in CompareWordList. The new list uses this list's collation, and if
        /// CompareWordList has ContainsPartialWords set, that list's stored partial lengths decide
        /// each comparison.
        /// </summary>
        public edbstring.TEDBWordList Difference(edbstring.TEDBWordList CompareWordList) {
            int i;
            int Dummy = 0;
            edbstring.TEDBWordList Result = new edbstring.TEDBWordList(this.FCollation);
            for (i = 0; (i <= (this.FNumWords - 1)); i = (i + 1)) {
                if ((CompareWordList.FindWord(this.FWords[i].Value, 0, ref Dummy) != 0)) {
                    Result.Add(this.FWords[i].Value);
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Add already keeps the list ordered; this reorders the first NumWords entries, for
        /// example after values were changed through the Words array. With no words, QuickSort(0,
        /// -1) returns at once.
        /// </summary>
        public void Sort() {
            this.QuickSort(0, (this.FNumWords - 1));
        }
        
        /// <summary>
        /// A value that FindWord matches under the collation is skipped, so no duplicate is added.
        /// Otherwise the new word goes in at the reported position, and setting its Value works out
        /// its partial length and wildcard flag.
        /// </summary>
        public void Add([System.Runtime.InteropServices.In()] string Value) {
            edbstring.TEDBWord NewWord;
            int FindPos = 0;
            if ((this.FindWord(Value, 0, ref FindPos) != 0)) {
                NewWord = new edbstring.TEDBWord();
                NewWord.Value = Value;
                this.InsertWord(FindPos, NewWord);
            }
        }
        
        public void Remove([System.Runtime.InteropServices.In()] string Value) {
            int FindPos = 0;
            // The word is taken out of the array before it is freed, so the array never holds a
            // freed word; an absent value is ignored.
            if ((this.FindWord(Value, 0, ref FindPos) == 0)) {
                object WordToFree = this.FWords[FindPos];
                this.DeleteWord(FindPos);
                edbcommon.Units.edbcommon.FreeAndNil(ref WordToFree);
            }
        }
        
        /// <summary>
        /// PartialLength defaults to 0 and is passed to CompareStrings unless ContainsPartialWords
        /// is set.
        /// </summary>
        public bool Search([System.Runtime.InteropServices.In()] string Value, [System.Runtime.InteropServices.DefaultParameterValue(0)] int PartialLength) {
            bool Result;
            int FindPos = 0;
            Result = (this.FindWord(Value, PartialLength, ref FindPos) == 0);
            return Result;
        }
        
        public string ConvertToString([System.Runtime.InteropServices.In()] string Separator) {
            int i;
            string Result = "";
            for (i = 0; (i <= (this.FNumWords - 1)); i = (i + 1)) {
                // Because Result is tested for emptiness rather than the index, leading words with
                // empty values add nothing, not even a separator: an empty word followed by a
                // gives just a.
                if (string.IsNullOrEmpty(Result)) {
                    Result = this.FWords[i].Value;
                }
                else {
                    Result = (((Result 
                                    + Separator) 
                                    + this.FWords[i].Value));
                }
            }
            return Result;
        }
        
        public void ConvertFromString([System.Runtime.InteropServices.In()] string Value, [System.Runtime.InteropServices.In()] string Separator) {
            string WorkingValue;
            WorkingValue = Value;
            // Extract is called until WorkingValue is empty, so each call must shorten it. Every
            // piece goes through Add, so the list stays sorted without duplicates, and words
            // already present are kept.
            for (; !string.IsNullOrEmpty(WorkingValue); ) {
                this.Add(edbstring.Units.edbstring.Extract(ref WorkingValue, Separator));
            }
        }
        
        /// <summary>
        /// Only an asterisk before the trailing run counts, as set by TEDBWord.SetValue, so a word
        /// like abc* is not a wildcard word.
        /// </summary>
        public bool ContainsWildcardWords() {
            int i;
            bool Result = false;
            for (i = 0; (i <= (this.FNumWords - 1)); i = (i + 1)) {
                if (this.FWords[i].ContainsWildCard) {
                    Result = true;
                    break;
                }
            }
            return Result;
        }
        
        public void Free() {
            TObjectHelper.Free(this);
        }
        
        [return: TAliasType(typeof(g))]
        public g ClassType() {
            return TObjectHelper.ClassType(this);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static string ClassName(MetaClass Self) {
            return TObjectHelper.ClassName(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static bool ClassNameIs(MetaClass Self, [System.Runtime.InteropServices.In()] string Name) {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        [return: TAliasType(typeof(g))]
        public static g ClassParent(MetaClass Self) {
            return TObjectHelper.ClassParent(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static Type ClassInfo(MetaClass Self) {
            return TObjectHelper.ClassInfo(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static bool InheritsFrom(MetaClass Self, g AClass) {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Reflection.MemberInfo MethodAddress(MetaClass Self, [System.Runtime.InteropServices.In()] string AName) {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static string MethodName(MetaClass Self, System.Reflection.MemberInfo ACode) {
            return TObjectHelper.MethodName(Self, ACode);
        }
        
        public object FieldAddress([System.Runtime.InteropServices.In()] string AName) {
            return TObjectHelper.FieldAddress(this, AName);
        }
        
        public void Dispatch(ref object Message) {
            TObjectHelper.Dispatch(this, ref Message);
        }
        
        /// <summary>
        /// Runs the edbstring unit's class constructor first, since CompareStrings, BlockOffset's
        /// callers and Extract are reached through that unit.
        /// </summary>
        static TEDBWordList() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbstring.Units.edbstring).TypeHandle);
        }
        
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class MetaClass : g {
            
            public static MetaClass Instance;
            
            public MetaClass() {
                this.FInstanceTypeHandle = typeof(TEDBWordList).TypeHandle;
            }
            
            static MetaClass() {
                Instance = new MetaClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBWordList).TypeHandle);
            }
            
            /// <summary>
            /// Creation needs the collation that the new list will pass to CompareStrings.
            /// </summary>
            public virtual object CreateInstance(int CollationToUse) {
                object Result = new TEDBWordList(CollationToUse);
                return Result;
            }
        }
    }
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public struct TEDBDateFormat {
        
        /// <summary>
        /// Holds three entries after __Initialize__; a default struct leaves it null.
        /// </summary>
        public string[] Components;
        
        public string FormatString;
        
        public void __Initialize__() {
            this.Components = new string[3];
        }
        
        /// <summary>
        /// Copying the struct copies only the array reference. __Clone__ gives this copy its own
        /// array, so changing one copy's components doesn't change the other's. Call it only after
        /// __Initialize__, because calling Clone on a null array throws.
        /// </summary>
        public void __Clone__() {
            this.Components = ((string[])(this.Components.Clone()));
        }
        
        static TEDBDateFormat() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbstring.Units.edbstring).TypeHandle);
        }
    }
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    public struct TEDBTimeFormat {
        
        public string[] Components;
        
        public string FormatString;
        
        public string AM;
        
        public string PM;
        
        public void __Initialize__() {
            // Time formats reserve five component slots, while date formats reserve three.
            this.Components = new string[5];
        }
        
        public void __Clone__() {
            this.Components = ((string[])(this.Components.Clone()));
        }
        
        static TEDBTimeFormat() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbstring.Units.edbstring).TypeHandle);
        }
    }
}
