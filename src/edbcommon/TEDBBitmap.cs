/*
 * Keeps a growable set of bits numbered from 1, packed 32 to a uint word, with bit n stored in
 * word (n-1)/32 at position (n-1)%32. Setting BitCount drives the storage. SetBitCount works out
 * the word count and the edge bits, ResizeBitmap zeroes newly exposed words, and SetCapacity
 * reallocates the array. Single-bit access, counting, forward and backward search, and set-wide
 * Boolean operations all work on those words. The set-wide operations change only the low
 * FEdgeBitCount bits of a partial last word. The Delphi-style class helpers and the nested
 * metaclass forward to TObjectHelper.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using edbcommon;
using edbmath;

namespace edbcommon
{
    [TUnitName("edbcommon")]
    public class TEDBBitmap : IDisposable
    {
        /// <summary>
        /// Packed bit storage. Its length is FCapacity, which can exceed FWordCount, and it stays
        /// null until the first allocation.
        /// </summary>
        internal uint[] FBitmap;
        /// <summary>
        /// Number of words in use, equal to FAllocatedBitCount / 32. The loops in this class stop
        /// here, not at the array's length.
        /// </summary>
        internal int FWordCount;
        /// <summary>
        /// Array length last set by SetCapacity, after BlockOffset has adjusted the requested word
        /// count.
        /// </summary>
        internal int FCapacity;
        /// <summary>
        /// Logical number of bits; bit numbers run from 1 up to this value.
        /// </summary>
        internal int FBitCount;
        /// <summary>
        /// FBitCount rounded up to a multiple of 32; for example, 300 bits gives 320.
        /// </summary>
        internal int FAllocatedBitCount;
        /// <summary>
        /// Bits used in the last word when FBitCount is not a multiple of 32; for example, 300
        /// gives 12. Zero means every word is full.
        /// </summary>
        internal int FEdgeBitCount;

        /// <summary>
        /// Passes the requested word count through BlockOffset with 256 and reallocates only when
        /// the result differs from the current capacity. Both branches build a new array of the new
        /// length and copy as many old words as fit, so shrinking drops the tail and growing keeps
        /// every existing word.
        /// </summary>
        internal void SetCapacity(int Value)
        {
            Value = edbcommon.Units.edbcommon.BlockOffset(Value, 256);
            if (Value != FCapacity)
            {
                if (Value < FCapacity)
                {
                    {
                        uint[] OldBitmap = FBitmap;
                        int NewLength = Value;
                        // A negative value gives an empty array instead of reaching the array
                        // constructor with a negative length.
                        if (Value < 0)
                            NewLength = 0;
                        uint[] NewBitmap = new uint[NewLength];
                        if (Value > 0 && OldBitmap != null)
                        {
                            int CopyCount;
                            if ((CopyCount = OldBitmap.Length) > Value)
                                CopyCount = Value;
                            if (CopyCount > 0)
                                Array.Copy(OldBitmap, NewBitmap, CopyCount);
                        }
                        FBitmap = NewBitmap;
                    }
                }
                else
                {
                    {
                        uint[] OldBitmap = FBitmap;
                        int NewLength = Value;
                        if (Value < 0)
                            NewLength = 0;
                        uint[] NewBitmap = new uint[NewLength];
                        if (Value > 0 && OldBitmap != null)
                        {
                            int CopyCount;
                            if ((CopyCount = OldBitmap.Length) > Value)
                                CopyCount = Value;
                            if (CopyCount > 0)
                                Array.Copy(OldBitmap, NewBitmap, CopyCount);
                        }
                        FBitmap = NewBitmap;
                    }
                    // Zeroes the words between the old and new capacity in the grown array.
                    Array.Clear(FBitmap, FCapacity, Value - FCapacity);
                }
                FCapacity = Value;
            }
        }

        /// <summary>
        /// Sets the word count in use, adjusts capacity to match, and zeroes every word from the
        /// old count up to the new one. The zeroing is needed because a shrink may leave the
        /// array's length unchanged. Words dropped earlier can then still hold old bits, which
        /// would reappear on a later grow.
        /// </summary>
        internal void ResizeBitmap(int Value)
        {
            if (Value != FWordCount)
            {
                int WordIndex;
                int StopIndex;

                {
                    // The old count is kept so that only the newly exposed words are zeroed.
                    int OldWordCount = FWordCount;
                    FWordCount = Value;
                    SetCapacity(FWordCount);
                    if (FWordCount > OldWordCount)
                    {
                        int StartIndex = OldWordCount;
                        {
                            // Loops in this class use an inclusive stop index that is bumped by
                            // one and tested with !=. An empty range is caught by the >= check
                            // before the do-while runs.
                            StopIndex = FWordCount - 1;
                            WordIndex = StartIndex;
                            if (StopIndex >= WordIndex)
                            {
                                StopIndex++;
                                do
                                {
                                    FBitmap[WordIndex] = 0;
                                    WordIndex++;
                                } while (WordIndex != StopIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works out the edge and allocated bit counts from the new bit count, resizes to
        /// FAllocatedBitCount / 32 words, and masks the last word. For example, 300 bits gives
        /// FEdgeBitCount 12, FAllocatedBitCount 320 and 10 words.
        /// </summary>
        internal void SetBitCount(int Value)
        {
            if (Value != FBitCount)
            {
                FBitCount = Value;
                FEdgeBitCount = FBitCount % 32;
                if (FEdgeBitCount != 0)
                    FAllocatedBitCount = (32 * (FBitCount / 32)) + 32;
                else
                    FAllocatedBitCount = FBitCount;
                ResizeBitmap(FAllocatedBitCount / 32);
                if (FEdgeBitCount > 0)
                    FBitmap[FWordCount - 1] &= (1u << FEdgeBitCount) - 1;
            }
        }

        [Browsable(false)]
        public int BitCount
        {
            get
            {
                int result_ = FBitCount;
                return result_;
            }
            set
            {
                // Setting the current value again does nothing. Any other value resizes the
                // storage and may clear bits.
                SetBitCount(value);
            }
        }

        /// <summary>
        /// Tests one bit by its 1-based number: bit 1 is position 0 of word 0, and bit 33 is
        /// position 0 of word 1. There is no check against BitCount, only the array's own index
        /// check.
        /// </summary>
        public bool BitSet(int Value)
        {
            bool result_;
            int WordIndex = (Value - 1) / 32;
            byte BitIndex = (byte) ((Value - 1) % 32);
            // For position 31, 1 << 31 is a negative int; the uint cast turns it into the mask
            // 0x80000000.
            result_ = (FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0;
            return result_;
        }

        /// <summary>
        /// Sets one bit using the same 1-based mapping as BitSet.
        /// </summary>
        public void SetBit(int Value)
        {
            int WordIndex = (Value - 1) / 32;
            byte BitIndex = (byte) ((Value - 1) % 32);
            FBitmap[WordIndex] |= (uint) (1 << BitIndex);
        }

        /// <summary>
        /// Clears one bit using the same 1-based mapping as BitSet.
        /// </summary>
        public void ClearBit(int Value)
        {
            int WordIndex = (Value - 1) / 32;
            byte BitIndex = (byte) ((Value - 1) % 32);
            FBitmap[WordIndex] &= ~(uint) (1 << BitIndex);
        }

        /// <summary>
        /// Counts set bits over all words in use, padding included. Zero words add nothing,
        /// all-ones words add 32 at once, and any other word is tested bit by bit.
        /// </summary>
        public int TotalBitsSet()
        {
            byte BitIndex;
            int StopIndex;

            int result_ = 0;
            int StartIndex = 0;
            {
                StopIndex = FWordCount - 1;
                int WordIndex = StartIndex;
                if (StopIndex >= WordIndex)
                {
                    StopIndex++;
                    do
                    {
                        if (FBitmap[WordIndex] != 0)
                        {
                            if (FBitmap[WordIndex] == 0xFFFFFFFF)
                                result_ += 32;
                            else
                            {
                                BitIndex = 0;
                                do
                                {
                                    if ((FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0)
                                        result_++;
                                    BitIndex++;
                                } while (BitIndex != 32);
                            }
                        }
                        WordIndex++;
                    } while (WordIndex != StopIndex);
                }
            }
            return result_;
        }

        /// <summary>
        /// Finds the nearest set bit below Value. On success, Value becomes that bit's number and
        /// the result is true; otherwise Value is left unchanged and the result is false. A Value
        /// of 1 or less finds nothing.
        /// </summary>
        public bool PriorBitSet(ref int Value)
        {
            byte BitIndex;

            int BitNumber = Value;
            BitNumber--;
            if (BitNumber > 0)
            {
                // The search starts at bit number Value-1. If that bit is not at the top of its
                // word, the rest of the word is scanned downward first. For example, Value 40
                // gives BitNumber 39, word 1 and position 6, so positions 6 down to 0 (bits 39 to
                // 33) are checked.
                byte StartBitIndex = (byte) ((BitNumber - 1) % 32);
                int WordIndex = (BitNumber - 1) / 32;
                if (StartBitIndex != 31)
                {
                    BitIndex = StartBitIndex;
                    if (BitIndex >= 0)
                    {
                        do
                        {
                            if ((FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0)
                            {
                                Value = BitNumber;
                                return true;
                            }
                            BitNumber--;
                            // BitIndex is a byte, so decrementing past 0 wraps to 255, which ends
                            // the loop after position 0.
                            BitIndex--;
                        } while (BitIndex != 255);
                    }
                }
                // BitNumber now sits at the top bit of a lower word, for example 32 after the case
                // above. Whole words are then scanned from there down to word 0, and a zero word
                // skips 32 bit numbers at once.
                if (BitNumber > 0)
                {
                    WordIndex = (BitNumber - 1) / 32;
                    if (WordIndex >= 0)
                    {
                        do
                        {
                            if (FBitmap[WordIndex] != 0)
                            {
                                BitIndex = 31;
                                do
                                {
                                    if ((FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0)
                                    {
                                        Value = BitNumber;
                                        return true;
                                    }
                                    BitNumber--;
                                    BitIndex--;
                                } while (BitIndex != 255);
                            }
                            else
                                BitNumber -= 32;
                            WordIndex--;
                        } while (WordIndex != -1);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the nearest set bit above Value, up to BitCount, with the same success and failure
        /// contract as PriorBitSet. Starting from Value 0 finds the first set bit, which is how
        /// iteration over all set bits begins.
        /// </summary>
        public bool NextBitSet(ref int Value)
        {
            byte BitIndex;
            int StopIndex;

            int BitNumber = Value;
            BitNumber++;
            if (BitNumber <= FBitCount)
            {
                // For example, Value 5 gives BitNumber 6, word 0 and position 5, so positions 5 to
                // 31 (bits 6 to 32) are scanned before whole words from word 1 onward. A
                // word-aligned start such as Value 0 skips this partial scan.
                byte StartBitIndex = (byte) ((BitNumber - 1) % 32);
                int WordIndex = (BitNumber - 1) / 32;
                if (StartBitIndex != 0)
                {
                    BitIndex = StartBitIndex;
                    if (BitIndex <= 31)
                    {
                        do
                        {
                            if ((FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0)
                            {
                                Value = BitNumber;
                                return true;
                            }
                            BitNumber++;
                            BitIndex++;
                        } while (BitIndex != 32);
                    }
                }
                if (BitNumber <= FBitCount)
                {
                    WordIndex = (BitNumber - 1) / 32;
                    {
                        StopIndex = FWordCount - 1;
                        if (StopIndex >= WordIndex)
                        {
                            StopIndex++;
                            do
                            {
                                // Zero words are skipped 32 bit numbers at a time, without testing
                                // their bits.
                                if (FBitmap[WordIndex] != 0)
                                {
                                    BitIndex = 0;
                                    do
                                    {
                                        if ((FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0)
                                        {
                                            Value = BitNumber;
                                            return true;
                                        }
                                        BitNumber++;
                                        BitIndex++;
                                    } while (BitIndex != 32);
                                }
                                else
                                    BitNumber += 32;
                                WordIndex++;
                            } while (WordIndex != StopIndex);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Intersects this bitmap with Source in place, reading Source at the same word indices, so
        /// Source needs at least FWordCount words. When BitCount fills whole words, each word is
        /// ANDed. Otherwise all but the last word are ANDed, and only the low FEdgeBitCount bits of
        /// the last word are combined, leaving its padding bits unchanged.
        /// </summary>
        public void AndBits(TEDBBitmap Source)
        {
            int WordIndex;
            byte BitIndex;
            int StopIndex;

            if (FEdgeBitCount == 0)
            {
                int StartIndex = 0;
                {
                    StopIndex = FWordCount - 1;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] &= Source.FBitmap[WordIndex];
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
            }
            else
            {
                int StartIndex = 0;
                {
                    // Stops one word short so the partial last word is handled bit by bit below;
                    // with a single word, this range is empty.
                    StopIndex = FWordCount - 2;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] &= Source.FBitmap[WordIndex];
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
                WordIndex = FWordCount - 1;
                StartIndex = 0;
                {
                    StopIndex = FEdgeBitCount - 1;
                    BitIndex = (byte) StartIndex;
                    // For example, 300 bits gives FEdgeBitCount 12, so positions 0 to 11 of word 9
                    // are combined one at a time.
                    if ((uint) StopIndex >= (uint) BitIndex)
                    {
                        StopIndex++;
                        do
                        {
                            if ((FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0 && (Source.FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0)
                                FBitmap[WordIndex] |= (uint) (1 << BitIndex);
                            else
                                FBitmap[WordIndex] &= ~(uint) (1 << BitIndex);
                            BitIndex++;
                        } while (BitIndex != StopIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Unions Source into this bitmap in place, with the same word layout, Source length
        /// requirement and edge handling as AndBits.
        /// </summary>
        public void OrBits(TEDBBitmap Source)
        {
            int WordIndex;
            byte BitIndex;
            int StopIndex;

            if (FEdgeBitCount == 0)
            {
                int StartIndex = 0;
                {
                    StopIndex = FWordCount - 1;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] |= Source.FBitmap[WordIndex];
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
            }
            else
            {
                int StartIndex = 0;
                {
                    StopIndex = FWordCount - 2;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] |= Source.FBitmap[WordIndex];
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
                WordIndex = FWordCount - 1;
                StartIndex = 0;
                {
                    StopIndex = FEdgeBitCount - 1;
                    BitIndex = (byte) StartIndex;
                    if ((uint) StopIndex >= (uint) BitIndex)
                    {
                        StopIndex++;
                        do
                        {
                            if ((FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0 || (Source.FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0)
                                FBitmap[WordIndex] |= (uint) (1 << BitIndex);
                            else
                                FBitmap[WordIndex] &= ~(uint) (1 << BitIndex);
                            BitIndex++;
                        } while (BitIndex != StopIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces this bitmap with its exclusive-or against Source in place, split into whole
        /// words and edge bits as in AndBits.
        /// </summary>
        public void XorBits(TEDBBitmap Source)
        {
            int WordIndex;
            byte BitIndex;
            int StopIndex;

            if (FEdgeBitCount == 0)
            {
                int StartIndex = 0;
                {
                    StopIndex = FWordCount - 1;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] ^= Source.FBitmap[WordIndex];
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
            }
            else
            {
                int StartIndex = 0;
                {
                    StopIndex = FWordCount - 2;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] ^= Source.FBitmap[WordIndex];
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
                WordIndex = FWordCount - 1;
                StartIndex = 0;
                {
                    StopIndex = FEdgeBitCount - 1;
                    BitIndex = (byte) StartIndex;
                    if ((uint) StopIndex >= (uint) BitIndex)
                    {
                        StopIndex++;
                        do
                        {
                            if (((FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0) ^ ((Source.FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0))
                                FBitmap[WordIndex] |= (uint) (1 << BitIndex);
                            else
                                FBitmap[WordIndex] &= ~(uint) (1 << BitIndex);
                            BitIndex++;
                        } while (BitIndex != StopIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Inverts every bit within BitCount. The edge word is flipped bit by bit rather than with
        /// ~, so its padding bits keep their value. With ~, zero padding would turn into set bits
        /// that TotalBitsSet would count.
        /// </summary>
        public void NotBits()
        {
            int WordIndex;
            byte BitIndex;
            int StopIndex;

            if (FEdgeBitCount == 0)
            {
                int StartIndex = 0;
                {
                    StopIndex = FWordCount - 1;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] = ~(FBitmap[WordIndex]);
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
            }
            else
            {
                int StartIndex = 0;
                {
                    StopIndex = FWordCount - 2;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] = ~(FBitmap[WordIndex]);
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
                WordIndex = FWordCount - 1;
                StartIndex = 0;
                {
                    StopIndex = FEdgeBitCount - 1;
                    BitIndex = (byte) StartIndex;
                    if ((uint) StopIndex >= (uint) BitIndex)
                    {
                        StopIndex++;
                        do
                        {
                            if ((FBitmap[WordIndex] & (uint) (1 << BitIndex)) != 0)
                                FBitmap[WordIndex] &= ~(uint) (1 << BitIndex);
                            else
                                FBitmap[WordIndex] |= (uint) (1 << BitIndex);
                            BitIndex++;
                        } while (BitIndex != StopIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes every word in use, padding bits included; BitCount and the array length stay as
        /// they are.
        /// </summary>
        public void ClearBits()
        {
            int WordIndex;
            int StopIndex;

            int StartIndex = 0;
            {
                StopIndex = FWordCount - 1;
                WordIndex = StartIndex;
                if (StopIndex >= WordIndex)
                {
                    StopIndex++;
                    do
                    {
                        FBitmap[WordIndex] = 0;
                        WordIndex++;
                    } while (WordIndex != StopIndex);
                }
            }
        }

        /// <summary>
        /// Sets every bit within BitCount. In a partial last word, only the low FEdgeBitCount bits
        /// are turned on, so padding bits are not switched on.
        /// </summary>
        public void SetBits()
        {
            int WordIndex;
            byte BitIndex;
            int StopIndex;

            if (FEdgeBitCount == 0)
            {
                int StartIndex = 0;
                {
                    StopIndex = FWordCount - 1;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] = 0xFFFFFFFF;
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
            }
            else
            {
                int StartIndex = 0;
                {
                    StopIndex = FWordCount - 2;
                    WordIndex = StartIndex;
                    if (StopIndex >= WordIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] = 0xFFFFFFFF;
                            WordIndex++;
                        } while (WordIndex != StopIndex);
                    }
                }
                WordIndex = FWordCount - 1;
                StartIndex = 0;
                {
                    StopIndex = FEdgeBitCount - 1;
                    BitIndex = (byte) StartIndex;
                    if ((uint) StopIndex >= (uint) BitIndex)
                    {
                        StopIndex++;
                        do
                        {
                            FBitmap[WordIndex] |= (uint) (1 << BitIndex);
                            BitIndex++;
                        } while (BitIndex != StopIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Makes this bitmap a copy of Source. It first matches Source's bit count, which resizes
        /// and may mask the last word, then copies the words in use. The Min keeps the copy within
        /// the words both bitmaps have in use, and padding bits are copied along with the rest.
        /// </summary>
        public void Assign(TEDBBitmap Source)
        {
            int ByteIndex;
            int StopIndex;

            SetBitCount(Source.FBitCount);
            int StartIndex = 0;
            {
                StopIndex = edbmath.Units.edbmath.Min(FWordCount, Source.FWordCount) - 1;
                ByteIndex = StartIndex;
                if (StopIndex >= ByteIndex)
                {
                    StopIndex++;
                    do
                    {
                        FBitmap[ByteIndex] = Source.FBitmap[ByteIndex];
                        ByteIndex++;
                    } while (ByteIndex != StopIndex);
                }
            }
        }

        /// <summary>
        /// Delphi-style Free, forwarded to TObjectHelper.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof (TClass))]
        public TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        /// <summary>
        /// This and the following static helpers take the metaclass as Self and forward unchanged
        /// to TObjectHelper.
        /// </summary>
        [TMethodAttribute(4u)]
        public static string ClassName(MetaTEDBBitmap Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethodAttribute(4u)]
        public static bool ClassNameIs(MetaTEDBBitmap Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [
        TMethodAttribute(4u)]
        [return: TAliasType(typeof (TClass))
        ]
        public static TClass ClassParent(MetaTEDBBitmap Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethodAttribute(4u)]
        public static Type ClassInfo(MetaTEDBBitmap Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethodAttribute(4u)]
        public static bool InheritsFrom(MetaTEDBBitmap Self, TClass AClass)
        {
            bool result_ = TObjectHelper.InheritsFrom(Self, AClass);
            return result_;
        }

        [TMethodAttribute(4u)]
        public static MemberInfo MethodAddress(MetaTEDBBitmap Self, [In] string AName)
        {
            MemberInfo result_ = TObjectHelper.MethodAddress(Self, AName);
            return result_;
        }

        [TMethodAttribute(4u)]
        public static string MethodName(MetaTEDBBitmap Self, MemberInfo ACode)
        {
            string result_ = TObjectHelper.MethodName(Self, ACode);
            return result_;
        }

        public object FieldAddress([In] string AName)
        {
            object result_ = TObjectHelper.FieldAddress(this, AName);
            return result_;
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Metaclass for TEDBBitmap: it records the instance type handle, creates new empty bitmaps
        /// through CreateInstance, and exposes one shared Instance.
        /// </summary>
        [ComVisible(false),
        CLSCompliant(false)]
        public class MetaTEDBBitmap : Borland.Delphi.TClass
        {
            public MetaTEDBBitmap()
            {
                FInstanceTypeHandle = typeof (TEDBBitmap).TypeHandle;
            }

            public virtual object CreateInstance()
            {
                object result_ = new TEDBBitmap();
                return result_;
            }

            public static MetaTEDBBitmap Instance = new MetaTEDBBitmap();

            static MetaTEDBBitmap()
            {
                // Makes sure TEDBBitmap's static constructor has run once the metaclass is
                // initialized.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof (TEDBBitmap).TypeHandle);
            }
        }

        protected internal bool Disposed_ = false;

        /// <summary>
        /// Releases the word storage by resizing to zero words. The Disposed_ flag makes later
        /// calls do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                ResizeBitmap(0);
                Disposed_ = true;
            }
        }

        static TEDBBitmap()
        {
            // Runs the edbcommon unit's class constructor before any bitmap is used.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof (edbcommon.Units.edbcommon).TypeHandle);
        }

        /// <summary>
        /// Starts with every count at zero; FBitmap stays unallocated until BitCount is first
        /// changed.
        /// </summary>
        public TEDBBitmap()
        {
            FCapacity = 0;
            FWordCount = 0;
            FBitCount = 0;
            FAllocatedBitCount = 0;
            FEdgeBitCount = 0;
        }
    }
}
