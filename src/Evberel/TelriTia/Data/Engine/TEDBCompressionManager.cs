/*
 * Compresses and decompresses memory streams in the zlib stream format: a two-byte header, DEFLATE
 * blocks, then the Adler checksum high half first. Compress calls DeflateInit and then Deflate,
 * which runs the block routine that FConfigTable gives for the compression level. That routine
 * fills the sliding window through FillWindow, finds matches through the hash chains and
 * LongestMatch, and records symbols with Tally. FlushBlock then builds Huffman trees and packs
 * codes with SendBits into the pending buffer, which FlushPending moves to the output. Decompress
 * calls InflateInit and then Inflate, a chain of resumable state machines (Inflate, InflateBlocks,
 * InflateCodes) that decode into a circular window, drained by InflateFlush. All working state
 * lives in instance fields without locking, so an instance serves one call at a time.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Borland.Delphi;


using Index = System.Int32;
using PtrInt = System.Int64;
using SizeInt = System.Int64;





namespace Evberel.TelriTia.Data.Engine
{
  [Borland.Delphi.TUnitName ( "Evberel.TelriTia.Data.Engine.edbcompressmgr" )]
  public class TEDBCompressionManager : IDisposable
  {

    #region Static Members

    /// <summary>
    /// Runs the unit class's static constructor before this type is used, so its static state is
    /// initialised before any instance reads the tables this class takes from it (BL_ORDER,
    /// LENGTH_CODE, DIST_CODE, the static tree descriptors, FixedInflateTree).
    /// </summary>
    static TEDBCompressionManager ( )
    {
      RuntimeHelpers.RunClassConstructor ( typeof ( Units.edbcompressmgr ).TypeHandle );
    }

    /// <summary>
    /// Nested helper: its constructor records TEDBCompressionManager's type handle in the inherited
    /// FInstanceTypeHandle, sp builds a new manager with the default constructor, and abs is one
    /// shared instance created when jj is initialised.
    /// </summary>
    [ComVisible ( false )]
    [CLSCompliant ( false )]
    public class jj : g
    {
      public jj ( )
        : base ( )
      {
				FInstanceTypeHandle = typeof ( TEDBCompressionManager ).TypeHandle;
      }

			public static TEDBCompressionManager.jj abs = new TEDBCompressionManager.jj ( );
      /// <summary>
      /// Ensures the outer class's static constructor, and through it the unit tables, has run
      /// whenever jj is initialised.
      /// </summary>
      static jj ( )
      {
			  RuntimeHelpers.RunClassConstructor(typeof(TEDBCompressionManager).TypeHandle);
      }

      public virtual object sp ( )
      {
        object result;
        result = new TEDBCompressionManager();
        return result;
      }
    }

    #endregion Static Members

    /// <summary>
    /// Compression level from 0 to 9; besides the header flag bits, it picks the FConfigTable row
    /// that supplies the lazy, good, nice and chain limits and the block routine.
    /// </summary>
    internal int FCompressionLevel;
    internal TEDBMemoryStream FInStream;
    internal TEDBMemoryStream FOutStream;
    internal TEDBAdler FAdler;
    internal TEDBConfigTable FConfigTable;
    internal int FMemoryLevel;
    internal int FStrategy;
    internal byte FDataType;
    internal uint FWindowBitsSize;
    internal uint FWindowBits;
    internal uint FWindowBitMask;
    /// <summary>
    /// Byte buffer twice the window size. Compression appends input after FStringStart and slides
    /// the upper half down when full; decompression uses only the first FZEnd bytes as a circular
    /// output buffer.
    /// </summary>
    internal byte[] FWindow;
    /// <summary>
    /// Shared byte buffer: finished output accumulates from index 0 up to FPending, while Tally's
    /// literal bytes sit from FLBufferPos and its 16-bit distances from FDBufferPos until
    /// CompressBlock replays them.
    /// </summary>
    internal TEDBMultiArray FPendingBuffer;
    internal int FPending;
    /// <summary>
    /// Hash chains: FHead maps a hash value to the newest window position with that hash, and
    /// FPrev, indexed by position masked to the window size, links each position to the previous
    /// one with the same hash; 0 ends a chain.
    /// </summary>
    internal UInt16[] FPrev;
    internal UInt16[] FHead;
    internal uint FInsertHead;
    internal uint FHashSize;
    internal uint FHashBits;
    internal uint FHashMask;
    internal uint FHashShift;
    /// <summary>
    /// Window index where the unflushed block begins. It is signed because a window slide can move
    /// it below zero, which tells FlushBlock that the block's bytes have left the window.
    /// </summary>
    internal Int32 FBlockStart;
    internal uint FMatchLength;
    internal uint FPrevMatch;
    internal bool FMatchAvailable;
    internal uint FStringStart;
    internal uint FMatchStart;
    internal uint FLookAhead;
    internal uint FPrevLength;
    internal uint FMaxChainLength;
    internal uint FGoodMatch;
    internal int FNiceMatch;
    /// <summary>
    /// Descriptors for the literal/length, distance and bit-length trees; each pairs a dynamic tree
    /// with its shared static descriptor. In a dynamic tree, Freq holds a count while symbols are
    /// tallied and the bit-reversed code after GenerateCodes.
    /// </summary>
    internal TEDBTreeDesc FLTreeDesc;
    internal TEDBTreeDesc FDTreeDesc;
    internal TEDBTreeDesc FBLTreeDesc;
    internal UInt16[] FBLCount;
    /// <summary>
    /// Scratch for BuildTree: a 1-based min-heap in the low slots, and finished nodes stacked
    /// downward from index 572. FDepth breaks frequency ties.
    /// </summary>
    internal int[] FHeap;
    internal int FHeapLength;
    internal int FHeapMax;
    internal byte[] FDepth;
    internal uint FLBufferPos;
    internal uint FLitBufferSize;
    internal uint FLastLit;
    internal uint FDBufferPos;
    internal uint FOptLength;
    internal uint FStaticLength;
    internal uint FCompressedLength;
    internal uint FMatches;
    internal int FLastEOBLen;
    /// <summary>
    /// Output bit accumulator: up to 16 pending bits, least significant first; FBiValid counts the
    /// filled bits.
    /// </summary>
    internal UInt16 FBiBuffer;
    internal int FBiValid;
    internal uint FMaxLazyMatch;
    internal TEDBInflateMode FInflateMode;
    internal uint FMethod;
    internal uint FWas;
    internal uint FNeed;
    internal TEDBInflateBlocksMode FBlocksMode;
    internal uint FLeft;
    internal uint FTable;
    internal uint FIndex;
    /// <summary>
    /// Code lengths read from a dynamic block header: first the 19 bit-length code lengths, then
    /// all literal/length and distance lengths in one array.
    /// </summary>
    internal uint[] FBLens;
    internal uint FBB;
    internal uint FTB;
    internal bool FLast;
    /// <summary>
    /// Input bit buffer for decompression: FBitB holds the unread bits with the next bit lowest,
    /// and FBitK counts them; each refill ORs a new byte in at bit FBitK.
    /// </summary>
    internal uint FBitK;
    internal uint FBitB;
    /// <summary>
    /// Decode table in use: either the shared fixed table or FInflateTree, which BuildTable fills
    /// for dynamic blocks.
    /// </summary>
    internal TEDBInflateTree FCurInflateTree;
    internal TEDBInflateTree FInflateTree;
    /// <summary>
    /// Circular output window bounds: FRead is where InflateFlush copies out from next, FWrite is
    /// where decoded bytes go next, and FZEnd is the end where both wrap to 0.
    /// </summary>
    internal uint FZEnd;
    internal uint FRead;
    internal uint FWrite;
    /// <summary>
    /// Decoder state kept between calls so InflateCodes can stop for lack of input and resume. FLen
    /// and FDist build the current match, FNeed and FTree hold the bit count and table start of the
    /// pending lookup, FGet holds the extra-bit count.
    /// </summary>
    internal TEDBInflateCodesMode FCodesMode;
    internal uint FLen;
    internal uint FTree;
    internal uint FLit;
    internal uint FGet;
    internal uint FDist;
    internal uint FLBits;
    internal uint FDBits;
    internal uint FLTree;
    internal uint FDTree;
    protected internal bool Disposed_;


    /// <summary>
    /// Values outside 0 to 9 go to CompressError, which throws, so FCompressionLevel always stays a
    /// valid FConfigTable index. A new level takes effect on the next Compress, where DeflateInit
    /// reads the table.
    /// </summary>
    internal void SetCompressionLevel ( System.Int32 Value )
    {
      if ( Value < 0 || Value > 9 )
		  {
        CompressError("Invalid compression level");
		  }
		  else if (Value != FCompressionLevel)
		  {
		    FCompressionLevel = Value;
		  }
    }
    /// <summary>
    /// Derives window size and mask from a bit count, reallocates FWindow at twice the window size
    /// and FPrev at the window size, then clears both. Example: 15 bits give size 32768, mask
    /// 32767, a 65536-byte window and 32768 chain links. The clear runs even when the bit count is
    /// unchanged, so each Compress or Decompress starts from zeroed data.
    /// </summary>
    internal void SetWindowBits ( uint Value )
    {
      if ( Value != FWindowBits )
      {
        FWindowBits = Value;
        FWindowBitsSize = 1U << (int)FWindowBits;
        FWindowBitMask = FWindowBitsSize - 1;

        Byte[] ResizeTemp1 = FWindow;
        UInt32 ResizeLength;
        ResizeLength = FWindowBitsSize << 1;
		if ((Int32)ResizeLength < 0) ResizeLength = 0;
		Byte[] NewArr1 = new Byte[((int)(ResizeLength))];
        Byte[] ResizeTemp2 = NewArr1;
		System.Int32 CopyLength;
		if ((Int32)ResizeLength > 0 && ResizeTemp1 != null)
		{
			if ((CopyLength = ResizeTemp1.Length) > ResizeLength)
				CopyLength = (Int32)ResizeLength;
			if (CopyLength > 0)
		Array.Copy ( ResizeTemp1,ResizeTemp2,CopyLength );
}

        FWindow = NewArr1;

        UInt16[] ResizeTemp3 = FPrev;
        UInt32 ResizeLength_1;
        ResizeLength_1 = FWindowBitsSize;
		if ((Int32)ResizeLength_1 < 0) ResizeLength_1 = 0;
		UInt16[] NewArr2 = new UInt16[((int)(ResizeLength_1))];
        UInt16[] ResizeTemp4 = NewArr2;
		System.Int32 CopyLength_1;
		if ((Int32)ResizeLength_1 > 0 && ResizeTemp3 != null)
		{
			if ((CopyLength_1 = ResizeTemp3.Length) > ResizeLength_1)
				CopyLength_1 = (Int32)ResizeLength_1;
			if (CopyLength_1 > 0)
		Array.Copy ( ResizeTemp3,ResizeTemp4,CopyLength_1 );
}

        FPrev = NewArr2;
      }
      Units.edbcommon.ClearBytes ( ref FWindow, 0, (int)(FWindowBitsSize << 1) );

      Units.edbcommon.ClearWords ( ref FPrev, 0, (int)FWindowBitsSize );

    }
    /// <summary>
    /// Sizes the hash table and symbol buffers from the memory level, then clears the heads and the
    /// pending buffer. Level 8, which DeflateInit uses, gives 15 hash bits, a 32768-entry head
    /// table with mask 32767, and shift 5.
    /// </summary>
    internal void SetMemoryLevel ( System.Int32 Value )
    {
      if ( Value != FMemoryLevel )
      {
        FMemoryLevel = Value;
        FHashBits = (uint)(FMemoryLevel + 7);
        FHashSize = 1U << (int)FHashBits;
        FHashMask = FHashSize - 1;
        // The shift is the hash bits divided by three, rounded up, so a byte is shifted fully out
        // of the masked hash after three inserts and the hash depends on the last three bytes
        // only. Example: 15 bits give (15 + 2) / 3 = 5.
        FHashShift = ( FHashBits + 3 - 1 ) / 3;

        UInt16[] ResizeTemp5 = FHead;
        UInt32 ResizeLength;
        ResizeLength = FHashSize;
		if ((Int32)ResizeLength < 0) ResizeLength = 0;
		UInt16[] NewArr = new UInt16[((int)(ResizeLength))];
        UInt16[] ResizeTemp6 = NewArr;
		System.Int32 CopyLength;
		if ((Int32)ResizeLength > 0 && ResizeTemp5 != null)
		{
			if ((CopyLength = ResizeTemp5.Length) > ResizeLength)
				CopyLength = (Int32)ResizeLength;
			if (CopyLength > 0)
		Array.Copy ( ResizeTemp5,ResizeTemp6,CopyLength );
}

        FHead = NewArr;

        // Addition binds tighter than the shift, so this is 1 << (level + 6): level 8 gives 16384
        // symbol slots.
        FLitBufferSize = (uint)(1 << FMemoryLevel + 6);

        // The pending buffer gets four bytes per slot, 65536 for level 8. Distances go through the
        // UInt16 indexer from FDBufferPos (8192), and literal or length bytes start at FLBufferPos
        // (49152).
        FPendingBuffer.Size = (int)( FLitBufferSize << 2 );

        FDBufferPos = (uint)( FLitBufferSize >> 1 );

        FLBufferPos = (uint)( FLitBufferSize * 3 );
      }

      Units.edbcommon.ClearWords ( ref FHead, 0, (int)FHashSize );

      FPendingBuffer.Clear ( );

    }
    /// <summary>
    /// Adds the string at FStringStart to the hash chains. Before the call the rolling hash already
    /// holds the bytes at FStringStart and FStringStart + 1, so shifting in the third byte
    /// completes the three-byte hash. MatchHead returns the previous newest position with that
    /// hash, 0 if none, and becomes this position's back link. At least three bytes must be
    /// readable from FStringStart. Positions fit in UInt16 because the window holds 65536 bytes.
    /// </summary>
    internal void InsertString ( ref UInt32 MatchHead )
    {
      FInsertHead = (FInsertHead << (int)FHashShift ^ FWindow [ (int)FStringStart + 2 ] ) & FHashMask;
      MatchHead = FHead[(int)FInsertHead];
      FPrev[(int)(FStringStart & FWindowBitMask)] = (UInt16)MatchHead;
      FHead[(int)FInsertHead] = (UInt16)FStringStart;
    }
    /// <summary>
    /// Appends a 16-bit value high byte first, as the header and Adler trailer need. It bypasses
    /// the bit buffer, so it is called only while FBiValid is 0: at the start of Deflate and after
    /// the final block's BiWindup.
    /// </summary>
    internal void PutShortMSB ( UInt32 Value )
    {
      FPendingBuffer.AsBytes[FPending]
         = (byte)(Value >> 8);
      FPending++;
      FPendingBuffer.AsBytes[FPending]
         = (byte)(Value & 0xFF);
      FPending++;
    }
    /// <summary>
    /// Guesses the data type from literal frequencies: bytes 0 to 6 and 128 to 255 count as binary,
    /// 7 to 127 as text. It picks 0 when the binary total exceeds a quarter of the text total, else
    /// 1. Example: 100 binary and 300 text give 100 &gt; 75, so 0. FlushBlock calls it only while
    /// FDataType is still 2, so the first block decides.
    /// </summary>
    internal void SetDataType ( )
    {
      Index Pos = 0;

      UInt32 Black_Mask;
      Black_Mask = 0;
      do
      {
        Black_Mask += FLTreeDesc.DynamicTree.Data[Pos].Freq;
        Pos++;
      }
      while ( !( Pos >= 7 ));

      UInt32 White_Mask;
      White_Mask = 0X00000000U;
      if ( Pos < 128 )
      {
        do
        {
          White_Mask = White_Mask + FLTreeDesc.DynamicTree.Data[Pos].Freq;
          Pos++;
        }
        while ( !( Pos >= 128 ));
      }

      if ( Pos < 256 )
      {
        do
        {
          Black_Mask = Black_Mask + FLTreeDesc.DynamicTree.Data[Pos].Freq;
          Pos++;
        }
        while ( !( Pos >= 256 ));
      }

      if ( Black_Mask > ( White_Mask >> 2 ) )
      {
        FDataType = 0;
      }
      else
      {
        FDataType = 1;
      }
    }
    /// <summary>
    /// Zeroes the 286 literal/length, 30 distance and 19 bit-length frequencies and the per-block
    /// counters. Symbol 256 starts at 1 because CompressBlock ends every block with one
    /// end-of-block code.
    /// </summary>
    internal void InitBlock ( )
    {
      Index Pos = 0;
      do
      {
        FLTreeDesc.DynamicTree.Data[Pos].Freq = 0;
        Pos++;
      }
      while ( !( Pos == 286 ));

      Pos = 0;
      do
      {
        FDTreeDesc.DynamicTree.Data[Pos].Freq = 0;
        Pos++;
      }
      while ( !( Pos == 30 ));

      Pos = 0;
      do
      {
        FBLTreeDesc.DynamicTree.Data[Pos].Freq = 0;
        Pos++;
      }
      while ( !( Pos == 19 ));

      FLTreeDesc.DynamicTree.Data[256].Freq = 1;

      FStaticLength = 0;

      FOptLength = 0;

      FMatches = 0;

      FLastLit = 0;

    }
    /// <summary>
    /// Resets the compressor for one stream. It must run before Deflate: SetWindowBits and
    /// SetMemoryLevel allocate the window, hash and pending buffers, and the level's row in
    /// FConfigTable supplies the search limits.
    /// </summary>
    internal void DeflateInit ( )
    {
      FStrategy = 0;
      SetMemoryLevel(8);
      SetWindowBits(15);
      FPending = 0;
      FAdler.Reset ( );
      FDataType = 2;
      FCompressedLength = 0;
      FBiBuffer = 0;
      FBiValid = 0;

      FLastEOBLen = 8;

      FMaxLazyMatch = FConfigTable [ FCompressionLevel ].MaxLazy;
      FGoodMatch = FConfigTable [ FCompressionLevel ].GoodLength;
      FNiceMatch = FConfigTable [ FCompressionLevel ].NiceLength;
      FMaxChainLength = FConfigTable [ FCompressionLevel ].MaxChain;

      FStringStart = 0;
      FBlockStart = 0;
      FLookAhead = 0;
      // Previous and current match lengths start at 2, one below the shortest usable match of 3,
      // so no match counts as pending.
      FPrevLength = 2;
      FMatchLength = 2;
      FMatchAvailable = false;
      FMatchStart = 0;
      FInsertHead = 0;

      InitBlock ( );
    }
    /// <summary>
    /// Writes the header, compresses the whole input through the level's block routine, and appends
    /// the Adler checksum of the input.
    /// </summary>
    internal void Deflate ( )
    {
      // With 15 window bits the first byte is 8 + (7 << 4) = 0x78. Level 6 gives flag level (6 -
      // 1) >> 1 = 2, so the value is 0x7880 = 30848. Its remainder mod 31 is 3, so adding 28 gives
      // 0x789C, a multiple of 31 as the header check requires.
      UInt32 DeflateHeader = ( 8U + ( ( FWindowBits - 8U ) << 4 ) ) << 8;
      // For level 0, (0 - 1) as uint is huge and is clamped to 3 below, like level 9's (9 - 1) >>
      // 1 = 4.
      uint FlagsLevel = (uint)(FCompressionLevel - 1) >> 1;
      if (FlagsLevel > 3)
      {
        FlagsLevel = 3;
      }

      DeflateHeader
         = DeflateHeader | (UInt32)(FlagsLevel << 6);
      DeflateHeader = DeflateHeader + ( 31U - ( DeflateHeader % 31U ));

      PutShortMSB( DeflateHeader );
      if ( FPending != 0 )
      {
        FlushPending();
      }

      // The routine taken from FConfigTable receives this instance and consumes the input; each
      // block routine shown here ends with FlushBlockOnly(true), which marks the last block and
      // pads to a byte.
      if ( FInStream.Available != 0 )
      {
        FConfigTable [ FCompressionLevel ].Method ( this );
        FlushPending();
      }

      // The Adler value that FillWindow accumulated over the input goes out big-endian, high 16
      // bits first.
      PutShortMSB( FAdler.Value >> 16 );
      PutShortMSB( FAdler.Value & 0xFFFF );
      FlushPending();
    }
    /// <summary>
    /// Moves every finished byte from the pending buffer to the output and restarts filling at
    /// index 0; bits still in FBiBuffer stay behind.
    /// </summary>
    internal void FlushPending ( )
    {
      if (FPending > 0)
		{
			FOutStream.Write(FPendingBuffer.AsBytes, 0, FPending);
			FPending = 0;
		}
    }
    /// <summary>
    /// Reads input until the lookahead reaches 262 bytes or input runs out; free space is the
    /// window length minus lookahead and FStringStart. When FStringStart nears the end, the upper
    /// half moves down and each head and chain link is lowered by the window size. Links that would
    /// fall below zero become 0, which ends their chains. Example: with size 32768 the slide starts
    /// once FStringStart reaches 32768 + 32506 = 65274.
    /// </summary>
    internal void FillWindow ( )
    {
      do
      {
        UInt32 NextValidStringPos,CurrentValidStringPos , CurrMatch;

        Byte[] ArrTemp = FWindow;
        NextValidStringPos = (uint)((ArrTemp != null)?ArrTemp.Length:0) - FLookAhead - FStringStart;
        if ( ( NextValidStringPos == 0 ) && ( FStringStart == 0 ) && ( FLookAhead == 0 ))
        {
          NextValidStringPos = FWindowBitsSize;
        }
        else if ( NextValidStringPos == UInt32.MaxValue )
        {
          NextValidStringPos = NextValidStringPos - 1;
        }
        else if ( FStringStart >= ( FWindowBitsSize + ( FWindowBitsSize - 262 ) ) )
        {
          Units.edbcommon.MoveBytes ( FWindow, (Int32)FWindowBitsSize, ref FWindow, 0, (Int32)FWindowBitsSize );
          FMatchStart = FMatchStart - FWindowBitsSize;

          FStringStart = FStringStart - FWindowBitsSize;

          // FBlockStart may go negative here; FlushBlock then declines a stored block for bytes
          // that were moved out.
          FBlockStart = FBlockStart - (int)FWindowBitsSize;
          CurrentValidStringPos = FHashSize;
          do
          {
            CurrMatch = FHead[(int)CurrentValidStringPos - 1];
            if ( CurrMatch >= FWindowBitsSize )
            {
              FHead[(int)CurrentValidStringPos - 1] = (UInt16)(CurrMatch - FWindowBitsSize);
            }
            else
            {
              FHead[(int)CurrentValidStringPos - 1] = 0;
            }
            CurrentValidStringPos = CurrentValidStringPos - 1;
          }
          while ( !( CurrentValidStringPos == 0 ));

          CurrentValidStringPos = FWindowBitsSize;
          do
          {
            CurrMatch = FPrev[(int)CurrentValidStringPos - 1];
            if ( CurrMatch >= FWindowBitsSize )
            {
              FPrev[(int)CurrentValidStringPos - 1] = (UInt16)(CurrMatch - FWindowBitsSize);
            }
            else
            {
              FPrev[(int)CurrentValidStringPos - 1] = 0;
            }
            CurrentValidStringPos = CurrentValidStringPos - 1;
          }
          while ( !( CurrentValidStringPos == 0 ));

          // The slide freed a whole window size of space for this read.
          NextValidStringPos = NextValidStringPos + FWindowBitsSize;
        }

        if ( FInStream.Available == 0 )
        {
          break;
        }

        // The checksum is updated over as many bytes as the read below can take: the free space,
        // capped by the input still available.
        FAdler.Calculate ( (TEDBStream)FInStream, (uint)Units.edbmath.Min ( (PtrInt)NextValidStringPos, (PtrInt)FInStream.Available ) );

        CurrentValidStringPos =
        (uint)FInStream.Read ( ref FWindow, (Int32)(FStringStart + FLookAhead), (Int32)NextValidStringPos );
        FLookAhead = FLookAhead + CurrentValidStringPos;

        // Once three bytes are present, the rolling hash is seeded with the first two bytes at
        // FStringStart, so the next InsertString only has to shift in the third.
        if ( FLookAhead >= 3 )
        {
          FInsertHead = FWindow [ (int)FStringStart ];
          FInsertHead = (FInsertHead << (int)FHashShift ^ FWindow [ (int)FStringStart + 1 ] ) & FHashMask;
        }
      }
      while (!(FLookAhead >= 262 || FInStream.Available == 0));
    }
    /// <summary>
    /// Appends the low Length bits of Value to the stream, least significant first, through the
    /// 16-bit FBiBuffer. When they don't fit, the low part fills the word, two bytes go out low
    /// byte first, and the remaining high bits stay. Example: with 14 valid bits and Length 5,
    /// Value's low 2 bits complete the word; it is written, FBiBuffer becomes Value &gt;&gt; 2 and
    /// FBiValid becomes 3. Length must not exceed 16.
    /// </summary>
    internal void SendBits ( System.Int32 Value, System.Int32 Length )
    {
      if ( FBiValid > ( 16 - Length ) )
      {
		FBiBuffer = (UInt16)(FBiBuffer | Value << FBiValid);

        FPendingBuffer.AsBytes[FPending]
                    = (Byte)(FBiBuffer & 0xFF);
        FPending++;
        FPendingBuffer.AsBytes[FPending]
                    = (byte)(FBiBuffer >> 8);
        FPending++;

		FBiBuffer = (UInt16)((UInt16)(Value) >> (16 - FBiValid));
        FBiValid = FBiValid + (Length - 16);
      }
      else
      {
		FBiBuffer = (UInt16)(FBiBuffer | Value << FBiValid);
        FBiValid = FBiValid + Length;
      }
    }
    /// <summary>
    /// Reverses the low Length bits of Code, because Huffman codes are sent most significant bit
    /// first while SendBits emits least significant first. Example: Code 6 (110) with Length 3
    /// gives 3 (011). A Length of 0 still runs one step.
    /// </summary>
    internal System.UInt32 BiReverse ( UInt32 Code, System.Int32 Length )
    {
      UInt32 Result = 0;
      do
      {
        Result = Result | (Code & 1);
        Code >>= 1;
        Result <<= 1;
        Length--;
      }
      while ( !( Length <= 0 ));

      Result >>= 1;
      return Result;
    }
    /// <summary>
    /// Assigns canonical codes from each symbol's Len and the per-length counts in FBLCount,
    /// storing them bit-reversed in Freq, which no longer holds a frequency afterwards. The first
    /// code of each length is (previous first code + count of the previous length) &lt;&lt; 1.
    /// Example: one code of length 1, one of length 2 and two of length 3 give first codes 0, 2 and
    /// 6, so the codes are 0, 10, 110 and 111.
    /// </summary>
    internal void GenerateCodes ( TEDBTree Tree, System.Int32 MaxCode )
    {
      Int32 Index;
      UInt16 N;
      UInt16[] NextCode = new UInt16[16];

      N = 0;
      Index = 1;
      do
      {
		// The addition happens before the shift. FBLCount[0] is 0 after GenerateBitLength, so
		// length-1 codes start at 0.
		N = (UInt16)(N + FBLCount[Index-1] << 1);
		NextCode[Index] = N;
        Index++;
      }
      while ( !( Index == 16 ));

      Int32 I = 0;
      Int32 L = MaxCode;
      if (L >= I)
		{
			L++;
			do
			{
          Index = Tree.Data[I].Len;
          if ( Index != 0)
			    {
			      Tree.Data[I].Freq = (UInt16)BiReverse(NextCode [ Index ],Index);
            NextCode [ Index ]++;
			    }
          I++;
			}
			while ( I != L );
		}
    }
    /// <summary>
    /// Sifts FHeap[Index] down the 1-based min-heap FHeap[1..FHeapLength] of node indexes. Nodes
    /// are ordered by frequency, and equal frequencies by smaller depth, which favours merging
    /// shallow subtrees. The smaller child is chosen first, and the node settles where it is not
    /// larger than that child.
    /// </summary>
    internal void PQDownHeap ( TEDBTree Tree, System.Int32 Index )
    {
      Int32 Pos;
      Int32 CurrVal = FHeap[Index];

      Pos = Index << 1;
      while ( Pos <= FHeapLength )
      {
        if ( Pos < FHeapLength )
        {
          if ( (uint)Tree.Data[FHeap[Pos + 1]].Freq
            < (uint)Tree.Data[FHeap[Pos]].Freq
            ||
            ( Tree.Data[FHeap[Pos + 1]].Freq == Tree.Data[FHeap[Pos]].Freq )
            && ( FDepth[FHeap[Pos + 1]] <= FDepth[FHeap[Pos]] ) )
          {
            Pos = Pos + 1;
          }
        }

        if ( (uint)Tree.Data[CurrVal].Freq < (uint)Tree.Data[FHeap[Pos]].Freq
            ||
            ( Tree.Data[CurrVal].Freq == Tree.Data[FHeap[Pos]].Freq )
            && ( FDepth[CurrVal] <= FDepth[FHeap[Pos]] ) )
        {
          break;
        }

        FHeap[Index] = FHeap[Pos];
        Index = Pos;

        Pos = Pos << 1;
      }

      FHeap[Index] = CurrVal;
    }
    /// <summary>
    /// Turns the finished tree into code lengths capped at the static descriptor's MaxLength. Each
    /// leaf adds frequency times (length + extra bits) to FOptLength, and likewise with static
    /// lengths to FStaticLength. BuildTree left FHeap[FHeapMax..572] ordered from the root outward,
    /// with each node's Len holding its parent's index. Walking that range in order turns Len into
    /// depth.
    /// </summary>
    internal void GenerateBitLength ( TEDBTreeDesc Desc )
    {
      Int32 I, J, M, NodeIndex, Extra;
      UInt16 Freq;
      Int32 Overflow = 0;

      I = 0;
      do
      {
        FBLCount[I] = 0;
        I++;
      }
      while ( !( I == 16 ));

      // The root gets length 0, so its children get 1.
      Desc.DynamicTree.Data[FHeap[FHeapMax]].Len = 0;

      NodeIndex = FHeapMax + 1;
      if ( NodeIndex <= 572 )
      {
        do
        {
          M = FHeap[NodeIndex];
          // M's Len still holds its parent's index, and the parent's Len already holds its depth,
          // because parents come earlier in the walk.
          I = Desc.DynamicTree.Data[Desc.DynamicTree.Data[M].Len].Len + 1;
          if ( I > Desc.StaticTreeDesc.MaxLength )
          {
            I = Desc.StaticTreeDesc.MaxLength;
            Overflow = Overflow + 1;
          }
          Desc.DynamicTree.Data[M].Len = (UInt16)I;
          // Only leaves, indexes up to MaxCode, are counted and costed; internal nodes exist only
          // to carry depths. Example: frequency 10, length 7 and 2 extra bits add 90 bits.
          if ( M <= Desc.MaxCode )
          {
            FBLCount[I] = (UInt16)( FBLCount[I] + 1 );
            Extra = 0;
            if ( M >= Desc.StaticTreeDesc.ExtraBase )
            {
              Extra = Desc.StaticTreeDesc[M - Desc.StaticTreeDesc.ExtraBase];
            }
            Freq = (UInt16)Desc.DynamicTree.Data[M].Freq;
            FOptLength = FOptLength + (uint)( Freq * (I + Extra) );
            TEDBTreeDataItem[] ArrTemp1 = Desc.StaticTreeDesc.Tree.Data;
            // Only descriptors whose static tree has entries add to the static-tree estimate.
            if ( ( (ArrTemp1 != null)?ArrTemp1.Length:0 ) != 0 )
            {
              FStaticLength = FStaticLength + (uint)( Freq * ( Desc.StaticTreeDesc.Tree.Data[M].Len + Extra ) );
            }
          }
          NodeIndex++;
        }
        while ( !( NodeIndex == 573 ));
      }

      if ( Overflow != 0 )
      {
        do
        {
          I = Desc.StaticTreeDesc.MaxLength - 1;
          while ( FBLCount[I] == 0 )
          {
            I--;
          }
          FBLCount[I] = (UInt16)( FBLCount[I] - 1 );
          FBLCount[I + 1] = (UInt16)( FBLCount[I + 1] + 2 );
          FBLCount[Desc.StaticTreeDesc.MaxLength]
              = (UInt16)( FBLCount[Desc.StaticTreeDesc.MaxLength] - 1 );
          Overflow = Overflow - 2;
        }
        while ( !( Overflow <= 0 ));

        // Lengths are then handed out again from MaxLength upward, walking nodes from index 572,
        // the least frequent end, so rarer leaves keep the longer codes. FOptLength is adjusted by
        // each change in bits.
        NodeIndex = 573;
        I = Desc.StaticTreeDesc.MaxLength;
        if ( I >= 1 )
        {
          do
          {
            M = FBLCount[I];
            if ( M != 0 )
            {
              do
              {
                NodeIndex -= 1;
                J = FHeap[NodeIndex];
                if ( J <= Desc.MaxCode )
                {
                  if ( Desc.DynamicTree.Data[J].Len != I )
                  {
                    FOptLength = FOptLength + (uint)( ( I - Desc.DynamicTree.Data[J].Len ) * Desc.DynamicTree.Data[J].Freq );
                    Desc.DynamicTree.Data[J].Len = (UInt16)I;
                  }
                  M -= 1;
                }
              }
              while ( !( M == 0 ));
            }
            I -= 1;
          }
          while ( !( I == 0 ));
        }
      }
    }
    /// <summary>
    /// Builds a Huffman tree for one descriptor from its dynamic frequencies, then sets lengths and
    /// codes through GenerateBitLength and GenerateCodes. Nonzero-frequency leaves enter the heap;
    /// merged nodes get indexes from Elems upward, and each child's Len temporarily holds its
    /// parent's index. Desc.MaxCode receives the largest symbol in use.
    /// </summary>
    internal void BuildTree ( TEDBTreeDesc Desc )
    {
      Int32 I, J, NewNode;
      Int32 MaxCode = -1;
      FHeapLength = 0;
      FHeapMax = 573;

      I = 0;
      Int32 Z = Desc.StaticTreeDesc.Elems - 1;
      if (Z >= I)
        {
          Z++;
          do
          {
            if ( Desc.DynamicTree.Data[I].Freq != 0 )
            {
              MaxCode = I;
              FHeapLength = FHeapLength + 1;
              FHeap[FHeapLength] = I;
              FDepth[I] = 0;
            }
            else
            {
              Desc.DynamicTree.Data[I].Len = 0;
            }
            I++;
          }
          while ( I != Z );
        }

      // A code needs at least two symbols, so frequency-1 symbols are forced in: the next index
      // while MaxCode is below 2, else symbol 0. Example: if only symbol 5 occurs, symbol 0 is
      // added; if only 0 occurs, 1 is. FOptLength and FStaticLength are lowered in advance to
      // offset part of what GenerateBitLength will charge for these.
      while ( FHeapLength < 2 )
      {
        FHeapLength = FHeapLength + 1;
        if ( MaxCode < 2 )
        {
          MaxCode = MaxCode + 1;
          FHeap[FHeapLength] = MaxCode;
          NewNode = MaxCode;
        }
        else
        {
          FHeap[FHeapLength] = 0;
          NewNode = 0;
        }
        Desc.DynamicTree.Data[NewNode].Freq = 1;
        FDepth[NewNode] = 0;
        FOptLength = FOptLength - 1;
        TEDBTreeDataItem[] ArrTemp2 = Desc.StaticTreeDesc.Tree.Data;
        if ( ( (ArrTemp2 != null)?ArrTemp2.Length:0 ) != 0 )
        {
          FStaticLength = FStaticLength - Desc.StaticTreeDesc.Tree.Data[NewNode].Len;
        }
      }

      Desc.MaxCode = MaxCode;

      // Heapify: sifts down every parent from the middle of the array to the root.
      I = FHeapLength / 2;
      if ( I >= 1 )
      {
        do
        {
          PQDownHeap( Desc.DynamicTree, I );
          I--;
        }
        while ( !( I == 0 ));
      }

      // Each round removes the two smallest nodes, pushes both onto the top end of FHeap, and
      // replaces them with a new node. Its frequency is their sum and its depth one more than the
      // deeper child's.
      NewNode = Desc.StaticTreeDesc.Elems;
      do
      {
        I = FHeap[1];
        FHeap[1] = FHeap[FHeapLength];
        FHeapLength--;
        PQDownHeap( Desc.DynamicTree, 1 );
        J = FHeap[1];
        FHeapMax--;
        FHeap[FHeapMax] = I;
        FHeapMax--;
        FHeap[FHeapMax] = J;
        Desc.DynamicTree.Data[NewNode].Freq
          = (UInt16)( Desc.DynamicTree.Data[I].Freq + Desc.DynamicTree.Data[J].Freq );
        if ( FDepth[I] >= FDepth[J] )
        {
          FDepth[NewNode] = (Byte)( FDepth[I] + 1 );
        }
        else
        {
          FDepth[NewNode] = (Byte)( FDepth[J] + 1 );
        }

        Desc.DynamicTree.Data[J].Len = (UInt16)NewNode;
        Desc.DynamicTree.Data[I].Len = (UInt16)NewNode;

        FHeap[1] = NewNode;
        NewNode = NewNode + 1;

        PQDownHeap( Desc.DynamicTree, 1 );
      }
      while (!(FHeapLength < 2));

      // The last remaining node, the root, goes just below the others, so GenerateBitLength starts
      // from it at FHeapMax.
      FHeapMax = FHeapMax - 1;
      FHeap[FHeapMax] = FHeap[1];

      GenerateBitLength( Desc );

      GenerateCodes( Desc.DynamicTree, MaxCode );
    }
    /// <summary>
    /// Counts how this tree's code lengths will be run-length coded, adding to the bit-length
    /// tree's frequencies. Short runs count each length; longer runs of a nonzero length count it
    /// once plus code 16; zero runs use 17 up to 10 and 18 beyond. Runs stop at MaxRepeat: 138 for
    /// zeros, 6 when the length repeats, else 7. SendTree must follow the same steps so the counts
    /// match what is sent.
    /// </summary>
    internal void ScanTree ( TEDBTree Tree, System.Int32 MaxCode )
    {
      Int32 CurrLength,PrevLenth, N;
      Int32 OutCounter = -1;
      Int32 LastOutLength = -1;
      CurrLength = Tree.Data[0].Len;
      PrevLenth = 0;
      Int32 MaxRepeat = 7;
      Int32 MinRepeat = 4;

      if ( CurrLength == 0 )
      {
        MaxRepeat = 138;
        MinRepeat = 3;
      }
      // A sentinel length that no real length equals closes the last run. SendTree relies on it
      // still being there when it walks the same tree.
      Tree.Data[MaxCode + 1].Len = 0xFFFF;

      Int32 Pos = 0;
      N = MaxCode;
      if (N >= Pos)
      {
        N++;
        do
        {
          OutCounter = CurrLength;
          CurrLength = Tree.Data[Pos + 1].Len;
          PrevLenth = PrevLenth + 1;
          if ( PrevLenth >= MaxRepeat || OutCounter != CurrLength )
          {
            if ( PrevLenth < MinRepeat )
            {
              FBLTreeDesc.DynamicTree.Data[OutCounter].Freq = (UInt16)(FBLTreeDesc.DynamicTree.Data[OutCounter].Freq + (UInt16)PrevLenth);
            }
            else if ( OutCounter != 0 )
            {
              if ( OutCounter != LastOutLength )
              {
                FBLTreeDesc.DynamicTree.Data[OutCounter].Freq = (UInt16)(FBLTreeDesc.DynamicTree.Data[OutCounter].Freq + 1);
              }

              FBLTreeDesc.DynamicTree.Data[16].Freq = (UInt16)(FBLTreeDesc.DynamicTree.Data[16].Freq + 1);
            }
            else if ( PrevLenth <= 10 )
            {
              FBLTreeDesc.DynamicTree.Data[17].Freq
               = (UInt16)(FBLTreeDesc.DynamicTree.Data[17].Freq + 1);
            }
            else
            {
              FBLTreeDesc.DynamicTree.Data[18].Freq
               = (UInt16)(FBLTreeDesc.DynamicTree.Data[18].Freq + 1);
            }

            PrevLenth = 0;
            LastOutLength = OutCounter;
            if ( CurrLength == 0 )
            {
              MaxRepeat = 138;
              MinRepeat = 3;
            }
            else if ( OutCounter == CurrLength )
            {
              MaxRepeat = 6;
              MinRepeat = 3;
            }
            else
            {
              MaxRepeat = 7;
              MinRepeat = 4;
            }
          }
          Pos++;
        }
        while ( Pos != N );
      }
    }
    /// <summary>
    /// Sends the code lengths run-length coded with the bit-length codes ScanTree counted. Example:
    /// five lengths of 8 followed by another value send 8 once, then code 16 with 4 - 3 = 1 in two
    /// extra bits, repeating 8 four times.
    /// </summary>
    internal void SendTree ( TEDBTree Tree, System.Int32 MaxCode )
    {
      Int32 CurrLength,PrevLenth, N;
      Int32 OutCounter = -1;
      Int32 LastOutLength = -1;
      CurrLength = Tree.Data[0].Len;
      PrevLenth = 0;
      Int32 MaxRepeat = 7;
      Int32 MinRepeat = 4;
      if ( CurrLength == 0 )
      {
        MaxRepeat = 138;
        MinRepeat = 3;
      }

      Int32 Pos = 0;
      N = MaxCode;
      if (N >= Pos)
      {
        N++;
        do
        {
          OutCounter = CurrLength;
          CurrLength = Tree.Data[Pos + 1].Len;
          PrevLenth = PrevLenth + 1;
          if ( PrevLenth >= MaxRepeat || OutCounter != CurrLength )
          {
            if ( PrevLenth < MinRepeat )
            {
              do
              {
                SendBits( FBLTreeDesc.DynamicTree.Data[OutCounter].Freq, FBLTreeDesc.DynamicTree.Data[OutCounter].Len );
                PrevLenth--;
              }
              while ( PrevLenth != 0 );
            }
            else if ( OutCounter != 0 )
            {
              if ( OutCounter != LastOutLength )
              {
                SendBits( FBLTreeDesc.DynamicTree.Data[OutCounter].Freq, FBLTreeDesc.DynamicTree.Data[OutCounter].Len );
                PrevLenth = PrevLenth - 1;
              }

              SendBits( FBLTreeDesc.DynamicTree.Data[16].Freq, FBLTreeDesc.DynamicTree.Data[16].Len );

              // Code 16 repeats the previous length 3 to 6 times, sent as count - 3 in 2 bits.
              SendBits( ( PrevLenth - 3), 2);
            }
            else if ( PrevLenth <= 10 )
            {
              SendBits( FBLTreeDesc.DynamicTree.Data[17].Freq, FBLTreeDesc.DynamicTree.Data[17].Len );

              // Code 17 stands for 3 to 10 zeros, sent as count - 3 in 3 bits.
              SendBits( ( PrevLenth - 3), 3);
            }
            else
            {
              SendBits( FBLTreeDesc.DynamicTree.Data[18].Freq, FBLTreeDesc.DynamicTree.Data[18].Len );

              // Code 18 stands for 11 to 138 zeros, sent as count - 11 in 7 bits.
              SendBits( ( PrevLenth - 11), 7);
            }

            PrevLenth = 0;
            LastOutLength = OutCounter;
            if ( CurrLength == 0 )
            {
              MaxRepeat = 138;
              MinRepeat = 3;
            }
            else if ( OutCounter == CurrLength )
            {
              MaxRepeat = 6;
              MinRepeat = 3;
            }
            else
            {
              MaxRepeat = 7;
              MinRepeat = 4;
            }
          }
          Pos++;
        }
        while ( Pos != N );
      }
    }
    /// <summary>
    /// Counts both trees' run-length symbols, builds the bit-length tree, and returns the BL_ORDER
    /// position of the last code with a nonzero length, scanning down from 18. FOptLength gains 3
    /// bits per transmitted length plus 5 + 5 + 4 for the three counts. Example: position 15 adds 3
    /// * 16 + 14 = 62 bits.
    /// </summary>
    internal System.Int32 BuildDynamicBLTree ( )
    {
      ScanTree( FLTreeDesc.DynamicTree, FLTreeDesc.MaxCode );
      ScanTree( FDTreeDesc.DynamicTree, FDTreeDesc.MaxCode );

      BuildTree( FBLTreeDesc );

      Int32 Pos = 18;
      do
      {
        if ( FBLTreeDesc.DynamicTree.Data[(int)Units.edbcompressmgr.BL_ORDER[Pos]].Len != 0 )
        {
          break;
        }
        Pos--;
      }
      while ( Pos != 2 );

      FOptLength = FOptLength + (uint)( 3 * ( Pos + 1 ) + 5 + 5 + 4 );

      Int32 BLCodesCount = Pos;
      return BLCodesCount;
    }
    /// <summary>
    /// Writes a dynamic block header: literal/length count - 257 and distance count - 1 in 5 bits
    /// each, and bit-length count - 4 in 4 bits. Then come 3-bit lengths in BL_ORDER and both
    /// trees. Example: MaxCode 285 gives LCodes 286, sent as 29.
    /// </summary>
    internal void SendAllTrees ( System.Int32 LCodes, System.Int32 DCodes, System.Int32 BLCodes )
    {
      SendBits( (LCodes - 257), 5 );

      SendBits( (DCodes - 1), 5 );

      SendBits( (BLCodes - 4), 4 );

      Int32 Pos = 0;
      Int32 Z = BLCodes - 1;
      if (Z >= Pos)
      {
        Z++;
        do
        {
          SendBits( FBLTreeDesc.DynamicTree.Data[(int)Units.edbcompressmgr.BL_ORDER[Pos]].Len, 3);
          Pos++;
        }
        while ( Pos != Z );
      }

      SendTree( FLTreeDesc.DynamicTree, ( LCodes - 1 ) );

      SendTree( FDTreeDesc.DynamicTree, ( DCodes - 1 ) );
    }
    /// <summary>
    /// Writes the bits left in FBiBuffer padded with zeros to a byte boundary: two bytes for more
    /// than 8 valid bits, one for 1 to 8, none for 0; then empties the buffer.
    /// </summary>
    internal void BiWindup ( )
    {
      if ( FBiValid > 8 )
		{

        FPendingBuffer.AsBytes[FPending]
           = (Byte)(FBiBuffer & 0xFF);
        FPending++;
        FPendingBuffer.AsBytes[FPending]
           = (byte)(FBiBuffer >> 8);
        FPending++;

		}
      else if ( FBiValid > 0 )
      {

       FPendingBuffer.AsBytes[FPending]
         = (byte)FBiBuffer;
        FPending++;

      }

      FBiBuffer = 0;
      FBiValid = 0;
    }
    /// <summary>
    /// Appends a stored block body on a byte boundary. With Header set, the length and its one's
    /// complement go out as little-endian 16-bit values, then Buffer's bytes are copied. Example:
    /// Length 5 writes 05 00 FA FF.
    /// </summary>
    internal void CopyBlock ( Byte[] Buffer, System.UInt32 Start, System.UInt32 Length, System.Boolean Header )
    {
      BiWindup();
      FLastEOBLen = 8;
      if ( Header )
      {

        FPendingBuffer.AsBytes[FPending]
           = (byte)(Length & 0xFF);
        FPending++;
        FPendingBuffer.AsBytes[FPending]
           = (byte)((UInt16)(Length) >> 8);
        FPending++;

        FPendingBuffer.AsBytes[FPending]
           = (Byte)(( ~Length ) & 0xFF);
        FPending++;
        FPendingBuffer.AsBytes[FPending]
           = (byte)((UInt16)( ~Length ) >> 8);
        FPending++;
      }

      FPendingBuffer.CopyBytes ( FPending, Buffer, (Int32)Start, (Int32)Length );
      FPending = FPending + (int)Length;
    }
    /// <summary>
    /// Sends the 3-bit stored-block header, type 0 with the last-block flag in the low bit, then
    /// the raw bytes. The length estimate rounds the bits after the header up to a byte, then adds
    /// (length + 4) bytes as bits, since addition binds before the shift. Example: 13 bits so far
    /// give 16, and 100 stored bytes add 832.
    /// </summary>
    internal void StoredBlock ( Byte[] Buffer, System.UInt32 StoredStart, System.UInt32 StoredLength, System.Boolean Eof )
    {
      SendBits(0 + ( Eof ? 1 : 0), 3);
      FCompressedLength = ( ( FCompressedLength + 3 + 7 ) & 0xFFFFFFF8 ) ;
      FCompressedLength += StoredLength + 4 << 3;
      CopyBlock(Buffer, StoredStart, StoredLength, true);
    }
    /// <summary>
    /// Replays Tally's symbols. A zero distance means a literal byte; otherwise the byte is match
    /// length - 3. A match sends symbol 257 + LENGTH_CODE entry with extra bits above BASE_LENGTH,
    /// then the distance symbol from DIST_CODE with extra bits above BASE_DIST. Each tree entry's
    /// Freq and Len give the code and its bit count. Every block ends with symbol 256, whose length
    /// goes to FLastEOBLen.
    /// </summary>
    internal void CompressBlock ( TEDBTree LTree, TEDBTree DTree )
    {
      UInt32 Extra;
      UInt32 DistCode = 0;
      if ( FLastLit != 0 )
      {
        do
        {
          UInt32 Dist = FPendingBuffer [ (int)(FDBufferPos + DistCode) ];
          Int32 MFC = FPendingBuffer.AsBytes [ (int)(FLBufferPos + DistCode) ];
          DistCode++;
          if ( Dist == 0 )
          {
            SendBits(LTree.Data[MFC].Freq, LTree.Data[MFC].Len);
          }
          else
          {

            Extra = Units.edbcompressmgr.LENGTH_CODE[MFC];
            SendBits(LTree.Data[(int)Extra + 256 + 1].Freq, LTree.Data[(int)Extra + 256 + 1].Len);

            Int32 ExtraLengthBits = Units.edbcompressmgr.EXTRA_L_BITS[(int)Extra];
            if ( ExtraLengthBits != 0 )
            {
              MFC = MFC - Units.edbcompressmgr.BASE_LENGTH[(int)Extra];
              SendBits(MFC, ExtraLengthBits );
            }

            Dist = Dist - 1;

            // DIST_CODE is indexed by distance - 1 directly below 256, and by 256 + (distance - 1)
            // >> 7 above. Example: distance 1000 looks up 256 + 999 >> 7 = 263.
            if (Dist < 256 )
            {
              Extra = Units.edbcompressmgr.DIST_CODE[(int)Dist];
            }
            else
            {
              Extra = Units.edbcompressmgr.DIST_CODE[256 + (int)( Dist >> 7 )];
            }

            SendBits(DTree.Data[(int)Extra].Freq, DTree.Data[(int)Extra].Len);

            ExtraLengthBits = Units.edbcompressmgr.EXTRA_D_BITS[(int)Extra];
            if ( ExtraLengthBits != 0)
            {
              Dist = Dist - (UInt32)Units.edbcompressmgr.BASE_DIST[(int)Extra];
              SendBits((Int32)Dist,ExtraLengthBits);
            }
          }
        }
        while ( DistCode < FLastLit );
      }

      SendBits(LTree.Data[256].Freq, LTree.Data[256].Len);
      FLastEOBLen = LTree.Data[256].Len;
    }
    /// <summary>
    /// Ends the current block with whichever of stored, static-tree or dynamic-tree coding the
    /// estimates make smallest. It then resets the block counts and returns the total compressed
    /// bytes so far, FCompressedLength / 8. Bit estimates become bytes after adding the 3 header
    /// bits and rounding up.
    /// </summary>
    internal System.UInt32 FlushBlock ( Byte[] Buffer, System.Int32 StoreStart, System.UInt32 StoredLength, System.Boolean Eof )
    {
      UInt32 OptLength, StaticLength;

      Int32 MaxBlockIndex = 0;

      if ( FCompressionLevel > 0 )
      {
        if ( FDataType == 2)
        {
          SetDataType();
        }

        BuildTree(FLTreeDesc);

        BuildTree(FDTreeDesc);

        MaxBlockIndex = BuildDynamicBLTree();

        // Example: 8000 dynamic bits give (8000 + 10) >> 3 = 1001 bytes; 9000 static bits give
        // 1126, so the dynamic figure stays as the optimum.
        OptLength = ( FOptLength + 3 + 7 ) >> 3;
        StaticLength = ( FStaticLength + 3 + 7 ) >> 3;
        if ( StaticLength <= OptLength )
        {
          OptLength = StaticLength;
        }
      }
      else
      {
        // Level 0 builds no trees; both estimates are set one byte above the stored size, so the
        // stored branch wins whenever the start is still in the window.
        StaticLength = StoredLength + 5;
        OptLength = StaticLength;
      }

      // A stored block is used only when it is no larger than the best estimate and its start
      // index is not negative, meaning its bytes are still in the window.
      if ( StoredLength + 4 <= OptLength && StoreStart >= 0 )
      {
        StoredBlock(Buffer, (UInt32)StoreStart, StoredLength, Eof);
      }
      else if ( StaticLength == OptLength )
      {

        // Type bits go out after the last-block flag, least significant first: 2 + flag selects
        // static trees and 4 + flag dynamic trees.
        SendBits(2 + ( Eof ? 1 : 0), 3);

        CompressBlock(Units.edbcompressmgr.StaticLTreeDesc.Tree, Units.edbcompressmgr.StaticDTreeDesc.Tree);
        FCompressedLength += 3 + FStaticLength;
      }
      else
      {

        SendBits((4 + ( Eof ? 1 : 0)), 3);

        SendAllTrees( FLTreeDesc.MaxCode + 1, FDTreeDesc.MaxCode + 1, MaxBlockIndex + 1);

        CompressBlock( FLTreeDesc.DynamicTree, FDTreeDesc.DynamicTree );
        FCompressedLength += 3 + FOptLength;
      }

      InitBlock();

      // The final block is padded to a byte so PutShortMSB can append the trailer; the 7 added
      // bits allow for the most padding the estimate can need.
      if ( Eof )
      {
        BiWindup();
        FCompressedLength += 7;
      }

      UInt32 Z = FCompressedLength >> 3;
      return Z;
    }
    /// <summary>
    /// Records a literal (Dist 0, LC the byte) or a match (Dist the distance, LC length - 3) in the
    /// symbol buffers and the tree frequencies. Returns true when one slot is left, telling the
    /// caller to flush. Example: with 16384 slots it returns true after the 16383rd symbol.
    /// </summary>
    internal System.Boolean Tally ( System.UInt32 Dist, System.UInt32 LC )
    {

      FPendingBuffer[(int)(FDBufferPos + FLastLit)] = (UInt16)Dist;

      FPendingBuffer.AsBytes[(int)(FLBufferPos + FLastLit)]
               = (byte)LC;
      FLastLit = FLastLit + 1;

      UInt32 DistCode;
      if ( Dist == 0 )
      {
        FLTreeDesc.DynamicTree.Data[(int)LC].Freq = (UInt16)(FLTreeDesc.DynamicTree.Data[(int)LC].Freq + 1);
      }
      else
      {
        FMatches++;

        Dist = Dist - 1;

        if ( Dist < (uint)256 )
        {
          DistCode = Units.edbcompressmgr.DIST_CODE[(int)Dist];
        }
        else
        {
          DistCode = Units.edbcompressmgr.DIST_CODE[256 + (int)( Dist >> 7)];
        }

        // Length symbols start at 257, just above end-of-block 256; distances use the same
        // DIST_CODE mapping as CompressBlock.
        FLTreeDesc.DynamicTree.Data[Units.edbcompressmgr.LENGTH_CODE[(int)LC] + 256 + 1].Freq = (UInt16)(FLTreeDesc.DynamicTree.Data[Units.edbcompressmgr.LENGTH_CODE[(int)LC] + 256 + 1].Freq + 1);
        FDTreeDesc.DynamicTree.Data[(int)DistCode].Freq = (UInt16)(FDTreeDesc.DynamicTree.Data[(int)DistCode].Freq + 1);
      }

      Boolean Result = FLastLit == FLitBufferSize - 1;
      return Result;
    }
    /// <summary>
    /// Flushes the bytes from FBlockStart up to FStringStart as one block, starts the next block at
    /// FStringStart, and hands finished bytes to the output. The int cast keeps a negative block
    /// start, for which FlushBlock refuses a stored block.
    /// </summary>
    internal void FlushBlockOnly ( System.Boolean Eof )
    {

      FlushBlock( FWindow, FBlockStart, (uint)((int)(FStringStart - FBlockStart)), Eof );

      FBlockStart = (int)FStringStart;

      FlushPending( );

    }
    /// <summary>
    /// Follows the hash chain from CurrentMatch for the longest string equal to the one at
    /// FStringStart, up to 258 bytes; FMatchStart receives the best start. The search ends when the
    /// chain passes Limit or after FMaxChainLength candidates, a quarter of that if FPrevLength
    /// reached FGoodMatch. It also ends on a match of FNiceMatch, capped at the lookahead. Only
    /// matches longer than FPrevLength replace the best, and the result is capped at FLookAhead.
    /// </summary>
    internal System.UInt32 LongestMatch ( System.UInt32 CurrentMatch )
    {
      UInt32 ChainLength = FMaxChainLength;
      Int32 CurMatch;
      UInt32 Scan = FStringStart;
      Int32 Len = (int)FPrevLength;
      UInt32 NewMathLength;
      Int32 Nice = FNiceMatch;
      UInt32 Limit;
      // Candidates must be within the window size minus 262 behind FStringStart. Example: size
      // 32768 and FStringStart 40000 give Limit 40000 - 32506 = 7494.
      if (FStringStart > (FWindowBitsSize - 262))
      {
        Limit = FStringStart - (FWindowBitsSize - 262);
      }
      else
      {
        Limit = 0;
      }

      UInt32 CurrScan = FStringStart + 258;

      // The last two bytes of the current best length are cached; a candidate that differs there
      // cannot be longer, so it is dropped before a full compare.
      byte WindowLen2Byte = FWindow[Scan + ( Len - 1 )];

      byte WindowLenByte = FWindow[Scan + Len];

      if (FPrevLength >= FGoodMatch)
      {
        ChainLength >>= 2;
      }

      if (Nice > FLookAhead)
      {
        Nice = (int)FLookAhead;
      }

      do
      {
        CurMatch = (int)CurrentMatch;
        if ( FWindow[CurMatch + Len] != WindowLenByte
          || FWindow[CurMatch + ( Len - 1 )] != WindowLen2Byte
          || FWindow[CurMatch] != FWindow[Scan])
        {
          CurrentMatch = FPrev[(int)( CurrentMatch & FWindowBitMask )];
        }
        else
        {
          CurMatch += 1;
          // The third byte is not compared: with the first two equal, the shared hash value, whose
          // masked bits include all eight bits of the third byte, forces it to match too.
          if ( FWindow[CurMatch] == FWindow[Scan + 1])
          {
            Scan = Scan + 2;
            CurMatch += 1;

            // Comparison unrolled eight bytes per pass; it stops at the first difference or at
            // CurrScan, 258 bytes past FStringStart.
            do
            {
              Scan++; CurMatch += 1;
              if ( FWindow[Scan] != FWindow[CurMatch] )
                break;

              Scan++; CurMatch += 1;
              if ( FWindow[Scan] != FWindow[CurMatch] )
                break;

              Scan++; CurMatch += 1;
              if ( FWindow[Scan] != FWindow[CurMatch] )
                break;

              Scan++; CurMatch += 1;
              if ( FWindow[Scan] != FWindow[CurMatch] )
                break;

              Scan++; CurMatch += 1;
              if ( FWindow[Scan] != FWindow[CurMatch] )
                break;

              Scan++; CurMatch += 1;
              if ( FWindow[Scan] != FWindow[CurMatch] )
                break;

              Scan++; CurMatch += 1;
              if ( FWindow[Scan] != FWindow[CurMatch] )
                break;

              Scan++; CurMatch += 1;
            }
            while ( FWindow[Scan] == FWindow[CurMatch] && Scan < CurrScan );

            // The length is how far Scan got toward CurrScan, and Scan is then reset to
            // FStringStart for the next candidate. Example: stopping 250 short of CurrScan gives
            // 8.
            NewMathLength = (uint)(258 - (CurrScan - Scan));
            Scan = CurrScan;
            Scan = Scan - 258;
            if ( NewMathLength > Len )
            {
              FMatchStart = CurrentMatch;
              Len = (int)NewMathLength;
              // A match of Nice bytes is long enough to end the search at once.
              if ( NewMathLength >= Nice )
              {
                break;
              }

              WindowLen2Byte = FWindow[Scan + ( Len - 1 )];

              WindowLenByte = FWindow[Scan + Len];
            }
          }

          CurrentMatch = FPrev[(int)( CurrentMatch & FWindowBitMask )];
        }
        ChainLength--;
      }
      while (CurrentMatch > Limit && ChainLength != 0);

      UInt32 Result;
      if ( (uint)Len <= FLookAhead )
      {
        Result = (uint)Len;
      }
      else
      {
        Result = FLookAhead;
      }

      return Result;
    }
    /// <summary>
    /// Copies input into stored blocks without searching for matches. The whole lookahead joins the
    /// block at once. A block is cut when it passes MaxBlockSize, with the excess returned to the
    /// lookahead, or when it spans the window size minus 262. In that second case it is written
    /// before FillWindow slides its bytes away. MaxBlockSize is 65535 or the pending buffer size
    /// minus 5, whichever is less: 65531 with the 65536-byte buffer of memory level 8.
    /// </summary>
    internal void DeflateStored ( )
    {
      UInt32 BlockLength;

      UInt32 MaxBlockSize = 65535;

      if ( MaxBlockSize > (UInt32)(FPendingBuffer.Size - 5) )
      {
        MaxBlockSize = (UInt32)(FPendingBuffer.Size - 5);
      }

      do
      {
        if (FLookAhead <= 1)
        {

          FillWindow( );
          if (FLookAhead == 0)
          {
            break;
          }
        }

        FStringStart = FStringStart + FLookAhead;
        FLookAhead = 0;

        BlockLength = (uint)FBlockStart + MaxBlockSize;
        Boolean BlockDone = FStringStart == 0 || FStringStart >= BlockLength;

        if ( BlockDone)
        {
          FLookAhead = FStringStart - BlockLength;
          FStringStart = BlockLength;

          FlushBlockOnly(false);
        }

        if ( (uint)((int)FStringStart - FBlockStart) >= (FWindowBitsSize - 262))
        {

          FlushBlockOnly(false);
        }
      }
      while (true);

      FlushBlockOnly(true);
    }
    /// <summary>
    /// Greedy matching: each position is hashed, and a match of at least 3 bytes against the chain
    /// head is taken at once. Strings inside a match no longer than FMaxLazyMatch are all inserted
    /// into the chains. Longer matches are skipped whole, and the hash is reseeded from the two
    /// bytes after them. Blocks are flushed whenever Tally reports a full buffer, and at end of
    /// input.
    /// </summary>
    internal void DeflateFast ( )
    {
      Boolean Flush;

      UInt32 HashHead = 0;

      for (;;)
      {
        if (FLookAhead < 262)
        {

          FillWindow( );
          if (FLookAhead == 0)
          {
            break;
          }
        }

        if ( FLookAhead >= 3)
        {

          InsertString( ref HashHead );
        }

        // A head of 0 means no earlier string with this hash, and a candidate more than the window
        // size minus 262 back is out of reach. FStrategy 2 skips the search, so only literals are
        // produced.
        if ( HashHead != 0
        && FStringStart - HashHead <= FWindowBitsSize - 262
          )
        {

          if (FStrategy != 2)
          {

            FMatchLength = LongestMatch( HashHead );
          }
        }

        if ( FMatchLength >= 3)
        {

          Flush = Tally(( FStringStart - FMatchStart ), (FMatchLength - 3) );

          FLookAhead = FLookAhead - FMatchLength;
          if ( FMatchLength <= FMaxLazyMatch && FLookAhead >= 3)
          {
            // The current string is already hashed, so the remaining FMatchLength - 1 positions
            // are inserted one at a time and FStringStart ends just past the match.
            FMatchLength = FMatchLength - 1;
            do
            {
              FStringStart = FStringStart + 1;

              InsertString( ref HashHead );

              FMatchLength = FMatchLength - 1;
            }
            while (FMatchLength != 0);
            FStringStart = FStringStart + 1;
          }
          else
          {
            FStringStart = FStringStart + FMatchLength;
            FMatchLength = 0;
            FInsertHead = FWindow[(int)FStringStart];

            FInsertHead = (FInsertHead << (int)FHashShift
                   ^ FWindow[(int)FStringStart + 1]) & FHashMask;

          }
        }
        else
        {

          Flush = Tally(0, FWindow[(int)FStringStart]);
          FLookAhead = FLookAhead - 1;
          FStringStart = FStringStart + 1;
        }
        if (Flush)
        {
          FlushBlockOnly(false);
        }
      }
      FlushBlockOnly(true);
    }
    /// <summary>
    /// Lazy matching: a match is held back one position to see whether the next position gives a
    /// longer one. FPrevLength and FPrevMatch keep the held match, and FMatchAvailable says the
    /// previous byte is still unsent. If the new match is not longer, the held match is tallied.
    /// Otherwise the previous byte goes out as a literal and the new match is held in turn.
    /// </summary>
    internal void DeflateSlow ( )
    {
      UInt32 MaxInsert;

      Boolean Flush;

      UInt32 HashHead = 0;

      for (;;)
      {
        if (FLookAhead < 262)
        {

          FillWindow( );
          if (FLookAhead == 0)
          {
            break;
          }
        }

        if ( FLookAhead >= 3)
        {

          InsertString( ref HashHead );
        }

        FPrevLength = FMatchLength;
        FPrevMatch = FMatchStart;
        FMatchLength = 2;

        // No search once the held match already reaches FMaxLazyMatch.
        if ( HashHead != 0
        && FPrevLength < FMaxLazyMatch
        && FStringStart - HashHead <= FWindowBitsSize - 262)
        {

          if (FStrategy != 2)
          {

            FMatchLength = LongestMatch( HashHead );
          }

          // Weak matches are dropped: under FStrategy 1 any match of up to 5 bytes, otherwise a
          // 3-byte match more than 4096 bytes back.
          if ( FMatchLength <= 5
             && ( FStrategy == 1
               || FMatchLength == 3
               && FStringStart - FMatchStart > 4096))
          {

            FMatchLength = 2;
          }
        }

        // Example: a held 5-byte match and a new match of 4 emit the held one with length code 2.
        // FStringStart, already one past the match start, moves 4 more positions. Strings are
        // inserted only up to MaxInsert, three bytes before the end of the lookahead.
        if ( FPrevLength >= 3 && FMatchLength <= FPrevLength )
        {

          MaxInsert = FStringStart + FLookAhead - 3;

          Flush = Tally((FStringStart - 1 - FPrevMatch),
            ( FPrevLength - 3) );

          FLookAhead = FLookAhead - ( FPrevLength - 1);
          FPrevLength = FPrevLength - 2;
          do
          {
            FStringStart = FStringStart + 1;
            if (FStringStart <= MaxInsert)
            {
  
              InsertString( ref HashHead );
            }
            FPrevLength = FPrevLength - 1;
          }
          while (FPrevLength != 0);
          FMatchAvailable = false;
          FMatchLength = 2;
          FStringStart = FStringStart + 1;
          if (Flush)
          {
            FlushBlockOnly(false);
          }
        }
        else if (FMatchAvailable)
        {
          // The byte before FStringStart was held as a possible match start; the new match beat
          // it, so it is emitted as a literal.
          Flush = Tally(0, FWindow[(int)FStringStart - 1]);
          if (Flush)
          {
            FlushBlockOnly(false);
          }
          FStringStart = FStringStart + 1;
          FLookAhead = FLookAhead - 1;
        }
        else
        {
          // Nothing held yet: this position is held and compared against the next one.
          FMatchAvailable = true;
          FStringStart = FStringStart + 1;
          FLookAhead = FLookAhead - 1;
        }
      }
      // A byte still held at end of input is emitted as a literal before the final block.
      if (FMatchAvailable)
      {
        Tally(0, FWindow[(int)FStringStart - 1]);
        FMatchAvailable = false;
      }
      FlushBlockOnly(true);
    }
    /// <summary>
    /// Builds a multi-level lookup table for the Huffman code given by N lengths from B[BOffset],
    /// writing entries into FCurInflateTree.Data from index HN. T returns the first-level table
    /// start. M holds the requested first-level bits on entry and the bits used on exit. HN
    /// advances past the entries used, and V is scratch for symbols sorted by length. Symbols below
    /// S carry their own value; from S up, base and extra-bit count come from D and E at symbol -
    /// S.
    /// </summary>
    internal void BuildTable ( UInt32[] B, System.UInt32 BOffset, System.UInt32 N, System.UInt32 S, [In] UInt32[] D, [In] UInt32[] E, ref System.UInt32 T, ref System.UInt32 M, ref System.UInt32 HN, ref UInt32[] V )
    {
      UInt32 Temp, TableSize, FillStep, Remaining, Code, Mask, ValueIndex, TableBase, CountIndex, LoopEnd;
      Int32 BitsBefore, MaxLength, Level, CurrentLength, TableBits, DummyCodes;
      TEDBInflateTreeItem R1 = default(TEDBInflateTreeItem);

      UInt32[] BitCounts = new UInt32[16];
      Units.edbcommon.ClearLongWords ( ref BitCounts, 0, 16 );

      UInt32[] TableStack = new UInt32[15];

      UInt32[] Offsets = new UInt32[16];

      LoopEnd = N - 1;
      Code = 0;
      if (LoopEnd >= Code)
      {
        LoopEnd++;
        do
        {
          BitCounts[(int)B[(int)(BOffset + Code)]]++;
          Code++;
        }
        while (Code != LoopEnd);
      }

      // All lengths zero is an empty code, returned as table start 0 with 0 bits.
      if (BitCounts[0] == N)
      {
        T = 0;
        M = 0;
      }
      else
      {
        // The first-level width is clamped into the range of lengths in use. Example: a request of
        // 9 with lengths 3 to 7 uses 7.
        TableBits = (int)M;
        Temp = 1;
        do
        {
          if ( BitCounts[(int)Temp] != 0 )
            break;
          Temp++;
        }
        while (Temp != 16);

        CurrentLength = (int)Temp;
        if ((UInt32)TableBits < Temp)
          TableBits = (int)Temp;

        Code = 15;
        do
        {
          if ( BitCounts[(int)Code] != 0 )
            break;
          Code--;
        }
        while (Code != 0);

        MaxLength = (int)Code;
        if ((UInt32)TableBits > Code)
          TableBits = (int)Code;
        M = (uint)TableBits;

        // Counts unused codes, starting from 2 to the shortest length and doubling per length
        // after subtracting that length's codes; a negative count means too many codes. Example:
        // three codes of length 1 give 2 - 3 = -1, a data error.
        DummyCodes = 1 << (int)Temp;
        if (Temp < Code)
        {
          do
          {
            DummyCodes -= (int)BitCounts[(int)Temp];
            if (DummyCodes < 0)
            {
              DecompressError("Data error");
            }
            Temp++;
            DummyCodes <<= 1;
          }
          while (Temp < Code);
        }

        DummyCodes -= (int)BitCounts[(int)Code];
        if (DummyCodes < 0)
        {
          DecompressError("Data error");
        }
        // Leftover codes are counted at the longest length; the entries they fill decode as
        // invalid, because ValueIndex runs past N for them.
        BitCounts[(int)Code] += (uint)DummyCodes;

        // Offsets[len] becomes the index in V where symbols of that length begin.
        Offsets[1] = 0;
        Temp = 0;
        ValueIndex = 1;
        CountIndex = 2;
        Code--;
        if (Code > 0)
        {
          do
          {
            Temp += BitCounts[(int)ValueIndex];
            Offsets[(int)CountIndex] = Temp;
            ValueIndex++;
            CountIndex++;
            Code--;
          }
          while (Code > 0);
        }

        // Symbols are placed into V sorted by length, in symbol order within each length, which is
        // canonical code order.
        LoopEnd = N - 1;
        Code = 0;
        if (LoopEnd >= Code)
        {
          LoopEnd++;
          do
          {
            Temp = B[(int)(BOffset + Code)];
            if (Temp != 0)
            {
              V[(int)Offsets[(int)Temp]] = Code;
              Offsets[(int)Temp]++;
            }
            Code++;
          }
          while (Code != LoopEnd);
        }

        // N now counts only symbols with nonzero length, so ValueIndex reaching it marks a filler
        // entry.
        N = Offsets[MaxLength];
        Code = 0;
        Offsets[0] = 0;
        ValueIndex = 0;
        Level = -1;
        BitsBefore = -TableBits;
        TableStack[0] = 0;
        TableBase = 0;
        TableSize = 0;

        if (CurrentLength <= MaxLength)
        {
          do
          {
            Remaining = BitCounts[CurrentLength];
            if (Remaining != 0)
            {
              do
              {
                Remaining--;
                // A code longer than the current levels cover opens a sub-table. Its width starts
                // at the bits this code needs beyond the level and grows while longer codes still
                // need room, up to TableBits. Sub-tables are carved from the shared array, with
                // more than 1440 entries in all an error. The parent links each one with an entry
                // whose Exop is the sub-table's width and whose Base is its offset from that
                // entry.
                while (CurrentLength > BitsBefore + TableBits)
                {
                  Level++;
                  BitsBefore += TableBits;
                  TableSize = (uint)(MaxLength - BitsBefore);
                  if (TableSize > (uint)TableBits)
                  {
                    TableSize = (uint)TableBits;
                  }
                  Temp = (uint)(CurrentLength - BitsBefore);
                  FillStep = 1u << (int)Temp;
                  if (FillStep > Remaining + 1)
                  {
                    FillStep -= Remaining + 1;
                    CountIndex = (uint)CurrentLength;
                    if (Temp < TableSize)
                    {
                      Temp++;
                      if (Temp < TableSize)
                      {
                        do
                        {
                          FillStep <<= 1;
                          CountIndex++;
                          if (FillStep <= BitCounts[(int)CountIndex])
                            break;
                          FillStep -= BitCounts[(int)CountIndex];
                          Temp++;
                        }
                        while (Temp < TableSize);
                      }
                    }
                  }

                  TableSize = 1u << (int)Temp;
                  if (HN + TableSize > 1440)
                  {
                    DecompressError("Memory error");
                  }

                  TableBase = HN;
                  TableStack[Level] = TableBase;
                  HN = HN + TableSize;

                  if (Level != 0)
                  {
                    Offsets[Level] = Code;
                    R1.Bits = (Byte)TableBits;
                    R1.Exop = (Byte)Temp;
                    Temp = Code >> (BitsBefore - TableBits);
                    R1.Base = TableBase - TableStack[Level - 1] - Temp;
                    FCurInflateTree.Data[(int)(TableStack[Level - 1] + Temp)] = R1;
                  }
                  else
                  {
                    T = TableBase;
                  }
                }

                // Entry encoding read by InflateCodes and InflateFast: Exop 0 is a literal with
                // the value in Base, and 96 is end of block. 16 + 64 + extra is a length or
                // distance whose base comes from D, with extra bits in the low four bits of Exop.
                // 192 marks an invalid code, and a value without bit 64 links a sub-table. Bits is
                // what this level consumes.
                R1.Bits = (Byte)(CurrentLength - BitsBefore);

                if (ValueIndex >= N)
                {
                  R1.Exop = 192;
                }
                else if (V[(int)ValueIndex] < S)
                {
                  if (V[(int)ValueIndex] < 256u)
                  {
                    R1.Exop = 0;
                  }
                  else
                  {
                    R1.Exop = 96;
                  }
                  R1.Base = V[(int)ValueIndex];
                  ValueIndex++;
                }
                else
                {
                  R1.Exop = (Byte)(E[(int)(V[(int)ValueIndex] - S)] + 16 + 64);
                  R1.Base = D[(int)(V[(int)ValueIndex] - S)];
                  ValueIndex++;
                }

                // A code shorter than the table width fills every entry whose low bits match it,
                // stepping by 2 to the bits used here. Example: a 3-bit code in a 5-bit table
                // fills 4 entries, 8 apart.
                FillStep = 1u << (CurrentLength - BitsBefore);
                Temp = Code >> BitsBefore;
                if (Temp < TableSize)
                {
                  do
                  {
                    FCurInflateTree.Data[(int)(TableBase + Temp)] = R1;
                    Temp += FillStep;
                  }
                  while (Temp < TableSize);
                }

                // Advances Code to the next code of this length in bit-reversed order, as the
                // input supplies codes least significant bit first. Example: with length 3, 011
                // becomes 111.
                Temp = 1u << (CurrentLength - 1);
                for (; (Code & Temp) != 0; Code ^= Temp, Temp >>= 1) { }
                Code ^= Temp;

                // Steps back out of sub-tables that the next code no longer falls into.
                Mask = (1u << BitsBefore) - 1;
                while ((Code & Mask) != Offsets[Level])
                {
                  Level--;
                  BitsBefore -= TableBits;
                  Mask = (1u << BitsBefore) - 1;
                }
              }
              while (Remaining != 0);
            }
            CurrentLength++;
          }
          while (CurrentLength <= MaxLength);
        }

        // An incomplete code is accepted only when the longest length is 1, as with a single code
        // of length 1: 2 - 1 leaves one unused code.
        if (DummyCodes != 0 && MaxLength != 1)
        {
          DecompressError("Buffer error");
        }
      }
    }
    /// <summary>
    /// Builds the decode table for the 19 bit-length codes in FBLens. S is 19, so every entry is a
    /// plain value 0 to 18, which the ibDTree step reads from Base. FTB receives the table start
    /// and FBB the first-level bits; CLens is scratch.
    /// </summary>
    internal void InflateTreesBits ( )
    {
      UInt32 X = 0;

      #region WITH

      UInt32[] CLens = default(UInt32[]);
   
      UInt32[] TmpX = CLens;
      CLens = new UInt32[19];
      UInt32[] CLensCopy = CLens;
      Int32 CopyLength;
      if (TmpX != null)
      {
        if ((CopyLength = TmpX.Length) > 19)
          CopyLength = 19;
        if (CopyLength > 0)
          Array.Copy(TmpX, CLensCopy, CopyLength);
      }
      CLens =  CLensCopy;
      Units.edbcommon.ClearLongWords ( ref CLens, 0, 19 );

      BuildTable(FBLens, 0, 19, 19, Units.edbcompressmgr.CP_LENS, Units.edbcompressmgr.CP_LEXT, ref FTB, ref FBB, ref X, ref CLens );
      #endregion
    }
    /// <summary>
    /// Builds the literal/length table from the first 257 + HLIT lengths in FBLens, then the
    /// distance table from the next 1 + HDIST lengths, both into FInflateTree. X carries the next
    /// free entry from the first call to the second, so the tables do not overlap. Example: HLIT 29
    /// and HDIST 29 use 286 and 30 lengths.
    /// </summary>
    internal void InflateTreesDynamic ( )
    {
      UInt32 X = 0;

      #region WITH

      UInt32[] CLens = default(UInt32[]);
   
      UInt32[] TmpX = CLens;
      CLens = new UInt32[288];
      UInt32[] CLensCopy = CLens;
      Int32 CopyLength;
      if (TmpX != null)
      {
        if ((CopyLength = TmpX.Length) > 288)
          CopyLength = 288;
        if (CopyLength > 0)
          Array.Copy(TmpX, CLensCopy, CopyLength);
      }
      CLens =  CLensCopy;
      Units.edbcommon.ClearLongWords ( ref CLens, 0, 288 );

      BuildTable(FBLens, 0, 257 + ( FTable & 0x1F ), 257, Units.edbcompressmgr.CP_LENS, Units.edbcompressmgr.CP_LEXT, ref FLTree, ref FLBits, ref X, ref CLens);

      BuildTable(FBLens, 257 + ( FTable & 0x1F ), 1 + ( ( FTable >> 5 ) & 0x1F ), 0, Units.edbcompressmgr.CP_DIST, Units.edbcompressmgr.CP_DEXT, ref FDTree, ref FDBits, ref X, ref CLens);
      #endregion
    }
    /// <summary>
    /// Decodes straight from the input while at least 258 bytes of contiguous room and 10 input
    /// bytes remain, so no single code or copy can run out. Bits are topped up to 20 before a
    /// literal/length code and to 15 before a distance code. At exit, bytes read this call whose
    /// bits are still unused go back to the input, and FBitK drops by the same count in bits.
    /// Returns true when an end-of-block code was read.
    /// </summary>
    internal System.Boolean InflateFast ( )
    {
      Boolean Result = false;
      UInt32 Count;
      Int32 Last = FInStream.Available;
      UInt32 NumBytes = 0;
      // Contiguous free room: up to one before FRead when writing behind it, otherwise to FZEnd;
      // the gap of one keeps FRead == FWrite meaning empty. Example: FWrite 100 and FRead 500 give
      // 399.
      if ( FWrite < FRead )
      {
        NumBytes = FRead - FWrite - 1;
      }
			else
			{
				NumBytes = FZEnd - FWrite;
			}


        UInt32 TahiSplit;

        TEDBInflateTreeItem R1;
        UInt32 ExOp;
        UInt32 DIstance;

        do
        {
          while ( FBitK < 20)
          {
            FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
            FBitK += 8;
          }

          TahiSplit = FLTree + ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)FLBits ] );
          R1 = FCurInflateTree.Data[(int)TahiSplit];

          ExOp = R1.Exop;
          if (ExOp == 0)
          {
            FBitB = FBitB >> R1.Bits;
            FBitK -= R1.Bits;

            FWindow[(int)FWrite]= (Byte)R1.Base;
            FWrite = FWrite + 1;
            NumBytes = NumBytes - 1;

            continue;
          }

          while ( true )
          {
            FBitB = FBitB >> R1.Bits;
            FBitK -= R1.Bits;

            // Bit 16 marks a length: Base plus the extra bits read here gives the byte count to
            // copy.
            if ( ( ExOp & 16 ) != 0 )
            {

              ExOp = ExOp & 15;
              Count = R1.Base + ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)ExOp ] );

              FBitB = FBitB >> (int)ExOp;
              FBitK -= ExOp;

              while ( FBitK < 15)
              {
                FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
                FBitK += 8;
              }

              TahiSplit = FDTree + ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)FDBits ] );
              R1 = FCurInflateTree.Data[(int)TahiSplit];

              ExOp = R1.Exop;

              while ( true )
              {
                FBitB = FBitB >> R1.Bits;
                FBitK -= R1.Bits;

                if ( ( ExOp & 16 ) != 0 )
                {
                  ExOp = ExOp & 15;

                  while ( FBitK < ExOp)
                  {
                    FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
                    FBitK += 8;
                  }

                  DIstance = R1.Base
                    + ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)ExOp ] );
                  FBitB = FBitB >> (int)ExOp;
                  FBitK -= ExOp;

                  NumBytes = NumBytes - Count;

                  // When the distance stays inside the window start, two bytes are copied
                  // unconditionally, relying on matches being at least 3 bytes; the loop below
                  // copies the rest. Copying byte by byte also handles sources that overlap the
                  // bytes being written.
                  if ( FWrite >= DIstance )
                  {

                    TahiSplit = FWrite;
                    TahiSplit -= DIstance;
                    FWindow[(int)FWrite]
                             = FWindow[(int)TahiSplit];
                    FWrite = FWrite + 1;
                    TahiSplit = TahiSplit + 1;
                    Count--;
                    FWindow[(int)FWrite]
                             = FWindow[(int)TahiSplit];
                    FWrite = FWrite + 1;
                    TahiSplit = TahiSplit + 1;
                    Count--;
                  }
                  else
                  {
                    // Otherwise the source begins ExOp bytes before FZEnd; that tail is copied
                    // first, then copying continues from index 0. Example: FWrite 10 and distance
                    // 30 with FZEnd 32768 start at 32748 and copy 20 bytes before wrapping.
                    ExOp = DIstance - FWrite;

                    TahiSplit = FZEnd;
                    TahiSplit -= ExOp;

                    if ( Count > ExOp)
                    {
                      Count = Count - ExOp;
                      do
                      {
                        FWindow[(int)FWrite]
                                 = FWindow[(int)TahiSplit];
                        FWrite = FWrite + 1;

                        TahiSplit = TahiSplit + 1;
                        ExOp--;
                      }
                      while ( ExOp != 0);
                      TahiSplit = 0;
                    }
                  }

                  do
                  {
                    FWindow[(int)FWrite] = FWindow[(int)TahiSplit];
                    FWrite = FWrite + 1;

                    TahiSplit = TahiSplit + 1;
                    Count--;
                  }
                  while ( Count != 0);
                  break;
                }
                else if ( ( ExOp & 64 ) == 0)
                {

                  // Without bit 64 the entry links a sub-table: Base plus the next ExOp bits
                  // select the entry there.
                  TahiSplit += R1.Base + ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)ExOp ] );
                  R1 = FCurInflateTree.Data[(int)TahiSplit];
                  ExOp = R1.Exop;

                  continue;
                }
                else
                {

                  DecompressError(
                                      "Invalid distance code");
                }
              }

              break;
            }
            else if ( ( ExOp & 64 ) == 0)
            {

              TahiSplit += R1.Base + ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)ExOp ] );
              R1 = FCurInflateTree.Data[(int)TahiSplit];

              ExOp = R1.Exop;
              if (ExOp == 0)
              {
                FBitB = FBitB >> R1.Bits;
                FBitK -= R1.Bits;

                FWindow[(int)FWrite]
                         = (Byte)R1.Base;
                FWrite = FWrite + 1;
                NumBytes = NumBytes - 1;

                break;
              }
            }
            else if ( ( ExOp & 32 ) != 0)
            {
              // End of block: bytes read this call whose bits are still unused are returned to the
              // input before reporting it.
              NumBytes = (UInt32)(Last - FInStream.Available);
              if ((FBitK >> 3) < NumBytes)
                NumBytes = FBitK >> 3;

              FInStream.Position = FInStream.Position - (int)NumBytes;
              FBitK -= NumBytes << 3;

              Result = true;
              return Result;
            }
            else
            {

              DecompressError(
                                  "Invalid literal/length code");
            }
          }
        }
        while (NumBytes >= 258 && FInStream.Available >= 10);

      NumBytes = (UInt32)(Last - FInStream.Available);
      if ( FBitK >> 3 < NumBytes)
        NumBytes = FBitK >> 3;
      FInStream.Position = FInStream.Position - (int)NumBytes;
      FBitK -= NumBytes << 3;

      return Result;
    }
    /// <summary>
    /// Decodes one block's codes as a state machine that can stop when input or room runs out and
    /// resume at the same step, with every partial value kept in fields. icStart hands off to
    /// InflateFast when room allows. icLen and icDist look up codes, following sub-table links,
    /// while icLenExt and icDistExt add extra bits. icCopy and icLit write to the window, and
    /// icWash returns spare bytes and drains output.
    /// </summary>
    internal void InflateCodes ( )
    {
      UInt32 Infl_E, Jump, NumBytes;

      if ( FWrite < FRead )
      {
        NumBytes = FRead - FWrite - 1;
      }
      else
      {
        NumBytes = FZEnd - FWrite;
      }

      for (;;)
      {
        TEDBInflateTreeItem T1;
        switch (FCodesMode)
        {
          case TEDBInflateCodesMode.icStart:

          if ( NumBytes >= 258 && FInStream.Available >= 10 )
          {

            Boolean EndOfStream = InflateFast();
            if ( FWrite < FRead)
            {
              NumBytes = FRead - FWrite - 1;
            }
            else
            {
              NumBytes = FZEnd - FWrite;
            }

            if ( EndOfStream)
            {
              FCodesMode = TEDBInflateCodesMode.icWash;
              break;
            }
          }

          // Slow path: the next lookup needs FLBits bits from the table at FLTree.
          FNeed = FLBits;

          FTree = FLTree;

          FCodesMode = TEDBInflateCodesMode.icLen;
          break;

          case TEDBInflateCodesMode.icLen:

          Infl_E = FNeed;

          // If input runs out before enough bits are held, output is flushed and the method
          // returns with the mode unchanged, so the next call resumes here.
          while ( FBitK < Infl_E)
          {
            if (FInStream.Available == 0)
            {

              InflateFlush();
              return;
            }

            FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
            FBitK += 8;
          }

          Jump = FTree;
          Jump = Jump + (FBitB & Units.edbcompressmgr.INFLATE_MASK[(int)Infl_E]);

          T1 = FCurInflateTree.Data[(int)Jump];

          FBitB = FBitB >> T1.Bits;
          FBitK -= T1.Bits;

          Infl_E = T1.Exop;

          if ( Infl_E == 0 )
          {
            FLit = T1.Base;

            FCodesMode = TEDBInflateCodesMode.icLit;
          }
          else if ( ( Infl_E & 16 ) != 0 )
          {
            FGet = Infl_E & 15;
            FLen = T1.Base;

            FCodesMode = TEDBInflateCodesMode.icLenExt;
          }
          else if ( ( Infl_E & 64 ) == 0 )
          {
            // Sub-table link: the next lookup needs Infl_E bits from the table at Jump + Base.
            FNeed = Infl_E;
            FTree = Jump + T1.Base;
          }
          else if ( ( Infl_E & 32 ) != 0 )
          {
            FCodesMode = TEDBInflateCodesMode.icWash;
          }
          else
          {

            DecompressError(
                                "Invalid literal/length code");
          }
          break;

          case TEDBInflateCodesMode.icLenExt:

          Infl_E = FGet;

          while ( FBitK < Infl_E)
          {
            if (FInStream.Available == 0)
            {

              InflateFlush();
              return;
            }

            FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
            FBitK += 8;
          }

          FLen
            += ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)Infl_E ] );

          FBitB = FBitB >> (int)Infl_E;
          FBitK -= Infl_E;

          FNeed = FDBits;

          FTree = FDTree;

          FCodesMode = TEDBInflateCodesMode.icDist;
          break;

          case TEDBInflateCodesMode.icDist:

          Infl_E = FNeed;

          while ( FBitK < Infl_E)
          {
            if (FInStream.Available == 0)
            {

              InflateFlush();
              return;
            }

            FBitB = FBitB
              |
              (uint)FInStream.ReadByte()
            << (int)
            FBitK;
            FBitK += 8;
          }

          Jump = FTree;
          Jump = Jump + ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)Infl_E ] );

          T1 = FCurInflateTree.Data[(int)Jump];

          FBitB = FBitB >> T1.Bits;
          FBitK -= T1.Bits;
          Infl_E = T1.Exop;
          if ( ( Infl_E & 16 ) != 0 )
          {
            FGet = Infl_E & 15;
            FDist = T1.Base;

            FCodesMode = TEDBInflateCodesMode.icDistExt;
          }
          else if ( ( Infl_E & 64 ) == 0 )
          {
            FNeed = Infl_E;
            FTree = Jump + T1.Base;
          }
          else
          {

            DecompressError(
                                "Invalid distance code");
          }
          break;

          case TEDBInflateCodesMode.icDistExt:

          Infl_E = FGet;

          while ( FBitK < Infl_E)
          {
            if (FInStream.Available == 0)
            {

              InflateFlush();
              return;
            }

            FBitB = FBitB
              |
              (uint)FInStream.ReadByte()
            << (int)
            FBitK;
            FBitK += 8;
          }

          FDist
               += ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)Infl_E ] );

          FBitB = FBitB >> (int)Infl_E;
          FBitK -= Infl_E;

          FCodesMode = TEDBInflateCodesMode.icCopy;
          break;

          case TEDBInflateCodesMode.icCopy:

          // The source lies FDist behind FWrite, wrapping to the window end when that would fall
          // below 0. Example: FWrite 10, FDist 30 and FZEnd 32768 give 32748.
          Jump = FWrite;

          Jump = Jump - FDist;
          if ( FWrite < FDist)
          {
            Jump = FZEnd;

            Jump = Jump - ( FDist - FWrite );
          }

          while ( FLen != 0)
          {
            if ( NumBytes == 0)
            {
              // FWrite may wrap to 0 only when FRead is not 0, since FWrite == FRead must keep
              // meaning an empty window.
              if ( ( FWrite == FZEnd ) && ( FRead != 0 ) )
              {
                FWrite = 0;

                if ( FWrite < FRead)
                {
                  NumBytes = FRead - FWrite - 1;
                }
                else
                {
                  NumBytes = FZEnd - FWrite;
                }
              }

              // No room even after wrapping: output is flushed to free space. If there is still
              // none, the method returns with FLen bytes still to copy.
              if ( NumBytes == 0)
              {

                InflateFlush();

                if ( FWrite < FRead)
                {
                  NumBytes = FRead - FWrite - 1;
                }
                else
                {
                  NumBytes = FZEnd - FWrite;
                }

                if ( ( FWrite == FZEnd ) && ( FRead != 0 ) )
                {
                  FWrite = 0;

                  if ( FWrite < FRead)
                  {
                    NumBytes = FRead - FWrite - 1;
                  }
                  else
                  {
                    NumBytes = FZEnd - FWrite;
                  }
                }

                if ( NumBytes == 0)
                {

                  InflateFlush();
                  return;
                }
              }
            }

            FWindow[(int)FWrite]
                     = FWindow[(int)Jump];
            FWrite = FWrite + 1;

            Jump = Jump + 1;

            NumBytes = NumBytes - 1;

            // The source wraps at the window end on its own, apart from FWrite.
            if ( Jump == FZEnd)
            {
              Jump = 0;
            }
            FLen = FLen - 1;
          }

          FCodesMode = TEDBInflateCodesMode.icStart;
          break;

          case TEDBInflateCodesMode.icLit:

          if ( NumBytes == 0)
          {

            if ((FWrite == FZEnd) && (FRead != 0))
            {
              FWrite = 0;
              if ( FWrite < FRead)
              {
                NumBytes = FRead - FWrite - 1;
              }
              else
              {
                NumBytes = FZEnd - FWrite;
              }
            }

            if ( NumBytes == 0)
            {

              InflateFlush();
              if ( FWrite < FRead)
              {
                NumBytes = FRead - FWrite - 1;
              }
              else
              {
                NumBytes = FZEnd - FWrite;
              }

              if ( ( FWrite == FZEnd ) && ( FRead != 0 ) )
              {
                FWrite = 0;

                if ( FWrite < FRead)
                {
                  NumBytes = FRead - FWrite - 1;
                }
                else
                {
                  NumBytes = FZEnd - FWrite;
                }
              }

              if ( NumBytes == 0)
              {

                InflateFlush();
                return;
              }
            }
          }

          FWindow[(int)FWrite]
                   = (Byte)FLit;
          FWrite = FWrite + 1;
          NumBytes = NumBytes - 1;

          FCodesMode = TEDBInflateCodesMode.icStart;
          break;

          case TEDBInflateCodesMode.icWash:

            // More than 7 held bits means a whole byte was read past the block; it goes back to
            // the input so what follows starts at the right byte.
            if (FBitK > 7)
            {
              FBitK -= 8;
              FInStream.Position = FInStream.Position - 1;
            }

            InflateFlush();
            if ( FWrite < FRead)
            {
              NumBytes = FRead - FWrite - 1;
            }
            else
            {
              NumBytes = FZEnd - FWrite;
            }

            // If output could not be fully written, the mode stays icWash and the next call
            // finishes draining.
            if (FRead != FWrite)
            {

              InflateFlush();
              return;
            }
            FCodesMode = TEDBInflateCodesMode.icZEnd;
            break;

            case TEDBInflateCodesMode.icZEnd:

            InflateFlush();
            return;

            default:

            DecompressError(
                                "Stream error");
            break;
        }
      }
    }
    /// <summary>
    /// Returns the block decoder to reading a header: drops the length array if a dynamic header
    /// was in progress, clears the bit buffer and window positions, and restarts the checksum.
    /// Inflate therefore saves the checksum before calling this.
    /// </summary>
    internal void InflateBlocksReset ( )
    {
      if ( FBlocksMode == TEDBInflateBlocksMode.ibBTree
        ||
        FBlocksMode == TEDBInflateBlocksMode.ibDTree )
      {
        {
          UInt32[] TmpX = FBLens;

          UInt32[] TmpArr = new UInt32[0];

          UInt32[] TmpXCopy = TmpArr;
          Int32 CopyLength;
          if (TmpX != null)
          {
            if ((CopyLength = TmpX.Length) > 0)
              CopyLength = 0;
            if (CopyLength > 0)
              Array.Copy(TmpX, TmpArr, CopyLength);
          }
          TmpX =  TmpArr;
          FBLens = TmpXCopy;
        }
      }

      FBlocksMode = TEDBInflateBlocksMode.ibZType;

      FBitK = 0;
      FBitB = 0;

      FWrite = 0;
      FRead = 0;

      FAdler.Reset( );
    }
    /// <summary>
    /// Block-level state machine: reads each block's 3-bit header, then copies a stored block,
    /// selects the fixed tables, or reads a dynamic block's lengths and builds its tables before
    /// InflateCodes runs. After the last block it drains output and stops. Like InflateCodes it
    /// returns when input runs out and resumes from FBlocksMode.
    /// </summary>
    internal void InflateBlocks ( )
    {

      UInt32 L, N, W, M, B;
      UInt32 NumBytes;
      UInt32[] TmpX;
      UInt32[] TmpArr;

      if ( FWrite < FRead )
      {
        NumBytes = FRead - FWrite - 1;
      }
      else
      {
        NumBytes = FZEnd - FWrite;
      }

      for (;;)
      {
        TEDBInflateBlocksMode TempMode;
        TempMode = FBlocksMode;
        switch(TempMode)
        {
          case TEDBInflateBlocksMode.ibZType:
          
            while ( FBitK < 3)
            {
              if (FInStream.Available == 0)
              {

                InflateFlush();
                return;
              }

              FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
              FBitK += 8;
            }

            // The low bit is the last-block flag; the next two bits give the type: 0 stored, 1
            // fixed codes, 2 dynamic codes, 3 invalid.
            M = FBitB & 7;
            FLast = ( M & 1 ) != 0;

            switch (M >> 1)
            {
              case 0:

                FBitB = FBitB >> 3;
                FBitK -= 3;

                // Stored data starts on a byte boundary, so the bits left in the partly used byte
                // are dropped.
                M = FBitK & 7;

                FBitB = FBitB >> (int)(M);
                FBitK -= M;

                FBlocksMode = TEDBInflateBlocksMode.ibLens;
                break;

              case 1:

                FCodesMode = TEDBInflateCodesMode.icStart;

                FLBits = 9;
                FDBits = 5;

                // Fixed blocks use the shared prebuilt table: literal/length lookups take 9 bits
                // from index 0, distance lookups 5 bits from index 512.
                FCurInflateTree = Units.edbcompressmgr.FixedInflateTree;
                FLTree = 0;
                FDTree = 512;

                FBitB = FBitB >> 3;
                FBitK -= 3;

                FBlocksMode = TEDBInflateBlocksMode.ibCodes;
                break;

              case 2:

                FBitB = FBitB >> 3;
                FBitK -= 3;

                FCurInflateTree = FInflateTree;
                FBlocksMode = TEDBInflateBlocksMode.ibTable;
                break;

              case 3:

                DecompressError(
                                    "Invalid block type");
                break;
              }
              break;

            case TEDBInflateBlocksMode.ibLens:

            while ( FBitK < 32)
            {
              if (FInStream.Available == 0)
              {

                InflateFlush();
                return;
              }

              FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
              FBitK += 8;
            }

            // The four length bytes hold LEN and then its one's complement NLEN, both
            // little-endian; a mismatch means corrupt input. Example: 05 00 FA FF gives FLeft 5.
            if ( ( ~FBitB >> 16 & 0xFFFF ) != ( FBitB & 0xFFFF ) )
            {

              DecompressError("Invalid stored block lengths");
            }

            FLeft = FBitB & 0xFFFF;

            // After the alignment the buffer held a multiple of 8 bits and was filled to exactly
            // these four bytes, so clearing it loses nothing; the stored data follows in the
            // input.
            FBitK = 0;
            FBitB = 0;

            if ( FLeft != 0)
            {
              FBlocksMode = TEDBInflateBlocksMode.ibStored;
            }
            else
            {
              // A zero-length stored block ends at once: ibDry after the last block, otherwise the
              // next header.
              if ( FLast)
              {
                FBlocksMode = TEDBInflateBlocksMode.ibDry;
              }
              else
              {
                FBlocksMode = TEDBInflateBlocksMode.ibZType;
              }
            }
            break;
            case TEDBInflateBlocksMode.ibStored:

            if (FInStream.Available == 0)
            {

              InflateFlush();
              return;
            }

            if ( NumBytes == 0)
            {

              if ((FWrite == FZEnd) && (FRead != 0))
              {
                FWrite = 0;

                if ( FWrite < FRead)
                {
                  NumBytes = FRead - FWrite - 1;
                }
                else
                {
                  NumBytes = FZEnd - FWrite;
                }
              }

              if ( NumBytes == 0)
              {

                InflateFlush();

                if ( FWrite < FRead)
                {
                  NumBytes = FRead - FWrite - 1;
                }
                else
                {
                  NumBytes = FZEnd - FWrite;
                }

                if ( ( FWrite == FZEnd ) && ( FRead != 0 ) )
                {
                  FWrite = 0;

                  if ( FWrite < FRead)
                  {
                    NumBytes = FRead - FWrite - 1;
                  }
                  else
                  {
                    NumBytes = FZEnd - FWrite;
                  }
                }

                if ( NumBytes == 0)
                {

                  InflateFlush();
                  return;
                }
              }
            }

            // Copies as much stored data as the remaining length, available input and window room
            // allow; the rest continues on later passes.
            W = FLeft;

            if ( W > (uint)FInStream.Available )
              W = (uint)FInStream.Available;
            if ( W > NumBytes )
              W = NumBytes;

            FInStream.Read (ref FWindow,(int)FWrite, (int)W );

          FWrite += W;
          NumBytes -= W;

          FLeft -= W;

          if ( FLeft == 0)
          {
            if ( FLast)
            {
              FBlocksMode = TEDBInflateBlocksMode.ibDry;
            }
            else
            {
              FBlocksMode = TEDBInflateBlocksMode.ibZType;
            }
          }
          break;
          case TEDBInflateBlocksMode.ibTable:

          while ( FBitK < 14)
          {
            if (FInStream.Available == 0)
            {

              InflateFlush();
              return;
            }

            FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
            FBitK += 8;
          }

          // 14 header bits, least significant first: 5 for HLIT, 5 for HDIST, 4 for HCLEN.
          M = FBitB & 0x3FFF;
          FTable = M;

          // Counts above 29 would mean more than 286 literal/length or 30 distance lengths.
          if ((( M & 0x1F )> 29) || (( ( M >> 5 ) & 0x1F )> 29))
          {

            DecompressError("Too many length or distance symbols");
          }

          // Total lengths to read: (257 + HLIT) + (1 + HDIST). FBLens is sized for them, and its
          // first 19 entries serve the bit-length codes first.
          M = (uint)( 258 + ( M & 0x1F ) + ( ( M >> 5 ) & 0x1F ) );

          {
            TmpX = FBLens;

            TmpArr = new UInt32[(int)M];

            UInt32[] TmpXCopy = TmpArr;
            Int32 CopyLength;
            if (TmpX != null)
            {
              if ((CopyLength = TmpX.Length) > M)
                CopyLength = (Int32)M;
              if (CopyLength > 0)
                Array.Copy(TmpX,TmpXCopy,CopyLength);
            }
            TmpX =  TmpArr;
            FBLens = TmpXCopy;
          }

          FBitB = FBitB >> 14;
          FBitK -= 14;

          FIndex = 0;

          FBlocksMode = TEDBInflateBlocksMode.ibBTree;
          break;

          case TEDBInflateBlocksMode.ibBTree:

          // 4 + HCLEN lengths of 3 bits arrive in BORDER order; the rest of the 19 are zero.
          while ( FIndex < 4 + ( FTable >> 10 ) )
          {
            while ( FBitK < 3)
            {
              if (FInStream.Available == 0)
              {

                InflateFlush();
                return;
              }

              FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
              FBitK += 8;
            }

            FBLens [ (int)Units.edbcompressmgr.BORDER[(int)FIndex] ] = FBitB & 7;
            FIndex = FIndex + 1;

            FBitB = FBitB >> 3;
            FBitK -= 3;
          }

          while ( FIndex < 19)
          {
            FBLens [ (int)Units.edbcompressmgr.BORDER[(int)FIndex] ] = 0;
            FIndex = FIndex + 1;
          }

          // Requests a 7-bit first level; BuildTable lowers it to the longest length used, so one
          // lookup per code suffices below.
          FBB = 7;

          InflateTreesBits( );

          FIndex = 0;

          FBlocksMode = TEDBInflateBlocksMode.ibDTree;
          break;

            case TEDBInflateBlocksMode.ibDTree:
            
            while ( FIndex < 258 + ( FTable & 0x1F )
              + ( ( FTable >> 5 ) & 0x1F ) )
            {
              UInt32 H;

              L = FTable;
              if (FIndex >= 258 + ( L & 0x1F ) + ( ( L >> 5 ) & 0x1F ))
              {
                break;
              }

              L = FBB;
              while ( FBitK < L )
              {
                if (FInStream.Available == 0)
                {

                  InflateFlush();
                  return;
                }

                FBitB = FBitB | (uint)FInStream.ReadByte() << (int)FBitK;
                FBitK += 8;
              }

              // The entry's Base is the decoded symbol 0 to 18, and Bits is how many bits it took.
              H = FTB;
              H = H + ( FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)L ] );
              L = FCurInflateTree.Data[(int)H].Bits;
              M = FCurInflateTree.Data[(int)H].Base;

              if ( M < 16)
              {
                FBitB = FBitB >> (int)L;
                FBitK -= L;

                FBLens [ (int)FIndex ] = M;
                FIndex = FIndex + 1;
              }
              else
              {
                // Repeat codes: 16 copies the previous length 3 plus 2 extra bits times, 17 writes
                // 3 plus 3 extra bits zeros, 18 writes 11 plus 7 extra bits zeros. B = M - 14
                // gives 2 for 16 and 3 for 17. Example: 17 with extra bits 5 writes 8 zeros.
                if ( M == 18)
                {
                  B = 7;
                  N = 11;
                }
                else
                {
                  B = M - 14;
                  N = 3;
                }

                while ( FBitK < L + B )
                {
                  if (FInStream.Available == 0)
                  {

                    InflateFlush();
                    return;
                  }

                  FBitB = FBitB
                          |
                          (uint)FInStream.ReadByte()
                    << (int)
                    FBitK;
                  FBitK += 8;
                }

                FBitB = FBitB >> (int)L;
                FBitK -= L;

                N += FBitB & Units.edbcompressmgr.INFLATE_MASK [ (int)B ];
                FBitB = FBitB >> (int)B;
                FBitK -= B;

                B = FIndex;
                L = FTable;

                // A repeat running past the total count, or a 16 with no previous length, drops
                // FBLens and raises an error.
                if (B + N > 258 + ( L & 0x1F )
                  + ( ( L >> 5 ) & 0x1F ) || ( M == 16 && B < 1 ) )
                {
                  {
                    TmpX = FBLens;

                    TmpArr = new UInt32[0];

                    UInt32[] TmpXCopy = TmpArr;
                    Int32 CopyLength;
                    if (TmpX != null)
                    {
                      if ((CopyLength = TmpX.Length) > 0)
                        CopyLength = 0;
                      if (CopyLength > 0)
                        Array.Copy(TmpX,TmpArr,CopyLength);
                    }
                    TmpX =  TmpArr;
                    FBLens = TmpXCopy;
                  }

                  DecompressError(
                                      "Invalid bit length repeat");
                }

                if ( M == 16)
                {
                  M = FBLens [ (int)( B - 1 ) ];
                }
                else
                {
                  M = 0;
                }

                do
                {
                  FBLens [ (int)B ] = M;

                  B = B + 1;

                  N = N - 1;
                }
                while (N != 0);

                FIndex = B;
              }
            }

            // The dynamic tables are built from entry 0 of FInflateTree, over the bit-length table
            // that is no longer needed, with 9 and 6 bits requested for the first levels.
            FTB = 0;

            FLBits = 9;
            FDBits = 6;

            InflateTreesDynamic( );



            #region DUP
            TmpX = FBLens;

            TmpArr = new UInt32[0];

            UInt32[] TmpX2 = TmpArr;
            if (TmpX != null)
            {
              Int32 CopyLength;
              if ((CopyLength = TmpX.Length) > 0)
                CopyLength = 0;
              if (CopyLength > 0)
                Array.Copy(TmpX,TmpX2,CopyLength);
            }
            FBLens = TmpX2;
            #endregion

            FCodesMode = TEDBInflateCodesMode.icStart;
            FBlocksMode = TEDBInflateBlocksMode.ibCodes;
            break;
            case TEDBInflateBlocksMode.ibCodes:

            InflateCodes();

            // Room is recomputed because InflateCodes moved FWrite and its flushes moved FRead.
            if ( FWrite < FRead )
            {
              NumBytes = FRead - FWrite - 1;
            }
            else
            {
              NumBytes = FZEnd - FWrite;
            }

            if (!FLast)
            {
              FBlocksMode = TEDBInflateBlocksMode.ibZType;
              break;
            }

            FBlocksMode = TEDBInflateBlocksMode.ibDry;
            break;
          
            case TEDBInflateBlocksMode.ibDry:

            // Drains the window; while output is still left the mode stays ibDry for the next
            // call.
            InflateFlush();

            if ( FRead != FWrite)
            {

              InflateFlush();
              return;
            }

            FBlocksMode = TEDBInflateBlocksMode.ibBlkDone;
            break;

            case TEDBInflateBlocksMode.ibBlkDone:

            InflateFlush();
            return;

            default:

            DecompressError(
                                "Stream error");
            break;
          
        }
        
      }
    }
    /// <summary>
    /// Writes decoded bytes from FRead to the output and adds them to the Adler checksum, which
    /// covers decompressed data. It writes up to FWrite, or to FZEnd when FWrite has wrapped behind
    /// FRead; FRead then wraps to 0 and the part at the start follows. Example: FRead 30000, FWrite
    /// 1000 and FZEnd 32768 write 2768 bytes, then 1000.
    /// </summary>
    internal void InflateFlush ( )
    {
      UInt32 Result;
      if ( FRead <= FWrite)
      {
        Result = FWrite - FRead;
      }
      else
      {
        Result = FZEnd - FRead;
      }

      FAdler.Calculate (FWindow, (int)FRead, Result );

      FOutStream.Write (FWindow, (int)FRead, (int)Result );

      FRead += Result;

      if ( FRead == FZEnd)
      {
        FRead = 0;

        // A writer sitting at the end wraps too, so the second pass writes nothing instead of the
        // whole window again.
        if ( FWrite == FZEnd)
        {
          FWrite = 0;
        }

        Result = FWrite - FRead;

        FAdler.Calculate (FWindow, (int)FRead, Result );

        FOutStream.Write (FWindow, (int)FRead, (int)Result );

        FRead += Result;
      }
    }
    /// <summary>
    /// Prepares decompression: allocates and clears the window for 15 bits and uses its first 32768
    /// bytes as the circular window. It also sizes FInflateTree to the 1440 entries BuildTable may
    /// use and resets the block decoder.
    /// </summary>
    internal void InflateInit ( )
    {
      SetWindowBits(15);

      FInflateMode = TEDBInflateMode.imMethod;

      FInflateTree.Size = 1440;
      FCurInflateTree = FInflateTree;

      FZEnd = FWindowBitsSize;

      InflateBlocksReset();

    }
    /// <summary>
    /// Stream-level state machine: checks the method and flag bytes, decodes the blocks, then
    /// compares the 4-byte big-endian trailer with the Adler value of the output. Each step returns
    /// when input is empty, keeping FInflateMode.
    /// </summary>
    internal void Inflate ( )
    {
        for (;;)
      {
        switch (FInflateMode)
        {
          case TEDBInflateMode.imBlocks:

          InflateBlocks();

          // The output checksum is saved before InflateBlocksReset clears it.
          FWas = FAdler.Value;

          InflateBlocksReset();

          FInflateMode = TEDBInflateMode.imCheck4;
          break;
        
            case TEDBInflateMode.imCheck4:

            if (FInStream.Available == 0)
            {
              return;
            }

            FNeed = (uint)FInStream.ReadByte() << 24;

            FInflateMode = TEDBInflateMode.imCheck3;
            break;
        
            case TEDBInflateMode.imCheck3:

            if (FInStream.Available == 0)
            {
              return;
            }

            FNeed += (uint)FInStream.ReadByte() << 16;

            FInflateMode = TEDBInflateMode.imCheck2;
            break;
        
            case TEDBInflateMode.imCheck2:

            if (FInStream.Available == 0)
            {
              return;
            }

            FNeed += (uint)FInStream.ReadByte() << 8;

            FInflateMode = TEDBInflateMode.imCheck1;
            break;
        
            case TEDBInflateMode.imCheck1:

            if (FInStream.Available == 0)
            {
              return;
            }

            FNeed += FInStream.ReadByte();

            if ( FWas != FNeed )
            {

              DecompressError(
                                  "Incorrect data check");
            }

            FInflateMode = TEDBInflateMode.imDone;

            break;
            case TEDBInflateMode.imDone:

            return;

            case TEDBInflateMode.imMethod:

            if (FInStream.Available == 0)
            {
              return;
            }

            // The low nibble must be 8, and the high nibble + 8 gives window bits no larger than
            // the 15 set by InflateInit. Example: 0x78 gives 7 + 8 = 15.
            FMethod = (uint)FInStream.ReadByte();
            if ( ( FMethod & 0xF )
              != 8 )
            {

              DecompressError(
                                  "Unknown compression method");
            }

            if ( ( FMethod >> 4 )
              + 8 > FWindowBits )
            {

              DecompressError(
                                  "Invalid window size");
            }

            FInflateMode = TEDBInflateMode.imFlag;

            break;
            case TEDBInflateMode.imFlag:

            if (FInStream.Available == 0)
            {
              return;
            }

            {
              UInt32 N;
              N = (uint)FInStream.ReadByte();
              // Both header bytes read as a big-endian number must be a multiple of 31. Example:
              // 0x78 0x9C is 30876 = 31 * 996.
              if ((( ( FMethod << 8 ) + N ) % 31 )
                != 0)
              {

                DecompressError(
                                    "Incorrect header check");
              }

              // Flag bit 0x20 announces a preset dictionary; its 4-byte identifier is read and
              // then rejected with a missing-dictionary error.
              if ( ( N & 0x20 ) == 0)
              {
                FInflateMode = TEDBInflateMode.imBlocks;
              }
              else
              {
                FInflateMode = TEDBInflateMode.imDict4;
              }
            }
            break;
          
            case TEDBInflateMode.imDict4:

            if (FInStream.Available == 0)
            {
              return;
            }

            FNeed = (uint)FInStream.ReadByte() << 24;

            FInflateMode = TEDBInflateMode.imDict3;
            break;
          
            case TEDBInflateMode.imDict3:

            if (FInStream.Available == 0)
            {
              return;
            }

            FNeed += (uint)FInStream.ReadByte() << 16;

            FInflateMode = TEDBInflateMode.imDict2;
            break;
          
            case TEDBInflateMode.imDict2:

            if (FInStream.Available == 0)
            {
              return;
            }

            FNeed += (uint)FInStream.ReadByte() << 8;

            FInflateMode = TEDBInflateMode.imDict1;
            break;
          
            case TEDBInflateMode.imDict1:

            if (FInStream.Available == 0)
            {
              return;
            }

            FNeed += FInStream.ReadByte();

            FInflateMode = TEDBInflateMode.imDict0;
            break;
          
            case TEDBInflateMode.imDict0:

            DecompressError("Missing dictionary");
            break;

            default:

            DecompressError(
                                "Stream error");
            break;
          
        }
      }
    }
    /// <summary>
    /// This version always throws EEDBException with code 1200 and the message inserted into the
    /// format text, so callers such as SetCompressionLevel do not continue past it.
    /// </summary>
    protected internal virtual void CompressError ( [In] System.String Msg )
    {
      Int32 EEDBError2 = 1200;
      String LResStringstr1 = "An error occurred while compressing data (%s)";
      String[] strArg1 = {Msg};
      throw new EEDBException(EEDBError2,Units.edbstring.FormatString(LResStringstr1,strArg1));
    }

    /// <summary>
    /// Throws with code 1201. The decoder steps after each call assume control does not come back,
    /// so an override must not return normally.
    /// </summary>
    protected internal virtual void DecompressError ( [In] System.String Msg )
    {
      Int32 ZStreamError1 = 1201;
      String LResStringstr2 = "An error occurred while uncompressing data (%s)";
      String[] strArg2 = {Msg};
      throw new EEDBException(ZStreamError1,Units.edbstring.FormatString(LResStringstr2,strArg2));
    }

    /// <summary>
    /// Allocates the fixed-size arrays and helpers and links each dynamic tree to its shared static
    /// descriptor; window, hash and buffer sizes come later from DeflateInit or InflateInit. Tree
    /// sizes are twice the 286, 30 and 19 symbol counts to hold internal nodes. FHeap and FDepth
    /// get 573 slots, 2 * 286 + 1.
    /// </summary>
    public TEDBCompressionManager ( )
    {
      FBLCount = new UInt16[16];
      FHeap = new Int32[573];
      FDepth = new Byte[573];
      // Level 6 applies until CompressionLevel is set.
      FCompressionLevel = 6;
      FConfigTable = new TEDBConfigTable();
      FAdler = new TEDBAdler();
      FPendingBuffer = new TEDBMultiArray();
      FLTreeDesc = new TEDBTreeDesc();
      #region WITH
      TEDBTreeDesc Copy_1 = FLTreeDesc;
      {
        Copy_1.DynamicTree = new TEDBTree(572);
        Copy_1.StaticTreeDesc = Units.edbcompressmgr.StaticLTreeDesc;
      }
      #endregion
      FDTreeDesc = new TEDBTreeDesc();
      #region WITH
      TEDBTreeDesc Copy_2 = FDTreeDesc;
      {
        Copy_2.DynamicTree = new TEDBTree(60);
        Copy_2.StaticTreeDesc = Units.edbcompressmgr.StaticDTreeDesc;
      }
      #endregion
      FBLTreeDesc = new TEDBTreeDesc();
      #region WITH
      TEDBTreeDesc Copy_3 = FBLTreeDesc;
      {
        Copy_3.DynamicTree = new TEDBTree(38);
        Copy_3.StaticTreeDesc = Units.edbcompressmgr.StaticBLTreeDesc;
      }
      #endregion
      FInflateTree = new TEDBInflateTree();
    }

    /// <summary>
    /// Frees the inflate table, the three dynamic trees and their descriptors, the pending buffer,
    /// the checksum and the config table once; Disposed_ turns later calls into no-ops. Each
    /// dynamic tree is freed before its descriptor.
    /// </summary>
    public virtual void Dispose ( )
    {
      
      if ( !Disposed_ )
      {

          TEDBTree W;
          Object JB;

          JB = FInflateTree;
          Units.edbcommon.FreeAndNil( ref JB);
          FInflateTree = JB as TEDBInflateTree;

          W = FBLTreeDesc.DynamicTree;

          JB = W;

          Units.edbcommon.FreeAndNil( ref JB);
          W = JB as TEDBTree;

          JB = FBLTreeDesc;
          Units.edbcommon.FreeAndNil( ref JB);
          FBLTreeDesc = JB as TEDBTreeDesc;

          W = FDTreeDesc.DynamicTree;

          JB = W;
          Units.edbcommon.FreeAndNil( ref JB);
          W = JB as TEDBTree;

          JB = FDTreeDesc;
          Units.edbcommon.FreeAndNil( ref JB);
          FDTreeDesc = JB as TEDBTreeDesc;

          W = FLTreeDesc.DynamicTree;

          JB = W;
          Units.edbcommon.FreeAndNil( ref JB);
          W = JB as TEDBTree;

          JB = FLTreeDesc;
          Units.edbcommon.FreeAndNil( ref JB);
          FLTreeDesc = JB as TEDBTreeDesc;
          JB = FPendingBuffer;
          Units.edbcommon.FreeAndNil( ref JB);
          FPendingBuffer = JB as TEDBMultiArray;
          JB = FAdler;
          Units.edbcommon.FreeAndNil( ref JB);
          FAdler = JB as TEDBAdler;
          JB = FConfigTable;
          Units.edbcommon.FreeAndNil( ref JB);
          FConfigTable = JB as TEDBConfigTable;

          Disposed_ = true;
      }
    }



    /// <summary>
    /// Level used by the next Compress; the setter throws for values outside 0 to 9.
    /// </summary>
    [System.ComponentModel.Browsable ( false )]
    public int CompressionLevel
    {
      get
      {
        return FCompressionLevel;
      }
      set
      {
        SetCompressionLevel ( value ); 
      }
    }

    /// <summary>
    /// Compresses all of InStream into OutStream as one zlib stream. The streams are held in fields
    /// only for the call and cleared in finally, even when an EEDBException escapes.
    /// </summary>
    public void Compress ( TEDBMemoryStream InStream, TEDBMemoryStream OutStream )
    {
      FInStream = InStream;
      FOutStream = OutStream;
      try
      {
        DeflateInit();

        Deflate();
      }
      finally
      {
        FInStream = null; 
        FOutStream = null; 
      }
    }
    /// <summary>
    /// Decompresses one zlib stream from InStream into OutStream, holding the streams only for the
    /// call; corrupt input surfaces as EEDBException with code 1201.
    /// </summary>
    public void Decompress ( TEDBMemoryStream InStream, TEDBMemoryStream OutStream )
    {
      FInStream = InStream;
      FOutStream = OutStream;
      try
      {
        InflateInit();
        Inflate();
      }
      finally
      {
        FInStream = null; 
        FOutStream = null; 
      }
    }
    /// <summary>
    /// Lifetime and type helpers below forward to TObjectHelper, with the static ones taking a jj
    /// instance as Self.
    /// </summary>
    public void Free ( )
    {
      TObjectHelper.Free ( this );
    }


    [return: TAliasType( typeof ( g ) )]
		public Borland.Delphi.g ClassType ( )
    {
      return TObjectHelper.ClassType ( this );
    }

		[TMethod ( TMethodSignature.msInvoke )]
    public static System.String ClassName ( jj Self )
    {
      return TObjectHelper.ClassName ( Self );
    }

		[TMethod ( TMethodSignature.msInvoke )]
    public static System.Boolean ClassNameIs ( jj Self, [In] System.String Name )
    {
      return TObjectHelper.ClassNameIs ( Self, Name );
    }


		[TMethod ( TMethodSignature.msInvoke )]
    [return: TAliasType( typeof ( g ) )]
    public static Borland.Delphi.g ClassParent ( jj Self )
    {
      return TObjectHelper.ClassParent ( Self );
    }

		[TMethod ( TMethodSignature.msInvoke )]
    public static System.Type ClassInfo ( jj Self )
    {
      return TObjectHelper.ClassInfo ( Self );
    }

		[TMethod ( TMethodSignature.msInvoke )]
    public static Boolean InheritsFrom ( jj Self, Borland.Delphi.g AClass )
    {
      return TObjectHelper.InheritsFrom ( Self, AClass );
    }

		[TMethod ( TMethodSignature.msInvoke )]
    public static System.Reflection.MemberInfo MethodAddress ( jj Self, [In] String AName )
    {
      return TObjectHelper.MethodAddress ( Self, AName );
    }

		[TMethod ( TMethodSignature.msInvoke )]
    public static String MethodName ( jj Self, System.Reflection.MemberInfo ACode )
    {
      return TObjectHelper.MethodName ( Self, ACode );
    }


		public object FieldAddress ( [In] System.String AName )
    {
      return TObjectHelper.FieldAddress ( this, AName );
    }
		public void Dispatch ( ref System.Object Message )
    {
      TObjectHelper.Dispatch ( this, ref Message );
    }
  }
}
