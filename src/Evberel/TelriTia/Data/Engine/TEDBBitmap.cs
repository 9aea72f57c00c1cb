/*
 * Keeps a fixed-length set of bit flags numbered from 1 in an array of 32-bit words, with bit N
 * held in word (N-1)/32 at position (N-1)%32. Setting BitCount is the one path that sizes storage:
 * SetBitCount works out the word count, ResizeBitmap zeroes newly exposed words and SetCapacity
 * reallocates the array, then the unused high bits of the last word are cleared. The single-bit,
 * search and counting operations read and write FBitmap directly, so BitCount has to be set first.
 * The bulk operations leave the padding bits of the last word untouched, and Save and Load move
 * the count and words through TEDBStream's 4-byte little-endian helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data.Common;
using System.IO;
using Borland.Delphi;


namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName(@"Evberel.TelriTia.Data.Engine.edbcommon")]
    public class TEDBBitmap : System.IDisposable
    {
        /// <summary>
        /// Backing words. The array length is FCapacity, which can be larger than FWordCount, and
        /// only the first FWordCount words belong to the bitmap.
        /// </summary>
        internal uint[] FBitmap;
        /// <summary>
        /// Number of words in use, derived from BitCount by SetBitCount; for example, 70 bits use 3
        /// words.
        /// </summary>
        internal int FWordCount;
        /// <summary>
        /// Length of FBitmap as last set by SetCapacity.
        /// </summary>
        internal int FCapacity;
        internal int FBitCount;
        /// <summary>
        /// FBitCount rounded up to a whole number of words: 70 becomes 96, and 64 stays 64.
        /// </summary>
        internal int FAllocatedBitCount;
        /// <summary>
        /// Live bits in the last word (FBitCount mod 32). 0 means the last word is fully used,
        /// which lets the bulk operations work a whole word at a time.
        /// </summary>
        internal int FEdgeBitCount;
        /// <summary>
        /// Set by Dispose so that a second call does nothing.
        /// </summary>
        protected internal bool Disposed_;
        /// <summary>
        /// Reallocates FBitmap to the length that BlockOffset returns for Value with block size 8
        /// and copies as many leading words as fit. Nothing happens when that length equals the
        /// current capacity, so the same array and its old contents are kept.
        /// </summary>
        internal void SetCapacity(int Value)
        {
            Value = Units.edbcommon.BlockOffset(Value, 8);
            if (Value != this.FCapacity)
            {
                // Shrinking: the new array keeps only the first Value words, and words beyond it
                // are dropped.
                if (Value < this.FCapacity)
                {
                    {
                        TEDBBitmap Bitmap = this;
                        uint[] TempArray = Bitmap.FBitmap;
                        int TempLen = (Value < 0) ? 0 : Value;
                        uint[] List = new uint[TempLen];
                        uint[] Dest = List;
                        if ((Value > 0) && (TempArray != null))
                        {
                            int Count;
                            Count = TempArray.Length;
                            if (Count > Value)
                                Count = Value;
                            if (Count > 0)
                            {
                                System.Array.Copy(TempArray, Dest, Count);
                            }
                        }

                        Bitmap.FBitmap = List;
                    }
                }
                else
                {
                    {
                        TEDBBitmap Bitmap = this;
                        uint[] TempArray = Bitmap.FBitmap;
                        int TempLen = (Value < 0) ? 0 : Value;
                        uint[] List = new uint[TempLen];
                        uint[] Dest = List;
                        if ((Value > 0) && (TempArray != null))
                        {
                            int Count;
                            Count = TempArray.Length;
                            if (Count > Value)
                                Count = Value;
                            if (Count > 0)
                            {
                                System.Array.Copy(TempArray, Dest, Count);
                            }
                        }

                        Bitmap.FBitmap = List;
                        // Clears the words between the old and the new capacity so that the grown
                        // tail starts empty.
                        System.Array.Clear(FBitmap, FCapacity, (Value - FCapacity));
                    }
                }
                this.FCapacity = Value;
            }
        }

        /// <summary>
        /// Sets the word count, asks SetCapacity for room, then zeroes each word from the old count
        /// up to the new one.
        /// </summary>
        internal void ResizeBitmap(int Value)
        {
            if (Value != this.FWordCount)
            {
                int oldWordCount;
                oldWordCount = this.FWordCount;
                this.FWordCount = Value;
                SetCapacity(this.FWordCount);
                // SetCapacity can keep the same array. In that case, words above the old count can
                // still hold bits from before an earlier shrink, and zeroing them stops those old
                // bits from coming back.
                if (this.FWordCount > oldWordCount)
                {
                    int I;
                    int StopIdx = this.FWordCount - 1;
                    I = oldWordCount;
                    if (I <= StopIdx)
                    {
                        StopIdx = StopIdx + 1;
                        do
                        {
                            this.FBitmap[I] = 0;
                            I = I + 1;
                        } while (!(I == StopIdx));
                    }
                }
            }
        }

        /// <summary>
        /// Derives the word layout from Value and clears the padding bits. Example: Value 70 gives
        /// FEdgeBitCount 6, FAllocatedBitCount 96 and 3 words, and then bits 6..31 of word 2 are
        /// cleared. Value 64 gives edge 0 and 2 words with no padding.
        /// </summary>
        internal void SetBitCount(int Value)
        {
            if (Value != this.FBitCount)
            {
                this.FBitCount = Value;
                this.FEdgeBitCount = this.FBitCount % 32;
                if (this.FEdgeBitCount != 0)
                {
                    this.FAllocatedBitCount = 32 * (this.FBitCount / 32) + 32;
                }
                else
                {
                    this.FAllocatedBitCount = this.FBitCount;
                }

                ResizeBitmap(this.FAllocatedBitCount / 32);
                // Padding bits are cleared because TotalBitsSet would count them and NextBitSet
                // would return them if set. This also covers a shrink within the same word count:
                // going from 70 to 66 bits keeps 3 words, and this loop clears the former bits
                // 67..70.
                if (this.FEdgeBitCount != 0)
                {
                    int I;
                    I = this.FEdgeBitCount;
                    if (I <= 31)
                    {
                        do
                        {
                            this.FBitmap[this.FWordCount - 1] = this.FBitmap[this.FWordCount - 1] & ~(1u << I);
                            I = I + 1;
                        } while (!(I == 32));
                    }
                }

            }
        }

        /// <summary>
        /// Starts empty with FBitmap null, so BitCount must be set before any bit is read or
        /// written.
        /// </summary>
        public TEDBBitmap()
        {
            this.FCapacity = 0;
            this.FWordCount = 0;
            this.FBitCount = 0;
            this.FAllocatedBitCount = 0;
            this.FEdgeBitCount = 0;
        }

        /// <summary>
        /// Releases the words by resizing to zero words. Disposed_ makes repeated calls no-ops.
        /// </summary>
        public virtual void Dispose()
        {
            if (!this.Disposed_)
            {
                ResizeBitmap(0);
                this.Disposed_ = true;
            }
        }

        /// <summary>
        /// Setting a new count goes through SetBitCount. Bits below the new count keep their values
        /// on both growth and shrink, because words are copied and only the newly added words are
        /// zeroed.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int BitCount
        {
            get
            {
                int Result = default(int);
                Result = this.FBitCount;
                return Result;
            }
            set
            {
                SetBitCount(value);
            }
        }

        /// <summary>
        /// Tests 1-based bit Value with no check against BitCount; for example, Value 33 reads bit
        /// 0 of word 1. An index beyond the array throws IndexOutOfRangeException.
        /// </summary>
        public bool BitSet(int Value)
        {
            int arrayIdx;
            byte arrayBit;
            arrayIdx = (Value - 1) / 32;
            arrayBit = (byte)((Value - 1) % 32);
            bool Result = default(bool);
            Result = ((this.FBitmap[arrayIdx] & (1 << arrayBit))) != 0;
            return Result;
        }

        /// <summary>
        /// Sets 1-based bit Value with no check against BitCount; for example, Value 32 sets bit 31
        /// of word 0.
        /// </summary>
        public void SetBit(int Value)
        {
            int arrayIdx;
            byte arrayBit;
            arrayIdx = (Value - 1) / 32;
            arrayBit = (byte)((Value - 1) % 32);
            this.FBitmap[arrayIdx] = this.FBitmap[arrayIdx] | (1u << arrayBit);
        }

        /// <summary>
        /// Clears 1-based bit Value using the same word and bit mapping as SetBit.
        /// </summary>
        public void ClearBit(int Value)
        {
            int arrayIdx;
            byte arrayBit;
            arrayIdx = (Value - 1) / 32;
            arrayBit = (byte)((Value - 1) % 32);
            this.FBitmap[arrayIdx] = this.FBitmap[arrayIdx] & ~(1u << arrayBit);
        }

        /// <summary>
        /// Counts set bits across all FWordCount words, padding bits included. All-zero words add
        /// nothing, full words add 32 at once, and the rest are tested bit by bit. Example: words
        /// 0xFFFFFFFF and 0x00000005 give 34.
        /// </summary>
        public int TotalBitsSet()
        {
            byte iBit;
            int I;
            int Result = default(int);
            int StopIdx;
            Result = 0;
            StopIdx = this.FWordCount - 1;
            I = 0;
            if (I <= StopIdx)
            {
                StopIdx = StopIdx + 1;
                do
                {
                    if (this.FBitmap[I] != 0)
                    {
                        if (this.FBitmap[I] == uint.MaxValue)
                        {
                            Result = Result + 32;
                        }
                        else
                        {
                            iBit = 0;
                            do
                            {
                                if ((this.FBitmap[I] & (1 << iBit)) != 0)
                                    Result = Result + 1;
                                iBit = (byte)(iBit + 1);
                            } while (!(iBit == 32));
                        }
                    }
                    I = I + 1;
                } while (!(I == StopIdx));
            }
            return Result;
        }

        /// <summary>
        /// Finds the first set bit strictly after Value. On success, Value becomes that bit number
        /// and the method returns true; otherwise Value is left unchanged. Value 0 starts the
        /// search at bit 1, and a Value at or above BitCount returns false at once. Passing each
        /// result back in walks every set bit in ascending order.
        /// </summary>
        public bool NextBitSet(ref int Value)
        {
            byte iBit;
            int I, iWordIdx, stopWordIdx;
            bool Result = default(bool);
            Result = false;
            I = Value;
            I = I + 1;
            if (I <= this.FBitCount)
            {
                System.Byte StartBit;
                // Example: Value 5 gives I 6, word 0 and StartBit 5. The first loop tests bits
                // 5..31 (numbers 6..32) before the word loop takes over at number 33.
                StartBit = (byte)((I - 1) % 32);
                iWordIdx = (I - 1) / 32;
                // A start on a word boundary skips straight to the word loop.
                if (StartBit != 0)
                {
                    iBit = StartBit;
                    if (iBit <= 31)
                    {
                        do
                        {
                            if ((this.FBitmap[iWordIdx] & (1 << iBit)) != 0)
                            {
                                Value = I;
                                Result = true;
                                return Result;
                            }

                            I = I + 1;
                            iBit = (byte)(iBit + 1);
                        } while (!(iBit == 32));
                    }
                }

                if (I <= this.FBitCount)
                {
                    int StartWordIdx;
                    StartWordIdx = (I - 1) / 32;
                    stopWordIdx = this.FWordCount - 1;
                    iWordIdx = StartWordIdx;
                    if (iWordIdx <= stopWordIdx)
                    {
                        stopWordIdx = stopWordIdx + 1;
                        do
                        {
                            if (this.FBitmap[iWordIdx] != 0)
                            {
                                iBit = 0;
                                do
                                {
                                    if ((this.FBitmap[iWordIdx] & (1 << iBit)) != 0)
                                    {
                                        Value = I;
                                        Result = true;
                                        return Result;
                                    }

                                    I = I + 1;
                                    iBit = (byte)(iBit + 1);
                                } while (!(iBit == 32));
                            }
                            else
                            {
                                I = I + 32;
                            }
                            iWordIdx = iWordIdx + 1;
                        } while (!(iWordIdx == stopWordIdx));
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Searches forward for the first clear bit after Value. The scan runs to the end of the
        /// last word, but a padding bit above BitCount is never returned.
        /// </summary>
        public bool NextBitClear(ref int Value)
        {
            byte iBit;
            int I, iWordIdx, stopWordIdx;
            bool Result = default(bool);
            Result = false;
            I = Value;
            I = I + 1;
            if (I <= this.FBitCount)
            {
                System.Byte StartBit;
                StartBit = (byte)((I - 1) % 32);
                iWordIdx = (I - 1) / 32;
                if (StartBit != 0)
                {
                    iBit = StartBit;
                    if (iBit <= 31)
                    {
                        do
                        {
                            if (I <= this.FBitCount && (this.FBitmap[iWordIdx] & (1 << iBit)) == 0)
                            {
                                Value = I;
                                Result = true;
                                return Result;
                            }

                            I = I + 1;
                            iBit = (byte)(iBit + 1);
                        } while (!(iBit == 32));
                    }
                }

                if (I <= this.FBitCount)
                {
                    int StartWordIdx;
                    StartWordIdx = (I - 1) / 32;
                    stopWordIdx = this.FWordCount - 1;
                    iWordIdx = StartWordIdx;
                    if (iWordIdx <= stopWordIdx)
                    {
                        stopWordIdx = stopWordIdx + 1;
                        do
                        {
                            if (this.FBitmap[iWordIdx] != uint.MaxValue)
                            {
                                iBit = 0;
                                do
                                {
                                    if (I <= this.FBitCount && (this.FBitmap[iWordIdx] & (1 << iBit)) == 0)
                                    {
                                        Value = I;
                                        Result = true;
                                        return Result;
                                    }

                                    I = I + 1;
                                    iBit = (byte)(iBit + 1);
                                } while (!(iBit == 32));
                            }
                            else
                            {
                                I = I + 32;
                            }
                            iWordIdx = iWordIdx + 1;
                        } while (!(iWordIdx == stopWordIdx));
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Extends a run of consecutive set bits that starts right after Value. Each set bit moves
        /// Value onto it and adds one to ResultValue, which the caller seeds. The scan stops at the
        /// first clear bit, when ResultValue equals MaxBits, or at a zero word, and returns true if
        /// at least one bit was added. Example: bits 3..5 set and 6 clear, with Value 2,
        /// ResultValue 0 and MaxBits 10, ends with Value 5 and ResultValue 3.
        /// </summary>
        public bool NextBitsSet(ref int Value, ref int ResultValue, int MaxBits)
        {
            byte iBit;
            int I, iWordIdx, stopWordIdx;
            bool Result = default(bool);
            Result = false;
            I = Value;
            I = I + 1;
            if (I <= this.FBitCount)
            {
                System.Byte StartBit;
                StartBit = (byte)((I - 1) % 32);
                iWordIdx = (I - 1) / 32;
                if (StartBit != 0)
                {
                    iBit = StartBit;
                    if (iBit <= 31)
                    {
                        do
                        {
                            if ((this.FBitmap[iWordIdx] & (1 << iBit)) != 0)
                            {
                                Value = I;
                                Result = true;
                                ResultValue = ResultValue + 1;
                                if (ResultValue == MaxBits)
                                    return Result;
                            }
                            else
                            {
                                // A clear bit ends the run. Value keeps the last set bit, or its
                                // input if the very first bit was clear.
                                return Result;
                            }

                            I = I + 1;
                            iBit = (byte)(iBit + 1);
                        } while (!(iBit == 32));
                    }
                }

                if (I <= this.FBitCount)
                {
                    int StartWordIdx;
                    StartWordIdx = (I - 1) / 32;
                    stopWordIdx = this.FWordCount - 1;
                    iWordIdx = StartWordIdx;
                    if (iWordIdx <= stopWordIdx)
                    {
                        stopWordIdx = stopWordIdx + 1;
                        do
                        {
                            if (this.FBitmap[iWordIdx] != 0)
                            {
                                iBit = 0;
                                do
                                {
                                    if ((this.FBitmap[iWordIdx] & (1 << iBit)) != 0)
                                    {
                                        Value = I;
                                        Result = true;
                                        ResultValue = ResultValue + 1;
                                        if (ResultValue == MaxBits)
                                            return Result;
                                    }
                                    else
                                    {
                                        return Result;
                                    }

                                    I = I + 1;
                                    iBit = (byte)(iBit + 1);
                                } while (!(iBit == 32));
                            }
                            else
                            {
                                // An all-zero word means the next bit is clear, so the run ends
                                // here.
                                break;
                            }

                            iWordIdx = iWordIdx + 1;
                        } while (!(iWordIdx == stopWordIdx));
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Finds the nearest set bit strictly before Value, searching down to bit 1; Value changes
        /// only on success. A Value of 1 or less returns false at once, and the start is not
        /// checked against BitCount.
        /// </summary>
        public bool PriorBitSet(ref int Value)
        {
            byte iBit;
            int I, iWordIdx;
            bool Result = default(bool);
            Result = false;
            I = Value;
            I = I - 1;
            if (I > 0)
            {
                System.Byte StartBit;
                StartBit = (byte)((I - 1) % 32);
                iWordIdx = (I - 1) / 32;
                // StartBit 31 means the start is the top bit of a word, so the whole word is left
                // to the word loop.
                if (StartBit != 31)
                {
                    iBit = StartBit;
                    if (iBit >= 0)
                    {
                        do
                        {
                            if ((this.FBitmap[iWordIdx] & (1 << iBit)) != 0)
                            {
                                Value = I;
                                Result = true;
                                return Result;
                            }

                            I = I - 1;
                            // iBit is a byte, so decrementing it past 0 wraps to 255, which is
                            // what ends this loop. The iBit >= 0 test above is therefore always
                            // true.
                            iBit = (byte)(iBit - 1);
                        } while (!(iBit == 255));
                    }
                }

                if (I > 0)
                {
                    iWordIdx = (I - 1) / 32;
                    if (iWordIdx >= 0)
                    {
                        do
                        {
                            if (this.FBitmap[iWordIdx] != 0)
                            {
                                iBit = 31;
                                do
                                {
                                    if ((this.FBitmap[iWordIdx] & (1 << iBit)) != 0)
                                    {
                                        Value = I;
                                        Result = true;
                                        return Result;
                                    }

                                    I = I - 1;
                                    iBit = (byte)(iBit - 1);
                                } while (!(iBit == 255));
                            }
                            else
                            {
                                I = I - 32;
                            }
                            iWordIdx = iWordIdx - 1;
                        } while (!(iWordIdx == -1));
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Mirror of PriorBitSet that looks for a clear bit. Full words are skipped instead of zero
        /// words, and Value changes only on success.
        /// </summary>
        public bool PriorBitClear(ref int Value)
        {
            byte iBit;
            int I, iWordIdx;
            bool Result = default(bool);
            Result = false;
            I = Value;
            I = I - 1;
            if (I > 0)
            {
                System.Byte StartBit;
                StartBit = (byte)((I - 1) % 32);
                iWordIdx = (I - 1) / 32;
                if (StartBit != 31)
                {
                    iBit = StartBit;
                    if (iBit >= 0)
                    {
                        do
                        {
                            if ((this.FBitmap[iWordIdx] & (1 << iBit)) == 0)
                            {
                                Value = I;
                                Result = true;
                                return Result;
                            }

                            I = I - 1;
                            iBit = (byte)(iBit - 1);
                        } while (!(iBit == 255));
                    }
                }

                if (I > 0)
                {
                    iWordIdx = (I - 1) / 32;
                    if (iWordIdx >= 0)
                    {
                        do
                        {
                            if (this.FBitmap[iWordIdx] != uint.MaxValue)
                            {
                                iBit = 31;
                                do
                                {
                                    if ((this.FBitmap[iWordIdx] & (1 << iBit)) == 0)
                                    {
                                        Value = I;
                                        Result = true;
                                        return Result;
                                    }

                                    I = I - 1;
                                    iBit = (byte)(iBit - 1);
                                } while (!(iBit == 255));
                            }
                            else
                            {
                                I = I - 32;
                            }
                            iWordIdx = iWordIdx - 1;
                        } while (!(iWordIdx == -1));
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Backward counterpart of NextBitsSet. It extends a run of set bits downward from just
        /// below Value, leaving Value on the lowest bit of the run and adding one to ResultValue
        /// for each bit. It stops at a clear bit, when ResultValue equals MaxBits, at a zero word,
        /// or after bit 1.
        /// </summary>
        public bool PriorBitsSet(ref int Value, ref int ResultValue, int MaxBits)
        {
            byte iBit;
            int I, iWordIdx;
            bool Result = default(bool);
            Result = false;
            I = Value;
            I = I - 1;
            if (I > 0)
            {
                System.Byte StartBit;
                StartBit = (byte)((I - 1) % 32);
                iWordIdx = (I - 1) / 32;
                if (StartBit != 31)
                {
                    iBit = StartBit;
                    if (iBit >= 0)
                    {
                        do
                        {
                            if ((this.FBitmap[iWordIdx] & (1 << iBit)) != 0)
                            {
                                Value = I;
                                Result = true;
                                ResultValue = ResultValue + 1;
                                if (ResultValue == MaxBits)
                                    return Result;
                            }
                            else
                            {
                                return Result;
                            }

                            I = I - 1;
                            iBit = (byte)(iBit - 1);
                        } while (!(iBit == 255));
                    }
                }

                if (I > 0)
                {
                    iWordIdx = (I - 1) / 32;
                    if (iWordIdx >= 0)
                    {
                        do
                        {
                            if (this.FBitmap[iWordIdx] != 0)
                            {
                                iBit = 31;
                                do
                                {
                                    if ((this.FBitmap[iWordIdx] & (1 << iBit)) != 0)
                                    {
                                        Value = I;
                                        Result = true;
                                        ResultValue = ResultValue + 1;
                                        if (ResultValue == MaxBits)
                                            return Result;
                                    }
                                    else
                                    {
                                        return Result;
                                    }

                                    I = I - 1;
                                    iBit = (byte)(iBit - 1);
                                } while (!(iBit == 255));
                            }
                            else
                            {
                                break;
                            }

                            iWordIdx = iWordIdx - 1;
                        } while (!(iWordIdx == -1));
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Intersects this bitmap with Source in place over this bitmap's FWordCount words, so
        /// Source needs at least that many words. When the last word is partial, only its
        /// FEdgeBitCount live bits are combined one by one and padding bits are left as they are.
        /// Example: with 70 bits, words 0 and 1 are combined whole and only bits 0..5 of word 2.
        /// </summary>
        public void AndBits(TEDBBitmap Source)
        {
            int I;
            byte iBit;
            if (this.FEdgeBitCount == 0)
            {
                int StopIdx;
                StopIdx = this.FWordCount - 1;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = this.FBitmap[I] & Source.FBitmap[I];
                        I = I + 1;
                    } while (!(I == StopIdx));
                }
            }
            else
            {
                int StopIdx;
                // Stops one word short, because the partial last word is handled bit by bit below.
                StopIdx = this.FWordCount - 2;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = this.FBitmap[I] & Source.FBitmap[I];
                        I = I + 1;
                    } while (!(I == StopIdx));
                }

                I = this.FWordCount - 1;
                byte StopBit;
                StopBit = (byte)(this.FEdgeBitCount - 1);
                iBit = 0;
                if (iBit <= StopBit)
                {
                    StopBit = (byte)(StopBit + 1);
                    do
                    {
                        if ((this.FBitmap[I] & (1 << iBit)) != 0 && (Source.FBitmap[I] & (1 << iBit)) != 0)
                        {
                            this.FBitmap[I] = this.FBitmap[I] | (1u << iBit);
                        }
                        else
                        {
                            this.FBitmap[I] = this.FBitmap[I] & ~(1u << iBit);
                        }

                        iBit = (byte)(iBit + 1);
                    } while (!(iBit == StopBit));
                }
            }
        }

        /// <summary>
        /// Unions Source into this bitmap using the same layout as AndBits. The edge loop keeps any
        /// bit that Source holds above FEdgeBitCount from being copied into this bitmap's padding.
        /// </summary>
        public void OrBits(TEDBBitmap Source)
        {
            int I;
            byte iBit;
            if (this.FEdgeBitCount == 0)
            {
                int StopIdx;
                StopIdx = this.FWordCount - 1;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = this.FBitmap[I] | Source.FBitmap[I];
                        I = I + 1;
                    } while (!(I == StopIdx));
                }
            }
            else
            {
                int StopIdx;
                StopIdx = this.FWordCount - 2;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = this.FBitmap[I] | Source.FBitmap[I];
                        I = I + 1;
                    } while (!(I == StopIdx));
                }

                I = this.FWordCount - 1;
                byte StopBit;
                StopBit = (byte)(this.FEdgeBitCount - 1);
                iBit = 0;
                if (iBit <= StopBit)
                {
                    StopBit = (byte)(StopBit + 1);
                    do
                    {
                        if ((this.FBitmap[I] & (1 << iBit)) != 0 || (Source.FBitmap[I] & (1 << iBit)) != 0)
                        {
                            this.FBitmap[I] = this.FBitmap[I] | (1u << iBit);
                        }
                        else
                        {
                            this.FBitmap[I] = this.FBitmap[I] & ~(1u << iBit);
                        }

                        iBit = (byte)(iBit + 1);
                    } while (!(iBit == StopBit));
                }
            }
        }

        /// <summary>
        /// Exclusive-or with Source using the same layout as AndBits. A whole-word XOR on the last
        /// word would copy any padding bits set in Source, and the edge loop avoids that.
        /// </summary>
        public void XorBits(TEDBBitmap Source)
        {
            int I;
            byte iBit;
            if (this.FEdgeBitCount == 0)
            {
                int StopIdx;
                StopIdx = this.FWordCount - 1;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = this.FBitmap[I] ^ Source.FBitmap[I];
                        I = I + 1;
                    } while (!(I == StopIdx));
                }
            }
            else
            {
                int StopIdx;
                StopIdx = this.FWordCount - 2;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = this.FBitmap[I] ^ Source.FBitmap[I];
                        I = I + 1;
                    } while (!(I == StopIdx));
                }

                I = this.FWordCount - 1;
                byte StopBit;
                StopBit = (byte)(this.FEdgeBitCount - 1);
                iBit = 0;
                if (iBit <= StopBit)
                {
                    StopBit = (byte)(StopBit + 1);
                    do
                    {
                        if (((this.FBitmap[I] & (1 << iBit)) != 0) ^ ((Source.FBitmap[I] & (1 << iBit)) != 0))
                        {
                            this.FBitmap[I] = this.FBitmap[I] | (1u << iBit);
                        }
                        else
                        {
                            this.FBitmap[I] = this.FBitmap[I] & ~(1u << iBit);
                        }

                        iBit = (byte)(iBit + 1);
                    } while (!(iBit == StopBit));
                }
            }
        }

        /// <summary>
        /// Inverts every live bit. Inverting the partial last word as a whole would set its padding
        /// bits, which TotalBitsSet and NextBitSet would then see, so that word is flipped bit by
        /// bit only up to FEdgeBitCount.
        /// </summary>
        public void NotBits()
        {
            int I;
            byte iBit;
            if (this.FEdgeBitCount == 0)
            {
                int StopIdx;
                StopIdx = this.FWordCount - 1;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = ~this.FBitmap[I];
                        I = I + 1;
                    } while (!(I == StopIdx));
                }
            }
            else
            {
                int StopIdx;
                StopIdx = this.FWordCount - 2;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = ~this.FBitmap[I];
                        I = I + 1;
                    } while (!(I == StopIdx));
                }

                I = this.FWordCount - 1;
                byte StopBit;
                StopBit = (byte)(this.FEdgeBitCount - 1);
                iBit = 0;
                if (iBit <= StopBit)
                {
                    StopBit = (byte)(StopBit + 1);
                    do
                    {
                        if ((this.FBitmap[I] & (1 << iBit)) != 0)
                        {
                            this.FBitmap[I] = this.FBitmap[I] & ~(1u << iBit);
                        }
                        else
                        {
                            this.FBitmap[I] = this.FBitmap[I] | (1u << iBit);
                        }

                        iBit = (byte)(iBit + 1);
                    } while (!(iBit == StopBit));
                }
            }
        }

        /// <summary>
        /// Zeroes all FWordCount words, padding included, and leaves BitCount unchanged.
        /// </summary>
        public void ClearBits()
        {
            System.Array.Clear(FBitmap, 0, this.FWordCount);
        }

        /// <summary>
        /// Sets every live bit. For a partial last word, only bits 0..FEdgeBitCount-1 are set, so
        /// the padding stays clear.
        /// </summary>
        public void SetBits()
        {
            int I;
            byte iBit;
            if (this.FEdgeBitCount == 0)
            {
                int StopIdx;
                StopIdx = this.FWordCount - 1;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = uint.MaxValue;
                        I = I + 1;
                    } while (!(I == StopIdx));
                }
            }
            else
            {
                int StopIdx;
                StopIdx = this.FWordCount - 2;
                I = 0;
                if (I <= StopIdx)
                {
                    StopIdx = StopIdx + 1;
                    do
                    {
                        this.FBitmap[I] = uint.MaxValue;
                        I = I + 1;
                    } while (!(I == StopIdx));
                }

                I = this.FWordCount - 1;
                byte StopBit;
                StopBit = (byte)(this.FEdgeBitCount - 1);
                iBit = 0;
                if (iBit <= StopBit)
                {
                    StopBit = (byte)(StopBit + 1);
                    do
                    {
                        this.FBitmap[I] = this.FBitmap[I] | (1u << iBit);
                        iBit = (byte)(iBit + 1);
                    } while (!(iBit == StopBit));
                }
            }
        }

        /// <summary>
        /// Makes this bitmap a copy of Source. SetBitCount gives it the word count implied by
        /// Source's BitCount, and then exactly that many words are copied, padding bits included.
        /// </summary>
        public void Assign(TEDBBitmap Source)
        {
            SetBitCount(Source.FBitCount);
            System.Array.Copy(Source.FBitmap, 0, FBitmap, 0, this.FWordCount);
        }

        /// <summary>
        /// Writes BitCount, then FWordCount, then each word as a 4-byte little-endian value. A
        /// 70-bit map takes 4 + 4 + 3*4 = 20 bytes.
        /// </summary>
        public void Save(TEDBStream Stream)
        {
            int I;
            Stream.WriteInteger(this.FBitCount);
            Stream.WriteInteger(this.FWordCount);
            int StopIdx;
            StopIdx = this.FWordCount - 1;
            I = 0;
            if (I <= StopIdx)
            {
                StopIdx = StopIdx + 1;
                do
                {
                    Stream.WriteLongWord(this.FBitmap[I]);
                    I = I + 1;
                } while (!(I == StopIdx));
            }
        }

        /// <summary>
        /// Reads the layout that Save writes. Setting BitCount sizes the array first, so the word
        /// loop runs over the FWordCount derived from that count.
        /// </summary>
        public void Load(TEDBStream Stream)
        {
            int I;
            int vInt = default(int);
            Stream.ReadInteger(ref vInt);
            this.BitCount = vInt;
            // The stored word count lands in vInt and is not used afterwards; reading it only
            // moves the stream past it.
            Stream.ReadInteger(ref vInt);
            int StopIdx;
            StopIdx = this.FWordCount - 1;
            I = 0;
            if (I <= StopIdx)
            {
                StopIdx = StopIdx + 1;
                do
                {
                    // On a short read, ReadLongWord sets the word to 0.
                    Stream.ReadLongWord(ref this.FBitmap[I]);
                    I = I + 1;
                } while (!(I == StopIdx));
            }
        }


    }
}
