/*
 * Computes MD5 digests of strings, byte arrays and Delphi AnsiStrings, keeps the 16-byte result,
 * and offers hex text, comparison, copying and stream storage of it; it also defines the engine's
 * exception type, which carries an error code, message and position. A digest is built in three
 * stages: Init resets state, Update feeds bytes through a 64-byte buffer into Transform, and Final
 * pads, appends the bit length and writes the four state words into FData. Final then wipes the
 * working state, so each Set method begins with Init and hashes its whole input in one call. Both
 * classes pair with a nested metaclass that exposes a shared instance and Create_ factory methods.
 * Their static constructors force edbcommon's and edberror's class constructors to run first.
 */
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text;
using TClass = Borland.Delphi.g;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
	public class TEDBDigest
	{
		/// <summary>
		/// Finished 16-byte digest. It is the only working field that Clear leaves intact, and
		/// AsString, AsBytes, Compare, Assign and Save all read it.
		/// </summary>
		internal byte[] FData;
		/// <summary>
		/// Four 32-bit chaining words. Each Transform adds its block result into them, and Final
		/// encodes them into FData.
		/// </summary>
		internal uint[] FState;
		/// <summary>
		/// 64-bit count of message bits hashed so far, low word at [0] and high word at [1]. Bits 3
		/// to 8 of the low word give how many bytes sit in FBuffer.
		/// </summary>
		internal uint[] FCount;
		/// <summary>
		/// Holds a partial block of up to 63 bytes between Update calls, until 64 bytes are
		/// available for Transform.
		/// </summary>
		internal byte[] FBuffer;
		/// <summary>
		/// After Init this is 0x80 followed by 63 zero bytes; Final feeds a prefix of it as
		/// padding.
		/// </summary>
		internal byte[] FPadding;
		/// <summary>
		/// For each bit, yields y where x is 1 and z where x is 0.
		/// </summary>
		internal uint F(uint x, uint y, uint z)
		{
			uint tempResult20 = default(uint);
			uint Result = default(uint);
			uint _whilereplacement21; // return
			Result = 0;
			tempResult20 = x & y | ~x & z;
			Result = tempResult20;
			_whilereplacement21 = Result;
			return _whilereplacement21;
		}

		/// <summary>
		/// For each bit, yields x where z is 1 and y where z is 0.
		/// </summary>
		internal uint G(uint x, uint y, uint z)
		{
			uint tempResult22 = default(uint);
			uint Result = default(uint);
			uint _whilereplacement23; // return
			Result = 0;
			tempResult22 = x & z | y & ~z;
			Result = tempResult22;
			_whilereplacement23 = Result;
			return _whilereplacement23;
		}

		/// <summary>
		/// Bitwise parity of the three words.
		/// </summary>
		internal uint H(uint x, uint y, uint z)
		{
			uint tempResult24 = default(uint);
			uint Result = default(uint);
			uint _whilereplacement25; // return
			Result = 0;
			tempResult24 = x ^ y ^ z;
			Result = tempResult24;
			_whilereplacement25 = Result;
			return _whilereplacement25;
		}

		/// <summary>
		/// y XOR (x OR NOT z), the mixing function of the last round.
		/// </summary>
		internal uint I(uint x, uint y, uint z)
		{
			uint tempResult26 = default(uint);
			uint Result = default(uint);
			uint _whilereplacement27; // return
			Result = 0;
			tempResult26 = y ^ (x | ~z);
			Result = tempResult26;
			_whilereplacement27 = Result;
			return _whilereplacement27;
		}

		/// <summary>
		/// Transform only passes shifts between 4 and 23, so both shift amounts stay within 1 to
		/// 31.
		/// </summary>
		internal uint RotL(uint x, uint n)
		{
			uint tempResult28 = default(uint);
			uint Result = default(uint);
			uint _whilereplacement29; // return
			Result = 0;
			tempResult28 = x << (int)n | x >> 32 - (int)n;
			Result = tempResult28;
			_whilereplacement29 = Result;
			return _whilereplacement29;
		}

		/// <summary>
		/// One step of round one: a becomes b + RotL(a + F(b,c,d) + x + ac, s). The additions wrap
		/// modulo 2^32 in uint arithmetic.
		/// </summary>
		internal void FF(ref uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
		{
			{
				uint wf8 = a;
				wf8 = wf8 + this.F(b, c, d) + x + ac;
				wf8 = this.RotL(wf8, s);
				wf8 += b;
				a = wf8;
			}
		}

		/// <summary>
		/// Same step shape as FF, using G for round two.
		/// </summary>
		internal void GG(ref uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
		{
			{
				uint wf9 = a;
				wf9 = wf9 + this.G(b, c, d) + x + ac;
				wf9 = this.RotL(wf9, s);
				wf9 += b;
				a = wf9;
			}
		}

		/// <summary>
		/// Same step shape as FF, using H for round three.
		/// </summary>
		internal void HH(ref uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
		{
			{
				uint wf10 = a;
				wf10 = wf10 + this.H(b, c, d) + x + ac;
				wf10 = this.RotL(wf10, s);
				wf10 += b;
				a = wf10;
			}
		}

		internal void II(ref uint a, uint b, uint c, uint d, uint x, uint s, uint ac)
		{
			{
				uint wf11 = a;
				wf11 = wf11 + this.I(b, c, d) + x + ac;
				wf11 = this.RotL(wf11, s);
				wf11 += b;
				a = wf11;
			}
		}

		/// <summary>
		/// Writes each Input word as four bytes, least significant first. Output's length sets how
		/// many words are written: Final passes 8 bytes for the two count words and 16 bytes for
		/// the four state words.
		/// </summary>
		internal void Encode(ref byte[] Output, [In()] uint[] Input)
		{
			int i = 0;
			int j = 0;
			while (i < (Output != null ? Output.Length : 0))
			{
				Output[i] = (byte)(Input[j] & 0xFF);
				Output[i + 1] = (byte)((Input[j] >> 8) & 0xFF);
				Output[i + 2] = (byte)((Input[j] >> 16) & 0xFF);
				Output[i + 3] = (byte)((Input[j] >> 24) & 0xFF);
				i += 4;
				j += 1;
			}
		}

		/// <summary>
		/// Reads little-endian words starting at byte Index until Output is full or the end of
		/// Input is reached. Transform passes a 16-word array, so exactly one 64-byte block
		/// starting at Index is read.
		/// </summary>
		internal void Decode(ref uint[] Output, [In()] byte[] Input, int Index)
		{
			int i = Index;
			int j = 0;
			while (i < (Input != null ? Input.Length : 0) && j < (Output != null ? Output.Length : 0))
			{
				Output[j] = (uint)Input[i] | ((uint)Input[i + 1] << 8) | ((uint)Input[i + 2] << 16) | ((uint)Input[i + 3] << 24);
				i += 4;
				j += 1;
			}
		}

		/// <summary>
		/// Compresses the 64-byte block at Buffer[Index] into State. It runs four rounds of 16
		/// steps, and each step rotates which of a, b, c and d it updates.
		/// </summary>
		internal void Transform(ref uint[] State, [In()] byte[] Buffer, int Index)
		{
			uint a = State[0];
			uint b = State[1];
			uint c = State[2];
			uint d = State[3];
			
			uint[] x = default(uint[]);
			x = new uint[] {
				((uint)((uint)0)), ((uint)((uint)0)), ((uint)((uint)0)), 
				((uint)((uint)0)), ((uint)((uint)0)), ((uint)((uint)0)), 
				((uint)((uint)0)), ((uint)((uint)0)), ((uint)((uint)0)), 
				((uint)((uint)0)), ((uint)((uint)0)), ((uint)((uint)0)), 
				((uint)((uint)0)), ((uint)((uint)0)), ((uint)((uint)0)), 
				((uint)((uint)0))}
			;
			this.Decode(ref x, Buffer, Index);
			// Round one takes message words in order 0 to 15, with shifts 7, 12, 17 and 22.
			this.FF(ref a, b, c, d, x[0], 7, 0xD76AA478);
			this.FF(ref d, a, b, c, x[1], 12, 0xE8C7B756);
			this.FF(ref c, d, a, b, x[2], 17, 0x242070DB);
			this.FF(ref b, c, d, a, x[3], 22, 0xC1BDCEEE);
			this.FF(ref a, b, c, d, x[4], 7, 0xF57C0FAF);
			this.FF(ref d, a, b, c, x[5], 12, 0x4787C62A);
			this.FF(ref c, d, a, b, x[6], 17, 0xA8304613);
			this.FF(ref b, c, d, a, x[7], 22, 0xFD469501);
			this.FF(ref a, b, c, d, x[8], 7, 0x698098D8);
			this.FF(ref d, a, b, c, x[9], 12, 0x8B44F7AF);
			this.FF(ref c, d, a, b, x[10], 17, 0xFFFF5BB1);
			this.FF(ref b, c, d, a, x[11], 22, 0x895CD7BE);
			this.FF(ref a, b, c, d, x[12], 7, 0x6B901122);
			this.FF(ref d, a, b, c, x[13], 12, 0xFD987193);
			this.FF(ref c, d, a, b, x[14], 17, 0xA679438E);
			this.FF(ref b, c, d, a, x[15], 22, 0x49B40821);
			// Round two takes words starting at 1 and stepping by 5 modulo 16: 1, 6, 11, 0, 5 and
			// so on.
			this.GG(ref a, b, c, d, x[1], 5, 0xF61E2562);
			this.GG(ref d, a, b, c, x[6], 9, 0xC040B340);
			this.GG(ref c, d, a, b, x[11], 14, 0x265E5A51);
			this.GG(ref b, c, d, a, x[0], 20, 0xE9B6C7AA);
			this.GG(ref a, b, c, d, x[5], 5, 0xD62F105D);
			this.GG(ref d, a, b, c, x[10], 9, 0x2441453);
			this.GG(ref c, d, a, b, x[15], 14, 0xD8A1E681);
			this.GG(ref b, c, d, a, x[4], 20, 0xE7D3FBC8);
			this.GG(ref a, b, c, d, x[9], 5, 0x21E1CDE6);
			this.GG(ref d, a, b, c, x[14], 9, 0xC33707D6);
			this.GG(ref c, d, a, b, x[3], 14, 0xF4D50D87);
			this.GG(ref b, c, d, a, x[8], 20, 0x455A14ED);
			this.GG(ref a, b, c, d, x[13], 5, 0xA9E3E905);
			this.GG(ref d, a, b, c, x[2], 9, 0xFCEFA3F8);
			this.GG(ref c, d, a, b, x[7], 14, 0x676F02D9);
			this.GG(ref b, c, d, a, x[12], 20, 0x8D2A4C8A);
			// Round three starts at 5 and steps by 3: 5, 8, 11, 14, 1 and so on.
			this.HH(ref a, b, c, d, x[5], 4, 0xFFFA3942);
			this.HH(ref d, a, b, c, x[8], 11, 0x8771F681);
			this.HH(ref c, d, a, b, x[11], 16, 0x6D9D6122);
			this.HH(ref b, c, d, a, x[14], 23, 0xFDE5380C);
			this.HH(ref a, b, c, d, x[1], 4, 0xA4BEEA44);
			this.HH(ref d, a, b, c, x[4], 11, 0x4BDECFA9);
			this.HH(ref c, d, a, b, x[7], 16, 0xF6BB4B60);
			this.HH(ref b, c, d, a, x[10], 23, 0xBEBFBC70);
			this.HH(ref a, b, c, d, x[13], 4, 0x289B7EC6);
			this.HH(ref d, a, b, c, x[0], 11, 0xEAA127FA);
			this.HH(ref c, d, a, b, x[3], 16, 0xD4EF3085);
			this.HH(ref b, c, d, a, x[6], 23, 0x4881D05);
			this.HH(ref a, b, c, d, x[9], 4, 0xD9D4D039);
			this.HH(ref d, a, b, c, x[12], 11, 0xE6DB99E5);
			this.HH(ref c, d, a, b, x[15], 16, 0x1FA27CF8);
			this.HH(ref b, c, d, a, x[2], 23, 0xC4AC5665);
			// Round four starts at 0 and steps by 7: 0, 7, 14, 5, 12 and so on.
			this.II(ref a, b, c, d, x[0], 6, 0xF4292244);
			this.II(ref d, a, b, c, x[7], 10, 0x432AFF97);
			this.II(ref c, d, a, b, x[14], 15, 0xAB9423A7);
			this.II(ref b, c, d, a, x[5], 21, 0xFC93A039);
			this.II(ref a, b, c, d, x[12], 6, 0x655B59C3);
			this.II(ref d, a, b, c, x[3], 10, 0x8F0CCC92);
			this.II(ref c, d, a, b, x[10], 15, 0xFFEFF47D);
			this.II(ref b, c, d, a, x[1], 21, 0x85845DD1);
			this.II(ref a, b, c, d, x[8], 6, 0x6FA87E4F);
			this.II(ref d, a, b, c, x[15], 10, 0xFE2CE6E0);
			this.II(ref c, d, a, b, x[6], 15, 0xA3014314);
			this.II(ref b, c, d, a, x[13], 21, 0x4E0811A1);
			this.II(ref a, b, c, d, x[4], 6, 0xF7537E82);
			this.II(ref d, a, b, c, x[11], 10, 0xBD3AF235);
			this.II(ref c, d, a, b, x[2], 15, 0x2AD7D2BB);
			this.II(ref b, c, d, a, x[9], 21, 0xEB86D391);
			// The block result is added to the incoming chaining words rather than replacing them.
			State[0] = unchecked(State[0] + a);
			State[1] = unchecked(State[1] + b);
			State[2] = unchecked(State[2] + c);
			State[3] = unchecked(State[3] + d);
		}

		/// <summary>
		/// Sizes FData to 16 bytes, FState to 4 words, FCount to 2 words and both buffers to 64
		/// bytes, then loads the starting state. Each Set method calls this first, so earlier input
		/// never leaks into a new digest.
		/// </summary>
		internal void Init()
		{
			this.FData = (byte[])ObjectHelpers.ChangeArrayLength(this.FData, new byte[] {
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0))}
			);
			this.FState = (uint[])ObjectHelpers.ChangeArrayLength(this.FState, new uint[] {
				((uint)((uint)0)), 
				((uint)((uint)0)), 
				((uint)((uint)0)), 
				((uint)((uint)0))}
			);
			this.FCount = (uint[])ObjectHelpers.ChangeArrayLength(this.FCount, new uint[] {
				((uint)((uint)0)), 
				((uint)((uint)0))}
			);
			this.FBuffer = (byte[])ObjectHelpers.ChangeArrayLength(this.FBuffer, new byte[64]);
			this.FPadding = (byte[])ObjectHelpers.ChangeArrayLength(this.FPadding, new byte[64]);
			// These are the standard MD5 initial chaining values.
			this.FState[0] = 0x67452301;
			this.FState[1] = 0xEFCDAB89;
			this.FState[2] = 0x98BADCFE;
			this.FState[3] = 0x10325476;
			edbcommon.ClearBytes(ref this.FData, 0, (this.FData != null ? this.FData.Length : 0));
			edbcommon.ClearLongWords(ref this.FCount, 0, (this.FCount != null ? this.FCount.Length : 0));
			edbcommon.ClearBytes(ref this.FBuffer, 0, (this.FBuffer != null ? this.FBuffer.Length : 0));
			edbcommon.ClearBytes(ref this.FPadding, 0, (this.FPadding != null ? this.FPadding.Length : 0));
			// Only the first padding byte is nonzero.
			this.FPadding[0] = 0x80;
		}

		/// <summary>
		/// Zeros the chaining words, the bit count and the buffer, but leaves FData and FPadding
		/// intact. The digest therefore stays readable, but hashing further input needs Init first.
		/// </summary>
		internal void Clear()
		{
			edbcommon.ClearLongWords(ref this.FState, 0, (this.FState != null ? this.FState.Length : 0));
			edbcommon.ClearLongWords(ref this.FCount, 0, (this.FCount != null ? this.FCount.Length : 0));
			edbcommon.ClearBytes(ref this.FBuffer, 0, (this.FBuffer != null ? this.FBuffer.Length : 0));
		}

		/// <summary>
		/// Appends Len bytes of Input. It fills the buffered partial block first, then transforms
		/// whole 64-byte blocks straight from Input, and buffers what is left.
		/// </summary>
		internal void Update([In()] byte[] Input, uint Len)
		{
			uint i = default(uint);
			uint Index = default(uint);
			uint PartLen = default(uint);
			// Bytes already buffered: the bit count shifted right by 3 gives bytes, and the mask
			// keeps that count modulo 64.
			Index = this.FCount[0] >> 3 & 0x3F;
			this.FCount[0] += Len << 3;
			// If the low word wrapped past 2^32, the new value is smaller than the amount added,
			// so one is carried into the high word.
			if (this.FCount[0] < (uint)(Len << 3))
			{
				this.FCount[1] += 1;
			}

			// Len << 3 drops the top three bits of Len, so those bits are added to the high word
			// here.
			this.FCount[1] += Len >> 29;
			PartLen = 64 - Index;
			// Example: with an empty buffer and Len 100, PartLen is 64. The first 64 bytes are
			// transformed via FBuffer, the loop stops because 64+63 is not below 100, and 36 bytes
			// are buffered at offset 0.
			if (Len >= PartLen)
			{
				edbcommon.MoveBytes(Input, 0, ref this.FBuffer, (int)(Index), (int)(PartLen));
				this.Transform(ref this.FState, this.FBuffer, 0);
				i = PartLen;
				// i + 63 < Len holds only while a full 64 bytes remain at offset i.
				while (i + 63 < Len)
				{
					this.Transform(ref this.FState, Input, (int)(i));
					i += 64;
				}
				Index = 0;
			}
			else
			{
				i = 0;
			}

			// Copies the tail into FBuffer; when the block did not fill, the tail is the whole
			// input, appended after the buffered bytes.
			edbcommon.MoveBytes(Input, (int)(i), ref this.FBuffer, (int)(Index), (int)(Len - i));
		}

		/// <summary>
		/// Pads the message to 56 bytes modulo 64, appends the 8-byte bit count, stores the state
		/// in FData, and wipes the working state.
		/// </summary>
		internal void Final()
		{
			uint Index = default(uint);
			uint PadLen = default(uint);
			byte[] Bits = default(byte[]);
			Bits = (byte[])ObjectHelpers.ChangeArrayLength(Bits, new byte[] {((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0))}
			);
			// The count is captured before padding, so the appended length covers only message
			// bits.
			this.Encode(ref Bits, this.FCount);
			Index = this.FCount[0] >> 3 & 0x3F;
			// Example: 36 buffered bytes give PadLen 20, reaching 56. With 60 buffered bytes 56 is
			// already passed, so PadLen is 60, and 60 + 60 + 8 = 128 bytes make two blocks.
			if (Index < 56)
			{
				PadLen = 56 - Index;
			}
			else
			{
				PadLen = 120 - Index;
			}

			this.Update(this.FPadding, PadLen);
			this.Update(Bits, 8);
			// Each state word becomes four bytes, least significant first, giving the 16-byte
			// digest.
			this.Encode(ref this.FData, this.FState);
			this.Clear();
		}

		/// <summary>
		/// Builds the hex text from all 16 FData bytes, two characters per byte from
		/// ByteToHexString, so 32 characters in all.
		/// </summary>
		internal string GetAsString()
		{
			int i = default(int);
			StringBuilder AData = new StringBuilder();
			try
			{
				i = 0;
				do
				{
					AData.Append(edbstring.ByteToHexString(this.FData[i]));
					i += 1;
				}
				while (!(i == 16));
				string tempResult = AData.ToString();
				return tempResult;
			}
			finally
			{
				object __tmpAData = AData;
				edbcommon.FreeAndNil(ref __tmpAData);
				AData = __tmpAData as StringBuilder;
			}

		}

		/// <summary>
		/// Hashes the string's UTF-16 code units, low byte first, two bytes per character. For
		/// example, "A" hashes bytes 0x41, 0x00. The do-while runs i from 1 to Length.
		/// </summary>
		internal void SetAsString([In()] string Value)
		{
			int i = default(int);
			int q = default(int);
			byte[] AData = default(byte[]);
			this.Init();
			AData = new byte[(Value != null ? Value.Length : 0) << 1];
			i = 1;
			q = Value != null ? Value.Length : 0;
			// A null or empty Value skips the loop, and zero bytes are hashed.
			if (q >= i)
			{
				q += 1;
				do
				{
					int I = i - 1 << 1;
					// Keeps the low 8 bits of the character.
					AData[I] = (byte)(Value[i - 1] & byte.MaxValue);
					AData[I + 1] = (byte)((Value[i - 1] >> 8) & byte.MaxValue);
					i += 1;
				}
				while (!(i == q));
			}

			this.Update(AData, (uint)(AData != null ? AData.Length : 0));
			this.Final();
		}

		internal AnsiString GetAsAnsiString()
		{
			AnsiString Result = default(AnsiString);
			Result.Data = global::Borland.Delphi.Units.System.atq(this.GetAsString());
			return Result;
		}

		internal string GetAsUnicodeString()
		{
			string Result = default(string);
			Result = this.GetAsString();
			return Result;
		}

		/// <summary>
		/// Hashes the AnsiString's bytes exactly as stored, one byte per character, with no
		/// widening.
		/// </summary>
		internal void SetAsAnsiString([In()] AnsiString Value)
		{
			int i = default(int);
			int q = default(int);
			byte[] AData = default(byte[]);
			this.Init();
			AData = new byte[Value.Data != null ? Value.Data.Length : 0];
			i = 1;
			q = (Value.Data != null ? Value.Data.Length : 0);
			if (q >= i)
			{
				q += 1;
				do
				{
					AData[i - 1] = Value.Data[i - 1];
					i += 1;
				}
				while (!(i == q));
			}

			this.Update(AData, (uint)(AData != null ? AData.Length : 0));
			this.Final();
		}

		internal void SetAsUnicodeString([In()] string Value)
		{
			this.SetAsString(Value);
		}

		/// <summary>
		/// Hashes the array as given; a null array is treated as length 0.
		/// </summary>
		internal void SetAsBytes([In()] byte[] Value)
		{
			this.Init();
			this.Update(Value, (uint)(Value != null ? Value.Length : 0));
			this.Final();
		}

		public TEDBDigest() 
		{
			this.Init();
		}

		[Browsable(false)]
		public string AsString
		{
			get
			{
				string Result = default(string);
				Result = this.GetAsString();
				return Result;
			}
			[param: In()]
			set
			{
				this.SetAsString(value);
			}
		}

		[Browsable(false)]
		public AnsiString AsAnsiString
		{
			get
			{
				AnsiString Result = default(AnsiString);
				Result = this.GetAsAnsiString();
				return Result;
			}
			[param: In()]
			set
			{
				this.SetAsAnsiString(value);
			}
		}

		[Browsable(false)]
		public string AsUnicodeString
		{
			get
			{
				string Result = default(string);
				Result = this.GetAsUnicodeString();
				return Result;
			}
			[param: In()]
			set
			{
				this.SetAsUnicodeString(value);
			}
		}

		[Browsable(false)]
		public byte[] AsBytes
		{
			get
			{
				byte[] Result = default(byte[]);
				// Returns the FData array itself, so writes into it change this digest.
				Result = this.FData;
				return Result;
			}
			[param: In()]
			set
			{
				this.SetAsBytes(value);
			}
		}

		/// <summary>
		/// Copies 16 digest bytes from FromObject into this FData and leaves the working state as
		/// it is.
		/// </summary>
		public void Assign(TEDBDigest FromObject)
		{
			edbcommon.MoveBytes(FromObject.FData, 0, ref this.FData, 0, 16);
		}

		/// <summary>
		/// Compares byte by byte over the length of ObjectToCompare's FData and returns false at
		/// the first mismatch.
		/// </summary>
		public bool Compare(TEDBDigest ObjectToCompare)
		{
			int i = 0;
			int q = default(int);
			bool Result = false;
			Result = true;
			q = (ObjectToCompare.FData != null ? ObjectToCompare.FData.Length : 0) - 1;
			if (q >= i)
			{
				q += 1;
				do
				{
					if (ObjectToCompare.FData[i] != this.FData[i])
					{
						Result = false;
						break;
					}
					i += 1;
				}
				while (!(i == q));
			}

			return Result;
		}

		/// <summary>
		/// Writes exactly the 16 digest bytes.
		/// </summary>
		public void Save(TEDBStream Stream)
		{
			Stream.Write(this.FData, 0, 16);
		}

		/// <summary>
		/// Resizes FData to 16 bytes before reading, so Read has room for the full digest.
		/// </summary>
		public void Load(TEDBStream Stream)
		{
			this.FData = (byte[])ObjectHelpers.ChangeArrayLength(this.FData, new byte[] {
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0)), ((byte)((byte)0)), ((byte)((byte)0)), 
				((byte)((byte)0))}
			);
			Stream.Read(ref this.FData, 0, 16);
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(TMethodImplementationFlags.Overload)]
		public static string ClassName(TEDBDigestClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(TMethodImplementationFlags.Overload)]
		public static bool ClassNameIs(TEDBDigestClass Self, [In()] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(TMethodImplementationFlags.Overload)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(TEDBDigestClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(TMethodImplementationFlags.Overload)]
		public static Type ClassInfo(TEDBDigestClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(TMethodImplementationFlags.Overload)]
		public static bool InheritsFrom(TEDBDigestClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(TMethodImplementationFlags.Overload)]
		public static MemberInfo MethodAddress(TEDBDigestClass Self, [In()] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(TMethodImplementationFlags.Overload)]
		public static string MethodName(TEDBDigestClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In()] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Metaclass for TEDBDigest. It records the instance type handle, and Create_ builds new
		/// digests, each already initialized by the constructor.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class TEDBDigestClass : TClass
		{
			public static TEDBDigestClass StaticClass;
			public TEDBDigestClass()
			{
				this.FInstanceTypeHandle = typeof(TEDBDigest).TypeHandle;
			}

			/// <summary>
			/// Creates the shared StaticClass instance and makes sure TEDBDigest's static
			/// constructor has run.
			/// </summary>
			static TEDBDigestClass()
			{
				StaticClass = new TEDBDigestClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBDigest).TypeHandle);
			}

			public virtual object Create_()
			{
				object Result = new TEDBDigest();
				return Result;
			}
		}

		/// <summary>
		/// Makes sure edbcommon's class constructor has run before any digest code uses its
		/// helpers.
		/// </summary>
		static TEDBDigest()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
		}
	}

	[TUnitName("Evberel.TelriTia.Data.Engine.edberror")]
	public partial class EEDBException : Exception
	{
		/// <summary>
		/// Error code and message as passed to the constructors. Line and column stay 0 unless the
		/// four-argument constructor sets them.
		/// </summary>
		internal int FErrorCode;
		internal string FErrorMsg;
		internal int FErrorLine;
		internal int FErrorColumn;
		[Browsable(false)]
		public int ErrorCode
		{
			get
			{
				int Result = default(int);
				Result = this.FErrorCode;
				return Result;
			}
		}

		[Browsable(false)]
		public string ErrorMsg
		{
			get
			{
				string Result = default(string);
				Result = this.FErrorMsg;
				return Result;
			}
		}

		[Browsable(false)]
		public int ErrorLine
		{
			get
			{
				int Result = default(int);
				Result = this.FErrorLine;
				return Result;
			}
		}

		[Browsable(false)]
		public int ErrorColumn
		{
			get
			{
				int Result = default(int);
				Result = this.FErrorColumn;
				return Result;
			}
		}

		/// <summary>
		/// Metaclass for EEDBException. Each Create_ overload forwards to the matching constructor.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class EEDBExceptionClass : TClass
		{
			public static EEDBExceptionClass StaticClass;
			public EEDBExceptionClass()
			{
				this.FInstanceTypeHandle = typeof(EEDBException).TypeHandle;
			}

			static EEDBExceptionClass()
			{
				StaticClass = new EEDBExceptionClass();
				RuntimeHelpers.RunClassConstructor(typeof(EEDBException).TypeHandle);
			}

			public virtual object Create_(int Code, [In()] string Msg)
			{
				object Result = new EEDBException(Code, Msg);
				return Result;
			}

			public virtual object Create_(int Code, [In()] string Msg, int Line, int Column)
			{
				object Result = new EEDBException(Code, Msg, Line, Column);
				return Result;
			}

			public virtual object Create_()
			{
				object Result = new EEDBException();
				return Result;
			}

			public virtual object Create_(string message)
			{
				object Result = new EEDBException(message);
				return Result;
			}

			public virtual object Create_(string message, Exception innerException)
			{
				object Result = new EEDBException(message, innerException);
				return Result;
			}
		}

		static EEDBException()
		{
			// Makes sure edberror's class constructor has run before any exception is built.
			RuntimeHelpers.RunClassConstructor(typeof(edberror).TypeHandle);
		}

		public EEDBException() 
		{
		}

		/// <summary>
		/// The message reads "TelriTia Error #code " followed by Msg; ErrorMsg keeps Msg alone.
		/// </summary>
		public EEDBException(int Code, [In()] string Msg)
			: base(edbstring.FormatString(edbconsts.EDB_ERRSTR_HEADER, new string[] { edbstring.IntToString(Code) }) + Msg)
		{
			this.FErrorCode = Code;
			this.FErrorMsg = Msg;
		}

		/// <summary>
		/// Builds the code-prefixed message through the two-argument constructor, then records the
		/// position.
		/// </summary>
		public EEDBException(int Code, [In()] string Msg, int Line, int Column)
			: this(Code, Msg)
		{
			this.FErrorLine = Line;
			this.FErrorColumn = Column;
		}

		/// <summary>
		/// These two constructors set neither ErrorCode nor ErrorMsg, so both keep their defaults.
		/// </summary>
		public EEDBException(string message) 
			: base(message)
		{
		}

		public EEDBException(string message, Exception innerException) 
			: base(message, innerException)
		{
		}
	}
}
