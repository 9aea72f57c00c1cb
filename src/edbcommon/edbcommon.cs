/*
 * Computes a 16-byte digest following the MD5 layout, for a byte array or for a string taken as
 * two bytes per character, and keeps the result in FData so it can be read as hex, compared,
 * copied or streamed. Setting AsBytes or AsString runs Init, then one Update with the whole input,
 * then Final. Update gathers bytes in FBuffer, hands each full 64-byte block to Transform and
 * keeps the running bit length in FCount. Final adds the padding and the encoded length, writes
 * FState into FData, then Clear wipes the working state but leaves FData. EEDBAbortException is a
 * plain exception with the three usual constructors.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Borland.Delphi;

namespace edbcommon
{
	[TUnitName("edbcommon")]
	public class TEDBDigest
	{
		/// <summary>
		/// Left-rotation amounts per step: round 1 (FF) cycles S11..S14, round 2 (GG) S21..S24,
		/// round 3 (HH) S31..S34, round 4 (II) S41..S44.
		/// </summary>
		internal const uint S11 = 7;
		internal const uint S12 = 12;
		internal const uint S13 = 17;
		internal const uint S14 = 22;
		internal const uint S21 = 5;
		internal const uint S22 = 9;
		internal const uint S23 = 14;
		internal const uint S24 = 20;
		internal const uint S31 = 4;
		internal const uint S32 = 11;
		internal const uint S33 = 16;
		internal const uint S34 = 23;
		internal const uint S41 = 6;
		internal const uint S42 = 10;
		internal const uint S43 = 15;
		internal const uint S44 = 21;

		/// <summary>
		/// Holds the 16-byte result. Clear leaves it alone; Init zeroes it, and Final, Assign and
		/// Load overwrite it.
		/// </summary>
		internal byte[] FData;
		/// <summary>
		/// Four 32-bit chaining words, updated in place by each Transform and encoded into FData by
		/// Final.
		/// </summary>
		internal uint[] FState;
		/// <summary>
		/// Total input length in bits as a 64-bit value: low word in [0], high word in [1].
		/// </summary>
		internal uint[] FCount;
		/// <summary>
		/// Holds the unfinished part of a 64-byte block between Update calls.
		/// </summary>
		internal byte[] FBuffer;
		/// <summary>
		/// Padding source: Init sets it to a single 0x80 byte followed by zeros, and Final feeds
		/// its first PadLen bytes.
		/// </summary>
		internal byte[] FPadding;

		/// <summary>
		/// Always returns a new array of the given length with the leading elements copied over, so
		/// callers must assign the result back; a null source gives an array of default values.
		/// </summary>
		static T[] ResizeArray<T>(T[] Source, int Length)
		{
			T[] Result = new T[Length];
			if (Source != null)
			{
				Array.Copy(Source, Result, Math.Min(Source.Length, Length));
			}
			return Result;
		}

		/// <summary>
		/// Bitwise select: each result bit comes from y where x has a 1 and from z where x has a 0.
		/// </summary>
		internal uint F(uint x, uint y, uint z)
		{
			uint Result = (uint)((x & y) | (~ x & z));
			return Result;
		}

		/// <summary>
		/// Bitwise select: each result bit comes from x where z has a 1 and from y where z has a 0.
		/// </summary>
		internal uint G(uint x, uint y, uint z)
		{
			uint Result = (uint)((x & z) | (y & ~ z));
			return Result;
		}

		internal uint H(uint x, uint y, uint z)
		{
			uint Result = (uint)((x ^ y) ^ z);
			return Result;
		}

		internal uint I(uint x, uint y, uint z)
		{
			uint Result = (uint)(y ^ (x | ~ z));
			return Result;
		}

		/// <summary>
		/// Rotates left by n bits, e.g. RotL(0x80000001, 1) = 0x00000003; the callers only pass
		/// shifts between 4 and 23.
		/// </summary>
		internal uint RotL(uint x, uint n)
		{
			uint Result = (uint)((x << (int)(n)) | (x >> (int)((32 - n))));
			return Result;
		}

        /// <summary>
        /// One step: a = b + RotL(a + F(b,c,d) + x + ac, s). The sum is built in a long, and the
        /// uint casts keep its low 32 bits, so the step works modulo 2^32. GG, HH and II are the
        /// same step with G, H or I.
        /// </summary>
        internal void FF(ref uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
        {
            long Temp = (long)a;
            Temp = (long)(Temp + F(b, c, d) + x + ac);
            Temp = RotL((uint)Temp, s);
            Temp = Temp + b;
            a = (uint)Temp;
        }

		internal void GG(ref uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
		{
			long Temp = (long)a;
            Temp = (long)(Temp + G(b, c, d) + x + ac);
			Temp = RotL((uint)Temp, s);
			Temp = Temp + b;
			a = (uint)Temp;
		}

		internal void HH(ref uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
		{
			long Temp = (long)a;
            Temp = (long)(Temp + H(b, c, d) + x + ac);
			Temp = RotL((uint)Temp, s);
			Temp = Temp + b;
			a = (uint)Temp;
		}

		internal void II(ref uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
		{
			long Temp = (long)a;
            Temp = (long)(Temp + I(b, c, d) + x + ac);
			Temp = RotL((uint)Temp, s);
			Temp = Temp + b;
			a = (uint)Temp;
		}

		/// <summary>
		/// Writes each word little-endian, e.g. 0x12345678 becomes 78 56 34 12. Output.Length sets
		/// how many bytes are written, so Input needs Output.Length/4 words: 2 words for the 8-byte
		/// length and 4 words for the 16-byte FData.
		/// </summary>
		internal void Encode(ref byte[] Output, [In] uint[] Input)
		{
			int i = 0;
			int j = 0;
			while (i < ((Output != null) ? Output.Length : 0))
			{
				Output[i] = (byte)((byte)(Input[j] & 255) & 255);
				Output[i + 1] = (byte)(((byte)((Input[j] >> 8) & 255)) & 255);
				Output[i + 2] = (byte)(((byte)((Input[j] >> 16) & 255)) & 255);
				Output[i + 3] = (byte)(((byte)((Input[j] >> 24) & 255)) & 255);
				i = i + 4;
				j = j + 1;
			}
		}

		/// <summary>
		/// Reads little-endian words from Input starting at Index until Output is full; Transform's
		/// callers pass an Index that has a full 64 bytes after it.
		/// </summary>
		internal void Decode(ref uint[] Output, [In] byte[] Input, int Index)
		{
			int i = Index;
			int j = 0;
			while (i < ((Input != null) ? Input.Length : 0) && j < ((Output != null) ? Output.Length : 0))
			{
				Output[j] = ((uint)Input[i])
					| (((uint)Input[i + 1]) << 8)
					| (((uint)Input[i + 2]) << 16)
					| (((uint)Input[i + 3]) << 24);
				i = i + 4;
				j = j + 1;
			}
		}

		/// <summary>
		/// Processes one 64-byte block at Index: decodes 16 words, runs four rounds of 16 steps
		/// that rotate the roles of a, b, c and d and read the words in a different order each
		/// round, then adds the results into State.
		/// </summary>
		internal void Transform(ref uint[] State, [In] byte[] Buffer, int Index)
		{
			uint a = State[0];
			uint b = State[1];
			uint c = State[2];
			uint d = State[3];
			uint[] x = new uint[16];
			Decode(ref x, Buffer, Index);
			/* Round 1 */
			FF(ref a, b, c, d, x[0], TEDBDigest.S11, 3614090360U); /* 1 */
			FF(ref d, a, b, c, x[1], TEDBDigest.S12, 3905402710U); /* 2 */
			FF(ref c, d, a, b, x[2], TEDBDigest.S13, 606105819U); /* 3 */
			FF(ref b, c, d, a, x[3], TEDBDigest.S14, 3250441966U); /* 4 */
			FF(ref a, b, c, d, x[4], TEDBDigest.S11, 4118548399U); /* 5 */
			FF(ref d, a, b, c, x[5], TEDBDigest.S12, 1200080426U); /* 6 */
			FF(ref c, d, a, b, x[6], TEDBDigest.S13, 2821735955U); /* 7 */
			FF(ref b, c, d, a, x[7], TEDBDigest.S14, 4249261313U); /* 8 */
			FF(ref a, b, c, d, x[8], TEDBDigest.S11, 1770035416U); /* 9 */
			FF(ref d, a, b, c, x[9], TEDBDigest.S12, 2336552879U); /* 10 */
			FF(ref c, d, a, b, x[10], TEDBDigest.S13, 4294925233U); /* 11 */
			FF(ref b, c, d, a, x[11], TEDBDigest.S14, 2304563134U); /* 12 */
			FF(ref a, b, c, d, x[12], TEDBDigest.S11, 1804603682U); /* 13 */
			FF(ref d, a, b, c, x[13], TEDBDigest.S12, 4254626195U); /* 14 */
			FF(ref c, d, a, b, x[14], TEDBDigest.S13, 2792965006U); /* 15 */
			FF(ref b, c, d, a, x[15], TEDBDigest.S14, 1236535329U); /* 16 */
			/* Round 2 */
			GG(ref a, b, c, d, x[1], TEDBDigest.S21, 4129170786U); /* 17 */
			GG(ref d, a, b, c, x[6], TEDBDigest.S22, 3225465664U); /* 18 */
			GG(ref c, d, a, b, x[11], TEDBDigest.S23, 643717713U); /* 19 */
			GG(ref b, c, d, a, x[0], TEDBDigest.S24, 3921069994U); /* 20 */
			GG(ref a, b, c, d, x[5], TEDBDigest.S21, 3593408605U); /* 21 */
			GG(ref d, a, b, c, x[10], TEDBDigest.S22, 38016083U); /* 22 */
			GG(ref c, d, a, b, x[15], TEDBDigest.S23, 3634488961U); /* 23 */
			GG(ref b, c, d, a, x[4], TEDBDigest.S24, 3889429448U); /* 24 */
			GG(ref a, b, c, d, x[9], TEDBDigest.S21, 568446438U); /* 25 */
			GG(ref d, a, b, c, x[14], TEDBDigest.S22, 3275163606U); /* 26 */
			GG(ref c, d, a, b, x[3], TEDBDigest.S23, 4107603335U); /* 27 */
			GG(ref b, c, d, a, x[8], TEDBDigest.S24, 1163531501U); /* 28 */
			GG(ref a, b, c, d, x[13], TEDBDigest.S21, 2850285829U); /* 29 */
			GG(ref d, a, b, c, x[2], TEDBDigest.S22, 4243563512U); /* 30 */
			GG(ref c, d, a, b, x[7], TEDBDigest.S23, 1735328473U); /* 31 */
			GG(ref b, c, d, a, x[12], TEDBDigest.S24, 2368359562U); /* 32 */
			/* Round 3 */
			HH(ref a, b, c, d, x[5], TEDBDigest.S31, 4294588738U); /* 33 */
			HH(ref d, a, b, c, x[8], TEDBDigest.S32, 2272392833U); /* 34 */
			HH(ref c, d, a, b, x[11], TEDBDigest.S33, 1839030562U); /* 35 */
			HH(ref b, c, d, a, x[14], TEDBDigest.S34, 4259657740U); /* 36 */
			HH(ref a, b, c, d, x[1], TEDBDigest.S31, 2763975236U); /* 37 */
			HH(ref d, a, b, c, x[4], TEDBDigest.S32, 1272893353U); /* 38 */
			HH(ref c, d, a, b, x[7], TEDBDigest.S33, 4139469664U); /* 39 */
			HH(ref b, c, d, a, x[10], TEDBDigest.S34, 3200236656U); /* 40 */
			HH(ref a, b, c, d, x[13], TEDBDigest.S31, 681279174U); /* 41 */
			HH(ref d, a, b, c, x[0], TEDBDigest.S32, 3936430074U); /* 42 */
			HH(ref c, d, a, b, x[3], TEDBDigest.S33, 3572445317U); /* 43 */
			HH(ref b, c, d, a, x[6], TEDBDigest.S34, 76029189U); /* 44 */
			HH(ref a, b, c, d, x[9], TEDBDigest.S31, 3654602809U); /* 45 */
			HH(ref d, a, b, c, x[12], TEDBDigest.S32, 3873151461U); /* 46 */
			HH(ref c, d, a, b, x[15], TEDBDigest.S33, 530742520U); /* 47 */
			HH(ref b, c, d, a, x[2], TEDBDigest.S34, 3299628645U); /* 48 */
			/* Round 4 */
			II(ref a, b, c, d, x[0], TEDBDigest.S41, 4096336452U); /* 49 */
			II(ref d, a, b, c, x[7], TEDBDigest.S42, 1126891415U); /* 50 */
			II(ref c, d, a, b, x[14], TEDBDigest.S43, 2878612391U); /* 51 */
			II(ref b, c, d, a, x[5], TEDBDigest.S44, 4237533241U); /* 52 */
			II(ref a, b, c, d, x[12], TEDBDigest.S41, 1700485571U); /* 53 */
			II(ref d, a, b, c, x[3], TEDBDigest.S42, 2399980690U); /* 54 */
			II(ref c, d, a, b, x[10], TEDBDigest.S43, 4293915773U); /* 55 */
			II(ref b, c, d, a, x[1], TEDBDigest.S44, 2240044497U); /* 56 */
			II(ref a, b, c, d, x[8], TEDBDigest.S41, 1873313359U); /* 57 */
			II(ref d, a, b, c, x[15], TEDBDigest.S42, 4264355552U); /* 58 */
			II(ref c, d, a, b, x[6], TEDBDigest.S43, 2734768916U); /* 59 */
			II(ref b, c, d, a, x[13], TEDBDigest.S44, 1309151649U); /* 60 */
			II(ref a, b, c, d, x[4], TEDBDigest.S41, 4149444226U); /* 61 */
			II(ref d, a, b, c, x[11], TEDBDigest.S42, 3174756917U); /* 62 */
			II(ref c, d, a, b, x[2], TEDBDigest.S43, 718787259U); /* 63 */
			II(ref b, c, d, a, x[9], TEDBDigest.S44, 3951481745U); /* 64 */
			// Each word is added back modulo 2^32: the sum is widened to long and then truncated.
			long Sum = (long)State[0];
			Sum = Sum + a;
			State[0] = (uint)Sum;
			Sum = (long)State[1];
			Sum = Sum + b;
			State[1] = (uint)Sum;
			Sum = (long)State[2];
			Sum = Sum + c;
			State[2] = (uint)Sum;
			Sum = (long)State[3];
			Sum = Sum + d;
			State[3] = (uint)Sum;
		}

		/// <summary>
		/// Must run before Update. It allocates the arrays on the first call, loads the four
		/// starting chaining values and zeroes the count, buffer, result and padding. The
		/// constructor and both setters call it.
		/// </summary>
		internal void Init()
		{
			FData = ResizeArray(FData, 16);
			FState = ResizeArray(FState, 4);
			FCount = ResizeArray(FCount, 2);
			FBuffer = ResizeArray(FBuffer, 64);
			FPadding = ResizeArray(FPadding, 64);
			FState[0] = (uint)0x67452301;
			FState[1] = (uint)0xEFCDAB89;
			FState[2] = (uint)0x98BADCFE;
			FState[3] = (uint)0x10325476;
			Units.edbcommon.ClearBytes(ref FData, 0, (FData != null) ? FData.Length : 0);
			Units.edbcommon.ClearLongWords(ref FCount, 0, (FCount != null) ? FCount.Length : 0);
			Units.edbcommon.ClearBytes(ref FBuffer, 0, (FBuffer != null) ? FBuffer.Length : 0);
			Units.edbcommon.ClearBytes(ref FPadding, 0, (FPadding != null) ? FPadding.Length : 0);
			// The 0x80 marker must come first so that Final's padding starts with a single 1 bit.
			FPadding[0] = (byte)128;
		}

		/// <summary>
		/// Called at the end of Final. FData and FPadding stay as they are, so the digest can still
		/// be read.
		/// </summary>
		internal void Clear()
		{
			Units.edbcommon.ClearLongWords(ref FState, 0, (FState != null) ? FState.Length : 0);
			Units.edbcommon.ClearLongWords(ref FCount, 0, (FCount != null) ? FCount.Length : 0);
			Units.edbcommon.ClearBytes(ref FBuffer, 0, (FBuffer != null) ? FBuffer.Length : 0);
		}

		/// <summary>
		/// Index is the number of bytes already in FBuffer, (bits/8) mod 64. Example: starting
		/// empty with Len=100, one block from FBuffer is transformed, and the loop stops because
		/// 64+63 &lt; 100 is false, so 36 bytes go into FBuffer; the next call sees Index = 800/8
		/// &amp; 63 = 36.
		/// </summary>
		internal void Update([In] byte[] Input, int Len)
		{
			int i;
			int Index = ((int)((FCount[0] >> 3) & 63));
			FCount[0] = (uint)(FCount[0] + (uint)((uint)(Len << 3)));
			// An unsigned sum that ends up smaller than the value added has wrapped, so one is
			// carried into the high word.
			if (FCount[0] < ((uint)(uint)(Len << 3)))
			{
				FCount[1] = (uint)(FCount[1] + 1);
			}
			// Len >> 29 adds the top bits of Len that the Len << 3 conversion to bits shifted out
			// of the low word.
			FCount[1] = (uint)(FCount[1] + ((uint)Len >> 29));
			int PartLen = 64 - Index;
			// Once the input can fill the buffer, the buffer is completed and transformed, then
			// whole 64-byte blocks are transformed straight from Input.
			if (Len >= PartLen)
			{
                Units.edbcommon.MoveBytes(Input, 0, ref FBuffer, Index, PartLen);
				Transform(ref FState, FBuffer, 0);
				i = PartLen;
				while (i + 63 < Len)
                {
                    Transform(ref FState, Input, i);
					i = i + 64;
				}
				Index = 0;
			}
			else
			{
                i = 0;
			}
            // The remaining bytes (fewer than 64) go into FBuffer at Index; if no block was
            // completed, this copies all Len bytes.
            Units.edbcommon.MoveBytes(Input, i, ref FBuffer, Index, Len - i);
		}

		/// <summary>
		/// Bits is encoded before padding, because Update changes FCount. Padding brings the length
		/// to 56 mod 64, so the 8 length bytes end a block: Index 36 gives 20 pad bytes, Index 56
		/// gives 64 and Index 60 gives 60.
		/// </summary>
		internal void Final()
		{
			uint Index, PadLen;
			byte[] Bits = new byte[8];
			Encode(ref Bits, FCount);
			Index = (uint)((FCount[0] >> 3) & 63);
			if (Index < 56)
			{
				PadLen = (uint)(56 - Index);
			}
			else
			{
				PadLen = (uint)(120 - Index);
			}
			Update(FPadding, (int)PadLen);
			Update(Bits, 8);
			Encode(ref FData, FState);
			Clear();
		}

        /// <summary>
        /// Appends the hex text of each of FData's 16 bytes in order.
        /// </summary>
        internal String GetAsString()
        {
            String Result = "";
            int I = 0;
            do
            {
                Result = Result + edbstring.Units.edbstring.ByteToHexString(FData[I]);
                I++;
            }
            while (I != 16);
            return Result;
        }

        /// <summary>
        /// Hashes the string as UTF-16 code units, low byte first, so "A" (0x0041) becomes the
        /// bytes 41 00. A null or empty string hashes zero bytes.
        /// </summary>
        internal void SetAsString([In] string Value)
        {
            Init();
            {
                int Counter = 0;
                int C = 0;
                byte[] PValue = new byte[((Value != null) ? Value.Length : 0) << 1];
                {
                    C = (Value != null) ? Value.Length : 0;
                    Counter = 1;
                    // The counter runs from 1 to the length; C is raised by one so the loop ends
                    // after the last character.
                    if (C >= Counter)
                    {
                        C++;
                        do
                        {
                            int Idx = (Counter - 1) << 1;
                            PValue[Idx] = (byte)(Value[Counter - 1] & 255);
                            PValue[Idx + 1] = (byte)((Value[Counter - 1] >> 8) & 255);
                            Counter++;
                        }
                        while (Counter != C);
                    }
                }
                Update(PValue, (PValue != null) ? PValue.Length : 0);
                Final();
            }
        }

        /// <summary>
        /// A null array is hashed as empty input.
        /// </summary>
        internal void SetAsBytes([In] byte[] Value)
        {
            Init();
            Update(Value, (Value != null) ? Value.Length : 0);
            Final();
        }

        public TEDBDigest()
        {
            Init();
        }

        [Browsable(false)]
        public string AsString
		{
			get
			{
				string Result = GetAsString();
				return Result;
			}
			[param: In]
			set
			{
				SetAsString(value);
			}
		}

		/// <summary>
		/// The getter returns the FData array itself, not a copy, so changes to it change this
		/// digest.
		/// </summary>
		[Browsable(false)]
		public byte[] AsBytes
		{
			get
			{
				byte[] Result = FData;
				return Result;
			}
			[param: In]
			set
			{
				SetAsBytes(value);
			}
		}

		/// <summary>
		/// Copies FromObject's 16 result bytes into this object's existing FData.
		/// </summary>
		public void Assign(TEDBDigest FromObject)
		{
			Units.edbcommon.MoveBytes(FromObject.FData, 0, ref FData, 0, ((int)(16)) + 0);
		}

		/// <summary>
		/// Compares over the length of ObjectToCompare's FData and stops at the first differing
		/// byte; a zero-length array compares as equal.
		/// </summary>
		public bool Compare(TEDBDigest ObjectToCompare)
		{
			int i;
			bool Result = true;
			int FirstIndex = 0;
			int LastIndex = ((ObjectToCompare.FData != null) ? ObjectToCompare.FData.Length : 0) - 1;
			i = FirstIndex;
			if (LastIndex >= i)
			{
				LastIndex++;
				do
				{
					if (ObjectToCompare.FData[i] != FData[i])
					{
						Result = false;
						break;
					}
					i++;
				}
				while (i != LastIndex);
			}
			return Result;
		}

		public void Save(TEDBMemoryStream Stream)
		{
			Stream.Write(FData, 0, ((int)(16)) + 0);
		}

		/// <summary>
		/// Resizes FData to 16 bytes, then reads exactly 16 bytes into it from the stream, matching
		/// what Save writes.
		/// </summary>
		public void Load(TEDBMemoryStream Stream)
		{
			FData = ResizeArray(FData, 16);
			Stream.Read(ref FData, 0, ((int)(16)) + 0);
		}
	}

	[TUnitName("edbcommon")]
	public class EEDBAbortException : Exception
	{
		public EEDBAbortException()
		{
		}
		public EEDBAbortException(string message)
			: base(message)
		{
		}
		public EEDBAbortException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
